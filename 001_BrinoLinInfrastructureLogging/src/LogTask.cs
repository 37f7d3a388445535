using System;

namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// Provides specialized logging methods for a container class
	/// responsible for several calculations and tasks like a 
	/// device iteration.
	/// </summary>
	public class LogTask
	{
		/// <summary>
		/// All members are static; the public constructor is not needed to use them.
		/// </summary>
		public LogTask()
		{
		}
		
		public static void Start(Object o, string message)
		{
			// Start and End use Trace, the most detailed level here, so task boundaries are hidden
			// unless trace is enabled.
			Log.DoLog(1, log4net.Core.Level.Trace, o, "Starting Task: " + message);
		}
		public static void End(Object o, string message)
		{
			Log.DoLog(1, log4net.Core.Level.Trace, o, "Task ended: " + message);
		}
		public static void Error(Object o, string message)
		{
			// Error entries carry no exception object; pass details in the message.
			Log.DoLog(1, log4net.Core.Level.Error, o, "Error while executing task: " + message);
		}
		public static void Info(Object o, string message)
		{
			Log.DoLog(1, log4net.Core.Level.Info, o, "Task info: " + message);
		}
		
	}
}
