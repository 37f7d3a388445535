/*
 * Models the address that selects a target device in a proxy header. An abstract base holds the
 * 16-bit type, and each subclass turns its own value into the bytes exposed by AddressData.
 * CreateFromBinary goes the other way, mapping a type number and received bytes to the matching
 * subclass, so it and each AddressData getter must agree on the byte layout. Equality and hashing
 * use only the type and those bytes, so two objects that would encode identically compare equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PrireLin.Tools.NetworkClasses;

namespace PfdcpLib
{
	/// <summary>
	/// A PFDCP address: a 16-bit type (PfdcpAddressType) and its data bytes. Two addresses are equal
	/// when type and data are equal.
	/// </summary>
	public abstract class PfdcpAddress
	{
		public ushort AddressType { get; private set; }

		public abstract byte[] AddressData { get; }

		protected PfdcpAddress(ushort addressType)
		{
			this.AddressType = addressType;
		}

		/// <summary>
		/// Only the five listed types are accepted; Reserved3 and any other number throw. Empty
		/// ignores addressData, so any bytes given with it are dropped.
		/// </summary>
		public static PfdcpAddress CreateFromBinary(ushort addressType, byte[] addressData)
		{
			switch ((PfdcpAddressType)addressType)
			{
				case PfdcpAddressType.Empty: return new PfdcpAddressEmpty();
				case PfdcpAddressType.MacAddress: return new PfdcpAddressMac(new MacAddress(addressData));
				case PfdcpAddressType.SerialNumber: return new PfdcpAddressSerialNumber(addressData);
				case PfdcpAddressType.Uuid: return new PfdcpAddressUuid(addressData);
				case PfdcpAddressType.ProductGroup: return new PfdcpAddressProductGroup(addressData);
				default: throw new Exception("PfdcpAddress: Unknown address type " + addressType.ToString() + "!");
			}
		}

		/// <summary>
		/// Compares encoded bytes rather than subclass fields, so a serial address built from a
		/// string equals one parsed from its ASCII bytes.
		/// </summary>
		public override bool Equals(object obj)
		{
			var other = obj as PfdcpAddress;
			return other != null && this.AddressType == other.AddressType
				&& PfdcpHelper.ByteArrayEqualityComparer.Equals(this.AddressData, other.AddressData);
		}

		public override int GetHashCode()
		{
			return this.AddressType.GetHashCode() ^ PfdcpHelper.ByteArrayEqualityComparer.GetHashCode(this.AddressData);
		}
	}

	public class PfdcpAddressEmpty : PfdcpAddress
	{
		/// <summary>
		/// A new zero-length array on each call, so Empty always encodes with length 0.
		/// </summary>
		public override byte[] AddressData { get { return new byte[] { }; } }

		public PfdcpAddressEmpty()
			: base((ushort)PfdcpAddressType.Empty)
		{
		}
	}

	public class PfdcpAddressMac : PfdcpAddress
	{
		public override byte[] AddressData { get { return this.macAddress.MACAddressBytes; } }

		private MacAddress macAddress;


		public PfdcpAddressMac(MacAddress macAddress)
			: base((ushort)PfdcpAddressType.MacAddress)
		{
			this.macAddress = macAddress;
		}
	}

	public class PfdcpAddressUuid : PfdcpAddress
	{
		public Guid Uuid { get { return this.uuid; } set { this.uuid = value; } }

		public override byte[] AddressData
		{
			get
			{
				// Guid.ToByteArray gives 16 bytes with the first three groups little-endian; the
				// byte[] constructor below reads that same layout, so a round trip keeps the Guid.
				return this.uuid.ToByteArray();
			}
		}

		private Guid uuid = Guid.Empty;


		public PfdcpAddressUuid()
			: base((ushort)PfdcpAddressType.Uuid)
		{
		}

		public PfdcpAddressUuid(Guid uuid)
			: this()
		{
			this.uuid = uuid;
		}

		internal PfdcpAddressUuid(byte[] uuidBytes)
			: this()
		{
			// new Guid(byte[]) throws unless exactly 16 bytes are given.
			this.uuid = new Guid(uuidBytes);
		}
	}

	public class PfdcpAddressSerialNumber : PfdcpAddress
	{
		/// <summary>
		/// Null is stored as an empty string, so AddressData never has to handle null.
		/// </summary>
		public string SerialNumber { get { return this.serialNumber; } set { this.serialNumber = value ?? ""; } }

		public override byte[] AddressData
		{
			get
			{
				// Unlike product groups, no NUL terminator is added; characters outside ASCII
				// become '?'.
				return Encoding.ASCII.GetBytes(this.serialNumber);
			}
		}

		private string serialNumber = "";


		public PfdcpAddressSerialNumber()
			: base((ushort)PfdcpAddressType.SerialNumber)
		{
		}

		public PfdcpAddressSerialNumber(string serialNumber)
			: this()
		{
			this.SerialNumber = serialNumber;
		}

		internal PfdcpAddressSerialNumber(byte[] serialBytes)
			: this()
		{
			this.serialNumber = Encoding.ASCII.GetString(serialBytes);
		}
	}

	public class PfdcpAddressProductGroup : PfdcpAddress
	{
		public List<string> ProductGroups { get { return this.productGroups; } }

		public override byte[] AddressData
		{
			get
			{
				// Groups are joined with ';' and end with a NUL, e.g. { "A", "B" } gives the 4
				// bytes "A;B\0"; an empty list gives a lone NUL byte.
				return Encoding.ASCII.GetBytes(string.Join(";", this.productGroups.ToArray()) + '\0');
			}
		}

		private List<string> productGroups = new List<string>();


		public PfdcpAddressProductGroup()
			: base((ushort)PfdcpAddressType.ProductGroup)
		{
		}

		public PfdcpAddressProductGroup(params string[] productGroups)
			: this()
		{
			this.productGroups.AddRange(productGroups);
		}

		internal PfdcpAddressProductGroup(byte[] productGroupBytes)
			: this()
		{
			// Mirrors AddressData: trailing NULs are trimmed before splitting, so "A;B\0" yields
			// "A" and "B", and a lone NUL yields one empty string.
			this.productGroups.AddRange(Encoding.ASCII.GetString(productGroupBytes).TrimEnd('\0').Split(';'));
		}
	}
}
