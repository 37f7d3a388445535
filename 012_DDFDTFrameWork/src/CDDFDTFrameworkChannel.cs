/*
 * Acts as a COM-visible FDT channel for one IO card slot, whose number comes from the channel
 * path, and relays HART traffic between child DTMs and the communication module. A child's
 * transaction request is rebuilt through HARTMakeTransaction, tagged with the child's invoke id,
 * IO card and channel, and queued with this channel as callback. OnTransactionResponse uses that
 * context to send write-to-RAM and read-from-RAM replies back to the child. A scan sends the scan
 * command, then, if more than one device is reported, reads sub-devices with the profile command
 * until one reports this slot's IO card, and answers with a fixed IO module entry or an empty
 * list. _isScanpending, _subDeviceIndex and _nummberOfDeviceDetected carry that scan state between
 * callbacks. When children are validated, added or connected, their FDT parameter document is
 * rewritten, but only if their bus categories list the protocol id this channel uses.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using ZenbeFen.Communication;
using CWBaseDefinitions;
using ZenbeFen.Communication.Hart;
using CWGenericBase;

using Jigfdt.Fdt100;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Channel object for lbfbplugin module.
    /// </summary>
    [ComVisible(true)]
    public class CDDFDTFrameworkChannel : CWChannel, ITransactionCallback, IFdtChannelScan, IFdtChannelSubTopology2
    {
        private const string _BusCategoryAttributePrefix = "[@busCategory='";
        private const string _CommunicationTypeSubPathPostfix = "']/fdt:CommunicationTypeEntry";
        private const string _CommunicationTypeSubPathPostfixRequired = "']/fdt:CommunicationTypeEntry[@communicationType='required']";
        private const string _CommunicationTypeSubPath = "fdt:CommunicationTypeEntry";
        /// <summary>
        /// Absolute XPath to every BusCategory element of a child DTM's parameter document; the "x"
        /// and "fdt" prefixes are resolved by XmlSeeker.
        /// </summary>
        private const string _BuscategoryPath = "//x:FDT/fdt:DtmDeviceType/fdt:BusCategories/fdt:BusCategory";        
        public const string _HartWirelessProtocolIdIndex = "2";
        /// <summary>
        /// Index and name written into the addressingMode enumerator entry by SetChildParameters.
        /// </summary>
        private const string _AddressingModeLongTagIndex = "2";
        private const string _AddressingModeLongTagName = "longTag";

        /// <summary>
        /// Used by SetChildrenAdresses. Each BusAddress holds a '|'-separated address whose fields
        /// from index 12 onward form the long tag, and the system tag is read from the element two
        /// levels above the BusAddress.
        /// </summary>
        private const string _DeviceListBusAddressPath = "//x:FDT/x:DeviceList/x:Device/x:BusAddressList/x:BusAddress";
        private const string _DeviceListBusAddressAttribute = "fdt:busAddress";
        private const string _DeviceListSystemTagAttribute = "fdt:systemTag";
        private const char _DeviceListBusAddressSeparator = '|';
        private const int _DeviceListBusAddressLongTagIndex = 12;
        private const int _channelNameSubstringLength = 5;

        /// <summary>
        /// connection helper object
        /// </summary>
        private CChannelConnectHelper _connectHelper = null;

        /// <summary>
        /// scan object
        /// </summary>
        private CChannelScanHelper _scanHelper = null;
        /// <summary>
        /// Set through SetLabelPool; passed to CHARTCmd84 and used to build error texts in
        /// OnTransactionResponse.
        /// </summary>
        private LabelPool _labelPool = null;
        /// <summary>
        /// Last count decoded by GetNumberDevicesDetected; it is kept so that a too-short response
        /// returns the previous count.
        /// </summary>
        private int m_NumberDevicesDetected = 0;
        /// <summary>
        /// True from a successfully queued scan transaction until the scan answer is sent; it
        /// blocks a second scan and gates the handling of scan and profile responses.
        /// </summary>
        private bool _isScanpending = false;
        /// <summary>
        /// 1-based sub-device index for the next profile command; reset to 1 whenever a scan
        /// finishes.
        /// </summary>
        private int _subDeviceIndex = 1;
        /// <summary>
        /// Device count from the latest successful scan response; it limits how many sub-devices
        /// are read.
        /// </summary>
        private int _nummberOfDeviceDetected=1;

        /// <summary>
        /// Default constructor
        /// </summary>
        public CDDFDTFrameworkChannel(string strChannelName,
                                CWBaseDTM uDTMModule,
                                CWBaseComm uCommunicationModule,
                                CWBaseBusinessObject uBOModule,
                                string[] astrSupportedProtocols)
                                : base(strChannelName,
                                     uDTMModule,
                                     uCommunicationModule,
                                     uBOModule,
                                     false,
                                     astrSupportedProtocols)
        {
            // The first converter uses protocol id 036D1498-387B-11D4-86E1-00E0987270B9;
            // HandleIFdtCommunication_ConnectRequest may replace it later.
            base.SetXMLConverter = new CWHARTGWChannelXmlConverter(DTMModule.Tracer, "036D1498-387B-11D4-86E1-00E0987270B9");

            // Int32.Parse throws when the part of the channel path after its first five characters
            // is not a number, so construction fails for such a path.
            int slotNo = Int32.Parse(getSlotId());
            /// Create helper object
            _connectHelper = new CChannelConnectHelper(this, slotNo);
        }

        /// <summary>
        /// Dispose the object
        /// </summary>
        /// <param name="Disposing"></param>
        override protected void Dispose(bool Disposing)
        {
            // The connect helper is disposed only on an explicit dispose, but the reference is
            // dropped in both cases.
            if (Disposing && _connectHelper != null)
            {
                _connectHelper.Dispose();
            }

            _connectHelper = null;

            if (_labelPool != null)
                _labelPool = null;

            base.Dispose(Disposing);
        }


        /// <summary>
        /// Stores the pool and passes it to the connect helper. If it was never set,
        /// _labelPool.Text throws wherever an error text is built in OnTransactionResponse, and the
        /// outer catch only traces the exception.
        /// </summary>
        public void SetLabelPool(LabelPool labelPool)
        {
            _labelPool = labelPool;

            if (_connectHelper != null)
                _connectHelper.SetLabelPool(labelPool);

        }



        /// <summary>
        /// Refuse connect request coming from Slot channel
        /// </summary>
        /// <param name="cinfo"></param>
        internal void RefuseConnectRequest(CWHARTGWChannelConnectInfo cinfo)
        {
            // Calls the base handler directly, so the long tag checks in this class's
            // Handle_OnConnectResponse override are skipped; exceptions are traced, not rethrown.
            try
            {
                Tracer.TraceIn();
                /// Refuse request
                base.Handle_OnConnectResponse(false, cinfo);
                Tracer.TraceOut();
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.TRACE_ACOMM, ex);
            }
        }

        /// <summary>
        /// Accept connect request received from Slot channel
        /// </summary>
        /// <param name="cinfo"></param>
        internal void AcceptConnectRequest(CWHARTGWChannelConnectInfo cinfo)
        {
            // Like RefuseConnectRequest, this goes straight to the base handler, so even a connect
            // info with an empty long tag is accepted.
            try
            {
                Tracer.TraceIn();
                /// Accept request
                base.Handle_OnConnectResponse(true, cinfo);
                Tracer.TraceOut();
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.TRACE_ACOMM, ex);
            }
        }


        /// <summary>
        /// Strips the first "Slot ".Length (five) characters, so a path "Slot 3" gives "3"; a path
        /// shorter than five characters makes Substring throw.
        /// </summary>
        private string getSlotId()
        {
            string slotNo = ChannelPath.Substring("Slot ".Length);
            return slotNo;
        }



        #region externaly available methods

        /// <summary>
        /// Connect FDT channel communication ie device oriented
        /// </summary>
        /// <param name="callBack">FDT interface</param>
        /// <param name="invokeId">transaction id</param>
        /// <param name="protocolId">communication protocol, fdt specific</param>
        /// <param name="fieldbusFrame">field protocol specific</param>
        /// <returns>true if OK</returns>
        protected override bool HandleIFdtCommunication_ConnectRequest(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string fieldbusFrame)
        {
            /// Compare with upper case strings
            protocolId = protocolId.ToUpper();

            /// If already initialized and same ID then no need to create
            /// the converter twice: Create only when ID is not the
            /// same.
            if (base.XMLConverter == null ||
                base.XMLConverter.ProtocolId.ToUpper() != protocolId)
            {
                // protocolId was upper-cased above, so this comparison ignores case. The converter
                // is replaced only when the requested id differs from the current one and equals
                // this literal. For any other id, the callback's IDtmParameter interface, if
                // present, is rewritten through SetChildParameters before the base handles the
                // connect.
                if (protocolId == "4818487A-0886-41DC-9055-3ADDA2773280")
                {
                    /// Create a new converter 	
                    base.SetXMLConverter = new CWHARTGWChannelXmlConverter(DTMModule.Tracer, "4818487A-0886-41DC-9055-3ADDA2773280");
                }
            }

            /// Check if the generic HART or Universal HART
            if (protocolId != "4818487A-0886-41DC-9055-3ADDA2773280" && callBack != null)
            {
                /// Get the device parameters from the IFdtCommunicationEvents object
                SetChildParameters(callBack as IDtmParameter, null);
            }

            /// Otherwise base must be called
            return base.HandleIFdtCommunication_ConnectRequest(callBack, invokeId, protocolId, fieldbusFrame);
        }


        /// <summary>
        /// Handles connect request actions which should be sent to a bus device
        /// via channel bus communication. If the message not processed by channel
        /// the DTM will forward the request to Comm-module, eg. hart bus
        /// </summary>
        /// <param name="bResult">true if connect accepted</param>
        /// <param name="CInfo">connect callback object provided by FDT framework</param>
        /// <returns></returns>
        protected override bool Handle_OnConnectResponse(bool bResult, BaseChannelConnectInfo CInfo)
        {
            // Stays false when an exception is thrown before or inside the base call.
            bool bSuccess = false;
            try
            {
                Tracer.TraceIn();

                // A connect info of any other type gives null here, which is then treated as a
                // failed connect.
                CWHARTGWChannelConnectInfo HARTCInfo = CInfo as CWHARTGWChannelConnectInfo;

				/// There is check for OnConnectResponse if connection did not succeed due to no device in bus
                if (bResult == true)
                {
                    /// erroneous connect object, such a case this is an internal error
                    if (HARTCInfo == null)
                    {
                        // Turns a successful result into a failure, so the base call below still
                        // runs and reports the refusal to the other DTMs.
                        bResult = false;
                        Tracer.Trace(TRACE_MODULE.TRACE_ACOMM, TRACE_LEVEL.TRACE_ERROR, "Invalid or null connectinfo object");
                    }
                    /// and Tag is empty 
                    if (bResult && HARTCInfo.LongTag == "")
                    {
                        // The bResult test guards the dereference: when HARTCInfo is null, bResult
                        // is already false and LongTag is not read.
                        bResult = false;
                        Tracer.Trace(TRACE_MODULE.TRACE_ACOMM, TRACE_LEVEL.TRACE_ERROR, "Empty Tag");
                    }
                }

                /// Call base function to inform other DTMs and update DTM status
                bSuccess = base.Handle_OnConnectResponse(bResult, CInfo);

                Tracer.TraceOut();
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.TRACE_ACOMM, ex);
            }
            return bSuccess;
        }


        /// <summary>
        /// PnP DTM launched a transaction
        /// </summary>
        /// <param name="invokeId">transaction id</param>
        /// <param name="fieldbusFrame">fieldbus frame (hart frame)</param>
        /// <returns>true if transaction launched successfully</returns>
        protected override bool HandleIFdtCommunication_TransactionRequest(string invokeId,
                                                                        string fieldbusFrame)
        {
            // Returns false when the frame cannot be converted, the CommRef has no HART connect
            // info, the new transaction has no HART context, or any step throws.
            bool rVal = false;

            try
            {
                Tracer.TraceIn();

                // A failed cast to HARTTransactionInfo gives null, and the method then ends with
                // false.
                HARTTransactionInfo hartTInfo = XMLConverter.ConvertTransactionRequest(fieldbusFrame) as HARTTransactionInfo;
                CWHARTGWChannelConnectInfo connectInfo = null;
                CWHARTGWContextInfo cinfo = null;

                byte ioCardNum = 0, channelNum = 0;
                byte[] newdata = null;

                rVal = hartTInfo != null;
                if (rVal)
                {
                    // The CommRef taken from the frame must match a comm link registered for a
                    // connected child.
                    connectInfo = GetCommInfo(hartTInfo.CommRef) as CWHARTGWChannelConnectInfo;
                    rVal = connectInfo != null;
                }
                if (rVal)
                {
                    /// Copy data content.
                    newdata = new byte[hartTInfo.DataRequest.Length];
                    // The copy leaves the original request data unchanged.
                    hartTInfo.DataRequest.CopyTo(newdata, 0);

                    // Byte 0 of the request is the IO card and byte 1 is the channel. A request
                    // with fewer than two bytes throws here, and the catch returns false.
                    channelNum = newdata[1];
                    ioCardNum = newdata[0];

                    HARTTransactionInfo newTInfo = null;
                    // The cast throws if CommModule is not a DDFDTFrameWorkComm; the catch then
                    // returns false.
                    newTInfo = ((DDFDTFrameWorkComm)CommModule).HARTMakeTransaction(hartTInfo.Command, newdata);

                    cinfo = newTInfo.ContextInfo as CWHARTGWContextInfo;

                    if (cinfo != null)
                    {
                        // OnTransactionResponse reads these origin values to find the child's comm
                        // link, answer with the child's invoke id, and restore bytes 0 and 1 of a
                        // write-to-RAM reply.
                        cinfo.OriginInvokeId = invokeId;
                        cinfo.CommRef = hartTInfo.CommRef;
                        cinfo.OriginCommand = (byte)hartTInfo.Command;
                        cinfo.OriginChannel = channelNum;
                        cinfo.OriginIOCard = ioCardNum;

                        // Queues the transaction with this channel as callback, so its response
                        // arrives in OnTransactionResponse.
                        rVal = ((DDFDTFrameWorkComm)CommModule).HARTAddTransaction(newTInfo, this);
                    }
                    else
                    {
                        rVal = false;
                    }
                }
                Tracer.TraceOut();
            }
            catch (Exception ex)
            {
                rVal = false;
                Tracer.Exception(TRACE_MODULE.TRACE_ACOMM, ex);
            }

            return rVal;
        }

        /// <summary>
        /// state changed indication
        /// </summary>
        /// <param name="TBlock"></param>
        /// <param name="blockState"></param>
        void ITransactionCallback.OnTransactionBlockStateChange(TransactionBlock TBlock, TBLOCK_STATE blockState)
        {
        }

        /// <summary>
        /// callback for hart transaction
        /// </summary>
        /// <param name="TInfo">hart transcation</param>
        void ITransactionCallback.OnTransactionResponse(BaseTransactionInfo TInfo)
        {
            try
            {
                Tracer.TraceIn();

                HARTTransactionInfo hartTInfo = TInfo as HARTTransactionInfo;

                string errorMsg = "";

                CWHARTGWChannelConnectInfo connectInfo = null;
                CWHARTGWContextInfo cinfo = null;

                Tracer.Assert(hartTInfo != null, "Invalid TransactionInfo in OnTransactionResponse!");

                if (hartTInfo != null)
                {
                    // A scan command answered with a non-zero response code ends the scan at once
                    // with an empty identification list.
                    if (_isScanpending == true && hartTInfo.Command == (long)COMMAND_CODE.HART_SCAN_CMD && hartTInfo.CommandResponse != 0) // No response to command 74
                    {
                        DoScanResponseFDT(null);
                        _isScanpending = false;
                        _subDeviceIndex = 1;
                    }
                    else if (_isScanpending == true && hartTInfo.Command == (long)COMMAND_CODE.HART_SCAN_CMD && hartTInfo.CommandResponse == 0)
                    {
                        // With response code 0, the device count is decoded. More than one device
                        // starts reading sub-devices at index 1; otherwise the scan ends with an
                        // empty list. For example, a count of 1 ends the scan without sending any
                        // profile command.
                        _nummberOfDeviceDetected = GetNumberDevicesDetected(hartTInfo);
                        if (_nummberOfDeviceDetected > 1)
                        {
                            ReadSubDeviceIdentity(_subDeviceIndex);
                        }
                        else
                        {
                            DoScanResponseFDT(null);
                            _isScanpending = false;
                            _subDeviceIndex = 1;
                        }

                    }


                    // Did we receive command 84?
                    if (_isScanpending == true && hartTInfo.Command == (long)COMMAND_CODE.HART_PROFILE_CMD)
                    {
                        // Profile responses are only interpreted while a scan is pending; outside
                        // a scan they fall through to the filter below.
                        CHARTCmd84 cmd84 = new CHARTCmd84(Tracer, hartTInfo, _labelPool);

                        if (cmd84.ValidResponse)
                        {
                            // Compares the IO card reported by the sub-device with this channel's
                            // slot number. A match ends the scan with the fixed IO module entry.
                            int rcvdIoCard = cmd84.IOCard;
                            int myIoCard = Int32.Parse(getSlotId());
                            /// Is this the right card ?
                            if (rcvdIoCard == myIoCard)
                            {
                                DoScanResponseFDT(cmd84);
                                _isScanpending = false;
                                _subDeviceIndex = 1;
                            }
                            else
                            {
                                // Reading continues while the next index is below the count. For
                                // example, with a count of 3, index 1 mismatches and index 2 is
                                // read; if that also mismatches, 3 is not below 3, so the scan
                                // ends with an empty list.
                                _subDeviceIndex = _subDeviceIndex + 1;
                                if (_subDeviceIndex < _nummberOfDeviceDetected) // read until you find the right device
                                    ReadSubDeviceIdentity(_subDeviceIndex);
                                else
                                {
                                    cmd84 = null;
                                    DoScanResponseFDT(cmd84);
                                    _isScanpending = false;
                                    _subDeviceIndex = 1;
                                }
                            }
                        }
                        else
                        {
                            errorMsg = _labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_command_response_pre) +
                                        hartTInfo.CommandResponse.ToString() +
                                        _labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_command_response_post);

                            // An invalid profile response also ends the scan with an empty
                            // identification list.
                            DoScanResponseFDT(null);
                            _isScanpending = false;
                            _subDeviceIndex = 1;

                        }


                    }

                    // Only write-to-RAM and read-from-RAM responses go on to a child; scan,
                    // profile and any other responses stop here.
                    if ((hartTInfo.Command != (long)COMMAND_CODE.HART_WRITE_TO_RAM_CMD) &&
                         (hartTInfo.Command != (long)COMMAND_CODE.HART_READ_FROM_RAM_CMD))
                    {
                        Tracer.Assert(hartTInfo != null, "Invalid CmdResponse number in OnTransactionResponse!");
                        hartTInfo = null;
                    }
                }

                if (hartTInfo != null)
                {
                    // The context info set in HandleIFdtCommunication_TransactionRequest ties the
                    // response to the child's comm link. Without it, or without a comm link for
                    // its CommRef, nothing is sent on.
                    cinfo = hartTInfo.ContextInfo as CWHARTGWContextInfo;

                    /// Check if no context info
                    if (cinfo != null)
                    {
                        connectInfo = GetCommInfo(hartTInfo.ContextInfo.CommRef) as CWHARTGWChannelConnectInfo;

                        if (connectInfo == null)
                        {
                            //Channel not connected..
                            Tracer.Assert(true, "No communication reference in OnTransactionResponse!");
                            hartTInfo = null;
                        }
                    }
                    else
                    {
                        Tracer.Assert(true, "No contextinfo in transactionresponse in OnTransactionResponse!");
                        hartTInfo = null;
                    }
                }

                // Response code 2 to a write-to-RAM is shown as an error message and the child's
                // communication is aborted. Its comm error is then cleared, so the child still
                // gets a response below that carries no error.
                if (hartTInfo != null)
                {
                    //Invalid command number from device...
                    if ((hartTInfo.CommandResponse == 2) && (hartTInfo.Command == (long)COMMAND_CODE.HART_WRITE_TO_RAM_CMD))
                    {
                        //Hart message to unsupported device.
                        errorMsg = _labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_command_response_pre) +
                                  hartTInfo.CommandResponse.ToString() +
                                  _labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_command_response_post);

                        DTMModule.Events.OnErrorMessage(errorMsg);
                        connectInfo.Callback.OnAbort(connectInfo.CommRef);
                        hartTInfo.CommError = COMMUNICATION_ERROR.NO_ERROR;
                    }

                    /// Create a new transaction info object
                    HARTTransactionInfo sendData = new HARTTransactionInfo("", "", 0);
                    // The child gets back its own invoke id and comm reference, not those of the
                    // internal transaction.
                    sendData.InvokeID = cinfo.OriginInvokeId;
                    sendData.CommRef = connectInfo.CommRef;

                    /// if device not open
                    if (hartTInfo.CommError == COMMUNICATION_ERROR.TRANSACTION_RESPONSE)
                    {
                        // A transaction response is only expected for requests that began as
                        // write-to-RAM or read-from-RAM. Any other origin command throws, the
                        // outer catch traces it, and the child gets no response.
                        if ((cinfo.OriginCommand != (int)COMMAND_CODE.HART_WRITE_TO_RAM_CMD) &&
                              (cinfo.OriginCommand != (int)COMMAND_CODE.HART_READ_FROM_RAM_CMD))
                        {
                            hartTInfo.CommError = COMMUNICATION_ERROR.INVALID_FIELD_DATA;
                            throw new InvalidOperationException("Invalid Command Number response in OnTransactionResponse! Command: " + cinfo.OriginCommand);
                        }

                        //This means some communication error occured.. but it should be
                        //treated as field-data error, in both cases - inform caller about this
                        if (hartTInfo.DataResponse != null && hartTInfo.DataResponse.Length >= 2)
                        {
                            // With at least two data bytes, the reply data, command, response code
                            // and device status are passed on.
                            sendData.DataResponse = hartTInfo.DataResponse;
                            if (hartTInfo.Command == (long)COMMAND_CODE.HART_WRITE_TO_RAM_CMD)
                            {
                                // Bytes 0 and 1 are overwritten with the origin IO card and
                                // channel. For example, a request that began with bytes 2 and 5
                                // gets 2 and 5 back in those positions.
                                sendData.Command = (long)COMMAND_CODE.HART_WRITE_TO_RAM_CMD;
                                // reinsert the channel and iocard number in the buffer, because these numbers are expected
                                // in the first 2 positions in the response buffer
                                sendData.DataResponse[0] = cinfo.OriginIOCard;
                                sendData.DataResponse[1] = cinfo.OriginChannel;
                            }
                            else
                                sendData.Command = (long)COMMAND_CODE.HART_READ_FROM_RAM_CMD;
                            
                            sendData.CommandResponse = hartTInfo.CommandResponse;
                            sendData.DeviceStatus = hartTInfo.DeviceStatus;
                        }
                        else if (hartTInfo.Command == (long)COMMAND_CODE.HART_READ_FROM_RAM_CMD && hartTInfo.CommandResponse == (int)COMM_RESPONSE_CODE.RESPONSE_DEVICE_NOT_CONNECTED)
                        {
                            // A read-from-RAM with too little data is still answered, without
                            // data, when its response code says the device is not connected.
                            sendData.Command = (long)COMMAND_CODE.HART_READ_FROM_RAM_CMD;
                            sendData.CommandResponse = hartTInfo.CommandResponse;
                            sendData.DeviceStatus = hartTInfo.DeviceStatus;
                        }
                        else
                        {
                            // Any other short response is reported to the child as invalid field
                            // data.
                            Tracer.Assert(true, "Invalid communication response in OnTransactionResponse!");
                            sendData.CommError = COMMUNICATION_ERROR.INVALID_FIELD_DATA;
                        }
                    }
                    else
                    {
                        // Responses with any other comm error pass that error on, with no data.
                        sendData.CommError = hartTInfo.CommError;
                    }
                    // Answers under the invoke id saved in the context info, converted to XML by
                    // the current converter.
                    connectInfo.Callback.OnTransactionResponse(hartTInfo.ContextInfo.OriginInvokeId,
                                                                 XMLConverter.ConvertTransactionResponse(sendData));
                }
                Tracer.TraceOut();
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.TRACE_ACOMM, ex);
            }
        }
        /// <summary>
        /// Reads a 16-bit count from bytes 3 and 4 of the scan response, with byte 3 as the high
        /// byte on a little-endian machine; for example, byte 3 = 0x00 and byte 4 = 0x02 give 2.
        /// With no data or fewer than five bytes, the stored count is returned, which is 0 before
        /// any successful decode.
        /// </summary>
        private int GetNumberDevicesDetected(HARTTransactionInfo htrans)
        {
            if (htrans.DataResponse != null && htrans.DataResponse.Length >= 5)
            {
                byte[] bArr = new byte[2];
                bArr[0] = htrans.DataResponse[4];
                bArr[1] = htrans.DataResponse[3];
                m_NumberDevicesDetected = BitConverter.ToUInt16(bArr, 0);
            }
            return m_NumberDevicesDetected;
        }

        /// <summary>
        /// Sends the profile command for one sub-device, with the index packed as two big-endian
        /// bytes (index 2 gives {0x00, 0x02}); the reply comes back through OnTransactionResponse.
        /// </summary>
        private void ReadSubDeviceIdentity(int SubDeviceIndex)
        {
            byte[] btArr = new byte[2];
            btArr = ConvertIntToByteArray(SubDeviceIndex, 2);
            /// Add new HARTUniversal transaction to transaction manager.
            ((DDFDTFrameWorkComm)CommModule).HARTAddTransaction((long)COMMAND_CODE.HART_PROFILE_CMD, btArr, this);

        }

        /// <summary>
        /// Writes val big-endian into length bytes, filling from the last byte. For example, 258
        /// with length 2 gives {0x01, 0x02}; bytes beyond length are dropped, so 65537 in two bytes
        /// gives {0x00, 0x01}.
        /// </summary>
        private static byte[] ConvertIntToByteArray(int val, int length)
        {
            byte[] buffer = new byte[length];

            for (int i = length; i > 0; )
            {
                buffer[--i] = (byte)(val & 0xFF);
                val >>= 8;
            }
            return buffer;
        }

        /// <summary>
        /// Builds the final scan response document, with an empty busCategory attribute, and hands
        /// it to IFdtChannelScanOnScanResponse. A null Cmd84 leaves ScanIdentifications empty,
        /// which reports that nothing was found.
        /// </summary>
        private void DoScanResponseFDT(CHARTCmd84 Cmd84)
        {
            StringBuilder scanResponse = new StringBuilder();

            scanResponse.Append("<?xml version=\"1.0\"?>\n");
            scanResponse.Append("<FDT xmlns=\"x-schema:FDTHART_ExtendedScanIdentSchema.xml\" ");
            scanResponse.Append("xmlns:ident=\"x-schema:FDTHART_ExtendedIdentSchema.xml\" ");
            scanResponse.Append("xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">\n");
            scanResponse.Append("<ScanIdentifications ");
            scanResponse.Append("fdt:busCategory=\"");
            scanResponse.Append("\" resultState=\"final\">\n");

            // Only whether Cmd84 is null matters; none of its values are copied into the output.
            if (Cmd84 != null)
            {
                AddIOModule(scanResponse);
            }

            scanResponse.Append("</ScanIdentifications>\n");
            scanResponse.Append("</FDT>\n");

            IFdtChannelScanOnScanResponse(scanResponse.ToString());
        }

        /// <summary>
        /// Appends one ScanIdentification made of fixed literals: protocol id, revision level,
        /// short address, long tag, manufacturer code, type and hardware revision. Software
        /// revision, tag and device ID are left empty.
        /// </summary>
        private void AddIOModule(StringBuilder scanResponse)
        {
            scanResponse.Append("<ScanIdentification configuredState=\"configuredAndPhysicallyAvailable\">\n");
            scanResponse.Append("<IdBusProtocol ident:busProtocol=\"");
            scanResponse.Append("4818487A-0886-41DC-9055-3ADDA2773280");
            scanResponse.Append("\" />\n");
            scanResponse.Append("<IdBusProtocolVersion ident:universalCommandRevisionLevel=\"");

            scanResponse.Append("7");

            scanResponse.Append("\" />\n");

            scanResponse.Append("<IdAddress ident:shortAddress=\"");
            scanResponse.Append("0");
            scanResponse.Append("\" ident:longTag=\"");
            scanResponse.Append("LBFB IO Module");
            scanResponse.Append("\" />\n");

            scanResponse.Append("<IdManufacturer ident:manufacturerIdentificationCode=\"");
            scanResponse.Append("93");
            scanResponse.Append("\" />\n");

            scanResponse.Append("<IdTypeID ident:deviceTypeID=\"");
            scanResponse.Append("0");
            scanResponse.Append("\" />\n");

            scanResponse.Append("<IdSoftwareRevision ident:softwareRevision=\"");
            scanResponse.Append("\" />\n");

            scanResponse.Append("<IdHardwareRevision ident:hardwareRevision=\"");
            scanResponse.Append("0");
            scanResponse.Append("\" />\n");

            scanResponse.Append("<IdTag ident:tag=\"");
            scanResponse.Append("\" />\n");

            scanResponse.Append("<IdSerialNumber ident:deviceID=\"");
            scanResponse.Append("\" />\n");

            scanResponse.Append("</ScanIdentification>\n");
        }

        /// <summary>
        /// start scanning devices in selected channel
        /// </summary>
        /// <param name="invokeId">callback id</param>
        /// <returns>always false</returns>
        protected override bool HandleIFdtChannelSubTopology_ScanRequest(string invokeId)
        {
            // Returns false and starts nothing; scanning is done by
            // HandleIFdtChannelScan_ScanRequest.
            bool rval = false;
            try
            {
                Tracer.TraceIn();
                Tracer.TraceOut();
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.TRACE_ACOMM, ex);
            }
            return rval;
        }

        /// <summary>
        /// Releases the scan helper after the scan response has been handled.
        /// </summary>
        public void ScanResponseDone()
        {
            // Drops the reference to the scan helper.
            _scanHelper = null;
        }

        /// <summary>
        /// set parameters in childs parameter document 
        /// </summary>
        /// <returns></returns>
        private bool SetChildParameters(string childsystemTag, string longTag)
        {
            // Looks up the child by system tag, writes its parameters, and releases the lookup
            // again; returns false when no child has that tag.
            bool bRetVal = false;
            IDtm child = DTMModule.Topology.GetDtmForSystemTag(childsystemTag);
            if (child != null)
            {
                bRetVal = SetChildParameters(child as IDtmParameter, longTag);
                // should always be released before method ends
                DTMModule.Topology.ReleaseDtmForSystemTag(childsystemTag);
            }
            return bRetVal;
        }


        /// <summary>
        /// set parameters in childs parameter document 
        /// </summary>
        /// <param name="pParameter">IDtmParameter interface from children</param>
        /// <returns></returns>
        /// <remarks>Algorith in HART design specifikation kap. 3.3.9 Address Modes In and Out of DTM
        /// </remarks>
        private bool SetChildParameters(IDtmParameter pParameter, string longTag)
        {
            bool bRetVal = false;
            if (pParameter != null)
            {
                try
                {
                    // Edits the child's "FDT" parameter document in memory; SetParameters below
                    // writes the whole edited document back in one call.
                    XmlSeeker xmlSeeker = new XmlSeeker(pParameter.GetParameters("FDT"));
                    // step 1. + 2. check if the buscategory of child fits, if not then nothing will be set.

                    bRetVal = BusCategoryFits(xmlSeeker);
                    // If the bus category check passes but the activeProtocolId entry is missing,
                    // the method returns true without changing the child.
                    if (bRetVal)
                    {
                        XmlElement element = xmlSeeker.SelectSingleNode("//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']/fdt:DtmVariable[@name='activeProtocolId']/fdt:Value/fdt:Variant/fdt:EnumeratorVariable/fdt:Variable/fdt:EnumeratorEntry") as XmlElement;
                        // step 3. The HART Device DTM shall set its “ActiveProtocol” parameter to “Short Frame” or “Long Frame”
                        //         "Short Frame" shall be selected if the device supports Wireless HART and shall also be able to support other configurations referred to as wired.
                        if (element != null)
                        {
                            // Sets the active protocol enumerator entry to index 243 and the
                            // protocol id as its name.
                            SetEnumVariableValue(element, 243.ToString(), "4818487A-0886-41DC-9055-3ADDA2773280");
                            // SetEnumVariableValue ignores a null element, so a missing
                            // addressingMode entry is skipped.
                            element = xmlSeeker.SelectSingleNode("//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']/fdt:DtmVariables[@name='HartDeviceAddress']/fdt:DtmVariable[@name='addressingMode']/fdt:Value/fdt:Variant/fdt:EnumeratorVariable/fdt:Variable/fdt:EnumeratorEntry") as XmlElement;
                            // step 4. If ActiveProtocol is set to “Short Frame” then the addressing mode has to be set to “longTag”
                            SetEnumVariableValue(element, _AddressingModeLongTagIndex, _AddressingModeLongTagName);
                            // sets the LongTag
                            ((DDFDTFrameWorkMain)DTMModule).SetLongTagInParameters(xmlSeeker, longTag);
                            // The slave address becomes this channel's slot number, for example
                            // "3" for "Slot 3", but only if the attribute already exists; it is
                            // not created.
                            element = xmlSeeker.SelectSingleNode("//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress") as XmlElement;
                            if (element != null &&
                                element.HasAttribute("slaveAddress"))
                            {
                                element.Attributes["slaveAddress"].Value = getSlotId();
                            }

                            // From here the result is whether the child accepted the edited
                            // document.
                            bRetVal = pParameter.SetParameters("FDT", xmlSeeker.XmlDocument.OuterXml);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            // Exceptions are swallowed; the method then returns whatever bRetVal held when the
            // exception occurred.
            return bRetVal;
        }

        /// <summary>
        /// Check the communicationtype entries in the buscategory entries in the child's parameter document
        /// </summary>
        /// <param name="xmlSeeker"></param>
        /// <returns></returns>
        private bool BusCategoryFits(XmlSeeker xmlSeeker)
        {
            // A bus category qualifies when it has no communication type entries at all, or at
            // least one marked required. The result is true only if the qualifying set holds the
            // protocol id in upper case.
            XmlNodeList buscategories = xmlSeeker.SelectNodes(_BuscategoryPath);
            bool result = false;
            XmlElement Buscategory;
            string busProtocol;
            if (buscategories != null && buscategories.Count > 0)
            {
                Hashtable htBusCategoryAttributeValues = new Hashtable();

                foreach (XmlNode tmpNode in buscategories)
                {
                    Buscategory = tmpNode as XmlElement;
                    if (Buscategory != null && Buscategory.HasAttribute("busCategory"))
                    {
                        busProtocol = Buscategory.Attributes["busCategory"].Value;
                        XmlNodeList communicationTypes = xmlSeeker.SelectNodes(_BuscategoryPath + _BusCategoryAttributePrefix + busProtocol + _CommunicationTypeSubPathPostfix);
                        if (communicationTypes == null || communicationTypes.Count == 0)
                        {
                            // Keys are upper-cased so that the final lookup ignores case.
                            // Hashtable.Add throws on a repeated busCategory value, and the catch
                            // in SetChildParameters then leaves the result false.
                            htBusCategoryAttributeValues.Add(busProtocol.ToUpper(), null);
                        }
                        else
                        {
                            XmlNodeList listRequested = xmlSeeker.SelectNodes(_BuscategoryPath + _BusCategoryAttributePrefix + busProtocol + _CommunicationTypeSubPathPostfixRequired);
                            // Categories that have entries but none marked required are left out,
                            // so they cannot make the check pass.
                            if (listRequested.Count > 0)
                            {
                                htBusCategoryAttributeValues.Add(Buscategory.Attributes["busCategory"].Value.ToUpper(), null);
                            }
                        }
                    }
                }
                if (htBusCategoryAttributeValues.ContainsKey("4818487A-0886-41DC-9055-3ADDA2773280"))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Base handling runs first. A child accepted by the base is then configured, and the add
        /// fails if its bus categories do not include the protocol id.
        /// </summary>
        protected override bool HandleIFdtChannelSubTopology_OnAddChild(string childsystemTag)
        {
            bool bRetVal = base.HandleIFdtChannelSubTopology_OnAddChild(childsystemTag);
            if (bRetVal)
            {
                bRetVal = SetChildParameters(childsystemTag, null);
            }
            return bRetVal;
        }

        /// <summary>
        /// Validation also writes the child's parameters, so a child that passes validation is
        /// already configured before it is added.
        /// </summary>
        protected override bool HandleIFdtChannelSubTopology_ValidateAddChild(string childsystemTag)
        {
            bool bRetVal = base.HandleIFdtChannelSubTopology_ValidateAddChild(childsystemTag);
            if (bRetVal)
            {
                bRetVal = SetChildParameters(childsystemTag, null);
            }
            return bRetVal;
        }

        /// <summary>
        /// Sets the "index" and "name" attributes of the given enumerator entry and leaves all
        /// other attributes as they are; a null element is ignored.
        /// </summary>
        private void SetEnumVariableValue(XmlElement element, string index, string name)
        {
            XmlAttribute attributeName;
            if (element != null)
            {
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    if ((attributeName = element.Attributes[attribute.Name]) != null)
                    {
                        if (attributeName.Name == "index")
                        {
                            attributeName.Value = index;
                        }
                        else if (attributeName.Name == "name")
                        {
                            attributeName.Value = name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// start scanning devices in selected channel
        /// </summary>
        /// <param name="invokeId">callback id</param>
        /// <returns>true if the scan transaction was started</returns>
        protected override bool HandleIFdtChannelScan_ScanRequest(string invokeId, string request)
        {
            // Starts a scan by queuing the scan command with no data. While a scan is pending, a
            // new request returns false without sending anything.
            bool rval = false;
            try
            {
                Tracer.TraceIn();
                if (_isScanpending == false)
                {
                    byte[] newCmdData = null;
                    // The reply arrives in OnTransactionResponse, which continues or ends the
                    // scan.
                    rval = ((DDFDTFrameWorkComm)CommModule).HARTAddTransaction((long)COMMAND_CODE.HART_SCAN_CMD, newCmdData, this);
                    // The pending flag is set only when the transaction was added, so a failed
                    // start does not block later scans.
                    _isScanpending = rval;
                }
                Tracer.TraceOut();
            }
            catch (Exception ex)
            {
                Tracer.Exception(TRACE_MODULE.TRACE_ACOMM, ex);
            }
            return rval;
        }
        /// <summary>
        /// Get children device list and put system tag and the long tag in calls to SetChildParameters()
        /// </summary>
        /// <param name="dtmDeviceList">the children device list</param>
        /// <returns></returns>
        public string SetChildrenAdresses(string dtmDeviceList)
        {
            // Returns the input unchanged after processing, or null when the document cannot be
            // parsed or the query fails.
            string retVal = null;
            XmlNodeList addresses = null;
            XmlSeeker seeker;
            try
            {
                seeker = new XmlSeeker(dtmDeviceList);
                addresses = seeker.SelectNodes(_DeviceListBusAddressPath);
            }
            catch { ; }
            if (addresses != null)
            {
                foreach (XmlElement element in addresses)
                {
                    if (element != null)
                    {
                        XmlNode busAddress = element.Attributes.GetNamedItem(_DeviceListBusAddressAttribute);
                        // The system tag is taken from the element two levels above the BusAddress
                        // element.
                        XmlNode systemTag = (element.ParentNode.ParentNode.Attributes.GetNamedItem(_DeviceListSystemTagAttribute));
                        if (busAddress != null && systemTag != null)
                        {
                            string[] tagArray = busAddress.Value.Split(_DeviceListBusAddressSeparator);
                            // Addresses with 12 or fewer fields are skipped. With 14 fields,
                            // fields 12 and 13 are rejoined with '|', so a long tag that itself
                            // contains '|' is kept whole.
                            if (tagArray.Length > _DeviceListBusAddressLongTagIndex)
                            {
                                string tagString = String.Join(_DeviceListBusAddressSeparator.ToString(), tagArray, _DeviceListBusAddressLongTagIndex, tagArray.Length - _DeviceListBusAddressLongTagIndex);
                                SetChildParameters(systemTag.Value, tagString);
                            }
                        }
                    }
                }
                retVal = dtmDeviceList;
            }
            return retVal;
        }

        /// <summary>
        /// Only delegates to the base.
        /// </summary>
        protected override bool HandleIFdtChannel_SetChannelParameters(string strParameterPath, string strProtocolId, string xmlDocument)
        {
            bool retVal = base.HandleIFdtChannel_SetChannelParameters(strParameterPath, strProtocolId, xmlDocument);
            return retVal;
        }
        #endregion externaly available methods

        #region IFdtChannelScan member


        /// <summary>
        /// Forwards the interface call to the base ScanRequest.
        /// </summary>
        bool IFdtChannelScan.ScanRequest(string invokeId, string request)
        {
            return base.ScanRequest(invokeId, request);
        }

        /// <summary>
        /// Forwards the interface call to the base CancelAction.
        /// </summary>
        bool IFdtChannelScan.CancelAction(string invokeId)
        {
            return base.CancelAction(invokeId);
        }
        #endregion

        #region TestSupport
        /// <summary>
        /// provides limited test support
        /// MSTest wont touch any COM related member function like OnChildConnectRequest, 
        /// on the other hand if we have another component access then we need this access level.
        /// </summary>
        public class TestSupport
        {
            /// <summary>
            /// Lets test code register a comm link for channelComm through AddCommLink, without
            /// going through a COM connect.
            /// </summary>
            public static void AddChildDtmCommRef(CDDFDTFrameworkChannel cut, string channelComm, BaseChannelConnectInfo bcConnectInfo)
            {
                cut.AddCommLink(channelComm, bcConnectInfo);
            }
        } ;
        #endregion


    }
}
