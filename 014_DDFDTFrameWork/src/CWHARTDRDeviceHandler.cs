using System;
using System.Xml;
using System.Threading;
using System.Collections;
using System.Runtime.InteropServices;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using CWBaseDefinitions;
using CWGenericBase;

namespace DDFDTFrameWork
{
	#region CWHARTDRDeviceHandler
	/// <summary>
	/// Per-device queue of transactions. Only the head of the queue is on the wire, and the retry
	/// timer resends that head after a busy, initiate, running, conflict or dead reply.
	/// </summary>
	[ComVisible(false)]
	internal class CWHARTDRDeviceHandler : IDisposable
	{
		#region constants

		/// <summary>Constant is returned from the HART DR by a transaction response and the DR is busy</summary>
		public const int _ciRCDRbusy			= 32;
		/// <summary>Constant is returned from the HART DR by a transaction response and the DR initiated a transaction</summary>
		public const int _ciRCDRinitiate		= 33;
		/// <summary>Constant is returned from the HART DR by a transaction response and the DR executes a transaction</summary>
		public const int _ciRCDRrunning			= 34;
		/// <summary>Constant is returned from the HART DR by a transaction response and the DR is final dead, means does not do anything</summary>
		public const int _ciRCDRdead			= 35;
		/// <summary>Constant is returned from the HART DR by a transaction response and the DR has a conflicht</summary>
		public const int _ciRCDRconflict		= 36;

		/// <summary>generic not found like IndexOf</summary>
		private const int _ciNotFound					= -1;
		/// <summary>how often the host should ignore a DR conflict until flushing due so, while a host initiated transaction is pending</summary>
		public const int _ciDRconflictCountUntilFlush	= 10;
		/// <summary>how often the host should do this flushing</summary>
		public const int _ciDRFlushCountUntilError		= 3;
		/// <summary>retry delay slow mode when the DR told something and when a DR dead was expected </summary>
		public const int _ciSleepDelayRetrySlowMs		= 600;
		/// <summary>DR retry timer setting for retry delay fast mode</summary>
		public const int _ciSleepDelayRetryFastMs		= 500;
		/// <summary>DR command 106 in case a HART DR requests a flush to terminate a retry(-1) loop</summary>
		public const int _ciHartCmdFlushDelayedResponses = 106;

		#endregion

		#region Privat variables

		//we going to be disposed
		private int m_Disposed = 0;

		/// <summary>tracer</summary>
		private CWTracer m_Tracer = null;
		/// <summary>the counter for the multiple retries due to DR response flow control</summary>
		private int		_iDRcount		= 0;
		/// <summary>counter number of DR dead retry</summary>
		private int		_iDRdeadCount	= 0;
		/// <summary>counter of flush transaction due to DR conflict while a pending host transAction</summary>
		private int		m_FlushDRCount	= 0;
		/// <summary>transaction retry timer for DR busy, initiate, running and dead response</summary>
		private Timer	_oDRtimer		= null;
		/// <summary>transaction request queue</summary>
		private ArrayList	_alTransactions = new ArrayList();

		/// <summary>The transaction manager the delegates should be send to</summary>
		private CWHARTTransactionManagerFDTDR	_TransactionMgr = null;
		/// <summary>communication module</summary>
		private CWBaseComm				m_Comm = null;
		/// <summary>device longaddress</summary>
		private byte[] m_Address = null;
		
		#endregion

		#region Constructor / Destructor
		public CWHARTDRDeviceHandler ( CWHARTTransactionManagerFDTDR transactionmgr, CWBaseComm comm, byte[] address ) 
		{
			_TransactionMgr = transactionmgr;
			m_Comm = comm;
			m_Tracer = transactionmgr.Tracer;
			m_Address = address;
			// The timer is created disarmed (due time -1). Only the Change calls in Response arm
			// it, each for a single shot.
			_oDRtimer = new Timer( new TimerCallback(OnTransactionRetryTimer), null, -1, -1);
		}

		~CWHARTDRDeviceHandler ()
		{
			Dispose( false );
		}

		public void Dispose()
		{
			// The exchange lets the cleanup run only once, even if Dispose is called concurrently.
			if(Interlocked.Exchange(ref m_Disposed, 1) == 0 &&
				Dispose(true))
			{
				GC.SuppressFinalize (this);
			}
		}

