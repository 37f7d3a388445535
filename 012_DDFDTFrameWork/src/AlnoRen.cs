using System;
using System.Collections;
using System.Threading;
using System.Xml;
using Jigfdt.Fdt100;

using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using CWBaseDefinitions;
using CWGenericBase;


namespace DDFDTFrameWork
{
	#region CWHARTDRDeviceHandler

	/// <summary>
	/// The HARTDRDeviceHandler manages the retry handling for any DR issues 
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	internal class CWHARTDRDeviceHandler : IDisposable
	{
		#region Constructor/Destructor

		/// <summary>
		/// Constructor, initializes other members
		/// </summary>
		/// <param name="transactionmgr">CWHARTTransactionManager object</param>
		public CWHARTDRDeviceHandler(CWHARTTransactionManagerFDTDR transactionmgr, CWBaseComm comm, byte iocard)
		{
			_TransactionMgr = transactionmgr;
			m_Comm = comm;
			m_Tracer = transactionmgr.Tracer;
			m_IOCard = iocard;

			//create retry timer, to send DR information to Frameworks retry user interface
			_oDRtimer = new System.Threading.Timer(new TimerCallback(OnTransactionRetryTimer), null, -1, -1);
		}

		/// <summary>
		/// Destructor
		/// </summary>
		~CWHARTDRDeviceHandler()
		{
			Dispose(false);
		}

		/// <summary>
		/// Dispose resources of the HARTCommunication controller
		/// </summary>
		public void Dispose()
		{
			// Interlocked.Exchange makes only the first Dispose call, even across threads, run the
			// cleanup.
			if (System.Threading.Interlocked.Exchange(ref m_Disposed, 1) == 0)
			{
				if (Dispose(true))
				{					
					// The finalizer is suppressed only after a completed Dispose(true), so an
					// incomplete cleanup still leaves the finalizer to run.
					GC.SuppressFinalize(this);
				}
			}
		}

		/// <summary>
		/// Dispose function. 
		/// </summary>
		/// <param name="disposing">true if it is called form Dispose(), 
		/// false if it is called from destructor</param>
		/// <returns>true if fully disposed</returns>
		protected virtual bool Dispose(bool disposing)
		{
			bool	fdispose = false;
			if (disposing)	// Dispose() call
			{
				//
				// Release any managed resources
				//
				if (_oDRtimer != null)
				{
					// Stops pending retry callbacks. A callback already running is caught by the
					// IsDisposed check.
					_oDRtimer.Dispose();
				}
				fdispose = true;
			}
			else			// destructor call
			{
				//
				// Release any unmanaged resources.
				// If disposing is false, only the following code is executed.
				//
				fdispose = true;
			}

			// Both paths null the references, so any later use of Tracer or the manager sees null.
			if (fdispose)
			{
				// dispose remaining elements
				_TransactionMgr = null;
				m_Tracer = null;
				_oDRtimer = null;
				m_Comm = null;
			}

			return fdispose;
		}


		/// <summary>
		/// tracer property
		/// </summary>
		protected CWTracer Tracer
		{ 
			get { return m_Tracer; }
		}



		#endregion

		#region Transaction queue functions
		/// <summary>
		/// Add transaction request to transaction queue
		/// starts first transaction if queue was empty
		/// </summary>
		/// <param name="TInfo">transaction object</param>
		/// <returns>true, if transaction could be added, false otherwise</returns>
		public bool AddTransaction(BaseTransactionInfo TInfo)
		{
			bool	fret = false;
			bool	boolstartrequest= false;
			
			// The head of _alTransactions is always the transaction in flight, and the rest wait
			// behind it. A request with an InvokeID already queued is rejected and false is
			// returned.
			lock (_alTransactions.SyncRoot)
			{
				if (TransactionIndex(TInfo.InvokeID) == ciNotFound)
				{
					_alTransactions.Add(TInfo);
					// Only the request that turns an empty queue into one entry starts sending.
					// Later requests are started from OnTransactionResponse when the head is
					// removed.
					boolstartrequest = (TransactionCount == 1);
					fret = true;
				}
			}

			if (boolstartrequest)
			{
				// startup send transaction
				NewState(enumState.SendRequest);
				// The result of starting the transaction replaces fret. A start failure from here
				// removes the entry without TransactionFail, because the caller learns of it from
				// the false return.
				fret = SendRequest(true);
			}

			return fret;
		}

		/// <summary>
		/// Remove tranaction from alTransaction list
		/// used by SendRequest and OnTransactionResponse
		/// </summary>
		/// <param name="TInfo">transaction object</param>
		public void Remove(BaseTransactionInfo TInfo)
		{
			lock (_alTransactions.SyncRoot)
			{
				// The lookup is by InvokeID, but the removal is by object reference.
				if (TransactionIndex(TInfo.InvokeID) !=  -1)
				{
					// Remove transaction with this InvokeID
					_alTransactions.Remove(TInfo);
				}
			}
		}



		/// <summary>
		/// Returns number of current transactions
		/// </summary>
		public long TransactionCount
		{
			get { return _alTransactions.Count; }
		}


		/// <summary>
		/// Closes all transactions in the list and signals a no connection communication error
		/// </summary>
		public void ClearAllDRJobs()
		{
			lock (_alTransactions.SyncRoot)
			{
				// get all pending transactions in a array
				HARTTransactionInfo[] ti = (HARTTransactionInfo[]) _alTransactions.ToArray(typeof(HARTTransactionInfo));

				// Send the response back to the client
				foreach (HARTTransactionInfo iti in ti)
				{
					BaseTransactionInfo bti = new BaseTransactionInfo();
					bti.CommError = COMMUNICATION_ERROR.DEVICE_NOT_CONNECTED;
					// Each pending transaction is answered with a noConnection CommunicationError
					// built by a fresh converter. The answer to the one at the head (the request in
					// flight) goes to its client; the requests after it were failed to their clients
					// when they could not be started.
					bool fhead = (TransactionIndex(iti.InvokeID) == 0);
					string sresponse = OnTransactionResponse(iti.InvokeID, (new CWHARTGWChannelXmlConverter(Tracer, null)).ConvertTransactionResponse(bti));
					if (fhead && (sresponse != ""))
					{
						_TransactionMgr.AnswerClient(iti.InvokeID, sresponse);
					}
				}
			}
		}
		#endregion




		#region DR SendTransaction Queue Handling  functions

		/// <summary>
		/// IOCard
		/// </summary>
		public byte IOCard
		{
			get { return m_IOCard; }
		}
		

		/// <summary>
		/// Returns true if disposed, false otherwise
		/// </summary>
		public bool IsDisposed
		{
			get { return (m_Disposed != 0); }
		}


		/// <summary>
		/// OnTransactionResponse handling state machine
		/// </summary>
		/// <param name="state"></param>
		/// <returns></returns>
		private bool NewState(enumState state)
		{
			// The transition is always accepted, and the return value is always true.
			bool	fnewstate = false;
			fnewstate = true;
			if (fnewstate)
			{
				m_State = state;
			}
			return fnewstate;
		}		

		/// <summary>
		/// TransactionIndex searches the index of the transaction based on invokeId
		/// </summary>
		/// <param name="invokeId">invokeid</param>
		/// <returns>index of itemif found, -1 otherwise</returns>
		private int TransactionIndex(string invokeId)
		{
			int	i = ciNotFound;
			int	count;

			// Locking again is harmless when the caller already holds SyncRoot, since Monitor
			// locks are reentrant for the owning thread.
			lock (_alTransactions.SyncRoot)
			{
				count = 0;
				foreach (BaseTransactionInfo bti in _alTransactions)
				{
					if (bti.InvokeID == invokeId)
					{
						i = count;
						break;
					}
					count++;
				}
			}

			return i;
		}


		/// <summary>
		/// SendRequest sends the next pending request to the IOCard (if not busy)
		/// </summary>
		/// <returns>true, if success, false otherwise</returns>
		private bool SendRequest(bool calledfromaddtransaction)
		{
			bool	fret = false;
			if (m_State == enumState.SendRequest)
			{
				HARTTransactionInfo	ti = null;

				// get pending transaction
				lock (_alTransactions.SyncRoot)
				{
					if (TransactionCount > 0)
					{
						// Only the head entry is sent. It stays queued until its final response
						// arrives, so retries resend the same object.
						ti = _alTransactions[0] as HARTTransactionInfo;
					}
				}

				if (ti != null)
				{
					// new transaction
					bool boolfail = false;
					NewState(enumState.WaitResponse);
					
					// A transaction without a FieldbusFrameRequest counts as new and resets the
					// busy counter. One that already has a frame counts as a retry and keeps its
					// count.
					if (ti.FieldbusFrameRequest == null)
					{
						m_RetryCount = 0;
						boolfail = !_TransactionMgr.StartNewTransaction(ti);
					}
					else if (_TransactionMgr.FdtCommunication != null)
					{
						// new retry transaction
						boolfail = !_TransactionMgr.StartRetryTransaction(ti);
					}

					// start transaction, if that failed, go to close transaction
					if (boolfail)
					{
						// Failures from AddTransaction are reported through its return value only.
						// Failures from other callers are reported through the transaction
						// manager, so the client receives an answer either way.
						if (!calledfromaddtransaction)
						{
							_TransactionMgr.TransactionFail(ti, COMMUNICATION_ERROR.TIMEOUT);
						}
						Remove(ti);
						NewState(enumState.SendRequest);
						// The recursion moves on to the next queued transaction. Each failed start
						// removes one entry, so the depth is at most the queue length.
						SendRequest(false);
					}
					else
					{
						fret = true;
					}
				}
			}
			return fret;
		}


		/// <summary>
		/// OnTransactionResponse handles all transaction requests. DR activation and flush retry/ abort if pending
		/// sends state machine if the speciefied state
		/// </summary>
		/// <param name="invokeId">invoke id</param>
		/// <param name="transactionresponse">transacation response from FDT</param>
		/// <returns>tranasaction response for dtm connection or empty string if none</returns>
		public string OnTransactionResponse(string invokeId, string transactionresponse)
		{
			string	sresponse = "";
			try
			{
				Tracer.TraceIn();

				bool fmismatch = true;
				bool fcommerror = false;
				
				HARTTransactionInfo	ti     = null;
				
				// process dr state machine
				lock (_alTransactions.SyncRoot)
				{
					if (TransactionCount > 0)
					{
						ti = _alTransactions[0] as HARTTransactionInfo;
					}
				}
				
				// check mismatched response
				if (ti != null)
				{
					// Only a response carrying the head's invokeId is processed. Anything else is
					// asserted and ends in the TransactionFailed branch.
					if (ti.InvokeID == invokeId)
					{
						fmismatch = false;
					}
				}
				
				if (fmismatch)
				{
					Tracer.Assert(false, "Ivalid invokeid in transaction response");
				}
					
				if (!fmismatch)
				{
					switch (m_State)
					{
						// A response to the abort flush always ends the transaction as failed,
						// whatever the flush returned.
						case enumState.WaitResponseFlushAbort:
							NewState(enumState.TransactionFailed);
							break;
						case enumState.SendFlushRetry:
							break;
						case enumState.WaitResponseFlushRetry:
						{
							// check if flush retry was successfull
							XmlSeeker	xmlseeker = new XmlSeeker(transactionresponse);
							XmlNode		xmlnending;

							xmlnending = xmlseeker.SelectSingleNode("//x:FDT/x:DataExchangeResponse/x:Status/x:CommandResponse/@value");
							if (xmlnending == null)
							{
								xmlnending = xmlseeker.SelectSingleNode("//x:FDT/fdt:CommunicationError");
								if (xmlnending == null)
								{
									Tracer.Assert(false, "No CommandResponse found for Transaction response");
								}
								NewState(enumState.TransactionFailed);
							}
							else
							{
								// After a retry flush, a CommandResponse of 0 means the device
								// holds nothing pending, so the original request is sent again.
								// Any other value gives up.
								if (Convert.ToInt32(xmlnending.Value) == 0)
								{
									// no more pending, go the next task
									NewState(enumState.SendRequest);
								}
								else
								{
									// still pending, go to abort send
									NewState(enumState.TransactionFailed);
								}
							}
							break;
						}
						
						case enumState.WaitResponse:
						{
							XmlSeeker	xmlseeker = new XmlSeeker(transactionresponse);
							XmlNode		xmlnending = xmlseeker.SelectSingleNode("//x:FDT/x:DataExchangeResponse/x:Status/x:CommandResponse/@value");
							if (xmlnending == null)
							{
								xmlnending = xmlseeker.SelectSingleNode("//x:FDT/fdt:CommunicationError");
								if (xmlnending == null)
								{
									Tracer.Assert(false, "No CommandResponse found for Transaction response");
								}
								else
								{
									fcommerror = true;
								}
								// When a CommunicationError element is present, fcommerror makes
								// the device's own error text go back to the client instead of the
								// synthetic timeout.
								NewState(enumState.TransactionFailed);
							}							
							else
							{
								switch (Convert.ToInt32(xmlnending.Value))
								{
									// Command responses 32 to 36 are the busy family listed in
									// enumDR. All but Dead cause a delayed retry, and every other
									// value is a final answer passed back unchanged.
									case (int) enumDR.Dead:
										// should not occur, no mapping to frame
										Tracer.Assert(false, "DR_DEAD in transaction response");
										NewState(enumState.TransactionFailed);
										break;

									case (int)  enumDR.Busy:
									case (int)  enumDR.Initiate:
									case (int)  enumDR.Rrunning:
									case (int) enumDR.Conflict:
										m_RetryCount++;
										NewState(enumState.WaitForRetry);
										// The dialog is shown only once per busy series. Later
										// busy answers read the user's choice instead; while the
										// open dialog has no choice yet (NoSelection), retrying
										// continues.
										if (m_RetryCount >= m_RetryCountLimit)
										{
											if (_TransactionMgr.FrmRetryUserSelection() == enumDRUserSelection.Inactive)
											{
												// first time open frame retry dialog
												_TransactionMgr.FrmRetryExecute(enumFrmRetryCommand.Show);
											}
											else if (_TransactionMgr.FrmRetryUserSelection() != enumDRUserSelection.NoSelection)
											{
												// take the user selection
												switch (_TransactionMgr.FrmRetryUserSelection())
												{
													case enumDRUserSelection.Abort:
														NewState(enumState.SendFlushAbort);
														break;
													case enumDRUserSelection.Retry:
														NewState(enumState.SendFlushRetry);
														// Retry and Wait reset the counter, giving another
														// 120 attempts before the choice is read again.
														// Abort and TimeOut keep the count and flush
														// instead.
														m_RetryCount = 0;
														break;
													case enumDRUserSelection.Wait:
														m_RetryCount = 0;
														break;
													case enumDRUserSelection.TimeOut:
														NewState(enumState.SendFlushAbort);
														break;
												}

												// close the dialog if the user told us so
												if (_TransactionMgr.FrmRetryUserSelection() != enumDRUserSelection.Inactive)
												{
													_TransactionMgr.FrmRetryExecute(enumFrmRetryCommand.Dispose);
												}
											}
										}
									
										break;

									default:
										NewState(enumState.TransactionSuccessfull);
										sresponse = transactionresponse;
										break;
								}

							}
							break;
						}

						default:
							break;
					}
				}
				else
				{
					// ClosesAllTransactions unfinished transactions, which have been detected mismatched, with transaction response which is returned to the upper layer
					NewState(enumState.TransactionFailed);
				}


				switch (m_State)
				{
					case enumState.SendFlushRetry:
					case enumState.SendFlushAbort:
					{
						// ignore xmlcommandref
						HARTTransactionInfo	frameretry = new HARTTransactionInfo(invokeId, ti.CommRef, _ciHartCmdFlushDelayedResponses);
						if (m_State == enumState.SendFlushAbort)
						{
							NewState(enumState.WaitResponseFlushAbort);
						}
						else
						{
							NewState(enumState.WaitResponseFlushRetry);
						}

						// The converter fills frameretry.FieldbusFrameRequest, which is the frame
						// actually sent. If conversion or sending fails, no response can arrive,
						// so the transaction is failed at once.
						if (m_Comm.XMLConverter.ConvertTransactionRequest(ti.CommRef, frameretry))
						{
							if (!_TransactionMgr.FdtCommunication.TransactionRequest(invokeId, frameretry.FieldbusFrameRequest))
							{
								// Death communication window none there, send signal to close transaction because no matching response is expected
								NewState(enumState.TransactionFailed);
							}
						}
						else
						{
							// Invalid XML result from FDTGateway
							NewState(enumState.TransactionFailed);
						}
					}
						break;
					case enumState.SendRequest:
						// Reached after a successful retry flush. The head still has its frame, so
						// it is resent as a retry.
						if (!SendRequest(false))
						{
							NewState(enumState.TransactionFailed);
						}
						break;
					case enumState.WaitResponseFlushAbort:
						break;
				}

				switch (m_State)
				{
					case enumState.WaitForRetry:
						// retry in 500ms
						_oDRtimer.Change(_ciSleepDelayRetryFastMs, -1);
						break;
					case enumState.TransactionFailed:
						// A response is synthesized so the client always gets an answer. It is a
						// timeout unless the device reported its own CommunicationError.
						if (!fcommerror)
							sresponse = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><fdt:CommunicationError communicationError=\"timeout\" tag=\"\" /></FDT>";
						else
							sresponse = transactionresponse;
						break;
				}

				// remove transaction if finished
				if ((sresponse != "") && (ti != null))
				{
					// if frame retry user interface was active, close it
					_TransactionMgr.FrmRetryExecute(enumFrmRetryCommand.Close);
					
					// remove finished transaction
					Remove(ti);
					NewState(enumState.SendRequest);
					SendRequest(false);
				}

				// Dispose may have run during this call and nulled the tracer, so tracing is
				// skipped then.
				if (!IsDisposed)
				{
					Tracer.TraceOut();
				}
			}
			catch(Exception e)
			{
				if (!IsDisposed)
				{
					Tracer.Exception(TRACE_MODULE.CW_HART_COMMUNICATION, e);
				}
			}
			return sresponse;
		}




		/// <summary>
		/// OnTransactionRetryTimer Timer which sends a new transaction
		/// </summary>
		private void OnTransactionRetryTimer(object sender)
		{
			// The timer callback can still arrive after Dispose, on a thread-pool thread, so it
			// does nothing once disposed.
			if (!IsDisposed)
			{
				try
				{
					NewState(enumState.SendRequest);
					SendRequest(false);
				}
				catch (NullReferenceException)
				{
					// Dispose may have run after the check above and nulled the manager.
					if (!IsDisposed)
					{
						throw;
					}
				}
			}
		}

		#endregion



		#region DR Retry Request DeviceBusy Delay Time
		/// <summary>
		/// How often is a request retried if a device busy message is received?
		/// </summary>
		public const int m_RetryCountLimit = 120;

		#endregion

		#region DR Execution Handling

		/// <summary>
		/// timer which triggers the DR retry
		/// </summary>
		private Timer		 _oDRtimer = null;

		#endregion



		#region Transaction handling

		/// <summary>
		/// Counter, which indicates how many DR Busy's have been recieved
		/// </summary>
		private int			m_RetryCount = 0;

		#region Private member variables


		/// <summary>
		/// This is queue of HART requests that the gateway must process
		/// </summary>
		private ArrayList	_alTransactions = new System.Collections.ArrayList();

		/// <summary>
		/// HARTTransaction manager (FDT-FrameWork interface)
		/// </summary>
		private CWHARTTransactionManagerFDTDR	_TransactionMgr = null;

		/// <summary>
		/// Communication controller (FDT-channel interface)
		/// </summary>

		private CWBaseComm	m_Comm = null;
		#endregion

		#endregion

		#region Channel specific definitions for constants

		/// <summary>
		/// Busy enums. The IO EZ Drive Busy's
		/// </summary>
		enum enumDR
		{
			Busy		= 32,
			Initiate	= 33,
			Rrunning	= 34,
			Dead		= 35,
			Conflict	= 36
		}

		/// <summary>
		/// The current state of the instance
		/// </summary>
		enum enumState
		{
			SendRequest,
			WaitResponse,
			WaitForRetry,
			SendFlushAbort,
			WaitResponseFlushAbort,
			SendFlushRetry,
			WaitResponseFlushRetry,
			TransactionFailed,
			TransactionSuccessfull
		}

		#endregion

		#region IOCard properties

		/// <summary>
		/// I/O card. Destination I/O card for command
		/// </summary>
		private byte m_IOCard = 251;

		/// <summary>
		/// Disposed flag (for dispose)
		/// </summary>
		private int m_Disposed = 0;

		/// <summary>
		/// State of the instance
		/// </summary>
		private enumState m_State = enumState.SendRequest;

		/// <summary>
		/// CWTracer instance
		/// </summary>
		private CWTracer m_Tracer = null;

		#endregion

		#region Channel specific constant definition
		
		/// <summary>
		/// Index when value is not found
		/// </summary>
		const int	ciNotFound = -1;

		/// <summary>
		/// SleepDelayRetry in 500 ms
		/// </summary>
		public const int _ciSleepDelayRetryFastMs = 500;

		/// <summary>
		/// command flush delayed responses
		/// </summary>
		public const int	_ciHartCmdFlushDelayedResponses			= 106;

		/// <summary>
		/// default destination I/O card of transmitted frames
		/// </summary>
		public const byte CIOCARD_WGW = 251;
		#endregion
	}

