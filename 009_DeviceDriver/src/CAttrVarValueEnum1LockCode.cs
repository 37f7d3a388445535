namespace DeviceDriver
{
    using System;
    using Types;

    /// <summary>
    /// Lock code value that is always held at zero: received bytes are not stored (the online lock status follows them), and
    /// every source update writes the stored value back.
    /// </summary>
    public class CAttrVarValueEnum1LockCode : CAttrVarValueEnum1
    {
        private const int _ciDefaultValue = 0;

        private CTLOvariable _CTLOSource = null;

        private byte _byCurValue = 0;
        private bool _bValueUpdated = false;

        #region Constructors

        public CAttrVarValueEnum1LockCode(CTLOvariable varSource)
            : base((byte)_ciDefaultValue)
        {
            _CTLOSource = varSource;
            Constant = false;
        }

        public CAttrVarValueEnum1LockCode(CAttrVarValueEnum1LockCode src)
            : base(src)
        {
            if (src._CTLOSource != null)
                _CTLOSource = new CTLOvariable(src._CTLOSource);
        }

        /// <summary>
        /// Create a copy of the current object.
        /// </summary>
        /// <returns>Return the copy.</returns>
        public override CAttr Copy()
        {
            CAttr attrNew = new CAttrVarValueEnum1LockCode(this);
            return attrNew;
        }

        #endregion Constructors

        public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
        {
            bool bRet = false;

            // Too few bytes leaves the read index where it was and reports failure.
            if (bytes.Length >= iStartIndex + ByteSize)
            {
                if (!Constant)
                {
                    // The received byte is never stored; a non-constant value is forced to zero
                    // and marked changed.
                    _value = 0;

                    _bValueChanged = true;
                }
                // The device's answer to the lock (cmd 71) is the lock code it took: the online lock status, which
                // the methods check, follows it at once (cmd 76 bits: locked, permanent, no master may change the
                // configuration) and is read again from the device when it is next shown.
                CAttrVarValue status = (OnOffline == eOnOfflineIdx.online && DataBase != null) ? DataBase.GetAttrVarValue(OnOffline, _CTLOSource.TloId) : null;
                if (status != null)
                {
                    byte byCode = bytes[iStartIndex];
                    status.SetValueAndFlags((byte)(byCode == 0 ? 0 : 0x01 | (byCode == 2 ? 0x02 : 0) | (byCode == 3 ? 0x08 : 0)));
                    status.MarkDirty();
                }
                // The index still moves past this field so the following fields in the same buffer
                // are read at the right offset.
                iStartIndex += ByteSize;
                bRet = true;
            }

            return bRet;
        }

        #region Attribute observation

        public override void StartObserve(int iAttrId, tObserverCallBack observer)
        {
            // Non-cyclic values follow the source variable; the same condition in StopObserve
            // removes that registration.
            if (((int)_enAttrFlags & (int)tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
            {
                _bValueUpdated = false;

                CAttr attr = _CTLOSource.GetAttr((short)DeviceDriverAccess.Functions.eAttrVariable.Value);

                attr.StartObserve(AttrId, OnValueUpdate);
            }

            base.StartObserve(iAttrId, observer);
        }

        public override void StopObserve(int iAttrId, tObserverCallBack observer)
        {
            base.StopObserve(iAttrId, observer);

            if (((int)_enAttrFlags & (int)tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
                {
                CAttr attr = _CTLOSource.GetAttr((short)DeviceDriverAccess.Functions.eAttrVariable.Value);

                attr.StopObserve(AttrId, OnValueUpdate);
            }
        }

        private void OnValueUpdate(IAttributeValueBase newValue,
                                   tAttributeFlags byFlags,
                                   tParamFlags enFlags,
                                   int iAttributeId,
                                   eOnOfflineIdx byOnline)
        {
            // _byCurValue is never assigned in this class, so every source update writes its
            // initial zero back together with the flags.
            SetValueAndFlags(_byCurValue);

            _bValueUpdated = true;
            FireUpdate();
        }
        #endregion Attribute observation
 
        public override void AttributeCalculation()
        {
            // Only after a source update has arrived are the offline and manual-update flags
            // cleared; before that they keep their previous state.
            if (_bValueUpdated)
            {
                _enAttrFlags &= ~tAttributeFlags.ATTRFLAG_VALUE_NOT_READ;
                _enParamFlags &= ~tParamFlags.ParamFlagManualUpdate;
                _enParamFlags &= ~tParamFlags.ParamFlagHideNextSelect;
                _enParamFlags &= ~tParamFlags.ParamFlagAggregationIncrement;
            }
            FireUpdate();
        }
    }
}
