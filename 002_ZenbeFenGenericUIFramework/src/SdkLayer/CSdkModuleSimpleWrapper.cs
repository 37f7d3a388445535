/*
 * Forwards every ISDKModule call unchanged to the module given at construction, returning its
 * result and passing ref arguments through. CSdkModuleBaseControl.GetSDKModuleInterface creates
 * one of these for itself under a lock and hands it out, and its Release drops that reference so a
 * later call builds a new wrapper.
 */
using System;

using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
    /// <summary>
    /// Represents the SDK module that are needed when C# SDK-user controls are created.
    /// </summary>
    [Serializable]
    public class CSdkModuleSimpleWrapper : ISDKModule
    {
        private ISDKModule _pModule = null;

        /// <summary>
        /// Connects module to a <see cref="CSdkModuleSimpleWrapper"/>.
        /// </summary>
        /// <param name="pModule">
        /// The <see cref="ISDKModule"/>-object to which all calls are forwarded.
        /// </param>
        public CSdkModuleSimpleWrapper(ISDKModule pModule)
        {
            // Rejecting null here lets every forwarding method below skip a null check; a null
            // module fails at once with ArgumentNullException instead of later in a forwarded
            // call.
            if (pModule == null)
            {
                throw new ArgumentNullException("pModule");
            }
            
            _pModule = pModule;
        }

        #region ISDKModule Members

        public void OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus)
        {
            _pModule.OnConnectionStatusChange(BusID, iStatus);
        }

        public void UnlockGUI()
        {
            _pModule.UnlockGUI();
        }

        public enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID)
        {
            return _pModule.QueryDestroyModule(moduleID);
        }

        public void Disconnect()
        {
            _pModule.Disconnect();
        }

        public void SetPersistentData(object varData)
        {
            _pModule.SetPersistentData(varData);
        }

        /// <summary>
        /// On CSdkModuleBaseControl this runs Release, which clears the control's reference to its
        /// wrapper, but this wrapper still points at the control and keeps forwarding to it.
        /// </summary>
        public enumSDKQueryDisconnectResult QueryDisconnect()
        {
            return _pModule.QueryDisconnect();
        }

        public bool OnIdle(int lCount)
        {
            return _pModule.OnIdle(lCount);
        }

        /// <summary>
        /// PrintData is passed by ref, so whatever the target writes to it reaches the caller.
        /// </summary>
        public bool OnPrint(ref object PrintData, int lType)
        {
            return _pModule.OnPrint(ref PrintData, lType);
        }

        public object GetModuleKey()
        {
            return _pModule.GetModuleKey();
        }

        public void Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager)
        {
            // On CSdkModuleBaseControl, a call from a thread other than the UI thread is queued
            // with BeginInvoke, so it can return before the module is initialized.
            _pModule.Initialize(moduleID, lFunctionId, bstrInitialization, pSDKManager);
        }

        public object GetPersistentData()
        {
            return _pModule.GetPersistentData();
        }

        public void OnLanguageIDChange(string bstrNewLanguageID)
        {
            _pModule.OnLanguageIDChange(bstrNewLanguageID);
        }

        public bool OnFdtPrint(ref string xmlDocument)
        {
            return _pModule.OnFdtPrint(ref xmlDocument);
        }

        public void LockGUI()
        {
            _pModule.LockGUI();
        }

        #endregion
    }   // public class CSdkModuleSimpleWrapper
}
