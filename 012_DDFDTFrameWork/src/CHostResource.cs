/*
 * Answers a host's resource queries (labels, help texts, enumeration item labels and menu
 * contents) by resolving an object name to a top-level object in the device driver. It then picks
 * the attribute that matches the object's kind and reads that attribute's offline value once
 * through TriggerObserve. The driver reference is shared state, set through the DeviceDriver
 * property and cleared by Release. While it is null, every driver-backed query yields null or an
 * empty menu table. Requests in the license scope never touch the driver and map fixed keys to
 * fixed English texts, and GetRootMenus simply echoes its argument.
 */
using DeviceDriverAccess;
using CWGenericBase;

namespace DDFDTFrameWork
{
    public class CHostResource : ICompResource
    {
        #region CONST

        internal const string _cstrGlobal = "GLOBAL";
        internal const string _cstrLabelFunctionOnline = "LabelFunctionOnline";
        internal const string _cstrLabelFunctionObserve = "LabelFunctionObserve";
        internal const string _cstrLabelFunctionDiagnosis = "LabelFunctionDiagnosis";
        internal const string _cstrLabelFunctionStatus = "LabelFunctionStatus";
        internal const string _cstrLabelFunctionAboutDefault = "LabelFunctionAboutDefault";
        internal const string _cstrLabelFunctionAboutHelp = "LabelFunctionAboutHelp";
        internal const string _cstrLabelFunctionPrintOfflineParam = "LabelFunctionPrintOfflineParam";
        internal const string _cstrLabelFunctionPrintOnlineParam = "LabelFunctionPrintOnlineParam";
        internal const string _cstrLabelProgressBarPrintMessage = "LabelProgressBarPrintMessage";
        /// <summary>
        /// These five label keys double as case labels in GetResourceLabel's license scope, where
        /// each selects the matching message text further down.
        /// </summary>
        internal const string _cstrLabelNotLicensedInstantiation = "LabelNotLicensedInstantiation";
        internal const string _cstrLabelNotLicensedOnlineOperation = "LabelNotLicensedOnlineOperation";
        internal const string _cstrLabelNotLicensedSaveOperation = "LabelNotLicensedSaveOperation";
        internal const string _cstrLabelNotLicensedPrintOperation = "LabelNotLicensedPrintOperation";
        internal const string _cstrLabelNotLicensedModule = "LabelNotLicensedModule";

        /// <summary>
        /// Returned for the three reserved license status keys in the license scope; only
        /// GetResourceLabel reads them.
        /// </summary>
        private const string _cstrLicenseStatusDefault = "DTM not qualified for this environment";
        private const string _cstrLicenseStatusTest = "Test DTM";
        private const string _cstrLicenseStatusOnline = "Online License";

        /// <summary>
        /// Message texts paired one to one with the NotLicensed label keys above; for example, key
        /// LabelNotLicensedSaveOperation yields "Save operation is not licensed".
        /// </summary>
        internal const string _cstrNotLicensedInstantiation = "Instantiation failed: No valid license.";
        internal const string _cstrNotLicensedOnlineOperation = "Online operation is not licensed";
        internal const string _cstrNotLicensedSaveOperation = "Save operation is not licensed";
        internal const string _cstrNotLicensedPrintOperation = "Print operation is not licensed";
        internal const string _cstrNotLicensedModule = "Starting this module is not licensed";

        #endregion
        #region members

        /// <summary>
        /// Driver used for every object lookup. It may be null, in which case only the license
        /// scope, GetRootMenus and the fixed-result GetEnumItems still answer, and GetMenuElements
        /// returns an empty table.
        /// </summary>
        IDeviceDriver m_DeviceDriver;
        public IDeviceDriver DeviceDriver
        {
            get { return m_DeviceDriver; }
            set { m_DeviceDriver = value; }
        }
        #endregion
        #region c´tor

        public CHostResource()
        {
        }

        #endregion
        #region public section

        /// <summary>
        /// Drops the driver reference without calling anything on it. Afterwards, driver-backed
        /// queries fall back to null results or an empty menu table until DeviceDriver is set
        /// again.
        /// </summary>
        public void Release()
        {
            this.m_DeviceDriver = null;
        }

