/*
 * Walks the instrument list held as XML in var_instrument_item_list and, for each later entry
 * whose Channel is 0, sends a command 183 request and stores the downstream period from the reply.
 * Start deserializes the list, starts progress and selects the first matching entry. Each
 * WaitingForNextListItem pass stores the reply for the current entry, steps progress and requests
 * the next entry. Final serializes the list and writes it back with SetValueWithUpdate.
 * StoreDownstreamPeriod, FindNextWirelessDevice and RequestCurrentListItem share
 * _currentListIndex, so the order of their calls decides which entry a reply belongs to.
 */
using ZenbeFen.Wgw.Pf.Serializable;
using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

namespace DeviceDriver
{
    internal class CMethodReadDownstreamPeriods : CMethodBase
    {
        private enum MethodState
        {
            Idle,
            Start,
            WaitingForNextListItem,
            Final
        }

        /// <summary>
        /// FindNextWirelessDevice increments the index before testing it, so with a start of 0 the
        /// first entry examined is index 1. Entry 0 is never requested.
        /// </summary>
        private const int StartWhiteListIndex = 0;
        /// <summary>
        /// 43 is 38 + 1 + 4, the bytes that precede and include the message number and publishing
        /// period read from offset 38.
        /// </summary>
        private const int _MinimumResponseLengthForCommand183 = 43;
        private const int _MessageNumberOffset = 38;

        /// <summary>
        /// WaitingForNextListItem may change to itself; the per-entry loop stays in that state
        /// until Final.
        /// </summary>
        private static readonly System.Enum[][] _AllowedStateChanges =
			{
                    new System.Enum[] { MethodState.Idle, MethodState.Start,   MethodState.Final },
                    new System.Enum[] { MethodState.Start, MethodState.WaitingForNextListItem,   MethodState.Final },
                    new System.Enum[] { MethodState.WaitingForNextListItem, MethodState.WaitingForNextListItem,  MethodState.Final },
				    new System.Enum[] { MethodState.Final, MethodState.Idle },
            };

        InstrumentItemListExtend _InstrumentList = null;

        int _currentListIndex = StartWhiteListIndex;

        public CMethodReadDownstreamPeriods(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            RunNewState(MethodState.Start);
        }

        protected override bool Handle_ExecuteState()
        {
            bool stateChanged = true;
            switch ((MethodState)this.State)
            {
                case MethodState.Idle:
                    {
                        stateChanged = false;
                        break;
                    }

                case MethodState.Start:
                    {
                        // A missing or empty string, or a list with no items, goes through
                        // Finished(true). That clears every entry's periods and still writes the
                        // list back in Final.
                        if (!ReadInstrumentList())
                        {
                            Finished(true);
                        }
                        else
                        {
                            this.Progress.Start("Read Discrete Device Downstream Periods from Device|de|Lese Discrete Device Downstream-Perioden aus dem Gerät|jp|デバイスからの、半導体素子のダウンストリーム期間の読み込み");
                            this.Progress.RangeStart(_InstrumentList.List.InstrumentItems.Length);
                            // The index is reset here, so a repeated run starts from the same
                            // position.
                            _currentListIndex = StartWhiteListIndex;

                            if (FindNextWirelessDevice())
                            {
                                ChangeState(MethodState.WaitingForNextListItem);
                                RequestCurrentListItem();
                            }
                            else
                            {
                                RunNewState(MethodState.Final);
                            }
                        }
                        break;
                    }

                case MethodState.WaitingForNextListItem:
                    {
                        // The reply is stored before FindNextWirelessDevice moves the index. In
                        // the other order it would be attached to the next entry.
                        StoreDownstreamPeriod();
                        this.Progress.RangeStep();

                        if (FindNextWirelessDevice())
                        {
                            RequestCurrentListItem();
                        }
                        else
                        {
                            RunNewState(MethodState.Final);
                        }

                        break;
                    }

                case MethodState.Final:
                    {
                        UpdateList();
                        this.Progress.Stop();
                        this.MethodExecutionFinished();
                        this.ChangeState(MethodState.Idle);
                        break;
                    }

                default:
                    {
                        stateChanged = false;
                        break;
                    }
            }
            return stateChanged;
        }

        /// <summary>
        /// Builds at most one period from the command 183 reply and assigns it to the current
        /// entry. A failed transfer or a reply shorter than 43 bytes assigns null.
        /// </summary>
        private void StoreDownstreamPeriod()
        {
            DiscreteDeviceDownstreamPeriodType[] periods = null;

            if (ComSuccess)
            {
                byte[] responseData = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_183_response_data_array);
                if (responseData.Length >= _MinimumResponseLengthForCommand183)
                {
                    DiscreteDeviceDownstreamPeriodType period = new DiscreteDeviceDownstreamPeriodType();

                    periods = new DiscreteDeviceDownstreamPeriodType[] { period};

                    // offset starts at the message number and is passed by ref to each helper in
                    // turn.
                    int offset = _MessageNumberOffset;
                    period.DownstreamMessageNumber = CAttrVarValueCustomHelper.GetValueUInt1(responseData, ref offset);
                    period.DownstreamPublishingPeriod = CAttrVarValueCustomHelper.GetValueUInt4(responseData, ref offset);

                    // A zero publishing period skips the remaining reads and sets the index and
                    // count to 0.
                    if (period.DownstreamPublishingPeriod == 0)
                    {
                        period.IndexOfFirstDiscreteVariable = 0;
                        period.NumberOfDiscreteVariables = 0;
                    }
                    else
                    {
                        period.IndexOfFirstDiscreteVariable = CAttrVarValueCustomHelper.GetValueUInt2(responseData, ref offset);
                        period.NumberOfDiscreteVariables = CAttrVarValueCustomHelper.GetValueUInt1(responseData, ref offset);
                    }
                }
            }
            else if (ResponseCode == 9)
            {
                // Response code 9 also clears CurrentResponseCodeMessage; the entry still receives
                // null periods.
                Db.CurrentResponseCodeMessage = null;
            }

