/*
 * Collects the topology below this DTM into a flat list and publishes it as XML. GetDtmTopology
 * starts a depth-first walk at the module's own system tag, and AddDtms reads each DTM's FDT
 * parameters and device information. GetChannelPaths then turns channel references into paths
 * whose child DTMs are visited next. Indices are handed out through a shared ref counter, so each
 * item records its parent's index. The finished list is serialized and written into the driver
 * variable named after var_dtm_item_list.
 */
using System;
using Jigfdt.Fdt100;
using CWGenericBase;
using System.Xml;
using ZenbeFen.Wgw.Pf.Serializable;
using System.Xml.Serialization;
using System.IO;
using ZenbeFen.JobManager;

namespace DDFDTFrameWork
{
    public class JobDtmTopology : clsAsyncJob
    {
        #region members

        /// <summary>
        /// Module whose topology, tracer, schema and data paths and system tag every step of the
        /// walk uses.
        /// </summary>
        CWGenericBase.CWBaseDTM m_DTMModule;

        internal CWGenericBase.CWBaseDTM DTMModule
        {
            get { return this.m_DTMModule; }
        }

        #endregion
        #region c´tors
        /// <summary>
        /// Registers the job at medium priority with the default job priority, under its enum
        /// entry's name; the given executor delegate is passed to the base job unchanged.
        /// </summary>
        internal JobDtmTopology(delAsyncJobExecute delExecutor, CWGenericBase.CWBaseDTM DtmModule)
            : base(enumPriority.Medium,
            DDFDTFrameWorkMain.iDefaultJobPriority,
            DDFDTFrameWorkMain.enumJob.JobDtmTopology.ToString(),
            delExecutor)
        {
            m_DTMModule = DtmModule;
        }
        #endregion
        #region public section
        /// <summary>
        /// Registers every namespace declared on the given node so XPath queries can use its
        /// prefixes. A default namespace gets DefaultAlias, or "x" when that is empty, because
        /// XPath 1.0 cannot match unprefixed names in a default namespace. Only this node's own
        /// attributes are read, not those of its descendants, and the result is true in every case.
        /// </summary>
        public static bool InitializeXMLNSManager(ref XmlNamespaceManager nsMgr, XmlNode node, string DefaultAlias)
        {
            string key;
            string uri;

            if (DefaultAlias == string.Empty)
            {
                DefaultAlias = "x";
            }
            foreach (XmlAttribute item in node.Attributes)
            {
                if (item.Prefix == "xmlns")
                {
                    key = item.LocalName;
                    uri = item.Value;
                    nsMgr.AddNamespace(key, uri);
                }
                else if (item.LocalName == "xmlns") // default namespace
                {
                    key = DefaultAlias;
                    uri = item.Value;
                    nsMgr.AddNamespace(key, uri);
                }
            }
            return true;
        }

