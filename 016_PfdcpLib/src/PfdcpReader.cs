/*
 * Reads raw bytes and fixed- or variable-width integers from a stream, in the machine's
 * BitConverter byte order unless isBigEndian requests reversal. Typed reads go through
 * ReadBytesInternal, which loops until the requested count arrives and throws EndOfStreamException
 * if the stream ends first. Only the public ReadBytes returns a short array instead. Padding
 * counts are delegated to PfdcpWriter, so both sides agree on 4-byte alignment.
 */
using System;
using System.IO;
using System.Linq;

namespace PfdcpLib
{
  public class PfdcpReader
  {
    protected Stream BaseStream { get; private set; }

    public PfdcpReader(Stream baseStream)
    {
      if (baseStream == null)
      {
        throw new ArgumentNullException("baseStream");
      }
      BaseStream = baseStream;
    }

    /// <summary>
    /// Wraps the array in a MemoryStream, so reads start at its first byte.
    /// </summary>
    public PfdcpReader(byte[] data) : this(new MemoryStream(data)) { }

    public long StreamPosition { get { return BaseStream.Position; } }
    public long StreamLength { get { return BaseStream.Length; } }

    public static int GetPaddingByteCount(int length)
    {
      return PfdcpWriter.GetPaddingByteCount(length);
    }

    /// <summary>
    /// Stream.Read may return fewer bytes than requested, so this loops. A return of 0 means the
    /// stream has ended, and the array is trimmed, e.g. asking for 10 with 6 left yields 6 bytes.
    /// </summary>
    public byte[] ReadBytes(int count)
    {
      if (count < 0)
      {
        throw new ArgumentOutOfRangeException("count", "count needs to be greater than or equal to zero!");
      }
      var buffer = new byte[count];
      int bytesRead = 0;
      do
      {
        int read = BaseStream.Read(buffer, bytesRead, count);
        if (read == 0)
        {
          break;
        }
        bytesRead += read;
        count -= read;
      } while (count > 0);
      return (bytesRead < buffer.Length) ? buffer.Take(bytesRead).ToArray() : buffer;
    }

    protected byte[] ReadBytesInternal(int count)
    {
      if (count < 0)
      {
        throw new ArgumentOutOfRangeException("count", "count needs to be greater than or equal to zero!");
      }
      byte[] buffer = new byte[count];
      ReadBytesInternal(ref buffer, 0, count);
      return buffer;
    }

    /// <summary>
    /// Fills result from offset for exactly count bytes, accumulating partial reads. Reaching the
    /// end of the stream midway throws and leaves result partly filled.
    /// </summary>
    protected void ReadBytesInternal(ref byte[] result, int offset, int count)
    {
      if (count < 0)
      {
        throw new ArgumentOutOfRangeException("count", "count needs to be greater than or equal to zero!");
      }
      if (offset + count > result.Length)
      {
        throw new ArgumentException("'offset' + 'count' exceed the length of 'result'!");
      }
      int offs = offset;
      int cnt = count;
      do
      {
        int read = BaseStream.Read(result, offs, cnt);
        if (read == 0)
        {
            throw new EndOfStreamException();
        }
        offs += read;
        cnt -= read;
      } while (cnt > 0);
    }

    /// <summary>
    /// Stream.ReadByte returns -1 at the end of the stream, and this turns that into an exception
    /// rather than a byte value.
    /// </summary>
    public byte ReadByte()
    {
      int val = BaseStream.ReadByte();
      if (val == -1)
      {
        throw new EndOfStreamException();
      }
      return (byte) val;
    }

    /// <summary>
    /// Requires exactly 4 bytes. With isBigEndian, the caller's array is reversed in place before
    /// conversion, so it comes back altered.
    /// </summary>
    public static int DeserializeInt32(byte[] data, bool isBigEndian = false)
    {
      if (data == null || data.Length != 4)
      {
        throw new ArgumentException("data must have a length of 4!", "data");
      }
      if (isBigEndian)
      {
        Array.Reverse(data);
      }
      var value = BitConverter.ToInt32(data, 0);
      return value;
    }

    public sbyte ReadInt8()
    {
      return (sbyte)ReadByte();
    }

    public Int16 ReadInt16(bool isBigEndian = false)
    {
      var data = ReadBytesInternal(2);
      if (isBigEndian)
      {
        Array.Reverse(data);
      }
      var value = BitConverter.ToInt16(data, 0);
      return value;
    }
    
    public Int32 ReadInt32(bool isBigEndian = false)
    {
      var data = ReadBytesInternal(4);
      var value = DeserializeInt32(data, isBigEndian);
      return value;
    }
    
    public Int64 ReadInt64(bool isBigEndian = false)
    {
      var data = ReadBytesInternal(8);
      if (isBigEndian)
      {
        Array.Reverse(data);
      }
      var value = BitConverter.ToInt64(data, 0);
      return value;
    }

    public Int64 ReadInt(int numOfBytes, bool isBigEndian = false)
    {
      if (numOfBytes <= 0 || numOfBytes > 8)
      {
        throw new ArgumentException("numOfBytes", "numOfBytes has to be between 1 and 8!");
      }
      var data = new byte[8];
      // The value is placed in an 8-byte buffer. Little-endian data fills the low end, and
      // big-endian data fills the tail so that the reversal moves it to the low end. For example,
      // 2 big-endian bytes 0x01 0x02 land at indexes 6 and 7, then reverse to 0x02 0x01 at indexes
      // 0 and 1. On a little-endian machine this gives 0x0102 = 258.
      ReadBytesInternal(ref data, isBigEndian ? 8 - numOfBytes : 0, numOfBytes);
      if (isBigEndian)
      {
        Array.Reverse(data);
      }
      var value = BitConverter.ToInt64(data, 0);
      return value;
    }

    public static UInt32 DeserializeUint32(byte[] data, bool isBigEndian = false)
    {
      if (data == null || data.Length != 4)
      {
        throw new ArgumentException("data must have a length of 4!", "data");
      }
      if (isBigEndian)
      {
        Array.Reverse(data);
      }
      var value = BitConverter.ToUInt32(data, 0);
      return value;
    }

    public byte ReadUInt8()
    {
      return (byte)ReadByte();
    }

    public UInt16 ReadUInt16(bool isBigEndian = false)
    {
      var data = ReadBytesInternal(2);
      if (isBigEndian)
      {
        Array.Reverse(data);
      }
      var value = BitConverter.ToUInt16(data, 0);
      return value;
    }
    
    public UInt32 ReadUInt32(bool isBigEndian = false)
    {
      var data = ReadBytesInternal(4);
      var value = DeserializeUint32(data, isBigEndian);
      return value;
    }
    
    public UInt64 ReadUInt64(bool isBigEndian = false)
    {
      var data = ReadBytesInternal(8);
      if (isBigEndian)
      {
        Array.Reverse(data);
      }
      var value = BitConverter.ToUInt64(data, 0);
      return value;
    }

    public UInt64 ReadUInt(int numOfBytes, bool isBigEndian = false)
    {
      if (numOfBytes <= 0 || numOfBytes > 8)
      {
        throw new ArgumentException("numOfBytes", "numOfBytes has to be between 1 and 8!");
      }
      var data = new byte[8];
      // Uses the same buffer placement as ReadInt, e.g. 3 little-endian bytes 0x10 0x00 0x01 give
      // 0x010010 = 65552.
      ReadBytesInternal(ref data, isBigEndian ? 8 - numOfBytes : 0, numOfBytes);
      if (isBigEndian)
      {
        Array.Reverse(data);
      }
      var value = BitConverter.ToUInt64(data, 0);
      return value;
    }
  }
}
