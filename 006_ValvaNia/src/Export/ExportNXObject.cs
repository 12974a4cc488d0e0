/*
 * Static entry points for exporting NX geometry to OBJ, JT and STEP 214 files. The OBJ overloads
 * forward to CurrentPartObjExporter, either for the whole current part or for given objects, and
 * each longer overload exposes one more option. The JT and STEP exports first delete any existing
 * target, report exceptions in the listing window and return whether they succeeded. The STEP
 * export shares a static event and a lock with two FileSystemWatcher handlers. The handlers signal
 * the event when a .stp file appears, so the export can stop waiting after Commit without running
 * out the full timeout.
 */
using ValvaNia.Utils;
using NXOpen;
using System;
using System.Threading;

namespace ValvaNia.Export
{
    public static class ExportNXObject
    {
        /// <summary>
        /// The default chordal tolerance is 0.05 mm; unit, coordinate system and the other options
        /// are left to CurrentPartObjExporter's matching overload.
        /// </summary>
        public static void ExportCurrentPartToObj(string objFile, double chordalToleranceMm = 0.05)
        {
            CurrentPartObjExporter.Export(objFile, chordalToleranceMm);
        }

        public static void ExportCurrentPartToObj(string objFile, ObjLengthUnit outputUnit, double chordalToleranceMm)
        {
            CurrentPartObjExporter.Export(objFile, outputUnit, chordalToleranceMm);
        }

        public static void ExportCurrentPartToObj(string objFile, ObjLengthUnit outputUnit,
            double chordalToleranceMm, ObjCoordinateSystem coordinateSystem)
        {
            CurrentPartObjExporter.Export(objFile, outputUnit, chordalToleranceMm, coordinateSystem);
        }

        public static void ExportCurrentPartToObj(string objFile, ObjLengthUnit outputUnit,
            double chordalToleranceMm, ObjCoordinateSystem coordinateSystem, bool flattenAssembly)
        {
            CurrentPartObjExporter.Export(objFile, outputUnit, chordalToleranceMm, coordinateSystem, flattenAssembly);
        }

        public static void ExportCurrentPartToObj(string objFile, ObjLengthUnit outputUnit,
            double chordalToleranceMm, ObjCoordinateSystem coordinateSystem, bool flattenAssembly,
            double angularToleranceDegrees)
        {
            CurrentPartObjExporter.Export(objFile, outputUnit, chordalToleranceMm, coordinateSystem,
                flattenAssembly, angularToleranceDegrees);
        }

        /// <summary>
        /// Uses the same defaults as the whole-part overload but passes selectedObjects through
        /// unchanged. No empty-array check is made here.
        /// </summary>
        public static void ExportSelectedObjectsToObj(string objFile, NXOpen.TaggedObject[] selectedObjects,
            double chordalToleranceMm = 0.05)
        {
            CurrentPartObjExporter.ExportSelected(objFile, selectedObjects, chordalToleranceMm);
        }

        public static void ExportSelectedObjectsToObj(string objFile, NXOpen.TaggedObject[] selectedObjects,
            ObjLengthUnit outputUnit, double chordalToleranceMm)
        {
            CurrentPartObjExporter.ExportSelected(objFile, selectedObjects, outputUnit, chordalToleranceMm);
        }

        public static void ExportSelectedObjectsToObj(string objFile, NXOpen.TaggedObject[] selectedObjects,
            ObjLengthUnit outputUnit, double chordalToleranceMm, ObjCoordinateSystem coordinateSystem)
        {
            CurrentPartObjExporter.ExportSelected(objFile, selectedObjects, outputUnit,
                chordalToleranceMm, coordinateSystem);
        }

        public static void ExportSelectedObjectsToObj(string objFile, NXOpen.TaggedObject[] selectedObjects,
            ObjLengthUnit outputUnit, double chordalToleranceMm, ObjCoordinateSystem coordinateSystem,
            bool flattenAssembly)
        {
            CurrentPartObjExporter.ExportSelected(objFile, selectedObjects, outputUnit,
                chordalToleranceMm, coordinateSystem, flattenAssembly);
        }

        public static void ExportSelectedObjectsToObj(string objFile, NXOpen.TaggedObject[] selectedObjects,
            ObjLengthUnit outputUnit, double chordalToleranceMm, ObjCoordinateSystem coordinateSystem,
            bool flattenAssembly, double angularToleranceDegrees)
        {
            CurrentPartObjExporter.ExportSelected(objFile, selectedObjects, outputUnit,
                chordalToleranceMm, coordinateSystem, flattenAssembly, angularToleranceDegrees);
        }

        #region Jt导出
        /// <summary>
        /// NX2020及以上
        /// </summary>
        public static bool ExportJt2Go(string jtFile)
        {
            // Deleting first means a failed export leaves nothing at jtFile. It also lets the
            // later File.Move succeed, because Move throws when the target exists.
            if (System.IO.File.Exists(jtFile))
            {
                System.IO.File.Delete(jtFile);
            }
            // The JT is written to a uniquely named file in the temp folder and moved into place
            // only after Commit returns, so jtFile appears only for a completed export.
            var exportTemp = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".jt");
            var JtConfig = PubTools.GetJtConfigFile();
            NXOpen.JtCreator theJtCreator1 = null;
            try
            {
                NXOpen.Session theSession = NXOpen.Session.GetSession();
                theJtCreator1 = theSession.PvtransManager.CreateJtCreator();
                // Produces one single-file JT with solid geometry and PMI, precise geometry and
                // assembly structure; further settings come from the config file.
                theJtCreator1.JtfileStructure = NXOpen.JtCreator.FileStructure.Single;
                theJtCreator1.IncludePmi = NXOpen.JtCreator.PmiOption.IncludeSolidModelGeometryAndPmi;
                theJtCreator1.OutputJtFile = exportTemp;
                theJtCreator1.ConfigFile = JtConfig;
                theJtCreator1.LighweightLabel = "JT_Facet";
                theJtCreator1.JtParts = true;
                theJtCreator1.AutolowLod = true;
                theJtCreator1.AsmStructure = true;
                theJtCreator1.PreciseGeom = true;
                theJtCreator1.Commit();
                System.IO.File.Move(exportTemp, jtFile);
                // Returning inside try still runs the finally, so the creator is destroyed on
                // success as well as on failure.
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including one from File.Move, is shown in the listing window, and
                // the method then returns false.
                PubTools.ShowListingWindow("ExportJt2Go " + jtFile + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (theJtCreator1 != null)
                {
                    theJtCreator1.Destroy();
                }
            }
            return false;
        }
        #endregion

