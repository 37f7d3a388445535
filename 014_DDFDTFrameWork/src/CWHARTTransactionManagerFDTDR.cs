using System;
using System.Collections;
using System.Runtime.InteropServices;

using Jigfdt.Fdt100;
using CWBaseDefinitions;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using CWGenericBase;
using Types;

namespace DDFDTFrameWork
{
	/// <summary>sending blocked until all is ok</summary>
	/// <remarks>
	/// to serialize each transaction request and to block the sending
	/// as long as there is something pending for this device.
	/// 
	/// the overified request section seamless replaces a pevious pending request,
	/// but why we verified the bus if the request is pending before we ask for
	/// responding bus messages
	/// </remarks>
	[ComVisible(false)]
	public class CWHARTTransactionManagerFDTDR : CWTransactionManagerFDT
	{
		#region constantss
		/// <summary>this is the sub device command of the adapter gateway command 77</summary>
		public const int _ciHARTSubDeviceCmd					= 77;
		/// <summary>length of a HART long address</summary>
		public const int _ciHARTLongAddressLength				= 5;//HART 7: sys 6 byte
		#endregion

		/// <summary>longet address of DTM/adapter/explore master is allways zero</summary>
		public readonly byte[]	_cbaMyLongAddressKey			= new byte[CWHARTTransactionManagerFDTDR._ciHARTLongAddressLength];

	    
		/// <summary>synchronisation of DR</summary>
		private bool	_bSerializeCommunication				= false;
		/// <summary>hashtable of invoke id to DRDevice</summary>
		private Hashtable _htInvoke2Handler						= new Hashtable();
		/// <summary>hashtable of device address to DRDevice</summary>
		private Hashtable _htAddress2Handler					= new Hashtable();


		/// <summary>Constructor</summary>
		public CWHARTTransactionManagerFDTDR(IFdtCommunication  pFdtCommunication, CWBaseDTM DTMModule, bool SerializeCommunication ) : 
			base(pFdtCommunication, DTMModule)
		{
			//_cbaMyLongAddressKey is auto allocated

			//define the flag to block sending while transaction pending
			_bSerializeCommunication = SerializeCommunication;
		}

		/// <summary>send transaction to HART based DR</summary>
		/// <param name="TInfo">transaction request</param>
		/// <returns>true == success</returns>
		protected override bool OnSendTransaction(BaseTransactionInfo TInfo)
		{
			// Requests are queued per device handler, and only a request that becomes the queue
			// head is sent immediately.
			bool ret = false;
			Tracer.TraceIn ();
			CWHARTDRDeviceHandler dh = GetHandler(TInfo);
			if (null != dh)
			{
				//is the request really added ? not a double invoke id
				if(dh.Add (TInfo))
				{
					// When the handler is busy, this request stays queued and is not sent now, and
					// the method returns false.
					if (dh.Busy ())
					{
						//we are now busy
						TInfo = null;
					}
				}
				else
				{
					if (Tracer.IsEnabled)
						Tracer.Error( TRACE_MODULE.TM_CommDev, TRACE_LEVEL.TRACE_ERROR, "Got transaction twice" );
					TInfo = null;
				}
				
				// A failed send is removed from the handler again, so it cannot block the queue.
				if(null != TInfo)
				{
					ret = base.OnSendTransaction (TInfo);
					if(!ret)
					{
						//send is an error, thus remove
						RemoveFromDeviceHandler (dh, TInfo);
					}
				}
			}
			Tracer.TraceOut ();
			return ret;
		}

		/// <summary>standard DR BUSY check and resend response 
		/// if error, the transaction is not used/valid for the 
		/// test an it was returned into pending below
		/// </summary>
		/// <param name="invokeId">the invoke id of the response tested</param>
		/// <param name="response">the response string</param>
		public override void OnTransactionResponse(string invokeId, string response)
		{
			CWHARTDRDeviceHandler	dh = null;
			// Both tables are guarded by the address table's lock.
			lock(_htAddress2Handler.SyncRoot)
			{
				if(_htInvoke2Handler.ContainsKey(invokeId))
				{
					dh = _htInvoke2Handler[invokeId] as CWHARTDRDeviceHandler;
				}
			}

			if(null != dh)
			{
				// False means a retry is pending, so the response is not passed up yet.
				if(dh.Response (invokeId, ref response))
				{
					//this teste was part of DR busy control and retransmitting
					//if there was no response, its not valid this lead into break from while loop
					base.OnTransactionResponse (invokeId, response);
					RemoveFromDeviceHandler (dh, invokeId);
				}
			}
			else
			{
				//got a response for an request that was not send or already responded
				Tracer.Assert ( false, "No request found for Transaction response");
			}
		}

