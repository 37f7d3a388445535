/*
 * Describes the XML shape of a shadow item list: a root of repeated ShadowItems elements, each
 * described wholly through attributes. Every field but LongTag is a value type, so those
 * attributes are always written, 0 when unset.
 */
namespace ZenbeFen.Wgw.Pf.Serializable {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/controllist.xsd", IsNullable=false)]
    public class ShadowItemList {
        
        [System.Xml.Serialization.XmlElementAttribute("ShadowItems")]
        public ShadowItemType[] ShadowItems;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class ShadowItemType {
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Index;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int IOCard;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Channel;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ExpandedDeviceTypeCode;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DeviceId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string LongTag;
        
        /// <summary>
        /// The serializer writes a ulong as a plain decimal number, so 255 appears as
        /// MacAddress="255", not in hex or with separators.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ulong MacAddress;
    }
}
