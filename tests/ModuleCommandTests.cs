using System;
using System.Diagnostics;
using System.IO;
using System.Text;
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
            this.device.OutputDataReceived += (sender, e) =>
            {
                lock (this.deviceLog)
                {
                    this.deviceLog.AppendLine(e.Data);
                }
            };
            this.device.BeginOutputReadLine();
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

        private void Step(IDtm dtm, params string[] words)
        {
            int i = 1;
            Assert.True(this.steps.Run(dtm, dtm == this.module ? "MOD" : "GW", words[0], () => words[i++], () => i < words.Length));
        }

        [Fact]
        public void UploadReadsTheModuleAndDownloadWritesWhatALaterReadGetsBack()
        {
            this.Step(this.module, "upload");
            Assert.Contains("OnUploadFinished MOD upload-1: True", this.Logged());
            this.Step(this.module, "read", "var_network_id", "offline");
            Assert.Contains("read var_network_id offline: 0", this.Logged());
            this.Step(this.module, "set", "var_message", "DOWN LOADED");
            this.Step(this.module, "download");
            Assert.Contains("OnDownloadFinished MOD download-2: True", this.Logged());
            this.Step(this.module, "read", "var_message");
            Assert.Contains("read var_message: DOWN LOADED (", this.Logged());
            Assert.Contains("module MOD-3 command 17 ", this.DeviceLogged());
        }

        [Fact]
        public void AChannelScanWhileTheModuleIsOfflineGoesOutOnceItIsOnline()
        {
            Assert.Contains("<ScanIdentification ", this.frame.Scan(this.frame.Channel(this.module, "Channel 1"), ChildDevice.HartProtocolId, 30000));
            Assert.Equal(FDT_STATE.ONLINE, ((CWBaseDTM)this.module).CurrentState);
        }
    }
}
