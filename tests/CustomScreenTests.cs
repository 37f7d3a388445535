extern alias module;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CWGuiControls;
using Jigfdt.Fdt100;
using SDKTYPELIBLib;
using VALVABEX;
using Xunit;
using ZenbeFen.GenericUI;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.MenuElementParameter;
using static Tests.ScreenTests;

namespace Tests
{
    /// <summary>014's custom screens (011) on the I/O module driver's data: the generic page on 014's SDK manager
    /// shows a menu whose styled items the custom controls display.</summary>
    [Collection("WinForms")]
    public class CustomScreenTests
    {
        /// <summary>Opens the function of 014 as the frame does (the DTM names its GUI container, which hosts the
        /// function's page on the DTM's SDK manager) in a form, selects the menu in the page's tree and runs the test
        /// on the page's display.</summary>
        private static void OnFunction(IDtm dtm, int functionId, string menu, Action<Control> test)
        {
            string call = "<FDT><FunctionCall functionId=\"" + functionId + "\"/></FDT>";
            using (var form = new Form { Width = 1200, Height = 900 })
            {
                var container = (GUIContainer)Activator.CreateInstance(GUIContainer.FindClass(((IDtmActiveXInformation)dtm).GetActiveXProgId(call), dtm.GetType().Assembly));
                container.Dock = DockStyle.Fill;
                form.Controls.Add(container);
                form.Show();
                Assert.True(((IFdtActiveX)container).Init(dtm, call));
                IView view = ((IViewContainer)container.Controls[0]).View;
                TreeView tree = All((Control)view).OfType<TreeView>().Single();
                // The startup menu (a menu below the root) is selected first, then the user selects the menu.
                Until(() => Node(tree.Nodes, menu) != null && tree.SelectedNode != null && tree.SelectedNode.Parent != null);
                tree.SelectedNode = Node(tree.Nodes, menu);
                test((Control)view.Display);
                Assert.True(((IFdtActiveX)container).Release());
            }
        }

        private static TreeNode Node(TreeNodeCollection nodes, string menu)
        {
            return nodes.Cast<TreeNode>().Select(n => ((CMenuItemContext)n.Tag).Name == menu ? n : Node(n.Nodes, menu)).FirstOrDefault(n => n != null);
        }

        /// <summary>014's offline parameterization (function 4) on a DTM of its own, showing the menu.</summary>
        private static void OnPage(string menu, Action<module::DDFDTFrameWork.DDFDTFrameWorkMain, Control> test)
        {
            var dtm = (module::DDFDTFrameWork.DDFDTFrameWorkMain)new FdtFrame.Frame(new List<string>().Add)
                .Open(typeof(module::DDFDTFrameWork.DDFDTFrameWorkMain).Assembly.Location, "DDFDTFrameWork.DDFDTFrameWorkMain", "IO1", null);
            OnFunction(dtm, 4, menu, display => test(dtm, display));
            ((IDtm)dtm).ReleaseDtm();
        }

        private static string Offline(module::DDFDTFrameWork.DDFDTFrameWorkMain dtm, string name)
        {
            Types.tAttributeFlags flags;
            Types.tParamFlags parameterFlags;
            var driver = dtm.DeviceDriver;
            int valueId = driver.GetTLOAttributeId(driver.GetTLOId(name), (short)DeviceDriverAccess.Functions.eAttrVariable.Value);
            return ((Types.IAttrValueSingleValueBase)driver.TriggerObserve(valueId, Types.eOnOfflineIdx.Offline, out flags, out parameterFlags)).GetValueString();
        }

        private static readonly System.Reflection.MethodInfo _click = typeof(CMenuElementParameter).GetMethod("OnButtonClick",
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { typeof(object), typeof(enumDeviceParameterButtonType) }, null);

        /// <summary>Writes a value of the offline data set as the DTM's screens do (a device read would).</summary>
        private static void Write(module::DDFDTFrameWork.DDFDTFrameWorkMain dtm, string name, object value)
        {
            var manager = (ISDKManager)dtm.Components.GetComponent("SDKManager");
            manager.DDProcessing.ExecuteMenuObject(manager.GetObjectID(enumSDKAccessType.enumSdkAccessOffline, "root_menu_online_diagnosis"),
                manager.GetObjectID(enumSDKAccessType.enumSdkAccessOffline, name), value, null);
        }

