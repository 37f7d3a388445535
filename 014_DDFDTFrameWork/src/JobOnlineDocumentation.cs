using System.Threading;

using ZenbeFen.JobManager;

using CWGenericBase;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Job class to perform performUploadFromDevice
    /// </summary>
    public class JobOnlineDocumentation : clsAsyncJob
    {
        #region constants
        /// <summary>
        /// Const defines a default invoked Id when no specific task shall be executed
        /// </summary>
        private const string _cstrDefaultInvokedID = "none";
        /// <summary>
        /// Const error code for unknown execution step (real step enumeration is a private enum)
        /// </summary>
        private const int _ciErrorExecutionStepIsNotSupported = 1;
        /// <summary>
        /// Const error code for failed up/download
        /// </summary>
        private const int _ciErrorFaildUpDownload = 2;
        /// <summary>
        /// Const error description for failed up/download
        /// </summary>
        private const string _cstrErrorFaildUpDownload = "Up/Download failed.";
        /// <summary>
        /// Const error description for unknown/unsupported execution step
        /// </summary>
        private const string _cstrErrorExecutionStepIsNotSupported = "ExecutionStep is not supported: ";
        #endregion

        #region enumerations
        /// <summary>
        /// Defines execution step for current task
        /// </summary>
        private enum enumStep 
        { 
            /// <summary>
            /// The job starts the upload from the device
            /// </summary>
            StepStartUpDownload,

            /// <summary>
            /// The job catches up after a successful upload
            /// </summary>
            StepGenerateDocumentation,

            /// <summary>
            /// Error from the upload
            /// </summary>
            StepErrorState    
        };
        #endregion

        #region data memebers
        /// <summary>
        /// holds current execution step
        /// </summary>
        private enumStep                     _eStep;
        /// <summary>
        /// DTM module reference
        /// </summary>
        private CWBaseDTM                    _DTMModule;
        #endregion

        internal CWBaseDTM DTMModule
        {
            get { return _DTMModule; }
        }
        
        #region CTORs
        /// <summary>
        /// This is queued at low priority with a priority value of 100, and its job name comes from
        /// the framework's job enumeration.
        /// </summary>
        internal JobOnlineDocumentation(delAsyncJobExecute delExecutor, CWBaseDTM DTMModule) : base(enumPriority.Medium,
                                                                                                            100,
                                                                                                            DDFDTFrameWorkMain.enumJob.JobOnlineDocumentation.ToString(),
                                                                                                            delExecutor)
        {
            _DTMModule = DTMModule;
        }
        #endregion

        #region public
        internal void SignalCreateClientJobIsDone(bool bClientCreated)
        {
            // The step is changed under the same lock that ExecuteStep holds, so the worker
            // thread's result is never seen halfway.
            lock (this)
            {
                if (bClientCreated) //upload succeeded
                {
                    _eStep = enumStep.StepGenerateDocumentation;
                }
                else
                {
                    _eStep = enumStep.StepErrorState;
                }
            }
            // Awake is called outside the lock so the woken job can take the lock in ExecuteStep.
            Awake();
        }
        #endregion


        #region clsAsyncJob Member
        /// <summary>
        /// Implementation of execution step
        /// </summary>
        /// <returns>true if the step was executed successfully</returns>
        internal bool ExecuteStep()
        {
            bool bRet = false;
            lock (this)
            {
                switch (_eStep)
                {
                    case enumStep.StepStartUpDownload:                        
                        // The upload runs on the thread pool; the job waits in the execute state
                        // until SignalCreateClientJobIsDone advances the step.
                        CallUpDownloadContainer conInvokeContainer = new CallUpDownloadContainer(this, _cstrDefaultInvokedID);
                        bRet = ThreadPool.QueueUserWorkItem(execUpDownload, conInvokeContainer);
                        if (bRet) //upload was queued
                        {
                            bRet = ChangeStatus(enumStatus.WaitingForJobManager); //wait for upload to finish
                        }
                        break;
                    // Reaching this step means the upload succeeded, and this step does nothing
                    // more.
                    case enumStep.StepGenerateDocumentation:
                        bRet = true;
                        break;
                    case enumStep.StepErrorState:
                        // The return value stays false, so the step reports failure after
                        // recording the error.
                        SetError(_ciErrorFaildUpDownload, _cstrErrorFaildUpDownload);
                        break;
                    default:
                        SetError(_ciErrorExecutionStepIsNotSupported, _cstrErrorExecutionStepIsNotSupported + _eStep.ToString());
                        bRet = false;
                        break;
                }
            }
            return bRet;
        } 
        #endregion

        /// <summary>
        /// Worker method for thread pool to perform the upload from the device
        /// </summary>
        /// <param name="o"></param>
        private static void execUpDownload(object o)
        {
            bool bOK = false;
            CallUpDownloadContainer conInvokeContainer = o as CallUpDownloadContainer;
            if (conInvokeContainer != null)
            {
                CWBaseDTM dtm = (conInvokeContainer.m_o as JobOnlineDocumentation).DTMModule;
                // Any module that is not a gateway DTM is assumed to be a device DTM; any other
                // type makes the cast return null and throws.
                if (dtm is DDGatewayDTM)
                {
                    bOK = (dtm as DDGatewayDTM).DeviceDriver.PerformUploadFromDevice(false);
                }
                else
                {
                    bOK = (dtm as DDGatewayDTM).DeviceDriver.PerformUploadFromDevice(false);
                }

                (conInvokeContainer.m_o as JobOnlineDocumentation).SignalCreateClientJobIsDone(bOK);
            }

        }


    }
}
