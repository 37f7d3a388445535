/*
 * Scans the sub-devices one index at a time and publishes the result as an XML device list.
 * Observing the attribute, or setting its value to the data-receive status, starts a scan. The
 * scan goes from idle to waitInstrumentList, writes index 0 to the identity-request variable and
 * gets each answer back through OnInstrumentListUpdate. Each full answer with an accepted response
 * code becomes a Device, which is appended before the next index is requested. A partial answer or
 * the invalid-selection code ends the scan, builds the XML and sets the ready status. All signals
 * pass through ExecuteState under one lock, which also pauses and replays work around stopObserve.
 */
using System;
using System.Text;
using System.Xml.Serialization; 
using System.IO;
using ZenbeFen.Wgw.Pf.Serializable;


namespace DeviceDriver
{
	
	public class CAttrVarValueInstrumentList : CAttrVarValueEnum2
	{
		private enum enFsmState
		{
			idle,
			waitInstrumentList
		};

		private enum enFsmSignal
		{
			startObserve,
			stopObserve,
			instrumentListUpdate
		};

		private const string _cstrIniFileName = "whagwconfig.ini";

		/// <summary>
		/// Created on the first scan start from the data path and kept for later scans; it turns
		/// manufacturer and device type ids into names.
		/// </summary>
		private IniFile.CIniFileDataBase _IniFileDataBase = null;

		private enFsmState State
		{
			get { return _enState; }
		}

		/// <summary>
		/// Response code that ends the scan when an update carries it, in place of a device entry.
		/// </summary>
		private const int _ciInvalidSelection = 2;

		/// <summary>
		/// Set by MarkDirty and cleared when a scan starts. If it is set when an update arrives in
		/// waitInstrumentList, the running scan is dropped and a new one starts from index 0.
		/// </summary>
		private bool _bInvalidated = true;

		private enFsmState _enState = enFsmState.idle;

		private const int _ciLongAddressLen = 32;

		private const int _ciLongAddressOffset = 12;

		private const int _ciUniqueIdOffset = 6;

		public const int _ciWgwIocard = 251;

		private const string _csByteToHexString = "X2";

		private string _sXmlInstrumentList = String.Empty;
		
		private ZenbeFen.Wgw.Pf.Serializable.DeviceListExtend _InstrumentList = null;
		private ZenbeFen.Wgw.Pf.Serializable.Device _device = null;

		/// <summary>
		/// Index of the next entry to request; it also becomes Device.Index, so the first device
		/// found gets 0.
		/// </summary>
		private int _ListIndex=0;

		/// <summary>
		/// True from a stopObserve that arrives mid-scan until the next startObserve; while set,
		/// incoming updates are parked in the _Last* fields instead of being processed.
		/// </summary>
		private bool _bExecutionPaused = false;

		/// <summary>
		/// Holds stopObserve when nothing arrived during the pause, otherwise the last signal
		/// received during it, with its arguments in the fields below; only the most recent update
		/// is kept.
		/// </summary>
		private enFsmSignal _LastSignal = enFsmSignal.startObserve;
		private Types.IAttributeValueBase _LastNewValue = null;
		private Types.tAttributeFlags _LastByFlags;
		private Types.tParamFlags _LastEnFlags;
		private int _LastiAttributeId=0;
		private Types.eOnOfflineIdx _LastbyOnline;
		

		public CAttrVarValueInstrumentList() : base ((ushort)(new CLabel().GetValue(enumTLO.en_Observer_Status_IL_datareceive)))
		{
			
		}


		public CAttrVarValueInstrumentList(CAttrVarValueInstrumentList src):base(src)
		{
			
		}


		public override CAttr Copy()
		{
			return new CAttrVarValueInstrumentList(this);
		}


