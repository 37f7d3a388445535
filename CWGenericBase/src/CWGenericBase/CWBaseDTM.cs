using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using CWBaseDefinitions;
using Jigfdt.Fdt100;
using Microsoft.Win32;
using ZenbeFen.Communication.Hart;
using ZenbeFen.JobManager;

namespace CWGenericBase
{
    /// <summary>Base of a DTM: takes the FDT calls of the frame and drives the DTM's handlers in the FDT order
    /// (construction: InitializeComponents; Environment2: InitializeChannels, InitializeDataSet,
    /// CalculateParameters, CheckLicense, OnConfigured; ReleaseDtm: ReleaseComponents).</summary>
    public abstract class CWBaseDTM : IDtm, IDtm2, IDtmInformation, IDtmInformation2, IDtmParameter, IDtmOnlineParameter, IDtmDocumentation, IDtmActiveXInformation, IDtmChannel
    {
        /// <summary>Ids of the licence variables of the business object.</summary>
        public enum eLicenseData
        {
            /// <summary>0 unlicensed, 1 default (demo) licence, 2 fully licensed.</summary>
            DEVICELICENSESTATE = 21,
            /// <summary>Valid when the DTM is unlicensed.</summary>
            DEVICEUNLICENSED = 22,
            /// <summary>Valid when the DTM runs under the default licence.</summary>
            DEVICEDEMOMODE = 23,
        }

        /// <summary>Ids of the configuration variables every DTM has.</summary>
        public enum eConfigData
        {
            SHOW_PRIVATE_DIALOG = 0,
            /// <summary>The communication log ("CommunicationLog").</summary>
            COMM_LOG = 1,
            /// <summary>The DTM's tag.</summary>
            LONGTAG = 12,
        }

        /// <summary>The DTM's FDT parameter document (DTMParameterSchema).</summary>
        public class ParameterInfo
        {
            private string _versionInformation = "";
            private readonly StringBuilder _languages = new StringBuilder();
            private readonly StringBuilder _busCategories = new StringBuilder();
            private readonly StringBuilder _channelReferences = new StringBuilder();

            public string Tag { get; set; }

            public string Description { get; set; }

            /// <summary>The bus information of the device (null: none).</summary>
            public CWHartBusInformation BusInformation { get; set; }

            public void Initialize(string name, string vendor, DTMACCESS access, string version, DateTime date)
            {
                _versionInformation = FdtXml.VersionInformation(name, vendor, access, version, date);
                _languages.Length = 0;
                _busCategories.Length = 0;
            }

            public void AddLanguage(LANGUAGE_ID language)
            {
                _languages.Append(FdtXml.Language(language));
            }

            public void AddBusCategory(string id, string name, COMMTYPE type)
            {
                _busCategories.Append(FdtXml.BusCategory(id, name, type));
            }

            public void AddBusCategory(BUSCATEGORIES category, COMMTYPE type)
            {
                AddBusCategory(BaseFunctions.GetCategoryGUID(category), category.ToString(), type);
            }

            /// <summary>Lists a channel of the device (its path) among the device's channel references.</summary>
            internal void AddChannelReference(string channelPath)
            {
                _channelReferences.Append("<fdt:ChannelReference" + FdtXml.Attr("idref", channelPath) + "/>");
            }

            public string GetParameterInfo()
            {
                return "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\"" + FdtXml.Header + "><fdt:DtmDeviceType>" + _versionInformation
                    + "<fdt:Languages>" + _languages + "</fdt:Languages><fdt:BusCategories>" + _busCategories
                    + "</fdt:BusCategories></fdt:DtmDeviceType><DtmDevice" + FdtXml.Attr("fdt:tag", Tag)
                    + FdtXml.Attr("description", Description) + ">" + (BusInformation == null ? "" : BusInformation.ToXml())
                    + (_channelReferences.Length == 0 ? "" : "<fdt:ChannelReferences>" + _channelReferences + "</fdt:ChannelReferences>")
                    + "</DtmDevice></FDT>";
            }
        }

        private const string FdtDtmCategory = "{036D1490-387B-11D4-86E1-00E0987270B9}";

