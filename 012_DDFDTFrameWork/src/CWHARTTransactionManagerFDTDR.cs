using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using CWBaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using Jigfdt.Fdt100;

using CWGenericBase;

namespace DDFDTFrameWork 
{
	/// <summary>
	/// CWHARTTransactionManagerFDT is derived from CWTransactionManagerFDT.
	/// This class handles handling the requests by sending requests to the
	/// underlying device manager or BackplaneComm and response to the CW framework.
	/// This class is specific to HART Communication Stack
	/// </summary>
	[ComVisible(false)]	
	public class CWHARTTransactionManagerFDTDR : CWTransactionManagerFDT
	{

		/// <summary>HART message id of subdevice command.</summary>
		public const int _ciHARTSubDeviceCmd = 0x4d;

		/// <summary>HART unique address length.</summary>
		public const int _ciHARTLongAddressLength = 5;
		/// <summary>Same HART unique address for each subdevice.</summary>
		public readonly byte[] _cbaMyLongAddressKey = new byte[_ciHARTLongAddressLength];

		private AutoResetEvent m_FrmRetryThreadTrigger = null;
		private Thread m_FrmRetryThread = null;
		private Queue m_FrmRetryCommands = null;
		private frmRetry m_FrmRetry = null;
		private bool _bSerializeCommunication = false;
		private Hashtable _htInvoke2Handler = new Hashtable();
		private Hashtable m_SubDeviceList = new Hashtable();
		private bool _bConnectionGone = false;
		private const int _cDoEventsSleepDelay = 1;
		/// <summary>Constructor for CWHARTTransactionManagerFDT.
		/// <param name="pFdtCommunication">IFdtCommunication DD Interface.</param>
		/// <param name="DTMModule">CWBaseDTM object </param>
		/// </summary> 
		public CWHARTTransactionManagerFDTDR(IFdtCommunication pFdtCommunication, CWBaseDTM DTMModule, bool SerializeCommunication) :
			base(pFdtCommunication, DTMModule) 
		{
			_bSerializeCommunication = SerializeCommunication;
			m_FrmRetryCommands = new Queue();
			m_FrmRetryThreadTrigger = new AutoResetEvent(false);
			ThreadStart starter = new ThreadStart(this.FrmRetryThread);
			m_FrmRetryThread = new Thread(starter);
			// The retry thread runs from construction until Release queues Shutdown.
			m_FrmRetryThread.Start();
		}

		/// <summary>Send HART transaction to device handler</summary>
		/// <param name="TInfo">transaction info</param>
		/// <returns>TRUE,when transaction started successfully;FALSE,otherwise</returns>
		protected override bool OnSendTransaction(BaseTransactionInfo TInfo)
		{
			bool bRet = false;
			try
			{
				Tracer.TraceIn();
				lock (m_SubDeviceList.SyncRoot)
				{
					CWHARTDRDeviceHandler dh = GetHandler(TInfo);
					if (dh != null)
					{
						bRet = dh.AddTransaction(TInfo);
					}
				}
				Tracer.TraceOut();
			}
			catch (Exception e)
			{
				Tracer.Exception(TRACE_MODULE.TRACE_DDFRAMEWORK, e);
			}
			return bRet;
		}

		internal void TransactionFail(BaseTransactionInfo TInfo, COMMUNICATION_ERROR commError)
		{
			CWBaseComm baseComm = CommModule;
			BaseCommXMLConverter xmlconverter = null;
			if (baseComm != null)
			{
				xmlconverter = baseComm.XMLConverter;
			}
			if (xmlconverter != null)
			{
				// Without a comm module or XML converter the failure is not reported and no
				// callback is made.
				xmlconverter.ConvertTransactionResponse(ref TInfo, commError);
				TInfo.CommError = commError;
				// in case of transaction fail change status of the transaction.
				// Though HART layes changes the status of the transaction to 
				// ZENBEFEN_INTERNAL_ERROR jus to make sure that status indications
				// are correct we chnage the status using this API also.
				// We next call the user callback fucntion which can determine
				// transaction failed due to interface busy
				BaseStatusContextInfo sci = TInfo.ContextInfo as BaseStatusContextInfo;
				if (sci != null)
				{
					// The status is forced to timeout even when the HART layer has already set an
					// error status.
					sci.ChangeStatus(enumStatus.ecsTimeout);
				}
				try
				{
					if (TInfo.TBlock.Callback != null)
					{
						TInfo.TBlock.Callback.OnTransactionResponse(TInfo);
					}
				}
				catch (Exception eCb)
				{
					// A callback exception is traced here and not passed on, so the failure path
					// always completes.
					Tracer.Exception(TRACE_MODULE.TRACE_DEFAULT,
						"Exception while calling callback for transaction in TransactionFail", eCb);
				}
			} 
		}

