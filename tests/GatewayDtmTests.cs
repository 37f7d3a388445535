/*
 * Drives a DDFDTFrameWorkMain gateway DTM in-process against scripted partners. GatewayParent
 * plays the channel above it: it records each HART command it receives with a timestamp and
 * answers from a thread-pool thread a few ms later, using queued response codes and data.
 * GatewayFrame is the DTM's container and collects scan and upload reports through events the
 * tests wait on. SlotModule and SlotChild act as modules below a slot. Each test builds a new DTM
 * and frame in the constructor and releases the DTM in Dispose; tests that go online first call
 * Connect, which binds the parent and polls the DTM state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using CWBaseDefinitions;
using CWGenericBase;
using DDFDTFrameWork;
using Jigfdt.Fdt100;
using Xunit;
using ZenbeFen.Communication;

namespace Tests
{
    /// <summary>The parent channel of the backplane DTM: offers its protocols and answers each HART command
    /// with the next scripted response code (else 0) after a few ms, from another thread.</summary>
    class GatewayParent : IFdtCommunication
    {
        /// <summary>
        /// Opening tag shared by every response this parent builds; each response closes it with
        /// &lt;/FDT&gt;.
        /// </summary>
        const string Hart = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

        /// <summary>
        /// Bus categories offered through GetSupportedProtocols; the DTM accepts a parent only if
        /// one of them is a protocol it supports.
        /// </summary>
        readonly string[] _protocols;
        /// <summary>
        /// Callback stored by ConnectRequest. Transaction answers, disconnect answers and Abort all
        /// go through it, so ConnectRequest must come first.
        /// </summary>
        IFdtCommunicationEvents _dtm;
        /// <summary>
        /// Response codes queued per command number, one used per request. Once a queue is empty or
        /// missing, the code is 0. For example, 33, 32, 0 on command 48 answers three sends in
        /// turn.
        /// </summary>
        public readonly Dictionary<int, Queue<int>> Codes = new Dictionary<int, Queue<int>>();
        /// <summary>
        /// Data queued per command number; each entry replaces the default byteArray of one
        /// response.
        /// </summary>
        public readonly Dictionary<int, Queue<string>> Data = new Dictionary<int, Queue<string>>();
        /// <summary>
        /// Command number and Clock milliseconds of each request, in arrival order, so tests can
        /// measure the gaps between resends.
        /// </summary>
        public readonly List<KeyValuePair<int, long>> Sent = new List<KeyValuePair<int, long>>();
        public readonly Stopwatch Clock = Stopwatch.StartNew();
        /// <summary>
        /// Written as two hex digits into the command 0 identity: 93 gives "5D" and 17 gives "11".
        /// </summary>
        public byte Manufacturer = 93;
        /// <summary>
        /// Commands that are recorded but never answered, so a request can be left pending.
        /// </summary>
        public readonly List<int> Unanswered = new List<int>();

        public GatewayParent(params string[] protocols)
        {
            _protocols = protocols;
        }

        /// <summary>
        /// Emits one BusCategory element per protocol given to the constructor; with none, the
        /// category list is empty.
        /// </summary>
        public string GetSupportedProtocols()
        {
            string xml = "<FDT xmlns=\"x-schema:FDTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><fdt:BusCategories>";
            foreach (string protocol in _protocols)
            {
                xml += "<fdt:BusCategory busCategory=\"" + protocol + "\"/>";
            }
            return xml + "</fdt:BusCategories></FDT>";
        }

        /// <summary>
        /// Accepts at once and answers later with the reference "ref-1", which every later response
        /// repeats.
        /// </summary>
        public bool ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame)
        {
            _dtm = callback;
            Later(() => _dtm.OnConnectResponse(invokeId, Hart + "<ConnectResponse communicationReference=\"ref-1\"/></FDT>"));
            return true;
        }

        public bool TransactionRequest(string invokeId, string fieldbusFrame)
        {
            // The command number comes from the frame's commandNumber attribute; int.Parse throws
            // if the attribute is absent.
            int command = int.Parse(Regex.Match(fieldbusFrame, "commandNumber=\"(\\d+)\"").Groups[1].Value);
            int code = 0;
            // cmd 0 gives the identity, a command with scripted data the next of it, any other its request data.
            string data = command == 0 ? "FE" + Manufacturer.ToString("X2") + "D40507010000000000"
                : Regex.Match(fieldbusFrame, "byteArray=\"([0-9A-F]*)\"").Groups[1].Value;
            // Locked because requests arrive on DTM threads while tests read Sent through
            // Commands.
            lock (Sent)
            {
                Sent.Add(new KeyValuePair<int, long>(command, Clock.ElapsedMilliseconds));
                // Dequeues at most one scripted code and one data entry per request, before the
                // Unanswered check, so an unanswered command still uses up its entries.
                if (Codes.ContainsKey(command) && Codes[command].Count > 0)
                {
                    code = Codes[command].Dequeue();
                }
                if (Data.ContainsKey(command) && Data[command].Count > 0)
                {
                    data = Data[command].Dequeue();
                }
                // The request stays recorded in Sent but no response is ever queued.
                if (Unanswered.Contains(command))
                {
                    return true;
                }
            }
            // The response echoes the command number, the data and the code. It is queued after
            // TransactionRequest has already returned true.
            Later(() => _dtm.OnTransactionResponse(invokeId, Hart + "<DataExchangeResponse commandNumber=\"" + command
                + "\" communicationReference=\"ref-1\"><fdt:CommunicationData byteArray=\"" + data + "\"/><Status deviceStatus=\"0\"><CommandResponse value=\""
                + code + "\"/></Status></DataExchangeResponse></FDT>"));
            return true;
        }

        public bool DisconnectRequest(string invokeId, string fieldbusFrame)
        {
            Later(() => _dtm.OnDisconnectResponse(invokeId, Hart + "<DisconnectResponse communicationReference=\"ref-1\"/></FDT>"));
            return true;
        }

        /// <summary>
        /// Drops the callback without answering.
        /// </summary>
        public void AbortRequest(string fieldbusFrame)
        {
            _dtm = null;
        }

        /// <summary>The connection is lost: the parent tells the DTM so.</summary>
        public void Abort()
        {
            // Reports the loss with the same reference the connect response gave; requires
            // ConnectRequest to have run.
            _dtm.OnAbort("ref-1");
        }

        public int[] Commands()
        {
            lock (Sent)
            {
                // Returns a copy taken under the lock, in send order.
                return Sent.ConvertAll(s => s.Key).ToArray();
            }
        }

        static void Later(Action answer)
        {
            // The 5 ms sleep on a pool thread makes every answer arrive asynchronously, after the
            // request call has returned.
            ThreadPool.QueueUserWorkItem(_ => { Thread.Sleep(5); answer(); });
        }
    }

    /// <summary>The frame of the DTM: records what the DTM reports and holds the project tree (DTMs by system
    /// tag, children by channel path).</summary>
    class GatewayFrame : IFdtContainer, IDtmEvents, IFdtTopology, IDtmScanEvents
    {
        public readonly List<string> Scans = new List<string>();
        /// <summary>
        /// Manual reset: it stays set after the first scan response.
        /// </summary>
        public readonly ManualResetEvent Scanned = new ManualResetEvent(false);

        public void OnScanResponse(string systemTag, string invokeId, string response)
        {
            Scans.Add(invokeId + " " + response);
            Scanned.Set();
        }

        /// <summary>
        /// DTMs keyed by system tag; GetDtmForSystemTag gives null for an unknown tag.
        /// </summary>
        public readonly Dictionary<string, IDtm> Dtms = new Dictionary<string, IDtm>();
        /// <summary>
        /// Child system tags keyed by channel path, such as "Gateway/Slot 3".
        /// </summary>
        public readonly Dictionary<string, string[]> Children = new Dictionary<string, string[]>();

        /// <summary>
        /// The system tag is ignored; an unknown path yields an empty array, never null.
        /// </summary>
        public string[] GetChildNodes(string systemTag, string channelPath)
        {
            string[] children;
            return Children.TryGetValue(channelPath, out children) ? children : new string[0];
        }

        public string[] GetParentNodes(string systemTag) { return new string[0]; }

        public IDtm GetDtmForSystemTag(string systemTag)
        {
            IDtm dtm;
            return Dtms.TryGetValue(systemTag, out dtm) ? dtm : null;
        }

        /// <summary>
        /// Reports success for known tags only and removes nothing.
        /// </summary>
        public bool ReleaseDtmForSystemTag(string systemTag) { return Dtms.ContainsKey(systemTag); }

        /// <summary>
        /// Entries take the form "invokeId:success", as in "up-1:True".
        /// </summary>
        public readonly List<string> Finished = new List<string>();
        public readonly ManualResetEvent UploadFinished = new ManualResetEvent(false);

        public void OnUploadFinished(string systemTag, string invokeId, bool success)
        {
            Finished.Add(invokeId + ":" + success);
            UploadFinished.Set();
        }

        /// <summary>
        /// The remaining events are accepted and ignored.
        /// </summary>
        public void OnErrorMessage(string systemTag, string errorMessage) { }
        public void OnProgress(string systemTag, string title, short percent, bool show) { }
        public void OnInvokedFunctionFinished(string systemTag, string invokeId, bool success) { }
        public void OnDownloadFinished(string systemTag, string invokeId, bool success) { }
        public void OnFunctionChanged(string systemTag) { }
        public void OnParameterChanged(string systemTag) { }
        public void OnPrint(string systemTag, string documentReference) { }
    }

    /// <summary>A module DTM in a slot as the frame hands it out: its parameters and information.</summary>
    class SlotModule : IDtm, IDtmParameter, IDtmInformation
    {
        /// <summary>
        /// Fixed parameters: project tag MODULE-1, slave address 3 and the exported tag TAG-1. The
        /// topology test expects these back as ProjectTag, Tag and PollingAddress.
        /// </summary>
        public string GetParameters(string parameterPath)
        {
            return "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmDevice fdt:tag=\"MODULE-1\">"
                + "<BusInformation><SlaveAddress slaveAddress=\"3\"/></BusInformation><ExportedVariables><fdt:DtmVariables name=\"DDC\">"
                + "<fdt:DtmVariable name=\"__DDC__TAG\"><fdt:StringData string=\"TAG-1\"/></fdt:DtmVariable></fdt:DtmVariables></ExportedVariables></DtmDevice></FDT>";
        }

        /// <summary>
        /// Manufacturer 93 here is what the exported topology reports as ManufacturerId.
        /// </summary>
        public string GetInformation()
        {
            return "<FDT xmlns=\"x-schema:DTMInformationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmInfo><DtmDeviceTypes>"
                + "<fdt:DtmDeviceType manufacturerId=\"93\" deviceTypeId=\"0\"/></DtmDeviceTypes></DtmInfo></FDT>";
        }

        /// <summary>
        /// The other members refuse or return null.
        /// </summary>
        public bool SetParameters(string parameterPath, string xmlDocument) { return false; }
        public bool Config(string userInfo) { return false; }
        public string GetFunctions(string operationState) { return null; }
        public bool InvokeFunctionRequest(string invokeId, string functionCall) { return false; }
        public bool PrivateDialogEnabled(bool enabled) { return false; }
        public bool SetCommunication(IFdtCommunication communication) { return false; }
        public bool ReleaseDtm() { return false; }
    }

    /// <summary>A module DTM below a slot: records the channel's answers.</summary>
    class SlotChild : IFdtCommunicationEvents
    {
        public readonly List<string> Answers = new List<string>();
        /// <summary>
        /// Auto reset: each WaitOne uses up one Set, so the slot test waits once per answer it
        /// expects.
        /// </summary>
        public readonly AutoResetEvent Answered = new AutoResetEvent(false);

        public void OnConnectResponse(string invokeId, string response) { Answer(invokeId, response); }
        public void OnTransactionResponse(string invokeId, string response) { Answer(invokeId, response); }
        public void OnDisconnectResponse(string invokeId, string response) { Answer(invokeId, response); }
        /// <summary>
        /// An abort is recorded with "abort" in place of an invoke id.
        /// </summary>
        public void OnAbort(string communicationReference) { Answer("abort", communicationReference); }

        void Answer(string invokeId, string response)
        {
            lock (Answers)
            {
                Answers.Add(invokeId + " " + response);
            }
            Answered.Set();
        }
    }

    class TransactionAnswers : ITransactionCallback
    {
        public readonly List<BaseTransactionInfo> Answers = new List<BaseTransactionInfo>();
        /// <summary>
        /// Manual reset: it stays set after the first answer, so tests count the answers with
        /// Assert.Single.
        /// </summary>
        public readonly ManualResetEvent Answered = new ManualResetEvent(false);

        public void OnTransactionResponse(BaseTransactionInfo transaction)
        {
            lock (Answers)
            {
                Answers.Add(transaction);
            }
            Answered.Set();
        }

        public void OnTransactionBlockStateChange(TransactionBlock block, TBLOCK_STATE state)
        {
        }
    }

    public class GatewayDtmTests : IDisposable
    {
        /// <summary>
        /// Bus category identifiers, compared against the protocol lists in the DTM's information
        /// and identification XML.
        /// </summary>
        const string Lbfb = "4818487A-0886-41DC-9055-3ADDA2773280";
        const string HartUdp = "E21FF11F-B68C-4C91-9E77-E5EED29735C6";
        const string HartBasic = "036D1498-387B-11D4-86E1-00E0987270B9";

        /// <summary>
        /// xUnit constructs the class once per test, so each test gets a new DTM and frame.
        /// </summary>
        readonly DDFDTFrameWorkMain _dtm = new DDFDTFrameWorkMain();
        readonly GatewayFrame _frame = new GatewayFrame();

        public GatewayDtmTests()
        {
            // The system tag "Gateway" is also the key and path prefix that
            // TriggerExportsTheTopologyBelowTheGateway puts into the frame.
            Assert.True(_dtm.Environment2("Gateway", _frame, "Gateway"));
        }

        public void Dispose()
        {
            ((IDtm)_dtm).ReleaseDtm();
        }

        /// <summary>
        /// Binds the parent, asks for a connection and polls every 25 ms for up to 200 rounds
        /// (about 5 s) until the DTM is ONLINE or DISCONNECTED. It asserts no final state; the
        /// callers do.
        /// </summary>
        DDFDTFrameWorkComm Connect(GatewayParent parent)
        {
            Assert.True(((IDtm)_dtm).SetCommunication(parent));
            Assert.True(_dtm.CommModule.ConnectRequest());
            for (int i = 0; i < 200 && _dtm.CurrentState != FDT_STATE.ONLINE && _dtm.CurrentState != FDT_STATE.DISCONNECTED; i++)
            {
                Thread.Sleep(25);
            }
            return (DDFDTFrameWorkComm)_dtm.CommModule;
        }

        [Fact]
        public void InformationNamesTheBackplaneAndItsProtocols()
        {
            string info = ((IDtmInformation)_dtm).GetInformation();

            Assert.Contains("name=\"LBFBBackplanePFFdtFW\" vendor=\"Dordevel+Quadalio\"", info);
            Assert.Matches("busCategory=\"" + Lbfb + "\"[^>]*communicationType=\"MasterDevice\"", info);
            Assert.Matches("busCategory=\"" + HartUdp + "\"[^>]*communicationType=\"SelectToHost\"", info);
        }

        [Fact]
        public void IdentificationNamesTheProtocolAsked()
        {
            // The lower-cased identifier must still select HART UDP. An asked category other than
            // HartUdp, such as Lbfb, is expected to answer with the HartBasic identification.
            string udp = _dtm.GetDeviceIdentificationInformation("", HartUdp.ToLower());
            string other = _dtm.GetDeviceIdentificationInformation("", Lbfb);

            Assert.Contains("busProtocol=\"HART UDP\"", udp);
            Assert.Contains("manufacturerIdentificationCode=\"93\"", udp);
            Assert.Contains("busCategory=\"" + HartBasic + "\"", other);
            Assert.Contains("FDTHARTDeviceTypeIdentSchema", other);
        }

        [Fact]
        public void ParametersCarryTheDriversDeviceType()
        {
            string parameters = ((IDtmParameter)_dtm).GetParameters("");

            Assert.Matches("<fdt:DtmDeviceType[^>]*deviceTypeId=\"212\"", parameters);
            Assert.Matches("<fdt:DtmDeviceType[^>]*manufacturerId=\"93\"", parameters);
            Assert.Matches("<fdt:VersionInformation name=\"LBFB Gateway\"", parameters);
        }

        [Fact]
        public void FunctionListHoldsItsFunctionsNotExecutableWhileOpen()
        {
            string functions = ((IDtm)_dtm).GetFunctions("");
            Assert.Matches("<fdt:StandardFunction functionId=\"4\"[^>]*progId=\"PFWHAADPSDKModule.PFWHAADPV02\"", functions);
            Assert.Matches("functionId=\"33\"[^>]*status=\"ENABLED\"", functions);
            Assert.Matches("functionId=\"20002\"[^>]*status=\"ENABLED\"", functions);

            // Once the DTM is told the GUI of function 20002 is open, GetFunctions must report
            // that function as RUNNING.
            _dtm.ActiveX.OnActiveXChanged(true, 20002, "gui");
            Assert.Matches("functionId=\"20002\"[^>]*status=\"RUNNING\"", ((IDtm)_dtm).GetFunctions(""));
        }

        [Fact]
        public void BindsToAParentOfferingOneOfItsProtocolsOnly()
        {
            // Only the parent offering HartUdp binds; one offering only Lbfb is refused.
            Assert.True(((IDtm)_dtm).SetCommunication(new GatewayParent(HartUdp)));
            Assert.False(((IDtm)_dtm).SetCommunication(new GatewayParent(Lbfb)));
        }

        [Fact]
        public void ConnectValidatesTheDevice()
        {
            GatewayParent parent = new GatewayParent(HartUdp);
            Connect(parent);

            Assert.Equal(FDT_STATE.ONLINE, _dtm.CurrentState);
            // Going online sends command 0 and then 106, in that order and nothing more.
            Assert.Equal(new[] { 0, 106 }, parent.Commands());
        }

        [Fact]
        public void ConnectRefusesAnotherManufacturer()
        {
            // The identity then carries "11" instead of "5D", and the DTM must end DISCONNECTED.
            GatewayParent parent = new GatewayParent(HartUdp) { Manufacturer = 17 };
            Connect(parent);

            Assert.Equal(FDT_STATE.DISCONNECTED, _dtm.CurrentState);
        }

        [Fact]
        public void SlotConnectsTheGatewayThenPassesAChildsCommandToItsCardAndBack()
        {
            const string hart = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";
            GatewayParent parent = new GatewayParent(HartUdp);
            Assert.True(((IDtm)_dtm).SetCommunication(parent));
            IFdtCommunication slot = (IFdtCommunication)((IDtmChannel)_dtm).GetChannels()[0];
            SlotChild child = new SlotChild();

            // Connecting the slot also connects the gateway to its parent, so the DTM goes ONLINE
            // without Connect.
            Assert.True(slot.ConnectRequest(child, "c-1", Lbfb, hart + "<ConnectRequest fdt:tag=\"MODULE-1\"/></FDT>"));
            Assert.True(child.Answered.WaitOne(5000));
            // The reference from the child's connect answer must be reused in its transaction
            // request.
            string commRef = Regex.Match(child.Answers[0], "communicationReference=\"([^\"]+)\"").Groups[1].Value;
            Assert.StartsWith("c-1 ", child.Answers[0]);
            Assert.NotEqual("", commRef);
            Assert.Equal(FDT_STATE.ONLINE, _dtm.CurrentState);

            Assert.True(slot.TransactionRequest("t-1", hart + "<DataExchangeRequest commandNumber=\"77\" communicationReference=\"" + commRef
                + "\"><fdt:CommunicationData byteArray=\"0302AABB\"/></DataExchangeRequest></FDT>"));
            Assert.True(child.Answered.WaitOne(5000));

            // Index 2 because the gateway's connect sent 0 and 106 first. The payload comes back
            // unchanged because the parent echoes request data.
            Assert.Equal(77, parent.Commands()[2]);
            Assert.StartsWith("t-1 ", child.Answers[1]);
            Assert.Contains("byteArray=\"0302AABB\"", child.Answers[1]);
            Assert.Contains("<CommandResponse value=\"0\"/>", child.Answers[1]);
        }

        [Fact]
        public void TriggerExportsTheTopologyBelowTheGateway()
        {
            _frame.Dtms["Gateway"] = _dtm;
            _frame.Dtms["Module-1"] = new SlotModule();
            // Module-1 sits on the gateway's slot 3 path.
            _frame.Children["Gateway/Slot 3"] = new[] { "Module-1" };
            Assert.True(((IDtm)_dtm).Config(""));
            // A second Config must succeed as well.
            Assert.True(((IDtm)_dtm).Config("")); // again, as the frame sends on a change of user
            Types.tAttributeFlags attrFlags;
            Types.tParamFlags paramFlags;
            DeviceDriverAccess.IDeviceDriver driver = _dtm.DeviceDriver;
            int list = driver.GetTLOAttributeId(driver.GetTLOId("var_dtm_item_list"), 7);

            // Writing 1 offline to the trigger starts the export. The loop then polls the list
            // every 25 ms, up to 200 times, until its value is non-empty.
            driver.ValueMenuItemSetValue(driver.GetTLOAttributeId(driver.GetTLOId("var_trigger_dtm_item_list_read"), 7), Types.eOnOfflineIdx.Offline, 1, null);
            string xml = "";
            for (int i = 0; i < 200 && xml == ""; i++)
            {
                Thread.Sleep(25);
                xml = ((Types.IAttrValueSingleValueBase)driver.TriggerObserve(list, Types.eOnOfflineIdx.Offline, out attrFlags, out paramFlags)).GetValueString();
            }

            // The root has index 0 and parent -1; the module at index 1 hangs below it.
            Assert.Matches("Index=\"0\" ParentIndex=\"-1\"", xml);
            Assert.Matches("Index=\"1\" ParentIndex=\"0\"[^>]*ProjectTag=\"MODULE-1\" Tag=\"TAG-1\" ManufacturerId=\"93\"[^>]*PollingAddress=\"3\"", xml);
        }

        [Fact]
        public void SlotScanFindsTheModuleOfItsCard()
        {
            GatewayParent parent = new GatewayParent(HartUdp);
            Connect(parent);
            // One queued answer for 74 and two for 84, used in order. The scan is expected to send
            // 84 twice.
            parent.Data[74] = new Queue<string>(new[] { "0000000003" });
            parent.Data[84] = new Queue<string>(new[] { "00010500005D000000000007" + "4D00", "00020100005D000000000007" + "4D00" });
            IFdtChannelScan slot = (IFdtChannelScan)((IDtmChannel)_dtm).GetChannels()[0];

            // The scan answers through OnScanResponse, awaited for up to 5 s.
            Assert.True(slot.ScanRequest("s-1", ""));
            Assert.True(_frame.Scanned.WaitOne(5000));

            Assert.Equal(new[] { 0, 106, 74, 84, 84 }, parent.Commands());
            Assert.StartsWith("s-1 ", _frame.Scans[0]);
            Assert.Contains("ident:longTag=\"LBFB IO Module\"", _frame.Scans[0]);
        }

        [Fact]
        public void UploadRunsTheDriversUploadAndReportsItsEnd()
        {
            Connect(new GatewayParent(HartUdp));

            Assert.True(((IDtmOnlineParameter)_dtm).UploadRequest("up-1"));
            // The upload ends through OnUploadFinished, awaited for up to 10 s.
            Assert.True(_frame.UploadFinished.WaitOne(10000));

            Assert.Equal(new[] { "up-1:True" }, _frame.Finished);
        }

        [Fact]
        public void BusyDeviceIsAskedAgainAfterHalfASecond()
        {
            GatewayParent parent = new GatewayParent(HartUdp);
            DDFDTFrameWorkComm comm = Connect(parent);
            // The first two sends get codes 33 and 32 and are resent; the third gets 0 and ends
            // the transaction.
            parent.Codes[48] = new Queue<int>(new[] { 33, 32, 0 });
            TransactionAnswers answers = new TransactionAnswers();

            Assert.True(comm.HARTAddTransaction(48, new byte[0], answers));
            Assert.True(answers.Answered.WaitOne(5000));

            // Each gap between sends must fall between 480 and 2000 ms, and only the final answer
            // reaches the callback.
            List<long> sends = parent.Sent.FindAll(s => s.Key == 48).ConvertAll(s => s.Value);
            Assert.Equal(3, sends.Count);
            Assert.InRange(sends[1] - sends[0], 480, 2000);
            Assert.InRange(sends[2] - sends[1], 480, 2000);
            Assert.Single(answers.Answers);
            Assert.Equal(COMMUNICATION_ERROR.TRANSACTION_RESPONSE, answers.Answers[0].CommError);
            Assert.Equal(0, ((HARTTransactionInfo)answers.Answers[0]).CommandResponse);
        }

        [Fact]
        public void DeadDeviceFailsWithoutRetry()
        {
            GatewayParent parent = new GatewayParent(HartUdp);
            DDFDTFrameWorkComm comm = Connect(parent);
            // A single 35 must end the transaction after one send, with TIMEOUT.
            parent.Codes[48] = new Queue<int>(new[] { 35 });
            TransactionAnswers answers = new TransactionAnswers();

            Assert.True(comm.HARTAddTransaction(48, new byte[0], answers));
            Assert.True(answers.Answered.WaitOne(5000));

            Assert.Single(parent.Sent.FindAll(s => s.Key == 48));
            Assert.Equal(COMMUNICATION_ERROR.TIMEOUT, answers.Answers[0].CommError);
        }

        [Fact]
        public void RequestInFlightWhenTheConnectionIsLostIsAnsweredNotConnected()
        {
            GatewayParent parent = new GatewayParent(HartUdp);
            DDFDTFrameWorkComm comm = Connect(parent);
            // Command 48 is left pending; the loop waits up to 5 s for it to be sent, then Abort
            // must answer it with DEVICE_NOT_CONNECTED.
            parent.Unanswered.Add(48);
            TransactionAnswers answers = new TransactionAnswers();

            Assert.True(comm.HARTAddTransaction(48, new byte[0], answers));
            for (int i = 0; i < 200 && Array.IndexOf(parent.Commands(), 48) < 0; i++)
            {
                Thread.Sleep(25);
            }
            parent.Abort();
            Assert.True(answers.Answered.WaitOne(5000));

            Assert.Single(answers.Answers);
            Assert.Equal(COMMUNICATION_ERROR.DEVICE_NOT_CONNECTED, answers.Answers[0].CommError);
        }
    }
}
