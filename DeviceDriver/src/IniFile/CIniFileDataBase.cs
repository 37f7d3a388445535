/*
 * Loads a device database from an INI file into a two-level table of manufacturers and their
 * device types, then answers lookups by manufacturer ID and device ID. The constructor runs four
 * stages in order: it checks an MD5 checksum over the file's leading bytes, reads exactly one
 * version entry, loads each manufacturer together with its own device section, and fills all-zero
 * device records from a reserved minimum-values record. Each stage runs only if every earlier one
 * succeeded, so a failed checksum leaves the table empty. Section text comes from CIniFileReader,
 * and CIniFileDeviceType parses each device line.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Collections;
using System.IO;

namespace IniFile
{
   public class CIniFileDataBase
   {
      /// <summary>
      /// Name of the section that must hold exactly one non-empty key=value entry; that entry's
      /// value becomes _sVersion.
      /// </summary>
      private const string _csIniFileVersion = "File Version"; 
      
      /// <summary>
      /// Section name passed to the reader; the bracketed form below is searched for in the raw
      /// file text to find where the hashed region ends.
      /// </summary>
      private const string _csIniChecksum = "Checksum";
      private const string _csIniChecksumSection = "[Checksum]";

      private const string _csIniManfuSection = "Manufacturers";

      /// <summary>
      /// Device sections are named from the manufacturer ID: this prefix, eight upper-case hex
      /// digits, then the tail, so ID 255 gives "0x000000FF Devices".
      /// </summary>
      private const string _csDeviceSectionHead = "0x";
      private const string _csDeviceSectionTail = " Devices";

      private const string _csFormatHex = "x";

      private const char _ccNewLine       = '\n';                        // Line Feed
      private const char _ccCarriageReturn   = '\r';                     // Carriage Return

      private const int _ciHexadecimalBase   = 16;
      private const int _ciHexByteCharLen    = 2;
      private const int _ciHexDigitsUInt32   = 8;
      private const char _ccNumberPadChar    = '0';

      /// <summary>
      /// Manufacturer 0xFF, device 0 is the record whose values replace the all-zero values of
      /// other devices; see MinValueDeviceType.
      /// </summary>
      private const uint _cuiManufacturerReserved = 0xFF;
      private const uint _cuiMinimumDevice   = 0x0;

      private string _sVersion = null;

      /// <summary>
      /// Set only at the end of the constructor, true when every loading stage succeeded.
      /// </summary>
      private bool _bInitialized = false;
      
      // Structure for all devices:
      //
      // Manufacturer: ID, Name
      //    |
      //     --> Devicetypes: ID, Information
      //          |
      //           --> Device Information: Name, 
      //                                    operating Voltage, 
      //                                    operating time, 
      //                                    current, 
      //                                    startup voltage, 
      //                                    startup time, 
      private Hashtable _htManufacturers = new Hashtable();
                  
      //-----------------------------------------------------------------
      //-----------------------------------------------------------------

      public CIniFileDataBase(string sIniFile)
      {
         // Stays false unless the checksum section exists and its value matches; every later stage
         // is gated on this flag.
         bool bFileOk = false;
         
         String[] sChecksumEntrys = CIniFileReader.GetIniFileSection(sIniFile, _csIniChecksum);
         
         if (sChecksumEntrys != null && sChecksumEntrys.Length > 0)
         {
            // Only the first line of the section is used; its first 32 characters are read as the
            // 16 MD5 bytes in hex, two characters per byte.
            string sChecksum = sChecksumEntrys[0];

            if (sChecksum != null && sChecksum != string.Empty)
            {
               byte[] byFile = null;
               byte[] btCompareData = null;
               
               int i = 0;

               try
               {
                  // Reads the whole file as raw bytes, because the hash covers bytes and not
                  // decoded text; any I/O failure just marks the file as bad.
                  FileStream file = new FileStream(sIniFile, FileMode.Open, FileAccess.Read);
                  BinaryReader reader = new BinaryReader(file);
                  byFile = reader.ReadBytes((int)file.Length);
                  reader.Close();
                  bFileOk = true;
               }
               catch
               {
                  bFileOk = false;
               }

               if (bFileOk)
               {
                  // Code page 28591 (ISO-8859-1) maps each byte to exactly one char, so a char
                  // index in sFile is also a byte offset into byFile, which the hash length below
                  // relies on.
                  string sFile = System.Text.Encoding.GetEncoding(28591).GetString(byFile);
                  
                  // Starts just past the "[Checksum]" header text.
                  i = sFile.IndexOf(_csIniChecksumSection) + _csIniChecksumSection.Length;
                  
                  char ch = '\0';

                  // Skips the rest of the header line, up to and including its first line-break
                  // character.
                  do 
                  {
                     if (i >= sFile.Length)
                     {
                        break;
                     }

                     ch = sFile[i];

                     i++;
                  } 
                  while (ch != _ccNewLine && ch != _ccCarriageReturn);
                  
                  // Skips any further CR or LF characters; the loop also consumes the first
                  // character after them, which i-- then steps back over.
                  do 
                  {
                     if (i >= sFile.Length)
                     {
                        break;
                     }

                     ch = sFile[i];

                     i++;
                  } 
                  while (ch == _ccNewLine || ch == _ccCarriageReturn);
                  i--;

                  // Hashes bytes 0 to i-1, that is, everything through the [Checksum] header line
                  // and its line break, so the checksum line and all later text lie outside the
                  // hash. Example: if "[Checksum]" starts at offset 190 and is followed by CR LF,
                  // i ends at 202 and bytes 0 to 201 are hashed.
                  btCompareData = new MD5CryptoServiceProvider().ComputeHash(byFile, 0, i);
                  
                  for (i = 0; i < btCompareData.Length; i++)
                  {
                     // Hash byte i is compared with characters 2i and 2i+1, so byte 3 is compared
                     // with characters 6 and 7; the first mismatch fails the file.
                     if (btCompareData[i] != Convert.ToByte(sChecksum.Substring(i + i, _ciHexByteCharLen), _ciHexadecimalBase))
                     {
                        bFileOk = false;
                        break;
                     }
                  }
               }
            }
         }

         if (bFileOk)
         {
            // The section must exist; a null result, for a section that is missing or has no
            // lines, fails the file.
            String[] sFileVersion = CIniFileReader.GetIniFileSection(sIniFile, _csIniFileVersion);

            if (sFileVersion == null)
            {
               bFileOk = false;
            }
            else
            {
               for (int i=0; i < sFileVersion.Length; i++)
               {
                  string strLine = sFileVersion[i];
                  if (strLine != null && strLine != string.Empty)
                  {
                     int iValuePos = strLine.IndexOf(CIniFileReader._ccKeyValueDivider);
                     if (iValuePos > 0)
                     {
                        string sKey = strLine.Substring(0, iValuePos).Trim();
                        string sValue = strLine.Substring(iValuePos + 1).Trim();
                        if (sKey != null && sKey != string.Empty && sValue != null && sValue != string.Empty)
                        {
                           // A second non-empty entry fails the file, so only one version is
                           // allowed; a section whose lines all lack a key or a value leaves
                           // _sVersion null and still passes.
                           if (_sVersion == null)
                           {
                              _sVersion = sValue;
                           }
                           else
                           {
                              bFileOk = false;
                           }
                        }
                     }
                  }
               }									
            }
         }

         if (bFileOk)
         {
            // A missing Manufacturers section is not an error; the table then stays empty.
            String[] sManufacturers = CIniFileReader.GetIniFileSection(sIniFile, _csIniManfuSection);

            if (sManufacturers != null)
            {
               for (int i=0; i < sManufacturers.Length; i++)
               {
                  string strLine = sManufacturers[i];
                  if (strLine != null && strLine != string.Empty)
                  {
                     int iValuePos = strLine.IndexOf(CIniFileReader._ccKeyValueDivider);
                     if (iValuePos > 0)
                     {
                        string sKey = strLine.Substring(0, iValuePos).Trim();
                        string sValue = strLine.Substring(iValuePos + 1).Trim();
                        if (sKey != null && sKey != string.Empty && sValue != null && sValue != string.Empty)
                        {
                           uint uiManufId = 0;
                           // Keys may be decimal or 0x-prefixed hex. A line is skipped when its
                           // key does not parse, when it has no '=' after the first character, or
                           // when its key or value is empty.
                           if (CIniFileReader.NbrString2uint(sKey, out uiManufId))
                           {
                              // A repeated manufacturer ID renames the existing entry, and its
                              // device section is read again, replacing devices that have the same
                              // IDs.
                              Add(uiManufId, sValue);

                              // Example: ID 0x1A gives section "0x0000001A Devices".
                              string sManufSection = _csDeviceSectionHead + uiManufId.ToString(_csFormatHex).PadLeft(_ciHexDigitsUInt32, _ccNumberPadChar).ToUpper() + _csDeviceSectionTail;
                              String[] sDeviceTypes = CIniFileReader.GetIniFileSection(sIniFile, sManufSection);
                              if (sDeviceTypes != null)
                              {
                                 for (int j = 0; j < sDeviceTypes.Length; j++)
                                 {
                                    strLine = sDeviceTypes[j];
                                    if (strLine != null && strLine != string.Empty)
                                    {
                                       iValuePos = strLine.IndexOf(CIniFileReader._ccKeyValueDivider);
                                       if (iValuePos > 0)
                                       {
                                          sKey = strLine.Substring(0, iValuePos).Trim();
                                          sValue = strLine.Substring(iValuePos + 1).Trim();
                                          if (sKey != null && sKey != string.Empty && sValue != null && sValue != string.Empty)
                                          {
                                             uint uiDeviceId = 0;
                                             // The parsed device ID is stored as the key exactly
                                             // as written, with no bits masked off.
                                             if (CIniFileReader.NbrString2uint(sKey, out uiDeviceId))
                                             {
                                                AddDevice(uiManufId, uiDeviceId, sValue);
                                             }
                                          }
                                       }
                                    }
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }   
         }

         if (bFileOk)
         {
            // Find minimum values for resetting those invalid values
            CIniFileDeviceType dtHelper = MinValueDeviceType;

            // dtHelper is the stored 0xFF/0 record itself when present, or a fresh all-zero
            // object, in which case all-zero devices stay zero.
            foreach (CIniFileManufacturer manufacturer in _htManufacturers.Values)
            {
               System.Collections.ICollection c = manufacturer.DeviceTypeKeys();
               if (c != null)
               {
                  foreach (uint uiDeviceId in c)
                  {
                     CIniFileDeviceType dt = manufacturer.DeviceData(uiDeviceId);
                     if (dt != null)
                     {
                        // Only records whose five numeric values are all zero are filled, such as
                        // a device line with fewer than six fields; the description is kept.
                        if (dt.ValuesZero)
                        {
                           // The device objects are references held in the manufacturer's table,
                           // so these assignments update the stored records in place.
                           dt.OperatingTime    = dtHelper.OperatingTime;
                           dt.OperatingVoltage = dtHelper.OperatingVoltage;
                           dt.StartupCurrent   = dtHelper.StartupCurrent;
                           dt.StartupTime      = dtHelper.StartupTime;
                           dt.StartupVoltage   = dtHelper.StartupVoltage;
                        }
                     }
                  }
               }
            }
         }

         _bInitialized = bFileOk;
      }

      //---------------------------------------------------------------
      protected void Add(  uint uiManufId,
                        string sManufName)
      {
         // Keys are boxed uint values, so lookups must pass a uint; an existing manufacturer is
         // renamed and keeps its devices.
         if (_htManufacturers.Contains(uiManufId))
         {
            CIniFileManufacturer mh = _htManufacturers[uiManufId] as CIniFileManufacturer;
            if (mh != null)
            {
               mh.ManfacturerName = sManufName;
            }
         }
         else
         {
            _htManufacturers.Add(uiManufId, new CIniFileManufacturer(sManufName));
         }
      }

      //---------------------------------------------------------------
      protected void AddDevice(  uint uiManufId,
                              uint uiDeviceId,
                              string SDeviceData)
      {
         // A device for an unknown manufacturer creates one named by its decimal ID, for example
         // "26" for 0x1A; the constructor always calls Add first, so this path matters only for
         // calls not preceded by Add.
         if (!_htManufacturers.Contains(uiManufId))
         {
            Add(uiManufId, uiManufId.ToString());
         }
         CIniFileManufacturer manufh = _htManufacturers[uiManufId] as CIniFileManufacturer;
         // An existing device ID is replaced by the new record.
         manufh.Add(uiDeviceId, SDeviceData);
      }

      //---------------------------------------------------------------
      public bool ContainsId(uint uiManufId)
      {
         return (_htManufacturers.ContainsKey(uiManufId));
      }

      //---------------------------------------------------------------
      public string Name(uint uiManufId)
      {
         // Unknown IDs give an empty string rather than null.
         string sName = string.Empty;

         if (ContainsId(uiManufId))
         {
            CIniFileManufacturer mh = _htManufacturers[uiManufId] as CIniFileManufacturer;
            if (mh != null)
            {
               sName = mh.ManfacturerName;
            }
         }

         return sName;
      }

      //---------------------------------------------------------------
      public bool ContainsDeviceId(uint uiManufId,
                              uint uiDeviceId)
      {
         bool bIsContained = false;
         
         // Example: device 0x1234 with manufacturer 0 is looked up under manufacturer 0x12, while
         // the device key stays 0x1234.
         if (uiManufId == 0) // manufacturer ID is part of deviceID
         {
            uiManufId = uiDeviceId >> 8;
         }

         if (ContainsId(uiManufId))
         {
            CIniFileManufacturer mh = _htManufacturers[uiManufId] as CIniFileManufacturer;
            if (mh != null)
            {
               bIsContained = mh.ContainsId(uiDeviceId);
            }
         }

         return bIsContained;
      }

      //---------------------------------------------------------------
      public CIniFileDeviceType DeviceData(  uint uiManufId,
                                          uint uiDeviceId)
      {
         CIniFileDeviceType dt = null;
         CIniFileManufacturer mh = null;

         // Uses the same derivation as ContainsDeviceId. The result is null when the manufacturer
         // or device is unknown; otherwise it is the stored object, so changes made by the caller
         // change the database.
         if (uiManufId == 0) // manufacturer ID is part of deviceID
         {
            uiManufId = uiDeviceId >> 8;
         }

         if (ContainsId(uiManufId))
         {
            mh = _htManufacturers[uiManufId] as CIniFileManufacturer;
            if (mh != null)
            {
               dt = mh.DeviceData(uiDeviceId);
            }
         }

         return dt;
      }
      
      //---------------------------------------------------------------
      public CIniFileDeviceType MinValueDeviceType
      {
         get
         {
            // Returns the stored record itself rather than a copy, or a new all-zero object on
            // each call when the record is absent.
            CIniFileDeviceType dt = DeviceData(_cuiManufacturerReserved, _cuiMinimumDevice);

            if (dt == null)
            {
               dt = new CIniFileDeviceType();
            }
            return dt;
         }
      }
   }
}
