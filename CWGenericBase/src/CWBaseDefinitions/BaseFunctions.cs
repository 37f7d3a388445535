using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace CWBaseDefinitions
{
    /// <summary>Helpers for the FDT XML documents.</summary>
    public static class BaseFunctions
    {
        /// <summary>Namespace of the FDT data types; the prefix "fdt" of every FDT document.</summary>
        public const string FdtDataTypesNamespace = "x-schema:FDTDataTypesSchema.xml";

        /// <summary>Binds the prefix "x" to the namespace of the document element and "fdt" to the FDT data
        /// types, plus every prefix the document element declares.</summary>
        public static void InitializeXMLNSManager(ref XmlNamespaceManager manager, XmlNode documentElement)
        {
            manager.AddNamespace("fdt", FdtDataTypesNamespace);
            if (documentElement == null)
            {
                return;
            }
            manager.AddNamespace("x", documentElement.NamespaceURI);
            foreach (XmlAttribute attribute in documentElement.Attributes)
            {
                if (attribute.Prefix == "xmlns" && attribute.LocalName != "x")
                {
                    manager.AddNamespace(attribute.LocalName, attribute.Value);
                }
            }
        }

        private static readonly Dictionary<BUSCATEGORIES, string> CategoryIds = new Dictionary<BUSCATEGORIES, string>
        {
            { BUSCATEGORIES.Host, "036D1498-387B-11D4-86E1-00E0987270B9" },
            { BUSCATEGORIES.WirelessHART, "74D29D22-F752-40EF-A747-ACA72C791155" },
            { BUSCATEGORIES.CW_HART_SMALL, "036D1498-387B-11D4-86E1-00E0987270B9" },
            { BUSCATEGORIES.HART, "036D1498-387B-11D4-86E1-00E0987270B9" },
            { BUSCATEGORIES.BUS_HART, "036D1498-387B-11D4-86E1-00E0987270B9" },
            { BUSCATEGORIES.CW_HART_LONG, "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D" },
            { BUSCATEGORIES.CW_HART_FSK, "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D" },
            { BUSCATEGORIES.HARTWIRED, "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D" },
            { BUSCATEGORIES.CW_HART_WIRELESS, "74D29D22-F752-40EF-A747-ACA72C791155" },
            { BUSCATEGORIES.CW_HART_IP, "D122D172-F0C7-4B03-965B-512CD4C0871E" },
        };

        /// <summary>The protocol id (upper case) of the bus category; a category without a known id is named
        /// by its enum name, which no protocol id equals.</summary>
        public static string GetCategoryGUID(BUSCATEGORIES category)
        {
            string id;
            return CategoryIds.TryGetValue(category, out id) ? id : category.ToString();
        }

        /// <summary>The FDT byteArray text of the bytes: two hex digits per byte.</summary>
        public static string ConvertByteArrayToString(byte[] bytes)
        {
            StringBuilder text = new StringBuilder();
            if (bytes != null)
            {
                foreach (byte value in bytes)
                {
                    text.Append(value.ToString("X2"));
                }
            }
            return text.ToString();
        }

        /// <summary>The bytes of an FDT byteArray text (hex digits; white space between bytes is allowed).
        /// Throws FormatException for other text.</summary>
        public static byte[] ConvertStringToByteArray(string text)
        {
            string digits = (text ?? "").Replace(" ", "").Replace("\t", "").Replace("\r", "").Replace("\n", "");
            if (digits.Length % 2 != 0)
            {
                throw new FormatException("byteArray needs two hex digits per byte: " + text);
            }
            byte[] bytes = new byte[digits.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(digits.Substring(2 * i, 2), 16);
            }
            return bytes;
        }
    }
}
