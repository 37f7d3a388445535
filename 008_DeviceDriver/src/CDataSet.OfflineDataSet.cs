/*
 * Builds the gateway's default offline dataset inside one override, filling the CDataSetBase
 * registries in a fixed order. It adds enumerations and constants first, then the identification,
 * status, clock, serial, Ethernet, wireless, white-list, Modbus-map, topology and diagnostic
 * variables, then labels, methods and menu trees, and the command table last. Entries are keyed by
 * enumTLO values, and later steps read earlier ones back through GetVar, GetTlo and GetValue, so
 * an entry is added above any handling, validity, unit, menu or command that refers to it. Each
 * AddCmd binds a command number to its request variables, response variables and accepted response
 * codes.
 */
namespace DeviceDriver
{
// Kind

	//
	//  Order 0 = Index
	//  Order 1 = IOCardChannelSubDevice
	//
	using System;
	using System.Collections.Generic;

	public partial class CDataSet : CDataSetBase
	{

		/// <summary>
		/// Only registers entries and wires references between them. The remark further down warns
		/// that the dataset is not set up while this runs, so nothing here may write content
		/// through SetContent. Values are given as constructor defaults or as flags on the value
		/// objects instead.
		/// </summary>
		protected override void Handle_CreateDefaultOfflineDataSet()
		{
			// Holds the unit-code enumeration created just below. Nothing uses it until the PV,
			// SV, TV and QV unit variables near the end, and all four share this one CAttrVarEnums
			// instance. Replacing it here changes the item list of all four.
			CAttrVarEnums current_EnumType = null;
			// Scratch slot that is reused many times. Each assignment creates a fresh value
			// object, which is flagged (Constant, SetTemporary) before it is passed to
			// AddVariable. Elsewhere the same flags are set after registration by reading the
			// value back through GetVar; both orders appear in this method.
			CAttrVarValue current_AttrVarValue = null;
			// The three handling values are plain integer casts to Types.eHandling: 3, 1 and 2.
			// The rest of the method refers to them only by these local names, so changing a
			// number here changes the handling of every entry that uses that local.
			Types.eHandling RW1_Storage = (Types.eHandling)3;
			// R_Storage is the handling most often used for response-only values in the command
			// table, such as counters, capability figures and status bytes.
			Types.eHandling R_Storage = (Types.eHandling)1;
			// R1_Storage is used by only three entries: var_time_set_code,
			// var_set_time_transmission_compensation and var_global_advertising_timeout.
			Types.eHandling R1_Storage = (Types.eHandling)2;
			// Shared int with two unrelated roles. It holds an enumTLO round-tripped through int
			// before base.AddVariable or AddMenu, and it holds the command number before each
			// AddCmd, where it is narrowed to UInt16. No value carries over from one use to the
			// next.
			int var_temp;

			//*************************************************************************************************
			// 2.07 Language
			//*************************************************************************************************

			current_EnumType = CreateEnumItems(enumTLO.en_unit_code_Invalid_Value,enumTLO.en_unit_code_Special);

			// One slot per country enum value from 321 to 561 inclusive: 561 - 321 + 1 = 241
			// slots, indexes 0 to 240.
			CTLO[] country_codes = new CTLO[561 - 321 + 1];
			// country_index moves in step with country_code, so code 321 fills slot 0 and code 561
			// fills slot 240. If the loop bounds change, the array size above must change with
			// them, or the post-increment runs past the end of the array.
			int country_index = 0;
			// Treats the enumTLO values 321 to 561 as a contiguous block of country items. Each
			// integer is cast straight to enumTLO, with no check that such a member exists.
			for (int country_code = 321; country_code <= 561; country_code++)
			{
				// Each country item is registered as its own TLO, whose value is the item's enum
				// value from GetValue narrowed to UInt16. The CTLO objects returned are collected
				// to form the country-code enumeration.
				country_codes[country_index++] = AddVariable((enumTLO)country_code,
				                                             new CAttrVarValueEnum2((UInt16)(this.GetValue((enumTLO)country_code))));
			}
			// This single enumeration is attached to both var_country_code and
			// var_country_code_jp, so the two variables offer the same 241 items.
			CAttrVarEnums country_code_enums = new CAttrVarEnums(country_codes);

			// Default country code is the fixed 16-bit literal given here, with RW1_Storage
			// handling. Commands 512 and 513 carry it together with var_si_units_only.
			AddVariable(enumTLO.var_country_code,
			            RW1_Storage,
			            new CAttrVarValueEnum2((UInt16)(0x4445)),
			            country_code_enums);

			// Reference value for the comparison below. It is flagged local and Constant right
			// after registration, and it is used only as the right-hand operand of the
			// country-code handling.
			AddVariable(enumTLO.var_country_code_jp,
			            R_Storage,
			            new CAttrVarValueEnum2((UInt16)(0x4a50)),
			            country_code_enums);
			((CAttrVarValueMask)this.GetVar(enumTLO.var_country_code_jp)).SetLocal();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_country_code_jp)).Constant = true;

			// Three-byte unsigned value. Command 16 returns it, and the online identification menu
			// lists it.
			AddVariable(enumTLO.var_assembly_number,
			            RW1_Storage,
			            new CAttrVarValueUInt3());

			// Handling built from a comparison: var_country_code unequal to var_country_code_jp.
			// Wrapping it in its own TLO, var_country_code_jp_hdl, lets the comparison result act
			// as an operand of the next handling.
			CAttrVarHandling current_CAttrVarHandling_1 = new CAttrVarHandling(this.GetVar(enumTLO.var_country_code),enumValueComparison.enUnequal,this.GetVar(enumTLO.var_country_code_jp));
			// base.AddVariable with a handling and a null value registers a pure condition entry.
			// The CTLOvariable it returns is kept in current_Visibility_TLO so that it can be
			// combined below.
			CTLOvariable current_Visibility_TLO = base.AddVariable(enumTLO.var_country_code_jp_hdl,current_CAttrVarHandling_1,null);

			// ANDs the comparison TLO with var_country_code. The result stays in
			// current_CAttrVarHandling_2 until var_si_units_only in the diagnosis region, its only
			// user. current_CAttrVarHandling_1 is reassigned later for the join fields, so
			// reordering the code must not separate these uses.
			CAttrVarHandling current_CAttrVarHandling_2 = new CAttrVarHandling(current_Visibility_TLO,enumLogicComparison.enAnd,this.GetVar(enumTLO.var_country_code));

