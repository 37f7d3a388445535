using System;
using System.Runtime.InteropServices;

namespace IniFile
{
   /// <summary>
   /// Wraps the Win32 profile functions. Every read swallows its exceptions and reports failure
   /// through a null or default result instead.
   /// </summary>
   [ComVisible(false)]
   public class CIniFileReader
   {
      /// <summary>
      /// Buffer size in characters for every profile read. Longer sections or values come back
      /// truncated.
      /// </summary>
      private const int _ciMaxValueLength = 32767;

      private const char _ccKeyDivider = '\0';
      public const char _ccKeyValueDivider = '=';

      private const int _ciBaseHex = 16;
      private const string _csHexHeader = "0X";

      [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
      [return: MarshalAs(UnmanagedType.I4)]
      private static extern int GetPrivateProfileString( [MarshalAs(UnmanagedType.LPWStr)]string lpAppName,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpKeyName,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpDefault,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpReturnString,
                                                         [MarshalAs(UnmanagedType.I4)]int nSize,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpFilename);

      [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
      [return: MarshalAs(UnmanagedType.I4)]
      private static extern int WritePrivateProfileString([MarshalAs(UnmanagedType.LPWStr)]string lpAppName,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpKeyName,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpString,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpFilename);

      [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileSectionW", SetLastError = true, CharSet = CharSet.Unicode, ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
      [return: MarshalAs(UnmanagedType.I4)]
      private static extern int GetPrivateProfileSection([MarshalAs(UnmanagedType.LPWStr)]string lpAppName,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpReturnedString,
                                                         [MarshalAs(UnmanagedType.U4)]uint nSize,
                                                         [MarshalAs(UnmanagedType.LPWStr)]string lpFileName);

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
            // The pre-filled string is the buffer the native call writes into through the LPWStr
            // marshaling. Its length must match the size passed below.
            string pReturnedString  = new string(' ', _ciMaxValueLength);

            int iNbrOfChars = GetPrivateProfileSection(  sCategory,
                                                         pReturnedString,
                                                         (uint)_ciMaxValueLength,
                                                         sIniFile);

            // Zero means the section is missing or empty, and the caller then gets null rather
            // than an empty array.
            if (iNbrOfChars > 0)
            {
               // The section comes back as "key=value" entries, each ended by NUL. The split also
               // yields empty strings from the terminators and from unused buffer space, so
               // callers must skip empty entries.
               pSectionKeys = pReturnedString.Split('\0');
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
         // Buffer for the native call, sized to match the length passed to it.
         string sValue  = new string(' ', _ciMaxValueLength);
         try
         {
            int iNbrOfChars = GetPrivateProfileString( sCategory, 
                                                      sKey, 
                                                      sDefaultValue, 
                                                      sValue, 
                                                      _ciMaxValueLength,
                                                      sIniFile);

            // Only the text before the first NUL is the value. The rest is terminator and
            // untouched padding.
            sValue = sValue.Split('\0')[0];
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
         // The default passed here is null. A missing key, a call failure or a non-numeric value
         // therefore leaves iValue as the caller's default.
         string sValue = GetIniFileString(   sIniFile,
                                          sCategory,
                                          sKey,
                                          null);
         if(sValue != null)
         {
            try
            {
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
            // Upper-casing lets the prefix check match "0x" as well as "0X".
            sNbr = sNbr.Trim().ToUpper();

            if (sNbr.StartsWith(_csHexHeader))
            {
               try
               {
                  sNbr = sNbr.Substring(_csHexHeader.Length);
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
