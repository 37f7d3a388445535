/*
 * Parses a schema-validated XML configuration into a tree of configuration items. Parse loads the
 * whole document through a validating reader, then ParseItems and ParseItem walk the elements
 * recursively, building one item per child element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;

namespace ZenbeFen.WinForms.Configuration
{
    /// <summary>
    /// Reads a configuration XML file, validated against its schema, into configuration items:
    /// &lt;Collection Name&gt; (nested), &lt;Value Name Type&gt;text, &lt;Color Name&gt;name or #RRGGBB,
    /// &lt;Font Name Family Size Style&gt; and &lt;Control Name Assembly Type&gt;.
    /// </summary>
    public static class CConfigurationParser
    {
        /// <summary>
        /// Parses the file and returns the entries under its root element. A file that does not match the
        /// schema throws <see cref="XmlSchemaValidationException"/>.
        /// </summary>
        public static CConfigurationItem[] Parse(string strXmlPath, string strXsdPath)
        {
            XmlReaderSettings pSettings = new XmlReaderSettings();
            pSettings.ValidationType = ValidationType.Schema;
            // A null target namespace makes the schema's own targetNamespace apply.
            pSettings.Schemas.Add(null, strXsdPath);
            pSettings.IgnoreComments = true;

            XmlDocument pDocument = new XmlDocument();
            using (XmlReader pReader = XmlReader.Create(strXmlPath, pSettings))
            {
                // Validation happens while loading, so an invalid file throws here before any item
                // is built.
                pDocument.Load(pReader);
            }
            return ParseItems(pDocument.DocumentElement);
        }

        private static CConfigurationItem[] ParseItems(XmlElement pParent)
        {
            List<CConfigurationItem> lstItems = new List<CConfigurationItem>();
            foreach (XmlNode pNode in pParent.ChildNodes)
            {
                XmlElement pElement = pNode as XmlElement;
                // Text, whitespace and other non-element children produce no item.
                if (pElement != null)
                {
                    lstItems.Add(ParseItem(pElement));
                }
            }
            return lstItems.ToArray();
        }

        private static CConfigurationItem ParseItem(XmlElement pElement)
        {
            string strName = pElement.GetAttribute("Name");
            switch (pElement.LocalName)
            {
                case "Collection":
                    return new CConfigurationItemCollection(strName, ParseItems(pElement));
                case "Value":
                    // Type names a TypeCode member exactly, e.g. "Int32". A missing Type means
                    // String.
                    TypeCode enType = (TypeCode)Enum.Parse(typeof(TypeCode), Attribute(pElement, "Type", "String"));
                    // Converting with the invariant culture reads "1.5" as Double 1.5 in any
                    // locale.
                    return new CValueItem(strName, Convert.ChangeType(pElement.InnerText, enType, CultureInfo.InvariantCulture));
                case "Color":
                    // Trimming lets text with surrounding whitespace or line breaks still parse as
                    // a name or #RRGGBB.
                    return new CColorItem(strName, ColorTranslator.FromHtml(pElement.InnerText.Trim()));
                case "Font":
                    // Size "8.25" is read with the invariant culture. Style may combine flags,
                    // such as "Bold, Italic", and defaults to Regular.
                    return new CFontItem(strName, new Font(pElement.GetAttribute("Family"),
                        float.Parse(pElement.GetAttribute("Size"), CultureInfo.InvariantCulture),
                        (FontStyle)Enum.Parse(typeof(FontStyle), Attribute(pElement, "Style", "Regular"))));
                // Every element not named Collection, Value, Color or Font becomes a control item.
                default:
                    return new CControlItem(strName, pElement.GetAttribute("Assembly"), pElement.GetAttribute("Type"));
            }
        }

        private static string Attribute(XmlElement pElement, string strName, string strDefault)
        {
            // GetAttribute gives "" for a missing attribute, which Enum.Parse would reject.
            // HasAttribute lets the default apply instead.
            return pElement.HasAttribute(strName) ? pElement.GetAttribute(strName) : strDefault;
        }
    }
}
