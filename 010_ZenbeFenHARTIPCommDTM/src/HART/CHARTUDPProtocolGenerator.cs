/*
 * Builds an outgoing HART request frame for one command, from a fixed target address and the job's
 * request data. The constructor captures the connection settings, the short and long device
 * addresses, the command number and the retry count. BuildSendFrame then writes the delimiter,
 * address, command, byte count, data and a running XOR checksum into a new array. A non-null
 * LongAddress selects the long-frame layout; otherwise the short address is used. No preamble
 * bytes are written into the frame.
 */
using CWStdComDTM;

namespace ZenbeFen.HARTIPCommDTM.HART
{
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CHARTUDPProtocolGenerator : IProtocolGenerator
	{
		#region private constants

		/// <summary>
		/// The minimum number of preamble characters according to HART specification
		/// rev 5.2
		/// </summary>
		private const byte _cbyMinPreambleCount = 3;

		/// <summary>
		/// The Default number of preamble characters.
		/// </summary>
		public const byte _cbyDefaultPreambleCount = 5;

		/// <summary>
		/// Used within BuildSendFrame: number of frame bytes besides the data
		/// for a short frame
		/// </summary>
		private const int _ciShortFrameOffset = 5;

		/// <summary>
		/// Used within BuildSendFrame: number of frame bytes besides the data
		/// for a long frame
		/// </summary>
		private const int _ciLongFrameOffset = 9;

		/// <summary>
		/// The default master type.
		/// </summary>
		public const enumMasterType _cenDefaultMasterType = enumMasterType.PrimaryMaster;
		#endregion

		#region private variables

		private byte _byCommandNumber;
		private byte _byRetries;
		private string m_Address = "";
		private int m_Portnr = 0;
		private int m_Mode = 0;
		private byte _byShortAddress = 0;
		private byte[] _abyLongAddress = null;

		private byte _byPreambleCount = _cbyMinPreambleCount;

		private enumMasterType _enMasterType = _cenDefaultMasterType;
		/// <summary>
		/// Nothing in this class changes the frame type or master type, so BuildSendFrame always
		/// writes the master-to-slave delimiter 0x02 and sets the primary-master address bit 0x80.
		/// </summary>
		private enumFrameType _enFrameType = enumFrameType.MasterToSlave;

		#endregion

		#region public methods
		public CHARTUDPProtocolGenerator(string address, int portnr, int mode, byte shortaddress, byte[] longaddress, byte commandnumber, byte retries)
		{
			m_Address = address;
			m_Portnr = portnr;
			m_Mode = mode;
			_byShortAddress = shortaddress;
			// The array is stored by reference, so a caller who later changes it alters the frames
			// that are built. A null array selects short frames.
			_abyLongAddress = longaddress;
			_byCommandNumber = commandnumber;
			_byRetries = retries;
		}

		internal byte Retries
		{
			get
			{
				return _byRetries;
			}
		}

		internal string Address
		{
			get
			{
				return m_Address;
			}
		}

		internal int Portnr
		{
			get
			{
				return m_Portnr;
			}
		}

		internal int Mode
		{
			get
			{
				return m_Mode;
			}
		}

		internal byte ShortAddress
		{
			get
			{
				return _byShortAddress;
			}
			set
			{
				_byShortAddress = value;
			}
		}

		internal byte [] LongAddress
		{
			get
			{
				return _abyLongAddress;
			}
			set
			{
				_abyLongAddress = value;
			}
		}

		internal byte PreambleCount
		{
			get
			{
				return _byPreambleCount;
			}
			// Values below the minimum are raised to it, so 1 becomes 3 and 7 stays 7.
			set
			{
				// must be at least _cbyMinPreamble
				_byPreambleCount = (value > _cbyMinPreambleCount ? value : _cbyMinPreambleCount);
			}
		}

		internal byte CommandNumber
		{
			get
			{
				return _byCommandNumber;
			}
			set
			{
				_byCommandNumber = value;
			}
		}

		internal enumMasterType MasterType
		{
			get
			{
				return _enMasterType;
			}
		}

		public void ReleaseComponents()
		{
		}

		public int BuildSendFrame(ICommonJob Job, ref byte [] abyStream)
		{			
			enumErrorCodes enErrorCode = enumErrorCodes.SendFrameBuildingFailed;
			bool bLongFrame;
			int iIndex;
			int iSize;
			int iBufferIndex = 0;
			byte byStatusByte;
			byte byByteFrameType = CHARTGlobals._cbyM2SFlag; // default MasterToSlave
            byte byCheckSum = 0;

			// A null Job gives a null request and InvalidJob. A Job of another type makes this
			// cast throw InvalidCastException instead.
			CStdDriverTransactionJob oRequest = (CStdDriverTransactionJob)Job;

			if (oRequest == null)
			{
				enErrorCode = enumErrorCodes.InvalidJob;
			}
			else
			{
				// check the data length
				if (oRequest.DataRequest != null) iSize = oRequest.DataRequest.Length;
				else iSize = 0;

				// The short layout adds 5 bytes (delimiter, address, command, count, checksum) and
				// the long layout adds 9, counting five address bytes. So 3 data bytes give an
				// 8-byte short frame, and LongAddress must hold exactly five bytes.
				bLongFrame = (_abyLongAddress != null);
					
				// build the send frame
                abyStream = new byte[iSize + (bLongFrame ? _ciLongFrameOffset : _ciShortFrameOffset)];

                // start building the frame
								
				// set the burst mode and primary master flags of the address byte
				byStatusByte = (_enFrameType == enumFrameType.BurstMode ? CHARTGlobals._cbyBurstAddrFlag : (byte)0);

				if (_enMasterType == enumMasterType.PrimaryMaster)
				{
					byStatusByte += CHARTGlobals._cbyPMasterAddrFlag;
				}

				switch (_enFrameType)
				{
					case enumFrameType.MasterToSlave:
						byByteFrameType = CHARTGlobals._cbyM2SFlag;
						break;

					case enumFrameType.SlaveToMaster:
						byByteFrameType = CHARTGlobals._cbyS2MFlags;
						break;

					case enumFrameType.BurstMode:
						byByteFrameType = CHARTGlobals._cbyBurstFlag;
						break;

					// An unknown frame type nulls the stream, so the building below is skipped and
					// the result stays SendFrameBuildingFailed.
					default:
						abyStream = null;
						break;
				}
								
				if (abyStream != null)
				{
					if (bLongFrame)
					{
                        abyStream[iBufferIndex] = (byte) (byByteFrameType | CHARTGlobals._cbyLongFrameFlag );
                        byCheckSum ^= abyStream[iBufferIndex];
                        iBufferIndex++;
                        // The top two bits of the first long-address byte are replaced by the
                        // master and burst flags: 0x26 masked to 0x26 and combined with 0x80 gives
                        // 0xA6.
                        abyStream[iBufferIndex] = (byte)( (_abyLongAddress[0] & ~(CHARTGlobals._cbyAddrFlags)) | byStatusByte );
                        byCheckSum ^= abyStream[iBufferIndex];
                        iBufferIndex++;
                        for( iIndex = 1; iIndex < _abyLongAddress.Length; iIndex++ ){
                            abyStream[iBufferIndex] = _abyLongAddress[iIndex];
                            byCheckSum ^= abyStream[iBufferIndex];
                            iBufferIndex++;
                        }


					}
					else
					{
                        abyStream[iBufferIndex] = byByteFrameType;
                        byCheckSum ^= abyStream[iBufferIndex];
                        iBufferIndex++;
                        // The short address keeps only its low six bits, so address 5 is sent as
                        // 0x85 by a primary master.
                        abyStream[iBufferIndex] = (byte) ( (_byShortAddress & ~(CHARTGlobals._cbyAddrFlags)) | byStatusByte );
                        byCheckSum ^= abyStream[iBufferIndex];
                        iBufferIndex++;
                    }

                    abyStream[iBufferIndex] = _byCommandNumber;
                    byCheckSum ^= abyStream[iBufferIndex];
                    iBufferIndex++;
                    // iSize is cast to byte, so only data lengths up to 255 are represented
                    // exactly in the count byte.
                    abyStream[iBufferIndex] = (byte)iSize;
                    byCheckSum ^= abyStream[iBufferIndex];
                    iBufferIndex++;
                    for( iIndex = 0; iIndex < iSize; iIndex++ ){
                        abyStream[iBufferIndex] = oRequest.DataRequest[iIndex];
                        byCheckSum ^= abyStream[iBufferIndex];
                        iBufferIndex++;
                    }

                    // The checksum is the XOR of every byte from the delimiter through the data,
                    // the same range the filter checks. For example, 0x02, 0x80, 0x00, 0x00 gives
                    // 0x82.
                    abyStream[iBufferIndex++] = byCheckSum;

                    enErrorCode = enumErrorCodes.Ok;
                }
            }

            return (int)enErrorCode;
        }

		#endregion
	}
}