		//do the real stuff
		protected virtual bool Dispose( bool disposing )
		{
			bool ret = false;

			if(disposing)
			{
				//always do a deterministic cleanup here
				if(_oDRtimer != null)
				{
					_oDRtimer.Dispose();
				}

				ret = true;
			}
			else
			{
				//never do any garbage collector finalisation in here
				//i hope that an unbalanced componend has less effekt 
				//and a stoped application will exist anyway soon 
				ret = true;
			}

			// The references are cleared on both paths. The timer callback checks IsDisposed
			// first; Response does not.
			if (ret)
			{
				_TransactionMgr = null;
				m_Tracer = null;
				_oDRtimer = null;
				m_Comm = null;
			}

			return( ret );
		}
		#endregion

		#region Public Properties

		/// <summary>tracer</summary>
		protected CWTracer Tracer
		{
			get
			{
				return m_Tracer;
			}
		}

		#endregion

		#region Public Methods

		/// <summary>Add a new transaction</summary>
		/// <param name="TInfo">the transaction to add</param>
		public bool Add (BaseTransactionInfo TInfo)
		{
			bool bRet = true;
			lock(_alTransactions.SyncRoot)
			{
				// A duplicate invoke id is rejected, and the caller treats false as an error.
				if(TransactionIndex (TInfo.InvokeID) == _ciNotFound)
				{
					_alTransactions.Add (TInfo);
				}
				else
				{
					//tried to add one twice
					bRet = false;
				}
			}
			return bRet;
		}

		/// <summary>Remove a transaction from the queue, because it was responded</summary>
		/// <param name="TInfo">the transaction to remove</param>
		public void Remove (BaseTransactionInfo TInfo)
		{
			lock(_alTransactions.SyncRoot)
			{
				if (TransactionIndex (TInfo.InvokeID) != _ciNotFound)
				{
					_alTransactions.Remove (TInfo);
				}
			}
		}

