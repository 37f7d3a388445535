using System;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using ZenbeFen.Wgw.Pf.Serializable;

namespace DeviceDriver
{
	/// <summary>
	/// Offers helper routines.
	/// </summary>
	public class CAttrVarValueCustomHelper
	{
		#region Internal Constants
		// Device Index.
		internal const int _ciDeviceIndexStart = 1; // Primary Variable
		// FLoat
		internal const int _ciFloatByteSize = 4; // 4 digits BCD to integer,
		// Gain
		internal const int _ciInt8ByteSize = 1; // 1 digits BCD to integer
		// Damping, low flow cutoff, process temperature

		internal const int _ciInt16ByteSize = 2; // 4 digits BCD to integer
		// Line resistance
		internal const int _ciInt24ByteSize = 3; // 6 digits BCD to integer

		// Totalizer cutoff
		internal const int _ciInt32ByteSize = 4; // 8 digits BCD to integer


		// Uniq Id
		internal const int _ciUniqIdLen = 5;

		// Long tag
		internal const int _ciLongTagLen = 32;
		#endregion // Internal Constants

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public CAttrVarValueCustomHelper()
		{
		}
		#endregion // Constructors

		#region Internal Methods
		internal static string GenerateDeviceListXmlString(DeviceListExtend list)
		{
			// Extended data is copied into the plain list before serializing, so the XML includes
			// the latest burst entries.
			list.UpdateDeviceList();
			XmlSerializer serializer = new XmlSerializer(typeof(DeviceList));
			StringWriter writer = new StringWriter();
			XmlWriter xwriter = new XmlTextWriter(writer);
			serializer.Serialize(xwriter, list.DeviceList);
			xwriter.Close();
			writer.Close();
			// A StringWriter still returns its text after Close.
			return writer.ToString();
		}

		internal static string GenerateInstrumentListXmlString(InstrumentItemListExtend list)
		{
			list.UpdateDeviceList();
			XmlSerializer serializer = new XmlSerializer(typeof(InstrumentItemList));
			StringWriter writer = new StringWriter();
			XmlWriter xwriter = new XmlTextWriter(writer);
			serializer.Serialize(xwriter, list.List);
			xwriter.Close();
			writer.Close();
			return writer.ToString();
		}

		internal static void SetMenuItemValue(CDataBase db, Types.eOnOfflineIdx offlineindex, enumTLO tlo, Object oValue)
		{
			db.ValueMenuItemSetValue(db.GetTLOAttributeId(db.GetTLOId(tlo), (ushort)DeviceDriverAccess.Functions.eAttrVariable.Value),
				offlineindex, oValue, null);
		}

		/// <summary>
		/// Converts a byte[] to a long ascii string representation with separator
		/// </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <param name="startIndex">Starting index in a bytes array</param>
		/// <returns>A string</returns>
		internal static string GetValueUniqId(byte[] bytes, ref int startIndex)
		{
			byte[] address = new byte[_ciUniqIdLen];

			// When the buffer is short, the result is built from a zeroed 5-byte array and the
			// index still moves by 5.
			if (bytes.Length >= startIndex + _ciUniqIdLen)
			{
				for (int i = 0; i < _ciUniqIdLen; i++)
				{
					address[i] = bytes[startIndex++];
				}
			}
			else
			{
				startIndex += _ciUniqIdLen;
			}
			return CAttrVarValue.ConvertByteArrayToString(address);
		}

		/// <summary>
		/// Converts a string to a byte[] array
		/// </summary>
		/// <param name="val">String</param>
		/// <returns>Array of bytes</returns>
		internal static byte[] GetByteArrayFromHexString(string val)
		{
			// An odd trailing character is dropped, and a pair that is not hex becomes 0 rather
			// than throwing. For example, "1AZZ3" gives 0x1A, 0x00.
			int arrLen = (val.Length / 2);
			byte[] arr = new byte[(val.Length / 2)];
			for (int i = 0; i < arrLen; i++)
			{
				try
				{
					arr[i] = (System.Convert.ToByte(val.Substring(i * 2, 2), 16));
				}
				catch
				{
					arr[i] = 0;
				}
			}
			return arr;
		}

