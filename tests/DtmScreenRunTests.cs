using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CWGuiControls;
using FdtFrame;
using Jigfdt.Fdt100;
using SDKLogCtrl;
using Xunit;
using ZenbeFen.GenericUI;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.MenuElementParameter;

namespace Tests
{
    /// <summary>The DTM screens the frame stand-in opens while the DTMs run: the screen open on a UI thread of its
    /// own while the frame's steps go on, against HART-IP device stand-ins on 127.0.0.80-89.</summary>
    [Collection("WinForms")]
    public class DtmScreenRunTests
    {
        private readonly List<string> log = new List<string>();
        private readonly List<string> deviceLines = new List<string>();

        private static string Output(string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
        }

        /// <summary>Starts the HART-IP device stand-in; the lines it prints go to the device's list.</summary>
        private Process StartDevice(string args)
        {
            var process = Process.Start(new ProcessStartInfo(Output("HartIpDevice.exe"), args) { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (sender, e) => { lock (this.deviceLines) if (e.Data != null) this.deviceLines.Add(e.Data); };
            process.BeginOutputReadLine();
            Until(() => { lock (this.deviceLines) return this.deviceLines.Count > 0; });
            return process;
        }

        private bool DeviceAnswered(string start)
        {
            lock (this.deviceLines)
            {
                return this.deviceLines.Any(line => line.StartsWith(start));
            }
        }

        private static void Stop(Process process)
        {
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }

        private void Log(string line)
        {
            lock (this.log)
            {
                this.log.Add(line);
            }
        }

        [Fact]
        public void LogScreenShowsTheCommunicationOfATransactionRunWhileItIsOpen()
        {
            Assert.NotNull(new[] { typeof(HARTIPCommGUIContainer), typeof(CSDKLogCtrl) }); // installed with the DTM: loaded, as COM finds them registered
            var frame = new FdtFrame.Frame(this.Log);
            IDtm dtm = frame.Open(Output("ZenbeFen.HARTIPCommDTM.dll"), "ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain", "HARTIP", null);
            var child = new ChildDevice(File.ReadAllText(Output("child-device.xml")), this.Log);
            Assert.True(frame.AddChild(dtm, frame.Channel(dtm, null), "Device", child));
            Process device = StartDevice("--ip 127.0.0.80 --manufacturer 93 --device-type 0xE0D4 --device-id 0x123456 --tag PT-80");
            List<string> texts = null;
            Thread screen = frame.ShowScreen(dtm, 41, 4000, shown => texts = shown);
            try
            {
                Assert.True(frame.Click("Information", 30000), string.Join("\n", this.log)); // the user shows the informational lines
                Assert.Contains("<LongAddress longAddress=\"E0D4123456\"", child.Connect("127.0.0.80", 5094, 0));
                child.Transaction(13, "");
                screen.Join();
                string shown = texts.Single(text => text.StartsWith("RichTextBox rtfLog"));
                Assert.Contains("Sent: 82 a0 d4 12 34 56 0d 00", shown);
                Assert.Contains("Recv: ff 86 a0 d4 12 34 56 0d", shown);
            }
            finally
            {
                screen.Join();   // the screen closes itself after 4 s, also after a failed step
                Stop(device);
                frame.Release(dtm);
            }
        }

        private static readonly FieldInfo ParameterName = typeof(CMenuElementParameter).GetField("_strParameterName", BindingFlags.NonPublic | BindingFlags.Instance);

        private static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>The shown value of the row of the DD variable on the screen (header or display); null while none shows it.</summary>
        private static object Shown(FdtFrame.Frame frame, string name)
        {
            return frame.OnScreen(form => All(form).OfType<CMenuElementParameter>().Where(row => name.Equals(ParameterName.GetValue(row)))
                .Select(row => row.EditorValue).FirstOrDefault(), 30000);
        }

        /// <summary>The user closes the screen, also after a failed step: a second UI thread left open would block the
        /// next test's screen in Mono's X11 driver.</summary>
        private static void CloseScreen(FdtFrame.Frame frame, Thread screen)
        {
            frame.OnScreen(form => { form.Close(); return true; }, 30000);
            screen.Join();
        }

        /// <summary>Waits up to 120 s: a screen first built on a loaded machine takes tens of seconds.</summary>
        private static void Until(Func<bool> condition, int timeoutMs = 120000, [System.Runtime.CompilerServices.CallerLineNumber] int line = 0)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < timeoutMs)
            {
                Thread.Sleep(100);
            }
            Assert.True(condition(), "line " + line);
        }

