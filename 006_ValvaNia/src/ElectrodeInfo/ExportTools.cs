/*
 * Exports NX drawing sheets and bodies to PDF, CGM, STEP, JT and new part files, and reports each
 * outcome as an OperationResult carrying either error text or a Tag (an output path or a
 * component). The program bill PDF is written under a unique temporary name and then swapped over
 * the target, with the old file kept as a backup until the swap succeeds. Single-sheet PDF and
 * STEP export share the static pauseEvent: a FileSystemWatcher started before the export signals
 * it when the output appears, and the caller blocks on it. Body exports copy or link bodies, can
 * add rotated copies on configured layers, and pass them to CreatePartFile, which moves them into
 * a new component part placed at the WCS.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using GalnoZo;
using GalnoZo.Config;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using NXOpenUI;
using Component = NXOpen.Assemblies.Component;

namespace ValvaNia.ElectrodeInfo
{
    /// <summary>
    ///     导出
    /// </summary>
    public class ExportTools
    {
        /// <summary>
        /// Shared between ExportPdf/ExportStp and the two watcher handlers. Each of those exports
        /// replaces it with a new unsignaled instance, so a handler signals whichever instance was
        /// created most recently.
        /// </summary>
        private static ManualResetEvent pauseEvent;

        /// <summary>
        /// Validates its inputs, exports every sheet into a temporary PDF, then moves that file
        /// into place as billName.pdf and removes older PDFs of the same bill. On success the
        /// returned Tag holds the final path. Example: directory "D:\bills" and bill "A01" give
        /// target "D:\bills\A01.pdf" and a temporary file like "D:\bills\A01.&lt;32 hex
        /// digits&gt;.tmp.pdf".
        /// </summary>
        public static OperationResult ExportProgramBillPdf(DrawingSheet[] sheets, string outputDirectory, string billName)
        {
            if (sheets == null || sheets.Length == 0)
                return new OperationResult("没有可导出的程序单图纸页。");
            if (string.IsNullOrWhiteSpace(outputDirectory))
                return new OperationResult("程序单 PDF 输出目录为空。");
            if (string.IsNullOrWhiteSpace(billName))
                return new OperationResult("程序单编号为空，无法生成 PDF 文件名。");

            var outputFile = Path.Combine(outputDirectory, billName + ".pdf");
            // The temporary file sits in the output directory, so the later File.Move is a rename
            // on one volume. The "N" GUID format (32 hex digits, no hyphens) keeps the name from
            // clashing with earlier leftovers.
            var tempOutputFile = Path.Combine(outputDirectory, billName + "." + Guid.NewGuid().ToString("N") + ".tmp.pdf");
            // If page export fails, its result and message are returned unchanged and any existing
            // bill PDF is left untouched.
            var exportResult = ExportPdfPages(sheets, tempOutputFile);
            if (!exportResult.Success)
                return exportResult;

            try
            {
                if (File.Exists(outputFile))
                {
                    // The old PDF is renamed rather than deleted so it can be put back if moving
                    // the new file in fails.
                    var backupFile = outputFile + "." + Guid.NewGuid().ToString("N") + ".bak";
                    File.Move(outputFile, backupFile);
                    try
                    {
                        File.Move(tempOutputFile, outputFile);
                        File.Delete(backupFile);
                    }
                    catch
                    {
                        // Rollback: any partly placed target is removed and the backup restored,
                        // then the exception is rethrown to the outer catch, which deletes the
                        // temporary file and reports the error.
                        if (File.Exists(outputFile))
                            File.Delete(outputFile);
                        if (File.Exists(backupFile))
                            File.Move(backupFile, outputFile);
                        throw;
                    }
                }
                else
                {
                    File.Move(tempOutputFile, outputFile);
                }
            }
            catch (Exception ex)
            {
                try
                {
                    if (File.Exists(tempOutputFile))
                        File.Delete(tempOutputFile);
                }
                catch
                {
                }

                // The message and the stack trace are joined with no separator.
                return new OperationResult("替换程序单 PDF 失败：" + ex.Message + ex.StackTrace);
            }
            // Reached only after a successful replacement. The new file itself is excluded from
            // the cleanup by its full path.
            DeleteLegacyProgramBillPdfFiles(outputDirectory, billName, outputFile);
            // Overwrites the temporary path that ExportPdfPages stored in Tag.
            exportResult.Tag = outputFile;

            return exportResult;
        }

        /// <summary>
        /// Writes every non-null sheet into one PDF: the first committed sheet creates the file and
        /// each later one is appended. Each sheet is opened before it is printed, and the sheet
        /// that was current beforehand is reopened at the end. If every entry is null, no page is
        /// written and the result is an error.
        /// </summary>
        public static OperationResult ExportPdfPages(DrawingSheet[] sheets, string outputFile)
        {
            if (sheets == null || sheets.Length == 0)
                return new OperationResult("没有可导出的图纸页。");

            DrawingSheet originalSheet = null;
            try
            {
                var folder = Path.GetDirectoryName(outputFile);
                if (string.IsNullOrWhiteSpace(folder))
                    return new OperationResult("PDF 输出目录为空。");
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);

                // Clears any earlier output so the first page starts a fresh file instead of
                // meeting stale content.
                if (File.Exists(outputFile))
                    File.Delete(outputFile);

                var part = Session.GetSession().Parts.Work;
                originalSheet = part?.DrawingSheets.CurrentDrawingSheet;
                // Counts committed sheets. It drives the Append flag and the final validity check.
                var pageCount = 0;
                foreach (var sheet in sheets.Where(s => s != null))
                {
                    PrintPDFBuilder printPdfBuilder = null;
                    try
                    {
                        sheet.Open();
                        printPdfBuilder = part.PlotManager.CreatePrintPdfbuilder();
                        printPdfBuilder.Scale = 1.0;
                        printPdfBuilder.Colors = PrintPDFBuilder.Color.BlackOnWhite;
                        printPdfBuilder.Widths = PrintPDFBuilder.Width.CustomThreeWidths;
                        printPdfBuilder.Size = PrintPDFBuilder.SizeOption.ScaleFactor;
                        // The same X/Y dimensions are used by ExportPdf and ExportCGMs.
                        printPdfBuilder.XDimension = 215.9;
                        printPdfBuilder.YDimension = 279.4;
                        printPdfBuilder.RasterImages = true;
                        printPdfBuilder.Watermark = "";
                        printPdfBuilder.SourceBuilder.SetSheets(new NXObject[] { sheet });
                        // False for the first committed sheet and true afterwards. Example: sheets
                        // {s1, null, s3} commit s1 with Append false and s3 with Append true, so
                        // pageCount ends at 2.
                        printPdfBuilder.Append = pageCount > 0;
                        printPdfBuilder.Filename = outputFile;
                        printPdfBuilder.Commit();
                        pageCount++;
                    }
                    finally
                    {
                        // Each builder is destroyed even when Commit throws. The exception then
                        // reaches the outer catch.
                        printPdfBuilder?.Destroy();
                    }
                }

                // Besides the page count, requires a file that exists and is non-empty.
                if (pageCount == 0 || !File.Exists(outputFile) || new FileInfo(outputFile).Length == 0)
                    return new OperationResult("多页 PDF 导出未生成有效文件。");

                return new OperationResult { Tag = outputFile };
            }
            catch (Exception ex)
            {
                // Deletes the partial output. Delete errors are swallowed so the original
                // exception text is the one returned.
                try
                {
                    if (File.Exists(outputFile))
                        File.Delete(outputFile);
                }
                catch
                {
                }

                return new OperationResult(ex.Message + ex.StackTrace);
            }
            finally
            {
                try
                {
                    // Runs on every exit path. If no sheet was current at the start, originalSheet
                    // is null and nothing is reopened. Errors here are ignored.
                    originalSheet?.Open();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Scans only *.pdf files directly in the directory. Each file whose name matches the bill
        /// naming patterns is deleted, except the current file (compared by full path, ignoring
        /// case). Failed deletes are skipped. Leftover temporary files like "A01.&lt;guid&gt;.tmp"
        /// do not match the patterns and are not removed.
        /// </summary>
        private static void DeleteLegacyProgramBillPdfFiles(string outputDirectory, string billName,
            string currentPdfFile)
        {
            if (!Directory.Exists(outputDirectory))
                return;

            var currentPath = Path.GetFullPath(currentPdfFile);
            foreach (var file in Directory.GetFiles(outputDirectory, "*.pdf"))
            {
                var filePath = Path.GetFullPath(file);
                if (string.Equals(filePath, currentPath, StringComparison.OrdinalIgnoreCase))
                    continue;

                var fileName = Path.GetFileNameWithoutExtension(file);
                if (!IsProgramBillPdfName(fileName, billName))
                    continue;

                try
                {
                    File.Delete(filePath);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Case-insensitive match for billName, billName + "Update", or either of those followed by
        /// "_" and a positive integer. With bill "A01": "A01", "a01update", "A01_2" and
        /// "A01Update_10" match, while "A01_0", "A01_x" and "A01B" do not.
        /// </summary>
        private static bool IsProgramBillPdfName(string fileName, string billName)
        {
            if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(billName))
                return false;

            if (string.Equals(fileName, billName, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(fileName, billName + "Update", StringComparison.OrdinalIgnoreCase))
                return true;

            return IsNumberedProgramBillPdfName(fileName, billName) ||
                   IsNumberedProgramBillPdfName(fileName, billName + "Update");
        }

        private static bool IsNumberedProgramBillPdfName(string fileName, string baseName)
        {
            // The underscore is required, so "A012" is not taken as page 2 of "A01".
            if (!fileName.StartsWith(baseName + "_", StringComparison.OrdinalIgnoreCase))
                return false;

            int pageNumber;
            // Everything after "<base>_" must parse as an int above zero, so "_0", "_-1" and
            // values that overflow int are rejected.
            return int.TryParse(fileName.Substring(baseName.Length + 1), out pageNumber) && pageNumber > 0;
        }

        /// <summary>
        ///     仅图纸
        /// </summary>
        public static OperationResult ExportPdf(DrawingSheet item, string outputFile)
        {
            // Clears the target first so the watcher's Created event belongs to this export. If
            // the delete fails, the error is returned before anything is printed.
            try
            {
                if (File.Exists(outputFile))
                    File.Delete(outputFile);
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message + e.StackTrace);
            }

            PrintPDFBuilder printPdfBuilder = null;
            try
            {
                item.Open();
                // Must exist before the watcher starts, because FileSystemWatcher_Created only
                // sets a non-null event.
                pauseEvent = new ManualResetEvent(false);
                var file = new FileInfo(outputFile);
                // Watches the target's directory, filtered to the exact file name, and is enabled
                // before Commit so the file's creation cannot be missed.
                var fileSystemWatcher = new FileSystemWatcher(file.DirectoryName);
                fileSystemWatcher.Filter = file.Name;
                fileSystemWatcher.Created += FileSystemWatcher_Created;
                fileSystemWatcher.EnableRaisingEvents = true;
                // Uses the display part's plot manager, whereas ExportPdfPages uses the work
                // part's.
                printPdfBuilder = Session.GetSession().Parts.Display.PlotManager.CreatePrintPdfbuilder();
                printPdfBuilder.Scale = 1.0;
                printPdfBuilder.Colors = PrintPDFBuilder.Color.BlackOnWhite;
                printPdfBuilder.Widths = PrintPDFBuilder.Width.CustomThreeWidths;
                printPdfBuilder.Size = PrintPDFBuilder.SizeOption.ScaleFactor;
                printPdfBuilder.XDimension = 215.9;
                printPdfBuilder.YDimension = 279.4;
                printPdfBuilder.RasterImages = true;
                printPdfBuilder.Watermark = "";
                printPdfBuilder.SourceBuilder.SetSheets(new NXObject[] { item });
                printPdfBuilder.Append = false;
                printPdfBuilder.Filename = outputFile;
                printPdfBuilder.Commit();
                // Blocks for up to 180000 ms (three minutes) until the file is created, then
                // pauses another 500 ms. The result of WaitOne is not checked, so execution
                // continues to the success result either way.
                pauseEvent.WaitOne(180000);
                Thread.Sleep(500);
                fileSystemWatcher.Dispose();
                return new OperationResult();
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message + e.StackTrace);
            }
            finally
            {
                printPdfBuilder?.Destroy();
            }
        }

        /// <summary>
        /// Raised on a watcher thread when the watched PDF is created. It releases the wait in
        /// ExportPdf, and any exception is swallowed.
        /// </summary>
        private static void FileSystemWatcher_Created(object sender, FileSystemEventArgs e)
        {
            if (pauseEvent != null)
                try
                {
                    pauseEvent.Set();
                }
                catch (Exception exception)
                {
                }
        }


        /// <summary>
        ///     运算过慢
        /// </summary>
        public static OperationResult ExportStp(string InputFile, string outputFile)
        {
            // As in ExportPdf, removes existing output first so a later rename onto that name
            // comes from this export.
            try
            {
                if (File.Exists(outputFile))
                    File.Delete(outputFile);
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message + e.StackTrace);
            }

            StepCreator stepCreator = null;
            try
            {
                pauseEvent = new ManualResetEvent(false);
                var file = new FileInfo(outputFile);
                var fileSystemWatcher = new FileSystemWatcher(file.DirectoryName);
                fileSystemWatcher.Filter = file.Name;
                // Unlike ExportPdf, the wait is released by a Renamed event for the watched name
                // rather than a Created event.
                fileSystemWatcher.Renamed += FileSystemWatcher_Renamed;
                fileSystemWatcher.EnableRaisingEvents = true;
                // InputFile is a part file path rather than an open part. Export uses AP214,
                // layers 1 to 256 and the settings file from PubTools. FileSaveFlag is false.
                stepCreator = Session.GetSession().DexManager.CreateStepCreator();
                stepCreator.InputFile = InputFile;
                stepCreator.OutputFile = outputFile;
                stepCreator.SettingsFile = PubTools.GetStepSettingsFilePath();
                stepCreator.ExportAs = StepCreator.ExportAsOption.Ap214;
                stepCreator.LayerMask = "1-256";
                stepCreator.FileSaveFlag = false;

                // The object returned by Commit is not used. The method then waits up to three
                // minutes for the rename, plus 500 ms.
                var nxObject = stepCreator.Commit();
                pauseEvent.WaitOne(180000);
                Thread.Sleep(500);
                fileSystemWatcher.Dispose();
                // Reuses outputFile to remove the log written beside the STEP file. Example:
                // "D:\out\E1.stp" leads to deleting "D:\out\E1.log" if it exists.
                outputFile = Path.ChangeExtension(outputFile, ".log");
                if (File.Exists(outputFile))
                    File.Delete(outputFile);
                return new OperationResult();
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message + e.StackTrace);
            }
            finally
            {
                stepCreator?.Destroy();
            }
        }

        /// <summary>
        /// Same as FileSystemWatcher_Created, but triggered by the rename that ExportStp waits for.
        /// </summary>
        private static void FileSystemWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            if (pauseEvent != null)
                try
                {
                    pauseEvent.Set();
                }
                catch (Exception exception)
                {
                }
        }


        /// <summary>
        /// Writes a JT file under a GUID name in the system temp folder, then moves it to
        /// outputFile. The existing target is deleted first because File.Move does not overwrite.
        /// </summary>
        public static OperationResult ExportJT(string InputFile, string outputFile)
        {
            try
            {
                if (File.Exists(outputFile))
                    File.Delete(outputFile);
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message + e.StackTrace);
            }

            // Removing the hyphens from the default GUID format gives the same 32 hex digits as
            // the "N" format used elsewhere.
            var tempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".jt");
            JtCreator jtCreator = null;
            try
            {
                jtCreator = Session.GetSession().PvtransManager.CreateJtCreator();
                jtCreator.JtfileStructure = JtCreator.FileStructure.PerPart;
                jtCreator.IncludePmi = JtCreator.PmiOption.PartAndAssemblyPmi;
                jtCreator.OutputJtFile = tempFile;
                jtCreator.ConfigFile = PubTools.GetJtConfigFile();
                jtCreator.Commit();
                // File.Move across volumes copies the file and then deletes the source, so the
                // temp file is gone on success.
                File.Move(tempFile, outputFile);
                return new OperationResult();
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message + e.StackTrace);
            }
            finally
            {
                jtCreator?.Destroy();
            }
        }

        /// <summary>
        /// Writes one body as a standalone part at fileName, positioned by origin and orientation.
        /// A copy of the body goes into a staging part in the temp folder, which is displayed to
        /// reset its WCS, unhide its bodies and save, then closed. The saved file is then copied
        /// beside the target and swapped in. The finally block undoes whatever was left half done
        /// and restores the work part's WCS.
        /// </summary>
        public static OperationResult ExportDrawingWorkpiecePart(Body body, string fileName, Point3d origin,
            Matrix3x3 orientation)
        {
            var session = Session.GetSession();
            var workPart = session.Parts.Work;
            // Captured before anything changes so the finally block can put the work part's WCS
            // back.
            var originalOrigin = workPart.WCS.CoordinateSystem.Origin;
            var originalOrientation = workPart.WCS.CoordinateSystem.Orientation.Element;
            // One GUID names both the staging file and the temporary copy in the output directory.
            var transactionId = Guid.NewGuid().ToString("N");
            var stagingFile = Path.Combine(Path.GetTempPath(), transactionId + ".prt");
            var tempOutputFile = default(string);
            List<Tag> bodyTags = null;
            Component stagingComponent = null;
            Part stagingPart = null;
            // Becomes true once CreatePartFile succeeds. Because that call sets
            // OriginalObjectsDeleted, the copied bodies then belong to the staging part and must
            // not be deleted from the work part in finally.
            var movedBodyOwnershipTransferred = false;

            try
            {
                // Normalised so it can be compared, ignoring case, with each loaded part's
                // FullPath. A target that is already open is refused.
                fileName = Path.GetFullPath(fileName);
                foreach (BasePart loadedPart in session.Parts)
                {
                    if (string.Equals(loadedPart.FullPath, fileName, StringComparison.OrdinalIgnoreCase))
                        return new OperationResult("目标 PRT 已在 NX 中打开：" + fileName);
                }

                // Has to come before CreatePartFile, whose component origin is the WCS. The new
                // part's origin and axes therefore follow origin and orientation.
                workPart.WCS.SetOriginAndMatrix(origin, orientation);
                // A body inside a component is first brought into the work part through a wave
                // link, and its parameters are removed so only a plain body remains.
                if (body.IsOccurrence)
                {
                    var materializedBodyTag = BodyTools.GetWaveLinkBody(body.Tag);
                    if (materializedBodyTag == Tag.Null)
                        return new OperationResult("复制装配中的工件实体失败。");

                    bodyTags = new List<Tag> { materializedBodyTag };
                    UFSession.GetUFSession().Modl.DeleteBodyParms(bodyTags.ToArray());
                }
                else
                {
                    // A body that is not an occurrence is copied in place with zero translation
                    // and rotation, and with layer 0.
                    bodyTags = BodyTools.MoveBodytags(new List<Tag> { body.Tag }, new double[3], new double[3], 0,
                        TransformObject.TransTypeEnum.copy);
                }

                // Exactly one body is required; any other count is an error.
                if (bodyTags == null || bodyTags.Count != 1)
                    return new OperationResult("复制工件实体失败。");

                // The staging part uses the work part's units; anything other than millimetres
                // maps to inches.
                var partUnits = workPart.PartUnits == BasePart.Units.Millimeters
                    ? Part.Units.Millimeters
                    : Part.Units.Inches;
                // Layer 1 is requested, and the blank template is used instead of the model
                // template.
                var createResult = CreatePartFile(bodyTags, stagingFile, 1, partUnits, true);
                if (!createResult.Success)
                    return createResult;

                stagingComponent = createResult.Tag as Component;
                movedBodyOwnershipTransferred = true;
                stagingPart = stagingComponent?.Prototype as Part;
                if (stagingPart == null)
                    return new OperationResult("生成的工件 PRT 无效。");

                try
                {
                    // The staging part is the displayed part while its WCS, layers and bodies are
                    // edited and saved. The finally block switches the display back to the work
                    // part.
                    if (!PubTools.SetDisPlay(stagingPart))
                        return new OperationResult("无法显示临时工件 PRT。");

                    // Resets the staging part's WCS to the absolute origin and matrix before
                    // saving.
                    stagingPart.WCS.SetOriginAndMatrix(new Point3d(0.0, 0.0, 0.0),
                        CalcTools.GetAbsMatrix());
                    foreach (Body stagedBody in stagingPart.Bodies)
                    {
                        // Makes hidden layers that hold bodies selectable and unblanks blanked
                        // bodies, so no body in the saved part is hidden or blanked.
                        if (stagingPart.Layers.GetState(stagedBody.Layer) == Layer.State.Hidden)
                            stagingPart.Layers.SetState(stagedBody.Layer, Layer.State.Selectable);
                        if (stagedBody.IsBlanked)
                            stagedBody.Unblank();
                    }

                    var saveStatus = stagingPart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                    saveStatus.Dispose();
                }
                finally
                {
                    // Runs even if the edits or the save throw. If the display cannot be restored,
                    // the exception becomes an error result in the outer catch.
                    if (!PubTools.SetDisPlay(workPart))
                        throw new InvalidOperationException("无法恢复原图档的显示状态。");
                }

                // 保存 PRT 后先释放暂存组件，随后才可以写入目标文件。
                workPart.ComponentAssembly.RemoveComponent(stagingComponent);
                // Setting these to null stops the finally block from removing or closing them a
                // second time.
                stagingComponent = null;
                stagingPart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
                stagingPart = null;

                if (!File.Exists(stagingFile))
                    return new OperationResult("没有生成工件 PRT 文件。");

                var outputDirectory = Path.GetDirectoryName(fileName);
                Directory.CreateDirectory(outputDirectory);
                // The temporary copy is placed in the target directory so File.Replace or
                // File.Move stays on one volume. File.Replace with a null backup overwrites the
                // existing target with the new content.
                tempOutputFile = Path.Combine(outputDirectory, transactionId + ".tmp");
                File.Copy(stagingFile, tempOutputFile);
                if (File.Exists(fileName))
                    File.Replace(tempOutputFile, fileName, null);
                else
                    File.Move(tempOutputFile, fileName);

                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message + ex.StackTrace);
            }
            finally
            {
                // Cleanup for paths that return or throw before the staging component and part are
                // released.
                if (stagingComponent != null)
                {
                    try
                    {
                        workPart.ComponentAssembly.RemoveComponent(stagingComponent);
                    }
                    catch
                    {
                    }
                }

                if (stagingPart != null)
                {
                    try
                    {
                        stagingPart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified,
                            null);
                    }
                    catch
                    {
                    }
                }

                // Deletes the copied or linked body only if it never moved into the staging part.
                // Each failure is ignored.
                if (!movedBodyOwnershipTransferred && bodyTags != null)
                    foreach (var tag in bodyTags)
                    {
                        try
                        {
                            UFSession.GetUFSession().Obj.DeleteObject(tag);
                        }
                        catch
                        {
                        }
                    }

                try
                {
                    if (tempOutputFile != null)
                        File.Delete(tempOutputFile);
                }
                catch
                {
                }

                try
                {
                    // Deletes the staging part file, if present, on every exit.
                    if (File.Exists(stagingFile))
                        File.Delete(stagingFile);
                }
                catch
                {
                }

                // 恢复原始状态
                workPart.WCS.SetOriginAndMatrix(originalOrigin, originalOrientation);
            }
        }

        /// <summary>
        /// Single-body export with copies. Any CAM message is discarded.
        /// </summary>
        public static OperationResult ExportPart(Body body, string fileName, Point3d OriginPoint, Matrix3x3 PartM3x3)
        {
            string camMessage;
            return ExportPart(body, fileName, OriginPoint, PartM3x3, false, null, null, out camMessage);
        }

        /// <summary>
        /// Like the overload above, but the caller chooses isSingle.
        /// </summary>
        public static OperationResult ExportPart(Body body, string fileName, Point3d OriginPoint, Matrix3x3 PartM3x3,
            bool isSingle)
        {
            string camMessage;
            return ExportPart(body, fileName, OriginPoint, PartM3x3, isSingle, null, null, out camMessage);
        }

        /// <summary>
        /// When isSingle is true, the body itself goes into the new part and leaves the work part,
        /// because CreatePartFile deletes the originals. Otherwise a copy on layer 1 plus layer
        /// copies from configuration are exported. When camFileName is set, a second set of layer
        /// copies goes into a separate CAM part. A CAM failure does not fail the result; it is
        /// reported through camMessage and the NX log.
        /// </summary>
        public static OperationResult ExportPart(Body body, string fileName, Point3d OriginPoint, Matrix3x3 PartM3x3,
            bool isSingle, string camFileName, object partAttribute, out string camMessage)
        {
            camMessage = null;
            try
            {
                var bodyTags = new List<Tag>();
                var camBodyTags = new List<Tag>();
                var camLayer = 0;
                if (!isSingle)
                {
                    bodyTags = BodyTools.MoveBodytag(body.Tag, new double[3], new double[3],
                        TransformObject.TransTypeEnum.copy);
                    if (bodyTags == null || bodyTags.Count == 0)
                        return new OperationResult("Export part error: copy electrode body failed");
                    var tag = bodyTags[0];
                    var theUfSession = UFSession.GetUFSession();
                    // Only the first copied tag is moved to layer 1.
                    theUfSession.Obj.SetLayer(tag, 1);

                    // The WCS is set here so the copy rotations and CreatePartFile's WCS-based
                    // origin use OriginPoint and PartM3x3. The work part's WCS is not restored
                    // afterwards.
                    Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(OriginPoint, PartM3x3);
                    var copyTags = CreateCopyElectrodeTags(bodyTags, OriginPoint, PartM3x3);
                    if (!string.IsNullOrEmpty(camFileName))
                    {
                        // CAM copies are made independently of the main copies, because
                        // CreatePartFile removes whichever bodies it consumes.
                        camBodyTags = CreateCopyElectrodeTags(bodyTags, OriginPoint, PartM3x3);
                        camLayer = GetCopyElectrodeLayer();
                    }

                    // The main part receives the layer-1 copy followed by the layer copies. Layer
                    // 0 is passed below, so each body keeps its own layer.
                    bodyTags.AddRange(copyTags);
                }
                else
                {
                    bodyTags.Add(body.Tag);
                }

                if (camBodyTags.Count > 0)
                {
                    // The CAM part is placed on the first configured copy layer, clamped by
                    // GetCopyElectrodeLayer.
                    var camCreateResult = CreatePartFile(camBodyTags, camFileName, camLayer);

                    if (!camCreateResult.Success)
                    {
                        // The CAM copies are deleted so they do not remain in the work part after
                        // a failed export.
                        DeleteTags(camBodyTags);
                        camMessage = camCreateResult.Messages;
                    }
                    else
                    {
                        var camComp = camCreateResult.Tag as Component;
                        var camPart = camComp?.Prototype as Part;
                        if (camPart == null)
                        {
                            camMessage = "CAM part is null";
                        }
                        else
                        {
                            try
                            {
                                if (partAttribute != null)
                                    PropertyTool.SetProperty(partAttribute, camPart);
                                // Saves the CAM part, then removes its component from the work
                                // assembly and closes it, so only the saved file remains.
                                camPart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                                Session.GetSession().Parts.Work.ComponentAssembly.RemoveComponent(camComp);
                                camPart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, null);
                            }
                            catch (Exception e)
                            {
                                camMessage = e.Message + e.StackTrace;
                                PubTools.WriteNXLog($"Save CAM part:{e.Message + e.StackTrace};");
                            }
                        }
                    }
                }

                // The main part is created whatever the CAM outcome. Its component stays in the
                // work assembly and is returned in Tag.
                var mainResult = CreatePartFile(bodyTags, fileName, 0);
                if (!string.IsNullOrEmpty(camMessage))
                    PubTools.WriteNXLog("CAM export error:" + camMessage);
                return mainResult;
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Copies all source bodies once per configured copy layer. Each copy gets an empty
        /// CuttingBody attribute and is optionally rotated about PartM3x3's Z axis through
        /// OriginPoint. Example: layers {2, 3} and one source body give two copies. An empty source
        /// list, no configured layers or no successful copies return an empty list.
        /// </summary>
        private static List<Tag> CreateCopyElectrodeTags(List<Tag> sourceTags, Point3d OriginPoint,
            Matrix3x3 PartM3x3)
        {
            var copiedTags = new List<Tag>();
            if (sourceTags == null || sourceTags.Count == 0) return copiedTags;
            var config = ConfigData.Config.DefaultElectrodeBaseConfig;
            var copyLayers = config.GetCopyElectrodeLayers();
            if (copyLayers.Count == 0) return copiedTags;
            var actualCopiedTags = new List<Tag>();
            foreach (var copyLayer in copyLayers)
            {
                var tags = BodyTools.MoveBodytags(sourceTags, new double[3], new double[3], copyLayer,
                    TransformObject.TransTypeEnum.copy);
                if (tags != null)
                    actualCopiedTags.AddRange(tags);
            }

            if (actualCopiedTags.Count == 0) return copiedTags;
            foreach (var tag in actualCopiedTags)
                PropertyTool.SetAttribute(tag, "CuttingBody", "");
            if (config.IsCopyLayerYBigTurnLongDirection)
            {
                // Only the first source body is measured, using WCS-aligned width and length
                // rounded to 0.1. A body whose width exceeds its length is turned by 90 degrees so
                // its long side lies along the length.
                var box = new DetailedBox(sourceTags[0], NXOpen.Tag.Null);
                if (Math.Round(box.WcsWidth, 1) > Math.Round(box.WcsLength, 1))
                {
                    var ts = new TransformObject(actualCopiedTags.ToArray(), TransformObject.TransTypeEnum.move, 0);
                    ts.Rotation(new double[] { OriginPoint.X, OriginPoint.Y, OriginPoint.Z },
                        new double[] { PartM3x3.Zx, PartM3x3.Zy, PartM3x3.Zz }, 90);
                }
            }

            // Left maps to -90, Back to 180 and Right to 90 degrees; any other value leaves the
            // copies unrotated. This is added to the turn above, so an over-wide body with Right
            // ends up turned 180 degrees.
            var angle = 0;
            switch (config.ExportElectordeRotatesClockwise)
            {
                case ExportElectordeRotatesClockwiseEnum.Left:
                    angle = -90;
                    break;
                case ExportElectordeRotatesClockwiseEnum.Back:
                    angle = 180;
                    break;
                case ExportElectordeRotatesClockwiseEnum.Right:
                    angle = 90;
                    break;
            }

            if (angle != 0)
            {
                var ts = new TransformObject(actualCopiedTags.ToArray(), TransformObject.TransTypeEnum.move, 0);
                ts.Rotation(new double[] { OriginPoint.X, OriginPoint.Y, OriginPoint.Z },
                    new double[] { PartM3x3.Zx, PartM3x3.Zy, PartM3x3.Zz }, angle);
            }

            copiedTags.AddRange(actualCopiedTags);
            return copiedTags;
        }

        /// <summary>
        /// Returns the first configured copy layer. An empty list gives 0, and anything outside 1
        /// to 255 becomes 1.
        /// </summary>
        private static int GetCopyElectrodeLayer()
        {
            var copyLayers = ConfigData.Config.DefaultElectrodeBaseConfig.GetCopyElectrodeLayers();
            var layer = copyLayers.FirstOrDefault();
            if (layer < 1 || layer > 255)
                layer = 1;
            return layer;
        }

        /// <summary>
        /// Deletes each tag separately, so one failure is logged and the rest are still deleted.
        /// </summary>
        private static void DeleteTags(List<Tag> tags)
        {
            if (tags == null || tags.Count == 0) return;
            var theUfSession = UFSession.GetUFSession();
            foreach (var tag in tags)
                try
                {
                    theUfSession.Obj.DeleteObject(tag);
                }
                catch (Exception e)
                {
                    PubTools.WriteNXLog($"Delete temp electrode copy:{e.Message + e.StackTrace};");
                }
        }

        /// <summary>
        /// Moves the given bodies into a new component part saved as fileName and returns the
        /// component in Tag. A specifiedLayer between 1 and 255 places the bodies on that layer;
        /// any other value keeps their original layers. The component origin is the current WCS,
        /// and OriginalObjectsDeleted removes the source bodies from the work part.
        /// </summary>
        private static OperationResult CreatePartFile(List<Tag> tags, string fileName, int specifiedLayer,
            Part.Units units = Part.Units.Millimeters, bool useBlankTemplate = false)
        {
            CreateNewComponentBuilder createNewComponentBuilder = null;
            try
            {
                if (string.IsNullOrEmpty(fileName))
                    return new OperationResult(
                        "导出路径为空，无法新建 Part。请检查导出文件夹配置，或确认当前电极图档路径有效。");
                if (tags == null || tags.Count == 0)
                    return new OperationResult("没有可导出的实体，无法新建 Part。");
                var fileInfo = new FileInfo(fileName);
                if (!string.IsNullOrEmpty(fileInfo.DirectoryName) && !Directory.Exists(fileInfo.DirectoryName))
                    Directory.CreateDirectory(fileInfo.DirectoryName);
                var workPart = Session.GetSession().Parts.Work;
                var fileNew = Session.GetSession().Parts.FileNew();
                fileNew.UseBlankTemplate = useBlankTemplate;
                // The blank template uses no template file and the "GatewayTemplate" application;
                // otherwise the millimetre model template is used.
                fileNew.TemplateFileName = useBlankTemplate ? string.Empty : "model-plain-1-mm-template.prt";
                fileNew.ApplicationName = useBlankTemplate ? "GatewayTemplate" : "ModelTemplate";
                fileNew.Units = units;
                fileNew.RelationType = "";
                fileNew.UsesMasterModel = "No";
                fileNew.TemplateType = FileNewTemplateType.Item;
                fileNew.TemplatePresentationName = "";
                fileNew.ItemType = "";
                fileNew.Specialization = "";
                fileNew.SetCanCreateAltrep(false);
                fileNew.NewFileName = fileName;
                fileNew.MasterFileName = "";
                // The new part does not become the displayed part, so the current display is
                // unchanged.
                fileNew.MakeDisplayedPart = false;
                fileNew.DisplayPartOption = DisplayPartOption.AllowAdditional;
                createNewComponentBuilder = workPart.AssemblyManager.CreateNewComponentBuilder();
                // Every new component gets the same name and uses the "PART" reference set.
                createNewComponentBuilder.NewComponentName = "_MODEL2";
                createNewComponentBuilder.ReferenceSet =
                    CreateNewComponentBuilder.ComponentReferenceSetType.UseReferenceSetName;
                createNewComponentBuilder.ReferenceSetName = "PART";
                foreach (var tag in tags)
                {
                    // The cast throws if a tag is not a Body. The catch turns that into an error
                    // result.
                    var body = (Body)NXObjectManager.Get(tag);
                    createNewComponentBuilder.ObjectForNewComponent.Add(body);
                }

                createNewComponentBuilder.ComponentOrigin =
                    CreateNewComponentBuilder.ComponentOriginType.WorkCoordinateSystem;
                if (specifiedLayer >= 1 && specifiedLayer <= 255)
                {
                    createNewComponentBuilder.LayerOption = CreateNewComponentBuilder.ComponentLayerOptionType
                        .AsSpecified;
                    createNewComponentBuilder.LayerNumber = specifiedLayer;
                }
                else
                {
                    createNewComponentBuilder.LayerOption = CreateNewComponentBuilder.ComponentLayerOptionType
                        .Original;
                    createNewComponentBuilder.LayerNumber = 1;
                }

                createNewComponentBuilder.OriginalObjectsDeleted = true;

                createNewComponentBuilder.NewFile = fileNew;
                var committedObject = createNewComponentBuilder.Commit();

                var comp = committedObject as Component;
                // Anything other than a Component returned by Commit is reported as a failure
                // naming the file.
                if (comp == null)
                    return new OperationResult("新建 Part 失败：NX 未返回组件对象（" + fileName + "）。");
                return new OperationResult(comp);
            }
            catch (Exception e)
            {
                return new OperationResult(e.Message + e.StackTrace);
            }
            finally
            {
                createNewComponentBuilder?.Destroy();
            }
        }


        /// <summary>
        /// Exports one sheet to one CGM file. Errors go to the listing window.
        /// </summary>
        public static bool ExportCGM(DrawingSheet drawingSheet, string cgmFilename)
        {
            return ExportCGMs(new NXObject[] { drawingSheet }, new[] { cgmFilename });
        }

        /// <summary>
        /// With no callback, errors appear in the listing window.
        /// </summary>
        public static bool ExportCGMs(NXObject[] drawingSheets, string[] cgmFilenames)
        {
            return ExportCGMs(drawingSheets, cgmFilenames, null);
        }

        /// <summary>
        ///     批量导出图纸为CGM。失败通过 <paramref name="reportError" /> 回调报告，未提供时显示在信息窗口。
        /// </summary>
        public static bool ExportCGMs(NXObject[] drawingSheets, string[] cgmFilenames, Action<string> reportError)
        {
            // Sheets and file names pair up by index, so mismatched or empty arrays return false
            // without a message.
            if (drawingSheets == null || cgmFilenames == null || drawingSheets.Length != cgmFilenames.Length)
                return false;
            if (drawingSheets.Length == 0)
                return false;

            // A blank path is reported with its 1-based position. Example: an empty second entry
            // yields a message naming sheet 2.
            for (var index = 0; index < cgmFilenames.Length; index++)
            {
                if (string.IsNullOrWhiteSpace(cgmFilenames[index]))
                {
                    var path = "CGM 导出失败：第 " + (index + 1)
                               + " 个图纸的输出路径为空（可能是当前没有工作部件，或导出文件夹配置为空）。";
                    if (reportError != null) reportError(path);
                    else PubTools.ShowListingWindow(path);
                    return false;
                }
            }

            // Only the first file's directory is created, so the other paths are expected to share
            // it.
            var outputFileInfo = new FileInfo(cgmFilenames[0]);
            if (!Directory.Exists(outputFileInfo.DirectoryName))
                Directory.CreateDirectory(outputFileInfo.DirectoryName);
            // Removes earlier outputs so the files that remain come from this run. Failed deletes
            // are ignored.
            foreach (var filename in cgmFilenames)
            {
                try
                {
                    if (File.Exists(filename))
                        File.Delete(filename);
                }
                catch
                {
                }
            }

            var workPart = Session.GetSession().Parts.Work;
            CGMBuilder cgmBuilder = null;
            NXObject nXObject = null;
            try
            {
                cgmBuilder = workPart.PlotManager.CreateCgmBuilder();
                cgmBuilder.Units = CGMBuilder.UnitsOption.Metric;
                cgmBuilder.XDimension = 215.9;
                cgmBuilder.YDimension = 279.4;
                cgmBuilder.OutputText = CGMBuilder.OutputTextOption.Polylines;
                cgmBuilder.VdcCoordinates = CGMBuilder.Vdc.Real;
                cgmBuilder.RasterImages = true;
                cgmBuilder.SourceBuilder.SetSheets(drawingSheets);
                // File names are assigned to sheets in the same order as the SetSheets call.
                cgmBuilder.SetFilenames(cgmFilenames);
                // The committed object is not used. Success means only that Commit did not throw;
                // the files are not checked.
                nXObject = cgmBuilder.Commit();
            }
            catch (Exception e)
            {
                var message = "ExportCGM " + e.Message + e.StackTrace;
                if (reportError != null) reportError(message);
                else PubTools.ShowListingWindow(message);
                return false;
            }
            finally
            {
                cgmBuilder?.Destroy();
            }

            return true;
        }
    }
}
