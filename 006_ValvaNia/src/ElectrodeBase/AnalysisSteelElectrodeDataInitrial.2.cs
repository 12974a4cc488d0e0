/*
 * Gathers the steel bodies an electrode is built against, then builds the CreateElectrodeBaseData
 * used to create or edit an electrode. GetPartBodys fills SteelBodyTags, and SteelParts in
 * assembly mode. GetInitData and GetOtherInitData copy those lists into a fresh createData. They
 * then take or prompt for the electrode bodies or faces, reorient the work part's WCS, read
 * attributes from the picked body, and in GetInitData work out a free electrode id and layer. Most
 * private helpers read and write the shared createData field, so they work only after an entry
 * method has built it. A null result from an entry method means the selection was cancelled or
 * empty, or attribute reading failed.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using static ValvaNia.ElectrodeBase.CreateElectrodeBaseUtils;


namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// An instance keeps its steel lists, flags, SelectTypes and OtherAttributeTypeToLanrelor
    /// between calls, so a type detected by ReadNonStandardAttribute carries into later calls on
    /// the same instance.
    /// </summary>
    public class AnalysisSteelElectrodeDataInitrial
    {
        /// <summary>
        /// By default both bodies and faces can be picked, the electrode is treated as standard and
        /// new, and the settings come from the global default electrode base config; SteelPartList
        /// stays null until GetBodysFromAssembly assigns it.
        /// </summary>
        public AnalysisSteelElectrodeDataInitrial()
        {
            UfSession = NXOpen.UF.UFSession.GetUFSession();
            SteelBodyTagList = new List<NXOpen.Tag>();
            NonStandardFlag = false;
            IsEditFlag = false;
            _OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.无;
            _STDMaterialSpec = new ElectrodeStandardMaterialSpec();
            SelectTypes = new List<SelectObjtctTools.SelectTypeEnum>()
            {
                SelectObjtctTools.SelectTypeEnum.Body,
                SelectObjtctTools.SelectTypeEnum.Face,
            };
            baseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            createData = null;
        }

        #region 获取本体电极部分        
        NXOpen.UF.UFSession UfSession
        {
            get;
            set;
        }

        List<Part> SteelPartList
        {
            get;
            set;
        }

        List<Tag> SteelBodyTagList
        {
            get;
            set;
        }

        bool NonStandardFlag
        {
            get;
            set;
        }
        public List<NXOpen.Part> SteelParts
        {
            get { return SteelPartList; }

            set { SteelPartList = value; }
        }

        public List<NXOpen.Tag> SteelBodyTags
        {
            get { return SteelBodyTagList; }

            set { SteelBodyTagList = value; }
        }

        public bool NonStandard
        {
            get { return NonStandardFlag; }

            set { NonStandardFlag = value; }
        }
        /// <summary>
        /// Chooses which external attribute reader ReadOtherAttribute and ReadNonStandardAttribute
        /// use; 无 selects none, and ReadNonStandardAttribute may overwrite it with a detected type.
        /// </summary>
        GalnoZo.OtherAttributeTypeToLanrelorEnum _OtherAttributeTypeToLanrelor;
        bool IsEditFlag
        {
            get;
            set;
        }

        public bool IsEdit
        {
            get { return IsEditFlag; }

            set { IsEditFlag = value; }
        }

        public GalnoZo.OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor
        {
            get { return _OtherAttributeTypeToLanrelor; }

            set { _OtherAttributeTypeToLanrelor = value; }
        }
        ElectrodeStandardMaterialSpec _STDMaterialSpec;

        public ElectrodeStandardMaterialSpec STDMaterialSpec
        {
            get { return _STDMaterialSpec; }

            set { _STDMaterialSpec = value; }
        }


        /// <summary>
        /// Journal identifiers of the parts already placed in SteelParts, used so that each part is
        /// added once during the recursive walk; it is recreated on each assembly scan.
        /// </summary>
        List<string> JournalIdentifiers
        {
            get;
            set;
        }

        /// <summary>
        /// Picking filter types handed to the selection tool; SelectElectrodeTags and
        /// GetElectrodeShapes replace it, and the last value stays for the next prompt.
        /// </summary>
        List<SelectObjtctTools.SelectTypeEnum> SelectTypes
        {
            get;
            set;
        }

        /// <summary>
        /// Reloaded at the start of each entry method; it supplies the tolerance, the mold number
        /// written into Mould_ID and the electrode number prefix.
        /// </summary>
        ElectrodeProjectInformaion ProjectInformation
        {
            get;
            set;
        }

        private ElectrodeBaseConfig baseConfig;

        /// <summary>
        /// Built anew by GetInitData or GetOtherInitData and then filled in place by the helpers;
        /// it is null before the first entry call.
        /// </summary>
        private CreateElectrodeBaseData createData;

        /// <summary>
        /// 检测电极是否已经建好
        /// </summary>
        /// <returns></returns>
        public bool GetPartBodys()
        {
            // In 电极元件 mode the steel bodies come from the work part's own bodies; otherwise they
            // come from the assembly components. Both paths return true on every branch shown.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.电极元件)
                return GetBodysFromPart();
            else
                return GetBodysFromAssembly();
        }
        private bool GetBodysFromPart()
        {
            // Appends to the existing SteelBodyTags rather than replacing it, and leaves
            // SteelParts untouched.
            var bodys = ValvaNia.ElectrodeInfo.ElectrodeInfoEntrance.GetPartBodys().Bodys;
            foreach (var item in bodys)
            {
                // Only named bodies count as steel bodies here.
                if (string.IsNullOrEmpty(item.Name)) continue;
                SteelBodyTags.Add(item.Tag);
            }
            return true;
        }
        private bool GetBodysFromAssembly()
        {
            SteelParts = new List<Part>();
            JournalIdentifiers = new List<string>();
            // The work part is captured so that it can be restored at the end.
            NXOpen.Part orginPart = NXOpen.Session.GetSession().Parts.Work;

            // With no root component the method returns early, with SteelParts empty and
            // SteelBodyTags left as it was.
            if (orginPart.ComponentAssembly.RootComponent == null) return true;

            List<NXOpen.Assemblies.Component> compoents = new List<Component>();
            foreach (NXOpen.Assemblies.Component comp in orginPart.ComponentAssembly.RootComponent.GetChildren())
            {
                //如果是电极不读取
                if (PropertyTool.IsElectrode(comp)) { continue; }

                // Components on layers outside 1 to 256 are skipped before the layer status is
                // asked for.
                if (comp.Layer < 1 || comp.Layer > 256) { continue; }

                int status = 0;
                UfSession.Layer.AskStatus(comp.Layer, out status);
                // Components on a layer whose status is 4, and blanked or suppressed components,
                // are left out.
                if (status == 4 || comp.IsBlanked || comp.IsSuppressed) { continue; }
                // Only top-level children whose prototype is a Part are passed on, which is why
                // the recursive walk can cast the prototype to Part.
                if (comp.Prototype is Part) compoents.Add(comp);
            }

            // 因为无论装配还是各种情况下，都会获取所有的零件valid
            //将所有的主体都获取出来
            GetValidSteelPartsChilds(compoents.ToArray());
            //校正电极的物料号获取零件对象和对象上实体tags SteelParts中同时也存了。
            SteelBodyTags = CreateElectrodeBaseUtils.GetSteelComponentsDataTags(compoents.ToArray());

            // The work part is reset to the one captured at entry, so later reads of Parts.Work
            // see the original part.
            PubTools.SetWorkPart(orginPart);
            return true;
        }
        /// <summary>
        /// Depth-first walk over the components and their children. Example: two child components
        /// sharing one part add that part once, because the second has a known journal identifier,
        /// but the walk still goes on into the second one's children.
        /// </summary>
        private void GetValidSteelPartsChilds(Component[] comps)
        {
            foreach (var comp in comps)
            {
                // A skipped component's children are not visited either, because the recursion
                // happens only after this check.
                if (comp.IsBlanked || comp.Prototype.OwningPart == null || comp.IsSuppressed) { continue; }

                var part = comp.Prototype as Part;
                if (!JournalIdentifiers.Contains(part.JournalIdentifier))
                {
                    JournalIdentifiers.Add(part.JournalIdentifier);
                    SteelParts.Add(part);
                }
                GetValidSteelPartsChilds(comp.GetChildren());
            }
        }
        #endregion


        #region 获取初始化数据
        /// <summary>
        /// 获取初始化电极数据
        /// </summary>
        public CreateElectrodeBaseData GetInitData()
        {
            // Project information is read first because the initializer and later steps use its
            // tolerance, mold number and prefix.
            ProjectInformation = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            // Each chamfer flag is a bitwise test on ChamferDirection. For example, 左上 combined
            // with 右下 gives LeftTop and RightBot true and the other two false. EleLayer here is
            // only a starting value; CalcElectrodeId may raise it.
            createData = new CreateElectrodeBaseData
            {
                PartASM = NXOpen.Session.GetSession().Parts.Work, // 活动文件
                SteelBodyTags = SteelBodyTags, // 主体过滤器的物体
                SteelParts = SteelParts, // 计算出来的主体零件列表
                ElectrodeId = "", // 待生成的id
                EleLayer = GetElectrodeLayer(), // 电极默认起始图层号
                IsBlackAutoIncremental = true, // 电极编号递增时候是否使用空挡电极。默认勾选，但没取到配置
                LeftTop = (baseConfig.ChamferDirection & ElectrodeChamferDirectionEnum.左上) == ElectrodeChamferDirectionEnum.左上,
                RightTop = (baseConfig.ChamferDirection & ElectrodeChamferDirectionEnum.右上) == ElectrodeChamferDirectionEnum.右上,
                LeftBot = (baseConfig.ChamferDirection & ElectrodeChamferDirectionEnum.左下) == ElectrodeChamferDirectionEnum.左下,
                RightBot = (baseConfig.ChamferDirection & ElectrodeChamferDirectionEnum.右下) == ElectrodeChamferDirectionEnum.右下,
                BaseHeight = baseConfig.BaseHeightCU, // 默认基础高度
                DefaultGapTemplate = baseConfig.DefaultElectrodeGapTemplateName, // 默认间隙信息 一般都是标准
                ToleranceType = ProjectInformation.Tolerance, // 默认公差信息    标准，负面，高精度
                WorkP3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin, // 活动文件工作坐标原点
                WorkM3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element // 活动文件坐标轴方向
            };
            createData.BaseConfig = (ElectrodeBaseConfig)baseConfig.Clone();

            createData.ReadGapTemplate();
            createData.FixtureData.IsFixturePreview = baseConfig.IsFixturePreview;
            createData.FixtureData.FixtureTranslucency = baseConfig.FixtureTranslucency;
            createData.FixtureData.LongPoleTranslucency = baseConfig.LongPoleTranslucency;
            createData.FixtureData.EDMHeadTranslucency = baseConfig.EDMHeadTranslucency;
            createData.ElectrodeData.GraphicData = new ElectrodeGraphicData();
            // 获取电极的 键入 属性，电极物料号，电极Id等实体属性
            createData.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(createData.PartASM);
            // DefaultDesignGapType is read from the cloned createData.BaseConfig, while the other
            // settings in this method are read from baseConfig directly.
            createData.ElectrodeData.Attribute.Design_Gap_Type = createData.BaseConfig.DefaultDesignGapType;
            createData.IsNonStandard = NonStandard;
            createData.IsSparkGapOffset = baseConfig.IsDefaultSparkGapOffseet;
            createData.IsMultiMatrix = baseConfig.IsDefaultMulitBody;
            createData.DesignGapType = createData.BaseConfig.DefaultDesignGapType;
            createData.IsEdit = IsEdit;
            createData.STDMaterialSpec = STDMaterialSpec;
            // The material spec object is shared with createData, and its first-find state is
            // reset on every init call.
            STDMaterialSpec.FirstFindReset();
            if (IsEdit)
            {
                // In edit mode SelectElectrodeTags limits picking to bodies, and FilterSelection
                // accepts only electrode bodies, so the first tag can be read as an electrode
                // body.
                NXOpen.Tag[] tags =
                SelectElectrodeTags(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes);
                if (tags == null || tags.Length < 1)
                {
                    return null;
                }

                // Only the first picked tag is used for attributes and shapes, even when several
                // bodies were picked.
                Body body = UfSession.GetObjectManager().GetTaggedObject(tags[0]) as Body;
                ReadEditBodyAttribute(body);
                // ReadEditBodyAttribute may have rotated the WCS, so the origin and orientation
                // are read again. Without this, WorkM3 would keep the earlier orientation, and
                // GetElectrodeShapes copies it into BaseM3 for body picks.
                createData.WorkP3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
                createData.WorkM3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
                // The body is passed in, so GetElectrodeShapes does not prompt a second time.
                if (!GetElectrodeShapes(body))
                {
                    return null;
                }
            }
            else
                if (!GetElectrodeShapes(null))
            {
                return null;
            }
            // Runs after the shapes are read, so EleLayer already holds the edited body's layer
            // when editing. It also fills UsedNames, from which ReadNonStandardAttribute later
            // removes the edited electrode's id.
            CalcElectrodeId();
            // ReadNonStandardAttribute reads createData.Body_tags[0], which GetElectrodeShapes has
            // just set, so this call has to come after the shapes.
            if (!ReadNonStandardAttribute())
            {
                return null;
            }

            createData.OriginalPartState = new OriginalPartStaus();

            return createData;
        }
        /// <summary>
        /// 获取其他初始化电极数据
        /// </summary>
        public CreateElectrodeBaseData GetOtherInitData(Body electrodeBody)
        {
            // Differs from GetInitData in these ways: the electrode is always non-standard, the
            // external attributes are read from the given body before the shapes, and no electrode
            // id is calculated.
            ProjectInformation = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            createData = new CreateElectrodeBaseData
            {
                PartASM = NXOpen.Session.GetSession().Parts.Work,
                SteelBodyTags = SteelBodyTags,
                SteelParts = SteelParts,
                ElectrodeId = "",
                EleLayer = GetElectrodeLayer(),
                IsBlackAutoIncremental = true,
                LeftTop = (baseConfig.ChamferDirection & ElectrodeChamferDirectionEnum.左上) == ElectrodeChamferDirectionEnum.左上,
                RightTop = (baseConfig.ChamferDirection & ElectrodeChamferDirectionEnum.右上) == ElectrodeChamferDirectionEnum.右上,
                LeftBot = (baseConfig.ChamferDirection & ElectrodeChamferDirectionEnum.左下) == ElectrodeChamferDirectionEnum.左下,
                RightBot = (baseConfig.ChamferDirection & ElectrodeChamferDirectionEnum.右下) == ElectrodeChamferDirectionEnum.右下,
                BaseHeight = baseConfig.BaseHeightCU,
                DefaultGapTemplate = baseConfig.DefaultElectrodeGapTemplateName,
                ToleranceType = ProjectInformation.Tolerance,
                WorkP3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin,
                WorkM3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element
            };

            createData.BaseConfig = (ElectrodeBaseConfig)baseConfig.Clone();

            createData.ReadGapTemplate();
            createData.FixtureData.IsFixturePreview = baseConfig.IsFixturePreview;
            createData.FixtureData.FixtureTranslucency = baseConfig.FixtureTranslucency;
            createData.FixtureData.LongPoleTranslucency = baseConfig.LongPoleTranslucency;
            createData.FixtureData.EDMHeadTranslucency = baseConfig.EDMHeadTranslucency;
            createData.ElectrodeData.GraphicData = new ElectrodeGraphicData();
            //获取键入属性
            createData.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(createData.PartASM);
            createData.IsNonStandard = true;
            createData.STDMaterialSpec = STDMaterialSpec;
            //备选属性 是这种方式获取电极信息定制化，那么私有属性都会赋值，但没有head_id只有mould_id
            if (!ReadOtherAttribute(electrodeBody))
            {
                return null;
            }

            createData.WorkP3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
            createData.WorkM3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            // The given body is used directly, so no prompt appears; a body with no top face makes
            // the whole call return null.
            if (!GetElectrodeShapes(electrodeBody))
            {
                return null;
            }
            return createData;
        }
        /// 当使用其他属性的时候
        private bool ReadOtherAttribute(Body body)
        {
            // Picks the reader by OtherAttributeTypeToLanrelor. The UP and JUS branches do not
            // change the WCS, and 无 leaves the attributes from the work part unchanged.
            switch (OtherAttributeTypeToLanrelor)
            {
                case GalnoZo.OtherAttributeTypeToLanrelorEnum.快速基础宽:
                    return ReadQuickAttribute(body);
                case GalnoZo.OtherAttributeTypeToLanrelorEnum.牛尔基础宽:
                    return ReadToolAttribute(body);
                case GalnoZo.OtherAttributeTypeToLanrelorEnum.UP基础宽:

                    // A null result means the attributes could not be read, and it aborts the
                    // whole init with null.
                    NxUPAttribute editUpAttribute = PropertyTool.ReadNxUPAttribute(body, createData.ElectrodeData.Attribute);// 转换为电极属性

                    if (editUpAttribute == null)
                    {
                        return false;
                    }
                    // The mold id from the body is replaced with the current project's mold
                    // number.
                    createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;    //mold_id重置为读取到的项目模具号                    
                    createData.EleLayer = body.Layer;
                    // The body's layer becomes the electrode layer, and the gap template name is
                    // cleared before ReadEditAttribute rereads the edit attributes.
                    createData.DefaultGapTemplate = string.Empty;

                    //如果需要读取其他属性, 重新进行赋值
                    createData.ReadEditAttribute();
                    break;
                case GalnoZo.OtherAttributeTypeToLanrelorEnum.简单模版:
                    return ReadXCAttribute(body);
                case GalnoZo.OtherAttributeTypeToLanrelorEnum.JUS:

                    NxJUAttribute editJUAttribute = PropertyTool.ReadNxJUAttribute(body, createData.ElectrodeData.Attribute);// 转换为电极属性

                    if (editJUAttribute == null)
                    {
                        return false;
                    }
                    createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;    //mold_id重置为读取到的项目模具号              
                    createData.EleLayer = body.Layer;
                    createData.DefaultGapTemplate = string.Empty;

                    //如果需要读取其他属性, 重新进行赋值
                    createData.ReadEditAttribute();
                    break;
                case GalnoZo.OtherAttributeTypeToLanrelorEnum.无:
                    break;
            }
            return true;
        }
        /// <summary>
        /// Reads the quick attribute set and then aligns the WCS axes to the electrode's chamfer
        /// corner. An exception thrown while reading or orienting is caught and true is still
        /// returned, so only a null attribute result reports failure.
        /// </summary>
        private bool ReadQuickAttribute(NXOpen.Body body)
        {
            try
            {

                NxQuickAttribute quickAttribute = PropertyTool.ReadQuickProperty(body, createData.ElectrodeData.Attribute);// 转换为快速电极属性

                if (quickAttribute == null)
                {
                    return false;
                }
                createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number; //mold_id重置为读取到的项目模具号
                createData.EleLayer = body.Layer;
                createData.DefaultGapTemplate = string.Empty;

                //如果需要读取其他属性, 重新进行赋值
                createData.ReadEditAttribute();


                //获得的m3x3
                Part part = NXOpen.Session.GetSession().Parts.Work;
                Point3d basePoint = part.WCS.Origin;
                NXOpen.Matrix3x3 m3x3;
                // ELE_CHAMFER_QUA is parsed as an integer and cast to the base face enum; a value
                // that is not numeric throws and lands in the catch below.
                if (CalcTools.GetQuickEleM3x3(body, out m3x3, (NxQuickAttribute.QuickBaseFaceTypeEnum)int.Parse(quickAttribute.ELE_CHAMFER_QUA))) // 规定0左上，1右上，2左下，3右下_基础面 因为坡口角在哪电极就长哪,而工作坐标系需要根据电极一角来设置
                {
                    //wcs的原点不变，坐标轴变
                    part.WCS.SetOriginAndMatrix(basePoint, m3x3);
                    createData.IsOtherExistWcs = true;
                }
            }
            catch (System.Exception)
            {
            }
            return true;
        }
        /// <summary>
        /// Same sequence as the quick reader, except the axes come from GetElectrodeBackM3x3 on the
        /// body tag, and an exception makes the method return false.
        /// </summary>
        private bool ReadToolAttribute(NXOpen.Body body)
        {
            try
            {
                NxToolAttribute niuerAttribute = PropertyTool.ReadNxToolAttribute(body, createData.ElectrodeData.Attribute); // 转换为牛尔电极属性

                if (niuerAttribute == null)
                {
                    return false;
                }
                createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;    //mold_id重置为读取到的项目模具号                
                createData.EleLayer = body.Layer;
                createData.DefaultGapTemplate = string.Empty;
                //如果需要读取其他属性, 重新进行赋值
                createData.ReadEditAttribute();

                Part part = NXOpen.Session.GetSession().Parts.Work;
                NXOpen.Point3d basePoint = part.WCS.Origin;
                NXOpen.Matrix3x3 m3x3;
                if (CalcTools.GetElectrodeBackM3x3(body.Tag, out m3x3))
                {
                    part.WCS.SetOriginAndMatrix(basePoint, m3x3);
                    createData.IsOtherExistWcs = true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same pattern again, with the axes from GetXCEleM3x3; an exception returns false, and a
        /// failed matrix lookup leaves the WCS unchanged.
        /// </summary>
        private bool ReadXCAttribute(NXOpen.Body body)
        {
            try
            {

                NxXCAttribute niuerAttribute = PropertyTool.ReadNxXCAttribute(body, createData.ElectrodeData.Attribute); // 转换为其他电极属性

                if (niuerAttribute == null)
                {
                    return false;
                }
                createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;    //mold_id重置为读取到的项目模具号                
                createData.EleLayer = body.Layer;
                createData.DefaultGapTemplate = string.Empty;

                //如果需要读取其他属性, 重新进行赋值
                createData.ReadEditAttribute();

                Part part = NXOpen.Session.GetSession().Parts.Work;
                Point3d basePoint = part.WCS.Origin;
                NXOpen.Matrix3x3 m3x3;
                if (CalcTools.GetXCEleM3x3(body, out m3x3))
                {
                    part.WCS.SetOriginAndMatrix(basePoint, m3x3);
                    createData.IsOtherExistWcs = true;
                }
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取 电极具有独立的图层分组
        /// </summary>
        /// <returns></returns>
        private int GetElectrodeLayer()
        {
            NXOpen.Layer.Category layerID = null;
            try
            {
                // A failed lookup is caught, leaving layerID null so that the category is created
                // below.
                layerID = NXOpen.Session.GetSession().Parts.Work.LayerCategories.FindObject(LayerCategoriesType.ELECTRODE.ToString());
            }
            catch (System.Exception)
            {
            }
            // 初始化图层编号为0
            int layerMax = 0;

            if (layerID == null)
            {
                // 如果 layerID 为 null，则创建一个新的类别对象并赋值给 layerID
                int[] intArr = new int[] { };

                // The new category has no member layers, so the count check below finds nothing
                // and the result starts from 1.
                layerID = NXOpen.Session.GetSession().Parts.Work.LayerCategories.CreateCategory(
            LayerCategoriesType.ELECTRODE.ToString(), "", intArr);
            }

            // 获取图层类别ID 下的图层编号列表
            List<int> layerArr = layerID.GetMemberLayers().ToList();

            if (layerArr.Count > 0)
            {
                // 如果图层列表不为空，则取出最大的图层编号
                layerMax = layerArr.Max();
            }

            // 将图层编号加1
            layerMax = layerMax + 1;

            // 与预输入参数比较取大
            if (baseConfig.ElectrodeStartLayer > layerMax) layerMax = baseConfig.ElectrodeStartLayer;

            return layerMax;
        }

        /// <summary>
        /// 获取电极实体及顶面
        /// </summary>
        /// <param name="body"></param>
        /// <returns></returns>
        private bool GetElectrodeShapes(Body body)
        {
            Tag[] tags = null;
            if (body is not null)
            {
                tags = new Tag[] { body.Tag };
            }
            else
            {
                tags =
                SelectElectrodeTags(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes);
            }
            if (tags == null || tags.Length < 1) return false;

            UFSession theUFSession = UFSession.GetUFSession();
            var taggedObject2 = theUFSession.GetObjectManager().GetTaggedObject(tags[0]);
            List<Tag> tagList = new List<Tag>();

            // The type of the first picked object decides the mode for the whole selection; in
            // face mode, picked objects that are not faces are dropped.
            if (taggedObject2 is Face)
            {
                SelectTypes = new List<SelectObjtctTools.SelectTypeEnum>()
                {
                    SelectObjtctTools.SelectTypeEnum.Face,
                };
                // Only the first face sets the coordinate frame, even when several faces are
                // picked.
                SetFaceCoordinate(taggedObject2.Tag);
                foreach (var tag in tags)
                {
                    var taggedObject22 = theUFSession.GetObjectManager().GetTaggedObject(tag);
                    if (taggedObject22 is Face)
                    {
                        tagList.Add(tag);
                    }
                }
            }
            else if (taggedObject2 is Body)
            {
                SelectTypes = new List<SelectObjtctTools.SelectTypeEnum>()
                {
                    SelectObjtctTools.SelectTypeEnum.Body,
                };
                // In body mode the base orientation is the current WCS orientation and no WCS
                // change is made.
                createData.BaseM3 = createData.WorkM3;
                tagList = GetTopFaceTags(tags);
            }
            else
            {
                return false;
            }
            if (tagList.Count == 0)
            {
                return false;
            }
            NXOpen.Matrix3x3 m3x = createData.BaseM3;

            // The third row of BaseM3 gives the electrode's Z direction.
            createData.Zvector3d = new NXOpen.Vector3d(m3x.Zx, m3x.Zy, m3x.Zz);

            
            List<NXOpen.Tag> body_tag = new List<Tag>();

            //保存各突起状态
            List<ValvaNia.Utils.Data.DetailedBox> tempBoxList = new List<Utils.Data.DetailedBox>();
            foreach (var topFaceTag in tagList)
            {
                NXOpen.Tag body_Tag;
                // Each top face maps to its owning body, and only the first top face seen for a
                // body builds a shape, so two faces on one body give one shape.
                theUFSession.Modl.AskFaceBody(topFaceTag, out body_Tag);
                if (!body_tag.Contains(body_Tag))
                {
                    // The electrode body is removed from the steel list so that it is not treated
                    // as steel material.
                    SteelBodyTags.Remove(body_Tag);

                    body_tag.Add(body_Tag);

                    ElectrodeShape electrodeShape = new ElectrodeShape();
                    // Each shape keeps the bounding box of the whole body and also the face data
                    // and box of its top face.
                    electrodeShape.ShapeBox = new Utils.Data.DetailedBox(body_Tag);
                    electrodeShape.TopFaceData = new Utils.Data.FaceData(topFaceTag);
                    electrodeShape.TopFaceBox = new Utils.Data.DetailedBox(topFaceTag);
                    tempBoxList.Add(electrodeShape.ShapeBox);
                    createData.Shapes.Add(electrodeShape);

                }
            }
            // The body boxes are merged into one box covering all picked bodies.
            createData.ShapeBox = CalcTools.MergerDetailedBox(tempBoxList.ToArray());
            createData.Body_tags = body_tag;
            return true;


        }
        /// <summary>
        /// Replaces the work part attributes with the edited body's attributes and aligns the WCS
        /// axes with GetElectrodeBackM3x3. Unlike the readers used by ReadOtherAttribute, it does
        /// not set IsOtherExistWcs.
        /// </summary>
        private bool ReadEditBodyAttribute(Body body)
        {
            try
            {
                createData.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(body);// 获取实体属性
                createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number; // 模具id更改为当前模具
                createData.EleLayer = body.Layer;
                createData.DefaultGapTemplate = string.Empty;
                //如果需要读取其他属性, 重新进行赋值
                createData.ReadEditAttribute();

                Part part = NXOpen.Session.GetSession().Parts.Work;
                Point3d basePoint = part.WCS.Origin;// Wcs在当前视图下的位置
                NXOpen.Matrix3x3 m3x3;// 设定工坐系
                if (CalcTools.GetElectrodeBackM3x3(body.Tag, out m3x3))
                {
                    part.WCS.SetOriginAndMatrix(basePoint, m3x3);
                }

            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }

        private bool ReadNonStandardAttribute()
        {
            // Standard electrodes need no extra attribute reading.
            if (!NonStandard) return true;
            // Uses the first body recorded by GetElectrodeShapes.
            Body editBody = UfSession.GetObjectManager().GetTaggedObject(createData.Body_tags[0]) as Body;

            // 如果是电极，且是编辑电极
            if (PropertyTool.IsElectrode(editBody) && IsEdit)
            {
                // Electorde_ID需要从UsedNames中移除，由程序计算后保持为唯一值
                createData.UsedNames.Remove(createData.ElectrodeData.Attribute.Electorde_ID);

                createData.ElectrodeData.Attribute = PropertyTool.GetProperty<ElectrodeAttribute>(editBody);// 获取实体属性
                createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;  // 模具id更改为当前模具
                createData.EleLayer = editBody.Layer;// 获取编辑电极的图层，默认使用自身电极的图层
                createData.DefaultGapTemplate = string.Empty;// 更改前电极的模板，更改为空，通过标准化来获取上一次选择的id
                createData.ReadEditAttribute();
            }
            else
            {
                // 优先判断电极是否是快速电极，牛尔电极，UP电极，JU电极
                // 然后再判断UP电极，牛尔电极
                // 最后以快速电极为基准
                if (ConfigData.Config.DefaultElectrodeBaseConfig.IsReadsOtherElectrodeAttribute && OtherAttributeTypeToLanrelor == OtherAttributeTypeToLanrelorEnum.无)
                {
                    // An IsElectrode property selects the tool attribute reader.
                    if (PropertyTool.CheckPropertyExist(editBody, "IsElectrode")) OtherAttributeTypeToLanrelor = GalnoZo.OtherAttributeTypeToLanrelorEnum.牛尔基础宽;

                    else if (((string)PropertyTool.GetAttribute(editBody, "ATTR_NAME_MARK")) != "ELECTRODE"
                        && !PropertyTool.CheckPropertyExist(editBody, "ELE_BLANK_SIZE"))
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.快速基础宽;
                    else if (PropertyTool.CheckPropertyExist(editBody, "UP_PART_MOLD_BADY_TYPE"))
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.UP基础宽;
                    else if (PropertyTool.CheckPropertyExist(editBody, "电极名字"))
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.简单模版;
                    else if (PropertyTool.CheckPropertyExist(editBody, "ELEC_MAT_NAME"))
                        OtherAttributeTypeToLanrelor = OtherAttributeTypeToLanrelorEnum.JUS;
                }
                // Each reader writes into the existing attribute object. A null result returns
                // false, and GetInitData then returns null. Unlike ReadOtherAttribute, none of
                // these branches changes the WCS.
                switch (OtherAttributeTypeToLanrelor)
                {
                    case OtherAttributeTypeToLanrelorEnum.快速基础宽:
                        NxQuickAttribute editQuickAttribute = PropertyTool.ReadQuickProperty(editBody, createData.ElectrodeData.Attribute);

                        if (editQuickAttribute == null)
                        {
                            return false;
                        }
                        createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;
                        createData.EleLayer = editBody.Layer;
                        createData.DefaultGapTemplate = string.Empty;
                        createData.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.牛尔基础宽:
                        NxToolAttribute editNiuerAttribute = PropertyTool.ReadNxToolAttribute(editBody, createData.ElectrodeData.Attribute);// 转换为牛尔电极属性

                        if (editNiuerAttribute == null)
                        {
                            return false;
                        }
                        createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;    //mold_id重置为读取到的项目模具号                
                        createData.EleLayer = editBody.Layer;
                        createData.DefaultGapTemplate = string.Empty;
                        createData.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.UP基础宽:

                        NxUPAttribute editUpAttribute = PropertyTool.ReadNxUPAttribute(editBody, createData.ElectrodeData.Attribute);// 转换为电极属性

                        if (editUpAttribute == null)
                        {
                            return false;
                        }
                        createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;    //mold_id重置为读取到的项目模具号                    
                        createData.EleLayer = editBody.Layer;
                        createData.DefaultGapTemplate = string.Empty;

                        //如果需要读取其他属性, 重新进行赋值
                        createData.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.简单模版:
                        NxXCAttribute otherAttribute = PropertyTool.ReadNxXCAttribute(editBody, createData.ElectrodeData.Attribute);

                        if (otherAttribute == null)
                        {
                            return false;
                        }
                        createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;
                        createData.EleLayer = editBody.Layer;
                        createData.DefaultGapTemplate = string.Empty;
                        createData.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.JUS:
                        NxJUAttribute editJUAttribute = PropertyTool.ReadNxJUAttribute(editBody, createData.ElectrodeData.Attribute);// 转换为电极属性

                        if (editJUAttribute == null)
                        {
                            return false;
                        }
                        createData.ElectrodeData.Attribute.Mould_ID = ProjectInformation.Mold_Number;    //mold_id重置为读取到的项目模具号              
                        createData.EleLayer = editBody.Layer;
                        createData.DefaultGapTemplate = string.Empty;

                        //如果需要读取其他属性, 重新进行赋值
                        createData.ReadEditAttribute();
                        break;
                    case OtherAttributeTypeToLanrelorEnum.无:
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取顶面所在实体的所有顶面
        /// </summary>
        /// <param name="tags"></param>
        /// <returns></returns>
        private List<NXOpen.Tag> GetTopFaceTags(Tag[] tags)
        {
            List<NXOpen.Tag> TopFaceTags = new List<NXOpen.Tag>();
            List<NXOpen.Tag> newTags = new List<NXOpen.Tag>();

            UFSession theUFSession = UFSession.GetUFSession();
            foreach (Tag tag in tags)
            {
                var taggedObject2 = theUFSession.GetObjectManager().GetTaggedObject(tag);
                if (taggedObject2 is Body)
                {
                    newTags.Add(tag);
                }
            }
            foreach (var tag in newTags)
            {
                Tag tagTopFaceTag = new Tag();
                //修改电极获取最高面
                if (IsEdit) tagTopFaceTag = GetBodyExistTopFaceTag(tag);

                if (tagTopFaceTag == Tag.Null)
                    tagTopFaceTag = BodyTools.GetBodyTopFaceTag(tag);

                if (tagTopFaceTag == Tag.Null)
                {

                    continue;
                }
                TopFaceTags.Add(tagTopFaceTag);
            }
            return TopFaceTags;

        }
        /// <summary>
        /// Returns the first planar face, in GetFaces order, that carries a ZDirPlan property, or
        /// Tag.Null when none does.
        /// </summary>
        public static Tag GetBodyExistTopFaceTag(Tag tag)
        {
            NXOpen.Body body = NXObjectManager.Get(tag) as NXOpen.Body;
            NXOpen.Face[] faces = body.GetFaces();

            foreach (NXOpen.Face face in faces)
            {
                if (face.SolidFaceType != NXOpen.Face.FaceType.Planar) continue;
                if (PropertyTool.CheckPropertyExist(face, "ZDirPlan"))
                {
                    return face.Tag;
                }
            }
            return Tag.Null;
        }


        /// <summary>
        /// Compares the picked face's normal with the WCS Z axis, both in WCS terms, and sets
        /// WorkM3, BaseM3 and, for inclined faces, the cut datums and side direction. It then
        /// writes WorkP3 and BaseM3 back to the WCS.
        /// </summary>
        private void SetFaceCoordinate(Tag topFaceTag)
        {
            NXOpen.Matrix3x3 oldM3 = createData.WorkM3;
            NXOpen.Matrix3x3 m3 = CalcTools.GetFaceM3(topFaceTag);
            var wv = CalcTools.AbsDirToWcsDir(new[] { oldM3.Zx, oldM3.Zy, oldM3.Zz });
            var fv = CalcTools.AbsDirToWcsDir(new[] { m3.Zx, m3.Zy, m3.Zz });

            // The angle is rounded to three decimals, so the exact tests against 90, 180 and 270
            // match values within rounding of those angles.
            double angle = Math.Round(CalcTools.GetAngle(wv, fv), 3);

            createData.BaseM3 = m3;

            // A face nearly parallel to the WCS XY plane, under 1 apart, keeps the existing
            // orientation as its base.
            if (angle < 1)
            {
                createData.BaseM3 = oldM3;
            }
            else if (angle == 180)
            {
                oldM3 = CalcTools.GetYAxisRotate180(oldM3);
                createData.WorkM3 = oldM3;
                createData.BaseM3 = oldM3;
            }
            else if (angle == 90 || angle == 270)
            {
                // For a perpendicular face, the work orientation also follows the face matrix
                // already placed in BaseM3.
                createData.WorkM3 = m3;
            }
            else if (angle != 270 && angle != 90)
            {
                createData.BaseM3 = m3;
                var fvX = Math.Round(fv[0], 3);
                var fvY = Math.Round(fv[1], 3);
                // The cut datum on each axis follows the sign of the face normal in WCS. Example:
                // a normal of (0.707, 0, 0.707) gives CutDatumX Front and leaves CutDatumY
                // unchanged, because 0 matches neither sign.
                if (fvX > 0)
                {
                    createData.CutDatumX = CutDatumType.Front;
                }
                else if (fvX < 0)
                {
                    createData.CutDatumX = CutDatumType.Back;
                }
                if (fvY > 0)
                {
                    createData.CutDatumY = CutDatumType.Front;
                }
                else if (fvY < 0)
                {
                    createData.CutDatumY = CutDatumType.Back;
                }

                // Inclined faces switch to 面放电 and turn on the preview of the discharge retract
                // direction.
                createData.SideDirectionType = DormeTia.EDMSideDirectionEnum.面放电;
                createData.IsPreviewDischargeRetractDirection = true;
            }
            else
            {
                createData.IsPreviewDischargeRetractDirection = true;
            }
            NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(createData.WorkP3, createData.BaseM3);
        }
        /// <summary>
        /// 选取目标对象
        /// </summary>
        /// <param name="assignMessage"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private Tag[] SelectElectrodeTags(string assignMessage, string message)
        {
            // Edit mode forces body picking ahead of the configured select type; if the config
            // names neither 面 nor 实体, the previous SelectTypes stay.
            if (IsEdit)
            {
                SelectTypes = new List<SelectObjtctTools.SelectTypeEnum>()
                {
                    SelectObjtctTools.SelectTypeEnum.Body,
                };
            }
            else if (baseConfig.ElectrdoeSelectType == GalnoZo.Config.ElectrodeSelectTypeEnum.面)
            {
                SelectTypes = new List<SelectObjtctTools.SelectTypeEnum>()
                {
                    SelectObjtctTools.SelectTypeEnum.Face,
                };
            }
            else if (baseConfig.ElectrdoeSelectType == GalnoZo.Config.ElectrodeSelectTypeEnum.实体)
            {
                SelectTypes = new List<SelectObjtctTools.SelectTypeEnum>()
                {
                    SelectObjtctTools.SelectTypeEnum.Body,
                };
            }

            SelectObjtctTools.SelectNxObjectClass selectNxObjectClass = new SelectObjtctTools.SelectNxObjectClass(FilterSelection, SelectTypes);
            NXOpen.Tag[] tags = new NXOpen.Tag[] { };
            if (NonStandard)
            {
                NXOpen.Tag tag = selectNxObjectClass.SelectNxObject(assignMessage, message, true);
                // A cancelled single pick gives an empty array, which callers treat the same as no
                // selection.
                if (tag != Tag.Null)
                {
                    tags = new NXOpen.Tag[] { tag };
                }
            }
            else
            {
                tags = selectNxObjectClass.SelectNxObjects(assignMessage, message, true);
            }
            return tags;

        }

        /// <summary>
        /// 面选在实体的平面上，实体选在实体上
        /// 编辑时只能选电极
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="viewRay"></param>
        /// <param name="cursor"></param>
        /// <param name="response"></param>
        /// <returns></returns>
        private int FilterSelection(Tag tag, int[] viewRay, nint cursor, nint response)
        {

            var taggedObject2 = UfSession.GetObjectManager().GetTaggedObject(tag);
            if (taggedObject2 is Face face)
            {
                if (face.SolidFaceType == Face.FaceType.Planar)
                {
                    if (!IsEdit || PropertyTool.IsElectrode(face.GetBody()))
                    {
                        return 1;
                    }
                }
            }
            if (taggedObject2 is Body)
            {
                if (!IsEdit || PropertyTool.IsElectrode(taggedObject2 as Body))
                {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// 获取新电极ID
        /// </summary>
        private void CalcElectrodeId()
        {
            //清空名字列表
            createData.UsedNames.Clear();

            //是否用一样的图层
            if (baseConfig.IsElectrodeNoSameLayer)
            {
                CalcEleIdByNumber();
            }
            else
            {
                CalcEleIdByLayer();
            }
        }
        /// <summary>
        /// Builds the id from the layer number. Example: prefix P, connect code -, code E, format
        /// 0000 and layer 16 give P-E0016. If that name is taken, the layer goes up by one until a
        /// name is free.
        /// </summary>
        private void CalcEleIdByLayer()
        {
            try
            {
                var part = NXOpen.Session.GetSession().Parts.Work;
                //读取电极
                string ElectrodeIdPrefix = ProjectInformation.Electrode_Number_Prefix;        //读取项目配置文件里的编号前缀
                if (part.ComponentAssembly.RootComponent != null)
                {
                    //如果装配下有电极的话读取电极ID
                    foreach (NXOpen.Assemblies.Component comp in part.ComponentAssembly.RootComponent.GetChildren())
                    {
                        if (comp.Prototype.OwningPart == null) continue;

                        //获取整个元件
                        createData.UsedNames.Add(comp.DisplayName);

                    }
                }

                //电极零件模式所有 电极---其实零件模式所有电极就在上部的元件中循环过了，这里是并行而不是嵌套关系
                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.电极元件)
                {
                    foreach (NXOpen.Body body in part.Bodies.ToArray())
                    {
                        // Bodies owned by components are skipped here, because their names came in
                        // through the component loop.
                        if (body.OwningComponent != null) continue;
                        if (PropertyTool.IsElectrode(body))
                        {
                            string bodyEleId = (string)PropertyTool.GetAttribute(body.Tag, "Electorde_ID");
                            if (!createData.UsedNames.Contains(bodyEleId)) createData.UsedNames.Add(bodyEleId);
                        }
                    }
                }
                string connectCode = baseConfig.ElectrodeConnectCode;
                string formatCode = baseConfig.ElectrodeFormatCode;    //"0000";
                string eleCode = baseConfig.ElectrodeCode;        //"E";
                int layer = createData.EleLayer;
                int initLayer = GetNextSerialFromNames(ElectrodeIdPrefix);//如果初始编号定义为一直连号，则不用初始
                // The layer is raised to the next serial found in the names. Example: a layer of
                // 16 with names ending in 020 starts at 21.
                if (layer < initLayer) layer = initLayer;
                string formatId = eleCode + layer.ToString(formatCode);
                string eleId = ElectrodeIdPrefix + connectCode + formatId;
                //如果文件名重复了或者被占用了，继续循环获取
                while (createData.UsedNames.Contains(eleId) || PubTools.CheckFileNameExist(eleId))
                {
                    layer++;
                    formatId = eleCode + layer.ToString(formatCode);
                    eleId = ElectrodeIdPrefix + connectCode + formatId;
                }
                //写稿电极id可能超格式（无所谓）
                createData.ElectrodeId = eleId;
                // Layers above 256 are brought back into range by one subtraction. Example: 260
                // becomes 4, while the id keeps 260.
                if (layer > 256) layer = layer - 256;
                createData.EleLayer = layer;
            }
            catch (Exception ex)
            {
                // On an exception the message goes to the listing window, and ElectrodeId keeps
                // the value set when createData was built.
                PubTools.ShowListingWindow($"CalcEleId {ex.Message}");
            }
        }
        /// <summary>
        /// Builds the id from a serial number instead of the layer. The scan below fills UsedNames
        /// with component and electrode body names, and the while loop steps past any taken name.
        /// </summary>
        private void CalcEleIdByNumber()
        {
            try
            {
                var part = NXOpen.Session.GetSession().Parts.Work;

                string ElectrodeIdPrefix = ProjectInformation.Electrode_Number_Prefix;        //读取项目配置文件里的编号前缀

                //取得对应模具里所有电极ID编号                
                int eleNo = 0;
                //读取电极
                if (part.ComponentAssembly.RootComponent != null)
                {
                    foreach (NXOpen.Assemblies.Component comp in part.ComponentAssembly.RootComponent.GetChildren())
                    {
                        if (comp.Prototype.OwningPart == null) continue;
                        //判断组件是否是电极
                        if (PropertyTool.IsElectrode(comp))
                        {
                            //文件名是：ElectrodeIdPrefix-E20200929138 获取电极编号数值

                            //破版，使用正则表达式
                            var theRe = new System.Text.RegularExpressions.Regex(@"(?<pro>\d+)");

                            //最后四位数字,毕竟更改编号可能比4大
                            string lastDigit = (comp.DisplayName.Length > 4) ? comp.DisplayName.Substring(comp.DisplayName.Length - 4, 4) : comp.DisplayName;
                            var result = theRe.Match(lastDigit);
                            if (result.Success)
                            {
                                int tempValue = int.Parse(result.Value);
                                eleNo = Math.Max(eleNo, tempValue); //取最大值
                            }

                        }
                        //获取整个元件
                        createData.UsedNames.Add(comp.DisplayName);

                    }
                }
                //电极零件模式所有
                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.电极元件)
                {
                    foreach (NXOpen.Body body in part.Bodies.ToArray())
                    {
                        //自动化取得对应编号
                        if (PropertyTool.IsElectrode(body) && !string.IsNullOrEmpty(body.Name))
                        {
                            //"(?<pro>\d+)"中的pro是参数，表示执行结果后群组的的key，可以通过result.Groups[pro].Value方式访问
                            var theRe = new System.Text.RegularExpressions.Regex(@"(?<pro>\d+)");

                            //最后四位数字,毕竟更改编号可能值比4大
                            string lastDigit = (body.Name.Length > 4) ? body.Name.Substring(body.Name.Length - 4, 4) : body.Name;
                            var result = theRe.Match(lastDigit);
                            if (result.Success)
                            {
                                int tempValue = int.Parse(result.Value);
                                eleNo = Math.Max(eleNo, tempValue); //取最大值
                            }
                        }
                        // Every named body is recorded, electrode or not, so any body name also
                        // blocks an id.
                        if (!string.IsNullOrEmpty(body.Name)) createData.UsedNames.Add(body.Name);
                    }
                }
                eleNo++; //序号+1
                int initEleNo = GetNextSerialFromNames(ElectrodeIdPrefix);//如果初始编号定义为一直连号，则不用初始
                // The starting number comes from GetNextSerialFromNames, or is 1 when that returns
                // less than 1.
                if (initEleNo < 1) eleNo = 1; else eleNo = initEleNo;

                string connectCode = baseConfig.ElectrodeConnectCode;
                string formatCode = baseConfig.ElectrodeFormatCode;    //"0000";

                string eleCode = baseConfig.ElectrodeCode;    //E
                string formatId = eleCode + eleNo.ToString(formatCode);
                string eleId = ElectrodeIdPrefix + connectCode + formatId;

                //以防万一，已经被占用了，继续递增因为底部已经有判断。
                while (createData.UsedNames.Contains(eleId) || PubTools.CheckFileNameExist(eleId))
                {
                    eleNo++;
                    formatId = eleCode + eleNo.ToString(formatCode);
                    eleId = ElectrodeIdPrefix + connectCode + formatId;
                }
                //写稿电极id可能超格式（无所谓）
                createData.ElectrodeId = eleId;
            }
            catch (Exception ex)
            {
                PubTools.ShowListingWindow($"CalcEleIdB {ex.Message}");
            }
        }


        /// <summary>
        /// 按照项目id和电极编码格式化字符串匹配名字组合获取最小序号（跳过同序号比较否则出现既不同层又不同序号10个以内）
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns></returns>
        private int GetNextSerialFromNames(string prefix)
        {
            List<int> nameEles = new List<int>();
            foreach (var name in createData.UsedNames)
            {
                int tryValue = 0;
                // Replace removes every occurrence of the combined text, not just a leading one.
                string tryStr = name.Replace(prefix + baseConfig.ElectrodeConnectCode + baseConfig.ElectrodeCode, "");               
                // Leftovers longer than five characters, or longer than one character and not
                // ending in a digit, are skipped.
                if (tryStr.Length > 5 || (tryStr.Length > 1 && !int.TryParse(tryStr.ToCharArray().LastOrDefault().ToString(), out tryValue))) continue; //禁止：首尾相接如果超出或者最后一位不能数值化


                //强行格式化再排除一次 20200929135--E0047 20200929135-0048  20200929135--0054 20200929135--0056  20200929135--E0058 20200929135--E0060
                if (!string.IsNullOrEmpty(tryStr) && int.TryParse(tryStr, out tryValue) && tryStr.Length < 4) //避免存index==4 值==1034
                    nameEles.Add(tryValue);
            }
            if (nameEles.Count < 1) return 0;
            return nameEles.Max() + 1;
        }
        #endregion
    }

}
