namespace ZenbeFen.HARTIPCommDTM.Dtm
{
	/// <summary>
	///		HART UDP Message HeaderId definitions
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	enum enumHARTUDPMessageId
	{
		/// <summary>
		/// Header id values sent in the HART UDP messages built by this code, so they must keep
		/// these numbers.
		/// </summary>
		Unknown			= -1,
		SessionInitiate	= 0,
		SessionClose	= 1,
		KeepAlive		= 2,
		HARTCmd			= 3,
	}

	/// <summary>
	///		HART UDP Message type definitions
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	enum enumHARTUDPMessageType
	{
		Unknown			= -1,
		/// <summary>
		/// Request is the byte written first in the session initiate payload.
		/// </summary>
		Request			= 0,
		Response		= 1,
		Publish			= 2,
	}

	/// <summary>
	///		HART UDP Message status
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	enum enumHARTUDPStatus
	{
		Success			= 0,
	}
}
