/*
 * Holds one device type's description and five electrical values, either parsed from a
 * semicolon-separated INI value or set directly. The string constructor fills the fields by column
 * position, and the properties expose them. ValuesZero reports whether all five numbers are still
 * zero, and CalcMaxValues raises each field to the larger of its own value and another record's.
 */
using System;
using System.Globalization;

namespace IniFile
{
   public class CIniFileDeviceType
   {
      /// <summary>
      /// Column positions in a device line: label; startup voltage; startup time; startup current;
      /// operating voltage; operating time.
      /// </summary>
      private const int _ciDeviceColumnLabel        = 0;
      private const int _ciDeviceColumnStartupVoltage  = 1;
      private const int _ciDeviceColumnStartupTime  = 2;
      private const int _ciDeviceColumnStartupCurrent = 3;
      private const int _ciDeviceColumnOperatingVoltage = 4;
      private const int _ciDeviceColumnOperatingTime = 5;
      private const int _ciDeviceColumnsNoData = 1;

      private readonly char[] _cacInfoSplitChar = new char[] { ';' };

      private string _strDescription = string.Empty;
      private float _fStartupVoltage = 0;
      private UInt16 _uiStartupTime = 0;
      private float _fStartupCurrent = 0;
      private float _fOperatingVoltage = 0;
      private UInt16 _uiOperatingTime = 0;

      public CIniFileDeviceType()
      {
      }

      //-------------------------------------------------
      public CIniFileDeviceType( string strDescription,
                              float fStartupVoltage,
                              UInt16 uiStartupTime,
                              float fStartupCurrent,
                              float fOperatingVoltage,
                              UInt16 uiOperatingTime)
      {
         _strDescription = strDescription;
         _fStartupVoltage = fStartupVoltage;
         _uiStartupTime = uiStartupTime;
         _fStartupCurrent = fStartupCurrent;
         _fOperatingVoltage = fOperatingVoltage;
         _uiOperatingTime = uiOperatingTime;
      }

      //-------------------------------------------------
      public CIniFileDeviceType( string sDeviceData)
      {
         // Example: "Lamp;12,5;100;0,3;12;500" splits into six fields, giving startup voltage
         // 12.5, startup time 100, current 0.3, operating voltage 12 and operating time 500.
         string[] arr = sDeviceData.Split(_cacInfoSplitChar);

         if (arr.Length >= _ciDeviceColumnsNoData)
         {
            _strDescription = arr[_ciDeviceColumnLabel];

            // Values are parsed only when at least six fields exist; a shorter line sets just the
            // description and leaves all numbers at zero.
            if (arr.Length > _ciDeviceColumnOperatingTime)
            {
               // Parsing stops at the first bad field: earlier fields keep their values, later
               // ones stay zero, and no error is reported.
               try
               {
                  // German number format, so a comma is the decimal separator ("12,5" is 12.5) and
                  // a dot is not taken as the decimal point.
                  IFormatProvider format = CultureInfo.CreateSpecificCulture("de-DE").NumberFormat;
                  _fStartupVoltage = Convert.ToSingle(arr[_ciDeviceColumnStartupVoltage], format);
                  // Times are parsed as floats and then rounded to a UInt16, so "2,6" gives 3; a
                  // negative value or one above 65535 throws and is caught below.
                  _uiStartupTime = Convert.ToUInt16(Convert.ToSingle(arr[_ciDeviceColumnStartupTime], format));
                  _fStartupCurrent = Convert.ToSingle(arr[_ciDeviceColumnStartupCurrent], format);
                  _fOperatingVoltage = Convert.ToSingle(arr[_ciDeviceColumnOperatingVoltage], format);
                  _uiOperatingTime = Convert.ToUInt16(Convert.ToSingle(arr[_ciDeviceColumnOperatingTime], format));
               }
               catch (Exception)
               {
               }
            }
         }
      }

      //-------------------------------------------------
      public CIniFileDeviceType(CIniFileDeviceType src)
      {
         // A null source leaves an empty description and all values at zero.
         if (src != null)
         {
            _strDescription    = src._strDescription;
            _fStartupVoltage   = src.StartupVoltage;
            _uiStartupTime     = src.StartupTime;
            _fStartupCurrent   = src.StartupCurrent;
            _fOperatingVoltage = src.OperatingVoltage;
            _uiOperatingTime   = src.OperatingTime;
         }
      }

      //-------------------------------------------------
      public string Description
      {
         get
         {
            return _strDescription;
         }
         set
         {
            _strDescription = value;
         }
      }

      //-------------------------------------------------
      public float StartupVoltage
      {
         get
         {
            return _fStartupVoltage;
         }
         set
         {
            _fStartupVoltage = value;
         }
      }

      //-------------------------------------------------
      public UInt16 StartupTime
      {
         get
         {
            return _uiStartupTime;
         }
         set
         {
            _uiStartupTime = value;
         }
      }

      //-------------------------------------------------
      public float StartupCurrent
      {
         get
         {
            return _fStartupCurrent;
         }
         set
         {
            _fStartupCurrent = value;
         }
      }

      //-------------------------------------------------
      public float OperatingVoltage
      {
         get
         {
            return _fOperatingVoltage;
         }
         set
         {
            _fOperatingVoltage = value;
         }
      }

      //-------------------------------------------------
      public UInt16 OperatingTime
      {
         get
         {
            return _uiOperatingTime;
         }
         set
         {
            _uiOperatingTime = value;
         }
      }

      //-------------------------------------------------
      public bool ValuesZero
      {
         get
         {
            // Compares exactly with zero and ignores the description; the database uses this to
            // find records to fill with minimum values.
            return (_fStartupVoltage == 0 && 
                     _uiStartupTime == 0 &&
                     _fStartupCurrent == 0 &&
                     _fOperatingVoltage == 0 && 
                     _uiOperatingTime == 0);
         }
      }

      //-------------------------------------------------
      public void CalcMaxValues(CIniFileDeviceType dtNewValues)
      {
         // Each field takes the larger value on its own: a startup voltage of 5 against a new 7
         // gives 7, while a smaller new time leaves the time unchanged. The description is not
         // touched.
         CalcMax(dtNewValues.StartupVoltage, ref _fStartupVoltage);
         CalcMax(dtNewValues.StartupTime, ref _uiStartupTime);
         CalcMax(dtNewValues.StartupCurrent, ref _fStartupCurrent);
         CalcMax(dtNewValues.OperatingVoltage, ref _fOperatingVoltage);
         CalcMax(dtNewValues.OperatingTime, ref _uiOperatingTime);
      }

      private void CalcMax(float fNewValue, ref float fMax)
      {
         if (fNewValue > fMax)
         {
            fMax = fNewValue;
         }
      }

      private void CalcMax(ushort uiNewValue, ref ushort uiMax)
      {
         if (uiNewValue > uiMax)
         {
            uiMax = uiNewValue;
         }
      }
   }
}
