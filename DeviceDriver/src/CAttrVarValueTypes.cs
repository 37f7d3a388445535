/*
 * Defines the concrete value types of HART variables on top of CAttrVarValue. Each class maps its
 * CLR value to and from big-endian wire bytes through GetValueBytes and SetValueBytes, and narrows
 * the type and range checks that SetValue runs before it stores a value. Integer-based classes
 * share CAttrVarValueInteger, which needs only a byte count and a sign. Enums, time values, IPv4
 * addresses and passwords build on it with their own text parsing, while strings, octets, dates
 * and reals do their own encoding. CAttrVarValueEnum1Mask keeps no byte of its own: it reads and
 * writes a bit group inside another variable's value and passes that variable's updates on to its
 * own observers.
 */
using System;
using System.Globalization;
using System.Text;

namespace DeviceDriver
{
	/// <summary>An integer value of a fixed number of bytes, big-endian on the wire.</summary>
	public abstract class CAttrVarValueInteger : CAttrVarValue
	{
		/// <summary>
		/// Number of bytes on the wire, fixed per subclass (1 to 4 in this file); ByteSize returns
		/// it.
		/// </summary>
		private readonly int _iSize;
		/// <summary>
		/// Signed values are sign-extended when read and written as two's complement.
		/// </summary>
		private readonly bool _bSigned;

		protected CAttrVarValueInteger(object value, int iSize, bool bSigned)
			: base(value)
		{
			_iSize = iSize;
			_bSigned = bSigned;
		}

		protected CAttrVarValueInteger(CAttrVarValueInteger src)
			: base(src)
		{
			_iSize = src._iSize;
			_bSigned = src._bSigned;
		}

		/// <summary>
		/// The fixed size, not the length of GetValueBytes, so ByteSize holds without converting
		/// the value.
		/// </summary>
		public override int ByteSize
		{
			get { return _iSize; }
		}

		public override byte[] GetValueBytes()
		{
			object value = GetValueAnyType();
			// Signed values go through long so a negative number keeps its two's-complement bits;
			// ConvertIntToByteArray then keeps only the low _iSize bytes, e.g. -2 as one byte
			// becomes 0xFE.
			ulong raw = _bSigned ? (ulong)Convert.ToInt64(value, CultureInfo.InvariantCulture) : Convert.ToUInt64(value, CultureInfo.InvariantCulture);
			return ConvertIntToByteArray(raw, _iSize);
		}

		public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
		{
			ulong raw;
			// ReadNumber fails without moving the index when fewer than _iSize bytes remain, so a
			// short frame leaves the old value in place.
			if (!ReadNumber(bytes, ref iStartIndex, _iSize, out raw))
			{
				return false;
			}
			if (_bSigned)
			{
				// Sign extension: shifting the number to the top of the 64 bits and back
				// arithmetically copies its sign bit down, e.g. size 1, raw 0xFF: shift 56, result
				// -1; raw 0x7F stays 127.
				int shift = 64 - 8 * _iSize;
				// ConvertValue turns the long back into the CLR type the subclass was created
				// with, such as sbyte or int.
				_value = ConvertValue((long)(raw << shift) >> shift);
			}
			else
			{
				_value = ConvertValue(raw);
			}
			// Marks the value as given for ValueGiven; flags and observers are left to the caller.
			_bValueChanged = true;
			return true;
		}

		/// <summary>Integers take any integral number that fits into the bytes.</summary>
		protected override bool CheckValueType(object value)
		{
			// Floats, decimals, strings and other types are refused outright; the base check then
			// tries the conversion, which overflows for numbers that do not fit the stored type,
			// e.g. 300 for a one-byte value.
			if (!(value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint || value is long || value is ulong))
			{
				return false;
			}
			return base.CheckValueType(value);
		}
	}

