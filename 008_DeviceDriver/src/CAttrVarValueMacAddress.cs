/*
 * Stores a MAC address as colon-separated text, building it from six raw bytes and turning it back
 * into bytes by removing the colons.
 */
using System;
using System.Text;
using Types;

namespace DeviceDriver
{
	public class CAttrVarValueMacAddress : CAttrVarValueAsciiString
	{
		private const int _ciMacAddressByteSize = 6;

		public CAttrVarValueMacAddress()
			: base(string.Empty, _ciMacAddressByteSize)
		{
		}

		public CAttrVarValueMacAddress(CAttrVarValueMacAddress src)
			: base(src)
		{
		}

		public override CAttr Copy()
		{
			return new CAttrVarValueMacAddress(this);
		}

		/// <summary>
		/// An empty value gives an empty array; otherwise every colon is dropped and the joined
		/// text goes to ConvertStringToByteArray.
		/// </summary>
		public override byte[] GetValueBytes()
		{
			byte [] MacBytearry = new byte[0];
			if (_value.ToString() != "")
			{
				string[] tempSplitMac = (_value.ToString()).Split(':');
				string tempCleanMac = "";
				for (int i = 0; i < tempSplitMac.Length; i++)
				{
					tempCleanMac = tempCleanMac + tempSplitMac[i];
				}

				MacBytearry = ConvertStringToByteArray(tempCleanMac);
			}
			return MacBytearry;
		}

		/// <summary>
		/// Returns false and leaves the index unchanged when input is short; a Constant attribute
		/// keeps its value but still consumes six bytes and returns true.
		/// </summary>
		public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
		{
			bool bReturn = false;

			// Requires ByteSize (6) bytes from iStartIndex and formats those bytes,
			// colon-separated.
			if (bytes.Length >= iStartIndex + ByteSize)
			{
				if (!Constant)
				{
					StringBuilder sb = new StringBuilder();

					for (int i = iStartIndex; i < iStartIndex + ByteSize; i++)
					{
						sb.Append(ConvertByteToString(bytes[i]));

						// A colon follows every byte except the last, so six bytes give five
						// colons.
						if (i < iStartIndex + ByteSize - 1)
						{
							sb.Append(':');
						}
					}

					_value = sb.ToString();
				}

				// Increment the starting position.
				iStartIndex += ByteSize;

				bReturn = true;
			}
			return bReturn;
		}

		public override string GetValueString()
		{
			return _value.ToString();
		}
	}
}
