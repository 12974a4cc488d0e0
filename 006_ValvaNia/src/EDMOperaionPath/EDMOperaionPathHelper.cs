/*
 * Builds an NX planar profiling CAM operation and its tool path from the selections and settings
 * in an EDMOperaionPathData. CreateOperation first runs InitCam, which creates the CAM setup,
 * finds NC_PROGRAM and creates the MCS and WORKPIECE geometry groups; these fields must be set
 * before GetOperation attaches the new operation to them. It then nests program groups named after
 * the work part, creates the operation and tool, and defines the boundary, floor plane and
 * non-cutting moves through a PlanarMillingBuilder. Finally it generates the path and runs a gouge
 * check; for an open boundary with gouges, it switches the tool side and generates the path again.
 */
using GalnoZo.CAM;
using ValvaNia.CAM;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static NXOpen.CAM.NcmPlanarEngRetBuilder;

namespace ValvaNia.EDMOperaionPath
{ 
    public class EDMOperaionPathHelper
    {
        EDMOperaionPathData _data;
        public EDMOperaionPathHelper(EDMOperaionPathData data)
        {
            _data = data;
        }
        public GalnoZo.RunResult CreateOperation()
        {
            GalnoZo.RunResult result = new GalnoZo.RunResult();
            // The CAM setup and geometry groups are created before the diameter is checked. On a
            // failure the init methods show their own message box, so ResultInfo is left empty.
            if (!InitCam())
            {
                result.Result = -1;
                return result;
            }
            if (_data.Diameter <= 0)
            {
                result.Result = -1;
                result.ResultInfo = EDMOperaionPathRes.Please_enter_the_diameter;
                return result;
            }
            // A boundary that is not a closed ring only raises a listing-window notice. The run
            // continues, and SetOperBoundary then builds an open boundary instead of a closed one.
            if (!_data.IsFaceRing)
            { 
                PubTools.ShowListingWindow(EDMOperaionPathRes.no_closed);
            }
            // The program group name is the part's journal identifier with a "W" suffix added only
            // when it is missing, compared case-insensitively. For example, "P123" becomes
            // "P123W", while "p123w" stays as it is.
            string Identifier = Session.GetSession().Parts.Work.JournalIdentifier;
            if (!Identifier.ToUpper().EndsWith("W"))
            {
                Identifier += "W";
            }
            string sideStr ;
            if (_data.IsInsideHoleFace)
            {
                sideStr = "InSide";
            }
            else
            {
                sideStr = "OutSide";
            }
            // This gives the hierarchy NC_PROGRAM / identifier / InSide or OutSide.
            // AddProgramGroup looks each name up in the whole group collection first, so on a
            // rerun existing groups of those names are reused.
            NXOpen.CAM.NCGroup prgAll = AddProgramGroup(ProGroup, Identifier, "PROGRAM");
            NXOpen.CAM.NCGroup prgSide = AddProgramGroup(prgAll, sideStr, "PROGRAM");
            NXOpen.CAM.Operation oper = GetOperation(prgSide);
            if (oper == null)
            {
                result.Result = -1;
                return result;
            }
            // The boundary has to be set before generation, because GenerateToolPath works from
            // the edges and floor plane attached here.
            if (!SetOperBoundary(oper))
            { 
                result.Result = -1;
                return result;
            }
            // GeneratePros is a new list for each helper instance. Here it holds just this
            // operation, and it is passed to both generation and the gouge check.
            GeneratePros.Add(oper); 
            if (GeneratePros.Count > 0)
            {
                Session.GetSession().Parts.Work.CAMSetup.GenerateToolPath(GeneratePros.ToArray());
            } 
            Session.GetSession().Parts.Work.CAMSetup.GougeCheck(GeneratePros.ToArray(), false, true, false, 0.1);
            NXOpen.CAM.GougeCheckResults results = oper.GougeCheckResults;
            Debug.Print(oper.GougeCheckStatus.ToString());
            // Only open boundaries are retried. The first boundary's tool side is changed, and the
            // path is regenerated once without a second gouge check.
            if (!_data.IsFaceRing&& results.NumberGouges>0)
            {
                SetOperBoundaryToolSide(oper);
                Session.GetSession().Parts.Work.CAMSetup.GenerateToolPath(GeneratePros.ToArray());
            }

            // Switches to the manufacturing application and refreshes the operation navigator. Any
            // exception is ignored, so a failure here does not turn a created operation into an
            // error.
            try
            {
                ValvaNia.Utils.NXOpenAPI.ToUG_APP_MANUFACTURING();
                NXOpen.UF.UFSession.GetUFSession().UiOnt.Refresh();
            }
            catch (Exception)
            {
            }
            return new GalnoZo.RunResult();
        }
        /// <summary>
        /// Configures the operation's geometry and non-cutting moves. The builder is destroyed in
        /// the finally block whether Commit succeeds or not; on an exception it shows a message and
        /// returns false.
        /// </summary>
        private bool SetOperBoundary(Operation oper)
        {
            PlanarMillingBuilder planarMillingBuilder = null;
            try
            {
                // The boundary uses the WCS orientation matrix, with its origin at the lowest WCS
                // Z of the vertical-face box. It defaults to closed, and becomes open when the
                // selected faces do not form a ring.
                NXOpen.UF.UFCambnd.BoundaryData BData = new NXOpen.UF.UFCambnd.BoundaryData();
                BData.matrix = CalcTools.GetMatrix(Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element);
                BData.origin = new double[] { 0, 0, _data.VerticallyFaceBox.WcsMinZ };
                BData.boundary_type = NXOpen.UF.CamBoundaryType.BoundaryTypeClosed;
                BData.plane_type = 0;
                BData.material_side = NXOpen.UF.CamMaterialSide.MaterialSideOutRight;
                BData.ignore_islands = 0;
                if (!_data.IsFaceRing)
                {
                    BData.boundary_type = NXOpen.UF.CamBoundaryType.BoundaryTypeOpen;
                    BData.material_side = NXOpen.UF.CamMaterialSide.MaterialSideOutRight;
                }

                // There is one app-data entry for each edge, so the array length matches the curve
                // count passed to AppendBndFromCurve.
                NXOpen.UF.UFCambnd.AppData[] appdata = new NXOpen.UF.UFCambnd.AppData[_data.AllVerBotEdges.Count];
                BData.app_data = appdata;
                ufs.Cambnd.AppendBndFromCurve(oper.Tag, NXOpen.UF.CamGeomType.CamPart, _data.AllVerBotEdges.Count, _data.AllVerBotEdges.ToArray(), ref BData, appdata);
                // The floor plane from CreateFloorPlane is stored on the operation as the tag
                // value of parameter 3007.
                var plane = CreateFloorPlane();
                ufs.Param.SetTagValue(oper.Tag, 3007, plane.Tag);

                // The clearance plane lies 10 above the highest WCS Z of the vertical-face box,
                // with an absolute Z normal. Its point is used as given, without the
                // CalcTools.GetAbsPoint conversion used in CreateFloorPlane.
                Point3d p1 = new Point3d(0, 0, _data.VerticallyFaceBox.WcsMaxZ + 10);
                Vector3d normal = new Vector3d(0.0, 0.0, 1.0);
                Plane planeLow = Session.GetSession().Parts.Work.Planes.CreatePlane(p1, normal, SmartObject.UpdateOption.AfterModeling);

                planarMillingBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(oper);
                // Closed-area engage copies the open-area settings: a 180° arc of radius 100, with
                // zero height and zero minimum clearance.
                planarMillingBuilder.NonCuttingBuilder.EngageClosedAreaBuilder.EngRetType = NcmPlanarEngRetBuilder.EngRetTypes.SameAsOpenArea; 
                planarMillingBuilder.NonCuttingBuilder.EngageOpenAreaBuilder.ArcAngle = 180;
                planarMillingBuilder.NonCuttingBuilder.EngageOpenAreaBuilder.RadiusBuilder.Value = 100;
                planarMillingBuilder.NonCuttingBuilder.EngageOpenAreaBuilder.HeightBuilder.Value = 0;
                planarMillingBuilder.NonCuttingBuilder.EngageOpenAreaBuilder.MinimumClearance = NcmPlanarEngRetBuilder.MinClearanceTypes.Clearance;
                planarMillingBuilder.NonCuttingBuilder.EngageOpenAreaBuilder.MinClearanceBuilder.Value = 0;
                
                // Clears the transfer tool axes and the engage and retract vectors, so none of
                // them carries an explicit direction into the committed operation.
                NXObject nullNXOpen_NXObject = null;
                Direction nullNXOpen_Direction = null;
                planarMillingBuilder.NonCuttingBuilder.TransferAvoidanceFromBuilder.ToolAxis = nullNXOpen_Direction;
                planarMillingBuilder.NonCuttingBuilder.TransferAvoidanceGohomeBuilder.ToolAxis = nullNXOpen_Direction;
                planarMillingBuilder.NonCuttingBuilder.EngageClosedAreaBuilder.Vector = nullNXOpen_Direction;
                planarMillingBuilder.NonCuttingBuilder.EngageOpenAreaBuilder.Vector = nullNXOpen_Direction;
                planarMillingBuilder.NonCuttingBuilder.EngageInitialClosedBuilder.Vector = nullNXOpen_Direction;
                planarMillingBuilder.NonCuttingBuilder.EngageInitialOpenBuilder.Vector = nullNXOpen_Direction;
                planarMillingBuilder.NonCuttingBuilder.RetractAreaBuilder.Vector = nullNXOpen_Direction;
                planarMillingBuilder.NonCuttingBuilder.RetractFinalBuilder.Vector = nullNXOpen_Direction;

                planarMillingBuilder.NonCuttingBuilder.ClearanceBuilder.Axis = nullNXOpen_NXObject;
                planarMillingBuilder.NonCuttingBuilder.ClearanceBuilder.ClearanceType = NcmClearanceBuilder.ClearanceTypes.Plane;
                planarMillingBuilder.NonCuttingBuilder.ClearanceBuilder.PlaneXform = planeLow;

                //切削
                planarMillingBuilder.NonCuttingBuilder.CutcomType = NcmPlanarBuilder.CutcomTypes.AllFinishPasses;//刀具半径补偿模式
                planarMillingBuilder.NonCuttingBuilder.CutcomOutputContactPoint = true;

                // For an inside hole, the first boundary set (the one appended above) is set to
                // cut on its inside, and conventional cutting is used.
                if (_data.IsInsideHoleFace)
                {
                    BoundaryPlanarMill MainBoundary = planarMillingBuilder.PartBoundary;
                    BoundarySetList bl = MainBoundary.BoundaryList;
                    TaggedObject tagItem = bl.FindItem(0);//获第一的坑
                    BoundarySetPlanarMill boundarySetPlanarMill = (BoundarySetPlanarMill) tagItem;
                    boundarySetPlanarMill.ToolSide = BoundarySet.ToolSideTypes.Inside;
                    planarMillingBuilder.CutParameters.CutDirection.Type = CutDirection.Types.Conventional;
                }

                planarMillingBuilder.Commit();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(EDMOperaionPathRes.Set_boundaries, NXMessageBox.DialogType.Error,
                    "SetOperBoundary" + ex.Message + ex.StackTrace);
                return false;
            }
            finally
            {
                if (null != planarMillingBuilder)
                {
                    planarMillingBuilder.Destroy();
                }
            }
            return true;
        }
        /// <summary>
        /// 切换边界的刀具侧
        /// </summary>
        /// <returns></returns>
        private bool SetOperBoundaryToolSide(Operation oper)
        {
            PlanarMillingBuilder planarMillingBuilder = null;
            try
            {

                planarMillingBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(oper); 
                BoundaryPlanarMill MainBoundary = planarMillingBuilder.PartBoundary;
                BoundarySetList bl = MainBoundary.BoundaryList;
                // Reads the first boundary set, which is the single one created by
                // SetOperBoundary.
                TaggedObject tagItem = bl.FindItem(0);//获第一的坑
                BoundarySetPlanarMill boundarySetPlanarMill = (BoundarySetPlanarMill) tagItem;
                if (boundarySetPlanarMill.ToolSide == BoundarySet.ToolSideTypes.Outside && _data.IsInsideHoleFace)
                {
                    boundarySetPlanarMill.ToolSide = BoundarySet.ToolSideTypes.Inside;
                }
                else
                {
                    boundarySetPlanarMill.ToolSide = BoundarySet.ToolSideTypes.Outside;
                } 
                planarMillingBuilder.Commit();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(EDMOperaionPathRes.Set_boundaries, NXMessageBox.DialogType.Error,
                    "SetOperBoundaryToolSide " + ex.Message + ex.StackTrace);
                return false;
            }
            finally
            {
                if (null != planarMillingBuilder)
                {
                    planarMillingBuilder.Destroy();
                }
            } 
            return true;
        }

