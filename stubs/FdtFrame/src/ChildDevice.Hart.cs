// Stand-in for the FDT frame application (see Program.cs): the connect of the frame's child DTM as a HART field
// device on a channel of a module DTM (protocol basic HART, the device named by its tag).
namespace FdtFrame
{
    public sealed partial class ChildDevice
    {
        /// <summary>The protocol id (FDT bus category) of basic HART.</summary>
        public const string HartProtocolId = "036D1498-387B-11D4-86E1-00E0987270B9";

        /// <summary>Asks the parent channel to connect to the HART device with the tag; the answer as in
        /// <see cref="Connect"/>.</summary>
        public string ConnectHart(string tag)
        {
            return ConnectTag(HartProtocolId, tag);
        }
    }
}
