/*
 * Sets up NX CAM operations for electrode machining. It finds or creates tools, assigns reference
 * tools, and fills each operation's cut area, boundaries, check geometry and cut levels from
 * precomputed electrode data. It also writes stock, tolerance, feed and stepover parameters and
 * applies spark-gap stock offsets. A caller builds one helper per working scheme, with or without
 * ElectrodeProgramData, then passes each operation and its OperationItemData to SetStrategy,
 * SetScheme, SetSpark or SetReferenceTool. Most geometry edits go through NXOpen builders, each
 * created, committed and destroyed within one method; the rest are direct UF calls on the
 * operation tag. The work part, its CAM setup and two spark-gap options from the global
 * configuration are captured once at construction and shared by all methods.
 */
using GalnoZo.CAM;
using static GalnoZo.CAM.ManufacturingSchemeItem;
using ValvaNia.CAM.Data;
using ValvaNia.CAM.Helper;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Tool = NXOpen.CAM.Tool;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Holds one snapshot of the work part, CAM setup and electrode data. Every public method edits
    /// the operation passed to it in place and returns nothing that describes the change, except
    /// the tool lookups, which return the found tool or null.
    /// </summary>
    public class ElectrodeProgramHelper
    {
        /// <summary>
        /// Parameter indices written with UFSession Param calls on an operation tag. The names tie
        /// each index to the value the methods store there, so a method that writes ParamSideStock
        /// and one that reads it refer to the same index.
        /// </summary>
        private const int ParamCutTolerance = 109;
        private const int ParamFloorStock = 264;
        private const int ParamSideStock = 265;
        private const int ParamCutPattern = 270;
        private const int ParamStepDistance = 272;
        private const int ParamProfileStep = 273;
        private const int ParamCutDepth = 312;
        private const int ParamCheckSurfaceMargin = 330;
        private const int ParamGlobalCutDepth = 342;
        private const int ParamExtraStock = 1034;
        private const int ParamCheckSurface = 3007;
        /// <summary>
        /// Integer values written into ParamCutPattern by SetScheme. ZigZag is chosen for ToolFlat
        /// stepover and Profile for every other stepover type.
        /// </summary>
        private const int CutPatternZigZag = 1;
        private const int CutPatternProfile = 4;

        /// <summary>
        /// Electrode geometry and levels for the current program. It is null after the scheme-only
        /// constructor; SetStrategy returns early in that case, and the tool lookup methods never
        /// read it.
        /// </summary>
        private ElectrodeProgramData Data { get; set; }
        private CAMSetup CamSetup { get; set; }
        private WorkingScheme WorkingScheme { get; set; }
        /// <summary>
        /// Captured once in Initialize, so a later change of the work part in the session is not
        /// seen by builder calls that go through this field. Calls that go through
        /// Session.GetSession().Parts.Work read the current work part instead.
        /// </summary>
        private Part WorkPart;
        private UFSession UFSession;
        /// <summary>
        /// Copied from the configuration at construction. It controls whether DatumPlane finishing
        /// adds the spark gap, either as extra stock (NegativeToolZ) or on the floor stock
        /// (NegativeStock). Config changes made after the helper is built do not reach this
        /// instance.
        /// </summary>
        private bool UseDatumSpark {  get; set; }
        /// <summary>
        /// When true, boundary and planar-face strategies keep the item's side stock unchanged
        /// instead of subtracting the spark gap from it. Example: side stock 0.05 and gap 0.1 give
        /// 0.05 when true and -0.05 when false.
        /// </summary>
        private bool UseDatumSurroundSpark {  get; set; }

        /// <summary>
        /// Full form, needed by SetStrategy and SetSpark, which read Data for faces, edges and Z
        /// levels.
        /// </summary>
        public ElectrodeProgramHelper(ElectrodeProgramData data, WorkingScheme workingScheme)
        {
            Initialize(data, workingScheme);
        }

        /// <summary>
        /// Tool-only form. Data stays null, so it fits ValidateTool, ValidateToolNoStock and
        /// SetReferenceTool; SetStrategy returns at once without data.
        /// </summary>
        public ElectrodeProgramHelper(WorkingScheme workingScheme)
        {
            Initialize(null, workingScheme);
        }

        /// <summary>
        /// Shared by both constructors so that both initialise the same fields in the same order.
        /// </summary>
        private void Initialize(ElectrodeProgramData data, WorkingScheme workingScheme)
        {
            Data = data;
            WorkingScheme = workingScheme;
            WorkPart = Session.GetSession().Parts.Work;
            // With no work part open, CamSetup becomes null instead of throwing, and both Validate
            // methods then return null.
            CamSetup = WorkPart?.CAMSetup;
            UFSession = UFSession.GetUFSession();
            // Both flags come from the default electrode program template in the global
            // configuration, read once here.
            UseDatumSpark = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ZDatumPlaneReduceSparkGap;
            UseDatumSurroundSpark = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.DatumPlatformSurroundReduceSparkGap;
        }

        /// <summary>
        /// 验证并获取刀具
        /// 检查NX中是否存在包含减放电量前缀的刀具，不存在时返回null
        /// </summary>
        /// <param name="defaultTool">默认刀具名称</param>
        /// <param name="stockType"></param>
        /// <param name="sparkGap">放电量</param>
        /// <returns>验证后的CAM刀具对象，如果失败返回null</returns>
        public Tool ValidateTool(string defaultTool, AutoCamStockTypeEnum stockType, double sparkGap)
        {
            // Without a tool name or a CAM setup no lookup is possible, so null is returned.
            // Callers in SetSpark then fall back to creating the tool.
            if (string.IsNullOrWhiteSpace(defaultTool) || CamSetup == null)
            {
                return null;
            }

            // 获取当前刀具库中的所有刀具名称
            var toolNames = GetToolNames();
            // The expected name encodes the base tool, stock type and spark gap. Any existing tool
            // whose name starts with it counts as a match.
            var sparkGapName = ToolNameHelper.BuildSparkGapToolName(defaultTool, stockType, sparkGap);

            // 查找包含该前缀的刀具
            string targetToolName = toolNames.FirstOrDefault(t => t.StartsWith(sparkGapName));

            // 如果没有找到，不去创建它
            if (targetToolName == null)
            {
                return null;
            }

            // 查找并返回刀具对象
            try
            {
                // The cast and the group lookup can both fail. Any exception becomes null, so
                // callers see a failure the same way as a missing name.
                return (Tool)CamSetup.CAMGroupCollection.FindObject(targetToolName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Looks the tool up by its converted plain name, ignoring stock type and spark gap.
        /// Returns null on a blank name, a missing setup or a failed lookup.
        /// </summary>
        public Tool ValidateToolNoStock(string defaultTool)
        {
            if (string.IsNullOrWhiteSpace(defaultTool) || CamSetup == null)
            {
                return null;
            }

            var targetToolName = ToolNameHelper.ConvertToolName(defaultTool);
            // 查找并返回刀具对象
            try
            {
                // The lookup goes through the session's current work part at call time rather than
                // the cached CamSetup.
                return (Tool)Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject(targetToolName);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The CAM group collection also holds non-tool groups; OfType keeps only Tool objects, so
        /// the list holds tool names only.
        /// </summary>
        private List<string> GetToolNames()
        {
            Part workPart = Session.GetSession().Parts.Work;
            NXObject[] toolList = workPart.CAMSetup.CAMGroupCollection.ToArray();
            return toolList.OfType<NXOpen.CAM.Tool>().Select(t => t.Name).ToList();
        }

        /// <summary>
        /// 为操作设置参考刀具
        /// </summary>
        /// <param name="operation">CAM操作对象</param>
        /// <param name="referenceTool">参考刀具名称</param>
        public void SetReferenceTool(Operation operation, string referenceTool)
        {
            // WorkingScheme is required because EnsureToolExists reads its ToolLibrary when it
            // must create the reference tool.
            if (operation == null || string.IsNullOrWhiteSpace(referenceTool) || WorkingScheme == null)
            {
                return;
            }


            // Only the subtype is used: it decides which builder type can edit this operation's
            // reference tool.
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out int operationType, out int operationSubtype);

            // 获取参考刀具对象
            var refTool = EnsureToolExists(referenceTool);
            if (refTool == null)
            {
                return;
            }

            // Builder failures are swallowed, so the caller gets no signal when the reference tool
            // could not be set.
            try
            {
                // 根据操作类型创建相应的Builder设置参考刀具
                SetReferenceToolByOperationType(operation, refTool, operationSubtype);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 确保工具存在，如果不存在则尝试自动创建
        /// </summary>
        /// <param name="toolName">刀具名称</param>
        /// <returns>刀具对象，如果创建失败返回null</returns>
        private Tool EnsureToolExists(string toolName)
        {
            // 首先尝试验证现有工具
            var toolObj = ValidateToolNoStock(toolName);
            // An existing tool with the converted name is reused, so repeated calls do not create
            // duplicates.
            if (toolObj != null)
            {
                return toolObj;
            }

            // 工具不存在，尝试自动创建
            var convertToolName = ToolNameHelper.ConvertToolName(toolName);

            // Creates the tool from the scheme's library under the converted name, then looks it
            // up again by the same conversion. If creation produced nothing findable, the method
            // returns null and SetReferenceTool stops.
            CAMOperationMethod.CreateTool(convertToolName, WorkingScheme.ToolLibrary, 0, "LanrelorCamV1");
            // 再次尝试验证工具
            return ValidateToolNoStock(toolName);
        }

        /// <summary>
        /// 根据操作类型设置参考刀具
        /// </summary>
        private void SetReferenceToolByOperationType(Operation operation, Tool tool, int operationType)
        {
            /*  210.  surface contour
                261. face mill
                110.  planar mill
                260.  cavity mill
                263.  zlevel mill*/
            switch (operationType)
            {
                // Each supported subtype gets its matching builder. The builder is committed to
                // store the reference tool and then destroyed. A subtype not listed here leaves
                // the operation untouched.
                case 210: // Surface Contour
                    var surfaceContourBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation);
                    surfaceContourBuilder.ReferenceTool = tool;
                    surfaceContourBuilder.Commit();
                    surfaceContourBuilder.Destroy();
                    break;
                case 261: // Face Milling
                    var faceMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation);
                    faceMillingBuilder.ReferenceTool = tool;
                    faceMillingBuilder.Commit();
                    faceMillingBuilder.Destroy();
                    break;
                case 110: // Planar Milling
                    var planarMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation);
                    planarMillingBuilder.ReferenceTool = tool;
                    planarMillingBuilder.Commit();
                    planarMillingBuilder.Destroy();
                    break;
                case 260: // Cavity Milling
                    var cavityMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation);
                    cavityMillingBuilder.ReferenceTool = tool;
                    cavityMillingBuilder.Commit();
                    cavityMillingBuilder.Destroy();
                    break;
                case 263: // ZLevel Milling
                    var zLevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
                    zLevelMillingBuilder.ReferenceTool = tool;
                    zLevelMillingBuilder.Commit();
                    zLevelMillingBuilder.Destroy();
                    break;
            }
        }

        /// <summary>
        /// Dispatches on the item's selection strategy to fill the operation's geometry and levels
        /// from Data. A missing operation, item or Data makes it return without change.
        /// </summary>
        public void SetStrategy(Operation operation, OperationItemData itemData)
        {
            if (operation == null || itemData == null || Data == null)
            {
                return;
            }

            // A zero depth is replaced by 0.5 in the item itself, not a copy. Later calls with the
            // same item, such as SetScheme's check that DepthPerCut is greater than 0, see 0.5.
            if (itemData.DepthPerCut == 0)
            {
                itemData.DepthPerCut = 0.5;
            }

            var useStrategy = itemData.SelectionStrategy;

            switch (useStrategy)
            {
                // ManualSelection and CircleExternalDashedLine leave the operation's geometry
                // untouched.
                case SelectionStrategyEnum.ManualSelection:
                    break;

                case SelectionStrategyEnum.ElectrodeBody:
                    ApplyElectrodeBodyStrategy(operation, itemData);
                    break;

                case SelectionStrategyEnum.DatumPlane:
                    SetDatumPlan(operation);
                    break;

                case SelectionStrategyEnum.AllFaces:
                    ApplyAllFacesStrategy(operation, itemData);
                    break;

                case SelectionStrategyEnum.AllPlanarFaces:
                    ApplyAllPlanarFacesStrategy(operation, itemData);
                    break;

                // DutamBoundary places the boundary at the electrode box bottom
                // (detailedBox.MinZ). DatumPlaneTopBoundary below uses the datum Z level with the
                // same face.
                case SelectionStrategyEnum.DutamBoundary:
                    AddBoundaryFromFace(operation, Data.DatumPlan.NxTag, Data.detailedBox.MinZ, itemData);
                    break;

                case SelectionStrategyEnum.DutamFillet:
                    SetDatumPlanFillet(operation, itemData);
                    break;

                case SelectionStrategyEnum.CircleExternalDashedLine:
                    break;

                case SelectionStrategyEnum.DatumBody:
                    ApplyDatumBodyStrategy(operation, itemData);
                    break;

                // These five strategies only replace the cut area with a precomputed face list. An
                // empty list leaves the cut area as it was, because SetCutArea returns early.
                case SelectionStrategyEnum.NonSteepFaces:
                    SetCutAreaFromCamFaces(operation, Data.NonSteepFaces);
                    break;

                case SelectionStrategyEnum.VerticalFaces:
                    SetCutAreaFromCamFaces(operation, Data.VerticalFace);
                    break;

                case SelectionStrategyEnum.SteepFaces:
                    SetCutAreaFromCamFaces(operation, Data.SteepFaces);
                    break;

                case SelectionStrategyEnum.Convex:
                    SetCutAreaFromCamFaces(operation, Data.Convex);
                    break;

                case SelectionStrategyEnum.Concave:
                    SetCutAreaFromCamFaces(operation, Data.Concave);
                    break;

                case SelectionStrategyEnum.EleTopBoundary:
                    ApplyEleTopBoundaryStrategy(operation, itemData);
                    break;

                case SelectionStrategyEnum.DutamSteepFaces:
                    SetDatumSteepFaces(operation, itemData);
                    break;

                case SelectionStrategyEnum.ElectrodeGeometryBoundary:
                    ApplyElectrodeGeometryBoundary(operation);
                    break;

                case SelectionStrategyEnum.DatumPlanBoundaryMultiLayer:
                    SetDatumPlanBoundaryMultiLayer(operation, itemData);
                    break;

                // Both strategies run the same blank-boundary routine; no multi-layer distinction
                // is applied here.
                case SelectionStrategyEnum.EleAllBoundedPlaneBoundary:
                    SetEleAllBoundedPlaneBoundary(operation);
                    break;

                case SelectionStrategyEnum.ElectrodeAllBoundedPlanesMultiLayer:
                    SetEleAllBoundedPlaneBoundary(operation);
                    break;

                case SelectionStrategyEnum.DatumPlaneTopBoundary:
                    AddBoundaryFromFace(operation, Data.DatumPlan.NxTag, Data.DatumZLevel, itemData);
                    break;
            }
        }

        /// <summary>
        /// 应用 ElectrodeBody 策略：重置切削层，底层低于基准面时删除并将基准面设为检查面
        /// </summary>
        private void ApplyElectrodeBodyStrategy(Operation operation, OperationItemData itemData)
        {
            // The struct starts empty and is passed by ref. After the range is set to user-defined
            // and then to automatic, the struct filled by the second call is what the bottom-level
            // check reads.
            UFCutLevels.CutLevelsStruct clvLevel = new UFCutLevels.CutLevelsStruct();
            UFSession.GetUFSession().CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeUserDefined, ref clvLevel);
            UFSession.GetUFSession().CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeAutomatic, ref clvLevel);
            // The last entry is the bottom cut level. Only when it lies below the datum Z level is
            // it removed and the datum face added as protection.
            if (clvLevel.cut_levels[clvLevel.num_levels - 1].z_level < Data.DatumZLevel)
            {
                try
                {
                    // A failed delete is ignored, and the datum check surface is still appended
                    // below.
                    UFSession.GetUFSession().CutLevels.DeleteLevel(operation.Tag, clvLevel.num_levels - 1, ref clvLevel);
                }
                catch (Exception)
                {
                }

                //对刀面
                List<UFCamgeom.AppData> attrs = new List<UFCamgeom.AppData>();
                List<Tag> faceTags = new List<Tag>();
                attrs.Add(new UFCamgeom.AppData());
                faceTags.Add(Data.DatumPlan.NxTag);
                // The face list always holds the datum face, so the count check always passes. The
                // check surface is added only for a positive DatumPlaneProtect margin and never
                // for cavity milling.
                if (faceTags.Count > 0 && Data.DatumPlaneProtect > 0 && !(operation is CavityMilling))
                {
                    UFSession.GetUFSession().Camgeom.AppendItems(operation.Tag, CamGeomType.CamCheck, faceTags.Count, faceTags.ToArray(), attrs.ToArray());
                    UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamCheckSurfaceMargin, Data.DatumPlaneProtect);
                }
            }
        }

        /// <summary>
        /// 应用 SurfaceManufacturing 策略的逻辑
        /// </summary>
        private void ApplyAllFacesStrategy(Operation operation, OperationItemData itemData)
        {
            // The match is case-sensitive on the configured operation name. FLOW operations cut
            // the dedicated flow faces; all others cut the faces above the datum.
            if (itemData.OperationName.Contains("FLOW"))
            {
                SetCutAreaFromCamFaces(operation, Data.FlowCutFaces);
            }
            else
            {
                SetCutAreaFromCamFaces(operation, Data.FacesAboveDatum);
                //对刀面
                if (Data.DatumPlaneProtect > 0 && (operation is ZLevelMilling))
                {
                    List<UFCamgeom.AppData> attrs = new List<UFCamgeom.AppData>();
                    List<Tag> faceTags = new List<Tag>();
                    attrs.Add(new UFCamgeom.AppData());
                    faceTags.Add(Data.DatumPlan.NxTag);
                    UFSession.GetUFSession().Camgeom.AppendItems(operation.Tag, CamGeomType.CamCheck, faceTags.Count, faceTags.ToArray(), attrs.ToArray());
                    UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamCheckSurfaceMargin, Data.DatumPlaneProtect);
                }
            }
        }

        /// <summary>
        /// 应用 PlanarFaces 策略的逻辑
        /// </summary>
        private void ApplyAllPlanarFacesStrategy(Operation operation, OperationItemData itemData)
        {
            // Top-direction faces that are not the datum face.
            List<Face> faces = Data.DirectionTopFaces_NonDatum.Select(camFace => camFace.Face).ToList();
            // SEL_SURF operations go through the volume-based 2.5D builder. Others go through
            // SetCutArea, which picks a builder from the subtype.
            if (itemData.OperationName.Contains("SEL_SURF"))
            {
                SetPlanarFacesWithVolumeBuilder(operation, faces);
            }
            else
            {
                SetCutArea(operation, faces);
            }
        }

        /// <summary>
        /// 应用 ElectrodeSolid 策略的逻辑
        /// </summary>
        private void ApplyDatumBodyStrategy(Operation operation, OperationItemData itemData)
        {
            // Plain DATUM_ROUGH operations get a datum face boundary at the box bottom.
            // DATUM_ROUGH ... SPECIAL and every other name get single-range cut levels from
            // SetDatumBody.
            if (itemData.OperationName.Contains("DATUM_ROUGH") && !itemData.OperationName.Contains("SPECIAL"))
            {
                AddBoundaryFromFace(operation, Data.DatumPlan.NxTag, Data.detailedBox.MinZ, itemData);
            }
            else
            {
                SetDatumBody(operation, itemData);
            }
        }

        /// <summary>
        /// 应用 ElectrodeZLevelTop 策略的逻辑
        /// </summary>
        private void ApplyEleTopBoundaryStrategy(Operation operation, OperationItemData itemData)
        {
            // CONTOUR_TESTING operations get a part boundary at the box top. Others get a blank
            // boundary built from the top rough curves at MaxZ.
            if (itemData.OperationName.Contains("CONTOUR_TESTING"))
            {
                SetEleGeometryBoundary(operation, itemData);
            }
            else
            {
                AddBoundaryFromCurve(operation, CamGeomType.CamBlank, Data.TopRoughTags, Data.detailedBox.MaxZ);
            }
        }

        /// <summary>
        /// 应用 ElectrodeGeometryBoundary 策略的逻辑
        /// </summary>
        private void ApplyElectrodeGeometryBoundary(Operation operation)
        {
            // One list is reused for each edge loop. It is cleared after each append so that each
            // loop becomes its own boundary, not an accumulation of earlier loops.
            List<Tag> lines = new List<Tag>();
            foreach (List<CamEdge> camEdges in Data.InsideDatumEdges)
            {
                foreach (CamEdge edge in camEdges)
                {
                    lines.Add(edge.NxTag);
                }
                // Every loop is placed at the datum Z level. An empty loop makes
                // AddBoundaryFromCurve return without adding anything.
                AddBoundaryFromCurve(operation, CamGeomType.CamPart, lines, Data.DatumZLevel);
                lines.Clear();
            }
            // The ParamCheckSurface plane is set at the datum Z level even when no loop produced a
            // boundary.
            SetFloorPlane(operation, Data.DatumZLevel);
        }

        /// <summary>
        /// Unwraps CamFace items to NX faces for SetCutArea.
        /// </summary>
        private void SetCutAreaFromCamFaces(Operation operation, List<CamFace> camFaces)
        {
            List<Face> list = camFaces.Select(camFace => camFace.Face).ToList();
            SetCutArea(operation, list);
        }

        /// <summary>
        /// Appends one closed boundary, material on the outside-right, built from the given curves
        /// and placed in a plane at zLevel. The plane's orientation follows the current WCS matrix.
        /// </summary>
        private void AddBoundaryFromCurve(Operation operation, NXOpen.UF.CamGeomType camGeomType, List<Tag> curveTags, double zLevel)
        {
            try
            {
                // No curves means no boundary; the return inside the try produces no message box.
                if (curveTags == null || curveTags.Count == 0) return;

                Matrix3x3 matrixxy = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

                double[] matrix = CalcTools.GetMatrix(matrixxy);

                // Only the origin's Z is set. The boundary plane passes through (0, 0, zLevel) in
                // the orientation taken from the WCS.
                UFCambnd.BoundaryData boundaryData
                    = new UFCambnd.BoundaryData()
                    {
                        matrix = matrix,
                        origin = new double[3] { 0, 0, zLevel },
                        boundary_type = CamBoundaryType.CamBoundaryTypeClosed,
                        material_side = CamMaterialSide.CamMaterialSideOutRight,
                        plane_type = 0,
                        ignore_holes = 0,
                        ignore_islands = 0,
                        ignore_chamfers = 0
                    };

                // One application-data entry per curve; the same array is attached to the boundary
                // data and passed to the append call.
                UFCambnd.AppData[] bndAppdatas = new UFCambnd.AppData[curveTags.Count];
                for (int i = 0; i < bndAppdatas.Length; i++)
                {
                    bndAppdatas[i] = new UFCambnd.AppData();
                }
                boundaryData.app_data = bndAppdatas;
                UFSession.GetUFSession().Cambnd.AppendBndFromCurve(operation.Tag, camGeomType, curveTags.Count, curveTags.ToArray(), ref boundaryData, bndAppdatas);
            }
            catch (Exception ex)
            {
                // Any failure is reported to the user in an NX error box with the exception text
                // and stack trace, and the method returns normally.
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.BoundaryDataError, NXMessageBox.DialogType.Error, $"SetCutAreaFromCamFaces: {ex.Message + ex.StackTrace}");
            }
        }

        /// <summary>
        /// Adds the datum-style part boundary from a face at zLevel. It also sets a horizontal
        /// plane at zLevel as ParamCheckSurface, but only if the operation has no part boundary
        /// yet. The cut depth is written in every case.
        /// </summary>
        public void AddBoundaryFromFace(Operation operation, Tag faceTag, double zLevel, OperationItemData itemData)
        {
            try
            {
                // 获取 WCS 矩阵
                double[] matrix = GetWcsMatrix();

                // 构造 Boundary 数据
                UFCambnd.BoundaryData boundaryData = new UFCambnd.BoundaryData
                {
                    matrix = matrix,
                    origin = new double[3] { 0, 0, zLevel },
                    boundary_type = CamBoundaryType.CamBoundaryTypeClosed,
                    plane_type = 0,
                    material_side = CamMaterialSide.CamMaterialSideOutRight,
                    ignore_islands = 0
                };
                int boundaryCount;
                IntPtr[] list_boundaries;
                // Asking first makes the call safe to repeat: an operation that already has part
                // boundaries is not given a second set.
                UFSession.Cambnd.AskBoundaries(operation.Tag, CamGeomType.CamPart, out boundaryCount, out list_boundaries);
                if (boundaryCount == 0)
                {
                    // The guard tests the datum plane's tag, while the face appended is faceTag.
                    // Every caller in this class passes the datum plane's tag as faceTag.
                    if (Data.DatumPlan.NxTag != Tag.Null)
                    {
                        UFCambnd.AppData[] bndAppdatas = new UFCambnd.AppData[1];
                        boundaryData.app_data = bndAppdatas;
                        UFSession.Cambnd.AppendBndFromFace(operation.Tag, CamGeomType.CamPart, faceTag, ref boundaryData);
                    }

                    Point3d point3d = new Point3d(0, 0, zLevel);
                    Vector3d vector3d = new Vector3d(0, 0, 1);
                    // The plane goes through (0, 0, zLevel) with normal +Z and updates after
                    // modeling. It is created even when the face boundary was skipped.
                    var plane = Session.GetSession().Parts.Work.Planes.CreatePlane(point3d, vector3d, SmartObject.UpdateOption.AfterModeling);
                    UFSession.Param.SetTagValue(operation.Tag, ParamCheckSurface, plane.Tag);
                }

                // Written whether or not a boundary was added, so a second call still refreshes
                // the depth per cut.
                UFSession.Param.SetDoubleValue(operation.Tag, ParamCutDepth, itemData.DepthPerCut);
            }
            catch (Exception e)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetElectrodeBoundary, NXMessageBox.DialogType.Error, $"AddBoundaryFromFace{e.Message + e.StackTrace}");
            }
        }

        /// <summary>
        /// Flattens the WCS orientation row by row into nine values: X axis, then Y axis, then Z
        /// axis. For an unrotated WCS this gives 1,0,0, 0,1,0, 0,0,1.
        /// </summary>
        private double[] GetWcsMatrix()
        {
            double[] matrix = new double[9];
            Matrix3x3 wcs = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            matrix[0] = wcs.Xx;
            matrix[1] = wcs.Xy;
            matrix[2] = wcs.Xz;
            matrix[3] = wcs.Yx;
            matrix[4] = wcs.Yy;
            matrix[5] = wcs.Yz;
            matrix[6] = wcs.Zx;
            matrix[7] = wcs.Zy;
            matrix[8] = wcs.Zz;
            return matrix;
        }

        /// <summary>
        /// Replaces the first cut-area geometry set's selection rules with one face-dumb rule over
        /// the given faces. Commit stores the change; Destroy releases the builder.
        /// </summary>
        private void SetPlanarFacesWithVolumeBuilder(Operation operation, List<Face> faces)
        {
            VolumeBased25dMillingOperationBuilder volumeBased25DMillingOperationBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateVolumeBased25dMillingOperationBuilder(operation);

            // Index 0 is the geometry set being replaced; any other sets in the list are left as
            // they were.
            GeometrySet geometrySet = volumeBased25DMillingOperationBuilder.CutAreaGeometry.GeometryList.FindItem(0);
            FaceDumbRule faceDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(faces.ToArray());
            geometrySet.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
            volumeBased25DMillingOperationBuilder.Commit();
            volumeBased25DMillingOperationBuilder.Destroy();
        }

        /// <summary>
        /// Replaces the operation's cut area with the given faces, choosing the builder from the
        /// operation subtype. An empty list returns before any builder is created, so an existing
        /// cut area is kept.
        /// </summary>
        public void SetCutArea(Operation operation, List<Face> faces)
        {
            if (faces.Count == 0)
            {
                return;
            }
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out var operationType, out var operationSubtype);
            // Declared dynamic because face milling, z-level and surface contour builders share
            // the members used here but are different types.
            dynamic operationBuilder = null;
            /*  210.  surface contour
                261. face mill
                263.  zlevel mill*/
            if (operationSubtype == 261)
            {
                // For face milling, InitializeData(false) is called on the cut area before its
                // first geometry set receives the face-dumb rule.
                operationBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation);
                operationBuilder.CutAreaGeometry.InitializeData(false);
                GeometrySet geometrySet = (GeometrySet)operationBuilder.CutAreaGeometry.GeometryList.FindItem(0);
                FaceDumbRule faceDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(faces.ToArray());
                geometrySet.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
                // The check reads the NX operation's own name, not the item's configured name. For
                // SEL_SURF, each face also adds a blank boundary with the tool inside or to the
                // left.
                if (operation.Name.Contains("SEL_SURF"))
                {
                    NXOpen.CAM.Boundary blankBoundary = operationBuilder.BlankBoundary;
                    foreach (var face in faces)
                    {
                        blankBoundary.AppendFaceBoundary(face, true, false, false, BoundarySet.ToolSideTypes.InsideOrLeft);
                    }
                }
                operationBuilder.Commit();
                operationBuilder.Destroy();
            }
            else
            {
                // Only subtypes 263 and 210 create a builder in this branch; other subtypes keep
                // their cut area as it was.
                if (operationSubtype == 263)
                {
                    operationBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
                }
                else if (operationSubtype == 210)
                {
                    operationBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation);
                }
                else
                {
                    return;
                }
                // Same rule replacement as the face-milling path, without the blank boundary step.
                operationBuilder.CutAreaGeometry.InitializeData(false);
                GeometrySet geometrySet = (GeometrySet)operationBuilder.CutAreaGeometry.GeometryList.FindItem(0);
                FaceDumbRule faceDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(faces.ToArray());
                geometrySet.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
                operationBuilder.Commit();
                operationBuilder.Destroy();
            }
        }

        /// <summary>
        /// Like AddBoundaryFromFace but at the electrode box top. Afterwards it keeps only the
        /// first part boundary and puts the ParamCheckSurface plane above the top by the protect
        /// margin.
        /// </summary>
        private void SetEleGeometryBoundary(Operation operation, OperationItemData itemData)
        {
            try
            {
                double[] matrix = GetWcsMatrix();

                UFCambnd.BoundaryData boundaryData = new UFCambnd.BoundaryData
                {
                    matrix = matrix,
                    origin = new double[3] { 0, 0, Data.detailedBox.MaxZ },
                    boundary_type = CamBoundaryType.CamBoundaryTypeClosed,
                    plane_type = 0,
                    material_side = CamMaterialSide.CamMaterialSideOutRight,
                    ignore_islands = 0
                };
                IntPtr[] list_boundaries = new IntPtr[0];
                // The replacement work runs only when the operation has no part boundary yet;
                // otherwise only the cut depth is updated.
                UFSession.Cambnd.AskBoundaries(operation.Tag, CamGeomType.CamPart, out var boundaryCount, out list_boundaries);
                if (boundaryCount == 0)
                {
                    if (Data.DatumPlan.NxTag != Tag.Null)
                    {
                        UFCambnd.AppData[] bndAppdatas = new UFCambnd.AppData[1];
                        boundaryData.app_data = bndAppdatas;
                        UFSession.Cambnd.AppendBndFromFace(operation.Tag, CamGeomType.CamPart, Data.DatumPlan.NxTag, ref boundaryData);
                    }
                    list_boundaries = new IntPtr[0];
                    UFSession.Cambnd.AskBoundaries(operation.Tag, CamGeomType.CamPart, out var boundaryCountAfterAppend, out list_boundaries);
                    // Deletes from the end down to index 1 so that earlier indices stay valid
                    // while deleting. Example: 3 boundaries delete indices 2 and 1, leaving index
                    // 0. With 0 or 1 boundaries the loop does nothing.
                    for (int i = boundaryCountAfterAppend - 1; i >= 1; i--)
                    {
                        UFSession.Cambnd.DeleteBoundary(operation.Tag, CamGeomType.CamPart, list_boundaries[i]);
                    }

                    // Example: MaxZ 12 and protect 0.2 put the plane at Z 12.2.
                    Point3d point3d = new Point3d(0, 0, Data.detailedBox.MaxZ + Data.DatumPlaneProtect);
                    Vector3d vector3d = new Vector3d(0, 0, 1);
                    Plane plane = Session.GetSession().Parts.Work.Planes.CreatePlane(point3d, vector3d, SmartObject.UpdateOption.AfterModeling);
                    UFSession.Param.SetTagValue(operation.Tag, ParamCheckSurface, plane.Tag);
                }

                UFSession.Param.SetDoubleValue(operation.Tag, ParamCutDepth, itemData.DepthPerCut);
            }
            catch (Exception e)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetElectrodeBoundary, NXMessageBox.DialogType.Error, $"SetEleGeometryBoundary{e.Message + e.StackTrace}");
            }
        }

        /// <summary>
        /// Creates a horizontal plane through (0, 0, zLevel) with normal +Z and stores it as the
        /// operation's ParamCheckSurface tag. The same plane construction is also used inline in
        /// the boundary methods.
        /// </summary>
        public void SetFloorPlane(Operation operation, double zLevel)
        {
            Point3d point3d = new Point3d(0, 0, zLevel);
            Vector3d vector3d = new Vector3d(0, 0, 1);
            Plane plane = Session.GetSession().Parts.Work.Planes.CreatePlane(point3d, vector3d, SmartObject.UpdateOption.AfterModeling);
            UFSession.GetUFSession().Param.SetTagValue(operation.Tag, ParamCheckSurface, plane.Tag);
        }

        /// <summary>
        /// Builds user-defined cut levels: the top comes from Data.TopFace and one range ends at
        /// each given face, all with the item's depth per cut. It also adds the datum face as check
        /// geometry with the protect margin as check stock.
        /// </summary>
        private void SetCutLevels(Operation operation, List<CamFace> camFaces, OperationItemData itemData)
        {
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out var operationType, out var operationSubtype);
            dynamic operationBuilder = null;
            // Only cavity milling (260) and z-level milling (263) subtypes get a builder here.
            if (operationSubtype == 260)
            {
                operationBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation);
            }
            else if (operationSubtype == 263)
            {
                operationBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
            }

            operationBuilder.CutLevel.InitializeData();
            operationBuilder.CutLevel.RangeType = CutLevel.RangeTypes.UserDefined;
            // The first range is deleted right after switching to user-defined, so the ranges
            // added below define the levels.
            operationBuilder.CutLevel.DeleteRange(0);

            // The check face is appended straight on the operation tag while the builder is still
            // open; the builder's check stock is then set to the protect margin.
            UFCamgeom.AppData[] attrs = new UFCamgeom.AppData[1];
            UFSession.GetUFSession().Camgeom.AppendItems
                (operation.Tag, CamGeomType.CamCheck, 1, new Tag[] { Data.DatumPlan.NxTag }, attrs);
            operationBuilder.CutParameters.CheckStock.Value = Data.DatumPlaneProtect;
            operationBuilder.CutLevel.SetTopGeometry(Data.TopFace.Face);
            foreach (var camFace in camFaces)
            {
                operationBuilder.CutLevel.AddRangeFromGeometry(camFace.Face, itemData.DepthPerCut);
            }
            // Applying the global depth after adding ranges pushes the one depth value to every
            // range.
            operationBuilder.CutLevel.ApplyGlobalDepthPerCut();

            operationBuilder.Commit();
            operationBuilder.Destroy();
        }

        /// <summary>
        /// Sets a single cut range from the datum Z level down to the electrode box bottom, with
        /// the item's depth as both global and per-level depth. Any error is swallowed.
        /// </summary>
        private void SetDatumBody(Operation operation, OperationItemData itemData)
        {
            try
            {
                UFSession.Param.SetDoubleValue(operation.Tag, ParamGlobalCutDepth, itemData.DepthPerCut);
                UFCutLevels.CutLevelsStruct cutLevelsStruct = new UFCutLevels.CutLevelsStruct();
                // Switching to a single range fills the ref struct, and later edits read from it;
                // level 0 is the top and level 1 the bottom.
                UFSession.CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeSingle, ref cutLevelsStruct);
                UFSession.CutLevels.EditLevelUsingZ(operation.Tag, 0, Data.DatumZLevel, itemData.DepthPerCut, ref cutLevelsStruct);

                // The bottom is edited only when it differs from MinZ. The comparison is exact
                // floating-point equality.
                if (cutLevelsStruct.cut_levels[1].z_level != Data.detailedBox.MinZ)
                {
                    UFSession.CutLevels.EditLevelUsingZ(operation.Tag, 1, Data.detailedBox.MinZ, itemData.DepthPerCut, ref cutLevelsStruct);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Like SetCutLevels but for z-level milling only. When finish face tags are given, it
        /// first replaces the cut area with those faces; with no tags the existing cut area is
        /// kept.
        /// </summary>
        private void SetCutLevelsSelect(Operation operation, List<Tag> zLevelSelectFinishTags, List<CamFace> camFaces, OperationItemData itemData)
        {
            ZLevelMillingBuilder zLevelMillingBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
            zLevelMillingBuilder.CutLevel.InitializeData();
            GeometrySet geometrySet = zLevelMillingBuilder.CutAreaGeometry.GeometryList.FindItem(0);
            if (zLevelSelectFinishTags.Count != 0)
            {
                List<Face> faces = zLevelSelectFinishTags.Select(t => (Face)(NXObjectManager.Get(t))).ToList();
                FaceDumbRule faceDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(faces.ToArray());
                geometrySet.ScCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
            }
            UFCamgeom.AppData[] attrs = new UFCamgeom.AppData[1];
            UFSession.GetUFSession().Camgeom.AppendItems
                (operation.Tag, CamGeomType.CamCheck, 1, new Tag[] { Data.DatumPlan.NxTag }, attrs);
            // The check stock is written on the builder before the levels are rebuilt from the top
            // face and each face in camFaces.
            zLevelMillingBuilder.CutParameters.CheckStock.Value = Data.DatumPlaneProtect;
            zLevelMillingBuilder.CutLevel.RangeType = CutLevel.RangeTypes.UserDefined;
            zLevelMillingBuilder.CutLevel.DeleteRange(0);
            zLevelMillingBuilder.CutLevel.SetTopGeometry(Data.TopFace.Face);
            foreach (var camFace in camFaces)
            {
                zLevelMillingBuilder.CutLevel.AddRangeFromGeometry(camFace.Face, itemData.DepthPerCut);
            }

            zLevelMillingBuilder.Commit();
            zLevelMillingBuilder.Destroy();
        }

        /// <summary>
        /// Adds the datum face to the operation. Face milling goes through GetgeometrySet, which
        /// picks a builder or blank boundary; every other type gets the face appended as trim
        /// geometry.
        /// </summary>
        private void SetDatumPlan(Operation operation)
        {
            List<UFCamgeom.AppData> attrs = new List<UFCamgeom.AppData>();
            List<Tag> faceTags = new List<Tag>();

            attrs.Add(new UFCamgeom.AppData());
            faceTags.Add(Data.DatumPlan.NxTag);
            if (operation is FaceMilling)
            {
                GetgeometrySet(operation, faceTags.ToArray());
            }
            else
            {
                UFSession.GetUFSession().Camgeom.AppendItems(operation.Tag, CamGeomType.CamTrim, faceTags.Count, faceTags.ToArray(), attrs.ToArray());
            }
        }

        /// <summary>
        /// 加载面几何
        /// </summary>
        /// <param name="oper">操作</param>
        /// <param name="faceTags">面标签</param>
        private void GetgeometrySet(Operation oper, Tag[] faceTags)
        {
            // A null or empty tag array leaves the operation unchanged.
            if (faceTags == null || faceTags.Length < 1)
            {
                return;
            }
            // Type checks run in this order and the first match wins. A contour, face-milling,
            // z-level or cavity operation takes the cut-area builder path; any other type gets
            // trim geometry.
            if (oper is SurfaceContour SurContouroper)
            {
                var surfaceContourBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(oper);
                surfaceContourBuilder.CutAreaGeometry.InitializeData(false);
                GeometrySet geometrySet = surfaceContourBuilder.CutAreaGeometry.GeometryList.FindItem(0);
                SetCurFace(geometrySet, faceTags);
                surfaceContourBuilder.Commit();
                surfaceContourBuilder.Destroy();
            }
            else if (oper is FaceMilling faceMillingoper)
            {
                // Face milling that is also volume based edits the cut area through a face-milling
                // builder. Plain face milling instead gets one blank boundary per face.
                if (oper is VolumeBased25DMillingOperation volume)
                {
                    var faceMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(oper);
                    faceMillingBuilder.CutAreaGeometry.InitializeData(false);
                    GeometrySet geometrySet = faceMillingBuilder.CutAreaGeometry.GeometryList.FindItem(0);
                    SetCurFace(geometrySet, faceTags);
                    faceMillingBuilder.Commit();
                    faceMillingBuilder.Destroy();
                }
                else
                {
                    // The boundary data carries no matrix or origin; only the type, material side,
                    // plane type and island flag are set.
                    UFCambnd.BoundaryData boundaryData
                                            = new UFCambnd.BoundaryData()
                                            {
                                                boundary_type = CamBoundaryType.CamBoundaryTypeClosed,
                                                plane_type = 0,
                                                material_side = CamMaterialSide.CamMaterialSideOutRight,
                                                ignore_islands = 0
                                            };
                    // A new one-entry app-data array is attached for each face before that face's
                    // blank boundary is appended.
                    foreach (Tag tag in faceTags)
                    {
                        UFCambnd.AppData[] bndAppdatas = new UFCambnd.AppData[1];
                        boundaryData.app_data = bndAppdatas;
                        UFSession.Cambnd.AppendBndFromFace(oper.Tag, CamGeomType.CamBlank, tag, ref boundaryData);
                    }
                }
            }
            else if (oper is ZLevelMilling zLevelMillingoper)
            {
                var zLevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(oper);
                zLevelMillingBuilder.CutAreaGeometry.InitializeData(false);
                GeometrySet geometrySet = zLevelMillingBuilder.CutAreaGeometry.GeometryList.FindItem(0);
                SetCurFace(geometrySet, faceTags);
                zLevelMillingBuilder.Commit();
                zLevelMillingBuilder.Destroy();
            }
            else if (oper is CavityMilling cavityMilloperation)
            {
                var cavityMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(oper);
                cavityMillingBuilder.CutAreaGeometry.InitializeData(false);
                GeometrySet geometrySet = cavityMillingBuilder.CutAreaGeometry.GeometryList.FindItem(0);
                SetCurFace(geometrySet, faceTags);
                cavityMillingBuilder.Commit();
                cavityMillingBuilder.Destroy();
            }
            else
            {
                // One empty app-data entry per tag, so the attribute array length matches
                // faceTags.Length passed to AppendItems.
                var attrs = faceTags.Cast<Tag>().Select(t => new { t, attr = new UFCamgeom.AppData() }).Select(a => a.attr).ToList();
                UFSession.GetUFSession().Camgeom.AppendItems(oper.Tag, CamGeomType.CamTrim, faceTags.Length, faceTags, attrs.ToArray());
            }
        }

        /// <summary>
        /// Converts tags to faces and installs them as a face-dumb rule only when the geometry set
        /// has no rules yet, so an existing cut-area selection is never overwritten.
        /// </summary>
        private void SetCurFace(GeometrySet geometrySet, Tag[] faceTags)
        {
            Part workPart = Session.GetSession().Parts.Work;
            List<Face> faces = new List<Face>();
            foreach (Tag tag in faceTags)
            {
                // Tags that do not resolve to a Face are skipped; if none resolve, the rule is
                // built from an empty array.
                if (NXObjectManager.Get(tag) is Face face)
                {
                    faces.Add(face);
                }
            }
            var ruleCollector = geometrySet.ScCollector;
            var faceDumbRule = workPart.ScRuleFactory.CreateRuleFaceDumb(faces.ToArray());
            ruleCollector.GetRules(out var rules);
            if (rules.Length == 0)
            {
                ruleCollector.ReplaceRules(new SelectionIntentRule[] { faceDumbRule }, false);
            }
        }

        /// <summary>
        /// Builds a single range whose top follows the datum face geometry and whose bottom is 1
        /// unit below the electrode box bottom. Example: MinZ -10 gives a bottom at -11. The item's
        /// depth is used per level and as the global depth.
        /// </summary>
        private void SetDatumPlanFillet(Operation operation, OperationItemData itemData)
        {
            UFCutLevels.CutLevelsStruct cutLevelsStruct = new UFCutLevels.CutLevelsStruct();
            UFSession.CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeSingle, ref cutLevelsStruct);
            UFSession.CutLevels.EditLevelUsingGeom(operation.Tag, 0, Data.DatumPlan.NxTag, itemData.DepthPerCut, ref cutLevelsStruct);
            UFSession.CutLevels.EditLevelUsingZ(operation.Tag, 1, this.Data.detailedBox.MinZ - 1, itemData.DepthPerCut, ref cutLevelsStruct);
            UFSession.Param.SetDoubleValue(operation.Tag, ParamGlobalCutDepth, itemData.DepthPerCut);
        }

        /// <summary>
        /// Adds the datum steep faces as trim geometry when there are any. It then writes the depth
        /// into the step distance for planar milling, or into the global cut depth for z-level
        /// milling; other types get no depth.
        /// </summary>
        private void SetDatumSteepFaces(Operation operation, OperationItemData itemData)
        {
            List<UFCamgeom.AppData> attrs = new List<UFCamgeom.AppData>();
            List<Tag> faceTags = new List<Tag>();
            foreach (CamFace camFace in Data.DatumSteep)
            {
                attrs.Add(new UFCamgeom.AppData());
                faceTags.Add(camFace.NxTag);
            }
            if (faceTags.Count > 0)
            {
                UFSession.GetUFSession().Camgeom.AppendItems(operation.Tag, CamGeomType.CamTrim, faceTags.Count, faceTags.ToArray(), attrs.ToArray());
            }
            if (operation is PlanarMilling)
            {
                UFSession.Param.SetDoubleValue(operation.Tag, ParamStepDistance, itemData.DepthPerCut);
            }
            if (operation is ZLevelMilling)
            {
                UFSession.Param.SetDoubleValue(operation.Tag, ParamGlobalCutDepth, itemData.DepthPerCut);
            }
        }

        /// <summary>
        /// Builds one part boundary from the external datum edges at the box bottom and sets the
        /// ParamCheckSurface plane. When a datum chamfer exists, it adds a cut-region start point
        /// and writes the depth. Returns false after showing an error box if any step throws.
        /// </summary>
        private bool SetDatumPlanBoundaryMultiLayer(Operation operation, OperationItemData itemData)
        {
            try
            {
                Matrix3x3 matrixxy = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

                // Same row-by-row WCS layout as GetWcsMatrix.
                double[] matrix = new double[9] { matrixxy.Xx, matrixxy.Xy, matrixxy.Xz, matrixxy.Yx, matrixxy.Yy, matrixxy.Yz, matrixxy.Zx, matrixxy.Zy, matrixxy.Zz };
                UFCambnd.BoundaryData boundaryData
                    = new UFCambnd.BoundaryData()
                    {
                        matrix = matrix,
                        origin = new double[3] { 0, 0, Data.detailedBox.MinZ },
                        boundary_type = CamBoundaryType.CamBoundaryTypeClosed,
                        plane_type = 0,
                        material_side = CamMaterialSide.CamMaterialSideOutRight,
                        ignore_islands = 0
                    };
                // All external edges go into one boundary, with one app-data entry per edge. With
                // no edges the operation gets no boundary, but the plane and depth are still set.
                if (Data.ExternalDatumEdges.Count > 0)
                {
                    UFCambnd.AppData[] bndAppdatas = new UFCambnd.AppData[Data.ExternalDatumEdges.Count];
                    boundaryData.app_data = bndAppdatas;
                    Tag[] lines = new Tag[Data.ExternalDatumEdges.Count];
                    for (int i = 0; i < Data.ExternalDatumEdges.Count; i++)
                    {
                        lines[i] = Data.ExternalDatumEdges[i].NxTag;
                    }
                    UFSession.Cambnd.AppendBndFromCurve(operation.Tag, CamGeomType.CamPart, Data.ExternalDatumEdges.Count, lines, ref boundaryData, bndAppdatas);
                }

                Point3d point3d;
                // The plane sits at the floor plan's own box bottom when a floor plan exists, else
                // at the electrode box bottom.
                if (Data.FloorPlan != null)
                {
                    DetailedBox floorPlaneDetailBox = new DetailedBox(Data.FloorPlan.NxTag, Tag.Null);
                    point3d = new Point3d(0, 0, floorPlaneDetailBox.MinZ);
                }
                else
                {
                    point3d = new Point3d(0, 0, Data.detailedBox.MinZ);
                }
                Vector3d vector3d = new Vector3d(0, 0, 1);
                Plane plane = Session.GetSession().Parts.Work.Planes.CreatePlane(point3d, vector3d, SmartObject.UpdateOption.AfterModeling);
                UFSession.Param.SetTagValue(operation.Tag, ParamCheckSurface, plane.Tag);

                // The chamfer's WCS coordinates become a new point in the work part, registered as
                // the single cut-region start point.
                if (this.Data.DatumChamfer != null)
                {
                    Point3d p = new Point3d(this.Data.DatumChamfer.WcsPoint[0], this.Data.DatumChamfer.WcsPoint[1], this.Data.DatumChamfer.WcsPoint[2]);
                    Point point = Session.GetSession().Parts.Work.Points.CreatePoint(p);
                    UFCamgeom.CustomPoint[] custom_points = new UFCamgeom.CustomPoint[1];
                    custom_points[0].point_tag = point.Tag;
                    UFSession.Camgeom.AppendCustomPoints(operation.Tag, UFCamgeom.CustomPointType.CutRegionStart, 1, custom_points);
                }

                UFSession.Param.SetDoubleValue(operation.Tag, ParamCutDepth, itemData.DepthPerCut);
                return true;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetBoundaryMultiLayer, NXMessageBox.DialogType.Error, $"SetDatumPlanBoundaryMultiLayer: {ex.Message + ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Appends a blank boundary from each top-direction non-datum face, one face at a time. An
        /// empty list returns true without changes; any exception shows an error box naming the
        /// operation and returns false.
        /// </summary>
        private bool SetEleAllBoundedPlaneBoundary(Operation operation)
        {
            try
            {
                UFCambnd.BoundaryData boundaryData
                    = new UFCambnd.BoundaryData()
                    {
                        boundary_type = CamBoundaryType.CamBoundaryTypeClosed,
                        plane_type = 0,
                        material_side = CamMaterialSide.CamMaterialSideOutRight,
                        ignore_islands = 0
                    };

                if (Data.DirectionTopFaces_NonDatum.Count > 0)
                {
                    foreach (var face in Data.DirectionTopFaces_NonDatum)
                    {
                        // The same boundary data is reused for every face, with a fresh one-entry
                        // app-data array attached before each append.
                        UFCambnd.AppData[] bndAppdatas = new UFCambnd.AppData[1];
                        boundaryData.app_data = bndAppdatas;
                        UFSession.Cambnd.AppendBndFromFace(operation.Tag, CamGeomType.CamBlank, face.NxTag, ref boundaryData);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetAllPlanes, NXMessageBox.DialogType.Error, $"SetEleAllBoundedPlaneBoundary{operation.Name + ex.Message + ex.StackTrace}");
                return false;
            }
        }

        /// <summary>
        /// Sets the global depth and automatic cut levels, then moves the last level to the floor
        /// plan's center Z when the second level is not already there. Returns false after an error
        /// box on failure.
        /// </summary>
        private bool SetEleAndDatumBody(Operation operation, OperationItemData itemData)
        {
            try
            {
                UFSession.Param.SetDoubleValue(operation.Tag, ParamGlobalCutDepth, itemData.DepthPerCut);
                UFCutLevels.CutLevelsStruct cutLevelsStruct = new UFCutLevels.CutLevelsStruct();
                // As in ApplyElectrodeBodyStrategy, user-defined then automatic is set, and the
                // struct from the second call supplies the levels compared below.
                UFSession.CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeUserDefined, ref cutLevelsStruct);
                UFSession.CutLevels.SetRangeType(operation.Tag, ParamClvRangeType.ParamClvRangeAutomatic, ref cutLevelsStruct);

                if (cutLevelsStruct.cut_levels[1].z_level != this.Data.FloorPlan.GetCenterZ())
                {
                    UFSession.CutLevels.EditLevelUsingZ(operation.Tag, cutLevelsStruct.num_levels - 1, this.Data.FloorPlan.GetCenterZ(), itemData.DepthPerCut, ref cutLevelsStruct);
                }
                return true;
            }
            catch (Exception e)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.SetOperationParameters, NXMessageBox.DialogType.Error, "SetEleAndDatumBody" + e.Message + e.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes stock, tolerance, feeds, stepover and depth per cut on one operation. Generic
        /// values go through a MillOperation builder and direct parameters; the subtype builder
        /// below handles depth per cut.
        /// </summary>
        public void SetScheme(Operation operation, OperationItemData item )
        {
            UFSession ufsession = UFSession.GetUFSession();
            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock, item.PartSideStock);
            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock, item.PartFloorStock);
            // The same tolerance goes into both entries of the two-value parameter. Example: 0.01
            // is written as {0.01, 0.01}.
            double[] positiveDoubles = new double[2] { item.Tolerance, item.Tolerance };
            ufsession.Param.Set2dValue(operation.Tag, ParamCutTolerance, positiveDoubles);

            MillOperationBuilder millingBuilder = OperationHelper.GetOperationBuilder(operation as MillOperation);
            // Feeds and speed are written only when depth, spindle speed and feed rate are all
            // positive; otherwise the operation keeps its feeds, and the builder is still
            // committed.
            if (item.DepthPerCut > 0 && item.SpindleSpeed > 0 && item.FeedRate > 0)
            {
                millingBuilder.FeedsBuilder.SpindleRpmBuilder.Value = item.SpindleSpeed;
                millingBuilder.FeedsBuilder.FeedCutBuilder.Value = item.FeedRate;
                millingBuilder.FeedsBuilder.FeedEngageBuilder.Value = item.EngageFeed;
                // Unit enums are mapped through FeedRateUnits. An enum value missing from that
                // table makes the lookup throw, before the try around Commit.
                millingBuilder.FeedsBuilder.FeedEngageBuilder.Unit = FeedRateUnits[item.EngageUnitType];
                millingBuilder.FeedsBuilder.FeedTraversalBuilder.Value = item.TransferFeed;
                millingBuilder.FeedsBuilder.FeedTraversalBuilder.Unit = FeedRateUnits[item.TransferUnitType];
            }

            try
            {
                // A commit failure is reported in an error box; the method then continues with the
                // stepover and depth steps.
                millingBuilder.Commit();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.ParameterError, NXMessageBox.DialogType.Error, $"{operation.Name + " SetScheme " + ex.Message + ex.StackTrace}");
            }
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out var Type, out var Subtype);
            // Surface contour (210) and zero stepover skip this block. Surface contour gets its
            // stepover through its own builder below.
            if (item.Stepover != 0 && Subtype != 210)
            {
                // ToolFlat stepover sets the ZigZag pattern with the value as step distance. Any
                // other type sets the Profile pattern with the value as profile step.
                if (item.StepoverType == StepoverTypeEnum.ToolFlat)
                {
                    UFSession.GetUFSession().Param.SetIntValue(operation.Tag, ParamCutPattern, CutPatternZigZag);
                    UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamStepDistance, item.Stepover);
                }
                else
                {
                    UFSession.GetUFSession().Param.SetIntValue(operation.Tag, ParamCutPattern, CutPatternProfile);
                    UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamProfileStep, item.Stepover);
                }
            }

            try
            {
                // Depth per cut lives in a different builder member for each subtype, hence one
                // branch per subtype. Subtypes not listed get no depth update, and errors here are
                // swallowed.
                if (Subtype == 210) // Surface Contour
                {
                    SurfaceContourBuilder surfaceContourBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation);
                    // For surface contour, the steep-cutting depth uses the scallop stepover type.
                    // The item's stepover goes to both the flow non-steep stepover and the
                    // area-milling stepover.
                    surfaceContourBuilder.DmareaMillingBuilder.SteepCutting.DepthPerCut.StepoverType = StepoverBuilder.StepoverTypes.Scallop;
                    surfaceContourBuilder.DmareaMillingBuilder.SteepCutting.DepthPerCut.DistanceBuilder.Value = item.DepthPerCut;

                    surfaceContourBuilder.FlowBuilder.NonSteepCutting.DepthPerCut.DistanceBuilder.Value = item.DepthPerCut;
                    surfaceContourBuilder.FlowBuilder.NonSteepCutting.Stepover.DistanceBuilder.Value = item.Stepover;

                    surfaceContourBuilder.DmareaMillingBuilder.StepoverBuilder.DistanceBuilder.Value = item.Stepover;
                    surfaceContourBuilder.Commit();
                    surfaceContourBuilder.Destroy();
                }
                else if (Subtype == 261) // Face Milling
                {
                    FaceMillingBuilder faceMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation);
                    faceMillingBuilder.DepthPerCut.Value = item.DepthPerCut;
                    faceMillingBuilder.Commit();
                    faceMillingBuilder.Destroy();
                }
                else if (Subtype == 110) // Planar Milling
                {
                    PlanarMillingBuilder planarMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation);
                    planarMillingBuilder.CutLevel.CommonDepth.Value = item.DepthPerCut;
                    planarMillingBuilder.Commit();
                    planarMillingBuilder.Destroy();
                }
                else if (Subtype == 260) // Cavity Milling
                {
                    CavityMillingBuilder cavityMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation);
                    // For cavity milling, InitializeData is called and the level type set to range
                    // before the global depth is given scallop type, part units and inheritance.
                    // ApplyGlobalDepthPerCut then pushes the value to the ranges.
                    cavityMillingBuilder.CutLevel.InitializeData();
                    cavityMillingBuilder.CutLevel.CutLevelType = CutLevel.Types.Range;
                    cavityMillingBuilder.CutLevel.GlobalDepthPerCut.StepoverType = StepoverBuilder.StepoverTypes.Scallop;
                    cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent = ParamValueIntent.PartUnits;
                    cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.InheritanceStatus = true;
                    cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = item.DepthPerCut;
                    cavityMillingBuilder.CutLevel.ApplyGlobalDepthPerCut();

                    cavityMillingBuilder.Commit();
                    cavityMillingBuilder.Destroy();
                }
                else if (Subtype == 263) // ZLevel Milling
                {
                    ZLevelMillingBuilder zLevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
                    zLevelMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = item.DepthPerCut;

                    zLevelMillingBuilder.Commit();
                    zLevelMillingBuilder.Destroy();
                }
            }
            catch (Exception)
            {
            }
            // The generic builder from the start is destroyed only here, after the subtype
            // builders have committed.
            millingBuilder.Destroy();
        }
        /// <summary>
        /// Maps the application's feed unit enum to NXOpen feed rate units for engage and traversal
        /// feeds in SetScheme. Only these five values are handled.
        /// </summary>
        public static readonly Dictionary<FeedUnitTypeEnum, FeedRateUnit> FeedRateUnits = new Dictionary<FeedUnitTypeEnum, FeedRateUnit>
            {
                { FeedUnitTypeEnum.Rapid, FeedRateUnit.Rapid },
                { FeedUnitTypeEnum.None, FeedRateUnit.None },
                { FeedUnitTypeEnum.Mmpm, FeedRateUnit.PerMinute },
                { FeedUnitTypeEnum.Mmpr, FeedRateUnit.PerRev },
                { FeedUnitTypeEnum.PercentCut, FeedRateUnit.PercentCut }
            };



        /// <summary>
        /// Applies the spark gap for the chosen stock type. It assigns a spark-gap tool and then
        /// adjusts extra stock, side or floor stock, check stock or the bottom cut level, depending
        /// on step type, selection strategy, operation type and the two config flags.
        /// </summary>
        public void SetSpark(Operation operation, OperationItemData itemData, AutoCamStockTypeEnum stockType, double sparkGap)
        {
            // Strips one trailing -R, -F or -S suffix and its digits, ignoring case, to find the
            // operation's group. Example: "ZL-F2" becomes "ZL", "ZL-r" becomes "ZL", and "A-F2-R"
            // becomes "A-F2".
            string cleanName = Regex.Replace(itemData.OperationName, @"(-[RFS]\d*)$", "", RegexOptions.IgnoreCase);
            OperationStepEnum operationStepEnum;
            // 通过 Group 快速获取步骤信息
            var groupInfo = WorkingScheme.FindGroupByName(cleanName);

            // 如果没找到对应的配置，按粗加工名称再查找
            if (groupInfo == null)
            {
                // The fallback swaps every "-F" in the name for "-R", so a finishing operation
                // with no group of its own takes the step type of its rough counterpart. The step
                // type is read from whatever group this second lookup returns, else from the item.
                groupInfo = WorkingScheme.FindGroupByName(itemData.OperationName.Replace("-F", "-R"));
                // The fallback uses the full item name, not the stripped one. Example: "ZL-F1"
                // with no "ZL" group is looked up as "ZL-R1".
                operationStepEnum = groupInfo?.StepType ?? itemData.OperationStep;
            }
            else
            {
                operationStepEnum = groupInfo.StepType;
            }

            // Reference-step operations keep their tool and stock untouched.
            if (operationStepEnum == OperationStepEnum.Reference)
            {
                // 参考刀具不需要进行特殊处理
                return;
            }

            // NegativeTool: the operation always moves to a spark-gap tool. Only the boundary and
            // planar-face strategies change stock, and only by lowering side stock.
            if (stockType == AutoCamStockTypeEnum.NegativeTool)
            {
                // An existing tool with the spark-gap name prefix is reused; otherwise a tool is
                // created from the scheme library with the gap.
                Tool tool = ValidateTool(itemData.DefaultTool, stockType, sparkGap)
                    ?? CAMOperationMethod.CreateTool(itemData.DefaultTool, WorkingScheme.ToolLibrary, sparkGap);
                // Makes the operation a member of the tool's group, which is how the tool is
                // assigned here.
                UFSession.Ncgroup.AcceptMember(tool.Tag, operation.Tag);
                if (itemData.SelectionStrategy == SelectionStrategyEnum.DutamBoundary
                    || (itemData.SelectionStrategy == SelectionStrategyEnum.AllPlanarFaces))
                {
                    //限制面刀路
                    if (UseDatumSurroundSpark)
                    {
                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                    itemData.PartSideStock);
                    }
                    else
                    {
                        // Example: side stock 0.05 and gap 0.1 write -0.05, so the side is cut
                        // deeper by the gap.
                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                            itemData.PartSideStock - sparkGap);
                    }
                }
            }
            else if (stockType == AutoCamStockTypeEnum.NegativeToolZ)
            {
                Tool tool = ValidateTool(itemData.DefaultTool, stockType, sparkGap)
                    ?? CAMOperationMethod.CreateTool(itemData.DefaultTool, WorkingScheme.ToolLibrary, sparkGap);
                UFSession.Ncgroup.AcceptMember(tool.Tag, operation.Tag);
                // NegativeToolZ rough and semi-finish: the gap goes into ParamExtraStock. For
                // cavity or z-level milling, the bottom level may also be moved.
                if (operationStepEnum == OperationStepEnum.Roughing || operationStepEnum == OperationStepEnum.SemiFinishing)
                {
                    UFSession.Param.SetDoubleValue(operation.Tag, ParamExtraStock, sparkGap);
                    if (operation is CavityMilling || operation is ZLevelMilling)
                    {
                        // Loads the current cut levels; the last index is the bottom level, and
                        // index 0 is the top.
                        SetCutLevelDialog.LoadCutLevels(operation.Tag, out UFCutLevels.CutLevelsStruct s);
                        int index = s.num_levels - 1;
                        // The bottom level is moved only when it sits exactly on the datum Z
                        // level, compared by exact floating-point equality.
                        if (s.cut_levels[index].z_level == Data.DatumZLevel)
                        {
                            // The new bottom equals datum Z minus gap plus protect. Example: top
                            // 20, bottom 5, gap 0.1, protect 0.3 give offset 14.8, so the level
                            // moves to 20 - 14.8 = 5.2. The level's own depth per cut is kept.
                            double offset = s.cut_levels[0].z_level - s.cut_levels[index].z_level
                                            + sparkGap - Data.DatumPlaneProtect;
                            UFSession.GetUFSession().CutLevels.EditLevelUsingZ(operation.Tag, index
                                , s.cut_levels[0].z_level - offset, s.cut_levels[index].local_cut_depth, ref s);
                        }
                    }
                }
                else
                {
                    // Finishing steps under NegativeToolZ: the branch taken depends on the
                    // selection strategy.
                    if (itemData.SelectionStrategy == SelectionStrategyEnum.DatumPlane)
                    {
                        // DatumPlane adds the gap as extra stock only when UseDatumSpark is on.
                        // Side and floor stock are reset to the item's values either way.
                        if (UseDatumSpark)
                        {
                            UFSession.Param.SetDoubleValue(operation.Tag, ParamExtraStock, sparkGap);
                        }
                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                    itemData.PartSideStock);
                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                            itemData.PartFloorStock);
                    }
                    else if (itemData.SelectionStrategy == SelectionStrategyEnum.DutamBoundary
                        || (itemData.SelectionStrategy == SelectionStrategyEnum.AllPlanarFaces))///限制面刀路
                    {
                        if (UseDatumSurroundSpark)
                        {
                            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                itemData.PartSideStock);
                        }
                        else
                        {
                            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                itemData.PartSideStock - sparkGap);
                        }
                    }
                    else if (itemData.SelectionStrategy == SelectionStrategyEnum.ElectrodeGeometryBoundary
                           || (itemData.SelectionStrategy == SelectionStrategyEnum.DatumPlaneTopBoundary))
                    {
                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                            itemData.PartSideStock);
                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                            itemData.PartFloorStock);
                    }
                    else
                    {
                        // Every strategy not named above adds the gap as extra stock. Z-level
                        // milling also gets check stock equal to the protect margin minus the gap,
                        // for example 0.3 - 0.1 = 0.2.
                        if (operationStepEnum != OperationStepEnum.Roughing
                                    && operationStepEnum != OperationStepEnum.SemiFinishing)
                        {
                            UFSession.Param.SetDoubleValue(operation.Tag, ParamExtraStock, sparkGap);

                            if (operation is ZLevelMilling)
                            {
                                ZLevelMillingBuilder zLevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
                                zLevelMillingBuilder.CutParameters.CheckStock.Value = Data.DatumPlaneProtect - sparkGap;
                                zLevelMillingBuilder.Commit();
                                zLevelMillingBuilder.Destroy();
                            }
                        }
                    }
                }
            }
            else if (stockType == AutoCamStockTypeEnum.NegativeStock)
            {
                // NegativeStock rough and semi-finish: same extra-stock and bottom-level handling
                // as NegativeToolZ, but the tool is created differently.
                if (operationStepEnum == OperationStepEnum.Roughing || operationStepEnum == OperationStepEnum.SemiFinishing)
                {
                    // A newly created ball tool gets gap 0 while other tools get the gap. The
                    // lookup still searches by the spark-gap name.
                    Tool tool = ValidateTool(itemData.DefaultTool, stockType, sparkGap)
                        ?? CAMOperationMethod.CreateTool(itemData.DefaultTool, WorkingScheme.ToolLibrary, ToolNameHelper.IsBallTool(itemData.DefaultTool, sparkGap) ? 0 : sparkGap);
                    UFSession.Ncgroup.AcceptMember(tool.Tag, operation.Tag);
                    UFSession.Param.SetDoubleValue(operation.Tag, ParamExtraStock, sparkGap);
                    if (operation is CavityMilling || operation is ZLevelMilling)
                    {
                        SetCutLevelDialog.LoadCutLevels(operation.Tag, out UFCutLevels.CutLevelsStruct s);
                        int index = s.num_levels - 1;
                        if (s.cut_levels[index].z_level == Data.DatumZLevel)
                        {
                            double offset = s.cut_levels[0].z_level - s.cut_levels[index].z_level
                                            + sparkGap - Data.DatumPlaneProtect;
                            UFSession.GetUFSession().CutLevels.EditLevelUsingZ(operation.Tag, index
                                , s.cut_levels[0].z_level - offset, s.cut_levels[index].local_cut_depth, ref s);
                        }
                    }
                }
                else
                {
                    // Non-ball finishing tools get a spark-gap tool and strategy-specific stock.
                    // Ball tools skip tool assignment and only have both stocks raised by the gap.
                    if (!ToolNameHelper.IsBallTool(itemData.DefaultTool, sparkGap))
                    {
                        Tool tool = ValidateTool(itemData.DefaultTool, stockType, sparkGap)
                            ?? CAMOperationMethod.CreateTool(itemData.DefaultTool, WorkingScheme.ToolLibrary, sparkGap);
                        UFSession.Ncgroup.AcceptMember(tool.Tag, operation.Tag);
                        if (itemData.SelectionStrategy == SelectionStrategyEnum.DatumPlane)
                        {
                            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                itemData.PartSideStock);
                            // With UseDatumSpark, DatumPlane floor stock grows by the gap.
                            // Example: floor 0 and gap 0.1 give 0.1.
                            if (UseDatumSpark)
                            {
                                UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                                    itemData.PartFloorStock + sparkGap);
                            }
                            else
                            {
                                UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                                    itemData.PartFloorStock);
                            }
                        }
                        else if (itemData.SelectionStrategy == SelectionStrategyEnum.AllPlanarFaces)
                        {
                            //限制面刀路
                            if (UseDatumSurroundSpark)
                            {
                                UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                        itemData.PartSideStock);
                            }
                            else
                            {
                                UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                    itemData.PartSideStock - sparkGap);
                            }
                            // Planar faces always get floor stock plus the gap, whatever the
                            // side-stock flag.
                            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                                itemData.PartFloorStock + sparkGap);
                        }
                        else if (itemData.SelectionStrategy == SelectionStrategyEnum.DutamBoundary
                            || (itemData.SelectionStrategy == SelectionStrategyEnum.DatumPlaneTopBoundary))
                        {
                            if (UseDatumSurroundSpark)
                            {
                                UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                    itemData.PartSideStock);
                            }
                            else
                            {
                                //边界曲线
                                UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                    itemData.PartSideStock - sparkGap);
                            }
                            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                                    itemData.PartFloorStock);
                            
                        }
                        else if (itemData.SelectionStrategy == SelectionStrategyEnum.ElectrodeGeometryBoundary)
                        {
                            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                                itemData.PartSideStock);
                            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                                itemData.PartFloorStock);
                        }
                        else
                        {
                            // Other strategies raise the floor stock by the gap. Z-level milling
                            // also gets check stock lowered by the gap from the protect margin.
                            UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                                itemData.PartFloorStock + sparkGap);
                            if (operation is ZLevelMilling)
                            {
                                ZLevelMillingBuilder zLevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
                                zLevelMillingBuilder.CutParameters.CheckStock.Value = Data.DatumPlaneProtect - sparkGap;
                                zLevelMillingBuilder.Commit();
                                zLevelMillingBuilder.Destroy();
                            }
                        }
                    }
                    else
                    {
                        // Ball tool finish: side and floor each grow by the gap. Example: side
                        // 0.05, floor 0 and gap 0.1 give 0.15 and 0.1.
                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamSideStock,
                            itemData.PartSideStock + sparkGap);
                        UFSession.GetUFSession().Param.SetDoubleValue(operation.Tag, ParamFloorStock,
                            itemData.PartFloorStock + sparkGap);
                    }
                }
            }
        }
    }
}
