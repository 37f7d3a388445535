/*
 * Reads sections, strings and integers from INI files by scanning the file text line by line, and
 * converts decimal or 0x-prefixed hex strings to uint. Each public reader goes through
 * ReadSectionLines, which collects the lines of one named section. The string and int readers
 * search those lines for a key and fall back to a default supplied by the caller.
 */
using System;
using System.Runtime.InteropServices;

namespace IniFile
{
   /// <summary>
   /// Reads INI files (the format of the Win32 profile functions). Every read swallows its exceptions and reports failure
   /// through a null or default result instead.
   /// </summary>
   [ComVisible(false)]
   public class CIniFileReader
   {
      private const char _ccKeyDivider = '\0';
      public const char _ccKeyValueDivider = '=';

      private const int _ciBaseHex = 16;
      private const string _csHexHeader = "0X";

      /// <summary>
      /// The lines of a section of an INI file ("key=value", comments and blank lines left out),
      /// or null when the file or the section is missing. Section names compare case-insensitively.
      /// </summary>
      private static System.Collections.Generic.List<string> ReadSectionLines(string sIniFile, string sCategory)
      {
         // A missing file gives null, the same result as a missing section.
         if (!System.IO.File.Exists(sIniFile))
         {
            return null;
         }
         System.Collections.Generic.List<string> lines = null;
         foreach (string raw in System.IO.File.ReadAllLines(sIniFile, System.Text.Encoding.Default))
         {
            string line = raw.Trim();
            // Only the first section with a matching name is read: the next header after it ends
            // the scan, and lines before any header are ignored.
            if (line.StartsWith("[") && line.EndsWith("]"))
            {
               if (lines != null)
               {
                  break;
               }
               if (string.Equals(line.Substring(1, line.Length - 2).Trim(), sCategory, StringComparison.OrdinalIgnoreCase))
               {
                  lines = new System.Collections.Generic.List<string>();
               }
            }
            else if (lines != null && line.Length > 0 && !line.StartsWith(";"))
            {
               // Kept lines are trimmed and may be any non-comment text, not only key=value; a
               // section that exists but has no such lines yields an empty list.
               lines.Add(line);
            }
         }
         return lines;
      }

      public CIniFileReader()
      {
      }

      //---------------------------------------------------------------
      public static string[] GetIniFileSection( string sIniFile,
                                                string sCategory)
      {
         string[] pSectionKeys = null;
         
         try
         {
            System.Collections.Generic.List<string> lines = ReadSectionLines(sIniFile, sCategory);

            // A missing or empty section gives null rather than an empty array.
            if (lines != null && lines.Count > 0)
            {
               // The "key=value" entries of the section, in file order.
               pSectionKeys = lines.ToArray();
            }
         }
         catch
         {
            pSectionKeys = null;
         }
         return pSectionKeys;
      }   

      //---------------------------------------------------------------
      public static string GetIniFileString( string sIniFile,
                                          string sCategory, 
                                          string sKey, 
                                          string sDefaultValue)
      {
         // A missing file, section or key, or any exception, returns sDefaultValue unchanged.
         string sValue = sDefaultValue;
         try
         {
            System.Collections.Generic.List<string> lines = ReadSectionLines(sIniFile, sCategory);
            if (lines != null)
            {
               foreach (string line in lines)
               {
                  // Splits at the first '=', so "a=b=c" has key "a" and value "b=c"; a line with
                  // nothing before '=' never matches, and the first matching key wins.
                  int iDivider = line.IndexOf(_ccKeyValueDivider);
                  if (iDivider > 0 && string.Equals(line.Substring(0, iDivider).Trim(), sKey, StringComparison.OrdinalIgnoreCase))
                  {
                     // The value without surrounding blanks and quotes, as the profile functions hand it out.
                     sValue = line.Substring(iDivider + 1).Trim().Trim('"');
                     break;
                  }
               }
            }
         }
         catch
         {
            sValue = sDefaultValue;
         }
         return sValue;
      }	

      //---------------------------------------------------------------
      public static int GetIniFileInt(   string sIniFile,
                                       string sCategory, 
                                       string sKey, 
                                       int iValue)
      {
         // A null default tells a missing key apart from a present one, so iValue is returned as
         // given when the key is absent.
         string sValue = GetIniFileString(   sIniFile,
                                          sCategory,
                                          sKey,
                                          null);
         if(sValue != null)
         {
            try
            {
               // Only decimal text converts; "0x10" or "12,5" throws, and the default is kept.
               iValue = Convert.ToInt32(sValue.Trim());
            }
            catch
            {
            }
         }
         return iValue;
      }

      //---------------------------------------------------------------
      public static bool NbrString2uint(  string sNbr, 
                                          out uint uiValue)
      {
         bool bConverted = false;
         uiValue = 0;

         if (sNbr != null)
         {
            // Upper-casing lets both the "0x" and "0X" prefixes match.
            sNbr = sNbr.Trim().ToUpper();

            if (sNbr.StartsWith(_csHexHeader))
            {
               try
               {
                  sNbr = sNbr.Substring(_csHexHeader.Length);
                  // Example: "0x1A" gives 26; text after the prefix that is not valid hex, or that
                  // exceeds 32 bits, returns false with uiValue 0.
                  uiValue = Convert.ToUInt32(sNbr, _ciBaseHex);
                  bConverted = true;
               }
               catch
               {
               }
            }
            else
            {
               try
               {
                  // Plain decimal, so " 26 " gives 26; negative or non-numeric text returns false
                  // with uiValue 0.
                  uiValue = Convert.ToUInt32(sNbr);
                  bConverted = true;
               }
               catch
               {
               }
            }
         }

         return bConverted;
      }

   }
}
