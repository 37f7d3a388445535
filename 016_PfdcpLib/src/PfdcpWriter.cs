/*
 * Serialises raw bytes and integers into a stream, in the machine's BitConverter byte order unless
 * isBigEndian asks for reversal. Fixed-width writers emit exactly 1, 2, 4 or 8 bytes. The WriteInt
 * and WriteUInt overloads instead choose the narrowest width that holds the value, so a reader
 * must learn that width from elsewhere. A caller can build a block in a separate PfdcpMemoryWriter
 * from GetSubStream and append it with WriteSubStream. GetPaddingByteCount gives the bytes needed
 * to reach 4-byte alignment.
 */
using System;
using System.IO;

namespace PfdcpLib
{
  public class PfdcpWriter
  {
    protected Stream BaseStream { get; private set; }
    
    public PfdcpWriter(Stream baseStream)
    {
      if (baseStream == null)
      {
	throw new ArgumentNullException("baseStream");
      }
      BaseStream = baseStream;
    }

    public long StreamPosition { get { return BaseStream.Position; } }
    public long StreamLength { get { return BaseStream.Length; } }

    public static int GetPaddingByteCount(int length)
    {
      // Gives the bytes needed to round length up to a multiple of 4. Length 5 gives (4-1)%4 = 3,
      // and length 8 gives (4-0)%4 = 0, because the outer modulo turns 4 into 0.
      return (4 - (length % 4)) % 4;
    }

