using System;
using System.IO;

namespace Utilities.Diagnostic
{
    /// <summary>
    /// appends each error, with its time, to the log file in the program's folder
    /// </summary>
    public class ErrorLogger
    {
        public ErrorLogger(Exception e) : this(e.ToString())
        {
        }

        public ErrorLogger(string message)
        {
            string logFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ErrorLog.txt");
            File.AppendAllText(logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
        }
    }
}
