using ZenbeFen.JobManager;

namespace CWStdComDTM.Job
{
    /// <summary>Answers a finished connect job to the child (run by CStdDriverComm.StartJob).</summary>
    public class clsConnectJob : clsAsyncJob
    {
        public clsConnectJob(CStdDriverConnectJob job, delAsyncJobExecute execute)
            : base(enumPriority.Medium, 0, "ConnectResponse " + job.ID, execute)
        {
            Job = job;
        }

        public CStdDriverConnectJob Job { get; private set; }
    }

    /// <summary>Answers a finished disconnect job to the child.</summary>
    public class clsDisconnectJob : clsAsyncJob
    {
        public clsDisconnectJob(CStdDriverDisconnectJob job, delAsyncJobExecute execute)
            : base(enumPriority.Medium, 0, "DisconnectResponse " + job.ID, execute)
        {
            Job = job;
        }

        public CStdDriverDisconnectJob Job { get; private set; }
    }

    /// <summary>Answers a finished transaction job to the child.</summary>
    public class clsTransactionJob : clsAsyncJob
    {
        public clsTransactionJob(CStdDriverTransactionJob job, delAsyncJobExecute execute)
            : base(enumPriority.Medium, 0, "TransactionResponse " + job.ID, execute)
        {
            Job = job;
        }

        public CStdDriverTransactionJob Job { get; private set; }
    }
}
