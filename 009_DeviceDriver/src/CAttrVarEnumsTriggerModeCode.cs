/*
 * Enumeration list whose items stay enabled except while the observed command equals the label
 * value for en_burst_command_number_valvabex_48. In that case every item is disabled and only the
 * continuous trigger mode is activated. ValueChange stores each new command and calls SetItems,
 * which rebuilds all flags from scratch on every call.
 */
using System;
using System.Collections.Generic;
using Types;

namespace DeviceDriver
{
    public class CAttrVarEnumsTriggerModeCode : CAttrVarEnums
    {
        private ushort _command = 0;
        protected CLabel _labels = null;

        public CAttrVarEnumsTriggerModeCode(CLabel label, CTLOvariable varDynamic, CTLO[] enumItems)
            : base(varDynamic, enumItems)
        {
            _labels = label;

            for (int ii = _aItemFlags.Length - 1; ii >= 0; --ii)
                _aItemFlags[ii] = tListItemFlags.it_flags_Enabled;

            Constant = false;
        }

        public CAttrVarEnumsTriggerModeCode(CAttrVarEnumsTriggerModeCode src)
            : base(src)
        {
            // Copies the item flags into a new array, so the copy does not share them with the
            // source.
            _aItemFlags = new tListItemFlags[src._aItemFlags.Length];
            src._aItemFlags.CopyTo(_aItemFlags, 0);

            _labels = src._labels;
        }

        /// <summary>
        /// Create a copy of the current attribute value
        /// </summary>
        /// <returns></returns>
        public override CAttr Copy()
        {
            CAttr attrNew = new CAttrVarEnumsTriggerModeCode(this);
            return attrNew;
        }

        protected override bool ValueChange(IAttributeValueBase newAttributeValue, bool bFirst)
        {
            bool bRet = true;
            ushort newShortValue = 0;

            try
            {
                // Only an IAttrValueEnum2 is read. Any other type, or an exception while reading,
                // returns false and leaves _command unchanged.
                if (newAttributeValue is IAttrValueEnum2)
                    newShortValue = ((IAttrValueUnsignedInteger2)newAttributeValue).GetValue();
                else
                    bRet = false;
            }
            catch (Exception)
            {
                bRet = false;
            }

            if (bRet)
            {
                // The same command is ignored unless bFirst is set, so the first notification
                // always builds the item flags.
                if (newShortValue == _command && !bFirst)
                    bRet = false;
                else
                {
                    _command = newShortValue;
                    SetItems();
                    bRet = true;
                }
            }

            return bRet;
        }
 
        private void SetItems()
        {
            if (_command == _labels.GetValue(enumTLO.en_burst_command_number_valvabex_48))
            {
                for (int ii = _aItemFlags.Length - 1; ii >= 0; --ii)
                    _aItemFlags[ii] = tListItemFlags.it_flags_Disabled;

                Activate(_labels.GetValue(enumTLO.en_trigger_mode_continuous));
            }
            else
            {
                // Re-enabling every item undoes the disabled state left by an earlier burst
                // command.
                for (int ii = _aItemFlags.Length - 1; ii >= 0; --ii)
                    _aItemFlags[ii] = tListItemFlags.it_flags_Enabled;
            }
        }

    }
}