        /// <summary>The user edits the row's value: Edit, the new value, Confirm.</summary>
        private static void Edit(FdtFrame.Frame frame, string name, object value)
        {
            MethodInfo click = typeof(CMenuElementParameter).GetMethod("OnButtonClick", BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(object), typeof(enumDeviceParameterButtonType) }, null);
            Func<Form, CMenuElementParameter> find = form => All(form).OfType<CMenuElementParameter>().Single(r => name.Equals(ParameterName.GetValue(r)));
            Until(() => frame.OnScreen(form => find(form).Mode == EnumDeviceParameterMode.Editable && find(form).Visible, 30000));
            frame.OnScreen(form =>
            {
                CMenuElementParameter row = find(form);
                form.Activate();
                row.Focus();
                click.Invoke(row, new object[] { row, enumDeviceParameterButtonType.Edit });
                row.EditorValue = value;
                click.Invoke(row, new object[] { row, enumDeviceParameterButtonType.Confirm });
                return row.Mode;
            }, 30000);
        }

        /// <summary>The frame's chain below 010: 012 with the gateway's address, and 014 (tag MOD-3) on slot 3 when
        /// withModule; the DTMs from 010 down, the frame's questions answered by default.</summary>
        private List<IDtm> Chain(FdtFrame.Frame frame, DtmSteps steps, string address, bool withModule)
        {
            var dtms = new List<IDtm> { frame.Open(Output("ZenbeFen.HARTIPCommDTM.dll"), "ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain", "HARTIP", null) };
            string[] tags = withModule ? new[] { "GW", "MOD" } : new[] { "GW" };
            string[] words = { "var_tcpudp_address", address, "var_long_tag", "MOD-3", "off" };
            int i = 0;
            foreach (string tag in tags)
            {
                IDtm dtm = frame.Open(Output(tag == "GW" ? "DDFDTFrameWork.Gateway.dll" : "DDFDTFrameWork.IOModule.dll"), "DDFDTFrameWork.DDFDTFrameWorkMain", tag, null);
                steps.Run(dtm, tag, "set", () => words[i++], () => false);
                Assert.True(frame.AddChild(dtms.Last(), frame.Channel(dtms.Last(), tag == "GW" ? null : "Slot 3"), tag, dtm));
                dtms.Add(dtm);
            }
            steps.Run(dtms.Last(), tags.Last(), "dialogs", () => "off", () => false);
            return dtms;
        }

        [Fact]
        public void GatewaysOnlineScreenShowsTheDevicesValuesWritesAnEditToItAndRunsAMethod()
        {
            Assert.NotNull(new[] { typeof(PFLBFBBackplaneGUIContainer), typeof(CGenericUserControl) });
            var steps = new DtmSteps(this.Log);
            var frame = new FdtFrame.Frame(steps.Log);
            Process device = StartDevice("--ip 127.0.0.82 --manufacturer 93 --device-type 0x5DD4 --device-id 0x82 --tag GW-82 --sub-devices 3:0:93:0:0x101:MOD-3");
            List<IDtm> dtms = Chain(frame, steps, "127.0.0.82", false);
            Thread screen = frame.ShowScreen(dtms[1], 2, 0, texts => { });
            try
            {
                Until(() => "GW-82".Equals(Shown(frame, "var_long_tag")));          // the header, read from the device
                Assert.NotNull(frame.SelectMenu("menu_parameter_wired_protocols_ams", 0, 120000));
                Until(() => Convert.ToInt32(Shown(frame, "var_ams_tcp_port")) == 33333);
                Edit(frame, "var_ams_tcp_port", "20002");
                Until(() => DeviceAnswered("command 156 "));                           // written to the device
                Until(() => Convert.ToInt32(Shown(frame, "var_ams_tcp_port")) == 20002);

                Assert.NotNull(frame.SelectMenu("menu_reset_operating_modes", 0, 120000));
                Until(() => frame.Click("method_reset", 30000));
                Assert.NotNull(steps.Wait("Device reset finished", 120000));             // the method's end, told to the frame
            }
            finally
            {
                CloseScreen(frame, screen);
                Stop(device);
                Enumerable.Reverse(dtms).ToList().ForEach(frame.Release);
            }
        }

