/*
 * Exposes the device to the host through several interfaces, mostly by forwarding calls to a
 * CDataBase held in _db. Initialize only stores the module ID and SDK manager, and
 * StartDeviceDriver then uses them to build _db. Any call that targets online data, and any upload
 * or download, first asks the host for an online connection unless the last reported status is
 * already online. Language and connection status are kept in fields, so changes can arrive before
 * _db exists. Most forwarders use _db directly, so StartDeviceDriver must have run first.
 */
using System;
using System.Collections;
using DeviceDriverAccess;
using SDKTYPELIBLib;
using Types;
using MethodExecCallback = Types.tMethodExecCallBack;
using ValueExecCallback = Types.tSetValueCallBack;
 
namespace DeviceDriver
{
	public class CDeviceDriver : IDeviceDriver, ISimpleObserve, IControlManagement, IDriverManagement, ICommunicationCallback, IDebugger, IDeviceType, IAttributeIDTable, ISDKModule
	{
		/// <summary>
		/// Stays null until StartDeviceDriver creates it; Disconnect does not clear it.
		/// </summary>
		private CDataBase _db = null;
		private string _sModuleID = null;
		/// <summary>
		/// Holds the current language even while _db is null, so StartDeviceDriver can apply the
		/// latest value.
		/// </summary>
		private string _sLangId = "en";
		private int _lFunctionId = 0;
		private string _sInitialization = null;
		private ISDKManager _pSDKManager = null;
		/// <summary>
		/// Set by OnConnectionStatusChange and read by RequestOnlineConnection. Because it starts
		/// as disconnected, the first online request is always sent to the host.
		/// </summary>
		private enumSDKConnectionState _enCurOnOffStatus = enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED;

		public CDeviceDriver()
		{
		}

   //============================================================================================

  // Observation methodens
  // --------------------------------------------------------------------------

  public IAttributeValueBase StartObserve(int attr, eOnOfflineIdx enOnOffline , tObserverCallBack observer, out tAttributeFlags enAttrflags, out tParamFlags enParamflags){
          
    // Only the online index needs the device link; offline observation goes straight to the data
    // base.
    if (enOnOffline == eOnOfflineIdx.online)
    {
       RequestOnlineConnection();
    }
      return _db.StartObserve(attr, enOnOffline, observer, out enAttrflags, out enParamflags); 
  }

  public IAttributeValueBase TriggerObserve(int attr, eOnOfflineIdx onOffline, out tAttributeFlags enAttrflags, out tParamFlags enParamflags)
  {
    return _db.TriggerObserve(attr, onOffline, out enAttrflags, out enParamflags);
  }

  /// <summary>
  /// Explicit interface form that passes an observer callback, unlike the public overload above it.
  /// </summary>
  IAttributeValueBase ISimpleObserve.TriggerObserve(int attr, eOnOfflineIdx onOffline, tObserverCallBack observer, out tAttributeFlags enAttrflags, out tParamFlags enParamflags)
  {
    return _db.TriggerObserve(attr, onOffline, observer, out enAttrflags, out enParamflags);
  }

  public void StopObserve(int attr, Types.eOnOfflineIdx enOnOffline, tObserverCallBack observer)
  {
      _db.StopObserve(attr, enOnOffline, observer);
  }

  // --------------------------------------------------------------------------
  // Callback methodens

  public void MethodMenuItemExecute(int item, eOnOfflineIdx enOnOffline, MethodExecCallback callback)
  {
    // Same online-first rule as StartObserve: the host is asked to connect before the menu method
    // runs.
    if (enOnOffline == eOnOfflineIdx.online)
    {
      RequestOnlineConnection();
    }
    _db.MethodMenuItemExecute(item, enOnOffline, callback);  
  }

  public void AnyMenuItemEnterScope(int iTloId, eOnOfflineIdx idx, tChangeScopeCallback callback)
  {
    _db.AnyMenuItemEnterScope((short)iTloId, idx, callback);
  }

  public void AnyMenuItemExitScope(int iTloId, eOnOfflineIdx idx, tChangeScopeCallback callback)
  {
     _db.AnyMenuItemExitScope((short)iTloId, idx, callback);
  }

   public void ValueMenuItemSetValue(int item, eOnOfflineIdx enOnOffline, object value, ValueExecCallback callback)
   {
     // A value set on the online index may need the device, so the connection request comes first.
     if (enOnOffline == eOnOfflineIdx.online)
     {
        RequestOnlineConnection();
     }
     _db.ValueMenuItemSetValue(item, enOnOffline, value, callback);
   }
     
  // --------------------------------------------------------------------------

  public void StartDeviceDriver()
  {
     // The data sets must exist before the language is applied and before attribute calculation
     // starts on them.
     _db = new CDataBase();

     _db.CreateDefaultDataSets();
     _db.OnLanguageIDChange(_sLangId);
     // Passes the manager and module ID stored by Initialize, so Initialize has to be called
     // before this.
     _db.StartAttributeCalculation(_pSDKManager, _sModuleID);
  }

  public void CancelUpDownload()
  {
    _db.CancelUpDownload();
  }

  public bool ReadPersistency(object Data)
  {
    // Always reports success; the data is handed on without checking the result.
    this.SetPersistentData(Data);
    return true;
  }

  public bool PerformUploadFromDevice(bool CopyToOffline)
  {
    // The connection is requested before the upload; CopyToOffline is forwarded as given.
    RequestOnlineConnection();
    return _db.PerformUploadFromDevice(CopyToOffline);
  }

