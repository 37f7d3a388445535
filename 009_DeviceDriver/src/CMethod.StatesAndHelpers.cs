/*
 * Supplies the step list and shared helpers for CMethod's step-by-step device procedures. The
 * enumMethodState values name each step of operations such as burst and event writes, trimming,
 * linearization tables, scans, resets, firmware updates and network joins. The helpers show
 * localized message boxes, queue read and write transactions through _db with OnTransaction as the
 * callback, copy values between the online and offline stores, and build localized error text. The
 * firmware helpers check the update file name against the device's version and revision before
 * moving on to loading data. The live-list helper turns per-device online values into XML stored
 * in DeviceAddressData. Several helpers end a procedure by stopping _Progress and moving to
 * enMsFinal through RunNewState.
 */
using System;
using System.IO;

namespace DeviceDriver
{
    /// <summary>
    /// Methods acutally are not TLOs, but internal implementations. Only for the UI they
    /// handled like TLOs.
    /// </summary>
    public partial class CMethod : SDKTYPELIBLib.ISDKAsyncStatus
    {
        #region nested enum enumMethodState

        /// <summary>
        /// Each member names one step of a method's state machine, grouped by the procedure whose
        /// prefix they share. enMsIdle is explicitly 0 and every later member takes the next
        /// integer, so inserting a member shifts the numeric value of every member after it.
        /// </summary>
        private enum enumMethodState
        {
            enMsIdle = 0,
            enMsSetBatteryTypeStart,
            enMsBatteryChangedStart,
            enMsPowerSupplyMatchStart,
            enMsPowerSupplyRead,
            enMsSetCountryCodeStart,

            enMsDontWriteToDevice,

            /// <summary>
            /// The ten offline and ten online burst-write start steps, numbered 0 to 9, have
            /// consecutive values. The five event-write start steps below are laid out the same
            /// way.
            /// </summary>
            enMsWriteOfflineBurst0Start,
            enMsWriteOfflineBurst1Start,
            enMsWriteOfflineBurst2Start,
            enMsWriteOfflineBurst3Start,
            enMsWriteOfflineBurst4Start,
            enMsWriteOfflineBurst5Start,
            enMsWriteOfflineBurst6Start,
            enMsWriteOfflineBurst7Start,
            enMsWriteOfflineBurst8Start,
            enMsWriteOfflineBurst9Start,

            enMsWriteBurst0Start,
            enMsWriteBurst1Start,
            enMsWriteBurst2Start,
            enMsWriteBurst3Start,
            enMsWriteBurst4Start,
            enMsWriteBurst5Start,
            enMsWriteBurst6Start,
            enMsWriteBurst7Start,
            enMsWriteBurst8Start,
            enMsWriteBurst9Start,

            enMsWriteBurstIndex,
            enMsWriteBurstsWaitOff,
            enMsWriteBurstsWaitCmd102,
            enMsWriteBurstsWaitCmd108,
            enMsWriteBurstsWaitCmd107,
            enMsWriteBurstsWaitCmd103,
            enMsWriteBurstsWaitCmd104,
            enMsWriteBurstsWaitCmd109,

            enMsWriteOfflineEvent0Start,
            enMsWriteOfflineEvent1Start,
            enMsWriteOfflineEvent2Start,
            enMsWriteOfflineEvent3Start,
            enMsWriteOfflineEvent4Start,

            enMsWriteEvent0Start,
            enMsWriteEvent1Start,
            enMsWriteEvent2Start,
            enMsWriteEvent3Start,
            enMsWriteEvent4Start,

            enMsWriteEventIndex,
            enMsWriteEventsWaitOff,
            enMsWriteEventsWaitCmd102,
            enMsWriteEventsWaitCmd116,
            enMsWriteEventsWaitCmd117,
            enMsWriteEventsWaitCmd118,

            enMsTrimZeroStart,
            enMsTrimZeroWaitRead,
            enMsTrimZeroEnabled,
            enMsTrimGainStart,
            enMsTrimGainWaitRead,
            enMsTrimGainEnabled,
            enMsTrimWaitWrite,
            enMsTrimFin,

            enMsLinTabReadStart,
            enMsLinTabReadRow,
            enMsLinTabReadStartUDL,
            enMsLinTabReadRowUDL,

            enMsLinTabWriteStart,
            enMsLinTabWriteRow,
            enMsLinTabWriteStartUDL,
            enMsLinTabWriteRowUDL,

            enMsStartupVoltageStart,
            enMsStartupVoltageWaitReadNumDevs,
            enMsStartupVoltagePollDevices,
            enMsStartupVoltageWaitWriteValues,
            enMsStartupVoltageFin,

