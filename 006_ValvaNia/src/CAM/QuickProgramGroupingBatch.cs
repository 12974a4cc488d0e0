/*
 * Runs the quick program grouping over many part files chosen in a file dialog and saves each file
 * that was changed. Main blocks reentry, requires the Manufacturing application, collects the
 * paths, and after ProcessFiles writes each path and outcome to the listing window and shows the
 * counts. ProcessFiles handles the files in turn. For each one it calls
 * TryHideNavigatorForCamMutation, makes the file the display and work part through Activate, and
 * runs QuickProgramGrouping.Execute without a refresh. It saves the part only when stages were
 * grouped.
 */
using NXOpen;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ValvaNia.CAM
{
    public static class QuickProgramGroupingBatch
    {
        public static string Title { get { return ElectrodeProgramRes.QuickGroupingBatchTitle; } }
        private static bool running;

        public static void Main()
        {
            // The static flag makes a call that arrives while a batch is still running return at
            // once. The finally block clears it even after a cancel or an error.
            if (running) return;
            running = true;
            try
            {
                Session session = Session.GetSession();
                if (!string.Equals(session.ApplicationName, "UG_APP_MANUFACTURING", StringComparison.OrdinalIgnoreCase))
                    throw new InvalidOperationException(ElectrodeProgramRes.QuickGroupingBatchSwitchToManufacturing);
                using (var dialog = new OpenFileDialog {
                    Title = ElectrodeProgramRes.QuickGroupingBatchSelectFiles,
                    Filter = ElectrodeProgramRes.QuickGroupingBatchFileFilter, Multiselect = true,
                    CheckFileExists = true,
                    InitialDirectory = string.IsNullOrEmpty(session.Parts.Work?.FullPath) ? string.Empty : Path.GetDirectoryName(session.Parts.Work.FullPath)
                })
                {
                    // Cancelling the dialog ends the run without touching any part.
                    if (dialog.ShowDialog() != DialogResult.OK) return;
                    List<BatchItem> items = ProcessFiles(dialog.FileNames);
                    session.ListingWindow.Open();
                    foreach (BatchItem item in items) session.ListingWindow.WriteLine(item.Path + "\n" + item.Message);
                    // The counts are saved, skipped and everything else, so files never reached
                    // after a stop are counted with the failures.
                    NXOpen.UI.GetUI().NXMessageBox.Show(Title, NXOpen.NXMessageBox.DialogType.Information,
                        string.Format(ElectrodeProgramRes.QuickGroupingBatchSummary,
                        items.Count(item => item.Saved), items.Count(item => item.Skipped),
                        items.Count(item => !item.Saved && !item.Skipped)));
                }
            }
            catch (Exception ex)
            {
                Trace("入口异常：" + ex);
                NXOpen.UI.GetUI().NXMessageBox.Show(Title, NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally { running = false; }
        }

        internal static List<BatchItem> ProcessFiles(IEnumerable<string> paths)
        {
            Session session = Session.GetSession();
            ElectrodeBatchNavigatorMonitorV2.Stop();
            // Paths are made absolute and duplicates differing only in case are dropped. An
            // invalid path throws out of ProcessFiles, and Main shows it as an error.
            string[] queue = paths.Select(Path.GetFullPath).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            var output = new List<BatchItem>();
            for (int index = 0; index < queue.Length; index++)
            {
                var item = new BatchItem {Path = queue[index]};
                output.Add(item);
                Trace("开始 " + (index + 1) + "/" + queue.Length + " | " + item.Path);
                string navigatorFailure;
                // On failure, the current file gets the stop message, every later file is listed
                // as not processed, and the loop ends.
                if (!ElectrodeProgramCamNavigatorV2.TryHideNavigatorForCamMutation(out navigatorFailure))
                {
                    item.Message = string.Format(ElectrodeProgramRes.QuickGroupingBatchStopped, navigatorFailure);
                    foreach (string skipped in queue.Skip(index + 1))
                        output.Add(new BatchItem {Path = skipped, Message = ElectrodeProgramRes.QuickGroupingBatchNotProcessed});
                    break;
                }
                try
                {
                    if (!File.Exists(item.Path)) throw new FileNotFoundException(ElectrodeProgramRes.QuickGroupingBatchFileMissing, item.Path);
                    Part part = Activate(session, item.Path);
                    if (part.IsReadOnly) throw new InvalidOperationException(ElectrodeProgramRes.QuickGroupingBatchFileReadOnly);
                    QuickProgramGrouping.GroupingResult groupResult = QuickProgramGrouping.Execute(false);
                    // A failed Execute has either changed nothing or attempted its own undo, and
                    // its summary becomes the failure text.
                    if (!groupResult.Success) throw new InvalidOperationException(groupResult.Summary);
                    // No grouped stages means no save. The continue still runs the finally trace.
                    if (groupResult.ParentGroupCount == 0)
                    {
                        item.Skipped = true;
                        item.Message = string.Format(ElectrodeProgramRes.QuickGroupingBatchSkipped, groupResult.Summary);
                        continue;
                    }
                    Trace("保存前 | " + item.Path);
                    // Only this part is saved and it stays open. Any unsaved part or object
                    // reported by the status counts as a failure, although the grouping remains in
                    // the open part.
                    using (PartSaveStatus status = part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False))
                    {
                        if (status != null && (status.NumberUnsavedParts > 0 || status.NumberUnsavedObjects > 0))
                            throw new InvalidOperationException(ElectrodeProgramRes.QuickGroupingBatchUnsaved);
                    }
                    item.Saved = true;
                    item.Message = string.Format(ElectrodeProgramRes.QuickGroupingBatchSaved, groupResult.Summary);
                }
                catch (Exception ex)
                {
                    item.Message = string.Format(ElectrodeProgramRes.QuickGroupingBatchFailed, ex.Message);
                    Trace("失败 | " + item.Path + " | " + ex);
                }
                finally { Trace("结束 | " + item.Path + " | " + item.Message); }
            }
            return output;
        }

        private static Part Activate(Session session, string path)
        {
            PartLoadStatus status = null;
            // BeginPartSwitch is followed by EndPartSwitch on success. AbortPartSwitch runs for
            // any exception in the block, and the exception is then rethrown.
            ElectrodeProgramCamNavigatorV2.BeginPartSwitch();
            try
            {
                // A part already open in the session is reused when its full path matches,
                // ignoring case; otherwise the file is opened as the display part.
                Part part = session.Parts.Cast<Part>().FirstOrDefault(candidate =>
                    string.Equals(candidate.FullPath, path, StringComparison.OrdinalIgnoreCase));
                Trace("激活前 | " + path);
                if (part == null) part = session.Parts.OpenActiveDisplay(path,
                    DisplayPartOption.AllowAdditional, out status) as Part;
                else if (session.Parts.Work == null || session.Parts.Display == null ||
                    session.Parts.Work.Tag != part.Tag || session.Parts.Display.Tag != part.Tag)
                    session.Parts.SetActiveDisplay(part, DisplayPartOption.AllowAdditional,
                        PartDisplayPartWorkPartOption.SameAsDisplay, out status);
                // Whichever route was taken, the work part must now be this part.
                if (part == null || session.Parts.Work == null || session.Parts.Work.Tag != part.Tag)
                    throw new InvalidOperationException(ElectrodeProgramRes.QuickGroupingBatchActivateFailed);
                if (!part.IsFullyLoaded)
                {
                    Trace("完全加载 | " + path);
                    // The load status returned by LoadFully is disposed at once, and the part is
                    // checked again afterwards.
                    using (part.LoadFully()) { }
                    if (!part.IsFullyLoaded) throw new InvalidOperationException(ElectrodeProgramRes.QuickGroupingBatchLoadFailed);
                }
                ElectrodeProgramCamNavigatorV2.EndPartSwitch(part, null, true);
                return part;
            }
            catch
            {
                ElectrodeProgramCamNavigatorV2.AbortPartSwitch();
                throw;
            }
            finally { status?.Dispose(); }
        }

        private static void Trace(string message) { ElectrodeProgramBugLogV2.WriteStep("批量快速分组 | " + message); }

        internal sealed class BatchItem
        {
            /// <summary>
            /// Saved and Skipped are both false for failed and unprocessed files. Message holds the
            /// text written to the listing window.
            /// </summary>
            public string Path; public bool Saved; public bool Skipped; public string Message;
        }
    }
}
