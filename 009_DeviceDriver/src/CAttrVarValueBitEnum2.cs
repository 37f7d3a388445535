/*
 * A two-byte value passed to the base with length 2; Copy returns a new instance through the copy
 * constructor, and GetValue converts the stored value to ushort.
 */
namespace DeviceDriver
{
	/// <summary>Two-byte bit field (big-endian on the wire).</summary>
	public class CAttrVarValueBitEnum2 : CAttrVarValueInteger, Types.IAttrValueUnsignedInteger2
	{
		public CAttrVarValueBitEnum2(ushort value) : base(value, 2, false) { }
		public CAttrVarValueBitEnum2(CAttrVarValueBitEnum2 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueBitEnum2(this); }
		public ushort GetValue() { return System.Convert.ToUInt16(GetValueAnyType()); }
	}
}
