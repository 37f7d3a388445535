/*
 * Reads statistics of the device whose long address is stored online and copies them into text
 * variables. ReadVariablesStart clears four text variables, then skips to Final when the address
 * is short or the iocard value is 251. Otherwise it stores five address bytes, moves to
 * WaitReadVariablesResponse and queues a read of the neighbour count. The base class OnTransaction
 * then runs WaitReadVariablesResponse, which on success copies neighbour count, latency, join
 * count and join date plus time into the text variables. Every path ends in Final, which reports
 * through the callback and sets the state to Idle.
 */
using System;
using System.Linq;
using SDKTYPELIBLib;

namespace DeviceDriver
{
    internal class CMethodReadDeviceStatistics : CMethodBase
    {
        #region Enum State

        private enum MethodState
        {
            Idle,               // Nothing to do
            ReadVariablesStart,  // Start parameter of this device
            WaitReadVariablesResponse,// Waiting for response from slave device
            Final               // Execution complete
        }

        #endregion

        /// <summary>
        /// Each row lists a state followed by the states it may move to; a move through RunNewState
        /// that is not listed ends the method with status Error instead of running the state.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges = new Enum[][] 
            { 
                new Enum[] { MethodState.Idle, MethodState.ReadVariablesStart, MethodState.Final },
                new Enum[] { MethodState.ReadVariablesStart, MethodState.WaitReadVariablesResponse, MethodState.Final },
                new Enum[] { MethodState.WaitReadVariablesResponse, MethodState.Final },
                new Enum[] { MethodState.Final, MethodState.Idle },
            };

        public CMethodReadDeviceStatistics(int attrid, CDataBase db, CProgress progress,
            Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        /// <summary>
        /// Implementation of CMethodBase.Handle_Start.
        /// Start given method.
        /// </summary>
        protected override void Handle_Start()
        {
            // Idle allows ReadVariablesStart, so the start state runs at once inside Start.
            RunNewState(MethodState.ReadVariablesStart);
        }

        /// <summary>
        /// Implementation of CMethodBase.Handle_ExecuteState.
        /// </summary>
        protected override bool Handle_ExecuteState()
        {
            // Stays true for states that queue a transaction or move on by themselves; false makes
            // the base class finish with status Error.
            bool bCont = true;

            switch ((MethodState)State)
            {
                // -------------------------------------------------
                // Method does nothing
                case MethodState.Idle:
                    bCont = false;
                    break;

                // -------------------------------------------------
                // Start reading variable
                case MethodState.ReadVariablesStart:

                    string sLongAddressAsHexString = "";

                    // Clear read-only variables
                    SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_number_of_neighbours_ascii, "");

                    // The text variables are cleared first, so a skipped or failed read leaves
                    // them empty rather than holding earlier values.
                    SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_communication_latency_ascii, "");

                    SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_number_of_joins_ascii, "");
                    
                    SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_recent_join_date_ascii, "");
                    
                    sLongAddressAsHexString = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_device_longaddress_hex, "");

                    // GetValueUInt also returns 251 when the iocard variable's type is none of the
                    // types it reads, so such a variable skips the read as well; a hex string
                    // under ten digits also ends in Final without a transaction.
                    if ((sLongAddressAsHexString.Length < 10) || (GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_device_iocard, 251) == 251))
                    {
                        RunNewState(MethodState.Final);
                        break;
                    }

                    byte[] buffer = new byte[5];

                    for (int i = 0; i < (5); i++)
                    {
                        try
                        {
                            // Each pair of hex digits becomes one byte, e.g. "0A1B2C3D4E" gives
                            // 0x0A, 0x1B, 0x2C, 0x3D, 0x4E; a pair that fails to parse becomes
                            // 0x00, and digits after the tenth are ignored.
                            buffer[i] = Convert.ToByte(sLongAddressAsHexString.Substring(i * 2, 2), 16);
                        }
                        catch 
                        {
                            buffer[i] = 0x00;
                        }
                    }

                    SetValue(Types.eOnOfflineIdx.online, enumTLO.var_device_longaddress, buffer);
                    // The state moves before the transaction is queued because the transaction
                    // callback runs whatever state is current when it fires.
                    ChangeState(MethodState.WaitReadVariablesResponse);

                    // Only one read transaction is queued, for the neighbour count; the wait state
                    // afterwards also takes latency, joins, date and time from the online
                    // database.
                    AddMethodTransaction(CConsts.GetEnumDescription(enumTLO.var_device_number_of_neighbours), null, false, true);
                    break;

                case MethodState.WaitReadVariablesResponse:

                    if (!ComSuccess)
                    {
                        // A failed read goes to Final and leaves the text variables as cleared in
                        // the start state.
                        RunNewState(MethodState.Final);
                    }
                    else
                    {
                        string sCoverted = "";
                        string sTime = "";

                        sCoverted = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_device_number_of_neighbours, "");
                       SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_number_of_neighbours_ascii,sCoverted );

                        sCoverted = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_device_communication_latency, "");
                        SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_communication_latency_ascii, sCoverted);

                        sCoverted = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_device_number_of_joins, "");
                        SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_number_of_joins_ascii, sCoverted);

                        sCoverted = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_device_recent_join_date, "");
                        sTime = GetValueString(Types.eOnOfflineIdx.online, enumTLO.var_device_recent_join_time, "");
                        // Date and time are joined with one space; if both read back empty, the
                        // field holds a single space.
                        SetValueWithUpdate(Types.eOnOfflineIdx.online, enumTLO.var_device_recent_join_date_ascii, sCoverted + " " + sTime);
                        
                        RunNewState(MethodState.Final);
                    }
                    break;

                // -------------------------------------------------
                // Execution complete
                case MethodState.Final:
                    // MethodExecutionFinished resets the state to Idle and calls the callback; the
                    // result of the following ChangeState is not used, and returning true keeps
                    // RunNewState from finishing again.
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;

                // -------------------------------------------------
                // Default - Error; invalid setp - may never called
                default:
                    bCont = false;
                    break;
            }

            return bCont;
        }

        /// <summary>
        /// Callback function for CAttrVarValueUInt1.SetValue method
        /// </summary>
        /// <param name="sender"></param>
        protected void OnResetWait(Object sender)
        {
            // Runs the current state again, as OnTransaction does after a transaction; a false
            // result ends the method with status Error.
            if (!ExecuteState())
            {
                MethodExecStatus = Types.eMethodExecStatus.Error;

                MethodExecutionFinished();
            }
        }
    }
}
