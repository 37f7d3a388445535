/*
 * Holds and encodes the extra header carried by proxy packets: options, a Major.Minor protocol
 * version, a status code, an IPv4 target and a PfdcpAddress naming the device. The reading
 * constructor and Serialize follow the same field order: three 32-bit words, then four 16-bit type
 * and length fields, then the IP bytes, zero padding and the address bytes. Equality compares
 * every field, with the address compared by its type and encoded bytes.
 */
using System;
using PrireLin.Tools.NetworkClasses;

namespace PfdcpLib
{
	public class PfdcpProxyHeader
	{
		public uint Options { get; set; }

		public uint Status { get; set; }

		public Version ProtocolVersion
		{
			get
			{
				return this.protocolVersion;
			}

			set
			{
				if (value != this.protocolVersion)
				{
					// Only two-part versions fit the wire format, which packs Major and Minor into
					// a single 32-bit word.
					if (value.Build > 0 || value.Revision > 0)
						throw new ArgumentException("'Build' and 'Revision' fields are not supported! They have to be kept at 0!");

					this.protocolVersion = value;
				}
			}
		}

		public PfdcpAddress PfdcpAddress
		{
			get
			{
				return this.pfdcpAddress;
			}

			set
			{
				// Null becomes an Empty address, so Serialize, Equals and GetHashCode never see
				// null.
				this.pfdcpAddress = value ?? new PfdcpAddressEmpty();
			}
		}

		public IPAddress IPAddress
		{
			get
			{
				return this.ipAddress;
			}

			set
			{
				this.ipAddress = value;
			}
		}

		private Version protocolVersion = new Version(1, 1);
		private PfdcpAddress pfdcpAddress = new PfdcpAddressEmpty();
		private IPAddress ipAddress = IPAddress.EmptyIPv4Address;


		internal PfdcpProxyHeader()
		{
		}

		internal PfdcpProxyHeader(PfdcpReader reader)
		{
			this.Options = reader.ReadUInt32(false);

			uint versionCombined = reader.ReadUInt32(false);
			// The upper 16 bits are Major and the lower 16 are Minor, so 0x00010001 reads as
			// version 1.1.
			this.protocolVersion = new Version((int)((versionCombined & 0xffff0000) >> 16), (int)versionCombined & 0x0000ffff);

			this.Status = reader.ReadUInt32(false);

			var ipAddressType = reader.ReadUInt16(false);
			var ipAddressLength = reader.ReadUInt16(false);
			var pdAddressType = reader.ReadUInt16(false);
			var pdAddressLength = reader.ReadUInt16(false);

			// Only the two IPv4 kinds with a 4-byte value are accepted; anything else throws
			// before the padding and address are read.
			if ((ipAddressType == (ushort)PfdcpProxyIpAddressType.IPv4Broadcast || ipAddressType == (ushort)PfdcpProxyIpAddressType.IPv4Unicast) && ipAddressLength == 4)
				this.ipAddress = new IPAddress(reader.ReadUInt32(false), true);
			else
				throw new Exception("PfdcpProxyHeader: Unknown IP address type or invalid IP address length!");

			// Every padding byte must be zero; any other value throws, so bad input stops here.
			int paddingBytes = PfdcpReader.GetPaddingByteCount(ipAddressLength);
			for (int i = 0; i < paddingBytes; i++)
			{
				if (reader.ReadByte() != 0)
					throw new Exception("PfdcpProxyHeader: Invalid padding bytes between IP address and PFDCP address fields!");
			}

			// An address length of 0 reads no bytes and passes an empty array to the factory.
			this.pfdcpAddress = PfdcpAddress.CreateFromBinary(pdAddressType, pdAddressLength > 0 ? reader.ReadBytes(pdAddressLength) : new byte[] { });
		}

		public void Serialize(PfdcpWriter writer)
		{
			writer.WriteUInt32(this.Options, false);

			// Each part is masked to 16 bits before packing, so Major 1 and Minor 1 give
			// 0x00010001, and parts above 65535 lose their high bits.
			uint versionCombined = (uint)((this.protocolVersion.Major & 0x0000ffff) << 16 | this.protocolVersion.Minor & 0x0000ffff);
			writer.WriteUInt32(versionCombined, false);

			writer.WriteUInt32(this.Status, false);

			if (!this.ipAddress.IsIPv4)
				throw new NotSupportedException("PfdcpProxyHeader: Only IPv4 addresses are supported!");

			// Both byte arrays are built first because their lengths are written in the 16-bit
			// fields ahead of the data.
			var pdAddressBytes = this.pfdcpAddress.AddressData ?? new byte[] { };
			byte[] ipAddressBytes;
			if (this.ipAddress.IsBroadcast)
			{
				ipAddressBytes = new byte[] { };
				writer.WriteUInt16((ushort)PfdcpProxyIpAddressType.IPv4Broadcast, false);
			}
			else
			{
				ipAddressBytes = this.ipAddress.AddressBytes ?? new byte[] { };
				writer.WriteUInt16((ushort)PfdcpProxyIpAddressType.IPv4Unicast, false);
			}

			writer.WriteUInt16((ushort)ipAddressBytes.Length, false);
			writer.WriteUInt16(this.pfdcpAddress.AddressType, false);
			writer.WriteUInt16((ushort)pdAddressBytes.Length, false);

			writer.WriteBytes(ipAddressBytes);

			// The padding count comes from the IP byte length, the same input the reader uses, so
			// the address bytes land where the reader looks for them.
			int paddingBytes = PfdcpWriter.GetPaddingByteCount(ipAddressBytes.Length);
			writer.WriteByte(0, paddingBytes);

			writer.WriteBytes(pdAddressBytes);
		}

		public override bool Equals(object obj)
		{
			var other = obj as PfdcpProxyHeader;
			if (other == null)
				return false;

			if (this.Options != other.Options)
				return false;

			if (this.ProtocolVersion != other.ProtocolVersion)
				return false;

			if (this.Status != other.Status)
				return false;

			if (!this.IPAddress.Equals(other.IPAddress))
				return false;

			if (!this.PfdcpAddress.Equals(other.PfdcpAddress))
				return false;

			return true;
		}

		public override int GetHashCode()
		{
			// XOR over the same fields Equals compares, so equal headers hash alike.
			return this.Options.GetHashCode() ^ this.ProtocolVersion.GetHashCode() ^ this.Status.GetHashCode() ^ this.IPAddress.GetHashCode() ^ this.PfdcpAddress.GetHashCode();
		}
	}
}
