using System;
using System.IO;

namespace JaldeBex.ViewModel
{
    /// <summary>
    /// Logs all activity to a logfile
    /// </summary>
    public class Logger
    {
        //Thread safety
        private static readonly Logger instance = new Logger();

        //Actual constructor marked as private
        private Logger()
        {
        }

        /// <summary>
        /// Logger instance
        /// </summary>
        public static Logger Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Logs an info message
        /// </summary>
        /// <param name="logMessage">Message</param>
        public void Info(string logMessage)
        {
            // Relative path, so the file lands in the process's current working directory. Each
            // call opens and closes the file, so an entry is flushed as soon as the method
            // returns.
            using (StreamWriter w = File.AppendText("CleanStateLog.txt"))
            {
                // Example line: "03/14/2024 09:05:07 : INFO : Started". The month/day order and
                // 24-hour clock are fixed here.
                w.WriteLine(string.Format("{0} : INFO : {1}",
                    DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), logMessage));
            }
        }

        /// <summary>
        /// Logs an error message
        /// </summary>
        /// <param name="logMessage">Message</param>
        public void Error(string logMessage)
        {
            using (StreamWriter w = File.AppendText("CleanStateLog.txt"))
            {
                // Tag is "Error", not "ERROR", so matching across levels must be case-insensitive.
                w.WriteLine(string.Format("{0} : Error : {1}",
                    DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"), logMessage));
            }
        }
    }
}