	public class CAttrVarValueUInt1 : CAttrVarValueInteger, Types.IAttrValueUnsignedInteger1
	{
		public CAttrVarValueUInt1() : this((byte)0) { }
		public CAttrVarValueUInt1(byte value) : base(value, 1, false) { }
		public CAttrVarValueUInt1(CAttrVarValueUInt1 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueUInt1(this); }
		public virtual byte GetValue() { return Convert.ToByte(_value); }
	}

	public class CAttrVarValueUInt2 : CAttrVarValueInteger, Types.IAttrValueUnsignedInteger2
	{
		public CAttrVarValueUInt2() : this((ushort)0) { }
		public CAttrVarValueUInt2(ushort value) : base(value, 2, false) { }
		public CAttrVarValueUInt2(CAttrVarValueUInt2 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueUInt2(this); }
		public virtual ushort GetValue() { return Convert.ToUInt16(_value); }
	}

	/// <summary>A 24-bit unsigned value.</summary>
	public class CAttrVarValueUInt3 : CAttrVarValueInteger, Types.IAttrValueUnsignedInteger3
	{
		public CAttrVarValueUInt3() : this(0u) { }
		public CAttrVarValueUInt3(uint value) : base(value, 3, false) { }
		public CAttrVarValueUInt3(CAttrVarValueUInt3 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueUInt3(this); }
		public uint GetValue() { return Convert.ToUInt32(_value); }

		protected override bool CheckValueRange(object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
		{
			// A uint holds more than three bytes carry, so values above 0xFFFFFF (e.g. 0x1000000)
			// are refused before the range bounds of the TLO are checked.
			return Convert.ToUInt64(value) <= 0xFFFFFF && base.CheckValueRange(value, lowerRange, upperRange);
		}
	}

	public class CAttrVarValueUInt4 : CAttrVarValueInteger, Types.IAttrValueUnsignedInteger4
	{
		public CAttrVarValueUInt4() : this(0u) { }
		public CAttrVarValueUInt4(uint value) : base(value, 4, false) { }
		public CAttrVarValueUInt4(CAttrVarValueUInt4 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueUInt4(this); }
		public virtual uint GetValue() { return Convert.ToUInt32(_value); }
	}

	public class CAttrVarValueInt1 : CAttrVarValueInteger
	{
		public CAttrVarValueInt1() : this((sbyte)0) { }
		public CAttrVarValueInt1(sbyte value) : base(value, 1, true) { }
		public CAttrVarValueInt1(CAttrVarValueInt1 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueInt1(this); }
		public sbyte GetValue() { return Convert.ToSByte(_value); }
	}

	public class CAttrVarValueInt4 : CAttrVarValueInteger, Types.IAttrValueSignedInteger4
	{
		public CAttrVarValueInt4() : this(0) { }
		public CAttrVarValueInt4(int value) : base(value, 4, true) { }
		public CAttrVarValueInt4(CAttrVarValueInt4 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueInt4(this); }
		public int GetValue() { return Convert.ToInt32(_value); }
	}

	/// <summary>One-byte enumerated value.</summary>
	public class CAttrVarValueEnum1 : CAttrVarValueInteger, Types.IAttrValueEnum1
	{
		public CAttrVarValueEnum1(byte value) : base(value, 1, false) { }

		/// <summary>An enumerated value whose related TLO (e.g. its time stamp) is read again when this one is written.</summary>
		public CAttrVarValueEnum1(byte value, CTLO related) : base(value, 1, false)
		{
			// Registers the related TLO id, so RunRefreshRelations marks its value dirty after
			// each completed write of this value.
			AddRefreshRelation(related.TloId);
		}

		public CAttrVarValueEnum1(CAttrVarValueEnum1 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueEnum1(this); }
		public virtual byte GetValue() { return Convert.ToByte(_value); }
	}

	public class CAttrVarValueEnum2 : CAttrVarValueInteger, Types.IAttrValueEnum2
	{
		public CAttrVarValueEnum2(ushort value) : base(value, 2, false) { }
		public CAttrVarValueEnum2(CAttrVarValueEnum2 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueEnum2(this); }
		public virtual ushort GetValue() { return Convert.ToUInt16(_value); }
	}

