using System.Xml;
using CWBaseDefinitions;

namespace CWGenericBase
{
    /// <summary>An FDT XML document with XPath queries: the prefix "x" stands for the namespace of the
    /// document element, "fdt" for the FDT data types.</summary>
    public class XmlSeeker
    {
        private readonly XmlNamespaceManager _namespaces;

        public XmlSeeker(string xml)
        {
            XmlDocument = new XmlDocument();
            XmlDocument.XmlResolver = null;
            XmlDocument.LoadXml(xml);
            _namespaces = new XmlNamespaceManager(XmlDocument.NameTable);
            BaseFunctions.InitializeXMLNSManager(ref _namespaces, XmlDocument.DocumentElement);
        }

        public XmlDocument XmlDocument { get; private set; }

        public XmlNode SelectSingleNode(string xpath)
        {
            return XmlDocument.SelectSingleNode(xpath, _namespaces);
        }

        public XmlNodeList SelectNodes(string xpath)
        {
            return XmlDocument.SelectNodes(xpath, _namespaces);
        }
    }

    /// <summary>The FDT parameter document of a DTM (DTMParameterSchema): its device type and its bus
    /// address, read and written in place.</summary>
    public class XmlParameters : XmlSeeker
    {
        private const string SlaveAddressPath = "//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress";
        private const string VersionInformationPath = "//x:FDT/fdt:DtmDeviceType//fdt:VersionInformation";

        /// <summary>The document; schemaPath and dataPath name where its schemas and data files lie.</summary>
        public XmlParameters(string xml, CWTracer tracer, string schemaPath, string dataPath)
            : base(xml)
        {
            XmlElement version = SelectSingleNode(VersionInformationPath) as XmlElement;
            DeviceType = new DeviceTypeEntry(new VersionInformationEntry(version == null ? "" : version.GetAttribute("name")));
        }

        public DeviceTypeEntry DeviceType { get; private set; }

        /// <summary>The variables the DTM exports: the fdt:DtmVariable elements inside ExportedVariables, at any
        /// depth of their fdt:DtmVariables groups.</summary>
        public XmlNodeList ExportedVariables
        {
            get { return SelectNodes("//x:FDT/x:DtmDevice/x:ExportedVariables//fdt:DtmVariable"); }
        }

        /// <summary>The tag of the device (fdt:tag of DtmDevice; "" when the document has none).</summary>
        public string FDTTag
        {
            get
            {
                XmlElement device = SelectSingleNode("//x:FDT/x:DtmDevice") as XmlElement;
                return device == null ? "" : device.GetAttribute("tag", BaseFunctions.FdtDataTypesNamespace);
            }
            set
            {
                XmlElement device = SelectSingleNode("//x:FDT/x:DtmDevice") as XmlElement;
                if (device != null)
                {
                    device.SetAttribute("tag", BaseFunctions.FdtDataTypesNamespace, value);
                }
            }
        }

        /// <summary>The slaveAddress of the device's bus information ("" when the document has none).</summary>
        public string SlaveAddress
        {
            get
            {
                XmlElement element = SelectSingleNode(SlaveAddressPath) as XmlElement;
                return element == null ? "" : element.GetAttribute("slaveAddress");
            }
            set
            {
                XmlElement element = SelectSingleNode(SlaveAddressPath) as XmlElement;
                if (element != null)
                {
                    element.SetAttribute("slaveAddress", value);
                }
            }
        }

        /// <summary>The device type of a parameter document.</summary>
        public class DeviceTypeEntry
        {
            internal DeviceTypeEntry(VersionInformationEntry versionInformation)
            {
                VersionInformation = versionInformation;
            }

            public VersionInformationEntry VersionInformation { get; private set; }
        }

        /// <summary>The version information of a device type.</summary>
        public class VersionInformationEntry
        {
            internal VersionInformationEntry(string name)
            {
                Name = name;
            }

            public string Name { get; private set; }
        }
    }
}
