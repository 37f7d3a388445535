/*
 * Opens DTM screens the way a frame does and checks the controls they show. The about test goes
 * through FdtFrame.Frame's OpenScreen, the log test builds the DTM's GUI container on a form by
 * hand, and two tests put a CGenericUserControl on a form, once over GenericUiHost and once over
 * the gateway's SDK manager. User actions are simulated with reflection on non-public handlers,
 * Application.DoEvents and Until, which pumps messages until a condition holds or five seconds
 * pass. The extern alias keeps the I/O module's DDFDTFrameWork.DDFDTFrameWorkMain apart from the
 * gateway's type of the same full name.
 */
extern alias module;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CWGuiControls;
using DDFDTFrameWork;
using Jigfdt.Fdt100;
using SDKLogCtrl;
using SDKTYPELIBLib;
using Xunit;
using ZenbeFen.GenericUI;
using ZenbeFen.GenericUI.Areas;
using ZenbeFen.GenericUI.Framework;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.MenuElementParameter;
using ZenbeFen.HARTIPCommDTM.Dtm;
using CWStdComDTM;

namespace Tests
{
    /// <summary>The DTM screens as the frame opens them: the DTM names its GUI container, the container hosts the
    /// function's user interface.</summary>
    [Collection("WinForms")]
    public class ScreenTests
    {
        /// <summary>
        /// The frame logs through the list's Add, so assertions can check for exact log lines.
        /// </summary>
        private static FdtFrame.Frame Frame(List<string> log)
        {
            return new FdtFrame.Frame(log.Add);
        }

        [Fact]
        public void AboutFunctionsOpenTheAboutBoxesInTheSimpleContainer()
        {
            // The test runner copies each assembly into a folder of its own, so the screens are not beside the
            // DTM: they are loaded here, as an installation registers them.
            Assert.NotNull(new[] { typeof(CWGC7SimpleCtrl), typeof(ZenbeFen.AboutBox.HARTIPCommAboutBox), typeof(ZenbeFen.AboutBox.LBFBModuleAboutBox) });
            var log = new List<string>();
            FdtFrame.Frame frame = Frame(log);
            // The DTM is loaded from the location of the referenced assembly, wherever the test
            // runner put it.
            IDtm hartIp = frame.Open(typeof(CEMuxCommMain).Assembly.Location, typeof(CEMuxCommMain).FullName, "HARTIP1", null);
            // The frame asks the DTM which container to use, hosts it and returns the texts it
            // shows; the log line below records the container the DTM named.
            List<string> texts = frame.OpenScreen(hartIp, 42, 300);
            Assert.Contains("GetActiveXProgId 42: CWGC7SIMPLE.CWGC7SimpleCtrl.1", log);
            // The expected text carries the built assembly's version, so it follows the build
            // rather than a fixed string.
            Assert.Contains("Label : DTM version: " + typeof(CEMuxCommMain).Assembly.GetName().Version, texts);

            IDtm gateway = frame.Open(typeof(DDFDTFrameWorkMain).Assembly.Location, typeof(DDFDTFrameWorkMain).FullName, "GW1", null);
            texts = frame.OpenScreen(gateway, 20002, 300);
            Assert.Contains(texts, t => t.StartsWith("Label : This DTM was developed by"));
            // The alias selects the module's DDFDTFrameWorkMain, which the gateway's type of the
            // same name would otherwise shadow.
            IDtm ioModule = frame.Open(typeof(module::DDFDTFrameWork.DDFDTFrameWorkMain).Assembly.Location, "DDFDTFrameWork.DDFDTFrameWorkMain", "IO1", null);
            Assert.Contains(frame.OpenScreen(ioModule, 20002, 300), t => t.StartsWith("Label : Compilation time: "));
            ioModule.ReleaseDtm();
            Assert.Contains("IFdtActiveX.Release: True", log);
            hartIp.ReleaseDtm();
            gateway.ReleaseDtm();
        }

        [Fact]
        public void LogFunctionHostsTheLogModuleOnTheDtmsSdkManagerAndShowsItsLines()
        {
            var dtm = new CEMuxCommMain();
            // With no frame, the DTM is set up by hand: Environment2 first, then GetActiveXProgId
            // for function 41, with the same call string that Init gets below.
            Assert.True(dtm.Environment2("HARTIP1", null, "HART-IP"));
            string progId = ((IDtmActiveXInformation)dtm).GetActiveXProgId("<FDT><FunctionCall functionId=\"41\"/></FDT>");
            using (var form = new Form())
            {
                // FindClass maps the ProgID to a GUIContainer type in the DTM's assembly, and
                // Activator creates it without a frame.
                var container = (GUIContainer)Activator.CreateInstance(GUIContainer.FindClass(progId, dtm.GetType().Assembly));
                form.Controls.Add(container);
                form.Show();
                Assert.True(((IFdtActiveX)container).Init(dtm, "<FDT><FunctionCall functionId=\"41\"/></FDT>"));
                Assert.IsType<CSDKLogCtrl>(container.Controls[0]);
                // Searches nested controls too; Single fails if the search finds no rtfLog box or
                // more than one.
                var text = (RichTextBox)container.Controls.Find("rtfLog", true).Single();
                ((CStdDriverComm)dtm.CommModule).AddLog("no answer from 127.0.0.7", CStdDriverComm.enumLogMessageType.CE_LOG_ERROR);
                // Until pumps messages while it waits, so a line that reaches the box through the
                // message loop can appear.
                Until(() => text.Text.Contains("no answer from 127.0.0.7"));
                Assert.True(((IFdtActiveX)container).Release());
                // Release must also remove the hosted controls from the container.
                Assert.Empty(container.Controls);
            }
            ((IDtm)dtm).ReleaseDtm();
        }

