extern alias module;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading;
using CWBaseDefinitions;
using Jigfdt.Fdt100;
using Xunit;
using ModuleDtm = module::DDFDTFrameWork.DDFDTFrameWorkMain;

namespace Tests
{
    /// <summary>A backplane slot above the I/O module DTM: offers its protocols, answers the module's cmd 75 with
    /// one sub-device (manufacturer 0x26, type 0x81, id 01 02 03) and each cmd 77 with the sub-device's reply to
    /// the wrapped command (cmd 1: unit 7, 4 bytes).</summary>
    class ModuleSlot : IFdtCommunication
    {
        /// <summary>
        /// Opening of every HART response; each reply closes it with "&lt;/FDT&gt;".
        /// </summary>
        const string Hart = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

        readonly string _protocol;
        IFdtCommunicationEvents _dtm;
        public readonly List<string> Requests = new List<string>();

        public ModuleSlot(string protocol)
        {
            _protocol = protocol;
        }

        public string GetSupportedProtocols()
        {
            // Offers exactly one bus category, the one given at construction. The DTM's binding
            // decision rests on it.
            return "<FDT xmlns=\"x-schema:FDTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><fdt:BusCategories>"
                + "<fdt:BusCategory busCategory=\"" + _protocol + "\"/></fdt:BusCategories></FDT>";
        }

        public bool ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame)
        {
            // The callback is kept because every later transaction response goes through it.
            _dtm = callback;
            Later(() => _dtm.OnConnectResponse(invokeId, Hart + "<ConnectResponse communicationReference=\"slot-1\"/></FDT>"));
            return true;
        }

        public bool TransactionRequest(string invokeId, string fieldbusFrame)
        {
            int command = int.Parse(Regex.Match(fieldbusFrame, "commandNumber=\"(\\d+)\"").Groups[1].Value);
            string request = Regex.Match(fieldbusFrame, "byteArray=\"([0-9A-F]*)\"").Groups[1].Value;
            // Requests may come from different threads. Entries are "command:hex bytes" in arrival
            // order, which the test compares by index.
            lock (Requests)
            {
                Requests.Add(command + ":" + request);
            }
            // Any command but 75 echoes the request's first 8 bytes (16 hex chars, so shorter
            // requests throw). 01 is the wrapped command and 07 the byte count: 2 status bytes
            // plus the 5 data bytes. 00 and 40 are the status, and 0x40 must come out as
            // deviceStatus 64.
            string data = command == 75 ? "0026810507011E0000010203"
                : request.Substring(0, 16) + "01" + "07" + "00" + "40" + "0742C80000";
            Later(() => _dtm.OnTransactionResponse(invokeId, Hart + "<DataExchangeResponse commandNumber=\"" + command
                + "\" communicationReference=\"slot-1\"><fdt:CommunicationData byteArray=\"" + data
                + "\"/><Status deviceStatus=\"0\"><CommandResponse value=\"0\"/></Status></DataExchangeResponse></FDT>"));
            return true;
        }