        [Fact]
        public void ModulesOnlineScreenShowsTheModulesValuesWritesAnEditToItAndRunsAMethod()
        {
            Assert.NotNull(new[] { typeof(PFLBFBModuleGUIContainer), typeof(CGenericUserControl) });
            var steps = new DtmSteps(this.Log);
            var frame = new FdtFrame.Frame(steps.Log);
            Process device = StartDevice("--ip 127.0.0.85 --manufacturer 93 --device-type 0x5DD4 --device-id 0x85 --tag GW-85 --sub-devices 3:0:93:0:0x333:MOD-3");
            List<IDtm> dtms = Chain(frame, steps, "127.0.0.85", true);
            Thread screen = frame.ShowScreen(dtms[2], 2, 0, texts => { });
            try
            {
                Until(() => "1".Equals(Convert.ToString(Shown(frame, "var_device_revision_level"))));   // the header, read from the module
                Until(() => Shown(frame, "var_message") != null);                        // the startup menu: identification
                Edit(frame, "var_message", "SCREEN EDIT");
                Until(() => DeviceAnswered("module MOD-3 command 17 "));                 // written to the module

                Assert.NotNull(frame.SelectMenu("menu_param_wired_communication", 0, 120000));
                Until(() => frame.Click("method_start_scan", 30000));
                Assert.NotNull(steps.Wait("OnProgress MOD: Wait until scan is completed", 120000));   // the driver method runs
            }
            finally
            {
                CloseScreen(frame, screen);
                Stop(device);
                Enumerable.Reverse(dtms).ToList().ForEach(frame.Release);
            }
        }

        /// <summary>The frame stand-in's `menu` step: in 014's offline screen the user selects the event
        /// notifications; the frame prints what the page then shows (the five event controls).</summary>
        [Fact]
        public void FrameSelectsAMenuOfTheOpenScreenAndPrintsItsCustomControls()
        {
            var start = new ProcessStartInfo(Output("FdtFrame.exe"), "--dtm \"" + Output("DDFDTFrameWork.IOModule.dll")
                + "\" --type DDFDTFrameWork.DDFDTFrameWorkMain --tag MOD-3 open 4 menu \"Event notifications\" 2000 close release")
                { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process frame = Process.Start(start))
            {
                List<string> lines = frame.StandardOutput.ReadToEnd().Split('\n').Select(line => line.TrimEnd('\r')).ToList();
                frame.WaitForExit();
                List<string> shown = lines.SkipWhile(line => line != "menu Event notifications: True").Skip(1).TakeWhile(line => line.StartsWith("  ")).ToList();
                Assert.Equal(5, shown.Count(line => line == "  Button _buttonApply: Apply"));
                Assert.Contains("  LinkLabel _lblLabel: Retry time:", shown);
            }
        }

        /// <summary>The frame's steps end with 012 open below 010 (no release step): the frame releases both, the
        /// child first, and exits with 0.</summary>
        [Fact]
        public void FrameReleasesTheDtmsItOpenedChildrenFirstWhenItsStepsEnd()
        {
            var start = new ProcessStartInfo(Output("FdtFrame.exe"), "--dtm \"" + Output("ZenbeFen.HARTIPCommDTM.dll") + "\" --type ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain"
                + " --tag HARTIP1 dtm-child \"" + Output("DDFDTFrameWork.Gateway.dll") + "\" DDFDTFrameWork.DDFDTFrameWorkMain GWB")
                { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process frame = Process.Start(start))
            {
                List<string> lines = frame.StandardOutput.ReadToEnd().Split('\n').Select(line => line.TrimEnd('\r')).Where(line => line.Length > 0).ToList();
                frame.WaitForExit();
                Assert.Equal(0, frame.ExitCode);
                Assert.Equal(new[] { "ReleaseDtm GWB: True", "ReleaseDtm HARTIP1: True" }, lines.Skip(lines.Count - 2));
            }
        }
    }
}
