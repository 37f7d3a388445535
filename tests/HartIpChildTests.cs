using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1FlexGrid;
using Jigfdt.Fdt100;
using Xunit;
using ZenbeFen.HARTIPCommDTM.Dtm;
using ZenbeFen.HARTIPCommDTM.GUI.Container;
using ZenbeFen.HARTIPCommDTM.GUI.Display;

namespace Tests
{
    /// <summary>A child device DTM as the frame hands it out: only its FDT parameter document.</summary>
    internal sealed class ChildDtm : IDtm, IDtmParameter
    {
        public ChildDtm(string vendor)
        {
            Parameters = "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">"
                + "<fdt:DtmDeviceType><fdt:VersionInformation name=\"TT Device\" vendor=\"" + vendor + "\"/><fdt:BusCategories>"
                + "<fdt:BusCategory busCategory=\"" + CEMuxCommMain._HartIpProtocolId + "\"/></fdt:BusCategories></fdt:DtmDeviceType>"
                + "<DtmDevice fdt:tag=\"TT\"><BusInformation><SlaveAddress slaveAddress=\"0\"/></BusInformation><ExportedVariables>"
                + "<fdt:DtmVariables><fdt:DtmVariables name=\"FdtHartExtension\"><fdt:DtmVariable name=\"activeProtocolId\"><fdt:Value>"
                + "<fdt:Variant><fdt:EnumeratorVariable><fdt:Variable><fdt:EnumeratorEntry index=\"1\" name=\"wired\"/></fdt:Variable>"
                + "</fdt:EnumeratorVariable></fdt:Variant></fdt:Value></fdt:DtmVariable><fdt:DtmVariables name=\"HartDeviceAddress\">"
                + Variable("ipAddress", "<fdt:StringData string=\"127.0.0.1\"/>") + Variable("port", "<fdt:NumberData number=\"5094\"/>")
                + Variable("longTag", "<fdt:StringData string=\"TT-1\"/>")
                + "</fdt:DtmVariables></fdt:DtmVariables></fdt:DtmVariables></ExportedVariables></DtmDevice></FDT>";
        }

        /// <summary>
        /// Only SetParameters replaces the document after construction, so whatever the DTM writes
        /// is what later Attribute calls see.
        /// </summary>
        public string Parameters { get; private set; }

        /// <summary>
        /// Parses the current document afresh on each call and returns the value of the first node
        /// the XPath selects. The XPath must match, since Value is read from the result directly.
        /// </summary>
        public string Attribute(string xpath)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(Parameters);
            XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
            // The document's default namespace is given the prefix "x" because XPath 1.0 cannot
            // match unprefixed names in a default namespace.
            ns.AddNamespace("x", "x-schema:DTMParameterSchema.xml");
            ns.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
            return doc.SelectSingleNode(xpath, ns).Value;
        }

        /// <summary>
        /// Wraps the data in the DtmVariable, Value and Variant nesting the constructor uses for
        /// each address variable.
        /// </summary>
        private static string Variable(string name, string data)
        {
            return "<fdt:DtmVariable name=\"" + name + "\"><fdt:Value><fdt:Variant>" + data + "</fdt:Variant></fdt:Value></fdt:DtmVariable>";
        }

        /// <summary>
        /// Ignores the path and hands out the whole document; SetParameters below likewise replaces
        /// the whole document and reports success.
        /// </summary>
        public string GetParameters(string parameterPath)
        {
            return Parameters;
        }

        public bool SetParameters(string parameterPath, string xmlDocument)
        {
            Parameters = xmlDocument;
            return true;
        }

        /// <summary>
        /// The remaining IDtm members do nothing and return false or null.
        /// </summary>
        public bool Config(string userInfo) { return false; }

        public string GetFunctions(string operationState) { return null; }

        public bool InvokeFunctionRequest(string invokeId, string functionCall) { return false; }

        public bool PrivateDialogEnabled(bool enabled) { return false; }

        public bool SetCommunication(IFdtCommunication communication) { return false; }

