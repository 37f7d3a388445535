using System;

namespace BrinoLin.Infrastructure.Logging
{
	/// <summary>
	/// Helpers to log and flag code that is not yet implemented.
	/// </summary>
	public class LogDevelop
	{

        /// <summary>
        ///     This method throws a ApplicationException with the passed message and logs the exception.
        ///     Use it in methods which have still unimplemented parts by calling it. It concerns the developer which parts
        ///     reffered to that document string are left unimplemented. 
        /// </summary>
        /// <param name="o">The instance of this method's caller.</param>
        /// <param name="message">The message to log.</param>
        /// <remarks>
        ///     <Category>5-NonFunctional-Requirements</Category>
        /// </remarks>
        public static void NotImplementedFail(Object o, string message)
        {
            // The Fatal entry is written before throwing, so it is recorded even if the caller
            // catches the exception.
            Log.DoLog(1, log4net.Core.Level.Fatal, o, "Not implemented: " + message);
            throw new System.ApplicationException("Not implemented: " + message);
        }
        
        /// <summary>
        /// Delegates with an empty message, so the text is just "Not implemented: ".
        /// </summary>
        static public void NotImplementedFail(object o)
        {
            LogDevelop.NotImplementedFail(o, "");
        }

        static public void NotImplementedFail()
        {
            // No caller instance; the entry lands in the System.Void logger.
            LogDevelop.NotImplementedFail(null, "");
        }


        /// <summary>
        ///     This method writes a debug NOT IMPLEMENTED message without throwing any exception.
        ///     Use it in methods which have still unimplemented (NOT NEEDED at this time) parts by calling it. 
        ///     So when development advances new parts are added to the project and development needs to focus on them.  
        /// </summary>
        /// <param name="o">The instance of this method's caller.</param>
        /// <param name="message">The message to log.</param>
        /// <remarks>
        ///     <Category>5-NonFunctional-Requirements</Category>
        /// </remarks>
		public static void NotImplementedPass(Object o, string message)
		{
            // Debug level, so this appears only where debug logging is enabled, and never throws.
            Log.DoLog(1, log4net.Core.Level.Debug, o, "dummy implementation: "  + message);
		}
		
	}
}
