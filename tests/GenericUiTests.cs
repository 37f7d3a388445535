/*
 * Tests for the generic device UI: whole-assembly construction, editors, tables, status displays
 * and the parameter edit sequence. Most tests put a `CGenericUserControl` page on a shown form
 * through `Page`, which initializes it with a `GenericUiHost` whose data folder holds the shipped
 * UI configuration and an optional INI file. Controls are then initialized against that page. The
 * test drives them by setting SDK attributes on the host by variable name, then reads back what
 * the controls show or, for the parameter row, the calls recorded by the host. The private
 * subclasses below exist only to reach protected members or supply an abstract part.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using SDKTYPELIBLib;
using VALVABEX;
using Xunit;
using ZenbeFen.GenericUI;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.MenuElementParameter;
using ZenbeFen.GenericUI.MenuElementParameter.Editors;
using ZenbeFen.WinForms.Controls;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Interface;
using ZenbeFen.GenericUI.Framework.SdkLayer;

namespace Tests
{
    /// <summary>
    /// Runs in the "WinForms" collection with the other UI tests, which share process-wide state
    /// such as the UI configuration read once per process.
    /// </summary>
    [Collection("WinForms")]
    public class GenericUiTests
    {
        /// <summary>The editable grid base takes its columns and rows from a subclass.</summary>
        private class Grid : CGridCustomControl
        {
            /// <summary>
            /// Supplies one UInt32 column, so the grid base can be built in
            /// `EveryControlConstructs` in place of `CGridCustomControl` itself.
            /// </summary>
            protected override void AddColumns(CCustomGrid customGrid)
            {
                customGrid.Columns.Add(new CCustomGrid.CColumn("Address", CCustomGrid.ColumnType.UInt32));
            }

            protected override void AddRows(CCustomGrid customGrid)
            {
                // One row is enough for the base to lay out a non-empty grid.
                customGrid.Rows.Add("first");
            }
        }

        /// <summary>
        /// Exposes the protected editor choice and button handler of a parameter row, so tests can
        /// call them without the UI.
        /// </summary>
        private class Parameter : CMenuElementParameter
        {
            public IDeviceParameterValueEditor EditorFor(enumSDKVariableType type) { return GetEditorByValueSdkType(type); }
            /// <summary>
            /// Passes the row itself as sender, as a click on one of its buttons would.
            /// </summary>
            public void Click(enumDeviceParameterButtonType button) { OnButtonClick(this, button); }
        }

        /// <summary>
        /// Exposes the protected `_dataTable`, so the test can assert on the cells the control
        /// filled.
        /// </summary>
        private class PowerSupplyTable : CCustomPowerSupplyTableControl
        {
            public DataTable Data { get { return _dataTable; } }
        }

        /// <summary>
        /// Same access as `PowerSupplyTable`, for the field-device table.
        /// </summary>
        private class FieldDeviceTable : CCustomFieldDeviceTableControl
        {
            public DataTable Data { get { return _dataTable; } }
        }

        [Fact]
        public void EveryControlConstructs()
        {
            // Called before any control is built; the controls read the framework configuration
            // while constructing.
            FrameworkConfigurationTests.Navigator();
            List<string> failed = new List<string>();
            // Collects every concrete `Control` in the UI assembly that has a parameterless
            // constructor. `CGridCustomControl` is excluded by name and is replaced by the `Grid`
            // subclass, which fills its columns and rows.
            IEnumerable<Type> types = typeof(CGenericUserControl).Assembly.GetTypes()
                .Where(t => typeof(Control).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(CGridCustomControl) && t.GetConstructor(Type.EmptyTypes) != null);
            // Failures are collected rather than thrown, so one run reports every type that cannot
            // be constructed.
            foreach (Type type in types.Concat(new[] { typeof(Grid) }))
            {
                // `Activator` wraps constructor exceptions in a `TargetInvocationException`, so
                // the inner exception is reported when present. Only its first eight lines are
                // kept, split on newline and concatenated, to keep the message short.
                try { using ((Control)Activator.CreateInstance(type)) { } }
                catch (Exception ex) { failed.Add(type.Name + ": " + (ex.InnerException ?? ex).ToString().Split((char)10).Take(8).Aggregate((a, b) => a + b)); }
            }
            // The assertion message lists one failing type per line.
            Assert.True(failed.Count == 0, string.Join("\n", failed));
        }

        // The host's data folder: the shipped UI configuration and images (the configuration is read once per process,
        // so one folder serves every test) and the INI file a test writes.
        private static readonly Lazy<string> DataFolder = new Lazy<string>(() =>
        {
            // The copy lives below the shipped folder and is reused by every test in the process,
            // since the `Lazy` runs the factory once.
            string shipped = FrameworkConfigurationTests.ShippedFolder();
            string folder = Path.Combine(shipped, "GenericUiData");
            Directory.CreateDirectory(folder);
            // `GetFiles` yields full paths while the two configuration names are bare.
            // `Path.Combine` returns a rooted second argument unchanged, so both kinds of entry
            // resolve to the right source file.
            foreach (string file in Directory.GetFiles(shipped, "*.png").Concat(new[] { "UIConfiguration.xml", "UIConfiguration.xsd" }))
            {
                // Overwrites, so a folder left by an earlier run is refreshed.
                File.Copy(Path.Combine(shipped, file), Path.Combine(folder, Path.GetFileName(file)), true);
            }
            return folder;
        });

        /// <summary>
        /// The generic device page on a form, initialized by the host as the frame does, with the shipped UI
        /// configuration and the given INI file in the host's data folder.
        /// </summary>
        private static CGenericUserControl Page(Form form, string ini, out GenericUiHost host)
        {
            // The page reads its configuration and INI file from this shared folder.
            string folder = DataFolder.Value;
            string iniFile = Path.Combine(folder, "LBFBIOModuleconfig.ini");
            // Deleted first so a file written by another test never leaks in. A null `ini`
            // therefore means the page starts with no INI file at all.
            File.Delete(iniFile);
            if (ini != null)
            {
                // Written as ASCII bytes, the same encoding `Ini` uses to compute the checksum, so
                // the stored text hashes to the value it carries.
                File.WriteAllBytes(iniFile, Encoding.ASCII.GetBytes(ini));
            }
            host = new GenericUiHost(folder);
            CGenericUserControl page = new CGenericUserControl();
            form.Controls.Add(page);
            // The form is shown before `Initialize`, matching the frame's order, so the page
            // already sits in a visible form when it builds its areas.
            form.Show();
            ((ISDKModule)page).Initialize("page", 0, "RootMenu=root", host);
            return page;
        }

        /// <summary>A menu element on a page of its own form, initialized as the display does (with an init string).</summary>
        private static GenericUiHost Show(Form form, Control element, string initString)
        {
            GenericUiHost host;
            // The page gets no INI file, so it does not parse an INI file for element tests.
            CGenericUserControl page = Page(form, null, out host);
            form.Controls.Add(element);
            ((IMenuElement)element).Initialize(page, "element", "menu", initString);
            return host;
        }

        /// <summary>An INI file of the field-device database: one manufacturer, one device type, MD5 checksum.</summary>
        private static string Ini()
        {
            // Device line values use decimal commas ("12,5", "3,6").
            // `PowerSupplyAndFieldDeviceTablesFillFromTheIniFile` expects "12,5" to appear as
            // "12.5 V".
            string body = "[File Version]\r\nVersion=1.0\r\n[Manufacturers]\r\n0x26=Acme\r\n[0x00000026 Devices]\r\n" +
                "0x2601=Positioner;12,5;3;3,6;11;2\r\n[Checksum]\r\n";
            // The MD5 covers everything up to and including the "[Checksum]" header line. The
            // digest is appended as 32 lowercase hex digits ("x2" per byte) followed by CRLF.
            byte[] md5 = MD5.Create().ComputeHash(Encoding.ASCII.GetBytes(body));
            return body + string.Concat(md5.Select(b => b.ToString("x2"))) + "\r\n";
        }

        /// <summary>
        /// Sets the four variables of device slot `index` (1-based, appended to each name). Every
        /// device gets the same identification number 0x123456, which the tables show as
        /// "0x123456".
        /// </summary>
        private static void Device(GenericUiHost host, int index, uint manufacturer, uint type, string tag)
        {
            host.Set("var_manufacturer_identification_" + index, enumSDKStdAttributeObserver.eSDK_VALUE, manufacturer);
            host.Set("var_device_type_code_" + index, enumSDKStdAttributeObserver.eSDK_VALUE, type);
            host.Set("var_device_identification_number_" + index, enumSDKStdAttributeObserver.eSDK_VALUE, (uint)0x123456);
            host.Set("var_tag_" + index, enumSDKStdAttributeObserver.eSDK_VALUE, tag);
        }

        [Fact]
        public void PowerSupplyAndFieldDeviceTablesFillFromTheIniFile()
        {
            using (Form form = new Form())
            {
                GenericUiHost host;
                CGenericUserControl page = Page(form, Ini(), out host);
                PowerSupplyTable power = new PowerSupplyTable();
                FieldDeviceTable field = new FieldDeviceTable();
                ((IMenuElement)power).Initialize(page, "power", "menu");
                ((IMenuElement)field).Initialize(page, "field", "menu");
                // The unit text, including its leading space, is appended to supply values: "12,5"
                // from the INI file becomes "12.5 V".
                host.Set("en_unit_code_V", enumSDKStdAttributeObserver.eSDK_TEXT, " V");
                // Two devices detected, so slot 3 is set below but must stay empty in the tables.
                host.Set("var_number_of_devices_detected", enumSDKStdAttributeObserver.eSDK_VALUE, (byte)2);
                Device(host, 1, 0x26, 0x2601, "TAG1");
                // Manufacturer 0x27 is not in the INI file. The expected raw output is "39" (0x27
                // in decimal) for the manufacturer and "0x2701" for the type, with no supply
                // values.
                Device(host, 2, 0x27, 0x2701, "TAG2");
                Device(host, 3, 0x26, 0x2601, "TAG3");

                // Known device: names and supply values from the INI file; unknown manufacturer: raw ids.
                Assert.Equal(new object[] { "Acme", "Positioner", "0x123456" }, power.Data.Rows[0].ItemArray.Take(3).ToArray());
                // Column 5 holds the first supply value of the device line. Column 8 is expected
                // to hold "11 V", the fourth number of that line.
                Assert.Equal("12.5 V", power.Data.Rows[0][5]);
                Assert.Equal("11 V", power.Data.Rows[0][8]);
                Assert.Equal(new object[] { "39", "0x2701" }, power.Data.Rows[1].ItemArray.Take(2).ToArray());
                Assert.Equal(string.Empty, power.Data.Rows[1][5]);
                Assert.Equal(new object[] { "Acme", "Positioner", "0x123456" }, field.Data.Rows[0].ItemArray.Take(3).ToArray());
                Assert.Equal("TAG1", field.Data.Rows[0][4]);
                // Beyond the detected device count the row stays empty.
                Assert.Equal(string.Empty, field.Data.Rows[2][0]);
            }
        }
    
        [Fact]
        public void ParameterRowPicksTheEditorBySdkVariableType()
        {
            FrameworkConfigurationTests.Navigator();
            using (Parameter row = new Parameter())
            {
                // Both numeric and date/time types get the text box. An 8-bit enumeration gets a
                // combo box. A bit enumeration gets the checked combo box that edits single bits.
                Assert.IsType<CParamTextBox>(row.EditorFor(enumSDKVariableType.enumSDKVariableType_UNSIGNED16));
                Assert.IsType<CParamTextBox>(row.EditorFor(enumSDKVariableType.enumSDKVariableType_DATE_AND_TIME));
                Assert.IsType<CParamComboBox>(row.EditorFor(enumSDKVariableType.enumSDKVariableType_ENUMERATED8));
                Assert.IsType<CParamCheckedComboBox>(row.EditorFor(enumSDKVariableType.enumSDKVariableType_BIT_ENUMERATED16));
            }
        }

        /// <summary>The grid's device selector: a detected device's long tag replaces the text of its item.</summary>
        [Fact]
        public void KeyValueComboBoxReplacesTheTextOfTheItemAtAnIndex()
        {
            using (CKeyValueComboBox box = new CKeyValueComboBox())
            {
                // Keys 0 and 1 equal the item indexes here, so the replaced item is both index 1
                // and key 1.
                box.AddItem(0, string.Empty);
                box.AddItem(1, string.Empty);
                box.ReplaceItemValue(1, "PT-42");
                // The item keeps its key 1; only its value text changes to "PT-42".
                Assert.Equal(new object[] { 1, "PT-42" }, new[] { ((System.Collections.DictionaryEntry)box.Items[1]).Key, ((System.Collections.DictionaryEntry)box.Items[1]).Value });
                // The neighbouring item is left untouched.
                Assert.Equal(string.Empty, ((System.Collections.DictionaryEntry)box.Items[0]).Value);
            }
        }

        /// <summary>An editor of the parameter on the form, made editable after it was built (as a row does), showing
        /// the items and the value.</summary>
        private static T Editor<T>(Form form, GenericUiHost host, CGenericUserControl page, string name, object[,] items, object value)
            where T : Control, IDeviceParameterValueEditor, new()
        {
            // `Editable` is set before `Initialize` and `ReadOnly` cleared after it. This is the
            // order a row uses when it builds an editor read-only and then makes it editable.
            T editor = new T();
            editor.Editable = true;
            form.Controls.Add(editor);
            editor.Initialize(page, name);
            editor.ReadOnly = false;
            // The item list is set before the value, so the value is shown against known items.
            host.Set(name, enumSDKStdAttributeObserver.eSDK_ITEM_LIST, items);
            host.Set(name, enumSDKStdAttributeObserver.eSDK_VALUE, value);
            return editor;
        }

        [Fact]
        public void CheckedComboBoxEditorSetsAndClearsTheBitsOfTheValue()
        {
            using (Form form = new Form())
            {
                GenericUiHost host;
                CGenericUserControl page = Page(form, null, out host);
                CParamCheckedComboBox editor = new CParamCheckedComboBox();
                editor.Editable = true;
                editor.ReadOnly = false;
                form.Controls.Add(editor);
                editor.Initialize(page, "bits");
                // The item keys are single bits: A=1, B=2, C=4. The value 0x05 (A and C) ticks
                // items 0 and 2.
                host.Set("bits", enumSDKStdAttributeObserver.eSDK_ITEM_LIST, new object[,] { { (byte)1, "A" }, { (byte)2, "B" }, { (byte)4, "C" } });
                host.Set("bits", enumSDKStdAttributeObserver.eSDK_VALUE, (byte)0x05);
                CheckedComboBox box = (CheckedComboBox)editor.Controls[0];

                // Ticking B (item 1) ORs in 2: 0x05 | 0x02 = 0x07.
                box.SetItemChecked(1, true);
                Assert.Equal((byte)0x07, editor.Value);
                // Unticking A (item 0) clears bit 1: 0x07 & ~0x01 = 0x06.
                box.SetItemChecked(0, false);
                Assert.Equal((byte)0x06, editor.Value);
                // A user tick also puts the editor into edit mode.
                Assert.True(editor.EditModeEnabled);

                // built read-only and then made editable, as a row does: a tick runs once; a UInt16 value stays one
                CParamCheckedComboBox row = Editor<CParamCheckedComboBox>(form, host, page, "flags",
                    new object[,] { { (ushort)1, "A" }, { (ushort)2, "B" }, { (ushort)4, "C" } }, (ushort)0x05);
                CheckedComboBox rowBox = (CheckedComboBox)row.Controls[0];
                // 0x05 with A cleared gives 0x04.
                rowBox.SetItemChecked(0, false);
                Assert.Equal((ushort)0x04, row.Value);
                // 0x04 with B set gives 0x06.
                rowBox.SetItemChecked(1, true);
                Assert.Equal((ushort)0x06, row.Value);
            }
        }

        /// <summary>The flat bit editor keeps the value's type, and the editors take a tick or a key without a value
        /// observer (no parameter name).</summary>
        [Fact]
        public void CheckListBoxKeepsTheValuesTypeAndEditorsWithoutAnObserverTakeInput()
        {
            using (Form form = new Form())
            {
                GenericUiHost host;
                CGenericUserControl page = Page(form, null, out host);
                // The check boxes appear as chkBox0, chkBox1, … in item order. The value 0x01
                // ticks chkBox0.
                CParamCheckListBox list = Editor<CParamCheckListBox>(form, host, page, "bits", new object[,] { { (byte)1, "A" }, { (byte)2, "B" } }, (byte)0x01);
                ((CheckBox)list.Controls["chkBox1"]).Checked = true;
                Assert.Equal((byte)0x03, list.Value);

                CParamCheckListBox unnamedList = new CParamCheckListBox();
                form.Controls.Add(unnamedList);
                // An empty name gives the editor no value observer on the host.
                unnamedList.Initialize(page, string.Empty);
                unnamedList.EditModeEnabled = true;
                CParamTextBox unnamedText = new CParamTextBox();
                unnamedText.Editable = true;
                form.Controls.Add(unnamedText);
                unnamedText.Initialize(page, string.Empty);
                unnamedText.ReadOnly = false;
                // Typing into the inner text box must still be accepted without an observer; the
                // assertion below checks the edit mode flag afterwards.
                unnamedText.Controls.OfType<TextBox>().Single().Text = "7";
                Assert.True(unnamedText.EditModeEnabled && unnamedList.EditModeEnabled);
            }
        }
    
        [Fact]
        public void ControlFactoryCreatesTheConfiguredClassesOfTheShippedConfiguration()
        {
            FrameworkConfigurationTests.Navigator();
            // `CreateFooter` and `CreateCustomControl` choose the classes named in the shipped
            // configuration; the test checks the configured types are returned.
            using (Control footer = CControlFactory.CreateFooter())
            using (Control status = CControlFactory.CreateCustomControl("MenuStyleCustomNAMURErrorStatusControl"))
            {
                Assert.IsType<ZenbeFen.GenericUI.Areas.CFooter>(footer);
                Assert.IsType<CCustomErrorStatusControl>(status);
            }
        }

        [Fact]
        public void DevicePageBuildsHeaderToolbarAndFooterFromTheConfiguration()
        {
            using (Form form = new Form())
            {
                GenericUiHost host;
                // Viewed through `IViewContainer`, the page exposes the header, menu and footer
                // areas it built during `Initialize`.
                IViewContainer page = Page(form, null, out host);
                Assert.IsType<ZenbeFen.GenericUI.Areas.CValvabexEhHeader>(page.Header);
                Assert.IsType<ZenbeFen.GenericUI.Areas.CMenu>(page.Menu);
                Assert.IsType<ZenbeFen.GenericUI.Areas.CFooter>(page.Footer);
                Assert.True(((CGenericUserControl)page).IsInitialized);

                // an OnlineDataSet that is neither true nor false leaves the online access
                CGenericUserControl other = new CGenericUserControl();
                form.Controls.Add(other);
                ((ISDKModule)other).Initialize("other", 0, "RootMenu=root|OnlineDataSet=yes", host);
                Assert.True(other.IsInitialized);
                Assert.Equal(enumSDKAccessType.enumSDKAccessRead, ((IViewContainer)other).SdkAccessType);
            }
        }
    
        [Fact]
        public void HeaderDiagnosticStatusShowsTheMostSevereBitOnceAvailable()
        {
            using (Form form = new Form())
            {
                GenericUiHost host;
                CGenericUserControl page = Page(form, null, out host);
                // The factory returns the header's diagnostic status element, cast to its concrete
                // type to read `EditorValue`.
                CMenuElementDiagnosticStatus status = (CMenuElementDiagnosticStatus)CControlFactory.CreateHeaderMenuElementDiagnosticStatus();
                form.Controls.Add(status);
                status.Initialize(page, "var_diagnostic_status", "menu");
                // Each state's display text is set to its own name, so the asserted strings show
                // which state was chosen.
                foreach (string state in new[] { "StartUp", "Good", "OutOfSpecification", "Maintenance", "Service", "Failure" })
                {
                    host.Set("var_diagnostic_status_" + state, enumSDKStdAttributeObserver.eSDK_TEXT, state);
                }

                // With the AVAILABLE attribute not yet set, the test expects "StartUp" whatever
                // the value.
                host.Set("var_diagnostic_status", enumSDKStdAttributeObserver.eSDK_VALUE, 0x0C);
                Assert.Equal("StartUp", status.EditorValue);
                // Once available, the test expects 0x0C to show "Maintenance".
                host.Set("var_diagnostic_status", enumSDKStdAttributeObserver.SDK_STDATTR_OBSERVER_AVAILABLE, true);
                Assert.Equal("Maintenance", status.EditorValue);
                // 0x03 is expected to show "Failure", and 0x10 below "Good".
                host.Set("var_diagnostic_status", enumSDKStdAttributeObserver.eSDK_VALUE, 0x03);
                Assert.Equal("Failure", status.EditorValue);
                host.Set("var_diagnostic_status", enumSDKStdAttributeObserver.eSDK_VALUE, 0x10);
                Assert.Equal("Good", status.EditorValue);
            }
        }
    
        [Fact]
        public void NamurErrorStatusListsTheActiveFaultsIndentedUnderFailure()
        {
            using (Form form = new Form())
            {
                FrameworkConfigurationTests.Navigator();
                const string style = "MenuStyleCustomNAMURErrorStatusControl";
                Control control = CControlFactory.CreateCustomControl(style);
                // The init string built by the factory for the same style is passed, as the
                // display does.
                GenericUiHost host = Show(form, control, CControlFactory.BuildInitStringForCustomControl(style));
                // With `var_extended_device_status` = 0x04, the test expects the list to show an
                // active fault indented one level under "Failure", with its detail text in the
                // second column, followed by the remaining categories.
                host.Set("var_extended_device_status", enumSDKStdAttributeObserver.eSDK_VALUE, (byte)0x04);

                ListView list = control.Controls.OfType<ListView>().Single();
                Assert.Equal(new[] { "Failure", "Battery end of life", "Maintenance", "Out Of Specification", "Function Check" },
                    list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                Assert.Equal(1, list.Items[1].IndentCount);
                Assert.Equal("Battery empty", list.Items[1].SubItems[1].Text);
            }
        }
    
        [Fact]
        public void DeviceStatusShowsTheTextOfTheLowestSetBit()
        {
            using (Form form = new Form())
            {
                CCustomDeviceStatusControl status = new CCustomDeviceStatusControl();
                GenericUiHost host = Show(form, status, string.Empty);
                // The item keys are status bits, with 0 as the "OK" text.
                host.Set("standard_150_device_status", enumSDKStdAttributeObserver.eSDK_ITEM_LIST,
                    new object[,] { { 0, "OK" }, { 1, "Malfunction" }, { 2, "Configuration changed" }, { 4, "Cold start" } });
                Func<string[]> texts = () => status.Controls.OfType<Label>().Select(l => l.Text).ToArray();

                // 0x06 has bits 2 and 4 set. The lowest set bit is 2, so "Configuration changed"
                // is expected, not "Cold start".
                host.Set("standard_150_device_status", enumSDKStdAttributeObserver.eSDK_VALUE, (byte)0x06);
                Assert.Contains("Configuration changed", texts());
                // With no bit set, the text of key 0 ("OK") is shown.
                host.Set("standard_150_device_status", enumSDKStdAttributeObserver.eSDK_VALUE, (byte)0x00);
                Assert.Contains("OK", texts());
            }
        }

        [Fact]
        public void HeadlineShowsTheLabelOfItsVariable()
        {
            using (Form form = new Form())
            {
                ctrlHeadLine headline = new ctrlHeadLine();
                // The init string names the variable whose `eSDK_TEXT` the headline shows.
                GenericUiHost host = Show(form, headline, "variable_id=label_inputs");
                host.Set("label_inputs", enumSDKStdAttributeObserver.eSDK_TEXT, "Inputs");
                Assert.Contains("Inputs", headline.Controls.OfType<Label>().Select(l => l.Text));
            }
        }
    
        [Fact]
        public void ParameterRowWritesAnEditedValueThroughTheMenuSequence()
        {
            using (Form form = new Form())
            {
                FrameworkConfigurationTests.Navigator();
                Parameter row = new Parameter();
                GenericUiHost host = Show(form, row, string.Empty);
                // Attribute setup for an editable `UNSIGNED16` row. The data set lock state is 0,
                // the handling is 3, the value is valid, and the current value is 5. The mode
                // assertion below checks that this combination yields `Editable`.
                host.Set("__DDC__DATASETLOCKSTATE", enumSDKStdAttributeObserver.eSDK_VALUE, 0);
                host.Set("element", enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_TYPE, enumSDKVariableType.enumSDKVariableType_UNSIGNED16);
                host.Set("element", enumSDKStdAttributeObserver.eSDK_HANDLING, 3);
                host.Set("element", enumSDKStdAttributeObserver.enumSDKStdAttributeObserver_VALIDITY, true);
                host.Set("element", enumSDKStdAttributeObserver.eSDK_VALUE, (ushort)5);
                Assert.Equal(EnumDeviceParameterMode.Editable, row.Mode);

                // Editing lasts while the row has the focus, as when the user clicks its edit button.
                form.Activate();
                row.Focus();
                row.Click(enumDeviceParameterButtonType.Edit);
                Assert.Equal(EnumDeviceParameterMode.Edit, row.Mode);
                // The new value is set directly on the row's editor value instead of typing it.
                row.EditorValue = (ushort)7;
                row.Click(enumDeviceParameterButtonType.Confirm);
                // `DoEvents` lets queued window messages run before the recorded calls are
                // checked.
                Application.DoEvents();

                // Confirming writes through a full menu sequence on the host, in order: start the
                // menu, enter the object, execute it with the new value 7, exit. Only the first
                // four calls are compared. Afterwards the row returns to `Editable` mode.
                Assert.Equal(new[] { "StartMenu menu", "EnterMenuObject menu.element", "ExecuteMenuObject menu.element=7", "ExitMenuObject menu.element" }, host.Calls.Take(4).ToArray());
                Assert.Equal(EnumDeviceParameterMode.Editable, row.Mode);
            }
        }
    }
}
