using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using CWBaseDefinitions;
using CWGenericBase;
using FdtFrame;
using Jigfdt.Fdt100;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The I/O module driver's (009) own commands under the frame stand-in: the module DTM (014) on slot 3 of the
    /// backplane DTM (012) below the HART-IP DTM (010), against the HART-IP device stand-in as the gateway on
    /// 127.0.0.60 with the module MOD-3 on I/O card 3 (channel 0) and a HART device on the module's channel 1.
    /// In the PfdcpTool collection, so that the timed PFDCP tool runs do not share the machine with this chain.
    /// </summary>
    [Collection("PfdcpTool")]
    public class ModuleCommandTests : IDisposable
    {
        /// <summary>A firmware update file of the module's device revision (01) and version 0100, two blocks.</summary>
        private static readonly string[] FirmwareFile =
        {
            ":10000000000102030405060708090A0B0C0D0E0F78", ":10001000101112131415161718191A1B1C1D1E1F68",
            ":10010000404142434445464748494A4B4C4D4E4F77", ":00000001FF",
        };

        private readonly StringBuilder log = new StringBuilder();
        private readonly StringBuilder deviceLog = new StringBuilder();
        private readonly DtmSteps steps;
        private readonly FdtFrame.Frame frame;
        private readonly IDtm hartIp;
        private readonly IDtm gateway;
        private readonly IDtm module;
        private readonly Process device;

        public ModuleCommandTests()
        {
            this.device = Process.Start(new ProcessStartInfo(Binary("HartIpDevice.exe"),
                "--ip 127.0.0.60 --manufacturer 93 --device-type 0x5DD4 --device-id 0x41 --tag GW-60 --sub-devices 3:0:93:0:0x333:MOD-3,3:1:38:0x1234:0x42:PT-42")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Output events arrive on another thread, so the append is locked against
            // DeviceLogged. At end of stream e.Data is null, and AppendLine then adds only a
            // newline.
            this.device.OutputDataReceived += (sender, e) =>
            {
                lock (this.deviceLog)
                {
                    this.deviceLog.AppendLine(e.Data);
                }
            };
            // Reading starts only after the handler is attached, so no early line such as the
            // listening notice is lost.
            this.device.BeginOutputReadLine();
            // The chain goes online at its first request: the stand-in listens before it is built.
            this.DeviceSaw(" listening on ");
            // DtmSteps may log from DTM callback threads, hence the lock.
            this.steps = new DtmSteps(line =>
            {
                lock (this.log)
                {
                    this.log.AppendLine(line);
                }
            });
            this.frame = new FdtFrame.Frame(this.steps.Log);
            this.hartIp = this.frame.Open(Binary("ZenbeFen.HARTIPCommDTM.dll"), "ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain", "HARTIP", null);
            this.gateway = this.frame.Open(Binary("DDFDTFrameWork.Gateway.dll"), "DDFDTFrameWork.DDFDTFrameWorkMain", "GW", null);
            this.Step(this.gateway, "set", "var_tcpudp_address", "127.0.0.60");
            Assert.True(this.frame.AddChild(this.hartIp, this.frame.Channel(this.hartIp, null), "GW", this.gateway));
            this.module = this.frame.Open(Binary("DDFDTFrameWork.IOModule.dll"), "DDFDTFrameWork.DDFDTFrameWorkMain", "MOD", null);
            this.Step(this.module, "set", "var_long_tag", "MOD-3");
            this.Step(this.module, "dialogs", "off");
            // "Slot 3" matches card 3 in --sub-devices, where MOD-3 sits on channel 0 and PT-42 on
            // channel 1.
            Assert.True(this.frame.AddChild(this.gateway, this.frame.Channel(this.gateway, "Slot 3"), "MOD", this.module));
        }

        public void Dispose()
        {
            this.frame.Release(this.module);
            this.frame.Release(this.gateway);
            this.frame.Release(this.hartIp);
            this.device.Kill();
            this.device.WaitForExit();
            this.device.Dispose();
        }

        private static string Binary(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        private string Logged()
        {
            lock (this.log)
            {
                return this.log.ToString();
            }
        }

        private string DeviceLogged()
        {
            lock (this.deviceLog)
            {
                return this.deviceLog.ToString();
            }
        }

        /// <summary>Asserts that the frame logged a line with the text (a DTM's event may come a moment later).</summary>
        private void Seen(string text)
        {
            // Wait gives up after 5000 ms and then returns null.
            Assert.True(this.steps.Wait(text, 5000) != null, "not logged: " + text);
        }

        /// <summary>Asserts that the device stand-in printed a line with the text (its output comes a moment later).</summary>
        private void DeviceSaw(string text)
        {
            // Polls every 50 ms for up to 5 s. The last Contains gives the failure message with
            // the whole device log.
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            while (!this.DeviceLogged().Contains(text) && DateTime.UtcNow < end)
            {
                Thread.Sleep(50);
            }
            Assert.Contains(text, this.DeviceLogged());
        }

        /// <summary>The text of the last logged line that starts with the prefix, after it.</summary>
        private string LoggedValue(string prefix)
        {
            // FindLast means a repeated read reports its latest value. Trim drops the '\r' that
            // AppendLine leaves before each '\n' on Windows. Gives null when no line has the
            // prefix.
            string line = Array.FindLast(this.Logged().Split('\n'), l => l.StartsWith(prefix, StringComparison.Ordinal));
            return line == null ? null : line.Substring(prefix.Length).Trim();
        }

        private void Step(IDtm dtm, params string[] words)
        {
            // words[0] is the step's verb, so the argument cursor starts at 1. Both lambdas share
            // i: one hands out the next word, the other says whether any is left.
            int i = 1;
            // The tag is chosen by identity: only the module gets "MOD", so Step is meant for the
            // module and the gateway only.
            Assert.True(this.steps.Run(dtm, dtm == this.module ? "MOD" : "GW", words[0], () => words[i++], () => i < words.Length));
        }


        [Fact]
        public void UploadReadsTheModuleAndDownloadWritesWhatALaterReadGetsBack()
        {
            this.Step(this.module, "upload");
            this.Seen("OnUploadFinished MOD upload-1: True");
            // The upload must finish first, so the offline value read here is the one the module
            // gave.
            this.Step(this.module, "read", "var_network_id", "offline");
            this.Seen("read var_network_id offline: 0");
            this.Step(this.module, "set", "var_message", "DOWN LOADED");
            this.Step(this.module, "download");
            this.Seen("OnDownloadFinished MOD download-2: True");
            // The value is read back only after the download has finished.
            this.Step(this.module, "read", "var_message");
            this.Seen("read var_message: DOWN LOADED (");
            this.DeviceSaw("module MOD-3 command 17 ");
        }

        [Fact]
        public void AChannelScanWhileTheModuleIsOfflineGoesOutOnceItIsOnline()
        {
            // Nothing connects the module beforehand: the scan alone must bring it online, within
            // the 30000 ms that covers the connect.
            Assert.Contains("<ScanIdentification ", this.frame.Scan(this.frame.Channel(this.module, "Channel 1"), ChildDevice.HartProtocolId, 30000));
            Assert.Equal(FDT_STATE.ONLINE, ((CWBaseDTM)this.module).CurrentState);
        }

        /// <summary>The burst and event dialogs (011) edit the *_edit copies; the write method sends them.</summary>
        [Fact]
        public void TheBurstAndEventWritesSendTheEditedValuesWhichTheModuleAnswersWith()
        {
            foreach (string[] job in new[]
            {
                new[] { "method_write_edit_burst_0", "var_burst_max_period", "module MOD-3 command 103 [00-03-6E-E8-00-00-1D-4C-00]" },
                new[] { "method_write_edit_event_0", "var_event_notification_retry_time", "module MOD-3 command 117 [00-00-1D-4C-00-" },
            })
            {
                // Only the edit copy is set. The plain _0 value read after the method proves the
                // module's answer updated it.
                this.Step(this.module, "set", job[1] + "_edit_0", "00:01:00.000", "online");
                this.Step(this.module, "method", job[0]);
                this.Seen("method " + job[0] + ": OK");
                this.Step(this.module, "read", job[1] + "_0");
                // LoggedValue takes the last matching line, so an earlier read of the same
                // variable cannot satisfy this.
                Assert.StartsWith("00:01:00.000 (", this.LoggedValue("read " + job[1] + "_0:"));
                this.DeviceSaw(job[2]);
            }
        }

        [Fact]
        public void TheJoinKeyAndModeJoinTheModuleWhichThenRefusesANewKey()
        {
            // Key and mode must both be written before the join method runs.
            this.Step(this.module, "set", "var_join_key_1", "12345", "online");
            this.Step(this.module, "set", "var_join_mode", "1", "online");
            this.Step(this.module, "method", "method_join_network");
            this.Seen("Join values written to device.");
            this.Step(this.module, "read", "var_join_status");
            this.Seen("read var_join_status: 1280 (");
            // Once joined, a new key is refused, and the set logs FLAG_ACTION_ERR.
            this.Step(this.module, "set", "var_join_key_1", "777", "online");
            this.Seen("set var_join_key_1: FLAG_ACTION_ERR");
        }

        [Fact]
        public void TheLockReachesTheModuleWhichThenRefusesMethodsUntilTheUnlock()
        {
            this.Step(this.module, "set", "var_lock_code", "1", "online");
            this.Step(this.module, "read", "var_lock_status");
            this.Seen("read var_lock_status: 1 (");
            this.Step(this.module, "method", "method_perform_self_test");
            // While locked, methods are refused with enResultCancel rather than failing.
            this.Seen("method method_perform_self_test: enResultCancel");
            this.Step(this.module, "set", "var_lock_code", "0", "online");
            // This waits until the module has answered the unlock, so the retried self-test cannot
            // overtake it.
            this.DeviceSaw("module MOD-3 command 71 [00] answered 0");
            this.Step(this.module, "method", "method_perform_self_test");
            this.Seen("method method_perform_self_test: OK");
            this.DeviceSaw("module MOD-3 command 41 ");
        }

        [Fact]
        public void SelfTestBatteryChangeAndResetReachTheModule()
        {
            // All three methods are started before any result is checked.
            this.Step(this.module, "method", "method_perform_self_test");
            this.Step(this.module, "method", "method_battery_changed");
            this.Step(this.module, "method", "method_reset");
            this.Seen("method method_perform_self_test: OK");
            this.Seen("method method_battery_changed: OK");
            this.Seen("method method_reset: OK");
            this.DeviceSaw("module MOD-3 command 41 ");
            this.DeviceSaw("module MOD-3 command 173 ");
            this.DeviceSaw("module MOD-3 command 42 ");
        }

        [Fact]
        public void TheFirmwareUpdateSendsTheFileBlockByBlock()
        {
            string file = Path.Combine(Path.GetTempPath(), "modcmd-fw", "iomodule_010000-0100.hex");
            // WriteAllLines does not create directories, so the directory is created first.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, FirmwareFile);
            this.Step(this.module, "set", "var_firmware_update_file_ftp_url", "file://" + file, "online");
            this.Step(this.module, "method", "method_update_firmware");
            this.Seen("Software update succeeded.");
            // The payload ends with the data bytes 40 to 4F of the file's third line, so the later
            // block reached the module too.
            this.DeviceSaw("module MOD-3 command 112 [81-00-10-01-00-00-40-41-42-43-44-45-46-47-48-49-4A-4B-4C-4D-4E-4F]");
        }

        /// <summary>The update file from an FTP server (pyftpdlib, Debian's python3-pyftpdlib) on this machine's port 21
        /// with a user of the test's own: a wrong password ends with the server's refusal, the right one (host named by its IP) updates.</summary>
        [Fact]
        public void TheFirmwareUpdateFetchesTheFileFromAnFtpServer()
        {
            string root = Path.Combine(Path.GetTempPath(), "modcmd-ftp");
            Directory.CreateDirectory(Path.Combine(root, "fw"));
            File.WriteAllLines(Path.Combine(root, "fw", "iomodule_010000-0100.hex"), FirmwareFile);
            using (Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-m pyftpdlib -i 127.0.0.1 -p 21 -u fwuser -P fw-secret -d " + root)
                { UseShellExecute = false, RedirectStandardError = true }))
            {
                try
                {
                    string line;
                    // The server prints its start banner on stderr. This blocks until that line
                    // appears or the stream ends.
                    while ((line = server.StandardError.ReadLine()) != null && !line.Contains(">>> starting FTP server"))
                    {
                    }
                    // Null means the server exited before it listened, for example because port 21
                    // was taken.
                    Assert.NotNull(line);
                    // The first attempt names the host as localhost and uses a wrong password; the
                    // server's 530 refusal must come back in the log.
                    this.Step(this.module, "set", "var_firmware_update_file_ftp_url", "ftp://localhost/fw/iomodule_010000-0100.hex", "online");
                    this.Step(this.module, "set", "var_firmware_update_ftp_user", "fwuser", "online");
                    this.Step(this.module, "set", "var_firmware_update_ftp_pwd", "wrong", "online");
                    this.Step(this.module, "method", "method_update_firmware");
                    this.Seen("Failed to login to FTP server:530 ");
                    this.Step(this.module, "set", "var_firmware_update_ftp_pwd", "fw-secret", "online");
                    this.Step(this.module, "set", "var_firmware_update_file_ftp_url", "ftp://127.0.0.1/fw/iomodule_010000-0100.hex", "online");
                    this.Step(this.module, "method", "method_update_firmware");
                    this.Seen("Software update succeeded.");
                    this.DeviceSaw("module MOD-3 command 112 [81-00-10-01-00-00-40-41-42-43-44-45-46-47-48-49-4A-4B-4C-4D-4E-4F]");
                }
                finally
                {
                    // The server is killed even when an assert fails, so port 21 is free for the
                    // next run.
                    server.Kill();
                    server.WaitForExit();
                }
            }
        }

        [Fact]
        public void TheOnlineAndDiagnosisPrintsUploadAndListWhatTheModuleGave()
        {
            // {0} takes the function id.
            string call = "<FDT xmlns=\"x-schema:FDTFunctionCallSchema.xml\"><FunctionCall functionId=\"{0}\"/></FDT>";
            Assert.Contains("<DocumentVariables fdt:name=\"Param identification\"><DocumentVariable fdt:name=\"Long Tag\" fdt:display=\"MOD-3\"/>",
                ((IDtmDocumentation)this.module).GetDocumentation(string.Format(call, 2)));
            this.DeviceSaw("module MOD-3 command 20 ");
            Assert.Contains("<DocumentVariables fdt:name=\"Identification\"><DocumentVariable fdt:name=\"Device Revision\" fdt:display=\"1\"/>",
                ((IDtmDocumentation)this.module).GetDocumentation(string.Format(call, 9)));
        }
    }
}