        /// <summary>
        /// Checks the condition, then pumps messages and sleeps 10 ms until it holds or 5000 ms
        /// have passed. The final assert re-evaluates it, so a timeout fails on the last state.
        /// </summary>
        internal static void Until(Func<bool> condition)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        /// <summary>
        /// Walks depth-first, yielding each control before its children; the root itself is not
        /// included.
        /// </summary>
        internal static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// Packs a flat list into rows of three: Items("a", 0, 1, "b", 4, 1) gives a 2x3 array with
        /// rows {"a", 0, 1} and {"b", 4, 1}. Callers must pass whole triples, since a leftover
        /// element would index a row that does not exist.
        /// </summary>
        private static object[,] Items(params object[] nameFlagsType)
        {
            var items = new object[nameFlagsType.Length / 3, 3];
            for (int i = 0; i < nameFlagsType.Length; i++)
            {
                items[i / 3, i % 3] = nameFlagsType[i];
            }
            return items;
        }

        [Fact]
        public void ViewBuildsTheMenuTreeSelectsTheStartupMenuAndShowsItsParametersAndMethods()
        {
            using (var form = new Form { Width = 1000, Height = 700 })
            {
                var host = new GenericUiHost(FrameworkConfigurationTests.ShippedFolder());
                var page = new CGenericUserControl { Dock = DockStyle.Fill };
                form.Controls.Add(page);
                form.Show();
                // The root's items are set before Initialize builds the tree. menu_hidden, the
                // only item with nonzero flags (4), is missing from the tree asserted below.
                host.Set("root", enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT,
                    Items("menu_identification", 0, (int)enumMenuElementType.Menu, "menu_settings", 0, (int)enumMenuElementType.Menu,
                        "menu_hidden", 4, (int)enumMenuElementType.Menu));
                host.Set("menu_settings", enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_MENU_ITEMS_EXT,
                    Items("var_tag", 0, (int)enumMenuElementType.Variable, "method_reset", 0, (int)enumMenuElementType.Method));
                host.Set("method_reset", enumSDKStdAttributeObserver.eSDK_TEXT, "Reset");
                host.Set("method_reset", enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY, true);
                host.Set("__DDC__DATASETLOCKSTATE", enumSDKStdAttributeObserver.eSDK_VALUE, 0);
                ((ISDKModule)page).Initialize("page", 0, "RootMenu=root|StartupMenuPath=root;menu_settings|OnlineDataSet=false", host);
                // These attributes are set after Initialize and still reach the page, as the
                // Settings label and the PT-101 value asserted below show.
                host.Set("menu_settings", enumSDKStdAttributeObserver.eSDK_TEXT, "Settings");
                host.Set("var_tag", enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_TYPE, enumSDKVariableType.enumSDKVariableType_ASCII);
                host.Set("var_tag", enumSDKStdAttributeObserver.eSDK_HANDLING, 3);
                host.Set("var_tag", enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY, true);
                host.Set("var_tag", enumSDKStdAttributeObserver.eSDK_VALUE, "PT-101");

                IView view = ((IViewContainer)page).View;
                var tree = (TreeView)All((Control)view).OfType<TreeView>().Single();
                // menu_identification has no text set and so shows its name, while menu_settings
                // shows its text.
                Assert.Equal(new[] { "menu_identification", "Settings" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                // StartupMenuPath root;menu_settings in the Initialize string selects this menu at
                // startup.
                Assert.Equal("menu_settings", view.SelectedMenuName);
                Control display = (Control)view.Display;
                CMenuElementParameter row = All(display).OfType<CMenuElementParameter>().Single();
                Assert.Equal("PT-101", row.EditorValue);

                // menu_settings holds a single method, so exactly one method row is expected; its
                // execute button is clicked directly.
                Button method = (Button)All(display).OfType<CMenuElementMethod>().Single().Controls.Find("_btnExecute", true).Single();
                method.PerformClick();
                Application.DoEvents();
                Assert.Contains("ExecuteMenuObject menu_settings.method_reset", host.Calls);
                CMenuElementMethod methodRow = All(display).OfType<CMenuElementMethod>().Single();
                // Switching to Editable and back to ReadOnly leaves the row read-only, and the
                // button must then be disabled.
                methodRow.Mode = EnumDeviceParameterMode.Editable;
                methodRow.Mode = EnumDeviceParameterMode.ReadOnly;
                Assert.False(method.Enabled);
                // The count before the key press lets the test show that Enter, sent through the
                // non-public ProcessDialogKey, executes nothing while the row is read-only.
                int executed = host.Calls.Count(c => c == "ExecuteMenuObject menu_settings.method_reset");
                typeof(CMenuElementMethod).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(methodRow, new object[] { Keys.Enter });
                Application.DoEvents();
                Assert.Equal(executed, host.Calls.Count(c => c == "ExecuteMenuObject menu_settings.method_reset"));

                // menu_identification has no items set, so after this switch no parameter rows
                // remain.
                tree.SelectedNode = tree.Nodes[0].Nodes[0];
                Assert.Equal("menu_identification", view.SelectedMenuName);
                Assert.Empty(All(display).OfType<CMenuElementParameter>());
                // LockGUI must disable the tree; the toggle must then hide it.
                view.LockGUI = true;
                Assert.False(tree.Enabled);
                view.ToggleMenuTreeViewVisibility();
                Assert.False(tree.Visible);
                ((IReleasable)page).Release();
            }
        }

        [Fact]
        public void GenericPageOnTheGatewaysSdkManagerShowsAndWritesTheDriversOfflineValues()
        {
            // The gateway DTM is opened through a frame, and the page below is bound straight to
            // its SDK manager component.
            var dtm = (DDFDTFrameWorkMain)Frame(new List<string>()).Open(typeof(DDFDTFrameWorkMain).Assembly.Location, typeof(DDFDTFrameWorkMain).FullName, "GW1", null);
            using (var form = new Form { Width = 1000, Height = 700 })
            {
                var page = new CGenericUserControl { Dock = DockStyle.Fill };
                form.Controls.Add(page);
                form.Show();
                ((ISDKModule)page).Initialize("page", 4, "OnlineDataSet=False|RootMenu=menu_operational_mode", (ISDKManager)dtm.Components.GetComponent("SDKManager"));
                Application.DoEvents();

                IView view = ((IViewContainer)page).View;
                // Pumps messages until the display holds the six parameter rows this test expects
                // under menu_operational_mode.
                Until(() => All((Control)view.Display).OfType<CMenuElementParameter>().Count() == 6);
                Assert.Equal("menu_operational_mode", view.SelectedMenuName);
                List<CMenuElementParameter> rows = All((Control)view.Display).OfType<CMenuElementParameter>().ToList();
                // rows is taken once; the wait is for the var_message row's value to become LBFB
                // Gateway.
                Until(() => "LBFB Gateway".Equals(rows.Single(r => r.Name.StartsWith("var_message")).EditorValue));

                // The user edits the descriptor: its edit button, the new text, the button (now Confirm) again.
                CMenuElementParameter descriptor = rows.Single(r => r.Name.StartsWith("var_descriptor"));
                // The form and the row get focus first, as a user's click would give them, before
                // the non-public OnButtonClick is invoked for Edit.
                form.Activate();
                descriptor.Focus();
                // The overload taking (object, enumDeviceParameterButtonType) is picked by its
                // parameter types.
                System.Reflection.MethodInfo click = typeof(CMenuElementParameter).GetMethod("OnButtonClick",
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new[] { typeof(object), typeof(enumDeviceParameterButtonType) }, null);
                click.Invoke(descriptor, new object[] { descriptor, enumDeviceParameterButtonType.Edit });
                Assert.Equal(EnumDeviceParameterMode.Edit, descriptor.Mode);
                descriptor.EditorValue = "GW-DESC";
                // Confirm commits the edited text; the check below reads it back from the driver,
                // not from the control.
                click.Invoke(descriptor, new object[] { descriptor, enumDeviceParameterButtonType.Confirm });
                Types.tAttributeFlags flags;
                Types.tParamFlags parameterFlags;
                var driver = dtm.DeviceDriver;
                // Looks up the id of var_descriptor's Value attribute. Until then reads its
                // offline value through TriggerObserve and compares it after Trim, so surrounding
                // spaces in the stored value do not matter.
                int valueId = driver.GetTLOAttributeId(driver.GetTLOId("var_descriptor"), (short)DeviceDriverAccess.Functions.eAttrVariable.Value);
                Until(() => ((Types.IAttrValueSingleValueBase)driver.TriggerObserve(valueId, Types.eOnOfflineIdx.Offline, out flags, out parameterFlags)).GetValueString().Trim() == "GW-DESC");
            }
            ((IDtm)dtm).ReleaseDtm();
        }
    }
}
