/*
 * Keeps a crash log, bug.log, for the electrode upload and update flow, together with a scope type
 * that brackets steps in it. Initialize hooks the AppDomain, WinForms and Task unhandled-exception
 * events and ProcessExit once. On first entry it writes a session header, the loaded copies of
 * watched assemblies, and a warning when the previous session left no end marker. WriteStep and
 * BugLogScopeV2 record the last entered step, which exception entries and the ProcessExit end
 * marker repeat. Writes go through WriteCore, which appends under the shared Gate lock and moves
 * the path to the temp folder after the first failed write.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using PelvaLio;
using NXOpen;

namespace ValvaNia.CAM
{
    /// <summary>
    /// 电极上传/更新流程的「崩溃黑匣子」(本地外挂排查用)
    ///
    /// 堆栈记录保存在外挂目录本地的 <c>bug.log</c>, 让现场 IT 能直接打开。
    ///
    /// 本类分别取证:
    /// 1) 未捕获的异常 → 经 <c>AppDomain.CurrentDomain.UnhandledException</c> / <c>Application.ThreadException</c> / 未观察的 Task 异常落盘;
    /// 2) 外挂目录里存在多份不同版本的程序集 (PelvaLio/ValvaNia) —— 启动时枚举当前加载进 AppDomain 的同名程序集及其路径/FileVersion;
    /// 3) 靠「进入会话标记 / 正常退出标记」反推上一次会话是不是异常结束,
    ///    异常结束时在会话头后写一条提示便于对照。
    /// </summary>
    internal static class ElectrodeProgramBugLogV2
    {
        private const string LogFileName = "bug.log";
        private const long MaxLogBytes = 4 * 1024 * 1024; // 超过 4 MB 则裁剪, 避免长期运行后文件无限大
        /// <summary>
        /// PreviousSessionEndedNormally searches the log tail for this text and the begin marker
        /// below, so both must match what OnProcessExit and WriteHeader write.
        /// </summary>
        private const string SessionEndMarker = "SESSION-END 正常退出";
        private const string SessionBeginMarker = "SESSION-BEGIN 会话开始";

        /// <summary>
        /// Serializes appends, trims, lastStep updates and path changes across the UI thread, task
        /// threads and the exit handler.
        /// </summary>
        private static readonly object Gate = new object();
        /// <summary>
        /// UTF-8 without a BOM, the same encoding used when trimming and when the tail is decoded
        /// for marker detection.
        /// </summary>
        private static readonly Encoding LogEncoding = new UTF8Encoding(encoderShouldEmitUTF8Identifier: false);

        private static string logFilePath;
        /// <summary>
        /// These process-wide flags (hooks installed, temp fallback used, header written) each flip
        /// to true once and are not reset.
        /// </summary>
        private static bool handlersInstalled;
        private static bool fallbackPathApplied;
        private static bool sessionHeaderWritten;
        /// <summary>
        /// Written by WriteStep and read by exception entries and the exit marker; it shows the
        /// placeholder until the first step.
        /// </summary>
        private static string lastStep = "<尚未进入任何步骤>";

        /// <summary>
        /// 日志开关 (默认开启)
        /// </summary>
        public static bool Enabled { get; set; } = true;

        /// <summary>
        /// 最后一次进入的步骤描述
        /// </summary>
        public static string LastStep
        {
            get
            {
                lock (Gate)
                {
                    return lastStep;
                }
            }
        }

        /// <summary>
        /// 当前日志文件的绝对路径 (首次访问前会尝试落到外挂同目录下的 bug.log 以便现场 IT 打开)
        /// </summary>
        public static string LogFilePath
        {
            get
            {
                if (logFilePath == null)
                {
                    lock (Gate)
                    {
                        // Checked again under the lock; WriteCore may later replace the cached
                        // path with the temp path, also under this lock.
                        if (logFilePath == null)
                        {
                            logFilePath = ResolveLogFilePath();
                        }
                    }
                }

                return logFilePath;
            }
        }

        /// <summary>
        /// 首次进入功能时调一次: 安装全局异常钩子 + 写会话头 (包括探知上一次会话是不是异常结束)
        ///
        /// 参数 <paramref name="trigger"/> 记录触发来源, 便于现场 IT 判断日志语境。
        /// 应在任何可能失败的弹窗/NX 操作之前调用它,
        /// 否则一旦那一刻就出事, 连「进入过功能」这条都不会落盘。
        /// </summary>
        public static void Initialize(string trigger)
        {
            // When disabled, nothing is hooked or written; a later call after re-enabling still
            // installs the hooks.
            if (!Enabled)
            {
                return;
            }

            lock (Gate)
            {
                if (!handlersInstalled)
                {
                    // The flag is set before subscribing, so a subscription failure is logged once
                    // and not retried on later calls.
                    handlersInstalled = true;
                    try
                    {
                        // AppDomain, UI-thread and unobserved task exceptions all end in
                        // WriteException; ProcessExit writes the normal-end marker.
                        AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;
                        AppDomain.CurrentDomain.ProcessExit += OnProcessExit;
                        Application.ThreadException += OnThreadException;
                        TaskScheduler.UnobservedTaskException += OnUnobservedTaskException;
                    }
                    catch (Exception hookErr)
                    {
                        WriteCore("EXCEPTION", "安装全局异常钩子失败: " + hookErr.Message + hookErr.StackTrace);
                    }
                }
            }

            // Only the first call writes the full header; later calls add a single re-entry line
            // carrying the new trigger.
            if (sessionHeaderWritten)
            {
                // 再次进入功能时只落一行「进入了功能」即可, 避免反复写会话头。
                WriteCore("SESSION", "再次进入功能 | 触发=" + (trigger ?? "<未知>"));
                return;
            }

            sessionHeaderWritten = true;
            // This must run before WriteHeader, because the header writes SESSION-BEGIN and the
            // tail would then show a begin newer than any end.
            var previousSessionAbnormal = !PreviousSessionEndedNormally();
            WriteHeader(trigger, previousSessionAbnormal);
        }

        /// <summary>
        /// 落一条「已进入步骤」标记并记为最后步骤: 闪退时可据最后一条 STEP 标记推回对应流程步骤。
        /// </summary>
        public static void WriteStep(string step)
        {
            if (!Enabled || string.IsNullOrWhiteSpace(step))
            {
                return;
            }

            lock (Gate)
            {
                // Recorded before the line is written, so LastStep reflects this step even if the
                // write fails.
                lastStep = step;
            }

            WriteCore("STEP", step);
        }

        /// <summary>
        /// 一行搞定「进入子步骤 -> 处理 -> 退出」的成对日志, using 块结束时 (含异常穿透) 落「END」及耗时;
        /// 异常本身请另起一个 <see cref="WriteException"/> 调用.
        /// </summary>
        public static BugLogScopeV2 Step(string step)
        {
            // BEGIN is written at once; the END line only appears when the caller disposes the
            // scope, normally through using.
            return new BugLogScopeV2(step);
        }

        /// <summary>
        /// 按类别写一条记录
        /// </summary>
        public static void Write(string category, string message)
        {
            // Public writes honour Enabled, but handlers that call WriteCore directly, such as the
            // exit marker, do not check it.
            if (!Enabled)
            {
                return;
            }

            WriteCore(category, message);
        }

        /// <summary>
        /// 记录异常 (类型/消息/堆栈/内层异常) 及最后步骤
        /// </summary>
        public static void WriteException(string category, string context, Exception ex)
        {
            if (!Enabled)
            {
                return;
            }

            // A null exception, as passed when handler event args are null, writes just the
            // context.
            if (ex == null)
            {
                WriteCore(category, context);
                return;
            }

            var sb = new StringBuilder();
            sb.Append(context);
            // Type, message and stack go into one line; only the first inner exception is added,
            // not any deeper chain.
            sb.Append(" | 异常: ").Append(ex.GetType().FullName).Append(": ").Append(ex.Message + ex.StackTrace);
            sb.Append(" | 最后步骤=").Append(LastStep);
            try
            {
                // The try keeps a failure while reading the inner exception from losing the rest
                // of the entry.
                sb.Append(" | 堆栈=").Append(ex.StackTrace);
                if (ex.InnerException != null)
                {
                    sb.Append(" | 内层异常=").Append(ex.InnerException.GetType().FullName).Append(": ").Append(ex.InnerException.Message + ex.InnerException.StackTrace);
                }
            }
            catch (Exception)
            {
                // 忽略
            }

            WriteCore(category, sb.ToString());
        }

        /// <summary>
        /// 核心落盘: 写不进时退到 %TEMP% 兜底, 日志系统本身**不能**抛出而打断所在的流程
        /// </summary>
        private static void WriteCore(string category, string message)
        {
            var path = LogFilePath;
            // The first attempt goes to the cached path, which is already the temp file after a
            // fallback.
            var firstTryOk = TryAppendLine(path, category, message);
            if (firstTryOk)
            {
                return;
            }

            // 外挂同目录被只读/被锁时, 再落到 %TEMP% 作一次兜底, 避免整条诊断线索都丢了
            if (!fallbackPathApplied)
            {
                // The switch to the temp path happens at most once; after that, a failed write is
                // simply dropped.
                fallbackPathApplied = true;
                try
                {
                    string fallbackPath;
                    try
                    {
                        // Uses bug.log in the temp folder, or a bare file name relative to the
                        // current directory if GetTempPath throws.
                        fallbackPath = Path.Combine(Path.GetTempPath(), LogFileName);
                    }
                    catch (Exception)
                    {
                        fallbackPath = LogFileName;
                    }

                    // The cached path is swapped under the lock, so LogFilePath readers see either
                    // the old path or the new one.
                    lock (Gate)
                    {
                        logFilePath = fallbackPath;
                    }

                    // A WARN line in the new file records where logging moved, ahead of the entry
                    // that just failed.
                    TryAppendLine(fallbackPath, "WARN", "外挂目录不可写，日志已改写到: " + fallbackPath);
                }
                catch (Exception)
                {
                    // 兜底也落不下来就只能放弃了, 不再抛
                }

                // Retries the original entry once at the new path; its result is not checked.
                TryAppendLine(LogFilePath, category, message);
            }
        }

        private static bool TryAppendLine(string path, string category, string message)
        {
            try
            {
                lock (Gate)
                {
                    // Trimming happens under the same lock before the append, so the new line is
                    // never trimmed away.
                    TrimIfTooLarge(path);
                    // Line shape: timestamp to milliseconds, category (INFO when null), process
                    // id, then the message; the process id separates entries from different
                    // processes sharing the file.
                    var line = string.Format(
                        CultureInfo.InvariantCulture,
                        "{0:yyyy-MM-dd HH:mm:ss.fff}|{1}|{2}|{3}{4}",
                        DateTime.Now,
                        category ?? "INFO",
                        SafeProcessId(),
                        message,
                        Environment.NewLine);
                    File.AppendAllText(path, line, LogEncoding);
                }

                return true;
            }
            catch (Exception)
            {
                // 写不出去就「无声失败」, 不**阻断**外挂功能本身.
                return false;
            }
        }

        private static void WriteHeader(string trigger, bool previousSessionAbnormal)
        {
            var sb = new StringBuilder();
            // Starting with SessionBeginMarker makes this the latest begin that
            // PreviousSessionEndedNormally compares against.
            sb.Append(SessionBeginMarker).Append(" | 触发=").Append(trigger ?? "<未知>");
            var baseDir = SafeBaseDirectory();
            sb.Append(" | 外挂目录=").Append(baseDir);
            sb.Append(" | 进程=").Append(SafeProcessName());
            sb.Append(" | 用户=").Append(SafeUserName());
            sb.Append(" | 计算机=").Append(SafeMachineName());
            sb.Append(" | 外挂版本=").Append(SafePluginVersion());
            sb.Append(" | NX版本=").Append(SafeNxRelease());
            sb.Append(" | 当前工作部件=").Append(SafeWorkPartPath());
            // Every value comes from a Safe helper that returns a placeholder on failure, so one
            // unreadable item cannot drop the header.
            WriteCore("SESSION", sb.ToString());

            // 外挂目录里多份同名程序集的情况紧跟会话头列出, 便于现场 IT 查看.
            WriteAssemblyEnvironment();

            // The warning is placed after the assembly list, under the new session's header.
            if (previousSessionAbnormal)
            {
                WriteCore("SESSION", "检测到上一次会话没有正常退出标记（疑似闪退 / 被强杀），上次最后步骤见本文件上一次 SESSION-BEGIN 之后的内容");
            }
        }

        private static void WriteAssemblyEnvironment()
        {
            try
            {
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                // Simple assembly names, compared exactly and case-sensitively with the assemblies
                // loaded in this AppDomain.
                var watched = new[]
                {
                    "Lanrelor", "ValvaNia", "PelvaLio", "GalnoZo", "DormeTia", "DorlaRen",
                    "NXOpen", "NXOpen.UF", "NXOpenUI", "NXOpen.Utilities", "NXOpen.Guide",
                };

                foreach (var name in watched)
                {
                    var hits = assemblies.Where(a => a != null && SafeAssemblyName(a) == name).ToArray();
                    if (hits.Length == 0)
                    {
                        continue;
                    }

                    // Dynamic assemblies and blank paths are dropped, and paths are compared
                    // case-insensitively, so several loads from the same file count as one
                    // location.
                    var locations = hits
                        .Select(SafeAssemblyLocation)
                        .Where(location => !string.IsNullOrWhiteSpace(location))
                        .Distinct(StringComparer.OrdinalIgnoreCase)
                        .ToArray();

                    var sb = new StringBuilder();
                    // The count is the number of loaded assemblies, and the version comes from the
                    // first one; two loads from one path give 份数=2 with a single location and
                    // category ASSEMBLY.
                    sb.Append("程序集=").Append(name)
                        .Append(" | 份数=").Append(hits.Length.ToString(CultureInfo.InvariantCulture))
                        .Append(" | 版本=").Append(SafeAssemblyVersion(hits[0]));
                    foreach (var location in locations)
                    {
                        sb.Append(" | 位置=").Append(location);
                    }

                    // Only more than one distinct location is flagged as WARN, meaning copies were
                    // loaded from different folders.
                    WriteCore(locations.Length > 1 ? "WARN" : "ASSEMBLY", sb.ToString());
                }
            }
            catch (Exception ex)
            {
                WriteCore("EXCEPTION", "读取程序集环境失败: " + ex.Message + ex.StackTrace);
            }
        }

        private static string SafeAssemblyName(Assembly assembly)
        {
            try
            {
                return assembly.GetName()?.Name;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string SafeAssemblyVersion(Assembly assembly)
        {
            try
            {
                var version = assembly.GetName()?.Version;
                var result = version == null ? "<未知>" : version.ToString();
                var location = SafeAssemblyLocation(assembly);
                if (!string.IsNullOrWhiteSpace(location) && File.Exists(location))
                {
                    try
                    {
                        var fileVersion = FileVersionInfo.GetVersionInfo(location).FileVersion;
                        if (!string.IsNullOrWhiteSpace(fileVersion) && fileVersion != result)
                        {
                            result += "(" + fileVersion + ")";
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                return result;
            }
            catch (Exception)
            {
                return "<未知>";
            }
        }

        private static string SafeAssemblyLocation(Assembly assembly)
        {
            try
            {
                // Dynamic assemblies have no backing file, and reading Location on them throws, so
                // null is returned.
                return assembly.IsDynamic ? null : assembly.Location;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 扫一遍日志尾部, 看看上一次会话头之后「SESSION-END 正常退出」有没有被落盘过 —— 没落过就表示上一次会话没走正常退出钩子
        /// </summary>
        private static bool PreviousSessionEndedNormally()
        {
            try
            {
                var path = LogFilePath;
                // A missing or empty file counts as a normal previous end, so a first run shows no
                // warning.
                if (!File.Exists(path))
                {
                    // 没有日志 = 第一次启动, 直接算「上次正常退出了」就行
                    return true;
                }

                var info = new FileInfo(path);
                if (info.Length == 0)
                {
                    return true;
                }

                // 只读尾部 8 KB
                var tailBytes = info.Length > 8192 ? 8192 : info.Length;
                // FileShare.ReadWrite lets the tail be read while the file may also be open for
                // writing.
                using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // Only the last 8192 bytes are read; for a 20,000-byte file the read starts at
                    // offset 11,808.
                    stream.Seek(info.Length - tailBytes, SeekOrigin.Begin);
                    var buffer = new byte[info.Length - (info.Length - tailBytes)];
                    var read = stream.Read(buffer, 0, buffer.Length);
                    var text = LogEncoding.GetString(buffer, 0, read);
                    // The previous session counts as normal only when the last end marker comes
                    // after the last begin marker; if the tail holds neither, both indexes are -1
                    // and it counts as abnormal.
                    return text.LastIndexOf(SessionEndMarker, StringComparison.Ordinal) > text.LastIndexOf(SessionBeginMarker, StringComparison.Ordinal);
                }
            }
            catch (Exception)
            {
                // 探测失败就按正常退出处理
                return true;
            }
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var text = "AppDomain 未处理异常";
            // IsTerminating true means the runtime ends the process after this handler, so this
            // line is the last record of the crash.
            if (e?.IsTerminating == true)
            {
                text += "（运行时即将终止进程）";
            }

            // ExceptionObject need not be an Exception; other objects are logged through
            // Convert.ToString.
            var ex = e?.ExceptionObject as Exception;
            if (ex != null)
            {
                WriteException("EXCEPTION", text, ex);
            }
            else
            {
                WriteCore("EXCEPTION", text + " | 异常对象=" + (e == null ? "<空>" : Convert.ToString(e.ExceptionObject)));
            }
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            WriteException("EXCEPTION", "UI 线程未处理异常", e?.Exception);
        }

        private static void OnUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            WriteException("EXCEPTION", "未观察的 Task 异常", e?.Exception);
            try
            {
                // Marks the exception observed after logging it, so the task runtime does not
                // escalate it further.
                e?.SetObserved();
            }
            catch (Exception)
            {
                // 忽略
            }
        }

        private static void OnProcessExit(object sender, EventArgs e)
        {
            // This is the text PreviousSessionEndedNormally looks for; a process that is killed
            // does not reach this handler, so the next session reports an abnormal end.
            WriteCore("SESSION", "SESSION-END 正常退出 | 最后步骤=" + LastStep);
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

                // 简单粗暴: 保留尾部四分之一 (至少 500 行). 不做轮转是为了方便现场把 bug.log 打包发送.
                var lines = File.ReadAllLines(path, LogEncoding);
                // Keeps the last quarter of the lines, but at least 500: 20,000 lines keep 5,000,
                // and 800 lines keep 500 starting at index 300.
                var keep = Math.Max(500, lines.Length / 4);
                var tail = lines.Skip(Math.Max(0, lines.Length - keep)).ToArray();
                var sb = new StringBuilder();
                sb.AppendLine("<<< 日志超过上限，已裁剪前段，仅保留尾部 >>>");
                foreach (var line in tail)
                {
                    sb.AppendLine(line);
                }

                // The whole file is rewritten; TryAppendLine calls this under Gate, so no append
                // from this class interleaves with it.
                File.WriteAllText(path, sb.ToString(), LogEncoding);
            }
            catch (Exception)
            {
                // 裁剪失败也不抛, 否则反而会让外挂本身因为打不了日志而崩
            }
        }

        private static string ResolveLogFilePath()
        {
            // 优先外挂目录 (PelvaLio.Tools.GetStartupPath), 取不到时依次兜底到 AppDomain 基目录、%TEMP%
            try
            {
                // No folder is created here; if it is not writable, the first failed write in
                // WriteCore moves logging to the temp path.
                var startupPath = Tools.GetStartupPath();
                if (!string.IsNullOrWhiteSpace(startupPath))
                {
                    return Path.Combine(startupPath, LogFileName);
                }
            }
            catch (Exception)
            {
                // 外挂应用目录取不到时退化到 AppDomain 基目录
            }

            try
            {
                // A null base directory falls back to the current directory.
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory ?? ".", LogFileName);
            }
            catch (Exception)
            {
                try
                {
                    return Path.Combine(Path.GetTempPath(), LogFileName);
                }
                catch (Exception)
                {
                    return LogFileName;
                }
            }
        }

        private static string SafeProcessId()
        {
            try
            {
                return Process.GetCurrentProcess().Id.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return "?";
            }
        }

        private static string SafeProcessName()
        {
            try
            {
                using (var process = Process.GetCurrentProcess())
                {
                    string fileName = null;
                    try
                    {
                        // MainModule gives the full executable path; the plain process name is
                        // used when it cannot be read.
                        fileName = process.MainModule == null ? null : process.MainModule.FileName;
                    }
                    catch (Exception)
                    {
                        // 访问 MainModule 在权限不足时会抛，直接退化到进程名
                    }

                    return string.IsNullOrWhiteSpace(fileName) ? process.ProcessName : fileName;
                }
            }
            catch (Exception)
            {
                return "<未知>";
            }
        }

        private static string SafeUserName()
        {
            try
            {
                return Environment.UserName;
            }
            catch (Exception)
            {
                return "<未知>";
            }
        }

        private static string SafeMachineName()
        {
            try
            {
                return Environment.MachineName;
            }
            catch (Exception)
            {
                return "<未知>";
            }
        }

        private static string SafeBaseDirectory()
        {
            try
            {
                return AppDomain.CurrentDomain.BaseDirectory;
            }
            catch (Exception)
            {
                return "<未知>";
            }
        }

        private static string SafePluginVersion()
        {
            try
            {
                var assembly = typeof(ElectrodeProgramBugLogV2).Assembly;
                var version = assembly.GetName().Version?.ToString() ?? "<未知>";
                try
                {
                    // 附上运行期真正加载的 dll 的文件版本
                    var location = assembly.Location;
                    // Unlike SafeAssemblyVersion, this appends the file version in parentheses
                    // whenever the file exists, even when it equals the assembly version.
                    if (!string.IsNullOrWhiteSpace(location) && File.Exists(location))
                    {
                        version += "(" + FileVersionInfo.GetVersionInfo(location).FileVersion + ")";
                    }
                }
                catch (Exception)
                {
                }

                return version;
            }
            catch (Exception)
            {
                return "<未知>";
            }
        }

        private static string SafeNxRelease()
        {
            try
            {
                // Whatever Tools.GetRelease returns is formatted with the invariant culture; any
                // failure yields <未知>.
                var release = Tools.GetRelease();
                return release.ToString(CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return "<未知>";
            }
        }

        private static string SafeWorkPartPath()
        {
            try
            {
                var part = Session.GetSession()?.Parts.Work;
                if (part == null)
                {
                    return "<无工作部件>";
                }

                // Full path when present, otherwise the part name.
                return string.IsNullOrWhiteSpace(part.FullPath) ? part.Name : part.FullPath;
            }
            catch (Exception)
            {
                return "<读取失败>";
            }
        }
    }

    /// <summary>
    /// 调用方一行 `using (... Step("...")) { ... }` 就能落下「进入→处理→退出」的成对日志:
    /// 构造时经 <see cref="ElectrodeProgramBugLogV2.WriteStep"/> 落 BEGIN, Dispose 时经 <see cref="ElectrodeProgramBugLogV2.Write"/> 落 END 及耗时
    /// </summary>
    internal sealed class BugLogScopeV2 : IDisposable
    {
        /// <summary>
        /// The step label; it is never blank and is reused for both the BEGIN and END lines so they
        /// can be paired.
        /// </summary>
        private readonly string _step;
        private readonly Stopwatch _watch = new Stopwatch();
        private bool _disposed;

        public BugLogScopeV2(string step)
        {
            _step = string.IsNullOrWhiteSpace(step) ? "<未命名步骤>" : step;
            // The watch starts before the BEGIN write, so the measured time includes that write.
            _watch.Start();
            // BEGIN goes through WriteStep and becomes LastStep; END does not change LastStep,
            // which still names this BEGIN after the scope closes.
            ElectrodeProgramBugLogV2.WriteStep(_step + " | BEGIN");
        }

        public void Dispose()
        {
            // Repeated Dispose calls write END only once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _watch.Stop();
            // Whole milliseconds, e.g. 1234ms; END is written even when the using block exits
            // through an exception, as long as logging is enabled.
            ElectrodeProgramBugLogV2.Write("STEP", _step + " | END | 耗时=" + _watch.ElapsedMilliseconds.ToString(CultureInfo.InvariantCulture) + "ms");
        }
    }
}
