/*
 * Defines a disposable base class with a tracer and the business object for a HART IP
 * communication DTM. The business object fills its GUI dataset in InitializeDataSet and records
 * the ids of its configuration objects in a list. That list drives save and modify marking. A
 * state-change handler is attached in OnInitialized and detached in OnRelease; it switches the
 * project tag between read-only and editable and sets the online flag. Address-data updates arrive
 * as XML, and the handler rewrites the matching device DTMs' FDT parameters and writes them back.
 * The serial number is looked up in the registry once, at dataset setup.
 */
using System;
using System.Xml;
using System.Resources;
using System.Collections;
using Microsoft.Win32;
using System.Runtime.InteropServices;

using CWGenericBase;
using CWBaseDefinitions;
using CWStdComDTM;

using Jigfdt.Fdt100;

namespace ZenbeFen.HARTIPCommDTM.Dtm
{
    #region DTMBaseClass
    /// <summary>
    /// Abstract base that keeps a tracer and implements the dispose pattern. The subclass's
    /// Dispose(bool) reports whether finalization may be suppressed.
    /// </summary>
    [ComVisible(false)]
    internal abstract class DTMBaseClass : IDisposable
    {
        // Methods
        public DTMBaseClass(CWTracer tracer)
        {
            m_Tracer = tracer;
        }

        /// <summary>
        /// The finalizer passes false, so a subclass gets disposing == false here and, by the usual
        /// pattern, should release only unmanaged resources.
        /// </summary>
        ~DTMBaseClass()
        {
            Dispose(false);
        }