        public bool DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            return false;
        }

        public void AbortRequest(string fieldbusFrame)
        {
        }

        /// <summary>
        /// Answers 5 ms later on a pool thread, so a response never arrives before the request call
        /// has returned.
        /// </summary>
        static void Later(Action answer)
        {
            ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(5); answer(); });
        }
    }

    /// <summary>The frame: records the DTM's error messages.</summary>
    class ModuleFrame : IFdtContainer, IDtmEvents
    {
        public readonly List<string> Errors = new List<string>();

        /// <summary>
        /// Messages are kept in call order; AnUnlicensedDtmIsRefusedByTheBase compares the exact
        /// sequence.
        /// </summary>
        public void OnErrorMessage(string systemTag, string errorMessage) { Errors.Add(errorMessage); }
        public void OnProgress(string systemTag, string title, short percent, bool show) { }
        public void OnInvokedFunctionFinished(string systemTag, string invokeId, bool success) { }
        public void OnUploadFinished(string systemTag, string invokeId, bool success) { }
        public void OnDownloadFinished(string systemTag, string invokeId, bool success) { }
        public void OnFunctionChanged(string systemTag) { }
        public void OnParameterChanged(string systemTag) { }
        public void OnPrint(string systemTag, string documentReference) { }
        public void OnScanResponse(string systemTag, string invokeId, string response) { }
    }

    /// <summary>014 as a licence client whose check answers no (set by this test only).</summary>
    class UnlicensedModuleDtm : ModuleDtm
    {
        /// <summary>
        /// A licence check that always fails, so Environment2 and every later licensed call are
        /// refused.
        /// </summary>
        protected override bool CheckLicense(string strDtmDeviceName)
        {
            return false;
        }
    }

    public class ModuleDtmTests : IDisposable
    {
        /// <summary>
        /// Protocol ids. The module binds only below Lbfb and refuses HartIp; HartBasic is the
        /// protocol its children connect with.
        /// </summary>
        const string Lbfb = "4818487A-0886-41DC-9055-3ADDA2773280";
        const string HartIp = "D122D172-F0C7-4B03-965B-512CD4C0871E";
        const string HartBasic = "036D1498-387B-11D4-86E1-00E0987270B9";
        const string Hart = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

        readonly ModuleDtm _dtm = new ModuleDtm();
        readonly ModuleFrame _frame = new ModuleFrame();

        public ModuleDtmTests()
        {
            // xUnit builds a new instance for each test, so every test starts with a fresh DTM in
            // its environment.
            Assert.True(_dtm.Environment2("Module", _frame, "Module"));
        }

        public void Dispose()
        {
            ((IDtm)_dtm).ReleaseDtm();
        }

        [Fact]
        public void InformationAndIdentificationNameTheModule()
        {
            string info = ((IDtmInformation)_dtm).GetInformation();
            string ident = _dtm.GetDeviceIdentificationInformation("", HartBasic);

            Assert.Contains("name=\"LBFBModuleFdtFramework\"", info);
            Assert.Matches("busCategory=\"" + Lbfb + "\"", info);
            Assert.Contains("manufacturerIdentificationCode=\"93\"", ident);
            Assert.Matches("<IdTypeID>\\s*<hartident:RegExpr match=\"0\" />", ident);
        }

        [Fact]
        public void ParametersExportTheHartExtension()
        {
            string parameters = ((IDtmParameter)_dtm).GetParameters("");

            Assert.Matches("<ExportedVariables><fdt:DtmVariables name=\"BaseExportData\">.*<fdt:DtmVariables name=\"FdtHartExtension\">", parameters);
            Assert.Matches("name=\"HartDeviceAddress\">.*name=\"longTag\"", parameters);
        }

        [Fact]
        public void BindsToAnLbfbParentOnly()
        {
            Assert.False(((IDtm)_dtm).SetCommunication(new ModuleSlot(HartIp)));
            Assert.True(((IDtm)_dtm).SetCommunication(new ModuleSlot(Lbfb)));
        }

        [Fact]
        public void ChildCommandIsWrappedIntoCommand77AndItsReplyUnwrapped()
        {
            ModuleSlot slot = new ModuleSlot(Lbfb);
            Assert.True(((IDtm)_dtm).SetCommunication(slot));
            // Index 2 is the channel that the cmd 75 request below asks for.
            IFdtCommunication channel = (IFdtCommunication)((IDtmChannel)_dtm).GetChannels()[2];
            SlotChild child = new SlotChild();

            Assert.True(channel.ConnectRequest(child, "c-1", HartBasic, Hart + "<ConnectRequest fdt:tag=\"TT-1\"><ShortAddress shortAddress=\"0\"/></ConnectRequest></FDT>"));
            // Answered is signalled once per answer. This first wait is for the connect response,
            // whose reference the transaction must carry.
            Assert.True(child.Answered.WaitOne(5000));
            string commRef = Regex.Match(child.Answers[0], "communicationReference=\"([^\"]+)\"").Groups[1].Value;
            Assert.NotEqual("", commRef);

            Assert.True(channel.TransactionRequest("t-1", Hart + "<DataExchangeRequest commandNumber=\"1\" communicationReference=\"" + commRef
                + "\"><fdt:CommunicationData byteArray=\"\"/></DataExchangeRequest></FDT>"));
            Assert.True(child.Answered.WaitOne(5000));

            // cmd 75 asks channel 2; cmd 77: gateway address, channel, 5 preambles, long frame, long address, cmd 1, no data
            Assert.Equal("75:000200", slot.Requests[0]);
            // The 77 can only be built after cmd 75 has identified the sub-device, so it must come
            // second.
            Assert.Equal("77:00020582A681010203" + "0100", slot.Requests[1]);
            Assert.StartsWith("t-1 ", child.Answers[1]);
            Assert.Contains("commandNumber=\"1\"", child.Answers[1]);
            // Unwrapped means the echoed header and the four count and status bytes are gone, and
            // only the command's data remains.
            Assert.Contains("byteArray=\"0742C80000\"", child.Answers[1]);
            Assert.Contains("deviceStatus=\"64\"", child.Answers[1]);
        }

        [Fact]
        public void AnUnlicensedDtmIsRefusedByTheBase()
        {
            UnlicensedModuleDtm dtm = new UnlicensedModuleDtm();
            ModuleFrame frame = new ModuleFrame();

            // The failed check makes Environment2 return false. The print and start calls below
            // are then refused, each adding its own error.
            Assert.False(dtm.Environment2("Unlicensed", frame, "Unlicensed"));
            Assert.Null(((IDtmDocumentation)dtm).GetDocumentation("<FDT><FunctionCall functionId=\"4\"/></FDT>"));
            Assert.False(((IDtm)dtm).InvokeFunctionRequest("f-1", "<FDT><FunctionCall functionId=\"20002\"/></FDT>"));

            Assert.Equal(new[] { "Instantiation failed: No valid license.", "Print operation is not licensed",
                "Starting this module is not licensed" }, frame.Errors);
        }
    }
}