		/// <summary>
		/// standard DR BUSY check and resend response 
		/// if error, the transaction is not used/valid for the test an it was returned into pending below
		/// </summary>
		/// <param name="invokeId">the invoke id of the response tested</param>
		/// <param name="transactionresponse">the response string</param>
		/// <returns>true == the response ist ready to used</returns>
		public bool Response(string invokeId, ref string transactionresponse)
		{
			bool					bRet	= false;
			Tracer.TraceIn ();

			int						iRequest	= 0;
			//stop request, because of returned transactionresponse or stop the loop for further time check
			bool					bStopRequest	= false;
			//command status error of connection with status word 32 which means timeout
			bool					bCommStatus		= false;
			//request oject;
			HARTTransactionInfo		oRequest		= null;

			//get the return value from the dr and set here 
			//the constants _ciRCDRbusy, _ciRCDRinitiate, _ciRCDRrunning, _ciRCDRdead, _ciRCDRconflict;
			//because this contains the delay time till requesting again
			//and should not depon to the ddd.

			//check the transaction id its in our list
			iRequest = TransactionIndex(invokeId);
			// For an unknown id, oRequest stays null. A timeout document is returned and nothing
			// is removed.
			if (iRequest == _ciNotFound)
			{
				//its unknown
				Tracer.Assert(false,"No DR request found for Transaction response");
				bStopRequest	= true;
			}
			else
			{
				// there is something in the queue

				//reset 
				if (_iDRcount == -1)
				{
					// -1 means a flush (command 106) was sent under this invoke id. Its reply is
					// not parsed: the counter is reset and the head is resent after the fast
					// delay.
					_iDRcount = 0;
					_oDRtimer.Change (_ciSleepDelayRetryFastMs, Timeout.Infinite);
				}
				else
				{
					oRequest = _alTransactions[iRequest] as HARTTransactionInfo;
					XmlSeeker seek = new XmlSeeker(transactionresponse);
					XmlNode	xmlCmdResponse = seek.SelectSingleNode ("//x:FDT/x:DataExchangeResponse/x:Status/x:CommandResponse/@value");
					// If CommandResponse is missing but a CommunicationError exists, that error is
					// passed on unchanged. Otherwise it is replaced by a synthesized timeout.
					if (null == xmlCmdResponse)
					{
						//missing: CommandResponse, check for timeout
						xmlCmdResponse = seek.SelectSingleNode ("//x:FDT/fdt:CommunicationError");
						if(null == xmlCmdResponse)
						{
							Tracer.Assert ( false, "No CommandResponse found for Transaction response");
						}
						else
						{
							bCommStatus		= true;
						}
						bStopRequest	= true;
					}
					else
					{
						int iDRReply	= Convert.ToInt32 (xmlCmdResponse.Value);
						//we have a reaction and it is a dr busy constant . . .
						switch (iDRReply)
						{
							// Initiate and running replies retry after 500 ms and are not counted.
							case _ciRCDRinitiate:
								_oDRtimer.Change (_ciSleepDelayRetryFastMs, Timeout.Infinite);
								break;
							case _ciRCDRrunning:
								_oDRtimer.Change(_ciSleepDelayRetryFastMs, Timeout.Infinite);
								break;
							case _ciRCDRbusy:
								// This is a post-increment compare: the flush is sent on the 12th
								// counted reply (old value 11 > 10). Busy and conflict replies
								// share this counter.
								if (_iDRcount++ > _ciDRconflictCountUntilFlush)
								{
									_iDRcount = 0;
									//store a flush request!
									if (m_FlushDRCount++ > _ciDRFlushCountUntilError)
									{ 
										//now it isnt anymore a DR BUSY error, because no response until _ciDRFlushCountUntilError,
										//thats a DD problem or the HART address is wrong(wrong DD) or a bad DR
										bStopRequest	= true;
									}
									else
									{
										// The flush reuses the original invoke id so that its
										// reply is routed back to this handler.
										HARTTransactionInfo oFlushRequest = new HARTTransactionInfo(invokeId, oRequest.CommRef, _ciHartCmdFlushDelayedResponses);
										if(this.m_Comm.XMLConverter.ConvertTransactionRequest(oRequest.CommRef, oFlushRequest))
										{
											// -1 is set before sending, so a reply that arrives
											// during TransactionRequest already sees the flush
											// marker.
											_iDRcount = -1;
											if (!_TransactionMgr.FdtCommunication.TransactionRequest(invokeId, oFlushRequest.FieldbusFrameRequest))
											{
												_iDRcount = 0;
												bStopRequest = true;
											}
										}
										else
										{
											bStopRequest = true;
										}
									}

								}
								else
								{
									// Below the threshold, the head is resent after the slow 600
									// ms delay.
									_oDRtimer.Change(_ciSleepDelayRetrySlowMs, Timeout.Infinite);
								}
								break;
							case _ciRCDRconflict:
								if (_iDRcount++ > _ciDRconflictCountUntilFlush)
								{
									_iDRcount = 0;
									//store a flush request!
									if (m_FlushDRCount++ > _ciDRFlushCountUntilError)
									{ 
										//now it isnt anymore a DR BUSY error, because no response until _ciDRFlushCountUntilError,
										//thats a DD problem or the HART address is wrong(wrong DD) or a bad DR
										bStopRequest	= true;
									}
									else
									{
										HARTTransactionInfo oFlushRequest = new HARTTransactionInfo(invokeId, oRequest.CommRef, _ciHartCmdFlushDelayedResponses);
										if(this.m_Comm.XMLConverter.ConvertTransactionRequest(oRequest.CommRef, oFlushRequest))
										{
											_iDRcount = -1;
											if (!_TransactionMgr.FdtCommunication.TransactionRequest(invokeId, oFlushRequest.FieldbusFrameRequest))
											{
												_iDRcount = 0;
												bStopRequest = true;
											}
										}
										else
										{
											bStopRequest = true;
										}
									}

								}
								else
								{
									_oDRtimer.Change(_ciSleepDelayRetrySlowMs, Timeout.Infinite);
								}
								break;
							case _ciRCDRdead:
								// A dead reply resets the busy/conflict count. The retry limit
								// comes from the communication module's DrDeadRetries.
								_iDRcount = 0;
								if (++_iDRdeadCount > (m_Comm as DDFDTFrameWorkComm).DrDeadRetries)
								{
									//no warten on a timeout
									bStopRequest = true;
								}
								else
								{
									//here we ignore the timiut setting and it would 
									//be better to take the time out and let the user decide
									//but there is no dosconncet and also againt iec61784-2
									//so we need a way to retry and should not call to man
									//this will recover whan the DR became DEAD + x
									_oDRtimer.Change(_ciSleepDelayRetrySlowMs, Timeout.Infinite);
								}
								break;
							// Any other code is a real device answer and is handed up as-is.
							default:
								//we got a response to return
								bRet = true;
								break;
						} //end switch dr busy/initiate/running/dead
					} // end have CommandResponse
				}

			} //end have transaction request
			//here if there was no further execution expected
			if(bStopRequest)
			{
				if(!bCommStatus)
				{
					// This synthesized timeout replaces the response whenever no
					// CommunicationError came back from the frame.
					transactionresponse = "<?xml version=\"1.0\"?>";
					transactionresponse = transactionresponse + "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
					transactionresponse = transactionresponse + "<fdt:CommunicationError communicationError=\"timeout\" tag=\"\" />";
					transactionresponse = transactionresponse + "</FDT>";
				}
				
				//just end the transaction for now
				bRet = true;
			}
			// The request is removed only when a queued request was found and the answer is final.
			if (bRet && null != oRequest)
			{
				//yes we whant this dead, because it could be a respons 
				//using the same invokeid than the original request, then
				//both would be lost . . .
				m_FlushDRCount = 0;
				_iDRdeadCount = 0;
				Remove(oRequest);
			}

			Tracer.TraceOut ();
			return bRet;
		}

