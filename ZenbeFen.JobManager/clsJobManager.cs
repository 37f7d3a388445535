using System;
using System.Collections.Generic;
using System.Threading;
using BrinoLin.Infrastructure.Logging;

namespace ZenbeFen.JobManager
{
    /// <summary>
    /// Runs jobs one after the other in the order they were queued (a higher priority goes
    /// first). Created on a UI thread, the jobs run on that thread; with bOwnThread, or created
    /// on a thread without a message loop, they run on a worker thread. A job that waits for its
    /// Awake() holds back the jobs behind it. iTimeout (milliseconds, -1 = no limit) bounds how
    /// long RunJob waits.
    /// </summary>
    public class clsJobManager
    {
        private readonly clsInvokeManager _invoker;
        private readonly int _iTimeout;
        private readonly string _strName;
        private readonly List<clsAsyncJob> _queue = new List<clsAsyncJob>();
        private clsAsyncJob _current;

        public clsJobManager(bool bOwnThread, int iTimeout, Type owner, string strName)
        {
            _iTimeout = iTimeout;
            _strName = owner.Name + ": " + strName;
            _invoker = new clsInvokeManager(bOwnThread, _strName);
        }

        public void QueueJob(clsAsyncJob job)
        {
            Enqueue(job, false);
        }

        /// <summary>
        /// Runs the job and returns when it has completed or was canceled (see its Status); false
        /// when the time limit passed first. Called on the jobs' own thread, the job runs at once
        /// on that thread, since waiting for the queue there would never end.
        /// </summary>
        public bool RunJob(clsAsyncJob job, clsInvokeManager.enumSyncWaitMethod eWaitMethod)
        {
            if (_invoker.InvokeRequired)
            {
                Enqueue(job, true);
                return job.WaitDone(_iTimeout);
            }
            job.Queue(true);
            do
            {
                Report(job.RunStep());
            }
            while (job.Status == clsAsyncJob.enumAsyncJobState.WAITING && job.WakeHandle.WaitOne(_iTimeout));
            return job.WaitDone(0);
        }

        private void Enqueue(clsAsyncJob job, bool bSynchronous)
        {
            job.Queue(bSynchronous);
            lock (_queue)
            {
                int i = 0;
                while (i < _queue.Count && !job.RunsBefore(_queue[i]))
                {
                    i++;
                }
                _queue.Insert(i, job);
            }
            _invoker.BeginInvoke(RunNext);
        }

        private void RunNext()
        {
            clsAsyncJob job;
            lock (_queue)
            {
                if (_current != null || _queue.Count == 0)
                {
                    return;
                }
                job = _current = _queue[0];
                _queue.RemoveAt(0);
            }
            Step(job);
        }

        private void Step(clsAsyncJob job)
        {
            Report(job.RunStep());
            if (job.Status == clsAsyncJob.enumAsyncJobState.WAITING)
            {
                ThreadPool.RegisterWaitForSingleObject(job.WakeHandle,
                    delegate { _invoker.BeginInvoke(delegate { Step(job); }); }, null, Timeout.Infinite, true);
                return;
            }
            lock (_queue)
            {
                _current = null;
            }
            _invoker.BeginInvoke(RunNext);
        }

        private void Report(string strError)
        {
            if (strError != null)
            {
                Log.Error(this, _strName + ": " + strError);
            }
        }
    }
}
