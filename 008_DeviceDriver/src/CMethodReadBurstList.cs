/*
 * Reads the burst message list of every sub-device in the instrument list, one command 835 request
 * at a time, and publishes the results as the device list XML of var_device_burst_list.
 * Handle_Start enters Start, and each Handle_ExecuteState call then advances one step. Start
 * builds the device list and sends the first request; WaitingForBurstList stores the answer in the
 * device asked last and sends the next request; Final writes the XML, reports the method finished
 * and returns to Idle. _devices and _iDevice carry the position from one call to the next.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using ZenbeFen.Wgw.Pf.Serializable;

namespace DeviceDriver
{
    /// <summary>
    /// Reads the burst message list of each sub-device of the instrument list (command 835, by its long address) into
    /// the burst list the "Burst Lists" menu shows (var_device_burst_list), as its observer does.
    /// </summary>
    internal class CMethodReadBurstList : CMethodBase
    {
        private enum MethodState
        {
            Idle,
            Start,
            WaitingForBurstList,
            Final
        }

        /// <summary>Command 835 answers the long address, the number of burst messages, then per message its
        /// command (2 bytes) and the packets published (4 bytes).</summary>
        private const int _ciNumberOfBurstsOffset = 5;
        /// <summary>
        /// Example: an answer with 3 messages needs at least 24 bytes: reading the count byte at
        /// offset 5 leaves the index at 6, and the entries add 3 × 6.
        /// </summary>
        private const int _ciBurstEntryLength = 6;

        /// <summary>
        /// Rows pair a state with the states this method moves on to: Start to WaitingForBurstList
        /// or Final, WaitingForBurstList to itself (once per further device) or Final, and Final
        /// back to Idle.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {
            new Enum[] { MethodState.Idle, MethodState.Start, MethodState.Final },
            new Enum[] { MethodState.Start, MethodState.WaitingForBurstList, MethodState.Final },
            new Enum[] { MethodState.WaitingForBurstList, MethodState.WaitingForBurstList, MethodState.Final },
            new Enum[] { MethodState.Final, MethodState.Idle },
        };

        private DeviceListExtend _devices = null;
        /// <summary>
        /// Index into the device list of the device asked last.
        /// </summary>
        private int _iDevice = 0;

        public CMethodReadBurstList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            RunNewState(MethodState.Start);
        }

        protected override bool Handle_ExecuteState()
        {
            switch ((MethodState)State)
            {
                case MethodState.Start:
                    _devices = Devices();
                    // Entry 0 is the gateway itself, which publishes no burst list.
                    _iDevice = 0;
                    // The state moves on before the first request, so its answer is handled in
                    // WaitingForBurstList. RequestNext increments first, so entry 1 is asked
                    // first, and a list holding only the gateway goes straight to Final.
                    ChangeState(MethodState.WaitingForBurstList);
                    if (!RequestNext())
                    {
                        RunNewState(MethodState.Final);
                    }
                    break;
                case MethodState.WaitingForBurstList:
                    // _iDevice still points at the device that was asked, because RequestNext
                    // advances it only after this store.
                    _devices._DeviceList.Device[_iDevice].Item = BurstList();
                    if (!RequestNext())
                    {
                        RunNewState(MethodState.Final);
                    }
                    break;
                case MethodState.Final:
                    // Final also runs when no device was asked; the XML then holds the device list
                    // with whatever entries were filled.
                    CAttrVarValueCustomHelper.SetMenuItemValue(Db, Types.eOnOfflineIdx.Offline, enumTLO.var_device_burst_list,
                        CAttrVarValueCustomHelper.GenerateDeviceListXmlString(_devices));
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>The sub-devices of the instrument list read last (none before it is read).</summary>
        private DeviceListExtend Devices()
        {
            DeviceListExtend devices = new DeviceListExtend();
            // The instrument list is the online value read last; an empty or null string yields a
            // list with no sub-devices.
            string list = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, null);
            if (!string.IsNullOrEmpty(list))
            {
                XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(list));
                // With no resolver, the reader does not fetch external resources named in the XML.
                reader.XmlResolver = null;
                InstrumentItemList items = (InstrumentItemList)new XmlSerializer(typeof(InstrumentItemList)).Deserialize(reader);
                reader.Close();
                // A list whose InstrumentItems is null gives no devices.
                foreach (InstrumentItemType item in items.InstrumentItems ?? new InstrumentItemType[0])
                {
                    // The long address is the expanded device type as 4 hex digits followed by the
                    // device id as 6: type 0x1A2B and id 0xC0FE give "1A2B00C0FE".
                    devices.AddDevice(new Device { LongTag = item.LongTag, IOCard = item.IOCard, Channel = item.Channel,
                        LongAddress = item.ExpandedDeviceTypeCode.ToString("X4") + item.DeviceId.ToString("X6") });
                }
            }
            devices.UpdateDeviceList();
            return devices;
        }

        /// <summary>Asks the next sub-device for its burst list; false when none is left.</summary>
        private bool RequestNext()
        {
            if (++_iDevice >= _devices._DeviceList.Device.Length)
            {
                return false;
            }
            // The request carries the device's long address as bytes converted from that hex
            // string.
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_read_burst_message_list_request,
                CAttrVarValue.ConvertStringToByteArray(_devices._DeviceList.Device[_iDevice].LongAddress));
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_read_burst_message_list_response), null, false);
            return true;
        }

        /// <summary>The burst list of the answer, or the response code where there is none.</summary>
        private object BurstList()
        {
            // A failed transfer is treated as an empty answer, so count becomes -1 and the entry
            // records the response code.
            byte[] answer = ComSuccess ? GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_read_burst_message_list_response) : new byte[0];
            int index = _ciNumberOfBurstsOffset;
            int count = answer.Length > index ? CAttrVarValueCustomHelper.GetValueUInt1(answer, ref index) : -1;
            // Either no count byte could be read or the answer is too short for count entries of 6
            // bytes; both give an error entry.
            if (count < 0 || answer.Length < index + count * _ciBurstEntryLength)
            {
                return new ErrorType { Error = ResponseCode.ToString() };
            }
            BurstListType list = new BurstListType { NumBurstCmd = (uint)count, BurstCmd = new uint[count], BurstPackets = new uint[count] };
            for (int i = 0; i < count; i++)
            {
                // Per entry the command (2 bytes) is read before the packet count (4 bytes), and
                // each read moves index on.
                list.BurstCmd[i] = CAttrVarValueCustomHelper.GetValueUInt2(answer, ref index);
                list.BurstPackets[i] = CAttrVarValueCustomHelper.GetValueUInt4(answer, ref index);
            }
            return list;
        }
    }
}
