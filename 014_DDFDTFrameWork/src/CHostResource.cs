using System;
using System.Collections.Generic;
using CWGenericBase;
using DeviceDriverAccess;
using Types;

namespace DDFDTFrameWork
{
    /// <summary>
    /// Implements the ICompResource interface for the access to local and global resource items
    /// </summary>
    public class CHostResource : ICompResource
    {
        /// <summary>
        /// const string for resource scope
        /// </summary>
        internal const string _cstrGlobal = "GLOBAL";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelFunctionOnline = "LabelFunctionOnline";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelFunctionObserve = "LabelFunctionObserve";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelFunctionDiagnosis = "LabelFunctionDiagnosis";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelFunctionStatus = "LabelFunctionStatus";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelFunctionAboutDefault = "LabelFunctionAboutDefault";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelFunctionAboutHelp = "LabelFunctionAboutHelp";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelFunctionPrintOfflineParam = "LabelFunctionPrintOfflineParam";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelFunctionPrintOnlineParam = "LabelFunctionPrintOnlineParam";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelProgressBarPrintMessage = "LabelProgressBarPrintMessage";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelNotLicensedInstantiation = "LabelNotLicensedInstantiation";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelNotLicensedOnlineOperation = "LabelNotLicensedOnlineOperation";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelNotLicensedSaveOperation = "LabelNotLicensedSaveOperation";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelNotLicensedPrintOperation = "LabelNotLicensedPrintOperation";
        /// <summary>
        /// const string LABEL command attribute
        /// </summary>
        internal const string _cstrLabelNotLicensedModule = "LabelNotLicensedModule";
        /// <summary>
        /// const string for license status default
        /// </summary>
        private const string _cstrLicenseStatusDefault = "DTM not qualified for this environment";
        /// <summary>
        /// const string for license status test
        /// </summary>
        private const string _cstrLicenseStatusTest = "Test DTM";
        /// <summary>
        /// const string for license status online
        /// </summary>
        private const string _cstrLicenseStatusOnline = "Online License";
        /// <summary>
        /// const string for not licensed instantiation
        /// </summary>
        internal const string _cstrNotLicensedInstantiation = "Instantiation failed: No valid license.";
        /// <summary>
        /// const string for not licensed online operation
        /// </summary>
        internal const string _cstrNotLicensedOnlineOperation = "Online operation is not licensed";
        /// <summary>
        /// const string for not licensed save operation
        /// </summary>
        internal const string _cstrNotLicensedSaveOperation = "Save operation is not licensed";
        /// <summary>
        /// const string for not licensed print operation
        /// </summary>
        internal const string _cstrNotLicensedPrintOperation = "Print operation is not licensed";
        /// <summary>
        /// const string for not licensed module start
        /// </summary>
        internal const string _cstrNotLicensedModule = "Starting this module is not licensed";
        /// <summary>
        /// DeviceDriver object
        /// </summary>
        private IDeviceDriver _DeviceDriver;
        /// <summary>
        /// Device driver object property
        /// </summary>
        public IDeviceDriver DeviceDriver
        {
            set { _DeviceDriver = value; }
            get { return _DeviceDriver; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CHostResource()
        {
        }

        /// <summary>
        /// Release resource object
        /// </summary>
        public void Release()
        {
            // Dropping the driver reference makes every later lookup in this class return null, or
            // an empty menu array, instead of querying a released driver.
            _DeviceDriver = null;
        }

        /// <summary>
        /// Get label of resource (implementation of ICompResource interface)
        /// </summary>
        /// <param name="strScope">The scope of the element, either GLOBAL/Table_Name</param>
        /// <param name="strObjectName">The requested resource element</param>
        /// <returns>The requested resource element label or null</returns>
        public string GetResourceLabel(string strScope, string strObjectName)
        {
            // Null is the answer for an unknown license key, an unknown object name, an
            // unsupported TLO kind, or a failed observe.
            string strResourceLabel = null;

            // License texts come from the constants in this class and never touch the device
            // driver, so they stay available while no driver is set.
            if(strScope == "__LICENSE") //license status is requested
            {
                switch (strObjectName)
                {
                    case "__ONLINE_LICENSE_STATUS_LABEL": //license status online requested
                        strResourceLabel = _cstrLicenseStatusOnline;
                        break;
                    case "__TEST_LICENSE_STATUS_LABEL": //license status test requested
                        strResourceLabel = _cstrLicenseStatusTest;
                        break;
                    case "__DEFAULT_LICENSE_STATUS_LABEL": //license status default requested
                        strResourceLabel = _cstrLicenseStatusDefault; //use default
                        break;

                    case _cstrLabelNotLicensedInstantiation:
                        strResourceLabel = _cstrNotLicensedInstantiation;
                        break;
                    case _cstrLabelNotLicensedOnlineOperation:
                        strResourceLabel = _cstrNotLicensedOnlineOperation;
                        break;
                    case _cstrLabelNotLicensedSaveOperation:
                        strResourceLabel = _cstrNotLicensedSaveOperation;
                        break;
                    case _cstrLabelNotLicensedPrintOperation:
                        strResourceLabel = _cstrNotLicensedPrintOperation;
                        break;
                    case _cstrLabelNotLicensedModule:
                        strResourceLabel = _cstrNotLicensedModule;
                        break;
                        
                }
            }
            else if (_DeviceDriver != null) //Device driver is set
            {
                //First, get the TLO id for the requested resource element 
                short iTLOId = _DeviceDriver.GetTLOId(strObjectName); 
                // A TLO id of zero means the name was not found, and the method then returns null.
                if (iTLOId != (short)0x00)
                {
                    int iId = 0; //declare attribute id

                    //switch for the TLO kind
                    switch (_DeviceDriver.GetTLOKind(iTLOId))
                    {
                        case eTLOKind.eTKVariable : //the TLO represents a Parameter or Parameter-List
                            iId = _DeviceDriver.GetTLOAttributeId(iTLOId, (short)Functions.eAttrVariable.Label); //get the Attribute id of the Label of the Parameter
                            break;

                        case eTLOKind.eTKMethod : //the TLO represents a Method
                            iId = _DeviceDriver.GetTLOAttributeId(iTLOId, (short)Functions.eAttrMethod.attrMethodLabel); //get the Attribute id of the Label of the Method
                            break;

                        case eTLOKind.eTKMenu : //the TLO represents a Menu
                            iId = _DeviceDriver.GetTLOAttributeId(iTLOId, (short)Functions.eAttrMenu.attrMenuLabel); //get the Attribute id of the Label of the Menu
                            break;
                    }

                    // An attribute id stays zero for any TLO kind other than parameter, method or
                    // menu, and also when the kind has no label attribute.
                    if (iId != 0x00)  //an Attribute id was found
                    {
                        //trigger observe the Label Attribute
                        IAttributeValueBase vRetVal;
                        tAttributeFlags iAttrFlags = 0;
                        tParamFlags iParamFlags = 0;
                        // Labels are always read from the online value index; the returned flags
                        // are ignored.
                        vRetVal = _DeviceDriver.TriggerObserve(iId, eOnOfflineIdx.online, out iAttrFlags, out iParamFlags);
                        if (vRetVal != null) //observe was Ok
                        {
                            // Only single value attributes yield a label here; any other value
                            // type leaves the result null.
                            if (vRetVal is IAttrValueSingleValueBase) //Generic interface for single value attribute 
                            {
                                IAttrValueSingleValueBase IVal = (IAttrValueSingleValueBase)vRetVal;
                                strResourceLabel = IVal.GetValueString();
                            }
                        }
                    }                    
                }
            }
            return strResourceLabel;
        }

        /// <summary>
        /// Get Enum items of resource (implementation of ICompResource interface)
        /// </summary>
        /// <param name="strObjectName"></param>
        /// <returns>Enum item list or null</returns>
        public int[] GetEnumItems(string strObjectName)
        {
            int[] arrEnumItems=null;

            return arrEnumItems;
        }

        /// <summary>
        /// Get Menu Items from a given resource (implementation of ICompResource interface)
        /// </summary>
        /// <param name="strModule"></param>
        /// <param name="strMenuName"></param>
        /// <returns>Menu item list or null</returns>
        public string[,] GetMenuElements(string strModule, string strMenuName)
        {
            string[,] strMenuElements = null;

            // Callers always get a non-null array with three columns: an empty 0x3 array when the
            // driver, the menu or its items are missing.
            strMenuElements = new string[0, 3]; //set initial a zero dimension two dimensional array

            if (_DeviceDriver != null) //Device driver is set
            {
                short iTLOId = _DeviceDriver.GetTLOId(strMenuName);//try to get TLO id for the requested menu
                if (iTLOId != (short)0x00)  //was found
                {
                    int IAttrId = 0;
                    // Only menu TLOs are expanded; a name that resolves to a parameter or method
                    // yields the empty array.
                    if (_DeviceDriver.GetTLOKind(iTLOId) == eTLOKind.eTKMenu)
                    {
                        IAttrId = _DeviceDriver.GetTLOAttributeId(iTLOId, (short)Functions.eAttrMenu.attrMenuItems); //try to get Attribute id for the Menu items

                        if (IAttrId != 0) //attribute was found
                        {
                            //TriggerObserve the value of the Menu
                            IAttributeValueBase vRetVal;
                            tAttributeFlags iAttrFlags = 0;
                            tParamFlags iParamFlags = 0;
                            vRetVal = _DeviceDriver.TriggerObserve(IAttrId, eOnOfflineIdx.online, out iAttrFlags, out iParamFlags);
                            if (vRetVal != null) //observe was Ok
                            {
                                // The direct cast throws InvalidCastException if the observed
                                // value is not a menu item list, so the null check below only
                                // covers a null cast result.
                                IAttrValueMenuItems IMenuList = (IAttrValueMenuItems)vRetVal;
                                if (IMenuList != null)
                                {
                                    if (IMenuList.GetItemCount() > 0) //there are items in the menu
                                    {
                                        // The first pass only counts items so the array can be
                                        // sized exactly before the second pass fills it.
                                        short iCount = 0;

                                        for (ushort i = 0; i < IMenuList.GetItemCount(); i++)
                                        {
                                            tListItemFlags iListItemFlags = IMenuList.GetItem_Flags(i, _DeviceDriver, eOnOfflineIdx.online);
                                            eTLOKind iElementType = IMenuList.GetItemAttribute_Kind(i);

                                            // Visibility is evaluated per item against the driver,
                                            // so it can change between calls.
                                            if ((iListItemFlags & tListItemFlags.it_flags_Enabled) > 0) //visible item
                                            {
                                                if (iElementType == eTLOKind.eTKVariable || iElementType == eTLOKind.eTKMenu || iElementType == eTLOKind.eTKMethod)
                                                {
                                                    iCount++;
                                                }
                                            }
                                        }
                                        // Each row holds the item name, a kind tag (VAR, MENU or
                                        // MET) and the name again; for example, two visible
                                        // parameters and one hidden method give a 2x3 array.
                                        strMenuElements = new string[iCount, 3]; //set new size of two dimensional array


                                        if (iCount > 0)
                                        {
                                            iCount = 0;
                                            for (ushort i = 0; i < IMenuList.GetItemCount(); i++)
                                            {
                                                eTLOKind iElementType = IMenuList.GetItemAttribute_Kind(i);
                                                // This second pass must apply the same visibility
                                                // and kind filter as the counting pass, or the row
                                                // index would run past the array size. The flags are
                                                // read again here, so visibility has to stay stable
                                                // between the two passes.
                                                if (iElementType != eTLOKind.eTKUnknown)
                                                {
                                                    tListItemFlags iListItemFlags = IMenuList.GetItem_Flags(i, _DeviceDriver, eOnOfflineIdx.online);
                                                    if ((iListItemFlags & tListItemFlags.it_flags_Enabled) > 0) //visible item
                                                    {
                                                        switch (iElementType)
                                                        {
                                                            case eTLOKind.eTKVariable:
                                                                strMenuElements[iCount, 0] = IMenuList.GetItemAttribute_Name(i);
                                                                strMenuElements[iCount, 1] = "VAR";
                                                                strMenuElements[iCount, 2] = IMenuList.GetItemAttribute_Name(i);
                                                                iCount = (short)(iCount + 1);
                                                                break;

                                                            case eTLOKind.eTKMenu:
                                                                strMenuElements[iCount, 0] = IMenuList.GetItemAttribute_Name(i);
                                                                strMenuElements[iCount, 1] = "MENU";
                                                                strMenuElements[iCount, 2] = IMenuList.GetItemAttribute_Name(i);
                                                                iCount = (short)(iCount + 1);
                                                                break;

                                                            case eTLOKind.eTKMethod:
                                                                strMenuElements[iCount, 0] = IMenuList.GetItemAttribute_Name(i);
                                                                strMenuElements[iCount, 1] = "MET";
                                                                strMenuElements[iCount, 2] = IMenuList.GetItemAttribute_Name(i);
                                                                iCount = (short)(iCount + 1);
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
            }
            return strMenuElements;
        


        }

        /// <summary>
        /// Get description of resource (implementation of ICompResource interface)
        /// </summary>
        /// <param name="strScope">The scope of the element, either GLOBAL/Table_Name</param>
        /// <param name="strObjectName">The requested resource element</param>
        /// <returns>The resource element description or null</returns>
        public string GetResourceDescription(string strScope, string strObjectName)
        {

            // This mirrors GetResourceLabel but reads the description attribute, and it has no
            // license scope branch.
            string strResourceDescription = null;

            if (_DeviceDriver != null) //Device driver is set
            {
                //First, get the TLO id for the requested resource element 
                short iTLOId = _DeviceDriver.GetTLOId(strObjectName); 
                if (iTLOId != (short)0x00)
                {
                    int iId = 0; //declare attribute id

                    //switch for the TLO kind
                    switch (_DeviceDriver.GetTLOKind(iTLOId))
                    {
                        case eTLOKind.eTKVariable : //the TLO represents a Parameter or Parameter-List
                            iId = _DeviceDriver.GetTLOAttributeId(iTLOId, (short)Functions.eAttrVariable.Help); //get the Attribute id of the Description of the Parameter
                            break;

                        case eTLOKind.eTKMethod : //the TLO represents a Method
                            iId = _DeviceDriver.GetTLOAttributeId(iTLOId, (short)Functions.eAttrMethod.attrMethodHelp); //get the Attribute id of the Description of the Method
                            break;

                        case eTLOKind.eTKMenu : //the TLO represents a Menu
                            iId = _DeviceDriver.GetTLOAttributeId(iTLOId, (short)Functions.eAttrMenu.attrMenuHelp); //get the Attribute id of the Description of the Menu
                            break;
                    }

                    if (iId != 0x00)  //an Attribute id was found
                    {
                        //trigger observe the Description Attribute
                        IAttributeValueBase vRetVal;
                        tAttributeFlags iAttrFlags = 0;
                        tParamFlags iParamFlags = 0;
                        vRetVal = _DeviceDriver.TriggerObserve(iId, eOnOfflineIdx.online, out iAttrFlags, out iParamFlags);
                        if (vRetVal != null) //observe was Ok
                        {
                            //check the attribute type - must be a Parameter Type
                            if (vRetVal is IParamValueString) //Generic interface for string parameter 
                            {
                                IParamValueString IVal = (IParamValueString)vRetVal;
                                strResourceDescription = IVal.GetValueString();
                            }
                        }
                    }                    
                }
            }
            return strResourceDescription;


        }

        /// <summary>
        /// Get array of roots resource (implementation of ICompResource interface)
        /// </summary>
        /// <param name="strRootMenu">Root menu</param>
        /// <returns>Array of roots or null</returns>
        public string[] GetRootMenus(string strRootMenu)
        {
            // This always returns a one-element array that echoes the given root, even when the
            // argument is null.
            string[] strMenuArray = new string[1];
            strMenuArray[0] = strRootMenu;
            return strMenuArray;
        }

        /// <summary>
        /// Get requested ENUM resource of resource element (implementation of ICompResource interface)
        /// </summary>
        /// <param name="strScope">The scope of the element, either GLOBAL/Table_Name</param>
        /// <param name="strObjectName">The parameter name</param>
        /// <param name="iIndex">The enum index</param>
        /// <returns>The requested enum resource or null</returns>
        public string GetResourceEnumItem(string strScope, string strObjectName, uint iIndex)
        {
            string strResourceEnumItem = null;

            if (_DeviceDriver != null) //Device driver is set
            {
                //First, get the TLO id for the requested resource element 
                short iTLOId = _DeviceDriver.GetTLOId(strObjectName); 
                if (iTLOId != (short)0x00)
                {
                    eTLOKind GotKind = _DeviceDriver.GetTLOKind(iTLOId);
                    if (GotKind == eTLOKind.eTKVariable) //its a parameter
                    {
                        int gotAttrId = 0; //declare attribute id
                        gotAttrId = _DeviceDriver.GetTLOAttributeId(iTLOId, (short)Functions.eAttrVariable.Enums); //get the Attribute id of EnumValues parameter
                        if (gotAttrId != 0) //attribute was found
                        {
                            //TriggerObserve the value of the EnumValue attribute
                            IAttributeValueBase vRetVal;
                            tAttributeFlags iAttrFlags = 0;
                            tParamFlags iParamFlags = 0;
                            vRetVal = _DeviceDriver.TriggerObserve(gotAttrId, eOnOfflineIdx.online, out iAttrFlags, out iParamFlags);
                            // The enum list is searched by item value, not by position, so iIndex
                            // is the enumeration value the device uses.
                            if (vRetVal != null && vRetVal is IAttrValueEnumList) //observe was Ok
                            {
                                IAttrValueEnumList IEnumList = (IAttrValueEnumList)vRetVal;
                                for (ushort i = 0; i < IEnumList.GetItemCount(); i++)
                                {
                                    if (IEnumList.GetItem_Value(i) == iIndex) //found index
                                    {
                                        iAttrFlags = 0;
                                        iParamFlags = 0;
                                        // The enum item label is held as a separate attribute id,
                                        // so a second observe is needed to resolve its text.
                                        vRetVal = _DeviceDriver.TriggerObserve(IEnumList.GetItem_Label(i), eOnOfflineIdx.online, out iAttrFlags, out iParamFlags);
                                        if (vRetVal != null) //observe was Ok
                                        {
                                            //check the attribute type - must be a string id
                                            if (vRetVal is IAttrValueStringId) //Generic interface for string id attribute 
                                            {
                                                IAttrValueStringId IVal = (IAttrValueStringId)vRetVal;
                                                strResourceEnumItem = IVal.GetValue();
                                            }
                                        }
                                        // The search stops at the first matching value; if a value
                                        // appears twice, only the first entry's label is used.
                                        break;
                                    }
                                }


                            }
                        }
                    }
                }
            }
            return strResourceEnumItem;
        }
    }
}
