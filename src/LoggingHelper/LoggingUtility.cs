using System;
using System.IO;
using Newtonsoft.Json;

namespace LoggingHelper
{
    /// <summary>
    /// Appends dated lines to the log files of a folder; the log-type argument ("Info", "Error", ...)
    /// chooses the file, one a day. Logging never throws into the caller.
    /// </summary>
    public class LoggingUtility
    {
        private static readonly object _lock = new object();

        // Marks the entry of a method.
        public void AddLogFile(string methodName, string dateTime, string path, string logType)
        {
            Write(path, logType, dateTime + " | " + methodName + " | start");
        }

        // Marks the exit of a method.
        public void AddLogFile(string dateTime, string path, string logType)
        {
            Write(path, logType, dateTime + " | end");
        }

        // Logs the data a method was given, serialised as JSON.
        public void AddLogFile(string methodName, object data, string dateTime, string path, string logType)
        {
            string json;
            try { json = JsonConvert.SerializeObject(data); }
            catch (Exception ex) { json = "(" + ex.Message + ")"; }
            Write(path, logType, dateTime + " | " + methodName + " | " + json);
        }

        public void ErrorLogFile(string methodName, string message, string path, string logType)
        {
            Write(path, logType, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + methodName + " | " + message);
        }

        private static void Write(string path, string logType, string line)
        {
            if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(logType))
                return;
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(path);
                    File.AppendAllText(Path.Combine(path, logType + "_" + DateTime.Now.ToString("yyyyMMdd") + ".log"), line + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
