using System;
using System.Text; 
using System.Runtime.Remoting;
using log4net.Core;


namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// Provides specialized logging methods for the trace and debug logging level.
	/// </summary>
    public class LogTrace
    {
        /// <summary>
        /// Evaluated once when LogTrace is first used, under the LogTrace logger rather than the
        /// caller's; later config reloads or per-caller levels do not change the guards below.
        /// </summary>
        private static readonly bool _LogLevelTraceEnabled = Log.IsEnabledFor(typeof(LogTrace), log4net.Core.Level.Trace);

        /// <summary>
	    /// Provides specialized logging methods for assertions.
	    /// </summary>
		public class Assertion
		{
			/// <summary>
			/// Reports a ssuccessful passing of an assertion.
			/// </summary>
			/// <param name="o">The instance of the caller class which passed the assertion.</param>
			/// <param name="message">A message describing the successful assertion.</param>
			public static void Passed(Object o, string message)
			{
                // Debug level, so passed assertions are silent unless debug logging is on.
                Log.DoLog(1, log4net.Core.Level.Debug, o, "Assertion passed: " + message);
			}

			
			/// <summary>
			/// Reports a failed assertion. Usually this indicates a severe error in the code of the caller. 
			/// Sometimes, assertions are used to deal with impossible but syntactically valid expressions.
			/// </summary>
			/// <param name="o">The object of the failing instance.</param>
			/// <param name="message">A string describing the failing assertion.</param>
			public static void Fail(Object o, string message)
			{
                // Only logs at Fatal; execution continues after a failed assertion.
                Log.DoLog(1, log4net.Core.Level.Fatal, o, "Assertion failed: " + message);
			}
			
		}

        /// <summary>
        ///     Provides specialized logging methods if the caller blocks itself on starting a possible long lasting method.  
        /// </summary>
        public class Block
        {
            /// <summary>
            ///     Reports the intention to block.
            /// </summary>
            /// <param name="o">The instance of the caller.</param>
            /// <param name="message">A message describing the blocking operation.</param>
            /// <remarks>
            ///     <Usage>
            ///         <Example>
            ///             <Code> Log.Trace.Block.PreWait(this, "In SynchronizedAction, Entering action() "); </Code>
            ///         </Example>
            ///     </Usage>
            /// </remarks>
            public static void PreWait(Object o, string message)
            {
                // Paired with PostWait so the log shows how long a thread waited.
                Log.DoLog(1, log4net.Core.Level.Debug, o, "Beginning to block thread: " + message);
            }

            /// <summary>
            ///     Reports the continuation of the caller which is blocking.
            /// </summary>
            /// <param name="o">The instance of the caller.</param>
            /// <param name="message">A message describing the blocking operation.</param>
            public static void PostWait(Object o, string message)
            {
                Log.DoLog(1, log4net.Core.Level.Debug, o, "Continuing thread: " + message);
            }
        }

        /// <summary>
        ///     Provides specialized logging methods for an unexpected or expected exception.
        /// </summary>
        public class Exception
        {
            /// <summary>
            ///     Reports an expected exception, usually not giving a good handling, printing a error message to the data drawer.
            /// </summary>
            /// <param name="o">The instance of the caller.</param>
            /// <param name="message">A message describing the error.</param>
            /// <param name="exception">The exception object of the exception itself.</param>
            public static void Expected(Object o, string message, System.Exception exception)
            {
                // Uses Error while Unexpected uses Fatal, letting config separate anticipated
                // failures from grave ones.
                Log.DoLog(1, log4net.Core.Level.Error, o, "Expected exception occured: " + message, exception);
            }
            
            /// <summary>
            ///     Reports an unexpected exception. This method logs the exception in a grave manner. 
            /// </summary>
            /// <param name="o">The instance of the caller.</param>
            /// <param name="message">A message describing the error.</param>
            /// <param name="exception">The exception object of the exception itself.</param>
            public static void Unexpected(Object o, string message, System.Exception exception)
            {
                Log.DoLog(1, log4net.Core.Level.Fatal, o, "Unexpected exception occured: " + message, exception);
            }

        }

		/// <summary>
		/// Provides specialized logging methods if entering a lock and if releasing a lock. 
		/// </summary>
        public class Lock
        {
            /// <summary>
            ///     Reports an intension to gain a lock, in a mutex sense.
            /// </summary>
            /// <param name="o">The instance of the caller.</param>
            /// <param name="kind">The kind og lock gained, it can be reader or writer.
            /// This has currently no meaning since it depends on the synchronization implementation.</param>
            /// <param name="message">A message describing the lock gaining operation.</param>
            public static void PreRequest(Object o, string kind, string message)
            {
                // Logged before the push in Entered, so the Locks context does not yet show this
                // lock.
                Log.DoLog(1, log4net.Core.Level.Debug, o, "Trying to aquire lock: " + kind + "; " + message);
            }

            /// <summary>
            ///     Reports a successful gain of a lock, in a mutex sense.
            /// </summary>
            /// <param name="o">The instance of the caller.</param>
            /// <param name="kind">The kind og lock gained, it can be reader or writer.
            /// This has currently no meaning since it depends on the synchronization implementation.</param>
            /// <param name="message">A message describing the lock gained.</param>
            public static void Entered(Object o, string kind, string message)
            {
                // Pushes onto the per-thread Locks stack so later entries on this thread carry the
                // held locks; every Entered must be matched by PreRelease on the same thread.
                log4net.ThreadContext.Stacks["Locks"].Push(kind);
                // The push comes first so this entry already shows the lock as held.
                Log.DoLog(1, log4net.Core.Level.Debug, o, "Got lock: " + kind + "; " + message);
            }

            /// <summary>
            ///     Reports an intension to release a lock, in a mutex sense.
            /// </summary>
            /// <param name="o">The instance of the caller.</param>
            /// <param name="kind">The kind og lock to release, it can be reader or writer.
            /// This has currently no meaning since it depends on the synchronization implementation.</param>
            /// <param name="message">A message describing the lock releasing operation.</param>
            public static void PreRelease(Object o, string kind, string message)
            {
                // Logged before the pop so the entry still shows the lock being released.
                Log.DoLog(1, log4net.Core.Level.Debug, o, "Releasing lock: " + kind + "; " + message);
                log4net.ThreadContext.Stacks["Locks"].Pop();
            }

        }

		/// <summary>
		/// Provides specialized logging methods for method calls. 
		/// </summary>
        public class Method
		{
            /// <summary>
            ///     Reports an intention to enter a method.
            /// </summary>
            /// <param name="o">The instance of the caller.</param>
            public static void Enter(Object o)
            {
                // Not gated on _LogLevelTraceEnabled, unlike the overloads with arguments; DoLog
                // still applies the caller's level.
                Log.DoLog(1, log4net.Core.Level.Trace, o, "Entering method");
            }

            /// <summary>
            ///     Reports an intention to enter a method and prints the arguments given to the method.
            /// </summary>
            public static void Enter(Object o, params Object[] args)
			{
                // The guard skips building the string when LogTrace trace is off, even if the
                // caller's logger has trace enabled.
                if (_LogLevelTraceEnabled)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("Entering method with arguments: ");
                    // Arguments are concatenated with no separator, e.g. 1 and "a" become "1a"; a
                    // null args array throws here.
                    foreach (Object s in args)
                    {
                        sb.Append(s == null ? "<null>" : s.ToString());
                    }
                    Log.DoLog(1, log4net.Core.Level.Trace, o, sb.ToString());
                }
			}
            
            /// <summary>
            ///     Reports an intention to enter a method and prints the arguments given to the method.
            /// </summary>
            public static void Enter(Object o, string MethodName, params Object[] args)
            {
                if (_LogLevelTraceEnabled)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("Entering method with arguments: ");
                    sb.Append(MethodName);
                    sb.Append("( ");

                    
                    
                    // Any exception from an argument's ToString or from a null args array is
                    // swallowed, and the partial text is still logged.
                    try
                    {
                        for (int i = 0; i < args.Length; i++)
                        {
                            Object s = args[i];
							
							// s can be a null reference !

                            if (s == null)
                                sb.Append("<null>");
                            else if (RemotingServices.IsTransparentProxy(s))
                                sb.Append("<Proxy>");
                            else
                                sb.Append(s.ToString());
                            

                            // A comma goes only between arguments, e.g. "Foo( 1, 2 ) ".
                            if (i + 1 < args.Length)
                                sb.Append(", ");
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    sb.Append(" ) ");
                    Log.DoLog(1, log4net.Core.Level.Trace, o, sb.ToString());
                }
            }
            
            
            /// <summary>
            ///     Reports an intention to enqueue a method in a queue.
            /// </summary>
            public static void Enqueue(Object o, string MethodName, params Object[] args)
            {
                if (_LogLevelTraceEnabled)
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("Enqueue method call: ");
                    sb.Append(MethodName);
                    sb.Append("( ");



                    // Same rules as Enter: errors while formatting are ignored and the partial
                    // line is logged.
                    try
                    {
                        for (int i = 0; i < args.Length; i++)
                        {
                            Object s = args[i];

							

							// s can be a null reference !

							if (s == null)
                                sb.Append("<null>");
                            else if (RemotingServices.IsTransparentProxy(s))
                                sb.Append("<Proxy>");
                            else
                                sb.Append(s.ToString());


                            if (i + 1 < args.Length)
                                sb.Append(", ");
                        }
                    }
                    catch (System.Exception)
                    {
                    }
                    sb.Append(" ) ");
                    Log.DoLog(1, log4net.Core.Level.Trace, o, sb.ToString());
                }
            }

			/// <summary>
			/// Reports a normal termination of a method.
			/// </summary>
			/// <param name="o">The instance of the caller.</param>
            public static void TerminateNormally(Object o)
			{
                if (_LogLevelTraceEnabled)
                {
                    Log.DoLog(1, log4net.Core.Level.Trace, o, "Exiting method");
                }
			}


            /// <summary>
            /// A null result is concatenated as an empty string.
            /// </summary>
            public static void TerminateNormally(Object o, Object result)
            {
                if (_LogLevelTraceEnabled)
                {
                    Log.DoLog(1, log4net.Core.Level.Trace, o, "Exiting method; Result: " + result);
                }
			}
			
			/// <summary>
			/// Reports an abnormal termination of a method.
			/// </summary>
			/// <param name="o">The instance of the caller.</param>
			/// <param name="reason">A string describing the reason for the abnormal termination.</param>
            public static void TerminateAbnormal(Object o, string reason)
			{
                // Not gated on trace; logged at Warn so it shows at normal log levels.
                Log.DoLog(1, log4net.Core.Level.Warn, o, "Abnormal method termination: " + reason);
			}

            public static void TerminateAbnormal(Object o, string reason, Object result)
            {
                Log.DoLog(1, log4net.Core.Level.Warn, o, "Abnormal method termination: " + reason + "; Result: " + result);
            }

        }
	}
}
