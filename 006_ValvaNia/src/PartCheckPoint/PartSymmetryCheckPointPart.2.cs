/*
 * Finds the visible solid bodies of the work part and its direct components, groups them into
 * workpieces, and places CMM check points on each workpiece's datum side faces and datum plane.
 * Analyze gathers the bodies, merges their boxes and reads the datum faces, and SetWcs then moves
 * the WCS to a corner of that box. CreateCheckPointData generates new points, while
 * CreateLoadCheckPointData rebuilds points fetched from the server; both first import a stylus
 * template and give each point a stylus that does not collide with the workpiece bodies.
 * SaveCheckPointToFile packs the points, a screenshot and drawing files into a packet that is
 * saved locally and can also be uploaded. Destroy restores the part state and deletes the
 * temporary NX objects. CurWorkpieceData is shared by several loops and is read during point
 * creation and interference checks, so it must refer to the workpiece being processed.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.Entity;
using DormeTia;
using DormeTia.Server;
using GalnoZo.Config;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Upload;

namespace ValvaNia.PartCheckPoint
{
    public class PartSymmetryCheckPointPart
    {
        /// <summary>
        /// UF session handle, fetched once in the constructor and used for the layer, object,
        /// curve, assembly and modelling calls.
        /// </summary>
        private UFSession ufSession;

        /// <summary>
        /// Created in Analyze. Destroy uses it to restore the work view and part state, and
        /// restores nothing if it is still null.
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// Becomes true only at the end of Analyze. It stays false when no bodies were found or an
        /// exception was caught.
        /// </summary>
        public bool IsLoadDataFinish { get; set; }

        /// <summary>
        /// Collects messages: missing bodies, stylus bodies without a marked sphere, and stylus
        /// rotation prompts. UISingleCheckPoint shows them joined by newlines; nothing in this
        /// class clears the list.
        /// </summary>
        public List<string> WarningInfos { get; set; }

        /// <summary>
        /// Holds the message from the last failing CheckSymmetryFaceData or CheckDatumPointData
        /// call.
        /// </summary>
        public string PromptInfoation { get; set; }

        /// <summary>
        /// Copied into ToleranceMax of every point that GetPointData creates; 0 until the caller
        /// sets it.
        /// </summary>
        public double UpperTolerance { get; set; }

        /// <summary>
        /// Copied into ToleranceMin of every point that GetPointData creates; 0 until the caller
        /// sets it.
        /// </summary>
        public double LowerTolerance { get; set; }

        /// <summary>
        /// Must be set by the caller before any point is created or any stylus is imported, because
        /// those paths read it without a null check.
        /// </summary>
        public PartCheckPointTemplate PartCheckPointConfig { get; set; }

        public string MouldId { get; set; }

        public string PartId { get; set; }

        /// <summary>
        /// PartId followed directly by CheckType: PartId "P1" with CheckType "CMM01" gives
        /// "P1CMM01". Used as the screenshot file name and in the bill's image path.
        /// </summary>
        public string OrderNo
        {
            get
            {
                return string.Format("{0}{1}", PartId, CheckType);
            }
        }

        /// <summary>
        /// Head name of the stylus group that SetCurPinGroup selects. When empty, it is filled from
        /// the template's DefaultProbeStylus.
        /// </summary>
        public string MainProbeStylus { get; set; }

        public bool IsModifyPoint { get; set; }

        /// <summary>
        /// Keyed by the integer "Workpiece" attribute of the bodies, so all bodies with the same id
        /// share one entry.
        /// </summary>
        public Dictionary<int, WorkpieceData> WorkpieceDatas { get; set; }

        /// <summary>
        /// The workpiece that point creation, ID numbering and interference checks act on.
        /// InitWorkpiece, InitWcsDatumCenterPoint and both point-building loops reassign it.
        /// </summary>
        public WorkpieceData CurWorkpieceData { get; set; }

        public string CheckType { get; set; }

        /// <summary>
        /// TempOrigin and TempOriginM3 hold the WCS captured in Analyze. OriginalCoordinate holds
        /// the origin that SetWcs computes.
        /// </summary>
        public CoordinateReferenceData CoordinateReference { get; set; }

        public OrderConfigData OrderConfig { get; set; }

        public double ZHeight { get; set; }

        /// <summary>
        /// Merged box of every body in PartBodyTags, or null when there is none. SetWcs,
        /// AddPointToDatumFace and SaveCheckPointToFile read it without checking, so Analyze must
        /// have found bodies first.
        /// </summary>
        public DetailedBox PartBodyBox { get; set; }

        /// <summary>
        /// Tags of the work part's own bodies plus occurrence tags of component bodies, filled by
        /// GetPartDetailedBox.
        /// </summary>
        public List<Tag> PartBodyTags { get; set; }

        /// <summary>
        /// While true, EachPointChangePin stops after checking the stylus in contact position and
        /// skips all retreat checks. UISingleCheckPoint sets it only around
        /// CreateLoadCheckPointData.
        /// </summary>
        public bool FastLoadPoints { get; set; }

        public bool UpLoad { get; set; }

        /// <summary>
        /// Must hold a bill whose PartCheckData is set before a server load runs.
        /// SaveCheckPointToFile replaces it with the bill it builds.
        /// </summary>
        public PartCheckBill CurrentPartCheckBill { get; set; }

        public List<PartCheckData> PartCheckDatas { get; set; }

        public List<PartCheckDataOrder> PartCheckDataOrders { get; set; }

        /// <summary>
        /// Asks UISingleCheckPoint to load points from the server. In EachPointChangePin it makes
        /// the retreat stored on the point win over the value passed in. UISingleCheckPoint and
        /// CreateCheckPointData reset it to false.
        /// </summary>
        public bool IsLoadPoint { get; set; }

        /// <summary>
        /// The same list instance is handed to every workpiece as DelAttFaces.
        /// SaveDatumFaceAttribute removes all attributes from the tags it holds.
        /// </summary>
        private List<Tag> PartBodyTagsHandle { get; set; }

        public Part DisplayPart { get; set; }

        public PartCheckPointDrawingData DrawingData { get; set; }

        /// <summary>
        /// Every displayed check point, generated or loaded. DelPoint removes entries from it.
        /// </summary>
        public List<ViewCheckPoint> AllCheckPoints { get; set; }

        /// <summary>
        /// NX point objects made for check points. DelPointFromPare deletes them and then clears
        /// the list.
        /// </summary>
        public List<Tag> PointTags { get; set; }

        /// <summary>
        /// Tags of points removed through DelPoint. DelPointFromPare passes them to DeleteObject
        /// again, inside a try block.
        /// </summary>
        private List<Tag> pointDelTags { get; set; }

        /// <summary>
        /// Tags that Destroy deletes one by one and then clears.
        /// </summary>
        public List<Tag> PmiTags { get; set; }

        /// <summary>
        /// One group per stylus head name. A non-empty list tells InitCheckPinData that the
        /// template is already imported.
        /// </summary>
        private List<CheckPinGroup> CheckPinGroups;

        /// <summary>
        /// Every stylus body found in the template that has a marked sphere face.
        /// </summary>
        private List<CheckPinData> AllCheckPinDatas;

        /// <summary>
        /// Group chosen by SetCurPinGroup. While it is null, SetCheckPinData rejects every point.
        /// </summary>
        private CheckPinGroup CurCheckPinGroup;

        /// <summary>
        /// True only while CreateCheckPointData runs. During that time SetCheckPinData tries only
        /// the group's main pin and no alternatives.
        /// </summary>
        private bool ExecuteAdd { get; set; }

        /// <summary>
        /// Distinct head names of stylus bodies whose direction is not "-Z". Names are added even
        /// for bodies that are later dropped for lacking a sphere face.
        /// </summary>
        public List<string> AllCheckPinNames;

        /// <summary>
        /// Only creates empty collections and stores the part; no NX geometry is read until Analyze
        /// runs. PartCheckPointConfig and CurrentPartCheckBill are left unset here.
        /// </summary>
        public PartSymmetryCheckPointPart(Part part)
        {
            ufSession = NXOpen.UF.UFSession.GetUFSession();
            IsLoadDataFinish = false;
            UpperTolerance = 0.0;
            LowerTolerance = 0.0;
            IsModifyPoint = false;
            FastLoadPoints = false;
            UpLoad = false;
            IsLoadPoint = false;
            PointTags = new List<Tag>();
            pointDelTags = new List<Tag>();
            PmiTags = new List<Tag>();
            this.CheckPinGroups = new List<CheckPinGroup>();
            this.AllCheckPinDatas = new List<CheckPinData>();
            this.CurCheckPinGroup = null;
            this.ExecuteAdd = false;
            this.AllCheckPinNames = new List<string>();
            this.DisplayPart = part;
            this.WorkpieceDatas = new Dictionary<int, WorkpieceData>();
            this.CoordinateReference = new CoordinateReferenceData();
            this.OrderConfig = new OrderConfigData();
            this.PartCheckDataOrders = new List<PartCheckDataOrder>();
            this.PartBodyTags = new List<Tag>();
            this.PartBodyTagsHandle = new List<Tag>();
            this.WarningInfos = new List<string>();
            this.AllCheckPoints = new List<ViewCheckPoint>();
        }


        /// <summary>
        /// Displays the part, switches to Modeling, captures the WCS and then collects the bodies.
        /// Any exception is shown in a message box and is not rethrown.
        /// </summary>
        public void Analyze()
        {
            try
            {

                PubTools.SetDisPlay(this.DisplayPart);

                this.OriginalPartState = new OriginalPartStaus();

                NXOpenAPI.ToUG_APP_MODELING();


                // The WCS is captured before SetWcs or WcsSetOrigin move it, so both can reuse
                // this orientation later.
                InitCoordinateReference();

                // Stops early when no body qualifies. IsLoadDataFinish then stays false, and
                // GetPartBodyBox has already added a warning.
                if (!GetPartBodyBox())
                {
                    //部件没有实体
                    return;
                }


                this.IsLoadDataFinish = true;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Part Check Point part", NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

        /// <summary>
        /// Asks each workpiece, in dictionary order, to read its faces.
        /// </summary>
        public void InitSelectWorkpieces()
        {
            foreach (var item in WorkpieceDatas)
            {
                item.Value.ReadAllFaces();
            }
        }

        /// <summary>
        /// Turns on WCS display and the drawing display state, then saves the current WCS
        /// orientation matrix and origin.
        /// </summary>
        private void InitCoordinateReference()
        {
            this.ufSession.Csys.SetWcsDisplay(1);
            this.ufSession.Draw.SetDisplayState(1);
            this.CoordinateReference.TempOriginM3 = this.DisplayPart.WCS.CoordinateSystem.Orientation.Element;
            this.CoordinateReference.TempOrigin = this.DisplayPart.WCS.CoordinateSystem.Origin;
        }

        /// <summary>
        /// The order of calls matters: InitWorkpiece and InitLayerInfo iterate PartBodyTags, which
        /// GetPartDetailedBox fills. MouldId and PartId come from the electrode project
        /// information; PartId later drives OrderNo and the server query.
        /// </summary>
        private bool GetPartBodyBox()
        {
            this.PartBodyBox = GetPartDetailedBox();
            if (PartBodyBox == null)
            {
                this.WarningInfos.Add("获取不到零件实体");
                return false;
            }

            InitWorkpiece();
            InitLayerInfo();

            ElectrodeProjectInformaion projectInformaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            this.MouldId = projectInformaion.Mold_Number;

            this.PartId = projectInformaion.Electrode_Number_Prefix;
            return true;
        }

        /// <summary>
        /// Makes two passes. Own bodies are skipped when they are electrodes, blanked, or on a
        /// layer whose status code is 4. Then each direct child component that is not blanked and
        /// has an owning part is visited, and its bodies are added as occurrences in the assembly.
        /// Boxes of own bodies are built with tag 0, while component boxes get the WCS tag.
        /// </summary>
        private DetailedBox GetPartDetailedBox()
        {
            this.PartBodyTags.Clear();
            //电极部件
            Part workPart = Session.GetSession().Parts.Work;
            Tag workTag = workPart.WCS.CoordinateSystem.Tag;
            List<DetailedBox> boxes = new List<DetailedBox>();
            //遍历主部件实体            
            foreach (Body bobdyEntity in workPart.Bodies)
            {
                //过滤掉电极体、隐藏的实体和状态为4的图层上的实体
                if (PropertyTool.IsElectrode(bobdyEntity.Tag) || bobdyEntity.IsBlanked)
                {
                    continue;
                }

                int aff_class_code;
                this.ufSession.Layer.AskStatus(bobdyEntity.Layer, out aff_class_code);

                if (aff_class_code == 4)
                {
                    continue;
                }
                PartBodyTags.Add(bobdyEntity.Tag);
                boxes.Add(new DetailedBox(bobdyEntity.Tag, 0));
            }

            //遍历取出子部件实体
            if (workPart.ComponentAssembly.RootComponent != null)
            {
                foreach (NXOpen.Assemblies.Component child in workPart.ComponentAssembly.RootComponent.GetChildren())
                {
                    // Components whose prototype has no owning part are skipped, so the cast to
                    // Part below only runs on loaded prototypes.
                    if (child.IsBlanked || child.Prototype.OwningPart == null)//虚拟件过滤掉
                    {
                        continue;
                    }
                    Part workPart2 = (Part)child.Prototype;

                    // The component's part is made the work part while its bodies are enumerated.
                    // The original work part is restored after the loop.
                    PubTools.SetWorkPart(workPart2);

                    foreach (Body bobdyEntity in workPart2.Bodies)
                    {
                        //过滤掉隐藏图层上的实体
                        bool isFilterLayer = false;
                        // How the layer is checked depends on the component's layer option. -1
                        // tests the body's own layer, a positive value tests the component's
                        // layer, and 0 or other negatives filter nothing. Either layer is checked
                        // against the states in the outer work part.
                        if (child.GetLayerOption() == -1)
                        {
                            isFilterLayer = workPart.Layers.GetState(bobdyEntity.Layer) == NXOpen.Layer.State.Hidden;
                        }
                        else if (child.GetLayerOption() > 0)
                        {
                            isFilterLayer = workPart.Layers.GetState(child.Layer) == NXOpen.Layer.State.Hidden;
                        }

                        if (isFilterLayer) continue;

                        // Maps the prototype body to its occurrence under this component, so the
                        // stored tag refers to the body in assembly position.
                        Tag bodyTag = this.ufSession.Assem.FindOccurrence(child.Tag, bobdyEntity.Tag);

                        PartBodyTags.Add(bodyTag);
                        boxes.Add(new DetailedBox(bodyTag, workTag));
                    }
                }
                // Restoring the work part matters because later point creation goes through
                // Session Parts.Work.
                PubTools.SetWorkPart(workPart);
            }

            // Returning null here is what makes Analyze stop and record the missing-body warning.
            if (boxes.Count < 1)
            {
                return null;
            }

            DetailedBox pdBox = CalcTools.MergerDetailedBox(boxes.ToArray());

            return pdBox;
        }

        /// <summary>
        /// Bodies without a "Workpiece" attribute are ignored. Bodies sharing an id join one
        /// WorkpieceData named "W" plus the id, so id 2 gives "W2". CurWorkpieceData is set before
        /// ReadWorkpieceAttribute because AddDatumFace and AddDatumPlans write into it. After the
        /// loop it is left at the workpiece of the last tagged body.
        /// </summary>
        private void InitWorkpiece()
        {
            WorkpieceDatas.Clear();
            foreach (Tag bodyTag in this.PartBodyTags)
            {
                //读取工件属性
                Body body = NXOpen.Utilities.NXObjectManager.Get(bodyTag) as Body;

                object att = PropertyTool.GetAttribute(body, "Workpiece");
                if (att != null)
                {
                    // Unboxing to int throws InvalidCastException when the stored attribute is not
                    // a boxed int; Analyze's catch then shows the error.
                    int wId = (int)att;

                    WorkpieceData wdata = null;
                    if (WorkpieceDatas.ContainsKey(wId))
                    {
                        wdata = WorkpieceDatas[wId];

                    }
                    else
                    {
                        wdata = new WorkpieceData("W" + wId.ToString(), wId, this);
                        WorkpieceDatas.Add(wId, wdata);
                    }

                    wdata.WorkpieceObjects.Add(body);
                    this.CurWorkpieceData = wdata;

                    ReadWorkpieceAttribute(body);
                }
            }
        }

        /// <summary>
        /// Looks only at planar faces. A face carrying both "DatumPlan" and "DatumFace" goes into
        /// both lists. Side faces are registered before planes, both on the current workpiece.
        /// </summary>
        private void ReadWorkpieceAttribute(Body body)
        {
            Face[] subFaces = body.GetFaces();

            List<TaggedObject> faceSideTaggs = new List<TaggedObject>();
            List<TaggedObject> facePlaneTaggs = new List<TaggedObject>();

            foreach (Face face in subFaces)
            {
                if (face.SolidFaceType != Face.FaceType.Planar)
                {
                    continue;
                }

                if (PropertyTool.CheckPropertyExist(face, "DatumPlan"))
                {
                    facePlaneTaggs.Add(face);
                }
                if (PropertyTool.CheckPropertyExist(face, "DatumFace"))
                {
                    faceSideTaggs.Add(face);
                }
            }
            AddDatumFace(faceSideTaggs);
            AddDatumPlans(facePlaneTaggs);

        }

        /// <summary>
        /// Records each distinct layer of the collected bodies in OrderConfig.PartLayers. This
        /// layer list ends up in the tray configuration JSON when the order is saved.
        /// </summary>
        private void InitLayerInfo()
        {
            OrderConfig.PartLayers.Clear();
            foreach (Tag tagEntity in PartBodyTags)
            {
                //读取实体所在图层
                UFObj.DispProps dispProps;
                this.ufSession.Obj.AskDisplayProperties(tagEntity, out dispProps);

                if (OrderConfig.PartLayers.Count == 0 || (!OrderConfig.PartLayers.Contains(dispProps.layer)))
                {
                    OrderConfig.PartLayers.Add(dispProps.layer);
                }
            }
        }

        /// <summary>
        /// Uses the same filters as GetPartDetailedBox, including the temporary work part switch,
        /// but only returns the tags. It does not build boxes and does not touch PartBodyTags.
        /// </summary>
        private List<Tag> GetPartBodyTags()
        {
            List<Tag> bodies = new List<Tag>();

            //电极部件
            Part workPart = Session.GetSession().Parts.Work;

            foreach (Body bobdyEntity in workPart.Bodies)
            {
                //过滤掉电极体、隐藏的实体和状态为4的图层上的实体
                if (PropertyTool.IsElectrode(bobdyEntity.Tag) || bobdyEntity.IsBlanked)
                {

                    continue;
                }


                int aff_class_code;
                this.ufSession.Layer.AskStatus(bobdyEntity.Layer, out aff_class_code);

                if (aff_class_code == 4)
                {
                    continue;
                }

                bodies.Add(bobdyEntity.Tag);

            }

            //遍历取出子部件实体
            if (workPart.ComponentAssembly.RootComponent != null)
            {
                foreach (NXOpen.Assemblies.Component child in workPart.ComponentAssembly.RootComponent.GetChildren())
                {
                    if (child.IsBlanked || child.Prototype.OwningPart == null)//虚拟件过滤掉
                    {
                        continue;
                    }
                    Part workPart2 = (Part)child.Prototype;

                    PubTools.SetWorkPart(workPart2);

                    foreach (Body bobdyEntity in workPart2.Bodies)
                    {
                        //过滤掉隐藏图层上的实体
                        bool isFilterLayer = false;
                        if (child.GetLayerOption() == -1)
                        {
                            isFilterLayer = workPart.Layers.GetState(bobdyEntity.Layer) == NXOpen.Layer.State.Hidden;
                        }
                        else if (child.GetLayerOption() > 0)
                        {
                            isFilterLayer = workPart.Layers.GetState(child.Layer) == NXOpen.Layer.State.Hidden;
                        }

                        if (isFilterLayer) continue;

                        Tag bodyTag = this.ufSession.Assem.FindOccurrence(child.Tag, bobdyEntity.Tag);

                        bodies.Add(bodyTag);

                    }
                }
                PubTools.SetWorkPart(workPart);
            }




            return bodies;
        }

        /// <summary>
        /// Sets CheckType to "CMM01", or to the first name derived from it that no existing order
        /// already uses.
        /// </summary>
        public void InitOrderCmm()
        {
            string newtype = this.InitOrderType("CMM01", this.PartCheckDataOrders);
            this.CheckType = newtype;
        }

        /// <summary>
        /// When an existing order has the name, it calls StringTools.IncrementString and tests the
        /// new name from the start. Each taken name in the chain adds one recursion level.
        /// </summary>
        private string InitOrderType(string checkType, List<PartCheckDataOrder> existDatas)
        {
            foreach (PartCheckDataOrder item in existDatas)
            {
                if (item.OrderName == checkType)
                {
                    checkType = StringTools.IncrementString(checkType);
                    return InitOrderType(checkType, existDatas);
                }
            }
            return checkType;
        }

        /// <summary>
        /// Same as the overload, with IsSelFaceTagg set to false.
        /// </summary>
        public bool AddDatumFace(List<TaggedObject> facetaggs)
        {
            return AddDatumFace(facetaggs, false);
        }

        /// <summary>
        /// Returns false when no workpiece is current. Otherwise it hands the shared
        /// PartBodyTagsHandle list to the workpiece before delegating.
        /// </summary>
        public bool AddDatumFace(List<TaggedObject> facetaggs, bool IsSelFaceTagg)
        {
            if (this.CurWorkpieceData == null)
            {
                return false;
            }
            this.CurWorkpieceData.DelAttFaces = this.PartBodyTagsHandle;

            return this.CurWorkpieceData.AddDatumFace(facetaggs, IsSelFaceTagg);
        }

        public bool AddDatumPlans(List<TaggedObject> facetaggs)
        {
            if (this.CurWorkpieceData == null)
            {
                return false;
            }

            this.CurWorkpieceData.DelAttFaces = this.PartBodyTagsHandle;
            return this.CurWorkpieceData.AddDatumPlans(facetaggs);
        }

        /// <summary>
        /// First resets the work part's WCS to the origin and matrix captured in Analyze, so the
        /// corner below is passed to CalcTools.GetAbsPoint while the WCS is in that frame. X and Y
        /// come from the merged body box according to the configured position type, and Z is the
        /// box's lowest WCS Z. Example: box X from -50 to 50, Y from -30 to 30, minZ 0, with
        /// RightUpCorner_XMaxYMax gives (50, 30, 0).
        /// </summary>
        public void SetWcs()
        {
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(this.CoordinateReference.TempOrigin, this.CoordinateReference.TempOriginM3);

            Point3d newOrigin;

            DetailedBox detailedBox = this.PartBodyBox;

            //取得当前部件实体的最小Z值
            double partMinZ = detailedBox.WcsMinZ;

            switch (this.OrderConfig.CoordinateReferencePositionType)
            {
                case CoordinateReferencePositionTypeEnum.IsPartCenter_XMaxYMax:
                    newOrigin = CalcTools.GetAbsPoint3d(new double[] { detailedBox.WcsMinX, detailedBox.WcsMaxY, partMinZ });
                    break;
                case CoordinateReferencePositionTypeEnum.LeftUpCorner_XMinYMax:
                    newOrigin = CalcTools.GetAbsPoint3d(new double[] { detailedBox.WcsMinX, detailedBox.WcsMaxY, partMinZ });
                    break;
                case CoordinateReferencePositionTypeEnum.RightUpCorner_XMaxYMax:
                    newOrigin = CalcTools.GetAbsPoint3d(new double[] { detailedBox.WcsMaxX, detailedBox.WcsMaxY, partMinZ });
                    break;
                case CoordinateReferencePositionTypeEnum.LeftDownCorner_XMaxYMin:
                    newOrigin = CalcTools.GetAbsPoint3d(new double[] { detailedBox.WcsMaxX, detailedBox.WcsMinY, partMinZ });
                    break;
                // Uses WCS X and Y of 0 with the box's minimum Z. MachineCoordinateSystemOrigin
                // keeps the captured origin, and unknown types fall back to (0, 0, 0).
                case CoordinateReferencePositionTypeEnum.WithWorkpieceZeroCenterPoint:
                    newOrigin = CalcTools.GetAbsPoint3d(new double[] { 0, 0, partMinZ });
                    break;
                case CoordinateReferencePositionTypeEnum.MachineCoordinateSystemOrigin:
                    newOrigin = this.CoordinateReference.TempOrigin;
                    break;
                default:
                    newOrigin = new Point3d();
                    break;
            }

            //坐标参考位置Z值是否保持不变
            if (this.OrderConfig.ZDoesNotMove)
            {
                newOrigin.Z = this.CoordinateReference.TempOrigin.Z;
            }

            // Stored so that WcsSetOrigin can bring the WCS back here before points are built.
            this.CoordinateReference.OriginalCoordinate = newOrigin;

            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(newOrigin, this.CoordinateReference.TempOriginM3);
        }

        /// <summary>
        /// Fails with a prompt when there are no workpieces. Otherwise it stops at the first
        /// workpiece whose CheckDatumFace returns a negative Result and copies that workpiece's
        /// message.
        /// </summary>
        public bool CheckSymmetryFaceData()
        {
            if (WorkpieceDatas.Count == 0)
            {
                this.PromptInfoation = ValvaNia.Utils.ToolsRes.Please_add_the_workpiece_and_select_the_datum_plane;
                return false;
            }

            foreach (KeyValuePair<int, WorkpieceData> item in this.WorkpieceDatas)
            {
                GalnoZo.RunResult retrun = item.Value.CheckDatumFace();
                if (retrun.Result < 0)
                {
                    this.PromptInfoation = retrun.ResultInfo;
                    return false;
                }
            }


            return true;
        }



        /// <summary>
        /// Writes the current choices back onto the model. Each body gets its workpiece Number
        /// under "Workpiece", deleted first and then set again, and the datum faces get "DatumPlan"
        /// or "DatumFace" set to 1. These are the names InitWorkpiece and ReadWorkpieceAttribute
        /// read back.
        /// </summary>
        public void SaveDatumFaceAttribute()
        {
            //清除设置部分属性
            foreach (Tag tag in this.PartBodyTagsHandle)
            {
                PropertyTool.DeleteAllAttribute(tag);
            }

            foreach (KeyValuePair<int, WorkpieceData> item in this.WorkpieceDatas)
            {
                foreach (TaggedObject obj in item.Value.WorkpieceObjects)
                {
                    Body body = obj as Body;
                    PropertyTool.DeleteAttribute(body.Tag, "Workpiece");
                    PropertyTool.SetAttribute(body, "Workpiece", item.Value.Number);
                }

                PropertyTool.SetAttributes(item.Value.DatumPlaneTags.ToArray(), "DatumPlan", 1);
                PropertyTool.SetAttributes(item.Value.DatumSideTags.ToArray(), "DatumFace", 1);

            }
        }


        /// <summary>
        /// Rebuilds points from the server when IsLoadPoint is set and the fetch succeeds. In every
        /// other case it generates new points. Afterwards it shows any warnings and resets both
        /// flags, so the next call generates points unless IsLoadPoint is set again.
        /// </summary>
        public void UISingleCheckPoint()
        {
            if (this.IsLoadPoint)
            {
                if (this.LoadCheckPointDataFromDataBase())
                {
                    // FastLoadPoints skips the retreat checks, so loaded points keep their stored
                    // data and only the contact collision picks the stylus.
                    this.FastLoadPoints = true;
                    this.CreateLoadCheckPointData();
                }
                else
                {
                    this.CreateCheckPointData(true);
                }
            }
            else
            {
                this.CreateCheckPointData(true);
            }


            if (this.WarningInfos.Count > 0)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Warning, String.Join(Environment.NewLine, this.WarningInfos));
            }
            this.FastLoadPoints = false;
            this.IsLoadPoint = false;
        }

        /// <summary>
        /// Fetches points by the current bill's CheckGuid. A negative result is shown and returns
        /// false, which makes the caller generate points instead. When points exist, the first
        /// point's CheckHeadName becomes the bill's stylus name.
        /// </summary>
        private bool LoadCheckPointDataFromDataBase()
        {
            var checkPointRun = ServerEntrance.GetCheckPoints(this.CurrentPartCheckBill.PartCheckData.CheckGuid, ConfigData.Config.DefaultAutomationServerConfig);
            if (checkPointRun.Result < 0)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(ValvaNia.Utils.ToolsRes.Prompt, NXMessageBox.DialogType.Warning, checkPointRun.ResultInfo);
                return false;
            }

            this.CurrentPartCheckBill.CheckPoints = checkPointRun.Tag;
            if (this.CurrentPartCheckBill.CheckPoints.Count > 0)
            {
                this.CurrentPartCheckBill.Measuring_Needle_Name = this.CurrentPartCheckBill.CheckPoints.FirstOrDefault().CheckHeadName;

            }

            return true;
        }

        /// <summary>
        /// Imports the styluses before the null check of the bill. It then picks the group named on
        /// the bill, resets the WCS and prepares face boxes. Only points with ids from 901 to 912
        /// are rebuilt: ids 909 to 912 go to the plane list and 901 to 908 to the side list,
        /// matching the starting ids used by AddPointToDatumPlane and AddPointToDatumFace.
        /// </summary>
        public void CreateLoadCheckPointData()
        {
            InitCheckPinData();

            if (this.CurrentPartCheckBill == null)
            {
                return;
            }

            this.MainProbeStylus = this.CurrentPartCheckBill.Measuring_Needle_Name;

            SetCurPinGroup();

            //初始化基准面数据
            InitWcsDatumCenterPoint();


            foreach (CheckPoint checkPoint in this.CurrentPartCheckBill.CheckPoints)
            {
                int pId = checkPoint.PointId;
                if (pId < 901 || pId > 912)
                {
                    continue;
                }


                // A point whose Workstation matches no workpiece Name (such as "W2") yields a
                // default pair with a null Value, so the point is skipped.
                this.CurWorkpieceData = this.WorkpieceDatas.Where(w => w.Value.Name == checkPoint.Workstation).FirstOrDefault().Value;
                if (this.CurWorkpieceData == null)
                {
                    continue;
                }
                ViewCheckPoint pointData = new ViewCheckPoint();

                // Copies the stored fields of the loaded CheckPoint into the new view point before
                // its NX geometry is built.
                ReflectionTool.Clone<ViewCheckPoint>(checkPoint, ref pointData);

                this.UpdateViewCheckPointData(pointData);

                if (pId > 908)
                {
                    this.CurWorkpieceData.DatumPlanePoints.Add(pointData);
                }
                else
                {

                    this.CurWorkpieceData.DatumSideFacePoints.Add(pointData);
                }
            }


        }

        /// <summary>
        /// Treats the stored X, Y, Z as WCS coordinates and I, J, K as the direction. The point is
        /// kept even if no stylus fits, because the result of SetCheckPinData is ignored. Then an
        /// NX point is drawn, colored only when the configured color is positive.
        /// </summary>
        private void UpdateViewCheckPointData(ViewCheckPoint point)
        {
            double[] wcsPoint = new double[] { point.X, point.Y, point.Z };
            double[] wcsDir = new double[] { point.I, point.J, point.K };

            point.AbsPoint = CalcTools.GetAbsPoint(wcsPoint);
            point.Direction = wcsDir;

            SetCheckPinData(point);

            Tag pointTag = 0;
            this.ufSession.Curve.CreatePoint(point.AbsPoint, out pointTag);
            int color = PartCheckPointConfig.PointTagColor;
            if (color > 0)
            {
                this.ufSession.Obj.SetColor(pointTag, color);
            }


            point.PointTag = pointTag;
            PointTags.Add(pointTag);
            this.AllCheckPoints.Add(point);
        }
        /// <summary>
        /// Moves the WCS to the computed origin and gathers every datum plane and side face of all
        /// workpieces. Each face is initialised and gets a DetailedBox built with tag 0 in UserTag,
        /// which the Create methods cast back. CurWorkpieceData is left at the last workpiece.
        /// </summary>
        private void InitWcsDatumCenterPoint()
        {
            WcsSetOrigin();

            List<FaceData> faceDatas = new List<FaceData>();
            foreach (var item in this.WorkpieceDatas)
            {
                this.CurWorkpieceData = item.Value;
                faceDatas.AddRange(this.CurWorkpieceData.DatumPlanes);
                faceDatas.AddRange(this.CurWorkpieceData.DatumFacesFront);
                faceDatas.AddRange(this.CurWorkpieceData.DatumFacesBack);
                faceDatas.AddRange(this.CurWorkpieceData.DatumFacesLeft);
                faceDatas.AddRange(this.CurWorkpieceData.DatumFacesRight);
            }
            foreach (FaceData item in faceDatas)
            {
                item.Initrial();
                item.UserTag = new DetailedBox(item.NxTag, 0);
            }
        }

        /// <summary>
        /// Applies the origin that SetWcs stored, with the orientation captured in Analyze.
        /// </summary>
        public void WcsSetOrigin()
        {
            this.DisplayPart.WCS.SetOriginAndMatrix(this.CoordinateReference.OriginalCoordinate, this.CoordinateReference.TempOriginM3);
        }

        /// <summary>
        /// Same as the overload with isDialogLoad set to false.
        /// </summary>
        public void CreateCheckPointData()
        {
            CreateCheckPointData(false);
        }

        /// <summary>
        /// For each workpiece it tries one point on each of the -X, X, -Y and Y side faces, then
        /// one on the datum plane. ExecuteAdd stays on for the whole run, so only each group's main
        /// pin is tried. An exception is shown, ExecuteAdd is still reset afterwards, and
        /// CurWorkpieceData then stays at the failing workpiece.
        /// </summary>
        public void CreateCheckPointData(bool isDialogLoad)
        {
            InitCheckPinData();

            InitWcsDatumCenterPoint();

            this.IsLoadPoint = false;

            ExecuteAdd = true;
            try
            {
                foreach (KeyValuePair<int, WorkpieceData> item in this.WorkpieceDatas)
                {
                    this.CurWorkpieceData = item.Value;
                    var workpieceData = item.Value;

                    this.CreateNX(workpieceData);

                    this.CreateMX(workpieceData);

                    this.CreateNY(workpieceData);

                    this.CreateMY(workpieceData);

                    this.CreateDatumPlan(workpieceData);
                }

                this.CurWorkpieceData = null;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("CreateCheckPointData", NXMessageBox.DialogType.Error, ex.Message);
            }
            ExecuteAdd = false;
        }

        /// <summary>
        /// 自动添加X-点测量点
        /// </summary>
        /// <param name="workpiece"></param>
        private void CreateNX(WorkpieceData workpiece)
        {
            // Uses only the first left face. The point takes the face's WcsPoint X and Y, with Z
            // set to the face box top minus the configured distance. A temporary NX point measures
            // the gap to the face; a gap over 0.1 lowers Z by the gap plus 1.5. Example: top 50
            // and distance 5 give Z 45; a gap of 0.3 then gives 45 minus 1.8, which is 43.2. The
            // point is labelled "-X".
            if (workpiece.DatumFacesLeft.Count < 1)
            {
                return;
            }

            double[] wcsPoint;
            FaceData faceData;
            DetailedBox pdBox;
            double offset;
            double[] xyz;
            Point jugePoint = null;

            double distanceFromDatumPlaneToTopEdge = PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance;
            double distanceFromCheckPointToEdge = PartCheckPointConfig.DatumSideCheckPointToEdgeDistance;

            faceData = workpiece.DatumFacesLeft[0];
            pdBox = (DetailedBox)faceData.UserTag;

            wcsPoint = new double[] { faceData.WcsPoint[0], faceData.WcsPoint[1], pdBox.WcsMaxZ - distanceFromDatumPlaneToTopEdge };
            xyz = CalcTools.GetAbsPoint(wcsPoint);
            jugePoint = Session.GetSession().Parts.Work.Points.CreatePoint(new NXOpen.Point3d(xyz[0], xyz[1], xyz[2]));
            //计算当前点到实体的长度
            offset = CalcTools.GetDist(faceData.NxTag, jugePoint.Tag);

            if (offset > 0.1)//说明基准面倾斜需要往外偏移
            {
                //实体最高边到点高度相应下移动
                offset = offset + 1.5;
                wcsPoint[2] = wcsPoint[2] - offset;
            }

            this.AddPointToDatumFace(wcsPoint, faceData, "-X");
        }

        /// <summary>
        /// 自动添加X+点测量点
        /// </summary>
        /// <param name="workpiece"></param>
        private void CreateMX(WorkpieceData workpiece)
        {
            // Same placement as CreateNX, but it uses the first right face and labels the point
            // "X". A gap over 0.1 lowers Z by the gap plus 1.5.
            if (workpiece.DatumFacesRight.Count < 1)
            {
                return;
            }

            double[] wcsPoint;
            FaceData faceData;
            DetailedBox pdBox;
            double offset;
            double[] xyz;
            Point jugePoint = null;

            double distanceFromDatumPlaneToTopEdge = PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance;
            double distanceFromCheckPointToEdge = PartCheckPointConfig.DatumSideCheckPointToEdgeDistance;

            faceData = workpiece.DatumFacesRight[0];
            pdBox = (DetailedBox)faceData.UserTag;

            wcsPoint = new double[] { faceData.WcsPoint[0], faceData.WcsPoint[1], pdBox.WcsMaxZ - distanceFromDatumPlaneToTopEdge };
            xyz = CalcTools.GetAbsPoint(wcsPoint);
            jugePoint = Session.GetSession().Parts.Work.Points.CreatePoint(new NXOpen.Point3d(xyz[0], xyz[1], xyz[2]));
            //计算当前点到实体的长度
            offset = CalcTools.GetDist(faceData.NxTag, jugePoint.Tag);

            if (offset > 0.1)//说明基准面倾斜需要往外偏移
            {
                //实体最高边到点高度相应下移动
                offset = offset + 1.5;
                wcsPoint[2] = wcsPoint[2] - offset;
            }

            this.AddPointToDatumFace(wcsPoint, faceData, "X");
        }

        /// <summary>
        /// 自动添加Y-点测量点
        /// </summary>
        /// <param name="workpiece"></param>
        private void CreateNY(WorkpieceData workpiece)
        {
            // Placed like CreateNX on the first front face and labelled "-Y". A gap over 0.1 also
            // moves X forward by the same amount: with a gap of 0.5, X increases by 2.0 and Z
            // drops by 2.0.
            if (workpiece.DatumFacesFront.Count < 1)
            {
                return;
            }

            double[] wcsPoint;
            FaceData faceData;
            DetailedBox pdBox;
            double offset;
            double[] xyz;
            Point jugePoint = null;

            double distanceFromDatumPlaneToTopEdge = PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance;
            double distanceFromCheckPointToEdge = PartCheckPointConfig.DatumSideCheckPointToEdgeDistance;

            faceData = workpiece.DatumFacesFront[0];
            pdBox = (DetailedBox)faceData.UserTag;

            wcsPoint = new double[] { faceData.WcsPoint[0], faceData.WcsPoint[1], pdBox.WcsMaxZ - distanceFromDatumPlaneToTopEdge };
            xyz = CalcTools.GetAbsPoint(wcsPoint);
            jugePoint = Session.GetSession().Parts.Work.Points.CreatePoint(new NXOpen.Point3d(xyz[0], xyz[1], xyz[2]));
            //计算当前点到实体的长度
            offset = CalcTools.GetDist(faceData.NxTag, jugePoint.Tag);

            if (offset > 0.1)//说明基准面倾斜需要往外偏移
            {
                //实体最高边到点高度相应下移动
                offset = offset + 1.5;
                wcsPoint[0] = wcsPoint[0] + offset;
                wcsPoint[2] = wcsPoint[2] - offset;
            }

            this.AddPointToDatumFace(wcsPoint, faceData, "-Y");
        }

        /// <summary>
        /// 自动添加Y+点测量点
        /// </summary>
        /// <param name="workpiece"></param>
        private void CreateMY(WorkpieceData workpiece)
        {
            // Same as CreateNY but uses the first back face and labels the point "Y". A gap over
            // 0.1 adds the gap plus 1.5 to X and subtracts it from Z.
            if (workpiece.DatumFacesBack.Count < 1)
            {
                return;
            }

            double[] wcsPoint;
            FaceData faceData;
            DetailedBox pdBox;
            double offset;
            double[] xyz;
            Point jugePoint = null;

            double distanceFromDatumPlaneToTopEdge = PartCheckPointConfig.DatumSideCheckPointToTopEdgeDistance;
            double distanceFromCheckPointToEdge = PartCheckPointConfig.DatumSideCheckPointToEdgeDistance;

            faceData = workpiece.DatumFacesBack[0];
            pdBox = (DetailedBox)faceData.UserTag;

            wcsPoint = new double[] { faceData.WcsPoint[0], faceData.WcsPoint[1], pdBox.WcsMaxZ - distanceFromDatumPlaneToTopEdge };
            xyz = CalcTools.GetAbsPoint(wcsPoint);
            jugePoint = Session.GetSession().Parts.Work.Points.CreatePoint(new NXOpen.Point3d(xyz[0], xyz[1], xyz[2]));
            //计算当前点到实体的长度
            offset = CalcTools.GetDist(faceData.NxTag, jugePoint.Tag);

            if (offset > 0.1)//说明基准面倾斜需要往外偏移
            {
                //实体最高边到点高度相应下移动
                offset = offset + 1.5;
                wcsPoint[0] = wcsPoint[0] + offset;
                wcsPoint[2] = wcsPoint[2] - offset;
            }

            this.AddPointToDatumFace(wcsPoint, faceData, "Y");
        }

        /// <summary>
        /// 自动添加基准面上的点
        /// </summary>
        private void CreateDatumPlan(WorkpieceData workpiece)
        {
            // Acts only when a workpiece has exactly one datum plane. It tries four points inset
            // from the corners of the plane's box at its minimum Z and stops at the first one
            // accepted. Example: box X from 0 to 100, Y from 0 to 60, inset 5 gives a first try at
            // (95, 55). Right corners are labelled "X" and left corners "-X".
            if (workpiece.DatumPlanes.Count < 1)
            {
                return;
            }

            double[] rightTop = null;
            double[] rightBtm = null;
            double[] leftTop = null;
            double[] leftBtm = null;

            FaceData faceData = null;
            DetailedBox pdBox = null;



            double distanceFromCheckPointToEdge = PartCheckPointConfig.DatumPlaneCheckPointToEdgeDistance;
            if (workpiece.DatumPlanes.Count == 1)
            {
                faceData = workpiece.DatumPlanes[0];
                pdBox = (DetailedBox)faceData.UserTag;

                rightTop = new double[] { pdBox.WcsMaxX - distanceFromCheckPointToEdge, pdBox.WcsMaxY - distanceFromCheckPointToEdge, pdBox.WcsMinZ };
                rightBtm = new double[] { pdBox.WcsMaxX - distanceFromCheckPointToEdge, pdBox.WcsMinY + distanceFromCheckPointToEdge, pdBox.WcsMinZ };
                leftTop = new double[] { pdBox.WcsMinX + distanceFromCheckPointToEdge, pdBox.WcsMaxY - distanceFromCheckPointToEdge, pdBox.WcsMinZ };
                leftBtm = new double[] { pdBox.WcsMinX + distanceFromCheckPointToEdge, pdBox.WcsMinY + distanceFromCheckPointToEdge, pdBox.WcsMinZ };

                if (this.AddPointToDatumPlane(rightTop, faceData, "X") != null) return;
                if (this.AddPointToDatumPlane(rightBtm, faceData, "X") != null) return;
                if (this.AddPointToDatumPlane(leftTop, faceData, "-X") != null) return;
                if (this.AddPointToDatumPlane(leftBtm, faceData, "-X") != null) return;


            }

        }

        /// <summary>
        /// Uploads according to the UpLoad property.
        /// </summary>
        public void SaveCheckPointToFile()
        {
            SaveCheckPointToFile(this.UpLoad);
        }

        /// <summary>
        /// Deletes the drawn points and stylus bodies first, so the next point build imports the
        /// styluses again. It then builds a new packet for PartId and removes any bill of the same
        /// CheckType. A new bill is made with a fresh Guid, a 400 by 400 top-view screenshot,
        /// drawing attachments and copies of every point. The packet is saved locally and uploaded
        /// only when upload is true.
        /// </summary>
        public void SaveCheckPointToFile(bool upload)
        {
            this.DelPointFromPare();

            PartCheckDataPacket partCheckData = null;
            if (partCheckData == null)
            {
                partCheckData = new PartCheckDataPacket()
                {
                    Part_ID = this.PartId,
                    CreateAt = DateTime.Now
                };
            }

            List<string> workŝstations = new List<string>();
            foreach (var item in this.WorkpieceDatas)
            {
                workŝstations.Add(item.Value.CheckPointCenterType.ToString());
            }
            //删除已生成的CMM保存
            partCheckData.PartCheckBills.Remove(partCheckData.PartCheckBills.Where(a => a.PartCheckData.CheckType == this.CheckType).FirstOrDefault());
            // Joins each workpiece's CheckPointCenterType with commas, for example "A,B" for two
            // workpieces.
            partCheckData.CheckPointCenters = string.Join(",", workŝstations);

            PartCheckData curPartCheckData = new PartCheckData()
            {
                MouldId = this.MouldId,
                PartId = this.PartId,
                CreateAt = DateTime.Now,
                CheckType = this.CheckType,
                CheckGuid = Guid.NewGuid().ToString(),
                CheckPointCenterType = partCheckData.CheckPointCenters,
                CoordinateReferencePosition = this.OrderConfig.CoordinateReferencePositionType.ToString(),
                Creater = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName,
                DataType = this.OrderConfig.PartCheckType.ToString(),
                IsBottomZero = true,
                PartHeight = (decimal)this.PartBodyBox.WcsHeight,
                PartMaxZ = (decimal)this.PartBodyBox.WcsMaxZ,
                PositioningType = "Manual",
                TrayConfig = this.GetPartCheckOrderConfig()
            };


            // The stylus name comes from the current group and is null when no group is selected.
            PartCheckBill curPartCheckBill = new PartCheckBill()
            {
                PartCheckData = curPartCheckData,
                WorkDate = DateTime.Now,
                CreatorName = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName,
                Measuring_Needle_Name = this.CurCheckPinGroup?.Main_Probe_Stylus_Name,
                ImagePath = $"Files\\ElectrodeImage\\{this.OrderNo}.png",
            };

            NxScreenImage screenImage = new NxScreenImage(400, 400);
            screenImage.ModelingScreen("Top");
            FileContent fileContent = new FileContent(this.OrderNo + ".png", screenImage.ImageData, DateTime.Now);
            fileContent.RelatedID = this.MouldId;
            fileContent.FileInformationType = FileInformationTypeEnum.TopView;
            // A file that LocalFileManager could not read comes back null and is left off the
            // bill.
            if (!(fileContent is null))
            {
                curPartCheckBill.FileDatas.Add(fileContent);
            }



            //生成图纸并附加到检测单
            this.InitDrawingData();
            foreach (string file in this.DrawingData.LocalAnnexFiles)
            {
                FileContent fileContentNew = LocalFileManager.GetFileContent(file, this.MouldId, FileInformationTypeEnum.ElectrodeManufacturingAppendix);
                if (!(fileContentNew is null))
                {
                    curPartCheckBill.FileDatas.Add(fileContentNew);
                }
            }

            List<CheckPoint> allCheckPoints = new List<CheckPoint>();
            foreach (var item in this.WorkpieceDatas)
            {
                allCheckPoints.AddRange(item.Value.DatumSideFacePoints);
                allCheckPoints.AddRange(item.Value.DatumPlanePoints);
            }

            // Ties each point to the new CheckGuid and the current CheckType before the points are
            // copied into plain CheckPoint objects.
            foreach (var item in allCheckPoints)
            {
                item.ElectrodeId = curPartCheckData.CheckGuid;
                item.CreateAt = DateTime.Now;
                item.Creater = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                item.CheckCraftType = this.CheckType;
                item.IsWithoutFixture = curPartCheckBill.IsWithoutFixture;
            }
            List<CheckPoint> chlist = new List<CheckPoint>();
            ReflectionTool.Clones(allCheckPoints, ref chlist);
            curPartCheckBill.CheckPoints = chlist;

            // Becomes the bill that later loads and ReadTrayConfig use.
            this.CurrentPartCheckBill = curPartCheckBill;


            partCheckData.PartCheckBills.Add(curPartCheckBill);


            LocalFileManager.SaveNxFacePartPointData(partCheckData);

            if (upload)
            {
                var uploadManager = new UploadManager();
                var uploadData = new UploadData();
                uploadData.PartCheckDataPackets = new List<PartCheckDataPacket>() { partCheckData };
                uploadManager.UploadBills(uploadData);
            }

        }

        /// <summary>
        /// Writes the workpiece numbers into OrderConfig, then serialises the whole configuration
        /// to JSON. The result is stored as TrayConfig and read back by ReadTrayConfig.
        /// </summary>
        private string GetPartCheckOrderConfig()
        {
            this.OrderConfig.WorkPieceIds = this.WorkpieceDatas.Select(w => w.Value.Number).ToList();

            return GalnoZo.Utils.JsonHelper.ToJSON(this.OrderConfig);
        }

        /// <summary>
        /// Returns false when there is no current bill. When the stored JSON deserialises to null,
        /// OrderConfig is replaced with new defaults and the method also returns false.
        /// </summary>
        public bool ReadTrayConfig()
        {
            if (this.CurrentPartCheckBill == null) return false;

            OrderConfigData config = GalnoZo.Utils.JsonHelper.FromJSON<OrderConfigData>(this.CurrentPartCheckBill.PartCheckData.TrayConfig);

            if (config == null)
            {
                this.OrderConfig = new OrderConfigData();
                return false;
            }

            this.OrderConfig = config;
            return true;
        }


        /// <summary>
        /// When uploading is enabled, it fetches the existing check data for PartId and adds an
        /// order name for each CheckType, then picks a free CMM name. A failed fetch is silent.
        /// Repeated calls add the names again, which only matters for name comparison in
        /// InitOrderType.
        /// </summary>
        public void OpenCheckPointFromFile()
        {
            if (ConfigData.Config.UploadElectrodeData)
            {
                var checkdataRun = ServerEntrance.GetPartCheckDatas(this.PartId, ConfigData.Config.DefaultAutomationServerConfig);
                if (checkdataRun.Result >= 0)
                {
                    this.PartCheckDatas = checkdataRun.Tag;
                    foreach (PartCheckData item in this.PartCheckDatas)
                    {
                        this.PartCheckDataOrders.Add(new PartCheckDataOrder(item.CheckType, ""));
                    }
                }

            }


            this.InitOrderCmm();
        }

        /// <summary>
        /// Creates drawing data for this object and runs the drawing helper; SaveCheckPointToFile
        /// then attaches the files in DrawingData.LocalAnnexFiles.
        /// </summary>
        private void InitDrawingData()
        {
            this.DrawingData = new PartCheckPointDrawingData(this);
            PartCheckPointDrawingHelper drawingHelper = new PartCheckPointDrawingHelper(DrawingData);
            drawingHelper.GoToDrawing();
        }

        /// <summary>
        /// Does nothing once groups exist; DelPointFromPare clears them, which forces a new import.
        /// The template path is the base parent path joined directly with TemplateName. It is
        /// imported with an identity matrix, zero origin and scale 1. An import error is shown and
        /// leaves the groups empty, so no stylus can be assigned.
        /// </summary>
        private void InitCheckPinData()
        {

            if (this.CheckPinGroups.Count > 0)
            {
                return;
            }

            //导入测针体模板
            string templetPath = PubTools.GetBaseParentPath() + this.PartCheckPointConfig.TemplateName;

            NXOpen.UF.ImportPartModes import_modes = default(NXOpen.UF.ImportPartModes);
            import_modes.layer_mode = 1;
            Tag importPartTag;

            try
            {
                this.ufSession.Part.Import(templetPath, ref import_modes, new double[] { 1, 0, 0, 0, 1, 0, 0, 0, 1 }, new double[] { 0, 0, 0 }, 1.0, out importPartTag);

                this.InitCheckPinDatas();
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("InitCheckPinDatas ", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Scans every body of the display part on layer 210 or above that has a head name and a
        /// marked sphere face, and groups them by head name. A "Z" body becomes its group's
        /// MainCheckPin, the last one winning. The first "-Z" body is added to every group that has
        /// no "-Z" list. Example: heads A with Z and X bodies, plus head C with a -Z body, give
        /// groups A and C, and A gains C's -Z pin.
        /// </summary>
        private void InitCheckPinDatas()
        {
            CheckPinData main_checkPin = null;

            NXOpen.Part nxpart = DisplayPart;
            Body[] bodies = nxpart.Bodies.ToArray();
            foreach (Body bodyEntity in bodies)
            {
                if (bodyEntity.Layer < 210)
                {
                    continue;
                }
                CheckPinAttribute pinBodyAttribute = PropertyTool.GetProperty<CheckPinAttribute>(bodyEntity);

                string pinName = pinBodyAttribute.Check_Head_Name;

                if (String.IsNullOrEmpty(pinName))
                {
                    continue;
                }

                CheckPinData checkData = new CheckPinData()
                {
                    PinBody = bodyEntity,
                    PinBodyAttribute = pinBodyAttribute,

                };
                if (!this.AllCheckPinNames.Contains(pinName) && checkData.PinBodyAttribute.Use_Direction != "-Z")
                {
                    this.AllCheckPinNames.Add(pinName);
                }

                if (this.InitSphereInfo(checkData))
                {
                    if (main_checkPin == null && checkData.PinBodyAttribute.Use_Direction == "-Z")
                    {
                        main_checkPin = checkData;
                    }
                    this.AllCheckPinDatas.Add(checkData);
                }
            }

            Dictionary<string, CheckPinGroup> keyPairs = new Dictionary<string, CheckPinGroup>();
            foreach (CheckPinData item in this.AllCheckPinDatas)
            {

                string groupKey = item.PinBodyAttribute.Check_Head_Name ;
                CheckPinGroup curGroup = null;
                if (!keyPairs.ContainsKey(groupKey))
                {
                    curGroup = new CheckPinGroup() { Main_Probe_Stylus_Name = groupKey };
                    keyPairs.Add(groupKey, curGroup);
                    this.CheckPinGroups.Add(curGroup);
                }
                curGroup = keyPairs[groupKey];
                string direction = item.PinBodyAttribute.Use_Direction ;

                if (direction == "Z")
                {
                    curGroup.MainCheckPin = item;
                }
                if (!curGroup.CheckPins.ContainsKey(direction))
                {
                    curGroup.CheckPins.Add(direction, new List<CheckPinData> { item });
                }
                else
                {
                    curGroup.CheckPins[direction].Add(item);
                }
            }

            if (main_checkPin != null)
            {
                string direction = main_checkPin.PinBodyAttribute.Use_Direction;
                foreach (CheckPinGroup group in this.CheckPinGroups)
                {
                    if (!group.CheckPins.ContainsKey(direction))
                    {
                        group.CheckPins.Add(direction, new List<CheckPinData> { main_checkPin });
                    }
                }
            }

            this.SetCurPinGroup();
        }

        /// <summary>
        /// Takes the first spherical face marked "PinSphere" as the stylus ball and refreshes the
        /// stored centre from it. Without such a face a warning is added and the body is dropped.
        /// </summary>
        private bool InitSphereInfo(CheckPinData checkPinData)
        {
            List<Face> faceTagEntitys = checkPinData.PinBody.GetFaces().ToList();

            //先找到小球面                
            foreach (var faceEntity in faceTagEntitys)
            {
                if (faceEntity.SolidFaceType != NXOpen.Face.FaceType.Spherical)//非球面
                {
                    continue;
                }


                if (!PropertyTool.CheckPropertyExist(faceEntity, "PinSphere"))
                {
                    continue;
                }

                checkPinData.CheckPinSphereFaceTag = faceEntity.Tag;
                //恢复测针坐标
                checkPinData.RestCenterPoint();

                return true;
            }

            this.WarningInfos.Add(String.Format($"获取不到测针体{checkPinData.PinBody.Name}的圆球坐标"));
            return false;
        }

        /// <summary>
        /// Fills an empty MainProbeStylus from the template default. It then picks the group with
        /// that head name, otherwise the first group, and null only when no group exists.
        /// </summary>
        public void SetCurPinGroup()
        {
            if (String.IsNullOrEmpty(this.MainProbeStylus))
            {
                this.MainProbeStylus = PartCheckPointConfig.DefaultProbeStylus;
            }

            CheckPinGroup hasGroupKey = this.CheckPinGroups.Where(w => w.Main_Probe_Stylus_Name == this.MainProbeStylus).FirstOrDefault();

            if (hasGroupKey != null)
            {
                this.CurCheckPinGroup = hasGroupKey;
            }
            else
            {
                this.CurCheckPinGroup = this.CheckPinGroups.FirstOrDefault();
            }
        }

        /// <summary>
        /// 给点赋上测针体
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool SetCheckPinData(ViewCheckPoint point)
        {
            // Without a selected group no stylus can be given, and GetPointData then drops the
            // point.
            if (this.CurCheckPinGroup == null)
            {
                return false;
            }

            var mainPin = this.CurCheckPinGroup.MainCheckPin;
            //先判断单Z测针是否可以使用
            bool isBad = this.CheckInterference(point, mainPin);
            if (!isBad)
            {
                point.CheckPin = mainPin;
                return true;
            }

            // During automatic generation, points the main pin cannot reach are rejected instead
            // of being given another stylus.
            if (this.ExecuteAdd)
            {
                return false;
            }

            if (this.CurCheckPinGroup.CheckPins.ContainsKey(point.DirectionName))
            {
                //找点合理的测针体
                List<CheckPinData> sortCheckPins = new List<CheckPinData>();
                sortCheckPins.AddRange(this.CurCheckPinGroup.CheckPins[point.DirectionName]);

                // For a "Z" point, the horizontal lists matching the larger of the X and Y
                // direction components are added. Direction (0.8, -0.3, 0.5) adds only the "X"
                // list. For (0, 0, 1) the Y branch runs with Y equal to 0, so neither test fires
                // and every list other than Z and -Z is added.
                if (point.DirectionName == "Z")
                {
                    foreach (var item in this.CurCheckPinGroup.CheckPins)
                    {
                        if (item.Key.Trim() == "Z" || item.Key.Trim() == "-Z")
                        {
                            continue;
                        }

                        if (Math.Abs(point.Direction[0]) > Math.Abs(point.Direction[1]))
                        {
                            if ( point.Direction[0] > 0 && item.Key.Trim() != "X" ) 
                            {
                                continue;
                            }
                            if (point.Direction[0] < 0 && item.Key.Trim() != "-X")
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (point.Direction[1] > 0 && item.Key.Trim() != "Y")
                            {
                                continue;
                            }
                            if (point.Direction[1] < 0 && item.Key.Trim() != "-Y")
                            {
                                continue;
                            }
                        }

                        
                        sortCheckPins.AddRange(item.Value);
                    }

                }
                // Candidates are tried in the order set by CheckPinCompare, and the first one
                // without interference is assigned.
                CheckPinCompare cp = new CheckPinCompare() ;
                sortCheckPins.Sort(cp);
                for (int i = 0; i < sortCheckPins.Count; i++)
                {
                    mainPin = sortCheckPins[i];
                    isBad = this.CheckInterference(point, mainPin);
                    if (!isBad)
                    {
                        point.CheckPin = mainPin;
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Uses the template's retreat distance, falling back to the global part template default
        /// when it is under 0.1.
        /// </summary>
        private bool CheckInterference(ViewCheckPoint Point, CheckPinData cp)
        {
            decimal defaultRetreat = (decimal)PartCheckPointConfig.DefaultRetreatDistance;
            if (defaultRetreat < 0.1m)
            {
                defaultRetreat = (decimal)ConfigData.Config.DefaultPartCheckPointTemplateConfig.DefaultRetreatDistance;
            }
            return this.CheckInterference(Point, cp, defaultRetreat);
        }

        /// <summary>
        /// True means interference, or that no pin was given. The pin is moved into contact with
        /// the point and checked against each body of the current workpiece, stopping at the first
        /// hit. CurWorkpieceData must not be null here.
        /// </summary>
        public bool CheckInterference(ViewCheckPoint pointData, CheckPinData pinData, decimal retreatDistance)
        {
            if (pinData == null)
            {
                return true;
            }
            this.MoveCheckPin(pointData, pinData);

            //检测与工件是否干涉

            foreach (var wptag in CurWorkpieceData.WorkpieceObjects)
            {
                if (EachPointChangePin(pointData, pinData, retreatDistance, wptag.Tag))
                {
                    return true;
                }

            }


            return false;
        }

        /// <summary>
        /// First checks the stylus in contact position against the body. Fast loads stop there.
        /// Otherwise the retreat is taken from the point when loading, or stored on it when
        /// generating, and any value under 0.1 falls back to the electrode template default. Then
        /// come three more checks: an approach cylinder along the direction, a cylinder of length
        /// 200 at the retreated ball centre, and the stylus body in retreat position.
        /// </summary>
        private bool EachPointChangePin(ViewCheckPoint pointData, CheckPinData pinData, Decimal retreatDistance, Tag wptag)
        {

            if (this.CheckRubbingSurfaceChange(wptag, pinData.PinBody.Tag))
            {
                return true;
            }

            if (this.FastLoadPoints)
            {
                return false;
            }

            if (IsLoadPoint)
            {
                retreatDistance = (decimal)pointData.RetreatDistance;
            }
            else
            {
                pointData.RetreatDistance = (double)retreatDistance;
            }

            if (retreatDistance < 0.1m)
            {
                retreatDistance = (decimal)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.DefaultRetreatDistance;
            }


            Tag pointTarget = 0;

            try
            {
                // Twice the pin radius: the approach cylinder is only checked when the retreat is
                // longer than this. Example: radius 1.5 and retreat 5 give 3, so the cylinder is
                // built.
                double PinRadius = pinData.PinBodyAttribute.Check_Pin_Radius * 2;

                if (retreatDistance > (decimal)PinRadius)
                {
                    pointTarget = this.CreateUseDirectionPinTarget(pointData, pinData, (double)retreatDistance);
                    if (this.CheckRubbingSurfaceChange(wptag, pointTarget))
                    {
                        return true;
                    }

                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("CheckInterference", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                if (pointTarget != 0)
                {
                    this.ufSession.Obj.DeleteObject(pointTarget);
                }
            }
            // The stylus body is left at the retreat position; the next MoveCheckPin moves it
            // again from its current ball centre.
            this.MoveCheckPinToRetreatPosition(pointData, pinData, (double)retreatDistance);

            //检测沿着Y伸长，那么单摇头的位置是否可以强制干涉
            pointTarget = this.CreateAlongYPinTaget(pointData, pinData);
            try
            {
                if (this.CheckRubbingSurfaceChange(wptag, pointTarget))
                {
                    return true;
                }

                if (this.CheckRubbingSurfaceChange(wptag, pinData.PinBody.Tag))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("CheckInterference", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                if (pointTarget != 0)
                {
                    this.ufSession.Obj.DeleteObject(pointTarget);
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the Open C body interference check with one tool body. Only result code 1 counts as
        /// interference.
        /// </summary>
        private Boolean CheckRubbingSurfaceChange(Tag target, Tag tool)
        {
            int[] reval = new int[1];
            this.ufSession.Modl.CheckInterference(target, 1, new Tag[] { tool }, reval);
            if (reval[0] == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 把测针体移到点位置
        /// </summary>
        /// <param name="pointData"></param>
        /// <param name="pinData"></param>
        public bool MoveCheckPin(ViewCheckPoint pointData, CheckPinData pinData)
        {
            //把点搬到球中心，然后让球移动到测针中心，最后进权延申方向。
            //先把球心坐标搬过来
            double[] targetPoint = CalcTools.GetWCSPoint(pinData.CurSpherePoint);
            //测针体基圆，先移动到点位置，然后沿袭着方向移动半个直径
            double[] pinBasePoint = GetNewPoint(pointData.WcsPoint, pointData.Direction, pinData.PinBodyAttribute.Check_Pin_Radius);

            // The ball centre is moved to the point plus the direction times the pin radius.
            // Example: point (10, 0, 5), direction (1, 0, 0), radius 1 puts the centre at (11, 0,
            // 5). The stored centre is refreshed so the next move starts from there, and false is
            // returned when the move yields null.
            var pinbody = BodyTools.MoveBodytag(pinData.PinBody.Tag, targetPoint, pinBasePoint);

            if (pinbody != null)
            {
                pinData.RestCenterPoint();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 把测针体移除加工面， 目的不干涉
        /// </summary>
        /// <param name="pointData"></param>
        /// <param name="pinData"></param>
        private void MoveCheckPinToRetreatPosition(ViewCheckPoint pointData, CheckPinData pinData, double retreat)
        {
            //从测针体的初试位置开始计算点
            double[] targetPoint = CalcTools.GetWCSPoint(pinData.CurSpherePoint);

            //测针体基圆，先移动到点位置，然后沿袭着方向移动半个直径          
            double[] pinBasePoint = GetNewPoint(pointData.WcsPoint, pointData.Direction, pinData.PinBodyAttribute.Check_Pin_Radius + retreat);

            // Like MoveCheckPin, but offset by the radius plus the retreat: radius 1 and retreat 3
            // put the ball centre 4 along the direction.
            var pinbody = BodyTools.MoveBodytag(pinData.PinBody.Tag, targetPoint, pinBasePoint);

            if (pinbody != null)
            {
                pinData.RestCenterPoint();
            }
        }

        /// <summary>
        /// Builds a cylinder at the current ball centre with size twice the radius plus 0.2 and
        /// length 200, without passing a direction. The caller deletes it after the check.
        /// </summary>
        private Tag CreateAlongYPinTaget(ViewCheckPoint pointData, CheckPinData pinData)
        {
            double retreat = 0.2;
            double[] targetPoint = CalcTools.GetWCSPoint(pinData.CurSpherePoint);

            return BodyTools.CreateCylinder(targetPoint, pinData.PinBodyAttribute.Check_Pin_Radius * 2 + retreat, 200);
        }

        /// <summary>
        /// Builds a cylinder at the current ball centre along the point's direction, with size
        /// twice the radius plus 0.1 and the retreat as length. The caller deletes it after the
        /// check.
        /// </summary>
        private Tag CreateUseDirectionPinTarget(ViewCheckPoint pointData, CheckPinData pinData, double retreat)
        {
            double retreat2 = 0.1;
            double[] targetPoint = CalcTools.GetWCSPoint(pinData.CurSpherePoint);
            return BodyTools.CreateCylinder(targetPoint, pinData.PinBodyAttribute.Check_Pin_Radius * 2 + retreat2, retreat, pointData.Direction);
        }


        /// <summary>
        /// Adds dir times retreat to each coordinate; dir is used as given, without normalising.
        /// </summary>
        private double[] GetNewPoint(double[] point, double[] dir, double retreat)
        {
            return new double[] { point[0] + dir[0] * retreat, point[1] + dir[1] * retreat, point[2] + dir[2] * retreat };
        }
        /// <summary>
        /// Rejects a point whose lowest stylus reach, Z minus the pin radius minus 0.1, lies below
        /// the part's bottom. Example: Z 2 and radius 1.5 give 0.4, which is kept over a bottom at
        /// 0 but removed over a bottom at 1. DelPoint is needed because GetPointData has already
        /// drawn and registered the point. Accepted points get the lowest free id from 901.
        /// </summary>
        public ViewCheckPoint AddPointToDatumFace(double[] wcsPoint, FaceData faceData, string directionName)
        {
            //验证点是否在平面上            
            ViewCheckPoint point = this.GetPointData(wcsPoint, faceData.Direction, faceData, directionName);
            if (point == null)
            {
                return null;
            }
            //验证点最安全高度是否低于实体底面高度

            double pointMinZ = point.Z - point.CheckPinRadius - 0.1;

            if (pointMinZ < this.PartBodyBox.WcsMinZ)
            {
                this.DelPoint(point);
                return null;
            }

            point.PointId = this.GetRightPointID(901, 1200, CurWorkpieceData.DatumSideFacePoints);
            point.IsOffsetSparkGap = false;
            CurWorkpieceData.DatumSideFacePoints.Add(point);

            return point;
        }


        /// <summary>
        /// Unlike side points there is no height check, and ids start at 909 in the workpiece's
        /// plane list.
        /// </summary>
        public ViewCheckPoint AddPointToDatumPlane(double[] wcsPoint, FaceData faceData, string dir)
        {
            ViewCheckPoint point = this.GetPointData(wcsPoint, faceData.Direction, faceData, dir);
            if (point == null)
            {
                return null;
            }


            point.PointId = this.GetRightPointID(909, 1200, CurWorkpieceData.DatumPlanePoints);
            point.IsOffsetSparkGap = false;
            CurWorkpieceData.DatumPlanePoints.Add(point);

            return point;
        }

        /// <summary>
        /// Measures the gap from a temporary point to the face and drops the point when the gap is
        /// over 0.01. "-Z" points and points with no usable stylus are also dropped. An accepted
        /// point gets the tolerances, a coloured NX point, an entry in the global lists, an
        /// optional angle warning and the current workpiece name as Workstation. Its PointId of 1
        /// is replaced by the caller.
        /// </summary>
        private ViewCheckPoint GetPointData(double[] wcsPoint, double[] wcsDir, FaceData faceData, string directionName)
        {
            double[] absPoint = CalcTools.GetAbsPoint(wcsPoint);

            NXOpen.Point jugePoint = Session.GetSession().Parts.Work.Points.CreatePoint(new NXOpen.Point3d(absPoint[0], absPoint[1], absPoint[2]));

            //计算当前点到实体的长度
            double offset = CalcTools.GetDist(faceData.NxTag, jugePoint.Tag);
            this.ufSession.Obj.DeleteObject(jugePoint.Tag);

            if (offset > 0.01)
            {
                return null;
            }


            ViewCheckPoint pointData = new ViewCheckPoint();

            pointData.PointId = 1;
            pointData.Face = faceData;
            pointData.AbsPoint = absPoint;
            pointData.Direction = wcsDir;
            pointData.DirectionName = directionName;

            if (directionName == "-Z")
            {
                return null;
            }

            if (!SetCheckPinData(pointData))
            {
                return null;
            }

            pointData.ToleranceMax = this.UpperTolerance;
            pointData.ToleranceMin = this.LowerTolerance;


            Tag pointTag = 0;
            this.ufSession.Curve.CreatePoint(pointData.AbsPoint, out pointTag);
            int color = PartCheckPointConfig.PointTagColor;
            if (color > 0)
            {
                this.ufSession.Obj.SetColor(pointTag, color);
            }
            pointData.PointTag = pointTag;
            PointTags.Add(pointTag);
            this.AllCheckPoints.Add(pointData);


            this.SetAngleCheckPin(pointData);


            pointData.IsOffsetSparkGap = false;
            pointData.Workstation = CurWorkpieceData.Name;

            return pointData;
        }

        /// <summary>
        /// Adds a warning only when the template asks for rotation prompts and the assigned stylus
        /// has an A angle above 0. The head name fills two format slots.
        /// </summary>
        private void SetAngleCheckPin(ViewCheckPoint pointData)
        {
            if (!this.PartCheckPointConfig.IsMeasuringNeedleRotationAnglePromptInformation)
            {
                return;
            }

            if (pointData.CheckPin != null && pointData.CheckPin.PinBodyAttribute.Check_Pin_Angle_A > 0)
            {
                string msg = string.Format(ValvaNia.Utils.ToolsRes.Number_Measuring_needle_Rotation_angle, pointData.PointIDName, pointData.CheckPin.PinBodyAttribute.Check_Head_Name, pointData.CheckPin.PinBodyAttribute.Check_Head_Name, pointData.CheckPin.PinBodyAttribute.Check_Pin_Angle_A);
                this.WarningInfos.Add(msg);
            }
        }

        /// <summary>
        /// Returns the smallest id in the range that no point in the list uses. Existing 901, 902
        /// and 904 give 903. When every id is taken it returns endIndex even though that id is in
        /// use.
        /// </summary>
        private int GetRightPointID(int startIndex, int endIndex, List<ViewCheckPoint> points)
        {
            bool checkId = false;
            int reint = 0;
            for (int i = startIndex; i <= endIndex; i++)
            {
                reint = i;
                checkId = false;
                foreach (ViewCheckPoint p in points)
                {
                    if (p.PointId == i)
                    {
                        checkId = true;
                        break;
                    }
                }

                if (checkId == false)
                {
                    return reint;
                }

            }
            return reint;

        }

        /// <summary>
        /// Stops at the first workpiece whose own check fails and copies its prompt.
        /// </summary>
        public bool CheckDatumPointData()
        {
            foreach (var item in this.WorkpieceDatas)
            {

                if (!item.Value.CheckDatumPointData())
                {
                    this.PromptInfoation = item.Value.PromptInfoation;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Removes the point from every workpiece list and the global lists, remembers its tag in
        /// pointDelTags and deletes the NX point.
        /// </summary>
        public void DelPoint(ViewCheckPoint pointData)
        {
            foreach (var item in this.WorkpieceDatas)
            {
                item.Value.DatumSideFacePoints.Remove(pointData);
                item.Value.DatumPlanePoints.Remove(pointData);
            }
            this.AllCheckPoints.Remove(pointData);

            PointTags.Remove(pointData.PointTag);
            this.pointDelTags.Add(pointData.PointTag);

            this.ufSession.Obj.DeleteObject(pointData.PointTag);
        }


        /// <summary>
        /// 每次执行工序都需要删除
        /// </summary>
        private void DelPointFromPare()
        {
            // Each delete has its own try block, so tags that are already gone, such as points
            // removed by DelPoint, do not stop the rest.
            foreach (Tag tagValue in PointTags)
            {
                try
                {
                    this.ufSession.Obj.DeleteObject(tagValue);
                }
                catch (Exception)
                {
                }
            }

            foreach (Tag tagValue in this.pointDelTags)
            {
                try
                {
                    this.ufSession.Obj.DeleteObject(tagValue);
                }
                catch (Exception)
                {
                }
            }

            foreach (var item in this.AllCheckPinDatas)
            {
                try
                {
                    this.ufSession.Obj.DeleteObject(item.PinBody.Tag);
                }
                catch (Exception)
                {
                }                
            }



            // The groups are cleared here, so InitCheckPinData re-imports pins after this runs.
            PointTags.Clear();
            this.AllCheckPinDatas.Clear();
            this.CheckPinGroups.Clear();
        }

        /// <summary>
        /// 释放内存占用
        /// </summary>
        public void Destroy()
        {

            // Restores the original work view and part state when Analyze created the snapshot. It
            // then removes points and stylus bodies through DelPointFromPare, and finally deletes
            // the PMI tags.
            if (this.OriginalPartState != null)
            {
                this.OriginalPartState.ToOrigianWorkView();
                this.OriginalPartState.ToOrigianlState();
            }
            UFSession ufsession = NXOpen.UF.UFSession.GetUFSession();
            this.DelPointFromPare();

            foreach (Tag checkPin in PmiTags)
            {
                try
                {
                    ufsession.Obj.DeleteObject(checkPin);
                }
                catch (Exception)
                {
                }
            }

            PmiTags.Clear();
        }
    }
}
