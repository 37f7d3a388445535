/*
 * Holds the state of an asynchronous SDK operation: owner and worker data, status, error text and
 * result. It raises StatusChanged when Status is set to a value different from the last one
 * notified, marshalled to the parent control's thread when one is given.
 */
using System;
using SDKTYPELIBLib;

namespace ZenbeFen.GenericUI.Framework.SdkLayer
{
    [Serializable]
    public class CSdkAsyncStatus : ISDKAsyncStatus
    {
        object _oOwnerData = null;
        enumSDKAsyncStatus _enStatus = CSdkHelper._enDefaultAsyncStatus;
        /// <summary>
        /// Tracks the last status reported to subscribers, so setting the same status again raises
        /// no event.
        /// </summary>
        enumSDKAsyncStatus _enStatusLastNotified = CSdkHelper._enDefaultAsyncStatus;
        string _strErrorInformation = string.Empty;
        object _oWorkerData = null;
        object _oResult = null;

        System.Windows.Forms.Control _pParentControl = null;

        public CSdkAsyncStatus()
        {
        }

        public CSdkAsyncStatus(System.Windows.Forms.Control pParentControl)
        {
            _pParentControl = pParentControl;
        }

        #region ISDKAsyncStatus Members

        public object OwnerData
        {
            get
            {
                return _oOwnerData;
            }
            set
            {
                _oOwnerData = value;
            }
        }

        public enumSDKAsyncStatus Status
        {
            get
            {
                return _enStatus;
            }
            set
            {
                // The status is stored before notifying, so handlers see the new value.
                _enStatus = value;
                OnStatusChanged();
            }
        }

        public string ErrorInformation
        {
            get
            {
                return _strErrorInformation;
            }
            set
            {
                _strErrorInformation = value;
            }
        }

        public object WorkerData
        {
            get
            {
                return _oWorkerData;
            }
            set
            {
                _oWorkerData = value;
            }
        }

        public object Result
        {
            get
            {
                return _oResult;
            }
            set
            {
                _oResult = value;
            }
        }
        public event EventHandler StatusChanged;

        private void OnStatusChanged()
        {
            if (_pParentControl != null && _pParentControl.InvokeRequired)
            {
                // The notification is re-posted to the control's thread. Since it reads _enStatus
                // only when it runs, two quick sets may yield a single event carrying the latest
                // status.
                _pParentControl.BeginInvoke(new System.Windows.Forms.MethodInvoker(OnStatusChanged));
            }
            else
            {
                EventHandler eh = StatusChanged;
                // With no subscribers the last notified status is not updated, so a later set can
                // still report a change to a handler that subscribed afterwards.
                if (eh != null && _enStatus != _enStatusLastNotified)
                {
                    _enStatusLastNotified = _enStatus;
                    eh(this, EventArgs.Empty);
                }
            }
        }

        #endregion
    }
}
