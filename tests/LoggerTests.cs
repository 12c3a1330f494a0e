/*
 * Checks that LogMessage writes nothing while logging is off and, once it is on, appends a line
 * ending in the trimmed message.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

// SerialCommunication is static: one test class at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyraTro.Tests
{
    public class LoggerTests
    {
        [Fact]
        public void LogMessageHonoursLoggingEnabled()
        {
            string LogFile = Path.Combine(Application.StartupPath, "Log.txt");
            // Deleting first makes the test's line the file's first.
            File.Delete(LogFile);
            try
            {
                Properties.Settings.Default.LoggingEnabled = false;
                BackgroundLogger.LogMessage("Not logged.");
                Assert.False(File.Exists(LogFile));

                Properties.Settings.Default.LoggingEnabled = true;
                BackgroundLogger.LogMessage("Camera message.\n");
                // The trailing newline is trimmed, and a space separates the date from the
                // message.
                Assert.EndsWith(" Camera message.", File.ReadAllLines(LogFile)[0]);
            }
            finally { Properties.Settings.Default.LoggingEnabled = true; }
        }
    }
}