	public class CAttrVarValueEnum4 : CAttrVarValueInteger, Types.IAttrValueUnsignedInteger4
	{
		public CAttrVarValueEnum4(uint value) : base(value, 4, false) { }
		public CAttrVarValueEnum4(CAttrVarValueEnum4 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueEnum4(this); }
		public uint GetValue() { return Convert.ToUInt32(_value); }
	}

	/// <summary>One-byte bit field.</summary>
	public class CAttrVarValueBitEnum1 : CAttrVarValueInteger, Types.IAttrValueBitEnum1
	{
		public CAttrVarValueBitEnum1() : this((byte)0) { }
		public CAttrVarValueBitEnum1(byte value) : base(value, 1, false) { }
		public CAttrVarValueBitEnum1(CAttrVarValueBitEnum1 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueBitEnum1(this); }
		/// <summary>
		/// Explicit implementation of the GetValue of IAttrValueUnsignedInteger1, which
		/// IAttrValueBitEnum1 must inherit; callers reach it only through that interface.
		/// </summary>
		byte Types.IAttrValueUnsignedInteger1.GetValue() { return Convert.ToByte(_value); }
	}

	/// <summary>
	/// An enumerated value kept as a bit group (mask, at bit position shift) of another
	/// variable's byte: reading it reads the source, writing it changes only those bits there.
	/// </summary>
	public class CAttrVarValueEnum1Mask : CAttrVarValueEnum1
	{
		/// <summary>
		/// The variable whose byte holds the bits; its value attribute is looked up through the
		/// explicit conversion each time Source is read.
		/// </summary>
		private CTLOvariable _source;
		private readonly byte _byShift;
		/// <summary>
		/// Mask applied after shifting down, e.g. 0x0F for a four-bit group.
		/// </summary>
		private readonly byte _byMask;
		/// <summary>
		/// An inverted group stores the complement of the enumerated value within the mask.
		/// </summary>
		private readonly bool _bInverted;

		public CAttrVarValueEnum1Mask(CTLOvariable source, byte byShift, byte byMask, bool bInverted)
			: base(0)
		{
			_source = source;
			_byShift = byShift;
			_byMask = byMask;
			_bInverted = bInverted;
		}

		public CAttrVarValueEnum1Mask(CAttrVarValueEnum1Mask src)
			: base(src)
		{
			// A copied attribute points at the copy of the source when GetCopiedRef gives one, so
			// the bits follow the copied data set; otherwise it keeps the original source.
			_source = (src._source.GetCopiedRef() as CTLOvariable) ?? src._source;
			_byShift = src._byShift;
			_byMask = src._byMask;
			_bInverted = src._bInverted;
		}

		public override CAttr Copy() { return new CAttrVarValueEnum1Mask(this); }

		private CAttrVarValue Source
		{
			// Goes through the explicit operator of CAttrVarValueMask to the source's value
			// attribute; the cast to CAttrVarValue throws if that slot holds something else.
			get { return (CAttrVarValue)(CAttrVarValueMask)_source; }
		}

		public override byte GetValue()
		{
			// Example: source 0xB4, shift 4, mask 0x0F gives 0x0B; inverted, ~0x0B & 0x0F gives
			// 0x04.
			byte value = (byte)((Convert.ToByte(Source.GetValueAnyType()) >> _byShift) & _byMask);
			return _bInverted ? (byte)(~value & _byMask) : value;
		}

		/// <summary>Always the bits as the source holds them now.</summary>
		public override object GetValueAnyType()
		{
			// Callers of GetValueAnyType see the live bits of the source even when _value has not
			// been refreshed yet.
			return GetValue();
		}

		public override void AttributeCalculation()
		{
			// Refreshes the cache so members that read _value directly, such as GetValueString,
			// agree with the source.
			_value = GetValue();
		}

