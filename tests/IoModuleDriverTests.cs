extern alias io;

using System;
using System.IO;
using System.Threading;
using DeviceDriver;
using SDKTYPELIBLib;
using Types;
using Xunit;
using CIntelHex = io::DeviceDriver.CIntelHex;
using IoModuleDriver = io::DeviceDriver.CDeviceDriver;

namespace Tests
{
    /// <summary>The I/O module driver (009) in the host of the driver tests, with a scripted HART device.</summary>
    public class IoModuleDriverTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test gets its own host and driver
        /// and nothing carries over from one test to the next.
        /// </summary>
        readonly DriverTestHost _host = new DriverTestHost();
        readonly IoModuleDriver _driver = new IoModuleDriver();

        /// <summary>
        /// The driver must be started before any test reads or writes a TLO. The host is passed
        /// here, so the commands and messages the driver produces land in that host.
        /// </summary>
        public IoModuleDriverTests()
        {
            _driver.Initialize("module", 0, null, _host);
            _driver.StartDeviceDriver();
        }

        /// <summary>
        /// xUnit calls this after every test, so the driver is disconnected even when an assertion
        /// has failed.
        /// </summary>
        public void Dispose()
        {
            _driver.Disconnect();
        }

        /// <summary>
        /// Resolves a TLO name and then the attribute behind the slot, such as Value, Enums or
        /// method execution. An unknown name gives TLO id 0.
        /// </summary>
        int Attr(string tlo, short slot)
        {
            return _driver.GetTLOAttributeId(_driver.GetTLOId(tlo), slot);
        }

        [Fact]
        public void DataSetHoldsEveryTloTheModuleDtmNames()
        {
            string[] names = { "var_long_tag", "var_short_tag", "var_active_protocol_id", "var_addressing_mode", "var_copy_long_tag_from_ddc_tag",
                "__DDC__CONNECTION_TYPE", "__DDC__DR_DEAD_RETRIES", "__DDC_ADDONS.0.__DDC__HOSTLOCALE", "AddressData", "AddressDataUpdate",
                "DeviceAddressData", "DeviceAddressDataUpdate", "var_sub_device_iocard", "var_sub_device_channel", "var_sub_device_preamble_count",
                "var_sub_device_delimiter", "var_sub_device_expanded_device_type_code", "var_sub_device_id", "var_sub_device_command",
                "var_sub_device_byte_count", "var_sub_device_cmd_0_hart_4_response_data_1", "var_number_of_devices_detected",
                "method_start_scan_silent", "label_function_reset", "label_function_lock_unlock", "label_function_update_firmaware",
                "label_function_set_dtm_addresses", "label_function_set_device_addresses", "label_function_device_dtm_info",
                "label_function_self_test", "label_function_about", "label_wired_scan_not_supported", "standardModuleOfflinePrint",
                "standardModuleOnlinePrint", "standardModuleDiagnosisPrint", "menu_device_dtm_info",
                // and the burst and event dialogs of 011 (message 9, event 4, their last status masks)
                "menu_process_monitoring_control_9", "var_burst_trigger_mode_code_9", "var_burst_device_variable_code_valvabex_7_9",
                "menu_event_notification_control_4", "var_event_mask_standardized_status_3_4", "var_event_mask_device_specific_status_16_4" };

            foreach (string name in names)
            {
                // GetTLOId returns 0 for a name the data set lacks, so the failing name is passed
                // as the message.
                Assert.True(_driver.GetTLOId(name) != 0, name);
            }
            tAttributeFlags attrFlags;
            tParamFlags paramFlags;
            // Slot 0 of a label is its text, which is read offline here.
            IAttrValueStringId label = (IAttrValueStringId)_driver.StartObserve(Attr("label_function_update_firmaware", 0), eOnOfflineIdx.Offline, null, out attrFlags, out paramFlags);
            Assert.Equal("Update Firmware", label.GetValue());
        }

