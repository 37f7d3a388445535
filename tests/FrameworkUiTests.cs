/*
 * Puts the framework's controls on real forms. WinFormsCollection turns off parallel runs for
 * every class in the "WinForms" collection, which holds this class and the DTM screen tests. Row
 * subclasses CDeviceParameter to expose its protected buttons and dialog-key handling and to count
 * saves and cancels. Module is an empty CSdkModuleBaseControl subclass used to test disposal and
 * interface handout.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.GenericUI.Framework.Configuration;
using ZenbeFen.GenericUI.Framework.Controls;
using ZenbeFen.GenericUI.Framework.SdkLayer;

namespace Tests
{
    /// <summary>WinForms tests run one after another (Mono's WinForms runs on one UI thread).</summary>
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection
    {
    }

    [Collection("WinForms")]
    public class FrameworkUiTests
    {
        /// <summary>A parameter row that counts the saves and cancels its keys start.</summary>
        private class Row : CDeviceParameter
        {
            /// <summary>
            /// Incremented by the overridden doSave and doCancel, so the test can count what Enter
            /// and Escape started.
            /// </summary>
            public int Saves;
            public int Cancels;
            public Button Edit { get { return EditButton; } }
            public Button Cancel { get { return CancelButton; } }
            public Button Help { get { return HelpButton; } }
            /// <summary>
            /// Exposes the protected ProcessDialogKey so keys can be fed in without real keyboard
            /// input.
            /// </summary>
            public bool Key(Keys key) { return ProcessDialogKey(key); }
            protected override void doSave() { Saves++; }
            protected override void doCancel() { Cancels++; }
        }

        private class Module : CSdkModuleBaseControl
        {
        }

        [Fact]
        public void DeviceParameterOnAFormSwitchesModesAndRaisesButtonEvents()
        {
            FrameworkConfigurationTests.Navigator();
            using (Form form = new Form())
            {
                Row row = new Row();
                row.ApplyConfiguration(CDeviceParameterConfiguration.GetMenuElementParameterConfiguration());
                form.Controls.Add(row);
                // The form is shown because in WinForms a child's Visible reads false while its
                // parent is hidden.
                form.Show();
                List<enumDeviceParameterButtonType> clicks = new List<enumDeviceParameterButtonType>();
                row.ButtonClick += (sender, e) => clicks.Add(e.ButtonType);

                // In Edit mode all three buttons show, and the Edit button is tagged Confirm, so
                // clicking it raises Confirm; Enter saves once and Escape cancels once.
                row.Mode = EnumDeviceParameterMode.Edit;
                Assert.True(row.Edit.Visible && row.Cancel.Visible && row.Help.Visible);
                Assert.Equal(enumDeviceParameterButtonType.Confirm, row.Edit.Tag);
                row.Edit.PerformClick();
                row.Cancel.PerformClick();
                row.Help.PerformClick();
                Assert.Equal(new[] { enumDeviceParameterButtonType.Confirm, enumDeviceParameterButtonType.Cancel, enumDeviceParameterButtonType.Help }, clicks.ToArray());
                Assert.True(row.Key(Keys.Enter));
                Assert.True(row.Key(Keys.Escape));
                Assert.Equal(1, row.Saves);
                Assert.Equal(1, row.Cancels);

                // In Editable mode Edit and Cancel are hidden, the button's tag returns to Edit,
                // and Enter no longer saves, so Saves stays at 1.
                row.Mode = EnumDeviceParameterMode.Editable;
                Assert.False(row.Edit.Visible || row.Cancel.Visible);
                Assert.Equal(enumDeviceParameterButtonType.Edit, row.Edit.Tag);
                row.Key(Keys.Enter);
                Assert.Equal(1, row.Saves);

                // ReadOnly keeps the row selectable with Help shown; BrowseOnly hides Help and
                // makes the row unselectable.
                row.Mode = EnumDeviceParameterMode.ReadOnly;
                Assert.True(row.CanSelect);
                Assert.True(row.Help.Visible);

                row.Mode = EnumDeviceParameterMode.BrowseOnly;
                Assert.False(row.Help.Visible);
                Assert.False(row.CanSelect);
            }
        }

        [Fact]
        public void ModuleOnAFormIsDisposedOnceWhenTheFormCloses()
        {
            Form form = new Form();
            Module module = new Module();
            form.Controls.Add(module);
            form.Show();

            // Closing and then disposing the form must dispose the module it contains.
            form.Close();
            form.Dispose();

            Assert.True(module.IsDisposed);
        }

        [Fact]
        public void ModuleHandsOutItsInterfaceAgainAfterTheHostDisconnects()
        {
            using (Module module = new Module())
            {
                Assert.NotNull(module.GetSDKModuleInterface());
                // After QueryDisconnect the module still returns an interface.
                module.QueryDisconnect();
                Assert.NotNull(module.GetSDKModuleInterface());
            }
        }
    }
}
