using System;
using System.Net.Sockets;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using CWBaseDefinitions;
using CWGenericBase;
using CWStdComDTM;
using ZenbeFen.HARTIPCommDTM.HART;

namespace ZenbeFen.HARTIPCommDTM.Dtm
{
	#region CEMuxCommController class
	/// <summary>
    /// CEMuxCommController:
    /// This class manages the execution of the jobs as a queue. 
    ///
    ///	Outline of a typical Driver Transaction:
    ///	The Service-DTM initiates the execution of a driver transaction, by passing a job object to the comm-object's StartJob method.
    /// Inside the StartJob method this job is added to the JobQueue. The thread which iterates through the JobQueue wakes up because
    /// of the signalled ResetEvent and checks if there is a job to execute.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class CEMuxCommController : IController
	{
		const int _ciJobTimerActiveInterval = 50;  	// in ms
		const int _ciJobTimerInactiveInterval = -1; // in ms

		private CEMuxCommComm						_CommModule;					// the communication-module
		private CWTracer							m_Tracer = null;				// cw-trace-object
		private CEMuxCommBO							m_Bo = null;					// a reference to the bo-module
		
		private ICommonJob							_CurrentJob = null;				// the currently executed job
		private Queue								_JobQueue = null;				// the queue for startable jobs
		private	AutoResetEvent						_ThreadTrigger = null;			// the thread-job-trigger
		private int									_iThreadTriggerTimeOutMs = _ciJobTimerInactiveInterval;   // the trigger-timeout-setting for the thread in ms
		private System.Threading.Thread				_JobThread	= null;				// the thread
		private bool								_bShutDown = false;				// indicates, that the dtm will be closed
		private Hashtable							m_ChannelConnectionHash = null; // contains all the configured and connected communication channels
		private byte								_byMaxRetries = 3;
		private byte								_byCurrentRetries = 0;

		#region constructor/destructor
		internal CEMuxCommController(CEMuxCommComm CommModule)
		{
			_CommModule		= CommModule; 
			m_Tracer		= _CommModule.Tracer;
			m_Bo			= (CEMuxCommBO)_CommModule.BOModule;
			
			// create channel-connection-hashtable
			m_ChannelConnectionHash = new Hashtable();

			_JobQueue		= new System.Collections.Queue();
			_ThreadTrigger	= new AutoResetEvent(false);

			_JobThread = new Thread(new ThreadStart(this.JobThread));
			_JobThread.Start();
		}
		#endregion

		private CWTracer Tracer
		{
			get
			{
				return m_Tracer;
			}
		}
		
		#region IDisposeableObject interface
		/// <summary>
		/// this method stops the background thread and frees all resources the comm-module holds
		/// </summary>
		public void ReleaseComponents()
		{
			// The flag is set before the event so the woken thread sees it and exits; Join then
			// waits for the job currently running to return before resources are released.
			_bShutDown = true;			// stop thread
			_ThreadTrigger.Set();
			_JobThread.Join();
			_JobThread = null;

			_ThreadTrigger.Close();
			_ThreadTrigger = null;
			_JobQueue.Clear();
			_JobQueue = null;

			_CommModule = null;
			m_Tracer = null;

			m_ChannelConnectionHash = null;
		}
		#endregion

		#region IController interface

		/// <summary>
		/// StartJob is the only job-setup method of the controller that is called by comm.
		/// StartJob adds a job to the job-queue AND signals the job-thread to proceed.
		/// </summary>
		public bool StartJob(ICommonJob Job)
		{
			// assert that we are not already in termination state
			if ((false == _bShutDown))
			{
				// The queue lock is shared with the job thread, which dequeues under the same
				// lock.
				Monitor.Enter(this._JobQueue.SyncRoot);
				try
				{   
					if (Tracer != null)
					{
						Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "+StartJob: JobID=" + ((Job != null) ? Job.ID : "null"));
					}

					// add the job to the queue for later execution
					this._JobQueue.Enqueue(Job);
					_ThreadTrigger.Set();   										// signal the thread

					if (Tracer != null)
					{
						Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "-StartJob");
					}
				}
				finally
				{
					Monitor.Exit(this._JobQueue.SyncRoot);
				}
			}
			return true;
		}
		
		/// <summary>
		/// currently not supported
		/// </summary>
		public bool CancelJob(ICommonJob Job)
		{
			return false;
		}

		/// <summary>
		/// Only the channel table is replaced; open sockets are not closed here.
		/// </summary>
		public bool OnAbort()
		{
			bool bResult = false;
			m_Tracer.TraceIn();

			//reset channel hash
			m_ChannelConnectionHash = new Hashtable();
			bResult = true;
			
			m_Tracer.TraceOut();
			return bResult;
		}


		#endregion

		#region job-handling methods
		private void PerformCurrentJob()
		{
			// Locking the job object serialises state changes with the dequeue step that sets it
			// IN_PROGRESS.
			Monitor.Enter(this._CurrentJob);
			try
			{
				if (_CurrentJob.JobState == enumJobState.IN_PROGRESS)
				{
					if (_CurrentJob as CStdDriverConnectJob != null)
					{
						ConnectJobStateMachine(_CurrentJob as CStdDriverConnectJob);  
					}
					else if (_CurrentJob as CStdDriverDisconnectJob != null)
					{
						DisconnectJobStateMachine(_CurrentJob as CStdDriverDisconnectJob);
					}
					else if (_CurrentJob as CStdDriverTransactionJob != null)
					{
						TransactionJobStateMachine();
					}
				}
			}
			finally
			{
				Monitor.Exit(this._CurrentJob);
			}
		}

		private void ConnectJobStateMachine(CStdDriverConnectJob ConnectJob)
		{
			m_Tracer.TraceIn();
			bool bSuccess = false;
			
			// check if we are disconnected
			if (_CommModule.DTMModule.CurrentState == FDT_STATE.DISCONNECTED)
			{
				// we have to send a connect request to the dtm to indicate, that the next state is connected
				_CommModule.ConnectRequest();
			}

			// check if we are really connected
			if (_CommModule.DTMModule.CurrentState == FDT_STATE.ONLINE)
			{
				CEMuxCommUDP UPDSocket = null;
				bSuccess = true;
						
				// check on a valid protocol-generator in the job
				if (bSuccess && (ConnectJob.ProtocolGenerator == null))
				{
					_CurrentJob.ErrorCode = (int)CWStdComDTM.CStdDriverJob.enumErrorCodes.DRIVER_ERROR_INVALID_JOB_PARAMETER;      
					bSuccess = false;
				}
			
				if (bSuccess && !(ConnectJob.ProtocolGenerator as CHARTUDPProtocolGenerator != null))
				{
					_CurrentJob.ErrorCode = (int)CWStdComDTM.CStdDriverJob.enumErrorCodes.DRIVER_ERROR_INVALID_PROTOCOL_GENERATOR;      
					bSuccess = false;
				}

				// check for the correct communication-ressource
				if (bSuccess)
				{
					enumErrorCodes enResult = enumErrorCodes.Ok;
					CHARTUDPProtocolGenerator udpgenerator = ((CHARTUDPProtocolGenerator)ConnectJob.ProtocolGenerator);

					_byMaxRetries	= udpgenerator.Retries;
					
					// create a specific UDP-controller
					UPDSocket = new CEMuxCommUDP(_CommModule.DTMModule, m_Tracer, udpgenerator.Address, udpgenerator.Portnr, udpgenerator.Mode);
					enResult = UPDSocket.Connect();

					if (enResult != enumErrorCodes.Ok)
					{
						ConnectJob.ErrorCode = (int)enResult;
						bSuccess = false;
					}
				}

				// connect the physical channel, if connected add a pair of (commref, clientsocket) to the globally stored sockethashtable
				if (bSuccess)
				{
					byte[] abyMsg;				  // the hartip message camponents
					byte[] abyTemp;
					CHARTUDPMessage message;
			
					// build session initiation request
					abyMsg  = new byte[5];
					abyMsg[0] = 0;						// master type

					// value in big endian order
					abyTemp = BitConverter.GetBytes(120000u);
					
					for (int i=0; i < 4; i++)
						abyMsg[1+i] = (byte)abyTemp[3-i];
					
					// send initiate request
					message = UPDSocket.SocketSendAndReceiveMessage(enumHARTUDPMessageId.SessionInitiate, abyMsg);

					if ((message == null) || (!message.Valid))
					{
						UPDSocket.Close();
						ConnectJob.ErrorCode = (int)enumErrorCodes.EtherConnectFailed;      
						bSuccess = false;
					} 
				}

				// add the socket to the hashtable
				if (bSuccess)
				{
					// Hashtable.Add throws if the CommRef is already present, so a second connect
					// on a live CommRef without a disconnect fails here.
					m_ChannelConnectionHash.Add(ConnectJob.CommRef, UPDSocket);
				}
		
			}
			
			if (bSuccess)
			{
				if (ConnectJob.Channel != null)
				{
					if (!PostReceivingActions(ConnectJob))
					{
						_CurrentJob.ErrorCode = (int)CStdDriverJob.enumErrorCodes.DRIVER_ERROR_POST_RECIV_ACTIONS;
						bSuccess = false;
					}
				}
			}

			// The thread is signalled before the job state is set; the state is set on this same
			// thread, so the next loop pass sees the final state.
			TriggerJob();
			if (bSuccess)
			{
				_CurrentJob.JobState = enumJobState.FINISHED;
			}
			else
			{
				if (Tracer != null)
				{
					Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "Error: Socket Connect failed, JobID=" + ((_CurrentJob != null) ?  _CurrentJob.ID : "null"));
				}
				if (_CommModule != null)
				{
					this._CommModule.Log("Error: Socket Connect failed, JobID=" + ((_CurrentJob != null) ?  _CurrentJob.ID : "null"), CStdDriverComm.enumLogMessageType.CE_LOG_ERROR);
				}
				_CurrentJob.JobState = enumJobState.ERROR;
			}

			m_Tracer.TraceOut();
		}

		private void DisconnectJobStateMachine(CStdDriverDisconnectJob DisconnectJob)
		{
			m_Tracer.TraceIn();
			bool bSuccess = true;

			// pop the socket from the hashtable, close the socket and free the socket's resources
			CEMuxCommUDP UPDSocket = null;

			if (DisconnectJob.CommRef != null)
			{
				Monitor.Enter(this.m_ChannelConnectionHash.SyncRoot);
				try
				{
					if (m_ChannelConnectionHash.ContainsKey(DisconnectJob.CommRef))
					{
						UPDSocket = (CEMuxCommUDP)m_ChannelConnectionHash[DisconnectJob.CommRef];
						m_ChannelConnectionHash.Remove(DisconnectJob.CommRef);
					}
				}
				finally
				{
					Monitor.Exit(this.m_ChannelConnectionHash.SyncRoot);
				}
			}
			
			if (UPDSocket != null)
			{
				// The close response is not checked; the socket is closed whatever the gateway
				// answers.
				CHARTUDPMessage message = UPDSocket.SocketSendAndReceiveMessage(enumHARTUDPMessageId.SessionClose, null);
				UPDSocket.Close();
			}

			if (bSuccess) 
			{
				// The state passes through UNKNOWN_CONTENT before DISCONNECTED, so observers of
				// the state change see both transitions.
				_CommModule.SetFDTState(FDT_STATE.CE_STATE_UNKNOWN_CONTENT);
				_CommModule.SetFDTState(FDT_STATE.DISCONNECTED);
				DisconnectJob.JobState = enumJobState.FINISHED;
			}
			else
			{
				if (Tracer != null)
				{ 
					Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "Error: COM closing failed, JobID=" + ((_CurrentJob != null) ? _CurrentJob.ID : "null"));
				}
				DisconnectJob.ErrorCode = (int)CStdDriverJob.enumErrorCodes.DRIVER_ERROR_DISCONNECT_COM_FAILED;
				DisconnectJob.JobState = enumJobState.ERROR;

			}	
	
			TriggerJob();
			m_Tracer.TraceOut();
		}

		private void TransactionJobStateMachine()
		{
			CStdDriverTransactionJob TransJob = (CStdDriverTransactionJob)_CurrentJob;

			if ((TransJob.ProtocolGenerator != null) || (TransJob.ProtocolFilter != null))
			{
				if (_CommModule.DTMModule.CurrentState != FDT_STATE.ONLINE)
				{
					FinishFailedTransactionJob(TransJob, (int)CStdDriverJob.enumErrorCodes.DRIVER_ERROR_DEVICE_NOT_CONNECTED);
					return;
				}

				switch(TransJob.JobSubState)
				{
					case CStdDriverTransactionJob.enumJobSubState.SEND_REQUEST:
					{
						byte[] abySendFrame = null;
						CEMuxCommUDP udpsocket = null;
						IProtocolFilter protfilter = TransJob.ProtocolFilter;
						
						PreSentActions(TransJob);
						int result = TransJob.ProtocolGenerator.BuildSendFrame(TransJob, ref abySendFrame);

						if (result != 0)
						{
							HandleFailedTransactionJob(TransJob, result);
							return;
						}
						
						// log the request
						if (_CommModule != null)
						{
							if (Tracer != null)
							{
								Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "Sent: " + ConvertByteArrayToLogString(abySendFrame));
							}
							this._CommModule.Log("Sent: " + ConvertByteArrayToLogString(abySendFrame), CStdDriverComm.enumLogMessageType.CE_LOG_INFORMATIONAL);
						}

						// send the message via the specific port / socket
						if (m_ChannelConnectionHash.ContainsKey(TransJob.CommRef))
						{
							udpsocket = (m_ChannelConnectionHash[TransJob.CommRef] as CEMuxCommUDP);
						}

						if (udpsocket != null)
						{
							CHARTUDPMessage message = null;
							
							message = udpsocket.SocketSendAndReceiveMessage(enumHARTUDPMessageId.HARTCmd, abySendFrame);
							if ((message == null) || (!message.Valid))
							{
								HandleFailedTransactionJob(TransJob, (int)CStdDriverJob.enumErrorCodes.DRIVER_ERROR_RECEIVE_TIMEOUT);
								return;
							}

							// pass the response to the filter
							protfilter.ResetStateMachine();
							// The filter is fed a leading 0xFF byte before the command data; it is
							// reset first, so every response is parsed from a fresh state with
							// this prefix in front.
							byte[] dummyAck  = new byte[1];
							dummyAck[0] = 0xFF;
							protfilter.HandleReceivedData(dummyAck);
							protfilter.HandleReceivedData(message.CmdData);
						}
						else
						{
							HandleFailedTransactionJob(TransJob, (int)CStdDriverJob.enumErrorCodes.DRIVER_ERROR_RECEIVE_TIMEOUT);
							return;
						}
						
						// valid returned telegram
						if (protfilter.FinishedSuccessfully() || protfilter.Failed())
						{
							TransJob.DataResponse = protfilter.ArrayData;
							
							if (_CommModule != null)
							{
								if (Tracer != null)
								{
									Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "Recv: " + ConvertByteArrayToLogString(TransJob.DataResponse));
								}
								
								if (_CommModule != null)
								{
									this._CommModule.Log("Recv: " + ConvertByteArrayToLogString(TransJob.DataResponse), CStdDriverComm.enumLogMessageType.CE_LOG_INFORMATIONAL);
								}
							}

							if (protfilter.Failed())
							{
								HandleFailedTransactionJob(TransJob, protfilter.ErrorCode);
								return;
							}
							else
							{
								PostReceivingActions(TransJob);
								FinishSuccessfullyTransactionJob(TransJob);
								return;
							}
						}
						else
						{
							// an incomplete response counts as a failed attempt
							HandleFailedTransactionJob(TransJob, (int)CStdDriverJob.enumErrorCodes.DRIVER_ERROR_RECEIVE_TIMEOUT);
							return;
						}
						break;
					}
					
					case CStdDriverTransactionJob.enumJobSubState.RETRY:
					{
						TransJob.JobSubState = CStdDriverTransactionJob.enumJobSubState.SEND_REQUEST;
						break;
					}
				}
			}
		}
		#endregion
		
		#region job-handling methods helper methods
		private void PreSentActions(CStdDriverTransactionJob TransJob)
		{
			if (TransJob.ProtocolGenerator as CHARTUDPProtocolGenerator != null) 
			{
				CHARTUDPProtocolGenerator generator = (CHARTUDPProtocolGenerator)TransJob.ProtocolGenerator;
				
				if (m_ChannelConnectionHash.Contains(TransJob.CommRef))
				{
					// An address already set on the generator is kept; only a missing one is
					// filled from the socket.
					if (generator.LongAddress == null)
					{
						generator.LongAddress = ((CEMuxCommUDP)m_ChannelConnectionHash[TransJob.CommRef]).LongAddress;  
					}
				}
			}
		}

		private bool PostReceivingActions(CStdDriverConnectJob ConnectJob)
		{
			bool bSuccess = false;
			
			if (ConnectJob.ProtocolGenerator as CHARTUDPProtocolGenerator != null) 
			{
				CHARTUDPProtocolGenerator gen = (CHARTUDPProtocolGenerator)ConnectJob.ProtocolGenerator;

				// execute a command 0
				CEMuxCommInternalTransJob cmd0job = null;

				// the data will be filled by the protocol-generator
				byte[] abyTemp = new byte[1];
				abyTemp[0] = gen.ShortAddress;
				cmd0job = new CEMuxCommInternalTransJob(ConnectJob.Channel, abyTemp, new BaseContextInfo(ConnectJob.ID, ConnectJob.CommRef));
				// The generator is copied with the caller's address settings; the two trailing
				// zeros are passed for this internal job only.
				cmd0job.ProtocolGenerator = new CHARTUDPProtocolGenerator(gen.Address, gen.Portnr, gen.Mode, gen.ShortAddress, gen.LongAddress, 0, 0);
				cmd0job.ProtocolFilter = new CHARTUDPProtocolFilter(_CommModule.Tracer);
				// The command 0 job is put ahead of all queued jobs so the device's long address
				// is read before any job submitted by the caller.
				bSuccess = _CommModule.AddJobAsFirst(cmd0job);
			}
			return bSuccess;
		}
		
		private void PostReceivingActions(CStdDriverTransactionJob TransJob)
		{
			if (TransJob.ProtocolFilter as CHARTUDPProtocolFilter != null) 
			{
				CHARTUDPProtocolFilter filter = (CHARTUDPProtocolFilter)TransJob.ProtocolFilter;
				CHARTUDPProtocolGenerator generator = (CHARTUDPProtocolGenerator)TransJob.ProtocolGenerator;

				if ((generator.CommandNumber == 0) || (generator.CommandNumber == 11))
				{
					if (generator.LongAddress == null)
					{
						// The long address learned from a command 0 or 11 response is cached on
						// the socket, so later jobs on the same CommRef pick it up in
						// PreSentActions.
						generator.LongAddress = filter.CompleteLongAddress();

						if ((generator.LongAddress != null) && (TransJob.CommRef != string.Empty))
						{
							((CEMuxCommUDP)m_ChannelConnectionHash[TransJob.CommRef]).LongAddress = generator.LongAddress;
						}
					}
				}
			}
		}
		#endregion
	
		#region handling of transaction jobs
		
		private bool CanRetry()
		{
			if (Tracer != null)
			{ 
				Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "+CanRetry");
			}

			bool bResult = false;
		
			// specified retries = m_byCurrentRetries+1    // m_byCurrentRetriesStarts from 0
			if (_byCurrentRetries < _byMaxRetries)
			{
				_byCurrentRetries++;   //retries++
				bResult = true;
			}
			else
			{
				_byCurrentRetries = 0;       //start for the next transactions
			}
			
			if (Tracer != null)
			{ 
				Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "-CanRetry: return=" + bResult.ToString());
			}
			return bResult;
		}


		private void HandleFailedTransactionJob(CStdDriverTransactionJob TransJob, int iError)
		{
			if (Tracer != null)
			{ 
				Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "Error: transaction job failed (JobID=" + TransJob.ID + ", ErrorCode=" + iError + ")");
			}

			if (_CommModule != null)
			{
				this._CommModule.Log("Transaction job failed, JobID=" + ((TransJob != null) ?  TransJob.ID : "null") + ", ErrorCode=" + iError, CStdDriverComm.enumLogMessageType.CE_LOG_ERROR);
			}
	
			// check for retryable error-code
			if (CanRetry())
			{
				// retTry
				TransJob.JobSubState = CStdDriverTransactionJob.enumJobSubState.RETRY;
			}
			else
			{
				FinishFailedTransactionJob(TransJob, iError);
			}
		}

		private void FinishFailedTransactionJob(CStdDriverTransactionJob TransJob, int iError)
		{
			TransJob.JobSubState = CStdDriverTransactionJob.enumJobSubState.FINISH;
			TransJob.ErrorCode = iError;
			TransJob.JobState = enumJobState.ERROR;
			TriggerJob();
		}
		
		private void FinishSuccessfullyTransactionJob(CStdDriverTransactionJob TransJob)
		{
			if (Tracer != null)
			{ 
				Tracer.Trace(TRACE_MODULE.TRACE_CLASS_APPLICATION, TRACE_LEVEL.NORMAL, "current job finished successfully (ID=" + TransJob.ID + ")");
			}
			TransJob.JobSubState = CStdDriverTransactionJob.enumJobSubState.FINISH;
			TransJob.JobState = CWStdComDTM.enumJobState.FINISHED;
			this.TriggerJob();
		}
		#endregion

		
		#region thread-related methods
		private void TriggerJob()
		{
			if (_bShutDown == false)
			{
				_ThreadTrigger.Set();
			}
		}

		private void JobThread()
		{
			while (_bShutDown == false)
			{
				// wait until new job
				_ThreadTrigger.WaitOne(_iThreadTriggerTimeOutMs, true);
			
				// check if app is closing 
				if (_bShutDown == true)
				{
					return;
				}
				// A new job is dequeued only when no job is current or the current one has reached
				// FINISHED or ERROR; a job left IN_PROGRESS (for example in RETRY sub-state) keeps
				// the thread and is performed again on the next wake-up.
				if ((null == this._CurrentJob) || (this._CurrentJob.JobState == enumJobState.FINISHED) || (this._CurrentJob.JobState == enumJobState.ERROR))
				{
					Monitor.Enter(this._JobQueue.SyncRoot);
					try
					{
						if (this._JobQueue.Count > 0)
						{
							this._CurrentJob = this._JobQueue.Dequeue() as ICommonJob;
							if (null != this._CurrentJob)
							{
								
								Monitor.Enter(this._CurrentJob);
								try
								{
									if ((_CurrentJob as CStdDriverTransactionJob != null) && ((_CurrentJob as CStdDriverTransactionJob).ProtocolGenerator != null))
									{
										// The retry limit is taken from each transaction job's
										// generator; the cast throws if a transaction job carries
										// a generator of another type.
										_byMaxRetries	= ((CHARTUDPProtocolGenerator)(_CurrentJob as CStdDriverTransactionJob).ProtocolGenerator).Retries;
										(_CurrentJob as CStdDriverTransactionJob).JobSubState = CStdDriverTransactionJob.enumJobSubState.SEND_REQUEST;
									}
									// The retry counter restarts at zero for every dequeued job,
									// so one job's failures never use up the next job's retries.
									_byCurrentRetries = 0;
									_CurrentJob.JobState = enumJobState.IN_PROGRESS;
								}
								finally
								{
									Monitor.Exit(this._CurrentJob);
								}
								// While a job is active the thread wakes every 50 ms even without
								// a signal, which is what drives the RETRY sub-state back to
								// SEND_REQUEST and then resends.
								this._iThreadTriggerTimeOutMs = _ciJobTimerActiveInterval;
							}
						}
						else
						{
							// With an empty queue the timeout is -1, so WaitOne blocks until
							// StartJob, TriggerJob or shutdown sets the event.
							this._iThreadTriggerTimeOutMs = _ciJobTimerInactiveInterval;
						}
					}
					finally
					{
						Monitor.Exit(this._JobQueue.SyncRoot);
					}
				}
				if (this._CurrentJob != null)
				{
					PerformCurrentJob();
					
					if ((_CurrentJob.JobState == enumJobState.FINISHED) || (_CurrentJob.JobState == enumJobState.ERROR))
					{
						Monitor.Enter(this._JobQueue.SyncRoot);
						try
						{
							if (this._JobQueue.Count > 0)
							{
								_ThreadTrigger.Set();
							}
						}
						finally
						{
							Monitor.Exit(this._JobQueue.SyncRoot);
						}
					}
				}
			}
		}
		#endregion
		
		#region helper methods
		/// <summary>
		/// converts the specified byte in a HEX-String and concatenated them to a string
		/// </summary>
		private string ConvertByteArrayToLogString(byte[] abyStream)
		{
			string szResult = null;

			if (abyStream != null)
			{
				szResult = "";

				foreach(byte data in abyStream)
				{
					// Each byte becomes two lowercase hex digits followed by a space, e.g. {0x0A,
					// 0xFF} gives "0a ff" after the trailing space is trimmed; a null array gives
					// null.
					szResult += Convert.ToString(data, 16).PadLeft(2, '0') + " ";
				}
				szResult = szResult.Trim();
			}

			return szResult;
		}
		#endregion
		
		#region public methods
		/// <summary>
		/// returns the communication-udp-object for the comm-ref. the method returns null if the comm-ref is unknown
		/// </summary>
		internal CEMuxCommUDP GetCommUDP(string commref)
		{
			CEMuxCommUDP commudp = null;

			if (m_ChannelConnectionHash.ContainsKey(commref))
			{
				commudp = (m_ChannelConnectionHash[commref] as CEMuxCommUDP);
			}

			return commudp;
		}

		#endregion
    }
	#endregion

    #region CEMuxCommInternalTransJob class
    ///<summary>
    /// transaction job that the controller creates itself
    /// </summary>
    [ComVisibleAttribute(false)]
    public class CEMuxCommInternalTransJob : CStdDriverTransactionJob
    {
		#region constructor: public
		/// <summary>
		/// standard constructor
		/// </summary>
		public CEMuxCommInternalTransJob(CWChannel Channel, byte[] abyData, BaseContextInfo ContextInfo) : base(Channel, abyData, ContextInfo)
		{
		}
		#endregion
    }
    #endregion
}
