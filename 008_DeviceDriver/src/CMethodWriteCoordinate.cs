/*
 * Writes each device's tag, unit, range and X/Y/Z coordinates to a field device, one command frame
 * per row with a non-zero IOCard. Start fills _instrumentList in one of two ways. For the download
 * method it uses the offline instrument item list, after an engineering-mode check and
 * InstrumentListCheck; otherwise it uses the coordinate XML read online. It ends early with a
 * message if the list is unusable. WriteCoordinate then re-enters itself once per row: it packs
 * the row into a 54-byte buffer, stores it in var_request_cmd177 and queues its write, using
 * _iDeviceIndex to resume. When no rows remain it goes to Final, which stops progress and reports
 * completion.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace DeviceDriver
{
    internal class CMethodWriteCoordinate : CMethodBase
    {
      
        #region Data Members

        /// <summary>
        /// Rows to write: built by CopyToInstrumentList on the download branch, or wrapped around
        /// the deserialized online list otherwise.
        /// </summary>
        private ZenbeFen.Wgw.Pf.Serializable.DeviceListExtend _instrumentList = null;

        /// <summary>
        /// Instrument items deserialized from the offline list; set only on the download branch.
        /// </summary>
        private ZenbeFen.Wgw.Pf.Serializable.InstrumentItemList _dtmTopology = null;
        /// <summary>
        /// Position of the next row to examine; kept across runs of WriteCoordinate so that each
        /// run continues after the row sent last, and reset to 0 in Start and at the end.
        /// </summary>
        private int _iDeviceIndex;
        #endregion
        #region Enum
        private enum MethodState
        {
            Idle = 0,
            Start,
            WriteCoordinate,
            Final
        }
        #endregion

        #region Methods

        /// <summary>
        /// Start may also go to Idle for its early exits, and WriteCoordinate may go to itself,
        /// once per row written.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {
            //Idle,                          Start,                                
			new Enum[] {MethodState.Idle, MethodState.Start, MethodState.Final},                                     
			new Enum[] {MethodState.Start, MethodState.WriteCoordinate, MethodState.Idle,MethodState.Final},
            new Enum[] {MethodState.WriteCoordinate, MethodState.WriteCoordinate, MethodState.Final},
            new Enum[] {MethodState.Final, MethodState.Idle}
        };

        /// <summary>
        /// creator
        /// </summary>
        /// <param name="attrid">method attribute id</param>
        /// <param name="db">database</param>
        /// <param name="progress">progress handler for message display and progress display</param>
        /// <param name="callBack">method exec callback, to inform the caller when done</param>
        public CMethodWriteCoordinate(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
		{
        }

        protected override void Handle_Start()
        {
            RunNewState(MethodState.Start);
        }

        protected override bool Handle_ExecuteState()
        {
            byte[] Cmd = new byte[5];
            byte[] unit = new byte[4];
            byte[] LAT = new byte[4];
            byte[] LO = new byte[4];
            byte[] ALT = new byte[4];
            // New buffers on each call; bCmdData holds the 54-byte frame, and bTagBuffer stays 32
            // zero bytes when the tag cannot be converted.
            byte[] bTagBuffer = new byte[32];
            byte[] bCmdData = new byte[54];
            bool bRes = true;
            switch ((MethodState)(object)State)
            {
                case MethodState.Idle:
                    {
                        bRes = false;
                        break;
                    }

                case MethodState.Start:
                    {
                        // Device index
                        _iDeviceIndex = 0;

                        // For the download method, the write is skipped without a message when the
                        // offline engineering mode equals the disabled value.
                        if (ThisMethodIs(enumTLO.method_write_coordinate_download) &&
                           GetValueUInt(Types.eOnOfflineIdx.Offline, enumTLO.var_engineering_mode) == (uint)Db.GetValue(enumTLO.en_engineering_mode_disabled))
                        {
                            Progress.Stop();
                            MethodExecutionFinished();
                            ChangeState(MethodState.Idle);
                            break;
                        }

                        Progress.Start("Reading live list. Please wait...|de|Lese die Live List. Bitte warten …|jp|ライブリストの読み込み中です。 お待ちください…。");
                        Progress.RangeStart(255);

                        Progress.RangeStep();

                        //Read Coordinate
                        if (ThisMethodIs(enumTLO.method_write_coordinate_download))
                        {
                            // Download path: the instrument item list is parsed from the offline
                            // var_instrument_item_list text, converted to rows and then validated.
                            // The rows are already in _instrumentList if the check fails, but the
                            // method stops before writing them.
                            XmlSerializer xml = new XmlSerializer(typeof(ZenbeFen.Wgw.Pf.Serializable.InstrumentItemList));
                            string title = GetValueString(Types.eOnOfflineIdx.Offline, enumTLO.var_instrument_item_list); //read from PCConfig
                            StringReader stringreader = new StringReader(title);
                            XmlTextReader reader = new XmlTextReader(stringreader);
                            // Setting XmlResolver to null keeps the reader from resolving external
                            // resources referenced by the XML.
                            reader.XmlResolver = null;
                            _dtmTopology = (ZenbeFen.Wgw.Pf.Serializable.InstrumentItemList)xml.Deserialize(reader);
                            CopyToInstrumentList(_dtmTopology);
                            reader.Close();
                            stringreader.Close();
                            if (!CMethodWriteShadowList.InstrumentListCheck(_dtmTopology))
                            {
                                Progress.Stop();
                                UserMessage("Instrument List has errors. Can't write topology into the device. The process will be aborted|de|Geräteliste hat Fehler. Topologie kann nicht in das Gerät geschrieben werden. Der Vorgang wird abgebrochen|jp|デバイスリストにはエラーがあります。 トポロジーをデバイスに書き込むことができません。 プロセスは中断されるでしょう。");
                                MethodExecutionFinished();
                                ChangeState(MethodState.Idle);
                                break;
                            }

                        }
                        else
                        {
                            // Other path: the coordinate list comes from the online var_coordinate
                            // text as a DeviceList.
                            XmlSerializer xml = new XmlSerializer(typeof(ZenbeFen.Wgw.Pf.Serializable.DeviceList));
                            String title = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_coordinate); //read from Device
                            StringReader stringreader = new StringReader(title);
                            XmlTextReader reader = new XmlTextReader(stringreader);
                            reader.XmlResolver = null;
                            ZenbeFen.Wgw.Pf.Serializable.DeviceList instrumentlist = null;
                            try
                            {
                                instrumentlist = (ZenbeFen.Wgw.Pf.Serializable.DeviceList)xml.Deserialize(reader);
                            }
                            catch (InvalidOperationException)
                            {
                                // An empty or unreadable list: the screen gave no coordinates.
                            }
                            reader.Close();
                            stringreader.Close();
                            // Unparsable text and a list without a Device array are treated alike:
                            // a message, then finish and return to Idle.
                            if (instrumentlist == null || instrumentlist.Device == null)
                            {
                                Progress.Stop();
                                UserMessage("The coordinate list is empty. Nothing has been written.|de|Die Koordinatenliste ist leer. Es wurde nichts geschrieben.");
                                MethodExecutionFinished();
                                ChangeState(MethodState.Idle);
                                break;
                            }
                            _instrumentList = new ZenbeFen.Wgw.Pf.Serializable.DeviceListExtend(instrumentlist);
                        }
                        RunNewState(MethodState.WriteCoordinate);
                        break;
                    }

                case MethodState.WriteCoordinate:
                    {
                        // write tag, unit tag, measuring range, Xcoordinate, Ycoordinate, Zcoordinate to field device

                        for (/*start at last data row + 1*/; _iDeviceIndex < _instrumentList._DeviceList.Device.Length; _iDeviceIndex++)
                        {
                            // Rows with IOCard 0 are passed over; the loop stops at the first row
                            // with a non-zero IOCard, or at the end of the list. E.g. IOCard
                            // values 0, 3, 0 starting at index 0 stop at index 1.
                            if (((ZenbeFen.Wgw.Pf.Serializable.Device)(_instrumentList._DeviceList.Device[_iDeviceIndex])).IOCard != 0)
                            {
                                break;
                            }
                        }

                        // create data table of devices
                        if (_iDeviceIndex < _instrumentList._DeviceList.Device.Length)
                        {
                            // Bytes 0 to 4 are set to 255; bytes 5 to 36 then take the 32 tag
                            // bytes converted from LongTagHex.
                            for (int Count = 0; Count < 5; Count++)
                            {
                                bCmdData[Count] = 255;
                            }
                            // Tag
                            try
                            {
                                // A conversion exception is swallowed, leaving the 32 zero bytes
                                // allocated above as the tag.
                                bTagBuffer = CAttrVarValue.ConvertStringToByteArray(_instrumentList._DeviceList.Device[_iDeviceIndex].LongTagHex);
                            }
                            catch
                            {
                            }

                            for (int Count = 5; Count < 37; Count++)
                            {
                                bCmdData[Count] = bTagBuffer[Count - 5];
                            }
                           
                            // Unitcode
                            bCmdData[37] = Convert.ToByte(_instrumentList._DeviceList.Device[_iDeviceIndex].Unitscode);
                            
                            // measuring range
                            unit = BitConverter.GetBytes(_instrumentList._DeviceList.Device[_iDeviceIndex].Range);
                            // Byte 37 is the unit code; bytes 38 to 41 take the range bytes from
                            // BitConverter in reverse order, which on a little-endian host puts
                            // the most significant byte first.
                            bCmdData[38] = unit[3];
                            bCmdData[39] = unit[2];
                            bCmdData[40] = unit[1];
                            bCmdData[41] = unit[0];
                            
                            // Latitude
                            LAT = BitConverter.GetBytes((float)_instrumentList._DeviceList.Device[_iDeviceIndex].Xcoordinate);
                            // Each coordinate is narrowed to float and stored the same way, 4
                            // bytes each at 42, 46 and 50. E.g. on a little-endian host,
                            // BitConverter gives 00 00 80 3F for 1.0f, which is stored as 3F 80 00
                            // 00.
                            bCmdData[42] = LAT[3];
                            bCmdData[43] = LAT[2];
                            bCmdData[44] = LAT[1];
                            bCmdData[45] = LAT[0];
                            
                            // Longitude
                            LO = BitConverter.GetBytes((float)_instrumentList._DeviceList.Device[_iDeviceIndex].Ycoordinate);
                            bCmdData[46] = LO[3];
                            bCmdData[47] = LO[2];
                            bCmdData[48] = LO[1];
                            bCmdData[49] = LO[0];
                            
                            // Altitude
                            ALT = BitConverter.GetBytes((float)_instrumentList._DeviceList.Device[_iDeviceIndex].Zcoordinate);
                            bCmdData[50] = ALT[3];
                            bCmdData[51] = ALT[2];
                            bCmdData[52] = ALT[1];
                            bCmdData[53] = ALT[0];
                            
                            // Next row
                            _iDeviceIndex++;

                            // The index has already been advanced, so the next run of this state
                            // starts looking from the following row; the frame goes into
                            // var_request_cmd177 and its write is queued.
                            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_request_cmd177, bCmdData);

                            // Changing to WriteCoordinate again keeps the machine in this state,
                            // so the next run packs the next row; no ComSuccess check is made
                            // between rows.
                            ChangeState(MethodState.WriteCoordinate);

                            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_request_cmd177), null, true);
                        }
                        else
                        {
                            // End of write coordinate
                            _iDeviceIndex = 0;
                            // All rows have been handled or skipped, and the index was reset just
                            // before Final.
                            RunNewState(MethodState.Final);
                        }
                        break;
                    }
                case MethodState.Final:
                    {
                        Progress.Stop();

                        MethodExecutionFinished();

                        ChangeState(MethodState.Idle);

                        break;
                    }
                default:
                    {
                        bRes = false;
                        break;
                    }

            }
            return bRes;


        }


        /// <summary>
        /// read item list in to _instrumentList
        /// </summary>
        private void CopyToInstrumentList(ZenbeFen.Wgw.Pf.Serializable.InstrumentItemList _dtmTopology)
        {
            // Always starts from an empty list, so rows from a previous run are dropped; the
            // parameter hides the field of the same name.
            _instrumentList = new ZenbeFen.Wgw.Pf.Serializable.DeviceListExtend();

            if (_dtmTopology != null && _dtmTopology.InstrumentItems != null)
            {
                for (int i = 0; i < _dtmTopology.InstrumentItems.Length; ++i)
                {
                    ZenbeFen.Wgw.Pf.Serializable.Device device = new ZenbeFen.Wgw.Pf.Serializable.Device();

                    device.LongTag = _dtmTopology.InstrumentItems[i].LongTag;
                    // LongAddress joins the device type code as at least 4 upper-case hex digits
                    // and the device id as at least 6; e.g. 0x1234 and 0xABCDEF give 1234ABCDEF.
                    device.LongAddress = _dtmTopology.InstrumentItems[i].ExpandedDeviceTypeCode.ToString("X4") + _dtmTopology.InstrumentItems[i].DeviceId.ToString("X6");
                    device.IOCard = _dtmTopology.InstrumentItems[i].IOCard;
                    device.Channel = _dtmTopology.InstrumentItems[i].Channel;
                    device.Xcoordinate = _dtmTopology.InstrumentItems[i].Xcoordinate;
                    device.Ycoordinate = _dtmTopology.InstrumentItems[i].Ycoordinate;
                    device.Zcoordinate = _dtmTopology.InstrumentItems[i].Zcoordinate;
                    // LongTagHex is the LongTag as ASCII bytes with length argument 32, turned
                    // into the string that WriteCoordinate later passes to
                    // ConvertStringToByteArray.
                    device.LongTagHex = CAttrVarValue.ConvertByteArrayToString(CAttrVarValue.ConvertAsciiStringToByteArray(_dtmTopology.InstrumentItems[i].LongTag, 32));

                    _instrumentList.AddDevice(device);
                }
            }

            // UpdateDeviceList runs even when no items were added.
            _instrumentList.UpdateDeviceList();
        }



        #endregion
    }
}
