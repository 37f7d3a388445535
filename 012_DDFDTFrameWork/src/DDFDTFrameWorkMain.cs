/*
 * Implements a COM-visible FDT gateway DTM for a backplane whose 48 slot channels carry one HART
 * sub-protocol towards child devices, while it picks a HART parent protocol from what the frame's
 * communication offers. The constructor passes the communication and business objects to the base
 * class. HandleIDtm_Config then subscribes to device-driver labels and a topology trigger, and
 * OnConfigured binds host resources and the ActiveX open/close hook. Cached labels feed
 * CalculateFunctions, and observer callbacks queue documentation, topology and recalculation jobs
 * that run through ExecuteJob. Opening an address window starts observers that push new addresses
 * and tags into child DTM parameters or into HART transactions.
 */
using System;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Security;
using System.Globalization;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections;
using Types;

using DeviceDriver;
using DeviceDriverAccess;
using CWGenericBase;
using CWBaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using ZenbeFen.JobManager;

using Jigfdt.Fdt100;

using XPComponent.DDSDK1Manager;
using ZenbeFen.Wgw.Pf.Serializable;
#pragma warning disable 0162

namespace DDFDTFrameWork
{
	/// <summary>
	/// Registered for COM under DTM_CLASSID and DTM_PROGID; RegisterClass and UnregisterClass pass
	/// the same class id to the base helpers, so changing the constant changes the COM identity
	/// everywhere at once. The class implements ITransactionCallback so that it can be handed to
	/// HARTAddTransaction as the receiver of transaction callbacks.
	/// </summary>
	[Guid(DTM_CLASSID)]
	[ProgId(DTM_PROGID)]
	[ComVisible(true)]
	public class DDFDTFrameWorkMain : CWGenericBase.DDGatewayDTM, ITransactionCallback, Jigfdt.Fdt100.IDtm2, Jigfdt.Fdt100.IDtmInformation2
	{
        /// <summary>Priority of the DTM's jobs in its job manager.</summary>
        internal const int iDefaultJobPriority = 100;
        /// <summary>
        /// XPath to the device type element of a parameter document.
        /// HandleIDtmParameter_GetParameters stamps ids on this element, and the version
        /// information path on the next line is built from it, so the two must change together.
        /// </summary>
        public const string _xmlPathToDtmDeviceType                 = "//x:FDT/fdt:DtmDeviceType";
        public const string _xmlPathToDtmDeviceTypeVersionInformation = _xmlPathToDtmDeviceType + "/fdt:VersionInformation";
        #region Documentation
        /// <summary>
        /// Root of the menu tree in documentation XML. AddEngineeringMenu appends its extra menu
        /// under the first match and returns the input unchanged when nothing matches.
        /// </summary>
        public const string _FDTDocumentationRootMenues = "//x:FDT/x:DocumentVariables/x:DocumentVariables";
        /// <summary>
        /// Format string whose placeholder receives the current label text of
        /// menu_diag_wireless_communication_print, so a changed label changes which documentation
        /// node is found.
        /// </summary>
        private const string _DiagnosisWirelessCommunicationMenu = "//x:FDT/x:DocumentVariables/x:DocumentVariables/x:DocumentVariables[@fdt:name='{0}']";
        #endregion

        #region DtmInformation
        /// <summary>
        /// XPaths and attribute names used to read and patch child DTM parameter documents.
        /// SetXmlAttribute only replaces attributes that already exist, so any path or attribute
        /// that does not match the child's document is skipped without notice.
        /// </summary>
        public const string         _FdtHartDtmDevicePath                   = "//x:FDT/x:DtmDevice";
        public const string         _DtmDeviceTagAttribute                  = "fdt:tag";
        public const string         _SlaveAddressPath                       = "//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress";
        public const string         _SlaveAddressAttribute                  = "slaveAddress";
        private const string        _FdtValueVariantPath                    = "/fdt:Value/fdt:Variant";
        private const string        _FdtStringDataPath                      = "/fdt:Value/fdt:Variant/fdt:StringData";
        private const string        _FdtNumberDataPath                      = "/fdt:Value/fdt:Variant/fdt:NumberData";
        /// <summary>
        /// A new tag is written here as well as to the DtmDevice tag attribute and to the HART
        /// extension longTag, which keeps all three copies equal.
        /// </summary>
        public const string         _DdcTagPath                             = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='__DDC__TAG']/fdt:Value/fdt:Variant/fdt:StringData";   // .../DtmDevice/DtmVariables/ __DDC__TAG/StringData
        public const string         _DdcTagAttribute                        = @"string";
        /// <summary>
        /// Receives the same value as the slaveAddress attribute whenever a new address is applied
        /// in SetParameterValues.
        /// </summary>
        public const string         _DdcBusAddressPath                      = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariable[@name='__DDC__BUS_ADDRESS']/fdt:Value/fdt:Variant/fdt:NumberData"; // .../DtmDevice/DtmVariables/__DDC__BUS_ADDRESS/NumberData
        public const string         _DdcBusAddressAttribute                 = @"number";
        public const string         _FdtHartExtensionPath                   = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']";
        public const string         _HartDeviceAddressSubPath               = "/fdt:DtmVariables[@name='HartDeviceAddress']";
        public const string         _ActiveProtocolVariable                 = "/fdt:DtmVariable[@name='activeProtocolId']";
        public const string         _AddressingModeVariable                 = "/fdt:DtmVariable[@name='addressingMode']";
        public const string         _EnumeratorEntrySubPath                 = "/fdt:Value/fdt:Variant/fdt:EnumeratorVariable/fdt:Variable/fdt:EnumeratorEntry";
        /// <summary>
        /// Complete path to the longTag string, made of the FdtHartExtension path plus the
        /// HartDeviceAddress and longTag steps, joined at compile time.
        /// </summary>
        public const string         _HartExtensionLongTagPath               = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']/" +
                                                                                                                "fdt:DtmVariables[@name='HartDeviceAddress']/" +
                                                                                                                "fdt:DtmVariable[@name='longTag']/" +
                                                                                                                "fdt:Value/fdt:Variant/fdt:StringData";
        public const string         _HartExtensionLongTagAttribute          = "string";

        /// <summary>
        /// Bus category elements in the frame's supported-protocols XML; SupportedProtocols reads
        /// the busCategory attribute of each match.
        /// </summary>
        private const string        _BuscategoryPath                        = "//x:FDT/fdt:BusCategories/fdt:BusCategory";
        public const string         _BuscategoryAttribute                   = "busCategory";
        #endregion

        #region Hart
        /// <summary>
        /// Protocol identifiers are compared against values that SupportedProtocols and the
        /// identification handler upper-case first, so they only match while written in upper case.
        /// </summary>
        public const string         _HartLBFBProtocolId                     = @"4818487A-0886-41DC-9055-3ADDA2773280";
        public const string         _HartUdpProtocolId                      = @"E21FF11F-B68C-4C91-9E77-E5EED29735C6";
        public const string         _HartBasicProtocolId                    = @"036D1498-387B-11D4-86E1-00E0987270B9";
        public const string         _HartWirelessProtocolId                 = @"74D29D22-F752-40EF-A747-ACA72C791155"; //FDT 1.2 and newer
        public const string         _HartRs485ProtocolId                    = @"58001A08-C178-4A59-A76B-9EF9111CB83D"; //FDT 1.2 and newer
        public const string         _HartIpProtocolId                       = @"D122D172-F0C7-4B03-965B-512CD4C0871E"; //FDT 1.2 and newer
        public const string         _HartFskProtocolId                      = @"98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D"; //FDT 1.2 and newer
        public const string         _HartInfraredProtocolId                 = @"EF708CB7-A2A1-42AF-890C-15CEB680CC12"; //FDT 1.2 and newer

        /// <summary>
        /// Display names used when registering bus categories and in the busProtocol attribute of
        /// the device identification XML.
        /// </summary>
        public const string         _HartWirelessProtocolName               = @"HART Wireless";
        public const string         _HartRs485ProtocolName                  = @"HART RS485";
        public const string         _HartIpProtocolName                     = @"HART_IP";
        public const string         _HartUdpProtocolName                    = @"HART UDP";
        public const string         _HartLBFBProtocolName                   = @"HART LBFB";
        
        /// <summary>
        /// Values of the active protocol enum variable that ProtocolIndexToId maps to protocol ids.
        /// A value of 0 also results when ReadVariableUInt1Value cannot read the variable, which
        /// then selects the basic protocol.
        /// </summary>
        public const int            _HartBasicProtocolEnumIndex             = 0;
        public const int            _HartWirelessProtocolEnumIndex          = 2;
        public const int            _HartRs485ProtocolEnumIndex             = 3;
        public const int            _HartIpProtocolEnumIndex                = 5;

        /// <summary>
        /// Enum values for UDP and LBFB. ProtocolIndexToId maps 242 to the UDP id, while 243 maps
        /// to no id and yields null.
        /// </summary>
        public const int            _HartUdpProtocolIndex                   = 242;
        public const int            _HartLBFBProtocolIndex                  = 243;
		#endregion

		/// <summary>
		/// Channel count for InitializeChannels; with _channelName the channels are named "Slot 1"
		/// through "Slot 48".
		/// </summary>
		private const int           _numberOfChannels = 48;
		public const string         _channelName = "Slot ";
		public const string         _LongTagAttributeName            = "longTag";
        private const int           _ciModbusUnknown                            = 65535;
        private const string        _csModbusUnknownText                        = "-/-";
        /// <summary>
        /// Code page for the long tag bytes in the device address transaction. It is a single-byte
        /// encoding, so 32 padded characters encode to 32 bytes.
        /// </summary>
        private const string        _csTextEncoding                             = "windows-1252";
        /// <summary>
        /// Pads the long tag on the right up to 32 characters before encoding.
        /// </summary>
        private const char          _ccPadChar                                  = '\0';
        /// <summary>
        /// Device-driver variable that receives the locale id in OnConfigured.
        /// </summary>
        private const string        _cstrLocaleVarName                          = "__DDC_ADDONS.0.__DDC__HOSTLOCALE";
        /// <summary>
        /// Element and attribute names of the address XML. StartChildDtmSetAddress writes
        /// Devices/Device with systemtag, name, address and tag, and OnDtmAddressDataUpdate reads
        /// newAddress and newTag back from the same structure.
        /// </summary>
        private const string        _cstrELEMENT_DEVICES                        = "Devices";
        private const string        _cstrELEMENT_DEVICE                         = "Device";
        private const string        _cstrATTR_SYSTEMTAG                         = "systemtag";
        private const string        _cstrATTR_NAME                              = "name";
        private const string        _cstrATTR_ADDRESS                           = "address";
        private const string        _cstrATTR_TAG                               = "tag";
        private const string        _cstrATTR_NEWTAG                            = "newTag";
        private const string        _cstrATTR_NEWADDRESS                        = "newAddress";
        private const string        _cstrATTR_CHANNEL                           = "channel";
        private const string        _cstrATTR_IOCARD                            = "iocard";
        private const string        _cstrATTR_LONGADDRESS                       = "longaddress";
        private const string        _cstrATTR_DEVICETYPEID                      = "deviceTypeId";
        private const string        _cstrATTR_MANUFACTURERID                    = "manufacturerId";

