/*
 * Reads, writes and compares the fixed start of a PFDCP frame. The reader constructor parses the
 * fields in wire order, and Serialize writes them in that same order. Equals and GetHashCode cover
 * every field. The addresses are never null, because the fields start as PfdcpAddressEmpty and the
 * setters fall back to it.
 */
using System;

namespace PfdcpLib
{
	/// <summary>
	/// The header at the start of every PFDCP frame; its byte layout is described at the top of
	/// PfdcpFrame.
	/// </summary>
	public class PfdcpHeader
	{
		public Version ProtocolVersion { get; set; }

		/// <summary>
		/// A PfdcpPacketType value.
		/// </summary>
		public uint PacketType { get; set; }

		public uint RequestId { get; set; }

		/// <summary>
		/// A PfdcpStatus value; 0 is success.
		/// </summary>
		public uint Status { get; set; }

		public PfdcpAddress SourceAddress
		{
			get { return this.sourceAddress; }
			set { this.sourceAddress = value ?? new PfdcpAddressEmpty(); }
		}

		public PfdcpAddress DestinationAddress
		{
			get { return this.destinationAddress; }
			set { this.destinationAddress = value ?? new PfdcpAddressEmpty(); }
		}

		private PfdcpAddress sourceAddress = new PfdcpAddressEmpty();
		private PfdcpAddress destinationAddress = new PfdcpAddressEmpty();


		internal PfdcpHeader()
		{
			// A header built for sending defaults to version 1.1; packet type, request id and
			// status stay 0.
			this.ProtocolVersion = new Version(1, 1);
		}

		internal PfdcpHeader(PfdcpReader reader)
		{
			uint versionCombined = reader.ReadUInt32(false);
			// Major is held in the high 16 bits and minor in the low 16; for example, 0x00010002
			// reads as version 1.2.
			this.ProtocolVersion = new Version((int)(versionCombined >> 16), (int)(versionCombined & 0x0000ffff));
			this.PacketType = reader.ReadUInt32(false);
			this.RequestId = reader.ReadUInt32(false);
			this.Status = reader.ReadUInt32(false);

			// All four type and length words precede the address bytes, so both lengths are known
			// before any address data is read.
			var sourceType = reader.ReadUInt16(false);
			var sourceLength = reader.ReadUInt16(false);
			var destinationType = reader.ReadUInt16(false);
			var destinationLength = reader.ReadUInt16(false);

			this.sourceAddress = PfdcpAddress.CreateFromBinary(sourceType, reader.ReadBytes(sourceLength));
			// Padding is worked out from the length alone. This matches padding counted from the
			// frame start, because the fixed part before it is 24 bytes (four u32 plus four u16).
			// A 6-byte source address is followed by 2 pad bytes.
			reader.ReadBytes(PfdcpReader.GetPaddingByteCount(sourceLength));
			this.destinationAddress = PfdcpAddress.CreateFromBinary(destinationType, reader.ReadBytes(destinationLength));
			reader.ReadBytes(PfdcpReader.GetPaddingByteCount(destinationLength));
		}

		public void Serialize(PfdcpWriter writer)
		{
			// Each part is masked to 16 bits, so 1.1 becomes 0x00010001 and a part above 65535
			// cannot spill into the other half.
			writer.WriteUInt32((uint)((this.ProtocolVersion.Major & 0x0000ffff) << 16 | this.ProtocolVersion.Minor & 0x0000ffff), false);
			writer.WriteUInt32(this.PacketType, false);
			writer.WriteUInt32(this.RequestId, false);
			writer.WriteUInt32(this.Status, false);

			// A null AddressData is written as a zero-length address, with no data and no padding.
			var sourceData = this.sourceAddress.AddressData ?? new byte[] { };
			var destinationData = this.destinationAddress.AddressData ?? new byte[] { };
			writer.WriteUInt16(this.sourceAddress.AddressType, false);
			writer.WriteUInt16((ushort)sourceData.Length, false);
			writer.WriteUInt16(this.destinationAddress.AddressType, false);
			writer.WriteUInt16((ushort)destinationData.Length, false);

			writer.WriteBytes(sourceData);
			writer.WriteByte(0, PfdcpWriter.GetPaddingByteCount(sourceData.Length));
			writer.WriteBytes(destinationData);
			writer.WriteByte(0, PfdcpWriter.GetPaddingByteCount(destinationData.Length));
		}

		public override bool Equals(object obj)
		{
			var other = obj as PfdcpHeader;
			return other != null
				&& this.ProtocolVersion == other.ProtocolVersion
				&& this.PacketType == other.PacketType
				&& this.RequestId == other.RequestId
				&& this.Status == other.Status
				&& this.SourceAddress.Equals(other.SourceAddress)
				&& this.DestinationAddress.Equals(other.DestinationAddress);
		}

		public override int GetHashCode()
		{
			// XOR of the same fields Equals compares, so equal headers always get equal hashes.
			return this.ProtocolVersion.GetHashCode() ^ this.PacketType.GetHashCode() ^ this.RequestId.GetHashCode()
				^ this.Status.GetHashCode() ^ this.SourceAddress.GetHashCode() ^ this.DestinationAddress.GetHashCode();
		}
	}
}
