/*
 * Exports NX objects to JT and STEP files through NX's translator creators, deleting any existing
 * target first and destroying the creator in a finally block. The JT path writes to a uniquely
 * named temporary file and moves it onto the target only after Commit returns. The STEP path
 * writes straight to the target and then waits on a directory watcher, which signals a shared
 * static event when a .stp file is created or renamed in that folder. Errors in either path are
 * shown in the NX listing window instead of being thrown.
 */
using System;
using System.IO;
using System.Threading;
using ValvaNia.Utils;
using NXOpen;
using NXObject = NXOpen.NXObject;

namespace ValvaNia.Export {
    public static class ExportNXObject {


        /// <summary>
        /// Shared by every ExportStep214 call: each call replaces it with a fresh unsignalled
        /// event, and the watcher handlers set whichever instance it holds when they fire.
        /// </summary>
        static ManualResetEvent manual;


        /// <summary>
        /// 将部件转换JT
        /// </summary>
        /// <param name="jtFile"></param>
        /// <returns></returns>
        public static Boolean ExportJt2Go(string jtFile) {
            // Removing the old target first lets File.Move below succeed, because File.Move does
            // not overwrite an existing file.
            if(File.Exists(jtFile)) {
                File.Delete(jtFile);
            }
            // The temporary name is a GUID with its hyphens removed, 32 hex characters plus ".jt",
            // so each export gets its own temporary file and jtFile is only ever written by the
            // move.
            string filename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".jt");
            string ConfigFile = PubTools.GetJtConfigFile();
            NXOpen.JtCreator jt_creator = null;
            try {
                Session session = Session.GetSession();

                jt_creator = session.PvtransManager.CreateJtCreator();
                jt_creator.JtfileStructure = JtCreator.FileStructure.Monolithic;
                jt_creator.IncludePmi = JtCreator.PmiOption.PartAndAsm;
                jt_creator.OutputJtFile = filename;
                jt_creator.ConfigFile = ConfigFile;
                jt_creator.LighweightLabel = "JT_Facet";
                jt_creator.JtParts = true;
                jt_creator.AutolowLod = true;
                jt_creator.AsmStructure = true;
                jt_creator.PreciseGeom = true;

                NXObject nXObject1 = jt_creator.Commit();

                // Reached only if Commit did not throw; if the move fails, the catch logs it and
                // the method returns false.
                File.Move(filename, jtFile);

                return true;

            } catch(Exception ex) {
                PubTools.ShowListingWindow("ExportJt2Go " + jtFile + ex.Message);
            } finally {
                // Runs after both the return-true path and the failure path, so the creator is
                // released either way.
                jt_creator?.Destroy();
            }



            return false;
        }

        /// <summary>
        /// 导出STEP214格式
        /// </summary>
        /// <param name="body"></param>
        /// <param name="stpFile">目标路径</param>
        /// <returns></returns>
        public static Boolean ExportStep214(NXObject body, string stpFile) {
            return ExportStep214(new NXObject[] { body }, stpFile);
        }


        /// <summary>
        /// 导出STEP214格式
        /// </summary>
        /// <param name="bodys">选择面</param>
        /// <param name="stpFile">目标路径</param>
        /// <returns></returns>
        public static Boolean ExportStep214(NXObject[] bodys, string stpFile) {
            // Deleting the old file first means the File.Exists result at the end reflects only
            // this export.
            if (File.Exists(stpFile)) {
                File.Delete(stpFile);
            }

            Part workPart = Session.GetSession().Parts.Work;

            StepCreator step = null;
            try {
                FileInfo fileInfo = new FileInfo(stpFile);
                // Watches the target's own directory, so any .stp file created or renamed there,
                // not only stpFile, sets the event.
                FileSystemWatcher fsw = new FileSystemWatcher(fileInfo.DirectoryName);

                fsw.Filter = "*.stp";
                fsw.Created += (a, b) => {
                    // Only signals; the handle is disposed once the watcher has been disposed.
                    manual?.Set();
                };
                fsw.Renamed += (a, b) => {
                    manual?.Set();
                };

                // Created before the watcher is enabled, so every event sees this call's handle.
                manual = new ManualResetEvent(false);
                fsw.EnableRaisingEvents = true;

                step = Session.GetSession().DexManager.CreateStepCreator();
                step.OutputFile = stpFile;
                step.SettingsFile = PubTools.GetStepSettingsFilePath();

                step.ExportSelectionBlock.SelectionScope = ObjectSelector.Scope.SelectedObjects;

                step.ObjectTypes.Solids = true;
                step.InputFile = workPart.FullPath;
                Boolean flag1 = step.ExportSelectionBlock.SelectionComp.Add(bodys);

                step.FileSaveFlag = false;
                step.LayerMask = "1-256";




                NXObject nXObject1 = step.Commit();

                // Blocks for at most 180000 ms. A timeout is not treated as an error, and the
                // result is still decided by File.Exists at the end.
                manual.WaitOne(180000); // 等待最大180秒
                fsw.Dispose();
                manual.Dispose();
                Thread.Sleep(500);

                // The side file with the target's name and a .log extension is removed if it
                // exists.
                string log = Path.ChangeExtension(stpFile, ".log");
                if (File.Exists(log)) {
                    File.Delete(log);
                }





            } catch(Exception ex) {
                PubTools.ShowListingWindow("ExportStep214：" + stpFile + ex.Message);
            } finally {
                step?.Destroy();
            }



            // True whenever the target exists, even if the wait timed out or an exception was
            // caught after Commit.
            return File.Exists(stpFile);
        }
    }
}
