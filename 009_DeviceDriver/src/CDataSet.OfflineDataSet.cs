/*
 * Builds the default offline data set in a single ordered pass: enum item lists, then the
 * variables grouped by the commands that carry them, then the methods, then the menus. The order
 * matters because later steps look earlier entries up by id or name (GetVar, GetTlo, the indexed
 * names, the menu item lists). Each AddCmd binds a command number to its request and response
 * variables in frame order and to the response codes it accepts. Reading and writing commands
 * share the same variable objects, so both act on one value. Indexed families are expanded in
 * loops over their counts, and values without a command of their own get a running index for the
 * indexed read and write commands through Indexed and IndexedCmds, whose counter _usNextIndex is
 * the only field this pass changes.
 */
namespace DeviceDriver
{
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// The offline data set of the I/O module: the DDC host values, identity and status, the
	/// wireless settings, the burst (0..9) and event (0..4) messages, the wired sub-devices, the
	/// device-specific values carried by the indexed read/write commands 172/173, the methods and
	/// the menus the DTM and the controls open. Indexed families are named "name_i[_j]".
	/// </summary>
	public partial class CDataSet : CDataSetBase
	{
		/// <summary>Sub-devices the live list can hold (one per polling address 0..63).</summary>
		internal const int _ciMaxSubDevices = 64;
		/// <summary>Error recovery bytes of an event: the device-specific status bytes and the additional status bytes.</summary>
		private const int _ciNumEventDeviceSpecificStatus = 17;
		/// <summary>
		/// Each event message gets 17 device-specific and 4 additional error recovery bytes, each
		/// with a _set twin, so 42 such values per message.
		/// </summary>
		private const int _ciNumEventAdditionalStatus = 4;
		/// <summary>Index of the next value carried by the indexed commands 172/173.</summary>
		private ushort _usNextIndex = 0;

		/// <summary>
		/// The base's Labels as CLabel, passed to the enum lists whose items depend on other values
		/// (trigger modes, units, device tags) and used for the unit label of the neighbor RSL.
		/// </summary>
		private CLabel Label
		{
			get { return (CLabel)Labels; }
		}