		public override void ValueSetValue(object value)
		{
			// Bits outside the mask are dropped, e.g. 0x13 with mask 0x0F keeps 0x03.
			byte bits = (byte)(Convert.ToByte(value) & _byMask);
			if (_bInverted)
			{
				bits = (byte)(~bits & _byMask);
			}
			byte source = Convert.ToByte(Source.GetValueAnyType());
			// Clears the group in the source byte and ORs in the new bits: source 0xB4, shift 4,
			// mask 0x0F, bits 0x3 gives 0x04 | 0x30 = 0x34; all other bits stay.
			source = (byte)((source & ~(_byMask << _byShift)) | (bits << _byShift));
			// Written through the source's ValueSetValue, so only its stored value changes; no
			// notification or device write is started from here.
			Source.ValueSetValue(source);
			_value = GetValue();
		}

		public override void StartObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			// Observes the source first, under this attribute's id, so its reads and writes reach
			// OnSourceUpdate; the base call may then add the observer and issue this value's own
			// read.
			Source.StartObserve(AttrId, OnSourceUpdate);
			base.StartObserve(iAttrId, observer);
		}

		public override void StopObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			// Stopped in the reverse order of StartObserve.
			base.StopObserve(iAttrId, observer);
			Source.StopObserve(AttrId, OnSourceUpdate);
		}

