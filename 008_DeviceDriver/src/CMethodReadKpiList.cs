/*
 * Builds a per-device KPI report by running a chain of device requests from a state machine. The
 * device list comes from the instrument-item XML. A first pass sends a statistics request (cmd171)
 * for each device, a second pass sends a cached-parameters request (cmd175) for each device, and
 * then path-statistic records (cmd174) are read in pages and added to the list. Each
 * Handle_ExecuteState call parses the reply to the request queued by the previous step, stores the
 * result on the current device, and queues the next request or moves on. Every end goes through
 * Finished to Final, which writes the list as XML to var_device_kpi_list_print and returns to
 * Idle.
 */
using System;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using ZenbeFen.Wgw.Pf;
using ZenbeFen.Wgw.Pf.Serializable;
using DeviceDriverAccess;

namespace DeviceDriver
{
    class CMethodReadKpiList : CMethodBase
    {
        /// <summary>
        /// Byte size of one path-statistic record in a cmd174 reply; it is also used to count how
        /// many records a reply held.
        /// </summary>
        internal const int _ciPathListEntrySize = 22;
        private const int _DeviceIndexStart = 0x00;
        /// <summary>
        /// Minimum cmd171 reply length accepted before the reliability and latency fields are
        /// parsed.
        /// </summary>
        private const int _Cmd171ResponseLength = 0x05;
        /// <summary>
        /// Most path-statistic records asked for in one cmd174 request; larger counts are capped to
        /// this.
        /// </summary>
        private const byte _RecordsPerCommand174 = 0x04;

        /// <summary>
        /// Device list being filled; it is built in Start and read by every later state and by
        /// Final.
        /// </summary>
        private DeviceListExtend _deviceList = null;
        /// <summary>
        /// Index of the device whose request is in flight; both per-device passes use it, and it is
        /// reset between them.
        /// </summary>
        private int _currentDeviceIndex = _DeviceIndexStart;
        /// <summary>
        /// Offset of the first path record to ask for next; it is sent in each cmd174 request and
        /// advanced by the number of records each reply holds.
        /// </summary>
        private ushort _pathIndex = 0x0000;
        /// <summary>
        /// Total path-statistic records reported by the first cmd174 reply; paging stops once
        /// _pathIndex reaches it.
        /// </summary>
        private ushort _pathStatisticRecordsNumber = 0x0000;

        private enum MethodState : int
        {
            Idle = 0,
            Start,
            WaitingForDeviceStatistic,
            WaitingCachedDeviceParameters,
            WaitingCachedPathStatisticNumber,
            WaitingCachedPathStatistics,
            Final
        }
        /// <summary>
        /// Each row lists a state and then the states it may change to. Every state other than
        /// Final may go to Final, the two per-device waiting states and WaitingCachedPathStatistics
        /// may stay in themselves, and WaitingCachedPathStatisticNumber may not.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges = new Enum[][] {
		        new Enum[] {MethodState.Idle, MethodState.Start, MethodState.Final},
		        new Enum[] {MethodState.Start, MethodState.WaitingForDeviceStatistic, MethodState.Final},
		        new Enum[] {MethodState.WaitingForDeviceStatistic, MethodState.WaitingForDeviceStatistic,
                            MethodState.WaitingCachedDeviceParameters, MethodState.Final},
		        new Enum[] {MethodState.WaitingCachedDeviceParameters, MethodState.WaitingCachedDeviceParameters,
                            MethodState.WaitingCachedPathStatisticNumber, MethodState.Final},
                new Enum[] {MethodState.WaitingCachedPathStatisticNumber, MethodState.WaitingCachedPathStatistics, MethodState.Final},
                new Enum[] {MethodState.WaitingCachedPathStatistics, MethodState.WaitingCachedPathStatistics, MethodState.Final},
                new Enum[] {MethodState.Final, MethodState.Idle},
	        };

