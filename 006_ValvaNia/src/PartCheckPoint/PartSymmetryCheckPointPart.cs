/*
 * Places CMM check points on the displayed NX part. Analyze gathers the visible bodies, groups
 * them into workpieces by their "Workpiece" attribute and collects datum side faces, datum planes
 * and cavity candidates. SetWcs then fixes the overall measuring origin and each workpiece's base
 * origins. CreateCheckPointData or CreateLoadCheckPointData fill each workpiece's point lists,
 * picking a stylus from an imported template part and rejecting spots where it collides with the
 * part. CurWorkpieceData and the work coordinate system are shared state that most steps read.
 * SaveCheckPointToFile restores recolored faces, removes temporary geometry and stores or uploads
 * the bill; Destroy undoes session changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DormeTia;
using DormeTia.Server;
using ValvaNia.Entity;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using GalnoZo.Config;
using GalnoZo.Server;
using static GalnoZo.Server.Server;
using GalnoZo.Utils;
using ValvaNia.Upload;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using ValvaNia.Export;
using System.IO;
using GalnoZo;

namespace ValvaNia.PartCheckPoint
{
    /// <summary>
    /// 零件打点零件
    /// </summary>
    public class PartSymmetryCheckPointPart
    {
        /// <summary>
        /// 实体离点位置距离
        /// </summary>
        private const double MinimalDistance = 1.5;

        /// <summary>
        /// 零件初始状态
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// 提示信息
        /// </summary>
        public List<string> WarningInfos { get; set; }

        /// <summary>
        /// 当前分析出现的数据
        /// </summary>
        public string PromptInfoation { get; set; }

        /// <summary>
        /// 零件打点设置
        /// </summary>
        public PartCheckPointTemplate PartCheckPointConfig { get; set; }


        /// <summary>
        /// 加工类型
        /// </summary>
        public string MouldId { get; set; }
        /// <summary>
        /// 零件编号
        /// </summary>
        public string PartId { get; set; }
        /// <summary>
        /// 单号
        /// </summary>
        public string OrderNo => $"{PartId}{CheckType}";
        /// <summary>
        /// 测针名
        /// </summary>
        public string MainProbeStylus { get; set; }


        /// <summary>
        /// 程序组名
        /// </summary>
        public string ProgramGroupName { get; set; }



        /// <summary>
        /// 工作坐标
        /// </summary>
        public Dictionary<int, WorkpieceData> WorkpieceDatas { get; set; }
        /// <summary>
        /// 当前工件数据
        /// </summary>
        public WorkpieceData CurWorkpieceData { get; set; }

        /// <summary>
        /// 检测类型
        /// </summary>
        public string CheckType { get; set; }
        /// <summary>
        /// 坐标参考数据
        /// </summary>
        public CoordinateReferenceData CoordinateReference { get; set; }

        /// <summary>
        /// 订单设置
        /// </summary>
        public OrderConfigData OrderConfig { get; set; }
        /// <summary>
        /// 条件高度
        /// </summary>
        public double ZHeight { get; set; }
        /// <summary>
        /// 尺寸
        /// </summary>
        public DetailedBox PartBodyBox { get; set; }
        /// <summary>
        /// 零件实体集合
        /// </summary>
        public List<Tag> PartBodyTags { get; set; }


        /// <summary>
        /// 当前打点订单
        /// </summary>
        public PartCheckBill CurrentPartCheckBill { get; set; }
        /// <summary>
        /// 打点订单主表
        /// </summary>
        public List<PartCheckData> PartCheckDatas { get; set; }
        /// <summary>
        /// 打点类型集合
        /// </summary>
        public List<PartCheckDataOrder> PartCheckDataOrders { get; set; }
        /// <summary>
        /// 删除标记属性面
        /// </summary>
        List<Tag> DelAttFaces { get; set; }
        /// <summary>
        /// 显示零件
        /// </summary>
        public Part DisplayPart { get; set; }
        /// <summary>
        /// 零件打点图片数据
        /// </summary>
        public PartCheckPointDrawingData DrawingData { get; set; }
        /// <summary>
        /// 零件图片预览
        /// </summary>
        public PartCheckPointTrayPreview TrayPreview { get; set; }
        /// <summary>
        /// 零件所有打点数据
        /// </summary>
        public List<ViewCheckPoint> AllCheckPoints { get; set; }
        /// <summary>
        /// Benchmark mode that loading copies into every workpiece. For a workpiece, an empty value
        /// sends automatic generation down the four-side path, and a non-empty value sends it down
        /// the cylinder path in CreateCircleCheckPoints. The value "InnerCircle" also reverses the
        /// probing direction of those cylinder points and enables the ring attempt in
        /// SymBasePlanePoint.
        /// </summary>
        public string BenchmarkType { get; set; } = string.Empty;

        /// <summary>
        /// 数据加载是否完成
        /// </summary>
        public bool IsLoadDataFinish { get; set; } = false;
        /// <summary>
        /// 上公差
        /// </summary>
        public double UpperTolerance { get; set; } = 0.0;
        /// <summary>
        /// 下公差
        /// </summary>
        public double LowerTolerance { get; set; } = 0.0;
        /// <summary>
        /// 修改打点
        /// </summary>
        public bool IsModifyPoint { get; set; } = false;

        /// <summary>
        /// 当前绘制工程图用的实体(可见实体)
        /// </summary>
        public List<Tag> VisibleBodyTagsForDrawing { get; private set; } = new List<Tag>();


        /// <summary>
        /// 是否快速加载基本信息（后面可以不计算测针干涉）
        /// </summary>
        public bool FastLoadPoints { get; set; } = false;
        /// <summary>
        /// 是否是上传
        /// </summary>
        public bool UpLoad { get; set; } = false;
        /// <summary>
        /// 是否有打点数据了
        /// </summary>
        public bool IsLoadPoint { get; set; } = false;
        /// <summary>
        /// 点集合
        /// </summary>
        public List<Tag> PointTags { get; set; } = new List<Tag>();
        /// <summary>
        /// 需要删除的点集合
        /// </summary>
        List<Tag> DeletePointTags { get; set; } = new List<Tag>();
        /// <summary>
        /// pmi数据
        /// </summary>
        public List<Tag> PmiTags { get; set; } = new List<Tag>();

        /// <summary>
        /// 所有测针组
        /// </summary>
        List<CheckPinGroup> CheckPinGroups = new List<CheckPinGroup>();
        /// <summary>
        /// 所有测针数据
        /// </summary>
        List<CheckPinData> AllCheckPins = new List<CheckPinData>();
        /// <summary>
        /// 当前测针组
        /// </summary>
        CheckPinGroup CurCheckPinGroup = null;
        /// <summary>
        /// 是否处理测针角度
        /// </summary>
        bool IsManualRotationAnglePin { get; set; } = false;
        /// <summary>
        /// True only while CreateCheckPointData runs. It enables the plane-spacing filter in
        /// AddPointToDatumPlane, the minimum-height filter in AddPointToDatumFace and the
        /// rotated-stylus skip in GetCheckPin, so points loaded from a saved bill never pass
        /// through those filters.
        /// </summary>
        bool IsAutomaticPointGeneration { get; set; } = false;



        /// <summary>
        /// 模板所有测针名称
        /// </summary>
        public List<string> AllCheckPinNames = new List<string>();

        /// <summary>
        /// UF session handle shared by every method here for creating, coloring and deleting
        /// points, querying layers and moving or deleting stylus bodies.
        /// </summary>
        NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();
        /// <summary>
        /// Color each cavity face had before MarkUnmeasuredFace repainted it. Only the first color
        /// is stored, so repeated marking still restores the real color, and GetCavityFaceColorRule
        /// matches color rules against this stored value instead of the temporary one.
        /// </summary>
        readonly Dictionary<Tag, int> unmeasuredFaceOriginalColors = new Dictionary<Tag, int>();
        /// <summary>
        /// Color each datum face had before RefreshDatumFaceColors applied a template color; an
        /// entry is removed again as soon as that color is restored.
        /// </summary>
        readonly Dictionary<Tag, int> datumFaceOriginalColors = new Dictionary<Tag, int>();

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="part"></param>
        public PartSymmetryCheckPointPart(Part part)
        {
            // Collections are created here, but PartCheckPointConfig is not. It must be assigned
            // before Analyze whenever a body carries a "Workpiece" attribute, because
            // CollectCavityFaces reads its Z threshold from the template without a null check.
            this.DisplayPart = part;
            this.WorkpieceDatas = new Dictionary<int, WorkpieceData>();
            this.CoordinateReference = new CoordinateReferenceData();
            this.OrderConfig = new OrderConfigData();
            this.PartCheckDataOrders = new List<PartCheckDataOrder>();
            this.PartBodyTags = new List<Tag>();
            this.DelAttFaces = new List<Tag>();
            this.WarningInfos = new List<string>();
            this.AllCheckPoints = new List<ViewCheckPoint>();
        }
        /// <summary>
        /// 分析当前零件数据
        /// </summary>
        public void Analyze()
        {
            try
            {
                // The part is passed to PubTools.SetDisPlay before any work part, body or WCS
                // value is read below.
                PubTools.SetDisPlay(this.DisplayPart);

                // Snapshot that Destroy later uses to return the part to its earlier view and
                // state.
                this.OriginalPartState = new OriginalPartStaus();
                // The WCS must be captured before FirstCheckPart builds any box, so SetWcs can
                // later reset to exactly this orientation and origin.
                this.InitCoordPoint();
                // Tolerances start from the template; CreateLoadCheckPointData later overwrites
                // them from the first loaded point.
                if (this.PartCheckPointConfig != null)
                {
                    this.UpperTolerance = this.PartCheckPointConfig.UpperTolerance;
                    this.LowerTolerance = this.PartCheckPointConfig.LowerTolerance;
                }
                // A false result leaves IsLoadDataFinish false and puts a warning into
                // WarningInfos, so callers test the flag rather than expecting an exception.
                if (!this.FirstCheckPart())
                {
                    return;
                }
                this.IsLoadDataFinish = true;
            }
            catch (Exception err)
            {
                // Any exception from the steps above, such as a failing attribute cast in
                // GetWorkpieces, ends here in a message box, and IsLoadDataFinish stays false.
                NXOpen.UI.GetUI().NXMessageBox.Show("Part Check Point part", NXOpen.NXMessageBox.DialogType.Error, err.ToString());
            }
        }
        /// <summary>
        /// 初始化选中的工件基准面
        /// </summary>
        public void InitSelectWorkpieces()
        {
            foreach (var keyValue in this.WorkpieceDatas)
            {
                keyValue.Value.ReadAllFaces();
            }
        }
        /// <summary>
        /// 切换零件打点模板
        /// </summary>
        public bool SwitchPartCheckPointTemplate(PartCheckTypeEnum checkType)
        {
            // Returns false and leaves the current template, styli and colors untouched when
            // ConfigData has no template for this check type.
            var partCheckPointTemplate = ConfigData.Config.GetPartCheckPointTemplate(checkType);
            if (partCheckPointTemplate == null)
            {
                return false;
            }
            // The object returned by Clone is kept and stamped with the requested type;
            // CheckSymmetryFaceData later requires this type to equal OrderConfig.PartCheckType.
            this.PartCheckPointConfig = partCheckPointTemplate.Clone() as PartCheckPointTemplate;
            this.PartCheckPointConfig.PartCheckType = checkType;
            // Datum colors come from the template's color settings, so they are reapplied at once
            // for the new template.
            this.RefreshDatumFaceColors();
            // Stylus bodies and groups came from the old template's part. Deleting and clearing
            // them makes InitCheckPinDatas import the new template's styli on the next generation,
            // because it returns early while any group exists.
            this.DeleteCheckPinBodies();
            this.CheckPinGroups.Clear();
            this.AllCheckPins.Clear();
            this.AllCheckPinNames.Clear();
            return true;
        }
        /// <summary>
        /// 初始化坐标点
        /// </summary>
        private void InitCoordPoint()
        {
            this.ufs.Csys.SetWcsDisplay(1);
            this.ufs.Draw.SetDisplayState(1);
            // The orientation and origin saved here are reused by every later SetOriginAndMatrix
            // call in this class; those calls change only the origin and always pass this
            // orientation.
            this.CoordinateReference.TempOriginM3 = this.DisplayPart.WCS.CoordinateSystem.Orientation.Element;
            this.CoordinateReference.TempOrigin = this.DisplayPart.WCS.CoordinateSystem.Origin;
        }

        /// <summary>
        /// 分析开始 获取part 实体
        /// </summary>
        private bool FirstCheckPart()
        {
            // Also rebuilds PartBodyTags and VisibleBodyTagsForDrawing, which GetWorkpieces and
            // GetPartLayers read next.
            this.PartBodyBox = this.GetVisibleDetailedBox();

            if (this.PartBodyBox == null)
            {
                this.WarningInfos.Add("获取不到零件实体");
                return false;
            }
            // GetWorkpieces has to follow the box step because it iterates PartBodyTags filled
            // there.
            this.GetWorkpieces();
            this.GetPartLayers();

            // The template may be null here, in which case the null-conditional passes null as the
            // expression. MouldId and PartId come from the returned project information; PartId
            // names the local bill file and starts OrderNo.
            ElectrodeProjectInformaion information = ElectrodeInfo.ElectrodeInfoEntrance.GetElectrodeProjectInformaion(this.PartCheckPointConfig?.PartNumberRegularExpression);
            this.MouldId = information.Mold_Number;
            this.PartId = information.Electrode_Number_Prefix;
            return true;
        }
        /// <summary>
        /// 获取显示体的box
        /// </summary>
        /// <returns></returns>
        private DetailedBox GetVisibleDetailedBox()
        {
            // PartBodyTags is rebuilt from scratch on every call.
            this.PartBodyTags.Clear();
            Part workpart = Session.GetSession().Parts.Work;

            //坐标系 获取相对坐标
            Tag coordinateTag = workpart.WCS.CoordinateSystem.Tag;

            List<DetailedBox> findBoxs = new List<DetailedBox>();

            foreach (Body body in workpart.Bodies)
            {
                // Electrode bodies and blanked bodies never count as part bodies.
                if (PropertyTool.IsElectrode(body.Tag) || body.IsBlanked)
                {
                    continue;
                }
                // Bodies whose layer status query returns 4 are left out in the same way as
                // blanked ones.
                this.ufs.Layer.AskStatus(body.Layer, out int result);
                if (result == 4)
                {
                    continue;
                }
                this.PartBodyTags.Add(body.Tag);
                findBoxs.Add(new DetailedBox(body.Tag, Tag.Null));
            }
            // Only the direct children of the root component are visited; nested subassemblies are
            // not walked.
            if (workpart.ComponentAssembly.RootComponent != null)
            {
                //处理显示组件
                foreach (Component comp in workpart.ComponentAssembly.RootComponent.GetChildren())
                {
                    // Blanked components and components without an owning part are skipped.
                    if (comp.IsBlanked || comp.Prototype.OwningPart == null)
                    {
                        continue;
                    }
                    NXOpen.Part compItem = (NXOpen.Part)comp.Prototype;
                    // The component's part becomes the work part while its bodies are read; the
                    // original work part is restored after the loop.
                    PubTools.SetWorkPart(compItem);
                    foreach (Body body in compItem.Bodies)
                    {
                        bool state = false;
                        // Layer option -1 tests the body's own layer in the top part, a positive
                        // option tests the component's layer, and zero counts the body as visible.
                        if (comp.GetLayerOption() == -1)
                        {
                            state = workpart.Layers.GetState(body.Layer) == Layer.State.Hidden;
                        }
                        else if (comp.GetLayerOption() > 0)
                        {
                            state = workpart.Layers.GetState(comp.Layer) == Layer.State.Hidden;
                        }
                        if (state)
                        {
                            continue;
                        }
                        // The occurrence tag, not the prototype body, is stored so boxes,
                        // interference tests and export use the body at its assembly position.
                        Tag tag = this.ufs.Assem.FindOccurrence(comp.Tag, body.Tag);
                        this.PartBodyTags.Add(tag);
                        // Occurrence boxes receive the WCS csys tag, while top-level bodies above
                        // use Tag.Null.
                        findBoxs.Add(new DetailedBox(tag, coordinateTag));
                    }
                }
                PubTools.SetWorkPart(workpart);
            }

            // With no visible body, null makes FirstCheckPart stop with a warning;
            // VisibleBodyTagsForDrawing then keeps its previous content.
            if (findBoxs.Count < 1)
            {
                return null;
            }
            //获取工件可见实体的集合
            this.VisibleBodyTagsForDrawing = new List<Tag>(this.PartBodyTags);
            // All body boxes are merged into one overall part box, which later checks such as the
            // ball-bottom test in AddPointToDatumFace compare against.
            return CalcTools.MergerDetailedBox(findBoxs.ToArray());
        }
        /// <summary>
        /// 查询所有工件
        /// </summary>
        private void GetWorkpieces()
        {
            // Workpieces are rebuilt purely from body attributes on each Analyze, so any grouping
            // not yet written by SaveDatumFaceAttribute is not recreated.
            this.WorkpieceDatas.Clear();
            foreach (Tag partBodyTag in this.PartBodyTags)
            {
                Body partBody = NXOpen.Utilities.NXObjectManager.Get(partBodyTag) as Body;
                // Bodies without the attribute belong to no workpiece and get no datum or cavity
                // faces.
                object value = PropertyTool.GetAttribute(partBody, "Workpiece");
                if (value == null)
                {
                    continue;
                }
                // The attribute value must come back as a boxed int; any other type makes this
                // unboxing cast throw, which Analyze catches.
                int workNumber = (int)value;
                WorkpieceData workpiece = null;
                if (this.WorkpieceDatas.ContainsKey(workNumber))
                {
                    workpiece = this.WorkpieceDatas[workNumber];
                }
                else
                {
                    // Workpiece number n gets the name "W{n}", e.g. 2 gives "W2"; loaded points
                    // find their workpiece again by comparing this name with their Workstation.
                    workpiece = new WorkpieceData($"W{workNumber}", workNumber, this);
                    this.WorkpieceDatas.Add(workNumber, workpiece);
                }
                workpiece.WorkpieceObjects.Add(partBody);
                // CurWorkpieceData must point at this body's workpiece before GetDatumFaces,
                // because AddDatumFace, AddDatumPlans and CollectCavityFaces all write to the
                // current workpiece.
                this.CurWorkpieceData = workpiece;
                this.GetDatumFaces(partBody);
            }
        }
        /// <summary>
        /// 获取基准属性面
        /// </summary>
        /// <param name="partBody"></param>
        private void GetDatumFaces(Body partBody)
        {
            Face[] allFaces = partBody.GetFaces();
            List<TaggedObject> datumFaceTaggeds = new List<TaggedObject>();
            List<TaggedObject> datumPlanFaceTaggeds = new List<TaggedObject>();
            foreach (Face faceDel in allFaces)
            {
                // The "DatumPlan" attribute counts only on planar faces, while "DatumFace" counts
                // on any face type, so a planar face carrying both joins both lists.
                if (faceDel.SolidFaceType == Face.FaceType.Planar)
                {
                    if (PropertyTool.CheckPropertyExist(faceDel, "DatumPlan"))
                    {
                        datumPlanFaceTaggeds.Add(faceDel);
                    }
                }
                if (PropertyTool.CheckPropertyExist(faceDel, "DatumFace"))
                {
                    datumFaceTaggeds.Add(faceDel);
                }
            }
            // Each call repaints datum colors, so they reflect every body processed so far.
            this.AddDatumFace(datumFaceTaggeds);
            this.AddDatumPlans(datumPlanFaceTaggeds);
            // Cavity candidates exclude the datum faces just found for this body.
            this.CollectCavityFaces(partBody, datumFaceTaggeds, datumPlanFaceTaggeds);
        }
        /// <summary>
        /// 读取当前工件后清理被显示实体移除的基准面缓存。
        /// </summary>
        public void RefreshSelectedWorkpieceDatumFaces()
        {
            WorkpieceData workpiece = this.CurWorkpieceData;
            if (workpiece == null)
            {
                return;
            }
            // Holds every face of the current workpiece's bodies; it prunes the cached cavity
            // lists at the end.
            HashSet<Tag> selectedFaces = new HashSet<Tag>();
            HashSet<Tag> datumSideFaces = new HashSet<Tag>();
            HashSet<Tag> datumPlaneFaces = new HashSet<Tag>();
            foreach (Body body in workpiece.WorkpieceObjects.OfType<Body>())
            {
                foreach (Face face in body.GetFaces())
                {
                    selectedFaces.Add(face.Tag);
                    // && binds tighter than ||: a face counts if it already is a datum side, or if
                    // it is not in DelAttFaces and carries the "DatumFace" attribute.
                    if (workpiece.DatumSideTags.Contains(face.Tag) ||
                        this.DelAttFaces.Contains(face.Tag) == false && PropertyTool.CheckPropertyExist(face, "DatumFace"))
                    {
                        datumSideFaces.Add(face.Tag);
                    }
                    // Same rule for datum planes, with the extra planar test applying only to
                    // attribute-marked faces.
                    if (workpiece.DatumPlaneTags.Contains(face.Tag) ||
                        this.DelAttFaces.Contains(face.Tag) == false && face.SolidFaceType == Face.FaceType.Planar && PropertyTool.CheckPropertyExist(face, "DatumPlan"))
                    {
                        datumPlaneFaces.Add(face.Tag);
                    }
                }
            }
            // Surviving tags are turned back into objects and handed to the workpiece, which also
            // repaints datum colors.
            this.AddDatumFace(datumSideFaces.Select(tag => NXOpen.Utilities.NXObjectManager.Get(tag)).ToList());
            this.AddDatumPlans(datumPlaneFaces.Select(tag => NXOpen.Utilities.NXObjectManager.Get(tag)).ToList());
            // Faces that no longer belong to the workpiece's bodies are dropped from both cavity
            // lists.
            workpiece.CavityFaceTags.RemoveAll(tag => !selectedFaces.Contains(tag));
            workpiece.AutoCheckPointFaceTags.RemoveAll(tag => !selectedFaces.Contains(tag));
        }
        /// <summary>
        /// 收集符合阈值的型腔面候选（只记录，稍后统一打点）
        /// </summary>
        private void CollectCavityFaces(Body partBody, List<TaggedObject> datumSides, List<TaggedObject> datumPlanes)
        {
            if (this.CurWorkpieceData == null)
            {
                return;
            }
            // Reads the template without a null check, so the template must already be assigned.
            double zThreshold = this.PartCheckPointConfig.CavityFaceZDirectionThreshold;
            Face[] allFaces = partBody.GetFaces();
            HashSet<Tag> datumSet = new HashSet<Tag>();
            foreach (var d in datumSides)
            {
                datumSet.Add(d.Tag);
            }
            foreach (var d in datumPlanes)
            {
                datumSet.Add(d.Tag);
            }
            foreach (Face face in allFaces)
            {
                if (datumSet.Contains(face.Tag))
                {
                    continue;
                }
                FaceData faceData = new FaceData(face.Tag);
                // Bounded planes keep the direction FaceData computed; every other face type gets
                // its WCS direction from FaceTool.
                if (faceData.FaceType != FaceTypeEnum.BoundedPlane)
                {
                    faceData.WcsDirection = FaceTool.GetFaceWcsDir(face.Tag);
                }
                // Rounded to three places before comparing: with a threshold of 0.5, a normal Z of
                // 0.4996 rounds to 0.5 and is accepted. Tags are appended without a duplicate
                // check, and readers such as AutoSelectCheckPointFaces iterate them with Distinct.
                if (Math.Round(faceData.WcsDirection[2], 3) >= zThreshold)
                {
                    this.CurWorkpieceData.CavityFaceTags.Add(face.Tag);
                }
            }
        }
        /// <summary>
        /// 查询最上层图层
        /// </summary>
        private void GetPartLayers()
        {
            this.OrderConfig.PartLayers.Clear();

            foreach (Tag bodyTag in this.PartBodyTags)
            {
                this.ufs.Obj.AskDisplayProperties(bodyTag, out UFObj.DispProps dispProps);
                // Layers are kept in the order first met and without duplicates; bodies on layers
                // 1, 1 and 5 give [1, 5], later joined as "1,5" for the order's layer number.
                if (this.OrderConfig.PartLayers.Count == 0 || !this.OrderConfig.PartLayers.Contains(dispProps.layer))
                {
                    this.OrderConfig.PartLayers.Add(dispProps.layer);
                }
            }
        }
        /// <summary>
        /// 获取界面显示的实体数据
        /// </summary>
        /// <returns></returns>
        private List<Tag> GetVisibleBodytags()
        {
            // Applies the same visibility rules as GetVisibleDetailedBox but only returns the
            // tags, changing no fields and building no boxes.
            List<Tag> findVisibleBodys = new List<Tag>();

            Part workpart = Session.GetSession().Parts.Work;

            foreach (Body body in workpart.Bodies)
            {
                if (PropertyTool.IsElectrode(body.Tag) || body.IsBlanked)
                {
                    continue;
                }
                this.ufs.Layer.AskStatus(body.Layer, out int result);
                if (result == 4)
                {
                    continue;
                }
                findVisibleBodys.Add(body.Tag);
            }
            if (workpart.ComponentAssembly.RootComponent != null)
            {
                //处理显示组件
                foreach (Component comp in workpart.ComponentAssembly.RootComponent.GetChildren())
                {
                    if (comp.IsBlanked || comp.Prototype.OwningPart == null)
                    {
                        continue;
                    }
                    NXOpen.Part compItem = (NXOpen.Part)comp.Prototype;
                    // The work part is switched to read component bodies and switched back after
                    // the loop.
                    PubTools.SetWorkPart(compItem);
                    foreach (Body body in compItem.Bodies)
                    {
                        bool state = false;
                        if (comp.GetLayerOption() == -1)
                        {
                            state = workpart.Layers.GetState(body.Layer) == Layer.State.Hidden;
                        }
                        else if (comp.GetLayerOption() > 0)
                        {
                            state = workpart.Layers.GetState(comp.Layer) == Layer.State.Hidden;
                        }
                        if (state)
                        {
                            continue;
                        }
                        Tag tag = this.ufs.Assem.FindOccurrence(comp.Tag, body.Tag);
                        findVisibleBodys.Add(tag);
                    }
                }
                PubTools.SetWorkPart(workpart);
            }
            return findVisibleBodys;

        }
        /// <summary>
        /// 初始化订单 mes
        /// </summary>
        public void InitOrderCmm()
        {
            // With ProgramGroupName "G1" the base name becomes "G1-CMM01". GetNewOrderNo then
            // advances it until no existing order uses it, and the result becomes CheckType and
            // thus the tail of OrderNo.
            string orderNo = "CMM01";
            if (!string.IsNullOrEmpty(this.ProgramGroupName))
            {
                orderNo = this.ProgramGroupName + "-" + orderNo;
            }
            string NewOrderNo = this.GetNewOrderNo(orderNo, this.PartCheckDataOrders);
            this.CheckType = NewOrderNo;
        }
        /// <summary>
        /// 获取新的程序
        /// </summary>
        /// <returns></returns>
        private string GetNewOrderNo(string OrderNo, List<PartCheckDataOrder> OldOrderNos)
        {
            // On a match the name is advanced by StringTools.IncrementString and the whole list is
            // searched again from the start, so the returned name differs from every OrderName in
            // the list.
            foreach (PartCheckDataOrder partCheckDataOrder in OldOrderNos)
            {
                if (partCheckDataOrder.OrderName == OrderNo)
                {
                    OrderNo = StringTools.IncrementString(OrderNo);
                    return this.GetNewOrderNo(OrderNo, OldOrderNos);
                }
            }
            return OrderNo;
        }
        /// <summary>
        /// 添加基准面
        /// </summary>
        public bool AddDatumFace(List<TaggedObject> facetaggs)
        {
            // The one-argument form passes false for IsSelFaceTagg; WorkpieceData.AddDatumFace
            // decides what that flag changes.
            return AddDatumFace(facetaggs, false);
        }
        public bool AddDatumFace(List<TaggedObject> facetaggs, bool IsSelFaceTagg)
        {
            // Returns false without changes when no workpiece is current.
            if (this.CurWorkpieceData == null)
            {
                return false;
            }
            // The workpiece receives a reference to this class's DelAttFaces list, so both use the
            // same list that SaveDatumFaceAttribute later strips attributes from.
            this.CurWorkpieceData.DelAttFaces = this.DelAttFaces;
            bool result = this.CurWorkpieceData.AddDatumFace(facetaggs, IsSelFaceTagg);
            this.RefreshDatumFaceColors();
            return result;
        }
        /// <summary>
        /// 添加基准平面
        /// </summary>
        public bool AddDatumPlans(List<TaggedObject> facetaggs)
        {
            if (this.CurWorkpieceData == null)
            {
                return false;
            }
            // Same shared list as for datum sides, followed by the same color refresh.
            this.CurWorkpieceData.DelAttFaces = this.DelAttFaces;
            bool result = this.CurWorkpieceData.AddDatumPlans(facetaggs);
            this.RefreshDatumFaceColors();
            return result;
        }
        /// <summary>
        /// 按当前零件打点模板刷新基准边/基准面颜色。
        /// </summary>
        private void RefreshDatumFaceColors()
        {
            // Without a template there are no colors to apply, and faces painted earlier keep
            // their datum color.
            if (this.PartCheckPointConfig == null)
            {
                return;
            }
            Dictionary<Tag, int> targetColors = new Dictionary<Tag, int>();
            foreach (WorkpieceData workpiece in this.WorkpieceDatas.Values)
            {
                // A configured color of zero or less disables painting for that kind of face.
                if (this.PartCheckPointConfig.PartXyzFaceColor > 0)
                {
                    foreach (Tag tag in workpiece.DatumSideTags.Distinct())
                    {
                        targetColors[tag] = this.PartCheckPointConfig.PartXyzFaceColor;
                    }
                }
                if (this.PartCheckPointConfig.PartDatumPlaneColor > 0)
                {
                    foreach (Tag tag in workpiece.DatumPlaneTags.Distinct())
                    {
                        // Plane colors are written after side colors, so a face in both lists ends
                        // up with the plane color.
                        targetColors[tag] = this.PartCheckPointConfig.PartDatumPlaneColor;
                    }
                }
            }
            // Faces painted earlier that are no longer datum faces get their stored color back;
            // ToList snapshots the keys because RestoreDatumFaceColor removes entries while
            // looping.
            foreach (Tag tag in this.datumFaceOriginalColors.Keys.Where(t => !targetColors.ContainsKey(t)).ToList())
            {
                this.RestoreDatumFaceColor(tag);
            }
            foreach (KeyValuePair<Tag, int> keyValue in targetColors)
            {
                // Removing any unmeasured-face coloring first makes the color recorded below the
                // face's real color, not the temporary unmeasured one.
                this.RestoreUnmeasuredFaceColor(keyValue.Key);
                if (!(NXOpen.Utilities.NXObjectManager.Get(keyValue.Key) is Face face))
                {
                    continue;
                }
                // The color is recorded only the first time, so repeated refreshes never store a
                // datum color as the face's own color.
                if (!this.datumFaceOriginalColors.ContainsKey(keyValue.Key))
                {
                    this.datumFaceOriginalColors.Add(keyValue.Key, face.Color);
                }
                // Only faces whose color actually changes are redisplayed.
                if (face.Color != keyValue.Value)
                {
                    face.Color = keyValue.Value;
                    face.RedisplayObject();
                }
            }
        }
        /// <summary>
        /// 恢复被基准面配置覆盖颜色的原面。
        /// </summary>
        private void RestoreDatumFaceColor(Tag tag)
        {
            // Tags that were never painted are ignored.
            if (!this.datumFaceOriginalColors.TryGetValue(tag, out int originalColor))
            {
                return;
            }
            if (NXOpen.Utilities.NXObjectManager.Get(tag) is Face face)
            {
                face.Color = originalColor;
                face.RedisplayObject();
            }
            // The entry is removed even when the tag no longer resolves to a face, so the
            // dictionary cannot keep dead tags.
            this.datumFaceOriginalColors.Remove(tag);
        }
        /// <summary>
        /// 恢复全部基准面颜色。
        /// </summary>
        private void RestoreAllDatumFaceColors()
        {
            foreach (Tag tag in this.datumFaceOriginalColors.Keys.ToList())
            {
                this.RestoreDatumFaceColor(tag);
            }
        }
        /// <summary>
        /// 设置wcs
        /// </summary>
        public void SetWcs()
        {
            // Resets the WCS to the orientation and origin captured in Analyze, so the box below
            // and the conversions to absolute coordinates all use that frame.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(this.CoordinateReference.TempOrigin, this.CoordinateReference.TempOriginM3);
            Point3d originalCoordinate;
            // When any workpiece has bodies, their merged box replaces PartBodyBox and
            // PartBodyTags, so the origin follows the workpiece bodies instead of all visible
            // bodies.
            DetailedBox selectedWorkpieceBox = this.GetSelectedWorkpieceDetailedBox();
            if (selectedWorkpieceBox != null)
            {
                this.PartBodyBox = selectedWorkpieceBox;
            }
            DetailedBox detailedBox = this.PartBodyBox;
            if (detailedBox == null)
            {
                return;
            }
            double originZ;
            // ZBottom takes precedence over ZTop; with neither, Z starts at 0 in the captured WCS.
            // ZOffset is added afterwards, e.g. ZTop on a box with WcsMaxZ 20 and an offset of -1
            // gives 19.
            if (this.OrderConfig.ZBottom)
            {
                originZ = detailedBox.WcsMinZ;
            }
            else if (this.OrderConfig.ZTop)
            {
                originZ = detailedBox.WcsMaxZ;
            }
            else
            {
                originZ = 0;
            }
            originZ += this.OrderConfig.ZOffset;
            // Example: BottomLeft on a box spanning X -50..50 and Y -30..30 puts the origin at WCS
            // (-50, -30, originZ), which GetAbsPoint3d converts to absolute coordinates.
            switch ((int)this.OrderConfig.CoordinateReferencePositionType)
            {
                case (int)CoordinateReferencePositionTypeEnum.TopLeft:
                    originalCoordinate = CalcTools.GetAbsPoint3d(new double[] { detailedBox.WcsMinX, detailedBox.WcsMaxY, originZ });
                    break;
                case (int)CoordinateReferencePositionTypeEnum.BottomLeft:
                    originalCoordinate = CalcTools.GetAbsPoint3d(new double[] { detailedBox.WcsMinX, detailedBox.WcsMinY, originZ });
                    break;
                case (int)CoordinateReferencePositionTypeEnum.TopRight:
                    originalCoordinate = CalcTools.GetAbsPoint3d(new double[] { detailedBox.WcsMaxX, detailedBox.WcsMaxY, originZ });
                    break;
                case (int)CoordinateReferencePositionTypeEnum.BottomRight:
                    originalCoordinate = CalcTools.GetAbsPoint3d(new double[] { detailedBox.WcsMaxX, detailedBox.WcsMinY, originZ });
                    break;
                case (int)CoordinateReferencePositionTypeEnum.Center:
                    originalCoordinate = CalcTools.GetAbsPoint3d(new double[] { (detailedBox.WcsMinX + detailedBox.WcsMaxX) / 2, (detailedBox.WcsMinY + detailedBox.WcsMaxY) / 2, originZ });
                    break;
                case (int)CoordinateReferencePositionTypeEnum.距离:
                    // The 距离 mode keeps the captured origin and ignores the box and originZ for
                    // the overall origin, although originZ is still passed to the workpiece base
                    // origins.
                    originalCoordinate = this.CoordinateReference.TempOrigin;
                    break;
                default:
                    // Any other position type falls back to the absolute origin.
                    originalCoordinate = new Point3d();
                    break;
            }
            this.CoordinateReference.OriginalCoordinate = originalCoordinate;
            // Must run before the WCS moves below, because it expresses the new origin and the
            // datum face points in the captured frame.
            this.UpdateWorkpieceBaseOrigins(originalCoordinate, originZ);
            // Only the origin changes; the orientation stays the captured one.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(originalCoordinate, this.CoordinateReference.TempOriginM3);
        }
        /// <summary>
        /// 获取仅包含当前 csp 中已选择工件实体的包围盒。
        /// </summary>
        private DetailedBox GetSelectedWorkpieceDetailedBox()
        {
            // Null workpieces and non-body objects are ignored, and a body listed in several
            // workpieces is counted once.
            List<Tag> bodyTags = this.WorkpieceDatas.Values
                .Where(workpiece => workpiece != null)
                .SelectMany(workpiece => workpiece.WorkpieceObjects)
                .OfType<Body>()
                .Select(selectedObject => selectedObject.Tag)
                .Distinct()
                .ToList();

            if (bodyTags.Count == 0)
            {
                return null;
            }

            var detailedBoxs = new List<DetailedBox>();
            foreach (Tag bodyTag in bodyTags)
            {
                DetailedBox detailedBox = new DetailedBox(bodyTag, Tag.Null);
                // Boxes whose corner points could not be computed are dropped; if all are dropped,
                // null keeps the previous PartBodyBox and PartBodyTags.
                if (detailedBox.WcsPoint1 != null && detailedBox.WcsPoint2 != null)
                {
                    detailedBoxs.Add(detailedBox);
                }
            }
            if (detailedBoxs.Count == 0)
            {
                return null;
            }

            // Side effect: PartBodyTags now holds only the workpiece bodies, and
            // TryExportStpWithoutWindow later exports from this list.
            this.PartBodyTags.Clear();
            this.PartBodyTags.AddRange(bodyTags);
            return CalcTools.MergerDetailedBox(detailedBoxs.ToArray());
        }
        /// <summary>
        /// 同步工件内部的绝对/模具 WCS 基准。
        /// </summary>
        private void UpdateWorkpieceBaseOrigins(Point3d originalCoordinate, double originZ)
        {
            // XY starts from the overall origin expressed in the still-captured WCS.
            double[] originalWcsPoint = CalcTools.GetWCSPoint(originalCoordinate);
            foreach (WorkpieceData workpiece in this.WorkpieceDatas.Values)
            {
                if (workpiece == null)
                {
                    continue;
                }
                double originX = originalWcsPoint[0];
                double originY = originalWcsPoint[1];
                // A cylinder datum face puts the XY origin at its WCS point; without one, X and Y
                // are centred between opposite datum sides where they exist.
                if (workpiece.CylinderDatumFace != null)
                {
                    FaceData cylinderFaceData = new FaceData(workpiece.CylinderDatumFace.NxTag);
                    originX = cylinderFaceData.WcsPoint[0];
                    originY = cylinderFaceData.WcsPoint[1];
                }
                else
                {
                    originX = this.GetCenterCoordinate(workpiece.DatumFacesLeft, workpiece.DatumFacesRight, 0, originX);
                    originY = this.GetCenterCoordinate(workpiece.DatumFacesFront, workpiece.DatumFacesBack, 1, originY);
                }

                // LegacyBaseOrigin keeps the common originZ; CreateLoadCheckPointData uses it to
                // convert cavity points that were stored against that Z.
                double[] legacyOriginPoint = CalcTools.GetAbsPoint(new double[] { originX, originY, originZ });
                workpiece.LegacyBaseOrigin = new Point3d(legacyOriginPoint[0], legacyOriginPoint[1], legacyOriginPoint[2]);

                double originPlaneZ = originZ;
                // BaseOrigin takes Z from the first datum plane's WCS point when one exists, so
                // cavity points are later placed in a WCS whose Z zero is at that height.
                if (workpiece.DatumPlanes.Count > 0)
                {
                    FaceData datumPlaneFaceData = new FaceData(workpiece.DatumPlanes[0].NxTag);
                    originPlaneZ = datumPlaneFaceData.WcsPoint[2];
                }
                double[] originPoint = CalcTools.GetAbsPoint(new double[] { originX, originY, originPlaneZ });
                workpiece.BaseOrigin = new Point3d(originPoint[0], originPoint[1], originPoint[2]);
            }
        }
        /// <summary>
        /// 取指定轴向两侧基准的中心坐标。
        /// </summary>
        private double GetCenterCoordinate(List<FaceData> negativeFaces, List<FaceData> positiveFaces, int axisIndex, double defaultValue)
        {
            bool hasNegativeFaces = negativeFaces != null && negativeFaces.Count > 0;
            bool hasPositiveFaces = positiveFaces != null && positiveFaces.Count > 0;
            // With no face on either side the caller's value is kept unchanged.
            if (!hasNegativeFaces && !hasPositiveFaces)
            {
                return defaultValue;
            }

            double negativeValue = defaultValue;
            double positiveValue = defaultValue;
            if (hasNegativeFaces)
            {
                // Only the first face of each side is read, through a fresh FaceData so its WCS
                // point is taken in the current WCS.
                FaceData negativeFaceData = new FaceData(negativeFaces[0].NxTag);
                negativeValue = negativeFaceData.WcsPoint[axisIndex];
            }
            if (hasPositiveFaces)
            {
                FaceData positiveFaceData = new FaceData(positiveFaces[0].NxTag);
                positiveValue = positiveFaceData.WcsPoint[axisIndex];
            }
            if (hasNegativeFaces && hasPositiveFaces)
            {
                // Midpoint of the two sides, e.g. left at X 10 and right at X 50 give 10 + 40 / 2
                // = 30; with only one side present, that side's coordinate is used as it is.
                return negativeValue + (positiveValue - negativeValue) / 2.0;
            }
            return hasNegativeFaces ? negativeValue : positiveValue;
        }
        /// <summary>
        /// 设置wcs用于打点
        /// </summary>
        public void SetCheckPointWcs(WorkpieceData workpiece, bool useWorkpieceBaseOrigin)
        {
            // With useWorkpieceBaseOrigin false or no workpiece, the WCS returns to the overall
            // origin chosen by SetWcs; the point generators call it that way in finally to leave
            // the WCS there.
            Point3d originPoint = this.CoordinateReference.OriginalCoordinate;
            if (useWorkpieceBaseOrigin && workpiece != null)
            {
                originPoint = workpiece.BaseOrigin;
            }
            this.DisplayPart.WCS.SetOriginAndMatrix(originPoint, this.CoordinateReference.TempOriginM3);
        }
        /// <summary>
        /// 校验选择的数据
        /// </summary>
        /// <returns></returns>
        public bool CheckSymmetryFaceData()
        {
            // 检查配置是否存在或类型是否一致
            if (this.PartCheckPointConfig == null || this.PartCheckPointConfig.PartCheckType != this.OrderConfig.PartCheckType)
            {
                // 提示配置不存在或者类型不一致
                this.PromptInfoation = PartCheckPointRes.Please_set_the_part_dotting_configuration + " (" + this.OrderConfig.PartCheckType.ToString() + ")";
                return false;
            }
            // An empty workpiece set fails before any face check, with its own prompt.
            if (this.WorkpieceDatas.Count == 0)
            {
                this.PromptInfoation = ToolsRes.Please_add_the_workpiece_and_select_the_datum_plane;
                return false;
            }
            // 遍历每个工件
            foreach (var keyValue in this.WorkpieceDatas)
            {
                // Stops at the first workpiece whose datum check fails and reports that
                // workpiece's message in PromptInfoation.
                RunResult result = keyValue.Value.CheckDatumFace();
                if (result.Result < 0)
                {
                    this.PromptInfoation = result.ResultInfo;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 保存属性面
        /// </summary>
        public void SaveDatumFaceAttribute()
        {
            // 删除之前的属性
            foreach (Tag tag in this.DelAttFaces)
            {
                // Every attribute is removed from faces in DelAttFaces, not only the datum ones.
                PropertyTool.DeleteAllAttribute(tag);
            }
            foreach (var keyValue in this.WorkpieceDatas)
            {
                foreach (TaggedObject workpiece in keyValue.Value.WorkpieceObjects)
                {
                    Body body = workpiece as Body;
                    // The old value is deleted before writing, so the body carries the current
                    // workpiece number that GetWorkpieces reads on the next Analyze.
                    PropertyTool.DeleteAttribute(body.Tag, "Workpiece");
                    PropertyTool.SetAttribute(body, "Workpiece", keyValue.Value.Number);
                }
                // Value 1 marks the face; GetDatumFaces only tests whether the attribute exists,
                // not its value.
                PropertyTool.SetAttributes(keyValue.Value.DatumPlaneTags.ToArray(), "DatumPlan", 1);
                PropertyTool.SetAttributes(keyValue.Value.DatumSideTags.ToArray(), "DatumFace", 1);
            }
        }
        /// <summary>
        /// 创建单点
        /// </summary>
        public void UISingleCheckPoint()
        {
            // A held bill is reused only when its stored data type parses to the current
            // PartCheckType or cannot be parsed at all; a parsed but different type forces new
            // generation.
            bool haveCheckBill = this.CurrentPartCheckBill?.PartCheckData != null;
            if (haveCheckBill)
            {
                string dataType = this.CurrentPartCheckBill.PartCheckData.DataType;
                if (Enum.TryParse<DormeTia.PartCheckTypeEnum>(dataType, out var checkType))
                {
                    if (checkType != this.OrderConfig.PartCheckType)
                    {
                        haveCheckBill = false;
                    }
                }
            }
            // Reloading also needs IsLoadPoint set by the caller and a successful server fetch.
            // FastLoadPoints makes each interference test stop after the direct body check while
            // loading.
            if (this.IsLoadPoint && haveCheckBill && this.IsSelectedLoadPointData())
            {
                this.FastLoadPoints = true;
                this.CreateLoadCheckPointData();
            }
            else
            {
                // Clearing the bill makes SaveCheckPointToFile build a fresh one and keeps the
                // load path closed until a bill is set again.
                this.CurrentPartCheckBill = null;
                this.CreateCheckPointData(true);
            }

            // Shows every warning gathered so far, including ones from Analyze and stylus loading;
            // the list is not cleared here.
            if (this.WarningInfos.Count > 0)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, string.Join(Environment.NewLine, this.WarningInfos));
            }
            // Both flags are reset whichever path ran, so the next call generates unless the
            // caller sets IsLoadPoint again.
            this.FastLoadPoints = false;
            this.IsLoadPoint = false;
        }
        /// <summary>
        /// 是点
        /// </summary>
        /// <returns></returns>
        private bool IsSelectedLoadPointData()
        {
            // Fetches the bill's points from the automation server by CheckGuid; a failed call
            // shows its message and returns false, which sends UISingleCheckPoint down the
            // generation path.
            RunResult<List<CheckPoint>> returnCheckPoints = ServerEntrance.GetCheckPoints(this.CurrentPartCheckBill.PartCheckData.CheckGuid, ConfigData.Config.DefaultAutomationServerConfig);
            if (returnCheckPoints.Result < 0)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, returnCheckPoints.ResultInfo);
                return false;
            }
            this.CurrentPartCheckBill.CheckPoints = returnCheckPoints.Tag;
            // The first point's CheckHeadName becomes the bill's stylus name, which SetCurPinGroup
            // later uses to pick the stylus group.
            if (this.CurrentPartCheckBill.CheckPoints.Count > 0)
            {
                this.CurrentPartCheckBill.Measuring_Needle_Name = this.CurrentPartCheckBill.CheckPoints.FirstOrDefault().CheckHeadName;
            }

            return true;
        }

        /// <summary>
        /// 创建加载的订单
        /// </summary>
        public void CreateLoadCheckPointData()
        {
            // Styli must exist before any point is loaded, because LoadCheckPointData searches a
            // stylus for each point.
            this.InitCheckPinDatas();
            if (this.CurrentPartCheckBill == null)
            {
                return;
            }
            this.MainProbeStylus = this.CurrentPartCheckBill.Measuring_Needle_Name;
            this.SetCurPinGroup();
            if (this.CurrentPartCheckBill.PartCheckData != null)
            {
                string benchmarkType = this.CurrentPartCheckBill.PartCheckData.BenchmarkType;
                // Bills without BenchmarkType fall back to CheckPointCenterType only when it is
                // "InnerCircle" or "OuterCircle"; any other value leaves the mode empty.
                if (string.IsNullOrEmpty(benchmarkType) && !string.IsNullOrEmpty(this.CurrentPartCheckBill.PartCheckData.CheckPointCenterType))
                {
                    string legacyBenchmark = this.CurrentPartCheckBill.PartCheckData.CheckPointCenterType;
                    if (legacyBenchmark == "InnerCircle" || legacyBenchmark == "OuterCircle")
                    {
                        benchmarkType = legacyBenchmark;
                    }
                }
                this.BenchmarkType = benchmarkType ?? string.Empty;
                foreach (var keyValue in this.WorkpieceDatas)
                {
                    keyValue.Value.BenchmarkType = this.BenchmarkType;
                }
            }

            if (this.CurrentPartCheckBill.CheckPoints != null && this.CurrentPartCheckBill.CheckPoints.Count > 0)
            {
                CheckPoint checkpoint = this.CurrentPartCheckBill.CheckPoints.First();
                // Tolerances come from the first point only; loaded points keep their own copied
                // values, while points added afterwards use these.
                this.UpperTolerance = Convert.ToDouble(checkpoint.ToleranceMax);
                this.LowerTolerance = Convert.ToDouble(checkpoint.ToleranceMin);
            }
            // Puts the WCS at the overall origin and rebuilds the datum face boxes before any
            // point is placed.
            this.ResetBaseFaceData();
            try
            {
                foreach (CheckPoint point in this.CurrentPartCheckBill.CheckPoints)
                {

                    int pointId = point.PointId;
                    // Points are matched to workpieces by name, e.g. "W1"; a point whose
                    // workstation has no workpiece is skipped entirely and not drawn.
                    KeyValuePair<int, WorkpieceData> keyValuePair = this.WorkpieceDatas.Where(w => w.Value.Name == point.Workstation).FirstOrDefault();
                    this.CurWorkpieceData = keyValuePair.Value;
                    if (this.CurWorkpieceData == null)
                    {
                        continue;
                    }
                    // Ids 1 to 800 are cavity points measured from the workpiece base origin;
                    // every other id uses the overall origin.
                    bool useWorkpieceBaseOrigin = pointId >= 1 && pointId <= 800;
                    var pointData = new ViewCheckPoint();
                    ReflectionTool.Clone<ViewCheckPoint>(point, ref pointData);
                    // When the configuration says cavity Z was not taken from the datum plane,
                    // stored coordinates are read in the LegacyBaseOrigin frame, made absolute,
                    // then re-expressed in the BaseOrigin frame. Example: legacy Z zero at 0,
                    // datum plane at 10, stored Z 15 gives absolute 15 and new Z 5. GetCoordConfig
                    // writes this flag as true, so a configuration saved by this class skips the
                    // step.
                    if (useWorkpieceBaseOrigin && !this.OrderConfig.ShapePointZFromDatumPlane && this.CurWorkpieceData.DatumPlanes.Count > 0)
                    {
                        this.DisplayPart.WCS.SetOriginAndMatrix(this.CurWorkpieceData.LegacyBaseOrigin, this.CoordinateReference.TempOriginM3);
                        double[] absPoint = CalcTools.GetAbsPoint(new double[] { point.X, point.Y, point.Z });
                        this.SetCheckPointWcs(this.CurWorkpieceData, true);
                        double[] migratedWcsPoint = CalcTools.GetWCSPoint(absPoint);
                        pointData.X = migratedWcsPoint[0];
                        pointData.Y = migratedWcsPoint[1];
                        pointData.Z = migratedWcsPoint[2];
                    }
                    else
                    {
                        this.SetCheckPointWcs(this.CurWorkpieceData, useWorkpieceBaseOrigin);
                    }
                    // Draws the point and searches a stylus at the coordinates now held in
                    // pointData, in the WCS set just above.
                    this.LoadCheckPointData(pointData);
                    // Ids 901–908 join the datum side list, 909–912 the datum plane list and 1–800
                    // the cavity list; other ids are drawn and kept in AllCheckPoints but join no
                    // workpiece list.
                    if (pointId >= 901 && pointId <= 908)
                    {
                        this.CurWorkpieceData.DatumSideFacePoints.Add(pointData);
                    }
                    else if (pointId >= 909 && pointId <= 912)
                    {
                        this.CurWorkpieceData.DatumPlanePoints.Add(pointData);
                    }
                    else if (useWorkpieceBaseOrigin)
                    {
                        this.CurWorkpieceData.CavityFacePoints.Add(pointData);
                    }
                }
            }
            finally
            {
                // The WCS always ends at the overall origin, even if a point throws.
                this.SetCheckPointWcs(null, false);
            }
        }

        /// <summary>
        /// 加载点数据
        /// </summary>
        private void LoadCheckPointData(ViewCheckPoint pointData)
        {
            double[] wcsPoint = new double[] { pointData.X, pointData.Y, pointData.Z };
            double[] direction = new double[] { pointData.I, pointData.J, pointData.K };
            // Stored X, Y and Z are WCS coordinates, so the caller must have set the matching WCS
            // first.
            pointData.AbsPoint = CalcTools.GetAbsPoint(wcsPoint);
            pointData.Direction = direction;
            // The result is not checked: the point is drawn and kept even when no stylus passes
            // the interference test.
            this.GetCheckPin(pointData);
            Tag pointTag = Tag.Null;
            this.ufs.Curve.CreatePoint(pointData.AbsPoint, out pointTag);
            // A color of zero or less keeps the default point color.
            int color = this.PartCheckPointConfig.PointTagColor;
            if (color > 0)
            {
                this.ufs.Obj.SetColor(pointTag, color);
            }
            pointData.PointTag = pointTag;
            this.PointTags.Add(pointTag);
            this.AllCheckPoints.Add(pointData);
        }
        /// <summary>
        /// 重置一下基准面数据
        /// </summary>
        private void ResetBaseFaceData()
        {
            // Face data and boxes below are computed in the overall-origin WCS; the Sym and Check
            // methods later read these boxes while the WCS is at that same origin.
            this.WcsSetOrigin();
            List<FaceData> faceDatas = new List<FaceData>();
            foreach (var keyValue in this.WorkpieceDatas)
            {
                // Leaves CurWorkpieceData at the last workpiece; the generators set it again for
                // each workpiece before adding points.
                this.CurWorkpieceData = keyValue.Value;
                faceDatas.AddRange(this.CurWorkpieceData.DatumPlanes);
                faceDatas.AddRange(this.CurWorkpieceData.DatumFacesFront);
                faceDatas.AddRange(this.CurWorkpieceData.DatumFacesBack);
                faceDatas.AddRange(this.CurWorkpieceData.DatumFacesLeft);
                faceDatas.AddRange(this.CurWorkpieceData.DatumFacesRight);
            }
            foreach (FaceData face in faceDatas)
            {
                // Initrial is called on each datum face before its box is stored in UserTag, which
                // the point placement methods cast back to DetailedBox.
                face.Initrial();
                DetailedBox detailedBox = new DetailedBox(face.NxTag, Tag.Null);
                face.UserTag = detailedBox;
            }
        }
        /// <summary>
        /// 设置工作坐标为打点坐标
        /// </summary>
        public void WcsSetOrigin()
        {
            this.DisplayPart.WCS.SetOriginAndMatrix(this.CoordinateReference.OriginalCoordinate, this.CoordinateReference.TempOriginM3);
        }
        /// <summary>
        /// 创建打点订单
        /// </summary>
        public void CreateCheckPointData()
        {
            this.CreateCheckPointData(false);
        }
        /// <summary>
        /// 创建打点订单
        /// </summary>
        public void CreateCheckPointData(bool isDialogLoad)
        {
            // Imports styli only if no group exists yet, then rebuilds datum boxes in the
            // overall-origin WCS.
            this.InitCheckPinDatas();
            this.ResetBaseFaceData();
            // Earlier points are not cleared; new ones are appended, and FindUnusedId skips ids
            // already taken in each list.
            this.IsLoadPoint = false;
            // Enables the spacing, height and rotated-stylus filters for the points created below;
            // finally turns it off again.
            this.IsAutomaticPointGeneration = true;
            this.IsManualRotationAnglePin = false;
            try
            {
                // The 自动打点 type uses symmetric placement, one point per datum side or a cylinder
                // set; every other type uses two points per side plus cavity faces.
                bool automaticGeneration = this.OrderConfig.PartCheckType == PartCheckTypeEnum.自动打点;
                foreach (var keyValue in this.WorkpieceDatas)
                {
                    this.CurWorkpieceData = keyValue.Value;
                    // Datum side and plane points are placed with the WCS at the overall origin,
                    // matching the boxes built by ResetBaseFaceData.
                    this.SetCheckPointWcs(keyValue.Value, false);
                    if (automaticGeneration)
                    {
                        if (!string.IsNullOrEmpty(keyValue.Value.BenchmarkType))
                        {
                            // Manual rotation is forced off for the cylinder path so GetCheckPin
                            // may try alternative styli, and the earlier value is restored even
                            // when an exception occurs.
                            bool oldManual = this.IsManualRotationAnglePin;
                            this.IsManualRotationAnglePin = false;
                            try
                            {
                                this.CreateCircleCheckPoints(keyValue.Value);
                                // In cylinder mode the plane point also follows the benchmark
                                // rules inside SymBasePlanePoint.
                                this.SymBasePlanePoint(keyValue.Value);
                            }
                            finally
                            {
                                this.IsManualRotationAnglePin = oldManual;
                            }
                        }
                        else
                        {
                            this.SymBaseLeftPoint(keyValue.Value);
                            this.SymBaseRightPoint(keyValue.Value);
                            this.SymBaseFrontPoint(keyValue.Value);
                            this.SymBaseBackPoint(keyValue.Value);
                            this.SymBasePlanePoint(keyValue.Value);
                        }
                    }
                    else
                    {
                        this.CheckBaseLeftPoint(keyValue.Value);
                        this.CheckBaseRightPoint(keyValue.Value);
                        this.CheckBaseFrontPoint(keyValue.Value);
                        this.CheckBaseBackPoint(keyValue.Value);
                        this.CheckBasePlanePoint(keyValue.Value);
                        // Cavity points are placed with the WCS at the workpiece base origin, so
                        // their Z counts from the first datum plane when one exists.
                        this.SetCheckPointWcs(keyValue.Value, true);
                        // If no cavity candidates were found for this workpiece, they are
                        // collected now from each body, with the current datum faces excluded.
                        if (keyValue.Value.CavityFaceTags.Count == 0)
                        {
                            foreach (var workPartTagged in keyValue.Value.WorkpieceObjects)
                            {
                                if (workPartTagged is Body partBody)
                                {
                                    List<TaggedObject> collectedDatumSides = keyValue.Value.DatumSideTags.Select(t => NXOpen.Utilities.NXObjectManager.Get(t)).ToList();
                                    List<TaggedObject> collectedDatumPlanes = keyValue.Value.DatumPlaneTags.Select(t => NXOpen.Utilities.NXObjectManager.Get(t)).ToList();
                                    this.CollectCavityFaces(partBody, collectedDatumSides, collectedDatumPlanes);
                                }
                            }
                        }
                        this.AutoSelectCheckPointFaces(keyValue.Value);
                        this.CreateCavityFaceCheckPoints(keyValue.Value);
                    }

                }
                // Cleared after the loop; calls such as AddPointToCavityFace need a current
                // workpiece set again before use.
                this.CurWorkpieceData = null;
            }
            catch (Exception err)
            {
                // An exception stops the remaining workpieces; points already created stay in
                // their lists.
                NXOpen.UI.GetUI().NXMessageBox.Show("CreateCheckPointData", NXOpen.NXMessageBox.DialogType.Error, err.Message + err.StackTrace);
            }
            finally
            {
                // Flags and the WCS are reset whatever happened above.
                this.IsManualRotationAnglePin = false;
                this.IsAutomaticPointGeneration = false;
                this.SetCheckPointWcs(null, false);
            }
        }
        /// <summary>
        /// 生成 DatumFacesLeft面
        /// </summary>
        private void SymBaseLeftPoint(WorkpieceData workpiece)
        {
            // Only the first left datum face is used, and it receives one point.
            if (workpiece.DatumFacesLeft.Count < 1)
            {
                return;
            }
            double[] wcsPoint = null;
            Point absPointTag = null;
            FaceData faceData = null;
            DetailedBox detailedBox;
            double distance;
            double[] uParamPoint;

            double topOffset = this.PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance;

            faceData = workpiece.DatumFacesLeft[0];
            detailedBox = (DetailedBox)faceData.UserTag;

            // Starts at the face's WCS point, lowered from the box top by the configured top
            // distance; WcsMaxZ 20 and distance 3 give Z 17.
            wcsPoint = new double[]{
                faceData.WcsPoint[0] ,
                faceData.WcsPoint[1],
                detailedBox.WcsMaxZ - topOffset};

            //生成一个绝对坐标，创建一个点传入计算比较距离
            uParamPoint = CalcTools.GetAbsPoint(wcsPoint);
            // A temporary point measures whether that spot lies on the face; it is deleted right
            // after measuring.
            absPointTag = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(uParamPoint[0], uParamPoint[1], uParamPoint[2]));
            // 面与坐标点之间距离
            distance = CalcTools.GetDist(faceData.NxTag, absPointTag.Tag);
            this.ufs.Obj.DeleteObject(absPointTag.Tag);

            // 如果距离大于0.1mm， 坐标点在面外
            if (distance > 0.1)
            {
                //距离大于0.1 进行偏移
                distance += MinimalDistance;
                // For example, 0.4 off the face lowers the point by 0.4 + 1.5 = 1.9, from Z 17 to
                // 15.1; only Z changes for the sides facing X.
                wcsPoint[2] -= distance;
            }

            // pointCheckDist false skips the on-face test in CreateViewCheckPoint, so the lowered
            // point is taken even if it still misses the face; "-X" selects which stylus list is
            // searched.
            this.AddPointToDatumFace(wcsPoint, faceData, "-X", false);

        }
        /// <summary>
        /// 处理 右方向的面
        /// </summary>
        private void SymBaseRightPoint(WorkpieceData workpiece)
        {
            // Same placement as the left side, applied to the first right datum face with
            // direction name "X".
            if (workpiece.DatumFacesRight.Count < 1)
            {
                return;
            }
            double[] wcsPoint = null;
            Point absPointTag = null;
            FaceData faceData = null;
            double distance;
            DetailedBox detailedBox;
            double[] uParamPoint;

            double topOffset = this.PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance;

            faceData = workpiece.DatumFacesRight[0];
            detailedBox = (DetailedBox)faceData.UserTag;

            wcsPoint = new double[]{
                faceData.WcsPoint[0],
                faceData.WcsPoint[1],
                detailedBox.WcsMaxZ-topOffset};

            //生成一个绝对坐标，创建一个点传入计算比较距离
            uParamPoint = CalcTools.GetAbsPoint(wcsPoint);
            absPointTag = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(uParamPoint[0], uParamPoint[1], uParamPoint[2]));
            // 面与坐标点之间距离
            distance = CalcTools.GetDist(faceData.NxTag, absPointTag.Tag);
            this.ufs.Obj.DeleteObject(absPointTag.Tag);

            // 如果距离大于0.1mm， 坐标点在面外
            if (distance > 0.1)
            {
                //距离大于0.1 进行偏移
                distance += MinimalDistance;
                wcsPoint[2] -= distance;
            }

            this.AddPointToDatumFace(wcsPoint, faceData, "X", false);
        }
        /// <summary>
        /// 创建圆基准点
        /// </summary>
        private void CreateCircleCheckPoints(WorkpieceData workpiece)
        {
            // Without a cylinder datum face the workpiece gets a warning and no side points at
            // all.
            if (workpiece.CylinderDatumFace == null)
            {
                this.WarningInfos.Add($"{workpiece.Name} 圆分中需要选择一个圆柱面作为基准!");
                return;
            }
            Tag cylinderFaceTag = workpiece.CylinderDatumFace.NxTag;
            int modlType;
            double[] point = new double[3];
            double[] dir = new double[3];
            double[] box = new double[6];
            double radData, radLimit;
            int normDir;
            // For a cylinder, AskFaceData returns a point on the axis, the axis direction and the
            // radius used below.
            this.ufs.Modl.AskFaceData(cylinderFaceTag, out modlType, point, dir, box, out radData, out radLimit, out normDir);

            double[] normAxis = new double[] { dir[0], dir[1], dir[2] };
            double axisLen = Math.Sqrt(normAxis[0] * normAxis[0] + normAxis[1] * normAxis[1] + normAxis[2] * normAxis[2]);
            // Normalises the axis; a near-zero vector is left as it is.
            if (axisLen > 0.001) { normAxis[0] /= axisLen; normAxis[1] /= axisLen; normAxis[2] /= axisLen; }

            // The helper vector must not be close to parallel to the axis: Z is used unless the
            // axis has |z| of 0.9 or more, then X is used.
            double[] temp = Math.Abs(normAxis[2]) < 0.9 ? new double[] { 0, 0, 1 } : new double[] { 1, 0, 0 };
            double[] U = new double[3];
            // U = axis × helper is perpendicular to the axis, and V = axis × U completes a
            // right-angled pair, so ±U and ±V give four points 90 degrees apart around the circle.
            U[0] = normAxis[1] * temp[2] - normAxis[2] * temp[1];
            U[1] = normAxis[2] * temp[0] - normAxis[0] * temp[2];
            U[2] = normAxis[0] * temp[1] - normAxis[1] * temp[0];
            double uLen = Math.Sqrt(U[0] * U[0] + U[1] * U[1] + U[2] * U[2]);
            if (uLen > 0.001) { U[0] /= uLen; U[1] /= uLen; U[2] /= uLen; }

            double[] V = new double[3];
            V[0] = normAxis[1] * U[2] - normAxis[2] * U[1];
            V[1] = normAxis[2] * U[0] - normAxis[0] * U[2];
            V[2] = normAxis[0] * U[1] - normAxis[1] * U[0];

            double[][] pts = new double[4][];
            // Points lie one radius from the axis point at the same axial position. Axis Z, centre
            // (0,0,5), radius 10: helper X, U = (0,1,0), V = (-1,0,0), giving (0,10,5), (0,-10,5),
            // (-10,0,5) and (10,0,5).
            pts[0] = new double[] { point[0] + radData * U[0], point[1] + radData * U[1], point[2] + radData * U[2] };
            pts[1] = new double[] { point[0] - radData * U[0], point[1] - radData * U[1], point[2] - radData * U[2] };
            pts[2] = new double[] { point[0] + radData * V[0], point[1] + radData * V[1], point[2] + radData * V[2] };
            pts[3] = new double[] { point[0] - radData * V[0], point[1] - radData * V[1], point[2] - radData * V[2] };

            for (int i = 0; i < 4; i++)
            {
                double[] wcsPt = CalcTools.GetWCSPoint(pts[i]);
                // Direction from the axis point to the circle point, pointing out of the cylinder.
                double[] outDir = new double[] { pts[i][0] - point[0], pts[i][1] - point[1], pts[i][2] - point[2] };
                double outLen = Math.Sqrt(outDir[0] * outDir[0] + outDir[1] * outDir[1] + outDir[2] * outDir[2]);
                if (outLen > 0.001) { outDir[0] /= outLen; outDir[1] /= outLen; outDir[2] /= outLen; }

                // InnerCircle reverses the direction so it points toward the axis.
                if (workpiece.BenchmarkType == "InnerCircle")
                {
                    outDir[0] = -outDir[0];
                    outDir[1] = -outDir[1];
                    outDir[2] = -outDir[2];
                }

                // The direction is converted to WCS so its name and the stylus search match the
                // WCS axes.
                double[] wcsDir = this.ConvertAbsVectorToWCS(outDir);
                double wcsDirLen = Math.Sqrt(wcsDir[0] * wcsDir[0] + wcsDir[1] * wcsDir[1] + wcsDir[2] * wcsDir[2]);
                if (wcsDirLen > 0.001)
                {
                    wcsDir[0] /= wcsDirLen; wcsDir[1] /= wcsDirLen; wcsDir[2] /= wcsDirLen;
                }

                string dirName = GetDirectionNameFromVector(wcsDir);

                // The on-face test is off here; ids 901 to 904 follow the order +U, −U, +V, −V,
                // and a point with no usable stylus leaves its id unused.
                ViewCheckPoint cp = this.CreateViewCheckPoint(wcsPt, wcsDir, workpiece.CylinderDatumFace, dirName, false);
                if (cp != null)
                {
                    cp.PointId = 901 + i;
                    workpiece.DatumSideFacePoints.Add(cp);
                }
            }
        }
        /// <summary>
        /// Components are rounded to three places; Z wins ties, then X, so (0.7, 0.7, 0) gives "X",
        /// (0, 0, 0) gives "Z" and (0, -1, 0) gives "-Y".
        /// </summary>
        private string GetDirectionNameFromVector(double[] dir)
        {
            double x = Math.Round(dir[0], 3);
            double y = Math.Round(dir[1], 3);
            double z = Math.Round(dir[2], 3);
            if (Math.Abs(z) >= Math.Abs(x) && Math.Abs(z) >= Math.Abs(y)) return z >= 0 ? "Z" : "-Z";
            if (Math.Abs(x) >= Math.Abs(y)) return x >= 0 ? "X" : "-X";
            return y >= 0 ? "Y" : "-Y";
        }
        /// <summary>
        /// Each result component is the dot product of the vector with one WCS axis; if the WCS X
        /// axis points along absolute Y, absolute (0,1,0) becomes WCS (1,0,0). Only rotation
        /// applies, since vectors have no origin.
        /// </summary>
        private double[] ConvertAbsVectorToWCS(double[] absVector)
        {
            var wcsMatrix = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            // WCS.Orientation.Element maps WCS axes into absolute coordinates.
            // Transpose/inverse maps absolute vectors back to WCS.
            return new double[]
            {
                wcsMatrix.Xx * absVector[0] + wcsMatrix.Xy * absVector[1] + wcsMatrix.Xz * absVector[2],
                wcsMatrix.Yx * absVector[0] + wcsMatrix.Yy * absVector[1] + wcsMatrix.Yz * absVector[2],
                wcsMatrix.Zx * absVector[0] + wcsMatrix.Zy * absVector[1] + wcsMatrix.Zz * absVector[2]
            };
        }
        /// <summary>
        ///  处理前方向的面
        /// </summary>
        private void SymBaseFrontPoint(WorkpieceData workpiece)
        {
            if (workpiece.DatumFacesFront.Count < 1)
            {
                return;
            }
            double[] wcsPoint = null;
            Point absPointTag = null;
            FaceData faceData = null;
            double distance;
            DetailedBox detailedBox;
            double[] uParamPoint;

            double topOffset = this.PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance;

            faceData = workpiece.DatumFacesFront[0];
            detailedBox = (DetailedBox)faceData.UserTag;

            wcsPoint = new double[]{
                faceData.WcsPoint[0] ,
                faceData.WcsPoint[1],
                detailedBox.WcsMaxZ-topOffset};

            //生成一个绝对坐标，创建一个点传入计算比较距离
            uParamPoint = CalcTools.GetAbsPoint(wcsPoint);
            absPointTag = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(uParamPoint[0], uParamPoint[1], uParamPoint[2]));
            // 面与坐标点之间距离
            distance = CalcTools.GetDist(faceData.NxTag, absPointTag.Tag);
            this.ufs.Obj.DeleteObject(absPointTag.Tag);

            // 如果距离大于0.1mm， 坐标点在面外
            if (distance > 0.1)
            {
                //距离大于0.1 进行偏移
                distance += MinimalDistance;
                // For the sides facing Y the correction also shifts X by the same amount, e.g. 1.9
                // toward +X as well as 1.9 down.
                wcsPoint[0] += distance;
                wcsPoint[2] -= distance;
            }

            // "-Y" selects the stylus list for the front side.
            this.AddPointToDatumFace(wcsPoint, faceData, "-Y", false);
        }
        /// <summary>
        /// 处理 后方向的面
        /// </summary>
        private void SymBaseBackPoint(WorkpieceData workpiece)
        {
            // Mirror of the front side for the first back datum face, with direction "Y" and the
            // same +X shift.
            if (workpiece.DatumFacesBack.Count < 1)
            {
                return;
            }
            double[] wcsPoint = null;
            Point absPointTag = null;
            FaceData faceData = null;
            double distance;
            DetailedBox detailedBox;
            double[] uParamPoint;

            double topOffset = this.PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance;

            faceData = workpiece.DatumFacesBack[0];
            detailedBox = (DetailedBox)faceData.UserTag;

            wcsPoint = new double[]{
                faceData.WcsPoint[0],
                faceData.WcsPoint[1],
                detailedBox.WcsMaxZ-topOffset};

            //生成一个绝对坐标，创建一个点传入计算比较距离
            uParamPoint = CalcTools.GetAbsPoint(wcsPoint);
            absPointTag = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(uParamPoint[0], uParamPoint[1], uParamPoint[2]));
            // 面与坐标点之间距离
            distance = CalcTools.GetDist(faceData.NxTag, absPointTag.Tag);
            this.ufs.Obj.DeleteObject(absPointTag.Tag);

            // 如果距离大于0.1mm， 坐标点在面外
            if (distance > 0.1)
            {
                //距离大于0.1 进行偏移
                distance += MinimalDistance;
                wcsPoint[0] += distance;
                wcsPoint[2] -= distance;
            }

            this.AddPointToDatumFace(wcsPoint, faceData, "Y", false);
        }
        /// <summary>
        /// 添加基准平面点
        /// </summary>
        private void SymBasePlanePoint(WorkpieceData workpiece)
        {
            // Only a single datum plane receives a point in this mode; two or more planes produce
            // none.
            if (workpiece.DatumPlanes.Count < 1)
            {
                return;
            }
            double[] wcsPointFL = null, wcsPointFR = null, wcsPointBL = null, wcsPointBR = null;
            FaceData faceData = null;
            DetailedBox detailedBox = null;
            double distToEdge = this.PartCheckPointConfig.DatumPlaneCheckPointToEdgeDistance;
            //如果只有一个面 -将面分成四份处理
            if (workpiece.DatumPlanes.Count == 1)
            {
                faceData = workpiece.DatumPlanes[0];
                detailedBox = (DetailedBox)faceData.UserTag;
                // The plane's WCS normal gives the direction name used for the stylus search.
                string directionName = GetDirectionNameFromVector(faceData.WcsDirection);

                if (!string.IsNullOrEmpty(workpiece.BenchmarkType))
                {
                    // InnerCircle first tries a ring just outside the cylinder; if that adds a
                    // point, nothing else is tried.
                    if (workpiece.BenchmarkType == "InnerCircle" && this.TryAddInnerCircleDatumPlanePoint(workpiece, faceData, detailedBox, distToEdge, directionName))
                    {
                        return;
                    }

                    // Next comes the box centre at the bottom Z, which succeeds only if it lies
                    // within 0.01 of the face and passes the stylus and spacing checks.
                    double centerX = (detailedBox.WcsMinX + detailedBox.WcsMaxX) / 2;
                    double centerY = (detailedBox.WcsMinY + detailedBox.WcsMaxY) / 2;
                    double zPos = detailedBox.WcsMinZ;

                    double[] centerPoint = new double[] { centerX, centerY, zPos };
                    if (this.AddPointToDatumPlane(centerPoint, faceData, directionName, true) != null)
                    {
                        return;
                    }
                }

                // Corners inset by the configured edge distance: distance 5 on a box X 0..100, Y
                // 0..60 gives (95,55), (95,5), (5,55) and (5,5), tried in that order until one is
                // accepted.
                wcsPointFL = new double[] { detailedBox.WcsMaxX - distToEdge, detailedBox.WcsMaxY - distToEdge, detailedBox.WcsMinZ };
                wcsPointFR = new double[] { detailedBox.WcsMaxX - distToEdge, detailedBox.WcsMinY + distToEdge, detailedBox.WcsMinZ };
                wcsPointBL = new double[] { detailedBox.WcsMinX + distToEdge, detailedBox.WcsMaxY - distToEdge, detailedBox.WcsMinZ };
                wcsPointBR = new double[] { detailedBox.WcsMinX + distToEdge, detailedBox.WcsMinY + distToEdge, detailedBox.WcsMinZ };

                //依次尝试四个角，成功一个即返回
                if (this.AddPointToDatumPlane(wcsPointFL, faceData, directionName, true) != null)
                {
                    return;
                }
                if (this.AddPointToDatumPlane(wcsPointFR, faceData, directionName, true) != null)
                {
                    return;
                }
                if (this.AddPointToDatumPlane(wcsPointBL, faceData, directionName, true) != null)
                {
                    return;
                }
                if (this.AddPointToDatumPlane(wcsPointBR, faceData, directionName, true) != null)
                {
                    return;
                }
            }
        }
        /// <summary>
        /// Offsets the cylinder radius by a small margin and tries four plane points around the
        /// cylinder centre at ±X and ±Y in WCS, returning true at the first one accepted and false
        /// without a cylinder datum face.
        /// </summary>
        private bool TryAddInnerCircleDatumPlanePoint(WorkpieceData workpiece, FaceData datumPlane, DetailedBox planeBox, double edgeDistance, string directionName)
        {
            if (workpiece.CylinderDatumFace == null)
            {
                return false;
            }
            FaceData cylinderFaceData = new FaceData(workpiece.CylinderDatumFace.NxTag);
            // Margin is 5% of the radius, capped by the edge distance and never below 0.1: radius
            // 10 with edge distance 2 gives 0.5, a ring radius of 10.5; radius 1 gives 0.1.
            double safeOffset = Math.Max(0.1, Math.Min(edgeDistance, Math.Max(0.1, cylinderFaceData.Radius * 0.05)));
            double radius = cylinderFaceData.Radius + safeOffset;
            double centerX = cylinderFaceData.WcsPoint[0];
            double centerY = cylinderFaceData.WcsPoint[1];
            double planeZ = planeBox.WcsMinZ;
            double[][] points = new double[][]
            {
                new double[] { centerX + radius, centerY, planeZ },
                new double[] { centerX - radius, centerY, planeZ },
                new double[] { centerX, centerY + radius, planeZ },
                new double[] { centerX, centerY - radius, planeZ }
            };
            foreach (double[] point in points)
            {
                if (this.AddPointToDatumPlane(point, datumPlane, directionName, true) != null)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Both insets are raised to at least the larger of 1.5 and stylus radius plus 0.2; radius
        /// 2 with a configured side distance of 1 gives 2.2, radius 0.5 gives 1.5. Without a
        /// current group the radius counts as 0.
        /// </summary>
        private void GetDatumSidePointInsets(out double sideDistance, out double topDistance)
        {
            double pinRadius = this.CurCheckPinGroup?.MainCheckPin?.PinBodyAttribute.Check_Pin_Radius ?? 0;
            double safetyDistance = Math.Max(MinimalDistance, pinRadius + 0.2);
            sideDistance = Math.Max(this.PartCheckPointConfig.DatumSideCheckPointToEdgeDistance, safetyDistance);
            topDistance = Math.Max(this.PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance, safetyDistance);
        }
        /// <summary>
        /// 处理 检查左的面
        /// </summary>
        private void CheckBaseLeftPoint(WorkpieceData workpiece)
        {
            if (workpiece.DatumFacesLeft.Count < 1)
            {
                return;
            }
            GetDatumSidePointInsets(out double sideOffset, out double topOffset);
            // 有两个侧面
            if (workpiece.DatumFacesLeft.Count == 2)
            {
                // Exactly two faces get one point each; any other count uses only the first face
                // and places two points on it.
                FaceData faceData1, faceData2;

                // The face with the smaller WCS Y comes first, so its point sits near its low-Y
                // end and the other face's point near its high-Y end.
                if (workpiece.DatumFacesLeft[0].WcsPoint[1] < workpiece.DatumFacesLeft[1].WcsPoint[1])
                {
                    faceData1 = workpiece.DatumFacesLeft[0];
                    faceData2 = workpiece.DatumFacesLeft[1];
                }
                else
                {
                    faceData1 = workpiece.DatumFacesLeft[1];
                    faceData2 = workpiece.DatumFacesLeft[0];
                }

                //第一个面进行打点
                DetailedBox detailedBox = (DetailedBox)faceData1.UserTag;

                // Moves from the face's WCS point by half the box width minus the inset; centre Y
                // 0, width 40 and inset 2 give Y -18, and the far end gives 18.
                double[] wcsPoint = new double[]{
                    faceData1.WcsPoint[0] ,
                    faceData1.WcsPoint[1]-detailedBox.WcsWidth/2+sideOffset,
                    detailedBox.WcsMaxZ-topOffset};

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint = this.AddPointToDatumFace(wcsPoint, faceData1, "-X", false);
                if (viewCheckPoint != null)
                {
                    // Tested after the point exists because pointCheckDist is false; a point more
                    // than 0.1 off the face is deleted and placed once more, moved inward and down
                    // by the distance plus 1.5, with no further test.
                    double distanceToPoint = CalcTools.GetDist(faceData1.NxTag, viewCheckPoint.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint);
                        // For example, 0.3 off gives a shift of 1.8 toward +Y and 1.8 down.
                        wcsPoint[1] += distanceToPoint + MinimalDistance;
                        wcsPoint[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint, faceData1, "-X", false);
                    }
                }

                //第二个面进行打点
                detailedBox = (DetailedBox)faceData2.UserTag;

                double[] wcsPoint2 = new double[]{
                    faceData2.WcsPoint[0] ,
                    faceData2.WcsPoint[1]+detailedBox.WcsWidth/2 -sideOffset,
                    detailedBox.WcsMaxZ-topOffset};

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint2 = this.AddPointToDatumFace(wcsPoint2, faceData2, "-X", false);
                if (viewCheckPoint2 != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData2.NxTag, viewCheckPoint2.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint2);
                        // At the high end the same shift goes toward -Y, again inward along the
                        // face.
                        wcsPoint2[1] -= distanceToPoint + MinimalDistance;
                        wcsPoint2[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint2, faceData2, "-X", false);
                    }
                }
                return;
            }
            //只有一个面
            else
            {
                FaceData faceData = workpiece.DatumFacesLeft[0];
                DetailedBox detailedBox = (DetailedBox)faceData.UserTag;
                // Single face: both points use this face, one near each end along Y.
                double[] wcsPoint = new double[]{
                        faceData.WcsPoint[0] ,
                    faceData.WcsPoint[1]-detailedBox.WcsWidth/2+sideOffset,
                    detailedBox.WcsMaxZ-topOffset};

                double[] wcsPoint2 = new double[]{
                    faceData.WcsPoint[0] ,
                    faceData.WcsPoint[1]+detailedBox.WcsWidth/2-sideOffset,
                    detailedBox.WcsMaxZ-topOffset};

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint = this.AddPointToDatumFace(wcsPoint, faceData, "-X", false);
                if (viewCheckPoint != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData.NxTag, viewCheckPoint.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint);
                        wcsPoint[1] += distanceToPoint + MinimalDistance;
                        wcsPoint[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint, faceData, "-X", false);
                    }
                }
                ViewCheckPoint viewCheckPoint2 = this.AddPointToDatumFace(wcsPoint2, faceData, "-X", false);
                if (viewCheckPoint2 != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData.NxTag, viewCheckPoint2.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint2);
                        wcsPoint2[1] -= distanceToPoint + MinimalDistance;
                        wcsPoint2[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint2, faceData, "-X", false);
                    }
                }
            }
        }
        /// <summary>
        /// 处理 检查右的面
        /// </summary>
        private void CheckBaseRightPoint(WorkpieceData workpiece)
        {
            // Same placement as the left side, with direction name "X" steering the stylus search.
            if (workpiece.DatumFacesRight.Count < 1)
            {
                return;
            }
            GetDatumSidePointInsets(out double sideOffset, out double topOffset);
            // 有两个侧面
            if (workpiece.DatumFacesRight.Count == 2)
            {
                FaceData faceData1, faceData2;
                if (workpiece.DatumFacesRight[0].WcsPoint[1] < workpiece.DatumFacesRight[1].WcsPoint[1])
                {
                    faceData1 = workpiece.DatumFacesRight[0];
                    faceData2 = workpiece.DatumFacesRight[1];
                }
                else
                {
                    faceData1 = workpiece.DatumFacesRight[1];
                    faceData2 = workpiece.DatumFacesRight[0];
                }

                //第一个面进行打点
                DetailedBox detailedBox = (DetailedBox)faceData1.UserTag;

                double[] wcsPoint = new double[]{
                    faceData1.WcsPoint[0]  ,
                    faceData1.WcsPoint[1]-detailedBox.WcsWidth/2+sideOffset,
                    detailedBox.WcsMaxZ-topOffset};

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint = this.AddPointToDatumFace(wcsPoint, faceData1, "X", false);
                if (viewCheckPoint != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData1.NxTag, viewCheckPoint.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint);
                        wcsPoint[1] += distanceToPoint + MinimalDistance;
                        wcsPoint[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint, faceData1, "X", false);
                    }
                }

                //第二个面进行打点
                detailedBox = (DetailedBox)faceData2.UserTag;

                double[] wcsPoint2 = new double[]{
                    faceData2.WcsPoint[0],
                    faceData2.WcsPoint[1]+detailedBox.WcsWidth/2-sideOffset,
                    detailedBox.WcsMaxZ-topOffset};

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint2 = this.AddPointToDatumFace(wcsPoint2, faceData2, "X", false);
                if (viewCheckPoint2 != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData2.NxTag, viewCheckPoint2.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint2);
                        wcsPoint2[1] -= distanceToPoint + MinimalDistance;
                        wcsPoint2[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint2, faceData2, "X", false);
                    }
                }
                return;
            }
            //只有一个面
            else
            {
                FaceData faceData = workpiece.DatumFacesRight[0];
                DetailedBox detailedBox = (DetailedBox)faceData.UserTag;
                double[] wcsPoint = new double[]{
                    faceData.WcsPoint[0],
                    faceData.WcsPoint[1]-detailedBox.WcsWidth/2+sideOffset,
                    detailedBox.WcsMaxZ-topOffset};

                double[] wcsPoint2 = new double[]{
                    faceData.WcsPoint[0] ,
                    faceData.WcsPoint[1]+detailedBox.WcsWidth/2-sideOffset,
                    detailedBox.WcsMaxZ-topOffset};

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint = this.AddPointToDatumFace(wcsPoint, faceData, "X", false);
                if (viewCheckPoint != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData.NxTag, viewCheckPoint.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint);
                        wcsPoint[1] += distanceToPoint + MinimalDistance;
                        wcsPoint[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint, faceData, "X", false);
                    }
                }
                ViewCheckPoint viewCheckPoint2 = this.AddPointToDatumFace(wcsPoint2, faceData, "X", false);
                if (viewCheckPoint2 != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData.NxTag, viewCheckPoint2.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint2);
                        wcsPoint2[1] -= distanceToPoint + MinimalDistance;
                        wcsPoint2[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint2, faceData, "X", false);
                    }
                }
            }
        }
        /// <summary>
        /// 处理 检查前的面
        /// </summary>
        private void CheckBaseFrontPoint(WorkpieceData workpiece)
        {
            if (workpiece.DatumFacesFront.Count < 1)
            {
                return;
            }
            GetDatumSidePointInsets(out double sideOffset, out double topOffset);
            // 如果有两个面
            if (workpiece.DatumFacesFront.Count == 2)
            {
                FaceData faceData1, faceData2;
                // Front faces are ordered by X and inset along X using the box length, with
                // direction "-Y"; centre X 0, length 60 and inset 2 give X -28 and 28.
                if (workpiece.DatumFacesFront[0].WcsPoint[0] < workpiece.DatumFacesFront[1].WcsPoint[0])
                {
                    faceData1 = workpiece.DatumFacesFront[0];
                    faceData2 = workpiece.DatumFacesFront[1];
                }
                else
                {
                    faceData1 = workpiece.DatumFacesFront[1];
                    faceData2 = workpiece.DatumFacesFront[0];
                }

                //第一个面进行打点
                DetailedBox detailedBox = (DetailedBox)faceData1.UserTag;

                double[] wcsPoint = new double[]{
                    faceData1.WcsPoint[0]-detailedBox.WcsLength/2+sideOffset,
                    faceData1.WcsPoint[1],
                    detailedBox.WcsMaxZ-topOffset
                };

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint = this.AddPointToDatumFace(wcsPoint, faceData1, "-Y", false);
                if (viewCheckPoint != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData1.NxTag, viewCheckPoint.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint);
                        // For the sides facing Y the correction shifts along X instead of Y.
                        wcsPoint[0] += distanceToPoint + MinimalDistance;
                        wcsPoint[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint, faceData1, "-Y", false);
                    }
                }

                //第二个面进行打点
                detailedBox = (DetailedBox)faceData2.UserTag;

                double[] wcsPoint2 = new double[]{
                    faceData2.WcsPoint[0]+detailedBox.WcsLength/2 -sideOffset,
                    faceData2.WcsPoint[1],
                    detailedBox.WcsMaxZ-topOffset
                };

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint2 = this.AddPointToDatumFace(wcsPoint2, faceData2, "-Y", false);
                if (viewCheckPoint2 != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData2.NxTag, viewCheckPoint2.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint2);
                        wcsPoint2[0] -= distanceToPoint + MinimalDistance;
                        wcsPoint2[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint2, faceData2, "-Y", false);
                    }
                }
                return;
            }
            //如果只有一个面
            else
            {
                FaceData faceData = workpiece.DatumFacesFront[0];
                DetailedBox detailedBox = (DetailedBox)faceData.UserTag;

                double[] wcsPoint = new double[]{
                    faceData.WcsPoint[0] -detailedBox.WcsLength/2+sideOffset,
                    faceData.WcsPoint[1],
                    detailedBox.WcsMaxZ-topOffset
                };

                double[] wcsPoint2 = new double[]{
                    faceData.WcsPoint[0] +detailedBox.WcsLength/2 -sideOffset,
                    faceData.WcsPoint[1] ,
                    detailedBox.WcsMaxZ-topOffset
                };
                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint = this.AddPointToDatumFace(wcsPoint, faceData, "-Y", false);
                if (viewCheckPoint != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData.NxTag, viewCheckPoint.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint);
                        wcsPoint[0] += distanceToPoint + MinimalDistance;
                        wcsPoint[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint, faceData, "-Y", false);
                    }
                }
                ViewCheckPoint viewCheckPoint2 = this.AddPointToDatumFace(wcsPoint2, faceData, "-Y", false);
                if (viewCheckPoint2 != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData.NxTag, viewCheckPoint2.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint2);
                        wcsPoint2[0] -= distanceToPoint + MinimalDistance;
                        wcsPoint2[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint2, faceData, "-Y", false);
                    }
                }
                return;
            }
        }
        /// <summary>
        /// 处理 检查后的面
        /// </summary>
        private void CheckBaseBackPoint(WorkpieceData workpiece)
        {
            // Mirror of the front side with direction "Y", including the X ordering and X
            // corrections.
            if (workpiece.DatumFacesBack.Count < 1)
            {
                return;
            }
            GetDatumSidePointInsets(out double sideOffset, out double topOffset);
            // 有两个侧面
            if (workpiece.DatumFacesBack.Count == 2)
            {
                FaceData faceData1, faceData2;
                if (workpiece.DatumFacesBack[0].WcsPoint[0] < workpiece.DatumFacesBack[1].WcsPoint[0])
                {
                    faceData1 = workpiece.DatumFacesBack[0];
                    faceData2 = workpiece.DatumFacesBack[1];
                }
                else
                {
                    faceData1 = workpiece.DatumFacesBack[1];
                    faceData2 = workpiece.DatumFacesBack[0];
                }

                //第一个面进行打点
                DetailedBox detailedBox = (DetailedBox)faceData1.UserTag;

                double[] wcsPoint = new double[]{
                    faceData1.WcsPoint[0]-detailedBox.WcsLength/2+sideOffset,
                    faceData1.WcsPoint[1],
                    detailedBox.WcsMaxZ-topOffset
                };

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint = this.AddPointToDatumFace(wcsPoint, faceData1, "Y", false);
                if (viewCheckPoint != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData1.NxTag, viewCheckPoint.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint);
                        wcsPoint[0] += distanceToPoint + MinimalDistance;
                        wcsPoint[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint, faceData1, "Y", false);
                    }
                }

                //第二个面进行打点
                detailedBox = (DetailedBox)faceData2.UserTag;

                double[] wcsPoint2 = new double[]{
                    faceData2.WcsPoint[0]+detailedBox.WcsLength/2 -sideOffset,
                    faceData2.WcsPoint[1],
                    detailedBox.WcsMaxZ-topOffset
                };

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint2 = this.AddPointToDatumFace(wcsPoint2, faceData2, "Y", false);
                if (viewCheckPoint2 != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData2.NxTag, viewCheckPoint2.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint2);
                        wcsPoint2[0] -= distanceToPoint + MinimalDistance;
                        wcsPoint2[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint2, faceData2, "Y", false);
                    }
                }
                return;
            }
            //只有一个面
            else
            {
                FaceData faceData = workpiece.DatumFacesBack[0];
                DetailedBox detailedBox = (DetailedBox)faceData.UserTag;

                double[] wcsPoint = new double[]{
                    faceData.WcsPoint[0] -detailedBox.WcsLength/2+sideOffset,
                    faceData.WcsPoint[1] ,
                    detailedBox.WcsMaxZ-topOffset
                };

                double[] wcsPoint2 = new double[]{
                    faceData.WcsPoint[0]+detailedBox.WcsLength/2 -sideOffset,
                    faceData.WcsPoint[1] ,
                    detailedBox.WcsMaxZ-topOffset
                };

                //添加点  调整坐标 增加安全性
                ViewCheckPoint viewCheckPoint = this.AddPointToDatumFace(wcsPoint, faceData, "Y", false);
                if (viewCheckPoint != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData.NxTag, viewCheckPoint.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint);
                        wcsPoint[0] += distanceToPoint + MinimalDistance;
                        wcsPoint[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint, faceData, "Y", false);
                    }
                }
                ViewCheckPoint viewCheckPoint2 = this.AddPointToDatumFace(wcsPoint2, faceData, "Y", false);
                if (viewCheckPoint2 != null)
                {
                    double distanceToPoint = CalcTools.GetDist(faceData.NxTag, viewCheckPoint2.PointTag);
                    if (distanceToPoint > 0.1)
                    {
                        this.DelPoint(viewCheckPoint2);
                        wcsPoint2[0] -= distanceToPoint + MinimalDistance;
                        wcsPoint2[2] -= distanceToPoint + MinimalDistance;
                        this.AddPointToDatumFace(wcsPoint2, faceData, "Y", false);
                    }
                }
            }
        }
        /// <summary>
        /// 添加基准平面点
        /// </summary>
        private void CheckBasePlanePoint(WorkpieceData workpiece)
        {
            if (workpiece.DatumPlanes.Count < 1)
            {
                return;
            }
            double[] wcsPointFL = null, wcsPointFR = null, wcsPointBL = null, wcsPointBR = null;
            // Unlike SymBasePlanePoint, every corner is attempted and several points may be kept;
            // three or more planes get none.
            double distToEdge = this.PartCheckPointConfig.DatumPlaneCheckPointToEdgeDistance;

            // 如果只有一个面 -将面分成四份处理
            if (workpiece.DatumPlanes.Count == 1)
            {
                FaceData faceData = workpiece.DatumPlanes[0];
                DetailedBox detailedBox = (DetailedBox)faceData.UserTag;
                // Corners inset by the edge distance at the plane's bottom Z; the two max-X
                // corners carry name "X" and the two min-X ones "-X", which steers stylus choice
                // by side.
                wcsPointFL = new double[] { detailedBox.WcsMaxX - distToEdge, detailedBox.WcsMaxY - distToEdge, detailedBox.WcsMinZ };
                wcsPointFR = new double[] { detailedBox.WcsMaxX - distToEdge, detailedBox.WcsMinY + distToEdge, detailedBox.WcsMinZ };
                wcsPointBL = new double[] { detailedBox.WcsMinX + distToEdge, detailedBox.WcsMaxY - distToEdge, detailedBox.WcsMinZ };
                wcsPointBR = new double[] { detailedBox.WcsMinX + distToEdge, detailedBox.WcsMinY + distToEdge, detailedBox.WcsMinZ };

                //将点加入点集合中
                this.AddPointToDatumPlane(wcsPointFL, faceData, "X", true);
                this.AddPointToDatumPlane(wcsPointFR, faceData, "X", true);
                this.AddPointToDatumPlane(wcsPointBL, faceData, "-X", true);
                this.AddPointToDatumPlane(wcsPointBR, faceData, "-X", true);
            }
            //两个面时将面分成2个面
            else if (workpiece.DatumPlanes.Count == 2)
            {
                FaceData faceData1;
                FaceData faceData2;

                // Planes with different max X are taken as side by side along X: the higher-X
                // plane gets its two max-X corners, the lower one its two min-X corners.
                if (this.GetDatumPlansDirVertical(workpiece))
                {
                    if (workpiece.DatumPlanes[0].WcsPoint[0] < workpiece.DatumPlanes[1].WcsPoint[0])
                    {
                        faceData1 = workpiece.DatumPlanes[0];
                        faceData2 = workpiece.DatumPlanes[1];
                    }
                    else
                    {
                        faceData1 = workpiece.DatumPlanes[1];
                        faceData2 = workpiece.DatumPlanes[0];
                    }

                    DetailedBox detailedBox = (DetailedBox)faceData2.UserTag;
                    wcsPointFL = new double[] { detailedBox.WcsMaxX - distToEdge, detailedBox.WcsMaxY - distToEdge, detailedBox.WcsMinZ };
                    wcsPointFR = new double[] { detailedBox.WcsMaxX - distToEdge, detailedBox.WcsMinY + distToEdge, detailedBox.WcsMinZ };

                    this.AddPointToDatumPlane(wcsPointFL, faceData2, "X", true);
                    this.AddPointToDatumPlane(wcsPointFR, faceData2, "X", true);

                    DetailedBox detailedBox1 = (DetailedBox)faceData1.UserTag;
                    wcsPointBL = new double[] { detailedBox1.WcsMinX + distToEdge, detailedBox1.WcsMaxY - distToEdge, detailedBox1.WcsMinZ };
                    wcsPointBR = new double[] { detailedBox1.WcsMinX + distToEdge, detailedBox1.WcsMinY + distToEdge, detailedBox1.WcsMinZ };

                    this.AddPointToDatumPlane(wcsPointBL, faceData1, "-X", true);
                    this.AddPointToDatumPlane(wcsPointBR, faceData1, "-X", true);
                }
                else
                {
                    // Otherwise the planes are taken as side by side along Y, and the higher-Y
                    // plane gets its two max-Y corners named "Y".
                    if (workpiece.DatumPlanes[0].WcsPoint[1] < workpiece.DatumPlanes[1].WcsPoint[1])
                    {
                        faceData1 = workpiece.DatumPlanes[0];
                        faceData2 = workpiece.DatumPlanes[1];
                    }
                    else
                    {
                        faceData1 = workpiece.DatumPlanes[1];
                        faceData2 = workpiece.DatumPlanes[0];
                    }
                    DetailedBox detailedBox = (DetailedBox)faceData2.UserTag;
                    wcsPointFL = new double[] { detailedBox.WcsMinX + distToEdge, detailedBox.WcsMaxY - distToEdge, detailedBox.WcsMinZ };
                    wcsPointFR = new double[] { detailedBox.WcsMaxX - distToEdge, detailedBox.WcsMaxY - distToEdge, detailedBox.WcsMinZ };

                    this.AddPointToDatumPlane(wcsPointFL, faceData2, "Y", true);
                    this.AddPointToDatumPlane(wcsPointFR, faceData2, "Y", true);

                    DetailedBox detailedBox1 = (DetailedBox)faceData1.UserTag;
                    wcsPointBL = new double[] { detailedBox1.WcsMinX + distToEdge, detailedBox1.WcsMinY + distToEdge, detailedBox1.WcsMinZ };
                    wcsPointBR = new double[] { detailedBox1.WcsMaxX - distToEdge, detailedBox1.WcsMinY + distToEdge, detailedBox1.WcsMinZ };

                    this.AddPointToDatumPlane(wcsPointBL, faceData1, "-Y", true);
                    this.AddPointToDatumPlane(wcsPointBR, faceData1, "-Y", true);
                }
            }
        }
        /// <summary>
        /// 获取基准平面垂直没
        /// </summary>
        /// <returns></returns>
        private bool GetDatumPlansDirVertical(WorkpieceData workpiece)
        {
            if (workpiece.DatumPlanes.Count > 1)
            {
                DetailedBox detailedBox1 = (DetailedBox)workpiece.DatumPlanes[0].UserTag;
                DetailedBox detailedBox2 = (DetailedBox)workpiece.DatumPlanes[1].UserTag;
                // Max X is compared after rounding to two places, so 50.004 and 50.001 both round
                // to 50 and count as equal; only the first two planes are read.
                return Math.Round(detailedBox1.WcsMaxX, 2) != Math.Round(detailedBox2.WcsMaxX, 2);
            }
            return false;
        }
        /// <summary>
        /// 自动框选符合条件的型腔面
        /// </summary>
        private void AutoSelectCheckPointFaces(WorkpieceData workpiece)
        {
            // When disabled, the previous selection and face colors are left untouched.
            if (!this.PartCheckPointConfig.AutoCreateCavityFacePoint)
            {
                return;
            }
            // The selection is rebuilt each run, and colors from the last run are restored first
            // so rule lookup and marking start from the real colors.
            workpiece.AutoCheckPointFaceTags.Clear();
            // 先恢复上次自动打点颜色，再按当前配置重新筛选
            foreach (Tag faceTag in workpiece.CavityFaceTags.Distinct())
            {
                this.RestoreUnmeasuredFaceColor(faceTag);
            }
            // No datum plane means no selection and a warning; faces stay in their restored
            // colors.
            if (!this.HasShapePointDatumPlane(workpiece))
            {
                return;
            }
            // Datum sides and datum planes can never become cavity check faces.
            HashSet<Tag> excludedFaces = new HashSet<Tag>(workpiece.DatumSideTags);
            excludedFaces.UnionWith(workpiece.DatumPlaneTags);
            foreach (Tag faceTag in workpiece.CavityFaceTags.Distinct())
            {
                if (excludedFaces.Contains(faceTag))
                {
                    continue;
                }
                if (this.ShouldAutoCheckPointFace(faceTag))
                {
                    workpiece.AutoCheckPointFaceTags.Add(faceTag);
                }
                else if (this.IsConfiguredCavityFace(faceTag))
                {
                    // Faces matching the configured colors but failing the size or radius limits
                    // are painted as unmeasured.
                    this.MarkUnmeasuredFace(faceTag);
                }
            }
        }
        /// <summary>
        /// 获取型腔面颜色对应的颜色规则
        /// </summary>
        private PartCheckFaceColorRule GetCavityFaceColorRule(Face face)
        {
            if (face == null)
            {
                return null;
            }
            // Uses the stored color for faces currently painted as unmeasured, so marking never
            // changes which rule a face matches; the first rule with that color wins.
            int faceColor = this.unmeasuredFaceOriginalColors.TryGetValue(face.Tag, out int originalColor) ? originalColor : face.Color;
            return this.PartCheckPointConfig.CavityFaceColorRules?.FirstOrDefault(rule => rule != null && rule.Color == faceColor);
        }

        private bool IsConfiguredCavityFace(Tag faceTag)
        {
            if (!(NXOpen.Utilities.NXObjectManager.Get(faceTag) is Face face))
            {
                return false;
            }
            // With rules present a face counts if some rule matches its color; otherwise only the
            // single configured cavity color counts.
            if (this.PartCheckPointConfig.CavityFaceColorRules?.Count > 0)
            {
                return this.GetCavityFaceColorRule(face) != null;
            }
            return face.Color == this.PartCheckPointConfig.CavityFaceCheckPointColor;
        }

        private bool ShouldAutoCheckPointFace(Tag faceTag)
        {
            if (!(NXOpen.Utilities.NXObjectManager.Get(faceTag) is Face face))
            {
                return false;
            }
            var colorRule = this.GetCavityFaceColorRule(face);
            // IsAllCavityFaces skips the color filter, but the size limits below still apply,
            // taken from the matching rule when there is one.
            if (!this.PartCheckPointConfig.IsAllCavityFaces)
            {
                if (this.PartCheckPointConfig.CavityFaceColorRules?.Count > 0 ? colorRule == null : face.Color != this.PartCheckPointConfig.CavityFaceCheckPointColor)
                {
                    return false;
                }
            }
            FaceData faceData = new FaceData(faceTag);
            // Round faces are judged by radius: with a minimum of 1, a fillet of radius 1 is
            // rejected and one of 1.2 accepted.
            if (faceData.FaceType == FaceTypeEnum.Cylinder || faceData.FaceType == FaceTypeEnum.Fillet_Blend || faceData.FaceType == FaceTypeEnum.Sphere)
            {
                if (faceData.Radius <= (colorRule?.MinRadius ?? this.PartCheckPointConfig.CavityFaceMinRadius))
                {
                    return false;
                }
            }
            else
            {
                DetailedBox faceBox = new DetailedBox(faceTag, Tag.Null);
                // Other faces need a box whose length, width and height add up to more than 1.5.
                if (faceBox.WcsLength + faceBox.WcsWidth + faceBox.WcsHeight <= MinimalDistance)
                {
                    return false;
                }
                double area = CalcTools.GetFaceArea(faceTag);
                // An area of zero or below skips the area test instead of rejecting the face.
                if (area > 0 && area < (colorRule?.MinArea ?? this.PartCheckPointConfig.CavityFaceMinArea))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 在已选型腔面中创建符合条件的型腔面打点
        /// </summary>
        private void CreateCavityFaceCheckPoints(WorkpieceData workpiece)
        {
            if (!this.PartCheckPointConfig.AutoCreateCavityFacePoint)
            {
                return;
            }
            if (!this.HasShapePointDatumPlane(workpiece))
            {
                return;
            }
            foreach (Tag faceTag in workpiece.AutoCheckPointFaceTags)
            {
                try
                {
                    if (!(NXOpen.Utilities.NXObjectManager.Get(faceTag) is Face face))
                    {
                        continue;
                    }
                    var colorRule = this.GetCavityFaceColorRule(face);
                    int pointCount = 0;
                    double faceArea = CalcTools.GetFaceArea(faceTag);
                    // Several points are allowed only for a matching rule whose area threshold is
                    // reached and whose spacing is positive, up to MaxPointCount but at least 1;
                    // otherwise one point.
                    int maxPointCount = colorRule != null && faceArea >= colorRule.MultiPointStartArea && colorRule.PointSpacing > 0 ? Math.Max(1, colorRule.MaxPointCount) : 1;
                    // Candidates are produced lazily; breaking out of this loop disposes the
                    // iterator, which runs its finally block and deletes the current sample's
                    // temporary NX objects.
                    foreach (CavityFaceCandidate candidate in this.GetCavityFaceCandidatePoints(face, colorRule))
                    {
                        // A fresh FaceData per candidate carries that sample's normal as the point
                        // direction.
                        FaceData faceData = new FaceData(faceTag);
                        faceData.WcsDirection = candidate.Direction;
                        string directionName = this.GetCavityFaceDirectionName(faceData);
                        if (this.AddPointToCavityFace(candidate.Point, faceData, directionName) != null)
                        {
                            pointCount++;
                        }
                        if (pointCount >= maxPointCount)
                        {
                            break;
                        }
                    }
                    // A face with no accepted point is painted as unmeasured.
                    if (pointCount == 0)
                    {
                        this.MarkUnmeasuredFace(faceTag);
                    }
                }
                catch (Exception err)
                {
                    // A failure on one face marks it and adds a warning, then the next face is
                    // tried.
                    this.MarkUnmeasuredFace(faceTag);
                    this.WarningInfos.Add("型腔面打点异常: " + err.Message + err.StackTrace);
                }
            }
        }

        /// <summary>
        /// Sample point and its normal, both in WCS coordinates, yielded by
        /// GetCavityFaceCandidatePoints.
        /// </summary>
        private class CavityFaceCandidate
        {
            public double[] Point { get; set; }
            public double[] Direction { get; set; }
        }

        private IEnumerable<CavityFaceCandidate> GetCavityFaceCandidatePoints(Face face, PartCheckFaceColorRule rule)
        {
            double area = CalcTools.GetFaceArea(face.Tag);
            // Grid sampling needs a rule, enough area, positive spacing and more than one allowed
            // point; otherwise a single sample at the parameter centre.
            bool multiPoint = rule != null && area >= rule.MultiPointStartArea && rule.PointSpacing > 0 && rule.MaxPointCount > 1;
            int uCount = 1, vCount = 1;
            if (multiPoint)
            {
                DetailedBox box = new DetailedBox(face.Tag, Tag.Null);
                double[] dimensions = { box.WcsLength, box.WcsWidth, box.WcsHeight };
                Array.Sort(dimensions);
                // The grid follows the two largest box sizes: sizes 2, 30 and 55 with spacing 10
                // give 6 by 3 = 18 samples; each count is kept within 1 to 12.
                uCount = Math.Min(12, Math.Max(1, (int)Math.Ceiling(dimensions[2] / rule.PointSpacing)));
                vCount = Math.Min(12, Math.Max(1, (int)Math.Ceiling(dimensions[1] / rule.PointSpacing)));
            }
            Part workPart = Session.GetSession().Parts.Work;
            for (int u = 0; u < uCount; u++)
            {
                for (int v = 0; v < vCount; v++)
                {
                    Direction normal = null;
                    Point sample = null;
                    try
                    {
                        // Samples sit at cell centres, (u + 0.5) / uCount, so four cells give
                        // 0.125, 0.375, 0.625 and 0.875.
                        Scalar su = workPart.Scalars.CreateScalar((u + 0.5) / uCount, Scalar.DimensionalityType.NotSet, SmartObject.UpdateOption.AfterModeling);
                        Scalar sv = workPart.Scalars.CreateScalar((v + 0.5) / vCount, Scalar.DimensionalityType.NotSet, SmartObject.UpdateOption.AfterModeling);
                        sample = workPart.Points.CreatePoint(face, su, sv, SmartObject.UpdateOption.AfterModeling);
                        // RemoveParameters detaches the point from the face so it no longer
                        // updates with it.
                        workPart.Points.RemoveParameters(sample);
                        // A parameter point can fall off the trimmed face; such samples are
                        // skipped, and continue still runs the finally block below.
                        if (CalcTools.GetDist(face.Tag, sample.Tag) > 0.01)
                        {
                            continue;
                        }
                        // Samples closer than MinEdgeDistance to any edge of the face are skipped.
                        if (rule != null && rule.MinEdgeDistance > 0 && face.GetEdges().Any(edge => CalcTools.GetDist(edge.Tag, sample.Tag) < rule.MinEdgeDistance))
                        {
                            continue;
                        }
                        // Face normal at the sample in forward sense; it is converted to WCS
                        // through FaceData.
                        normal = workPart.Directions.CreateDirection(face, sample, Sense.Forward, SmartObject.UpdateOption.AfterModeling);
                        FaceData sampleFace = new FaceData(face.Tag);
                        sampleFace.Direction = new double[] { normal.Vector.X, normal.Vector.Y, normal.Vector.Z };
                        sampleFace.DirToWcsDirection();
                        double[] absPoint = new double[] { sample.Coordinates.X, sample.Coordinates.Y, sample.Coordinates.Z };
                        // Yielded in WCS, using the WCS current at the time the caller asks for
                        // the next sample.
                        yield return new CavityFaceCandidate { Point = CalcTools.GetWCSPoint(absPoint), Direction = sampleFace.WcsDirection };
                    }
                    finally
                    {
                        // Both temporary objects are deleted after each sample, whether it was
                        // yielded, skipped or failed.
                        if (normal != null) this.ufs.Obj.DeleteObject(normal.Tag);
                        if (sample != null) this.ufs.Obj.DeleteObject(sample.Tag);
                    }
                }
            }
        }
        /// <summary>
        /// 未打点符合条件的型腔面变色，None表示不变色
        /// </summary>
        private void MarkUnmeasuredFace(Tag faceTag)
        {
            int unmeasuredColor = this.PartCheckPointConfig.CavityFaceUnmeasuredColor;
            if (unmeasuredColor <= 0)
            { // None, Black(0), or negatives
                return;
            }
            if (!(NXOpen.Utilities.NXObjectManager.Get(faceTag) is Face face))
            {
                return;
            }
            //保留原始颜色，方便还原
            if (!this.unmeasuredFaceOriginalColors.ContainsKey(faceTag))
            {
                this.unmeasuredFaceOriginalColors.Add(faceTag, face.Color);
            }
            // Each call repaints; the color stored on the first call stays unchanged.
            face.Color = unmeasuredColor;
            face.RedisplayObject();
        }
        /// <summary>
        /// 恢复之前因未打点而变色的型腔面
        /// </summary>
        private void RestoreUnmeasuredFaceColor(Tag faceTag)
        {
            if (!this.unmeasuredFaceOriginalColors.TryGetValue(faceTag, out int originalColor))
            {
                return;
            }
            if (NXOpen.Utilities.NXObjectManager.Get(faceTag) is Face face)
            {
                face.Color = originalColor;
                face.RedisplayObject();
            }
            // The entry is removed even when the face no longer exists.
            this.unmeasuredFaceOriginalColors.Remove(faceTag);
        }
        /// <summary>
        /// 恢复所有未打点变色的型腔面
        /// </summary>
        private void RestoreAllUnmeasuredFaceColors()
        {
            // Keys are copied first because each restore removes its entry, and a Dictionary must
            // not change while it is being enumerated.
            foreach (Tag faceTag in this.unmeasuredFaceOriginalColors.Keys.ToList())
            {
                this.RestoreUnmeasuredFaceColor(faceTag);
            }
        }
        /// <summary>
        /// 获取型腔面法线方向的名称（用于打点方向）
        /// </summary>
        private string GetCavityFaceDirectionName(FaceData faceData)
        {
            // Same rule as GetDirectionNameFromVector: components rounded to three places, Z wins
            // ties, then X.
            double x = Math.Round(faceData.WcsDirection[0], 3);
            double y = Math.Round(faceData.WcsDirection[1], 3);
            double z = Math.Round(faceData.WcsDirection[2], 3);
            if (Math.Abs(z) >= Math.Abs(x) && Math.Abs(z) >= Math.Abs(y))
            {
                return z >= 0 ? "Z" : "-Z";
            }
            if (Math.Abs(x) >= Math.Abs(y))
            {
                return x >= 0 ? "X" : "-X";
            }
            return y >= 0 ? "Y" : "-Y";
        }
        /// <summary>
        /// 添加型腔面打点
        /// </summary>
        public ViewCheckPoint AddPointToCavityFace(double[] wcsPoint, FaceData faceData, string directionName)
        {
            // Also reads CurWorkpieceData; with a null workpiece it only adds a warning and
            // returns null.
            if (!this.HasShapePointDatumPlane(this.CurWorkpieceData))
            {
                return null;
            }
            // 检查点到基准面的垂直距离，防止打在零件上方悬空面
            double minDist = this.PartCheckPointConfig.MinDistanceFromShapePointToDatumPlane;
            // A limit of 0.001 or less disables the test; otherwise a point nearer than the limit
            // to any datum plane, on either side, is refused.
            if (minDist > 0.001)
            {
                double[] absPoint = CalcTools.GetAbsPoint(wcsPoint);
                if (this.GetMinDistanceToDatumPlanes(absPoint) < minDist)
                {
                    return null;
                }
            }
            // 创建视图打点对象（检查测针是否可行）
            ViewCheckPoint viewCheckPoint = this.CreateViewCheckPoint(wcsPoint, faceData.WcsDirection, faceData, directionName, true);
            if (viewCheckPoint == null)
            {
                return null;
            }
            // Cavity ids come from 1 to 800, the range CreateLoadCheckPointData files as cavity
            // points.
            viewCheckPoint.PointId = this.FindUnusedId(1, 800, this.CurWorkpieceData.CavityFacePoints);
            // Overrides the false value that CreateViewCheckPoint set.
            viewCheckPoint.IsOffsetSparkGap = true; // 标记为火花间隙补偿
            var colorRule = this.GetCavityFaceColorRule(NXOpen.Utilities.NXObjectManager.Get(faceData.NxTag) as Face);
            // With classification by color on and a named rule, the rule's trimmed name becomes
            // the face type; otherwise the name follows the face's datum attributes.
            viewCheckPoint.FaceType = this.PartCheckPointConfig.ClassifyCavityPointByFaceColor && !string.IsNullOrWhiteSpace(colorRule?.FaceName) ? colorRule.FaceName.Trim() : this.GetCavityFaceTypeName(faceData);
            viewCheckPoint.WorkFaceType = this.GetCavityWorkFaceTypeName(faceData);
            this.CurWorkpieceData.CavityFacePoints.Add(viewCheckPoint);
            // 打点成功，恢复面颜色
            this.RestoreUnmeasuredFaceColor(faceData.NxTag);
            return viewCheckPoint;
        }

        /// <summary>
        /// 型腔面打点必须依赖当前工件的基准平面建立打点坐标。
        /// </summary>
        private bool HasShapePointDatumPlane(WorkpieceData workpiece)
        {
            if (workpiece != null && workpiece.DatumPlanes.Count > 0)
            {
                return true;
            }
            // The same warning text is added only once, however many faces or calls fail.
            string warning = (workpiece == null ? "工位" : workpiece.Name) + " 形体面打点需要先选择基准平面。";
            if (!this.WarningInfos.Contains(warning))
            {
                this.WarningInfos.Add(warning);
            }
            return false;
        }
        /// <summary>
        /// 获取打点位置到所有基准平面的最小垂直距离
        /// </summary>
        private double GetMinDistanceToDatumPlanes(double[] absPoint)
        {
            // Returns double.MaxValue with no planes, so any minimum passes.
            if (this.CurWorkpieceData?.DatumPlanes == null || this.CurWorkpieceData.DatumPlanes.Count == 0)
            {
                return double.MaxValue;
            }
            double minDist = double.MaxValue;
            foreach (var plane in this.CurWorkpieceData.DatumPlanes)
            {
                double[] planePoint = plane.Point;
                double[] planeDir = plane.Direction;
                // 计算点到平面的距离：|(P - P0) · N|
                double dx = absPoint[0] - planePoint[0];
                double dy = absPoint[1] - planePoint[1];
                double dz = absPoint[2] - planePoint[2];
                // Absolute value: a point 3 below a plane counts the same as one 3 above it.
                double dist = Math.Abs(dx * planeDir[0] + dy * planeDir[1] + dz * planeDir[2]);
                if (dist < minDist)
                    minDist = dist;
            }
            return minDist;
        }

        /// <summary>
        /// Signed height along each plane normal, divided by the normal's length, so a point 3
        /// below a plane gives -3. Zero-length normals are skipped; the smallest height over all
        /// planes is returned, or double.MaxValue with none.
        /// </summary>
        private double GetMinHeightAboveDatumPlanes(double[] absPoint)
        {
            if (this.CurWorkpieceData?.DatumPlanes == null || this.CurWorkpieceData.DatumPlanes.Count == 0)
            {
                return double.MaxValue;
            }
            double minHeight = double.MaxValue;
            foreach (var plane in this.CurWorkpieceData.DatumPlanes)
            {
                double[] planeDir = plane.Direction;
                double normLength = Math.Sqrt(planeDir[0] * planeDir[0] + planeDir[1] * planeDir[1] + planeDir[2] * planeDir[2]);
                if (normLength < 0.001)
                {
                    continue;
                }
                double[] planePoint = plane.Point;
                double projected = (
                    (absPoint[0] - planePoint[0]) * planeDir[0] +
                    (absPoint[1] - planePoint[1]) * planeDir[1] +
                    (absPoint[2] - planePoint[2]) * planeDir[2]) / normLength;
                minHeight = Math.Min(minHeight, projected);
            }
            return minHeight;
        }
        /// <summary>
        /// 获取型腔面类型名称
        /// </summary>
        private string GetCavityFaceTypeName(FaceData faceData)
        {
            // The DatumFace attribute is tested first, so a face carrying both attributes is named
            // 基准边.
            if (PropertyTool.CheckPropertyExist(faceData.NxTag, "DatumFace"))
                return "基准边";
            if (PropertyTool.CheckPropertyExist(faceData.NxTag, "DatumPlan"))
                return "基准平面";
            return "型腔面";
        }
        /// <summary>
        /// 获取型腔面工作类型名称
        /// </summary>
        private string GetCavityWorkFaceTypeName(FaceData faceData)
        {
            // Spheres and every other type fall to the default 曲面, the same name B-surfaces get.
            switch (faceData.FaceType)
            {
                case FaceTypeEnum.BoundedPlane:
                    return "平面";
                case FaceTypeEnum.Cylinder:
                case FaceTypeEnum.Fillet_Blend:
                    return "R角";
                case FaceTypeEnum.B_Surface:
                    return "曲面";
                default:
                    return "曲面";
            }
        }
        /// <summary>
        /// 保存打点数据
        /// </summary>
        public void SaveCheckPointToFile()
        {
            // Uses the UpLoad property as the upload switch.
            this.SaveCheckPointToFile(this.UpLoad);
        }
        /// <summary>
        /// 保存打点数据
        /// </summary>
        public void SaveCheckPointToFile(bool upload)
        {
            // 保存前恢复未打点面颜色，避免污染部件
            this.RestoreAllUnmeasuredFaceColors();
            // Datum colors are restored too, so exported files and the screenshot show the part's
            // own colors.
            this.RestoreAllDatumFaceColors();
            // Drawn points and stylus bodies are deleted before export and screenshot; the point
            // data in the workpiece lists stays.
            this.DeleteAllTags();
            // Bills already stored for this PartId are read so bills of other check types are
            // kept.
            PartCheckDataPacket partCheckBillPacket = LocalFileManager.ReadNxFacePartPointData(this.PartId);
            if (partCheckBillPacket == null)
            {
                partCheckBillPacket = new PartCheckDataPacket()
                {
                    Part_ID = this.PartId,
                    CreateAt = DateTime.Now,
                };
            }
            List<string> checkPointCenters = new List<string>();
            foreach (KeyValuePair<int, WorkpieceData> keyValuePair in this.WorkpieceDatas)
            {
                // One entry per workpiece, its benchmark mode if set and otherwise its center
                // type, later joined with commas.
                if (!string.IsNullOrEmpty(keyValuePair.Value.BenchmarkType))
                    checkPointCenters.Add(keyValuePair.Value.BenchmarkType);
                else
                    checkPointCenters.Add(keyValuePair.Value.CheckPointCenterType.ToString());
            }
            // Replaces any bill of the same check type; when none exists, Remove receives null and
            // simply returns false.
            partCheckBillPacket.PartCheckBills.Remove(partCheckBillPacket.PartCheckBills.Where(p => p.PartCheckData.CheckType == this.CheckType).FirstOrDefault());
            partCheckBillPacket.CheckPointCenters = string.Join(",", checkPointCenters);
            // OrderNo names the image, e.g. PartId "P1" and CheckType "CMM01" give "P1CMM01.png".
            string mouldFileName = $"{this.OrderNo}.png";
            string serverPath = Path.Combine("UploadFiles", "ResImages", "MouldResImage", mouldFileName);

            // Each save gets a new CheckGuid; points are stamped with it below, and
            // IsSelectedLoadPointData fetches by it. PartBodyBox must be set, which requires a
            // successful Analyze.
            PartCheckData updateData = new PartCheckData()
            {
                MouldId = this.MouldId,
                PartId = this.PartId,
                ImagePath = serverPath,
                CreateAt = DateTime.Now,
                CheckType = this.CheckType,
                CheckGuid = Guid.NewGuid().ToString(),
                CheckPointCenterType = partCheckBillPacket.CheckPointCenters,
                CoordinateReferencePosition = this.OrderConfig.CoordinateReferencePositionType.ToString(),
                Creater = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName,
                DataType = this.OrderConfig.PartCheckType.ToString(),
                IsBottomZero = true,
                PartHeight = (decimal)this.PartBodyBox.WcsHeight,
                PartMaxZ = (decimal)this.PartBodyBox.WcsMaxZ,
                PositioningType = this.OrderConfig.CoordinateReferencePositionType == CoordinateReferencePositionTypeEnum.距离 ? "Distance" : "Manual",
                TrayConfig = this.GetCoordConfig(),
                BenchmarkType = this.BenchmarkType
            };
            // With no stylus group (the template gave no usable styli) the bill has no stylus
            // name.
            var cmmBill = new PartCheckBill()
            {
                PartCheckData = updateData,
                WorkDate = DateTime.Now,
                CreatorName = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName,
                Measuring_Needle_Name = this.CurCheckPinGroup?.Main_Probe_Stylus_Name,
                ImagePath = serverPath
            };
            // A failed export only cancels the upload; the local save still runs after the
            // warning.
            if (upload && !this.TryExportJtAndStp(cmmBill, out string exportError))
            {
                upload = false;
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Warning, exportError);
            }
            // 添加图片数据
            ValvaNia.Utils.NxScreenImage nxScreenImage = new Utils.NxScreenImage(400, 400, NXOpen.View.Canned.Top);
            // A 400 by 400 top-view screenshot is attached as the point image.
            nxScreenImage.ModelingScreen("Top");
            var imageFileContent = new FileContent(mouldFileName, nxScreenImage.ImageData, DateTime.Now);
            imageFileContent.RelatedID = this.OrderNo;
            imageFileContent.FileInformationType = FileInformationTypeEnum.打点数据图片;
            if (imageFileContent != null)
            {
                cmmBill.FileDatas.Add(imageFileContent);
            }
            // 添加附件信息
            this.ToDrawing();
            // ToDrawing rebuilds DrawingData, whose local annex files are attached as tooling
            // drawings.
            foreach (var keyValue in this.DrawingData.LocalAnnexFiles)
            {
                var fileContent = LocalFileManager.GetFileContent(keyValue, this.MouldId, FileInformationTypeEnum.工装图);
                if (fileContent != null)
                {
                    cmmBill.FileDatas.Add(fileContent);
                }
            }
            // 处理打点数据坐标
            var checkPoints = new List<CheckPoint>();
            foreach (var keyValue in this.WorkpieceDatas)
            {
                // 将工件数据加入
                checkPoints.AddRange(keyValue.Value.DatumSideFacePoints);
                checkPoints.AddRange(keyValue.Value.DatumPlanePoints);
                checkPoints.AddRange(keyValue.Value.CavityFacePoints);
            }
            // Every point receives the bill's guid, creator, time and check type before cloning.
            foreach (var cp in checkPoints)
            {
                cp.ElectrodeId = updateData.CheckGuid;
                cp.CreateAt = DateTime.Now;
                cp.Creater = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                cp.CheckCraftType = this.CheckType;
                cp.IsWithoutFixture = cmmBill.IsWithoutFixture;
            }
            // 克隆打点数据
            var cloneCheckPoints = new List<CheckPoint>();
            // The bill stores the list filled by ReflectionTool.Clones, not the workpiece lists
            // themselves.
            ReflectionTool.Clones<CheckPoint>(checkPoints, ref cloneCheckPoints);
            cmmBill.CheckPoints = cloneCheckPoints;
            // 保存到订单
            this.CurrentPartCheckBill = cmmBill;
            partCheckBillPacket.PartCheckBills.Add(cmmBill);

            // 保存订单到本地
            LocalFileManager.SaveNxFacePartPointData(partCheckBillPacket);
            // 最终显示的数据
            string layerNumber = string.Join(",", this.OrderConfig.PartLayers);
            // 查找订单
            PartCheckDataOrder partCheckDataOrder = this.PartCheckDataOrders.FirstOrDefault(o => o.OrderName == this.CheckType);
            // The order list gets this check type added, or its layer string updated when the
            // order already exists.
            if (partCheckDataOrder == null)
            {
                this.PartCheckDataOrders.Add(new PartCheckDataOrder(this.CheckType, layerNumber));
            }
            else
            {
                partCheckDataOrder.LayerNumber = layerNumber;
            }
            // 上传
            if (upload)
            {
                // Upload sends the whole packet, including bills of other check types.
                UploadManager uploadManager = new UploadManager();
                // 上下文数据
                var uploadData = new UploadData()
                {
                    PartCheckDataPackets = new List<PartCheckDataPacket> { partCheckBillPacket },
                };
                // 上传
                uploadManager.UploadBills(uploadData);
            }
        }
        /// <summary>
        /// 获取托盘配置
        /// </summary>
        /// <returns></returns>
        private string GetCoordConfig()
        {
            // Writes workpiece numbers and sets ShapePointZFromDatumPlane to true in the live
            // OrderConfig before serialising, so the flag stays true for later loads in this
            // session as well.
            this.OrderConfig.WorkPieceIds = this.WorkpieceDatas.Select(w => w.Value.Number).ToList();
            this.OrderConfig.ShapePointZFromDatumPlane = true;
            return JsonHelper.ToJSON(this.OrderConfig);
        }

        private bool TryExportJtAndStp(PartCheckBill nxPointData, out string errorMessage)
        {
            errorMessage = string.Empty;
            string jtFileName = this.OrderNo + ".jt";
            string stpFileName = this.OrderNo + ".stp";
            string currentPartPath = Session.GetSession().Parts.Work.FullPath;
            // Both files go into a "PartCheckPoint" location derived from the work part's path and
            // are named after OrderNo.
            string jtFilePath = PubTools.GetFileFullNameByReferenceFile(currentPartPath, "PartCheckPoint", jtFileName);
            string stpFilePath = PubTools.GetFileFullNameByReferenceFile(currentPartPath, "PartCheckPoint", stpFileName);
            try
            {
                string directoryPath = Path.GetDirectoryName(jtFilePath);
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
                // Success needs both the exporter's result and the file on disk.
                if (!ExportNXObject.ExportJt2Go(jtFilePath) || !File.Exists(jtFilePath))
                {
                    errorMessage = "零件打点JT文件导出失败：" + jtFileName;
                    return false;
                }
                if (!this.TryExportStpWithoutWindow(stpFilePath, out string stpError))
                {
                    errorMessage = stpError;
                    return false;
                }
                FileContent jtFileContent = LocalFileManager.GetFileContent(jtFilePath, this.MouldId, FileInformationTypeEnum.工装图);
                FileContent stpFileContent = LocalFileManager.GetFileContent(stpFilePath, this.MouldId, FileInformationTypeEnum.工装图);
                // Empty content counts as a failure, so the bill never carries an empty file.
                if (jtFileContent == null || jtFileContent.Bytes == null || jtFileContent.Bytes.Length == 0)
                {
                    errorMessage = "读取零件打点JT文件失败：" + jtFileName;
                    return false;
                }
                if (stpFileContent == null || stpFileContent.Bytes == null || stpFileContent.Bytes.Length == 0)
                {
                    errorMessage = "读取零件打点STP文件失败：" + stpFileName;
                    return false;
                }
                nxPointData.JtFileName = jtFileName;
                nxPointData.StpFileName = stpFileName;
                nxPointData.FileDatas.Add(jtFileContent);
                nxPointData.FileDatas.Add(stpFileContent);
                return true;
            }
            catch (Exception err)
            {
                errorMessage = "零件打点JT/STP导出异常：" + err.Message + err.StackTrace;
                return false;
            }
            finally
            {
                // Local files are deleted whatever the outcome; the bill keeps only the
                // FileContent objects added above.
                TryDeleteTemporaryExportFile(jtFilePath);
                TryDeleteTemporaryExportFile(stpFilePath);
            }
        }

        private bool TryExportStpWithoutWindow(string stpFilePath, out string errorMessage)
        {
            errorMessage = string.Empty;
            Part workPart = Session.GetSession().Parts.Work;
            string temporaryPrtPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".prt");
            List<Tag> copiedBodyTags = null;
            Component temporaryComponent = null;
            bool temporaryGroupCreated = false;
            try
            {
                // Only tags that still resolve to bodies are copied; PartBodyTags may have been
                // narrowed by GetSelectedWorkpieceDetailedBox.
                List<Tag> candidateBodyTags = this.PartBodyTags.Where(tag => NXOpen.Utilities.NXObjectManager.Get(tag) is Body).Distinct().ToList();
                if (candidateBodyTags.Count == 0)
                {
                    errorMessage = "零件打点STP导出失败：没有找到可导出的零件实体。";
                    return false;
                }
                // Zero vectors with the copy type duplicate the bodies in place.
                copiedBodyTags = BodyTools.MoveBodytags(candidateBodyTags, new[] { 0d, 0d, 0d }, new[] { 0d, 0d, 0d }, 0, TransformObject.TransTypeEnum.copy);
                if (copiedBodyTags == null || copiedBodyTags.Count == 0)
                {
                    errorMessage = "零件打点STP导出失败：复制零件实体失败。";
                    return false;
                }
                // 将副本按 part 预览器里的 CSP 当前局部坐标移动，直接生成带局部坐标语义的临时实体。
                Point3d workpartCSPOrigin = workPart.WCS.CoordinateSystem.Origin;
                // Copies move by minus the WCS origin, so the WCS origin lands on the absolute
                // origin; origin (100, 50, 0) moves them by (-100, -50, 0). Only translation
                // applies, not WCS rotation.
                double[] copiedBodyOffset = new[] { -workpartCSPOrigin.X, -workpartCSPOrigin.Y, -workpartCSPOrigin.Z };
                if (Math.Abs(copiedBodyOffset[0]) > 0.0001 || Math.Abs(copiedBodyOffset[1]) > 0.0001 || Math.Abs(copiedBodyOffset[2]) > 0.0001)
                {
                    TransformObject transform = new TransformObject(copiedBodyTags.ToArray(), TransformObject.TransTypeEnum.move, 0);
                    if (!transform.MoveCopy(copiedBodyOffset))
                    {
                        errorMessage = "零件打点STP导出失败：临时实体坐标转换失败。";
                        return false;
                    }
                }
                Body[] exportBodies = copiedBodyTags.Select(tag => NXOpen.Utilities.NXObjectManager.Get(tag) as Body).Where(body => body != null).ToArray();
                if (exportBodies.Length == 0)
                {
                    errorMessage = "零件打点STP导出失败：没有找到复制后的零件实体。";
                    return false;
                }
                // The builder moves the copies into a new component and deletes them from the work
                // part, so from here they belong to the temporary part.
                temporaryComponent = CreateTemporaryPartForStp(workPart, exportBodies, temporaryPrtPath);
                if (temporaryComponent == null)
                {
                    errorMessage = "零件打点STP导出失败：生成临时PRT失败。";
                    return false;
                }
                // This flag keeps the finally block from deleting copies that now live in the
                // temporary part.
                temporaryGroupCreated = true;
                Part temporaryPart = temporaryComponent.Prototype as Part;
                if (temporaryPart == null)
                {
                    errorMessage = "零件打点STP导出失败：临时PRT部件无效。";
                    return false;
                }
                // The temporary part is saved and closed, then removed from the assembly, leaving
                // only its file for conversion.
                temporaryPart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
                workPart.ComponentAssembly.RemoveComponent(temporaryComponent);
                temporaryComponent = null;
                // Any earlier STP at the target is removed so the File.Exists test reflects this
                // conversion only.
                TryDeleteTemporaryExportFile(stpFilePath);
                if (!PrtFile2StpFile.ConvertPrtToStp(temporaryPrtPath, stpFilePath, Path.GetFileNameWithoutExtension(stpFilePath) + ".log", string.Empty) || !File.Exists(stpFilePath))
                {
                    errorMessage = "零件打点STP文件导出失败：" + Path.GetFileName(stpFilePath);
                    return false;
                }
                return true;
            }
            catch (Exception err)
            {
                errorMessage = "零件打点STP导出异常：" + err.Message + err.StackTrace;
                return false;
            }
            finally
            {
                // Cleanup errors are swallowed so they cannot replace the result already chosen
                // above.
                if (temporaryComponent != null)
                {
                    try
                    {
                        workPart.ComponentAssembly.RemoveComponent(temporaryComponent);
                    }
                    catch (Exception)
                    {
                    }
                }
                if (!temporaryGroupCreated && copiedBodyTags != null)
                {
                    foreach (Tag bodyTag in copiedBodyTags)
                    {
                        try
                        {
                            this.ufs.Obj.DeleteObject(bodyTag);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                TryDeleteTemporaryExportFile(temporaryPrtPath);
            }
        }

        /// <summary>
        /// Creates a blank millimetre part file at the given path as a new component of the work
        /// part, moving the given bodies into it with the WCS as component origin, layer 1 and
        /// reference set "PART". The builder is destroyed even on failure, and null comes back when
        /// Commit yields no Component.
        /// </summary>
        private static Component CreateTemporaryPartForStp(Part workPart, Body[] bodies, string temporaryPrtPath)
        {
            CreateNewComponentBuilder builder = null;
            try
            {
                FileNew fileNew = Session.GetSession().Parts.FileNew();
                fileNew.UseBlankTemplate = true;
                fileNew.ApplicationName = "GatewayTemplate";
                fileNew.Units = Part.Units.Millimeters;
                fileNew.RelationType = string.Empty;
                fileNew.UsesMasterModel = "No";
                fileNew.TemplateType = FileNewTemplateType.Item;
                fileNew.TemplatePresentationName = string.Empty;
                fileNew.ItemType = string.Empty;
                fileNew.Specialization = string.Empty;
                fileNew.SetCanCreateAltrep(false);
                fileNew.NewFileName = temporaryPrtPath;
                fileNew.MasterFileName = string.Empty;
                fileNew.MakeDisplayedPart = false;
                fileNew.DisplayPartOption = DisplayPartOption.AllowAdditional;
                builder = workPart.AssemblyManager.CreateNewComponentBuilder();
                builder.NewComponentName = "_PART_CHECK_STP";
                builder.ReferenceSet = CreateNewComponentBuilder.ComponentReferenceSetType.UseLayer;
                builder.ReferenceSetName = "PART";
                foreach (Body body in bodies)
                {
                    builder.ObjectForNewComponent.Add(body);
                }
                builder.ComponentOrigin = CreateNewComponentBuilder.ComponentOriginType.WCS;
                builder.LayerOption = CreateNewComponentBuilder.ComponentLayerOptionType.FilterWorkLayers;
                builder.OriginalObjectsDeleted = true;
                builder.NewFile = fileNew;
                builder.LayerNumber = 1;
                return builder.Commit() as Component;
            }
            finally
            {
                if (builder != null)
                {
                    builder.Destroy();
                }
            }
        }

        /// <summary>
        /// Missing files and delete errors are both ignored.
        /// </summary>
        private static void TryDeleteTemporaryExportFile(string filePath)
        {
            try
            {
                if (!string.IsNullOrEmpty(filePath) && File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 读取托盘配置
        /// </summary>
        public bool ReadTrayConfig()
        {
            if (this.CurrentPartCheckBill == null)
                return false;
            // Reads the tray JSON of the current bill; a null result resets OrderConfig to
            // defaults and returns false.
            OrderConfigData coordOrderCfg = JsonHelper.FromJSON<OrderConfigData>(this.CurrentPartCheckBill.PartCheckData.TrayConfig);
            if (coordOrderCfg == null)
            {
                this.OrderConfig = new OrderConfigData();
                return false;
            }
            this.OrderConfig = coordOrderCfg;
            return true;
        }
        /// <summary>
        /// 加载已经保存的打点数据
        /// </summary>
        public void OpenCheckPointFromFile()
        {
            // Orders from the local file are merged into PartCheckDataOrders without clearing it;
            // a later entry with the same name overwrites the layer string.
            PartCheckDataPacket packet = LocalFileManager.ReadNxFacePartPointData(this.PartId);
            if (packet != null && packet.PartCheckBills != null)
            {
                foreach (PartCheckBill bill in packet.PartCheckBills)
                {
                    string checkType = bill.PartCheckData.CheckType;
                    string layerNumber = "";
                    if (!string.IsNullOrEmpty(bill.PartCheckData.TrayConfig))
                    {
                        try
                        {
                            // Unreadable JSON leaves the layer string empty.
                            var trayConfig = JsonHelper.FromJSON<OrderConfigData>(bill.PartCheckData.TrayConfig);
                            if (trayConfig != null && trayConfig.PartLayers != null && trayConfig.PartLayers.Count > 0)
                            {
                                layerNumber = string.Join(",", trayConfig.PartLayers);
                            }
                        }
                        catch (Exception) { }
                    }
                    var order = this.PartCheckDataOrders.FirstOrDefault(o => o.OrderName == checkType);
                    if (order == null)
                    {
                        this.PartCheckDataOrders.Add(new PartCheckDataOrder(checkType, layerNumber));
                    }
                    else
                    {
                        order.LayerNumber = layerNumber;
                    }
                }
                if (this.PartCheckDataOrders.Count > 0 && packet.PartCheckBills.Count > 0)
                {
                    // The benchmark mode comes from the bill matching the first order in the list,
                    // which may be an order added earlier in the session.
                    var firstBill = packet.PartCheckBills.FirstOrDefault(b => b.PartCheckData.CheckType == this.PartCheckDataOrders[0].OrderName);
                    if (firstBill != null)
                    {
                        var benchmarkType = firstBill.PartCheckData.BenchmarkType;
                        if (string.IsNullOrEmpty(benchmarkType) && !string.IsNullOrEmpty(firstBill.PartCheckData.CheckPointCenterType))
                        {
                            var legacyBenchmark = firstBill.PartCheckData.CheckPointCenterType;
                            if (legacyBenchmark == "InnerCircle" || legacyBenchmark == "OuterCircle")
                            {
                                benchmarkType = legacyBenchmark;
                            }
                        }
                        this.BenchmarkType = benchmarkType ?? string.Empty;
                        foreach (var keyValue in this.WorkpieceDatas)
                        {
                            keyValue.Value.BenchmarkType = this.BenchmarkType;
                        }
                    }
                }
            }
            // 如果配置上传打点数据
            if (ConfigData.Config.UploadElectrodeData)
            {
                // Server orders are merged the same way after local ones, so their layer strings
                // win for shared names.
                RunResult<List<PartCheckData>> result = ServerEntrance.GetPartCheckDatas(this.PartId, ConfigData.Config.DefaultAutomationServerConfig);
                if (result.Result >= 0)
                {
                    this.PartCheckDatas = result.Tag;
                    foreach (var item in this.PartCheckDatas)
                    {
                        string layerNumber = "";
                        if (!string.IsNullOrEmpty(item.TrayConfig))
                        {
                            try
                            {
                                var trayConfig = JsonHelper.FromJSON<OrderConfigData>(item.TrayConfig);
                                if (trayConfig != null && trayConfig.PartLayers != null && trayConfig.PartLayers.Count > 0)
                                {
                                    layerNumber = string.Join(",", trayConfig.PartLayers);
                                }
                            }
                            catch (Exception) { }
                        }
                        var order = this.PartCheckDataOrders.FirstOrDefault(o => o.OrderName == item.CheckType);
                        if (order == null)
                        {
                            this.PartCheckDataOrders.Add(new PartCheckDataOrder(item.CheckType, layerNumber));
                        }
                        else
                        {
                            order.LayerNumber = layerNumber;
                        }
                    }
                }
            }
            // Picks the next free CMM name now that all known orders are in the list.
            this.InitOrderCmm();
        }

        /// <summary>
        /// 去制图
        /// </summary>
        private void ToDrawing()
        {
            // DrawingData is rebuilt from the current state of this object on every call.
            this.DrawingData = new PartCheckPointDrawingData(this);
            PartCheckPointDrawingHelper drawingHelper = new PartCheckPointDrawingHelper(this.DrawingData);
            drawingHelper.GoToDrawing();
        }

        #region 测针相关操作

        /// <summary>
        /// 初始化测针数据
        /// </summary>
        private void InitCheckPinDatas()
        {
            // 初始化
            if (CheckPinGroups.Count > 0) return;

            // 当前零件打点模板路径
            string modelPath = ValvaNia.Utils.PubTools.GetBaseParentPath() + this.PartCheckPointConfig.TemplateName;
            try
            {
                NXOpen.UF.ImportPartModes importMode = new NXOpen.UF.ImportPartModes();
                importMode.layer_mode = 1;
                Tag instanceTag = Tag.Null;
                // Imports the template at identity orientation, the absolute origin and scale 1;
                // its bodies join the displayed part, where LoadPinDatas looks for styli.
                this.ufs.Part.Import(modelPath, ref importMode, new double[9] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, new double[3], 1, out instanceTag);

                // 遍历模型之前加载测针数据
                LoadPinDatas();
                HideCheckPinLayers();
            }
            catch (Exception err)
            {
                // A failed import shows the error and leaves no groups, so later points find no
                // stylus.
                NXOpen.UI.GetUI().NXMessageBox.Show("InitCheckPinDatas ", NXOpen.NXMessageBox.DialogType.Error, err.ToString());
            }
        }
        /// <summary>
        /// 先生成测针，创建完成后再隐藏所有测针
        /// </summary>
        private void HideCheckPinLayers()
        {
            HashSet<int> layers = new HashSet<int>();
            foreach (var checkPinData in this.AllCheckPins)
            {
                if (checkPinData.PinBody != null)
                {
                    // Blanked bodies and inactive layers hide the styli from view, while the
                    // interference tests still use the bodies.
                    checkPinData.PinBody.Blank();
                    if (!layers.Contains(checkPinData.PinBody.Layer))
                    {
                        layers.Add(checkPinData.PinBody.Layer);
                    }
                }
            }
            foreach (var layer in layers)
            {
                this.ufs.Layer.SetStatus(layer, UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }
        /// <summary>
        /// 装载所有的测针数据
        /// </summary>
        private void LoadPinDatas()
        {
            CheckPinData upPinData = null;

            foreach (var body in this.DisplayPart.Bodies.ToArray())
            {
                // 大于 210  测针层
                if (body.Layer < 210)
                {
                    continue;
                }
                // A body without a Check_Head_Name is not treated as a stylus.
                CheckPinAttribute property = ValvaNia.Utils.PropertyTool.GetProperty<CheckPinAttribute>(body);
                // 测针类型名称
                string mainPinType = property.Check_Head_Name;
                if (string.IsNullOrEmpty(mainPinType))
                {
                    continue;
                }
                CheckPinData checkPinData = new CheckPinData()
                {
                    PinBody = body,
                    PinBodyAttribute = property,
                };
                // Names of "-Z" styli are not offered in AllCheckPinNames.
                if (!this.AllCheckPinNames.Contains(mainPinType) && checkPinData.PinBodyAttribute.Use_Direction != "-Z")
                {
                    this.AllCheckPinNames.Add(mainPinType);
                }
                // Only styli with a sphere face tagged "PinSphere" are kept, and the first kept
                // "-Z" stylus is remembered for sharing.
                if (this.LoadPinSphereFace(checkPinData))
                {
                    // 如果上方向的测针没有
                    if (upPinData == null && checkPinData.PinBodyAttribute.Use_Direction == "-Z")
                    {
                        upPinData = checkPinData;
                    }
                    this.AllCheckPins.Add(checkPinData);
                }
            }
            // 测针进行分组
            Dictionary<string, CheckPinGroup> TempGroup = new Dictionary<string, CheckPinGroup>();
            foreach (var checkPinData in this.AllCheckPins)
            {
                string mainStyle = checkPinData.PinBodyAttribute.Check_Head_Name;
                CheckPinGroup pinGroup = null;
                if (!TempGroup.ContainsKey(mainStyle))
                {
                    pinGroup = new CheckPinGroup() { Main_Probe_Stylus_Name = mainStyle };
                    TempGroup.Add(mainStyle, pinGroup);

                    this.CheckPinGroups.Add(pinGroup);
                }
                pinGroup = TempGroup[mainStyle];
                string direction = checkPinData.PinBodyAttribute.Use_Direction;

                // The group's main stylus is its "Z" stylus; with several, the last one read wins,
                // and a group without one has no main stylus.
                if (direction == "Z")
                {
                    pinGroup.MainCheckPin = checkPinData;
                }
                if (!pinGroup.CheckPins.ContainsKey(direction))
                {
                    pinGroup.CheckPins.Add(direction, new List<CheckPinData> { checkPinData });
                }
                else
                {
                    pinGroup.CheckPins[direction].Add(checkPinData);
                }

            }
            // 上方向添加测针
            if (upPinData != null)
            {
                // Groups lacking a "-Z" list get the remembered "-Z" stylus, so one such stylus
                // serves every group.
                string direction = upPinData.PinBodyAttribute.Use_Direction;
                foreach (var cpg in this.CheckPinGroups)
                {
                    if (!cpg.CheckPins.ContainsKey(direction))
                    {
                        cpg.CheckPins.Add(direction, new List<CheckPinData> { upPinData });
                    }
                }
            }
            // Picks the current group now that groups exist.
            this.SetCurPinGroup();
        }
        /// <summary>
        /// 读取测针小球面
        /// </summary>
        private bool LoadPinSphereFace(CheckPinData checkPinData)
        {
            List<Face> allface = checkPinData.PinBody.GetFaces().ToList();
            foreach (Face face in allface)
            {
                if (face.SolidFaceType != Face.FaceType.Spherical)
                {
                    continue;
                }
                if (!ValvaNia.Utils.PropertyTool.CheckPropertyExist(face, "PinSphere"))
                {
                    continue;
                }

                checkPinData.CheckPinSphereFaceTag = face.Tag;
                // RestCenterPoint is called right after the sphere face is assigned, as
                // MoveCheckPin also does after each move.
                checkPinData.RestCenterPoint();

                return true;
            }
            this.WarningInfos.Add("");
            return false;
        }

        /// <summary>
        /// 设置当前测针组
        /// </summary>
        public void SetCurPinGroup()
        {
            // Stylus choice falls back from MainProbeStylus to the template default, then to the
            // first group; with no groups the current group becomes null and GetCheckPin finds
            // nothing.
            if (string.IsNullOrEmpty(this.MainProbeStylus))
            {
                this.MainProbeStylus = this.PartCheckPointConfig.DefaultProbeStylus;
            }
            CheckPinGroup cpg = this.CheckPinGroups.Where(g => g.Main_Probe_Stylus_Name == this.MainProbeStylus).FirstOrDefault();
            if (cpg != null)
            {
                this.CurCheckPinGroup = cpg;
            }
            else
            {
                this.CurCheckPinGroup = this.CheckPinGroups.FirstOrDefault();
            }

        }
        /// <summary>
        /// 获取一个可用测针
        /// </summary>
        private bool GetCheckPin(ViewCheckPoint point)
        {
            if (this.CurCheckPinGroup == null)
            {
                return false;
            }
            // 先取主测针
            CheckPinData cp = this.CurCheckPinGroup.MainCheckPin;
            // During automatic generation with SkipAutoPointWithRotatedStylus on, an angled main
            // stylus is passed over without testing it.
            bool skipRotatedStylus = this.IsAutomaticPointGeneration &&
                this.PartCheckPointConfig?.SkipAutoPointWithRotatedStylus == true;
            if (skipRotatedStylus && this.IsRotatedStylus(cp))
            {
                // 保持角度测针可用，但自动打点默认使用正向测针，避免某些工装零件坐标来自旋转平移后的世界坐标。
            }
            else if (!this.CheckInterference(point, cp))
            {
                point.CheckPin = cp;
                return true;
            }
            // With manual rotation on, only the main stylus may be used.
            if (this.IsManualRotationAnglePin)
            {
                return false;
            }
            // 获取 角度方向测针
            if (this.CurCheckPinGroup.CheckPins.ContainsKey(point.DirectionName))
            {
                // Alternatives come from the list for the point's direction name; a name with no
                // list leaves the point without a stylus.
                List<CheckPinData> checkPinDatas = new List<CheckPinData>();
                checkPinDatas.AddRange(this.CurCheckPinGroup.CheckPins[point.DirectionName]);
                // Z 方向的测针需要考虑 X Y方向
                if (point.DirectionName == "Z")
                {
                    // For "Z" points the horizontal list matching the larger of the X and Y
                    // direction components is added, e.g. direction (0.3, -0.6, 0.7) adds "-Y";
                    // when both are zero every horizontal list is added.
                    foreach (var keyValue in this.CurCheckPinGroup.CheckPins)
                    {
                        if (keyValue.Key.Trim() == "Z" || keyValue.Key.Trim() == "-Z")
                        {
                            continue;
                        }
                        if (Math.Abs(point.Direction[0]) > Math.Abs(point.Direction[1]))
                        {
                            if (point.Direction[0] > 0 && keyValue.Key.Trim() != "X")
                            {
                                continue;
                            }
                            else if (point.Direction[0] < 0 && keyValue.Key.Trim() != "-X")
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (point.Direction[1] > 0 && keyValue.Key.Trim() != "Y")
                            {
                                continue;
                            }
                            else if (point.Direction[1] < 0 && keyValue.Key.Trim() != "-Y")
                            {
                                continue;
                            }
                        }
                        checkPinDatas.AddRange(keyValue.Value);
                    }
                }

                CheckPinCompare comparer = new CheckPinCompare();
                // CheckPinCompare sets the try order; the first stylus free of interference is
                // kept.
                checkPinDatas.Sort(comparer);
                for (int i = 0; i < checkPinDatas.Count; i++)
                {
                    cp = checkPinDatas[i];
                    if (skipRotatedStylus && this.IsRotatedStylus(cp))
                    {
                        continue;
                    }
                    if (!this.CheckInterference(point, cp))
                    {
                        point.CheckPin = cp;
                        return true;
                    }
                }
            }
            return false;
        }

        private bool IsRotatedStylus(CheckPinData pin)
        {
            // A stylus counts as angled when either angle exceeds 0.001 in magnitude.
            return pin != null && pin.PinBodyAttribute != null && (Math.Abs(pin.PinBodyAttribute.Check_Pin_Angle_A) > 0.001 || Math.Abs(pin.PinBodyAttribute.Check_Pin_Angle_B) > 0.001);
        }
        /// <summary>
        /// 测针干涉检查
        /// </summary>
        /// <returns>检查的结果：true：干涉，false：没干涉</returns>
        private bool CheckInterference(ViewCheckPoint Point, CheckPinData cp)
        {
            // A template retreat distance below 0.1 is replaced by the global default part
            // template's value.
            decimal retreatDistance = (decimal)this.PartCheckPointConfig.DefaultRetreatDistance;
            if (retreatDistance < 0.1M)
            {
                // 如果当前零件打点配置回退距离小于0.1 则使用默认零件打点配置
                retreatDistance = (decimal)ConfigData.Config.DefaultPartCheckPointTemplateConfig.DefaultRetreatDistance;
            }
            return CheckInterference(Point, cp, retreatDistance);
        }

        /// <summary>
        /// 根据退刀距离检查测针是否干涉
        /// </summary>
        /// <param name="pointData"></param>
        /// <param name="pinData"></param>
        /// <param name="retreatDistance"></param>
        /// <returns></returns>
        public bool CheckInterference(ViewCheckPoint pointData, CheckPinData pinData, decimal retreatDistance)
        {
            // A missing stylus counts as interfering, so it is never chosen.
            if (pinData == null)
            {
                return true;
            }
            // Moves the stylus onto the point, then tests it against every object of the current
            // workpiece, which must be set; the first collision ends the test.
            this.MoveCheckPin(pointData, pinData);
            foreach (var workPiece in this.CurWorkpieceData.WorkpieceObjects)
            {
                if (this.CheckWorkPiecesInterference(pointData, pinData, retreatDistance, workPiece.Tag))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 检查毛坯干涉
        /// </summary>
        private bool CheckWorkPiecesInterference(ViewCheckPoint pointData, CheckPinData pinData, decimal retreatDistance, Tag workPieceTag)
        {
            // A stylus body touching the workpiece at the probing position fails at once; during
            // fast loading nothing more is tested.
            if (this.NxCheckInterference(workPieceTag, pinData.PinBody.Tag))
            {
                return true;
            }
            else if (this.FastLoadPoints)
            {
                return false;
            }
            // Loaded points keep their stored retreat distance; new points store the one in use.
            if (this.IsLoadPoint)
            {
                retreatDistance = (decimal)pointData.RetreatDistance;
            }
            else
            {
                pointData.RetreatDistance = (double)retreatDistance;
            }
            // Values below 0.1 fall back to the electrode template's default.
            if (retreatDistance < 0.1M)
            {
                retreatDistance = (decimal)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.DefaultRetreatDistance;
            }
            Tag CylinderTag = Tag.Null;
            try
            {
                double pinBodyMaxRadius = pinData.PinBodyAttribute.Check_Pin_Radius * 2;
                // The retreat path is tested only when longer than twice the stylus radius: radius
                // 1 with retreat 3 builds a cylinder of length 3 along the point direction.
                if (retreatDistance > (decimal)pinBodyMaxRadius)
                {
                    CylinderTag = this.GetDirTmpCylinderTag(pointData, pinData, (double)retreatDistance);
                    if (this.NxCheckInterference(workPieceTag, CylinderTag))
                    {
                        return true;
                    }
                }
            }
            catch (Exception err)
            {
                // An error here is shown and the check goes on with the next stage.
                NXOpen.UI.GetUI().NXMessageBox.Show("CheckInterference", NXOpen.NXMessageBox.DialogType.Error, err.ToString());
            }
            finally
            {
                // 删除临时圆柱
                if (CylinderTag != Tag.Null)
                    this.ufs.Obj.DeleteObject(CylinderTag);
            }
            // Then the stylus moves back along the direction by radius plus retreat, e.g. 1 + 3 =
            // 4 from the point, and a long cylinder at its sphere centre plus the body itself are
            // tested.
            this.MoveCheckPinToFallback(pointData, pinData, (double)retreatDistance);

            CylinderTag = this.GetTmpCylinderTag(pointData, pinData);
            try
            {
                if (this.NxCheckInterference(workPieceTag, CylinderTag))
                {
                    return true;
                }
                if (this.NxCheckInterference(workPieceTag, pinData.PinBody.Tag))
                {
                    return true;
                }
            }
            catch (Exception err)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("CheckInterference", NXOpen.NXMessageBox.DialogType.Error, err.ToString());
            }
            finally
            {
                // 删除临时圆柱
                if (CylinderTag != Tag.Null)
                    this.ufs.Obj.DeleteObject(CylinderTag);
            }
            // The stylus stays at the retreat position; the next test moves it again from there.
            return false;
        }
        /// <summary>
        /// nx干涉检查
        /// </summary>
        private bool NxCheckInterference(Tag firstTag, Tag secondTag)
        {
            return ValvaNia.Utils.BodyTools.BodyCheckInterference(firstTag, secondTag);
        }
        /// <summary>
        /// 把测针移动到打点点位上
        /// </summary>
        public bool MoveCheckPin(ViewCheckPoint pointData, CheckPinData pinData)
        {
            // Start is the current sphere centre and target the point moved one stylus radius
            // along its direction, so the ball touches the point; both are in WCS, so the WCS must
            // match the point's coordinates. A failed move returns false without refreshing the
            // sphere centre.
            double[] startPoint = CalcTools.GetWCSPoint(pinData.CurSpherePoint);
            double[] targetPoint = this.PointToDistance(pointData.WcsPoint, pointData.Direction, pinData.PinBodyAttribute.Check_Pin_Radius);
            List<Tag> returnTags = ValvaNia.Utils.BodyTools.MoveBodytag(pinData.PinBody.Tag, startPoint, targetPoint);
            if (returnTags != null)
            {
                pinData.RestCenterPoint();
                return true;
            }
            return false;
        }

        private void MoveCheckPinToFallback(ViewCheckPoint pointData, CheckPinData pinData, double retreatDistance)
        {
            double[] startPoint = CalcTools.GetWCSPoint(pinData.CurSpherePoint);
            // Same move with the radius plus the retreat distance.
            double[] targetPoint = this.PointToDistance(pointData.WcsPoint, pointData.Direction, pinData.PinBodyAttribute.Check_Pin_Radius + retreatDistance);
            List<Tag> returnTags = ValvaNia.Utils.BodyTools.MoveBodytag(pinData.PinBody.Tag, startPoint, targetPoint);
            if (returnTags != null)
            {
                pinData.RestCenterPoint();
            }
        }
        /// <summary>
        /// 获取临时圆柱体-垂直方向的 用来验证测针可用性
        /// </summary>
        private Tag GetTmpCylinderTag(ViewCheckPoint Point, CheckPinData cp)
        {
            double increment = 0.2;
            // Size is twice the stylus radius plus 0.2 and length 200, at the current sphere
            // centre; the caller deletes the cylinder.
            return ValvaNia.Utils.BodyTools.CreateCylinder(CalcTools.GetWCSPoint(cp.CurSpherePoint), (cp.PinBodyAttribute.Check_Pin_Radius * 2) + increment, 200);
        }
        /// <summary>
        /// 获取临时圆柱体-打点方向的 用来验证测针可用性
        /// </summary>
        private Tag GetDirTmpCylinderTag(ViewCheckPoint Point, CheckPinData cp, double retreatDistance)
        {
            double increment = 0.1;
            // Size is twice the radius plus 0.1 and length the retreat distance, along the point's
            // direction.
            return ValvaNia.Utils.BodyTools.CreateCylinder(CalcTools.GetWCSPoint(cp.CurSpherePoint), (cp.PinBodyAttribute.Check_Pin_Radius * 2) + increment, retreatDistance, Point.Direction);
        }
        /// <summary>
        /// 按着一定方向移动距离
        /// </summary>
        /// <param name="oPoint"></param>
        /// <param name="WcsDirection"></param>
        /// <param name="distance"></param>
        private double[] PointToDistance(double[] oPoint, double[] WcsDirection, double distance)
        {
            // (0,0,5) with direction (0,0,1) and distance 2 gives (0,0,7); the direction is not
            // normalised, so its length scales the move.
            return new double[]{oPoint[0]+WcsDirection[0]*distance,
            oPoint[1]+WcsDirection[1]*distance,
            oPoint[2]+WcsDirection[2]*distance};
        }
        /// <summary>
        /// 添加打点点位到基准面上
        /// </summary>
        /// <param name="wcsPoint"> 工件坐标点</param>
        /// <param name="faceData">打点面</param>
        /// <param name="directionName">在添加的面上的方向</param>
        /// <param name="pointCheckDist">打点距离被添加面的距离小于0.01mm才算准确</param>
        public ViewCheckPoint AddPointToDatumFace(double[] wcsPoint, FaceData faceData, string directionName, bool pointCheckDist = true)
        {
            // During automatic generation a positive minimum height refuses lower points, with
            // 0.001 slack: minimum 2 accepts height 1.9995. With no planes the height is
            // double.MaxValue and passes.
            if (this.IsAutomaticPointGeneration &&
                this.PartCheckPointConfig.DatumSidePointMinHeightAbovePlane > 0 &&
                this.GetMinHeightAboveDatumPlanes(CalcTools.GetAbsPoint(wcsPoint)) + 0.001 < this.PartCheckPointConfig.DatumSidePointMinHeightAbovePlane)
            {
                return null;
            }
            // 生成点位数据
            ViewCheckPoint viewCheckPoint = this.CreateViewCheckPoint(wcsPoint, faceData.Direction, faceData, directionName, pointCheckDist);
            if (viewCheckPoint == null)
            {
                return null;
            }
            // 这里计算一下防止点大于零件的高度地方 如果打进去了
            double ballBottomZ = viewCheckPoint.Z - viewCheckPoint.CheckPinRadius - 0.1;
            // The ball bottom, Z minus radius minus 0.1, must stay at or above the part box
            // bottom; Z 1, radius 1 and box bottom 0 give -0.1, so the point is removed again.
            if (ballBottomZ < this.PartBodyBox.WcsMinZ)
            {
                this.DelPoint(viewCheckPoint);
                return null;
            }
            // Side ids start at 901 and may run up to 1200.
            viewCheckPoint.PointId = this.FindUnusedId(901, 1200, this.CurWorkpieceData.DatumSideFacePoints);
            viewCheckPoint.IsOffsetSparkGap = false;
            this.CurWorkpieceData.DatumSideFacePoints.Add(viewCheckPoint);
            return viewCheckPoint;
        }
        /// <summary>
        /// 添加打点点位到基准平面上
        /// </summary>
        /// <param name="wcsPoint"> 工件坐标点</param>
        /// <param name="faceData">打点面</param>
        /// <param name="dir">在添加的面上的方向</param>
        /// <param name="pointCheckDist">打点距离被添加面的距离小于0.01mm才算准确</param>
        public ViewCheckPoint AddPointToDatumPlane(double[] wcsPoint, FaceData faceData, string dir, bool pointCheckDist = true)
        {
            double minSpacing = this.PartCheckPointConfig.DatumPlanePointMinSpacing;
            // During automatic generation a point closer than the minimum spacing to an existing
            // plane point of this workpiece is refused; spacing 5 gives a limit of 4.999 squared,
            // about 24.99, so a point 4 away (16) is refused.
            if (this.IsAutomaticPointGeneration && minSpacing > 0)
            {
                double[] candidate = CalcTools.GetAbsPoint(wcsPoint);
                double minSpacingSquared = Math.Pow(Math.Max(0, minSpacing - 0.001), 2);
                if (this.CurWorkpieceData.DatumPlanePoints.Any(existing => existing.AbsPoint != null &&
                    Math.Pow(existing.AbsPoint[0] - candidate[0], 2) +
                    Math.Pow(existing.AbsPoint[1] - candidate[1], 2) +
                    Math.Pow(existing.AbsPoint[2] - candidate[2], 2) < minSpacingSquared))
                {
                    return null;
                }
            }
            // 生成点位数据
            ViewCheckPoint viewCheckPoint = this.CreateViewCheckPoint(wcsPoint, faceData.Direction, faceData, dir, pointCheckDist);
            if (viewCheckPoint == null)
            {
                return null;
            }
            // Plane ids start at 909 and may run up to 1200.
            viewCheckPoint.PointId = this.FindUnusedId(909, 1200, this.CurWorkpieceData.DatumPlanePoints);
            viewCheckPoint.IsOffsetSparkGap = false;
            this.CurWorkpieceData.DatumPlanePoints.Add(viewCheckPoint);
            return viewCheckPoint;
        }
        /// <summary>
        /// 创建视图打点
        /// </summary>
        private ViewCheckPoint CreateViewCheckPoint(double[] wcsPoint, double[] direction, FaceData faceData, string directionName, bool pointCheckDist = true)
        {
            double[] vPoint = CalcTools.GetAbsPoint(wcsPoint);
            // A temporary point measures the distance to the face and is deleted even if measuring
            // throws.
            Point wcsPoint2 = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(vPoint[0], vPoint[1], vPoint[2]));
            double distToFace;
            try
            {
                distToFace = CalcTools.GetDist(faceData.NxTag, wcsPoint2.Tag);
            }
            finally
            {
                this.ufs.Obj.DeleteObject(wcsPoint2.Tag);
            }
            // 如果点不在面上
            if (pointCheckDist && distToFace > 0.01)
            {
                return null;
            }
            ViewCheckPoint viewCheckPoint = new ViewCheckPoint();
            // Placeholder id; every caller assigns its own afterwards.
            viewCheckPoint.PointId = 1;
            viewCheckPoint.Face = faceData;
            viewCheckPoint.X = wcsPoint[0];
            viewCheckPoint.Y = wcsPoint[1];
            viewCheckPoint.Z = wcsPoint[2];
            viewCheckPoint.I = direction[0];
            viewCheckPoint.J = direction[1];
            viewCheckPoint.K = direction[2];
            viewCheckPoint.AbsPoint = vPoint;
            viewCheckPoint.Direction = direction;
            viewCheckPoint.DirectionName = directionName;
            // "-Z" points are refused before any drawing; without a collision-free stylus the
            // point is refused as well.
            if (directionName == "-Z")
            {
                return null;
            }
            // 如果没找到测针则返回
            if (!this.GetCheckPin(viewCheckPoint))
            {
                return null;
            }
            viewCheckPoint.ToleranceMax = this.UpperTolerance;
            viewCheckPoint.ToleranceMin = this.LowerTolerance;
            Tag pointTag = Tag.Null;
            // The drawn point is tracked in PointTags so DeleteAllTags can remove it.
            this.ufs.Curve.CreatePoint(viewCheckPoint.AbsPoint, out pointTag);
            int color = this.PartCheckPointConfig.PointTagColor;
            if (color > 0)
            {
                this.ufs.Obj.SetColor(pointTag, color);
            }
            viewCheckPoint.PointTag = pointTag;
            this.PointTags.Add(pointTag);
            this.AllCheckPoints.Add(viewCheckPoint);
            this.IsAangleCheckPinShowMsg(viewCheckPoint);
            viewCheckPoint.IsOffsetSparkGap = false;
            // Workstation holds the current workpiece's name, which reloading uses to find the
            // workpiece again.
            viewCheckPoint.Workstation = this.CurWorkpieceData.Name;
            return viewCheckPoint;
        }
        /// <summary>
        /// 如果使用了测针角度需要弹窗提示
        /// </summary>
        private void IsAangleCheckPinShowMsg(ViewCheckPoint point)
        {
            if (!this.PartCheckPointConfig.IsMeasuringNeedleRotationAnglePromptInformation)
            {
                return;
            }
            // Only a positive angle A triggers the listing message; angle B and negative A do not.
            if (point.CheckPin != null && point.CheckPin.PinBodyAttribute.Check_Pin_Angle_A > 0)
            {
                string msg = string.Format(ToolsRes.Number_Measuring_needle_Rotation_angle, point.PointIDName, point.CheckPin.PinBodyAttribute.Check_Head_Name, point.CheckPin.PinBodyAttribute.Check_Pin_Name, point.CheckPin.PinBodyAttribute.Check_Pin_Angle_A);
                ValvaNia.Utils.PubTools.ShowListingWindow(msg);
            }

        }

        #endregion
        /// <summary>
        /// 为新点分配一个在范围内且没有冲突的编号
        /// </summary>
        private int FindUnusedId(int startId, int endId, List<ViewCheckPoint> points)
        {
            bool idInUse = false;
            int candidateId = 0;
            // Returns the lowest id in the range not used in the list, e.g. 901 and 902 taken
            // gives 903; with every id taken it returns endId.
            for (int i = startId; i <= endId; i++)
            {
                candidateId = i;
                idInUse = false;
                foreach (var pointData in points)
                {
                    if (pointData.PointId == i)
                    {
                        idInUse = true;
                        break;
                    }
                }
                if (!idInUse)
                {
                    return candidateId;
                }
            }
            return candidateId;
        }
        /// <summary>
        /// 检查打点是否超出毛坯
        /// </summary>
        public bool CheckDatumPointData()
        {
            foreach (var keyValue in this.WorkpieceDatas)
            {
                // Stops at the first workpiece that fails and copies its message.
                if (!keyValue.Value.CheckDatumPointData())
                {
                    this.PromptInfoation = keyValue.Value.PromptInfoation;
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// 删除打点数据
        /// </summary>
        public void DelPoint(ViewCheckPoint pointData)
        {
            foreach (var keyValue in this.WorkpieceDatas)
            {
                // The point is removed from every workpiece list, not only the current one.
                keyValue.Value.DatumSideFacePoints.Remove(pointData);
                keyValue.Value.DatumPlanePoints.Remove(pointData);
                keyValue.Value.CavityFacePoints.Remove(pointData);
            }
            this.AllCheckPoints.Remove(pointData);
            this.PointTags.Remove(pointData.PointTag);
            // The tag is also kept in DeletePointTags so DeleteAllTags tries deleting it again,
            // with errors ignored.
            this.DeletePointTags.Add(pointData.PointTag);
            this.ufs.Obj.DeleteObject(pointData.PointTag);
        }

        /// <summary>
        /// 删除生成的点
        /// </summary>
        private void DeleteAllTags()
        {
            foreach (var tag in this.PointTags)
            {
                try
                {
                    this.ufs.Obj.DeleteObject(tag);
                }
                catch (Exception)
                {

                }
            }
            foreach (var tag in this.DeletePointTags)
            {
                try
                {
                    this.ufs.Obj.DeleteObject(tag);
                }
                catch (Exception)
                {

                }
            }
            this.DeleteCheckPinBodies();
            // Clearing the stylus lists makes the next generation import the template again;
            // AllCheckPoints and the workpiece point lists are kept.
            this.PointTags.Clear();
            this.AllCheckPins.Clear();
            this.CheckPinGroups.Clear();
        }

        /// <summary>
        /// Deletes the imported styli's bodies, ignoring any already deleted.
        /// </summary>
        private void DeleteCheckPinBodies()
        {
            foreach (var pinData in this.AllCheckPins)
            {
                try
                {
                    this.ufs.Obj.DeleteObject(pinData.PinBody.Tag);
                }
                catch (Exception)
                {

                }
            }
        }
        /// <summary>
        /// 销毁生成的数据
        /// </summary>
        public void Destroy()
        {
            // Colors return before the earlier part state is restored and temporary objects are
            // deleted; errors deleting PMI objects are ignored.
            this.RestoreAllUnmeasuredFaceColors();
            this.RestoreAllDatumFaceColors();
            if (this.OriginalPartState != null)
            {
                this.OriginalPartState.ToOrigianWorkView();
                this.OriginalPartState.ToOrigianlState();
            }
            NXOpen.UF.UFSession theUFSession = NXOpen.UF.UFSession.GetUFSession();
            this.DeleteAllTags();
            foreach (var tag in this.PmiTags)
            {
                try
                {
                    theUFSession.Obj.DeleteObject(tag);
                }
                catch (Exception)
                {

                }
            }
            this.PmiTags.Clear();
        }
    }
}
