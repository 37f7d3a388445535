/*
 * Runs the HART-IP DTM end to end. FdtFrame.Frame loads the DTM from its assembly, and a
 * ChildDevice built from child-device.xml is added below its channel. The tests then drive
 * connect, transaction, disconnect and scan through that child against HartIpDevice.exe and
 * PfdcpDevice.exe processes on loopback addresses. xUnit creates a new instance per test, so each
 * test gets a fresh frame, DTM and child, and Dispose releases the DTM afterwards. Frame and child
 * both write into one shared log.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using FdtFrame;
using Jigfdt.Fdt100;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The HART-IP communication DTM (010) under the frame stand-in, its child played by the frame, against
    /// stand-in HART-IP (and PFDCP) devices on 127.0.0.31-33. In the PfdcpTool collection, so that no other test's
    /// PFDCP device answers the scan.
    /// </summary>
    [Collection("PfdcpTool")]
    public class HartIpRunTests : IDisposable
    {
        private readonly StringBuilder log = new StringBuilder();
        private readonly FdtFrame.Frame frame;
        private readonly IDtm dtm;
        private readonly ChildDevice child;

        public HartIpRunTests()
        {
            // Set before the DTM is opened, so it is already in place when the DTM starts.
            Environment.SetEnvironmentVariable("PFDCP_INTERFACES", "lo");
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            this.frame = new FdtFrame.Frame(this.Log);
            this.dtm = this.frame.Open(Path.Combine(directory, "ZenbeFen.HARTIPCommDTM.dll"), "ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain", "HARTIP", null);
            this.child = new ChildDevice(File.ReadAllText(Path.Combine(directory, "child-device.xml")), this.Log);
            // The child must sit below the DTM's channel before any test connects through it.
            Assert.True(this.frame.AddChild(this.dtm, this.frame.Channel(this.dtm, null), "Device", this.child));
        }

        public void Dispose()
        {
            this.frame.Release(this.dtm);
        }

        /// <summary>
        /// Appends under a lock because StringBuilder does not guard concurrent appends.
        /// </summary>
        private void Log(string line)
        {
            lock (this.log)
            {
                this.log.AppendLine(line);
            }
        }

        /// <summary>
        /// Starts a tool from the test output directory and blocks until the tool writes its first
        /// line to standard output, so tests continue only after that line. Redirecting output
        /// requires UseShellExecute to be false.
        /// </summary>
        internal static Process Start(string exe, string args)
        {
            var process = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe), args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            process.StandardOutput.ReadLine();
            return process;
        }

        /// <summary>
        /// Kills the tool, waits for it to exit and frees the handle. Tests call this in finally so
        /// that a failed assertion does not leave the tool running.
        /// </summary>
        internal static void Stop(Process process)
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }

        [Fact]
        public void ConnectReadsCommandsThroughTheChildAndDisconnects()
        {
            // The device runs with --poll 2 and the connect asks for 2. The long address
            // E0D4123456 in the response is the device type 0xE0D4 followed by the device id
            // 0x123456.
            Process device = Start("HartIpDevice.exe", "--ip 127.0.0.31 --manufacturer 93 --device-type 0xE0D4 --device-id 0x123456 --tag PT-31 --poll 2");
            try
            {
                string connect = this.child.Connect("127.0.0.31", 5094, 2);
                Assert.Contains("<LongAddress longAddress=\"E0D4123456\"/><ShortAddress shortAddress=\"2\"/>", connect);
                Assert.Contains("byteArray=\"FEE0D4", this.child.Transaction(0, ""));
                string tag = this.child.Transaction(13, "");
                Assert.Contains("commandNumber=\"13\"", tag);
                Assert.Contains("byteArray=\"41", tag);
                Assert.Contains("<CommandResponse value=\"0\"/>", tag);
                Assert.Contains("<DisconnectResponse", this.child.Disconnect());
            }
            finally
            {
                Stop(device);
            }
        }

        [Fact]
        public void ConnectWithoutDeviceEndsInCommunicationError()
        {
            Assert.Contains("<CommunicationError", this.child.Connect("127.0.0.32", 5094, 0));
        }

        [Fact]
        public void ConnectToAnAddressNoDeviceHasIsAnsweredOnceWithTheError()
        {
            Process device = Start("HartIpDevice.exe", "--ip 127.0.0.31 --manufacturer 93 --device-type 0xE0D4 --device-id 0x123456 --tag PT-31");
            try
            {
                // The device runs without --poll and the connect asks for 5, which must give an
                // error. The half-second sleep leaves time for any later answer, after which the
                // log must not contain "a second answer".
                Assert.Contains("<CommunicationError", this.child.Connect("127.0.0.31", 5094, 5));
                Thread.Sleep(500);
                Assert.DoesNotContain("a second answer", this.log.ToString());
            }
            finally
            {
                Stop(device);
            }
        }

        [Fact]
        public void CommandToADeviceThatWentAwayEndsInCommunicationError()
        {
            Process device = Start("HartIpDevice.exe", "--ip 127.0.0.31 --manufacturer 93 --device-type 0xE0D4 --device-id 0x123456 --tag PT-31");
            Assert.Contains("<ConnectResponse", this.child.Connect("127.0.0.31", 5094, 0));
            // The device is killed between connect and transaction. The transaction fails, but
            // disconnect still gets a normal response.
            Stop(device);
            Assert.Contains("<CommunicationError", this.child.Transaction(1, ""));
            Assert.Contains("<DisconnectResponse", this.child.Disconnect());
        }

        [Fact]
        public void TransactionJobTheCommModuleRejectsEndsInError()
        {
            // Bypasses the child: builds a transaction job for the DTM's channel with empty data
            // and hands it straight to the comm module while no connection is open. The job must
            // end in state ERROR.
            var comm = (ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommComm)((CWGenericBase.CWBaseDTM)this.dtm).CommModule;
            var job = new CWStdComDTM.CStdDriverTransactionJob((CWGenericBase.CWChannel)this.frame.Channel(this.dtm, null), new byte[0],
                new CWGenericBase.BaseContextInfo("rejected", "no-connection"));
            comm.ManageJob(job);
            Assert.Equal(CWStdComDTM.enumJobState.ERROR, job.JobState);
        }

        [Fact]
        public void ScanAfterARefusedScanFindsTheDeviceThatPfdcpLists()
        {
            Process pfdcp = Start("PfdcpDevice.exe", "--ip 127.0.0.33 --mac 02:00:00:00:00:33 --serial SN33 --tag PT-33 --type Transmitter");
            Process device = Start("HartIpDevice.exe", "--ip 127.0.0.33 --manufacturer 93 --device-type 0x00D4 --device-id 0x000033 --tag PT-33");
            try
            {
                IFdtChannel channel = this.frame.Channel(this.dtm, null);
                // A scan with a protocol id other than HART-IP returns null, and the HART-IP scan
                // that follows must still find the device. The expected deviceID 51 is the tool's
                // --device-id 0x33.
                Assert.Null(this.frame.Scan(channel, "036D1498-387B-11D4-86E1-00E0987270B9", 60000));
                string scan = this.frame.Scan(channel, ChildDevice.HartIpProtocolId, 300000);
                Assert.Contains("ident:manufacturerIdentificationCode=\"93\"", scan);
                Assert.Contains("ident:deviceID=\"51\"", scan);
                Assert.Contains("ident:longTag=\"PT-33 - 33\" ident:ipAddress=\"127.0.0.33\"", scan);
            }
            finally
            {
                Stop(device);
                Stop(pfdcp);
            }
        }
    }
}
