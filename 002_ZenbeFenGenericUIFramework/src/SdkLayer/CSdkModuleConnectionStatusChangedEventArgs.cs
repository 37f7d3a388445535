using System;
using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
    /// <summary>
    /// Represents the event-arguments, which are used when a 'status-changed' 
    /// occurs on the module.
    /// </summary>
    public class CSdkModuleConnectionStatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Both states are kept so handlers can react to the particular transition, not just the
        /// new state.
        /// </summary>
        private SDKTYPELIBLib.enumSDKConnectionState _enNewConnectionStatus;
        private SDKTYPELIBLib.enumSDKConnectionState _enOldConnectionStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="CSdkModuleConnectionStatusChangedEventArgs"/> class.
        /// </summary>
        /// <param name="enNewConnectionStatus">The new SDK-connection status.</param>
        /// <param name="enOldConnectionStatus">The old SDK-connection status.</param>
        public CSdkModuleConnectionStatusChangedEventArgs(SDKTYPELIBLib.enumSDKConnectionState enNewConnectionStatus, SDKTYPELIBLib.enumSDKConnectionState enOldConnectionStatus)
        {
            // The values are fixed when the event is raised; handlers cannot change them.
            _enNewConnectionStatus = enNewConnectionStatus;
            _enOldConnectionStatus = enOldConnectionStatus;
        }

        /// <summary>
        /// Gets the new SDK-conectionstatus after status-changed has occurred.
        /// </summary>
        /// <value>The new SDK-conectionstatus after status-changed.</value>
        public SDKTYPELIBLib.enumSDKConnectionState NewConnectionStatus
        {
            get
            {
                return _enNewConnectionStatus;
            }
        }

        /// <summary>
        /// Gets the SDK-conectionstatus before status-changed has occurred.
        /// </summary>
        /// <value>The SDK-conectionstatus before status-changed.</value>
        public SDKTYPELIBLib.enumSDKConnectionState OldConnectionStatus
        {
            get
            {
                return _enOldConnectionStatus;
            }
        }
    }
}
