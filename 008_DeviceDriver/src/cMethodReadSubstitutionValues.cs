#region Using directives

using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using ZenbeFen.Wgw.Pf.Serializable;

#endregion

namespace DeviceDriver
{
    /// <summary>
    /// This class executes the DKC-method to read the substitution values.
    /// </summary>
    internal class CMethodReadSubstitutionValues : CMethodBase
    {
        #region internal enums

        /// <summary>
        /// Internal states of the method.
        /// </summary>
        private enum MethodState
        {
            /// <summary>
            /// Idle is both the entry and the exit state; Final always returns here so the method
            /// can be started again.
            /// </summary>
            Idle,
            Start,
            /// <summary>
            /// Phase one walks the devices with command 191; phase two walks them again with
            /// command 189 and only then goes to Final.
            /// </summary>
            WaitingForSubstitutionValues,
            WaitingForStaleThreshold,
            Final
        }

        #endregion

        #region private members

        /// <summary>
        /// start device index in the live list
        /// </summary>
        private const int _ciDeviceIndexStart = 1;

        /// <summary>
        /// Command 189 response length in bytes
        /// </summary>
        private const int _ciCmd189ResponseLength = 41;
        /// <summary>
        /// Command 191 response length in bytes
        /// </summary>
        private const int _ciCmd191ResponseLength = 62;

        /// <summary>
        /// Allowed states-chnages of this method.
        /// </summary>
        private static readonly System.Enum[][] _AllowedStateChanges =
            new System.Enum[][]
			{
				new System.Enum[]{MethodState.Idle, MethodState.Start, MethodState.Final},
                new System.Enum[]{MethodState.Start, MethodState.WaitingForSubstitutionValues, MethodState.Final},
				new System.Enum[]{MethodState.WaitingForSubstitutionValues, MethodState.WaitingForSubstitutionValues, MethodState.WaitingForStaleThreshold, MethodState.Final},
				new System.Enum[]{MethodState.WaitingForStaleThreshold, MethodState.WaitingForStaleThreshold, MethodState.Final},
				new System.Enum[]{MethodState.Final, MethodState.Idle}
			};

        /// <summary>
        /// list of the instument items, which we use when we read the live list or the white list
        /// this typed instrument list can be serialized to a live list as xml string
        /// </summary>
        private InstrumentItemListExtend _InstrumentList = null;

