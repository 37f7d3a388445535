using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CWGuiControls;
using FdtFrame;
using Jigfdt.Fdt100;
using SDKLogCtrl;
using Xunit;

namespace Tests
{
    /// <summary>The DTM screens the frame stand-in opens while the DTMs run: the screen open on a UI thread of its
    /// own while the frame's steps go on, against HART-IP device stand-ins on 127.0.0.80-89.</summary>
    [Collection("WinForms")]
    public class DtmScreenRunTests
    {
        private readonly List<string> log = new List<string>();

        private static string Output(string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file);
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
            Process device = HartIpRunTests.Start("HartIpDevice.exe", "--ip 127.0.0.80 --manufacturer 93 --device-type 0xE0D4 --device-id 0x123456 --tag PT-80");
            try
            {
                List<string> texts = null;
                Thread screen = frame.ShowScreen(dtm, 41, 4000, shown => texts = shown);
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
                HartIpRunTests.Stop(device);
                frame.Release(dtm);
            }
        }
    }
}
