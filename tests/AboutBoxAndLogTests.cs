using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SDKTYPELIBLib;
using Xunit;
using ZenbeFen.AboutBox;

namespace Tests
{
    [Collection("WinForms")]
    public class AboutBoxAndLogTests
    {
        /// <summary>The DTM side of an about box: its SDK manager and DD information.</summary>
        private class AboutHost : ISDKManager, ISDKDDInformation3
        {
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
            return box.Controls[0].Controls.Cast<Control>().Select(c => c.Text).ToList();
        }

        [Fact]
        public void HartIpAboutBoxShowsItsTextsAndTheDtmVersionOnly()
        {
            using (HARTIPCommAboutBox box = new HARTIPCommAboutBox())
            {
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
                box.Initialize("About", 3, "", new AboutHost { CompilationTime = "2022-06-07", DtmVersion = "" });
                Assert.Equal(new[] { "This DTM was developed by ZenbeFen GmbH 2022", "Compilation time: 2022-06-07" }, Lines(box));

                box.Initialize("About", 3, "", new AboutHost { CompilationTime = "unknown", DtmVersion = "1.0" });
                Assert.Equal(new[] { "This DTM was developed by ZenbeFen GmbH 2019", "Compilation time: unknown", "DTM version: 1.0" }, Lines(box));
            }
        }
    }
}
