/*
 * Runs the reform-network method as a state machine. After the user confirms, it writes
 * var_reset_action. A one-second timer then drives a fixed start wait and a polling loop on
 * var_device_specific_status_1. The loop ends when the reset-ongoing bit clears, the connection
 * drops or the time runs out. Handle_ExecuteState does one step per call, and the next call comes
 * either from a finished transaction or from OnReformNetworkTimer. The counter _iTimeout, the
 * timer and _Label are shared between these calls, and they are set up only after the write
 * succeeds.
 */
using System;
using System.Threading;

namespace DeviceDriver
{
    /// <summary>
    /// Class to handle a Reform Network on the field device.
    /// </summary>
    internal class CMethodReformNetwork : CMethodBase
    {
        // 10 [s]
        private const int _ciStartCheckDuration = 10;
        // max. runtime for reform network [s]
        private const int _ciReformNetworkDuration = 150;
        /// <summary>
        /// Timer due time and period in milliseconds, so each tick is one step of the start wait or
        /// the polling loop.
        /// </summary>
        private const int _ciOneSecond = (1 * 1000);

        // Innstance used to control if reform network is still running
        private int _iTimeout = 0;
        /// <summary>
        /// Created only after the reset write succeeds and disposed when the polling loop ends; it
        /// is null at other times.
        /// </summary>
        private Timer _waitTimer = null;

        // CLabel instance for the device
        private CLabel _Label = null;

        /// <summary>
        /// Enumeration of the method states
        /// </summary>
        private enum MethodState { Idle, ReformNetworkStart, ReformNetworkWaitResponse, ReformNetworkWaitCmd48PollStart, ReformNetworkStartWaitDuration, ReformNetworkWaitDuration, ReformNetworkFin, Final };
        /// <summary>
        /// Each row names a state followed by the states it may move to, and the table is passed to
        /// the base class; the poll and wait states list themselves so they can repeat.
        /// </summary>
        private static readonly Enum[][] _AllowedStateChanges =
        {
            new Enum[] { MethodState.Idle, MethodState.ReformNetworkStart },
            new Enum[] { MethodState.ReformNetworkStart, MethodState.ReformNetworkWaitResponse, MethodState.Final },
            new Enum[] { MethodState.ReformNetworkWaitResponse, MethodState.ReformNetworkWaitCmd48PollStart, MethodState.Final },
            new Enum[] { MethodState.ReformNetworkWaitCmd48PollStart, MethodState.ReformNetworkWaitCmd48PollStart, MethodState.ReformNetworkStartWaitDuration },
            new Enum[] { MethodState.ReformNetworkStartWaitDuration, MethodState.ReformNetworkWaitDuration },
            new Enum[] { MethodState.ReformNetworkWaitDuration, MethodState.ReformNetworkWaitDuration, MethodState.Final },
            new Enum[] { MethodState.Final, MethodState.Idle },
        };

        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="db">Device database</param>
        public CMethodReformNetwork(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            RunNewState(MethodState.ReformNetworkStart);
        }

