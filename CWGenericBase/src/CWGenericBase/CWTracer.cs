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
        CW_HART_COMMUNICATION,
        TRACE_ACOMM,
        TRACE_DDFRAMEWORK,
        TRACE_DEFAULT,
        TGD_COMM,
        TM_CommDev,
    }

    public enum TRACE_LEVEL
    {
        NORMAL,
        TRACE_LEVEL_DETAIL,
        TRACE_ERROR,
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
            if (level == TRACE_LEVEL.TRACE_ERROR)
            {
                Log.Error(_owner, line);
            }
            else if (level == TRACE_LEVEL.TRACE_LEVEL_DETAIL)
            {
                Log.Trace(_owner, line);
            }
            else
            {
                Log.Debug(_owner, line);
            }
        }

        /// <summary>Whether trace output is written at all (the logging is configured).</summary>
        public bool IsEnabled
        {
            get { return log4net.LogManager.GetRepository().Configured; }
        }

        /// <summary>Traces an error of the module.</summary>
        public void Error(TRACE_MODULE module, TRACE_LEVEL level, string message)
        {
            Log.Error(_owner, module + " (" + level + "): " + message);
        }

        public void Exception(TRACE_MODULE module, Exception exception)
        {
            Log.Error(_owner, module + ": " + exception.Message, exception);
        }

        public void Exception(TRACE_MODULE module, string message, Exception exception)
        {
            Log.Error(_owner, module + ": " + message + ": " + exception.Message, exception);
        }

        /// <summary>Logs the message as an error when the condition does not hold.</summary>
        public void Assert(bool condition, string message)
        {
            if (!condition)
            {
                Log.Error(_owner, "assertion failed in " + CallerName() + ": " + message);
            }
        }

        private static string CallerName()
        {
            var method = new StackFrame(2, false).GetMethod();
            return method == null ? "?" : method.DeclaringType.Name + "." + method.Name;
        }
    }
}