		private void OnSourceUpdate(Types.IAttributeValueBase value, Types.tAttributeFlags attrFlags, Types.tParamFlags paramFlags, int iAttrId, Types.eOnOfflineIdx onOffline)
		{
			_value = GetValue();
			// Takes over the attribute and parameter flags of the source, so this view reports the
			// same read and communication state as the byte it lives in.
			_enAttrFlags = attrFlags;
			_enParamFlags = paramFlags;
			FireUpdate();
		}
	}

	public class CAttrVarValueReal4 : CAttrVarValue, Types.IAttrValueReal4
	{
		public CAttrVarValueReal4() : this(0f) { }
		public CAttrVarValueReal4(float value) : base(value) { }
		public CAttrVarValueReal4(CAttrVarValueReal4 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueReal4(this); }
		public float GetValue() { return Convert.ToSingle(_value, CultureInfo.InvariantCulture); }

		public override int ByteSize
		{
			get { return 4; }
		}

		/// <summary>IEEE 754 single precision, big-endian.</summary>
		public override byte[] GetValueBytes()
		{
			// BitConverter uses the machine's byte order; reversing on little-endian machines
			// gives the big-endian wire order, e.g. 1.0f as 3F 80 00 00.
			byte[] bytes = BitConverter.GetBytes(GetValue());
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(bytes);
			}
			return bytes;
		}

		public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
		{
			// Fails without moving the index when fewer than four bytes remain.
			if (bytes == null || iStartIndex + 4 > bytes.Length)
			{
				return false;
			}
			byte[] raw = new byte[4];
			Array.Copy(bytes, iStartIndex, raw, 0, 4);
			if (BitConverter.IsLittleEndian)
			{
				Array.Reverse(raw);
			}
			_value = BitConverter.ToSingle(raw, 0);
			iStartIndex += 4;
			_bValueChanged = true;
			return true;
		}

		protected override bool CheckValueType(object value)
		{
			// Strings are refused although the base conversion could parse them; numbers of any
			// type convertible to float pass.
			return !(value is string) && base.CheckValueType(value);
		}
	}

	/// <summary>Latin-1 text of a fixed byte length (0: the rest of the frame), zero padded.</summary>
	public class CAttrVarValueAsciiString : CAttrVarValue, Types.IParamValueStringAscii
	{
		/// <summary>
		/// Byte length on the wire; 0 means the text takes the rest of the frame and is sent
		/// unpadded.
		/// </summary>
		private readonly int _iLength;

		public CAttrVarValueAsciiString(string value, int iLength) : base(value ?? string.Empty)
		{
			_iLength = iLength;
		}

		public CAttrVarValueAsciiString(CAttrVarValueAsciiString src) : base(src)
		{
			_iLength = src._iLength;
		}

		public override CAttr Copy() { return new CAttrVarValueAsciiString(this); }

		public override int ByteSize
		{
			get { return _iLength; }
		}

		public override string GetValueString()
		{
			return Convert.ToString(_value, CultureInfo.InvariantCulture);
		}

		public override byte[] GetValueBytes()
		{
			return ConvertAsciiStringToByteArray(GetValueString(), _iLength);
		}

		public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
		{
			if (bytes == null || iStartIndex + _iLength > bytes.Length)
			{
				return false;
			}
			// With length 0, all bytes from the index to the end of the frame are taken.
			int len = (_iLength > 0) ? _iLength : bytes.Length - iStartIndex;
			byte[] text = new byte[len];
			Array.Copy(bytes, iStartIndex, text, 0, len);
			// The text ends at the first zero byte, so padding is dropped: 41 42 00 00 reads as
			// "AB".
			int end = Array.IndexOf(text, (byte)0);
			_value = Encoding.GetEncoding("iso-8859-1").GetString(text, 0, (end < 0) ? text.Length : end);
			iStartIndex += len;
			_bValueChanged = true;
			return true;
		}

		protected override object ConvertValue(object value)
		{
			// Any value is kept as its invariant text, so the base type check accepts numbers too.
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>Text that fits the byte length.</summary>
		protected override bool CheckValueRange(object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
		{
			// Counts Latin-1 bytes, one per character, against the fixed length; the bounds of the
			// TLO are not consulted.
			return _iLength <= 0 || ConvertAsciiStringToByteArray(Convert.ToString(value, CultureInfo.InvariantCulture), 0).Length <= _iLength;
		}
	}

	/// <summary>HART packed ASCII: four 6-bit characters in three bytes; iLength is the byte length.</summary>
	public class CAttrVarValuePackedAsciiString : CAttrVarValue, Types.IParamValueStringPackedAscii
	{
		/// <summary>
		/// Byte length; every three bytes carry four characters.
		/// </summary>
		private readonly int _iLength;

		public CAttrVarValuePackedAsciiString(string value, int iLength) : base(value ?? string.Empty)
		{
			_iLength = iLength;
		}

		public CAttrVarValuePackedAsciiString(CAttrVarValuePackedAsciiString src) : base(src)
		{
			_iLength = src._iLength;
		}

		public override CAttr Copy() { return new CAttrVarValuePackedAsciiString(this); }

		public override int ByteSize
		{
			get { return _iLength; }
		}

		private int CharCount
		{
			// Example: 6 bytes give 8 characters, 24 bytes give 32.
			get { return _iLength * 4 / 3; }
		}

		public override string GetValueString()
		{
			return Convert.ToString(_value, CultureInfo.InvariantCulture);
		}

		public override byte[] GetValueBytes()
		{
			// Upper-cased, then padded with spaces or cut to the character count, since only the
			// low six bits of each character are sent.
			string text = GetValueString().ToUpperInvariant().PadRight(CharCount).Substring(0, CharCount);
			byte[] result = new byte[_iLength];
			for (int i = 0; i < CharCount; i += 4)
			{
				uint group = 0;
				for (int j = 0; j < 4; j++)
				{
					// "ABCD" gives the codes 01 02 03 04, the group 0x0420C4 and the bytes 04 20
					// C4.
					group = (group << 6) | (uint)(text[i + j] & 0x3F);
				}
				int b = i / 4 * 3;
				result[b] = (byte)(group >> 16);
				result[b + 1] = (byte)(group >> 8);
				result[b + 2] = (byte)group;
			}
			return result;
		}

		public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
		{
			if (bytes == null || iStartIndex + _iLength > bytes.Length)
			{
				return false;
			}
			StringBuilder sb = new StringBuilder();
			// Each three bytes unpack into four characters, the first character in the top six
			// bits.
			for (int b = 0; b + 2 < _iLength; b += 3)
			{
				uint group = ((uint)bytes[iStartIndex + b] << 16) | ((uint)bytes[iStartIndex + b + 1] << 8) | bytes[iStartIndex + b + 2];
				for (int j = 3; j >= 0; j--)
				{
					uint c = (group >> (6 * j)) & 0x3F;
					// 6-bit code: 0x20..0x3F stand for themselves, 0x00..0x1F for 0x40..0x5F
					sb.Append((char)((c & 0x20) != 0 ? c : c | 0x40));
				}
			}
			// Trailing spaces, the padding written by GetValueBytes, are removed.
			_value = sb.ToString().TrimEnd();
			iStartIndex += _iLength;
			_bValueChanged = true;
			return true;
		}

		protected override object ConvertValue(object value)
		{
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		protected override bool CheckValueRange(object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
		{
			// Compares characters, not bytes, with CharCount; range bounds are not consulted.
			return Convert.ToString(value, CultureInfo.InvariantCulture).Length <= CharCount;
		}
	}

	/// <summary>Raw bytes of a fixed length (0: the rest of the frame).</summary>
	public class CAttrVarValueOctetString : CAttrVarValue, Types.IParamValueStringOctet
	{
		/// <summary>
		/// Byte length; 0 lets the value take the rest of the frame and be sent at its own length.
		/// </summary>
		private readonly int _iLength;

		public CAttrVarValueOctetString(byte[] value, int iLength) : base(value ?? new byte[0])
		{
			_iLength = iLength;
		}

		public CAttrVarValueOctetString(CAttrVarValueOctetString src) : base(src)
		{
			_iLength = src._iLength;
		}

		public override CAttr Copy() { return new CAttrVarValueOctetString(this); }

		public override int ByteSize
		{
			get { return _iLength; }
		}

		public byte[] GetValue()
		{
			return (byte[])_value;
		}

		public override string GetValueString()
		{
			// Shown as spaced hex such as 0A 1B, a form ConvertValue parses back.
			return BitConverter.ToString(GetValue()).Replace("-", " ");
		}

		public override byte[] GetValueBytes()
		{
			byte[] value = GetValue();
			if (_iLength <= 0)
			{
				// A copy, so the caller cannot change the stored array through the result.
				return (byte[])value.Clone();
			}
			byte[] result = new byte[_iLength];
			// Shorter values are padded with zeros, longer ones cut to the fixed length.
			Array.Copy(value, result, Math.Min(_iLength, value.Length));
			return result;
		}

		public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
		{
			if (bytes == null || iStartIndex + _iLength > bytes.Length)
			{
				return false;
			}
			int len = (_iLength > 0) ? _iLength : bytes.Length - iStartIndex;
			// Copied out of the frame so the stored value does not share the frame's buffer.
			byte[] value = new byte[len];
			Array.Copy(bytes, iStartIndex, value, 0, len);
			_value = value;
			iStartIndex += len;
			_bValueChanged = true;
			return true;
		}

		protected override object ConvertValue(object value)
		{
			string s = value as string;
			// Hex text such as "0A 1B" or "0A1B" becomes bytes; anything else must already be a
			// byte array or the cast throws, which CheckValueType turns into false.
			return (s != null) ? ConvertStringToByteArray(s) : (byte[])value;
		}

		protected override bool CheckValueRange(object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
		{
			// Only the length is bounded; the numeric range of the TLO does not apply to bytes.
			return _iLength <= 0 || ((byte[])ConvertValue(value)).Length <= _iLength;
		}
	}

	/// <summary>HART date: day, month, year - 1900.</summary>
	public class CAttrVarValueDate : CAttrVarValue
	{
		/// <summary>
		/// Arguments come in day, month, year order, the order of the wire bytes.
		/// </summary>
		public CAttrVarValueDate(int day, int month, int year) : base(new DateTime(year, month, day)) { }
		public CAttrVarValueDate(CAttrVarValueDate src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueDate(this); }

		public DateTime GetValue()
		{
			return (DateTime)_value;
		}

		public override int ByteSize
		{
			get { return 3; }
		}

		public override string GetValueString()
		{
			return GetValue().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		public override byte[] GetValueBytes()
		{
			DateTime d = GetValue();
			// The year is sent as its offset from 1900 in one byte.
			return new byte[] { (byte)d.Day, (byte)d.Month, (byte)(d.Year - 1900) };
		}

		public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
		{
			if (bytes == null || iStartIndex + 3 > bytes.Length)
			{
				return false;
			}
			try
			{
				// Impossible bytes, e.g. month 0 or day 31 of month 2, make DateTime throw; the
				// result is false and the index is not moved.
				_value = new DateTime(1900 + bytes[iStartIndex + 2], bytes[iStartIndex + 1], bytes[iStartIndex]);
			}
			catch (ArgumentOutOfRangeException)
			{
				return false;
			}
			iStartIndex += 3;
			_bValueChanged = true;
			return true;
		}

		protected override object ConvertValue(object value)
		{
			// Text is parsed with the invariant culture; other values go through
			// Convert.ToDateTime.
			return (value is string) ? DateTime.Parse((string)value, CultureInfo.InvariantCulture) : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>HART time value: units of 1/32 ms since midnight, four bytes.</summary>
	public class CAttrVarValueTimeValue4 : CAttrVarValueInteger
	{
		/// <summary>HART time units (1/32 ms) per millisecond.</summary>
		private const long _clUnitsPerMillisecond = 32;
		/// <summary>The text form of the value.</summary>
		private const string _csFormat = @"hh\:mm\:ss\.fff";

		public CAttrVarValueTimeValue4() : base(0u, 4, false) { }
		public CAttrVarValueTimeValue4(CAttrVarValueTimeValue4 src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueTimeValue4(this); }

		public static uint TicksToTimeValue(long ticks)
		{
			// Whole days are dropped, then ticks (10,000 per ms) become 1/32 ms units: one second,
			// 10,000,000 ticks, gives 32,000; parts below one unit are cut off.
			return (uint)((ticks % TimeSpan.TicksPerDay) * _clUnitsPerMillisecond / TimeSpan.TicksPerMillisecond);
		}

		/// <summary>The time of day as .NET ticks.</summary>
		public void GetValueParts(out long ticks)
		{
			// Back to ticks: 32,000 units give 32,000 × 10,000 / 32 = 10,000,000 ticks, one
			// second.
			ticks = Convert.ToUInt32(_value) * TimeSpan.TicksPerMillisecond / _clUnitsPerMillisecond;
		}

		public void SetValueParts(long ticks)
		{
			// Stored and observers told directly, without type or range check, flag changes or a
			// device write.
			_value = TicksToTimeValue(ticks);
			_bValueChanged = true;
			FireUpdate();
		}

		/// <summary>A long is a time in .NET ticks, as GetValueParts hands it out; a text is a time of day in the form
		/// GetValueString gives; other numbers are HART units.</summary>
		protected override object ConvertValue(object value)
		{
			if (value is string)
			{
				// Text is turned into ticks first, so "00:00:01.000" ends as 32,000 units through
				// the long branch below.
				value = TimeSpan.ParseExact((string)value, _csFormat, CultureInfo.InvariantCulture).Ticks;
			}
			// A long always means ticks; int or uint values are taken as HART units through the
			// base conversion.
			return (value is long) ? TicksToTimeValue((long)value) : base.ConvertValue(value);
		}

		protected override bool CheckValueType(object value)
		{
			TimeSpan time;
			// Text must match the hh:mm:ss.fff form exactly; numbers go through the integer type
			// check.
			return (value is string) ? TimeSpan.TryParseExact((string)value, _csFormat, CultureInfo.InvariantCulture, out time) : base.CheckValueType(value);
		}

		public override string GetValueString()
		{
			long ticks;
			GetValueParts(out ticks);
			return new TimeSpan(ticks).ToString(_csFormat, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>An IPv4 address "a.b.c.d" kept as four bytes.</summary>
	public class CAttrVarValueUInt4IPV4Address : CAttrVarValueInteger, Types.IAttrValueUnsignedInteger4
	{
		public CAttrVarValueUInt4IPV4Address(string address) : base(Parse(address), 4, false) { }
		public CAttrVarValueUInt4IPV4Address(CAttrVarValueUInt4IPV4Address src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueUInt4IPV4Address(this); }

		public uint GetValue()
		{
			return Convert.ToUInt32(_value);
		}

		private static uint Parse(string address)
		{
			byte[] b = System.Net.IPAddress.Parse(address).GetAddressBytes();
			// Octets are packed big-endian, the first in the top byte, the same order
			// GetValueBytes writes out.
			return ((uint)b[0] << 24) | ((uint)b[1] << 16) | ((uint)b[2] << 8) | b[3];
		}

		public override string GetValueString()
		{
			byte[] b = GetValueBytes();
			// Built from the four big-endian bytes, so the first octet prints first.
			return string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", b[0], b[1], b[2], b[3]);
		}

		protected override object ConvertValue(object value)
		{
			string s = value as string;
			return (s != null) ? Parse(s) : base.ConvertValue(value);
		}

		protected override bool CheckValueType(object value)
		{
			System.Net.IPAddress address;
			string s = value as string;
			// Address text is checked by parsing; numbers go through the integer type check.
			return (s != null) ? System.Net.IPAddress.TryParse(s, out address) : base.CheckValueType(value);
		}
	}

	/// <summary>A four-byte password; the text shown never reveals it.</summary>
	public class CAttrVarValueUInt4Password : CAttrVarValueUInt4
	{
		public CAttrVarValueUInt4Password(uint value) : base(value) { }
		public CAttrVarValueUInt4Password(CAttrVarValueUInt4Password src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueUInt4Password(this); }

		public override string GetValueString()
		{
			// A fixed mask of eight stars whatever the value, zero included.
			return "********";
		}

		/// <summary>The range bounds the key as the user enters it: its number of hex digits (a join key 1 to 8),
		/// not its value.</summary>
		protected override bool CheckValueRange(object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
		{
			// Decimal holds any integral type, so negative numbers and numbers above uint.MaxValue
			// are refused here rather than by an overflow.
			decimal key = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
			// The hex digit count goes into the base range check: key 0x1A2B gives "1A2B", 4
			// digits, compared with the TLO bounds; key 0 counts as 1 digit.
			return key >= 0 && key <= uint.MaxValue && base.CheckValueRange(((uint)key).ToString("X").Length, lowerRange, upperRange);
		}
	}

	/// <summary>The response code byte of the last command, as a value.</summary>
	public class CAttrVarValueResponseCode : CAttrVarValueUInt1
	{
		public CAttrVarValueResponseCode(byte value) : base(value) { }
		public CAttrVarValueResponseCode(CAttrVarValueResponseCode src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueResponseCode(this); }
	}

	/// <summary>A list of measurements: the raw bytes of the rest of the frame.</summary>
	public class CAttrVarValueMeasurementList : CAttrVarValueOctetString
	{
		/// <summary>
		/// Length 0: reading takes every byte from the index to the end of the frame, and writing
		/// sends the whole array.
		/// </summary>
		public CAttrVarValueMeasurementList() : base(new byte[0], 0) { }
		public CAttrVarValueMeasurementList(CAttrVarValueMeasurementList src) : base(src) { }
		public override CAttr Copy() { return new CAttrVarValueMeasurementList(this); }
	}
}
