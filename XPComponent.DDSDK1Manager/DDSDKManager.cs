using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CWBaseDefinitions;
using CWGenericBase;
using DeviceDriver;
using DeviceDriverAccess;
using Types;
using SDKTYPELIBLib;
using ZenbeFen.Communication;

namespace XPComponent.DDSDK1Manager
{
    /// <summary>The communication module of a DTM whose device sits on a channel of its parent's gateway (014's
    /// module on 012's slot): the driver's commands go to the gateway wrapped for that channel and come back
    /// unwrapped.</summary>
    public interface IGatewayTransfer
    {
        /// <summary>Wraps the driver's command for the gateway; send sends a command as it is and waits for the
        /// answer (for what the wrapping must ask the gateway first). False where it cannot.</summary>
        bool ConvertToGw(HARTTransactionInfo transaction, Func<HARTTransactionInfo, bool> send);

        /// <summary>Unwraps the gateway's answer into the device's (response code, device status, data); false
        /// where it holds none.</summary>
        bool ConvertFromGw(HARTTransactionInfo transaction);
    }

    /// <summary>The host of a DTM's device driver (the DTM's "SDKManager" component): the driver's requests to
    /// go online start the DTM's connect, its HART commands go through the DTM's transaction manager and its
    /// messages and progress go to the frame.</summary>
    public class DDSDKManager : ISDKManager, ISDKOnlineRequest, ISDKUserInteraction, ISDKDDInformation3, IHartTransport, IDTMComponent
    {
        /// <summary>How long a command waits for a connect the driver asked for (ms).</summary>
        public const int TransferTimeout = 30000;

        /// <summary>How often a command waiting for its answer checks that the DTM is still connected (ms).</summary>
        private const int StateCheckInterval = 1000;

        /// <summary>HART command 31, which carries an expanded (16-bit) command.</summary>
        private const ushort ExpandedCommand = 31;

        private CWBaseDTM _dtm;

        public void SetDTM(CWBaseDTM dtm)
        {
            _dtm = dtm;
        }

        #region ISDKManager
        public ISDKDDInformation DDInformation
        {
            get { return this; }
        }

        /// <summary>The user interface's writes and methods, run by the DTM's device driver.</summary>
        public ISDKDDProcessing DDProcessing
        {
            get { return new DriverProcessing(Driver); }
        }

        /// <summary>The driver's object of that name (its TLO) in the offline or the online data set; null when the
        /// driver has none.</summary>
        public ISDKDDObjectID GetObjectID(enumSDKAccessType enAccess, string strDDIdentifier)
        {
            IDeviceDriver driver = Driver;
            short tlo = driver.GetTLOId(strDDIdentifier);
            return tlo == 0 ? null : new DriverObjectId(strDDIdentifier, tlo, driver.GetTLOKind(tlo),
                enAccess == enumSDKAccessType.enumSdkAccessOffline ? eOnOfflineIdx.Offline : eOnOfflineIdx.online);
        }

        public ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pObjectID)
        {
            return new DriverObjectObserver(Driver, (DriverObjectId)pObjectID);
        }

        private IDeviceDriver Driver
        {
            get { return ((DDGatewayDTM)_dtm).DeviceDriver; }
        }

        /// <summary>The driver lives as long as the DTM: it may not be destroyed on its own.</summary>
        public enumSDKQueryDisconnectResult DestroyModule(string moduleID)
        {
            return enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT;
        }
        #endregion

        /// <summary>The driver needs the device: the DTM connects when it is offline.</summary>
        public void RequestOnlineConnection(string moduleID, bool bRequest, object varArgument)
        {
            if (bRequest && _dtm.CurrentState == FDT_STATE.DISCONNECTED)
            {
                _dtm.CommModule.ConnectRequest();
            }
        }

        #region ISDKUserInteraction
        public void ErrorMessage(string moduleID, string strMessage)
        {
            _dtm.Events.OnErrorMessage(strMessage);
        }

        /// <summary>Asks the user while the frame lets the DTM open its own dialogs (No answers as Cancel);
        /// else the text goes to the frame as a message and the default button answers.</summary>
        public enumSDKMessageBoxButton MessageBox(string moduleID, string strText, enumSDKMessageBoxTypes enType, enumSDKMessageBoxButtonGroup enButtons,
            enumSDKMessageBoxButton enDefaultButton)
        {
            if (!PrivateDialogEnabled())
            {
                _dtm.Events.OnErrorMessage(strText);
                return enDefaultButton;
            }
            MessageBoxButtons buttons = enButtons == enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_OkCancel ? MessageBoxButtons.OKCancel
                : enButtons == enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_YesNo ? MessageBoxButtons.YesNo : MessageBoxButtons.OK;
            MessageBoxIcon icon = enType == enumSDKMessageBoxTypes.enumSDKMsgBox_Exclamation ? MessageBoxIcon.Exclamation
                : enType == enumSDKMessageBoxTypes.enumSDKMsgBox_Question ? MessageBoxIcon.Question : MessageBoxIcon.None;
            DialogResult answer = System.Windows.Forms.MessageBox.Show(strText, _dtm.DtmDeviceName, buttons, icon);
            return answer == DialogResult.Yes ? enumSDKMessageBoxButton.enumSDKMsgBtn_Yes
                : answer == DialogResult.OK ? enumSDKMessageBoxButton.enumSDKMsgBtn_Ok : enumSDKMessageBoxButton.enumSDKMsgBtn_Cancel;
        }