        public CMethodReadKpiList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges) { }

        protected override void Handle_Start() { RunNewState(MethodState.Start); }

        protected override bool Handle_ExecuteState()
        {
            bool bRetVal = true;
            switch (MethodState.Idle + Convert.ToInt32(State)) // "+ (int)State" to avoid "unreachable code" compiler warning
            {
                // Idle has no work to do, so false is returned, the same as for an unknown state.
                case MethodState.Idle:
                    bRetVal = false;
                    break;
                case MethodState.Start:

                    // The null and zero-length checks send a missing or empty device list straight
                    // to Finished(true), which clears every device's Item before Final.
                    _deviceList = InstrumentToDeviceList(ReadInstrumentList());
                    if (_deviceList == null || _deviceList._DeviceList.Device.Length == 0)
                    {
                        Finished(true);
                        break;
                    }

                    Progress.Start("Read Diagnosis Details from device. Please wait…|de|Lese Diagnosedetails vom Gerät. Bitte warten…|jp|デバイスからの診断の詳細の読み込み中です。お待ちください…。");
                    
                    // Progress counts one step per device during the statistics pass only; the
                    // cached-parameters and path passes do not step it.
                    Progress.RangeStart(_deviceList.DeviceList.Device.Length);
                    _currentDeviceIndex = 0;
                    // Requesting the first device also moves the state to
                    // WaitingForDeviceStatistic, so its reply is handled by the next case.
                    RequestDeviceStatisticUpdate(GetLongAddressAsByteArray(_currentDeviceIndex));
                    break;
                
                case MethodState.WaitingForDeviceStatistic:

                    bool bDeviceStatisticSuccess = false;
                    // Only a successful exchange with response code 0 is parsed; anything else
                    // stores the response code as an ErrorType on the device.
                    if (ComSuccess && ResponseCode == 0)
                    {
                        byte[] response = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.Var_response_cmd171);
                        if (response.Length >= _Cmd171ResponseLength)
                        {
                            KPIListType type = new KPIListType();
                            // The reliability float is read from byte 7 and the average latency
                            // from the bytes after it; the helper advances i past each value.
                            int i = 7;
                            type.Reliability = CAttrVarValueCustomHelper.GetValueFloat(response, ref i).ToString();
                            type.AverageComLatency = CAttrVarValueCustomHelper.GetValueUInt4(response, ref i).ToString();
                            _deviceList.DeviceList.Device[_currentDeviceIndex].Item = type;
                            bDeviceStatisticSuccess = true;
                        }
                    }

                    if (!bDeviceStatisticSuccess)
                    {
                        ErrorType errorType = new ErrorType();
                        errorType.Error = ResponseCode.ToString();
                        _deviceList.DeviceList.Device[_currentDeviceIndex].Item = errorType;
                    }

                    // After the last device, the index is reset and the cached-parameters pass
                    // starts at device 0; that request moves the state on to
                    // WaitingCachedDeviceParameters.
                    ++_currentDeviceIndex;
                    Progress.RangeStep();
                    if (_currentDeviceIndex < _deviceList._DeviceList.Device.Length)
                    {
                        RequestDeviceStatisticUpdate(GetLongAddressAsByteArray(_currentDeviceIndex));
                    }
                    else
                    {
                        _currentDeviceIndex = _DeviceIndexStart;
                        RequestGetCachedDeviceParametersUpdate(GetLongAddressAsByteArray(_currentDeviceIndex));
                    }
                    break;
                
                case MethodState.WaitingCachedDeviceParameters:

                    bool bCachedDeviceParametersSuccess = false;
                    if (ComSuccess && ResponseCode == 0)
                    {
                        byte[] response = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_response175);
                        // response[44] below needs 45 bytes.
                        if (response.Length >= 45)
                        {
                            // Only parent devices have access to cached device specifics.
                            Device device = _deviceList.DeviceList.Device[_currentDeviceIndex];
                            // Only devices whose Channel has bit 0 clear are read here. For all
                            // others the device's Item keeps the result of the statistics pass.
                            if (((device.Channel) & 0x01) == 0)
                            {
                                // NumberOfJoins is read from byte 28 onward, and the recent join
                                // date from the 8 bytes starting at byte 32.
                                int i = 28;
                                device.NumberOfJoins =
                                    CAttrVarValueCustomHelper.GetValueUInt2(
                                        response, ref i);
                                device.RecentJoinDate =
                                    CAttrVarValue.ConvertByteArrayToString(
                                        response, 32, 8);
                                device.NeighboursNumSpecified = true;
                                device.NeighboursNum =
                                    response[44];
                            }
                            // A reply of 45 bytes or more counts as success even when the Channel
                            // check skipped the device, so no ErrorType is set for that device.
                            bCachedDeviceParametersSuccess = true;
                        }
                    }

                    // On failure, the ErrorType replaces the KPIListType that the statistics pass
                    // stored for this device.
                    if (!bCachedDeviceParametersSuccess)
                    {
                        ErrorType errorType = new ErrorType();
                        errorType.Error = ResponseCode.ToString();
                        _deviceList.DeviceList.Device[_currentDeviceIndex].Item = errorType;
                    }

                    ++_currentDeviceIndex;

                    if (_currentDeviceIndex < _deviceList._DeviceList.Device.Length)
                    {
                        RequestGetCachedDeviceParametersUpdate(GetLongAddressAsByteArray(_currentDeviceIndex));
                    }
                    else
                    {
                        // The state is changed here because RequestGetCachedPathStatisticsUpdate,
                        // unlike the other request helpers, does not change it itself.
                        ChangeState(MethodState.WaitingCachedPathStatisticNumber);
                        _pathIndex = 0x0000;   // statistic record offset must start at 0 for proper number of stat records read
                        // This first cmd174 request asks for zero records at offset 0; its reply
                        // is used only for the total record count.
                        RequestGetCachedPathStatisticsUpdate(0x00);
                    }
                    break;
                
                case MethodState.WaitingCachedPathStatisticNumber:

                    if (!ComSuccess || (ResponseCode != 0 && ResponseCode != 8))
                    {   // "8" will only be returned if there are no Path Statistic records found in PCM failover.  
                        Finished(false);    // "8" is expected behavior and means use "0".
                        break;
                    }
                    byte[] retBuffer = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_path_value);
                    if (retBuffer.Length < 10)
                    {
                        Finished(false);
                        break;
                    }

                    // The total record count is a two-byte value at offset 8 of the reply.
                    int iIndex = 8;
                    _pathStatisticRecordsNumber = CAttrVarValueCustomHelper.GetValueUInt2(retBuffer, ref iIndex);
                    // A ushort is never negative, so this ends the method when the device reports
                    // zero records; Finished(false) keeps the KPI data gathered so far.
                    if( _pathStatisticRecordsNumber <= 0 )
                    {
                        Finished( false );
                        break;
                    }

                    ChangeState(MethodState.WaitingCachedPathStatistics);
                    // The first page asks for at most four records; for example, a total of 3 asks
                    // for 3, and a total of 10 asks for 4.
                    RequestGetCachedPathStatisticsUpdate((_pathStatisticRecordsNumber < _RecordsPerCommand174) ? (byte)_pathStatisticRecordsNumber : _RecordsPerCommand174);
                    
                    break;

                case MethodState.WaitingCachedPathStatistics:

                    if (!ComSuccess || (ResponseCode != 0 && ResponseCode != 8))
                    {   // "8" will only be returned if there are no Path Statistic records found in PCM failover.  
                        Finished(false);    // "8" is a normal responseCode and means use "0".
                        break;
                    }
                    byte[] pathList = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_path_value);
                    // Records start at byte 11 and are 22 bytes each; the loop takes only whole
                    // records, so trailing bytes shorter than a record are ignored.
                    for(int i = 11; pathList.Length >= (i + _ciPathListEntrySize); i += _ciPathListEntrySize)
                    {
                        PathType pathType = new PathType();

                        int j = i;
                        pathType.PathID = CAttrVarValueCustomHelper.GetValueUInt4(pathList, ref j);
                        pathType.DeviceAID = CAttrVarValueCustomHelper.GetValueUniqId(pathList, ref j);
                        pathType.DeviceBID = CAttrVarValueCustomHelper.GetValueUniqId(pathList, ref j);
                        pathType.NumberOfLinks = CAttrVarValueCustomHelper.GetValueUInt2(pathList, ref j);
                        // RSSI values are single bytes, so they are read directly and j is
                        // advanced by hand.
                        pathType.RSSIA = pathList[j++];
                        pathType.RSSIB = pathList[j++];
                        pathType.Stability = CAttrVarValueCustomHelper.GetValueFloat(pathList, ref j);
                        _deviceList.AddPath(pathType);
                    }

                    // Dividing the whole reply length by 22 gives the record count because the 11
                    // header bytes are fewer than one record; for example, a reply with 4 records
                    // is 11 + 88 = 99 bytes, and 99 / 22 = 4.
                    _pathIndex += (ushort)(pathList.Length/_ciPathListEntrySize);
                    // This is an int subtraction. If _pathIndex goes past the total, the value
                    // goes negative and the check below ends the reading.
                    int numOfRecordsLeft = _pathStatisticRecordsNumber - _pathIndex;
                    if( numOfRecordsLeft <= 0 )
                    {
                        // No records left is the normal end of paging; Finished(false) keeps the
                        // gathered data and goes to Final.
                        Finished( false );
                        break;
                    }

                    // Example with 10 records: the pages at offsets 0, 4 and 8 ask for 4, 4 and 2
                    // records. After the third reply, _pathIndex is 10 and paging ends.
                    ChangeState(MethodState.WaitingCachedPathStatistics);
                    RequestGetCachedPathStatisticsUpdate((numOfRecordsLeft < _RecordsPerCommand174) ? (byte)numOfRecordsLeft : _RecordsPerCommand174);
                    break;

                case MethodState.Final:
                    // Final is entered from Finished; UpdateList writes the list, then the method
                    // reports completion and returns to Idle.
                    UpdateList();
                    Progress.Stop();
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;

                default:
                    bRetVal = false;
                    break;
            }
            return (bRetVal);
        }

        public byte[] GetLongAddressAsByteArray(int index)
        {
            // Converts the device's LongAddress hex string into the byte array sent in the cmd171
            // and cmd175 requests.
            byte[] longAddress = CAttrVarValueCustomHelper.GetByteArrayFromHexString(_deviceList.DeviceList.Device[index].LongAddress);
            return longAddress;
        }

        private void UpdateList()
        {
            // The list is refreshed with UpdateDeviceList, then serialized and written with an
            // update to var_device_kpi_list_print.
            _deviceList.UpdateDeviceList();
            string instrumentList = CAttrVarValueCustomHelper.GenerateDeviceListXmlString(_deviceList);
            SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_kpi_list_print, instrumentList);
        }

        private void RequestDeviceStatisticUpdate(byte[] longAddress)
        {
            // The request bytes are the long address followed by the two flag bytes.
            ArrayList al = new ArrayList(longAddress);
            al.Add((byte)0x01); // Set for KPI
            al.Add((byte)0x00); // Set to reset when read = no
            SetValue(Types.eOnOfflineIdx.online, enumTLO.Var_request_cmd171, (byte[])al.ToArray(typeof(byte)));
            ChangeState(MethodState.WaitingForDeviceStatistic);
            AddMethodTransaction(enumTLO.Var_response_cmd171.ToString());   // add to method transactions
        }

        private void RequestGetCachedDeviceParametersUpdate(byte[] longAddress)
        {
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_request175, longAddress);
            ChangeState(MethodState.WaitingCachedDeviceParameters);
            AddMethodTransaction(enumTLO.var_response175.ToString()); // add to method transaction
        }

        private void RequestGetCachedPathStatisticsUpdate(byte number)
        {
            // The request is five zero bytes, then the record count capped at four, then the two
            // bytes of _pathIndex from BitConverter passed through RevertByteArray; for example,
            // count 2 at offset 8 gives 00 00 00 00 00 02 followed by the two bytes of 8.
            byte[] addr = new byte[5];
            ArrayList request = new ArrayList(addr);
            request.Add(((number > _RecordsPerCommand174) ? _RecordsPerCommand174 : number)); 
            request.AddRange(CAttrVarValue.RevertByteArray(BitConverter.GetBytes(_pathIndex)));

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_request_cmd174, (byte[])request.ToArray(typeof(byte)));
            // Each request waits on var_path_value, the variable both path states read.
            AddMethodTransaction(enumTLO.var_path_value.ToString()); // add to method transactions
        }

        private InstrumentItemList ReadInstrumentList()
        {
            InstrumentItemList instrumentList = null;
            string encodedXml = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, null);
            if (encodedXml != null && encodedXml != String.Empty)
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(InstrumentItemList));
                StringReader stringReader = new StringReader(encodedXml);
                XmlTextReader readerText = new XmlTextReader(stringReader);
                // With XmlResolver set to null, external entities and DTDs referenced by the XML
                // are not fetched while parsing.
                readerText.XmlResolver = null;
                instrumentList = (InstrumentItemList)serializer.Deserialize(readerText);
                readerText.Close();
                stringReader.Close();
            }
            if (instrumentList != null)
            {
                // A list with no items is treated the same as a missing one and returned as null.
                if (instrumentList.InstrumentItems == null || instrumentList.InstrumentItems.Length == 0)
                {
                    instrumentList = null;
                }
            }
            return instrumentList;
        }

        private DeviceListExtend InstrumentToDeviceList(InstrumentItemList instrumentList)
        {
            DeviceListExtend deviceList = new DeviceListExtend();
            if (instrumentList != null && instrumentList.InstrumentItems != null)
            {
                foreach (InstrumentItemType instrumentItem in instrumentList.InstrumentItems)
                {
                   
                    Device device = new Device();
                    device.LongTag = instrumentItem.LongTag;
                    // LongAddress is the device type code as 4 hex digits followed by the device
                    // id as 6; for example, type 0x1A2B and id 0xC3D4 give "1A2B00C3D4".
                    device.LongAddress = instrumentItem.ExpandedDeviceTypeCode.ToString("X4") + instrumentItem.DeviceId.ToString("X6");
                    device.IOCard = instrumentItem.IOCard;
                    device.Channel = instrumentItem.Channel;
                    device.DeviceName = instrumentItem.DeviceTypeName;
                    device.CommunicationStatus = instrumentItem.CommunicationStatus;
                    device.DeviceStatus = instrumentItem.DeviceStatus;
                    device.Xcoordinate = instrumentItem.Xcoordinate;
                    device.Ycoordinate = instrumentItem.Ycoordinate;
                    device.Zcoordinate = instrumentItem.Zcoordinate;
                    // LongTagHex is the long tag converted to a 32-byte ASCII array and then to a
                    // string.
                    device.LongTagHex = CAttrVarValue.ConvertByteArrayToString(CAttrVarValue.ConvertAsciiStringToByteArray(instrumentItem.LongTag, 32));
                    deviceList.AddDevice(device);
                }
            }
            deviceList.UpdateDeviceList();
            return deviceList;
        }

        /// <summary>
        /// Every end path comes through here. It makes sure _deviceList and its Device array exist
        /// so Final can serialize them, and with clearList it drops every device's Item before
        /// entering Final.
        /// </summary>
        private void Finished(bool clearList)
        {
            if (_deviceList == null)
            {
                _deviceList = new DeviceListExtend();
            }
            if (_deviceList.DeviceList.Device == null)
            {
                _deviceList.DeviceList.Device = new Device[0];
            }

            if(clearList)
            {
                foreach (Device device in _deviceList.DeviceList.Device)
                {
                    device.Item = null;
                }
            }
            RunNewState(MethodState.Final);
        }
    }
}
