/*
 * A one-byte enumerated value that, while observed online, also keeps the instrument item list
 * attribute under observation so it can be read later. On a set, a change from the value equal to
 * en_network_access_mode_open to the one equal to en_network_access_mode_whitelist first shows an
 * Ok/Cancel message box. The message box lists the channel 0 instruments whose whitelist status is
 * absent or inactive, built by GetListOfNotJoinedDevices from that list. Only an Ok answer passes
 * the value on to the base SetValue.
 */
namespace DeviceDriver
{
    using ZenbeFen.Wgw.Pf.Serializable;
    using System;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using Types;

    /// <summary>
    /// CAttrVarValueEnum1NetworkAccessMode
    /// 
    /// gateway as Access permission of device
    /// network_access_mode
    /// </summary>
    public class CAttrVarValueEnum1NetworkAccessMode : CAttrVarValue, IAttrValueEnum1
    {
        #region Fields

        /// <summary>
        /// Set only by StartObserve when online and read by GetListOfNotJoinedDevices; while it is
        /// null the dialog's device list stays empty.
        /// </summary>
        private CAttrVarValue _valueInstrumentList = null;

        #endregion

        #region Constructors

        public CAttrVarValueEnum1NetworkAccessMode(byte Value)
            : base(Value)
        {
        }

        public CAttrVarValueEnum1NetworkAccessMode(CAttrVarValueEnum1NetworkAccessMode src)
            : base(src)
        {
        }

        #endregion Constructors

        #region Methods

        public override CAttr Copy()
        {
            return new CAttrVarValueEnum1NetworkAccessMode(this);
        }

        public override int ByteSize
        {
            get { return 1; }
        }

        public override byte[] GetValueBytes()
        {
            byte[] bytes = new byte[1];
            bytes[0] = Convert.ToByte(this._value);
            return bytes;
        }

        public override void StartObserve(int iAttrId, tObserverCallBack observer)
        {
            if (OnOffline == eOnOfflineIdx.online)
            {
                // The list is observed with a null callback, so nothing here reacts to its
                // changes; its string is read only when the dialog text is built.
                _valueInstrumentList = DataBase.GetAttrVarValue(eOnOfflineIdx.online, DataBase.GetTLOId(enumTLO.var_instrument_item_list.ToString()));		// Get an instrument list update
                _valueInstrumentList.StartObserve(_valueInstrumentList.AttrId, null);
            }

            base.StartObserve(iAttrId, observer);
        }

        public override void StopObserve(int iAttrId, tObserverCallBack observer)
        {
            // Relies on an earlier online StartObserve having set _valueInstrumentList, since
            // nothing else assigns it.
            if (OnOffline == eOnOfflineIdx.online)
            {
                _valueInstrumentList.StopObserve(_valueInstrumentList.AttrId, null);
            }

            base.StopObserve(iAttrId, observer);
        }

        public override bool SetValueBytes(byte[] bytes, ref int iStartIndex)
        {
            bool bRes = false;
            // Needs one byte at iStartIndex; for example a 3-byte buffer accepts iStartIndex 2 and
            // moves it to 3, but rejects iStartIndex 3 and leaves the index unchanged.
            if (bytes.Length >= (iStartIndex + this.ByteSize))
            {
                // A constant keeps its value, yet the index still advances below so later fields
                // in the same buffer are read at the right offset.
                if (this.Constant == false)
                {
                    if (bytes[iStartIndex] != ((IAttrValueUnsignedInteger1)this).GetValue())
                        this._bValueChanged = true;

                    this._value = bytes[iStartIndex];
                }

                iStartIndex += this.ByteSize;
                bRes = true;
            }
            return bRes;
        }