		protected override void Handle_CreateDefaultOfflineDataSet()
		{
			// The two handlings given to every variable here, cast from 3 and 1; Var(tlo, index,
			// value) and BurstSubDevice cast the same numbers inline, so a change here has to be
			// made there as well.
			Types.eHandling RW1_Storage = (Types.eHandling)3;
			Types.eHandling R_Storage = (Types.eHandling)1;

			//*************************************************************************************************
			// Enum lists
			//*************************************************************************************************
			CTLO[] unitItems = ValuedEnumItems(enumTLO.en_unit_code_Invalid_Value, enumTLO.en_unit_code_Special);
			// The country codes are built once as an enum object; the other lists are CTLO arrays
			// that each variable wraps in its own CAttrVarEnums or dependent list, sharing the
			// items but not the enum object.
			CAttrVarEnums countryCodes = CreateEnumItems(enumTLO.en_country_code_afghanistan, enumTLO.en_country_code_zimbabwe);
			CTLO[] triggerModes = ValuedEnumItems(enumTLO.en_trigger_mode_continuous, enumTLO.en_trigger_mode_on_change);
			// Each range runs over enumTLO from first to last, so a family's items must be
			// declared next to each other in enumTLO; members in between that have no label-table
			// value are skipped.
			CTLO[] subDeviceIndexes = ValuedEnumItems(enumTLO.en_burst_sub_device_index_0, enumTLO.en_burst_sub_device_index_6);
			CTLO[] deviceVariableCodes = ValuedEnumItems(enumTLO.en_device_variable_code_first, enumTLO.en_device_variable_code_qv);
			CTLO[] burstCommands = ValuedEnumItems(enumTLO.en_burst_command_number_valvabex_1, enumTLO.en_burst_command_number_valvabex_48);

			//*************************************************************************************************
			// DDC host values (local to the DTM, never sent)
			//*************************************************************************************************
			Local(AddVariable(enumTLO.__DDC__FDTUserLevel, RW1_Storage, new CAttrVarValueInt4(0)), true);
			// The second argument of Local also makes the value temporary: user level, lock state,
			// connection type, host locale, modified flag and ident-check result are temporary,
			// while refresh time, bus address, tag and dead retries are only local.
			Local(AddVariable(enumTLO.__DDC__DATASETLOCKSTATE, RW1_Storage, new CAttrVarValueInt4(0)), true);
			Local(AddVariable(enumTLO.__DDC__DYNAMIC_REFRESHTIME, RW1_Storage, new CAttrVarValueInt4(10)), false);
			Local(AddVariable(enumTLO.__DDC__BUS_ADDRESS, RW1_Storage, new CAttrVarValueUInt1(0)), false);
			Local(AddVariable(enumTLO.__DDC__TAG, RW1_Storage, new CAttrVarValueAsciiString(string.Empty, 32)), false);
			Local(AddVariable(enumTLO.__DDC__DR_DEAD_RETRIES, RW1_Storage, new CAttrVarValueUInt4(1)), false);
			// The default is the label-table value of the 'unknown' item, so it follows the table
			// rather than a fixed number.
			Local(AddVariable(enumTLO.__DDC__CONNECTION_TYPE, RW1_Storage,
				new CAttrVarValueEnum2((ushort)GetValue(enumTLO.en_ddc_connection_type_unknown)),
				CreateEnumItems(enumTLO.en_ddc_connection_type_unknown, enumTLO.en_ddc_connection_type_hart_wireless)), true);
			Local(AddVariable(enumTLO.__DDC_ADDONS_0___DDC__HOSTLOCALE, RW1_Storage, new CAttrVarValueInt4(1033)), true);
			Local(AddVariable(enumTLO.__DDC_ADDONS_0___DDC__DATASETMODIFIED, RW1_Storage, new CAttrVarValueInt4(0)), true);
			Local(AddVariable(enumTLO.__DDC_ADDONS_0___DDC__IDENTCHECKRESULT, RW1_Storage, new CAttrVarValueEnum1(0)), true);
			Local(AddVariable(enumTLO.var_copy_long_tag_from_ddc_tag, RW1_Storage, new CAttrVarValueUInt1(0)), false);
			Local(AddVariable(enumTLO.var_addressing_mode, RW1_Storage,
				new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_addressing_mode_short_address)),
				CreateEnumItems(enumTLO.en_addressing_mode_short_address, enumTLO.en_addressing_mode_long_address)), false);
			Local(AddVariable(enumTLO.var_active_protocol_id, RW1_Storage,
				new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_active_protocol_id_hart_basic)),
				CreateEnumItems(enumTLO.en_active_protocol_id_hart_basic, enumTLO.en_active_protocol_id_hart_ip)), false);
			// The four address data strings have length 0 and are local and temporary.
			foreach (enumTLO xml in new enumTLO[] { enumTLO.AddressData, enumTLO.AddressDataUpdate, enumTLO.DeviceAddressData, enumTLO.DeviceAddressDataUpdate })
			{
				Local(AddVariable(xml, RW1_Storage, new CAttrVarValueAsciiString(string.Empty, 0)), true);
			}
			AddVariable(enumTLO.label_function_reset);
			AddVariable(enumTLO.label_function_lock_unlock);
			AddVariable(enumTLO.label_function_update_firmaware);
			AddVariable(enumTLO.label_function_set_dtm_addresses);
			AddVariable(enumTLO.label_function_set_device_addresses);
			AddVariable(enumTLO.label_function_device_dtm_info);
			AddVariable(enumTLO.label_function_self_test);
			AddVariable(enumTLO.label_function_about);
			AddVariable(enumTLO.label_wired_scan_not_supported);
			// var_device_name and var_manufacturer are added by id alone, like the labels around
			// them.
			foreach (enumTLO label in new enumTLO[] { enumTLO.label_button_apply, enumTLO.label_button_cancel, enumTLO.label_event, enumTLO.label_event_mask_standard,
				enumTLO.label_event_mask_device_specific, enumTLO.label_field_device_database, enumTLO.label_press_enter_to_accept, enumTLO.label_press_escape_to_cancel,
				enumTLO.var_device_name, enumTLO.var_manufacturer })
			{
				AddVariable(label);
			}
			// A read-handled dummy value for the methods, local and temporary.
			Local(AddVariable(enumTLO.var_method_value_dummy, R_Storage, new CAttrVarValueUInt2(0)), true);

			//*************************************************************************************************
			// Identity: command 0, tag, descriptor, date, message, final assembly number
			//*************************************************************************************************
			AddVariable(enumTLO.const_uint1_254, R_Storage, new CAttrVarValueUInt1(254));
			// The first response item is given by id, so Vars fetches it with GetVar; this needs
			// the constant added on the line above. The defaults 5 and 7 are the values held until
			// command 0 is read.
			AddCmd(0, null, Vars(enumTLO.const_uint1_254,
				Var(enumTLO.var_expanded_device_type, R_Storage, new CAttrVarValueUInt2()),
				Var(enumTLO.var_minimum_number_of_preambles_requ, R_Storage, new CAttrVarValueUInt1(5)),
				Var(enumTLO.var_hart_protocol_major_revision, R_Storage, new CAttrVarValueUInt1(7)),
				Var(enumTLO.var_device_revision_level, R_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_software_revision_level, R_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_hardware_revision_level_and_physical_signaling_code, R_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_flags, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_device_id, R_Storage, new CAttrVarValueUInt3()),
				Var(enumTLO.var_minimum_number_of_preambles_resp, R_Storage, new CAttrVarValueUInt1(5)),
				Var(enumTLO.var_maximum_number_of_device_variables, R_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_configuration_change_counter, R_Storage, new CAttrVarValueUInt2()),
				Var(enumTLO.var_extended_field_device_status, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_manufacturer_identification_code, R_Storage, new CAttrVarValueUInt2()),
				Var(enumTLO.var_private_label_distributor, R_Storage, new CAttrVarValueUInt2()),
				Var(enumTLO.var_device_profile, R_Storage, new CAttrVarValueUInt1())), _crc0Succ);

			// Command 13 reads and 18 writes the same three objects, so a write and a later read
			// update one value; the message (12/17), final assembly number (16/19) and long tag
			// (20/22) follow the same pairing.
			CTLOvariable shortTag = Var(enumTLO.var_short_tag, RW1_Storage, new CAttrVarValuePackedAsciiString(string.Empty, 6));
			CTLOvariable descriptor = Var(enumTLO.var_descriptor, RW1_Storage, new CAttrVarValuePackedAsciiString(string.Empty, 12));
			CTLOvariable dateCode = Var(enumTLO.var_date_code, RW1_Storage, new CAttrVarValueDate(1, 1, 2000));
			AddCmd(13, null, new CTLOvariable[] { shortTag, descriptor, dateCode }, _crc0Succ);
			// A write's response lists its request again, and writes accept more response codes
			// than their reads.
			AddCmd(18, new CTLOvariable[] { shortTag, descriptor, dateCode }, new CTLOvariable[] { shortTag, descriptor, dateCode }, _crc0Succ, _crc5TooFewData, _crc7WriteProt, _crc16AccRestr, _crc32Busy);
			CTLOvariable message = Var(enumTLO.var_message, RW1_Storage, new CAttrVarValuePackedAsciiString(string.Empty, 24));
			AddCmd(12, null, new CTLOvariable[] { message }, _crc0Succ);
			AddCmd(17, new CTLOvariable[] { message }, new CTLOvariable[] { message }, _crc0Succ, _crc5TooFewData, _crc7WriteProt, _crc16AccRestr, _crc32Busy);
			CTLOvariable assembly = Var(enumTLO.var_final_assembly_number, RW1_Storage, new CAttrVarValueUInt3());
			AddCmd(16, null, new CTLOvariable[] { assembly }, _crc0Succ);
			AddCmd(19, new CTLOvariable[] { assembly }, new CTLOvariable[] { assembly }, _crc0Succ, _crc5TooFewData, _crc7WriteProt, _crc16AccRestr, _crc32Busy);
			CTLOvariable longTag = Var(enumTLO.var_long_tag, RW1_Storage, new CAttrVarValueAsciiString(string.Empty, 32));
			AddCmd(20, null, new CTLOvariable[] { longTag }, _crc0Succ);
			AddCmd(22, new CTLOvariable[] { longTag }, new CTLOvariable[] { longTag }, _crc0Succ, _crc5TooFewData, _crc7WriteProt, _crc16AccRestr, _crc32Busy);

			//*************************************************************************************************
			// Status: command 48
			//*************************************************************************************************
			AddVariable(enumTLO.var_timestamp_of_status, R_Storage, new CAttrVarValueTimeValue4());
			// The status timestamp is made temporary right after it is added, like the two status
			// bytes below.
			GetValueMask(enumTLO.var_timestamp_of_status).SetTemporary();
			// The two leading status bytes are added with their bit items, each spanning the pair
			// of ids given.
			CTLOvariable status0 = AddVariable(enumTLO.var_device_specific_status_0, R_Storage, new CAttrVarValueBitEnum1DeviceSpecificStatus0(0),
				CreateBitEnum1Items(enumTLO.en_device_specific_status_0_not_joined, enumTLO.en_device_specific_status_0_join_failed));
			CTLOvariable status1 = AddVariable(enumTLO.var_device_specific_status_1, R_Storage, new CAttrVarValueBitEnum1(),
				CreateBitEnum1Items(enumTLO.en_device_specific_status_1_no_packet_received_from_hart_field_device, enumTLO.en_device_specific_status_1_too_many_sub_devices));
			// The response has 13 status bytes: device-specific 0 to 5, extended, operating mode,
			// standardized 0, analog saturated and standardized 1 to 3, the order the event masks
			// later follow.
			AddCmd(48, null, Vars(status0, status1,
				Var(enumTLO.var_device_specific_status_2, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_device_specific_status_3, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_device_specific_status_4, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_device_specific_status_5, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_extended_device_status, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_device_operating_mode, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_standardized_status_0, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_standardized_status_1, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_analog_channel_saturated, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_standardized_status_2, R_Storage, new CAttrVarValueBitEnum1()),
				Var(enumTLO.var_standardized_status_3, R_Storage, new CAttrVarValueBitEnum1())),
				_crc0Succ, _crc8UpdateFailure, _crc16AccRestr, _crc32Busy);
			// These two and the timestamp are the only temporary values of the status group.
			foreach (enumTLO status in new enumTLO[] { enumTLO.var_device_specific_status_0, enumTLO.var_device_specific_status_1 })
			{
				GetValueMask(status).SetTemporary();
			}

			//*************************************************************************************************
			// Lock: command 71 (lock), 76 (read lock state)
			//*************************************************************************************************
			CTLOvariable lockStatus = Var(enumTLO.var_lock_status, R_Storage, new CAttrVarValueBitEnum1());
			// The lock status is created first because the lock code value is built around it
			// (CAttrVarValueEnum1LockCode(lockStatus)).
			AddCmd(76, null, new CTLOvariable[] { lockStatus }, _crc0Succ);
			CTLOvariable lockCode = AddVariable(enumTLO.var_lock_code, RW1_Storage, new CAttrVarValueEnum1LockCode(lockStatus),
				CreateEnumItems(enumTLO.en_lock_code_unlocked, enumTLO.en_lock_code_lock_all));
			// Command 71 writes the lock code and echoes it; the status is read back only by 76.
			AddCmd(71, new CTLOvariable[] { lockCode }, new CTLOvariable[] { lockCode }, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc6DevSpec, _crc10InvalidWriteDeviceVariableCode, _crc11CannotLockDevice, _crc16AccRestr, _crc32Busy);

			//*************************************************************************************************
			// Wireless: join (768, 769, 771), network id (773/774), radio power (797/798), advertising (799)
			//*************************************************************************************************
			CTLOvariable[] joinKeys = new CTLOvariable[4];
			// The key ids are computed as var_join_key_1 + i, so the four keys must follow each
			// other in enumTLO; each key is made non-persistent as soon as it is created.
			for (int i = 0; i < joinKeys.Length; i++)
			{
				joinKeys[i] = Var(enumTLO.var_join_key_1 + i, RW1_Storage, new CAttrVarValueUInt4PasswordJoinKey());
				((CAttrVarValue)(CAttrVarValueMask)joinKeys[i]).SetNonPersistent();
			}
			// Command 768 sends all four keys and expects them echoed.
			AddCmd(768, joinKeys, joinKeys, _crc0Succ, _crc5TooFewData, _crc6DevSpec, _crc16AccRestr, _crc32Busy, _crc65DrKeyChange);
			// The join status is a two-byte bit field whose items are the valued join-state
			// entries; the other values of 769 are plain read-only numbers.
			AddCmd(769, null, Vars(
				Var(enumTLO.var_wireless_operation_mode, R_Storage, new CAttrVarValueEnum1(0)),
				AddVariable(enumTLO.var_join_status, R_Storage, new CAttrVarValueBitEnum2(0),
					new CAttrVarEnums(ValuedEnumItems(enumTLO.en_join_state_Network_Packets_Heard, enumTLO.en_join_state_Normal_Operation_Commencing))),
				Var(enumTLO.var_number_of_available_neighbors, R_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_number_of_advertising_packets_received, R_Storage, new CAttrVarValueUInt2()),
				Var(enumTLO.var_number_of_join_attempts, R_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_join_retry_timer, R_Storage, new CAttrVarValueTimeValue4()),
				Var(enumTLO.var_network_search_timer, R_Storage, new CAttrVarValueTimeValue4())), _crc0Succ, _crc16AccRestr);
			CTLOvariable joinMode = AddVariable(enumTLO.var_join_mode, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_join_mode_dont_attempt_to_join)),
				CreateEnumItems(enumTLO.en_join_mode_dont_attempt_to_join, enumTLO.en_join_mode_attempt_to_join_immediately_on_powerup_or_reset));
			// The join mode and shed time go out together in 771 and come back the same way.
			CTLOvariable joinShedTime = Var(enumTLO.var_join_shed_time, RW1_Storage, new CAttrVarValueTimeValue4());
			AddCmd(771, new CTLOvariable[] { joinMode, joinShedTime }, new CTLOvariable[] { joinMode, joinShedTime }, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc16AccRestr, _crc32Busy);
			// The network id is read by 774 and written by 773, the reverse of the number order
			// used by the identity commands.
			CTLOvariable networkId = Var(enumTLO.var_network_id, RW1_Storage, new CAttrVarValueUInt2(1229));
			AddCmd(774, null, new CTLOvariable[] { networkId }, _crc0Succ);
			AddCmd(773, new CTLOvariable[] { networkId }, new CTLOvariable[] { networkId }, _crc0Succ, _crc5TooFewData, _crc8NetworkIDChangePend, _crc16AccRestr, _crc32Busy, _crc65InvalNetworkID);
			// Radio power defaults to the value of the en_radio_power_10 item; 798 reads it and
			// 797 writes it.
			CTLOvariable radioPower = AddVariable(enumTLO.var_radio_power, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_radio_power_10)),
				CreateEnumItems(enumTLO.en_radio_power_0, enumTLO.en_radio_power_10));
			AddCmd(798, null, new CTLOvariable[] { radioPower }, _crc0Succ);
			AddCmd(797, new CTLOvariable[] { radioPower }, new CTLOvariable[] { radioPower }, _crc0Succ, _crc5TooFewData, _crc8SetNear, _crc16AccRestr, _crc32Busy);
			// The local shed time copy is in no command; 799 writes the shed time and answers with
			// it and the count of advertising neighbours.
			CTLOvariable shedTime = Var(enumTLO.var_advertising_shed_time, RW1_Storage, new CAttrVarValueTimeValue4());
			Local(AddVariable(enumTLO.var_advertising_shed_time_local, RW1_Storage, new CAttrVarValueTimeValue4()), false);
			AddCmd(799, new CTLOvariable[] { shedTime }, new CTLOvariable[] { shedTime, Var(enumTLO.var_number_of_neighbours_advertising, R_Storage, new CAttrVarValueUInt1()) },
				_crc0Succ, _crc5TooFewData, _crc16AccRestr, _crc32Busy);
			AddVariable(enumTLO.var_country_code, RW1_Storage, new CAttrVarValueEnum2(0x4445), countryCodes);
			AddVariable(enumTLO.var_si_units_only, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_si_units_only_no_restrictions)),
				CreateEnumItems(enumTLO.en_si_units_only_no_restrictions, enumTLO.en_si_units_only_unit_codes_limited_to_the_si_units_only));
			// These are the first values given an index for the indexed read and write commands,
			// so with the counter at 0 they get indexes 0 and 1. After them the 65 scan entries
			// take 2 to 66, the 18 device-specific values 67 to 84 and the power supply pair 85;
			// moving any of these calls changes the indexes that follow.
			Indexed(enumTLO.var_country_code, enumTLO.var_si_units_only);

			//*************************************************************************************************
			// I/O system: 74 (the count of detected sub-devices that the burst and event lists follow)
			//*************************************************************************************************
			AddCmd(74, null, new CTLOvariable[]
			{
				Var(enumTLO.var_maximum_number_of_io_cards, R_Storage, new CAttrVarValueUInt1(1)),
				Var(enumTLO.var_maximum_number_of_channels_per_io_card, R_Storage, new CAttrVarValueUInt1(1)),
				Var(enumTLO.var_maximum_number_of_subdevices_per_channel, R_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_number_of_devices_detected, R_Storage, new CAttrVarValueUInt2()),
				Var(enumTLO.var_maximum_number_of_delayed_responses, R_Storage, new CAttrVarValueUInt1()),
				AddVariable(enumTLO.var_master_mode, R_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_master_mode_Primary_Master)),
					CreateEnumItems(enumTLO.en_master_mode_Secondary_Master, enumTLO.en_master_mode_Primary_Master)),
				Var(enumTLO.var_retry_count, RW1_Storage, new CAttrVarValueUInt1(2))
			}, _crc0Succ, _crc16AccRestr, _crc32Busy);

			//*************************************************************************************************
			// Burst messages 0..9: 102 (sub-device), 103 (periods), 104 (trigger), 105 (read), 107 (device
			// variables), 108 (command), 109 (control); the *_edit values are the edit copies of the dialog
			//*************************************************************************************************
			CTLOvariable burstTotal = Var(enumTLO.var_burst_total_number_of_messages, R_Storage, new CAttrVarValueUInt1(_ciNumBurstMessages));
			// Each of the _ciNumBurstMessages messages gets its own set of values and its own
			// registrations of 102 to 105 and 107 to 109; burstTotal, created before the loop, is
			// shared by every 105 response.
			for (int b = 0; b < _ciNumBurstMessages; b++)
			{
				// The single index {b} names message b's values; the per-slot families use {j, b},
				// with the slot first.
				int[] idx = new int[] { b };
				// The message number is a constant holding b, and it appears in the request of
				// each of message b's commands.
				CTLOvariable msg = Constant(AddIndexedVariable(enumTLO.var_burst_message, idx, R_Storage, new CAttrVarValueUInt1((byte)b)));
				// The live sub-device and its edit copy each get their own device-tag list.
				CTLOvariable subDevice = BurstSubDevice(enumTLO.var_burst_sub_device_index, idx, subDeviceIndexes);
				BurstSubDevice(enumTLO.var_burst_sub_device_index_edit, idx, subDeviceIndexes);
				// Both periods are counts of 1/32 ms passed through TimeValue; 103 writes them.
				CTLOvariable minPeriod = AddIndexedVariable(enumTLO.var_burst_min_period, idx, RW1_Storage, TimeValue(_cuiBurstPeriodDefaultValue));
				CTLOvariable maxPeriod = AddIndexedVariable(enumTLO.var_burst_max_period, idx, RW1_Storage, TimeValue(_cuiBurstMaxPeriodDefaultValue));
				CTLOvariable command = AddIndexedVariable(enumTLO.var_burst_extended_command_number, idx, RW1_Storage, new CAttrVarValueEnum2(1), new CAttrVarEnums(burstCommands));
				// The update mode's list depends on the command number value
				// (CAttrVarEnumsTriggerModeCode(Label, command, ...)), so command is created
				// first.
				CTLOvariable updateMode = AddIndexedVariable(enumTLO.var_burst_update_mode, idx, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_trigger_mode_continuous)),
					new CAttrVarEnumsTriggerModeCode(Label, command, triggerModes));
				CTLOvariable classification = AddIndexedVariable(enumTLO.var_burst_trigger_classification, idx, RW1_Storage, new CAttrVarValueEnum1(0));
				// The trigger units list follows var_si_units_only, added with the wireless values
				// above, which must come before this GetVar.
				CTLOvariable triggerUnits = AddIndexedVariable(enumTLO.var_burst_trigger_units_code, idx, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_unit_code_Unknown)),
					new CAttrVarEnumsUnitsSI(Label, GetVar(enumTLO.var_si_units_only), unitItems));
				CTLOvariable level = AddIndexedVariable(enumTLO.var_burst_trigger_level, idx, RW1_Storage, new CAttrVarValueReal4());
				CTLOvariable control = AddIndexedVariable(enumTLO.var_burst_mode_control_code, idx, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_burst_mode_control_code_off)),
					CreateEnumItems(enumTLO.en_burst_mode_control_code_off, enumTLO.en_burst_mode_control_code_wireless));
				// One device variable code per slot j, with an edit copy and a units value; only
				// the codes enter commands (105 and 107).
				CTLOvariable[] codes = new CTLOvariable[_ciBurstDeviceVarsMax];
				for (int j = 0; j < codes.Length; j++)
				{
					codes[j] = AddIndexedVariable(enumTLO.var_burst_device_variable_code, new int[] { j, b }, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_device_variable_code_first)),
						new CAttrVarEnums(deviceVariableCodes));
					AddIndexedVariable(enumTLO.var_burst_device_variable_code_edit, new int[] { j, b }, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_device_variable_code_first)),
						new CAttrVarEnums(deviceVariableCodes));
					AddIndexedVariable(enumTLO.var_burst_units_code_set, new int[] { j, b }, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_unit_code_Unknown)));
				}
				// Shown by the burst dialog (011): read back by 105.
				CTLOvariable period = AddIndexedVariable(enumTLO.var_burst_period, idx, R_Storage, TimeValue(_cuiBurstPeriodDefaultValue));
				CTLOvariable triggerMode = AddIndexedVariable(enumTLO.var_burst_trigger_mode_code, idx, R_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_trigger_mode_continuous)),
					new CAttrVarEnums(triggerModes));
				CTLOvariable variableClass = AddIndexedVariable(enumTLO.var_burst_device_variable_class, idx, R_Storage, new CAttrVarValueEnum1(0));
				CTLOvariable units = AddIndexedVariable(enumTLO.var_burst_units_code, idx, R_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_unit_code_Unknown)),
					new CAttrVarEnumsUnitsSI(Label, GetVar(enumTLO.var_si_units_only), unitItems));
				// This second command-number family and its device variable codes below, edit
				// copies included, are in no command; only its command number enters the dialog
				// list.
				AddIndexedVariable(enumTLO.var_burst_extended_command_number_valvabex, idx, RW1_Storage, new CAttrVarValueEnum2(1), new CAttrVarEnums(burstCommands));
				AddIndexedVariable(enumTLO.var_burst_extended_command_number_valvabex_edit, idx, RW1_Storage, new CAttrVarValueEnum2(1), new CAttrVarEnums(burstCommands));
				for (int j = 0; j < _ciBurstDeviceVarsMax; j++)
				{
					AddIndexedVariable(enumTLO.var_burst_device_variable_code_valvabex, new int[] { j, b }, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_device_variable_code_first)),
						new CAttrVarEnums(deviceVariableCodes));
					AddIndexedVariable(enumTLO.var_burst_device_variable_code_valvabex_edit, new int[] { j, b }, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_device_variable_code_first)),
						new CAttrVarEnums(deviceVariableCodes));
				}
				// The edit copies carry the same defaults as their live values and are in no
				// command.
				AddIndexedVariable(enumTLO.var_burst_mode_control_code_edit, idx, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_burst_mode_control_code_off)),
					CreateEnumItems(enumTLO.en_burst_mode_control_code_off, enumTLO.en_burst_mode_control_code_wireless));
				AddIndexedVariable(enumTLO.var_burst_period_edit, idx, RW1_Storage, TimeValue(_cuiBurstPeriodDefaultValue));
				AddIndexedVariable(enumTLO.var_burst_max_period_edit, idx, RW1_Storage, TimeValue(_cuiBurstMaxPeriodDefaultValue));
				AddIndexedVariable(enumTLO.var_burst_extended_command_number_edit, idx, RW1_Storage, new CAttrVarValueEnum2(1), new CAttrVarEnums(burstCommands));
				AddIndexedVariable(enumTLO.var_burst_trigger_mode_code_edit, idx, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_trigger_mode_continuous)), new CAttrVarEnums(triggerModes));
				AddIndexedVariable(enumTLO.var_burst_device_variable_class_edit, idx, RW1_Storage, new CAttrVarValueEnum1(0));
				AddIndexedVariable(enumTLO.var_burst_units_code_edit, idx, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_unit_code_Unknown)),
					new CAttrVarEnumsUnitsSI(Label, GetVar(enumTLO.var_si_units_only), unitItems));
				AddIndexedVariable(enumTLO.var_burst_trigger_level_edit, idx, RW1_Storage, new CAttrVarValueReal4());

				// The 105 response is: control code, an expansion flag constant 31 (read handling
				// through the indexed Var overload), the slot codes, then message, total, command,
				// period, maximum period, trigger mode, class, units and level.
				List<CTLOvariable> read = new List<CTLOvariable> { control, Var(enumTLO.var_burst_command_number_expansion_flag, idx, new CAttrVarValueUInt1(31)) };
				read.AddRange(codes);
				read.AddRange(new CTLOvariable[] { msg, burstTotal, command, period, maxPeriod, triggerMode, variableClass, units, level });
				// 105 reads into period and triggerMode, while 103 and 104 write minPeriod and
				// updateMode, so the read-back and the written values are separate variables.
				AddCmd(105, new CTLOvariable[] { msg }, read.ToArray(), _crc0Succ, _crc2InvSel, _crc5TooFewData, _crc9InvalidBurstMessage, _crc32Busy);
				// Each message registers its own 102 with the message number as its second request
				// value; the event loop below registers 102 again with its message offset in that
				// place.
				AddCmd(102, new CTLOvariable[] { subDevice, msg }, new CTLOvariable[] { subDevice, msg }, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc9InvalidBurstMessage, _crc16AccRestr, _crc32Busy);
				AddCmd(103, new CTLOvariable[] { msg, minPeriod, maxPeriod }, new CTLOvariable[] { msg, minPeriod, maxPeriod }, _crc0Succ, _crc5TooFewData, _crc8UpdateFailure, _crc9InvalidBurstMessage, _crc16AccRestr, _crc32Busy);
				// 104 sends and echoes the message, update mode, classification, trigger units and
				// level, in that order.
				AddCmd(104, new CTLOvariable[] { msg, updateMode, classification, triggerUnits, level }, new CTLOvariable[] { msg, updateMode, classification, triggerUnits, level },
					_crc0Succ, _crc2InvalidSelection, _crc3TooLarge, _crc4TooSmall, _crc5TooFewData, _crc9InvalidBurstMessage, _crc12InvalidModeSelection, _crc16AccRestr, _crc18InvalidUnitsCode, _crc32Busy);
				// The list copies the codes and the collection initializer then adds msg, so 107
				// carries the slot codes followed by the message number.
				List<CTLOvariable> codesAndMsg = new List<CTLOvariable>(codes) { msg };
				AddCmd(107, codesAndMsg.ToArray(), codesAndMsg.ToArray(), _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc8UpdateFailure, _crc9InvalidBurstMessage, _crc16AccRestr, _crc32Busy);
				AddCmd(108, new CTLOvariable[] { command, msg }, new CTLOvariable[] { command, msg }, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc9InvalidBurstMessage, _crc16AccRestr, _crc32Busy);
				AddCmd(109, new CTLOvariable[] { control, msg }, new CTLOvariable[] { control, msg }, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc8UpdateFailure, _crc9InvalidBurstMessage, _crc16AccRestr, _crc32Busy);
				// The names follow the data set's "name_i[_j]" naming with the message number
				// last: IndexedName(name, b) for message values, IndexedName(name, j, b) for the
				// slot codes.
				List<string> dialog = new List<string>();
				foreach (enumTLO item in new enumTLO[] { enumTLO.var_burst_mode_control_code, enumTLO.var_burst_sub_device_index, enumTLO.var_burst_trigger_mode_code,
					enumTLO.var_burst_period, enumTLO.var_burst_max_period, enumTLO.var_burst_device_variable_class, enumTLO.var_burst_units_code,
					enumTLO.var_burst_trigger_level, enumTLO.var_burst_extended_command_number, enumTLO.var_burst_extended_command_number_valvabex })
				{
					dialog.Add(CDataBase.IndexedName(TloName(item), b));
				}
				for (int j = 0; j < _ciBurstDeviceVarsMax; j++)
				{
					dialog.Add(CDataBase.IndexedName(TloName(enumTLO.var_burst_device_variable_code), j, b));
				}
				// One menu_process_monitoring_control per message, listing those names.
				AddIndexedMenu(enumTLO.menu_process_monitoring_control, idx, dialog.ToArray());
			}

			//*************************************************************************************************
			// Event notifications 0..4: 102 (sub-device, message offset), 115 (read), 116 (masks),
			// 117 (timing), 118 (control)
			//*************************************************************************************************
			CTLOvariable eventCount = Var(enumTLO.var_number_of_events, R_Storage, new CAttrVarValueUInt1(_ciNumEventMessages));
			// The same pattern for the _ciNumEventMessages event messages; eventCount, created
			// before the loop, is shared by every 115 response.
			for (int e = 0; e < _ciNumEventMessages; e++)
			{
				int[] idx = new int[] { e };
				CTLOvariable msg = Constant(AddIndexedVariable(enumTLO.var_event_message, idx, R_Storage, new CAttrVarValueUInt1((byte)e)));
				// The message offset is the constant _ciEventMessageOffset + e, so e = 2 gives the
				// offset plus 2; it takes the message number's place in command 102, which lets
				// event and burst sub-device assignments use the same command.
				CTLOvariable offset = Constant(AddIndexedVariable(enumTLO.var_event_message_offset, idx, R_Storage, new CAttrVarValueUInt1((byte)(_ciEventMessageOffset + e))));
				CTLOvariable subDevice = BurstSubDevice(enumTLO.var_event_sub_device_index, idx, subDeviceIndexes);
				BurstSubDevice(enumTLO.var_event_sub_device_index_edit, idx, subDeviceIndexes);
				CTLOvariable control = AddIndexedVariable(enumTLO.var_event_notification_control_code, idx, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_event_notification_control_code_off)),
					CreateEnumItems(enumTLO.en_event_notification_control_code_off, enumTLO.en_event_notification_control_code_tdma_data_link_layer));
				// Retry, maximum update and debounce times start from their int defaults, cast to
				// uint for TimeValue.
				CTLOvariable retry = AddIndexedVariable(enumTLO.var_event_notification_retry_time, idx, RW1_Storage, TimeValue((uint)_ciEventNotificationRetryTimeDefaultValue));
				CTLOvariable maxUpdate = AddIndexedVariable(enumTLO.var_event_maximum_update_time, idx, RW1_Storage, TimeValue((uint)_ciEventMaxUpdateDefaultValue));
				CTLOvariable debounce = AddIndexedVariable(enumTLO.var_event_debounce_interval, idx, RW1_Storage, TimeValue((uint)_ciEventDebounceIntervalDefaultValue));
				CTLOvariable status = AddIndexedVariable(enumTLO.var_event_status, idx, R_Storage, new CAttrVarValueBitEnum1());
				CTLOvariable firstUnack = AddIndexedVariable(enumTLO.var_event_first_unack_time, idx, R_Storage, new CAttrVarValueTimeValue4());
				CTLOvariable maskStatus = AddIndexedVariable(enumTLO.var_event_mask_device_status, idx, RW1_Storage, new CAttrVarValueBitEnum1());
				CTLOvariable maskExtended = AddIndexedVariable(enumTLO.var_event_mask_extended_device_status, idx, RW1_Storage, new CAttrVarValueBitEnum1());
				CTLOvariable maskMode = AddIndexedVariable(enumTLO.var_event_mask_device_operating_mode, idx, RW1_Storage, new CAttrVarValueBitEnum1());
				CTLOvariable maskSaturated = AddIndexedVariable(enumTLO.var_event_mask_analog_channel_saturated, idx, RW1_Storage, new CAttrVarValueBitEnum1());
				CTLOvariable maskFixed = AddIndexedVariable(enumTLO.var_event_mask_analog_channel_fixed, idx, RW1_Storage, new CAttrVarValueBitEnum1());
				// The standardized masks are indexed {k, e}; the mask layout below uses entries 0
				// to 3 of this array and splits the device-specific masks at 6, so these counts
				// must stay at least 4 and 6.
				CTLOvariable[] maskStandard = new CTLOvariable[_ciNumStandardizedStatus];
				for (int k = 0; k < maskStandard.Length; k++)
				{
					maskStandard[k] = AddIndexedVariable(enumTLO.var_event_mask_standardized_status, new int[] { k, e }, RW1_Storage, new CAttrVarValueBitEnum1());
					AddIndexedVariable(enumTLO.var_event_mask_standardized_status_edit, new int[] { k, e }, RW1_Storage, new CAttrVarValueBitEnum1());
				}
				CTLOvariable[] maskSpecific = new CTLOvariable[_ciNumDeviceSpecStatus];
				for (int k = 0; k < maskSpecific.Length; k++)
				{
					maskSpecific[k] = AddIndexedVariable(enumTLO.var_event_mask_device_specific_status, new int[] { k, e }, RW1_Storage, new CAttrVarValueBitEnum1());
					AddIndexedVariable(enumTLO.var_event_mask_device_specific_status_edit, new int[] { k, e }, RW1_Storage, new CAttrVarValueBitEnum1());
				}
				AddIndexedVariable(enumTLO.var_event_notification_retry_time_edit, idx, RW1_Storage, TimeValue((uint)_ciEventNotificationRetryTimeDefaultValue));
				AddIndexedVariable(enumTLO.var_event_first_unack_time_edit, idx, R_Storage, new CAttrVarValueTimeValue4());
				AddIndexedVariable(enumTLO.var_event_notification_control_code_edit, idx, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_event_notification_control_code_off)),
					CreateEnumItems(enumTLO.en_event_notification_control_code_off, enumTLO.en_event_notification_control_code_tdma_data_link_layer));
				foreach (enumTLO set in new enumTLO[] { enumTLO.var_event_debounce_interval_edit, enumTLO.var_event_maximum_update_time_edit,
					enumTLO.var_event_cleared_reset_duration, enumTLO.var_event_cleared_reset_duration_set, enumTLO.var_event_activated_delay_set })
				{
					// All five of these times start with the retry-time default, whatever their
					// names.
					AddIndexedVariable(set, idx, RW1_Storage, TimeValue((uint)_ciEventNotificationRetryTimeDefaultValue));
				}
				foreach (enumTLO set in new enumTLO[] { enumTLO.var_event_mask_device_status_edit, enumTLO.var_event_mask_device_operating_mode_edit,
					enumTLO.var_event_status_edit, enumTLO.var_event_mask_extended_device_status_edit, enumTLO.var_event_mask_analog_channel_saturated_edit,
					enumTLO.var_event_mask_analog_channel_fixed_edit,
					enumTLO.var_event_notification_bit_mask_device_status, enumTLO.var_event_notification_bit_mask_device_status_set,
					enumTLO.var_event_notification_bit_mask_device_operating_mode, enumTLO.var_event_notification_bit_mask_device_operating_mode_set,
					enumTLO.var_event_error_recovery_device_status, enumTLO.var_event_error_recovery_device_status_set })
				{
					// Edit and set copies of the masks, status and error recovery bytes, one byte
					// each, none of them in a command.
					AddIndexedVariable(set, idx, RW1_Storage, new CAttrVarValueBitEnum1());
				}
				for (int j = 0; j < _ciNumEventDeviceSpecificStatus; j++)
				{
					AddIndexedVariable(enumTLO.var_event_error_recovery_device_specific_status, new int[] { j, e }, RW1_Storage, new CAttrVarValueBitEnum1());
					AddIndexedVariable(enumTLO.var_event_error_recovery_device_specific_status_set, new int[] { j, e }, RW1_Storage, new CAttrVarValueBitEnum1());
				}
				for (int j = 0; j < _ciNumEventAdditionalStatus; j++)
				{
					AddIndexedVariable(enumTLO.var_event_error_recovery_additional_device_status, new int[] { j, e }, RW1_Storage, new CAttrVarValueBitEnum1());
					AddIndexedVariable(enumTLO.var_event_error_recovery_additional_device_status_set, new int[] { j, e }, RW1_Storage, new CAttrVarValueBitEnum1());
				}
				// The type word is a two-byte bit field.
				AddIndexedVariable(enumTLO.var_event_type_word_set, idx, RW1_Storage, new CAttrVarValueBitEnum2(0));

				// The masks follow the status bytes of command 48: device-specific 0..5, extended, operating
				// mode, standardized 0, analog saturated, standardized 1..3, analog fixed, device-specific 6..16.
				List<CTLOvariable> masks = new List<CTLOvariable> { maskStatus };
				// The device status mask leads; ArraySegment(maskSpecific, 0, 6) adds entries 0 to
				// 5, and the later segment from 6 takes the remaining Length - 6, e.g. 4 of an
				// array of 10.
				masks.AddRange(new ArraySegment<CTLOvariable>(maskSpecific, 0, 6));
				masks.AddRange(new CTLOvariable[] { maskExtended, maskMode, maskStandard[0], maskSaturated, maskStandard[1], maskStandard[2], maskStandard[3], maskFixed });
				masks.AddRange(new ArraySegment<CTLOvariable>(maskSpecific, 6, maskSpecific.Length - 6));
				// The 115 response is message, event count, status, control, first unacknowledged
				// time, retry, maximum update and debounce times, then the masks.
				List<CTLOvariable> summary = new List<CTLOvariable> { msg, eventCount, status, control, firstUnack, retry, maxUpdate, debounce };
				summary.AddRange(masks);
				AddCmd(115, new CTLOvariable[] { msg }, summary.ToArray(), _crc0Succ, _crc2InvSel, _crc5TooFewData, _crc32Busy);
				// msg is inserted only after the 115 response has copied the masks, so 116 gets
				// the message followed by the masks in both request and response while 115 is
				// unchanged.
				masks.Insert(0, msg);
				// Event sub-device assignment: the offset stands where the burst messages put
				// their message number.
				AddCmd(102, new CTLOvariable[] { subDevice, offset }, new CTLOvariable[] { subDevice, offset }, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc9InvalidBurstMessage, _crc16AccRestr, _crc32Busy);
				AddCmd(116, masks.ToArray(), masks.ToArray(), _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc16AccRestr, _crc32Busy);
				AddCmd(117, new CTLOvariable[] { msg, retry, maxUpdate, debounce }, new CTLOvariable[] { msg, retry, maxUpdate, debounce }, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc8UpdateFailure, _crc16AccRestr, _crc32Busy);
				AddCmd(118, new CTLOvariable[] { msg, control }, new CTLOvariable[] { msg, control }, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc16AccRestr, _crc32Busy);
				// The dialog lists the 115 values except the message number and count, then the
				// sub-device, by their indexed names.
				List<string> dialog = new List<string>();
				foreach (CTLOvariable item in summary)
				{
					if (item != msg && item != eventCount)
					{
						dialog.Add(item.Name);
					}
				}
				dialog.Add(subDevice.Name);
				AddIndexedMenu(enumTLO.menu_event_notification_control, idx, dialog.ToArray());
			}

			//*************************************************************************************************
			// Wired sub-devices: 84 (identity summary by sub-device index), 77 (command 0 passed to a
			// sub-device; the DTM sets the address values, then reads the response of device n)
			//*************************************************************************************************
			CTLOvariable[] passThrough = new CTLOvariable[]
			{
				Var(enumTLO.var_sub_device_iocard, RW1_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_sub_device_channel, RW1_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_sub_device_preamble_count, RW1_Storage, new CAttrVarValueUInt1(5)),
				Var(enumTLO.var_sub_device_delimiter, RW1_Storage, new CAttrVarValueUInt1(0x82)),
				Var(enumTLO.var_sub_device_expanded_device_type_code, RW1_Storage, new CAttrVarValueUInt2()),
				Var(enumTLO.var_sub_device_id, RW1_Storage, new CAttrVarValueUInt3()),
				Var(enumTLO.var_sub_device_command, RW1_Storage, new CAttrVarValueUInt1()),
				Var(enumTLO.var_sub_device_byte_count, RW1_Storage, new CAttrVarValueUInt1())
			};
			// One set of pass-through values is shared by every registration of 77, and all of
			// them are local.
			foreach (CTLOvariable parameter in passThrough)
			{
				GetValueMask(parameter).SetLocal();
			}
			// Sub-device n runs from 1 to _ciMaxSubDevices; each gets an 84 registration with n as
			// its index and its own identity values.
			for (int n = 1; n <= _ciMaxSubDevices; n++)
			{
				int[] idx = new int[] { n };
				AddCmd(new CCmdIndexed(84, (ushort)n, null, new CTLOvariable[]
				{
					AddIndexedVariable(enumTLO.var_channel_protocol_iocard, idx, R_Storage, new CAttrVarValueUInt1()),
					AddIndexedVariable(enumTLO.var_channel_protocol_channel, idx, R_Storage, new CAttrVarValueUInt1()),
					AddIndexedVariable(enumTLO.var_manufacturer_identification, idx, R_Storage, new CAttrVarValueUInt2()),
					AddIndexedVariable(enumTLO.var_device_type_code, idx, R_Storage, new CAttrVarValueUInt2()),
					AddIndexedVariable(enumTLO.var_device_identification_number, idx, R_Storage, new CAttrVarValueUInt3()),
					AddIndexedVariable(enumTLO.var_universal_command_rev_level_supported, idx, R_Storage, new CAttrVarValueUInt1()),
					AddIndexedVariable(enumTLO.var_tag, idx, R_Storage, new CAttrVarValueAsciiString(string.Empty, 32))
				}, _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc32Busy));
				// The short address is n - 1: sub-device 1 gets 0 and sub-device 64 gets 63.
				Local(AddIndexedVariable(enumTLO.var_adrc_short_address, idx, RW1_Storage, new CAttrVarValueUInt1((byte)(n - 1))), false);
				// The supply values of sub-device n, the columns of the power-supply table (011) beside its INI file values.
				foreach (enumTLO supply in new enumTLO[] { enumTLO.startup_voltage, enumTLO.startup_time, enumTLO.startup_current, enumTLO.operating_voltage, enumTLO.operating_time })
				{
					// The supply values are read-handled Real4 values, local and temporary.
					Local(AddIndexedVariable(supply, idx, R_Storage, new CAttrVarValueReal4()), true);
				}
				// The response data starts as an empty octet string.
				CTLOvariable response = AddIndexedVariable(enumTLO.var_sub_device_cmd_0_hart_4_response_data, idx, R_Storage, new CAttrVarValueOctetString(new byte[0], 0));
				// The request is all eight pass-through values in order; the response leaves out
				// the preamble count and ends with sub-device n's response data, the only part
				// that differs from one n to the next.
				List<CTLOvariable> request = new List<CTLOvariable>(passThrough);
				AddCmd(77, request.ToArray(), new CTLOvariable[] { passThrough[0], passThrough[1], passThrough[3], passThrough[4], passThrough[5], passThrough[6], passThrough[7], response },
					_crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc32Busy);
			}
			// The scan reads per polling address the short tag with its device type and revisions.
			for (int a = 0; a <= _ciMaxSubDevices; a++)
			{
				int[] idx = new int[] { a };
				// Address a runs from 0 to _ciMaxSubDevices inclusive, 65 entries; its short tag,
				// device type and revision word share one index, so they are read and written
				// together.
				IndexedCmds(
					AddIndexedVariable(enumTLO.var_sub_device_short_tag, idx, R_Storage, new CAttrVarValueAsciiString(string.Empty, 8)),
					AddIndexedVariable(enumTLO.var_sub_device_dev_type, idx, R_Storage, new CAttrVarValueUInt2()),
					AddIndexedVariable(enumTLO.var_sub_device_rev_prsw_supp, idx, R_Storage, new CAttrVarValueUInt2()));
			}

			//*************************************************************************************************
			// Wired communication status (011's table): 95 (STX, ACK, BACK counts) of sub-device n, passed to it in
			// 77 at the card, channel and long address its 84 gave; the device counts, so each observation reads
			// again. The echoed frame and the sub-device's response code and status go into the pass-through values.
			//*************************************************************************************************
			AddVariable(enumTLO.var_wired_communication_status);
			// Command number 95 and a byte count of 0 fill the command and byte-count places of
			// the 77 request.
			CTLOvariable command95 = Constant(Var(enumTLO.const_uint1_95, R_Storage, new CAttrVarValueUInt1(95)));
			CTLOvariable noData = Constant(Var(enumTLO.const_enum1_0, R_Storage, new CAttrVarValueUInt1(0)));
			for (int n = 1; n <= _ciMaxSubDevices; n++)
			{
				int[] idx = new int[] { n };
				// Looks up sub-device n's identity values from 84 by their indexed names; the 84
				// loop above must have added them.
				Func<enumTLO, CTLOvariable> identity = tlo => (CTLOvariable)GetTlo(CDataBase.IndexedName(TloName(tlo), idx));
				// The response holds nine pass-through slots, the command and byte count twice,
				// followed by the three counters added below.
				List<CTLOvariable> response = new List<CTLOvariable> { passThrough[0], passThrough[1], passThrough[3], passThrough[4], passThrough[5], passThrough[6], passThrough[7], passThrough[6], passThrough[7] };
				foreach (enumTLO statistic in new enumTLO[] { enumTLO.var_stx_count, enumTLO.var_ack_count, enumTLO.var_back_count })
				{
					response.Add(AddIndexedVariable(statistic, idx, R_Storage, new CAttrVarValueUInt2()));
					// The counter just added is the last entry of response.
					GetValueMask(response[response.Count - 1]).SetDynamic();
				}
				// The card, channel, device type and id come from sub-device n's 84 values in
				// place of the pass-through ones, while the preamble count and delimiter are the
				// shared pass-through values.
				AddCmd(77, new CTLOvariable[] { identity(enumTLO.var_channel_protocol_iocard), identity(enumTLO.var_channel_protocol_channel), passThrough[2], passThrough[3],
					identity(enumTLO.var_device_type_code), identity(enumTLO.var_device_identification_number), command95, noData }, response.ToArray(),
					_crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc32Busy);
			}

			//*************************************************************************************************
			// Wireless health status (011's table): 780 (neighbor health list from index 0, as many entries as the
			// module last counted); a module that has not joined answers "no neighbors" (FixNotJoinedResponse)
			//*************************************************************************************************
			AddVariable(enumTLO.var_wireless_health_status);
			// The table index is local and temporary and starts at 0; 780 sends it with the total
			// count.
			CTLOvariable tableIndex = Local(Var(enumTLO.var_neighbor_table_index, RW1_Storage, new CAttrVarValueUInt1(0)), true);
			CTLOvariable totalNeighbors = Var(enumTLO.var_total_number_of_neighbors, R_Storage, new CAttrVarValueUInt1());
			List<CTLOvariable> neighbors = new List<CTLOvariable> { tableIndex, Var(enumTLO.var_number_of_neighbor_entries_read, R_Storage, new CAttrVarValueUInt1()), totalNeighbors };
			// Six values per neighbor slot i, appended after index, entries read and total, for
			// _ciNumMaxNeighbors slots.
			for (int i = 0; i < _ciNumMaxNeighbors; i++)
			{
				int[] idx = new int[] { i };
				neighbors.Add(AddIndexedVariable(enumTLO.var_nickname_of_neighbor, idx, R_Storage, new CAttrVarValueUInt2()));
				neighbors.Add(AddIndexedVariable(enumTLO.var_neighbor_flags, idx, R_Storage, new CAttrVarValueUInt1()));
				neighbors.Add(AddIndexedVariable(enumTLO.var_mean_rsl, idx, R_Storage, new CAttrVarValueInt1(), new CAttrVarUnit(Label.GetLabel(enumTLO.unit_dbm))));
				neighbors.Add(AddIndexedVariable(enumTLO.var_number_of_packets_transmitted_to_this_neighbor, idx, R_Storage, new CAttrVarValueUInt2()));
				neighbors.Add(AddIndexedVariable(enumTLO.var_number_of_failed_transmits, idx, R_Storage, new CAttrVarValueUInt2()));
				neighbors.Add(AddIndexedVariable(enumTLO.var_number_of_packets_received_from_this_neighbor, idx, R_Storage, new CAttrVarValueUInt2()));
			}
			// Every value of the list is made dynamic, the table index and total count included.
			foreach (CTLOvariable neighbor in neighbors)
			{
				GetValueMask(neighbor).SetDynamic();
			}
			CCmd cmd780 = AddCmd(780, new CTLOvariable[] { tableIndex, totalNeighbors }, neighbors.ToArray(), _crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc16AccRestr, _crc32Busy);
			// The hook is set on the command object AddCmd returns, and that same object is then
			// passed to AddReadCmd with the total count.
			cmd780.ResponseCodeHook = FixNotJoinedResponse;
			AddReadCmd(cmd780, enumTLO.var_total_number_of_neighbors);

			//*************************************************************************************************
			// Device-specific values: each read by 172 and written by 173 under its own index
			//*************************************************************************************************
			AddVariable(enumTLO.var_firmware_version, R_Storage, new CAttrVarValueAsciiString(string.Empty, 16));
			AddVariable(enumTLO.var_firmware_extension_version_number, R_Storage, new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_flash_update, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_flash_update_original_running)),
				CreateEnumItems(enumTLO.en_flash_update_try_update, enumTLO.en_flash_update_original_running));
			AddVariable(enumTLO.var_loop_current_mode, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_loop_current_mode_enabled)),
				CreateEnumItems(enumTLO.en_loop_current_mode_disabled, enumTLO.en_loop_current_mode_enabled));
			AddVariable(enumTLO.var_number_of_preambles, RW1_Storage, new CAttrVarValueUInt1(5));
			AddVariable(enumTLO.var_lowest_scan_address, RW1_Storage, new CAttrVarValueUInt1(0));
			// The scan range defaults to addresses 0 to 15.
			AddVariable(enumTLO.var_highest_scan_address, RW1_Storage, new CAttrVarValueUInt1(15));
			AddVariable(enumTLO.var_start_scan, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_start_scan_none)),
				CreateEnumItems(enumTLO.en_start_scan_none, enumTLO.en_start_scan_start));
			AddVariable(enumTLO.var_battery_type, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_battery_type_1)),
				CreateEnumItems(enumTLO.en_battery_type_1, enumTLO.en_battery_type_2));
			AddVariable(enumTLO.var_battery_changed, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_battery_changed_no)),
				CreateEnumItems(enumTLO.en_battery_changed_no, enumTLO.en_battery_changed_yes));
			AddVariable(enumTLO.var_last_time_battery_change, R_Storage, new CAttrVarValueDate(1, 1, 2000));
			AddVariable(enumTLO.var_reset_temp_min_max, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_reset_temp_min_max_none)),
				CreateEnumItems(enumTLO.en_reset_temp_min_max_none, enumTLO.en_reset_temp_min_max_reset_min_and_max));
			AddVariable(enumTLO.var_startup_voltage, RW1_Storage, new CAttrVarValueReal4());
			AddVariable(enumTLO.var_startup_time, RW1_Storage, new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_startup_current, RW1_Storage, new CAttrVarValueReal4());
			AddVariable(enumTLO.var_operating_voltage, RW1_Storage, new CAttrVarValueReal4());
			AddVariable(enumTLO.var_operating_time, RW1_Storage, new CAttrVarValueUInt2());
			// Each gets its own index; var_retry_count, already in 74's response, is also read and
			// written here.
			Indexed(enumTLO.var_firmware_version, enumTLO.var_firmware_extension_version_number, enumTLO.var_flash_update, enumTLO.var_loop_current_mode,
				enumTLO.var_number_of_preambles, enumTLO.var_retry_count, enumTLO.var_lowest_scan_address, enumTLO.var_highest_scan_address,
				enumTLO.var_start_scan, enumTLO.var_battery_type, enumTLO.var_battery_changed, enumTLO.var_last_time_battery_change,
				enumTLO.var_reset_temp_min_max, enumTLO.var_startup_voltage, enumTLO.var_startup_time, enumTLO.var_startup_current,
				enumTLO.var_operating_voltage, enumTLO.var_operating_time);
			// The power supply mode and its enum share one index.
			IndexedCmds(
				AddVariable(enumTLO.var_power_supply_mode, R_Storage, new CAttrVarValueUInt1()),
				AddVariable(enumTLO.var_power_supply_mode_enum, RW1_Storage, new CAttrVarValueEnum2((ushort)GetValue(enumTLO.en_power_supply_mode_undefined)),
					CreateEnumItems(enumTLO.en_power_supply_mode_undefined, enumTLO.en_power_supply_mode_mains_powered)));

			// Linearisation table: one index per row, X and Y together.
			for (int row = 0; row < _ciNumLinTabRows; row++)
			{
				int[] idx = new int[] { row };
				// One index per row covers X and Y, so the rows follow each other in index order.
				IndexedCmds(AddIndexedVariable(enumTLO.LinTabX, idx, RW1_Storage, new CAttrVarValueReal4()),
					AddIndexedVariable(enumTLO.LinTabY, idx, RW1_Storage, new CAttrVarValueReal4()));
			}
			// Units of the device variable slots.
			for (int slot = 0; slot < _ciNumberOfDeviceVars; slot++)
			{
				// One index per device variable slot.
				IndexedCmds(AddIndexedVariable(enumTLO.var_unit_code_slot, new int[] { slot }, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_unit_code_Unknown)),
					new CAttrVarEnums(unitItems)));
			}

			//*************************************************************************************************
			// Loop current trim (45 zero, 46 gain) and simulation (79 write device variable)
			//*************************************************************************************************
			CTLOvariable trimZero = Var(enumTLO.var_trim_loop_current_zero, RW1_Storage, new CAttrVarValueReal4(4.0f));
			// The zero and gain trims start at 4.0 and 20.0, each written by its own command and
			// echoed.
			AddCmd(45, new CTLOvariable[] { trimZero }, new CTLOvariable[] { trimZero }, _crc0Succ, _crc3TooLarge, _crc4TooSmall, _crc5TooFewData, _crc6DevSpec, _crc7WriteProt, _crc16AccRestr, _crc32Busy);
			CTLOvariable trimGain = Var(enumTLO.var_trim_loop_current_gain, RW1_Storage, new CAttrVarValueReal4(20.0f));
			AddCmd(46, new CTLOvariable[] { trimGain }, new CTLOvariable[] { trimGain }, _crc0Succ, _crc3TooLarge, _crc4TooSmall, _crc5TooFewData, _crc6DevSpec, _crc7WriteProt, _crc16AccRestr, _crc32Busy);

			CTLOvariable simCode = AddVariable(enumTLO.var_simul_dev_var_code, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_device_variable_code_first)), new CAttrVarEnums(deviceVariableCodes));
			CTLOvariable simCommand = AddVariable(enumTLO.var_simul_command_code, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_simul_command_code_normal)),
				CreateEnumItems(enumTLO.en_simul_command_code_normal, enumTLO.en_simul_command_code_fixed_value));
			CTLOvariable simUnits = AddVariable(enumTLO.var_simul_units_code, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_unit_code_Unknown)), new CAttrVarEnums(unitItems));
			CTLOvariable simValue = AddVariable(enumTLO.var_simul_dev_var_value, RW1_Storage, new CAttrVarValueReal4());
			CTLOvariable simStatus = AddVariable(enumTLO.var_simul_dev_var_status, RW1_Storage, new CAttrVarValueBitEnum1());
			CTLOvariable[] simulation = new CTLOvariable[] { simCode, simCommand, simUnits, simValue, simStatus };
			// 79 sends and echoes code, command, units, value and status, in that order.
			AddCmd(79, simulation, simulation, _crc0Succ, _crc2InvalidSelection, _crc3TooLarge, _crc4TooSmall, _crc5TooFewData, _crc7WriteProt, _crc10InvalidWriteDeviceVariableCode, _crc16AccRestr, _crc17InvalidDeviceVariableIndex, _crc18InvalidUnitsCode, _crc32Busy);
			// The local simulation values are in no command; the local units list depends on the
			// local code and the SI-only flag, which is why simCodeLocal is kept in a variable.
			CTLOvariable simCodeLocal = Local(AddVariable(enumTLO.var_simul_dev_var_code_local, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_device_variable_code_first)),
				new CAttrVarEnums(deviceVariableCodes)), false);
			Local(AddVariable(enumTLO.var_simul_command_code_local, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_simul_command_code_normal)),
				CreateEnumItems(enumTLO.en_simul_command_code_normal, enumTLO.en_simul_command_code_fixed_value)), false);
			Local(AddVariable(enumTLO.var_simul_units_code_local, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_unit_code_Unknown)),
				new CAttrVarEnumsUnitCode(Label, simCodeLocal, GetVar(enumTLO.var_si_units_only), unitItems)), false);
			Local(AddVariable(enumTLO.var_simul_dev_var_value_local, RW1_Storage, new CAttrVarValueReal4()), false);

			//*************************************************************************************************
			// Block transfer of the firmware update: 111 (port control), 112 (data)
			//*************************************************************************************************
			CTLOvariable port = Var(enumTLO.var_port, RW1_Storage, new CAttrVarValueUInt1(0x80));
			CTLOvariable function = AddVariable(enumTLO.var_function_code, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_data_transfer_function_code_port_closed)),
				CreateEnumItems(enumTLO.en_data_transfer_function_code_transfer_data, enumTLO.en_data_transfer_function_code_port_closed));
			// The master's block length starts at CMethod._cbyFlashBlockSize.
			CTLOvariable masterLength = Var(enumTLO.var_maximum_length_supported_by_the_master, RW1_Storage, new CAttrVarValueUInt1(CMethod._cbyFlashBlockSize));
			CTLOvariable masterStart = Var(enumTLO.var_the_starting_master_byte_counter, RW1_Storage, new CAttrVarValueUInt2());
			// 111 answers with the port and function followed by the slave's block length and its
			// starting byte counter.
			AddCmd(111, new CTLOvariable[] { port, function, masterLength, masterStart },
				new CTLOvariable[] { port, function, Var(enumTLO.var_maximum_length_supported_by_the_slave, R_Storage, new CAttrVarValueUInt1()),
					Var(enumTLO.var_the_starting_field_device_byte_counter, R_Storage, new CAttrVarValueUInt2()) },
				_crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc6FirmWareInCompatible, _crc16AccRestr, _crc32Busy);
			CTLOvariable count = Var(enumTLO.var_number_of_bytes_transferred_in_this_message, RW1_Storage, new CAttrVarValueUInt1());
			CTLOvariable masterCount = Var(enumTLO.var_the_master_byte_count, RW1_Storage, new CAttrVarValueUInt2());
			CTLOvariable slaveExpected = Var(enumTLO.var_the_slave_byte_count_expected, RW1_Storage, new CAttrVarValueUInt1());
			CTLOvariable toSlave = Var(enumTLO.var_data_to_the_slave, RW1_Storage, new CAttrVarValueOctetString(new byte[0], 0));
			// 112 answers with the slave's counts and the data to the master in place of the
			// request's counts and data.
			AddCmd(112, new CTLOvariable[] { port, function, count, masterCount, slaveExpected, toSlave },
				new CTLOvariable[] { port, function, count, Var(enumTLO.var_the_slave_byte_count, R_Storage, new CAttrVarValueUInt2()),
					Var(enumTLO.var_the_master_byte_count_expected, R_Storage, new CAttrVarValueUInt1()),
					Var(enumTLO.var_data_to_the_master, R_Storage, new CAttrVarValueOctetString(new byte[0], 0)) },
				_crc0Succ, _crc2InvalidSelection, _crc5TooFewData, _crc6FirmWareInCompatible, _crc16AccRestr, _crc32Busy);
			// The master length and the expected slave count are not in this list and stay
			// non-local.
			foreach (CTLOvariable transfer in new CTLOvariable[] { port, function, masterStart, count, masterCount, toSlave })
			{
				GetValueMask(transfer).SetLocal();
			}
			AddVariable(enumTLO.var_firmware_update_via, RW1_Storage, new CAttrVarValueEnum1((byte)GetValue(enumTLO.en_firmware_update_via_ftp)),
				CreateEnumItems(enumTLO.en_firmware_update_via_local_path, enumTLO.en_firmware_update_via_ftp));
			AddVariable(enumTLO.var_firmware_update_file_ftp_url, RW1_Storage, new CAttrVarValueAsciiString(string.Empty, 0));
			AddVariable(enumTLO.var_firmware_update_ftp_user, RW1_Storage, new CAttrVarValueAsciiString(string.Empty, 0));
			// The password uses the password value, made non-persistent by its constructor, and
			// like the other update settings it is made local below.
			AddVariable(enumTLO.var_firmware_update_ftp_pwd, RW1_Storage, new CAttrVarValuePassword(string.Empty, 0));
			foreach (enumTLO update in new enumTLO[] { enumTLO.var_firmware_update_via, enumTLO.var_firmware_update_file_ftp_url, enumTLO.var_firmware_update_ftp_user, enumTLO.var_firmware_update_ftp_pwd })
			{
				GetValueMask(update).SetLocal();
			}

			//*************************************************************************************************
			// Methods
			//*************************************************************************************************
			foreach (enumTLO method in new enumTLO[]
			{
				enumTLO.method_var_blocker, enumTLO.method_battery_changed, enumTLO.method_power_supply_match,
				enumTLO.method_trim_loop_current_zero, enumTLO.method_trim_loop_current_gain, enumTLO.method_initial_lintable_read,
				enumTLO.method_lintable_read, enumTLO.method_lintable_read_udl, enumTLO.method_lintable_write, enumTLO.method_lintable_write_udl,
				enumTLO.method_startup_voltage, enumTLO.method_start_scan, enumTLO.method_start_scan_silent, enumTLO.method_execute_simulation,
				enumTLO.method_perform_self_test, enumTLO.method_reset, enumTLO.method_update_firmware, enumTLO.method_join_network,
				enumTLO.method_request_active_advertising, enumTLO.method_reset_temp_min_max, enumTLO.method_edit_written, enumTLO.method_refresh_live_list
			})
			{
				AddMethod(method);
			}
			// Every enum member from method_write_edit_burst_0 to method_write_offline_event_4
			// becomes a method, so those members must be declared in one run.
			for (enumTLO method = enumTLO.method_write_edit_burst_0; method <= enumTLO.method_write_offline_event_4; method++)
			{
				AddMethod(method);
			}

			//*************************************************************************************************
			// Menus
			//*************************************************************************************************
			AddMenu(enumTLO.__DDC_ADDONS_0_DDC_MENU_TOP, new enumTLO[] { enumTLO.method_var_blocker });
			enumTLO[] upDownload = new enumTLO[]
			{
				enumTLO.var_short_tag, enumTLO.var_descriptor, enumTLO.var_date_code, enumTLO.var_message, enumTLO.var_final_assembly_number,
				enumTLO.var_long_tag, enumTLO.var_network_id, enumTLO.var_radio_power, enumTLO.var_loop_current_mode, enumTLO.var_number_of_preambles,
				enumTLO.var_retry_count, enumTLO.var_lowest_scan_address, enumTLO.var_highest_scan_address
			};
			// Download and upload share one list.
			AddMenu(enumTLO.__DDC__DOWNLOAD_MENU, upDownload);
			AddMenu(enumTLO.__DDC__UPLOAD_MENU, upDownload);
			AddMenu(enumTLO.menu_param_identification, new enumTLO[] { enumTLO.var_long_tag, enumTLO.var_short_tag, enumTLO.var_descriptor, enumTLO.var_message, enumTLO.var_date_code, enumTLO.var_final_assembly_number });
			// The wireless headlines (011's headline control shows each label, as 008's headline menus do).
			foreach (enumTLO[] headline in new enumTLO[][]
			{
				new enumTLO[] { enumTLO.menu_field_control_headline_wireless_communication_join, enumTLO.menu_style_control_headline_wireless_communication_join, enumTLO.label_headline_wireless_communication_join },
				new enumTLO[] { enumTLO.menu_field_control_headline_wireless_communication_info, enumTLO.menu_style_control_headline_wireless_communication_info, enumTLO.label_headline_wireless_communication_info },
				new enumTLO[] { enumTLO.menu_field_control_headline_wireless_communication_advertising, enumTLO.menu_style_control_headline_wireless_communication_advertising, enumTLO.label_headline_wireless_communication_advertising }
			})
			{
				// Each headline is a menu styled by its style's TLO name, and its label is added
				// by id alone.
				AddMenu(headline[0], new CAttrMenuStyle(TloName(headline[1])));
				AddVariable(headline[2]);
			}
			// Each headline menu comes before its group of values and methods.
			AddMenu(enumTLO.menu_param_wireless_communication, new enumTLO[] { enumTLO.menu_field_control_headline_wireless_communication_info, enumTLO.var_network_id, enumTLO.var_radio_power,
				enumTLO.menu_field_control_headline_wireless_communication_join, enumTLO.var_join_mode, enumTLO.var_join_status, enumTLO.method_join_network,
				enumTLO.menu_field_control_headline_wireless_communication_advertising, enumTLO.method_request_active_advertising });
			AddMenu(enumTLO.menu_param_wired_communication, new enumTLO[] { enumTLO.var_number_of_preambles, enumTLO.var_retry_count, enumTLO.var_lowest_scan_address, enumTLO.var_highest_scan_address, enumTLO.method_start_scan });
			AddMenu(enumTLO.menu_diag_identification, new enumTLO[] { enumTLO.var_device_revision_level, enumTLO.var_software_revision_level, enumTLO.var_hart_protocol_major_revision, enumTLO.var_firmware_version });
			AddMenu(enumTLO.menu_diag_health_status, new enumTLO[] { enumTLO.var_device_specific_status_0, enumTLO.var_device_specific_status_1, enumTLO.var_extended_device_status, enumTLO.var_timestamp_of_status });
			AddMenu(enumTLO.menu_device_dtm_info, new enumTLO[] { enumTLO.var_long_tag, enumTLO.var_device_revision_level, enumTLO.var_firmware_version });
			// The menus 011's custom controls show: the style names the control in UIConfiguration.xml, an
			// indexed style ("style_i") the burst or event message it edits.
			AddIndexedMenu(enumTLO.menu_process_monitoring, null, StyledMenus(enumTLO.menu_process_monitoring_control_instantiation, enumTLO.MenuStyleCustomBurstModeControl, _ciNumBurstMessages));
			AddIndexedMenu(enumTLO.menu_event_notification, null, StyledMenus(enumTLO.menu_event_notification_control_instantiation, enumTLO.MenuStyleCustomEventControl, _ciNumEventMessages));
			foreach (enumTLO[] styled in new enumTLO[][]
			{
				new enumTLO[] { enumTLO.menu_field_device_table_control_instantiation, enumTLO.MenuStyleCustomFieldDeviceTableControl },
				new enumTLO[] { enumTLO.menu_power_supply_table_control_instantiation, enumTLO.MenuStyleCustomPowerSupplyTableControl },
				new enumTLO[] { enumTLO.menu_namur, enumTLO.MenuStyleCustomNAMURErrorStatusControl },
				new enumTLO[] { enumTLO.menu_asm, enumTLO.MenuStyleCustomASMErrorStatusControl },
				new enumTLO[] { enumTLO.menu_wired_communication_status_control_instantiation, enumTLO.MenuStyleCustomWiredCommunicationStatusControl },
				new enumTLO[] { enumTLO.menu_wireless_health_status_control_instantiation, enumTLO.MenuStyleCustomWirelessHealthStatusControl }
			})
			{
				// These styled menus have no items of their own.
				AddMenu(styled[0], new CAttrMenuStyle(TloName(styled[1])));
			}
			AddMenu(enumTLO.menu_param_power_supply, new enumTLO[] { enumTLO.menu_field_device_table_control_instantiation, enumTLO.menu_power_supply_table_control_instantiation });
			AddMenu(enumTLO.menu_diag_wired_communication, new enumTLO[] { enumTLO.var_number_of_devices_detected, enumTLO.menu_wired_communication_status_control_instantiation });
			AddMenu(enumTLO.menu_diag_wireless_communication, new enumTLO[] { enumTLO.var_join_status, enumTLO.menu_wireless_health_status_control_instantiation });
			enumTLO[] parameterization = new enumTLO[] { enumTLO.menu_param_identification, enumTLO.menu_param_wireless_communication, enumTLO.menu_param_wired_communication,
				enumTLO.menu_param_power_supply, enumTLO.menu_process_monitoring, enumTLO.menu_event_notification };
			// The offline and online parameterization roots share one list.
			AddMenu(enumTLO.root_menu_offline_parameterization, parameterization);
			AddMenu(enumTLO.root_menu_online_parameterization, parameterization);
			AddMenu(enumTLO.root_menu_online_diagnosis, new enumTLO[] { enumTLO.menu_diag_identification, enumTLO.menu_diag_health_status, enumTLO.menu_asm, enumTLO.menu_namur,
				enumTLO.menu_diag_wired_communication, enumTLO.menu_diag_wireless_communication });
			AddMenu(enumTLO.root_menu_online_lock, new enumTLO[] { enumTLO.var_lock_code, enumTLO.var_lock_status });
			AddMenu(enumTLO.root_menu_online_reset, new enumTLO[] { enumTLO.method_reset });
			AddMenu(enumTLO.root_menu_online_self_test, new enumTLO[] { enumTLO.method_perform_self_test });
			AddMenu(enumTLO.root_menu_online_update, new enumTLO[] { enumTLO.var_firmware_update_via, enumTLO.var_firmware_update_file_ftp_url, enumTLO.var_firmware_update_ftp_user, enumTLO.var_firmware_update_ftp_pwd, enumTLO.method_update_firmware });
			AddMenu(enumTLO.root_menu_online_simulation, new enumTLO[] { enumTLO.var_simul_dev_var_code_local, enumTLO.var_simul_command_code_local, enumTLO.var_simul_units_code_local, enumTLO.var_simul_dev_var_value_local, enumTLO.method_execute_simulation });
			// Each print menu holds one root menu.
			AddMenu(enumTLO.standardModuleOfflinePrint, new enumTLO[] { enumTLO.root_menu_offline_parameterization });
			AddMenu(enumTLO.standardModuleOnlinePrint, new enumTLO[] { enumTLO.root_menu_online_parameterization });
			AddMenu(enumTLO.standardModuleDiagnosisPrint, new enumTLO[] { enumTLO.root_menu_online_diagnosis });
			// The address functions' root menus hold the menu styled for 011's address control, which reads the
			// address lists, its button label and the live-list method by name (as 008's data set builds them).
			AddVariable(enumTLO.button_dtmaddress_download);
			AddVariable(enumTLO.button_deviceaddress_download);
			AddMenu(enumTLO.menu_field_control_dtmaddress, new CAttrMenuStyle(TloName(enumTLO.menu_style_control_dtmaddress)));
			AddMenu(enumTLO.menu_field_control_deviceaddress, new CAttrMenuStyle(TloName(enumTLO.menu_style_control_deviceaddress)));
			AddMenu(enumTLO.root_menu_dtmaddress, new enumTLO[] { enumTLO.menu_field_control_dtmaddress });
			AddMenu(enumTLO.root_menu_deviceaddress, new enumTLO[] { enumTLO.menu_field_control_deviceaddress });
		}

		#region building helpers
		/// <summary>A variable whose label comes from the label table and whose value is given.</summary>
		private CTLOvariable Var(enumTLO tlo, Types.eHandling handling, CAttrVarValue value)
		{
			// A short form of AddVariable with the same arguments.
			return AddVariable(tlo, handling, value);
		}

		/// <summary>An indexed variable read as part of a command (its handling: read).</summary>
		private CTLOvariable Var(enumTLO tlo, int[] index, CAttrVarValue value)
		{
			// Handling 1 is the same cast as R_Storage.
			return AddIndexedVariable(tlo, index, (Types.eHandling)1, value);
		}

		/// <summary>The response layout of a command: the variables in order, named ones fetched.</summary>
		private CTLOvariable[] Vars(params object[] vars)
		{
			CTLOvariable[] result = new CTLOvariable[vars.Length];
			for (int i = 0; i < vars.Length; i++)
			{
				// An element that is not a variable is unboxed as enumTLO; any other type throws
				// InvalidCastException, and a null element throws NullReferenceException.
				result[i] = (vars[i] as CTLOvariable) ?? GetVar((enumTLO)vars[i]);
			}
			return result;
		}

		private static CAttrVarValueMask GetValueMask(CTLOvariable var)
		{
			return (CAttrVarValueMask)var;
		}

		private CAttrVarValueMask GetValueMask(enumTLO tlo)
		{
			return (CAttrVarValueMask)GetVar(tlo);
		}

		/// <summary>A value the DTM keeps for itself (never sent); a temporary one is not persisted either.</summary>
		private static CTLOvariable Local(CTLOvariable var, bool bTemporary)
		{
			// SetLocal always, SetTemporary only on request; the variable itself is returned so
			// the call can wrap AddVariable.
			GetValueMask(var).SetLocal();
			if (bTemporary)
			{
				GetValueMask(var).SetTemporary();
			}
			return var;
		}

		private static CTLOvariable Constant(CTLOvariable var)
		{
			GetValueMask(var).Constant = true;
			return var;
		}

		/// <summary>A time value (HART: 1/32 ms) from a number of 1/32 ms.</summary>
		private static CAttrVarValueTimeValue4 TimeValue(uint uiValue)
		{
			// Example: TimeValue(32) holds 1 ms and TimeValue(32000) one second.
			CAttrVarValueTimeValue4 value = new CAttrVarValueTimeValue4();
			value.ValueSetValue(uiValue);
			return value;
		}

		/// <summary>
		/// The sub-device a burst or event message reports for, listed by the count of detected
		/// sub-devices; the reserved codes (0xFFFF: the module itself) are listed while it holds them.
		/// </summary>
		private CTLOvariable BurstSubDevice(enumTLO tlo, int[] index, CTLO[] items)
		{
			// The list follows var_number_of_devices_detected, added with command 74 before the
			// burst loop.
			CAttrVarEnumsDeviceTags tags = new CAttrVarEnumsDeviceTags(Label, GetVar(enumTLO.var_number_of_devices_detected), items);
			CTLOvariable var = AddIndexedVariable(tlo, index, (Types.eHandling)3, new CAttrVarValueEnum2ffOk(CAttrVarValueEnum2ffOk._cushAllow0xffff), tags);
			// The list gets the owning variable's id only after the variable exists, because the
			// variable is built with the list.
			tags.Set0xFFvariable(var.TloId);
			return var;
		}

		/// <summary>The enum items first..last that have a value in the label table.</summary>
		private CTLO[] ValuedEnumItems(enumTLO first, enumTLO last)
		{
			List<CTLO> items = new List<CTLO>();
			for (enumTLO item = first; item <= last; item++)
			{
				int iValue = GetValue(item);
				// Int32.MinValue marks an item with no value in the label table; such items are
				// skipped.
				if (iValue == Int32.MinValue)
				{
					continue;
				}
				CTLO tlo = GetTlo(item);
				if (tlo == null)
				{
					// An item with no TLO yet is added as a two-byte enum holding its value;
					// unchecked keeps the low 16 bits, so 70000 becomes 4464 and -1 becomes 65535.
					tlo = AddVariable(item, new CAttrVarValueEnum2(unchecked((ushort)iValue)));
				}
				// A TLO reached twice is listed once.
				if (!items.Contains(tlo))
				{
					items.Add(tlo);
				}
			}
			return items.ToArray();
		}

		/// <summary>The menus "menu_i" (i below iCount), each shown by the custom control of the style "style_i".</summary>
		private string[] StyledMenus(enumTLO menu, enumTLO style, int iCount)
		{
			string[] names = new string[iCount];
			for (int i = 0; i < iCount; i++)
			{
				// Returns the menus' names in index order for the parent menu.
				names[i] = AddIndexedMenu(menu, new int[] { i }, new CAttrMenuStyle(CDataBase.IndexedName(TloName(style), i))).Name;
			}
			return names;
		}

		/// <summary>Each variable read by 172 and written by 173 under an index of its own.</summary>
		private void Indexed(params enumTLO[] tlos)
		{
			foreach (enumTLO tlo in tlos)
			{
				// Post-increment: the current counter is the index, and the next call gets one
				// more.
				AddIndexedCmds(_usNextIndex++, tlo);
			}
		}

		/// <summary>The variables read by 172 and written by 173 together, under one index.</summary>
		private void IndexedCmds(params CTLOvariable[] vars)
		{
			// The read (172, no request values) and the write (173, values sent and echoed) share
			// this one index, each with its own response codes.
			ushort usIndex = _usNextIndex++;
			AddCmd(new CCmdIndexed(_cusIdxCmdRead, usIndex, null, vars, _cCmd172RspCodes));
			AddCmd(new CCmdIndexed(_cusIdxCmdWrite, usIndex, vars, vars, _cCmd173RspCodes));
		}
		#endregion
	}
}
