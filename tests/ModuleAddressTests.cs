/*
 * Integration tests for the address functions of the DTM chain, driven through the test frame
 * `FdtFrame.Frame`. `OnTheGateway` starts the HART-IP device process, opens the communication and
 * gateway DTMs, and links them. `OnTheChain` adds the I/O module DTM and a child device on top.
 * Each test runs inside these wrappers, whose finally blocks release the DTMs in reverse order and
 * stop the device process. Screen-based tests open the function's screen on its own thread through
 * `OnTheScreen`, edit grid cells and click its button. They then poll with `Until`, because writes
 * finish asynchronously, before asserting on the shown texts and the child's parameters.
 */
extern alias module;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using CWBaseDefinitions;
using CWGenericBase;
using CWGuiControls;
using FdtFrame;
using Jigfdt.Fdt100;
using Xunit;
using ZenbeFen.GenericUI;

namespace Tests
{
    /// <summary>014's function list, and the functions 33/34 (child DTM list / set addresses) of 014 and 012
    /// (through their screens' address grids, edited as the user does; 012's 34 as its screen opens it), in the chain 010 → 012 → 014 against the HART-IP device
    /// stand-in as the gateway on 127.0.0.71.</summary>
    [Collection("PfdcpTool")]
    public class ModuleAddressTests
    {
        /// <summary>
        /// DTM assemblies, the device executable and the XML files are expected next to the test
        /// assembly.
        /// </summary>
        private static string Binary(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
        }

        [Fact]
        public void FunctionListOffersTheParameterAndAddressFunctionsOnTheGenericPage()
        {
            // The frame's log lines go into a list that is never read; this test checks only the
            // DTM's answers.
            var frame = new FdtFrame.Frame(new List<string>().Add);
            // The assembly is located through the extern alias `module`, so its type can be named
            // without clashing with another assembly.
            IDtm dtm = frame.Open(typeof(module::DDFDTFrameWork.DDFDTFrameWorkMain).Assembly.Location, "DDFDTFrameWork.DDFDTFrameWorkMain", "MOD-3", null);
            Assert.True(dtm.Config("")); // a second Config, as the frame sends on a change of user
            string functions = dtm.GetFunctions("");
            Assert.Matches("functionId=\"34\" label=\"Set Device Addresses\"", functions);
            // The progId of function 4 is taken from the function list XML. `FindClass` must
            // resolve it in the DTM's assembly to `CGenericUserControl`, the generic page.
            string progId = Regex.Match(functions, "functionId=\"4\"[^>]*progId=\"([^\"]+)\"").Groups[1].Value;
            Assert.Equal(typeof(CGenericUserControl), GUIContainer.FindClass(progId, dtm.GetType().Assembly));
            dtm.ReleaseDtm();
        }

