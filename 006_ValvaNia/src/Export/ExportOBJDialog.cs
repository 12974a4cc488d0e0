/*
 * Block Styler dialog that exports NX geometry to an OBJ file. The source is either the part on
 * display or a PRT chosen on disk, and the export covers either the whole part or only picked
 * objects. Main shows the dialog and, whatever happens, restores the display part and disposes the
 * dialog. The callbacks keep the controls in step: source and scope decide which blocks are shown
 * or enabled, a PRT chosen for picking is opened as the display part, the destination folder
 * follows the source until the user changes it, and the tolerance is rescaled on unit changes.
 * apply_cb validates all inputs, converts the tolerance to millimetres and hands off to
 * ExportNXObject.
 */
using System;
using System.IO;
using PelvaLio;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using static NXOpen.Selection;
using NXOpen.UF;
using NXOpen.Utilities;
using UI = NXOpen.UI;

namespace ValvaNia.Export
{
    public sealed class ExportOBJDialog : DialogBase
    {
        /// <summary>
        /// Value 1 means a PRT file on disk; any other value means the part on display. Every
        /// branch below tests for 1.
        /// </summary>
        private Enumeration sourceMode;
        private FileSelection sourceFile;
        /// <summary>
        /// Value 1 exports only the objects in selectedObjects; any other value exports the whole
        /// part.
        /// </summary>
        private Enumeration exportScope;
        private NXOpen.BlockStyler.SelectObject selectedObjects;
        private Enumeration outputUnit;
        private DoubleBlock chordalTolerance;
        private DoubleBlock angularTolerance;
        private Label chordalToleranceUnitLabel;
        private FolderSelection destinationFolder;
        private Toggle flattenAssembly;
        private Enumeration exportCoordinateSystem;
        /// <summary>
        /// The unit the chordal tolerance is currently shown in, kept so a unit change can rescale
        /// the number already entered.
        /// </summary>
        private ObjLengthUnit displayedUnit;
        private bool unitInitialized;
        private Part initialDisplay;
        private Part initialWork;
        /// <summary>
        /// True while a PRT opened by SyncSelectionSource is on display. RestoreInitialDisplay
        /// checks it to know there is something to undo.
        /// </summary>
        private bool selectionSourceOpened;
        /// <summary>
        /// Set once the user picks a folder other than the computed default. From then on the
        /// default no longer overwrites their choice.
        /// </summary>
        private bool destinationFolderCustomized;
        private string defaultDestinationFolder;

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ExportOBJDialog;

        protected override System.Resources.ResourceManager DlxLableResource => null;