        public bool PrivateDialogEnabled()
        {
            CWGenericDataType show = _dtm.BOModule.GetObject(DATASET.CWT_STANDARD, (int)CWBaseDTM.eConfigData.SHOW_PRIVATE_DIALOG);
            return show != null && Convert.ToBoolean(show.Value);
        }

        public void ProgressBar(string moduleID, string strText, short shPercent, bool bVisible)
        {
            _dtm.Events.OnProgress(strText, shPercent, bVisible);
        }
        #endregion

        #region ISDKDDInformation
        public string DataPath
        {
            get { return _dtm.DtmDataPath; }
        }

        public string LanguageIdentifier
        {
            get { return new System.Globalization.CultureInfo(_dtm.LanguageId).TwoLetterISOLanguageName; }
        }

        public string CompilationTime
        {
            get { return System.IO.File.GetLastWriteTime(_dtm.GetType().Assembly.Location).ToString("yyyy-MM-dd HH:mm:ss"); }
        }

        public string DtmVersion
        {
            get { return _dtm.AssemblyVersion.ToString(); }
        }
        #endregion

        /// <summary>Sends the HART command through the DTM's communication (wrapped where the communication module
        /// is an IGatewayTransfer) and waits for the answer: response code, device status, data; null when it failed
        /// or the DTM went offline.</summary>
        public byte[] Transfer(ushort usCmdNo, byte[] request)
        {
            WaitWhileConnecting();
            CWBaseDeviceComm comm = _dtm.CommModule as CWBaseDeviceComm;
            if (comm == null || comm.TransactionManager == null)
            {
                return null;
            }
            IGatewayTransfer gateway = comm as IGatewayTransfer;
            // Sent straight to the device, an expanded command goes out as command 31 with its 16-bit number first
            // (a HART command number is one byte); a gateway transfer wraps it itself.
            bool bExpanded = gateway == null && usCmdNo > 255;
            if (bExpanded)
            {
                request = new[] { (byte)(usCmdNo >> 8), (byte)usCmdNo }.Concat(request).ToArray();
            }
            HARTTransactionInfo transaction = new HARTTransactionInfo(Guid.NewGuid().ToString(), comm.CommunicationReference, bExpanded ? ExpandedCommand : usCmdNo, request);
            if ((gateway != null && !gateway.ConvertToGw(transaction, t => Send(comm, t))) || !Send(comm, transaction)
                || (gateway != null && !gateway.ConvertFromGw(transaction)))
            {
                return null;
            }
            List<byte> response = new List<byte> { (byte)transaction.CommandResponse, (byte)transaction.DeviceStatus };
            response.AddRange((transaction.DataResponse ?? new byte[0]).Skip(bExpanded ? 2 : 0));
            return response.ToArray();
        }

        /// <summary>Sends the transaction as it is and waits for the parent's answer; false when none came.</summary>
        private bool Send(CWBaseDeviceComm comm, HARTTransactionInfo transaction)
        {
            Answer answer = new Answer();
            return comm.TransactionManager.TransactionRequest(transaction, answer) && Answered(answer)
                && transaction.CommError == COMMUNICATION_ERROR.TRANSACTION_RESPONSE;
        }

        /// <summary>Waits for the transaction manager's answer as long as it takes (busy retries and the user's
        /// choice in the retry dialog included) while the DTM stays connected.</summary>
        private bool Answered(Answer answer)
        {
            while (!answer.Done.WaitOne(StateCheckInterval))
            {
                if (_dtm.CurrentState == FDT_STATE.DISCONNECTED)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>A command the driver sends while the connect it asked for runs goes out once the DTM is online
        /// (or fails once the connect failed).</summary>
        private void WaitWhileConnecting()
        {
            ManualResetEvent settled = new ManualResetEvent(false);
            DelegateStateChanged changed = (oldState, newState) =>
            {
                if (newState == FDT_STATE.ONLINE || newState == FDT_STATE.DISCONNECTED)
                {
                    settled.Set();
                }
            };
            _dtm.Delegates.DelegateStateChanged += changed;
            FDT_STATE state = _dtm.CurrentState;
            if (state == FDT_STATE.CONNECTING || state == FDT_STATE.CONNECT_SUCCESSFUL || state == FDT_STATE.VALIDATION)
            {
                settled.WaitOne(TransferTimeout);
            }
            _dtm.Delegates.DelegateStateChanged -= changed;
        }

        /// <summary>Signals the answer of one transaction.</summary>
        private sealed class Answer : ITransactionCallback
        {
            public readonly ManualResetEvent Done = new ManualResetEvent(false);

            public void OnTransactionResponse(BaseTransactionInfo transaction)
            {
                Done.Set();
            }

            public void OnTransactionBlockStateChange(TransactionBlock block, TBLOCK_STATE state)
            {
                if (state == TBLOCK_STATE.FINISHED)
                {
                    Done.Set();
                }
            }
        }
    }
}
