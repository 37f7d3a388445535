using System;
using System.Globalization;

using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.Framework
{
    /// <summary>
    /// Holds one value of an SDK date or time type and converts it between the SDK value, text and comparisons.
    /// DATE keeps the day only; TIME keeps the time of day; TIME_VALUE and DURATION are counts of 1/32 ms; the other
    /// date/time types keep date and time.
    /// </summary>
    public class TimeHelper
    {
        /// <summary>Number of TIME_VALUE / DURATION ticks per millisecond.</summary>
        private const double _cdTicksPerMillisecond = 32.0;

        private DateTime _dtValue = DateTime.MinValue;

        public TimeHelper()
        {
        }

        /// <summary>The time of the value of the SDK type (see Set).</summary>
        public TimeHelper(enumSDKVariableType enType, long value)
        {
            Set(enType, value);
        }

        /// <summary>
        /// Takes an SDK value: a DateTime, a date/time text, an OLE automation date (double), or for TIME_VALUE and
        /// DURATION a tick count. Returns false, leaving the held value unchanged, if the value can't be read.
        /// </summary>
        public bool Set(enumSDKVariableType enType, object oValue)
        {
            DateTime dtValue;
            if (oValue is DateTime)
            {
                dtValue = (DateTime)oValue;
            }
            else if (oValue is string)
            {
                if (!DateTime.TryParse((string)oValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtValue))
                {
                    return false;
                }
            }
            else if (oValue is IConvertible && !(oValue is bool) && !(oValue is char))
            {
                try
                {
                    double dNumber = Convert.ToDouble(oValue, CultureInfo.InvariantCulture);
                    dtValue = IsTickType(enType)
                        ? DateTime.MinValue.AddMilliseconds(dNumber / _cdTicksPerMillisecond)
                        : DateTime.FromOADate(dNumber);
                }
                catch (ArgumentException)
                {
                    // Out of the range of dates.
                    return false;
                }
                catch (InvalidCastException)
                {
                    // Not a number (DBNull...).
                    return false;
                }
            }
            else
            {
                return false;
            }

            _dtValue = Normalize(enType, dtValue);
            return true;
        }

        /// <summary>Less than 0, 0 or greater than 0 as this value is before, equal to or after the other.</summary>
        public int Compare(TimeHelper pOther)
        {
            return DateTime.Compare(_dtValue, pOther._dtValue);
        }

        /// <summary>
        /// Reads a text written in the patterns for the type (date, time, or date and time separated by a space)
        /// with the given time separator and AM/PM designators. Returns false if the text doesn't match.
        /// </summary>
        public bool Parse(enumSDKVariableType enType, string strValue, string strDatePattern, string strTimePattern,
            string strTimeSeparator, string strAMDesignator, string strPMDesignator)
        {
            DateTimeFormatInfo pFormat = CreateFormat(strAMDesignator, strPMDesignator);
            pFormat.TimeSeparator = strTimeSeparator;

            DateTime dtValue;
            if (strValue == null || !DateTime.TryParseExact(strValue.Trim(), GetPattern(enType, strDatePattern, strTimePattern),
                pFormat, DateTimeStyles.AllowWhiteSpaces, out dtValue))
            {
                return false;
            }
            _dtValue = Normalize(enType, dtValue);
            return true;
        }

        /// <summary>The held value as the SDK value of the type: a tick count (UInt32) for TIME_VALUE and DURATION, else a DateTime.</summary>
        public object Get(enumSDKVariableType enType)
        {
            if (IsTickType(enType))
            {
                return (uint)Math.Round((_dtValue - DateTime.MinValue).TotalMilliseconds * _cdTicksPerMillisecond);
            }
            return _dtValue;
        }

        /// <summary>The held value written in the patterns for the type, with the given AM/PM designators.</summary>
        public string ToString(enumSDKVariableType enType, string strDatePattern, string strTimePattern,
            string strAMDesignator, string strPMDesignator)
        {
            return _dtValue.ToString(GetPattern(enType, strDatePattern, strTimePattern), CreateFormat(strAMDesignator, strPMDesignator));
        }

        private static bool IsTickType(enumSDKVariableType enType)
        {
            return enType == enumSDKVariableType.enumSDKVariableType_TIME_VALUE
                || enType == enumSDKVariableType.enumSDKVariableType_DURATION;
        }

        private static bool IsTimeType(enumSDKVariableType enType)
        {
            return enType == enumSDKVariableType.enumSDKVariableType_TIME || IsTickType(enType);
        }

        private static DateTime Normalize(enumSDKVariableType enType, DateTime dtValue)
        {
            if (enType == enumSDKVariableType.enumSDKVariableType_DATE)
            {
                return dtValue.Date;
            }
            if (enType == enumSDKVariableType.enumSDKVariableType_TIME)
            {
                return DateTime.MinValue + dtValue.TimeOfDay;
            }
            return dtValue;
        }

        /// <summary>The pattern of the type; one given pattern for both parts is used alone.</summary>
        private static string GetPattern(enumSDKVariableType enType, string strDatePattern, string strTimePattern)
        {
            if (enType == enumSDKVariableType.enumSDKVariableType_DATE)
            {
                return strDatePattern;
            }
            if (IsTimeType(enType) || strDatePattern == strTimePattern)
            {
                return strTimePattern;
            }
            return strDatePattern + " " + strTimePattern;
        }

        private static DateTimeFormatInfo CreateFormat(string strAMDesignator, string strPMDesignator)
        {
            DateTimeFormatInfo pFormat = (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone();
            pFormat.AMDesignator = strAMDesignator;
            pFormat.PMDesignator = strPMDesignator;
            return pFormat;
        }
    }
}
