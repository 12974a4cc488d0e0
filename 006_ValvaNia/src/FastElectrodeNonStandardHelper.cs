/*
 * Prepares a batch of non-standard electrode parts and then writes their properties. SetNextPart
 * shows each part in turn, finds its electrode body, puts it on layer 1, moves other objects aside
 * and tries to relocate the body so its top centre sits at the absolute origin. Every problem is
 * collected in ErrorInfos. The expected order is to fill AllEleParts (for example with
 * GetPartsBySelect), then call SetNextPart followed by AddToList for each part, then GetExportEle
 * and SetAllPrtProperty. CurPart and EleTag, set by SetNextPart, are read by the relocation
 * helpers and AddToList. ExitCloseAllPrt closes the parts that were registered through AddToList.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GalnoZo;
using DormeTia;
using DormeTia.Server;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.Utils.Data.Compare;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

public class FastElectrodeNonStandardHelper
{
    /// <summary>
    /// Part currently being processed. It is set by SetNextPart and read by the relocation helpers,
    /// AddToList and the error text in CloseAllLayers.
    /// </summary>
    private Part CurPart;

    public List<Part> AllEleParts { get; set; }

    /// <summary>
    /// 当前正在处理的电极
    /// </summary>
    public Tag EleTag { get; set; }

    /// <summary>
    /// Stays -1 until the first SetNextPart, so that the first call moves to index 0 of
    /// AllEleParts.
    /// </summary>
    public int CurIndex { get; set; }
    public List<string> ErrorInfos { get; set; }
    /// <summary>
    /// Keyed by mold id. Each list gets one entry per AddToList call for that mold.
    /// </summary>
    public Dictionary<string, List<ElePartProperty>> ElePrtPropertys;
    /// <summary>
    /// Electrode ids flagged as already existing by AddToList. A non-empty list triggers the
    /// confirmation prompt in GetExportEle.
    /// </summary>
    List<string> ExistEles;

    public int OtherEleLayer
    {
        get
        {
            // Any value outside 1..255 is reset to 1 and stored back; for example 0 or 300 reads
            // as 1. This keeps othlayer + 1, used in SetNextPart, at most 256.
            if (_OtherEleLayer < 1 || _OtherEleLayer > 255)
            {
                _OtherEleLayer = 1;
            }

            return _OtherEleLayer;
        }
        set { _OtherEleLayer = value; }
    }

    private int _OtherEleLayer;

    private UFSession ufs;

    /// <summary>
    /// 放电图纸相关
    /// </summary>
    public FastElectrodeNonStandardHelper()
    {
        // Starts with empty collections and no current electrode.
        AllEleParts = new List<Part>();
        EleTag = Tag.Null;
        CurIndex = -1;
        ErrorInfos = new List<string>();
        ElePrtPropertys = new Dictionary<string, List<ElePartProperty>>();
        ExistEles = new List<string>();
        ufs = UFSession.GetUFSession();
    }

    public void SetNextPart()
    {
        // EleTag is cleared first, so after the call it is null both when no parts remain and when
        // no electrode was found. When the list is exhausted, nothing else happens.
        EleTag = Tag.Null;
        if (CurIndex + 1 < AllEleParts.Count)
        {
            CurIndex++;
            Part part = AllEleParts[CurIndex];
            CurPart = part;
            //显示该部件
            PubTools.SetDisPlay(part);
            // The WCS is reset before the body search, so the bounding boxes measured later are
            // taken in absolute terms.
            CalcTools.WcsToAbs();
            //关闭所有层
            CloseAllLayers();
            //处理其它图层
            var othlayer = OtherEleLayer; //电极在几层
            ElectrodeAttribute prtPro = null;
            //获取电极！ 为了不依赖电极Body是否是显示或激活的
            if (part.Bodies.ToArray().Length == 1)
            {
                // With exactly one body, that body is the electrode wherever it lies. It is moved
                // to layer 1 without searching OtherEleLayer, and othlayer keeps the configured
                // value.
                var body = part.Bodies.ToArray()[0];
                body.Layer = 1;
                EleTag = body.Tag;
            }
            else
            {
                // Zero or several bodies lead here. If OtherEleLayer holds no objects, the part is
                // reported and skipped without relocation or rotation.
                if (part.Layers.GetAllObjectsOnLayer(othlayer).Length > 0)
                {
                    foreach (NXObject obj in part.Layers.GetAllObjectsOnLayer(othlayer))
                    {
                        // The first body not owned by a component becomes the electrode and goes
                        // to layer 1. Component bodies are left in place. Every other non-face
                        // object, including later bodies, is moved to the layer above othlayer.
                        if (obj is Body && EleTag == Tag.Null)
                        {
                            if (((Body)obj).OwningComponent != null)
                            {
                                continue;
                            }

                            EleTag = obj.Tag;
                            //移动电极
                            Body b = (Body)obj;
                            b.Layer = 1;
                        }
                        else if (!(obj is Face))
                        {
                            //移动其它图层物体
                            ufs.Obj.SetLayer(obj.Tag, othlayer + 1);
                        }
                    }

                    // Forcing othlayer to 1 is what lets the relocation step below run for an
                    // electrode found on another layer.
                    if (EleTag != Tag.Null && othlayer != 1)
                    {
                        othlayer = 1;
                        ufs.Obj.SetLayer(EleTag, 1);
                    }
                }
                else
                {
                    this.ErrorInfos.Add(string.Format("{0} {1}", part.JournalIdentifier,
                        ElectrodeRemarkRes.MultipleElectrodesManualOperation));
                    return;
                }
            }
            //判定是否找到了电极
            if (EleTag == Tag.Null)
            {
                this.ErrorInfos.Add(string.Format("{0} {1}", part.JournalIdentifier,
                    ElectrodeRemarkRes.ElectrodeNotFound));
            }
            else
            {
                // prtPro stays a fresh attribute when the body is already an electrode or when
                // quick properties could be read. It becomes null only when that read returns
                // null, and only then can TopResetBodyToAbs run.
                prtPro = new ElectrodeAttribute();
                //如果是正式电极则要跳过移动
                if (!PropertyTool.IsElectrode(EleTag))
                {
                    var eleBody = NXObjectManager.Get(EleTag) as NXObject;
                    var prtPropertys = PropertyTool.ReadQuickProperty(eleBody, prtPro);
                    if (prtPropertys == null) //没有电极属性时,则进行重定位
                        prtPro = null;
                }

                // Short-circuit order: WcsResetBodyToAbs, then ArcResetBodyToAbs, then
                // TopResetBodyToAbs only when prtPro is null. The error is added only when every
                // attempted step returns false. If prtPro is set and both earlier steps fail,
                // nothing is reported.
                if (othlayer == 1)
                {
                    //先调整WCS坐标系至电极中心，如果没有用红蓝标志和长方框搬(有三个标志的以长方框坐标系为主)动图形；没有找的到则X宽的一面为中心，找最底部的面几何中心为电极中心搬动图形
                    if (!WcsResetBodyToAbs() && !ArcResetBodyToAbs() && prtPro == null && !TopResetBodyToAbs())
                    {
                        this.ErrorInfos.Add(string.Format("{0} {1}", part.JournalIdentifier,
                            ElectrodeRemarkRes.ElectrodeRelocationFailed));
                    }
                }
                // Every part with a found electrode ends with the WCS reset and then turned 180
                // degrees about Z.
                CalcTools.WcsToAbs();
                //不管怎样，最后统一旋转180度
                part.WCS.Rotate(WCS.Axis.ZAxis, 180);
            }
        }
    }

    /// <summary>
    /// 以绝对坐标偏移元素到原点
    /// </summary>
    private bool WcsResetBodyToAbs()
    {
        // A part already recognised as an electrode counts as positioned and is not moved.
        if (PropertyTool.IsElectrode(CurPart))
        {
            return true;
        }
        //调整坐标系至电极中心
        NXObject[] allCoor = CurPart.CoordinateSystems.ToArray();
        NXOpen.CartesianCoordinateSystem myCoor = null;
        // A coordinate system qualifies if its name contains "WCS" or it carries any of these
        // properties. The first qualifying system wins, and the work WCS and non-Cartesian systems
        // are skipped.
        string[] conStr = new string[] { "TONTEC", "WPNO", "12NC", "LOCNAB", "DESIGN" };
        foreach (var coor in allCoor)
        {
            if (coor == NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem || !(coor is NXOpen.CartesianCoordinateSystem))
                continue;
            NXOpen.CartesianCoordinateSystem cc = (NXOpen.CartesianCoordinateSystem)coor;
            if (!string.IsNullOrEmpty(cc.Name) && cc.Name.Contains("WCS"))
            {
                myCoor = cc;
                break;
            }
            foreach (var s in conStr)
            {
                if (PropertyTool.CheckPropertyExist(coor.Tag, s))
                {
                    myCoor = cc;
                    break;
                }
            }
            if (myCoor != null)
                break;
        }
        DetailedBox eleBox = null;
        //直接用WCS位置（已分中且电极中心在原点）
        if (myCoor == null)
        {
            // Without a marked system, success means the top centre of the body's box already
            // rounds to the origin at one decimal. For example (0.04, -0.03, 0.02) passes, but
            // (0.06, 0, 0) rounds to 0.1 and fails.
            CalcTools.WcsToAbs();
            eleBox = new DetailedBox(EleTag);
            var eleCenPoint = new double[]
            {
                    eleBox.WcsMinX + eleBox.WcsLength / 2,
                    eleBox.WcsMinY + eleBox.WcsWidth / 2,
                    eleBox.WcsMaxZ
            };
            //判定是否在原点
            if (Math.Round(eleCenPoint[0], 1) == 0 && Math.Round(eleCenPoint[1], 1) == 0 &&
                Math.Round(eleCenPoint[2], 1) == 0)
            {
                return true;
            }
            return false;
        }
        // Aligning the WCS to the found system makes the box below measured along that system's
        // axes.
        CurPart.WCS.SetCoordinateSystem(myCoor);

        eleBox = new DetailedBox(EleTag);
        // If the box top rounds to Z = 0 in whole units (say 0.4), the origin is left as found.
        // Otherwise (say 12.7) the origin is moved to the box top centre, converted to absolute,
        // while its orientation is kept.
        if (Math.Round(eleBox.WcsMaxZ, 0) != 0)
        {
            var targPoint = new double[]
            {
                    eleBox.WcsMinX + eleBox.WcsLength / 2,
                    eleBox.WcsMinY + eleBox.WcsWidth / 2,
                    eleBox.WcsMaxZ
            };
            var point = CalcTools.GetAbsPoint(targPoint); //WCS移动至电极中心，保持Z轴正确
            myCoor.Origin = new NXOpen.Point3d(point[0], point[1], point[2]);
        }

        // The found coordinate system is passed along with the electrode, so it is moved together
        // with the body.
        return MoveRelocation(myCoor);
    }

    //绝对坐标，自动判定原点是否在电极底部中心；
    //用于有红蓝柱子和长方体或没弧的电极重定为电极坐标系
    private bool ArcResetBodyToAbs()
    {
        // Same early success as WcsResetBodyToAbs for parts already marked as electrodes.
        if (PropertyTool.IsElectrode(CurPart))
        {
            return true;
        }
        var arcs = CurPart.Arcs.ToArray();
        Arc eleArc = null;
        // The first arc whose name contains "ELE" is taken as the marker; unnamed arcs are
        // ignored.
        foreach (NXObject arc in arcs)
        {
            if (!(arc is Arc))
                continue;
            Arc ac = (Arc)arc;
            if (!string.IsNullOrEmpty(ac.Name) && ac.Name.Contains("ELE"))
            {
                eleArc = ac;
                break;
            }
        }
        // A body already centred at the origin succeeds here even when no marker arc exists, using
        // the same one-decimal test as WcsResetBodyToAbs.
        CalcTools.WcsToAbs();
        var eleBox = new DetailedBox(EleTag);
        var eleCenPoint = new double[]
        {
                    eleBox.WcsMinX + eleBox.WcsLength / 2,
                    eleBox.WcsMinY + eleBox.WcsWidth / 2,
                    eleBox.WcsMaxZ
        };
        //判定是否在原点
        if (Math.Round(eleCenPoint[0], 1) == 0 && Math.Round(eleCenPoint[1], 1) == 0 &&
            Math.Round(eleCenPoint[2], 1) == 0)
        {
            return true;
        }
        // Without a marker arc this returns false, so the chain in SetNextPart moves on.
        if (eleArc == null)
            return false;
        //搬动至假设的电极坐标系原点
        var targPoint = new double[]
        {
                    eleBox.WcsMinX + eleBox.WcsLength / 2,
                    eleBox.WcsMinY + eleBox.WcsWidth / 2,
                    eleBox.WcsMaxZ
        };
        // The target origin is the box top centre converted to absolute, and the orientation comes
        // from the current WCS. The marker arc is passed so it moves with the electrode.
        var point = CalcTools.GetAbsPoint(targPoint);
        Point3d p3 = new Point3d(point[0], point[1], point[2]);
        //旋转角度并重定位绝对坐标系
        var wcsm3 = CurPart.WCS.CoordinateSystem.Orientation.Element;
        return MoveRelocation(wcsm3, p3, eleArc.Tag);
    }
    //这个方法最后实在无奈之下的方案
    //当上述两个方法都无法找到目标坐标系时，直接找底部面作为定位面，X宽作为定位线，几何中心作准原点。再根据此坐标系重新定位图形。
    private bool TopResetBodyToAbs()
    {
        Tag[] facetags;
        // Only bounded planar faces are kept, then sorted with the descending comparer. A body
        // with none of them leaves the list empty, and the index access below then throws.
        ufs.Modl.AskBodyFaces(EleTag, out facetags);
        List<FaceData> faceDataList = new List<FaceData>();
        foreach (var tag in facetags)
        {
            var faceData = new FaceData(tag);
            if (faceData.FaceType != FaceTypeEnum.BoundedPlane)
                continue;
            faceDataList.Add(faceData);
        }
        var faceSortComparer = new FaceDataComparer(SortTypeEnum.Desc);
        faceDataList.Sort(faceSortComparer);
        //检查排序，最下面的面比其他三个面小，最后一个面比最小的面大，说明找到了被倒放的图形，需要修改坐标系
        if (faceDataList[0].FaceArea > faceDataList[faceDataList.Count - 1].FaceArea)
        {
            // When the first sorted face has a larger area than the last, the WCS is turned 180
            // degrees about Z. The body is then relocated to its box top centre in that rotated
            // frame.
            CurPart.WCS.Rotate(WCS.Axis.ZAxis, 180);
            var eleBox = new DetailedBox(EleTag);
            var eleCenPoint = new double[]
            {
                    eleBox.WcsMinX + eleBox.WcsLength / 2,
                    eleBox.WcsMinY + eleBox.WcsWidth / 2,
                    eleBox.WcsMaxZ
            };
            var point = CalcTools.GetAbsPoint(eleCenPoint);
            Point3d p3 = new Point3d(point[0], point[1], point[2]);
            var wcsm3 = CurPart.WCS.CoordinateSystem.Orientation.Element;
            return MoveRelocation(wcsm3, p3, EleTag);
        }
        // When the area check does not hold, nothing is moved and the method still reports
        // success.
        return true;
    }
    private bool MoveRelocation(CartesianCoordinateSystem ccs)
    {
        // The source frame is the absolute origin with the X and Y axes. The target is the
        // system's origin followed by its X and Y axis rows, and the result comes straight from
        // CsysMove.
        double[] fromCsys = new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 };
        double[] toCsys = new double[]
        {
            ccs.Origin.X, ccs.Origin.Y, ccs.Origin.Z,
            ccs.Orientation.Element.Xx, ccs.Orientation.Element.Xy, ccs.Orientation.Element.Xz,
            ccs.Orientation.Element.Yx, ccs.Orientation.Element.Yy, ccs.Orientation.Element.Yz
        };
        TransformObject transform = new TransformObject(new NXOpen.Tag[] { EleTag, ccs.Tag }, TransformObject.TransTypeEnum.move);
        return transform.CsysMove(fromCsys, toCsys);
    }
    private bool MoveRelocation(Matrix3x3 wcsm3,Point3d p3,NXOpen.Tag obj)
    {
        // Same move as the other overload, but the origin and orientation are given separately,
        // and the extra object in obj is transformed with the electrode.
        double[] fromCsys = new double[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 };
        double[] toCsys = new double[]
        {
            p3.X, p3.Y, p3.Z,
            wcsm3.Xx, wcsm3.Xy, wcsm3.Xz,
            wcsm3.Yx, wcsm3.Yy, wcsm3.Yz
        };
        TransformObject transform = new TransformObject(new NXOpen.Tag[] { EleTag, obj }, TransformObject.TransTypeEnum.move);
        return transform.CsysMove(fromCsys, toCsys);
    }

    #region old func

    /// <summary>
    /// 选择要处理的多部件放电图纸
    /// </summary>
    /// <returns></returns>
    public List<Part> GetPartsBySelect()
    {
        // Parts already open are reused through PubTools.GetPart and the others are opened. Files
        // that yield no part are recorded in ErrorInfos. AllEleParts is shared and only grows, so
        // repeated selections add to the same batch.
        Part work = NXOpen.Session.GetSession().Parts.Work;
        var fd = new OpenFileDialog();
        fd.Filter = "prt files (*.prt)|*.prt|All files (*.*)|*.*";

        fd.Multiselect = true;
        // The dialog starts in the work part's folder only when a work part exists.
        if (work != null)
        {
            fd.InitialDirectory = PubTools.GetPartPath();
        }

        if (fd.ShowDialog() == DialogResult.OK)
        {
            foreach (string strFileFullName in fd.FileNames)
            {
                //打开是否重复打开已打开的文件
                Part p = PubTools.GetPart(strFileFullName);
                PartLoadStatus status;
                if (p == null)
                {
                    p = NXOpen.Session.GetSession().Parts.Open(strFileFullName, out status);
                }

                if (p == null)
                {
                    this.ErrorInfos.Add(string.Format("{0} {1}", strFileFullName, "文件打不开!"));
                    continue;
                }

                // Selecting an already listed part again does not add it twice.
                if (!AllEleParts.Contains(p))
                {
                    AllEleParts.Add(p);
                }
            }
        }

        return AllEleParts;
    }

    #endregion

    public void AddToList(string MouldId, ElectrodeAttribute EleProperty, bool exist, FileContent imageFile)
    {
        // CurPart is stored in the entry, so this must be called after SetNextPart for the same
        // part.
        CalcTools.WcsToAbs();
        // The mold's list is created the first time its id appears.
        if (!ElePrtPropertys.ContainsKey(MouldId))
        {
            ElePrtPropertys.Add(MouldId, new List<ElePartProperty>());
        }

        List<ElePartProperty> mouldElectrodes = ElePrtPropertys[MouldId];
        ElePartProperty ele = new ElePartProperty();
        ele.MouldId = MouldId;
        ele.ElePrt = CurPart;
        ele.EleProperty = EleProperty;
        ele.ImageFile = imageFile;
        mouldElectrodes.Add(ele);
        if (exist)
        {
            this.ExistEles.Add(EleProperty.Electorde_ID);
        }
    }

    /// <summary>
    /// 获取导出的数据
    /// </summary>
    /// <returns></returns>
    public List<ExportElectrodeData> GetExportEle()
    {
        // Duplicates are kept unless the user cancels the prompt. The message shows the first
        // existing id and the total count.
        bool keepDuplicates = true;
        //如果存在相同电极，询问是否继续
        if (ExistEles.Count > 0)
        {
            string message = string.Format(ElectrodeRemarkRes.DuplicateElectrodeNumberConfirm,
                ExistEles[0],
                ExistEles.Count);
            if (MessageBox.Show(message, ElectrodeRemarkRes.Prompt, MessageBoxButtons.OKCancel,
                MessageBoxIcon.Question) == DialogResult.Cancel)
            {
                keepDuplicates = false;
            }
        }
        //取得导出到PMD的数据
        List<ExportElectrodeData> ret = new List<ExportElectrodeData>();
        // One export record is produced per mold id, even when filtering leaves its ElectrodeList
        // empty.
        foreach (var kv in ElePrtPropertys)
        {
            ExportElectrodeData data = new ExportElectrodeData();
            data.MouldId = kv.Key;
            data.IsOtherEle = true;
            foreach (ElePartProperty p in kv.Value)
            {
                // After a cancel, every electrode whose id appears in ExistEles is dropped.
                if (keepDuplicates || !ExistEles.Contains(p.EleProperty.Electorde_ID))
                {
                    data.ElectrodeList.Add(p.EleProperty);
                }
            }
            ret.Add(data);
        }
        return ret;
    }

    /// <summary>
    /// 设置电极属性
    /// </summary>
    public void SetAllPrtProperty()
    {
        // For each registered part, the first non-component body on layer 1 (where SetNextPart put
        // the electrode) is named after the electrode id and given its properties and attributes.
        // The part then gets the mold id and is saved without its components.
        foreach (var kv in ElePrtPropertys)
        {
            foreach (ElePartProperty p in kv.Value)
            {
                // Each part has its own try, so a failure is recorded and the remaining parts are
                // still processed.
                try
                {
                    PubTools.SetDisPlay(p.ElePrt);
                    CalcTools.WcsToAbs();
                    Tag eleTag = Tag.Null;
                    foreach (NXObject b in p.ElePrt.Layers.GetAllObjectsOnLayer(1))
                    {
                        if (b is Body)
                        {
                            if (((Body)b).OwningComponent != null)
                            {
                                continue;
                            }
                            eleTag = b.Tag;
                            break;
                        }
                    }
                    // When no body is found on layer 1, only the part-level properties below are
                    // written.
                    if (eleTag != Tag.Null)
                    {
                        UFSession theUFSession = UFSession.GetUFSession();
                        var body = (NXObject)NXObjectManager.Get(eleTag);
                        theUFSession.Obj.SetName(eleTag, p.EleProperty.Electorde_ID);
                        //将电极的属性写入名称及JMML文件
                        PropertyTool.SetProperty(p.EleProperty, body);
                        PropertyTool.WriteQuickProperty(p.EleProperty, body);
                        SetProperty(eleTag, p.EleProperty);
                    }
                    //写入模具ID
                    PropertyTool.SetMouldId(p.ElePrt, kv.Key);
                    PropertyTool.SetProperty(p.EleProperty, p.ElePrt);
                    p.ElePrt.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);

                    //导出JMML
                    if (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.OutPropertyToJmml)
                    {
                        // The JMML step runs only when the configuration enables it, and a
                        // negative result is recorded with its message.
                        ElectrodePropertyToPowerMill pmb = new ElectrodePropertyToPowerMillJMML(p.ElePrt, p.EleProperty);
                        RunResult rr = pmb.Main();
                        if (rr.Result < 0)
                        {
                            this.ErrorInfos.Add(p.EleProperty.Electorde_ID + " .jmml " + rr.ResultInfo);
                        }
                    }
                }
                catch (Exception ex)
                {
                    this.ErrorInfos.Add(p.EleProperty.Electorde_ID + " " + ex.Message + ex.StackTrace);
                }
            }
        }
        // ErrorInfos also holds the messages from SetNextPart, so all collected problems are shown
        // together under one header line.
        if (this.ErrorInfos.Count > 0)
        {
            this.ErrorInfos.Insert(0, ElectrodeRemarkRes.ElectrodeErrorCheckRetry);
            PubTools.ShowListingWindow(String.Join(Environment.NewLine, this.ErrorInfos));
        }
    }

    /// <summary>
    /// Each of the finish, rough and semi-finish attributes gets "gap/count" when its count is
    /// positive; for example gap 0.1 with count 2 gives "0.1/2". Otherwise the attribute is written
    /// as a run of spaces, so it exists but shows blank.
    /// </summary>
    private void SetProperty(Tag eleTag, DormeTia.ElectrodeAttribute edp)
    {
        if (edp.Fine_Count > 0)
        {
            PropertyTool.SetAttribute(eleTag, "FINISH",
                string.Format("{0}/{1}", edp.Fine_Gap, edp.Fine_Count));
        }
        else
        {
            PropertyTool.SetAttribute(eleTag, "FINISH", "        ");
        }

        if (edp.Rough_Count > 0)
        {
            PropertyTool.SetAttribute(eleTag, "ROUGH",
                string.Format("{0}/{1}", edp.Rough_Gap, edp.Rough_Count));
        }
        else
        {
            PropertyTool.SetAttribute(eleTag, "ROUGH", "        ");
        }

        if (edp.Semi_Finish_Count > 0)
        {
            PropertyTool.SetAttribute(eleTag, "SEMI FINISH",
                string.Format("{0}/{1}", edp.Semi_Finish_Gap, edp.Semi_Finish_Count));
        }
        else
        {
            PropertyTool.SetAttribute(eleTag, "SEMI FINISH", "        ");
        }
    }

    /// <summary>
    /// 异常退出时要把打开的所有模具关闭掉
    /// </summary>
    public void ExitCloseAllPrt()
    {
        // Only parts registered through AddToList are closed, each with its whole tree and
        // discarding changes. NX exceptions are ignored and other exceptions are written to debug
        // output, so every part is attempted.
        foreach (var kv in ElePrtPropertys)
        {
            foreach (ElePartProperty p in kv.Value)
            {
                try
                {
                    if (p.ElePrt != null)
                        p.ElePrt.Close(BasePart.CloseWholeTree.True, BasePart.CloseModified.CloseModified, null);
                }
                catch (NXOpen.NXException)
                {
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine("ExitCloseAllPrt error: " + ex.Message + ex.StackTrace);
                }
            }
        }
    }

    /// <summary>
    /// 关闭其它图层
    /// </summary>
    private void CloseAllLayers()
    {
        //将所有图层设置为不可用
        try
        {
            int workLayer;
            int lay = 1;
            ufs.Layer.AskWorkLayer(out workLayer);
            if (workLayer != lay)
            {
                // Layer 1 is made the work layer first, since it must stay usable before the other
                // layers are set inactive.
                ufs.Layer.SetStatus(1, UFConstants.UF_LAYER_WORK_LAYER);
            }
            // Layers 2 to 256 are set inactive, and layer 1 is skipped. Any exception stops the
            // loop and is reported with the current part's id.
            for (int i = 1; i <= 256; i++)
            {
                if (i == lay)
                {
                    continue;
                }
                ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }
        catch (Exception)
        {
            this.ErrorInfos.Add(string.Format("{0} {1}", CurPart.JournalIdentifier,
                ElectrodeRemarkRes.CloseLayerFailed));
        }
    }
}

/// <summary>
/// 电极部件
/// </summary>
public class ElePartProperty
{
    /// <summary>
    /// 所属模具ID
    /// </summary>
    public string MouldId { get; set; }

    /// <summary>
    /// 当前电极
    /// </summary>		
    public Part ElePrt { get; set; }

    /// <summary>
    /// 电极属性
    /// </summary>		
    public ElectrodeAttribute EleProperty { get; set; }

    /// <summary>
    /// 电极图像
    /// </summary>
    public FileContent ImageFile { get; set; }
}

/// <summary>
/// 用于导出电极
/// </summary>
public class ExportElectrodeData : EditElectrodeData
{
    /// <summary>
    /// GetExportEle sets this to true on every record it builds.
    /// </summary>
    public bool IsOtherEle { get; set; }

}

/// <summary>
/// 用于修改电极
/// </summary>
public class EditElectrodeData
{
    public String MouldId { get; set; }
    public List<DormeTia.ElectrodeAttribute> ElectrodeList { get; set; }

    /// <summary>
    /// 经过检测的电极列表,根据这个列表写入电极
    /// </summary>
    public List<ElectrodeAttribute> EditElectrodeList { get; set; }

    /// <summary>
    /// 电极和部件对应信息
    /// </summary>
    public Dictionary<ElectrodeAttribute, Part> PrtList { get; set; }

    /// <summary>
    /// 电极层和电极属性对应信息
    /// </summary>
    public Dictionary<int, ElectrodeAttribute> EleLayers { get; set; }

    /// <summary>
    /// 电极属性和电极所在层对应信息
    /// </summary>
    public Dictionary<ElectrodeAttribute, int> EleObjLayers { get; set; }

    /// <summary>
    /// 电极属性和电极体信息
    /// </summary>
    public Dictionary<ElectrodeAttribute, List<Body>> Bodys { get; set; }

    /// <summary>
    /// Every collection is created here, so callers can add entries without null checks. MouldId is
    /// left null.
    /// </summary>
    public EditElectrodeData()
    {
        ElectrodeList = new List<ElectrodeAttribute>();
        EditElectrodeList = new List<ElectrodeAttribute>();
        PrtList = new Dictionary<ElectrodeAttribute, Part>();
        EleLayers = new Dictionary<int, ElectrodeAttribute>();
        EleObjLayers = new Dictionary<ElectrodeAttribute, int>();
        Bodys = new Dictionary<ElectrodeAttribute, List<Body>>();
    }
}
