/*
 * Builds a lookup table from enumTLO keys to label entries, then answers label, help-text and
 * enum-value queries from it. The internal constructor fills the table once.
 * CLabelCommon.AddLabels gets this instance first, then the module's own entries follow through
 * the three Add overloads. Those overloads differ only in whether the third argument is a help
 * text, absent, or an integer enum value. The three Get methods read the same Hashtable and fall
 * back to a "#name#" text or Int32.MinValue for a key that was never added, and the explicit
 * ILabelTable members cast the Enum they receive to enumTLO and forward to them.
 */
namespace DeviceDriver
{
	using System;

	/// <summary>
	/// The label table of the I/O module: the label of each TLO (all languages in one text, see
	/// above) and the value of each enum item. The entries shared with the gateway driver (HART
	/// labels, unit and country codes, protocols) come from CLabelCommon.
	/// </summary>
	public partial class CLabel : ILabelTable
	{
		/// <summary>Entries by enumTLO; each key is added once.</summary>
		private readonly System.Collections.Hashtable _hLabels = new System.Collections.Hashtable();

		/// <summary>
		/// Internal, so only code in the same assembly creates the table. Every line below goes
		/// through Hashtable.Add, which throws ArgumentException for a key that is already present.
		/// One enumTLO written twice therefore aborts construction, and so does one written here
		/// and also added by CLabelCommon through this instance. Keep each key to a single line.
		/// Texts may repeat freely.
		/// </summary>
		internal CLabel()
		{
			// Runs before the module's own lines, so if a shared entry and a module entry use the
			// same key, the exception surfaces on the module's line below, not inside
			// CLabelCommon. On a build with unique keys, the order has no effect on the result.
			CLabelCommon.AddLabels(this);
			// Items of one enum are spread over the list. Trigger mode has 0 Continuous and 4 On
			// change here, and 1 Window, 2 Rising and 3 Falling further down. Lookups go by key,
			// so where a line sits does not matter.
			Add(enumTLO.en_trigger_mode_continuous, "Continuous", 0);
			Add(enumTLO.en_trigger_mode_on_change, "On change", 4);
			// The label "0" is a string and the value 0 is an int. The int literal is what selects
			// the enum-item overload; writing "0" as the third argument would store it as help
			// text, and the item would have no value of its own.
			Add(enumTLO.en_burst_sub_device_index_0, "0", 0);
			// The number in the name is not the stored value. Index 6 is stored as 65535 and index
			// 5 (further down) as 255, while indexes 1 to 4 match their names.
			Add(enumTLO.en_burst_sub_device_index_6, "6", 65535);
			// Device variable codes run from 0 Temperature, through 1 to 9 for the entries further
			// down, to 243 Estimated lifetime through 249 QV. For example,
			// GetValue(en_device_variable_code_qv) returns 249.
			Add(enumTLO.en_device_variable_code_first, "Temperature", 0);
			Add(enumTLO.en_device_variable_code_qv, "QV", 249);
			// For these items the value equals the command number in the name: 1, 2, 3, 9, 33 and
			// 48. Only the first and last appear here; the rest come further down.
			Add(enumTLO.en_burst_command_number_valvabex_1, "Command 1", 1);
			Add(enumTLO.en_burst_command_number_valvabex_48, "Command 48", 48);
			// Plain labels use the two-argument overload, which passes string.Empty as the help
			// text. Such an entry exists in the table, so the "#name#" fallback of GetHelpLabel
			// does not apply to it.
			Add(enumTLO.__DDC__FDTUserLevel, "User level");
			Add(enumTLO.__DDC__DATASETLOCKSTATE, "Data set lock state");
			Add(enumTLO.__DDC__DYNAMIC_REFRESHTIME, "Refresh time");
			Add(enumTLO.__DDC__DR_DEAD_RETRIES, "Delayed response retries");
			Add(enumTLO.__DDC__CONNECTION_TYPE, "Connection type");
			// Connection types are 0 Unknown, 1 HART loop (further down) and 2 HART wireless.
			Add(enumTLO.en_ddc_connection_type_unknown, "Unknown", 0);
			Add(enumTLO.en_ddc_connection_type_hart_wireless, "HART wireless", 2);
			Add(enumTLO.__DDC_ADDONS_0___DDC__HOSTLOCALE, "Host locale");
			Add(enumTLO.__DDC_ADDONS_0___DDC__DATASETMODIFIED, "Data set modified");
			Add(enumTLO.__DDC_ADDONS_0___DDC__IDENTCHECKRESULT, "Identification check result");
			Add(enumTLO.var_copy_long_tag_from_ddc_tag, "Copy long tag from DDC tag");
			Add(enumTLO.AddressData, "Address data");
			Add(enumTLO.AddressDataUpdate, "Address data update");
			Add(enumTLO.DeviceAddressData, "Device address data");
			Add(enumTLO.DeviceAddressDataUpdate, "Device address data update");
			// A text need not follow its key's spelling; only the key takes part in lookup and in
			// the duplicate check.
			Add(enumTLO.label_function_lock_unlock, "Lock/Unlock");
			Add(enumTLO.label_function_update_firmaware, "Update Firmware");
			Add(enumTLO.label_function_device_dtm_info, "Device DTM Info");
			Add(enumTLO.label_wired_scan_not_supported, "Wired scan not supported");
			Add(enumTLO.var_method_value_dummy, "Method value dummy");
			Add(enumTLO.const_uint1_254, "Expansion code");
			Add(enumTLO.var_expanded_device_type, "Expanded device type");
			Add(enumTLO.var_minimum_number_of_preambles_requ, "Minimum number of preambles requ");
			Add(enumTLO.var_flags, "Flags");
			Add(enumTLO.var_device_id, "Device ID");
			Add(enumTLO.var_minimum_number_of_preambles_resp, "Minimum number of preambles resp");
			Add(enumTLO.var_maximum_number_of_device_variables, "Maximum number of device variables");
			Add(enumTLO.var_configuration_change_counter, "Configuration change counter");
			Add(enumTLO.var_extended_field_device_status, "Extended field device status");
			Add(enumTLO.var_manufacturer_identification_code, "Manufacturer identification code");
			Add(enumTLO.var_private_label_distributor, "Private label distributor");
			Add(enumTLO.var_device_profile, "Device profile");
			Add(enumTLO.var_final_assembly_number, "Final assembly number");
			// The values of device-specific status 0 are distinct powers of two: 1 Not joined, 2
			// Not connected, 4 No alternative path, 8 No join key set and 16 Join failed. Each
			// item is therefore one bit, and 16 is bit 4.
			Add(enumTLO.en_device_specific_status_0_not_joined, "Not joined", 1);
			Add(enumTLO.en_device_specific_status_0_join_failed, "Join failed", 16);
			// The values of device-specific status 1 use all eight single-bit values 1, 2, 4, 8,
			// 16, 32, 64 and 128. They run from No packet received here to Too many sub devices on
			// the next line, with the middle six further down.
			Add(enumTLO.en_device_specific_status_1_no_packet_received_from_hart_field_device, "No packet received from HART field device", 1);
			Add(enumTLO.en_device_specific_status_1_too_many_sub_devices, "Too many sub devices", 128);
			Add(enumTLO.var_standardized_status_1, "Standardized status 1");
			Add(enumTLO.var_lock_status, "Lock status");
			Add(enumTLO.var_lock_code, "Lock code");
			// Lock codes are 0 Unlocked, 1 Lock temporary, 2 Lock permanent (both further down)
			// and 3 Lock all.
			Add(enumTLO.en_lock_code_unlocked, "Unlocked", 0);
			Add(enumTLO.en_lock_code_lock_all, "Lock all", 3);
			Add(enumTLO.var_wireless_operation_mode, "Wireless operation mode");
			Add(enumTLO.var_join_status, "Join status");
			// The join state items are eleven distinct powers of two. 1 Network Packets Heard is
			// here and 1024 Normal Operation Commencing is on the next line; 2 to 512 sit in the
			// block further down.
			Add(enumTLO.en_join_state_Network_Packets_Heard, "Network Packets Heard", 1);
			Add(enumTLO.en_join_state_Normal_Operation_Commencing, "Normal Operation Commencing", 1024);
			Add(enumTLO.var_number_of_available_neighbors, "Number of available neighbors");
			Add(enumTLO.var_number_of_advertising_packets_received, "Number of advertising packets received");
			Add(enumTLO.var_number_of_join_attempts, "Number of join attempts");
			Add(enumTLO.var_join_retry_timer, "Join retry timer");
			Add(enumTLO.var_network_search_timer, "Network search timer");
			Add(enumTLO.var_join_mode, "Join mode");
			// Join modes are 0 Dont attempt to join, 1 Join now (further down) and 2 Attempt to
			// join immediately on powerup or reset.
			Add(enumTLO.en_join_mode_dont_attempt_to_join, "Dont attempt to join", 0);
			Add(enumTLO.en_join_mode_attempt_to_join_immediately_on_powerup_or_reset, "Attempt to join immediately on powerup or reset", 2);
			Add(enumTLO.var_join_shed_time, "Join shed time");
			// The stored value is the number shown in the label: 10 for "10 dBm" and 0 for "0
			// dBm".
			Add(enumTLO.en_radio_power_10, "10 dBm", 10);
			Add(enumTLO.en_radio_power_0, "0 dBm", 0);
			Add(enumTLO.var_advertising_shed_time, "Advertising shed time");
			Add(enumTLO.var_advertising_shed_time_local, "Advertising shed time local");
			Add(enumTLO.var_number_of_neighbours_advertising, "Number of neighbours advertising");
			Add(enumTLO.var_burst_total_number_of_messages, "Burst total number of messages");
			Add(enumTLO.var_burst_message, "Burst message");
			Add(enumTLO.var_burst_sub_device_index, "Burst sub device index");
			// The edit variant has the same text as var_burst_sub_device_index. The keys differ,
			// so Hashtable.Add accepts both; the same holds for the other _edit pairs below.
			Add(enumTLO.var_burst_sub_device_index_edit, "Burst sub device index");
			Add(enumTLO.var_burst_min_period, "Burst min period");
			Add(enumTLO.var_burst_max_period, "Burst max period");
			Add(enumTLO.var_burst_extended_command_number, "Burst extended command number");
			Add(enumTLO.var_burst_update_mode, "Burst update mode");
			Add(enumTLO.var_burst_trigger_classification, "Burst trigger classification");
			Add(enumTLO.var_burst_trigger_units_code, "Burst trigger units code");
			Add(enumTLO.var_burst_trigger_level, "Burst trigger level");
			Add(enumTLO.var_burst_mode_control_code, "Burst mode control code");
			// Burst mode control values are 0 Off and 4 Wireless.
			Add(enumTLO.en_burst_mode_control_code_off, "Off", 0);
			Add(enumTLO.en_burst_mode_control_code_wireless, "Wireless", 4);
			Add(enumTLO.var_burst_device_variable_code, "Burst device variable code");
			Add(enumTLO.var_burst_device_variable_code_edit, "Burst device variable code");
			Add(enumTLO.var_burst_units_code_set, "Burst units code set");
			Add(enumTLO.var_burst_period_edit, "Burst period");
			Add(enumTLO.var_burst_max_period_edit, "Burst max period");
			Add(enumTLO.var_burst_extended_command_number_edit, "Burst extended command number");
			Add(enumTLO.var_burst_trigger_mode_code_edit, "Burst trigger mode code");
			Add(enumTLO.var_burst_device_variable_class_edit, "Burst device variable class");
			Add(enumTLO.var_burst_units_code_edit, "Burst units code");
			Add(enumTLO.var_burst_trigger_level_edit, "Burst trigger level");
			Add(enumTLO.var_burst_command_number_expansion_flag, "Burst command number expansion flag");
			Add(enumTLO.var_number_of_events, "Number of events");
			Add(enumTLO.var_event_message, "Event message");
			Add(enumTLO.var_event_message_offset, "Event message offset");
			Add(enumTLO.var_event_sub_device_index, "Event sub device index");
			Add(enumTLO.var_event_sub_device_index_edit, "Event sub device index");
			Add(enumTLO.var_event_notification_control_code, "Event notification control code");
			// Event notification control values are 0 Off and 2 TDMA data link layer.
			Add(enumTLO.en_event_notification_control_code_off, "Off", 0);
			Add(enumTLO.en_event_notification_control_code_tdma_data_link_layer, "TDMA data link layer", 2);
			Add(enumTLO.var_event_notification_retry_time, "Event notification retry time");
			Add(enumTLO.var_event_maximum_update_time, "Event maximum update time");
			Add(enumTLO.var_event_debounce_interval, "Event debounce interval");
			Add(enumTLO.var_event_status, "Event status");
			Add(enumTLO.var_event_first_unack_time, "Event first unack time");
			Add(enumTLO.var_event_mask_device_status, "Event mask device status");
			Add(enumTLO.var_event_mask_extended_device_status, "Event mask extended device status");
			Add(enumTLO.var_event_mask_device_operating_mode, "Event mask device operating mode");
			Add(enumTLO.var_event_mask_standardized_status, "Event mask standardized status");
			Add(enumTLO.var_event_mask_analog_channel_saturated, "Event mask analog channel saturated");
			Add(enumTLO.var_event_mask_analog_channel_fixed, "Event mask analog channel fixed");
			Add(enumTLO.var_event_mask_device_specific_status, "Event mask device specific status");
			Add(enumTLO.var_event_debounce_interval_edit, "Event debounce interval");
			Add(enumTLO.var_event_status_edit, "Event status");
			Add(enumTLO.var_event_first_unack_time_edit, "Event first unack time");
			Add(enumTLO.var_event_mask_extended_device_status_edit, "Event mask extended device status");
			Add(enumTLO.var_event_mask_standardized_status_edit, "Event mask standardized status");
			Add(enumTLO.var_event_mask_analog_channel_saturated_edit, "Event mask analog channel saturated");
			Add(enumTLO.var_event_mask_analog_channel_fixed_edit, "Event mask analog channel fixed");
			Add(enumTLO.var_event_mask_device_specific_status_edit, "Event mask device specific status");
			Add(enumTLO.var_event_maximum_update_time_edit, "Event maximum update time");
			Add(enumTLO.var_event_cleared_reset_duration, "Event cleared reset duration");
			Add(enumTLO.var_event_cleared_reset_duration_set, "Event cleared reset duration set");
			Add(enumTLO.var_event_activated_delay_set, "Event activated delay set");
			Add(enumTLO.var_event_mask_device_status_edit, "Event mask device status");
			Add(enumTLO.var_event_mask_device_operating_mode_edit, "Event mask device operating mode");
			Add(enumTLO.var_event_notification_bit_mask_device_status, "Event notification bit mask device status");
			Add(enumTLO.var_event_notification_bit_mask_device_status_set, "Event notification bit mask device status set");
			Add(enumTLO.var_event_notification_bit_mask_device_operating_mode, "Event notification bit mask device operating mode");
			Add(enumTLO.var_event_notification_bit_mask_device_operating_mode_set, "Event notification bit mask device operating mode set");
			Add(enumTLO.var_event_error_recovery_device_status, "Event error recovery device status");
			Add(enumTLO.var_event_error_recovery_device_status_set, "Event error recovery device status set");
			Add(enumTLO.var_event_error_recovery_device_specific_status, "Event error recovery device specific status");
			Add(enumTLO.var_event_error_recovery_device_specific_status_set, "Event error recovery device specific status set");
			Add(enumTLO.var_event_error_recovery_additional_device_status, "Event error recovery additional device status");
			Add(enumTLO.var_event_error_recovery_additional_device_status_set, "Event error recovery additional device status set");
			Add(enumTLO.var_event_type_word_set, "Event type word set");
			Add(enumTLO.var_number_of_devices_detected, "Number of devices detected");
			Add(enumTLO.var_sub_device_iocard, "Sub device I/O card");
			Add(enumTLO.var_sub_device_channel, "Sub device channel");
			Add(enumTLO.var_sub_device_preamble_count, "Sub device preamble count");
			Add(enumTLO.var_sub_device_delimiter, "Sub device delimiter");
			Add(enumTLO.var_sub_device_expanded_device_type_code, "Sub device expanded device type code");
			Add(enumTLO.var_sub_device_id, "Sub device ID");
			Add(enumTLO.var_sub_device_command, "Sub device command");
			Add(enumTLO.var_sub_device_byte_count, "Sub device byte count");
			Add(enumTLO.var_channel_protocol_iocard, "Channel protocol I/O card");
			Add(enumTLO.var_channel_protocol_channel, "Channel protocol channel");
			Add(enumTLO.var_manufacturer_identification, "Manufacturer identification");
			Add(enumTLO.var_device_type_code, "Device type code");
			Add(enumTLO.var_device_identification_number, "Device identification number");
			Add(enumTLO.var_universal_command_rev_level_supported, "Universal command rev level supported");
			Add(enumTLO.var_tag, "Tag");
			Add(enumTLO.var_adrc_short_address, "Short address");
			Add(enumTLO.var_sub_device_cmd_0_hart_4_response_data, "Command 0 response");
			Add(enumTLO.var_sub_device_short_tag, "Sub device short tag");
			Add(enumTLO.var_sub_device_dev_type, "Sub device dev type");
			Add(enumTLO.var_sub_device_rev_prsw_supp, "Sub device rev prsw supp");
			Add(enumTLO.var_firmware_version, "Firmware version");
			Add(enumTLO.var_firmware_extension_version_number, "Firmware extension version number");
			Add(enumTLO.var_flash_update, "Flash update");
			// Flash update states cover 0 to 5: 0 Try update, 1 Update ok, 2 Back to original, 3
			// Waiting for ok, 4 Update running and 5 Original running. Four of them are further
			// down.
			Add(enumTLO.en_flash_update_original_running, "Original running", 5);
			Add(enumTLO.en_flash_update_try_update, "Try update", 0);
			Add(enumTLO.var_loop_current_mode, "Loop current mode");
			Add(enumTLO.en_loop_current_mode_enabled, "Enabled", 1);
			Add(enumTLO.en_loop_current_mode_disabled, "Disabled", 0);
			Add(enumTLO.var_number_of_preambles, "Number of preambles");
			Add(enumTLO.var_lowest_scan_address, "Lowest scan address");
			Add(enumTLO.var_highest_scan_address, "Highest scan address");
			Add(enumTLO.var_start_scan, "Start scan");
			Add(enumTLO.en_start_scan_none, "None", 0);
			Add(enumTLO.en_start_scan_start, "Start", 1);
			Add(enumTLO.var_battery_type, "Battery type");
			Add(enumTLO.en_battery_type_1, "Battery type 1", 1);
			Add(enumTLO.en_battery_type_2, "Battery type 2", 2);
			Add(enumTLO.var_battery_changed, "Battery changed");
			Add(enumTLO.en_battery_changed_no, "No", 0);
			Add(enumTLO.en_battery_changed_yes, "Yes", 1);
			Add(enumTLO.var_last_time_battery_change, "Last time battery change");
			Add(enumTLO.var_reset_temp_min_max, "Reset temp min max");
			// Reset values combine as bits. 1 Reset min and 2 Reset max (further down) give 3 = 1
			// | 2 for Reset min and max, and 0 means None.
			Add(enumTLO.en_reset_temp_min_max_none, "None", 0);
			Add(enumTLO.en_reset_temp_min_max_reset_min_and_max, "Reset min and max", 3);
			Add(enumTLO.var_startup_voltage, "Startup voltage");
			Add(enumTLO.var_startup_time, "Startup time");
			Add(enumTLO.var_startup_current, "Startup current");
			Add(enumTLO.var_operating_voltage, "Operating voltage");
			Add(enumTLO.var_operating_time, "Operating time");
			Add(enumTLO.var_power_supply_mode, "Power supply mode");
			Add(enumTLO.var_power_supply_mode_enum, "Power supply mode enum");
			// Power supply modes are 0 Undefined, 1 Battery (further down) and 2 Mains powered.
			Add(enumTLO.en_power_supply_mode_undefined, "Undefined", 0);
			Add(enumTLO.en_power_supply_mode_mains_powered, "Mains powered", 2);
			Add(enumTLO.LinTabX, "X");
			Add(enumTLO.LinTabY, "Y");
			Add(enumTLO.var_unit_code_slot, "Unit code slot");
			Add(enumTLO.var_trim_loop_current_zero, "Trim loop current zero");
			Add(enumTLO.var_trim_loop_current_gain, "Trim loop current gain");
			Add(enumTLO.var_simul_dev_var_code, "Simul dev var code");
			Add(enumTLO.var_simul_command_code, "Simul command code");
			Add(enumTLO.en_simul_command_code_normal, "Normal", 0);
			Add(enumTLO.en_simul_command_code_fixed_value, "Fixed value", 1);
			Add(enumTLO.var_simul_units_code, "Simul units code");
			Add(enumTLO.var_simul_dev_var_value, "Simul dev var value");
			Add(enumTLO.var_simul_dev_var_status, "Simul dev var status");
			Add(enumTLO.var_simul_dev_var_code_local, "Simul dev var code local");
			Add(enumTLO.var_simul_command_code_local, "Simul command code local");
			Add(enumTLO.var_simul_units_code_local, "Simul units code local");
			Add(enumTLO.var_simul_dev_var_value_local, "Simul dev var value local");
			Add(enumTLO.var_port, "Port");
			Add(enumTLO.var_function_code, "Function code");
			// Data transfer function codes run from 0 to 4: 0 Transfer data, 1 Open port, 2 Reset
			// port, 3 Ready to close (the middle three further down) and 4 Port closed.
			Add(enumTLO.en_data_transfer_function_code_port_closed, "Port closed", 4);
			Add(enumTLO.en_data_transfer_function_code_transfer_data, "Transfer data", 0);
			Add(enumTLO.var_maximum_length_supported_by_the_master, "Maximum length supported by the master");
			Add(enumTLO.var_the_starting_master_byte_counter, "The starting master byte counter");
			Add(enumTLO.var_maximum_length_supported_by_the_slave, "Maximum length supported by the slave");
			Add(enumTLO.var_the_starting_field_device_byte_counter, "The starting field device byte counter");
			Add(enumTLO.var_number_of_bytes_transferred_in_this_message, "Number of bytes transferred in this message");
			Add(enumTLO.var_the_master_byte_count, "The master byte count");
			Add(enumTLO.var_the_slave_byte_count_expected, "The slave byte count expected");
			Add(enumTLO.var_data_to_the_slave, "Data to the slave");
			Add(enumTLO.var_the_slave_byte_count, "The slave byte count");
			Add(enumTLO.var_the_master_byte_count_expected, "The master byte count expected");
			Add(enumTLO.var_data_to_the_master, "Data to the master");
			Add(enumTLO.var_firmware_update_via, "Firmware update via");
			Add(enumTLO.en_firmware_update_via_ftp, "FTP", 1);
			Add(enumTLO.en_firmware_update_via_local_path, "Local path", 0);
			Add(enumTLO.var_firmware_update_file_ftp_url, "Firmware update file FTP URL");
			Add(enumTLO.var_firmware_update_ftp_user, "Firmware update FTP user");
			Add(enumTLO.var_firmware_update_ftp_pwd, "Firmware update FTP password");
			// Method keys use the same two-argument overload as variables, so they too carry an
			// empty help text.
			Add(enumTLO.method_var_blocker, "Write value");
			Add(enumTLO.method_battery_changed, "Battery changed");
			Add(enumTLO.method_power_supply_match, "Power supply match");
			Add(enumTLO.method_trim_loop_current_zero, "Trim loop current zero");
			Add(enumTLO.method_trim_loop_current_gain, "Trim loop current gain");
			Add(enumTLO.method_initial_lintable_read, "Initial lintable read");
			Add(enumTLO.method_lintable_read, "Lintable read");
			Add(enumTLO.method_lintable_read_udl, "Lintable read UDL");
			Add(enumTLO.method_lintable_write, "Lintable write");
			Add(enumTLO.method_lintable_write_udl, "Lintable write UDL");
			Add(enumTLO.method_startup_voltage, "Startup voltage");
			Add(enumTLO.method_start_scan, "Start scan");
			Add(enumTLO.method_start_scan_silent, "Start scan silent");
			Add(enumTLO.method_execute_simulation, "Execute simulation");
			Add(enumTLO.method_update_firmware, "Update firmware");
			Add(enumTLO.method_request_active_advertising, "Request active advertising");
			Add(enumTLO.method_reset_temp_min_max, "Reset temp min max");
			Add(enumTLO.method_edit_written, "Burst and event settings written");
			Add(enumTLO.method_refresh_live_list, "Refresh live list");
			Add(enumTLO.method_write_edit_burst_0, "Write edit burst 0");
			Add(enumTLO.method_write_offline_event_4, "Write offline event 4");
			// Several keys share a text. For example, "Burst message" is used for
			// var_burst_message, menu_process_monitoring_control and
			// menu_process_monitoring_control_instantiation. This is allowed because only the keys
			// must be unique.
			Add(enumTLO.__DDC_ADDONS_0_DDC_MENU_TOP, "Device");
			Add(enumTLO.__DDC__DOWNLOAD_MENU, "Download");
			Add(enumTLO.__DDC__UPLOAD_MENU, "Upload");
			Add(enumTLO.label_button_cancel, "Cancel");
			Add(enumTLO.label_event, "Event");
			Add(enumTLO.label_event_mask_standard, "Standard status mask");
			Add(enumTLO.label_event_mask_device_specific, "Device-specific status mask");
			Add(enumTLO.label_field_device_database, "Field device database");
			Add(enumTLO.label_press_enter_to_accept, "Press Enter to accept");
			Add(enumTLO.label_press_escape_to_cancel, "Press Escape to cancel");
			Add(enumTLO.var_manufacturer, "Manufacturer");
			Add(enumTLO.var_burst_period, "Burst period");
			Add(enumTLO.var_burst_trigger_mode_code, "Burst trigger mode code");
			Add(enumTLO.var_burst_device_variable_class, "Burst device variable class");
			Add(enumTLO.var_burst_units_code, "Burst units code");
			Add(enumTLO.var_burst_extended_command_number_valvabex, "Burst command");
			Add(enumTLO.var_burst_extended_command_number_valvabex_edit, "Burst command");
			Add(enumTLO.var_burst_device_variable_code_valvabex, "Burst device variable");
			Add(enumTLO.var_burst_device_variable_code_valvabex_edit, "Burst device variable");
			Add(enumTLO.var_burst_mode_control_code_edit, "Burst mode");
			Add(enumTLO.menu_process_monitoring_control, "Burst message");
			Add(enumTLO.var_event_notification_retry_time_edit, "Retry time");
			Add(enumTLO.var_event_notification_control_code_edit, "Event notification control");
			Add(enumTLO.menu_event_notification_control, "Event notification");
			Add(enumTLO.var_maximum_number_of_io_cards, "Maximum number of I/O cards");
			Add(enumTLO.var_maximum_number_of_channels_per_io_card, "Maximum number of channels per I/O card");
			Add(enumTLO.var_maximum_number_of_subdevices_per_channel, "Maximum number of sub-devices per channel");
			Add(enumTLO.var_maximum_number_of_delayed_responses, "Maximum number of delayed responses");
			Add(enumTLO.var_master_mode, "Master mode");
			// Master modes are 0 Secondary master and 1 Primary master.
			Add(enumTLO.en_master_mode_Secondary_Master, "Secondary master", 0);
			Add(enumTLO.en_master_mode_Primary_Master, "Primary master", 1);
			Add(enumTLO.startup_voltage, "Startup voltage");
			Add(enumTLO.startup_time, "Startup time");
			Add(enumTLO.startup_current, "Startup current");
			Add(enumTLO.operating_voltage, "Operating voltage");
			Add(enumTLO.operating_time, "Operating time");
			Add(enumTLO.menu_process_monitoring, "Burst messages");
			Add(enumTLO.menu_process_monitoring_control_instantiation, "Burst message");
			Add(enumTLO.menu_event_notification, "Event notifications");
			Add(enumTLO.menu_event_notification_control_instantiation, "Event notification");
			Add(enumTLO.menu_param_power_supply, "Power supply");
			Add(enumTLO.menu_field_device_table_control_instantiation, "Field devices");
			Add(enumTLO.menu_power_supply_table_control_instantiation, "Field device power supply");
			Add(enumTLO.menu_namur, "Error status");
			Add(enumTLO.menu_asm, "Diagnostics");
			Add(enumTLO.menu_wired_communication_status_control_instantiation, "Wired communication status");
			Add(enumTLO.menu_wireless_health_status_control_instantiation, "Wireless health status");
			Add(enumTLO.var_wired_communication_status, "Wired communication status");
			Add(enumTLO.var_stx_count, "STX count");
			Add(enumTLO.var_ack_count, "ACK count");
			Add(enumTLO.var_back_count, "BACK count");
			Add(enumTLO.const_uint1_95, "Command 95");
			Add(enumTLO.var_wireless_health_status, "Wireless health status");
			Add(enumTLO.var_neighbor_table_index, "Neighbor table index");
			Add(enumTLO.var_number_of_neighbor_entries_read, "Number of neighbor entries read");
			Add(enumTLO.var_total_number_of_neighbors, "Total number of neighbors");
			Add(enumTLO.var_nickname_of_neighbor, "Nickname");
			Add(enumTLO.var_neighbor_flags, "Neighbor flags");
			Add(enumTLO.var_mean_rsl, "Mean RSL");
			Add(enumTLO.unit_dbm, "dBm");
			Add(enumTLO.var_number_of_packets_transmitted_to_this_neighbor, "Packets transmitted");
			Add(enumTLO.var_number_of_failed_transmits, "Failed transmits");
			Add(enumTLO.var_number_of_packets_received_from_this_neighbor, "Packets received");
			Add(enumTLO.menu_param_identification, "Param identification");
			Add(enumTLO.menu_param_wireless_communication, "Param wireless communication");
			Add(enumTLO.menu_param_wired_communication, "Param wired communication");
			Add(enumTLO.menu_diag_health_status, "Diag health status");
			Add(enumTLO.menu_device_dtm_info, "Device DTM info");
			Add(enumTLO.root_menu_online_lock, "Online lock");
			Add(enumTLO.root_menu_online_update, "Online update");
			Add(enumTLO.root_menu_online_simulation, "Online simulation");
			Add(enumTLO.standardModuleOfflinePrint, "Offline parameters");
			Add(enumTLO.standardModuleOnlinePrint, "Online parameters");
			Add(enumTLO.standardModuleDiagnosisPrint, "Diagnosis");
			// Both download buttons show "Update Changed Tags". They remain two entries because
			// their keys differ.
			Add(enumTLO.button_dtmaddress_download, "Update Changed Tags");
			Add(enumTLO.button_deviceaddress_download, "Update Changed Tags");
			Add(enumTLO.label_headline_wireless_communication_join, "Join");
			Add(enumTLO.label_headline_wireless_communication_info, "Network");
			Add(enumTLO.label_headline_wireless_communication_advertising, "Advertising");
			Add(enumTLO.menu_field_control_headline_wireless_communication_join, "Join");
			Add(enumTLO.menu_field_control_headline_wireless_communication_info, "Network");
			Add(enumTLO.menu_field_control_headline_wireless_communication_advertising, "Advertising");
			Add(enumTLO.menu_field_control_dtmaddress, "DTM addresses");
			Add(enumTLO.menu_field_control_deviceaddress, "Device addresses");
			// These are the remaining join state bits, 2 to 512, each double the one before. With
			// 1 and 1024 from above they fill every bit from 0 to 10.
			Add(enumTLO.en_join_state_ASN_Acquired, "ASN Acquired", 2);
			Add(enumTLO.en_join_state_Synchronized_to_Slot_Time, "Synchronized to Slot Time", 4);
			Add(enumTLO.en_join_state_Advertisement_Heard, "Advertisement Heard", 8);
			Add(enumTLO.en_join_state_Join_Requested, "Join Requested", 16);
			Add(enumTLO.en_join_state_Join_Retrying, "Join Retrying", 32);
			Add(enumTLO.en_join_state_Join_Failed, "Join Failed", 64);
			Add(enumTLO.en_join_state_Authenticated, "Authenticated", 128);
			Add(enumTLO.en_join_state_Network_Joined, "Network Joined", 256);
			Add(enumTLO.en_join_state_Negotiating_Network_Properties, "Negotiating Network Properties", 512);
			// Fills the power supply modes between 0 Undefined and 2 Mains powered.
			Add(enumTLO.en_power_supply_mode_battery, "Battery", 1);
			// Bits 2, 4 and 8 of status 0, between 1 Not joined and 16 Join failed from above.
			Add(enumTLO.en_device_specific_status_0_not_connected, "Not connected", 2);
			Add(enumTLO.en_device_specific_status_0_no_alternative_path, "No alternative path", 4);
			Add(enumTLO.en_device_specific_status_0_no_join_key_set, "No join key set", 8);
			// Bits 2 to 64 of status 1, between 1 and 128 from above.
			Add(enumTLO.en_device_specific_status_1_short_circuit_on_field_device_connector, "Short circuit on field device connector", 2);
			Add(enumTLO.en_device_specific_status_1_field_device_voltage_v0_not_reached, "Field device voltage v0 not reached", 4);
			Add(enumTLO.en_device_specific_status_1_field_device_voltage_v1_not_reached, "Field device voltage v1 not reached", 8);
			Add(enumTLO.en_device_specific_status_1_field_device_voltage_v2_not_reached, "Field device voltage v2 not reached", 16);
			Add(enumTLO.en_device_specific_status_1_handheld_configuration, "Handheld configuration", 32);
			Add(enumTLO.en_device_specific_status_1_device_scan_active, "Device scan active", 64);
			// The single resets 1 and 2, whose bitwise OR 3 is the combined Reset min and max
			// above.
			Add(enumTLO.en_reset_temp_min_max_reset_min, "Reset min", 1);
			Add(enumTLO.en_reset_temp_min_max_reset_max, "Reset max", 2);
			// Flash update states 1 to 4, between 0 Try update and 5 Original running from above.
			Add(enumTLO.en_flash_update_update_ok, "Update ok", 1);
			Add(enumTLO.en_flash_update_back_to_original, "Back to original", 2);
			Add(enumTLO.en_flash_update_waiting_for_ok, "Waiting for ok", 3);
			Add(enumTLO.en_flash_update_update_running, "Update running", 4);
			// Trigger modes 1 to 3, between 0 Continuous and 4 On change from above.
			Add(enumTLO.en_trigger_mode_window, "Window", 1);
			Add(enumTLO.en_trigger_mode_rising, "Rising", 2);
			Add(enumTLO.en_trigger_mode_falling, "Falling", 3);
			// Lock codes 1 and 2, between 0 Unlocked and 3 Lock all from above.
			Add(enumTLO.en_lock_code_lock_temporary, "Lock temporary", 1);
			Add(enumTLO.en_lock_code_lock_permanent, "Lock permanent", 2);
			Add(enumTLO.en_join_mode_join_now, "Join now", 1);
			// Sub device indexes 1 to 4 carry their own number. Index 5 carries 255, as its label
			// "Reserved (0xFF)" shows.
			Add(enumTLO.en_burst_sub_device_index_1, "1", 1);
			Add(enumTLO.en_burst_sub_device_index_2, "2", 2);
			Add(enumTLO.en_burst_sub_device_index_3, "3", 3);
			Add(enumTLO.en_burst_sub_device_index_4, "4", 4);
			Add(enumTLO.en_burst_sub_device_index_5, "Reserved (0xFF)", 255);
			// Function codes 1 to 3, between 0 Transfer data and 4 Port closed from above.
			Add(enumTLO.en_data_transfer_function_code_open_port, "Open port", 1);
			Add(enumTLO.en_data_transfer_function_code_reset_port, "Reset port", 2);
			Add(enumTLO.en_data_transfer_function_code_ready_to_close, "Ready to close", 3);
			// HART loop 1 fills the connection types between 0 Unknown and 2 HART wireless.
			Add(enumTLO.en_ddc_connection_type_hart_loop, "HART loop", 1);
			// The remaining command numbers 2, 3, 9 and 33, each stored as its own number.
			Add(enumTLO.en_burst_command_number_valvabex_2, "Command 2", 2);
			Add(enumTLO.en_burst_command_number_valvabex_3, "Command 3", 3);
			Add(enumTLO.en_burst_command_number_valvabex_9, "Command 9", 9);
			Add(enumTLO.en_burst_command_number_valvabex_33, "Command 33", 33);
			// Device variable codes 1 to 9 follow 0 Temperature from above; the list then jumps to
			// 243.
			Add(enumTLO.en_device_variable_code_temperature_min, "Temperature min", 1);
			Add(enumTLO.en_device_variable_code_temperature_max, "Temperature max", 2);
			Add(enumTLO.en_device_variable_code_battery_voltage, "Battery voltage", 3);
			Add(enumTLO.en_device_variable_code_consumed_energy, "Consumed energy", 4);
			Add(enumTLO.en_device_variable_code_rsl_of_best_neighbor, "RSL of best neighbor", 5);
			Add(enumTLO.en_device_variable_code_rsl_of_second_best_neighbor, "RSL of second best neighbor", 6);
			Add(enumTLO.en_device_variable_code_battery_voltage_with_load, "Battery voltage with load", 7);
			Add(enumTLO.en_device_variable_code_battery_voltage_without_load_during_battery_test, "Battery voltage without load during battery test", 8);
			Add(enumTLO.en_device_variable_code_normalized_consumed_energy, "Normalized consumed energy", 9);
			// Codes 243 to 248 here, together with QV 249 from above, form one contiguous run.
			Add(enumTLO.en_device_variable_code_estimated_lifetime, "Estimated lifetime", 243);
			Add(enumTLO.en_device_variable_code_percent_range, "Percent range", 244);
			Add(enumTLO.en_device_variable_code_current, "Current", 245);
			Add(enumTLO.en_device_variable_code_pv, "PV", 246);
			Add(enumTLO.en_device_variable_code_sv, "SV", 247);
			// A new entry added after this line needs an enumTLO key not used anywhere in this
			// table. This includes the shared entries, or Hashtable.Add throws while the
			// constructor is running.
			Add(enumTLO.en_device_variable_code_tv, "TV", 248);
		}

