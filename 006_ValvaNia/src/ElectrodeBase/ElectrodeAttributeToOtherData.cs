/*
 * Collects electrode bodies in the NX work part and rewrites their electrode attributes as either
 * an Aikun-style attribute set or a UP attribute set, optionally copying them onto the owning part
 * file and saving it. Bodies enter either through interactive selection (AddSelectBody) or by
 * scanning a whole part (ConvertPartFile), and in both cases bodies sharing a layer and a name are
 * grouped into one OtherElectrodeData entry in OtherElectrodes. ToConvert and ConvertPartFile both
 * funnel each entry through ConvertElectrode, which sets the WCS to the entry's stored frame,
 * builds the target attribute object per body from its ElectrodeAttribute and writes it.
 * AllElectrodeTags keeps a body from being listed twice, and writtenPrtPartTags keeps a part from
 * being saved more than once per batch. Per-entry state (Converted, PrtWritten, Information) lets
 * a later ToConvert call retry only what failed or was left unwritten.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using GalnoZo;
using DormeTia;
using ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.UF;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>电极属性转其他管理软件（LANRELOR/UP）的数据上下文。</summary>
    public class ElectrodeAttributeToOtherData : IElectrodeAttributeConversionData
    {
        /// <summary>
        /// Used both as the progress dialog title and as the first line of the listing window and
        /// log messages.
        /// </summary>
        private static string ProgressTitle => OtherElectrodeAttributeToLanrelorRes.ConvertToOtherTitle;

        /// <summary>
        /// Selects which attribute set ConvertElectrode builds; any value other than the two
        /// handled cases makes every conversion fail with an unsupported-target message.
        /// </summary>
        public OtherAttributeTypeToLanrelorEnum OtherAttributeType { get; set; } = OtherAttributeTypeToLanrelorEnum.NorlerioAttribute;
        /// <summary>
        /// May be null; only when it is set (and IsCloseLayerAfterCompletion is true) does a
        /// successful conversion move the electrode's layer from OpenLayers to CloseLayers.
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// Tags of every body already held in some entry, including same-name siblings pulled in by
        /// CreateElectrodeData, so reselecting any of them does not create a second entry.
        /// </summary>
        public List<Tag> AllElectrodeTags { get; } = new List<Tag>();

        public bool IsCloseLayerAfterCompletion { get; set; }

        public List<OtherElectrodeData> OtherElectrodes { get; } = new List<OtherElectrodeData>();

        public bool Applied { get; set; }
        /// <summary>
        /// When true, ConvertElectrode also writes the first body's target attributes onto the
        /// owning part and ToConvert keeps revisiting entries whose part write has not yet
        /// succeeded.
        /// </summary>
        public bool WritePrtAttribute { get; set; }
        /// <summary>
        /// Snapshot of the WCS origin taken in the constructor; it is get-only and does not follow
        /// later WCS changes.
        /// </summary>
        public Point3d CurWorkPoint3d { get; }

        public Matrix3x3 CurWorkMM3X3 { get; }
        /// <summary>
        /// Frame recorded into each entry created by CreateElectrodeData, so reassigning it before
        /// selecting changes the WCS that ConvertElectrode later restores for those entries.
        /// </summary>
        public CartesianCoordinateSystem CurCoordinate { get; set; }
        public Part WorkPart { get; }

        private readonly UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Parts already saved after a part-level write; HashSet.Add returning false suppresses a
        /// repeated save, and the set is cleared only per group in ConvertPartFile.
        /// </summary>
        private readonly HashSet<Tag> writtenPrtPartTags = new HashSet<Tag>();

        public ElectrodeAttributeToOtherData()
        {
            // The WCS values are captured once here from whatever part is the work part at
            // construction time.
            WorkPart = Session.GetSession().Parts.Work;
            CurWorkPoint3d = WorkPart.WCS.CoordinateSystem.Origin;
            CurWorkMM3X3 = WorkPart.WCS.CoordinateSystem.Orientation.Element;
            CurCoordinate = WorkPart.WCS.CoordinateSystem;
        }

        /// <summary>选择要生成电极列表的实体。</summary>
        public void AddSelectBody()
        {
            // FilterProc restricts the pick to bodies whose Object_Type marks them as electrodes.
            var selector = new SelectNxObjectClass(FilterProc, SelectTypeEnum.Body);
            var tags = selector.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);
            if (tags == null || tags.Length == 0) return;

            foreach (var tag in tags)
            {
                // A tag already present was either chosen earlier or added as a sibling of an
                // earlier pick; for example picking bodies A and B that are both named E1 on layer
                // 20 yields one entry holding both, and B is skipped here.
                if (AllElectrodeTags.Contains(tag)) continue;
                if (!(ufs.GetObjectManager().GetTaggedObject(tag) is Body body)) continue;

                AllElectrodeTags.Add(tag);
                CreateElectrodeData(body);
            }
        }

        /// <summary>
        /// Removes the entry and frees all of its body tags so those bodies can be selected again;
        /// an entry not in the list leaves the tag set untouched.
        /// </summary>
        public void RemoveElectrode(OtherElectrodeData electrode)
        {
            if (!OtherElectrodes.Remove(electrode)) return;
            foreach (var b in electrode.ElectrodeBodys) AllElectrodeTags.Remove(b.Tag);
        }

        private int FilterProc(Tag nxTag, int[] type, IntPtr userData, IntPtr select)
        {
            var candidate = ufs.GetObjectManager().GetTaggedObject(nxTag);
            // Returning 1 accepts the object during selection. Only bodies carrying an electrode
            // Object_Type can be candidate.
            return candidate is Body b && IsLanrelorElectrode(b) ? UFConstants.UF_UI_SEL_ACCEPT : UFConstants.UF_UI_SEL_REJECT;
        }

        /// <summary>
        /// Builds one entry from the picked body plus every other electrode body on the same layer
        /// with the same name, stamping it with the current CurCoordinate frame.
        /// </summary>
        private void CreateElectrodeData(Body body)
        {
            var data = new OtherElectrodeData
            {
                BodyLayer = body.Layer,
                BodyName = body.Name,
                WcsName = string.IsNullOrEmpty(CurCoordinate.Name) ? "WCS" : CurCoordinate.Name,
                WorkPoint3d = CurCoordinate.Origin,
                WorkMM3X3 = CurCoordinate.Orientation.Element,
                WorkCoordinate = CurCoordinate
            };
            data.InitWcsName();
            data.ElectrodeBodys.Add(body);

            foreach (var obj in WorkPart.Layers.GetAllObjectsOnLayer(body.Layer))
            {
                // Siblings must match layer, exact name and electrode type; their tags are
                // registered so that selecting them later is skipped in AddSelectBody.
                if (!(obj is Body b) || b == body || b.Name != body.Name || !IsLanrelorElectrode(b)) continue;
                data.ElectrodeBodys.Add(b);
                if (!AllElectrodeTags.Contains(b.Tag)) AllElectrodeTags.Add(b.Tag);
            }

            // A body without an electrode Object_Type is still listed but flagged, and ToConvert
            // filters flagged entries out.
            if (!IsLanrelorElectrode(body))
            {
                data.NonExistAttribute = true;
                data.Information = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherMissingAttributes;
            }
            OtherElectrodes.Add(data);
        }

        /// <summary>
        /// Reads the Object_Type attribute as text and accepts only the names of four electrode
        /// kinds; a missing attribute gives false.
        /// </summary>
        private static bool IsLanrelorElectrode(NXObject nxObject)
        {
            var attr = PropertyTool.GetAttribute(nxObject, "Object_Type");
            if (attr == null) return false;
            var value = attr.ToString();
            return value == ObjectTypeEnum.GeneralElectrode.ToString()
                || value == ObjectTypeEnum.AlienElectrode.ToString()
                || value == ObjectTypeEnum.MultiBodiesElectrode.ToString()
                || value == ObjectTypeEnum.RoughAndFineElectrode.ToString();
        }

        /// <summary>将电极属性转换为目标属性（LANRELOR/UP）。</summary>
        public bool ToConvert()
        {
            var stopwatch = Stopwatch.StartNew();
            // Entries without attributes are never converted; otherwise an entry is picked when
            // not yet converted, or, with WritePrtAttribute on, also when its part write is still
            // pending, e.g. Converted=true and PrtWritten=false is picked again.
            var toConvert = OtherElectrodes
                .Where(item => !item.NonExistAttribute && (WritePrtAttribute ? !item.Converted || !item.PrtWritten : !item.Converted))
                .ToList();
            var result = true;
            ProgressManager.SetProgress(ProgressTitle, ProgressTitle, 0, 0);

            // A failure marks the overall result false but the loop continues with the remaining
            // entries.
            for (var i = 0; i <= toConvert.Count - 1; i++)
            {
                var item = toConvert[i];
                // Progress reports position i + 1 of the total, so the last item shows count of
                // count.
                ProgressManager.SetProgress(ProgressTitle, item.BodyName, toConvert.Count, i + 1);
                if (!ConvertElectrode(item)) result = false;
            }

            stopwatch.Stop();
            // ElapsedMilliseconds / 1000 is integer division, so 2500 ms is reported as 2 seconds;
            // nothing is shown when no entry was selected.
            if (toConvert.Count > 0) PubTools.ShowListingWindow(new[] { ProgressTitle, "NUM:" + toConvert.Count, string.Format(ToolsRes.Total_time_seconds, stopwatch.ElapsedMilliseconds / 1000) });
            ProgressManager.Close();
            return result;
        }

        /// <summary>
        /// Returns true only when every body in the entry and, if requested, the part were written;
        /// on any false return Converted stays false so ToConvert will pick the entry up again.
        /// </summary>
        private bool ConvertElectrode(OtherElectrodeData electrodeData)
        {
            try
            {
                // The WCS is moved to the frame stored in the entry before attributes are built,
                // so box measurements and the WCS fields written into the Aikun set refer to that
                // frame; it is not restored afterwards.
                WorkPart.WCS.SetOriginAndMatrix(electrodeData.WorkPoint3d, electrodeData.WorkMM3X3);
                object partAttribute = null;
                ElectrodeAttribute partSource = null;
                foreach (var body in electrodeData.ElectrodeBodys)
                {
                    // Each body's own ElectrodeAttribute is the source, so bodies in one group can
                    // receive different values.
                    var source = PropertyTool.GetProperty<ElectrodeAttribute>(body);
                    switch (OtherAttributeType)
                    {
                        case OtherAttributeTypeToLanrelorEnum.NorlerioAttribute:
                            var aikun = CreateAikunAttribute(source, body, electrodeData.WorkPoint3d, electrodeData.WorkMM3X3);
                            // Stale titles and same-titled attributes of a conflicting type are
                            // deleted first so the written set stands alone on the body.
                            PrepareAikunBodyAttributes(body);
                            PropertyTool.SetProperty(aikun, body, string.Empty);
                            // ATTR_NAME_MARK is always set to ELECTRODE in the Aikun set, so its
                            // absence after writing is taken as a failed write.
                            if (!PropertyTool.CheckPropertyExist(body, "ATTR_NAME_MARK"))
                            {
                                electrodeData.Information = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherAikunWriteFailed;
                                return false;
                            }
                            // Only the first body's attribute object and source are kept for the
                            // part-level write.
                            if (partAttribute == null)
                            {
                                partAttribute = aikun;
                                partSource = source;
                            }
                            break;
                        case OtherAttributeTypeToLanrelorEnum.UPAttribute:
                            var up = CreateUPAttribute(source, body);
                            PropertyTool.SetProperty(up, body, string.Empty);
                            // The UP set always carries UP_PART_MOLD_BADY_TYPE, so its presence
                            // confirms the write.
                            if (!PropertyTool.CheckPropertyExist(body, "UP_PART_MOLD_BADY_TYPE"))
                            {
                                electrodeData.Information = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherUpWriteFailed;
                                return false;
                            }
                            if (partAttribute == null)
                            {
                                partAttribute = up;
                                partSource = source;
                            }
                            break;
                        default:
                            electrodeData.Information = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherUnsupportedTarget;
                            return false;
                    }
                }

                // PrtWritten guards against rewriting the part on a rerun where only a body write
                // had failed earlier.
                if (WritePrtAttribute && !electrodeData.PrtWritten)
                {
                    if (!WritePartPrtAttributes(electrodeData, partAttribute, partSource)) return false;
                    electrodeData.PrtWritten = true;
                }

                electrodeData.Converted = true;
                electrodeData.Information = ToolsRes.Completed;
                if (IsCloseLayerAfterCompletion && OriginalPartState != null)
                {
                    OriginalPartState.CloseLayers.Add(electrodeData.BodyLayer);
                    OriginalPartState.OpenLayers.Remove(electrodeData.BodyLayer);
                }
                return true;
            }
            catch (Exception ex)
            {
                // The message plus stack trace becomes the entry's status and is also shown in the
                // listing window.
                electrodeData.Information = ex.Message + ex.StackTrace;
                PubTools.ShowListingWindow(ProgressTitle + ": " + ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Copies the chosen attribute set onto the part that owns the entry's first body, falling
        /// back to the work part; a null target, an empty body list or no part yields true without
        /// writing.
        /// </summary>
        private bool WritePartPrtAttributes(OtherElectrodeData electrodeData, object target, ElectrodeAttribute source)
        {
            try
            {
                if (target == null) return true;
                var electrode = electrodeData.ElectrodeBodys.FirstOrDefault();
                if (electrode == null) return true;
                if (!(electrode.OwningPart is Part part)) part = WorkPart;
                if (part == null) return true;

                // The Aikun path writes every value as a string attribute through
                // SetPartStringAttribute, whereas any other target is written by PropertyTool onto
                // the part.
                if (target is NxAikunAttribute aikun && OtherAttributeType == OtherAttributeTypeToLanrelorEnum.NorlerioAttribute)
                {
                    var aikunSource = source ?? PropertyTool.GetProperty<ElectrodeAttribute>(electrode);
                    var allAttributes = BuildAikunPrtAttributes(aikun, aikunSource);
                    PrepareAikunPartAttributes(part);
                    foreach (var attr in allAttributes) SetPartStringAttribute(part, attr.Key, attr.Value);
                }
                else
                {
                    PropertyTool.SetProperty(target, part, string.Empty);
                }

                // Saves the part only the first time its tag is added in the current batch,
                // without saving components or closing it.
                if (writtenPrtPartTags.Add(part.Tag)) part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                return true;
            }
            catch (Exception ex)
            {
                // A failure here is logged and stored on the entry, and ConvertElectrode then
                // returns false with Converted still unset.
                PubTools.WriteNXLog(ProgressTitle + " 图档属性写入异常: " + ex.Message + ex.StackTrace);
                electrodeData.Information = string.Format(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherPartWriteFailed, ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Writes one string user attribute with an empty category; a null value becomes an empty
        /// string and the model update is deferred.
        /// </summary>
        private static void SetPartStringAttribute(NXObject obj, string title, string value)
        {
            var info = new NXObject.AttributeInformation
            {
                Category = string.Empty,
                Title = title,
                Type = NXObject.AttributeType.String,
                StringValue = value ?? string.Empty
            };
            obj.SetUserAttribute(info, Update.Option.Later);
        }

        /// <summary>转换单个图文件中的电极实体。</summary>
        public bool ConvertPartFile(Part part, out string information)
        {
            information = string.Empty;
            if (part == null)
            {
                information = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherNullPart;
                return false;
            }

            try
            {
                var electrodes = new List<Body>();
                // Bodies belonging to a component are skipped so only the part's own bodies are
                // converted.
                foreach (Body body in part.Bodies)
                    if (body.OwningComponent == null && IsLanrelorElectrode(body)) electrodes.Add(body);
                // Fallback for a part holding exactly one body without an electrode Object_Type:
                // it is accepted when PropertyTool.IsElectrode says so.
                if (electrodes.Count == 0 && part.Bodies.ToArray().Length == 1)
                {
                    var body = part.Bodies.ToArray()[0];
                    if (body.OwningComponent == null && PropertyTool.IsElectrode(body)) electrodes.Add(body);
                }
                if (electrodes.Count == 0)
                {
                    information = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherNoElectrodes;
                    return false;
                }

                // Key joins layer and name, with a null name treated as empty; bodies on layer 5
                // named E1, E1 and on layer 6 named E1 give two groups.
                var groups = electrodes.GroupBy(body => body.Layer + "|" + (body.Name ?? string.Empty));
                var successCount = 0;
                var failNames = new List<string>();
                foreach (var group in groups)
                {
                    // Clearing here lets the part be saved again after each group's part-level
                    // write.
                    writtenPrtPartTags.Clear();
                    var groupData = CreatePartElectrodeData(group.ToList());
                    // Each group is appended to OtherElectrodes as well, so it shows up alongside
                    // selected entries.
                    OtherElectrodes.Add(groupData);
                    if (ConvertElectrode(groupData)) successCount++;
                    else failNames.Add(groupData.BodyName + ":" + groupData.Information);
                }

                // Success requires every group to convert; otherwise information lists each
                // failing group as name:message separated by "; ".
                if (successCount == groups.Count())
                {
                    information = string.Format(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherConvertedGroups, successCount);
                    return true;
                }
                information = string.Join("; ", failNames);
                return false;
            }
            catch(Exception ex)
            {
                information = ex.Message + ex.StackTrace;
                return false;
            }
        }

        /// <summary>
        /// Unlike CreateElectrodeData this reads the work part's WCS at call time rather than
        /// CurCoordinate, and it takes layer and name from the first body of the group.
        /// </summary>
        private OtherElectrodeData CreatePartElectrodeData(List<Body> bodies)
        {
            var workCoordinate = WorkPart.WCS.CoordinateSystem;
            var data = new OtherElectrodeData
            {
                BodyLayer = bodies[0].Layer,
                BodyName = bodies[0].Name,
                WcsName = string.IsNullOrEmpty(workCoordinate.Name) ? "WCS" : workCoordinate.Name,
                WorkPoint3d = workCoordinate.Origin,
                WorkMM3X3 = workCoordinate.Orientation.Element,
                WorkCoordinate = workCoordinate
            };
            data.InitWcsName();
            data.ElectrodeBodys.AddRange(bodies);
            return data;
        }

        /// <summary>
        /// Values come first from the electrode attributes and fall back to measurements of the
        /// body's box; for example with Specs "40*20*15" and no Shape_Height_Maximun, length, width
        /// and height become 40, 20 and 15.
        /// </summary>
        private static NxAikunAttribute CreateAikunAttribute(ElectrodeAttribute source, Body body, Point3d wcsOrigin, Matrix3x3 wcsMatrix)
        {
            var detail = ParseSize(source.Specs);
            var stockSize = ParseSize(source.Material_Spec);
            var box = new DetailedBox(body.Tag, Tag.Null);
            var length = PositiveOrFallback(detail[0], box.WcsLength);
            var width = PositiveOrFallback(detail[1], box.WcsWidth);
            // Height prefers Shape_Height_Maximun, then the third Specs value, then the box
            // height.
            var height = PositiveOrFallback(source.Shape_Height_Maximun, PositiveOrFallback(detail[2], box.WcsHeight));
            // Without a datum plane height the base height is the box height capped at 8, e.g. a
            // 5-high box gives 5 and a 30-high box gives 8.
            var baseZ = PositiveOrFallback(source.Datum_Plane_Z_Maximun, Math.Min(8, box.WcsHeight));
            // Stock length and width default to the electrode's length and width when
            // Material_Spec does not supply them.
            var stockLength = PositiveOrFallback(stockSize[0], length);
            var stockWidth = PositiveOrFallback(stockSize[1], width);
            var electrodeId = FirstNotEmpty(source.Electorde_ID, source.Object_Name, body.Name);
            var electrodeNo = GetElectrodeNumber(electrodeId);
            // Material prefers the fine, then semi-finish, then rough material, each only when its
            // count is above zero, and finally the general Materials value.
            var material = FirstNotEmpty(source.Fine_Count > 0 ? source.Fine_Materials : null,
                source.Semi_Finish_Count > 0 ? source.Semi_Finish_Materials : null,
                source.Rough_Count > 0 ? source.Rough_Materials : null,
                source.Materials);
            var remark = FirstNotEmpty(source.Processing_Remarks, source.Remarks, source.EDM_Remarks);
            // The original Specs and Material_Spec text is kept as written; only when blank is it
            // rebuilt from numbers, e.g. 40, 20, 15 gives "40*20*15".
            var electrodeSize = FirstNotEmpty(source.Specs, FormatSize(length, width, height));
            var stockSizeText = FirstNotEmpty(source.Material_Spec, FormatSize(stockLength, stockWidth, PositiveOrFallback(stockSize[2], height)));

            // Remark-driven flags are 1 when the remark contains the keyword case-insensitively,
            // counts and gaps are written both as numbers and as invariant-culture strings, and
            // base area is length times width, e.g. 40 * 20 = 800.
            var aikun = new NxAikunAttribute
            {
                铣穿 = Contains(remark, "铣穿") ? 1 : 0,
                线割 = Contains(remark, "线割") ? 1 : 0,
                X长 = length >= width ? 1 : 0,
                基准象限 = GetBaseQuadrant(source.BaseChamferDirection),
                基准台倒角 = source.BaseChamferDirection == ChamferDirectionType.None ? 0 : 2,
                基准台圆角 = 2,
                电极长 = height,
                FIXTURE_OFFSET_W = source.Fixture_Center_Offset_Y,
                FIXTURE_OFFSET_L = source.Fixture_Center_Offset_X,
                形状 = FirstNotEmpty(source.Electrode_Shape, "方形"),
                基准台尺寸Z = baseZ,
                基准台尺寸Y = width,
                基准台尺寸X = length,
                火花位中 = source.Semi_Finish_Gap,
                基准台中心Y = box.WcsMinY + box.WcsWidth / 2,
                基准台中心X = box.WcsMinX + box.WcsLength / 2,
                电打面积 = source.Processing_Area,
                基准台面积 = length * width,
                备料宽 = stockWidth,
                备料长 = stockLength,
                当前电极工作层 = body.Layer.ToString(CultureInfo.InvariantCulture),
                ELE_BLANK_SIZE_R = stockSizeText,
                ELE_BLANK_SIZE_M = stockSizeText,
                ELE_BLANK_SIZE_F = stockSizeText,
                ELE_BLANK_SIZE = stockSizeText,
                STOCK_REMARK = source.Processing_Remarks ?? string.Empty,
                备料尺寸 = stockSizeText,
                加长杆 = "未设置",
                夹具名称 = source.Clamping_Block_Name ?? string.Empty,
                电打对象 = "钢件",
                摇动方式 = source.Shake_Method ?? string.Empty,
                纹面 = source.Surface_Roughness ?? string.Empty,
                电极名称 = electrodeId,
                设计人 = source.Creator ?? string.Empty,
                产品类型 = " ",
                最小基准面积 = length * width,
                扣体 = source.Gap_Offset_Body ? "Y" : "N",
                CONNECTOR = 0,
                ELE_F_COUNT = source.Fine_Count.ToString(CultureInfo.InvariantCulture),
                件数幼 = source.Fine_Count,
                ELE_F_SG = FormatNumber(source.Fine_Gap),
                火花位幼 = source.Fine_Gap,
                ELE_S_COUNT = source.Semi_Finish_Count.ToString(CultureInfo.InvariantCulture),
                件数中 = source.Semi_Finish_Count,
                ELE_S_SG = FormatNumber(source.Semi_Finish_Gap),
                ELE_R_COUNT = source.Rough_Count.ToString(CultureInfo.InvariantCulture),
                件数粗 = source.Rough_Count,
                ELE_R_SG = FormatNumber(source.Rough_Gap),
                火花位粗 = source.Rough_Gap,
                分材料 = HasMultipleMaterials(source) ? 1 : 0,
                电极材料精 = FirstNotEmpty(source.Fine_Materials, material),
                电极材料中 = FirstNotEmpty(source.Semi_Finish_Materials, material),
                电极材料粗 = FirstNotEmpty(source.Rough_Materials, material),
                QIANGONG = source.Fitter ?? " ",
                ELE_MATERIAL = ToAikunMaterialCode(material),
                电极材料 = material,
                ELE_USE = source.Processing_Method ?? string.Empty,
                电极类型 = source.Processing_Method ?? string.Empty,
                ATTR_NAME_MARK = "ELECTRODE",
                图号 = " ",
                WCSZ = wcsOrigin.Z,
                WCSY = wcsOrigin.Y,
                WCSX = wcsOrigin.X,
                WCS = FormatMatrix(wcsMatrix, ",", false),
                电极号 = electrodeNo,
                MOULD_PLUS_TYPE = "电极" + NormalizeElectrodeNumber(electrodeNo),
                IQ_ELE_AREA = GetBodySurfaceArea(body),
                CNC电极尺寸 = electrodeSize,
                备注 = remark,
                EleVersionID = string.Empty,
                基准平面扣火花位 = source.Gap_Offset_Body ? 1 : 0,
                备注列表 = 1,
                装配 = source.Object_Type == ObjectTypeEnum.ElectrodeAssemblyComponents ? 1 : 0,
                急件 = Contains(remark, "急件") ? 1 : 0,
                修模 = Contains(remark, "修模") ? 1 : 0,
                新模 = Contains(remark, "新模") ? 1 : 0,
                扫描 = Contains(remark, "扫描") ? 1 : 0,
                刻字 = Contains(remark, "刻字") ? 1 : 0,
                抛光 = Contains(remark, "抛光") ? 1 : 0,
                避空 = Contains(remark, "避空") ? 1 : 0,
                ZhiJU = 0,
                检测Igs = 0,
                翻面 = Contains(remark, "翻面") ? 1 : 0,
                基准台中心Z = box.WcsMaxZ,
                WAIFA = 0,
                NIUJIAO = 0,
                车床 = Contains(remark, "车床") ? 1 : 0
            };
            return aikun;
        }

        /// <summary>
        /// Builds the UP set with the same size fallbacks as CreateAikunAttribute, writing
        /// electrode and stock sizes as "L X W X H" text.
        /// </summary>
        private static NxUPAttribute CreateUPAttribute(ElectrodeAttribute source, Body body)
        {
            var detail = ParseSize(source.Specs);
            var stockSize = ParseSize(source.Material_Spec);
            var box = new DetailedBox(body.Tag, Tag.Null);
            var length = PositiveOrFallback(detail[0], box.WcsLength);
            var width = PositiveOrFallback(detail[1], box.WcsWidth);
            var height = PositiveOrFallback(source.Shape_Height_Maximun, PositiveOrFallback(detail[2], box.WcsHeight));
            var stockLength = PositiveOrFallback(stockSize[0], length);
            var stockWidth = PositiveOrFallback(stockSize[1], width);
            var stockHeight = PositiveOrFallback(stockSize[2], height);
            var remark = FirstNotEmpty(source.Processing_Remarks, source.Remarks, source.EDM_Remarks);

            return new NxUPAttribute
            {
                UP_ELECTRODE_SPECIFICATION = FormatUpSize(stockLength, stockWidth, stockHeight),
                UP_PART_WP_SPECIFICATION = FormatUpSize(length, width, height),
                UP_ELECTRODE_ROUGH_MATERIAL = source.Rough_Materials ?? string.Empty,
                UP_ELECTRODE_ROUGH_SPACE = source.Rough_Gap,
                UP_ELECTRODE_ROUGH_QUANTITY = source.Rough_Count,
                UP_ELECTRODE_SUITABLE_MATERIAL = source.Semi_Finish_Materials ?? string.Empty,
                UP_ELECTRODE_SUITABLE_SPACE = source.Semi_Finish_Gap,
                UP_ELECTRODE_SUITABLE_QUANTITY = source.Semi_Finish_Count,
                UP_ELECTRODE_FINE_MATERIAL = source.Fine_Materials ?? string.Empty,
                UP_ELECTRODE_FINE_SPACE = source.Fine_Gap,
                UP_ELECTRODE_FINE_QUANTITY = source.Fine_Count,
                UP_PART_MOLD_BADY_TYPE = 9,
                UP_PART_WP_REMARK = remark,
                UP_EDM_OBJ_NAME = source.Object_Name ?? string.Empty,
                UP_EDM_OBJ_HANDLE = string.Empty,
                UP_PART_WP_TECHNICAL_RM = source.EDM_Remarks ?? string.Empty,
                UP_PART_WP_PROCESS_RM = source.Process_Description ?? string.Empty,
                UP_ELECTRODE_EDM_POSITION = string.Empty
            };
        }

        /// <summary>
        /// E.g. 40, 20 and 15.5 give "40 X 20 X 15.5".
        /// </summary>
        private static string FormatUpSize(double x, double y, double z) => string.Join(" X ", FormatNumber(x), FormatNumber(y), FormatNumber(z));

        /// <summary>
        /// Splits a size text into up to three numbers; missing or unparsable parts stay 0, so
        /// "D20*10*5" gives 20, 10, 5 and "1,200x50" gives 1200, 50, 0.
        /// </summary>
        private static double[] ParseSize(string value)
        {
            var result = new double[3];
            if (string.IsNullOrWhiteSpace(value)) return result;
            // Leading D or d characters are removed and both ASCII and full-width commas are
            // dropped, so commas act as thousands separators rather than delimiters.
            var normalized = value.Trim().TrimStart('D', 'd').Replace("，", string.Empty).Replace(",", string.Empty);
            var parts = normalized.Split(new[] { '*', 'x', 'X', '×' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < result.Length && i < parts.Length; i++) double.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]);
            return result;
        }

        private static string FormatSize(double x, double y, double z) => string.Join("*", FormatNumber(x), FormatNumber(y), FormatNumber(z));

        /// <summary>
        /// Joins the nine matrix elements row by row; with reverseXZ the X and Z rows are negated
        /// and plain FormatNumber is used, otherwise FormatMatrixNumber.
        /// </summary>
        private static string FormatMatrix(Matrix3x3 matrix, string separator, bool reverseXZ)
        {
            var axCoefficient = reverseXZ ? -1.0 : 1.0;
            var azCoefficient = reverseXZ ? -1.0 : 1.0;
            var values = new[] { matrix.Xx * axCoefficient, matrix.Xy * axCoefficient, matrix.Xz * axCoefficient, matrix.Yx, matrix.Yy, matrix.Yz, matrix.Zx * azCoefficient, matrix.Zy * azCoefficient, matrix.Zz * azCoefficient };
            return string.Join(separator, values.Select(value => reverseXZ ? FormatNumber(value) : FormatMatrixNumber(value)));
        }

        /// <summary>
        /// Values within 1e-8 of an integer print as that integer plus a trailing dot, e.g. 1 gives
        /// "1." and 0.999999999 also gives "1."; others print up to eight decimals, e.g.
        /// "0.70710678".
        /// </summary>
        private static string FormatMatrixNumber(double value)
        {
            var rounded = Math.Round(value, 8);
            if (Math.Abs(rounded - Math.Round(rounded)) < 0.00000001) return Math.Round(rounded).ToString(CultureInfo.InvariantCulture) + ".";
            return rounded.ToString("0.########", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Up to eight decimals with trailing zeros dropped, e.g. 12.50 gives "12.5".
        /// </summary>
        private static string FormatNumber(double value) => value.ToString("0.########", CultureInfo.InvariantCulture);
        /// <summary>
        /// Non-positive values take the fallback, which is clamped to at least 0; e.g. 0 with
        /// fallback 35.2 gives 35.2 and -1 with fallback -3 gives 0.
        /// </summary>
        private static double PositiveOrFallback(double value, double fallback) => value > 0 ? value : Math.Max(0, fallback);

        /// <summary>
        /// Returns the first value that is not null or whitespace, or an empty string when none
        /// qualifies.
        /// </summary>
        private static string FirstNotEmpty(params string[] values) => values.FirstOrDefault(value => !string.IsNullOrWhiteSpace(value)) ?? string.Empty;

        /// <summary>
        /// Takes the last segment after splitting on underscores and hyphens, e.g. "M01-E_003"
        /// gives "003"; an id made only of separators is returned as is.
        /// </summary>
        private static string GetElectrodeNumber(string electrodeId)
        {
            if (string.IsNullOrWhiteSpace(electrodeId)) return string.Empty;
            var parts = electrodeId.Split(new[] { '_', '-' }, StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? electrodeId : parts[parts.Length - 1];
        }

        /// <summary>
        /// Purely numeric text loses leading zeros, e.g. "003" becomes "3"; anything else such as
        /// "A3" is returned unchanged.
        /// </summary>
        private static string NormalizeElectrodeNumber(string electrodeNumber)
        {
            if (int.TryParse(electrodeNumber, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number))
                return number.ToString(CultureInfo.InvariantCulture);
            return electrodeNumber;
        }

        /// <summary>
        /// Sums the area of every face and rounds away from zero, e.g. 12.5 gives 13; any exception
        /// while measuring yields 0.
        /// </summary>
        private static int GetBodySurfaceArea(Body body)
        {
            try 
            { 
                var area = body.GetFaces().Sum(face => CalcTools.GetFaceArea(face.Tag));
                return (int)Math.Round(area, MidpointRounding.AwayFromZero);
            } 
            catch (Exception) { return 0; }
        }

        /// <summary>
        /// Spaces and middle dots are removed before matching, so "Cu " maps to CU; text matching
        /// neither material is returned trimmed but otherwise unchanged.
        /// </summary>
        private static string ToAikunMaterialCode(string material)
        {
            if (string.IsNullOrWhiteSpace(material)) return string.Empty;
            var normalized = material.Trim().Replace(" ", string.Empty).Replace("·", string.Empty);
            if (normalized.IndexOf("铜", StringComparison.OrdinalIgnoreCase) >= 0 || normalized.Equals("CU", StringComparison.OrdinalIgnoreCase)) return "CU";
            if (normalized.IndexOf("石墨", StringComparison.OrdinalIgnoreCase) >= 0 || normalized.Equals("GR", StringComparison.OrdinalIgnoreCase)) return "GR";
            return material.Trim();
        }

        /// <summary>
        /// Case-insensitive substring test that is false for a null or empty source.
        /// </summary>
        private static bool Contains(string source, string value) => !string.IsNullOrEmpty(source) && source.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;

        /// <summary>
        /// None and any unlisted direction both map to quadrant 0.
        /// </summary>
        private static int GetBaseQuadrant(ChamferDirectionType direction)
        {
            // Quadrants are numbered counter-clockwise starting from the right-top corner.
            switch (direction)
            {
                case ChamferDirectionType.RightTop: return 1;
                case ChamferDirectionType.LeftTop: return 2;
                case ChamferDirectionType.LeftBottom: return 3;
                case ChamferDirectionType.RightBottom: return 4;
                case ChamferDirectionType.None: return 0;
                default: return 0;
            }
        }

        /// <summary>
        /// True when at least two distinct non-blank materials exist, ignoring case; "CU", "cu" and
        /// blank give false, "CU" and "GR" give true.
        /// </summary>
        private static bool HasMultipleMaterials(ElectrodeAttribute source) => new[] { source.Rough_Materials, source.Semi_Finish_Materials, source.Fine_Materials }.Where(value => !string.IsNullOrWhiteSpace(value)).Distinct(StringComparer.OrdinalIgnoreCase).Skip(1).Any();

        /// <summary>整理将写入 PRT 图档属性的艾坤字段。</summary>
        private Dictionary<string, string> BuildAikunPrtAttributes(NxAikunAttribute target, ElectrodeAttribute source)
        {
            // Every public property of the Aikun type becomes a string entry keyed by the property
            // name, so adding a property to that type adds a part attribute.
            var allAttributes = typeof(NxAikunAttribute).GetProperties().ToDictionary(property => property.Name, property => AikunPrtValueToString(property.GetValue(target, null)));
            // Part-only defaults are applied after the properties and overwrite any property with
            // the same key.
            foreach (var attr in AikunPartOnlyAttributes) allAttributes[attr.Key] = attr.Value;
            // DESIGNER is set last, so the creator from the source replaces the empty default.
            allAttributes["DESIGNER"] = source?.Creator ?? string.Empty;
            return allAttributes;
        }

        /// <summary>
        /// Doubles and floats use FormatNumber, integers use invariant culture, null becomes empty
        /// and anything else uses its own ToString.
        /// </summary>
        private static string AikunPrtValueToString(object value)
        {
            if (value == null) return string.Empty;
            if (value is double number) return FormatNumber(number);
            if (value is int integer) return integer.ToString(CultureInfo.InvariantCulture);
            if (value is float single) return FormatNumber(single);
            return value.ToString();
        }

        /// <summary>
        /// Fixed values added only to the part, never to bodies.
        /// </summary>
        private static readonly Dictionary<string, string> AikunPartOnlyAttributes = new Dictionary<string, string>
        {
            { "CNCOFFSETY", "0" },
            { "CNCOFFSETX", "0" },
            { "REMARK", string.Empty },
            { "CHECKER", string.Empty },
            { "AUDITOR", string.Empty },
            { "APPROVER", string.Empty },
            { "DB_PART_NAME", string.Empty },
            { "DB_PART_NO", string.Empty },
            { "SHEET_NUM", string.Empty },
            { "NO_OF_SHEET", string.Empty },
            { "SCALE", string.Empty },
            { "CAL_WEIGHT", string.Empty },
            { "WEIGHT", string.Empty },
            { "DESIGNER", string.Empty }
        };

        /// <summary>
        /// Titles removed from each body, under every type in AikunAttributeTypes, before the Aikun
        /// set is written.
        /// </summary>
        private static readonly string[] LegacyAikunBodyAttributeTitles =
        {
            "EDM_POS_NAME",
            "CMMEDMTRANSFMTX",
            "镜像",
            "ELE_SIZE",
            "ELE_REMARK",
            "EROWA_NAME",
            "PART_NAME",
            "ELE_BY_NAME",
            "DIMBODY",
            "ELE_CHAMFER_QUA",
            "BASE_HEIGHT",
            "EDMDIRECTION",
            "侧打电极",
            "基准象限R",
            "FIXTUREROTATE"
        };

        /// <summary>
        /// Titles removed from the part, under every type, before the Aikun part attributes are
        /// written.
        /// </summary>
        private static readonly string[] LegacyAikunPartAttributeTitles =
        {
            "基准象限R", "镜像", "ANALYZED", "BASE_C_ANGLE", "BASE_HEIGHT", "CALCULATED", "CMMEDMTRANSFMTX", "CMMPOSMET",
            "DIMBODY", "EDM_POS_NAME", "EDMDIRECTION", "ELE_BY_NAME", "ELE_CHAMFER_QUA", "ELE_NUM_F", "ELE_NUM_M", "ELE_NUM_R",
            "ELE_REMARK", "ELE_SIZE", "ELE_Texture", "ELE_TextureF", "ELE_TextureM", "ELE_TextureR", "ELESparkF", "ELESparkM", "ELESparkR",
            "EROWA_NAME", "Fixture_Name", "Interference_Check", "Interference_Result", "OPERATION0", "OPERATION1", "OPERATION10",
            "OPERATION2", "OPERATION3", "OPERATION4", "OPERATION5", "OPERATION6", "OPERATION7", "OPERATION8", "OPERATION9",
            "PART_NAME", "TexTureAll"
        };

        /// <summary>
        /// The attribute types checked when deleting by title; a title stored under any other type
        /// is left in place.
        /// </summary>
        private static readonly NXObject.AttributeType[] AikunAttributeTypes =
        {
            NXObject.AttributeType.Boolean,
            NXObject.AttributeType.Integer,
            NXObject.AttributeType.Real,
            NXObject.AttributeType.String,
            NXObject.AttributeType.Time
        };

        /// <summary>
        /// For each Aikun property, keeps only the type matching its C# type (int to Integer,
        /// double to Real, otherwise String) under that title.
        /// </summary>
        private static void PrepareAikunBodyAttributes(NXObject body)
        {
            foreach (var title in LegacyAikunBodyAttributeTitles) DeleteNamedUserAttribute(body, title);
            foreach (var property in typeof(NxAikunAttribute).GetProperties())
            {
                var expectedType = GetAikunAttributeType(property.PropertyType);
                DeleteConflictingAttributeTypes(body, property.Name, expectedType);
            }
        }

        private static void PrepareAikunPartAttributes(NXObject part)
        {
            foreach (var title in LegacyAikunPartAttributeTitles) DeleteNamedUserAttribute(part, title);
            // On the part every Aikun and part-only title is expected as String, since
            // SetPartStringAttribute writes all of them as text.
            foreach (var property in typeof(NxAikunAttribute).GetProperties()) DeleteConflictingAttributeTypes(part, property.Name, NXObject.AttributeType.String);
            foreach (var title in AikunPartOnlyAttributes.Keys) DeleteConflictingAttributeTypes(part, title, NXObject.AttributeType.String);
        }

        private static NXObject.AttributeType GetAikunAttributeType(Type propertyType)
        {
            if (propertyType == typeof(int)) return NXObject.AttributeType.Integer;
            if (propertyType == typeof(double)) return NXObject.AttributeType.Real;
            return NXObject.AttributeType.String;
        }

        /// <summary>
        /// Deletes every attribute stored under the title with a type other than the expected one,
        /// including whole arrays, with the update deferred.
        /// </summary>
        private static void DeleteConflictingAttributeTypes(NXObject obj, string title, NXObject.AttributeType expectedType)
        {
            foreach (var type in AikunAttributeTypes)
            {
                if (type == expectedType) continue;
                if (obj.HasUserAttribute(title, type, 0))
                    obj.DeleteUserAttribute(type, title, true, Update.Option.Later);
            }
        }

        /// <summary>
        /// Deletes the title under every listed type, so a title stored as both Integer and String
        /// loses both.
        /// </summary>
        private static void DeleteNamedUserAttribute(NXObject obj, string title)
        {
            foreach (var type in AikunAttributeTypes)
            {
                if (obj.HasUserAttribute(title, type, 0))
                {
                    obj.DeleteUserAttribute(type, title, true, Update.Option.Later);
                }
            }
        }
    }
}
