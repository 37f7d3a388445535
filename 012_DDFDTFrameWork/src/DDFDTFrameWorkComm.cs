/*
 * Handles HART communication for a gateway DTM by building a transaction manager at initialization
 * and sharing one observed label pool with every channel once configured. Connection validation
 * sends commands 0 and 106, then checks the command 0 identity against the DTM's device type and
 * posts localized errors on mismatch. Uploads and downloads run on thread-pool threads against the
 * device driver, and a cancel flag shared with the cancel handler decides whether completion is
 * reported. State changes create the XML converter, reset its invalid-device flag after connecting
 * and purge pending DR jobs after leaving an active state.
 */
using System;
using CWBaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using CWGenericBase;
using Jigfdt.Fdt100;
using System.Runtime.InteropServices;
using System.Threading;
using DDFDTFrameWork;
using DeviceDriverAccess;


namespace DDFDTFrameWork
{
    [ComVisible(false)]
    public partial class DDFDTFrameWorkComm : CWBaseDeviceComm
    {
        /// <summary>
        /// Variable ID that DrDeadRetries reads to override the default retry count.
        /// </summary>
        internal const string _cstrVarIdDrDreadRetries = "__DDC__DR_DEAD_RETRIES";

        /// <summary>
        /// Raised after every connect response with its success flag, once base handling and any
        /// error message are done.
        /// </summary>
        public delegate void delOnHandleConnectResponse(bool bSuccess);
        public event delOnHandleConnectResponse OnHandleConnectResponse;

        /// <summary>
        /// Created in OnInitialized and registered with the base; OnStateChange uses it to clear DR
        /// jobs, and OnRelease releases and nulls it.
        /// </summary>
        private CWHARTTransactionManagerFDTDR m_TransactionManager = null;

        /// <summary>
        /// Set by the cancel handler; if it is still set when the driver call returns, the worker
        /// suppresses the finished event. Workers reset it before and after each run.
        /// </summary>
        private bool _bUpDownloadCancelSuccess = false;
        /// <summary>
        /// True only while a worker is inside the driver's upload or download call, so the cancel
        /// handler reaches the driver only in that window.
        /// </summary>
        private bool _bUpDownloadActive = false;

        /// <summary>
        /// Source of every error text in this class; null before OnConfigured and after OnRelease.
        /// </summary>
        private LabelPool _labelPool = null;

        private UInt32 _cuiDrDeadRetriesDefault = 1;    // Default wert wenn kein Zugriff möglich

        public DDFDTFrameWorkComm()
        {
            // Allows up to 10 jobs to be pending in the base communication layer.
            base.Configuration.MaxPendingJobs = 10;
        }

        protected override void OnInitialized()
        {
            // Built from the base's FDT communication and DTM module and registered with the base
            // before base initialization runs.
            this.m_TransactionManager = new CWHARTTransactionManagerFDTDR(base.FdtCommunication, base.DTMModule, false);
            base.SetTransactionManager(m_TransactionManager);
            // Lets converter setup, the invalid-device flag reset and DR job cleanup follow the
            // DTM's state changes.
            base.DTMModule.Delegates.DelegateStateChanged += new CWGenericBase.DelegateStateChanged(OnStateChange);
            base.OnInitialized();
        }

