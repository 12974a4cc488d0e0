/*
 * Builds native NX part files from files the user picks: LoadFiles opens a multi-select file
 * dialog, checks each chosen file and queues one ImporterSelectionData per accepted file in
 * fileSelectionData, and CreatePrtFiles then converts the queued entries one by one. Parasolid
 * files are imported through NXOpen into a new part made from a millimetre template, while STEP
 * files and .prt files go through the external PrtFile2StpFile conversions. Each Create method
 * reports its own error to the listing window and rethrows, and the batch loop catches it so the
 * other files still run. LoadFiles must run before CreatePrtFiles, because the queue is the only
 * state the two share.
 */
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 处理文件导入和转换的业务逻辑
    /// </summary>
    public class ImporterToPartProcessor
    {
        /// <summary>
        /// Queue shared by the two public entry points: ProcessSelectedFiles refills it and
        /// CreatePrtFiles reads it. It is not cleared after a conversion, so a second
        /// CreatePrtFiles call works through the same entries again.
        /// </summary>
        private readonly List<ImporterSelectionData> fileSelectionData;
        private readonly string startupPath;

        public ImporterToPartProcessor()
        {
            fileSelectionData = new List<ImporterSelectionData>();
            // Application.StartupPath is already a folder, so GetStartupPath returns that folder's
            // parent, or an empty string when there is none.
            startupPath = GetStartupPath();
        }

        /// <summary>
        /// 获取启动路径
        /// </summary>
        private string GetStartupPath()
        {
            // Wrapping the startup folder in FileInfo makes Directory its parent: a startup folder
            // ".../tools/bin" gives ".../tools".
            FileInfo fileInfo = new FileInfo(Application.StartupPath);
            return fileInfo.Directory?.FullName ?? string.Empty;
        }

        /// <summary>
        /// 加载文件
        /// </summary>
        public void LoadFiles()
        {
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Title = ImporterToPartRes.SelectFileDialogTitle;
                // Entries are label|pattern pairs, and the first pair is the one selected by
                // default. It covers .x_t, .stp and .step, so .prt files only show up under their
                // own entry or under all files.
                openFileDialog.Filter = "All supported files (*.x_t;*.stp;*.step)|*.x_t;*.stp;*.step|异常大 Abnormal Prt|*.prt|Parasolid files (*.x_t)|*.x_t|STEP files (*.stp)|*.stp|STEP files (*.step)|*.step|All files (*.*)|*.*";
                openFileDialog.ReadOnlyChecked = true;
                openFileDialog.Multiselect = true;

                // ProcessSelectedFiles is reached only on OK, so cancelling the dialog keeps the
                // previous queue as it was.
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    ProcessSelectedFiles(openFileDialog.FileNames);
                }
            }
        }

        /// <summary>
        /// 处理选择的文件
        /// </summary>
        private void ProcessSelectedFiles(string[] fileNames)
        {
            // Every confirmed selection replaces the queue instead of adding to it, and an empty
            // selection leaves the queue empty.
            fileSelectionData.Clear();

            if (fileNames == null || fileNames.Length == 0)
            {
                return;
            }

            foreach (string fileName in fileNames)
            {
                ProcessSingleFile(fileName);
            }
        }

        /// <summary>
        /// 处理单个文件
        /// </summary>
        private void ProcessSingleFile(string filePath)
        {
            FileInfo fileInfo = new FileInfo(filePath);
            // A path that no longer exists is dropped without any message.
            if (!fileInfo.Exists)
            {
                return;
            }

            string nameWithoutExt = Path.GetFileNameWithoutExtension(fileInfo.Name);
            // Every derived path keeps the source folder and base name. For D/part1.step this
            // gives D/part1.prt, D/part1.log and D/part1.stp.
            ImporterSelectionData data = new ImporterSelectionData
            {
                SelectedFileName = fileInfo.FullName,
                NewPrtName = Path.Combine(fileInfo.DirectoryName, nameWithoutExt + ".prt"),
                TempLogFile = Path.Combine(fileInfo.DirectoryName, nameWithoutExt + ".log"),
                StpName = Path.Combine(fileInfo.DirectoryName, nameWithoutExt + ".stp")
            };

            // 检查文件是否已存在
            switch (fileInfo.Extension.ToUpperInvariant())
            {
                // The extension is upper-cased before the compare, so ".Step" and ".step" both
                // match. For importable formats, an existing .prt of the same name stops the file
                // here, so an earlier result is never overwritten.
                case ".X_T":
                case ".STP":
                case ".STEP":
                    if (File.Exists(data.NewPrtName))
                    {
                        PubTools.ShowListingWindow(data.NewPrtName + ImporterToPartRes.FileAlreadyExists);
                        return;
                    }
                    break;
                // A .prt source is instead blocked by an existing .stp of the same name, which is
                // the intermediate file that CreateFromAbPrt writes.
                case ".PRT":
                    if (File.Exists(data.StpName))
                    {
                        PubTools.ShowListingWindow(data.NewPrtName + ImporterToPartRes.FileAlreadyExists);
                        return;
                    }
                    break;
            }

            // 设置文件类型
            switch (fileInfo.Extension.ToUpperInvariant())
            {
                case ".X_T":
                    data.FileType = ImporterFileType.Parasolid;
                    break;
                case ".STP":
                case ".STEP":
                    data.FileType = ImporterFileType.STEP214;
                    break;
                case ".PRT":
                    data.FileType = ImporterFileType.AbPrt;
                    break;
                // Any other extension is reported and left out of the queue. This includes files
                // picked under the all-files filter entry.
                default:
                    PubTools.ShowListingWindow(data.SelectedFileName + ImporterToPartRes.InvalidFileType);
                    return;
            }

            fileSelectionData.Add(data);
        }

        /// <summary>
        /// 创建PRT文件
        /// </summary>
        public void CreatePrtFiles()
        {
            System.Diagnostics.Stopwatch stopwatch = System.Diagnostics.Stopwatch.StartNew();
            // The stopwatch starts before the empty check, and the total is taken once so that the
            // progress percentage has a fixed divisor.
            int totalFiles = fileSelectionData.Count;

            if (totalFiles == 0)
            {
                return;
            }

            PubTools.ShowListingWindow(string.Format(ImporterToPartRes.ConversionTotal, totalFiles));

            // Entries run strictly in order, so a failing file still appears in the log between
            // its "converting" line and its progress line.
            for (int i = 0; i < fileSelectionData.Count; i++)
            {
                ImporterSelectionData data = fileSelectionData[i];
                PubTools.ShowListingWindow(string.Format(ImporterToPartRes.ConvertingFile, data.SelectedFileName));

                // Catching here keeps the batch going: the Create methods have already written
                // their own message, and this adds a second line with the file name.
                try
                {
                    switch (data.FileType)
                    {
                        case ImporterFileType.Parasolid:
                            CreateFromParasolid(data);
                            break;
                        case ImporterFileType.STEP214:
                            CreateFromStep214(data);
                            break;
                        case ImporterFileType.AbPrt:
                            CreateFromAbPrt(data);
                            break;
                    }
                }
                catch (System.Exception ex)
                {
                    PubTools.ShowListingWindow($"Error processing {data.SelectedFileName}: {ex.Message}");
                }

                // 更新进度
                int progress = (int)((i + 1) / (double)totalFiles * 100);
                // The percentage is truncated toward zero. With 3 files it reads 33, 66 and then
                // 100.
                PubTools.ShowListingWindow($"......{progress}%......");
            }

            stopwatch.Stop();
            // Milliseconds are divided by 1000.0 to pass seconds as a fraction, so 2500 ms is
            // shown as 2.5.
            PubTools.ShowListingWindow(string.Format(ImporterToPartRes.ConversionCompleted, stopwatch.ElapsedMilliseconds / 1000.0));
        }

        /// <summary>
        /// 从Parasolid文件创建PRT
        /// </summary>
        private void CreateFromParasolid(ImporterSelectionData data)
        {
            FileNew fileNew = null;
            Importer importer = null;

            try
            {
                // NXOpenAPI.NoUI_ToUG_APP_MODELING is called before the new part is created.
                NXOpenAPI.NoUI_ToUG_APP_MODELING();

                // 创建新的PRT文件
                fileNew = CreateBasePartFileNew(data.NewPrtName);
                // Committing the FileNew creates the part file at data.NewPrtName. The returned
                // object is overwritten later without being read.
                NXObject nXObject = fileNew.Commit();

                // 设置导入器
                Part workPart = Session.GetSession().Parts.Work;
                // The work part is read only after the commit, and the importer, its commit and
                // the save all act on that part. The save passes CloseAfterSave.True, so the part
                // is closed once the import is written.
                importer = workPart.ImportManager.CreateParasolidImporter();
                importer.FileName = data.SelectedFileName;

                // 提交导入操作
                nXObject = importer.Commit();

                // 保存文件
                workPart.Save(BasePart.SaveComponents.True, BasePart.CloseAfterSave.True);
            }
            catch (System.Exception ex)
            {
                PubTools.ShowListingWindow(ImporterToPartRes.CreateXTToPrtError + ": " + ex.Message);
                // The message is written here, and the rethrow lets the batch loop log the file
                // name and move on.
                throw;
            }
        }

        /// <summary>
        /// 从ABPRT文件创建PRT
        /// </summary>
        private void CreateFromAbPrt(ImporterSelectionData data)
        {
            // A random GUID in "N" form gives a backup name next to the source that will not
            // collide with an existing file. It is created before the try block so the catch can
            // check for it.
            string backupPrt = data.SelectedFileName + "." + Guid.NewGuid().ToString("N") + ".bak";
            try
            {
                // 调用外部工具转换
                bool success = PrtFile2StpFile.ConvertPrtToStp(
                    data.SelectedFileName,
                    data.StpName,
                    data.TempLogFile,
                    data.UgiLayerMask
                );

                // Both the tool's return value and the presence of the output file are checked,
                // because either one alone can fail.
                if (!success)
                {
                    throw new Exception("External tool conversion failed");
                }

                // 验证STP文件
                if (!File.Exists(data.StpName))
                {
                    throw new System.Exception("Output file was not created");
                }

                // 删除临时日志文件
                if (File.Exists(data.TempLogFile))
                {
                    // Failures while deleting the log are swallowed, because a leftover log does
                    // not affect the conversion.
                    try { File.Delete(data.TempLogFile); } catch { }
                }

                // 将原PRT移为备份
                File.Move(data.SelectedFileName, backupPrt);

                // 第二步转换
                success = PrtFile2StpFile.ConvertStpToPrt(
                    data.StpName,
                    data.SelectedFileName,
                    data.TempLogFile,
                    "1-256"
                );

                // At this point the original .prt has been moved to backupPrt, and ConvertStpToPrt
                // writes a new part back at the original path using the layer string "1-256". The
                // source path therefore stays empty until this step succeeds.
                if (!success)
                {
                    throw new Exception("External tool conversion failed");
                }

                if (!File.Exists(data.SelectedFileName))
                {
                    throw new Exception("Output file was not created");
                }

                // The backup is deleted only after the new .prt has been confirmed, so it stays
                // available for the restore in the catch block.
                try { File.Delete(backupPrt); } catch { }

                // 删除临时日志文件
                if (File.Exists(data.TempLogFile))
                {
                    try { File.Delete(data.TempLogFile); } catch { }
                }
            }
            catch (System.Exception ex)
            {
                PubTools.ShowListingWindow(ImporterToPartRes.CreateStpToPrtError + ": " + ex.Message);
                // 清理可能的残留文件并恢复原PRT
                if (File.Exists(backupPrt))
                {
                    // backupPrt exists only after the move and before its deletion, so the restore
                    // runs only when the original has been moved aside. NewPrtName has the same
                    // folder and base name as the source, so deleting it clears any half-written
                    // result before the backup is moved back.
                    if (File.Exists(data.NewPrtName))
                    {
                        try { File.Delete(data.NewPrtName); } catch { }
                    }
                    try { File.Move(backupPrt, data.SelectedFileName); } catch { }
                }
                throw;
            }
        }

        /// <summary>
        /// 从Step214文件创建PRT
        /// </summary>
        private void CreateFromStep214(ImporterSelectionData data)
        {
            // A STEP source needs only the single STP-to-PRT step, written straight to NewPrtName.
            try
            {
                // 直接从STP转换为PRT，跳过PRT到STP转换
                bool success = PrtFile2StpFile.ConvertStpToPrt(
                    data.SelectedFileName,
                    data.NewPrtName,
                    data.TempLogFile,
                    "1-256" // 默认图层类型
                );

                if (!success)
                {
                    throw new System.Exception("External tool conversion failed");
                }

                // The output is checked on disk because the tool's success flag alone is not
                // relied on.
                if (!File.Exists(data.NewPrtName))
                {
                    throw new System.Exception("Output file was not created");
                }

                // Clean up temp log file
                if (File.Exists(data.TempLogFile))
                {
                    try { File.Delete(data.TempLogFile); } catch { }
                }
            }
            catch (System.Exception ex)
            {
                PubTools.ShowListingWindow(ImporterToPartRes.CreateStpToPrtError + ": " + ex.Message);
                // 清理可能的残留文件
                if (File.Exists(data.NewPrtName))
                {
                    // Only NewPrtName is removed on failure. ProcessSingleFile has already
                    // rejected a source whose .prt existed, so this file can only be a partial
                    // output from this run.
                    try { File.Delete(data.NewPrtName); } catch { }
                }
                throw;
            }
        }

        /// <summary>
        /// 创建基础PRT文件
        /// </summary>
        private FileNew CreateBasePartFileNew(string fileName)
        {
            // The FileNew is only configured here, not committed: the caller must call Commit to
            // create the file. MakeDisplayedPart makes the new part the displayed part after that
            // commit.
            FileNew fileNew = Session.GetSession().Parts.FileNew();
            fileNew.TemplateFileName = "model-plain-1-mm-template.prt";
            fileNew.UseBlankTemplate = false;
            fileNew.MakeDisplayedPart = true;
            fileNew.ApplicationName = "ModelTemplate";
            fileNew.Units = Part.Units.Millimeters;
            fileNew.TemplateType = FileNewTemplateType.Item;
            fileNew.NewFileName = fileName;
            return fileNew;
        }
    }
}