        /// <summary>
        /// Performs one step for the current state and returns false in Idle or an unknown state;
        /// OnReformNetworkTimer treats false as an error.
        /// </summary>
        protected override bool Handle_ExecuteState()
        {
            bool bRunNext = true;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    {
                        bRunNext = false;
                        break;
                    }
                case MethodState.ReformNetworkStart:
                    {
                        if (!UserQuery("Reform network? Depending on the network size, this might take 60 minutes."
                                    + " Eventually communication errors occur and the connection to the gateway must be reestablished.|de|Netzwerk neu erzeugen?"
                                    + " Abhängig von der Netzwerkgröße kann dies 60 Minuten dauern. Eventuell treten Kommunikationsfehler auf und die Verbindung zum Gateway muss wieder hergestellt werden."
                                    + "|jp|ネットワークを再構築しますか。ネットワークのサイズによっては、６０分を要するかもしれません。 通信エラーが発生するかもしれません。そしてゲートウェイへの接続が再構築されなければなりません。"))
                        {
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            // The state is changed before the write is queued, so the step that
                            // follows the transaction is the one that checks ComSuccess.
                            ChangeState(MethodState.ReformNetworkWaitResponse);
                            SetValue(Types.eOnOfflineIdx.Offline, enumTLO.var_reset_action, 4);
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_reset_action), null, true);
                        }
                        break;
                    }
                case MethodState.ReformNetworkWaitResponse:
                    {
                        if (ComSuccess == false)
                        {
                            UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：",
                                ComErrorText()));
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            _Label = new CLabel();
                            _iTimeout = _ciStartCheckDuration;
                            Progress.Start("Reform network active. Please wait.|de|Netzwerk Erzeugen aktiv. Bitte warten.|jp|ネットワークの再構築はアクティブです。お待ちください…。");
                            // The range covers the 10 start ticks plus up to 150 polling ticks,
                            // 160 steps in all, so the bar fills only if the full polling budget
                            // is used.
                            Progress.RangeStart(0, 100, _ciReformNetworkDuration + 10);
                            ChangeState(MethodState.ReformNetworkWaitCmd48PollStart);
                            // The first tick comes one second from now, then one every second
                            // until the wait loop stops the timer.
                            _waitTimer = new Timer(OnReformNetworkTimer,
                                                   null,
                                                   _ciOneSecond,
                                                   _ciOneSecond);
                        }
                        break;
                    }
                case MethodState.ReformNetworkWaitCmd48PollStart:
                    {
                        Progress.RangeStep();
                        // Pre-decrement: starting from 10, the tenth tick brings the counter to 0
                        // and leaves this state, so the start wait lasts about ten seconds.
                        if ((--_iTimeout) > 0)
                        {
                            ChangeState(MethodState.ReformNetworkWaitCmd48PollStart);
                        }
                        else
                        {
                            // Resets the counter for the polling phase and requests the first read
                            // of the status variable.
                            _iTimeout = _ciReformNetworkDuration;
                            ChangeState(MethodState.ReformNetworkStartWaitDuration);
                            AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_device_specific_status_1));
                        }
                        break;
                    }
                case MethodState.ReformNetworkStartWaitDuration:
                    {
                        // Only passes on to the wait state, which the timer callback reacts to.
                        RunNewState(MethodState.ReformNetworkWaitDuration);
                        break;
                    }
                case MethodState.ReformNetworkWaitDuration:
                    {
                        Progress.RangeStep();
                        // If the connection is not online, the loop is left at once and the method
                        // is reported finished.
                        if (Db.ConnectionStatus == SDKTYPELIBLib.enumSDKConnectionState.enumSDKConnectionState_ONLINE)
                        {
                            // Keeps polling only while budget remains and the reset-ongoing bit
                            // taken from _Label is set in the status value read. With a budget of
                            // 150, the 150th execution here reaches 0 and ends the loop even if
                            // the bit is still set.
                            if (((--_iTimeout) > 0) && 
                                ((GetValueUInt(Types.eOnOfflineIdx.Offline, enumTLO.var_device_specific_status_1, 0xFF) & _Label.GetValue(enumTLO.en_device_specific_status_1_network_manager_reset_ongoing)) != 0L))
                            {
                                // reading again
                                ChangeState(MethodState.ReformNetworkWaitDuration);
                                AddMethodTransaction(CConsts.GetEnumDescription((Enum)enumTLO.var_device_specific_status_1), null, false, false);
                                break;
                            }
                        }
                        // Stops the timer before disposing it, so no further ticks run
                        // ExecuteState after this point.
                        _waitTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        _waitTimer.Dispose();
                        _waitTimer = null;
                        UserMessage("Reform network finished. Eventually communication errors occur and the connection to the gateway must be reestablished.|de|Netzwerk neu Erzeugen ist fertig. Eventuell treten Kommunikationsfehler auf und die Verbindung zum Gateway muss wieder hergestellt werden.|jp|ネットワークの再構築が終わりました。通信エラーが発生するかもしれません。そしてゲートウェイへの接続が再構築されなければなりません。");
                        RunNewState(MethodState.Final);
                        break;
                    }
                case MethodState.Final:
                    {
                        Progress.Stop();
                        MethodExecutionFinished();
                        ChangeState(MethodState.Idle);
                        break;
                    }
                default:
                    {
                        bRunNext = false;
                        break;
                    }
            }

            return bRunNext;
        }

        /// <summary>
        /// Timer callback that steps the machine only in the two states that count ticks; in any
        /// other state the tick is ignored.
        /// </summary>
        private void OnReformNetworkTimer(object sender)
        {
            if ((State.CompareTo(MethodState.ReformNetworkWaitCmd48PollStart) == 0) ||
                (State.CompareTo(MethodState.ReformNetworkWaitDuration) == 0))
            {
                // A false result here ends the method with Error status and stops the progress
                // display.
                if (ExecuteState() == false)
                {
                    // something went wrong
                    Progress.Stop();
                    MethodExecStatus = Types.eMethodExecStatus.Error;
                    MethodExecutionFinished();
                }
            }
        }
    }
}