		/// <summary>A label with a help text.</summary>
		internal void Add(enumTLO etlo, string slabel, string shelp)
		{
			// Stores a CLabelItem under the boxed enum key. Hashtable.Add throws ArgumentException
			// for a key that is already present. Its null-key exception cannot occur, since an
			// enum value is never null.
			_hLabels.Add(etlo, new CLabelItem(etlo, slabel, shelp));
		}

		/// <summary>A label without help text.</summary>
		internal void Add(enumTLO etlo, string slabel)
		{
			// Like the help overload, but with string.Empty as the help text. An int as third
			// argument picks the enum overload below instead of this one.
			_hLabels.Add(etlo, new CLabelItem(etlo, slabel, string.Empty));
		}

		/// <summary>An enum item: its label and value.</summary>
		internal void Add(enumTLO etlo, string slabel, int iEnumValue)
		{
			// Chosen by overload resolution whenever the third argument is an int. The value goes
			// to CLabelItem, whose Value property is what GetValue later returns.
			_hLabels.Add(etlo, new CLabelItem(etlo, slabel, iEnumValue));
		}

		/// <summary>The label in all languages; "#name#" for a TLO without entry.</summary>
		internal string GetLabel(enumTLO tlo)
		{
			// The Hashtable indexer returns null for an absent key, and as turns anything that is
			// not a CLabelItem into null, so both cases reach the fallback.
			CLabelItem item = _hLabels[tlo] as CLabelItem;
			// The concatenation calls the enum's ToString, which gives its member name; a key
			// named foo without an entry yields "#foo#". A numeric value with no member name comes
			// out as its digits.
			return (item != null) ? item.Label : "#" + tlo + "#";
		}