		/// <summary>
		/// With the persistent flag set, observing does not start a scan; the base observer
		/// registration happens either way.
		/// </summary>
		public override void StartObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			if((_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
			{
				StartIfIdle();
			}

			base.StartObserve(iAttrId,observer);
		}

		public override void StopObserve(int iAttrId, Types.tObserverCallBack observer)
		{
			base.StopObserve(iAttrId,observer);

			if((_enAttrFlags & Types.tAttributeFlags.ATTRFLAG_PERSISTENT_OCC) == 0)
			{
				ExecuteState(enFsmSignal.stopObserve);
			}
		}


		/// <summary>
		/// Starts a scan only when idle, or resumes a paused one; a start while a scan is running
		/// is ignored, so adding observers does not restart it.
		/// </summary>
		private void StartIfIdle()
		{
			lock(this)
			{
				if(State == enFsmState.idle || _bExecutionPaused==true)
				{
					ExecuteState(enFsmSignal.startObserve);
				}
			}
		}

		private void ExecuteState(enFsmSignal signal)
		{
			ExecuteState(signal,null,0,0,0,0);
		}

		private void ExecuteState(enFsmSignal signal, Types.IAttributeValueBase newValue, Types.tAttributeFlags byFlags, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline)
		{
			lock(this)
			{
				bool bCode = true;
				bool bContinue = true;
				
				//check for signal processing state if stopObserve is not signalled by GUI
				if (signal==enFsmSignal.stopObserve)
				{
					bContinue = false;
					if(State !=enFsmState.idle && _bExecutionPaused==false)
					{
						_bExecutionPaused = true;
						_LastSignal = enFsmSignal.stopObserve;
					}
				}
				else
				{
					//signal processing paused, store signals and stop executing
					if(_bExecutionPaused==true)
					{
						// Example: a stopObserve at index 3 pauses; the answer for index 3 is then
						// stored here, and the next startObserve replays it, so the scan continues
						// with index 4.
						if(signal != enFsmSignal.startObserve)
						{
							_LastSignal = signal;
							_LastNewValue = newValue;
							_LastByFlags = byFlags;
							_LastEnFlags = enFlags;
							_LastiAttributeId = iAttributeId;
							_LastbyOnline = byOnline;							
							bContinue = false;
						}
						else
						{
							//drop observe flood after stopObserve
							if(_LastSignal == enFsmSignal.stopObserve)
							{
								// Nothing was stored, so the start itself is dropped and the state
								// stays waitInstrumentList for the outstanding request.
								bContinue = false;
							}
							//retrieve last signal data for startObserve
							else
							{
								signal = _LastSignal;
								newValue = _LastNewValue;
								byFlags = _LastByFlags;
								enFlags = _LastEnFlags;
								iAttributeId = _LastiAttributeId;
								byOnline = _LastbyOnline;						
							}
							//resume processing signal
							_bExecutionPaused = false;
						}
					}
				}
				
				if(bContinue == true)
				{			
					switch(State)
					{
						case enFsmState.idle:
							// Only startObserve leaves idle; updates arriving while idle are
							// ignored.
							if (signal!=enFsmSignal.startObserve)
							{
								bCode = false;
								break;
							}
							
							//prepare IniFile
							if (_IniFileDataBase == null)
							{
								_IniFileDataBase = new IniFile.CIniFileDataBase(DataBase.SDKManager.DDInformation.DataPath + Path.DirectorySeparatorChar + _cstrIniFileName);
							}

							// A new list is built for each scan, so entries from a previous scan
							// are not carried over.
							_InstrumentList = new DeviceListExtend();
	
							// The state changes before the first request goes out, so its answer
							// is handled by the waiting branch.
							ChangeState(enFsmState.waitInstrumentList);
							
							_bInvalidated = false;

							_ListIndex = 0;
							SetValue((ushort)DataBase.GetValue(enumTLO.en_Observer_Status_IL_datareceive));
							GetInstrumentList();

							break;
						
						case enFsmState.waitInstrumentList:
							// MarkDirty came during the scan. Going idle first lets StartIfIdle,
							// re-entering the same lock (which Monitor allows), restart from index
							// 0 with a new list; the current answer is discarded.
							if(_bInvalidated)
							{
								ChangeState(enFsmState.idle);
								StartIfIdle();
							}
							else if (signal == enFsmSignal.instrumentListUpdate)
							{
								// A full answer whose response code is not the invalid-selection
								// code is a device entry; anything else ends the list. newValue
								// must be a CAttrVarValue or the cast throws.
								if((enFlags & Types.tParamFlags.PARAMFLAG_PARTIAL) == 0 && ((CAttrVarValue)(newValue)).LastResponseCode!=_ciInvalidSelection )
								{
									CAttrVarValueOctetString readSubDeviceIdentityResponse = DataBase.GetAttrVarValue(Types.eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_read_sub_device_identity_status_response.ToString())) as CAttrVarValueOctetString;
									// The device data comes from the response variable, not from
									// newValue. Layout read below: byte 2 IO card, byte 3 channel,
									// manufacturer and device type read in turn from byte 4, then
									// the id, unique id at byte 6, a 32-byte long tag at byte 12
									// and device status at byte 46.
									byte[] response = readSubDeviceIdentityResponse.GetValueBytes();
									int iIndex = 4; //skip response code
									_device = new Device();
									_device.IOCard = response[2];
									_device.Channel = response[3];
									uint uiManufacturerId =CAttrVarValueCustomHelper.GetValueUInt2(response, ref iIndex);
									// Formatted as uppercase hex with at least two digits, so 0x1E
									// gives "1E" and 0x6000 gives "6000".
									_device.ManufacturerId = uiManufacturerId.ToString(_csByteToHexString);
									uint uiDeviceType = CAttrVarValueCustomHelper.GetValueUInt2(response, ref iIndex);
									_device.DeviceType= uiDeviceType.ToString(_csByteToHexString);
									
									_device.Id = CAttrVarValueCustomHelper.GetValueUInt3(response, ref iIndex);
									// The same 32 bytes are kept twice: decoded as windows-1252
									// text and as a hex string.
									string longTag = System.Text.Encoding.GetEncoding("windows-1252").GetString(response, _ciLongAddressOffset, _ciLongAddressLen);
									_device.LongTag = longTag;
									_device.LongTagHex= CAttrVarValue.ConvertByteArrayToString(response, _ciLongAddressOffset, _ciLongAddressLen);
									_device.LongAddress = CAttrVarValueCustomHelper.GetValueUniqId(response, _ciUniqueIdOffset);
									
									//1. IO card is not the gateway IO card / Communication error
									if(_device.IOCard != _ciWgwIocard)
									{
										//restore the communication status
										_device.CommunicationStatus = (uint)_device.Channel & 0x7E;
										// Bits 1 to 6 of the channel byte were moved to
										// CommunicationStatus above, and only bit 0 stays as the
										// channel. Example: 0x43 gives status 0x42 and channel 1.
										// For _ciWgwIocard the channel byte is kept whole.
										_device.Channel = (int)((uint)_device.Channel & 0x01); //get the lower bit of the channel
									}
									_device.Index = (uint)_ListIndex;
									_device.DeviceStatusSpecified = true;
									_device.DeviceStatus = response[46];
									
									if(_IniFileDataBase!=null)
									{
										//manufacturer
										string sManufacturerNameInIniFile = _IniFileDataBase.Name(uiManufacturerId);
										// An empty name from the ini lookup means no entry, and
										// the hex manufacturer id is used instead.
										if(sManufacturerNameInIniFile != String.Empty)
										{
											_device.Manufacturer = sManufacturerNameInIniFile; 
										}
										else
										{
											_device.Manufacturer = _device.ManufacturerId.ToString();
										}
										
										//device name
										if(uiManufacturerId!=0)
										{
											// The lookup uses the pair of manufacturer and device
											// type. Without a match, or with manufacturer id 0,
											// the hex device type becomes the name.
											IniFile.CIniFileDeviceType deviceType = _IniFileDataBase.DeviceData(uiManufacturerId, uiDeviceType);
											if(deviceType != null)
											{
												_device.DeviceName = deviceType.Description;
											}
											else
											{
												_device.DeviceName = _device.DeviceType.ToString();
											}
										}
										else
										{
											_device.DeviceName = _device.DeviceType.ToString();
										}
									}

									_InstrumentList.AddDevice(_device);	

									// Advanced before the request, so GetInstrumentList asks for
									// the following index.
									_ListIndex++;
									
									ChangeState(enFsmState.waitInstrumentList);

									GetInstrumentList();
								}
								else
								{
									// End of list: going idle before publishing lets a later start
									// begin a new scan.
									ChangeState(enFsmState.idle);
				
									UpdateList();
								}
							}
							else
							{
								bCode = false;
							}
							break;
					}
				}
			}
		}


