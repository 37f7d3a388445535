namespace DeviceDriver
{
	/// <summary>
	/// Declares enumerated results from Ftp operations
	/// </summary>
	public enum enumFtpResult
	{
		/// <summary>
		/// enFtpOk is the first member, so it has value 0 and a zeroed result reads as success.
		/// </summary>
		enFtpOk, 
		enFtpServerSocketConnectFailure, 
		enFtpServerSocketCloseFailure, 
		enFtpServerSocketFailure, 
		enFtpDataSocketFailure, 
		enFtpServerLoginFailure,
		enFtpResponseParseError,
		enFtpServerFailure,
		enFtpSocketClosed
	}

}
