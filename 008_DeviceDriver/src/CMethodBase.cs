using System;
using System.Collections;
using System.Runtime.CompilerServices;
using SDKTYPELIBLib;

namespace DeviceDriver
{
    // Basis class for all special methods
    internal abstract class CMethodBase
    {
        /// <summary>
        /// Called once from Start after the status is set to success and the method is activated in
        /// the database; it is expected to kick off the first state, usually through RunNewState.
        /// </summary>
        protected abstract void Handle_Start();
        /// <summary>
        /// Runs the work of the current State; returning false makes the caller set the status to
        /// error and finish the method.
        /// </summary>
        protected abstract bool Handle_ExecuteState();

        #region State machine

        /// <summary>
        /// Set to the first state of the first transition row by InitializeAllowedStateChanges, so
        /// the first row of every subclass table must start with its idle state.
        /// </summary>
        private Enum _currentState = null;    // Current state of method state machine
        private Enum _idleState = null;       // First state of the first transition row

        /// <summary>
        /// State of the executed method
        /// </summary>
        protected Enum State
        {
            get { return _currentState; }
        }

        #endregion

        #region Member variables and Property access

        private int m_AttrId = 0;               // Attribute id of this method instance
        private CProgress m_Progress = null;    // The progress of this method instance
        private CDataBase m_Db = null;          // The database of this method instance
        private CAttr m_Attr = null;            // The attribute of this
        private Types.tMethodExecCallBack m_CallBack = null;   // The execution complete call back function
        private Types.eMethodExecStatus m_eMethodExecStatus = Types.eMethodExecStatus.idle;    // Status of method execution
        private bool m_bComSuccess = false;     // Communication success
        private byte m_byResponseCode = 0x00;   // Response code
        /// <summary>
        /// Maps each source state to a Hashtable whose keys are the states it may move to; the
        /// values are unused.
        /// </summary>
        private System.Collections.Hashtable _allowedStateChanges = new System.Collections.Hashtable();   // Allowed state changes of the method state machine

        public CMethodBase(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack, Enum[][] stateChanges)
        {
            m_AttrId = attrid;
            m_Progress = progress;
            m_Db = db;
            m_CallBack = callBack;

            // Initialize the method state machine
            InitializeAllowedStateChanges(stateChanges);
        }

        /// <summary>
        /// Att id getter
        /// </summary>
        public int AttrId
        {
            get { return m_AttrId; }
        }

        /// <summary>
        /// Access to progress object
        /// </summary>
        protected CProgress Progress
        {
            get { return m_Progress; }
        }

        /// <summary>
        /// Access to database
        /// </summary>
        protected CDataBase Db
        {
            get { return m_Db; }
        }

        /// <summary>
        /// Access to attribute instance
        /// </summary>
        private CAttr Attr
        {
            get { return m_Attr; }
        }

        /// <summary>
        /// Getter / Setter method for member variables MethodExecStatus
        /// </summary>
        protected Types.eMethodExecStatus MethodExecStatus
        {
            get { return m_eMethodExecStatus; }
            set { m_eMethodExecStatus = value; }
        }

        /// <summary>
        /// Communication success of last read/write
        /// </summary>
        protected bool ComSuccess
        {
            get { return m_bComSuccess; }
        }

        /// <summary>
        /// The response code from the last read / write command
        /// </summary>
        protected byte ResponseCode
        {
            get { return m_byResponseCode; }
        }

        #endregion

        /// <summary>
        /// Start the execution of this method
        /// </summary>
        public void Start(CAttr attr)
        {
            // The status starts as success for each run; states only overwrite it on failure, and
            // MethodExecutionFinished reports whatever value is left here.
            MethodExecStatus = Types.eMethodExecStatus.OK;
            m_Db.MethodActivate(true);
            
            // Save reference to the attribute to protect object from deletion while method is active
            m_Attr = attr;

            // Handle_Start may run several states synchronously, and may even finish the method,
            // before Start returns.
            Handle_Start();
        }

        /// <summary>
        /// Calling method callback object and exit this method
        /// </summary>
        protected void MethodExecutionFinished()
        {
            // Must be the counterpart of MethodActivate(true) in Start; every path through a
            // subclass state machine has to reach this exactly once or the database stays in
            // method mode.
            Db.MethodActivate(false);

            // Idle again before the end is told, so the callback may start this method anew.
            _currentState = _idleState;

            if (m_CallBack != null)
            {
                m_CallBack(m_eMethodExecStatus);
            }

            // Dropped only after the callback so the attribute is still held while the caller
            // reacts to the result.
            m_Attr = null;
        }

