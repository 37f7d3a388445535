/*
 * Drives ToolTipManager and CheckedComboBox on real forms, recording the events they raise into
 * lists and comparing them with the expected sequence.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;
using ZenbeFen.WinForms.Controls;

// Mono's System.Drawing (libgdiplus with pango) crashes the test host when two threads measure or
// draw text at once, so the WinForms tests of all classes must not run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class WinFormsControlsTests
    {
        /// <summary>
        /// Row type for the combo box data source; DisplayMember and ValueMember below name its
        /// Value and ID properties.
        /// </summary>
        public class Item
        {
            public object ID { get; set; }
            public string Value { get; set; }
        }

        [Fact]
        public void ToolTipManagerShowsAStaticTipBesideTheControlAndHidesIt()
        {
            using (var form = new Form())
            using (var manager = new ToolTipManager())
            {
                var editor = new TextBox();
                form.Controls.Add(editor);
                form.Show();
                var shown = new List<Control>();
                // Records the control each Popup is raised for, so the test can check exactly one
                // tip was shown for the editor.
                manager.Popup += (s, e) => shown.Add(e.AssociatedControl);
                var info = new ToolTipInfo("Press [Enter] to accept the new value.");

                manager.SetStaticToolTip(editor, info, ToolTipStaticPosition.BottomLeft);
                // Lets queued window messages run before the recorded popups are checked.
                Application.DoEvents();
                Assert.Equal(new Control[] { editor }, shown);
                Assert.Same(info, manager.GetStaticToolTip(editor));

                // Passing ToolTipInfo.Empty replaces the static tip, and GetStaticToolTip returns
                // that same Empty instance.
                manager.SetStaticToolTip(editor, ToolTipInfo.Empty, ToolTipStaticPosition.BottomLeft);
                Assert.Same(ToolTipInfo.Empty, manager.GetStaticToolTip(editor));

                // With a 60-pixel limit the sentence cannot fit on one line, so the stored tip
                // text is expected to contain a line break.
                manager.MaxWidth = 60;
                manager.SetToolTip(editor, info);
                Assert.Contains("\n", manager.GetToolTip(editor));
            }
        }

        [Fact]
        public void CheckedComboBoxSetsAndClearsCheckedItemsAndReportsEachChange()
        {
            using (var form = new Form())
            {
                var box = new CheckedComboBox();
                box.DropDownStyle = CheckedComboBoxStyle.DropDownList;
                form.Controls.Add(box);
                var changes = new List<string>();
                // e.Index maps back to the bound Item, so each record reads like "1=Checked".
                box.ItemCheck += (s, e) => changes.Add(((Item)box.Items[e.Index]).ID + "=" + e.NewValue);
                box.DataSource = new ArrayList { new Item { ID = 1, Value = "A" }, new Item { ID = 2, Value = "B" }, new Item { ID = 4, Value = "C" } };
                box.DisplayMember = "Value";
                box.ValueMember = "ID";

                box.SetItemChecked(0, true);
                box.SetItemChecked(2, true);
                // Text joins the display values of the checked items in list order with a comma
                // and space: items 0 and 2 give "A, C".
                Assert.Equal("A, C", box.Text);
                box.SetItemChecked(0, false);
                Assert.Equal("C", box.Text);
                // One event per SetItemChecked call, in call order, keyed by the item ID rather
                // than its position.
                Assert.Equal(new[] { "1=Checked", "4=Checked", "1=Unchecked" }, changes);
            }
        }
    }
}
