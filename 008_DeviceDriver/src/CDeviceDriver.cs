using System;
using System.Collections;
using CommonDefinitions;
using DeviceDriverAccess;
using SDKTYPELIBLib;

//-------------------------------------------------------------------------
namespace DeviceDriver
{
	//-------------------------------------------------------------------------
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Caller of SDK method Disconnect checks for S_OK only")]
	public class CDeviceDriver : IDeviceDriver, ISimpleObserve, IControlManagement, IDriverManagement, ICommunicationCallback, IDebugger, IDeviceType, IAttributeIDTable, ISDKModule
	{
		// member varibles
		private CDataBase _db = null;
		/// <summary>
		/// Set in Initialize and passed on to attribute calculation and online requests.
		/// </summary>
		private string _sModuleID = null;
		/// <summary>
		/// Kept so a language chosen before StartDeviceDriver is applied once the database exists.
		/// </summary>
		private string _sLangId = "en";
		private int _lFunctionId = 0;
		private string _sInitialization = null;
		private ISDKManager _pSDKManager = null;

		/// <summary>
		/// Updated by OnConnectionStatusChange and read by RequestOnlineConnection to decide
		/// whether to ask for a connection.
		/// </summary>
		private enumSDKConnectionState _enCurOnOffStatus = enumSDKConnectionState.SDK_CONNECTION_NOTINITIALIZED;

