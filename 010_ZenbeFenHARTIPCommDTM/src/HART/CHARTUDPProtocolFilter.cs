using System;
using CWStdComDTM;
using CWGenericBase;

namespace ZenbeFen.HARTIPCommDTM.HART
{
    /// <summary>
    /// Byte-by-byte state machine that locates preamble, delimiter, address, command, count,
    /// status, data and checksum, and records where each section starts in the buffer.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class CHARTUDPProtocolFilter : IProtocolFilter
	{
		internal enum enumFilterState
		{
			WaitForData = 0,
			FinishedError = 1,
			FinishedSuccess = 2,
			Timeout = 3,
		}

		#region private constants
		/// <summary>
		/// Initial buffer size and growth step; the buffer grows by this amount whenever it fills.
		/// </summary>
		private const int _ciBufferLength = 64;

		/// <summary>
		/// Command 0 response data must hold at least 12 bytes to supply indices 9 to 11 used for
		/// the long address.
		/// </summary>
		private const int _ciCmd0ResponseDataLength = 12;

		private const int _ciTimerResolution = 1;

		private const double _cdbMinimumResponseTimeout = 256.7D;
		private const double _cdbMaximumResponseTimeout = 5000D;
		private const double _cdbMinimumNextByteTimeout = 20D;
		private const double _cdbMaximumNextByteTimeout = 5000D;
		#endregion

		#region private variables
		private CWTracer _Tracer = null;

		private int _iBufferLength;
		private int [] _aiSectionsStart;

		private enumSections _enCurrentSection;

		private enumMasterType _enMasterType;
		private enumFrameType _enFrameType;
		private bool _bLongFrame;
		private bool _bFrameError;
		private bool _bFrameCompleted;

		private enumFilterState _enFilterState;
		private int _iErrorCode = 0;

		private byte[] _abyData;

		#endregion

		#region events

		private FilterEvent m_FrameCompleted = null;
		public event FilterEvent OnFrameCompleted
		{
			add { m_FrameCompleted = (FilterEvent)System.Delegate.Combine(m_FrameCompleted, value); }
			remove { m_FrameCompleted = (FilterEvent)System.Delegate.Remove(m_FrameCompleted, value); }
		}

		private FilterEvent m_FrameError = null;
		public event FilterEvent OnFrameError		
		{
			add { m_FrameError = (FilterEvent)System.Delegate.Combine(m_FrameError, value); }
			remove { m_FrameError = (FilterEvent)System.Delegate.Remove(m_FrameError, value); }
		}
		#endregion

		#region public methods

		internal CHARTUDPProtocolFilter(CWTracer tracer)
		{
			_Tracer = tracer;
		}

		public byte [] ArrayData
		{
			get
			{
				return GetData(enumSections.Preamble, enumSections.CheckSum);
			}
		}

		public int ErrorCode
		{
			get
			{
				return _iErrorCode;
			}
		}

		public void ReleaseComponents()
		{
			_aiSectionsStart = null;
			_Tracer = null;
		}
		
		public bool Failed()
		{
			return (_enFilterState == enumFilterState.FinishedError || _enFilterState == enumFilterState.Timeout);
		}

		public bool FinishedSuccessfully()
		{
			return (_enFilterState == enumFilterState.FinishedSuccess);
		}

		/// <summary>
		/// Must be called before feeding data; AddByte and GetData rely on the buffer and the
		/// section array it creates.
		/// </summary>
		public void ResetStateMachine()
		{
			if (Tracer != null) Tracer.TraceIn();

			_iBufferLength = 0;
			_abyData = new byte[_ciBufferLength];

			_enCurrentSection = enumSections.Unknown;
			
			// header settings
			_enFrameType = enumFrameType.Unknown;
			_enMasterType = enumMasterType.Unknown;
			_bLongFrame = false;

			_bFrameError = false;
			_bFrameCompleted = false;

			// initialise the byte positions with the number of all sections of the protocol
			_aiSectionsStart = new int[(int)enumSections.Max];
			for (int iIndex = 0; iIndex < (int)enumSections.Max; iIndex++)
			{
				_aiSectionsStart[iIndex] = CHARTGlobals._ciStartNotSet;
			}
			
			// start new
			_enFilterState = enumFilterState.WaitForData;

			_iErrorCode = 0;

			if (Tracer != null) Tracer.TraceOut();
		}

		/// <summary>
		/// Stops consuming at the first byte that completes or breaks the frame; remaining bytes in
		/// the chunk are ignored.
		/// </summary>
		public void HandleReceivedData(byte [] abyStream)
		{
			if (abyStream != null)
			{
				foreach (byte byNew in abyStream)
				{
					if(AddByte(byNew) == false) return;
				}
			}
		}

		public byte [] Data
		{
			get
			{
				return GetData(enumSections.Data, enumSections.Data);
			}
		}

		/// <summary>
		/// Second status byte; 0 when fewer than two status bytes were received.
		/// </summary>
		public byte DeviceStatus
		{
			get
			{
				byte byStatus = 0;
				byte [] abyRespStatus;

				abyRespStatus = GetData(enumSections.Status, enumSections.Status);
				if (abyRespStatus != null && abyRespStatus.GetLength(0) >= 2)
				{
					byStatus = abyRespStatus[1];
				}

				return byStatus;
			}
		}

		/// <summary>
		/// First status byte; 0 when fewer than two status bytes were received.
		/// </summary>
		public byte CommandResponse
		{
			get
			{
				byte byCmdResponse = 0;
				byte [] abyRespStatus;

				abyRespStatus = GetData(enumSections.Status, enumSections.Status);
				if (abyRespStatus != null && abyRespStatus.GetLength(0) >= 2)
				{
					byCmdResponse = (byte)(abyRespStatus[0]);
				}

				return byCmdResponse;
			}
		}

		/// <summary>
		/// Builds the 5-byte long address from a command 0 response: data bytes 1 and 2 followed by
		/// bytes 9 to 11. Returns null for shorter data.
		/// </summary>
		public byte [] CompleteLongAddress()
		{
			byte [] abyLongAddress = null;
			byte [] abyResponseData = this.Data;

			if (abyResponseData != null && abyResponseData.GetLength(0) >= _ciCmd0ResponseDataLength)
			{
				abyLongAddress = new byte [CHARTGlobals._ciLongAddressLength];
				abyLongAddress[0] = abyResponseData[1];
				abyLongAddress[1] = abyResponseData[2];
				abyLongAddress[2] = abyResponseData[9];
				abyLongAddress[3] = abyResponseData[10];
				abyLongAddress[4] = abyResponseData[11];
			}

			return abyLongAddress;
		}

		#endregion

		#region private methods

		/// <summary>
		/// processes the new incoming data byte
		/// </summary>
		/// <param name="byNewData">the new incoming data byte</param>
		/// <returns>true if more data is needed, false if the message is faulty or completed</returns>
		private bool AddByte(byte byNewData)
		{
			int iNewPos;

			byte byCheckSum;
			int iIndex;

			// check if we already found the end of the message
			if (_bFrameError || _bFrameCompleted) return false;

			// first deal with no sections found yet
			if (_enCurrentSection == enumSections.Unknown)
			{
				// Bytes before the first preamble character are skipped without buffering.
				if (byNewData != CHARTGlobals._cbyPreambleChar) return true;
				else
				{
					// starting a new response
					SetCurrentSection(enumSections.Preamble);
					_aiSectionsStart[(int)_enCurrentSection] = 0;
				}
			}
			else if (_enCurrentSection == enumSections.Max)
			{
				return false;
			}

			// if we get here, we have a definite _enCurrentSection
			// so first add the byte to out buffer
			AddBufferByte(byNewData);
			iNewPos = _iBufferLength - 1;

			// now look on the sections and see if we need to change the section
			switch (_enCurrentSection)
			{
				case enumSections.Preamble:
					if (byNewData != CHARTGlobals._cbyPreambleChar)
					{
						// this is not a preamble char, so remember this flag
						// and decide dependent on the state what to do
						_bFrameError = ((byNewData & CHARTGlobals._cbyStartByteFlags) != byNewData);

						if (_bFrameError == false)
						{
							// now examine all flags
							_bLongFrame = (byNewData & CHARTGlobals._cbyLongFrameFlag) == CHARTGlobals._cbyLongFrameFlag;

							// With the long-frame bit removed, the rest must match exactly one
							// frame-type value.
							switch (byNewData & ~CHARTGlobals._cbyLongFrameFlag)
							{
								case CHARTGlobals._cbyM2SFlag:
									_enFrameType = enumFrameType.MasterToSlave;
									break;

								case CHARTGlobals._cbyS2MFlags:
									_enFrameType = enumFrameType.SlaveToMaster;
									break;

								case CHARTGlobals._cbyBurstFlag:
									_enFrameType = enumFrameType.BurstMode;
									break;

								default:
									_bFrameError = true;
									break;
							}
						}

						if (_bFrameError == false)
						{
							SetCurrentSection(enumSections.FrameStart);
							_aiSectionsStart[(int)_enCurrentSection] = iNewPos;
						}
					}
					break;

				case enumSections.FrameStart:
					// check the primary/master bit
					_enMasterType = (enumMasterType)((byNewData & CHARTGlobals._cbyPMasterAddrFlag) == CHARTGlobals._cbyPMasterAddrFlag ? enumMasterType.PrimaryMaster : enumMasterType.SecondaryMaster);

					SetCurrentSection(enumSections.Address);
					_aiSectionsStart[(int)_enCurrentSection] = iNewPos;
					break;

				case enumSections.Address:
					// A short frame has a single address byte; a long frame moves on after 5
					// address bytes.
					if (_bLongFrame == false || (iNewPos - _aiSectionsStart[(int)_enCurrentSection] >= CHARTGlobals._ciLongFrameAddrLength))
					{
						SetCurrentSection(enumSections.Command);
						_aiSectionsStart[(int)_enCurrentSection] = iNewPos;
					}
					break;

				case enumSections.Command:
					SetCurrentSection(enumSections.Count);
					_aiSectionsStart[(int)_enCurrentSection] = iNewPos;
					break;

				case enumSections.Count:
					// The count byte itself decides the next section; a zero count goes straight
					// to the checksum. Requests have no status bytes, so they go directly to data.
					if (_abyData[_aiSectionsStart[(int)_enCurrentSection]] > 0)
					{
						if (_enFrameType == enumFrameType.MasterToSlave)
						{
							SetCurrentSection(enumSections.Data);
						}
						else
						{
							SetCurrentSection(enumSections.Status);
						}
					}
					else
					{
						SetCurrentSection(enumSections.CheckSum);
					}
					_aiSectionsStart[(int)_enCurrentSection] = iNewPos;
					break;

				case enumSections.Status:
					// After two status bytes the data begins; both checks run so a count of 2 ends
					// right at the checksum.
					if ((iNewPos - _aiSectionsStart[(int)enumSections.Status]) >= CHARTGlobals._ciStatusLength)
					{
						SetCurrentSection(enumSections.Data);
						_aiSectionsStart[(int)_enCurrentSection] = iNewPos;
					}
					// The byte whose distance from the count byte exceeds the count value is the
					// checksum. For example, count 3 at position 10 makes position 14 the
					// checksum.
					if ((iNewPos - _aiSectionsStart[(int)enumSections.Count]) > _abyData[_aiSectionsStart[(int)enumSections.Count]])
					{
						SetCurrentSection(enumSections.CheckSum);
						_aiSectionsStart[(int)_enCurrentSection] = iNewPos;
					}
					break;

				case enumSections.Data:
					if ((iNewPos - _aiSectionsStart[(int)enumSections.Count]) > _abyData[_aiSectionsStart[(int)enumSections.Count]])
					{
						SetCurrentSection(enumSections.CheckSum);
						_aiSectionsStart[(int)_enCurrentSection] = iNewPos;
					}
					break;

			}

			// check for check sum first
			if (_enCurrentSection == enumSections.CheckSum)
			{
				byCheckSum = 0;
				
				// XOR of every byte from the delimiter up to, not including, the checksum;
				// preamble bytes are excluded.
				for (iIndex = _aiSectionsStart[(int)enumSections.FrameStart]; iIndex < _aiSectionsStart[(int)_enCurrentSection]; iIndex++)
				{
					byCheckSum = (byte)(byCheckSum ^ _abyData[iIndex]);
				}

				_bFrameError = (byCheckSum != _abyData[_aiSectionsStart[(int)enumSections.CheckSum]]);
			
				if (_bFrameError == false)
				{
					_bFrameCompleted = true;
					FireFrameCompleted();
				}
			}

			// Raised for both delimiter and checksum errors; only the first error sets the state
			// and code.
			if (_bFrameError)
			{
				FireFrameError(enumFilterState.FinishedError, enumErrorCodes.ProtocolFilterInvalidData);
			}

			return (!_bFrameError && !_bFrameCompleted);
		}

		private CWTracer Tracer
		{
			get
			{
				return _Tracer;
			}
		}

		/// <summary>
		/// adds a new byte to the buffer, making the buffer longer if necessary
		/// </summary>
		/// <param name="NewByte">the byte to be added</param>
		private void AddBufferByte(byte NewByte)
		{
			byte [] abyNewData;

			if (Tracer != null)
			{
				Tracer.Trace(TRACE_MODULE.TRACE_MODULE_APP, TRACE_LEVEL.TRACE_LEVEL_DETAIL, String.Format("###_abyData {0}, length={1}" , (_abyData != null ? "!=null" : "==null") , (_abyData == null ? "null" : _abyData.GetLength(0).ToString())));
			}

			// check if we need a bigger array
			if (_iBufferLength >= _abyData.GetLength(0))
			{
				// make new data a little bigger
				abyNewData = new byte[_abyData.GetLength(0) + _ciBufferLength];

				// copy old data
				_abyData.CopyTo(abyNewData, 0);

				// save new bigger data
				_abyData = abyNewData;
			}			

			// just add new byte
			_abyData[_iBufferLength++] = NewByte;
		}

		/// <summary>
		/// sets the current message section
		/// </summary>
		/// <param name="NewValue">the new value</param>
		private void SetCurrentSection(enumSections NewValue)
		{
			_enCurrentSection = NewValue;
		}

		/// <summary>
		/// builds the byte array
		/// </summary>
		/// <param name="enStartSection">begin with section</param>
		/// <param name="enEndSection">end with section</param>
		/// <returns>the byte array with the data, null if nothing to return</returns>
		private byte [] GetData(enumSections enStartSection, enumSections enEndSection)
		{
			int iIndex;
			int iStart;
			int iEnd;

			byte [] abyData = null;

			if (enStartSection > enumSections.Unknown && enStartSection < enumSections.Max &&
				enEndSection > enumSections.Unknown && enEndSection < enumSections.Max)
			{
				iStart = _aiSectionsStart[(int)enStartSection];

				// If the end section is current or later, the range runs to the end of the buffer;
				// otherwise it ends where the following section starts.
				iEnd = ((int)enEndSection >= (int)_enCurrentSection ? _iBufferLength : _aiSectionsStart[(int)enEndSection + 1]);

				// Returns null for sections not reached yet or left empty.
				if (iStart >= 0 && iStart < iEnd)
				{
					abyData = new byte[iEnd - iStart];
                    for (iIndex = iStart; iIndex < iEnd; iIndex++)
                    {
                        abyData[iIndex - iStart] = _abyData[iIndex];
                    }
				}
			}


			return abyData;
		}

		/// <summary>
		/// invokes the FrameError event
		/// 
		/// does NOT set the _bFrameError var;
		/// sets _enFilterState and the error code from the given parameters only, if _enFilterState is not already set
		/// </summary>
		private void FireFrameError(enumFilterState enNewFilterState, enumErrorCodes enErrorCode)
		{
			// Keeps the first outcome; later errors still fire the event but do not overwrite
			// state.
			if (_enFilterState == enumFilterState.WaitForData)
			{
				_enFilterState = enNewFilterState;
				_iErrorCode = (int)enErrorCode;
			}

			if (m_FrameError != null) m_FrameError();
		}

		/// <summary>
		/// invokes the FrameCompleted event
		/// 
		/// does NOT set the _bFrameCompleted var;
		/// sets _enFilterState only, if it is not already set
		/// </summary>
		private void FireFrameCompleted()
		{
			if (_enFilterState == enumFilterState.WaitForData) _enFilterState = enumFilterState.FinishedSuccess;

			if (m_FrameCompleted != null) m_FrameCompleted();
		}

		#endregion
	}
}
