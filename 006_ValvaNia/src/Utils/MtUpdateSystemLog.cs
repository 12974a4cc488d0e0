/*
 * Appends timestamped lines to one log file per process, created lazily on the first WriteLog call
 * inside an MtUpdateSystem folder under the base directory. A double-checked lock ensures that
 * racing first calls create only one instance, and therefore one file name. Each write then opens
 * the file in append mode, adds a line and closes it, and any error is ignored.
 */
using System;
using System.IO;
using System.Text;

namespace ValvaNia.Utils
{
    /// <summary>
    /// 记录更新日志，允许多次调用，写入到程序目录下的 MtUpdateSystem 文件夹
    /// </summary>
    public class MtUpdateSystemLog
    {
        /// <summary>
        /// 实例
        /// </summary>
        private static MtUpdateSystemLog _instance = null;
        private static readonly object _lock = new object();
        private readonly string _logFilePath;

        /// <summary>
        /// 写入日志
        /// </summary>
        public static void WriteLog(string log)
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    // Checked again inside the lock, because another thread may have created the
                    // instance while this one was waiting.
                    if (_instance == null)
                        _instance = new MtUpdateSystemLog();
                }
            }
            _instance.WriteLogInternal(log);
        }

        private MtUpdateSystemLog()
        {
            // 构造函数
            string folderPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MtUpdateSystem");
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            // The file name carries a timestamp to the second, taken at first use, so every later
            // line from this run goes to the same file.
            _logFilePath = Path.Combine(folderPath, $"{DateTime.Now:yyyyMMddHHmmss}Log.txt");
        }

        /// <summary>
        /// 写入日志
        /// </summary>
        /// <param name="log"></param>
        private void WriteLogInternal(string log)
        {
            // The path field never changes after construction, so locking on it serializes all
            // writes from the single instance.
            lock (_logFilePath)
            {
                try
                {
                    using (StreamWriter writer = new StreamWriter(_logFilePath, true, Encoding.UTF8))
                    {
                        writer.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {log}");
                    }
                }
                catch (Exception)
                {
                    // 静默处理日志写入失败
                }
            }
        }
    }
}