            enMsStartScanStart,
            enMsStartScanStartSilent,
            enMsStartScanReadScanRangeLower,
            enMsStartScanReadScanRangeUpper,
            enMsStartScanReadPreambles,
            enMsStartScanReadRetryCount,
            enMsStartScanReadStartupTime,
            enMsStartScanReadOperatingTime,
            enMsStartScanExecuteScan,
            enMsStartScanExecuteScanRsp,
            enMsStartScanWaitStartTimer,
            enMsStartScanCmd48Rsp,
            enMsStartScanWaitPollTimer,
            enMsStartScanNumberOfSubDevicesReadRsp,

            enMsExecuteSimulationStart,
            enMsExecuteSimulationWaitUnitsRead,
            enMsExecuteSimulationWait,
            enMsSimulDevVarCodeStart,
            enMsSimulDevVarCodeRead,

            enMsSelfTestStart,
            enMsSelfTestWaitResponse,

            enMsDeviceResetStart,
            enMsDeviceResetWaitJoinStatus,
            enMsDeviceResetWaitResponse,
            enMsDeviceResetWaitDuration,
            enMsDeviceResetFin,

            enMsUpdateFirmwareStart,
            enMsUpdateFirmwareWaitCurVersionNumeric,
            enMsUpdateFirmwareWaitCurVersionString,
            enMsUpdateFirmwareLoadData,
            enMsUpdateFirmwareResetPort,
            enMsUpdateFirmwareResetTimeOut,
            enMsUpdateFirmwareOpenPort,
            enMsUpdateFirmwareTransfer,
            enMsUpdateFirmwareClosePort,
            enMsUpdateFirmwareCloseWaitFinal,
            enMsUpdateFirmwareTryUpdate,
            enMsUpdateFirmwareWaitReset,
            enMsUpdateFirmwareWaitingForOk,
            enMsUpdateFirmwareWaitUpdateOk,
            enMsUpdateFirmwareWaitVersionRead,

            enMsJoinNetworkStart,
            enMsJoinNetworkWaitKeyWrittenStatus,
            enMsJoinNetworkWaitIdWritten,
            enMsJoinNetworkWaitResponse,

            enMsRequestActiveAdvertisingStart,
            enMsRequestActiveAdvertisingWaitResponse,

            enMsResetTempMinMaxStart,
            enMsResetTempMinMaxWaitResponse,

            enMsBurstEditWrittenStart,

            enMsRefreshLiveListStart,
            enMsRefreshLiveListNbrSubDevs,
            enMsRefreshLiveListReadSubDev,

            enMsCopyBurstPeriodStart,

            /// <summary>
            /// enMsFinal is the step that FlashFailed, FlashVersionCheck and
            /// ReportAddressControlLiveList pass to RunNewState when they finish or abort.
            /// </summary>
            enMsFinal,
        }
        #endregion

        #region private member

        /// <summary>
        /// Holds one instance each of CBatteryType1 and CBatteryType2. The array is static, so it
        /// is created once for the type and every CMethod object shares it, along with any state
        /// those instances hold.
        /// </summary>
        private static CBatteryType[] _cBatteryTypes =
            {
                new CBatteryType1(),
                new CBatteryType2()
            };

        #endregion

        #region ISDKAsyncStatus Member

        /// <summary>
        /// The async status interface is met with fixed values. WorkerData, Result, OwnerData and
        /// ErrorInformation always read as null, Status always reads as success, and every setter
        /// discards what it is given, so nothing can be stored through these members.
        /// </summary>
        public object WorkerData
        {
            get { return null; }
            set { }
        }

        public object Result
        {
            get { return null; }
            set { }
        }

        public object OwnerData
        {
            get { return null; }
            set { }
        }

        public string ErrorInformation
        {
            get { return null; }
            set { }
        }

        public SDKTYPELIBLib.enumSDKAsyncStatus Status
        {
            get { return SDKTYPELIBLib.enumSDKAsyncStatus.enumSDKAsyncStatus_SUCCESS; }
            set { }
        }

        #endregion

        #region communication and user interaction

        /// <summary>
        /// UserConfirm
        /// User acknowledges text.
        /// </summary>
        /// <param name="sMsg">Text displayed to user to be acknowledged.</param>
        private void UserConfirm(string sMsg)
        {
            // The button returned by MessageBox is discarded, because OK is the only button
            // offered.
            MessageBox(sMsg,
                SDKTYPELIBLib.enumSDKMessageBoxTypes.enumSDKMsgBox_OK,
                SDKTYPELIBLib.enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_Ok,
                SDKTYPELIBLib.enumSDKMessageBoxButton.enumSDKMsgBtn_Ok);
        }

