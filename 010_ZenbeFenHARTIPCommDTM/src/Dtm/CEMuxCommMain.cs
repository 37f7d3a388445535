using System.Configuration.Install;
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml;
using Microsoft.Win32;
using CWGenericBase;
using CWBaseDefinitions;
using Jigfdt.Fdt100;
using SDKTYPELIBLib;
using CWStdComDTM;
using XPComponent.CustomSDK1Manager;

namespace ZenbeFen.HARTIPCommDTM.Dtm
{
    /// <summary>
    /// The GUID here must stay identical to the literal passed to RegisterAll and UnregisterAll in
    /// RegisterClass and UnregisterClass. Otherwise registration writes entries for a different
    /// class than the one COM creates.
    /// </summary>
    [Guid("93E7FC2C-BA07-46C4-9D5B-F40392F60963")]
    [ProgId("PFFDTCOMM.HARTIPCommDTM")]
    [ComVisible(true)]
    public class CEMuxCommMain : CStdDriverMain, IDtm2
    {
        public const string _HartBasicProtocolId = "036D1498-387B-11D4-86E1-00E0987270B9";
        public const string _HartWirelessProtocolId = "74D29D22-F752-40EF-A747-ACA72C791155";
        public const string _HartRs485ProtocolId = "58001A08-C178-4A59-A76B-9EF9111CB83D";
        public const string _HartIpProtocolId = "D122D172-F0C7-4B03-965B-512CD4C0871E";
        public const string _HartFskProtocolId = "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D";
        public const string _HartInfraredProtocolId = "EF708CB7-A2A1-42AF-890C-15CEB680CC12";
        public const string _HartUdpProtocolId = "E21FF11F-B68C-4C91-9E77-E5EED29735C6";

        public const string _HartUdpProtocolName = "HART UDP";
        public const string _HartIpProtocolName = "HART IP";

        public const string _cstrDefaultLanguageId = "en";

        private const int _ciStandardFunctionIdConfiguration = 31;

        private const int _ciUserFunctionIdSetAddress = 33;
        private const int _ciUserFunctionIdDeviceSetAddress = 34;
        private const int _ciUserFunctionIdLog = 41;
        private const int _ciUserFunctionIdAbout = 42;

        private const string _cstrPipeSeparator = "|";
        private const string _cstrLicenceDeviceGroup = "2";
        private const string _cstrLicenceName = "HART IP Communication V2 DTM License";
        private const string _cstrLicenceDeviceCounter = "Devices=1&";
        private const string _cstrPactwareRegKey = @"SOFTWARE\PACTware Edition 2";
        private const string _cstrPactwareTriggerKeyValue = "REGISTRYCHANGED";

        private const string _cstrSDKManager = "SDKManager";
        public const string _cstrLabelScopeErrors = "ERRORS";
        private const string _cstrLabelLicenseExpired = "LicenseExpired";
        private const string _cstrLabelLicenseServerLost = "LicenseServerLost";
        private const string _cstrLabelInstantiationNotLicensed = "InstantiationNotLicensed";
        private const string _cstrLabelOnlineOperationsNotLicensed = "OnlineOperationsNotLicensed";
        private const string _cstrLabelSaveOperationNotLicensed = "SaveOperationNotLicensed";
        private const string _cstrLabelPrintOperationNotLicensed = "PrintOperationNotLicensed";
        private const string _cstrLabelSDKModuleNotLicensed = "SDKModuleNotLicensed";

        private const string _cstrConfigurationModule = "modStandardmodule_Configuration";

        private CEMuxCommComm _Comm = null;
        private CEMuxCommBO _BO = null;
        private DateTime _dtAssemblyTime = DateTime.Today;

        private License _uLicense = null;


        //constructor
        public CEMuxCommMain()
        {
            _Comm = new CEMuxCommComm();
            _BO = new CEMuxCommBO();

            //Init all components...
            if (!InitializeComponents(_Comm, _BO))
            {
                this.Events.OnErrorMessage("Environment could not be initialized!");
            }

            // With a direct connection, automatic connect and disconnect are switched off, so the
            // connection state is left to explicit requests.
            if (_Comm.Configuration.DirectConnect)
            {
                this.AutoConnectDisconnect = false;
            }

            //init GUI container
            //needs to be initialized before the license is checked in ActivateComponent
            this.Configuration.ContainerProgId = "CWGUICONTAINER.HARTIPCommGUIContainer";
            this.Configuration.ContainerGuid = "8389F49F-1166-4B2C-81A8-93F6C338B2E1";


            // get last assembly build time
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            if (myAssembly != null)
            {
                // If the assembly cannot be found, the build time stays at today's date, which is
                // the initial value.
                _dtAssemblyTime = File.GetLastWriteTime(myAssembly.Location);
            }

            // add other components
            Components.AddComponent(_cstrSDKManager, new XPCustomManager());


        }

