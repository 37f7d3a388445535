using System;
using System.Reflection;
using System.ComponentModel;

namespace DeviceDriver
{
    internal class CConsts
    {
        #region constants / special functionz
        /// <summary>
        /// Name prefix for index.
        /// </summary>
        internal const string _cstrIndexPrefix = "_";
        #endregion

        #region c'tors and d'tors
        /// <summary>
        /// c'tor
        /// </summary>
        internal CConsts()
        {
        }
        #endregion

        #region functions
        /// <summary>
        /// This function returns the description of a given enum value.
        /// </summary>
        /// <param name="value">Enum value of wich description should be returned.</param>
        /// <param name="index">List of indexer.</param>
        /// <returns>Description of specified enum value.</returns>
        public static string GetEnumDescription(System.Enum value, params int[] index)
        {
            string strDescription = string.Empty;
            // The value is cast to enumTLO, so a value of another enum type is compared by its
            // underlying number.
            switch ((enumTLO)value)
            {
                case enumTLO.__DDC_ADDONS_0___DDC__DATASETMODIFIED:
                case enumTLO.__DDC_ADDONS_0___DDC__IDENTCHECKRESULT:
                case enumTLO.__DDC_ADDONS_0_DDC_MENU_TOP:
                case enumTLO.__DDC_ADDONS_0___DDC__HOSTLOCALE:
                    // Only these four members read a DescriptionAttribute; every other member
                    // returns its name as text.
                    FieldInfo fi = value.GetType().GetField(value.ToString());
                    DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
                    // If there is no DescriptionAttribute, the result stays an empty string.
                    if (attributes.Length > 0)
                    {
                        strDescription = attributes[0].Description;
                    }
                    break;
                default:
                    strDescription = value.ToString();
                    break;
            }
            // Each index is appended with the prefix, for example indexes 2 and 5 give "Name_2_5".
            // An empty index list leaves the text unchanged.
            if (null != index)
            {
                foreach (int i in index)
                {
                    strDescription += CConsts._cstrIndexPrefix + i;
                }
            }
            return strDescription;
        }
        #endregion

    }
}