        //
        // UserQuery
        // User answers Yes or No.
        // return value: Answer "true" means Yes.
        //
        private bool UserQuery(string sMsg)
        {
            // Only an explicit Yes gives true. A No gives false, and so does the Cancel value that
            // MessageBox falls back to when the SDK call throws.
            return MessageBox(sMsg,
                SDKTYPELIBLib.enumSDKMessageBoxTypes.enumSDKMsgBox_Question,
                SDKTYPELIBLib.enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_YesNo,
                SDKTYPELIBLib.enumSDKMessageBoxButton.enumSDKMsgBtn_Yes)
                == SDKTYPELIBLib.enumSDKMessageBoxButton.enumSDKMsgBtn_Yes;
        }

        //
        // MessageBox
        //
        private SDKTYPELIBLib.enumSDKMessageBoxButton MessageBox(string sMsgText,
            SDKTYPELIBLib.enumSDKMessageBoxTypes enType,
            SDKTYPELIBLib.enumSDKMessageBoxButtonGroup enButtons,
            SDKTYPELIBLib.enumSDKMessageBoxButton enDefault)
        {
            // Cancel is the fallback answer. If the SDK manager does not offer
            // ISDKUserInteraction, the 'as' cast gives null and the call throws; that exception,
            // or any other, is swallowed and Cancel is returned.
            SDKTYPELIBLib.enumSDKMessageBoxButton ret = SDKTYPELIBLib.enumSDKMessageBoxButton.enumSDKMsgBtn_Cancel;
            try
            {
                // CAttrVarLabel.LangText first reduces the text to the active language using
                // _sLangId, so callers pass the whole multi-language string with its |xx|
                // sections. The module ID from _db is passed along with it.
                ret = (_db.SDKManager as SDKTYPELIBLib.ISDKUserInteraction).MessageBox(
                    _db.ModuleID, CAttrVarLabel.LangText(sMsgText, _sLangId), enType, enButtons, enDefault);
            }
            catch (Exception)
            {
            }
            return ret;
        }


        /// <summary>
        /// MergeLangs
        /// Returns a multi language text string with the requested language.
        /// </summary>
        /// <param name="sa">Message string describing Error.</param>
        /// <param name="sb">Message string containing variable part of Message.</param>
        /// <returns>
        ///Message with the multilanguage text corresponding to the requested language.
        ///if the language doesn't match it turns to english.
        /// </returns>
        private string MergeLangs(string sa, string sb)
        {
            // Each part is localized on its own and the results are joined with no separator.
            // ComErrorText uses this to put the response code digits directly after the localized
            // prefix.
            return CAttrVarLabel.LangText(sa, _sLangId) + CAttrVarLabel.LangText(sb, _sLangId);
        }

        #endregion



        #region private methods

        /// <summary>
        /// ResetEditFlags
        /// A method should call this for new edit user edit values
        /// for its accessed (var, dev var ...), e.g. a method dealing
        /// with write methods calls this for all write attributes.
        /// This function handles configurations too.
        /// </summary>
        /// <param name="tlo">Target of attribute to modify.</param>
        /// <param name="idx">Index for attribute where tlo is a long table.</param>
        private void ResetEditFlags(enumTLO tlo, params int[] idx)
        {
            // The TLO id is resolved once and used for both stores, so the offline value and the
            // online value of the same variable both get their edit flags reset. If either store
            // has no value for it, that side is skipped.
            Int16 iTloId = _db.GetTLOId(tlo, idx);
            // reset edit flags for configuration and online (at least, for MIT it might make a difference)
            CAttrVarValue valueOFF = _db.GetAttrVarValue(Types.eOnOfflineIdx.Offline, iTloId);
            if (null != valueOFF)
                valueOFF.ResetEditFlags();
            CAttrVarValue valueON = _db.GetAttrVarValue(Types.eOnOfflineIdx.online, iTloId);
            if (null != valueON)
                valueON.ResetEditFlags();
        }

        /// <summary>
        /// Convenience overload that always asks for the OnTransaction callback.
        /// </summary>
        private void AddMethodTransaction(string strTloName, object oValue, bool bWrite)
        {
            AddMethodTransaction(strTloName, oValue, bWrite, true);
        }