		/// <summary>The help text; "#name#" for a TLO without entry.</summary>
		internal string GetHelpLabel(enumTLO tlo)
		{
			// Same lookup as GetLabel.
			CLabelItem item = _hLabels[tlo] as CLabelItem;
			// The fallback is the same "#name#" text that GetLabel gives. A missing entry
			// therefore looks alike in both results, while an entry added without help gives the
			// empty help text stored for it.
			return (item != null) ? item.Help : "#" + tlo + "#";
		}

		/// <summary>The value of an enum item; Int32.MinValue for a TLO without entry (0 is a real value).</summary>
		internal int GetValue(enumTLO tlo)
		{
			// Same lookup as GetLabel.
			CLabelItem item = _hLabels[tlo] as CLabelItem;
			// For a key added with a plain label, the result is whatever CLabelItem holds as Value
			// for such items. Only a key that is absent from the table yields Int32.MinValue.
			return (item != null) ? item.Value : Int32.MinValue;
		}

		/// <summary>
		/// Explicit interface members. Callers that hold the table as ILabelTable reach the enumTLO
		/// methods above only through these three.
		/// </summary>
		string ILabelTable.GetLabel(Enum tlo)
		{
			// Unboxes the Enum argument to enumTLO before the lookup. A null argument throws
			// NullReferenceException at this cast.
			return GetLabel((enumTLO)tlo);
		}

		/// <summary>
		/// Same cast as the interface GetLabel, followed by the help lookup with its "#name#"
		/// fallback.
		/// </summary>
		string ILabelTable.GetHelpLabel(Enum tlo)
		{
			return GetHelpLabel((enumTLO)tlo);
		}

		/// <summary>
		/// Same cast, then GetValue. A key without an entry returns Int32.MinValue here as well, so
		/// callers through the interface must test for that value and not for 0.
		/// </summary>
		int ILabelTable.GetValue(Enum tlo)
		{
			return GetValue((enumTLO)tlo);
		}
	}
}