        public override void SetValue(object value, tSetValueCallBack callBack)
        {
            bool setValueAllowed = true;

            // Check for special transition that requires a confirmation dialog
            if (OnOffline == eOnOfflineIdx.online &&
                    Convert.ToByte(this._value) == (byte)DataBase.GetValue(enumTLO.en_network_access_mode_open) &&
                    Convert.ToByte(value) == (byte)DataBase.GetValue(enumTLO.en_network_access_mode_whitelist))
            {
                // SecurityElement.Escape is applied to the whole assembled message, device tags
                // included, so XML special characters in tags are escaped.
                SDKTYPELIBLib.enumSDKMessageBoxButton sendReq = (DataBase.SDKManager as SDKTYPELIBLib.ISDKUserInteraction).MessageBox(DataBase.ModuleID,
                    System.Security.SecurityElement.Escape(CAttrVarLabel.LangText("WhiteListMode will be enabled, only specified devices listed in WhiteList will be able to join or re-join.\r\nThe following devices are not part of the WhiteList:\r\n|de|WhiteList-Modus wird aktiviert, nur angegebene Geräte, die in der WhiteList gelistet sind, können sich verbinden oder neu verbinden.\r\nDie folgenden Geräte sind nicht Teil der WhiteList:\r\n|jp|ホワイトリストモードはオンになり、ホワイトリストの中にリストされている特定のデバイスのみが接続もしくは再接続ができるでしょう。\r\n下記のデバイスはホワイトリストの一部ではありません。:\r\n", DataBase.LanguageId)
                    + GetListOfNotJoinedDevices()
                    + CAttrVarLabel.LangText("\r\nPress Ok to confirm.|de|\r\nDrücken Sie zur Bestätigung Ok.|jp|\r\n確認するためにokを押してください。", DataBase.LanguageId)),
                    SDKTYPELIBLib.enumSDKMessageBoxTypes.msgbox_User, SDKTYPELIBLib.enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_OkCancel, SDKTYPELIBLib.enumSDKMessageBoxButton.enumSDKMsgBtn_Ok);
                // Cancel or any other button leaves setValueAllowed false and the stored value
                // unchanged.
                setValueAllowed = (sendReq == SDKTYPELIBLib.enumSDKMessageBoxButton.enumSDKMsgBtn_Ok);		// Yes dialog
            }

            if (setValueAllowed)
            {
                base.SetValue(value, callBack);
            }
            else
            {
                // On a refused change the caller's callback is still invoked with this unchanged
                // value, so the caller is told the set is done; any exception it throws is
                // swallowed.
                if (callBack != null)
                {
                    try
                    {
                        callBack(this, ParamFlags, AttrId, OnOffline);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        #region IAttrValueEnum1 Members

        public virtual byte GetValue()
        {
            return Convert.ToByte(this._value);
        }

        #endregion

        #region Test Methods

        protected override bool CheckValueType(object value)
        {
            // Accepts a byte, or an int from 0 to 255; an int 256 or any other numeric type such
            // as short or long is rejected.
            bool bRes = (value.GetType() == typeof(byte))
            || ((value.GetType() == typeof(int))
            && ((int)value >= 0)
            && ((int)value <= 255));
            return bRes;
        }

        protected override bool CheckValueRange(object value, CAttrVarValue lowerRange, CAttrVarValue upperRange)
        {
            bool bRes = true;
            uint uiValue = 0;
            try
            {
                // A value that cannot convert to an unsigned 32-bit integer, such as a negative
                // number or non-numeric text, fails the range check.
                uiValue = Convert.ToUInt32(value);
            }
            catch
            {
                bRes = false;
            }

            if (bRes)
            {
                CAttrVarEnums enums = DataBase.GetAttrUnsafe(CDataBase.TLOAttrTypeId2AttrId(CDataBase.AttrId2TloId(this.AttrId), (int)DeviceDriverAccess.Functions.eAttrVariable.Enums), this.OnOffline) as CAttrVarEnums;
                // When no enumeration list is found for this attribute, any convertible value
                // passes; otherwise a value absent from the list fails.
                if (enums != null)
                {
                    bRes = false;
                    for (ushort i = 0; i < enums.GetItemCount(); i++)
                    {
                        if (enums.GetItem_Value(i) == uiValue)
                        {
                            bRes = ((enums.GetItem_Flags(i, null, eOnOfflineIdx.Offline) & tListItemFlags.it_flags_Disabled) != 0);
                            break;
                        }
                    }
                }
            }

            return bRes;
        }

        private string GetListOfNotJoinedDevices()
        {
            StringBuilder sb = new StringBuilder();
            // Yields an empty string when there is no database, when the list was never fetched,
            // or when its string is empty.
            if (DataBase != null && _valueInstrumentList != null)
            {
                string sInstrumentList = _valueInstrumentList.GetValueString();
                if (sInstrumentList != null && sInstrumentList != string.Empty)
                {
                    // Get the device + status list structure
                    XmlSerializer xs = new XmlSerializer(typeof(InstrumentItemList));
                    StringReader sr = new StringReader(sInstrumentList);
                    XmlTextReader xr = new XmlTextReader(sr);
                    xr.XmlResolver = null;
                    InstrumentItemListExtend InstrumentItemListExtend = new InstrumentItemListExtend((InstrumentItemList)xs.Deserialize(xr));
                    xr.Close();
                    sr.Close();
                    if ((null != InstrumentItemListExtend)
                        && (null != InstrumentItemListExtend.List)
                        && (null != InstrumentItemListExtend.List.InstrumentItems)
                        && (InstrumentItemListExtend.List.InstrumentItems.Length > 0))
                    {
                        int i = 0;
                        foreach (InstrumentItemType InstrumentItemType in InstrumentItemListExtend.List.InstrumentItems)
                        {
                            // Only channel 0 entries are counted; each one lacking an active
                            // whitelist status is numbered from 1 with its long tag stripped of
                            // NUL padding, for example "1) TAG\r\n2) TAG2\r\n".
                            if (InstrumentItemType.Channel == 0)
                            {
                                if ((null == InstrumentItemType.WhiteListStatus)
                                    || (false == InstrumentItemType.WhiteListStatus.Active))
                                {
                                    sb.Append(++i);
                                    sb.Append(CAttrVarLabel.LangText(") ", DataBase.LanguageId));
                                    sb.Append(InstrumentItemType.LongTag.Trim('\0'));
                                    sb.Append("\r\n");
                                }
                            }
                        }
                    }
                }
            }
            return sb.ToString();
        }

        #endregion

        #endregion Methods
    }
}