        //destructor
        ~CEMuxCommMain()
        {
            // The finalizer passes false, so it never touches other managed objects.
            Release(false);
        }


        //override of initialize
        /*==================================================================================*/
        protected override bool InitializeComponents(CWGenericBase.CWBaseComm CommModule, CWGenericBase.CWBaseBusinessObject BOModule)
        {
            // The licence object is only created when a developer key exists. Every licence call
            // elsewhere is guarded by the same check.
            if (CLocalDefinitions.CLICENCEDEVELOPEKEY != "")
            {
                _uLicense = new License();
                License = _uLicense;
            }
            return base.InitializeComponents(CommModule, BOModule);
        }

        protected override bool ReleaseComponents()
        {
            // The licence is released before the base class releases its components.
            Release(true);
            return base.ReleaseComponents();
        }

        private bool Release(bool bCalledFromDispose)
        {
            bool bRes = false;
            try
            {
                if (null != _uLicense)
                {
                    // When called from the finalizer, the licence object is not disposed, because
                    // another finalizer may already have collected it. The reference is only
                    // dropped. Dispose is called only on the ReleaseComponents path.
                    if (bCalledFromDispose)
                    {
                        _uLicense.Dispose();
                    }
                    _uLicense = null;
                }
                bRes = true;
            }
            catch
            {
                bRes = false;
            }
            return bRes;
        }

        [ComRegisterFunction]
        public static void RegisterClass(string strKey)
        {
            CWBaseDTM.RegisterAll(strKey, "93E7FC2C-BA07-46C4-9D5B-F40392F60963");
            SetPactwareUpdateCatalogTrigger();
        }

        [ComUnregisterFunction]
        public static void UnregisterClass(string strKey)
        {
            CWBaseDTM.UnregisterAll(strKey, "93E7FC2C-BA07-46C4-9D5B-F40392F60963");
            SetPactwareUpdateCatalogTrigger();
        }

        private static void SetPactwareUpdateCatalogTrigger()
        {
            // Opening the key for writing needs administrative rights, which COM registration
            // normally has. A missing key means no PACTware installation is present, so the call
            // silently does nothing.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(_cstrPactwareRegKey, true);
            if (null != key)
            {
                // Setting this value tells the frame that its device catalogue is out of date and
                // must be rebuilt. That is why it is set after both registration and
                // unregistration.
                key.SetValue(_cstrPactwareTriggerKeyValue, 1);
                key.Close();
            }
        }

        protected override bool CheckLicense(string strDtmDeviceName)
        {
            bool bRes = false;
            int nDemoMode = 0;

            if (CLocalDefinitions.CLICENCEDEVELOPEKEY != "")
            {
                try
                {
                    // The attach string is the developer key and the device group joined by a
                    // pipe, for example "<key>|2". It is passed to AttachClient together with the
                    // device counter and the licence name.
                    string strAttach = CLocalDefinitions.CLICENCEDEVELOPEKEY + _cstrPipeSeparator + _cstrLicenceDeviceGroup;
                    CWGenericBase.License.enumLicenseStatus status = _uLicense.AttachClient(strAttach, _cstrLicenceDeviceCounter, _cstrLicenceName);
                    bRes = status == CWGenericBase.License.enumLicenseStatus.STATUS_LICENSED;
                }
                catch (Exception e)
                {
                    bRes = false;
                    Tracer.Exception(TRACE_MODULE.TM_MODULE_DTM, e);
                }

                // nDemoMode takes three values: 0 means unlicensed, 1 means running under the
                // default (demo) licence, and 2 means fully licensed. The same value is stored in
                // DEVICELICENSESTATE below.
                if (bRes)
                {
                    if (License.DefaultLicense)
                    {
                        nDemoMode = 1;
                    }
                    else
                    {
                        nDemoMode = 2;
                    }
                }
                else
                {
                    nDemoMode = 0;
                }
            }
            else
            {
                // An empty developer key turns licensing off completely, so the DTM counts as
                // fully licensed (mode 2) without contacting any licence server.
                bRes = true;
                nDemoMode = 2;
            }

            // The licence state is written before the flags are set, so DEVICELICENSESTATE always
            // holds the latest result, even when no flag is set.
            this.BOModule.GetObject(DATASET.CWT_STANDARD, (int)eLicenseData.DEVICELICENSESTATE).Value = nDemoMode;

            switch (nDemoMode)
            {
                case 0:
                    {
                        // Only the flag for the current mode is set to valid here, and nothing in
                        // this method clears it. A later full licence leaves DEVICEDEMOMODE or
                        // DEVICEUNLICENSED as it was.
                        BOModule.GetObject(DATASET.CWT_STANDARD, (int)eLicenseData.DEVICEUNLICENSED).Validity = true;
                        break;
                    }
                case 1:
                    {
                        BOModule.GetObject(DATASET.CWT_STANDARD, (int)eLicenseData.DEVICEDEMOMODE).Validity = true;
                        break;
                    }
                case 2:
                    {
                        break;
                    }
                default:
                    {
                        break;
                    }
            }

            return bRes;
        }