        /// <summary>The event notification page: five event controls, each on its message's values; Apply writes
        /// the edited retry time into the driver's value.</summary>
        [Fact]
        public void EventControlShowsTheEventsValuesAndApplyWritesTheEditedOnes()
        {
            OnPage("menu_event_notification", (dtm, display) =>
            {
                Until(() => All(display).OfType<CCustomEventControl>().Count() == 5);
                CCustomEventControl control = All(display).OfType<CCustomEventControl>().Single(c => c.Name.StartsWith("menu_event_notification_control_instantiation_1"));
                CMenuElementParameter retry = All(control).OfType<CMenuElementParameter>().Single(r => r.Name == "var_event_notification_retry_time_edit_1");
                string before = Offline(dtm, "var_event_notification_retry_time_1");
                Until(() => before == (string)retry.EditorValue);

                // The user edits the retry time: the row writes the edit copy, Apply the value.
                retry.FindForm().Activate();
                retry.Focus();
                _click.Invoke(retry, new object[] { retry, enumDeviceParameterButtonType.Edit });
                retry.EditorValue = "00:00:05.000";
                _click.Invoke(retry, new object[] { retry, enumDeviceParameterButtonType.Confirm });
                Until(() => Offline(dtm, "var_event_notification_retry_time_edit_1") != before);
                All(control).OfType<Button>().Single(b => b.Name == "_buttonApply").PerformClick();
                Until(() => Offline(dtm, "var_event_notification_retry_time_1") == "00:00:05.000");
            });
        }

        /// <summary>A page of plain parameter rows ("Param identification"): the display's panel is as wide as its widest
        /// row, so that each row shows whole, its "?" button too.</summary>
        [Fact]
        public void PlainParameterRowsShowWholeInTheDisplay()
        {
            OnPage("menu_param_identification", (dtm, display) =>
            {
                Until(() => All(display).OfType<CMenuElementParameter>().Count(row => row.Parent is CDeviceParametersLayoutPanel) == 6
                    && All(display).OfType<CMenuElementParameter>().All(row => row.Controls["_btnHelp"].Visible && row.Right <= row.Parent.ClientSize.Width));
            });
        }

        /// <summary>The burst message page: ten burst controls, each with its two panels of rows side by side above Cancel
        /// and Apply (rows below scroll in their panel), not under the buttons; Apply writes the edited control code.</summary>
        [Fact]
        public void BurstModeControlApplyWritesTheEditedControlCode()
        {
            OnPage("menu_process_monitoring", (dtm, display) =>
            {
                Until(() => All(display).OfType<CCustomBurstModeControl>().Count() == 10);
                CCustomBurstModeControl control = All(display).OfType<CCustomBurstModeControl>().Single(c => c.Name.StartsWith("menu_process_monitoring_control_instantiation_2"));
                Button apply = All(control).OfType<Button>().Single(b => b.Name == "_buttonApply");
                Until(() => control.Controls.OfType<CEditPanel>().Count(panel => panel.Controls.Count > 0 && panel.Bottom <= apply.Top && panel.Right <= control.Width) == 2);
                CMenuElementParameter period = All(control).OfType<CMenuElementParameter>().Single(r => r.Name == "var_burst_period_edit_2");
                Until(() => Offline(dtm, "var_burst_period_2").Equals(period.EditorValue));

                Write(dtm, "var_burst_mode_control_code_edit_2", (byte)4);
                apply.PerformClick();
                Until(() => Offline(dtm, "var_burst_mode_control_code_2") == "4");
            });
        }

        /// <summary>The power supply page: the field-device and power-supply tables show at their width (650, 800: the
        /// page's panel widens to hold them) and show the detected sub-devices.</summary>
        [Fact]
        public void TablesShowTheDetectedSubDevices()
        {
            OnPage("menu_param_power_supply", (dtm, display) =>
            {
                Until(() => All(display).OfType<CCustomFieldDeviceTableControl>().Any() && All(display).OfType<CCustomPowerSupplyTableControl>().Any());
                Until(() => All(display).OfType<CCustomFieldDeviceTableBase>().All(table => table.Width >= 650 && table.Parent.ClientSize.Width >= table.Width));
                DataGrid field = All(All(display).OfType<CCustomFieldDeviceTableControl>().Single()).OfType<DataGrid>().Single();
                Write(dtm, "var_manufacturer_identification_1", (ushort)0x26);
                Write(dtm, "var_device_type_code_1", (ushort)0x2601);
                Write(dtm, "var_tag_1", "PT-42");
                Write(dtm, "var_number_of_devices_detected", (ushort)1);
                DataTable rows = (DataTable)((DataView)field.DataSource).Table;
                Until(() => "PT-42".Equals(rows.Rows[0][4]) && "0".Equals(rows.Rows[0][5]));
                Assert.Equal(string.Empty, rows.Rows[1][4]);
            });
        }