	#endregion





	#region CWHARTGWChannelProtocolClass


	#region Channel specific definition for FDTHART-XML


	#region CWHARTConnectInfo

	/// <summary>
	/// implementation of CWHARTChannelConnectInfo 
	/// to allow FDT request I/O card and channel
	/// references are created and resolved
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class CWHARTGWChannelConnectInfo : CWHartChannelConnectInfo
	{
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="callBack">callback</param>
		/// <param name="invokeId">invoke id</param>
		/// <param name="strConnectRequest">connect request</param>
		public CWHARTGWChannelConnectInfo(IFdtCommunicationEvents callBack, string invokeId, string protocolId, string strConnectRequestDoc) : base(callBack, invokeId, protocolId, strConnectRequestDoc)
		{
		
			// all XML request elements are valid, otherwise a Constructor exception to the upper layer with return value occured before
			if (protocolId.ToUpper() == "74D29D22-F752-40EF-A747-ACA72C791155")
			{
				// get Node (first tag named ConnectRequest)
				XmlSeeker	xmlseeker = new XmlSeeker(strConnectRequestDoc);
				// Only a direct child of FDT named ConnectRequest is read, matched by local name
				// whatever its namespace.
				XmlElement	xmlsearchelement = null;
				XmlElement	xmlnode = (xmlseeker.SelectSingleNode("//x:FDT") as XmlElement);

				if (xmlnode != null)
				{
					foreach (XmlNode cnode in xmlnode.ChildNodes)
					{
						if (cnode.LocalName == "ConnectRequest")
						{
							xmlsearchelement = cnode as XmlElement;
							break;
						}
					}
				}
				
				// get attribute from child node, do not use the callback attributes
				if (xmlsearchelement != null)
				{
					if (xmlsearchelement.HasAttribute("longTag"))
					{
						try
						{
							// Trailing blanks are trimmed. If the attribute cannot be read, the
							// tag is left empty.
							m_LongTag = xmlsearchelement.Attributes["longTag"].Value.TrimEnd();
						}
						catch
						{
						}
					}
				}
			}
			else
			{
				// For other protocol ids the long tag is taken from the base class Tag.
				m_LongTag = Tag.TrimEnd();
			}

			// create empty subdevice list
			m_SubDeviceList = new ArrayList();
		}



		/// <summary>
		/// set the I/O card reference and channel obtain from FDT OnConnectResponse callback function
		/// </summary>
		/// <param name="iocard">iocard the request has to be sent to. Its obtain from OnConnectResponse</param>
		/// <param name="channel">channel the request must be sent to. Obtain also from OnConnectResponse function</param>
		public void SetIOCardAndChannel(byte iocard, byte channel, byte[] longaddress)
		{
			m_DeviceIOCard    = iocard;
			m_DeviceChannel   = channel;
			// The array is stored as given, not copied.
			m_DeviceLongAddress = longaddress;
		}


		/// <summary>
		/// set the global SubDevice list for this connection (e.g. after FDT TopologyScan has been generated for the connection set. It is the compareable structure with the FDT channel)
		/// </summary>
		/// <param name="list">list of CChannelSubDevice objects</param>
		public void SetSubDeviceList(ArrayList list)
		{
			CChannelSubDevice	subdevice;

			// A new list is built, so later changes to the caller's list do not affect it. Entries
			// that are not CChannelSubDevice are stored as null.
			m_SubDeviceList = new ArrayList();
			for (int i = 0; i < list.Count; i++)
			{
				subdevice = list[i] as CChannelSubDevice;
				m_SubDeviceList.Add(subdevice);
			}
		}

		/// <summary>
		/// Obtains a subdevice based on the long address from the currently available list of subdevices
		/// </summary>
		/// <param name="longaddress">long address of device to search for</param>
		/// <returns>null if not found, otherwise the subdevice associated with the long address</returns>
		public CChannelSubDevice GetSubDevice(byte[] longaddress)
		{
			CChannelSubDevice	currentsubdevice = null;
			CChannelSubDevice	subdevice = null;

			// get subdevice from embedded subdevice list
			for (int i = 0; i < m_SubDeviceList.Count; i++)
			{
				bool	isequal = true;
				subdevice = m_SubDeviceList[i] as CChannelSubDevice;

				// Bytes are compared over the length of the argument. The first matching subdevice
				// wins, and an empty list gives null.
				for (int j = 0; j < longaddress.Length; j++)
				{
					if (subdevice.LongAddress[j] != longaddress[j])
					{

						isequal = false;
						break;
					}
				}

				if (isequal)
				{
					currentsubdevice = subdevice;
					break;
				}
			}

			return currentsubdevice;
		}


		#region CWHARTChannelProtocolConnectInfoImplement
		/// <summary>
		/// IOCard property which retrieves currently used IOCard
		/// </summary>
		public byte DeviceIOCard
		{
			get { return m_DeviceIOCard; }
		}

		/// <summary>
		/// Channel property which retrieves channel of channel protocol
		/// </summary>
		public byte DeviceChannel
		{
			get { return m_DeviceChannel; }
		}

		/// <summary>
		/// long addresss of the device which builds up the connection
		/// </summary>
		public byte[] DeviceLongAddress
		{
			get { return m_DeviceLongAddress; }
		}

		/// <summary>
		/// tag of device
		/// </summary>
		public string LongTag
		{
			get { return m_LongTag;}
		}

		#endregion

		#region instance data members

		/// <summary>
		/// I/O card to send to device
		/// </summary>
		private byte m_DeviceIOCard = 0;

		/// <summary>
		/// channel to sent the command to
		/// </summary>
		private byte m_DeviceChannel = 0;

		/// <summary>
		/// long address of device to send command to
		/// </summary>
		private byte[] m_DeviceLongAddress = null;

		/// <summary>
		/// compressed tag of device
		/// </summary>
		private string	m_LongTag = "";

		/// <summary>
		/// stores all subdevices which have been successfully connected on this channel
		/// </summary>
		private ArrayList	m_SubDeviceList = null;
		#endregion
	}
	#endregion