        /// <summary>
        /// index of the device, which is currently processed
        /// </summary>
        private int _CurrentDeviceIndex = 0;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the states of the method.
        /// </summary>
        public CMethodReadSubstitutionValues(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            :
            base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        #endregion

        #region Handle_...

        /// <summary>
        /// Reset all members and run state "start".
        /// </summary>
        protected override void Handle_Start()
        {
            RunNewState(MethodState.Start);
        }

        /// <summary>
        /// Executes the states and serves the com results.
        /// Finishes the method, if an error occurrs.
        /// </summary>
        /// <returns>too execute next method</returns>
        protected override bool Handle_ExecuteState()
        {
            bool DoExecuteState = true;

            switch ((MethodState)this.State)
            {
                case MethodState.Idle:
                    DoExecuteState = false; //finished
                    break;

                case MethodState.Start:
                    // Index 0 is skipped in both passes, so a list holding a single item has
                    // nothing to query and finishes at once, clearing the substitution values.
                    if (!ReadInstrumentList() || _InstrumentList.List.InstrumentItems.Length <= _ciDeviceIndexStart)
                        Finished(true); //nothing to read
                    else
                    {
                        Progress.Start("Reading substitution value list. Please wait...|de|Lese Ersatzwerteliste. Bitte warten…|jp|代替値リストの読み込み中です。お待ちください…。");
                        // The range counts every item, including index 0, but only the command 191
                        // pass steps it, so the bar ends one step short of full.
                        Progress.RangeStart(_InstrumentList.List.InstrumentItems.Length);

                        // only for readable devices: send request CMD191
                        _CurrentDeviceIndex = _ciDeviceIndexStart;
                        RequestSubstitutionValuesUpdate(GetLongAddressAsByteArray(_CurrentDeviceIndex), GetLongTagAsByteArray(_CurrentDeviceIndex));
                    }
                    break;
                case MethodState.WaitingForSubstitutionValues:
                    // A fresh, empty value set is stored even when the command fails or the
                    // response is short, so a device that did not answer loses any values it had
                    // before.
                    DeviceSubstitutionValuesType substitutionValues = new DeviceSubstitutionValuesType();
                    if (ComSuccess)		//command successfully executed
                    {
                        byte[] data = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_191_response_data_array);
                        // A response shorter than the required length is treated like a failure:
                        // the device keeps the empty value set rather than a partly filled one.
                        if (data.Length >= _ciCmd191ResponseLength)
                        {
                            // The five values start at byte 37 and each takes 5 bytes (one code
                            // byte and a 4-byte float), so they end at 37 + 5 * 5 = 62, the
                            // required response length.
                            int offset = 37;
                            substitutionValues.PV = CreateSubstitutionValue(data, ref offset);
                            substitutionValues.SV = CreateSubstitutionValue(data, ref offset);
                            substitutionValues.TV = CreateSubstitutionValue(data, ref offset);
                            substitutionValues.QV = CreateSubstitutionValue(data, ref offset);
                            substitutionValues.LoopCurrent = CreateSubstitutionValue(data, ref offset);
                        }
                    }
                    // This stores the object that the command 189 pass later fills in, so the
                    // stale thresholds land in the same SubstitutionValues instance.
                    _InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues = substitutionValues; //write SubstitutionValues for earch supported device
                    _CurrentDeviceIndex++;
                    Progress.RangeStep();

                    if (_CurrentDeviceIndex < _InstrumentList.List.InstrumentItems.Length)
                        RequestSubstitutionValuesUpdate(GetLongAddressAsByteArray(_CurrentDeviceIndex), GetLongTagAsByteArray(_CurrentDeviceIndex));
                    else
                    {
                        // The list is published once between the two passes, so readers see the
                        // substitution values before the stale thresholds arrive; Final publishes
                        // it again.
                        UpdateList();

                        // The index is reset to the same start as the first pass, so both passes
                        // cover exactly the same devices.
                        _CurrentDeviceIndex = _ciDeviceIndexStart; // exclude adapter from CMD 189 communication
                        // The state changes before the request is queued;
                        // RequestStaleThresholdsUpdate sets the same state again, which the
                        // transition table allows.
                        ChangeState(MethodState.WaitingForStaleThreshold);
                        RequestStaleThresholdsUpdate(GetLongAddressAsByteArray(_CurrentDeviceIndex), GetLongTagAsByteArray(_CurrentDeviceIndex));
                    }
                    break;

                case MethodState.WaitingForStaleThreshold:
                    if (ComSuccess)		//command successfully executed
                    {
                        byte[] StaleThresholdData = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_189_response_data_array);
                        if (StaleThresholdData.Length >= _ciCmd189ResponseLength)
                        {
                            // The thresholds are written into the object stored in the first pass.
                            // If that pass already cleared this device, this is an empty value
                            // set, never null.
                            DeviceSubstitutionValuesType SubstitutionValues = _InstrumentList.List.InstrumentItems[_CurrentDeviceIndex].SubstitutionValues;

                            // The two 2-byte thresholds are read from bytes 37 to 40, so the
                            // response needs 37 + 2 + 2 = 41 bytes.
                            int offset = 37;
                            SubstitutionValues.WarningStaleThreshold = CAttrVarValueCustomHelper.GetValueUInt2(StaleThresholdData, ref offset);
                            // The Specified flags are set only on a full response, so a device
                            // without a valid command 189 answer serializes with no thresholds.
                            SubstitutionValues.WarningStaleThresholdSpecified = true;
                            SubstitutionValues.ErrorStaleThreshold = CAttrVarValueCustomHelper.GetValueUInt2(StaleThresholdData, ref offset);
                            SubstitutionValues.ErrorStaleThresholdSpecified = true;
                        }
                    }

                    _CurrentDeviceIndex++;

                    if (_CurrentDeviceIndex < _InstrumentList.List.InstrumentItems.Length)
                        RequestStaleThresholdsUpdate(GetLongAddressAsByteArray(_CurrentDeviceIndex), GetLongTagAsByteArray(_CurrentDeviceIndex));    //send "next" command
                    else
                        Finished(false);
                    break;

                case MethodState.Final:
                    // This runs on every path to Final, including an early Finished(true), so the
                    // stored list is always rewritten.
                    UpdateList();
                    Progress.Stop();
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;

                default:
                    DoExecuteState = false;
                    break;
            }

            return DoExecuteState;
        }

        /// <summary>
        /// The unique id of the device "ExpandedDeviceTypeCode and DeviceId" as byte array.
        /// The unique id is used to to set the address for the targeted device in the commands CMD_189, CMD_191 and CMD_814.
        /// </summary>
        public byte[] GetLongAddressAsByteArray(int index)
        {
            // The expanded device type code becomes 4 hex digits and the device id 6, giving 10
            // hex digits, that is 5 bytes. For example, 0x1A2B and 0x00C0DE give "1A2B00C0DE".
            string expDevTypeCode = _InstrumentList.List.InstrumentItems[index].ExpandedDeviceTypeCode.ToString("X4");
            string deviceId = _InstrumentList.List.InstrumentItems[index].DeviceId.ToString("X6");
            string longAddress = expDevTypeCode + deviceId;

            return CAttrVarValueCustomHelper.GetByteArrayFromHexString(longAddress);
        }

        /// <summary>
        /// current device long tag as byte array
        /// </summary>
        /// <returns>the byte array</returns>
        public byte[] GetLongTagAsByteArray(int index)
        {
            // The long tag is converted to a fixed 32 bytes, so each request is 5 address bytes
            // followed by 32 tag bytes, 37 bytes in all.
            return CAttrVarValue.ConvertAsciiStringToByteArray(_InstrumentList.List.InstrumentItems[index].LongTag, 32);
        }