		/// <summary>check if the device is busy with transaction send</summary>
		/// <returns>true = busy</returns>
		public bool Busy()
		{
			bool	bRet = true;
			//when there is some request witing for the response, its busy
			lock(_alTransactions.SyncRoot)
			{
				//all transaction in the queue means, only the first one is send to device
				bRet = (_alTransactions.Count > 1);
			}
			return bRet;
		}

		#endregion

		#region Public properties

		/// <summary>Transaction Request queue count</summary>
		public long TransactionCount
		{
			get
			{
				// This is read without taking the queue lock.
				return _alTransactions.Count;
			}
		}
		/// <summary>device longaddress</summary>
		public byte[] Address
		{
			get
			{
				return m_Address;
			}
		}

		#endregion

		///<summary>Get, we are going to be disposed</summary>	
		public bool IsDisposed
		{
			get
			{
				return (m_Disposed != 0);
			}
		}

		#region Private methods

		/// <summary>Index of the transaction in trans queue</summary>
		/// <param name="invokeId">invokeid we are looking for</param>
		/// <returns>the index in the queue, _ciNotFound if not found</returns>
		private int	TransactionIndex(string invokeId)
		{
			int		iRet = _ciNotFound;
			lock(_alTransactions.SyncRoot)
			{
				int	i = 0;
				foreach(BaseTransactionInfo oTransaction in _alTransactions)
				{
					if (oTransaction.InvokeID == invokeId)
					{
						iRet = i;
						break;
					}
					++i;
				}
			}
			return iRet;
		}

		#endregion

		#region events

		/// <summary>the timely retry/resend because DR busy</summary>
		/// <param name="sender">not used</param>
		private void OnTransactionRetryTimer(Object sender)
		{
			//there should be only one instance at once per timer,
			//because it doesnt iterate the retry more than one per timer
			//and it doesnt execute the retry without a response of the request before
			if(!IsDisposed)
			{
				HARTTransactionInfo	hinfoFirst	= null;
				lock(_alTransactions.SyncRoot)
				{
					// Only the head is resent. If the send fails, a timeout response is fed to the
					// manager as if the device had answered.
					if(_alTransactions.Count > 0)
					{
						hinfoFirst	= _alTransactions[0] as HARTTransactionInfo;
					}
				}

				// Dispose may run after the check above and null the manager, so it is read once.
				CWHARTTransactionManagerFDTDR transactionMgr = _TransactionMgr;
				if((null != hinfoFirst) && (null != transactionMgr))
				{
					bool	bErrorInform	= true;
					if(null != transactionMgr.FdtCommunication)
					{
						bErrorInform = !transactionMgr.FdtCommunication.TransactionRequest
							(hinfoFirst.InvokeID, hinfoFirst.FieldbusFrameRequest);
					}

					if(bErrorInform)
					{
						string	strResponse	= "";
						strResponse = "<?xml version=\"1.0\"?>";
						strResponse += "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
						strResponse += "<fdt:CommunicationError communicationError=\"timeout\" tag=\"\" />";
						strResponse += "</FDT>";

						transactionMgr.OnTransactionResponse (hinfoFirst.InvokeID, strResponse);
					}
				}
			} //not disposing
		}

		#endregion
	}
	#endregion
}