        /// <summary>
        /// Check if this instance is the method for a specific TLO ID
        /// </summary>
        /// <param name="tloId">TLO ID to check</param>
        /// <returns>True if the instance is the method</returns>
        protected bool ThisMethodIs(enumTLO tloId)
        {
            // Compares against the attribute id stored in slot 2 of the TLO's attribute list.
            int attr = m_Db.GetTLOAttributeId(m_Db.GetTLOId(tloId), 2);

            return (m_AttrId == attr);
        }

        /// <summary>
        /// Execute next method state.
        /// The state is executed from current state not from NextState.
        /// </summary>
        /// <returns>true state executed successfully, false method finished</returns>
        protected bool ExecuteState()
        {
            bool bCont = false;

            // A state that throws ends the method with status error, as a failing state does; the exception
            // would otherwise leave the driver's thread and the method would never finish.
            try
            {
                bCont = Handle_ExecuteState();
            }
            catch (Exception ex)
            {
                BrinoLin.Infrastructure.Logging.Log.Error(this, "method state " + State + ": " + ex);
            }

            return bCont;
        }

        protected string ComErrorText()
        {
            // The text uses the "english|de|german|jp|japanese" format that LangText resolves to
            // the current language.
            string strError = CAttrVarLabel.LangText("communication error|de|Kommunikationsfehler|jp|通信エラー", m_Db.LanguageId);

            // A non-zero response code means the device answered but rejected the command, so that
            // message takes priority over the generic communication error.
            if (m_byResponseCode != 0x00)
            {
                strError = CAttrVarLabel.LangText("command failed with response code|de|Kommnado fehlgeschlagen mit Responsecode|jp|コマンドが失敗しました。レスポンスコードがあります。", m_Db.LanguageId) + " " + m_byResponseCode.ToString();
            }

            return strError;
        }

        /// <summary>
        /// Adds a transaction for a TLO (with callback)
        /// </summary>
        /// <param name="strTloName"></param>
        /// <param name="oValue"></param>
        /// <param name="bWrite"></param>
        protected void AddMethodTransaction(string strTloName, object oValue = null, bool bWrite = false)
        {
            // Uses a callback by default, so the response re-enters the state machine through
            // OnTransaction.
            AddMethodTransaction(strTloName, oValue, bWrite, true);
        }

        /// <summary>
        /// Adds a transaction for a TLO (callback optional)
        /// </summary>
        /// <param name="strTloName"></param>
        /// <param name="oValue"></param>
        /// <param name="bWrite"></param>
        /// <param name="bUseCallback">true: Adds callback function to transaction / false: no callback function added</param>
        protected void AddMethodTransaction(string strTloName, object oValue, bool bWrite, bool bUseCallback)
        {
            // Get var
            CAttrVarValue var = m_Db.GetAttrVarValue(Types.eOnOfflineIdx.online, m_Db.GetTLOId(strTloName));

            // Get Cmd
            CCmd cmd = (bWrite) ? var.GetWriteCmd() : var.GetReadCmd();

            // Finally add transaction
            m_Db.AddMethodTransaction(new CCmdQueueItem(m_Db, cmd, var, oValue, (bUseCallback) ? new Types.tSetValueCallBack(OnTransaction) : null));
        }

        /// <summary>
        /// Use this to temporary store values in menu item values.
        /// </summary>
        protected void SetMenuItemValue(Types.eOnOfflineIdx offlineindex, enumTLO tlo, object oValue)
        {
            // The menu item value lives in attribute slot 7 of the TLO.
            Db.ValueMenuItemSetValue(Db.GetTLOAttributeId(Db.GetTLOId(tlo), 7), offlineindex, oValue, null);
        }

        /// <summary>
        /// Use this to write new values to variables in database without any transaction and finalize or flash!
        /// </summary>
        protected void SetValue(Types.eOnOfflineIdx offlineindex, enumTLO tlo, object oValue)
        {
            CAttrVarValue var = Db.GetAttrVarValue(offlineindex, (short)Db.GetTLOId(tlo));
            if (var != null)
            {
                var.ValueSetValue(oValue);
            }
        }

        /// <summary>
        /// Use this to write new values to variables in database without any transaction and finalize or flash!
        /// </summary>
        protected void SetValueWithUpdate(Types.eOnOfflineIdx offlineindex, enumTLO tlo, object oValue)
        {
            CAttrVarValue var = Db.GetAttrVarValue(offlineindex, (short)Db.GetTLOId(tlo));
            if (var != null)
            {
                var.SetValue(oValue, null);
            }
        }