		//-------------------------------------------------------------------------
		public CDeviceDriver()
		{
			//---------------------------------------------------
			BrinoLin.Infrastructure.Logging.Log.Initialize();
			//---------------------------------------------------

			BrinoLin.Infrastructure.Logging.Log.Info(this, "----------------------------------------------------------------------");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "----------------------------------------------------------------------");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                         CDeviceDriver()                          --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "--                                                                  --");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "----------------------------------------------------------------------");
			BrinoLin.Infrastructure.Logging.Log.Info(this, "----------------------------------------------------------------------");
		}
		
		//-------------------------------------------------------------------------
		///IDeviceDriver
		//-------------------------------------------------------------------------
		// ISimpleObserve
		//	Description:	Attribute observe interface of the driver.
		//-------------------------------------------------------------------------
		public Types.IAttributeValueBase StartObserve(int attr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack observer, out Types.tAttributeFlags enAttrflags, out Types.tParamFlags enParamflags)
		{
			// Online observation needs a live link, so a connection is requested before the
			// database starts observing.
			BrinoLin.Infrastructure.Logging.Log.Info(this, "StartObserve(" + attr + ", " + enOnOffline + ", , , )");
			
			if(enOnOffline == Types.eOnOfflineIdx.online)
			{
				RequestOnlineConnection();
			}
			// _db exists only after StartDeviceDriver; calling this earlier throws a
			// NullReferenceException.
			return _db.StartObserve(attr, enOnOffline, observer, out enAttrflags, out enParamflags);
		}

		//-------------------------------------------------------------------------
		// ISimpleObserve
		//	Description:	Triggers the observation of an attribute.
		//-------------------------------------------------------------------------
		public Types.IAttributeValueBase TriggerObserve(int attr, Types.eOnOfflineIdx onOffline, out Types.tAttributeFlags enAttrflags, out Types.tParamFlags enParamflags)
		{
			BrinoLin.Infrastructure.Logging.Log.Info(this, "TriggerObserve(" + attr + ", " + onOffline + ", , )");
			
			// This overload asks for no connection and works on whatever state the database has.
			return _db.TriggerObserve(attr, onOffline, out enAttrflags, out enParamflags);
		}

		//-------------------------------------------------------------------------
		// ISimpleObserve
		//	Description:	Triggers the observation of an attribute.
		//-------------------------------------------------------------------------
		Types.IAttributeValueBase DeviceDriverAccess.ISimpleObserve.TriggerObserve(int attr, Types.eOnOfflineIdx onOffline, Types.tObserverCallBack observer,  out Types.tAttributeFlags enAttrflags, out Types.tParamFlags enParamflags)
		{
			BrinoLin.Infrastructure.Logging.Log.Info(this, "TriggerObserve(" + attr + ", " + onOffline + ", , , )");
			// Explicit implementation of the overload that takes an observer callback; like the
			// other overload it does not request a connection.
			return _db.TriggerObserve(attr, onOffline, observer, out enAttrflags, out enParamflags);
		}

		//-------------------------------------------------------------------------
		// ISimpleObserve
		//	Description:	Attribute observe interface of the driver.
		//-------------------------------------------------------------------------
		public void StopObserve(int attr, Types.eOnOfflineIdx enOnOffline, Types.tObserverCallBack observer)
		{
			BrinoLin.Infrastructure.Logging.Log.Info(this, "StopObserve(" + attr + ", " + enOnOffline + ", )");
			
			_db.StopObserve(attr, enOnOffline, observer);
		}

		//-------------------------------------------------------------------------
		// IMethodMenuItemExec
		//	Description:	Executes Actions.
		//-------------------------------------------------------------------------
		public void MethodMenuItemExecute(int item, Types.eOnOfflineIdx idx, Types.tMethodExecCallBack callback)
		{
			BrinoLin.Infrastructure.Logging.Log.Info(this, "MethodMenuItemExecute(" + item + ", " + idx + ", )");

			if(idx == Types.eOnOfflineIdx.online)
			{
				// An online action must have a connection requested before the database executes
				// it.
				RequestOnlineConnection();
			}
			_db.MethodMenuItemExecute(item, idx, callback);
		}

		//-------------------------------------------------------------------------
		// IEnterExitMenu
		//	Description:	Called to notify the DD when the Menu Item enters focus.
		//-------------------------------------------------------------------------
		public void AnyMenuItemEnterScope(int item, Types.eOnOfflineIdx idx, Types.tChangeScopeCallback callback)
		{
			BrinoLin.Infrastructure.Logging.Log.Info(this, "AnyMenuItemEnterScope(" + item + ", " + idx + ", )");

			// No per-item work is done on entering scope; the callback is answered with success at
			// once when one is given.
			if(callback != null)
			{
				callback(Types.eChangeScopeStatus.eChangeScopeSucceeded);
			}
		}

		//-------------------------------------------------------------------------
		// IEnterExitMenu
		//	Description:	Called to notify the DD when the Menu Item leaves focus.
		//-------------------------------------------------------------------------
		public void AnyMenuItemExitScope(int item, Types.eOnOfflineIdx idx, Types.tChangeScopeCallback callback)
		{
			BrinoLin.Infrastructure.Logging.Log.Info(this, "AnyMenuItemExitScope(" + item + ", " + idx + ", )");
			
			if(callback != null)
			{
				// Leaving scope is likewise acknowledged at once with success.
				callback(Types.eChangeScopeStatus.eChangeScopeSucceeded);
			}
		}

		//-------------------------------------------------------------------------
		// IValueMenuItemSetValue
		//	Description:	Sets an Attribute.
		//-------------------------------------------------------------------------
		public void ValueMenuItemSetValue(int item, Types.eOnOfflineIdx idx, object value, Types.tSetValueCallBack callback)
		{
			// value.ToString() throws if value is null, before the database sees it.
			BrinoLin.Infrastructure.Logging.Log.Info(this, "ValueMenuItemSetValue(" + item + ", " + idx + ", " + value.ToString() + ", )");

			if(idx == Types.eOnOfflineIdx.online)
			{
				// Writing an online value first requests a connection, as the other online paths
				// do.
				RequestOnlineConnection();
			}
			_db.ValueMenuItemSetValue(item, idx, value, callback);
		}

		//-------------------------------------------------------------------------
		///IDriverManagement
		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Starts the DD.
		//-------------------------------------------------------------------------
		public void StartDeviceDriver()
		{
			// Creates a new database each time it is called, dropping any earlier one with its
			// data.
			_db = new CDataBase();

			// Default data sets must exist before the language and attribute calculation act on
			// them.
			_db.CreateDefaultDataSets();

			// Applies the language stored by any OnLanguageIDChange call made before the database
			// existed.
			_db.OnLanguageIDChange(_sLangId);

			// Uses the module id and SDK manager saved by Initialize, so Initialize must come
			// first.
			_db.StartAttributeCalculation(_pSDKManager, _sModuleID);
		}
		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Cancels a running upload or download.
		//-------------------------------------------------------------------------
		public void CancelUpDownload()
		{
			_db.CancelUpDownload();
		}

		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Reads Persistencies from the DD.
		//-------------------------------------------------------------------------
		public bool ReadPersistency(object Data)
		{
			// Always reports success; any failure comes out only as an exception from the
			// database.
			SetPersistentData(Data);
			return true;
		}

		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Starts an upload from a device.
		//-------------------------------------------------------------------------
		public bool PerformUploadFromDevice(bool CopyToOffline)
		{
			// Upload always requests a connection first, whatever the current status.
			RequestOnlineConnection();
			return _db.PerformUploadFromDevice(CopyToOffline);
		}

		//-----------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Starts an upload from a device.
		//-----------------------------------------------------------------------------
		bool IDriverManagement.PerformUploadFromDevice()
		{
			// The parameterless form always copies the uploaded values to the offline set.
			return PerformUploadFromDevice(true);
		}

		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Stopps the DD.
		//-------------------------------------------------------------------------
		public void StopDeviceDriver()
		{
		}

		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Performs a download to device. 
		//-------------------------------------------------------------------------
		public bool PerformDownloadToDevice()
		{
			// Download requests a connection before writing to the device.
			RequestOnlineConnection();
			return _db.PerformDownloadToDevice();
		}
		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Stopps a download to device.
		//-------------------------------------------------------------------------
		public void StopTransactionCreation()
		{
		}
		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Creates the persistence before otfline download.
		//-------------------------------------------------------------------------
		public object CreatePersistency()
		{
			// Persistence for download is the same data returned by GetPersistentData.
			return GetPersistentData();
		}
		//-------------------------------------------------------------------------
		// IDriverManagement
		//	Description:	Called when TransactionelAccess is finished.
		//-------------------------------------------------------------------------
		public void TransactionEnd(object s)
		{
		}

		//-------------------------------------------------------------------------
		// IDebugger
		//	Description:	Single step instruction supported.
		//-------------------------------------------------------------------------
		public void SingleStep()
		{
		}

		//-------------------------------------------------------------------------
		// IDebugger
		//	Description:	Break instruction supported.
		//-------------------------------------------------------------------------
		public void BreakPoint()
		{
		}

		//-------------------------------------------------------------------------
		// IDebugger
		//	Description:	Modification of value instruction supported.
		//-------------------------------------------------------------------------
		public void Modify()
		{
		}

		//-------------------------------------------------------------------------
		// IDebugger
		//	Description:	Query instruction supported.
		//-------------------------------------------------------------------------
		public void Query()
		{
		}

		//-------------------------------------------------------------------------
		// IDebugger
		//	Description:	Continue instruction supported.
		//-------------------------------------------------------------------------
		public void Continue()
		{
		}


		//-----------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Manufacturer ID.
		//-----------------------------------------------------------------------------
		public UInt32 ManufacturerId
		{
			get
			{
				// Fixed identity values reported to the host; they do not come from the device
				// descriptions.
				return 93;
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Classification Name.
		//-------------------------------------------------------------------------
		public string ClassificationName
		{
			get
			{
				// No classification name is given; the classification id below is 0.
				return null;
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Sub Device Type.
		//-------------------------------------------------------------------------
		public string SubDeviceType
		{
			get
			{
				return "SolvaZa";
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Vendor Name.
		//-------------------------------------------------------------------------
		public string VendorName
		{
			get
			{
				return "OBNEREL GmbH";
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the information.
		//-------------------------------------------------------------------------
		public string Information
		{
			get
			{
				return CommonDefinitions.LocalDefinitions.CINFORMATION;
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Device Name.
		//-------------------------------------------------------------------------
		public string DeviceName
		{
			get
			{
				return "LBFB Gateway";
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Classification ID.
		//-------------------------------------------------------------------------
		public int ClassificationId
		{
			get
			{
				return 0;
			}
		}
		

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Device Type ID.
		//-------------------------------------------------------------------------
		public UInt32 DeviceTypeId
		{
			get
			{
				return 212;
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the DeviceRev ID.
		//-------------------------------------------------------------------------
		public UInt32 DDRevisionId
		{
			get
			{
				return 1;
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Compile Date.
		//-------------------------------------------------------------------------
		public System.DateTime CompileDate
		{
			get
			{
				return CommonDefinitions.LocalDefinitions.CCOMPILEDATE;
			}
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Device Rev Id.
		//-------------------------------------------------------------------------
		public UInt32 DeviceRevisionId
		{
			get
			{
				return 1;
			}
		}
		
		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the Versionnumber.
		//-------------------------------------------------------------------------
		public string DeviceTypeVersion
		{
			get
			{
				return "1.0.0.27";
			}
		}


		//-------------------------------------------------------------------------
		///IDeviceType
		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the TLO kind.
		//-------------------------------------------------------------------------
		public Types.eTLOKind GetTLOKind(Int16 TLO)
		{
			// These table lookups all need _db, so they work only after StartDeviceDriver.
			return _db.GetTLOKind(TLO);
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the TLO id.
		//-------------------------------------------------------------------------
		public Int16 GetTLOId(string TLOName)
		{
			return _db.GetTLOId(TLOName);
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the TLO name.
		//-------------------------------------------------------------------------
		public string GetTLOName(Int16 TLO)
		{
			// Names and the enumerator are not served; callers get null.
			return null;
		}

		//-------------------------------------------------------------------------
		// IDeviceType
		//	Description:	Returns the TLO enumerator.
		//-------------------------------------------------------------------------
		public IEnumerator GetTLOEnumerator()
		{
			return null;
		}

		//-------------------------------------------------------------------------
		// IAttributeIDTable
		//	Description:	Returns the TLO attribute id.
		//-------------------------------------------------------------------------
		public int GetTLOAttributeId(Int16 TLO, Int16 AttributeTypeId)
		{
			// Answered by the database, so this also needs StartDeviceDriver to have run.
			return _db.GetTLOAttributeId(TLO, AttributeTypeId);
		}

		//--------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Called when the SDK status changes.
		//--------------------------------------------------------------------------------
		public void OnConnectionStatusChange(string BusID, enumSDKConnectionState iStatus)
		{
			// The status is stored even before the database exists, so RequestOnlineConnection can
			// use it early.
			_enCurOnOffStatus = iStatus;
			// Status changes can arrive before StartDeviceDriver; the database is told only once
			// it exists.
			if (_db != null)
			{
				_db.OnConnectionStatusChange(BusID, iStatus);
			}
		}

		//--------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Unlocks the GUI.
		//--------------------------------------------------------------------------------
		public void UnlockGUI()
		{
		}

		//--------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Tells if the SDK can destroy this instance now.
		//--------------------------------------------------------------------------------
		public enumSDKQueryDisconnectResult QueryDestroyModule(string moduleID)
		{
			// Always reports that the module may be destroyed.
			return enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT;
		}

		//------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Called to finally disconnect from the environment(Attrribute 
		//					calculation is stopped, the PDServer gets wash out and that 
		//					things).
		//------------------------------------------------------------------------------
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Exception is the spplied by the SDK.")]
		public void Disconnect()
		{
			// Attribute calculation stops before the manager is dropped, since calculation was
			// started with that manager.
			_db.StopAttributeCalculation();
			// After this any online request would fail on the null manager until Initialize runs
			// again.
			_pSDKManager = null;
		}

		//------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Restores the attribute values from the persistent data.
		//------------------------------------------------------------------------------
		public void SetPersistentData(Object varData)
		{
			_db.SetPersistentData(varData);
		}
		
		//------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Returns whether the SDK can disconnect if this object supports
		//					persistency.
		//------------------------------------------------------------------------------
		public enumSDKQueryDisconnectResult QueryDisconnect()
		{
			// Disconnect is always allowed, with no persistence saved at that point.
			return enumSDKQueryDisconnectResult.SDK_QUERYDISCONNECTNOPERSISTENCE;
		}

		//-------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Called from the HostSDK on idle moments by the FDTHost 
		//					if the current SDKModule support ISDKIdle.
		//-------------------------------------------------------------------------
		public bool OnIdle(int lCount)
		{
			// No idle work is done; false is returned on every call.
			return false;
		}

		//------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Called from the HostSDK if the user wants to print!
		//------------------------------------------------------------------------
		public bool OnPrint(ref Object PrintData, int lType)
		{
			// Printing is not handled; false is returned with PrintData left unchanged.
			return false;
		}

		//------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Returns the module key to be loaded and released.
		//------------------------------------------------------------------------
		public Object GetModuleKey()
		{
			return null;
		}

		//------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Called once befor any callback of the SDK or the host will 
		//					come to the ISDKModule.
		//------------------------------------------------------------------------------
		public void Initialize(string moduleID, int lFunctionId, string bstrInitialization, ISDKManager pSDKManager)
		{
			// Only stores the values; StartDeviceDriver later hands the manager and module id to
			// the database.
			_sModuleID = moduleID;
			_lFunctionId = lFunctionId;
			_sInitialization = bstrInitialization;
			_pSDKManager = pSDKManager;
		}

		//------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Returns the persistent data of all attribute values.
		//------------------------------------------------------------------------------
		public Object GetPersistentData()
		{
			return _db.GetPersistentData();
		}

		//------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Sets the language id.
		//------------------------------------------------------------------------------
		public void OnLanguageIDChange(string bstrNewLanguageID)
		{
			// The id is stored first so a database created later starts in this language.
			_sLangId = bstrNewLanguageID;
			if (_db != null)
			{
				_db.OnLanguageIDChange(bstrNewLanguageID);
			}
		}

		//------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Called from SDK to tell a driver to create an fdt topology xml. (only FDT13+)
		//------------------------------------------------------------------------------
		public bool OnFdtPrint(ref string xmlDocument)
		{
			// The offline data set is recalculated, but no topology XML is produced and false is
			// returned.
			_db.RecalcDataSet(Types.eOnOfflineIdx.Offline);
			return false;
		}


		//--------------------------------------------------------------------------------
		// ISDKModule
		//	Description:	Locks the GUI.
		//--------------------------------------------------------------------------------
		public void LockGUI()
		{
		}

		//------------------------------------------------------------------------------
		//	Member:			RequestOnlineConnection
		//	Description:	Requests an online connection from the SDK manager
		//------------------------------------------------------------------------------
		private void RequestOnlineConnection()
		{
			// A connection is requested in every state except enumSDKConnectionState_ONLINE, including the
			// initial not-initialized state. The cast assumes the SDK manager also implements
			// ISDKOnlineRequest; otherwise it throws InvalidCastException.
			if (_enCurOnOffStatus != enumSDKConnectionState.enumSDKConnectionState_ONLINE)
			{
				((ISDKOnlineRequest)_pSDKManager).RequestOnlineConnection(_sModuleID, true, null);
			}
		}

	}
}
