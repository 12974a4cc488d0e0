/*
 * Keeps the electrode holder's selection state and drives its 3D preview in the NX work part.
 * ElectrodeFixtureData holds the chosen fixture, long pole and EDM head templates, their sizes,
 * the tags of the objects created for them, their last placement points and a change flag for each
 * piece. ElectrodeFixtureGraphic.DwgClampingBlock reads that state and stacks the three pieces at
 * one XY point: the fixture at the given center, the long pole on the fixture's highest WCS Z, and
 * the head on the pole's top, or on the fixture's top when no pole was placed. A piece whose
 * change flag is set is deleted and re-imported from its template part file, while an unchanged
 * piece is moved from its stored point to the new one. When no fixture template can be imported, a
 * plain block of the stored length, width and height is drawn instead. The Select methods only
 * raise flags, so a new selection takes effect on the next DwgClampingBlock call.
 */
using GalnoZo.Config;
using ValvaNia.ElectrodeTools;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 夹具数据类，用于管理夹具相关的数据和操作
    /// </summary>
    public class ElectrodeFixtureData
    {
        // 夹具类型模板引用
        private ElectrodeFixtureTypeTemplate _ElectrodeFixture;
        // 长杆类型模板引用
        private LongPoleTypeTemplate _LongPole;
        // 电火花机头类型模板引用
        private EDMHeadTypeTemplate _EDM_Head;
        // UFS会话实例，用于建模操作
        private UFSession ufs = UFSession.GetUFSession();
        
        // 控制电火花机头中心点是否允许被修改
        public bool IsModifyFixtureCenterPoint { get; set; }
        // 标记夹具是否已生成
        public bool IsFixtureGenerate { get; set; }
        // 标记是否处于夹具预览状态
        public bool IsFixturePreview { get; set; }
        // 夹具的透明度设置
        public int FixtureTranslucency { get; set; }
        // 长杆的透明度设置
        public int LongPoleTranslucency { get; set; }
        // 电火花机头的透明度设置
        public int EDMHeadTranslucency { get; set; }
        // 标记长杆是否已更改
        public bool IsChangeLongPole { get; set; }
        // 标记电火花机头是否已更改
        public bool IsChangeEDM_Head { get; set; }
        // 选中的夹具名称（用于界面显示）
        public string SelectedFixtureName { get; set; } = string.Empty;
        // 标记是否需要刷新夹具配置
        public bool IsChangeFixture { get; set; } = true;

        #region 基础属性（透传到FixtureTemplate）
        /// <summary>
        /// Both properties read the global configuration on every access, so a replaced
        /// ConfigData.Config is seen at once; FixCinfog supplies the fixture, long pole and EDM
        /// head template lists searched by the Select methods.
        /// </summary>
        private FixtureTemplate FixCinfog => ConfigData.Config.DefaultElectrodeBaseConfig.DefaultFixtureTemplate;
        private ElectrodeBaseConfig baseConfig => ConfigData.Config.DefaultElectrodeBaseConfig;
        /// <summary>
        /// 夹具长度，优先使用选中模板中的长度，否则使用默认配置的长度
        /// </summary>
        public double Length { get; set; } = 51;
        /// <summary>
        /// 夹具宽度，优先使用选中模板中的宽度，否则使用默认配置的宽度
        /// </summary>
        public double Width { get; set; } = 51;
        /// <summary>
        /// 夹具高度，优先使用选中模板中的高度，否则使用默认配置的高度
        /// </summary>
        public double Height { get; set; } = 42;

        #endregion

        #region Tag标记
        /// <summary>
        /// 导入的夹具主体Tag
        /// </summary>
        public Tag FixtureTag { get; set; }
        /// <summary>
        /// 导入的夹具组Tag
        /// </summary>
        public Tag FixtureGroupTag { get; set; }
        /// <summary>
        /// 导入到图形窗口的所有夹具相关Tag，用于联动刷新位置并完整删除
        /// </summary>
        public List<Tag> FixtureImportedTags { get; private set; } = new List<Tag>();
        /// <summary>
        /// 实际带Clamping属性且可固定的实体Tag，可能包含主体和连接块
        /// </summary>
        public List<Tag> FixtureBodyTags { get; private set; } = new List<Tag>();

        /// <summary>
        /// 长杆的Tag标记
        /// </summary>
        public Tag LongPoleTag { get; set; }
        /// <summary>
        /// 电火花机头的Tag标记
        /// </summary>
        public Tag EDMHeadTag { get; set; }
        /// <summary>
        /// 导入的电火花机头相关Tag，随机头一起删除
        /// </summary>
        public List<Tag> EDMHeadImportedTags { get; private set; } = new List<Tag>();
        
        /// <summary>
        /// 夹具的放置点坐标（X,Y,Z）
        /// </summary>
        public double[] FixturePoint { get; set; }
        /// <summary>
        /// 长杆的放置点坐标（X,Y,Z）
        /// </summary>
        public double[] LongPolePoint { get; set; }
        /// <summary>
        /// 电火花机头的放置点坐标（X,Y,Z）
        /// </summary>
        public double[] EDMHeadPoint { get; set; }
        #endregion

        #region 历史模板引用
        // 获取夹具类型模板
        public ElectrodeFixtureTypeTemplate ElectrodeFixture => _ElectrodeFixture;
        // 获取长杆类型模板
        public LongPoleTypeTemplate LongPole => _LongPole;
        // 获取电火花机头类型模板
        public EDMHeadTypeTemplate EDM_Head => _EDM_Head;
        // 标记是否为平板夹具
        public bool IsFlatFixture { get; set; }
        #endregion

        /// <summary>
        /// The property initializers above are overwritten here, so a new instance starts with the
        /// simple-block dimensions from the base config, the same values SelectFixture falls back
        /// to when no template matches.
        /// </summary>
        public ElectrodeFixtureData()
        {
            Length = baseConfig.SimpleFixtureLength;
            Width = baseConfig.SimpleFixtureWidth;
            Height = baseConfig.SimpleFixtureHeight;
        }
        /// <summary>
        /// 获取当前选中的夹具及长杆名称，多个名称用"/"分隔
        /// </summary>
        /// <returns>夹具及长杆名称字符串，如"夹具A/长杆B"</returns>
        public string GetSelectedFixtureName()
        {
            // The long pole name is added only when a fixture is also selected: fixture "A" with
            // pole "B" gives "A/B", fixture "A" alone gives "A", and pole "B" without a fixture
            // gives an empty string.
            var names = new List<string>();
            if (_ElectrodeFixture != null)
            {
                names.Add(_ElectrodeFixture.Name);
            }
            if (_ElectrodeFixture != null && _LongPole != null)
            {
                names.Add(_LongPole.Name);
            }
            return names.Count > 0 ? string.Join("/", names) : string.Empty;
        }
        /// <summary>
        /// 选择夹具
        /// </summary>
        /// <param name="FixtureName">夹具名称</param>
        public void SelectFixture(string FixtureName)
        {
            // The first template whose name matches exactly is taken; a null, empty or unknown
            // name yields null and falls through to the simple-block defaults below.
            var fixture = FixCinfog.ElectrodeFixtures.Where(f => f.Name == FixtureName).FirstOrDefault();
            var oldName = _ElectrodeFixture == null ? string.Empty : _ElectrodeFixture.Name;
            var newName = fixture == null ? string.Empty : fixture.Name;
            // IsChangeFixture is only raised here, never cleared, so reselecting the same name
            // keeps any pending rebuild, and a switch to another name (or to none) makes the next
            // DwgClampingBlock delete and rebuild the fixture.
            if (!string.Equals(oldName, newName, StringComparison.Ordinal))
            {
                IsChangeFixture = true;
            }
            if (fixture != null)
            {
                IsFlatFixture = fixture.IsFlat;
                Length = fixture.Length;
                Width = fixture.Width;
                Height = fixture.Height;
                // The clone, not the configuration's own instance, is kept, and its dimensions
                // have already been copied into Length, Width and Height, which CreateFixtureBlock
                // uses if the template's part file cannot be imported.
                _ElectrodeFixture = fixture.Clone() as ElectrodeFixtureTypeTemplate;
                SelectedFixtureName = _ElectrodeFixture.Name;
                return;
            }
            // With no matching template the fixture is drawn as a plain block: IsFlatFixture is
            // reset and the dimensions return to the simple-block values from the base config.
            IsFlatFixture = false;
            Length = baseConfig.SimpleFixtureLength;
            Width = baseConfig.SimpleFixtureWidth;
            Height = baseConfig.SimpleFixtureHeight;
            _ElectrodeFixture = null;
            SelectedFixtureName = string.Empty;
        }
        // 选中的长杆名称
        public string SelectedLongPoleName { get; set; } = string.Empty;
        /// <summary>
        /// 选择指定名称的长杆类型模板
        /// </summary>
        /// <param name="LongPoleName">长杆名称（需匹配LongPoleTypeTemplate的Name）</param>
        public void SelectLongPole(string LongPoleName)
        {
            // 从夹具模板中筛选对应名称的长杆模板
            var longPole = FixCinfog.LongPoles.Where(f => f.Name == LongPoleName).FirstOrDefault();
            // A missing name always raises IsChangeLongPole, so the next draw deletes the current
            // pole; a found template raises it only when it differs (by !=) from the one already
            // held. The flag is cleared again only when ClampLengthenLoad finds a pole body.
            if (longPole == null || _LongPole != longPole)
            {
                IsChangeLongPole = true;
            }
            if (longPole != null)
            {
                SelectedLongPoleName = longPole.Name;
            }
            else
            {
                SelectedLongPoleName = string.Empty;
            }
            _LongPole = longPole;
        }
        /// <summary>
        /// 选择电火花机头
        /// </summary>
        /// <param name="EDMHeadName">电火花机头名称</param>
        public void SelectEDMHead(string EDMHeadName)
        {
            var EDMHead = FixCinfog.EDM_Heads.Where(f => f.Name == EDMHeadName).FirstOrDefault();
            // Same rule as SelectLongPole: an unknown name raises IsChangeEDM_Head every time, so
            // the next draw deletes the head and EDMHeadLoad returns without importing anything.
            if (EDMHead == null || _EDM_Head != EDMHead)
            {
                IsChangeEDM_Head = true;
            }

            _EDM_Head = EDMHead;
        }
        /// <summary>
        /// 获取可固定的夹具实体Tag，没有登记实体时返回夹具主体Tag
        /// </summary>
        /// <returns>夹具实体Tag列表</returns>
        public List<Tag> GetFixtureBodyTags()
        {
            // Null tags and duplicates are dropped, and a freshly built list is returned, so
            // callers can change it without touching FixtureBodyTags.
            var bodyTags = FixtureBodyTags.Where(t => t != Tag.Null).Distinct().ToList();
            // When no body was registered, the single FixtureTag is used, so a fixture known only
            // by its main tag can still be moved and measured.
            if (bodyTags.Count == 0 && FixtureTag != Tag.Null)
            {
                bodyTags.Add(FixtureTag);
            }
            return bodyTags;
        }
        /// <summary>
        /// 删除当前夹具关联方块和导入的夹具
        /// </summary>
        public void DelFixtureTag()
        {
            // Every tag the fixture owns is gathered into one list so that, after Distinct keeps
            // each tag's first position, each is passed to DeleteObject once, in reverse of the
            // gathering order.
            var deleteList = new List<Tag>();
            deleteList.AddRange(FixtureImportedTags);
            deleteList.AddRange(FixtureBodyTags);
            if (FixtureTag != Tag.Null)
            {
                deleteList.Add(FixtureTag);
            }
            if (FixtureGroupTag != Tag.Null)
            {
                // A failed delete of any tag is swallowed, so one stale or already removed tag
                // does not stop the rest; the group tag is passed to DeleteObject both before and
                // after its members.
                try
                {
                    ufs.Obj.DeleteObject(FixtureGroupTag);
                }
                catch (Exception) { }
            }
            // Computed before the fields are reset so it reflects whether anything was held; an
            // empty fixture state leaves IsChangeFixture as it is instead of forcing a rebuild.
            bool hadFixture = FixtureGroupTag != Tag.Null || deleteList.Count > 0;
            foreach (var tag in deleteList.Where(t => t != Tag.Null).Distinct().Reverse())
            {
                try
                {
                    ufs.Obj.DeleteObject(tag);
                }
                catch (Exception) { }
            }
            if (FixtureGroupTag != Tag.Null)
            {
                try
                {
                    ufs.Obj.DeleteObject(FixtureGroupTag);
                }
                catch (Exception) { }
            }
            // All fixture references and the placement point are reset even when deletes failed,
            // so no later call tries to move a body that was deleted.
            FixtureGroupTag = Tag.Null;
            FixtureImportedTags.Clear();
            FixtureBodyTags.Clear();
            FixtureTag = Tag.Null;
            FixturePoint = null;
            if (hadFixture)
            {
                IsChangeFixture = true;
            }
        }

        /// <summary>
        /// 删除当前长杆关联方块
        /// </summary>
        public void DelLongPoleTag()
        {
            // The finally resets the tag and point even if the delete throws; IsChangeLongPole is
            // raised only when a pole existed, so calling this on an empty state changes nothing.
            if (LongPoleTag != Tag.Null)
            {
                 try
                {
                    ufs.Obj.DeleteObject(LongPoleTag);
                }
                catch (Exception) { }
                finally
                {
                    LongPoleTag = Tag.Null;
                    LongPolePoint = null;
                }
                IsChangeLongPole = true;
            }
            
        }
        // 删除当前电火花机头
        public void DelEDMHeadtag()
        {
            if (EDMHeadTag != Tag.Null)
            {
                try
                {
                    ufs.Obj.DeleteObject(EDMHeadTag);
                }
                catch (Exception) { }
                finally
                {
                    EDMHeadTag = Tag.Null;
                    EDMHeadPoint = null;
                }
                IsChangeEDM_Head = true;
            }
            // The import group and members recorded by EDMHeadLoad are deleted even when no head
            // body tag was found, so a head import that found no EDMHEAD body does not leave its
            // other objects behind.
            foreach (Tag tag in EDMHeadImportedTags)
            {
                try
                {
                    ufs.Obj.DeleteObject(tag);
                }
                catch (Exception) { }
            }
            EDMHeadImportedTags.Clear();
        }
        /// <summary>
        /// Used by DwgClampingBlock when drawing is switched off; removes fixture, long pole and
        /// EDM head in that order, each through its own delete method with its own flag rules.
        /// </summary>
        public void ClearAllTags()
        {
            DelFixtureTag();
            DelLongPoleTag();
            DelEDMHeadtag();
        }
    }

    /// <summary>
    /// 夹具3D图形类，处理夹具的3D模型生成、更新和管理
    /// </summary>
    public class ElectrodeFixtureGraphic
    {
        // 电极长度和宽度
        private double EleLength;
        /// <summary>
        /// These sizes decide orientation: when the width exceeds the length, ClampingLoad turns
        /// the import a quarter turn and CreateFixtureBlock swaps the block's length and width.
        /// </summary>
        private double EleWidth;
        // UFS会话实例
        private UFSession ufs = UFSession.GetUFSession();
        // 夹具数据实例
        private ElectrodeFixtureData FixtureData;
        /// <summary>
        /// Layer to which the pieces are moved and which is made selectable before import; the
        /// first constructor keeps this value, while the second sets it from its argument.
        /// </summary>
        private int EleLayer = 246;
        #region 夹具方块及实体3D显示
        /// <summary>
        /// 构造函数，初始化夹具图形对象
        /// </summary>
        /// <param name="Data">电极基础数据对象</param>
        public ElectrodeFixtureGraphic(CreateElectrodeBaseData Data)
        {
            // The base data supplies the electrode size and shares its FixtureData instance, so
            // selections made through that data are seen by this graphic.
            EleLength = Data.BaseLength;
            EleWidth = Data.BaseWidth;
            FixtureData = Data.FixtureData;
        }
        /// <summary>
        /// 构造函数，使用直接参数初始化夹具图形对象
        /// </summary>
        /// <param name="length">电极长度</param>
        /// <param name="width">电极宽度</param>
        /// <param name="fixtureData">夹具数据对象</param>
        /// <param name="elelayer">电极图层</param>
        public ElectrodeFixtureGraphic(double length, double width, ElectrodeFixtureData fixtureData, int elelayer)
        {
            EleLength = length;
            EleWidth = width;
            FixtureData = fixtureData;
            EleLayer = elelayer;
        }
        /// <summary>
        /// 更新电极尺寸
        /// </summary>
        /// <param name="length">新的电极长度</param>
        /// <param name="width">新的电极宽度</param>
        public void UpdateElectrodeSize(double length, double width)
        {
            // Only the stored size changes; nothing is redrawn here, and the new size affects
            // orientation on the next import or block build.
            EleLength = length;
            EleWidth = width;
        }

        /// <summary>
        /// 绘制或更新压板夹块
        /// </summary>
        /// <param name="IsDwg">是否绘制夹具，true表示绘制，false表示不绘制并清理资源</param>
        /// <param name="CenterPoint">夹具中心点坐标</param>
        public void DwgClampingBlock(bool IsDwg, double[] CenterPoint)
        {
            try
            {
                // Switching drawing off deletes all three pieces and drops the cached block, so
                // the next draw creates a new block rather than updating one that was deleted.
                if (!IsDwg)
                {
                    FixtureData.ClearAllTags();
                    cBlockGDI = null;
                    return;
                }

                // A missing or short center leaves the current preview untouched.
                if (CenterPoint == null || CenterPoint.Length < 3) return;

                double[] tpWA = CenterPoint;

                // A pending fixture change deletes the old fixture and tries the template import
                // first; CreateFixtureBlock runs only when ClampingLoad returns false (no
                // template, missing file, no bodies imported or an exception).
                if (FixtureData.IsChangeFixture)
                {
                    FixtureData.DelFixtureTag();
                    cBlockGDI = null;
                    if (!ClampingLoad(tpWA))
                    {
                        CreateFixtureBlock(tpWA);
                    }
                }
                else
                {
                    // An unchanged template fixture is moved by the offset from its stored point
                    // to the new center, while a block fixture goes through CreateFixtureBlock,
                    // which updates the cached block's size and position or creates one when none
                    // is cached.
                    if (FixtureData.ElectrodeFixture != null)
                    {
                        if (FixtureData.FixturePoint != null && !FixtureData.FixturePoint.Equals(tpWA))
                            BodyTools.MoveBodytags(FixtureData.GetFixtureBodyTags(), FixtureData.FixturePoint, tpWA, 0, TransformObject.TransTypeEnum.move);
                    }
                    else
                    {
                        CreateFixtureBlock(tpWA);
                    }
                    FixtureData.FixturePoint = tpWA;
                }
                // The fixture's highest WCS Z becomes the base of the next piece: with a center of
                // (10, 20, 0) and a fixture top at Z 42, the pole is placed at (10, 20, 42). If no
                // fixture body is known, GetFixtureMaxZ throws and the outer catch ends the call,
                // so neither pole nor head is placed.
                double dMaxZ = GetFixtureMaxZ();
                tpWA = new double[] { tpWA[0], tpWA[1], dMaxZ };

                if (FixtureData.IsChangeLongPole)
                {
                    FixtureData.DelLongPoleTag();
                    // Only a successful load lifts the point to the pole's top; when no pole is
                    // loaded the head is placed directly on the fixture top.
                    if (ClampLengthenLoad(tpWA))
                    {
                        var box = new DetailedBox(FixtureData.LongPoleTag, Tag.Null);
                        tpWA = new double[] { tpWA[0], tpWA[1], box.WcsMaxZ };
                    }
                }
                else
                {
                    // An existing pole is moved from its stored point; the point is stored even
                    // when no pole exists, and the Z is raised only when a pole tag is held.
                    if (FixtureData.LongPolePoint != null && !FixtureData.LongPolePoint.Equals(tpWA))
                        BodyTools.MoveBodytag(FixtureData.LongPoleTag, FixtureData.LongPolePoint, tpWA);
                    FixtureData.LongPolePoint = tpWA;
                    if (FixtureData.LongPoleTag != Tag.Null)
                    {
                        var box = new DetailedBox(FixtureData.LongPoleTag, Tag.Null);
                        tpWA = new double[] { tpWA[0], tpWA[1], box.WcsMaxZ };
                    }
                }

                // The head goes on the final point, e.g. (10, 20, 142) when the pole top is at Z
                // 142; EDMHeadLoad reports nothing back, so a failed load leaves IsChangeEDM_Head
                // raised and the next call tries again.
                if (FixtureData.IsChangeEDM_Head)
                {
                    FixtureData.DelEDMHeadtag();
                    EDMHeadLoad(tpWA);
                }
                else
                {
                    if (FixtureData.EDMHeadPoint != null && !FixtureData.EDMHeadPoint.Equals(tpWA))
                        BodyTools.MoveBodytag(FixtureData.EDMHeadTag, FixtureData.EDMHeadPoint, tpWA);
                    FixtureData.EDMHeadPoint = tpWA;
                }
            }
            catch (Exception) { }
        }


        /// <summary>
        /// 加载并放置压板模型（导入prt模型，设置坐标系，调整尺寸）
        /// </summary>
        /// <param name="tpA">放置的目标坐标点（绝对坐标）</param>
        /// <returns>是否成功加载压板模型</returns>
        private bool ClampingLoad(double[] tpA)
        {
            // Returning false sends the caller to the plain block, for a fixture with no template
            // or whose template part file is not found.
            if (FixtureData.ElectrodeFixture == null) return false;
            string filePath = PubTools.GetFileTemplatePath(FixtureData.ElectrodeFixture.FixturePrtPath);
            if (!System.IO.File.Exists(filePath)) return false;

            Part workPart = Session.GetSession().Parts.Work;
            Matrix3x3 initialMatrix = workPart.WCS.CoordinateSystem.Orientation.Element;

            // 当电极宽度大于长度时，按旋转-90度后的坐标系方向导入
            if (Math.Round(EleWidth, 2) > Math.Round(EleLength, 2))
            {
                // The WCS is turned -90 degrees about Z only to read that orientation and is
                // turned back at once, so the import is rotated a quarter turn while the WCS ends
                // as it began. Sizes are compared after rounding to two decimals, so a width of
                // 30.004 and a length of 30.001 both give 30.00 and cause no rotation.
                workPart.WCS.Rotate(WCS.Axis.ZAxis, -90);
                initialMatrix = workPart.WCS.CoordinateSystem.Orientation.Element; // 更新变换矩阵
                workPart.WCS.Rotate(WCS.Axis.ZAxis, 90); // 恢复坐标系
            }

            Session theSession = Session.GetSession();
            // The undo mark lets a failed import be rolled back as one step; it is deleted in the
            // finally on every path, including success, which keeps the imported objects.
            Session.UndoMarkId undoMark = theSession.SetUndoMark(Session.MarkVisibility.Visible, "ImportFixturePreview");
            try
            {
                // The electrode layer is made selectable before import when it is not the work
                // layer.
                if (workPart.Layers.WorkLayer != EleLayer)
                    workPart.Layers.SetState(EleLayer, Layer.State.Selectable);

                // 3. 坐标系转换：调整基准点坐标
                double[] absTpA = CalcTools.GetAbsPoint(tpA);

                // Tags of bodies present before the import are recorded so the bodies added by it
                // can be found afterwards by difference.
                HashSet<Tag> existingBodyTags = new HashSet<Tag>(workPart.Bodies.ToArray().Select(body => body.Tag));

                // 4. 导入压板prt部件（保留文件属性）
                ImportPartModes importMode = new ImportPartModes();
                importMode.layer_mode = 1; // 保留文件中的图层
                ufs.Part.Import(filePath, ref importMode,
                    new double[] { initialMatrix.Xx, initialMatrix.Xy, initialMatrix.Xz,
                                  initialMatrix.Yx, initialMatrix.Yy, initialMatrix.Yz,
                                  initialMatrix.Zx, initialMatrix.Zy, initialMatrix.Zz },
                    absTpA, 1.0, out Tag importedTag);
                // The group returned by Import is stored before registration so DelFixtureTag can
                // remove it if registration fails.
                FixtureData.FixtureGroupTag = importedTag;
                var newBodies = workPart.Bodies.ToArray().Where(body => !existingBodyTags.Contains(body.Tag)).ToList();
                // Registration fails only when the import added no body; the undo then removes the
                // import and DelFixtureTag clears the stored group tag.
                if (!RegisterImportedFixture(importedTag, tpA, newBodies))
                {
                    theSession.UndoToMark(undoMark, "RollbackFixturePreview");
                    FixtureData.DelFixtureTag();
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                // On any exception the undo is tried, its own failure ignored, and the stored
                // fixture state is cleared; the method then falls through to return false.
                try
                {
                    theSession.UndoToMark(undoMark, "RollbackFixturePreview");
                }
                catch (Exception) { }
                FixtureData.DelFixtureTag();
            }
            finally
            {
                try
                {
                    theSession.DeleteUndoMark(undoMark, null);
                }
                catch (Exception) { }
            }
            return false;
        }
        /// <summary>
        /// 登记夹具导入结果，Clamping属性所在实体作为可固定及可存储实体，连接块保留在联动集合
        /// </summary>
        /// <param name="group">导入返回的夹具组Tag</param>
        /// <param name="newPtA">夹具绝对基准点坐标</param>
        /// <param name="importedBodies">本次导入新增的实体列表</param>
        /// <returns>是否登记到可固定夹具实体</returns>
        private bool RegisterImportedFixture(Tag group, double[] newPtA, List<Body> importedBodies)
        {
            // An import that added no body counts as failure, and the fixture lists are left as
            // they were.
            if (importedBodies == null || importedBodies.Count == 0)
            {
                return false;
            }
            // The lists are rebuilt from this import only: FixtureImportedTags gets every group
            // member, found recursively, plus every new body, and FixtureBodyTags gets the new
            // bodies, which DwgClampingBlock later moves and measures.
            FixtureData.FixtureImportedTags.Clear();
            FixtureData.FixtureBodyTags.Clear();
            HashSet<Tag> importedTags = new HashSet<Tag>();
            CollectImportedGroupMembers(group, importedTags, new HashSet<Tag>());
            foreach (Body body in importedBodies)
            {
                importedTags.Add(body.Tag);
            }
            FixtureData.FixtureImportedTags.AddRange(importedTags.Where(tag => tag != Tag.Null));
            FixtureData.FixtureBodyTags.AddRange(importedBodies.Select(body => body.Tag).Distinct());
            // The main FixtureTag is the first new body carrying the Clamping attribute, or the
            // first new body when none does; an attribute check that throws just skips that body.
            Tag clampingTag = Tag.Null;
            foreach (Body body in importedBodies)
            {
                try
                {
                    if (clampingTag == Tag.Null && PropertyTool.CheckPropertyExist(body.Tag, "Clamping"))
                    {
                        clampingTag = body.Tag;
                    }
                }
                catch (Exception) { }
            }
            if (clampingTag == Tag.Null)
            {
                clampingTag = importedBodies[0].Tag;
            }
            // Each step is wrapped separately so a body that rejects one change still gets the
            // others and the remaining bodies are processed; each new body is moved to the
            // electrode layer, shown, colored with the fixture translucency and given the
            // ClampingBlock attribute.
            foreach (Body body in importedBodies)
            {
                try
                {
                    body.Layer = EleLayer;
                    body.Unblank();
                }
                catch (Exception) { }
                try
                {
                    SolidColorTool.SetObjColor(body.Tag, 0, FixtureData.FixtureTranslucency);
                }
                catch (Exception) { }
                try
                {
                    PropertyTool.SetAttribute(body.Tag, "ClampingBlock", "");
                }
                catch (Exception) { }
            }
            // Clearing IsChangeFixture here means the next draw moves these bodies instead of
            // re-importing them.
            FixtureData.FixtureTag = clampingTag;
            FixtureData.FixturePoint = newPtA;
            FixtureData.IsChangeFixture = false;
            return true;
        }
        /// <summary>
        /// 递归收集夹具组及其子组中的导入对象
        /// </summary>
        /// <param name="groupTag">要查询的组Tag</param>
        /// <param name="importedTags">导入对象集合</param>
        /// <param name="visitedGroups">已访问组集合</param>
        private void CollectImportedGroupMembers(Tag groupTag, HashSet<Tag> importedTags, HashSet<Tag> visitedGroups)
        {
            // HashSet.Add returns false for a group already seen, so a group reached twice, or a
            // cycle among groups, is walked only once.
            if (groupTag == Tag.Null || !visitedGroups.Add(groupTag))
            {
                return;
            }
            Tag[] members;
            int memberCount;
            try
            {
                // Every member is probed as a possible group after being added to the set; a
                // member whose query throws or returns no members adds nothing further.
                ufs.Group.AskGroupData(groupTag, out members, out memberCount);
            }
            catch (Exception)
            {
                return;
            }
            if (members == null || memberCount == 0)
            {
                return;
            }
            foreach (Tag member in members)
            {
                if (member == Tag.Null)
                {
                    continue;
                }
                importedTags.Add(member);
                CollectImportedGroupMembers(member, importedTags, visitedGroups);
            }
        }
        /// <summary>
        /// 获取当前所有可固定夹具实体中的最大WCS Z值
        /// </summary>
        /// <returns>夹具最大Z值</returns>
        private double GetFixtureMaxZ()
        {
            // The maximum starts at double.MinValue so any measured box top replaces it; if it is
            // still MinValue no body was measured and the exception stops the rest of
            // DwgClampingBlock.
            double maxZ = double.MinValue;
            foreach (Tag tag in FixtureData.GetFixtureBodyTags())
            {
                DetailedBox box = new DetailedBox(tag, Tag.Null);
                if (box.WcsMaxZ > maxZ)
                {
                    maxZ = box.WcsMaxZ;
                }
            }
            if (maxZ == double.MinValue)
            {
                throw new InvalidOperationException("夹具没有可用实体");
            }
            return maxZ;
        }

        /// <summary>
        /// 加载并放置长杆模型（导入prt模型，设置坐标系，更新显示样式）
        /// </summary>
        /// <param name="tpA">放置的目标坐标点（绝对坐标）</param>
        /// <returns>是否成功加载长杆模型</returns>
        private bool ClampLengthenLoad(double[] tpA)
        {
            // No pole template or a missing file returns false, so the head is then stacked
            // directly on the fixture.
            if (FixtureData.LongPole == null) return false;
            string filePath = PubTools.GetFileTemplatePath(FixtureData.LongPole.FixturePrtPath);
            if (!System.IO.File.Exists(filePath)) return false;

            Part workPart = Session.GetSession().Parts.Work;
            Matrix3x3 initialMatrix = workPart.WCS.CoordinateSystem.Orientation.Element;

            try
            {
                // 1. 坐标系转换（基准点→绝对坐标）
                double[] absTpA = new double[3];
                // tpA is mapped into absTpA, which Import uses as its origin, while LongPolePoint
                // below keeps tpA itself so later moves compare points in the caller's
                // coordinates.
                ufs.Csys.MapPoint(3, tpA, 1, absTpA);

                // 导入长杆模型
                ImportPartModes importMode = new ImportPartModes();
                importMode.layer_mode = 1;
                // The import uses the current WCS orientation without the quarter turn applied to
                // fixtures, and its group tag is discarded, so only the pole body is tracked and
                // deleted later.
                ufs.Part.Import(filePath, ref importMode,
                    new double[] { initialMatrix.Xx, initialMatrix.Xy, initialMatrix.Xz,
                                  initialMatrix.Yx, initialMatrix.Yy, initialMatrix.Yz,
                                  initialMatrix.Zx, initialMatrix.Zy, initialMatrix.Zz },
                    absTpA, 1.0, out _);
                // Every object on layer 246 is searched, and the first body with the ClampLengthen
                // attribute becomes the pole; the loop stops there, so further matching bodies are
                // not moved or colored.
                var importedObjs = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(246);
                if (workPart.Layers.WorkLayer != EleLayer)
                    workPart.Layers.SetState(EleLayer, Layer.State.Selectable);
                foreach (var ent in importedObjs)
                {
                    if (ent is Body)
                    {
                        if (PropertyTool.CheckPropertyExist(ent.Tag, "ClampLengthen"))
                        {
                            Body body = ent as Body;

                            // 1. 将实体移到电极图层显示
                            body.Layer = EleLayer;

                            // 2. 解除实体隐藏（如果之前被隐藏）
                            body.Unblank(); // 无参数，直接取消隐藏

                            // 3. 设置颜色和透明度（已有属性设置）
                            FixtureData.LongPoleTag = ent.Tag;
                            // This is the only place the pole flag is cleared; if no matching body
                            // is found the flag stays raised and the method reports failure.
                            FixtureData.LongPolePoint = tpA;
                            FixtureData.IsChangeLongPole = false;
                            SolidColorTool.SetObjColor(FixtureData.LongPoleTag, 0, FixtureData.LongPoleTranslucency);
                            break;
                        }
                    }
                };
            }
            catch (Exception) { }
            // This is reached after the try block, and reports whether a pole body was found.
            return FixtureData.LongPoleTag != Tag.Null;
        }

        /// <summary>
        /// 加载并放置电火花机头模型
        /// </summary>
        /// <param name="tpA">放置的目标坐标点（绝对坐标）</param>
        private void EDMHeadLoad(double[] tpA)
        {
            // A null template or missing part file ends the method without importing, leaving
            // IsChangeEDM_Head raised.
            EDMHeadTypeTemplate eDM_Head = null;
            if (FixtureData.EDM_Head != null)
            {
                eDM_Head = FixtureData.EDM_Head;
            }
            if (eDM_Head == null) return;
            string filePath = PubTools.GetFileTemplatePath(eDM_Head.FixturePrtPath);
            if (!System.IO.File.Exists(filePath)) return;

            Part workPart = Session.GetSession().Parts.Work;
            Matrix3x3 initialMatrix = workPart.WCS.CoordinateSystem.Orientation.Element;

            try
            {
                double[] absTpA = new double[3];
                // As for the pole, the point is mapped into absTpA for Import while EDMHeadPoint
                // keeps tpA.
                ufs.Csys.MapPoint(3, tpA, 1, absTpA);

                ImportPartModes importMode = new ImportPartModes();
                importMode.layer_mode = 1;
                ufs.Part.Import(filePath, ref importMode,
                    new double[] { initialMatrix.Xx, initialMatrix.Xy, initialMatrix.Xz,
                                  initialMatrix.Yx, initialMatrix.Yy, initialMatrix.Yz,
                                  initialMatrix.Zx, initialMatrix.Zy, initialMatrix.Zz },
                    absTpA, 1.0, out Tag importedTag);
                // The group and all of its members are recorded so DelEDMHeadtag can remove the
                // whole import, not just the head body.
                HashSet<Tag> importedTags = new HashSet<Tag>();
                CollectImportedGroupMembers(importedTag, importedTags, new HashSet<Tag>());
                FixtureData.EDMHeadImportedTags.AddRange(importedTags.Where(tag => tag != Tag.Null));
                if (importedTag != Tag.Null) FixtureData.EDMHeadImportedTags.Add(importedTag);
                // 4. 修改导入实体的图层及Tag标记
                var importedObjs = Session.GetSession().Parts.Work.Layers.GetAllObjectsOnLayer(246);
                if (workPart.Layers.WorkLayer != EleLayer)
                    workPart.Layers.SetState(EleLayer, Layer.State.Selectable);
                // The first body on layer 246 with the EDMHEAD attribute becomes the head; it is
                // moved to the electrode layer, shown and colored with the head translucency, and
                // the flag is cleared only here.
                foreach (var ent in importedObjs)
                {
                    if (ent is Body)
                    {
                        if (PropertyTool.CheckPropertyExist(ent.Tag, "EDMHEAD"))
                        {
                            Body body = ent as Body;

                            // 1. 将实体移到电极图层显示
                            body.Layer = EleLayer;

                            // 2. 解除实体隐藏（如果之前被隐藏）
                            body.Unblank(); // 无参数，直接取消隐藏

                            // 3. 设置颜色和透明度（已有属性设置）

                            FixtureData.EDMHeadTag = ent.Tag;
                            FixtureData.EDMHeadPoint = tpA;
                            FixtureData.IsChangeEDM_Head = false;
                            SolidColorTool.SetObjColor(FixtureData.EDMHeadTag, 0, FixtureData.EDMHeadTranslucency);
                            break;
                        }
                    }
                };
            }
            catch (Exception) { }
        }


        #endregion
        #region 夹紧方块提取方块

        /// <summary>
        /// The block graphic is cached between calls so an unchanged block fixture is resized and
        /// moved in place; DwgClampingBlock sets it to null whenever it deletes the fixture,
        /// forcing a new block.
        /// </summary>
        private CreateBlockGraphic cBlockGDI;
        private const string ClampNameTemp = "ClampingBlock"; // 夹具方块通用索引名
        /// <summary>
        /// 创建压板夹块（实际调用BLOCK特征，设置属性）
        /// </summary>
        /// <param name="CenterPoint">夹具中心点坐标</param>
        private void CreateFixtureBlock(double[] CenterPoint)
        {
            Entity.BlockSize boxsize;
            // Length and width swap when the electrode is wider than long, compared here without
            // the rounding ClampingLoad uses.
            if (EleWidth > EleLength == true)
            {
                boxsize = new Entity.BlockSize(FixtureData.Width, FixtureData.Length, FixtureData.Height);
            }
            else
            {
                boxsize = new Entity.BlockSize(FixtureData.Length, FixtureData.Width, FixtureData.Height);
            }
            // The XY is shifted back by half of each side while Z stays, e.g. a center of (0, 0,
            // 5) with a 51 by 51 block gives (-25.5, -25.5, 5), which is converted to absolute
            // coordinates and passed as the block's position.
            double[] tpWA = { CenterPoint[0] - boxsize.Length / 2, CenterPoint[1] - boxsize.Width / 2, CenterPoint[2] };
            double[] absPt = CalcTools.GetAbsPoint(tpWA);

            Part workPart = Session.GetSession().Parts.Work;
            Point3d boxCenter = new Point3d(absPt[0], absPt[1], absPt[2]);
            Matrix3x3 matrix = workPart.WCS.CoordinateSystem.Orientation.Element;


            // A new block is created when none is cached or its body tag is null; its body becomes
            // the only entry of FixtureBodyTags so moves and height checks use it.
            if (cBlockGDI == null || cBlockGDI.BoxBodyTag == Tag.Null)
            {
                cBlockGDI = new ElectrodeTools.CreateBlockGraphic(ClampNameTemp, boxsize, boxCenter, matrix);
                PropertyTool.SetAttribute(cBlockGDI.BoxBodyTag, "ClampingBlock", string.Empty);
                FixtureData.FixtureTag = cBlockGDI.BoxBodyTag;
                FixtureData.FixtureBodyTags.Clear();
                FixtureData.FixtureBodyTags.Add(cBlockGDI.BoxBodyTag);
            }
            else
            {
                // An existing block keeps its tags and only its size and position change, so
                // FixtureBodyTags needs no update.
                cBlockGDI.BoxSize = boxsize;
                cBlockGDI.BoxCenterPosition = boxCenter;
                cBlockGDI.UpDateGraphic();
            }

            // Color index 108 and the fixture translucency are applied on every call, to new and
            // updated blocks alike.
            cBlockGDI.BoxColor = 108;
            cBlockGDI.Translucency = FixtureData.FixtureTranslucency;
            FixtureData.FixturePoint = CenterPoint;
            // Clearing the flag and storing CenterPoint let the next unchanged draw reach the
            // block branch in DwgClampingBlock, which calls this method again with the new center.
            FixtureData.IsChangeFixture = false;
        }
        /// <summary>
        /// 删除长杆及电火花机头
        /// </summary>
        public void DelEDMHeadtag()
        {
            // Removes only the pole and head, through FixtureData's own delete methods, and leaves
            // the fixture in place; each flag is raised when its piece existed, so the next draw
            // reloads it.
            FixtureData.DelLongPoleTag();
            FixtureData.DelEDMHeadtag();
        }
        #endregion //结束夹紧方块提取方块
    }
}