            // This assignment runs on every path, so it replaces any periods the entry held
            // before.
            _InstrumentList.List.InstrumentItems[_currentListIndex].DiscreteDeviceDownstreamPeriods = periods;
        }

        private void UpdateList()
        {
            string listAsString = CAttrVarValueCustomHelper.GenerateInstrumentListXmlString(_InstrumentList);
            SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, listAsString);
        }

        /// <summary>
        /// Joins ExpandedDeviceTypeCode as at least 4 hex digits with DeviceId as at least 6, then
        /// converts the string. For example, 0x1A2B and 0x0C0D0E give "1A2B0C0D0E". X4 and X6 only
        /// pad, so wider values yield longer strings.
        /// </summary>
        public byte[] GetLongAddressAsByteArray(int index)
        {
            string hexStringLongAddress = _InstrumentList.List.InstrumentItems[index].ExpandedDeviceTypeCode.ToString("X4")
                                        + _InstrumentList.List.InstrumentItems[index].DeviceId.ToString("X6");

            return CAttrVarValueCustomHelper.GetByteArrayFromHexString(hexStringLongAddress);
        }

        /// <summary>
        /// Moves _currentListIndex to the next entry with Channel 0 and clears periods on each
        /// entry passed over. For example, with Channels [5, 1, 0] and the index at 0, entry 1 is
        /// cleared, the search stops at 2, and the method returns true. Reaching the item count
        /// returns false.
        /// </summary>
        bool FindNextWirelessDevice()
        {
            while (++_currentListIndex < _InstrumentList.List.InstrumentItems.Length)
            {
                InstrumentItemType item = _InstrumentList.List.InstrumentItems[_currentListIndex];
                if (item.Channel == 0)
                {
                    break;
                }
                else
                {
                    item.DiscreteDeviceDownstreamPeriods = null;
                }
            }
            return _currentListIndex < _InstrumentList.List.InstrumentItems.Length;
        }

        /// <summary>
        /// The request is the long address, then LongTag converted to 32 ASCII bytes, then one zero
        /// byte. It is written to the request variable before the response transaction is queued.
        /// </summary>
        void RequestCurrentListItem()
        {
            InstrumentItemType item = _InstrumentList.List.InstrumentItems[_currentListIndex];

            ArrayList requestData = new ArrayList();
            requestData.AddRange(GetLongAddressAsByteArray(_currentListIndex));
            requestData.AddRange(CAttrVarValue.ConvertAsciiStringToByteArray(item.LongTag, 32));
            requestData.Add((byte)0);

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_183_request_data_array,  (byte[])requestData.ToArray(typeof(byte)));

            AddMethodTransaction(enumTLO.var_device_cmd_183_response_data_array.ToString(), null, false);
        }

        /// <summary>
        /// Returns true only when the string deserializes into a list with at least one item. A
        /// null or empty string returns false and leaves _InstrumentList null.
        /// </summary>
        private bool ReadInstrumentList()
        {
            bool retVal = true;
            _InstrumentList = null;
            string listString = this.GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, null);
            if (listString == null || listString == string.Empty)
            {
                retVal = false;
            }
            else
            {
                XmlSerializer x = new XmlSerializer(typeof(InstrumentItemList));
                System.IO.StringReader sr = new System.IO.StringReader(listString);
                XmlTextReader xr = new XmlTextReader(sr);
                // Prohibit makes the reader throw on any DTD in the stored list string.
                xr.DtdProcessing = DtdProcessing.Prohibit;
                _InstrumentList = new InstrumentItemListExtend((InstrumentItemList)x.Deserialize(xr));
                xr.Close();
                sr.Close();
            }

            return retVal && _InstrumentList != null && 
                            _InstrumentList.List != null &&
                            _InstrumentList.List.InstrumentItems != null &&
                            _InstrumentList.List.InstrumentItems.Length > 0;
        }

        /// <summary>
        /// Ensures that a list and an item array exist so that Final can serialize them. When
        /// clearList is set, it nulls every entry's periods before running Final.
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
                foreach (InstrumentItemType item in _InstrumentList.List.InstrumentItems)
                {
                    item.DiscreteDeviceDownstreamPeriods = null;
                }
            }

            RunNewState(MethodState.Final);
        }
    }
}