		/// <summary>
		/// Pack a float to a Array of bytes (in motorola byteorder)
		/// </summary>
		/// <param name="val">float value</param>
		/// <returns>4 bytes</returns>
		internal static byte[] GetByteArrayFromFloat(float val)
		{
			// This produces big-endian output on any host. The swap only happens on little-endian
			// machines.
			byte[] tmp = BitConverter.GetBytes(val);

			// if BitConverter is running on 80x86 use little endian scheme
			if (BitConverter.IsLittleEndian)
			{
				// convert to big endian
				byte[] tmp2 = new byte[_ciFloatByteSize];

				tmp2[0] = tmp[3];
				tmp2[1] = tmp[2];
				tmp2[2] = tmp[1];
				tmp2[3] = tmp[0];

				tmp = tmp2;
			}
			return tmp;
		}

		/// <summary>
		/// Pack a UInt16 to a Array of bytes (in motorola byteorder)
		/// </summary>
		/// <param name="val">UInt16 value</param>
		/// <returns>2 bytes</returns>
		internal static byte[] GetByteArrayFromUInt16(ushort val)
		{
			byte[] tmp = BitConverter.GetBytes(val);

			// if BitConverter is running on 80x86 use little endian scheme
			if (BitConverter.IsLittleEndian)
			{
				// convert to big endian
				byte[] tmp2 = new byte[_ciInt16ByteSize];

				tmp2[0] = tmp[1];
				tmp2[1] = tmp[0];

				tmp = tmp2;
			}
			return tmp;
		}

		/// <summary>
		/// Converts a byte[] to a long ascii string representation with separator
		/// (does not advance the index)
		/// </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <param name="startIndex">Starting index in a bytes array</param>
		/// <returns>A string</returns>
		internal static string GetValueUniqId(byte[] bytes, int startIndex)
		{
			// The non-ref overloads work on a copy, so the caller's index is left unchanged.
			int tmpStartIndex = startIndex;
			return GetValueUniqId(bytes, ref tmpStartIndex);
		}

		/// <summary>
		/// Converts a byte[] to a float value representation
		/// </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <param name="startIndex">Starting index in a bytes array</param>
		/// <returns>A float</returns>
		internal static float GetValueFloat(byte[] bytes, ref int startIndex)
		{
			float val = 0;
			if (bytes.Length >= startIndex + _ciFloatByteSize)
			{
				// The four bytes are reversed into native order before conversion. A short buffer
				// yields 0 and still advances by 4.
				val = BitConverter.ToSingle(CAttrVarValue.RevertByteArray(bytes, startIndex, _ciFloatByteSize), 0);
			}
			startIndex += _ciFloatByteSize;
			return val;
		}

		/// <summary>
		/// Converts a byte[] to a float value representation (does not advance the start index)
		/// </summary>
		/// <param name="bytes">Array of bytes</param>
		/// <param name="startIndex">Starting index in a bytes array</param>
		/// <returns>A float</returns>
		internal static float GetValueFloat(byte[] bytes, int startIndex)
		{
			int tmpStartIndex = startIndex;
			return GetValueFloat(bytes, ref tmpStartIndex);
		}

		/// <summary>
		/// Converts the value of the specified one byte array to its equivalent byte representation.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static byte GetValueUInt1(byte[] bytes, ref int startIndex)
		{
			return (byte)GetValueUInt(bytes, ref startIndex, _ciInt8ByteSize);
		}

		/// <summary>
		/// Converts the value of the specified one byte array to its equivalent byte representation.
		/// (does not advance the start index)
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static byte GetValueUInt1(byte[] bytes, int startIndex)
		{
			int tmpStartIndex = startIndex;
			return (byte)GetValueUInt(bytes, ref tmpStartIndex, _ciInt8ByteSize);
		}

		/// <summary>
		/// Converts the value of the specified one byte array to its equivalent UInt16 representation.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static ushort GetValueUInt2(byte[] bytes, ref int startIndex)
		{
			return (ushort)GetValueUInt(bytes, ref startIndex, _ciInt16ByteSize);
		}