        private readonly List<CWChannel> _channels = new List<CWChannel>();
        private FunctionInfo _functions;
        private string _deviceName;
        private License _license;

        protected CWBaseDTM()
        {
            Tracer = new CWTracer(GetType().Name);
            Events = new CWDtmEvents(this);
            Topology = new CWTopology(this);
            Components = new CWComponents(this);
            ActiveX = new CWActiveX();
            Delegates = new CWDelegates();
            Configuration = new CWDtmConfiguration();
            Resource = new CWResource();
            Parameter = new ParameterInfo();
            JobManager = new clsJobManager(true, -1, GetType(), GetType().Name);
            CurrentState = FDT_STATE.DISCONNECTED;
            IsLicensed = true;
        }

        #region properties
        public CWTracer Tracer { get; private set; }

        public CWBaseComm CommModule { get; private set; }

        public CWBaseBusinessObject BOModule { get; private set; }

        public CWDtmEvents Events { get; private set; }

        public CWTopology Topology { get; private set; }

        public CWComponents Components { get; private set; }

        public CWActiveX ActiveX { get; private set; }

        public CWDelegates Delegates { get; private set; }

        public CWDtmConfiguration Configuration { get; private set; }

        public CWResource Resource { get; private set; }

        public ParameterInfo Parameter { get; private set; }

        public FDT_STATE CurrentState { get; private set; }

        /// <summary>Runs the DTM's jobs one after the other on its own thread.</summary>
        public clsJobManager JobManager { get; private set; }

        /// <summary>The identity of the device the DTM is for (set by a DTM that knows it).</summary>
        public CWDeviceType ThisDeviceType { get; protected set; }

        /// <summary>The LCID of the user interface's language.</summary>
        public int LanguageId
        {
            get { return CultureInfo.CurrentUICulture.LCID; }
        }

        public IEnumerable<CWChannel> ChannelCollection
        {
            get { return _channels; }
        }

        /// <summary>The frame's container (also its IFdtTopology, IDtmEvents and IDtmScanEvents).</summary>
        public IFdtContainer FdtContainer { get; private set; }

        public string SystemTag { get; private set; }

        /// <summary>The label the frame shows for the DTM.</summary>
        public string SystemGuiLabel { get; private set; }

        /// <summary>The communication of the parent channel (IDtm.SetCommunication).</summary>
        public IFdtCommunication ParentCommunication { get; private set; }

        /// <summary>The name of the DTM's (first) device type.</summary>
        public string DtmDeviceName
        {
            get
            {
                if (_deviceName == null)
                {
                    InformationInfo info = new InformationInfo();
                    HandleIDtmInformation_GetInformation(ref info);
                    _deviceName = info.DeviceTypes.Count > 0 ? info.DeviceTypes[0].Name : GetType().Name;
                }
                return _deviceName;
            }
        }

        /// <summary>The folder of the DTM's data files: the folder its assembly was loaded from (not a shadow
        /// copy's).</summary>
        public string DtmDataPath
        {
            get { return Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath); }
        }

        public string XMLSchemaPath
        {
            get { return Path.Combine(DtmDataPath, "Schema"); }
        }

        public Version AssemblyVersion
        {
            get { return GetType().Assembly.GetName().Version; }
        }

        /// <summary>The licence client; its server notifications reach Handle_OnLicenseServerLost and
        /// Handle_OnLicenseStateChanged.</summary>
        public License License
        {
            get { return _license; }
            set
            {
                _license = value;
                if (_license != null)
                {
                    _license.LicenseServerLost += Handle_OnLicenseServerLost;
                    _license.LicenseStateChanged += Handle_OnLicenseStateChanged;
                }
            }
        }

        /// <summary>The answer of the last CheckLicense.</summary>
        public bool IsLicensed { get; private set; }
        #endregion

        #region methods
        /// <summary>Adds the device type to the DTM information.</summary>
        public void AddDeviceTypeAssemblies(ref InformationInfo info, DeviceTypeInfo deviceType)
        {
            info.AddDeviceType(deviceType);
        }

        public void AddChannel(CWChannel channel)
        {
            _channels.Add(channel);
            Parameter.AddChannelReference(channel.ChannelPath);
        }

