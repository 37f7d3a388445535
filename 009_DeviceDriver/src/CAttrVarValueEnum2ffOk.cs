/*
 * Two-byte enum value that accepts only the numbers the matching enumeration list currently
 * enables, plus 255 and 65535, which pass whatever the list holds. CheckValueType limits input to
 * UInt16 or Byte. CheckValueRange looks up the list attribute of the same TLO and tests the value
 * against its items.
 */
using System;
using Types;

namespace DeviceDriver
{
    /// <summary>
    /// label class; behaves like an enum attribute, with the exception, that ranges of valid values are disallowed
    /// </summary>
    public class CAttrVarValueEnum2ffOk : CAttrVarValueEnum2
    {
        /// <summary>
        /// Also read by CAttrVarEnumsDeviceTags, which passes these two values to SetFlags while
        /// the watched variable holds them.
        /// </summary>
        internal const ushort _cushAllow0x00ff = 255;
        internal const ushort _cushAllow0xffff = 65535;

        #region Constructor

        public CAttrVarValueEnum2ffOk( ushort Value )
            : base( Value )
        {
        }

        public CAttrVarValueEnum2ffOk( CAttrVarValueEnum2ffOk src )
            : base( src )
        {
        }

        /// <summary>
        /// Create a copy of the current attribute value
        /// </summary>
        /// <returns>the copy</returns>
        public override CAttr Copy()
        {
            CAttr attrNew = new CAttrVarValueEnum2ffOk( this );
            return attrNew;
        }
        #endregion Constructor

        protected override bool CheckValueType( object value )
        {
            Type TValue = value.GetType();

            return TValue == typeof( UInt16 ) || TValue == typeof( Byte );
        }

        protected override bool CheckValueRange( object value, CAttrVarValue lowerRange, CAttrVarValue upperRange )
        {
            bool bRet = true;
            uint uValue = 0;
            try
            {
                // A value that Convert.ToUInt32 cannot convert fails the check.
                uValue = Convert.ToUInt32( value );
            }
            catch
            {
                bRet = false;
            }
            if( bRet )
            {
                // Looks up attribute type 8 of the same TLO. If it is missing or is not a
                // CAttrVarEnums, bRet stays true and any convertible value passes.
                CAttrVarEnums attrEnums = DataBase.GetAttrUnsafe(CDataBase.TLOAttrTypeId2AttrId(
                                                                           CDataBase.AttrId2TloId(AttrId),
                                                                           8),
                                                                       OnOffline) as CAttrVarEnums;

                if (attrEnums != null)
                {
                    if (uValue == 255 || uValue == 65535)
                        bRet = true;
                    else
                    {
                        bRet = false;
                        // The first item with a matching value decides: the value is accepted only
                        // if that item's flags include Enabled. A value that matches no item is
                        // rejected.
                        for (ushort ii = 0; ii < attrEnums.GetItemCount(); ++ii)
                        {
                            if (attrEnums.GetItem_Value(ii) == uValue)
                            {
                                bRet = (attrEnums.GetItem_Flags(ii) & tListItemFlags.it_flags_Enabled) != 0;
                                break;
                            }
                        }
                    }
                }
            }
            return bRet;
        }
    }
}
