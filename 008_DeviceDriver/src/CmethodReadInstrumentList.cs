/*
 * Builds the instrument list by reading sub-device entries online, one index after another, and
 * stores the list as XML. Start waits, through a one-second timer polled up to 60 times, until the
 * connection is online. IsOnline resets the index and queues the first entry read. Each successful
 * reply in WaitSubDeviceEntry adds an item and requests the next index, until response code 2 or a
 * failed transfer ends the scan. Under attribute 2 of method_read_instrument_list, a command 0
 * pass then fills revision fields for each active entry. Final serializes the list online, and
 * also offline for the upload method.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using Types;

namespace DeviceDriver
{
    /// <summary>
    /// method "ReadInstrumentList"
    /// </summary>
    internal class CmethodReadInstrumentList : CMethodBase
    {
        #region MethodState
		private enum MethodState
		{
			Idle,
			Start,
			IsOnline,
			WaitSubDeviceEntry,
            WaitSubDeviceCommand0,
			Final
		}

		/// <summary>
		/// Each row lists a state and then the states it may change to. Start may also fall back to
		/// Idle, and IsOnline either proceeds to WaitSubDeviceEntry or returns to Idle.
		/// </summary>
		private static readonly System.Enum[][] _AllowedStateChanges =
			{
                new System.Enum[] { MethodState.Idle, MethodState.Start,   MethodState.Final },
                new System.Enum[] { MethodState.Start, MethodState.IsOnline,   MethodState.Idle, MethodState.Final },
                new System.Enum[] { MethodState.IsOnline, MethodState.Idle, MethodState.WaitSubDeviceEntry },
                new System.Enum[] { MethodState.WaitSubDeviceEntry, MethodState.WaitSubDeviceCommand0,  MethodState.Final },
                new System.Enum[] { MethodState.WaitSubDeviceCommand0, MethodState.Final },
				new System.Enum[] { MethodState.Final, MethodState.Idle },
            };
        #endregion MethodState

        #region private defines
        private const string _cstrIniFileName = "whagwconfig.ini" ;
        /// <summary>
        /// The timer period is 1000 ms, and _ciConnectTimeout is the number of such ticks to wait.
        /// </summary>
        private const int _ciOneSecond = 1000;
        private const int _ciConnectTimeout = 60;
        #endregion
        #region private variables
        /// <summary>
        /// Ticks left before the connect wait gives up; OnConnectWait decrements it.
        /// </summary>
        private int _iWaitConnect = 0;
        private System.Threading.Timer _waitTimer = null;
        private IniFile.CIniFileDataBase _IniFileDataBase = null;
        /// <summary>
        /// This index is shared by the entry scan and the later command 0 pass.
        /// </summary>
        private int m_CurrentSubDeviceIndex = 0;
        private ZenbeFen.Wgw.Pf.Serializable.InstrumentItemListExtend _InstrumentList = null;
        #endregion private declarations


        public CmethodReadInstrumentList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            this.RunNewState(MethodState.Start);
        }
        protected override bool Handle_ExecuteState()
        {
            bool methodFinished = true;
            switch ((MethodState)this.State)
            {
                case MethodState.Idle:
                    {
                        methodFinished = false;
                        break;
                    }
                case MethodState.Start:
                    {
                        if (this.Db.ConnectionStatus == SDKTYPELIBLib.enumSDKConnectionState.enumSDKConnectionState_DISCONNECTED)
                        {
                            this.Progress.Stop();
                            this.MethodExecutionFinished();
                            this.ChangeState(MethodState.Idle);
                        }
                        else
                        {
                            this.Progress.Start("Reading live list. Please wait...|de|Lese die Live List. Bitte warten …|jp|ライブリストの読み込み中です。 お待ちください…。");
                            this.Progress.RangeStart(255);
                            this.Progress.RangeStep();
                            
			                if(_IniFileDataBase == null)
			                {
			                    // The ini file is opened once, from the DD data path, and kept for
			                    // later runs of this method.
			                    _IniFileDataBase = new IniFile.CIniFileDataBase(Db.SDKManager.DDInformation.DataPath + System.IO.Path.DirectorySeparatorChar + _cstrIniFileName);
			                }
			                
                            if (this.Db.ConnectionStatus == SDKTYPELIBLib.enumSDKConnectionState.enumSDKConnectionState_ONLINE)
                            {
                                this.RunNewState(MethodState.IsOnline);
                            }
                            else
                            {
                                // Wait for a certain amount of time to connect
                                ChangeState(MethodState.IsOnline);

                                // The state is only changed here, not run. OnConnectWait later
                                // calls ExecuteState, which then runs IsOnline.
                                _iWaitConnect = _ciConnectTimeout;
                                _waitTimer = new System.Threading.Timer(new System.Threading.TimerCallback(OnConnectWait), null, _ciOneSecond, _ciOneSecond);
                            }
                        }
                        break;
                    }
                case MethodState.IsOnline:
                    {
                        // IsOnline is reached either directly or after the wait. If the connection
                        // is still not online, the method ends without writing a list.
                        if (this.Db.ConnectionStatus != SDKTYPELIBLib.enumSDKConnectionState.enumSDKConnectionState_ONLINE)
                        {
                            this.Progress.Stop();
                            this.MethodExecutionFinished();
                            this.ChangeState(MethodState.Idle);
                        }
                        else
                        {
                            this.Progress.RangeStart(255);

                            m_CurrentSubDeviceIndex = 0;
                            // Index 0 is written before the first transaction is queued, so the
                            // first reply belongs to sub-device 0.
                            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_index, m_CurrentSubDeviceIndex);

                            _InstrumentList = new ZenbeFen.Wgw.Pf.Serializable.InstrumentItemListExtend();

                            ChangeState(MethodState.WaitSubDeviceEntry);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_modbus_base_address), null, false);
                        }

                        break;
                    }

                case MethodState.WaitSubDeviceEntry:
                    {
                        // Response code 2 or a failed transfer ends the scan. The index that
                        // failed is not added to the list.
                        if (ResponseCode == 2 || ComSuccess == false)
                        {
                            // Only attribute 2 of method_read_instrument_list runs the command 0
                            // pass; any other attribute id goes straight to Final.
                            if (AttrId != this.Db.GetTLOAttributeId(this.Db.GetTLOId(enumTLO.method_read_instrument_list), 2))
                            {
                                RunNewState(MethodState.Final);
                            }
                            else
                            {
                                _InstrumentList.UpdateDeviceList();
                                // GetNextActiveWirelessDevice starts past index 0, so a list of
                                // one item or fewer has no candidate.
                                if (_InstrumentList.List.InstrumentItems.Length <= 1)
                                {
                                    RunNewState(MethodState.Final);
                                }
                                else
                                {
                                    // Resetting to 0 lets the pre-increment make index 1 the first
                                    // candidate.
                                    m_CurrentSubDeviceIndex = 0;
                            
                                    ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType nextInstrument = GetNextActiveWirelessDevice(ref m_CurrentSubDeviceIndex, _InstrumentList.List.InstrumentItems);
                                
                                    if(nextInstrument == null)
                                    {
                                        RunNewState(MethodState.Final);
                                    }
                                    else
                                    {
                                        ChangeState(MethodState.WaitSubDeviceCommand0);
                                        SetActiveWirelessDevice(nextInstrument);
                                        AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_cmd_0_hart_4_response_data), null, false);
                                    }
                                }
                                
                            }
                        }
                        else
                        {
                            // CreateInstrumentItem uses the current index as the item's Index, so
                            // it runs before the increment.
                            _InstrumentList.AddDevice(CreateInstrumentItem());

                            m_CurrentSubDeviceIndex++;
                            this.Progress.RangeStep();
                            
                            // The next index is written before the transaction is queued, in the
                            // same order as in IsOnline.
                            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_index, m_CurrentSubDeviceIndex);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_modbus_base_address), null, false);
                        }
                        break;
                    }

                case MethodState.WaitSubDeviceCommand0:
                    {
                        // Only a successful reply with response code 0 updates the entry.
                        // Otherwise the item stays as created and the pass moves on.
                        if (ResponseCode == 0 && ComSuccess)
                        {
                            byte[] responseData = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_cmd_0_hart_4_response_data);
                            // The fields are read only when the first reply byte is 0.
                            if (responseData[0] == 0)
                            {
                                ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType instrumentItem = _InstrumentList.List.InstrumentItems[m_CurrentSubDeviceIndex];
                                
                                instrumentItem.DeviceRevisionLevel = responseData[7];
                                instrumentItem.SoftwareRevisionLevel = responseData[8];
                                // Byte 9 holds two values: its upper five bits become
                                // HardwareRevisionLevel and its lower three bits become
                                // PhysicalSignalingCode. For example, 0x2A (00101010) gives 5 and
                                // 2.
                                instrumentItem.HardwareRevisionLevel = (byte)(responseData[9] >> 3);
                                instrumentItem.PhysicalSignalingCode = (byte)(responseData[9] & 0x7);

                                // The list is rewrapped around the same List and refreshed; the
                                // next entry is then looked up in this wrapper's item array.
                                _InstrumentList = new ZenbeFen.Wgw.Pf.Serializable.InstrumentItemListExtend(_InstrumentList.List);
                                _InstrumentList.UpdateDeviceList();
                                
				
                            }
                        }

                        // The walk continues whatever the outcome of the current reply.
                        ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType nextInstrument = GetNextActiveWirelessDevice(ref m_CurrentSubDeviceIndex, _InstrumentList.List.InstrumentItems);
                        if(nextInstrument == null)
                        {
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            SetActiveWirelessDevice(nextInstrument);
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_sub_device_cmd_0_hart_4_response_data), null, false);
                        }
                        break;
                    }

                case MethodState.Final:
                    {
                        WriteList();
                        this.Progress.Stop();
                        this.MethodExecutionFinished();
                        this.ChangeState(MethodState.Idle);
                        break;
                    }
                default:
                    {
                        methodFinished = false;
                        break;
                    }
            }
            return methodFinished;
        }

        /// <summary>
        /// Advances deviceIndex past the current position to the first item with an even Channel
        /// and a CommunicationStatus of 0. For example, from index 0 with (Channel, status) pairs
        /// [(0,0), (1,0), (0,4), (0,0)], items 1 and 2 are skipped and item 3 is returned with
        /// deviceIndex 3. If nothing matches, it returns null with deviceIndex equal to the length.
        /// </summary>
        private ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType GetNextActiveWirelessDevice(ref int deviceIndex, ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType[] instruments)
        {
            ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType instrument = null;

            // first shift then compare
            while (++deviceIndex < instruments.Length)
            {
                ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType item = instruments[deviceIndex];
                if ( ((item.Channel & 1) == 0)  &&  item.CommunicationStatus == 0)
                {
                    instrument = item;
                    break;
                }
            }

            return instrument;
        }

        /// <summary>
        /// Writes the routing and header values for the chosen entry before the command 0
        /// transaction is queued. The preamble count, delimiter, command and byte count are fixed
        /// values.
        /// </summary>
        private void SetActiveWirelessDevice(ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType instrument)
        {
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_iocard, (byte)instrument.IOCard);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_channel, (byte)instrument.Channel);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_preamble_count, (byte)5);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_delimiter, (byte)130);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_expanded_device_type_code, (ushort)instrument.ExpandedDeviceTypeCode);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_id, instrument.DeviceId);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_command, (byte)0);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_byte_count, (byte)0);
        }

		/// <summary>
		/// Builds an item from the online sub-device values read for the current index. Names are
		/// filled in from the ini data when it is present.
		/// </summary>
		private ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType CreateInstrumentItem()
		{
            ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType item = new ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType();
			
            item.Index = m_CurrentSubDeviceIndex;
       
            item.IOCard =					(int) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_iocard,						0);
            item.Channel =					(int) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_channel,					0);
            item.ManufacturerId =			(int) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_manufacturer,				0);
            item.ExpandedDeviceTypeCode =	(int) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_devicetype,					0);
            item.DeviceId =					(int) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_deviceid,					0);
            item.UniversalCommandRevisionLevel = (int) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_commandrevision,		0);
            item.LongTag =					this.GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_longtag,							string.Empty);
            item.StartingModbusRegister =	(int) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_modbus_base_address,			0);
            item.DeviceStatus =				(byte) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_device_status,				0);
            item.ExtendedDeviceStatus =		(byte) this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_sub_device_extended_device_status,		0);
            
			if (_IniFileDataBase != null)
			{
				IniFile.CIniFileDeviceType ds = null;
				string strName=_IniFileDataBase.Name((uint)item.ManufacturerId);
				// ManufacturerName is set only when the ini lookup returns a non-empty name.
				// DeviceTypeName is set only for a nonzero manufacturer whose device data is
				// found.
				if (strName != "")
                    item.ManufacturerName = strName;
				if (item.ManufacturerId != 0)
				{
					ds=_IniFileDataBase.DeviceData((uint)item.ManufacturerId, (uint)item.ExpandedDeviceTypeCode);
					if (ds != null)
						item.DeviceTypeName = ds.Description;
				}
			}
			
			// Except when IOCard is 251, Channel is split into two parts: bits 1 to 6 become
			// CommunicationStatus and bit 0 remains as Channel. For example, Channel 5 gives a
			// status of 4 and a Channel of 1. For IOCard 251 both fields are left as read.
			if (item.IOCard != 251)
            {
                item.CommunicationStatus = (uint) (item.Channel & 126);
                item.Channel &=	1;

             
            }
            return item;
		}

        /// <summary>
        /// Refreshes the list, then serializes its inner List, not the wrapper, through an
        /// XmlTextWriter into a string, and stores it as the online list value.
        /// </summary>
        private void WriteList()
        {
            _InstrumentList.UpdateDeviceList();

            XmlSerializer x = new XmlSerializer(typeof(ZenbeFen.Wgw.Pf.Serializable.InstrumentItemList));
            System.IO.StringWriter sr = new System.IO.StringWriter();
            XmlWriter xr = new XmlTextWriter(sr);
            x.Serialize(xr, _InstrumentList.List);
            string stringFormattedList = sr.ToString();
            
           
            SetMenuItemValue(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, stringFormattedList);
            
         
            // Only attribute 2 of method_read_instrument_list_upload also writes the list offline.
            if (AttrId == this.Db.GetTLOAttributeId(this.Db.GetTLOId(enumTLO.method_read_instrument_list_upload), 2))
            {
                SetMenuItemValue(Types.eOnOfflineIdx.Offline, enumTLO.var_instrument_item_list, stringFormattedList);
            }
        }

        /// <summary>
        /// Called every second a device connect
        /// </summary>
        /// <param name="sender"></param>
        protected void OnConnectWait(Object sender)
        {
            // count one second decrement of time
            // Break out of wait loop if 60 seconds timeout or we are now connected
            if ((--_iWaitConnect == 0) || (this.Db.ConnectionStatus == SDKTYPELIBLib.enumSDKConnectionState.enumSDKConnectionState_ONLINE))
            {
                // OnConnectWait runs on a thread-pool timer thread and ends the wait when the
                // counter reaches 0 or the connection is online. Starting from 60, the counter
                // reaches 0 on the 60th tick. The timer is stopped and disposed before
                // ExecuteState runs IsOnline. Any other tick with time left only steps progress.
                _waitTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                _waitTimer.Dispose();
                this.ExecuteState();
            }
            else if (_iWaitConnect > 0)
            {
                this.Progress.RangeStep();
            }
        }    
    }
}