        /// <summary>The channel with the path, or null.</summary>
        public CWChannel Channel(string channelPath)
        {
            return _channels.Find(c => c.ChannelPath == channelPath);
        }

        /// <summary>Recalculates the function list; with notify the frame is told it changed.</summary>
        public void RecalculateFunctions(bool notify)
        {
            FunctionInfo functions = new FunctionInfo();
            CalculateFunctions(ref functions);
            _functions = functions;
            if (notify)
            {
                Events.OnFunctionChanged();
            }
        }

        /// <summary>With changed, tells the frame that the DTM's parameters changed (it saves the DTM).</summary>
        public void OnParameterChanged(bool changed)
        {
            if (changed)
            {
                Events.OnParameterChanged();
            }
        }

        /// <summary>The FDT documentation of the DTM: what the business object's BrowseModule walks of the module
        /// in the data set, as one DocumentVariables (fdt:name: the DTM's name) holding one DocumentVariables per menu
        /// (fdt:name: its label, nested as the menus are) with one DocumentVariable per variable (fdt:name: its label,
        /// fdt:display: its value and unit).</summary>
        public string CreateDocumentation(string dtmName, string module, DATASET dataSet)
        {
            DocumentationWriter writer = new DocumentationWriter(dtmName);
            BOModule.BrowseModule(module, dataSet, writer);
            return writer.Xml;
        }

        /// <summary>Writes the FDT documentation of what a BrowseModule walk tells it.</summary>
        private class DocumentationWriter : IBrowseModuleEvents
        {
            private readonly StringBuilder _xml = new StringBuilder("<FDT xmlns=\"x-schema:DTMDocumentationSchema.xml\"" + FdtXml.Header + ">");

            public DocumentationWriter(string dtmName)
            {
                EnterMenu(null, dtmName, -1);
            }

            public string Xml
            {
                get { return _xml.ToString() + "</DocumentVariables></FDT>"; }
            }

            public void EnterMenu(string menuId, string menuName, int level)
            {
                _xml.Append("<DocumentVariables").Append(FdtXml.Attr("fdt:name", menuName)).Append(">");
            }

            public void ExitMenu(string menuId, string menuName, int level)
            {
                _xml.Append("</DocumentVariables>");
            }

            /// <summary>The value with the unit in brackets where there is one.</summary>
            public void FoundVariable(string varId, string varLabel, string varDescription, string value, string unit)
            {
                string display = string.IsNullOrEmpty(unit) ? value : value + " [" + unit + "]";
                _xml.Append("<DocumentVariable").Append(FdtXml.Attr("fdt:name", varLabel)).Append(FdtXml.Attr("fdt:display", display)).Append("/>");
            }

            public void BeginBrowsing() { }

            public void FoundRootMenus(string[] rootMenus) { }

            public void FoundMethod(string methodId, string methodLabel, string methodDescription) { }

            public void EndBrowsing() { }
        }

        /// <summary>IDtm2.Environment2: the DTM learns its place in the frame and configures itself; false when
        /// the licence check refuses the instance.</summary>
        public bool Environment2(string systemTag, IFdtContainer container, string systemGuiLabel)
        {
            SystemTag = systemTag;
            FdtContainer = container;
            SystemGuiLabel = systemGuiLabel;
            InitializeChannels(DtmDeviceName);
            BOModule.InitializeDataSet(DtmDeviceName);
            ParameterInfo parameter = Parameter;
            CalculateParameters(ref parameter);
            if (Parameter.Tag == null)
            {
                Parameter.Tag = BOModule.GetObject(DATASET.CWT_STANDARD, (int)eConfigData.LONGTAG).String;
            }
            if (!Licensed(LICENSE_OPERATION.INSTANTIATION))
            {
                return false;
            }
            OnConfigured();
            return true;
        }

        public bool SetSystemGuiLabel(string systemGuiLabel)
        {
            SystemGuiLabel = systemGuiLabel;
            return true;
        }

        /// <summary>IDtmInformation2: the identification of the devices the DTM supports on the protocol.</summary>
        public string GetDeviceIdentificationInformation(string request, string protocolId)
        {
            return HandleIDtmInformation2_GetDeviceIdentificationInformation(request, protocolId);
        }