        protected override void OnConfigured()
        {
            // The pool takes its texts from the gateway DTM's device driver; each label observed
            // below is later read through Text().
            _labelPool = new LabelPool((DTMModule as DDGatewayDTM).DeviceDriver);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_connect_to_device_failed);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_invalid_transaction);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_invalid_manufacturer);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_invalid_device_type_id);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_invalid_device_revision_id);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_invalid_command_response_pre);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_invalid_command_response_post);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_connect_to_device_failed_reason);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_communication_error_pre);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_communication_error_post);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_no_data_request);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_no_data_response);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_invalid_request_length);
            _labelPool.StartObservingLabel(DeviceDriver.enumTLO.label_fw_invalid_response_length);

            // Every channel receives this same pool instance before base configuration completes.
            foreach (CWChannel item in DTMModule.ChannelCollection)
            {
                (item as CDDFDTFrameworkChannel).SetLabelPool(_labelPool);
            }
            base.OnConfigured();
        }

        protected override void OnRelease()
        {
            // Base release runs first; the manager and pool are then released and nulled, so a
            // second call does nothing more for them.
            base.OnRelease();
            if (m_TransactionManager != null)
            {
                m_TransactionManager.Release();
                m_TransactionManager = null;
            }
            if(_labelPool != null)
            {
                _labelPool.Release();
                _labelPool = null;
            }
        }

        public override void GetDownloadTransactions(string invokeID, ref TransactionQueue TDownload, ref ITransactionCallback TCallback)
        {
            // The DTM module and invoke ID go to a thread-pool worker in a container and this
            // method returns at once; the ref queue and callback stay untouched, and
            // OnPerformDownload reports completion through the DTM's events.
            CallUpDownloadContainer container = new CallUpDownloadContainer(DTMModule, invokeID);
            ThreadPool.QueueUserWorkItem(new WaitCallback(OnPerformDownload), container);
        }

        public override void GetUploadTransactions(string invokeID, ref TransactionQueue TUpload, ref ITransactionCallback TCallback)
        {
            CallUpDownloadContainer container = new CallUpDownloadContainer(DTMModule, invokeID);
            // Same hand-off as download, with OnPerformUpload reporting through OnUploadFinished.
            ThreadPool.QueueUserWorkItem(new WaitCallback(OnPerformUpload), container);
        }

        public override bool GetValidationTransactions(ref TransactionQueue TValidation, ref ITransactionCallback TCallback)
        {
            // Command 0 is queued before command 106; both responses come back through
            // OnTransactionResponse as VALIDATION transactions.
            TValidation.Enqueue(HARTMakeTransaction(0));
            TValidation.Enqueue(HARTMakeTransaction(106));
            return true;
        }

        public override void OnTransactionResponse(BaseTransactionInfo TInfo)
        {
            // Only validation responses are examined; every other transaction type is ignored
            // here.
            switch (TInfo.TBlock.Type)
            {
                case TRANSACTION_TYPE.VALIDATION:
                    OnValidationTransactionResponse(TInfo);
                    break;
                default:
                    break;
            }
        }


        protected override bool HandleIDtmOnlineParameter_CancelAction(string invokeId)
        {
            // The cancel flag is set even when no transfer is running; the result becomes true
            // only when a driver transfer was active, otherwise the base result stands.
            bool bFunctionResult = base.HandleIDtmOnlineParameter_CancelAction(invokeId);
            _bUpDownloadCancelSuccess = true;

            if (_bUpDownloadActive)
            {
                (DTMModule as DDGatewayDTM).DeviceDriver.CancelUpDownload();
                _bUpDownloadActive = false;
                bFunctionResult = true;
            }
            return bFunctionResult;
        }

        protected override void HandleIFdtCommunicationEvent_OnConnectResponse(bool bConnectSuccessful, BaseCommConnectInfo CInfo)
        {
            base.HandleIFdtCommunicationEvent_OnConnectResponse(bConnectSuccessful, CInfo);
            if (bConnectSuccessful == false)
            {
                // If validation flagged an invalid device, it has already posted a specific error,
                // so the generic connect-failed message is skipped; without a gateway converter
                // the message is always sent.
                CWHARTGWXmlConverter _cWHARTGWXmlConverter = base.XMLConverter as CWHARTGWXmlConverter;
                bool bSendErrMsg = true;
                if (_cWHARTGWXmlConverter != null)
                {
                    bSendErrMsg = _cWHARTGWXmlConverter.InvalidDeviceDetected == false;
                }

                if (bSendErrMsg)
                {
                    DTMModule.Events.OnErrorMessage(_labelPool.Text(DeviceDriver.enumTLO.label_fw_connect_to_device_failed));
                }
            }
            // Subscribers learn the outcome only after base handling and any error message.
            if (OnHandleConnectResponse != null)
            {
                OnHandleConnectResponse(bConnectSuccessful);
            }
            // Debug C++ Online parameter 1 setzen
            if(bConnectSuccessful)
            {
                ((DDFDTFrameWorkMain)DTMModule).WriteValueToVariable("__DDC_ADDONS.0.__DDC__IDENTCHECKRESULT", 1);
            }
        }

        private void OnStateChange(FDT_STATE oldState, FDT_STATE newState)
        {
            switch (newState)
            {
                case FDT_STATE.CONNECTING:
                    // The converter is created only if none exists, so one installed through
                    // UpdateXmlConverter is kept.
                    if (XMLConverter == null)
                        base.SetXMLConverter = new CWHARTGWXmlConverter(base.Tracer);
                    break;
                case FDT_STATE.CONNECT_SUCCESSFUL:
                    // Clears any invalid-device flag left by an earlier validation, so a later
                    // failed connect posts the generic message again.
                    CWHARTGWXmlConverter converter = XMLConverter as CWHARTGWXmlConverter;
                    if (converter != null)
                        converter.SetInvalidDeviceDetectedFlag(false);
                    break;
                case FDT_STATE.DISCONNECTED:        // alle noch stehenden DR Jobs entfernen
                    // DR jobs are cleared only when leaving an online, transfer or validation
                    // state; disconnects from other states leave the manager alone.
                    if (oldState == FDT_STATE.ONLINE || oldState == FDT_STATE.DOWNLOADING || oldState == FDT_STATE.UPLOADING || oldState == FDT_STATE.VALIDATION)
                    {
                        // The field is read once into a local so the null check and the call use
                        // the same reference.
                        CWHARTTransactionManagerFDTDR _TransactionManager = this.m_TransactionManager;
                        if (_TransactionManager != null)
                        {
                            _TransactionManager.ClearAllDRJobs();
                        }
                    }
                    break;
            }
        }

        private void OnPerformUpload(object o)
        {
            // The invoke ID is captured first because the finished event must echo it.
            string _pendingUploadDownload = (o as CallUpDownloadContainer).m_invokeID;
            // Clearing the flag before marking the transfer active keeps a cancel left over from
            // an earlier run from suppressing this run's event.
            _bUpDownloadCancelSuccess = false;
            _bUpDownloadActive = true;
            // Blocks this worker until the driver call returns; the cancel handler may call
            // CancelUpDownload meanwhile.
            bool bUploadFinishedResult = ((o as CallUpDownloadContainer).m_o as DDGatewayDTM).DeviceDriver.PerformUploadFromDevice();
            _bUpDownloadActive = false;
            // A cancelled transfer raises no finished event; the flag is cleared again afterwards
            // for the next run.
            if (_bUpDownloadCancelSuccess == false)
                ((o as CallUpDownloadContainer).m_o as DDGatewayDTM).Events.OnUploadFinished(_pendingUploadDownload, bUploadFinishedResult);
            _bUpDownloadCancelSuccess = false;
        }


        // This method is executed when Download button is pressed
        private void OnPerformDownload(object o)
        {
            // Mirrors OnPerformUpload but calls PerformDownloadToDevice and raises
            // OnDownloadFinished.
            string _pendingUploadDownload = (o as CallUpDownloadContainer).m_invokeID;
            _bUpDownloadCancelSuccess = false;
            _bUpDownloadActive = true;
            bool bDownloadFinishedResult = ((o as CallUpDownloadContainer).m_o as DDGatewayDTM).DeviceDriver.PerformDownloadToDevice();
            _bUpDownloadActive = false;
            if (_bUpDownloadCancelSuccess == false)
                ((o as CallUpDownloadContainer).m_o as DDGatewayDTM).Events.OnDownloadFinished(_pendingUploadDownload, bDownloadFinishedResult);
            _bUpDownloadCancelSuccess = false;
        }

        private void OnValidationTransactionResponse(BaseTransactionInfo TInfo)
        {
            // An empty string means success; any text stored here fails the block and posts an
            // error below.
            string strError = "";
            HARTTransactionInfo HInfo = TInfo as HARTTransactionInfo;
            bool bInvalidDeviceDetected = false;
            // A response that is not HART cannot be checked and counts as an invalid transaction.
            if (HInfo == null)
            {
                strError = _labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_transaction);
            }
            else
            {
                switch (HInfo.Command)
                {
                    case 0:
                        // CHARTCmd0 parses the command 0 response and supplies its own error text
                        // when the response is invalid.
                        CHARTCmd0 cHARTCmd0 = new CHARTCmd0(Tracer, HInfo, _labelPool);
                        if (cHARTCmd0.ValidResponse == false)
                        {
                            strError = cHARTCmd0.ErrorMsg;
                            break;
                        }

                            // Checks run in the order manufacturer, device type, revision, and the
                            // first mismatch breaks out of the switch, so only one is reported. An
                            // expected value that fails to convert becomes -1; for example a DTM
                            // manufacturer ID of "26" gives 26, and a device reporting 26 moves on
                            // to the device-type check.
                            int iCmpValue = -1;
                            try
                            {
                                iCmpValue = Convert.ToInt32(DTMModule.ThisDeviceType.ManufacturerId);
                            }
                            catch
                            {
                                iCmpValue = -1;
                            }
                            if(cHARTCmd0.ManufacturerId != iCmpValue)
                            {
                                // The label is a format string that receives the expected value as
                                // {0} and the reported value as {1}.
                                strError = string.Format(_labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_manufacturer), iCmpValue, cHARTCmd0.ManufacturerId);
                                // Only identity mismatches mark an invalid device; parse and
                                // transaction errors do not.
                                bInvalidDeviceDetected = true;
                                break;
                            }
                            try
                            {
                                iCmpValue = Convert.ToInt32(DTMModule.ThisDeviceType.DeviceTypeId);
                            }
                            catch
                            {
                                iCmpValue = -1;
                            }
                            if(cHARTCmd0.DeviceTypeId != iCmpValue)
                            {
                                strError = string.Format(_labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_device_type_id), iCmpValue, cHARTCmd0.DeviceTypeId);
                                bInvalidDeviceDetected = true;
                                break;
                            }
                            try
                            {
                                iCmpValue = Convert.ToInt32(DTMModule.ThisDeviceType.DeviceTypeRev);
                            }
                            catch
                            {
                                iCmpValue = -1;
                            }
                            if(cHARTCmd0.DeviceRevison != iCmpValue)
                            {
                                strError = string.Format(_labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_device_revision_id), iCmpValue, cHARTCmd0.DeviceRevison);
                                bInvalidDeviceDetected = true;
                                break;
                            }

                            
                            break;
                        // The command 106 response is accepted without checks.
                        case 106:
                            break;
                        default:
                            // Any other command is rejected, with its command response code placed
                            // between the pre and post label texts.
                            strError = _labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_command_response_pre) + HInfo.CommandResponse.ToString() + _labelPool.Text(DeviceDriver.enumTLO.label_fw_invalid_command_response_post);
                            break;

                }
            }
            if(strError != "")
            {
                // Setting the converter flag makes the connect response handler skip its generic
                // message, since the specific one is posted below.
                if (bInvalidDeviceDetected)
                {
                    CWHARTGWXmlConverter _cWHARTGWXmlConverter = base.XMLConverter as CWHARTGWXmlConverter;
                    if (_cWHARTGWXmlConverter != null)
                    {
                        _cWHARTGWXmlConverter.SetInvalidDeviceDetectedFlag(bInvalidDeviceDetected);
                    }
                }
                // The block result is set to a communications error, and the reason label is
                // prefixed to the specific error text.
                TInfo.TBlock.BlockResult = BLOCK_RESULT.BR_COMMUNICATIONS_ERROR;
                base.DTMModule.Events.OnErrorMessage(_labelPool.Text(DeviceDriver.enumTLO.label_fw_connect_to_device_failed_reason) + " " + strError);
            }
        }

        internal void UpdateXmlConverter(BaseCommXMLConverter converter)
        {
            // Replaces the base XML converter; OnStateChange then keeps it on the next connect
            // instead of creating its own.
            SetXMLConverter = converter;
        }
    }
}