        /// <summary>
        /// 创建压线电的平面 
        /// </summary>
        /// <returns></returns>
        NXOpen.Plane CreateFloorPlane()
        {
            var wcs = Session.GetSession().Parts.Work.WCS;
            Matrix3x3 wcsOrientation = wcs.CoordinateSystem.Orientation.Element;
            Point3d p1;
            NXOpen.Vector3d normal = new NXOpen.Vector3d(wcsOrientation.Zx, wcsOrientation.Zy, wcsOrientation.Zz);
            double[] p;
            NXOpen.Plane planeLow;
            switch (_data.SpecifyFloorType)
            {
                case EDMOperaionPathData.SpecifyFloorTypeEnum.Plane:
                    p = CalcTools.GetAbsPoint(new double[] { 0, 0, _data.SelectFaceBox.WcsMinZ });
                    break;
                // The offset is added in WCS before conversion. For example, a face box with
                // minimum Z 5 and PlaneOffset 2 gives a floor at WCS Z 7.
                case EDMOperaionPathData.SpecifyFloorTypeEnum.Offset:
                    p = CalcTools.GetAbsPoint(new double[] { 0, 0, _data.SelectFaceBox.WcsMinZ+ _data.PlaneOffset });
                    break;
                // The specified point is used directly as absolute coordinates, without conversion
                // from WCS.
                case EDMOperaionPathData.SpecifyFloorTypeEnum.Specify:
                    p = new double[] { _data.SpecifyPoint.X, _data.SpecifyPoint.Y, _data.SpecifyPoint.Z };
                    break;
                // Any other floor type falls back to the top of the vertical-face box.
                default:
                    p = CalcTools.GetAbsPoint(new double[] { 0, 0, _data.VerticallyFaceBox.WcsMaxZ });
                    break;
            }

            p1 = new Point3d(p[0], p[1], p[2]);
            planeLow = Session.GetSession().Parts.Work.Planes.CreatePlane(p1, normal, SmartObject.UpdateOption.AfterModeling);
            return planeLow;
        }