        protected override void UncheckLicense()
        {
            if (CLocalDefinitions.CLICENCEDEVELOPEKEY != "")
            {
                try
                {
                    _uLicense.DetachClient();
                }
                catch
                {
                }
            }
        }

        protected override void OperationNotLicensed(LICENSE_OPERATION enLicenseOperation)
        {
            switch (enLicenseOperation)
            {
                case LICENSE_OPERATION.INSTANTIATION:
                    {
                        // The device DTM cannot be instantiated to create the device-specific online parameter setting.
                        Events.OnErrorMessage(string.Format(Resource.GetResourceLabel(_cstrLabelScopeErrors, _cstrLabelInstantiationNotLicensed), DtmDeviceName));
                        break;
                    }
                case LICENSE_OPERATION.ONLINE:
                    {
                        // The device DTM has no license for online operation. Only offline operations may be executed.
                        Events.OnErrorMessage(Resource.GetResourceLabel(_cstrLabelScopeErrors, _cstrLabelOnlineOperationsNotLicensed));
                        break;
                    }
                case LICENSE_OPERATION.PRINT:
                    {
                        // The device DTM has no license for printing reports. Documentation cannot be printed.
                        Events.OnErrorMessage(Resource.GetResourceLabel(_cstrLabelScopeErrors, _cstrLabelPrintOperationNotLicensed));
                        break;
                    }
                case LICENSE_OPERATION.SAVE:
                    {
                        // The device DTM has no license for saving the project. The project data may not be saved.
                        Events.OnErrorMessage(Resource.GetResourceLabel(_cstrLabelScopeErrors, _cstrLabelSaveOperationNotLicensed));
                        break;
                    }
                case LICENSE_OPERATION.MODULE:
                    {
                        // A SDK-Interface or functionality of the SDK-Manager has not been licensed.
                        Events.OnErrorMessage(Resource.GetResourceLabel(_cstrLabelScopeErrors, _cstrLabelSDKModuleNotLicensed));                      
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }

        public override void Handle_OnLicenseServerLost()
        {
            Events.OnErrorMessage(Resource.GetResourceLabel(_cstrLabelScopeErrors, _cstrLabelLicenseServerLost));            
            // The DTM is only disconnected when it is online. Functions are recalculated in every
            // case, so licence-dependent entries are re-evaluated.
            if (CurrentState == FDT_STATE.ONLINE)
            {
                CommModule.DisconnectRequest();
            }
            RecalculateFunctions(true);
        }

        public override void Handle_OnLicenseStateChanged(bool bOldState, bool bNewState)
        {
            // Repeated notifications with an unchanged state are ignored. The expiry message and
            // the disconnect only happen when the licence goes from valid to invalid.
            if (bOldState != bNewState)
            {
                if (!bNewState)
                {
                    Events.OnErrorMessage(Resource.GetResourceLabel(_cstrLabelScopeErrors, _cstrLabelLicenseExpired));
                    if (CurrentState == FDT_STATE.ONLINE)
                    {
                        CommModule.DisconnectRequest();
                    }   
                }
                RecalculateFunctions(true);
            }
        }



        //initialize of channels
        /*==================================================================================*/
        protected override bool InitializeChannels(string deviceName)
        {
            // init channel
            string[] CommunicationProtocolIDs;
            // The single channel accepts only HART IP and HART UDP, which match the bus categories
            // registered in CalculateParameters.
            string[] ProtocolIDs = new string[] { _HartIpProtocolId, _HartUdpProtocolId };
            CommunicationProtocolIDs = ProtocolIDs;

            AddChannel(new CEMuxCommChannel("HARTCH", this, _Comm, _BO, CommunicationProtocolIDs));


            return true;
        }

        protected override bool CalculateParameters(ref ParameterInfo ParamInfo)
        {
            ParamInfo.Initialize(DtmDeviceName,
                                "EXAMPLE AUTOMATION GmbH",
                                DTMACCESS.DTM_ACCESS_PLUGIN,
                                AssemblyVersion != null ? AssemblyVersion.ToString() : string.Empty, _dtAssemblyTime);

            ParamInfo.Description = "HART IP Communication V2";

            // add supported Language ids		
            ParamInfo.AddLanguage((LANGUAGE_ID)1033);	// English
            ParamInfo.AddLanguage((LANGUAGE_ID)1031);	// German


            // register bus category of slave address
            ParamInfo.AddBusCategory(_HartIpProtocolId, _HartIpProtocolName, COMMTYPE.COMM_SLAVE);
            ParamInfo.AddBusCategory(_HartUdpProtocolId, _HartUdpProtocolName, COMMTYPE.COMM_SLAVE);


            return true;
        }
        protected override bool CalculateFunctions(ref FunctionInfo FuncInfo)
        {
            bool isLicensed = false;
            // Log is disabled whenever DEVICEDEMOMODE is valid. That flag is only set by
            // CheckLicense in mode 1, so the result depends on CheckLicense having run first.
            bool isDemoVersion = BOModule.GetObject(DATASET.CWT_STANDARD, (int)eLicenseData.DEVICEDEMOMODE).Validity;
            if (CLocalDefinitions.CLICENCEDEVELOPEKEY != "")
            {
                // Set DTM addresses follows the live licence state rather than the stored mode, so
                // RecalculateFunctions after a licence change enables or disables it.
                isLicensed = _uLicense != null && _uLicense.IsLicensed;
            }
            else
            {
                isLicensed = true;
            }
            FuncInfo.AddStandardFunction(APPLIDS.FDT_APPLIDS_DEVICE, "",
                                        "", _ciStandardFunctionIdConfiguration,
                                        STATUS.ENABLED, "PFFDTCOMM.HARTIPCommDTM.ConfigurationControl",
                                        "",
                                        DATASET.CWT_STANDARD);

            FuncInfo.AddUserFunction("Set DTM addresses", "SetAddresses", "Help SetAddresses",
                            _ciUserFunctionIdSetAddress,
                            isLicensed ? STATUS.ENABLED : STATUS.FDT_STATUS_DISABLED,
                            FEATURE.FDT_FEATURE_BASIC, "PFFDTCOMM.HARTIPCommDTM.DtmAddressControl", "",
                            DATASET.CWT_STANDARD);


            FuncInfo.AddUserFunction("Log", "",
                                "",
                                _ciUserFunctionIdLog,
                                isDemoVersion ? STATUS.FDT_STATUS_DISABLED : STATUS.ENABLED,
                                FEATURE.FDT_FEATURE_BASIC, "PFHARTIPCommSDKModule.LogCtrl",
                                "",
                                DATASET.CWT_STANDARD);

            FuncInfo.AddUserFunction("About", "",
                                        "",
                                        _ciUserFunctionIdAbout,
                                        STATUS.ENABLED, FEATURE.FDT_FEATURE_ABOUT, "ZenbeFen.AboutBox.HARTIPCommAboutBox",
                                        "",
                                        DATASET.CWT_STANDARD);
            return true;
        }

        protected override void OnConfigured()
        {
            base.OnConfigured();

            // The handler is registered after base configuration, so that opening the address
            // dialog triggers the child list rebuild.
            this.ActiveX.AddDelegate(new DelegateActiveXChange(OnActiveXChanged));
        }

        protected override void Handle_LoadPersistentData(Hashtable dict)
        {
            base.Handle_LoadPersistentData(dict);
            
            CWGenericDataType objCommunicationLog = BOModule.GetObject(DATASET.CWT_STANDARD, (int)eConfigData.COMM_LOG);
            
            if (objCommunicationLog != null)
            {
                // old pfhasdtmcomm doesn't offer the CommunicationLog Member in the container so
                // it is always in NotInitialized state -> the comm log will be deleted from GUI  container
                // fix for little inconstitensy in FDT
                if (objCommunicationLog.Name == "CommunicationLog")
                    objCommunicationLog.Value = "";
            }
        }

        protected override bool HandleIDtm_PrivateDialogEnabled(bool enabled)
        {
            CWGenericDataType objShowPrivateDialog = BOModule.GetObject(DATASET.CWT_STANDARD, (int)eConfigData.SHOW_PRIVATE_DIALOG);

            if (null != objShowPrivateDialog)
            {
                // The private dialog flag becomes read-only while the frame disables private
                // dialogs.
                objShowPrivateDialog.Handling = enabled ? HANDLING.READ_WRITE : HANDLING.READ_ONLY;
            }

            return base.HandleIDtm_PrivateDialogEnabled(enabled);
        }

        protected override void HandleIDtmInformation_GetInformation(ref InformationInfo DtmInfo)
        {
            DtmInfo.Initialize("HART IP Communication V2",
                              "Example Automation",
                              DTMACCESS.DTM_ACCESS_PLUGIN,
                              AssemblyVersion != null ? AssemblyVersion.ToString() : string.Empty, _dtAssemblyTime);

            DtmInfo.AddSchemaPath(_HartIpProtocolId, Path.Combine(DtmDataPath, @"Schema\" + _HartIpProtocolId));

            DeviceTypeInfo DeviceInfo = new DeviceTypeInfo("HART IP Communication V2",
                                                            "EXAMPLE AUTOMATION GmbH",
                                                            string.Empty,
                                                            string.Empty,
                                                            string.Empty,
                                                            DTMACCESS.DTM_ACCESS_PLUGIN,
                                                            AssemblyVersion != null ? AssemblyVersion.ToString() : string.Empty, _dtAssemblyTime);

            DeviceInfo.AddLanguage((LANGUAGE_ID)1031);
            DeviceInfo.AddLanguage((LANGUAGE_ID)1033);

            DeviceInfo.AddBusCategory(_HartIpProtocolId, _HartIpProtocolName, COMMTYPE.COMM_SLAVE);
            DeviceInfo.AddBusCategory(_HartUdpProtocolId, _HartUdpProtocolName, COMMTYPE.COMM_SLAVE);
            // The icon is only set when an icon file name is defined. The name is resolved
            // relative to the DTM data path.
            if (CLocalDefinitions.CDEVICEICON != "")
            {
                DeviceInfo.SetIcon(Path.Combine(DtmDataPath, CLocalDefinitions.CDEVICEICON)); //add path
            }

            DtmInfo.AddDeviceType(DeviceInfo);
        }

        protected override bool HandleIDtmParameter_SetParameters(string strParameterPath, string strFdtXmlDocument)
        {
            bool bRes = false;
            // The tag is captured before the base call, because the base call may replace
            // Parameter.Tag. LONGTAG is only written when the set succeeded and the tag actually
            // changed.
            string oldTag = Parameter.Tag;
            bRes = base.HandleIDtmParameter_SetParameters(strParameterPath, strFdtXmlDocument);
            if (bRes && Parameter.Tag != oldTag)
            {
                BOModule.GetObject(DATASET.CWT_STANDARD, (int)eConfigData.LONGTAG).Value = Parameter.Tag;
            }
            return bRes;
        }

        protected override bool HandleIDtmParameter_GetParameters(string strParameterPath, ref string strParameters)
        {
            // LONGTAG is copied into Parameter.Tag first, so the exported parameters carry the tag
            // that was last stored in the business object.
            Parameter.Tag = (string)BOModule.GetObject(DATASET.CWT_STANDARD, (int)eConfigData.LONGTAG).Value;
            strParameters = Parameter.GetParameterInfo();
            return true;
        }

        protected override bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int iFunctionId,
                                                                              ref string ProgId)
        {
            bool bRet = base.HandleIDtmActiveXInformation_GetActiveXProgId(functionCall, iFunctionId, ref ProgId);

            // workaround for fix in GUI-Container... about-box can only be opened modal...
            if (bRet && iFunctionId == _ciUserFunctionIdAbout)
            {
                ProgId = "CWGC7SIMPLE.CWGC7SimpleCtrl.1"; 
            }

            return bRet;            
        }

        protected override bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int iFunctionId, ref string Guid)
        {
            bool bRet = base.HandleIDtmActiveXInformation_GetActiveXGuid(functionCall, iFunctionId, ref Guid);

            // workaround for fix in GUI-Container... about-box can only be opened modal...
            if (bRet && iFunctionId == _ciUserFunctionIdAbout)
            {
                Guid = "B932E95E-6DD2-40E5-954B-52334E79E75F";
            }

            return bRet;            
        }

        protected override bool HandleIDtmDocumentation_GetDocumentation(string strXMLFDTFunctionCall,
                                                                         int functionId,
                                                                         ref string strXMLFDTDocumentation)
        {
            bool bRes = false;
            string strModule = "";

            int iFunctionId = functionId;

            // Documentation is only produced for the configuration function. Every other function
            // id returns false and leaves strXMLFDTDocumentation untouched.
            if (iFunctionId == _ciStandardFunctionIdConfiguration)
            {
                strModule = _cstrConfigurationModule;
                bRes = true;
            }

            if (bRes)
            {
                strXMLFDTDocumentation = CreateDocumentation("HART IP Communication V2", strModule, DATASET.CWT_STANDARD);
            }
            return bRes;
        }

        private void OnActiveXChanged(bool bOpened, int functionId, string instanceId, int nInstances)
        {
            // The child list is rebuilt every time the address dialog opens, so the dialog sees
            // the current topology even if earlier add or remove updates were skipped.
            if (bOpened && functionId == _ciUserFunctionIdSetAddress)
            {
                // list of child dtms are stored in persistent DTM in member CreateChildDTMList
                CreateChildDTMList();
            }

        }

        /// <summary>
        /// This rebuilds the whole Devices document from the topology and replaces the stored
        /// SD_COMM_LOG value. Any entries that were there before are discarded.
        /// </summary>
        internal void CreateChildDTMList()

        {
            string[] children = null;
            XmlDeclaration xmldecl;
            XmlDocument doc = new XmlDocument();


            // add declaration
            xmldecl = doc.CreateXmlDeclaration("1.0", "", "");
            doc.AppendChild(xmldecl);

            // add root element
            XmlElement elements = doc.CreateElement("Devices");
            doc.AppendChild(elements);

            // get list of all child dtm systemtags of this master dtm
            Topology.GetChildNodes(SystemTag, Channel("HARTCH").ChannelPath, ref children);

            // write all tag infor in XML format to presistent member of dtm
            // which is exported to container
            foreach (string tag in children)
            {
                // GetDTMInfo always returns a Device element. A child that cannot be resolved
                // still adds an element, possibly without attributes.
                XmlElement element = GetDTMInfo(doc, tag);
                elements.AppendChild(element);               
            }
            // store the list in the persistent dtm member
            // which can be exported to container
            BOModule.WriteValue(DATASET.CWT_STANDARD, (int)VAR.AddressData, doc.InnerXml);
        }

        internal void AddChildDTMToList(string strSystemTag)
        {

            string strOldChildDtmList = BOModule.GetObject(DATASET.CWT_STANDARD, (int)VAR.AddressData).String;

            // An empty list means CreateChildDTMList has not run yet. In that case nothing is
            // added, and the next rebuild picks up the child.
            if (strOldChildDtmList != string.Empty)
            {
                XmlDocument doc = new XmlDocument();

                doc.LoadXml(strOldChildDtmList);

                XmlNode elements = doc.SelectSingleNode("//Devices");

                // No duplicate check is made. Adding a system tag that is already listed produces
                // a second Device element for it.
                elements.AppendChild(GetDTMInfo(doc, strSystemTag));

                BOModule.WriteValue(DATASET.CWT_STANDARD, (int)VAR.AddressData, doc.InnerXml);
            }
        }

        internal void RemoveChildDTMFromList(string strSystemTag)
        {
            string strOldChildDtmList = BOModule.GetObject(DATASET.CWT_STANDARD, (int)VAR.AddressData).String;

            // When the stored list is empty, nothing is written back.
            if (strOldChildDtmList != string.Empty)
            {
                XmlDocument doc = new XmlDocument();

                doc.LoadXml(strOldChildDtmList);

                XmlNode elements = doc.SelectSingleNode("//Devices");

                XmlNode node = null;
                foreach (XmlElement device in doc.SelectNodes("//Devices/Device"))
                {
                    // Only the first Device with a matching systemtag is removed. Further
                    // duplicates stay in the list.
                    if (device.GetAttribute("systemtag") == strSystemTag)
                    {
                        node = device;
                        break;
                    }
                }
                if (node != null)
                    elements.RemoveChild(node);

                // The list is written back even when no element matched, which leaves the content
                // unchanged.
                BOModule.WriteValue(DATASET.CWT_STANDARD, (int)VAR.AddressData, doc.InnerXml);
            }
        }



        private XmlElement GetDTMInfo(XmlDocument xmlDocument, string strSystemTag)
        {
            XmlElement element = xmlDocument.CreateElement("Device");

            // Every successful GetDtmForSystemTag is paired with ReleaseDtmForSystemTag below,
            // including when parameter parsing throws.
            IDtm dtmChild = Topology.GetDtmForSystemTag(strSystemTag);

            if (null != dtmChild)
            {
                IDtmParameter childParams = dtmChild as IDtmParameter;

                if (null != childParams)
                {
                    // Any failure while reading the child's parameters is swallowed. The element
                    // then keeps whichever attributes were set before the exception.
                    try
                    {
                        string strParameters = childParams.GetParameters("FDT");
                        XmlParameters doc = new XmlParameters(strParameters, Tracer, XMLSchemaPath, DtmDataPath);

                        element.SetAttribute("systemtag", strSystemTag);
                        element.SetAttribute("name", doc.DeviceType.VersionInformation.Name);
                        // The system tag, name and address are always set before the optional HART
                        // extension variables. The attributes udp_port, udp_address and tag are
                        // only present when the child exports them.
                        element.SetAttribute("address", doc.SlaveAddress);

                        XmlSeeker dtmVariables = new XmlSeeker(strParameters);

                        XmlElement dtmVariable = dtmVariables.SelectSingleNode(
                            "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']") as XmlElement;
                        if (dtmVariable != null)
                        {
                            XmlNodeList l = dtmVariable.GetElementsByTagName("DtmVariable", "x-schema:FDTDataTypesSchema.xml");
                            foreach (XmlElement elementVariable in l)
                            {
                                if (elementVariable.HasAttribute("name"))
                                {
                                    XmlNodeList collection = null;
                                    switch (elementVariable.Attributes["name"].Value)
                                    {
                                        case "port":
                                            {
                                                collection = elementVariable.GetElementsByTagName("NumberData",
                                                                                  "x-schema:FDTDataTypesSchema.xml");
                                                // Only the first NumberData entry is used. A port
                                                // variable without one leaves udp_port absent.
                                                if ((collection != null) && (collection.Count > 0))
                                                {
                                                    element.SetAttribute("udp_port",
                                                                         ((XmlElement)collection[0]).
                                                                             GetAttribute("number"));
                                                }
                                                break;
                                            }
                                        case "ipAddress":
                                            {
                                                collection = elementVariable.GetElementsByTagName("StringData",
                                                                                  "x-schema:FDTDataTypesSchema.xml");
                                                if ((collection != null) && (collection.Count > 0))
                                                {
                                                    element.SetAttribute("udp_address",
                                                                         ((XmlElement)collection[0]).
                                                                             GetAttribute("string"));
                                                }
                                                break;
                                            }
                                        case "longTag":
                                            {
                                                collection = elementVariable.GetElementsByTagName("StringData",
                                                                                  "x-schema:FDTDataTypesSchema.xml");
                                                if ((collection != null) && (collection.Count > 0))
                                                {
                                                    element.SetAttribute("tag",
                                                                         ((XmlElement)collection[0]).
                                                                             GetAttribute("string"));
                                                }
                                                break;
                                            }
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                Topology.ReleaseDtmForSystemTag(strSystemTag);
            }

            return element;
        }

        #region Explicit interface implementation

        bool IDtm2.Environment2(string strSystemTag, IFdtContainer pfdtContainer, string strGroupTag)
        {
            return Environment2(strSystemTag, pfdtContainer, strGroupTag);
        }
        bool IDtm2.SetSystemGuiLabel(string strGuiLabel)
        {
            return SetSystemGuiLabel(strGuiLabel);
        }

        #endregion
    }
}
