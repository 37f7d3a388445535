/*
 * Reads each instrument's Modbus map from the device and stores it back into the instrument-item
 * XML. The instrument list is parsed from var_instrument_item_list. For each instrument,
 * RequestModBusRead sends its unique id, long tag, a page size of 20 and a start index. Each reply
 * is parsed in WaitSubDeviceEntry into that instrument's ModBusList, and IncrementIndices then
 * chooses between the next page of the same instrument and the next instrument. When no
 * instruments remain, Finished enters Final, which writes the list back to
 * var_instrument_item_list and returns to Idle.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using ZenbeFen.Wgw.Pf;
using ZenbeFen.Wgw.Pf.Serializable;
using DeviceDriverAccess;

namespace DeviceDriver
{
    class CMethodReadModBusList : CMethodBase
    {
        /// <summary>
        /// Page size written into each request as the number of entries to read.
        /// </summary>
        private const int _ciModBusEntriesPerReadMax = 20;
        private const int _ciModBusMappingRecordSize = 6;    // 6 bytes per record in stream
        private const int _ciModBusRegisterRangeStart = 0x0000;
        private const int _ciModBusRegisterRangeEnd = 0xFFFF;

        /// <summary>
        /// Index of the instrument being read; only IncrementIndices advances it.
        /// </summary>
        private int _iCurrentDeviceIndex = 0;
        /// <summary>
        /// Start index of the next map page for the current instrument; 0 marks the first page,
        /// which is when ModBusList is allocated.
        /// </summary>
        private ushort _uiCurrentMapIndex = 0;

        private InstrumentItemListExtend _InstrumentList = null;

        private enum MethodState : int
        {
            Idle = 0,
            Start,
            WaitSubDeviceEntry,
            Final
        }

        /// <summary>
        /// Each row is a state followed by its allowed targets; WaitSubDeviceEntry needs no
        /// transition to itself because reading further pages does not change the state.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges = new Enum[][] {
                        new Enum[] {MethodState.Idle, MethodState.Start, MethodState.Final},
                        new Enum[] {MethodState.Start, MethodState.WaitSubDeviceEntry, MethodState.Idle, MethodState.Final},
                        new Enum[] {MethodState.WaitSubDeviceEntry, MethodState.Final},
                        new Enum[] {MethodState.Final, MethodState.Idle},
                };
        public CMethodReadModBusList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges) { }

        protected override void Handle_Start() { RunNewState(MethodState.Start); }

        protected override bool Handle_ExecuteState()
        {
            bool bRetVal = true;
            switch (MethodState.Idle + Convert.ToInt32(State)) // "+ (int)State" to avoid "unreachable code" compiler warning
            {
                case MethodState.Idle:
                    bRetVal = false;
                    break;
                case MethodState.Start:
                    // A missing or empty instrument list ends the method at once, and Final writes
                    // back a list with no instruments.
                    if (!ReadInstrumentList())
                    {
                        Finished(true);
                        break;
                    }

                    Progress.Start("Reading modbus list. Please wait...|de|Modbus-Liste lesen. Bitte warten...|jp|Modbus リストの読み込み中です。 お待ちください・・・。");
                    Progress.RangeStart(byte.MaxValue);

                    // The state is changed before the first request because RequestModBusRead does
                    // not change it.
                    ChangeState(MethodState.WaitSubDeviceEntry);

                    // the progress is per subdevice, not per ModBus map entry.
                    Progress.RangeStart(_InstrumentList.List.InstrumentItems.Length);

                    _iCurrentDeviceIndex = 0;
                    RequestModBusRead();
                    break;

                case MethodState.WaitSubDeviceEntry:
                    if (ComSuccess)
                    {
                        Db.CurrentResponseCodeMessage = null;

                        // The entry count is read only with the first page; it sizes the array
                        // that later pages fill, or leaves ModBusList null when the count is zero.
                        if (_uiCurrentMapIndex == 0)
                        {
                            if (GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_list_entries_number, 0) > 0)
                            {
                                _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList =
                                    new ModBusType[GetValueUInt(Types.eOnOfflineIdx.online,
                                        enumTLO.var_modbus_map_list_entries_number, 0)];
                            }
                            else
                            {
                                _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList = null;
                            }
                        }

                        ModBusType[] modBusEntries = _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex]
                            .ModBusList;
                        byte[] modBusList = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_entries);

                        if (modBusEntries != null && modBusList != null)
                        {
                            int i = 0; // parsing start index
                            // Records are 6 bytes each and only whole records are parsed; j counts
                            // the records in this page and is offset by the page start to find the
                            // array slot.
                            for (int j = 0;
                                i + _ciModBusMappingRecordSize <= modBusList.Length;
                                j++)
                            {
                                int mapEntryIndex = j + _uiCurrentMapIndex;
                                // A record beyond the array size set on the first page is dropped
                                // and ends the loop.
                                if (modBusEntries.Length > mapEntryIndex)
                                {
                                    ModBusType entry = new ModBusType();
                                    entry.RegisterType = modBusList[i++];
                                    // The register number is two bytes, high byte first; for
                                    // example, 0x01 then 0x2C gives 300.
                                    entry.RegisterNumber =
                                        (UInt32)((modBusList[i++] << 0x08) + modBusList[i++]);
                                    entry.InformationCode = modBusList[i++];
                                    entry.MappingCode = modBusList[i++];
                                    entry.SwapOption = modBusList[i++];
                                    if (entry.RegisterNumber >= _ciModBusRegisterRangeStart
                                        && entry.RegisterNumber <= _ciModBusRegisterRangeEnd)
                                    {
                                        modBusEntries[mapEntryIndex] = entry;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // A failed exchange leaves this instrument without a map, and
                        // IncrementIndices then moves to the next instrument.
                        _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList = null;
                        if (ResponseCode == 14)
                        { 
                            // unsupported command
                            Db.CurrentResponseCodeMessage = null;
                        }
                    }

                    // After the last instrument, Finished(false) keeps the maps read so far and
                    // goes to Final.
                    if (!IncrementIndices())
                    {
                        Finished(false);

                        break;
                    }
                    RequestModBusRead();
                    break;

                case MethodState.Final:
                    WriteList();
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

        private void WriteList()
        {
            string instrumentList = CAttrVarValueCustomHelper.GenerateInstrumentListXmlString(_InstrumentList);
            // The list, now holding the Modbus maps, replaces the instrument-item XML that was
            // read at Start.
            SetMenuItemValue(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, instrumentList);
        }

        private bool ReadInstrumentList()
        {
            bool bRetVal = true;
            _InstrumentList = null;
            string encodedXml = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, null);
            if (encodedXml == null || encodedXml == String.Empty)
            {
                bRetVal = false;
            }
            else
            {
                XmlSerializer serializer =
                    new XmlSerializer(typeof(InstrumentItemList));
                StringReader stringReader = new StringReader(encodedXml);
                XmlTextReader readerText = new XmlTextReader(stringReader);
                readerText.XmlResolver = null;
                _InstrumentList =
                    new InstrumentItemListExtend((InstrumentItemList)serializer.Deserialize(readerText));
                readerText.Close();
                stringReader.Close();
            }
            return (bRetVal && _InstrumentList != null && _InstrumentList.List != null &&
                _InstrumentList.List.InstrumentItems != null && _InstrumentList.List.InstrumentItems.Length > 0);
        }

        private bool IncrementIndices()
        {
            // The entries-to-read variable, which every request sets to 20, is read back here to
            // decide how far the page start advances.
            int iNbListEntries =
                ((CAttrVarValueUInt1)Db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                Db.GetTLOId(enumTLO.var_modbus_map_number_of_list_entries_to_read))).GetValue();
            // An error or a count of zero ends the current instrument: progress steps, the page
            // start resets to 0, and the next instrument is chosen. Otherwise the start moves on
            // by the count; for example, if the read-back counts are 20, 20 and 5, the start goes
            // 0, 20, 40, 45, and the instrument ends only when a reply reports zero or fails.
            if (ResponseCode != 0 || !ComSuccess || iNbListEntries <= 0)
            {
                Progress.RangeStep();
                _uiCurrentMapIndex = 0x0000;
                _iCurrentDeviceIndex++;
            }
            else
            {
                _uiCurrentMapIndex += (ushort)iNbListEntries;
            }
            // Returns false once every instrument has been handled, which the caller turns into
            // Finished(false).
            return (_iCurrentDeviceIndex < _InstrumentList.List.InstrumentItems.Length);
        }

        private void RequestModBusRead()
        {
            // The unique id is 5 bytes: the expanded device type code in 2 bytes followed by the
            // device id in 3.
            byte[] uid = new byte[5];
            CAttrVarValue.ConvertIntToByteArray(
                _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ExpandedDeviceTypeCode, 2)
                .CopyTo(uid, 0);
            CAttrVarValue.ConvertIntToByteArray(
                _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].DeviceId, 3)
                .CopyTo(uid, 2);

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_unique_id, uid);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_long_tag,
                _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].LongTag);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_number_of_list_entries_to_read,
                (byte)_ciModBusEntriesPerReadMax);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_start_index, _uiCurrentMapIndex);

            // The transaction waits on var_modbus_map_entries, the variable WaitSubDeviceEntry
            // parses.
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_modbus_map_entries));
        }

        /// <summary>
        /// Makes sure the list and its item array exist so Final can serialize them; clearList
        /// replaces each ModBusList with an empty array rather than null.
        /// </summary>
        private void Finished(bool clearList)
        {
            if (_InstrumentList == null)
            {
                _InstrumentList = new InstrumentItemListExtend();
            }
            if (_InstrumentList.List.InstrumentItems == null)
            {
                _InstrumentList.List.InstrumentItems = new InstrumentItemType[0];
            }

            if (clearList)
            {
                foreach (InstrumentItemType entry in _InstrumentList.List.InstrumentItems)
                {
                    entry.ModBusList = new ModBusType[0];
                }
            }

            RunNewState(MethodState.Final);
        }

        /// <summary>
        /// If ExecuteState reports that no state was handled, the method is marked as failed and
        /// finished.
        /// </summary>
        protected void OnResetWait(object sender)
        {
            if (!ExecuteState())
            {
                MethodExecStatus = Types.eMethodExecStatus.Error;
                MethodExecutionFinished();
	        }
        }
    }
}
