using System;
using System.Collections.Generic;
using System.Threading;
using CWBaseDefinitions;
using CWGenericBase;
using CWStdComDTM.Job;
using ZenbeFen.JobManager;

namespace CWStdComDTM
{
    /// <summary>Comm module of a driver DTM: its own thread hands every added job to ManageJob in order; the
    /// answers to the children (clsConnectJob, clsDisconnectJob, clsTransactionJob) run in order on a job
    /// manager of their own through StartJob.</summary>
    public abstract class CStdDriverComm : CWBaseComm
    {
        public enum enumLogMessageType
        {
            CE_LOG_ERROR,
            CE_LOG_INFORMATIONAL,
        }

        /// <summary>How the comm module connects.</summary>
        public class CommConfiguration
        {
            public CommConfiguration()
            {
                PerformTransactionsOnDisconnect = true;
            }

            /// <summary>When false, a disconnect drops the transactions of its connection still waiting in the
            /// queue (they end as ERROR).</summary>
            public bool PerformTransactionsOnDisconnect { get; set; }

            /// <summary>The DTM connects to its devices itself, not through a parent channel.</summary>
            public bool DirectConnect { get; set; }
        }

        private const int MaxLogLength = 65536;

        private readonly LinkedList<ICommonJob> _jobs = new LinkedList<ICommonJob>();
        private readonly AutoResetEvent _trigger = new AutoResetEvent(false);
        private Thread _thread;
        private volatile bool _stop;
        private clsJobManager _responses;

        protected CStdDriverComm()
        {
            Configuration = new CommConfiguration();
        }

        public CommConfiguration Configuration { get; private set; }

        /// <summary>Queues the job behind the others.</summary>
        public bool AddJob(ICommonJob job)
        {
            return Enqueue(job, false);
        }

        /// <summary>Queues the job before all others.</summary>
        public bool AddJobAsFirst(ICommonJob job)
        {
            return Enqueue(job, true);
        }

        /// <summary>Queues the answer of a job to its child.</summary>
        public void AddJob(clsAsyncJob job)
        {
            _responses.QueueJob(job);
        }

        /// <summary>Runs a job of the comm module's own queue.</summary>
        public abstract void ManageJob(ICommonJob job);

        /// <summary>Called on the thread that set the job's new state.</summary>
        public virtual void OnJobStatusChange(ICommonJob job)
        {
            Tracer.Trace(TRACE_MODULE.TM_DTMDRIVER, TRACE_LEVEL.NORMAL, job.ID + " " + job.JobState + " (error " + job.ErrorCode + ")");
        }

        /// <summary>Sends the answer of a finished job to the child that asked for it.</summary>
        public bool StartJob(clsAsyncJob job, bool synchronous)
        {
            clsConnectJob connect = job as clsConnectJob;
            clsDisconnectJob disconnect = job as clsDisconnectJob;
            clsTransactionJob transaction = job as clsTransactionJob;
            if (connect != null)
            {
                CStdDriverConnectJob j = connect.Job;
                CStdDriverChannel channel = (CStdDriverChannel)j.Channel;
                bool ok = j.JobState == enumJobState.FINISHED;
                string response = channel.XMLConverter.BuildXMLConnectResponseFromJob(ok, j);
                if (ok)
                {
                    channel.AddCommLink(j.CommRef, j.Callback);
                }
                j.Callback.OnConnectResponse(j.InvokeID, response);
            }
            else if (disconnect != null)
            {
                CStdDriverDisconnectJob j = disconnect.Job;
                CStdDriverChannel channel = (CStdDriverChannel)j.Channel;
                string response = channel.XMLConverter.BuildXMLDisconnectResponseFromJob(j.JobState == enumJobState.FINISHED, j);
                channel.RemoveCommLink(j.CommRef);
                if (j.Callback != null)
                {
                    j.Callback.OnDisconnectResponse(j.InvokeID, response);
                }
            }
            else if (transaction != null)
            {
                CStdDriverTransactionJob j = transaction.Job;
                CStdDriverChannel channel = (CStdDriverChannel)j.Channel;
                string response;
                if (j.JobState == enumJobState.FINISHED)
                {
                    response = channel.XMLConverter.BuildXMLTransactionResponseFromJob(j.CommRef, j);
                }
                else
                {
                    channel.XMLConverter.ConvertFailedTransactionResponse(j, COMMUNICATION_ERROR.failed);
                    response = j.FieldbusFrameResponse;
                }
                Jigfdt.Fdt100.IFdtCommunicationEvents callback = channel.GetCommCallback(j.CommRef);
                if (callback != null)
                {
                    callback.OnTransactionResponse(j.InvokeID, response);
                }
            }
            return connect != null || disconnect != null || transaction != null;
        }

