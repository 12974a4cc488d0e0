/*
 * Reads and writes the UGII_ environment variables that set the target program's interface
 * language and install location, at process and user scope, and builds the choices for a language
 * drop-down. Install-directory discovery (ResolveNxBaseDir, IsUsableNxBaseDir) feeds
 * GetLanguageOptions and CreateLauncherScript, which probe the LOCALIZATION and NXBIN subfolders
 * beneath it. Every write goes through SetValue, which first runs ValidateVariableName so only
 * UGII_-prefixed names change. RestoreBackup replays the tab-separated file that WriteBackup
 * produces through that same path. Most lookups swallow their exceptions and fall through to the
 * next option, so failures surface as null, empty strings or false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace PelvaLio.LanguageConfig
{
    /// <summary>
    /// 环境变量的作用范围。NX 启动时从这两处继承环境变量（进程环境为 NX 的直接来源）。
    /// </summary>
    public enum NxEnvScope
    {
        /// <summary>进程级：只对当前进程及由它启动的 NX 有效。</summary>
        Process,

        /// <summary>用户级（HKEY_CURRENT_USER\Environment）：写入后对之后启动的 NX 全部生效。</summary>
        User,
    }

    /// <summary>环境变量列表中的一项。</summary>
    public class NxEnvEntry
    {
        /// <summary>变量名。</summary>
        public string Name { get; set; }

        /// <summary>变量值。</summary>
        public string Value { get; set; }

        /// <summary>变量所在的范围。</summary>
        public NxEnvScope Scope { get; set; }

        /// <summary>该变量是否就是 NX 实际取用的（同名时进程级盖过用户级）。</summary>
        public bool IsEffective { get; set; }
    }

    /// <summary>一门可选语言。</summary>
    public class NxLanguageOption
    {
        /// <summary>语言代码，写入 UGII_LANG 的值，也是 Localization 下的文件与目录名，如 <c>simpl_chinese</c>。</summary>
        public string Code { get; set; }

        /// <summary>英文名。</summary>
        public string EnglishName { get; set; }

        /// <summary>本地名（该语言用自己的文字写的名字）。</summary>
        public string NativeName { get; set; }

        /// <summary>该安装是否带有这门语言的资源（Localization 下有对应文件或目录）。</summary>
        public bool Installed { get; set; }

        /// <summary>用以判定已安装的文件或目录名。</summary>
        public string Evidence { get; set; }

        /// <summary>用于下拉列表的显示文本。</summary>
        public override string ToString()
        {
            // Collapses to one name when the native name is missing or equals the English one, so
            // english shows "English" while simpl_chinese shows "简体中文 - Simplified Chinese".
            if (string.IsNullOrEmpty(NativeName) || NativeName == EnglishName)
            {
                return EnglishName;
            }

            return NativeName + " - " + EnglishName;
        }
    }

    /// <summary>
    /// 读写 NX 的语言设置与启动环境变量。
    /// <para>NX 用 <c>UGII_LANG</c> 决定界面语言，用 <c>UGII_BASE_DIR</c> 定位安装目录；
    /// 这两个都从环境变量读取。</para>
    /// <para>本类只负责存取，不含界面逻辑，便于单独使用与测试。</para>
    /// </summary>
    public static class NxLanguageEnvironment
    {
        #region 支持的语言

        /// <summary>设置中心支持的语言及其本地名，也决定下拉列表的顺序。</summary>
        private static readonly KnownLanguage[] KnownLanguages = new[]
        {
            new KnownLanguage { Code = "english", EnglishName = "English", NativeName = "English" },
            new KnownLanguage { Code = "simpl_chinese", EnglishName = "Simplified Chinese", NativeName = "简体中文" },
            new KnownLanguage { Code = "japanese", EnglishName = "Japanese", NativeName = "日本語" },
        };

        /// <summary>
        /// Row type of the static language table; the array order is the order GetLanguageOptions
        /// returns, and GetLanguageDisplayName matches Code against it ignoring case.
        /// </summary>
        private sealed class KnownLanguage
        {
            public string Code;
            public string EnglishName;
            public string NativeName;
        }
        #endregion
        /// <summary>语言环境变量：NX 启动时据此选择界面语言。</summary>
        public const string LanguageVariable = "UGII_LANG";

        /// <summary>安装目录环境变量：NX 据此找到 Localization 等资源。</summary>
        public const string NxBaseDirVariable = "UGII_BASE_DIR";

        /// <summary>本类只允许修改名为 UGII_ 开头的环境变量，避免误删系统变量。</summary>
        public const string VariablePrefix = "UGII_";

        /// <summary>
        /// Probed with Path.Combine under the install directory; Windows paths are
        /// case-insensitive, so a folder spelled Localization also matches.
        /// </summary>
        private const string LocalizationFolderName = "LOCALIZATION";

        /// <summary>
        /// FindExistingBackup, BackupFilePath and WriteBackup all use this name, so a backup is
        /// found only under exactly this name in one of the CandidateBackupFolders.
        /// </summary>
        private const string BackupFileName = "NxLanguageEnvironment.bak";

        #region 安装目录

        /// <summary>
        /// 依次从环境变量、当前进程主模块所在目录的上级、本程序目录逐级向上，查找含有 Localization 或 NXBIN 的目录。
        /// 都找不到时返回环境变量的原值。
        /// </summary>
        public static string ResolveNxBaseDir()
        {
            // Declared outside the try so the raw variable value can still be returned at the end
            // when every probe fails; it stays null if reading throws.
            string fromVariable = null;
            try
            {
                fromVariable = Environment.GetEnvironmentVariable(NxBaseDirVariable);
            }
            catch (Exception)
            {
            }

            if (IsUsableNxBaseDir(fromVariable))
            {
                return fromVariable;
            }

            try
            {
                // The second probe expects the host executable one level below the install root,
                // e.g. D:\Inst\NXBIN\app.exe gives Parent NXBIN and then D:\Inst, which is
                // accepted only if IsUsableNxBaseDir agrees. Reading MainModule can throw, which
                // falls through to the next probe.
                Process current = Process.GetCurrentProcess();
                if (current.MainModule != null && !string.IsNullOrEmpty(current.MainModule.FileName))
                {
                    DirectoryInfo nxbin = new DirectoryInfo(current.MainModule.FileName).Parent;
                    if (nxbin != null && nxbin.Parent != null && IsUsableNxBaseDir(nxbin.Parent.FullName))
                    {
                        return nxbin.Parent.FullName;
                    }
                }
            }
            catch (Exception)
            {
                // 解析失败时继续尝试别的方法
            }

            try
            {
                // The last probe walks from this assembly's base directory up to the drive root
                // and returns the first directory with LOCALIZATION or NXBIN, e.g.
                // D:\Inst\startup\bin, then D:\Inst\startup, then D:\Inst.
                DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (dir != null)
                {
                    if (IsUsableNxBaseDir(dir.FullName))
                    {
                        return dir.FullName;
                    }

                    dir = dir.Parent;
                }
            }
            catch (Exception)
            {
            }

            // May be null or a path that failed validation; callers cannot assume the directory
            // exists.
            return fromVariable;
        }

        /// <summary>
        /// Either subfolder is enough, so a root with only NXBIN passes here, and
        /// GetLanguageOptions may then find no LOCALIZATION and leave every language not installed.
        /// </summary>
        private static bool IsUsableNxBaseDir(string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return false;
            }

            try
            {
                if (Directory.Exists(Path.Combine(path, LocalizationFolderName)))
                {
                    return true;
                }

                if (Directory.Exists(Path.Combine(path, "NXBIN")))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>由安装目录推出 <c>NXBIN\ugraf.exe</c>；文件不存在时返回空串。</summary>
        public static string ResolveNxExecutable(string nxBaseDir)
        {
            if (string.IsNullOrEmpty(nxBaseDir))
            {
                return string.Empty;
            }

            try
            {
                // Only this fixed layout is tried; an empty return makes CreateLauncherScript
                // write a fallback line that expands UGII_BASE_DIR at run time.
                string candidate = Path.Combine(Path.Combine(nxBaseDir, "NXBIN"), "ugraf.exe");
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }
        #endregion

        /// <summary>
        /// 语言列表：先列出本设置中心支持的语言，再按该安装的 Localization 目录注明哪些有语言包。
        /// <para>传入 null 或目录不存在时，退化为仅列出本设置中心支持的语言，Installed 全部为 false。</para>
        /// </summary>
        public static IList<NxLanguageOption> GetLanguageOptions(string nxBaseDir)
        {
            #region 整理

            List<NxLanguageOption> options = new List<NxLanguageOption>();

            // An empty install directory yields an empty path, so the Directory.Exists probe below
            // is skipped.
            string localizationDir = string.IsNullOrEmpty(nxBaseDir)
                ? string.Empty : Path.Combine(nxBaseDir, LocalizationFolderName);

            bool hasLocalization = false;
            try
            {
                hasLocalization = !string.IsNullOrEmpty(localizationDir) && Directory.Exists(localizationDir);
            }
            catch (Exception)
            {
                hasLocalization = false;
            }

            // One option per table row, in table order; the folder contents affect only Installed
            // and Evidence, never which languages are listed.
            foreach (KnownLanguage known in KnownLanguages)
            {
                NxLanguageOption option = new NxLanguageOption();
                option.Code = known.Code;
                option.EnglishName = known.EnglishName;
                option.NativeName = known.NativeName;

                // Without a LOCALIZATION folder, Installed stays false and Evidence stays null for
                // every entry, english included.
                if (hasLocalization)
                {
                    option.Evidence = FindLanguageEvidence(localizationDir, known.Code);
                    // english counts as installed whenever the folder exists, even with no
                    // matching file; every other code needs evidence.
                    option.Installed = !string.IsNullOrEmpty(option.Evidence)
                                       || string.Equals(known.Code, "english", StringComparison.OrdinalIgnoreCase);
                }

                options.Add(option);
            }

            return options;
            #endregion
        }

        /// <summary>Localization 下与某语言对应的文件或目录名，没有则返回空串。</summary>
        private static string FindLanguageEvidence(string localization, string code)
        {
            // Probed in this order, and the first hit wins: for japanese that is nxqt_japanese.qm,
            // then ugii_japanese.lng, then nx_synonyms_japanese.txt, then a japanese subfolder
            // reported as "japanese\".
            string[] candidates = { "nxqt_" + code + ".qm", "ugii_" + code + ".lng", "nx_synonyms_" + code + ".txt" };
            foreach (string candidate in candidates)
            {
                try
                {
                    if (File.Exists(Path.Combine(localization, candidate)))
                    {
                        return candidate;
                    }
                }
                catch (Exception)
                {
                }
            }

            try
            {
                if (Directory.Exists(Path.Combine(localization, code)))
                {
                    return code + "\\";
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        /// <summary>把 UGII_LANG 的值转成显示名，未知代码原样返回。</summary>
        public static string GetLanguageDisplayName(string code)
        {
            if (string.IsNullOrEmpty(code))
            {
                return string.Empty;
            }

            foreach (KnownLanguage known in KnownLanguages)
            {
                if (string.Equals(known.Code, code, StringComparison.OrdinalIgnoreCase))
                {
                    // Same format as NxLanguageOption.ToString, so this label matches the
                    // drop-down text.
                    return known.NativeName == known.EnglishName
                        ? known.EnglishName
                        : known.NativeName + " - " + known.EnglishName;
                }
            }

            // Unknown codes, such as a hand-typed value, are shown verbatim rather than hidden.
            return code;
        }

        #region 存取

        #region 读取

        /// <summary>
        /// 读取某一范围下的值，不存在返回 null。
        /// <para>注意：返回 null 表示"没有这个变量"，而非"变量存在但为空"。</para>
        /// </summary>
        public static string GetValue(string name, NxEnvScope scope)
        {
            try
            {
                // Any failure, including an undefined scope thrown by ToTarget or a denied
                // registry read, becomes null, so callers cannot tell an error from an absent
                // variable.
                return Environment.GetEnvironmentVariable(name, ToTarget(scope));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// NX 实际会采用的那一份定义，进程级优先于用户级；两个范围都没有则返回 null。
        /// </summary>
        public static NxEnvScope? GetEffectiveScope(string name)
        {
            // Process scope wins because a program started from here inherits this process's
            // block. User scope is consulted only when the process copy is absent, e.g. a variable
            // written to user scope after this process started.
            if (GetValue(name, NxEnvScope.Process) != null)
            {
                return NxEnvScope.Process;
            }

            if (GetValue(name, NxEnvScope.User) != null)
            {
                return NxEnvScope.User;
            }

            return null;
        }

        /// <summary>NX 实际会采用的值，两个范围都没有则返回 null。</summary>
        public static string GetEffectiveValue(string name)
        {
            NxEnvScope? scope = GetEffectiveScope(name);
            // A null scope short-circuits to null; otherwise the value is read again from the
            // chosen scope.
            return scope == null ? null : GetValue(name, scope.Value);
        }
        /// <summary>
        /// 列出当前进程与用户两级以 <paramref name="prefix"/> 开头的全部变量。
        /// <para>prefix 为空时列出全部；比较忽略大小写，因为 Windows 不区分环境变量名的大小写。</para>
        /// </summary>
        public static IList<NxEnvEntry> Query(string prefix)
        {
            // Process entries go first so the pass below marks them effective.
            List<NxEnvEntry> entries = new List<NxEnvEntry>();

            AppendScope(entries, prefix, NxEnvScope.Process);
            AppendScope(entries, prefix, NxEnvScope.User);

            // In this case-insensitive set, the first entry for each name is the one that gets
            // used. If UGII_LANG exists in both scopes, the Process entry gets IsEffective true
            // and the User entry stays false, and both are returned.
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (NxEnvEntry entry in entries)
            {
                if (seen.Add(entry.Name))
                {
                    entry.IsEffective = true;
                }
            }

            return entries;
        }

        private static void AppendScope(List<NxEnvEntry> entries, string prefix, NxEnvScope scope)
        {
            IDictionary raw;
            try
            {
                // A scope that cannot be read contributes no entries instead of aborting the whole
                // query.
                raw = Environment.GetEnvironmentVariables(ToTarget(scope));
            }
            catch (Exception)
            {
                return;
            }

            foreach (DictionaryEntry kv in raw)
            {
                string key = kv.Key as string;
                if (string.IsNullOrEmpty(key))
                {
                    continue;
                }

                // IndexOf == 0 acts as a case-insensitive StartsWith: with prefix "ugii_",
                // UGII_LANG passes and MY_UGII_X does not.
                if (!string.IsNullOrEmpty(prefix)
                    && key.IndexOf(prefix, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }

                NxEnvEntry entry = new NxEnvEntry();
                entry.Name = key;
                // Null values become empty strings, so Value is never null.
                entry.Value = kv.Value == null ? string.Empty : kv.Value.ToString();
                entry.Scope = scope;
                entries.Add(entry);
            }
        }
        #endregion
        #region 写入

        /// <summary>创建或改写指定范围下的值；值与已有的相同时不做任何写入。返回是否确实改动了。</summary>
        public static bool SetValue(string name, string value, NxEnvScope scope)
        {
            // Validation runs before any read, so a rejected name never touches the environment;
            // ToTarget is called only so an undefined scope throws early.
            ValidateVariableName(name);
            ToTarget(scope);

            string current = GetValue(name, scope);
            // A null value means delete, and deleting an absent variable reports false. Otherwise
            // the comparison is ordinal, so changing only letter case (english to English) counts
            // as a change and is written.
            if (value == null)
            {
                if (current == null)
                {
                    return false;
                }
            }
            else if (string.Equals(current, value, StringComparison.Ordinal))
            {
                return false;
            }

            // User-scope writes go to HKEY_CURRENT_USER\Environment and leave this process's block
            // unchanged, so GetEffectiveValue can still report the process value afterwards.
            if (scope == NxEnvScope.Process)
                Environment.SetEnvironmentVariable(name, value, EnvironmentVariableTarget.Process);
            else if (scope == NxEnvScope.User)
                Environment.SetEnvironmentVariable(name, value, EnvironmentVariableTarget.User);
            else
                throw new ArgumentOutOfRangeException("scope");
            // True means a write was issued; the value is not read back.
            return true;
        }

        /// <summary>删除指定范围下的变量。返回是否确实删除了。</summary>
        public static bool DeleteValue(string name, NxEnvScope scope)
        {
            // Same validation and no-op rule as SetValue: deleting a missing variable returns
            // false.
            return SetValue(name, null, scope);
        }

        /// <summary>
        /// 拒绝非法变量名：空名、含等号或引号的名字，以及不以 UGII_ 开头的名字。
        /// </summary>
        public static void ValidateVariableName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("变量名不能为空。", "name");
            }

            // Checks run in order, so an empty name reports emptiness before any other rule
            // applies.
            if (name.IndexOf('=') >= 0)
            {
                throw new ArgumentException("变量名不能包含等号。", "name");
            }

            if (name.IndexOf('"') >= 0)
            {
                throw new ArgumentException("变量名不能包含引号。", "name");
            }

            // The prefix check ignores case, so ugii_lang is accepted; Windows treats it as the
            // same variable as UGII_LANG.
            if (!name.StartsWith(VariablePrefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("为避免误删系统变量，只允许修改以 " + VariablePrefix + " 开头的变量。", "name");
            }
        }

        /// <summary>
        /// Any enum value outside the two members, such as (NxEnvScope)5, throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static EnvironmentVariableTarget ToTarget(NxEnvScope scope)
        {
            switch (scope)
            {
                case NxEnvScope.Process:
                    return EnvironmentVariableTarget.Process;
                case NxEnvScope.User:
                    return EnvironmentVariableTarget.User;
                default:
                    throw new ArgumentOutOfRangeException("scope");
            }
        }
        #endregion
        #region 备份与还原

        #region 备份存放目录
        /// <summary>
        /// 按可写性依次挑备份文件的存放目录：%APPDATA% 下的产品目录、程序目录上级的 startup、
        /// 程序目录本身，最后退到临时目录下的产品目录。
        /// <para>
        /// 程序目录及其上级的 startup 可能无写入权限，所以它们只是候选之一而非首选。
        /// </para>
        /// </summary>
        private static IList<string> CandidateBackupFolders()
        {
            // FindExistingBackup and WriteBackup walk this list from the start, so a file in the
            // AppData folder is always found before one in a later folder. Each probe has its own
            // try, so one failing lookup does not drop the others.
            List<string> candidates = new List<string>();

            // 一般安装目录（C:\Program Files\）下无法创建新目录，会报"无权写入"，但这是 Windows 标准行为，
            // 属于预期的候选尝试失败，不应作为错误呈现给用户。
            try
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                if (!string.IsNullOrEmpty(appData))
                {
                    candidates.Add(Path.Combine(Path.Combine(appData, "Pritarix"), "MtIms"));
                }
            }
            catch (Exception)
            {
            }
            #endregion
            try
            {
                DirectoryInfo binDir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                if (binDir.Parent != null)
                {
                    // Relative to the assembly base directory, e.g. D:\Inst\bin gives
                    // D:\Inst\startup, followed by D:\Inst\bin itself.
                    candidates.Add(Path.Combine(binDir.Parent.FullName, "startup"));
                }

                candidates.Add(binDir.FullName);
            }
            catch (Exception)
            {
            }

            try
            {
                // Final fallback under the user temp path, using the same product subfolder as the
                // AppData entry.
                candidates.Add(Path.Combine(Path.Combine(Path.GetTempPath(), "Pritarix"), "MtIms"));
            }
            catch (Exception)
            {
            }

            return candidates;
        }

        /// <summary>查找当前**存在的**备份文件。</summary>
        private static string FindExistingBackup()
        {
            // Returns the first folder in candidate order that holds the file, not the newest
            // copy.
            foreach (string folder in CandidateBackupFolders())
            {
                try
                {
                    string candidate = Path.Combine(folder, BackupFileName);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }
                }
                catch (Exception)
                {
                }
            }

            return null;
        }

        /// <summary>备份文件的完整路径；当前不存在时返回**推断的写入路径**（首个可写候选）。</summary>
        public static string BackupFilePath
        {
            get
            {
                string existing = FindExistingBackup();
                if (existing != null)
                {
                    return existing;
                }

                // When no backup exists, reading this property creates the first candidate folder
                // it can, so the returned path points into an existing directory.
                foreach (string folder in CandidateBackupFolders())
                {
                    try
                    {
                        if (!Directory.Exists(folder))
                        {
                            Directory.CreateDirectory(folder);
                        }

                        return Path.Combine(folder, BackupFileName);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Reached only when every candidate failed or the list was empty;
                // FindExistingBackup does not search this temp-root path.
                return Path.Combine(Path.GetTempPath(), BackupFileName);
            }
        }

        /// <summary>是否已有备份。</summary>
        public static bool HasBackup
        {
            get { return FindExistingBackup() != null; }
        }

        /// <summary>
        /// 把当前进程与用户两级的 UGII_ 变量全部存成备份文件，按可写性挑第一个候选放置。
        /// <para>格式：UTF-8 BOM、每行 <c>scope\tname\tvalue</c>、# 开头为注释。
        /// 每行自包含，还原时按名字逐条落盘。</para>
        /// </summary>
        public static string WriteBackup()
        {
            // The text is built once, before any folder is tried, so every attempt writes the same
            // snapshot.
            string content = BuildBackupText();
            List<string> failures = new List<string>();

            foreach (string folder in CandidateBackupFolders())
            {
                try
                {
                    if (!Directory.Exists(folder))
                    {
                        Directory.CreateDirectory(folder);
                    }

                    string path = Path.Combine(folder, BackupFileName);
                    // The true argument makes UTF8Encoding emit a BOM; RestoreBackup reads with
                    // Encoding.UTF8, which skips it.
                    File.WriteAllText(path, content, new UTF8Encoding(true));
                    return path;
                }
                catch (Exception ex)
                {
                    // Records the folder and exception type, e.g. "...\startup
                    // (UnauthorizedAccessException)", then tries the next folder.
                    failures.Add(folder + " (" + ex.GetType().Name + ")");
                }
            }

            // Thrown only when no candidate accepted the file, with every failure listed; an empty
            // candidate list gives a message that lists nothing.
            throw new IOException("所有候选目录都无法写入备份文件：" + string.Join("；", failures.ToArray()));
        }

        private static string BuildBackupText()
        {
            StringBuilder text = new StringBuilder();
            // Header lines start with '#' so RestoreBackup skips them; the second one holds the
            // local write time.
            text.AppendLine("# Mt-Ims NX language / environment backup");
            text.AppendLine("# " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            text.AppendLine("# scope\tname\tvalue");

            // Process scope is written before User; the process block inherits user variables at
            // start, so many names appear once per scope.
            foreach (NxEnvScope scope in new[] { NxEnvScope.Process, NxEnvScope.User })
            {
                IDictionary raw;
                try
                {
                    raw = Environment.GetEnvironmentVariables(ToTarget(scope));
                }
                catch (Exception)
                {
                    continue;
                }

                List<string> names = new List<string>();
                foreach (DictionaryEntry kv in raw)
                {
                    string name = kv.Key as string;
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }

                    // Same case-insensitive UGII_ prefix test as ValidateVariableName, so every
                    // written name passes that check again on restore.
                    if (name.IndexOf(VariablePrefix, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }

                    names.Add(name);
                }

                // Sorting ignoring case gives a fixed order within each scope block.
                names.Sort(StringComparer.OrdinalIgnoreCase);
                foreach (string name in names)
                {
                    // The value is read again by name rather than taken from the dictionary; a
                    // variable removed between the two reads is written with an empty value.
                    string value = GetValue(name, scope) ?? string.Empty;
                    // Carriage returns and line feeds become spaces so each variable stays on one
                    // line, e.g. "User\tUGII_LANG\tsimpl_chinese".
                    text.Append(scope.ToString()).Append('\t')
                        .Append(name).Append('\t')
                        .Append(value.Replace("\r", " ").Replace("\n", " ")).AppendLine();
                }
            }

            return text.ToString();
        }

        /// <summary>把备份文件里的值逐条落盘。返回处理过的条数。</summary>
        public static int RestoreBackup()
        {
            string backupPath = FindExistingBackup();
            if (backupPath == null)
            {
                // BackupFilePath is read only to name the expected location in the exception, and
                // reading it can create that folder.
                throw new FileNotFoundException("找不到备份文件。", BackupFilePath);
            }

            string[] lines = File.ReadAllLines(backupPath, Encoding.UTF8);
            int restored = 0;

            foreach (string raw in lines)
            {
                // Blank lines and '#' lines, including the three header lines, are ignored.
                if (string.IsNullOrEmpty(raw) || raw[0] == '#')
                {
                    continue;
                }

                // Lines with fewer than three tab-separated fields are skipped; only the first
                // three fields are used.
                string[] parts = raw.Split('\t');
                if (parts.Length < 3)
                {
                    continue;
                }

                NxEnvScope scope;
                if (!TryParseScope(parts[0], out scope))
                {
                    continue;
                }

                string name = parts[1];
                if (string.IsNullOrEmpty(name))
                {
                    continue;
                }

                // 只还原 UGII_ 变量；防止手工编辑过的备份文件被人利用来改系统变量。
                if (name.IndexOf(VariablePrefix, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    continue;
                }

                // Goes through SetValue, so name validation applies again and an unchanged value
                // is a no-op. Process lines change only this process; User lines persist in the
                // registry.
                SetValue(name, parts[2] ?? string.Empty, scope);
                // Counts every accepted line, whether or not SetValue actually changed anything.
                restored++;
            }

            return restored;
        }

        private static bool TryParseScope(string text, out NxEnvScope scope)
        {
            // An out parameter must be assigned on every path, so User is set first, even for a
            // false return.
            scope = NxEnvScope.User;
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            try
            {
                // Enum.Parse accepts names ignoring case and also numeric strings: "user" and "1"
                // both give User, while "7" parses but fails IsDefined and is rejected.
                scope = (NxEnvScope)Enum.Parse(typeof(NxEnvScope), text, true);
                return Enum.IsDefined(typeof(NxEnvScope), scope);
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion
        #region 生成启动脚本

        /// <summary>
        /// 在 <paramref name="folder"/> 下生成一份启动脚本：先把 UGII_LANG 设为该语言，再启动 NX。
        /// <para>返回生成的脚本绝对路径。</para>
        /// </summary>
        public static string CreateLauncherScript(string languageCode, string nxBaseDir, string folder)
        {
            if (string.IsNullOrEmpty(languageCode))
            {
                throw new ArgumentException("未指定语言。", "languageCode");
            }

            // The code must survive SanitizeFileName unchanged, so it may hold only letters,
            // digits, '_' and '-'. "simpl_chinese" passes; "zh cn" is rejected. This keeps quotes,
            // spaces and percent signs out of the set line and the file name.
            if (SanitizeFileName(languageCode) != languageCode)
            {
                throw new ArgumentException("语言代码含有非法字符。", "languageCode");
            }

            if (string.IsNullOrEmpty(folder))
            {
                throw new ArgumentException("未指定输出目录。", "folder");
            }

            string nxExe = ResolveNxExecutable(nxBaseDir);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("@echo off");
            sb.AppendLine("rem 由 Mt-Ims 生成：以指定语言启动 NX（不改动系统环境变量）");
            // Quoting the whole name=value pair keeps trailing spaces out of the value; the
            // variable is set only within the script's cmd session.
            sb.AppendLine("set \"" + LanguageVariable + "=" + languageCode + "\"");

            if (string.IsNullOrEmpty(nxExe))
            {
                sb.AppendLine("rem 未能自动定位 ugraf.exe，请把下面一行改成实际的 NX 启动程序");
                // This fallback expands UGII_BASE_DIR when the script runs, so it works only if
                // that variable is defined at that time.
                sb.AppendLine("start \"\" \"%" + NxBaseDirVariable + "%\\NXBIN\\ugraf.exe\" %*");
            }
            else
            {
                // The empty "" is start's window title, so the quoted executable path is treated
                // as the program; %* forwards the script's own arguments.
                sb.AppendLine("start \"\" \"" + nxExe + "\" %*");
            }
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // For japanese this gives StartNX_japanese.bat; WriteAllText overwrites an existing
            // file of that name.
            string fileName = "StartNX_" + SanitizeFileName(languageCode) + ".bat";
            string path = Path.Combine(folder, fileName);
            // Encoding.Default is the system ANSI code page, which sets how the non-ASCII rem line
            // and any non-ASCII path are stored.
            File.WriteAllText(path, sb.ToString(), Encoding.Default);
            return path;
        }

        /// <summary>
        /// char.IsLetterOrDigit accepts any Unicode letter, so non-ASCII letters are kept. Input
        /// with no kept characters becomes "NX", so the file name is never empty.
        /// </summary>
        private static string SanitizeFileName(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text)
            {
                if (char.IsLetterOrDigit(c) || c == '_' || c == '-')
                {
                    sb.Append(c);
                }
            }

            return sb.Length == 0 ? "NX" : sb.ToString();
        }
        #endregion
    }
}
#endregion
