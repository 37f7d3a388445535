/*
 * Builds an XML list of device KPIs by running a small state machine. Each pass waits for an
 * instrument-list status attribute to report ready and then deserializes the device list. For each
 * device whose communication state is OK, it sends a command 171 request and stores either
 * reliability and average latency or an error code. A second sweep sends command 175 per device
 * for join and neighbour data. Command 174 requests then read path entries in blocks. Every
 * request passes one of the On...Update methods as its SetValue callback, and each callback
 * re-enters ExecuteState under a lock with a signal. UpdateList republishes the serialized list
 * after each step.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.IO;

using ZenbeFen.Wgw.Pf.Serializable;
using Types;

namespace DeviceDriver
{
	/// <summary>
	/// Keeps the state of one pass in instance fields shared by ExecuteState and the request
	/// helpers, so only one pass per instance can be in progress.
	/// </summary>
	public class CAttrVarValueKpiList : CAttrVarValueAsciiString
	{
		#region Defines FSM-Status

		/// <summary>
		/// A full pass runs idle, waitInstrumentList, waitDeviceStatisticRead,
		/// waitNetworkDeviceStatisticRead, waitPathStatisticReadNumber, waitPathStatisticRead and
		/// back to idle; every waiting state can also fall back to idle.
		/// </summary>
		private enum enFsmState
		{
			idle = 0,
			waitInstrumentList = 1,
			waitDeviceStatisticRead = 2,
			waitNetworkDeviceStatisticRead = 3,
			waitPathStatisticReadNumber = 4,
			waitPathStatisticRead = 5,
		}
		private enFsmState State
		{
			get {  return _enState; }
		}

		/// <summary>
		/// startObserve comes from StartIfIdle and stopObserve from StopObserve; the other four
		/// come from the callbacks of the status attribute and the 171, 175 and 174 requests.
		/// </summary>
		private enum enFsmSignal
		{
			startObserve = 0,
			stopObserve = 1,
			instrumentListUpdate = 2,
			deviceStatisticUpdate = 3,
			networkDeviceStatisticUpdate = 4,
			pathStatisticUpdate = 5,
		}

		#endregion

		/// <summary>
		/// Starts true and is cleared only when a pass starts from idle; MarkDirty sets it again,
		/// and any waiting state that then receives a signal drops to idle and restarts the pass.
		/// </summary>
		bool _bInvalidated = true;
		enFsmState _enState = enFsmState.idle;
		/// <summary>
		/// Fetched when a pass starts and observed only while the machine waits for the instrument
		/// list.
		/// </summary>
		CAttrVarValueInstrumentList _ValueInstrumentListStatus = null;
		DeviceListExtend _DeviceListExtend = null;
		/// <summary>
		/// Indexes the device array during the 171 and 175 sweeps; during the 174 phase it counts
		/// path entries and is sent as the request's start index.
		/// </summary>
		int _ListIndex = 0;
		/// <summary>
		/// Set only by stopObserve while a pass is running; while set, callbacks are stored in the
		/// _Last fields instead of being executed.
		/// </summary>
		bool _bExecutionPaused = false;
		/// <summary>
		/// Holds the latest deferred signal and its arguments for replay on resume; stopObserve
		/// here means there is nothing to replay.
		/// </summary>
		enFsmSignal _LastSignal = enFsmSignal.startObserve;
		IAttributeValueBase _LastNewValue = null;
		tAttributeFlags _LastByFlags = 0;
		tParamFlags _LastEnFlags = 0;
		int _LastiAttributeId = 0;
		eOnOfflineIdx _LastbyOnline = 0;

		/// <summary>
		/// A device counts as communicating when CommunicationStatus masked with 0x06 equals 0, so
		/// bits 1 and 2 must both be clear.
		/// </summary>
		internal const uint CSTATE_COMMUNICATION_OK = 0x00;//D14LiteOPC.CONSTANT.CSTATE_COMMUNICATION_OK;
		internal const uint CSTATE_COMMUNICATION_MASK = 0x06; //D14LiteOPC.CONSTANT.CSTATE_COMMUNICATION_MASK;
		//  Message lengths
		private const int _ciUniqIdLen = 5;//5;
		private const int _ciCmd171RequestDataLen = 7; //sizeof (D14LiteOPC.CMD_171_NOTIFICATION_S);
		internal const int _ciCmd174RequestDataLen = 8;// sizeof (D14LiteOPC.CMD_174_NOTIFICATION_S);
		private const int _ciCmd840RequestDataLen = 5;//sizeof (D14LiteOPC.CMD_840_NOTIFICATION_S);

		//  Response Offsets within the command structures (0-based)
		private const int _ciCmd171OffsetStatisticsPeriod = 5;// offsetof (D14LiteOPC.CMD_171_NOTIFICATION_S, u8Period);
		private const int _ciCmd171OffsetPeriodIndex = 6;// offsetof (D14LiteOPC.CMD_171_NOTIFICATION_S, u8PeriodIndex);
		internal const int _ciCmd174OffsetListEntriesNumber = 8;// offsetof (D14LiteOPC.CMD_174_NOTIFICATION_S, u8NumberOfListEntries);

		//  Response offsets for NVRAM blocks
		internal const int _ciRcCmd174LastIndexRead = 8;

		//  Request offsets in the command structures (0-based)
		internal const int _ciCmd174OffsetNumberOfListEntries = 5;// offsetof (D14LiteOPC.CMD_174_REQUEST_S, u8NumberOfListEntries);
		internal const int _ciCmd174OffsetStartIndex = 6;// offsetof (D14LiteOPC.CMD_174_REQUEST_S, u16StartIndex);

		/// <summary>
		/// Path entries in a 174 response start at byte 11, each taking _ciPathListEntrySize bytes.
		/// </summary>
		internal const int _ciCmd174OffsetEntryBase = 11;// offsetof (D14LiteOPC.CMD_174_NOTIFICATION_S, u8Data);

		internal const int _ciPathListEntrySize = 22;// offsetof (D14LiteOPC.SSP_NVPATH_NVRAM_DEFN_S, u8Reserved) + sizeof (D14LiteOPC.SSP_NVPATH_NVRAM_DEFN_S::u8Reserved);
		internal const int _ciCmd175OffsetJoinTime = 32;//offsetof (D14LiteOPC.CMD_175_NOTIFICATION_S, u32JoinTime);
		internal const int _ciCmd175LengthJoinTime = 8;// LENGTH_OF (D14LiteOPC.CMD_175_NOTIFICATION_S, u32JoinTime);
		internal const int _ciCmd175OffsetNumberOfNeighbors = 44;//offsetof (D14LiteOPC.CMD_175_NOTIFICATION_S, u8NumOfvalidNeighbor);
		internal const int _ciCmd175OffsetNumberOfJoins = 28;//offsetof (D14LiteOPC.CMD_175_NOTIFICATION_S, u16NumberOfJoins);
		//  Max # path info entries that can be sent in a request (tuned to value for cmd174)
		internal const int _ciPathEntriesMax = 4;

		private const int _ciDeviceIndexStart = 0;

		public const int _ciFloatByteSize = 4;//ASCII = 4*2 Binnary 4
		public const int _ciInt16ByteSize = 2;//ASCII = 2*2 Binnary 2
		private const int _ciInt32ByteSize = 4;//ASCII = 4*2 Binnary 4
		internal const int _ciDeviceStatisticSpecificPeriod = 1;// 60 seconds
		internal const int _ciDeviceStatisticPeriodIndex = 0;


		public CAttrVarValueKpiList()
			: base(string.Empty, 0)
		{
		}

		public CAttrVarValueKpiList(CAttrVarValueKpiList src)
			: base(src)
		{
		}

		/// <summary>
		/// Returns a new instance built through the copy constructor.
		/// </summary>
		public override CAttr Copy()
		{
			return new CAttrVarValueKpiList(this);
		}

		/// <summary>
		/// Non-persistent attributes start a pass here; persistent ones start from MarkDirty
		/// instead. StartIfIdle runs before base.StartObserve registers the observer.
		/// </summary>
		public override void StartObserve(int iAttrId, tObserverCallBack observer)
		{
			if ((_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
			{
				StartIfIdle();
			}

			base.StartObserve(iAttrId, observer);
		}

		/// <summary>
		/// The observer is removed first, then a non-persistent attribute pauses any pass in
		/// progress rather than resetting it.
		/// </summary>
		public override void StopObserve(int iAttrId, tObserverCallBack observer)
		{
			base.StopObserve(iAttrId, observer);

			if ((_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
			{
				ExecuteState(enFsmSignal.stopObserve);
			}
		}

		/// <summary>
		/// Sends startObserve only when idle, which begins a new pass, or when paused, which
		/// resumes one. A start request while a pass is running is ignored, so passes never
		/// overlap.
		/// </summary>
		private void StartIfIdle()
		{
			lock (this)
			{
				if (State == enFsmState.idle || _bExecutionPaused)
				{
					ExecuteState(enFsmSignal.startObserve);
				}
			}
		}

		private void ExecuteState(enFsmSignal signal)
		{
			ExecuteState(signal, null, 0, 0, 0, 0);
		}

		/// <summary>
		/// Runs under the same lock as StartIfIdle; because C# locks are reentrant, the nested
		/// StartIfIdle calls from the restart branches run immediately on the same thread. Pause
		/// and resume are resolved first, then the current State decides whether the signal is
		/// acted on; signals a state does not expect are dropped.
		/// </summary>
		private void ExecuteState(enFsmSignal signal, IAttributeValueBase newValue, tAttributeFlags byFlags, tParamFlags enFlags, int iAttributeId, eOnOfflineIdx byOnline)
		{
			lock (this)
			{
				bool bRepeatDirectly = true;
				bool bExecute = true;
				// stopObserve never drives a transition; it only pauses, and only when a pass is
				// running and not already paused.
				if (signal == enFsmSignal.stopObserve)
				{
					bExecute = false;

					if (State != enFsmState.idle && _bExecutionPaused==false)
					{
						_bExecutionPaused = true;

						_LastSignal = enFsmSignal.stopObserve;
					}
				}
				else
				{
					// While paused, each non-start signal overwrites the stored one, so only the
					// latest callback survives. Example: a 171 reply arrives after StopObserve and
					// is stored; a later StartObserve reaches StartIfIdle, which sees the pause
					// and replays deviceStatisticUpdate with the stored value.
					if (_bExecutionPaused)
					{
						if (signal != enFsmSignal.startObserve)
						{
							_LastSignal = signal;
							_LastNewValue = newValue;
							_LastByFlags = byFlags;
							_LastEnFlags = enFlags;
							_LastiAttributeId = iAttributeId;
							_LastbyOnline = byOnline;
							bExecute = false;
						}
						else
						{
							// A stored stopObserve means no reply arrived during the pause, so the
							// machine just unpauses and keeps waiting in its current state.
							if (_LastSignal == enFsmSignal.stopObserve)
							{
								bExecute = false;
							}
							else
							{
								signal = _LastSignal;
								newValue = _LastNewValue;
								byFlags = _LastByFlags;
								enFlags = _LastEnFlags;
								iAttributeId = _LastiAttributeId;
								byOnline = _LastbyOnline;
							}

							_bExecutionPaused = false;
						}
					}
				}

				if (bExecute)
				{
					switch (State)
					{
						// Idle reacts only to startObserve; it clears the invalidation flag before
						// any request is made, so a MarkDirty during the pass restarts it.
						case enFsmState.idle:
							{
								if (signal != enFsmSignal.startObserve)
								{
									bRepeatDirectly = false;
								}
								else
								{
									_bInvalidated = false;

									ChangeState(enFsmState.waitInstrumentList);

									_ValueInstrumentListStatus = (CAttrVarValueInstrumentList)DataBase.GetAttrVarValue(eOnOfflineIdx.Offline, DataBase.GetTLOId(enumTLO.var_Observer_Status_IL.ToString()));
									// Resets the status to the data-receive value; the next state
									// acts only once the status reports the ready value.
									_ValueInstrumentListStatus.SetValue((ushort)DataBase.GetValue(enumTLO.en_Observer_Status_IL_datareceive), null);
									_ValueInstrumentListStatus.StartObserve(_ValueInstrumentListStatus.AttrId, OnInstrumentListUpdate);
								}
							}
							break;

						case enFsmState.waitInstrumentList:
							{
								if (signal != enFsmSignal.instrumentListUpdate)
								{
									bRepeatDirectly = false;
								}
								else
								{
									// Other status values are ignored and the machine keeps
									// waiting; observation stops only on ready.
									uint value = ((CAttrVarValueEnum2)newValue).GetValue();

									if (value == (ushort)DataBase.GetValue(enumTLO.en_Observer_Status_IL_ready))
									{
										_ValueInstrumentListStatus.StopObserve(_ValueInstrumentListStatus.AttrId, OnInstrumentListUpdate);

										// An invalidation during the wait discards this list and
										// starts a fresh pass from idle.
										if (_bInvalidated)
										{
											ChangeState(enFsmState.idle);

											StartIfIdle();
										}
										else
										{
											_DeviceListExtend = new DeviceListExtend();
											string value2 = _ValueInstrumentListStatus.InstrumentList;
											// An empty instrument list is published as an empty
											// device list and the pass ends.
											if (value2 == null || value2 == string.Empty)
											{
												ChangeState(enFsmState.idle);

												UpdateList();
											}
											else
											{
												XmlSerializer serializer = new XmlSerializer(typeof(DeviceList));
												StringReader stringReader = new StringReader(value2);
												XmlTextReader reader = new XmlTextReader(stringReader);
												// Without a resolver, external references in the XML
												// are not resolved during deserialization.
												reader.XmlResolver = null;

												_DeviceListExtend = new DeviceListExtend((DeviceList)serializer.Deserialize(reader));
												reader.Close();
												stringReader.Close();

												// A list with no devices is published and the pass
												// ends at idle.
												if (_DeviceListExtend == null || _DeviceListExtend._DeviceList == null || _DeviceListExtend._DeviceList.Device == null || _DeviceListExtend._DeviceList.Device.Length <= 0)
												{
													ChangeState(enFsmState.idle);

													UpdateList();
												}
												else
												{
													// Device 0 is requested without a communication
													// check; only later devices go through
													// AdvanceToCommunicatingDevice.
													_ListIndex = 0;

													ChangeState(enFsmState.waitDeviceStatisticRead);

													UpdateList();

													GetDeviceStatistic();
												}
											}
										}
									}
								}
							}
							break;

						case enFsmState.waitDeviceStatisticRead:
							{
								// The invalidation check comes before the signal check, so any
								// signal restarts an invalidated pass.
								if (_bInvalidated)
								{
									ChangeState(enFsmState.idle);

									StartIfIdle();
								}
								else
								{
									if (signal != enFsmSignal.deviceStatisticUpdate)
									{
										bRepeatDirectly = false;
									}
									else
									{
										// A nonzero response code replaces the device's Item with
										// an ErrorType holding the code as text.
										int lastResponseCode = ((CAttrVarValue)newValue).LastResponseCode;
										//	If there is any error at the response
										//	Sending invalid request.
										//	Get the last response (OPC)

										if (lastResponseCode != 0)
										{
											//		Device response fail.
											ErrorType item_2 = new ErrorType();

											item_2.Error = lastResponseCode.ToString();

											_DeviceListExtend.DeviceList.Device[_ListIndex].Item = item_2;
										}
										else
										{
											//	There is no error at the response
											//	Proccessing the response
											CAttrVarValueOctetString cmp171ValueDeviceStatistic = (CAttrVarValueOctetString)DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.Var_response_cmd171.ToString()));
											// The request attribute only signals completion; the
											// payload is read from a separate response attribute.
											byte[] cmp171Bytes = cmp171ValueDeviceStatistic.GetValueBytes();

											KPIListType item = new KPIListType();

											//		Get KPI infomation. (Reliability, Average Latency)
											int iStart = _ciCmd171OffsetStatisticsPeriod + 2;

											//		Reliability
											item.Reliability = CAttrVarValueCustomHelper.GetValueFloat(cmp171Bytes, ref iStart).ToString();

											//		Average Latency
											item.AverageComLatency = CAttrVarValueCustomHelper.GetValueUInt4(cmp171Bytes, ref iStart).ToString();

											_DeviceListExtend.DeviceList.Device[_ListIndex].Item = item;
										}

										// Publishing after every device lets observers see partial
										// results.
										UpdateList();

										// When no communicating device is left, the index resets
										// and the 175 sweep starts again at device 0, which is
										// also requested unchecked.
										if (AdvanceToCommunicatingDevice(true))
										{
											//			Next entry
											GetDeviceStatistic();
										}
										else
										{
											_ListIndex = 0;

											ChangeState(enFsmState.waitNetworkDeviceStatisticRead);
											//			All devices done...start the network statistics
											GetNetworkDeviceStatistic();
										}
									}
								}
							}
							break;

						case enFsmState.waitNetworkDeviceStatisticRead:
							{
								if (_bInvalidated)
								{
									ChangeState(enFsmState.idle);

									StartIfIdle();
								}
								else
								{
									if (signal != enFsmSignal.networkDeviceStatisticUpdate)
									{
										bRepeatDirectly = false;
									}
									else
									{
										int countValue = ((CAttrVarValue)newValue).LastResponseCode;
										// The payload is read before the code check because its
										// length also decides the error branch.
										CAttrVarValueOctetString cmp175ValueDeviceStatistic = (CAttrVarValueOctetString)DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_response175.ToString()));
										byte[] cmp175Bytes = cmp175ValueDeviceStatistic.GetValueBytes();
										// An error is recorded when the code is nonzero or the
										// response is shorter than 45 bytes; only a successful,
										// long enough response is parsed.
										if (countValue != 0 || cmp175Bytes.Length < 45)
										{
											//		Device response fail.
											ErrorType item_2 = new ErrorType();

											item_2.Error = countValue.ToString();

											_DeviceListExtend.DeviceList.Device[_ListIndex].Item = item_2;
										}
										else
										{
											//	If device is on channel 2 update the skipped values with on channel 1
											Device tempListExt = _DeviceListExtend.DeviceList.Device[_ListIndex];
											// Only devices with an even Channel get join count,
											// join time text and neighbour count; for example
											// Channel 2 gives 2 & 1 = 0 and is updated, while
											// Channel 1 keeps its previous values.
											if ((tempListExt.Channel & 1) == 0)
											{
												int iOffset = _ciCmd175OffsetNumberOfJoins;
												tempListExt.NumberOfJoins = CAttrVarValueCustomHelper.GetValueUInt2(cmp175Bytes, ref iOffset);
												tempListExt.RecentJoinDate = ConvertByteArrayToString(cmp175Bytes, _ciCmd175OffsetJoinTime, _ciCmd175LengthJoinTime);

												tempListExt.NeighboursNumSpecified = true;
												// The 45-byte minimum checked above guarantees that
												// index 44 exists.
												tempListExt.NeighboursNum = cmp175Bytes[_ciCmd175OffsetNumberOfNeighbors];
											}
										}

										UpdateList();

										// After the last device the path phase begins with a
										// request for 0 entries, whose reply only supplies the
										// total path count.
										if (AdvanceToCommunicatingDevice(true))
										{
											//			Next entry
											GetNetworkDeviceStatistic();
										}
										else
										{
											_ListIndex = 0;

											ChangeState(enFsmState.waitPathStatisticReadNumber);
											//			We're all done with execution for once first get number of paths
											GetPathStatistic(0);
										}
									}
								}
							}
							break;

						case enFsmState.waitPathStatisticReadNumber:
							{
								if (_bInvalidated)
								{
									ChangeState(enFsmState.idle);

									StartIfIdle();
								}
								else
								{
									if (signal != enFsmSignal.pathStatisticUpdate)
									{
										bRepeatDirectly = false;
									}
									else
									{
										int countRes = ((CAttrVarValue)newValue).LastResponseCode;

										// SUCCESS and NOT_FOUND are both parsed; any other code
										// ends the pass at idle without publishing.
										switch (countRes)
										{
											case (int)eOpcResultCode.AIP_OPC_RC_SUCCESS:
											case (int)eOpcResultCode.AIP_OPC_RC_NOT_FOUND:
												{
													CAttrVarValueOctetString cmp174ValueDeviceStatistic = (CAttrVarValueOctetString)DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_path_value.ToString()));
													byte[] cmp174Bytes = cmp174ValueDeviceStatistic.GetValueBytes();

													// At least 10 bytes are needed to read the 2-byte
													// total at offset 8.
													if (cmp174Bytes.Length >= 10)
													{
														int iStartIndex = _ciCmd174OffsetListEntriesNumber;
														// A total of 0 ends the pass. For example, 10 paths
														// are capped to a first request of 4 entries
														// starting at index 0.
														int cmp174NrOfPaths = CAttrVarValueCustomHelper.GetValueUInt2(cmp174Bytes, ref iStartIndex);
														if (cmp174NrOfPaths <= 0)
														{
															ChangeState(enFsmState.idle);
														}
														else
														{
															if (cmp174NrOfPaths > _ciPathEntriesMax)
															{
																cmp174NrOfPaths = _ciPathEntriesMax;
															}

															_ListIndex = 0;

															ChangeState(enFsmState.waitPathStatisticRead);
															//			Read the first block of paths
															GetPathStatistic((byte)cmp174NrOfPaths);
														}
													}
													else
													{
														ChangeState(enFsmState.idle);
													}
												}

												break;

											default:
												ChangeState(enFsmState.idle);
												break;
										}
									}
								}
							}
							break;

						case enFsmState.waitPathStatisticRead:
							{
								if (_bInvalidated)
								{
									ChangeState(enFsmState.idle);

									StartIfIdle();
								}
								else
								{
									if (signal != enFsmSignal.pathStatisticUpdate)
									{
										bRepeatDirectly = false;
									}
									else
									{
										int countValue1 = ((CAttrVarValue)newValue).LastResponseCode;

										switch (countValue1)
										{
											case (int)eOpcResultCode.AIP_OPC_RC_SUCCESS:
											case (int)eOpcResultCode.AIP_OPC_RC_NOT_FOUND:
												{
													CAttrVarValueOctetString cmp174ValueDeviceStatistic = (CAttrVarValueOctetString)DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_path_value.ToString()));
													byte[] cmp174Bytes = cmp174ValueDeviceStatistic.GetValueBytes();
													// A reply under 10 bytes ends the pass without
													// adding paths.
													if (cmp174Bytes.Length < 10)
													{
														ChangeState(enFsmState.idle);
													}
													else
													{
														int iStartIndex;
														// Only complete entries are taken and trailing bytes
														// are ignored. For example, a 99-byte reply yields
														// entries at 11, 33, 55 and 77, because 77 + 22 =
														// 99.
														for (iStartIndex = _ciCmd174OffsetEntryBase; cmp174Bytes.Length >= iStartIndex + _ciPathListEntrySize; iStartIndex += _ciPathListEntrySize)
														{
															PathType tempPath = new PathType();
															int iTempStart = iStartIndex;
															// Fields are read in reply order: path id, two
															// unique ids, link count, one byte each of RSSI for
															// A and B, then stability.
															tempPath.PathID = CAttrVarValueCustomHelper.GetValueUInt4(cmp174Bytes, ref iTempStart);
															tempPath.DeviceAID = CAttrVarValueCustomHelper.GetValueUniqId(cmp174Bytes, ref iTempStart);
															tempPath.DeviceBID = CAttrVarValueCustomHelper.GetValueUniqId(cmp174Bytes, ref iTempStart);
															tempPath.NumberOfLinks = CAttrVarValueCustomHelper.GetValueUInt2(cmp174Bytes, ref iTempStart);
															tempPath.RSSIA = cmp174Bytes[iTempStart++];
															tempPath.RSSIB = cmp174Bytes[iTempStart++];
															tempPath.Stability = CAttrVarValueCustomHelper.GetValueFloat(cmp174Bytes, ref iTempStart);
															_DeviceListExtend.AddPath(tempPath);
														}

														UpdateList();

														// Each block reply carries the total again at offset
														// 8, and the remaining count is recomputed from it.
														iStartIndex = 8;
														int countValue2 = CAttrVarValueCustomHelper.GetValueUInt2(cmp174Bytes, ref iStartIndex);

														// With a total of 10 and a 99-byte reply, 99 / 22 =
														// 4, so _ListIndex becomes 4, 6 remain, and the next
														// request asks for 4 entries from index 4.
														_ListIndex += cmp174Bytes.Length / _ciPathListEntrySize;
														countValue2 -= _ListIndex;
														if (countValue2 <= 0)
														{
															ChangeState(enFsmState.idle);
														}
														else
														{

															if (countValue2 > _ciPathEntriesMax)
															{
																countValue2 = _ciPathEntriesMax;
															}

															GetPathStatistic((byte)countValue2);
														}
													}
												}
												break;

											default:
												ChangeState(enFsmState.idle);
												break;
										}
									}
								}
							}
							break;

						default:
							{
								bRepeatDirectly = false;
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// The switch lists the successors each state allows, and the assignment below runs in
		/// every case.
		/// </summary>
		private void ChangeState(enFsmState newState)
		{
			bool bValedState = false;
			switch (State)
			{
				case enFsmState.idle:
					bValedState = newState == enFsmState.waitInstrumentList || newState == enFsmState.idle;
					break;

				case enFsmState.waitInstrumentList:
					bValedState = newState == enFsmState.waitDeviceStatisticRead || newState == enFsmState.idle;
					break;

				case enFsmState.waitDeviceStatisticRead:
					bValedState = newState == enFsmState.waitNetworkDeviceStatisticRead || newState == enFsmState.idle;
					break;

				case enFsmState.waitNetworkDeviceStatisticRead:
					bValedState = newState == enFsmState.waitPathStatisticReadNumber || newState == enFsmState.idle;
					break;

				case enFsmState.waitPathStatisticReadNumber:
					bValedState = newState == enFsmState.waitPathStatisticRead || newState == enFsmState.idle;
					break;

				case enFsmState.waitPathStatisticRead:
					bValedState = newState == enFsmState.idle;
					break;
			}



			_enState = newState;
		}

		/// <summary>
		/// Each callback maps its notification to a signal; the three statistic callbacks pass 0 as
		/// flags because their signature has no flag parameter.
		/// </summary>
		private void OnInstrumentListUpdate(IAttributeValueBase newValue, tAttributeFlags byFlags,
	tParamFlags enFlags, int iAttributeId,
	eOnOfflineIdx byOnline)
		{
			ExecuteState(enFsmSignal.instrumentListUpdate, newValue, byFlags, enFlags, iAttributeId, byOnline);
		}

		private void OnDeviceStatisticsUpdate(IAttributeValueBase newValue,
			tParamFlags enFlags, int iAttributeId,
			eOnOfflineIdx byOnline)
		{
			ExecuteState(enFsmSignal.deviceStatisticUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
		}

		private void OnNetworkDeviceStatisticsUpdate(IAttributeValueBase newValue,
			tParamFlags enFlags, int iAttributeId,
			eOnOfflineIdx byOnline)
		{
			ExecuteState(enFsmSignal.networkDeviceStatisticUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
		}

		private void OnPathStatisticsUpdate(IAttributeValueBase newValue,
			tParamFlags enFlags, int iAttributeId,
			eOnOfflineIdx byOnline)
		{
			ExecuteState(enFsmSignal.pathStatisticUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
		}

		/// <summary>
		/// The text REFRESH starts or resumes a pass, and the value is stored by the base class in
		/// every case.
		/// </summary>
		public override void ValueSetValue(object value)
		{
			if (((String)value) == "REFRESH")
			{
				StartIfIdle();
			}
			base.ValueSetValue(value);
		}

		/// <summary>
		/// Invalidation makes a running pass restart at its next signal; persistent attributes also
		/// start a pass here because they never start one from StartObserve.
		/// </summary>
		public override void MarkDirty()
		{
			_bInvalidated = true;
			base.MarkDirty();

			if ((_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) != 0)
			{				
					StartIfIdle();
			}
		}

		//--------------------------------------------------------------

		//	Advance to the next device whose communication state is OK
		//  Inputs:	   bool doIntialStep - start with this device or continue where we were before
		//  Outputs:   bool (boolean) false - no more communication OK devices
		private bool AdvanceToCommunicatingDevice(bool doIntialStep)
		{
			// The pre-increment skips the current index. For example, from index 2, true tests 3,
			// 4 and so on, while false first decrements so device 2 itself is tested. When this
			// returns false, _ListIndex equals the array length.
			bool returnResult = false;

			if (!doIntialStep)
			{
				_ListIndex--;
			}

			while (++_ListIndex < _DeviceListExtend._DeviceList.Device.Length)
			{
				if ((_DeviceListExtend._DeviceList.Device[_ListIndex].CommunicationStatus & CAttrVarValueKpiList.CSTATE_COMMUNICATION_MASK) == CAttrVarValueKpiList.CSTATE_COMMUNICATION_OK)
				{
					returnResult = true;

					break;
				}
			}

			return (returnResult);
		}	//	end of AdvanceToCommunicatingDevice


		/// <summary>
		/// Serializes the whole device list to XML and writes it offline into the Value attribute
		/// of the device KPI list, replacing the previous text.
		/// </summary>
		private void UpdateList()
		{
			// cause an artificial update of the devices so that they update their UPD flags
			_DeviceListExtend.UpdateDeviceList();

			XmlSerializer serializer = new XmlSerializer(typeof(DeviceList));

			StringWriter sw = new StringWriter();
			XmlWriter writer = new XmlTextWriter(sw);
			serializer.Serialize(writer, _DeviceListExtend.DeviceList);

			string deviceString = sw.ToString();

			DataBase.ValueMenuItemSetValue(
				DataBase.GetTLOAttributeId(DataBase.GetTLOId(enumTLO.var_device_kpi_list), (int)DeviceDriverAccess.Functions.eAttrVariable.Value),
				eOnOfflineIdx.Offline,
				deviceString,
				null);
		}	//	end of UpdateList

		/// <summary>
		/// get device statistic
		/// </summary>
		private void GetDeviceStatistic()
		{
			// The 7-byte request holds the device address bytes from offset 0, the period 1 at
			// offset 5 and the period index 0 at offset 6.
			byte[] cmd171SpecificStatisticsPeriod = new byte[_ciCmd171RequestDataLen];
			byte[] u16BytesPar = CAttrVarValue.ConvertStringToByteArray(_DeviceListExtend.DeviceList.Device[_ListIndex].LongAddress);
			u16BytesPar.CopyTo(cmd171SpecificStatisticsPeriod, 0);

			cmd171SpecificStatisticsPeriod[_ciCmd171OffsetStatisticsPeriod] = (byte)_ciDeviceStatisticSpecificPeriod;
			cmd171SpecificStatisticsPeriod[_ciCmd171OffsetPeriodIndex] = (byte)_ciDeviceStatisticPeriodIndex;

			//	Cmd 171 - Device Messages Request/Response
			CAttrVarValue value = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.Var_request_cmd171.ToString()));
			value.SetValue(cmd171SpecificStatisticsPeriod, OnDeviceStatisticsUpdate);
		}


		/// <summary>
		/// get device network statistic
		/// </summary>
		private void GetNetworkDeviceStatistic()
		{
			// The 175 request is the converted device address and nothing else.
			byte[] AdrBytes = CAttrVarValue.ConvertStringToByteArray(_DeviceListExtend.DeviceList.Device[_ListIndex].LongAddress);

			//	Cmd 175 - Device Messages Request/Response
			CAttrVarValue value = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_request175.ToString()));
			value.SetValue(AdrBytes, OnNetworkDeviceStatisticsUpdate);
		}

		private void GetPathStatistic(byte numberItems)
		{
			// The 8-byte request keeps bytes 0–4 zero and writes the entry count at offset 5.
			// BitConverter bytes are reversed so the start index is big-endian at offsets 6–7 on
			// little-endian hosts; for example, index 4 becomes 00 04.
			byte[] cmd174SpecificStatisticsPeriod = new byte[_ciCmd174RequestDataLen];
			byte[] u16BytesPar = CAttrVarValue.RevertByteArray(BitConverter.GetBytes(Convert.ToUInt16(_ListIndex)));

			cmd174SpecificStatisticsPeriod[_ciCmd174OffsetNumberOfListEntries] = numberItems;
			u16BytesPar.CopyTo(cmd174SpecificStatisticsPeriod, _ciCmd174OffsetStartIndex);

			//	Cmd 174 - Path Statistics Request/Response
			CAttrVarValue value = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_request_cmd174.ToString()));
			value.SetValue(cmd174SpecificStatisticsPeriod, OnPathStatisticsUpdate);
		}
	}
}
