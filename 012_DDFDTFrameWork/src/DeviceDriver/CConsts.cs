/*
 * Provides an extension method that turns an enumTLO member into a name string with optional
 * numeric index suffixes.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace DeviceDriver
{
	internal static class CConsts
	{
		internal const string _cstrIndexPrefix = "_";
		public static string GetEnumDescription(this Enum value, params int[] index)
		{
			string description = string.Empty;
			switch ((enumTLO)value)
			{
				case enumTLO.__DDC_ADDONS_0___DDC__DATASETMODIFIED:
				case enumTLO.__DDC_ADDONS_0___DDC__IDENTCHECKRESULT:
				case enumTLO.__DDC_ADDONS_0_DDC_MENU_TOP:

					// Only these three members use their Description attribute text, which stays
					// empty if none is present; all other members use the member name.
					FieldInfo fieldInfo = value.GetType().GetField(value.ToString());           
					DescriptionAttribute[] attributes = (DescriptionAttribute[])fieldInfo.
						GetCustomAttributes(typeof(DescriptionAttribute), false);

					if (attributes.Length > 0)
					{
						description = attributes [0].Description;
					}

					break;
				default:
					description = value.ToString();
					break;

			}
			if (index != null)
			{
				// Each index is appended after an underscore; for example, indexes 2 and 5 add
				// "_2_5".
				foreach(int i in index)
				{
					description += CConsts._cstrIndexPrefix + i;
				}
			}

			return description;
		}

	}
}