        /// <summary>Appends the message to the DTM's communication log (the "CommunicationLog" variable).</summary>
        public void AddLog(string message, enumLogMessageType type)
        {
            CWGenericDataType log = BOModule.GetObject(DATASET.CWT_STANDARD, (int)CWBaseDTM.eConfigData.COMM_LOG);
            if (log != null)
            {
                string text = log.String + DateTime.Now.ToString("HH:mm:ss.fff") + " " + type + ": " + message + "\n";
                log.Value = text.Length > MaxLogLength ? text.Substring(text.Length - MaxLogLength) : text;
            }
        }

        protected override void OnInitialized()
        {
            _responses = new clsJobManager(true, -1, GetType(), "channel responses");
            _thread = new Thread(Run) { IsBackground = true, Name = GetType().Name + " jobs" };
            _thread.Start();
        }

        protected override void OnRelease()
        {
            _stop = true;
            _trigger.Set();
            if (_thread != null && _thread != Thread.CurrentThread)
            {
                _thread.Join();
            }
            _thread = null;
        }

        private bool Enqueue(ICommonJob job, bool first)
        {
            if (_stop)
            {
                return false;
            }
            CStdDriverJob driverJob = job as CStdDriverJob;
            if (driverJob != null)
            {
                driverJob.Owner = this;
            }
            List<ICommonJob> dropped = new List<ICommonJob>();
            lock (_jobs)
            {
                if (job is CStdDriverDisconnectJob && !Configuration.PerformTransactionsOnDisconnect)
                {
                    dropped = DropTransactions(((CStdDriverDisconnectJob)job).CommRef);
                }
                if (first)
                {
                    _jobs.AddFirst(job);
                }
                else
                {
                    _jobs.AddLast(job);
                }
            }
            foreach (ICommonJob transaction in dropped)
            {
                transaction.JobState = enumJobState.ERROR;
            }
            _trigger.Set();
            return true;
        }

        private List<ICommonJob> DropTransactions(string commRef)
        {
            List<ICommonJob> dropped = new List<ICommonJob>();
            foreach (ICommonJob queued in _jobs)
            {
                CStdDriverTransactionJob transaction = queued as CStdDriverTransactionJob;
                if (transaction != null && transaction.CommRef == commRef)
                {
                    dropped.Add(transaction);
                }
            }
            foreach (ICommonJob transaction in dropped)
            {
                _jobs.Remove(transaction);
            }
            return dropped;
        }

        private void Run()
        {
            while (!_stop)
            {
                ICommonJob job = null;
                lock (_jobs)
                {
                    if (_jobs.Count > 0)
                    {
                        job = _jobs.First.Value;
                        _jobs.RemoveFirst();
                    }
                }
                if (job == null)
                {
                    _trigger.WaitOne();
                    continue;
                }
                try
                {
                    ManageJob(job);
                }
                catch (Exception e)
                {
                    Tracer.Exception(TRACE_MODULE.TM_DTMDRIVER, e);
                }
            }
        }
    }
}
