using GalnoZo.Utils;
using DormeTia;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeInfo;
using ValvaNia.ElectrodeTools;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Features;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBatch
{
    /// <summary>
    /// Holds the selection, naming and layer settings of one mirror run, together with the copy
    /// bodies it has produced so far.
    /// </summary>
    public class MirrorElectrode
    {
        public List<TaggedObject> SelectElectrodes { get; set; }

        public int StartLayer { get; set; }

        public bool UsePreview { get; set; }

        public string ElectrodeNumber { get; set; }

        public Plane plane { get; set; }

        /// <summary>
        /// Electrodes built from the current selection; initData may replace this list with a new
        /// instance, so holders of the old reference must rebind.
        /// </summary>
        public List<ElectrodeleBodyData> Electrodeles { get; set; }
        /// <summary>
        /// Snapshot of the previous selection's entries, used to carry over or delete their copy
        /// bodies when the selection changes.
        /// </summary>
        public List<ElectrodeleBodyData> LastElectrodeles { get; set; }

        /// <summary>
        /// Every electrode found in the part at construction; used only to seed the starting number
        /// and layer.
        /// </summary>
        private List<ElectrodeleBodyData> tempElectrodeles;

        private UFSession ufSession;

        /// <summary>
        /// 构造
        /// </summary>
        public MirrorElectrode()
        {
            ufSession = UFSession.GetUFSession();
            SelectElectrodes = new List<TaggedObject>();
            Electrodeles = new List<ElectrodeleBodyData>();
            LastElectrodeles = new List<ElectrodeleBodyData>();
            initStartData();
        }

        /// <summary>
        /// 初始化最开始的数据
        /// </summary>
        public void initStartData()
        {
            ElectrodeBodyClass electrodeBody = new ElectrodeBodyClass();
            tempElectrodeles = electrodeBody.GetAllElectrodes();
            if (tempElectrodeles != null && tempElectrodeles.Count > 0)
            {
                // The last electrode in the list supplies the seed: its ID is incremented for the
                // next name and its layer plus one becomes the first candidate layer. With no
                // electrodes, both properties keep their defaults (null and 0).
                ElectrodeNumber = tempElectrodeles[tempElectrodeles.Count - 1].Attribute.Electorde_ID;
                ElectrodeNumber = StringTools.IncrementString(ElectrodeNumber);
                StartLayer = tempElectrodeles[tempElectrodeles.Count - 1].Layer + 1;
            }
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        public void initData()
        {
            // An empty selection removes all preview copies and forgets both the current and
            // previous entries. Clear keeps the same list instance, so a tree bound to it stays
            // bound.
            if (SelectElectrodes.Count < 1)
            {
                DeleteElectrodes(Electrodeles);
                Electrodeles.Clear();
                LastElectrodeles.Clear();
            }
            else
            {
                ElectrodeBodyClass electrodeBody = new ElectrodeBodyClass();
                // A new list instance replaces Electrodeles here; CompareElelctrodes must run
                // before naming so that surviving copy bodies are attached to the new entries
                // first.
                Electrodeles = electrodeBody.GetAllElectrodes(SelectElectrodes);
                CompareElelctrodes();
                SetElectrodeName();
            }
        }

        /// <summary>
        /// 设置电极名字和图层
        /// </summary>
        public void SetElectrodeName()
        {
            // Layers and names are handed out in list order. Each electrode gets the first empty
            // layer at or above the running candidate, and the candidate then moves one past it.
            // Example: StartLayer 10, layer 10 occupied, 11 empty gives 11, and the next search
            // starts at 12.
            int oldLayer = StartLayer;
            int newLayer = StartLayer;
            string eleName = GetNewElectrodeNumber(ElectrodeNumber);
            foreach (var ele in Electrodeles)
            {
                newLayer = GetNewLayerNumber(newLayer);
                // GetNewLayerNumber returns -1 once the search passes layer 256, which ends the
                // whole assignment with an exception.
                if (newLayer < 1)
                {
                    throw new Exception(); ;
                }
                ele.NewLayer = newLayer;
                ele.NewName = eleName;
                // The next name is the incremented current one, skipped forward past any ID
                // already held by a selected electrode.
                eleName = StringTools.IncrementString(eleName);
                eleName = GetNewElectrodeNumber(eleName);

                newLayer = newLayer + 1;
            }
        }

        /// <summary>
        /// 获取新的电极号
        /// </summary>
        /// <param name="number">原电极号</param>
        private string GetNewElectrodeNumber(string number)
        {
            // Increments the number until no electrode in the current selection carries it as its
            // ID. IDs of unselected electrodes in the part are not checked here.
            string temp = number;
            if (Electrodeles == null)
            {
                return temp;
            }
            int existnum = Electrodeles.Where(ele => temp == ele.Attribute.Electorde_ID).Count();

            while (existnum > 0)
            {
                temp = StringTools.IncrementString(temp);
                existnum = Electrodeles.Where(ele => temp == ele.Attribute.Electorde_ID).Count();
            }
            return temp;
        }

        /// <summary>
        /// 获取新的图层号
        /// </summary>
        /// <param name="num">原图层号</param>
        private int GetNewLayerNumber(int num)
        {
            // Walks upward from num until it finds a layer with no objects in the work part.
            // Example: num 255 with layers 255 and 256 both occupied reaches 257 and returns -1.
            NXOpen.NXObject[] objsInWork = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(num);
            while (objsInWork.Length != 0)
            {
                num++;
                if (num > 256)
                {
                    return -1;
                }
                objsInWork = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(num);
            }
            return num;
        }

        /// <summary>
        /// 执行镜像变换
        /// </summary>
        public void ToDo()
        {
            // An entry with no copies yet, for example when preview was off, is mirrored here
            // first so that every entry has bodies to update.
            foreach (var ele in Electrodeles)
            {
                if (ele.CopyBodys.Count == 0)
                {
                    MirrorBodys(ele.Bodys, plane);
                    ele.CopyBodys.Clear();
                    ele.CopyBodys.AddRange(FindCloneBodysForLayer(ele.Attribute));
                }

                // The attribute is cloned before the ID is changed, so the source electrode's
                // attribute object is left untouched.
                ElectrodeAttribute attri = CloneTool.ToClone(ele.Attribute);
                attri.Electorde_ID = ele.NewName;
                foreach (var body in ele.CopyBodys)
                {
                    // Each copy body is moved to its assigned layer. A layer category named after
                    // the electrode is created, and the layer status is set before the body is
                    // named and given the new attributes.
                    ufSession.Obj.SetLayer(body.Tag, ele.NewLayer);
                    CreateElectrodeBase.CreateLayerCategories(ele.NewLayer, ele.NewName);
                    ufSession.Layer.SetStatus(ele.NewLayer, 2);
                    body.SetName(ele.NewName);

                    PropertyTool.SetProperty(attri, body);

                    // Existing carved characters, copied from the source, are removed first. They
                    // are then recreated from the new attributes only when the default
                    // electrode-base config enables carving.
                    CarveCharacters.DeleteCarveCharacters(body.Tag);
                    if (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.IsCarveCharacters)
                    {
                        CarveCharacters.ElectrodeCarveCharacters(body.Tag, attri);
                    }
                }
            }
        }

        /// <summary>
        /// 预览
        /// </summary>
        /// <param name="planeChanged">平面是否更改</param>
        public void ToPreview(bool planeChanged)
        {
            if (!UsePreview || plane == null)
            {
                DeleteElectrodes(Electrodeles);
            }
            else
            {
                // A changed plane makes every existing copy stale, so they are all deleted and
                // then mirrored again below.
                if (planeChanged)
                {
                    DeleteElectrodes(Electrodeles);
                }
                foreach (var ele in Electrodeles)
                {
                    if (ele.CopyBodys.Count == 0)
                    {
                        MirrorBodys(ele.Bodys, plane);
                        ele.CopyBodys.Clear();
                        ele.CopyBodys.AddRange(FindCloneBodysForLayer(ele.Attribute));
                    }
                }
            }
        }

        /// <summary>
        /// 查找工作层中对应的属性体
        /// </summary>
        /// <param name="attribute">电极属性</param>
        private List<Body> FindCloneBodysForLayer(ElectrodeAttribute attribute)
        {
            // Finds mirror results after the fact. It collects bodies on the current work layer
            // whose electrode attribute has one of four part types and the same electrode ID as
            // the given attribute.
            List<Body> collection = new List<Body>();

            var layer = Session.GetSession().Parts.Work.Layers.WorkLayer;
            var allBodys = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(layer);

            foreach (var obj in allBodys)
            {
                // The exact type check skips non-body objects before attributes are read.
                if (obj.GetType() == typeof(Body))
                {
                    Body tempObj = obj as Body;
                    ElectrodeAttribute temp = PropertyTool.GetProperty<ElectrodeAttribute>(obj);
                    if (temp.Object_Type == ObjectTypeEnum.电极主体体
                   || temp.Object_Type == ObjectTypeEnum.电极头部拔模面
                   || temp.Object_Type == ObjectTypeEnum.电极连接杆
                   || temp.Object_Type == ObjectTypeEnum.火花面拉伸体)
                    {
                        if (attribute.Electorde_ID == temp.Electorde_ID)
                        {
                            collection.Add(tempObj);
                        }
                    }
                }
            }
            return collection;
        }

        /// <summary>
        /// 删除电极镜像
        /// </summary>
        /// <param name="electrodeles">电极集合</param>
        private void DeleteElectrodes(List<ElectrodeleBodyData> electrodeles)
        {
            // Deletes only the copy bodies and empties each CopyBodys list; the source bodies and
            // the entries themselves remain.
            foreach (var item in electrodeles)
            {
                foreach (var body in item.CopyBodys)
                {
                    ufSession.Obj.DeleteObject(body.Tag);
                }
                item.CopyBodys.Clear();
            }
        }

        /// <summary>
        /// 比对上次的电极数据
        /// </summary>
        private void CompareElelctrodes()
        {
            //删除的对象
            List<ElectrodeleBodyData> deleteElectrodes = new List<ElectrodeleBodyData>();
            // Entries from the previous selection whose ID is absent now are collected so their
            // copies can be deleted.
            foreach (var lastData in LastElectrodeles)
            {
                var temp = Electrodeles.Where(ele => lastData.Attribute.Electorde_ID == ele.Attribute.Electorde_ID).Count();
                if (temp == 0)
                {
                    //已经被删除的
                    deleteElectrodes.Add(lastData);
                }
            }
            // Entries still selected inherit the previous entry's copy bodies, so a selection
            // change does not re-mirror electrodes that already have a preview.
            foreach (var data in Electrodeles)
            {
                //获取相同名字的
                var same = LastElectrodeles.Where(ele => data.Attribute.Electorde_ID == ele.Attribute.Electorde_ID);
                if (same != null && same.ToArray().Length > 0)
                {
                    data.CopyBodys.AddRange(same.ToArray()[0].CopyBodys);
                }
            }
            DeleteElectrodes(deleteElectrodes);
            // The new list becomes the baseline for the next comparison.
            LastElectrodeles.Clear();
            LastElectrodeles.AddRange(Electrodeles);
        }

        /// <summary>
        /// 镜像
        /// </summary>
        /// <param name="bodys">要镜像的体</param>
        /// <param name="mirrorPlane">镜像平面</param>
        private void MirrorBodys(List<Body> bodys, Plane mirrorPlane)
        {
            try
            {
                Session theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;
                Part displayPart = theSession.Parts.Display;
                // ----------------------------------------------
                //   Menu: Insert->Associative Copy->Mirror Geometry...
                // ----------------------------------------------
                Feature nullFeatures_Feature = null;

                GeomcopyBuilder geomcopyBuilder1;
                // Passing a null feature makes the builder create a new geometry-copy feature
                // rather than edit an existing one.
                geomcopyBuilder1 = workPart.Features.CreateGeomcopyBuilder(nullFeatures_Feature);

                geomcopyBuilder1.MirrorPlane = mirrorPlane;

                geomcopyBuilder1.Type = GeomcopyBuilder.TransformTypes.Mirror;

                geomcopyBuilder1.TranslateDistance.RightHandSide = "10";

                geomcopyBuilder1.RotateDistance.RightHandSide = "0";

                geomcopyBuilder1.OnPathDistance.Expression.RightHandSide = "0";

                geomcopyBuilder1.RotateAngle.RightHandSide = "45";

                geomcopyBuilder1.AlongPathAngle.RightHandSide = "0";

                geomcopyBuilder1.NumberOfCopies.RightHandSide = "1";

                // The copy is not associative, so later edits to the source bodies do not update
                // the mirrored ones.
                geomcopyBuilder1.Associative = false;

                geomcopyBuilder1.CsysMirrorOption = GeomcopyBuilder.CsysMirrorOptions.Free;

                geomcopyBuilder1.CopyThreads = false;

                foreach (var item in bodys)
                {
                    geomcopyBuilder1.GeometryToInstance.Add(item);
                }
                NXObject nXObject1;
                // The feature's returned object is not used; callers locate the new bodies through
                // FindCloneBodysForLayer instead.
                nXObject1 = geomcopyBuilder1.CommitFeature();

                geomcopyBuilder1.Destroy();
            }
            catch (Exception ex)
            {
                // Failures are reported in a message box and swallowed, so the caller then goes on
                // to search the layer for copies that may not exist.
                NXOpen.UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