        /// <summary>
        /// Restoring the initial display in finally, before Dispose, undoes a part opened for
        /// picking even when Show throws. The inner finally still disposes the dialog if the
        /// restore itself fails.
        /// </summary>
        public static void Main()
        {
            ExportOBJDialog dialog = null;
            try
            {
                dialog = new ExportOBJDialog();
                dialog.Show();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("导出OBJ", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                if (dialog != null)
                {
                    try
                    {
                        dialog.RestoreInitialDisplay();
                    }
                    finally
                    {
                        dialog.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Block ids must match the dlx layout. If any lookup returns null, the dialog fails at
        /// this point instead of failing later on a null block.
        /// </summary>
        public override void initialize_cb()
        {
            sourceMode = (Enumeration)theDialog.TopBlock.FindBlock("enum01");
            sourceFile = (FileSelection)theDialog.TopBlock.FindBlock("nativeFileBrowser0");
            exportScope = (Enumeration)theDialog.TopBlock.FindBlock("enum02");
            selectedObjects = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
            outputUnit = (Enumeration)theDialog.TopBlock.FindBlock("enum03");
            chordalTolerance = (DoubleBlock)theDialog.TopBlock.FindBlock("double0");
            angularTolerance = (DoubleBlock)theDialog.TopBlock.FindBlock("double01");
            chordalToleranceUnitLabel = (Label)theDialog.TopBlock.FindBlock("label0");
            destinationFolder = (FolderSelection)theDialog.TopBlock.FindBlock("nativeFolderBrowser0");
            flattenAssembly = (Toggle)theDialog.TopBlock.FindBlock("toggle0");
            exportCoordinateSystem = (Enumeration)theDialog.TopBlock.FindBlock("enum06");

            if (sourceMode == null || sourceFile == null || exportScope == null || selectedObjects == null ||
                outputUnit == null || chordalTolerance == null || angularTolerance == null || chordalToleranceUnitLabel == null ||
                destinationFolder == null || flattenAssembly == null || exportCoordinateSystem == null)
                throw new InvalidOperationException("ExportOBJDialog.dlx 缺少必要的导出块。");

            // The file browser accepts only .prt. Marking the selection Optional lets the dialog
            // apply without a pick in whole-part scope.
            sourceFile.Filter = ".prt";
            selectedObjects.StepStatusAsString = "Optional";
            selectedObjects.GetProperties().SetEnum("SelectMode", 1);
            selectedObjects.SetSelectionFilter(
                SelectionAction.ClearAndEnableSpecific,
                new[] { new MaskTriple(UFConstants.UF_solid_type, 0, UFConstants.UF_UI_SEL_FEATURE_SOLID_BODY), new MaskTriple(UFConstants.UF_solid_type, 0, 20) });
        }

        /// <summary>
        /// The display and work parts are recorded here, before any callback can switch parts, so
        /// these are the ones restored later.
        /// </summary>
        public override void dialogShown_cb()
        {
            initialDisplay = NXOpen.Session.GetSession().Parts.Display;
            initialWork = NXOpen.Session.GetSession().Parts.Work;
            // Both enumerations start at 0: the part on display, and the whole part.
            sourceMode.GetProperties().SetEnum("Value", 0);
            exportScope.GetProperties().SetEnum("Value", 0);
            UpdateSourceControls();
            UpdateScopeControls();
            UpdateUnitLabel();
            // 18 degrees is filled in only when the stored value is 0, so a non-zero value the
            // block already holds is kept.
            if (angularTolerance.GetProperties().GetDouble("Value") == 0)
                angularTolerance.GetProperties().SetDouble("Value", 18.0);
            UpdateDefaultDestinationFolder();
        }

        /// <summary>
        /// Order matters here. Controls are shown or hidden first, then the selection source is
        /// synced, which may open a PRT, and only then is the default folder recomputed. Returns 0
        /// normally and 1 after showing an error.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == sourceMode)
                    UpdateSourceControls();
                if (block == sourceMode || block == sourceFile || block == exportScope)
                {
                    UpdateScopeControls();
                    SyncSelectionSource();
                }
                if (block == sourceMode || block == sourceFile)
                    UpdateDefaultDestinationFolder();
                if (block == destinationFolder)
                {
                    string folder = destinationFolder.GetProperties().GetString("Path");
                    // Picking the default folder itself does not count as customizing, so the
                    // folder still follows later source changes.
                    if (!SameFolder(folder, defaultDestinationFolder))
                        destinationFolderCustomized = true;
                }
                if (block == outputUnit)
                    UpdateUnitLabel();
                return 0;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("导出OBJ", NXMessageBox.DialogType.Error, ex.Message);
                return 1;
            }
        }

        private void UpdateSourceControls()
        {
            bool sourceFromPrt = sourceMode.GetProperties().GetEnum("Value") == 1;
            sourceFile.GetProperties().SetLogical("Show", sourceFromPrt);
        }

        private void UpdateScopeControls()
        {
            selectedObjects.GetProperties().SetLogical("Show",
                exportScope.GetProperties().GetEnum("Value") == 1);
        }

        /// <summary>
        /// Takes the chosen PRT path or the initial display part's path. A missing, blank or
        /// nonexistent path leaves the current folder as it is. For example, source C:\w\p1.prt
        /// gives C:\w.
        /// </summary>
        private void UpdateDefaultDestinationFolder()
        {
            if (destinationFolderCustomized) return;
            string source = sourceMode.GetProperties().GetEnum("Value") == 1
                ? sourceFile.GetProperties().GetString("Path")
                : (initialDisplay == null ? null : initialDisplay.FullPath);
            if (string.IsNullOrWhiteSpace(source) || !File.Exists(source)) return;
            string folder = Path.GetDirectoryName(Path.GetFullPath(source));
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder)) return;
            defaultDestinationFolder = folder;
            if (!SameFolder(destinationFolder.GetProperties().GetString("Path"), folder))
                destinationFolder.GetProperties().SetString("Path", folder);
        }

        /// <summary>
        /// Nulls count as empty, trailing slashes are dropped and case is ignored, so C:\w\ and
        /// c:\W compare equal.
        /// </summary>
        private static bool SameFolder(string first, string second)
        {
            return string.Equals((first ?? string.Empty).TrimEnd('\\', '/'),
                (second ?? string.Empty).TrimEnd('\\', '/'), StringComparison.OrdinalIgnoreCase);
        }

        private void UpdateUnitLabel()
        {
            // Indexed by the unit's integer value. GetSelectedOutputUnit keeps that value within 0
            // to 5, which matches these six labels.
            string[] labels = { "mm", "in", "m", "cm", "ft", "\u03BCm" };
            ObjLengthUnit selectedUnit = GetSelectedOutputUnit();
            double currentValue = chordalTolerance.GetProperties().GetDouble("Value");
            // On the first call with an empty field, this fills in 0.05 mm expressed in the chosen
            // unit, for example 0.005 for a unit whose MillimetersPerUnit is 10. Later unit
            // changes convert the entered value through millimetres: 0.05 at a factor of 1,
            // switched to a factor of 10, becomes 0.05 * 1 / 10 = 0.005. A zero or negative value
            // is left unchanged.
            if (!unitInitialized && currentValue == 0)
                chordalTolerance.GetProperties().SetDouble("Value",
                    0.05 / CurrentPartObjExporter.MillimetersPerUnit(selectedUnit));
            else if (unitInitialized && selectedUnit != displayedUnit && currentValue > 0)
                chordalTolerance.GetProperties().SetDouble("Value",
                    currentValue * CurrentPartObjExporter.MillimetersPerUnit(displayedUnit)
                    / CurrentPartObjExporter.MillimetersPerUnit(selectedUnit));
            chordalToleranceUnitLabel.GetProperties().SetString("Label", labels[(int)selectedUnit]);
            // Recorded after rescaling, so the next change converts from this unit.
            displayedUnit = selectedUnit;
            unitInitialized = true;
        }

        private ObjLengthUnit GetSelectedOutputUnit()
        {
            int unitIndex = outputUnit.GetProperties().GetEnum("Value");
            // Values outside 0..5 are refused before the cast, because both the labels array and
            // the enum cast assume that range.
            if (unitIndex < 0 || unitIndex > 5)
                throw new InvalidOperationException("不支持的OBJ文件单位。");
            return (ObjLengthUnit)unitIndex;
        }

        /// <summary>
        /// The chosen PRT is opened as the display part, so its objects can be picked, only when
        /// scope is selection and the source is a PRT file. In any other state, picks made in such
        /// a file are cleared and the initial display comes back.
        /// </summary>
        private void SyncSelectionSource()
        {
            bool sourceUsesSelection = exportScope.GetProperties().GetEnum("Value") == 1;
            bool sourceFromPrt = sourceMode.GetProperties().GetEnum("Value") == 1;
            // For the display-part source, picking stays enabled in selection scope and is
            // disabled in whole-part scope.
            if (!sourceUsesSelection || !sourceFromPrt)
            {
                if (selectionSourceOpened)
                {
                    selectedObjects.SetSelectedObjects(new TaggedObject[0]);
                    RestoreInitialDisplay();
                }
                selectedObjects.GetProperties().SetLogical("Enable", sourceUsesSelection);
                return;
            }

            string path = sourceFile.GetProperties().GetString("Path");
            // An invalid path disables picking, so no object from a previously opened file can
            // stay selected.
            if (string.IsNullOrWhiteSpace(path) || !File.Exists(path) ||
                !string.Equals(Path.GetExtension(path), ".prt", StringComparison.OrdinalIgnoreCase))
            {
                if (selectionSourceOpened)
                {
                    selectedObjects.SetSelectedObjects(new TaggedObject[0]);
                    RestoreInitialDisplay();
                }
                selectedObjects.GetProperties().SetLogical("Enable", false);
                return;
            }

            path = Path.GetFullPath(path);
            Part displayPart = NXOpen.Session.GetSession().Parts.Display;
            // The PRT is opened only when it is not already on display, so repeated updates with
            // the same path do not reopen it. Earlier picks are cleared first because they belong
            // to another part.
            if (displayPart == null || !string.Equals(displayPart.FullPath, path, StringComparison.OrdinalIgnoreCase))
            {
                selectedObjects.SetSelectedObjects(new TaggedObject[0]);
                PartLoadStatus loadStatus;
                Part openedPart = NXOpen.Session.GetSession().Parts.OpenActiveDisplay(
                    path, DisplayPartOption.AllowAdditional, out loadStatus) as Part;
                if (loadStatus != null) loadStatus.Dispose();
                if (openedPart == null)
                    throw new InvalidOperationException("无法在NX中打开所选PRT文件。");
                // Marks that this dialog changed the display, so RestoreInitialDisplay will undo
                // it.
                selectionSourceOpened = true;
            }
            selectedObjects.GetProperties().SetLogical("Enable", true);
        }

        private void RestoreInitialDisplay()
        {
            // Does nothing unless this dialog switched the display. The work part is reset only
            // when the display is back on the initial part.
            if (!selectionSourceOpened || initialDisplay == null) return;
            NXOpen.Session session = NXOpen.Session.GetSession();
            PartLoadStatus loadStatus;
            if (session.Parts.Display != initialDisplay)
            {
                session.Parts.SetActiveDisplay(initialDisplay, DisplayPartOption.AllowAdditional,
                    PartDisplayPartWorkPartOption.SameAsDisplay, out loadStatus);
                if (loadStatus != null) loadStatus.Dispose();
            }
            if (initialWork != null && session.Parts.Work != initialWork && session.Parts.Display == initialDisplay)
                session.Parts.SetWork(initialWork);
            selectionSourceOpened = false;
        }

        public override int apply_cb()
        {
            string objFile = null;
            try
            {
                Part part = NXOpen.Session.GetSession().Parts.Display;
                bool sourceFromPrt = sourceMode.GetProperties().GetEnum("Value") == 1;
                // With no part on display, only the PRT-file source can proceed.
                if (part == null && !sourceFromPrt) throw new InvalidOperationException("请先打开一个PRT文件。");

                bool selectedOnly = exportScope.GetProperties().GetEnum("Value") == 1;
                ObjLengthUnit length = GetSelectedOutputUnit();
                ObjCoordinateSystem coordinateSystem = (ObjCoordinateSystem)exportCoordinateSystem.GetProperties().GetEnum("Value");
                bool flatten = flattenAssembly.GetProperties().GetLogical("Value");
                if (coordinateSystem != ObjCoordinateSystem.Absolute && coordinateSystem != ObjCoordinateSystem.Work)
                    throw new InvalidOperationException("请选择有效的导出坐标系。");
                double toleranceInDisplayUnits = chordalTolerance.GetProperties().GetDouble("Value");
                // The entered value is in the shown unit, and multiplying by MillimetersPerUnit
                // gives millimetres: 0.005 at a factor of 10 is 0.05 mm. NaN, infinite, zero and
                // negative results are rejected.
                double toleranceMm = toleranceInDisplayUnits * CurrentPartObjExporter.MillimetersPerUnit(length);
                if (double.IsNaN(toleranceMm) || double.IsInfinity(toleranceMm) || toleranceMm <= 0)
                    throw new InvalidOperationException("弦公差必须大于0。");
                double angularToleranceDegrees = angularTolerance.GetProperties().GetDouble("Value");
                // The angle must lie strictly between 0 and 180 degrees.
                if (double.IsNaN(angularToleranceDegrees) || double.IsInfinity(angularToleranceDegrees) ||
                    angularToleranceDegrees <= 0 || angularToleranceDegrees >= 180)
                    throw new InvalidOperationException("角公差必须大于0且小于180度。");

                string outputFolder = destinationFolder.GetProperties().GetString("Path");
                if (string.IsNullOrWhiteSpace(outputFolder) || !Directory.Exists(outputFolder))
                    throw new DirectoryNotFoundException("请选择有效的OBJ导出文件夹。");

                // For the display-part source, the part's own path supplies the output name.
                string sourcePrt = sourceFromPrt ? sourceFile.GetProperties().GetString("Path") : part.FullPath;
                if (sourceFromPrt && (string.IsNullOrWhiteSpace(sourcePrt) ||
                    !string.Equals(Path.GetExtension(sourcePrt), ".prt", StringComparison.OrdinalIgnoreCase) ||
                    !File.Exists(sourcePrt)))
                    throw new FileNotFoundException("请选择有效的现有PRT文件。", sourcePrt);
                // Picking from a PRT requires that PRT to be the display part, as
                // SyncSelectionSource arranges, so the picked objects come from that file.
                if (sourceFromPrt && selectedOnly && (part == null || !string.Equals(
                    Path.GetFullPath(sourcePrt), part.FullPath, StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException("请先从所选PRT文件中选择对象。");
                string objectBaseName = Path.GetFileNameWithoutExtension(sourcePrt);
                // An unsaved part has no file name, so no OBJ name can be built from it.
                if (string.IsNullOrWhiteSpace(objectBaseName))
                    throw new InvalidOperationException("当前PRT尚未命名，请先保存部件。");
                // The output is the folder plus the PRT name with .obj. For example, D:\out and
                // C:\w\p1.prt give D:\out\p1.obj.
                objFile = Path.Combine(outputFolder, objectBaseName + ".obj");

                // There are three paths: picked objects from the part on display, a PRT on disk
                // opened only for the export, or the current display part.
                if (selectedOnly)
                {
                    TaggedObject[] objects = selectedObjects.GetSelectedObjects();
                    if (objects == null || objects.Length == 0)
                        throw new InvalidOperationException("请至少选择一个实体或面。");
                    ExportNXObject.ExportSelectedObjectsToObj(objFile, objects, length, toleranceMm,
                        coordinateSystem, flatten, angularToleranceDegrees);
                }
                else if (sourceFromPrt)
                    ExportExistingPart(sourcePrt, objFile, length, toleranceMm, coordinateSystem, flatten, angularToleranceDegrees);
                else
                    ExportNXObject.ExportCurrentPartToObj(objFile, length, toleranceMm, coordinateSystem, flatten, angularToleranceDegrees);

                // The listing shows the OBJ path and a .faces.csv path derived from it; for
                // example, p1.obj gives p1.faces.csv.
                NXOpen.Session.GetSession().ListingWindow.Open();
                NXOpen.Session.GetSession().ListingWindow.WriteLine("OBJ已导出：" + objFile);
                NXOpen.Session.GetSession().ListingWindow.WriteLine("逐面诊断：" +
                    Path.ChangeExtension(objFile, ".faces.csv"));
                return 0;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("导出OBJ", NXMessageBox.DialogType.Error, ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Makes the PRT the display part for the export only. In finally it puts back the display
        /// and work parts captured on entry, even if opening or exporting fails.
        /// </summary>
        private static void ExportExistingPart(string sourcePath, string objPath, ObjLengthUnit unit,
            double chordalToleranceMm, ObjCoordinateSystem coordinateSystem, bool flattenAssembly,
            double angularToleranceDegrees)
        {
            NXOpen.Session session = NXOpen.Session.GetSession();
            NXOpen.Part originalDisplay = session.Parts.Display;
            NXOpen.Part originalWork = session.Parts.Work;
            try
            {
                PartLoadStatus loadStatus;
                NXOpen.Part sourcePart = session.Parts.OpenActiveDisplay(
                    sourcePath, NXOpen.DisplayPartOption.AllowAdditional, out loadStatus) as NXOpen.Part;
                if (loadStatus != null) loadStatus.Dispose();
                if (sourcePart == null)
                    throw new InvalidOperationException("无法在NX中打开所选PRT文件。");
                ExportNXObject.ExportCurrentPartToObj(objPath, unit, chordalToleranceMm, coordinateSystem,
                    flattenAssembly, angularToleranceDegrees);
            }
            finally
            {
                // The display is restored first, and the work part is reset only when the display
                // is back on the original.
                if (originalDisplay != null && session.Parts.Display != originalDisplay)
                {
                    PartLoadStatus restoreStatus;
                    session.Parts.SetActiveDisplay(originalDisplay, NXOpen.DisplayPartOption.AllowAdditional,
                        NXOpen.PartDisplayPartWorkPartOption.SameAsDisplay, out restoreStatus);
                    if (restoreStatus != null) restoreStatus.Dispose();
                }
                if (originalWork != null && session.Parts.Work != originalWork &&
                    session.Parts.Display == originalDisplay)
                    session.Parts.SetWork(originalWork);
            }
        }
    }
}
