/*
 * Restricts a unit-code enumeration to the units that fit a device variable code, using two
 * observed byte-sized enum variables. ValueChange stores the first byte, which is the variable
 * code. ValueChange2 stores the second byte, which acts as an SI-only switch. Both then call
 * SetItems, which hides every item and activates the units for the current pair. Because both
 * bytes are shared state, a change to either one rebuilds the list from both, and codes with no
 * matching branch fall back to the Unknown unit.
 */
using System;
using System.Collections.Generic;
using Types;

namespace DeviceDriver
{
    public class CAttrVarEnumsUnitCode : CAttrVarEnums
    {
        /// <summary>
        /// Device variable code from the first dynamic variable. It selects which branch of
        /// SetItems activates units.
        /// </summary>
        private byte _byValue1 = 0;
        /// <summary>
        /// Second byte from the second dynamic variable. Any nonzero value makes SiOnly true.
        /// </summary>
        private byte _byValue2 = 0;
        protected CLabel _CLabel = null;

        #region Constructor

        public CAttrVarEnumsUnitCode( CLabel label, CTLOvariable varDynamic, CTLOvariable varDynamic2, CTLO[] enumItems )
            : base( varDynamic, varDynamic2, enumItems )
        {
            _CLabel = label;

            // All items start enabled until the first value arrives and SetItems takes over.
            for( int ii=_aItemFlags.Length-1; ii>=0; --ii )
                _aItemFlags[ii] = tListItemFlags.it_flags_Enabled;

            Constant = false;
        }

        public CAttrVarEnumsUnitCode( CAttrVarEnumsUnitCode src )
            : base( src )
        {
            // The item flags get a new array. The two stored bytes are not copied and start at 0.
            _aItemFlags = new tListItemFlags[ src._aItemFlags.Length ];
            src._aItemFlags.CopyTo( _aItemFlags, 0 );

            _CLabel = src._CLabel;
        }
        #endregion Constructor

        public override CAttr Copy()
        {
            return new CAttrVarEnumsUnitCode( this );
        }
        #region Value change handler

        /// <summary>
        /// Handler, if byte 1 is changed
        /// </summary>
        /// <param name="newValue">new value</param>
        /// <param name="bFirst">true, if attribute is observed the first time</param>
        /// <returns>true, if value could be changed and notification should be fired</returns>
        protected override bool ValueChange( IAttributeValueBase newValue, bool bFirst )
        {
            bool bRet = true;
            byte newByteValue = 0;

            try
            {
                // Accepts only an IAttrValueEnum1. Any other type, or a failure while reading,
                // returns false and leaves _byValue1 as it was.
                if( newValue is IAttrValueEnum1 )
                {
                    IAttrValueEnum1 val = (IAttrValueEnum1)newValue;
                    newByteValue = ((IAttrValueUnsignedInteger1)val).GetValue();
                }
                else
                    bRet = false;
            }
            catch( Exception )
            {
                bRet = false;
            }

            if( bRet )
            {
                // An unchanged byte is ignored except on the first notification, which always
                // builds the list.
                if( newByteValue == _byValue1 && !bFirst )
                    bRet = false;
                else
                {
                    _byValue1 = newByteValue;
                    SetItems();
                    bRet = true;
                }
            }

            return bRet;
        }
        /// <summary>
        /// Handler, if byte 2 is changed
        /// </summary>
        /// <param name="newValue">new value</param>
        /// <param name="bFirst">true, if attribute is observed the first time</param>
        /// <returns>true, if value could be changed and notification should be fired</returns>
        protected override bool ValueChange2( IAttributeValueBase newValue, bool bFirst )
        {
            bool bRet = true;
            byte newByteValue = 0;

            try
            {
                if( newValue is IAttrValueEnum1 )
                {
                    IAttrValueEnum1 val = (IAttrValueEnum1)newValue;
                    newByteValue = ((IAttrValueUnsignedInteger1)val).GetValue();
                }
                else
                    bRet = false;
            }
            catch( Exception )
            {
                bRet = false;
            }

            if( bRet )
            {
                // Same rule as for the first byte, applied to _byValue2. SetItems still reads both
                // bytes.
                if( newByteValue == _byValue2 && !bFirst )
                    bRet = false;
                else
                {
                    _byValue2 = newByteValue;
                    SetItems();
                    bRet = true;
                }
            }

            return bRet;
        }
        #endregion Value change handler
        #region Utilities

        private void SetItems()
        {
            int ii;
            // Hides every item first, so units left from an earlier variable code do not stay
            // visible. Each branch then activates only its own units.
            for( ii=_aItemFlags.Length-1; ii>=0; --ii )
                _aItemFlags[ii] = tListItemFlags.it_flags_Hidden;

            // Branches are tested in order and only the first match activates anything. Several
            // codes share a unit: all three battery voltage codes map to V, both energy codes map
            // to Ah, and both neighbor signal level codes map to dB.
            if( _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_first ) ||
                _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_temperature_min ) ||
                _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_temperature_max ) )
            {
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_degree_C ), _CLabel.GetValue( enumTLO.en_unit_code_Kelvin ) );
                // Example: for a temperature code with _byValue2 at 0, degree C, Kelvin and degree
                // F are all activated. With _byValue2 at 1, degree F stays hidden.
                if( !SiOnly )
                    Activate( _CLabel.GetValue( enumTLO.en_unit_code_degree_F ) );
            }
            else if( _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_battery_voltage ) )
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_V ) );
            else if( _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_consumed_energy ) )
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_Ah ) );
            else if( _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_estimated_lifetime ) )
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_d ) );
            else if( _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_percent_range ) )
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_percent ) );
            else if( _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_current ) )
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_mA ) );
            else if( _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_rsl_of_best_neighbor ) )
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_dB ) );
            else if( _byValue1 == _CLabel.GetValue( enumTLO.en_device_variable_code_rsl_of_second_best_neighbor ) )
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_dB ) );
            else if (_byValue1 == _CLabel.GetValue(enumTLO.en_device_variable_code_battery_voltage_with_load))
                Activate(_CLabel.GetValue(enumTLO.en_unit_code_V));
            else if (_byValue1 == _CLabel.GetValue(enumTLO.en_device_variable_code_battery_voltage_without_load_during_battery_test))
                Activate(_CLabel.GetValue(enumTLO.en_unit_code_V));
            else if (_byValue1 == _CLabel.GetValue(enumTLO.en_device_variable_code_normalized_consumed_energy))
                Activate(_CLabel.GetValue(enumTLO.en_unit_code_Ah));
            else
                Activate( _CLabel.GetValue( enumTLO.en_unit_code_Unknown ) );   // Auf "Unknown" ist überall ein Descriptor definiert
        }

        #endregion Utilities
		#region Properties

		/// <summary>
		/// True when the second byte is nonzero. Only the temperature branch of SetItems reads it.
		/// </summary>
		private bool SiOnly
		{ 
			get
			{
				return _byValue2 != 0;
			} 
		}
		#endregion Properties
    }
}
