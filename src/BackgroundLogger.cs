using System;
using System.IO;
using System.Windows.Forms;                        // For Application.StartupPath.

namespace CyraTro
{
	class BackgroundLogger
	{
        private static object myLogLock = new object();

        /* ************************************************************************************ */

        /// <summary>
        /// This routine appends a message, with the date and time, to the log file in the
        /// program's folder, when logging is enabled in the settings.
        /// </summary>
        /// <remarks>
        /// Also called from the image transfer's BackgroundWorker thread, so writes are serialised.
        /// </remarks>
        /// <param name="Message">The text to log.</param>
        public static void LogMessage(string Message)
        {
            if (!Properties.Settings.Default.LoggingEnabled) return;
            lock (myLogLock)
            {
                File.AppendAllText(Path.Combine(Application.StartupPath, "Log.txt"), DateTime.Now + " " + Message.TrimEnd('\n') + Environment.NewLine);
            }
        }
    }
}
