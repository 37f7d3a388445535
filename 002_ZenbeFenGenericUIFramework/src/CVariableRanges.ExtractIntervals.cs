using System;

namespace ZenbeFen.GenericUI.Framework
{
    public partial class CVariableRanges
    {
        /// <summary>
        /// Reads the range bounds from the array as [min, max, min, max, ...] pairs into <see cref="_alIntervals"/>.
        /// Items that are arrays themselves are read in place, so a nested array continues the pairs of its
        /// parent. The interval still being filled is handed back through <paramref name="interval"/>, and the type
        /// code of the first bound that is not null through <paramref name="enRangesTypeCode"/>.
        /// </summary>
        private void ExtractIntervals(Array aRanges, ref TypeCode enRangesTypeCode, ref CRangeInterval interval)
        {
            foreach (object oItem in aRanges)
            {
                Array aNested = oItem as Array;
                if (aNested != null)
                {
                    ExtractIntervals(aNested, ref enRangesTypeCode, ref interval);
                    continue;
                }

                if (oItem != null && enRangesTypeCode == TypeCode.Empty)
                {
                    enRangesTypeCode = Convert.GetTypeCode(oItem);
                }

                interval.Add(oItem);
                if (interval.IsInitialzed)
                {
                    _alIntervals.Add(interval);
                    interval = new CRangeInterval();
                }
            }
        }
    }
}
