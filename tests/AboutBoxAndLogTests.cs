/*
 * Tests two about boxes and the log control hosted by the HART-IP communication DTM. The about-box
 * tests initialise each box with a fake SDK manager and compare the texts of its lines. The log
 * tests create the DTM, dock the log control in a shown form and initialise it with the DTM's own
 * SDK manager. Lines then reach the control through the communication module's AddLog or by
 * setting the DTM's log variable directly. The log thread draws them through the UI thread's
 * messages, so each check first pumps messages until the expected text appears.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using CWBaseDefinitions;
using CWGenericBase;
using CWStdComDTM;
using Jigfdt.Fdt100;
using SDKLogCtrl;
using SDKTYPELIBLib;
using Xunit;
using ZenbeFen.AboutBox;
using ZenbeFen.HARTIPCommDTM.Dtm;

namespace Tests
{
    /// <summary>
    /// Tests in this collection do not run in parallel with each other, which matters because each
    /// one creates forms and pumps the message loop.
    /// </summary>
    [Collection("WinForms")]
    public class AboutBoxAndLogTests
    {
        /// <summary>The DTM side of an about box: its SDK manager and DD information.</summary>
        private class AboutHost : ISDKManager, ISDKDDInformation3
        {
            /// <summary>
            /// The two values the tests vary; every other member returns a fixed value, null or the
            /// host itself.
            /// </summary>
            public string CompilationTime { get; set; }
            public string DtmVersion { get; set; }
            public ISDKDDInformation DDInformation { get { return this; } }
            public ISDKDDProcessing DDProcessing { get { return null; } }
            public ISDKDDObjectID GetObjectID(enumSDKAccessType enAccess, string strDDIdentifier) { return null; }
            public ISDKObjectObserver GetObjectObserver(ISDKDDObjectID pObjectID) { return null; }
            public enumSDKQueryDisconnectResult DestroyModule(string moduleID) { return enumSDKQueryDisconnectResult.SDK_QUERYCANCDISCONNECT; }
            public string DataPath { get { return "."; } }
            public string LanguageIdentifier { get { return "en"; } }
        }

        private static List<string> Lines(Control box)
        {
            // Returns the texts of the controls inside the box's first child, in control order, so
            // a dropped line is absent from the list rather than empty.
            return box.Controls[0].Controls.Cast<Control>().Select(c => c.Text).ToList();
        }

        [Fact]
        public void HartIpAboutBoxShowsItsTextsAndTheDtmVersionOnly()
        {
            using (HARTIPCommAboutBox box = new HARTIPCommAboutBox())
            {
                // The expected texts include the DTM version but not the compilation time, which
                // this box does not show.
                box.Initialize("About", 3, "", new AboutHost { CompilationTime = "2021-03-04", DtmVersion = "2.1.0" });
                Assert.Equal(new[] { "HART IP Communication DTM", "was developed by ZenbeFen GmbH",
                    "Copyright (c) 2021 ZenbeFen GmbH", "Manufacturer: ZenbeFen GmbH", "DTM version: 2.1.0" }, Lines(box));
            }
        }

        [Fact]
        public void LbfbAboutBoxTakesTheRestFromTheDtmAndLeavesOutWhatItLacks()
        {
            using (LBFBModuleAboutBox box = new LBFBModuleAboutBox())
            {
                // With an empty DtmVersion the version line is left out, and the year in the first
                // line follows the compilation time.
                box.Initialize("About", 3, "", new AboutHost { CompilationTime = "2022-06-07", DtmVersion = "" });
                Assert.Equal(new[] { "This DTM was developed by ZenbeFen GmbH 2022", "Compilation time: 2022-06-07" }, Lines(box));

                // A compilation time with no readable date still appears verbatim, but the first
                // line falls back to a fixed year; a non-empty version adds the version line.
                box.Initialize("About", 3, "", new AboutHost { CompilationTime = "unknown", DtmVersion = "1.0" });
                Assert.Equal(new[] { "This DTM was developed by ZenbeFen GmbH 2019", "Compilation time: unknown", "DTM version: 1.0" }, Lines(box));
            }
        }

        private static T Find<T>(Control control, string name) where T : Control
        {
            // Single throws unless exactly one control with that name exists anywhere below, so a
            // renamed or duplicated control fails the test here.
            return (T)control.Controls.Find(name, true).Single();
        }

        /// <summary>Pumps the UI thread's messages (the log thread draws through it) until the condition holds.</summary>
        private static void Until(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The wait gives up after five seconds and leaves the failure to the final assert
            // instead of hanging.
            while (!condition() && watch.ElapsedMilliseconds < 5000)
            {
                // DoEvents is needed because the log is drawn through messages on this thread;
                // sleeping alone would never let the text appear.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        /// <summary>The HART-IP DTM (010) hosting the log module with its SDK manager, the way its log function opens it.</summary>
        private sealed class LogOnDtm : IDisposable
        {
            public readonly CEMuxCommMain Dtm = new CEMuxCommMain();
            public readonly Form Form = new Form();
            public readonly CSDKLogCtrl Log = new CSDKLogCtrl();
            public readonly RichTextBox Text;

            public LogOnDtm()
            {
                // The DTM must return true here even though it gets a null container.
                Assert.True(Dtm.Environment2("HARTIP1", null, "HART-IP"));
                Log.Dock = DockStyle.Fill;
                Form.Controls.Add(Log);
                Form.Show();
                Log.Initialize("Log", 2, "", (ISDKManager)Dtm.Components.GetComponent("SDKManager"));
                Text = Find<RichTextBox>(Log, "rtfLog");
                // Waits for the start banner so that the lines written later do not race with the
                // log's startup.
                Until(() => Text.Text.Contains("Communication log started"));
            }

            /// <summary>A line written straight into the DTM's log variable (its first character gives its kind).</summary>
            public void Write(string line)
            {
                // Setting this variable passes a line the way the DTM does; the tests below show
                // that the marker character is stripped and picks the colour: ? dark blue, # gray.
                Dtm.BOModule.GetObject(DATASET.CWT_STANDARD, (int)CWBaseDTM.eConfigData.COMM_LOG).Value = line;
            }

            public Color ColourOf(string text)
            {
                Text.Select(Text.Text.IndexOf(text), text.Length);
                return Text.SelectionColor;
            }

            public void Dispose()
            {
                // The form is disposed first, so the log control is gone before the DTM it reads
                // from is released.
                Form.Dispose();
                ((IDtm)Dtm).ReleaseDtm();
            }
        }

        [Fact]
        public void LogShowsTheDtmsLinesInTheColourOfTheirKindAndFiltersThem()
        {
            using (LogOnDtm log = new LogOnDtm())
            {
                CStdDriverComm comm = (CStdDriverComm)log.Dtm.CommModule;
                // By default errors and marked lines show, while informational AddLog lines are
                // filtered out.
                comm.AddLog("socket failed", CStdDriverComm.enumLogMessageType.CE_LOG_ERROR);
                comm.AddLog("sent 01 02", CStdDriverComm.enumLogMessageType.CE_LOG_INFORMATIONAL);
                log.Write("?slow answer");
                log.Write("#a comment");
                log.Write("plain line");
                // Waiting only for the last line written relies on the lines being drawn in the
                // order they were written.
                Until(() => log.Text.Text.Contains("plain line"));
                Assert.Equal(Color.DarkGreen.ToArgb(), log.ColourOf("Communication log started").ToArgb());
                Assert.Equal(Color.Red.ToArgb(), log.ColourOf("socket failed").ToArgb());
                Assert.Equal(Color.DarkBlue.ToArgb(), log.ColourOf("slow answer").ToArgb());
                Assert.Equal(Color.Gray.ToArgb(), log.ColourOf("a comment").ToArgb());
                Assert.DoesNotContain("sent 01 02", log.Text.Text);
                Assert.DoesNotContain("?", log.Text.Text);

                // The filter applies to lines arriving after the change: informational lines then
                // show in black and errors are dropped.
                Find<CheckBox>(log.Log, "Information").Checked = true;
                Find<CheckBox>(log.Log, "Error").Checked = false;
                comm.AddLog("received 03", CStdDriverComm.enumLogMessageType.CE_LOG_INFORMATIONAL);
                comm.AddLog("timeout", CStdDriverComm.enumLogMessageType.CE_LOG_ERROR);
                log.Write("*connected");
                Until(() => log.Text.Text.Contains("connected"));
                Assert.Equal(Color.Black.ToArgb(), log.ColourOf("received 03").ToArgb());
                Assert.DoesNotContain("timeout", log.Text.Text);
            }
        }

        [Fact]
        public void LogStopsAndStartsAgainSavesAndClears()
        {
            using (LogOnDtm log = new LogOnDtm())
            {
                Button stop = Find<Button>(log.Log, "btnStop");
                // Each click toggles the caption, and a line written while the log is stopped is
                // lost, not shown after the restart.
                stop.PerformClick();
                Assert.Equal("Start", stop.Text);
                log.Write("!while stopped");
                stop.PerformClick();
                Assert.Equal("Stop", stop.Text);
                log.Write("!after restart");
                Until(() => log.Text.Text.Contains("after restart"));
                Assert.DoesNotContain("while stopped", log.Text.Text);

                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".rtf");
                // The save dialog is modal, so clicking btnSave blocks until the dialog closes;
                // this timer ticks inside the dialog's message loop, skips ticks while the test
                // form is still the last open form, then fills in the file name and presses Save.
                System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
                answer.Tick += (sender, e) =>
                {
                    // The user names the file in the save dialog and presses Save.
                    Form dialog = Application.OpenForms.Cast<Form>().Last();
                    if (dialog == log.Form) return;
                    answer.Stop();
                    // Picks the editable combo box whose exact type is ComboBox as the file-name
                    // field.
                    dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    dialog.Controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
                };
                answer.Start();
                Find<Button>(log.Log, "btnSave").PerformClick();
                answer.Dispose();
                Assert.Contains("after restart", File.ReadAllText(file));
                // The saved file is RTF, not plain text.
                Assert.StartsWith("{\\rtf", File.ReadAllText(file));
                File.Delete(file);

                Find<Button>(log.Log, "btnClear").PerformClick();
                // Clear empties the text entirely; no new start banner is written.
                Assert.Equal("", log.Text.Text);
            }
        }
    }
}