        protected uint GetValueUInt(Types.eOnOfflineIdx offlineindex, enumTLO tlo, uint defvalue = 0)
        {
            uint retVal = defvalue;
            CAttrVarValue var = Db.GetAttrVarValue(offlineindex, (short)Db.GetTLOId(tlo));

            // Exact type comparison is used, so subclasses of these value types fall through and
            // return defvalue. var is dereferenced without a null check.
            if (var.GetType() == typeof(CAttrVarValueUInt4))
            {
                CAttrVarValueUInt4 val = var as CAttrVarValueUInt4;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueUInt3))
            {
                CAttrVarValueUInt3 val = var as CAttrVarValueUInt3;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueUInt2))
            {
                CAttrVarValueUInt2 val = var as CAttrVarValueUInt2;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueUInt1))
            {
                CAttrVarValueUInt1 val = var as CAttrVarValueUInt1;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueBitEnum1))
            {
                CAttrVarValueBitEnum1 val = var as CAttrVarValueBitEnum1;
                if (val != null)
                {
                    // Enum and bit-enum values go through GetValueAnyType and are narrowed via
                    // UInt16 before widening to uint.
                    retVal = Convert.ToUInt16(val.GetValueAnyType());
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueEnum1))
            {
                CAttrVarValueEnum1 val = var as CAttrVarValueEnum1;
                if (val != null)
                {
                    retVal = Convert.ToUInt16(val.GetValueAnyType());
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueEnum1NetworkAccessMode))
            {
                CAttrVarValueEnum1NetworkAccessMode val = var as CAttrVarValueEnum1NetworkAccessMode;
                if (val != null)
                {
                    retVal = Convert.ToUInt16(val.GetValueAnyType());
                }
            }

            return retVal;
        }

        protected float GetValueFloat(Types.eOnOfflineIdx offlineindex, enumTLO tlo, float defvalue)
        {
            float retVal = defvalue;
            CAttrVarValue var = Db.GetAttrVarValue(offlineindex, (short)Db.GetTLOId(tlo));

            if (var.GetType() == typeof(CAttrVarValueReal4))
            {
                CAttrVarValueReal4 val = var as CAttrVarValueReal4;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueUInt4))
            {
                CAttrVarValueUInt4 val = var as CAttrVarValueUInt4;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueUInt3))
            {
                CAttrVarValueUInt3 val = var as CAttrVarValueUInt3;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }

            else if (var.GetType() == typeof(CAttrVarValueUInt2))
            {
                CAttrVarValueUInt2 val = var as CAttrVarValueUInt2;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueUInt1))
            {
                CAttrVarValueUInt1 val = var as CAttrVarValueUInt1;
                if (val != null)
                {
                    retVal = val.GetValue();
                }
            }
            else if (var.GetType() == typeof(CAttrVarValueBitEnum1))
            {
                CAttrVarValueBitEnum1 val = var as CAttrVarValueBitEnum1;
                if (val != null)
                {
                    retVal = Convert.ToUInt16(val.GetValueAnyType());
                }
            }
            return retVal;
        }

        protected string GetValueString(Types.eOnOfflineIdx offlineindex, enumTLO tlo, string defvalue = null)
        {
            string retVal = defvalue;
            CAttrVarValue var = Db.GetAttrVarValue(offlineindex, (short)Db.GetTLOId(tlo));
            if (var != null)
            {
                retVal = var.GetValueString();
            }
            return retVal;
        }

        protected byte[] GetValueByteArray(Types.eOnOfflineIdx offlineindex, enumTLO tlo)
        {
            byte[] retVal = null;
            CAttrVarValue var = Db.GetAttrVarValue(offlineindex, (short)Db.GetTLOId(tlo));
            if (var != null)
            {
                retVal = var.GetValueBytes();
            }
            return retVal;
        }

        /// <summary>
        /// Only the listed value types are copied; any other source type returns without writing
        /// anything. The destination must exist and, for time and IPv4 values, be of the same type
        /// as the source.
        /// </summary>
        protected void Copy(short shTloIdSrc, Types.eOnOfflineIdx eOnfSrc, short shTloIdDst, Types.eOnOfflineIdx eOnfDst)
        {
            // Read
            CAttrVarValue srcVar = Db.GetAttrVarValue(eOnfSrc, shTloIdSrc);
            
            if (srcVar is CAttrVarValueUInt2)
            {
                ushort val = (srcVar as CAttrVarValueUInt2).GetValue();

                // Write
                Db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(val);
                return;
            }
            else if (srcVar is CAttrVarValueEnum2)
            {
                ushort val = (srcVar as CAttrVarValueEnum2).GetValue();

                // Write
                Db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(val);
                return;
            }
            else if (srcVar is CAttrVarValueEnum1)
            {
                byte val = (srcVar as CAttrVarValueEnum1).GetValue();

                // Write
                Db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(val);
                return;
            }
            else if (srcVar is CAttrVarValueBitEnum1)
            {
                // Reads through the one-byte unsigned interface so the raw bit field is copied
                // instead of a decoded enum.
                byte bitField = ((Types.IAttrValueUnsignedInteger1)(srcVar as CAttrVarValueBitEnum1)).GetValue();

                // Write
                Db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(bitField);
                return;
            }
            else if (srcVar is CAttrVarValueTimeValue4)
            {
                // Read
                Int64 i64 = 0;
                (srcVar as CAttrVarValueTimeValue4).GetValueParts(out i64);

                // Write
                (Db.GetAttrVarValue(eOnfDst, shTloIdDst) as CAttrVarValueTimeValue4).SetValueParts(i64);
                return;
            }
            else if (srcVar is CAttrVarValueReal4)
            {
                // Read
                float r = (srcVar as CAttrVarValueReal4).GetValue();

                // Write
                Db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(r);
                return;
            }
            else if (srcVar is CAttrVarValueUInt4IPV4Address)
            {
                // Read
                int i = 0;

                // Write
                (Db.GetAttrVarValue(eOnfDst, shTloIdDst) as CAttrVarValueUInt4IPV4Address).SetValueBytes((srcVar as CAttrVarValueUInt4IPV4Address).GetValueBytes(), ref i);
                return;
            }
            else if (srcVar is CAttrVarValueAsciiString)
            {
                // Read
                string val = (srcVar as CAttrVarValueAsciiString).GetValueString();

                // Write
                Db.GetAttrVarValue(eOnfDst, shTloIdDst).SetValueAndFlags(val);
                return;
            }

            return;
        }

        protected void CopyToOnline(enumTLO eTlo, params int[] index)
        {
            // Source and destination use the same TLO id and index, so this copies the offline
            // copy of a value over its online copy.
            Copy((short)Db.GetTLOId(eTlo, index), Types.eOnOfflineIdx.Offline, (short)Db.GetTLOId(eTlo, index), Types.eOnOfflineIdx.online);
        }

        protected void EditDone(enumTLO etlo, Types.eOnOfflineIdx online)
        {
            CAttrVarValue var = Db.GetAttrVarValue(online, (short)Db.GetTLOId(etlo));
            if (var != null)
            {
                var.EditDone();
                var.CallUpdate();
            }
        }

        /// <summary>
        /// Help - method to Merge two language string. String A is in your language and string B is english
        /// </summary>
        internal string MergeLangs(string sa, string sb)
        {
            return CAttrVarLabel.LangText(sa, m_Db.LanguageId) + CAttrVarLabel.LangText(sb, m_Db.LanguageId);
        }

        /// <summary>
        /// Security question to the user
        /// </summary>
        /// <returns></returns>
        protected bool UserExclamation(string sMsg)
        {
            return (MessageBox(sMsg, enumSDKMessageBoxTypes.enumSDKMsgBox_Exclamation, enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_OkCancel, enumSDKMessageBoxButton.enumSDKMsgBtn_Cancel) == enumSDKMessageBoxButton.enumSDKMsgBtn_Ok);
        }


        /// <summary>
        /// Information to the user (typisch Button = OK)
        /// </summary>
        protected void UserMessage(string sMsg)
        {
            MessageBox(sMsg, enumSDKMessageBoxTypes.enumSDKMsgBox_OK, enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_Ok, enumSDKMessageBoxButton.enumSDKMsgBtn_Ok);
        }

        /// <summary>
        /// Security question to the user
        /// </summary>
        /// <returns></returns>
        protected bool UserQuery(string sMsg)
        {
            return (MessageBox(sMsg, enumSDKMessageBoxTypes.enumSDKMsgBox_Question, enumSDKMessageBoxButtonGroup.enumSDKMsgButtons_YesNo, enumSDKMessageBoxButton.enumSDKMsgBtn_Yes) == enumSDKMessageBoxButton.enumSDKMsgBtn_Yes);
        }

        /// <summary>
        /// Helper function to call MessageBox from ISDKUserInteraction
        /// </summary>
        protected enumSDKMessageBoxButton MessageBox(string sMsgText, enumSDKMessageBoxTypes enType, enumSDKMessageBoxButtonGroup enButtons, enumSDKMessageBoxButton enDefault)
        {
            // Fallback result used when the SDK call throws; the exception is swallowed, so
            // callers cannot tell a failure apart from a real answer.
            enumSDKMessageBoxButton enRetVal = (enumSDKMessageBoxButton)1;

            try
            {
                // The translated text is XML-escaped before being handed to the SDK message box.
                enRetVal = ((ISDKUserInteraction)m_Db.SDKManager).MessageBox(m_Db.ModuleID, System.Security.SecurityElement.Escape(CAttrVarLabel.LangText(sMsgText, m_Db.LanguageId)), enType, enButtons, enDefault);
            }
            catch (Exception)
            {
            }

            return enRetVal;
        }

        /// <summary>
        /// Callback function for transactions
        /// </summary>
        /// <param name="value"></param>
        /// <param name="enFlags"></param>
        /// <param name="iAttributeId"></param>
        /// <param name="onOffline"></param>
        protected void OnTransaction(Types.IAttributeValueBase value, Types.tParamFlags enFlags, int iAttributeId, Types.eOnOfflineIdx onOffline)
        {

            // Runs when a queued transaction completes; it records the result and drives the next
            // state.
            CAttrVarValue av = (CAttrVarValue)m_Db.GetAttr(iAttributeId, onOffline);

            if (av != null)
            {
                // Response code is taken from the attribute after the transaction; with no
                // attribute it reads as 0x00 (no response error).
                m_byResponseCode = av.LastResponseCode;
            }
            else
            {
                m_byResponseCode = 0x00;
            }

            // Check flags and if transaction was successful
            if (((enFlags & Types.tParamFlags.ComError) == Types.tParamFlags.NONE))
            {
                // Transaction ok
                m_bComSuccess = true;
            }
            else
            {
                // Transaction failed
                m_bComSuccess = false;
            }

            // The state was already changed before the transaction was queued, so this executes
            // the waiting state set by the subclass.
            if (!ExecuteState())
            {
                MethodExecStatus = Types.eMethodExecStatus.Error;

                MethodExecutionFinished();
            }
        }

        #region State machine methods

        /// <summary>
        /// Initialize allowed state changes from constructor parameter into member variable
        /// </summary>
        /// <param name="stateChanges"></param>
        private void InitializeAllowedStateChanges(Enum[][] stateChanges)
        {
            _allowedStateChanges = new System.Collections.Hashtable();
            System.Collections.Hashtable actAllowedStateChanges;

            foreach (Enum[] transition in stateChanges)
            {
                actAllowedStateChanges = new System.Collections.Hashtable();
                for (int i = 1; i < transition.Length; i++)
                {
                    // Duplicate targets in one row, or duplicate source states across rows, make
                    // Hashtable.Add throw, so the constructor fails.
                    actAllowedStateChanges.Add(transition[i], 0);
                }
                _allowedStateChanges.Add(transition[0], actAllowedStateChanges);
            }

            _currentState = _idleState = stateChanges[0][0];
        }

        /// <summary>
        /// Change state of method execution.
        /// </summary>
        /// <param name="newState">New state of method</param>
        /// <returns>true allowed state change; false state change not allowed</returns>
        protected bool ChangeState(Enum newState)
        {
            System.Collections.Hashtable actAllowedStateChanges = (System.Collections.Hashtable)_allowedStateChanges[_currentState];
            if (actAllowedStateChanges == null)
            {
                // A state with no row in the table cannot be left at all.
                throw new NotImplementedException("Current method state machine state unknown.");
            }

            // The state is switched even when the transition is not allowed; only the return value
            // reports the violation, and callers that ignore it keep running.
            bool bAllowed = (actAllowedStateChanges != null) && (actAllowedStateChanges.ContainsKey(newState));

            _currentState = newState;

            return bAllowed;
        }

        /// <summary>
        /// Change state of method execution and execute state.
        /// </summary>
        /// <param name="newState">New state of method</param>
        protected void RunNewState(Enum newState)
        {
            bool bCont = false;

            bCont = ChangeState(newState);

            // Execute next method state
            if (bCont)
            {
                bCont = ExecuteState();
            }

            if (!bCont)
            {
                // State execution error
                MethodExecStatus = Types.eMethodExecStatus.Error;

                // Both a refused transition and a failing state end the method with status error.
                MethodExecutionFinished();
            }
        }

        #endregion
    }
}
