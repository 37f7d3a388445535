using System;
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
