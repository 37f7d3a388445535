namespace DeviceDriver
{
    using ZenbeFen.Wgw.Pf.Serializable;
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Types;

    /// <summary>
    /// This state machine, in the context of a observer UI menu item will 
    /// drive the populate of a list of devices and their last 
    /// known communication status
    /// The data bind of the list is done by the following sequence of events:
    /// A. Data Bind from Var State Machine to OCTST 'var_operating_modes_status' (ObserverID 35)
    /// Using data class method CAttrVarValue.DirtyOnline there is a forced read
    /// over state to state machine to OCTST.
    /// Note: The start and stop of observation of ODT 'var_operating_modes_status'.
    /// By convention, this is our macro-view of the state machine (is the machine active).
    /// This observer only acts when driving the state machine to the active state.
    /// This is a read of both the internal PF operating states and the local table that
    /// contains a list that can be presented on in a list box UI menu object.
    /// B. When data bind, the observer will read variable 'var_observer_status_IL' and 
    /// evaluate if valid. Valid will result in setting the local device last
    /// C.	list to the table list and setting the data bind signal to complete.
    /// If status is not complete, then the wait for interrupt is driven from 
    /// a write of OctetString Idx=1 'var_observer_status_IL'
    /// D.  Computational process:  
    /// Update all communications status values for each device in the list and
    /// write the results back to the UI variable 'var_sub_device_status'. This 
    /// step execution is in its own state machine for control of execution under
    /// multiple asynchronous inputs.
    /// E.	The UI variable 'Var_sub_device_status' contains a string that when serialized
    /// can be deserialied into the list device + discovered commstatus. This close's
    /// the observation loop.
    /// </summary>
    /// <seealso cref="ZenbeFen.Wgw.Pf.Serializable.DeviceList"/>
    /// <remarks>The communication status is writen into each device list item field 
    /// CommunicationStatus.</remarks>
    public class CAttrVarValueDeviceStatus : CAttrVarValueAsciiString
	{
		#region Fields

		/// <summary>
		/// Polling phases: idle, then instrument list, then one scheduling-flags read per device,
		/// then one fast-pipe read, then back to idle.
		/// </summary>
		private enum enFsmState
		{
			/// <summary>
			/// OCTST 'var_observer_status_IL' at idle with present list value, ready to 
			/// provide updated operating mode list of devices and their communication satus
			/// </summary>
			idle,
			/// <summary>
			/// wait for an inturrupt that data is ready to provide a list.
			/// </summary>
			waitInstrumentList,
			/// <summary>
			/// Wait for an inturupt conveying that a network fastpipe is built and info contained in RF_SCH is
			/// valid.
			/// </summary>
			waitfastPipeStatusRead,
			/// <summary>
			/// Wait for an inturapt conveying that Cmd 841 request for scheduling flags is completed.
			/// </summary>
			waitdeviceSchedulingFlagsRead
		};
		/// <summary>
		/// Index into the device list of the device being polled; entry 0 is skipped, so polling
		/// runs from 1 up to the last entry.
		/// </summary>
		private int _ListIndex;
		/// <summary>
		/// Starts true, so a load already under way is thrown away and restarted; cleared only when
		/// a new refresh begins from idle.
		/// </summary>
		private bool _bInvalidated = true;
		/// <summary>
		/// A refresh is pending when this differs from _sRefreshStarted. Both start as null, so
		/// nothing runs until ValueSetValue or MarkDirty stores a new value.
		/// </summary>
		private string _sRefreshRequested = null;
		private string _sRefreshStarted = null;
		private const int _ciDeviceIndexStart = 1;
		/// <summary>
		/// Length of the Cmd 843 request payload. It is also the byte offset of the routing flag in
		/// the response data.
		/// </summary>
		private const int _ciCmd843RequestDataLen = 5;
		/// <summary>
		/// Only values written through ValueSetValue that begin with this prefix start a refresh.
		/// </summary>
		private const string _sRefreshOperatingModesHeader = "REFRESH";
		private enFsmState _enState = enFsmState.idle;
		private enFsmState State { get { return _enState; } }
		private CAttrVarValueInstrumentList _ValueInstrumentListStatus = null;
		private DeviceListExtend _DeviceListExtend = null;
		private bool _bExecutionPaused = false;
		/// <summary>
		/// Starts as stopObserve, so a start that arrives while paused does nothing until a real
		/// signal has been latched.
		/// </summary>
		private enFsmSignal _LastSignal = enFsmSignal.startObserve;
		private IAttributeValueBase _LastNewValue = null;
		private tAttributeFlags _LastByFlags = 0x0000;
		private tParamFlags _LastEnFlags = 0x0000;
		private int _LastiAttributeId = 0;
		private eOnOfflineIdx _LastbyOnline = eOnOfflineIdx.Offline;

		/// <summary>
		/// Device driver internal states for this observer state machine
		/// </summary>
		private enum enDeviceStatusState
		{
			IDLE,
			READS,
			PAUSED,
			FINISHED
		};
		private InstrumentListType _instrumentListItem;
		/// <summary>
		/// Set by GetFastPipeStatus before the fast-pipe state is entered, and read only in that
		/// state.
		/// </summary>
		private CAttrVarValue _fastPipeFlags;

		/// <summary>
		/// State machine signals
		/// </summary>
		private enum enFsmSignal
		{
			startObserve,
			stopObserve,
			instrumentListUpdate,
			fastPipeStatusUpdate,
			deviceSchedulingFlagsUpdate
		};

		#endregion Fields

		#region Constructors

		public CAttrVarValueDeviceStatus()
			: base(string.Empty, 0)
		{
			// The new object is thrown away; _instrumentListItem is set later, in the idle and
			// flag-read transitions.
			new InstrumentListType();
		}

		public CAttrVarValueDeviceStatus(CAttrVarValueDeviceStatus src)
			: base(src)
		{
		}

		#endregion Constructors

		#region Methods

		public override CAttr Copy()
		{
			return new CAttrVarValueDeviceStatus(this);
		}

		/// <summary>
		/// Constant attributes never drive the machine; the others start a refresh, if one is
		/// pending, before the observer is added.
		/// </summary>
		public override void StartObserve(int iAttrId, tObserverCallBack observer)
		{
			if (((_enAttrFlags & tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0))
			{
				StartIfIdle();
			}
			base.StartObserve(iAttrId, observer);
		}

		public override void StopObserve(int iAttrId, tObserverCallBack observer)
		{
			// The observer is removed first, then the machine is paused, so a reply that comes in
			// later is latched and not processed.
			base.StopObserve(iAttrId, observer);
			if (((_enAttrFlags & tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0))
			{
				ExecuteState(enFsmSignal.stopObserve);
			}
		}

		/// <summary>
		/// Bring the state machine to a workable state if it is idle or paused, 
		/// signal a observation start.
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
		/// Entry point for every signal. It runs under a lock, so one transition finishes before
		/// the next signal is looked at.
		/// </summary>
		private void ExecuteState(enFsmSignal signal, IAttributeValueBase newValue,
			tAttributeFlags byFlags, tParamFlags enFlags,
			int iAttributeId, eOnOfflineIdx byOnline)
		{
			// Needed to control maching incase data bind passes multiple state machine
			// control signals between macro to micro-states.
			lock (this)
			{
				bool bValid = true;
				bool bAllow = true;

				// Hook and latch paused state in case remove observer is removed from
				// var state machine, microstate will resume when state machine goes to
				// to top-level active state.
				if (signal == enFsmSignal.stopObserve)
				{
					// Paused is reported even from idle, but the signal is latched only when a
					// read is in progress.
					SignalState(enDeviceStatusState.PAUSED);
					bAllow = false;

					// Store as last state if not at idle state
					if (State != enFsmState.idle && _bExecutionPaused==false)
					{
						_bExecutionPaused = true;
						_LastSignal = enFsmSignal.stopObserve;
					}
				}
				else if (_bExecutionPaused)
				{
					// While paused only the latest signal is kept; each new one overwrites the one
					// before, so at most one signal is replayed.
					if (signal != enFsmSignal.startObserve)
					{
						_LastSignal = signal;
						_LastNewValue = newValue;
						_LastByFlags = byFlags;
						_LastEnFlags = enFlags;
						_LastiAttributeId = iAttributeId;
						_LastbyOnline = byOnline;
						bAllow = false;
					}
					else
					{
						// Check the last signal which is always stop observe
						if (_LastSignal != enFsmSignal.stopObserve)
						{
							// all the stored are valid - restore them and resume.
							signal = _LastSignal;
							newValue = _LastNewValue;
							byFlags = _LastByFlags;
							enFlags = _LastEnFlags;
							iAttributeId = _LastiAttributeId;
							byOnline = _LastbyOnline;
						}
						else
						{
							// Do not allow this start, no stops received since last stop.
							bAllow = false;
						}
						// The pause is cleared in both cases, so after a stop with no signal in
						// between, a second start goes through normally.
						_bExecutionPaused = false;
					}
				}

				// bValid is set but never read; a signal the current state does not expect is
				// simply dropped.
				if (bAllow)
				{
					switch (State)
					{
						case enFsmState.idle:
							// Transitions from idle
							if (signal != enFsmSignal.startObserve)
							{
								bValid = false;
							}
							else if (_sRefreshRequested != _sRefreshStarted)
							{
								// Cleared before the load starts; a MarkDirty during the load sets
								// it again and forces a restart once the list is ready.
								_bInvalidated = false;
								_sRefreshStarted = _sRefreshRequested;
								ChangeState(enFsmState.waitInstrumentList);
								SignalState(enDeviceStatusState.READS);
								// Only read the local copy of the device list, when it is complete, 
								// it will then request a new instrument list to be loaded in this variable.
								_ValueInstrumentListStatus =
									DataBase.GetAttrVarValue(eOnOfflineIdx.Offline, DataBase.GetTLOId(enumTLO.var_Observer_Status_IL.ToString())) as CAttrVarValueInstrumentList;		// Get an instrument list update
								// Force update value from device to store in pf state variable
								_ValueInstrumentListStatus.SetValue((ushort)DataBase.GetValue(enumTLO.en_Observer_Status_IL_datareceive), null);

								// The observer is added after the request is written, and its
								// callback re-enters this method. The lock is re-entrant on the
								// same thread.
								_ValueInstrumentListStatus.StartObserve(_ValueInstrumentListStatus.AttrId, OnInstrumentListUpdate);
								// Fresh objects, so UpdateList never publishes results left over
								// from an earlier pass.
								_DeviceListExtend = new DeviceListExtend();
								_instrumentListItem = new InstrumentListType();
							}
							break;
						case enFsmState.waitInstrumentList:
							// Transitions from wait or request active list
							if (signal != enFsmSignal.instrumentListUpdate)
							{
								bValid = false;
							}
							else if (((CAttrVarValueEnum2)newValue).GetValue() != DataBase.GetValue(enumTLO.en_Observer_Status_IL_ready))
							{
								// Idle, this is an ignore signal, go back to wait
								// The existing monitor continues to run waiting for a ready signal.
							}
							else
							{
								// Stopped before the list is parsed, so no second ready signal
								// comes in while polling.
								_ValueInstrumentListStatus.StopObserve(_ValueInstrumentListStatus.AttrId, OnInstrumentListUpdate);		// turn off monitor on UI status - network variable observer status
								if (_bInvalidated)
								{
									ChangeState(enFsmState.idle);		// Reset state to idle
									// A new GUID differs from the started token, so StartIfIdle
									// goes straight back into a full reload.
									_sRefreshRequested = Guid.NewGuid().ToString();		// This will appear to be different from started and will loop back to start of selection
									StartIfIdle();
								}
								else
								{
									string sInstrumentList = _ValueInstrumentListStatus.InstrumentList;
									if ((null == sInstrumentList) || (sInstrumentList == string.Empty))
									{
										ChangeState(enFsmState.idle);
										UpdateList();
										SignalState(enDeviceStatusState.FINISHED);
									}
									else
									{
										// Get the device + status list structure
										XmlSerializer xs = new XmlSerializer(typeof(DeviceList));
										StringReader sr = new StringReader(sInstrumentList);
										XmlTextReader xr = new XmlTextReader(sr);
										// External resolution is disabled, so the list XML cannot
										// pull in outside entities while it is parsed.
										xr.XmlResolver = null;
										_DeviceListExtend = new DeviceListExtend((DeviceList)xs.Deserialize(xr));
										xr.Close();
										sr.Close();
										if ((_DeviceListExtend._DeviceList == null) ||
											(_DeviceListExtend._DeviceList.Device == null) ||
											(_DeviceListExtend._DeviceList.Device.Length <= _ciDeviceIndexStart))		// Zero is the gateway, is only a device
										{
											ChangeState(enFsmState.idle);		// Reset state to idle
											UpdateList();
											SignalState(enDeviceStatusState.FINISHED);
										}
										else
										{
											// Polling starts at index 1, not at the first device
											// AdvanceToCommunicatingDevice would accept, so device
											// 1 is polled regardless of its status.
											_ListIndex = 1;
											ChangeState(enFsmState.waitdeviceSchedulingFlagsRead);
											// The list is published once before polling, so the UI
											// shows devices while their flags are still being
											// read.
											UpdateList();
											GetDeviceSchedulingFlags();
										}
									}
								}
							}
							break;
						case enFsmState.waitdeviceSchedulingFlagsRead:
							// Transitions after an interrupt that a response to Cmd 843 request for device schedling flags
							// is updated
							if (_bInvalidated)
							{
								ChangeState(enFsmState.idle);		// Reset state to idle
								_sRefreshRequested = Guid.NewGuid().ToString();		// This will appear to be different from started and will loop back to start of selection
								StartIfIdle();
							}
							else
							{
								if (signal != enFsmSignal.deviceSchedulingFlagsUpdate)
								{
									bValid = false;
								}
								else
								{
									// Response code zero means success: the routing flag is read
									// from the shared Cmd 843 response buffer at the byte that
									// follows the request payload.
									if (((CAttrVarValue)newValue).ResponseCodeZero())
									{
										// Check on success
										CAttrVarValueOctetString osVarInstrumentListRead845 =
											DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.Var_response843.ToString())) as CAttrVarValueOctetString;
										byte[] bResponseData = osVarInstrumentListRead845.GetValueBytes();
										_instrumentListItem = new InstrumentListType();
										_DeviceListExtend._DeviceList.Device[_ListIndex].Item = _instrumentListItem;
										_instrumentListItem.RoutingDeviceSpecified = true;
										_instrumentListItem.RoutingDevice = (byte)bResponseData[_ciCmd843RequestDataLen];
									}
									else
									{
										// On failure the device item holds the response code as
										// text instead of routing data.
										ErrorType Failure = new ErrorType();
										Failure.Error = ((CAttrVarValue)newValue).LastResponseCode.ToString();
										_DeviceListExtend.DeviceList.Device[_ListIndex].Item = Failure;
									}
									UpdateList();
									// true means the current index is stepped past before the
									// search, so each device is polled at most once per pass.
									if (AdvanceToCommunicatingDevice(true) == false)
									{
										// Finished search for routing device, and no fastpipe and next device
										// to check for needs fastpipe status update. Start new update sequence.
										_ListIndex = 1;
										// The fast-pipe read happens once for the whole network,
										// after every device has been polled.
										ChangeState(enFsmState.waitfastPipeStatusRead);
										GetFastPipeStatus();
									}
									else
									{
										// Next Update the status on another device
										GetDeviceSchedulingFlags();
									}
								}
							}
							break;
						case enFsmState.waitfastPipeStatusRead:
							// Transitions after an interrupt that a response to Cmd 146 request for list of devices
							// with an partially complete fast pipe is available.
							if (_bInvalidated)
							{
								// The fast-pipe observer goes with the reset, as on a reply.
								_fastPipeFlags.StopObserve(_fastPipeFlags.AttrId, OnFastPipeStatusUpdate);
								ChangeState(enFsmState.idle);		// Reset state to idle
								_sRefreshRequested = Guid.NewGuid().ToString();		// This will appear to be different from started and will loop back to start of selection
								StartIfIdle();
							}
							else
							{
								if (signal != enFsmSignal.fastPipeStatusUpdate)
								{
									bValid = false;
								}
								else
								{
									// Only response code zero is treated as valid; the device
									// items are then left as they are.
									int iFastPipeSts = ((CAttrVarValue)newValue).LastResponseCode;
									// Check on success
									CAttrVarValueOctetString osVarInstrumentListRead845 =
										DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_fast_pipe_response147.ToString())) as CAttrVarValueOctetString;
									byte[] bResponseData = osVarInstrumentListRead845.GetValueBytes();
									// Observation is one-shot: it is stopped before parsing, so a
									// later push does not start a second pass.
									_fastPipeFlags.StopObserve(_fastPipeFlags.AttrId, OnFastPipeStatusUpdate);

									// check command return status; the data holds a 5-byte long address and the
									// fast-pipe byte.
									if ((iFastPipeSts == 0) && (bResponseData.Length > 5))
									{
										// Status is valid, check each device to see if its is in list
										bool bIsMatch = false;

										for (int i = 0; i < _DeviceListExtend._DeviceList.Device.Length; i++)
										{
											// Retrieve serialized long address, and de-serial to set length byte
											byte[] bAddress = CAttrVarValue.ConvertStringToByteArray(_DeviceListExtend.DeviceList.Device[i].LongAddress);
											// Check the 5 byte address in the fast pipe list data structure
											for (int j = 0; j <= 4; j++)
											{
												if (bResponseData[j] == bAddress[j])
												{
													bIsMatch = true;
												}
												else
												{
													bIsMatch = false;
													break;
												}
											}

											// Check for match
											if (bIsMatch == true)
											{
												// Write network fast pipe status to routing device + commstat list, create routing device
												// status element if necessary
												if (_DeviceListExtend._DeviceList.Device[i].Item is InstrumentListType == false)
												{
													_instrumentListItem = new InstrumentListType();
													_DeviceListExtend._DeviceList.Device[i].Item = _instrumentListItem;
												}
												_instrumentListItem = (InstrumentListType)_DeviceListExtend.DeviceList.Device[i].Item;
												_instrumentListItem.FastPipeSpecified = true;
												_instrumentListItem.FastPipe = (byte)bResponseData[5];	// Device is set in fast pipe
											}
										}
									}
									// regardless of interrupt status, have to assume state of fast pipe is not changed.
									UpdateList();

									// Ignore new fast pipe interrupts, set state back to idle, signal gui.
									_ListIndex = 0;		// Restore list list position
									ChangeState(enFsmState.idle);		// Reset state to idle
									SignalState(enDeviceStatusState.FINISHED);
									// A refresh requested during the pass is run now instead of
									// being lost.
									if (_sRefreshRequested != _sRefreshStarted)	// Not using Var .NE. due to string comparison
									{
										StartIfIdle();		// If a instrument list is available, start sequence over
									}
								}
							}
							break;
						default:
							bValid = false;
							break;
					}
				}
			}
		}

		/// <summary>
		/// transitionValid is computed from the table but never used; the new state is always set.
		/// </summary>
		private void ChangeState(enFsmState newState)
		{
			bool transitionValid = false;

			switch (State)
			{
				case enFsmState.idle:
					transitionValid = newState == enFsmState.waitInstrumentList;
					break;
				case enFsmState.waitInstrumentList:
					transitionValid = (newState == enFsmState.waitdeviceSchedulingFlagsRead || newState == enFsmState.idle);
					break;
				case enFsmState.waitdeviceSchedulingFlagsRead:
					transitionValid = (newState == enFsmState.waitfastPipeStatusRead || newState == enFsmState.idle);
					break;
				case enFsmState.waitfastPipeStatusRead:
					transitionValid = (newState == enFsmState.idle);
					break;
			}
			_enState = newState;
		}

		/// <summary>
		/// Observer driven updates to the list of devices
		/// </summary>
		private void OnInstrumentListUpdate(IAttributeValueBase newValue, tAttributeFlags byFlags, tParamFlags enFlags, int iAttributeId, eOnOfflineIdx byOnline)
		{
			ExecuteState(enFsmSignal.instrumentListUpdate, newValue, byFlags, enFlags, iAttributeId, byOnline);
		}

		/// <summary>
		/// Completion of the request for the device scheduling flags
		/// </summary>
		private void OnDeviceSchedulingFlagsUpdate(IAttributeValueBase newValue, tParamFlags enFlags, int iAttributeId, eOnOfflineIdx byOnline)
		{
			ExecuteState(enFsmSignal.deviceSchedulingFlagsUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
		}

		/// <summary>
		/// Override observer driven updates to a specific for the Fast pipe status queue
		/// </summary>
		private void OnFastPipeStatusUpdate(IAttributeValueBase newValue, tAttributeFlags byFlags, tParamFlags enFlags, int iAttributeId, eOnOfflineIdx byOnline)
		{
			// Only a final push, or a device-clear push, drives the machine; intermediate trend
			// updates are ignored.
			if (((enFlags & (tParamFlags.PF_PARAM_TRENDSUCCESS | tParamFlags.PF_PARAM_NOTLAST)) == 0)
				|| ((enFlags & tParamFlags.PF_PARAM_DEVCLEAR) != 0))
			{
				ExecuteState(enFsmSignal.fastPipeStatusUpdate, newValue, 0, enFlags, iAttributeId, byOnline);
			}
		}

		/// <summary>
		/// Trigger a request for updated devices list., update the list
		/// if it is valid.
		/// </summary>
		public override void ValueSetValue(object value)
		{
			// A null value becomes empty, so the prefix check below never throws.
			string sCmdHeader = string.Empty;
			if (value != null)
			{
				sCmdHeader = value.ToString();
			}
			// Checked before the base stores the value, so the refresh starts even if the base
			// rejects the write.
			if (sCmdHeader.StartsWith(_sRefreshOperatingModesHeader))
			{
				_sRefreshRequested = sCmdHeader;		// This request will appear to be different from started and will loop back to start of selection
				StartIfIdle();
			}
			base.ValueSetValue(value);
		}

		/// <summary>
		/// Invalidated in both dirty on-line or off-line has different requirements.
		/// On-line mode the OCTST is left unchanged to preserve the network condition
		/// at the time of the invalidation, are recompute and publish.
		/// Off-line mode implies that any additional commands over the air should not 
		/// be sent, send the Optimistic last state list.
		/// </summary>
		public override void MarkDirty()
		{
			_bInvalidated = true;		// This operation is forced to always read
			base.MarkDirty();
			// Only constant attributes restart here; the others pick up the invalidation at their
			// next state step.
			if ((_enAttrFlags & tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) != 0)		// If data bound
			{
				_sRefreshRequested = Guid.NewGuid().ToString();		// This will appear to be different from started and will loop back to start of selection
				StartIfIdle();
			}
		}

		/// <summary>
		/// Advance to the next device in the device list that is communicating
		/// </summary>
		/// <returns>
		/// True - next device in list was found
		/// false - no device found.  The list has complete checking for routing device 
		/// status.
		/// </returns>
		private bool AdvanceToCommunicatingDevice(bool doIntialStep)
		{
			bool advanceSucceeded = false;
			if (doIntialStep == false)
			{
				_ListIndex--;		// Include the current device in the check.
			}
			while (++_ListIndex < _DeviceListExtend._DeviceList.Device.Length)
			{	// Check for fast pipe and network commm to allow a link-layer poll to get device list status
				// Only devices with neither the network-open nor the fast-pipe-build bit set in
				// CommunicationStatus are polled.
				if ((_DeviceListExtend._DeviceList.Device[_ListIndex].CommunicationStatus &
					(uint)(ePDD_ParamStatusCodes.PD_NetworkOpen | ePDD_ParamStatusCodes.PD_FastPipeBuildInProcess)) == 0)
				{
					advanceSucceeded = true;
					break;
				}
			}
			return advanceSucceeded;
		}

		/// <summary>
		/// Update the UI Operating mode status with the latest synthized list of communication
		/// communication devices + its status reads.
		/// </summary>
		private void UpdateList()
		{
			// The merged result is written back before serializing, so the published XML includes
			// the flags read so far.
			_DeviceListExtend.UpdateDeviceList();

			XmlSerializer xs = new XmlSerializer(typeof(DeviceList));
			StringWriter sw = new StringWriter();
			XmlWriter xw = new XmlTextWriter(sw);
			xs.Serialize(xw, _DeviceListExtend.DeviceList);
			string sSerializedDeviceList = sw.ToString();
			// Get the ID factor to the SDK
			DataBase.ValueMenuItemSetValue(
				DataBase.GetTLOAttributeId(
				DataBase.GetTLOId(enumTLO.var_sub_device_status),
				(int)DeviceDriverAccess.Functions.eAttrVariable.Value), 
				eOnOfflineIdx.Offline, sSerializedDeviceList, null);
		}

		/// <summary>
		/// This method is the source of the Cmd 843 poll for device specific status information.
		/// Write absolute address operation serialized in OCTST 'Var_request843'
		/// Wait for a response interrupt.
		/// </summary>
		private void GetDeviceSchedulingFlags()
		{
			// A fixed 5-byte request. An address longer than 5 bytes makes CopyTo throw; a shorter
			// one is padded with zeros.
			byte[] baLongAdd = new byte[_ciCmd843RequestDataLen];
			byte[] b = CAttrVarValue.ConvertStringToByteArray(this._DeviceListExtend.DeviceList.Device[this._ListIndex].LongAddress);
			b.CopyTo(baLongAdd, 0);	// the long address + [5] dummy
			CAttrVarValue val = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.Var_request843.ToString()));
			// The completion callback leads into the scheduling-flags state.
			val.SetValue(baLongAdd, OnDeviceSchedulingFlagsUpdate);
		}

		/// <summary>
		/// This method is the source of the Cmd 146 poll for network global fast pipe status.
		/// This method only returns a list of devices that are network connected and casting a 
		/// fast pipe.
		/// Write command to to OCTST 'var_request_146'
		/// Wait for a response interrupt.
		/// </summary>
		private void GetFastPipeStatus()
		{
			_fastPipeFlags = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_fast_pipe_response147.ToString()));
			// Marking the value dirty online makes the response be read again, and the observer
			// added next reports it.
			_fastPipeFlags.DirtyOnline = true;
			_fastPipeFlags.StartObserve(_fastPipeFlags.AttrId, OnFastPipeStatusUpdate);
		}

		/// <summary>
		/// Activity state update
		/// </summary>
		private void SignalState(enDeviceStatusState state)
		{
			// Get the ID factor to the SDK
			DataBase.ValueMenuItemSetValue(
				DataBase.GetTLOAttributeId(
				DataBase.GetTLOId(enumTLO.var_operating_modes_status),
				(int)DeviceDriverAccess.Functions.eAttrVariable.Value),	// map to what the UI uses for menu text
				eOnOfflineIdx.online, state.ToString(), null);		// Map back to present matching state
		}
		#endregion Methods
	}
}
