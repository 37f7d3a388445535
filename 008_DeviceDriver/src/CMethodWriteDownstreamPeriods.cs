using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using ZenbeFen.Wgw.Pf.Serializable;

namespace DeviceDriver
{
    /// <summary>
    /// Writes one downstream period record per instrument list entry to the device, one transaction
    /// per step, and advances a progress bar across the entries.
    /// </summary>
    internal class CMethodWriteDownstreamPeriods : CMethodBase
    {
        private InstrumentItemListExtend _instrumentList = null;
        private int _currentListIndex = 0;
        /// <summary>
        /// Tracks whether the record just sent enables or disables its channel. The response
        /// handling relies on it to decide whether response code 9 can be ignored.
        /// </summary>
        private bool _isCurrentDownstreamEnabled = true;

        private enum MethodState
        {
            Idle,
            Start,
            WaitWriteDownstreamPeriod,
            Final
        }

        /// <summary>
        /// Each row lists the states reachable from the state at the same enum index, so the rows
        /// must stay in enum order.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {
            /* MethodState.Idle                      */  new Enum[] { MethodState.Idle, MethodState.Start, MethodState.Final },
            /* MethodState.Start                     */  new Enum[] { MethodState.Start, MethodState.WaitWriteDownstreamPeriod, MethodState.Final },
            /* MethodState.WaitWriteDownstreamPeriod */  new Enum[] { MethodState.WaitWriteDownstreamPeriod, MethodState.WaitWriteDownstreamPeriod, MethodState.Final },
            /* MethodState.Final                     */  new Enum[] { MethodState.Final, MethodState.Idle },
        };

        public CMethodWriteDownstreamPeriods(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            // start
            RunNewState(MethodState.Start);
        }