        private void AddMethodTransaction(string strTloName, object oValue, bool bWrite, bool bUseCallback)
        {
            // The value is always taken from the online store, whatever the caller's data mode. If
            // GetAttrVarValue returns null for the name, the following GetWriteCmd or GetReadCmd
            // call throws NullReferenceException.
            CAttrVarValue value = _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                _db.GetTLOId(strTloName));
            // bWrite picks the value's write command; otherwise its read command is used. oValue
            // is handed to the queue item together with the command and the value object.
            CCmd cmd = (bWrite) ? value.GetWriteCmd() : value.GetReadCmd();
            // When bUseCallback is false, no completion callback is attached to the item.
            // StartupVoltageWriteValuesIntoAdapter uses this so that a batch of writes carries
            // only one callback.
            _db.AddMethodTransaction(new CCmdQueueItem(_db, cmd, value, oValue,
                ((bUseCallback) ? new Types.tSetValueCallBack(OnTransaction) : null)));
        }


        /// <summary>
        /// SetOfflineValue
        /// Sets a value in the offline database. No communication.
        /// </summary>
        /// <param name="strTloName">Name of variable to be accessed.</param>
        /// <param name="oValue">Value to be stored.</param>
        private void SetOfflineValue(string strTloName, object oValue)
        {
            // Only the offline store is touched and no command is queued; the new value goes in
            // through ValueSetValue.
            CAttrVarValue value = _db.GetAttrVarValue(Types.eOnOfflineIdx.Offline,
                _db.GetTLOId(strTloName));
            value.ValueSetValue(oValue);
        }

        /// <summary>
        /// Copy
        /// Copies an attribute from EE to OV.
        /// </summary>
        /// <param name="shTloIdSrc">TLO identifier for the variable to read from EE.</param>
        /// <param name="eOnfSrc">Attribute kind to be read, e.g. RangeUnit.</param>
        /// <param name="shTloIdDst">TLO identifier for the variable to write to OV.</param>
        /// <param name="eOnfDst">Attribute kind to be written, e.g. RangeUnit.</param>
        private void Copy(Int16 shTloIdSrc, Types.eOnOfflineIdx eOnfSrc, Int16 shTloIdDst, Types.eOnOfflineIdx eOnfDst)
        {
            // The source value's runtime type decides how it is read. Six value kinds are handled;
            // a source of any other type, including null, matches no branch and nothing is copied.
            CAttrVarValue attrVarValue = _db.GetAttrVarValue(eOnfSrc, shTloIdSrc);

            if (attrVarValue is CAttrVarValueUInt2)
            {
                UInt16 uValue = ((CAttrVarValueUInt2)attrVarValue).GetValue();
                // SetValueAndFlags is called through the destination's base type, so the
                // destination need not be the same kind as the source.
                _db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(uValue);
            }

            else if (attrVarValue is CAttrVarValueEnum2)
            {
                UInt16 uValue = ((CAttrVarValueEnum2)attrVarValue).GetValue();
                _db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(uValue);
            }

            else if (attrVarValue is CAttrVarValueEnum1)
            {
                byte uValue = ((CAttrVarValueEnum1)attrVarValue).GetValue();
                _db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(uValue);
            }

            else if (attrVarValue is CAttrVarValueBitEnum1)
            {
                // The bit-enum value is read through its IAttrValueUnsignedInteger1 interface to
                // get the raw byte.
                byte uValue = ((Types.IAttrValueUnsignedInteger1)(CAttrVarValueBitEnum1)attrVarValue).GetValue();
                _db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(uValue);
            }

            else if (attrVarValue is CAttrVarValueTimeValue4)
            {
                // Time values are moved as their single long part via GetValueParts and
                // SetValueParts. Because the destination is cast to CAttrVarValueTimeValue4,
                // copying a time value into any other kind throws InvalidCastException.
                long uValue = 0;
                ((CAttrVarValueTimeValue4)attrVarValue).GetValueParts(out uValue);
                ((CAttrVarValueTimeValue4)_db.GetAttrVarValue(eOnfDst, shTloIdDst)).SetValueParts(uValue);
            }

            else if (attrVarValue is CAttrVarValueReal4)
            {
                float fValue = ((CAttrVarValueReal4)attrVarValue).GetValue();
                _db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(fValue);
            }
        }

        /// <summary>
        /// Copies a TLO from shTloIdSrc to shTloIdDst
        /// handles only TLOs with single storage (not MakesOwnCalls)
        /// </summary>
        /// <param name="shTloIdSrc"></param>
        /// <param name="shTloIdDst"></param>
        private void Copy(Int16 shTloIdSrc, Int16 shTloIdDst)
        {
            // Both sides use the method's own store selector _Attr.OnOffline. This copies between
            // two TLOs inside one store and never between online and offline.
            Copy(shTloIdSrc, _Attr.OnOffline, shTloIdDst, _Attr.OnOffline);
        }