        [Fact]
        public void ConnectionTypeListsTheValuesTheDtmWrites()
        {
            tAttributeFlags attrFlags;
            tParamFlags paramFlags;
            IAttrValueEnumList items = (IAttrValueEnumList)_driver.StartObserve(Attr("__DDC__CONNECTION_TYPE", (short)DeviceDriverAccess.Functions.eAttrVariable.Enums),
                eOnOfflineIdx.Offline, null, out attrFlags, out paramFlags);

            // 014 writes 0 (unknown), 1 (wired loop) and 2 (wireless).
            Assert.Equal(3, items.GetItemCount());
            // Index 2 holds the third value, 2 (wireless), so the list order follows the values 0,
            // 1, 2.
            Assert.Equal(2u, items.GetItem_Value(2));
        }

        [Fact]
        public void BurstSubDeviceListFollowsTheDetectedSubDevices()
        {
            // With one device detected, entry 1 stays enabled and the entry after it is hidden.
            _driver.ValueMenuItemSetValue(Attr("var_number_of_devices_detected", (short)DeviceDriverAccess.Functions.eAttrVariable.Value), eOnOfflineIdx.Offline, (ushort)1, null);
            tAttributeFlags attrFlags;
            tParamFlags paramFlags;

            CAttrVarEnums items = (CAttrVarEnums)_driver.StartObserve(Attr("var_burst_sub_device_index_0", (short)DeviceDriverAccess.Functions.eAttrVariable.Enums),
                eOnOfflineIdx.Offline, null, out attrFlags, out paramFlags);

            // Sub-devices 0 and 1 and, as the message still reports for it, the module itself (0xFFFF).
            Assert.Equal(tListItemFlags.it_flags_Enabled, items.GetItem_Flags(1));
            Assert.Equal(tListItemFlags.it_flags_Hidden, items.GetItem_Flags(2));
            // The entry at index 6 carries the module's own value 0xFFFF and stays enabled next to
            // the sub-devices.
            Assert.Equal(0xFFFFu, items.GetItem_Value(6));
            Assert.Equal(tListItemFlags.it_flags_Enabled, items.GetItem_Flags(6));
        }

        static string WriteHex(params string[] lines)
        {
            // GetTempFileName already creates the file, and the caller deletes it.
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            return path;
        }

        [Fact]
        public void IntelHexReaderSplitsAFileIntoItsBlocks()
        {
            string path = WriteHex(
                ":020000040001F9",
                ":10000000000102030405060708090A0B0C0D0E0F78",
                ":0400100010111213A6",
                ":0280000055AA7F",
                ":00000001FF");

            // The reader takes the file's text, not its path, so the file can go before the
            // checks.
            CIntelHex hex = new CIntelHex(File.ReadAllText(path));
            File.Delete(path);

            Assert.True(hex.Valid);
            Assert.Equal(2, hex.Count);
            uint address;
            byte[] data;
            hex.GetDataBlock(0, out address, out data);
            // The type 04 record sets the upper address to 0x0001, so offsets 0 and 0x10 become
            // 0x10000 and 0x10010. These two records are contiguous and merge into one 20-byte
            // block ending in 0x13.
            Assert.Equal(0x10000u, address);
            Assert.Equal(20, data.Length);
            Assert.Equal(0x13, data[19]);
            hex.GetDataBlock(1, out address, out data);
            // The record at 0x8000 does not join the first block and starts a second one at
            // 0x10000 + 0x8000 = 0x18000.
            Assert.Equal(0x18000u, address);
            Assert.Equal(new byte[] { 0x55, 0xAA }, data);
            // Offset 16 of block 0, at most 64 bytes, gives the 4 bytes left in the block
            // (16..19).
            hex.GetDataSection(0, 16, 64, out data);
            Assert.Equal(new byte[] { 0x10, 0x11, 0x12, 0x13 }, data);
            // Offset 20 is the block's length, so there is nothing left to return and data is
            // null.
            hex.GetDataSection(0, 20, 64, out data);
            Assert.Null(data);
        }