        /// <summary>Runs the test on 010 → 012 against the gateway stand-in (the module MOD-3 on I/O card 3 with the
        /// HART device PT-42 on its channel 1, the module MOD-4 on card 4).</summary>
        private static void OnTheGateway(Action<FdtFrame.Frame, DtmSteps, IDtm> test)
        {
            using (Process device = Process.Start(new ProcessStartInfo(Binary("HartIpDevice.exe"),
                "--ip 127.0.0.71 --manufacturer 93 --device-type 0x5DD4 --device-id 0x71 --tag GW-71 --sub-devices 3:0:93:0:0x333:MOD-3,3:1:38:0x1234:0x42:PT-42,3:2:38:0x1234:0x44:TT-44,4:1:93:0x1234:0x102:MOD-4")
                { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Reading the first output line blocks until the device process has written it.
                // The DTMs connect only after that.
                device.StandardOutput.ReadLine();
                // The steps' own output callback discards its lines, and the frame logs into the
                // steps. This lets `steps.Wait` later search what was logged.
                var steps = new DtmSteps(line => { });
                var frame = new FdtFrame.Frame(steps.Log);
                IDtm hartIp = frame.Open(Binary("ZenbeFen.HARTIPCommDTM.dll"), "ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain", "HARTIP", null);
                IDtm gateway = frame.Open(Binary("DDFDTFrameWork.Gateway.dll"), "DDFDTFrameWork.DDFDTFrameWorkMain", "GW", null);
                Step(steps, gateway, "set", "var_tcpudp_address", "127.0.0.71");
                Assert.True(frame.AddChild(hartIp, frame.Channel(hartIp, null), "GW", gateway));
                try
                {
                    test(frame, steps, gateway);
                }
                finally
                {
                    // Released in reverse order of opening, then the device process is killed and
                    // awaited so the next test can start its own.
                    frame.Release(gateway);
                    frame.Release(hartIp);
                    device.Kill();
                    device.WaitForExit();
                }
            }
        }

        /// <summary>Runs the test with 014 (MOD-3) below 012's slot 3 and the device PT-42 filed on its channel 1.</summary>
        private static void OnTheChain(Action<FdtFrame.Frame, DtmSteps, IDtm, ChildDevice> test)
        {
            OnTheGateway((frame, steps, gateway) =>
            {
                IDtm dtm = frame.Open(Binary("DDFDTFrameWork.IOModule.dll"), "DDFDTFrameWork.DDFDTFrameWorkMain", "MOD", null);
                // The module's long tag is set before it is placed on the gateway's "Slot 3".
                Step(steps, dtm, "set", "var_long_tag", "MOD-3");
                Assert.True(frame.AddChild(gateway, frame.Channel(gateway, "Slot 3"), "MOD", dtm));
                // The child device is built from the HART device description file and logs through
                // the same steps.
                var child = new ChildDevice(File.ReadAllText(Binary("hart-device.xml")), steps.Log);
                Assert.True(frame.AddChild(dtm, frame.Channel(dtm, "Channel 1"), "PT-42", child));
                try
                {
                    test(frame, steps, dtm, child);
                }
                finally
                {
                    // Only the module is released here; the gateway and communication DTM are
                    // released by the enclosing `OnTheGateway`.
                    frame.Release(dtm);
                }
            });
        }

        private static void Step(DtmSteps steps, IDtm dtm, params string[] words)
        {
            // `words[0]` is the step kind. The closures hand out the remaining words one at a
            // time: `Step(steps, gw, "set", "var", "x")` yields "var", then "x", after which the
            // "more" check is false.
            int i = 1;
            Assert.True(steps.Run(dtm, "MOD", words[0], () => words[i++], () => i < words.Length));
        }

        /// <summary>Opens the function's screen on a UI thread of its own, as the frame does, runs the user's steps on
        /// it and closes it; the texts it showed.</summary>
        private static List<string> OnTheScreen(FdtFrame.Frame frame, IDtm dtm, int function, Action steps)
        {
            List<string> texts = null;
            // The callback stores the texts the screen showed. They are returned only after the
            // screen thread has ended.
            Thread screen = frame.ShowScreen(dtm, function, 0, shown => texts = shown);
            try
            {
                steps();
            }
            finally
            {
                // The form is closed through the screen's own thread with a 30-second limit, even
                // when a step failed, and the thread is joined so no screen outlives the test.
                frame.OnScreen(form => { form.Close(); return true; }, 30000);
                screen.Join();
            }
            return texts;
        }

        private static void Until(Func<bool> done)
        {
            // Polls every 200 ms for at most 20 seconds. It returns silently on timeout, leaving
            // the failure to the assertions that follow.
            DateTime end = DateTime.UtcNow.AddSeconds(20);
            while (!done() && DateTime.UtcNow < end)
            {
                Thread.Sleep(200);
            }
        }

        [Fact]
        public void DtmAddressGridShowsTheChildAndItsEditSetsTheChildsTagAndAddress()
        {
            OnTheChain((frame, steps, dtm, child) =>
            {
                List<string> texts = OnTheScreen(frame, dtm, 33, () =>
                {
                    // Row 1 is the child; its tag and address cells are edited as the user would,
                    // then the screen's button starts the write.
                    Assert.True(frame.EditCell(1, "TAG", "PT-43", 30000));
                    Assert.True(frame.EditCell(1, "ADDRESS", "5", 30000));
                    Assert.True(frame.Click("menu_field_control_dtmaddress", 30000));
                    // The click returns before the child is updated, so the test waits for the new
                    // tag in its FDT parameters.
                    Until(() => ((IDtmParameter)child).GetParameters("FDT").Contains("fdt:tag=\"PT-43\""));
                });
                // The grid row is expected to show the device type, the new tag and the new
                // address.
                Assert.Contains("Grid gridData: HART device | PT-43 | 5", texts);
                string parameters = ((IDtmParameter)child).GetParameters("FDT");
                Assert.Contains("fdt:tag=\"PT-43\"", parameters);
                Assert.Contains("slaveAddress=\"5\"", parameters);
            });
        }

        [Fact]
        public void DeviceAddressGridShowsTheLiveListAndItsEditWritesThePollingAddressByCommand6In77()
        {
            OnTheChain((frame, steps, dtm, child) =>
            {
                // a write to the device first: it reports "configuration changed" (0x40) in its status
                Assert.Contains("<ConnectResponse", child.ConnectHart("PT-42"));
                Assert.Contains("deviceStatus=\"64\"", child.Transaction(6, "0001"));
                // a second device on channel 2, its address changed in the same download
                var other = new ChildDevice(File.ReadAllText(Binary("hart-device.xml")), steps.Log);
                // A second child on "Channel 2", so one download changes two addresses.
                Assert.True(frame.AddChild(dtm, frame.Channel(dtm, "Channel 2"), "TT-44", other));
                Assert.Contains("<ConnectResponse", other.ConnectHart("TT-44"));
                List<string> texts = OnTheScreen(frame, dtm, 34, () =>
                {
                    // Rows 1 and 2 are the two children. They get addresses 7 and 9, and the
                    // button starts the download.
                    Assert.True(frame.EditCell(1, "ADDRESS", "7", 30000));
                    Assert.True(frame.EditCell(2, "ADDRESS", "9", 30000));
                    Assert.True(frame.Click("menu_field_control_deviceaddress", 30000));
                    // Command 7 is read back from both devices until each returns the expected
                    // bytes.
                    Until(() => child.Transaction(7, "").Contains("byteArray=\"0701\"") && other.Transaction(7, "").Contains("byteArray=\"09"));
                });
                Assert.Contains("byteArray=\"09", other.Transaction(7, ""));
                // the sub-devices of the module's cmd 84 on its card: PT-42, its new address shown
                Assert.Contains("Grid gridData:  | 38 | PT-42 |  | 7", texts);
                Assert.Contains("byteArray=\"0701\"", child.Transaction(7, ""));
            });
        }

        [Fact]
        public void BackplaneDtmAddressGridShowsTheModuleAndItsEditSetsTheModulesTagAndAddress()
        {
            OnTheGateway((frame, steps, gateway) =>
            {
                // A module child built from the module device file is placed directly in the
                // gateway's "Slot 3", without the chain.
                var module = new ChildDevice(File.ReadAllText(Binary("module-device.xml")), steps.Log);
                Assert.True(frame.AddChild(gateway, frame.Channel(gateway, "Slot 3"), "MOD-3", module));
                List<string> texts = OnTheScreen(frame, gateway, 33, () =>
                {
                    Assert.True(frame.EditCell(1, "TAG", "MOD-5", 30000));
                    Assert.True(frame.EditCell(1, "ADDRESS", "5", 30000));
                    Assert.True(frame.Click("menu_field_control_dtmaddress", 30000));
                    // Waits until the module's FDT parameters carry the new tag before the screen
                    // is closed.
                    Until(() => ((IDtmParameter)module).GetParameters("FDT").Contains("tag=\"MOD-5\""));
                });
                Assert.Contains("Grid gridData: LBFB IO Module | MOD-5 | 5", texts);
                string parameters = ((IDtmParameter)module).GetParameters("FDT");
                Assert.Contains("tag=\"MOD-5\"", parameters);
                Assert.Contains("slaveAddress=\"5\"", parameters);
            });
        }

        [Fact]
        public void BackplaneDeviceAddressEditWritesTheLongTagByCommand22In77()
        {
            OnTheGateway((frame, steps, gateway) =>
            {
                ((CWBaseDTM)gateway).ActiveX.OnActiveXChanged(true, 34, "gui");
                Step(steps, gateway, "method", "method_read_instrument_list");    // online, as the screen's list is
                Step(steps, gateway, "set", "var_sub_device_write_address_data", "<InstrumentItemList xmlns=\"http://tempuri.org/controllist.xsd\">"
                    + "<InstrumentItems IOCard=\"4\" Channel=\"1\" ExpandedDeviceTypeCode=\"4660\" DeviceId=\"258\" LongTag=\"MOD-44\"/></InstrumentItemList>", "online");
                DateTime end = DateTime.UtcNow.AddSeconds(20);
                // The instrument list is read again until the log shows the new long tag. A `Wait`
                // with timeout 0 returns null when the text has not been logged yet, and the loop
                // stops after 20 seconds.
                do
                {
                    Step(steps, gateway, "method", "method_read_instrument_list");
                    Step(steps, gateway, "read", "var_instrument_item_list");
                }
                while (steps.Wait("LongTag=\"MOD-44\"", 0) == null && DateTime.UtcNow < end);
                Assert.NotNull(steps.Wait("LongTag=\"MOD-44\"", 0));
            });
        }
    }
}
