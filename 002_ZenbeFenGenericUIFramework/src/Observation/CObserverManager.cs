using System;
using SDKTYPELIBLib;
using BrinoLin.Infrastructure.Logging;

namespace ZenbeFen.GenericUI.Framework.Observation
{
    /// <summary>
    /// Observer Manager
    /// This code assumes that SDK initialization, DSE session creation and DD Load operation
    /// were performed outside this class, by the invoking code.
    /// </summary>
    public sealed class CObserverManager : IObserverManager, IDisposable
    {
        public CObserverManager(ISDKManager sdkManager)
            :this(sdkManager, null)
        {

        }
        /// <summary>
        /// Initializes new instance of the CObserverManager class
        /// </summary>
        /// <param name="sdkManager">The SDK manager object.</param>
        /// <param name="pParentControl">The parent control which is going to be used for
        /// marshalling UI related events raised by manager's observers.</param>
        public CObserverManager(ISDKManager sdkManager, System.Windows.Forms.Control pParentControl)
        {
            if (sdkManager == null)
            {
                throw new System.ArgumentNullException("sdkManager", "Unable initialize CObserverManager.");
            }
            _pSDKManager = sdkManager;
            // Passed to every observer it creates. A null control means value events are raised on
            // the SDK callback thread.
            _pParentControl = pParentControl;
        }

        ~CObserverManager()
        {
            Log.Error(null, "~CObserverManager called.");
            Dispose(false);
        }

        ISDKManager _pSDKManager = null; // Reference to main SDK manager
        bool bDisposed = false; // Indicates whether the object was disposed.

        System.Windows.Forms.Control _pParentControl = null;

        #region IDisposable Members

        /// <summary>
        /// Releases all resources used by this CObserverManager.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only drops references; observers already handed out stay attached. After this,
        /// GetObserver fails inside its try block, logs the error and returns null.
        /// </summary>
        private void Dispose(bool bDisposing)
        {
            if (!this.bDisposed)
            {
                this.bDisposed = true;
                _pSDKManager = null;
                _pParentControl = null;
            }
        }

        #endregion

        #region IObserverManager Members

        /// <summary>
        /// Gets an observer on specified attribute of the database object identified by its DD identifier.
        /// The subject from which the observer was inferred support the ISDKObserver interface.
        /// </summary>
        /// <param name="enAccessType">Access type of the DD identifier (enumSDKAccessType_SDKApplicationData or enumSDKAccessType_VisualizationData)</param>
        /// <param name="strDDIdentifier">DD identifier of the object the attribute of which we want to observe.
        /// Maybe null in cases when SDK was initialized with disabled DDE layer. By using the ZenbeFen.SDK layer 
        /// infrastructure we can enable the observation without DD identifier specified. An Observable memory cell is used instead.</param>
        /// <param name="enAttribute">Attribute of the database object we want to observe.</param>
        /// <returns>An object which implements the ZenbeFen.GenericUI.Framework.Observation.IObserver interface on success; otherwise null.</returns>
        public IObserver GetObserver(enumSDKAccessType enAccessType, string strDDIdentifier, enumSDKStdAttributeObserver enAttribute)
        {
            return GetObserver(enAccessType, strDDIdentifier, enAttribute, true);
        }


        /// <summary>
        /// Throws ArgumentException only for Unknown access or a null or empty identifier. Every
        /// other failure (no object ID, no observer, an SDK exception) is logged and returns null.
        /// </summary>
        public IObserver GetObserver(enumSDKAccessType enAccessType, string strDDIdentifier, enumSDKStdAttributeObserver enAttribute, bool bEnabled)
        {
            if (enAccessType == enumSDKAccessType.enumSDKAccessType_Unknown)
            {
                throw new ArgumentException("Unable initialize new CObserver with 'Unknown' access type.", "enAccessType");
            }

            if (strDDIdentifier == null || strDDIdentifier == string.Empty)
            {
                throw new ArgumentException("Parameter can't be null or empty string.", "strDDIdentifier");
            }

            CObserver retVal = null;

            ISDKDDObjectID pSDKObjectID = null;
            ISDKObjectObserver pObjectObserver = null;
            ISDKObserver pAttributeObserver = null;

            try
            {
                //get the SDK identifier of the database object from its DD Identifier
                pSDKObjectID = _pSDKManager.GetObjectID(enAccessType, strDDIdentifier);

                if (pSDKObjectID != null)
                {
                    //get the SDK observer
                    pObjectObserver = _pSDKManager.GetObjectObserver(pSDKObjectID);

                    if (pObjectObserver != null)
                    {
                        //get the attribute observer
                        pAttributeObserver = pObjectObserver.GetStdAttributeObserver(enAttribute);
                        if (pAttributeObserver != null)
                        {
                            //if attribute observer is valid, create a new CObserver object
                            retVal = new CObserver(enAccessType, strDDIdentifier, enAttribute, pAttributeObserver, _pParentControl);
                            // A new CObserver starts with Enabled false, so passing false makes no
                            // native call.
                            retVal.Enabled = bEnabled;
                        }
                    }
                }
            }
            catch (Exception exi)
            {
                BrinoLin.Infrastructure.Logging.Log.Error(this, string.Format("Unable initialize new CObserver for DD ID: {0}, Attribute: {1}, AccessType: {2}", strDDIdentifier, enAttribute, enAccessType), exi);
            }
            finally
            {
                //to release the references to SDKObserverCallback 
                pSDKObjectID = null;
                pObjectObserver = null;
                pAttributeObserver = null;
            }

            return retVal;
        }

        public IObserver GetObserver(enumSDKAccessType enAccessType, string strDDIdentifier, enumSDKStdAttributeObserver enAttribute, ObserverValueChangedEventHandler ehValueChanged)
        {
            // Created disabled and enabled only after the handler is attached, so the first raised
            // change already has a listener. With a null handler, the observer is returned
            // disabled.
            IObserver retVal = GetObserver(enAccessType, strDDIdentifier, enAttribute, false);
            if (retVal != null && ehValueChanged != null)
            {
                retVal.ValueCnanged += ehValueChanged;
                retVal.Enabled = true;
            }

            return retVal;
        }
        #endregion
    }
}
