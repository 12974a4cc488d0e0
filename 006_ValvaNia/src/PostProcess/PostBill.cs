/*
 * Gathers everything one program bill needs before post-processing and drawing in NX. CalcData
 * measures the display part's visible bodies in a WCS placed at the MCS and, for electrodes,
 * collects datum faces. It then creates anchor points for dimensions, fills one table row per
 * program from its operations' tool, feed, stock and time data, and deletes drawing sheets that
 * carry the new sheet name. CheckData, GougeCheck and CalculateMinToolLength check the selected
 * programs, and CalcView turns the measured boxes into view placements, dimensions and datum
 * notes. Warnings collect in the shared WringInfos list, and CalcView relies on the state CalcData
 * leaves behind.
 */
using ValvaNia.PostProcess.Entitys;
using ValvaNia.Utils.Data;
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Config.ProgramBill;
using DormeTia;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// Holds one bill's state between calls. Most fields stay null or empty until CalcData fills
    /// them, so CalcView and DrawTest need CalcData to have run first.
    /// </summary>
    public class PostBill
    {
        /// <summary>
        /// Placement rectangles of the top and front views in drawing units. CalcViewRect fills
        /// them, and CalcView reads their centres. DrawTest outlines them.
        /// </summary>
        private RectangleF _topViewRect;
        private RectangleF _frontViewRect;
        /// <summary>
        /// Set by CalcData. GetMachiningType and the view layout methods read it with no null
        /// check, so they depend on CalcData having stored it.
        /// </summary>
        private ProgramBillTemplateConfig _template;
        private UFSession _ufSession;
        /// <summary>
        /// Taken from the work part when the bill is constructed. GougeCheck builds its gouge check
        /// on this setup.
        /// </summary>
        private CAMSetup _camSetup;

        /// <summary>
        /// Filled from the session's display part by CalcData, or by PrepareSideSelection when it
        /// runs earlier.
        /// </summary>
        public NXOpen.Part DisplayPart { get; set; }
        /// <summary>
        /// Set by CalcTopViewScale when the part's length is at least its stacked Y and Z extents.
        /// CalcViewRect then uses it to pick between side-by-side and stacked placement.
        /// </summary>
        public bool isHorizontal {
            get;
            set;
        }
        public string MCSName { get; set; }
        /// <summary>
        ///  账单名称
        /// </summary>
        public string BillName { get; set; }


        /// <summary>
        /// 加工图名称
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        /// MCS坐标系
        /// </summary>
        public CoordinateSystem MCS { get; set; }

        /// <summary>
        /// 工件到MCSZ坐标系距离
        /// </summary>
        public double Z_Offset { get; set; }

        /// <summary>
        /// 组后处理数据
        /// </summary>
        public List<GroupPostNXObject> GroupPostNXObjects { get; set; }

        /// <summary>
        /// 视图
        /// </summary>
        public List<ViewData> Views { get; set; }

        /// <summary>
        /// 总加工时间
        /// </summary>
        public double TotalCutTime { get; set; }

        /// <summary>
        /// 后处理数据警告信息
        /// </summary>
        public List<string> WringInfos { get; set; }

        /// <summary>
        /// 产品属性
        /// </summary>
        public ProgramBillAttribute ProgramAttribute { get; set; }

        /// <summary>
        /// 是否处理电极
        /// </summary>
        public bool IsElectorde { get; set; }

        /// <summary>
        /// 长度补偿是否设置深度值
        /// </summary>
        public bool ToolLengthUseDepth { get; set; }

        /// <summary>
        /// 所有实体数据
        /// </summary>
        public DetailedBox PartsViewBox { get; set; }

        /// <summary>
        /// 基准框
        /// </summary>
        public DetailedBox FindingFace { get; set; }

        /// <summary>
        /// Z基准面实体
        /// </summary>
        public DetailedBox DatumBaseBox { get; set; }

        /// <summary>
        /// Z基准框
        /// </summary>
        public DetailedBox DatumPlaneBox { get; set; }



        /// <summary>
        /// Z基准点
        /// </summary>
        public NXOpen.Point DatumPlanePoint { get; set; }

        /// <summary>
        /// 视图实体
        /// </summary>
        private List<NXOpen.Tag> DisplayPartTags { get; set; }



        /// <summary>
        ///  Z基准面
        /// </summary>
        public List<NXOpen.Tag> DatumPlaneTags { get; set; }

        /// <summary>
        /// Z垂直平面
        /// </summary>
        public List<NXOpen.Tag> DatumPlaneZTags { get; set; }

        /// <summary>
        ///  机床X百分比基准,X工件参考面
        /// </summary>
        public List<NXOpen.Tag> DatumFaceTags { get; set; }

        //机床Y百分比基准,X工件参考面
        public List<NXOpen.Tag> DatumFaceXYTags { get; set; }

        //Z轴向量是否沿着CSYS
        public bool IsVectorZ { get; set; }

        /// <summary>
        /// 工件坐标系设置
        /// </summary>
        public ElectrodeDrawing.WorkpieceSettingRemarkData WorkpieceRemarkData { get; set; }

        /// <summary>
        ///电极寻找Z基准点 
        /// </summary>
        public double[] ZDatumPoint { get; set; }

        /// <summary>
        ///电极Z基准点点 
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartCenterDimPoint { get; set; }

        /// <summary>
        ///电极Z最大值点 
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartCenterMaxZPoint { get; set; }

        /// <summary>
        ///电极Z最小值点 
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartCenterMinZPoint { get; set; }

        /// <summary>
        ///电极图左上角点 
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartLeftTopPoint { get; set; }

        /// <summary>
        ///电极图左下角点 
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartLeftBottomPoint { get; set; }

        /// <summary>
        ///电极图右上角点 
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartRightTopPoint { get; set; }

        /// <summary>
        ///零件Z基准面引用点 
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartDatumPlanePoint { get; set; }

        /// <summary>
        ///零件Z基准面引用点 
        /// </summary>
        public ElectrodeDrawing.DimensionPoint PartZDatumPoint { get; set; }

        /// <summary>
        /// SheetPoints
        /// </summary>
        public List<ElectrodeDrawing.DimensionPoint> SheetPoints { get; set; }


        /// <summary>
        /// 电极sheet表
        /// </summary>
        public List<DrawingSheet> Sheets { get; set; }

        /// <summary>
        /// 程序账单单
        /// </summary>
        public List<DormeTia.Server.ProgramBill> ProgramBills { get; set; }


        /// <summary>
        /// 本地FTP有附件
        /// </summary>
        public List<string> LocalAnnexFiles { get; set; }

        //是否已挑选过后处理
        public bool Selected { get; set; }

        //是否有程序更新
        public bool ProgramUpdate { get; set; }

        /// <summary>
        /// 所属后处理部件
        /// </summary>
        public PostPart ParentPostPart { get; set; }

        /// <summary>
        /// 图层 (steel: trailing number of the program group name; 0 = none)
        /// </summary>
        public int TargetLayer { get; set; }

        /// <summary>
        /// 工件名称 (shown and uploaded instead of the bill name when set)
        /// </summary>
        public string ResName { get; set; }

        /// <summary>
        /// 程序备注
        /// </summary>
        public string NCRemarks { get; set; }

        /// <summary>
        /// Owner of the ResName / NCRemarks kept on the program group (the part's ResId):
        /// the names of these two are the attribute titles.
        /// </summary>
        public string ResNameOwnerId => ParentPostPart?.ResId;
        /// <summary>
        /// Both owner ids come from the parent part's ResId, so they are null for a bill built
        /// without a parent part.
        /// </summary>
        public string NCRemarksOwnerId => ParentPostPart?.ResId;

        /// <summary>
        /// 分中方式 entered by the user (empty: derived, see GetSymmerMethod)
        /// </summary>
        public string CenteringMethod { get; set; }

        /// <summary>
        /// 标注Z值的点
        /// </summary>
        public List<double[]> ZPoints { get; set; } = new List<double[]>();

        /// <summary>
        /// 是否标注Z值
        /// </summary>
        public bool LabelZ { get; set; }

        /// <summary>
        /// 部件截图
        /// </summary>
        public string PartImageFile { get; set; }

        /// <summary>
        /// 过切检查失败 (its failed groups are deselected)
        /// </summary>
        public bool HasGougeCheckFailed { get; private set; }

        /// <summary>
        /// The bill's bodies: the visible bodies, only those on TargetLayer when it is set and holds any.
        /// </summary>
        public List<Tag> BodyTags
        {
            // Picks the bodies by layer. With TargetLayer 3 and visible bodies on layers 1, 3 and
            // 3, it returns the two on layer 3. If no body is on layer 3, it falls back to every
            // visible body.
            get
            {
                // Stays null until CalcData or PrepareSideSelection has gathered the visible
                // bodies.
                if (DisplayPartTags == null) return null;
                if (TargetLayer <= 0) return DisplayPartTags;
                // A tag that does not resolve to a Body yields a null layer, which never equals
                // TargetLayer, so that tag is left out.
                var onLayer = DisplayPartTags.Where(t => (NXOpen.Utilities.NXObjectManager.Get(t) as Body)?.Layer == TargetLayer).ToList();
                return onLayer.Count > 0 ? onLayer : DisplayPartTags;
            }
        }

        /// <summary>
        /// Z zero of the drawing at the workpiece top (MCS origin on the top face).
        /// </summary>
        public bool DrawingZZeroAtWorkpieceTop => Math.Abs(Z_Offset) < 0.001;

        /// <summary>
        /// Faces picked as finding (side) faces through PrepareSideSelection.
        /// </summary>
        private ElectrodeDrawing.WorkpieceData _sideSelection;

        #region 构造函数

        /// <summary>
        /// Sets up everything through the other constructor first, then records the owning part.
        /// </summary>
        public PostBill(PostPart parentPostPart, ProgramBillAttribute programAttribute, bool isElectorde)
            : this(programAttribute, isElectorde)
        {
            ParentPostPart = parentPostPart;
        }

        /// <summary>
        /// Creates empty collections so that later Add and AddRange calls need no null checks. It
        /// reads the UF session and the work part's CAM setup at once, so a work part must be open
        /// when a bill is built.
        /// </summary>
        public PostBill(ProgramBillAttribute programAttribute, bool isElectorde)
        {
            WringInfos = new List<string>();

            DatumPlaneTags = new List<Tag>();
            DatumPlaneZTags = new List<Tag>();
            DatumFaceTags = new List<Tag>();
            DatumFaceXYTags = new List<Tag>();
            IsVectorZ = false;
            //电极点
            SheetPoints = new List<ValvaNia.ElectrodeDrawing.DimensionPoint>();
            _ufSession = UFSession.GetUFSession();


            // The setup of the work part at this moment is kept. GougeCheck uses it even if the
            // work part changes later.
            _camSetup = NXOpen.Session.GetSession().Parts.Work.CAMSetup;
            ProgramUpdate = false;

            GroupPostNXObjects = new List<GroupPostNXObject>();
            ProgramBills = new List<DormeTia.Server.ProgramBill>();
            LocalAnnexFiles = new List<string>();

            Views = new List<ViewData>();
            Sheets = new List<DrawingSheet>();

            ProgramAttribute = programAttribute;
            IsElectorde = isElectorde;

            WorkpieceRemarkData = new ElectrodeDrawing.WorkpieceSettingRemarkData();

        }


        #endregion

        /// <summary>
        /// 计算数据
        /// </summary>
        public bool CalcData(ProgramBillTemplateConfig template, bool electrodeToolLengthUseDepth)
        {
            // Stored first, because CalcPorgramData goes through GetMachiningType, which reads the
            // template's machining types.
            _template = template;
            if (IsElectorde)
            {
                ToolLengthUseDepth = electrodeToolLengthUseDepth;
            }

            DisplayPart = NXOpen.Session.GetSession().Parts.Display;
            // Aligns the WCS with the MCS, so that each DetailedBox below measures its extents
            // along the MCS axes.
            DisplayPart.WCS.SetOriginAndMatrix(MCS.Origin, MCS.Orientation);
            DisplayPartTags = GetDisplayBodyTags();

            var boxes = new List<DetailedBox>();
            foreach (var tag in DisplayPartTags)
            {
                boxes.Add(new DetailedBox(tag));
            }
            // One box enclosing every visible body. It drives Z_Offset, the dimension points and
            // the view sizes.
            PartsViewBox = ValvaNia.Utils.CalcTools.MergerDetailedBox(boxes.ToArray());
            // Side faces picked through PrepareSideSelection replace the whole-part box as the
            // finding face, unless a FindingFace was already set.
            if (FindingFace == null && _sideSelection != null && _sideSelection.SymmetryFaces.Count > 0)
                FindingFace = ValvaNia.Utils.CalcTools.MergerDetailedBox(_sideSelection.SymmetryFaces.Select(t => new DetailedBox(t)).ToArray());
            // With no picked faces, the finding face is the box of all bodies.
            if (FindingFace == null)
                FindingFace = PartsViewBox;
            if (IsElectorde)
            {
                //收集基准面信息
                FindingDatumBaseBox(DisplayPartTags[0]);
            }
            var mcsWcsOrigin = ValvaNia.Utils.CalcTools.GetWCSPoint(MCS.Origin);
            // Height of the MCS origin above the top of the parts. For example, an origin WCS Z of
            // 10 and a box top of 10 give 0, which DrawingZZeroAtWorkpieceTop treats as zero at
            // the workpiece top.
            Z_Offset = mcsWcsOrigin[2] - PartsViewBox.WcsMaxZ;

            //工件坐标系设置备注
            WorkpieceRemarkData.GetWorkpieceRemark(PartsViewBox);

            //计算尺寸信息
            DimensionCalc();


            // For an update the sheet gets its own name: bill "E01" gets sheet "E01Update".
            // DeleteOldSheets then removes only the old update sheet and keeps the sheet named
            // after the bill.
            SheetName = BillName;
            if (ProgramUpdate)
            {
                SheetName = BillName + "Update";
            }
            // When the program data yields warnings, it returns before any sheet is deleted, so
            // existing sheets stay untouched.
            if (!CalcPorgramData())
                return false;

            DeleteOldSheets();

            return true;
        }

        /// <summary>
        /// 获取显示部件中可见的实体
        /// </summary>
        /// <returns></returns>
        private List<Tag> GetDisplayBodyTags()
        {
            // Collects the tags of bodies that are neither blanked nor on a layer whose status is
            // 4, then adds steel component data tags from the root component's children.
            var tags = new List<Tag>();
            var part = DisplayPart;
            var ufSession = UFSession.GetUFSession();
            try
            {
                // Works on a copy of the body collection.
                foreach (Body body in part.Bodies.ToArray())
                {
                    int layerStatus;
                    ufSession.Layer.AskStatus(body.Layer, out layerStatus);
                    if (layerStatus == 4 || body.IsBlanked)
                        continue;
                    tags.Add(body.Tag);
                }
                // Parts without an assembly skip the steel component lookup.
                if (part.ComponentAssembly.RootComponent != null)
                {
                    var steelTags = ValvaNia.ElectrodeBase.CreateElectrodeBaseUtils.GetSteelComponentsDataTags(part.ComponentAssembly.RootComponent.GetChildren());
                    tags.AddRange(steelTags);
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The display reset runs whether or not the scan finished.
                ValvaNia.Utils.PubTools.SetDisPlay(part);
            }
            return tags;
        }

        /// <summary>
        /// 收集基准面信息
        /// </summary>
        /// <param name="bodyTag"></param>
        private void FindingDatumBaseBox(Tag bodyTag)
        {
            // Sorts the body's planar faces into the datum lists by the attributes they carry. One
            // face can land in several lists: DatumPlan or DatumFace (never both), plus the side
            // list and the Z list.
            var body = NXOpen.Utilities.NXObjectManager.Get(bodyTag) as Body;
            foreach (Face face in body.GetFaces())
            {
                // Non-planar faces are never datum candidates, even if they carry a datum
                // attribute.
                if (face.SolidFaceType != Face.FaceType.Planar)
                    continue;
                if (ValvaNia.Utils.PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumPlan.ToString()))
                    DatumPlaneTags.Add(face.Tag);
                else if (ValvaNia.Utils.PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumFace.ToString()))
                    DatumFaceTags.Add(face.Tag);

                // Faces tagged as any of the four side datums feed the XY list, which forms the
                // base box when no datum plane faces up.
                if (ValvaNia.Utils.PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumRight.ToString())
                    || ValvaNia.Utils.PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumLeft.ToString())
                    || ValvaNia.Utils.PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumBack.ToString())
                    || ValvaNia.Utils.PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumFront.ToString()))
                    DatumFaceXYTags.Add(face.Tag);

                if (ValvaNia.Utils.PropertyTool.CheckPropertyExist(face, DatumFaceEnum.ZDirPlan.ToString()))
                    DatumPlaneZTags.Add(face.Tag);
            }

            // Marks the datum plane as facing Z when any DatumPlan face's normal has a Z component
            // that rounds to 1 at five places. For example, 0.999996 counts, but 0.99999 does not.
            foreach (var planeTag in DatumPlaneTags)
            {
                var faceData = new FaceData(planeTag);
                if (Math.Round(faceData.Direction[2], 5) == 1d)
                    IsVectorZ = true;
            }

            var boxes = new List<DetailedBox>();
            // When no datum plane faces Z, the base box merges the ZDirPlan faces with the side
            // datum faces. Otherwise it merges the DatumPlan faces with the DatumFace faces. In
            // both cases the first plane face's box becomes DatumPlaneBox.
            if (!IsVectorZ)
            {
                foreach (var planeTag in DatumPlaneZTags)
                {
                    var box = new DetailedBox(planeTag);
                    if (DatumPlaneBox == null)
                        DatumPlaneBox = box;
                    boxes.Add(box);
                }
                foreach (var faceTag in DatumFaceXYTags)
                {
                    boxes.Add(new DetailedBox(faceTag));
                }
                DatumBaseBox = ValvaNia.Utils.CalcTools.MergerDetailedBox(boxes.ToArray());
            }
            else
            {
                foreach (var planeTag in DatumPlaneTags)
                {
                    var box = new DetailedBox(planeTag);
                    if (DatumPlaneBox == null)
                        DatumPlaneBox = box;
                    boxes.Add(box);
                }
                foreach (var faceTag in DatumFaceTags)
                {
                    boxes.Add(new DetailedBox(faceTag));
                }
                DatumBaseBox = ValvaNia.Utils.CalcTools.MergerDetailedBox(boxes.ToArray());
            }

            // Creates the anchor for the isometric datum note. It lies 2 in from the plane box's
            // max X and 4 in from its min Y, at its min Z. For example, a box with X -10..30, Y
            // 0..20 and Z 5 gives WCS (28, 4, 5), which is converted to absolute coordinates.
            if (DatumPlaneBox != null)
            {
                var wcsPoint = new double[] { DatumPlaneBox.WcsMaxX - 2d, DatumPlaneBox.WcsMinY + 4d, DatumPlaneBox.WcsMinZ };
                var absPoint = ValvaNia.Utils.CalcTools.GetAbsPoint(wcsPoint);
                DatumPlanePoint = NXOpen.Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(absPoint[0], absPoint[1], absPoint[2]));
            }
        }

        /// <summary>
        /// 计算尺寸信息
        /// </summary>
        private void DimensionCalc()
        {
            var partsBox = PartsViewBox;
            var datumBox = DatumBaseBox;
            // Steel bills have no datum base box, so the corner points fall back to the whole-part
            // box.
            if (datumBox == null)
                datumBox = partsBox;

            // The MCS origin becomes the ordinate origin of the top and front views. Center, max Z
            // and min Z share X and Y of 0 and differ only in Z.
            PartCenterDimPoint = new ElectrodeDrawing.DimensionPoint(MCS.Origin);
            PartCenterMaxZPoint = new ElectrodeDrawing.DimensionPoint(new double[] { 0d, 0d, partsBox.WcsMaxZ });
            PartCenterMinZPoint = new ElectrodeDrawing.DimensionPoint(new double[] { 0d, 0d, partsBox.WcsMinZ });
            // Corners take X and Y from the datum box and Z from the part top. For example, datum
            // box X -20..20 and Y -15..15 with top Z 0 give left-top (-20, 15, 0), left-bottom
            // (-20, -15, 0) and right-top (20, 15, 0).
            PartLeftTopPoint = new ElectrodeDrawing.DimensionPoint(new double[] { datumBox.WcsMinX, datumBox.WcsMaxY, partsBox.WcsMaxZ });
            PartLeftBottomPoint = new ElectrodeDrawing.DimensionPoint(new double[] { datumBox.WcsMinX, datumBox.WcsMinY, partsBox.WcsMaxZ });
            PartRightTopPoint = new ElectrodeDrawing.DimensionPoint(new double[] { datumBox.WcsMaxX, datumBox.WcsMaxY, partsBox.WcsMaxZ });
            // Only electrodes get a point at the datum box's top Z. CreateFrontViewDimensions
            // dimensions it when it is set.
            if (IsElectorde)
            {
                PartDatumPlanePoint = new ElectrodeDrawing.DimensionPoint(new double[] { 0d, 0d, datumBox.WcsMaxZ });
                SheetPoints.Add(PartDatumPlanePoint);
            }
            // ZDatumPoint is supplied by the caller. When present, its point lets CreateZDatumNote
            // label the top view.
            if (ZDatumPoint != null)
            {
                var zPoint = new Point3d(ZDatumPoint[0], ZDatumPoint[1], ZDatumPoint[2]);
                PartZDatumPoint = new ElectrodeDrawing.DimensionPoint(zPoint);
                SheetPoints.Add(PartZDatumPoint);
            }
            SheetPoints.Add(PartCenterDimPoint);
            SheetPoints.Add(PartCenterMaxZPoint);
            SheetPoints.Add(PartCenterMinZPoint);
            SheetPoints.Add(PartLeftTopPoint);
            SheetPoints.Add(PartLeftBottomPoint);
            SheetPoints.Add(PartRightTopPoint);

            // Creates an NX point for each dimension point that has no tag yet, puts it on layer
            // 256 and stores its tag. The dimensions attach to these tags.
            foreach (var point in SheetPoints)
            {
                if (point.PointTag != Tag.Null)
                    continue;
                var pnt = NXOpen.Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(point.AbsPoint[0], point.AbsPoint[1], point.AbsPoint[2]));
                _ufSession.Obj.SetLayer(pnt.Tag, 256);
                point.PointTag = pnt.Tag;
            }
        }

        /// <summary>
        /// 确认部件数据
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // Any unselected program marks the bill as an update. CalcData then names the sheet
            // with an "Update" suffix, so this must run before CalcData for that to take effect.
            var anySelected = false;
            foreach (var group in GroupPostNXObjects)
            {
                foreach (var postObject in group.PostNXObjects)
                {
                    if (!postObject.Selected)
                        ProgramUpdate = true;
                    else
                        anySelected = true;
                }
            }
            // With no program selected, including a bill with no groups at all, a warning is added
            // and false is returned.
            if (!anySelected)
            {
                WringInfos.Add(BillName + PostProcessRes.Please_check_the_programs_that_need_post_processing);
            }
            return anySelected;
        }

        /// <summary>
        /// 过切检查
        /// </summary>
        /// <returns></returns>
        public bool GougeCheck(bool ToolCollisionCheck, bool batchProcessing, bool gougeCheck, bool automaticBatchConfigChecks)
        {
            // Gouges count when gouge checking is on; holder collisions when tool collision
            // checking is on (alone or through the automatic batch checks).
            bool countGouges = gougeCheck;
            // Gouges and holder collisions are counted separately. For example, with tool
            // collision check and the automatic batch checks on but gouge check off, only holder
            // collisions fail an operation.
            bool countCollisions = ToolCollisionCheck && (gougeCheck || automaticBatchConfigChecks);
            HasGougeCheckFailed = false;
            var operations = new List<NXOpen.CAM.CAMObject>();
            var groups = new List<NXOpen.CAM.CAMObject>();
            // Only selected programs inside selected groups are checked. Their NC groups go to the
            // builder, and their operations are read back afterwards.
            foreach (var item in GroupPostNXObjects)
            {
                if (!item.Selected)
                    continue;
                foreach (var program in item.PostNXObjects)
                {
                    if (!program.Selected)
                        continue;
                    operations.AddRange(program.NXObjects);
                    groups.Add(program.NXNcGroup);
                }
            }

            var info = new List<string>();
            NXOpen.CAM.GougeCheckBuilder gougeCheckBuilder1 = null;
            try
            {
                // Committing the builder runs the check on the NC groups. Holder checking follows
                // ToolCollisionCheck even when collisions are not counted.
                gougeCheckBuilder1 = _camSetup.CreateGougeCheckBuilder(groups.ToArray());
                gougeCheckBuilder1.CheckToolAndHolder = ToolCollisionCheck;
                gougeCheckBuilder1.Commit();
            }
            catch (Exception ex)
            {
                info.Add(ex.Message);
                WringInfos.AddRange(info);
                HasGougeCheckFailed = true;
                return false;
            }
            finally
            {
                if (gougeCheckBuilder1 != null)
                    gougeCheckBuilder1.Destroy();
            }

            // Results are read from each operation after the commit. The count flags decide which
            // counts turn into messages.
            foreach (var item in operations)
            {
                var op = item as Operation;
                var gougeCheckResults = op.GougeCheckResults;
                bool failed = false;
                if (countGouges && gougeCheckResults.NumberGouges > 0)
                {
                    info.Add($"{op.JournalIdentifier}{string.Format(PostProcessRes.Found_gouge_motions, gougeCheckResults.NumberGouges)}");
                    failed = true;
                }
                if (countCollisions && gougeCheckResults.NumberHolderCollisions > 0)
                {
                    info.Add($"{op.JournalIdentifier}{string.Format(PostProcessRes.The_tool_holder_collided_with_gouging_movements, gougeCheckResults.NumberHolderCollisions)}");
                    failed = true;
                }
                // The program and its group record the result; a failed group is taken out of the output.
                foreach (var group in GroupPostNXObjects)
                {
                    foreach (var postObject in group.PostNXObjects.Where(p => p.NXObjects.Contains(item)))
                    {
                        postObject.HasGougeChecked = true;
                        if (!failed) continue;
                        postObject.GougeCheckPassed = false;
                        postObject.GougeCheckInfo = info.LastOrDefault();
                        postObject.GougeCheckFailedToolName = postObject.ToolName;
                        group.Selected = false;
                        HasGougeCheckFailed = true;
                    }
                }
            }
            WringInfos.AddRange(info);
            // True only when this run produced no message. All messages are also added to the
            // shared warnings.
            return info.Count == 0;
        }
        /// <summary>
        /// ResId the bill is uploaded under: an electrode bill is named after its electrode,
        /// a steel bill belongs to the part.
        /// </summary>
        public string GetUploadResId()
        {
            // For example, an electrode bill "E1" uploads under "E1". A steel bill uses its part's
            // ResId, and a bill with no parent part falls back to its own name.
            if (IsElectorde && !string.IsNullOrEmpty(BillName))
                return BillName;
            return ParentPostPart?.ResId ?? BillName;
        }

        /// <summary>
        /// 分中方式: the entered one, else the electrode's centering type, else the workpiece
        /// setting (X/Y/Z) of the sheet.
        /// </summary>
        public string GetSymmerMethod()
        {
            // An empty string counts as nothing entered, so the derived method is used instead.
            if (!string.IsNullOrEmpty(CenteringMethod))
                return CenteringMethod;
            if (IsElectorde && ProgramAttribute != null)
                return ProgramAttribute.MiddleTypeName;
            return WorkpieceRemarkData?.RemarkTypeString();
        }

        /// <summary>
        /// 工件名称: names of the displayed workpiece bodies (component display name, else body
        /// name), electrodes left out, joined with ",".
        /// </summary>
        public string GetWorkpieceName()
        {
            var names = new List<string>();
            // Before any body gathering this yields an empty string. Names repeat only once, in
            // first-seen order. For example, two bodies of component "A" and a loose body "B" give
            // "A,B".
            foreach (var tag in DisplayPartTags ?? new List<Tag>())
            {
                // Bodies flagged as electrodes are skipped, so an electrode-only part gives an
                // empty name.
                if (ValvaNia.Utils.PropertyTool.IsElectrode(tag))
                    continue;
                var body = NXOpen.Utilities.NXObjectManager.Get(tag) as Body;
                if (body == null)
                    continue;
                // A body inside a component is listed under the component's display name, not the
                // body's own name.
                string name = body.OwningComponent != null ? body.OwningComponent.DisplayName : body.Name;
                if (!string.IsNullOrEmpty(name) && !names.Contains(name))
                    names.Add(name);
            }
            return string.Join(",", names);
        }

        /// <summary>
        /// Workpiece data of the bill's bodies for picking the finding (side) faces; the picked
        /// faces give FindingFace in CalcData. Null when the bill shows no body.
        /// </summary>
        public ElectrodeDrawing.WorkpieceData PrepareSideSelection()
        {
            // Can run before CalcData, so it loads the display part and visible bodies itself when
            // they are still missing.
            if (DisplayPart == null)
                DisplayPart = NXOpen.Session.GetSession().Parts.Display;
            if (DisplayPart == null)
                return null;
            if (DisplayPartTags == null)
                DisplayPartTags = GetDisplayBodyTags();
            // The layer filter of BodyTags applies, so only the target layer's bodies are offered
            // for picking when any exist.
            var tags = BodyTags;
            if (tags == null || tags.Count == 0)
                return null;
            var data = new ElectrodeDrawing.WorkpieceData(null);
            foreach (var tag in tags)
            {
                var partObject = NXOpen.Utilities.NXObjectManager.Get(tag) as NXObject;
                if (partObject == null) continue;
                data.PartNXobjects.Add(partObject);
                data.PartsBodyTags.Add(tag);
                data.PartBoxs.Add(new DetailedBox(tag));
            }
            if (data.PartBoxs.Count == 0)
                return null;
            data.SymmetryPartBox = ValvaNia.Utils.CalcTools.MergerDetailedBox(data.PartBoxs.ToArray());
            data.SelectFaceType = ValvaNia.Entity.SelectFaceTypeEnum.Side;
            // Faces picked earlier carry over into the new selection data.
            if (_sideSelection != null)
                data.SymmetryFaces.AddRange(_sideSelection.SymmetryFaces);
            _sideSelection = data;
            // Clearing FindingFace lets the next CalcData rebuild it from the picked faces instead
            // of keeping an older box.
            FindingFace = null;
            return data;
        }

        /// <summary>
        /// 最短刀长: the collision analysis of the selected programs' tools (template settings);
        /// each program takes its tool's minimum length. False, with the analysis' message, when a
        /// tool does not pass.
        /// </summary>
        public bool CalculateMinToolLength()
        {
            // Only selected programs in selected groups take part. Operations shared by several
            // programs are analysed once, and with no operations the check passes.
            var posts = GroupPostNXObjects.Where(g => g.Selected).SelectMany(g => g.PostNXObjects).Where(p => p.Selected).ToList();
            var operations = posts.SelectMany(p => p.NXObjects).OfType<Operation>().Distinct().ToList();
            if (operations.Count == 0)
                return true;
            try
            {
                // The analysis options come from the template, with fixed defaults when CalcData
                // has not stored a template yet.
                var analyzer = new ToolCollisionLengthAnalyzer(NXOpen.Session.GetSession().Parts.Work, new ToolCollisionLengthAnalyzer.Options
                {
                    CheckHolder = _template?.ToolCollisionCheck ?? true,
                    StockMode = _template?.GougeCheckStockMode ?? GougeCheckStockModeEnum.Auto,
                    UserDefinedStock = _template?.GougeCheckStockValue ?? 0,
                    ApplyChanges = _template?.AutoAdjustToolLength ?? false,
                    HolderOffsetMode = _template?.ToolHolderOffsetMode ?? ToolHolderOffsetModeEnum.BasedOnMinimumToolLength,
                    ToolLengthAllowance = _template?.MinToolLengthAllowance ?? 0.1,
                    FluteLengthAllowance = _template?.MinFluteLengthAllowance ?? 0
                });
                bool passed = true;
                foreach (var result in analyzer.Analyze(operations))
                {
                    // Each result's attributes are written before its programs get their minimum
                    // tool length.
                    ToolCollisionLengthAnalyzer.WriteAttributes(result);
                    // Every program that holds any operation of this result gets the result's
                    // minimum length and added length.
                    foreach (var post in posts.Where(p => p.NXObjects.Any(o => result.Operations.Contains(o as Operation))))
                    {
                        post.MinToolLength = result.MinToolLength;
                        post.ToolLengthAdded = result.ToolLengthAdded;
                    }
                    // Results that do not apply never fail the check. Each failing result adds its
                    // own warning, and the loop still visits the rest.
                    if (result.IsApplicable && !result.Passed)
                    {
                        WringInfos.Add(BillName + ": " + result.Information);
                        passed = false;
                    }
                }
                return passed;
            }
            catch (Exception ex)
            {
                WringInfos.Add(BillName + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Builder of a parametric milling tool (null when the tool has none).
        /// </summary>
        internal static MillingToolBuilder CreateCompatibleMillingToolBuilder(UFSession ufs, Tool tool)
        {
            // The builder is returned undestroyed, so the caller is responsible for it. Null means
            // no tool was given or the builder could not be created.
            if (tool == null)
                return null;
            try
            {
                return NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Length of the tool's shank (its tapered shank; 0 without one).
        /// </summary>
        internal static double ReadToolShankTotalLength(UFSession ufs, Tool tool, MillingToolBuilder builder)
        {
            // Without a builder or without a tapered shank, the result is 0.
            if (builder == null || !builder.UseTaperedShank)
                return 0.0;
            return builder.TaperedShankLengthBuilder.Value;
        }

        /// <summary>
        /// 计算程序数据
        /// </summary>
        /// <returns></returns>
        private bool CalcPorgramData()
        {
            // Turns each program's operations into one table row and sums cut times per group. It
            // also collects tool number mismatches and, for electrodes, tools without numbers. It
            // returns false when any warning is present.
            var cutTimes = new List<double>();
            var tNCountsNotTheSame = new List<string>();
            var toolNos = new List<string>();

            foreach (var group in GroupPostNXObjects)
            {

                // Stores the workpiece setting types from WorkpieceRemarkData as integer
                // attributes on every program group's NC group.
                ValvaNia.Utils.PropertyTool.SetAttribute(group.NXNcGroup, "WorkpieceSettingXType", (int)WorkpieceRemarkData.WorkpieceSettingXType);
                ValvaNia.Utils.PropertyTool.SetAttribute(group.NXNcGroup, "WorkpieceSettingYType", (int)WorkpieceRemarkData.WorkpieceSettingYType);
                ValvaNia.Utils.PropertyTool.SetAttribute(group.NXNcGroup, "WorkpieceSettingZType", (int)WorkpieceRemarkData.WorkpieceSettingZType);


                foreach (var item in group.PostNXObjects)
                {
                    // The first operation fills the program's own row. Later operations fill a
                    // scratch row that is merged into it.
                    NxSheetTableRowData onxSheetTableRowData = null;
                    foreach (var camObject in item.NXObjects)
                    {
                        if (onxSheetTableRowData == null)
                        {
                            FillRowData(item, camObject as Operation);
                            onxSheetTableRowData = item;
                            // Every operation's time counts toward the group, whether or not its
                            // row could be merged.
                            group.CutTime += onxSheetTableRowData.CutTime;
                        }
                        else
                        {
                            var rowData = new NxSheetTableRowData();
                            FillRowData(rowData, camObject as Operation);
                            group.CutTime += rowData.CutTime;
                            var merged = MergeRowData(onxSheetTableRowData, rowData);
                            // A tool number that differs from the first operation's cannot be
                            // merged. The warning is added once per program group name.
                            if (!merged)
                            {
                                var toolChangeWarning = onxSheetTableRowData.ProgramGroupName + PostProcessRes.The_program_group_changes_tools_multiple_times;
                                if (!WringInfos.Contains(toolChangeWarning))
                                    WringInfos.Add(toolChangeWarning);
                            }
                        }
                        //检查NC编程中刀具补偿器号与加工参数中刀具编号是否一致
                        CheckToolNo(camObject as Operation, item.ToolName, item.ToolNumber, tNCountsNotTheSame);
                        // The row's tool number comes from the first operation. A 0 there lists
                        // the tool name once, but this only becomes a warning for electrodes.
                        if (item.ToolNumber == 0 && !toolNos.Contains(item.ToolName))
                            toolNos.Add(item.ToolName);

                    }
                }
                cutTimes.Add(group.CutTime);
            }
            // Electrode groups count by their longest group, steel groups by their sum. For
            // example, group times of 10, 25 and 5 give 25 for an electrode and 40 for steel.
            if (IsElectorde)
                TotalCutTime = cutTimes.Max();
            else
                TotalCutTime = cutTimes.Sum();

            if (tNCountsNotTheSame.Count > 0)
            {
                WringInfos.Add(PostProcessRes.The_following_tool_numbers_are_inconsistent_in_output_Please_reset_the_tool_numbers);
                WringInfos.AddRange(tNCountsNotTheSame);
            }
            if (toolNos.Count > 0 && IsElectorde)
            {
                WringInfos.Add(PostProcessRes.The_following_cutting_tools_do_not_have_tool_numbers_Please_reset_the_tool_numbers);
                WringInfos.AddRange(toolNos);
            }
            // The count covers the whole shared list, so warnings left by earlier calls on this
            // bill also make this return false.
            return WringInfos.Count == 0;
        }

        /// <summary>
        /// 读取工序的加工数据
        /// </summary>
        /// <param name="row"></param>
        /// <param name="op"></param>
        private void FillRowData(NxSheetTableRowData row, Operation op)
        {
            // The tool is the operation's parent in the machine tool view.
            var tool = (Tool)op.GetParent(CAMSetup.View.MachineTool);
            FillToolData(row, op, tool);
            FillFeedData(row, op);
            row.Stepover = GetStepover(op);
            FillStockData(row, op);
            row.CutTime = op.GetToolpathTime();
            // The machining type follows the larger of the two stocks. For example, part 0.3 and
            // floor 0.1 look up 0.3.
            row.MachiningType = GetMachiningType(Math.Max(row.FloorStock, row.PartStock));
        }

        /// <summary>
        /// 合并同一刀具的加工数据
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns>刀号不同返回false</returns>
        private bool MergeRowData(DormeTia.Config.SheetTableRowData first, DormeTia.Config.SheetTableRowData second)
        {
            // Rows with different tool numbers are left unchanged. The caller turns false into a
            // tool change warning.
            if (first.ToolNumber != second.ToolNumber)
                return false;

            // The merged row keeps the smaller stocks, the deeper cut, the later stepover and the
            // summed time. For example, 0.3/0.2 with depth 0.5 merged with 0.1/0.1 with depth 0.8
            // gives 0.1/0.1, shown as "0.100/0.100", with depth 0.8.
            first.PartStock = Math.Min(first.PartStock, second.PartStock);
            first.FloorStock = Math.Min(first.FloorStock, second.FloorStock);
            first.PartAndFloorStock = string.Format("{0}/{1}", first.PartStock.ToString("n3"), first.FloorStock.ToString("n3"));
            first.CutDepth = Math.Max(first.CutDepth, second.CutDepth);
            first.Stepover = second.Stepover;
            first.CutTime += second.CutTime;
            first.MachiningType = GetMachiningType(Math.Max(first.FloorStock, first.PartStock));
            return true;
        }

        /// <summary>
        /// 刀号检查
        /// </summary>
        /// <param name="op"></param>
        /// <param name="toolName"></param>
        /// <param name="toolNumber"></param>
        /// <param name="toolNumbers"></param>
        private void CheckToolNo(Operation op, string toolName, int toolNumber, List<string> toolNumbers)
        {
            int opToolNumber = 0;
            // Reads two integer parameters of the operation, codes 1038 and 1040, into
            // opToolNumber and opAdjustRegister, and compares both with the row's tool number.
            _ufSession.Param.AskIntValue(op.Tag, 1038, out opToolNumber);
            int opAdjustRegister = 0;
            _ufSession.Param.AskIntValue(op.Tag, 1040, out opAdjustRegister);
            // A mismatch in either value lists the operation. For example, row 5 against values 5
            // and 6 adds the operation identifier, two spaces and the tool name.
            if (toolNumber != opToolNumber || toolNumber != opAdjustRegister)
                toolNumbers.Add(op.JournalIdentifier + "  " + toolName);
        }

        /// <summary>
        /// 根据余量获取加工类型
        /// </summary>
        /// <param name="stock"></param>
        /// <returns></returns>
        private string GetMachiningType(double stock)
        {
            // Keeps the template types whose stock value parses and whose maximum is at least the
            // stock. For example, stock 0.3 against maxima 0.05, 0.5 and 1 keeps the last two.
            var machiningTypes = _template.ProgramMachiningTypes.Where(p => ProgramMachiningTypeConfig.TryParseStockValue(p.StockValue, out double minimum, out double maximum, out bool isRange) && maximum >= stock).ToList();
            if (machiningTypes.Count > 0)
            {
                // The config sort decides which of the candidates wins. With none left, the
                // machining type is empty.
                machiningTypes.Sort(new ProgramMachiningTypeConfigSort());
                return machiningTypes.FirstOrDefault().MachiningType;
            }
            return string.Empty;
        }

        /// <summary>
        /// 刀具信息
        /// </summary>
        /// <param name="row"></param>
        /// <param name="op"></param>
        /// <param name="tool"></param>
        private void FillToolData(NxSheetTableRowData row, Operation op, Tool tool)
        {
            var ufSession = UFSession.GetUFSession();
            int toolNumber;
            // Reads the tool's integer and double parameters by code into the named locals.
            ufSession.Param.AskIntValue(tool.Tag, 1038, out toolNumber);
            double diameter;
            ufSession.Param.AskDoubleValue(tool.Tag, 1000, out diameter);
            double toolLength;
            ufSession.Param.AskDoubleValue(tool.Tag, 1001, out toolLength);
            double fluteLength;
            ufSession.Param.AskDoubleValue(tool.Tag, 1002, out fluteLength);
            double lengthOffset;
            ufSession.Param.AskDoubleValue(tool.Tag, 1049, out lengthOffset);
            // The tool length is reduced by the value read into lengthOffset. That reduced length
            // also serves as the flute length of a tapered tool.
            toolLength -= lengthOffset;
            var taperedFluteLength = toolLength;

            row.ToolName = tool.JournalIdentifier;
            row.ToolNumber = toolNumber;
            row.ToolDiameter = diameter;
            try
            {
                // The holder name falls back to the library name, and an empty result leaves the
                // row's holder name as it was.
                string holderName = "";
                string holderLibName = "";
                ufSession.Param.AskStrValue(tool.Tag, 1063, out holderName);
                ufSession.Param.AskStrValue(tool.Tag, 1064, out holderLibName);
                if (string.IsNullOrEmpty(holderName))
                    holderName = holderLibName;
                if (!string.IsNullOrEmpty(holderName))
                    row.HolderName = holderName;

                int sectionCount;
                UFCutter.HolderSection[] sections = null;
                // The holder length is the sum of all section lengths. With no sections, the row
                // is marked as having no holder.
                ufSession.Cutter.AskHolderData(tool.Tag, out sectionCount, out sections);
                if (sectionCount > 0)
                {
                    row.IsHolderExist = true;
                    foreach (var section in sections)
                    {
                        row.HolderLength += section.length;
                    }
                }
                else
                {
                    row.IsHolderExist = false;
                }
            }
            catch (Exception)
            {
            }
            row.ToolFluteLength = fluteLength;

            MillingToolBuilder toolBuilder = null;
            try
            {
                // A tapered shank adds its length to the tool and uses the reduced tool length as
                // the flute length. For example, 75 with offset 5 and shank 20 gives tool 90 and
                // flute 70.
                toolBuilder = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);
                if (toolBuilder.UseTaperedShank)
                {
                    row.ToolFluteLength = taperedFluteLength;
                    toolLength += toolBuilder.TaperedShankLengthBuilder.Value;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The builder is destroyed even when reading it fails.
                if (toolBuilder != null)
                    toolBuilder.Destroy();
            }
            // The machine tool length starts equal to the computed tool length.
            row.ToolLength = toolLength;
            row.MachToolLength = toolLength;
        }

        /// <summary>
        /// 转速进给
        /// </summary>
        /// <param name="row"></param>
        /// <param name="op"></param>
        private void FillFeedData(DormeTia.Config.SheetTableRowData row, Operation op)
        {
            ObjectsFeedsBuilder feedsBuilder = null;
            try
            {
                // Reads the spindle speed and the cutting feed through a feeds builder. A failure
                // leaves both row values unchanged, and the builder is destroyed in every case.
                feedsBuilder = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CreateFeedsBuilder(new CAMObject[] { op });
                row.Speed = feedsBuilder.FeedsBuilder.SpindleRpmBuilder.Value;
                row.Feed = feedsBuilder.FeedsBuilder.FeedCutBuilder.Value;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (feedsBuilder != null)
                    feedsBuilder.Destroy();
            }
        }

        /// <summary>
        /// 步距
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        private string GetStepover(Operation op)
        {
            var stepover = string.Empty;
            var operations = NXOpen.Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection;
            // Each supported operation type opens its own builder only to read the stepover, then
            // destroys it.
            if (op is CavityMilling)
            {
                var builder = operations.CreateCavityMillingBuilder(op);
                stepover = GetStepoverText(builder.BndStepover);
                builder.Destroy();
            }
            else if (op is ZLevelMilling)
            {
                return stepover;
            }
            else if (op is FeatureMilling)
            {
                var builder = operations.CreateFeatureMillingBuilder(op);
                stepover = GetStepoverText(builder.BndStepover);
                builder.Destroy();
            }
            else if (op is PlanarMilling)
            {
                var builder = operations.CreatePlanarMillingBuilder(op);
                stepover = GetStepoverText(builder.BndStepover);
                builder.Destroy();
            }
            else if (op is FaceMilling)
            {
                var builder = operations.CreateFaceMillingBuilder(op);
                stepover = GetStepoverText(builder.BndStepover);
                builder.Destroy();
            }
            else if (op is SurfaceContour)
            {
                var builder = operations.CreateSurfaceContourBuilder(op);
                stepover = GetStepoverText(builder.DmareaMillingBuilder.StepoverBuilder);
                builder.Destroy();
            }
            // Operation types not matched above also give an empty stepover.
            return stepover;
        }

        private string GetStepoverText(StepoverBuilder stepoverBuilder)
        {
            // A percentage of flat diameter shows one decimal with a percent sign, so 50 becomes
            // "50.0%". A constant distance uses its plain number text, such as "0.5". Any other
            // type gives an empty string.
            if (stepoverBuilder.StepoverType == StepoverBuilder.StepoverTypes.PercentToolFlat)
                return stepoverBuilder.PercentToolFlatBuilder.Value.ToString("f1") + "%";
            if (stepoverBuilder.StepoverType == StepoverBuilder.StepoverTypes.Constant)
                return stepoverBuilder.DistanceBuilder.Value.ToString();
            return string.Empty;
        }

        /// <summary>
        /// 余量与切深
        /// </summary>
        /// <param name="row"></param>
        /// <param name="op"></param>
        private void FillStockData(DormeTia.Config.SheetTableRowData row, Operation op)
        {
            var ufSession = UFSession.GetUFSession();
            double floorStock = 0d;
            double partStock = 0d;
            try
            {
                // Reads part and floor stock by code. The floor stock is replaced by the part
                // stock when IsFloorStockSameAsPart says so.
                ufSession.Param.AskDoubleValue(op.Tag, 265, out partStock);
                ufSession.Param.AskDoubleValue(op.Tag, 264, out floorStock);
                if (IsFloorStockSameAsPart(op))
                    floorStock = partStock;

                int cutDepthType;
                ufSession.Param.AskIntValue(op.Tag, 270, out cutDepthType);
                // The cut depth is read only when the depth type value is 1 or 4. Otherwise the
                // row keeps its CutDepth.
                if (cutDepthType == 1 || cutDepthType == 4)
                {
                    double cutDepth;
                    ufSession.Param.AskDoubleValue(op.Tag, 342, out cutDepth);
                    row.CutDepth = cutDepth;
                }
            }
            catch (Exception)
            {
            }
            row.PartStock = Math.Round(partStock, 3);
            row.FloorStock = Math.Round(floorStock, 3);
            // Stocks are shown with three decimals, so part 0.25 and floor 0.1 show as
            // "0.250/0.100".
            row.PartAndFloorStock = string.Format("{0}/{1}", partStock.ToString("n3"), floorStock.ToString("n3"));
        }

        /// <summary>
        /// 底面余量是否与部件余量相同
        /// </summary>
        /// <param name="op"></param>
        /// <returns></returns>
        private bool IsFloorStockSameAsPart(Operation op)
        {
            // Surface contour operations always use the part stock for the floor. For the other
            // types, a nonzero flag means the floor uses the part stock, and a failed read means
            // it does not.
            if (op is SurfaceContour)
                return true;

            var result = false;
            try
            {
                var ufSession = UFSession.GetUFSession();
                int useFloorSameAsPart;
                ufSession.Param.AskIntValue(op.Tag, 346, out useFloorSameAsPart);
                if (useFloorSameAsPart != 0)
                    result = true;
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// 删除已存在的同名图纸
        /// </summary>
        private void DeleteOldSheets()
        {
            // Sheets are collected first and deleted after the scan.
            var deleteSheets = new List<DrawingSheet>();
            foreach (var sheet in DisplayPart.DrawingSheets.ToArray())
            {
                // For an update, sheets named after the bill or carrying an attribute of that name
                // are kept in Sheets. For example, bill "E1" keeps "E1" and deletes "E1Update".
                if (ProgramUpdate)
                {
                    if (sheet.Name == BillName || ValvaNia.Utils.PropertyTool.CheckPropertyExist(sheet, BillName))
                        Sheets.Add(sheet);
                }
                // Without an update, SheetName equals BillName, so the bill's existing sheet is
                // the one deleted.
                if (sheet.Name == SheetName || ValvaNia.Utils.PropertyTool.CheckPropertyExist(sheet, SheetName))
                    deleteSheets.Add(sheet);
            }
            foreach (var sheet in deleteSheets)
            {
                _ufSession.Obj.DeleteObject(sheet.Tag);
            }
        }

        #region

        /// <summary>
        /// 计算视图数据
        /// </summary>
        public void CalcView()
        {
            //顶视图
            var topView = new ViewData();
            // The top view uses the MCS orientation. Its scale is then applied to the front view
            // too, so both views share one scale.
            topView.ViewType = Entity.ViewTypeEnum.PartTopView;
            topView.ViewMatrix = MCS.Orientation;
            CalcViewBox(topView);
            CalcTopViewScale(topView);
            var scale = topView.Scale;
            // The rectangles must be computed before either view's centre is taken from them. The
            // front rectangle is sized from the top view's box.
            CalcViewRect(topView.Detailed, (float)scale);
            topView.ViewCenterPoint = new double[2] { _topViewRect.X + _topViewRect.Width / 2f, _topViewRect.Y + _topViewRect.Height / 2f };
            Views.Add(topView);
            CreateTopViewDimensions(topView);
            CreateZDatumNote(topView);

            //正视图
            var frontView = new ViewData();
            frontView.ViewType = Entity.ViewTypeEnum.PartFrontView;
            // The front view's centre is set before its own box is measured, since it comes from
            // the rectangle computed above.
            frontView.ViewMatrix = ValvaNia.Utils.CalcTools.GetTopToFrontM3(MCS.Orientation);
            frontView.ViewCenterPoint = new double[2] { _frontViewRect.X + _frontViewRect.Width / 2f, _frontViewRect.Y + _frontViewRect.Height / 2f };
            frontView.Scale = scale;
            CalcViewBox(frontView);
            Views.Add(frontView);
            CreateFrontViewDimensions(frontView);

            //3D视图
            var isometricView = new ViewData();
            isometricView.ViewType = Entity.ViewTypeEnum.PartIsometricView;
            //获取相等轴测图旋转矩阵
            isometricView.ViewMatrix = ValvaNia.Utils.CalcTools.GetWcsTopTfrIsoMatrix(MCS.Orientation);
            // The isometric view is centred in its template rectangle and gets its own fitted
            // scale.
            isometricView.ViewCenterPoint = new double[2] { _template.IsometricView.X + _template.IsometricView.Width / 2,
                                                        _template.IsometricView.Y + _template.IsometricView.Height / 2 };
            // Each CalcViewBox call turns the WCS to that view's matrix, so the WCS ends at the
            // isometric orientation.
            CalcViewBox(isometricView);
            CalcIsometricScale(isometricView);
            Views.Add(isometricView);
            CreateIsometricDatumNote(isometricView);
        }

        /// <summary>
        /// 计算尺寸
        /// </summary>
        /// <param name="box"></param>
        /// <param name="scale"></param>
        private void CalcViewRect(DetailedBox box, float scale)
        {



            // Scales the box: Length is the X extent, Width the Y extent and Height the Z extent.
            var partsSize = new Entity.Size3D((float)box.WcsLength * scale, (float)box.WcsWidth * scale,
                    (float)box.WcsHeight * scale);
            // Splits the view area height minus the gap between the views in the ratio of width to
            // height. For example, height 200, gap 20, scaled width 60 and height 30 give bands of
            // 120 and 60.
            var topOrFrontWidth = (float)((_template.ViewArea.Height - _template.TopAndFontViewInterval) * (partsSize.Width / (partsSize.Width + partsSize.Height)));
            var topOrFrontHeight = (float)((_template.ViewArea.Height - _template.TopAndFontViewInterval) * (partsSize.Height / (partsSize.Width + partsSize.Height)));
            if (_template.ProjectionAngle == SheetProjectionAngle.First)
            {
                //根据视图区域求绝对坐标
                if (isHorizontal)
                {
                    _topViewRect = new RectangleF(_template.ViewArea.X,
                        _template.ViewArea.Y + topOrFrontWidth / 2f - partsSize.Width / 2f, partsSize.Length, partsSize.Width);
                    _frontViewRect = new RectangleF(_template.ViewArea.X,
                        _template.ViewArea.Y + _template.ViewArea.Height - topOrFrontHeight / 2f - partsSize.Height / 2f, partsSize.Length, partsSize.Height);
                }
                else
                {
                    // In a vertical layout, both views are centred across the area's width. The
                    // top view starts at its Y, and the front view ends at its far edge.
                    _topViewRect = new RectangleF(_template.ViewArea.X + _template.ViewArea.Width / 2 - partsSize.Length / 2f,
                       _template.ViewArea.Y, partsSize.Length, partsSize.Width);
                    _frontViewRect = new RectangleF(_template.ViewArea.X + _template.ViewArea.Width / 2 - partsSize.Length / 2f,
                        _template.ViewArea.Y + _template.ViewArea.Height - partsSize.Height, partsSize.Length, partsSize.Height);
                }
            }
            else
            {
                // For other projection angles, in either orientation, the top view is centred in
                // the band at the far edge and the front view in the band at the area's Y.
                if (isHorizontal)
                {
                    _topViewRect = new RectangleF(

                         _template.ViewArea.X + _template.ViewArea.Width / 2 - partsSize.Length / 2f, _template.ViewArea.Y + _template.ViewArea.Height - topOrFrontWidth / 2f - partsSize.Width / 2f,
                         partsSize.Length, partsSize.Width);
                    _frontViewRect = new RectangleF(
                          _template.ViewArea.X + _template.ViewArea.Width / 2 - partsSize.Length / 2f, _template.ViewArea.Y + topOrFrontHeight / 2f - partsSize.Height / 2f,
                          partsSize.Length, partsSize.Height);
                }
                else
                {
                    _topViewRect = new RectangleF(_template.ViewArea.X + _template.ViewArea.Width / 2 - partsSize.Length / 2f,
                       _template.ViewArea.Y + _template.ViewArea.Height - topOrFrontWidth / 2f - partsSize.Width / 2f, partsSize.Length, partsSize.Width);
                    _frontViewRect = new RectangleF(_template.ViewArea.X + _template.ViewArea.Width / 2 - partsSize.Length / 2f,
                      _template.ViewArea.Y + topOrFrontHeight / 2f - partsSize.Height / 2f, partsSize.Length, partsSize.Height);
                }
            }
        }
        /// <summary>
        /// 计算wcs下的包容盒子
        /// </summary>
        /// <param name="viewData"></param>
        private void CalcViewBox(ViewData viewData)
        {
            var result = new List<DetailedBox>();
            // Turns the WCS to the view's matrix at the MCS origin, so that the merged box gives
            // the extents as seen in that view.
            DisplayPart.WCS.SetOriginAndMatrix(MCS.Origin, viewData.ViewMatrix);
            foreach (var item in DisplayPartTags)
            {
                result.Add(new DetailedBox(item));
            }
            viewData.Detailed = ValvaNia.Utils.CalcTools.MergerDetailedBox(result.ToArray());

        }

        private void CalcIsometricScale(ViewData viewData)
        {

            var length = viewData.Detailed.WcsLength;
            var width = viewData.Detailed.WcsWidth;

            // Fits the X extent to the isometric width and the Y extent to its height, then takes
            // the smaller ratio. For example, 100x80 over 200x100 gives min(0.5, 0.8) = 0.5.
            var x = _template.IsometricView.Width / length;
            var y = _template.IsometricView.Height / width;
            viewData.Scale = Math.Min(y, x);
        }

        private void CalcTopViewScale(ViewData viewData)
        {
            // The top and front views are stacked, so their Y and Z extents add up. For example, L
            // 150, W 60, H 30 stacks to 90, which is not more than 150, so the layout is
            // horizontal.
            var width = viewData.Detailed.WcsWidth + viewData.Detailed.WcsHeight;
            var length = viewData.Detailed.WcsLength;
            if (width > length)
                isHorizontal = false;
            else
                isHorizontal = true;
            // Height and width fits are taken and the smaller wins. For example, an area of
            // 300x200 with gap 20 gives 180/90 = 2 and 300/150 = 2, so the scale is 2.
            var y = (_template.ViewArea.Height - _template.TopAndFontViewInterval) / width;
            var x = _template.ViewArea.Width / length;
            viewData.Scale = Math.Min(y, x);
        }
        private void CreateTopViewDimensions(ViewData viewData)
        {
            // The ordinate origin is the MCS centre point. The first two dimensions measure it
            // along X and Y, placed by GetCenterDimensionLocation.
            viewData.CoordinatePoint = new ElectrodeDrawing.CoordinateObject();
            viewData.CoordinatePoint.PointTag = PartCenterDimPoint.PointTag;

            //中心点到原点坐标
            ElectrodeDrawing.DimensionObject dimensionObject;
            double xm = 0;
            double ym = 0;
            // The gap, in drawing units, between the scaled part outline and the dimension text.
            double dimensionOffset = 5;
            dimensionObject = new ElectrodeDrawing.DimensionObject();
            dimensionObject.IsCoordinate = true;
            dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Horizontal;
            dimensionObject.Object1 = PartCenterDimPoint;
            dimensionObject.DimensionLocation = GetCenterDimensionLocation(viewData, dimensionObject.DimensionType, dimensionOffset);
            dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;

            viewData.DimensionObjects.Add(dimensionObject);
            dimensionObject = new ElectrodeDrawing.DimensionObject();
            dimensionObject.IsCoordinate = true;
            dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical;
            dimensionObject.Object1 = PartCenterDimPoint;
            dimensionObject.DimensionLocation = GetCenterDimensionLocation(viewData, dimensionObject.DimensionType, dimensionOffset);
            dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;
            viewData.DimensionObjects.Add(dimensionObject);

            // A corner is dimensioned only when it differs from the centre at two decimals. For
            // example, X 0 and -0.004 both round to 0 and give no extra dimension.
            if (Math.Round(PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(PartLeftTopPoint.WcsPoint[0], 2))
            {
                dimensionObject = new ElectrodeDrawing.DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Horizontal;
                dimensionObject.Object1 = PartLeftTopPoint;
                // Places the X dimension at the outline's top-left corner, raised by the gap.
                xm = viewData.ViewCenterPoint[0] - PartsViewBox.WcsLength / 2 * viewData.Scale;
                ym = viewData.ViewCenterPoint[1] + PartsViewBox.WcsWidth / 2 * viewData.Scale + dimensionOffset;
                dimensionObject.DimensionLocation = new NXOpen.Point3d(xm, ym, 0);
                dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;
                viewData.DimensionObjects.Add(dimensionObject);
            }
            if (Math.Round(PartCenterDimPoint.WcsPoint[0], 2) != Math.Round(PartRightTopPoint.WcsPoint[0], 2))
            {
                dimensionObject = new ElectrodeDrawing.DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Horizontal;
                dimensionObject.Object1 = PartRightTopPoint;
                // Places the X dimension of the right-top corner at the outline's top-right
                // corner.
                xm = viewData.ViewCenterPoint[0] + PartsViewBox.WcsLength / 2 * viewData.Scale;
                ym = viewData.ViewCenterPoint[1] + PartsViewBox.WcsWidth / 2 * viewData.Scale + dimensionOffset;
                dimensionObject.DimensionLocation = new NXOpen.Point3d(xm, ym, 0);
                dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;
                viewData.DimensionObjects.Add(dimensionObject);
            }
            if (Math.Round(PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(PartLeftTopPoint.WcsPoint[1], 2))
            {
                dimensionObject = new ElectrodeDrawing.DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical;
                dimensionObject.Object1 = PartLeftTopPoint;
                // Y dimensions of the corners sit left of the outline by the gap, level with the
                // top and bottom edges.
                xm = viewData.ViewCenterPoint[0] - PartsViewBox.WcsLength / 2 * viewData.Scale - dimensionOffset;
                ym = viewData.ViewCenterPoint[1] + PartsViewBox.WcsWidth / 2 * viewData.Scale;
                dimensionObject.DimensionLocation = new NXOpen.Point3d(xm, ym, 0);
                dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;
                viewData.DimensionObjects.Add(dimensionObject);
            }
            if (Math.Round(PartCenterDimPoint.WcsPoint[1], 2) != Math.Round(PartLeftBottomPoint.WcsPoint[1], 2))
            {
                dimensionObject = new ElectrodeDrawing.DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical;
                dimensionObject.Object1 = PartLeftBottomPoint;
                xm = viewData.ViewCenterPoint[0] - PartsViewBox.WcsLength / 2 * viewData.Scale - dimensionOffset;
                ym = viewData.ViewCenterPoint[1] - PartsViewBox.WcsWidth / 2 * viewData.Scale;
                dimensionObject.DimensionLocation = new NXOpen.Point3d(xm, ym, 0);
                dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;
                viewData.DimensionObjects.Add(dimensionObject);
            }

        }

        private NXOpen.Point3d GetCenterDimensionLocation(ViewData viewData, ElectrodeDrawing.DimensionTypeEnum dimensionType, double offset)
        {
            if (dimensionType == ElectrodeDrawing.DimensionTypeEnum.Horizontal)
            {
                // The X position is the view centre minus the scaled finding face centre. For
                // example, centre 100, face X -10..30 and scale 2 give 100 - 20 = 80.
                var xm = viewData.ViewCenterPoint[0] - (FindingFace.WcsMaxX - FindingFace.WcsLength / 2) * viewData.Scale;
                double ym;
                // The text goes above the face when its max Y does not exceed |min Y|, otherwise
                // below. For example, Y -20..10 puts it above.
                if (FindingFace.WcsMaxY <= Math.Abs(FindingFace.WcsMinY))
                    ym = viewData.ViewCenterPoint[1] + FindingFace.WcsWidth / 2 * viewData.Scale + offset;
                else
                    ym = viewData.ViewCenterPoint[1] - FindingFace.WcsWidth / 2 * viewData.Scale - offset;
                return new NXOpen.Point3d(xm, ym, 0);

            }
            else
            {
                // Vertical dimensions mirror this: the Y position comes from the face's Y centre,
                // and the text goes right when max X does not exceed |min X|, otherwise left.
                var ym = viewData.ViewCenterPoint[1] - (FindingFace.WcsMaxY - FindingFace.WcsWidth / 2) * viewData.Scale;
                double xm;
                if (FindingFace.WcsMaxX <= Math.Abs(FindingFace.WcsMinX))
                    xm = viewData.ViewCenterPoint[0] + FindingFace.WcsLength / 2 * viewData.Scale + offset;
                else
                    xm = viewData.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewData.Scale - offset;
                return new NXOpen.Point3d(xm, ym, 0);
            }
        }

        /// <summary>
        /// 电极Z基准值
        /// </summary>
        /// <param name="viewData"></param>
        private void CreateZDatumNote(ViewData viewData)
        {
            // Only runs when DimensionCalc created a Z datum point from ZDatumPoint.
            if (PartZDatumPoint == null)
                return;
            var pnt = _ufSession.GetObjectManager().GetTaggedObject(PartZDatumPoint.PointTag) as NXOpen.Point;
            var zNote = new ElectrodeDrawing.LeaderNoteObject();
            zNote.ClassObject = pnt;
            zNote.ArrowsPoint = pnt.Coordinates;
            var zDatumPoint = PartZDatumPoint.WcsPoint;
            var findingFaceCenterX = FindingFace.WcsMaxX - FindingFace.WcsLength / 2;
            var findingFaceCenterY = FindingFace.WcsMaxY - FindingFace.WcsWidth / 2;
            // The datum point is shifted by the finding face centre. The text is then placed 15
            // units past the outline toward the point's side, and the leader attaches on the
            // opposite side.
            zDatumPoint[0] -= findingFaceCenterX;
            zDatumPoint[1] -= findingFaceCenterY;
            double xm;
            if (zDatumPoint[0] < 0)
            {
                xm = viewData.ViewCenterPoint[0] - PartsViewBox.WcsLength / 2 * viewData.Scale - 15;
                zNote.LocationType = ElectrodeDrawing.LeaderNoteBase.LeaderSide.Right;
            }
            else
            {
                xm = viewData.ViewCenterPoint[0] + PartsViewBox.WcsLength / 2 * viewData.Scale + 15;
                zNote.LocationType = ElectrodeDrawing.LeaderNoteBase.LeaderSide.Left;
            }
            double ym;
            if (zDatumPoint[1] < 0)
            {
                ym = viewData.ViewCenterPoint[1] - PartsViewBox.WcsWidth / 2 * viewData.Scale - 15;
            }
            else
            {
                ym = viewData.ViewCenterPoint[1] + PartsViewBox.WcsWidth / 2 * viewData.Scale + 15;
            }
            var box = PartsViewBox;
            // The note shows how far the datum lies below the part top. For example, top 0 and
            // datum Z -12.5 give "Z=-12.500" above the "(DATUM)" line.
            var depth = box.WcsMaxZ - zDatumPoint[2];
            var zText = "Z=" + (-depth).ToString("f3") + Environment.NewLine + "(DATUM)";
            zNote.TextPoint = new Point3d(xm, ym, 0);
            zNote.LabelText = zText;
            viewData.LeaderNoteObjects.Add(zNote);
        }

        private void CreateFrontViewDimensions(ViewData viewData)
        {
            viewData.CoordinatePoint = new ElectrodeDrawing.CoordinateObject();
            viewData.CoordinatePoint.PointTag = PartCenterDimPoint.PointTag;

            ElectrodeDrawing.DimensionObject dimensionObject;
            double xm = 0;
            double ym = 0;
            dimensionObject = new ElectrodeDrawing.DimensionObject();
            dimensionObject.IsCoordinate = true;
            dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical;
            dimensionObject.Object1 = PartCenterDimPoint;
            // The centre's Z dimension sits right of the face when max X is less than |min X|,
            // otherwise left, and level with the face's Z centre.
            if (FindingFace.WcsMaxX < Math.Abs(FindingFace.WcsMinX))
                xm = viewData.ViewCenterPoint[0] + FindingFace.WcsLength / 2 * viewData.Scale + 5;
            else
                xm = viewData.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewData.Scale - 5;
            ym = viewData.ViewCenterPoint[1] - (FindingFace.WcsMaxZ - FindingFace.WcsHeight / 2) * viewData.Scale;
            dimensionObject.DimensionLocation = new NXOpen.Point3d(xm, ym, 0);

            viewData.DimensionObjects.Add(dimensionObject);

            var center = PartCenterDimPoint.WcsPoint[2];


            // Top and bottom get their own Z dimensions only when they differ from the centre at
            // two decimals.
            if (Math.Round(PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(PartCenterMaxZPoint.WcsPoint[2], 2))
            {
                dimensionObject = new ElectrodeDrawing.DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical;
                dimensionObject.Object1 = PartCenterMaxZPoint;
                xm = viewData.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewData.Scale - 5;
                ym = viewData.ViewCenterPoint[1] + FindingFace.WcsHeight / 2 * viewData.Scale;
                dimensionObject.DimensionLocation = new NXOpen.Point3d(xm, ym, 0);
                dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;
                viewData.DimensionObjects.Add(dimensionObject);
            }
            if (Math.Round(PartCenterDimPoint.WcsPoint[2], 2) != Math.Round(PartCenterMinZPoint.WcsPoint[2], 2))
            {
                dimensionObject = new ElectrodeDrawing.DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical;
                dimensionObject.Object1 = PartCenterMinZPoint;
                xm = viewData.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewData.Scale - 5;
                ym = viewData.ViewCenterPoint[1] - FindingFace.WcsHeight / 2 * viewData.Scale;
                var diff = center - dimensionObject.Object1.WcsPoint[2];
                dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;
                // A point less than 5 below the centre, such as min Z -3 against centre 0, turns
                // its dogleg down and moves 4 lower so that the texts do not stack.
                if (diff < 5)
                {
                    dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Down;
                    ym -= 4;
                }
                dimensionObject.DimensionLocation = new NXOpen.Point3d(xm, ym, 0);
                viewData.DimensionObjects.Add(dimensionObject);
            }

            // Only electrodes have this point, so steel bills never get this dimension.
            if (PartDatumPlanePoint != null)
            {
                dimensionObject = new ElectrodeDrawing.DimensionObject();
                dimensionObject.IsCoordinate = true;
                dimensionObject.DimensionType = ElectrodeDrawing.DimensionTypeEnum.Vertical;
                dimensionObject.Object1 = PartDatumPlanePoint;
                xm = viewData.ViewCenterPoint[0] - FindingFace.WcsLength / 2 * viewData.Scale - 5;
                ym = viewData.ViewCenterPoint[1] + (FindingFace.WcsMaxZ - PartDatumPlanePoint.WcsPoint[2] - FindingFace.WcsHeight / 2) * viewData.Scale;
                var diff = center - dimensionObject.Object1.WcsPoint[2];
                dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Up;

                if (diff < 5)
                {
                    dimensionObject.DoglegCreationOption = NXOpen.Annotations.OrdinateDoglegCreationOption.Down;
                    ym -= 4;
                }

                dimensionObject.DimensionLocation = new NXOpen.Point3d(xm, ym, 0);
                viewData.DimensionObjects.Add(dimensionObject);
            }
        }

        private void CreateIsometricDatumNote(ViewData viewData)
        {
            var partsBox = PartsViewBox;
            var center = viewData.ViewCenterPoint;
            var datumBox = DatumPlaneBox;
            var depthFormat = "f3";
            // The note is added only when datum faces produced a plane box. Its depth runs from
            // the parts' top down to the plane's min Z.
            if (datumBox != null)
            {
                var depth = partsBox.WcsMaxZ - datumBox.WcsMinZ;
                var zText = "Z=" + (-depth).ToString(depthFormat) + Environment.NewLine + "(DATUM)";
                var zNote = new ElectrodeDrawing.LeaderNoteObject();
                zNote.ClassObject = DatumPlanePoint;
                zNote.ArrowsPoint = DatumPlanePoint.Coordinates;
                // The text sits right of centre by half the scaled length and below it by the
                // scaled width divided by 1.5.
                zNote.TextPoint = new NXOpen.Point3d(center[0] + partsBox.WcsLength / 2d * viewData.Scale, center[1] - partsBox.WcsWidth / 1.5 * viewData.Scale, 0);
                zNote.FontSize = 3;
                zNote.LabelText = zText;
                zNote.LocationType = ElectrodeDrawing.LeaderNoteBase.LeaderSide.Left;
                viewData.LeaderNoteObjects.Add(zNote);
            }
        }

        #endregion
        /// <summary>
        /// 图形显示测试
        /// </summary>
        public void DrawTest()
        {
            // Outlines the template areas and the computed view rectangles. The rectangles stay
            // empty until CalcView has run.
            ValvaNia.Utils.DwgUtils.DrawRectangle((RectangleF)_template.ViewArea);
            ValvaNia.Utils.DwgUtils.DrawRectangle((RectangleF)_template.IsometricView);
            ValvaNia.Utils.DwgUtils.DrawRectangle(_topViewRect);
            ValvaNia.Utils.DwgUtils.DrawRectangle(_frontViewRect);
        }
    }
}