        //  function Ids
		private const int			_ciFunctionIdOnlineParam					= 2;
		/// <summary>
		/// Function ids reported in CalculateFunctions and matched in documentation, ActiveX
		/// lookups and OnActiveXChanged; the keys of _htOpenFunctions are these values.
		/// </summary>
		private const int			_ciFunctionIdOfflineParam					= 4;
		private const int			_ciFunctionIdConfiguration					= 5;
		private const int			_ciFunctionIdObserve						= 6;
		private const int			_ciFunctionIdDiagnosis						= 9;
		private const int			_ciFunctionIdReset							= 30;
		private const int			_ciFunctionIdTopology						= 38;
		private const int			_ciFunctionIdLockUnlock						= 31;
		/// <summary>
		/// Besides being a function id constant, this value is written as byte 10 of the device
		/// address transaction data.
		/// </summary>
		private const int			_ciFunctionIdUpdateFirmware					= 32;
		private const int			_ciFunctionIdSetDTMAddress					= 33;
		private const int			_ciFunctionIdSetDeviceAddress				= 34;
		private const int			_ciFunctionIdDeviceDTMInfo					= 35;
		private const int			_ciFunctionIdSelfTest						= 36;
		private const int           _ciFunctionIdShadowList                     = 37;
		private const int           _ciFunctionIdAutoRefresh                    = 38;
        private const int           _ciFunctionIdStatus                         = 1003;
        /// <summary>
        /// About box function id; the ActiveX ProgId and Guid handlers treat it apart from all
        /// other ids.
        /// </summary>
        private const int			_ciFunctionIdAboutBox						= 20002;

        //  ProgIds for the inner ActiveX forms
		private const string		_cstrInnerProgIdAbout						= "ZenbeFen.AboutBox.LBFBModuleAboutBox";

        //  init strings for the function ids
        private readonly string     _cstrInitOnline;
        /// <summary>
        /// Init strings are pipe-separated key=value pairs handed to the UI: RootMenu names the
        /// menu shown, OnlineDataSet picks the data set, and the remaining keys lock the GUI and
        /// hide the menu bar or tree view.
        /// </summary>
        private readonly string     _cstrInitOffline;
        private readonly string     _cstrInitReset;
        private readonly string     _cstrInitObserver;
        readonly string             _cstrInitAbout;
        private const string        _cstrInitSelfTest                           = "OnlineDataSet=True|RootMenu=root_menu_online_self_test|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
        private const string        _cstrInitAutoRefresh                        = "OnlineDataSet=False|RootMenu=root_menu_auto_refresh|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
        private const string		_cstrInitDiagnosis							= "OnlineDataSet=True|RootMenu=root_menu_online_diagnosis|EnableMenuBar=Disabled|LockGui=All";
		private const string		_cstrInitSetDTMAddress						= "OnlineDataSet=False|RootMenu=root_menu_dtmaddress|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
		private const string		_cstrInitSetDeviceAddress					= "OnlineDataSet=True|RootMenu=root_menu_deviceaddress|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
        /// <summary>
        /// Names passed as the second argument of AddUserFunction next to the localized labels.
        /// </summary>
        private const string        _cstrFDTNameReset							= "Reset";
        private const string        _cstrFDTNameMeasurement						= "Measurement";           
        private const string        _cstrFDTNameToplogy                         = "Topology";
        private const string        _cstrFDTNameSelfTest                        = "Self Test";
        private const string        _cstrFDTNameSetDTMAddress                   = "SetDTMAddress";
        private const string        _cstrFDTNameSetDeviceAddress                = "SetDeviceAddress";
        private const string        _cstrFDTNameShadowList                      = "ShadowList";
        private const string        _cstrFDTNameENP                             = "ENP";
        private const string        _cstrFDTNameAutoRefresh						= "Auto Refresh";
        private const string        _cstrFDTNameAbout							= "About";
        private const string        _cstrManufacturerIconPath                   = "Manufacturer.ico";

        //  Strings for the frame work connection
        public const string         DEVICE_NAME_DDFDTFrameWork                  = "LBFBBackplanePFFdtFW";
        /// <summary>
        /// Used by the Guid attribute and by both registration methods, so changing it changes the
        /// COM class identity.
        /// </summary>
        public const string         DTM_CLASSID                                 = "E623596B-EB74-4A54-A9EB-796F6FF7E9D8";
        public const string         DTM_PROGID                                  = "DDFDTFrameWork.LBFBBackplanePFStandardCode";
        public  const string        _cstrChannelName                            = "WGWSerialChannel";

        /// <summary>
        /// Date reported as the DTM date in the information and parameter calls.
        /// </summary>
        public readonly DateTime DTM_DATE = LocalDefinitions.CCOMPILEDATE;

        /// <summary>
        /// Attribute id of the topology trigger variable. It is filled in HandleIDtm_Config and
        /// compared in OnValueUpdate; 0 means the trigger is not observed.
        /// </summary>
        private int                 _iAttrId_var_trigger_dtm_topology_read      = 0;
        /// <summary>
        /// Last seen trigger value. A topology job is queued only when a notification carries a
        /// value that differs from this one.
        /// </summary>
        private int                 _i_var_trigger_dtm_topology_read_last       = 0;
        /// <summary>
        /// Set of label attribute ids whose text appears in function names; only the keys are used
        /// and every value is null.
        /// </summary>
        private Hashtable           _htFunctionIdLabelIds                       = null;
        /// <summary>
        /// Label text cached by label attribute id, filled by StartObservingLabel and refreshed by
        /// OnLabelUpdate.
        /// </summary>
        private Hashtable           _htLabels                                   = null;
        /// <summary>
        /// Maps enumTLO entries to their label attribute id. Only labels that resolved to a string
        /// value are present, and ReleaseComponents stops observing exactly these.
        /// </summary>
        private Hashtable           _htAttrIds                                  = null;

        /// <summary>
        /// Delegate to ExecuteJob given to every job, so that the job manager calls back into this
        /// instance to run the work.
        /// </summary>
        private ZenbeFen.JobManager.delAsyncJobExecute _delJobExecuter       = null;

        #region Definitions for the internal FDT functions
        /// <summary>
        /// Job kinds that ExecuteJob dispatches by their job class.
        /// </summary>
        internal enum enumJob
        {
            JobOnlineDocumentation,
            JobDtmTopology,
            JobRecalculateFunctions,
        }
        #endregion

        /// <summary>
        /// Communication module shared by all channels; HandleIDtm_SetCommunication replaces its
        /// XML converter, and the documentation code attaches to its connect response event.
        /// </summary>
        private DDFDTFrameWorkComm m_Comm                           = null;
        private CWDDBusinessObject m_BO                             = null;
        private CHostResource _HostResource                         = null;
        /// <summary>
        /// Last seen values of the two address variables. The callbacks ignore any notification
        /// equal to the stored value.
        /// </summary>
        private string _strValueDtmAddressDataUpdate                = String.Empty;
        private string _strValueDeviceAddressDataUpdate             = String.Empty;
        /// <summary>
        /// Set of function ids whose window is open; it decides between RUNNING and ENABLED in
        /// CalculateFunctions.
        /// </summary>
        private Hashtable _htOpenFunctions                          = null;

        // Because I need the geoId to set the host locale variable. I have to call the Windows function
        [DllImport("kernel32.dll")]
        public static extern int GetUserGeoID(int geoClass);
        
		/// <summary>
		/// The order matters here: the communication and business objects exist before
		/// InitializeComponents hands them to the base class. A failed initialization only raises
		/// an error message, and construction continues. All hashtables are created here, so later
		/// callbacks never find them null.
		/// </summary>
		public DDFDTFrameWorkMain() : base()
		{		
			// RootMenu values are taken from enumTLO member names, so renaming a menu member
			// changes the string passed to the UI.
			_cstrInitOnline                                 = @"OnlineDataSet=True|RootMenu=" + enumTLO.root_menu_online_parameterization + @"|EnableMenuBar=Disabled|LockGui=All";
            _cstrInitOffline                                = @"OnlineDataSet=False|RootMenu=" + enumTLO.root_menu_offline_parameterization + @"|EnableMenuBar=Disabled|LockGui=All";
            _cstrInitReset                                  = @"OnlineDataSet=True|RootMenu=" + enumTLO.root_menu_online_reset + @"|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
			_cstrInitObserver                               = @"OnlineDataSet=True|RootMenu=menu_parameter_wireless_communication_measurentlist|EnableMenuBar=Disabled|LockGui=All|InitialShowTreeview=Disabled";
			_cstrInitAbout                                  = "EnableMenuBar=Disabled|LockGui=All";
            m_Comm                                          = new DDFDTFrameWorkComm();
            m_BO                                            = new FrameWorkBo();
            // Initialize the default channel objects
            if (!InitializeComponents(m_Comm, m_BO))
            {
                Events.OnErrorMessage("Environment could not be initialized!");
            }
            Components.AddComponent("SDKManager", new DDSDKManager());
			// Create and initialize the resource router
            _HostResource = new CHostResource();
			// The resource manager is registered without a device driver; OnConfigured assigns the
			// driver later.
			Resource.SetResourceManager(_HostResource);
            Configuration.TriggerGCOnShutDown = true;
            // Stored once so that every job receives the same delegate instance.
            _delJobExecuter = ExecuteJob;
            _htOpenFunctions = new Hashtable();
            _htLabels = new Hashtable();
            _htFunctionIdLabelIds = new Hashtable();
            _htAttrIds = new Hashtable();
        }//constructor

        #region COM registry functions
        /// <summary>
        /// Called during COM registration with the registry key; the base helper registers the
        /// class under DTM_CLASSID.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterClass(string key)
        {
            CWBaseDTM.RegisterAll(key, DTM_CLASSID);
        }//method

        [ComUnregisterFunction()]
        public static void UnregisterClass(string key)
        {
            CWBaseDTM.UnregisterAll(key, DTM_CLASSID);
        }//method
        #endregion

