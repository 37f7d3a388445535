/*
 * Acts as a communication driver that takes jobs from its children and passes connect, disconnect
 * and HART UDP transaction jobs to a CEMuxCommController. When those jobs change state, it queues
 * answer jobs (clsConnectJob, clsDisconnectJob, clsTransactionJob) that run through StartJob. A
 * HART UDP connect is not answered at once: it is parked in _HARTConnectJob until a
 * CEMuxCommInternalTransJob finishes, which supplies the LongAddress. Messages go to the base log
 * and to a file whose path is read from the registry; the file is opened once, on the first
 * message.
 */
using System;
using Jigfdt.Fdt100;
using CWGenericBase;
using CWStdComDTM;
using CWStdComDTM.Job;
using ZenbeFen.HARTIPCommDTM.HART;
using System.Runtime.InteropServices;

namespace ZenbeFen.HARTIPCommDTM.Dtm
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public class CEMuxCommComm : CStdDriverComm
    {
        #region env constants
        // resource strings
        public const string _cstrCOMPortOpeningFailed = "COMPortOpeningFailed";
        public const string _cstrCOMPortClosingFailed = "COMPortClosingFailed";
        public const string _cstrCommunicationFailed = "CommunicationFailed";

        // log
        private const string _cstrEMuxRegRoot = @"SOFTWARE\ZenbeFen\EMux";
        private const string _cstrRegLogPathFileName = @"LogFile";
        private const int _csMaxLogId = 100;
        private const string _csLogIdFormat = "00";
        private const string _csNewLine = "\n";
        #endregion

        /// <summary>
        /// Exists only between OnInitialized and OnRelease; HandleNewJob and CommController use it
        /// without a null check.
        /// </summary>
        private CEMuxCommController _Controller = null;

        /// <summary>
        /// Finished HART UDP connect job waiting for its internal transaction; reset to null once
        /// that transaction completes.
        /// </summary>
        private CStdDriverConnectJob _HARTConnectJob = null;
        /// <summary>
        /// Kept after _HARTConnectJob is cleared so the parameterless DisconnectRequest can target
        /// the HART connection; it stays null until a HART connect has finished.
        /// </summary>
        private string _HARTConnectJobCommRef = null;

        // logging
        private System.IO.StreamWriter _LogFileStreamOut = null;
        /// <summary>
        /// Together with _bLogFileInactive: both false means the file has not been tried yet,
        /// initialized-only means writing, and both true means file logging is off for good.
        /// </summary>
        private bool _bLogFileInitialized = false;
        private bool _bLogFileInactive = false;

        #region constructor/destructor

        /// <summary>
        /// Changes two base Configuration defaults in the constructor, before any job can be
        /// queued.
        /// </summary>
        public CEMuxCommComm()
            : base()
        {
            // change default settings
            Configuration.PerformTransactionsOnDisconnect = false;
            Configuration.DirectConnect = true;
        }

        protected override void OnInitialized()
        {
            _Controller = new CEMuxCommController(this);

            base.OnInitialized();
        }

        protected override void OnRelease()
        {
            // Releases the controller before the log file is closed, so messages logged during the
            // release can still reach the file.
            if (_Controller != null)
            {
                _Controller.ReleaseComponents();
                _Controller = null;
            }

            // Setting both flags makes any later LogToFile call skip the file, instead of
            // reopening it or writing to a closed stream.
            _bLogFileInactive = true;
            _bLogFileInitialized = true;
            if (_LogFileStreamOut != null)
            {
                try
                {
                    _LogFileStreamOut.Close();
                    _LogFileStreamOut = null;
                }
                catch
                { //ignore
                }
            }

            base.OnRelease();
        }
        #endregion

		/// <summary>
		/// Starts connect process
		/// </summary>
		public override bool ConnectRequest()
		{
			// Only walks the FDT state through CheckComState, CONNECTING and ONLINE; no I/O
			// happens here, and true is returned whatever the state requests return.
			bool bRet = false;
			// handshake with FDTContainer
			FDTStateChangeRequest(CWBaseDefinitions.FDT_STATE.FDT_ST_CheckComState);
			FDTStateChangeRequest(CWBaseDefinitions.FDT_STATE.CONNECTING);
			FDTStateChangeRequest(CWBaseDefinitions.FDT_STATE.ONLINE);

            bRet = true;
			return bRet;
		}

        public override bool DisconnectRequest()
        {
            // add disconnecting job
            CWStdComDTM.CStdDriverDisconnectJob Job = new CStdDriverDisconnectJob(null, null, "", "");
            // If no HART connect has finished yet, this is null and the disconnect job carries no
            // communication reference.
            Job.CommRef = _HARTConnectJobCommRef;
            AddJob(Job);

            return true;
        }
        /// <summary>
        /// Overload for a caller that knows which connection to close, rather than relying on the
        /// remembered HART reference.
        /// </summary>
        public void DisconnectRequest(string communicationReference)
        {
            // add disconnecting job
            CWStdComDTM.CStdDriverDisconnectJob Job = new CStdDriverDisconnectJob(null, null, "", "");
            Job.CommRef = communicationReference;
            AddJob(Job);
        }

        /// <summary>
        /// Returns true only when the controller's StartJob accepted the job; every rejection
        /// leaves an error code on the job for LogFailedJob to report.
        /// </summary>
        private bool HandleNewJob(ICommonJob Job)
        {
            if (Tracer != null)
            {
                Tracer.Trace(TRACE_MODULE.TM_DTMDRIVER, TRACE_LEVEL.NORMAL,
                    string.Format("+HandleNewJob: JobID={0}", Job != null ? Job.ID.ToString() : "null"));
            }

            bool bRet = false;

            // connect / disconnect job
            if (Job is CStdDriverConnectJob || Job is CStdDriverDisconnectJob)
            {
                bRet = _Controller.StartJob(Job);
            }

            // transaction job
            else if (Job is CStdDriverTransactionJob)
            {
                CStdDriverTransactionJob TransJob = (CStdDriverTransactionJob)Job;
                
                // check for missing driver part of job
                if (TransJob.ProtocolGenerator == null)
                {
                    // handle unsupported transaction error
                    Job.ErrorCode = 4;
                }
                else if (TransJob.ProtocolFilter == null)
                {
                    Job.ErrorCode = 6;

                }
                else if (!(TransJob.ProtocolGenerator is CHARTUDPProtocolGenerator))
                {
                    Job.ErrorCode = 5;
                }
                else
                {
                    bRet = _Controller.StartJob(TransJob);
                }
            }
            else
            {
                // Any job type other than connect, disconnect or transaction lands here.
                Job.ErrorCode = 15;
            }

            if (Tracer != null)
            {
                Tracer.Trace(TRACE_MODULE.TM_DTMDRIVER, TRACE_LEVEL.NORMAL,
                    string.Format("-HandleNewJob: return {0}", bRet));
            }

            return bRet;
        }

        /// <summary>
        /// job execution
        /// </summary>
        public override void ManageJob(ICommonJob Job)
        {
            if (Tracer != null)
            {
                Tracer.TraceIn();
            }

            if (Job != null)
            {
                // A false result, whether from a rejected job or a controller that did not start,
                // is logged with the job's error code and ends the job, so its answer reaches the child.
                if (!HandleNewJob(Job))
                {
                    LogFailedJob(Job, "ManageJob");
                    Job.JobState = enumJobState.ERROR;
                }
            }

            if (Tracer != null)
            {
                Tracer.TraceOut();
            }
        }

        public override void OnJobStatusChange(ICommonJob Job)
        {
            if (Tracer != null)
            {
                Tracer.Trace(TRACE_MODULE.TM_DTMDRIVER, TRACE_LEVEL.NORMAL,
                    String.Format("+CSMuxCommComm::OnJobStatusChange: JobId={0}, jobState={1}",
                    Job != null ? Job.ID.ToString() : "null", Job != null ? Job.JobState.ToString() : "null"));
            }

            if (Job != null)
            {
                // in case of job failure -> log job info
                if (Job.JobState == enumJobState.ERROR)
                {
                    LogFailedJob(Job, "OnJobStatusChange");
                }


                #region handle connect job
                if (Job is CStdDriverConnectJob)
                {
                    // job successful finished
                    if (Job.JobState == enumJobState.FINISHED)
                    {
                        if (Job.Channel != null)
                        {
                            // A connect with any other protocol generator is answered right away;
                            // a HART UDP connect is parked until its internal transaction supplies
                            // the device address.
                            if (!(((CStdDriverConnectJob)Job).ProtocolGenerator is CHARTUDPProtocolGenerator))
                            {
                                clsConnectJob OpenChannelJob = new clsConnectJob((CStdDriverConnectJob)Job, new ZenbeFen.JobManager.delAsyncJobExecute(StartJob));
                                AddJob(OpenChannelJob);
                            }
                            else
                            {
                                _HARTConnectJob = (CStdDriverConnectJob)Job;
                                _HARTConnectJobCommRef = _HARTConnectJob.CommRef;
                            }

                        }


                    }
                    // job failed
                    else if (Job.JobState == enumJobState.ERROR)
                    {
                        // A failed connect is answered even when it has no channel, unlike the
                        // finished case above, so the child always learns of the failure.
                        clsConnectJob OpenChannelJob = new clsConnectJob((CStdDriverConnectJob)Job, new ZenbeFen.JobManager.delAsyncJobExecute(StartJob));
                        AddJob(OpenChannelJob);
                    }
                }
                #endregion

                #region handle disconnect job
                else if (Job is CStdDriverDisconnectJob)
                {
                    // job finished
                    if (Job.JobState == enumJobState.FINISHED ||
                        Job.JobState == enumJobState.ERROR)
                    {
                        // Both finished and failed disconnects are answered when a channel is set;
                        // a failure also raises a COM port closing error message to the user.
                        if (Job.Channel != null)
                        {
                            clsDisconnectJob CloseChannelJob = new clsDisconnectJob((CStdDriverDisconnectJob)Job,
                                new ZenbeFen.JobManager.delAsyncJobExecute(StartJob));
                            AddJob(CloseChannelJob);
                        }

                        if (Job.JobState == enumJobState.ERROR)
                        {
                            DTMModule.Events.OnErrorMessage(DTMModule.Resource.GetResourceLabel(
                                "ERRORS", _cstrCOMPortClosingFailed));
                        }
                    }
                }
                #endregion

                #region handle transaction job
                else if (Job is CStdDriverTransactionJob)
                {
                    // job finished
                    if (Job.JobState == enumJobState.FINISHED ||
                        Job.JobState == enumJobState.ERROR)
                    {
                        if (Job.Channel != null)
                        {
                            if (Job is CEMuxCommInternalTransJob)
                            {
                                // Copies the LongAddress found by the internal transaction into
                                // the parked connect job's generator, so later HART UDP traffic on
                                // that connection uses it.
                                CEMuxCommInternalTransJob IntTransJob = (CEMuxCommInternalTransJob)Job;
                                ((CHARTUDPProtocolGenerator)_HARTConnectJob.ProtocolGenerator).LongAddress = ((CHARTUDPProtocolGenerator)IntTransJob.ProtocolGenerator).LongAddress;
                                // The connect job takes the internal transaction's final state, so
                                // a failed address lookup reports the connect as failed; that state
                                // change queues the failed connect's answer itself (connect branch).
                                _HARTConnectJob.JobState = Job.JobState;
                                // Only success queues the answer here; on failure, the state
                                // change above already reaches the connect branch, which queues
                                // the failed answer.
                                if (Job.JobState == enumJobState.FINISHED)
                                {
                                    clsConnectJob OpenChannelJob = new clsConnectJob(_HARTConnectJob, new ZenbeFen.JobManager.delAsyncJobExecute(StartJob));
                                    AddJob(OpenChannelJob);
                                }
                                // Cleared so that a later internal transaction cannot update a
                                // connect job that has already been answered.
                                _HARTConnectJob = null;
                            }
                            else
                            {
                                // An ordinary transaction is answered on both success and failure,
                                // but only if it has a channel.
                                clsTransactionJob OpenChannelJob = new clsTransactionJob((CStdDriverTransactionJob)Job, new ZenbeFen.JobManager.delAsyncJobExecute(StartJob));
                                AddJob(OpenChannelJob);
                            }
                        }
                    }
                }
                #endregion
            }

            // The base handler runs after the local handling for every job, null included.
            base.OnJobStatusChange(Job);

            if (Tracer != null)
            {
                Tracer.Trace(TRACE_MODULE.TM_DTMDRIVER, TRACE_LEVEL.NORMAL,
                    String.Format("-CSMuxCommComm::OnJobStatusChange"));
            }
        }

        #region helper
        /// <summary>
        /// Gives other classes in the assembly a way to ask for FDT state changes, and passes the
        /// request's result back.
        /// </summary>
        internal bool SetFDTState(CWBaseDefinitions.FDT_STATE enFDTState)
        {
            return FDTStateChangeRequest(enFDTState);
        }


        /// <summary>
        /// Writes the job ID and error code both to the log (as an error entry) and to the tracer.
        /// </summary>
        private void LogFailedJob(ICommonJob Job, string strFunctionName)
        {
            if (Job != null)
            {
                Log(
                    String.Format("Job failed, JobID={0}, ErrorCode={1}",
                    Job != null ? Job.ID.ToString() : "null", Job != null ? Job.ErrorCode.ToString() : "null"),
                    enumLogMessageType.CE_LOG_ERROR);

                if (Tracer != null)
                {
                    Tracer.Trace(TRACE_MODULE.TM_DTMDRIVER, TRACE_LEVEL.NORMAL,
                        String.Format("Error: job failed, JobID={0}, ErrorCode={1}",
                        Job != null ? Job.ID.ToString() : "null", Job != null ? Job.ErrorCode.ToString() : "null"));
                }
            }
        }

        #region log
        /// <summary>
        /// Every message goes to the base log through AddLog and also to the file, once the file is
        /// active.
        /// </summary>
        internal void Log(string strMsg, enumLogMessageType enType)
        {
            AddLog(strMsg, enType);
            LogToFile(strMsg);
        }

        /// <summary>
        /// Returns null when the registry key or value is missing, when the value is not a string,
        /// or when reading throws; LogToFile then turns file logging off.
        /// </summary>
        private string GetLogFileName()
        {
            // set base key               
            string strLogFilePath = null;
            try
            {
                Microsoft.Win32.RegistryKey BaseKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(CEMuxCommComm._cstrEMuxRegRoot);

                if (BaseKey != null)
                {
                    object oFileName = BaseKey.GetValue(_cstrRegLogPathFileName);
                    if (oFileName != null && oFileName is string)
                        strLogFilePath = oFileName.ToString();

                    BaseKey.Close();
                }
            }
            catch
            { //ignore
            }

            return strLogFilePath;
        }
        private void LogToFile(string text)
        {
            // Runs once: whatever the outcome, _bLogFileInitialized is true afterwards, so a
            // missing or unopenable file is never tried again.
            if (!_bLogFileInitialized && !_bLogFileInactive)
            {
                string strFileName = GetLogFileName();
                if (strFileName != null)
                {
                    if (LogOpenFile(strFileName))
                    {
                        _bLogFileInitialized = true;
                    }
                    else
                    {
                        // Falls back to numbered names with a two-digit suffix; for a path
                        // "emux.log" it tries "emux.log00" to "emux.log99" and keeps the first
                        // that opens.
                        for (int i = 0; i < _csMaxLogId; ++i)
                        {
                            if (LogOpenFile(strFileName + i.ToString(_csLogIdFormat)))
                            {
                                _bLogFileInitialized = true;
                                break;
                            }
                        }
                    }
                }
                if (!_bLogFileInitialized)
                {
                    _bLogFileInactive = true;
                    _bLogFileInitialized = true;
                }
            }

            if (_bLogFileInitialized && !_bLogFileInactive)
            {
                // Adds a newline to any message that lacks one, so each call ends up on its own
                // line.
                if (!text.EndsWith(_csNewLine))
                    text += _csNewLine;

                try
                {
                    // Locks on the stream object so concurrent Log calls do not interleave; each
                    // write is flushed so the file holds everything logged so far.
                    lock (_LogFileStreamOut)
                    {
                        _LogFileStreamOut.Write(text);
                        _LogFileStreamOut.Flush();
                    }
                }
                catch
                { // write may fail
                    // One failed write turns file logging off for the rest of the component's
                    // life; the stream stays open until OnRelease.
                    _bLogFileInactive = true;
                }
            }
        }

        private bool LogOpenFile(string filename)
        {
            try
            {
                // Appends to an existing file rather than overwriting it; on any exception false
                // is returned, and _LogFileStreamOut keeps whatever it last held.
                if (System.IO.File.Exists(filename))
                    _LogFileStreamOut = System.IO.File.AppendText(filename);
                else
                    _LogFileStreamOut = System.IO.File.CreateText(filename);
            }
            catch
            { //ignore
                return false;
            }

            return true;
        }
        #endregion
        #endregion

        #region properties
        /// <summary>
        /// Null before OnInitialized and after OnRelease.
        /// </summary>
        internal CEMuxCommController CommController
        {
            get { return _Controller; }
        }
        #endregion properties
    }
}