  bool IDriverManagement.PerformUploadFromDevice()
  {
    // Explicit interface form with no argument, so the upload is always copied to offline.
    return PerformUploadFromDevice(true);
  }

  public void StopDeviceDriver()
  {
  }

  public bool PerformDownloadToDevice()
  {
    // The download likewise needs the online link, so the connection is requested first.
    RequestOnlineConnection();
    return _db.PerformDownloadToDevice();
  }

  public void StopTransactionCreation()
  {
  }

  public object CreatePersistency()
  {
    return GetPersistentData();
  }
  
  public void TransactionEnd(object s)
  {
  }

  public void SingleStep()
  {
  }

  public void BreakPoint()
  {
  }

  public void Modify()
  {
  }

  public void Query()
  {
  }

  public void Continue()
  {
  }

  public uint ManufacturerId                { get { return 93u; } }
  public string ClassificationName            { get { return null; } }
  public string SubDeviceType                { get { return "DT_LBFBModulePF"; } }
  public string VendorName                     { get { return "DORDEVEL+QUADALIO GmbH"; } }
  public string Information                       { get { return "LBFB IO-Module"; } }
  public string DeviceName                     { get { return "LBFB IO-Module"; } }
  public int ClassificationId                  { get { return 0; } }
  public uint DeviceTypeId                     { get { return 0u; } } 
  public uint DDRevisionId                     { get { return 0u; } }
  public DateTime CompileDate                   { get { return LocalDefinitions.CCOMPILEDATE; } }
  public uint DeviceRevisionId                 { get { return 0u; } }
  public string DeviceTypeVersion           { get { return "1.0.0.27"; } }

  /// <summary>gets the Tlo Types like var, method etc.</summary>
  public Types.eTLOKind GetTLOKind(short TLO)
		{
			return _db.GetTLOKind(TLO);
		}

  /// <summary>locates the TLOId e.g device, var, method etc.</summary>
		public short GetTLOId(string TLOName)
		{
			// Returns 0 when _db has not been created yet, instead of forwarding the lookup.
			short id = 0;
			if(_db != null)
			{
				id = _db.GetTLOId(TLOName);
			}
			return id;
		}

		public string GetTLOName(short TLO)
		{
			return null;
		}

		public System.Collections.IEnumerator GetTLOEnumerator()
		{
			return null;
		}

  /// <summary>Get the AttributeID e.g.Hierarchy, UI Icon etc.</summary>
		public int GetTLOAttributeId(short TLO, short AttributeTypeId)
		{
			return _db.GetTLOAttributeId(TLO, AttributeTypeId);
		}

  //============================================================================================

  // The below methodens are the implemetation of the SDKModule Interface.
  public void OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus)
  {
     // The status is stored first, even without _db, so later online requests can see it.
     _enCurOnOffStatus = iStatus;
     if (_db != null)
     {
        _db.OnConnectionStatusChange(BusID, iStatus);
     }
  }

  public void UnlockGUI()
  {
  }

  public enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID)
  {
     // Always gives the same answer, whatever module ID is passed in.
     return (enumSDKQueryDisconnectResult)enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT;
  }

  public void Disconnect()
  {
     // Ends the attribute calculation started in StartDeviceDriver and drops the manager
     // reference.
     _db.StopAttributeCalculation();
     _pSDKManager = null;
  }

  public void SetPersistentData(object varData)
  {
     _db.SetPersistentData(varData);
  }

  public enumSDKQueryDisconnectResult QueryDisconnect()
  {
     // Always gives this answer, with no check of state.
     return (enumSDKQueryDisconnectResult)enumSDKQueryDisconnectResult.DONT_ALLOW_DISCONNECT;
  }

  public bool OnIdle(int lCount)
  {
     return false;
  }

  public bool OnPrint(ref object PrintData, int lType)
  {
     return false;
  }

  public object GetModuleKey()
  {
     return null;
  }

  public void Initialize(string moduleID, int lFunctionId, string bstrInitialization, 
    ISDKManager pSDKManager)
  {
     // Only stores the values. StartDeviceDriver and RequestOnlineConnection read them later.
     _sModuleID = moduleID;
     _lFunctionId = lFunctionId;
     _sInitialization = bstrInitialization;
     _pSDKManager = pSDKManager;
  }

  public object GetPersistentData()
  {
     return _db.GetPersistentData();
  }

  //===== Changing language runtime =====

  public void OnLanguageIDChange(string bstrNewLanguageID)
  {
     // Stored before the null check, so a change made before start still takes effect when _db is
     // created.
     _sLangId = bstrNewLanguageID;
     if(_db != null)
     {
        _db.OnLanguageIDChange(bstrNewLanguageID);
     }
  }

  public bool OnFdtPrint(ref string xmlDocument)
  {
    _db.RecalcDataSet(eOnOfflineIdx.Offline); // IDX_OFFLINE because of FDT2.1 crash by IDX_DEFAULT
    // Returns false after the offline recalculation, with xmlDocument left as it was.
    return false;
  }

  //=====
  public void LockGUI()
  {
  }

  private void RequestOnlineConnection()
  {
     // Uses the status cached at 288. When it is already online, no request is sent. Otherwise the
     // manager is cast to ISDKOnlineRequest and asked to connect this module.
     if (_enCurOnOffStatus != enumSDKConnectionState.enumSDKConnectionState_ONLINE)
     {
       ((ISDKOnlineRequest)_pSDKManager).RequestOnlineConnection(_sModuleID, true, null);
     }
  }
	}
}
