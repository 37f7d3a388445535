/*
 * Builds HART transactions that carry a fresh lowercase GUID ID, the communication reference and a
 * new gateway context, and submits them to the base transaction manager. The submit overloads
 * trace entry and exit and turn any exception into a traced false result. DrDeadRetries reads a
 * retry count from a DTM variable and falls back to the default when the module or value type does
 * not match.
 */
using System;
using System.IO.Ports;
using ZenbeFen.Communication;
using ZenbeFen.Communication.Hart;
using CWBaseDefinitions;
using CWGenericBase;
using Jigfdt.Fdt100;
using System.Runtime.InteropServices;

namespace DDFDTFrameWork
{
    public partial class DDFDTFrameWorkComm
    {
        /// <summary>
        /// Passes null request data, as the validation commands use.
        /// </summary>
        internal HARTTransactionInfo HARTMakeTransaction(long cmd) { return HARTMakeTransaction(cmd, null); }
        internal HARTTransactionInfo HARTMakeTransaction(long cmd, byte[] requestdata)
        {
            // A new GUID per call gives each transaction its own identifier, even when the same
            // command is sent repeatedly.
            HARTTransactionInfo hartTransaction = new HARTTransactionInfo((Guid.NewGuid().ToString()).ToLower(), this.CommunicationReference, cmd, requestdata);
            hartTransaction.ContextInfo = new CWHARTGWContextInfo();
            return hartTransaction;
        }

        internal bool HARTAddTransaction(long cmd, ITransactionCallback callback)
        {
            // False is returned both when the manager rejects the request and when an exception is
            // thrown; the exception is only traced. The other overloads behave the same way.
            bool bResult = false;
            try
            {
                base.Tracer.TraceIn();
                bResult = this.TransactionManager.TransactionRequest(HARTMakeTransaction(cmd), callback);
                base.Tracer.TraceOut();
            }
            catch (Exception exc)
            {
                base.Tracer.Exception(TRACE_MODULE.TGD_COMM, exc);
            }
            return bResult;

        }
        internal bool HARTAddTransaction(long cmd, byte[] requestdata, ITransactionCallback callback)
        {
            bool bResult = false;
            try
            {
                base.Tracer.TraceIn();
                bResult = this.TransactionManager.TransactionRequest(HARTMakeTransaction(cmd, requestdata), callback);
                base.Tracer.TraceOut();
            }
            catch (Exception exc)
            {
                base.Tracer.Exception(TRACE_MODULE.TGD_COMM, exc);
            }
            return bResult;
        }


        internal bool HARTAddTransaction(HARTTransactionInfo trans, ITransactionCallback callback)
        {
            bool bResult = false;
            try
            {
                base.Tracer.TraceIn();
                bResult = this.TransactionManager.TransactionRequest(trans, callback);
                base.Tracer.TraceOut();
            }
            catch (Exception exc)
            {
                base.Tracer.Exception(TRACE_MODULE.TGD_COMM, exc);
            }
            return bResult;
        }

        internal uint DrDeadRetries
        {
            get
            {
                // Starts at the default of 1 and is replaced only when the module is
                // DDFDTFrameWorkMain and the variable yields an IAttrValueUnsignedInteger4; a
                // stored 3 returns 3, while a missing or differently typed value returns 1.
                uint _uiDrDeadRetries = _cuiDrDeadRetriesDefault;
                if (base.DTMModule is DDFDTFrameWorkMain)
                {
                    object _oValue = (base.DTMModule as DDFDTFrameWorkMain).ReadVariableValue(_cstrVarIdDrDreadRetries);
                    if (_oValue != null && _oValue is Types.IAttrValueUnsignedInteger4)
                    {
                        Types.IAttrValueUnsignedInteger4 _oValueUint = (Types.IAttrValueUnsignedInteger4)_oValue;
                        _uiDrDeadRetries = _oValueUint.GetValue();
                    }
                }
                return _uiDrDeadRetries;
            }
        }
    }
}
