/*
 * Runs a gateway DTM end to end inside an FDT frame, against an external HART-IP device process.
 * The constructor opens the HART-IP DTM. Each test calls Start, which launches the device process,
 * opens the gateway DTM, gives it the process's address and files it below the HART-IP DTM's
 * channel. Frame steps then run through Step, and each test checks two records: the frame log
 * collected in `log`, and the HART command numbers the process prints, collected in `deviceLines`.
 * xUnit builds a new instance for every test, so each fact gets its own frame and process, and
 * Dispose tears both down afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FdtFrame;
using Jigfdt.Fdt100;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The backplane DTM (012, driver 008) under the frame stand-in as the child of the HART-IP DTM (010) on its
    /// channel, against the HART-IP device stand-in as a gateway with two I/O modules, on 127.0.0.37.
    /// </summary>
    public class GatewayRunTests : IDisposable
    {
        /// <summary>
        /// Fixed command line for the device process; Start appends `--device-type` and any extra
        /// options. The two comma-separated `--sub-devices` entries come back in the assertions:
        /// the first entry's 3, 0 and 93 appear as IOCard, Channel and ManufacturerId. Its 1:2:3
        /// appear as the KPI coordinates. MOD-3 and MOD-4 are the long tags, and 0x101 and 0x102
        /// surface as the long addresses 0000000101 and 0000000102.
        /// </summary>
        private const string Gateway = "--ip 127.0.0.37 --manufacturer 93 --device-id 0x37 --tag GW-37 --message BACKPLANE"
                                       + " --sub-devices 3:0:93:0:0x101:MOD-3:1:2:3,4:1:93:0:0x102:MOD-4";
        /// <summary>
        /// Hex data sent with command 77 through the module child in the slot test; only the prefix
        /// of the answer is checked.
        /// </summary>
        private const string Module = "0300058200000001010000";

        /// <summary>
        /// Every line logged by the steps and the frame; Step counts its lines before a step so it
        /// can find the new ones afterwards.
        /// </summary>
        private readonly StringBuilder log = new StringBuilder();
        /// <summary>
        /// Standard-output lines of the device process, appended from the process's asynchronous
        /// reader, so every access takes a lock on this list.
        /// </summary>
        private readonly List<string> deviceLines = new List<string>();
        private readonly DtmSteps steps;
        private readonly FdtFrame.Frame frame;
        /// <summary>
        /// Opened in the constructor and released last; its channel is the parent of the gateway
        /// DTM.
        /// </summary>
        private readonly IDtm hartIp;
        /// <summary>
        /// Stays null until Start runs, which is why Dispose checks it.
        /// </summary>
        private IDtm gateway;
        private Process device;

        public GatewayRunTests()
        {
            // Appends under the same lock that Log() takes, so a read never sees the builder while
            // it is being appended.
            this.steps = new DtmSteps(line => { lock (this.log) this.log.AppendLine(line); });
            // The frame gets the steps' Log delegate, so frame and step messages land in one
            // builder and in one order.
            this.frame = new FdtFrame.Frame(this.steps.Log);
            this.hartIp = this.frame.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZenbeFen.HARTIPCommDTM.dll"), "ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain", "HARTIP", null);
        }

        /// <summary>
        /// Releases the gateway before the HART-IP DTM on whose channel it sits, then ends the
        /// device process.
        /// </summary>
        public void Dispose()
        {
            if (this.gateway != null)
            {
                this.frame.Release(this.gateway);
            }
            this.frame.Release(this.hartIp);
            if (this.device != null)
            {
                // Kill followed by WaitForExit makes sure the process is gone before the next test
                // starts another one with the same `--ip`.
                this.device.Kill();
                this.device.WaitForExit();
            }
        }

        /// <summary>Starts the gateway stand-in (device type as given), opens 012 with its address and files it
        /// below 010's channel.</summary>
        private void Start(string deviceType = "0x5DD4", string options = "")
        {
            // UseShellExecute must be false for RedirectStandardOutput to work; the device type
            // and options follow the shared Gateway arguments.
            this.device = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HartIpDevice.exe"),
                Gateway + " --device-type " + deviceType + " " + options) { UseShellExecute = false, RedirectStandardOutput = true });
            // A null Data marks the end of the stream and is not stored.
            this.device.OutputDataReceived += (sender, e) => { lock (this.deviceLines) if (e.Data != null) this.deviceLines.Add(e.Data); };
            // Reading starts only after the handler is attached, so no early line is missed.
            this.device.BeginOutputReadLine();
            // Waits at most 100 × 50 ms = 5 s for the first output line, taken as a sign that the
            // process is up. If none comes, Start goes on anyway and later steps fail.
            for (int i = 0; i < 100 && this.DeviceOutput().Length == 0; i++)
            {
                Thread.Sleep(50);
            }
            this.gateway = this.frame.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DDFDTFrameWork.Gateway.dll"), "DDFDTFrameWork.DDFDTFrameWorkMain", "GW", null);
            // The address is set before the DTM is filed below the channel; the first test expects
            // the SetCommunication call to have happened by the time Start returns.
            this.Step("set", "var_tcpudp_address", "127.0.0.37");
            // Channel is asked with a null name for the HART-IP DTM's channel. AddChild must
            // return true, or the test stops here.
            Assert.True(this.frame.AddChild(this.hartIp, this.frame.Channel(this.hartIp, null), "GW", this.gateway));
        }

        /// <summary>Runs one frame step on the gateway DTM; the last line it logged of its result.</summary>
        private string Step(params string[] words)
        {
            // `i` starts at 1 because words[0] is the step name. `before` counts the log lines so
            // far: Split yields one extra element after the final newline, hence the −1. For
            // example, "a\nb\n" splits into three parts, so before is 2.
            int i = 1, before = this.Log().Split('\n').Length - 1;
            // Run reads its arguments through the two delegates: one returns the next word and
            // advances `i`, the other says whether any remain. Step("set", "var_x", "7", "online")
            // therefore hands over var_x, 7 and online in turn.
            Assert.True(this.steps.Run(this.gateway, "GW", words[0], () => words[i++], () => i < words.Length));
            // Result lines start with "GetDocumentation" for document steps, and otherwise with
            // the step name, a space and the first argument, as in "read var_message". A step
            // without arguments, such as "upload ", keeps the trailing space.
            string result = words[0] == "document" ? "GetDocumentation" : words[0] + " " + (words.Length > 1 ? words[1] : "");
            string[] lines = this.Log().Split('\n').Skip(before).ToArray();
            // The last matching line is taken, so earlier lines of the same step do not count.
            // TrimEnd removes the '\r' that AppendLine's Windows newline leaves after splitting on
            // '\n'. The result is empty when nothing matches.
            return (lines.LastOrDefault(line => line.StartsWith(result)) ?? "").TrimEnd();
        }

        private string[] DeviceOutput()
        {
            // Copies the list under the lock, so callers can enumerate it while the reader keeps
            // adding lines.
            lock (this.deviceLines)
            {
                return this.deviceLines.ToArray();
            }
        }

        /// <summary>The HART commands the device answered, in order.</summary>
        private int[] Commands()
        {
            // Parses the second space-separated word of each "command ..." line, so "command 77
            // ..." gives 77. A non-numeric word makes int.Parse throw.
            return this.DeviceOutput().Where(l => l.StartsWith("command ")).Select(l => int.Parse(l.Split(' ')[1])).ToArray();
        }

        private string Log()
        {
            // Snapshot of the whole log, taken under the same lock as the appends.
            lock (this.log)
            {
                return this.log.ToString();
            }
        }

        [Fact]
        public void FollowsTheFdtSequenceBelowTheHartIpChannel()
        {
            this.Start();

            // SetCommunication is logged while AddChild runs inside Start; no step is needed for
            // it.
            Assert.Contains("SetCommunication GW: True", this.Log());
            Assert.Contains("name=\"LBFBBackplanePFFdtFW\"", ((IDtmInformation)this.gateway).GetInformation());
            Assert.Contains("deviceTypeId=\"212\"", ((IDtmParameter)this.gateway).GetParameters("FDT"));
            Assert.Contains("progId=\"ZenbeFen.AboutBox.LBFBModuleAboutBox\"", this.gateway.GetFunctions(""));
        }

        [Fact]
        public void ConnectValidatesTheGatewayAndUpAndDownloadFinish()
        {
            this.Start();

            // Each step logs its finish with a running number, so the upload is step 1 and the
            // download step 2.
            this.Step("upload");
            this.Step("download");

            Assert.Contains("OnUploadFinished GW upload-1: True", this.Log());
            Assert.Contains("OnDownloadFinished GW download-2: True", this.Log());
            // The first three commands are those of connecting. Later tests Skip(3) them before
            // checking the commands of their own steps.
            Assert.Equal(new[] { 0, 0, 106 }, this.Commands().Take(3));
        }

        [Fact]
        public void AGatewayOfAnotherManufacturerIsRefused()
        {
            // Started with a device type other than the default, so the connect check fails.
            this.Start("0x11D4");

            Assert.EndsWith("(ComError)", this.Step("read", "var_message").TrimEnd());

            // Wait is given the text to look for and a 5000 ms limit; the line it returns must
            // hold both the expected and the read manufacturer id.
            Assert.Contains("Invalid Manufacturer Id: DTM expects=93, read=17", this.steps.Wait("Invalid Manufacturer Id", 5000));
            // No command 106 reached the device, so the connect sequence stopped before that
            // command.
            Assert.DoesNotContain(106, this.Commands());

            // the next read asks for the connection again
            Func<int> sessions = () => this.DeviceOutput().Count(line => line.StartsWith("session initiate"));
            int before = sessions();
            Assert.EndsWith("(ComError)", this.Step("read", "var_message").TrimEnd());
            // Device output arrives asynchronously, so this polls for up to 5 s before checking.
            for (int i = 0; i < 100 && sessions() == before; i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(sessions() > before);
        }

        [Fact]
        public void ReadsTheGatewaysVariables()
        {
            this.Start();

            Assert.StartsWith("read var_message: BACKPLANE ", this.Step("read", "var_message"));
            Assert.StartsWith("read var_long_tag: GW-37 ", this.Step("read", "var_long_tag"));
        }

        [Fact]
        public void InstrumentListNamesTheSubDevicesFromTheIniFile()
        {
            this.Start();

            Assert.Equal("method method_read_instrument_list: OK", this.Step("method", "method_read_instrument_list"));
            string list = this.Step("read", "var_instrument_item_list");

            Assert.Contains("IOCard=\"3\" Channel=\"0\" CommunicationStatus=\"0\" ManufacturerId=\"93\" ManufacturerName=\"Dordevel+Quadalio\" DeviceTypeName=\"LBFB IO Module\"", list);
            Assert.Contains("LongTag=\"MOD-4\"", list);
            // After connecting, the instrument list costs four command 145s and one command 77.
            Assert.Equal(new[] { 145, 145, 145, 145, 77 }, this.Commands().Skip(3));
        }

        [Fact]
        public void ScanListRefreshReadsTheEntriesWithoutTheCommand0Pass()
        {
            this.Start();

            Assert.Equal("method method_refresh_scan_list: OK", this.Step("method", "method_refresh_scan_list"));
            Assert.Contains("LongTag=\"MOD-4\"", this.Step("read", "var_instrument_item_list"));
            // The same four 145s as the instrument list, without its trailing 77.
            Assert.Equal(new[] { 145, 145, 145, 145 }, this.Commands().Skip(3));
        }

        [Fact]
        public void TopologyAndKpiListReadEachSubDevice()
        {
            this.Start();
            // The instrument list is read first, so the topology and KPI methods have sub-devices
            // to work on.
            this.Step("method", "method_read_instrument_list");

            Assert.Equal("method method_read_topology_upload: OK", this.Step("method", "method_read_topology_upload"));
            Assert.Equal("method method_read_kpi_list: OK", this.Step("method", "method_read_kpi_list"));
            string kpi = this.Step("read", "var_device_kpi_list_print");

            Assert.Contains("LongTag=\"MOD-3\"", kpi);
            Assert.Contains("Xcoordinate=\"1\" Ycoordinate=\"2\" Zcoordinate=\"3\"", kpi);
            Assert.Contains("Reliability=\"100\"", kpi);
            // `[^>]*` keeps the match inside MOD-4's opening tag and its directly following
            // KPIList, so MOD-3's KPI data cannot satisfy this check.
            Assert.Matches("LongTag=\"MOD-4\"[^>]*><KPIList [^>]*Reliability=\"100\"", kpi);
            // Three command 176s are expected in all for these steps.
            Assert.Equal(3, this.Commands().Count(c => c == 176));
        }

        [Fact]
        public void JoinKeyIsWrittenAndTheGatewayReset()
        {
            this.Start();
            this.Step("dialogs", "off");
            // The extra "online" word goes to the set step as its third argument.
            this.Step("set", "var_join_key_1", "7", "online");

            Assert.Equal("method method_join_network: OK", this.Step("method", "method_join_network"));
            Assert.Equal("method method_reset: OK", this.Step("method", "method_reset"));

            Assert.Contains("The new Join Key has been written successfully.", this.Log());
            // Join then reset: 164, 135, 164, 192 and 42 after the three connect commands.
            Assert.Equal(new[] { 164, 135, 164, 192, 42 }, this.Commands().Skip(3));

            // a key of zero is not written, and the user is told so
            this.Step("set", "var_join_key_1", "0", "online");
            // Only log text written after this point is searched, so the success message from the
            // first run cannot satisfy the check.
            int from = this.Log().Length;
            Assert.Equal("method method_join_network: OK", this.Step("method", "method_join_network"));
            Assert.Contains("The join key is zero. Nothing has been written.", this.Log().Substring(from));
            // The second join adds only 164 and 135, the writing commands after them do not
            // follow.
            Assert.Equal(new[] { 164, 135, 164, 192, 42, 164, 135 }, this.Commands().Skip(3));
        }

        [Fact]
        public void ThePrintsListTheirMenusWithTheDevicesValuesAndTheEngineeringMenu()
        {
            this.Start();
            // Engineering mode is switched on first; the offline print must then contain the
            // Engineering menu.
            this.Step("set", "var_engineering_mode", "1");

            string offline = this.Step("document", "4");
            Assert.Contains("<DocumentVariables fdt:name=\"LBFBBackplanePFFdtFW\"><DocumentVariables fdt:name=\"Offline Parameterization\"><DocumentVariables fdt:name=\"Identification\">", offline);
            Assert.Contains("<DocumentVariables fdt:name=\"Engineering\"><DocumentVariables fdt:name=\"Instrument List\"", offline);
            // The online print carries values read from the device, matching the `--tag` and
            // `--message` of the process.
            string online = this.Step("document", "2");
            Assert.Contains("<DocumentVariable fdt:name=\"Long Tag\" fdt:display=\"GW-37\" />", online);
            Assert.Contains("<DocumentVariable fdt:name=\"Message\" fdt:display=\"BACKPLANE\" />", online);
            Assert.Contains("<DocumentVariables fdt:name=\"Diagnostics\">", this.Step("document", "9"));
        }

        [Fact]
        public void ModuleOnASlotGetsItsAddressAndTheTopologyExportListsIt()
        {
            this.Start();
            // The module child is built from module-device.xml in the output directory and logs
            // into the same log.
            var module = new ChildDevice(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "module-device.xml")), this.steps.Log);

            // Slot 3 matches the IOCard of the first sub-device entry, MOD-3.
            Assert.True(this.frame.AddChild(this.gateway, this.frame.Channel(this.gateway, "Slot 3"), "MOD-3", module));
            this.Step("set", "var_trigger_dtm_item_list_read", "1");
            string list = "";
            // Polls until MOD-3 shows up, at most 100 rounds of 50 ms plus one read step each.
            for (int i = 0; i < 100 && !list.Contains("MOD-3"); i++)
            {
                Thread.Sleep(50);
                list = this.Step("read", "var_dtm_item_list", "offline");
            }

            // Filing the module below "Slot 3" gave it slave address 3.
            Assert.Contains("<SlaveAddress slaveAddress=\"3\" />", ((IDtmParameter)module).GetParameters("FDT"));
            Assert.Contains("<fdt:EnumeratorEntry index=\"243\" name=\"4818487A-0886-41DC-9055-3ADDA2773280\" />", ((IDtmParameter)module).GetParameters("FDT"));
            Assert.Contains("Index=\"1\" ParentIndex=\"0\" Wireless=\"true\" ProjectTag=\"MOD-3\" ManufacturerId=\"93\" DeviceTypeId=\"0\" PollingAddress=\"3\"", list);
        }

        [Fact]
        public void SlotCarriesAModulesCommandAndItsScanFindsTheModule()
        {
            this.Start();
            var module = new ChildDevice(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "module-device.xml")), this.steps.Log);
            this.frame.AddChild(this.gateway, this.frame.Channel(this.gateway, "Slot 3"), "MOD-3", module);

            Assert.Contains("<ConnectResponse", module.ConnectTag(ChildDevice.LbfbProtocolId, "MOD-3"));
            // Command 77 is sent through the gateway with the Module data.
            string answer = module.Transaction(77, Module);
            // Scans "Slot 4" with a 30000 ms limit; the result must name the module's long tag.
            string scan = this.frame.Scan(this.frame.Channel(this.gateway, "Slot 4"), ChildDevice.LbfbProtocolId, 30000);

            Assert.Contains("byteArray=\"030086000000010100180000FE", answer);
            Assert.Contains("<CommandResponse value=\"0\"/>", answer);
            Assert.Contains("ident:longTag=\"LBFB IO Module\"", scan);
            // 77 comes from the module transaction; 74, 84 and 84 come from the scan.
            Assert.Equal(new[] { 77, 74, 84, 84 }, this.Commands().Skip(3));
        }

        [Fact]
        public void BusyGatewayIsAskedAgainEveryHalfSecond()
        {
            // The `--busy` option makes the process answer command 12 as busy; the read still ends
            // with the message.
            this.Start(options: "--busy 12:3:33");

            Assert.StartsWith("read var_message: BACKPLANE ", this.Step("read", "var_message"));

            // The device's line of the answer reaches the test a moment after the answer.
            for (int i = 0; i < 100 && this.Commands().Length < 7; i++)
            {
                Thread.Sleep(50);
            }
            Assert.Equal(new[] { 12, 12, 12, 12 }, this.Commands().Skip(3));
        }

        [Fact]
        public void RetryDialogAfterTheBusyLimitAbortsWithAFlush()
        {
            this.Start(options: "--busy 12:1000:33");
            // The read runs on a pool thread, since it does not return until the retry dialog is
            // closed.
            Task<string> read = Task.Run(() => this.Step("read", "var_message"));
            Form dialog = null;
            // Polls Application.OpenForms every 100 ms, at most 900 times, which is about 90 s,
            // for the retry form.
            for (int i = 0; i < 900 && dialog == null; i++)
            {
                Thread.Sleep(100);
                dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is DDFDTFrameWork.frmRetry);
            }
            Assert.NotNull(dialog);

            // Invoke runs the click on the dialog's own UI thread. Find with `true` searches
            // nested controls, and [0] throws if no btAbort exists.
            dialog.Invoke((Action)(() => ((Button)dialog.Controls.Find("btAbort", true)[0]).PerformClick()));

            Assert.True(read.Wait(10000));
            Assert.EndsWith("(ComError)", read.Result.TrimEnd());
            // Between 120 and 130 busy command 12s were sent before the abort, and the last
            // command was 106.
            Assert.InRange(this.Commands().Count(c => c == 12), 120, 130);
            Assert.Equal(106, this.Commands().Last());
        }


        // 008's list methods: the list as 012's screens set it, run, read back from the gateway.
        private const string ListHead = "<InstrumentItemList xmlns=\"http://tempuri.org/controllist.xsd\"><InstrumentItems IOCard=\"251\" Channel=\"0\" ExpandedDeviceTypeCode=\"24020\" DeviceId=\"55\" LongTag=\"GW-37\"/>";

        [Fact]
        public void WhiteListHoldsTheTransferredDevicesButTheDeletedOne()
        {
            this.Start();
            this.Step("dialogs", "off");
            this.Step("method", "method_read_instrument_list");

            Assert.Equal("method method_transfer_to_whitelist: OK", this.Step("method", "method_transfer_to_whitelist"));
            // The long address picks the device to delete, here MOD-3's 0000000101, which is then
            // read back as inactive.
            this.Step("set", "var_device_longaddress_hex", "0000000101", "online");
            Assert.Equal("method method_delete_from_white_list: OK", this.Step("method", "method_delete_from_white_list"));
            Assert.Equal("method method_read_white_list: OK", this.Step("method", "method_read_white_list"));
            string list = this.Step("read", "var_instrument_item_list");

            Assert.Matches("LongTag=\"MOD-3\"[^>]*><WhiteListStatus Active=\"false\"", list);
            Assert.Matches("LongTag=\"MOD-4\"[^>]*><WhiteListStatus Active=\"true\"", list);
        }

        [Fact]
        public void ShadowListBecomesTheInstrumentListAndNoListIsAnError()
        {
            this.Start();
            this.Step("dialogs", "off");

            // With no list set, writing the shadow list fails.
            Assert.Equal("method method_write_shadow_list: Error", this.Step("method", "method_write_shadow_list"));
            // Two entries on slot 3, the second on channel 1 with its own long tag.
            this.Step("set", "var_instrument_item_list", ListHead + "<InstrumentItems IOCard=\"3\" Channel=\"0\" ExpandedDeviceTypeCode=\"0\" DeviceId=\"257\" LongTag=\"MOD-3\"/>"
                + "<InstrumentItems IOCard=\"3\" Channel=\"1\" ExpandedDeviceTypeCode=\"0\" DeviceId=\"262\" LongTag=\"MOD-3B\"/></InstrumentItemList>", "online");
            Assert.Equal("method method_write_shadow_list: OK", this.Step("method", "method_write_shadow_list"));
            this.Step("method", "method_read_instrument_list");
            string list = this.Step("read", "var_instrument_item_list");

            Assert.Contains("IOCard=\"3\" Channel=\"1\" CommunicationStatus=\"0\" ManufacturerId=\"0\"", list);
            Assert.Contains("LongTag=\"MOD-3B\"", list);
            // The shadow list replaced the device's list, so MOD-4 no longer appears.
            Assert.DoesNotContain("MOD-4", list);

            // An empty list fails like no list at all.
            this.Step("set", "var_instrument_item_list", "", "online");
            Assert.Equal("method method_write_shadow_list: Error", this.Step("method", "method_write_shadow_list"));
        }

        [Fact]
        public void ModBusMapIsWrittenAndReadBack()
        {
            this.Start();
            // Unlike the other set steps, this one passes no "online" word.
            this.Step("set", "var_instrument_item_list", ListHead + "<InstrumentItems IOCard=\"3\" Channel=\"0\" ExpandedDeviceTypeCode=\"0\" DeviceId=\"257\" LongTag=\"MOD-3\">"
                + "<ModBusList RegisterType=\"4\" RegisterNumber=\"100\" InformationCode=\"1\" MappingCode=\"0\" SwapOption=\"1\"/></InstrumentItems></InstrumentItemList>");

            Assert.Equal("method method_write_modbus_list_holding_register: OK", this.Step("method", "method_write_modbus_list_holding_register"));
            this.Step("method", "method_read_instrument_list");
            Assert.Equal("method method_read_modbus_list: OK", this.Step("method", "method_read_modbus_list"));

            // The ModBus map written for MOD-3 is read back unchanged.
            Assert.Matches("LongTag=\"MOD-3\"[^>]*><ModBusList RegisterType=\"4\" RegisterNumber=\"100\" InformationCode=\"1\" MappingCode=\"0\" SwapOption=\"1\"", this.Step("read", "var_instrument_item_list"));
        }

        [Fact]
        public void SubstitutionValuesAreWrittenAndReadBack()
        {
            this.Start();
            this.Step("dialogs", "off");
            this.Step("method", "method_read_instrument_list");
            string value = "<SubstitutionValueCode>UserDefined</SubstitutionValueCode>";
            // The stale thresholds and the user-defined values for loop current and the four
            // variables are written for MOD-3.
            this.Step("set", "var_instrument_item_list", ListHead + "<InstrumentItems IOCard=\"3\" Channel=\"0\" ExpandedDeviceTypeCode=\"0\" DeviceId=\"257\" LongTag=\"MOD-3\">"
                + "<SubstitutionValues WarningStaleThreshold=\"200\" ErrorStaleThreshold=\"400\"><LoopCurrent UserDefined=\"4\">" + value + "</LoopCurrent><PV UserDefined=\"4.5\">" + value
                + "</PV><SV UserDefined=\"0\">" + value + "</SV><TV UserDefined=\"0\">" + value + "</TV><QV UserDefined=\"0\">" + value + "</QV></SubstitutionValues></InstrumentItems></InstrumentItemList>", "online");

            Assert.Equal("method method_write_substitution_values: OK", this.Step("method", "method_write_substitution_values"));
            this.Step("method", "method_read_instrument_list");
            Assert.Equal("method method_read_substitution_values: OK", this.Step("method", "method_read_substitution_values"));
            string list = this.Step("read", "var_instrument_item_list");

            Assert.Contains("<SubstitutionValues WarningStaleThreshold=\"200\" ErrorStaleThreshold=\"400\"><LoopCurrent UserDefined=\"4\">" + value + "</LoopCurrent><PV UserDefined=\"4.5\">", list);
        }
        // 008's wireless network methods, each after what 012's screens do first.

        [Fact]
        public void DiagnosticBitsAreResetThroughTheExpandedCommands()
        {
            this.Start();
            this.Step("dialogs", "off");
            // Status 2 reads 3 before the reset and 0 after it.
            Assert.StartsWith("read var_device_specific_status_2: 3 ", this.Step("read", "var_device_specific_status_2"));

            this.Step("method", "method_reset_diagnostic_bits");

            Assert.Contains("Method finished with success.", this.Log());
            Assert.StartsWith("read var_device_specific_status_2: 0 ", this.Step("read", "var_device_specific_status_2"));
            // Full command trace of the reset method after connecting.
            Assert.Equal(new[] { 48, 814, 48, 48, 0, 38, 84, 48, 48 }, this.Commands().Skip(3));
        }

        [Fact]
        public void DownstreamPeriodWrittenIsReadBack()
        {
            this.Start();
            this.Step("method", "method_read_instrument_list");
            // The same text is written and expected back verbatim after reading.
            string period = "<DiscreteDeviceDownstreamPeriods><DownstreamMessageNumber>0</DownstreamMessageNumber><DownstreamPublishingPeriod>32000</DownstreamPublishingPeriod>"
                            + "<IndexOfFirstDiscreteVariable>2</IndexOfFirstDiscreteVariable><NumberOfDiscreteVariables>3</NumberOfDiscreteVariables></DiscreteDeviceDownstreamPeriods>";
            this.Step("set", "var_instrument_item_list", "<InstrumentItemList xmlns=\"http://tempuri.org/controllist.xsd\"><InstrumentItems IOCard=\"251\" LongTag=\"GW-37\"/>"
                      + "<InstrumentItems IOCard=\"3\" Channel=\"0\" DeviceId=\"257\" LongTag=\"MOD-3\">" + period + "</InstrumentItems></InstrumentItemList>", "online");

            Assert.Equal("method method_write_downstream_periods: OK", this.Step("method", "method_write_downstream_periods"));
            this.Step("method", "method_read_instrument_list");
            this.Step("method", "method_read_downstream_periods");

            Assert.Contains(period, this.Step("read", "var_instrument_item_list"));
            // Only commands above 180 are checked: one 184 for the write, then one 183 for the
            // read.
            Assert.Equal(new[] { 184, 183 }, this.Commands().Where(c => c > 180));
        }

        [Fact]
        public void CoordinatesWrittenAreReadBackAndAnEmptyListIsRefused()
        {
            this.Start();
            this.Step("dialogs", "off");
            // Run once before any coordinate is set, it writes nothing and says so in the log.
            this.Step("method", "method_write_coordinate");
            Assert.Contains("The coordinate list is empty. Nothing has been written.", this.Log());
            this.Step("method", "method_read_instrument_list");
            // "MOD-4" is padded with NULs to 32 bytes, and each byte is written as two hex digits:
            // 4D4F442D34 followed by 54 zeros, 64 characters in all.
            string tag = string.Concat(Encoding.ASCII.GetBytes("MOD-4".PadRight(32, '\0')).Select(b => b.ToString("X2")));
            this.Step("set", "var_coordinate", "<DeviceList xmlns=\"http://tempuri.org/controllist.xsd\"><Device LongTag=\"MOD-4\" LongTagHex=\"" + tag
                      + "\" IOCard=\"4\" Channel=\"1\" Unitscode=\"45\" Range=\"1\" Xcoordinate=\"7.5\" Ycoordinate=\"8\" Zcoordinate=\"9\"/></DeviceList>", "online");

            this.Step("method", "method_write_coordinate");
            this.Step("method", "method_read_topology_upload");
            this.Step("method", "method_read_kpi_list");

            Assert.Contains("LongTag=\"MOD-4\" LongTagHex=\"" + tag + "\" IOCard=\"4\" Channel=\"1\" CommunicationStatus=\"0\" LongAddress=\"0000000102\" Id=\"0\" Index=\"0\" DeviceName=\"LBFB IO Module\" Xcoordinate=\"7.5\" Ycoordinate=\"8\" Zcoordinate=\"9\"",
                            this.Step("read", "var_device_kpi_list_print"));
            // Exactly one command 177: the first, empty write sent nothing.
            Assert.Single(this.Commands().Where(c => c == 177));
        }

        [Fact]
        public void BurstListNamesTheCommandTheModuleBursts()
        {
            this.Start();
            var module = new ChildDevice(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "module-device.xml")), this.steps.Log);
            this.frame.AddChild(this.gateway, this.frame.Channel(this.gateway, "Slot 3"), "MOD-3", module);
            // The module is connected first, so the two command 77 transactions after it reach the
            // gateway.
            module.ConnectTag(ChildDevice.LbfbProtocolId, "MOD-3");
            module.Transaction(77, "0300058200000001016C03000900");            // 108: burst message 0 publishes command 9
            module.Transaction(77, "0300058200000001016D020100");              // 109: burst message 0 on
            this.Step("method", "method_read_instrument_list");

            Assert.Equal("method method_read_burst_list: OK", this.Step("method", "method_read_burst_list"));

            string list = this.Step("read", "var_device_burst_list", "offline");
            Assert.Contains("LongTag=\"MOD-3\"", list);
            Assert.Contains("<BurstList><BurstCmd>9</BurstCmd><BurstPackets>0</BurstPackets><NumBurstCmd>1</NumBurstCmd></BurstList>", list);
            // Reading the burst list sends command 835 twice.
            Assert.Equal(2, this.Commands().Count(c => c == 835));
        }

        [Fact]
        public void StatisticsOfTheChosenSubDevice()
        {
            this.Start();
            // The IO card and long address choose MOD-4 before the statistics are read.
            this.Step("set", "var_device_iocard", "4", "online");
            this.Step("set", "var_device_longaddress_hex", "0000000102", "online");

            this.Step("method", "method_read_device_statistics");

            Assert.StartsWith("read var_device_number_of_neighbours_ascii: 1 ", this.Step("read", "var_device_number_of_neighbours_ascii"));
            Assert.StartsWith("read var_device_communication_latency_ascii: 00:00:00.500 ", this.Step("read", "var_device_communication_latency_ascii"));
            Assert.StartsWith("read var_device_recent_join_date_ascii: 2026-01-01 08:00:00.000 ", this.Step("read", "var_device_recent_join_date_ascii"));
            // Only a single command 840 is sent after connecting; the three ASCII values are all
            // read from its answer.
            Assert.Equal(new[] { 840 }, this.Commands().Skip(3));
        }
    }
}
