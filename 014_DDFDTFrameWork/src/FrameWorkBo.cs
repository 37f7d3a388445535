/*
 * Moves a HART device's extension settings between the DTM's variables and FDT XML documents, on
 * top of the base business object's own import and export. On import, the base class reads its
 * variables first. Then the FdtHartExtension block is located, each named entry that has a mapping
 * is written into its DTM variable, and the block is removed. Finally the long tag may be copied
 * from the device's tag attribute. On export, the base output gets an FdtHartExtension block whose
 * entries ExportHARTVariable builds one by one from current variable values, using fixed defaults
 * where no value exists. One map from extension enum members to DTM variable names, filled in the
 * constructor, decides which entries are read on import and which carry live values on export.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Runtime.InteropServices;
using CWBaseDefinitions;
using CWGenericBase;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Business object that adds HART extension handling to the generic DD business object and is
    /// hidden from COM. Its only own state is the extension map at the end of the class; every
    /// value it reads or writes lives in DTM variables reached through DTMModule cast to
    /// DDFDTFrameWorkMain.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public class FrameWorkBo : CWGenericBase.CWDDBusinessObject
    {
        //---------------------------------------------------------------------
        public FrameWorkBo()
            :
                base()
        {
        
            // Only three extension variables are mapped here: long tag, active protocol id and
            // addressing mode. Every other HARTExtensionVariable member has no key, so
            // ImportVariables skips its entries and ExportHARTVariable writes that member's fixed
            // default instead of a live value. Adding an Add line here switches a variable on for
            // both directions at once.
            m_ExtensionVarHash = new Hashtable();
            m_ExtensionVarHash.Add(HARTExtensionVariable.longTag, "var_long_tag");
            m_ExtensionVarHash.Add(HARTExtensionVariable.activeProtocolId, "var_active_protocol_id");
            m_ExtensionVarHash.Add(HARTExtensionVariable.addressingMode, "var_addressing_mode");
        }
        
        //---------------------------------------------------------------------
        public override bool ImportVariables(XmlParameters xmlParameters, EXPORT exportMode)
        {
            // imports _all_ variables known by the DTM
            // we are interested only in HART extension variables
            bool funcSuccessful = base.ImportVariables(xmlParameters, exportMode);
            // Set only when the longTag entry of the extension block really changes the DTM
            // variable. A true value makes the final device-tag copy step be skipped, so an
            // explicit extension value wins over the DtmDevice tag attribute in the same import.
            bool isLongTagChangedFromDDC = false;

            // Built from the outer XML text of the incoming document. Every later XPath query in
            // this import runs on this object, including the one HandleLongTagCopy makes after the
            // extension block has been removed from it.
            XmlSeeker setParameters = new XmlSeeker(xmlParameters.XmlDocument.OuterXml);

            // search for "Dtm extension"
            XmlElement tmpXmlElement = setParameters.SelectSingleNode("//x:FDT/x:DtmDevice/x:ExportedVariables/fdt:DtmVariables/fdt:DtmVariables[@name='FdtHartExtension']") as XmlElement;
            // Without an extension block none of the per-variable handling runs, but the long tag
            // copy after the block still does.
            if (tmpXmlElement != null)
            {
                // GetElementsByTagName returns matching elements at any depth below the block.
                // This finds the entries that export nests inside HartNetworkData and
                // HartDeviceAddress, and also activeProtocolId, which export places directly in
                // the block.
                XmlNodeList tmpNodeList = tmpXmlElement.GetElementsByTagName("DtmVariable","x-schema:FDTDataTypesSchema.xml");
                XmlNodeList itemValues;
                ushort u_port;
                string devName, longtag, valuestring;
                byte addmodeorprotidvalue;
                // Each entry is dispatched on its name attribute. The names are the enum member
                // names that ExportHARTVariable writes, so renaming a member stops it from
                // matching here. Entries without a name, and names with no case such as
                // ipProtocolVersion, pass through untouched.
                foreach (XmlElement itemElement in tmpNodeList)
                {
                    if (itemElement.HasAttribute("name"))
                    {
                        // Cleared for each entry so that no value list from the previous entry is
                        // carried along.
                        itemValues = null;
                        string svartypename = itemElement.Attributes["name"].Value;
                        switch (svartypename)
                        {
                            // The constructor's map has no key for this member, so the continue
                            // moves the foreach on to the next DtmVariable element instead of just
                            // leaving the switch. The same guard opens every case below, and only
                            // longTag, addressingMode and activeProtocolId get past it.
                            case "networkID":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.networkID)) continue;
                                // Only the first NumberData descendant is read. Its number
                                // attribute is stored as text in the dataApplDiag data set object
                                // selected by the mapped value.
                                itemValues = itemElement.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.networkID]).Value = ((XmlElement)itemValues[0]).GetAttribute("number");
                                break;
                            case "longAddressByte1":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.longAddressByte1)) continue;
                                itemValues = itemElement.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.longAddressByte1]).Value = ((XmlElement)itemValues[0]).GetAttribute("number");
                                break;
                            case "longAddressByte2":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.longAddressByte2)) continue;
                                itemValues = itemElement.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.longAddressByte2]).Value = ((XmlElement)itemValues[0]).GetAttribute("number");
                                break;
                            case "longAddressByte3":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.longAddressByte3)) continue;
                                itemValues = itemElement.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.longAddressByte3]).Value = ((XmlElement)itemValues[0]).GetAttribute("number");
                                break;
                            case "longAddressByte4":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.longAddressByte4)) continue;
                                itemValues = itemElement.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.longAddressByte4]).Value = ((XmlElement)itemValues[0]).GetAttribute("number");
                                break;
                            case "longAddressByte5":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.longAddressByte5)) continue;
                                itemValues = itemElement.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.longAddressByte5]).Value = ((XmlElement)itemValues[0]).GetAttribute("number");
                                break;
                            case "hartVersion":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.hartVersion)) continue;
                                itemValues = itemElement.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.hartVersion]).Value = ((XmlElement)itemValues[0]).GetAttribute("number");
                                break;
                            case "pollingAddressRange":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.pollingAddressRange)) continue;
                                // The enumerator is read through its index attribute, not its
                                // display name. The first EnumeratorEntry descendant is the
                                // selected one written under Variable.
                                itemValues = itemElement.GetElementsByTagName("EnumeratorEntry","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.pollingAddressRange]).Value = ((XmlElement)itemValues[0]).GetAttribute("index");
                                break;
                            case "port":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.port)) continue;
                                itemValues = itemElement.GetElementsByTagName("NumberData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                {
                                    // Starts at 0 because the conversion exception is swallowed. A
                                    // missing, empty, non-numeric or out-of-range number therefore
                                    // writes 0. For example "70000" exceeds ushort and gives 0,
                                    // while "5094" is written as 5094.
                                    u_port = 0;
                                    try { u_port = Convert.ToUInt16(((XmlElement)itemValues[0]).GetAttribute("number")); }
                                    catch { }
                                    ((DDFDTFrameWorkMain)DTMModule).WriteValueToVariable(m_ExtensionVarHash[HARTExtensionVariable.port].ToString(), u_port);
                                }
                                break;
                            case "ipAddress":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.ipAddress)) continue;
                                // The address is passed on as plain text under the mapped variable
                                // name, with no parsing or range check.
                                itemValues = itemElement.GetElementsByTagName("StringData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    ((DDFDTFrameWorkMain)DTMModule).WriteValueToVariable(m_ExtensionVarHash[HARTExtensionVariable.ipAddress].ToString(), ((XmlElement)itemValues[0]).GetAttribute("string"));
                                break;
                            case "shortTag":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.shortTag)) continue;
                                itemValues = itemElement.GetElementsByTagName("StringData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                    GetObject(DATASET.dataApplDiag, (int)m_ExtensionVarHash[HARTExtensionVariable.shortTag]).Value = ((XmlElement)itemValues[0]).GetAttribute("string");
                                break;
                            case "longTag":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.longTag)) continue;
                                itemValues = itemElement.GetElementsByTagName("StringData","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                {
                                    // devName is the mapped DTM variable name. Its current text is
                                    // read first so that the variable is only written, and the
                                    // flag only set, on a real change.
                                    devName = m_ExtensionVarHash[HARTExtensionVariable.longTag].ToString();
                                    longtag = ((DDFDTFrameWorkMain)DTMModule).ReadVariableStringValue(devName);
                                    valuestring = ((XmlElement)itemValues[0]).GetAttribute("string");
                                    // Trailing blanks are ignored on both sides. "TT-100   "
                                    // against "TT-100" counts as equal, so nothing is written and
                                    // the flag stays false, which lets HandleLongTagCopy run later
                                    // in this import.
                                    if (valuestring.TrimEnd() != longtag.TrimEnd())
                                    {
                                        isLongTagChangedFromDDC = true;
                                        ((DDFDTFrameWorkMain)DTMModule).WriteValueToVariable(devName, ((XmlElement)itemValues[0]).GetAttribute("string"));
                                    }
                                }
                                break;
                            case "addressingMode":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.addressingMode)) continue;
                                // Export writes the selected EnumeratorEntry under Variable ahead
                                // of the EnumeratorEntries list. Taking the first descendant
                                // therefore picks the selection; any later item would be one of
                                // the listed choices.
                                itemValues = itemElement.GetElementsByTagName("EnumeratorEntry","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                {
                                    // The value falls back to 0 when the index does not fit a byte
                                    // or is not a number. "3" gives 3, but "256" or an empty index
                                    // gives 0, which export later names shortAddress.
                                    addmodeorprotidvalue = 0;
                                    try { addmodeorprotidvalue = Convert.ToByte(((XmlElement)itemValues[0]).GetAttribute("index")); }
                                    catch { }
                                    ((DDFDTFrameWorkMain)DTMModule).WriteValueToVariable(m_ExtensionVarHash[HARTExtensionVariable.addressingMode].ToString(), addmodeorprotidvalue);
                                }
                                break; 
                            case "activeProtocolId":
                                // backward compatibility with CW 2001 v2.6
                                if (!m_ExtensionVarHash.ContainsKey(HARTExtensionVariable.activeProtocolId)) continue;
                                itemValues = itemElement.GetElementsByTagName("EnumeratorEntry","x-schema:FDTDataTypesSchema.xml");
                                if (itemValues != null && itemValues.Count > 0)
                                {
                                    // Same byte fallback as addressingMode: an unparsable or
                                    // oversized index writes 0, which export maps to the first
                                    // protocol entry.
                                    addmodeorprotidvalue = 0;
                                    try { addmodeorprotidvalue = Convert.ToByte(((XmlElement)itemValues[0]).GetAttribute("index")); }
                                    catch { }
                                    ((DDFDTFrameWorkMain)DTMModule).WriteValueToVariable(m_ExtensionVarHash[HARTExtensionVariable.activeProtocolId].ToString(), addmodeorprotidvalue);
                                }
                                break;
                        }
                    }
                }
                // remove the DtmExtension element
                tmpXmlElement.ParentNode.RemoveChild(tmpXmlElement);
            }
            
            // Runs whether or not an extension block was found. It is skipped only when the
            // block's longTag already changed the variable in this call.
            if (!isLongTagChangedFromDDC)
                HandleLongTagCopy(setParameters);

            // The result reflects only the base import. Problems in the extension handling, such
            // as swallowed conversion errors, do not change it.
            return funcSuccessful;
        }

        //---------------------------------------------------------------------
        public override bool ExportVariables(XmlDocument xmlDocument, XmlNode rootNode, EXPORT exportMode)
        {
            // The base export must run first and succeed. On failure nothing HART-specific is
            // added and the base result is returned unchanged.
            bool funcSuccessful = base.ExportVariables(xmlDocument, rootNode, exportMode);
            if ( funcSuccessful )
            {
                XmlNode tmpXmlNode;
                XmlElement expVarsElement = null;
                XmlElement varsElement = null;
                XmlElement dtmVarsElement = null;
                XmlNode rootVarsElement = null;

                // get ExportedVariables element
                tmpXmlNode = null;
                // Only direct children of rootNode are searched, and matching is by local name. An
                // existing ExportedVariables element is reused whatever its prefix or namespace.
                foreach (XmlNode subXmlNode in rootNode.ChildNodes)
                {
                    if (subXmlNode.LocalName=="ExportedVariables")
                    {
                        tmpXmlNode = subXmlNode;
                        break;
                    }
                }
                if (tmpXmlNode==null)
                {
                    // When none exists, one is created without a prefix or namespace and appended
                    // after rootNode's other children.
                    tmpXmlNode = xmlDocument.CreateElement("ExportedVariables");
                    rootNode.AppendChild(tmpXmlNode);
                }
                expVarsElement = (XmlElement) tmpXmlNode;
                
                // get DtmVariables
                tmpXmlNode = null;
                // The first direct child with local name DtmVariables becomes the container for
                // the HART block. A new container named BaseExportData in the fdt namespace is
                // created only when there is none.
                foreach (XmlNode subXmlNode in expVarsElement.ChildNodes)
                {
                    if (subXmlNode.LocalName=="DtmVariables")
                    {
                        tmpXmlNode = subXmlNode;
                        break;
                    }
                }
                if (tmpXmlNode==null)
                {
                    tmpXmlNode = xmlDocument.CreateElement("fdt", "DtmVariables", "x-schema:FDTDataTypesSchema.xml");
                    tmpXmlNode.Attributes.SetNamedItem(xmlDocument.CreateAttribute("name"));
                    tmpXmlNode.Attributes["name"].Value = "BaseExportData";
                    expVarsElement.AppendChild(tmpXmlNode);
                }
                rootVarsElement = tmpXmlNode;

                //create HART extension variable block
                dtmVarsElement = xmlDocument.CreateElement("fdt", "DtmVariables", "x-schema:FDTDataTypesSchema.xml");
                dtmVarsElement.Attributes.SetNamedItem(xmlDocument.CreateAttribute("name"));
                dtmVarsElement.Attributes["name"].Value = "FdtHartExtension";
                rootVarsElement.AppendChild(dtmVarsElement);

                //set some hart netwark variables
                varsElement = xmlDocument.CreateElement("fdt", "DtmVariables", "x-schema:FDTDataTypesSchema.xml");
                varsElement.Attributes.SetNamedItem(xmlDocument.CreateAttribute("name"));
                varsElement.Attributes["name"].Value = "HartNetworkData";
                dtmVarsElement.AppendChild(varsElement);

                // The order of these calls sets the order of the DtmVariable elements in the
                // output document.
                ExportHARTVariable(HARTExtensionVariable.hartVersion, xmlDocument, varsElement);
                ExportHARTVariable(HARTExtensionVariable.pollingAddressRange, xmlDocument, varsElement);

                varsElement = xmlDocument.CreateElement("fdt", "DtmVariables", "x-schema:FDTDataTypesSchema.xml");
                varsElement.Attributes.SetNamedItem(xmlDocument.CreateAttribute("name"));
                varsElement.Attributes["name"].Value = "HartDeviceAddress";
                dtmVarsElement.AppendChild(varsElement);

                // HartDeviceAddress gathers the tag, addressing mode and IP related entries in one
                // group.
                ExportHARTVariable(HARTExtensionVariable.shortTag, xmlDocument, varsElement);
                ExportHARTVariable(HARTExtensionVariable.longTag, xmlDocument, varsElement);
                ExportHARTVariable(HARTExtensionVariable.addressingMode, xmlDocument, varsElement);

                ExportHARTVariable(HARTExtensionVariable.ipAddress, xmlDocument, varsElement);
                ExportHARTVariable(HARTExtensionVariable.port, xmlDocument, varsElement);
                ExportHARTVariable(HARTExtensionVariable.ipProtocolVersion, xmlDocument, varsElement);

                // activeProtocolId goes directly into the extension block instead of a sub-block.
                // Import still reaches it through the same descendant search.
                ExportHARTVariable(HARTExtensionVariable.activeProtocolId, xmlDocument, dtmVarsElement);
            }
            return funcSuccessful;
        }

        //---------------------------------------------------------------------
        private void HandleLongTagCopy(XmlSeeker setParameters)
        {
            // The values for Long Tag in the communication DDC template will be copied to the devices DTM variable ("var_long_tag")
            // as default value as long the user has not changed the value manually.
            // Therefore it is necessary to determine whether or not this value comes from the DDC project (and not from the device database loaded import files)
            bool copyDDCTag = ( ((DDFDTFrameWorkMain)this.DTMModule).ReadVariableUInt1Value("var_copy_long_tag_from_ddc_tag") != 0 );
            // Additionally the devices DTM variable ("var_long_tag") has to be compared with the device description a last time
            // to allow changes after the last import (FDT 1.1 uses an extra attribute -which is changed only from the PDC- for this purpose).
            if (copyDDCTag)
            {
                string longTagVarValue = ((DDFDTFrameWorkMain)DTMModule).ReadVariableStringValue("var_long_tag");
                if (longTagVarValue != DTMModule.DtmDeviceName.Replace(" / ", " "))
                {
                    copyDDCTag = false;
                }
            }

            if (copyDDCTag)
            {
                // The tag comes from the fdt:tag attribute of DtmDevice in the imported document.
                // Without that attribute nothing is copied and the flag is left as it is.
                XmlNode lnodeImportedLongTag = setParameters.SelectSingleNode(_DtmDeviceTagXPath);
                if (lnodeImportedLongTag != null)
                {
                    string internalDevName = m_ExtensionVarHash[HARTExtensionVariable.longTag].ToString();
                    string internalDevNameValue = ((DDFDTFrameWorkMain)DTMModule).ReadVariableStringValue(internalDevName);
                    string importedLongTag = lnodeImportedLongTag.Value;
                    // Trailing blanks are ignored, so "TT-100  " against "TT-100" causes no write
                    // and leaves the copy flag set. When the values differ, the flag is cleared
                    // before the write, so later imports stop at the flag check and keep the tag
                    // now stored.
                    if (importedLongTag != null && importedLongTag.TrimEnd() != internalDevNameValue.TrimEnd())
                    {
                        // Only if the two values are different it will be set.
                        ResetLongTagCopyFlag();
                        ((DDFDTFrameWorkMain)DTMModule).WriteValueToVariable(m_ExtensionVarHash[HARTExtensionVariable.longTag].ToString(), importedLongTag);
                    }
                }
            }
            
        }

        //---------------------------------------------------------------------
        private void ResetLongTagCopyFlag()
        {
            ((DDFDTFrameWorkMain)this.DTMModule).WriteValueToVariable("var_copy_long_tag_from_ddc_tag", ((byte)0));
        }

        //---------------------------------------------------------------------
        private string BoundString(string value, string lowerBound, string upperBound)
        {
            // Returns value only when string.CompareTo places it strictly after lowerBound and not
            // after upperBound; otherwise it returns lowerBound, including for null. With bounds
            // "0" and "3", "2" stays "2" and "3" stays "3". "0", null and "7" all give "0".
            string result = lowerBound;
            if (value != null && value.CompareTo(lowerBound) > 0 && value.CompareTo(upperBound) <= 0)
            {
                result = value;
            }
            return result;
        }

        //---------------------------------------------------------------------
        private void ExportHARTVariable(HARTExtensionVariable hartvar, XmlDocument xmldoc, XmlElement dtmvarselement)
        {
            string hartvarvalue=null;
            XmlElement dtmvarelement = null;
            XmlElement varvalelement = null;
            XmlElement varvarelement = null;
            XmlElement hartvarelement = null;
            XmlElement enumvarselement = null;
            XmlElement enumvarelement = null;
            XmlElement enumentriesrelement = null;
            XmlElement enumentryelement = null;

            // DtmVariable
            dtmvarelement = xmldoc.CreateElement("fdt", "DtmVariable", "x-schema:FDTDataTypesSchema.xml");
            dtmvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
            dtmvarelement.Attributes["name"].Value = hartvar.ToString();
            dtmvarselement.AppendChild(dtmvarelement);

            // Value
            varvalelement = xmldoc.CreateElement("fdt", "Value", "x-schema:FDTDataTypesSchema.xml");
            dtmvarelement.AppendChild(varvalelement);

            // Variant
            varvarelement = xmldoc.CreateElement("fdt", "Variant", "x-schema:FDTDataTypesSchema.xml");
            varvalelement.AppendChild(varvarelement);

            // Null when the variable is unmapped or holds no single value. Each case below then
            // falls back to its own default text.
            hartvarvalue = GetValueText(hartvar);
            switch (hartvar)
            {
                case HARTExtensionVariable.networkID:
                
                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    varvarelement.Attributes["dataType"].Value = "unsigned";
                    
                    // NumberData
                    hartvarelement = xmldoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("number"));
                    // networkID has no mapping, so the value is null here and the "0" branch is
                    // taken.
                    if (hartvarvalue != null)
                    {
                        hartvarelement.Attributes["number"].Value = hartvarvalue;
                    }
                    else
                    {
                        hartvarelement.Attributes["number"].Value = "0";
                    }
                    varvarelement.AppendChild(hartvarelement);

                    break;

                // All five long address bytes share one layout. Only the DtmVariable name set
                // above tells them apart, and each defaults to "0".
                case HARTExtensionVariable.longAddressByte1:
                case HARTExtensionVariable.longAddressByte2:
                case HARTExtensionVariable.longAddressByte3:
                case HARTExtensionVariable.longAddressByte4:
                case HARTExtensionVariable.longAddressByte5:
                
                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    varvarelement.Attributes["dataType"].Value = "byte";
                    
                    // NumberData
                    hartvarelement = xmldoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("number"));
                    if (hartvarvalue != null)
                    {
                        hartvarelement.Attributes["number"].Value = hartvarvalue;
                    }
                    else
                    {
                        hartvarelement.Attributes["number"].Value = "0";
                    }
                    varvarelement.AppendChild(hartvarelement);

                    break;

                case HARTExtensionVariable.hartVersion:

                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    varvarelement.Attributes["dataType"].Value = "int";
                    
                    // NumberData
                    hartvarelement = xmldoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("number"));
                    if (hartvarvalue != null)
                    {
                        hartvarelement.Attributes["number"].Value = hartvarvalue;
                    }
                    else
                    {
                        // hartVersion defaults to "7" rather than "0". With the constructor's map
                        // it has no live value, so this default is what gets exported.
                        hartvarelement.Attributes["number"].Value = "7";
                    }
                    varvarelement.AppendChild(hartvarelement);

                    break;

                case HARTExtensionVariable.pollingAddressRange:

                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    varvarelement.Attributes["dataType"].Value = "enumerator";
                    
                    // EnumeratorVariable
                    enumvarselement = xmldoc.CreateElement("fdt", "EnumeratorVariable", "x-schema:FDTDataTypesSchema.xml");
                    varvarelement.AppendChild(enumvarselement);

                    // Variable
                    enumvarelement = xmldoc.CreateElement("fdt", "Variable", "x-schema:FDTDataTypesSchema.xml");
                    enumvarselement.AppendChild(enumvarelement);

                    // EnumeratorEntry
                    hartvarelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    // Limits the index to the two valid choices. The name set just after must
                    // agree with this index and with the matching item in the EnumeratorEntries
                    // list built below.
                    hartvarvalue = BoundString(hartvarvalue, "0", "1");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    hartvarelement.Attributes["index"].Value = hartvarvalue;
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    switch (hartvarvalue)
                    {
                        // default shares the "0" label, so any index text not listed gets the
                        // first name. After BoundString only "0" or "1" can arrive here.
                        default:
                        case "0": hartvarelement.Attributes["name"].Value = "0 to 15"; break;
                        case "1": hartvarelement.Attributes["name"].Value = "0 to 63"; break;
                    }
                    enumvarelement.AppendChild(hartvarelement);
                    
                    // EnumeratorEntries
                    enumentriesrelement = xmldoc.CreateElement("fdt", "EnumeratorEntries", "x-schema:FDTDataTypesSchema.xml");
                    enumvarselement.AppendChild(enumentriesrelement);
                    
                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "0";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "0 to 15";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "1";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "0 to 63";
                    enumentriesrelement.AppendChild(enumentryelement);

                    break;
                    
                case HARTExtensionVariable.shortTag:

                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    // shortTag is typed packedAscii, while longTag and ipAddress below are plain
                    // ascii. All three export an empty string when no value is available.
                    varvarelement.Attributes["dataType"].Value = "packedAscii";
                    
                    // StringData
                    hartvarelement = xmldoc.CreateElement("fdt", "StringData", "x-schema:FDTDataTypesSchema.xml");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("string"));
                    if (hartvarvalue != null)
                    {
                        hartvarelement.Attributes["string"].Value = hartvarvalue;
                    }
                    else
                    {
                        hartvarelement.Attributes["string"].Value = "";
                    }
                    varvarelement.AppendChild(hartvarelement);
                    
                    break;

                case HARTExtensionVariable.longTag:
                case HARTExtensionVariable.ipAddress:
                    
                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    varvarelement.Attributes["dataType"].Value = "ascii";
                    
                    // StringData
                    hartvarelement = xmldoc.CreateElement("fdt", "StringData", "x-schema:FDTDataTypesSchema.xml");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("string"));
                    if (hartvarvalue != null)
                    {
                        hartvarelement.Attributes["string"].Value = hartvarvalue;
                    }
                    else
                    {
                        hartvarelement.Attributes["string"].Value = "";
                    }
                    varvarelement.AppendChild(hartvarelement);
                    
                    break;

                case HARTExtensionVariable.addressingMode:
                    
                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    varvarelement.Attributes["dataType"].Value = "enumerator";
                    
                    // EnumeratorVariable
                    enumvarselement = xmldoc.CreateElement("fdt", "EnumeratorVariable", "x-schema:FDTDataTypesSchema.xml");
                    varvarelement.AppendChild(enumvarselement);

                    // Variable
                    enumvarelement = xmldoc.CreateElement("fdt", "Variable", "x-schema:FDTDataTypesSchema.xml");
                    enumvarselement.AppendChild(enumvarelement);

                    // EnumeratorEntry
                    hartvarelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    // Index text outside "1" to "3" becomes "0". A stored "4" or an empty value
                    // therefore exports the shortAddress entry.
                    hartvarvalue = BoundString(hartvarvalue, "0", "3");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    hartvarelement.Attributes["index"].Value = hartvarvalue;
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    switch (hartvarvalue)
                    {
                        default:
                        // The names here must stay aligned with the four list items below: 0
                        // shortAddress, 1 shortTag, 2 longTag, 3 longAddress.
                        case "0": hartvarelement.Attributes["name"].Value = "shortAddress"; break;
                        case "1": hartvarelement.Attributes["name"].Value = "shortTag"; break;
                        case "2": hartvarelement.Attributes["name"].Value = "longTag"; break;
                        case "3": hartvarelement.Attributes["name"].Value = "longAddress"; break;
                    }
                    enumvarelement.AppendChild(hartvarelement);
                    
                    // EnumeratorEntries
                    enumentriesrelement = xmldoc.CreateElement("fdt", "EnumeratorEntries", "x-schema:FDTDataTypesSchema.xml");
                    enumvarselement.AppendChild(enumentriesrelement);
                    
                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "0";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "shortAddress";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "1";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "shortTag";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "2";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "longTag";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "3";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "longAddress";
                    enumentriesrelement.AppendChild(enumentryelement);

                    break;

                case HARTExtensionVariable.port:

                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    // port is exported as int with a default of "0". Import reads it back as a
                    // ushort and writes 0 when the text does not fit.
                    varvarelement.Attributes["dataType"].Value = "int";
                    
                    // NumberData
                    hartvarelement = xmldoc.CreateElement("fdt", "NumberData", "x-schema:FDTDataTypesSchema.xml");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("number"));
                    if (hartvarvalue != null)
                    {
                        hartvarelement.Attributes["number"].Value = hartvarvalue;
                    }
                    else
                    {
                        hartvarelement.Attributes["number"].Value = "0";
                    }
                    varvarelement.AppendChild(hartvarelement);

                    break;
                    
                case HARTExtensionVariable.ipProtocolVersion:
                    
                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    varvarelement.Attributes["dataType"].Value = "enumerator";
                    
                    // EnumeratorVariable
                    enumvarselement = xmldoc.CreateElement("fdt", "EnumeratorVariable", "x-schema:FDTDataTypesSchema.xml");
                    varvarelement.AppendChild(enumvarselement);

                    // Variable
                    enumvarelement = xmldoc.CreateElement("fdt", "Variable", "x-schema:FDTDataTypesSchema.xml");
                    enumvarselement.AppendChild(enumvarelement);

                    // EnumeratorEntry
                    hartvarelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    // ipProtocolVersion has no mapping, so GetValueText gives null, BoundString
                    // turns it into "0", and IPv4 is exported.
                    hartvarvalue = BoundString(hartvarvalue, "0", "1");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    hartvarelement.Attributes["index"].Value = hartvarvalue;
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    switch (hartvarvalue)
                    {
                        default:
                        case "0": hartvarelement.Attributes["name"].Value = "IPv4"; break;
                        case "1": hartvarelement.Attributes["name"].Value = "IPv6"; break;
                    }
                    enumvarelement.AppendChild(hartvarelement);
                    
                    // EnumeratorEntries
                    enumentriesrelement = xmldoc.CreateElement("fdt", "EnumeratorEntries", "x-schema:FDTDataTypesSchema.xml");
                    enumvarselement.AppendChild(enumentriesrelement);
                    
                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "0";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "IPv4";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "1";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "IPv6";
                    enumentriesrelement.AppendChild(enumentryelement);
                    
                    break;
                    
                case HARTExtensionVariable.activeProtocolId:
                    
                    varvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("dataType"));
                    varvarelement.Attributes["dataType"].Value = "enumerator";
                    
                    // EnumeratorVariable
                    enumvarselement = xmldoc.CreateElement("fdt", "EnumeratorVariable", "x-schema:FDTDataTypesSchema.xml");
                    varvarelement.AppendChild(enumvarselement);

                    // Variable
                    enumvarelement = xmldoc.CreateElement("fdt", "Variable", "x-schema:FDTDataTypesSchema.xml");
                    enumvarselement.AppendChild(enumvarelement);

                    // EnumeratorEntry
                    hartvarelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    // Indexes "1" to "5" are kept and anything else becomes "0". Each index
                    // selects the identifier string written as the entry's name.
                    hartvarvalue = BoundString(hartvarvalue, "0", "5");
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    hartvarelement.Attributes["index"].Value = hartvarvalue;
                    hartvarelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    switch (hartvarvalue)
                    {
                        default:
                        case "0": hartvarelement.Attributes["name"].Value = "036D1498-387B-11D4-86E1-00E0987270B9"; break;
                        case "1": hartvarelement.Attributes["name"].Value = "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D"; break;
                        case "2": hartvarelement.Attributes["name"].Value = "74D29D22-F752-40EF-A747-ACA72C791155"; break;
                        case "3": hartvarelement.Attributes["name"].Value = "58001A08-C178-4A59-A76B-9EF9111CB83D"; break;
                        case "4": hartvarelement.Attributes["name"].Value = "EF708CB7-A2A1-42AF-890C-15CEB680CC12"; break;
                        case "5": hartvarelement.Attributes["name"].Value = "D122D172-F0C7-4B03-965B-512CD4C0871E"; break;
                    }
                    enumvarelement.AppendChild(hartvarelement);
                    
                    // EnumeratorEntries
                    enumentriesrelement = xmldoc.CreateElement("fdt", "EnumeratorEntries", "x-schema:FDTDataTypesSchema.xml");
                    enumvarselement.AppendChild(enumentriesrelement);
                    
                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    // The list repeats the six identifier strings in index order and pairs each
                    // one with a descriptor, from HartBasic at 0 to HartIP at 5. This table and
                    // the selection switch above must be changed together, or an exported
                    // selection will not match its list item.
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "0";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "036D1498-387B-11D4-86E1-00E0987270B9";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("descriptor"));
                    enumentryelement.Attributes["descriptor"].Value = "HartBasic";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "1";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "98503B8F-0FFB-4EB7-BB67-F4D6BD16DB8D";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("descriptor"));
                    enumentryelement.Attributes["descriptor"].Value = "HARTFSK";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "2";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "74D29D22-F752-40EF-A747-ACA72C791155";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("descriptor"));
                    enumentryelement.Attributes["descriptor"].Value = "HARTWireless";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "3";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "58001A08-C178-4A59-A76B-9EF9111CB83D";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("descriptor"));
                    enumentryelement.Attributes["descriptor"].Value = "HARTRS485";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "4";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "EF708CB7-A2A1-42AF-890C-15CEB680CC12";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("descriptor"));
                    enumentryelement.Attributes["descriptor"].Value = "HARTInfrared";
                    enumentriesrelement.AppendChild(enumentryelement);

                    // EnumeratorEntry
                    enumentryelement = xmldoc.CreateElement("fdt", "EnumeratorEntry", "x-schema:FDTDataTypesSchema.xml");
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("index"));
                    enumentryelement.Attributes["index"].Value = "5";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("name"));
                    enumentryelement.Attributes["name"].Value = "D122D172-F0C7-4B03-965B-512CD4C0871E";
                    enumentryelement.Attributes.SetNamedItem(xmldoc.CreateAttribute("descriptor"));
                    enumentryelement.Attributes["descriptor"].Value = "HartIP";
                    enumentriesrelement.AppendChild(enumentryelement);
                    
                    break;
            }
        }
        //---------------------------------------------------------------------
        /// <summary>The value text of the driver variable the extension variable is mapped to (null when it
        /// has none or the driver holds no value).</summary>
        private string GetValueText(HARTExtensionVariable hartvar)
        {
            // Unmapped members return here without any call into the DTM module.
            if (!m_ExtensionVarHash.ContainsKey(hartvar))
            {
                return null;
            }
            // A value that is not a single value makes the as-cast give null. It is then treated
            // like a missing value, so the caller uses its default.
            Types.IAttrValueSingleValueBase value = ((DDFDTFrameWorkMain)DTMModule).ReadVariableValue(m_ExtensionVarHash[hartvar].ToString()) as Types.IAttrValueSingleValueBase;
            return value == null ? null : value.GetValueString();
        }

        //---------------------------------------------------------------------
        public enum HARTExtensionVariable
        {
            /// <summary>
            /// Member names are written verbatim as DtmVariable name attributes and matched as
            /// literal strings during import. Renaming or reordering names changes what the XML
            /// contains and what import recognises.
            /// </summary>
            shortTag,
            longTag,
            addressingMode,
            ipAddress,
            port,
            ipProtocolVersion,
            activeProtocolId,
            hartVersion,
            pollingAddressRange,
            networkID,
            longAddressByte1,
            longAddressByte2,
            longAddressByte3,
            longAddressByte4,
            longAddressByte5,
            /// <summary>
            /// These two members have no case in either the import or the export switch.
            /// </summary>
            ShortAddress,
            FdtTagName
        }
        //---------------------------------------------------------------------
        private const string _DtmDeviceTagXPath = "//x:FDT/x:DtmDevice/@fdt:tag";

        /// <summary>
        /// Keys are HARTExtensionVariable members and values are DTM variable name strings. It is
        /// filled once in the constructor and only read afterwards, by the import guards, the long
        /// tag handling and GetValueText.
        /// </summary>
        private Hashtable m_ExtensionVarHash = null;
    }
}