        [Fact]
        public void IntelHexReaderRefusesARecordShorterThanItsLength()
        {
            // The second record declares 2 data bytes but ends after one, with no checksum.
            CIntelHex hex = new CIntelHex(":0280000055AA7F\n:0280020055");

            Assert.False(hex.Valid);
            Assert.Equal(2, hex.Line);
        }

        [Fact]
        public void FirmwareUpdateStopsAtTheBadLineOfItsFile()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "fw010000-0002.hex");
            // On the second record the checksum is 00, while 02+80+02+00+55+AA = 0x183 needs 7D.
            File.WriteAllLines(file, new[] { ":0280000055AA7F", ":0280020055AA00" });
            _host.Responses[0] = new byte[] { 0, 0, 254, 0, 0, 5, 7, 1 };    // device revision 1
            _host.Responses[172] = new byte[] { 0, 0, 0, 0, 0, 1 };         // firmware version 1
            // The user level is set offline before the connection goes online.
            _driver.ValueMenuItemSetValue(Attr("__DDC__FDTUserLevel", (short)DeviceDriverAccess.Functions.eAttrVariable.Value), eOnOfflineIdx.Offline, 2, null);
            _driver.OnConnectionStatusChange("bus", enumSDKConnectionState.enumSDKConnectionState_ONLINE);
            _driver.ValueMenuItemSetValue(Attr("var_firmware_update_file_ftp_url", (short)DeviceDriverAccess.Functions.eAttrVariable.Value), eOnOfflineIdx.online, "file://" + file, null);
            // The method runs asynchronously, and its completion callback is the only signal that
            // it has ended.
            ManualResetEvent finished = new ManualResetEvent(false);

            _driver.MethodMenuItemExecute(Attr("method_update_firmware", (short)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_execution),
                eOnOfflineIdx.online, s => finished.Set());

            Assert.True(finished.WaitOne(5000));
            Directory.Delete(folder, true);
            // Only the reads of commands 0 and 172 go out. The parse error stops the update before
            // anything is written to the device.
            Assert.Equal(new ushort[] { 0, 172 }, _host.Sent.ToArray());
            Assert.Contains(_host.Messages, m => m.StartsWith("Intel hex data parse error in line:2"));
        }

        [Fact]
        public void WritingAnOfflineBurstSendsItsCommandsInOrder()
        {
            foreach (ushort cmd in new ushort[] { 102, 103, 104, 107, 108, 109 })
            {
                // Each command the write may send gets a two-byte reply of zeros.
                _host.Responses[cmd] = new byte[] { 0, 0 };
            }
            _driver.ValueMenuItemSetValue(Attr("__DDC__FDTUserLevel", (short)DeviceDriverAccess.Functions.eAttrVariable.Value), eOnOfflineIdx.Offline, 2, null);
            _driver.ValueMenuItemSetValue(Attr("var_burst_mode_control_code_0", (short)DeviceDriverAccess.Functions.eAttrVariable.Value), eOnOfflineIdx.Offline, (byte)4, null);
            _driver.OnConnectionStatusChange("bus", enumSDKConnectionState.enumSDKConnectionState_ONLINE);
            ManualResetEvent finished = new ManualResetEvent(false);
            eMethodExecStatus result = eMethodExecStatus.idle;

            _driver.MethodMenuItemExecute(Attr("method_write_offline_burst_0", (short)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_execution),
                eOnOfflineIdx.online, s => { result = s; finished.Set(); });

            // On a timeout, the message lists the commands sent so far.
            Assert.True(finished.WaitOne(5000), string.Join(",", _host.Sent));
            Assert.Equal(eMethodExecStatus.OK, result);
            // The exact order is checked: 109 both first and last, with 103 before 104.
            Assert.Equal(new ushort[] { 109, 108, 107, 103, 104, 109 }, _host.Sent.ToArray());
        }
    }
}
