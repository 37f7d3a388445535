/*
 * Runs the I/O module DTM in a live chain. The constructor starts the HART-IP device process,
 * opens the HART-IP, gateway and module DTMs in one frame, points the gateway at the device's
 * address and adds it below the HART-IP DTM; the module is only opened and tagged. Tests that need
 * the module online call AddModuleOnline first, and several then read the lines that the frame and
 * DtmSteps log into the shared StringBuilder. xUnit builds a new instance for each test, so every
 * test gets a fresh chain, which Dispose releases child-first before it kills the device process.
 */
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
    /// The I/O module DTM (014, with its driver 009) under the frame stand-in below the backplane DTM (012) on its slot
    /// channel, 012 below the HART-IP DTM (010), against the HART-IP device stand-in as a backplane gateway on
    /// 127.0.0.41 with the module behind it on I/O card 3 and a HART device (PT-42) on the module's channel 1.
    /// In the PfdcpTool collection, so that the timed PFDCP tool runs do not share the machine with this chain.
    /// </summary>
    [Collection("PfdcpTool")]
    public class ModuleRunTests : IDisposable
    {
        /// <summary>
        /// Name of the gateway channel that AddModuleOnline adds the module under.
        /// </summary>
        private const string Slot = "Slot 3";

        /// <summary>
        /// Only Log and Logged touch this builder, and both lock on it, so logging callbacks and
        /// the test thread never use it at the same time.
        /// </summary>
        private readonly StringBuilder log = new StringBuilder();
        private readonly DtmSteps steps;
        private readonly FdtFrame.Frame frame;
        private readonly IDtm hartIp;
        private readonly IDtm gateway;
        private readonly IDtm module;
        /// <summary>
        /// Started before any DTM and killed in Dispose only after every DTM has been released.
        /// </summary>
        private readonly Process device;

        public ModuleRunTests()
        {
            // The device comes first, so the address that the gateway gets below already has a
            // process behind it.
            this.device = StartGateway();
            this.steps = new DtmSteps(this.Log);
            this.frame = new FdtFrame.Frame(this.steps.Log);
            this.hartIp = this.frame.Open(Binary("ZenbeFen.HARTIPCommDTM.dll"), "ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain", "HARTIP", null);
            this.gateway = this.frame.Open(Binary("DDFDTFrameWork.Gateway.dll"), "DDFDTFrameWork.DDFDTFrameWorkMain", "GW", null);
            // Matches the --ip that StartGateway passes to the device process.
            this.Step(this.gateway, "GW", "set", "var_tcpudp_address", "127.0.0.41");
            // A false result from AddChild fails the test during construction, before the test
            // method runs.
            Assert.True(this.frame.AddChild(this.hartIp, this.frame.Channel(this.hartIp, null), "GW", this.gateway));
            // The module is opened but not added to any parent here; the offline-print and
            // refused-parent tests use it unbound.
            this.module = this.frame.Open(Binary("DDFDTFrameWork.IOModule.dll"), "DDFDTFrameWork.DDFDTFrameWorkMain", "MOD", null);
            this.Step(this.module, "MOD", "set", "var_long_tag", "MOD-3");
        }

        public void Dispose()
        {
            // Released child-first: the module, then the gateway, then the HART-IP DTM at the top
            // of the chain.
            this.frame.Release(this.module);
            this.frame.Release(this.gateway);
            this.frame.Release(this.hartIp);
            // Kill, then WaitForExit, so the process is gone before the next test's constructor
            // starts another one on the same address.
            this.device.Kill();
            this.device.WaitForExit();
            this.device.Dispose();
        }

        /// <summary>
        /// The DLLs, the device executable and hart-device.xml are looked up beside the test
        /// assembly, not in the working directory.
        /// </summary>
        private static string Binary(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        private void Log(string line)
        {
            lock (this.log)
            {
                this.log.AppendLine(line);
            }
        }

        private string Logged()
        {
            lock (this.log)
            {
                return this.log.ToString();
            }
        }

        private void Step(IDtm dtm, string tag, params string[] words)
        {
            int i = 1;
            Assert.True(this.steps.Run(dtm, tag, words[0], () => words[i++], () => i < words.Length));
        }

        private static Process StartGateway()
        {
            var process = Process.Start(new ProcessStartInfo(Binary("HartIpDevice.exe"),
                "--ip 127.0.0.41 --manufacturer 93 --device-type 0x5DD4 --device-id 0x41 --tag GW-41 --sub-devices 3:0:93:0:0x333:MOD-3,3:1:38:0x1234:0x42:PT-42")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            // Blocks until the process prints its first line, so the constructor does not go on
            // before the device has started.
            process.StandardOutput.ReadLine();
            return process;
        }

        /// <summary>
        /// Polls every 100 ms for up to 30 s until the state is DISCONNECTED or ONLINE, then
        /// returns the current state. After a timeout it returns whatever state is in progress, so
        /// the caller's ONLINE assertion fails.
        /// </summary>
        private static FDT_STATE WaitWhileConnecting(IDtm dtm)
        {
            var baseDtm = (CWBaseDTM)dtm;
            DateTime end = DateTime.UtcNow.AddSeconds(30);
            while (DateTime.UtcNow < end && baseDtm.CurrentState != FDT_STATE.DISCONNECTED && baseDtm.CurrentState != FDT_STATE.ONLINE)
            {
                Thread.Sleep(100);
            }
            return baseDtm.CurrentState;
        }

        /// <summary>
        /// Binds the module to the gateway's slot channel, asks its communication module to
        /// connect, and waits for the outcome.
        /// </summary>
        private void AddModuleOnline()
        {
            Assert.True(this.frame.AddChild(this.gateway, this.frame.Channel(this.gateway, Slot), "MOD", this.module));
            ((CWBaseDTM)this.module).CommModule.ConnectRequest();
            Assert.Equal(FDT_STATE.ONLINE, WaitWhileConnecting(this.module));
        }

        [Fact]
        public void OnTheSlotTheModuleIsBoundAndGoesOnlineThroughTheBackplane()
        {
            this.AddModuleOnline();
            Assert.Contains("SetCommunication MOD: True", this.Logged());
            // The gateway above the module must also be ONLINE, not only the module.
            Assert.Equal(FDT_STATE.ONLINE, ((CWBaseDTM)this.gateway).CurrentState);
            Assert.DoesNotContain("OnErrorMessage MOD", this.Logged());
        }

        [Fact]
        public void ADeviceOnAChannelConnectsByCommand75AndItsCommandsGoWrappedIn77()
        {
            this.AddModuleOnline();
            // The child device reads its description from hart-device.xml and logs into the same
            // builder as the frame.
            var child = new ChildDevice(File.ReadAllText(Binary("hart-device.xml")), this.Log);
            Assert.True(this.frame.AddChild(this.module, this.frame.Channel(this.module, "Channel 1"), "PT-42", child));
            Assert.Contains("<ConnectResponse", child.ConnectHart("PT-42"));
            // Sends command 0 with empty request data; the response must name command 0, carry
            // response code 0 and hold the expected bytes.
            string identity = child.Transaction(0, "");
            Assert.Contains("commandNumber=\"0\"", identity);
            Assert.Contains("byteArray=\"FE1234", identity);
            Assert.Contains("<CommandResponse value=\"0\"/>", identity);
        }

        [Fact]
        public void TheChannelScanFindsTheDeviceOnItsChannelAndNoneOnAnEmptyOne()
        {
            this.AddModuleOnline();
            string scan = this.frame.Scan(this.frame.Channel(this.module, "Channel 1"), ChildDevice.HartProtocolId, 30000);
            Assert.Contains("<ScanIdentification ", scan);
            Assert.Contains("ident:deviceID=\"66\"", scan);
            // No device sits on Channel 2, so its scan must return no ScanIdentification element.
            Assert.DoesNotContain("<ScanIdentification ", this.frame.Scan(this.frame.Channel(this.module, "Channel 2"), ChildDevice.HartProtocolId, 30000));
        }

        [Fact]
        public void TheOfflinePrintDocumentsTheModule()
        {
            // Runs without AddModuleOnline, so the documentation comes from the module's offline
            // data, where the constructor set the long tag to MOD-3.
            string call = "<FDT xmlns=\"x-schema:FDTFunctionCallSchema.xml\"><FunctionCall functionId=\"4\"/></FDT>";
            Assert.Contains("<DocumentVariables fdt:name=\"Param identification\"><DocumentVariable fdt:name=\"Long Tag\" fdt:display=\"MOD-3\"/>",
                ((IDtmDocumentation)this.module).GetDocumentation(call));
        }

        [Fact]
        public void TheHartIpDtmIsRefusedAsParent()
        {
            // Asks the module directly, outside AddChild, whether it accepts the HART-IP DTM's
            // channel; it must refuse.
            Assert.False(this.module.SetCommunication((IFdtCommunication)this.frame.Channel(this.hartIp, null)));
        }
    }
}
