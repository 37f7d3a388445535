/*
 * Describes the XML shape of a list of DTM items: a root of repeated DtmItems elements, each
 * described wholly through attributes. Every field except the two tag strings is a value type, so
 * only those tags can be absent from the output.
 */
namespace ZenbeFen.Wgw.Pf.Serializable {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/controllist.xsd", IsNullable=false)]
    public class DtmItemList {
        
        [System.Xml.Serialization.XmlElementAttribute("DtmItems")]
        public DtmItemType[] DtmItems;
    }
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public class DtmItemType {
        
        /// <summary>
        /// Index and ParentIndex have no Specified flag, so an unset ParentIndex is still written
        /// as ParentIndex="0".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int Index;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ParentIndex;
        
        /// <summary>
        /// Booleans are written as true or false; reading also accepts 1 and 0.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool Wireless;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string ProjectTag;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Tag;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ManufacturerId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int DeviceTypeId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int PollingAddress;
    }
}
