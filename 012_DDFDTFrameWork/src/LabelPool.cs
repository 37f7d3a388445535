using System;
using System.Collections;
using DeviceDriverAccess;

namespace DDFDTFrameWork
{
    /// <summary>
    /// This class provides labels with multilanguage support
    /// </summary>
    public class LabelPool
    {
        #region private members

        /// <summary>
        /// Maps attribute id to label text.
        /// </summary>
        private Hashtable _labels = null;
        /// <summary>
        /// Maps TLO to attribute id; Release uses its values to stop observing.
        /// </summary>
        private Hashtable _attrIds = null;

        private IDeviceDriver _deviceDriver = null; // This is a reference to the device driver object that is hosting the UI

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor of the LabelPool object
        /// </summary>
        /// <param name="deviceDriver">Reference to device driver object</param>
        public LabelPool(IDeviceDriver deviceDriver)
        {
            _deviceDriver = deviceDriver;

            _labels = new Hashtable();
            _attrIds = new Hashtable();
        }

        #endregion

        #region Release

        /// <summary>
        /// Stop observing all LabelId attributes and remove the device driver reference
        /// </summary>
        public void Release()
        {
            // The reference is cleared before the observers stop, so lookups made during release
            // see no driver.
            IDeviceDriver oldD = _deviceDriver;
            _deviceDriver = null;
            if (oldD != null)
            {
                foreach (int id in _attrIds.Values)
                {
                    if (id != (int)DDUIObjectIdx.INVALID)
                    {
                        oldD.StopObserve(id, Types.eOnOfflineIdx.online, OnLabelUpdate);
                    }
                }
                oldD = null;
            }
        }

        #endregion

        #region private functions

        /// <summary>
        /// Observe certain TLO through this LabelPool
        /// </summary>
        /// <param name="en">TLO name</param>
        internal void StartObservingLabel(DeviceDriver.enumTLO en)
        {
            int iExistingAttrID = (int)DDUIObjectIdx.INVALID;
            // Observes the menu-label attribute online. Nothing is cached when the id is invalid
            // or the value is not a string id.
            Types.IAttributeValueBase label = StartAttributeObserving(en.ToString(), OnLabelUpdate, Types.eOnOfflineIdx.online, (short)Functions.eAttrMenu.attrMenuLabel, out iExistingAttrID);
            if (label != null && label is Types.IAttrValueStringId)
            {
                Types.IAttrValueStringId stringIdLabel = (Types.IAttrValueStringId)label;
                // Hashtable.Add throws on a duplicate key, so observing the same TLO twice throws.
                this._labels.Add(iExistingAttrID, stringIdLabel.GetValueString());
                this._attrIds.Add(en, iExistingAttrID);
            }
        }
        /// <summary>
        /// Get default label for TLO or default value in case of observing attribute was unsuccessful
        /// </summary>
        /// <param name="labelId">TLO identifier</param>
        /// <returns>Label or "#TLO name#"</returns>
        internal string Text(DeviceDriver.enumTLO labelId)
        {
            // Falls back to "#name#", for example "#var_dtm_item_list#", when no label is cached.
            string s = null;
            if (_attrIds.ContainsKey(labelId))
            {
                int iID = (int)_attrIds[labelId];
                if (_labels.ContainsKey(iID))
                {
                    s = _labels[iID].ToString();
                }
            }
            if (s == null)
            {
                // if the text is missing, return a default text; the device driver should provide the text  
                s = "#" + labelId.ToString() + "#";
            }
            return s;
        }
        /// <summary>
        /// Function registers observer and returns the data
        /// </summary>
        /// <param name="strVarName">Identifier name</param>
        /// <param name="Callback">Observer reference</param>
        /// <param name="onoffline">online/offline attribute (label is usually only online)</param>
        /// <param name="attrType">Attribute type (for example attrMenuLabel)</param>
        /// <param name="iAttrId">Id of the observed attribute that is returned for FIN</param>
        /// <returns>Attribute Interface pointer</returns>
        private Types.IAttributeValueBase StartAttributeObserving(string strVarName, Types.tObserverCallBack Callback, Types.eOnOfflineIdx onoffline, short attrType, out int iAttrId)
        {
            Types.tAttributeFlags en_attributeFlags;
            Types.tParamFlags en_paramFlags;
            Types.IAttributeValueBase pValueInterface = null;

            iAttrId = GetAttribute(strVarName, attrType);
            if (iAttrId != (int)DDUIObjectIdx.INVALID)
            {
                // This does not check _deviceDriver for null, but GetAttribute already returns
                // INVALID when the driver is null.
                pValueInterface =
                    _deviceDriver.StartObserve(
                                   iAttrId,
                                   onoffline,
                                   Callback,
                                   out en_attributeFlags,
                                   out en_paramFlags);
            }
            return pValueInterface;
        }
        /// <summary>
        /// Get attribute identifier from the device driver.
        /// </summary>
        /// <param name="variableName">Variable name</param>
        /// <param name="attr">Attribute name</param>
        /// <returns>Attribute identifier</returns>
        private int GetAttribute(string variableName, short attr)
        {
            int iAttrId = (int)DDUIObjectIdx.INVALID;
            IDeviceDriver device = _deviceDriver;
            if (device != null)
            {
                short iLabelTLO = device.GetTLOId(variableName);
                if (iLabelTLO != (short)DDUIObjectIdx.INVALID)
                {
                    iAttrId = device.GetTLOAttributeId(iLabelTLO, attr);
                }
            }
            return iAttrId;
        }

        /// <summary>
        /// Observe callback
        /// This function is invoked whenever the observed attribute value changes
        /// </summary>
        /// <param name="pValue">New attribute value</param>
        /// <param name="enAttrflags">Attribute flags</param>
        /// <param name="enParamflags">Parameter flags</param>
        /// <param name="Attr">Id of the observed attribute</param>
        /// <param name="enStatus">online/offline attribute</param>
        private void OnLabelUpdate(Types.IAttributeValueBase pValue, Types.tAttributeFlags enAttrflags, Types.tParamFlags enParamflags, int Attr, Types.eOnOfflineIdx enStatus)
        {
            // Updates only attributes registered through StartObservingLabel; other ids and
            // non-string values are ignored.
            if (_labels.ContainsKey(Attr))
            {
                if (pValue is Types.IAttrValueStringId)
                {
                    this._labels[Attr] = ((Types.IAttrValueStringId)pValue).GetValueString();
                }
            }
        }
        #endregion
    }
}
