/*
 * Removes the device whose long address is stored online from a white list by sending one request
 * and judging the response code. Start turns the stored hex address into bytes, writes a request
 * array of 0x01 followed by those bytes, moves to WaitingForDelete and queues a read of the
 * response array. The base class OnTransaction records ComSuccess and ResponseCode and then runs
 * WaitingForDelete. Finished sets the status and runs Final, which reports to the callback. A
 * state that returns false or throws ends the method with status Error in the base class.
 */
using System;
using SDKTYPELIBLib;


namespace DeviceDriver
{
    // Methode to Delete a device from white list
    internal class CMethodDeleteFromWhiteList : CMethodBase
    {
        #region State machine

        /// <summary>
        /// Idle heads the first row of the transition table, so the base class takes it as the
        /// resting state and returns to it when the method finishes.
        /// </summary>
        private enum enumMethodState
        {
            Idle,                                   // Nothing to do
            Start,                                  // Method got requested
            WaitingForDelete,                       // Method waiting for delete response
            Final,                                  // End method execution
        }

        // List of allowed state changes
        private static readonly Enum[][] _AllowedStateChanges = new Enum[][] 
            { 
                new Enum[] { enumMethodState.Idle, enumMethodState.Start, enumMethodState.Final },
                new Enum[] { enumMethodState.Start, enumMethodState.WaitingForDelete },
                new Enum[] { enumMethodState.WaitingForDelete, enumMethodState.Final },
                new Enum[] { enumMethodState.Final, enumMethodState.Idle },
            };

        #endregion

        // Basic constructor
        public CMethodDeleteFromWhiteList(int attrid, CDataBase db, CProgress progress, 
            Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {

        }

        #region CMethodBase implementation

        // Start given method
        protected override void Handle_Start()
        {
            // Idle allows Start, so the Start state runs at once inside this call.
            RunNewState(enumMethodState.Start);
        }

        // Handle method states
        protected override bool Handle_ExecuteState()
        {
            // Stays true for states that queue a transaction or move on by themselves; false makes
            // the base class finish the method with status Error.
            bool bCont = true;

            switch ((enumMethodState)State)
            {
                #region Idle

                // Method does nothing
                case enumMethodState.Idle:
                    bCont = false;
                    break;

                #endregion

                #region Set delete flag

                // Start
                case enumMethodState.Start:
                    // The address is read from the online hex text; an empty string is used only
                    // when that variable is missing.
                    string sHex = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_device_longaddress_hex, "");

                    RequestDeleteFromWhiteList(GetLongAddressAsByteArray(sHex));
                    break;


                // Method waiting on message responses
                case enumMethodState.WaitingForDelete:
                    // Success needs a transaction without communication error and a response code
                    // of zero; a zero code after a communication error still fails.
                    if (ComSuccess && ResponseCode == 0x00)
                    {
                        // Success
                        Finished(Types.eMethodExecStatus.OK);
                    }
                    else
                    {
                        // Only response code 0x10 gets its own message; any other failure finishes
                        // with status Error and no message.
                        if (ResponseCode == 0x10)
                        {
                            // Special error message for Network Access Mode
                            Db.CurrentResponseCodeMessage = null;
                            UserMessage("Deleting device from white list is allowed only in Network Access Mode \"Open\"|de|Das Löschen von Geräten aus der Whitelist ist nur im Netzwerkzugriffsmodus \"Offen\" erlaubt|jp|ホワイトリストからのデバイスの削除はネットワークアクセスモードが \"オープン\"のときにのみ許されています。");
                        }

                        Finished(Types.eMethodExecStatus.Error);
                    }
                    break;

                #endregion

                #region End method

                // End method
                case enumMethodState.Final:
                    // MethodExecutionFinished resets the state to Idle and calls the callback;
                    // ChangeState then sets Idle again and its result is ignored. Returning true
                    // keeps RunNewState from finishing a second time.
                    MethodExecutionFinished();
                    ChangeState(enumMethodState.Idle);
                    break;

                #endregion

                #region Default: Illegal case

                default:
                    bCont = false;
                    break;
            }

            #endregion

            return bCont;
        }

        public byte[] GetLongAddressAsByteArray(string longAddressAsHexString)
        {
            return CAttrVarValueCustomHelper.GetByteArrayFromHexString(longAddressAsHexString);
        }

        private void RequestDeleteFromWhiteList(byte[] longAddress)
        {
            System.Collections.ArrayList da = new System.Collections.ArrayList();

            // Network admission procedure
            da.Add((byte)0x01);

            // Long Address of device
            da.AddRange(longAddress);

            // The request array holds 0x01 and then the address, so it is one byte longer than the
            // address.
            SetValue(Types.eOnOfflineIdx.online, enumTLO.var_device_cmd_816_request_data_array, (byte[])da.ToArray(typeof(byte)));
            // The state moves before the transaction is queued because the transaction callback
            // runs whatever state is current when it fires.
            ChangeState(enumMethodState.WaitingForDelete);

            // We need the response code only. Response data are not stored 
            AddMethodTransaction(enumTLO.var_device_cmd_816_response_data_array.ToString(), null, false);
        }

        private void Finished(Types.eMethodExecStatus status)
        {
            // Final runs inside this call, so the callback receives this status.
            MethodExecStatus = status;

            RunNewState(enumMethodState.Final);
        }

        #endregion
    }
}