        public bool ReleaseDtm() { return false; }
    }

    /// <summary>The frame's project tree: the children below the HART-IP DTM's channel.</summary>
    internal sealed class Frame : IFdtContainer, IFdtTopology
    {
        public Dictionary<string, ChildDtm> Children { get; } = new Dictionary<string, ChildDtm>();

        /// <summary>
        /// Lists every child tag, whatever system tag or channel path is asked for.
        /// </summary>
        public string[] GetChildNodes(string systemTag, string channelPath)
        {
            return Children.Keys.ToArray();
        }

        public string[] GetParentNodes(string systemTag)
        {
            return new string[0];
        }

        /// <summary>
        /// Returns null for a tag that is not in Children.
        /// </summary>
        public IDtm GetDtmForSystemTag(string systemTag)
        {
            ChildDtm child;
            return Children.TryGetValue(systemTag, out child) ? child : null;
        }

        /// <summary>
        /// Reports only whether the tag is known; the child stays in Children.
        /// </summary>
        public bool ReleaseDtmForSystemTag(string systemTag)
        {
            return Children.ContainsKey(systemTag);
        }
    }

    public class HartIpChildTests
    {
        /// <summary>
        /// Selects the index attribute of the activeProtocolId enumerator entry, which ChildDtm
        /// starts at 1.
        /// </summary>
        private const string ProtocolPath = "//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables/fdt:DtmVariable[@name='activeProtocolId']//fdt:EnumeratorEntry/@index";

        [Fact]
        public void ChannelAcceptsOnlyChildrenOfTheAllowedVendorAndSwitchesThemToHartIp()
        {
            // The two children differ only in vendor. The channel accepts the first and rewrites
            // its activeProtocolId index from 1 to 5 through SetParameters. It refuses the second,
            // whose index stays at 1, so a refusal leaves that document untouched.
            Frame frame = new Frame();
            frame.Children["child"] = new ChildDtm("DORDEVEL+QUADALIO GmbH");
            frame.Children["other"] = new ChildDtm("Other Devices");
            CEMuxCommMain dtm = new CEMuxCommMain();
            Assert.True(dtm.Environment2("HARTIP1", frame, "HART-IP"));
            IFdtChannelSubTopology channel = (IFdtChannelSubTopology)((IDtmChannel)dtm).GetChannels()[0];

            Assert.True(channel.ValidateAddChild("child"));
            Assert.Equal("5", frame.Children["child"].Attribute(ProtocolPath));
            Assert.False(channel.ValidateAddChild("other"));
            Assert.Equal("1", frame.Children["other"].Attribute(ProtocolPath));
            ((IDtm)dtm).ReleaseDtm();
        }

        [Fact]
        public void AddressScreenListsChildrenAndWritesTheirNewAddress()
        {
            // Opens the address screen for function 33 over one child. The grid holds a header row
            // plus one row per child, hence 2 rows. DTMNAME comes from VersionInformation's name,
            // TAG from longTag and UDPPORT from port.
            Frame frame = new Frame();
            ChildDtm child = new ChildDtm("DORDEVEL+QUADALIO GmbH");
            frame.Children["child"] = child;
            CEMuxCommMain dtm = new CEMuxCommMain();
            Assert.True(dtm.Environment2("HARTIP1", frame, "HART-IP"));
            using (ctrlDTMAddress screen = new ctrlDTMAddress())
            {
                Assert.True(((IFdtActiveX)screen).Init(dtm, "<FDT><FunctionCall functionId=\"33\"/></FDT>"));
                C1FlexGrid grid = (C1FlexGrid)screen.Controls.Find("gridData", true).Single();
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal("TT Device", grid[1, "DTMNAME"]);
                Assert.Equal("TT-1", grid[1, "TAG"].ToString());
                Assert.Equal("5094", grid[1, "UDPPORT"].ToString());

                // Editing the ADDRESS cell and then calling WriteValues on the embedded display
                // writes the value into the child's SlaveAddress, changing it from 0 to 4.
                grid[1, "ADDRESS"] = "4";
                ctrlDisplayDtmAddress display = (ctrlDisplayDtmAddress)screen.Controls.Find("ctrlDisplayDtmAddress", true).Single();
                Assert.True(display.WriteValues());
                Assert.Equal("4", child.Attribute("//x:FDT/x:DtmDevice/x:BusInformation/x:SlaveAddress/@slaveAddress"));
                ((IFdtActiveX)screen).Release();
            }
            ((IDtm)dtm).ReleaseDtm();
        }
    }
}
