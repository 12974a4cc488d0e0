/*
 * Writes a separate diagnostic log for electrode material data, kept apart from the main log.
 * Begin writes a session header that identifies the running assembly (path, version, MVID, size,
 * write time, SHA-256) and the current work part. WriteBody and WriteAttribute dump the material
 * fields of a body or attribute object. All of these end in Write, which holds the shared Gate
 * lock while it creates the folder, trims an oversized file and appends one timestamped line, so
 * lines from this process do not interleave. The log path is resolved lazily on first use and
 * cached, and write failures are swallowed so logging does not interrupt the caller.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using NXOpen;
using DormeTia;
using ValvaNia.Utils;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 材料继承专用、外置的诊断日志。与主流程日志分开，避免把“只读追踪”混进生产上传逻辑。
    /// 文件落在基目录 (若为 startup/application 目录则取其上级) 的 log 子目录，取不到时退到 %TEMP%。
    /// </summary>
    internal static class ElectrodeMaterialTraceLogV2
    {
        private const string LogFileName = "ElectrodeMaterialTrace.log";
        private const string BuildMarker = "material-trace-v1-20261008";
        /// <summary>
        /// 4 MiB, or 4,194,304 bytes; TrimIfTooLarge only acts on a file strictly larger than this.
        /// </summary>
        private const long MaxLogBytes = 4 * 1024 * 1024;
        /// <summary>
        /// Guards both the one-time path resolution and each trim-and-append, so a trim cannot run
        /// while another thread appends.
        /// </summary>
        private static readonly object Gate = new object();
        /// <summary>
        /// UTF-8 without a BOM, used both for appending and for re-reading the file during a trim,
        /// so both sides decode the text the same way.
        /// </summary>
        private static readonly UTF8Encoding LogEncoding = new UTF8Encoding(false);
        /// <summary>
        /// Cached result of ResolveLogFilePath; it stays null until LogFilePath is first read and
        /// is not reset afterwards.
        /// </summary>
        private static string logFilePath;

        public static string LogFilePath
        {
            get
            {
                if (logFilePath == null)
                {
                    lock (Gate)
                    {
                        // The second null check inside the lock means two threads that both pass
                        // the outer check still resolve the path only once.
                        if (logFilePath == null)
                        {
                            logFilePath = ResolveLogFilePath();
                        }
                    }
                }

                return logFilePath;
            }
        }

        public static void Begin(string trigger)
        {
            try
            {
                var assembly = typeof(ElectrodeMaterialTraceLogV2).Assembly;
                // Safe turns an empty or throwing Location into a placeholder text, which
                // File.Exists then rejects, so buildInfo stays unavailable.
                var location = Safe(() => assembly.Location);
                var buildInfo = "<不可用>";
                if (!string.IsNullOrWhiteSpace(location) && File.Exists(location))
                {
                    var info = new FileInfo(location);
                    // Size, last write time and hash of the loaded file let two sessions in the
                    // log be compared to see whether the same binary was running.
                    buildInfo = string.Format(CultureInfo.InvariantCulture,
                        "大小={0}|写入时间={1:yyyy-MM-dd HH:mm:ss.fff}|SHA256={2}",
                        info.Length, info.LastWriteTime, ComputeSha256(location));
                }
                // The separator marks where each new session starts when several sessions share
                // the file.
                Write("SESSION", "============================================================");
                Write("SESSION", "开始材料追踪 | 标识=" + BuildMarker + " | 触发=" + (trigger ?? "<未知>") +
                    " | PID=" + Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture) +
                    " | 程序集=" + (location ?? "<未知>") +
                    " | 版本=" + (assembly.GetName().Version?.ToString() ?? "<未知>") +
                    " | MVID=" + assembly.ManifestModule.ModuleVersionId.ToString("D") +
                    " | " + buildInfo +
                    " | 基目录=" + (AppDomain.CurrentDomain.BaseDirectory ?? "<未知>") +
                    " | 日志=" + LogFilePath);
                // SafeWorkPart does not throw; a failure to read the work part appears as a
                // <读取失败:...> text inside this line.
                Write("SESSION", "工作部件=" + SafeWorkPart());
            }
            catch (Exception ex)
            {
                WriteException("SESSION", "写材料追踪会话头失败", ex);
            }
        }

        public static void Write(string stage, string message)
        {
            try
            {
                lock (Gate)
                {
                    // The folder is re-created on every write, so deleting the log folder while
                    // the program runs does not stop logging.
                    EnsureLogDirectory(LogFilePath);
                    // Trimming runs before the append, so the line being written is never cut away
                    // by the trim.
                    TrimIfTooLarge(LogFilePath);
                    // Line shape: timestamp to milliseconds, then T plus the managed thread id
                    // (e.g. T7), the stage (INFO when null) and the message.
                    var line = string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff}|T{1}|{2}|{3}{4}",
                        DateTime.Now, Thread.CurrentThread.ManagedThreadId, stage ?? "INFO", message ?? string.Empty, Environment.NewLine);
                    File.AppendAllText(LogFilePath, line, LogEncoding);
                }
            }
            catch
            {
                // 诊断日志不得反过来影响 NX 业务流程。
            }
        }

        public static void WriteException(string stage, string context, Exception ex)
        {
            // The message and stack trace are joined directly, and the whole text goes through
            // Write, which swallows write failures.
            Write(stage, (context ?? "异常") + " | " + (ex == null ? "<无异常对象>" : ex.GetType().FullName + ": " + ex.Message + ex.StackTrace));
        }

        public static void WriteBody(string stage, NXOpen.Body body, bool selected)
        {
            // A null body still gets a line, so the trace shows that a lookup returned nothing.
            if (body == null)
            {
                Write(stage, "实体=<null> | 选中主实体=" + selected);
                return;
            }
            try
            {
                // Both lookups run before any text is built; if either throws, the catch below
                // logs only the body's Tag and the exception.
                var attribute = PropertyTool.GetProperty<ElectrodeAttribute>(body);
                var rawMaterial = PropertyTool.GetAttribute(body, "ELE_MATERIAL");
                // Each NXOpen property read is wrapped in Safe, so a failing getter becomes inline
                // error text instead of losing the whole line; a null attribute shows <空> in every
                // attribute column.
                Write(stage, "选中主实体=" + selected +
                    " | Tag=" + body.Tag +
                    " | Journal=" + Safe(() => body.JournalIdentifier) +
                    " | 名称=" + Safe(() => body.Name) +
                    " | 层=" + Safe(() => body.Layer.ToString(CultureInfo.InvariantCulture)) +
                    " | 实体=" + Safe(() => body.IsSolidBody.ToString()) +
                    " | 组件体=" + Safe(() => (body.OwningComponent != null).ToString()) +
                    " | IsElectrode=" + Safe(() => PropertyTool.IsElectrode(body).ToString()) +
                    " | Object_Type=" + (attribute == null ? "<空>" : attribute.Object_Type.ToString()) +
                    " | 电极编号=" + Value(attribute == null ? null : attribute.Electorde_ID) +
                    " | Rough_Materials=" + Value(attribute == null ? null : attribute.Rough_Materials) +
                    " | Semi_Finish_Materials=" + Value(attribute == null ? null : attribute.Semi_Finish_Materials) +
                    " | Fine_Materials=" + Value(attribute == null ? null : attribute.Fine_Materials) +
                    " | ELE_MATERIAL=" + Value(Convert.ToString(rawMaterial, CultureInfo.InvariantCulture)) +
                    " | 粗数量=" + (attribute == null ? "<空>" : attribute.Rough_Count.ToString(CultureInfo.InvariantCulture)) +
                    " | 粗间隙=" + (attribute == null ? "<空>" : attribute.Rough_Gap.ToString("R", CultureInfo.InvariantCulture)) +
                    " | 分类=" + ElectrodeMaterialClassifier.Classify(attribute == null ? null : attribute.Rough_Materials));
            }
            catch (Exception ex)
            {
                WriteException(stage, "记录实体材料失败 | Tag=" + Safe(() => body.Tag.ToString()), ex);
            }
        }

        public static void WriteAttribute(string stage, ElectrodeAttribute attribute)
        {
            // Same attribute fields as WriteBody but without the body data; the round-trip R
            // format prints Rough_Gap with enough digits to reproduce the exact double.
            Write(stage, attribute == null ? "电极属性=<null>" :
                "电极编号=" + Value(attribute.Electorde_ID) +
                " | Object_Type=" + attribute.Object_Type +
                " | Rough_Materials=" + Value(attribute.Rough_Materials) +
                " | Semi_Finish_Materials=" + Value(attribute.Semi_Finish_Materials) +
                " | Fine_Materials=" + Value(attribute.Fine_Materials) +
                " | 粗数量=" + attribute.Rough_Count.ToString(CultureInfo.InvariantCulture) +
                " | 粗间隙=" + attribute.Rough_Gap.ToString("R", CultureInfo.InvariantCulture));
        }

        private static string ResolveLogFilePath()
        {
            try
            {
                // 以 AppDomain 基目录为起点定位日志目录。
                var baseDir = AppDomain.CurrentDomain.BaseDirectory;
                // Trailing separators are stripped so DirectoryInfo.Name yields the last folder
                // name; an empty base directory falls back to the current directory.
                var normalized = string.IsNullOrWhiteSpace(baseDir)
                    ? "."
                    : baseDir.TrimEnd(System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar);
                var current = new System.IO.DirectoryInfo(normalized);

                // 基目录若直接就是 startup/application 目录，日志放其上级的 log；
                // 无法创建时退回到 %TEMP%。
                var directory = string.Equals(current.Name, "startup", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(current.Name, "application", StringComparison.OrdinalIgnoreCase)
                    ? current.Parent ?? current
                    : current;
                // Example: base C:\Tools\startup\ trims to C:\Tools\startup, whose Name is
                // startup, so the log goes to C:\Tools\log\ElectrodeMaterialTrace.log; a root
                // folder with no parent keeps itself.
                var logDirectory = System.IO.Path.Combine(directory.FullName, "log");
                // Creating the folder here makes an unwritable location fail during resolution,
                // which drops to the temp folder below.
                System.IO.Directory.CreateDirectory(logDirectory);
                return System.IO.Path.Combine(logDirectory, LogFileName);
            }
            catch (Exception)
            {
                try
                {
                    var tempDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Lanrelor", "log");
                    System.IO.Directory.CreateDirectory(tempDirectory);
                    return System.IO.Path.Combine(tempDirectory, LogFileName);
                }
                catch (Exception)
                {
                    // Last resort: a bare file name, resolved against the process's current
                    // directory at write time.
                    return LogFileName;
                }
            }
        }

        private static void EnsureLogDirectory(string path)
        {
            var directory = System.IO.Path.GetDirectoryName(path);
            if (!string.IsNullOrWhiteSpace(directory))
            {
                System.IO.Directory.CreateDirectory(directory);
            }
        }

        private static void TrimIfTooLarge(string path)
        {
            try
            {
                var info = new FileInfo(path);
                if (!info.Exists || info.Length <= MaxLogBytes)
                {
                    return;
                }
                var lines = File.ReadAllLines(path, LogEncoding);
                // Keeps the last quarter of the lines but at least 500. For example, 40,000 lines
                // keep 10,000, and 1,200 lines keep 500 starting at index 700. With fewer than 500
                // lines the whole file is kept and only the marker is added.
                var keep = Math.Max(500, lines.Length / 4);
                var start = Math.Max(0, lines.Length - keep);
                var builder = new StringBuilder();
                builder.AppendLine("<<< 日志超过上限，已裁剪前段，仅保留尾部 >>>");
                for (var i = start; i < lines.Length; i++)
                {
                    builder.AppendLine(lines[i]);
                }
                // The whole file is replaced; Write calls this under Gate, so no append from this
                // class happens in between.
                File.WriteAllText(path, builder.ToString(), LogEncoding);
            }
            catch
            {
                // 裁剪失败不影响主流程。
            }
        }

        private static string ComputeSha256(string path)
        {
            try
            {
                using (var sha = SHA256.Create())
                using (var stream = File.OpenRead(path))
                {
                    // The 32 hash bytes become 64 uppercase hex characters once BitConverter's
                    // dashes are removed.
                    return BitConverter.ToString(sha.ComputeHash(stream)).Replace("-", string.Empty);
                }
            }
            catch (Exception)
            {
                return "<读取失败>";
            }
        }

        private static string SafeWorkPart()
        {
            try
            {
                var part = Session.GetSession()?.Parts.Work;
                if (part == null) return "<无>";
                // Prefers the full path; a part without one falls back to its name.
                return string.IsNullOrWhiteSpace(part.FullPath) ? part.Name : part.FullPath;
            }
            catch (Exception ex)
            {
                return "<读取失败:" + ex.Message + ">";
            }
        }

        private static string Safe(Func<string> getter)
        {
            // Runs the getter and normalizes its result through Value; any exception becomes
            // inline error text instead of propagating.
            try { return Value(getter()); }
            catch (Exception ex) { return "<读取失败:" + ex.Message + ">"; }
        }

        private static string Value(string value)
        {
            // Null or empty becomes <空>, and CR and LF are escaped as two-character sequences, so
            // a field value cannot break an entry across log lines.
            return string.IsNullOrEmpty(value) ? "<空>" : value.Replace("\r", "\\r").Replace("\n", "\\n");
        }
    }
}
