/*
 * Gathers and removes the local data tied to chosen electrodes of the saved display part: exported
 * files, per-electrode NC folders, and drawing sheets tagged with their IDs. Prepare runs every
 * check and scan up front and throws InvalidOperationException on the first problem, so nothing is
 * deleted unless the whole set was gathered. It returns an instance holding the sorted files, the
 * folders and the matched sheets. Execute deletes the sheets, saves the part if any sheet went,
 * then deletes files and folders, recording each failure instead of stopping.
 */
using GalnoZo.Config;
using GalnoZo.Utils;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ValvaNia.ElectrodeInfo
{
    internal sealed class ElectrodeLocalDataDeletion
    {
        /// <summary>
        /// Display part captured by Prepare; Execute saves it after removing sheets.
        /// </summary>
        private readonly Part part;
        /// <summary>
        /// Sorted file paths, unique ignoring case; none lies inside an entry of directories, so no
        /// file is deleted twice.
        /// </summary>
        private readonly List<string> files;
        private readonly List<string> directories;
        private readonly List<DrawingSheet> sheets;

        private ElectrodeLocalDataDeletion(
            Part part,
            List<string> files,
            List<string> directories,
            List<DrawingSheet> sheets)
        {
            this.part = part;
            this.files = files;
            this.directories = directories;
            this.sheets = sheets;
        }

        public int FileCount => files.Count;
        public int DirectoryCount => directories.Count;
        public int SheetCount => sheets.Count;
        /// <summary>
        /// False until Execute runs; afterwards true only if every deletion and the save raised no
        /// error.
        /// </summary>
        public bool LastExecutionSucceeded { get; private set; }

        public static ElectrodeLocalDataDeletion Prepare(IEnumerable<ElectrodeInfoData> electrodes)
        {
            List<ElectrodeInfoData> selected = electrodes.ToList();
            if (selected.Count == 0) throw new InvalidOperationException("未选择电极。");

            Part displayPart = NXOpen.Session.GetSession().Parts.Display;
            Part workPart = NXOpen.Session.GetSession().Parts.Work;
            if (displayPart == null || string.IsNullOrWhiteSpace(displayPart.FullPath))
                throw new InvalidOperationException("当前 PRT 尚未保存，无法定位本地文件。");
            // Work and display part must be the same file; SamePath normalises and ignores case,
            // so different casing still passes.
            if (workPart == null || !SamePath(workPart.FullPath, displayPart.FullPath))
                throw new InvalidOperationException("请先将当前显示的 PRT 设为工作部件，再删除本地数据。");

            string sourcePath = Path.GetFullPath(displayPart.FullPath);
            // Every selected electrode must come from this part, which confines the search to this
            // part's folders.
            if (selected.Any(e => !SamePath(e.ElectrodeMakePartPath, sourcePath)))
                throw new InvalidOperationException("所选电极不属于当前 PRT，无法确定本地数据范围。");

            string sourceFolder = Path.GetDirectoryName(sourcePath);
            // With subfolders enabled, D:\m\A.prt gives the root D:\m\A. Otherwise the export
            // folders sit beside the part.
            string electrodeRoot = ConfigData.Config.CreateElectrodeSubfolders
                ? Path.Combine(sourceFolder, Path.GetFileNameWithoutExtension(sourcePath))
                : sourceFolder;
            SystemConfig config = ConfigData.Config;
            string[] exportFolders = new[]
            {
                config.ElectrodeExportPartFolder,
                config.ElectrodeExportOtherFolder,
                config.ElectrodeExportCAMFolder,
                "CAM Stp",
                "XT"
            };
            // Case-insensitive, so IDs differing only in case count once.
            HashSet<string> electrodeIds = new HashSet<string>(selected.Select(e => e.Attribute.Electorde_ID), StringComparer.OrdinalIgnoreCase);
            // Each ID must be a bare file name with no separator and not "." or "..", so
            // Path.Combine(root, id) below stays one level under root.
            if (electrodeIds.Any(id => string.IsNullOrWhiteSpace(id) || id == "." || id == ".." ||
                    !string.Equals(Path.GetFileName(id), id, StringComparison.Ordinal) ||
                    id.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) >= 0))
                throw new InvalidOperationException("所选电极编号不能用于本地文件路径。");
            HashSet<string> fileCandidates = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            // These export folders are searched recursively under electrodeRoot; blank names are
            // skipped and duplicates merged ignoring case.
            foreach (string folder in exportFolders.Where(s => !string.IsNullOrWhiteSpace(s)).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                // A folder setting must be one relative segment; any "..", even inside a name like
                // "a..b", is rejected.
                if (folder == "." || Path.IsPathRooted(folder) || folder.Contains("..") ||
                    folder.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) >= 0)
                    throw new InvalidOperationException("导出目录配置无效：" + folder);
                string directory = Path.Combine(electrodeRoot, folder);
                if (!Directory.Exists(directory)) continue;
                foreach (string file in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
                {
                    if (SamePath(file, sourcePath)) continue;
                    if (electrodeIds.Any(id => IsElectrodeFile(Path.GetFileName(file), id))) fileCandidates.Add(file);
                }
            }

            // Check-point and NC folders are resolved beside the part in sourceFolder, whatever
            // the subfolder setting.
            foreach (string folder in new[] { config.ElectrodeExportCheckPointFolder, config.ElectrodeExportNcProgramFolder }
                         .Where(s => !string.IsNullOrWhiteSpace(s)).Distinct(StringComparer.OrdinalIgnoreCase))
            {
                if (folder == "." || Path.IsPathRooted(folder) || folder.Contains("..") ||
                    folder.IndexOfAny(new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }) >= 0)
                    throw new InvalidOperationException("导出目录配置无效：" + folder);
                string directory = Path.Combine(sourceFolder, folder);
                if (!Directory.Exists(directory)) continue;
                foreach (string file in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
                {
                    if (electrodeIds.Any(id => IsElectrodeFile(Path.GetFileName(file), id))) fileCandidates.Add(file);
                }
            }

            // An electrode part is listed only if it sits directly in the source folder and is
            // named exactly ID + ".prt"; for E7, D:\m\E7.prt qualifies, but D:\m\sub\E7.prt and
            // D:\m\E7_1.prt do not.
            foreach (ElectrodeInfoData electrode in selected)
            {
                string path = electrode.ElectrodePartFilePath;
                if (string.IsNullOrWhiteSpace(path) || !File.Exists(path)) continue;
                if (SamePath(path, sourcePath)) continue;
                if (SamePath(Path.GetDirectoryName(path), sourceFolder) &&
                    Path.GetFileName(path).Equals(electrode.Attribute.Electorde_ID + ".prt", StringComparison.OrdinalIgnoreCase))
                    fileCandidates.Add(path);
            }

            HashSet<string> foundDirectories = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // This condition governs the whole loop: with no NC folder configured, no directory is
            // collected. Both roots are tried: NC inside the part export folder and NC beside the
            // part.
            if (!string.IsNullOrWhiteSpace(config.ElectrodeExportNcProgramFolder))
            foreach (string root in new[]
            {
                Path.Combine(electrodeRoot, config.ElectrodeExportPartFolder, config.ElectrodeExportNcProgramFolder),
                Path.Combine(sourceFolder, config.ElectrodeExportNcProgramFolder)
            })
            {
                foreach (string id in electrodeIds)
                {
                    string path = Path.Combine(root, id);
                    if (!Directory.Exists(path)) continue;
                    // A link at the top of an electrode NC folder stops preparation.
                    if ((File.GetAttributes(path) & FileAttributes.ReparsePoint) != 0)
                        throw new InvalidOperationException("电极 NC 目录是链接，无法安全删除：" + path);
                    foundDirectories.Add(path);
                }
            }
            foreach (string directory in foundDirectories)
            {
                // The whole subtree is checked for links before its files are tested; any file
                // open in NX aborts.
                EnsureNoLinkedDirectories(directory);
                foreach (string file in Directory.GetFiles(directory, "*", SearchOption.AllDirectories))
                    if (LocalFileManager.GetOpenedPartByPath(file) != null)
                        throw new InvalidOperationException("NC 目录中的文件正在 NX 中打开，请先关闭：" + file);
            }

            // Files inside a collected folder are dropped because the recursive Directory.Delete
            // removes them. Appending the separator means D:\m\NC\E7 drops D:\m\NC\E7\E7.ncd but
            // keeps D:\m\NC\E70.ncd.
            fileCandidates.RemoveWhere(file => foundDirectories.Any(directory =>
            {
                string filePath = Path.GetFullPath(file);
                string folderPath = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar);
                return filePath.StartsWith(folderPath + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase);
            }));

            foreach (string file in fileCandidates)
                if (LocalFileManager.GetOpenedPartByPath(file) != null)
                    throw new InvalidOperationException("电极文件正在 NX 中打开，请先关闭：" + file);

            List<DrawingSheet> matchedSheets = new List<DrawingSheet>();
            // Sheets match on their Electorde_ID attribute; a blank value or one that is not a
            // string is skipped.
            foreach (DrawingSheet sheet in displayPart.DrawingSheets.ToArray())
            {
                object id = PropertyTool.GetAttribute(sheet, "Electorde_ID");
                string drawingId = id as string;
                if (!string.IsNullOrWhiteSpace(drawingId) && electrodeIds.Contains(drawingId)) matchedSheets.Add(sheet);
            }

            return new ElectrodeLocalDataDeletion(displayPart, fileCandidates.OrderBy(s => s).ToList(),
                foundDirectories.OrderBy(s => s).ToList(), matchedSheets);
        }

        public string Execute()
        {
            List<string> errors = new List<string>();
            int deletedSheets = 0, deletedFiles = 0, deletedDirectories = 0;

            // Each sheet is deleted by tag through UFSession; a failure is recorded and the loop
            // goes on.
            foreach (DrawingSheet sheet in sheets)
            {
                try { UFSession.GetUFSession().Obj.DeleteObject(sheet.Tag); deletedSheets++; }
                catch (Exception ex) { errors.Add($"图纸 {sheet.Name}：{ex.Message}"); }
            }
            // Saved only when a sheet was removed; components are not saved and the part stays
            // open.
            if (deletedSheets > 0)
            {
                try { part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False); }
                catch (Exception ex) { errors.Add("保存当前 PRT 失败：" + ex.Message); }
            }

            foreach (string file in files)
            {
                try
                {
                    File.Delete(file);
                    // The coordinate cache entry is invalidated only after a .coo delete
                    // succeeded, since an exception skips this line.
                    if (Path.GetExtension(file).Equals(".coo", StringComparison.OrdinalIgnoreCase))
                        LocalFileManager.InvalidateElectrodeCoordinateCache(file);
                    deletedFiles++;
                }
                catch (Exception ex) { errors.Add($"{file}：{ex.Message}"); }
            }
            foreach (string directory in directories)
            {
                // Recursive delete of the whole electrode NC folder.
                try { Directory.Delete(directory, true); deletedDirectories++; }
                catch (Exception ex) { errors.Add($"{directory}：{ex.Message}"); }
            }

            // Each count is shown as done/planned, e.g. 3/5 when two files failed.
            string message = $"本地删除文件 {deletedFiles}/{files.Count} 个、NC 目录 {deletedDirectories}/{directories.Count} 个、当前 PRT 图纸 {deletedSheets}/{sheets.Count} 张。";
            LastExecutionSucceeded = errors.Count == 0;
            // On failure, each recorded error follows the summary on its own line.
            return errors.Count == 0 ? message : message + Environment.NewLine + string.Join(Environment.NewLine, errors);
        }

        /// <summary>
        /// A .jmml file matches when its name ends with the ID, e.g. PROG_E7.jmml for E7. Other
        /// files need a listed extension and a name that equals the ID, starts with ID_ or ID-, or
        /// is ID followed by CNC, WEDM or Isometric. So E7_top.stp matches while E70.stp does not.
        /// </summary>
        private static bool IsElectrodeFile(string fileName, string id)
        {
            string extension = Path.GetExtension(fileName);
            if (extension.Equals(".jmml", StringComparison.OrdinalIgnoreCase))
                return Path.GetFileNameWithoutExtension(fileName).EndsWith(id, StringComparison.OrdinalIgnoreCase);
            if (!new[] { ".prt", ".stp", ".jt", ".pdf", ".png", ".coo", ".cpt", ".mtp", ".cgm", ".ncd", ".log" }
                    .Contains(extension, StringComparer.OrdinalIgnoreCase)) return false;
            string name = Path.GetFileNameWithoutExtension(fileName);
            return name.Equals(id, StringComparison.OrdinalIgnoreCase) ||
                   name.StartsWith(id + "_", StringComparison.OrdinalIgnoreCase) ||
                   name.StartsWith(id + "-", StringComparison.OrdinalIgnoreCase) ||
                   name.Equals(id + "CNC", StringComparison.OrdinalIgnoreCase) ||
                   name.Equals(id + "WEDM", StringComparison.OrdinalIgnoreCase) ||
                   name.Equals(id + "Isometric", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A blank argument gives false; otherwise both are made full, lose any trailing separator
        /// and compare ignoring case, so D:\m\ equals d:\M.
        /// </summary>
        private static bool SamePath(string first, string second)
        {
            if (string.IsNullOrWhiteSpace(first) || string.IsNullOrWhiteSpace(second)) return false;
            return string.Equals(Path.GetFullPath(first).TrimEnd(Path.DirectorySeparatorChar),
                Path.GetFullPath(second).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Iterative depth-first walk that checks the root too; it throws at the first reparse
        /// point, so nothing below a link is followed.
        /// </summary>
        private static void EnsureNoLinkedDirectories(string root)
        {
            Stack<string> pending = new Stack<string>();
            pending.Push(root);
            while (pending.Count > 0)
            {
                string current = pending.Pop();
                if ((File.GetAttributes(current) & FileAttributes.ReparsePoint) != 0)
                    throw new InvalidOperationException("电极 NC 目录包含链接，无法安全删除：" + current);
                foreach (string child in Directory.GetDirectories(current)) pending.Push(child);
            }
        }
    }
}
