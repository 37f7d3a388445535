using System.Xml.XPath;
using SDKTYPELIBLib;

namespace DeviceDriver
{
    /// <summary>
    /// DD Methods implementation 
    /// </summary>
    public partial class CMethod : SDKTYPELIBLib.ISDKAsyncStatus
    {
#if OLD_METHOD_STATES // an older copy of CMethod.StatesAndHelpers.cs's enumMethodState, which is the one built
        private enum enumMethodState
        {
            enMsIdle,
            enMsSetBatteryTypeStart,
            enMsSetBatteryTypeWaitingForConfirmation,
            enMsSetBatteryTypeFinished,
            enMsSetCountryCodeStart,
            enMsSetCountryCodeWaitingForConfirmation,
            enMsSetCountryCodeFinished,
            enMsCopyBurstPeriodStart,
            enMsCopyBurstPeriodWaitingForConfirmation,
            enMsCopyBurstPeriodFinished,
            enMsDontWriteToDevice,
            enMsSimulDevVarCodeStart,
            enMsSimulDevVarCodeWaitingForConfirmation,
            enMsSimulDevVarCodeFinished
        };
#endif

        public bool StartValueExecution(CAttr attr, Types.tSetValueCallBack callBack, object oNewValue)
        {
            enumMethodState newState = enumMethodState.enMsIdle;
            bool bAttrHasBeenFound = true;

            if (_iAttrId_battery_type == attr.AttrId) newState = enumMethodState.enMsSetBatteryTypeStart;
            else if (_iAttrId_country_code == attr.AttrId) newState = enumMethodState.enMsSetCountryCodeStart;
            else if (_iAttrId_join_mode == attr.AttrId) newState = enumMethodState.enMsDontWriteToDevice;
            else if (_iAttrId_join_shed_time == attr.AttrId) newState = enumMethodState.enMsDontWriteToDevice;
            else if (_iAttrId_network_id == attr.AttrId) newState = enumMethodState.enMsDontWriteToDevice;
            else if (_iAttrId_simul_dev_var_code_local == attr.AttrId) newState = enumMethodState.enMsSimulDevVarCodeStart;
            else
            {
                bAttrHasBeenFound = false;
                // Burst period edits are matched against ten slots; _iCounter keeps the matched
                // slot index for the copy step, for example 3 for the fourth slot.
                for (int i = 0; i < 10; i++)
                {
                    if (_iAttrId_burst_period_edit[i] == attr.AttrId)
                    {
                        _iCounter = i;
                        newState = enumMethodState.enMsCopyBurstPeriodStart;
                        bAttrHasBeenFound = true;
                        break;
                    }
                }
            }

            if (bAttrHasBeenFound == true)
            {
                // Only one method runs at a time; a request for a recognised attribute while not
                // idle is answered through the callback with Err_Method_busy and changes no state.
                if (_enState != enumMethodState.enMsIdle)
                {
                    // If DD finds itself in a method state other than Idle, then the calling of the method is not valid.
                    FinalCallBack(callBack, Types.eMethodExecStatus.Err_Method_busy, attr);
                }
                else
                {
                    _db.MethodActivate(true);
                    _eMethodExecStatus = Types.eMethodExecStatus.OK;
                    _Attr = attr;
                    _CallBackOnFin = callBack;
                    _oDeviceValue = oNewValue;
                    // Both object IDs are resolved before the state changes, so the state only
                    // moves off idle once the menu call is about to be made.
                    ISDKDDObjectID objectID = _db.SDKManager.GetObjectID(enumSDKAccessType.enumSdkAccessOffline, _db.GetTLOName(CDataBase.AttrId2TloId(_iAttrId_menu__DDC_ADDONS_0_DDC_MENU_TOP)));
                    ISDKDDObjectID varid = _db.SDKManager.GetObjectID(enumSDKAccessType.enumSdkAccessOffline, _db.GetTLOName(CDataBase.AttrId2TloId(_iAttrId_method_var_blocker)));
                    // Change State of the Method Control Automat
                    ChangeState(newState);
                    _db.SDKManager.DDProcessing.ExecuteMenuObject(objectID, varid, null, this);
                }
            }

            // False means the attribute is not handled here and no method was started or reported.
            return bAttrHasBeenFound;
        }

        //
        // This function sets the desired actual Language Id.
        //
        public void SetLanguageId(string sLangId)
        {
            if (sLangId != _sLangId)
            {
                _sLangId = sLangId;
            }
        }

        public void DeviceIsOffline()
        {

        }

        private void RunNewState(enumMethodState newState)
        {
            // A state change is always followed by running that state.
            ChangeState(newState);
            ExecuteState();
        }
    }
}