        /// <summary>Loads the DTM's saved data (name → value).</summary>
        public void LoadPersistentData(Hashtable values)
        {
            Handle_LoadPersistentData(values);
        }

        /// <summary>Saves the DTM's data; refused (false) when the licence check says no.</summary>
        public bool SavePersistentData(ResXResourceWriter writer)
        {
            if (!Licensed(LICENSE_OPERATION.SAVE))
            {
                return false;
            }
            BOModule.SavePersistentData(writer);
            return true;
        }

        /// <summary>FDT component-category registration of the DTM class (regasm).</summary>
        public static void RegisterAll(string key, string clsid)
        {
            Registry.ClassesRoot.CreateSubKey(@"CLSID\{" + clsid + @"}\Implemented Categories\" + FdtDtmCategory).Close();
        }

        public static void UnregisterAll(string key, string clsid)
        {
            Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{" + clsid + @"}\Implemented Categories\" + FdtDtmCategory, false);
        }

        internal void ChangeState(FDT_STATE state)
        {
            FDT_STATE old = CurrentState;
            CurrentState = state;
            Delegates.RaiseStateChanged(old, state);
        }

        /// <summary>Checks the licence before the operation (CheckLicense); when it says no, the operation is
        /// refused through OperationNotLicensed.</summary>
        internal bool Licensed(LICENSE_OPERATION operation)
        {
            IsLicensed = CheckLicense(DtmDeviceName);
            if (!IsLicensed)
            {
                OperationNotLicensed(operation);
            }
            return IsLicensed;
        }
        #endregion

        #region handlers of the derived DTM
        /// <summary>Wires the communication module and the business object to the DTM and initializes
        /// them.</summary>
        protected virtual bool InitializeComponents(CWBaseComm commModule, CWBaseBusinessObject boModule)
        {
            CommModule = commModule;
            BOModule = boModule;
            boModule.DTMModule = this;
            commModule.DTMModule = this;
            commModule.BOModule = boModule;
            commModule.Initialize();
            boModule.Initialize();
            return true;
        }

        /// <summary>Releases the licence and the modules.</summary>
        protected virtual bool ReleaseComponents()
        {
            UncheckLicense();
            foreach (CWChannel channel in _channels)
            {
                channel.Dispose();
            }
            CommModule.Release();
            BOModule.Release();
            return true;
        }

        protected abstract bool InitializeChannels(string deviceName);

        protected abstract bool CalculateParameters(ref ParameterInfo parameterInfo);

        protected abstract bool CalculateFunctions(ref FunctionInfo functionInfo);

        protected abstract void HandleIDtmInformation_GetInformation(ref InformationInfo dtmInfo);

        protected abstract bool HandleIDtmDocumentation_GetDocumentation(string functionCall, int functionId, ref string documentation);

        /// <summary>The DTM can be opened once the frame gave it its environment.</summary>
        protected virtual bool HandleIDtm_Config(string userInfo)
        {
            return FdtContainer != null;
        }

        /// <summary>Takes the parent channel's communication.</summary>
        protected virtual bool HandleIDtm_SetCommunication(IFdtCommunication communication)
        {
            ParentCommunication = communication;
            return true;
        }

        /// <summary>A function of the list is started: the frame opens its user interface; finished at once.</summary>
        protected virtual bool HandleIDtm_InvokeFunctionRequest(string invokeId, long functionId, string functionCall)
        {
            bool known = GetFunction((int)functionId) != null;
            Events.OnInvokedFunctionFinished(invokeId, known);
            return known;
        }

        /// <summary>No identification unless the DTM gives one.</summary>
        protected virtual string HandleIDtmInformation2_GetDeviceIdentificationInformation(string request, string protocolId)
        {
            return null;
        }

        /// <summary>Without a licence client the DTM is licensed; with one, as far as its server grants.</summary>
        protected virtual bool CheckLicense(string dtmDeviceName)
        {
            return _license == null || _license.IsLicensed;
        }

        protected virtual void UncheckLicense()
        {
            if (_license != null)
            {
                _license.DetachClient();
            }
        }

        protected virtual void OperationNotLicensed(LICENSE_OPERATION operation)
        {
            Events.OnErrorMessage(operation + " is not licensed for " + DtmDeviceName);
        }

        public virtual void Handle_OnLicenseServerLost()
        {
            IsLicensed = false;
            RecalculateFunctions(true);
        }

        public virtual void Handle_OnLicenseStateChanged(bool oldState, bool newState)
        {
            IsLicensed = newState;
            RecalculateFunctions(true);
        }

        /// <summary>Called once the DTM is configured (after Environment2).</summary>
        protected virtual void OnConfigured()
        {
            RecalculateFunctions(false);
        }

        protected virtual void Handle_LoadPersistentData(Hashtable values)
        {
            BOModule.LoadPersistentData(values);
        }

        protected virtual bool HandleIDtm_PrivateDialogEnabled(bool enabled)
        {
            return BOModule.WriteValue(DATASET.CWT_STANDARD, (int)eConfigData.SHOW_PRIVATE_DIALOG, enabled);
        }

        /// <summary>Takes the tag of the parameter document, and (for a DTM with bus information) its slave address
        /// as the bus address the communication module addresses the device with.</summary>
        protected virtual bool HandleIDtmParameter_SetParameters(string parameterPath, string xml)
        {
            XmlParameters parameters = new XmlParameters(xml, Tracer, XMLSchemaPath, DtmDataPath);
            XmlElement device = parameters.SelectSingleNode("//x:FDT/x:DtmDevice") as XmlElement;
            if (device == null)
            {
                return false;
            }
            Parameter.Tag = device.GetAttribute("tag", BaseFunctions.FdtDataTypesNamespace);
            CWBaseDeviceComm deviceComm = CommModule as CWBaseDeviceComm;
            if (deviceComm != null && Parameter.BusInformation != null && !string.IsNullOrEmpty(parameters.SlaveAddress))
            {
                deviceComm.BusAddress = Parameter.BusInformation.SlaveAddress = parameters.SlaveAddress;
            }
            return BOModule.ImportVariables(parameters, Configuration.ExportMode);
        }

        /// <summary>The parameter document with the business object's variables of the export mode.</summary>
        protected virtual bool HandleIDtmParameter_GetParameters(string parameterPath, ref string parameters)
        {
            XmlSeeker document = new XmlSeeker(Parameter.GetParameterInfo());
            if (!BOModule.ExportVariables(document.XmlDocument, document.SelectSingleNode("//x:FDT/x:DtmDevice"), Configuration.ExportMode))
            {
                return false;
            }
            parameters = document.XmlDocument.OuterXml;
            return true;
        }

        /// <summary>A function's user interface opens in the DTM's GUI container.</summary>
        protected virtual bool HandleIDtmActiveXInformation_GetActiveXProgId(string functionCall, int functionId, ref string progId)
        {
            if (GetFunction(functionId) == null)
            {
                return false;
            }
            progId = Configuration.ContainerProgId;
            return true;
        }

        protected virtual bool HandleIDtmActiveXInformation_GetActiveXGuid(string functionCall, int functionId, ref string guid)
        {
            if (GetFunction(functionId) == null)
            {
                return false;
            }
            guid = Configuration.ContainerGuid;
            return true;
        }
        #endregion

        /// <summary>The entry of the function list with the id, or null.</summary>
        public FunctionInfo.Function GetFunction(int functionId)
        {
            if (_functions == null)
            {
                RecalculateFunctions(false);
            }
            return _functions.GetFunction(functionId);
        }

        /// <summary>The functionId of an FDT function-call document (-1 when it names none).</summary>
        public static int FunctionId(string functionCall)
        {
            XmlAttribute id = new XmlSeeker(functionCall).SelectSingleNode("//@functionId") as XmlAttribute;
            return id == null ? -1 : Convert.ToInt32(id.Value);
        }

        #region FDT interfaces
        /// <summary>The DTM can be opened once the frame gave it its environment.</summary>
        bool IDtm.Config(string userInfo)
        {
            return HandleIDtm_Config(userInfo);
        }

        string IDtm.GetFunctions(string operationState)
        {
            RecalculateFunctions(false);
            return _functions.ToXml();
        }

        bool IDtm.InvokeFunctionRequest(string invokeId, string functionCall)
        {
            return Licensed(LICENSE_OPERATION.MODULE) && HandleIDtm_InvokeFunctionRequest(invokeId, FunctionId(functionCall), functionCall);
        }

        bool IDtm.PrivateDialogEnabled(bool enabled)
        {
            return HandleIDtm_PrivateDialogEnabled(enabled);
        }

        bool IDtm.SetCommunication(IFdtCommunication communication)
        {
            return HandleIDtm_SetCommunication(communication);
        }

        bool IDtm.ReleaseDtm()
        {
            return ReleaseComponents();
        }

        string IDtmInformation.GetInformation()
        {
            InformationInfo info = new InformationInfo();
            HandleIDtmInformation_GetInformation(ref info);
            return info.ToXml();
        }

        string IDtmParameter.GetParameters(string parameterPath)
        {
            string parameters = null;
            return HandleIDtmParameter_GetParameters(parameterPath, ref parameters) ? parameters : null;
        }

        bool IDtmParameter.SetParameters(string parameterPath, string xmlDocument)
        {
            return HandleIDtmParameter_SetParameters(parameterPath, xmlDocument);
        }

        bool IDtmOnlineParameter.UploadRequest(string invokeId)
        {
            return UpDownloadRequest(invokeId, true);
        }

        bool IDtmOnlineParameter.DownloadRequest(string invokeId)
        {
            return UpDownloadRequest(invokeId, false);
        }

        bool IDtmOnlineParameter.CancelAction(string invokeId)
        {
            CWBaseDeviceComm comm = CommModule as CWBaseDeviceComm;
            return comm != null && comm.CancelAction(invokeId);
        }

        /// <summary>The communication module starts the up- or download; the transactions it queues are sent
        /// to the callback it names (it reports the end to the frame).</summary>
        private bool UpDownloadRequest(string invokeId, bool upload)
        {
            CWBaseDeviceComm comm = CommModule as CWBaseDeviceComm;
            if (comm == null)
            {
                return false;
            }
            ZenbeFen.Communication.TransactionQueue queue = new ZenbeFen.Communication.TransactionQueue();
            ITransactionCallback callback = comm;
            if (upload)
            {
                comm.GetUploadTransactions(invokeId, ref queue, ref callback);
            }
            else
            {
                comm.GetDownloadTransactions(invokeId, ref queue, ref callback);
            }
            bool sent = true;
            while (queue.Count > 0)
            {
                sent &= comm.TransactionManager.TransactionRequest(queue.Dequeue(), callback);
            }
            return sent;
        }

        string IDtmDocumentation.GetDocumentation(string functionCall)
        {
            if (!Licensed(LICENSE_OPERATION.PRINT))
            {
                return null;
            }
            string documentation = null;
            return HandleIDtmDocumentation_GetDocumentation(functionCall, FunctionId(functionCall), ref documentation) ? documentation : null;
        }

        string IDtmActiveXInformation.GetActiveXGuid(string functionCall)
        {
            string guid = null;
            return HandleIDtmActiveXInformation_GetActiveXGuid(functionCall, FunctionId(functionCall), ref guid) ? guid : null;
        }

        string IDtmActiveXInformation.GetActiveXProgId(string functionCall)
        {
            string progId = null;
            return HandleIDtmActiveXInformation_GetActiveXProgId(functionCall, FunctionId(functionCall), ref progId) ? progId : null;
        }

        IFdtChannel[] IDtmChannel.GetChannels()
        {
            return _channels.ToArray();
        }
        #endregion
    }

    /// <summary>The identity of a device type: manufacturer, type and revision.</summary>
    public class CWDeviceType
    {
        public CWDeviceType(uint manufacturerId, uint deviceTypeId, uint deviceTypeRev)
        {
            ManufacturerId = manufacturerId;
            DeviceTypeId = deviceTypeId;
            DeviceTypeRev = deviceTypeRev;
        }

        public uint ManufacturerId { get; private set; }

        public uint DeviceTypeId { get; private set; }

        public uint DeviceTypeRev { get; private set; }
    }
}