        /// <summary>
        /// Creates the operation and makes it a member of the tool, geometry and program groups.
        /// Any exception, including one from a null program group, shows a message and returns
        /// null.
        /// </summary>
        NXOpen.CAM.Operation GetOperation(NXOpen.CAM.NCGroup ProParentGroup)
        {
            try
            {
                string subtype = "PLANAR_PROFILE";
                // The subtype name depends on the value from PelvaLio.Tools.GetRelease: 1847 or
                // higher uses PLANAR_PROFILING, and lower values use PLANAR_PROFILE.
                var release = PelvaLio.Tools.GetRelease();
                if (release >= 1847)
                {
                    subtype = "PLANAR_PROFILING";
                }
                NXOpen.Tag operTag;
                ufs.Oper.Create("mill_planar", subtype, out operTag);
                var tool = CreateTool();
                if (tool != null)
                {
                    ufs.Ncgroup.AcceptMember(tool.Tag, operTag);
                }

                NXOpen.CAM.Operation operation =
                    (NXOpen.CAM.Operation)NXOpen.Utilities.NXObjectManager.Get(operTag);
                // The operation goes under WORKPIECE when it exists, and falls back to MCS
                // otherwise.
                if (WorkpieceGroup!=null)
                {
                    ufs.Ncgroup.AcceptMember(WorkpieceGroup.Tag, operTag);
                }
                else
                {
                    ufs.Ncgroup.AcceptMember(MCSGroup.Tag, operTag);
                }

                ufs.Ncgroup.AcceptMember(ProParentGroup.Tag, operTag);
                return operation;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(EDMOperaionPathRes.Creation_operation_error, NXMessageBox.DialogType.Error,
                    EDMOperaionPathRes.GetOperation + ex.Message + ex.StackTrace);
                return null;
            }

        }
        /// <summary>
        /// 创建刀具
        /// </summary>
        /// <returns></returns>
        NXOpen.CAM.Tool CreateTool()
        {
            // The tool name is "D" followed by the diameter with its decimal point removed. For
            // example, 6.5 gives "D65" and 10 gives "D10". An existing tool of that name is
            // reused, so its stored settings are kept.
            string toolName = $"D{_data.Diameter.ToString().Replace(".", "")}";
            var tool = ToolHelper.GetOldTool(toolName);
            if (tool == null)
            {
                // 创建Tool数据
                GalnoZo.CAM.Tool toolData = new GalnoZo.CAM.Tool();
                toolData.Diameter = _data.Diameter; //直径
                // The length spans from the bottom of the selected face up to the top of the body,
                // plus 10. For example, a maximum Z of 50 and a minimum Z of -20 give a length of
                // 80.
                toolData.Length = _data.SelectBodyBox.WcsMaxZ - _data.SelectFaceBox.WcsMinZ + 10; //刀长
                toolData.ToolNumber = 301; //刀号
                tool = ToolHelper.CreateSimpleMillTool(toolData, toolName, 0);
            }
            return tool;
        }

