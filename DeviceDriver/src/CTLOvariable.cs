/*
 * Builds variable-kind TLO entries by storing attribute objects in fixed slots of the inherited
 * _CAttrs array (label 0, help 1, handling 2, validity 3, range 4, unit 5, type 6, value 7, enums
 * 8), and the shorter constructors fill only some of them. Setters add slots after creation and
 * then call SetId(TloId), and CompareTo orders entries by label text, falling back to Name.
 */
using System;
namespace DeviceDriver
{
    public class CTLOvariable:CTLO
	{
		//-------------------------------------------------
		// Constructors/Destructors etc.
		//
		public CTLOvariable( string sName,
							 CAttrVarLabel      attrVarLabel,
							 CAttrVarHelp       attrVarHelp,
							 CAttrVarHandling   attrVarHand,
							 CAttrVarValidity   attrVarValid,
							 CAttrVarRange      attrVarRange,
							 CAttrVarUnit       attrVarUnit,
							 CAttrVarType       attrVarType,
							 CAttrVarValue      attrVarValue ):
			base( Types.eTLOKind.eTKVariable, sName )
		{
			_CAttrs[0] = attrVarLabel;
			_CAttrs[1] = attrVarHelp;
			_CAttrs[2] = attrVarHand;
			_CAttrs[3] = attrVarValid;
			_CAttrs[4] = attrVarRange;
			_CAttrs[5] = attrVarUnit;
			_CAttrs[6] = attrVarType;
			_CAttrs[7] = attrVarValue;
		}
		
		public CTLOvariable( string sName,
							 CAttrVarLabel      attrVarLabel,
							 CAttrVarHelp       attrVarHelp,
							 CAttrVarHandling   attrVarHand,
							 CAttrVarValidity   attrVarValid,
							 CAttrVarRange      attrVarRange,
							 CAttrVarUnit       attrVarUnit,
							 CAttrVarType       attrVarType,
							 CAttrVarValue      attrVarValue,
							 CAttrVarEnums      attrVarEnums ):
			base( Types.eTLOKind.eTKVariable, sName )
		{
			_CAttrs[0] = attrVarLabel;
			_CAttrs[1] = attrVarHelp;
			_CAttrs[2] = attrVarHand;
			_CAttrs[3] = attrVarValid;
			_CAttrs[4] = attrVarRange;
			_CAttrs[5] = attrVarUnit;
			_CAttrs[6] = attrVarType;
			_CAttrs[7] = attrVarValue;
			_CAttrs[8] = attrVarEnums;
		}
		
		public CTLOvariable( string sName,
							CAttrVarLabel attrVarLabel,
							CAttrVarHelp  attrVarHelp,
							CAttrVarValue attrVarValue ):
			base( Types.eTLOKind.eTKVariable, sName )
		{
			_CAttrs[0] = attrVarLabel;
			_CAttrs[1] = attrVarHelp;
			_CAttrs[7] = attrVarValue;
		}
		
		public CTLOvariable( string sName,
							CAttrVarLabel attrVarLabel,
							CAttrVarValue attrVarValue ):
			base( Types.eTLOKind.eTKVariable, sName )
		{
			_CAttrs[0] = attrVarLabel;
			_CAttrs[7] = attrVarValue;
		}
		
		public CTLOvariable( string sName,
							CAttrVarValue attrVarValue ):
			base( Types.eTLOKind.eTKVariable, sName )
		{
			_CAttrs[7] = attrVarValue;
		}
		
		public CTLOvariable( string sName,
							CAttrVarLabel attrVarLabel ):
			base( Types.eTLOKind.eTKVariable, sName )
		{
			_CAttrs[0] = attrVarLabel;
		}
		
		public CTLOvariable( CTLOvariable src ):
			base( src )
		{
		}

		/// <summary>
		/// Uses the copy constructor, so the result keeps the derived type; which fields are
		/// carried over is decided by the base CTLO copy constructor.
		/// </summary>
		public override CTLO Copy()
		{
			return new CTLOvariable( this );
		}

        /// <summary>The range maximum sits in a slot of its own (the constructors take the minimum).</summary>
        public void SetRangeMax(CAttrVarRange rangeMax)
        {
            // Unlike the format setters there is no null or type check, so passing null clears
            // this slot and any CAttrVarRange is accepted.
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrVariable.Range_Max] = rangeMax;
            SetId(TloId);
        }

        /// <summary>
        /// Stores the attribute only if it is non-null and its AttributeTypeId equals the
        /// display-format slot index cast to short; otherwise the call does nothing, not even
        /// SetId.
        /// </summary>
        public void SetDisplayFormat(CAttr displayFormatAttribute)
        {
            // only set if valid
            if ((displayFormatAttribute != null) && (displayFormatAttribute.AttributeTypeId == (short)DeviceDriverAccess.Functions.eAttrVariable.enAttrId_DisplayFormat))
            {
                this._CAttrs[(int)DeviceDriverAccess.Functions.eAttrVariable.enAttrId_DisplayFormat] = displayFormatAttribute;
                SetId(TloId);
            }
        }

        /// <summary>
        /// Same guard as SetDisplayFormat, keyed to the edit-format slot; a null or mismatched
        /// attribute is silently ignored.
        /// </summary>
        public void SetEditFormat(CAttr editFormatAttribute)
        {
            // only set if valid
            if ((editFormatAttribute != null) && (editFormatAttribute.AttributeTypeId == (short)DeviceDriverAccess.Functions.eAttrVariable.enAttrId_EditFormat))
            {
                this._CAttrs[(int)DeviceDriverAccess.Functions.eAttrVariable.enAttrId_EditFormat] = editFormatAttribute;
                SetId(TloId);
            }
        }

        /// <summary>
        /// Throws InvalidCastException if obj is not a CTLO, and NullReferenceException if obj is
        /// null.
        /// </summary>
        public override int CompareTo(Object obj)
        {
            string sThis = this.Name;
            string sOther = ((CTLO)obj).Name;

            // If the TLO has a label, check the label
            CAttrVarLabel al = this._CAttrs[(int)DeviceDriverAccess.Functions.eAttrVariable.Label] as CAttrVarLabel;
            // Label text wins over Name whenever the slot holds a CAttrVarLabel; e.g. this named
            // "B" labelled "Alpha" against an unlabelled other named "A" compares "Alpha" with "A"
            // and returns a positive value.
            if (al != null)
            {
                sThis = (al).GetValue();
            }
            al = ((CTLO)obj).GetAttr((int)DeviceDriverAccess.Functions.eAttrVariable.Label) as CAttrVarLabel;
            if (al != null)
            {
                sOther = (al).GetValue();
            }

            // String.Compare here is culture-sensitive and ranks null below any string, so an
            // entry with a null name or label sorts first.
            return String.Compare(sThis, sOther);
        }

    }
}
