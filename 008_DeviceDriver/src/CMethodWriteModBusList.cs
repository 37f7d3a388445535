/*
 * Writes the ModBus register mappings held in the offline instrument list to the device, one
 * mapping transaction at a time, for the single register type chosen by the running method.
 * Handle_ExecuteState steps through a state machine. Start reads and checks the list and queues
 * one unmap request. WaitMappingCleared then finds the first matching entry and sends it.
 * WaitMappingWrite sends each later entry until none are left. The device and entry indices are
 * shared state: IncrementIndices, SearchNextDeviceMapping and IndexedMapValid move and test them,
 * and RequestModBusWrite reads them, so they must point at a matching entry before each write.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.ComponentModel;

//*********************************************************************
// CMethodWriteModBusList
//*********************************************************************
namespace DeviceDriver
{
	/// <summary>
	/// Description of CMethodWriteModBusList.
	/// </summary>
	internal class CMethodWriteModBusList : CMethodBase
	{
	#region cosnt
		/// <summary>
		/// Register count per InformationCode, indexed 0.._InfoCodeLast; GetEndRegisterAddress uses
		/// it to find where a mapping ends.
		/// </summary>
		private readonly int[] _InfoCodeSize = 
			new int[] {1, 1, 2, 1, 8, 8, 2, 8, 8, 1, 1, 1, 1};
		private const int _InfoCodeLast = 12;
		/// <summary>
		/// A response with this code counts as success in both wait states, next to a successful
		/// communication.
		/// </summary>
		private const int _ciRCDuplicateLongTag = 30;
		private const int _ciModBusEntriesPerReadMax = 20;
		private const int _ciModBusMappingRecordSize = 6;

		private const byte _RegisterTypeCoils = 0;
		private const byte _RegisterTypeInputStatus = 1;
		private const byte _RegisterTypeInputRegister = 3;
		private const byte _RegisterTypeHoldingRegister = 4;

		/// <summary>
		/// Set again in the Start state from the method being run; every later filter and request
		/// uses this value.
		/// </summary>
		private byte _registerType = _RegisterTypeInputRegister;
		#endregion
		
		#region Private vars
		private enum MethodState
		{
			Idle,
			Start,
			WaitMappingCleared,
			WaitMappingWrite,
			Final
		}

		/// <summary>
		/// Each row starts with a source state, followed by the states it may change to; the table
		/// is handed to the base class constructor.
		/// </summary>
		private static readonly System.Enum[][] _AllowedStateChanges = new Enum[][]
			{
				new Enum[] {MethodState.Idle, MethodState.Start, MethodState.Final},	

				new Enum[] {MethodState.Start, MethodState.WaitMappingCleared,MethodState.Idle, MethodState.Final},	

				new Enum[] {MethodState.WaitMappingCleared, MethodState.WaitMappingWrite, MethodState.Final},

				new Enum[] {MethodState.WaitMappingWrite, MethodState.Final},	 

				new Enum[] {MethodState.Final, MethodState.Idle}

			};

		/// <summary>
		/// Created once, on the first successful Start, and then reused on later runs.
		/// </summary>
		CLabel _label = null;

		// Device and Modbus entry to process
		int _iCurrentDeviceIndex = 0;
		/// <summary>
		/// Index into the ModBusList of the current device; SearchNextDeviceMapping resets it to 0
		/// when that device has no further matching entry.
		/// </summary>
		int _iCurrentModBusEntryIndex = 0;

		/// <summary>
		/// Filled by ReadInstrumentList; the indices and requests below all read from it.
		/// </summary>
		ZenbeFen.Wgw.Pf.Serializable.InstrumentItemListExtend _InstrumentList = null;

		#endregion

		public CMethodWriteModBusList(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack) : 
			base(attrid, db, progress, callBack, _AllowedStateChanges)
		{
		}
		
		/// <summary>
		/// Enters Start through RunNewState, so the list check runs without waiting for a device
		/// response.
		/// </summary>
		protected override void Handle_Start()
		{
			RunNewState(MethodState.Start);
		}

		/// <summary>
		/// Execute any necessary functions of the current state
		/// </summary>
		protected override bool Handle_ExecuteState()
		{
			bool retValue = true;
            switch ((MethodState)State)
			{
				case MethodState.Idle:
					retValue = false;
					break;

				case MethodState.Start:
					// Only the four download variants are skipped when the online engineering mode
					// equals the disabled value; the plain variants go on regardless.
					if ((ThisMethodIs(enumTLO.method_write_modbus_list_input_register_download) || 
						ThisMethodIs(enumTLO.method_write_modbus_list_input_status_download) ||
						ThisMethodIs(enumTLO.method_write_modbus_list_holding_register_download) ||
						ThisMethodIs(enumTLO.method_write_modbus_list_coils_download)) &&
						(int)GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_engineering_mode, 0u) == Db.GetValue(enumTLO.en_engineering_mode_disabled) )
					{
						// no modbus handling while manufacturer mode disabled
						RunNewState(MethodState.Final);
					}
					else
					{
						_registerType = _RegisterTypeInputStatus; // just for assignment
						// Both the download and the plain variant of a method select the same
						// register type, e.g. either input status method gives type 1.
						if (ThisMethodIs(enumTLO.method_write_modbus_list_input_status_download) || ThisMethodIs(enumTLO.method_write_modbus_list_input_status))
						{
							_registerType = _RegisterTypeInputStatus;
						}
						else if(ThisMethodIs(enumTLO.method_write_modbus_list_input_register_download) || ThisMethodIs(enumTLO.method_write_modbus_list_input_register))
						{
							_registerType = _RegisterTypeInputRegister;
						}
						else if(ThisMethodIs(enumTLO.method_write_modbus_list_coils_download) || ThisMethodIs(enumTLO.method_write_modbus_list_coils))
						{
							_registerType = _RegisterTypeCoils;
						}
						else if(ThisMethodIs(enumTLO.method_write_modbus_list_holding_register_download) || ThisMethodIs(enumTLO.method_write_modbus_list_holding_register))
						{
							_registerType = _RegisterTypeHoldingRegister;
						}

						bool bValid = true;

						bValid &= ReadInstrumentList();

						// methods dedicated to one of the supported register types 
						// register type available Holding Register (4x), Input Register (3x), Coils (0x) and Input Status (1x)
						bValid = bValid && ModBusListCheck(_InstrumentList.List);

						// Only download variants also run the shadow list's instrument check; the
						// && chain skips every check once an earlier one has failed, so a failed
						// read never dereferences the list.
						if (ThisMethodIs(enumTLO.method_write_modbus_list_input_register_download) ||
							ThisMethodIs(enumTLO.method_write_modbus_list_input_status_download) ||
							ThisMethodIs(enumTLO.method_write_modbus_list_holding_register_download) ||
							ThisMethodIs(enumTLO.method_write_modbus_list_coils_download))
						{
							// if modbus list download ..
							// ... shadow list & instrument list also 
							bValid = bValid && CMethodWriteShadowList.InstrumentListCheck(_InstrumentList.List);
						}

						// Errors within lists?
						if (!bValid)
						{
							UserMessage("Instrument or ModBus List has errors. Can't write list into the device. The process will be aborted|de|Instrumentliste oder Modbus-Liste hat Fehler. Liste kann nicht in das Gerät geschrieben werden. Der Vorgang wird abgebrochen|jp|デバイスリストもしくはModbusリストにはエラーがあります。 リストをデバイスへと書き込むことができません。 プロセスは中断されるでしょう。");
							RunNewState(MethodState.Final);
						}
						else
						{
							Progress.Start("Write modbus list to device. Please wait...|de|Schreibe Modbus-Liste in das Gerät. Bitte warten...|jp|Modbusリストをデバイスに書き込み中です。 お待ちください・・・。");
							// Two steps per instrument: WaitMappingCleared takes one, and
							// IncrementIndices takes one each time it leaves a device.
							Progress.RangeStart(_InstrumentList.List.InstrumentItems.Length * 2);
						
							if (_label == null)
							{
								_label = new CLabel();
							}

							// The state is switched before the unmap is queued, so the next
							// execution evaluates the unmap response in WaitMappingCleared.
							ChangeState(MethodState.WaitMappingCleared);

							//  multiple devices / multiple modbus entries
							RequestModBusUnmap();
						}
					}
					break;

				case MethodState.WaitMappingCleared:
					Progress.RangeStep();

					// Any failure other than the tolerated response code aborts the whole write
					// through Final.
					if (!ComSuccess && ResponseCode != _ciRCDuplicateLongTag)
					{
						UserMessage(this.MergeLangs("Unmap of ModBus Register failed:|de|Zuordnung entfernen des Modbus-Registers fehlgeschlagen:|jp|ModBus レジスタのマッピング解除 は失敗しました：", this.ComErrorText()));
						RunNewState(MethodState.Final);
					}
					else
					{
						_iCurrentDeviceIndex = 0;
						_iCurrentModBusEntryIndex = 0;

						// Starts at device 0, entry 0; if that entry is not of the current type,
						// IncrementIndices searches forward, and Final is reached only when no
						// device holds a matching entry.
						if (!IndexedMapValid() && !IncrementIndices())
						{
							// no valid entry in any device
							// -> all devices and all modbus entries handled
							RunNewState(MethodState.Final);
						}
						else
						{
						ChangeState(MethodState.WaitMappingWrite);
						
						RequestModBusWrite();
					}
					}
					break;

				case MethodState.WaitMappingWrite:
					// Each write response is checked before the indices advance, so a failure
					// stops at the entry that was just sent.
					if (!ComSuccess && ResponseCode != _ciRCDuplicateLongTag)
					{
						UserMessage(this.MergeLangs("Map of ModBus Register failed:|de|Zuordnung des Modbus-Registers fehlgeschlagen:|jp|Modbus レジスタのマッピングは失敗しました：", this.ComErrorText()));
						RunNewState(MethodState.Final);
					}
					else 
					{
						// all modbus entries of all devices handled?
						if (!IncrementIndices())
						{
							RunNewState(MethodState.Final);
						}
						else
						{
							// current device#/modbus entry# is valid entry
							RequestModBusWrite();
						}
					}
					break;

				// Always ends in Idle, whether the run finished normally or was aborted.
				case MethodState.Final:
					Progress.Stop();
					MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
					break;

				default:
					retValue = false;
					break;
			}
			return retValue;
		}

		/// <summary>
		/// Orders mappings by ascending RegisterNumber; equal numbers compare as 0, so their
		/// relative order after Array.Sort is not fixed.
		/// </summary>
		class RegisterSortHelper : IComparer 
		{
			public int Compare(object x, object y) 
			{
				int result = 0;
				if(((ZenbeFen.Wgw.Pf.Serializable.ModBusType)x).RegisterNumber > ((ZenbeFen.Wgw.Pf.Serializable.ModBusType)y).RegisterNumber)
				{
					result = 1;
				}
				else if(((ZenbeFen.Wgw.Pf.Serializable.ModBusType)x).RegisterNumber < ((ZenbeFen.Wgw.Pf.Serializable.ModBusType)y).RegisterNumber)
				{
					result = -1;
				}
					
				return result;
			}
		}

		/// <summary>
		/// Validate ModBusList
		/// </summary>
		private bool ModBusListCheck(ZenbeFen.Wgw.Pf.Serializable.InstrumentItemList itemList)
		{
			// Starts valid; any instrument without a LongTag, or any matching entry above 65535,
			// clears it and stops the loop after that instrument.
			bool validModbus = true;
			ArrayList ModBusList = new ArrayList();
			// no errors within modbus entries 
			// - tags found?
			// - register within allowed range?
			foreach (ZenbeFen.Wgw.Pf.Serializable.InstrumentItemType InstrUnit in itemList.InstrumentItems)
			{
				// no longtag
				if (InstrUnit.LongTag == null) 
				{
					validModbus = false;
				}
				if (InstrUnit.ModBusList != null)
				{ // start unit entry
					foreach (ZenbeFen.Wgw.Pf.Serializable.ModBusType entry in InstrUnit.ModBusList)
					{
						if (entry.RegisterType == _registerType)
						{
							// The register number is later sent as a ushort, so 65535 is the
							// largest accepted value.
							if (entry.RegisterNumber > 65535)
							{
								validModbus = false;
							}
							else
							{
								ModBusList.Add(entry);
							}
						}        
					}
				} // end unit entry
				if (!validModbus) // no longtag or register outbounds
				{
					break;
				}
			} // end foreach unit

			// no errors within modbus entries
            if (validModbus)
			{
				// double / overlapping registers not allowed
				ZenbeFen.Wgw.Pf.Serializable.ModBusType[] regModMap = (ZenbeFen.Wgw.Pf.Serializable.ModBusType[])ModBusList.ToArray(typeof(ZenbeFen.Wgw.Pf.Serializable.ModBusType));
				// After sorting, each entry must start after the end of the previous one. For
				// example, an entry at 100 with code 2 (2 registers) ends at 101, so a next entry
				// at 101 fails and one at 102 passes; two entries at the same number always fail.
				Array.Sort(regModMap, new RegisterSortHelper());
				// -1 lets the first entry pass even at register 0.
				int lastEndAdr = -1;
				foreach (ZenbeFen.Wgw.Pf.Serializable.ModBusType entry in regModMap)
				{
					if (entry.RegisterType == _registerType)
					{
						// check if old end address is inside the actual register range
						if((lastEndAdr) >= entry.RegisterNumber)
						{
							validModbus = false;
							break;
						}
						// remember the actual end address
						lastEndAdr = GetEndRegisterAddress(entry);
					} // RegisterType incl.
				} // end foreach
			} // if (validModbus)
			return validModbus;
		}


		int GetEndRegisterAddress(ZenbeFen.Wgw.Pf.Serializable.ModBusType map)
		{
			int endAdr = (int)map.RegisterNumber;
			// Codes above _InfoCodeLast count as one register, so the end equals the start.
			// Example: start 100, code 4 (size 8) gives 100 + 8 − 1 = 107.
			if(map.InformationCode <= _InfoCodeLast)
			{
                 endAdr += _InfoCodeSize[map.InformationCode];
				endAdr--; // register == 16 Bit
			}
			return endAdr;
		}

		/// <summary>
		/// Read Instrument List from Device.
		/// </summary>
		private bool ReadInstrumentList()
		{
			bool retVal = true;
			// Taken from the offline value set; a null or empty string fails without touching
			// _InstrumentList.
			string instrListString = GetValueString(Types.eOnOfflineIdx.Offline, enumTLO.var_instrument_item_list, null);
			if(instrListString == null || instrListString == String.Empty)
			{
				retVal = false;
			}
			else
			{
				XmlSerializer serializer = new XmlSerializer(typeof(ZenbeFen.Wgw.Pf.Serializable.InstrumentItemList));

				StringReader sr = new StringReader(instrListString);
				XmlTextReader xtr = new XmlTextReader(sr);
				// Replaces any list kept from an earlier run before the readers are closed.
				_InstrumentList = new ZenbeFen.Wgw.Pf.Serializable.InstrumentItemListExtend((ZenbeFen.Wgw.Pf.Serializable.InstrumentItemList)serializer.Deserialize((XmlReader)xtr));
				xtr.Close();
				sr.Close();
			}

			// Succeeds only if the deserialized list has at least one instrument, so the later
			// indexing into InstrumentItems has something to work on.
			return (retVal && _InstrumentList != null && _InstrumentList.List != null &&
				_InstrumentList.List.InstrumentItems != null && _InstrumentList.List.InstrumentItems.Length > 0);
		}

		/// <summary>
		/// First looks for another matching entry in the current device. If there is none, it steps
		/// progress and walks the following devices: entry 0 of each is tested directly, and
		/// otherwise that device is searched. The result is true only when the indices end on a
		/// matching entry.
		/// </summary>
		private bool IncrementIndices()
		{
			if (!SearchNextDeviceMapping())
			{
				Progress.RangeStep();
				while(++_iCurrentDeviceIndex < _InstrumentList.List.InstrumentItems.Length)
				{
					if(IndexedMapValid()) 
					{
						break;
					}
					else if(SearchNextDeviceMapping())
					{
						break;
                    }
                }
			}

			return IndexedMapValid();
		}

		private bool SearchNextDeviceMapping()
		{
			bool retValue = false;

			// are there additional modbus entries of the current device
			if (_iCurrentDeviceIndex < _InstrumentList.List.InstrumentItems.Length)
			{
				if (_InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList != null)
				{
					int count;
					// Pre-increments the entry index and skips entries of other register types; it
					// stops at the first match or one past the last entry.
					do
					{
						count = _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList.Length;
						// search ahead next modbus entry start at current entry index
					} while (count > ++_iCurrentModBusEntryIndex &&
						_InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList[_iCurrentModBusEntryIndex].RegisterType != _registerType);
					retValue = (_iCurrentModBusEntryIndex < _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList.Length);
				}
			}

			// A failed search leaves the entry index at 0, which is where IncrementIndices expects
			// the next device to start.
			if (!retValue) // if no other modbus entries were found
			{
				// reset modbus entry index to prepare the next device
				_iCurrentModBusEntryIndex = 0; 
			}
			return retValue;
		}

		/// <summary>
		/// True only when both indices are in range, the device has a ModBusList and the indexed
		/// entry has the current register type.
		/// </summary>
		private bool IndexedMapValid()
		{
			bool retValue = (_iCurrentDeviceIndex < _InstrumentList.List.InstrumentItems.Length) &&
                (_InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList != null) &&
				((_InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList.Length > _iCurrentModBusEntryIndex) &&
				(_InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList[_iCurrentModBusEntryIndex].RegisterType == _registerType));
			return retValue;
		}

		private void RequestModBusUnmap()
		{
			// The unmap request sends the current register type together with a blank unique id,
			// an empty long tag and register 0, then one unmapping transaction with value 1.
			byte[] uniqueId = new byte[5];
			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_unique_id, uniqueId);

			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_long_tag, String.Empty);
			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_register_type, _registerType);
			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_register_number, (ushort)0);

			AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_modbus_map_unmapping_action), (byte)1, true);
		}

		private void RequestModBusWrite()
		{
			// The 5-byte unique id holds the 2-byte device type code in bytes 0–1 and the 3-byte
			// device id in bytes 2–4.
			byte[] uniqueId = new byte[5];
			byte[] deviceType;
			byte[] serialNumber;
			deviceType = CAttrVarValue.ConvertIntToByteArray((ulong)_InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ExpandedDeviceTypeCode, 2);
			serialNumber = CAttrVarValue.ConvertIntToByteArray((ulong)_InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].DeviceId, 3);
			deviceType.CopyTo(uniqueId, 0);
			serialNumber.CopyTo(uniqueId, 2);
			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_unique_id, uniqueId);

			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_long_tag, _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].LongTag);
			ZenbeFen.Wgw.Pf.Serializable.ModBusType actMap = _InstrumentList.List.InstrumentItems[_iCurrentDeviceIndex].ModBusList[_iCurrentModBusEntryIndex];
			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_register_type, (byte)actMap.RegisterType);
			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_register_number, (ushort)actMap.RegisterNumber);
			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_information_code, (byte)actMap.InformationCode);
			SetValue(Types.eOnOfflineIdx.online, enumTLO.var_modbus_map_mapping_code, (byte)actMap.MappingCode);

			// The mapping values are set first; the swap option goes out as the transaction that
			// carries them, and its response is evaluated in WaitMappingWrite.
			AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_modbus_map_swap_option), (byte)actMap.SwapOption, true);
		}
	}
}
