/*
 * Gathers electrode data from the current NX session. It builds project information from the
 * display part's stored property, or from configured defaults when that property is incomplete. It
 * also collects the bodies to work on, the preferred coordinate system, and the electrodes
 * themselves, either as bodies (layer management) or as components (assembly management). Most
 * entry points use the current selection first and fall back to an interactive selection or a scan
 * of the part when nothing is selected. Electrode graphic data is grouped by an electrode key,
 * paired with drawing sheets whose names contain that key, and sorted by ElectrodeId. All members
 * are static and depend on ConfigData.Config and the session's display part, work part and
 * selection.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeInputOut;
using ValvaNia.Utils;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeInfoEntrance
    {
        /// <summary>
        /// 获取电极项目信息
        /// </summary>
        /// <returns></returns>
        public static ElectrodeProjectInformaion GetElectrodeProjectInformaion()
        {
            // Passing null makes the overload use the configured prefix regex from
            // ConfigData.Config.
            return GetElectrodeProjectInformaion(null);
        }

        /// <summary>
        /// 获取电极项目信息（可选传正则字符串）。
        ///  - 如果当前显示部件已经持有完整的 ElectrodeProjectInformaion 属性，直接返回属性里的值。
        ///  - 属性缺失时按「模具号 / 电极号前缀 / 材料 / 公差」的配置默认值生成。
        /// </summary>
        /// <param name="electrodeNumberPrefixRegex"></param>
        /// <returns></returns>
        public static ElectrodeProjectInformaion GetElectrodeProjectInformaion(string electrodeNumberPrefixRegex)
        {
            // 没打开部件时 Parts.Display 为 null，这里显式抛一个可读异常。
            NXObject display = Session.GetSession().Parts.Display;
            // Everything below reads the display part's JournalIdentifier or properties, so it
            // cannot continue without one.
            if (display == null)
            {
                throw new InvalidOperationException("当前没有打开的部件，无法读取电极项目信息。请先打开电极图档后再执行。");
            }

            // The stored property is returned as it is only when Mold_Number,
            // Electrode_Number_Prefix and Materials are all non-empty. Tolerance and the other
            // fields are not checked, so a stored object with an empty Tolerance is still
            // returned.
            ElectrodeProjectInformaion info = PropertyTool.GetProperty<ElectrodeProjectInformaion>(display);
            if (info != null
                && !string.IsNullOrEmpty(info.Mold_Number)
                && !string.IsNullOrEmpty(info.Electrode_Number_Prefix)
                && !string.IsNullOrEmpty(info.Materials))
            {
                return info;
            }

            // A partly filled stored property is discarded, not merged. Every field below comes
            // from the part name or from config.
            info = new ElectrodeProjectInformaion();
            SystemConfig config = ConfigData.Config;

            // Both values are regex extractions from the display part's JournalIdentifier. The
            // caller's regex replaces the configured one only for the prefix, never for the mold
            // number.
            info.Mold_Number = PubTools.GetRegexByValue(display.JournalIdentifier, config.RegularExpressionForMoldNumber);
            info.Electrode_Number_Prefix = PubTools.GetRegexByValue(display.JournalIdentifier, electrodeNumberPrefixRegex ?? config.RegularExpressionForElectrodeNumberPrefixes);

            // 取默认电极基准台模板，从其中拿材料和公差。
            ElectrodeBaseConfig defaultTemplate = config.DefaultElectrodeBaseConfig;
            if (defaultTemplate == null)
            {
                throw new InvalidOperationException("未配置「默认电极基准台模板」，无法生成电极项目信息。请先在系统配置里指定默认电极基准台模板后再执行。");
            }

            // Materials 用该基准台允许的第一种母材（没配时回落 "ST"）。
            string partMaterial = defaultTemplate.PartMaterialsBaseInformation ?? string.Empty;
            // Semicolons and commas both separate entries, and empty entries are dropped. For
            // example "P20;,718" gives ["P20","718"] and Materials "P20", while null or ";;" gives
            // an empty list and the "ST" fallback.
            List<string> materialList = partMaterial.Split(new[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            info.Materials = materialList.Count > 0 ? materialList[0] : "ST";

            // 公差从模板自己的 ElectrodeToleranceTemplates 拿第一个。
            ElectrodeToleranceTemplate toleranceTemplate = defaultTemplate.ElectrodeToleranceTemplates?.FirstOrDefault();
            // A missing ElectrodeToleranceTemplates list and an empty one both end here, because
            // the null-conditional FirstOrDefault yields null in both cases.
            if (toleranceTemplate == null)
            {
                throw new InvalidOperationException("默认电极基准台模板（" + defaultTemplate.Name + "）里没有电极公差模板，无法生成电极项目信息。请在系统配置里补充公差模板后再执行。");
            }
            info.Tolerance = toleranceTemplate.Name;

            // The component name is the extracted prefix with the configured suffix appended. A
            // prefix "M01E" and suffix "_ELE" give "M01E_ELE"; an empty prefix gives just the
            // suffix.
            info.Component_Name = info.Electrode_Number_Prefix + ConfigData.Config.ElectrodeComponentSuffix;
            info.Create_At = DateTime.Now;
            // Creator stays empty rather than null when no automation server config exists.
            info.Creator = ConfigData.Config.DefaultAutomationServerConfig == null
                ? string.Empty
                : ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            // Number_Of_Parts is a string, and a newly generated record always starts at "1".
            info.Number_Of_Parts = "1";
            return info;
        }

        /// <summary>
        /// 获取当前工作零件的工作件
        /// </summary>
        /// <returns></returns>
        public static PartBodyNamingData GetPartBodys()
        {
            // The UF session is needed only for the layer status query inside the loop.
            UFSession ufSession = UFSession.GetUFSession();

            PartBodyNamingData bodyNamings = new PartBodyNamingData();

            // 需要处理的实体（排除电极）
            foreach (Body body in Session.GetSession().Parts.Work.Bodies)
            {
                // Electrodes are excluded so that only workpiece bodies of the work part are
                // collected.
                if (PropertyTool.IsElectrode(body))
                {
                    continue;
                }

                // 图层过滤：图层在 1-256 范围内，且图层状态不为 关
                if (body.Layer < 1 || body.Layer > 256) { continue; }
                // The status query is reached only for layers 1–256. Only the inactive status
                // rejects a body; every other status keeps it.
                ufSession.Layer.AskStatus(body.Layer, out int layerStatus);
                if (layerStatus == UFConstants.UF_LAYER_INACTIVE_LAYER) { continue; }
                

                // Every body that passes the filters is kept, named or not. Names are deduplicated
                // with an ordinal, case-sensitive List.Contains, so "Core" and "core" both appear.
                bodyNamings.Bodys.Add(body);
                if (!string.IsNullOrEmpty(body.Name) && !bodyNamings.BodysName.Contains(body.Name))
                {
                    bodyNamings.BodysName.Add(body.Name);
                }
            }

            // 实体名称为空。工作件为实体名称为空的情况
            if (bodyNamings.BodysName.Count < 1)
            {
                // With no named body, including the case of no bodies at all, the electrode number
                // prefix becomes the single name. This call can throw when there is no display
                // part or the default template config is missing.
                ElectrodeProjectInformaion electrodeProjectInformaion = GetElectrodeProjectInformaion();
                bodyNamings.BodysName.Add(electrodeProjectInformaion.Electrode_Number_Prefix);
            }

            return bodyNamings;
        }

        /// <summary>
        /// 获取当前选中的工作件实体，没有选中时手动选择
        /// </summary>
        /// <returns></returns>
        public static PartBodyNamingData GetCurrentPartBodys()
        {
            PartBodyNamingData bodyNamings = new PartBodyNamingData();

            // Any selection at all skips manual selection. If every selected object is an
            // electrode or not a body, the result is empty rather than prompting.
            int selectedCount = UI.GetUI().SelectionManager.GetNumSelectedObjects();
            if (selectedCount > 0)// 选择了元素就不走手动选择
            {
                for (int i = 0; i < selectedCount; i++)
                {
                    var selected = UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
                    // Selected electrodes are ignored, since this method collects workpiece
                    // bodies.
                    if (PropertyTool.IsElectrode(selected.Tag))
                    {
                        continue;
                    }

                    Brep brep = null;
                    Body body = null;
                    if (selected is Body)
                    {
                        body = selected as Body;
                    }
                    else if (selected is Brep)
                    {
                        // For a Brep, only its first body is taken; a Brep with no bodies adds
                        // nothing.
                        brep = selected as Brep;
                        var bodys = brep.GetBodies();
                        if (bodys != null && bodys.Length > 0)
                        {
                            body = bodys[0];
                        }
                    }

                    // Selected objects that are neither Body nor Brep leave body null and are
                    // skipped.
                    if (body != null)
                    {
                        bodyNamings.Bodys.Add(body);
                        if (!string.IsNullOrEmpty(body.Name) && !bodyNamings.BodysName.Contains(body.Name))
                        {
                            bodyNamings.BodysName.Add(body.Name);
                        }
                    }
                }
            }
            else
            {
                // The manual path applies its own name fallback, which the selection branch above
                // does not.
                return MuaualSelectPartBodys();
            }

            // This branch adds no layer filter and no prefix fallback, so BodysName can be empty
            // when the selected bodies are unnamed.
            return bodyNamings;
        }

        /// <summary>
        /// 手动选择工作零件
        /// </summary>
        /// <returns></returns>
        public static PartBodyNamingData MuaualSelectPartBodys()
        {
            UFSession ufSession = UFSession.GetUFSession();
            PartBodyNamingData bodyNamings = new PartBodyNamingData();

            // Both solid and sheet bodies can be picked. No filter callback is given, so
            // electrodes are not excluded here.
            SelectNxObjectClass selectNxObject = new SelectNxObjectClass(null, new List<SelectTypeEnum> { SelectTypeEnum.Body , SelectTypeEnum.SheetBody });
            Tag[] tags = new Tag[0];
            // The third argument takes the same position that GetElectrodeBodyTags fills from its
            // onlyWorkPart flag.
            tags = selectNxObject.SelectNxObjects(ToolsRes.Please_select_the_entity, ToolsRes.Please_select_the_entity, true);
            // A cancelled or empty pick returns empty data without the prefix fallback, so callers
            // can detect that nothing was chosen.
            if (tags == null || tags.Length == 0)
            {
                return bodyNamings;
            }

            foreach (var tag in tags)
            {
                // Each returned tag is resolved through the object manager and cast to Body.
                Body body = ufSession.GetObjectManager().GetTaggedObject(tag) as Body;
                bodyNamings.Bodys.Add(body);
                if (!string.IsNullOrEmpty(body.Name) && !bodyNamings.BodysName.Contains(body.Name))
                {
                    bodyNamings.BodysName.Add(body.Name);
                }
            }

            // 实体名称为空。工作件为实体名称为空的情况
            if (bodyNamings.BodysName.Count < 1)
            {
                // Same rule as GetPartBodys: unnamed picks are named after the electrode number
                // prefix from the project information.
                ElectrodeProjectInformaion electrodeProjectInformaion = GetElectrodeProjectInformaion();
                bodyNamings.BodysName.Add(electrodeProjectInformaion.Electrode_Number_Prefix);
            }

            return bodyNamings;
        }

        /// <summary>
        /// 获取首选坐标系
        /// </summary>
        /// <returns></returns>
        public static CartesianCoordinateSystem GetDefaultCoordinates()
        {
            CartesianCoordinateSystem defaultDatumCoordinates = null;
            // The loop never breaks. If several systems carry the attribute as true, the last one
            // enumerated is returned; if none does, the result is null.
            foreach (CartesianCoordinateSystem csys in Session.GetSession().Parts.Work.CoordinateSystems)
            {
                // Temporary coordinate systems are never candidates.
                if (csys == null || csys.IsTemporary) continue;
                bool isDefault = false;
                var defaultObj = PropertyTool.GetAttribute(csys, "Default_Coordinates");
                // The attribute value is unboxed directly to bool, so it must be stored as a
                // boolean value.
                if (defaultObj != null) { isDefault = (bool)defaultObj; }

                if (isDefault)
                {
                    defaultDatumCoordinates = csys;
                }
            }

            return defaultDatumCoordinates;
        }

        /// <summary>
        /// 获取电极的 nxobject。管理类型为 body 就返回 body，为 component 就返回 component。异常的返回空
        /// </summary>
        /// <returns></returns>
        public static NXObject GetElectrodeNxobject()
        {
            // With a selection, the first selected object that is an electrode and is a Component,
            // a Body or a Brep with bodies is returned. Any later selected electrodes are ignored.
            int selectedCount = UI.GetUI().SelectionManager.GetNumSelectedObjects();
            if (selectedCount > 0)
            {
                for (int i = 0; i < selectedCount; i++)
                {
                    var selected = UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
                    if (!PropertyTool.IsElectrode(selected.Tag))
                    {
                        continue;
                    }

                    Tag tag = selected.Tag;
                    Brep brep = null;
                    if (selected is Component)
                    {
                        // A component electrode is returned as the component itself, not its
                        // prototype or bodies.
                        return selected as Component;
                    }
                    else if (selected is Body)
                    {
                        return selected as Body;
                    }
                    else if (selected is Brep)
                    {
                        // A Brep electrode resolves to its first body.
                        brep = selected as Brep;
                        var bodys = brep.GetBodies();
                        if (bodys != null && bodys.Length > 0)
                        {
                            tag = bodys[0].Tag;
                            return bodys[0];
                        }
                    }
                }
            }
            else
            {
                // The pick type follows the management mode: Component in Assemble mode, Body
                // otherwise. FilterProc then narrows the pick to electrodes.
                SelectTypeEnum selectType = SelectTypeEnum.Body;
                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assemble)
                {
                    selectType = SelectTypeEnum.Component;
                }
                SelectNxObjectClass selectNxObject = new SelectNxObjectClass(FilterProc, selectType);
                Tag tag = selectNxObject.SelectNxObject(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);
                // Tag.Null means the user cancelled, so null is returned.
                if (tag == Tag.Null)
                {
                    return null;
                }
                return NXObjectManager.Get(tag) as NXObject;
            }

            // Reached when the selection held no qualifying electrode; no manual pick is offered
            // in that case.
            return null;
        }

        /// <summary>
        /// 手动选择电极实体，返回所选实体的 Tag
        /// </summary>
        /// <returns></returns>
        public static List<Tag> GetElectrodeBodyTags()
        {
            // The parameterless form passes false as onlyWorkPart.
            return GetElectrodeBodyTags(false);
        }

        public static List<Tag> GetElectrodeBodyTags(bool onlyWorkPart)
        {
            List<Tag> tags = new List<Tag>();

            SelectTypeEnum selectType = SelectTypeEnum.Body;
            // No filter callback is given, so any body can be picked here, not only electrodes.
            SelectNxObjectClass selectNxObject = new SelectNxObjectClass(null, selectType);
            tags = selectNxObject.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, onlyWorkPart).ToList();

            return tags;
        }

        /// <summary>
        /// Selection filter used by GetElectrodeNxobject. It returns 1 to accept and 0 to reject,
        /// and accepts only a Component or Body that PropertyTool marks as an electrode.
        /// </summary>
        private static int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
        {
            TaggedObject taggedObject = NXObjectManager.Get(_object);
            if (taggedObject is Component || taggedObject is Body)
            {
                if (PropertyTool.IsElectrode(_object))
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// 获取电极的 body 的所有，按电极属性分组
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, List<Body>> GetElectrodeBodysDics()
        {
            // A new ElectrodeBodyClass is created on each call. Its dictionary keys become the
            // electrode keys in GetEntityElectrodeGraphicDatas.
            ElectrodeBodyClass platformClass = new ElectrodeBodyClass();
            return platformClass.GetElectrodeBodysDics();
        }

        /// <summary>
        /// 获取电极部件已创建的数据，文件打开
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeInfoData> GetElectrodesPartCreated()
        {
            // This goes through GetElectrodeGraphicDatas, so the management mode and, in assembly
            // mode, the current selection decide which electrodes are considered.
            var electrodes = GetElectrodeGraphicDatas();

            List<ElectrodeInfoData> electrodeInfoDatas = new List<ElectrodeInfoData>();
            foreach (var electrode in electrodes)
            {
                // Only entries whose PartCreated differs from DateTime.MinValue are kept; all
                // others are left out of the result.
                if (electrode.PartCreated != DateTime.MinValue)
                {
                    // An already loaded part with the same full path is reused before opening the
                    // file. The load status from Open is not examined.
                    if (electrode.ElectrodePart == null)
                    {
                        electrode.ElectrodePart = GetPart(electrode.ElectrodePartFilePath);
                    }

                    if (electrode.ElectrodePart == null)
                    {
                        PartLoadStatus status;
                        electrode.ElectrodePart = Session.GetSession().Parts.Open(electrode.ElectrodePartFilePath, out status);
                    }

                    electrodeInfoDatas.Add(electrode);
                }
            }

            return electrodeInfoDatas;
        }

        /// <summary>
        /// 获取电极部件文件，手动选择的部件文件，文件打开
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeInfoData> GetElectrodesPartFile()
        {
            var electrodeInfoDatas = new List<ElectrodeInfoData>();

            // The dialog starts in the work part's folder when there is a work part with a path.
            string workfilename = string.Empty;// 优先取当前零件
            if (Session.GetSession().Parts.Work != null)
            {
                workfilename = Session.GetSession().Parts.Work.FullPath;
            }

            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Multiselect = true;

            if (!string.IsNullOrEmpty(workfilename)) 
            {
                FileInfo info = new FileInfo(workfilename);
                openFileDialog.InitialDirectory = info.DirectoryName;
            }
            
            openFileDialog.Filter = "part files (*.prt)|*.prt";
            // A cancelled dialog returns an empty list.
            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                foreach (string function in openFileDialog.FileNames)
                {
                    // Each chosen file is looked up among the loaded parts first, and opened only
                    // if it is not loaded.
                    var part = GetPart(function);
                    if (part == null)
                    {
                        PartLoadStatus status;
                        part = Session.GetSession().Parts.Open(function, out status);
                    }

                    // The record is built with empty constructor arguments. Its file path,
                    // attribute and part are then set from the chosen file and the opened part.
                    ElectrodeInfoData data = new ElectrodeInfoData("", "");
                    data.SetElectrodePartFilePath(function);
                    data.SetAttribute(PropertyTool.GetProperty<ElectrodeAttribute>(part));
                    data.ElectrodePart = part;

                    electrodeInfoDatas.Add(data);
                }
            }
            return electrodeInfoDatas;
        }

        /// <summary>
        /// Linear scan over the session's parts with exact, case-sensitive string equality on
        /// FullPath. Returns null when the file is not loaded.
        /// </summary>
        public static Part GetPart(string file)
        {
            foreach (Part part in Session.GetSession().Parts)
            {
                if (part.FullPath == file)
                {
                    return part;
                }
            }

            return null;
        }


        /// <summary>
        /// 获取电极的图形信息
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeInfoData> GetElectrodeGraphicDatas()
        {
            // Layer mode reads bodies. Every other management type goes through the component
            // path.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
            {
                return GetEntityElectrodeGraphicDatas();
            }

            return GetComponentElectrodeGraphicDatas();
        }

        /// <summary>
        /// 以实体方式获取电极的图形信息
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeInfoData> GetEntityElectrodeGraphicDatas()
        {
            var electrodeInfoDatas = new List<ElectrodeInfoData>();

            // With no display part, the result is an empty list after a log entry, not an
            // exception.
            var part = Session.GetSession().Parts.Display;
            if (part == null)
            {
                Utils.PubTools.WriteNXLog("GetEntityElectrodeGraphicDatas: 当前没有显示部件，返回空电极列表。");
                return electrodeInfoDatas;
            }

            var sheets = new List<NXOpen.Drawings.DrawingSheet>();

            // Unnamed sheets are dropped, because matching below is done on the sheet name.
            foreach (var item in part.DrawingSheets)
            {
                if (item is NXOpen.Drawings.DrawingSheet sheet && !string.IsNullOrEmpty(sheet.Name))
                {
                    sheets.Add(sheet);
                }
            }

            // A null result from the body grouping is treated as no electrodes.
            Dictionary<string, List<Body>> elecBodys = GetElectrodeBodysDics() ?? new Dictionary<string, List<Body>>();

            foreach (var item in elecBodys)
            {
                if (item.Value == null || item.Value.Count == 0) continue;

                // Only the first body's property supplies the attribute for the whole group.
                Body tempBody = item.Value[0];

                ElectrodeInfoData electrodeInfoData = new ElectrodeInfoData(part.FullPath, part.JournalIdentifier);
                electrodeInfoData.Graphic = new ElectrodeGraphicData
                {
                    Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(tempBody),
                    Bodys = item.Value
                };
                // Work gaps are calculated after Bodys is assigned, since the calculation runs on
                // the populated graphic object.
                electrodeInfoData.Graphic.CalcMultiWorkGaps();
                // Sheets are matched by a case-sensitive substring of the key. A sheet named
                // "E10_A" contains both "E1" and "E10", and is matched only for the longer key "E10".
                var iter = sheets.Where(score => score.Name.Contains(item.Key)
                    && !elecBodys.Keys.Any(k => k.Length > item.Key.Length && k.Contains(item.Key) && score.Name.Contains(k)));
                electrodeInfoData.Sheets = iter.ToList();

                electrodeInfoDatas.Add(electrodeInfoData);
            }

            // Ordinal comparison sorts by character code, so "E10" comes before "E2". Null entries
            // compare as equal.
            electrodeInfoDatas.Sort((x, y) =>
            {
                if (x == null || y == null)
                {
                    return 0;
                }

                return string.Compare(x.ElectrodeId, y.ElectrodeId, StringComparison.Ordinal);
            });

            return electrodeInfoDatas;
        }

        /// <summary>
        /// 以部件装配方式获取电极的图形信息
        /// </summary>
        /// <returns></returns>
        public static List<ElectrodeInfoData> GetComponentElectrodeGraphicDatas()
        {
            var electrodeInfoDatas = new List<ElectrodeInfoData>();

            var part = Session.GetSession().Parts.Display;
            if (part == null)
            {
                // 没打开任何部件时安静返回空列表
                Utils.PubTools.WriteNXLog("GetComponentElectrodeGraphicDatas: 当前没有显示部件，返回空电极列表。");
                return electrodeInfoDatas;
            }

            var sheets = new List<NXOpen.Drawings.DrawingSheet>();

            foreach (var item in part.DrawingSheets)
            {
                if (item is NXOpen.Drawings.DrawingSheet sheet && !string.IsNullOrEmpty(sheet.Name))
                {
                    sheets.Add(sheet);
                }
            }

            // A null dictionary is treated as no electrodes. The keys are Electorde_ID values when
            // something is selected, and component display names otherwise.
            Dictionary<string, List<Component>> elecComponents = GetElectrodeComponents() ?? new Dictionary<string, List<Component>>();

            // The assembly-level attribute is read once from the display part and supplies the
            // mould number for every general electrode below.
            EvdatroAssAttribute evdatroAssAttribute = PropertyTool.GetProperty<EvdatroAssAttribute>(part);

            foreach (var item in elecComponents)
            {
                if (item.Value == null || item.Value.Count == 0) continue;

                Component tempComponent = item.Value[0];

                ElectrodeInfoData electrodeInfoData = new ElectrodeInfoData(part.FullPath, part.JournalIdentifier);
                // The attribute comes from the first component of each group and stands for the
                // whole group.
                var elecAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(tempComponent);

                // 没有读取到部件属性的电极跳过
                if (elecAttribute.Object_Type == DormeTia.ObjectTypeEnum.GeneralElectrode)
                {
                    // Only GeneralElectrode objects need ReadNxHXAttribute to succeed; electrodes
                    // of other object types are kept without this check.
                    var evdatroAttribute = ValvaNia.Utils.PropertyTool.ReadNxHXAttribute(tempComponent, elecAttribute);
                    if (evdatroAttribute == null)
                    {
                        continue;
                    }
                    if (evdatroAssAttribute != null)
                    {
                        // When the assembly attribute exists, its Moldnum replaces the electrode's
                        // own Mould_ID.
                        elecAttribute.Mould_ID = evdatroAssAttribute.Moldnum;
                    }
                    // Electorde_ID is overwritten with the dictionary key, which is the component
                    // display name when nothing was selected.
                    elecAttribute.Electorde_ID = item.Key;
                    // 保存属性到 part 上
                    var prototypePart = tempComponent.Prototype as Part;
                    // The mould number is written onto the first component's prototype part, so
                    // this read also changes attributes of that loaded part.
                    PropertyTool.SetAttribute(prototypePart, "Mould_ID", elecAttribute.Mould_ID);
                }

                electrodeInfoData.Graphic = new ElectrodeGraphicData
                {
                    Attribute = elecAttribute,
                    Components = item.Value
                };
                electrodeInfoData.Graphic.CalcMultiWorkGaps();
                // Sheets are matched by the same rule as in the entity path, applied to the
                // component keys.
                var iter = sheets.Where(score => score.Name.Contains(item.Key)
                    && !elecComponents.Keys.Any(k => k.Length > item.Key.Length && k.Contains(item.Key) && score.Name.Contains(k)));
                electrodeInfoData.Sheets = iter.ToList();

                electrodeInfoDatas.Add(electrodeInfoData);
            }

            // Same ordinal ElectrodeId sort as the entity path, so both modes return lists in the
            // same order.
            electrodeInfoDatas.Sort((x, y) =>
            {
                if (x == null || y == null)
                {
                    return 0;
                }

                return string.Compare(x.ElectrodeId, y.ElectrodeId, StringComparison.Ordinal);
            });

            return electrodeInfoDatas;
        }

        /// <summary>
        /// 获取电极部件
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, List<Component>> GetElectrodeComponents()
        {
            Dictionary<string, List<Component>> electrodeComponents = new Dictionary<string, List<Component>>();
            // The two branches use different keys. Selected components are keyed by their
            // Electorde_ID attribute, while scanned components are keyed by DisplayName.
            int selectedCount = UI.GetUI().SelectionManager.GetNumSelectedObjects();
            if (selectedCount != 0)// 选择了元素就不走手动选择
            {
                for (int i = 0; i < selectedCount; i++)
                {
                    // Every selected object is cast to NXObject before its type is checked.
                    NXObject selectedItem = (NXObject)UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
                    if (!(selectedItem is Component))
                    {
                        continue;
                    }

                    // The attribute is read before the electrode check, and its Electorde_ID
                    // becomes the grouping key.
                    ElectrodeAttribute elecAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(selectedItem);
                    if (PropertyTool.IsElectrode(selectedItem))
                    {
                        if (!electrodeComponents.ContainsKey(elecAttribute.Electorde_ID))
                        {
                            electrodeComponents.Add(elecAttribute.Electorde_ID, new List<Component> { selectedItem as Component });
                        }
                        else
                        {
                            electrodeComponents[elecAttribute.Electorde_ID].Add(selectedItem as Component);
                        }
                    }
                }
            }
            else
            {
                var part = Session.GetSession().Parts.Display;
                UFSession ufSession = UFSession.GetUFSession();

                if (part == null)
                {
                    Utils.PubTools.WriteNXLog("GetElectrodeComponents: 当前没有显示部件，按「没有电极」处理。");
                    return electrodeComponents;
                }

                // A display part without a root component is not an assembly, so there are no
                // components to scan.
                if (part.ComponentAssembly.RootComponent == null)
                {
                    Utils.PubTools.WriteNXLog("GetElectrodeComponents: 显示部件不是装配体（没有根组件），按「没有电极」处理。");
                    return electrodeComponents;
                }

                // Only direct children of the root are scanned; components nested deeper are not
                // visited.
                foreach (var childComponent in part.ComponentAssembly.RootComponent.GetChildren())
                {
                    // Suppressed, blanked and prototype-less components are skipped.
                    if (childComponent.IsSuppressed || childComponent.Prototype == null || childComponent.IsBlanked) continue;
                    // 图层过滤：判断图层状态不为 关
                    ufSession.Layer.AskStatus(childComponent.Layer, out int layerStatus);
                    // Only the inactive layer status excludes a component. Unlike GetPartBodys,
                    // there is no 1–256 range check here.
                    if (layerStatus == UFConstants.UF_LAYER_INACTIVE_LAYER) { continue; }

                    ElectrodeAttribute elecAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(childComponent);
                    if (PropertyTool.IsElectrode(childComponent))
                    {
                        // Instances that share a DisplayName are grouped in one list, so several
                        // copies of one electrode form one entry.
                        if (!electrodeComponents.ContainsKey(childComponent.DisplayName))
                        {
                            electrodeComponents.Add(childComponent.DisplayName, new List<Component> { childComponent });
                        }
                        else
                        {
                            electrodeComponents[childComponent.DisplayName].Add(childComponent);
                        }
                    }
                }
            }

            // Empty when nothing qualified; callers treat that as no electrodes.
            return electrodeComponents;
        }
    }
}