    /// <summary>
    /// Copies the rest of the given stream, from its current position, in 4096-byte chunks until
    /// Read returns 0. The source stream is left positioned at its end.
    /// </summary>
    public void WriteStream(Stream stream)
    {
      int bytesRead;
      var buffer = new byte[4096];
      while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) != 0)
      {
        BaseStream.Write(buffer, 0, bytesRead);
      }
    }

    public void WriteSubStream(PfdcpMemoryWriter stream)
    {
      // MemoryStream.WriteTo appends the sub-writer's whole content, regardless of its current
      // position.
      stream.WriteTo(BaseStream);
    }

    public PfdcpMemoryWriter GetSubStream()
    {
      // Returns a fresh, independent writer. Nothing it holds reaches this stream until
      // WriteSubStream is called with it.
      return new PfdcpMemoryWriter();
    }
    public void WriteBytes(byte[] bytes)
    {
      WriteBytes(bytes, 0, bytes.Length);
    }

    public void WriteBytes(byte[] bytes, int offset, int length)
    {
      // With length 0 this returns before any validation, so a null array or any offset passes
      // silently. Otherwise, offset + length must fit inside bytes.
      if (length == 0) return;
      if (offset < 0)
      {
        throw new ArgumentOutOfRangeException("offset");
      }
      if (length < 0)
      {
        throw new ArgumentOutOfRangeException("length");
      }
      if (bytes == null || (offset + length) > bytes.Length)
      {
        throw new ArgumentException("'offset' + 'range' point outside 'bytes' length!");
      }
      BaseStream.Write(bytes, offset, length);
    }

    /// <summary>
    /// Writes b count times, and a count of zero or less writes nothing.
    /// </summary>
    public void WriteByte(byte b, int count = 1)
    {
      for (; count > 0; count--)
      {
        BaseStream.WriteByte(b);
      }
    }

    /// <summary>
    /// For example, 1 serialises to 01 00 00 00 on a little-endian machine, or to 00 00 00 01 with
    /// isBigEndian.
    /// </summary>
    public static byte[] SerializeInt32(int value, bool isBigEndian = false)
    {
      var bytes = BitConverter.GetBytes(value);
      if (isBigEndian)
      {
        Array.Reverse(bytes);
      }
      return bytes;
    }

    #region signed ints

    public void WriteInt8(sbyte value)
    {
      WriteByte((byte)value);
    }

    public void WriteInt16(Int16 value, bool isBigEndian = false)
    {
      var bytes = BitConverter.GetBytes(value);
      if (isBigEndian)
      {
        Array.Reverse(bytes);
      }
      WriteBytes(bytes);
    }
    
    public void WriteInt32(Int32 value, bool isBigEndian = false)
    {
      var bytes = PfdcpWriter.SerializeInt32(value, isBigEndian);
      WriteBytes(bytes);
    }
    
    public void WriteInt64(Int64 value, bool isBigEndian = false)
    {
      var bytes = BitConverter.GetBytes(value);
      if (isBigEndian)
      {
        Array.Reverse(bytes);
      }
      WriteBytes(bytes);
    }

    /// <summary>
    /// isBigEndian is ignored here, since a single byte has no order.
    /// </summary>
    public void WriteInt(sbyte value, bool isBigEndian = false)
    {
      WriteInt8(value);
    }
    
    public void WriteInt(Int16 value, bool isBigEndian = false)
    {
      if (value >= sbyte.MinValue && value <= sbyte.MaxValue)
      {
        WriteInt8((sbyte)value);
      }
      else
      {
        WriteInt16(value, isBigEndian);
      }
    }
    
    /// <summary>
    /// Picks the narrowest signed width: 100 writes 1 byte, 1000 writes 2 bytes because it lies
    /// outside -128..127, and 100000 writes 4.
    /// </summary>
    public void WriteInt(Int32 value, bool isBigEndian = false)
    {
      if (value >= sbyte.MinValue && value <= sbyte.MaxValue)
      {
        WriteInt8((sbyte)value);        
      }
      else if (value >= Int16.MinValue && value <= Int16.MaxValue)
      {
        WriteInt16((Int16)value, isBigEndian);
      }
      else
      {
        WriteInt32(value, isBigEndian);
      }
    }

    /// <summary>
    /// Extends the same range ladder to 8 bytes, e.g. 5000000000 exceeds Int32.MaxValue and is
    /// written as 8 bytes.
    /// </summary>
    public void WriteInt(Int64 value, bool isBigEndian = false)
    {
      if (value >= sbyte.MinValue && value <= sbyte.MaxValue)
      {
        WriteInt8((sbyte)value);
      }
      else if (value >= Int16.MinValue && value <= Int16.MaxValue)
      {
        WriteInt16((Int16)value, isBigEndian);
      }
      else if (value >= Int32.MinValue && value <= Int32.MaxValue)
      {
        WriteInt32((Int32)value, isBigEndian);
      }
      else
      {
        WriteInt64(value, isBigEndian);
      }
    }
    #endregion
    #region unsigned ints
    public static byte[] SerializeUInt32(UInt32 value, bool isBigEndian = false)
    {
      var bytes = BitConverter.GetBytes(value);
      if (isBigEndian)
      {
        Array.Reverse(bytes);
      }
      return bytes;
    }

    public void WriteUInt8(byte value)
    {
      WriteByte(value);
    }

    public void WriteUInt16(UInt16 value, bool isBigEndian = false)
    {
      var bytes = BitConverter.GetBytes(value);
      if (isBigEndian)
      {
        Array.Reverse(bytes);
      }
      WriteBytes(bytes);
    }
    
    public void WriteUInt32(UInt32 value, bool isBigEndian = false)
    {
      var bytes = PfdcpWriter.SerializeUInt32(value, isBigEndian);
      WriteBytes(bytes);
    }
    
    public void WriteUInt64(UInt64 value, bool isBigEndian = false)
    {
      var bytes = BitConverter.GetBytes(value);
      if (isBigEndian)
      {
        Array.Reverse(bytes);
      }
      WriteBytes(bytes);
    }

    public void WriteUInt(byte value, bool isBigEndian = false)
    {
      WriteUInt8(value);
    }
    
    public void WriteUInt(UInt16 value, bool isBigEndian = false)
    {
      if (value >= byte.MinValue && value <= byte.MaxValue)
      {
        WriteUInt8((byte)value);
      }
      else
      {
        WriteUInt16(value, isBigEndian);
      }
    }
    
    /// <summary>
    /// Unsigned ladder: 200 fits in a byte, 300 needs 2 bytes, and 70000 exceeds 65535 and takes 4.
    /// </summary>
    public void WriteUInt(UInt32 value, bool isBigEndian = false)
    {
      if (value >= byte.MinValue && value <= byte.MaxValue)
      {
        WriteUInt8((byte)value);        
      }
      else if (value >= UInt16.MinValue && value <= UInt16.MaxValue)
      {
        WriteUInt16((UInt16)value, isBigEndian);
      }
      else
      {
        WriteUInt32(value, isBigEndian);
      }
    }

    /// <summary>
    /// Adds the 8-byte case for values above UInt32.MaxValue, e.g. 4294967296.
    /// </summary>
    public void WriteUInt(UInt64 value, bool isBigEndian = false)
    {
      if (value >= byte.MinValue && value <= byte.MaxValue)
      {
        WriteUInt8((byte)value);
      }
      else if (value >= UInt16.MinValue && value <= UInt16.MaxValue)
      {
        WriteUInt16((UInt16)value, isBigEndian);
      }
      else if (value >= UInt32.MinValue && value <= UInt32.MaxValue)
      {
        WriteUInt32((UInt32)value, isBigEndian);
      }
      else
      {
        WriteUInt64(value, isBigEndian);
      }
    }
    #endregion
  }
}