	#region CWHARTGWChannelXmlConverter

	
	/// <summary>
	/// Specific class to convert GW and CO communication request/response messages from FDT to
	/// frames and frames to FDT
	/// <requirement id="MsgExchange1_COP" />
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]
	public class CWHARTGWChannelXmlConverter : CWHartChannelXmlConverter, IDisposable
	{
		#region Constructor / destructor

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="tracer">tracer instance</param>
		internal CWHARTGWChannelXmlConverter(CWTracer tracer, string protocolId)
		{
			m_Tracer = tracer;
			_protocolId = protocolId;
		}

		/// <summary>
		/// destructor
		/// </summary>
		~CWHARTGWChannelXmlConverter()
		{
			Dispose(false);
		}

		/// <summary>
		/// dispose object
		/// </summary>
		public void Dispose()
		{
			if (System.Threading.Interlocked.Exchange(ref m_Disposed, 1) == 0)
			{
				if (Dispose(true))
				{
					GC.SuppressFinalize(this);
				}
			}
		}

		/// <summary>
		/// dispose object
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		private bool Dispose(bool disposing)
		{
			bool	fdispose = false;
			if (disposing)	// Dispose() call
			{
				//
				// Release any managed resources
				//
				fdispose = true;
			}
			else			// destructor call
			{
				//
				// Release any unmanaged resources.
				// If disposing is false, only the following code is executed.
				//
				fdispose = true;
			}

			if (fdispose)
			{
				// Both dispose paths only drop the tracer, and any later tracing call fails on the
				// null.
				m_Tracer = null;
			}

			return fdispose;
		}
		#endregion

		#region tracer implementations


		/// <summary>
		/// Tracer property
		/// </summary>
		private CWTracer Tracer
		{
			get { return m_Tracer; }
		}

		#endregion


		#region HART XML Channelspecific attribute and element Build
		
		/// <summary>
		/// BuildHARTCommandNumberAttributeFrame function which builds the command attribute 
		/// </summary>
		/// <param name="strCommandNumber">command number</param>
		/// <returns>XML command attribute string</returns>
		private string BuildHARTCommandNumberAttributeFrame(string strCommandNumber)
		{
			string	commandAttr = "";
			if (strCommandNumber != null)
			{
				// The value is inserted unescaped, so it must not contain quotes or other XML
				// markup. A null value leaves the attribute out.
				commandAttr = " commandNumber=\"" + strCommandNumber + "\"";
			}
			return (commandAttr);
		}

		/// <summary>
		/// BuildHARTCommunicationReferenceAttributeFrame function which builds the communication reference attribute 
		/// </summary>
		/// <param name="strCommunicationReference">communication reference</param>
		/// <returns>XML communication reference attribute string</returns>
		private string BuildHARTCommunicationReferenceAttributeFrame(string strCommunicationReference)
		{
			string	communicationReferenceAttr = "";
			if (strCommunicationReference != null)
			{
				communicationReferenceAttr = " communicationReference=\"" + strCommunicationReference + "\"";
			}
			return (communicationReferenceAttr);
		}

		/// <summary>
		/// BuildHARTCommandResponseElementFrame function which builds the command response Element 
		/// </summary>
		/// <param name="strCommand">value</param>
		/// <returns>XML command element string</returns>
		private string BuildCommandResponseElementFrame(string strValue)
		{
			string	value = "";
			if (strValue != null)
			{
				value = "<CommandResponse value=\"" + strValue + "\"/>";
			}
			return (value);
		}

		/// <summary>
		/// BuildHARTCommunicationStatusElementFrame function which builds the communication status Element 
		/// </summary>
		/// <param name="strCommand">value</param>
		/// <returns>XML command element string</returns>
		private string BuildCommunicationStatusElementFrame(string strValue)
		{
			string	value = "";
			if (strValue != null)
			{
				value = "<CommunicationStatus value=\"" + strValue + "\"/>";
			}
			return (value);
		}
		/// <summary>
		/// BuildDeviceStatusAttributeFrame builds post fix for out information device status
		/// </summary>
		/// <returns>XML string</returns>
		private string BuildDeviceStatusAttributeFrame(string strDeviceStatus)
		{
			string value = "";
			if (strDeviceStatus != null)
			{
				value = " deviceStatus=\"" + strDeviceStatus + "\"";
			}
			return value;
		}

		/// <summary>
		/// BuildDeviceStatusFrame builds post prefix for out information device status
		/// </summary>
		/// <returns>XML string</returns>
		private string BuildStatusElementFrame(string strDeviceStatus, string strValue)
		{
			string	value = "<Status" + BuildDeviceStatusAttributeFrame(strDeviceStatus) + ">";
			// Status values of 0x80 (128) and above are written as CommunicationStatus, lower
			// values as CommandResponse. For example "132" gives a CommunicationStatus element and
			// "32" a CommandResponse element. The value must parse as a decimal byte from 0 to
			// 255, or Convert.ToByte throws.
			if(Convert.ToByte(strValue, 10) >= _cbyCommunicationStatusMask)
			{
				value += BuildCommunicationStatusElementFrame(strValue);
			}
			else
			{
				value += BuildCommandResponseElementFrame(strValue);
			}
			value += "</Status>";

			return value;
		}
		#endregion

		#region FDTHARTCommunicationMessages helpers


		/// <summary>
		/// ConvertConnectRequest converts the FDT channelspecifig element connect request
		/// </summary>
		/// <param name="invokeId">FDT invokeid for communication response</param>
		/// <param name="strConnectRequest">XML connect request which has to be converted to TransactionRequest</param>
		/// <returns>BaseChannelConnectInfo with all available information</returns>
		public override BaseChannelConnectInfo ConvertConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string strConnectRequest)		
		{
			BaseChannelConnectInfo	xcci = null;
			try
			{
				Tracer.TraceIn();				
				xcci = (BaseChannelConnectInfo) new CWHARTGWChannelConnectInfo(callback, invokeId, protocolId, strConnectRequest);
				Tracer.TraceOut();
			}
			catch(Exception e)
			{
				Tracer.Exception(TRACE_MODULE.CW_HART_COMMUNICATION, e);
			}
			// Null is returned when the connect-info constructor throws.
			return xcci;
		}


		/// <summary>
		/// ConvertTransactionRequest converts the FDT channelspecifig element transaction request to BaseTransactionInfo
		/// we are embedding the required FDT information in the returned transactinfo object. We extract this
		/// for the channel in the OnDataExchange callback.
		/// </summary>
		/// <param name="strTransactionRequest">XML transaction request which has to be converted to TransactionRequest</param>
		/// <returns>BaseTransactionInfo</returns>
		public override BaseTransactionInfo ConvertTransactionRequest(string strTransactionRequest)
		{
			HARTTransactionInfo	xti = null;
			try
			{
				Tracer.TraceIn();

				// extract the data available in the request
				string strData = "";
				XmlSeeker	xmlseeker = new XmlSeeker(strTransactionRequest);

				// create transaction object
				xti = new HARTTransactionInfo("", "", 0);
				xti.FieldbusFrameRequest = strTransactionRequest;

				XmlNode	xmlnode = xmlseeker.SelectSingleNode("//x:FDT/x:DataExchangeRequest/@communicationReference");
				if (xmlnode != null)
				{
					xti.CommRef = xmlnode.Value;
				}

				xmlnode = xmlseeker.SelectSingleNode("//x:FDT/x:DataExchangeRequest/fdt:CommunicationData/@byteArray");
				if (xmlnode != null)
				{
					strData = xmlnode.Value;
				}
				// A missing byteArray attribute leaves strData empty before the conversion.
				xti.DataRequest = BaseFunctions.ConvertStringToByteArray(strData);

				xmlnode = xmlseeker.SelectSingleNode("//x:FDT/x:DataExchangeRequest/@commandNumber");
				if (xmlnode != null)
				{
					// commandNumber must be a decimal integer. Otherwise the exception is traced
					// and the object is returned only partly filled.
					xti.Command = Convert.ToInt32(xmlnode.Value);
				}

				Tracer.TraceOut();
			}
			catch (Exception e)
			{
				Tracer.Exception(TRACE_MODULE.CW_HART_COMMUNICATION, e);
			}
			// Null is returned only if the failure happens before the object is created.
			return xti;
		}

		/// <summary>
		/// ConvertTransactionResponse converts the BaseTransactionInfo to channnel specific element transaction response
		/// </summary>
		/// <param name="transactionInfo">transaction info object</param>
		/// <returns>XML transaction response</returns>
		public override string ConvertTransactionResponse(BaseTransactionInfo transactionInfo)
		{
			string stresponse = "";
			try
			{
				Tracer.TraceIn();

				stresponse = "<?xml version=\"1.0\"?>";
				stresponse = stresponse + "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

				// check if communication went well
				if (transactionInfo.CommError == COMMUNICATION_ERROR.NO_ERROR)
				{
					// transactionInfo must be a HARTTransactionInfo
					HARTTransactionInfo	cwhartinfo = transactionInfo as HARTTransactionInfo;
					if (cwhartinfo != null)
					{
						stresponse = stresponse + "<DataExchangeResponse ";

						// Add commandNumber
						stresponse = stresponse + this.BuildHARTCommandNumberAttributeFrame(cwhartinfo.Command.ToString());

						// Add communicationReference
						stresponse = stresponse + this.BuildHARTCommunicationReferenceAttributeFrame(cwhartinfo.CommRef);

						// Add CommunicationData
						stresponse = stresponse + ">\r\n<fdt:CommunicationData byteArray=\"";
						if (cwhartinfo.DataResponse != null)
						{
							stresponse = stresponse + BaseFunctions.ConvertByteArrayToString(cwhartinfo.DataResponse);
						}
						stresponse = stresponse + "\"/>\r\n";

						// Add Status
						stresponse = stresponse + this.BuildStatusElementFrame(cwhartinfo.DeviceStatus.ToString(), cwhartinfo.CommandResponse.ToString());

						stresponse = stresponse + "</DataExchangeResponse>";
					}
					else
					{
						Tracer.Assert(false, "Invalid HARTTransactionInfo in ConvertConnectResponse");
						// A successful transaction that is not a HARTTransactionInfo is still
						// reported to FDT as noConnection.
						stresponse = stresponse + "<fdt:CommunicationError communicationError=\"noConnection\" tag=\"\" />";
					}
				}
				else	// Communication error
				{
					stresponse = stresponse + "<fdt:CommunicationError communicationError=\"";
					switch (transactionInfo.CommError)
					{
						case COMMUNICATION_ERROR.ABORTED:
							stresponse = stresponse + "abort";
							break;
						case COMMUNICATION_ERROR.BUSY:
							stresponse = stresponse + "busy";
							break;
						case COMMUNICATION_ERROR.COMMUNICATION_REFERENCE_INVALID:
							stresponse = stresponse + "invalidCommunicationReference";
							break;
						case COMMUNICATION_ERROR.DEVICE_NOT_CONNECTED:
							stresponse = stresponse + "noConnection";
							break;
						case COMMUNICATION_ERROR.NO_PARALLEL_SERVICES:
							stresponse = stresponse + "noParallelServices";
							break;
						case COMMUNICATION_ERROR.NO_PENDING_REQUEST:
							stresponse = stresponse + "noPendingRequest";
							break;
						case COMMUNICATION_ERROR.TIMEOUT:
							stresponse = stresponse + "timeout";
							break;
						case COMMUNICATION_ERROR.DTM_SPECIFIC:
							stresponse = stresponse+"dtmSpecific";
							break;
						// Unknown error codes are reported as dtmSpecific so the XML always holds
						// a valid value.
						default:
							Tracer.Assert(false, "Unknown communication error in ConvertConnectResponse");
							stresponse = stresponse + "dtmSpecific";
							break;
					}
					stresponse = stresponse + "\" tag=\"\" />";
				}

				stresponse = stresponse + "</FDT>";

				Tracer.TraceOut();
			}
			catch (Exception e)
			{
				// On an exception the partly built string is returned without its closing FDT tag.
				Tracer.Exception(TRACE_MODULE.CW_HART_COMMUNICATION, e);
			}
			return stresponse;
		}

		/// <summary>
		/// gets the protocol id of the CW GW object
		/// </summary>
		public override string ProtocolId
		{
			get { return _protocolId; }
		}

		/// <summary>
		/// test whether the protocol id is supported by the CW converter
		/// </summary>
		/// <param name="protocolId">protocol id</param>
		/// <returns>true, if protocol is supported, false otherwise</returns>
		public override bool SupportsProtocolId(string protocolId)
		{
			// Upper-casing makes the GUID compare case-insensitive. Only this one protocol id is
			// accepted.
			protocolId = protocolId.ToUpper();
			bool supportsId = (protocolId == "4818487A-0886-41DC-9055-3ADDA2773280");
			return supportsId;
		}
		#endregion



		#region instance data members
		/// <summary>
		/// Tracer instance for message traces
		/// </summary>
		private CWTracer									m_Tracer = null;

		/// <summary>
		/// Disposed flag (to avoid dispose again)
		/// </summary>
		private int m_Disposed = 0;

		/// <summary>
		/// GUID of gateway which is actually supported
		/// </summary>
		private string _protocolId = "036D1498-387B-11D4-86E1-00E0987270B9";
		#endregion


		/// <summary>
		/// Protocol-specific mask of commStatus - Bit, reserved for communication errors
		/// </summary>
		private const byte _cbyCommunicationStatusMask = 0x80;
	}
	#endregion

	#endregion



	#region HART specific CW Channel protocol 

	#region CWContextInfo override specifig to GW channels
	/// <summary>
	/// Specific generic class for transaction request with FDTHARTCommunicationModel way to communicate with the I/O card
	/// <requirement id="MsgExchange2_COP" />
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]    
	public class CWHARTGWContextInfo : BaseContextInfo
	{
		#region Constructor / Destructor
		/// <summary>
		/// Constructor
		/// </summary>
		public CWHARTGWContextInfo() : base()
		{
		}

		#endregion

		#region HART Specific Request implementation


		/// <summary>
		/// IOCard property sets the destination I/O card for frames for FDTHART. OriginIOcard for CWHart
		/// </summary>
		public byte OriginIOCard
		{
			// The property name says origin, but the value is the destination I/O card of the
			// frames.
			get { return m_OriginIOCard; }
			set { m_OriginIOCard = value; }
		}

		/// <summary>
		/// Channel of origin
		/// </summary>
		public byte OriginChannel
		{
			get { return m_OriginChannel; }
			set { m_OriginChannel = value; }
		}

		/// <summary>
		/// COmmand of origin
		/// </summary>
		public byte OriginCommand
		{
			get { return m_OriginCommand; }
			set { m_OriginCommand = value; }
		}
		#endregion

		#region Instance data members
		/// <summary>
		/// Destination I/O card for command
		/// </summary>
		private byte m_OriginIOCard = 0;

		/// <summary>
		/// Channel of comm request
		/// </summary>
		private byte m_OriginChannel = 0;

		/// <summary>
		/// Command of comm request
		/// </summary>
		private byte m_OriginCommand = 0;
		#endregion
	}
	#endregion





	#region HART Specific alignment of GW and CW Channel 

	#region CWXmlConverter

	/// <summary>
	/// Channel class to convert messages from FDT to HART frame and HART frames to FDT
	/// <requirement id="MsgExchange1_COP" />
	/// </summary>
	[System.Runtime.InteropServices.ComVisibleAttribute(false)]    
	public class CWHARTGWXmlConverter : CWHartCommXmlConverter, IDisposable
	{
		#region Constructor / destructor

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="tracer">tracer instance</param>
		internal CWHARTGWXmlConverter(CWTracer tracer)
		{
			m_Tracer = tracer;
		}

		/// <summary>
		/// destructor
		/// </summary>
		~CWHARTGWXmlConverter()
		{
			Dispose(false);
		}

		/// <summary>
		/// dispose object
		/// </summary>
		public void Dispose()
		{
			if (System.Threading.Interlocked.Exchange(ref m_Disposed, 1) == 0)
			{
				if (Dispose(true))
				{
					GC.SuppressFinalize(this);
				}
			}
		}

		/// <summary>
		/// dispose object
		/// </summary>
		/// <param name="disposing"></param>
		/// <returns></returns>
		private bool Dispose(bool disposing)
		{
			bool	fdispose = false;
			if (disposing)	// Dispose() call
			{
				//
				// Release any managed resources
				//
				fdispose = true;
			}
			else			// destructor call
			{
				//
				// Release any unmanaged resources.
				// If disposing is false, only the following code is executed.
				//
				fdispose = true;
			}

			if (fdispose)
			{
				m_Tracer = null;
			}

			return fdispose;
		}
		#endregion

		public void SetInvalidDeviceDetectedFlag(bool flag)
		{
			// The flag stays set until cleared here. Every connect response is rejected while it
			// is set.
			m_InvalidDeviceDetected = flag;
		}


		public bool InvalidDeviceDetected
		{
			get { return m_InvalidDeviceDetected; }
		}

		///<summary> ConvertConnectResponse converts the connect response from the I/O card to FDT
		/// </summary>
		/// <param name="strConnectResponse">connection response of I/O card </param>
		/// <param name="connectInfo">connect info which is filled from the response</param>
		/// <returns>true if converted, false otherwise or if an invalid device was detected</returns>
		public override bool ConvertConnectResponse(string strConnectResponse, ref BaseCommConnectInfo connectInfo)
		{
			bool freturn = false;
			// While an invalid device is flagged, the base conversion is skipped and false is
			// returned, so the connection is not completed.
			if (!m_InvalidDeviceDetected)
			{
				freturn = base.ConvertConnectResponse(strConnectResponse, ref connectInfo);
			}
			return freturn;
		}







		#region Instance members

		/// <summary>
		/// Tracer instance for message traces
		/// </summary>
		private CWTracer									m_Tracer = null;

		/// <summary>
		/// Disposed flag (to avoid dispose again)
		/// </summary>
		private int m_Disposed = 0;


		/// <summary>
		/// two-way interface between Test DTM and converter [in order to display a message about invalid HART device]
		/// </summary>
		private bool m_InvalidDeviceDetected = false;

		#endregion
	}
	#endregion
	#endregion

	#endregion

	#endregion


}