			// Information mapping code defaults to raw value 0x08. Its item list is the enum range
			// from en_info_mapping_code_device_status to
			// en_info_mapping_code_device_variable_status.
			AddVariable(enumTLO.var_info_mapping_code,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x08),
			            CreateEnumItems(enumTLO.en_info_mapping_code_device_status,enumTLO.en_info_mapping_code_device_variable_status));

			// The two items from en_index to en_iocard_channel_sub_device match the Order 0 and
			// Order 1 notes at the top of the file, so the default 0x00 selects the index order.
			AddVariable(enumTLO.var_generation_order,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x00),
			            CreateEnumItems(enumTLO.en_index,enumTLO.en_iocard_channel_sub_device));

			// Byte-order choice between big and little endian, defaulting to 0x00, the first item
			// of the range.
			AddVariable(enumTLO.var_swap_option,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x00),
			            CreateEnumItems(enumTLO.en_big_endian,enumTLO.en_little_endian));
			//end_Kind

			//UInt Constants
			current_AttrVarValue = new CAttrVarValueUInt1(0);
			current_AttrVarValue.Constant = true;
			// Small integer constants that later code refers to by enum. They serve as bounds (0,
			// 1, 8, 16, 32, 63, 247), as fixed zero request bytes in commands 84, 170, 814 and
			// 816, as the 0 and 16 operands of handlings and validities, and as the leading 254 of
			// the command 0 response.
			AddVariable(enumTLO.const_uint1_0,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(1);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_1,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(3);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_3,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(5);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_5,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(8);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_8,current_AttrVarValue);
			// Same outcome as the surrounding pattern, but here Constant is set after registration
			// by reading the value back through GetVar. The neighbours set it on the new object
			// before adding it.
			AddVariable(enumTLO.const_uint1_10,new CAttrVarValueUInt1(10));
			((CAttrVarValueMask)this.GetVar(enumTLO.const_uint1_10)).Constant = true;
			current_AttrVarValue = new CAttrVarValueUInt1(16);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_16,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(20);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_20,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(32);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_32,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(63);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_63,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(128);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_128,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(247);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_247,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueUInt1(254);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_uint1_254,current_AttrVarValue);

			// Lower and upper limits for var_topology_image_resolution, referenced by enum when
			// that variable is registered near the topology block. Its default of 1 lies between
			// 0.0001 and 100000.0.
			current_AttrVarValue = new CAttrVarValueReal4((Single)0.0001);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_topology_image_resolution_low,current_AttrVarValue);
			current_AttrVarValue = new CAttrVarValueReal4((Single)100000.0);
			current_AttrVarValue.Constant = true;
			AddVariable(enumTLO.const_topology_image_resolution_high,current_AttrVarValue);
			//end_UInt Constants

												//*************************************************************************************************
												// 2.07 Parameter
												//*************************************************************************************************

												//*************************************************************************************************
												// 2.07 write variables
												// Config locked
												//*************************************************************************************************

												//*************************************************************************************************
												// 2.07 read-only variables
												// Config not locked
												//*************************************************************************************************

												//hardware_lock
			AddVariable(enumTLO.var_expanded_devide_type,
			            new CAttrVarValueUInt2());
			// Identity fields returned by command 0. That command's response array lists them in
			// its own order after the constant 254, so the order of registration here does not fix
			// their place in the reply.
			AddVariable(enumTLO.var_minimum_number_of_preambles_requ,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_hart_protocol_major_revision,
			            new CAttrVarValueUInt1());
			// Unlike its neighbours, which use the overload without a handling argument, the
			// device revision level gets R_Storage and a signed one-byte value.
			AddVariable(enumTLO.var_device_revision_level,
			            R_Storage,
			            new CAttrVarValueInt1());
			AddVariable(enumTLO.var_software_revision_level,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_hardware_revision_level_and_physical_signaling_code,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_flags,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_device_id,
			            new CAttrVarValueUInt3());
			AddVariable(enumTLO.var_minimum_number_of_preambles_resp,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_maximum_number_of_device_variables,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_extended_field_device_status,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_manufacturer_identification_code,
			            new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_private_label_distributor,
			            new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_device_profile,
			            new CAttrVarValueUInt1());

			// Configuration change counter. It appears in the command 0 response and is both
			// request and response of command 38, which has a dedicated counter-mismatch response
			// code.
			AddVariable(enumTLO.var_configuration_change_counter,
			            RW1_Storage,
			            new CAttrVarValueUInt2());

			// Round-trips the enum through an int only to pass it to base.AddVariable. The cast
			// back yields the same member, so the detour has no effect on the result.
			var_temp = (int)enumTLO.var_long_tag;
			// Identification strings use the base overload with a null unit, a packed ASCII value
			// and two bound constants. Sizes 24, 6 and 12 pair with upper bounds 32, 8 and 16 for
			// long tag, short tag and descriptor, each keeping the ratio 3:4 between size and
			// bound (24:32, 6:8, 12:16).
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValuePackedAsciiString("",24),
			                 (enumTLO.const_uint1_0),
			                 (enumTLO.const_uint1_32));

			var_temp = (int)enumTLO.var_short_tag;
			// Short tag, descriptor and date code travel together: command 13 returns all three,
			// and command 18 uses them as request and response.
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValuePackedAsciiString("",6),
			                 (enumTLO.const_uint1_0),
			                 (enumTLO.const_uint1_8));

			var_temp = (int)enumTLO.var_descriptor;
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValuePackedAsciiString("",12),
			                 (enumTLO.const_uint1_0),
			                 (enumTLO.const_uint1_16));

			// The date default is built from three literals. The same triple seeds
			// var_date_clock_last_set, var_current_date and var_utc_date, while
			// var_device_recent_join_date uses a different third literal.
			AddVariable(enumTLO.var_date_code,
			            RW1_Storage,
			            new CAttrVarValueDate(0x01,0x01,0x07d9));
			// Capability figures returned by command 74. They appear in the operating-modes menu
			// and in both wireless overview menus.
			AddVariable(enumTLO.var_max_io_cards,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_max_channels_per_io_card,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_max_channels_per_channel,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_number_devices_detected,
			            R_Storage,
			            new CAttrVarValueUInt2());
			// Returned by command 74 along with the figures above, but not listed in any menu
			// built here.
			AddVariable(enumTLO.var_max_delayed_respons_queues,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_master_mode,
			            R_Storage,
			            new CAttrVarValueUInt1());

			// Retry count defaults to raw value 3, within items en_retry_count_2 to
			// en_retry_count_5. Command 74 returns it and command 88 uses it as request and
			// response.
			AddVariable(enumTLO.var_retry_count,
			            RW1_Storage,
			            new CAttrVarValueEnum1(3),
			            CreateEnumItems(enumTLO.en_retry_count_2,enumTLO.en_retry_count_5));

			// Text used as the default of both var_message and __DDC__TAG. With the present
			// literal, neither the replacement nor the length cut below changes it.
			string tmpDescriptor = "LBFB Gateway";
			if (tmpDescriptor != null)
			{
				// according to Mantis 9299: remove space for irregular "/ write" text string in property tab/info view
				tmpDescriptor = tmpDescriptor.Replace(" / ", " ");
				// Runs after the replacement, so it counts the shortened text. Example: "A / B"
				// becomes "A B" first, and a 40-character result then keeps only characters 0 to
				// 31. The limit matches the value size 32 and the const_uint1_32 bound used for
				// both strings.
				if(tmpDescriptor.Length>32)
				{
					tmpDescriptor = tmpDescriptor.Substring(0, 32);
				}
			}
			// Message string as plain ASCII of size 32 with bounds 0 to 32. Command 12 returns it
			// and command 17 uses it as request and response.
			var_temp = (int)(enumTLO.var_message);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValueAsciiString(tmpDescriptor,32),
			                 (enumTLO.const_uint1_0),
			                 (enumTLO.const_uint1_32));

			// Same text and limits as var_message. It is then flagged local with unsynchronised
			// storages, and the wireless communication setup menu lists it beside
			// __DDC__BUS_ADDRESS.
			var_temp = (int)(enumTLO.__DDC__TAG);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValueAsciiString(tmpDescriptor,32),
			                 (enumTLO.const_uint1_0),
			                 (enumTLO.const_uint1_32));

			// REMARK: DataSet is not setup yet!!! Do not call 'SetContent' here!
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC__TAG)).SetLocal();
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC__TAG)).UnsynchronizedStorages = true;

			//*************************************************************************************************
			// 3. read-only device status and operating mode
			//*************************************************************************************************

			//Status
			AddVariable(enumTLO.var_device_specific_status_0,
			            RW1_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateBitEnum1Items(enumTLO.en_device_specific_status_0_manager_fault,enumTLO.en_device_specific_status_0_rs_485_communication_fault));

			// Device-specific status bytes 0 to 5 are bit enumerations, each built from the range
			// between its first and last named bit. Byte 0 uses RW1_Storage, bytes 1 to 5 use
			// R_Storage, and all six are made dynamic below.
			AddVariable(enumTLO.var_device_specific_status_1,
			            R_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateBitEnum1Items(enumTLO.en_device_specific_status_1_block_transfer,enumTLO.en_device_specific_status_1_start_up_phase));

			// Byte 2's bits cover changes to the instrument and active device lists.
			AddVariable(enumTLO.var_device_specific_status_2,
			            R_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateBitEnum1Items(enumTLO.en_device_specific_status_2_instrument_list_changed,enumTLO.en_device_specific_status_2_active_device_list_changed));

			AddVariable(enumTLO.var_device_specific_status_3,
			            R_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateBitEnum1Items(enumTLO.en_device_specific_status_3_primary_variable_out_of_limits,enumTLO.en_device_specific_status_3_device_malfunction));

			AddVariable(enumTLO.var_device_specific_status_4,
			            R_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateBitEnum1Items(enumTLO.en_device_specific_status_4_maintenance_required,enumTLO.en_device_specific_status_4_critical_power_failure));

			AddVariable(enumTLO.var_device_specific_status_5,
			            R_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateBitEnum1Items(enumTLO.en_device_specific_status_5_device_update_procedure,enumTLO.en_device_specific_status_5_configuration_changed_bit_reset_procedure));

			// Plain one-byte status values. Together with the six bit-enumerated bytes they form
			// the twelve variables of the command 48 layout. var_standardized_status_3 is
			// registered and made dynamic, but it is not part of that list.
			AddVariable(enumTLO.var_extended_device_status,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_device_operating_mode,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_standardized_status_0,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_standardized_status_1,
			            R_Storage,
			            new CAttrVarValueUInt1());
			// Sits between standardized status 1 and 2 in the command 48 layout, so its position
			// here matches its slot there.
			AddVariable(enumTLO.var_analog_channel_saturated,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_standardized_status_2,
			            R_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_standardized_status_3,
			            R_Storage,
			            new CAttrVarValueUInt1());

			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_specific_status_0)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_specific_status_1)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_specific_status_2)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_specific_status_3)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_specific_status_4)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_specific_status_5)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_extended_device_status)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_operating_mode)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_standardized_status_0)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_standardized_status_1)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_analog_channel_saturated)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_standardized_status_2)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_standardized_status_3)).SetDynamic();
			//End Status

			//*****************************************************
			//sub device
			//*****************************************************

			AddVariable(enumTLO.var_sub_device_preamble_count,
			            RW1_Storage,
			            new CAttrVarValueUInt1(5));

			// Frame fields for command 77. The preamble count above defaults to 5 and the
			// delimiter to 130. Command 77 sends eight request fields, but its response drops the
			// preamble count and appends the response data buffer instead.
			AddVariable(enumTLO.var_sub_device_delimiter,
			            RW1_Storage,
			            new CAttrVarValueUInt1(130));

			// The sub-device address fields are sent as the middle of the command 77 request and
			// echoed in its response.
			AddVariable(enumTLO.var_sub_device_expanded_device_type_code,
			            RW1_Storage,
			            new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_sub_device_id,
			            RW1_Storage,
			            new CAttrVarValueUInt3());

			AddVariable(enumTLO.var_sub_device_command,
			            RW1_Storage,
			            new CAttrVarValueUInt1());

			AddVariable(enumTLO.var_sub_device_byte_count,
			            RW1_Storage,
			            new CAttrVarValueUInt1());
			// Empty octet strings, with no bytes and size 0, receive the variable-length payloads
			// of commands 77 and 84.
			AddVariable(enumTLO.var_sub_device_cmd_0_hart_4_response_data,
			            R_Storage,
			            new CAttrVarValueOctetString(new byte[0],0));

			AddVariable(enumTLO.var_response_cmd84,
			            R_Storage,
			            new CAttrVarValueOctetString(new byte[0],0));

			// I/O card and channel of a sub-device, shared by commands 77, 142, 143, 145 and 148.
			AddVariable(enumTLO.var_sub_device_iocard,
			            RW1_Storage,
			            new CAttrVarValueUInt1());
			AddVariable(enumTLO.var_sub_device_channel,
			            RW1_Storage,
			            new CAttrVarValueUInt1());

			// Identity fields shared by commands 142, 143, 145 and 148. Commands 142 and 143 list
			// them with the MAC address, 145 adds the Modbus base address and two status bytes,
			// and 148 replaces the MAC address with the extended unique id.
			AddVariable(enumTLO.var_sub_device_manufacturer,
			            RW1_Storage,
			            new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_sub_device_devicetype,
			            RW1_Storage,
			            new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_sub_device_deviceid,
			            RW1_Storage,
			            new CAttrVarValueUInt3());
			AddVariable(enumTLO.var_sub_device_commandrevision,
			            RW1_Storage,
			            new CAttrVarValueUInt1());
			// Unlike var_long_tag, which is packed ASCII of 24 bytes, the sub-device long tag is
			// plain ASCII of size 32 with the same 0 to 32 bounds.
			var_temp = (int)(enumTLO.var_sub_device_longtag);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValueAsciiString(
			                              "",
			                              32),
			                 (enumTLO.const_uint1_0),
			                 (enumTLO.const_uint1_32));
			AddVariable(enumTLO.var_sub_device_modbus_base_address,
			            RW1_Storage,
			            new CAttrVarValueUInt2());
			// Eight-byte buffer returned as the last field of command 148.
			AddVariable(enumTLO.var_sub_device_extendeduniqueid,
			            RW1_Storage,
			            new CAttrVarValueOctetString(new byte[8],8));
			//end_sub_device

			//*************************************************************************************************
			// 4. read-only clock configuration
			//*************************************************************************************************

			AddVariable(enumTLO.var_time_set_code,
			            R1_Storage,
			            new CAttrVarValueUInt1((byte)(GetValue(enumTLO.en_time_set_code_write_date_and_time))),
			            CreateEnumItems(enumTLO.en_time_set_code_read_receive_time,enumTLO.en_time_set_code_write_date_and_time));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_time_set_code)).Constant = true;

			// The time set code above is seeded from the write-date-and-time item and marked
			// Constant. It heads the command 89 request, followed by date, time and the
			// transmission compensation.
			AddVariable(enumTLO.var_date_clock_last_set,
			            R_Storage,
			            new CAttrVarValueDate(0x01,0x01,0x07d9));

			AddVariable(enumTLO.var_time_clock_last_set,
			            R_Storage,
			            new CAttrVarValueTimeValue4());

			// Also marked Constant. It is the fourth request field of command 89, and that
			// command's response omits it.
			AddVariable(enumTLO.var_set_time_transmission_compensation,
			            R1_Storage,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_set_time_transmission_compensation)).Constant = true;

			// Current date and time are made dynamic. Command 89 carries them in both directions,
			// and command 90 returns them together with the last-set date and time and the RTC
			// flags.
			AddVariable(enumTLO.var_current_date,
			            RW1_Storage,
			            new CAttrVarValueDate(0x01,0x01,0x07d9));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_current_date)).SetDynamic();

			AddVariable(enumTLO.var_current_time_of_day,
			            RW1_Storage,
			            new CAttrVarValueTimeValue4());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_current_time_of_day)).SetDynamic();

			// Bit enumeration whose item range runs from the non-volatile-clock bit to the
			// clock-uninitialized bit. It is the last field of the command 90 response.
			AddVariable(enumTLO.var_rtc_flags,
			            RW1_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateBitEnum1Items(enumTLO.en_rtc_flags_non_volatile_clock,enumTLO.en_rtc_flags_clock_uninitialized));

			// Four-byte message counters returned by command 94 and made dynamic below. They form
			// the wired communication overview menu.
			AddVariable(enumTLO.var_messages_received_through_host,
			            R_Storage,
			            new CAttrVarValueUInt4());
			AddVariable(enumTLO.var_messages_returned_to_host,
			            R_Storage,
			            new CAttrVarValueUInt4());
			AddVariable(enumTLO.var_number_of_requests_forwarded_to_io_system,
			            R_Storage,
			            new CAttrVarValueUInt4());
			AddVariable(enumTLO.var_number_of_responses_returned_from_io_system, R_Storage,
			            new CAttrVarValueUInt4());

			((CAttrVarValueMask)this.GetVar(enumTLO.var_messages_received_through_host)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_messages_returned_to_host)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_number_of_requests_forwarded_to_io_system)).SetDynamic();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_number_of_responses_returned_from_io_system)).SetDynamic();
			//end_clock

			//*****************************************************
			//operation mode
			//*****************************************************

			AddVariable(enumTLO.var_special_operation_mode_0, RW1_Storage,
			            new CAttrVarValueBitEnum1((byte)(GetValue(enumTLO.en_special_operation_mode_burst_configuration_caching))),
			            CreateEnumItems(enumTLO.en_special_operation_mode_cc_flag_reset,enumTLO.en_special_operation_mode_sub_device_list_changed));

			// Both operation-mode bytes are BitEnum1 values whose items come from CreateEnumItems
			// rather than CreateBitEnum1Items. Byte 0 is seeded with the
			// burst-configuration-caching item's value.
			AddVariable(enumTLO.var_special_operation_mode_1, RW1_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateEnumItems(enumTLO.en_special_operation_mode_1_0,enumTLO.en_special_operation_mode_1_7));

			//*************************************************************************************************
			// 6. Physical LAYER
			//*************************************************************************************************
			var_temp = 128;
			//CC128
			//devinfo access level 3 for write
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[2]{enumTLO.var_special_operation_mode_0,
				             enumTLO.var_special_operation_mode_1}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			// Command 129 carries both mode bytes in request and response. Its code list adds
			// _crc5TooFewData to those of command 128, which has no request variables.
			var_temp = 129;
			//CC129
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[2]{enumTLO.var_special_operation_mode_0,
				             enumTLO.var_special_operation_mode_1}),
			       GetVarArr(new enumTLO[2]{enumTLO.var_special_operation_mode_0,
				             enumTLO.var_special_operation_mode_1}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			//**********************************************************
			// 6.01
			//**********************************************************
			AddVariable(enumTLO.var_active_serial_protocol,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0),
			            CreateEnumItems(enumTLO.en_active_serial_protocol_hart,enumTLO.en_active_serial_protocol_modbus));
			// Backing byte for the three HART serial selectors below. Each selector is a
			// CAttrVarValueEnum1Mask over this variable, and commands 135 and 136 carry this byte
			// rather than the selectors.
			CTLOvariable active_setting = AddVariable(enumTLO.var_hart_active_setting,
			                                          RW1_Storage,
			                                          new CAttrVarValueUInt1(0));

			// Offsets 0x0, 0x1 and 0x2, each with mask 0x1, give the polling-address, baud-rate
			// and termination selectors one position each in var_hart_active_setting. The Modbus
			// byte further down uses the same three positions.
			current_AttrVarValue = new CAttrVarValueEnum1Mask(active_setting,0x0,0x1,false);
			AddVariable(enumTLO.var_hart_polling_address_setting,
			            RW1_Storage,
			            current_AttrVarValue,
			            CreateEnumItems(enumTLO.en_hart_polling_address_setting_dipswitch,enumTLO.en_hart_polling_address_setting_software));

			current_AttrVarValue = new CAttrVarValueEnum1Mask(active_setting,0x1,0x1,false);
			AddVariable(enumTLO.var_hart_baudrate_setting,
			            RW1_Storage,
			            current_AttrVarValue,
			            CreateEnumItems(enumTLO.en_hart_baudrate_setting_dipswitch,enumTLO.en_hart_baudrate_setting_software));

			// The termination selector's value object is created here and passed into the long
			// AddVariable call that follows. That call makes the selector valid only while
			// var_active_serial_protocol equals the HART item.
			current_AttrVarValue = new CAttrVarValueEnum1Mask(active_setting,0x2,0x1,false);

			// Plain handling built from RW1_Storage alone, with no condition attached.
			CAttrVarHandling CAttrVarHandling_2_16_9 = new CAttrVarHandling(RW1_Storage);
			// Long overload: handling, id, five positional zeros and false, a unit (null here),
			// the value, the item list, a validity and a final argument (null here). The same
			// shape recurs for the conditional serial and DIP settings below.
			AddVariable(CAttrVarHandling_2_16_9,
			            enumTLO.var_hart_rs485_termination_setting,
			            0,
			            0,
			            0,
			            false,
			            0,
			            null,
			            current_AttrVarValue,
			            CreateEnumItems(enumTLO.en_hart_rs485_termination_setting_dipswitch,enumTLO.en_hart_rs485_termination_setting_software),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_active_serial_protocol),enumValueComparison.enEqual,new long[]{this.GetValue(enumTLO.en_active_serial_protocol_hart)}),
			            null);

			// Handling for the software polling address, which applies while
			// var_hart_polling_address_setting is unequal to const_uint1_0. The validity passed
			// below repeats the same test, and var_hart_polling_address_dip uses the enEqual form,
			// so the two fields are complementary.
			CAttrVarHandling CAttrVarHandling_2_16_14 = new CAttrVarHandling(this.GetVar(enumTLO.var_hart_polling_address_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0));
			var_temp = (int)enumTLO.var_hart_polling_address;
			// The last two arguments name const_uint1_0 and const_uint1_63 as bounds, and the
			// default value is 1. The Modbus polling address uses const_uint1_1 and
			// const_uint1_247 instead.
			base.AddVariable(CAttrVarHandling_2_16_14,
			                 (enumTLO)var_temp,
			                 0,
			                 0,
			                 0,
			                 Convert.ToBoolean(0),
			                 0,
			                 null,
			                 new CAttrVarValueUInt1(1),
			                 null,
			                 new CAttrVarValidity(this.GetVar(enumTLO.var_hart_polling_address_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			                 enumTLO.const_uint1_0,
			                 enumTLO.const_uint1_63);

			// Software baud rate: raw default 0x04, items from 1200 to 115200. It is conditioned
			// on var_hart_baudrate_setting being nonzero, the mirror of var_hart_baudrate_dip.
			AddVariable(new CAttrVarHandling(this.GetVar(enumTLO.var_hart_baudrate_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            enumTLO.var_hart_baudrate,
			            0,
			            0,
			            0,
			            false,
			            0,
			            null,
			            new CAttrVarValueEnum1((byte)(0x04)),
			            CreateEnumItems(enumTLO.en_hart_baudrate_1200,enumTLO.en_hart_baudrate_115200),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_hart_baudrate_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            null);
			// Two helper entries are registered with a validity only. They compare the termination
			// selector with its dipswitch and software items, and serve as operands of the
			// termination validities below and of var_validity_hart_rs485_termination_dip.
			AddVariable(enumTLO.var_validity_hart_term_dipswitch,
			            new CAttrVarValidity(this.GetVar(enumTLO.var_hart_rs485_termination_setting),enumValueComparison.enEqual,new long[]{this.GetValue(enumTLO.en_hart_rs485_termination_setting_dipswitch)}));
			AddVariable(enumTLO.var_validity_hart_term_software,
			            new CAttrVarValidity(this.GetVar(enumTLO.var_hart_rs485_termination_setting),enumValueComparison.enEqual,new long[]{this.GetValue(enumTLO.en_hart_rs485_termination_setting_software)}));

			// Termination value. Its handling applies while the selector is nonzero, and its
			// validity ANDs the selector with the software helper validity.
			AddVariable(new CAttrVarHandling(this.GetVar(enumTLO.var_hart_rs485_termination_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            enumTLO.var_hart_rs485_termination,
			            0,
			            0,
			            0,
			            Convert.ToBoolean(0),
			            0,
			            null,
			            new CAttrVarValueEnum1(0x00),
			            CreateEnumItems(enumTLO.en_hart_rs485_termination_disconnected,enumTLO.en_hart_rs485_termination_connected),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_hart_rs485_termination_setting),enumLogicComparison.enAnd,this.GetVar(enumTLO.var_validity_hart_term_software)),
			            null);

			//**********************************************************
			// 6.01
			//**********************************************************

			var_temp = (int)(enumTLO.var_hart_dipswitch_setting);
			// From here active_setting refers to the HART DIP switch byte, an R_Storage UInt1. The
			// pairs used on it are 0x0/0x0f (sixteen items, dip_0 to dip_15), 0x4/0x3 and later
			// 0x06/0x1, which do not overlap when read as shift and mask.
			active_setting = AddVariable((enumTLO)var_temp,
			                             R_Storage,
			                             new CAttrVarValueUInt1(0));

			// Valid only when var_hart_polling_address_setting equals const_uint1_0, the opposite
			// of var_hart_polling_address, so at any one setting one of the two applies.
			AddVariable(new CAttrVarHandling(R_Storage),
			            enumTLO.var_hart_polling_address_dip,
			            0,
			            0,
			            0,
			            false,
			            0,
			            null,
			            new CAttrVarValueEnum1Mask(active_setting,0x0,0x0f,false),
			            CreateEnumItems(enumTLO.en_hart_polling_address_dip_0,enumTLO.en_hart_polling_address_dip_15),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_hart_polling_address_setting),enumValueComparison.enEqual,this.GetVar(enumTLO.const_uint1_0)),
			            null);

			// DIP baud rate, valid when var_hart_baudrate_setting equals const_uint1_0. Its items
			// run from en_hart_baudrate_dip_9600 to en_hart_baudrate_dip_57600.
			AddVariable(new CAttrVarHandling(R_Storage),
			            enumTLO.var_hart_baudrate_dip,
			            0,
			            0,
			            0,
			            Convert.ToBoolean(0),
			            0,
			            null,
			            new CAttrVarValueEnum1Mask(active_setting,0x4,0x3,false),
			            CreateEnumItems(enumTLO.en_hart_baudrate_dip_9600,enumTLO.en_hart_baudrate_dip_57600),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_hart_baudrate_setting),enumValueComparison.enEqual,this.GetVar(enumTLO.const_uint1_0)),
			            null);

			// Default UDP port 5094, the same number var_tcpudp_port gets as its default near the
			// end of the variables.
			AddVariable(enumTLO.var_hart_udp_port,
			            RW1_Storage,
			            new CAttrVarValueUInt2(5094));

			// Headline fields: each AddMenu with a CAttrMenuStyle takes its style text from the
			// enum description through CConsts.GetEnumDescription, and a matching label entry
			// follows. The HART serial and Ethernet headlines are reused in the Modbus protocol
			// menus.
			AddMenu(enumTLO.menu_field_control_headline_hart_serial,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_headline_hart_serial)));
			var_temp = (int)enumTLO.label_hart_serial;
			base.AddVariable((enumTLO)var_temp);

			AddMenu(enumTLO.menu_field_control_headline_hart_ethernet,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_headline_hart_ethernet)));
			var_temp = (int)enumTLO.label_hart_ethernet;
			base.AddVariable((enumTLO)var_temp);

			//ModbusSetting
			active_setting = AddVariable(enumTLO.var_modbus_active_setting,RW1_Storage,new CAttrVarValueUInt1(0x00));
			// The Modbus selectors use var_modbus_active_setting with the same offsets 0x0, 0x1
			// and 0x2 and mask 0x1 as the HART selectors use on their byte.
			AddVariable(enumTLO.var_modbus_polling_address_setting,
			            RW1_Storage,
			            new CAttrVarValueEnum1Mask(active_setting,0x0,0x1,false),
			            CreateEnumItems(enumTLO.en_modbus_polling_address_setting_dipswitch,enumTLO.en_modbus_polling_address_setting_software));
			AddVariable(enumTLO.var_modbus_baudrate_setting,
			            RW1_Storage,
			            new CAttrVarValueEnum1Mask(active_setting,0x1,0x1,false),
			            CreateEnumItems(enumTLO.en_modbus_baudrate_setting_dipswitch,enumTLO.en_modbus_baudrate_setting_software));
			current_AttrVarValue = new CAttrVarValueEnum1Mask(active_setting,0x2,0x1,false);

			// The Modbus termination selector is valid only while var_active_serial_protocol
			// equals the Modbus item, mirroring the HART selector's test against the HART item.
			CAttrVarHandling CAttrVarHandling_2_18_17 = new CAttrVarHandling(RW1_Storage);
			AddVariable(CAttrVarHandling_2_18_17,
			            enumTLO.var_modbus_rs485_termination_setting,
			            0,
			            0,
			            0,
			            false,
			            0,
			            null,
			            current_AttrVarValue,
			            CreateEnumItems(enumTLO.en_modbus_rs485_termination_setting_dipswitch,enumTLO.en_modbus_rs485_termination_setting_software),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_active_serial_protocol),enumValueComparison.enEqual,new long[]{this.GetValue(enumTLO.en_active_serial_protocol_modbus)}),
			            null);

			// Software Modbus polling address, applying while its selector is unequal to
			// const_uint1_0. It defaults to 1 within the bounds const_uint1_1 to const_uint1_247.
			CAttrVarHandling CAttrVarHandling_2_18_23 = new CAttrVarHandling(GetVar(enumTLO.var_modbus_polling_address_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0));
			var_temp = (int)enumTLO.var_modbus_polling_address;
			base.AddVariable(CAttrVarHandling_2_18_23,
			                 (enumTLO)var_temp,
			                 0,
			                 0,
			                 0,
			                 Convert.ToBoolean(0),
			                 0,
			                 null,
			                 new CAttrVarValueUInt1(1),
			                 null,
			                 new CAttrVarValidity(this.GetVar(enumTLO.var_modbus_polling_address_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			                 enumTLO.const_uint1_1,
			                 enumTLO.const_uint1_247);

			// Software Modbus baud rate with raw default 0x05, one above the HART default of 0x04,
			// over items from 1200 to 115200.
			AddVariable(new CAttrVarHandling(this.GetVar(enumTLO.var_modbus_baudrate_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            enumTLO.var_modbus_baudrate,
			            0,
			            0,
			            0,
			            Convert.ToBoolean(0),
			            0,
			            null,
			            new CAttrVarValueEnum1((byte)(0x05)),
			            CreateEnumItems(enumTLO.en_modbus_baudrate_1200,enumTLO.en_modbus_baudrate_115200),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_modbus_baudrate_setting),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            null);
			// Helper validities for the Modbus termination selector, built the same way as the
			// HART pair and used by the termination validities below.
			AddVariable(enumTLO.var_validity_modbus_term_dipswitch,
			            new CAttrVarValidity(this.GetVar(enumTLO.var_modbus_rs485_termination_setting),enumValueComparison.enEqual,new long[]{this.GetValue(enumTLO.en_modbus_rs485_termination_setting_dipswitch)}));
			AddVariable(enumTLO.var_validity_modbus_term_software,
			            new CAttrVarValidity(this.GetVar(enumTLO.var_modbus_rs485_termination_setting),enumValueComparison.enEqual,new long[]{this.GetValue(enumTLO.en_modbus_rs485_termination_setting_software)}));

			// Unlike var_hart_rs485_termination, whose handling depends on its selector, this uses
			// plain RW1_Storage handling. Its validity still requires the selector ANDed with the
			// software helper.
			AddVariable(new CAttrVarHandling(RW1_Storage),
			            enumTLO.var_modbus_rs485_termination,
			            0,
			            0,
			            0,
			            Convert.ToBoolean(0),
			            0,
			            null,
			            new CAttrVarValueEnum1(0x00),
			            CreateEnumItems(enumTLO.en_modbus_rs485_termination_disconnected,enumTLO.en_modbus_rs485_termination_connected),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_modbus_rs485_termination_setting),enumLogicComparison.enAnd,this.GetVar(enumTLO.var_validity_modbus_term_software)),
			            null);

			// Parity defaults to raw 0x01 within items from none to even. Parity and stop bits are
			// the last two fields of commands 137 and 138.
			AddVariable(enumTLO.var_modbus_parity,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x01),
			            CreateEnumItems(enumTLO.en_modbus_parity_none,enumTLO.en_modbus_parity_even));

			AddVariable(enumTLO.var_modbus_stopbits,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x00),
			            CreateEnumItems(enumTLO.en_modbus_stopbits_1,enumTLO.en_modbus_stopbits_2));

			// From here active_setting refers to the Modbus DIP byte. It is created as a BitEnum1
			// value, whereas the HART DIP byte is a UInt1.
			var_temp = (int)(enumTLO.var_modbus_dipswitch_setting);
			active_setting = AddVariable((enumTLO)var_temp,
			                             R_Storage,
			                             new CAttrVarValueBitEnum1(0));

			// Default Modbus UDP port 502. It sits in the command 137/138 layout between the DIP
			// byte and the parity.
			AddVariable(enumTLO.var_modbus_udp_port,
			            RW1_Storage,
			            new CAttrVarValueUInt2(502));

			// The Modbus DIP polling address reuses the HART DIP items through GetEnumItems rather
			// than creating new ones, so both fields show the same dip_0 to dip_15 entries.
			AddVariable(new CAttrVarHandling(R_Storage),
			            enumTLO.var_modbus_polling_address_dip,
			            0,
			            0,
			            0,
			            false,
			            0,
			            null,
			            new CAttrVarValueEnum1Mask(active_setting,0x0,0x0f,false),
			            new CAttrVarEnums(this.GetEnumItems(enumTLO.en_hart_polling_address_dip_0,enumTLO.en_hart_polling_address_dip_15)),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_modbus_polling_address_setting),enumValueComparison.enEqual,this.GetVar(enumTLO.const_uint1_0)),
			            null);

			// Each of these two ANDs a termination selector with its dipswitch helper.
			// var_rs485_termination_dip below is valid when either one holds, through enOr.
			AddVariable(enumTLO.var_validity_hart_rs485_termination_dip,
			            new CAttrVarValidity(this.GetVar(enumTLO.var_hart_rs485_termination_setting),enumLogicComparison.enAnd,this.GetVar(enumTLO.var_validity_hart_term_dipswitch)));
			AddVariable(enumTLO.var_validity_modbus_rs485_termination_dip,
			            new CAttrVarValidity(this.GetVar(enumTLO.var_modbus_rs485_termination_setting),enumLogicComparison.enAnd,this.GetVar(enumTLO.var_validity_modbus_term_dipswitch)));
			// A single DIP termination field serves both protocols. Its value reads offset 0x06,
			// mask 0x1 of var_hart_dipswitch_setting, and its items come from the HART termination
			// range.
			AddVariable(new CAttrVarHandling(R_Storage),
			            enumTLO.var_rs485_termination_dip,
			            0,
			            0,
			            0,
			            false,
			            0,
			            null,
			            new CAttrVarValueEnum1Mask(GetVar(enumTLO.var_hart_dipswitch_setting),0x06,0x1,false),
			            new CAttrVarEnums(this.GetEnumItems(enumTLO.en_hart_rs485_termination_disconnected,enumTLO.en_hart_rs485_termination_connected)),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_validity_hart_rs485_termination_dip),enumLogicComparison.enOr,this.GetVar(enumTLO.var_validity_modbus_rs485_termination_dip)),
			            null);

			// The Modbus DIP baud rate uses offset 0x4, mask 0x3 of the Modbus DIP byte and reuses
			// the HART DIP baud-rate items.
			AddVariable(new CAttrVarHandling(R_Storage),
			            enumTLO.var_modbus_baudrate_dip,
			            0,
			            0,
			            0,
			            Convert.ToBoolean(0),
			            0,
			            null,
			            new CAttrVarValueEnum1Mask(active_setting,0x4,0x3,false),
			            new CAttrVarEnums(this.GetEnumItems(enumTLO.en_hart_baudrate_dip_9600,enumTLO.en_hart_baudrate_dip_57600)),
			            new CAttrVarValidity(this.GetVar(enumTLO.var_modbus_baudrate_setting),enumValueComparison.enEqual,this.GetVar(enumTLO.const_uint1_0)),
			            null);

			// Headline for the register-order area, again styled from the enum description with a
			// label right after it.
			AddMenu(enumTLO.menu_field_control_headline_hart_register_order,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_headline_hart_register_order)));
			var_temp = (int)enumTLO.label_hart_register_order;
			base.AddVariable((enumTLO)var_temp);

			//ethernet
			CTLOvariable current_TLO_var_ether_mode = AddVariable(enumTLO.var_ether_mode_setting,
			                                                      RW1_Storage,
			                                                      new CAttrVarValueUInt1(0x00));

			// The IP address mode and DNS server mode are offsets 0x0 and 0x1 of
			// var_ether_mode_setting. Commands 139 and 140 transfer that byte together with the
			// four addresses.
			AddVariable(enumTLO.var_ether_ip_address_mode,
			            RW1_Storage,
			            new CAttrVarValueEnum1Mask(current_TLO_var_ether_mode,0x0,0x1,false),
			            CreateEnumItems(enumTLO.en_ether_ip_address_mode_automatic,enumTLO.en_ether_ip_address_mode_manual));
			AddVariable(enumTLO.var_ether_dns_server_mode,
			            RW1_Storage,
			            new CAttrVarValueEnum1Mask(current_TLO_var_ether_mode,0x1,0x1,false),
			            CreateEnumItems(enumTLO.en_ether_dns_server_mode_automatic,enumTLO.en_ether_dns_server_mode_manual));

			// The five address fields are all handled by the test var_ether_ip_address_mode
			// unequal to const_uint1_0, each with its own handling object. The netmask default is
			// a 24-bit mask, and the other defaults are the dotted literals given here.
			AddVariable(enumTLO.var_ether_netmask,
			            new CAttrVarHandling(this.GetVar(enumTLO.var_ether_ip_address_mode),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            new CAttrVarValueUInt4IPV4Address("255.255.255.0"));

			AddVariable(enumTLO.var_ether_gateway_address,
			            new CAttrVarHandling(this.GetVar(enumTLO.var_ether_ip_address_mode),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            new CAttrVarValueUInt4IPV4Address("0.0.0.0"));

			AddVariable(enumTLO.var_ether_ip_address,
			            new CAttrVarHandling(this.GetVar(enumTLO.var_ether_ip_address_mode),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            new CAttrVarValueUInt4IPV4Address("192.168.1.1"));

			AddVariable(enumTLO.var_ether_dns1,
			            new CAttrVarHandling(this.GetVar(enumTLO.var_ether_ip_address_mode),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            new CAttrVarValueUInt4IPV4Address("0.0.0.0"));

			AddVariable(enumTLO.var_ether_dns2,
			            new CAttrVarHandling(this.GetVar(enumTLO.var_ether_ip_address_mode),enumValueComparison.enUnequal,this.GetVar(enumTLO.const_uint1_0)),
			            new CAttrVarValueUInt4IPV4Address("0.0.0.0"));

			// Two write methods for the Ethernet settings. The online Ethernet menu lists only the
			// non-quiet one.
			AddMethod(enumTLO.method_write_ethernet_variables);
			AddMethod(enumTLO.method_write_ethernet_variables_quiet);

			// Eight-byte buffer, the last field of commands 142 and 143.
			AddVariable(enumTLO.var_sub_device_mac_address,
			            RW1_Storage,
			            new CAttrVarValueOctetString(new byte[8],8));

			// The fast-pipe request is six bytes. The response starts from one byte with size 6,
			// and the command 147 response from one byte with size 0. All three are explicitly
			// non-constant.
			AddVariable(enumTLO.var_fast_pipe_request,
			            RW1_Storage,
			            new CAttrVarValueOctetString(new byte[6],6));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_fast_pipe_request)).Constant = false;

			AddVariable(enumTLO.var_fast_pipe_response,
			            RW1_Storage,
			            new CAttrVarValueOctetString(new byte[1],6));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_fast_pipe_response)).Constant = false;

			// The AddRefreshRelation after this ties var_fast_pipe_response to the TLO id of
			// var_fast_pipe_response147, so it must follow both registrations. Command 146 fills
			// the former and command 147 the latter.
			AddVariable(enumTLO.var_fast_pipe_response147,
			            RW1_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_fast_pipe_response147)).Constant = false;

			((CAttrVarValueMask)this.GetVar(enumTLO.var_fast_pipe_response)).AddRefreshRelation(this.GetTlo(enumTLO.var_fast_pipe_response147).TloId);

			// Swap setting with items en_modbus_swap_0 to en_modbus_swap_2. Command 150 carries it
			// in both directions and command 151 returns it.
			AddVariable(enumTLO.var_modbus_swap,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x00),
			            CreateEnumItems(enumTLO.en_modbus_swap_0,enumTLO.en_modbus_swap_2));

			// Five-byte unique id, flagged non-persistent. Command 154 uses it as request and
			// response.
			AddVariable(enumTLO.var_force_device_identification_unique_id,
			            RW1_Storage,
			            new CAttrVarValueOctetString(new byte[5],5));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_force_device_identification_unique_id)).SetNonPersistent();

			// MAC address value flagged non-persistent and returned by command 155. It is the
			// extra field of the online Ethernet menu.
			AddVariable(enumTLO.var_mac_address,R_Storage,
			            new CAttrVarValueMacAddress());

			((CAttrVarValueMask)this.GetVar(enumTLO.var_mac_address)).SetNonPersistent();

			// AMS TCP port with a fixed default. Command 156 carries it in both directions and
			// command 157 returns it.
			AddVariable(enumTLO.var_ams_tcp_port,
			            RW1_Storage,
			            new CAttrVarValueUInt2(0x8235));

			// Addressing method defaults to raw 0x01 within items from manual to auto, handled by
			// commands 162 and 163.
			AddVariable(enumTLO.var_addressing_method,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x01),
			            CreateEnumItems(enumTLO.en_addressing_method_manual,enumTLO.en_addressing_method_auto));

			// Reroute mode defaults to inactive and is handled by commands 165 and 166.
			AddVariable(enumTLO.var_reroute_mode,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x00),
			            CreateEnumItems(enumTLO.en_reroute_mode_inactive,enumTLO.en_reroute_mode_active));

			// Stored and active bandwidth profiles both default to the normal item. The active one
			// wraps the items created for the stored one through GetEnumItems. Command 158 carries
			// the stored profile, and command 159 returns both.
			AddVariable(enumTLO.var_bandwidth_profile_stored,
			            RW1_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_bandwidth_profile_normal))),
			            CreateEnumItems(enumTLO.en_bandwidth_profile_low_power,enumTLO.en_bandwidth_profile_high_performance));

			AddVariable(enumTLO.var_bandwidth_profile_active,R_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_bandwidth_profile_normal))),
			            new CAttrVarEnums(GetEnumItems(enumTLO.en_bandwidth_profile_low_power,enumTLO.en_bandwidth_profile_high_performance)));

			// Working fields for Modbus map commands 167, 168 and 169. All thirteen are flagged
			// SetTemporary in the block below.
			AddVariable(enumTLO.var_modbus_map_unique_id,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[5],5));

			AddVariable(enumTLO.var_modbus_map_long_tag,RW1_Storage,new CAttrVarValueAsciiString("",32));

			// Register type defaults to the input-register item, which is also the last item of
			// its range.
			AddVariable(enumTLO.var_modbus_map_register_type,RW1_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_modbus_map_register_type_input_register))),
			            CreateEnumItems(enumTLO.en_modbus_map_register_type_holding_status,enumTLO.en_modbus_map_register_type_input_register));

			AddVariable(enumTLO.var_modbus_map_register_number,RW1_Storage,
			            new CAttrVarValueUInt2());

			// Information code defaults to the hart-status item, the first item of its range.
			AddVariable(enumTLO.var_modbus_map_information_code,
			            RW1_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_modbus_map_information_code_hart_status))),
			            CreateEnumItems(enumTLO.en_modbus_map_information_code_hart_status,enumTLO.en_modbus_map_information_code_discrete_variables));

			AddVariable(enumTLO.var_modbus_map_mapping_code,
			            RW1_Storage,
			            new CAttrVarValueUInt1());

			AddVariable(enumTLO.var_modbus_map_swap_option,RW1_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_modbus_map_swap_option_1))),
			            CreateEnumItems(enumTLO.en_modbus_map_swap_option_1,enumTLO.en_modbus_map_swap_option_4));

			// Unmapping action defaults to cancelling a single register. It is the fifth request
			// field of command 168, and that command's response omits it.
			AddVariable(enumTLO.var_modbus_map_unmapping_action,RW1_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_modbus_map_unmapping_action_cancel_single_register))),
			            CreateEnumItems(enumTLO.en_modbus_map_unmapping_action_cancel_single_register,enumTLO.en_modbus_map_unmapping_action_cancel_all_existing_registers_mapping));

			AddVariable(enumTLO.var_modbus_map_number_of_list_entries_to_read,RW1_Storage,
			            new CAttrVarValueUInt1());

			AddVariable(enumTLO.var_modbus_map_start_index,RW1_Storage,
			            new CAttrVarValueUInt2());

			// Count, entry size and entries are response-only tails of command 169, after the four
			// echoed request fields.
			AddVariable(enumTLO.var_modbus_map_list_entries_number,R_Storage,
			            new CAttrVarValueUInt2());

			AddVariable(enumTLO.var_modbus_map_list_entry_size,R_Storage,
			            new CAttrVarValueUInt1());

			// One-byte buffer with size 0 that receives the variable-length list entries of
			// command 169.
			AddVariable(enumTLO.var_modbus_map_entries,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));

			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_unique_id)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_long_tag)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_register_type)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_register_number)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_information_code)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_mapping_code)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_swap_option)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_unmapping_action)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_number_of_list_entries_to_read)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_start_index)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_list_entries_number)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_list_entry_size)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_modbus_map_entries)).SetTemporary();

			// Units code fixed at 0 and marked Constant.
			AddVariable(enumTLO.var_values_units_code,
			            RW1_Storage,
			            new CAttrVarValueUInt1(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_values_units_code)).Constant = true;

			// Long tag from the command 177 response: plain ASCII of size 32 with bounds 0 to 32.
			var_temp = (int)enumTLO.var_long_tag_response_cmd177;
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValueAsciiString(
			                              "",
			                              32),
			                 (enumTLO.const_uint1_0),
			                 (enumTLO.const_uint1_32));

			// Request buffer for command 176. It starts as one byte with size 37, uses the
			// overload without a handling and is non-persistent. const_device_id_null is also 37
			// bytes.
			AddVariable(enumTLO.var_request_cmd176,
			            new CAttrVarValueOctetString(new byte[1],37));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_request_cmd176)).SetNonPersistent();

			// 54-byte request for command 177, the same size as var_coordinate_value, which is the
			// response of the first command 176 registration.
			AddVariable(enumTLO.var_request_cmd177,
			            RW1_Storage,
			            new CAttrVarValueOctetString(new byte[54],54));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_request_cmd177)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_request_cmd177)).SetTemporary();

			// Range and x, y, z coordinates are the last four response fields of the first command
			// 177 registration. All are Constant; x and y are also temporary.
			AddVariable(enumTLO.var_range_value,RW1_Storage,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_range_value)).Constant = true;

			AddVariable(enumTLO.var_x_coordinate_value,RW1_Storage,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_x_coordinate_value)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_x_coordinate_value)).Constant = true;

			AddVariable(enumTLO.var_y_coordinate_value,RW1_Storage,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_y_coordinate_value)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_y_coordinate_value)).Constant = true;

			AddVariable(enumTLO.var_z_coordinate_value,RW1_Storage,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_z_coordinate_value)).Constant = true;

			// 54-byte buffer, non-persistent, returned by the first command 176 registration.
			AddVariable(enumTLO.var_coordinate_value,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[54],54));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_coordinate_value)).SetNonPersistent();

			// Statistics period and period index open the command 170 response, before the four
			// lifetime network figures.
			AddVariable(enumTLO.Var_statistics_period,R_Storage,new CAttrVarValueUInt1());
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_statistics_period)).Constant = true;
			AddVariable(enumTLO.Var_period_index,R_Storage,new CAttrVarValueUInt1());
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_period_index)).Constant = true;

			// Reliability and stability carry the percent unit label, and latency carries the
			// millisecond label. All four statistics are Constant and appear in the wireless
			// overview menus.
			AddVariable(enumTLO.Var_reliability,
			            R_Storage,
			            new CAttrVarUnit(GetLabel(enumTLO.en_unit_code_percent)),
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_reliability)).Constant = true;

			AddVariable(enumTLO.Var_stability,
			            R_Storage,
			            new CAttrVarUnit(GetLabel(enumTLO.en_unit_code_percent)),
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_stability)).Constant = true;

			AddVariable(enumTLO.Var_latency,R_Storage,
			            new CAttrVarUnit(GetLabel(enumTLO.label_unit_code_ms)),
			            new CAttrVarValueUInt4());
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_latency)).Constant = true;

			AddVariable(enumTLO.Var_lost_upstream_packets,R_Storage,
			            new CAttrVarValueUInt4());
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_lost_upstream_packets)).Constant = true;

			// Two headline fields with labels, used to split the wireless overview menu into
			// capabilities and lifetime statistics.
			AddMenu(enumTLO.menu_field_control_headline_overvirew_system_capabilities,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_headline_overvirew_system_capabilities)));
			var_temp = (int)enumTLO.label_overvirew_system_capabilities;
			base.AddVariable((enumTLO)var_temp);

			AddMenu(enumTLO.menu_field_control_headline_overvirew_lifetime_network_statistics,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_headline_overvirew_lifetime_network_statistics)));
			var_temp = (int)enumTLO.label_overvirew_lifetime_network_statistics;
			base.AddVariable((enumTLO)var_temp);

			// Seven-byte request and variable response for command 171, both non-persistent.
			AddVariable(enumTLO.Var_request_cmd171,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[7],7));
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_request_cmd171)).SetNonPersistent();

			AddVariable(enumTLO.Var_response_cmd171,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_response_cmd171)).SetNonPersistent();

			// Eight-byte request for command 174. Its response goes to var_path_value, registered
			// just below.
			AddVariable(enumTLO.var_request_cmd174,
			            new CAttrVarValueOctetString(new byte[8],8));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_request_cmd174)).SetNonPersistent();

			AddVariable(enumTLO.var_path_value,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_path_value)).SetNonPersistent();

			// Five-byte request and variable response for command 175.
			AddVariable(enumTLO.var_request175,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[5],5));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_request175)).SetNonPersistent();

			AddVariable(enumTLO.var_response175,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_response175)).SetNonPersistent();

			// Declared without a value. The next statement builds the status test used by the
			// white-list methods.
			CAttrMethodValidity current_CombinedValidity;

			//*************************************************************************************************
			// 6.04.03 Runtime Data
			//*************************************************************************************************

			current_CombinedValidity = new CAttrMethodValidity(
			                                                   this.GetVar(enumTLO.var_device_specific_status_1),//A
			                                                  enumValueComparison.enAndIsNull,
			                                                   this.GetVar(enumTLO.const_uint1_16));//B

			// The same test is built twice: once as a method validity, once as the variable
			// handling for the temporary join fields. It compares var_device_specific_status_1
			// with const_uint1_16 using enAndIsNull. This reassigns current_CAttrVarHandling_1,
			// while the earlier country-code handling stays with var_country_code_jp_hdl.
			current_CAttrVarHandling_1 = new CAttrVarHandling(
			                                                  this.GetVar(enumTLO.var_device_specific_status_1),//A
			                                                 enumValueComparison.enAndIsNull,
			                                                  this.GetVar(enumTLO.const_uint1_16));//B

			// Method gated by the status test. method_temporary_join_start is gated by the same
			// object.
			AddMethod(enumTLO.method_transfer_to_whitelist,
			          current_CombinedValidity);

			// Four-byte value flagged temporary and used as a refresh trigger for the white list.
			AddVariable(enumTLO.var_trigger_whitelist_refresh, RW1_Storage,
			            new CAttrVarValueUInt4());

			((CAttrVarValueMask)this.GetVar(enumTLO.var_trigger_whitelist_refresh)).SetTemporary();

			// Four temporary join keys with password-style UInt4 values, bounds const_uint1_1 to
			// const_uint1_8, and the status-test handling. Together with the activation period
			// they are both request and response of command 187.
			base.AddVariable(enumTLO.var_temporary_join_key_1,current_CAttrVarHandling_1,
			                 null,new CAttrVarValueUInt4PasswordJoinKey(),
			                 enumTLO.const_uint1_1,enumTLO.const_uint1_8);
			base.AddVariable(enumTLO.var_temporary_join_key_2,current_CAttrVarHandling_1,
			                 null,new CAttrVarValueUInt4PasswordJoinKey(),
			                 enumTLO.const_uint1_1,enumTLO.const_uint1_8);
			base.AddVariable(enumTLO.var_temporary_join_key_3,current_CAttrVarHandling_1,
			                 null,new CAttrVarValueUInt4PasswordJoinKey(),
			                 enumTLO.const_uint1_1,enumTLO.const_uint1_8);
			base.AddVariable(enumTLO.var_temporary_join_key_4,current_CAttrVarHandling_1,
			                 null,new CAttrVarValueUInt4PasswordJoinKey(),
			                 enumTLO.const_uint1_1,enumTLO.const_uint1_8);
			((CAttrVarValueMask)this.GetVar(enumTLO.var_temporary_join_key_1)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_temporary_join_key_2)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_temporary_join_key_3)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_temporary_join_key_4)).SetTemporary();

			// The activation period uses a four-byte enum built by CreateEnumItems4, defaulting to
			// the 10-minute item within the 1-minute to 10-hour range.
			AddVariable(enumTLO.var_temporary_join_activation_period,
			            current_CAttrVarHandling_1,
			            new CAttrVarValueEnum4((UInt32)GetValue(enumTLO.en_temporary_join_activation_period_10m)),
			            CreateEnumItems4(enumTLO.en_temporary_join_activation_period_1m,enumTLO.en_temporary_join_activation_period_10h));

			((CAttrVarValueMask)this.GetVar(enumTLO.var_temporary_join_activation_period)).SetTemporary();

			AddMethod(enumTLO.method_temporary_join_start,
			          current_CombinedValidity);
			// Added without a validity, unlike the start method, so it is not subject to the
			// status test.
			AddMethod(enumTLO.method_temporary_join_stop);

			var_temp = 187;
			// Request array for command 187: the four temporary keys, then the activation period.
			CTLOvariable[] command187_request_vars = GetVarArr(new enumTLO[5]
			                                                   {
				                                                   enumTLO.var_temporary_join_key_1,
				                                                   enumTLO.var_temporary_join_key_2,
				                                                   enumTLO.var_temporary_join_key_3,
				                                                   enumTLO.var_temporary_join_key_4,
				                                                   enumTLO.var_temporary_join_activation_period
			                                                   });

			// Built as a separate array with the same five variables, so request and response do
			// not share one array instance.
			CTLOvariable[] c187_response_vars = GetVarArr(new enumTLO[5]
			                                              {
				                                              enumTLO.var_temporary_join_key_1,
				                                              enumTLO.var_temporary_join_key_2,
				                                              enumTLO.var_temporary_join_key_3,
				                                              enumTLO.var_temporary_join_key_4,
				                                              enumTLO.var_temporary_join_activation_period
			                                              });

			// Fourteen accepted codes, from success through data-range busy states to the
			// key-change code 65.
			AddCmd((UInt16)var_temp,
			       command187_request_vars,
			       c187_response_vars,
			       new CResponseCode[14]{
				       _crc0Succ,
				       _crc5TooFewData,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc8SetNear,
				       _crc9CommonJoinKeyNotAllowed,
				       _crc14TemporaryJoinModeTerminated,
				       _crc16AccRestr,
				       _crc32DrBusy,
				       _crc33DrInit,
				       _crc34DrRun,
				       _crc35DrDead,
				       _crc36DrConflict,
				       _crc65KeyChange
			       });

			// 6.04.05 Key change progress information

			AddVariable(enumTLO.var_key_change_progress_total,
			            R_Storage,new CAttrVarValueUInt1(0));

			// Key-change progress counters. Command 192 returns them after its response code.
			AddVariable(enumTLO.var_key_change_progress_processed,
			            R_Storage,
			            new CAttrVarValueUInt1(0));

			AddVariable(enumTLO.var_key_change_progress_changed,
			            R_Storage,
			            new CAttrVarValueUInt1(0));

			AddVariable(enumTLO.var_key_change_progress_failed,
			            R_Storage,
			            new CAttrVarValueUInt1(0));

			// Stores a response code value and is made dynamic. The percentage and statistic
			// validities below compare it with 8 and 0.
			AddVariable(enumTLO.var_key_change_progress_response_code,
			            R_Storage,new CAttrVarValueResponseCode(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_key_change_progress_response_code)).SetDynamic();

			//6.04.06 Key change progress percentage

			CAttrVarHandling current_CAttrVarHandling_6_4_06 = new CAttrVarHandling(R_Storage);
			// The derived percentage is built from var_key_change_progress_total and
			// var_key_change_progress_processed, with the percent unit. It is valid while the
			// response code equals 8, one of the codes command 192 registers as success.
			AddVariable(current_CAttrVarHandling_6_4_06,
			            enumTLO.var_key_change_progress_percentage,
			            0,
			            0,
			            0,
			            Convert.ToBoolean(0),
			            0,
			            new CAttrVarUnit(GetLabel(enumTLO.en_unit_code_percent)),
			            new CAttrVarValueJoinPercentage(this.GetVar(enumTLO.var_key_change_progress_total),this.GetVar(enumTLO.var_key_change_progress_processed)),
			            null,
			            new CAttrVarValidity(this.GetVar(enumTLO.var_key_change_progress_response_code),enumValueComparison.enEqual,new long[]{8}),
			            null);
			((CAttrVarValueMask)this.GetVar(enumTLO.var_key_change_progress_percentage)).SetTemporary();

			//6.04.07 Key change progress statistic 

			CAttrVarHandling current_CAttrVarHandling_6_4_07 = new CAttrVarHandling(R_Storage);
			// The derived statistic is built from the changed, failed and total counters. It is
			// valid while the response code equals 0, the plain success case.
			AddVariable(current_CAttrVarHandling_6_4_07,
			            enumTLO.var_key_change_progress_statistic,
			            0,
			            0,
			            0,
			            Convert.ToBoolean(0),
			            0,
			            null,
			            new CAttrVarValueJoinStatistic(this.GetVar(enumTLO.var_key_change_progress_changed),this.GetVar(enumTLO.var_key_change_progress_failed),this.GetVar(enumTLO.var_key_change_progress_total)),
			            null,
			            new CAttrVarValidity(this.GetVar(enumTLO.var_key_change_progress_response_code),enumValueComparison.enEqual,new long[]{0}),
			            null);
			((CAttrVarValueMask)this.GetVar(enumTLO.var_key_change_progress_statistic)).SetTemporary();

			//6.04.08 Join key change results

			AddVariable(enumTLO.label_join_key_change_result_1);
			// Result label entries registered without values, for display only.
			AddVariable(enumTLO.label_join_key_change_result_2);
			AddVariable(enumTLO.label_join_key_change_result_3);
			AddVariable(enumTLO.label_join_key_change_result_4);

			var_temp = 192;
			// Command 192 takes no request variables. Its response is the code followed by total,
			// processed, changed and failed. Codes 8 and 9 are created inline as additional
			// success codes with empty text.
			base.AddCmd((UInt16)var_temp,
			            null,
			            GetVarArr(new enumTLO[5]{
				                 enumTLO.var_key_change_progress_response_code,
				                 enumTLO.var_key_change_progress_total,
				                 enumTLO.var_key_change_progress_processed,
				                 enumTLO.var_key_change_progress_changed,
				                 enumTLO.var_key_change_progress_failed}),
			            new CResponseCode []{
				            _crc0Succ,
				            new CResponseCode(8,CResponseCode.enResponseAction.Success,""),
				            new CResponseCode(9,CResponseCode.enResponseAction.Success,"")
			            });

			#region Device diagnosis

			// Module index, Constant. Commands 226 and 231 both use it as request and echo it
			// first in their responses.
			AddVariable(enumTLO.var_module_index,
			            R_Storage,
			            new CAttrVarValueUInt1());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_module_index)).Constant = true;

			// Sixteen-character software version, the second field of the command 226 response.
			AddVariable(enumTLO.var_software_version,
			            R_Storage,
			            new CAttrVarValueAsciiString(string.Empty,16));

			// Timestamp registered before var_diagnostic_status, which looks it up by name through
			// GetTlo(...ToString()). Renaming or moving it below would break that lookup.
			AddVariable(enumTLO.var_timestamp_of_status,
			            R_Storage,
			            new CAttrVarValueTimeValue4());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_timestamp_of_status)).SetTemporary();
			// Diagnostic status entries registered without values, one per status kind.
			AddVariable(enumTLO.var_diagnostic_status_StartUp);
			AddVariable(enumTLO.var_diagnostic_status_Good);
			AddVariable(enumTLO.var_diagnostic_status_OutOfSpecification);
			AddVariable(enumTLO.var_diagnostic_status_Maintenance);
			AddVariable(enumTLO.var_diagnostic_status_Service);
			AddVariable(enumTLO.var_diagnostic_status_Failure);

			// Enum value starting at 0 and linked to the timestamp TLO, over items from ok to
			// failure. It is made dynamic and returned by command 231.
			AddVariable(enumTLO.var_diagnostic_status,
			            R_Storage,
			            new CAttrVarValueEnum1(0,GetTlo(enumTLO.var_timestamp_of_status.ToString())),
			            CreateEnumItems(enumTLO.en_diagnostic_status_ok,enumTLO.en_diagnostic_status_failure));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_diagnostic_status)).SetDynamic();

			// Highest-priority diagnosis number, the last field of the command 231 response, made
			// dynamic.
			AddVariable(enumTLO.var_present_highest_priority_diagnosis_number,
			            RW1_Storage,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_present_highest_priority_diagnosis_number)).SetDynamic();

			// Handled by current_CAttrVarHandling_2, the AND of the country-code comparison with
			// var_country_code. Commands 512 and 513 pair it with the country code.
			AddVariable(enumTLO.var_si_units_only,
			            current_CAttrVarHandling_2,
			            new CAttrVarValueEnum1(0),
			            new CAttrVarEnums(GetEnumItems(enumTLO.en_si_units_only_no_restrictions,enumTLO.en_si_units_only_unit_codes_limited_to_the_si_units_only)));

			#endregion


			#region Join Key

			// Join keys 1 to 4: password-style UInt4 values with bounds 1 to 8, flagged temporary.
			// Command 164 carries all four in both directions, and both the operational-mode and
			// security menus list them.
			var_temp = (int)(enumTLO.var_join_key_1);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,null,
			                 new CAttrVarValueUInt4PasswordJoinKey(), enumTLO.const_uint1_1, enumTLO.const_uint1_8);

			var_temp = (int)(enumTLO.var_join_key_2);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,null,
			                 new CAttrVarValueUInt4PasswordJoinKey(), enumTLO.const_uint1_1, enumTLO.const_uint1_8);
			var_temp = (int)(enumTLO.var_join_key_3);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,null,
			                 new CAttrVarValueUInt4PasswordJoinKey(), enumTLO.const_uint1_1, enumTLO.const_uint1_8);
			var_temp = (int)(enumTLO.var_join_key_4);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,null,
			                 new CAttrVarValueUInt4PasswordJoinKey(), enumTLO.const_uint1_1, enumTLO.const_uint1_8);
			((CAttrVarValueMask)this.GetVar(enumTLO.var_join_key_1)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_join_key_2)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_join_key_3)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_join_key_4)).SetTemporary();

			// Join method listed after the four keys in the operational-mode and security menus.
			AddMethod(enumTLO.method_join_network);

			AddMethod(enumTLO.method_activate_global_advertising);

			// Network tag, plain ASCII of size 32 with bounds 0 to 32, handled by commands 775 and
			// 776.
			var_temp = (int)enumTLO.var_network_tag;
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValueAsciiString("",32),
			                 (enumTLO.const_uint1_0),
			                 (enumTLO.const_uint1_32));

			// Two-byte network id, handled by commands 773 and 774, which share a code list
			// including a pending-change code and an invalid-id code.
			AddVariable(enumTLO.var_network_id,RW1_Storage,
			            new CAttrVarValueUInt2());

			// One of the three R1_Storage entries. It has the minute unit, a default of 5, is
			// flagged temporary and is used by command 152.
			AddVariable(enumTLO.var_global_advertising_timeout,R1_Storage,
			            new CAttrVarUnit(GetLabel(enumTLO.en_unit_code_min)),
			            new CAttrVarValueUInt1(5));

			((CAttrVarValueMask)this.GetVar(enumTLO.var_global_advertising_timeout)).SetTemporary();

			// UTC date and time are read-only defaults. Commands 793 and 794 carry them as a pair.
			AddVariable(enumTLO.var_utc_date,R_Storage,
			            new CAttrVarValueDate(0x01,0x01,0x07d9));

			AddVariable(enumTLO.var_utc_time,R_Storage,
			            new CAttrVarValueTimeValue4());

			// Radio power with items from 0 dB to 10 dB, handled by commands 797 and 798.
			AddVariable(enumTLO.var_radio_power,RW1_Storage,new CAttrVarValueEnum1(0),
			            CreateEnumItems(enumTLO.en_radio_power_0db,enumTLO.en_radio_power_10db));

			// Response buffer of the first command 814 registration, whose request is four
			// const_uint1_0 bytes. It is flagged non-persistent.
			AddVariable(enumTLO.var_cmd_814_reponse_data,R_Storage,
			            new CAttrVarValueOctetString(new byte[0],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_cmd_814_reponse_data)).SetNonPersistent();

			// Five-byte address used by the first command 816 registration, after a const_uint1_0
			// prefix. It is temporary and explicitly non-constant.
			AddVariable(enumTLO.var_sub_device_delete_longaddress,
			            new CAttrVarValueOctetString(new byte[5],5));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_delete_longaddress)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_delete_longaddress)).Constant = false;

			// Blacklist fields: command 817 returns the bit count, current and pending values, and
			// command 818 carries the bit count and pending value.
			// var_channel_blacklist_pending_local is local and appears in no command.
			AddVariable(enumTLO.var_channel_blacklist_num_bits,R_Storage,
			            new CAttrVarValueUInt1(0));
			AddVariable(enumTLO.var_channel_blacklist_current,RW1_Storage,
			            new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_channel_blacklist_pending,RW1_Storage,
			            new CAttrVarValueUInt2());
			AddVariable(enumTLO.var_channel_blacklist_pending_local,RW1_Storage,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_channel_blacklist_pending_local)).SetLocal();
			// Method that writes the channel blacklist. It is listed in no menu built here.
			AddMethod(enumTLO.method_write_channel_blacklist);

			// Labels for the channel selection status and for channels 0 to 15, all registered
			// without values.
			AddVariable(enumTLO.label_channel_selection_status_okay);
			AddVariable(enumTLO.label_channel_selection_status_too_few);
			AddVariable(enumTLO.label_channel_selection_status_even);
			AddVariable(enumTLO.label_channel_selection_channel_0);
			AddVariable(enumTLO.label_channel_selection_channel_1);
			AddVariable(enumTLO.label_channel_selection_channel_2);
			AddVariable(enumTLO.label_channel_selection_channel_3);
			AddVariable(enumTLO.label_channel_selection_channel_4);
			AddVariable(enumTLO.label_channel_selection_channel_5);
			AddVariable(enumTLO.label_channel_selection_channel_6);
			AddVariable(enumTLO.label_channel_selection_channel_7);
			AddVariable(enumTLO.label_channel_selection_channel_8);
			AddVariable(enumTLO.label_channel_selection_channel_9);
			AddVariable(enumTLO.label_channel_selection_channel_10);
			AddVariable(enumTLO.label_channel_selection_channel_11);
			AddVariable(enumTLO.label_channel_selection_channel_12);
			AddVariable(enumTLO.label_channel_selection_channel_13);
			AddVariable(enumTLO.label_channel_selection_channel_14);
			AddVariable(enumTLO.label_channel_selection_channel_15);

			#endregion

			#region White List

			// This call uses a different argument order: value, handling, null, validity, items.
			// The handling is the reused status test, and the validity repeats it as a fresh
			// object. Commands 821 and 822 carry the value, and it is made dynamic.
			AddVariable(enumTLO.var_network_access_mode,
			            new CAttrVarValueEnum1NetworkAccessMode(0),
			            current_CAttrVarHandling_1, null,
			            new CAttrVarValidity(GetVar(enumTLO.var_device_specific_status_1),
			                                 enumValueComparison.enAndIsNull,GetVar(enumTLO.const_uint1_16)),
			            CreateEnumItems(enumTLO.en_network_access_mode_open,enumTLO.en_network_access_mode_whitelist));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_network_access_mode)).SetDynamic();
			// The temporary variant uses R_Storage handling and the enAndIsNotNull form of the
			// same comparison, so its validity is the opposite of the one above. Its item range
			// starts and ends at the same temporary item.
			AddVariable(enumTLO.var_network_access_mode_temporary,
			            new CAttrVarValueEnum1(0),
			            new CAttrVarHandling(R_Storage),null,
			            new CAttrVarValidity(GetVar(enumTLO.var_device_specific_status_1),
			                                 enumValueComparison.enAndIsNotNull,GetVar(enumTLO.const_uint1_16)),
			            CreateEnumItems(enumTLO.en_network_access_mode_temporary,enumTLO.en_network_access_mode_temporary));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_network_access_mode_temporary)).SetTemporary();

			#endregion

			#region Command 185

			// Five-byte long address: the request of command 840, the first field of its response,
			// and the first response field of the first command 177 registration.
			AddVariable(enumTLO.var_device_longaddress,
			            new CAttrVarValueOctetString(new byte[5],5));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_longaddress)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_longaddress)).Constant = false;
			// Request and response of command 835, both non-persistent.
			AddVariable(enumTLO.var_read_burst_message_list_request,
			            new CAttrVarValueOctetString(new byte[5],5));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_read_burst_message_list_request)).SetNonPersistent();
			AddVariable(enumTLO.var_read_burst_message_list_response,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_read_burst_message_list_response)).SetNonPersistent();

			// Strings of size 0 hold list texts. They are flagged temporary and have no command of
			// their own here.
			AddVariable(enumTLO.var_device_burst_list,
			            new CAttrVarValueAsciiString(string.Empty, 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_burst_list)).SetTemporary();

			//new KPI list Variable

			AddVariable(enumTLO.var_device_kpi_list,
			            new CAttrVarValueAsciiString(string.Empty, 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_kpi_list)).SetTemporary();
			
			AddVariable(enumTLO.var_device_kpi_list_print,
			            new CAttrVarValueAsciiString(string.Empty, 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_kpi_list_print)).SetTemporary();

			AddVariable(enumTLO.var_device_Topology,
			            new CAttrVarValueAsciiString(string.Empty, 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_Topology)).SetTemporary();

			// Topology figures returned by command 840 after the long address. Each is temporary
			// and explicitly non-constant.
			AddVariable(enumTLO.var_device_number_of_graphs,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_graphs)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_graphs)).Constant = false;

			AddVariable(enumTLO.var_device_number_of_frames,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_frames)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_frames)).Constant = false;

			AddVariable(enumTLO.var_device_number_of_links,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_links)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_links)).Constant = false;

			AddVariable(enumTLO.var_device_number_of_neighbours,
			            new CAttrVarValueUInt1());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_neighbours)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_neighbours)).Constant = false;

			AddVariable(enumTLO.var_device_communication_latency,
			            new CAttrVarValueTimeValue4());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_communication_latency)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_communication_latency)).Constant = false;

			AddVariable(enumTLO.var_device_number_of_joins,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_joins)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_joins)).Constant = false;

			// Recent join date, seeded with a different third literal from the other date defaults
			// in this method.
			AddVariable(enumTLO.var_device_recent_join_date,
			            new CAttrVarValueDate(0x01,0x01,0x07d0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_recent_join_date)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_recent_join_date)).Constant = false;

			AddVariable(enumTLO.var_device_recent_join_time,
			            new CAttrVarValueTimeValue4());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_recent_join_time)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_recent_join_time)).Constant = false;
			#endregion

			#region Command 836 and 890
			// Five-byte request and response of command 836, both non-persistent.
			AddVariable(enumTLO.var_write_flush_device_request,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[5],5));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_write_flush_device_request)).SetNonPersistent();

			AddVariable(enumTLO.var_write_flush_device_response,R_Storage,
			            new CAttrVarValueOctetString(new byte[5],5));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_write_flush_device_response)).SetNonPersistent();

			// Request and variable response of command 843.
			AddVariable(enumTLO.Var_request843,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[5],5));

			AddVariable(enumTLO.Var_response843,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			// Six-byte request for command 842, added without a handling argument. After the
			// response is added, a refresh relation from this request to the response's TLO id is
			// registered, which requires both entries to exist.
			AddVariable(enumTLO.Var_request842,
			            new CAttrVarValueOctetString(new byte[6],6));
			((CAttrVarValueMask)GetVar(enumTLO.Var_request842)).Constant = false;

			AddVariable(enumTLO.Var_response842,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[6],6));
			((CAttrVarValueMask)this.GetVar(enumTLO.Var_request842)).AddRefreshRelation(this.GetTlo(enumTLO.Var_response842).TloId);
			#endregion

			// Engineering mode, local with unsynchronised storages. Several offline menus below
			// are gated on it equalling the en_engineering_mode_enabled item.
			AddVariable(enumTLO.var_engineering_mode,RW1_Storage,
			            new CAttrVarValueEnum1(0),
			            CreateEnumItems(enumTLO.en_engineering_mode_disabled,enumTLO.en_engineering_mode_enabled));
			((CAttrVarValueMask)GetVar(enumTLO.var_engineering_mode)).SetLocal();
			((CAttrVarValueMask)GetVar(enumTLO.var_engineering_mode)).UnsynchronizedStorages = true;

			// Four 32-character strings holding address data for DTM and device addressing.
			AddVariable(enumTLO.var_fw_addressdata,
			            new CAttrVarValueAsciiString(string.Empty,32));
			AddVariable(enumTLO.var_fw_addressdataupdate,
			            new CAttrVarValueAsciiString(string.Empty,32));
			AddVariable(enumTLO.var_fw_deviceaddressdata,
			            new CAttrVarValueAsciiString(string.Empty,32));
			AddVariable(enumTLO.var_fw_deviceaddressdataupdate,
			            new CAttrVarValueAsciiString(string.Empty,32));

			#region Headline_form

			// Function label entries without values.
			AddVariable(enumTLO.label_function_reset);
			AddVariable(enumTLO.label_function_self_test);
			AddVariable(enumTLO.label_function_set_dtm_addresses);
			AddVariable(enumTLO.label_function_set_device_addresses);
			AddVariable(enumTLO.label_function_shadow_list);
			AddVariable(enumTLO.label_function_enp);
			AddVariable(enumTLO.label_function_about);
			AddVariable(enumTLO.label_function_auto_refresh);

			#endregion


			AddVariable(enumTLO.label_warnings_same_value);

			#region Modbus_error

			AddVariable(enumTLO.label_error_double_entries);
			AddVariable(enumTLO.label_error_register_range);
			AddVariable(enumTLO.label_error_incomplete_mapping);
			#endregion

			// CSV header label, registered without a value.
			AddVariable(enumTLO.label_csv_header);

			#region KPI/Topologie
			// Headline and message labels for KPI, topology and update errors, registered without
			// values.
			AddVariable(enumTLO.label_kpi_headline_time_of_joins);
			AddVariable(enumTLO.label_kpi_headline_neighbors);
			AddVariable(enumTLO.label_kpi_headline_rssi);
			AddVariable(enumTLO.label_fw_connect_to_device_failed);
			AddVariable(enumTLO.label_fw_invalid_transaction);
			AddVariable(enumTLO.label_fw_invalid_manufacturer);
			AddVariable(enumTLO.label_fw_invalid_device_type_id);
			AddVariable(enumTLO.label_fw_invalid_device_revision_id);
			AddVariable(enumTLO.label_fw_invalid_command_response_pre);
			AddVariable(enumTLO.label_fw_invalid_command_response_post);
			AddVariable(enumTLO.label_fw_connect_to_device_failed_reason);
			AddVariable(enumTLO.label_fw_communication_error_pre);
			AddVariable(enumTLO.label_fw_communication_error_post);
			AddVariable(enumTLO.label_fw_no_data_request);
			AddVariable(enumTLO.label_fw_no_data_response);
			AddVariable(enumTLO.label_fw_invalid_request_length);
			AddVariable(enumTLO.label_fw_invalid_response_length);
			AddVariable(enumTLO.label_fw_print_list_item_menu);
			AddVariable(enumTLO.label_fw_topology_coordinate_x);
			AddVariable(enumTLO.label_fw_topology_coordinate_y);
			AddVariable(enumTLO.label_fw_topology_coordinate_z);
			AddVariable(enumTLO.label_fw_topology_units_code);
			AddVariable(enumTLO.label_fw_topology_range);
			#endregion

			// Fixed name and description texts with size 0, marked Constant and temporary.
			AddVariable(enumTLO.var_device_name,R_Storage,
			            new CAttrVarValueAsciiString("LBFB Gateway", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_name)).Constant = true;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_name)).SetTemporary();

			AddVariable(enumTLO.var_device_description,R_Storage,
			            new CAttrVarValueAsciiString("Wireless Gateway", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_description)).Constant = true;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_description)).SetTemporary();

			// Status text and timestamp default to "-/-" with size 16, Constant and temporary.
			AddVariable(enumTLO.var_device_status,R_Storage,
			            new CAttrVarValueAsciiString("-/-", 16));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_status)).Constant = true;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_status)).SetTemporary();

			AddVariable(enumTLO.var_device_status_timestamp,R_Storage,
			            new CAttrVarValueAsciiString("-/-", 16));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_status_timestamp)).Constant = true;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_status_timestamp)).SetTemporary();


			// Integer driver entries. The user level and lock state start at 0 and are temporary;
			// the refresh time starts at 10 and is local.
			AddVariable(enumTLO.__DDC__FDTUserLevel,RW1_Storage,
			            new CAttrVarValueInt4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC__FDTUserLevel)).SetTemporary();

			AddVariable(enumTLO.__DDC__DATASETLOCKSTATE,RW1_Storage,
			            new CAttrVarValueInt4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC__DATASETLOCKSTATE)).SetTemporary();

			AddVariable(enumTLO.__DDC__DYNAMIC_REFRESHTIME,RW1_Storage,
			            new CAttrVarValueInt4(10));
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC__DYNAMIC_REFRESHTIME)).SetLocal();

			// Ident-check result and modified flag, both temporary. The modified flag starts at
			// 10.
			AddVariable(enumTLO.__DDC_ADDONS_0___DDC__IDENTCHECKRESULT,RW1_Storage,
			            new CAttrVarValueEnum1(0x00));
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC_ADDONS_0___DDC__IDENTCHECKRESULT)).SetTemporary();

			AddVariable(enumTLO.__DDC_ADDONS_0___DDC__DATASETMODIFIED,RW1_Storage,
			            new CAttrVarValueInt4(10));
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC_ADDONS_0___DDC__DATASETMODIFIED)).SetTemporary();

			// Four-byte retry count starting at 1, flagged local.
			AddVariable(enumTLO.__DDC__DR_DEAD_RETRIES,RW1_Storage,
			            new CAttrVarValueUInt4(1));
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC__DR_DEAD_RETRIES)).SetLocal();

			// Addressing mode defaults to the short-address item, local with unsynchronised
			// storages.
			AddVariable(enumTLO.var_addressing_mode,RW1_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_addressing_mode_short_address))),
			            CreateEnumItems(enumTLO.en_addressing_mode_short_address,enumTLO.en_addressing_mode_long_address));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_addressing_mode)).SetLocal();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_addressing_mode)).UnsynchronizedStorages = true;

			// Active protocol id defaults to the UDP-classic item, the last item of its range.
			AddVariable(enumTLO.var_active_protocol_id,RW1_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_active_protocol_id_hart_udp_classic))),
			            CreateEnumItems(enumTLO.en_active_protocol_id_hart_basic,enumTLO.en_active_protocol_id_hart_udp_classic));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_active_protocol_id)).SetLocal();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_active_protocol_id)).UnsynchronizedStorages = true;

			// Bus address 0, with unsynchronised storages and explicitly non-constant. The
			// wireless setup menu pairs it with __DDC__TAG.
			AddVariable(enumTLO.__DDC__BUS_ADDRESS,RW1_Storage,
			            new CAttrVarValueUInt1(0x00));
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC__BUS_ADDRESS)).UnsynchronizedStorages = true;
			((CAttrVarValueMask)this.GetVar(enumTLO.__DDC__BUS_ADDRESS)).Constant = false;

			// Connection target: an ASCII address of size 40 with a dotted default, port 5094 and
			// a UDP/TCP mode defaulting to 0. All three are local with unsynchronised storages.
			AddVariable(enumTLO.var_tcpudp_address,RW1_Storage,
			            new CAttrVarValueAsciiString("192.168.1.1",40));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_tcpudp_address)).SetLocal();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_tcpudp_address)).UnsynchronizedStorages = true;

			AddVariable(enumTLO.var_tcpudp_port,RW1_Storage,
			            new CAttrVarValueUInt2(5094));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_tcpudp_port)).SetLocal();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_tcpudp_port)).UnsynchronizedStorages = true;

			AddVariable(enumTLO.var_tcpudp_mode,RW1_Storage,
			            new CAttrVarValueEnum1(0x00),
			            CreateEnumItems(enumTLO.en_tcpudp_mode_udp,enumTLO.en_tcpudp_mode_tcp));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_tcpudp_mode)).SetLocal();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_tcpudp_mode)).UnsynchronizedStorages = true;

			// Menu trees start here. Each AddMenu lists its children in display order, and a child
			// may be a variable, a method or another menu.
			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_setup);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{enumTLO.__DDC__BUS_ADDRESS,enumTLO.__DDC__TAG});

			var_temp = (int)(enumTLO.menu_operational_mode);
			// Lists the same six identification fields, in the same order, as
			// menu_parameter_identification further down.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[6]{enumTLO.var_long_tag,enumTLO.var_short_tag,
			                enumTLO.var_descriptor,enumTLO.var_date_code,enumTLO.var_message,enumTLO.var_country_code});

			// Nine wireless settings. The online setup menu below lists the same items and adds
			// var_bandwidth_profile_active before the stored profile.
			var_temp = (int)(enumTLO.menu_operating_modes);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[9]{
				        enumTLO.var_network_tag,
				        enumTLO.var_network_id,
				        enumTLO.var_current_date,enumTLO.var_current_time_of_day,
				        enumTLO.var_utc_date,enumTLO.var_utc_time,
				        enumTLO.var_network_access_mode,enumTLO.var_radio_power,enumTLO.var_bandwidth_profile_stored
			        });

			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_setup_online);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[10]{enumTLO.var_network_tag,enumTLO.var_network_id,
			                enumTLO.var_current_date,enumTLO.var_current_time_of_day,
			                enumTLO.var_utc_date,enumTLO.var_utc_time,
			                enumTLO.var_network_access_mode,enumTLO.var_radio_power,
			                enumTLO.var_bandwidth_profile_active,enumTLO.var_bandwidth_profile_stored
			        });

			var_temp = (int)(enumTLO.var_special_operation_mode);
			// var_special_operation_mode is used as a menu id whose only child is mode byte 0.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.var_special_operation_mode_0});

			var_temp = (int)(enumTLO.menu_parameter_wireless_communication);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_parameter_wireless_communication_setup});

			var_temp = (int)(enumTLO.menu_parameter_wired_interfaces_serial);
			// Serial menu lists both protocols' termination selectors and values, the shared DIP
			// field and the protocol choice. Their validities select which protocol's entries
			// apply.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[6]{enumTLO.var_hart_rs485_termination_setting,
			                enumTLO.var_modbus_rs485_termination_setting,
			                enumTLO.var_hart_rs485_termination,enumTLO.var_modbus_rs485_termination,
			                enumTLO.var_rs485_termination_dip,enumTLO.var_active_serial_protocol});

			var_temp = (int)(enumTLO.menu_parameter_wired_interfaces_ethernet);
			// Offline Ethernet menu with the mode and four addresses. The online copy adds the MAC
			// address and the write method.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[6]{
				        enumTLO.var_ether_ip_address_mode,
				        enumTLO.var_ether_ip_address,
				        enumTLO.var_ether_netmask,
				        enumTLO.var_ether_gateway_address,
				        enumTLO.var_ether_dns1,
				        enumTLO.var_ether_dns2
			        });
			var_temp = (int)(enumTLO.menu_parameter_wired_interfaces_ethernet_online);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[8]{
				        enumTLO.var_ether_ip_address_mode,
				        enumTLO.var_ether_ip_address,
				        enumTLO.var_ether_netmask,
				        enumTLO.var_ether_gateway_address,
				        enumTLO.var_ether_dns1,
				        enumTLO.var_ether_dns2,
				        enumTLO.var_mac_address,
				        enumTLO.method_write_ethernet_variables
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_interfaces);
			// Offline wired interfaces use the plain Ethernet menu; the online copy below uses the
			// online Ethernet menu.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{
				        enumTLO.menu_parameter_wired_interfaces_serial,
				        enumTLO.menu_parameter_wired_interfaces_ethernet
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_interfaces_online);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{
				        enumTLO.menu_parameter_wired_interfaces_serial,
				        enumTLO.menu_parameter_wired_interfaces_ethernet_online
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_hart);
			// HART protocol menu: serial headline, three polling-address entries, three baud-rate
			// entries, Ethernet headline, UDP port.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[9]{
				        enumTLO.menu_field_control_headline_hart_serial,
				        enumTLO.var_hart_polling_address_setting,
				        enumTLO.var_hart_polling_address,
				        enumTLO.var_hart_polling_address_dip,
				        enumTLO.var_hart_baudrate_setting,
				        enumTLO.var_hart_baudrate,
				        enumTLO.var_hart_baudrate_dip,
				        enumTLO.menu_field_control_headline_hart_ethernet,
				        enumTLO.var_hart_udp_port
			        });
			// Fetches the item list of the HART menu just created, through its attrMenuItems
			// attribute, and gives var_hart_polling_address the SkipBranch qualifier. The fetch
			// needs the menu to exist, so it stays below its AddMenu; the print menu gets no such
			// marking.
			CAttrMenuItems csm = (CAttrMenuItems)(GetTlo(enumTLO.menu_parameter_wired_protocols_hart).GetAttr((int)(DeviceDriverAccess.Functions.eAttrMenu.attrMenuItems)));
			csm.SetMenuItemHandling(GetTLOId(enumTLO.var_hart_polling_address.ToString()),Types.eMenuItemQualifier.SkipBranch);

			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_hart_print);
			// Print copy without the two headline fields.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[7]{
				        enumTLO.var_hart_polling_address_setting,
				        enumTLO.var_hart_polling_address,
				        enumTLO.var_hart_polling_address_dip,
				        enumTLO.var_hart_baudrate_setting,
				        enumTLO.var_hart_baudrate,
				        enumTLO.var_hart_baudrate_dip,
				        enumTLO.var_hart_udp_port
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_modbus);
			// Modbus protocol menu, reusing the HART serial and Ethernet headline fields around
			// its eleven items.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[11]{
				        enumTLO.menu_field_control_headline_hart_serial,
				        enumTLO.var_modbus_polling_address_setting,
				        enumTLO.var_modbus_polling_address,
				        enumTLO.var_modbus_polling_address_dip,
				        enumTLO.var_modbus_baudrate_setting,
				        enumTLO.var_modbus_baudrate,
				        enumTLO.var_modbus_baudrate_dip,
				        enumTLO.var_modbus_parity,
				        enumTLO.var_modbus_stopbits,
				        enumTLO.menu_field_control_headline_hart_ethernet,
				        enumTLO.var_modbus_udp_port
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_modbus_print);
			// Print copy drops the headlines and adds var_modbus_swap at the end.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[10]{
				        enumTLO.var_modbus_polling_address_setting,
				        enumTLO.var_modbus_polling_address,
				        enumTLO.var_modbus_polling_address_dip,
				        enumTLO.var_modbus_baudrate_setting,
				        enumTLO.var_modbus_baudrate,
				        enumTLO.var_modbus_baudrate_dip,
				        enumTLO.var_modbus_parity,
				        enumTLO.var_modbus_stopbits,
				        enumTLO.var_modbus_udp_port,
				        enumTLO.var_modbus_swap
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_ams);
			// AMS menu: only the Ethernet headline and the TCP port.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{
				        enumTLO.menu_field_control_headline_hart_ethernet,
				        enumTLO.var_ams_tcp_port
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_ams_print);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{
				        enumTLO.var_ams_tcp_port
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_protocols);
			// Offline protocols menu. The print copy below uses the three print submenus instead.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[3]{enumTLO.menu_parameter_wired_protocols_hart,
			                       enumTLO.menu_parameter_wired_protocols_modbus,
			                       enumTLO.menu_parameter_wired_protocols_ams
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_print);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[3]{enumTLO.menu_parameter_wired_protocols_hart_print,
			                       enumTLO.menu_parameter_wired_protocols_modbus_print,
			                       enumTLO.menu_parameter_wired_protocols_ams_print
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_communication);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{enumTLO.menu_parameter_wired_interfaces,
			                       enumTLO.menu_parameter_wired_protocols
			        });
			var_temp = (int)(enumTLO.menu_parameter_wired_communication_print);
			// Print copy keeps the offline interfaces menu but takes the print protocols menu.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{enumTLO.menu_parameter_wired_interfaces,
			                       enumTLO.menu_parameter_wired_protocols_print
			        });
			// Style field for the offline topology view, placed in a menu gated on engineering
			// mode.
			AddMenu(enumTLO.menu_field_control_customTopologie_offline,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_customTopologie_offline)));
			var_temp = (int)(enumTLO.menu_parameter_engineering_Topology_offline);
			// Gate: var_engineering_mode compared with enEqual against GetVar of the enabled item.
			// The same gate object shape is built for the shadow list, substitution value,
			// downstream, Modbus list and white-list-access menus.
			AddMenu((enumTLO)var_temp,
			        new CAttrMenuValidity(
			                              GetVar(enumTLO.var_engineering_mode),
			                              enumValueComparison.enEqual,
			                              GetVar(enumTLO.en_engineering_mode_enabled)),
			        new enumTLO[1]{enumTLO.menu_field_control_customTopologie_offline});
			// Topology button and message labels, registered without values.
			AddVariable(enumTLO.label_button_topology_select_map);
			AddVariable(enumTLO.label_button_topology_recalc_view);
			AddVariable(enumTLO.label_button_topology_store_to_device);
			AddVariable(enumTLO.label_button_topology_load_from_device);
			AddVariable(enumTLO.label_button_topology_generate_from_backup_list);
			AddVariable(enumTLO.label_button_topology_csv_import);
			AddVariable(enumTLO.label_button_topology_csv_export);
			AddVariable(enumTLO.label_csv_header_topology);
			AddVariable(enumTLO.label_file_read_error);

			AddMenu(enumTLO.menu_field_control_shadowlist_offline,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_shadowlist)));
			// Offline shadow-list root, gated on engineering mode, containing only its style
			// field.
			var_temp = (int)(enumTLO.root_menu_shadowlist_offline);
			AddMenu((enumTLO)var_temp,
			        new CAttrMenuValidity(
			                              GetVar(enumTLO.var_engineering_mode),
			                              enumValueComparison.enEqual,
			                              GetVar(enumTLO.en_engineering_mode_enabled)),
			        new enumTLO[1]{enumTLO.menu_field_control_shadowlist_offline});

			// Four custom Modbus list views follow the same pattern: a styled field, then a menu
			// holding only that field.
			AddMenu(enumTLO.menu_field_control_custommodbus_inputregister,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_custommodbuslist_inputregister)));
			var_temp = (int)(enumTLO.menu_parameter_input_register);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_custommodbus_inputregister});

			AddMenu(enumTLO.menu_field_control_custommodbus_inputstatus,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_custommodbuslist_inputstatus)));
			var_temp = (int)(enumTLO.menu_parameter_input_status);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_custommodbus_inputstatus});

			AddMenu(enumTLO.menu_field_control_custommodbus_holdingregister,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_custommodbuslist_holdingregister)));
			var_temp = (int)(enumTLO.menu_parameter_holding_register);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_custommodbus_holdingregister});

			AddMenu(enumTLO.menu_field_control_custommodbus_coils,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_custommodbuslist_coils)));
			var_temp = (int)(enumTLO.menu_parameter_coils);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_custommodbus_coils});

			var_temp = (int)(enumTLO.menu_parameter_modbus_settings);
			// Modbus settings: swap, addressing method and reroute mode. Both the online and
			// offline Modbus list menus include it.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[3]{enumTLO.var_modbus_swap,enumTLO.var_addressing_method,enumTLO.var_reroute_mode});

			var_temp = (int)(enumTLO.var_19_17_41);
			// var_19_17_41 is used as a menu id, gated on engineering mode, containing
			// var_network_access_mode.
			AddMenu((enumTLO)var_temp,
			        new CAttrMenuValidity(
			                              GetVar(enumTLO.var_engineering_mode),
			                              enumValueComparison.enEqual,
			                              GetVar(enumTLO.en_engineering_mode_enabled)),
			        new enumTLO[1]{enumTLO.var_network_access_mode});
			// Style fields for the white list and for downstream communication. The latter also
			// backs both downstream root menus below.
			AddMenu(enumTLO.menu_field_control_white_list,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_white_list)));
			AddMenu(enumTLO.menu_field_control_downstream_communication,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_downstream_communication)));
			var_temp = (int)(enumTLO.menu_white_list);
			// White-list menu: access mode and its temporary variant, the transfer method,
			// temporary join keys, activation period, start and stop methods, then the styled list
			// field.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[11]{
				        enumTLO.var_network_access_mode,
				        enumTLO.var_network_access_mode_temporary,
				        enumTLO.method_transfer_to_whitelist,
				        enumTLO.var_temporary_join_key_1,
				        enumTLO.var_temporary_join_key_2,
				        enumTLO.var_temporary_join_key_3,
				        enumTLO.var_temporary_join_key_4,
				        enumTLO.var_temporary_join_activation_period,
				        enumTLO.method_temporary_join_start,
				        enumTLO.method_temporary_join_stop,
				        enumTLO.menu_field_control_white_list
			        });
			var_temp = (int)(enumTLO.menu_parameter_modbuslist);
			// Online Modbus list, without a gate. The offline copy below lists the same five
			// children behind the engineering-mode gate.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[5]{
				        enumTLO.menu_parameter_modbus_settings,
				        enumTLO.menu_parameter_input_status,
				        enumTLO.menu_parameter_input_register,
				        enumTLO.menu_parameter_coils,
				        enumTLO.menu_parameter_holding_register
			        });
			var_temp = (int)(enumTLO.menu_parameter_modbuslist_offline);
			AddMenu((enumTLO)var_temp,
			        new CAttrMenuValidity(
			                              GetVar(enumTLO.var_engineering_mode),
			                              enumValueComparison.enEqual,
			                              GetVar(enumTLO.en_engineering_mode_enabled)),
			        new enumTLO[5]{
				        enumTLO.menu_parameter_modbus_settings,
				        enumTLO.menu_parameter_input_status,
				        enumTLO.menu_parameter_input_register,
				        enumTLO.menu_parameter_coils,
				        enumTLO.menu_parameter_holding_register
			        });
			// Substitution-value style field, reused by the offline and online substitution roots.
			AddMenu(enumTLO.menu_field_control_substitution_value,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_substitution_value)));
			var_temp = (int)(enumTLO.root_menu_substitution_value_offline);
			AddMenu((enumTLO)var_temp,
			        new CAttrMenuValidity(
			                              GetVar(enumTLO.var_engineering_mode),
			                              enumValueComparison.enEqual,
			                              GetVar(enumTLO.en_engineering_mode_enabled)),
			        new enumTLO[1]{enumTLO.menu_field_control_substitution_value});
			var_temp = (int)(enumTLO.root_menu_downstream_communication_offline);
			AddMenu((enumTLO)var_temp,
			        new CAttrMenuValidity(
			                              GetVar(enumTLO.var_engineering_mode),
			                              enumValueComparison.enEqual,
			                              GetVar(enumTLO.en_engineering_mode_enabled)),
			        new enumTLO[1]{enumTLO.menu_field_control_downstream_communication});

			var_temp = (int)(enumTLO.menu_parameter_engineering_offline);
			// Offline engineering menu. It names menu_reset_operating_modes, which is added
			// further down, so a child need not exist when its parent menu is built.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[7]{
				        enumTLO.var_engineering_mode,
				        enumTLO.menu_reset_operating_modes,
				        enumTLO.root_menu_shadowlist_offline,
				        enumTLO.root_menu_downstream_communication_offline,
				        enumTLO.root_menu_substitution_value_offline,
				        enumTLO.menu_parameter_modbuslist_offline,
				        enumTLO.menu_parameter_engineering_Topology_offline
			        });

			var_temp = (int)(enumTLO.root_menu_offline_parameterization);
			// Offline root. It names menu_parameter_identification, which is defined right after
			// it. The print root below omits the engineering branch.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[4]{enumTLO.menu_parameter_identification,
			                       enumTLO.menu_parameter_wireless_communication,
			                       enumTLO.menu_parameter_wired_communication,
			                       enumTLO.menu_parameter_engineering_offline
			        });

			var_temp = (int)(enumTLO.root_menu_offline_parameterization_print);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[3]{enumTLO.menu_parameter_identification,
			                       enumTLO.menu_parameter_wireless_communication,
			                       enumTLO.menu_parameter_wired_communication_print
			        });

			var_temp = (int)(enumTLO.menu_parameter_identification);
			// Same six identification fields as menu_operational_mode.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[6]{enumTLO.var_long_tag,enumTLO.var_short_tag,
			                enumTLO.var_descriptor,enumTLO.var_date_code,enumTLO.var_message,enumTLO.var_country_code});

			#region Command-Definition

			// Methods for sub-device removal and list refreshes, with no validity.
			AddMethod(enumTLO.method_delete_sub_device);
			AddMethod(enumTLO.method_refresh_scan_list);
			AddMethod(enumTLO.method_read_instrument_list_upload);
			AddMethod(enumTLO.method_read_topology_upload);

			// Size-0 string, temporary and non-constant, holding sub-device data.
			AddVariable(enumTLO.var_sub_device_read_device_data,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_read_device_data)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_read_device_data)).Constant = false;

			// Column and threshold labels for the white-list and downstream tables, registered
			// without values.
			AddVariable(enumTLO.label_age_error_threshold);
			AddVariable(enumTLO.label_age_warning_threshold);
			AddVariable(enumTLO.label_white_list_column_manufacturer);
			AddVariable(enumTLO.label_white_list_column_unique_id);
			AddVariable(enumTLO.label_white_list_column_delete);
			AddVariable(enumTLO.label_white_list_column_whitelisted);
			AddVariable(enumTLO.label_downstream_communication_column_disable);
			AddVariable(enumTLO.label_downstream_communication_column_upload_period);
			AddVariable(enumTLO.label_downstream_communication_column_hart_index);
			AddVariable(enumTLO.label_downstream_communication_column_number_of_variables);

			// Threshold range constants: minimum 100 and maximum 0xFFFF, both temporary and
			// Constant. The two thresholds below use them as bounds.
			base.AddVariable(enumTLO.var_substitution_values_global_threshold_ranges_min,
			                 RW1_Storage,null,
			                 new CAttrVarValueUInt2(100));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_threshold_ranges_min)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_threshold_ranges_min)).Constant = true;
			base.AddVariable(enumTLO.var_substitution_values_global_threshold_ranges_max,
			                 RW1_Storage,null,new CAttrVarValueUInt2(0xFFFF));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_threshold_ranges_max)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_threshold_ranges_max)).Constant = true;

			// Internally we use 0.1 seconds resolution. Thus all values are to be multiplied with 10
			var_temp = (int)(enumTLO.var_substitution_values_global_error_threshold);
			// Error threshold default 300, which at the 0.1-second resolution is 30.0 s. The
			// bounds 100 and 0xFFFF correspond to 10.0 s and 6553.5 s.
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValueUInt2(300),
			                 enumTLO.var_substitution_values_global_threshold_ranges_min,
			                 enumTLO.var_substitution_values_global_threshold_ranges_max);
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_error_threshold)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_error_threshold)).Constant = false;

			// Warning threshold default 150, which is 15.0 s, between the same bounds as the error
			// threshold.
			var_temp = (int)(enumTLO.var_substitution_values_global_warning_threshold);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValueUInt2(150),
			                 enumTLO.var_substitution_values_global_threshold_ranges_min,
			                 enumTLO.var_substitution_values_global_threshold_ranges_max);
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_warning_threshold)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_warning_threshold)).Constant = false;

			// Substitution choice defaults to raw 0x2 within items from keep-last-value to
			// individual substitution value.
			AddVariable(enumTLO.var_substitution_values_global_substitution_value,
			            RW1_Storage,
			            new CAttrVarValueEnum1(0x2),
			            CreateEnumItems(enumTLO.enum_substitutionValueType_KeepLastValue,enumTLO.enum_substitutionValueType_IndividualSubstitutionValue));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_substitution_value)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_substitution_value)).Constant = false;

			// User-defined substitution value as a float starting at 0, added without bounds.
			var_temp = (int)(enumTLO.var_substitution_values_global_user_defined_value);
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 null,
			                 new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_user_defined_value)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_substitution_values_global_user_defined_value)).Constant = false;

			// Size-0 status and data strings for sub-devices, each temporary and explicitly
			// non-constant.
			AddVariable(enumTLO.var_sub_device_status_data,
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_status_data)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_status_data)).Constant = false;

			AddVariable(enumTLO.var_sub_device_status,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_status)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_status)).Constant = false;

			AddVariable(enumTLO.var_sub_device_read_live_data,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_read_live_data)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_read_live_data)).Constant = false;

			AddVariable(enumTLO.var_sub_device_read_scan_data,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_read_scan_data)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_read_scan_data)).Constant = false;

			AddVariable(enumTLO.var_read_device_variables,
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_read_device_variables)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_read_device_variables)).Constant = false;

			// Topology image string, single storage and local.
			AddVariable(enumTLO.var_topology_image,new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_topology_image)).SingleStorage = true;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_topology_image)).SetLocal();

			// 37 serves as both the array length and the size of the constant null id. That id is
			// the request of the second command 176 registration and the first field of the second
			// command 177 registration.
			var_temp = 37;
			AddVariable(enumTLO.const_device_id_null,R_Storage,
			            new CAttrVarValueOctetString(new byte[var_temp],var_temp));
			((CAttrVarValueMask)this.GetVar(enumTLO.const_device_id_null)).Constant = true;

			// Units code of the topology image, 0, returned after the null id in the topology
			// command layout.
			AddVariable(enumTLO.var_topology_image_units_code,R_Storage,
			            new CAttrVarValueUInt1(0x0));

			// Horizontal, vertical and z origins in metres, each a float starting at 0.
			AddVariable(enumTLO.var_topology_image_origin_horicontal,
			            RW1_Storage,
			            new CAttrVarUnit(GetLabel(enumTLO.en_unit_code_m)),
			            new CAttrVarValueReal4(0x0));

			AddVariable(enumTLO.var_topology_image_origin_vertical,
			            RW1_Storage,
			            new CAttrVarUnit(GetLabel(enumTLO.en_unit_code_m)),
			            new CAttrVarValueReal4(0x0));

			AddVariable(enumTLO.var_topology_image_origin_z,
			            RW1_Storage,
			            new CAttrVarUnit(GetLabel(enumTLO.en_unit_code_m)),
			            new CAttrVarValueReal4(0x0));

			var_temp = (int)(enumTLO.var_topology_image_resolution);
			// Resolution carries the pixel-scale label as its unit, defaults to 1, and is bounded
			// by the two resolution constants registered near the top.
			base.AddVariable((enumTLO)var_temp,
			                 RW1_Storage,
			                 new CAttrVarUnit(GetLabel(enumTLO.label_topology_pixel_scale_unit)), new CAttrVarValueReal4(1), enumTLO.const_topology_image_resolution_low,
			                 enumTLO.const_topology_image_resolution_high);

			// Which path types the topology shows: local, defaulting to the all item.
			AddVariable(enumTLO.var_topology_path_types_shown,RW1_Storage,
			            new CAttrVarValueEnum1((byte)(GetValue(enumTLO.en_topology_path_types_shown_all))),
			            CreateEnumItems(enumTLO.en_topology_path_types_shown_all,enumTLO.en_topology_path_types_shown_none));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_topology_path_types_shown)).SetLocal();

			var_temp = (int)(enumTLO.menu_topology_image_configuration);
			// Editable topology image configuration. The diagnosis copy below is built with
			// AddMenuRO over the same four items.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[4]{
				        enumTLO.var_topology_image_origin_horicontal,
				        enumTLO.var_topology_image_origin_vertical,
				        enumTLO.var_topology_image_resolution,
				        enumTLO.var_topology_path_types_shown
			        });

			var_temp = (int)(enumTLO.menu_topology_image_diagnosis);
			AddMenuRO((enumTLO)var_temp,
			          new enumTLO[4]{
				          enumTLO.var_topology_image_origin_horicontal,
				          enumTLO.var_topology_image_origin_vertical,
				          enumTLO.var_topology_image_resolution,
				          enumTLO.var_topology_path_types_shown
			          });
			// Re-fetches the item list of the read-only diagnosis menu and gives
			// var_topology_path_types_shown the Auto qualifier. The fetch needs that menu to exist
			// already.
			csm = (CAttrMenuItems)(GetTlo(enumTLO.menu_topology_image_diagnosis).GetAttr((int)(DeviceDriverAccess.Functions.eAttrMenu.attrMenuItems)));
			csm.SetMenuItemHandling(GetTLOId(enumTLO.var_topology_path_types_shown.ToString()),Types.eMenuItemQualifier.Auto);

			// Topology view labels, registered without values.
			AddVariable(enumTLO.label_topology_image_too_large);
			AddVariable(enumTLO.label_topology_zoom_control);
			AddVariable(enumTLO.label_topology_origin_unit);
			AddVariable(enumTLO.label_topology_pixel_scale_unit);
			AddVariable(enumTLO.label_topology_scale_unit_tiny);
			AddVariable(enumTLO.label_topology_scale_unit_middle);
			AddVariable(enumTLO.label_topology_scale_unit_large);

			// Read and write methods for the Modbus list, substitution values, white list, KPI
			// list, downstream periods, shadow list, coordinates, burst list and device variables.
			// None has a validity.
			AddMethod(enumTLO.method_read_modbus_list);
			AddMethod(enumTLO.method_read_substitution_values);
			AddMethod(enumTLO.method_read_white_list);
			AddMethod(enumTLO.method_delete_from_white_list);
			AddMethod(enumTLO.method_read_kpi_list);
			AddMethod(enumTLO.method_write_substitution_values_download);
			AddMethod(enumTLO.method_write_substitution_values);

			AddMethod(enumTLO.method_read_downstream_periods);
			AddMethod(enumTLO.method_write_downstream_periods);
			AddMethod(enumTLO.method_write_downstream_periods_download);

			AddMethod(enumTLO.method_read_modbus_list_upload);
			AddMethod(enumTLO.method_write_modbus_list_input_register_download);
			AddMethod(enumTLO.method_write_modbus_list_input_register);
			AddMethod(enumTLO.method_write_modbus_list_input_status_download);
			AddMethod(enumTLO.method_write_modbus_list_input_status);
			AddMethod(enumTLO.method_write_modbus_list_holding_register_download);
			AddMethod(enumTLO.method_write_modbus_list_holding_register);
			AddMethod(enumTLO.method_write_modbus_list_coils_download);
			AddMethod(enumTLO.method_write_modbus_list_coils);
			AddMethod(enumTLO.method_write_shadow_list);
			AddMethod(enumTLO.method_write_shadow_list_download);
			AddMethod(enumTLO.method_write_coordinate_download);
			AddMethod(enumTLO.method_read_burst_list);
			AddMethod(enumTLO.method_write_burst_list);

			AddMethod(enumTLO.method_read_device_variables);
			#region whitelist/blacklist stuff
			// Style field for the channel blacklist. It is the last item of the operational-mode
			// menu below.
			AddMenu(enumTLO.menu_field_control_channelblacklist,
				new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_channelblacklist)));
			var_temp = (int)(enumTLO.var_operational_mode);
			// var_operational_mode is used as a menu id with 21 children: network identity, join
			// keys and method, key-change progress, clocks, access modes, radio and bandwidth,
			// advertising timeout and method, and the blacklist field.
			AddMenu((enumTLO)var_temp,
				new enumTLO[21]{
				enumTLO.var_network_tag,
				enumTLO.var_network_id,
				enumTLO.var_join_key_1,
				enumTLO.var_join_key_2,
				enumTLO.var_join_key_3,
				enumTLO.var_join_key_4,
				enumTLO.method_join_network,
				enumTLO.var_key_change_progress_percentage,
				enumTLO.var_key_change_progress_statistic,
				enumTLO.var_current_date,
				enumTLO.var_current_time_of_day,
				enumTLO.var_utc_date,
				enumTLO.var_utc_time,
				enumTLO.var_network_access_mode,enumTLO.var_network_access_mode_temporary,
				enumTLO.var_radio_power,enumTLO.var_bandwidth_profile_active,enumTLO.var_bandwidth_profile_stored,
				enumTLO.var_global_advertising_timeout,
				enumTLO.method_activate_global_advertising,
				enumTLO.menu_field_control_channelblacklist});
			var_temp = (int)(enumTLO.menu_parameter_security);
			// Security menu: the four join keys, the join method and the two key-change progress
			// views.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[7]{
				        enumTLO.var_join_key_1,
				        enumTLO.var_join_key_2,
				        enumTLO.var_join_key_3,
				        enumTLO.var_join_key_4,
				        enumTLO.method_join_network,
				        enumTLO.var_key_change_progress_percentage,
				        enumTLO.var_key_change_progress_statistic});
			#endregion
			// Instrument and measurement list views, each a styled field wrapped in a menu.
			AddMenu(enumTLO.menu_field_control_custominstrumentlist,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_custominstrumentlist)));
			var_temp = (int)(enumTLO.menu_online_backup_instrument_list);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_custominstrumentlist});

			AddMenu(enumTLO.menu_field_control_custommeasurentlist,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_custommeasurentlist)));
			var_temp = (int)(enumTLO.menu_online_backup_measurement_list);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_custommeasurentlist});
			var_temp = (int)(enumTLO.var_operating_modes);
			// var_operating_modes is used as a menu id holding the four capability figures.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[4]{
				        enumTLO.var_max_io_cards,
				        enumTLO.var_max_channels_per_io_card,
				        enumTLO.var_max_channels_per_channel,
				        enumTLO.var_number_devices_detected});

			// Burst-list view, a styled field wrapped in the wireless burst-list menu.
			AddMenu(enumTLO.menu_field_control_customburstlist,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_customburstlist)));
			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_burstlist);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_customburstlist});

			// Two topology style fields. The refresh one backs the wireless topology refresh menu,
			// and the online one backs the online engineering topology menu.
			AddMenu(enumTLO.menu_field_control_customTopologie_refresh,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_customTopologie_refresh)));
			AddMenu(enumTLO.menu_field_control_customTopologie_online,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_customTopologie_online)));
			var_temp = (int)(enumTLO.menu_parameter_engineering_Topology_online);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_customTopologie_online});
			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_online);
			// Online wireless menu; the print copy below has identical children.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{enumTLO.menu_parameter_wireless_communication_setup_online,
			                       enumTLO.menu_operating_modes});
			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_online_print);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{enumTLO.menu_parameter_wireless_communication_setup_online,
			                       enumTLO.menu_operating_modes});


			// Modbus address style field, registered here without being placed in any menu built
			// in this method.
			AddMenu(enumTLO.menu_field_control_modbusaddress,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_modbusaddress)));
			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_modbus_online);
			// Online Modbus protocol menu with the same eleven items as the offline one.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[11]{
				        enumTLO.menu_field_control_headline_hart_serial,
				        enumTLO.var_modbus_polling_address_setting,
				        enumTLO.var_modbus_polling_address,
				        enumTLO.var_modbus_polling_address_dip,
				        enumTLO.var_modbus_baudrate_setting,
				        enumTLO.var_modbus_baudrate,
				        enumTLO.var_modbus_baudrate_dip,
				        enumTLO.var_modbus_parity,
				        enumTLO.var_modbus_stopbits,
				        enumTLO.menu_field_control_headline_hart_ethernet,
				        enumTLO.var_modbus_udp_port
			        });
			var_temp = (int)(enumTLO.menu_parameter_wired_protocols_online);
			// Online protocols menu, using the online Modbus menu and the shared HART and AMS
			// menus.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[3]{
				        enumTLO.menu_parameter_wired_protocols_hart,
				        enumTLO.menu_parameter_wired_protocols_modbus_online,
				        enumTLO.menu_parameter_wired_protocols_ams
			        });

			var_temp = (int)(enumTLO.menu_parameter_wired_communication_online);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{
				        enumTLO.menu_parameter_wired_interfaces_online,
				        enumTLO.menu_parameter_wired_protocols_online
			        });
			// Online shadow-list, downstream and substitution roots, each holding only its style
			// field and without the engineering-mode gate.
			AddMenu(enumTLO.menu_field_control_shadowlist,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_shadowlist)));
			var_temp = (int)(enumTLO.root_menu_shadowlist);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_shadowlist});
			var_temp = (int)(enumTLO.root_menu_downstream_communication);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_downstream_communication});
			var_temp = (int)(enumTLO.root_menu_substitution_value);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_substitution_value});
			var_temp = (int)(enumTLO.menu_parameter_engineering_online);
			// Online engineering menu: not gated, and it includes the security menu, which the
			// offline engineering menu lacks.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[7]{
				        enumTLO.menu_reset_operating_modes,
				        enumTLO.root_menu_shadowlist,
				        enumTLO.root_menu_downstream_communication,
				        enumTLO.root_menu_substitution_value,
				        enumTLO.menu_parameter_security,
				        enumTLO.menu_parameter_modbuslist,
				        enumTLO.menu_parameter_engineering_Topology_online
			        });

			var_temp = (int)(enumTLO.root_menu_online_parameterization);
			// Online root. The print copy below replaces the wireless and wired branches with
			// their print menus and drops engineering.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[4]{
				        enumTLO.menu_parameter_identification_online,
				        enumTLO.menu_parameter_wireless_communication_online,
				        enumTLO.menu_parameter_wired_communication_online,
				        enumTLO.menu_parameter_engineering_online
			        });

			var_temp = (int)(enumTLO.root_menu_online_parameterization_print);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[3]{
				        enumTLO.menu_parameter_identification_online,
				        enumTLO.menu_parameter_wireless_communication_online_print,
				        enumTLO.menu_parameter_wired_communication_print
			        });

			// Statistics method registered just before the read-only online identification menu.
			AddMethod(enumTLO.method_read_device_statistics);
			var_temp = (int)(enumTLO.menu_parameter_identification_online);
			// Read-only online identification: the offline six fields plus revisions, software
			// version and assembly number.
			AddMenuRO((enumTLO)var_temp,
			          new enumTLO[11]{
				          enumTLO.var_long_tag,
				          enumTLO.var_short_tag,
				          enumTLO.var_descriptor,
				          enumTLO.var_date_code,
				          enumTLO.var_message,
				          enumTLO.var_hart_protocol_major_revision,
				          enumTLO.var_device_revision_level,
				          enumTLO.var_software_revision_level,
				          enumTLO.var_software_version,
				          enumTLO.var_country_code,
				          enumTLO.var_assembly_number
			          });

			// Five sixteen-character KPI texts, all listed in the KPI list menu below.
			AddVariable(enumTLO.var_uptime,R_Storage,
			            new CAttrVarValueAsciiString("",16));
			AddVariable(enumTLO.var_num_live_motes,R_Storage,
			            new CAttrVarValueAsciiString("",16));
			AddVariable(enumTLO.var_num_unreachable_motes,R_Storage,
			            new CAttrVarValueAsciiString("",16));
			AddVariable(enumTLO.var_num_allarms,R_Storage,
			            new CAttrVarValueAsciiString("",16));
			AddVariable(enumTLO.var_network_statistic,R_Storage,
			            new CAttrVarValueAsciiString("",16));

			var_temp = (int)(enumTLO.menu_wireless_communication_kpilist);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[5]{
				        enumTLO.var_uptime,
				        enumTLO.var_num_live_motes,
				        enumTLO.var_num_unreachable_motes,
				        enumTLO.var_num_allarms,
				        enumTLO.var_network_statistic
			        });

			// Custom KPI view, a styled field wrapped in the wireless KPI list menu.
			AddMenu(enumTLO.menu_field_control_customKPIs,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_customKPIs)));
			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_kpilist);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_customKPIs});

			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_overview);
			// Wireless overview: capabilities headline, four capability figures, statistics
			// headline and four lifetime figures. The print copy below drops the two headlines.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[10]{
				        enumTLO.menu_field_control_headline_overvirew_system_capabilities,
				        enumTLO.var_max_io_cards,
				        enumTLO.var_max_channels_per_io_card,
				        enumTLO.var_max_channels_per_channel,
				        enumTLO.var_number_devices_detected,
				        enumTLO.menu_field_control_headline_overvirew_lifetime_network_statistics,
				        enumTLO.Var_reliability,
				        enumTLO.Var_stability,
				        enumTLO.Var_latency,
				        enumTLO.Var_lost_upstream_packets
			        });
			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_overview_print);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[8]{enumTLO.var_max_io_cards,
			                       enumTLO.var_max_channels_per_io_card,
			                       enumTLO.var_max_channels_per_channel,
			                       enumTLO.var_number_devices_detected,enumTLO.Var_reliability,
			                       enumTLO.Var_stability,enumTLO.Var_latency,enumTLO.Var_lost_upstream_packets
			        });
			var_temp = (int)(enumTLO.menu_parameter_wireless_communication_topologie_refresh);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_customTopologie_refresh});

			var_temp = (int)(enumTLO.menu_diag_wireless_communication_print);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_parameter_wireless_communication_overview_print});
			var_temp = (int)(enumTLO.menu_diag_wireless_communication);
			// Wireless diagnosis groups the overview, KPI list, burst list and topology refresh
			// menus.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[4]{enumTLO.menu_parameter_wireless_communication_overview,
			                       enumTLO.menu_parameter_wireless_communication_kpilist,
			                       enumTLO.menu_parameter_wireless_communication_burstlist,
			                       enumTLO.menu_parameter_wireless_communication_topologie_refresh
			        });

			var_temp = (int)(enumTLO.menu_diag_wired_communication_overview);
			// Wired diagnosis overview lists the four command 94 counters.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[4]{
				        enumTLO.var_messages_received_through_host,
				        enumTLO.var_messages_returned_to_host,
				        enumTLO.var_number_of_requests_forwarded_to_io_system,
				        enumTLO.var_number_of_responses_returned_from_io_system
			        });
			var_temp = (int)(enumTLO.menu_diag_wired_communication_hart);
			// Read-only HART diagnosis shows status bytes 0 to 5 only.
			AddMenuRO((enumTLO)var_temp,
			          new enumTLO[6]{
				          enumTLO.var_device_specific_status_0,
				          enumTLO.var_device_specific_status_1,
				          enumTLO.var_device_specific_status_2,
				          enumTLO.var_device_specific_status_3,
				          enumTLO.var_device_specific_status_4,
				          enumTLO.var_device_specific_status_5
			          });
			var_temp = (int)(enumTLO.menu_diag_wired_communication);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{enumTLO.menu_diag_wired_communication_overview,
			                       enumTLO.menu_diag_wired_communication_hart
			        });

			var_temp = (int)(enumTLO.root_menu_online_diagnosis);
			// Online diagnosis root. The print copy below swaps in the wireless diagnosis print
			// menu.
			AddMenu((enumTLO)var_temp,
			        new enumTLO[3]{enumTLO.menu_parameter_identification_online,
			                       enumTLO.menu_diag_wireless_communication,
			                       enumTLO.menu_diag_wired_communication
			        });
			var_temp = (int)(enumTLO.root_menu_online_diagnosis_print);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[3]{enumTLO.menu_parameter_identification_online,
			                       enumTLO.menu_diag_wireless_communication_print,
			                       enumTLO.menu_diag_wired_communication
			        });

			// Reset action byte starting at 0, both request and response of command 141, whose
			// codes include _crc30ListEmpty.
			AddVariable(enumTLO.var_reset_action,
			            new CAttrVarValueUInt1(0));
			// Reset methods listed together in menu_reset_operating_modes, which both engineering
			// menus include.
			AddMethod(enumTLO.method_reset);
			AddMethod(enumTLO.method_reset_instrumentlist);
			AddMethod(enumTLO.method_reform_network);
			AddMethod(enumTLO.method_reset_diagnostic_bits);

			var_temp = (int)(enumTLO.menu_reset_operating_modes);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[4]{enumTLO.method_reset,
			                       enumTLO.method_reset_instrumentlist,
			                       enumTLO.method_reform_network,
			                       enumTLO.method_reset_diagnostic_bits
			        });

			// Self-test method wrapped in its own root menu.
			AddMethod(enumTLO.method_perform_self_test);
			var_temp = (int)(enumTLO.root_menu_online_self_test);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.method_perform_self_test});

			// Auto-refresh flags: a bit enumeration whose range starts and ends at the enable
			// item, single storage and local. The cycle time defaults to raw 0x3 within items from
			// 30 seconds to 10 minutes.
			AddVariable(enumTLO.var_auto_refresh_flags,RW1_Storage,
			            new CAttrVarValueBitEnum1(0),
			            CreateBitEnum1Items(enumTLO.en_auto_refresh_enable,enumTLO.en_auto_refresh_enable));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_auto_refresh_flags)).SingleStorage = true;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_auto_refresh_flags)).SetLocal();
			AddVariable(enumTLO.var_auto_refresh_cycle_time,RW1_Storage,
			            new CAttrVarValueEnum1(0x3),
			            CreateEnumItems(enumTLO.en_auto_refresh_30sec,enumTLO.en_auto_refresh_10min));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_auto_refresh_cycle_time)).SingleStorage = true;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_auto_refresh_cycle_time)).SetLocal();

			var_temp = (int)(enumTLO.root_menu_auto_refresh);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[2]{
				        enumTLO.var_auto_refresh_flags,
				        enumTLO.var_auto_refresh_cycle_time
			        });

			// Size-0 address data strings, temporary and non-constant, followed by the DTM address
			// button, labels and view.
			AddVariable(enumTLO.AddressData,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.AddressData)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.AddressData)).Constant = false;

			AddVariable(enumTLO.AddressDataUpdate,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.AddressDataUpdate)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.AddressDataUpdate)).Constant = false;
			AddVariable(enumTLO.button_dtmaddress_download);
			AddVariable(enumTLO.label_dtmaddress_dtmname);
			AddVariable(enumTLO.label_dtmaddress_longtag);
			AddMenu(enumTLO.menu_field_control_dtmaddress,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_dtmaddress)));
			var_temp = (int)(enumTLO.root_menu_dtmaddress);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_dtmaddress});

			// Sub-device address write string, followed by the device address button, labels and
			// view.
			AddVariable(enumTLO.var_sub_device_write_address_data,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_write_address_data)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_write_address_data)).Constant = false;

			AddVariable(enumTLO.button_deviceaddress_download);
			AddVariable(enumTLO.label_deviceaddress_devicename);
			AddVariable(enumTLO.label_deviceaddress_longtag);
			AddVariable(enumTLO.label_deviceaddress_manufacturer);
			AddMenu(enumTLO.menu_field_control_deviceaddress,
			        new CAttrMenuStyle(CConsts.GetEnumDescription(enumTLO.menu_style_control_deviceaddress)));
			var_temp = (int)(enumTLO.root_menu_deviceaddress);
			AddMenu((enumTLO)var_temp,
			        new enumTLO[1]{enumTLO.menu_field_control_deviceaddress});

			// Download and upload menus are added without items.
			AddMenu(enumTLO.__DDC__DOWNLOAD_MENU);
			AddMenu(enumTLO.__DDC__UPLOAD_MENU);

			#endregion

			#region Userinterface_Const

			// User-interface labels registered without values for column headers, buttons, units,
			// messages and communication states.
			AddVariable(enumTLO.label_pv_age);
			AddVariable(enumTLO.label_index);
			AddVariable(enumTLO.label_iocard);
			AddVariable(enumTLO.label_channel);
			AddVariable(enumTLO.label_device);
			AddVariable(enumTLO.label_longtag);
			AddVariable(enumTLO.label_register);
			AddVariable(enumTLO.label_endregister);
			AddVariable(enumTLO.label_info_code);
			AddVariable(enumTLO.label_mapping_code);
			AddVariable(enumTLO.label_value);
			AddVariable(enumTLO.label_swapoption);
			AddVariable(enumTLO.label_info_error);
			AddVariable(enumTLO.label_register_error);
			AddVariable(enumTLO.label_offset);
			AddVariable(enumTLO.label_start);
			AddVariable(enumTLO.label_order);
			AddVariable(enumTLO.label_flag);
			AddVariable(enumTLO.label_delete_complete_list);
			AddVariable(enumTLO.label_btn_generate);
			AddVariable(enumTLO.label_btn_generate_default);
			AddVariable(enumTLO.label_manufacturer);
			AddVariable(enumTLO.label_modbus);
			AddVariable(enumTLO.label_modbus_tab_table);
			AddVariable(enumTLO.label_modbus_tab_generate);
			AddVariable(enumTLO.label_deviceid);
			AddVariable(enumTLO.label_devicetypeid);
			AddVariable(enumTLO.label_uniqueid);
			AddVariable(enumTLO.label_subdeviceindex);
			AddVariable(enumTLO.label_subdevicecommunicationstate);
			AddVariable(enumTLO.label_cmdrevision);
			AddVariable(enumTLO.label_status);
			AddVariable(enumTLO.label_devicestatus);
			AddVariable(enumTLO.label_delete);
			AddVariable(enumTLO.label_headline_description);
			AddVariable(enumTLO.label_operating_modes_column_routing_device);
			AddVariable(enumTLO.label_operating_modes_column_fast_pipe);
			AddVariable(enumTLO.label_operating_modes_column_flash_device);
			AddVariable(enumTLO.label_operating_modes_column_enforce_identification);
			AddVariable(enumTLO.label_unit_code_db);
			AddVariable(enumTLO.label_unit_code_ms);
			AddVariable(enumTLO.label_unit_code_valvabex_ah);
			AddVariable(enumTLO.label_unit_code_valvabex_db);
			AddVariable(enumTLO.label_modbus_addresses);
			AddVariable(enumTLO.label_button_refresh);
			AddVariable(enumTLO.label_button_apply);
			AddVariable(enumTLO.label_button_export);
			AddVariable(enumTLO.label_button_import);
			AddVariable(enumTLO.label_lock_message);
			AddVariable(enumTLO.label_csv_header_modbus_map);
			AddVariable(enumTLO.label_communication_status_communication_failure);
			AddVariable(enumTLO.label_communication_status_mote_operational);
			AddVariable(enumTLO.label_communication_status_duplicated_wired_device);
			AddVariable(enumTLO.label_communication_status_duplicated_longtag);
			AddVariable(enumTLO.label_communication_status_indetification_ongoing);
			AddVariable(enumTLO.label_communication_status_join_key_change_pending);
			AddVariable(enumTLO.label_no_communication_tooltip);
			AddVariable(enumTLO.label_button_delete);
			AddVariable(enumTLO.label_checkbox_treemode);
			#endregion

			#region Status

			// The only entry in this method whose handling is a cast of 0. It holds an
			// instrument-list value with items from ready to data-receive, and is temporary and
			// non-constant.
			AddVariable(enumTLO.var_Observer_Status_IL,
				(Types.eHandling)0,
				new CAttrVarValueInstrumentList(),
				CreateEnumItems(enumTLO.en_Observer_Status_IL_ready,enumTLO.en_Observer_Status_IL_datareceive));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_IL)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_IL)).Constant = false;

			// Observer values for device status, measurement, burst, topology and KPI lists, each
			// temporary and non-constant.
			AddVariable(enumTLO.var_operating_modes_control,
				new CAttrVarValueDeviceStatus());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_operating_modes_control)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_operating_modes_control)).Constant = false;

			AddVariable(enumTLO.var_operating_modes_status,
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_operating_modes_status)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_operating_modes_status)).Constant = false;

			AddVariable(enumTLO.var_Observer_Status_Measurement,
			            new CAttrVarValueMeasurementList());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_Measurement)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_Measurement)).Constant = false;

			AddVariable(enumTLO.var_Observer_Status_BurstList,
			            new CAttrVarValueBurstList());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_BurstList)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_BurstList)).Constant = false;

			AddVariable(enumTLO.var_Observer_Status_Topology,
				new CAttrVarValueTopologie());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_Topology)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_Topology)).Constant = false;

			AddVariable(enumTLO.var_Observer_Status_KpiList,
			            new CAttrVarValueKpiList());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_KpiList)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_Observer_Status_KpiList)).Constant = false;

			// Temporary fields used by the structured command 144 layout and by display code.
			AddVariable(enumTLO.var_device_iocard,
			            new CAttrVarValueUInt1());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_iocard)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_iocard)).Constant = false;

			AddVariable(enumTLO.var_device_longaddress_hex,
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_longaddress_hex)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_longaddress_hex)).Constant = false;

			// Status byte in the structured command 144 response, second after the device index.
			AddVariable(enumTLO.var_device_status_cmd144,
			            new CAttrVarValueUInt1(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_status_cmd144)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_status_cmd144)).Constant = false;

			// Device index: the request of the structured command 144 layout and the first field
			// of its response.
			AddVariable(enumTLO.var_device_index,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_index)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_index)).Constant = false;

			// Raw-array layout of command 144: an index value and a variable-length octet
			// response, both non-persistent.
			AddVariable(enumTLO.var_device_index_cmd_144_array,RW1_Storage,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_index_cmd_144_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_variables_cmd_144_array,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_variables_cmd_144_array)).SetNonPersistent();

			// Request buffers sized for their commands: 183 takes 38 bytes, 184 takes 45 or 42,
			// 186 takes 5, 188 takes 41, 189 and 191 take 37, 190 takes 43, 814 takes 4 and 816
			// takes 6. Each response starts as one byte with size 0.
			AddVariable(enumTLO.var_device_cmd_183_request_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[38],38));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_183_request_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_183_response_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_183_response_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_184_request_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[45],45));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_184_request_data_array)).SetNonPersistent();

			// Shorter 42-byte request used by the second command 184 registration, which shares
			// its response buffer with the first.
			AddVariable(enumTLO.var_device_cmd_184_request_data_array_off,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[42],42));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_184_request_data_array_off)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_184_response_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_184_response_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_long_address_cmd_186_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[5],5));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_long_address_cmd_186_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_variables_cmd_186_array,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_variables_cmd_186_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_189_request_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[37],37));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_189_request_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_189_response_data_array,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_189_response_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_814_request_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[4],4));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_814_request_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_814_response_data_array,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_814_response_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_816_request_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[6],6));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_816_request_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_816_response_data_array,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_816_response_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_190_request_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[43],43));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_190_request_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_190_response_data_array,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_190_response_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_188_request_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[41],41));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_188_request_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_188_response_data_array,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_188_response_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_191_request_data_array,RW1_Storage,
			            new CAttrVarValueOctetString(new byte[37],37));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_191_request_data_array)).SetNonPersistent();

			AddVariable(enumTLO.var_device_cmd_191_response_data_array,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_cmd_191_response_data_array)).SetNonPersistent();

			// Sub-device index: the request of commands 142, 145 and 148 and the first field of
			// each of their responses.
			AddVariable(enumTLO.var_sub_device_index,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_index)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_sub_device_index)).Constant = false;

			// Request value and 48-byte response for the second command 145 registration, both
			// non-persistent.
			AddVariable(enumTLO.var_read_sub_device_identity_status_request,
			            new CAttrVarValueUInt2());
			((CAttrVarValueMask)this.GetVar(enumTLO.var_read_sub_device_identity_status_request)).SetNonPersistent();

			AddVariable(enumTLO.var_read_sub_device_identity_status_response,R_Storage,
			            new CAttrVarValueOctetString(new byte[1],48));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_read_sub_device_identity_status_response)).SetNonPersistent();

			// Analogue value and PV to QV floats of the structured command 144 response, each
			// temporary and non-constant.
			AddVariable(enumTLO.var_device_analoguevalue,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_analoguevalue)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_analoguevalue)).Constant = false;

			AddVariable(enumTLO.var_device_pv,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_pv)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_pv)).Constant = false;

			AddVariable(enumTLO.var_device_sv,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_sv)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_sv)).Constant = false;

			AddVariable(enumTLO.var_device_tv,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_tv)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_tv)).Constant = false;

			AddVariable(enumTLO.var_device_qv,
			            new CAttrVarValueReal4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_qv)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_qv)).Constant = false;

			// The four unit fields share current_EnumType from the top of the method. Each gets
			// its own value object, flagged temporary before registration.
			current_AttrVarValue = new CAttrVarValueEnum1(0);
			current_AttrVarValue.SetTemporary();
			AddVariable(enumTLO.var_device_pv_unit,
			            RW1_Storage,
			            current_AttrVarValue,current_EnumType);

			current_AttrVarValue = new CAttrVarValueEnum1(0);
			current_AttrVarValue.SetTemporary();
			AddVariable(enumTLO.var_device_sv_unit,
			            RW1_Storage,
			            current_AttrVarValue,current_EnumType);

			current_AttrVarValue = new CAttrVarValueEnum1(0);
			current_AttrVarValue.SetTemporary();
			AddVariable(enumTLO.var_device_tv_unit,
			            RW1_Storage,
			            current_AttrVarValue,current_EnumType);

			current_AttrVarValue = new CAttrVarValueEnum1(0);
			current_AttrVarValue.SetTemporary();
			AddVariable(enumTLO.var_device_qv_unit,
			            RW1_Storage,
			            current_AttrVarValue,current_EnumType);

			// Display strings. The analogue one has a fixed unit text, while PV to QV take their
			// unit from the unit variables above, which must therefore be registered first.
			AddVariable(enumTLO.var_device_analoguevalue_ascii,
			            R_Storage,
			            new CAttrVarUnit("mA"),
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_analoguevalue_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_analoguevalue_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_analoguevalue_ascii)).SetLocal();

			AddVariable(enumTLO.var_device_pv_ascii,
			            R_Storage,
			            new CAttrVarUnit(GetVar(enumTLO.var_device_pv_unit)),
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_pv_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_pv_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_pv_ascii)).SetLocal();

			AddVariable(enumTLO.var_device_sv_ascii,
			            R_Storage,
			            new CAttrVarUnit(GetVar(enumTLO.var_device_sv_unit)),
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_sv_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_sv_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_sv_ascii)).SetLocal();

			AddVariable(enumTLO.var_device_tv_ascii,
			            R_Storage,
			            new CAttrVarUnit(GetVar(enumTLO.var_device_tv_unit)),
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_tv_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_tv_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_tv_ascii)).SetLocal();

			AddVariable(enumTLO.var_device_qv_ascii,
			            R_Storage,
			            new CAttrVarUnit(GetVar(enumTLO.var_device_qv_unit)),
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_qv_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_qv_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_qv_ascii)).SetLocal();

			// Command labels, registered without values.
			AddVariable(enumTLO.label_cmd_0);
			AddVariable(enumTLO.label_cmd_1);
			AddVariable(enumTLO.label_cmd_2);
			AddVariable(enumTLO.label_cmd_3);
			AddVariable(enumTLO.label_cmd_7);
			AddVariable(enumTLO.label_cmd_8);
			AddVariable(enumTLO.label_cmd_9);
			AddVariable(enumTLO.label_cmd_33);
			AddVariable(enumTLO.label_cmd_48);
			AddVariable(enumTLO.label_burstcmd);
			AddVariable(enumTLO.label_burstpackets);

			// ASCII display forms of the topology figures, each temporary, non-constant and local.
			AddVariable(enumTLO.var_device_number_of_neighbours_ascii,
			            R_Storage,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_neighbours_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_neighbours_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_neighbours_ascii)).SetLocal();

			AddVariable(enumTLO.var_device_communication_latency_ascii,
			            R_Storage,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_communication_latency_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_communication_latency_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_communication_latency_ascii)).SetLocal();

			AddVariable(enumTLO.var_device_number_of_joins_ascii,
			            R_Storage,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_joins_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_joins_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_number_of_joins_ascii)).SetLocal();

			AddVariable(enumTLO.var_device_recent_join_date_ascii,
			            R_Storage,
			            new CAttrVarValueAsciiString("", 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_recent_join_date_ascii)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_recent_join_date_ascii)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_device_recent_join_date_ascii)).SetLocal();

			// Coordinate write method plus a local, temporary coordinate string.
			AddMethod(enumTLO.method_write_coordinate);
			AddVariable(enumTLO.var_coordinate,
			            new CAttrVarValueAsciiString("",0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_coordinate)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_coordinate)).Constant = false;
			((CAttrVarValueMask)this.GetVar(enumTLO.var_coordinate)).SetLocal();

			AddVariable(enumTLO.label_device_status);
			// Integer trigger for reading the DTM item list, temporary with single storage. The
			// DTM and shadow lists are temporary, while the instrument list is flagged local.
			AddVariable(enumTLO.var_trigger_dtm_item_list_read,
			            new CAttrVarValueInt4(0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_trigger_dtm_item_list_read)).SetTemporary();
			((CAttrVarValueMask)this.GetVar(enumTLO.var_trigger_dtm_item_list_read)).SingleStorage = true;
			AddVariable(enumTLO.var_dtm_item_list,
			            new CAttrVarValueAsciiString(string.Empty, 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_dtm_item_list)).SetTemporary();
			AddVariable(enumTLO.var_shadow_item_list,
			            new CAttrVarValueAsciiString(string.Empty, 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_shadow_item_list)).SetTemporary();
			AddVariable(enumTLO.var_instrument_item_list,
			            new CAttrVarValueAsciiString(string.Empty, 0));
			((CAttrVarValueMask)this.GetVar(enumTLO.var_instrument_item_list)).SetLocal();

			// Shadow-list buttons, messages and validation labels, registered without values.
			AddVariable(enumTLO.button_shadowlist_deletedevice);
			AddVariable(enumTLO.button_shadowlist_export);
			AddVariable(enumTLO.button_shadowlist_import);
			AddVariable(enumTLO.button_shadowlist_upload);
			AddVariable(enumTLO.button_shadowlist_download);
			AddVariable(enumTLO.button_shadowlist_generate);
			AddVariable(enumTLO.button_shadowlist_add);
			AddVariable(enumTLO.msg_deleteentry);
			AddVariable(enumTLO.msg_deleteentry_modbus);
			AddVariable(enumTLO.msg_deleteentry_generate_map);
			AddVariable(enumTLO.msg_number_dropped_records_in_import);
			AddVariable(enumTLO.label_shadowlist_warning_extendend_device_type_code_wrong);
			AddVariable(enumTLO.label_shadowlist_warning_duplicate_longtag);
			AddVariable(enumTLO.label_shadowlist_warning_duplicate_io_channel);
			AddVariable(enumTLO.label_shadowlist_warning_duplicate_unique_id);
			AddVariable(enumTLO.label_shadowlist_error_empty_field);
			AddVariable(enumTLO.label_shadowlist_error_empty_longtag_unique_id);
			AddVariable(enumTLO.label_shadowlist_error_duplicate_longtag);
			AddVariable(enumTLO.label_shadowlist_error_no_parent);
			AddVariable(enumTLO.label_shadowlist_error_iocard_zero);
			AddVariable(enumTLO.label_message_export_failed);
			AddVariable(enumTLO.label_message_write_failed);
			// Instrument-list read method, the last entry before the command table.
			AddMethod(enumTLO.method_read_instrument_list);
			#endregion

			#region Command-Definition

			// The command table begins. Each AddCmd receives the number, the request variables
			// (null when there are none), the response variables and the accepted codes. Commands
			// reuse the variables registered above.
			var_temp = 0;
			// Command 0 takes no request variables. Its response opens with const_uint1_254 and
			// continues with fifteen identity fields.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[16]{
				                 enumTLO.const_uint1_254,
				                 enumTLO.var_expanded_devide_type,
				                 enumTLO.var_minimum_number_of_preambles_requ,
				                 enumTLO.var_hart_protocol_major_revision,
				                 enumTLO.var_device_revision_level,
				                 enumTLO.var_software_revision_level,
				                 enumTLO.var_hardware_revision_level_and_physical_signaling_code,
				                 enumTLO.var_flags,
				                 enumTLO.var_device_id,
				                 enumTLO.var_minimum_number_of_preambles_resp,
				                 enumTLO.var_maximum_number_of_device_variables,
				                 enumTLO.var_configuration_change_counter,
				                 enumTLO.var_extended_field_device_status,
				                 enumTLO.var_manufacturer_identification_code,
				                 enumTLO.var_private_label_distributor,
				                 enumTLO.var_device_profile}),
			       new CResponseCode []{
				       _crc0Succ,
			       });

			// Command 12 returns the message. Command 17 below uses it as request and response.
			var_temp = 12;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_message}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });

			var_temp = 13;
			// Command 13 returns short tag, descriptor and date code, the same three fields
			// command 18 carries in both directions.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[3]{enumTLO.var_short_tag,enumTLO.var_descriptor, enumTLO.var_date_code}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec, 
				       _crc32DrBusy,
			       });

			var_temp = 16;
			// Command 16 returns the assembly number.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{enumTLO.var_assembly_number}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc16AccRestr, 
				       _crc32DrBusy,
			       });

			var_temp = 17;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_message}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_message}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });

			var_temp = 18;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[3]{
				                 enumTLO.var_short_tag,
				                 enumTLO.var_descriptor,
				                 enumTLO.var_date_code}),
			       GetVarArr(new enumTLO[3]{
				                 enumTLO.var_short_tag,
				                 enumTLO.var_descriptor,
				                 enumTLO.var_date_code}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });

			var_temp = 22;
			// Command 22 carries the long tag in both directions. Command 20, registered after it,
			// returns it.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_long_tag}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_long_tag}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });

			var_temp = 20;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{enumTLO.var_long_tag}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });

			var_temp = 38;
			// Command 38 carries the configuration change counter in both directions and accepts a
			// counter-mismatch code.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_configuration_change_counter}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_configuration_change_counter}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc9ConfigurationChangeCounterMismatch,
				       _crc16AccRestr,
			       });

			var_temp = 48;
			// First command 48 registration: no request, and a twelve-variable status response.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[12]{
				                 enumTLO.var_device_specific_status_0,
				                 enumTLO.var_device_specific_status_1,
				                 enumTLO.var_device_specific_status_2,
				                 enumTLO.var_device_specific_status_3,
				                 enumTLO.var_device_specific_status_4,
				                 enumTLO.var_device_specific_status_5,
				                 enumTLO.var_extended_device_status,
				                 enumTLO.var_device_operating_mode,
				                 enumTLO.var_standardized_status_0,
				                 enumTLO.var_standardized_status_1,
				                 enumTLO.var_analog_channel_saturated,
				                 enumTLO.var_standardized_status_2}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc8UpdateInProgress,
				       _crc16AccRestr,
			       });

			var_temp = 48;
			// Second command 48 registration, using the same twelve status variables as both
			// request and response.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[12]{
				                 enumTLO.var_device_specific_status_0,
				                 enumTLO.var_device_specific_status_1,
				                 enumTLO.var_device_specific_status_2,
				                 enumTLO.var_device_specific_status_3,
				                 enumTLO.var_device_specific_status_4,
				                 enumTLO.var_device_specific_status_5,
				                 enumTLO.var_extended_device_status,
				                 enumTLO.var_device_operating_mode,
				                 enumTLO.var_standardized_status_0,
				                 enumTLO.var_standardized_status_1,
				                 enumTLO.var_analog_channel_saturated,
				                 enumTLO.var_standardized_status_2}),
			       GetVarArr(new enumTLO[12]{
				                 enumTLO.var_device_specific_status_0,
				                 enumTLO.var_device_specific_status_1,
				                 enumTLO.var_device_specific_status_2,
				                 enumTLO.var_device_specific_status_3,
				                 enumTLO.var_device_specific_status_4,
				                 enumTLO.var_device_specific_status_5,
				                 enumTLO.var_extended_device_status,
				                 enumTLO.var_device_operating_mode,
				                 enumTLO.var_standardized_status_0,
				                 enumTLO.var_standardized_status_1,
				                 enumTLO.var_analog_channel_saturated,
				                 enumTLO.var_standardized_status_2}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc8UpdateInProgress,
				       _crc16AccRestr,
			       });

			var_temp = 74;
			// Command 74 returns capability figures, queue count, master mode and retry count.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[7]{
				                 enumTLO.var_max_io_cards,
				                 enumTLO.var_max_channels_per_io_card,
				                 enumTLO.var_max_channels_per_channel,
				                 enumTLO.var_number_devices_detected,
				                 enumTLO.var_max_delayed_respons_queues,
				                 enumTLO.var_master_mode,
				                 enumTLO.var_retry_count}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 77;
			// Command 77 sends card, channel and frame fields. Its response drops the preamble
			// count and appends the response data.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[8]{
				                 enumTLO.var_sub_device_iocard,
				                 enumTLO.var_sub_device_channel,
				                 enumTLO.var_sub_device_preamble_count,
				                 enumTLO.var_sub_device_delimiter,
				                 enumTLO.var_sub_device_expanded_device_type_code,
				                 enumTLO.var_sub_device_id,
				                 enumTLO.var_sub_device_command,
				                 enumTLO.var_sub_device_byte_count}),
			       GetVarArr(new enumTLO[8]{
				                 enumTLO.var_sub_device_iocard,
				                 enumTLO.var_sub_device_channel,
				                 enumTLO.var_sub_device_delimiter,
				                 enumTLO.var_sub_device_expanded_device_type_code,
				                 enumTLO.var_sub_device_id,
				                 enumTLO.var_sub_device_command,
				                 enumTLO.var_sub_device_byte_count,
				                 enumTLO.var_sub_device_cmd_0_hart_4_response_data}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvalidSelection,
				       _crc5TooFewData,
				       _crc32DrBusy,
			       });

			var_temp = 84;
			// Command 84 sends two const_uint1_0 bytes and receives the variable response buffer.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[2]{enumTLO.const_uint1_0,enumTLO.const_uint1_0}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_response_cmd84}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc5TooFewData,
				       _crc6DevSpec,
			       });
			var_temp = 88;
			// Command 88 carries the retry count in both directions.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_retry_count}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_retry_count}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 89;
			// Command 89 sends four fields ending with the transmission compensation. The response
			// stops after the time of day.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[4]{
				                 enumTLO.var_time_set_code,
				                 enumTLO.var_current_date,
				                 enumTLO.var_current_time_of_day,
				                 enumTLO.var_set_time_transmission_compensation}),
			       GetVarArr(new enumTLO[3]{
				                 enumTLO.var_time_set_code,
				                 enumTLO.var_current_date,
				                 enumTLO.var_current_time_of_day}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvalidSelection,
				       _crc3PassedParameterTooLarge,
				       _crc5TooFewData,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
			       });

			var_temp = 90;
			// Command 90 returns the clock fields and RTC flags with no request variables.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[5]{
				                 enumTLO.var_current_date,
				                 enumTLO.var_current_time_of_day,
				                 enumTLO.var_date_clock_last_set,
				                 enumTLO.var_time_clock_last_set,
				                 enumTLO.var_rtc_flags}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
			       });

			var_temp = 94;
			// Command 94 returns the four host and I/O counters.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[4]{
				                 enumTLO.var_messages_received_through_host,
				                 enumTLO.var_messages_returned_to_host,
				                 enumTLO.var_number_of_requests_forwarded_to_io_system,
				                 enumTLO.var_number_of_responses_returned_from_io_system}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc16AccRestr,
			       }); 
			var_temp = 133;
			// Commands 133 and 134 handle the active serial protocol; 134 carries it in both
			// directions.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{enumTLO.var_active_serial_protocol}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 134;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_active_serial_protocol}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_active_serial_protocol}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 135;
			// Commands 135 and 136 carry the HART setting byte, polling address, baud rate,
			// termination, DIP byte and UDP port. The selector and DIP fields derived from those
			// bytes are not listed.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.var_hart_active_setting,
				                 enumTLO.var_hart_polling_address,
				                 enumTLO.var_hart_baudrate,
				                 enumTLO.var_hart_rs485_termination,
				                 enumTLO.var_hart_dipswitch_setting,
				                 enumTLO.var_hart_udp_port}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 136;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.var_hart_active_setting,
				                 enumTLO.var_hart_polling_address,
				                 enumTLO.var_hart_baudrate,
				                 enumTLO.var_hart_rs485_termination,
				                 enumTLO.var_hart_dipswitch_setting,
				                 enumTLO.var_hart_udp_port}),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.var_hart_active_setting,
				                 enumTLO.var_hart_polling_address,
				                 enumTLO.var_hart_baudrate,
				                 enumTLO.var_hart_rs485_termination,
				                 enumTLO.var_hart_dipswitch_setting,
				                 enumTLO.var_hart_udp_port}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 137;
			// Commands 137 and 138 carry the eight Modbus serial fields, with parity and stop bits
			// last.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[8]{
				                 enumTLO.var_modbus_active_setting,
				                 enumTLO.var_modbus_polling_address,
				                 enumTLO.var_modbus_baudrate,
				                 enumTLO.var_modbus_rs485_termination,
				                 enumTLO.var_modbus_dipswitch_setting,
				                 enumTLO.var_modbus_udp_port,
				                 enumTLO.var_modbus_parity,
				                 enumTLO.var_modbus_stopbits}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 138;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[8]{
				                 enumTLO.var_modbus_active_setting,
				                 enumTLO.var_modbus_polling_address,
				                 enumTLO.var_modbus_baudrate,
				                 enumTLO.var_modbus_rs485_termination,
				                 enumTLO.var_modbus_dipswitch_setting,
				                 enumTLO.var_modbus_udp_port,
				                 enumTLO.var_modbus_parity,
				                 enumTLO.var_modbus_stopbits}),
			       GetVarArr(new enumTLO[8]{
				                 enumTLO.var_modbus_active_setting,
				                 enumTLO.var_modbus_polling_address,
				                 enumTLO.var_modbus_baudrate,
				                 enumTLO.var_modbus_rs485_termination,
				                 enumTLO.var_modbus_dipswitch_setting,
				                 enumTLO.var_modbus_udp_port,
				                 enumTLO.var_modbus_parity,
				                 enumTLO.var_modbus_stopbits}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 139;
			// Commands 139 and 140 carry the Ethernet mode byte and four addresses. The derived
			// mode selectors are not listed.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.var_ether_mode_setting,
				                 enumTLO.var_ether_netmask,
				                 enumTLO.var_ether_gateway_address,
				                 enumTLO.var_ether_ip_address,
				                 enumTLO.var_ether_dns1,
				                 enumTLO.var_ether_dns2}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 140;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.var_ether_mode_setting,
				                 enumTLO.var_ether_netmask,
				                 enumTLO.var_ether_gateway_address,
				                 enumTLO.var_ether_ip_address,
				                 enumTLO.var_ether_dns1,
				                 enumTLO.var_ether_dns2}),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.var_ether_mode_setting,
				                 enumTLO.var_ether_netmask,
				                 enumTLO.var_ether_gateway_address,
				                 enumTLO.var_ether_ip_address,
				                 enumTLO.var_ether_dns1,
				                 enumTLO.var_ether_dns2}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 141;
			// Command 141 carries the reset action in both directions.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_reset_action}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_reset_action}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc30ListEmpty,
				       _crc32DrBusy,
			       });
			var_temp = 142;
			// Command 142 sends a sub-device index and returns the nine identity fields, starting
			// with the echoed index.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_sub_device_index}),
			       GetVarArr(new enumTLO[9]{
				                 enumTLO.var_sub_device_index,
				                 enumTLO.var_sub_device_iocard,
				                 enumTLO.var_sub_device_channel,
				                 enumTLO.var_sub_device_manufacturer,
				                 enumTLO.var_sub_device_devicetype,
				                 enumTLO.var_sub_device_deviceid,
				                 enumTLO.var_sub_device_commandrevision,
				                 enumTLO.var_sub_device_longtag,
				                 enumTLO.var_sub_device_mac_address}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 143;
			// Command 143 uses the same nine fields as both request and response.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[9]{
				                 enumTLO.var_sub_device_index,
				                 enumTLO.var_sub_device_iocard,
				                 enumTLO.var_sub_device_channel,
				                 enumTLO.var_sub_device_manufacturer,
				                 enumTLO.var_sub_device_devicetype,
				                 enumTLO.var_sub_device_deviceid,
				                 enumTLO.var_sub_device_commandrevision,
				                 enumTLO.var_sub_device_longtag,
				                 enumTLO.var_sub_device_mac_address}),
			       GetVarArr(new enumTLO[9]{
				                 enumTLO.var_sub_device_index,
				                 enumTLO.var_sub_device_iocard,
				                 enumTLO.var_sub_device_channel,
				                 enumTLO.var_sub_device_manufacturer,
				                 enumTLO.var_sub_device_devicetype,
				                 enumTLO.var_sub_device_deviceid,
				                 enumTLO.var_sub_device_commandrevision,
				                 enumTLO.var_sub_device_longtag,
				                 enumTLO.var_sub_device_mac_address}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 144;
			// Structured command 144: index in, then status, analogue value and four unit-value
			// pairs out.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_index}),
			       GetVarArr(new enumTLO[11]{
				                 enumTLO.var_device_index,
				                 enumTLO.var_device_status_cmd144,
				                 enumTLO.var_device_analoguevalue,
				                 enumTLO.var_device_pv_unit,
				                 enumTLO.var_device_pv,
				                 enumTLO.var_device_sv_unit,
				                 enumTLO.var_device_sv,
				                 enumTLO.var_device_tv_unit,
				                 enumTLO.var_device_tv,
				                 enumTLO.var_device_qv_unit,
				                 enumTLO.var_device_qv}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 144;
			// Second command 144 registration, binding the same number to the raw index and
			// octet-array variables.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_index_cmd_144_array}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_variables_cmd_144_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			// The two sub-device status bytes are registered among the commands, just before
			// command 145, their only user.
			AddVariable(enumTLO.var_sub_device_device_status,
			            RW1_Storage,
			            new CAttrVarValueUInt1(0));
			AddVariable(enumTLO.var_sub_device_extended_device_status,
			            RW1_Storage,
			            new CAttrVarValueUInt1(0));
			var_temp = 145;
			// Structured command 145 returns identity fields plus the Modbus base address and both
			// status bytes.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_sub_device_index}),
			       GetVarArr(new enumTLO[11]{
				                 enumTLO.var_sub_device_index,
				                 enumTLO.var_sub_device_iocard,
				                 enumTLO.var_sub_device_channel,
				                 enumTLO.var_sub_device_manufacturer,
				                 enumTLO.var_sub_device_devicetype,
				                 enumTLO.var_sub_device_deviceid,
				                 enumTLO.var_sub_device_commandrevision,
				                 enumTLO.var_sub_device_longtag,
				                 enumTLO.var_sub_device_modbus_base_address,
				                 enumTLO.var_sub_device_device_status,
				                 enumTLO.var_sub_device_extended_device_status}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 145;
			// Second command 145 registration, with the raw identity-status request and 48-byte
			// response.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_read_sub_device_identity_status_request}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_read_sub_device_identity_status_response}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 146;
			// Command 146 sends the fast-pipe request and fills var_fast_pipe_response.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_fast_pipe_request}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_fast_pipe_response}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc5TooFewData,
				       _crc9InvalidFastPipeMessage,
				       _crc8FastPipe,
			       });
			var_temp = 147;
			// Command 147 passes GetVarArr(null) as its request, where other commands pass plain
			// null, and fills var_fast_pipe_response147.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(null),
			       GetVarArr(new enumTLO[1]{enumTLO.var_fast_pipe_response147}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvalidSelection,
				       _crc5TooFewData,
				       _crc8FastPipe,
			       });

			var_temp = 148;
			// Command 148 returns the identity fields with the extended unique id in place of the
			// MAC address.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_sub_device_index}),
			       GetVarArr(new enumTLO[9]{
				                 enumTLO.var_sub_device_index,
				                 enumTLO.var_sub_device_iocard,
				                 enumTLO.var_sub_device_channel,
				                 enumTLO.var_sub_device_manufacturer,
				                 enumTLO.var_sub_device_devicetype,
				                 enumTLO.var_sub_device_deviceid,
				                 enumTLO.var_sub_device_commandrevision,
				                 enumTLO.var_sub_device_longtag,
				                 enumTLO.var_sub_device_extendeduniqueid}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 150;
			// Commands 150 and 151 handle the Modbus swap setting; 151 takes no request variables.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_modbus_swap}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_modbus_swap}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 151;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_modbus_swap}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 152;
			// Command 152 carries the global advertising timeout in both directions.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_global_advertising_timeout}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_global_advertising_timeout}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 154;
			// Command 154 carries the forced identification unique id in both directions.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_force_device_identification_unique_id}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_force_device_identification_unique_id}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 155;
			// Command 155 returns the MAC address.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_mac_address}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 156;
			// Commands 156 and 157 handle the AMS TCP port.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_ams_tcp_port}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_ams_tcp_port}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 157;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_ams_tcp_port}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 162;
			// Commands 162 and 163 handle the addressing method.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_addressing_method}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_addressing_method}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 163;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_addressing_method}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 165;
			// Commands 165 and 166 handle the reroute mode.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_reroute_mode}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_reroute_mode}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 166;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_reroute_mode}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 158;
			// Command 158 carries the stored bandwidth profile. Command 159 returns both stored
			// and active profiles.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_bandwidth_profile_stored}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_bandwidth_profile_stored}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 159;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[2]{
				                 enumTLO.var_bandwidth_profile_stored,
				                 enumTLO.var_bandwidth_profile_active}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 167;
			// Command 167 carries seven map fields in both directions and accepts eleven codes,
			// including several mapping-conflict codes.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[7]{
				                 enumTLO.var_modbus_map_unique_id,
				                 enumTLO.var_modbus_map_long_tag,
				                 enumTLO.var_modbus_map_register_type,
				                 enumTLO.var_modbus_map_register_number,
				                 enumTLO.var_modbus_map_information_code,
				                 enumTLO.var_modbus_map_mapping_code,
				                 enumTLO.var_modbus_map_swap_option}),
			       GetVarArr(new enumTLO[7]{
				                 enumTLO.var_modbus_map_unique_id,
				                 enumTLO.var_modbus_map_long_tag,
				                 enumTLO.var_modbus_map_register_type,
				                 enumTLO.var_modbus_map_register_number,
				                 enumTLO.var_modbus_map_information_code,
				                 enumTLO.var_modbus_map_mapping_code,
				                 enumTLO.var_modbus_map_swap_option}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc8RerouteEnabled,
				       _crc9NoMatchFoundWithinTheCmd145List,
				       _crc10SecondDeviceVariableRegisterAlreadyMapped,
				       _crc13SpecifiedVariableAlreadyMapped,
				       _crc14GotDuplicatedTag,
				       _crc16AccRestr,
				       _crc30DuplicatedLongTag,
				       _crc32DrBusy,
			       });

			var_temp = 168;
			// Command 168 sends five fields including the unmapping action; its response echoes
			// only the first four.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[5]{
				                 enumTLO.var_modbus_map_unique_id,
				                 enumTLO.var_modbus_map_long_tag,
				                 enumTLO.var_modbus_map_register_type,
				                 enumTLO.var_modbus_map_register_number,
				                 enumTLO.var_modbus_map_unmapping_action}),
			       GetVarArr(new enumTLO[4]{
				                 enumTLO.var_modbus_map_unique_id,
				                 enumTLO.var_modbus_map_long_tag,
				                 enumTLO.var_modbus_map_register_type,
				                 enumTLO.var_modbus_map_register_number}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc8NoMappingToCancelWasFound,
				       _crc9NoMatchFoundWithinTheCmd145List,
				       _crc16AccRestr,
				       _crc30DuplicatedLongTag,
				       _crc32DrBusy,
			       });

			var_temp = 169;
			// Command 169 sends id, tag, count and start index, and returns them followed by the
			// list count, entry size and entries.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[4]{
				                 enumTLO.var_modbus_map_unique_id,
				                 enumTLO.var_modbus_map_long_tag,
				                 enumTLO.var_modbus_map_number_of_list_entries_to_read,
				                 enumTLO.var_modbus_map_start_index}),
			       GetVarArr(new enumTLO[7]{
				                 enumTLO.var_modbus_map_unique_id,
				                 enumTLO.var_modbus_map_long_tag,
				                 enumTLO.var_modbus_map_number_of_list_entries_to_read,
				                 enumTLO.var_modbus_map_start_index,
				                 enumTLO.var_modbus_map_list_entries_number,
				                 enumTLO.var_modbus_map_list_entry_size,
				                 enumTLO.var_modbus_map_entries}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc8LastIndexRead,
				       _crc9NoMatchFoundWithinTheCmd145List,
				       _crc12MissingIOCard,
				       _crc14IndexTooLarge,
				       _crc16AccRestr,
				       _crc30DuplicatedLongTag,
				       _crc32DrBusy,
			       });

			var_temp = 226;
			// Command 226 sends the module index and returns it with the software version.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_module_index}),
			       GetVarArr(new enumTLO[2]{
				                 enumTLO.var_module_index,
				                 enumTLO.var_software_version}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
			       });
			var_temp = 170;
			// Command 170 sends two const_uint1_0 bytes and returns period, index and four network
			// statistics.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[2]{
				                 enumTLO.const_uint1_0,
				                 enumTLO.const_uint1_0}),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.Var_statistics_period,
				                 enumTLO.Var_period_index,
				                 enumTLO.Var_reliability,
				                 enumTLO.Var_stability,
				                 enumTLO.Var_latency,
				                 enumTLO.Var_lost_upstream_packets}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 171;
			// Command 171 moves raw request and response buffers.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.Var_request_cmd171}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.Var_response_cmd171}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 174;
			// Command 174 sends the eight-byte request and fills var_path_value.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_request_cmd174}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_path_value}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc8UpdateInProgress,
				       _crc9NoStatisticInfoAvailable,
				       _crc12MissingIOCard,
				       _crc14IndexTooLarge,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 175;
			// Command 175 moves raw request and response buffers. Its code list places code 9
			// before code 6.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_request175}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_response175}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc5TooFewData,
				       _crc9NoStatisticInfoAvailable,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 176;
			// First command 176 registration: the raw request buffer in, the 54-byte coordinate
			// value out.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_request_cmd176}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_coordinate_value}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc9InvalidBurstMessage,
				       _crc12MissingIOCard,
				       _crc16AccRestr,
				       _crc30DuplicatedLongTag,
				       _crc32DrBusy,
			       });
			var_temp = 177;
			// First command 177 registration: the 54-byte request in; long address, tag, range and
			// x, y, z coordinates out.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_request_cmd177}),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.var_device_longaddress,
				                 enumTLO.var_long_tag_response_cmd177,
				                 enumTLO.var_range_value,
				                 enumTLO.var_x_coordinate_value,
				                 enumTLO.var_y_coordinate_value,
				                 enumTLO.var_z_coordinate_value,}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc9InvalidBurstMessage,
				       _crc12MissingIOCard,
				       _crc16AccRestr,
				       _crc30DuplicatedLongTag,
				       _crc32DrBusy,

			       });
			var_temp = 176;
			// Second command 176 registration: the constant null id in, the null id and image
			// units, resolution and three origins out.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.const_device_id_null}),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.const_device_id_null,
				                 enumTLO.var_topology_image_units_code,
				                 enumTLO.var_topology_image_resolution,
				                 enumTLO.var_topology_image_origin_horicontal,
				                 enumTLO.var_topology_image_origin_vertical,
				                 enumTLO.var_topology_image_origin_z}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc9InvalidBurstMessage,
				       _crc16AccRestr,
				       _crc32DrBusy,

			       });
			var_temp = 177;
			// Second command 177 registration: the same six topology fields as both request and
			// response.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.const_device_id_null,
				                 enumTLO.var_topology_image_units_code,
				                 enumTLO.var_topology_image_resolution,
				                 enumTLO.var_topology_image_origin_horicontal,
				                 enumTLO.var_topology_image_origin_vertical,
				                 enumTLO.var_topology_image_origin_z}),
			       GetVarArr(new enumTLO[6]{
				                 enumTLO.const_device_id_null,
				                 enumTLO.var_topology_image_units_code,
				                 enumTLO.var_topology_image_resolution,
				                 enumTLO.var_topology_image_origin_horicontal,
				                 enumTLO.var_topology_image_origin_vertical,
				                 enumTLO.var_topology_image_origin_z}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc9InvalidBurstMessage,
				       _crc16AccRestr,
				       _crc32DrBusy,

			       });
			var_temp = 183;
			// Command 183 moves raw buffers and accepts device-not-found and card-mismatch codes.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_183_request_data_array}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_183_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc9DeviceTypeNotCompatibleWithRequest,
				       _crc11DeviceNotFound,
				       _crc12MachtFoundButCardNotValid,
				       _crc30DuplicatedLongTag,
				       _crc32DrBusy,
			       });
			var_temp = 184;
			// Command 184 with the 45-byte request. The registration below binds the same number
			// to the 42-byte variant, with the same response buffer and codes.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_184_request_data_array}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_184_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc8SetNearSuccess,
				       _crc9DeviceTypeNotCompatibleWithRequest,
				       _crc10VariableIndexTooLarge,
				       _crc11DeviceNotFound,
				       _crc12MachtFoundButCardNotValid,
				       _crc13DuplicatedLongTag,
			       });
			var_temp = 184;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_184_request_data_array_off}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_184_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc8SetNearSuccess,
				       _crc9DeviceTypeNotCompatibleWithRequest,
				       _crc10VariableIndexTooLarge,
				       _crc11DeviceNotFound,
				       _crc12MachtFoundButCardNotValid,
				       _crc13DuplicatedLongTag,
			       });
			var_temp = 186;
			// Command 186 sends a five-byte long address and receives the raw variable list.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_long_address_cmd_186_array}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_variables_cmd_186_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc9InvalidBurstMessage,
				       _crc11DeviceNotFound,
				       _crc12MachtFoundButCardNotValid,
			       });
			var_temp = 188;
			// Command 188 moves raw buffers and is the only command here accepting _crc20Busy.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_188_request_data_array}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_188_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc11DeviceNotFound,
				       _crc12MachtFoundButCardNotValid,
				       _crc20Busy,
				       _crc30DuplicatedLongTag,
			       });
			var_temp = 189;
			// Commands 189, 190 and 191 move raw request and response buffers; 190 additionally
			// accepts the invalid-burst-message code.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_189_request_data_array}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_189_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc11DeviceNotFound,
				       _crc12MachtFoundButCardNotValid,
				       _crc30DuplicatedLongTag,
			       });
			var_temp = 190;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_190_request_data_array}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_190_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc9InvalidBurstMessage,
				       _crc11DeviceNotFound,
				       _crc12MachtFoundButCardNotValid,
				       _crc30DuplicatedLongTag,
			       });
			var_temp = 191;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_191_request_data_array}),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_device_cmd_191_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc11DeviceNotFound,
				       _crc12MachtFoundButCardNotValid,
				       _crc30DuplicatedLongTag,
			       });
			var_temp = 231;
			// Command 231 sends the module index and returns it with the diagnostic status and
			// highest-priority diagnosis number.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{
				                 enumTLO.var_module_index}),
			       GetVarArr(new enumTLO[3]{
				                 enumTLO.var_module_index,
				                 enumTLO.var_diagnostic_status,
				                 enumTLO.var_present_highest_priority_diagnosis_number}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc6DevSpec,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });

			var_temp = 512;
			// Command 512 returns the country code and SI-units setting. Command 513 carries both
			// in each direction.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[2]{enumTLO.var_country_code,enumTLO.var_si_units_only}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 513;
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[2]{enumTLO.var_country_code,enumTLO.var_si_units_only}),
			       GetVarArr(new enumTLO[2]{enumTLO.var_country_code,enumTLO.var_si_units_only}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvalidSelection,
				       _crc5TooFewData,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32Busy,
				       _crc33DrInit,
				       _crc34DrRun,
				       _crc35DrDead,
				       _crc36DrConflict
			       });
			var_temp = 164;
			// Command 164 carries the four join keys in both directions and accepts the key-change
			// code 65.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[4]{enumTLO.var_join_key_1,enumTLO.var_join_key_2,enumTLO.var_join_key_3,enumTLO.var_join_key_4}),
			       GetVarArr(new enumTLO[4]{enumTLO.var_join_key_1,enumTLO.var_join_key_2,enumTLO.var_join_key_3,enumTLO.var_join_key_4}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc65KeyChange,
			       });           

			#region Command 773-776
			var_temp = 773;
			// Command 773 carries the network id in both directions. Command 774 returns it with
			// the same code list.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_id}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_id}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc5TooFewData,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc8NetworkIDChangePend,
				       _crc16AccRestr,
				       _crc32DrBusy,
				       _crc33DrInit,
				       _crc34DrRun,
				       _crc35DrDead,
				       _crc36DrConflict,
				       _crc65InvalNetworkID,
			       });

			var_temp = 774;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_id}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc5TooFewData,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc8NetworkIDChangePend,
				       _crc16AccRestr,
				       _crc32DrBusy,
				       _crc33DrInit,
				       _crc34DrRun,
				       _crc35DrDead,
				       _crc36DrConflict,
				       _crc65InvalNetworkID,
			       });
			var_temp = 775;
			// Command 775 carries the network tag in both directions. Command 776 returns it.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_tag}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_tag}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 776;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_tag}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			#endregion

			var_temp = 793;
			// Command 793 carries UTC date and time in both directions. Command 794 returns them.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[2]{enumTLO.var_utc_date,enumTLO.var_utc_time}),
			       GetVarArr(new enumTLO[2]{enumTLO.var_utc_date,enumTLO.var_utc_time}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 794;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[2]{enumTLO.var_utc_date,enumTLO.var_utc_time}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 797;
			// Command 797 carries the radio power in both directions. Command 798 returns it.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_radio_power}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_radio_power}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 798;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{enumTLO.var_radio_power}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });

			var_temp = 814;
			// First command 814 registration: four const_uint1_0 bytes in, the response data out.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[4]{enumTLO.const_uint1_0, enumTLO.const_uint1_0, enumTLO.const_uint1_0, enumTLO.const_uint1_0}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_cmd_814_reponse_data}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc5TooFewData,
				       _crc8SetNear,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 814;
			// Second command 814 registration, with the four-byte raw request and raw response
			// array.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_device_cmd_814_request_data_array}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_device_cmd_814_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc8SetNear,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 816;
			// First command 816 registration: a const_uint1_0 byte and the delete address, echoed
			// in the response.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[2]{enumTLO.const_uint1_0, enumTLO.var_sub_device_delete_longaddress}),
			       GetVarArr(new enumTLO[2]{enumTLO.const_uint1_0, enumTLO.var_sub_device_delete_longaddress}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc7WriteProt,
				       _crc16AccRestr,
				       _crc32DrBusy,
			       });
			var_temp = 816;
			// Second command 816 registration with raw arrays. It adds a device-list-conflict
			// code.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_device_cmd_816_request_data_array}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_device_cmd_816_response_data_array}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2InvSel,
				       _crc5TooFewData,
				       _crc16AccRestr,
				       _crc32DrBusy,
				       _crc66DeviceListConflict
			       });
			var_temp = 817;
			// Command 817 returns the blacklist bit count, current and pending values.
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[3]{enumTLO.var_channel_blacklist_num_bits,
				                                enumTLO.var_channel_blacklist_current,enumTLO.var_channel_blacklist_pending}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 818;
			// Command 818 carries the bit count and pending value in both directions.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[2]{enumTLO.var_channel_blacklist_num_bits,
				                                enumTLO.var_channel_blacklist_pending}),
			       GetVarArr(new enumTLO[2]{enumTLO.var_channel_blacklist_num_bits,
				                                enumTLO.var_channel_blacklist_pending}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 821;
			// Command 821 carries the network access mode in both directions. Command 822 returns
			// it.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_access_mode}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_access_mode}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 822;
			AddCmd((UInt16)(var_temp),
			       null,
			       GetVarArr(new enumTLO[1]{enumTLO.var_network_access_mode}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 835;
			// Command 835 moves the burst message list request and response buffers.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_read_burst_message_list_request}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_read_burst_message_list_response}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 836;
			// Command 836 moves the flush request and response and accepts only success and
			// too-few-data.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_write_flush_device_request}),
			       GetVarArr(new enumTLO[1]{enumTLO.var_write_flush_device_response}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc5TooFewData,
			       });
			var_temp = 840;
			// Command 840 sends the long address and returns it with eight topology figures.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.var_device_longaddress}),
			       GetVarArr(new enumTLO[9]{enumTLO.var_device_longaddress,
				                                enumTLO.var_device_number_of_graphs,
				                                enumTLO.var_device_number_of_frames,
				                                enumTLO.var_device_number_of_links,
				                                enumTLO.var_device_number_of_neighbours,
				                                enumTLO.var_device_communication_latency,
				                                enumTLO.var_device_number_of_joins,
				                                enumTLO.var_device_recent_join_date,
				                                enumTLO.var_device_recent_join_time}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc6DevSpec,
				       _crc32DrBusy,
			       });
			var_temp = 843;
			// Command 843 moves raw buffers with its own invalid-selection code.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.Var_request843}),
			       GetVarArr(new enumTLO[1]{enumTLO.Var_response843}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2Invsel843,
				       _crc5TooFewData,
			       });
			var_temp = 842;
			// Command 842 moves the request and response buffers linked by the refresh relation
			// set up earlier. It accepts property-flag and unknown-unique-id codes.
			AddCmd((UInt16)(var_temp),
			       GetVarArr(new enumTLO[1]{enumTLO.Var_request842}),
			       GetVarArr(new enumTLO[1]{enumTLO.Var_response842}),
			       new CResponseCode []{
				       _crc0Succ,
				       _crc2EndOfList,
				       _crc5TooFewData,
				       _crc8UnsupportedPropertyFlag,
				       _crc9InvalidPropertyFlag,
				       _crc65UnknownUniqueID,
			       });
			#endregion
		}
	}
}
