using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using SDKTYPELIBLib;
using CWBASEINTERFACESLib;

using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.Observation;

using BrinoLin.Infrastructure.Logging;
using System.Globalization;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
    /// <summary>
    /// Represents the base class for SDK modules in the WinForm-environment.
    /// </summary>
    public abstract class CSdkModuleBaseControl : UserControl, SDKTYPELIBLib.ISDKModule, CWBASEINTERFACESLib.ISDKModuleProvider, IReleasable
    {
        /// <summary>
        /// Container for the components of the control.
        /// </summary>
        private Container components = null;

        /// <summary>
        /// Null until Initialize accepts a non-empty module ID and a non-null manager; Release sets
        /// the manager and other references back to null.
        /// </summary>
        private string _strModuleID = null;
        private int _iFunctionID = 0;
        private string _strInitString = null;

        /// <summary>
        /// Starts at the helper's default so the first host notice that differs from it raises
        /// ConnectionStatusChanged, while a notice equal to the default raises nothing.
        /// </summary>
        private enumSDKConnectionState _enCurrentConnectionState = CSdkHelper._enDefaultModuleConnectionState;
        /// <summary>
        /// Starts at the helper's default language so a first change notice with the same ID raises
        /// no event.
        /// </summary>
        private string _strCurrentLanguageID = CSdkHelper._strDefaultLanguageID;

        private SDKTYPELIBLib.ISDKManager _pSDKManager = null;
        private IObserverManager _pObserverManager = null;
        /// <summary>
        /// Filled lazily by the first InitStringItems read after initialization, then reused;
        /// Release clears and drops it, so a later Initialize parses the new string afresh.
        /// </summary>
        private Hashtable _htInitStringItems = null;        

        private bool _bGuiLocked = false;
        private bool _bIsInitialized = false;

        private CSdkModuleSimpleWrapper _pSdkModuleWrapper = null;
        /// <summary>
        /// Guards the creation of the wrapper in GetSDKModuleInterface and its reset in Release.
        /// It stays set, so GetSDKModuleInterface can create a new wrapper after Release.
        /// </summary>
        private readonly object _oISDKModuleProviderSyncObject = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="CSdkModuleBaseControl"/> class.
        /// </summary>
        public CSdkModuleBaseControl()
        {
            // Logging is set up before InitializeComponent so that anything logged while the
            // control is being built has a target.
            Log.Initialize();
            InitializeComponent();
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.Windows.Forms.Control"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Release runs before the designer components are disposed, because it walks those
                // components to call Release on the ones that implement IReleasable.
                Release();

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Disposes the control when its window is destroyed.
        /// </summary>
        /// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"/> to process.</param>
        protected override void WndProc(ref Message m)
        {
            // WM_DESTROY is message 2; when the window is destroyed the whole control is disposed,
            // including the Release pass in Dispose. Not while it is already being disposed (Dispose
            // destroys the window itself) and not when only the handle is re-created.
            const int WM_DESTROY = 2;
            switch (m.Msg)
            {
                case WM_DESTROY:
                    {
                        if (!Disposing && !IsDisposed && !RecreatingHandle)
                        {
                            Dispose();
                        }
                        break;
                    }
                default:
                    {
                        break;
                    }
            }   // switch (m.Msg)

            // The base handler still runs after Dispose so Windows Forms finishes its own handling
            // of the message.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Call this method for destroying all child-controls.
        /// </summary>
        private void SafeDispose()
        {
            if (this.IsDisposed == true)
            {
                // Already disposed.
            }
            else
            {
                if (this.InvokeRequired == true)
                {
                    // Because we are forcing "WM_DESTROY", we need to check, so 
                    // that this method is called within the same context as the 
                    // UI-object, which this method also is a member of.
                    this.BeginInvoke(new MethodInvoker(this.SafeDispose));
                }
                else
                {
                    // Destroy all sub-controls including the UI-controls, which the designer creates.
                    Control[] arChildControls = new Control[this.Controls.Count];
                    // The children are copied to an array first because disposing a child removes
                    // it from Controls, which would change the collection while it is being
                    // enumerated.
                    this.Controls.CopyTo(arChildControls, 0);
                    foreach (Control pChildControl in arChildControls)
                    {
                        if (pChildControl != null)
                        {
                            pChildControl.Dispose();
                        }
                    }
                }   // if (this.InvokeRequired == true)
            }   // if (this.IsDisposed == true)
        }

        /// <summary>
        /// Call this method for disposing all resources in the instance. When this method is called, 
        /// normally the SDK-module instance isn't needed any longer.
        /// </summary>
        public virtual void Release()
        {
            Log.Debug(this, "+OnRelease");

            if (this.IsDisposed == true)
            {
                // UI-object already disposed.
            }
            else
            {
                // The snapshot holds both the child controls and the designer components, so
                // either kind can take part in the release pass if it implements IReleasable.
                ArrayList arComponents = new ArrayList(this.Controls);
                if (components != null)
                {
                    arComponents.AddRange(components.Components);
                }

                foreach (object pComponent in arComponents)
                {
                    if (pComponent is IReleasable)
                    {
                        // A failing child is logged and skipped, so one child that throws does not
                        // stop the others from being released.
                        try
                        {
                            ((IReleasable)pComponent).Release();
                        }
                        catch (Exception ex)
                        {
                            Log.Error(this, "Release", ex);
                        }
                    }
                }   // foreach (object pComponent in arComponents)
            }   // if (this.IsDisposed == true)

            // Dispose observer manager.
            if (_pObserverManager is IDisposable)
            {
                ((IDisposable)_pObserverManager).Dispose();
            }

            // Kill Init-items.
            if (_htInitStringItems != null)
            {
                _htInitStringItems.Clear();
            }

            // The next GetSDKModuleInterface call creates a new wrapper.
            lock (_oISDKModuleProviderSyncObject)
            {
                _pSdkModuleWrapper = null;
            }

            _pObserverManager = null;
            _pSDKManager = null;
            _htInitStringItems = null;
            // After this, InitStringItems returns an empty table and GetInitParameter returns null
            // until Initialize runs again.
            _bIsInitialized = false;

            Log.Debug(this, "-OnRelease");
        }

        private void InitializeComponent()
        {
            this.Name = "CSdkModuleBaseControl";
        }

        /// <summary>
        /// Gets the current state for the connection to the bus.
        /// </summary>
        protected enumSDKConnectionState CurrentConnectionState
        {
            get
            {
                return _enCurrentConnectionState;
            }
        }

        /// <summary>
        /// Gets the current language ID.
        /// </summary>
        protected string CurrentLanguageID
        {
            get
            {
                return _strCurrentLanguageID;
            }
        }

        /// <summary>
        /// Gets the <see cref="SDKTYPELIBLib.ISDKManager"/> object.
        /// </summary>
        /// <value>
        /// The reference to the <see cref="SDKTYPELIBLib.ISDKManager"/>-object.
        /// </value>
        protected SDKTYPELIBLib.ISDKManager SDKManager
        {
            get
            {
                return _pSDKManager;
            }
        }

        /// <summary>
        /// Gets the <see cref="ZenbeFen.GenericUI.Framework.Observation.IObserverManager"/>-instance.
        /// </summary>
        /// <value>
        /// A reference to the <see cref="ZenbeFen.GenericUI.Framework.Observation.IObserverManager"/>-instance.
        /// </value>
        protected IObserverManager ObserverManager
        {
            get
            {
                return _pObserverManager;
            }
        }
        #region ISDKModule Members

        /// <summary>
        /// Gets the ID which the SDK-server has generated for the SDK-module.
        /// </summary>
        /// <value>The ID for the module.</value>
        public string ModuleID
        {
            get
            {
                return _strModuleID;
            }
        }

        /// <summary>
        /// Gets the 'function ID' for the SDK-module. According to the SDK-technique, 
        /// the 'function ID' is the initially created SDK-module.
        /// </summary>
        /// <value>The 'function ID'.</value>
        public int FunctionID
        {
            get
            {
                return _iFunctionID;
            }
        }

        /// <summary>
        /// Gets the init-string that are given to the SDK-module form the 'Page Properties'-dialog.
        /// </summary>
        /// <value>The init-string from the 'Page Properties'-dialog.</value>
        public string InitString
        {
            get
            {
                return _strInitString;
            }
        }

        /// <summary>
        /// Gets all options from the init-string. The init-string is given to the SDK-module  
        /// in the 'Page Properties'-dialog.
        /// </summary>
        /// <value>
        /// A <see cref="System.Collections.Hashtable"/>-collection that  
        /// contains the options given in the init-string.
        /// </value>
        public Hashtable InitStringItems
        {
            get
            {
                Hashtable htInitStringItems;

                // Before initialization, or after Release, each caller gets a new empty table and
                // nothing is parsed.
                if (_bIsInitialized == true)
                {
                    // The parse runs once per initialization; later reads reuse the cached table.
                    if (_htInitStringItems == null)
                    {
                        // Required the first time this method is called.
                        _htInitStringItems = this.ParseInitString(_strInitString);
                    }

                    // Make a clone for safety:
                    htInitStringItems = (Hashtable)_htInitStringItems.Clone();
                }
                else
                {
                    // Returned as a fresh table, so callers never get null here.
                    htInitStringItems = new Hashtable();
                }

                return htInitStringItems;
            }   // get                
        }

        /// <summary>
        /// Gets a value indicating whether the GUI has been locked or not.
        /// </summary>
        /// <value>
        /// <list type="bullet">
        ///     <item>
        ///         <description>
        ///             <c>true</c> The GUI is locked;
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             <c>false</c> The GUI is not locked.
        ///         </description>
        ///     </item>
        /// </list>            
        /// </value>
        public bool GuiLocked
        {
            get
            {
                return _bGuiLocked;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value>
        /// <list type="bullet">
        ///     <item>
        ///         <description>
        ///             <c>true</c> The module is initialized;
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             <c>false</c> The module is not initialized.
        ///         </description>
        ///     </item>
        /// </list>            
        /// </value>
        public bool IsInitialized
        {
            get
            {
                return _bIsInitialized;
            }
        }

        /// <summary>
        /// Gets a value of a specified option from the init-string.
        /// </summary>
        /// <param name="strParameter">The option to get the value from.</param>
        /// <returns>
        /// The value if the value were defined in the init-string; Null if the specified option were not given in the init-string.
        /// </returns>
        public string GetInitParameter(string strParameter)
        {
            string strResult = null;

            // A null or empty name always gives null and never reads the table.
            if (strParameter == null ||
                strParameter == string.Empty)
            {
                // Empty parameter!
            }
            else
            {
                // Convert parameter to upper-case, if lower-case string where used.
                strParameter = strParameter.ToUpper(CultureInfo.InvariantCulture);

                // Get init-items: 
                Hashtable htInitStringItems = this.InitStringItems;
                // The check runs on the clone returned by InitStringItems, so the cached table
                // cannot change between this check and the read.
                if (htInitStringItems.ContainsKey(strParameter) == true)
                {
                    strResult = (string)htInitStringItems[strParameter];
                }
            }   // if (strParameter == null || 
            // strParameter == string.Empty)

            return strResult;
        }

        private delegate void InitializeDelegate(
            string moduleID,
            int lFunctionId,
            string bstrInitialization,
            SDKTYPELIBLib.ISDKManager pSDKManager);

        /// <summary>
        /// Call this method once when the SDK-module has to be  
        /// initialized by the SDK-environment.
        /// </summary>
        /// <param name="moduleID">The unique ID for the SDK-module.</param>
        /// <param name="lFunctionId">
        /// The creation-order for the SDK-module.
        /// </param>
        /// <param name="bstrInitialization">
        /// The initialization-string from the 'Page Properties'.
        /// </param>
        /// <param name="pSDKManager">
        /// A reference to the <see cref="SDKTYPELIBLib.ISDKManager"/>-object.
        /// </param>
        public void Initialize(
            string moduleID,
            int lFunctionId,
            string bstrInitialization,
            SDKTYPELIBLib.ISDKManager pSDKManager)
        {
            // Host calls can arrive on another thread, so the call is posted to the UI thread and
            // this method returns before initialization has run.
            if (this.InvokeRequired == true)
            {
                // Call this method within the context, which the UI is created on:
                InitializeDelegate pDelegate = new InitializeDelegate(this.Initialize);
                base.BeginInvoke(
                    pDelegate,
                    new object[] { moduleID, lFunctionId, bstrInitialization, pSDKManager });
            }
            else
            {
                // Invalid arguments are only logged; the module then stays uninitialized and
                // Initialized is not raised.
                if (moduleID == null || moduleID == string.Empty)
                {
                    string strError = "CSdkModuleBaseControl::Initialize: The 'moduleID' is empty string.";
                    Log.Error(this, strError);
                }
                else if (pSDKManager == null)
                {
                    string strError = "CSdkModuleBaseControl::Initialize: The 'pSDKManager' is null-reference.";
                    Log.Error(this, strError);
                }
                else
                {
                    Log.Info(this, string.Format("Initialize SDK Module ID: {0}, FuncID: {1}.", moduleID, lFunctionId));

                    _strModuleID = moduleID;
                    _iFunctionID = lFunctionId;
                    _strInitString = bstrInitialization;
                    _pSDKManager = pSDKManager;

                    // Create observer manager:
                    _pObserverManager = new CObserverManager(this.SDKManager, this);

                    // The flag is set before OnInitialized so that handlers can already read
                    // InitStringItems.
                    _bIsInitialized = true;
                    this.OnInitialized();
                }
            }   // if (this.InvokeRequired == true)
        }

        /// <summary>
        /// CoDeSys-computer (CSdkModuleNet): Gets the "module ID"."function ID".
        /// </summary>
        /// <returns>
        /// The "module id".
        /// </returns>
        /// <remarks>
        /// This method is obsolete.
        /// </remarks>
        [Obsolete]
        public object GetModuleKey()
        {
            string strError = "CSdkModuleBaseControl::GetModuleKey: This method is obsolete.";
            Log.Error(this, strError);
            return null;
        }

        private delegate void OnConnectionStatusChangeDelegate(string BusID, SDKTYPELIBLib.enumSDKConnectionState iStatus);

        /// <summary>
        /// Event-handler that are called when the  
        /// <see cref="SDKTYPELIBLib.ISDKManager"/>-object  
        /// needs to inform the module about a connection-status  
        /// change.
        /// </summary>
        /// <remarks>
        /// See <see cref="ConnectionStatusChanged"/>.
        /// </remarks>
        public void OnConnectionStatusChange(string BusID, SDKTYPELIBLib.enumSDKConnectionState iStatus)
        {
            // BeginInvoke does not wait, so several notices queue in the order they arrived and
            // the state is updated later on the UI thread.
            if (this.InvokeRequired == true)
            {
                // Call this method to synch. the method-call to the thread, 
                // that the UI was created from, so that the UI-code never 
                // are executed from any other thread.
                OnConnectionStatusChangeDelegate pDelegate = new OnConnectionStatusChangeDelegate(this.OnConnectionStatusChange);
                base.BeginInvoke(pDelegate, new object[] { BusID, iStatus });
            }
            else
            {
                // A repeat of the current state raises no event. BusID is not stored or compared.
                if (this.CurrentConnectionState != iStatus)
                {
                    enumSDKConnectionState enOldStatus = this.CurrentConnectionState;
                    // The field is changed before the event is raised, so handlers reading
                    // CurrentConnectionState already see the new value.
                    _enCurrentConnectionState = iStatus;

                    // Notify all objects wanting to be notified about connection-status-changes:
                    this.OnConnectionStatusChanged(this.CurrentConnectionState, enOldStatus);
                }
            }   // if (this.InvokeRequired == true)
        }   // public void OnConnectionStatusChange(string BusID, SDKTYPELIBLib.enumSDKConnectionState iStatus)

        private delegate void OnLanguageIDChangeDelegate(string bstrNewLanguageID);

        /// <summary>
        /// SDK-callback that are called by SDK-server when the users 
        /// changes the language in the editor.
        /// </summary>
        /// <param name="bstrNewLanguageID">The ID for the new language.</param>
        public void OnLanguageIDChange(string bstrNewLanguageID)
        {
            if (this.InvokeRequired == true)
            {
                // Needed since SDK-callback events are invoked from another 
                // thread than the thread the UI was created in.
                OnLanguageIDChangeDelegate pDelegate = new OnLanguageIDChangeDelegate(this.OnLanguageIDChange);
                base.BeginInvoke(pDelegate, new object[] { bstrNewLanguageID });
            }
            else
            {
                // The comparison is ordinal and case-sensitive, so "de" and "DE" count as a
                // change.
                if (this.CurrentLanguageID != bstrNewLanguageID)
                {
                    _strCurrentLanguageID = bstrNewLanguageID;

                    // Notify all objects wanting to be notified about language-changes:
                    this.OnLanguageIdChanged(this.CurrentLanguageID);
                }
            }   // if (this.InvokeRequired == true)

        }   // public void OnLanguageIDChange(string bstrNewLanguageID)

        private delegate SDKTYPELIBLib.enumSDKQueryDisconnectResult QueryDisconnectDelegate();

        /// <summary>
        /// Releases the resources of the module before it is disconnected.
        /// </summary>
        /// <returns>
        /// A <see cref="enumSDKQueryDisconnectResult"/> enumeration which indicates that 
        /// the module is ready for disconnect.
        /// </returns>
        public enumSDKQueryDisconnectResult QueryDisconnect()
        {
            // Any error during release is logged and disconnect is still allowed, so a failing
            // child never blocks the host from disconnecting.
            try
            {
                this.Release();
            }
            catch (Exception ex)
            {
                const string strError = "CSdkModuleBaseControl::QueryDisconnect: Failed to prepare disconnect.";
                Log.Error(this, strError, ex);
            }

            return enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT;
        }   // public SDKTYPELIBLib.enumSDKQueryDisconnectResult QueryDisconnect()

        /// <summary>
        /// The SDK calls this public method immediately before 
        /// deleting the SDK-module.
        /// </summary>
        /// <remarks>
        /// Execute all critical 'finish up' code in one or more of the OnQuery_xxx-events. 
        /// </remarks>
        public void Disconnect()
        {
            // SafeDispose disposes only the child controls; the control itself is disposed when
            // its window gets WM_DESTROY.
            this.SafeDispose();
        }

        /// <summary>
        /// Callback from the SDK-server.
        /// </summary>
        /// <param name="moduleID">
        /// The module-ID of the module we want to disconnect.
        /// </param>
        /// <returns>
        /// Clarifies if the module "wants" to disconnect.
        /// </returns>
        public SDKTYPELIBLib.enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID)
        {
            return SDKTYPELIBLib.enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT;
        }

        /// <summary>
        /// Gets persistent data from the SDK-module. The SDK-server  
        /// calls this method before it creates the new instance of the 
        /// module when the user does a 'save as' of the project, and 
        /// the data are set by the 'SetPersistentData' method when the 
        /// new module-instance is constructed.
        /// </summary>
        /// <returns>
        /// Persistent data as an <see cref="System.Object"/>-object.
        /// </returns>
        /// <remarks>
        /// NOT SUPPORTED YET!!!
        /// </remarks>
        public object GetPersistentData()
        {
            string strError = "CSdkModuleBaseControl::GetPersistentData: This method is not supported yet.";
            Log.Error(this, strError);
            return null;
        }

        /// <summary>
        /// Sets persistent data on the SDK-module. The SDK-server  
        /// does this immediately after it has constructed the new 
        /// module instance when the user does a 'save as' of the 
        /// project. The data are retrieved from the old module instance by 
        /// the GetPersistenData-method.
        /// </summary>
        /// <param name="varData">
        /// The persistent data given from the 'GetPersistentData'.
        /// </param>
        public void SetPersistentData(object varData)
        {
            string strError = "CSdkModuleBaseControl::SetPersistentData: This method is not supported yet.";
            Log.Error(this, strError);
        }

        /// <summary>
        /// Not used. Just return false. This method is never called by CoDeSys.
        /// </summary>
        [Obsolete]
        public bool OnIdle(int lCount)
        {
            string strError = "CSdkModuleBaseControl::OnIdle: This method is obsolete.";
            Log.Error(this, strError);
            return false;
        }

        /// <summary>
        /// Not used yet. Just return false.
        /// </summary>
        public bool OnPrint(ref object PrintData, int lType)
        {
            string strError = "CSdkModuleBaseControl::SetPersistentData: This method is not supported yet.";
            Log.Error(this, strError);
            return false;
        }

        /// <summary>
        /// Not used yet. Just return false.
        /// </summary>
        public bool OnFdtPrint(ref string xmlDocument)
        {
            string strError = "CSdkModuleBaseControl::SetPersistentData: This method is not supported yet.";
            Log.Error(this, strError);
            return false;
        }

        /// <summary>
        /// Calls 'OnLockGuiRequest'.
        /// </summary>
        public void LockGUI()
        {
            if (this.InvokeRequired == true)
            {
                // Call this method within the same context as the UI, so that all UI-code 
                // are executed within the same context:
                base.BeginInvoke(new MethodInvoker(this.LockGUI));
            }
            else
            {
                // The request event is raised every time, even when the GUI is already locked;
                // GuiLockedChanged is raised only on an actual change.
                this.OnLockGUIRequested();

                if (_bGuiLocked == false)
                {
                    _bGuiLocked = true;

                    // Notifies handlers:
                    this.OnGuiLockedChanged(_bGuiLocked);
                }
            }   // if (this.InvokeRequired == true)
        }

        /// <summary>
        /// Calls 'OnUnlockGuiRequest' and unlocks the GUI.
        /// </summary>
        /// <seealso cref="LockGUI"/>
        public void UnlockGUI()
        {
            if (this.InvokeRequired == true)
            {
                // Call this method within the same context as the UI, so that all UI-code 
                // are executed within the same context:
                base.BeginInvoke(new MethodInvoker(this.UnlockGUI));
            }
            else
            {
                // As in LockGUI, the request event always fires, while the changed event fires
                // only when the locked state flips.
                this.OnUnlockGUIRequested();

                if (_bGuiLocked == true)
                {
                    _bGuiLocked = false;

                    // Notifies handlers:
                    this.OnGuiLockedChanged(_bGuiLocked);
                }
            }   // if (this.InvokeRequired == true)
        }

        #endregion
        /// <summary>
        /// Occurs when the <see cref="ZenbeFen.GenericUI.Framework.SdkLayer.CSdkModuleBaseControl"/>-object has been initialized.
        /// </summary>
        public event EventHandler Initialized;

        /// <summary>
        /// Occurs when the connection-status for the editor has been changed.
        /// </summary>
        public event SdkModuleConnectionStatusChangedEventHandler ConnectionStatusChanged;

        /// <summary>
        /// Occurs when the current language-ID has been changed.
        /// </summary>
        public event SdkModuleLanguageChangedEventHandler LanguageIdChanged;

        /// <summary>
        /// Occurs before the UI has been locked.
        /// </summary>
        public event EventHandler LockGUIRequested;

        /// <summary>
        /// Occurs before the UI has been unlocked.
        /// </summary>
        public event EventHandler UnlockGUIRequested;

        /// <summary>
        /// Occurs when the lock-GUI-state was changed.
        /// </summary>
        public event SdkModuleLockGuiChangedEventHandler GuiLockedChanged;

        #region OnXXX - Event-invokers.

        /// <summary>
        /// Raises the 'Initialized'-event when the module is initialized.
        /// </summary>
        protected virtual void OnInitialized()
        {
            if (this.Initialized != null)
            {
                this.Initialized(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="ConnectionStatusChanged"/>-event.
        /// </summary>
        /// <param name="enNewConnectionStatus">New connection-status for the SDK-module.</param>
        /// <param name="enOldConnectionStatus">Old connection-status for the SDK-module.</param>
        protected virtual void OnConnectionStatusChanged(enumSDKConnectionState enNewConnectionStatus, enumSDKConnectionState enOldConnectionStatus)
        {
            if (this.ConnectionStatusChanged != null)
            {
                this.ConnectionStatusChanged(this, new CSdkModuleConnectionStatusChangedEventArgs(enNewConnectionStatus, enOldConnectionStatus));
            }
        }

        /// <summary>
        /// Raises the <see cref="LanguageIdChanged"/>-event.
        /// </summary>
        /// <param name="strLanguageID">The new language-ID.</param>
        protected virtual void OnLanguageIdChanged(string strLanguageID)
        {
            if (this.LanguageIdChanged != null)
            {
                this.LanguageIdChanged(this, new CSdkModuleLanguageChangedEventArgs(strLanguageID));
            }
        }

        /// <summary>
        /// Raises the <see cref="LockGUIRequested"/>-event.
        /// </summary>
        protected virtual void OnLockGUIRequested()
        {
            if (this.LockGUIRequested != null)
            {
                this.LockGUIRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="UnlockGUIRequested"/>-event.
        /// </summary>
        protected virtual void OnUnlockGUIRequested()
        {
            if (this.UnlockGUIRequested != null)
            {
                this.UnlockGUIRequested(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="GuiLockedChanged"/>-event.
        /// </summary>
        /// <param name="bGuiLocked">
        /// <list type="bullet">
        ///     <item>
        ///         <description>
        ///             <c>true</c> GUI are locked;
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             <c>false</c> GUI are not locked.
        ///         </description>
        ///     </item>
        /// </list>            
        /// </param>
        protected virtual void OnGuiLockedChanged(bool bGuiLocked)
        {
            if (this.GuiLockedChanged != null)
            {
                this.GuiLockedChanged(this, new CSdkModuleLockGuiChangedEventArgs(bGuiLocked));
            }
        }
        #endregion

        /// <summary>
        /// Parses "NAME=value|NAME2=value2" into upper-case keys. Inside a value "||" stands for
        /// one literal '|'. Example: "A=1||2|B=3" gives A="1|2" and B="3".
        /// </summary>
        private Hashtable ParseInitString(string strInitString)
        {
            Hashtable htResult = new Hashtable();

            try
            {
                int iCharSep;
                int iPosSep;
                int iPosStart;

                // A null string throws here, is caught below, and gives an empty table.
                while (strInitString.Length > 0)
                {
                    iCharSep = strInitString.IndexOf('=');
                    // A segment with no '=', or one that starts with '=', ends parsing; the
                    // options already read are kept.
                    if (iCharSep > 0)
                    {
                        string strItemName = strInitString.Substring(0, iCharSep);

                        // find char-separator ('||' is an escaped '|')
                        bool bCharSepFound = false;
                        iPosStart = iCharSep;
                        do
                        {
                            // If IndexOf finds no '|', it returns -1. Then iPosSep + 2 is 1, so
                            // the check reads index 0, which is the first letter of the option
                            // name and not '|', and the loop ends.
                            iPosSep = strInitString.IndexOf('|', iPosStart);
                            if (strInitString.Length >= iPosSep + 2 &&
                                strInitString[iPosSep + 1] == '|')
                            {
                                // The second '|' of a pair is removed and the search goes on after
                                // the remaining one, so "||" turns into one literal '|' and does
                                // not end the value.
                                strInitString = strInitString.Remove(iPosSep + 1, 1);
                                iPosStart = iPosSep + 1;
                            }
                            else
                            {
                                bCharSepFound = true;
                            }
                        } while (bCharSepFound == false);

                        string strItemValue;
                        // A value with no separator after it runs to the end of the string and
                        // ends parsing.
                        if (iPosSep > 0)
                        {
                            strItemValue = strInitString.Substring(iCharSep + 1, iPosSep - iCharSep - 1);
                            strInitString = strInitString.Substring(iPosSep + 1);
                        }
                        else
                        {
                            strItemValue = strInitString.Substring(iCharSep + 1);
                            strInitString = "";
                        }

                        // Convert all item-names to upper:
                        strItemName = strItemName.ToUpper(CultureInfo.InvariantCulture);

                        // Hashtable.Add throws on a repeated name, so the catch below keeps only
                        // the options read before the repeat.
                        htResult.Add(strItemName, strItemValue);
                    }
                    else
                    {
                        strInitString = "";
                    }

                }   // while (strInitString.Length > 0)
            }
            catch (Exception ex)
            {
                // Logs what is left of the string at the point of failure, not the whole input.
                string strError = string.Format("CSdkModuleBaseControl::ParseInitString: Failed to parse InitString: {0}.", strInitString);
                Log.Error(this, strError, ex);
            }

            return htResult;
        }

        #region ISDKModuleProvider Members

        /// <summary>
        /// Gets the SDK-module wrapper for this module.
        /// </summary>
        public object GetSDKModuleInterface()
        {
            lock (_oISDKModuleProviderSyncObject)
            {
                // Created once under the lock, so threads that race get the same wrapper.
                if (_pSdkModuleWrapper == null)
                {
                    _pSdkModuleWrapper = new CSdkModuleSimpleWrapper(this);
                }
            }   // lock (_oISDKModuleProviderSyncObject)

            return _pSdkModuleWrapper;
        }

        #endregion
    }
}
