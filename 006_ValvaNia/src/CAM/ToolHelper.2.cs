/*
 * Builds NX CAM tool objects in the current work part from GalnoZo.CAM Tool and Holder data, and
 * looks up existing tools and the machine group by name. CreateAllTools walks a list of tools and
 * picks a Create* method from each tool's ToolType. Every Create* method takes the same path:
 * CreateToolBase makes the tool under the GENERIC_MACHINE group from a template type and subtype,
 * then a type-specific builder is opened on it and the dimensions are copied in.
 * CreateTaperedShank and CreateHolder add the optional shank and holder, and then the builder is
 * committed and destroyed. No state is kept between calls except the static UFSession. The session
 * and work part are read again on each call, so a work part with a CAM setup must be active before
 * any method runs.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.CAM;
using GalnoZo.CAM;
using NXOpen.UF;
using Tool = GalnoZo.CAM.Tool;


namespace ValvaNia.CAM
{
    /// <summary>
    /// 刀具助手类 - 负责创建和管理各种类型的刀具
    /// </summary>
    public class ToolHelper
    {
        #region 私有字段
        /// <summary>
        /// Static, so the UFSession handle is fetched once during the type's static initialization
        /// and shared by every caller of ToolHelper, instead of being fetched per method.
        /// </summary>
        private static UFSession _ufSession = UFSession.GetUFSession();
        #endregion

        #region 基础刀具创建方法
        /// <summary>
        /// 创建刀具基础对象
        /// </summary>
        /// <param name="typeName">刀具类型名称</param>
        /// <param name="subtypeName">刀具子类型名称</param>
        /// <param name="name">刀具名称</param>
        /// <returns>创建的刀具对象</returns>
        public static NXOpen.CAM.Tool CreateToolBase(string typeName, string subtypeName, string name)
        {
            // CreateToolBase is the first step of every Create* method below. It makes the tool
            // object in the part, and the caller then edits that object through a type-specific
            // builder. The session and parts are read on each call, so the tool goes into whatever
            // part is the work part at that moment.
            Session session = Session.GetSession();
            Part workPart = session.Parts.Work;
            Part displayPart = session.Parts.Display;
            // Every tool is parented to the group named "GENERIC_MACHINE" in the work part's CAM
            // setup, so that group must exist there. GetOldTool and GetGENERIC_MACHINEGroup wrap
            // this kind of lookup in try/catch, but this one does not, so a failure here
            // propagates to the Create* method and from there to its caller.
            NXOpen.CAM.NCGroup nCGroup1 = workPart.CAMSetup.CAMGroupCollection.FindObject("GENERIC_MACHINE");
            // typeName is the template type and subtypeName the template subtype; every method in
            // this file passes either "mill_planar" or "hole_making" as the type.
            // UseDefaultName.False makes NX use the given name instead of generating one. For
            // example, CreateBallMill passes ("mill_planar", "BALL_MILL", toolData.ToolName).
            NXOpen.CAM.NCGroup nCGroup2 = workPart.CAMSetup.CAMGroupCollection.CreateTool(nCGroup1,
            typeName,
            subtypeName,
            NXOpen.CAM.NCGroupCollection.UseDefaultName.False,
            name);
            // CreateTool is declared to return the NCGroup base type. This direct cast throws
            // InvalidCastException if the created object is not a Tool, whereas an 'as' cast would
            // give null.
            NXOpen.CAM.Tool tool1 = (NXOpen.CAM.Tool)nCGroup2;
            return tool1;
        }

        /// <summary>
        /// 创建锥柄
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="builder">铣刀构建器</param>
        public static void CreateTaperedShank(Tool toolData, MillingToolBuilder builder)
        {
            // The parameter is MillingToolBuilder, and every builder in this file (mill, T-cutter,
            // barrel and all drill builders) is passed in as one, so this one helper serves every
            // tool type. Callers only get here when toolData.DefineShank is true. The flag is
            // switched on first, and the three shank dimensions are then copied without any range
            // check, so zero or negative values reach NX unchanged.
            builder.UseTaperedShank = true;
            builder.TaperedShankDiameterBuilder.Value = toolData.ShankDiameter;
            builder.TaperedShankLengthBuilder.Value = toolData.ShankLength;
            builder.TaperedShankTaperLengthBuilder.Value = toolData.ShankTaperLength;
        }

        /// <summary>
        /// 创建刀柄
        /// </summary>
        /// <param name="holderData">刀柄数据</param>
        /// <param name="builder">铣刀构建器</param>
        public static void CreateHolder(Holder holderData, MillingToolBuilder builder)
        {
            // Sections are added in list order, each at its list index: HolderSections[0] goes in
            // at position 0, the next at 1, and so on, so reordering the list reorders the holder
            // stack. An empty list adds no sections, but the offset is still set below. holderData
            // itself must not be null; every caller checks that before calling.
            for (int i = 0; i < holderData.HolderSections.Count; i++)
            {
                HolderSection holderSection = holderData.HolderSections[i];
                builder.HolderSectionBuilder.Add(i, holderSection.LowerDiameter,
                    holderSection.Length, holderSection.TaperAngle, holderSection.CornerRadius);
            }
            // The offset is set once for the whole holder, after all sections are in place, and is
            // read from the same Holder object that supplied the sections.
            builder.HolderSectionBuilder.TlHolderOffsetBuilder.Value = holderData.Offset;
        }

        /// <summary>
        /// 创建铣刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateMillTool(Tool toolData, Holder holderData)
        {
            // Every Create* method below follows this order: create the tool, open a builder on
            // it, copy the dimensions and register numbers from toolData, optionally add the shank
            // and holder, call Commit, then call Destroy. The catch only rethrows with a bare
            // 'throw;', which keeps the original stack trace, so any NX error reaches the caller
            // unchanged.
            try
            {
                // Template subtype "MILL" under "mill_planar". Unlike the other methods, this one
                // creates the tool before reading the work part; both calls use the same session,
                // so the order makes no difference.
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "MILL", toolData.ToolName);
                Part workPart = Session.GetSession().Parts.Work;
                // The builder edits the tool object created just above. Values set on the builder
                // do not reach the tool until Commit is called.
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);

                // Diameter, the lower corner radius (from LowerRadius), taper angle, tip angle,
                // height and flute length are copied one to one. TipAngle is the only value in
                // this method converted with an explicit (double) cast.
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlCor1RadBuilder.Value = toolData.LowerRadius;
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                builder.TlTipAngBuilder.Value = (double)toolData.TipAngle;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                // ToolNumber, AdjustRegister and CutcomRegister fill the tool number, adjust
                // register and cutter-compensation register. Every Create* method sets these three
                // last, just before the optional parts.
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                // Shank and holder are independent of each other. The tool's own DefineShank flag
                // decides the shank. A null holderData skips the holder, and CreateAllTools passes
                // one shared holderData to every tool in its list.
                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                // Commit writes the builder's values into the tool object, and Destroy then
                // releases the builder. Both run only when every step before them has succeeded.
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建倒角铣刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateChamferMill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // Template subtype "CHAMFER_MILL", edited through the same MillToolBuilder as the
                // plain mill. It sets no tip angle, but sets ChamferLength, which no other method
                // here uses.
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "CHAMFER_MILL", toolData.ToolName);
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlCor1RadBuilder.Value = toolData.LowerRadius;
                builder.ChamferLengthBuilder.Value = toolData.ChamferLength;
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建球头铣刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateBallMill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // Template subtype "BALL_MILL". Only diameter, taper angle, height and flute
                // values are set, with no corner radius or tip angle, so those keep whatever
                // values the builder starts with.
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "BALL_MILL", toolData.ToolName);
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建球形铣刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateSphericalMill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // Template subtype "SPHERICAL_MILL", also edited through MillToolBuilder. Neither
                // taper angle nor corner radius is set for this type.
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "SPHERICAL_MILL", toolData.ToolName);
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                // The data's NeckDiameter goes into the shank-diameter field. The T-cutter,
                // barrel, thread mill, bore, reamer and tap methods do the same.
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建T型切刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateTcutter(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "T_CUTTER", toolData.ToolName);
                // T-cutters use TToolBuilder and set two corner radii: the lower one from
                // LowerRadius and the upper one from UpRadius.
                TToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateTToolBuilder(tool);

                builder.TlLowCorRadBuilder.Value = toolData.LowerRadius;
                builder.TlUpCorRadBuilder.Value = toolData.UpRadius;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建桶形铣刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateBarrel(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "BARREL", toolData.ToolName);
                // Barrel tools use BarrelToolBuilder. Besides the usual fields, they take the
                // barrel radius, the Ycenter value, and lower and upper corner radii.
                BarrelToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateBarrelToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                builder.TlBarrelRadBuilder.Value = toolData.BarrelRadius;
                // Ycenter is converted with an explicit (double) cast before it is assigned; the
                // other barrel values are assigned directly.
                builder.TlYcenBarrelBuilder.Value = (double)toolData.Ycenter;
                builder.TlLowCorRadBuilder.Value = toolData.LowerRadius;
                builder.TlUpCorRadBuilder.Value = toolData.UpRadius;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建螺纹铣刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateThreadMill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // From here on, each tool except the dovetail mill is made from a "hole_making"
                // template and edited through a Drill*ToolBuilder. THREAD_MILL is the first of
                // these.
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "THREAD_MILL", toolData.ToolName);
                DrillThreadMillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillThreadMillToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                // Pitch is set only here and in CreateTap.
                builder.TlPitchBuilder.Value = toolData.Pitch;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建标准钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateStdDrill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // STD_DRILL describes its point with PointAngle and PointLength. Its corner radius
                // comes from CornerRadius, not from LowerRadius as in the mill methods.
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "STD_DRILL", toolData.ToolName);
                DrillStdToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillStdToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建中心钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateCenterdrill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "CENTERDRILL", toolData.ToolName);
                // The centre drill sets a body diameter, a bell angle and bell diameter, a tip
                // diameter and tip length, and a point angle and point length. Its included angle
                // is taken from InsertAngle.
                DrillCenterBellToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillCenterBellToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlIncludedAngBuilder.Value = toolData.InsertAngle;
                builder.TlBellAngBuilder.Value = toolData.BellAngle;
                builder.TlBellDiameterBuilder.Value = toolData.BellDiameter;
                builder.TlTipDiameterBuilder.Value = toolData.TipDiameter;
                builder.TlTipLengthBuilder.Value = toolData.TipLength;
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                builder.TlHeightBuilder.Value = toolData.Length;
                // This type sets a flute count but no flute length.
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建倒角钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateCounterSink(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "COUNTER_SINK", toolData.ToolName);
                // COUNTER_SINK takes its included angle from InsertAngle and also sets a tip
                // diameter. No point, taper or flute-length value is set.
                DrillCtskToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillCtskToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlIncludedAngBuilder.Value = toolData.InsertAngle;
                builder.TlTipDiameterBuilder.Value = toolData.TipDiameter;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建定心钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateSpotDrill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "SPOT_DRILL", toolData.ToolName);
                // SPOT_DRILL sets diameter, point angle and point length, height and flute count.
                // No corner radius or flute length is set.
                DrillSpotdrillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillSpotdrillToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建镗刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateBore(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "BORE", toolData.ToolName);
                // BORE is the only method in this file that sets no flute count (and no flute
                // length). NeckDiameter fills the shank diameter and CornerRadius fills the corner
                // radius.
                DrillBoreToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillBoreToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建铰刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateReamer(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "REAMER", toolData.ToolName);
                // REAMER sets a tip length, then a taper angle and TaperDiameterDistance. The same
                // two taper values are also set in CreateTap.
                DrillReamerToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillReamerToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                builder.TlTipLengthBuilder.Value = toolData.TipLength;
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                builder.TlTaperDiaDistBuilder.Value = toolData.TaperDiameterDistance;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建阶梯钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateStepDrill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "STEP_DRILL", toolData.ToolName);
                // STEP_DRILL sets no TlDiameterBuilder or TlHeightBuilder; it starts from
                // TipDiameter and TipLength instead. Diameter and height therefore keep whatever
                // values the builder starts with.
                DrillStepToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillStepToolBuilder(tool);

                builder.TlTipDiameterBuilder.Value = toolData.TipDiameter;
                builder.TlTipLengthBuilder.Value = toolData.TipLength;
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建钻芯刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateCoreDrill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "CORE_DRILL", toolData.ToolName);
                // CORE_DRILL sets exactly the same fields, from the same toolData members and in
                // the same order, as CreateStdDrill. Only the template subtype and builder type
                // differ.
                DrillCoreToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillCoreToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlPointAngBuilder.Value = toolData.PointAngle;
                builder.TlPointLengthBuilder.Value = toolData.PointLength;
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建锪钻
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateCounterBore(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "COUNTER_BORE", toolData.ToolName);
                // COUNTER_BORE adds pilot values to the usual drill fields and takes its corner
                // radius from CornerRadius.
                DrillCounterboreToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillCounterboreToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                builder.TlPilotDiaBuilder.Value = toolData.PilotDiameter;
                builder.TlPilotLengthBuilder.Value = toolData.PointLength;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建丝锥
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateTap(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "TAP", toolData.ToolName);
                // TAP sets more fields than any other method here: body and neck diameters, an
                // included angle from InsertAngle, tip diameter and tip length, taper angle and
                // TaperDiameterDistance, and Pitch.
                DrillTapToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillTapToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlShankDiaBuilder.Value = toolData.NeckDiameter;
                builder.TlIncludedAngBuilder.Value = toolData.InsertAngle;
                builder.TlTipDiameterBuilder.Value = toolData.TipDiameter;
                builder.TlTipLengthBuilder.Value = toolData.TipLength;
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlPitchBuilder.Value = toolData.Pitch;
                builder.TlTaperDiaDistBuilder.Value = toolData.TaperDiameterDistance;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建锪平刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateSpotFacing(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                NXOpen.CAM.Tool tool = CreateToolBase("hole_making", "SPOT_FACING", toolData.ToolName);
                // SPOT_FACING sets only diameter, corner radius, height and flute count besides
                // the three register values.
                DrillSpotfaceToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateDrillSpotfaceToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 创建燕尾刀
        /// </summary>
        /// <param name="toolData">刀具数据</param>
        /// <param name="holderData">刀柄数据</param>
        public static void CreateDovetailMill(Tool toolData, Holder holderData)
        {
            try
            {
                Part workPart = Session.GetSession().Parts.Work;
                // The template subtype is "DOVETAIL_MILL" under "mill_planar", a mill: it is
                // edited through a MillToolBuilder, its side given by the taper angle.
                NXOpen.CAM.Tool tool = CreateToolBase("mill_planar", "DOVETAIL_MILL", toolData.ToolName);
                MillToolBuilder builder = workPart.CAMSetup.CAMGroupCollection.CreateMillToolBuilder(tool);

                builder.TlDiameterBuilder.Value = toolData.Diameter;
                builder.TlTaperAngBuilder.Value = toolData.TaperAngle;
                // This mill takes its corner radius from CornerRadius, while CreateMillTool and
                // CreateChamferMill use LowerRadius for the same builder field.
                builder.TlCor1RadBuilder.Value = toolData.CornerRadius;
                builder.TlHeightBuilder.Value = toolData.Length;
                builder.TlFluteLnBuilder.Value = toolData.FluteLength;
                builder.TlNumFlutesBuilder.Value = toolData.Flutes;
                builder.TlNumberBuilder.Value = toolData.ToolNumber;
                builder.TlAdjRegBuilder.Value = toolData.AdjustRegister;
                builder.TlCutcomRegBuilder.Value = toolData.CutcomRegister;

                if (toolData.DefineShank)
                {
                    CreateTaperedShank(toolData, builder);
                }
                if (holderData != null)
                {
                    CreateHolder(holderData, builder);
                }
                NXObject nXObject2 = builder.Commit();
                builder.Destroy();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取旧刀具
        /// </summary>
        /// <param name="ToolName">对象名称</param>
        /// <returns>返回刀具对象</returns>
        public static NXOpen.CAM.Tool GetOldTool(string ToolName)
        {
            // The literal "none" means no tool, and null is returned without any lookup. The ==
            // comparison is ordinal and case-sensitive, so "None" or "NONE" still goes on to
            // FindObject.
            if (ToolName == "none")
            {
                return null;
            }
            CAMObject cAMObject = null;
            // Any exception from FindObject is swallowed and cAMObject stays null. A name that
            // cannot be found therefore gives the same null result as "none".
            try
            {
                cAMObject = NXOpen.Session.GetSession()
                .Parts.Work.CAMSetup.CAMGroupCollection.FindObject(ToolName);
            }
            catch (Exception)
            {
            }

            // 'as' gives null, instead of throwing, when the name belongs to a CAM object that is
            // not a Tool. Callers therefore cannot tell a missing tool from a non-tool object of
            // that name.
            return cAMObject as NXOpen.CAM.Tool;
        }

        /// <summary>
        /// 批量创建所有刀具
        /// </summary>
        /// <returns>刀具加载日志</returns>
        public static string CreateAllTools(List<Tool> tools, Holder holderData)
        {
            System.Text.StringBuilder logBuilder = new System.Text.StringBuilder();

            // Tools are created in list order, and all of them get the same holderData, which may
            // be null for no holder. A null list throws on entry to the foreach, before any tool
            // is made.
            foreach (var tool in tools)
            {
                try
                {
                    // Seven ToolType values have a case here. Any other value matches none of
                    // them, so no tool is created for it and no message is shown. CreateTcutter,
                    // CreateBarrel, CreateTap and the other creators not listed are never reached
                    // from this method.
                    switch (tool.ToolType)
                    {
                        case ToolTypeEnum.铣刀:
                            CreateMillTool(tool, holderData);
                            break;
                        case ToolTypeEnum.倒角铣刀:
                            CreateChamferMill(tool, holderData);
                            break;
                        // 球头刀 leads to CreateBallMill (template "BALL_MILL") and 球头铣刀 to
                        // CreateSphericalMill (template "SPHERICAL_MILL"). Swapping these two
                        // cases would swap which template each tool is created from.
                        case ToolTypeEnum.球头刀:
                            CreateBallMill(tool, holderData);
                            break;
                        case ToolTypeEnum.球头铣刀:
                            CreateSphericalMill(tool, holderData);
                            break;
                        case ToolTypeEnum.标准钻:
                            CreateStdDrill(tool, holderData);
                            break;
                        case ToolTypeEnum.定心钻:
                            CreateSpotDrill(tool, holderData);
                            break;
                        case ToolTypeEnum.铰刀:
                            CreateReamer(tool, holderData);
                            break;
                    }
                }
                catch
                {
                    // On the first failure a message box is shown and the exception is rethrown,
                    // which ends the loop. Tools earlier in the list stay in the part, and tools
                    // later in the list are never attempted.
                    NXOpen.UI.GetUI().NXMessageBox.Show("获取刀具错误", NXMessageBox.DialogType.Information, $"创建刀具失败");
                    throw;
                }
            }

            return logBuilder.ToString();
        }

        /// <summary>
        /// 获取通用机床组
        /// </summary>
        /// <returns>机床组对象</returns>
        public static NXOpen.CAM.NCGroup GetGENERIC_MACHINEGroup()
        {
            // This is the same lookup CreateToolBase uses to find the parent group, against the
            // work part at the time of the call. Here any exception becomes a null return, so
            // callers must check for null before using the group.
            try
            {
                return NXOpen.Session.GetSession()
                    .Parts.Work.CAMSetup.CAMGroupCollection
                    .FindObject("GENERIC_MACHINE");
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
