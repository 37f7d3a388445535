using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
	/// <summary>
	///  Provides default values used with the SDK
	/// </summary>
	internal sealed class CSdkHelper
	{
		/// <summary>
		///  Initializes "CSdkHelper" object
		/// </summary>
		private CSdkHelper()
		{;
		}
		/// <summary>
		///  The default SDK connection status when a module is initialized
		/// </summary>
		public static readonly enumSDKConnectionState	_enDefaultModuleConnectionState = SDKTYPELIBLib.enumSDKConnectionState.enumSDKConnectionState_ONLINE;
		/// <summary>
		///  The default localization support label
		/// </summary>
		public static readonly string					_strDefaultLanguageID			= "en";
		/// <summary>
		///  The default "SDK asynchronous status" in cases of failures
		/// </summary>
		public static readonly enumSDKAsyncStatus		_enDefaultAsyncStatus			= SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_FAILED;
	}	// of class "CSdkHelper"
}	// of namespace