        /// <summary>Online, against the module on the HART-IP device stand-in (the chain 010, 012 slot 3, 014): the
        /// diagnosis (function 9) reads command 48 of the module, whose "not joined" bit the NAMUR error status lists
        /// and the diagnostics view (ASM style, diagnostic.xml) shows in its category.</summary>
        [Fact]
        public void OnlineDiagnosisShowsTheModulesStatusFromTheDeviceStandIn()
        {
            OnModule("127.0.0.90", "3:0:93:0:0x333:MOD-3", "root_menu_online_diagnosis", display =>
            {
                UntilOnline(() => All(display).OfType<CDiagDisplayControl>().Any(d => All(d).Any(c => c.Visible && c.Text == "Not Joined (was Joining)")));
                ListView list = All(display).OfType<CCustomErrorStatusControl>().Single().Controls.OfType<ListView>().Single();
                Assert.Contains(list.Items.Cast<ListViewItem>(), item => item.Text == "Not Joined (was Joining)" && item.IndentCount == 1);
                Assert.Contains(All(All(display).OfType<CDiagDisplayControl>().Single()), c => c.Visible && c.Text == "Installation faults, fault during start-up");
            });
        }

        /// <summary>The wireless health status (diagnosis online): one row per neighbor the module reports in command 780.</summary>
        [Fact]
        public void WirelessHealthStatusShowsTheModulesNeighbors()
        {
            OnModule("127.0.0.123", "3:0:93:0:0x333:MOD-3 --neighbors 0x1A2B:-45,0x0C3D:-71", "menu_diag_wireless_communication", display =>
            {
                UntilOnline(() => Rows<CCustomWirelessHealthStatus>(display) == "6699 0 -45 0 0 0;3133 0 -71 0 0 0");
                Assert.Equal("Wireless health status", All(All(display).OfType<CCustomWirelessHealthStatus>().Single()).OfType<GroupBox>().Single().Text);
            });
        }

        /// <summary>A module that has not joined answers 780 with response code 2: the table stays empty and the
        /// neighbor count carries no error (the command's response-code hook).</summary>
        [Fact]
        public void WirelessHealthStatusOfAModuleNotJoinedIsEmptyWithoutError()
        {
            OnModule("127.0.0.124", "3:0:93:0:0x333:MOD-3", "menu_diag_wireless_communication", display =>
            {
                var driver = ((module::DDFDTFrameWork.DDFDTFrameWorkMain)_module).DeviceDriver;
                int attr = driver.GetTLOAttributeId(driver.GetTLOId("var_total_number_of_neighbors"), (short)DeviceDriverAccess.Functions.eAttrVariable.Value);
                Types.tAttributeFlags flags;
                Types.tParamFlags parameterFlags;
                var count = (DeviceDriver.CAttr)driver.StartObserve(attr, Types.eOnOfflineIdx.online, null, out flags, out parameterFlags);
                UntilOnline(() =>
                {
                    count.GetFlags(out flags, out parameterFlags);
                    return (flags & Types.tAttributeFlags.ATTRFLAG_VALUE_NOT_READ) == 0;
                });
                Assert.Equal((Types.tParamFlags)0, parameterFlags & (Types.tParamFlags.ComError | Types.tParamFlags.FLAG_ACTION_ERR));
                Assert.Equal(string.Empty, Rows<CCustomWirelessHealthStatus>(display).Trim());
            });
        }

