/*
 * Gathers electrode bodies from the NX work part and groups them by their electrode ID attribute,
 * and holds the per-electrode data the rest of the tool reads. ElectrodeBodyClass takes either the
 * current selection or, when nothing is selected, every electrode body owned directly by the work
 * part. It then builds a dictionary of ID to bodies, or, through GetAllElectrodes, a list of
 * ElectrodeleBodyData made by sorting single bodies by ID and cutting the sorted run wherever the
 * ID changes. ElectrodeInfoData loads the electrode's part path, coordinates, graphic, check
 * points, program bills and preview picture through LocalFileManager on first read and caches them
 * in private fields.
 */
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeBodyClass
    {
        /// <summary>
        /// When true, GetElectrodeBodysDics groups only among the collected bodies and always
        /// requires the seed body's layer, whatever IsSameLayer says.
        /// </summary>
        public bool IsSelectEleNumberDraw { get; set; } = false;
        /// <summary>
        /// Read only by GetIdenticalBody; when true, a group keeps only bodies on the same layer as
        /// its first body.
        /// </summary>
        public bool IsSameLayer { get; set; } = true;
        /// <summary>
        /// With no selection, blanked bodies are skipped as well; with a selection, this turns on
        /// the inactive-layer check for the selected bodies.
        /// </summary>
        public bool IsSelectVisible { get; set; } = false;
        /// <summary>
        /// Kept for the layer status queries in GetEleBodys.
        /// </summary>
        UFSession ufs { get; set; } = UFSession.GetUFSession();
        public ElectrodeBodyClass()
        {
        }
        /// <summary>
        /// The first body seen with an ID seeds its group, and later bodies with that ID are
        /// skipped because the key already exists. In the selection branch the group stays on the
        /// seed's layer, so if E1 bodies sit on layers 10 and 20 and a layer-10 body comes first,
        /// the key E1 holds only the layer-10 bodies.
        /// </summary>
        public Dictionary<string, List<Body>> GetElectrodeBodysDics()
        {
            Dictionary<string, List<Body>> dics = new Dictionary<string, List<Body>>();
            List<Body> Eles = GetEleBodys();
            if (IsSelectEleNumberDraw)
            {

                foreach (Body tc in Eles)
                {
                    string eleid = GetElectrodeId(tc);
                    if (!dics.ContainsKey(eleid))
                    {
                        // Matches only within Eles, so unselected bodies never join a group here.
                        dics.Add(eleid, GetSelectIdenticalBody(tc, eleid, Eles));
                    }
                }
            }
            else
            {
                foreach (Body tc in Eles)
                {
                    string eleid = GetElectrodeId(tc);

                    // Only this branch drops bodies whose ID is null or empty.
                    if (string.IsNullOrEmpty(eleid))
                    {
                        continue;
                    }


                    if (!dics.ContainsKey(eleid))
                    {
                        // Scans every body of the work part, not just Eles, and may name matching
                        // bodies as a side effect.
                        dics.Add(eleid, GetIdenticalBody(tc, eleid));
                    }
                }
            }
            return dics;

        }
        /// <summary>
        /// 获取工作部件选中电极
        /// </summary>
        /// <returns></returns>
        List<Body> GetEleBodys()
        {
            // The selection count picks the mode: zero means every electrode in the work part,
            // otherwise only the selected objects.
            int selectCount = UI.GetUI().SelectionManager.GetNumSelectedObjects();
            List<Body> EleBodys = new List<Body>();
            //选中数量为0，获取全部电极
            if (selectCount < 1)
            {
                foreach (var item in Session.GetSession().Parts.Work.Bodies.ToArray())
                {
                    if (!PropertyTool.IsElectrode(item))
                    {
                        continue;
                    }
                    ufs.Layer.AskStatus(item.Layer, out int LayerState);
                    // Bodies on inactive layers are always dropped; blanked bodies are dropped
                    // only when IsSelectVisible is set.
                    if (LayerState == UFConstants.UF_LAYER_INACTIVE_LAYER || (IsSelectVisible && item.IsBlanked))
                    {
                        continue;
                    }
                    // Bodies belonging to component occurrences are left out, so only bodies owned
                    // by the work part itself are kept.
                    if (item.OwningComponent != null)
                    {
                        continue;
                    }
                    EleBodys.Add(item);
                }
                return EleBodys;
            }
            //获取选中电极
            for (int a = 0; a < selectCount; a++)
            {
                TaggedObject selectedObject = UI.GetUI().SelectionManager.GetSelectedTaggedObject(a);
                Tag selectedTag = selectedObject.Tag;
                NXOpen.Features.Brep brep = null;
                // Selecting a Brep feature counts as selecting its first body, so both selectedObject and
                // selectedTag are switched to that body before the electrode test.
                if (selectedObject is NXOpen.Features.Brep)
                {
                    brep = selectedObject as NXOpen.Features.Brep;
                    var bodys = brep.GetBodies();
                    if (bodys != null && bodys.Length > 0)
                    {
                        selectedTag = bodys[0].Tag;
                        selectedObject = bodys[0];
                    }
                }

                // The electrode test runs after the Brep swap, so a selected Brep passes or fails
                // on its first body's attributes.
                if (!PropertyTool.IsElectrode(selectedTag))
                {
                    continue;
                }
                // Components and any other non-body objects are dropped even when they carry
                // electrode attributes.
                if (selectedObject is NXOpen.Assemblies.Component || selectedObject as Body == null)
                {
                    continue;
                }
                Body body = selectedObject as Body;
                // Unlike the no-selection path, blanked state is not checked for selected bodies.
                if (IsSelectVisible)
                {
                    ufs.Layer.AskStatus(body.Layer, out int LayerState);
                    if (LayerState == UFConstants.UF_LAYER_INACTIVE_LAYER)
                    {
                        continue;
                    }
                }

                EleBodys.Add(body);
            }

            return EleBodys;
        }

        /// <summary>
        /// 获取单个Body
        /// </summary>
        /// <param name="SelectElectrodes"></param>
        /// <returns></returns>
        List<ElectrodeSingleBodyData> GetSingleBody(List<TaggedObject> SelectElectrodes)
        {
            List<ElectrodeSingleBodyData> AllBodies = new List<ElectrodeSingleBodyData>();

            if (SelectElectrodes != null)
            {
                List<int> Layers = new List<int>();

                foreach (Body body in SelectElectrodes)
                {
                    if (body.OwningComponent != null)
                    {
                        continue;
                    }
                    // Each layer is kept once so no layer is scanned twice and no body is added
                    // twice from it.
                    if (!Layers.Contains(body.Layer))
                    {
                        Layers.Add(body.Layer);

                    }
                }
                foreach (int layer in Layers)
                {
                    foreach (NXObject item in Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(layer))
                    {
                        if (item is Body)
                        {

                            var atr = PropertyTool.GetProperty<ElectrodeAttribute>(item);
                            // Four object types count as electrodes; any other type is left out.
                            if ((atr.Object_Type == ObjectTypeEnum.GeneralElectrode
                                || atr.Object_Type == ObjectTypeEnum.AlienElectrode
                                || atr.Object_Type == ObjectTypeEnum.MultiBodiesElectrode
                                || atr.Object_Type == ObjectTypeEnum.RoughAndFineElectrode)
                                )
                            {

                                ElectrodeSingleBodyData elebodyData = new ElectrodeSingleBodyData((Body)item, atr);
                                AllBodies.Add(elebodyData);
                            }

                        }
                    }
                }
            }
            else
            {
                foreach (var item in Session.GetSession().Parts.Work.Bodies.ToArray())
                {
                    if (item.OwningComponent != null)
                    {
                        continue;
                    }
                    var atr = PropertyTool.GetProperty<ElectrodeAttribute>(item);
                    if ((atr.Object_Type == ObjectTypeEnum.GeneralElectrode
                                || atr.Object_Type == ObjectTypeEnum.AlienElectrode
                                || atr.Object_Type == ObjectTypeEnum.MultiBodiesElectrode
                                || atr.Object_Type == ObjectTypeEnum.RoughAndFineElectrode)
                                )
                    {
                        ElectrodeSingleBodyData elebodyData = new ElectrodeSingleBodyData(item, atr);
                        AllBodies.Add(elebodyData);
                    }

                }
            }

            // Sorting puts equal IDs next to each other, which the grouping in GetAllElectrodes
            // depends on. List.Sort is not stable, so bodies sharing an ID keep no set order.
            ElectrodeleComparer comparer = new ElectrodeleComparer();
            AllBodies.Sort(comparer);
            return AllBodies;

        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="SelectElectrodes">指定选中（NULL 代表全部）</param>
        /// <returns></returns>
        public List<ElectrodeleBodyData> GetAllElectrodes(List<TaggedObject> SelectElectrodes)
        {

            List<ElectrodeleBodyData> electrodes = new List<ElectrodeleBodyData>();
            List<ElectrodeSingleBodyData> AllBodies = GetSingleBody(SelectElectrodes);

            string ele = string.Empty;
            foreach (var item in AllBodies)
            {
                // The Count check opens the first group whatever the first ID is, because ele
                // holds no earlier ID to compare with yet.
                if (electrodes.Count == 0 || item.Attribute.Electorde_ID != ele)
                {
                    ele = item.Attribute.Electorde_ID;
                    List<Body> bodys = new List<Body>();
                    bodys.Add(item.Body);
                    ElectrodeleBodyData electrodeData = new ElectrodeleBodyData(bodys, item.Attribute);
                    electrodes.Add(electrodeData);
                    electrodeData.Layer = item.Body.Layer;
                    continue;

                }
                // Same ID as the previous body, so the body joins the newest entry.
                electrodes[electrodes.Count - 1].Bodys.Add(item.Body);
            }
            return electrodes;

        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <returns></returns>
        public List<ElectrodeleBodyData> GetAllElectrodes()
        {

            List<ElectrodeleBodyData> electrodes = new List<ElectrodeleBodyData>();
            List<ElectrodeSingleBodyData> AllBodies = GetSingleBody(null);

            string ele = string.Empty;

            foreach (var item in AllBodies)
            {
                if (electrodes.Count == 0 || item.Attribute.Electorde_ID != ele)
                {
                    ele = item.Attribute.Electorde_ID;
                    List<Body> bodys = new List<Body>();
                    bodys.Add(item.Body);
                    ElectrodeleBodyData electrodeData = new ElectrodeleBodyData(bodys, item.Attribute);

                    electrodeData.Layer = item.Body.Layer;
                    electrodes.Add(electrodeData);

                    continue;

                }
                electrodes[electrodes.Count - 1].Bodys.Add(item.Body);
            }

            return electrodes;


        }
        /// <summary>
        /// 获取所选范围内相同的部品
        /// </summary>
        /// <param name="tc">部品</param>
        /// <param name="eleid">编号</param>
        List<Body> GetSelectIdenticalBody(Body tc, string eleid, List<Body> Selects)
        {
            List<Body> bodies = new List<Body>();

            List<int> layers = new List<int>();
            foreach (var item in Selects)
            {
                if (item.Layer != tc.Layer)
                {
                    continue;
                }
                string elenum = GetElectrodeId(item);


                if (elenum == eleid)
                {
                    bodies.Add(item);
                }
            }
            return bodies;

        }

        /// <summary>
        /// 获取相同的部品
        /// </summary>
        /// <param name="tc">部品</param>
        /// <param name="eleid">编号</param>
        List<Body> GetIdenticalBody(Body tc, string eleid)
        {
            List<Body> bodies = new List<Body>();


            foreach (var item in Session.GetSession().Parts.Work.Bodies.ToArray())
            {
                if (IsSameLayer && item.Layer != tc.Layer)
                {
                    continue;
                }
                string elenum = GetElectrodeId(item);

                if (elenum == eleid)
                {
                    // Repeats the layer rule from the first check; when IsSameLayer is false,
                    // every body with a matching ID is kept.
                    if (item.Layer == tc.Layer || !IsSameLayer)
                    {
                        if (string.IsNullOrEmpty(item.Name))
                        {
                            item.SetName(eleid);

                        }
                        bodies.Add(item);

                    }
                }
            }
            return bodies;
        }
        /// <summary>
        /// 读取获取电极对象编号 
        /// </summary>
        /// <param name="obj">电极对象</param>
        /// <returns>电极编号</returns>
        string GetElectrodeId(NXObject obj)
        {
            ElectrodeAttribute attribute = new ElectrodeAttribute();

            return (string)ValvaNia.Utils.PropertyTool.GetAttribute(obj, nameof(ElectrodeAttribute.Electorde_ID));



        }

        public void GetAllElectrode()
        {



        }
    }


    #region Class
    /// <summary>
    /// 排列电极文件数据
    /// </summary>
    public class ElectrodeInfoData
    {
        public bool IsGenerated { get; set; } = false;
        public bool IsPostProcessed { get; set; } = false;

        public string ElectrodeErrorInfo { get; set; } = string.Empty;

        /// <summary>
        /// Path and name of the base part; ElectrodePartFilePath and ElectrodeGraphic both build on
        /// them.
        /// </summary>
        public ElectrodeInfoData(string electrodeMakePartPath, string electrodeMakePartName)
        {
            ElectrodeMakePartPath = electrodeMakePartPath;
            ElectrodeMakePartName = electrodeMakePartName;
        }

        /// <summary>
        /// 电极加工基础工件
        /// </summary>
        public string ElectrodeMakePartPath { get; set; }
        /// <summary>
        /// 电极加工基础工件
        /// </summary>
        public string ElectrodeMakePartName { get; set; }

        ElectrodeCheckPoint.ElectordeCheckPointPart checkPart { get; set; } = null;

        /// <summary>
        /// Empty while no attribute is known, and callers build file names from this value.
        /// </summary>
        public string ElectrodeId
        {
            get
            {
                if (Attribute == null)
                {
                    return string.Empty;
                }
                return Attribute.Electorde_ID;
            }
        }



        DormeTia.ElectrodeAttribute _attribute;
        /// <summary>
        /// Taken from Graphic on the first read while no attribute is set, then cached. Later
        /// changes to Graphic don't change it, but SetAttribute replaces it.
        /// </summary>
        public DormeTia.ElectrodeAttribute Attribute
        {
            get
            {
                if (_attribute == null)
                {
                    if (Graphic != null)
                    {
                        _attribute = Graphic.Attribute;
                    }
                }
                return _attribute;
            }
        }
        public void SetAttribute(ElectrodeAttribute attribute)
        {
            _attribute = attribute;
        }

        public ElectrodeGraphicData Graphic { get; set; }
        public List<DrawingSheet> Sheets { get; set; }

        public bool DrawingExist
        {
            get
            {
                if (this.Sheets != null && this.Sheets.Count > 0)
                {
                    return true;
                }
                return false;
            }

        }


        public Part ElectrodePart { get; set; }


        string electrodePartFilePath;


        public DateTime UploadDate { get; set; }
        /// <summary>
        /// 电极加工基础工件时间
        /// </summary>
        [Multilingual("Part Created", "Part创建", "Part Created", "Part作成")]
        public DateTime PartCreated
        {
            // Creation time of the file at ElectrodePartFilePath, or DateTime.MinValue when that
            // file doesn't exist; PartExist tests for that value.
            get
            {
                var path = ElectrodePartFilePath;
                System.IO.FileInfo fif = new System.IO.FileInfo(path);
                if (fif.Exists)
                {
                    return fif.CreationTime;
                }
                else
                {
                    return DateTime.MinValue;
                }
            }
        }



        /// <summary>
        /// Marks an electrode whose part file exists with a symbol and leaves the rest blank.
        /// </summary>
        public string PartExist
        {
            get
            {
                if (PartCreated != DateTime.MinValue)
                {
                    return "※";
                }
                else
                {
                    return "";
                }
            }
        }


        /// <summary>
        /// 电极文件路径
        /// </summary>
        public string ElectrodePartFilePath
        {
            // Worked out once and cached; only SetElectrodePartFilePath changes it after that. In
            // layer management mode LocalFileManager gives the path. Otherwise the file sits next
            // to the base part, so for a base part in folder X and ID E1 the path is X\E1.prt.
            // Reading this before the attribute is known caches a name built from an empty ID.
            get
            {

                if (string.IsNullOrEmpty(electrodePartFilePath))
                {
                    if (GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == GalnoZo.Config.ElectrodeManagementTypeEnum.Layer)
                    {

                        electrodePartFilePath = LocalFileManager.GetElectrodeExportPartFilePath(this.ElectrodeMakePartPath, ElectrodeId + ".prt");
                    }
                    else
                    {

                        electrodePartFilePath = Path.Combine(Path.GetDirectoryName(ElectrodeMakePartPath), ElectrodeId + ".prt");


                    }
                }
                return electrodePartFilePath;
            }

        }
        public void SetElectrodePartFilePath(string PartFilePath)
        {
            this.electrodePartFilePath = PartFilePath;
        }

        DormeTia.Server.ElectrodeCoordinateBill electrodeCoordinate;

        /// <summary>
        /// 电极坐标系
        /// </summary>
        public DormeTia.Server.ElectrodeCoordinateBill ElectrodeCoordinate
        {
            // Loaded once by ID and retried on each read while the load gives null. Every read
            // copies the current Attribute onto the loaded object.
            get
            {
                if (electrodeCoordinate == null)
                {
                    electrodeCoordinate = LocalFileManager.ReadElectrodeCoordinate(this.ElectrodeId);
                }
                if (this.electrodeCoordinate != null)
                {
                    electrodeCoordinate.Attribute = this.Attribute;
                }
                return electrodeCoordinate;
            }

        }

        /// <summary>
        /// 电极图样
        /// </summary>
        public DormeTia.Server.ElectrodeGraphicFiles ElectrodeGraphic
        {
            // Looks for the electrode's mtp file and reads graphic files from it. If none is
            // found, an empty object is stored in its place, so the getter never returns null and
            // the file is not looked for again unless the setter clears it.
            get
            {
                if (electrodeGraphic == null)
                {
                    var path = LocalFileManager.GetElectrodeMtpFilePath(ElectrodeMakePartPath, ElectrodeMakePartName, this.ElectrodeId);
                    if (!string.IsNullOrEmpty(path) && File.Exists(path))
                    {
                        electrodeGraphic = LocalFileManager.GetElectrodeGraphicFiles(path);

                    }
                }
                if (electrodeGraphic == null)
                {
                    electrodeGraphic = new DormeTia.Server.ElectrodeGraphicFiles();
                }

                return electrodeGraphic;
            }
            set
            {
                electrodeGraphic = value;
            }

        }
        DormeTia.Server.ElectrodeGraphicFiles electrodeGraphic;


        /// <summary>
        /// 检查点文件 
        /// </summary>
        public DormeTia.Server.CheckDataPacket CheckDatas
        {
            get
            {
                // Loaded by ID on first read and retried while the load gives null.
                if (checkDatas == null)
                {
                    checkDatas = LocalFileManager.GetElectrodeCheckPointsFromParent(ElectrodeId);
                }
                return checkDatas;
            }



        }
        DormeTia.Server.CheckDataPacket checkDatas;
        /// <summary>
        /// 程序清单
        /// </summary>
        public DormeTia.Server.ProgramBillPacket ProgramBills
        {
            get
            {
                // Same lazy load as CheckDatas, keyed by ElectrodeId.
                if (programBills == null)
                {
                    programBills = LocalFileManager.GetElectrodeProgramBillPacket(ElectrodeId);
                }

                return programBills;
            }

        }
        DormeTia.Server.ProgramBillPacket programBills;//加工程序


        System.Drawing.Image electrodePicture;
        /// <summary>
        /// 电极预览图
        /// </summary>
        public System.Drawing.Image ElectrodePicture
        {
            get
            {
                // The picture is decoded once from the isometric image bytes. Reading
                // ElectrodeGraphic first fills the electrodeGraphic field that the using block
                // reads.
                if (electrodePicture == null)
                {
                    if (ElectrodeGraphic != null && ElectrodeGraphic.IsometricPicture != null)
                    {
                        using (MemoryStream ms = new MemoryStream(electrodeGraphic.IsometricPicture.Bytes))
                        {
                            electrodePicture = Image.FromStream(ms, false, false);
                        }
                    }

                }
                return electrodePicture;
            }
        }


        /// <summary>
        /// 创建检查点
        /// </summary>
        public void CreateCheckPoint()
        {
            // Three cases. With a part and no check part, a new one is built with a clone of the
            // default template, so it doesn't share that configured object; then it opens,
            // analyzes and previews. With no part, the reference is dropped. Otherwise the
            // existing check part is analyzed and previewed again.
            if (checkPart == null && ElectrodePart != null)
            {
                checkPart = new ElectrodeCheckPoint.ElectordeCheckPointPart(ElectrodePart);
                checkPart.CheckPointConfig = (GalnoZo.Config.ElectrodeCheckPointTemplate)GalnoZo.Config.ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();

                checkPart.MainProbeStylus = string.Empty;
                checkPart.OpenCheckPointFromFile();
                checkPart.Analyze();
                checkPart.Preview();


            }
            else if (ElectrodePart == null)
            {
                checkPart = null;
            }
            else
            {
                checkPart.Analyze();
                checkPart.Preview();
            }
        }


        /// <summary>
        /// 删除检查点
        /// </summary>
        public void DeleteCheckPoint()
        {
            // Destroys the check part but keeps the field, so a later CreateCheckPoint with a part
            // takes the re-analyze branch on that same object.
            if (checkPart != null)
            {
                checkPart.Destroy();

            }
        }

        public string NewName { get; set; }

        /// <summary>
        /// Same value as ElectrodeId: empty when no attribute is known.
        /// </summary>
        public string Name
        {
            get
            {
                if (Attribute != null)
                {
                    return Attribute.Electorde_ID;
                }
                return "";
            }
        }

    }
    /// <summary>
    /// 单体Body
    /// </summary>
    public class ElectrodeSingleBodyData
    {
        public ElectrodeAttribute Attribute { get; set; }
        public NXOpen.Body Body { get; set; }

        public ElectrodeSingleBodyData(Body body, ElectrodeAttribute attribute)
        {
            this.Body = body;
            this.Attribute = attribute;
        }
        public ElectrodeSingleBodyData()
        {

        }

        public override string ToString()
        {
            if (Attribute != null)
            {
                return Attribute.Electorde_ID;
            }
            return base.ToString();
        }
    }

    /// <summary>
    /// 电极Body数据
    /// </summary>
    public class ElectrodeleBodyData
    {
        [Multilingual("Name", "名称", "名前")]
        [ShowOnColumn(false, 0, 180)]
        public string Name
        {
            get
            {
                if (Attribute != null)
                {
                    return Attribute.Electorde_ID;
                }
                return "";
            }
        }

        [Multilingual("Count", "数量", "数量")]
        [ShowOnColumn(false, 1, 50)]
        public int Count
        {
            // Counts bodies when there are any, otherwise components; with no bodies and three
            // components it shows 3.
            get
            {
                int count = Bodys != null ? Bodys.Count : 0;
                int componentCount = Components?.Count ?? 0;

                return count > 0 ? count : componentCount;
            }
        }

        [Multilingual("Layer", "图层", "レイヤー")]
        [ShowOnColumn(false, 2, 50)]
        public int Layer { get; set; }

        [Multilingual("New Name", "新名称", "新しい名前")]
        [ShowOnColumn(false, 3, 180)]
        public string NewName { get; set; }

        [Multilingual("New Layer", "新图层", "新しいレイヤー")]
        [ShowOnColumn(false, 4, 50)]
        public int NewLayer { get; set; }
        public ElectrodeAttribute Attribute { get; set; }
        public List<Body> Bodys { get; set; }
        public List<Body> CopyBodys { get; set; }

        public List<Component> Components { get; set; } = new List<Component>();
        /// <summary>
        /// Bodys takes the given list by reference and CopyBodys starts empty.
        /// </summary>
        public ElectrodeleBodyData(List<Body> bodys, ElectrodeAttribute attribute)
        {
            CopyBodys = new List<Body>();
            this.Bodys = bodys;
            this.Attribute = attribute;
        }
        public ElectrodeleBodyData()
        {

        }

        public override string ToString()
        {
            if (Attribute != null)
            {
                return Attribute.Electorde_ID;
            }
            return base.ToString();
        }
    }


    /// <summary>
    /// 电极Body排序
    /// </summary>
    public class ElectrodeleComparer : IComparer<ElectrodeSingleBodyData>
    {
        /// <summary>
        /// Null entries sort before all others. Two entries are ordered by string.CompareTo on
        /// their IDs, which is culture-sensitive.
        /// </summary>
        public int Compare(ElectrodeSingleBodyData x, ElectrodeSingleBodyData y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (y == null)
                {
                    return 1;
                }
                else
                {
                    return x.Attribute.Electorde_ID.CompareTo(y.Attribute.Electorde_ID);
                }
            }
        }
    }
    #endregion

}
