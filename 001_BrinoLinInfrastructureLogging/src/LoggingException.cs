/*
 * Exception type for logging failures, carrying only a message.
 */
using System;

namespace BrinoLin.Infrastructure.Logging
{
	internal class LoggingException : System.ApplicationException
	{
		public LoggingException(string message) : base (message) 
		{}
	}
}
