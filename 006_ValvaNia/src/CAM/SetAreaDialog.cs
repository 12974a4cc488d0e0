/*
 * Lets the user edit the set of faces that form a CAM operation's cut area, starting from the
 * faces the operation already holds and writing the edited set back on apply. dialogShown_cb reads
 * the existing cut-area faces through a builder chosen by the operation's subtype. update_cb then
 * grows or clears that set from electrode face categories, colour toggles, or picked faces
 * expanded by equal radius or equal colour, and apply_cb writes the set back as the cut area or,
 * for one face-milling strategy, as blank boundaries. The ordered list `faces` and the tag set
 * `selectedFaceTags` are shared state that ReplaceSelectedFaces keeps in step and mirrors into the
 * selection block. initialize_cb must bind the blocks and dialogShown_cb must set WorkPart before
 * apply_cb can work.
 */
using System;
using System.Linq;
using System.Resources;

using PelvaLio;
using GalnoZo.CAM;

using ValvaNia.Base;
using ValvaNia.CAM.Data;

using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.CAM
{
    public class SetAreaDialog : DialogBase
    {
        // ---- fields ----
        private NXOpen.BlockStyler.SelectObject selection0;  // id="selection0"
        private NXOpen.BlockStyler.Group group1;  // id="group1"
        /// <summary>
        /// When on, each newly picked cylindrical face also pulls in electrode cylindrical faces of
        /// the same radius; update_cb clears toggleSameColor whenever this one changes.
        /// </summary>
        private Toggle toggleEqualRadius;  // id="toggleEqualRadius"
        /// <summary>
        /// When on and toggleEqualRadius is off, each newly picked face also pulls in every
        /// electrode CAM face of the same colour.
        /// </summary>
        private Toggle toggleSameColor;  // id="toggleSameColor"
        private Button buttonDelete;  // id="buttonDelete"
        private ScrolledWindow scrolledWindow;  // id="scrolledWindow"
        private Button buttonHorizontal;  // id="buttonHorizontal"
        private Button buttonSteep;  // id="buttonSteep"
        private Button buttonConcave;  // id="buttonConcave"
        private Button buttonAllFaces;  // id="buttonAllFaces"
        private ScrolledWindow scrolledWindow1;  // id="scrolledWindow1"
        private Button buttonVertical;  // id="buttonVertical"
        private Button buttonNonSteep;  // id="buttonNonSteep"
        private Button buttonConvex;  // id="buttonConvex"
        private Button buttonDatumPlan;  // id="buttonDatumPlan"
        private NXOpen.BlockStyler.Group group;  // id="group"
        private ObjectColorPicker colorPicker0;  // id="colorPicker0"
        /// <summary>
        /// toggle0 to toggle4 pair by index with colorPicker0 to colorPicker4 and the configured
        /// top, steep, shallow, vertical and bottom face colours. Turning one on adds matching
        /// faces; turning it off removes nothing.
        /// </summary>
        private Toggle toggle0;  // id="toggle0"
        private ObjectColorPicker colorPicker1;  // id="colorPicker1"
        private Toggle toggle1;  // id="toggle1"
        private ObjectColorPicker colorPicker2;  // id="colorPicker2"
        private Toggle toggle2;  // id="toggle2"
        private ObjectColorPicker colorPicker3;  // id="colorPicker3"
        private Toggle toggle3;  // id="toggle3"
        private ObjectColorPicker colorPicker4;  // id="colorPicker4"
        private Toggle toggle4;  // id="toggle4"

        /// <summary>
        /// Set only while ReplaceSelectedFaces writes into selection0, so update_cb can ignore the
        /// change event that this write may raise instead of treating it as user input.
        /// </summary>
        private bool isUpdatingSelection;

        private OperationItemData OperationItemData { get; set; }
        private NXOpen.CAM.Operation Operation { get; set; }
        private ElectrodeProgramData Electrode { get; set; }
        /// <summary>
        /// Adapter for electrode CamFace collections: a null collection becomes empty and null
        /// CamFace entries are skipped, so a missing DatumPlan adds nothing.
        /// </summary>
        private void UpdateSelectedFaces(System.Collections.Generic.IEnumerable<CamFace> camFaces)
            => UpdateSelectedFaces(camFaces == null ? System.Linq.Enumerable.Empty<Face>() : camFaces.Where(camFace => camFace != null).Select(camFace => camFace.Face));

        /// <summary>
        /// Adds faces to the current set without removing any, keeping the existing order and
        /// appending new faces at the end. Example: faces [A,B] and input [B,C,C,null] normalise to
        /// [B,C]; B is already tagged, C is appended, so the result is [A,B,C].
        /// </summary>
        private void UpdateSelectedFaces(System.Collections.Generic.IEnumerable<Face> newFaces)
        {
            var updatedFaces = new System.Collections.Generic.List<Face>(faces);

            foreach (var face in NormalizeFaces(newFaces))
            {
                // HashSet.Add returns false for a tag already present, which filters out faces
                // already in the set.
                if (selectedFaceTags.Add(face.Tag))
                {
                    updatedFaces.Add(face);
                }
            }

            // Only a real addition rewrites the selection block, so a button whose faces are all
            // selected leaves the UI untouched.
            if (updatedFaces.Count != faces.Count)
            {
                ReplaceSelectedFaces(updatedFaces);
            }
        }

        /// <summary>
        /// Drops null faces and faces with Tag.Null, and keeps only the first face for each tag,
        /// preserving order. A null source yields an empty list. ToList runs the filter at once, so
        /// the local tag set serves this call only.
        /// </summary>
        private static System.Collections.Generic.List<Face> NormalizeFaces(System.Collections.Generic.IEnumerable<Face> source)
        {
            var tags = new System.Collections.Generic.HashSet<Tag>();
            return (source ?? System.Linq.Enumerable.Empty<Face>())
                .Where(face => face != null && face.Tag != Tag.Null && tags.Add(face.Tag))
                .ToList();
        }

        /// <summary>
        /// The only place that rebuilds both `faces` and `selectedFaceTags`, so after it returns
        /// they hold the same tags with no duplicates. When updateSelectionBlock is false, only the
        /// internal state changes.
        /// </summary>
        private void ReplaceSelectedFaces(System.Collections.Generic.IEnumerable<Face> selectedFaces, bool updateSelectionBlock = true)
        {
            faces = NormalizeFaces(selectedFaces);
            selectedFaceTags = new System.Collections.Generic.HashSet<Tag>(faces.Select(face => face.Tag));

            // selection0 is null until initialize_cb binds the blocks; in that case, and when the
            // caller asks, the block is not written.
            if (!updateSelectionBlock || selection0 == null)
            {
                return;
            }

            // The finally clause resets the flag even if SetSelectedObjects throws; a flag left
            // set would make update_cb ignore every later pick.
            isUpdatingSelection = true;
            try
            {
                selection0.SetSelectedObjects(faces.Cast<TaggedObject>().ToArray());
            }
            finally
            {
                isUpdatingSelection = false;
            }
        }

        /// <summary>
        /// Assigned in dialogShown_cb and used by apply_cb to create builders; apply_cb depends on
        /// that earlier call.
        /// </summary>
        private NXOpen.Part WorkPart { get; set; }

        /// <summary>
        /// The cut-area faces in display and write order. AskArea appends to this list directly,
        /// bypassing the tag set, which is why dialogShown_cb calls ReplaceSelectedFaces
        /// afterwards.
        /// </summary>
        private System.Collections.Generic.List<Face> faces = new System.Collections.Generic.List<Face>();
        private System.Collections.Generic.HashSet<Tag> selectedFaceTags = new System.Collections.Generic.HashSet<NXOpen.Tag >();
        private NXOpen.UF.UFSession uFSession = NXOpen.UF.UFSession.GetUFSession();

        /// <summary>
        /// Values compared with the subtype that AskTypeAndSubtype reports for the operation; each
        /// picks which CAM builder type is created. Other subtypes fall through and nothing is
        /// done.
        /// </summary>
        private const int SurfaceContourSubtype = 210;
        private const int FaceMillingSubtype = 261;
        private const int PlanarMillingSubtype = 110;
        private const int CavityMillingSubtype = 260;
        private const int ZLevelMillingSubtype = 263;
        // =========================
        //        构造/属性
        // =========================

        /// <summary>
        /// 构造函数
        /// </summary>
        public SetAreaDialog(ElectrodeProgramData electrode, OperationItemData operationItemData,NXOpen.CAM.Operation operation)
        {
            Electrode = electrode;
            OperationItemData = operationItemData;
            // Every callback uses Operation.Tag, so a null operation is rejected here instead of
            // failing later inside a callback.
            Operation = operation ?? throw new ArgumentNullException(nameof(operation));
            faces.Clear();
        }

        /// <summary>
        /// 响应对话框生成事件
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.SetAreaDialog;

        /// <summary>
        /// 响应对话框生成事件
        /// </summary>
        protected override ResourceManager DlxLableResource => SetAreaRes.ResourceManager;

        /// <summary>
        /// 对话框回调应用按钮方法
        /// </summary>
        /// <returns>错误码:0x0000-执行成功(操作对话框内容成功);0x0001-执行错误(操作对话框内容失败)</returns>
        public override int apply_cb()
        {
            var result = 0;
            try
            {
                // Refuses to apply an empty set and returns 1. The message tells the user to keep
                // at least one face and to remove single faces by deselecting them in the picker.
                if (NormalizeFaces(faces).Count == 0)
                {
                    theUI.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "请至少选择一个区域面；如需删除单张面，请在选面框中取消该面。");
                    return 1;
                }

                // The first out value is the object type and the second is the subtype, so the
                // variable named objectType holds the subtype here. This matches how
                // dialogShown_cb branches on objSubtype.
                uFSession.Obj.AskTypeAndSubtype(Operation.Tag, out var obj_subtype, out var objectType);
                if (objectType == SurfaceContourSubtype)
                {
                    var builder = WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(Operation);

                    SetAreaFaces(builder);
                }
                else if (objectType == FaceMillingSubtype)
                {
                    // For face milling with the FlexibleBndry strategy, the faces become blank
                    // boundaries instead of cut-area geometry, so no builder is created on this
                    // path.
                    if (OperationItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.FlexibleBndry)
                    {
                        // Existing blank boundaries are removed first, so the appended boundaries
                        // replace them instead of accumulating across applies.
                        uFSession.Cambnd.DeleteBoundaries(Operation.Tag, CamGeomType.CamBlank);

                        try
                        {
                            var bound_data = new UFCambnd.BoundaryData();
                            bound_data.boundary_type = CamBoundaryType.CamBoundaryTypeClosed;
                            bound_data.plane_type = 0;
                            bound_data.material_side = CamMaterialSide.CamMaterialSideOutRight;
                            bound_data.ignore_islands = 0; // No
                            // Appends one closed boundary, material on the outer right side and
                            // islands not ignored, for each face in `faces`. A fresh one-element
                            // app-data array is attached to bound_data on every pass.
                            foreach (var face in faces)
                            {
                                var ufApp = new UFCambnd.AppData[1];
                                bound_data.app_data = ufApp;
                                uFSession.Cambnd.AppendBndFromFace(Operation.Tag, CamGeomType.CamBlank, face.Tag, ref bound_data);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Errors on this boundary path are shown but not rethrown, so apply_cb
                            // still returns 0 after a failed boundary write.
                            theUI.NXMessageBox.Show(ElectrodeProgramRes.SetAllPlanes, NXMessageBox.DialogType.Error, "SetEleAllBoundedPlaneBoundary" + Operation.Name + ex.Message + ex.StackTrace);
                        }
                    }
                    else
                    {
                        // Face milling with any other strategy takes the same cut-area path as the
                        // other subtypes.
                        var builder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(Operation);
                        SetAreaFaces(builder);
                    }
                }
                else if (objectType == PlanarMillingSubtype)
                {
                    var planarMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(Operation);

                    SetAreaFaces(planarMillingBuilder);
                }
                else if (objectType == CavityMillingSubtype)
                {
                    var cavityMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                    SetAreaFaces(cavityMillingBuilder);
                }
                else if (objectType == ZLevelMillingSubtype)
                {
                    var zLevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                    SetAreaFaces(zLevelMillingBuilder);
                }
            }
            catch (System.Exception ex)
            {
                // Any other exception, including a null WorkPart or a builder missing a member
                // that SetAreaFaces uses late-bound, makes apply_cb return 1.
                result = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// 对话框回调显示后方法
        /// </summary>
        public override void dialogShown_cb()
        {
            // WorkPart is captured here, after initialize_cb, so apply_cb later builds against the
            // part that was current when the dialog appeared.
            WorkPart = theSession.Parts.Work;

            // Branches on the second out value, the subtype, using the same constants as apply_cb,
            // so the faces read here come from the same builder type that apply_cb writes to.
            uFSession.Obj.AskTypeAndSubtype(Operation.Tag, out var objectType, out var objSubtype);

            try
            {
                if (objSubtype == SurfaceContourSubtype)
                {
                    var builder = WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(Operation);
                    AskArea(builder);
                }
                else if (objSubtype == FaceMillingSubtype)
                {
                    var builder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(Operation);
                    AskArea(builder);
                }
                else if (objSubtype == PlanarMillingSubtype)
                {
                    var builder = WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(Operation);
                    AskArea(builder);
                }
                else if (objSubtype == CavityMillingSubtype)
                {
                    var builder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                    AskArea(builder);
                }
                else if (objSubtype == ZLevelMillingSubtype)
                {
                    var builder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                    AskArea(builder);
                }
                // Deduplicates what AskArea appended, rebuilds the tag set and shows the existing
                // cut-area faces in selection0.
                ReplaceSelectedFaces(faces);
                // 设置colorPicker0的颜色为配置的颜色
                int[] topFaceColorArray = { GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.TopFaceColor };
                // SetValue takes an array, so each configured colour is wrapped in a one-element
                // int array. The toggle branches in update_cb match against these same
                // configuration values.
                colorPicker0.SetValue(topFaceColorArray);

                // 设置colorPicker1的颜色为陡面颜色配置
                int[] steepFaceColorArray = { GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.SteepFaceColor };
                colorPicker1.SetValue(steepFaceColorArray);

                // 设置colorPicker2的颜色为浅面颜色配置
                int[] shallowFaceColorArray = { GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ShallowFaceColor };
                colorPicker2.SetValue(shallowFaceColorArray);

                // 设置colorPicker3的颜色为垂直面颜色配置
                int[] verticalFaceColorArray = { GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.VerticalFaceColor };
                colorPicker3.SetValue(verticalFaceColorArray);

                // 设置colorPicker4的颜色为底面颜色配置
                int[] bottomFaceColorArray = { GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.BottomFaceColor };
                colorPicker4.SetValue(bottomFaceColorArray);
            }
            catch (System.Exception)
            {
                // Any failure, including one while reading the cut area, is reported as the method
                // not being applicable to an area; the colour pickers may then be left unset.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ElectrodeProgramRes.MethodNotApplicableToArea);
            }
        }

        /// <summary>
        /// 响应对话框中控件更改值的事件（initialize_cb）
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // 初始化UI块引用
                selection0 = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
                group1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                toggleEqualRadius = (Toggle)theDialog.TopBlock.FindBlock("toggleEqualRadius");
                toggleSameColor = (Toggle)theDialog.TopBlock.FindBlock("toggleSameColor");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                buttonHorizontal = (Button)theDialog.TopBlock.FindBlock("buttonHorizontal");
                buttonSteep = (Button)theDialog.TopBlock.FindBlock("buttonSteep");
                buttonConcave = (Button)theDialog.TopBlock.FindBlock("buttonConcave");
                buttonAllFaces = (Button)theDialog.TopBlock.FindBlock("buttonAllFaces");
                scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                buttonVertical = (Button)theDialog.TopBlock.FindBlock("buttonVertical");
                buttonNonSteep = (Button)theDialog.TopBlock.FindBlock("buttonNonSteep");
                buttonConvex = (Button)theDialog.TopBlock.FindBlock("buttonConvex");
                buttonDatumPlan = (Button)theDialog.TopBlock.FindBlock("buttonDatumPlan");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                colorPicker0 = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker0");
                toggle0 = (Toggle)theDialog.TopBlock.FindBlock("toggle0");
                colorPicker1 = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker1");
                toggle1 = (Toggle)theDialog.TopBlock.FindBlock("toggle1");
                colorPicker2 = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker2");
                toggle2 = (Toggle)theDialog.TopBlock.FindBlock("toggle2");
                colorPicker3 = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker3");
                toggle3 = (Toggle)theDialog.TopBlock.FindBlock("toggle3");
                colorPicker4 = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker4");
                toggle4 = (Toggle)theDialog.TopBlock.FindBlock("toggle4");
                // The mask limits picking to faces of solid bodies.
                var selectionFilter = new Selection.MaskTriple(UFConstants.UF_solid_type, UFConstants.UF_solid_body_subtype, UFConstants.UF_UI_SEL_FEATURE_ANY_FACE);
                // 设置选择过滤器：选择实体面
                Selection.MaskTriple[] selection0_filter = {selectionFilter};
                // ClearAndEnableSpecific leaves only this mask active, so selection0 yields faces;
                // the OfType<Face> in update_cb drops anything else.
                selection0.SetSelectionFilter(Selection.SelectionAction.ClearAndEnableSpecific, selection0_filter);
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 响应对话框中可更新控件的事件（update_cb）
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // 响应控件改变事件
                if (block == selection0)
                {
                    // Skips the event raised by the program's own write in ReplaceSelectedFaces,
                    // which would otherwise run the expansion again.
                    if (isUpdatingSelection)
                    {
                        return 0;
                    }

                    // 这里始终保留用户已经选中的选面 Block 面；按钮只负责补充新的选择。
                    var blockFaces = NormalizeFaces(selection0.GetSelectedObjects().OfType<Face>());
                    // newFaces holds only the faces the user has just added to the block, so the
                    // radius and colour expansions are not re-run for faces picked earlier.
                    var previousTags = new System.Collections.Generic.HashSet<Tag>(selectedFaceTags);
                    var newFaces = blockFaces.Where(face => !previousTags.Contains(face.Tag)).ToList();
                    // beforeCount is the block's own face count before expansion; the set grows
                    // past it only if expansion finds faces not already in the block.
                    var beforeCount = blockFaces.Count;

                    if (toggleEqualRadius.Value)
                    {
                        foreach (var face in newFaces)
                        {
                            // Only cylindrical picks are expanded; the test is against every face
                            // in Electrode.CylindricalFace, including the pick itself, which
                            // normalisation later removes as a duplicate.
                            if (face.SolidFaceType == Face.FaceType.Cylindrical)
                            {
                                foreach (var cylindrical in Electrode.CylindricalFace)
                                {
                                    var cylindricalParameter = new double[3];
                                    var cylindricalBoxPoints = new double[3];
                                    var cylindricalBox = new double[6];
                                    // AskFaceData fills the same scratch arrays and out variables
                                    // on both calls; only cylindricalRadius and faceRadius are
                                    // compared afterwards.
                                    uFSession.Modl.AskFaceData(cylindrical.NxTag, out int cylindricalType,
                                cylindricalParameter, cylindricalBoxPoints, cylindricalBox, out double cylindricalRadius, out double cylindricalRdata, out int cylindricalNormDir);
                                    uFSession.Modl.AskFaceData(face.Tag, out cylindricalNormDir,
                                    cylindricalParameter, cylindricalBoxPoints, cylindricalBox, out double faceRadius, out cylindricalRdata, out cylindricalType);
                                    // The comparison uses exact double equality. A picked face
                                    // with radius 2.5 matches an electrode cylinder reporting 2.5,
                                    // but not one reporting 2.5000001.
                                    if (cylindricalRadius == faceRadius)
                                    {
                                        blockFaces.Add(cylindrical.Face);

                                    }
                                }
                            }
                        }
                    }
                    else if (toggleSameColor.Value)//相同颜色处理结果
                    {
                        foreach (var face in newFaces)
                        {
                            // Every electrode CAM face whose colour equals the new face's colour
                            // is added, and several new faces may add the same face, so duplicates
                            // are left to NormalizeFaces.
                            foreach (var cylindrical in Electrode.AllCamFaces)
                            {
                                if (cylindrical.Face.Color == face.Color)
                                {
                                    blockFaces.Add(cylindrical.Face);

                                }
                            }
                        }
                    }

                    // Example: the block holds 5 faces and the user picks cylinder X with radius 3
                    // while the electrode has X and Y at radius 3. Raw blockFaces has 7 entries,
                    // normalised 6, and 6 > 5 marks the set as changed.
                    var normalizedFaces = NormalizeFaces(blockFaces);
                    var changed = normalizedFaces.Count > beforeCount;
                    // The internal set always takes the block's content, so deselections take
                    // effect. The block is written back only when expansion added faces, which
                    // avoids a needless rewrite of what the user just picked.
                    ReplaceSelectedFaces(normalizedFaces, changed);
                }
                // 互斥开关：选中一个时取消另一个
                else if (block == toggleEqualRadius)
                {
                    // The other toggle is cleared whether this one was turned on or off.
                    toggleSameColor.Value = false;
                }
                else if (block == toggleSameColor)
                {
                    toggleEqualRadius.Value = false;
                }
                else if (block == buttonDelete)
                {
                    // With nothing selected, Delete returns without resetting the colour toggles.
                    if (faces.Count == 0)
                    {
                        return 0;
                    }

                    // Clears both the internal set and the picker, then resets the five colour
                    // toggles so each can add its faces again. The radius and colour expansion
                    // toggles keep their state.
                    ReplaceSelectedFaces(System.Linq.Enumerable.Empty<Face>());
                    toggle0.Value = false;
                    toggle1.Value = false;
                    toggle2.Value = false;
                    toggle3.Value = false;
                    toggle4.Value = false;
                }
                else if (block == buttonHorizontal)
                {
                    // Category buttons only add faces from the electrode's precomputed lists; the
                    // selection-block branch is the only place faces are removed.
                    UpdateSelectedFaces(Electrode.DirectionTopFaces_NonDatum);
                }
                else if (block == buttonSteep)
                {
                    UpdateSelectedFaces(Electrode.SteepFaces);
                }
                else if (block == buttonConcave)
                {
                    UpdateSelectedFaces(Electrode.Concave);
                }
                else if (block == buttonAllFaces)
                {
                    UpdateSelectedFaces(Electrode.AllCamFaces);
                }
                else if (block == buttonVertical)
                {
                    UpdateSelectedFaces(Electrode.VerticalFace);
                }
                else if (block == buttonNonSteep)
                {
                    UpdateSelectedFaces(Electrode.NonSteepFaces);
                }
                else if (block == buttonConvex)
                {
                    UpdateSelectedFaces(Electrode.Convex);
                }
                else if (block == buttonDatumPlan)
                {
                    // DatumPlan is a single CamFace, so it is wrapped in a list; if it is null,
                    // the CamFace overload filters it out.
                    var datumPlanFaces = new System.Collections.Generic.List<CamFace> { Electrode.DatumPlan };
                    UpdateSelectedFaces(datumPlanFaces);
                }
                else if (block == colorPicker0)
                {
                }
                else if (block == toggle0)
                {
                    // Acts only on switching on. Faces are matched against the configured colour,
                    // not the picker's current value.
                    if (toggle0.Value)
                    {
                        var topFaces = new System.Collections.Generic.List<Face>();
                        foreach (var face in Electrode.AllCamFaces)
                        {
                            if (face.Face.Color == GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.TopFaceColor)
                            {
                                topFaces.Add(face.Face);
                            }
                        }
                        UpdateSelectedFaces(topFaces);
                    }
                }
                else if (block == colorPicker1)
                {

                }
                else if (block == toggle1)
                {
                    if (toggle1.Value)
                    {
                        var steepFaces = new System.Collections.Generic.List<Face>();
                        foreach (var face in Electrode.AllCamFaces)
                        {
                            if (face.Face.Color == GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.SteepFaceColor)
                            {
                                steepFaces.Add(face.Face);
                            }
                        }
                        UpdateSelectedFaces(steepFaces);
                    }
                }
                else if (block == colorPicker2)
                {

                }
                else if (block == toggle2)
                {
                    if (toggle2.Value)
                    {
                        var shallowFaces = new System.Collections.Generic.List<Face>();
                        foreach (var face in Electrode.AllCamFaces)
                        {
                            if (face.Face.Color == GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ShallowFaceColor)
                            {
                                shallowFaces.Add(face.Face);
                            }
                        }
                        UpdateSelectedFaces(shallowFaces);
                    }
                }
                else if (block == colorPicker3)
                {

                }
                else if (block == toggle3)
                {
                    if (toggle3.Value)
                    {
                        var verticalFaces = new System.Collections.Generic.List<Face>();
                        foreach (var face in Electrode.AllCamFaces)
                        {
                            if (face.Face.Color == GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.VerticalFaceColor)
                            {
                                verticalFaces.Add(face.Face);
                            }
                        }
                        UpdateSelectedFaces(verticalFaces);
                    }
                }
                else if (block == colorPicker4)
                {

                }
                else if (block == toggle4)
                {
                    if (toggle4.Value)
                    {
                        var bottomFaces = new System.Collections.Generic.List<Face>();
                        foreach (var face in Electrode.AllCamFaces)
                        {
                            if (face.Face.Color == GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.BottomFaceColor)
                            {
                                bottomFaces.Add(face.Face);
                            }
                        }
                        UpdateSelectedFaces(bottomFaces);
                    }
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }


        /// <summary>
        /// dynamic lets one method serve every builder type used here; a builder lacking
        /// CutAreaGeometry, Commit or Destroy fails at run time inside apply_cb's try block.
        /// </summary>
        private void SetAreaFaces(dynamic builder)
        {
            builder.CutAreaGeometry.InitializeData(false);
            //加工面
            NXOpen.CAM.GeometrySet geometryCutArea = CutAreaGeometryHelperV2.GetOrCreateFirstGeometrySet(builder.CutAreaGeometry);

            // Faces go through CutAreaGeometryHelperV2's own normalisation before use; if it
            // returns none, the collector's rules are left as they were.
            var normalizedFaces = CutAreaGeometryHelperV2.NormalizeFaces(faces);
            if (normalizedFaces.Count > 0)
            {
                var faceDumbRule = theSession.Parts.Work.ScRuleFactory.CreateRuleFaceDumb(normalizedFaces.ToArray());
                // ReplaceRules swaps out the set's existing rules, so the cut area becomes exactly
                // this dumb face rule instead of adding to earlier content.
                geometryCutArea.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
            }
            // Commit stores the change on the operation, and Destroy releases the builder, so each
            // call works on its own builder.
            builder.Commit();
            builder.Destroy();


        }

        /// <summary>
        /// Appends every face from every geometry set of the cut area to `faces` without clearing
        /// it or updating the tag set first; the caller normalises afterwards.
        /// </summary>
        private void AskArea(dynamic builder)
        {
            builder.CutAreaGeometry.InitializeData(false);
            NXOpen.CAM.Geometry geometry = builder.CutAreaGeometry;// 加工面
            var geometryList = geometry.GeometryList;// 获取所有几何体集

            // 循环读取面
            var geometriesLength = geometryList.Length;
            for (var i = 0; i < geometriesLength; i++)
            {
                var geometrySet = geometryList.FindItem(i);
                var taggedObjects = geometrySet.GetItems();
                foreach (var taggedObject in taggedObjects)
                {
                    // Items that are not faces, or that carry Tag.Null, are skipped, so other
                    // geometry in the cut area is not shown in the dialog.
                    if (taggedObject is Face schrittFace && schrittFace.Tag != Tag.Null)
                    {
                        faces.Add(schrittFace);
                    }
                }
            }
            // The builder is committed and destroyed, matching SetAreaFaces, so no builder from
            // the read stays open while the dialog is shown.
            builder.Commit();
            builder.Destroy();
        }
    }
}
