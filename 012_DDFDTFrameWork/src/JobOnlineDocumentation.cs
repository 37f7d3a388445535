/*
 * Runs an online documentation job as a small state machine. The first ExecuteStep queues a device
 * upload on the thread pool and switches the job to the waiting status. The worker reports the
 * outcome through SignalCreateClientJobIsDone, which sets the next step and wakes the job. Step
 * changes and step execution share the lock on the job object, so a result that arrives early
 * waits until ExecuteStep has finished its status change.
 */
using ZenbeFen.JobManager;
using System.Threading;
using DeviceDriverAccess;

namespace DDFDTFrameWork
{
    public class JobOnlineDocumentation : clsAsyncJob
    {
        #region ENUMS

        /// <summary>
        /// StepStartUpDownload is zero, so it is the step a new job starts in.
        /// </summary>
        private enum enumStep
        {
            StepStartUpDownload = 0,
            StepGenerateDocumentation,
            StepErrorState,
        }

        #endregion

        #region CONST

        private const string _cstrDefaultInvokedID = "none";

        private const int _ciErrorExecutionStepIsNotSupported = 1;
        private const int _ciErrorFaildUpDownload = 2;

        private const string _cstrErrorFaildUpDownload = "Up/Download failed.";
        private const string _cstrErrorExecutionStepIsNotSupported = "ExecutionStep is not supported: ";

        #endregion

        #region PRIVATE MEMBERS

        private enumStep m_eStep;
        private CWGenericBase.CWBaseDTM m_DTMModule;

        #endregion

        #region PROPERTIES

        internal CWGenericBase.CWBaseDTM DTMModule
        {
            get { return m_DTMModule; }
        }

        #endregion

        #region INTERNAL
        internal JobOnlineDocumentation(delAsyncJobExecute delExecutor, CWGenericBase.CWBaseDTM DTMModule)
            :
            base(enumPriority.Medium,
                    DDFDTFrameWorkMain.iDefaultJobPriority,
                    DDFDTFrameWorkMain.enumJob.JobOnlineDocumentation.ToString(),
                    delExecutor)
        {
            m_DTMModule = DTMModule;
        }

        internal void SignalCreateClientJobIsDone(bool bClientCreated)
        {
            lock (this)
            {
                // Success moves on to documentation generation and failure to the error step;
                // Awake is called outside the lock.
                m_eStep = bClientCreated ? enumStep.StepGenerateDocumentation : enumStep.StepErrorState;
            }
            base.Awake();
        }

        /// <summary>
        /// Returns true when the current step was started or completed; in the error step, the
        /// error is recorded and false is returned.
        /// </summary>
        internal bool ExecuteStep()
        {
            bool bRet = false;
            lock (this)
            {
                switch (m_eStep)
                {
                    case enumStep.StepStartUpDownload:
                        CallUpDownloadContainer clientcontainer = new CallUpDownloadContainer(this, _cstrDefaultInvokedID);
                        bRet = ThreadPool.QueueUserWorkItem(new WaitCallback(execUpDownload), clientcontainer);
                        // The job switches to waiting only if the work item was queued; otherwise
                        // false is returned without a status change.
                        if (bRet)
                            bRet = (this.ChangeStatus(enumStatus.WaitingForJobManager));
                        break;
                    case enumStep.StepGenerateDocumentation:
                        // Reached after a successful upload; this step only reports success.
                        bRet = true;
                        break;
                    case enumStep.StepErrorState:
                        this.SetError(_ciErrorFaildUpDownload, _cstrErrorFaildUpDownload);
                        break;
                    default:
                        this.SetError(_ciErrorExecutionStepIsNotSupported, _cstrErrorExecutionStepIsNotSupported + m_eStep.ToString());
                        bRet = false;
                        break;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Thread-pool callback. An argument that is not a CallUpDownloadContainer is ignored, and
        /// then no signal is sent.
        /// </summary>
        private static void execUpDownload(object o)
        {
            bool success = false;

            CallUpDownloadContainer container = o as CallUpDownloadContainer;
            if (container != null)
            {
                CWGenericBase.CWBaseDTM DTMModule = (container.m_o as JobOnlineDocumentation).DTMModule;
                if (DTMModule as CWGenericBase.DDGatewayDTM != null)
                {
                    success = (DTMModule as CWGenericBase.DDGatewayDTM).DeviceDriver.PerformUploadFromDevice(false);
                }
                else
                {
                    success = (DTMModule as CWGenericBase.DDGatewayDTM).DeviceDriver.PerformUploadFromDevice(false);
                }

                (container.m_o as JobOnlineDocumentation).SignalCreateClientJobIsDone(success);
            }
        }
        #endregion
    }
}
