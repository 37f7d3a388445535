using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace ZenbeFen.JobManager
{
    /// <summary>
    /// Hands work to the thread the jobs run on, one item at a time in the order it came: the
    /// UI thread the job manager was created on (a thread that holds WinForms controls), so that
    /// jobs may touch its controls, or else a worker thread that runs while work is waiting.
    /// </summary>
    public class clsInvokeManager
    {
        public enum enumSyncWaitMethod
        {
            /// <summary>Wait until the job has completed or was canceled.</summary>
            WAIT_COMPLETE_UNTIL_CANCELED,
        }

        private readonly Control _marshal;
        private readonly string _strName;
        private readonly Queue<Action> _queue = new Queue<Action>();
        private Thread _threadWorker;

        internal clsInvokeManager(bool bOwnThread, string strName)
        {
            // A control of its own marshals to this thread: Mono's WindowsFormsSynchronizationContext
            // posts to the first UI thread of the process, whichever thread it was taken on.
            if (!bOwnThread && SynchronizationContext.Current is WindowsFormsSynchronizationContext)
            {
                _marshal = new Control();
                _marshal.CreateControl();
            }
            _strName = strName;
        }

        /// <summary>
        /// True when the calling thread is not the one the jobs run on.
        /// </summary>
        internal bool InvokeRequired
        {
            get
            {
                if (_marshal != null)
                {
                    return _marshal.InvokeRequired;
                }
                lock (_queue)
                {
                    return Thread.CurrentThread != _threadWorker;
                }
            }
        }

        internal void BeginInvoke(Action action)
        {
            if (_marshal != null)
            {
                _marshal.BeginInvoke(action);
                return;
            }
            lock (_queue)
            {
                _queue.Enqueue(action);
                if (_threadWorker != null)
                {
                    return;
                }
                _threadWorker = new Thread(RunQueue);
                _threadWorker.IsBackground = true;
                _threadWorker.Name = _strName;
            }
            _threadWorker.Start();
        }

        private void RunQueue()
        {
            while (true)
            {
                Action action;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        _threadWorker = null;
                        return;
                    }
                    action = _queue.Dequeue();
                }
                action();
            }
        }
    }
}