        /// <summary>
        /// Runs the cleanup at most once through the public path. The disposed flag is set even
        /// when Dispose(true) returns false; in that case the finalizer stays registered and later
        /// calls Dispose(false).
        /// </summary>
        public void Dispose()
        {
            if (!m_Disposed)
            {
                if (this.Dispose(true))
                {
                    GC.SuppressFinalize(this);
                }
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Return true when the object is fully cleaned up and needs no finalizer call.
        /// </summary>
        protected abstract bool Dispose(bool disposing);

        //Properties
        internal bool IsDisposed
        {
            get
            {
                return m_Disposed;
            }
        }

        protected CWTracer Tracer
        {
            get
            {
                return m_Tracer;
            }
        }

        //fields
        private CWTracer m_Tracer;
        private bool m_Disposed = false;

    } //DTMBaseClass
    #endregion

    [ComVisible(false)]
    public class CEMuxCommBO :  CStdDriverBO
    {
        /// <summary>
        /// The prefixed XPath expressions below are evaluated through XmlSeeker.SelectSingleNode
        /// against a device DTM's FDT parameter document.
        /// </summary>
        private const string _FdtHartDtmDevicePath = "//x:FDT/x:DtmDevice";

        private const string _FdtValueVariantPath      = "/fdt:Value/fdt:Variant";     
        private const string _FdtStringDataPath        = "/fdt:Value/fdt:Variant/fdt:StringData";        
        private const string _ExportedDtmVariablesPathName = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name=";        
        private const string _DdcTagPath = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='__DDC__TAG']/fdt:Value/fdt:Variant/fdt:StringData";
        public  const string _FdtHartExtensionPath            = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']";        
        /// <summary>
        /// Name of the attribute on StringData elements that holds the text. It is used for the
        /// ipAddress and longTag variables and for the DDC tag.
        /// </summary>
        private const string _DdcTagAttribute="string";
        private const string _DtmDeviceTagAttribute="fdt:tag";
        /// <summary>
        /// Registry names used by GetSerialNumber: each subkey under the license server key is a
        /// product whose PRODUCT value is compared with the product name.
        /// </summary>
        private const string _RegLicServerKeyName = @"SOFTWARE\ZenbeFen\LicenseServer";
	    private const string _RegProcuctKeyName = "PRODUCT";
	    private const string _RegProductName = "UMuxComm";
	    private const string _RegSerialKeyName = "SERIAL";

        /// <summary>
        /// Ids of GUI objects treated as configuration (project tag, socket timeout, retries),
        /// stored as boxed ints. Contains compares them by value.
        /// </summary>
        private System.Collections.ArrayList m_ConfigVarList = null;
        
        public CEMuxCommBO():base()
        {
            m_ConfigVarList = new ArrayList();
        }
       

        /// <summary>
        /// Reads the byte stored by InitializeDataSet; its default is 2.
        /// </summary>
        internal byte NumberRetries
        {
            get
            {
                // Get the number of Retries (Communication Parameter!)
                return DataSet(CWBaseDefinitions.DATASET.GUI)[(int)VAR.VarRetries].Byte;
            }
        }


        /// <summary>
        /// After the base save, each configuration object is marked FORCE_TO_BE_SAVED, so it is
        /// written even when the user left it unchanged.
        /// </summary>
        public override void SavePersistentData(ResXResourceWriter resWriter)
        {
            base.SavePersistentData(resWriter);

            // Force all config objects to be saved
            for (int i = 0 ; i < m_ConfigVarList.Count ; i++)
            {
                CWGenericDataType objDataType = GetObject(CWBaseDefinitions.DATASET.GUI, (int)m_ConfigVarList[i]);
                objDataType.Status = OBJECT_STATUS.FORCE_TO_BE_SAVED;
            }
        }

        /// <summary>
        /// The base dataset must be set up first; the objects below are then added to it. Objects
        /// marked PERSISTENT.NOT hold runtime or descriptive data, and the PERSISTENT.FULL ones are
        /// also added to the configuration list.
        /// </summary>
        public override void InitializeDataSet(string strDtmDeviceName)
        {
            base.InitializeDataSet(strDtmDeviceName);

            this.AddObjectInt(VAR.DeviceName, "HART IP Communication V2", "", PERSISTENT.NOT, true, null);

            //Add default objects to the dataset
            this.AddObjectInt(VAR.DtmVersion, (DTMModule.AssemblyVersion != null) ? DTMModule.AssemblyVersion.ToString() : "", "", PERSISTENT.NOT, true, null).Handling = HANDLING.READ_ONLY;
            this.AddObjectInt(VAR.DtmManufacturer, "Example Devices", "", PERSISTENT.NOT, true, null).Handling = HANDLING.READ_ONLY;
            this.AddObjectInt(VAR.DtmInstallPath, GetType().Assembly.Location, "", PERSISTENT.NOT, true, null).Handling = HANDLING.READ_ONLY;
            this.AddObjectInt(VAR.DtmCopyright, "(C) Example Software GmbH", "", PERSISTENT.NOT, true, null).Handling = HANDLING.READ_ONLY;
            this.AddObjectInt(VAR.VarDTMOnline, 0x0000, "", PERSISTENT.NOT, true, null);
            this.AddObjectInt(VAR.VarDevicePicture, System.IO.Path.Combine(DTMModule.DtmDataPath, "DEVICE.PNG"), "", PERSISTENT.NOT, true, null);
            this.AddObjectInt(VAR.VarManufacturerPicture, System.IO.Path.Combine(DTMModule.DtmDataPath, "MANUFACTURER.PNG"), "", PERSISTENT.NOT, true, null);

            // Changing the project tag calls OnProjectTagChanged, which pushes the new text into
            // the DTM parameter tag.
            this.AddObjectInt(VAR.VarProjectTag, "HART IP Communication V2", "", PERSISTENT.FULL, true, new ObjectChanged(this.OnProjectTagChanged));

            m_ConfigVarList.Add((int)VAR.VarProjectTag);  

            // Built directly rather than through AddObjectInt so it gets the ms unit,
            // READ_WRITE_COMM handling and KIND.INT. The default is 1000 ms.
            this.AddObject((int)VAR.VarSocketTimeout, new CWGenericBase.CWGenericDataType(VAR.VarSocketTimeout.ToString(),(int)1000,"ms",HANDLING.READ_WRITE_COMM,true,KIND.INT, (int)10, null, PERSISTENT.FULL), null);
            m_ConfigVarList.Add((int)VAR.VarSocketTimeout);
            
            // Stored as a byte so that the .Byte read in NumberRetries matches the stored type.
            this.AddObjectInt(VAR.VarRetries,(byte)2,"",PERSISTENT.FULL,true,null);
            m_ConfigVarList.Add((int)VAR.VarRetries);

            //licensing
            this.AddObjectInt(VAR.LicenseState, 0, "", PERSISTENT.NOT, true, null);
            // The license message objects start with validity false.
            AddObjectInt(VAR.NOLicense, "", "", PERSISTENT.NOT, false, null).Handling = HANDLING.READ_ONLY;
            AddObjectInt(VAR.RestrictedLicense, "", "", PERSISTENT.NOT, false, null).Handling = HANDLING.READ_ONLY;
            
            this.AddObjectInt(VAR.BtnHelp, (int)0, "", PERSISTENT.NOT, true, null);
            
            //Address data
            AddObjectInt(VAR.AddressData, string.Empty, string.Empty, PERSISTENT.NOT,true, null );
            // A write to this object calls OnAddressDataUpdateChanged with the new XML text.
            AddObjectInt(VAR.AddressDataUpdate, string.Empty, string.Empty, PERSISTENT.NOT,true, new ObjectChanged( this.OnAddressDataUpdateChanged));
            //serial number
            AddObjectInt(VAR.SerialNumber, GetSerialNumber(""), string.Empty, PERSISTENT.NOT, true, null );
            AddObjectInt(VAR.MenuConfiguration, "", "", PERSISTENT.NOT, true, null);
        }


        /// <summary>
        /// The state handler is attached before the base initialization runs.
        /// </summary>
        protected override void OnInitialized()
        {
            //register for state changes
            this.DTMModule.Delegates.DelegateStateChanged += new DelegateStateChanged(this.OnStateChange);

            base.OnInitialized();
        }

        
        /// <summary>
        /// Removal with a new delegate instance works because delegates compare by target and
        /// method.
        /// </summary>
        protected override void OnRelease()
        {
            //remove this from the dispatch logic
            this.DTMModule.Delegates.DelegateStateChanged -= new DelegateStateChanged(this.OnStateChange);

            this.m_ConfigVarList = null;
            
            base.OnRelease();
        }

        /// <summary>
        /// A successful GUI write to a configuration object also marks it MODIFIED. For example,
        /// writing VarRetries in DATASET.GUI is marked, while writing DeviceName only returns the
        /// base result.
        /// </summary>
        public override bool WriteGUIValue(CWBaseDefinitions.DATASET enDataSet, int ObjectId, object Value)
        {
            bool ret = false;
            
            ret = base.WriteGUIValue(enDataSet, ObjectId, Value);

            if (ret && enDataSet == DATASET.GUI && m_ConfigVarList.Contains(ObjectId))
            {
                CWGenericDataType objDataType = GetObject(enDataSet, ObjectId);
                objDataType.Status = OBJECT_STATUS.MODIFIED;
            }
        
            return ret;
        }

        
        
        //called by CWBO when ProjectTag changed
        private void OnProjectTagChanged(CWGenericDataType uDataType)
        {
            // The tag is copied into the DTM parameters, and OnParameterChanged(true) is raised
            // for it.
            this.DTMModule.Parameter.Tag = uDataType.String;
            this.DTMModule.OnParameterChanged(true);
            
        }

        //react on FDT state change
        private void OnStateChange(CWBaseDefinitions.FDT_STATE eOldState, CWBaseDefinitions.FDT_STATE eNewState)
        {
            // DISCONNECTED makes the tag read-only and ONLINE makes it editable. VarDTMOnline
            // becomes 0 only on ONLINE_ACTIVE→ONLINE and 1 only on ONLINE→ONLINE_ACTIVE; any other
            // transition leaves it unchanged.
            switch (eNewState)
            {
                case CWBaseDefinitions.FDT_STATE.DISCONNECTED:
                    this.GetObject(CWBaseDefinitions.DATASET.GUI,(int)VAR.VarProjectTag).Handling = CWBaseDefinitions.HANDLING.READ_ONLY;
                    break;
                case CWBaseDefinitions.FDT_STATE.ONLINE:
                    this.GetObject(CWBaseDefinitions.DATASET.GUI,(int)VAR.VarProjectTag).Handling = CWBaseDefinitions.HANDLING.READ_WRITE_COMM;
                    if (eOldState == CWBaseDefinitions.FDT_STATE.ONLINE_ACTIVE)
                    {
                        this.GetObject(DATASET.GUI, (int)VAR.VarDTMOnline).Value = 0; // DTM is in state online but not transmitting
                    }
                    break;
                case CWBaseDefinitions.FDT_STATE.ONLINE_ACTIVE:
                    if (eOldState == CWBaseDefinitions.FDT_STATE.ONLINE)
                    {
                        this.GetObject(DATASET.GUI, (int)VAR.VarDTMOnline).Value = 1;//DTM is in state online and read trough the device again
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Expects XML with Device elements carrying systemtag and newaddress, plus newudp_port,
        /// newudp_address or newtag for the variables present. The XmlAttributeCollection indexer
        /// returns null for a missing attribute, so reading .Value would throw.
        /// </summary>
        public void OnAddressDataUpdateChanged(CWGenericDataType uDataType)
        {
            XmlDocument oChangesDocument = new XmlDocument();
            // With no resolver, loading the text does not fetch external DTDs or entities.
            oChangesDocument.XmlResolver = null;
            oChangesDocument.LoadXml(uDataType.String);

            XmlNodeList oListDevices = oChangesDocument.SelectNodes("//Device");

            foreach (XmlNode oNode in oListDevices)
            {
                string systemtag = oNode.Attributes["systemtag"].Value;

                // Each DTM obtained here is released at the end of the block whenever it is
                // non-null, including when it does not implement IDtmParameter.
                IDtm pDtm = DTMModule.Topology.GetDtmForSystemTag(systemtag);

                if (pDtm != null)
                {
                    IDtmParameter m_pParameterValue = pDtm as IDtmParameter;

                    if (m_pParameterValue != null)
                    {
                        string xmlBuffer = "";

                        // Gets the device's FDT parameter XML. XmlParameters applies the new slave
                        // address to it, and the result is reparsed into an XmlSeeker. All later
                        // edits go to the seeker's document, which is the one written back.
                        xmlBuffer = m_pParameterValue.GetParameters("FDT");
                    

                        XmlParameters oXmlParametersDoc = new XmlParameters(xmlBuffer, DTMModule.Tracer, DTMModule.XMLSchemaPath, DTMModule.DtmDataPath);
           
                        oXmlParametersDoc.SlaveAddress = oNode.Attributes["newaddress"].Value;

                        XmlSeeker oXmlSeekerParameters = new XmlSeeker(oXmlParametersDoc.XmlDocument.InnerXml);
                        XmlElement oXmlElementHartExtension = oXmlSeekerParameters.SelectSingleNode(CEMuxCommBO._FdtHartExtensionPath) as XmlElement;
            
                        if (oXmlElementHartExtension != null)
                        {
                            // Only DtmVariable elements in this schema namespace are matched.
                            XmlNodeList oXmlDtmVariable = oXmlElementHartExtension.GetElementsByTagName("DtmVariable","x-schema:FDTDataTypesSchema.xml");
                            foreach (XmlElement oXmlNode in oXmlDtmVariable)
                            {
                                if (oXmlNode.HasAttribute("name"))
                                {
                                    XmlNodeList oNodeList = null;
                            
                                    switch (oXmlNode.Attributes["name"].Value)
                                    {
                                    
                                        // The port goes into the number attribute of the first
                                        // NumberData element only.
                                        case "port":
                                            //Set udp value
                                            oNodeList = oXmlNode.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                            if (oNodeList!=null&&oNodeList.Count>0)
                                            {
                                                ((XmlElement)oNodeList[0]).SetAttribute("number",oNode.Attributes["newudp_port"].Value);    
                                            }
                                            break;

                                        case "ipAddress":
                                            //set new udp address
                                            oNodeList = oXmlNode.GetElementsByTagName("StringData","x-schema:FDTDataTypesSchema.xml");
                                            if (oNodeList!=null&&oNodeList.Count>0)
                                            {
                                                ((XmlElement)oNodeList[0]).SetAttribute(_DdcTagAttribute, oNode.Attributes["newudp_address"].Value);    
                                            }
                                            break;
                                    
                                        // A new long tag is written in three places: the
                                        // variable's StringData, the tag attribute of DtmDevice,
                                        // and the __DDC__TAG variable's string attribute.
                                        case "longTag":
                                            //Set New tag
                                            oNodeList = oXmlNode.GetElementsByTagName("StringData","x-schema:FDTDataTypesSchema.xml");
                                            string sTag = oNode.Attributes["newtag"].Value;
                                            if (oNodeList!=null&&oNodeList.Count>0)
                                            {
                                                ((XmlElement)oNodeList[0]).SetAttribute(_DdcTagAttribute, sTag);    
                                            }
                                            //set new device tag attribute
                                            SetXmlAttribute(oXmlSeekerParameters,CEMuxCommBO._FdtHartDtmDevicePath,_DtmDeviceTagAttribute,sTag);
                                            //set new ddc tag attribute
                                            SetXmlAttribute(oXmlSeekerParameters,CEMuxCommBO._DdcTagPath,_DdcTagAttribute,sTag);
                                            break;

	                                    default:
                                            break;
                                    }
                                }
                            }
                        }
                        //write back parameter values in device dtm
                        m_pParameterValue.SetParameters ("FDT",oXmlSeekerParameters.XmlDocument.InnerXml);
                    }
                    DTMModule.Topology.ReleaseDtmForSystemTag(systemtag);
                }
            }
        }

        /// <summary>
        /// Changes only an attribute that already exists. A missing node or attribute leaves the
        /// document untouched.
        /// </summary>
        private void SetXmlAttribute(XmlSeeker xmlseeker,string xmlPath,string xmlAttribute, string value)
        {
            XmlElement oXmlNode = xmlseeker.SelectSingleNode(xmlPath) as XmlElement;
            if (oXmlNode != null)
            {
                if (oXmlNode.HasAttribute(xmlAttribute))
                {
                    oXmlNode.Attributes[xmlAttribute].Value = value;
                }
            }
        }
            
        /// <summary>
        /// Scans the product subkeys and stops at the first whose PRODUCT value equals the product
        /// name. It returns that key's SERIAL value, or strDefault when SERIAL is absent. If no key
        /// matches or any exception occurs, including a non-string value failing the cast, the
        /// result is "" rather than strDefault.
        /// </summary>
        internal string GetSerialNumber(string strDefault)
	    {
		    string strSerialNumber = "";
            try
            {
		        RegistryKey LicServerKey = Registry.LocalMachine.OpenSubKey(_RegLicServerKeyName);
                if (LicServerKey != null)
                {
		            string[] ProductKeys = LicServerKey.GetSubKeyNames();
                    foreach	(string SubKey in ProductKeys)
                    {
                        RegistryKey ProductKey = LicServerKey.OpenSubKey(SubKey);
                        if (ProductKey != null && (string)ProductKey.GetValue(CEMuxCommBO._RegProcuctKeyName) == CEMuxCommBO._RegProductName)
		                {
		                    strSerialNumber = (string)ProductKey.GetValue(CEMuxCommBO._RegSerialKeyName, strDefault);
                            ProductKey.Close();
			                break;
                        }
		                ProductKey.Close();
		            }
	                LicServerKey.Close();
                }
            }
            catch (Exception)
            {
            }
		    return strSerialNumber;
	    }
        
        /// <summary>
        /// Names the object after the enum member, sets its validity and registers it with the
        /// optional change callback. It returns the object so callers can set Handling on it.
        /// </summary>
        private CWGenericDataType AddObjectInt(VAR var,object defvalue,string unit,PERSISTENT persistent,bool validity, ObjectChanged changedcallback)
        {
            CWGenericDataType pDataType= new CWGenericDataType(var.ToString(), defvalue, unit, persistent);
            pDataType.Validity = validity;
                
            this.AddObject((int)var,pDataType,changedcallback);
            return pDataType;
        }
    }
}