        /// <summary>
        /// Copy
        /// shortcut method for Copy(Int16, Int16)
        /// </summary>
        /// <param name="eSrc"></param>
        /// <param name="eDst"></param>
        /// <param name="index">The indices of the device variable.</param>
        private void Copy(enumTLO eSrc, enumTLO eDst, params int[] index)
        {
            // Both TLO ids are resolved with the same index list, so for indexed tables the rows
            // line up; for example, index 3 copies row 3 of eSrc into row 3 of eDst.
            Copy(_db.GetTLOId(eSrc, index), _Attr.OnOffline, _db.GetTLOId(eDst, index), _Attr.OnOffline);
        }

        /// <summary>
        /// Copy
        /// shortcut method which copies one edit buffer from onl to the other edit buffer onf for EE to OV,
        /// from onl to the other edit buffer onf for OV to EE.
        /// </summary>
        /// <param name="eSrc"></param>
        /// <param name="eDst"></param>
        /// <param name="index">The indices of the device variable.</param>
        private void CopyOE(enumTLO eSrc, enumTLO eDst, params int[] index)
        {
            // When _bCopyOffline is set, eSrc is not used at all: the destination TLO's offline
            // value is copied onto its own online value. Otherwise eSrc is copied to eDst inside
            // the store chosen by _Attr.OnOffline.
            if (_bCopyOffline)
            {
                //target is Online
                Copy(_db.GetTLOId(eDst, index), Types.eOnOfflineIdx.Offline,
                    _db.GetTLOId(eDst, index), Types.eOnOfflineIdx.online);
            }
            else
            {
                //target is EE
                Copy(_db.GetTLOId(eSrc, index), _Attr.OnOffline, _db.GetTLOId(eDst, index), _Attr.OnOffline);
            }
        }

        /// <summary>
        /// GetAttrId
        /// Query attribute ID of an attribute.
        /// </summary>
        /// <param name="sAttrName">TLO name of a attribute.</param>
        /// <param name="shAttribType">Attribute type of the attribute.</param>
        /// <returns>AttrId of attribute or 0 if not found.</returns>
        private int GetAttrId(string sAttrName, Int16 shAttribType)
        {
            // 0 doubles as "not found" and is also what comes back when _db is null.
            int iRet = 0;
            if (_db != null)
            {
                // The TLO id from the name and the attribute type are combined into an attribute
                // id, and that attribute is looked up in the offline store only.
                CAttr attr = _db.GetAttr(
                    CDataBase.TLOAttrTypeId2AttrId(_db.GetTLOId(sAttrName), shAttribType),
                    Types.eOnOfflineIdx.Offline);
                if (attr != null)
                    iRet = attr.AttrId;
            }
            return iRet;
        }


        /// <summary>
        /// ComErrorText
        /// Query the communcation error message.
        /// </summary>
        /// <returns>Communication error message.</returns>
        private string ComErrorText()
        {
            // This is the default text, kept when there is no usable response code; LangText picks
            // the |xx| section later, when the message is shown.
            string strRet = "communication error" +
                //Translation: de=Kommunikationsfehler
                "|de| Kommunikationsfehler" +
                //Translation: fr=erreur de communication
                "|fr| erreur de communication" +
                //Translation: es=error en la comunicación
                "|es|error en la comunicación" +
                //Translation: it=errore di comunicazione
                "|it| errore di comunicazione:" +
                //Translation: jp=通信エラー
                "|jp| 通信エラー";
            // Response codes 0 and 129 keep the generic communication error text, and any other
            // code replaces it. For example, _byResponseCode 5 gives the localized "command
            // replied with response code:" prefix followed directly by 5.
            if (_byResponseCode != 0 &&
                _byResponseCode != 129)
            {
                strRet = MergeLangs(
                    //Translation: de=Befehl hat mit folgendem Antwortcode geantwortet: 
                    //Translation: fr=commande répondue avec code de réponse : 
                    //Translation: es=El comando ha respondido con un código de respuesta: 
                    //Translation: it=il comando ha risposto con il seguente codice: 
                    //Translation: jp=コマンドがレスポンス コードで答えました：
                    "command replied with response code:" +
                    "|de| Befehl hat mit folgendem Antwortcode geantwortet: " +
                    "|fr| commande répondue avec code de réponse : " +
                    "|es| El comando ha respondido con un código de respuesta: " +
                    "|it| il comando ha risposto con il seguente codice: " +
                    "|jp| コマンドがレスポンス コードで答えました：",
                    _byResponseCode.ToString());
            }
            return strRet;
        }