		/// <summary>CWHARTTransactionManagerFDT OnResponse function.
		///   Method is a callback function for the generic layer ProcessResponse
		/// function which to propogate the response from the HART to the framework.
		/// This method asks the device handler supervisor to process there response
		/// Note: This method is called by the CW HART layer which runs in multithreaded mode so
		/// care must be taken while using shared objects
		/// </summary>
		/// <param name="invokeId">invoke id for the request.</param>
		/// <param name="response">response xml.</param>
		public override void OnTransactionResponse(string invokeId, string response)
		{
			CWHARTDRDeviceHandler dh = null;
			// The lock on m_SubDeviceList.SyncRoot also guards _htInvoke2Handler. Every access to
			// either table takes this lock, because responses arrive on HART layer threads.
			lock (m_SubDeviceList.SyncRoot)
			{
				if (_htInvoke2Handler.ContainsKey(invokeId))
				{
					dh = _htInvoke2Handler[invokeId] as CWHARTDRDeviceHandler;
				}
			}
			if (dh != null)
			{
				response = dh.OnTransactionResponse(invokeId, response);
				// An empty string from the handler means the response is not final yet. The invoke
				// id then stays mapped so a later response still finds its handler.
				if (response != "")
				{
					// After StartNewTransaction has been refused, responses are no longer passed
					// to the framework. The mapping is still removed so the handler can be
					// released.
					if (_bConnectionGone == false)
					{
						base.OnTransactionResponse(invokeId, response);
					}
					RemoveFromDeviceHandler(dh, invokeId);
				}
			}
			else
			{
				Tracer.Assert(false, "No request found for Transaction response");
			}
		}

		/// <summary>
		///   Passes a response that a device handler made itself (a cleared job's) to the transaction's client.
		/// </summary>
		internal void AnswerClient(string invokeId, string response)
		{
			base.OnTransactionResponse(invokeId, response);
		}

		/// <summary>
		///   Release the resources used
		/// </summary>
		public void Release()
		{
			FrmRetryExecute(enumFrmRetryCommand.Shutdown);
			if (m_FrmRetryThread != null)
			{
				// Join returns only after the retry thread has handled all commands queued before
				// Shutdown and has left its loop.
				m_FrmRetryThread.Join();
				m_FrmRetryThread = null;
			}
		}

		/// <summary>
		///   Queues a command for the retry dialog thread.
		/// </summary>
		/// <param name="cmd">command for the retry dialog</param>
		public void FrmRetryExecute(enumFrmRetryCommand cmd)
		{
			lock (m_FrmRetryCommands.SyncRoot)
			{
				m_FrmRetryCommands.Enqueue(cmd);
			}
			m_FrmRetryThreadTrigger.Set();
		}

		/// <summary>
		///   Gets the selection made by the user in the retry dialog.
		/// </summary>
		/// <returns>user selection, Inactive when no dialog is shown</returns>
		public enumDRUserSelection FrmRetryUserSelection()
		{
			// Inactive is returned whenever no retry dialog exists.
			enumDRUserSelection rc = enumDRUserSelection.Inactive;
			lock (m_FrmRetryThreadTrigger)
			{
				if (m_FrmRetry != null)
					rc = m_FrmRetry.UserSelection;
			}
			return rc;
		}

		private bool TransactionAllowed()
		{
			FDT_STATE state = DTMModule.CurrentState; 
			return ((FDT_STATE.ONLINE == state) ||
				 (FDT_STATE.VALIDATION == state));
		}

		/// <summary>
		///   Starts a new transaction when the DTM state allows it.
		/// </summary>
		/// <param name="TInfo">transaction info</param>
		/// <returns>TRUE,when transaction started successfully;FALSE,otherwise</returns>
		public bool StartNewTransaction(BaseTransactionInfo TInfo)
		{
			bool ret = TransactionAllowed();
			if (ret == true)
			{
				ret = base.OnSendTransaction(TInfo);
				// A successful state check clears the flag again, so responses are forwarded once
				// the DTM is ready or working.
				_bConnectionGone = false;
			}
			else
			{
				_bConnectionGone = true;
			}
			return ret;
		}

		/// <summary>
		///   Sends the request of a transaction again when the DTM state allows it.
		/// </summary>
		/// <param name="TInfo">transaction info</param>
		/// <returns>TRUE,when transaction started successfully;FALSE,otherwise</returns>
		public bool StartRetryTransaction(BaseTransactionInfo TInfo)
		{
			bool ret = TransactionAllowed();
			if (ret == true)
			{
				// A retry sends the stored frame directly under the same invoke id, without
				// passing through the base send logic again.
				ret = FdtCommunication.TransactionRequest(TInfo.InvokeID, TInfo.FieldbusFrameRequest);
			}
			return ret;
		}