		private void ChangeState(enFsmState newState)
		{
			bool bCode = false;
			switch(State)
			{
				case enFsmState.idle:
					bCode = (newState==enFsmState.waitInstrumentList);
					break;
				case enFsmState.waitInstrumentList:
					bCode = (newState==enFsmState.waitInstrumentList || newState==enFsmState.idle);
					break;
			}
			_enState = newState;
		}


		/// <summary>
		/// Callback for the identity request. The attribute flags are passed as 0, so ExecuteState
		/// only tests the param flags.
		/// </summary>
		private void OnInstrumentListUpdate(Types.IAttributeValueBase newValue, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx byOnline) 
		{
			ExecuteState(enFsmSignal.instrumentListUpdate,newValue,0, enFlags, iAttributeId, byOnline);
		}


		/// <summary>
		/// Writing the data-receive status starts a scan, or resumes a paused one, before the base
		/// stores the value. The cast requires value to be a boxed ushort.
		/// </summary>
		public override void ValueSetValue(object value)
		{
			if((ushort)value == (ushort)DataBase.GetValue(enumTLO.en_Observer_Status_IL_datareceive))
			{
				StartIfIdle();
			}
			base.ValueSetValue(value);
		}

		/// <summary>
		/// Only flags the running scan; the restart happens when the next update reaches
		/// waitInstrumentList.
		/// </summary>
		public override void MarkDirty()
		{

			_bInvalidated=true;
			base.MarkDirty ();
		}	
		
		/// <summary>
		/// Serializes the collected list before switching to ready, so the XML is already in place
		/// when the status changes.
		/// </summary>
		private void UpdateList()
		{
			_sXmlInstrumentList = CAttrVarValueCustomHelper.GenerateDeviceListXmlString(_InstrumentList);
			SetValue((ushort)DataBase.GetValue(enumTLO.en_Observer_Status_IL_ready));
		}
		
		/// <summary>
		/// Writes the current index to the request variable with OnInstrumentListUpdate as
		/// callback; that answer drives the next ExecuteState step.
		/// </summary>
		private void GetInstrumentList()
		{
			CAttrVarValue readSubDeviceIdentity =  DataBase.GetAttrVarValue(Types.eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_read_sub_device_identity_status_request.ToString()));
			readSubDeviceIdentity.SetValue((ushort)(_ListIndex), new Types.tSetValueCallBack(OnInstrumentListUpdate));
		}

		/// <summary>
		/// Empty until the first scan completes; while a new scan runs, it keeps the last published
		/// list.
		/// </summary>
		public string InstrumentList
		{
			get{return _sXmlInstrumentList;}
		}
	}
}