        /// <summary>
        /// StartupVoltageWriteValuesIntoAdapter
        /// Display a message, write values not equal zero into adapter
        /// and change method state to enMsStartupVoltageWaitWriteValues.
        /// </summary>
        /// <param name="strMessage">Message that is displayed to the user.</param>
        /// <param name="dtValues">Device type characteristics.</param>
        private void StartupVoltageWriteValuesIntoAdapter(string strMessage, IniFile.CIniFileDeviceType dtValues)
        {
            // The message is acknowledged before any write is queued, so the user sees it before
            // communication for these values starts.
            UserConfirm(strMessage);

            // The first four writes are queued without a callback, so none of them triggers
            // OnTransaction on its own.
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_startup_voltage), dtValues.StartupVoltage,
                true, false);
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_startup_time), dtValues.StartupTime, true,
                false);
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_startup_current), dtValues.StartupCurrent,
                true, false);
            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_operating_voltage), dtValues.OperatingVoltage,
                true, false);

            // The wait state is set before the last write is queued, and that write is the only
            // one carrying the OnTransaction callback. Its completion is therefore handled in
            // enMsStartupVoltageWaitWriteValues.
            ChangeState(enumMethodState.enMsStartupVoltageWaitWriteValues);

            AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_operating_time), dtValues.OperatingTime, true);
        }

        /// <summary>
        /// Ends a firmware update that went wrong. It shows the caller's specific error, then the
        /// general note that the update failed and the old firmware was recovered, stops the
        /// progress display and moves to enMsFinal.
        /// </summary>
        private void FlashFailed(string sErrorMessage)
        {
            UserConfirm(sErrorMessage);
            UserConfirm("Software update failed. Old firmware was recovered.|de" +
                        "|Software-Aktualisierung ist fehlgeschlagen. Die alte Firmware wurde wiederhergestellt." +
                        "|fr|Echec de la mise à jour du logiciel. L'ancien firmware a été restauré." +
                        "|es|La actualización de software ha fallado. Se ha restituido el firmware anterior." +
                        "|it|Aggiornamento del software non riuscito. È stato ripristinato il vecchio firmware." +
                        "|jp|ソフトウェアのアップデートが失敗しました。 古いファームウェアがリカバリーされました。");
            _Progress.Stop();
            RunNewState(enumMethodState.enMsFinal);
        }

        /// <summary>
        /// Decides whether a firmware update may go on by comparing the update file name with the
        /// device. Each failed check stops _Progress, tells the user why and moves to enMsFinal;
        /// only when all checks pass does it move to enMsUpdateFirmwareLoadData.
        /// </summary>
        private void FlashVersionCheck(int deviceFirmwareVersion)
        {
            //check, if the new firmware version is higher or same than the old firmware version
            string sFirmwareFileName =
                ((CAttrVarValueAsciiString)_db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                    _db.GetTLOId(enumTLO.var_firmware_update_file_ftp_url))).GetValueString().Trim().ToLower();

            // The name must end in six digits, a dash, four or more digits, an optional letter and
            // .hex. The first two of the six digits before the dash and the digits after the dash
            // are captured. Example: "fw/xx120345-0107b.hex" gives revision 12 and version 107,
            // since ToInt32 drops the leading zero.
            System.Text.RegularExpressions.Match rex =
                System.Text.RegularExpressions.Regex.Match(sFirmwareFileName, @".*(\d\d)\d\d\d\d-(\d\d\d\d+)[a-z]?\.hex$");
            bool bValidFilename = (rex.Success && (rex.Groups.Count == 3));
            int newFirmwareVersion = 0;
            int deviceRevision = 0;
            if (bValidFilename)
            {
                // If conversion fails, for example because the unbounded version digits are too
                // large for Int32, the name is marked invalid instead of the exception escaping.
                try
                {
                    deviceRevision = System.Convert.ToInt32(rex.Groups[1].Value);
                    newFirmwareVersion = System.Convert.ToInt32(rex.Groups[2].Value);
                }
                catch
                {
                    bValidFilename = false;
                }
            }
            if (!bValidFilename)
            {
                _Progress.Stop();
                UserConfirm("Failed to read firmware version from firmware update file." +
                            "|de|Firmware-Version konnte nicht aus Firmware-Update-Datei ausgelesen werden." +
                            "|fr|Echec de lecture de la version du micrologiciel à partir du fichier de mise à jour du micrologiciel." +
                            "|es|Ha fallado la lectura de la versión del firmware del fichero de la actualización firmware." +
                            "|it|Impossibile leggere la versione firmware dal file di aggiornamento firmware." +
                            "|jp|ファームウェア アップデートファイルからファームウェアバーションを読み込み損ねました。");
                RunNewState(enumMethodState.enMsFinal);
                return;
            }
            
            // A lower file version is refused but an equal one is accepted. For example, device
            // 110 with file 107 stops the update, while device 107 with file 107 goes on.
            if (newFirmwareVersion < deviceFirmwareVersion)
            {
                _Progress.Stop();
                UserConfirm("Flash update file version is lower than device's firmware version." +
                            "|de|Dateiversion des Firmware-Updates ist niedriger als Firmware-Version des Gerätes." +
                            "|fr|La version du fichier de mise à jour flash est inférieure à la version du micrologiciel de l'appareil." +
                            "|es|La versión del fichero de la actualización flash es inferior a la versión de firmare del dispositivo." +
                            "|it|La versione del file di aggiornamento flash è inferiore a quella del firmware del dispositivo." +
                            "|jp|ファームウェア アップデートファイルバージョンはデバイスのファームウェアバーションより低いです。");
                RunNewState(enumMethodState.enMsFinal);
                return;
            }

            //check that the device's revision number in the flash update filename and
            //the device that we are trying to do the flash update on match
            byte deviceRevisionNumber =
                ((CAttrVarValueUInt1)_db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                    _db.GetTLOId(enumTLO.var_device_revision_level))).GetValue();
            // The revision digits from the file name must equal the revision level the device
            // reports in the online store; for example, file revision 12 against a device
            // reporting 13 stops the update.
            if (deviceRevisionNumber != deviceRevision)
            {
                _Progress.Stop();
                UserConfirm("Device Revision of flash update file and device does not match." +
                            "|de|Geräterevision der Firmware-Update-Datei und Gerät stimmen nicht überein." +
                            "|fr|L'indice de révision de l'appareil du fichier de mise à jour flash et l'appareil ne correspondent pas." +
                            "|es|La versión de revisión del dispositivo del fichero de la actualización flash y el dispositivo no coinciden." +
                            "|it|Revisione del dispositivo del file di aggiornamento flash e del dispositivo non corrispondono." +
                            "|jp|フラッシュ アップデートファイルのデバイス リビジョンとデバイスがマッチしません。");
                RunNewState(enumMethodState.enMsFinal);
                return;
            }

            RunNewState(enumMethodState.enMsUpdateFirmwareLoadData);
        }

        /// <summary>
        /// Builds an XML live list of the sub-devices found by a scan, stores it as a string in the
        /// online DeviceAddressData value, then ends the method. The device count comes from
        /// var_number_of_devices_detected, and loop entry i reads its values from TLO index i+1.
        /// </summary>
        private void ReportAddressControlLiveList(int iNbrSubDevices)
        {
            System.Xml.XmlDocument liveListDocument = null;
            System.Xml.XmlElement devices = null;
            System.Xml.XmlElement device = null;

            liveListDocument = new System.Xml.XmlDocument();
            // The declaration gets version 1.0, and the empty encoding and standalone arguments
            // leave those attributes out.
            liveListDocument.AppendChild(liveListDocument.CreateXmlDeclaration("1.0", "", ""));

            devices = liveListDocument.CreateElement(_cstrELEMENT_DEVICES);
            liveListDocument.AppendChild(devices);

            CAttrVarValue Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                    _db.GetTLOId(enumTLO.var_number_of_devices_detected));
            int nofDevicesFound = ((CAttrVarValueUInt2)Value).GetValue();

            // The ini database is created on first need and kept in _IniFileDataBase for later
            // calls. It is loaded from a file in the driver's data path, and only when at least
            // one device has to be described.
            if (nofDevicesFound > 0 && _IniFileDataBase == null)
            {
                _IniFileDataBase =
                    new IniFile.CIniFileDataBase(_db.SDKManager.DDInformation.DataPath +
                                                 Path.DirectorySeparatorChar +
                                                 "LBFBIOModuleconfig.ini");
            }

            // Sub-device indices start at 1, so the loop index is shifted by one for the id
            // attribute and for every indexed TLO lookup; three devices give ids 1, 2 and 3.
            for (int i = 0; i < nofDevicesFound; i++)
            {
                device = liveListDocument.CreateElement(_cstrELEMENT_DEVICE);
                device.SetAttribute(_cstrATTR_ID, (i + 1).ToString());

                Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                    _db.GetTLOId(enumTLO.var_manufacturer_identification, i + 1));
                UInt16 manufacturerId = ((CAttrVarValueUInt2)Value).GetValue();

                device.SetAttribute(_cstrATTR_MANUFACTURERID, manufacturerId.ToString());
                // The manufacturer name is looked up in the ini database by the numeric
                // manufacturer ID.
                device.SetAttribute(_cstrATTR_MANUFACTURER, _IniFileDataBase.Name(manufacturerId));

                Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                    _db.GetTLOId(enumTLO.var_device_type_code, i+1));
                UInt16 deviceId = ((CAttrVarValueUInt2)Value).GetValue();
                device.SetAttribute(_cstrATTR_DEVICEID, deviceId.ToString());

                // Device type data is looked up by manufacturer ID and device type code together,
                // and its Description becomes the device attribute.
                IniFile.CIniFileDeviceType deviceData = new IniFile.CIniFileDeviceType(_IniFileDataBase.DeviceData(manufacturerId, deviceId));
                if (deviceData != null)
                {
                    device.SetAttribute(_cstrATTR_DEVICE, deviceData.Description);
                }

                Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                    _db.GetTLOId(enumTLO.var_tag, i+1));
                // The tag is trimmed so surrounding spaces stored in the value do not reach the
                // XML.
                string tag = ((CAttrVarValueAsciiString)Value).GetValueString().Trim();
                device.SetAttribute(_cstrATTR_TAG, tag);

                Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                   _db.GetTLOId(enumTLO.var_adrc_short_address, i+1));
                byte shortAddress = ((CAttrVarValueUInt1)Value).GetValue();
                device.SetAttribute(_cstrATTR_ADDRESS, shortAddress.ToString());

                Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                   _db.GetTLOId(enumTLO.var_channel_protocol_iocard, i+1));
                byte iocard = ((CAttrVarValueUInt1)Value).GetValue();
                device.SetAttribute(_cstrATTR_IOCARD, iocard.ToString());

                Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                   _db.GetTLOId(enumTLO.var_channel_protocol_channel, i+1));
                byte channel = ((CAttrVarValueUInt1)Value).GetValue();
                device.SetAttribute(_cstrATTR_CHANNEL, channel.ToString());

                Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                   _db.GetTLOId(enumTLO.var_universal_command_rev_level_supported, i+1));
                byte commandRevision = ((CAttrVarValueUInt1)Value).GetValue();
                device.SetAttribute(_cstrATTR_COMMANDREVISION, commandRevision.ToString());

                Value =
                _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                    _db.GetTLOId(enumTLO.var_number_of_preambles));
                byte nbrOfPreambles = ((CAttrVarValueUInt1)Value).GetValue();
                device.SetAttribute(_cstrATTR_PREAMBLE, nbrOfPreambles.ToString());

                // The long address is five bytes: the device type code's high byte then low byte,
                // followed by the low three bytes of the device identification number, most
                // significant first. Example: type code 0x1A2B with identification 0xC3D4E5 gives
                // 1A 2B C3 D4 E5.
                byte[] address = new byte[5];
                int index = 0;

                address[index++] = (byte)((deviceId >> 8) & 0xff);
                address[index++] = (byte)(deviceId & 0xff);

                UInt32 DevId =
                    ((CAttrVarValueUInt3)
                     _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.var_device_identification_number,i+1)))
                     .GetValue();
                // Only bits 0 to 23 of DevId are used; any higher bits are masked off by taking
                // three bytes.
                address[index++] = (byte)((DevId >> 16) & 0xff);
                address[index++] = (byte)((DevId >> 8) & 0xff);
                address[index++] = (byte)(DevId & 0xff);

                device.SetAttribute(_cstrATTR_LONGADDRESS, CAttrVarValue.ConvertByteArrayToString(address));

                devices.AppendChild(device);

            }

            //write result to the TLO DeviceAddressData
            Value =
                    _db.GetAttrVarValue(Types.eOnOfflineIdx.online,
                            _db.GetTLOId(enumTLO.DeviceAddressData));
            // The list goes into the online data, where the address control reads it.
            Value.SetValue(liveListDocument.InnerXml,
               null);

            // Progress is stopped and the method finished only after the XML has been stored.
            _Progress.Stop();
            RunNewState(enumMethodState.enMsFinal);
        }

        /// <summary>
        /// StopTimer
        /// If the timer exists, kill its instance.
        /// </summary>
        private void StopTimer()
        {
            // Setting both the due time and the period to Infinite keeps the timer from firing
            // again before it is disposed. The finally block disposes it even if Change throws,
            // and clearing the field makes a second call do nothing.
            if (_waitTimer != null)
            {
                try
                {
                    _waitTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
                }
                finally
                {
                    _waitTimer.Dispose();
                }
                _waitTimer = null;
            }
        }

        private void SuppressResponseCodeMessage()
        {
            // Sets the data base's current response code message to null, dropping whatever
            // message it held.
            _db.CurrentResponseCodeMessage = null;
        }
        #endregion
    }
}