		#region privat methods

		/// <summary>Remove the device handler related transaction from the used data</summary>
		/// <param name="dh">the device handler</param>
		/// <param name="hinfo">the transaction already removed from dh</param>
		private void RemoveFromDeviceHandler(CWHARTDRDeviceHandler dh, BaseTransactionInfo	hinfo)
		{
			dh.Remove (hinfo);
			RemoveFromDeviceHandler (dh, hinfo.InvokeID);
		}
		/// <summary>Remove the device handler if not needed anymore</summary>
		/// <param name="dh">the device handler</param>
		/// <param name="invokeid">the invoke id of the transaction that was removed from dh</param>
		///<remarks>only the invoke is passed, because the transaction has not the longaddress
		/// parameter always set</remarks>
		private void RemoveFromDeviceHandler(CWHARTDRDeviceHandler dh, string invokeid)
		{
			lock(_htAddress2Handler.SyncRoot)
			{
				if(_htInvoke2Handler.Contains (invokeid))
				{
					_htInvoke2Handler.Remove (invokeid);
				}
				// A handler is disposed once its queue is empty. The next request for that address
				// creates a new one.
				if (dh.TransactionCount == 0)
				{
					if(_htAddress2Handler.ContainsKey (dh.Address))
					{
						_htAddress2Handler.Remove (dh.Address);
					}
					dh.Dispose();
				}
			}
		}
		/// <summary>get dr device handler</summary>
		/// <param name="TInfo">the transaction info</param>
		/// <returns>the device handler or null if faild</returns>
		private CWHARTDRDeviceHandler GetHandler(BaseTransactionInfo TInfo)
		{
			CWHARTDRDeviceHandler dh = null;
			//cbaMyLongAddressKey is always zero
			byte[]	cbaLongAddress = (byte[])_cbaMyLongAddressKey.Clone ();
			lock(_htAddress2Handler.SyncRoot)
			{
				//we whant no concurrency
				//change 12.12.2007
				//to support simulation on different hart addresses 
				//we can sync by device
				if(!_bSerializeCommunication)
				{
					//get longaddress
					//allways 5 bit always delimiting
					HARTTransactionInfo hinfo = TInfo as HARTTransactionInfo;
					if(null != hinfo)
					{
						// Only command 77 with at least 9 data bytes and bit 0x80 set in byte 3
						// carries a long address, read from bytes 4 to 8. In serialized mode,
						// every request uses the zero key.
						if((hinfo.Command == _ciHARTSubDeviceCmd )&&
							(hinfo.DataRequest.Length>=(1+_ciHARTLongAddressLength+3)))
						{
							//but only if it is a wrapped command in a gateway master
							if((hinfo.DataRequest[3]&0x80)>0)
							{
								for(int i=0; i< CWHARTTransactionManagerFDTDR._ciHARTLongAddressLength;++i)
								{
									cbaLongAddress[i] = hinfo.DataRequest[i+4];
								}
							}
						}
					}
				}
				if(_htAddress2Handler.ContainsKey (cbaLongAddress))
				{
					dh = (CWHARTDRDeviceHandler)_htAddress2Handler[cbaLongAddress];
					
				}
				else
				{
					dh = new CWHARTDRDeviceHandler(this, CommModule, cbaLongAddress);
					_htAddress2Handler.Add (cbaLongAddress, dh);
				}
				// The first handler mapped to an invoke id is kept.
				if(!_htInvoke2Handler.Contains (TInfo.InvokeID))
				{
					_htInvoke2Handler.Add (TInfo.InvokeID, dh);
				}
			}
		
			return dh;
		}
		#endregion
	}
}
