using System;
using System.Threading;

namespace ZenbeFen.JobManager
{
    /// <summary>
    /// Runs one step of a job. bSynchronous is true when a caller waits for the job in
    /// clsJobManager.RunJob and false when the job was queued with QueueJob. A step that returns
    /// false ends the job as CANCELED.
    /// </summary>
    public delegate bool delAsyncJobExecute(clsAsyncJob job, bool bSynchronous);

    /// <summary>
    /// A job for clsJobManager: its priority, name and executor. The executor runs once; a step
    /// that calls ChangeStatus(WaitingForJobManager) is run again after Awake().
    /// </summary>
    public class clsAsyncJob
    {
        public enum enumPriority
        {
            Medium,
        }

        /// <summary>
        /// State a running step asks for.
        /// </summary>
        public enum enumStatus
        {
            WaitingForJobManager,
        }

        public enum enumAsyncJobState
        {
            CANCELED = -1,
            CREATED = 0,
            QUEUED,
            RUNNING,
            WAITING,
            FINISHED,
        }

        private readonly object _oLock = new object();
        private readonly enumPriority _ePriority;
        private readonly int _iPriority;
        private readonly string _strName;
        private readonly delAsyncJobExecute _delExecute;
        private readonly AutoResetEvent _evWake = new AutoResetEvent(false);
        private readonly ManualResetEvent _evDone = new ManualResetEvent(false);
        private enumAsyncJobState _eState = enumAsyncJobState.CREATED;
        private bool _bSynchronous;
        private int _iErrorCode;
        private string _strErrorText;

        public clsAsyncJob(int iPriority, string strName, delAsyncJobExecute delExecute)
            : this(enumPriority.Medium, iPriority, strName, delExecute)
        {
        }

        public clsAsyncJob(enumPriority ePriority, int iPriority, string strName, delAsyncJobExecute delExecute)
        {
            _ePriority = ePriority;
            _iPriority = iPriority;
            _strName = strName;
            _delExecute = delExecute;
        }

        public enumAsyncJobState Status
        {
            get { lock (_oLock) { return _eState; } }
        }

        /// <summary>
        /// Called by a running step: after the step returns, the job waits for Awake() and then
        /// runs its executor again. Returns false when the job is not running.
        /// </summary>
        public bool ChangeStatus(enumStatus eStatus)
        {
            lock (_oLock)
            {
                if (eStatus != enumStatus.WaitingForJobManager || _eState != enumAsyncJobState.RUNNING)
                {
                    return false;
                }
                _eState = enumAsyncJobState.WAITING;
                return true;
            }
        }

        /// <summary>
        /// Wakes a waiting job, from any thread; its executor runs again on the manager's thread.
        /// </summary>
        public void Awake()
        {
            _evWake.Set();
        }

        public void SetError(int iErrorCode, string strErrorText)
        {
            lock (_oLock)
            {
                _iErrorCode = iErrorCode;
                _strErrorText = strErrorText;
            }
        }

        /// <summary>
        /// Orders the queue: a job goes behind every job of the same or a higher priority.
        /// </summary>
        internal bool RunsBefore(clsAsyncJob other)
        {
            return _ePriority > other._ePriority
                || (_ePriority == other._ePriority && _iPriority > other._iPriority);
        }

        internal WaitHandle WakeHandle
        {
            get { return _evWake; }
        }

        internal void Queue(bool bSynchronous)
        {
            lock (_oLock)
            {
                _bSynchronous = bSynchronous;
                _eState = enumAsyncJobState.QUEUED;
                _evDone.Reset();
            }
        }

        /// <summary>
        /// Runs the executor once. An exception of the executor ends the job as a failed step.
        /// Returns the text of the error when the job ended as CANCELED, else null.
        /// </summary>
        internal string RunStep()
        {
            lock (_oLock)
            {
                _eState = enumAsyncJobState.RUNNING;
            }
            bool bOk;
            try
            {
                bOk = _delExecute(this, _bSynchronous);
            }
            catch (Exception e)
            {
                SetError(-1, e.ToString());
                bOk = false;
            }
            lock (_oLock)
            {
                if (!bOk)
                {
                    _eState = enumAsyncJobState.CANCELED;
                    _evDone.Set();
                    return String.Format("job {0} canceled: {1} {2}", _strName, _iErrorCode, _strErrorText);
                }
                if (_eState != enumAsyncJobState.WAITING)
                {
                    _eState = enumAsyncJobState.FINISHED;
                    _evDone.Set();
                }
                return null;
            }
        }

        internal bool WaitDone(int iTimeout)
        {
            return _evDone.WaitOne(iTimeout);
        }
    }
}
