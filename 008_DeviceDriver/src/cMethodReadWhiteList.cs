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
    /// This class executes the DKC-method to update the white list.
    /// </summary>
    internal class CMethodReadWhiteList : CMethodBase
    {
        #region internal enums

        /// <summary>
        /// Internal states of the method.
        /// </summary>
        private enum MethodState
        {
            Idle,
            Start,
            WaitingForWhiteListCount,
            WaitingForNextWhiteListItem,
            Final,
        }

        #endregion

        #region private consts/members

        /// <summary>
        /// Unlike the device passes, white list indexes start at 0.
        /// </summary>
        private const int StartWhiteListIndex = 0;
        /// <summary>
        /// min bytes for response Data of white list command 814.
        /// </summary>
        private const int MinimalResponseLengthForCommand814 = 6;

        /// <summary>
        /// bytes for response Data of white list command 814.
        /// </summary>
        private const int ResponseLengthForCommand814 = 11;

        /// <summary>
        /// Allowed states-chnages of this method.
        /// </summary>
        private static readonly System.Enum[][] _AllowedStateChanges =
            new System.Enum[][]
			{
				new System.Enum[]{MethodState.Idle,MethodState.Start,MethodState.Final},
                new System.Enum[]{MethodState.Start, MethodState.WaitingForWhiteListCount, MethodState.Final},
                new System.Enum[]{MethodState.WaitingForWhiteListCount, MethodState.WaitingForNextWhiteListItem, MethodState.Final},
                new System.Enum[]{MethodState.WaitingForNextWhiteListItem, MethodState.Final},
				new System.Enum[]{MethodState.Final, MethodState.Idle}
			};

        /// <summary>
        /// found devices
        /// </summary>
        private Hashtable _FoundWhiteListItems;

        /// <summary>
        /// current read index per Request
        /// </summary>
        private int _CurrentWhiteListIndex = 0;

        /// <summary>
        /// number of the items in the white list
        /// all supported devices should soon be in the white list
        /// this count number is to be preferred to the device count in the instrument list
        /// to determine the number of white list requests
        /// </summary>
        private int _WhiteListItemCount = 0;

        /// <summary>
        /// list of the instument items, which we use when we read the live list or the white list
        /// this typed instrument list can be serialized to a live list as xml string
        /// </summary>
        private InstrumentItemListExtend _InstrumentList = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the states of the method.
        /// </summary>
        public CMethodReadWhiteList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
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
                    if (!ReadInstrumentList())
                        Finished(true); //nothing to read
                    else
                    {
                        Progress.Start("Reading white list. Please wait...|de|Lese Whitelist. Bitte warten…|jp|ホワイトリストを読み込んでいます。お待ちください…。");

                        //read whitelist data
                        _CurrentWhiteListIndex = StartWhiteListIndex;
                        _WhiteListItemCount = 0;
                        _FoundWhiteListItems = new Hashtable();
                        // The first request, made with index 0, does double duty: its reply
                        // carries the item count at bytes 4 and 5.
                        ChangeState(MethodState.WaitingForWhiteListCount);
                        RequestNextWhiteListItem();     // request white list item count
                    }
                    break;

                case MethodState.WaitingForWhiteListCount:
                    if (ComSuccess) //com OK
                    {
                        // Response code 8 is accepted together with 0, and when data is present
                        // the stored response message is cleared.
                        if (ResponseCode == 0 || ResponseCode == 8)//No error or warning
                        {
                            byte[] deviceData = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_814_response_data_array);
                            if (deviceData.Length >= MinimalResponseLengthForCommand814)
                            {
                                Db.CurrentResponseCodeMessage = null; //no wrning

                                int offset = 4;
                                _WhiteListItemCount = CAttrVarValueCustomHelper.GetValueUInt2(deviceData, ref offset);
                                Progress.RangeStart(_WhiteListItemCount);
                            }
                        }
                    }

                    // write a first time since whitelist are not supported else the initial list will not be get read write
                    UpdateList();

                    // If the count cannot be read, it stays 0 and the method finishes, so no
                    // device is marked as active.
                    if (_WhiteListItemCount > 0)
                    {
                        // Index 0 is requested a second time, now to get its item data.
                        _CurrentWhiteListIndex = StartWhiteListIndex;
                        ChangeState(MethodState.WaitingForNextWhiteListItem);
                        RequestNextWhiteListItem();	//request next white list item
                    }
                    else
                    {
                        Finished(false);
                    }
                    break;

                case MethodState.WaitingForNextWhiteListItem:
                    if (ComSuccess) //com OK
                    {
                        if ((ResponseCode == 0)/*No error*/ || (ResponseCode == 8)/*Warning*/)
                        {
                            byte[] deviceData = GetValueByteArray(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_814_response_data_array);
                            if (deviceData.Length >= ResponseLengthForCommand814)
                            {
                                Db.CurrentResponseCodeMessage = null; //no wrning

                                // The type code is read from bytes 6 and 7 and the device id from
                                // bytes 8 to 10, so at least 11 bytes are needed.
                                int offset = 6;
                                int expandedTypeCode = CAttrVarValueCustomHelper.GetValueUInt2(deviceData, ref offset);
                                int deviceId = (int)CAttrVarValueCustomHelper.GetValueUInt3(deviceData, ref offset);

                                // change the device information only for hart list
                                string uniqueId = GetUniqueIdAsHexString(expandedTypeCode, deviceId);
                                // Hashtable.Add throws if the same unique id is reported twice.
                                _FoundWhiteListItems.Add(uniqueId, uniqueId);
                            }
                        }
                    }

                    Progress.RangeStep();

                    _CurrentWhiteListIndex++;
                    // The loop ends at the count from the first reply, not at the length of the
                    // instrument list.
                    if (_CurrentWhiteListIndex < _WhiteListItemCount)
                        RequestNextWhiteListItem();	//request next white list item
                    else
                        Finished(false);
                    break;

                case MethodState.Final:
                    // This runs even after Finished(true), so every item gets a new status with
                    // Active left at its default.
                    SetWhiteListStatusForInstrumentListItems();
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
        /// builds the unique id as a hex string
        /// </summary>
        /// <param name="expandedTypeCode">expanded type code</param>
        /// <param name="deviceId">device id</param>
        /// <returns>the unique id as hex string</returns>
        private string GetUniqueIdAsHexString(int expandedTypeCode, int deviceId)
        {
            // This must match the format in the other methods ("X4" + "X6"), or the lookups fail
            // to match.
            string id = expandedTypeCode.ToString("X4") + deviceId.ToString("X6");
            return id;
        }

        /// <summary>
        /// changes the device information only for adapter list after reading white list items
        /// </summary>
        private void SetWhiteListStatusForInstrumentListItems()
        {
            for (int i = 0; i < _InstrumentList.List.InstrumentItems.Length; i++)
            {
                InstrumentItemType item = (InstrumentItemType)_InstrumentList.List.InstrumentItems[i];
                // The status is replaced for every item, so devices missing from the white list
                // lose any earlier Active flag.
                item.WhiteListStatus = new ZenbeFen.Wgw.Pf.Serializable.WhiteListStatusType();

                string uniqueId = GetUniqueIdAsHexString(item.ExpandedDeviceTypeCode, item.DeviceId);

                if (_FoundWhiteListItems.ContainsKey(uniqueId))
                    item.WhiteListStatus.Active = true;
            }
        }

        /// <summary>
        /// Updates the adapter list
        /// </summary>
        private void UpdateList()
        {
            string sXmlListAsString = CAttrVarValueCustomHelper.GenerateInstrumentListXmlString(_InstrumentList);
            SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, sXmlListAsString);
        }


        /// <summary>
        /// Requests that a new white list item should be read
        /// </summary>
        private void RequestNextWhiteListItem()
        {
            ArrayList paramList = new ArrayList();

            paramList.Add((byte)1);
            paramList.Add((byte)1);
            // The index is sent as a 2-byte value with the bytes reversed. For example, index 5
            // becomes 00 05, and an index above 65535 makes Convert.ToUInt16 throw.
            paramList.AddRange(CAttrVarValue.RevertByteArray(BitConverter.GetBytes(Convert.ToUInt16(_CurrentWhiteListIndex))));

            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_814_request_data_array, (byte[])paramList.ToArray(typeof(byte)));

            AddMethodTransaction(enumTLO.var_device_cmd_814_response_data_array.ToString(), null, false);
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
                xmlReader.XmlResolver = null;
                _InstrumentList = new InstrumentItemListExtend((InstrumentItemList)ser.Deserialize(xmlReader));
                xmlReader.Close();
                stringReader.Close();
            }

            return Result && _InstrumentList != null && _InstrumentList.List != null &&
                   _InstrumentList.List.InstrumentItems != null && _InstrumentList.List.InstrumentItems.Length > 0;
        }

        /// <summary>
        /// Set new state Final and showing the summary or error string.
        /// </summary>
        private void Finished(bool clearList)
        {
            if (_InstrumentList == null)
                _InstrumentList = new InstrumentItemListExtend();
            if (_InstrumentList.List.InstrumentItems == null)
                this._InstrumentList.List.InstrumentItems = new InstrumentItemType[0];
            if (clearList)
            {
                foreach (InstrumentItemType item in _InstrumentList.List.InstrumentItems)
                {
                    // This clears the substitution values, not the white list status.
                    item.SubstitutionValues = null;
                }
            }

            RunNewState(MethodState.Final);
        }

        #endregion
    }
}