        #region 导出STEP
        /// <summary>
        /// Wraps the single object in an array and defers to the array overload.
        /// </summary>
        public static bool ExportStep214(NXOpen.NXObject body, string stpFile)
        {
            return ExportStep214(new NXOpen.NXObject[] { body }, stpFile);
        }
        /// <summary>
        /// 导出主体，STEP 214。NX2020 执行此命令时导出可能卡死，因此监控文件生成事件，生成后结束等待
        /// </summary>
        /// <param name="bodys"></param>
        /// <param name="stpFile"></param>
        public static bool ExportStep214(NXOpen.NXObject[] bodys, string stpFile)
        {
            // The old file is removed so that the final File.Exists check reflects only this
            // export.
            if (System.IO.File.Exists(stpFile))
            {
                System.IO.File.Delete(stpFile);
            }
            var currentPart = NXOpen.Session.GetSession().Parts.Work;
            NXOpen.StepCreator theStepCreator1 = null;
            try
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(stpFile);
                string dirName = fi.DirectoryName;
                // The watcher covers the target's whole folder with a *.stp filter, so a create or
                // rename of any .stp there ends the wait.
                System.IO.FileSystemWatcher watcher = new System.IO.FileSystemWatcher(dirName);
                watcher.Filter = "*.stp";
                watcher.Created += new System.IO.FileSystemEventHandler(FileSystemWatcher_Created);
                watcher.Renamed += new System.IO.RenamedEventHandler(FileSystemWatcher_Renamed);
                watcher.EnableRaisingEvents = true;
                // The event is created unsignalled before Commit; either handler sets it when a
                // matching file event arrives.
                pauseEvent = new ManualResetEvent(false);
                theStepCreator1 = NXOpen.Session.GetSession().DexManager.CreateStepCreator();

                theStepCreator1.OutputFile = stpFile;
                theStepCreator1.SettingsFile = PubTools.GetStepSettingsFilePath();
                // Only the given objects are exported, limited to solids on layers 1 to 256. The
                // input is the work part's file path.
                theStepCreator1.ExportSelectionBlock.SelectionScope = ObjectSelector.Scope.SelectedObjects;
                theStepCreator1.ObjectTypes.Solids = true;
                theStepCreator1.InputFile = currentPart.FullPath;
                theStepCreator1.ExportSelectionBlock.SelectionComp.Add(bodys);
                theStepCreator1.FileSaveFlag = false;
                theStepCreator1.LayerMask = "1-256";
                theStepCreator1.Commit();
                // Waits at most 180 s (180 * 1000 ms). WaitOne's result is ignored, so a timeout
                // continues exactly as a signal does.
                pauseEvent.WaitOne((180 * 1000));
                watcher.Dispose();
                // The event is disposed and cleared under the lock. A handler that fires late then
                // sees null and skips Set instead of touching a disposed event.
                lock (pauseLock)
                {
                    (pauseEvent as IDisposable).Dispose();
                    pauseEvent = null;
                }
                Thread.Sleep(500);
                // The log path changes the file's extension, e.g. C:\a\part.stp becomes
                // C:\a\part.log.
                var stpLogFile = System.IO.Path.ChangeExtension(stpFile, ".log");
                // A .log file beside the output is deleted when present.
                if (System.IO.File.Exists(stpLogFile))
                {
                    System.IO.File.Delete(stpLogFile);
                }
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("ExportStep214：" + stpFile + ex.Message + ex.StackTrace);
            }
            finally
            {
                if (theStepCreator1 != null)
                {
                    theStepCreator1.Destroy();
                }
            }
            // Success is judged only by whether stpFile exists, so an exception raised after the
            // file was written still yields true.
            return System.IO.File.Exists(stpFile);
        }
        #endregion

        #region 控制导出卡死
        /// <summary>
        /// Static state shared by all calls: one event is created for each export and set to null
        /// when that export finishes waiting.
        /// </summary>
        static ManualResetEvent pauseEvent;
        static readonly object pauseLock = new object();
        //NX2020导出Step 214生成stp后NX有概率卡死，通过监控文件生成事件结束等待

        private static void FileSystemWatcher_Renamed(object sender, System.IO.RenamedEventArgs e)
        {
            // This lock pairs with the disposal in ExportStep214, so Set never runs on an event
            // that is being disposed.
            lock (pauseLock)
            {
                if (pauseEvent != null)
                {
                    pauseEvent.Set();
                }
            }
        }
        /// <summary>
        /// Behaves like the rename handler: any matching creation in the watched folder releases
        /// the wait.
        /// </summary>
        private static void FileSystemWatcher_Created(object sender, System.IO.FileSystemEventArgs e)
        {
            lock (pauseLock)
            {
                if (pauseEvent != null)
                {
                    pauseEvent.Set();
                }
            }
        }
        #endregion
    }
}