		/// <summary>
		/// Converts the value of the specified one byte array to its equivalent UInt16 representation.
		/// (does not advance the start index)
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static ushort GetValueUInt2(byte[] bytes, int startIndex)
		{
			int tmpStartIndex = startIndex;
			return (ushort)GetValueUInt(bytes, ref tmpStartIndex, _ciInt16ByteSize);
		}

		/// <summary>
		/// Converts the value of the specified one byte array to its equivalent UInt32 representation.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static uint GetValueUInt3(byte[] bytes, ref int startIndex)
		{
			return (uint)GetValueUInt(bytes, ref startIndex, _ciInt24ByteSize);
		}

		/// <summary>
		/// Converts the value of the specified one byte array to its equivalent UInt32 representation.
		/// (does not advance the start index)
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static uint GetValueUInt3(byte[] bytes, int startIndex)
		{
			int tmpstartIndex = startIndex;
			return (uint)GetValueUInt(bytes, ref tmpstartIndex, _ciInt24ByteSize);
		}

		/// <summary>
		/// Advances startIndex by 4. If bytes.Length < startIndex, 0 is returned
		/// </summary>
		/// <param name="bytes">byte Array</param>
		/// <param name="startIndex">start index</param>
		/// <returns></returns>
		internal static uint GetValueUInt4(byte[] bytes, ref int startIndex)
		{
			return (uint)GetValueUInt(bytes, ref startIndex, _ciInt32ByteSize);
		}

		/// <summary>
		/// The same as GetValueUInt4 but does not ce the startIndex
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static uint GetValueUInt4(byte[] bytes, int startIndex)
		{
			int tmpstartIndex = startIndex;
			return (uint)GetValueUInt(bytes, ref tmpstartIndex, _ciInt32ByteSize);
		}

		/// <summary>
		/// Advances startIndex by len. If bytes.Length < startIndex, 0 is returned. An Int32 must be returned because we need 3 bytes for one
		/// of the AD conversion variables.
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <param name="len"></param>
		/// <returns></returns>
		private static uint GetValueUInt(byte[] bytes, ref int startIndex, int len)
		{
			uint val = 0;

			// Do not crash, neither throw.
			if (bytes.Length >= startIndex + len)
			{
				// ok, len length is just ok...
				byte[] buffer = new byte[_ciInt32ByteSize];
				int nIndex = 0;
				while (nIndex < len)
				{
					// The left index is taken before nIndex++ and the right side reads after it,
					// so bytes come out reversed: for len 2, buffer[0] = bytes[start+1] and
					// buffer[1] = bytes[start]. Big-endian input 0x01 0x02 thus becomes 0x0102 =
					// 258 when read back as little-endian.
					buffer[nIndex++] = bytes[startIndex + len - nIndex];
				}

				// Convert back to native format.
				val = (UInt32)BitConverter.ToInt32(buffer, 0);
			}
			// else val = 0. Do not crash, neither throw.

			// skip len bytes in bytes
			startIndex += len;

			return val;
		}

		/// <summary>
		/// Returns a TimeSpan representing the specified value of a UInt16 converted from 1/10 seconds to a TimeSpan
		/// </summary>
		/// <param name="bytes"></param>
		/// <param name="startIndex"></param>
		/// <returns></returns>
		internal static TimeSpan GetTimeValueFromUInt16In10thsOfSecond(byte[] bytes, ref int startIndex)
		{
			// TimeSpan.MinValue marks a buffer too short for two bytes. In that case startIndex is
			// not advanced.
			TimeSpan ret = TimeSpan.MinValue;

			// Do not crash, neither throw.
			if (bytes.Length >= startIndex + _ciInt16ByteSize)
			{
				UInt16 val = GetValueUInt2(bytes, ref startIndex);
				// we need to convert to an Int64, because 6,5 sec (0xFFFF) is not
				// representable in an Int32. Also the maximum value we can represent
				// with TimeSpan.
				Int64 assumedTicks = val;
				// Units are tenths of a second, so 100 ms per count. For example, 25 gives 2.5 s
				// and 0xFFFF gives 6553.5 s.
				ret = new TimeSpan(assumedTicks * TimeSpan.TicksPerMillisecond * 100);
			}

			return ret;
		}
		#endregion Internal Methods

	}

}
