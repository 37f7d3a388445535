using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZenbeFen.Wgw.Pf.Serializable;

namespace DeviceDriver
{
    /// <summary>
    /// This class executes the DKC-method to read the device coordinates.
    /// </summary>
    internal class CMethodReadTopology : CMethodBase
    {
        #region internal enums

        /// <summary>
        /// Internal states of the method.
        /// </summary>
        private enum MethodState
        {
            Idle,
            Start,
            /// <summary>
            /// There is one coordinate request per device, starting at index 0, so unlike the other
            /// methods the first item is also queried.
            /// </summary>
            WaitDeviceCoordinates,
            Final
        }

        #endregion

        #region private consts/types/enums/members

        private const string _cstrIniFileName = "whagwconfig.ini";

        private const int _ciCmd176OffsetLongTag = 5;

        /// <summary>
        /// Request length in bytes, command 176
        /// </summary>
        private const int _ciCmd176RequestDataLen = 37;

        /// <summary>
        /// units code offset in the response data
        /// </summary>
        private const int _ciCmd176offsetUnitsCode = 37;

        /// <summary>
        /// Allowed states-chnages of this method.
        /// </summary>
        private static readonly System.Enum[][] _AllowedStateChanges =
            new System.Enum[][]
			{
				new System.Enum[]{MethodState.Idle,MethodState.Start,MethodState.Final},
				new System.Enum[]{MethodState.Start,MethodState.WaitDeviceCoordinates,MethodState.Idle,MethodState.Final},
				new System.Enum[]{MethodState.WaitDeviceCoordinates,MethodState.WaitDeviceCoordinates,MethodState.Final},
				new System.Enum[]{MethodState.Final,MethodState.Idle}
			};

        /// <summary>
        /// device index of the device that is currently processed
        /// </summary>
        private int _iCurrentDeviceIndex = 0;

        /// <summary>
        /// list of the instument items, which we use when we read the live list or the white list
        /// this typed instrument list can be serialized to a live list as xml string
        /// </summary>
        private InstrumentItemListExtend _InstrumentList = null;
        #endregion

        #region constructor/destructor

        public CMethodReadTopology(
            int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            :
            base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }
        #endregion