        /// <summary>
        /// Creates a new substitution value from a given serial data array
        /// </summary>
        /// <param name="data">array containing submission value data</param>
        /// <param name="offset">current offset in the array</param>
        /// <returns>the new substitution value</returns>
        private SubstitutionValueType CreateSubstitutionValue(byte[] data, ref int offset)
        {
            SubstitutionValueType substitutionValueType = new SubstitutionValueType();
            substitutionValueType.SubstitutionValueCode = (SubstitutionValueCode)CAttrVarValueCustomHelper.GetValueUInt1(data, ref offset);
            // Any code above UserDefinedValue is mapped to FixedValue, so the enum never holds an
            // undefined value.
            if (substitutionValueType.SubstitutionValueCode > SubstitutionValueCode.UserDefined)
                substitutionValueType.SubstitutionValueCode = SubstitutionValueCode.FixedValue;
            // The float is always read, even when the code is changed, so the offset moves 5 bytes
            // per value and the next value stays aligned.
            float floatValue = CAttrVarValueCustomHelper.GetValueFloat(data, ref offset);
            substitutionValueType.UserDefined = floatValue;

            return substitutionValueType;
        }

        /// <summary>
        /// Updates the live list. If the list should not be spooled immediately, then spooling should be canceled.
        /// </summary>
        private void UpdateList()
        {
            string sList = CAttrVarValueCustomHelper.GenerateInstrumentListXmlString(_InstrumentList);

            SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, sList);
        }

        /// <summary>
        /// Request substitution values from the device which defined by the given address
        /// </summary>
        /// <param name="longAddress">unique id of the device to request the values for</param>
        /// <param name="longTag">long tag of the device to request the values for</param>
        private void RequestSubstitutionValuesUpdate(byte[] longAddress, byte[] longTag)
        {
            // build param list
            ArrayList paramList = new ArrayList(longAddress);
            paramList.AddRange(longTag);

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_191_request_data_array, (byte[])paramList.ToArray(typeof(byte)));
            // The state must change before the transaction is queued, so the reply is handled in
            // the waiting state.
            ChangeState(MethodState.WaitingForSubstitutionValues);

            AddMethodTransaction(enumTLO.var_device_cmd_191_response_data_array.ToString(), null, false);
        }

        /// <summary>
        /// Request stale thresholds from the device which defined by the given address
        /// </summary>
        /// <param name="longAddress">unique id of the device to request the values for</param>
        /// <param name="longTag">long tag of the device to request the values for</param>
        private void RequestStaleThresholdsUpdate(byte[] longAddress, byte[] longTag)
        {
            // build param list
            ArrayList paramList = new ArrayList(longAddress);
            paramList.AddRange(longTag);

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_189_request_data_array, (byte[])paramList.ToArray(typeof(byte)));
            ChangeState(MethodState.WaitingForStaleThreshold);

            AddMethodTransaction(enumTLO.var_device_cmd_189_response_data_array.ToString(), null, false);
        }

        /// <summary>
        /// Reads the instrument list from the TLO
        /// </summary>
        /// <returns>true if reading was successful, otherwise false</returns>
        private bool ReadInstrumentList()
        {
            bool Result = true;
            _InstrumentList = null;
            string xmlString = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, null);

            if ((xmlString == null) || (xmlString == string.Empty))
                Result = false;
            else
            {
                XmlSerializer ser = new XmlSerializer(typeof(InstrumentItemList));
                StringReader stringReader = new StringReader(xmlString);
                XmlTextReader xmlReader = new XmlTextReader(stringReader);
                // With the resolver set to null, no external entities or DTDs are fetched while
                // the stored list is parsed.
                xmlReader.XmlResolver = null;
                _InstrumentList = new InstrumentItemListExtend((InstrumentItemList)ser.Deserialize(xmlReader));
                xmlReader.Close();
                stringReader.Close();
            }

            // This returns false for a list that parses but has no items, and the caller then
            // treats it as nothing to read.
            return Result && _InstrumentList != null && _InstrumentList.List != null &&
                   _InstrumentList.List.InstrumentItems != null && _InstrumentList.List.InstrumentItems.Length > 0;
        }

        /// <summary>
        /// Set new state Final and showing the summary or error string.
        /// </summary>
        private void Finished(bool clearList)
        {
            // Final calls UpdateList, and that needs a list that is not null, so an empty one is
            // created when reading failed.
            if (_InstrumentList == null)
                _InstrumentList = new InstrumentItemListExtend();
            if (_InstrumentList.List.InstrumentItems == null)
                this._InstrumentList.List.InstrumentItems = new InstrumentItemType[0];
            if (clearList)
            {
                foreach (InstrumentItemType item in _InstrumentList.List.InstrumentItems)
                {
                    item.SubstitutionValues = null;
                }
            }

            RunNewState(MethodState.Final);
        }

        #endregion
    }
}
