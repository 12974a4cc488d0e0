/*
 * Appends one column-aligned, timestamped line per call to a daily text file in a folder under the
 * application's base directory, and echoes the same line to debug output. The static
 * writeProgramLog makes a new LogHelper for every call: the constructor creates the folder if
 * needed and picks the file name, then writeLog formats and appends. Only the static logInfo
 * dictionary is shared across calls. It holds the last stored text per log type, and a call whose
 * source plus content equals that stored text returns without writing. Any exception during
 * writing is swallowed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DorlaRen
{
    public class LogHelper
    {
        public enum LogTypeEnum
        {
            Error,
            Order,
            Control,
            Other
        }
        private string logFileName;
        private string logFilePath = null;
        /// <summary>
        /// Static, so it keeps its contents across the short-lived instances that writeProgramLog
        /// creates.
        /// </summary>
        private static Dictionary<LogTypeEnum, string> logInfo= new Dictionary<LogTypeEnum, string>();
        private LogHelper(string folder)
        {
            init(folder);
        }

        private void init(string folder)
        {
            logFilePath = AppDomain.CurrentDomain.BaseDirectory + "\\" + folder;
            if (!Directory.Exists(logFilePath))
            {
                Directory.CreateDirectory(logFilePath);
            }
            if (string.IsNullOrEmpty(logFileName))
            {
                setLogFilename();
            }
        }

        private void setLogFilename()
        {
            // The name has the form yyyyMMdd plus .txt, so there is one file per day. writeLog
            // calls this before every write, so an entry made after midnight goes to the new day's
            // file.
            var filename = DateTime.Now.ToString("yyyyMMdd") + ".txt";
            if (this.logFileName != filename)
            {
                this.logFileName = filename;
            }
        }

        private void writeLog(LogTypeEnum logType, string source, string content)
        {
            try
            {
                if (!logInfo.ContainsKey(logType))
                {
                    logInfo.Add(logType, source + content);
                }
                else if (logInfo[logType] == source + content)
                {
                    return;
                }
                logInfo[logType] = content;
                setLogFilename();
                // Time, type and source are left-aligned and padded to 19, 14 and 40 characters,
                // with content last, so entries line up in columns.
                var logContent = string.Format("{0,-19}{1,-14}{2,-40}{3}", DateTime.Now.ToString(),
                    logType.ToString(), source, content);
                var path = Path.Combine(logFilePath, logFileName);
                File.AppendAllText(path, logContent + Environment.NewLine);
                System.Diagnostics.Debug.WriteLine(logContent);
            }
            catch (Exception)
            {
            }
        }

        public static void writeProgramLog(LogTypeEnum logType, string source, string content)
        {
            var modelName = "Log";
            // Only the Other type goes to a folder named "Other". Every other type goes to "Log".
            if (logType == LogTypeEnum.Other) modelName = logType.ToString();
            var logHelper = new LogHelper(modelName);
            logHelper.writeLog(logType, source, content);

        }
    }
}
