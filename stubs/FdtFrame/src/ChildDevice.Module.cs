// Stand-in for the FDT frame application (see Program.cs): the frame's child DTM as a module DTM on a backplane
// slot: its connect names the device by tag (protocol LBFB) instead of by IP address, and it tells its DTM
// information (the device type of its parameter document) to the parent that walks the topology.
using System.Text.RegularExpressions;
using Jigfdt.Fdt100;

namespace FdtFrame
{
    public sealed partial class ChildDevice : IDtmInformation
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

        /// <summary>The DtmInfo document with the DtmDeviceType of the parameter document.</summary>
        string IDtmInformation.GetInformation()
        {
            Match deviceType = Regex.Match(_parameters, "<fdt:DtmDeviceType[^>]*>");
            return "<FDT xmlns=\"x-schema:DTMInformationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DtmInfo><DtmDeviceTypes>"
                   + (deviceType.Success ? deviceType.Value.TrimEnd('>').TrimEnd('/') + "/>" : "") + "</DtmDeviceTypes></DtmInfo></FDT>";
        }
    }
}
