/*
 * Creates and updates NX CAM cutting tools in the session's current work part from
 * GalnoZo.CAM.Tool and GalnoZo.CAM.Holder records. The create path calls CreateToolBase to make an
 * empty tool under the GENERIC_MACHINE group, then opens a builder of the matching kind on it,
 * copies dimensions, registers and an optional tapered shank and holder into it, commits and
 * destroys the builder. The update path pairs IsCompatibleNxToolType, which checks an existing
 * tool's NX type and subtype against the record, with TryUpdateExistingMillingTool, which reopens
 * a builder on that tool and reports failure as false rather than throwing. CreateAllTools runs a
 * list of records through the per-type create methods and stops at the first failure.
 * CreateSimpleMillTool takes a separate route through the UF API held in the shared ufs field,
 * shrinking the cutter by an offset before committing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Utilities;
using NXOpen.UF;


using GalnoZo.CAM;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Stateless static helper: every method looks up the work part afresh through
    /// Session.GetSession(), and the only field is the shared UF session used by
    /// CreateSimpleMillTool.
    /// </summary>
    public class ToolHelper
    {


        /// <summary>
        /// 创建刀具基础信息
        /// </summary>
        /// <param name="typeName">参数类型Milling</param>
        /// <param name="subtypeName">参数子类型MILL</param>
        /// <param name="name">名称</param>
        public static NXOpen.CAM.Tool CreateToolBase(string typeName, string subtypeName, string name)
        {
            // 创建刀具
            Session theSession = Session.GetSession();
            // All group lookups and tool creation in this class act on the work part, so the
            // caller must make the intended part the work part before calling any of these
            // methods.
            Part workPart = theSession.Parts.Work;
            Part displayPart = theSession.Parts.Display;
            NCGroup nCGroup;
            // Every tool made here is parented under the group named GENERIC_MACHINE; the same
            // name is looked up again in GetGENERIC_MACHINEGroup for the UF creation path.
            nCGroup = workPart.CAMSetup.CAMGroupCollection.FindObject("GENERIC_MACHINE");



            // typeName and subtypeName choose the template type and subtype, such as "mill_planar"
            // with "MILL" or "hole_making" with "STD_DRILL"; UseDefaultName.False makes NX name
            // the new object with the given name instead of generating one.
            NCGroup tool = workPart.CAMSetup.CAMGroupCollection.CreateTool(nCGroup, typeName, subtypeName, NCGroupCollection.UseDefaultName.False, name);

            // The returned tool carries only template defaults; callers set its real dimensions
            // afterwards through a builder opened on it.
            return (NXOpen.CAM.Tool)tool;
        }

        /// <summary>
        /// 创建锥面柄
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="builder">创建铣刀构造器</param>
        public static void CreateTaperedShank(GalnoZo.CAM.Tool toolData, NXOpen.CAM.MillingToolBuilder builder)
        {
            // The shank flag is switched on here, so calling this method always enables a tapered
            // shank no matter what the builder held before.
            builder.UseTaperedShank = true;
            // Diameter, length and taper length are copied unchanged from the tool record, with no
            // range checks, so out-of-range values surface only when the builder commits.
            builder.TaperedShankDiameterBuilder.Value = toolData.ShankDiameter;
            builder.TaperedShankLengthBuilder.Value = toolData.ShankLength;
            builder.TaperedShankTaperLengthBuilder.Value = toolData.ShankTaperLength;
        }

        /// <summary>
        /// 创建刀柄
        /// </summary>
        /// <param name="holderData">刀柄数据</param>
        /// <param name="builder">创建铣刀构造器</param>
        public static void CreateHolder(GalnoZo.CAM.Holder holderData, NXOpen.CAM.MillingToolBuilder builder)
        {
            //循环获取引擎中刀柄段数据列表
            for (int i = 0; i < holderData.HolderSections.Count; i++)
            {
                // Sections are added with the loop index as their position, so the list order is
                // kept; for example three sections go in at positions 0, 1 and 2. An empty list
                // adds no section, but the holder offset below is still set.
                var holderSectionData = holderData.HolderSections[i];
                //创建刀柄
                builder.HolderSectionBuilder.Add(i, holderSectionData.LowerDiameter, holderSectionData.Length,
                    holderSectionData.TaperAngle, holderSectionData.CornerRadius);
            }
            //设置刀柄偏移
            builder.HolderSectionBuilder.TlHolderOffsetBuilder.Value = holderData.Offset;
        }

        /// <summary>
        /// 判断现有 NX 刀具是否适合按工具类型直接更新。
        /// 不兼容时由调用方重建，避免修改半成品与部分铣螺纹刀具。
        /// </summary>
        public static bool IsCompatibleNxToolType(NXOpen.CAM.Tool existingTool, GalnoZo.CAM.Tool toolData)
        {
            // A missing tool or missing record is treated as not compatible, which sends the
            // caller down its rebuild path rather than an update.
            if (existingTool == null || toolData == null)
            {
                return false;
            }

            // Any exception while reading the tool's type is turned into false, so a tool whose
            // type cannot be read is also rebuilt instead of edited.
            try
            {
                NXOpen.CAM.Tool.Types existingType;
                NXOpen.CAM.Tool.Subtypes existingSubtype;
                // NX reports a general type, such as Mill, Drill or Tcutter, and a finer subtype;
                // the checks below compare both against what the record's ToolType requires.
                existingTool.GetTypeAndSubtype(out existingType, out existingSubtype);

                // Each record type maps to the NX type and subtype a builder of that kind can
                // edit; any ToolType without a case here falls to default and is reported
                // incompatible.
                switch (toolData.ToolType)
                {
                    // Plain and round-nose mills accept any Mill subtype except T-cutter,
                    // thread mill and barrel. For example, an existing ball mill counts as
                    // compatible with a Mill entry.
                    case GalnoZo.CAM.ToolTypeEnum.MILL:
                    // For either entry type, an existing chamfer mill (subtype MillChamfer) also
                    // passes, because only the three listed subtypes are excluded from the Mill
                    // family.
                    case GalnoZo.CAM.ToolTypeEnum.ROUND_NOSE_MILL:
                        return existingType == NXOpen.CAM.Tool.Types.Mill &&
                               existingSubtype != NXOpen.CAM.Tool.Subtypes.Tcutter &&
                               existingSubtype != NXOpen.CAM.Tool.Subtypes.DrillThreadMill &&
                               existingSubtype != NXOpen.CAM.Tool.Subtypes.Barrel;
                    // The remaining cases require one exact subtype: a chamfer entry against an
                    // existing ball mill, for example, gives Mill with MillBall and so returns
                    // false.
                    case GalnoZo.CAM.ToolTypeEnum.CHAMFER_MILL:
                        return existingType == NXOpen.CAM.Tool.Types.Mill && existingSubtype == NXOpen.CAM.Tool.Subtypes.MillChamfer;
                    case GalnoZo.CAM.ToolTypeEnum.BALL_MILL:
                        return existingType == NXOpen.CAM.Tool.Types.Mill && existingSubtype == NXOpen.CAM.Tool.Subtypes.MillBall;
                    case GalnoZo.CAM.ToolTypeEnum.SPHERICAL_MILL:
                        return existingType == NXOpen.CAM.Tool.Types.Mill && existingSubtype == NXOpen.CAM.Tool.Subtypes.MillSpherical;
                    case GalnoZo.CAM.ToolTypeEnum.T_CUTTER:
                        // A T-cutter is checked against the Tcutter type itself, not the Mill
                        // type, so an existing Mill-family tool never passes for a T-cutter entry.
                        return existingType == NXOpen.CAM.Tool.Types.Tcutter && existingSubtype == NXOpen.CAM.Tool.Subtypes.Tcutter;
                    case GalnoZo.CAM.ToolTypeEnum.STD_DRILL:
                        // The three drill entries each need the Drill type plus their own subtype:
                        // plain Drill, DrillSpotDrill or DrillReam.
                        return existingType == NXOpen.CAM.Tool.Types.Drill && existingSubtype == NXOpen.CAM.Tool.Subtypes.Drill;
                    case GalnoZo.CAM.ToolTypeEnum.SPOT_DRILL:
                        return existingType == NXOpen.CAM.Tool.Types.Drill && existingSubtype == NXOpen.CAM.Tool.Subtypes.DrillSpotDrill;
                    case GalnoZo.CAM.ToolTypeEnum.REAMER:
                        return existingType == NXOpen.CAM.Tool.Types.Drill && existingSubtype == NXOpen.CAM.Tool.Subtypes.DrillReam;
                    default:
                        // Types without a case, whatever the existing tool is, return false so the
                        // caller rebuilds them.
                        return false;
                }
            }
            catch (Exception)
            {
                // Any failure while reading the type or subtype reports incompatible instead of
                // propagating.
                return false;
            }
        }

        /// <summary>
        /// 根据本地刀具数据更新现有 NX 铣刀参数。
        /// </summary>
        public static bool TryUpdateExistingMillingTool(NXOpen.CAM.Tool existingTool, GalnoZo.CAM.Tool toolData)
        {
            // Null input returns false without touching the part, matching the compatibility check
            // above.
            if (existingTool == null || toolData == null)
            {
                return false;
            }

            // T-cutters are routed first because they are edited through a TToolBuilder, which
            // carries upper and lower corner radii, rather than a MillToolBuilder.
            if (toolData.ToolType == GalnoZo.CAM.ToolTypeEnum.T_CUTTER)
            {
                return TryUpdateExistingTCutter(existingTool, toolData);
            }

            // Only the five milling entry types go on; any other type returns false here without
            // opening a builder, so drill entries are never updated by this method even when
            // IsCompatibleNxToolType accepts them.
            switch (toolData.ToolType)
            {
                case GalnoZo.CAM.ToolTypeEnum.MILL:
                case GalnoZo.CAM.ToolTypeEnum.BALL_MILL:
                case GalnoZo.CAM.ToolTypeEnum.CHAMFER_MILL:
                case GalnoZo.CAM.ToolTypeEnum.SPHERICAL_MILL:
                case GalnoZo.CAM.ToolTypeEnum.ROUND_NOSE_MILL:
                    break;
                default:
                    return false;
            }

            // The builder starts as null so the finally block can tell whether one was opened
            // before destroying it.
            MillToolBuilder builder = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // Opening the builder on the existing tool edits that tool in place when
                // committed; nothing new is created and the tool keeps its name and group.
                builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(existingTool);

                // These seven values are set for every milling type; the switch below adds only
                // the fields that differ between shapes.
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                // Per-type fields follow the same choices as the matching create methods, so an
                // updated tool ends up with the same parameters a freshly created one would get.
                switch (toolData.ToolType)
                {
                    case GalnoZo.CAM.ToolTypeEnum.MILL:
                    case GalnoZo.CAM.ToolTypeEnum.ROUND_NOSE_MILL:
                        builder.TlCor1RadBuilder.Value = toolData.LowerRadius;
                        builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                        // The record's tip angle is converted to double because the builder value
                        // is a double.
                        builder.TlTipAngBuilder.Value = (double)toolData.TipAngle;
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.CHAMFER_MILL:
                        builder.TlCor1RadBuilder.Value = toolData.LowerRadius;
                        builder.ChamferLengthBuilder.Value = toolData.ChamferLength;
                        builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.BALL_MILL:
                        builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                        break;
                    case GalnoZo.CAM.ToolTypeEnum.SPHERICAL_MILL:
                        // A zero neck diameter falls back to just under the cutter diameter: a 10
                        // mm cutter with NeckDiameter 0 gets a shank diameter of 9.99.
                        builder.TlShankDiaBuilder.Value = toolData.NeckDiameter == 0 ? toolData.Diameter - 0.01 : toolData.NeckDiameter;
                        // Flute length set above is overridden when it exceeds the diameter:
                        // Diameter 10 with FluteLength 12 gives a flute length of 5.
                        if (toolData.FluteLength > toolData.Diameter)
                        {
                            builder.TlFluteLnBuilder.Value = toolData.Diameter / 2.0;
                        }
                        break;
                }

                // The flag is written from the record in both directions, so a record without a
                // shank clears a shank the existing tool had; when true, CreateTaperedShank sets
                // it again along with the shank sizes.
                builder.UseTaperedShank = toolData.DefineShank;
                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }

                // Values become part of the tool only on Commit; true is returned only after
                // Commit completes without an exception.
                builder.Commit();
                return true;
            }
            catch (Exception)
            {
                // Any exception while setting values or committing is reported as false, leaving
                // the caller to decide whether to rebuild.
                return false;
            }
            finally
            {
                // Runs on success and on failure, so the builder opened above is released in both
                // cases; the null check covers a failure before the builder was created.
                builder?.Destroy();
            }
        }

        /// <summary>
        /// Called only from TryUpdateExistingMillingTool after its null check, so this method does
        /// not test its arguments again.
        /// </summary>
        private static bool TryUpdateExistingTCutter(NXOpen.CAM.Tool existingTool, GalnoZo.CAM.Tool toolData)
        {
            TToolBuilder builder = null;
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                builder = workPart.CAMSetup.CAMGroupCollection.CreateTToolBuilder(existingTool);

                builder.TlLowCorRadBuilder.Value = toolData.LowerRadius;
                builder.TlUpCorRadBuilder.Value = toolData.UpRadius;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                // Unlike the spherical mill update, the neck diameter here is copied as given with
                // no fallback for zero.
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                // As in the milling update, a record without a shank clears any shank the existing
                // T-cutter had.
                builder.UseTaperedShank = toolData.DefineShank;
                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }

                // The commit and false-on-exception handling match the milling update, so callers
                // treat both paths the same way.
                builder.Commit();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                builder?.Destroy();
            }
        }

        /// <summary>
        /// 创建平底刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateMillTool(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Every create method follows the same order: make the empty tool, open a builder on
            // it, set values, add the optional shank and holder, commit, destroy. This one uses
            // the "mill_planar" template with the "MILL" subtype and a MillToolBuilder.
            try
            {
                // 创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "MILL", toolData.ToolName);

                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具构造器
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置下拐角半径
                builder.TlCor1RadBuilder.Value = toolData.LowerRadius;
                //设置锥度
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                //设置刀尖角
                builder.TlTipAngBuilder.Value = (double)toolData.TipAngle;
                //设置长度 
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要设置锥柄
                if (toolData.DefineShank)
                {
                    //设置锥面柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交构造器的创建
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged with its stack trace, so a failed create
                // reaches the caller; CreateAllTools catches it there to show a message.
                throw;
            }
        }
        /// <summary>
        /// 创建圆角刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateRoundNoseMill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Round-nose mills are built exactly like plain mills with the same "MILL" subtype;
            // the rounded corner comes only from the LowerRadius value set there.
            CreateMillTool(toolData, holderData);

        }

        /// <summary>
        /// 创建倒角刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateChamferMill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Chamfer mills use the same MillToolBuilder as plain mills but the "CHAMFER_MILL"
            // subtype, which adds ChamferLength and drops the tip angle.
            try
            {
                //获取当前工作部件
                Part workPart = Session.GetSession().Parts.Work;

                //创建刀具基础信息
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "CHAMFER_MILL", toolData.ToolName);
                //获取铣刀构造器
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);
                //刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置下拐角半径
                builder.TlCor1RadBuilder.Value = toolData.LowerRadius;
                //设置倒角长度
                builder.ChamferLengthBuilder.Value = toolData.ChamferLength;
                //设置锥度
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                //设置长度 
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否定义锥柄
                if (toolData.DefineShank)
                {
                    //设置锥面柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄数据是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is, like every create method in this class.
                throw;
            }
        }

        /// <summary>
        /// 创建球刀（球头刀）
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateBallMill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Ball mills set no corner radius or tip angle here; only diameter, taper, lengths,
            // flutes and registers come from the record.
            try
            {
                //获取当前工作部件
                Part workPart = Session.GetSession().Parts.Work;

                //创建刀具基础信息
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "BALL_MILL", toolData.ToolName);
                //创建铣刀構造器
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置锥度角
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                //设置长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                // The holder is optional: with null holder data no holder sections or offset are
                // written and the tool keeps the template's holder.
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建球铣刀（球窝刀）
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateSphericalMill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // The spherical mill applies the same two adjustments as the spherical case of
            // TryUpdateExistingMillingTool, so created and updated tools agree.
            try
            {
                //获取当前工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "SPHERICAL_MILL", toolData.ToolName);
                //铣刀构造器
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置颈部直径（椭圆号内为颈部直径等于刀具直径）
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                // A neck diameter of 0 is replaced by the cutter diameter less 0.01; for a 6 mm
                // cutter the shank diameter becomes 5.99.
                if (toolData.NeckDiameter == 0)
                {
                    builder.TlShankDiaBuilder.Value = toolData.Diameter - 0.01;
                }
                //设置长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //校验刃长
                if (toolData.FluteLength > toolData.Diameter)
                {
                    // A flute length longer than the diameter is cut to half the diameter:
                    // Diameter 8 with FluteLength 10 gives 4.
                    builder.TlFluteLnBuilder.Value = toolData.Diameter / 2;
                }
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                // Holder data is applied only when given, the same as the other create methods.
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
		/// 创建T形刀
		/// </summary>
		/// <param name="toolData">刀具数据</param>
		/// <param name="holderData">刀柄数据</param>
		public static void CreateTcutter(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // T-cutters use the "mill_planar" template with the "T_CUTTER" subtype and a
            // TToolBuilder, which carries both an upper and a lower corner radius and a neck
            // diameter.
            try
            {
                //获取当前工作部件
                Part workPart = Session.GetSession().Parts.Work;

                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "T_CUTTER", toolData.ToolName);
                //获取T形刀构建器
                TToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateTToolBuilder(tool);
                //设置下拐角半径
                builder.TlLowCorRadBuilder.Value = toolData.LowerRadius;
                //设置上拐角半径
                builder.TlUpCorRadBuilder.Value = toolData.UpRadius;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置颈部直径
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
		/// 创建鼓形刀
		/// </summary>
		/// <param name="toolData">刀具数据</param>
		/// <param name="holderData">刀柄数据</param>
		public static void CreateBarrel(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Barrel cutters use a BarrelToolBuilder, which adds the barrel radius and the barrel
            // centre's Y position on top of the usual diameter, neck and corner radii.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "BARREL", toolData.ToolName);
                //鼓刀构造器
                BarrelToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateBarrelToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置颈部直径
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                //设置圆角半径
                builder.TlBarrelRadBuilder.Value = toolData.BarrelRadius;
                //设置Y中心位置
                builder.TlYcenBarrelBuilder.Value = (double)toolData.Ycenter;
                //设置下拐角半径
                builder.TlLowCorRadBuilder.Value = toolData.LowerRadius;
                //设置上拐角半径
                builder.TlUpCorRadBuilder.Value = toolData.UpRadius;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }
            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
		/// 创建螺纹铣刀
		/// </summary>
		/// <param name="toolData">刀具数据</param>
		/// <param name="holderData">刀柄数据</param>
		public static void CreateThreadMill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Thread mills are made from the "hole_making" template, not "mill_planar", and use a
            // DrillThreadMillToolBuilder, which takes the thread pitch from the record.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "THREAD_MILL", toolData.ToolName);
                //获取螺纹铣刀构造器
                DrillThreadMillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillThreadMillToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置颈部直径
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置螺距
                builder.TlPitchBuilder.Value = toolData.Pitch;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建标准钻头
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateStdDrill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Standard drills take point angle, point length and CornerRadius; note that
            // drill-family builders read CornerRadius while the milling builders read LowerRadius.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "STD_DRILL", toolData.ToolName);
                //创建标准钻头构造器
                DrillStdToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillStdToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置顶点角度
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                //设置钻尖长度
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                //设置拐角半径
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建中心钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateCenterdrill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Centre drills use a DrillCenterBellToolBuilder; the record's InsertAngle goes into
            // the builder's included angle, and no flute length is set.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "CENTERDRILL", toolData.ToolName);
                //创建中心钻构造器
                DrillCenterBellToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillCenterBellToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置包含角度
                builder.TlIncludedAngBuilder.Value = toolData.InsertAngle;
                //设置喇叭角
                builder.TlBellAngBuilder.Value = toolData.BellAngle;
                //设置喇叭直径
                builder.TlBellDiameterBuilder.Value = toolData.BellDiameter;
                //设置钻尖顶端直径
                builder.TlTipDiameterBuilder.Value = toolData.TipDiameter;
                //设置钻尖长度
                builder.TlTipLengthBuilder.Value = toolData.TipLength;
                //设置顶点角度
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                //设置钻尖长度
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建沉头钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateCounterSink(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Countersinks set only diameter, included angle, tip diameter, length, flutes and
            // registers; the included angle again comes from InsertAngle.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "COUNTER_SINK", toolData.ToolName);
                //创建沉头钻构造器
                DrillCtskToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillCtskToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置包含角度
                builder.TlIncludedAngBuilder.Value = toolData.InsertAngle;
                //设置钻尖顶端直径
                builder.TlTipDiameterBuilder.Value = toolData.TipDiameter;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交创建
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建定心钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateSpotDrill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Spot drills set diameter, point angle and point length on a
            // DrillSpotdrillToolBuilder; like the centre drill, no flute length is written.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "SPOT_DRILL", toolData.ToolName);
                //创建定心钻构造器
                DrillSpotdrillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillSpotdrillToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置顶点角度
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                //设置钻尖长度
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                // Commit writes the builder values into the tool made by CreateToolBase; the
                // builder must be destroyed after this call.
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建镗刀
        /// </summary> 
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateBore(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Bore tools use a DrillBoreToolBuilder with neck diameter and corner radius; no flute
            // length or flute count is set.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "BORE", toolData.ToolName);
                //创建镗刀构造器
                DrillBoreToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillBoreToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置颈部直径
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                //设置拐角半径
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                // Commit writes the values into the new tool, after which the builder is released.
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
		/// 创建铰刀
		/// </summary>
		/// <param name="toolData">刀具数据</param>
		/// <param name="holderData">刀柄数据</param>
		public static void CreateReamer(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Reamers set tip length, taper angle and taper diameter distance in addition to the
            // common diameter, neck, length and flute values.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "REAMER", toolData.ToolName);
                //创建铰刀构建器
                DrillReamerToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillReamerToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置颈部直径
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                //设置钻尖长度
                builder.TlTipLengthBuilder.Value = toolData.TipLength;
                //设置锥度角
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                //设置锥度直径距离
                builder.TlTaperDiaDistBuilder.Value = toolData.TaperDiameterDistance;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交构造器
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建阶梯钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateStepDrill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Step drills use a DrillStepToolBuilder and set tip diameter and length, point
            // geometry, corner radius, flute values and registers.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "STEP_DRILL", toolData.ToolName);
                //创建阶梯钻构建器
                DrillStepToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillStepToolBuilder(tool);

                //设置钻尖顶端直径
                builder.TlTipDiameterBuilder.Value = toolData.TipDiameter;
                //设置钻尖长度
                builder.TlTipLengthBuilder.Value = toolData.TipLength;
                //设置顶点角度
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                //设置钻尖长度
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                //设置拐角半径
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥度刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交构造器
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建排孔刀（核心钻）
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateCoreDrill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Core drills take the same point angle, point length and corner radius values as
            // standard drills, but through a DrillCoreToolBuilder.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "CORE_DRILL", toolData.ToolName);
                //创建核心钻构建器
                DrillCoreToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillCoreToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置定点角度
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                //设置钻尖长度
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                //设置拐角半径
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交构造器
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建锪孔刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateCounterBore(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Counterbores use a DrillCounterboreToolBuilder; the pilot diameter comes from
            // PilotDiameter and the pilot length is filled from the record's PointLength.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "COUNTER_BORE", toolData.ToolName);
                //创建扩孔钻构建器
                DrillCounterboreToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillCounterboreToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置拐角半径
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                //设置导向直径
                builder.TlPilotDiaBuilder.Value = toolData.PilotDiameter;
                //设置导向长度
                builder.TlPilotLengthBuilder.Value = toolData.PointLength;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交构造器
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
		/// 创建丝锥
		/// </summary>
		/// <param name="toolData">刀具数据</param>
		/// <param name="holderData">刀柄数据</param>
		public static void CreateTap(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Taps set the most fields of any create method here, including included angle, tip
            // values, taper angle, taper diameter distance and thread pitch.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "TAP", toolData.ToolName);
                //创建丝锥构建器
                DrillTapToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillTapToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置颈部直径
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                //设置包含角度
                builder.TlIncludedAngBuilder.Value = toolData.InsertAngle;
                //设置钻尖顶端直径
                builder.TlTipDiameterBuilder.Value = toolData.TipDiameter;
                //设置钻尖长度
                builder.TlTipLengthBuilder.Value = toolData.TipLength;
                //设置锥度角
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置螺距
                builder.TlPitchBuilder.Value = toolData.Pitch;
                //设置锥度直径距离
                builder.TlTaperDiaDistBuilder.Value = toolData.TaperDiameterDistance;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交构造器
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建窝孔刀（锪刀）
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateSpotFacing(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Spot facing tools set only diameter, corner radius, length, flute count and
            // registers on a DrillSpotfaceToolBuilder.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "SPOT_FACING", toolData.ToolName);
                //创建窝孔铣刀构建器
                DrillSpotfaceToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillSpotfaceToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置拐角半径
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交构造器
                NXOpen.NXObject nXObject = builder.Commit();
                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }

        /// <summary>
        /// 创建燕尾铣刀（铲齿线锥立铣刀）
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateDovetailMill(GalnoZo.CAM.Tool toolData, GalnoZo.CAM.Holder holderData)
        {
            // Dovetail mills use the "mill_planar" template with the "DOVETAIL_MILL" subtype and a
            // MillToolBuilder, taking the corner radius from CornerRadius rather than LowerRadius.
            try
            {
                //获取工作部件
                Part workPart = Session.GetSession().Parts.Work;
                //创建刀具
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "DOVETAIL_MILL", toolData.ToolName);
                //创建铣刀构建器
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);
                //设置刀具直径
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                //设置锥度
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                //设置拐角半径
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                //设置刀具长度
                builder.TlHeightBuilder.Value = toolData.Length;
                //设置刃长
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                //设置刃数
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                //设置刀具号
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                //设置长度偏置
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                //设置半径偏置
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;
                //判断是否需要定义锥刀柄
                if (toolData.DefineShank)
                {
                    //设置锥刀柄
                    CreateTaperedShank(toolData, builder);
                }
                //判断刀柄是否为空
                if (holderData is not null)
                {
                    //设置刀柄
                    CreateHolder(holderData, builder);
                }
                //提交构造器
                NXOpen.NXObject nXObject = builder.Commit();

                //释放构造器
                builder.Destroy();
            }

            catch (Exception)
            {
                // Rethrown as is to the caller.
                throw;
            }
        }
        /// <summary>
        /// 获取引擎内刀具
        /// </summary>
        /// <param name="ToolName"></param>
        /// <returns></returns>
        public static NXOpen.CAM.Tool GetOldTool(string ToolName)
        {
            // The literal name "none" means no tool and returns null without searching the part.
            if (ToolName == "none")
            {
                return null;
            }
            //找到引擎中的刀具数据
            CAMObject theObject = null;
            // An empty try is used so that a failed lookup leaves theObject null instead of
            // throwing out of this method.
            try
            {
                // FindObject throws when no object has the name, which the empty catch turns into
                // a null result; a found object that is not a tool also yields null through the
                // as-cast below.
                theObject = Session.GetSession().Parts.Work.CAMSetup.CAMGroupCollection.FindObject(ToolName);

            }
            catch (Exception)
            {
            }
            //返回配置的刀具
            return theObject as NXOpen.CAM.Tool;
        }

        /// <summary>
        /// 创建刀具
        /// </summary>
        /// <param name="tools">刀具列表</param>
        /// <param name="holderData">刀柄数据</param>
        public static string CreateAllTools(List<GalnoZo.CAM.Tool> tools, GalnoZo.CAM.Holder holderData)
        {
            // The builder is returned as the method's string result; nothing is appended to it in
            // the loop.
            System.Text.StringBuilder createTools = new System.Text.StringBuilder();
            //循环创建刀具
            foreach (var tool in tools)
            {
                try
                {
                    // Only the eight types with a case are created; an entry of any other type,
                    // such as T_CUTTER, passes through the switch and is skipped without error.
                    switch (tool.ToolType)
                    {
                        case ToolTypeEnum.MILL:
                            //创建铣刀
                            CreateMillTool(tool, holderData);
                            break;
                        case ToolTypeEnum.ROUND_NOSE_MILL:
                            // Goes through CreateRoundNoseMill, which produces the same "MILL"
                            // tool as the plain mill case.
                            CreateRoundNoseMill(tool, holderData);
                            break;
                        case ToolTypeEnum.CHAMFER_MILL:
                            //创建倒角刀
                            CreateChamferMill(tool, holderData);
                            break;
                        case ToolTypeEnum.BALL_MILL:
                            //创建球头刀
                            CreateBallMill(tool, holderData);
                            break;
                        case ToolTypeEnum.SPHERICAL_MILL:
                            //创建球窝刀
                            CreateSphericalMill(tool, holderData);
                            break;

                        case ToolTypeEnum.STD_DRILL:
                            //创建标准钻头
                            CreateStdDrill(tool, holderData);
                            break;
                        case ToolTypeEnum.SPOT_DRILL:
                            //创建定心钻
                            CreateSpotDrill(tool, holderData);
                            break;
                        case ToolTypeEnum.REAMER:
                            //创建铰刀
                            CreateReamer(tool, holderData);
                            break;
                    }
                }
                catch (Exception)
                {
                    // A failed create shows an information box whose title and text come from
                    // ToolLibraryRes, then rethrows, which ends the loop; tools created earlier in
                    // the list stay in the part.
                    UI theUI = UI.GetUI();
                    theUI.NXMessageBox.Show(ToolLibraryRes.GetToolError, NXMessageBox.DialogType.Information, ToolLibraryRes.CreateToolError);
                    throw;

                }

            }

            // Returns the builder's text, which stays as it was created since the loop only
            // creates tools.
            return createTools.ToString();
        }

        /// <summary>
        /// 获取 GENERIC_MACHINE 组
        /// </summary>
        /// <returns>NCGroup，未找到时返回 null</returns>
        public static NCGroup GetGENERIC_MACHINEGroup()
        {
            // Lookup failures, including the exception FindObject throws for an unknown name, are
            // caught so callers get null instead of an exception.
            try
            {
                var theSession = Session.GetSession();
                Part workPart = theSession.Parts.Work;
                // Finds the same group that CreateToolBase uses as the parent of new tools.
                return workPart.CAMSetup.CAMGroupCollection.FindObject("GENERIC_MACHINE");
            }
            catch(Exception)
            {
                // Null here makes CreateSimpleMillTool return null without creating anything.
                return null;
            }
        }

        /// <summary>
        /// 使用 UF 创建通用的铣刀（直接使用刀具数据库参数）
        /// </summary>
        public static NXOpen.CAM.Tool CreateSimpleMillTool(GalnoZo.CAM.Tool toolData, string toolName, double offset)
        {
            // Declared outside the try so the finally block can destroy it whether or not creation
            // succeeds.
            MillToolBuilder builder = null;
            try
            {
                var group = GetGENERIC_MACHINEGroup();
                // Without the GENERIC_MACHINE group there is nowhere to place the tool, so the
                // method returns null before any UF call.
                if (group is null)return null;
                // A negative offset is treated as zero, so the cutter is never enlarged: an offset
                // of -0.5 leaves a 10 mm diameter at 10.
                if (offset < 0) offset = 0;
                // 下拐角半径等于半径时按球刀创建
                string subtypeName = "MILL";
                // A corner radius equal to half the diameter, within 0.001, makes a ball mill:
                // Diameter 10 with LowerRadius 5 gives |10 - 10| = 0 and so BALL_MILL, while
                // LowerRadius 4.9 gives 0.2 and stays MILL. The test uses the radius before the
                // offset is applied.
                if (toolData.LowerRadius > 0 && Math.Abs(toolData.LowerRadius * 2 - toolData.Diameter) < 0.001)
                {
                    subtypeName = "BALL_MILL";
                }
                // 创建基础工具
                ufs.Cutter.Create("mill_planar", subtypeName, out NXOpen.Tag ufTool);
                // The tool made by Cutter.Create is moved into the GENERIC_MACHINE group, then
                // named, before it is wrapped as an NXOpen object.
                ufs.Ncgroup.AcceptMember(group.Tag, ufTool);
                ufs.Obj.SetName(ufTool, toolName);

                // NXObjectManager.Get turns the UF tag into the NXOpen object so the usual
                // MillToolBuilder can set its dimensions.
                NXOpen.CAM.Tool tool = (NXOpen.CAM.Tool)NXObjectManager.Get(ufTool);
                Part workPart = Session.GetSession().Parts.Work;
                builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);

                // The offset shrinks the cutter on all sides: Diameter 10 with offset 0.2 gives
                // 9.6, and LowerRadius 5 gives a corner radius of 4.8.
                double diameter = toolData.Diameter - offset * 2;
                double cornRadius = toolData.LowerRadius - offset;
                // The corner radius cannot go below zero: LowerRadius 0.1 with offset 0.2 gives
                // -0.1, which is set to 0.
                if (cornRadius < 0) cornRadius = 0;

                builder.TlDiameterBuilder.Value = diameter;
                builder.TlCor1RadBuilder.Value = cornRadius;
                // A length of zero or less is replaced by 10, so the tool always gets a positive
                // height.
                builder.TlHeightBuilder.Value = toolData.Length>0? toolData.Length : 10;    // 刀长
                builder.TlNumberBuilder.Value = toolData.ToolNumber;      // 刀号
                // The adjust register is filled with the tool number, not with the record's
                // AdjustRegister value used by the other create methods.
                builder.TlAdjRegBuilder.Value = toolData.ToolNumber;    // 长度偏置
                // Values reach the tool only on Commit; the tool is returned after a successful
                // commit and the builder is released in finally.
                builder.Commit();

                return tool;
            }
            catch (Exception ex)
            {
                // 简单的错误提示
                UI theUI = UI.GetUI();
                // Failures are shown in an error box with the tool name, message and stack trace,
                // and null is returned instead of an exception, so callers must check for null.
                theUI.NXMessageBox.Show("创建刀具错误", NXMessageBox.DialogType.Error, $"CreateSimpleMillTool[{toolName}]: {ex.Message+ex.StackTrace}");
                return null;
            }
            finally
            {
                // Releases the builder on both the success and error paths; the null check covers
                // failures before the builder was opened.
                builder?.Destroy();
            }
        }
        /// <summary>
        /// A single UF session, created when the class is first used and shared by every call,
        /// supplies the Cutter, Ncgroup and Obj calls in CreateSimpleMillTool.
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();
    }
}
