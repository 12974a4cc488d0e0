/*
 * Appends timestamped diagnostic lines to one log file, passing each message to
 * ElectrodeProgramBugLogV2 first, and rolls the file to a single .old copy once it reaches a size
 * limit. Failures inside are swallowed so logging never interrupts the caller.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 电极程序工具的轻量日志记录器。
    /// 日志文件优先写到程序目录下的 ElectrodeProgramDebug.log，
    /// 程序目录无法解析时退回系统临时目录。
    /// </summary>
    internal static class ElectrodeProgramLogV2
    {
        private const string LogFileName = "ElectrodeProgramDebug.log";
        /// <summary>
        /// 2 × 1024 × 1024 = 2,097,152 bytes; a file at or above this size is rolled before the
        /// next append.
        /// </summary>
        private const long MaxLogBytes = 2 * 1024 * 1024;

        public static bool Enabled { get; set; } = true;

        private static readonly object Gate = new object();

        /// <summary>
        /// Resolved on the first read of LogFilePath, then cached for the rest of the process.
        /// </summary>
        private static string logFilePath;

        public static string LogFilePath
        {
            get
            {
                if (logFilePath == null) logFilePath = ResolveLogFilePath();
                return logFilePath;
            }
        }

        /// <summary>
        /// 用程序目录作为日志目录，
        /// 无法解析时依次退回系统临时目录和当前目录。
        /// </summary>
        private static string ResolveLogFilePath()
        {
            try
            {
                var dir = PelvaLio.Tools.GetApplicationPath(string.Empty);
                if (!string.IsNullOrWhiteSpace(dir)) return Path.Combine(dir, LogFileName);
            }
            catch (Exception) { /* 解析程序目录失败时退回临时目录 */ }
            try
            {
                return Path.Combine(Path.GetTempPath(), LogFileName);
            }
            catch (Exception) { /* 临时目录也不可用时尝试原地写入 */ }
            return LogFileName;
        }

        /// <summary>
        /// When Enabled is false, neither this file nor ElectrodeProgramBugLogV2 gets the message.
        /// Lines take the form time|category|message, and a null category is written as INFO.
        /// </summary>
        public static void Write(string category, string message)
        {
            if (!Enabled) return;
            ElectrodeProgramBugLogV2.Write(category, message);
            try
            {
                string line = string.Format(CultureInfo.InvariantCulture,
                    "{0:yyyy-MM-dd HH:mm:ss.fff}|{1}|{2}{3}",
                    DateTime.Now, category ?? "INFO", message, Environment.NewLine);
                // Gate serializes the roll and the append among threads of this process.
                lock (Gate)
                {
                    RollIfTooLarge();
                    File.AppendAllText(LogFilePath, line, Encoding.UTF8);
                }
            }
            catch (Exception) { /* 诊断日志失败不能影响主流程 */ }
        }

        public static void WriteException(string category, string context, Exception ex)
        {
            // A null exception logs only the context text.
            if (ex == null) { Write(category, context); return; }
            Write(category, string.Format(CultureInfo.InvariantCulture,
                "{0} | 异常: {1}: {2}", context, ex.GetType().Name, ex.Message + ex.StackTrace));
        }

        /// <summary>
        /// At most one backup exists: an existing .old file is deleted before the current log is
        /// renamed to it.
        /// </summary>
        private static void RollIfTooLarge()
        {
            try
            {
                var path = LogFilePath;
                if (!File.Exists(path)) return;
                var info = new FileInfo(path);
                if (info.Length < MaxLogBytes) return;
                var old = path + ".old";
                if (File.Exists(old)) File.Delete(old);
                File.Move(path, old);
            }
            catch (Exception) { /* 轮转失败不影响继续写入 */ }
        }
    }
}
