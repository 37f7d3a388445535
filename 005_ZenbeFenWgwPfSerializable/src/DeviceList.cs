/*
 * Describes, through XmlSerializer attributes, the XML shape of a device list document. The root
 * holds repeated Device and Path elements. Each Device carries its identity and status as
 * attributes plus one child element of one of five kinds, and nested types hang below that child.
 * Field names and attribute arguments are the element and attribute names on the wire, so renaming
 * a field changes the document format. Every type shares the same XML namespace.
 */
namespace ZenbeFen.Wgw.Pf.Serializable {
    using System.Xml.Serialization;

    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/controllist.xsd", IsNullable=false)]
    public class DeviceList {
        
        /// <summary>
        /// Naming the element on an array field writes each Device as a sibling element directly
        /// under the root, with no wrapper element; a null or empty array writes none.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Device")]
        public Device[] Device;
        
        [System.Xml.Serialization.XmlElementAttribute("Path")]
        public PathType[] Path;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class Device {
        
        /// <summary>
        /// Acts as a choice between five element kinds. On reading, the element name decides which
        /// class is put into Item. On writing, Item's runtime type decides the element name.
        /// Assigning an object of any other type makes serialization fail, and a null Item writes
        /// no child.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BurstList", typeof(BurstListType))]
        [System.Xml.Serialization.XmlElementAttribute("DeviceVariables", typeof(DeviceVariablesType))]
        [System.Xml.Serialization.XmlElementAttribute("Error", typeof(ErrorType))]
        [System.Xml.Serialization.XmlElementAttribute("InstrumentList", typeof(InstrumentListType))]
        [System.Xml.Serialization.XmlElementAttribute("KPIList", typeof(KPIListType))]
        public object Item;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LongTag;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LongTagHex;
        
        /// <summary>
        /// A value-type attribute with no matching Specified flag is always written, so a device
        /// whose IOCard was never set is written as IOCard="0", and a missing attribute reads back
        /// as 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int IOCard;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Channel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceType;
        
        /// <summary>
        /// Declared unsigned, so a negative or non-numeric value in the document makes reading fail
        /// instead of wrapping around.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint CommunicationStatus;
        
        /// <summary>
        /// Paired with DeviceStatusSpecified. The serializer writes this attribute only when that
        /// flag is true, and sets the flag when it reads the attribute, so a status of 0 can be
        /// told apart from no status at all.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DeviceStatus;
        
        /// <summary>
        /// Never written itself; code that sets DeviceStatus must also set this to true, or the
        /// status is left out of the output.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DeviceStatusSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LongAddress;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Manufacturer;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ManufacturerId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint Id;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint Index;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceName;
        
        /// <summary>
        /// The serializer formats floats without regard to the machine's culture, so 1.5 is always
        /// written as 1.5 and never with a comma.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Xcoordinate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Ycoordinate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Zcoordinate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Unitscode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Range;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long NumberOfJoins;
        
        /// <summary>
        /// Kept as free text, so the serializer neither checks nor converts its format.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string RecentJoinDate;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NeighboursNum;
        
        /// <summary>
        /// Works like DeviceStatusSpecified: NeighboursNum is written only while this is true.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NeighboursNumSpecified;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class KPIListType {
        
        /// <summary>
        /// Each Neighbor is a repeated child element of KPIList; NumberOfNeighbors is a separate
        /// attribute, and nothing here keeps it equal to the array length.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("Neighbor")]
        public NeighborType[] Neighbor;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long UniqueID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int NumberOfNeighbors;
        
        /// <summary>
        /// Latency and reliability are strings, so any text is accepted and no numeric conversion
        /// happens on read.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string AverageComLatency;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Reliability;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class NeighborType {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Neighborlongtag;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Neighbormanufacturer;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string NeighborDeviceType;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RSSI;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Availability;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class PathType {
        
        /// <summary>
        /// A path names its two end devices by string IDs; nothing in these types ties those IDs to
        /// a Device object, so matching them is left to the code that reads the list.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint PathID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceAID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string DeviceBID;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint NumberOfLinks;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RSSIA;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int RSSIB;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Stability;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class ErrorType {
        
        /// <summary>
        /// Having no attribute, this field becomes a child element inside the Error element chosen
        /// by Device.Item, giving &lt;Error&gt;&lt;Error&gt;text&lt;/Error&gt;&lt;/Error&gt;.
        /// </summary>
        public string Error;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class InstrumentListType {
        
        /// <summary>
        /// Written as child elements, each only while its Specified flag is true; for example,
        /// FastPipe=1 with FastPipeSpecified left false yields an empty InstrumentList element.
        /// </summary>
        public int FastPipe;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FastPipeSpecified;

        public int RoutingDevice;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RoutingDeviceSpecified;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class BurstListType {
        
        /// <summary>
        /// Each command number becomes its own BurstCmd element, and likewise for BurstPackets.
        /// NumBurstCmd is always written as a child element and is not computed from either array.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BurstCmd")]
        public uint[] BurstCmd;
        
        [System.Xml.Serialization.XmlElementAttribute("BurstPackets")]
        public uint[] BurstPackets;
        
        public uint NumBurstCmd;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class DeviceVariablesType {
        
        /// <summary>
        /// Every value is an attribute and always written, 0 when never set; each of PV, SV, TV and
        /// QV has its own unsigned unit code alongside it.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint Index;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint ExtendedFieldDeviceStatus;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float Loopcurrent;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float PV;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint PVUnit;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float SV;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint SVUnit;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float TV;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint TVUnit;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float QV;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint QVUnit;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string PVAge;
        
        /// <summary>
        /// Written as the enum member's name, for example PVStaleStatus="Warning". A fresh object
        /// writes "None", the zero value, and reading a name not in the enum fails.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public PVStaleStatusType PVStaleStatus;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public enum PVStaleStatusType {
        
        None,
        
        Good,
        
        Warning,
        
        Error,
    }
}
