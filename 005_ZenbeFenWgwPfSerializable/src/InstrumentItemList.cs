/*
 * Describes the XML shape of an instrument list: a root of repeated InstrumentItems elements. Each
 * item carries identity, placement and revision data as attributes. It also carries four optional
 * kinds of child elements: Modbus register mappings, substitution values, white-list status and
 * downstream periods. The remaining types hang below InstrumentItemType, and all of them share one
 * XML namespace.
 */
namespace ZenbeFen.Wgw.Pf.Serializable {
    using System.Xml.Serialization;
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/controllist.xsd", IsNullable=false)]
    public class InstrumentItemList {
        
        [System.Xml.Serialization.XmlElementAttribute("InstrumentItems")]
        public InstrumentItemType[] InstrumentItems;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class InstrumentItemType {
        
        /// <summary>
        /// Each mapping is a repeated ModBusList element placed directly inside the item; a null
        /// array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ModBusList")]
        public ModBusType[] ModBusList;

        /// <summary>
        /// Class-typed child elements are written only when not null, so leaving SubstitutionValues
        /// or WhiteListStatus null omits them from the item.
        /// </summary>
        public DeviceSubstitutionValuesType SubstitutionValues;

        public WhiteListStatusType WhiteListStatus;

        [System.Xml.Serialization.XmlElementAttribute("DiscreteDeviceDownstreamPeriods")]
        public DiscreteDeviceDownstreamPeriodType[] DiscreteDeviceDownstreamPeriods;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Index;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int IOCard;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Channel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint CommunicationStatus;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ManufacturerId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ManufacturerName;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceTypeName;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ExpandedDeviceTypeCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ExpandedUniqueId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DeviceId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int UniversalCommandRevisionLevel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LongTag;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProjectTag;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int StartingModbusRegister;
        
        /// <summary>
        /// Byte attributes take only 0 to 255; a value such as 256 or -1 in the document makes
        /// reading fail.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte DeviceStatus;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte ExtendedDeviceStatus;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Xcoordinate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Ycoordinate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Zcoordinate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte DeviceRevisionLevel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte SoftwareRevisionLevel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte HardwareRevisionLevel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public byte PhysicalSignalingCode;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class ModBusType {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint RegisterType;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint RegisterNumber;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint InformationCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint MappingCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint SwapOption;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/controllist.xsd")]
    public class DeviceSubstitutionValuesType {

        /// <summary>
        /// Each of these five values is its own child element, left out when null, holding a code
        /// element and a UserDefined attribute.
        /// </summary>
        public SubstitutionValueType LoopCurrent;

        public SubstitutionValueType PV;

        public SubstitutionValueType SV;

        public SubstitutionValueType TV;

        public SubstitutionValueType QV;

        /// <summary>
        /// Written only while WarningStaleThresholdSpecified is true, which reading sets when the
        /// attribute is present; ushort limits it to 0 through 65535.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort WarningStaleThreshold;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WarningStaleThresholdSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort ErrorStaleThreshold;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ErrorStaleThresholdSpecified;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/controllist.xsd")]
    public class SubstitutionValueType {

        /// <summary>
        /// Written as a child element holding the code's member name; a fresh object writes Latest,
        /// the zero value.
        /// </summary>
        public SubstitutionValueCode SubstitutionValueCode;

        /// <summary>
        /// Always written as an attribute, 0 if unset, whatever the code is.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float UserDefined;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/controllist.xsd")]
    public class WhiteListStatusType {

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Active;
    }

    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://tempuri.org/controllist.xsd")]
    public class DiscreteDeviceDownstreamPeriodType {

        /// <summary>
        /// With no attributes, all four fields become child elements written in declaration order,
        /// each always present.
        /// </summary>
        public byte DownstreamMessageNumber;

        public uint DownstreamPublishingPeriod;

        public ushort IndexOfFirstDiscreteVariable;

        public byte NumberOfDiscreteVariables;
    }
}
