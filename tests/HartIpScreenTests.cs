/*
 * Checks the configuration screen for function 31 on a DTM started without a frame. The screen
 * shows the default project tag and a socket timeout of 1000, and writes a new tag into
 * dtm.Parameter.Tag. It refuses a timeout of 5, so the stored value, entry 13 of the GUI dataset,
 * stays at 1000.
 */
using System.Linq;
using System.Windows.Forms;
using CWBaseDefinitions;
using CWGuiControls.GenericControl;
using Jigfdt.Fdt100;
using Xunit;
using ZenbeFen.HARTIPCommDTM.Dtm;
using ZenbeFen.HARTIPCommDTM.GUI.Container;

namespace Tests
{
    public class HartIpScreenTests
    {
        /// <summary>
        /// Finds the one control with that name at any depth; Single throws if there is none or
        /// more than one.
        /// </summary>
        private static T Find<T>(Control control, string name) where T : Control
        {
            return (T)control.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ConfigurationScreenShowsAndWritesTheProjectTag()
        {
            CEMuxCommMain dtm = new CEMuxCommMain();
            Assert.True(dtm.Environment2("HARTIP1", null, "HART-IP"));
            using (ctrlConfiguration screen = new ctrlConfiguration())
            {
                Assert.True(((IFdtActiveX)screen).Init(dtm, "<FDT><FunctionCall functionId=\"31\"/></FDT>"));
                BaseTextBox tag = Find<BaseTextBox>(screen, "txtProjectTag");
                BaseTextBox timeout = Find<BaseTextBox>(screen, "txtSocketTimeout");
                Assert.Equal("HART IP Communication V2", tag.Text);
                Assert.Equal("1000", timeout.Text);

                tag.Text = "TT-101";
                Assert.True(tag.WriteValue());
                Assert.Equal("TT-101", dtm.Parameter.Tag);
                timeout.Text = "5";
                Assert.False(timeout.WriteValue());
                Assert.Equal(1000, dtm.BOModule.GetObject(DATASET.GUI, 13).Int);
                Assert.True(((IFdtActiveX)screen).Release());
            }
            ((IDtm)dtm).ReleaseDtm();
        }
    }
}
