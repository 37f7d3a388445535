/*
 * Starts a device self-test by sending one command and tells the user it has begun; the test
 * result itself is not read here. Handle_Start enters SelfTestStart, which switches to
 * SelfTestWaitResponse and queues a CCmd directly on the database with OnTransaction as its
 * callback. The wait state reports either the communication error text or a started message. Final
 * then reports completion and returns to Idle.
 */
using System;
using DeviceDriverAccess;
using Types;
using SDKTYPELIBLib;

namespace DeviceDriver
{
    internal class CMethodSelftest : CMethodBase
    {
        /// <summary>
        /// Command number passed to CCmd to start the self-test.
        /// </summary>
        private const ushort _cuiCmdSelfTest = 41;



        // Table of allowed Transition States
        private static readonly Enum[][] _AllowedStateChanges =  {
                new Enum[] { MethodState.Idle, 
                             MethodState.SelfTestStart , MethodState.Final,},
                new Enum[] { MethodState.SelfTestStart, 
                             MethodState.SelfTestWaitResponse,MethodState.Final,},
                new Enum[] { MethodState.SelfTestWaitResponse, 
                            MethodState.Final,},
                new Enum[] { MethodState.Final, MethodState.Idle,}
         };

        /// <summary>
        /// Each row of _AllowedStateChanges starts with one of these states, followed by its
        /// allowed targets. SelfTestWaitResponse may only move to Final.
        /// </summary>
        private enum MethodState
        {
            Idle = 0,
            SelfTestStart,
            SelfTestWaitResponse,
            Final
        }

        public CMethodSelftest(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {
        }

        protected override void Handle_Start()
        {
            RunNewState(MethodState.SelfTestStart);
        }

        protected override bool Handle_ExecuteState()
        {
            Boolean lRetVal = true;

            switch ((MethodState)State)
            {
                case MethodState.Idle:
                    // Not Allowed to Execute in this State
                    lRetVal = false;
                    break;

                case MethodState.SelfTestStart:
                    // The state changes before the command is queued, so the response is handled
                    // in SelfTestWaitResponse.
                    ChangeState(MethodState.SelfTestWaitResponse);
                    // Initiate Self Test
                    CCmd lCmdActivate = new CCmd(_cuiCmdSelfTest,
                                    null, // CCmdReqCallback
                                    null, // CCmdRspCallback
                                    new CResponseCode(0, CResponseCode.enResponseAction.Success, "No Command-Specicific Errors"));
                    // The command has no request or response callbacks and one response code, 0,
                    // which maps to Success. It is queued with a ushort value of 0 and with
                    // OnTransaction to resume the method.
                    Db.AddMethodTransaction(new CCmdQueueItem(this.Db,
                                                            lCmdActivate,
                                                            new CAttrVarValueUInt2((ushort)0),
                                                            null,
                                                            OnTransaction));
                    break;

                case MethodState.SelfTestWaitResponse:
                    // On failure, MergeLangs joins the localized prefix with ComErrorText so the
                    // device's error text follows it. On success, the message only states that the
                    // test started and points the user to the status flags.
                    if (!ComSuccess)
                    {
                        UserMessage(MergeLangs("Failed with error:|de|Ausfall mit Fehler:|fr|Echec avec erreur :|es|Fallo con error:|it|Non riuscito con errore:|jp|失敗しました。エラーがあります。：", ComErrorText()));
                    }
                    else
                    {
                        UserMessage("Self-test started. See status flags for result.|de|Selbsttest gestartet. Siehe Status-Flags für Ergebnis.|fr|Auto-test démarré. Voir les drapeaux d'état pour le résultat.|es|Se ha iniciado una autocomprobación. Véase el resultado en los marcadores de estado.|it|L'autodiagnosi è stata avviata. Vedi risultato nell'indicazione di stato.|jp|セルフテストが始まりました。 結果を、ステータスフラグから見てください。");
                    }
                    // Both branches end in Final, the only target allowed from
                    // SelfTestWaitResponse.
                    RunNewState(MethodState.Final);
                    break;

                case MethodState.Final:
                    MethodExecutionFinished();
                    ChangeState(MethodState.Idle);
                    break;
                default:
                    lRetVal = false;
                    break;
            }
            return lRetVal;
        }

        /// <summary>
        /// Runs the state machine once. If that returns false, the method is marked as Error and
        /// completion is reported.
        /// </summary>
        protected void OnResetWait(object sender)
        {
            if (ExecuteState() == false)
            {
                MethodExecStatus = eMethodExecStatus.Error;
                MethodExecutionFinished();
            }
        }





    }
}
