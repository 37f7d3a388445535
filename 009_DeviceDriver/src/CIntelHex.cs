using System;
using System.Collections.Generic;
using System.Globalization;

namespace DeviceDriver
{
	/// <summary>
	/// The update data of a firmware file in Intel HEX form, split into blocks of contiguous
	/// addresses. Data records (type 00) fill the blocks; extended segment (02) and extended
	/// linear (04) address records move the base address; the end record (01) ends the data.
	/// Each line is checked for its form, length and checksum; the first bad line makes the
	/// data invalid and is kept in Line (1-based).
	/// </summary>
	public class CIntelHex
	{
		private readonly List<uint> _addresses = new List<uint>();
		private readonly List<List<byte>> _blocks = new List<List<byte>>();
		private bool _bValid = true;
		private int _iLine = 0;

		public CIntelHex(string sData)
		{
			uint uiBase = 0;
			string[] lines = (sData ?? string.Empty).Split('\n');
			for (int i = 0; i < lines.Length && _bValid; i++)
			{
				string line = lines[i].Trim();
				_iLine = i + 1;
				if (line.Length == 0)
				{
					continue;
				}
				byte[] rec = ParseRecord(line);
				if (rec == null)
				{
					_bValid = false;
					break;
				}
				int len = rec[0];
				uint uiOffset = (uint)((rec[1] << 8) | rec[2]);
				switch (rec[3])
				{
					case 0x00:
						AddData(uiBase + uiOffset, rec, 4, len);
						break;
					case 0x01:
						return;
					case 0x02:
						uiBase = (uint)((rec[4] << 8) | rec[5]) << 4;
						_bValid = len == 2;
						break;
					case 0x04:
						uiBase = (uint)((rec[4] << 8) | rec[5]) << 16;
						_bValid = len == 2;
						break;
					case 0x03:
					case 0x05:
						break;
					default:
						_bValid = false;
						break;
				}
			}
			// Without an end record the file is cut short.
			_bValid = false;
		}

		/// <summary>The bytes of a record ":LLAAAATT...CC" (length, address, type, data), or null when it is malformed.</summary>
		private static byte[] ParseRecord(string line)
		{
			if (line[0] != ':' || line.Length < 11 || (line.Length - 1) % 2 != 0)
			{
				return null;
			}
			byte[] rec = new byte[(line.Length - 1) / 2];
			byte bySum = 0;
			for (int i = 0; i < rec.Length; i++)
			{
				if (!byte.TryParse(line.Substring(1 + 2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rec[i]))
				{
					return null;
				}
				bySum += rec[i];
			}
			return (bySum == 0 && rec.Length == rec[0] + 5) ? rec : null;
		}

		private void AddData(uint uiAddress, byte[] rec, int iStart, int iLen)
		{
			int last = _blocks.Count - 1;
			if (last < 0 || _addresses[last] + (uint)_blocks[last].Count != uiAddress)
			{
				_addresses.Add(uiAddress);
				_blocks.Add(new List<byte>());
				last++;
			}
			for (int i = 0; i < iLen; i++)
			{
				_blocks[last].Add(rec[iStart + i]);
			}
		}

		/// <summary>True when the whole file parsed, up to its end record.</summary>
		public bool Valid
		{
			get { return _bValid; }
		}

		/// <summary>The number of blocks of contiguous addresses.</summary>
		public int Count
		{
			get { return _blocks.Count; }
		}

		/// <summary>The line that made the data invalid.</summary>
		public int Line
		{
			get { return _iLine; }
		}

		/// <summary>Start address and bytes of a block.</summary>
		public void GetDataBlock(int iBlock, out uint uiAddress, out byte[] abyData)
		{
			uiAddress = _addresses[iBlock];
			abyData = _blocks[iBlock].ToArray();
		}

		/// <summary>Up to iLen bytes of a block from the offset on; null when the offset lies past its end.</summary>
		public void GetDataSection(int iBlock, uint uiOffset, int iLen, out byte[] abyData)
		{
			List<byte> block = _blocks[iBlock];
			if (uiOffset >= (uint)block.Count)
			{
				abyData = null;
				return;
			}
			abyData = block.GetRange((int)uiOffset, Math.Min(iLen, block.Count - (int)uiOffset)).ToArray();
		}
	}
}
