/*
 * Defines the codes the HART layer returns and the values describing HART frames. enumErrorCodes
 * starts at Ok = 0, and every other member names a step that failed; the frame, master and section
 * enums use -1 for Unknown.
 */
namespace ZenbeFen.HARTIPCommDTM.HART
{
	/// <summary>
	///		HART communication error codes
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public enum enumErrorCodes
	{
		Ok								= 0,
		EtherAddressResolveFailed		= 1,
		EtherConnectFailed				= 2,
		EtherDisconnectFailed			= 3,
		InvalidProtocolGenerator		= 4,
		UnknownProtocolGeneratorType	= 5,
		InvalidProtocolFilter			= 6,
		UnknownProtocolFilterType		= 7,
		SendFrameBuildingFailed			= 8,
		SendingFrameFailed				= 9,
		ProtocolFilterTimeout			= 10,
		ProtocolFilterInvalidData		= 11,
		JobCancelled					= 12,
		SetFDTStateFailed				= 13,
		InvalidJob						= 14,
		InvalidJobType					= 15,
		InvalidPostActions				= 16,
	}

	/// <summary>
	///		HART frame types
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public enum enumFrameType
	{
		Unknown			= -1,
		MasterToSlave	= 0,
		SlaveToMaster	= 1,
		BurstMode		= 2,
		/// <summary>
		/// Max equals the last real member, BurstMode, so it marks an inclusive upper bound rather
		/// than a count.
		/// </summary>
		Max				= 2,
	}

	/// <summary>
	///		HART master types
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public enum enumMasterType
	{
		Unknown			= -1,
		PrimaryMaster	= 0,
		SecondaryMaster	= 1,
		Max				= 1,
	}

	/// <summary>
	///		HART frame sections
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public enum enumSections
	{
		Unknown			= -1,
		Preamble		= 0,
		FrameStart		= 1,
		Address			= 2,
		Command			= 3,
		Count			= 4,
		Status			= 5,
		Data			= 6,
		CheckSum		= 7,
		/// <summary>
		/// Here Max is one past CheckSum, equal to the number of sections from Preamble on.
		/// </summary>
		Max				= 8,
	}
}
