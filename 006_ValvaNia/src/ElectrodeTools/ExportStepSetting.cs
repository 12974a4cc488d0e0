/*
 * Exports part geometry to STEP files through the NX STEP creator, then waits until the output
 * file appears on disk or a timeout passes. Export turns STEPOptionState into an AP203 or AP214
 * option and hands the inherited open-layer string to ExportAsStep, which writes the whole part
 * and records the output path in the mold's file list. SelectExportStep214 instead writes only the
 * given objects to SaveFileName and reports any failure as false rather than throwing. Both paths
 * delete an existing target first, so the polling loop can tell the new file from an old one.
 */
using NXOpen;
using System;
using System.IO;
using System.Threading;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// STEP出设置
    /// </summary>
    public class ExportStepSetting:SetLayerList
    {
        /// <summary>
        /// 保存文件名
        /// </summary>
        public string SaveFileName { get; set; }
        /// <summary>
        /// 导出格式
        /// </summary>
        public STEPOptionEnum STEPOptionState { get; set; }
        /// <summary>
        /// 初始化
        /// </summary>
        public ExportStepSetting() 
        {
            HelperDB.TuCongAccessDB.InitTable();
            PublicWindow.Granite.InitTable();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public void init() { }
        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="selpart"></param>
        public void Export(Part selpart,MoldClass m) 
        {
            if (STEPOptionState == STEPOptionEnum.STEP203)
            {
                // The string from GetOpenLayerStr is passed on as the creator's LayerMask.
                ExportAsStep(selpart, GetOpenLayerStr(), m, StepCreator.ExportAsOption.Ap203);
            }
            else if (STEPOptionState == STEPOptionEnum.STEP214)
            {
                ExportAsStep(selpart, GetOpenLayerStr(), m, StepCreator.ExportAsOption.Ap214);
            }
        }
        /// <summary>
        /// STEP出
        /// </summary>
        /// <param name="part"></param>
        /// <param name="layerMask"></param>
        private void ExportAsStep(Part part, string layerMask,MoldClass mold, StepCreator.ExportAsOption exportAs)
        {
            // The default target is the work dir plus the part's JournalIdentifier, e.g. "X" gives
            // "<workDir>\X.stp". A non-empty SaveFileName replaces that whole path, so the work
            // dir is then ignored.
            string workDir = GetPath(part.FullPath,mold.Mouldid);
            string saveFile = Path.Combine(workDir, part.JournalIdentifier + ".stp");
            if (!string.IsNullOrEmpty(this.SaveFileName))
            {
                saveFile = this.SaveFileName;
            }
            // The old file is removed so that the wait loop below cannot end at once on a file
            // left from an earlier export.
            if (File.Exists(saveFile)) { File.Delete(saveFile); }
            Session theSession = Session.GetSession();
            Part workPart = theSession.Parts.Work;
            StepCreator stepCreator1 = null;
            try
            {
                stepCreator1 = theSession.DexManager.CreateStepCreator();

                stepCreator1.ExportAs = exportAs;
                stepCreator1.ObjectTypes.Solids = true;

                // The settings file always matches the chosen protocol and is taken from the
                // matching subfolder of UGPath.
                if (exportAs == StepCreator.ExportAsOption.Ap203)
                {
                    stepCreator1.SettingsFile = Path.Combine(UGPath, "step203ug", "ugstep203.def");
                }
                else
                {
                    stepCreator1.SettingsFile = Path.Combine(UGPath, "step214ug", "ugstep214.def");
                }

               
                
                // The whole part read from its saved file is exported; nothing is selected
                // interactively.
                stepCreator1.ExportSelectionBlock.SelectionScope = ObjectSelector.Scope.EntirePart;
                stepCreator1.InputFile = part.FullPath;
                stepCreator1.OutputFile = saveFile;
                stepCreator1.FileSaveFlag = false;
                stepCreator1.LayerMask = layerMask;
                stepCreator1.Commit();
                // The path is added before the wait, so it is listed even if the file never
                // appears within the timeout.
                mold.Files.Add(saveFile);
                // Polls every 500 ms for up to five minutes. A timeout only ends the loop and
                // raises no error. Being a do-while, it always sleeps at least once.
                DateTime d = DateTime.Now.AddMinutes(5);
                do
                {
                    if (d < DateTime.Now) { break; }
                    Thread.Sleep(500);
                }
                while (!File.Exists(saveFile));
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Runs on success and when the exception is rethrown, so the creator is always
                // destroyed once it was created.
                if (stepCreator1 != null)
                {
                    stepCreator1.Destroy();
                }
            }
        }
        public bool SelectExportStep214(NXObject[] selbodys)
        {
            // SaveFileName is both the deleted file and the output, so it must be set before this
            // call.
            if (File.Exists(SaveFileName)) { File.Delete(SaveFileName); }
            Part workPart = Session.GetSession().Parts.Work;
            StepCreator stepCreator1 = null;
            try
            {
                stepCreator1 = Session.GetSession().DexManager.CreateStepCreator();
                stepCreator1.OutputFile = SaveFileName;
                stepCreator1.SettingsFile = Path.Combine(UGPath, "step214ug", "ugstep214.def");
                // ----------------------------------------------
                //   Menu: Export STEP214 Selected Body
                // ----------------------------------------------
                stepCreator1.ExportSelectionBlock.SelectionScope = ObjectSelector.Scope.SelectedObjects;
                stepCreator1.ObjectTypes.Solids = true;
                stepCreator1.InputFile = workPart.FullPath;
                // Only these objects are written, because the scope is SelectedObjects and the
                // work part's file is the input.
                bool added1 = stepCreator1.ExportSelectionBlock.SelectionComp.Add(selbodys);
                stepCreator1.FileSaveFlag = false;
                // A fixed layer range is used here instead of the inherited open-layer string.
                stepCreator1.LayerMask = "1-256";
                NXObject nXObject1 = stepCreator1.Commit();
                // Waits up to 180 seconds in 500 ms steps. A timeout still leads to a return value
                // of true.
                DateTime endTime = DateTime.Now.AddSeconds(180);
                do
                {
                    if (endTime < DateTime.Now) { break; }
                    Thread.Sleep(500);
                }
                while (!File.Exists(SaveFileName));
            }
            catch
            {
                // Any exception from the creator becomes false; the finally block still destroys
                // the creator.
                return false;
            }
            finally
            {
                if (stepCreator1 != null)
                {
                    stepCreator1.Destroy();
                }
            }
            return true;
        }
        /// <summary>
        /// step导出选项
        /// </summary>
        public enum STEPOptionEnum
        {
            STEP203,
            STEP214
        }
    }
}
