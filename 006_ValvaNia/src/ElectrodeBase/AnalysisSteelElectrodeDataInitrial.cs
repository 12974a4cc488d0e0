using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Holds the steel lists, the selection settings and the data under construction; one instance
    /// is meant to serve a sequence of Get* calls, so state left by one call is seen by the next.
    /// </summary>
    public class AnalysisSteelElectrodeDataInitrial
    {
        #region 可配置参数
        /// <summary>
        /// Distinct prototype parts found under the visible children of the work assembly, filled
        /// only by GetComponent; in layer mode it is left as the caller set it.
        /// </summary>
        public List<Part> SteelParts { get; set; }
        /// <summary>
        /// Journal identifiers already added to SteelParts, used to keep one entry per part when
        /// the same part is instanced several times.
        /// </summary>
        private List<string> SteelPartsNames { get; set; }
        private UFSession ufs { get; set; } = UFSession.GetUFSession();
        /// <summary>
        /// Steel body tags: GetSteelBody appends to this list, GetComponent replaces it, and
        /// GetFaceToBodytags removes each body picked as an electrode.
        /// </summary>
        public List<Tag> SteelBodyTags { get; set; } = new List<Tag>();
        /// <summary>
        /// When true, selection takes a single object, and NonStandardCheck reloads or imports
        /// attributes from the chosen body after the ID is computed.
        /// </summary>
        public bool NonStandard { get; set; } = false;
        /// <summary>
        /// Edit mode: selection is limited to electrode bodies, GetInitData reuses the picked
        /// electrode, and the top-face lookup for a body prefers a face marked ZDirPlan.
        /// </summary>
        public bool IsEdit { get; set; } = false;
        /// <summary>
        /// Which foreign attribute set to read from a non-standard body; with None,
        /// NonStandardCheck may detect it, and the detected value stays on the instance for later
        /// calls.
        /// </summary>
        public OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; } = OtherAttributeTypeToLanrelorEnum.None;
        /// <summary>
        /// Object types offered by the selection dialog. GetSelectTags overwrites this list from
        /// IsEdit or the configured select type, and GetFaceToBodytags narrows it to the type
        /// actually picked. A later prompt keeps that narrowed list when the configured type is
        /// neither Face nor SolidBody.
        /// </summary>
        private List<SelectTypeEnum> selectTypeEnums { get; set; } = new List<SelectTypeEnum>() { SelectTypeEnum.Body, SelectTypeEnum.Face };
        /// <summary>
        /// Material spec handed to every data object the builders create; FirstFindReset is called
        /// on it each time GetInitData, DoGetInitData or the mirror builder hands it over.
        /// </summary>
        public ElectrodeStandardMaterialSpec STDMaterialSpec { get; set; } = new ElectrodeStandardMaterialSpec(); // 添加材料规格属性

        #endregion

        /// <summary>
        /// Read once when the instance is created, so a later replacement of
        /// ConfigData.Config.DefaultElectrodeBaseConfig is not seen here. The builders give data
        /// the object returned by config.Clone() rather than this instance.
        /// </summary>
        ElectrodeBaseConfig config = ConfigData.Config.DefaultElectrodeBaseConfig;
        /// <summary>
        /// The data under construction; each builder assigns a new object and the private helpers
        /// fill it in place.
        /// </summary>
        CreateElectrodeBaseData data = null;

        /// <summary>
        /// Project information (mold number, electrode prefix, tolerance), read again at the start
        /// of every builder and used by the ID and attribute steps.
        /// </summary>
        private ElectrodeProjectInformaion informaion { get; set; }

        #region 获取数据
        /// <summary>
        /// 抽出钢体零件公共接口
        /// </summary>
        /// <returns></returns>
        public bool GetPartBodys()
        {
            // Chooses the steel source by management mode. In layer mode it is the body list from
            // ElectrodeInfoEntrance.GetPartBodys; otherwise it is the visible child components of
            // the work assembly.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
            {
                return GetSteelBody();
            }
            else
            {
                return GetComponent();
            }
        }

        /// <summary>
        /// Adds the tag of each named body from ElectrodeInfoEntrance.GetPartBodys and skips
        /// unnamed bodies. Tags are appended to whatever SteelBodyTags already holds, and the
        /// result is always true.
        /// </summary>
        private bool GetSteelBody()
        {
            List<Body> lstBody = ElectrodeInfoEntrance.GetPartBodys().Bodys;
            foreach (Body item in lstBody)
            {
                if (string.IsNullOrEmpty(item.Name))
                    continue;
                SteelBodyTags.Add(item.Tag);
            }

            return true;
        }

        /// <summary>
        /// Rebuilds SteelParts and SteelPartsNames from the direct children of the work assembly
        /// root, then replaces SteelBodyTags with the tags that CreateElectrodeBaseUtils derives
        /// from the kept children. With no root component it returns true, with both part lists
        /// empty and SteelBodyTags unchanged.
        /// </summary>
        private bool GetComponent()
        {
            SteelParts = new List<Part>();
            SteelPartsNames = new List<string>();
            Part workPart = Session.GetSession().Parts.Work;
            if (workPart.ComponentAssembly.RootComponent == null)
                return true;
            List<Component> lstchildComps = new List<Component>();
            foreach (Component item in workPart.ComponentAssembly.RootComponent.GetChildren())
            {
                // Electrode components are excluded from the steel set before any layer test.
                if (PropertyTool.IsElectrode(item)) continue;
                // Layer numbers outside 1 to 256 are skipped before AskStatus is called with them.
                if (item.Layer < 1 || item.Layer > 256) continue;
                int status = 0;
                ufs.Layer.AskStatus(item.Layer, out status);
                // Skips the child when its layer is inactive, when it is blanked, or when it is
                // suppressed; a visible child on an active layer passes, and the same child with
                // IsBlanked true does not.
                if (!(status != UFConstants.UF_LAYER_INACTIVE_LAYER && !item.IsBlanked) || item.IsSuppressed) continue;
                // Only children whose prototype is a Part are kept; any other child is dropped.
                Part part = item.Prototype as Part;
                if (part != null)
                    lstchildComps.Add(item);
            }
            // Descends through the kept children and their subtrees to collect each distinct part.
            GetSteelComponentsData(lstchildComps.ToArray());
            SteelBodyTags = CreateElectrodeBaseUtils.GetSteelComponentsDataTags(lstchildComps.ToArray());
            // Sets the work part back to the one captured at the start, after the collection
            // calls.
            PubTools.SetWorkPart(workPart);
            return true;
        }

        /// <summary>
        /// 递归遍历树组件
        /// </summary>
        /// <param name="Components"></param>
        private void GetSteelComponentsData(Component[] Components)
        {
            // Depth-first walk. A blanked, suppressed or part-less component is skipped together
            // with its whole subtree. A component whose part is already listed is still descended
            // into, so its children are collected.
            foreach (Component item in Components)
            {
                if (item.IsBlanked || item.Prototype.OwningPart == null || item.IsSuppressed) continue;
                Part Child_Part = item.Prototype as Part;
                // Parts are deduplicated by JournalIdentifier, so a part used by three components
                // appears once, at the place it was first met.
                if (!SteelPartsNames.Contains(Child_Part.JournalIdentifier))
                {
                    SteelPartsNames.Add(Child_Part.JournalIdentifier);
                    SteelParts.Add(Child_Part);
                }
                GetSteelComponentsData(item.GetChildren());
            }
        }

        #endregion

        /// <summary>
        /// 获取初始化参数，创建电极标准化与半标准化
        /// </summary>
        /// <returns>初始化参数</returns>
        public CreateElectrodeBaseData GetInitData()
        {
            // Project information is read again on every call instead of being cached.
            informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            // Defaults come from the steel lists of GetPartBodys, the next electrode layer from
            // GetLayer, and the chamfer corners decoded from the ChamferDirection flags; for
            // example LeftTop|RightBottom sets LeftTop and RightBot true and the other two false.
            // WorkP3 and WorkM3 record the current WCS.
            data = new CreateElectrodeBaseData
            {
                PartASM = Session.GetSession().Parts.Work,
                SteelBodyTags = SteelBodyTags,
                SteelParts = SteelParts,
                ElectrodeId = "",
                EleLayer = GetLayer(),
                IsBlackAutoIncremental = true,
                LeftTop = (config.ChamferDirection & ChamferDirectionType.LeftTop) != 0,
                RightTop = (config.ChamferDirection & ChamferDirectionType.RightTop) != 0,
                LeftBot = (config.ChamferDirection & ChamferDirectionType.LeftBottom) != 0,
                RightBot = (config.ChamferDirection & ChamferDirectionType.RightBottom) != 0,
                BaseHeight = config.BaseHeightCU,
                DefaultGapTemplate = config.DefaultElectrodeGapTemplateName,
                ToleranceType = informaion.Tolerance,
                WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin,
                WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element,
            };

            // ReadGapTemplate is called only after BaseConfig and DefaultGapTemplate have been
            // assigned.
            data.BaseConfig = (ElectrodeBaseConfig)config.Clone();
            data.ReadGapTemplate();

            data.FixtureData.IsFixturePreview = config.IsFixturePreview;
            data.FixtureData.FixtureTranslucency = config.FixtureTranslucency;
            data.FixtureData.LongPoleTranslucency = config.LongPoleTranslucency;
            data.FixtureData.EDMHeadTranslucency = config.EDMHeadTranslucency;

            data.ElectrodeData.GraphicData = new Entity.ElectrodeGraphicData();
            // Attributes start from those stored on the work part; the design gap type is then set
            // to the configured default.
            data.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(data.PartASM);

            //BaseConfig 默认的，不是编辑的
            data.ElectrodeData.Attribute.Design_Gap_Type = data.BaseConfig.DefaultDesignGapType;

            data.IsNonStandard = NonStandard;
            data.IsSparkGapOffset = config.IsDefaultSparkGapOffseet;
            data.IsMultiMatrix = config.IsDefaultMulitBody;
            data.DesignGapType = data.BaseConfig.DefaultDesignGapType;
            data.IsEdit = IsEdit;
            data.ApplyDefaultProcessTags();

            // 添加材料规格属性
            data.STDMaterialSpec = STDMaterialSpec;
            // The spec is reset each time it is handed to new data.
            STDMaterialSpec.FirstFindReset();

            // Edit path: the user picks an existing electrode body, which then supplies the
            // attributes, the orientation and the top face.
            if (IsEdit)
            {
                // With IsEdit set, GetSelectTags offers bodies only and FilterProc accepts only
                // electrode bodies.
                Tag[] selectTags = GetSelectTags(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes);
                if (selectTags == null || selectTags.Length < 1)
                {
                    // No pick returns null before anything in the part is changed.
                    return null;
                }
                // Only the first selected object is used.
                Body body = ufs.GetObjectManager().GetTaggedObject(selectTags[0]) as Body;
                // For an electrode inside a component, work moves to its wave-linked body. The
                // component is recorded as EditEleCom, the linked body loses its parameters, and
                // it is put on the picked body's layer, so the layer that ToLanrelorWcs reads next
                // matches the original.
                if (body.OwningComponent != null)
                {
                    int layer = body.Layer;
                    data.EditEleCom = body.OwningComponent;
                    Tag waveLinkBody = BodyTools.GetWaveLinkBody(body.Tag);
                    ufs.Modl.DeleteBodyParms(new Tag[] { waveLinkBody });
                    body = ufs.GetObjectManager().GetTaggedObject(waveLinkBody) as Body;
                    ufs.Obj.SetLayer(waveLinkBody, layer);
                }
                // Reads the electrode attributes and turns the WCS to the electrode's back matrix,
                // keeping the origin; the bool result is not checked here.
                ToLanrelorWcs(body);
                // WorkP3 and WorkM3 are captured again because ToLanrelorWcs may have rotated the
                // WCS after the initializer recorded it.
                data.WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
                data.WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
                // Passes the picked body itself instead of prompting again.
                if (!GetFaceToBodytags(new Tag[] { body.Tag }))
                {
                    return null;
                }
            }
            else
            {
                // Null makes GetFaceToBodytags prompt for faces or bodies.
                if (!GetFaceToBodytags(null))
                {
                    return null;
                }
            }
            // The ID is built from the data.EleLayer set by GetLayer. For non-standard electrodes,
            // NonStandardCheck may then replace the layer and attributes with those stored on the
            // chosen body.
            CalcEleID();
            if (!NonStandardCheck()) { return null; }
            // A new OriginalPartStaus is attached only when every earlier step succeeded.
            data.OriginalPartState = new OriginalPartStaus();
            return data;
        }

        /// <summary>
        /// Builds data for an electrode body that carries attributes from another system. The body
        /// is always treated as non-standard, and its attributes are read according to
        /// OtherAttributeTypeToLanrelor, which may also turn the WCS. The body then becomes the
        /// only shape. Unlike GetInitData, this neither prompts nor computes an electrode ID.
        /// </summary>
        public CreateElectrodeBaseData GetOtherInitData(Body electrodeBody)
        {
            informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            data = new CreateElectrodeBaseData
            {
                PartASM = Session.GetSession().Parts.Work,
                SteelBodyTags = SteelBodyTags,
                SteelParts = SteelParts,
                ElectrodeId = "",
                EleLayer = GetLayer(),
                IsBlackAutoIncremental = true,
                LeftTop = (config.ChamferDirection & ChamferDirectionType.LeftTop) != 0,
                RightTop = (config.ChamferDirection & ChamferDirectionType.RightTop) != 0,
                LeftBot = (config.ChamferDirection & ChamferDirectionType.LeftBottom) != 0,
                RightBot = (config.ChamferDirection & ChamferDirectionType.RightBottom) != 0,
                BaseHeight = config.BaseHeightCU,
                DefaultGapTemplate = config.DefaultElectrodeGapTemplateName,
                ToleranceType = informaion.Tolerance,
                WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin,
                WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element,
            };

            data.BaseConfig = (ElectrodeBaseConfig)config.Clone();

            // Here the process tags are applied before the gap template is read, the reverse of
            // GetInitData's order.
            data.ApplyDefaultProcessTags();

            data.ReadGapTemplate();

            data.FixtureData.IsFixturePreview = config.IsFixturePreview;
            data.FixtureData.FixtureTranslucency = config.FixtureTranslucency;
            data.FixtureData.LongPoleTranslucency = config.LongPoleTranslucency;
            data.FixtureData.EDMHeadTranslucency = config.EDMHeadTranslucency;

            data.ElectrodeData.GraphicData = new Entity.ElectrodeGraphicData();
            data.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(data.PartASM);

            data.IsNonStandard = true;
            data.STDMaterialSpec = STDMaterialSpec;

            // Reading the foreign attributes may set a new WCS orientation, take EleLayer from the
            // body and clear DefaultGapTemplate; a failed read returns null.
            if (!ReadOtherAttribute(electrodeBody))
            {
                return null;
            }
            // When the foreign attributes give no surface roughness, the first entry of the
            // configured RoughnesBase list is used. For example "0.8;1.6,3.2" yields "0.8"; a null
            // or separator-only list leaves Roughness unchanged.
            if (string.IsNullOrEmpty(data.ElectrodeData.Attribute.Surface_Roughness))
            {
                string roughnesBase = config.RoughnesBase;
                string firstRoughness = (roughnesBase == null) ? null : roughnesBase.Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault<string>();
                if (!string.IsNullOrEmpty(firstRoughness))
                {
                    data.Roughness = firstRoughness;
                }
            }
            // Captured again because ReadOtherAttribute may have set a new WCS matrix.
            data.WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
            data.WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            // A body tag is passed, so GetFaceToBodytags takes its body path and looks up this
            // body's top face.
            if (!GetFaceToBodytags(new Tag[] { electrodeBody.Tag }))
            {
                return null;
            }
            return data;
        }

        /// <summary>
        /// Dispatches on OtherAttributeTypeToLanrelor. QuickCam, NxTool and XCAttribute go to
        /// helpers that also turn the WCS. The other four only read the attributes, take the mold
        /// number from the project and the layer from the body, and clear the gap template. A null
        /// reader result gives false; None reads nothing and gives true.
        /// </summary>
        private bool ReadOtherAttribute(Body electrodeBody)
        {
            switch (OtherAttributeTypeToLanrelor)
            {
                case OtherAttributeTypeToLanrelorEnum.QuickCam:
                    return ToQuickCamWcs(electrodeBody);
                case OtherAttributeTypeToLanrelorEnum.NxTool:
                    return ToNxToolWcs(electrodeBody);
                case OtherAttributeTypeToLanrelorEnum.UPAttribute:
                    NxUPAttribute upAttr = PropertyTool.ReadNxUPAttribute(electrodeBody, data.ElectrodeData.Attribute);
                    if (upAttr == null)
                    {
                        return false;
                    }
                    data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                    data.EleLayer = electrodeBody.Layer;
                    data.DefaultGapTemplate = string.Empty;
                    data.ReadEditAttribute();
                    break;
                case OtherAttributeTypeToLanrelorEnum.XCAttribute:
                    return ToXClAttributeWcs(electrodeBody);
                case OtherAttributeTypeToLanrelorEnum.JUAttribute:
                    NxJUAttribute jpAttr = PropertyTool.ReadNxJUAttribute(electrodeBody, data.ElectrodeData.Attribute);
                    if (jpAttr == null)
                    {
                        return false;
                    }
                    data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                    data.EleLayer = electrodeBody.Layer;
                    data.DefaultGapTemplate = string.Empty;
                    data.ReadEditAttribute();
                    break;
                case OtherAttributeTypeToLanrelorEnum.EvdatroAttribute:
                    EvdatroAttribute slAttr = PropertyTool.ReadNxHXAttribute(electrodeBody, data.ElectrodeData.Attribute);
                    if (slAttr == null)
                    {
                        return false;
                    }
                    data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                    data.EleLayer = electrodeBody.Layer;
                    data.DefaultGapTemplate = string.Empty;
                    data.ReadEditAttribute();
                    break;
                case OtherAttributeTypeToLanrelorEnum.NorlerioAttribute:
                    NxNorlerioAttribute ak_Attr = PropertyTool.ReadNxNorlerioAttribute(electrodeBody, data.ElectrodeData.Attribute);
                    if (ak_Attr == null)
                    {
                        return false;
                    }
                    data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                    data.EleLayer = electrodeBody.Layer;
                    data.DefaultGapTemplate = string.Empty;
                    data.ReadEditAttribute();
                    break;
                case OtherAttributeTypeToLanrelorEnum.None:
                    break;
            }
            return true;
        }

        /// <summary>
        /// Reads QuickCam attributes, then turns the WCS about its current origin to a matrix
        /// derived from the body and the base face type in ELE_CHAMFER_QUA; IsOtherExistWcs is set
        /// only when that matrix is found. Any exception, including from int.Parse on a non-numeric
        /// ELE_CHAMFER_QUA, is swallowed and true is still returned, keeping whatever was set
        /// before the throw.
        /// </summary>
        private bool ToQuickCamWcs(Body electrodeBody)
        {
            try
            {
                NxQuickAttribute quickAttr = PropertyTool.ReadQuickProperty(electrodeBody, data.ElectrodeData.Attribute);
                if (quickAttr == null)
                {
                    return false;
                }
                data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                data.EleLayer = electrodeBody.Layer;
                data.DefaultGapTemplate = string.Empty;
                data.ReadEditAttribute();
                Part work = Session.GetSession().Parts.Work;
                Point3d point3d = work.WCS.Origin;
                Matrix3x3 matrix3x;
                // ELE_CHAMFER_QUA is parsed as an integer and cast to a QuickBaseFaceTypeEnum
                // value.
                if (CalcTools.GetQuickEleM3x3(electrodeBody, out matrix3x, (NxQuickAttribute.QuickBaseFaceTypeEnum)int.Parse(quickAttr.ELE_CHAMFER_QUA)))
                {
                    work.WCS.SetOriginAndMatrix(point3d, matrix3x);
                    data.IsOtherExistWcs = true;
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Same steps for NxTool attributes, with the matrix from GetElectrodeBackM3x3. Here an
        /// exception returns false, so GetOtherInitData returns null.
        /// </summary>
        private bool ToNxToolWcs(Body electrodeBody)
        {
            try
            {
                NxToolAttribute toolAttr = PropertyTool.ReadNxToolAttribute(electrodeBody, data.ElectrodeData.Attribute);
                if (toolAttr == null)
                {
                    return false;
                }
                data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                data.EleLayer = electrodeBody.Layer;
                data.DefaultGapTemplate = string.Empty;
                data.ReadEditAttribute();
                Part work = Session.GetSession().Parts.Work;
                Point3d point3d = work.WCS.Origin;
                Matrix3x3 matrix3x;
                if (CalcTools.GetElectrodeBackM3x3(electrodeBody.Tag, out matrix3x))
                {
                    work.WCS.SetOriginAndMatrix(point3d, matrix3x);
                    data.IsOtherExistWcs = true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same steps for XC attributes, with the matrix from GetXCEleM3x3; an exception returns
        /// false.
        /// </summary>
        private bool ToXClAttributeWcs(Body electrodeBody)
        {
            try
            {
                NxXCAttribute toolAttr = PropertyTool.ReadNxXCAttribute(electrodeBody, data.ElectrodeData.Attribute);
                if (toolAttr == null)
                {
                    return false;
                }
                data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                data.EleLayer = electrodeBody.Layer;
                data.DefaultGapTemplate = string.Empty;
                data.ReadEditAttribute();
                Part work = Session.GetSession().Parts.Work;
                Point3d point3d = work.WCS.Origin;
                Matrix3x3 matrix3x;
                if (CalcTools.GetXCEleM3x3(electrodeBody, out matrix3x))
                {
                    work.WCS.SetOriginAndMatrix(point3d, matrix3x);
                    data.IsOtherExistWcs = true;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 自动化参数
        /// </summary>
        /// <returns>初始化参数</returns>
        public CreateElectrodeBaseData GetInitDataAuto(Body preSelectedBody)
        {
            // Automation entry for one preselected body: no prompt is shown, and a null body
            // returns null at once.
            if (preSelectedBody == null)
                return null;
            return DoGetInitData(new Tag[] { preSelectedBody.Tag });
        }

        /// <summary>
        /// Automation entry for preselected faces or bodies. The first tag decides between face and
        /// body handling; a null or empty array returns null.
        /// </summary>
        public CreateElectrodeBaseData GetInitDataAuto(Tag[] preSelectedTags)
        {
            if (preSelectedTags == null || preSelectedTags.Length == 0)
                return null;
            return DoGetInitData(preSelectedTags);
        }

        /// <summary>
        /// Uses GetInitData's defaults but not its edit branch. The preselected tags go straight to
        /// GetFaceToBodytags even when IsEdit is set, then the ID calculation and the non-standard
        /// check follow.
        /// </summary>
        private CreateElectrodeBaseData DoGetInitData(Tag[] preSelectedTags)
        {
            //获取项目
            informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            data = new CreateElectrodeBaseData
            {
                PartASM = Session.GetSession().Parts.Work,
                SteelBodyTags = SteelBodyTags,
                SteelParts = SteelParts,
                ElectrodeId = "",
                EleLayer = GetLayer(),
                IsBlackAutoIncremental = true,
                LeftTop = (config.ChamferDirection & ChamferDirectionType.LeftTop) != 0,
                RightTop = (config.ChamferDirection & ChamferDirectionType.RightTop) != 0,
                LeftBot = (config.ChamferDirection & ChamferDirectionType.LeftBottom) != 0,
                RightBot = (config.ChamferDirection & ChamferDirectionType.RightBottom) != 0,
                BaseHeight = config.BaseHeightCU,
                DefaultGapTemplate = config.DefaultElectrodeGapTemplateName,
                ToleranceType = informaion.Tolerance,
                WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin,
                WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element,
            };

            data.BaseConfig = (ElectrodeBaseConfig)config.Clone();
            //添加默认间隙
            data.ReadGapTemplate();

            data.FixtureData.IsFixturePreview = config.IsFixturePreview;
            data.FixtureData.FixtureTranslucency = config.FixtureTranslucency;
            data.FixtureData.LongPoleTranslucency = config.LongPoleTranslucency;
            data.FixtureData.EDMHeadTranslucency = config.EDMHeadTranslucency;

            data.ElectrodeData.GraphicData = new Entity.ElectrodeGraphicData();
            data.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(data.PartASM);

            //BaseConfig 默认的，不是编辑的
            data.ElectrodeData.Attribute.Design_Gap_Type = data.BaseConfig.DefaultDesignGapType;

            data.IsNonStandard = NonStandard;
            data.IsSparkGapOffset = config.IsDefaultSparkGapOffseet;
            data.IsMultiMatrix = config.IsDefaultMulitBody;
            data.DesignGapType = data.BaseConfig.DefaultDesignGapType;
            data.IsEdit = IsEdit;
            data.ApplyDefaultProcessTags();

            // 添加材料规格属性
            data.STDMaterialSpec = STDMaterialSpec;
            STDMaterialSpec.FirstFindReset();

            // 使用预选实体
            if (preSelectedTags != null && preSelectedTags.Length > 0)
            {
                if (!GetFaceToBodytags(preSelectedTags))
                {
                    return null;
                }
            }
            else
            {
                if (!GetFaceToBodytags(null))
                {
                    return null;
                }
            }

            CalcEleID();
            if (!NonStandardCheck()) { return null; }
            data.OriginalPartState = new OriginalPartStaus();
            return data;
        }

        /// <summary>
        /// Returns the layer after the highest member of the Z_Electrode layer category, never
        /// below ElectrodeStartLayer. For example members 101 and 105 give 106. An empty category
        /// gives 1, which is raised to the start layer (for example 100). The category is created
        /// with no members when it cannot be found.
        /// </summary>
        private int GetLayer()
        {
            Layer.Category category = null;
            try
            { category = Session.GetSession().Parts.Work.LayerCategories.FindObject(LayerCategoriesType.Z_Electrode.ToString()); }
            catch (Exception) { }
            //如果还是找不到类别则创建
            int eleLayer = 0;
            // A lookup that throws is treated the same as one that finds nothing.
            if (category == null)
            {
                int[] layarrs = { };
                category = Session.GetSession().Parts.Work.LayerCategories.CreateCategory(LayerCategoriesType.Z_Electrode.ToString(), "", layarrs);
            }
            List<int> lstEleLayer = category.GetMemberLayers().ToList();
            if (lstEleLayer.Count > 0)
            {
                eleLayer = lstEleLayer.Max();
            }
            eleLayer += 1;
            if (eleLayer < this.config.ElectrodeStartLayer)
                eleLayer = this.config.ElectrodeStartLayer;
            return eleLayer;
        }

        /// <summary>
        /// 获取体的面，如果未传入体，则获取选择的3个以上的面
        /// </summary>
        /// <param name="selTags">默认null</param>
        /// <returns></returns>
        private bool GetFaceToBodytags(Tag[] selTags)
        {
            // Turns a selection into electrode shapes, and the type of the first tag decides the
            // mode. For a face, the WCS is turned to that face and every selected face becomes a
            // top face. For a body, BaseM3 is set from data.WorkM3 and each body's top face is
            // looked up. Each owning body is used once, is removed from SteelBodyTags, and adds
            // one ElectrodeShape; data.ShapeBox encloses all the body boxes. Returns false when
            // nothing is picked, the first object is neither a face nor a body, or no top face is
            // found.
            if (selTags == null || selTags.Length < 1)
            {
                // Prompts only when the caller passed nothing.
                selTags = GetSelectTags(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes);
            }
            if (selTags == null || selTags.Length < 1)
                return false;

            UFSession ufs = UFSession.GetUFSession();
            // The first pick decides the mode and, in face mode, the orientation.
            TaggedObject topFaceObject = ufs.GetObjectManager().GetTaggedObject(selTags[0]);// 安装姿态面
            List<Tag> ShapeTopFacestags = new List<Tag>();
            Matrix3x3 matrix;
            List<Tag> useBodytags;
            List<DetailedBox> lstBode;

            if (topFaceObject is Face)
            {
                // Narrows the select types to what was actually picked, so a later prompt on this
                // instance may keep it.
                selectTypeEnums = new List<SelectTypeEnum> { SelectTypeEnum.Face };
                // The WCS is set from the first face only; the other faces share that orientation.
                SetWcsToTopFace(topFaceObject.Tag);
                foreach (Tag item in selTags)
                {
                    TaggedObject nxObject = ufs.GetObjectManager().GetTaggedObject(item);
                    // Bodies mixed into a face selection are ignored.
                    if (nxObject is Face)
                    {
                        ShapeTopFacestags.Add(item);
                    }
                }
            }
            else if (topFaceObject is Body)
            {
                selectTypeEnums = new List<SelectTypeEnum> { SelectTypeEnum.Body };
                // In body mode the base orientation is data.WorkM3, the recorded WCS orientation.
                data.BaseM3 = data.WorkM3;
                ShapeTopFacestags = GetSelectBodyTopFaceTags(selTags);
            }
            else
            {
                return false;
            }
            if (ShapeTopFacestags.Count == 0)
            {
                return false;
            }
            matrix = data.BaseM3;
            // The base Z direction is taken from the Zx, Zy, Zz components of BaseM3.
            data.Zvector3d = new Vector3d(matrix.Zx, matrix.Zy, matrix.Zz);
            useBodytags = new List<Tag>();
            lstBode = new List<DetailedBox>();

            foreach (Tag item in ShapeTopFacestags)
            {
                Tag bodyTag;
                ufs.Modl.AskFaceBody(item, out bodyTag);
                // Two faces on the same body give one shape, and the first face met becomes its
                // top face. For example faces A and B of body 1 and face C of body 2 give two
                // shapes, with tops A and C.
                if (useBodytags.Contains(bodyTag)) { continue; }
                // The electrode body is removed from this instance's steel list so it is not
                // treated as steel.
                SteelBodyTags.Remove(bodyTag);
                useBodytags.Add(bodyTag);
                ElectrodeShape shape = new ElectrodeShape();
                shape.ShapeBox = new DetailedBox(bodyTag, Tag.Null);
                shape.TopFaceData = new FaceData(item);
                shape.TopFaceBox = new DetailedBox(item, Tag.Null);
                lstBode.Add(shape.ShapeBox);
                data.Shapes.Add(shape);
            }
            // One box enclosing the bodies of all shapes.
            data.ShapeBox = CalcTools.MergerDetailedBox(lstBode.ToArray());
            data.Body_tags = useBodytags;
            return true;
        }

        /// <summary>
        /// Loads the electrode attributes stored on the body itself, updates the mold number and
        /// layer, clears the gap template, and turns the WCS to the body's back matrix with the
        /// origin unchanged. Unlike the foreign-attribute helpers, it does not set IsOtherExistWcs.
        /// Returns false if any step throws.
        /// </summary>
        private bool ToLanrelorWcs(Body electrodeBody)
        {
            try
            {
                data.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(electrodeBody);
                data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                data.EleLayer = electrodeBody.Layer;
                data.DefaultGapTemplate = string.Empty;
                data.ReadEditAttribute();
                Part work = Session.GetSession().Parts.Work;
                Point3d point3d = work.WCS.Origin;
                Matrix3x3 matrix3x;
                if (
                    CalcTools.GetElectrodeBackM3x3(electrodeBody.Tag, out matrix3x))
                {
                    work.WCS.SetOriginAndMatrix(point3d, matrix3x);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds data for a mirrored electrode whose attributes, ID and layer come from the
        /// caller. It sets NonStandard true and IsEdit false on this instance, and these values
        /// stay in effect for later calls. It starts with empty steel lists and neither computes an
        /// ID nor runs NonStandardCheck.
        /// </summary>
        public CreateElectrodeBaseData GetPartBodysForMirrored(Body mirroredBody, ElectrodeAttribute attribute, string newElectrodeId, int newLayer)
        {
            NonStandard = true;
            IsEdit = false;
            //获取项目
            informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();

            data = new CreateElectrodeBaseData
            {
                PartASM = Session.GetSession().Parts.Work,
                SteelBodyTags = new List<Tag>(),
                SteelParts = new List<Part>(),
                ElectrodeId = newElectrodeId,
                EleLayer = newLayer,
                IsBlackAutoIncremental = true,
                LeftTop = (config.ChamferDirection & ChamferDirectionType.LeftTop) != 0,
                RightTop = (config.ChamferDirection & ChamferDirectionType.RightTop) != 0,
                LeftBot = (config.ChamferDirection & ChamferDirectionType.LeftBottom) != 0,
                RightBot = (config.ChamferDirection & ChamferDirectionType.RightBottom) != 0,
                BaseHeight = config.BaseHeightCU,
                DefaultGapTemplate = config.DefaultElectrodeGapTemplateName,
                ToleranceType = informaion.Tolerance,
                WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin,
                WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element,
            };

            data.BaseConfig = (ElectrodeBaseConfig)config.Clone();
            //添加默认间隙
            data.ReadGapTemplate();

            data.FixtureData.IsFixturePreview = config.IsFixturePreview;
            data.FixtureData.FixtureTranslucency = config.FixtureTranslucency;
            data.FixtureData.LongPoleTranslucency = config.LongPoleTranslucency;
            data.FixtureData.EDMHeadTranslucency = config.EDMHeadTranslucency;

            data.ElectrodeData.GraphicData = new Entity.ElectrodeGraphicData();
            // The supplied attribute becomes the data's attribute and receives the current mold
            // number and the new ID.
            data.ElectrodeData.Attribute = attribute;
            data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
            data.ElectrodeData.Attribute.Electorde_ID = newElectrodeId;

            data.IsNonStandard = true;
            data.IsSparkGapOffset = config.IsDefaultSparkGapOffseet;
            data.IsMultiMatrix = config.IsDefaultMulitBody;
            data.DesignGapType = data.BaseConfig.DefaultDesignGapType;
            data.IsEdit = false;
            data.STDMaterialSpec = STDMaterialSpec; // 添加材料规格属性
            STDMaterialSpec.FirstFindReset();

            // The mirrored body is passed as a body, and IsEdit is false, so its top face comes
            // from GetBodyTopFaceTag.
            if (!GetFaceToBodytags(new Tag[] { mirroredBody.Tag })) return null;

            // 确保设置了正确的电极姿态
            if (data.Shapes.Count > 0 && data.Shapes[0].TopFaceData != null)
            {
                // The body path left BaseM3 at WorkM3; the WCS is now turned to the first shape's
                // top face, and BaseM3 falls back to WorkM3 if that throws.
                try
                {
                    SetWcsToTopFace(data.Shapes[0].TopFaceData.NxTag);
                }
                catch (Exception)
                {
                    // 如果设置面WCS失败，使用原始WCS
                    data.BaseM3 = data.WorkM3;
                }
            }

            data.OriginalPartState = new OriginalPartStaus();
            return data;
        }

        /// <summary>
        /// Returns one top face per selected body. Tags that are not bodies, and bodies with no top
        /// face found, are skipped, so the list can be shorter than the selection. In edit mode a
        /// face marked ZDirPlan is preferred, with GetBodyTopFaceTag as the fallback.
        /// </summary>
        private List<Tag> GetSelectBodyTopFaceTags(Tag[] selTags)
        {
            List<Tag> rslTags = new List<Tag>();

            List<Tag> selBodyTags = new List<Tag>();
            UFSession ufs = UFSession.GetUFSession();
            foreach (Tag item in selTags)
            {
                TaggedObject nxObject = ufs.GetObjectManager().GetTaggedObject(item);
                if (nxObject is Body)
                {
                    selBodyTags.Add(item);
                }
            }

            foreach (Tag item in selBodyTags)
            {
                Tag topFaceTag = Tag.Null;
                if (IsEdit)
                {
                    topFaceTag = GetBodyExistTopFaceTag(item);
                }
                if (topFaceTag == Tag.Null)
                {
                    topFaceTag = BodyTools.GetBodyTopFaceTag(item);
                }
                if (topFaceTag == Tag.Null)
                {
                    continue;
                }
                rslTags.Add(topFaceTag);
            }
            return rslTags;
        }

        /// <summary>
        /// Returns the first planar face of the body that carries a ZDirPlan attribute, or Tag.Null
        /// if none does; a non-planar face is skipped even when marked.
        /// </summary>
        public static Tag GetBodyExistTopFaceTag(Tag tag)
        {
            Body body = NXObjectManager.Get(tag) as Body;
            Face[] faces = body.GetFaces();
            foreach (Face item in faces)
            {
                if (item.SolidFaceType != Face.FaceType.Planar)
                {
                    continue;
                }
                if (PropertyTool.CheckPropertyExist(item, "ZDirPlan"))
                {
                    return item.Tag;
                }
            }
            return Tag.Null;
        }

        /// <summary>
        /// Chooses the base orientation from the angle between the WCS Z and the face Z, both in
        /// WCS terms and rounded to three decimals, then sets the WCS to data.WorkP3 with
        /// data.BaseM3. Below 1 degree the work orientation is kept. At exactly 180 the work
        /// orientation is flipped with GetYAxisRotate180 and used as both work and base. At 90 or
        /// 270 the face orientation becomes both. At any other angle the face orientation is used
        /// and the cut datums, SideDirectionType and retract preview are set.
        /// </summary>
        private void SetWcsToTopFace(Tag faceTag)
        {
            Matrix3x3 workM3 = data.WorkM3;
            Matrix3x3 faceM3 = CalcTools.GetFaceM3(faceTag);
            double[] dirWorkZ = CalcTools.AbsDirToWcsDir(new double[] { workM3.Zx, workM3.Zy, workM3.Zz });
            double[] dirFaceZ = CalcTools.AbsDirToWcsDir(new double[] { faceM3.Zx, faceM3.Zy, faceM3.Zz });
            double faceAngle = Math.Round(CalcTools.GetAngle(dirWorkZ, dirFaceZ), 3);
            // The face orientation is the default; the branches below replace it.
            data.BaseM3 = faceM3;
            // For example, a face whose normal is 0.4 degrees off the WCS Z keeps the WCS
            // orientation.
            if (faceAngle < 1.0)
            {
                data.BaseM3 = workM3;
            }
            else if (faceAngle == 180.0)
            {
                workM3 = CalcTools.GetYAxisRotate180(workM3);
                data.WorkM3 = workM3;
                data.BaseM3 = workM3;
            }
            else if (faceAngle == 90.0 || faceAngle == 270.0)
            {
                // BaseM3 is already faceM3, so work and base both take the face orientation.
                data.WorkM3 = faceM3;
            }
            else if (faceAngle != 270.0 && faceAngle != 90.0)
            {
                // The signs of the face Z's X and Y components, in WCS terms, pick Front or Back
                // for each cut datum; a component that rounds to zero leaves its datum unchanged.
                // For example, a face Z of (0.707, 0, 0.707) sets CutDatumX to Front and leaves
                // CutDatumY as it was.
                data.BaseM3 = faceM3;
                double faceZx = Math.Round(dirFaceZ[0], 3);
                double faceZy = Math.Round(dirFaceZ[1], 3);
                if (faceZx > 0.0)
                {
                    data.CutDatumX = CutDatumType.Front;
                }
                else if (faceZx < 0.0)
                {
                    data.CutDatumX = CutDatumType.Back;
                }
                if (faceZy > 0.0)
                {
                    data.CutDatumY = CutDatumType.Front;
                }
                else if (faceZy < 0.0)
                {
                    data.CutDatumY = CutDatumType.Back;
                }
                data.SideDirectionType = EDMSideDirectionEnum.MinusZ;
                data.IsPreviewDischargeRetractDirection = true;
            }
            else
            {
                data.IsPreviewDischargeRetractDirection = true;
            }
            // Only the orientation changes; the origin is the WorkP3 recorded when the data was
            // built or last captured.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(data.WorkP3, data.BaseM3);
        }

        /// <summary>
        /// Sets the selectable types: bodies in edit mode, otherwise the configured face or
        /// solid-body choice, and the current list for any other setting. It then opens the dialog
        /// with FilterProc. Non-standard mode allows one object and returns an empty array when
        /// nothing is picked; standard mode allows several.
        /// </summary>
        private Tag[] GetSelectTags(string message, string title)
        {
            if (IsEdit)
            {
                selectTypeEnums = new List<SelectTypeEnum> { SelectTypeEnum.Body, };
            }
            else if (config.ElectrdoeSelectType == ElectrodeSelectTypeEnum.Face)
            {
                selectTypeEnums = new List<SelectTypeEnum> { SelectTypeEnum.Face, };
            }
            else if (config.ElectrdoeSelectType == ElectrodeSelectTypeEnum.SolidBody)
            {
                selectTypeEnums = new List<SelectTypeEnum> { SelectTypeEnum.Body, };
            }
            SelectNxObjectClass selectNX = new SelectNxObjectClass(FilterProc, selectTypeEnums);
            Tag[] selTags = new Tag[0];
            if (NonStandard)
            {
                Tag selTag = selectNX.SelectNxObject(message, title, !IsEdit);
                if (selTag != Tag.Null)
                {
                    selTags = new Tag[] { selTag };
                }
            }
            else
            {
                selTags = selectNX.SelectNxObjects(message, title, true);
            }
            return selTags;
        }

        /// <summary>
        /// Selection filter callback, called for each candidate object. It accepts planar faces and
        /// bodies; in edit mode only those belonging to an electrode body. Every other object,
        /// including a non-planar face, is rejected.
        /// </summary>
        private int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
        {
            UFSession ufs = UFSession.GetUFSession();
            TaggedObject selectedObject = ufs.GetObjectManager().GetTaggedObject(_object);
            if (selectedObject is Face)
            {
                Face face = (Face)selectedObject;
                if (face.SolidFaceType == Face.FaceType.Planar)
                {
                    if (!IsEdit || PropertyTool.IsElectrode(face.GetBody()))
                    {
                        return UFConstants.UF_UI_SEL_ACCEPT;
                    }
                }
            }
            if (selectedObject is Body)
            {
                if (!IsEdit || PropertyTool.IsElectrode(selectedObject as Body))
                {
                    return UFConstants.UF_UI_SEL_ACCEPT;
                }
            }
            return UFConstants.UF_UI_SEL_REJECT;
        }

        /// <summary>
        /// 计算电极ID与部件ID
        /// </summary>
        private void CalcEleID()
        {
            // Each calculation starts from an empty used-name list. The config flag chooses
            // between a serial tied to the layer and a serial independent of it.
            data.UsedNames.Clear();
            if (config.IsElectrodeNoSameLayer)
            {
                CalcEleIdNoSameLayer();
            }
            else
            {
                CalcEleIdSameLayer();
            }
        }

        /// <summary>
        /// 计算电极ID与部件ID(原计算逻辑)B1类ID，同一部件的层相同，ID值连续
        /// </summary>
        /// <returns>返回电极ID</returns>
        private void CalcEleIdSameLayer()
        {
            // Collects the taken names, then uses the electrode layer as the serial, raised to at
            // least one above the highest serial already used with the project prefix. It
            // increases the serial until the name is free in the assembly and as a file. For
            // example prefix M01, separator -, code E, format 000 and layer 106 give M01-E106; if
            // that is taken, M01-E107 is tried. The final number becomes the layer, minus 256 when
            // it is above 256 (260 becomes 4). An error is shown in the listing window and leaves
            // ElectrodeId and EleLayer unchanged.
            try
            {
                Part work = Session.GetSession().Parts.Work;
                string componentId = informaion.Electrode_Number_Prefix; //项目前缀
                if (work.ComponentAssembly.RootComponent != null)
                {
                    foreach (Component comp in work.ComponentAssembly.RootComponent.GetChildren())
                    {
                        if (comp.Prototype.OwningPart == null)
                        {
                            continue;
                        }
                        // Every child with a loaded part counts, electrode or not.
                        data.UsedNames.Add(comp.DisplayName);
                    }
                }
                // In layer mode, electrode bodies that belong directly to the work part add their
                // Electorde_ID attribute.
                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
                {
                    Body[] bodies = work.Bodies.ToArray();
                    foreach (Body body in bodies)
                    {
                        if (body.OwningComponent != null)
                            continue;
                        if (PropertyTool.IsElectrode(body))
                        {
                            string usedEleId = (string)PropertyTool.GetAttribute(body.Tag, "Electorde_ID");
                            if (!data.UsedNames.Contains(usedEleId))
                                data.UsedNames.Add(usedEleId);
                        }
                    }
                }
                string eleConnectCode = config.ElectrodeConnectCode; //电极-分隔符
                string eleFormatCode = config.ElectrodeFormatCode; //电极-流水号格式
                string eleCode = config.ElectrodeCode; //电极-ID前缀
                int eleLayer = data.EleLayer;
                int eleMaxId = GetMaxEleId(componentId);
                // Keeps serials increasing: if IDs up to 120 exist, the next is 121 even when the
                // layer is 106.
                if (eleLayer < eleMaxId)
                    eleLayer = eleMaxId;
                string eleId = eleCode + eleLayer.ToString(eleFormatCode); //电极-ID
                string electrodeId = componentId + eleConnectCode + eleId; //电极名字

                // Both the collected names and existing files are checked, so an ID whose file
                // exists is skipped even if no component uses it.
                while (data.UsedNames.Contains(electrodeId) || PubTools.CheckFileNameExist(electrodeId))
                {
                    eleLayer += 1;
                    eleId = eleCode + eleLayer.ToString(eleFormatCode); //电极-ID
                    electrodeId = componentId + eleConnectCode + eleId; //电极名字
                }
                data.ElectrodeId = electrodeId;
                if (eleLayer > 256)
                    eleLayer -= 256;
                data.EleLayer = eleLayer;
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("CalcEleId " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Serial independent of the layer. Only electrode components and, in layer mode, named
        /// electrode bodies count as taken. Numbering starts one above the highest such serial with
        /// the project prefix, or at 1, and rises until the name is free. data.EleLayer stays as
        /// GetLayer set it.
        /// </summary>
        private void CalcEleIdNoSameLayer()
        {
            try
            {
                Part work = Session.GetSession().Parts.Work;
                string componentId = informaion.Electrode_Number_Prefix; //项目前缀
                if (work.ComponentAssembly.RootComponent != null)
                {
                    foreach (Component comp in work.ComponentAssembly.RootComponent.GetChildren())
                    {
                        if (comp.Prototype.OwningPart == null)
                        {
                            continue;
                        }
                        if (!PropertyTool.IsElectrode(comp))
                        {
                            continue;
                        }
                        data.UsedNames.Add(comp.DisplayName);
                    }
                }
                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
                {
                    Body[] bodies = work.Bodies.ToArray();
                    foreach (Body body in bodies)
                    {
                        if (!PropertyTool.IsElectrode(body) || string.IsNullOrEmpty(body.Name))
                            continue;
                        // Here the body name is recorded, not the Electorde_ID attribute used by
                        // the same-layer scheme.
                        data.UsedNames.Add(body.Name);
                    }
                }

                int eleMaxId = GetMaxEleId(componentId);
                if (eleMaxId < 1)
                    eleMaxId = 1;
                string eleConnectCode = config.ElectrodeConnectCode; //电极-分隔符
                string eleFormatCode = config.ElectrodeFormatCode; //电极-流水号格式
                string eleCode = config.ElectrodeCode; //电极-ID前缀
                string eleId = eleCode + eleMaxId.ToString(eleFormatCode); //电极-ID
                string electrodeId = componentId + eleConnectCode + eleId; //电极名字

                while (data.UsedNames.Contains(electrodeId) || PubTools.CheckFileNameExist(electrodeId))
                {
                    eleMaxId += 1;
                    eleId = eleCode + eleMaxId.ToString(eleFormatCode); //电极-ID
                    electrodeId = componentId + eleConnectCode + eleId; //电极名字
                }
                data.ElectrodeId = electrodeId;
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow("CalcEleIdB " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Returns one above the highest trailing number among used names that begin with the
        /// prefix, ignoring case, or 0 when none qualify. For example, with prefix M01 the names
        /// M01-E007, m01-E012 and X-E099 give 13. Names without trailing digits, or with digits too
        /// long for an int, are skipped.
        /// </summary>
        private int GetMaxEleId(string ComponentId)
        {
            List<int> lstEleId = new List<int>();
            // Captures the run of digits at the end of the name.
            string newid = "(?<serial>\\d+)$";
            foreach (string item in data.UsedNames)
            {
                if (string.IsNullOrEmpty(item) || !item.StartsWith(ComponentId, StringComparison.OrdinalIgnoreCase))
                    continue;
                Match match = Regex.Match(item, newid);
                int tailNumber;
                if (match.Success && int.TryParse(match.Groups["serial"].Value, out tailNumber))
                    lstEleId.Add(tailNumber);
            }
            if (lstEleId.Count < 1)
                return 0;
            return lstEleId.Max() + 1;
        }

        /// <summary>
        /// Runs only for non-standard electrodes and works on the first selected body. An electrode
        /// picked in edit mode gets its own attributes reloaded; otherwise attributes from another
        /// system are read, after detecting that system when the config allows it. Returns false
        /// only when the chosen reader returns null, and the builders then return null.
        /// </summary>
        private bool NonStandardCheck()
        {
            if (!NonStandard)
            {
                return true;
            }
            // Body_tags is non-empty here because GetFaceToBodytags succeeded before this check
            // runs.
            Body electrodeBody = ufs.GetObjectManager().GetTaggedObject(data.Body_tags[0]) as Body;

            //取消编辑 还原旧属性
            if (PropertyTool.IsElectrode(electrodeBody) && IsEdit)
            {
                // The current ID in the data's attribute is dropped from the taken names before
                // the attributes are reloaded from the body.
                data.UsedNames.Remove(data.ElectrodeData.Attribute.Electorde_ID);
                data.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(electrodeBody);
                data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                data.EleLayer = electrodeBody.Layer;
                data.DefaultGapTemplate = string.Empty;
                data.ReadEditAttribute();
            }
            else
            {
                // Detection runs only when the config allows foreign attributes and no type is set
                // yet. The tests run in order and the first match wins, so a body with an
                // IsElectrode attribute is read as NxTool even if it also carries QuickCam marks.
                // The detected type stays on the instance for later calls.
                if (ConfigData.Config.DefaultElectrodeBaseConfig.IsReadsOtherElectrodeAttribute && OtherAttributeTypeToLanrelor == OtherAttributeTypeToLanrelorEnum.None)
                {
                    if (PropertyTool.CheckPropertyExist(electrodeBody, "IsElectrode"))
                    {
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.NxTool;
                    }
                    else if (PropertyTool.IsNxNorlerioAttribute(electrodeBody))
                    {
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.NorlerioAttribute;
                    }
                    else if ((string)PropertyTool.GetAttribute(electrodeBody, "ATTR_NAME_MARK") == "ELECTRODE"
                        || PropertyTool.CheckPropertyExist(electrodeBody, "ELE_BLANK_SIZE"))
                    {
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.QuickCam;
                    }
                    else if (PropertyTool.CheckPropertyExist(electrodeBody, "UP_PART_MOLD_BADY_TYPE"))
                    {
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.UPAttribute;
                    }
                    else if (PropertyTool.CheckPropertyExist(electrodeBody, "电极名字"))
                    {
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.XCAttribute;
                    }
                    else if (PropertyTool.CheckPropertyExist(electrodeBody, "ELEC_MAT_NAME"))
                    {
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.JUAttribute;
                    }
                    else if (PropertyTool.CheckPropertyExist(electrodeBody, "IsEleTopAss"))
                    {
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.EvdatroAttribute;
                    }
                }

                // Unlike ReadOtherAttribute, these cases only read attributes and never change the
                // WCS. Each case sets the mold number and the layer from the body and clears the
                // gap template.
                switch (OtherAttributeTypeToLanrelor)
                {
                    case OtherAttributeTypeToLanrelorEnum.QuickCam:
                        NxQuickAttribute quickAttr = PropertyTool.ReadQuickProperty(electrodeBody, data.ElectrodeData.Attribute);
                        if (quickAttr == null)
                        {
                            return false;
                        }
                        data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                        data.EleLayer = electrodeBody.Layer;
                        data.DefaultGapTemplate = string.Empty;
                        data.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.NxTool:
                        NxToolAttribute toolAttr = PropertyTool.ReadNxToolAttribute(electrodeBody, data.ElectrodeData.Attribute);
                        if (toolAttr == null)
                        {
                            return false;
                        }
                        data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                        data.EleLayer = electrodeBody.Layer;
                        data.DefaultGapTemplate = string.Empty;
                        data.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.UPAttribute:
                        NxUPAttribute upAttr = PropertyTool.ReadNxUPAttribute(electrodeBody, data.ElectrodeData.Attribute);
                        if (upAttr == null)
                        {
                            return false;
                        }
                        data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                        data.EleLayer = electrodeBody.Layer;
                        data.DefaultGapTemplate = string.Empty;
                        data.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.XCAttribute:
                        NxXCAttribute xcAttr = PropertyTool.ReadNxXCAttribute(electrodeBody, data.ElectrodeData.Attribute);
                        if (xcAttr == null)
                        {
                            return false;
                        }
                        data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                        data.EleLayer = electrodeBody.Layer;
                        data.DefaultGapTemplate = string.Empty;
                        data.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.JUAttribute:
                        NxJUAttribute jpAttr = PropertyTool.ReadNxJUAttribute(electrodeBody, data.ElectrodeData.Attribute);
                        if (jpAttr == null)
                        {
                            return false;
                        }
                        data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                        data.EleLayer = electrodeBody.Layer;
                        data.DefaultGapTemplate = string.Empty;
                        data.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.EvdatroAttribute:
                        EvdatroAttribute slAttr = PropertyTool.ReadNxHXAttribute(electrodeBody, data.ElectrodeData.Attribute);
                        if (slAttr == null)
                        {
                            return false;
                        }
                        data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                        data.EleLayer = electrodeBody.Layer;
                        data.DefaultGapTemplate = string.Empty;
                        data.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.NorlerioAttribute:
                        NxNorlerioAttribute ak_Attr = PropertyTool.ReadNxNorlerioAttribute(electrodeBody, data.ElectrodeData.Attribute);
                        if (ak_Attr == null)
                        {
                            return false;
                        }
                        data.ElectrodeData.Attribute.Mould_ID = informaion.Mold_Number;
                        data.EleLayer = electrodeBody.Layer;
                        data.DefaultGapTemplate = string.Empty;
                        data.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.None:
                        break;
                }
            }
            return true;
        }
    }
}
