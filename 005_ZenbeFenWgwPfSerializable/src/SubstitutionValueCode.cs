namespace ZenbeFen.Wgw.Pf.Serializable {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Members are written by name, so renaming one breaks reading of older documents.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/controllist.xsd")]
    public enum SubstitutionValueCode {
        
        Latest,
        
        NaN1,
        
        NaN2,
        
        UserDefined,
        
        /// <summary>
        /// Any code above UserDefined that a device reports.
        /// </summary>
        FixedValue,
    }
}
