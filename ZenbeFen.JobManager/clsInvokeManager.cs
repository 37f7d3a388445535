using System;
using System.Collections.Generic;
using System.Threading;

namespace ZenbeFen.JobManager
{
    /// <summary>
    /// Hands work to the thread the jobs run on, one item at a time in the order it came: the
    /// UI thread the job manager was created on (its WinForms synchronization context), so that
    /// jobs may touch its controls, or else a worker thread that runs while work is waiting.
    /// </summary>
    public class clsInvokeManager
    {
        public enum enumSyncWaitMethod
        {
            /// <summary>Wait until the job has completed or was canceled.</summary>
            WAIT_COMPLETE_UNTIL_CANCELED,
        }

        private readonly SynchronizationContext _context;
        private readonly Thread _threadContext;
        private readonly string _strName;
        private readonly Queue<Action> _queue = new Queue<Action>();
        private Thread _threadWorker;

        internal clsInvokeManager(bool bOwnThread, string strName)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            // The plain SynchronizationContext posts to the thread pool, which keeps no order.
            if (!bOwnThread && context != null && context.GetType() != typeof(SynchronizationContext))
            {
                _context = context;
                _threadContext = Thread.CurrentThread;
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
                Thread current = Thread.CurrentThread;
                if (_context != null)
                {
                    return current != _threadContext;
                }
                lock (_queue)
                {
                    return current != _threadWorker;
                }
            }
        }

        internal void BeginInvoke(Action action)
        {
            if (_context != null)
            {
                _context.Post(delegate { action(); }, null);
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
