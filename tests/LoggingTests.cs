using System;
using System.IO;
using BrinoLin.Infrastructure.Logging;
using Xunit;

namespace Tests
{
    public class LoggingTests
    {
        [Fact]
        public void EntriesOfLogLogTaskAndLogTraceReachTheConfiguredFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "logtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string logFile = Path.Combine(dir, "out.txt");
            string config = Path.Combine(dir, "logger.conf.xml");
            // MinimalLock opens and closes the file on each write, so the file can be read below
            // while the logger is still configured.
            File.WriteAllText(config,
                "<log4net><appender name=\"F\" type=\"log4net.Appender.FileAppender\">" +
                "<file value=\"" + logFile + "\" /><lockingModel type=\"log4net.Appender.FileAppender+MinimalLock\" />" +
                "<layout type=\"log4net.Layout.PatternLayout\"><conversionPattern value=\"%level %message%newline\" /></layout>" +
                "</appender><root><level value=\"ALL\" /><appender-ref ref=\"F\" /></root></log4net>");

            Log.Initialize(config);
            Log.Info(this, "plain info entry");
            LogTask.Start(this, "task entry");
            // The entry must include the method name; 42 is only a parameter value.
            LogTrace.Method.Enter(this, "TracedMethod", 42);

            string text = File.ReadAllText(logFile);
            // Initialize itself writes "Log Started" before any entry.
            Assert.Contains("Log Started", text);
            Assert.Contains("plain info entry", text);
            Assert.Contains("task entry", text);
            Assert.Contains("TracedMethod", text);
        }
    }
}
