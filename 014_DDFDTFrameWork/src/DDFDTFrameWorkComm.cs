/*
 * Handles the communication side of a HART DTM. At initialization it installs a transaction
 * manager over FDT communication and starts following the module's state changes, which rebuild or
 * refresh the XML converter's tag and forget the cached module address on disconnect. Upload and
 * download requests return at once and run the device driver on a thread-pool thread, while a
 * cancel sets a shared flag that keeps the finished event from being raised. A validation response
 * is checked against the DTM's manufacturer, device type and revision, and its capability bits set
 * the connection type, which is written to a module variable before the handler returns. Commands
 * for the module are wrapped for the gateway slot once its long address is learnt by command 75,
 * and replies are unwrapped again.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

using CWBaseDefinitions;
using ZenbeFen.Communication;

using ZenbeFen.Communication.Hart;
using CWGenericBase;
using DeviceDriverAccess;

namespace DDFDTFrameWork
{
    [ComVisible(false)]
    public class DDFDTFrameWorkComm : CWBaseDeviceComm, XPComponent.DDSDK1Manager.IGatewayTransfer
    {
        // Id for Manufacture id as used from the DD (from DDS)
        private const int _ciManufactureIdEH = 17;

        /// <summary>
        /// A read manufacturer id of 42 is accepted where the DTM expects 17, but then the read
        /// device type must equal 49 instead of the DTM's own.
        /// </summary>
        private const int _ciManufactureIdSiemens = 42;
        private const int _ciDeviceTypeIdSiemens = 49;

        /// <summary>
        /// Variable id whose string value becomes the converter's HARTTag, both on connecting and
        /// after a successful connect.
        /// </summary>
        private const string _cstrTagId = "var_long_tag";
        /// <summary>
        /// Values of _ushConType, which an accepted validation response sets and the
        /// __DDC__CONNECTION_TYPE variable receives.
        /// </summary>
        internal const ushort _ConnectionTypeUnknown    = 0;
        internal const ushort _ConnectionTypeWiredLoop  = 1;
        internal const ushort _ConnectionTypeWireless   = 2;
        /// <summary>
        /// The connection type is written to this variable after validation, while the dead-retries
        /// count is read from the next one in DrDeadRetries.
        /// </summary>
        internal const string _cstrVarIdConnectionType  = "__DDC__CONNECTION_TYPE";
        internal const string _cstrVarIdDrDreadRetries = "__DDC__DR_DEAD_RETRIES";
        /// <summary>The channel of its I/O card on which the gateway reaches the module itself.</summary>
        private const byte _cbyModuleChannel = 0;
        /// <summary>HART expanded command.</summary>
        private const byte _cbyCmd16Bit = 31;

        /// <summary>
        /// Raised at the end of every connect response with its success flag, after any error
        /// message has been shown.
        /// </summary>
        public delegate void delOnHandleConnectResponse(bool bSuccess);
        public event DDFDTFrameWorkComm.delOnHandleConnectResponse OnHandleConnectResponse;

        // The default value for next device has to scan:
        // the next device has to scan after the first fail, when the device goes to dead.
        private uint _cuiDrDeadRetriesDefault = 1;

        /// <summary>
        /// Stays unknown until a validation response is accepted and is never reset on disconnect,
        /// so ConnectionType reports the last validated device.
        /// </summary>
        private ushort _ushConType = DDFDTFrameWorkComm._ConnectionTypeUnknown;

        /// <summary>
        /// Shared by the cancel handler and the thread-pool upload and download workers; true means
        /// a cancel came in while the current transfer ran.
        /// </summary>
        private bool _bUpDownloadCancelSuccess = false;

        /// <summary>
        /// The module itself behind the slot: its long address, learnt by command 75 once online (null until then).
        /// </summary>
        private SubDevice _module = null;

        public DDFDTFrameWorkComm()
            : base()
        {
        }

        override protected bool HandleIFdtCommunicationEvent_OnAbort(string response)
        {
            foreach (CWChannel chan in DTMModule.ChannelCollection)
            {
                //
                // Prevent a deadlock in DR and with communication
                // because FDT does not call DisconnectFromDevice.
                //
                chan.AbortAllCommLinks();
            }

            // The base handler runs only after every channel's links are aborted, and its result
            // is returned.
            return base.HandleIFdtCommunicationEvent_OnAbort(response);
        }

        protected override void OnInitialized()
        {
            // OnStateChange stays subscribed until the state STATE_DEINITIALIZED, where it
            // unsubscribes itself.
            DTMModule.Delegates.DelegateStateChanged += new DelegateStateChanged(OnStateChange);

            //FDT-Communication
            SetTransactionManager(new CWHARTTransactionManagerFDTDR(FdtCommunication, DTMModule, false));

            base.OnInitialized();
        }

        /// <summary>
        /// Leaves TDownload and TCallback untouched: the download runs on a thread-pool thread and
        /// reports through Events.OnDownloadFinished, so this returns before any data moves.
        /// </summary>
        public override void GetDownloadTransactions(string invokeID, ref TransactionQueue TDownload, ref ITransactionCallback TCallback)
        {
           CallUpDownloadContainer cl = new CallUpDownloadContainer(DTMModule, invokeID);
           ThreadPool.QueueUserWorkItem(OnPerformDownload, cl);
        }

        /// <summary>
        /// As with downloads, the upload runs on a thread-pool thread and reports through
        /// Events.OnUploadFinished.
        /// </summary>
        public override void GetUploadTransactions(string invokeID, ref TransactionQueue TUpload, ref ITransactionCallback TCallback)
        {
           CallUpDownloadContainer cl = new CallUpDownloadContainer(DTMModule, invokeID);
           ThreadPool.QueueUserWorkItem(OnPerformUpload, cl);
        }
        
        /// <summary>
        /// Adds no validation transactions and reports success.
        /// </summary>
        public override bool GetValidationTransactions(ref TransactionQueue TValidation, ref ITransactionCallback TCallback)
        {
            return true;
        }

        public override void OnTransactionResponse(BaseTransactionInfo TInfo)
        {

            TRANSACTION_TYPE type = TInfo.TBlock.Type;

            switch (type)
            {
                case TRANSACTION_TYPE.VALIDATION: 
                    break;
            }  

        }

        protected override bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
        {
            bool ret = true;

            // The base cancel runs first, and its result is what this method returns, whatever the
            // driver's cancel does.
            ret = base.HandleIDtmOnlineParameter_CancelAction(invokeId);

            // Set before the driver is told to cancel, so a worker whose driver call returns after
            // this point sees true and skips its finished event.
            _bUpDownloadCancelSuccess = true;

            // Any module that is not a DDGatewayDTM is cast to DDGatewayDTM, so other module types
            // throw InvalidCastException here.
            if(DTMModule is DDGatewayDTM)
            {
                ((DDGatewayDTM)DTMModule).DeviceDriver.CancelUpDownload();
            }
            else
            {
                ((DDGatewayDTM)DTMModule).DeviceDriver.CancelUpDownload();
            }
        
            return ret;
        }

        protected override void HandleIFdtCommunicationEvent_OnConnectResponse(bool bConnectSuccessful, BaseCommConnectInfo CInfo)
        {
            // Base handling runs first; on failure an error message is shown, and then subscribers
            // learn the result either way.
            base.HandleIFdtCommunicationEvent_OnConnectResponse(bConnectSuccessful, CInfo);

            if(bConnectSuccessful == false)
                DTMModule.Events.OnErrorMessage("Connection to device couldn't be established");


            //
            // prevent system from calle null pointer.
            //
            if(OnHandleConnectResponse != null)
                OnHandleConnectResponse(bConnectSuccessful);
        }

        protected override void HandleIFdtCommunicationEvent_OnDisconnectResponse(bool bSuccess, string response)
        {
            // Channel links are aborted only after a successful disconnect; a failed one leaves
            // them as they are.
            if (bSuccess == true)
            {
                foreach (CWChannel chan in DTMModule.ChannelCollection)
                {
                    chan.AbortAllCommLinks();
                }
            }
        }

        private void OnStateChange(FDT_STATE oldState, FDT_STATE newState)
        {
            // A new converter is created on each entry into the online state, for the parent's LBFB slot and
            // with the module's configured long tag, which the slot needs for the connect.
            if (newState == FDT_STATE.CONNECTING)
            {
                // Each CONNECTING entry replaces the previous converter, so a tag changed offline
                // since the last connect is picked up.
                SetXMLConverter = new CWHartCommXmlConverter(DDFDTFrameWorkMain._HartLBFBProtocolId) { HARTTag = ((DDFDTFrameWorkMain)DTMModule).ReadVariableStringValue(_cstrTagId, Types.eOnOfflineIdx.Offline) };
            }
            else if (newState == FDT_STATE.CONNECT_SUCCESSFUL)
            {
                // read the HART Tag and set it to the converter object
                CWHartCommXmlConverter converter = this.XMLConverter as CWHartCommXmlConverter;
                DDFDTFrameWorkMain mainDTM = (DDFDTFrameWorkMain)DTMModule;
                
                if(mainDTM != null && converter != null)
                {
                    // Uses the overload without a data set index, replacing the offline tag that
                    // was set on CONNECTING.
                    converter.HARTTag = mainDTM.ReadVariableStringValue(_cstrTagId);
                }
            }
            else if (newState == FDT_STATE.DISCONNECTED)
            {
                // Forgetting the module makes the first ConvertToGw after the next connect ask for
                // its long address again with command 75.
                _module = null;
            }
            else if (newState == FDT_STATE.STATE_DEINITIALIZED)
            {
                // Removing a newly created delegate works because delegates for the same target
                // and method compare equal.
                DTMModule.Delegates.DelegateStateChanged -= new DelegateStateChanged(OnStateChange);
            }
        }

        private void OnPerformUpload(object o)
        {
           // The state is the container from GetUploadTransactions: m_o is DTMModule, and
           // m_invokeID identifies the request in the finished event.
           string invokeID = (o as CallUpDownloadContainer).m_invokeID;
           // Cleared before the driver call, so only a cancel during this upload suppresses the
           // event.
           _bUpDownloadCancelSuccess = false;
           bool bValue = false;

            if ((((CallUpDownloadContainer)o)).m_o is DDGatewayDTM)
            {
                // Runs synchronously on this thread-pool thread; bValue is the driver's result.
                bValue = ((((CallUpDownloadContainer)(o)).m_o as DDGatewayDTM).DeviceDriver).PerformUploadFromDevice();

                // A cancel received meanwhile means no OnUploadFinished; otherwise the event
                // carries the invoke id and the driver's result.
                if (_bUpDownloadCancelSuccess == false)
                    (((CallUpDownloadContainer)(o)).m_o as DDGatewayDTM).Events.OnUploadFinished(invokeID, bValue);
            }
            else
            {
                bValue = ((((CallUpDownloadContainer)(o)).m_o as DDGatewayDTM).DeviceDriver).PerformUploadFromDevice();

                if(_bUpDownloadCancelSuccess == false)
                    (((CallUpDownloadContainer)(o)).m_o as DDGatewayDTM).Events.OnUploadFinished(invokeID, bValue);
            }

            // Reset so the flag holds true only while a cancelled transfer is still finishing.
            _bUpDownloadCancelSuccess = false;
        }

        private void OnPerformDownload(object o)
        {
            // Same flow as OnPerformUpload, with the driver's download and OnDownloadFinished.
            string invokeID = (o as CallUpDownloadContainer).m_invokeID;
            _bUpDownloadCancelSuccess = false;
            bool bValue = false;

            if ((((CallUpDownloadContainer)o)).m_o is DDGatewayDTM)
            {
                bValue = (((((CallUpDownloadContainer)o)).m_o as DDGatewayDTM).DeviceDriver).PerformDownloadToDevice();

                if (_bUpDownloadCancelSuccess == false)
                    (((CallUpDownloadContainer)o).m_o as DDGatewayDTM).Events.OnDownloadFinished(invokeID, bValue);
            }
            else
            {
                bValue = (((((CallUpDownloadContainer)o)).m_o as DDGatewayDTM).DeviceDriver).PerformDownloadToDevice();

                if (_bUpDownloadCancelSuccess == false)
                    (((CallUpDownloadContainer)o).m_o as DDGatewayDTM).Events.OnDownloadFinished(invokeID, bValue);
            }

            _bUpDownloadCancelSuccess = false;
        }

        /// <summary>
        /// Checks each condition in turn and jumps to Cleanup at the first failure, so strError
        /// holds only the first reason.
        /// </summary>
        private void OnValidationTransactionResponse(BaseTransactionInfo TInfo)
        {
            string strError = "";

            HARTTransactionInfo info = TInfo as HARTTransactionInfo;

            if (info == null)
            {
                strError = "Invalid transaction";
                goto Cleanup;
            }

            if (info.CommandResponse != 0)
            {
                strError = "Invalid command response (" + info.CommandResponse + ")";
                goto Cleanup;
            }

            if (info.CommError != COMMUNICATION_ERROR.TRANSACTION_RESPONSE)
            {
                strError = "Communication error (" + info.CommError + ")";
                goto Cleanup;
            }

            if (info.DataResponse == null)
            {
                strError = "No data response";
                goto Cleanup;
            }


            if (info.DataResponse.Length <= 8) // Expecting at least 63 bytes length of which 8 in the header
            {
                strError = "Invalid response length";
                goto Cleanup;
            }  
          
            // Byte 1 holds the manufacturer id, byte 2 the device type, byte 5 the revision and
            // byte 7 the capabilities, all within the more than 8 bytes checked above.
            int manufactureId = info.DataResponse[1];
            int iManId = -1;
            try
            {
                // An id that Convert.ToInt32 cannot turn into an int leaves -1, which no response
                // byte (0 to 255) equals.
                iManId = Convert.ToInt32(DTMModule.ThisDeviceType.ManufacturerId);
            }
            catch
            {
                iManId = -1;
            }
            // accept EH device type id as Siemens one 
            if (manufactureId != iManId && !(manufactureId == _ciManufactureIdSiemens && iManId == _ciManufactureIdEH))
            {
                strError = string.Format("Invalid Manufacture Id: DTM expects={0}, read={1}", iManId, manufactureId);
                goto Cleanup;
            }
            // For example, reading 42 while the DTM expects 17 gives true, so the device type must
            // read 49; reading 17 while expecting 17 gives false, and the DTM's own type id is
            // compared.
            bool bManIdHack = (manufactureId == _ciManufactureIdSiemens && iManId == _ciManufactureIdEH);
            
            int deviceTypeId = info.DataResponse[2];
            int iDevTypeId = -1;
            try
            {
                iDevTypeId = Convert.ToInt32(DTMModule.ThisDeviceType.DeviceTypeId);
            }
            catch
            {
                iDevTypeId = -1;
            }
            if ((!bManIdHack && deviceTypeId != iDevTypeId) || (bManIdHack && deviceTypeId != _ciDeviceTypeIdSiemens))
            {
                strError = string.Format("Invalid DeviceType Id: DTM expects={0}, read={1}", iDevTypeId, deviceTypeId);
                goto Cleanup;
            }

            // 5 = device revision
            int deviceRev = info.DataResponse[5];
            // Starts at -1, so an expected revision that cannot be converted fails the comparison
            // with any read byte.
            int iDevRev = -1;
            try
            {
                iDevRev = Convert.ToInt32(DTMModule.ThisDeviceType.DeviceTypeRev);
            }
            catch
            {
                iDevTypeId = -1;
            }
            if (deviceRev != iDevRev)
            {
                strError = string.Format("Invalid DeviceRevision Id: DTM expects={0}, read={1}", iDevRev, deviceRev);
                goto Cleanup;
            }

            // For example, capability byte 0x0C masks to 0x04 and gives wireless; 0x05 masks to
            // 0x05 and, like every value other than 0x04, gives wired loop.
            byte ucDevCapabilities = (byte)(info.DataResponse[7] & 0x07); // bits which describe the device's IO type
            _ushConType = ucDevCapabilities == 0x04 ? DDFDTFrameWorkComm._ConnectionTypeWireless : DDFDTFrameWorkComm._ConnectionTypeWiredLoop;

            DDFDTFrameWorkMain mainDTM = DTMModule as DDFDTFrameWorkMain;
            if (mainDTM != null)
            {
                // The write completes through WriteValueCallBack, and WaitOne below has no
                // timeout, so this thread waits until that callback sets the event.
                mainDTM.WriteValueToVariable(_cstrVarIdConnectionType, Types.eOnOfflineIdx.online, _ushConType, WriteValueCallBack);
                _connectTypeWritten.WaitOne();
            }

        // Reached both on success, with strError empty and nothing changed, and on the first
        // failure, which marks the block as a communications error and shows the reason.
        Cleanup:
            if(strError != "")
            {
                TInfo.TBlock.BlockResult = BLOCK_RESULT.BR_COMMUNICATIONS_ERROR;
                DTMModule.Events.OnErrorMessage("Connection to device couldn't be established\n\nReason: " + strError);
            }
        }

        // object for thread synchronization
        private System.Threading.AutoResetEvent _connectTypeWritten = new System.Threading.AutoResetEvent(false);
        // callback for thread synchronization
        private void WriteValueCallBack(Types.IAttributeValueBase value, Types.tParamFlags flags, int iAttributeId, Types.eOnOfflineIdx onOffline)
        {
            // Releases the one thread waiting in the validation handler; the AutoResetEvent resets
            // itself, so the next write waits anew.
            _connectTypeWritten.Set();
        }

        /// <summary>
        /// Lets other classes replace the converter outside the state changes handled in
        /// OnStateChange.
        /// </summary>
        internal void UpdateXmlConverter(BaseCommXMLConverter converter)
        {
            SetXMLConverter = converter;
        }


        internal HARTTransactionInfo HARTMakeTransaction(long cmd, byte[] requestdata)
        {
            // Each transaction gets a fresh lowercase GUID as its id, the current
            // CommunicationReference and an empty context.
            HARTTransactionInfo hartInfo = new HARTTransactionInfo(Guid.NewGuid().ToString().ToLower(),
                CommunicationReference,
                cmd, requestdata);
            hartInfo.ContextInfo = new BaseContextInfo();

            return hartInfo;
        }

        internal bool HARTAddTransaction(long cmd, byte[] requestdata, ITransactionCallback callback)
        {
            bool ret = false;

            Tracer.TraceIn();
            // Hands the transaction to the manager installed in OnInitialized and returns whether
            // the request was accepted.
            ret = TransactionManager.TransactionRequest(HARTMakeTransaction(cmd, requestdata), callback);
            Tracer.TraceOut();

            return ret;
        }

        /// <summary>
        /// The driver's command to the module, wrapped in command 77 for the module on its I/O card as the
        /// slot takes it; the module's long address is asked for by command 75 first.
        /// </summary>
        public bool ConvertToGw(HARTTransactionInfo hti, Func<HARTTransactionInfo, bool> send)
        {
            if (_module == null)
            {
                // The command 75 request data holds the bus address, module channel 0 and a zero
                // byte; Convert.ToByte throws if BusAddress is out of byte range.
                HARTTransactionInfo identity = HARTMakeTransaction(75, new byte[] { Convert.ToByte(BusAddress), _cbyModuleChannel, 0 });
                HARTCmd75 cmd75 = send(identity) ? new HARTCmd75(Tracer, identity) : null;
                // A failed send or an invalid reply returns false and leaves _module null, so the
                // next call asks again.
                if (cmd75 == null || !cmd75.ValidResponse)
                {
                    return false;
                }
                // Cached until DISCONNECTED, so later commands are wrapped without another command
                // 75.
                _module = new SubDevice { InfoCmd = cmd75 };
            }
            CDDFDTFrameworkChannel.ConvertToGw(hti, BusAddress, _cbyModuleChannel, _module);
            return true;
        }

        /// <summary>
        /// The module's answer out of the command 77 reply; the data of an expanded command's answer (31) starts
        /// with its 16-bit number, which the driver's data does not hold.
        /// </summary>
        public bool ConvertFromGw(HARTTransactionInfo hti)
        {
            CDDFDTFrameworkChannel.ConvertFromGw(hti);
            // For example, command 31 data {0x01, 0x02, 0x10} becomes {0x10}; exactly two bytes
            // leave an empty array, and shorter data stays as it is.
            if (hti.Command == _cbyCmd16Bit && hti.DataResponse != null && hti.DataResponse.Length >= 2)
            {
                hti.DataResponse = hti.DataResponse.Skip(2).ToArray();
            }
            // Success depends only on the communication error, not on the command's response code.
            return hti.CommError == COMMUNICATION_ERROR.NO_ERROR;
        }

        public ushort ConnectionType
        {
            get
            {
                return _ushConType;
            }
        }

        /// <summary>
        /// Falls back to 1 unless the module is a DDFDTFrameWorkMain whose __DDC__DR_DEAD_RETRIES
        /// variable reads as a Types.IAttrValueUnsignedInteger4.
        /// </summary>
        internal uint DrDeadRetries
        {
            get
            {
                uint result = _cuiDrDeadRetriesDefault;

                if(DTMModule is DDFDTFrameWorkMain)
                {
                    object o;
                    o = ((DDFDTFrameWorkMain)DTMModule).ReadVariableValue(DDFDTFrameWorkComm._cstrVarIdDrDreadRetries);

                    if(o != null && o is Types.IAttrValueUnsignedInteger4)
                    {
                        result = ((Types.IAttrValueUnsignedInteger4)o).GetValue();
                    }

                }
                
                return result;

            }
        }

    }
}
