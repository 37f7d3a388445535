/*
 * Represents the typed key/value variables carried in PFDCP packets and converts each to and from
 * its binary record. PfdcpVariable.CreateFromBinary reads one record from a PfdcpReader and picks
 * the subclass by the type byte. Serialize writes the header, the NUL-terminated key and padding,
 * then the bytes each subclass supplies through GetValueData. Each subclass therefore owns only
 * its value encoding, and equality and hashing use the type, the key and those encoded bytes.
 * PfdcpVariableList adds a lookup by key that ignores case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrireLin.Tools.NetworkClasses;

namespace PfdcpLib
{
	public class PfdcpVariableList : List<PfdcpVariable>
	{
		#region Constructors

		public PfdcpVariableList()
			: base()
		{
		}

		public PfdcpVariableList(int capacity)
			: base(capacity)
		{
		}

		private PfdcpVariableList(IEnumerable<PfdcpVariable> variables)
			: base(variables)
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Linear scan over lower-invariant keys that returns the first match or null; passing a
		/// null key throws NullReferenceException.
		/// </summary>
		public PfdcpVariable this[string key]
		{
			get
			{
				key = key.ToLowerInvariant();

				for (int i = 0; i < this.Count; i++)
				{
					if (this[i].Key.ToLowerInvariant() == key)
						return this[i];
				}

				return null;
			}
		}

		#endregion
	}

	public abstract class PfdcpVariable
	{
		#region Constructors

		protected PfdcpVariable(byte type, string key = null)
		{
			this.Type = type;
			this.Key = key;
		}

		#endregion

		#region Properties

		public byte Type { get; private set; }

		public virtual string Key { get; set; }

		#endregion

		#region Deserializing + Serializing

		public static PfdcpVariable CreateFromBinary(PfdcpReader reader)
		{
			// One type byte starts every record; for 0 and 255 the record ends there, with no
			// padding, lengths or key.
			byte variableType = reader.ReadByte();

			if (variableType == 0)
				return new PfdcpVarPadding();
			else if (variableType == 255)
				return new PfdcpVarEndDelimiter();

			// The rest of the header: three zero bytes, then the key length counting its NUL, then
			// the value length.
			PfdcpVariable.ReadPaddingBytes(reader, 3);
			ushort keyLengthWithNullTerm = reader.ReadUInt16(false);
			ushort valueLength = reader.ReadUInt16(false);

			if (keyLengthWithNullTerm == 0)
				throw new Exception("PfdcpVariable: Key must not be empty!");

			// Key "ip" arrives with length 3 as "ip\0"; trailing NULs are trimmed from the string.
			var key = Encoding.ASCII.GetString(reader.ReadBytes(keyLengthWithNullTerm)).TrimEnd('\0');
			PfdcpVariable.ReadPaddingBytes(reader, PfdcpReader.GetPaddingByteCount(keyLengthWithNullTerm));

			byte[] value;
			if (valueLength == 0)
				value = new byte[] { };
			else
				value = reader.ReadBytes(valueLength);

			// Type numbers follow PfdcpVariableType; unrecognized numbers keep their type byte and
			// raw bytes, so Serialize writes them back unchanged.
			switch (variableType)
			{
				case 1: return new PfdcpVarString(key, value);
				case 2: return new PfdcpVarUnsignedInteger(key, value);
				case 3: return new PfdcpVarSignedInteger(key, value);
				case 4: return new PfdcpVarByteArray(key, value);
				case 5: return new PfdcpVarBoolean(key, value);
				case 6: return new PfdcpVarMacAddress(key, value);
				case 7: return new PfdcpVarIPAddress(key, value);
				default: return new PfdcpVarUnknown(variableType, key, value);
			}
		}

		public void Serialize(PfdcpWriter writer)
		{
			writer.WriteUInt8(this.Type);
			writer.WriteByte(0, 3);

			// A key is required because its length field counts a NUL terminator, and the reader
			// rejects a length of 0.
			if (string.IsNullOrEmpty(this.Key))
				throw new Exception("PfdcpVariable: Key has a minimum length of 1!");

			var serializedValue = this.GetValueData() ?? new byte[] { };
			// The length includes the NUL, so key "ip" writes 3; ASCII uses one byte per char, so
			// Length matches the bytes written.
			writer.WriteUInt16((ushort)(this.Key.Length + 1), false);
			writer.WriteUInt16((ushort)serializedValue.Length, false);
			writer.WriteBytes(Encoding.ASCII.GetBytes(this.Key));
			writer.WriteByte(0, 1);
			// Zero padding after the key, computed from the same length the reader uses, so both
			// sides skip the same number of bytes.
			writer.WriteByte(0, PfdcpWriter.GetPaddingByteCount(this.Key.Length + 1));

			writer.WriteBytes(serializedValue);
		}

		private static void ReadPaddingBytes(PfdcpReader reader, int paddingBytes)
		{
			for (; paddingBytes > 0; paddingBytes--)
			{
				if (reader.ReadByte() != 0)
					throw new Exception("PfdcpVariable: Invalid padding byte detected!");
			}
		}

		protected abstract byte[] GetValueData();

		#endregion

		#region Comparison

		public override bool Equals(object obj)
		{
			var other = obj as PfdcpVariable;
			if (other == null)
				return false;

			if (this.Type != other.Type)
				return false;

			// Plain string == is case-sensitive, unlike the list indexer, which ignores case.
			if (this.Key != other.Key)
				return false;

			if (!PfdcpHelper.ByteArrayEqualityComparer.Equals(this.GetValueData(), other.GetValueData()))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			return this.Type.GetHashCode() ^ (this.Key == null ? 0 : this.Key.GetHashCode()) ^ PfdcpHelper.ByteArrayEqualityComparer.GetHashCode(this.GetValueData());
		}

		#endregion
	}

	/// <summary>
	/// A variable whose type byte has no dedicated class; Value is kept as raw bytes and null
	/// encodes as zero bytes.
	/// </summary>
	public class PfdcpVarUnknown : PfdcpVariable
	{
		#region Properties

		public byte[] Value { get; set; }

		#endregion

		#region Constructor

		public PfdcpVarUnknown(byte variableType, string key, byte[] value)
			: base(variableType, key)
		{
			this.Value = value;
		}

		#endregion

		protected override byte[] GetValueData()
		{
			return this.Value ?? new byte[] { };
		}
	}

	public class PfdcpVarPadding : PfdcpVariable
	{
		#region Properties

		public override string Key
		{
			get
			{
				return base.Key;
			}

			set
			{
				// Null is accepted without storing anything, so Key stays null; any other value
				// throws.
				if (value != null)
					throw new NotSupportedException("PfdcpVarPadding must not have a key!");
			}
		}

		#endregion

		#region Constructor

		internal PfdcpVarPadding()
			: base((byte)PfdcpVariableType.Padding)
		{
		}

		#endregion

		protected override byte[] GetValueData()
		{
			return new byte[] { };
		}
	}

	public class PfdcpVarEndDelimiter : PfdcpVariable
	{
		#region Properties

		public override string Key
		{
			get
			{
				return base.Key;
			}

			set
			{
				if (value != null)
					throw new NotSupportedException("PfdcpVarEndDelimiter must not have a key!");
			}
		}

		#endregion

		#region Constructor

		internal PfdcpVarEndDelimiter()
			: base((byte)PfdcpVariableType.EndDelimiter)
		{
		}

		#endregion

		protected override byte[] GetValueData()
		{
			return new byte[] { };
		}
	}

	public class PfdcpVarString : PfdcpVariable
	{
		#region Properties

		public string Value { get; set; }

		#endregion

		#region Constructors

		public PfdcpVarString()
			: base((byte)PfdcpVariableType.String)
		{
		}

		public PfdcpVarString(string key, string value)
			: base((byte)PfdcpVariableType.String, key)
		{
			this.Value = value;
		}

		internal PfdcpVarString(string key, byte[] value)
			: base((byte)PfdcpVariableType.String, key)
		{
			// Trailing NULs are dropped, so a value written by GetValueData reads back without its
			// terminator.
			this.Value = Encoding.ASCII.GetString(value).TrimEnd('\0');
		}

		#endregion

		protected override byte[] GetValueData()
		{
			// A null or empty string encodes as zero bytes rather than a lone NUL; otherwise "abc"
			// becomes the 4 bytes "abc\0".
			if (string.IsNullOrEmpty(this.Value))
				return new byte[] { };
			else
				return Encoding.ASCII.GetBytes(this.Value + '\0');
		}
	}

	/// <summary>
	/// A String-typed variable with the fixed key Id. Its value lists other keys joined by ';' with
	/// a trailing NUL, so { "a", "b" } encodes as "a;b\0" and no keys encodes as zero bytes.
	/// </summary>
	public class PfdcpVarGetConfigurationKeys : PfdcpVariable
	{
		#region Constants

		public const string Id = "GetConfigurationKeys";

		#endregion

		#region Properties

		public List<string> Keys { get; private set; }

		#endregion

		#region Constructors

		public PfdcpVarGetConfigurationKeys(IList<string> keys)
			: base((byte)PfdcpVariableType.String, Id)
		{
			// The given keys are copied into a new list, so later changes to the caller's
			// collection do not reach this variable; null becomes an empty list.
			if (keys != null)
				this.Keys = new List<string>(keys);
			else
				this.Keys = new List<string>();
		}

		public PfdcpVarGetConfigurationKeys(params string[] keys)
			: base((byte)PfdcpVariableType.String, Id)
		{
			if (keys != null)
				this.Keys = new List<string>(keys);
			else
				this.Keys = new List<string>();
		}

		#endregion

		protected override byte[] GetValueData()
		{
			if (this.Keys.Count == 0)
				return new byte[] { };

			return Encoding.ASCII.GetBytes(string.Join(";", this.Keys.ToArray()) + '\0');
		}
	}

	public class PfdcpVarUnsignedInteger : PfdcpVariable
	{
		#region Properties

		public UInt32 Value { get; set; }

		#endregion

		#region Constructors

		public PfdcpVarUnsignedInteger()
			: base((byte)PfdcpVariableType.UnsignedInteger)
		{
		}

		public PfdcpVarUnsignedInteger(string key, UInt32 value)
			: base((byte)PfdcpVariableType.UnsignedInteger, key)
		{
			this.Value = value;
		}

		internal PfdcpVarUnsignedInteger(string key, byte[] value)
			: base((byte)PfdcpVariableType.UnsignedInteger, key)
		{
			// Passes the same true flag that GetValueData passes to SerializeUInt32, so reading
			// and writing use matching settings.
			this.Value = PfdcpReader.DeserializeUint32(value, true);
		}

		#endregion

		protected override byte[] GetValueData()
		{
			return PfdcpWriter.SerializeUInt32(this.Value, true);
		}
	}

	public class PfdcpVarSignedInteger : PfdcpVariable
	{
		#region Properties

		public Int32 Value { get; set; }

		#endregion

		#region Constructors

		public PfdcpVarSignedInteger()
			: base((byte)PfdcpVariableType.SignedInteger)
		{
		}

		public PfdcpVarSignedInteger(string key, int value)
			: base((byte)PfdcpVariableType.SignedInteger, key)
		{
			this.Value = value;
		}

		internal PfdcpVarSignedInteger(string key, byte[] value)
			: base((byte)PfdcpVariableType.SignedInteger, key)
		{
			// Uses the same true flag as SerializeInt32 in GetValueData.
			this.Value = PfdcpReader.DeserializeInt32(value, true);
		}

		#endregion

		protected override byte[] GetValueData()
		{
			return PfdcpWriter.SerializeInt32(this.Value, true);
		}
	}

	public class PfdcpVarByteArray : PfdcpVariable
	{
		#region Properties

		public byte[] Value { get; set; }

		#endregion

		#region Constructors

		public PfdcpVarByteArray()
			: base((byte)PfdcpVariableType.ByteArray)
		{
		}

		public PfdcpVarByteArray(string key, byte[] value)
			: base((byte)PfdcpVariableType.ByteArray, key)
		{
			this.Value = value;
		}

		#endregion

		protected override byte[] GetValueData()
		{
			return this.Value ?? new byte[] { };
		}
	}

	public class PfdcpVarBoolean : PfdcpVariable
	{
		#region Properties

		public bool Value { get; set; }

		#endregion

		#region Constructors

		public PfdcpVarBoolean()
			: base((byte)PfdcpVariableType.Boolean)
		{
		}

		public PfdcpVarBoolean(string key, bool value)
			: base((byte)PfdcpVariableType.Boolean, key)
		{
			this.Value = value;
		}

		internal PfdcpVarBoolean(string key, byte[] value)
			: base((byte)PfdcpVariableType.Boolean, key)
		{
			// Exactly one value byte is required; any nonzero byte reads as true, and GetValueData
			// writes back 1 or 0.
			if (value == null || value.Length != 1)
				throw new Exception("PfdcpVarBoolean: Error during deserialization! Binary array needs to be of size 1!");
			this.Value = value[0] != 0;
		}

		#endregion

		protected override byte[] GetValueData()
		{
			return new byte[]
			{
				this.Value ? (byte)1 : (byte)0
			};
		}
	}

	public class PfdcpVarMacAddress : PfdcpVariable
	{
		#region Properties

		public MacAddress Value { get; set; }

		#endregion

		#region Constructors

		public PfdcpVarMacAddress()
			: base((byte)PfdcpVariableType.MacAddress)
		{
			// Defaults to the empty MAC so GetValueData has an address to encode.
			this.Value = MacAddress.EmptyMACAddress;
		}

		public PfdcpVarMacAddress(string key, MacAddress value)
			: base((byte)PfdcpVariableType.MacAddress, key)
		{
			this.Value = value;
		}

		internal PfdcpVarMacAddress(string key, byte[] value)
			: base((byte)PfdcpVariableType.MacAddress, key)
		{
			this.Value = new MacAddress(value);
		}

		#endregion

		protected override byte[] GetValueData()
		{
			return this.Value.MACAddressBytes;
		}
	}

	public class PfdcpVarIPAddress : PfdcpVariable
	{
		#region Properties

		public IPAddress Value { get; set; }

		#endregion

		#region Constructors

		public PfdcpVarIPAddress()
			: base((byte)PfdcpVariableType.IPv4Address)
		{
			// Defaults to the empty IPv4 address so GetValueData has an address to encode.
			this.Value = IPAddress.EmptyIPv4Address;
		}

		public PfdcpVarIPAddress(string key, IPAddress value)
			: base((byte)PfdcpVariableType.IPv4Address, key)
		{
			this.Value = value;
		}

		internal PfdcpVarIPAddress(string key, byte[] value)
			: base((byte)PfdcpVariableType.IPv4Address, key)
		{
			// Reverses the received array in place before building the address, so wire bytes
			// 1,2,3,4 become address bytes 4,3,2,1; the caller's array is changed too.
			Array.Reverse(value);
			this.Value = new IPAddress(value);
		}

		#endregion

		protected override byte[] GetValueData()
		{
			var valueBytes = this.Value.AddressBytes;
			// Reversed again so the bytes go out in the same order the reading constructor
			// received them.
			Array.Reverse(valueBytes);
			return valueBytes;
		}
	}
}
