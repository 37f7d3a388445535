using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PfdcpLib
{
	public class PfdcpAddressUuid : PfdcpAddress
	{
		public Guid Uuid { get { return this.uuid; } set { this.uuid = value; } }

		public override byte[] AddressData
		{
			get
			{
				// ToByteArray gives 16 bytes in the same layout that new Guid(byte[]) reads, so
				// the value round-trips.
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
			// new Guid(byte[]) throws unless exactly 16 bytes are given, so a short or long
			// address body fails here.
			this.uuid = new Guid(uuidBytes);
		}
	}

	public class PfdcpAddressSerialNumber : PfdcpAddress
	{
		/// <summary>
		/// Null is stored as an empty string so that AddressData never encodes a null.
		/// </summary>
		public string SerialNumber { get { return this.serialNumber; } set { this.serialNumber = value ?? ""; } }

		public override byte[] AddressData
		{
			get
			{
				// Characters outside ASCII are encoded as '?' and do not round-trip.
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
				// Groups are joined with ';' and a NUL is appended. The reading constructor strips
				// NULs before splitting, so ["a","b"] becomes "a;b\0" and reads back as two
				// groups. A group that contains ';' reads back as two groups.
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
			this.productGroups.AddRange(Encoding.ASCII.GetString(productGroupBytes).TrimEnd('\0').Split(';'));
		}
	}
}
