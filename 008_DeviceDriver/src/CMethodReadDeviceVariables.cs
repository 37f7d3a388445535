/*
 * Reads the device's loop current and four process variables and stores them as XML text in the
 * offline var_read_device_variables value. Handle_Start enters ReadVariablesStart, and each later
 * call of Handle_ExecuteState runs one step of the cycle Idle → ReadVariablesStart →
 * WaitReadVariablesResponse → Final → Idle. One transaction is queued for the analogue value. Only
 * when it completes with ComSuccess does test gather the five values, serialize them and store the
 * text. If the transfer fails, or the online iocard value equals 251, the method reaches Final
 * without writing anything.
 */
using ZenbeFen.Wgw.Pf.Serializable;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace DeviceDriver
{
    internal class CMethodReadDeviceVariables : CMethodBase
    {
        private enum MethodState
        {
            Idle,
            ReadVariablesStart,
            WaitReadVariablesResponse,
            Final
        }
        /// <summary>
        /// Each row lists a state and then the states it may change to. The table is passed to the
        /// base constructor, and Final may only lead back to Idle.
        /// </summary>
        private static readonly System.Enum[][] _AllowedStateChanges =
			{
                new System.Enum[] { MethodState.Idle, MethodState.ReadVariablesStart,   MethodState.Final },
                new System.Enum[] { MethodState.ReadVariablesStart, MethodState.WaitReadVariablesResponse,  MethodState.Final },
                new System.Enum[] { MethodState.WaitReadVariablesResponse, MethodState.Final },
				new System.Enum[] { MethodState.Final, MethodState.Idle },
            };

        /// <summary>
        /// constructor, execute the method
        /// </summary>
        public CMethodReadDeviceVariables(int attrid, CDataBase db, CProgress progress, Types.tMethodExecCallBack callBack)
            : base(attrid, db, progress, callBack, _AllowedStateChanges)
        {

        }
        protected override void Handle_Start()
        {
           
            RunNewState(MethodState.ReadVariablesStart);
      }
    
        /// <summary>
        /// job manager of the method
        /// </summary>
        /// <returns>true</returns>
        protected override bool Handle_ExecuteState()
        {
            // The return value tells the caller whether this call acted on a state. Idle and any
            // state outside the enum return false.
            bool stateChanged = true;
            // A new DeviceVariablesType is created on every call, so the object that test
            // serializes holds only the values read during that same call.
            Dvariables = new DeviceVariablesType();
            switch ((MethodState)this.State)
            {
                case MethodState.Idle:
                    {
                        stateChanged = false;
                        break;
                    }
               
                //read device variables
                case MethodState.ReadVariablesStart:
                    {
                  
          if(this.GetValueUInt(Types.eOnOfflineIdx.online, enumTLO.var_device_iocard, 251)==251)
                        {
                            RunNewState(MethodState.Final);
                        }
                        else
                        {
                        // The state is switched before the transaction is queued, so the next pass
                        // of Handle_ExecuteState that follows it runs as
                        // WaitReadVariablesResponse.
                        this.ChangeState(MethodState.WaitReadVariablesResponse);
                        // Only var_device_analoguevalue is named in the transaction; test reads
                        // the PV, SV, TV and QV values directly from the online data.
                        this.AddMethodTransaction(CConsts.GetEnumDescription((System.Enum)enumTLO.var_device_analoguevalue), null, false, true);
                        
                        }
                       
                        
                        break;
                    }
                case MethodState.WaitReadVariablesResponse:
                    {
                    // ComSuccess refers to the transaction queued in ReadVariablesStart. On
                    // failure no value is read and nothing is stored.
                    if (!this.ComSuccess)
                    {
                        
                        this.RunNewState(MethodState.Final);
                    }
                    else
                    {
                        this.test();
                        this.RunNewState(MethodState.Final);
                    }
                   
                        break;
                    }
                case MethodState.Final:
                    {
                        // Completion is reported first, then the state returns to Idle, which is
                        // the only change the table allows from Final.
                        this.MethodExecutionFinished();
                        this.ChangeState(MethodState.Idle);
                        break;
                    }
                default:
                    {
                        stateChanged = false;
                        break;
                    }
            }
            return stateChanged;
        }
        /// <summary>
        /// Reads the loop current, PV, SV, TV and QV as online floats, passing float.NaN as the
        /// third argument each time, and copies them into Dvariables. It then serializes Dvariables
        /// with XmlSerializer through an XmlTextWriter into a StringWriter and stores the text
        /// offline. Dvariables must already be set; Handle_ExecuteState creates it on every call.
        /// </summary>
        private void test()
        {
            float valu = 0.0f;
            valu = this.GetValueFloat(Types.eOnOfflineIdx.online, enumTLO.var_device_analoguevalue, float.NaN);
            Dvariables.Loopcurrent = valu;
            valu = this.GetValueFloat(Types.eOnOfflineIdx.online, enumTLO.var_device_pv, float.NaN);
            Dvariables.PV = valu;
            valu =this.GetValueFloat(Types.eOnOfflineIdx.online, enumTLO.var_device_sv, float.NaN);
            Dvariables.SV = valu;
            valu =this.GetValueFloat(Types.eOnOfflineIdx.online, enumTLO.var_device_tv, float.NaN);
            Dvariables.TV = valu;
            valu =this.GetValueFloat(Types.eOnOfflineIdx.online, enumTLO.var_device_qv, float.NaN);
            Dvariables.QV = valu;
            
            XmlSerializer serializer = new XmlSerializer(typeof(DeviceVariablesType));
            stringWriter = new System.IO.StringWriter();

            XmlWriter writer = new XmlTextWriter(stringWriter);
           serializer.Serialize(writer, Dvariables);
            sData = stringWriter.ToString();
            SetMenuItemValue(Types.eOnOfflineIdx.Offline, enumTLO.var_read_device_variables, sData);
       
        }
        private void ObserverCallBack(Types.IAttributeValueBase val, Types.tAttributeFlags attrFlags, Types.tParamFlags paramFlags,int attr, Types.eOnOfflineIdx onOffline)
        {
            if (((paramFlags & Types.tParamFlags.MAIN) == Types.tParamFlags.MAIN) && !((paramFlags & Types.tParamFlags.MENU) == Types.tParamFlags.MENU))
            {
                test();
            }
        }

        /// <summary>
        /// Runs the current state once. If ExecuteState returns false, the status is set to Error
        /// and the method is finished.
        /// </summary>
        protected void OnResetWait(object sender)
        {
          
            if (!this.ExecuteState())
            {
                MethodExecStatus = Types.eMethodExecStatus.Error;
                MethodExecutionFinished();
            }
        }
        private System.IO.StringWriter stringWriter = null;
        private DeviceVariablesType Dvariables = null;
        private string sData ="";
       
        
    }
 
}
