/*
 * Performs a device reset as a state machine. After the user confirms, it sends command 42 with a
 * response code 0 treated as success. If that succeeds, a one-second timer counts down a fixed
 * ten-second wait. Handle_ExecuteState does one step per call, driven first by the transaction
 * result and then by OnResetWait on each tick; _iCounter and _waitTimer are shared between these
 * calls. A failure, a lost connection or the end of the countdown leads through DeviceResetFin,
 * which stops the progress display, to Final, which reports completion and returns to Idle.
 */
using System;
using System.Threading;

namespace DeviceDriver
{
    /// <summary>
    /// Master Reset method which resets the process field device motor control.
    /// </summary>
    internal class CMethodReset : CMethodBase
    {
        // special command 42 for device reset
        private const ushort _cuiCmdDeviceReset = 42;
        private const int _ciResetDuration = 10;   //10 [s]
        private const int _ciOneSecond = (1000);         //1 [s]
        /// <summary>
        /// Ticks left in the post-reset wait; set to _ciResetDuration once command 42 succeeds.
        /// </summary>
        private int _iCounter = 0;

        /// <summary>
        /// Created after the command succeeds, then stopped and disposed when the wait ends.
        /// </summary>
        Timer _waitTimer = null;

        /// <summary>
        /// Enumeration of the method states
        /// </summary>
        private enum MethodState { Idle, DeviceResetStart, DeviceResetWaitResponse, DeviceResetWaitDuration, DeviceResetFin, Final };

        // Allowed state changes Mealy Automat
        private static readonly Enum[][] _AllowedStateChanges =
        {
            new Enum[] { MethodState.Idle, MethodState.DeviceResetStart, MethodState.Final },
            new Enum[] { MethodState.DeviceResetStart, MethodState.DeviceResetWaitResponse, MethodState.Final },
            new Enum[] { MethodState.DeviceResetWaitResponse, MethodState.DeviceResetWaitDuration, MethodState.DeviceResetFin },
            new Enum[] { MethodState.DeviceResetWaitDuration, MethodState.DeviceResetWaitDuration, MethodState.DeviceResetFin },
            new Enum[] { MethodState.DeviceResetFin, MethodState.Final },
            new Enum[] { MethodState.Final, MethodState.Idle },
        };


        /// <summary>
        /// Public constructor.
        /// </summary>
        /// <param name="db">Device database</param>
        public CMethodReset(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            RunNewState(MethodState.DeviceResetStart);
        }

        /// <summary>
        /// Runs one step for the current state; it returns false in Idle or an unknown state, which
        /// OnResetWait reports as an error.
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
                case MethodState.DeviceResetStart:
                    {
                        if (!UserQuery("Connection will be lost. Confirm device reset.|de|Verbindung wird unterbrochen. Zurücksetzen des Gerätes bestätigen.|fr|La connexion sera perdue. Confirmer la réinitialisation de l'appareil.|es|Se va a perder la conexión. Confirmar el reinicio del equipo.|it|La connessione si interromperà. Confermare il ripristino del dispositivo.|jp|接続は切れるでしょう。 デバイスのリセットを確認してください。"))
                        {
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                            Progress.Start("Execute reset. Please wait...|de|Neustart durchführen. Bitte warten …|fr|Exécuter la réinitialisation. Veuillez patienter...|es|Reiniciar. Por favor, espere...|it|Eseguire il ripristino. Attendere...|jp|リセットを実行しています。 お待ちください・・・。");
                            // The state is set before the command is queued, so the step reached
                            // after the transaction is the one that checks ComSuccess.
                            ChangeState(MethodState.DeviceResetWaitResponse);
                            // Response code 0 is mapped to success, so a plain acceptance of
                            // command 42 counts as a successful transaction.
                            CCmd cmd = new CCmd(_cuiCmdDeviceReset, null, null, new CResponseCode(0, CResponseCode.enResponseAction.Success, "No Command-Specicific Errors"));
                            // Queued through the database with the offline value of const_uint1_0
                            // as data and OnTransaction as the completion callback.
                            Db.AddMethodTransaction(new CCmdQueueItem(Db,
                                                                      cmd,
                                                                      Db.GetAttrVarValue(Types.eOnOfflineIdx.Offline, Db.GetTLOId(enumTLO.const_uint1_0.ToString())),
                                                                      null,
                                                                      OnTransaction));
                        }
                        break;
                    }
                case MethodState.DeviceResetWaitResponse:
                    {
                        if (ComSuccess == false)
                        {
                            UserMessage("Aborting method due to last error|de|Methode wegen letztem Fehler abgebrochen|fr|Interrompre la méthode en raison de la dernière erreur :|es|Cancelando el método debido al último error:|it|Metodo annullato a causa dell'ultimo errore|jp|最後のエラーが原因で、メソッドを中断しました。");
                            // Goes through DeviceResetFin so that the progress display started
                            // earlier is stopped.
                            RunNewState(MethodState.DeviceResetFin);
                        }
                        else
                        {
                            // cmd 42 returns if command was acccepted
                            Progress.Start("Reset succeeded. Please wait...|de|Zurücksetzen erfolgreich. Bitte warten …|fr|Réinitialisation réussie. Veuillez patienter...|es|Reinicio completado satisfactoriamente. Por favor, espere...|it|Ripristino riuscito. Attendere...|jp|リセットが成功しました。 お待ちください・・・。");
                            _iCounter = _ciResetDuration;
                            // One progress step per tick: ten steps over the ten-second wait.
                            Progress.RangeStart(0, 100, _iCounter);
                            ChangeState(MethodState.DeviceResetWaitDuration);
                            _waitTimer = new Timer(OnResetWait,
                                                   null,
                                                   _ciOneSecond,
                                                   _ciOneSecond);
                        }
                        break;
                    }
                case MethodState.DeviceResetWaitDuration:
                    {
                        // gateway disables communication until _ciResetDuration is over
                        if (Db.ConnectionStatus == SDKTYPELIBLib.enumSDKConnectionState.enumSDKConnectionState_ONLINE)
                        {
                            // With the counter at 10, the tenth online tick brings it to 0 and
                            // ends the wait; a tick that finds the connection not online ends the
                            // wait at once.
                            Progress.RangeStep();
                            if ((--_iCounter) > 0)
                            {
                                ChangeState(MethodState.DeviceResetWaitDuration);
                                break;
                            }
                        }
                        // Stops further ticks before disposing the timer.
                        _waitTimer.Change(Timeout.Infinite, Timeout.Infinite);
                        _waitTimer.Dispose();
                        UserMessage("Device reset finished. Eventually communication errors occur and the connection to the gateway must be reestablished.|de|Geräte Reset abgeschlossen. Eventuell traten Kommunikationsfehler auf, die Verbindung zum Gateway ist wieder herzustellen..|jp|デバイスのリセットは終了しました。 通信エラーが発生するかもしれません、そしてゲートウェイへの接続が再構築されなければなりません。");
                        RunNewState(MethodState.DeviceResetFin);
                        break;
                    }
                case MethodState.DeviceResetFin:
                    {
                        Progress.Stop();
                        RunNewState(MethodState.Final);
                        break;
                    }
                case MethodState.Final:
                    {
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
        /// Timer callback that calls ExecuteState on every tick without checking the state; a false
        /// result marks the method as failed and finishes it.
        /// </summary>
        protected void OnResetWait(object sender)
        {
            if (ExecuteState() == false)
            {
                MethodExecStatus = Types.eMethodExecStatus.Error;
                MethodExecutionFinished();
            }
        }
    }
}