        /// <summary>The wired communication status: one row per sub-device on the module's card, the counts its
        /// command 95 (in 77) reports, higher when the page is opened again.</summary>
        [Fact]
        public void WiredCommunicationStatusShowsEachSubDevicesCounts()
        {
            OnModule("127.0.0.125", "3:0:93:0:0x333:MOD-3,3:1:38:0x1234:0x42:PT-42,3:2:38:0x1235:0x43:PT-43,4:1:38:0x1236:0x44:PT-44", "menu_diag_wired_communication", display =>
            {
                UntilOnline(() => Rows<CCustomWiredCommunicationStatus>(display).Split(';').Length == 2 && !Rows<CCustomWiredCommunicationStatus>(display).Contains(" 0 0"));
                int first = int.Parse(Rows<CCustomWiredCommunicationStatus>(display).Split(' ')[0]);
                TreeView tree = All(display.FindForm()).OfType<TreeView>().Single();
                tree.SelectedNode = Node(tree.Nodes, "menu_diag_wireless_communication");
                tree.SelectedNode = Node(tree.Nodes, "menu_diag_wired_communication");
                UntilOnline(() => Rows<CCustomWiredCommunicationStatus>(display).Split(';').All(row => int.Parse("0" + row.Split(' ')[0]) > first));
            });
        }

        /// <summary>The rows the table of the control shows, cells separated by blanks, rows by ';'.</summary>
        private static string Rows<T>(Control display) where T : Control
        {
            DataGrid grid = All(display).OfType<T>().SelectMany(All).OfType<DataGrid>().SingleOrDefault();
            var columns = grid == null ? null : grid.TableStyles[0].GridColumnStyles.Cast<DataGridColumnStyle>().ToList();
            return grid == null ? string.Empty : string.Join(";", ((DataView)grid.DataSource).Cast<DataRowView>().Select(row => string.Join(" ", columns.Select(column => row[column.MappingName]))));
        }

        private static IDtm _module;

        /// <summary>Online, against the module on the HART-IP device stand-in at the address (the chain 010, 012 slot 3,
        /// 014): the diagnosis (function 9) of the module shown at the menu.</summary>
        private static void OnModule(string ip, string subDevices, string menu, Action<Control> test)
        {
            Process device = Process.Start(new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HartIpDevice.exe"),
                "--ip " + ip + " --manufacturer 93 --device-type 0x5DD4 --device-id 0x41 --tag GW-90 --sub-devices " + subDevices) { UseShellExecute = false, RedirectStandardOutput = true });
            device.StandardOutput.ReadLine();
            var steps = new FdtFrame.DtmSteps(line => { });
            var frame = new FdtFrame.Frame(steps.Log);
            IDtm hartIp = frame.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ZenbeFen.HARTIPCommDTM.dll"), "ZenbeFen.HARTIPCommDTM.Dtm.CEMuxCommMain", "HARTIP", null);
            IDtm gateway = frame.Open(typeof(DDFDTFrameWork.DDFDTFrameWorkMain).Assembly.Location, "DDFDTFrameWork.DDFDTFrameWorkMain", "GW", null);
            var module = (module::DDFDTFrameWork.DDFDTFrameWorkMain)frame.Open(typeof(module::DDFDTFrameWork.DDFDTFrameWorkMain).Assembly.Location, "DDFDTFrameWork.DDFDTFrameWorkMain", "MOD", null);
            try
            {
                bool Step(IDtm dtm, string tag, params string[] words)
                {
                    int i = 1;
                    return steps.Run(dtm, tag, words[0], () => words[i++], () => i < words.Length);
                }
                Assert.True(Step(gateway, "GW", "set", "var_tcpudp_address", ip));
                Assert.True(frame.AddChild(hartIp, frame.Channel(hartIp, null), "GW", gateway));
                Assert.True(Step(module, "MOD", "set", "var_long_tag", "MOD-3"));
                Assert.True(Step(module, "MOD", "dialogs", "off"));
                Assert.True(frame.AddChild(gateway, frame.Channel(gateway, "Slot 3"), "MOD", module));
                Assert.True(Step(module, "MOD", "read", "var_long_tag"));
                _module = module;
                OnFunction(module, 9, menu, test);
            }
            finally
            {
                frame.Release(module);
                frame.Release(gateway);
                frame.Release(hartIp);
                device.Kill();
                device.WaitForExit();
                device.Dispose();
            }
        }

        /// <summary>Waits up to 30 s (the chain connects first).</summary>
        private static void UntilOnline(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 30000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(condition());
        }
    }
}