        #endregion
        #region private
        /// <summary>
        /// Returns one path per ChannelReference in the DTM's FDT parameters, formed as system tag,
        /// '/', idref; for example, tag "A" and idref "ch1" give "A/ch1". Malformed XML or an
        /// undeclared fdt prefix makes loading or the query throw; the exception is swallowed and
        /// an empty array is returned.
        /// </summary>
        private string[] GetChannelPaths(string systemtag, string xml)
        {
            string[] retval = new string[0];
            XmlNodeList items = null;
            try
            {
                XmlDocument d = new XmlDocument();
                d.LoadXml(xml);

                XmlNamespaceManager nsManager = new XmlNamespaceManager(d.NameTable);
                InitializeXMLNSManager(ref nsManager, d.DocumentElement, "x");

                items = d.SelectNodes("//x:FDT/x:DtmDevice/fdt:ChannelReferences/fdt:ChannelReference", nsManager);
            }
            catch
            {
            }
            if (items != null)
            {
                retval = new string[items.Count];
                int i = 0;
                foreach (XmlElement item in items)
                {
                    if (item.HasAttribute("idref"))
                    {
                        retval[i++] = systemtag + '/' + item.Attributes["idref"].Value;
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Adds one item for the DTM at systemtag, then recurses into its children. indexLast is
        /// the shared counter: the item gets ++indexLast as its Index, and the local indexParent is
        /// overwritten with that value so children record this item as their parent. Example: the
        /// root gets Index 0 (parent -1), its first child 1, that child's own child 2, and the
        /// root's second child 3.
        /// </summary>
        private void AddDtms(ref DtmItemListExtend list, string systemtag, int indexParent, ref int indexLast, int level)
        {
            DtmItemType Item = new DtmItemType();
            Item.ParentIndex = indexParent;
            indexParent = ++indexLast;
            Item.Index = indexParent;
            // Only the root (level 0) and its direct children (level 1) are marked Wireless.
            Item.Wireless = level < 2;
            IDtmParameter dtmParameter = this.DTMModule.Topology.GetDtmForSystemTag(systemtag) as IDtmParameter;
            string[] dtmChildren = null;
            // When no DTM is found for this tag, an item with only its indices set is still added,
            // and it gets no children.
            if (dtmParameter != null)
            {
                string fdtParams = dtmParameter.GetParameters("FDT");
                if (fdtParams != null && fdtParams != String.Empty)
                {
                    XmlParameters fdtXmlParams = new XmlParameters(fdtParams, this.DTMModule.Tracer, this.DTMModule.XMLSchemaPath, this.DTMModule.DtmDataPath);

                    Item.ProjectTag = fdtXmlParams.FDTTag;

                    foreach (XmlElement ExportedVarsItem in fdtXmlParams.ExportedVariables)
                    {
                        if (ExportedVarsItem != null)
                        {
                            XmlAttribute attrname = ExportedVarsItem.Attributes["name"];
                            // The tag is taken only from the exported variable "__DDC__TAG", and
                            // only when that variable holds exactly one fdt:StringData element.
                            if (attrname != null && attrname.Value == "__DDC__TAG")
                            {
                                XmlNodeList parameters = ExportedVarsItem.GetElementsByTagName("fdt:StringData");
                                if (parameters != null && parameters.Count == 1)
                                {
                                    XmlAttribute attrstring = parameters[0].Attributes["string"];
                                    if (attrstring != null && attrstring.Value != null)
                                    {
                                        Item.Tag = attrstring.Value;
                                    }
                                }
                            }
                        }
                    }
                    // A slave address that does not convert to an int is ignored, leaving
                    // PollingAddress at its default.
                    try
                    {
                        Item.PollingAddress = Convert.ToInt32(fdtXmlParams.SlaveAddress);
                    }
                    catch
                    {
                    }
                    dtmChildren = this.GetChannelPaths(systemtag, fdtParams);
                }
                IDtmInformation information = dtmParameter as IDtmInformation;
                string retvalInformation = information.GetInformation();
                if (retvalInformation != null && retvalInformation != String.Empty)
                {
                    XmlDocument d = new XmlDocument();
                    d.LoadXml(retvalInformation);
                    XmlNamespaceManager nsManager = new XmlNamespaceManager(d.NameTable);
                    InitializeXMLNSManager(ref nsManager, d.DocumentElement, "x");
                    XmlNodeList items = d.SelectNodes("//x:FDT/x:DtmInfo/x:DtmDeviceTypes/fdt:DtmDeviceType", nsManager);
                    // Manufacturer and device type ids are read only when exactly one device type
                    // is listed; values that do not convert are skipped, like the polling address.
                    if (items != null && items.Count == 1)
                    {
                        XmlNode element = items[0];
                        XmlAttribute attribute;
                        attribute = element.Attributes["manufacturerId"];
                        if (attribute != null && attribute.Value != null)
                        {
                            try
                            {
                                Item.ManufacturerId = Convert.ToInt32(attribute.Value);
                            }
                            catch
                            {
                            }
                        }
                        attribute = element.Attributes["deviceTypeId"];
                        if (attribute != null && attribute.Value != null)
                        {
                            try
                            {
                                Item.DeviceTypeId = Convert.ToInt32(attribute.Value);
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                // Pairs with GetDtmForSystemTag above and runs before the recursion, so this DTM
                // is released before its children are fetched.
                this.DTMModule.Topology.ReleaseDtmForSystemTag(systemtag);
            }
            // Adding the item before recursing keeps every parent ahead of its children in the
            // list.
            list.AddDevice(Item);
            if (dtmChildren != null)
            {
                foreach (string item in dtmChildren)
                {
                    string[] childrenSystemTags = null;
                    // Children are looked up per channel path; a path for which GetChildNodes
                    // returns false contributes nothing.
                    if (this.DTMModule.Topology.GetChildNodes(systemtag, item, ref childrenSystemTags))
                    {
                        foreach (string childrenSystemtag in childrenSystemTags)
                        {
                            AddDtms(ref list, childrenSystemtag, indexParent, ref indexLast, level + 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Passing LastChild both as the parent index and as the counter gives the root parent -1
        /// and index 0.
        /// </summary>
        internal void GetDtmTopology()
        {
            DtmItemListExtend list = new DtmItemListExtend();
            int LastChild = -1;
            // go through all subDimensions comlary via recursive calling of AddDtms with subitem information
            this.AddDtms(ref list, this.DTMModule.SystemTag, LastChild, ref LastChild, 0);
            // UpdateDeviceList runs before serialization, and only the _List member is written, as
            // DtmItemList XML.
            list.UpdateDeviceList();
            XmlSerializer xsTopology = new XmlSerializer(typeof(DtmItemList));
            StringWriter strWrtPathDescription = new StringWriter();
            XmlWriter writer = new XmlTextWriter(strWrtPathDescription);
            xsTopology.Serialize(writer, list._List);
            string strValue = strWrtPathDescription.ToString();
            ((DDFDTFrameWorkMain)this.DTMModule).WriteValueToVariable(DeviceDriver.enumTLO.var_dtm_item_list.ToString(), strValue);
        }
        #endregion
    }
}
