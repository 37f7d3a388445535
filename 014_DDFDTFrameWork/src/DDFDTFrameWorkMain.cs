/*
 * Implements a HART LBFB gateway DTM as a COM class that an FDT frame loads, together with the
 * device description services (DDS) and the communication object it uses. The constructor builds
 * the communication and business objects, and InitializeChannels adds four HART channels. After
 * configuration the class observes DDS variables and labels, and it rebuilds the FDT function list
 * whenever labels, open controls or the connection type change. Communication is accepted only
 * when the parent offers exactly one bus category and that category is the LBFB protocol. The
 * address-setting screens exchange XML through DDS variables. Their edits are pushed into child
 * DTM parameters, or sent to sub-devices as command 77 frames: a wrapped command 7 goes first, and
 * OnTransactionResponse follows it with a wrapped command 6.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Globalization;
using System.Threading;
using System.Collections;
using System.Xml;

using Jigfdt.Fdt100;										// Descriptor level: Schemes and Enums

using CWBaseDefinitions;							// Core level 1: Defintions, Base Classes

using CWGenericBase;										// Core level 2: Base Classes

using ZenbeFen.Communication;

using Types;												// DDS

using DDFDTFrameWork;										// Interfaces to framework

namespace DDFDTFrameWork
{
	
	/// <summary>
	/// The COM class ID and ProgId here repeat DTM_CLASSID and DTM_PROGID further down.
	/// RegisterClass and UnregisterClass register under DTM_CLASSID, and OnConfigured builds its
	/// registry path from DTM_PROGID, so all of these values have to change together.
	/// </summary>
	[Guid("FA9D6D92-4DC1-4E4E-979A-95F34D339B2D")]
    [ComVisible(true)]
	[ProgId("DDFDTFrameWork.LBFBModuleStdCode")]
    public class DDFDTFrameWorkMain : DDGatewayDTM, ITransactionCallback, Jigfdt.Fdt100.IDtm2, Jigfdt.Fdt100.IDtmInformation2
    {
        #region private member variables
        //Protocol ID for HART LBFB
        public const string _HartLBFBProtocolId = "4818487A-0886-41DC-9055-3ADDA2773280";

        /// <summary>
        /// Added as a bus category in both the DTM information and the parameter information. The
        /// ID is written in upper case, which matters because SupportedProtocols upper-cases every
        /// bus category before IsRequiredProtocol compares it with this constant.
        /// </summary>
        public const string _HartLBFBProtocolName = "HART LBFB";

        //Optimization for calculatefunctions
        
        // Put the complete calculatefunctions in a background process to
        // make it computing time independend
        internal enum enumJob
        {
			JobOnlineDocumentation,
			JobRecalculateFunctions
		};

		/// <summary>
		/// Together these flags let CalculateFunctions merge overlapping calls.
		/// _CalculateFunctionsActive marks that one thread is inside the recompute loop.
		/// _RedoCalculateFunctions asks that thread to run once more. Both are read and written
		/// only while _CalculateFunctionsLock is held.
		/// </summary>
		private bool						_RedoCalculateFunctions = false;
		private bool						_CalculateFunctionsActive = false;
		private Object						_CalculateFunctionsLock = new Object();

		/// <summary>
		/// Every background job this class queues or runs (online documentation and function
		/// recalculation) is handed this delegate, so ExecuteJob is the single place where job
		/// types are dispatched.
		/// </summary>
		private ZenbeFen.JobManager.delAsyncJobExecute		_delJobExecuter;

        private DDFDTFrameWorkComm m_Comm;
        private CWGenericBase.CWDDBusinessObject m_BO;
		/// <summary>
		/// These three tables hold the label cache. _htAttrIds maps a label ID string to its DDS
		/// attribute ID. _htLabels maps that attribute ID to the current label text.
		/// _htFunctionIdLabelIds is used as a set of the attribute IDs whose text is a function
		/// name, so a change to one of them triggers a function-list rebuild.
		/// </summary>
		private Hashtable					_htFunctionIdLabelIds = null;
		private Hashtable					_htLabels = null;
		private Hashtable					_htAttrIds = null;
		/// <summary>
		/// Created in the constructor and set as the base resource manager. OnConfigured later
		/// gives it the device driver, and ReleaseComponents releases it and sets the field to
		/// null.
		/// </summary>
		private CHostResource _HostResource = null;

        //ID of the DeviceCare frame application
        private const string _HartDeviceCareFrameId = "4ca82a76-90b8-4e23-9e09-60b0f8ec58eb";

        //public constants for FDT version 1.2.1
        public const string _HartWirelessBusProtocolIdName = "HART_Wireless";
        public const string _HartFskBusProtocolIdName = "HART_FSK";

        /// <summary>
        /// These label IDs are resolved in the DDS by HandleIDtm_Config. SetFunctions then uses
        /// GetLabel to read the cached text as the display name of each user function.
        /// </summary>
        private const string _LabelIdFunctionReset = "label_function_reset";
        private const string _LabelIdFunctionLockUnlock = "label_function_lock_unlock";
        private const string _LabelIdFunctionUpdateFirmware = "label_function_update_firmaware";
        private const string _LabelIdFunctionSetDTMAddress = "label_function_set_dtm_addresses";
        private const string _LabelIdFunctionSetDeviceAddress = "label_function_set_device_addresses";
        private const string _LabelIdFunctionENP = "label_function_device_dtm_info";
        private const string _LabelIdFunctionSelfTest = "label_function_self_test";
        private const string _LabelIdFunctionAbout = "label_function_about";
        internal const string _LabelWiredScanNotSupported = "label_wired_scan_not_supported";

        //Variables

        //Dynamic copy of tag
        internal const string _CopyLongTagFromDDCTagVariableId = "var_copy_long_tag_from_ddc_tag";
        /// <summary>
        /// _ActiveProtocolVariableId is read as an unsigned byte in HandleIDtm_SetCommunication,
        /// and the value is mapped to a protocol ID by ProtocolIndexToId.
        /// </summary>
        internal const string _LongTagVariableId = "var_long_tag";
        internal const string _ShortTagVariableId = "var_short_tag";
        internal const string _ActiveProtocolVariableId = "var_active_protocol_id";
        internal const string _AddressingModeId = "var_addressing_mode";

        /// <summary>
        /// These are the raw values of the active-protocol variable. ProtocolIndexToId maps each of
        /// them to a bus category; index 1 maps to the HART long category.
        /// </summary>
        public const int _HartBasicProtocolEnumIndex = 0;
        public const int _HartFskProtocolEnumIndex = 1;
        public const int _HartWirelessProtocolEnumIndex = 2;
        public const int _HartLBFBProtocolEnumIndex = 243;

        //XPathes for XmlSeeker parameters
        public const string _HartDeviceAddressSubPath = "/fdt:DtmVariables[@name='HartDeviceAddress']";
        /// <summary>
        /// These are XPath expressions with the x: and fdt: prefixes. SupportedProtocols uses
        /// _BuscategoryPath, and GetDTMInfo uses _FdtHartExtensionPath against a child DTM's FDT
        /// parameters.
        /// </summary>
        public const string _ActiveProtocolVariable = "/fdt:DtmVariable[@name='activeProtocolId']";
        private const string _BuscategoryPath = "//x:FDT/fdt:BusCategories/fdt:BusCategory";
        public const string _EnumeratorEntrySubPath = "/fdt:Value/fdt:Variant/fdt:EnumeratorVariable/fdt:Variable/fdt:EnumeratorEntry";
        public const string _BuscategoryAttribute = "busCategory";
        public const string _AddressingModeVariable = "/fdt:DtmVariable[@name='addressingMode']";
        public const string _AddressingModeShortAddressIndex = "0";
        public const string _AddressingModeShortAddressName = "shortAddress";
        public const string _FdtHartDtmDevicePath = "//x:FDT/x:DtmDevice";
        public const string _FdtHartExtensionPath = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']";

        //PrintConstants
		private const string _cstrExportModuleOffline = "standardModuleOfflinePrint";

		private const string _cstrExportModuleOnline = "standardModuleOnlinePrint";
		
		private const string _cstrPrintDianavSectionOffline = "standardModuleOfflinePrint";

		private const string _cstrPrintDianavSectionOnline = "standardModuleOnlinePrint";
		
		private const string  _cstrPrintDianavSectionDiagnosis = "standardModuleDiagnosisPrint";
		
		/// <summary>
		/// OnConfigured adds DTM_PROGID and then the sub-device type to this root. For example,
		/// with sub-device type "A" the key is
		/// Software\DDConverter\FF\DDFDTFrameWork.LBFBModuleStdCode\A under the local machine hive,
		/// read before the shorter key without "\A".
		/// </summary>
		private const string  _cstrRegKeyRootPath	="Software\\DDConverter\\FF\\";
		
		private const string  _cstrRegKeyValue		="ExportUploadVariables";
		
		/// <summary>
		/// The name of the DDS variable into which OnConfigured writes the host locale number (1033
		/// or 1041).
		/// </summary>
		private const string _cstrLocaleVarName		= "__DDC_ADDONS.0.__DDC__HOSTLOCALE";

        //Child DTM's are arranged in a list
        private const string _cstrVarNameAddressData = "AddressData";
        /// <summary>
        /// AddressData holds the XML list of child DTMs that this DTM writes. The screens write
        /// their edits into the ...Update variables, which are observed in the offline data set.
        /// The Device... pair does the same job for the set-device-address function.
        /// </summary>
        private const string _cstrVarNameAddressDataUpdate = "AddressDataUpdate";
        private const string _cstrVarNameDeviceAddressData = "DeviceAddressData";
        private const string _cstrVarNameDeviceAddressDataUpdate = "DeviceAddressDataUpdate";

        /// <summary>
        /// These IDs are shared by SetFunctions, HandleIDtmDocumentation_GetDocumentation,
        /// OnActiveXChanged and the ActiveX information overrides, so an ID changed here must still
        /// match in all of them.
        /// </summary>
        private const int _ciFunctionIdOnlineParam = 2;
        private const int _ciFunctionIdOfflineParam = 4;
        private const int _ciFunctionIdObserve = 6;
        private const int _ciFunctionIdSimulation = 8;
        private const int _ciFunctionIdDiagnosis = 9;

        private const int _ciFunctionIdReset = 30;
        private const int _ciFunctionIdLockUnlock = 31;
        private const int _ciFunctionIdUpdateFirmware = 32;
        private const int _ciFunctionIdSetDTMAddress = 33;
        private const int _ciFunctionIdSetDeviceAddress = 34;
        private const int _ciFunctionIdDeviceDTMInfo = 35;
        private const int _ciFunctionIdSelfTest = 36;
        private const int _ciFunctionIdStatus = 1003;
        private const int _ciFunctionIdAboutBox = 20002;

        //Initialization contents for FDT functions
        private const string _cstrInitOnline = "OnlineDataSet=True|RootMenu=root_menu_online_parameterization|StartupMenuPath=root_menu_online_parameterization;menu_param_identification|EnableMenuBar=Disabled|LockGui=All";
        private const string _cstrInitOffline = "OnlineDataSet=False|RootMenu=root_menu_offline_parameterization|StartupMenuPath=root_menu_offline_parameterization;menu_param_identification|EnableMenuBar=Disabled|LockGui=All";
        private const string _cstrInitObserve = "OnlineDataSet=True|RootMenu=root_menu_online_observe|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
        private const string _cstrInitSimulation = "OnlineDataSet=True|RootMenu=root_menu_online_simulation|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
        private const string _cstrInitDiagnosis = "OnlineDataSet=True|RootMenu=root_menu_online_diagnosis|StartupMenuPath=root_menu_online_diagnosis;menu_diag_identification|EnableMenuBar=Disabled|LockGui=All";
        private const string _cstrInitReset = "OnlineDataSet=True|RootMenu=root_menu_online_reset|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
		private const string _cstrInitSelfTest = "OnlineDataSet=True|RootMenu=root_menu_online_self_test|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
		private const string _cstrInitLockUnlock = "OnlineDataSet=True|RootMenu=root_menu_online_lock|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
		private const string _cstrInitUpdateFirmware = "OnlineDataSet=True|RootMenu=root_menu_online_update|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
		private const string _cstrInitSetDTMAddress = "OnlineDataSet=False|RootMenu=root_menu_dtmaddress|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
		private const string _cstrInitSetDeviceAddress = "OnlineDataSet=False|RootMenu=root_menu_deviceaddress|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
		private const string _cstrInitENP = "OnlineDataSet=True|RootMenu=menu_device_dtm_info|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
		private const string _cstrInitAbout = "EnableMenuBar=Disabled|LockGui=All";

        /// <summary>
        /// These are the fixed FDT names of the user functions, passed next to the translated label
        /// text in SetFunctions.
        /// </summary>
        private const string _cstrFDTNameReset = "Reset";
        private const string _cstrFDTNameSelfTest = "Self Test";
        private const string _cstrFDTNameLockUnlock = "Lock / Unlock";
        private const string _cstrFDTNameUpdateFirmware = "Update firmware";
        private const string _cstrFDTNameSetDTMAddress = "SetDTMAddress";
        private const string _cstrFDTNameSetDeviceAddress = "SetDeviceAddress";
        private const string _cstrFDTNameENP = "ENP";
        private const string _cstrFDTNameAbout = "About";

        //Manufacturer-Logo
        private const string _cstrManufacturerIconPath = "Manufacturer.ico";

        //Variable to store which operations are currently open
		private Hashtable _htOpenFunctions = new Hashtable();

        #region communication update
        //TLO, Attribute and Command IDs for HART FDT extensions

        byte[] _abyCmdShortAddress = new byte[13];
        // Each queued command 7 request with the command 6 request that its reply sends.
        private Hashtable _htCommand7Requests = Hashtable.Synchronized(new Hashtable());

        #endregion //communication update

        /// <summary>
        /// These hold the last value seen for each observed update variable. The observer callbacks
        /// act only when a new value differs from this cache, and the start methods prime it with
        /// the value read when observation begins.
        /// </summary>
        private string						_strValueAddressDataUpdate = String.Empty;
		private string						_strValueDeviceAddressDataUpdate = String.Empty;

		#endregion
        /// <summary>
        /// A Win32 call that returns the user's geographical ID for a class. OnConfigured formats
        /// its result as hexadecimal to choose the host locale.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int GetUserGeoID(int geoClass);

        #region constants

        #region Constant strings
		public const string DEVICE_NAME_DDFDTFrameWork = "LBFBModuleFdtFramework";

		public const string DTM_CLASSID = "FA9D6D92-4DC1-4E4E-979A-95F34D339B2D";

		public const string DTM_PROGID = "DDFDTFrameWork.LBFBModuleStdCode";

		public const string VENDORNAME = "ObneRel GmbH";

		/// <summary>
		/// A readonly field rather than a constant because it comes from
		/// LocalDefinitions.CCOMPILEDATE. It is passed as the DTM date in both the information and
		/// the parameter descriptions.
		/// </summary>
		public readonly DateTime	DTM_DATE = LocalDefinitions.CCOMPILEDATE;

		public const string			_cstrChannelName = "Channel ";

		/// <summary>
		/// InitializeChannels loops up to this count and indexes a fixed array of four channel
		/// names, so the count must not exceed four.
		/// </summary>
		private const int			_numberOfChannels = 4;
		#endregion Constant strings

        #region Constants

        /// <summary>
        /// These values build the command 77 frames. Bytes 0 to 10 of each request are I/O card,
        /// channel, preamble, delimiter 0x82, five long-address bytes, the wrapped command number,
        /// and a data-length byte at offset 10.
        /// </summary>
        private const int _ciDelimiterLongFrame = 0x82;
        private const int _ciCmdWritePollingAddress = 6;
        private const int _ciCmdReadLoopConfiguration = 7;

        /// <summary>
        /// Request lengths are 11 bytes for wrapped command 7, and 12 or 13 bytes for wrapped
        /// command 6, depending on whether the byte at offset 12 is included. A command 77 reply
        /// must have at least 12 bytes, with the wrapped response code at offset 10. A reply to the
        /// wrapped command 7 must reach 14 bytes before its byte at offset 13 is copied into the
        /// command 6 request.
        /// </summary>
        private const int _ciSubDeviceCmd = 77;
        private const int _ciSubDeviceCmd7ReqLen = 11;
        private const int _ciSubDeviceCmd6ReqLenWithoutLCR = 12;
        private const int _ciSubDeviceCmd6ReqLenWithLCR = 13;
        private const int _ciCmd77MinRspLen = 12;
        private const int _ciCmd7in77RspLen = 14;
        private const int _ciCmd77RspOffsRC = 10;
        private const int _ciCmd7in77RspOffsLCM = 13;
        private const int _ciCmd77ReqOffsLen = 10;
        private const int _ciCmd6in77ReqOffsLCM = 12;

        private const string _csTextEncoding = "windows-1252";

        private const char _ccPadChar = ' ';

        #endregion Constants

        #region const strings
        /// <summary>
        /// These are the element and attribute names of the address XML shared with the screens.
        /// CreateChildDTMList writes systemtag, name, address and tag. The update handlers read
        /// newTag, newAddress, channel, iocard, longaddress and preamble.
        /// </summary>
        private const string _cstrELEMENT_DEVICES = "Devices";
        private const string _cstrELEMENT_DEVICE = "Device";

        private const string _cstrATTR_SYSTEMTAG = "systemtag";
        private const string _cstrATTR_NAME = "name";
        private const string _cstrATTR_ADDRESS = "address";
        private const string _cstrATTR_TAG = "tag";

        private const string _cstrATTR_NEWTAG = "newTag";
        private const string _cstrATTR_NEWADDRESS = "newAddress";
        private const string _cstrATTR_CHANNEL = "channel";
        private const string _cstrATTR_IOCARD = "iocard";
        private const string _cstrATTR_LONGADDRESS = "longaddress";
        private const string _cstrATTR_PREAMBLE = "preamble";

        #endregion

        #endregion

        #region Automatic registration methods for COM container scanning
        /// <summary>
		/// Register this DTM class as class mapped into a libarary in HKEY_CLASSES_ROOT and COM Components Category 
		/// with special provision for a scanner based on customer component category.
		/// </summary>
		[ComRegisterFunction]
		public static void RegisterClass(System.String key) 
		{
            // Called by COM registration. It passes the registry key and this class ID to the
            // shared base helper, which adds the component-category entries.
            CWGenericBase.CWBaseDTM.RegisterAll(key, DTM_CLASSID);
		}

		/// <summary>
		/// Remove this DTM class from HKEY_CLASSES_ROOT and COM Components Category with
		/// special provision for a scanner based on customer component category.
		/// </summary>
		[ComUnregisterFunction] 
		public static void UnregisterClass(System.String key)
		{
            // The counterpart of RegisterClass. It removes the entries that were added for the
            // same class ID.
            CWGenericBase.CWBaseDTM.UnregisterAll(key, DTM_CLASSID);
		}
		#endregion Automatic registration methods for COM container scanning

        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        public DDFDTFrameWorkMain()
            : base()
        {

            // The communication object and the business object are created first, because
            // InitializeComponents and every channel created later share these two instances.
            m_Comm = new DDFDTFrameWorkComm();
            m_BO = new FrameWorkBo();

            // A failure is only reported through an error message. Construction goes on, so later
            // calls can still run on a partly set-up environment.
            if (!this.InitializeComponents(m_Comm, m_BO))
            {
                base.Events.OnErrorMessage("Environment could not be initialized!");
            }

            //Initialize new components
            base.Components.AddComponent("SDKManager", new XPComponent.DDSDK1Manager.DDSDKManager());

            // The host resource manager replaces the base resource source. Label and resource
            // lookups through base.Resource go through it from here on.
            _HostResource = new CHostResource();
            base.Resource.SetResourceManager(_HostResource);

			// Force finalize call of the garbage collector to begin clean up immediately at 
			// FDT host shutdown
			base.Configuration.TriggerGCOnShutDown = true;

			// The job delegate must exist before any documentation or recalculation job is
			// created, because both job types are built with it.
			_delJobExecuter = new ZenbeFen.JobManager.delAsyncJobExecute( this.ExecuteJob);

			
            // The label tables are created here and only cleared, never set to null, in
            // ReleaseComponents, so the lookups in GetLabel and OnLabelUpdate always have a table
            // to work on.
            _htLabels = new Hashtable();
            _htFunctionIdLabelIds = new Hashtable();
			_htAttrIds = new Hashtable();

 
        }
        #endregion constructor

        #region override CWGenericBase.CWBaseDTM
		/// <summary>
		/// Evaluates the assembly version, overrides library
		/// </summary>
		protected override void OnConfigured()
		{
			// Check exporting
			bool						bSpezifiedBelrodex = false;
			// Reads the export setting. The sub-device-specific key is checked first and the
			// general ProgId key is checked second. As soon as one key exists its value decides,
			// and any nonzero value switches Configuration.ExportMode to GENERIC; a zero leaves
			// the mode unchanged.
			string						strRegKey;
			Microsoft.Win32.RegistryKey oKey;
			strRegKey = _cstrRegKeyRootPath + DTM_PROGID;
		    strRegKey = strRegKey+"\\" + DeviceDriver.SubDeviceType;


			oKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strRegKey,false);
			if (oKey!=null)
			{
				int iRes=0;
				iRes=Convert.ToInt32(oKey.GetValue(_cstrRegKeyValue).ToString());
				bSpezifiedBelrodex = true;
				if (iRes!=0)
				{
					Configuration.ExportMode = EXPORT.GENERIC;
				}
			}

            if (!bSpezifiedBelrodex)
            {
                 // This runs only when the sub-device-specific key was missing. The same value
                 // name is then read under the shorter key built from the ProgId alone.
                 strRegKey = _cstrRegKeyRootPath + DTM_PROGID;
                 oKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strRegKey, false);
                if (oKey != null)
                {
                    int iRes = 0;
                    iRes = Convert.ToInt32(oKey.GetValue(_cstrRegKeyValue).ToString());
                    bSpezifiedBelrodex = true;
                    if (iRes != 0)
                    {
                        Configuration.ExportMode = EXPORT.GENERIC;
                    }
                }
            }

            #region Try setting the Locale at the device
            // Writes the host locale into the DDS variable. For example, if GetUserGeoID returns
            // 122, ToString("X2") gives "7A", the string becomes "0X7A" and HostLocale is 1041;
            // any other ID leaves 1033. If the variable or its value attribute is missing (ID 0),
            // nothing is written, and any exception is swallowed.
            try
            {
                string Locale = "";
                int geoClass = 16;
                Locale = "0X" + GetUserGeoID(geoClass).ToString("X2");
                int HostLocale;

                HostLocale = 1033; //English
                if ((Locale.ToUpper() == "0X7A") | (Locale.ToUpper() == "JPN") | (Locale.ToUpper() == "JP"))
                {
                    HostLocale = 1041; //Japanese
                }
                Int16 varId = DeviceDriver.GetTLOId(_cstrLocaleVarName);
                if (varId != 0)
                {
                    int attrId = DeviceDriver.GetTLOAttributeId(varId, (short)DeviceDriverAccess.Functions.eAttrVariable.Value);
                    if (attrId != 0)
                    {
                        DeviceDriver.ValueMenuItemSetValue(attrId, Types.eOnOfflineIdx.online, HostLocale , null);
                    }
                }
            }
            catch
            {}
            #endregion

            // The host resource gets the device driver before base.OnConfigured runs, so resource
            // lookups made during base configuration can already reach the DDS.
            _HostResource.DeviceDriver = this.DeviceDriver;

			base.OnConfigured();

			// After the base is configured, open and close events of the controls are routed to
			// OnActiveXChanged. That method keeps _htOpenFunctions up to date and starts the
			// address list work. The connection-type observer added next makes function
			// recalculation follow online connection changes.
			base.ActiveX.AddDelegate(new CWGenericBase.DelegateActiveXChange(OnActiveXChanged));

			// Observe variables
			this.StartObservingStringValue
				(
				"__DDC__CONNECTION_TYPE", 
				new Types.tObserverCallBack(OnConnectionTypeUpdate), 
				Types.eOnOfflineIdx.online
				);

		}

		protected override bool HandleIDtm_Config(string userInfo) 
		{
			// The base configuration runs first so that the device driver is ready. Then each
			// function label is observed and marked as a function label, so a later change to its
			// text queues a function-list rebuild.
			bool blackboxConfig = base.HandleIDtm_Config(userInfo);

			StartFunctionIdObservingLabel(_LabelIdFunctionReset);

			StartFunctionIdObservingLabel(_LabelIdFunctionLockUnlock);
			
			StartFunctionIdObservingLabel(_LabelIdFunctionUpdateFirmware);
			
			StartFunctionIdObservingLabel(_LabelIdFunctionSetDTMAddress);
			
			StartFunctionIdObservingLabel(_LabelIdFunctionSetDeviceAddress);
			
			StartFunctionIdObservingLabel(_LabelIdFunctionENP);

			StartFunctionIdObservingLabel(_LabelIdFunctionSelfTest);

			StartFunctionIdObservingLabel(_LabelIdFunctionAbout);

			// This label is observed and cached but not marked as a function label. A change to
			// its text updates the cache without recalculating the functions.
			StartObservingLabel(_LabelWiredScanNotSupported);

			return blackboxConfig;
		}


		/// <summary>
		/// The steps mirror OnConfigured in reverse. The connection-type observer is removed, the
		/// host resource is released, and the label caches are emptied before the base releases its
		/// components.
		/// </summary>
		protected override bool ReleaseComponents()
		{
			// Stop observing
			StopObservingStringValue
				(
				"__DDC__CONNECTION_TYPE",
				new Types.tObserverCallBack(OnConnectionTypeUpdate)
				);

			if (_HostResource!=null)
			{
				_HostResource.Release();
				_HostResource=null;
			}

            // The tables are cleared, not replaced. A later HandleIDtm_Config fills the same
            // instances again.
            _htAttrIds.Clear();
			_htFunctionIdLabelIds.Clear();
			_htLabels.Clear();
			
            return base.ReleaseComponents();
		}
		#endregion

        #region overrides of CWGenericBase.DDGatewayDTM
        /// <summary>
        /// create the 4 channels
        /// </summary>
        protected override bool InitializeChannels(string deviceName)
        {
            // Support for short frames (Test for DeviceCare) Wired_Hart
            string[] cols;
            // Inside a frame whose process name is FMPFRAME, the channels accept only the short
            // HART category. Everywhere else they accept both the short and the long HART
            // categories.
            if (IsFieldCareFrame())
            {
                cols = new string[] { BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_SMALL) };
            }
            else
            {
                cols = new string[] { BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_SMALL),
                                          BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_LONG)};
            }

            // Four channels are created with names "Channel 0" to "Channel 3". Each one shares
            // this DTM, the communication object, the business object and the same category list.
            string[] channels = new string[] { _cstrChannelName + 0, _cstrChannelName + 1, _cstrChannelName + 2, _cstrChannelName + 3 };
            for (int i = 0; i < _numberOfChannels; i++)
            {
                base.AddChannel(new CDDFDTFrameworkChannel(channels[i], this, m_Comm, m_BO, cols));
            }
            return true;
        }


        /// <summary>
        /// Defines type and DTM information
        /// </summary>
        protected override void HandleIDtmInformation_GetInformation(ref CWGenericBase.InformationInfo DtmInfo)
        {
            // FDT_VALIDATE_TOOL_CHECK
            // share Module schema and enum
            DtmInfo.Initialize(DEVICE_NAME_DDFDTFrameWork, VENDORNAME, DTMACCESS.BLACKBOX, base.AssemblyVersion.ToString(4), DTM_DATE);
            // The schema path is the DtmDataPath subfolder Schema\ followed by the long HART
            // category GUID, registered under that same GUID.
            DtmInfo.AddSchemaPath(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_LONG), System.IO.Path.Combine(this.DtmDataPath, @"Schema\" + BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_LONG)));

            // add 1 device type
            DeviceTypeInfo devTypeInfo = new DeviceTypeInfo(DEVICE_NAME_DDFDTFrameWork, VENDORNAME, "", "", "", DTMACCESS.BLACKBOX, base.AssemblyVersion.ToString(4), DTM_DATE);

            // FDT_VALIDATE_TOOL_CHECK
            // tested set of languages
            devTypeInfo.AddLanguage(LANGUAGE_ID.GERMAN_GERMANY);
            devTypeInfo.AddLanguage(LANGUAGE_ID.ENGLISH_USA);
            devTypeInfo.AddLanguage(LANGUAGE_ID.FRENCH_FRANCE);
            devTypeInfo.AddLanguage(LANGUAGE_ID.SPANISH_SPAIN);
            devTypeInfo.AddLanguage(LANGUAGE_ID.ITALIAN_ITALY);

            // FDT_VALIDATE_TOOL_CHECK : specific busCategory given
            devTypeInfo.AddBusCategory(_HartLBFBProtocolId, _HartLBFBProtocolName, COMMTYPE.W3C_XML);
            // One XML bus category (LBFB) and two binary HART categories are declared.
            // CalculateParameters declares the same three, so the information and parameter
            // descriptions agree.
            devTypeInfo.AddBusCategory(BUSCATEGORIES.CW_HART_SMALL, COMMTYPE.BINARY);
            devTypeInfo.AddBusCategory(BUSCATEGORIES.CW_HART_LONG, COMMTYPE.BINARY);
            // The device icon is optional and is set only when Device.ico exists in the DTM data
            // folder.
            if (System.IO.File.Exists(this.DtmDataPath + @"\Device.ico"))
            {
                devTypeInfo.SetIcon(this.DtmDataPath + @"\Device.ico");
            }

			// add user level assemblies
			AddDeviceTypeAssemblies(ref DtmInfo, devTypeInfo);
        }
		/// <summary>
		/// Creates all needed informations of all parameters
		/// </summary>
		protected override bool CalculateParameters(ref ParameterInfo paramInfo)
		{
			// This builds the same identity, language set and bus categories as
			// HandleIDtmInformation_GetInformation, but uses the instance's DtmDeviceName and
			// attaches HART bus information. It always returns true.
			paramInfo.Initialize(DtmDeviceName, VENDORNAME, DTMACCESS.BLACKBOX, base.AssemblyVersion.ToString(4), DTM_DATE);

			// add tested set of languages
			paramInfo.AddLanguage(LANGUAGE_ID.GERMAN_GERMANY);
			paramInfo.AddLanguage(LANGUAGE_ID.ENGLISH_USA);
			paramInfo.AddLanguage(LANGUAGE_ID.FRENCH_FRANCE);
			paramInfo.AddLanguage(LANGUAGE_ID.SPANISH_SPAIN);
			paramInfo.AddLanguage(LANGUAGE_ID.ITALIAN_ITALY);

            //FDT_VALIDATE_TOOL_CHECK : specific busCategory given
            paramInfo.AddBusCategory(_HartLBFBProtocolId, _HartLBFBProtocolName, COMMTYPE.W3C_XML);
            paramInfo.AddBusCategory(BUSCATEGORIES.CW_HART_SMALL, COMMTYPE.BINARY);
            paramInfo.AddBusCategory(BUSCATEGORIES.CW_HART_LONG, COMMTYPE.BINARY);

            paramInfo.BusInformation = new ZenbeFen.Communication.Hart.CWHartBusInformation();
			return true;
		}

        /// <summary>
        /// Checks whether the DTM runs inside the FieldCare frame process
        /// </summary>
        /// <returns>true if the frame process is FieldCare</returns>
        private bool IsFieldCareFrame()
        {
            // The process name is upper-cased before the comparison, so the test ignores case.
            string processName = System.Diagnostics.Process.GetCurrentProcess().ProcessName.ToUpper();
            bool ret = (processName == "FMPFRAME");
            return ret;
        }

		protected override bool CalculateFunctions(ref FunctionInfo FuncInfo)
		{
			bool retVal = false;

			bool blStartComputing = false;
			// Concurrent calls are merged. For example, thread A sets Active and enters the loop.
			// If thread B calls while A is inside SetFunctions, B only sets Redo and returns
			// false. When A finishes, it sees Redo, clears it and recomputes once more, so B's
			// request is covered by A.
			lock( _CalculateFunctionsLock)
			{
				this._RedoCalculateFunctions = true;
				blStartComputing = !this._CalculateFunctionsActive;
				if (blStartComputing)
				{
					this._CalculateFunctionsActive = true;
				}
			}

			while (blStartComputing)
			{
				// Set state to compute new calculatefunctions and
				// delete possible signal to compute new calculatefunctions
				lock(_CalculateFunctionsLock)
				{
					// Redo is cleared before computing, so any request that arrives during
					// SetFunctions sets it again and causes one more pass.
					this._RedoCalculateFunctions = false;								
				}

				// FDT_VALIDATE_TOOL_CHECK
				retVal = SetFunctions(ref FuncInfo);

				// Any signals to compute new calculatefunctions while 
				// the first computing is running?
				// Do not release the thread to set the signal and to change the state
				lock(_CalculateFunctionsLock)
				{
					// Checking Redo and clearing Active in the same locked block makes sure no
					// request is lost between the last pass ending and the next caller deciding
					// whether to start one.
					blStartComputing = this._RedoCalculateFunctions;
					if (!blStartComputing)
					{
						// Unlock thread for further compute calculatefunctioncalls
						this._CalculateFunctionsActive = false;
					}
				}
					
			}
			return retVal;
		}




        /// <summary>
        /// Calculation of functions
        /// </summary>
        private bool SetFunctions(ref FunctionInfo FuncInfo)
        {
            // Set thread current culture info
            CultureInfo cinf = new CultureInfo(LanguageId, false);
            // The calling thread's UI culture is switched to the DTM language and is not restored
            // afterwards.
            Thread.CurrentThread.CurrentUICulture = cinf;

            // Every defined function is listed, each marked running while its control is open.
            FuncInfo.ClearAll();

            // Every function except About uses the same inner control ProgId. The functions differ
            // only in their ID, init string and data set.
            string common = LocalDefinitions._cstrInnerProgIdCommon;
            // The five standard FDT applications are listed first. Each one's status comes from
            // FunctionStatus, so it shows as running while its control is open.
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_ONLINE_PARAMETERIZE, String.Empty, String.Empty, _ciFunctionIdOnlineParam, FunctionStatus(_ciFunctionIdOnlineParam), common, _cstrInitOnline, DATASET.ONLINE);
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_OFFLINE_PARAMETERIZE, String.Empty, String.Empty, _ciFunctionIdOfflineParam, FunctionStatus(_ciFunctionIdOfflineParam), common, _cstrInitOffline, DATASET.OFFLINE);
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_OBSERVE, String.Empty, String.Empty, _ciFunctionIdObserve, FunctionStatus(_ciFunctionIdObserve), common, _cstrInitObserve, DATASET.ONLINE);
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_FORCE, String.Empty, String.Empty, _ciFunctionIdSimulation, FunctionStatus(_ciFunctionIdSimulation), common, _cstrInitSimulation, DATASET.ONLINE);
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_DIAGNOSIS, String.Empty, String.Empty, _ciFunctionIdDiagnosis, FunctionStatus(_ciFunctionIdDiagnosis), common, _cstrInitDiagnosis, DATASET.ONLINE);
            // A user function's display name comes from the label cache. If its label could not be
            // observed, GetLabel returns an empty string and the function is listed without a
            // translated name.
            FuncInfo.AddUserFunction(GetLabel(_LabelIdFunctionReset), _cstrFDTNameReset, String.Empty, _ciFunctionIdReset, FunctionStatus(_ciFunctionIdReset), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitReset, DATASET.ONLINE);
            FuncInfo.AddUserFunction(GetLabel(_LabelIdFunctionLockUnlock), _cstrFDTNameLockUnlock, String.Empty, _ciFunctionIdLockUnlock, FunctionStatus(_ciFunctionIdLockUnlock), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitLockUnlock, DATASET.ONLINE);
            FuncInfo.AddUserFunction(GetLabel(_LabelIdFunctionUpdateFirmware), _cstrFDTNameUpdateFirmware, String.Empty, _ciFunctionIdUpdateFirmware, FunctionStatus(_ciFunctionIdUpdateFirmware), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitUpdateFirmware, DATASET.ONLINE);
            FuncInfo.AddUserFunction(GetLabel(_LabelIdFunctionSetDTMAddress), _cstrFDTNameSetDTMAddress, String.Empty, _ciFunctionIdSetDTMAddress, FunctionStatus(_ciFunctionIdSetDTMAddress), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitSetDTMAddress, DATASET.OFFLINE);
            FuncInfo.AddUserFunction(GetLabel(_LabelIdFunctionSetDeviceAddress), _cstrFDTNameSetDeviceAddress, String.Empty, _ciFunctionIdSetDeviceAddress, FunctionStatus(_ciFunctionIdSetDeviceAddress), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitSetDeviceAddress, DATASET.OFFLINE);
            FuncInfo.AddUserFunction(GetLabel(_LabelIdFunctionENP), _cstrFDTNameENP, String.Empty, _ciFunctionIdDeviceDTMInfo, FunctionStatus(_ciFunctionIdDeviceDTMInfo), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitENP, DATASET.ONLINE);
            FuncInfo.AddUserFunction(GetLabel(_LabelIdFunctionSelfTest), _cstrFDTNameSelfTest, String.Empty, _ciFunctionIdSelfTest, FunctionStatus(_ciFunctionIdSelfTest), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitSelfTest, DATASET.ONLINE);
			// About is the only entry with the ABOUT feature, its own control ProgId, the offline
			// data set and the manufacturer icon. Its status test is the same one that
			// FunctionStatus makes.
			FuncInfo.AddUserFunction(GetLabel(_LabelIdFunctionAbout), 
										_cstrFDTNameAbout, 
										String.Empty, 
										_ciFunctionIdAboutBox, 
										_htOpenFunctions.Contains(_ciFunctionIdAboutBox) ? STATUS.RUNNING : STATUS.ENABLED, 
										FEATURE.FDT_FEATURE_ABOUT, 
										"ZenbeFen.AboutBox.LBFBModuleAboutBox", 
										_cstrInitAbout, 
										DATASET.OFFLINE, 
										_cstrManufacturerIconPath);

            return true;
        }

        /// <summary>
        /// _htOpenFunctions is used as a set of the function IDs whose controls are open.
        /// Membership gives RUNNING; otherwise the status is ENABLED.
        /// </summary>
        private STATUS FunctionStatus(int functionId)
        {
            return _htOpenFunctions.Contains(functionId) ? STATUS.RUNNING : STATUS.ENABLED;
        }


        #region communication update
        /// <summary>
        /// Passes the FDT communication component to the DDS, 
        /// so the FDT Communication can be used to communicate with the hardware.
        /// </summary>
        /// <param name="communication">FDT communication object</param>
        /// <returns>true when communication component has been initialized</returns>
        protected override bool HandleIDtm_SetCommunication(Jigfdt.Fdt100.IFdtCommunication communication)
        {
            // A null communication object returns false without calling the base. Any protocol
            // other than LBFB also returns false, so the base never receives that communication.
            bool b = false;

            if (communication != null)
            {
                // If the variable cannot be read, ReadVariableUInt1Value returns 0, which
                // ProtocolIndexToId maps to the short HART category. The result still depends only
                // on the parent's supported protocols.
                byte activeProtocolEnumIndex = ReadVariableUInt1Value(_ActiveProtocolVariableId);

                string activeProtocol = ParentProtocol(communication, ProtocolIndexToId(activeProtocolEnumIndex));
                if (activeProtocol == _HartLBFBProtocolId)
                {
                    // The HART XML converter is set on the communication object before the base
                    // stores the communication, so the first transactions already use it.
                    m_Comm.UpdateXmlConverter(new ZenbeFen.Communication.Hart.CWHartCommXmlConverter());
                    b = base.HandleIDtm_SetCommunication(communication);
                }
                else
                {
                    b = false;
                }
            }
            return b;
        }


        /// <summary>
        /// Collects the parent's bus category GUIDs, upper-cased, as the keys of a table whose
        /// values are null. Duplicate and empty categories are skipped, and a null communication
        /// object gives an empty table.
        /// </summary>
        private Hashtable SupportedProtocols(Jigfdt.Fdt100.IFdtCommunication communication)
        {
            Hashtable protocols = new Hashtable();

            if (communication != null)
            {
                XmlSeeker supportedProtocols = new XmlSeeker(communication.GetSupportedProtocols());

                XmlNodeList busCategories = supportedProtocols.SelectNodes(_BuscategoryPath);

                if (busCategories != null)
                {
                    foreach (XmlNode protocol in busCategories)
                    {
                        XmlElement rootElem = protocol as XmlElement;

                        if (rootElem != null && rootElem.HasAttribute(_BuscategoryAttribute))
                        {
                            string busCategory = ((XmlNode)rootElem.Attributes[_BuscategoryAttribute]).Value.ToUpper();
                            if (busCategory != null && busCategory != String.Empty)
                            {
                                if (!protocols.ContainsKey(busCategory))
                                {
                                    protocols.Add(busCategory, null);
                                }
                            }
                        }
                    }
                }
            }
            return protocols;
        }



        /// <summary>
        /// Returns the busCategory ID of the parent protocol.  Returns null if we
        /// cannot determine the protocol or we determine that the parent protocol is not
        /// HART or one of its protocols
        /// </summary>
        private string ParentProtocol(Jigfdt.Fdt100.IFdtCommunication communication, string protocolId)
        {
            // The protocolId argument is normalized but not used in the decision. The result
            // depends only on the parent's supported categories.
            string parentProtocol = null;
            Hashtable protocols = SupportedProtocols(communication);

            if (protocolId == null)
            {
                protocolId = String.Empty;
            }
            protocolId = protocolId.ToUpper();

            // The result is set only when the parent supports exactly one category and that
            // category is LBFB. With no categories, two or more categories, or one other category,
            // the method returns null.
            if (protocols.Count > 0)
            {
                //first ony supported 
                if (protocols.Count == 1)
                {
                    IEnumerator e = protocols.Keys.GetEnumerator();
                    e.MoveNext();
                    if (IsRequiredProtocol(e.Current.ToString()))
                    {
                        parentProtocol = e.Current.ToString();
                    }
                }
            }

            return parentProtocol;
        }


        /// <summary>
        /// The argument is expected to be upper-cased already, as the keys from SupportedProtocols
        /// are. It matches only the LBFB protocol ID exactly.
        /// </summary>
        private bool IsRequiredProtocol(string protocol)
        {
            // Support LBFB only
            return
                (protocol == _HartLBFBProtocolId);
        }

        /// <summary>
        /// Returns true when the table contains any one of five categories: HART long, FSK,
        /// wireless, IP or intelligent. A null table returns false.
        /// </summary>
        private bool HasFDT_1_2_1_Support(Hashtable protocols)
        {
            return (protocols != null &&
                (protocols.ContainsKey(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_LONG)) ||
                 protocols.ContainsKey(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_FSK)) ||
                 protocols.ContainsKey(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_WIRELESS)) ||
                 protocols.ContainsKey(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_IP)) ||
                 protocols.ContainsKey(BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_INTELLIGENT ))));
        }

        /// <summary>
        /// Maps the raw variable value to a bus category. For example, 1 gives the HART long
        /// category GUID and 243 gives the LBFB ID. Any value without a case, such as 3, gives
        /// null.
        /// </summary>
        private string ProtocolIndexToId(byte protocolEnumIndex)
        {
            string protocolId = null;
            switch (protocolEnumIndex)
            {
                case _HartBasicProtocolEnumIndex:
                    protocolId = BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_SMALL);
                    break;
                case _HartWirelessProtocolEnumIndex:
                    protocolId = BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_WIRELESS);
                    break;
                case _HartFskProtocolEnumIndex:
                    protocolId = BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_LONG);
                    break;

                case _HartLBFBProtocolEnumIndex:
                    protocolId = _HartLBFBProtocolId;
                    break;

            }
            return protocolId;
        }
        #endregion //communication update


        /// <summary>
        /// Per default, a DTM should contain some kind of license protection. The method
        /// CheckLicense() has to verify if the operating DTM version is licensed or not. In
        /// case of a failure during verification of the license status false is returned,
        /// otherwise true.
        /// </summary>
        /// <returns>Indicates if the DTM is licensed, overrides <see cref="ZenbeFen.DTMDriverAccess"/></returns>
        protected override bool CheckLicense(string strDtmDeviceName)
        {
            // Every device name is accepted, so instantiation is never refused on license grounds
            // here.
            return true;
        }

		protected override void UncheckLicense()
		{
		}

		/// <summary>
		/// Handles that a specified below license checked operation is not licensed properly. To disable
		/// DTM features in not licensed mode or to inform the user in a dialog that the current
		/// operation is disabled for special DTM.
		/// </summary>
		/// <param name="licenseOperation">Which operation is done</param>
		protected override void OperationNotLicensed(LICENSE_OPERATION licenseOperation)
		{
			// Each license operation shows its own error text from the "__LICENSE" resource group.
			// An operation without a case shows nothing.
			switch (licenseOperation)
			{
				case LICENSE_OPERATION.INSTANTIATION:
					base.Events.OnErrorMessage(Resource.GetResourceLabel("__LICENSE", "LabelNotLicensedInstantiation"));
					break;
				case LICENSE_OPERATION.SAVE:
					base.Events.OnErrorMessage(Resource.GetResourceLabel("__LICENSE", "LabelNotLicensedSaveOperation"));
					break;
				case LICENSE_OPERATION.PRINT:
					base.Events.OnErrorMessage(Resource.GetResourceLabel("__LICENSE", "LabelNotLicensedPrintOperation"));
					break;
				case LICENSE_OPERATION.ONLINE:
					base.Events.OnErrorMessage(Resource.GetResourceLabel("__LICENSE", "LabelNotLicensedOnlineOperation"));
					break;
				case LICENSE_OPERATION.MODULE:
					base.Events.OnErrorMessage(Resource.GetResourceLabel("__LICENSE", "LabelNotLicensedModule")); 
					break;
			}
		}

        /// <returns>Overrides <see cref="ZenbeFen.DTMDriverAccess"/></returns>
        protected override bool HandleIDtmDocumentation_GetDocumentation(string strXMLFDTFunctionCall, int functionId, ref string strXMLFDTDocumentation)
		{
            // The return value tells the frame whether documentation was produced. The status ID
            // and unknown IDs both return false and leave the documentation string as it was.
            bool retVal = false;
            switch (functionId)
            {
                case _ciFunctionIdOfflineParam:
                    {

                        ((SDKTYPELIBLib.ISDKModule)this.DeviceDriver).OnFdtPrint(ref strXMLFDTDocumentation);

                        // The string filled by OnFdtPrint is replaced by the exported offline
                        // documentation, so the offline case returns CreateDocumentation's result.
                        strXMLFDTDocumentation = CreateDocumentation(this.DtmDeviceName, _cstrExportModuleOffline, DATASET.OFFLINE);
                        retVal = true;	// Documentation is ok
                        break;
                    }
                case _ciFunctionIdOnlineParam:
                    {
                        // The upload runs as a job that the call waits on until it completes or is
                        // canceled. Meanwhile the connect-response handler cancels the upload if
                        // connecting fails.
                        JobOnlineDocumentation jobOnlineDocumentation = new JobOnlineDocumentation(_delJobExecuter, this);

                        m_Comm.OnHandleConnectResponse += new DDFDTFrameWorkComm.delOnHandleConnectResponse(OnHandleConnectResponseInGetDocumentation);

                        retVal = base.JobManager.RunJob(jobOnlineDocumentation,
                                                                ZenbeFen.JobManager.clsInvokeManager.enumSyncWaitMethod.WAIT_COMPLETE_UNTIL_CANCELED);

                        // The handler is removed after the job, so later connects outside
                        // documentation do not cancel uploads. Removing a new delegate works
                        // because delegates with the same target and method compare equal.
                        m_Comm.OnHandleConnectResponse -= new DDFDTFrameWorkComm.delOnHandleConnectResponse(OnHandleConnectResponseInGetDocumentation);

                        // Do not put the online upload and the createdocumentation of the subclasses in the background job - sequential needed !
                        if (retVal)
                        {
                            // A job that ran but ended CANCELED also counts as failure. In that
                            // case no documentation is built and the string is left unchanged.
                            retVal = (jobOnlineDocumentation.Status != ZenbeFen.JobManager.clsAsyncJob.enumAsyncJobState.CANCELED);	// Documentation is ok
                        }

                        if (retVal)
                        {
                            strXMLFDTDocumentation = CreateDocumentation(this.DtmDeviceName, _cstrExportModuleOnline, DATASET.ONLINE);
                        }	// Documentation is not exported, then user has cancelled upload
                        break;
                    }
                case _ciFunctionIdDiagnosis:
                    {
                        // The flow is the same as the online parameterization case. Only the
                        // exported section differs: the diagnosis print section is used instead of
                        // the online export module.
                        JobOnlineDocumentation jobOnlineDocumentation = new JobOnlineDocumentation(_delJobExecuter, this);

                        m_Comm.OnHandleConnectResponse += new DDFDTFrameWorkComm.delOnHandleConnectResponse(OnHandleConnectResponseInGetDocumentation);

                        retVal = base.JobManager.RunJob(jobOnlineDocumentation,
                                                                ZenbeFen.JobManager.clsInvokeManager.enumSyncWaitMethod.WAIT_COMPLETE_UNTIL_CANCELED);

                        m_Comm.OnHandleConnectResponse -= new DDFDTFrameWorkComm.delOnHandleConnectResponse(OnHandleConnectResponseInGetDocumentation);

                        // Do not put the online upload and the createdocumentation of the subclasses in the background job - sequential needed !
                        if (retVal)
                        {
                            retVal = (jobOnlineDocumentation.Status != ZenbeFen.JobManager.clsAsyncJob.enumAsyncJobState.CANCELED);	// Documentation is ok
                        }

                        if (retVal)
                        {
                            strXMLFDTDocumentation = CreateDocumentation(this.DtmDeviceName, _cstrPrintDianavSectionDiagnosis, DATASET.ONLINE);
                        }	// Documentation is not exported, then user has cancelled upload
                        break;
                    }
                case _ciFunctionIdStatus:
                    {
                        break;
                    }
                default:
                    {
                        retVal = false;
                        break;
                    }
            }
            return retVal;
        }


        /// <summary>
        /// Driver access for FDT 1.2 and active x invocation
        /// </summary>
        /// <returns>Overrides <see cref="ZenbeFen.DTMDriverAccess"/></returns>
        protected override bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
        {
            bool isFunctionHandled = false;

            // All invoke requests go straight to the base handling. The wrapper only returns the
            // base's result.
            isFunctionHandled = base.HandleIDtm_InvokeFunctionRequest(invokeId, functionId, functionCall);

            return isFunctionHandled;
        }

		/// <summary>
		/// Returns the COM progID for the given FDT function. Overrides the base method of ActiveXModule (instance
		/// of IFdtDTMActiveXInformation).
		/// </summary>
		/// <param name="functionCall">XML document with all function parameters</param>
		/// <param name="iFunctionId">ID of the FdtFunction to be invoked</param>
		/// <param name="ProgId">COM ProgID of the activeX control</param>
		/// <returns>true if operation succeeded</returns>
		protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId, ref string ProgId) 
		{
			// The base's return value is kept, but its ProgId is always replaced: About gets its
			// own control and every other function ID gets the GUI container.
			bool retVal = base.HandleIDtmActiveXInformation_GetActiveXProgId(functionCall, iFunctionId, ref ProgId);

			if (iFunctionId == _ciFunctionIdAboutBox)
			{
				ProgId = "CWGC7SIMPLE.CWGC7SimpleCtrl.1";
			}
			else
			{
				ProgId = "CWGUICONTAINER.PFLBFBModuleGUIContainer";
			}

			return retVal;
		}

		/// <summary>
		/// Returns the COM GUID for the given FDT function. Overrides the base method of ActiveXModule (instance
		/// of IFdtDTMActiveXInformation).
		/// </summary>
		/// <param name="functionCall">XML document with all function parameters</param>
		/// <param name="iFunctionId">ID of the FdtFunction to be invoked</param>
		/// <param name="Guid">COM GUID of the activeX control</param>
		/// <returns>true if operation succeeded</returns>
		protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string Guid) 
		{
			// Mirrors the ProgId override. About gets one GUID and every other function ID gets
			// the GUI container GUID, while the base's return value is kept.
			bool retVal = base.HandleIDtmActiveXInformation_GetActiveXGuid(functionCall, iFunctionId, ref Guid);

			if (iFunctionId == _ciFunctionIdAboutBox)
			{
				Guid = "B932E95E-6DD2-40E5-954B-52334E79E75F";
			}
			else
			{
				Guid = "ABB8DE4B-8874-48D2-8CD4-BD7A50823766";
			}
			
			return retVal;
		}

        #region private custom methods
		/// <summary>
		/// Takes a CallUpDownloadContainer whose m_o is this DTM. It uploads from the device, then
		/// raises the print event and reports the invoked function as finished with success, or
		/// shows an error and reports failure. An argument of any other type does nothing.
		/// </summary>
		private static void execPerformOnlinePrint(object o)
		{
			CallUpDownloadContainer container = o as CallUpDownloadContainer;
			if (container!=null)
			{
				bool retVal = false;
			
				retVal=((DDFDTFrameWorkMain)container.m_o).DeviceDriver.PerformUploadFromDevice(false);
				if (retVal)
				{
					((DDFDTFrameWorkMain)container.m_o).Events.OnPrint(2);
					((DDFDTFrameWorkMain)container.m_o).Events.OnInvokedFunctionFinished(container.m_invokeID, true);
				}
				else
				{
					((DDFDTFrameWorkMain)container.m_o).Events.OnErrorMessage("Error while uploading data from device");
					((DDFDTFrameWorkMain)container.m_o).Events.OnInvokedFunctionFinished(container.m_invokeID, false);
				}
			}

		}

		/// <summary>
		/// Uploads from the device, then browses the online export module into a TextExport for the
		/// container's file name and releases the exporter before reporting success. A failed
		/// upload reports an error and failure, and an argument of the wrong type does nothing.
		/// </summary>
		private static void execPerformOnlineExport(object o)
		{
			CallExportContainer container = o as CallExportContainer;
			if (container!=null)
			{
				bool		retVal = false;
	
				retVal=((DDFDTFrameWorkMain)container.m_DTMModule).DeviceDriver.PerformUploadFromDevice(false);
				if (retVal)
				{
					TextExport	te=new TextExport(container.m_strFileName, container.m_DTMModule);
					container.m_DTMModule.BOModule.BrowseModule(_cstrExportModuleOnline, DATASET.ONLINE, te);

					te.Release();									
					((DDFDTFrameWorkMain)container.m_DTMModule).Events.OnInvokedFunctionFinished(container.m_invokeID, true);
				}
				else
				{
					((DDFDTFrameWorkMain)container.m_DTMModule).Events.OnErrorMessage("Error while uploading data from device");
					((DDFDTFrameWorkMain)container.m_DTMModule).Events.OnInvokedFunctionFinished(container.m_invokeID, false);
				}
			}
		}
        /// <summary>
        /// checks the id of the frame application, if it is DeviceCare
        /// </summary>
        /// <returns>true if DeviceCare present</returns>
        public bool DtmRunsInDeviceCareFrame()
        {
            // GetFrameId lower-cases the frame ID, and the constant is written in lower case, so
            // the comparison ignores case. An empty or null frame ID gives false.
            string frameId = GetFrameId();
            bool ret = (frameId == _HartDeviceCareFrameId);
            return ret;
        }
        #endregion

        #region private methods
        private string GetFrameId()
        {
            string frameId = "";

            try
            {
                // Only a container that implements the auto-license interface can supply a frame
                // ID. For any other container, and on any exception, the method returns the empty
                // string.
                LANLAVAN.C4DC.Interop.IAutoLicenseDTM autoLicenseDtm = this.FdtContainer as LANLAVAN.C4DC.Interop.IAutoLicenseDTM;

                if (autoLicenseDtm != null)
                {
                    frameId = autoLicenseDtm.GetFrameId();
                    if (frameId != null)
                        frameId = frameId.ToLower();
                }
            }
            catch (System.Exception)
            { }

            return frameId;
        }

        private void OnHandleConnectResponseInGetDocumentation(bool bConnect)
		{
			// A failed connect during online documentation cancels the running upload, so the
			// waiting documentation job ends instead of waiting for data that cannot arrive.
			if (!bConnect)
			{
				this.DeviceDriver.CancelUpDownload();
			}
		}
        #endregion private methods

        #region observe active-x calls
        /// <summary>
        /// Observes activeX communication
        /// </summary>
        private void OnActiveXChanged(bool bOpened, int functionId, string instanceId, int nInstances)
		{
			// FDT_VALIDATE_TOOL_CHECK
			// Remember last open activeX control only to avoid CWGUIContainer dependant code because of special designed external activeX controls
			if (bOpened)
			{
				// Opening a function that is already marked open, or closing one that is not
				// marked, changes nothing and does not recalculate. Only a real change rebuilds
				// the function list, so the RUNNING status follows the controls.
				if (!_htOpenFunctions.Contains(functionId))
				{
					_htOpenFunctions.Add(functionId, null);
					RecalculateFunctions(true);
				}
			}
			else
			{
				if (_htOpenFunctions.Contains(functionId))
				{
					_htOpenFunctions.Remove(functionId);
					RecalculateFunctions(true);
				}
			}

			// Open functions requesting for project tree updates
			switch (functionId)
			{
				// Set dtm address function
				case _ciFunctionIdSetDTMAddress:
				{
					// Opening the set-DTM-address function builds the child list and starts
					// watching for edits. Closing it stops the AddressDataUpdate observation.
					if (bOpened)
					{
						CreateChildDTMList();
					}
					else
					{
						StopCreatingChildDTMList();
					}
				}
					break;
				case _ciFunctionIdSetDeviceAddress:
				{
					if (bOpened)
					{
						// The device-address function builds both lists. Its close branch stops
						// only the DeviceAddressDataUpdate observation.
						CreateChildDTMAndDeviceList();
					}
					else
					{
						StopCreatingChildDTMAndDeviceList();
					}
				}
					break;
			}
		}
        #endregion observe active-x calls

        #region project tree updates
        #region DTM and device list internals
		/// <summary>
		/// The order matters. The device is connected first, the child DTM list is built and
		/// written to AddressData, that XML is copied into DeviceAddressData, and only then does
		/// observation start, with its first value cached so that only later edits are acted on.
		/// </summary>
		internal void CreateChildDTMAndDeviceList()
		{
			// Connect the device to refresh the child dtms
			CommModule.ConnectRequest();

			// Create child dtm list
			CreateChildDTMList();

			string strVarValue = ReadVariableStringValue(_cstrVarNameAddressData);
			WriteValueToVariable(_cstrVarNameDeviceAddressData, strVarValue);

			// Create child device list
			_strValueDeviceAddressDataUpdate = StartObservingStringValue(_cstrVarNameDeviceAddressDataUpdate, new Types.tObserverCallBack(OnDeviceAddressDataUpdate), Types.eOnOfflineIdx.Offline);
		}

		private void StopCreatingChildDTMAndDeviceList()
		{
			// The callback and data set given here match those used when observation started in
			// CreateChildDTMAndDeviceList.
			StopObservingStringValue(_cstrVarNameDeviceAddressDataUpdate, new Types.tObserverCallBack(OnDeviceAddressDataUpdate), Types.eOnOfflineIdx.Offline);
		}

		private void CreateChildDTMList()
		{
			string[] childrenNodes = null;

			// Builds a document such as <?xml version="1.0"?><Devices><Device systemtag="..."
			// name="..." address="..." tag="..."/></Devices>, with one Device element per child
			// found under any channel.
			XmlDocument addressDocument = new XmlDocument();

			XmlDeclaration xmldecl;
			xmldecl = addressDocument.CreateXmlDeclaration("1.0", null, null);
			addressDocument.AppendChild(xmldecl);


			XmlElement rootNode = addressDocument.CreateElement(_cstrELEMENT_DEVICES);

			addressDocument.AppendChild(rootNode);

			// Getting all direct children for current dtm node, below each of its channels
			foreach (CWChannel channel in ChannelCollection)
			{
				// The children are looked up below each channel's path in turn, so devices on all
				// four channels end up in one flat list.
				Topology.GetChildNodes(SystemTag, channel.ChannelPath, ref childrenNodes);

				foreach (string childSystemTag in childrenNodes)
				{
					XmlElement DtmInformation = GetDTMInfo(addressDocument, childSystemTag);

					rootNode.AppendChild(DtmInformation);
				}
			}

			// The list goes to the online data set through the two-argument overload, and
			// observation of the screen's edits starts afterwards, with the current value cached.
			WriteValueToVariable(_cstrVarNameAddressData, addressDocument.OuterXml);

			// Observe possible address update (in the offline data set the function's screen writes)
			_strValueAddressDataUpdate = StartObservingStringValue(_cstrVarNameAddressDataUpdate, new Types.tObserverCallBack(OnAddressDataUpdate), Types.eOnOfflineIdx.Offline);
		}

		private void StopCreatingChildDTMList()
		{
            StopObservingStringValue(_cstrVarNameAddressDataUpdate, new Types.tObserverCallBack(OnAddressDataUpdate), Types.eOnOfflineIdx.Offline);
		}

		internal void AddChildDTMToList(string strSystemTag)
		{
			// An empty or whitespace AddressData means no list has been built, and the call then
			// does nothing. Otherwise one Device element for the tag is appended to the parsed
			// list and written back.
			string strAddressDataValue = ReadVariableStringValue(_cstrVarNameAddressData);

			if (strAddressDataValue.Trim() != String.Empty)
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(strAddressDataValue);

				XmlNode rootNode = document.SelectSingleNode("//Devices");

				rootNode.AppendChild(GetDTMInfo(document, strSystemTag));

				WriteValueToVariable(_cstrVarNameAddressData, document.OuterXml);
			}
		}

		internal void RemoveChildDTMFromList(string strSystemTag)
		{
			string strAddressDataValue = ReadVariableStringValue(_cstrVarNameAddressData);
	
			if (strAddressDataValue.Trim() != String.Empty)
			{
				XmlDocument document = new XmlDocument();
				document.LoadXml(strAddressDataValue);

				XmlNode rootNode = document.SelectSingleNode("//Devices");

				// The system tag is placed inside double quotes in the XPath. The removed element
				// is the first Device whose systemtag attribute equals the tag, and the updated
				// list is then written back.
				XmlNode childNode = document.SelectSingleNode("//Devices/Device[@systemtag=\"" + strSystemTag + "\"]" );
				
				rootNode.RemoveChild(childNode);

				WriteValueToVariable(_cstrVarNameAddressData, document.OuterXml);
			}
		}

		private XmlElement GetDTMInfo(XmlDocument xmlDocument, string strSystemTag)
		{
			// Own XmlElement for this DTM
			XmlElement DtmInformation = xmlDocument.CreateElement(_cstrELEMENT_DEVICE);

			// When no DTM is found for the tag, the method returns an empty Device element with no
			// attributes.
			Jigfdt.Fdt100.IDtm _Dtm = Topology.GetDtmForSystemTag(strSystemTag);

			if (_Dtm != null)
			{
				try
				{
					// Any exception while reading parameters is caught just below. The element
					// then keeps only the attributes that were set before the failure.
					Jigfdt.Fdt100.IDtmParameter _IDtmParameter = _Dtm as Jigfdt.Fdt100.IDtmParameter;

					// Attention: Casting to IDtmParameter faults maybe!
					XmlParameters xmlParameters = new XmlParameters(_IDtmParameter.GetParameters("FDT"),
																			Tracer,
																			XMLSchemaPath,
																			DtmDataPath);


					// The tag is first set from the FDT tag and can be overwritten below by a
					// longTag value from the HART extension.
					DtmInformation.SetAttribute(_cstrATTR_SYSTEMTAG, strSystemTag);
					DtmInformation.SetAttribute(_cstrATTR_NAME, xmlParameters.DeviceType.VersionInformation.Name);
					DtmInformation.SetAttribute(_cstrATTR_ADDRESS, xmlParameters.SlaveAddress);
					DtmInformation.SetAttribute(_cstrATTR_TAG, xmlParameters.FDTTag);

					// The extension path is looked up in the child's FDT parameters.
					XmlSeeker seeker = xmlParameters;
					// XmlParameters is used here as an XmlSeeker, so the extension path is
					// resolved with the namespace prefixes that the seeker knows.
					XmlElement FdtExtensionElem = seeker.SelectSingleNode(_FdtHartExtensionPath) as XmlElement;


					if (FdtExtensionElem != null)
					{
						// HART Tag
						XmlNodeList TagNodeList = FdtExtensionElem.GetElementsByTagName("DtmVariable", "x-schema:FDTDataTypesSchema.xml");

						foreach (XmlElement DtmVariableElem in TagNodeList)
						{
							if (DtmVariableElem.HasAttribute(_cstrATTR_NAME))
							{
								XmlNodeList svNodeList = null;

								// Only the variable named longTag is used. The string attribute of
								// its first StringData element replaces the tag attribute, and
								// other variables are ignored.
								switch (((XmlNode)DtmVariableElem.Attributes[_cstrATTR_NAME]).Value)
								{
									case "longTag":
										{
											svNodeList = DtmVariableElem.GetElementsByTagName("StringData", "x-schema:FDTDataTypesSchema.xml");

											if (svNodeList != null && svNodeList.Count > 0)
											{
												DtmInformation.SetAttribute(_cstrATTR_TAG, ((XmlElement)svNodeList[0]).GetAttribute("string"));
											}
										}
										break;
								}
							}
						}
					}
				}
				catch (Exception)
				{
					// Wrong parameters faults maybe (restore of invocation)!
				}

				// Removes the dtm from project tree in background
				Topology.ReleaseDtmForSystemTag(strSystemTag);
			}

			// By this point the DTM obtained for the tag has been released again, whether or not
			// reading its parameters succeeded.
			return DtmInformation;
		}
		#endregion

		#region stuff for read and write variables
		internal void WriteValueToVariable(string varId, object valueToWrite)
		{
			// A convenience overload that always writes to the online data set without a callback
			// and discards whether the write happened.
			WriteValueToVariable(varId, Types.eOnOfflineIdx.online, valueToWrite, null);
		}	

		internal bool WriteValueToVariable(string varId, Types.eOnOfflineIdx onOffline, object valueToWrite, Types.tSetValueCallBack callBack)
		{
			bool bRetVal = false;

			// A variable name resolves to a TLO ID and then to its value attribute. An ID of 0 at
			// either step means the name is unknown, and the method returns false without writing.
			Int16 varId2 = DeviceDriver.GetTLOId(varId);

			if (varId2 != 0)
			{
				int attrId = DeviceDriver.GetTLOAttributeId(varId2, (short)DeviceDriverAccess.Functions.eAttrVariable.Value);

				if (attrId != 0)
				{
					DeviceDriver.ValueMenuItemSetValue(attrId, onOffline, valueToWrite, callBack);
					bRetVal = true;
				}
			}

			return bRetVal;
		}
		#endregion
		
		#region stuff for access to DDS
        /// <summary>
        /// Reads the variable from DDS
        /// </summary>
        internal string ReadVariableStringValue(string strVarName, Types.eOnOfflineIdx dataSet = Types.eOnOfflineIdx.online)
		{
			// An unknown variable, or a value that is not a string parameter, gives an empty
			// string instead of null.
			string strRetVal = String.Empty;

			object varValue = ReadVariableValue(strVarName, dataSet);

			if (varValue != null && varValue is Types.IParamValueString)
			{
				strRetVal = ((Types.IParamValueString)varValue).GetValueString();
			}

			return strRetVal;
		}
        /// <summary>
        /// Reads the variable UInt1 from DDS
        /// </summary>
        internal byte ReadVariableUInt1Value(string variableName)
        {
            // An unknown variable, or one of another type, gives 0, the same as a real value of 0.
            byte value = 0;
            Types.IAttributeValueBase a = ReadVariableValue(variableName);
            if (a is Types.IAttrValueUnsignedInteger1)
            {
                value = ((Types.IAttrValueUnsignedInteger1)a).GetValue();
            }
            return value;
        }

        /// <summary>
        /// Label observing
        /// </summary>
        private void StartFunctionIdObservingLabel(string labelId)
		{
			// The key is the attribute id returned by StartObservingLabel; a label that cannot be
			// observed gives 0, and a key that is there already (a second Config) stays.
			_htFunctionIdLabelIds[StartObservingLabel(labelId)] = null;
		}


		private int StartObservingLabel(string labelId)
		{
			// Attribute kind 0 is used for labels. A label that is not found gives ID 0 and leaves
			// the caches unchanged.
			int retVal =0;

			Types.IAttributeValueBase observedLabel = StartAttributeObserving(labelId, new Types.tObserverCallBack(OnLabelUpdate), Types.eOnOfflineIdx.online, (short)0, out retVal);

			if (observedLabel != null && observedLabel is Types.IAttrValueStringId)
			{
				// The text is cached under its attribute ID and the label ID is mapped to that
				// attribute ID, so GetLabel needs both entries and OnLabelUpdate can update the
				// text by attribute ID.
				_htLabels[retVal] = ((Types.IAttrValueStringId)observedLabel).GetValueString();
				_htAttrIds[labelId] = retVal;
			}

			return retVal;
		}


		private void StopObservingLabel(string labelId)
		{
			// The attribute is looked up again by name and kind 0. If the name is not found,
			// nothing is stopped.
			int attrId = GetAttribute(labelId, (short)0);

			if (attrId != 0)
			{
				DeviceDriver.StopObserve(attrId, Types.eOnOfflineIdx.online, new Types.tObserverCallBack(OnLabelUpdate));
			}
		}

		public string GetLabel(string labelId)
		{
			string retVal = String.Empty;

			// Both lookups must succeed. A label that was never observed, or whose value was not a
			// string ID, gives an empty string.
			if (_htAttrIds.ContainsKey(labelId))
			{
				int cachedAttrId = Convert.ToInt32(_htAttrIds[labelId]);

				if (_htLabels.ContainsKey(cachedAttrId))
				{
					retVal = _htLabels[cachedAttrId].ToString();
				}
			}

			return retVal;
		}

        internal string StartObservingStringValue(string strVarName, Types.tObserverCallBack Callback, Types.eOnOfflineIdx onoffline)
		{
			// Starts observing with attribute kind 7 and returns the variable's current string
			// value, or an empty string when the variable is unknown or not a string.
			string retVal = String.Empty;

			int attrId;

			Types.IAttributeValueBase observedString = StartAttributeObserving(strVarName, Callback, onoffline, (short)7, out attrId);

			if (observedString != null && observedString is Types.IParamValueString)
			{
				retVal = ((Types.IParamValueString)observedString).GetValueString();
			}

			return retVal;
		}

		private void StopObservingStringValue(string varName, Types.tObserverCallBack Callback, Types.eOnOfflineIdx onoffline = Types.eOnOfflineIdx.online)
		{
			// Stopping looks the variable up with the Value attribute kind and needs the same
			// callback method and data set that were used when observation started.
			int attrId = GetAttribute(varName, (short)DeviceDriverAccess.Functions.eAttrVariable.Value);

			if (attrId != 0)
			{
				DeviceDriverAccess.IDeviceDriver DeviceDriver = this.DeviceDriver;

				if (DeviceDriver != null)
				{
					DeviceDriver.StopObserve(attrId, onoffline, Callback);
				}
			}
		}

        /// <summary>
        /// Starts to observe an value attribute on the DDS
        /// </summary>
        /// <param name="strVarName">Variabel Name</param>
        /// <param name="attrType">Attribute kind</param>
        private Types.IAttributeValueBase StartAttributeObserving(string strVarName, Types.tObserverCallBack Callback, Types.eOnOfflineIdx onoffline, short attrType, out int iAttrId)
		{
			Types.IAttributeValueBase	pRetVal = null;

			// A name that is unknown, or a device driver that is not yet available, gives ID 0.
			// Observation is then not started and null is returned.
			iAttrId = GetAttribute(strVarName, attrType);

			if (iAttrId != 0)
			{
				Types.tAttributeFlags attrflagsTemp = new Types.tAttributeFlags();
				Types.tParamFlags paramflagsTemp = new Types.tParamFlags();

				pRetVal = this.DeviceDriver.StartObserve(iAttrId, onoffline, Callback, out attrflagsTemp, out paramflagsTemp);
			}

			return pRetVal;
		}

        /// <summary>
        /// Reads the current value of a DtmVariable attribute on the DDS
        /// </summary>
        internal Types.IAttributeValueBase ReadVariableValue(string variableName, Types.eOnOfflineIdx dataSet = Types.eOnOfflineIdx.online)
		{
			Types.IAttributeValueBase varValue = null;

			// A nonzero ID means the device driver was available when GetAttribute ran.
			// TriggerObserve then reads the current value of the requested data set once.
			int iAttrId = GetAttribute(variableName, (short)DeviceDriverAccess.Functions.eAttrVariable.Value);

			if (iAttrId != 0)
			{
				DeviceDriverAccess.IDeviceDriver DeviceDriver = this.DeviceDriver;

				Types.tAttributeFlags attrflagsTemp = new Types.tAttributeFlags();
				Types.tParamFlags paramflagsTemp = new Types.tParamFlags();

				varValue = DeviceDriver.TriggerObserve(iAttrId, dataSet, out attrflagsTemp, out paramflagsTemp);
			}

			return varValue;
		}

        /// <summary>
        /// Reads attribute by name and kind (e.g. variable name and kind = VALUE)
        /// </summary>
        private int GetAttribute(string variableName, short attr)
		{
			// Both steps return 0 on failure, and every caller treats 0 as "not found".
			int iAttrId = 0;
				
			DeviceDriverAccess.IDeviceDriver DeviceDriver = this.DeviceDriver;

			if (DeviceDriver != null)
			{
				short iTLOId = DeviceDriver.GetTLOId(variableName);

				if (iTLOId != 0)
				{
					iAttrId = DeviceDriver.GetTLOAttributeId(iTLOId, attr);
				}
			}
			
			return iAttrId;
		}
        #endregion

        #region observing
        /// <summary>
        /// Label changed
        /// </summary>
        private void OnLabelUpdate(Types.IAttributeValueBase pValue, Types.tAttributeFlags enAttrflags, Types.tParamFlags enParamflags, int Attr, Types.eOnOfflineIdx enStatus)
		{
			// Updates for attributes that were never cached are ignored, and non-string values
			// leave the cached text unchanged.
			if (_htLabels.ContainsKey(Attr))
			{
				if (pValue is Types.IAttrValueStringId)
				{
					_htLabels[Attr] = ((Types.IAttrValueStringId)pValue).GetValueString();

					if (_htFunctionIdLabelIds.ContainsKey(Attr))
					{
						// A changed function label queues a recalculation job rather than
						// recalculating inside the observer callback. ExecuteJob later calls
						// RecalculateFunctions.
						JobRecalculateFunctions job = new JobRecalculateFunctions(_delJobExecuter);
						JobManager.QueueJob(job);
					}
				}
			}
		}

		#region Address data handling
		public void OnAddressDataUpdate(Types.IAttributeValueBase pValue, Types.tAttributeFlags enAttrflags, Types.tParamFlags enParamflags, int Attr, Types.eOnOfflineIdx enStatus)
		{
			// The same value arriving again is ignored because of the cache comparison. The cache
			// is updated only after the change has been applied.
			if (pValue != null && pValue is Types.IParamValueString) 
			{
				string strNewValue = ((Types.IParamValueString)pValue).GetValueString();

				if (strNewValue != _strValueAddressDataUpdate)
				{
					// Address data have been changed
					OnAddressDataUpdateChanged(strNewValue);
					_strValueAddressDataUpdate = strNewValue;
				}
			}
		}

		public void OnAddressDataUpdateChanged(string strNewValue)
		{
			// Each Device element must carry systemtag, newTag and newAddress attributes. Its new
			// tag and address are written into the child DTM's FDT parameters.
			XmlDocument document = new XmlDocument();
			document.LoadXml(strNewValue);

			XmlNodeList addressNodes = document.SelectNodes("//Device");

			foreach (XmlNode addressNode in addressNodes)
			{
				string strSystemTag = ((XmlNode)addressNode.Attributes[_cstrATTR_SYSTEMTAG]).Value;

				Jigfdt.Fdt100.IDtm _Dtm = Topology.GetDtmForSystemTag(strSystemTag);

				if (_Dtm != null)
				{
					Jigfdt.Fdt100.IDtmParameter _IDtmParameter = _Dtm as Jigfdt.Fdt100.IDtmParameter;

					if (_IDtmParameter != null)
					{
						XmlParameters xmlParameters = new XmlParameters(_IDtmParameter.GetParameters("FDT"),
							Tracer,
							XMLSchemaPath,
							DtmDataPath);

						// The new values are written into the parsed parameters and then passed
						// back as the full parameter XML.
						xmlParameters.FDTTag = ((XmlNode)addressNode.Attributes[_cstrATTR_NEWTAG]).Value;
						xmlParameters.SlaveAddress = ((XmlNode)addressNode.Attributes[_cstrATTR_NEWADDRESS]).Value;

						_IDtmParameter.SetParameters("FDT", xmlParameters.XmlDocument.InnerXml);
					}

					// The DTM is released only when it was found, whether or not it offered the
					// parameter interface.
					Topology.ReleaseDtmForSystemTag(strSystemTag);
				}						
			}		
		}
		#endregion

		#region Connection data handling
		public void OnConnectionTypeUpdate(Types.IAttributeValueBase pValue, Types.tAttributeFlags enAttrflags, Types.tParamFlags enParamflags, int Attr, Types.eOnOfflineIdx enStatus) 
		{
			// Only changes in the online data set rebuild the function list.
			if (enStatus == Types.eOnOfflineIdx.online)
			{
				this.RecalculateFunctions(true);
			}
		}
		#endregion

        

		#region Address data handling
        public void OnDeviceAddressDataUpdate(Types.IAttributeValueBase pValue, Types.tAttributeFlags enAttrflags, Types.tParamFlags enParamflags, int Attr, Types.eOnOfflineIdx enStatus)
		{
			if (pValue != null && pValue is Types.IParamValueString) 
			{
				// Each Device element that passes all checks produces one wrapped command 7
				// request. Its command 6 follow-up is sent later from OnTransactionResponse.
				string strNewValue = ((Types.IParamValueString)pValue).GetValueString();

				if (strNewValue != _strValueDeviceAddressDataUpdate)
				{
					XmlDocument document = null;
					XmlNodeList addressNodes = null;

					// The cache is updated before parsing, so a value that fails to parse is not
					// processed again when the same value arrives a second time.
					_strValueDeviceAddressDataUpdate = strNewValue;
		
					// Deviceupdate object created if needed
					document = new XmlDocument();
					document.LoadXml(strNewValue);
				
					addressNodes = document.SelectNodes("//Device");

					// Search all and link
					if (addressNodes != null)
					{
						// These locals are reused across iterations, and bOk is reset for each
						// device. Checks run in order, and the first failure skips the rest and
						// leaves this device unsent.
						byte		Channel = 0;
						byte		I_O_Card = 0;
						byte[]		LongAddress = null;
						bool		bOk = true;
						byte		uAddress = 0;
						byte		uNewAddress = 0;
						byte		Preamble = 0;
						string		strSearchedLongAddress = "";
						byte[]		cmd77ReqData;

							foreach (XmlElement addressNode in addressNodes)
							{
                                bOk = true;

                                // old address
                                if (bOk)
                                {
                                    if (addressNode.HasAttribute(_cstrATTR_ADDRESS))
                                    {
                                        uAddress = Convert.ToByte(((XmlNode)addressNode.Attributes[_cstrATTR_ADDRESS]).Value);
                                    }
                                    else
                                    {
                                        bOk = false;
                                    }
                                }
                                //new address
                                if (bOk)
                                {
                                    if (addressNode.HasAttribute(_cstrATTR_NEWADDRESS))
                                    {
                                        uNewAddress = Convert.ToByte(((XmlNode)addressNode.Attributes[_cstrATTR_NEWADDRESS]).Value);
                                    }
                                    else
                                    {
                                        bOk = false;
                                    }
                                }

                                if (bOk)
                                {
                                    // A device whose new address equals its old one is skipped, so
                                    // no command is sent to it.
                                    bOk = !(uAddress == uNewAddress);
                                }
                                //channel
                                if (bOk)
                                {
                                    if (addressNode.HasAttribute(_cstrATTR_CHANNEL))
                                    {
                                        // Catching error in case of empty value
                                        try
                                        {
                                            // A missing channel, or a value that Convert.ToByte
                                            // rejects, skips the device instead of stopping the
                                            // loop.
                                            Channel = Convert.ToByte(((XmlNode)addressNode.Attributes[_cstrATTR_CHANNEL]).Value);
                                        }
                                        catch
                                        {
                                            bOk = false;
                                        }
                                    }
                                    else
                                    {
                                        bOk = false;
                                    }
                                }
                                //preamble
                                if (bOk)
                                {
                                    if (addressNode.HasAttribute(_cstrATTR_PREAMBLE))
                                    {
                                        Preamble = Convert.ToByte(((XmlNode)addressNode.Attributes[_cstrATTR_PREAMBLE]).Value);
                                    }
                                    else
                                    {
                                        bOk = false;
                                    }
                                }
                                //iocard
                                if (bOk)
                                {

                                    if (addressNode.HasAttribute(_cstrATTR_IOCARD))
                                    {
                                        // Catching error in case of empty value
                                        try
                                        {
                                            I_O_Card = Convert.ToByte(((XmlNode)addressNode.Attributes[_cstrATTR_IOCARD]).Value);
                                        }
                                        catch
                                        {
                                            bOk = false;
                                        }
                                    }
                                    else
                                    {
                                        bOk = false;
                                    }
                                }
                                //longaddress
                                if (bOk)
                                {
                                    if (addressNode.HasAttribute(_cstrATTR_LONGADDRESS))
                                    {
                                        strSearchedLongAddress = ((XmlNode)addressNode.Attributes[_cstrATTR_LONGADDRESS]).Value;
                                    }
                                    else
                                    {
                                        bOk = false;
                                    }

                                    if (bOk)
                                    {
                                        // Catching error in case of empty value
                                        try
                                        {
                                            // The long address string is converted to bytes. The
                                            // request building below reads the first five of those
                                            // bytes.
                                            LongAddress = this.Components.ConvertStringToByteArray(strSearchedLongAddress);
                                        }
                                        catch
                                        {
                                            bOk = false;
                                        }
                                    }
                                }

                                if (bOk)
                                {
                                    // sub device command 7
                                    cmd77ReqData = new byte[_ciSubDeviceCmd7ReqLen];
                                    // Example with iocard 1, channel 2, preamble 5 and long
                                    // address L0 to L4: the request is
                                    // {1,2,5,0x82,L0,L1,L2,L3,L4,7,0}, an 11-byte wrapped command
                                    // 7 with no data.
                                    cmd77ReqData[0] = I_O_Card;
                                    cmd77ReqData[1] = Channel;
                                    cmd77ReqData[2] = Preamble;
                                    cmd77ReqData[3] = _ciDelimiterLongFrame;
                                    cmd77ReqData[4] = LongAddress[0];
                                    cmd77ReqData[5] = LongAddress[1];
                                    cmd77ReqData[6] = LongAddress[2];
                                    cmd77ReqData[7] = LongAddress[3];
                                    cmd77ReqData[8] = LongAddress[4];
                                    cmd77ReqData[9] = _ciCmdReadLoopConfiguration;
                                    cmd77ReqData[_ciCmd77ReqOffsLen] = 0;

                                    // Build the command 6 in 77 request, one for each device
                                    _abyCmdShortAddress = new byte[_ciSubDeviceCmd6ReqLenWithLCR];
                                    _abyCmdShortAddress[0] = I_O_Card;
                                    _abyCmdShortAddress[1] = Channel;
                                    _abyCmdShortAddress[2] = Preamble;
                                    _abyCmdShortAddress[3] = _ciDelimiterLongFrame;
                                    _abyCmdShortAddress[4] = LongAddress[0];
                                    _abyCmdShortAddress[5] = LongAddress[1];
                                    _abyCmdShortAddress[6] = LongAddress[2];
                                    _abyCmdShortAddress[7] = LongAddress[3];
                                    _abyCmdShortAddress[8] = LongAddress[4];
                                    _abyCmdShortAddress[9] = _ciCmdWritePollingAddress;
                                    _abyCmdShortAddress[_ciCmd77ReqOffsLen] = 2;
                                    _abyCmdShortAddress[11] = uNewAddress;
                                    _abyCmdShortAddress[12] = 0;

                                    // command 7 request
                                    _htCommand7Requests[cmd77ReqData] = _abyCmdShortAddress;
                                    // Only the command 7 request is queued here; the command 6
                                    // request is kept with it and sent from
                                    // OnTransactionResponse once its command 7 reply arrives.
                                    if (!((DDFDTFrameWorkComm)this.CommModule).HARTAddTransaction(_ciSubDeviceCmd, cmd77ReqData, this))
                                    {
                                        // If queuing fails for one device, the loop stops, and the
                                        // devices after it in the list get no requests.
                                        break;
                                    }

                                }
							}
					}
				}
			}

		
		}
		#endregion
		#endregion
		#endregion
		#endregion


		#region search and link and upload and download
		private bool ExecuteJob(ZenbeFen.JobManager.clsAsyncJob uAsyncJob, bool bSynchronous)
		{
			bool bRetVal = false;

			// Dispatch uses the exact runtime type, so a subclass of either job type, or any other
			// job, returns false.
			if (uAsyncJob.GetType() == typeof(JobOnlineDocumentation))
			{
				bRetVal = ((JobOnlineDocumentation)uAsyncJob).ExecuteStep();
			}
            else if (uAsyncJob.GetType() == typeof(JobRecalculateFunctions))
            {
                RecalculateFunctions(true);
                bRetVal = true;
            }

			return bRetVal;
		}
		#endregion


        /// <summary>
        /// Block state changes need no handling here. Only individual transaction responses drive
        /// the address update.
        /// </summary>
        public void OnTransactionBlockStateChange(ZenbeFen.Communication.TransactionBlock TBlock, TBLOCK_STATE blockState) { }

        /// <summary>
        /// Handles the sub device command responses and sends the polling address request
        /// </summary>
        public void OnTransactionResponse(BaseTransactionInfo TInfo)
        {
            // Byte arrays in a Hashtable are compared by reference, so a response matches only
            // when its DataRequest is the same array object that was queued as the command 7
            // request.
            HARTTransactionInfo transaction = TInfo as HARTTransactionInfo;
            // All five conditions must hold. The reply must be HART, have no communication error,
            // have command status 0 and be at least 12 bytes long, and be the reply to a pending
            // command 7 request. Replies to the command 6 request itself fail the last test and are ignored.
            if (
               (transaction != null) &&
               (TInfo.CommError == COMMUNICATION_ERROR.TRANSACTION_RESPONSE) &&
               (transaction.CommandResponse == 0) && 
               (transaction.DataResponse.Length >= _ciCmd77MinRspLen) &&
               _htCommand7Requests.ContainsKey(transaction.DataRequest)
               )
            {
                // The pending entry is removed before the follow-up is sent, so each command 7
                // request triggers at most one command 6 request.
                byte[] abyCmdShortAddress = (byte[])_htCommand7Requests[transaction.DataRequest];
                _htCommand7Requests.Remove(transaction.DataRequest);
                // Offset 10 is the wrapped command's response code (11 its device status). Offset 13 is read only when
                // the reply has at least 14 bytes, so the index can never run past the end.
                if (
                    (transaction.DataResponse[_ciCmd77RspOffsRC] == 0) && 
                    (transaction.DataResponse.Length >= _ciCmd7in77RspLen)
                    )
                {
                    // Example: a 14-byte reply with 0 at offset 10 and value V at offset 13 turns
                    // the request into {...,6,2,5,V}, and the full 13-byte frame is queued.
                    abyCmdShortAddress[_ciCmd6in77ReqOffsLCM] = transaction.DataResponse[_ciCmd7in77RspOffsLCM];
                    ((DDFDTFrameWorkComm)this.CommModule).HARTAddTransaction(_ciSubDeviceCmd, abyCmdShortAddress, this);
                }
                else
                {
                   
                    // This is the fallback when the sub-device rejected command 7 (nonzero byte at
                    // offset 10) or sent fewer than 14 bytes. The first 12 bytes of the prepared
                    // command 6 request are copied and the length byte is set to 1, so only the
                    // new polling address is sent.
                    byte[] cmd6Data6DataWithoutLCR = new byte[_ciSubDeviceCmd6ReqLenWithoutLCR];
                    for (int i = 0; i < _ciSubDeviceCmd6ReqLenWithoutLCR; i++)
                    {
                        cmd6Data6DataWithoutLCR[i] = abyCmdShortAddress[i];
                    }
                    // Continuing the example, the fallback frame becomes
                    // {1,2,5,0x82,L0,L1,L2,L3,L4,6,1,5}, which carries only the new address.
                    cmd6Data6DataWithoutLCR[_ciCmd77ReqOffsLen] = 1; //neu Laenge = 1
                    ((DDFDTFrameWorkComm)this.CommModule).HARTAddTransaction(_ciSubDeviceCmd, cmd6Data6DataWithoutLCR, this);
                }
            }
        }

        /// <summary>
        /// This function returns the Device Type Identification. It is used by the Host application to find
        /// a matching DTM for a device and the other way round to find a matching device for a DTM. The
        /// content of this element is dependent to the communication system.
        /// The request describes which kind of information is requested (DTM or device). The input
        /// parameter request is self describing XML using a well-defined structure as shown below:
        /// <FDT>
        /// <ProductIdent busCategory="AF2F87A7-51EB-43f0-BCD1-8A7B761F41A0"
        /// busInstance="Instance1" busInstanceProtocol="xyz" />
        /// </FDT>
        /// </summary>
        protected override string HandleIDtmInformation2_GetDeviceIdentificationInformation(string request, string protocolId)
        {
            // Every reply reports the bus protocol name "HART LBFB", whatever protocolId asks for.
            // Only the schema layout depends on the requested category.
            string busProtocol = _HartLBFBProtocolName;
            string ret = null;
            // The short HART category gets the basic identification schema. Its busCategory
            // attribute echoes the request's protocolId.
            if (protocolId == BaseFunctions.GetCategoryGUID(BUSCATEGORIES.CW_HART_SMALL))
            {
                ret = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                        @"<FDT xmlns=""x-schema:FDTHARTDeviceTypeIdentSchema.xml""" +
                            @"     xmlns:hartident=""x-schema:FDTHARTIdentSchema.xml""" +
                            @"     xmlns:ident=""x-schema:DTMIdentSchema.xml""" +
                            @"     xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"" >" +
                        @"   <DeviceIdentifications busCategory=""" + protocolId + @""" >" +
                        @"     <DeviceIdentification hartident:idDTMSupportLevel=""specificSupport"" >" +
                        @"       <IdBusProtocol hartident:busProtocol=""" + busProtocol + @""" />" +
                        @"        <IdBusProtocolVersion hartident:universalCommandRevisionLevel=""7"" />" +
                        @"       <IdManufacturer hartident:manufacturerIdentificationCode=""93""/>" +
                        @"       <IdTypeID>" +
                        @"         <hartident:RegExpr match=""0"" />" +
                        @"       </IdTypeID>" +
                        @"       <IdSoftwareRevision>" +
                        @"         <hartident:RegExpr match="".*"" />" +
                        @"       </IdSoftwareRevision>" +
                        @"       <IdHardwareRevision hartident:hardwareRevision=""0""/>" +
                        @"       <DeviceCommandRevisionLevel/>" +
                        @"       <DeviceFlag/>" +
                        @"     </DeviceIdentification>" +
                        @"  </DeviceIdentifications>" +
                        @"</FDT>";
            }
            else
            {
                // Any other protocolId, including null or the LBFB ID, gets the extended
                // identification schema, with its elements in a different order.
                ret = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                        @"<FDT xmlns=""x-schema:FDTHART_ExtendedDeviceTypeIdentSchema.xml""" +
                            @"     xmlns:hartident=""x-schema:FDTHART_ExtendedIdentSchema.xml"">" +
                        @"   <DeviceIdentifications busCategory=""" + protocolId + @""" >" +
                        @"     <DeviceIdentification hartident:idDTMSupportLevel=""specificSupport"" >" +
                        @"       <IdBusProtocol hartident:busProtocol=""" + busProtocol + @""" />" +
                        @"        <IdBusProtocolVersion hartident:universalCommandRevisionLevel=""7"" />" +
                        @"       <IdManufacturer hartident:manufacturerIdentificationCode=""93""/>" +
                        @"       <IdSoftwareRevision>" +
                        @"         <hartident:RegExpr match="".*"" />" +
                        @"       </IdSoftwareRevision>" +
                        @"       <IdHardwareRevision hartident:hardwareRevision=""0"">" +
                        @"         <hartident:RegExpr match=""0"" />" +
                        @"       </IdHardwareRevision>" +
                        @"       <DeviceCommandRevisionLevel/>" +
                        @"       <DeviceFlag/>" +
                        @"       <IdTypeID>" +
                        @"         <hartident:RegExpr match=""0"" />" +
                        @"       </IdTypeID>" +
                        @"     </DeviceIdentification>" +
                        @"  </DeviceIdentifications>" +
                        @"</FDT>";
            }
            return ret;
        }

        #region FDT 1.2.1 enhancements
        // Override of overloaded operation
        bool Jigfdt.Fdt100.IDtm2.Environment2(string hostPath, Jigfdt.Fdt100.IFdtContainer FdtContainer, string locale)
        {
            // These explicit interface members only forward to the base implementations, so the
            // FDT 1.2.1 interfaces behave the same as the inherited ones.
            return base.Environment2(hostPath, FdtContainer, locale);
        }

        bool Jigfdt.Fdt100.IDtm2.SetSystemGuiLabel(string systemTag)
        {
            return base.SetSystemGuiLabel(systemTag);
        }

        // Override of overloaded  operation
        string Jigfdt.Fdt100.IDtmInformation2.GetDeviceIdentificationInformation(string request, string protocolId)
        {
            return base.GetDeviceIdentificationInformation(request, protocolId);
        }
        #endregion
    }
}
