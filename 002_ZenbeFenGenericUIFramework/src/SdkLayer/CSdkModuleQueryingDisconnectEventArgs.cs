using System;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
    /// <summary>
    /// Represents the event arguments for a querying-disconnect-event.
    /// </summary>
    public class CSdkModuleQueryingDisconnectEventArgs : EventArgs
    {
        /// <summary>
        /// Starts at DONT_ALLOW_DISCONNECT, so if no handler sets a result the answer is to refuse the
        /// disconnect.
        /// </summary>
        private SDKTYPELIBLib.enumSDKQueryDisconnectResult _enResult = SDKTYPELIBLib.enumSDKQueryDisconnectResult.DONT_ALLOW_DISCONNECT;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSdkModuleQueryingDisconnectEventArgs"/> class.
        /// </summary>
        public CSdkModuleQueryingDisconnectEventArgs()
        {
        }

        /// <summary>
        /// Gets or sets the result for the querying-disconnect-event.
        /// </summary>
        public SDKTYPELIBLib.enumSDKQueryDisconnectResult QueryDisconnectResult
        {
            get
            {
                return _enResult;
            }
            set
            {
                // Any handler may overwrite the result; the last one to write it decides.
                _enResult = value;
            }
        }
    }
}
