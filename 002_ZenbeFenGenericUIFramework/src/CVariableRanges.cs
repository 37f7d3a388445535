/*
 * Checks whether a value lies inside a set of closed intervals that the constructor builds once
 * from a flat array of bounds. The intervals live in a private list of nested CRangeInterval
 * objects. Each one is filled by Add with a lower bound and then an upper bound, and a null bound
 * leaves that side open. There is one CheckValue overload per supported primitive type, plus one
 * that works on a time helper. The object overload dispatches on the runtime type code to the
 * typed overloads. A typed check accepts the value when the list is empty or when any one interval
 * contains it, converting the bounds to the value's type on every call.
 */
using System;

namespace ZenbeFen.GenericUI.Framework
{
    public partial class CVariableRanges
    {
        #region members
        /// <summary>
        /// Holds the CRangeInterval entries that the checks visit in order. Every CheckValue loop
        /// casts each entry to CRangeInterval, so only that type may be stored here. An empty list
        /// means no restriction: each overload then returns true, except for a null object or a
        /// null string.
        /// </summary>
        private System.Collections.ArrayList _alIntervals = new System.Collections.ArrayList();
        #endregion members

        /// <summary>
        /// A null array throws ArgumentNullException before any other work.
        /// </summary>
        public CVariableRanges(System.Array aRanges)
        {
            if (aRanges == null)
            {
                throw new System.ArgumentNullException("aRanges");
            }

            // TypeCode's default value is TypeCode.Empty. It is handed by reference to the
            // extraction step together with a new, empty interval, so afterwards the constructor
            // can inspect the last interval that was being filled.
            System.TypeCode enRangesTypeCode = new System.TypeCode();
            CRangeInterval interval = new CRangeInterval();

            // Locking on the array's SyncRoot only excludes other code that takes the same lock. A
            // writer that does not lock on this root can still change the array while it is read.
            lock (aRanges.SyncRoot)
            {
                // Extract intervals from ranges
                ExtractIntervals(aRanges, ref enRangesTypeCode, ref interval);

                // Check whether all intervals are initialized
                if (!interval.IsEmpty && !interval.IsInitialzed)
                {
                    // Reached only when the last interval has a lower bound but no upper bound,
                    // the state the message reports as an odd item count. An interval that is
                    // still empty, or that has both bounds, passes.
                    throw new System.InvalidOperationException("Unable initialize CVariableRanges instance. Input ranges array contains odd count of items.");
                }
            }
        }