        /// <summary>
        /// UF session shared by the boundary, parameter, group and geometry calls in this class.
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        List<CAMObject> GeneratePros = new List<CAMObject>();

        /// <summary>
        /// Set by InitCam; the top-level program group under which AddProgramGroup nests the part
        /// group.
        /// </summary>
        NXOpen.CAM.NCGroup ProGroup;
        NXOpen.CAM.NCGroup GeoGroup;

        /// <summary>
        /// Created by InitGeometry under MCSGroup, and preferred by GetOperation as the operation's
        /// geometry parent.
        /// </summary>
        NXOpen.CAM.NCGroup WorkpieceGroup;


        /// <summary>
        /// Starts a CAM session, creates a mill_planar setup on the work part, and looks up the
        /// machine and program groups by name before building the geometry groups.
        /// </summary>
        private bool InitCam()
        {
            try
            {
                Session.GetSession().CreateCamSession();
                CamSetup = Session.GetSession().Parts.Work.CreateCamSetup("mill_planar");

                MacGroup = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject("GENERIC_MACHINE");
                ProGroup = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject("NC_PROGRAM");
                return InitGeometry();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(EDMOperaionPathRes.Creation_operation_error, NXMessageBox.DialogType.Error, "InitCam(" + ex.Message + ex.StackTrace);
                return false;
            }

        }

