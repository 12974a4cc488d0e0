/*
 * Turns electrode bodies that carry another system's attribute set into this program's electrodes.
 * OtherElectrodeAttributeToLanrelorData captures the work part and its WCS when constructed.
 * AddSelectBody then collects picked electrode bodies, groups same-named bodies on the same layer
 * into one OtherElectrodeData, and flags groups that lack the attribute chosen by
 * OtherAttributeTypeToLanrelor. ToConvert later converts each unflagged, unconverted group under
 * the group's stored WCS, records the result in Information and Converted, and may delete the
 * extra group bodies. AllElectrodeTags and OtherElectrodes are the shared state, so AddSelectBody
 * must run before ToConvert.
 */
using ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static GalnoZo.PubClass;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 其他属性转化为电极
    /// </summary>
    public class OtherElectrodeAttributeToLanrelorData
    {
        /// <summary>
        /// 是否打开其他父件
        /// </summary>
        public ValvaNia.Utils.OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// 其他电极属性类型
        /// </summary>
        public GalnoZo.OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; }

        /// <summary>
        /// 完成后关闭所在图层
        /// </summary>
        public bool IsCloseLayerAfterCompletion { get; set; }

        /// <summary>
        /// 已经转化过
        /// </summary>
        public bool Applied { get; set; }

        /// <summary>
        /// 所有电极
        /// </summary>
        public List<NXOpen.Tag> AllElectrodeTags { get; set; }

        /// <summary>
        /// 其他电极
        /// </summary>
        public List<OtherElectrodeData> OtherElectrodes { get; set; }

        /// <summary>
        /// 工作坐标系名称
        /// </summary>
        public string CurWcsName { get; set; } = "WCS";

        /// <summary>
        /// 当前坐标点
        /// </summary>
        public Point3d CurWorkPoint3d { get; set; }

        /// <summary>
        /// 当前坐标
        /// </summary>
        public Matrix3x3 CurWorkMM3X3 { get; set; }

        /// <summary>
        /// 当前坐标系
        /// </summary>
        public CartesianCoordinateSystem CurCoordinate { get; set; }

        /// <summary>
        /// 工作部件
        /// </summary>
        public Part WorkPart { get; set; }

        /// <summary>
        /// 电极分析初始化
        /// </summary>
        public AnalysisSteelElectrodeDataInitrial AnalysisElectrodeDataInitrial { get; set; }

        /// <summary>
        /// 当前工作图层
        /// </summary>
        private int CurWorkLayer { get; set; }

        private NXOpen.UF.UFSession ufSession;  

        /// <summary>
        /// Reads the work part, its WCS origin, orientation and coordinate system once. Every group
        /// built later by UpdateOtherInfotmation takes its WCS from this captured CurCoordinate.
        /// </summary>
        public OtherElectrodeAttributeToLanrelorData()
        {
            ufSession = NXOpen.UF.UFSession.GetUFSession();
            AllElectrodeTags = new List<Tag>();
            OtherElectrodes = new List<OtherElectrodeData>();
            //获取当前图层WorkLayer的值
            WorkPart = Session.GetSession().Parts.Work;
            CurWorkPoint3d = WorkPart.WCS.CoordinateSystem.Origin;
            CurWorkMM3X3 = WorkPart.WCS.CoordinateSystem.Orientation.Element;
            CurCoordinate = WorkPart.WCS.CoordinateSystem;
            AnalysisElectrodeDataInitrial = new AnalysisSteelElectrodeDataInitrial();
            CurWorkLayer = WorkPart.Layers.WorkLayer;
        }

        /// <summary>
        /// 选择其他信息对象
        /// </summary>
        public void AddSelectBody()
        {
            // SelMoldBody is the selection filter, so bodies that PropertyTool.IsElectrode rejects
            // cannot be picked.
            ValvaNia.Utils.SelectObjtctTools.SelectNxObjectClass getSelect = new ValvaNia.Utils.SelectObjtctTools.SelectNxObjectClass(SelMoldBody, ValvaNia.Utils.SelectObjtctTools.SelectTypeEnum.Body);//创建实例           
            Tag[] selNxObjectTags = new Tag[] { };//建一个选择物体
            selNxObjectTags = getSelect.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);
            // A cancelled or empty selection leaves AllElectrodeTags and OtherElectrodes
            // unchanged.
            if (selNxObjectTags == null || selNxObjectTags.Length == 0) { return; }
            foreach (Tag tag in selNxObjectTags)
            {
                // Skips any tag that is already tracked. This includes bodies added as group
                // members by UpdateOtherInfotmation, even earlier in this same loop, so one body
                // never starts a second group.
                if (AllElectrodeTags.Contains(tag)) { continue; }
                AllElectrodeTags.Add(tag);
                // The cast gives null for a non-body object. The filter only ever rejects bodies,
                // so any non-body object it lets through would reach UpdateOtherInfotmation as
                // null.
                Body thisBoby = ufSession.GetObjectManager().GetTaggedObject(tag) as Body;
                UpdateOtherInfotmation(thisBoby);
            }
        }

        /// <summary>
        /// 转化选择对象
        /// </summary>
        /// <param name="theObject"></param>
        /// <param name="ipCritial"></param>
        /// <param name="o"></param>
        /// <param name="o1"></param>
        /// <returns></returns>
        private int SelMoldBody(Tag theObject, int[] ipCritial, IntPtr o, IntPtr o1)
        {
            // Returns UF_UI_SEL_ACCEPT for anything that is not a Body. Only bodies that fail the
            // electrode check are rejected.
            TaggedObject curObj = ufSession.GetObjectManager().GetTaggedObject(theObject);
            if (curObj is Body)
            {
                Body thisBody = (Body)curObj;
                if (!ValvaNia.Utils.PropertyTool.IsElectrode(thisBody)) { return UFConstants.UF_UI_SEL_REJECT; }
            }
            return UFConstants.UF_UI_SEL_ACCEPT;
        }

        /// <summary>
        /// 更新其他信息
        /// </summary>
        /// <param name="thisBoby"></param>
        private void UpdateOtherInfotmation(Body thisBoby)
        {
            // Records the picked body's layer and name, and a WCS taken from CurCoordinate.
            // WcsName falls back to CurWcsName when the coordinate system is unnamed.
            OtherElectrodeData otherElectrodeData = new OtherElectrodeData
            {
                BodyLayer = thisBoby.Layer,
                BodyName = thisBoby.Name,
                WcsName = string.IsNullOrEmpty(CurCoordinate.Name) ? CurWcsName : CurCoordinate.Name,
                WorkPoint3d = CurCoordinate.Origin,
                WorkMM3X3 = CurCoordinate.Orientation.Element,
                WorkCoordinate = CurCoordinate
            };
            // Replaces the WcsName set just above with a name built from the orientation alone.
            otherElectrodeData.InitWcsName();

            otherElectrodeData.ElectrodeBodys.Add(thisBoby);
            // The group is every other body on the same layer with exactly the same name as the
            // picked one. Their tags also go into AllElectrodeTags so that later picks of them are
            // skipped.
            NXObject[] thisBobyLayerObjs = WorkPart.Layers.GetAllObjectsOnLayer(thisBoby.Layer).ToArray();
            foreach (NXObject item in thisBobyLayerObjs)
            {
                if (!(item is Body)) { continue; }
                if (item == thisBoby) { continue; }
                Body nextBody = (Body)item;
                if (nextBody.Name != thisBoby.Name) { continue; }
                otherElectrodeData.ElectrodeBodys.Add(nextBody);
                AllElectrodeTags.Add(item.Tag);
            }

            // A group with any body missing the expected attribute gets NonExistAttribute set, and
            // ToConvert never converts it. The message combines the enum field's display text with
            // the resource warning.
            if (!CheckExistAttribute(otherElectrodeData))
            {
                otherElectrodeData.NonExistAttribute = true;
                var enumType = typeof(GalnoZo.OtherAttributeTypeToLanrelorEnum);
                otherElectrodeData.Information = GalnoZo.PubClass.GetItemDispName(enumType.GetField(OtherAttributeTypeToLanrelor.ToString())) + "--" + OtherElectrodeAttributeToLanrelorRes.There_is_no_attribute_information;
            }

            // Conversion keeps only the first body unless the source reports its own WCS (see
            // ConvertToSuccessfully). The note appended here warns of that.
            if (otherElectrodeData.ElectrodeBodys.Count > 1)
            {
                otherElectrodeData.Information += " 有多个电极，只会保留1个电极";
            }

            OtherElectrodes.Add(otherElectrodeData);
        }

        /// <summary>
        /// 检查属性是否存在
        /// </summary>
        /// <param name="otherElectrode"></param>
        /// <returns></returns>
        private bool CheckExistAttribute(OtherElectrodeData otherElectrode)
        {
            // Every body in the group must pass the check for the selected type. The first failure
            // returns false.
            foreach (Body item in otherElectrode.ElectrodeBodys)
            {
                switch (OtherAttributeTypeToLanrelor)
                {
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.ZIPPER_EMD:
                        // For ZIPPER_EMD a body fails only when both tests fail: its
                        // ATTR_NAME_MARK is not "ELECTRODE" and it has no ELE_BLANK_SIZE property.
                        // Either one alone is enough to pass.
                        if ((string)PropertyTool.GetAttribute(item, "ATTR_NAME_MARK") != "ELECTRODE" && !PropertyTool.CheckPropertyExist(item, "ELE_BLANK_SIZE")) { return false; }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.ZIPPER_PMD:
                        if (!PropertyTool.CheckPropertyExist(item, "IsElectrode")) { return false; }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.JIAYO_SENO:
                        if (!PropertyTool.CheckPropertyExist(item, "UP_PART_MOLD_BADY_TYPE")) { return false; }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.GUOTAI_ALGM:
                        if (!PropertyTool.CheckPropertyExist(item, "电极名字")) { return false; }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.BENE_CIMATRON:
                        if (!PropertyTool.CheckPropertyExist(item, "ELEC_MAT_NAME")) { return false; }
                        break;
                    // An enum value with no case here makes every group count as lacking
                    // attributes.
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 转化
        /// </summary>
        public bool ToConvert()
        {
            Stopwatch sw = new Stopwatch();//计时器
            sw.Start();
            // Opens the progress display with zero totals before the count of groups to convert is
            // known.
            ValvaNia.PublicForm.ProgressManager.SetProgress(OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor, OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor, 0, 0);
            bool result = true;
            List<OtherElectrodeData> normalBodys = new List<OtherElectrodeData>();
            foreach (OtherElectrodeData existStdItem in OtherElectrodes)
            {
                // Skips groups already converted by an earlier call and groups without attributes.
                // Calling ToConvert again therefore only retries groups that failed before.
                if (existStdItem.Converted || existStdItem.NonExistAttribute) { continue; }
                normalBodys.Add(existStdItem);
            }
            int normalNum = normalBodys.Count;
            int getI = 1;
            foreach (OtherElectrodeData item in normalBodys)
            {
                // Progress uses a 1-based index, for example 2 of 5 for the second group.
                ValvaNia.PublicForm.ProgressManager.SetProgress(OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor, item.BodyName, normalNum, getI);
                // A failure only sets the overall result to false. The remaining groups are still
                // attempted.
                if (!OtherElectrodeAttributeToLanrelorToConvert(item))
                {
                    result = false;
                }
                getI++;
            }
            sw.Stop();
            PubTools.WriteNXLog(OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor + string.Format("To Convert time is {0} milliseconds;", sw.ElapsedMilliseconds));
            if (normalNum > 0)
            {
                List<string> showList = new List<string>();
                showList.Add(OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor);
                showList.Add("NUM:" + normalNum.ToString());
                // Integer division truncates the time to whole seconds, for example 2500 ms shows
                // as 2.
                showList.Add(string.Format(ToolsRes.Total_time_seconds, sw.ElapsedMilliseconds / 1000));
                PubTools.ShowListingWindow(showList.ToArray());
            }
            ValvaNia.PublicForm.ProgressManager.Close();
            return result;
        }

        /// <summary>
        /// 依次转化
        /// </summary>
        /// <param name="otherElectrodeData"></param>
        /// <returns></returns>
        private bool OtherElectrodeAttributeToLanrelorToConvert(OtherElectrodeData otherElectrodeData)
        {
            // Moves the part's WCS to the orientation and origin stored for this group before any
            // of its bodies are converted.
            WorkPart.WCS.SetOriginAndMatrix(otherElectrodeData.WorkPoint3d, otherElectrodeData.WorkMM3X3);
            foreach (Body item in otherElectrodeData.ElectrodeBodys)
            {
                if (!OtherElectrodeToConvert(otherElectrodeData, item))
                {
                    return false;
                }
                // IsOtherExistWcs is set by OtherElectrodeToConvert from the analysed data. When
                // it is false, only the first body is converted and the loop stops.
                if (!otherElectrodeData.IsOtherExistWcs)
                {
                    break;
                }
            }
            // Reached only when no body failed. A failed group stays unconverted, with Information
            // holding the error if one was reported.
            ConvertToSuccessfully(otherElectrodeData);
            return true;
        }

        /// <summary>
        /// 转化
        /// </summary>
        /// <param name="otherElectrodeData">要转化的电极</param>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool OtherElectrodeToConvert(OtherElectrodeData otherElectrodeData, Body item)
        {
            // Resets the WCS before each body, so every body in a group starts from the group's
            // stored WCS whatever the previous conversion did.
            WorkPart.WCS.SetOriginAndMatrix(otherElectrodeData.WorkPoint3d, otherElectrodeData.WorkMM3X3);
            CreateElectrodeBaseData eleData = AnalysisElectrodeDataInitrial.GetOtherInitData(item);
            // Returns false without setting Information when the analysis yields no data.
            if (eleData == null) { return false; }
            otherElectrodeData.IsOtherExistWcs = eleData.IsOtherExistWcs;
            // The shared OriginalPartState is handed to the conversion, and the finally block
            // below calls ToOrigianlState on it.
            eleData.OriginalPartState = OriginalPartState;
            ElectrodeNonStandardData electrodeNonStandardData = new ElectrodeNonStandardData();
            electrodeNonStandardData.OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelor;
            electrodeNonStandardData.EleData = eleData;
            electrodeNonStandardData.Initrial();
            ElectrodeNonStandardHelper main = new ElectrodeNonStandardHelper(electrodeNonStandardData);
            try
            {
                // When the data check fails, the check's error text is copied to the group and
                // ClearAllTags is called on the helper before returning false.
                if (electrodeNonStandardData.CheckDataOtherElectorde())
                {
                    main.DrawingMain();                    
                }
                else
                {
                    otherElectrodeData.Information = electrodeNonStandardData.EleData.ErrorInformation;
                    main.ClearAllTags();
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception from the check or the drawing is shown in the listing window and
                // reported as a failure rather than thrown on.
                PubTools.ShowListingWindow("otherToLanrelor " + ex.Message);
                return false;
            }
            finally
            {
                // Runs on success, on failure and on exceptions, so the part state is restored
                // after every body attempt.
                electrodeNonStandardData.EleData.OriginalPartState.ToOrigianlState();
            }
            return true;
        }

        /// <summary>
        /// 转化成功后
        /// </summary>
        /// <param name="otherElectrodeData"></param>
        private void ConvertToSuccessfully(OtherElectrodeData otherElectrodeData)
        {  
            otherElectrodeData.Information = ToolsRes.Completed;
            otherElectrodeData.Converted = true;
            // Queues the group's layer for closing and removes it from the layers to reopen in
            // OriginalPartState.
            if (IsCloseLayerAfterCompletion)
            {
                OriginalPartState.CloseLayers.Add(otherElectrodeData.BodyLayer);
                OriginalPartState.OpenLayers.Remove(otherElectrodeData.BodyLayer);
            }
            // When the source has its own WCS, every body in the group was converted and all are
            // kept.
            if (otherElectrodeData.IsOtherExistWcs) { return; }
            List<Body> removeBodys = new List<Body>();
            foreach (Body item in otherElectrodeData.ElectrodeBodys)
            {
                // Keeps the first body and collects the rest in a separate list, because the group
                // list cannot be modified while it is being enumerated.
                if (otherElectrodeData.ElectrodeBodys[0] == item) { continue; }
                removeBodys.Add(item);
            }
            foreach (Body item in removeBodys)
            {
                otherElectrodeData.ElectrodeBodys.Remove(item);
                AllElectrodeTags.Remove(item.Tag);
                try
                {
                    // A delete that throws is ignored. The body has already been removed from the
                    // group and from AllElectrodeTags.
                    ufSession.Obj.DeleteObject(item.Tag);
                }
                catch (Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// 其他电极信息
    /// </summary>
    public class OtherElectrodeData
    {
        /// <summary>
        /// 标准体名
        /// </summary>
        public string BodyName { get; set; }

        /// <summary>
        /// 所在层
        /// </summary>
        public int BodyLayer { get; set; }

        /// <summary>
        /// 坐标系名称
        /// </summary>
        public string WcsName { get; set; }

        /// <summary>
        /// 坐标点
        /// </summary>
        public Point3d WorkPoint3d { get; set; }

        /// <summary>
        /// 方向
        /// </summary>
        public Matrix3x3 WorkMM3X3 { get; set; }

        /// <summary>
        /// 坐标系
        /// </summary>
        public CartesianCoordinateSystem WorkCoordinate { get; set; }

        /// <summary>
        /// 组合电极
        /// </summary>
        public List<Body> ElectrodeBodys { get; set; }

        /// <summary>
        /// 是否存在标准属性信息
        /// </summary>
        public bool NonExistAttribute { get; set; }

        /// <summary>
        /// 是否已经转化
        /// </summary>
        public bool Converted { get; set; }

        /// <summary>
        /// 原件是否有编程坐标
        /// </summary>
        public bool IsOtherExistWcs { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        public string Information { get; set; }

        /// <summary>
        /// New groups start unconverted, without a source WCS, with an empty message and an empty
        /// body list.
        /// </summary>
        public OtherElectrodeData()
        {
            Converted = false;
            IsOtherExistWcs = false;
            Information = string.Empty;
            ElectrodeBodys = new List<Body>();
        }

        /// <summary>
        /// 初始化坐标名称
        /// </summary>
        public void InitWcsName()
        {
            // Builds a name from the nine orientation elements rounded to 7 decimals and joined by
            // commas. The origin plays no part, so equal orientations give equal names.
            Matrix3x3 getOrt = WorkMM3X3;
            List<string> tmpStr = new List<string>();
            tmpStr.Add(Math.Round(getOrt.Xx, 7).ToString());
            tmpStr.Add(Math.Round(getOrt.Xy, 7).ToString());
            tmpStr.Add(Math.Round(getOrt.Xz, 7).ToString());
            tmpStr.Add(Math.Round(getOrt.Yx, 7).ToString());
            tmpStr.Add(Math.Round(getOrt.Yy, 7).ToString());
            tmpStr.Add(Math.Round(getOrt.Yz, 7).ToString());
            tmpStr.Add(Math.Round(getOrt.Zx, 7).ToString());
            tmpStr.Add(Math.Round(getOrt.Zy, 7).ToString());
            tmpStr.Add(Math.Round(getOrt.Zz, 7).ToString());
            // For the identity orientation the name is "WCS1,0,0,0,1,0,0,0,1". Number text follows
            // the current culture's formatting.
            WcsName = "WCS" + string.Join(",", tmpStr);
        }
    }


}