        #region private functions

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
            bool bDoExecuteState = true;
            byte[] data;
            int offset;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    bDoExecuteState = false;        //finished
                    break;
                // An unreadable or empty list goes straight to Final and still writes a list,
                // which is empty if reading failed.
                case MethodState.Start:
                    {
                        #region start

                        //read the live list
                        if (!ReadInstrumentList())
                            Finished(true); //nothing to read
                        else
                        {
                            Progress.Start("Reading live list. Please wait...|de|Lese die Live List. Bitte warten …|jp|ライブリストの読み込み中です。 お待ちください…。");
                            Progress.RangeStart(_InstrumentList.List.InstrumentItems.Length);

                            //get device coordinates
                            _iCurrentDeviceIndex = 0;
                            // The state is set before the first request and its transaction, so
                            // the reply is handled in WaitDeviceCoordinates.
                            ChangeState(MethodState.WaitDeviceCoordinates);
                            GetDeviceCoordinates();
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_coordinate_value), null, false);
                        }
                        #endregion
                    }
                    break;
                case MethodState.WaitDeviceCoordinates:
                    {
                        #region send

                        // The step is taken at the top of each reply, whether or not it succeeded,
                        // so the range matches the item count exactly.
                        Progress.RangeStep();

                        InstrumentItemType deviceItem = _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex];
                        if (!ComSuccess)
                        {
                            // A failed read resets the coordinates to the origin instead of
                            // keeping the previous values.
                            deviceItem.Xcoordinate = 0.0f;
                            deviceItem.Ycoordinate = 0.0f;
                            deviceItem.Zcoordinate = 0.0f;
                        }
                        else
                        {
                            // The cast gives null if the attribute is not an octet string, and the
                            // next line then throws.
                            CAttrVarValueOctetString tmpCoordAttribute = Db.GetAttrVarValue(Types.eOnOfflineIdx.online, Db.GetTLOId(enumTLO.var_coordinate_value.ToString())) as CAttrVarValueOctetString;
                            byte[] coordinateData = tmpCoordAttribute.GetValueBytes();
                            // The response holds a 1-byte unit code from byte 37, then a 4-byte
                            // multiplier, then x, y and z at bytes 42, 46 and 50.
                            offset = _ciCmd176offsetUnitsCode;
                            CAttrVarValueCustomHelper.GetValueUInt1(coordinateData, ref offset); // unit code (deprecated)
                            CAttrVarValueCustomHelper.GetValueFloat(coordinateData, ref offset); // unit floating point multiplier (deprecated)
                            deviceItem.Xcoordinate = CAttrVarValueCustomHelper.GetValueFloat(coordinateData, ref offset); // x
                            deviceItem.Ycoordinate = CAttrVarValueCustomHelper.GetValueFloat(coordinateData, ref offset); // y
                            deviceItem.Zcoordinate = CAttrVarValueCustomHelper.GetValueFloat(coordinateData, ref offset); // z                            
                        }

                        // end of list?
                        if ((++_iCurrentDeviceIndex) >= _InstrumentList.List.InstrumentItems.Length)
                        {
                            Finished(false);
                        }
                        else
                        {
                            GetDeviceCoordinates();
                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_coordinate_value), null, false);
                        }


                        #endregion
                    }
                    break;
                case MethodState.Final:
                    {
                        // This uses SetMenuItemValue, not SetValueWithUpdate, and calls
                        // UpdateDeviceList before it serializes the list.
                        WriteList();
                        Progress.Stop();
                        MethodExecutionFinished();
                        ChangeState(MethodState.Idle);
                    }
                    break;
                default:
                    bDoExecuteState = false;        //no allowed state
                    break;
            }

            return bDoExecuteState;
        }

        /// <summary>
        /// Updates the instrument list and set the live list
        /// </summary>
        private void WriteList()
        {
            _InstrumentList.UpdateDeviceList();
            XmlSerializer ser = new XmlSerializer(typeof(InstrumentItemList));
            StringWriter stringWriter = new StringWriter();
            XmlWriter xmlWriter = new XmlTextWriter(stringWriter);
            ser.Serialize(xmlWriter, _InstrumentList.List);
            string xmlString = stringWriter.ToString();

            SetMenuItemValue(Types.eOnOfflineIdx.online, enumTLO.var_instrument_item_list, xmlString);
        }

        /// <summary>
        /// Sets the request data for reading the coordinates of the current device
        /// </summary>
        private void GetDeviceCoordinates()
        {
            //	byte[0...4] = 0xFF, followed by the long tag of the device
            byte[] tmpRequest = new byte[_ciCmd176RequestDataLen];
            byte[] tmpByteArray = new byte[_ciCmd176OffsetLongTag];
            for (int i = 0; i < _ciCmd176OffsetLongTag; i++)
            {
                tmpByteArray[i] = 0xFF;
            }
            tmpByteArray.CopyTo(tmpRequest, 0);
            byte[] longTagArray = CAttrVarValue.ConvertAsciiStringToByteArray(_InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].LongTag, 32);
            longTagArray.CopyTo(tmpRequest, _ciCmd176OffsetLongTag);
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_request_cmd176, tmpRequest);
        }

      
        protected void OnResetWait(object sender)
        {
            if (!ExecuteState())
            {
                MethodExecStatus = Types.eMethodExecStatus.Error;

                MethodExecutionFinished();
            }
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
                    // An unreadable list clears ModBusList here, not the substitution values as
                    // the other methods do.
                    item.ModBusList = new ModBusType[0];
                }
            }

            RunNewState(MethodState.Final);
        }

        #endregion
    }
}
