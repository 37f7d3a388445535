/*
 * Static front end over log4net: configuration comes from a stream, a watched file or a config
 * file searched on disk, and every level method funnels into DoLog. DoLog triggers the file search
 * lazily, picks a logger named after the runtime type of the passed object, and writes only if
 * that logger enables the level. The static fields _initialized and _configFilePath are shared by
 * all calls, and messages are dropped until some configuration succeeds.
 */
using System;
using log4net;
using System.IO;
using System.Reflection;
using log4net.Core;

namespace BrinoLin.Infrastructure.Logging
{
    /// <summary>
    ///     This class implements the logging formats according to the BrinoLin Coding Standards. 
    ///</summary>
    public class Log
    {
        /// <summary>
        /// Set once a configuration has been applied; DoLog drops messages while it is false.
        /// </summary>
        private static bool _initialized = false;
        /// <summary>
        /// Path of the watched config file; once set, later file-based initialization is ignored.
        /// </summary>
        private static String _configFilePath = null;
        private Log()
        {
        }

        /// <summary>
        /// Applies the stream configuration on every call with no guard, but the start banner is
        /// written only once.
        /// </summary>
        public static void Initialize(System.IO.Stream configStream)
        {
            log4net.Config.XmlConfigurator.Configure(configStream);
            InitializeCommon();

        }

        /// <summary>
        /// The first file path wins: a later call with another path, or with the same one, leaves
        /// the configuration unchanged.
        /// </summary>
        public static void Initialize(String filePath)
        {
            if (_configFilePath != null)
            {
                if (_configFilePath != filePath)
                {
                	return;
                }
            }
            else
            {
                // ConfigureAndWatch also reloads the configuration whenever the file changes.
                log4net.Config.XmlConfigurator.ConfigureAndWatch(new System.IO.FileInfo(filePath));
                _configFilePath = filePath;
                InitializeCommon();
            }
        }
        public static String ConfigFilePath()
        {
            return _configFilePath;
        }

        /// <summary>
        /// Searches a fixed path first, then logger.conf.xml beside the assembly holding this
        /// class; if neither exists nothing is configured and _initialized stays false.
        /// </summary>
        public static void Initialize()
        {
            String configFilePath;

            if (System.IO.File.Exists(@"C:\tmp\logger.conf.xml") == true)
            {
                Initialize(@"C:\tmp\logger.conf.xml");
                return;
            }
   
            configFilePath = Assembly.GetExecutingAssembly().Location;
            // Example: an assembly at <dir>\Logging.dll gives the candidate <dir>\logger.conf.xml.
            configFilePath = System.IO.Path.GetDirectoryName(configFilePath) + System.IO.Path.DirectorySeparatorChar;
            if (File.Exists(configFilePath + "logger.conf.xml") == true)
            {
                Initialize(configFilePath + "logger.conf.xml");
                return;
            }

        }
        private static void InitializeCommon()
        {
            if (_initialized == false)
            {
                // The flag is set before the banner is logged, so the DoLog call below sees it and
                // does not re-enter Initialize.
                _initialized = true;
                Log.Info(null, "------------- Log Started --------------");
            }
        }

        /// <summary>
        /// Each level method passes one skipped frame and forwards to DoLog; the overloads taking
        /// an exception attach it to the log event.
        /// </summary>
        public static void Warn(object o, string message)
        {
            DoLog(1, Level.Warn, o, message);
        }
        public static void Info(object o, string message)
        {
            DoLog(1, Level.Info, o, message);
        }
        public static void Error(object o, string message)
        {
            DoLog(1, Level.Error, o, message);
        }
        public static void Fatal(object o, string message)
        {
            Log.DoLog(1, Level.Fatal, o, message);
        }

        public static void Trace(object o, string message) 
        {
            Log.DoLog(1, Level.Trace, o, message);
        }

        public static void Debug(object o, string message)
        {
            Log.DoLog(1, Level.Debug, o, message);
        }

        public static void Warn(object o, string message, Exception exception)
        {
            Log.DoLog(1, Level.Warn, o, message, exception);
        }
        public static void Info(object o, string message, Exception exception)
        {
            Log.DoLog(1, Level.Info, o, message, exception);
        }
        public static void Error(object o, string message, Exception exception)
        {
            Log.DoLog(1, Level.Error, o, message, exception);
        }
        public static void Fatal(object o, string message, Exception exception)
        {
            DoLog(1, Level.Fatal, o, message, exception);
        }
        public static void Debug(object o, string message, Exception exception)
        {
            DoLog(1, Level.Debug, o, message, exception);
        }

        
        internal static void DoLog(int skipStackFrames, Level level, object o, string message)
        {
            // Forwards with no exception, adding one skipped frame for this extra call.
            DoLog(skipStackFrames+1, level, o, message, null);
        }
        internal static void DoLog(int skipStackFrames, Level level, object o, string message, Exception exception)
        {
            // Lazy setup: while no configuration has succeeded, every call repeats the file
            // search.
            if (_initialized == false)
            {
                Initialize();
            }
            // Re-checked because the search can fail, in which case the message is dropped
            // silently.
            if (_initialized)
            {
                Type callingInstanceType;
                log4net.Core.ILogger callingLog;
                // The logger is named after the runtime type of o, so log4net configuration can
                // filter per class; a null o uses the logger of System.Void.
                if (o != null)
                {
                    callingInstanceType = o.GetType();
                    callingLog = LogManager.GetLogger(callingInstanceType).Logger;
                }
                else
                {
                    callingInstanceType = typeof(void);
                    callingLog = LogManager.GetLogger(callingInstanceType).Logger;
                }

                // Messages below the logger's effective level are discarded here.
                if (callingLog.IsEnabledFor(level))
                {

                    
                    string logPrefix = "";

                    if (logPrefix == "")
                    {
                        // This wrapper type is passed as the boundary type log4net uses to locate
                        // call-site information.
                        callingLog.Log(typeof(Log), level, message, exception);
                    }
                    else
                    {
                        callingLog.Log(typeof(Log), level, "[" + logPrefix + "] " + message, exception);
                    }
                }

            }

        }

        /// <summary>
        ///     Determines whether logging at the given level is enabled for the specified caller.
        /// </summary>
        /// <param name="caller">The caller.</param>
        /// <param name="level">The logging level.</param>
        /// <returns>
        ///     true if logging at the given level is enabled for the specified caller; otherwise, false.
        /// </returns>

        internal static Boolean IsEnabledFor(object caller, Level level)
        {
            // A null caller yields false without consulting log4net, and no lazy initialization is
            // attempted.
            Boolean enabled = false;
            if (caller != null)
            {
                Type callerType = caller.GetType();
                log4net.Core.ILogger callerLog = LogManager.GetLogger(callerType).Logger;
                enabled = callerLog.IsEnabledFor(level);
            }
            return enabled;

        }

        /// <summary>
        ///     Determines whether logging at the given level is enabled for the specified class.
        /// </summary>
        /// <param name="callerClass">The class type.</param>
        /// <param name="level">The logging level.</param>
        /// <returns>
        ///     true if logging at the given level is enabled for the specified class; otherwise, false.
        /// </returns>

        internal static Boolean IsEnabledFor(Type callerClass, Level level)
        {
            // A null type yields false; no initialization is attempted, so the answer reflects
            // whatever configuration log4net holds at that moment, and LogTrace caches one such
            // answer at type initialization.
            Boolean enabled = false;
            if (callerClass != null)
            {
                log4net.Core.ILogger callerLog = LogManager.GetLogger(callerClass).Logger;
                enabled = callerLog.IsEnabledFor(level);
            }
            return enabled;

        }

    }
}
