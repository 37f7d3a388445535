using System.Xml.Serialization;
using System.IO;
using System.Xml;
using ZenbeFen.Wgw.Pf.Serializable;

namespace DeviceDriver
{
	/// <summary>
	/// Class for handling the burst list attribute
	/// </summary>
	public class CAttrVarValueBurstList : CAttrVarValueAsciiString
	{
		#region Private constant fields
		// Command 835
		private const int _ciCmd835NumberBurstSetsOffset = 5;
		private const int _ciCmd835FirstCommandNumberOffset = 6;
		private const int _ciCmd835CommandSet = 6;
		private const int _ciCmd835ResponseLength = 12;
		#endregion // Private constant fields.

		#region Constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public CAttrVarValueBurstList() : base(string.Empty, 0)
		{
		}

		/// <summary>
		/// Copy Constructor.
		/// </summary>
		/// <param name="src">CAttrVarValueBurstList to copy</param>
		public CAttrVarValueBurstList(CAttrVarValueBurstList src)
			: base(src)
		{
		}

		/// <summary>
		/// Creates a copy of CAttr.
		/// </summary>
		/// <returns>A copy of CAttrVarValueBurstList.</returns>
		public override CAttr Copy()
		{
			return new CAttrVarValueBurstList(this);
		}

		/// <summary>
		/// Increments the observer count and issue update if needed.
		/// </summary>
		/// <param name="iAttrId">The id of this attribute in the database</param>
		/// <param name="observer">The observer delegate to be called when data changed.</param>
		public override void StartObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			// Start observers
			if ((_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
			{
				// Starting happens before the observer is registered. Locally requested attributes
				// are started by MarkDirty instead.
				StartIfIdle();
			}
			base.StartObserve(iAttrId, observer);
		}

		/// <summary>
		/// Decrements the deserver count and update callbackups array.
		/// </summary>
		/// <param name="iAttrId">The id of this attribute in the database.</param>
		/// <param name="observer">The observer delegate to be called when data changed.</param>
		public override void StopObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			base.StopObserve(iAttrId, observer);
			if ((_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
			{
				// The observer is removed first, then the running cycle is paused.
				ExecuteState(enFsmSignal.stopObserve);
			}
		}

		/// <summary>
		/// Executes an update on the lcd menu attribute, because we need a system update. And we do not
		/// have any observers or a localy requested flag.
		/// </summary>
		private void StartIfIdle()
		{
			// The lock is reentrant, and StartIfIdle is also called from inside ExecuteState while
			// its lock is held.
			lock (this)
			{
				// Start FSM, but only if in Idle, otherwise we wait for menu update
				if (State == enFsmState.idle || _bExecutionPaused)
				{
					// Start fsm
					ExecuteState(enFsmSignal.startObserve);
				}
			}
		}
		#endregion // Constructors

		#region Private Types
		private enum enFsmState
		{
			idle,
			waitInstrumentList,
			waitBurstMessageListRead
		}

		private enum enFsmSignal
		{
			startObserve,
			stopObserve,
			instrumentListUpdate,
			burstMessageListUpdate
		};
		#endregion // Private Types

		#region Private fields
		/// <summary>
		/// Starts true, so the first cycle runs as invalid until startObserve clears it.
		/// </summary>
		private bool _bInvalidated = true;
		private CAttrVarValueCustomHelper _helper = new CAttrVarValueCustomHelper();

		private enFsmState _enState = enFsmState.idle;

		private CAttrVarValueInstrumentList _ValueInstrumentListStatus = null;

		// Cached instrumentlist
		DeviceListExtend _DeviceListExtend = null;
		int _ListIndex = 0;

		// Saved input
		bool _bExecutionPaused = false;
		enFsmSignal _LastSignal = enFsmSignal.startObserve;
		Types.IAttributeValueBase _LastNewValue = null;
		Types.tAttributeFlags _LastByFlags = 0;
		Types.tParamFlags _LastEnFlags = 0;
		int _LastiAttributeId = 0;
		Types.eOnOfflineIdx _LastbyOnline = 0;
		#endregion // Private fields

		#region Private properties
		private enFsmState State
		{
			get { return _enState; }
		}
		#endregion // Private properties

		#region Private Methods

		private void ExecuteState(enFsmSignal signal)
		{
			ExecuteState(signal, null, 0, 0, 0, 0);
		}

		private void ExecuteState(enFsmSignal signal, Types.IAttributeValueBase newValue, 
			Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, 
			Types.eOnOfflineIdx byOnline)
		{
			lock (this)
			{
				bool bSignalWasHandled = true;

				bool bHandleSignal = true;

				// Stop is never processed by the state machine. It only pauses a running cycle so
				// that a later start can resume it.
				if (signal == enFsmSignal.stopObserve)
				{
					// Stop has the highest priority, nothing to do...
					bHandleSignal = false;

					// last signal isnt idle, pause exeuction for saving timeing
					if (State != enFsmState.idle && _bExecutionPaused==false)
					{
						_bExecutionPaused = true;
						_LastSignal = enFsmSignal.stopObserve;
					}
				}
				else if (_bExecutionPaused)
				{
					// We have an old execution to handle
					if (signal != enFsmSignal.startObserve)
					{
						// We have an callback, wait for more signals
						_LastSignal = signal;
						// Only the latest callback is kept while paused, and older ones are
						// overwritten.
						_LastNewValue = newValue;
						_LastByFlags = byFlags;
						_LastEnFlags = enFlags;
						_LastiAttributeId = iAttributeId;
						_LastbyOnline = byOnline;
						bHandleSignal = false;
					}
					else
					{
						// This is start, but the last is maybe a stop
						if (_LastSignal != enFsmSignal.stopObserve)
						{
							// Start the execution with the old data (contains the initial query!)
							signal = _LastSignal;
							// On restart, the saved callback is replayed instead of startObserve,
							// so the pending read continues rather than beginning again.
							newValue = _LastNewValue;
							byFlags = _LastByFlags;
							enFlags = _LastEnFlags;
							iAttributeId = _LastiAttributeId;
							byOnline = _LastbyOnline;
						}
						else
						{
							// A start right after a stop with no callback in between has nothing
							// to replay. The flag is cleared and the cycle waits for the
							// outstanding reply.
							bHandleSignal = false;
						}

						// Ignore the old value after we have executed the old state once
						_bExecutionPaused = false;
					}
				}

				if (bHandleSignal)
				{
					switch (State)
					{
						case enFsmState.idle:
							// startobserve pauses before starting a read, the actual start without all pausing code is used when idle and
							// some other situations
							if (signal == enFsmSignal.startObserve)
							{
								// Cleared at the start of a cycle, so only a MarkDirty after this
								// point causes a restart.
								_bInvalidated = false;

								// Start _ObserverInstrumentListStatus
								ChangeState(enFsmState.waitInstrumentList);
								_ValueInstrumentListStatus = (CAttrVarValueInstrumentList)DataBase.GetAttrVarValue
									(Types.eOnOfflineIdx.Offline, DataBase.GetTLOId(enumTLO.var_Observer_Status_IL.ToString()));
								// The status is set to "data receive" before observing, so the
								// callback only sees the ready value once a fresh list arrives.
								_ValueInstrumentListStatus.SetValue((ushort)DataBase.GetValue(enumTLO.en_Observer_Status_IL_datareceive), null);
								_ValueInstrumentListStatus.StartObserve(_ValueInstrumentListStatus.AttrId, OnInstrumentListUpdate);								
							}
							else
							{
								bSignalWasHandled = false;
							}
							break;
						case enFsmState.waitInstrumentList:
							if (signal == enFsmSignal.instrumentListUpdate)
							{
								if (((CAttrVarValueEnum2)newValue).GetValue() == DataBase.GetValue(enumTLO.en_Observer_Status_IL_ready))
								{
									_ValueInstrumentListStatus.StopObserve(_ValueInstrumentListStatus.AttrId, OnInstrumentListUpdate);

									// MarkDirty arrived while the instrument list was being read.
									// The result is discarded and the cycle restarts from idle.
									if (_bInvalidated)
									{
										ChangeState(enFsmState.idle);
										StartIfIdle();
										break;
									}

									_DeviceListExtend = new DeviceListExtend();
									string sList = _ValueInstrumentListStatus.InstrumentList;
									if (sList == null || sList == string.Empty)
									{
										ChangeState(enFsmState.idle);
										UpdateList();
										break;
									}

									XmlSerializer serializer = new XmlSerializer(typeof(DeviceList));
									StringReader sr = new StringReader(sList);
									XmlTextReader tr = new XmlTextReader(sr);
									// With no resolver, the XML from the instrument list cannot
									// pull in external entities or DTDs.
									tr.XmlResolver = null;
									_DeviceListExtend = new DeviceListExtend((DeviceList)serializer.Deserialize(tr));
									tr.Close();
									sr.Close();

									// Even with no devices to query, UpdateList still publishes
									// whatever list was read.
									if (_DeviceListExtend == null || _DeviceListExtend._DeviceList == null || _DeviceListExtend._DeviceList.Device == null || _DeviceListExtend._DeviceList.Device.Length <= 1)
									{
										ChangeState(enFsmState.idle);
										UpdateList();
										break;
									}

									// Entry 0 is never queried, and querying starts at the second
									// device. That is why a list of one or fewer devices ends the
									// cycle above.
									_ListIndex = 1;
									ChangeState(enFsmState.waitBurstMessageListRead);
									UpdateList();
									GetBurstMessageList();									
								}
							}
							else
							{
								bSignalWasHandled = false;
							}
							break;
						case enFsmState.waitBurstMessageListRead:
							{
								// This check runs for any signal in this state. An invalidation
								// during burst reads abandons the remaining devices and starts
								// over.
								if (_bInvalidated)
								{
									ChangeState(enFsmState.idle);
									StartIfIdle();
									break;
								}

								if (signal == enFsmSignal.burstMessageListUpdate)
								{
									// Read burst message list response
									int iResultCode = ((CAttrVarValue)newValue).LastResponseCode;
									bool bResult = true;
									byte[] byBuffer = null;
									// The burst set count is read at byte 5, and the entries
									// follow from byte 6.
									int nIndex = _ciCmd835NumberBurstSetsOffset;
									int nShortTagCnt = 0;
									if (iResultCode != 0)
									{
										bResult = false;
									}
									else
									{
										CAttrVarValueOctetString attr = DataBase.GetAttrVarValue(Types.eOnOfflineIdx.online,
											DataBase.GetTLOId(enumTLO.var_read_burst_message_list_response.ToString()))
											as CAttrVarValueOctetString;

										byBuffer = attr.GetValueBytes();
										// Anything shorter than the fixed 12-byte minimum is
										// stored as an error entry, not parsed.
										if (byBuffer.Length < _ciCmd835ResponseLength)
										{
											bResult = false;
										}
									}

									if (bResult)
									{
										// Number of burst commands
										nShortTagCnt = (int)CAttrVarValueCustomHelper.GetValueUInt1(byBuffer, ref nIndex);
										// Each burst entry is 6 bytes, a 2-byte command plus a
										// 4-byte packet count. A count of 2 read at offset 5
										// leaves nIndex 6, so at least 6 + 12 = 18 bytes are
										// needed.
										if ((nShortTagCnt <= 0) || (byBuffer.Length < (nIndex + (nShortTagCnt * 6))))
										{
											bResult = false;
										}
									}
									// Command 835M
									if (bResult)
									{
										BurstListType dataFromReply = new BurstListType();
										dataFromReply.NumBurstCmd = (uint)nShortTagCnt;
										dataFromReply.BurstCmd = new uint[nShortTagCnt];
										dataFromReply.BurstPackets = new uint[nShortTagCnt];
										for (int i = 0; i < nShortTagCnt; i++)
										{
											dataFromReply.BurstCmd[i] = CAttrVarValueCustomHelper.GetValueUInt2(byBuffer, ref nIndex);
											dataFromReply.BurstPackets[i] = CAttrVarValueCustomHelper.GetValueUInt4(byBuffer, ref nIndex);
										}

										_DeviceListExtend.DeviceList.Device[_ListIndex].Item = dataFromReply;
									}
									else
									{
										// The response code can be 0 here when the buffer was too
										// short or the count was zero, so the stored error text is
										// then "0".
										ErrorType errVal = new ErrorType();
										errVal.Error = iResultCode.ToString(); ;
										_DeviceListExtend.DeviceList.Device[_ListIndex].Item = errVal;
									}

									UpdateList();

									// Get next
									if (++_ListIndex < _DeviceListExtend._DeviceList.Device.Length)
									{
										GetBurstMessageList();
									}
									else
									{
										ChangeState(enFsmState.idle);
									}
								}
								else
								{
									bSignalWasHandled = false;
								}
							}
							break;
						default:
							bSignalWasHandled = false;
							break;
					}
				}
			}
		}

		private void ChangeState(enFsmState newState)
		{
			bool bAllow = false;
			switch (State)
			{
				case enFsmState.idle:
					bAllow = (newState == enFsmState.waitInstrumentList) || (newState == enFsmState.idle);
					break;
				case enFsmState.waitInstrumentList:
					bAllow = (newState == enFsmState.waitBurstMessageListRead) || (newState == enFsmState.idle);
					break;
				case enFsmState.waitBurstMessageListRead:
					bAllow = (newState == enFsmState.idle);
					break;
			}

			_enState = newState;
		}
		#endregion

		#region Callbacks

		private void OnInstrumentListUpdate(Types.IAttributeValueBase newValue, 
			Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, 
			Types.eOnOfflineIdx byOnline)
		{
			ExecuteState(enFsmSignal.instrumentListUpdate, newValue, byFlags,
				enFlags, iAttributeId, byOnline);
		}

		private void OnReadBurstMessageListUpdate(Types.IAttributeValueBase newValue, 
			Types.tParamFlags enFlags, int iAttributeId, 
			Types.eOnOfflineIdx byOnline)
		{
			ExecuteState(enFsmSignal.burstMessageListUpdate, newValue, (Types.tAttributeFlags)0,
				enFlags, iAttributeId, byOnline);
		}

		public override void ValueSetValue(object value)
		{
			// Allow refresh to be executed at any time
			if ((string)value == "REFRESH")
			{
				// Start FSM
				StartIfIdle();
			}
			base.ValueSetValue(value);
		}

		public override void MarkDirty()
		{
			_bInvalidated = true;
			base.MarkDirty();

			// Only locally requested attributes refresh immediately. Others wait for the next
			// observer.
			if ((_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) != 0)
			{
				StartIfIdle();
			}
		}
		#endregion // Callbacks

		#region Private Methods
			private void GetBurstMessageList()
			{
				// Request new list
				byte[] address = ConvertStringToByteArray(_DeviceListExtend.DeviceList.Device[_ListIndex].LongAddress);
				CAttrVarValue attr = DataBase.GetAttrVarValue(Types.eOnOfflineIdx.online,
					DataBase.GetTLOId(enumTLO.var_read_burst_message_list_request.ToString()));
				// The reply arrives through OnReadBurstMessageListUpdate as a
				// burstMessageListUpdate signal.
				attr.SetValue((object)address, OnReadBurstMessageListUpdate);
			}

			/// <summary>
			/// Sets all necessary instrumentlists to the database
			/// </summary>
			private void UpdateList()
			{
				// Set result to the menu items
				string list = CAttrVarValueCustomHelper.GenerateDeviceListXmlString(_DeviceListExtend);
				// This is called after every device reply, so the menu shows partial results while
				// the cycle runs.
				CAttrVarValueCustomHelper.SetMenuItemValue(DataBase, Types.eOnOfflineIdx.Offline,
					enumTLO.var_device_burst_list, list);
			}
			#endregion // Private Methods
	}

}
