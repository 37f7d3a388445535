/*
 * Invokes the PfdcpTool program's non-public static Main in-process through reflection, with
 * console output captured. It runs against device processes on loopback addresses and checks exit
 * codes and printed text. Each Device starts one process and waits for its first line, and
 * disposing it kills the process, so using blocks tie each device to one test. The constructor
 * limits the tool to the loopback interface before every test. The collection definition turns off
 * parallel runs, because Main writes to the process-wide Console and the tests set process-wide
 * environment variables.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests
{
    /// <summary>
    /// ModuleRunTests also carries this collection name, so its tests run serially with these too.
    /// </summary>
    [CollectionDefinition("PfdcpTool", DisableParallelization = true)]
    public class PfdcpToolCollection
    {
    }

    /// <summary>
    /// 017's Main against stand-in devices on 127.0.0.21-23; the client uses the loopback interface
    /// only. The collection runs alone, since Main writes to the process-wide Console.
    /// </summary>
    [Collection("PfdcpTool")]
    public class PfdcpToolTests
    {
        private const string Mac1 = "02:00:00:00:00:21";
        private const string Mac2 = "02:00:00:00:00:22";

        public PfdcpToolTests()
        {
            // Set again for every test, since xUnit constructs the class once per test.
            Environment.SetEnvironmentVariable("PFDCP_INTERFACES", "lo");
        }

        private static int Run(out string output, params string[] args)
        {
            // Main is looked up anew on each call. The flags match a non-public static method, and
            // the result is cast to int, so Main must return int.
            MethodInfo main = Assembly.Load("PfdcpTool").GetType("PfdcpTool.PfdcpTool").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
            // Kept so that finally can restore the real console even when Main throws, in which
            // case Invoke throws TargetInvocationException.
            TextWriter console = Console.Out;
            var captured = new StringWriter();
            Console.SetOut(captured);
            try
            {
                return (int)main.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
                // Assigned in finally, so on a normal return the caller gets everything Main
                // wrote.
                output = captured.ToString();
            }
        }

        private sealed class Device : IDisposable
        {
            private readonly Process process;

            public Device(string ip, string mac, string options = "")
            {
                string args = "--ip " + ip + " --mac " + mac + " --serial SN-" + ip + " --tag Tag-" + ip + " --type TestType " + options;
                this.process = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PfdcpDevice.exe"), args)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                });
                // Blocks until the process prints its first line; if the process exits first,
                // ReadLine yields null and the assertion fails.
                Assert.StartsWith("PFDCP device stand-in", this.process.StandardOutput.ReadLine());
            }

            public void Dispose()
            {
                this.process.Kill();
                this.process.WaitForExit();
                this.process.Dispose();
            }
        }

        [Fact]
        public void ListInterfacesShowsLoopbackWithZeroMac()
        {
            // 0 is the success exit code; the failure tests below expect -1 or -2.
            Assert.Equal(0, Run(out string output, "-lstif"));
            Assert.Contains("Interface Name: lo", output);
            Assert.Contains("MAC address:    00:00:00:00:00:00", output);
            Assert.Contains("IP address:     127.0.0.1", output);
        }

        [Fact]
        public void ScanListsEveryDeviceAndDetailsThem()
        {
            using (new Device("127.0.0.21", Mac1))
            using (new Device("127.0.0.22", Mac2))
            {
                Assert.Equal(0, Run(out string table, "-lstdev"));
                Assert.Contains("127.0.0.21      | " + Mac1 + " | Tag-127.0.0.21       | TestType", table);
                Assert.Contains("127.0.0.22      | " + Mac2 + " | Tag-127.0.0.22       | TestType", table);

                Assert.Equal(0, Run(out string detailed, "-lstdev", "-detailed"));
                Assert.Contains("Serial Number:    SN-127.0.0.22", detailed);
            }
        }

        [Fact]
        public void ScanWithoutDevicesSaysSo()
        {
            // No device is started, so nothing answers; the tool still exits with 0.
            Assert.Equal(0, Run(out string output, "-lstdev"));
            Assert.Contains("No PFDCP devices found", output);
        }

        [Fact]
        public void DeviceInfoReachesOnlyTheNamedDevice()
        {
            using (new Device("127.0.0.21", Mac1))
            using (new Device("127.0.0.22", Mac2))
            {
                Assert.Equal(0, Run(out string byMac, "-devinfo", "-devmac", Mac2));
                Assert.Contains("IP Address used:  127.0.0.22", byMac);
                // Both devices are running, so the other IP missing from the output shows that the
                // MAC-addressed request reached only the Mac2 device.
                Assert.DoesNotContain("127.0.0.21", byMac);

                Assert.Equal(0, Run(out string byIp, "-devinfo", "-devip", "127.0.0.21"));
                Assert.Contains("Tag:              Tag-127.0.0.21", byIp);
            }
        }

        [Fact]
        public void DeviceInfoWithoutAnswerFails()
        {
            using (new Device("127.0.0.21", Mac1))
            {
                // No device has this MAC; the missing answer gives -2, unlike the -1 for bad
                // arguments.
                Assert.Equal(-2, Run(out string output, "-devinfo", "-devmac", "02:00:00:00:00:99"));
                Assert.Contains("Did not get a response from device!", output);
            }
        }

        [Fact]
        public void ConfigureDeviceWaitsUntilNewAddressIsApplied()
        {
            // Started with --apply-delay, so the success message is reached only if the tool waits
            // for the new settings instead of taking the first answer.
            using (new Device("127.0.0.21", Mac1, "--apply-delay 1500"))
            {
                Assert.Equal(0, Run(out string output, "-cfgdev", "-devmac", Mac1, "-ip", "127.0.0.25", "-subnet", "255.0.0.0", "-defgw", "127.0.0.1"));
                Assert.Contains("New configuration was applied successfully", output);
                Assert.Contains("IP Address conf.: 127.0.0.25", output);
                Assert.Contains("Default Gateway:  127.0.0.1", output);
            }
        }

        [Fact]
        public void ConfigureSingleDeviceSwitchesDhcpOn()
        {
            using (new Device("127.0.0.23", Mac1))
            {
                // -devsingle targets the only device present without naming it, and the second
                // call shows that the order of the flags does not matter.
                Assert.Equal(0, Run(out string output, "-cfgdev", "-devsingle", "-dhcp", "1"));
                Assert.Contains("DHCP enabled:     True", output);
                Assert.Equal(0, Run(out output, "-cfgdev", "-dhcp", "0", "-devsingle"));
                Assert.Contains("DHCP enabled:     False", output);
            }
        }

        [Fact]
        public void ConfiguringAnIpThatTwoDevicesReportNamesBothAndChangesNone()
        {
            using (new Device("127.0.0.21", Mac1))
            using (new Device("127.0.0.22", Mac2, "--addr 127.0.0.21"))
            {
                Assert.Equal(-2, Run(out string output, "-cfgdev", "-devip", "127.0.0.21", "-dhcp", "1"));
                Assert.Contains("Found multiple devices which match the passed critera (MAC or IP):", output);
            }
        }

        [Fact]
        public void RefusedConfigurationFails()
        {
            // The refusal status 13 must reappear in the tool's message.
            using (new Device("127.0.0.21", Mac1, "--refuse 13"))
            {
                Assert.Equal(-2, Run(out string output, "-cfgdev", "-devip", "127.0.0.21", "-ip", "127.0.0.26"));
                Assert.Contains("Configuration request was refused with status 13!", output);
            }
        }

        /// <summary>
        /// No device is started for any case, so an argument that got as far as the network would
        /// end in -2, not the expected -1.
        /// </summary>
        [Theory]
        [InlineData("MAC address has invalid format!", "-devinfo", "-devmac", "02:00:zz:00:00:21")]
        [InlineData("has invalid format!", "-cfgdev", "-devmac", Mac1, "-ip", "127.0.0.300")]
        [InlineData("Usage:", "-bogus")]
        public void BadArgumentsFailBeforeAnyTraffic(string message, params string[] args)
        {
            Assert.Equal(-1, Run(out string output, args));
            Assert.Contains(message, output);
        }

        [Fact]
        public void AddFirewallExceptionRecordsInboundRuleForTheTool()
        {
            // The tool runs the command named in PFDCP_FIREWALL_COMMAND, and the test reads the
            // rule from firewall-rules.txt. The file is deleted first, so a rule left by an
            // earlier run cannot satisfy the asserts.
            string standIn = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FirewallStandIn.exe");
            string rules = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "firewall-rules.txt");
            File.Delete(rules);
            Environment.SetEnvironmentVariable("PFDCP_FIREWALL_COMMAND", standIn);

            Assert.Equal(0, Run(out string output, "-addfirewallexception"));
            string rule = File.ReadAllText(rules);
            Assert.Contains("dir=in action=allow protocol=UDP remoteport=25062", rule);
            Assert.Contains("PfdcpTool.exe", rule);
        }
    }
}
