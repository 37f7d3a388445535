using System;
using System.Diagnostics;
using BrinoLin.Infrastructure.Logging;

namespace CWGenericBase
{
    /// <summary>Category of a trace line.</summary>
    public enum TRACE_MODULE
    {
        TM_MODULE_DTM,
        TM_DTMDRIVER,
        MODULE_DRIVER,
        TRACE_CLASS_APPLICATION,
        CONRES_WRITE,
        XML_CONVERTER,
        TRACE_MODULE_APP,
    }

    public enum TRACE_LEVEL
    {
        NORMAL,
        TRACE_LEVEL_DETAIL,
    }

    /// <summary>Trace output of a DTM, written through the logging of BrinoLin.Infrastructure.Logging.</summary>
    public class CWTracer
    {
        private readonly string _owner;

        public CWTracer(string owner)
        {
            _owner = owner;
        }

        /// <summary>Traces the entry of the calling method.</summary>
        public void TraceIn()
        {
            Log.Trace(_owner, "+" + CallerName());
        }

        /// <summary>Traces the exit of the calling method.</summary>
        public void TraceOut()
        {
            Log.Trace(_owner, "-" + CallerName());
        }

        public void Trace(TRACE_MODULE module, TRACE_LEVEL level, string message)
        {
            string line = module + ": " + message;
            if (level == TRACE_LEVEL.TRACE_LEVEL_DETAIL)
            {
                Log.Trace(_owner, line);
            }
            else
            {
                Log.Debug(_owner, line);
            }
        }

        public void Exception(TRACE_MODULE module, Exception exception)
        {
            Log.Error(_owner, module + ": " + exception.Message, exception);
        }

        private static string CallerName()
        {
            var method = new StackFrame(2, false).GetMethod();
            return method == null ? "?" : method.DeclaringType.Name + "." + method.Name;
        }
    }
}
