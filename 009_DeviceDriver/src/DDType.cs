/*
 * Enumerates four value kinds; the XmlEnum names fix the XML text, so renaming a member in code
 * leaves serialized data unchanged.
 */
using System;
using System.Xml.Serialization;
namespace DeviceDriver {
    [Serializable()]
    public enum DDType
    {

        [XmlEnum(Name = "INTEGER")]
        INTEGER,
        
        [XmlEnum(Name = "UNSIGNED_INTEGER")]
        UNSIGNED_INTEGER,
        
        [XmlEnum(Name = "FLOAT")]
        FLOAT,
        
        [XmlEnum(Name = "ASCII")]
        ASCII,
    }
}
