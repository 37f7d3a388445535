namespace ZenbeFen.GenericUI.Framework
{
    using System;
    using System.Text;

    /// <summary>
    /// GenericUI Framework: comparing and printing SDK values (scalars and arrays).
    /// </summary>
    public partial class CCommonUsed
    {
        /// <summary>
        /// Compares two SDK values by content: numbers by value whatever their boxed type (5 equals 5.0), arrays
        /// element by element with the same dimensions, everything else with Equals. Two nulls are equal.
        /// </summary>
        public static bool VarEquals(object oValue1, object oValue2)
        {
            if (oValue1 == null || oValue2 == null)
            {
                return oValue1 == null && oValue2 == null;
            }

            Array aValue1 = oValue1 as Array;
            Array aValue2 = oValue2 as Array;
            if (aValue1 != null || aValue2 != null)
            {
                return aValue1 != null && aValue2 != null && ArrayEquals(aValue1, aValue2);
            }

            if (IsNumber(oValue1) && IsNumber(oValue2))
            {
                if (oValue1 is double || oValue1 is float || oValue2 is double || oValue2 is float)
                {
                    return Convert.ToDouble(oValue1) == Convert.ToDouble(oValue2);
                }
                return Convert.ToDecimal(oValue1) == Convert.ToDecimal(oValue2);
            }

            return oValue1.Equals(oValue2);
        } // VarEquals


        private static bool ArrayEquals(Array aValue1, Array aValue2)
        {
            if (aValue1.Rank != aValue2.Rank)
            {
                return false;
            }
            for (int iDimension = 0; iDimension < aValue1.Rank; iDimension++)
            {
                if (aValue1.GetLength(iDimension) != aValue2.GetLength(iDimension))
                {
                    return false;
                }
            }

            // Both arrays have the same shape, so their elements pair up in enumeration order.
            System.Collections.IEnumerator pItems2 = aValue2.GetEnumerator();
            foreach (object oItem1 in aValue1)
            {
                pItems2.MoveNext();
                if (!VarEquals(oItem1, pItems2.Current))
                {
                    return false;
                }
            }
            return true;
        } // ArrayEquals


        private static bool IsNumber(object oValue)
        {
            switch (Type.GetTypeCode(oValue.GetType()))
            {
                case TypeCode.SByte:
                case TypeCode.Byte:
                case TypeCode.Int16:
                case TypeCode.UInt16:
                case TypeCode.Int32:
                case TypeCode.UInt32:
                case TypeCode.Int64:
                case TypeCode.UInt64:
                case TypeCode.Single:
                case TypeCode.Double:
                case TypeCode.Decimal:
                    return true;
                default:
                    return false;
            }
        } // IsNumber


        /// <summary>
        /// Converts an array to a string with the elements' string representations separated by the EOL
        /// character; the elements of a multi-dimension array are prefixed with their index ("[i,j]=").
        /// </summary>
        /// <param name="array">the array</param>
        /// <param name="iMaxItems">the number of elements shown at most, followed by "..." if there are more; 0 shows all</param>
        public static string ConvertArrayToString(Array array, int iMaxItems)
        {
            StringBuilder sb = new StringBuilder();
            int[] aiIndex = new int[array.Rank];
            int iCount = 0;

            foreach (object oItem in array)
            {
                if (iMaxItems > 0 && iCount == iMaxItems)
                {
                    sb.Append("...");
                    break;
                }
                if (array.Rank > 1)
                {
                    sb.Append(MultiDimensionArrayIndexToString(aiIndex)).Append('=');
                    NextIndex(array, aiIndex);
                }
                sb.Append(oItem).Append('\n');
                iCount++;
            }
            return sb.ToString();
        } // ConvertArrayToString


        /// <summary>
        /// Steps an index vector to the next element in the order arrays are enumerated (last dimension fastest).
        /// </summary>
        private static void NextIndex(Array array, int[] aiIndex)
        {
            for (int iDimension = aiIndex.Length - 1; iDimension >= 0; iDimension--)
            {
                if (++aiIndex[iDimension] < array.GetLength(iDimension))
                {
                    return;
                }
                aiIndex[iDimension] = 0;
            }
        } // NextIndex


        /// <summary>
        /// Checks whether every item of an array is a value (not null, of a value type).
        /// </summary>
        /// <param name="array">array to be checked</param>
        /// <param name="bNestedArrays">true to accept items that are arrays of value items themselves</param>
        /// <returns>true if the array is an array of value items</returns>
        public static bool IsArrayOfValueTypeItems(Array array, bool bNestedArrays)
        {
            foreach (object oItem in array)
            {
                Array aNested = oItem as Array;
                if (aNested != null)
                {
                    if (!bNestedArrays || !IsArrayOfValueTypeItems(aNested, true))
                    {
                        return false;
                    }
                }
                else if (oItem == null || !oItem.GetType().IsValueType)
                {
                    return false;
                }
            }
            return true;
        } // IsArrayOfValueTypeItems
    }
}