        protected override bool Handle_ExecuteState()
        {
            bool retVal = true;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    retVal = false;
                    break;

                case MethodState.Start:
                    // Build new Instrumentlist and write it 1 by 1 into the device
                    // Read the InstrumentItemList from the variable var_instrument_item_list
                    if (!ReadInstrumentList())
                    {
                        MethodExecStatus = Types.eMethodExecStatus.Aborted;
                        RunNewState(MethodState.Final);
                    }
                    else
                    {
                        // Set Map of the Process Data into Progress Bar to have a informtion, how long the method will take.
                        int RangeSize = NumberOfDownstreamPeriodsToWrite();
                        // With nothing to write, the method goes straight to Final and the
                        // progress bar is never started.
                        if (RangeSize <= 0)
                        {
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            Progress.Start("Write Discrete Device Downstream Periods into Device" +
                                "|de|Schreibe Discrete Device Downstream-Perioden in das Gerät" +
                                "|jp|デバイスへの、半導体素子のダウンストリーム期間の書き込み");

                            Progress.RangeStart(RangeSize);

                            // The state must change before the first write is queued, so the
                            // response to that write is handled in WaitWriteDownstreamPeriod.
                            ChangeState(MethodState.WaitWriteDownstreamPeriod);
                            // WriteNextDownstreamPeriod pre-increments this index before reading
                            // the list.
                            _currentListIndex = 0;
                            WriteNextDownstreamPeriod();
                        }
                    }
                    break;

                case MethodState.WaitWriteDownstreamPeriod:
                    // Response code 8 is not treated as a failure here, and the walk goes on to
                    // the next entry.
                    if (!ComSuccess && ResponseCode != 8)
                    {
                        /* If it is not a busy state that has to be handled
                         * and we try to disable the discrete channel, 
                         * we can ignore the XMTR_ERR_NO_DISCRETE_CONTROL error.
                         */

                        if (ResponseCode != 9 || _isCurrentDownstreamEnabled)
                        {
                            MethodExecStatus = Types.eMethodExecStatus.Aborted;
                            RunNewState(MethodState.Final);
                            break;
                        }
                    }
                    if (ResponseCode == 9 && !_isCurrentDownstreamEnabled)
                    {
                        // Clears the tolerated code 9 message so it is not shown to the user as an
                        // error.
                        Db.CurrentResponseCodeMessage = null;
                    }

                    if (!WriteNextDownstreamPeriod())
                    {
                        RunNewState(MethodState.Final);
                    }
                    break;

                case MethodState.Final:
                    Progress.Stop();
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;

                default:
                    retVal = false;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Get a 10 Byte long Address ID from the InstrumentItemType that can be written to the device.
        /// </summary>
        /// <param name="item">The InstrumentItem from which to read the address.</param>
        /// <returns>A 10 byte long array with the binary Address.</returns>
        public byte[] GetLongAddressAsByteArray(InstrumentItemType item)
        {
            // Four hex digits of the expanded device type code plus six of the device id give ten
            // hex characters. For example, 0x1234 and 0xABCDEF give "1234ABCDEF". The result is
            // then converted to bytes.
            string exDeviceId = item.ExpandedDeviceTypeCode.ToString("X4") + item.DeviceId.ToString("X6");

            return CAttrVarValueCustomHelper.GetByteArrayFromHexString(exDeviceId);
        }

        /// <summary>
        /// Write the next downstream period to the device.
        /// </summary>
        /// <returns>Indicator if it could write the next variable, or if the list is done.</returns>
        private bool WriteNextDownstreamPeriod()
        {
            InstrumentItemType currentItem;
            DiscreteDeviceDownstreamPeriodType downstreamPeriod;
            ArrayList listElements;

            // Pre-increment: each call starts looking at the entry after the current index. When
            // it runs past the end, the method returns false.
            while (++_currentListIndex < _instrumentList.List.InstrumentItems.Length)
            { // Search the next list element
                currentItem = _instrumentList.List.InstrumentItems[_currentListIndex];
                // Entries are only sent when they have at least one period and Channel is 0. Only
                // the first period of an entry is used.
                if (currentItem.DiscreteDeviceDownstreamPeriods != null
                    && currentItem.DiscreteDeviceDownstreamPeriods.Length > 0
                    && currentItem.Channel == 0
                    )
                { // There is a downstream period for this item.
                    downstreamPeriod = currentItem.DiscreteDeviceDownstreamPeriods[0];

                    // Write the Downstream Period in the device:
                    // Command 184 Write Discrete Device Downstream Periods
                    // The data starts with:
                    // 10 byte address, 32 byte ascii text and 0x00 terminator byte:
                    listElements = new ArrayList();
                    listElements.AddRange(GetLongAddressAsByteArray(currentItem)); // 10 byte address
                    // The long tag is passed with a fixed length of 32 and is followed by a 0x00
                    // terminator.
                    listElements.AddRange(CAttrVarValue.ConvertAsciiStringToByteArray(currentItem.LongTag, 32)); // 32 byte ascii text
                    listElements.Add((byte)0x00); // terminating 0x00

                    // BitConverter gives little-endian bytes on the usual platforms, and the bytes
                    // are reversed before being added to the frame.
                    listElements.AddRange(CAttrVarValue.RevertByteArray(BitConverter.GetBytes(downstreamPeriod.DownstreamPublishingPeriod))); // 32 bit downstream publishing period
                    // A period of 0 means the record disables the channel. In that case no
                    // variable index or count is appended, and the separate "off" request variable
                    // is used.
                    _isCurrentDownstreamEnabled = downstreamPeriod.DownstreamPublishingPeriod != 0;

                    if (_isCurrentDownstreamEnabled)
                    { // Add all Discrete Variables
                        listElements.AddRange(CAttrVarValue.RevertByteArray(BitConverter.GetBytes(downstreamPeriod.IndexOfFirstDiscreteVariable)));
                        listElements.Add(downstreamPeriod.NumberOfDiscreteVariables);

                        // Write the values all into the device with the functions:
                        AddMethodTransaction(enumTLO.var_device_cmd_184_request_data_array.ToString(), (byte[])listElements.ToArray(typeof(byte)), true);
                    }
                    else
                    { // Disable the Channel:
                        AddMethodTransaction(enumTLO.var_device_cmd_184_request_data_array_off.ToString(), (byte[])listElements.ToArray(typeof(byte)), true);
                    }

                    // Found the next element in the list.
                    break;
                }
            }

            // True only when the loop stopped with the break, meaning a write was queued. False
            // means the list has been walked to its end.
            return _currentListIndex < _instrumentList.List.InstrumentItems.Length;
        }

        /// <summary>
        /// Count the Number of Downstream periods to write
        /// </summary>
        /// <returns>Number of addresses with a downstream period variable to write.</returns>
        private int NumberOfDownstreamPeriodsToWrite()
        {
            int availableProcessValues = 0;
            // The download variant writes nothing while engineering mode, read from the offline
            // data, equals the disabled value. In that case the method only reads parameters from
            // the device file.
            if (ThisMethodIs(enumTLO.method_write_downstream_periods_download)
                && (GetValueUInt(Types.eOnOfflineIdx.Offline, enumTLO.var_engineering_mode, 0u) == Db.GetValue(enumTLO.en_engineering_mode_disabled))
                )
            { // Do not write something into the device with the special method only reading parameters from the device file.
                return 0; // Set a range of 0 into the progress bar.
            }

            // This count sets the progress range. Its filter is not the same as the one used when
            // writing, so it does not check Channel.
            foreach (InstrumentItemType item in _instrumentList.List.InstrumentItems)
            {
                if (item.DiscreteDeviceDownstreamPeriods != null
                    && item.DiscreteDeviceDownstreamPeriods.Length > 0
                    && item.DiscreteDeviceDownstreamPeriods[0] != null
                    )
                {
                    availableProcessValues++;
                }

            }

            return availableProcessValues;
        }
        
        /// <summary>
        /// Reads the instrumentlist from the String variable var_instrument_item_list to the
        /// local variable _instrumentList.
        /// </summary>
        /// <returns>True on success.</returns>
        private bool ReadInstrumentList()
        {
            bool retVal = true;
            string listData = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, null);

            // An empty or missing list fails here, and the method is aborted.
            if (listData == null || listData == string.Empty)
            {
                retVal = false;
            }
            else
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(InstrumentItemList));
                StringReader dataReader = new StringReader(listData);
                XmlTextReader xDataReader = new XmlTextReader(dataReader);
                // Setting XmlResolver to null keeps the reader from resolving external entities or
                // DTDs in the stored list text.
                xDataReader.XmlResolver = null;

                _instrumentList = new InstrumentItemListExtend(
                    (InstrumentItemList)mySerializer.Deserialize(xDataReader));

                xDataReader.Close();
                dataReader.Close();
            }

            // The read also fails if deserialization produced no items or an empty list.
            return retVal && _instrumentList != null && _instrumentList.List != null
                && _instrumentList.List.InstrumentItems != null
                && _instrumentList.List.InstrumentItems.Length > 0;
        }
    }
}