        /// <summary>
        /// Untyped entry point. A null value passes only when the list is empty, and an empty list
        /// accepts any non-null value. Otherwise the runtime type code selects the typed overload,
        /// so a boxed Int32 of 5 goes to CheckValue(Int32).
        /// </summary>
        public bool CheckValue(System.Object oValue)
        {
            bool bValueInRange = false;

            if (oValue == null)
            {
                bValueInRange = (_alIntervals.Count == 0);
            }
            else
            {
                if (_alIntervals.Count == 0)
                {
                    bValueInRange = true;
                }
                else
                {
                    // GetTypeCode turns the runtime type into the switch key. Each case then
                    // unboxes to the matching primitive type before calling the typed overload.
                    System.TypeCode enValueTypeCode = System.Type.GetTypeCode(oValue.GetType());
                    
                    switch (enValueTypeCode)
                    {
                        case System.TypeCode.Byte:
                            bValueInRange = CheckValue((System.Byte)oValue);
                            break;

                        case System.TypeCode.DateTime:
                            bValueInRange = CheckValue((System.DateTime)oValue);
                            break;

                        case System.TypeCode.Decimal:
                            bValueInRange = CheckValue((System.Decimal)oValue);
                            break;

                        case System.TypeCode.Double:
                            bValueInRange = CheckValue((System.Double)oValue);
                            break;

                        case System.TypeCode.Int16:
                            bValueInRange = CheckValue((System.Int16)oValue);
                            break;

                        case System.TypeCode.Int32:
                            bValueInRange = CheckValue((System.Int32)oValue);
                            break;

                        case System.TypeCode.Int64:
                            bValueInRange = CheckValue((System.Int64)oValue);
                            break;

                        case System.TypeCode.SByte:
                            bValueInRange = CheckValue((System.SByte)oValue);
                            break;

                        case System.TypeCode.Single:
                            bValueInRange = CheckValue((System.Single)oValue);
                            break;

                        case System.TypeCode.String:
                            bValueInRange = CheckValue((System.String)oValue);
                            break;

                        case System.TypeCode.UInt16:
                            bValueInRange = CheckValue((System.UInt16)oValue);
                            break;

                        case System.TypeCode.UInt32:
                            bValueInRange = CheckValue((System.UInt32)oValue);
                            break;

                        case System.TypeCode.UInt64:
                            bValueInRange = CheckValue((System.UInt64)oValue);
                            break;

                        // Types without an overload, such as Boolean, Char or Object, land here
                        // and throw ArgumentException naming the value and its type code. This
                        // happens only when intervals exist, because an empty list returned true
                        // earlier.
                        default:
                            throw new System.ArgumentException(string.Format("CVariableRanges unable check value. The value '{0}' type: {1} is unsupported.", oValue, enValueTypeCode), "oValue");
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Applies the same any-interval rule as the typed overloads, but each non-null bound is
        /// loaded into a new TimeHelper through Set with the given SDK type. If Set returns false,
        /// that bound counts as not met. Otherwise the sign of Compare decides: zero or more means
        /// at or after the lower bound, and zero or less means at or before the upper bound. An
        /// empty list returns true without reading the time at all.
        /// </summary>
        public bool CheckValue(SDKTYPELIBLib.enumSDKVariableType type, TimeHelper time)
        {
            bool bValueInRange = false;
            
            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        TimeHelper minTime = new TimeHelper();
                        bMinInRange = minTime.Set(type, enItem.Min) ? (time.Compare(minTime) >= 0) : false;
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        // The upper bound is loaded only after the lower bound has passed. When
                        // the lower bound fails, the interval is rejected either way, so Set is
                        // not called for its upper bound.
                        if (bMinInRange)
                        {
                            TimeHelper maxTime = new TimeHelper();
                            bMaxInRange = maxTime.Set(type, enItem.Max) ? (time.Compare(maxTime) <= 0) : false;
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;

                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Tests each interval in list order, and the first interval that contains the value ends
        /// the loop with true. Both ends are inclusive. For example, with intervals [0,10] and
        /// [20,30], the value 25 fails the first on its upper bound and matches the second, while
        /// 15 matches neither and yields false.
        /// </summary>
        public bool CheckValue(System.Byte value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            // Convert.ToByte throws for a bound outside 0 to 255 or one that
                            // cannot be converted. The catch rewraps any such failure as
                            // InvalidCastException, naming the bound's type and keeping the
                            // original as the inner exception. So a bound of 300 makes the whole
                            // check throw instead of returning false.
                            System.Byte bMin = System.Convert.ToByte(enItem.Min);
                            bMinInRange = (value >= bMin);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Byte type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        // When the lower bound already failed, the upper bound is never converted,
                        // so a bad upper bound in that interval does not throw.
                        if (bMinInRange)
                        {
                            try
                            {
                                System.Byte bMax = System.Convert.ToByte(enItem.Max);
                                bMaxInRange = (value <= bMax);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Byte type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Compares instants with the standard DateTime operators, which look only at ticks and
        /// ignore Kind. A UTC bound and a local bound with the same clock reading therefore count
        /// as equal.
        /// </summary>
        public bool CheckValue(System.DateTime value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            // Convert.ToDateTime parses a string bound using the current culture,
                            // so the same text can convert differently on another machine, or
                            // fail. A numeric bound such as an Int32 is rejected by Convert with
                            // InvalidCastException, which is wrapped once more here.
                            System.DateTime dtMin = System.Convert.ToDateTime(enItem.Min);
                            bMinInRange = (value >= dtMin);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to DateTime type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.DateTime dtMax = System.Convert.ToDateTime(enItem.Max);
                                bMaxInRange = (value <= dtMax);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to DateTime type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Converting the bounds to Decimal keeps base-10 values exact, so a Double bound of 0.1
        /// becomes 0.1m and a value of 0.1m matches it exactly. A Double bound that is NaN or
        /// infinite cannot be converted and makes the check throw.
        /// </summary>
        public bool CheckValue(System.Decimal value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.Decimal decMin = System.Convert.ToDecimal(enItem.Min);
                            bMinInRange = (value >= decMin);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Decimal type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.Decimal decMax = System.Convert.ToDecimal(enItem.Max);
                                bMaxInRange = (value <= decMax);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Decimal type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Bounds must fit in -32768 to 32767, so a bound such as 40000 throws on conversion rather
        /// than widening the range. A fractional bound is rounded to the nearest whole number with
        /// ties to even: a lower bound of 2.5 becomes 2, so the value 2 passes.
        /// </summary>
        public bool CheckValue(System.Int16 value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.Int16 i16Min = System.Convert.ToInt16(enItem.Min);
                            bMinInRange = (value >= i16Min);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Int16 type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.Int16 i16Max = System.Convert.ToInt16(enItem.Max);
                                bMaxInRange = (value <= i16Max);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Int16 type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// A string bound such as "100" is parsed with the current culture. Text that is not a
        /// number fails inside Convert and surfaces as InvalidCastException. With bounds [-5, 5],
        /// the value -5 passes because both ends are inclusive.
        /// </summary>
        public bool CheckValue(System.Int32 value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.Int32 i32Min = System.Convert.ToInt32(enItem.Min);
                            bMinInRange = (value >= i32Min);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Int32 type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.Int32 i32Max = System.Convert.ToInt32(enItem.Max);
                                bMaxInRange = (value <= i32Max);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Int32 type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// An interval with a null Min and a Max of 0 accepts zero and every negative value,
        /// because the missing side counts as met. A UInt64 bound above Int64.MaxValue cannot be
        /// converted and throws.
        /// </summary>
        public bool CheckValue(System.Int64 value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.Int64 i64Min = System.Convert.ToInt64(enItem.Min);
                            bMinInRange = (value >= i64Min);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Int64 type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.Int64 i64Max = System.Convert.ToInt64(enItem.Max);
                                bMaxInRange = (value <= i64Max);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Int64 type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Bounds must fit in -128 to 127. An interval whose lower bound exceeds its upper bound,
        /// such as [10, 5], can never match, so the loop simply moves on to the next interval.
        /// </summary>
        public bool CheckValue(System.SByte value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.SByte i8Min = System.Convert.ToSByte(enItem.Min);
                            bMinInRange = (value >= i8Min);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to SByte type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.SByte i8Max = System.Convert.ToSByte(enItem.Max);
                                bMaxInRange = (value <= i8Max);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to SByte type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Negative bounds cannot be converted to an unsigned type, so a lower bound of -1 throws
        /// instead of acting as no limit. Only a null Min leaves the lower side open.
        /// </summary>
        public bool CheckValue(System.UInt16 value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.UInt16 ui16Min = System.Convert.ToUInt16(enItem.Min);
                            bMinInRange = (value >= ui16Min);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to UInt16 type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.UInt16 ui16Max = System.Convert.ToUInt16(enItem.Max);
                                bMaxInRange = (value <= ui16Max);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to UInt16 type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Bounds must fit in 0 to 4294967295. A value of 0 checked against [1, 10] fails the lower
        /// bound, so the upper bound of that interval is never converted.
        /// </summary>
        public bool CheckValue(System.UInt32 value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.UInt32 ui32Min = System.Convert.ToUInt32(enItem.Min);
                            bMinInRange = (value >= ui32Min);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to UInt32 type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.UInt32 ui32Max = System.Convert.ToUInt32(enItem.Max);
                                bMaxInRange = (value <= ui32Max);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to UInt32 type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// The comparison is unsigned, so the value 18446744073709551615 passes any interval with a
        /// null Max, provided that interval's lower bound can be converted.
        /// </summary>
        public bool CheckValue(System.UInt64 value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.UInt64 ui64Min = System.Convert.ToUInt64(enItem.Min);
                            bMinInRange = (value >= ui64Min);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to UInt64 type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.UInt64 ui64Max = System.Convert.ToUInt64(enItem.Max);
                                bMaxInRange = (value <= ui64Max);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to UInt64 type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// A NaN value passes at once, before any interval is inspected, even when every interval
        /// has both bounds set. The integer overloads have no such early exit.
        /// </summary>
        public bool CheckValue(System.Double value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0 || System.Double.IsNaN(value))
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.Double dblMin = System.Convert.ToDouble(enItem.Min);
                            // A NaN bound is treated like a missing one, so that side of the
                            // interval accepts every value. Infinite bounds compare normally:
                            // [-Infinity, 0] accepts every value up to and including 0.
                            bMinInRange = (System.Double.IsNaN(dblMin) || value >= dblMin);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Double type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.Double dblMax = System.Convert.ToDouble(enItem.Max);
                                bMaxInRange = (System.Double.IsNaN(dblMax) || value <= dblMax);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Double type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Follows the same NaN rules as the Double overload. Bounds are narrowed with
        /// Convert.ToSingle, which rounds to the nearest float, so a Double bound of 0.1 and a
        /// value of 0.1f become equal. A Double bound beyond the float range becomes infinity
        /// rather than throwing.
        /// </summary>
        public bool CheckValue(System.Single value)
        {
            bool bValueInRange = false;

            if (_alIntervals.Count == 0 || Single.IsNaN(value))
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.Single sglMin = System.Convert.ToSingle(enItem.Min);
                            bMinInRange = (System.Single.IsNaN(sglMin) || value >= sglMin);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Single type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.Single sglMax = System.Convert.ToSingle(enItem.Max);
                                bMaxInRange = (System.Single.IsNaN(sglMax) || value <= sglMax);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Single type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// The bounds limit the string's length, not its content: both are converted to Int32 and
        /// compared with Length. For example, "abc" has length 3, so it passes [1, 5] and fails [4,
        /// 8]. A null string passes only when no intervals exist, as in the object overload. An
        /// empty string has length 0 and passes an interval such as [0, 5].
        /// </summary>
        public bool CheckValue(System.String value)
        {  
            bool bValueInRange = false;
            if (value == null)
            {
                bValueInRange = (_alIntervals.Count == 0);
            }
            else if (_alIntervals.Count == 0)
            {
                bValueInRange = true;
            }
            else
            {
                foreach (CRangeInterval enItem in _alIntervals)
                {
                    bool bMinInRange = (enItem.Min == null);
                    if (!bMinInRange)
                    {
                        try
                        {
                            System.Int32 i32Min = System.Convert.ToInt32(enItem.Min);
                            bMinInRange = (value.Length >= i32Min);
                        }
                        catch (System.Exception exception)
                        {
                            throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Int32 type.", enItem.Min.GetType().Name), exception);
                        }
                    }

                    bool bMaxInRange = (enItem.Max == null);
                    if (!bMaxInRange)
                    {
                        if (bMinInRange)
                        {
                            try
                            {
                                System.Int32 i32Max = System.Convert.ToInt32(enItem.Max);
                                bMaxInRange = (value.Length <= i32Max);
                            }
                            catch (System.Exception exception)
                            {
                                throw new System.InvalidCastException(string.Format("The value of a ranges interval can not be casted from {0} to Int32 type.", enItem.Max.GetType().Name), exception);
                            }
                        }
                    }

                    bValueInRange = bMinInRange && bMaxInRange;
                    if (bValueInRange)
                    {
                        break;
                    }
                }
            }

            return bValueInRange;
        }

        /// <summary>
        /// Represents one closed interval built in two steps. The first Add sets the lower bound,
        /// the second sets the upper bound, and a third call throws InvalidOperationException. The
        /// flags record which Add calls happened separately from the values, so Add(null) still
        /// counts as setting a bound. That null then leaves its side open in every CheckValue.
        /// </summary>
        private class CRangeInterval
        {
            #region members
            private bool _bIsMinInitialized = false;
            private bool _bIsMaxInitialized = false;

            private object _oMin = null;
            private object _oMax = null;
            #endregion members

            public CRangeInterval()
            {
            }

            public void Add(object oValue)
            {
                if (!_bIsMinInitialized)
                {
                    _bIsMinInitialized = true;
                    _oMin = oValue;
                    return;
                }

                if (!_bIsMaxInitialized)
                {
                    _bIsMaxInitialized = true;
                    _oMax = oValue;
                    return;
                }

                throw new System.InvalidOperationException("The Add method can not be called for already initialized interval.");
            }

            /// <summary>
            /// IsEmpty is true before any Add, and IsInitialzed is true after two. After exactly
            /// one Add, both are false, which is the state the constructor rejects.
            /// </summary>
            public bool IsEmpty
            {
                get
                {
                    return (!_bIsMinInitialized && !_bIsMaxInitialized);
                }
            }

            public bool IsInitialzed
            {
                get
                {
                    return (_bIsMinInitialized && _bIsMaxInitialized);
                }
            }

            /// <summary>
            /// Min and Max stay null until the matching Add supplies a value. The checks read null
            /// as an open side.
            /// </summary>
            public object Min
            {
                get
                {
                    return _oMin;
                }
            }

            public object Max
            {
                get
                {
                    return _oMax;
                }
            }
        }
    }
}