        /// <summary>
        /// Returns the display label of a named object, or null when it cannot be resolved. Scope
        /// "__LICENSE" is answered from constants; any other scope value is not inspected, and the
        /// object name alone is looked up in the driver.
        /// </summary>
        public string GetResourceLabel(string strScope, string strObjectName)
        {
            string retVal = null;
            if (strScope == "__LICENSE")
            {
                // Unknown names in the license scope match no case and leave the result null.
                switch (strObjectName)
                {
                    case "__DEFAULT_LICENSE_STATUS_LABEL": retVal = _cstrLicenseStatusDefault;
                        break;
                    case "__TEST_LICENSE_STATUS_LABEL": retVal = _cstrLicenseStatusTest;
                        break;
                    case "__ONLINE_LICENSE_STATUS_LABEL": retVal = _cstrLicenseStatusOnline;
                        break;
                    case _cstrLabelNotLicensedInstantiation: retVal = CHostResource._cstrNotLicensedInstantiation;
                        break;
                    case _cstrLabelNotLicensedOnlineOperation: retVal = CHostResource._cstrNotLicensedOnlineOperation;
                        break;
                    case _cstrLabelNotLicensedSaveOperation: retVal = CHostResource._cstrNotLicensedSaveOperation;
                        break;
                    case _cstrLabelNotLicensedPrintOperation: retVal = CHostResource._cstrNotLicensedPrintOperation;
                        break;
                    case _cstrLabelNotLicensedModule: retVal = CHostResource._cstrNotLicensedModule;
                        break;
                }
            }
            else if (this.m_DeviceDriver != null)
            {
                // A name the driver does not know comes back as the INVALID index and ends the
                // lookup with a null result.
                short iTLOIndex = this.m_DeviceDriver.GetTLOId(strObjectName);
                if (iTLOIndex != (short)DDUIObjectIdx.INVALID)
                {
                    // Zero means no label attribute. Object kinds other than variable, menu and
                    // method keep it at zero and so yield null.
                    int iLabelObserver = 0;
                    switch (this.m_DeviceDriver.GetTLOKind(iTLOIndex))
                    {
                        case Types.eTLOKind.eTKVariable:
                            iLabelObserver = this.m_DeviceDriver.GetTLOAttributeId(iTLOIndex, (short)Functions.eAttrVariable.Label);
                            break;
                        case Types.eTLOKind.eTKMenu:
                            iLabelObserver = this.m_DeviceDriver.GetTLOAttributeId(iTLOIndex, (short)Functions.eAttrMenu.attrMenuLabel);
                            break;
                        case Types.eTLOKind.eTKMethod:
                            iLabelObserver = this.m_DeviceDriver.GetTLOAttributeId(iTLOIndex, (short)Functions.eAttrMethod.attrMethodLabel);
                            break;
                    }
                    if (iLabelObserver != 0)
                    {
                        Types.tAttributeFlags en_attributeFlags;
                        Types.tParamFlags en_paramFlags;
                        // Reads the label from the offline data set in one call; the attribute and
                        // parameter flags it reports are not used further.
                        Types.IAttributeValueBase pValueLabelInterface = this.m_DeviceDriver.TriggerObserve(
                            iLabelObserver,
                            Types.eOnOfflineIdx.Offline,
                            out en_attributeFlags,
                            out en_paramFlags);
                        // Only a single-value attribute yields text; any other value type leaves
                        // the result null.
                        if (pValueLabelInterface != null && pValueLabelInterface is Types.IAttrValueSingleValueBase)
                        {
                            Types.IAttrValueSingleValueBase pValueLabel = (Types.IAttrValueSingleValueBase)pValueLabelInterface;
                            retVal = pValueLabel.GetValueString();
                        }
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Returns null for every name. Single enumeration item labels are served by
        /// GetResourceEnumItem instead.
        /// </summary>
        public int[] GetEnumItems(string strObjectName)
        { return null; }

        /// <summary>
        /// Builds an N-by-3 table of the enabled variable, menu and method items of a menu. Columns
        /// 0 and 2 both hold the item name, and column 1 holds "VAR", "MENU" or "MET". An unknown
        /// name, a non-menu object, a missing item list or a null driver all give a 0-by-3 table,
        /// never null. strModule is not consulted.
        /// </summary>
        public string[,] GetMenuElements(string strModule, string strMenuName)
        {
            string[,] retVal = null;
            // Starting from an empty 0x3 table means every failure path below returns a usable,
            // empty result instead of null.
            retVal = new string[0, 3];

            if (this.m_DeviceDriver != null)
            {
                short iTLOIndex = this.m_DeviceDriver.GetTLOId(strMenuName);
                if (iTLOIndex != (short)DDUIObjectIdx.INVALID)
                {
                    int iValueObserver = 0;
                    // Only menus have an items attribute; a variable or method of that name
                    // produces the empty table.
                    if (this.m_DeviceDriver.GetTLOKind(iTLOIndex) == Types.eTLOKind.eTKMenu)
                    {
                        iValueObserver = this.m_DeviceDriver.GetTLOAttributeId(iTLOIndex, (short)Functions.eAttrMenu.attrMenuItems);
                        if (iValueObserver != 0)
                        {
                            Types.tAttributeFlags en_attributeFlags;
                            Types.tParamFlags en_paramFlags;
                            Types.IAttributeValueBase pValueInterface = this.m_DeviceDriver.TriggerObserve(
                                iValueObserver,
                                Types.eOnOfflineIdx.Offline,
                                out en_attributeFlags,
                                out en_paramFlags);
                            if (pValueInterface != null)
                            {
                                // Unlike the label and description paths, this cast has no type
                                // test, so a non-null value of another type raises
                                // InvalidCastException here.
                                Types.IAttrValueMenuItems pValue = (Types.IAttrValueMenuItems)pValueInterface;
                                if ((pValue != null) && (pValue.GetItemCount() > 0))
                                {

                                    // The first pass only counts rows so the array can be sized
                                    // exactly. Its filter must keep the same items as the filling
                                    // pass below; otherwise rows would be left null or the row
                                    // index would run past the array.
                                    ushort iSize = 0;
                                    for (ushort i=0;i < pValue.GetItemCount(); i++)
                                    {
                                        Types.tListItemFlags listItemFlags = pValue.GetItem_Flags(i, this.m_DeviceDriver, Types.eOnOfflineIdx.Offline);
                                        Types.eTLOKind tloKind = pValue.GetItemAttribute_Kind(i);

                                        // The enabled state is evaluated against offline data,
                                        // like every other read in this class.
                                        if ((listItemFlags & Types.tListItemFlags.it_flags_Enabled) != 0)
                                        {
                                            if ((tloKind == Types.eTLOKind.eTKVariable) || (tloKind == Types.eTLOKind.eTKMenu) || (tloKind == Types.eTLOKind.eTKMethod))
                                            {
                                                iSize++;
                                            }
                                        }
                                    }

                                    // Example: items [enabled variable A, disabled menu B, enabled
                                    // method C, enabled item of another kind] give iSize 2 and the
                                    // rows {A,"VAR",A} and {C,"MET",C}.
                                    retVal = new string[iSize, 3];
                                    if (iSize > 0)
                                    {
                                        // iSize is reused as the next row to write, so rows stay
                                        // packed even when skipped items sit between kept ones.
                                        iSize = 0;
                                        for (ushort i = 0; i < pValue.GetItemCount(); i++)
                                        {
                                            Types.eTLOKind tloKind = pValue.GetItemAttribute_Kind(i);
                                            // The unknown-kind test runs before the flags are
                                            // read, and the switch's default drops any remaining
                                            // kinds. Only the three counted kinds advance the row
                                            // index.
                                            if (tloKind != Types.eTLOKind.eTKUnknown)
                                            {

                                                Types.tListItemFlags listItemFlags = pValue.GetItem_Flags(i, this.m_DeviceDriver, Types.eOnOfflineIdx.Offline);
                                                if ((listItemFlags & Types.tListItemFlags.it_flags_Enabled) != 0)
                                                {
                                                    switch (tloKind)
                                                    {
                                                        case Types.eTLOKind.eTKVariable:
                                                            retVal[iSize, 0] = pValue.GetItemAttribute_Name(i);
                                                            retVal[iSize, 1] = "VAR";
                                                            retVal[iSize, 2] = pValue.GetItemAttribute_Name(i);
                                                            iSize++;
                                                            break;
                                                        case Types.eTLOKind.eTKMenu:
                                                            retVal[iSize, 0] = pValue.GetItemAttribute_Name(i);
                                                            retVal[iSize, 1] = "MENU";
                                                            retVal[iSize, 2] = pValue.GetItemAttribute_Name(i);
                                                            iSize++;
                                                            break;
                                                        case Types.eTLOKind.eTKMethod:
                                                            retVal[iSize, 0] = pValue.GetItemAttribute_Name(i);
                                                            retVal[iSize, 1] = "MET";
                                                            retVal[iSize, 2] = pValue.GetItemAttribute_Name(i);
                                                            iSize++;
                                                            break;
                                                        default:
                                                            break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the help text of a named variable, menu or method from offline data. It returns
        /// null when the driver is missing, the name is unknown, the object has another kind, or
        /// the value is not a string parameter. strScope is not consulted, so license keys are not
        /// served here.
        /// </summary>
        public string GetResourceDescription(string strScope, string strObjectName)
        {
            string retVal = null;
            if (this.m_DeviceDriver != null)
            {
                short iTLOIndex = this.m_DeviceDriver.GetTLOId(strObjectName);
                if (iTLOIndex != (short)DDUIObjectIdx.INVALID)
                {
                    int iValueObserver = 0;
                    switch (this.m_DeviceDriver.GetTLOKind(iTLOIndex))
                    {
                        case Types.eTLOKind.eTKVariable:
                            iValueObserver = this.m_DeviceDriver.GetTLOAttributeId(iTLOIndex, (short)Functions.eAttrVariable.Help);
                            break;
                        case Types.eTLOKind.eTKMenu:
                            iValueObserver = this.m_DeviceDriver.GetTLOAttributeId(iTLOIndex, (short)Functions.eAttrMenu.attrMenuHelp);
                            break;
                        case Types.eTLOKind.eTKMethod:
                            iValueObserver = this.m_DeviceDriver.GetTLOAttributeId(iTLOIndex, (short)Functions.eAttrMethod.attrMethodHelp);
                            break;
                    }
                    if (iValueObserver != 0)
                    {
                        Types.tAttributeFlags en_attributeFlags;
                        Types.tParamFlags en_paramFlags;
                        Types.IAttributeValueBase pValueInterface = this.m_DeviceDriver.TriggerObserve(
                            iValueObserver,
                            Types.eOnOfflineIdx.Offline,
                            out en_attributeFlags,
                            out en_paramFlags);
                        // Help text must arrive as a string parameter value, which is a different
                        // interface from the single-value type that GetResourceLabel accepts.
                        if ((pValueInterface != null) && (pValueInterface is Types.IParamValueString))
                        {
                            Types.IParamValueString pValue = (Types.IParamValueString)pValueInterface;
                            retVal = pValue.GetValueString();
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Needs no driver: the given root menu is returned as a one-element array, so "Main" gives
        /// ["Main"].
        /// </summary>
        public string[] GetRootMenus(string strRootMenu)
        {
            string[] rootMenus = new string[1];
            rootMenus[0] = strRootMenu;
            return rootMenus;
        }

        /// <summary>
        /// Resolves the label of one enumeration entry of a variable; iIndex is matched against the
        /// entries' values, not their positions. It returns null when the driver is missing, the
        /// object is not a variable, the enumeration list is missing, no entry has that value, or
        /// the entry's label is not a string id.
        /// </summary>
        public string GetResourceEnumItem(string strScope, string strObjectName, uint iIndex)
        {
            string retVal = null;
            if (this.m_DeviceDriver != null)
            {
                short iTLOIndex = this.m_DeviceDriver.GetTLOId(strObjectName);
                if (iTLOIndex != (short)DDUIObjectIdx.INVALID)
                {
                    int iValueObserver = 0;
                    switch (this.m_DeviceDriver.GetTLOKind(iTLOIndex))
                    {
                        case Types.eTLOKind.eTKVariable:
                            iValueObserver = this.m_DeviceDriver.GetTLOAttributeId(iTLOIndex, (short)Functions.eAttrVariable.Enums);
                            break;
                    }
                    if (iValueObserver != 0)
                    {
                        Types.tAttributeFlags en_attributeFlags;
                        Types.tParamFlags en_paramFlags;
                        Types.IAttributeValueBase pValueInterface = this.m_DeviceDriver.TriggerObserve(
                            iValueObserver,
                            Types.eOnOfflineIdx.Offline,
                            out en_attributeFlags,
                            out en_paramFlags);
                        if ((pValueInterface != null) && (pValueInterface is Types.IAttrValueEnumList))
                        {
                            Types.IAttrValueEnumList pValueEnumList = (Types.IAttrValueEnumList)pValueInterface;
                            // Linear search: the first entry whose value equals iIndex wins, and
                            // the break ends the search even if that entry's label could not be
                            // read. For example, entry values {0, 1, 5} with iIndex 5 select the
                            // third entry, while iIndex 2 matches none.
                            for (ushort iItem = 0; iItem < pValueEnumList.GetItemCount(); iItem++)
                            {
                                if (pValueEnumList.GetItem_Value(iItem) == iIndex)
                                {
                                    // Each enumeration entry stores its label as a further
                                    // attribute id, which needs its own offline read.
                                    Types.IAttributeValueBase pEnumItemValueInterface = this.m_DeviceDriver.TriggerObserve(
                                        pValueEnumList.GetItem_Label(iItem),
                                        Types.eOnOfflineIdx.Offline,
                                        out en_attributeFlags,
                                        out en_paramFlags);
                                    if ((pEnumItemValueInterface != null) && (pEnumItemValueInterface is Types.IAttrValueStringId))
                                    {
                                        Types.IAttrValueStringId pEnumItemValue = (Types.IAttrValueStringId)pEnumItemValueInterface;
                                        retVal = pEnumItemValue.GetValue();
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return retVal;
        }
        #endregion
    }
}
