// Stand-in for the FDT frame application (see Program.cs): the HART device DTM the frame plays below a
// communication channel. It holds its FDT parameter document (child-device.xml or another file), takes its parent
// channel through IDtm.SetCommunication and talks to its device through it: ConnectRequest, TransactionRequest
// (HART command, FDT byteArray data), DisconnectRequest, each waiting for the channel's answer on
// IFdtCommunicationEvents under its invoke id.
using System;
using System.Text.RegularExpressions;
using System.Threading;
using Jigfdt.Fdt100;

namespace FdtFrame
{
    public sealed partial class ChildDevice : IDtm, IDtmParameter, IFdtCommunicationEvents
    {
        /// <summary>Namespaces of the FDT HART communication documents.</summary>
        private const string CommunicationRoot = "<FDT xmlns=\"x-schema:FDTHARTCommunicationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">";

        private readonly Answers _answers = new Answers();
        private readonly Action<string> _log;
        private string _parameters;
        private IFdtCommunication _parent;
        private int _invokeCount;

        public ChildDevice(string parameters, Action<string> log)
        {
            _parameters = parameters;
            _log = log;
        }

        /// <summary>The HART-IP protocol id (FDT bus category) the child connects with.</summary>
        public const string HartIpProtocolId = "D122D172-F0C7-4B03-965B-512CD4C0871E";

        /// <summary>How long a request waits for the channel's answer.</summary>
        public int TimeoutMs = 30000;

        /// <summary>The communication reference of the open connection (null when none).</summary>
        public string CommunicationReference { get; private set; }

        /// <summary>Asks the parent channel to connect to the device at ip:port with the HART poll address; the
        /// ConnectResponse (or CommunicationError) document, or null when no answer came in time.</summary>
        public string Connect(string ip, int port, int pollAddress)
        {
            string request = CommunicationRoot + "<ConnectRequest ipAddress=\"" + ip + "\" port=\"" + port + "\" shortAddress=\"" + pollAddress + "\"/></FDT>";
            return Connected(Call("ConnectRequest", request, invokeId => _parent.ConnectRequest(this, invokeId, HartIpProtocolId, request)));
        }

        /// <summary>Keeps the communication reference of the connect answer.</summary>
        private string Connected(string answer)
        {
            Match commRef = answer == null ? Match.Empty : Regex.Match(answer, "<ConnectResponse[^>]*communicationReference=\"([^\"]*)\"");
            CommunicationReference = commRef.Success ? commRef.Groups[1].Value : null;
            return answer;
        }

        /// <summary>Sends one HART command with its data (hex, may be empty) on the open connection.</summary>
        public string Transaction(int command, string hexData)
        {
            string request = CommunicationRoot + "<DataExchangeRequest communicationReference=\"" + CommunicationReference + "\" commandNumber=\"" + command
                             + "\"><fdt:CommunicationData byteArray=\"" + hexData + "\"/></DataExchangeRequest></FDT>";
            return Call("TransactionRequest", request, invokeId => _parent.TransactionRequest(invokeId, request));
        }

        public string Disconnect()
        {
            string request = CommunicationRoot + "<DisconnectRequest communicationReference=\"" + CommunicationReference + "\"/></FDT>";
            string answer = Call("DisconnectRequest", request, invokeId => _parent.DisconnectRequest(invokeId, request));
            CommunicationReference = null;
            return answer;
        }

        /// <summary>Runs the request under a new invoke id and waits for its answer.</summary>
        private string Call(string name, string request, Func<string, bool> send)
        {
            if (_parent == null)
            {
                throw new InvalidOperationException("the child has no parent channel (IDtm.SetCommunication)");
            }
            string invokeId = "child-" + Interlocked.Increment(ref _invokeCount);
            _log(name + " " + invokeId + ": " + request);
            if (!send(invokeId))
            {
                _log(name + " " + invokeId + " refused");
                return null;
            }
            string answer = _answers.Take(invokeId, TimeoutMs);
            if (answer == null)
            {
                _log(name + " " + invokeId + ": no answer within " + TimeoutMs + " ms");
            }
            return answer;
        }

        private void Answer(string kind, string invokeId, string response)
        {
            _log(kind + " " + invokeId + ": " + response);
            if (!_answers.Put(invokeId, response))
            {
                _log(kind + " " + invokeId + ": a second answer to the same request");
            }
        }

        #region FDT interfaces
        void IFdtCommunicationEvents.OnConnectResponse(string invokeId, string response)
        {
            Answer("OnConnectResponse", invokeId, response);
        }

        void IFdtCommunicationEvents.OnTransactionResponse(string invokeId, string response)
        {
            Answer("OnTransactionResponse", invokeId, response);
        }

        void IFdtCommunicationEvents.OnDisconnectResponse(string invokeId, string response)
        {
            Answer("OnDisconnectResponse", invokeId, response);
        }

        void IFdtCommunicationEvents.OnAbort(string communicationReference)
        {
            _log("OnAbort " + communicationReference);
            if (communicationReference == CommunicationReference)
            {
                CommunicationReference = null;
            }
        }

        bool IDtm.SetCommunication(IFdtCommunication communication)
        {
            _parent = communication;
            return true;
        }

        bool IDtm.Config(string userInfo)
        {
            return true;
        }

        string IDtm.GetFunctions(string operationState)
        {
            return "<FDT xmlns=\"x-schema:DTMFunctionsSchema.xml\"/>";
        }

        bool IDtm.InvokeFunctionRequest(string invokeId, string functionCall)
        {
            return false;
        }

        bool IDtm.PrivateDialogEnabled(bool enabled)
        {
            return true;
        }

        bool IDtm.ReleaseDtm()
        {
            _parent = null;
            return true;
        }

        string IDtmParameter.GetParameters(string parameterPath)
        {
            return _parameters;
        }

        bool IDtmParameter.SetParameters(string parameterPath, string xmlDocument)
        {
            _log("SetParameters of the child: " + xmlDocument);
            _parameters = xmlDocument;
            return true;
        }
        #endregion
    }
}
