/*
 * Narrows a unit enumeration whenever an observed byte-sized switch is nonzero. On each accepted
 * change, ValueChange first enables every item. If the switch is set, it then deactivates a fixed
 * list of unit codes that it looks up through the label table. Because the list is rebuilt from
 * the all-enabled state each time, setting the switch back to 0 restores every unit. Repeated
 * values are ignored except on the first notification, so the list is always built once when
 * observation starts.
 */
using System;
using System.Collections.Generic;
using Types;

namespace DeviceDriver
{
    public class CAttrVarEnumsUnitsSI : CAttrVarEnums
    {
        /// <summary>
        /// Last accepted switch value. At 0 every unit stays enabled; any other value deactivates
        /// the listed units.
        /// </summary>
        private byte _byValue = 0;
        /// <summary>
        /// Label table that turns each unit name into the item value passed to Deactivate. The copy
        /// constructor shares this reference with the source.
        /// </summary>
        protected CLabel _CLabel = null;

        #region Constructor

        public CAttrVarEnumsUnitsSI(CLabel label, CTLOvariable varDynamic, CTLO[] enumItems)
            : base(varDynamic, enumItems)
        {
            _CLabel = label;

            // Every unit starts enabled, which matches the state for a switch value of 0.
            for (int ii = _aItemFlags.Length - 1; ii >= 0; --ii)
                _aItemFlags[ii] = tListItemFlags.it_flags_Enabled;

            Constant = false;
        }

        public CAttrVarEnumsUnitsSI(CAttrVarEnumsUnitsSI src)
            : base(src)
        {
            // The item flags get their own array, so changes to the copy's list never reach the
            // source's list.
            _aItemFlags = new tListItemFlags[src._aItemFlags.Length];
            src._aItemFlags.CopyTo(_aItemFlags, 0);

            // The label reference is shared, not cloned. The stored switch value is not copied and
            // starts at 0, so a ValueChange with bFirst set rebuilds the copy's flags.
            _CLabel = src._CLabel;
        }

        #endregion Constructor

        public override CAttr Copy()
        {
            return new CAttrVarEnumsUnitsSI(this);
        }

        #region Value change handler

        /// <summary>
        /// Returns true when the item flags were rebuilt and observers should be told. Returns
        /// false for a value that cannot be read or that has not changed.
        /// </summary>
        protected override bool ValueChange(IAttributeValueBase newValue, bool bFirst)
        {
            bool bRet = true;
            byte newByteValue = 0;

            try
            {
                // Only an IAttrValueEnum1 is read, and it is cast to IAttrValueUnsignedInteger1 to
                // get the byte. Any exception from that cast or read is caught below and reported
                // as false.
                if (newValue is IAttrValueEnum1)
                {
                    IAttrValueEnum1 val = (IAttrValueEnum1)newValue;
                    newByteValue = ((IAttrValueUnsignedInteger1)val).GetValue();
                }
                else
                    bRet = false;
            }
            catch (Exception)
            {
                bRet = false;
            }

            if (bRet)
            {
                // Example: the switch at 1 followed by 1 again is ignored, while 1 followed by 0
                // rebuilds the list with every unit enabled. bFirst forces a rebuild even when the
                // value is the same.
                if (newByteValue == _byValue && !bFirst)
                    bRet = false;
                else
                {
                    _byValue = newByteValue;
                    // Enabling all items first undoes any earlier Deactivate, so units hidden
                    // under a previous switch value never stay hidden.
                    for (int ii = _aItemFlags.Length - 1; ii >= 0; --ii)
                        _aItemFlags[ii] = tListItemFlags.it_flags_Enabled;
                    // Any nonzero value counts, not only 1, so 2 or 255 hide the same units. The
                    // label values are looked up again on every rebuild and passed together in a
                    // single Deactivate call. Items outside this list stay enabled.
                    if (_byValue != 0)
                        Deactivate(
                                   _CLabel.GetValue(enumTLO.en_unit_code_inH2O)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_inHg)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_ftH2O)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_mmH2O)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_mmHg)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_psi)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_g_Sqcm)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_kg_Sqcm)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_torr)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cuft_min)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_gal_min)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Impgal_min)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_ft_s)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_gal_s)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_ML_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cuft_s)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cuft_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cum_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Impgal_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Impgal_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_F)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_R)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_gal)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Impgal)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_ft)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_bbl)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_in)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_uMho)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_lb)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_STon)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_LTon)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_kg_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_MetTon_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_lb_s)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_lb_min)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_lb_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_lb_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_STon_min)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_STon_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_STon_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_LTon_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_LTon_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_SGU)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_lb_gal)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_lb_Cuft)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_lb_Cuin)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_STon_Cuyd)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_Twad)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_Brix)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_Baum_hv)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_Baum_lt)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_API)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_percent_sol_wt)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_percent_sol_vol)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_Ball)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_proof_vol)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_proof_mass)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_bush)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cuyd)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cuft)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cuin)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cuft_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_bbl_s)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_bbl_min)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_bbl_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_bbl_d)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_gal_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Impgal_s)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_percent_Stm_Qual)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_ft_in16)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Cuft_lb)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_percent_plato)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_inches_of_water_at_4_degree_C)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_millimeters_of_water_at_4_degree_C)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_gallons_per_day)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_bbl_liq_)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_ounce)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_ft_lbf)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_hp)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Mcal)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Btu)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_StdCuft)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Mcal_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_Btu_h)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_StdCuft_min)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_datherm)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_inches_per_second)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_inches_per_minute)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_feet_per_minute)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degree_per_s)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_revolutions_per_minute)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_degrees)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_revolutions_per_second)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_inches_of_water_at_60_degree_F)
                                 , _CLabel.GetValue(enumTLO.en_unit_code_percent_consistency),
                                 _CLabel.GetValue(enumTLO.en_unit_code_hPa),
                                 _CLabel.GetValue(enumTLO.en_unit_code_beer_barrels_per_second),
                                 _CLabel.GetValue(enumTLO.en_unit_code_beer_barrels_per_minute),
                                 _CLabel.GetValue(enumTLO.en_unit_code_beer_barrels_per_hour),
                                 _CLabel.GetValue(enumTLO.en_unit_code_beer_barrels_per_day),
                                 _CLabel.GetValue(enumTLO.en_unit_code_normal_liter_per_day),
                                 _CLabel.GetValue(enumTLO.en_unit_code_normal_liter_per_minute),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_liter_per_day),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_liter_per_hour),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_liter_per_minute),
                                 _CLabel.GetValue(enumTLO.en_unit_code_normal_cubic_meter_per_day),
                                 _CLabel.GetValue(enumTLO.en_unit_code_normal_cubic_meter_per_minute),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_cubic_feet_per_day),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_cubic_feet_per_hour),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_cubic_feet_per_second),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_cubic_meter_per_day),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_cubic_meter_per_hour),
                                 _CLabel.GetValue(enumTLO.en_unit_code_standard_cubic_meter_per_minute)
);
                    // bRet is true on this path whether or not any units were deactivated, so a
                    // change back to 0 is reported as well.
                    bRet = true;
                }
            }

            return bRet;
        }

        #endregion Value change handler
    }
}
