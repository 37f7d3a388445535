// Stand-in for the FDT frame application (see Program.cs): the connect of the frame's child DTM below a channel
// that names its device by tag (a module DTM on a backplane slot, protocol LBFB) instead of by IP address.
namespace FdtFrame
{
    public sealed partial class ChildDevice
    {
        /// <summary>The protocol id (FDT bus category) of a module below a backplane slot.</summary>
        public const string LbfbProtocolId = "4818487A-0886-41DC-9055-3ADDA2773280";

        /// <summary>Asks the parent channel to connect to the device with the tag over the protocol; the answer as
        /// in <see cref="Connect"/>.</summary>
        public string ConnectTag(string protocolId, string tag)
        {
            string request = CommunicationRoot + "<ConnectRequest fdt:tag=\"" + tag + "\"/></FDT>";
            return Connected(Call("ConnectRequest", request, invokeId => _parent.ConnectRequest(this, invokeId, protocolId, request)));
        }
    }
}
