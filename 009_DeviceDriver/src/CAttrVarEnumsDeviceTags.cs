/*
 * Keeps an enumeration list whose visible items follow a 2-byte device value, and whose entries
 * for 255 and 65535 follow a second observed variable. ValueChange hides every item and then
 * activates the first value+1 items, capped at five. OnValueffUpdate records whether the second
 * variable currently holds 255 or 65535 and passes that state to SetFlags. Both found flags are
 * shared by these two paths, so ValueChange re-applies them after it resets the item flags.
 * Set0xFFvariable must be called before StartObserve, or the second variable is never watched.
 */
using System;
using System.Collections.Generic;
using Types;

namespace DeviceDriver
{
    public class CAttrVarEnumsDeviceTags : CAttrVarEnums
    {
        /// <summary>
        /// Last device value accepted by ValueChange, kept so that a repeated value can be skipped.
        /// </summary>
        private ushort _ushValue = 0;
        protected CLabel _CLabel = null;
        /// <summary>
        /// TLO id of the variable watched for 255/65535. While it is 0, StartObserve and
        /// StopObserve subscribe to nothing.
        /// </summary>
        private Int16 _shTLOIdVarValueFF = 0;
        /// <summary>
        /// Whether the watched variable last held 255. It is kept so that ValueChange can restore
        /// that flag after resetting all item flags.
        /// </summary>
        private bool _bValue0x00ffFound = false;
        private bool _bValue0xffffFound = false;
        #region Constructor

        public CAttrVarEnumsDeviceTags( CLabel label, CTLOvariable varDynamic, CTLO[] enumItems )
            : base( varDynamic, enumItems )
        {
            _CLabel = label;

            // Every item starts enabled until the first device value arrives.
            for( int ii=_aItemFlags.Length-1; ii>=0; --ii )
                _aItemFlags[ii] = tListItemFlags.it_flags_Enabled;

            Constant = false;
        }

        public CAttrVarEnumsDeviceTags( CAttrVarEnumsDeviceTags src )
            : base( src )
        {
            // The item flags get a new array, so the copy and the source change independently. The
            // device value and the two found flags are not copied and start at their defaults.
            _aItemFlags = new tListItemFlags[ src._aItemFlags.Length ];
            src._aItemFlags.CopyTo( _aItemFlags, 0 );

            _CLabel = src._CLabel;
            _shTLOIdVarValueFF = src._shTLOIdVarValueFF;
        }
        #endregion Constructor

        public override CAttr Copy()
        {
            return new CAttrVarEnumsDeviceTags( this );
        }

        public void Set0xFFvariable( Int16 tloIdvarValueFF )
        {
            _shTLOIdVarValueFF = tloIdvarValueFF;
        }

        public override void StartObserve( int iAttrId, tObserverCallBack observer )
        {
            // Subscribes only for non-persistent attributes that have a watch id set. StopObserve
            // tests the same condition, so each subscription made here is removed there.
            if( (int)(_enAttrFlags & tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0 &&
                _shTLOIdVarValueFF != 0 )
            {
                CAttr attr = DataBase.GetAttrVarValue( OnOffline, _shTLOIdVarValueFF );

                attr.StartObserve( AttrId, OnValueffUpdate );
            }

            base.StartObserve( iAttrId, observer );
        }

        public override void StopObserve( int iAttrId, tObserverCallBack observer )
        {
            base.StopObserve( iAttrId, observer );

            if( (int)(_enAttrFlags & tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0 &&
                _shTLOIdVarValueFF != 0 )
            {
                CAttr attr = DataBase.GetAttrVarValue( OnOffline, _shTLOIdVarValueFF );

                attr.StopObserve( AttrId, OnValueffUpdate );
            }
        }

        private void OnValueffUpdate( IAttributeValueBase newValue, tAttributeFlags byFlags, tParamFlags enFlags, int iAttributeId, eOnOfflineIdx byOnline )
        {
            ushort valueF = 0;

            try
            {
                if( newValue is IAttrValueUnsignedInteger2 )
                {
                    IAttrValueUnsignedInteger2 val = (IAttrValueUnsignedInteger2)newValue;
                    valueF = val.GetValue();
                }
            }
            catch
            {
            }
            // The old states are kept so that SetFlags and FireUpdate run only for a flag that
            // actually changed. A value that is not a 2-byte unsigned integer leaves valueF at 0,
            // which clears both flags.
            bool bOld00ff = _bValue0x00ffFound;
            bool bOldffff = _bValue0xffffFound;

            _bValue0x00ffFound = valueF == CAttrVarValueEnum2ffOk._cushAllow0x00ff;
            _bValue0xffffFound = valueF == CAttrVarValueEnum2ffOk._cushAllow0xffff;
            if( _bValue0x00ffFound != bOld00ff )
                SetFlags( _bValue0x00ffFound, CAttrVarValueEnum2ffOk._cushAllow0x00ff );
            if( _bValue0xffffFound != bOldffff )
                SetFlags( _bValue0xffffFound, CAttrVarValueEnum2ffOk._cushAllow0xffff );

            if( _bValue0x00ffFound != bOld00ff ||
                _bValue0xffffFound != bOldffff )
            {
                FireUpdate();
            }
        }

        #region Value change handler

        protected override bool ValueChange( IAttributeValueBase newValue, bool bFirst )
        {
            bool bRet = true;
            ushort newShortValue = 0;

            try
            {
                if( newValue is IAttrValueUnsignedInteger2 )
                {
                    IAttrValueUnsignedInteger2 val = (IAttrValueUnsignedInteger2)newValue;
                    newShortValue = val.GetValue();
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
                // A repeated value is ignored unless this is the first notification, so observers
                // are not updated when nothing changed.
                if( newShortValue == _ushValue && !bFirst )
                    bRet = false;
                else
                {
                    _ushValue = newShortValue;
                    int ii;
                    for( ii = _aItemFlags.Length - 1; ii >= 0; --ii )
                        _aItemFlags[ii] = tListItemFlags.it_flags_Hidden;

                    // Shows value+1 items, clamped to 1..5. For example, 0 shows item 0, 2 shows
                    // items 0 to 2, and 9 becomes 10 and is capped to items 0 to 4. In an
                    // unchecked context 65535 wraps to 0 and is then raised to 1.
                    newShortValue++;
                    if( newShortValue > 5 )
                        newShortValue = 5;
                    else if( newShortValue < 1 )
                        newShortValue = 1;

                    for( ii = 0; ii < newShortValue; ii++ )
                        Activate( ii );
                    // Re-applies the 255/65535 states, which the hiding loop above would otherwise
                    // have lost.
                    SetFlags( _bValue0x00ffFound, CAttrVarValueEnum2ffOk._cushAllow0x00ff );
                    SetFlags( _bValue0xffffFound, CAttrVarValueEnum2ffOk._cushAllow0xffff );

                    bRet = true;
                }
            }

            return bRet;
        }
        #endregion Value change handler

    }
}
