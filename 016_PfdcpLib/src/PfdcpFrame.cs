using System.Linq;

namespace PfdcpLib
{
	/// <summary>
	/// One PFDCP datagram. Byte layout (integers little-endian, each block padded with zero bytes to
	/// a multiple of 4, counted from the start of the frame):
	///   header:       Version u32 (major &lt;&lt; 16 | minor) | PacketType u32 | RequestId u32 |
	///                 Status u32 | source address type u16 | length u16 |
	///                 destination address type u16 | length u16 |
	///                 source address data | pad | destination address data | pad
	///   proxy header: PfdcpProxyHeader | pad, only for the proxy packet types (0x10000, 0x10001)
	///   variables:    each variable followed by Padding variables (0x00) up to the next multiple
	///                 of 4, then one EndDelimiter (0xFF)
	/// </summary>
	public class PfdcpFrame
	{
		public PfdcpHeader Header { get; private set; }

		public PfdcpProxyHeader ProxyHeader { get; private set; }

		public PfdcpVariableList Variables { get; private set; }

		private bool IsProxyPacket
		{
			get { return (this.Header.PacketType & (uint)PfdcpPacketType.ProxyRequest) != 0; }
		}


		public PfdcpFrame()
		{
			this.Header = new PfdcpHeader();
			this.ProxyHeader = new PfdcpProxyHeader();
			this.Variables = new PfdcpVariableList();
		}

		/// <summary>
		/// The variable with this key (case ignored), or null when the frame holds none of type T.
		/// </summary>
		public T GetVariable<T>(string key) where T : PfdcpVariable
		{
			return this.Variables[key] as T;
		}

		/// <summary>
		/// Reads one frame; Padding entries are skipped and the EndDelimiter (or the end of the
		/// data) ends the variable list.
		/// </summary>
		public static PfdcpFrame CreateFromBinary(PfdcpReader reader)
		{
			long start = reader.StreamPosition;
			var frame = new PfdcpFrame();
			frame.Header = new PfdcpHeader(reader);
			if (frame.IsProxyPacket)
			{
				frame.ProxyHeader = new PfdcpProxyHeader(reader);
				reader.ReadBytes(PfdcpReader.GetPaddingByteCount((int)(reader.StreamPosition - start)));
			}

			while (reader.StreamPosition < reader.StreamLength)
			{
				var variable = PfdcpVariable.CreateFromBinary(reader);
				if (variable is PfdcpVarEndDelimiter)
					break;
				if (!(variable is PfdcpVarPadding))
					frame.Variables.Add(variable);
			}
			return frame;
		}

		public void Serialize(PfdcpWriter writer)
		{
			long start = writer.StreamPosition;
			this.Header.Serialize(writer);
			if (this.IsProxyPacket)
			{
				this.ProxyHeader.Serialize(writer);
				writer.WriteByte(0, PfdcpWriter.GetPaddingByteCount((int)(writer.StreamPosition - start)));
			}

			foreach (var variable in this.Variables)
			{
				variable.Serialize(writer);
				writer.WriteByte((byte)PfdcpVariableType.Padding, PfdcpWriter.GetPaddingByteCount((int)(writer.StreamPosition - start)));
			}
			writer.WriteByte((byte)PfdcpVariableType.EndDelimiter);
		}

		public override bool Equals(object obj)
		{
			var other = obj as PfdcpFrame;
			return other != null
				&& this.Header.Equals(other.Header)
				&& this.ProxyHeader.Equals(other.ProxyHeader)
				&& this.Variables.SequenceEqual(other.Variables);
		}

		public override int GetHashCode()
		{
			return this.Header.GetHashCode() ^ this.Variables.Count;
		}
	}
}
