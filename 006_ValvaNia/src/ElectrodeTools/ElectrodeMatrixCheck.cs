/*
 * Lets the user pick an electrode object and previews either a rotation about Z around its box
 * centre or a shift along ±X/±Y, then keeps or undoes the change. The object is a solid, or a
 * component when the configuration selects assembly management. ElectrodeMatrixCheckDialog copies
 * its block values into an ElectrodeMatrixCheckData instance and calls Preview after each change.
 * Preview always deletes the previous result first, so at most one preview result exists. Solids
 * are previewed as transformed copies, while components are either moved in place from a saved
 * original matrix or duplicated with AddComponent. On OK the result is kept (a non-copy solid
 * result replaces its source); on any other response it is deleted and a moved component is put
 * back.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
namespace ValvaNia.ElectrodeTools {
    /// <summary>
    /// Holds the selection, the transform settings and the preview result, and does the preview,
    /// delete and restore work; the dialog owns one instance and drives it only through the public
    /// members.
    /// </summary>
    public class ElectrodeMatrixCheckData {
        const int SelectScopeSolid = 1;
        const int SelectScopeComponent = 3;
        UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Read once per instance. It decides for every later call whether components are selected
        /// and moved or solids are selected and copied.
        /// </summary>
        bool isAssembleMode = ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assemble;
        /// <summary>
        /// In assembly mode this holds the picked component's tag rather than a solid body.
        /// </summary>
        public Tag EleSolid { get; set; } = Tag.Null;
        public Component EleComponent { get; set; } = null;
        /// <summary>
        /// Tag of the current preview result; for components it is set only by CreateComponentCopy.
        /// </summary>
        public Tag ResultTag { get; set; } = Tag.Null;
        public Component ResultComponent { get; set; } = null;
        public ChangeCategoryEnum ChangeCategory { get; set; }
        public bool IsPreview { get; set; }
        public bool IsCopy { get; set; }
        /// <summary>
        /// Treated as degrees on the component path, which converts it with PI/180.
        /// </summary>
        public double Angle { get; set; }
        public double Distance { get; set; }
        public DetailedBox EleBox { get; set; }
        public TranslationParameterEnum TranslationParameter { get; set; }
        Drag dragHelper = null;
        /// <summary>
        /// Component transform captured before the first move, flattened row-major into 16 values.
        /// Every component preview is computed from it, so repeated previews replace each other
        /// instead of piling up.
        /// </summary>
        double[] originalComponentMtx16 = null;
        /// <summary>
        /// True while a non-copy preview has moved the real component away from its saved place;
        /// RestoreComponentPosition acts only while it is set.
        /// </summary>
        bool isComponentMoved = false;
        public bool IsComponentMoved { get { return isComponentMoved; } }
        /// <summary>
        /// Runs a single-object selection dialog limited to solids or components by mode, stores
        /// the pick, and builds the bounding box later used for the pivot. With no pick, EleSolid
        /// keeps its value and EleBox is not rebuilt.
        /// </summary>
        public void SelectSolid(string message, string title) {
            int resp = 0;
            Tag selObjs = Tag.Null;
            double[] initPoint = new double[] { 100, 20, 30 };
            // Custom UI access is locked around the selection and released in finally, so an
            // exception from the dialog cannot leave it locked.
            ufs.Ui.LockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
            try {
                Tag cursor;
                if (!isAssembleMode) { 
                    UFUi.SelInitFnT selectionMask = MaskForSolid;
                    ufs.Ui.SelectWithSingleDialog(message, title, SelectScopeSolid, selectionMask, System.IntPtr.Zero, out resp, out selObjs, initPoint, out cursor);
                    EleSolid = selObjs;
                }
                else {
                    UFUi.SelInitFnT selectionMask = MaskForComponent;
                    ufs.Ui.SelectWithSingleDialog(message, title, SelectScopeComponent, selectionMask, System.IntPtr.Zero, out resp, out selObjs, initPoint, out cursor);
                    if (selObjs != Tag.Null) {
                        EleSolid = selObjs;
                        try {
                            // If the tag does not resolve to a Component, EleComponent stays null,
                            // and Preview then takes the solid path even in assembly mode.
                            EleComponent = NXObjectManager.Get(selObjs) as Component;
                        }
                        catch (Exception) {
                            EleComponent = null;
                        }
                    }
                }
            }
            finally {
                ufs.Ui.UnlockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
            }
            // With nothing picked there is no highlight change and no box, and the caller's
            // Tag.Null check ends the command.
            if (EleSolid == Tag.Null) return;
            // Turns off the highlight that the selection left on the picked object.
            ufs.Disp.SetHighlight(EleSolid, 0);
            // The box supplies the WCS extents from which every preview and restore computes the
            // pivot centre.
            EleBox = new DetailedBox(EleSolid, Tag.Null);
        }
        /// <summary>
        /// Selection init callback: clears the mask, enables only solid bodies, and registers a
        /// filter that accepts every candidate.
        /// </summary>
        private int MaskForSolid(System.IntPtr select_, System.IntPtr userdata) {
            int mask_triples = 1;
            UFUi.Mask[] mask_array = new UFUi.Mask[mask_triples];
            UFUi.SelFilterFnT selectionMask = FilterProc;
            mask_array[0].object_type = UFConstants.UF_solid_type;
            mask_array[0].object_subtype = 0;
            mask_array[0].solid_type = 0;
            ufs.Ui.SetSelMask(select_, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, mask_triples, mask_array);
            ufs.Ui.SetSelProcs(select_, selectionMask, null, userdata);
            return UFConstants.UF_UI_SEL_SUCCESS;
        }
        private int FilterProc(Tag _object, int[] type, System.IntPtr user_data, System.IntPtr select_) {
            return UFConstants.UF_UI_SEL_ACCEPT;
        }
        /// <summary>
        /// Same as MaskForSolid, except that only components are enabled.
        /// </summary>
        private int MaskForComponent(System.IntPtr select_, System.IntPtr userdata) {
            int mask_triples = 1;
            UFUi.Mask[] mask_array = new UFUi.Mask[mask_triples];
            UFUi.SelFilterFnT selectionMask = FilterProc;
            mask_array[0].object_type = UFConstants.UF_component_type;
            mask_array[0].object_subtype = 0;
            mask_array[0].solid_type = 0;
            ufs.Ui.SetSelMask(select_, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, mask_triples, mask_array);
            ufs.Ui.SetSelProcs(select_, selectionMask, null, userdata);
            return UFConstants.UF_UI_SEL_SUCCESS;
        }
        /// <summary>
        /// Rebuilds the preview from scratch. The old result is always removed first, and nothing
        /// more happens when preview is off or no object or box exists. The pivot is the box centre
        /// in the WCS, e.g. WcsMinX 5 and WcsLength 20 give centerX 15.
        /// </summary>
        public void Preview() {
            DelResult();
            if (!IsPreview) return;
            if (EleSolid == Tag.Null || EleBox == null) return;
            double centerX = EleBox.WcsMinX + EleBox.WcsLength / 2.0;
            double centerY = EleBox.WcsMinY + EleBox.WcsWidth / 2.0;
            if (isAssembleMode && EleComponent != null) {
                PreviewComponentMove(centerX, centerY);
            } else {
                PreviewSolidMove(centerX, centerY);
            }
        }
        /// <summary>
        /// Makes a transformed copy of the solid through TransformObject and records the first copy
        /// as ResultTag. A zero translation distance makes no copy.
        /// </summary>
        void PreviewSolidMove(double x, double y) {
            TransformObject transformObject = new TransformObject(new Tag[] { EleSolid }, TransformObject.TransTypeEnum.copy, 0);
            if (ChangeCategory == ChangeCategoryEnum.Rotation) {
                // Rotation is about the axis through (x, y, 0) parallel to Z.
                if (transformObject.Rotation(new double[] { x, y, 0 }, new double[] { 0, 0, 1 }, Angle)) ResultTag = transformObject.CopiesTags[0];
            }
            else {
                if (Distance == 0) return;
                // Each direction becomes a vector of length Distance along ±X or ±Y, e.g. nY with
                // Distance 5 gives (0, -5, 0).
                double[] direction = new double[] { };
                switch (TranslationParameter) {
                    case TranslationParameterEnum.X:
                        direction = new double[] { Distance, 0, 0 };
                        break;
                    case TranslationParameterEnum.Y:
                        direction = new double[] { 0, Distance, 0 };
                        break;
                    case TranslationParameterEnum.nX:
                        direction = new double[] { -Distance, 0, 0 };
                        break;
                    case TranslationParameterEnum.nY:
                        direction = new double[] { 0, -Distance, 0 };
                        break;
                }
                if (transformObject.MoveCopy(direction)) ResultTag = transformObject.CopiesTags[0];
            }
        }
        /// <summary>
        /// Saves the original transform on first use and derives the target from it. It then either
        /// moves the real component to the target or adds a copy there, depending on IsCopy.
        /// </summary>
        void PreviewComponentMove(double centerX, double centerY) {
            Part workPart = NXOpen.Session.GetSession().Parts.Work;
            EnsureOriginalPositionSaved();
            double[] targetMtx16 = CalculateTargetMatrix(centerX, centerY);
            // A null target means a zero translation distance, so a component moved by an earlier
            // preview is returned to its saved matrix.
            if (targetMtx16 == null) {
                if (!IsCopy && isComponentMoved && originalComponentMtx16 != null) {
                    MoveComponentDirect(originalComponentMtx16);
                    isComponentMoved = false;
                }
                return;
            }
            if (IsCopy) {
                CreateComponentCopy(workPart, targetMtx16);
            } else {
                MoveComponentDirect(targetMtx16);
                isComponentMoved = true;
            }
        }
        /// <summary>
        /// Captures the transform only when none is saved; after ResetPreviewState the next preview
        /// captures the component's position at that moment.
        /// </summary>
        void EnsureOriginalPositionSaved() {
            if (originalComponentMtx16 == null) {
                double[] point = new double[3];
                double[] csys = new double[9];
                double[,] currentXfm = new double[4, 4];
                string partName;
                string part_occ_name;
                string ref_set;
                ufs.Assem.AskComponentData(EleComponent.Tag, out partName, out part_occ_name, out ref_set, point, csys, currentXfm);
                originalComponentMtx16 = new double[16];
                for (int i = 0; i < 4; i++) {
                    for (int j = 0; j < 4; j++) {
                        // Row-major flatten: element [i,j] goes to index i*4+j, so the translation
                        // entries [0,3], [1,3] and [2,3] land at indices 3, 7 and 11.
                        originalComponentMtx16[i * 4 + j] = currentXfm[i, j];
                    }
                }
            }
        }
        /// <summary>
        /// Returns a fresh 16-value target built from the saved original, or null when there is no
        /// original or the translation distance is zero.
        /// </summary>
        double[] CalculateTargetMatrix(double centerX, double centerY) {
            if (originalComponentMtx16 == null) return null;
            double[] targetMtx16 = new double[16];
            Array.Copy(originalComponentMtx16, targetMtx16, 16);
            if (ChangeCategory == ChangeCategoryEnum.Rotation) {
                double radian = Angle * (Math.PI / 180.0);
                double cos = Math.Cos(radian);
                double sin = Math.Sin(radian);
                // Rotation about Z through (centerX, centerY); the last column keeps the centre
                // fixed. Example: 90° with centre (10, 0) gives cos 0, sin 1 and offsets (10,
                // -10), so (10, 0) maps to (0*10 - 1*0 + 10, 1*10 + 0 - 10) = (10, 0).
                double[] rotateMtx16 = {
                    cos, -sin, 0, centerX * (1 - cos) + centerY * sin,
                    sin,  cos, 0, centerY * (1 - cos) - centerX * sin,
                    0,    0,   1, 0,
                    0,    0,   0, 1
                };
                // The rotation is the left operand, so it acts on the already placed component and
                // not in its local frame.
                ufs.Mtx4.Multiply(rotateMtx16, originalComponentMtx16, targetMtx16);
            } else {
                if (Distance == 0) return null;
                double dx = 0, dy = 0;
                switch (TranslationParameter) {
                    case TranslationParameterEnum.X:
                        dx = Distance;
                        break;
                    case TranslationParameterEnum.Y:
                        dy = Distance;
                        break;
                    case TranslationParameterEnum.nX:
                        dx = -Distance;
                        break;
                    case TranslationParameterEnum.nY:
                        dy = -Distance;
                        break;
                }
                // Only the X and Y translation entries change, and the rotation block and Z stay
                // as in the original. For example, X with Distance 5 adds 5 at index 3.
                targetMtx16[3] = originalComponentMtx16[3] + dx;
                targetMtx16[7] = originalComponentMtx16[7] + dy;
            }
            return targetMtx16;
        }
        /// <summary>
        /// Creates the Drag helper once from the work part and the saved original matrix, and
        /// reuses it for every later direct move until ResetPreviewState drops it.
        /// </summary>
        void MoveComponentDirect(double[] targetMtx16) {
            Part workPart = NXOpen.Session.GetSession().Parts.Work;
            if (dragHelper == null && originalComponentMtx16 != null) {
                dragHelper = new Drag(workPart, originalComponentMtx16);
            }
            if (dragHelper != null) {
                dragHelper.Move(EleComponent, targetMtx16);
            }
        }
        /// <summary>
        /// Adds a new instance of the electrode's prototype part at the target placement and copies
        /// its ElectrodeAttribute onto it. Errors are shown in a message box instead of being
        /// thrown.
        /// </summary>
        void CreateComponentCopy(NXOpen.Part workPart, double[] targetMtx16) {
            try {
                NXOpen.Part component_part = EleComponent.Prototype as NXOpen.Part;
                if (component_part == null) {
                    UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ElectrodeMatrixCheckRes.Failed_to_get_component_prototype);
                    return;
                }
                // Uses the full path when there is one, otherwise the part name.
                string partName = component_part.FullPath;
                if (string.IsNullOrEmpty(partName)) {
                    partName = component_part.Name;
                }
                string refSet = EleComponent.ReferenceSet;
                if (string.IsNullOrEmpty(refSet)) {
                    // With no reference set on the source, the whole part is used.
                    refSet = "Entire Part";
                }
                NXOpen.Matrix3x3 orientation = new NXOpen.Matrix3x3();
                // The Matrix3x3 rows are filled from the columns of the 3x3 block, e.g. Xx, Xy and
                // Xz come from indices 0, 4 and 8.
                orientation.Xx = targetMtx16[0];
                orientation.Xy = targetMtx16[4];
                orientation.Xz = targetMtx16[8];
                orientation.Yx = targetMtx16[1];
                orientation.Yy = targetMtx16[5];
                orientation.Yz = targetMtx16[9];
                orientation.Zx = targetMtx16[2];
                orientation.Zy = targetMtx16[6];
                orientation.Zz = targetMtx16[10];
                // The position is the translation column of the target matrix.
                NXOpen.Point3d absolutePosition = new NXOpen.Point3d(targetMtx16[3], targetMtx16[7], targetMtx16[11]);
                string instance_name = EleComponent.Name;
                if (string.IsNullOrEmpty(instance_name)) {
                    instance_name = component_part.Name;
                }
                string option = instance_name;
                NXOpen.Assemblies.ComponentAssembly comp = workPart.ComponentAssembly;
                NXOpen.PartLoadStatus status;
                NXOpen.Assemblies.Component result = comp.AddComponent(partName, refSet, option, absolutePosition, orientation, -1, out status);
                if (result != null) {
                    ResultComponent = result;
                    ResultTag = result.Tag;
                    try {
                        // If the attribute copy fails, the failure is ignored and the new
                        // component is kept without it.
                        var property = PropertyTool.GetProperty<ElectrodeAttribute>(EleComponent);
                        PropertyTool.SetProperty(property, result);
                    }
                    catch (Exception) {
                    }
                }
            }
            catch (System.Exception ex) {
                UI.GetUI().NXMessageBox.Show("Error", NXMessageBox.DialogType.Error, ElectrodeMatrixCheckRes.Failed_to_copy_component + ex.Message + ex.StackTrace);
            }
        }
        /// <summary>
        /// Removes the current preview result: in assembly mode the copied component, otherwise the
        /// copied solid tag. Each is nulled after deletion so a second call does nothing, and
        /// exceptions are swallowed.
        /// </summary>
        public void DelResult() {
            try {
                if (isAssembleMode) {
                    if (ResultComponent != null) {
                        Part workPart = NXOpen.Session.GetSession().Parts.Work;
                        NXOpen.Assemblies.ComponentAssembly comp = workPart.ComponentAssembly;
                        comp.RemoveComponent(ResultComponent);
                        ResultComponent = null;
                    }
                } else {
                    if (ResultTag != Tag.Null) {
                        ufs.Obj.DeleteObject(ResultTag);
                        ResultTag = Tag.Null;
                    }
                }
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Deletes the source once a result stands in its place. Outside assembly mode that is the
        /// source solid; in assembly mode it is the source component, and only when copy mode
        /// produced a result component. Exceptions are swallowed.
        /// </summary>
        public void DelOriginalTags() {
            try {
                if (isAssembleMode && EleComponent != null) {
                    if (IsCopy) {
                        if (ResultComponent != null) {
                            Part workPart = NXOpen.Session.GetSession().Parts.Work;
                            NXOpen.Assemblies.ComponentAssembly comp = workPart.ComponentAssembly;
                            comp.RemoveComponent(EleComponent);
                        }
                    }
                } else {
                    ufs.Obj.DeleteObject(EleSolid);
                }
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Undoes a non-copy component move by applying the inverse of the current settings to the
        /// component's present transform. Angle, Distance and direction must therefore still match
        /// the last applied preview.
        /// </summary>
        public void RestoreComponentPosition() {
            if (!isAssembleMode || EleComponent == null) return;
            if (!isComponentMoved) return;
            try {
                Part workPart = NXOpen.Session.GetSession().Parts.Work;
                double[] point = new double[3];
                double[] csys = new double[9];
                double[,] currentXfm = new double[4, 4];
                string partName;
                string part_occ_name;
                string ref_set;
                ufs.Assem.AskComponentData(EleComponent.Tag, out partName, out part_occ_name, out ref_set, point, csys, currentXfm);
                double[] currentMtx16 = new double[16];
                for (int i = 0; i < 4; i++) {
                    for (int j = 0; j < 4; j++) {
                        currentMtx16[i * 4 + j] = currentXfm[i, j];
                    }
                }
                double centerX = EleBox.WcsMinX + EleBox.WcsLength / 2.0;
                double centerY = EleBox.WcsMinY + EleBox.WcsWidth / 2.0;
                if (ChangeCategory == ChangeCategoryEnum.Rotation) {
                    // Builds the same pivot matrix with -Angle, e.g. 90° becomes -90°, so the
                    // component rotates back around the same box centre.
                    double reverseAngle = -Angle * (Math.PI / 180.0);
                    double cos = Math.Cos(reverseAngle);
                    double sin = Math.Sin(reverseAngle);
                    double[] rotateMtx16 = {
                        cos, -sin, 0, centerX * (1 - cos) + centerY * sin,
                        sin,  cos, 0, centerY * (1 - cos) - centerX * sin,
                        0,    0,   1, 0,
                        0,    0,   0, 1
                    };
                    double[] restoredMtx16 = new double[16];
                    ufs.Mtx4.Multiply(rotateMtx16, currentMtx16, restoredMtx16);
                    // A new Drag starting from the current placement is used here, not dragHelper.
                    var drag = new Drag(workPart, currentMtx16);                    
                    drag.Move(EleComponent, restoredMtx16);
                } else {
                    if (Distance != 0) {
                        // Signs are opposite to CalculateTargetMatrix, e.g. nX with Distance 5
                        // adds +5 to X.
                        double reverseDx = 0, reverseDy = 0;
                        switch (TranslationParameter) {
                            case TranslationParameterEnum.X:
                                reverseDx = -Distance;
                                break;
                            case TranslationParameterEnum.Y:
                                reverseDy = -Distance;
                                break;
                            case TranslationParameterEnum.nX:
                                reverseDx = Distance;
                                break;
                            case TranslationParameterEnum.nY:
                                reverseDy = Distance;
                                break;
                        }
                        double[] restoredMtx16 = new double[16];
                        Array.Copy(currentMtx16, restoredMtx16, 16);
                        restoredMtx16[3] += reverseDx;
                        restoredMtx16[7] += reverseDy;
                        var drag = new Drag(workPart, currentMtx16);
                        drag.Move(EleComponent, restoredMtx16);
                    }
                }
                // Reached only when no exception occurred; after a failure the flag stays set.
                isComponentMoved = false;
            } catch (Exception) {
            }
        }
        /// <summary>
        /// Forgets the saved original and the drag helper, so the next component preview starts
        /// from wherever the component is now. The component itself is not moved.
        /// </summary>
        public void ResetPreviewState() {
            dragHelper = null;
            isComponentMoved = false;
            originalComponentMtx16 = null;
        }
    }
    /// <summary>
    /// Block Styler dialog that copies user settings into Data and triggers its previews; all
    /// geometry work is done by Data.
    /// </summary>
    public class ElectrodeMatrixCheckDialog : DialogBase {
        #region  控件
        NXOpen.BlockStyler.Enumeration enumChangeCategory;
        NXOpen.BlockStyler.Toggle togglePreview;
        NXOpen.BlockStyler.Toggle toggleIsCopy;
        NXOpen.BlockStyler.Group groupRotation;
        NXOpen.BlockStyler.IntegerBlock integerAngle;
        NXOpen.BlockStyler.Group groupTranslation;
        NXOpen.BlockStyler.DoubleBlock doubleDistance;
        NXOpen.BlockStyler.Enumeration enumDirection;
        #endregion
        #region  生成对话框
        /// <summary>
        /// Needs an open work part and asks for the object before the dialog is shown. On OK it
        /// keeps the result; on any other response it deletes the result and restores a moved
        /// component.
        /// </summary>
        public static void ElectrodeMatrixCheckDialogInstance() {
            if (NXOpen.Session.GetSession().Parts.Work == null) {
                UI.GetUI().NXMessageBox.Show(ElectrodeMatrixCheckRes.Error, NXMessageBox.DialogType.Error, ElectrodeMatrixCheckRes.Please_open_a_PartFile);
                return;
            }
            try {
                ElectrodeMatrixCheckDialog dialog = new ElectrodeMatrixCheckDialog();
                dialog.Data.SelectSolid(ElectrodeMatrixCheckRes.Please_select_a_solid, ElectrodeMatrixCheckRes.Select_solid);
                if (dialog.Data.EleSolid == Tag.Null) return;
                try {
                    if (dialog.Show() == NXOpen.Selection.Response.Ok) {
                        // With preview off nothing has been built yet, so OK forces one preview to
                        // produce the result.
                        if (!dialog.Data.IsPreview) {
                            dialog.Data.IsPreview = true;
                            dialog.Data.Preview();
                        }
                        // Only outside copy mode and with a result: the source is deleted so the
                        // result replaces it.
                        if (!dialog.Data.IsCopy && dialog.Data.ResultTag != Tag.Null) dialog.Data.DelOriginalTags();
                    } else {
                        dialog.Data.DelResult();
                        if (!dialog.Data.IsCopy) {
                            dialog.Data.RestoreComponentPosition();
                        }
                    }
                } catch (Exception ex) {
                    UI.GetUI().NXMessageBox.Show(ElectrodeMatrixCheckRes.Error, NXMessageBox.DialogType.Error, ex.ToString());
                } finally {
                    // Dispose runs even when handling the response throws.
                    dialog.Dispose();
                }
            } catch (Exception ex) {
                UI.GetUI().NXMessageBox.Show(ElectrodeMatrixCheckRes.Error, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion
        public ElectrodeMatrixCheckDialog() {
            Data = new ElectrodeMatrixCheckData();
        }
        protected override byte[] DlxResource => global::PelvaLio.Properties.Resources.ElectrodeMatrixCheckDialog;
        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeMatrixCheckRes.ResourceManager;
        public ElectrodeMatrixCheckData Data { get; set; }
        /// <summary>
        /// Does nothing and returns 0; the work happens in update_cb and after the dialog closes.
        /// </summary>
        public override int apply_cb() {
            return 0;
        }
        /// <summary>
        /// After the dialog appears, the category labels are replaced with display names for
        /// ChangeCategoryEnum. Every block value is then copied into Data before the first preview,
        /// so Data matches the initial dialog state.
        /// </summary>
        public override void dialogShown_cb() {
            try {
                string[] anOption = PubClass.GetEnumDisplayOptions(typeof(ChangeCategoryEnum));
                enumChangeCategory.GetProperties().SetEnumMembers("Value", anOption);
                ChangeCategoryChange();
                Data.IsPreview = togglePreview.GetProperties().GetLogical("Value");
                // The angle block is an integer block, so only whole degrees reach Data.
                Data.Angle = integerAngle.GetProperties().GetInteger("Value");
                Data.Distance = doubleDistance.GetProperties().GetDouble("Value");
                Data.TranslationParameter = (TranslationParameterEnum)enumDirection.GetProperties().GetEnum("Value");
                Data.IsCopy = toggleIsCopy.GetProperties().GetLogical("Value");
                Data.Preview();
            } catch (Exception) {
                throw;
            }
        }
        /// <summary>
        /// Looks up blocks by their dialog IDs and fills both enumerations with index 0 selected;
        /// dialogShown_cb later replaces the category labels.
        /// </summary>
        public override void initialize_cb() {
            try {
                enumChangeCategory = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumChangeCategory");
                togglePreview = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePreview");
                toggleIsCopy = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleIsCopy");
                groupRotation = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupRotation");
                integerAngle = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerAngle");
                groupTranslation = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupTranslation");
                doubleDistance = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDistance");
                enumDirection = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumDirection");
                string[] anOption = new string[] { "旋转", "平移" };
                enumChangeCategory.GetProperties().SetEnumMembers("Value", anOption);
                enumChangeCategory.GetProperties().SetEnum("Value", 0);
                // The selected index is cast straight to TranslationParameterEnum in update_cb, so
                // this label order has to follow that enum's order.
                string[] dirOptions = new string[] { "X", "Y", "-X", "-Y" };
                enumDirection.GetProperties().SetEnumMembers("Value", dirOptions);
                enumDirection.GetProperties().SetEnum("Value", 0);
            } catch (Exception writeDialog) {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, writeDialog.ToString());
            }
        }
        /// <summary>
        /// Handles one changed block: updates the matching Data field and, when preview is on,
        /// previews again.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block) {
            try {
                if (block == enumChangeCategory) {
                    ChangeCategoryChange();
                    if (Data.IsPreview) Data.Preview();
                } else if (block == togglePreview) {
                    Data.IsPreview = togglePreview.GetProperties().GetLogical("Value");
                    if (Data.IsPreview) {
                        Data.Preview();
                    } else {
                        // Turning preview off removes the result, puts a moved component back and
                        // clears the saved state.
                        Data.DelResult();
                        if (!Data.IsCopy) {
                            Data.RestoreComponentPosition();
                        }
                        Data.ResetPreviewState();
                    }
                } else if (block == toggleIsCopy) {
                    // The new value is stored only after the old preview is removed and a moved
                    // component is restored under the old IsCopy, because restore acts only for
                    // non-copy moves.
                    bool newIsCopy = toggleIsCopy.GetProperties().GetLogical("Value");
                    Data.DelResult();
                    if (!Data.IsCopy && Data.IsComponentMoved) {
                        Data.RestoreComponentPosition();
                    }
                    Data.IsCopy = newIsCopy;
                    Data.ResetPreviewState();
                    if (Data.IsPreview) Data.Preview();
                } else if (block == integerAngle) {
                    Data.Angle = integerAngle.GetProperties().GetInteger("Value");
                    if (Data.IsPreview) Data.Preview();
                } else if (block == doubleDistance) {
                    Data.Distance = doubleDistance.GetProperties().GetDouble("Value");
                    if (Data.IsPreview) Data.Preview();
                } else if (block == enumDirection) {
                    Data.TranslationParameter = (TranslationParameterEnum)enumDirection.GetProperties().GetEnum("Value");
                    if (Data.IsPreview) Data.Preview();
                }
            } catch (Exception ex) {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Index 0 shows the rotation group and hides the translation group; any other index does
        /// the reverse. The index is cast straight to ChangeCategoryEnum.
        /// </summary>
        void ChangeCategoryChange() {
            int value = enumChangeCategory.GetProperties().GetEnum("Value");
            if (value == 0) {
                groupTranslation.Show = false;
                groupRotation.Show = true;
            } else {
                groupTranslation.Show = true;
                groupRotation.Show = false;
            }
            Data.ChangeCategory = (ChangeCategoryEnum)value;
        }
    }
}