		/// <summary>
		///   Clear all pending commands
		/// </summary>
		public void ClearAllDRJobs()
		{
			lock (m_SubDeviceList.SyncRoot)
			{
				foreach (CWHARTDRDeviceHandler dh in m_SubDeviceList.Values)
				{
					// Each handler drops its pending jobs before both tables are emptied. Later
					// responses for those invoke ids then find no handler.
					dh.ClearAllDRJobs();
				}
				m_SubDeviceList.Clear();
				_htInvoke2Handler.Clear();
			}
		}

		private void FrmRetryThread()
		{
			bool Running = true;
			while(Running)
			{
				m_FrmRetryThreadTrigger.WaitOne();
				enumFrmRetryCommand cmd;
				lock(m_FrmRetryCommands.SyncRoot)
				{
					if (m_FrmRetryCommands.Count == 0)
					{
						continue;
					}
					cmd = (enumFrmRetryCommand)m_FrmRetryCommands.Dequeue();
				}
				switch (cmd)
				{
					case enumFrmRetryCommand.Show:
						if (m_FrmRetry == null)
						{
							m_FrmRetry = new frmRetry();
							m_FrmRetry.Show();
						}
						// The form belongs to this thread, so Show keeps pumping its messages
						// until the next command is queued. Close and Dispose therefore also run
						// here.
						while (m_FrmRetryCommands.Count == 0)
						{
							Application.DoEvents();
							Thread.Sleep(_cDoEventsSleepDelay);
						}
						break;
					case enumFrmRetryCommand.Shutdown:
						Running = false;
						// Shutdown ends the loop after closing and disposing the dialog, through
						// the fall-through cases.
						goto case enumFrmRetryCommand.Close;
					case enumFrmRetryCommand.Close:
						if (m_FrmRetry != null)
						{
							m_FrmRetry.Close();
						}
						goto case enumFrmRetryCommand.Dispose;
					case enumFrmRetryCommand.Dispose:
						lock (m_FrmRetryThreadTrigger)
						{
							if (m_FrmRetry != null)
							{
								m_FrmRetry.Dispose();
								m_FrmRetry = null;
							}
						}
						break;
				}
				// AutoResetEvent merges several Set calls into one wakeup. Setting it again while
				// commands remain makes sure each queued command is dequeued.
				lock (m_FrmRetryCommands.SyncRoot)
				{
					if (m_FrmRetryCommands.Count > 0)
					{
						m_FrmRetryThreadTrigger.Set();
					}
				}
			}
		}

		private void RemoveFromDeviceHandler(CWHARTDRDeviceHandler dh, BaseTransactionInfo hinfo)
		{
			dh.Remove(hinfo);
			// The transaction is removed from the handler first, so the count check below sees the
			// updated number.
			RemoveFromDeviceHandler(dh, hinfo.InvokeID);
		}

		private void RemoveFromDeviceHandler(CWHARTDRDeviceHandler dh, string invokeid)
		{
			lock (m_SubDeviceList.SyncRoot)
			{
				if (_htInvoke2Handler.Contains(invokeid))
				{
					_htInvoke2Handler.Remove(invokeid);
				}
				// A handler is removed from the card table and disposed once its last transaction
				// is gone. The next request for that card creates a new one.
				if (dh.TransactionCount == 0)
				{
					if (m_SubDeviceList.ContainsKey(dh.IOCard))
					{
						m_SubDeviceList.Remove(dh.IOCard);
					}
					dh.Dispose();
				}
			}
		}

		private CWHARTDRDeviceHandler GetHandler(BaseTransactionInfo TInfo)
		{
			CWHARTDRDeviceHandler ret = null;
			// Transactions that are not subdevice commands, or all transactions when communication
			// is serialized, share the one handler stored under this key.
			byte IOCard = 0xFB;
			lock (m_SubDeviceList.SyncRoot)
			{
				if (_bSerializeCommunication == false)
				{
					HARTTransactionInfo hinfo = TInfo as HARTTransactionInfo;
					if (hinfo != null)
					{
						// For a subdevice command, the first data byte selects the I/O card, so
						// each card gets its own handler. An empty data request falls back to the
						// shared key.
						if (hinfo.Command == _ciHARTSubDeviceCmd)
						{
							if (hinfo.DataRequest.Length >= 1)
							{
								IOCard = hinfo.DataRequest[0];
							}
						}
					}
				}

				if (m_SubDeviceList.ContainsKey(IOCard))
				{
					ret = (CWHARTDRDeviceHandler)m_SubDeviceList[IOCard];
				}
				else
				{
					ret = new CWHARTDRDeviceHandler(this,
						CommModule, IOCard);
					m_SubDeviceList.Add(IOCard, ret);
				}
				// An invoke id is mapped only once, so a repeated id keeps the handler it was
				// first given.
				if (!_htInvoke2Handler.Contains(TInfo.InvokeID))
				{
					_htInvoke2Handler.Add(TInfo.InvokeID, ret);
				}
			}
			return ret;
		}
	}
}