        /// <summary>
        /// 图形组
        /// </summary>
        /// <returns></returns>
        private bool InitGeometry()
        {
            try
            {
                GeoGroup = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject("GEOMETRY");
                MCSGroup = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection
                    .CreateGeometry(GeoGroup, "mill_planar", "MCS",
                        NXOpen.CAM.NCGroupCollection.UseDefaultName.True,
                        "MCS");

                WorkpieceGroup = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection
                    .CreateGeometry(MCSGroup, "mill_planar", "WORKPIECE",
                        NXOpen.CAM.NCGroupCollection.UseDefaultName.True,
                        "WORKPIECE");

                NXOpen.UF.UFCamgeom.AppData[] appDatas = new NXOpen.UF.UFCamgeom.AppData[] { default(NXOpen.UF.UFCamgeom.AppData) };
                ufs.Camgeom.AppendItems(WorkpieceGroup.Tag, CamGeomType.CamPart, 1, new NXOpen.Tag[] { _data.SelectBodyBox.Tag }, appDatas);
                //工件
                int X_direction_1 = 2;
                int X_direction_2 = 2;
                NXOpen.UF.UFCam.BlankGeomType blank_type = UFCam.BlankGeomType.AutomaticBlock;

                //Stock_offset
                double stock_offset = 0;//设置工件偏置量  
                if (stock_offset <= 0)
                {
                    stock_offset = 0.2;
                }
                double[] blank_param_ptr = new double[6] { X_direction_1, X_direction_1
                    , X_direction_2, X_direction_2, stock_offset, 0 };
                ufs.Cam.SetAutoBlank(WorkpieceGroup.Tag, blank_type, blank_param_ptr);
                return true;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, EDMOperaionPathRes.Failed_to_create_a_graphics_group + Environment.NewLine + ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// 创建程序组
        /// </summary>
        /// <param name="pg"></param>
        /// <param name="groupName"></param>
        /// <param name="subtypeName"></param>
        /// <returns></returns>
        public NXOpen.CAM.NCGroup AddProgramGroup(NXOpen.CAM.NCGroup pg, string groupName, string subtypeName)
        {
            NXOpen.CAM.NCGroup groupInside = null;
            try
            {
                groupInside = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject(groupName);
            }
            catch (Exception)
            {
            }

            if (groupInside == null)
            {
                try
                {
                    groupInside = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection
                        .CreateProgram(pg, "mill_planar", subtypeName,
                            NXOpen.CAM.NCGroupCollection.UseDefaultName.False,
                            groupName);
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Error, NXMessageBox.DialogType.Error, string.Format(EDMOperaionPathRes.Failed_to_create_the_group, groupName) + Environment.NewLine + ex.Message + ex.StackTrace);
                    return null;
                }
            }
            return groupInside;
        }
        CAMSetup CamSetup;



        NXOpen.CAM.NCGroup MCSGroup;
       

        NXOpen.CAM.NCGroup MacGroup;
    }
}