        /// <summary>
        /// Returns true only when the current process name, lower-cased, is exactly "fmpframe".
        /// Process names carry no file extension, so the comparison is against the bare name.
        /// </summary>
        private bool IsFieldCareFrame()
        {
            string processName = Process.GetCurrentProcess().ProcessName;

            bool bIsFieldCare = processName.ToLower() == "fmpframe";

            return bIsFieldCare;
        }
		
		#region FDT functions

        /// <summary>
        /// Builds one Device element from the FDT parameters of the child with the given system
        /// tag. Returns null when the DTM is unknown, does not implement IDtmParameter, or returns
        /// empty parameters. The tag attribute starts as the FDT tag and is replaced by the HART
        /// extension longTag if one exists: FDT tag "T1" with longTag "FLOW-LONG" ends as
        /// tag="FLOW-LONG".
        /// </summary>
        private XmlElement GetChildDtmAddressInfo(XmlDocument xmlDocument, string strSystemTag)
        {
            XmlElement addressInfo = null;

            // A DTM obtained here is released at the end of the same if block, so
            // ReleaseDtmForSystemTag runs only for tags that resolved.
            IDtm dtm = Topology.GetDtmForSystemTag(strSystemTag);

            if (dtm != null)
            {
                IDtmParameter parameters = dtm as IDtmParameter;
                if (parameters != null)
                {
                    string xml = parameters.GetParameters("FDT");
                    if (xml != null && xml != "")
                    {
                        addressInfo = xmlDocument.CreateElement(_cstrELEMENT_DEVICE);
                        addressInfo.SetAttribute(_cstrATTR_SYSTEMTAG, strSystemTag);

                        XmlParameters xmlParameters = null;
                        xmlParameters = new XmlParameters(xml, Tracer, XMLSchemaPath, DtmDataPath);

                        addressInfo.SetAttribute(_cstrATTR_NAME, xmlParameters.DeviceType.VersionInformation.Name);
                        addressInfo.SetAttribute(_cstrATTR_ADDRESS, xmlParameters.SlaveAddress);
                        addressInfo.SetAttribute(_cstrATTR_TAG, xmlParameters.FDTTag);

                        XmlSeeker xmlSeeker = new XmlSeeker(xml);
                        XmlElement hartExtension = xmlSeeker.SelectSingleNode(_FdtHartExtensionPath) as XmlElement;
                        if (hartExtension != null)
                        {
                            // Searches every DtmVariable descendant in the FDT data types
                            // namespace, so a longTag nested inside HartDeviceAddress is found as
                            // well.
                            XmlNodeList dtmVariableList = hartExtension.GetElementsByTagName("DtmVariable", "x-schema:FDTDataTypesSchema.xml");
                            foreach (XmlElement dtmVariable in dtmVariableList)
                            {
                                if (dtmVariable.HasAttribute(_cstrATTR_NAME))
                                {
                                    XmlNodeList stringDataList = null;
                                    switch (dtmVariable.Attributes[_cstrATTR_NAME].Value)
                                    {
                                        case _LongTagAttributeName:
                                            stringDataList = dtmVariable.GetElementsByTagName("StringData", "x-schema:FDTDataTypesSchema.xml");
                                            if (stringDataList != null && stringDataList.Count > 0)
                                            {
                                                // Only the first StringData of a longTag variable is
                                                // read; if several longTag variables exist, the last
                                                // one processed sets the tag.
                                                addressInfo.SetAttribute(_cstrATTR_TAG, ((XmlElement)stringDataList[0]).GetAttribute(_HartExtensionLongTagAttribute));
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                Topology.ReleaseDtmForSystemTag(strSystemTag);
            }
            return addressInfo;
        }

        /// <summary>
        /// Collects address info for every child DTM under every slot channel into one Devices
        /// document, publishes it, and starts the observer that applies edits made in the address
        /// window.
        /// </summary>
        private void StartChildDtmSetAddress()
        {
            string[] childNodes = null;
            XmlDocument xmlDocument = null;
            XmlElement devicesElement = null;

            xmlDocument = new XmlDocument();
            xmlDocument.AppendChild(xmlDocument.CreateXmlDeclaration("1.0", String.Empty, String.Empty));
            devicesElement = xmlDocument.CreateElement(_cstrELEMENT_DEVICES);
            xmlDocument.AppendChild(devicesElement);

            // The foreach has no braces, so its body is the if statement; slots whose child lookup
            // fails contribute nothing.
            foreach (CWChannel slot in ChannelCollection)
            if (Topology.GetChildNodes(base.SystemTag, slot.ChannelPath, ref childNodes))
            {
                XmlElement addressInfo = null;
                foreach (string systemTag in childNodes)
                {
                    addressInfo = GetChildDtmAddressInfo(xmlDocument, systemTag);
                    if (addressInfo != null)
                    {
                        devicesElement.AppendChild(addressInfo);
                    }
                }
            }

            // The current child addresses are published first (online, where the address control reads
            // them). Then observing starts, and its returned value becomes the baseline, so the first
            // update that differs is applied.
            DeviceDriver.ValueMenuItemSetValue(GetAttribute(enumTLO.AddressData.ToString(), (short)Functions.eAttrVariable.Value), eOnOfflineIdx.online, xmlDocument.InnerXml, null);
            _strValueDtmAddressDataUpdate = StartObservingStringValue(enumTLO.AddressDataUpdate.ToString(), new tObserverCallBack(OnDtmAddressDataUpdate), eOnOfflineIdx.Offline);
        }

        /// <summary>
        /// Unlike the DTM address flow, nothing is published first. The value returned when
        /// observing starts becomes the baseline that OnDeviceAddressDataUpdate compares against.
        /// </summary>
        private void StartChildDeviceSetAddress()
        {
            _strValueDeviceAddressDataUpdate = StartObservingStringValue(enumTLO.var_sub_device_write_address_data.ToString(), new tObserverCallBack(OnDeviceAddressDataUpdate), eOnOfflineIdx.online);
        }

        /// <summary>
        /// Uses the same variable, callback method and data set (offline here, online for device
        /// addresses) as the matching start call.
        /// </summary>
        private void StopChildDtmSetAddress()
        {
            StopObservingStringValue(enumTLO.AddressDataUpdate.ToString(), new tObserverCallBack(OnDtmAddressDataUpdate), eOnOfflineIdx.Offline);
        }

        private void StopChildDeviceSetAddress()
        {
            StopObservingStringValue(enumTLO.var_sub_device_write_address_data.ToString(), new tObserverCallBack(OnDeviceAddressDataUpdate), eOnOfflineIdx.online);
        }

        /// <summary>
        /// Writes a locale id to the driver's host locale variable, then binds the host resources
        /// and the ActiveX hook, and finally runs the base configuration.
        /// </summary>
        protected override void OnConfigured()
        {
            try
            {
                string strCountryName = "";
                int GEO_ISO3166                 = (int)16;

                // geo id according to:
                // http://www.microsoft.com/globaldev/reference/windowsgeo.mspx
                // In this case DE=0x43, JP=0x7A
                strCountryName = "0X" + RegionInfo.CurrentRegion.GeoId.ToString("X2");

                // Default: use windows locale setting
                int LCID = 1033;
                // The geo id is formatted as hex with at least two digits, so 0x7A gives "0X7A"
                // and selects 1041, while every other region keeps 1033.
                if (strCountryName.ToUpper() == "0X7A" | strCountryName.ToUpper() == "JPN" | strCountryName.ToUpper() == "JP")
                {
                    //  Japan: Use Japanese locale
                    LCID = 1041;
                }

                short locVarId = DeviceDriver.GetTLOId(_cstrLocaleVarName);
                int attrValueId;

                // The value is written only when both the variable and its attribute resolve;
                // otherwise the driver keeps its own value. Any exception in this block is caught
                // and ignored.
                if (locVarId != 0)
                {
                    attrValueId = DeviceDriver.GetTLOAttributeId(locVarId, 7);   //  Value

                    if (attrValueId != 0)
                    {
                        DeviceDriver.ValueMenuItemSetValue(attrValueId, eOnOfflineIdx.Offline, LCID, null);
                    }
                }
            }
            catch
            {

            }
            // These calls are outside the try, so resource binding and the ActiveX hook run even
            // when the locale step throws.
            _HostResource.DeviceDriver = DeviceDriver;
            ActiveX.AddDelegate(new DelegateActiveXChange(OnActiveXChanged));
            base.OnConfigured();
        }

        /// <summary>
        /// The handle to the initial CONFIG for startup the dtm.
        /// </summary>
        protected override bool HandleIDtm_Config(string userInfo)
        {
            // Base configuration runs first so that the device driver is available before
            // observers attach. The labels in this first group go through
            // StartFunctionIdObservingLabel because they name menu functions; a change to any of
            // them queues a function recalculation.
            bool bRet = base.HandleIDtm_Config(userInfo);
            StartFunctionIdObservingLabel(enumTLO.label_function_reset);
            StartFunctionIdObservingLabel(enumTLO.label_function_self_test);
            StartFunctionIdObservingLabel(enumTLO.label_function_set_dtm_addresses);
            StartFunctionIdObservingLabel(enumTLO.label_function_set_device_addresses);
            StartFunctionIdObservingLabel(enumTLO.label_function_shadow_list);
            StartFunctionIdObservingLabel(enumTLO.label_function_enp);
            StartFunctionIdObservingLabel(enumTLO.label_function_about);
            StartFunctionIdObservingLabel(enumTLO.label_function_auto_refresh);
            // These labels are cached for GetLabel, but a change to them does not rebuild the
            // function list.
            StartObservingLabel(enumTLO.label_modbus_addresses);
            StartObservingLabel(enumTLO.var_device_analoguevalue_ascii);
            StartObservingLabel(enumTLO.var_device_pv_ascii);
            StartObservingLabel(enumTLO.var_device_sv_ascii);
            StartObservingLabel(enumTLO.var_device_tv_ascii);
            StartObservingLabel(enumTLO.var_device_qv_ascii);
            StartObservingLabel(enumTLO.label_device_status);
            StartObservingLabel(enumTLO.label_longtag);
            StartObservingLabel(enumTLO.var_device_longaddress_hex);
            StartObservingLabel(enumTLO.menu_diag_wireless_communication_print);
            IAttributeValueBase initialValue;
			// The initial value becomes the baseline, so OnValueUpdate queues a topology job only
			// when a later notification brings a different value.
			StartObservingValue(enumTLO.var_trigger_dtm_item_list_read, out initialValue, out _iAttrId_var_trigger_dtm_topology_read);
            _i_var_trigger_dtm_topology_read_last = ((IAttrValueSignedInteger4)initialValue).GetValue();
            return bRet;

        }
        
        /// <summary>
        /// Stops the observers before the base release. Label observers are stopped only for the
        /// enums recorded in _htAttrIds, with their ids looked up again by name in
        /// StopObservingLabel. Releasing the host resource first sets its field to null, so a
        /// second call skips it.
        /// </summary>
        protected override bool ReleaseComponents()
        {
            if(_HostResource != null)
            {
                _HostResource.Release();
                _HostResource = null;
            }
            if (_htAttrIds != null)
            {
                foreach (enumTLO en in _htAttrIds.Keys)
                {
                    StopObservingLabel(en);
                }
                _htAttrIds.Clear();
                _htFunctionIdLabelIds.Clear();
                _htLabels.Clear();
            }
            // StopObservingValue does nothing for id 0, so this call has no effect if the trigger
            // was never observed.
            StopObservingValue(_iAttrId_var_trigger_dtm_topology_read);
            return base.ReleaseComponents();
        }

        /// <summary>
        /// Creates 48 channels that share the communication and business objects, each offering
        /// only the LBFB protocol id; the method always returns true.
        /// </summary>
        protected override bool InitializeChannels(string deviceName)
        {
            string[] strProtocols = { _HartLBFBProtocolId };
            for( int index = 1; index <= _numberOfChannels; index++)
            {
                AddChannel( new CDDFDTFrameworkChannel(_channelName+index.ToString(), this, m_Comm, m_BO, strProtocols ) );
            }
			return true;
        }//InitializeChannels
		
		/// <summary>
		/// Reports the device type: LBFB is registered as COMMTYPE.MasterDevice, and the host, UDP,
		/// IP and RS485 categories as SelectToHost. The icon is set only when Device.ico exists in
		/// DtmDataPath.
		/// </summary>
		protected override void HandleIDtmInformation_GetInformation(ref InformationInfo DtmInfo)
		{
			Hashtable htSchemata = new Hashtable();
            DtmInfo.Initialize(DEVICE_NAME_DDFDTFrameWork, @"Dordevel+Quadalio", DTMACCESS.READWRITE,
				AssemblyVersion.ToString(4), DTM_DATE);
			
			// The schema folder for the LBFB protocol is named after its protocol id.
			DtmInfo.AddSchemaPath(_HartLBFBProtocolId, Path.Combine(DtmDataPath, @"Schema\4818487A-0886-41DC-9055-3ADDA2773280"));

            DeviceTypeInfo deviceType = new DeviceTypeInfo(DEVICE_NAME_DDFDTFrameWork, "DORDEVEL+QUADALIO GmbH",
				"", "", "", DTMACCESS.READWRITE, AssemblyVersion.ToString(4), DTM_DATE);
			
			deviceType.AddLanguage(LANGUAGE_ID.ENGLISH_USA);
            deviceType.AddBusCategory(_HartLBFBProtocolId, _HartLBFBProtocolName,
                COMMTYPE.MasterDevice);
			
			deviceType.AddBusCategory(BUSCATEGORIES.Host, COMMTYPE.SelectToHost);
            deviceType.AddBusCategory(_HartUdpProtocolId, _HartUdpProtocolName,
                COMMTYPE.SelectToHost);
            deviceType.AddBusCategory(_HartIpProtocolId, _HartIpProtocolName,
                COMMTYPE.SelectToHost);
            deviceType.AddBusCategory(_HartRs485ProtocolId, _HartRs485ProtocolName,
                COMMTYPE.SelectToHost);

            if (File.Exists(Path.Combine(DtmDataPath, "Device.ico")))
            {
			    deviceType.SetIcon(Path.Combine(DtmDataPath, "Device.ico"));
            }
			AddDeviceTypeAssemblies(ref DtmInfo, deviceType);
		}//HandleIDtmInformation_GetInformation

        /// <summary>
        /// Takes the parameter XML from Parameter and stamps the driver's device type id, the fixed
        /// manufacturer id "93" and the driver's device name onto it. Without a Parameter object an
        /// empty FDT document is returned. Both branches return true.
        /// </summary>
        protected override bool HandleIDtmParameter_GetParameters(string parameterPath, ref string ParamInfo)
        {
            if (Parameter != null)
            {
                ParamInfo = Parameter.GetParameterInfo();
                XmlSeeker xs = new XmlSeeker(ParamInfo);
                System.Xml.XmlNode xn = xs.SelectSingleNode(_xmlPathToDtmDeviceType);
                if (xn != null)
                {
                    System.Xml.XmlElement xe = (System.Xml.XmlElement)xn;
                    xe.SetAttribute(_cstrATTR_DEVICETYPEID, DeviceDriver.DeviceTypeId.ToString());
                    xe.SetAttribute(_cstrATTR_MANUFACTURERID, "93");
                    XmlNode xn2 = xs.SelectSingleNode(_xmlPathToDtmDeviceTypeVersionInformation);
                    if (xn2 != null)
                    {
                        XmlElement xe2 = (XmlElement)xn2;
                        xe2.SetAttribute(_cstrATTR_NAME, DeviceDriver.DeviceName);
                    }
                    // The XML is re-serialized only when the device type node was found; otherwise
                    // ParamInfo keeps the text from GetParameterInfo.
                    ParamInfo = xs.XmlDocument.InnerXml;
                }
            }
            else
            {
                ParamInfo = @"<?xml version=""1.0""?><FDT></FDT>";
            }
            return true;
        }//HandleIDtmParameter_GetParameters

        /// <summary>
        /// Builds the same bus category list as HandleIDtmInformation_GetInformation and adds HART
        /// bus information.
        /// </summary>
        protected override bool CalculateParameters(ref ParameterInfo ParamInfo)
        {
            ParamInfo.Initialize(DEVICE_NAME_DDFDTFrameWork, "DORDEVEL+QUADALIO GmbH", DTMACCESS.READWRITE,
                AssemblyVersion.ToString(4), DTM_DATE);
            ParamInfo.AddLanguage(LANGUAGE_ID.ENGLISH_USA);

            ParamInfo.AddBusCategory(_HartLBFBProtocolId, _HartLBFBProtocolName,
                COMMTYPE.MasterDevice);

            ParamInfo.AddBusCategory(BUSCATEGORIES.Host, COMMTYPE.SelectToHost);
            ParamInfo.AddBusCategory(_HartUdpProtocolId, _HartUdpProtocolName,
                COMMTYPE.SelectToHost);
            ParamInfo.AddBusCategory(_HartIpProtocolId, _HartIpProtocolName,
                COMMTYPE.SelectToHost);
            ParamInfo.AddBusCategory(_HartRs485ProtocolId, _HartRs485ProtocolName,
                COMMTYPE.SelectToHost);

            ParamInfo.BusInformation = new CWHartBusInformation();
            return true;
        }//CalculateParameters

        /// <summary>
        /// The UI culture is set from LanguageId before the entries are built. CultureInfo throws
        /// for an id it does not know.
        /// </summary>
        protected override bool CalculateFunctions(ref FunctionInfo FuncInfo)
        {
            CultureInfo locale = new CultureInfo(LanguageId, false);
            Thread.CurrentThread.CurrentUICulture = locale;

            // Each entry shows as not executable while its window is open. OnActiveXChanged
            // keeps _htOpenFunctions up to date and triggers the recalculation.
            string common = LocalDefinitions.CINNERPROGID_STANDARD_UI;
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_ONLINE_PARAMETERIZE, String.Empty, String.Empty, _ciFunctionIdOnlineParam, FunctionStatus(_ciFunctionIdOnlineParam), common, _cstrInitOnline, DATASET.ONLINE);
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_OFFLINE_PARAMETERIZE, String.Empty, String.Empty, _ciFunctionIdOfflineParam, FunctionStatus(_ciFunctionIdOfflineParam), common, _cstrInitOffline, DATASET.OFFLINE);
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_OBSERVE, String.Empty, String.Empty, _ciFunctionIdObserve, FunctionStatus(_ciFunctionIdObserve), common, _cstrInitObserver, DATASET.ONLINE);
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_DIAGNOSIS, String.Empty, String.Empty, _ciFunctionIdDiagnosis, FunctionStatus(_ciFunctionIdDiagnosis), common, _cstrInitDiagnosis, DATASET.ONLINE);
            // User function names come from the label cache, so a label that never resolved gives
            // an empty name. A function whose window is open reports RUNNING.
            FuncInfo.AddUserFunction(GetLabel(enumTLO.label_function_reset), _cstrFDTNameReset, String.Empty, _ciFunctionIdReset, FunctionStatus(_ciFunctionIdReset), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitReset, DATASET.ONLINE);
            FuncInfo.AddUserFunction(GetLabel(enumTLO.label_function_self_test), _cstrFDTNameSelfTest, String.Empty, _ciFunctionIdSelfTest, FunctionStatus(_ciFunctionIdSelfTest), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitSelfTest, DATASET.ONLINE);
            FuncInfo.AddUserFunction(GetLabel(enumTLO.label_function_set_dtm_addresses), _cstrFDTNameSetDTMAddress, String.Empty, _ciFunctionIdSetDTMAddress, FunctionStatus(_ciFunctionIdSetDTMAddress), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitSetDTMAddress, DATASET.OFFLINE);
            FuncInfo.AddUserFunction(GetLabel(enumTLO.label_function_set_device_addresses), _cstrFDTNameSetDeviceAddress, String.Empty, _ciFunctionIdSetDeviceAddress, FunctionStatus(_ciFunctionIdSetDeviceAddress), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitSetDeviceAddress, DATASET.ONLINE);
            FuncInfo.AddUserFunction(GetLabel(enumTLO.label_function_auto_refresh), _cstrFDTNameAutoRefresh, String.Empty, _ciFunctionIdAutoRefresh, FunctionStatus(_ciFunctionIdAutoRefresh), FEATURE.FDT_FEATURE_BASIC, common, _cstrInitAutoRefresh, DATASET.OFFLINE);
            // The About entry uses its own inner ProgId and an icon, and computes its status
            // inline with the same rule as FunctionStatus.
            FuncInfo.AddUserFunction(GetLabel(enumTLO.label_function_about), _cstrFDTNameAbout, String.Empty,
					_ciFunctionIdAboutBox, !_htOpenFunctions.Contains(_ciFunctionIdAboutBox) ? STATUS.ENABLED : STATUS.RUNNING, 
					FEATURE.FDT_FEATURE_ABOUT, _cstrInnerProgIdAbout, _cstrInitAbout, DATASET.OFFLINE, _cstrManufacturerIconPath);
         

            return true;
        }//CalculateFunctions

        /// <summary>
        /// After OnActiveXChanged(true, 30, ...) the reset function reports RUNNING until its
        /// window closes and the id leaves _htOpenFunctions.
        /// </summary>
        private STATUS FunctionStatus(int functionId)
        {
            return _htOpenFunctions.Contains(functionId) ? STATUS.RUNNING : STATUS.ENABLED;
        }

        protected override bool HandleIDtmDocumentation_GetDocumentation(string strXMLFDTFunctionCall,
			int functionId, ref string strXMLFDTDocumentation)
        {
            bool hasPrint = false;
            JobOnlineDocumentation jod;
            switch (functionId)
            {
                // The offline case builds documentation from stored data without a device
                // connection and always reports success.
                case _ciFunctionIdOfflineParam:
                    // Get offline documentation
                    ((SDKTYPELIBLib.ISDKModule)DeviceDriver).OnFdtPrint(ref strXMLFDTDocumentation);
                    strXMLFDTDocumentation = CreateDocumentation(DtmDeviceName,
                        enumTLO.root_menu_offline_parameterization_print.ToString(), DATASET.OFFLINE);
                    strXMLFDTDocumentation = AddEngineeringMenu(strXMLFDTDocumentation, eOnOfflineIdx.Offline);
                    hasPrint = true;
                    break;
                case _ciFunctionIdOnlineParam:
                    // The job runs while the caller waits until it completes or is cancelled. The
                    // connect handler is attached only for this job, so a failed connect cancels
                    // the upload. Removing it with a new delegate works because delegates compare
                    // equal by target and method.
                    jod = new JobOnlineDocumentation(_delJobExecuter, this);
                    m_Comm.OnHandleConnectResponse += new DDFDTFrameWorkComm.delOnHandleConnectResponse(OnHandleConnectResponseInGetDocumentation);
                    hasPrint = JobManager.RunJob(jod, clsInvokeManager.enumSyncWaitMethod.WAIT_COMPLETE_UNTIL_CANCELED);
                    m_Comm.OnHandleConnectResponse -= new DDFDTFrameWorkComm.delOnHandleConnectResponse(OnHandleConnectResponseInGetDocumentation);
                    if (hasPrint)
                    {
                        // A job that ran but ends with status -1 counts as a failure, and no
                        // documentation is produced.
                        hasPrint = ((int)jod.Status != -1);
                    }
                    if(hasPrint)
                    {
                        strXMLFDTDocumentation = CreateDocumentation(DtmDeviceName,
                        enumTLO.root_menu_online_parameterization_print.ToString(), DATASET.ONLINE);
                        strXMLFDTDocumentation = AddEngineeringMenu(strXMLFDTDocumentation, eOnOfflineIdx.online);
                    }
                    break;
                // Diagnosis follows the same job flow but prints the diagnosis root menu and then
                // adds the wireless communication details.
                case _ciFunctionIdDiagnosis:
                    jod = new JobOnlineDocumentation(_delJobExecuter, this);
                    m_Comm.OnHandleConnectResponse += new DDFDTFrameWorkComm.delOnHandleConnectResponse(OnHandleConnectResponseInGetDocumentation);
                    hasPrint = JobManager.RunJob(jod, clsInvokeManager.enumSyncWaitMethod.WAIT_COMPLETE_UNTIL_CANCELED);
                    m_Comm.OnHandleConnectResponse -= new DDFDTFrameWorkComm.delOnHandleConnectResponse(OnHandleConnectResponseInGetDocumentation);
                    if (hasPrint)
                    {
                        hasPrint = ((int)jod.Status != -1);
                    }
                    if (hasPrint)
                    {
                        strXMLFDTDocumentation = CreateDocumentation(DtmDeviceName,
                        enumTLO.root_menu_online_diagnosis_print.ToString(), DATASET.ONLINE);
                        strXMLFDTDocumentation = AddDiagnosisWirelessCommunicationDetailsMenu(strXMLFDTDocumentation, eOnOfflineIdx.online);
                    }
                    break;
                // No other function id has documentation, so false is returned and the output
                // string stays as it was.
                default:
                    hasPrint = false;
                    break;
            }
            return hasPrint;
        }//HandleIDtmDocumentation_GetDocumentation

        /// <summary>
        /// Parses the documentation, lets MenuPrinter append the engineering menu under the root
        /// menu, and re-serializes the result. When no root menu exists, the original string is
        /// returned.
        /// </summary>
        private string AddEngineeringMenu(string xml, eOnOfflineIdx onOffline)
        {
            XmlSeeker documentationSeeker = new XmlSeeker(xml);

            XmlNode rootMenu = documentationSeeker.SelectSingleNode(_FDTDocumentationRootMenues);
            if (rootMenu != null)
            {
                MenuPrinter printer = new MenuPrinter(DeviceDriver, documentationSeeker.XmlDocument, onOffline);
                printer.PrintEngineeringMenu((XmlElement)rootMenu);
                printer.Release();
                xml = documentationSeeker.XmlDocument.InnerXml;
            }
            return xml;
        }

        /// <summary>
        /// Finds the diagnosis submenu by its current label and lets MenuPrinter fill in the
        /// wireless communication details; the text is returned unchanged if that node is missing.
        /// </summary>
        private string AddDiagnosisWirelessCommunicationDetailsMenu(string xml, eOnOfflineIdx onOffline)
        {
            XmlSeeker documentationSeeker = new XmlSeeker(xml);

            XmlNode diagnosisMenu = documentationSeeker.SelectSingleNode(string.Format(_DiagnosisWirelessCommunicationMenu, GetLabel(enumTLO.menu_diag_wireless_communication_print)));
            if (diagnosisMenu != null)
            {
                MenuPrinter printer = new MenuPrinter(DeviceDriver, documentationSeeker.XmlDocument, onOffline);
                printer.PrintDiagnosisWirelessCommunicationMenu((XmlElement)diagnosisMenu);
                printer.Release();
                xml = documentationSeeker.XmlDocument.InnerXml;
            }
            return xml;
        }

        /// <summary>
        /// Picks the parent protocol from the frame's supported protocols and the stored active
        /// protocol, then gives the communication module a new converter built from device
        /// variables before the base stores the communication. Only the four listed ids are
        /// accepted. For anything else, including null, false is returned and the base is never
        /// called.
        /// </summary>
        protected override bool HandleIDtm_SetCommunication(IFdtCommunication communication)
        {
            bool bRet = false;
            if (communication != null)
            {
                // An unreadable variable returns 0, which ProtocolIndexToId maps to the basic
                // protocol id.
                byte activeProtocol = ReadVariableUInt1Value(enumTLO.var_active_protocol_id.ToString());
                string parentProtocolId = ParentProtocol(communication, ProtocolIndexToId(activeProtocol));
                switch (parentProtocolId)
                {
                    case _HartUdpProtocolId:
                    case _HartRs485ProtocolId:
                    case _HartBasicProtocolId:
                    case _HartIpProtocolId:
                        string strLongTag       = ReadVariableStringValue(enumTLO.var_long_tag.ToString());
                        string strShortTag         = ReadVariableStringValue(enumTLO.var_short_tag.ToString());
                        string address          = ReadVariableStringValue(enumTLO.var_tcpudp_address.ToString());
                        ushort port             = ReadVariableUInt2Value(enumTLO.var_tcpudp_port.ToString());
                        int mode             = (int)ReadVariableUInt2Value(enumTLO.var_tcpudp_mode.ToString());
                        // Tags, address, port and mode are read once, when the communication is
                        // set; later changes to these variables do not reach the converter.
                        m_Comm.UpdateXmlConverter(new CHARTUDPCommXmlConverter(Tracer, strLongTag, strShortTag, address, port, mode, parentProtocolId));
                        bRet = true;
                        break;
                    default:
                        bRet = false;
                        break;
                }
                if(bRet)
                {
                    bRet = base.HandleIDtm_SetCommunication(communication);
                }
                
            }
            return bRet;
        }//HandleIDtm_SetCommunication

        /// <summary>
        /// Returns the upper-cased bus categories of the frame as hashtable keys with null values,
        /// used as a set. Duplicates and empty values are dropped, and a null communication gives
        /// an empty set.
        /// </summary>
        private Hashtable SupportedProtocols(IFdtCommunication communication)
        {
            Hashtable htSupportedProtocols = new Hashtable();
            if (communication != null)
            {
                XmlSeeker protocolsSeeker = new XmlSeeker(communication.GetSupportedProtocols());
                System.Xml.XmlNodeList nodeList = protocolsSeeker.SelectNodes(_BuscategoryPath);
                if (nodeList != null)
                {
                    string busCategory;
                    XmlElement protocolElement;
                    foreach (System.Xml.XmlNode protocolNode in nodeList)
                    {
                        protocolElement = protocolNode as System.Xml.XmlElement;
                        if (protocolElement != null && protocolElement.HasAttribute(_BuscategoryAttribute))
                        {
                            busCategory = protocolElement.Attributes[_BuscategoryAttribute].Value.ToUpper();
                            if (busCategory != null && busCategory != String.Empty && !htSupportedProtocols.ContainsKey(busCategory))
                            {
                                htSupportedProtocols.Add(busCategory, null);
                            }
                        }
                    }
                }
            }
            return htSupportedProtocols;
        }//SupportedProtocols

        /// <summary>
        /// Chooses one supported protocol id or null. For example, a frame that supports IP and
        /// RS485 with active index 3 yields the RS485 id; with active index 0 the basic id is
        /// neither IP nor RS485, so the IP fallback applies.
        /// </summary>
        private string ParentProtocol(IFdtCommunication communication, string protocolId)
        {
            string strRet = null;
            Hashtable htSupportedProtocols = SupportedProtocols(communication);
            if (protocolId == null)
            {
                protocolId = String.Empty;
            }
            // The requested id is upper-cased to match the keys from SupportedProtocols; a null id
            // becomes empty and matches nothing.
            protocolId = protocolId.ToUpper();
            if (htSupportedProtocols.Count > 0)
            {
                //If Count is 1 nothing has to be decided to get the parent protocol id
                if (htSupportedProtocols.Count == 1)
                {
                    // A single supported protocol is used only when it is one of the four required
                    // ids; a frame offering only LBFB gets null.
                    IEnumerator iReader = htSupportedProtocols.Keys.GetEnumerator();
                    iReader.MoveNext();
                    if (IsRequiredProtocol(iReader.Current.ToString()))
                    {
                        strRet = iReader.Current.ToString();
                    }
                }
                else if (HasFDT_1_2_1_Support(htSupportedProtocols))
                {
                    //Take Wireless or IP or huge Ethernet frames will not be possible to be send
                    if (htSupportedProtocols.ContainsKey(protocolId)//check protocol that was delegated first
                        && (protocolId == _HartIpProtocolId || protocolId == _HartRs485ProtocolId))
                    {
                        strRet = protocolId;
                    }
                    //As fallback we check IP and then RS485. first priority goes to IP and if doesn't have support
                    else if (htSupportedProtocols.ContainsKey(_HartIpProtocolId))
                    {
                        strRet = _HartIpProtocolId;
                    }
                    else if (htSupportedProtocols.ContainsKey(_HartRs485ProtocolId))
                    {
                        strRet = _HartRs485ProtocolId;
                    }
                    else
                    {
                        //IP and 485 are not active here. This must have no support
                        strRet = null;//default, should be ok
                    }
                }
                else if (htSupportedProtocols.ContainsKey(_HartUdpProtocolId))
                {
                    // Reached only when no FDT 1.2.1 protocol is present; UDP is preferred over
                    // basic.
                    strRet = _HartUdpProtocolId;
                }
                else if (htSupportedProtocols.ContainsKey(_HartBasicProtocolId))
                {
                    strRet = _HartBasicProtocolId;
                }
                else
                {
                    strRet = null;//default, should be ok
                }
            }
            return strRet;
        }//ParentProtocol

        /// <summary>
        /// True for the basic, IP, RS485 and UDP ids, compared exactly with the upper-case
        /// constants.
        /// </summary>
        private bool IsRequiredProtocol(string protocol)
        {
            return protocol == _HartBasicProtocolId 
                || protocol == _HartIpProtocolId 
                || protocol == _HartRs485ProtocolId 
                || protocol == _HartUdpProtocolId;
        }

        /// <summary>
        /// True when any of the FSK, IP, wireless, RS485 or infrared ids is present; null gives
        /// false.
        /// </summary>
        private bool HasFDT_1_2_1_Support(Hashtable protocols)
        {
            return (protocols != null &&
               (protocols.ContainsKey(_HartFskProtocolId) || protocols.ContainsKey(_HartIpProtocolId) //
                   || protocols.ContainsKey(_HartWirelessProtocolId) || protocols.ContainsKey(_HartRs485ProtocolId)//
                   || protocols.ContainsKey(_HartInfraredProtocolId))); 
        }

        /// <summary>
        /// The LBFB index, the wireless index 2 and any other unlisted value give null, which
        /// ParentProtocol turns into an empty string.
        /// </summary>
        private string ProtocolIndexToId(byte protocolEnumIndex)
        {
            string protocolId = null;
            switch (protocolEnumIndex)
            {
                case _HartBasicProtocolEnumIndex:
                    protocolId = _HartBasicProtocolId;
                    break;
                case _HartRs485ProtocolEnumIndex:
                    protocolId = _HartRs485ProtocolId;
                    break;
                case _HartIpProtocolEnumIndex:
                    protocolId = _HartIpProtocolId;
                    break;
                case _HartUdpProtocolIndex:
                    protocolId = _HartUdpProtocolId;
                    break;
                case _HartLBFBProtocolIndex:
                    break;
            }
            return protocolId;
        }
		/// <summary>
		/// Passes the request straight to the base implementation.
		/// </summary>
		protected override bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
		{
			bool bRet = false;
			
			bRet = base.HandleIDtm_InvokeFunctionRequest(invokeId, functionId, functionCall);
				
            return bRet;

		} //HandleIDtm_InvokeFunctionRequest
		
		/// <summary>
		/// The base result is computed, but ProgId is overwritten: the About box gets its own
		/// control and every other function gets the backplane GUI container. The return value
		/// still comes from the base.
		/// </summary>
		protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(
			string functionCall, int iFunctionId, ref string ProgId)
		{
			bool retVal = false;
			retVal = base.HandleIDtmActiveXInformation_GetActiveXProgId(functionCall,
				iFunctionId, ref ProgId);
			if(iFunctionId == _ciFunctionIdAboutBox)
			{
				ProgId = "CWGC7SIMPLE.CWGC7SimpleCtrl.1";
			}
			else
			{
				ProgId = "CWGUICONTAINER.PFLBFBBackplaneGUIContainer";
			}
			return retVal;
		} //HandleIDtmActiveXInformation_GetActiveXProgId

		/// <summary>
		/// Same pattern as the ProgId handler: the Guid is overwritten by function id while the
		/// base's return value is kept.
		/// </summary>
		protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall,
			int iFunctionId, ref string Guid)
		{
			bool retVal = false;
			retVal = base.HandleIDtmActiveXInformation_GetActiveXGuid(functionCall,
				iFunctionId, ref Guid);
			if(iFunctionId == _ciFunctionIdAboutBox)
			{
				Guid = "B932E95E-6DD2-40E5-954B-52334E79E75F";
			}
			else
			{
				Guid = "327C4DCF-4B55-4723-B524-0234B1B342A1";
			}

			return retVal;
		} //HandleIDtmActiveXInformation_GetActiveXGuid
		
		#endregion
		#region Value and Attribute Interface

        /// <summary>
        /// Writes to the offline data set and does nothing when the variable or its Value attribute
        /// cannot be resolved.
        /// </summary>
        internal void WriteValueToVariable(string variableName, object oValueToWrite)
        {
            int attr = GetAttribute(variableName, (int)Functions.eAttrVariable.Value);

            if (attr != 0)
            {
                DeviceDriver.ValueMenuItemSetValue(attr, eOnOfflineIdx.Offline, oValueToWrite, null);
            }
        }
	
		/// <summary>
		/// Returns an empty string when the variable does not resolve or its value is not a string
		/// parameter.
		/// </summary>
		internal string ReadVariableStringValue(string variableName)
		{
            string value = string.Empty;

            IAttributeValueBase pAttrValueTrigger = ReadVariableValue(variableName);
            if (pAttrValueTrigger is Types.IParamValueString)
            {
                value = ((Types.IAttrValueSingleValueBase)(Types.IParamValueString)pAttrValueTrigger).GetValueString();
            }
            return value;
		}

        /// <summary>
        /// Returns 0 when the variable does not resolve or its value is not a two-byte unsigned
        /// integer.
        /// </summary>
        private UInt16 ReadVariableUInt2Value(string variableName)
        {
            UInt16 value = 0;

            IAttributeValueBase pAttrValueTrigger = ReadVariableValue(variableName);
            if (pAttrValueTrigger is Types.IAttrValueUnsignedInteger2)
            {
                value = ((Types.IAttrValueUnsignedInteger2)pAttrValueTrigger).GetValue();
            }
            return value;
        }

        /// <summary>
        /// Returns 0 on failure as well; callers cannot tell this apart from a stored 0.
        /// </summary>
        private byte ReadVariableUInt1Value(string variableName)
        {
            byte value = 0;

            IAttributeValueBase pAttrValueTrigger = ReadVariableValue(variableName);
            if (pAttrValueTrigger is Types.IAttrValueUnsignedInteger1)
            {
                value = ((Types.IAttrValueUnsignedInteger1)pAttrValueTrigger).GetValue();
            }
            return value;
        }

            
 
        /// <summary>
        /// Reads the current offline value through TriggerObserve, or returns null when the Value
        /// attribute does not resolve.
        /// </summary>
        internal IAttributeValueBase ReadVariableValue(string variableName)
        {
            IAttributeValueBase pAttrValueTrigger = null;

            int attr = GetAttribute(variableName, (int)Functions.eAttrVariable.Value);

            if (attr != 0)
            {
                tAttributeFlags _AttrFlags;
                tParamFlags _paramFlags;
                pAttrValueTrigger = DeviceDriver.TriggerObserve(attr, eOnOfflineIdx.Offline, out _AttrFlags, out _paramFlags);
            }
            return pAttrValueTrigger;
        }

		/// <summary>
		/// Resolves a variable name to an attribute id in two steps. A driver that is null or a TLO
		/// id of 0 gives 0, and every caller treats 0 as "not found".
		/// </summary>
		private int GetAttribute(string variableName, short attr)
        {
			int attrId = 0;
			
			IDeviceDriver dev = this.DeviceDriver;
			if(dev != null)
			{
				short id = dev.GetTLOId(variableName);
				if (id != 0)
				{
					attrId = dev.GetTLOAttributeId(id, attr);
				}
			}
			return attrId;
        }

        /// <summary>
        /// Starts observing with the given callback and returns the first value; when the attribute
        /// does not resolve, iAttrId is 0 and null is returned.
        /// </summary>
        private IAttributeValueBase StartAttributeObserving(string strVarName, tObserverCallBack Callback,
            eOnOfflineIdx onoffline, short attrType, out int iAttrId)
        {
            tAttributeFlags AttrFlags;
            tParamFlags _paramFlags;
            IAttributeValueBase pAttrValue = null;
            iAttrId = GetAttribute(strVarName, attrType);

            if (iAttrId != 0)
            {
                pAttrValue = DeviceDriver.StartObserve(iAttrId, onoffline, Callback, out AttrFlags, out _paramFlags);
            }
			return pAttrValue;
        }

        private void StartFunctionIdObservingLabel(enumTLO en)
        {
            // Two labels that fail to resolve both give attribute id 0, and a second Config gives
            // the same ids again: the key is set, not added.
            _htFunctionIdLabelIds[StartObservingLabel(en)] = null;
        }

        /// <summary>
        /// Observes a label offline and caches its text only when the value is a string id. The
        /// attribute id is returned even when nothing is cached, which is why function labels can
        /// be registered without text.
        /// </summary>
        private int StartObservingLabel(enumTLO en)
        {
            int attrId;
            IAttributeValueBase value = StartAttributeObserving(en.ToString(), new tObserverCallBack(OnLabelUpdate), eOnOfflineIdx.Offline, (short)Functions.eAttrVariable.Label, out attrId);
            if(value != null && value is IAttrValueStringId)
            {
                _htLabels[attrId] = ((IAttrValueStringId)value).GetValueString();
                _htAttrIds[en] = attrId;
            }
            return attrId;
        }

        /// <summary>
        /// Resolves an enum through _htAttrIds to its attribute id and then through _htLabels to
        /// the text; either lookup missing gives an empty string.
        /// </summary>
        private string GetLabel(enumTLO en)
        {
            string label = string.Empty;
            if (_htAttrIds.ContainsKey(en))
            {
                int attrId = Convert.ToInt32(_htAttrIds[en]);
                if (_htLabels.ContainsKey(attrId))
                {
                    label = _htLabels[attrId].ToString();
                }
            }
            return label;
        }

        /// <summary>
        /// Looks up the label attribute again by name instead of using the cached id, and stops
        /// only when it resolves.
        /// </summary>
        private void StopObservingLabel(enumTLO en)
        {
            int _iAttrId_Read = GetAttribute(en.ToString(), (int)Functions.eAttrVariable.Label);

            if (_iAttrId_Read != 0)
            {
                DeviceDriver.StopObserve(_iAttrId_Read, eOnOfflineIdx.Offline, new tObserverCallBack(OnLabelUpdate));
            }
        }

        /// <summary>
        /// Starts observing a Value attribute and returns its current string, or an empty string
        /// when it is missing or not a string; callers store this as the baseline.
        /// </summary>
        internal string StartObservingStringValue(string strVarName, tObserverCallBack Callback, eOnOfflineIdx onoffline)
        {
            string strValue = string.Empty;
            int iAttrIdRead;

            IAttributeValueBase pAttrValueTrigger = StartAttributeObserving(strVarName, Callback, onoffline, (short)Functions.eAttrVariable.Value, out iAttrIdRead); 
            
            if (pAttrValueTrigger != null && pAttrValueTrigger is IParamValueString)
            {
                IParamValueString pParam = (IParamValueString)pAttrValueTrigger;
                strValue = ((IAttrValueSingleValueBase)pParam).GetValueString();
            }
            return strValue;
        }

        /// <summary>
        /// Resolves the Value attribute the same way as GetAttribute, but through DeviceDriver
        /// directly, and stops observing only when both ids are non-zero.
        /// </summary>
        internal void StopObservingStringValue(string strVarName, tObserverCallBack Callback, eOnOfflineIdx onoffline)
        {
            short sTLOId = DeviceDriver.GetTLOId(strVarName);
            if (sTLOId != 0)
            {
                int iAttrId = DeviceDriver.GetTLOAttributeId(sTLOId, (short)Functions.eAttrVariable.Value);
                if (iAttrId != 0)
                {
                    DeviceDriver.StopObserve(iAttrId, onoffline, Callback);
                }
            }
        }

        /// <summary>
        /// The same attribute id is returned and also handed back through the out parameter.
        /// </summary>
        private int StartObservingValue(enumTLO en, out IAttributeValueBase initialValue, out int iAttrId)
        {
            initialValue = StartAttributeObserving(en.ToString(), new tObserverCallBack(OnValueUpdate), eOnOfflineIdx.Offline, (short)Functions.eAttrVariable.Value, out iAttrId);
            return iAttrId;
        }

        /// <summary>
        /// Skips id 0 and a null driver, so it can run during release before or after observing
        /// started.
        /// </summary>
        private void StopObservingValue(int iAttrId)
        {
            if (iAttrId != 0)
            {
                IDeviceDriver dev = DeviceDriver;
                if(dev != null)
                {
                    dev.StopObserve(iAttrId, eOnOfflineIdx.Offline, new tObserverCallBack(OnValueUpdate));
                }
            }
        }

        /// <summary>
        /// Executes a method in the online data set. True means only that the method attribute
        /// resolved and the execute call was made; its outcome reaches the callback.
        /// </summary>
        internal bool ExecuteMethod(string methodname, tMethodExecCallBack callback)
        {
            bool bRetValue = false;
            int iAttrIdRead;
            IDeviceDriver dev = DeviceDriver;
            if (dev != null)
            {
                short sTLOId = dev.GetTLOId(methodname);
                iAttrIdRead = 0;
                if (sTLOId != 0)
                {
                    iAttrIdRead = dev.GetTLOAttributeId(sTLOId, (short)Functions.eAttrMethod.attrtype_method_execution);
                }

                if (iAttrIdRead != 0)
                {
                    DeviceDriver.MethodMenuItemExecute(iAttrIdRead, eOnOfflineIdx.online, callback);
                    bRetValue = true;
                }
            }
            return bRetValue;
        }

		#endregion
		#region background calls
        /// <summary>
        /// Applies edits from the DTM address window. A notification equal to the stored value is
        /// ignored. Otherwise each Device element with a systemtag has its newAddress and newTag
        /// written into that child DTM's FDT parameters.
        /// </summary>
        private void OnDtmAddressDataUpdate(IAttributeValueBase pValue, tAttributeFlags enAttrflags,
            tParamFlags enParamflags, int Attr, eOnOfflineIdx enStatus)
        {
            if (pValue != null && pValue is IParamValueString)
            {
                string strUpdatedValue = ((IAttrValueSingleValueBase)(IParamValueString)pValue).GetValueString();

                if (strUpdatedValue != _strValueDtmAddressDataUpdate)
                {
                    XmlDocument xmlDocument = null;
                    XmlNodeList devices = null;

                    // The baseline is updated before parsing, so the same text is not processed
                    // again even if parsing throws.
                    _strValueDtmAddressDataUpdate = strUpdatedValue;

                    xmlDocument = new XmlDocument();
                    // No resolver is set, so no external resources are fetched while parsing.
                    // Malformed XML makes LoadXml throw out of the callback.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.LoadXml(strUpdatedValue);

                    devices = xmlDocument.SelectNodes("//" + _cstrELEMENT_DEVICE);

                    if (devices != null)
                    {
                        string strSystemTag = "";
                        string strParameters = "";
                        IDtm dtm = null;
                        IDtmParameter parameters = null;                        

                        foreach (XmlElement device in devices)
                        {
                            if (device.HasAttribute(_cstrATTR_SYSTEMTAG))
                            {
                                strSystemTag = device.Attributes[_cstrATTR_SYSTEMTAG].Value;

                                dtm = Topology.GetDtmForSystemTag(strSystemTag);
                                if (dtm != null)
                                {
                                    parameters = dtm as IDtmParameter;

                                    if (parameters != null)
                                    {
                                        strParameters = parameters.GetParameters("FDT");
                                        // An empty result means the child returned no parameters,
                                        // and the SetParameters call is then skipped.
                                        strParameters = SetParameterValues(strParameters, device);

                                        if (strParameters != String.Empty)
                                        {
                                            parameters.SetParameters("FDT", strParameters);
                                        }

                                    }
                                }

                                // Release runs for every device with a system tag, also when
                                // GetDtmForSystemTag returned null.
                                Topology.ReleaseDtmForSystemTag(strSystemTag);
                            }
                        }
                    }
                }
            }
        }//OnDtmAddressDataUpdate

        /// <summary>
        /// Returns the patched document, or an empty string for empty input. Example: a Device
        /// element with newAddress="5" sets slaveAddress and the __DDC__BUS_ADDRESS number to "5",
        /// and a newTag also updates the three tag locations.
        /// </summary>
        private string SetParameterValues(string parametersDoc, XmlElement parameters)
        {
            string retVal = String.Empty;
            if (parametersDoc != null && parametersDoc != String.Empty)
            {
                XmlSeeker parserParameters = new XmlSeeker(parametersDoc);
                if (parameters.HasAttribute(_cstrATTR_NEWADDRESS))
                {
                    string newSlaveAddr = parameters.Attributes[_cstrATTR_NEWADDRESS].Value;
                    SetXmlAttribute(parserParameters, _SlaveAddressPath, _SlaveAddressAttribute, newSlaveAddr);
                    SetXmlAttribute(parserParameters, _DdcBusAddressPath, _DdcBusAddressAttribute, newSlaveAddr);
                }

                if (parameters.HasAttribute(_cstrATTR_NEWTAG))
                {
                    SetLongTagInParameters(parserParameters, parameters.Attributes[_cstrATTR_NEWTAG].Value);
                }
                retVal = parserParameters.XmlDocument.InnerXml;
            }
            return retVal;
        }//SetParameterValues

        /// <summary>
        /// Writes the tag to the DtmDevice tag, the __DDC__TAG string and the HART extension
        /// longTag; a null seeker or tag changes nothing.
        /// </summary>
        public void SetLongTagInParameters(XmlSeeker xmlSeeker, string longTag)
        {
            if (xmlSeeker != null && longTag != null)
            {
                SetXmlAttribute(xmlSeeker, _FdtHartDtmDevicePath, _DtmDeviceTagAttribute, longTag);
                SetXmlAttribute(xmlSeeker, _DdcTagPath, _DdcTagAttribute, longTag);
                SetXmlAttribute(xmlSeeker, _HartExtensionLongTagPath, _HartExtensionLongTagAttribute, longTag);
            }
        }

        /// <summary>
        /// Replaces the attribute only when the node exists and already carries the attribute; it
        /// never creates either one.
        /// </summary>
        private void SetXmlAttribute(XmlSeeker xmlSeeker, string xmlPath, string xmlAttribute, string value)
        {
            XmlElement xmlElement = xmlSeeker.SelectSingleNode(xmlPath) as XmlElement;
            if (xmlElement != null && xmlElement.HasAttribute(xmlAttribute))
            {
                xmlElement.Attributes[xmlAttribute].Value = value;
            }
        }

        /// <summary>
        /// Only labels already in the cache are updated. If the label belongs to a function name, a
        /// recalculation job is queued instead of rebuilding the list inside the callback.
        /// </summary>
        private void OnLabelUpdate(IAttributeValueBase pValue, tAttributeFlags enAttrflags,
            tParamFlags enParamflags, int Attr, eOnOfflineIdx enStatus)
        {
            if (_htLabels.ContainsKey(Attr) && pValue is IAttrValueStringId)
            {
                _htLabels[Attr] = ((IAttrValueStringId)pValue).GetValueString();
                if(_htFunctionIdLabelIds.ContainsKey(Attr))
                {
                    JobManager.QueueJob(new JobRecalculateFunctions(_delJobExecuter));
                }
            }
        }

        /// <summary>
        /// Only the topology trigger is handled. Example: the last value is 1, a notification with
        /// 2 queues one topology job, and a repeated 2 queues nothing.
        /// </summary>
        private void OnValueUpdate(IAttributeValueBase pValue, tAttributeFlags enAttrflags,
            tParamFlags enParamflags, int iAttr, eOnOfflineIdx enStatus)
        {
            if (iAttr == _iAttrId_var_trigger_dtm_topology_read)
            {
                //_i_var_trigger_dtm_topology_read is a enum with the trigger values for topology read
                int _i_var_trigger_dtm_topology_read = ((IAttrValueSignedInteger4)pValue).GetValue();
                if (_i_var_trigger_dtm_topology_read != _i_var_trigger_dtm_topology_read_last)
                {
                    _i_var_trigger_dtm_topology_read_last = _i_var_trigger_dtm_topology_read;
                    JobManager.QueueJob(new JobDtmTopology(_delJobExecuter, this));
                }
            }
        }

        /// <summary>
        /// Turns each instrument item from the device address window into a HART transaction
        /// carrying its new long tag. A notification equal to the stored value is ignored.
        /// </summary>
        private void OnDeviceAddressDataUpdate(IAttributeValueBase pValue, tAttributeFlags enAttrflags,
            tParamFlags enParamflags, int Attr, eOnOfflineIdx enStatus)
        {
            if (pValue != null && pValue is IParamValueString)
            {
                string strUpdatedValue = ((IAttrValueSingleValueBase)(IParamValueString)pValue).GetValueString();

                if (strUpdatedValue != _strValueDeviceAddressDataUpdate)
                {
                    _strValueDeviceAddressDataUpdate = strUpdatedValue;

                    // DTD processing is off and the resolver is null, so the deserializer reads
                    // only the given text.
                    XmlSerializer reader = new XmlSerializer(typeof(InstrumentItemList));
                    StringReader stringReader = new StringReader(strUpdatedValue);
                    XmlTextReader xmlReader = new XmlTextReader(stringReader);
                    xmlReader.DtdProcessing = DtdProcessing.Ignore;
                    xmlReader.XmlResolver = null;
                    InstrumentItemList instrumentItemList = (InstrumentItemList)reader.Deserialize(xmlReader);

                    if (instrumentItemList.InstrumentItems != null)
                    {
                        foreach (InstrumentItemType instrumentItem in instrumentItemList.InstrumentItems)
                        {
                            byte[] paramData = null;
                            // Layout of the 43 bytes: IOCard, Channel, two fixed bytes, the
                            // expanded device type code high then low byte, the lower 24 bits of
                            // DeviceId high to low, a fixed byte, the update-firmware id, then 32
                            // tag bytes. Example: code 0x1234 gives bytes 4 and 5 as 0x12 and
                            // 0x34; DeviceId 0x0A0B0C gives bytes 6 to 8 as 0x0A, 0x0B and 0x0C.
                            paramData = new byte[11 + 32];

                            paramData[0] = (byte)instrumentItem.IOCard;
                            paramData[1] = (byte)instrumentItem.Channel;
                            paramData[2] = (byte)(0x06);
                            paramData[3] = (byte)0x80;
                            paramData[4] = (byte)(0xFF & (instrumentItem.ExpandedDeviceTypeCode >> 8));
                            paramData[5] = (byte)(0xFF & (instrumentItem.ExpandedDeviceTypeCode));
                            paramData[6] = (byte)(0xFF & (instrumentItem.DeviceId >> 16));
                            paramData[7] = (byte)(0xFF & (instrumentItem.DeviceId >> 8));
                            paramData[8] = (byte)(0xFF & (instrumentItem.DeviceId));
                            paramData[9] = (byte)22;
                            paramData[10] = _ciFunctionIdUpdateFirmware;
                            // PadRight leaves a tag longer than 32 characters as it is, and only
                            // the first 32 bytes are copied.
                            byte[] byteLongTag = Encoding.GetEncoding(_csTextEncoding).GetBytes(instrumentItem.LongTag.PadRight(32, _ccPadChar));
                            for (int i = 0; i < 32; i++)
                            {
                                paramData[11 + i] = byteLongTag[i];
                            }
                            // Sending stops at the first transaction that cannot be added. The
                            // remaining items are not sent, and because the baseline already holds
                            // the new value, the same text will not trigger them again.
                            if(!((DDFDTFrameWorkComm)CommModule).HARTAddTransaction(0x4D, paramData, this))
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }//OnDeviceAddressDataUpdate

        /// <summary>
        /// Keeps _htOpenFunctions in step with opened and closed windows and recalculates functions
        /// only when the set changes. Opening or closing the two address windows also starts or
        /// stops their observers.
        /// </summary>
        private void OnActiveXChanged(bool bOpened, int functionId, string instanceId, int nInstances)
        {
            if (bOpened)
            {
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
            // Only the two address functions need observers; every other function id needs nothing
            // beyond the status update above.
            switch (functionId)
            {
                case _ciFunctionIdSetDTMAddress:
                    if (bOpened)
                    {
                        StartChildDtmSetAddress();
                    }
                    else
                    {
                        StopChildDtmSetAddress();
                    }
                    break;   
                case _ciFunctionIdSetDeviceAddress:
                    if (bOpened)
                    {
                        StartChildDeviceSetAddress();
                    }
                    else
                    {
                        StopChildDeviceSetAddress();
                    }
                    break;
                default:
                    break;
            }
        }//OnActiveXChanged

        //FDT Functions using CWFDTJobManager
        private bool ExecuteJob(clsAsyncJob uAsyncJob, bool bSynchronous)
        {
            // Dispatches on the exact job type, so any other type, including a subclass, returns
            // false. Topology and recalculation jobs always report true.
            bool bRet = false;
            if (uAsyncJob.GetType() == typeof(JobOnlineDocumentation))
            {
                bRet = (uAsyncJob as JobOnlineDocumentation).ExecuteStep();
            }
            else if (uAsyncJob.GetType() == typeof(JobDtmTopology))
            {
                (uAsyncJob as JobDtmTopology).GetDtmTopology();
                bRet = true;
            }
            else if (uAsyncJob.GetType() == typeof(JobRecalculateFunctions))
            {
                RecalculateFunctions(true);
                bRet = true;
            }
            return bRet;
        }

        /// <summary>
        /// Block state changes from the transactions this instance queues are not handled.
        /// </summary>
        public void OnTransactionBlockStateChange(TransactionBlock TBlock, TBLOCK_STATE blockState)
        {

        }

        /// <summary>
        /// Responses to the transactions queued in OnDeviceAddressDataUpdate arrive here and are
        /// not processed further.
        /// </summary>
        public void OnTransactionResponse(BaseTransactionInfo TInfo)
        {

        }
        /// <summary>
        /// Attached only while an online documentation job runs; a failed connect cancels the
        /// driver's upload so the job can end.
        /// </summary>
        private void OnHandleConnectResponseInGetDocumentation(bool bConnect)
        {
            if (!bConnect)
            {
                DeviceDriver.CancelUpDownload();
            }
        }
		
		#endregion
    
        #region CHARTExtension and CHARTOnlineExtension functions

        /// <summary>
        /// Returns the device identification XML for the requested protocol. WirelessHART is
        /// answered with the HART_IP name, UDP with the UDP name, OPCDA30 keeps its id with the
        /// RS485 name, and any other id is replaced by the host category. Example: the UDP id gives
        /// the extended schema with busCategory set to the UDP id and busProtocol "HART UDP".
        /// </summary>
        protected override string HandleIDtmInformation2_GetDeviceIdentificationInformation(string request, string protocolId)
        {
            // Default name, which stays in place for the OPCDA30 branch and for ids that are
            // mapped to the host category.
            string protocolName = _HartRs485ProtocolName;

            //  Enable additional protocols HART_IP and HART UDP

            if (protocolId.ToUpper() == BaseFunctions.GetCategoryGUID(BUSCATEGORIES.WirelessHART))
            {
                protocolName = _HartIpProtocolName;
            }
            else if (protocolId.ToUpper() == _HartUdpProtocolId)
            {
                protocolName = _HartUdpProtocolName;
            }
            else if (protocolId.ToUpper() == BaseFunctions.GetCategoryGUID(BUSCATEGORIES.OPCDA30))
            {
            }
            else
            {
                protocolId = BaseFunctions.GetCategoryGUID(BUSCATEGORIES.Host);
            }

            string retVal = null;

            // Only the host category uses the basic identification schema; every other accepted id
            // uses the extended schema.
            if (protocolId == BaseFunctions.GetCategoryGUID(BUSCATEGORIES.Host))
            {
                // The host variant gives a fixed hardware revision and an empty
                // DeviceCommandRevisionLevel.
                retVal = @"<?xml version=""1.0"" encoding=""UTF-8""?><FDT xmlns=""x-schema:FDTHARTDeviceTypeIdentSchema.xml""     xmlns:hartident=""x-schema:FDTHARTIdentSchema.xml""     xmlns:ident=""x-schema:DTMIdentSchema.xml""     xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"" >   <DeviceIdentifications busCategory=""" + protocolId +
                    @""" >     <DeviceIdentification hartident:idDTMSupportLevel=""specificSupport"" >       <IdBusProtocol hartident:busProtocol=""" + protocolName +
                    @""" />        <IdBusProtocolVersion hartident:universalCommandRevisionLevel=""7"" />       <IdManufacturer hartident:manufacturerIdentificationCode=""93""/>       <IdTypeID>         <hartident:RegExpr match=""(224|24020)"" />       </IdTypeID>       <IdSoftwareRevision>         <hartident:RegExpr match="".*"" />       </IdSoftwareRevision>       <IdHardwareRevision hartident:hardwareRevision=""1""/>       <DeviceCommandRevisionLevel/>       <DeviceFlag/>     </DeviceIdentification>  </DeviceIdentifications></FDT>";
            }
            else
            {
                // The extended variant matches any hardware revision and declares a command
                // revision level attribute, with IdTypeID placed last.
                retVal = @"<?xml version=""1.0"" encoding=""UTF-8""?><FDT xmlns=""x-schema:FDTHART_ExtendedDeviceTypeIdentSchema.xml""     xmlns:hartident=""x-schema:FDTHART_ExtendedIdentSchema.xml"">   <DeviceIdentifications busCategory=""" + protocolId +
                    @""" >     <DeviceIdentification hartident:idDTMSupportLevel=""specificSupport"" >       <IdBusProtocol hartident:busProtocol=""" + protocolName +
                    @""" />        <IdBusProtocolVersion hartident:universalCommandRevisionLevel=""7"" />       <IdManufacturer hartident:manufacturerIdentificationCode=""93""/>       <IdSoftwareRevision>         <hartident:RegExpr match="".*"" />       </IdSoftwareRevision>       <IdHardwareRevision>         <hartident:RegExpr match="".*"" />       </IdHardwareRevision>       <DeviceCommandRevisionLevel hartident:deviceCommandRevisionLevel=""1"" />       <DeviceFlag/>       <IdTypeID>         <hartident:RegExpr match=""(224|24020)"" />       </IdTypeID>     </DeviceIdentification>  </DeviceIdentifications></FDT>";
            }



            return retVal;
        }//HandleIDtmInformation2_GetDeviceIdentificationInformation

        #endregion
    }//class
}//namespace
