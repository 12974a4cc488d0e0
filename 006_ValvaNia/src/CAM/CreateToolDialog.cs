/*
 * Runs a Block Styler dialog that creates or edits one Tool object. initialize_cb binds every UI
 * block by its ID and fills the tool-type dropdown. dialogShown_cb shows the fields for the
 * current type, loads holder names and copies the tool into the controls. update_cb reacts to each
 * edited block, and apply_cb copies the controls back into the tool and validates it. Choosing
 * another type loads that type's preset dimensions into the tool and redisplays them. For
 * spherical mills and drills, two dependent dimensions are recalculated from each other while the
 * user types, and each failed check shows a warning box and stops at the first broken rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalnoZo;
using GalnoZo.CAM;
using DormeTia;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Holds one field per UI block. The fields stay null until initialize_cb assigns them, and the
    /// other callbacks use them without null checks.
    /// </summary>
    public class CreateToolDialog : DialogBase
    {
        /// <summary>
        /// Each block field below is bound in initialize_cb to the block with the same ID string in
        /// the dialog layout, so renaming a block in the layout means changing that string too.
        /// </summary>
        private StringBlock stringName;
        private Enumeration enumToolType;
        private TabControl tabControl;
        private Group tabPage;
        private Label labelImage;
        private Group groupDimensions;
        private DoubleBlock doubleDiameter;
        private DoubleBlock doubleNeckDiameter;
        private DoubleBlock doubleInsertAngle;
        private DoubleBlock doubleBellAngle;
        private DoubleBlock doubleBellDiameter;
        private DoubleBlock doubleLowerRadius;
        private DoubleBlock doubleUpRadius;
        private DoubleBlock doubleChamferLength;
        private DoubleBlock doubleChamferAngle;
        private DoubleBlock doubleTipAngle;
        private DoubleBlock doubleTipDiameter;
        private DoubleBlock doubleTipLength;
        private DoubleBlock doubleTaperAngle;
        private DoubleBlock doubleTaperDiameterDistance;
        private DoubleBlock doublePointAngle;
        private DoubleBlock doublePointLength;
        private DoubleBlock doubleCornerRadius;
        private DoubleBlock doubleLength;
        private DoubleBlock doubleFluteLength;
        private IntegerBlock integerFlutes;
        private DoubleBlock doublePitch;
        private Enumeration enumThreadType;
        private Group groupNumbers;
        private IntegerBlock integerToolNumber;
        private IntegerBlock integerAdjustRegister;
        private IntegerBlock integerCutcomRegister;
        private Group tabPage1;
        private Toggle toggleDefineShank;
        private Label labelShank;
        private Group groupShank;
        private DoubleBlock doubleShankDiameter;
        private DoubleBlock doubleShankLength;
        private DoubleBlock doubleShankTaperLength;
        private Group groupHolder;
        private Enumeration enumHolderName;
        private DoubleBlock doubleOffset;
        private Group tabPage2;
        private Button buttonCutting;

        /// <summary>
        /// The tool being edited. The dialog reads and writes its members in place, and
        /// SetDataToControls and the type presets dereference it directly, so it must be assigned
        /// before the dialog is shown.
        /// </summary>
        public Tool tool { get; set; }

        /// <summary>
        /// Current type that drives the visible fields, the legend picture and the linked
        /// calculations. It is kept apart from tool.ToolType, and both are set together when the
        /// type changes and again at apply.
        /// </summary>
        public ToolTypeEnum ToolType { get; set; }

        public StepoverTypeEnum StepoverType { get; set; }

        /// <summary>
        /// 控制是否允许编辑名称
        /// </summary>
        public bool AllowEditName { get; set; } = false;

        /// <summary>
        /// Dialog layout taken from embedded resources; the block IDs used in initialize_cb refer
        /// to the blocks it defines.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateToolDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ToolLibraryRes.ResourceManager;

        /// <summary>
        /// Enum member names in the same order as the dropdown entries. A dropdown index maps back
        /// to a ToolTypeEnum by name, and a type maps to its index through IndexOf.
        /// </summary>
        List<string> ToolTypes = new List<string>();

        /// <summary>
        /// Builds the type dropdown from ToolTypeEnum. For each member it adds a display name,
        /// records the member name in ToolTypes and picks a bitmap named Mt_&lt;member&gt;.24, so
        /// BALL_MILL gets Mt_BALL_MILL.24. It must run after enumToolType is bound, which is why
        /// initialize_cb calls it last.
        /// </summary>
        private void LoadBaseData()
        {
            Type tooltype = typeof(ToolTypeEnum);
            Array values = Enum.GetValues(tooltype);
            List<string> toolTyeShows = new List<string>();
            List<string> bitmaps = new List<string>();
            foreach (object value in values)
            {
                string displayName = PubClass.GetItemDispName(tooltype.GetField(value.ToString()));
                toolTyeShows.Add(displayName);
                ToolTypes.Add(value.ToString());
                // ROUND_NOSE_MILL reuses the MILL bitmap instead of a bitmap named after itself.
                string bit = value.ToString() == "ROUND_NOSE_MILL" ? "MILL" : value.ToString();
                bitmaps.Add($"Mt_{bit}.24");
            }
            // Members and bitmaps go in as two parallel arrays, so their order must stay aligned
            // with ToolTypes for an index to mean the same type everywhere.
            enumToolType.GetProperties().SetEnumMembers("Value", toolTyeShows.ToArray());
            enumToolType.GetProperties().SetStrings("Bitmaps", bitmaps.ToArray());
        }

        /// <summary>
        /// Copies every control into tool, then checks the general rules, the type-specific rules
        /// and finally the shank rules. Each failure shows a warning and returns 1 at once, so only
        /// the first broken rule is reported. Returns 0 when all checks pass or when tool is null,
        /// and 1 after showing the text of any exception.
        /// </summary>
        public override int apply_cb()
        {
            try
            {
                // Reading the controls first means the checks below see what the user entered, not
                // the values the tool had when the dialog opened.
                GetDataFromControls();
                if (tool != null)
                {
                    // 验证工具名称不能为空
                    if (string.IsNullOrEmpty(tool.ToolName))
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_tool_name_cannot_be_empty);
                        return 1;
                    }
                    // 验证直径必须大于0
                    if (tool.Diameter <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_diameter_of_the_cutting_tool_must_be_greater_than_0);
                        return 1;
                    }
                    // 验证刀具Length不能小于等于0
                    if (tool.Length <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_tool_length_must_be_greater_than_0);
                        return 1;
                    }
                    // 验证刀具の FluteLength必须大于0
                    if (tool.FluteLength <=  0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_FluteLength_must_be_greater_than_0);
                        return 1;
                    }
                    // 验证 FluteLength 不得大于Length
                    if (tool.FluteLength > tool.Length)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_FluteLength_must_be_less_than_Length);
                        return 1;
                    }
                    // 验证刀齿数量必须是正整数
                    if (tool.Flutes <= 0 || !int.TryParse(tool.Flutes.ToString(), out int flutes))
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_number_of_tool_flutes_must_be_a_positive_integer);
                        return 1;
                    }
                    // 根据不同刀具类型进行特定验证
                    if (!ValidateToolTypeSpecificParams(tool))
                    {
                        return 1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Any exception thrown while copying or checking is shown with its full text and
                // counts as a failed apply.
                theUI.NXMessageBox.Show(ToolLibraryRes.Error_in_saving_data, NXMessageBox.DialogType.Error, ex.ToString());
                return 1;
            }
        }

        /// <summary>
        /// 根据刀具类型验证特定参数
        /// </summary>
        /// <param name="tool"></param>
        /// <returns></returns>
        bool ValidateToolTypeSpecificParams(Tool tool)
        {
            // Each case checks only the dimensions its type uses, and any other type value is
            // rejected by the default branch. A false return means a warning has already been
            // shown. The shank rules after the switch run only when the type rules pass.
            switch (tool.ToolType)
            {
                case ToolTypeEnum.MILL:
                    // MILL 特定参数验证
                    if (tool.LowerRadius < 0) 
                        { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Lower_radius_cannot_be_negative); return false; }
                    // Half the diameter is the base bound for the lower radius. With no taper and
                    // no tip angle, a 30 mm mill allows a lower radius of at most 15.
                    double radius = tool.Diameter / 2;
                    // The bound depends on which angles are set. The branches cover four cases: no
                    // angles, a positive taper only, a tip angle only, and a tip angle combined
                    // with a nonzero taper.
                    if (tool.TaperAngle == 0d && tool.TipAngle == 0)
                    {
                        if (tool.LowerRadius > radius)
                        {
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning,
                                ToolLibraryRes.The_lower_radius_cannot_be_larger_than_the_radius);
                            return false;
                        }
                    }
                    else if (tool.TaperAngle > 0 && tool.TipAngle == 0)
                    {
                        // With a taper only, the bound is radius · cos / (1 − sin) of the taper
                        // angle. For diameter 30 and a 10° taper this gives 15 · 0.9848 / (1 −
                        // 0.1736) ≈ 17.87, so a lower radius of 18 is rejected.
                        double absAngle = Math.Abs(tool.TaperAngle);
                        double angleRad = absAngle * Math.PI / 180.0;
                        double sin = Math.Sin(angleRad);
                        double cos = Math.Cos(angleRad);
                        double maxR;
                        if (tool.TaperAngle > 0)
                        {
                            //正角度（收口型）
                            maxR = radius * cos / (1 - sin);
                        }
                        else
                        {
                            // 负角度（扩张型）
                            maxR = radius * cos / (1 + sin);
                        }
                        if (tool.LowerRadius > maxR)
                        {
                            // The message is formatted with the computed bound and the taper angle
                            // as its two arguments.
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, 
                                NXMessageBox.DialogType.Warning, 
                                string.Format(ToolLibraryRes.LowerRadiusTaperConflict,
                                    maxR, tool.TaperAngle));
                            return false;
                        }
                    }
                    else if (tool.TipAngle > 0 && tool.TaperAngle == 0)
                    {
                        // 只有顶部锥角，无锥度
                        double angleRad = tool.TipAngle * Math.PI / 180.0;
                        double sin = Math.Sin(angleRad);
                        // With a tip angle only, the bound is radius / (1 − sin tip). Diameter 30
                        // and a 30° tip give 15 / 0.5 = 30. A tip of exactly 90° makes the divisor
                        // zero, so maxR becomes infinity, this check passes, and the tip range
                        // check further down rejects the angle instead.
                        double maxR = radius / (1 - sin);
                        if (tool.LowerRadius > maxR)
                        {
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning,
                              string.Format(ToolLibraryRes.Lower_radius_conflicts_with_tip_angle, maxR.ToString("F2")));
                            return false;
                        }
                    }
                    else if (tool.TaperAngle != 0 && tool.TipAngle > 0)
                    {
                         double tipAngleRad = tool.TipAngle * Math.PI / 180.0;
                         double sinTip = Math.Sin(tipAngleRad);
                         double maxR1 = radius / (1 - sinTip);
                         double angleRad = Math.Abs(tool.TaperAngle);
                         double taperRad = angleRad * Math.PI / 180.0;
                         double sin = Math.Sin(taperRad);
                         double cos = Math.Cos(taperRad);
                         // The taper bound uses the size of the angle and picks its formula by
                         // sign. A negative taper divides by 1 + sin, which gives a smaller bound:
                         // 15 · 0.9848 / 1.1736 ≈ 12.59 for −10° on diameter 30.
                         double maxR2 = tool.TaperAngle > 0? radius * cos / (1 - sin) : radius * cos / (1 + sin);
                        // Both bounds apply, so the smaller one wins. Diameter 30 with a 30° tip
                        // and a 10° taper gives min(30, 17.87) = 17.87.
                        double maxR = Math.Min(maxR1, maxR2);
                        if (tool.LowerRadius > maxR)
                        {
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, 
                                NXMessageBox.DialogType.Warning, 
                                string.Format(ToolLibraryRes.LowerRadiusTipTaperConflict,
                                    maxR,  tool.TipAngle, tool.TaperAngle));
                            return false;
                        }
                        
                    }
                    // The angle ranges are checked after the radius bounds, so an out-of-range
                    // angle still passes through the formulas above first. The tip must lie in [0,
                    // 90), the taper in (−90, 90), and their sum must stay below 90, so a 60°
                    // taper with a 30° tip fails.
                    if (tool.TipAngle < 0)
                    { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_TipAngle_cannot_be_negative); return false; }
                    if (tool.TipAngle >= 90)
                    { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_tipangle_shall_not_be_greater_than_or_equal_to_90_degrees); return false; }
                    if (tool.TaperAngle + tool.TipAngle >= 90)
                    { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_cone_angle_including_the_top_cone_angle_must_be_less_than_90); return false; }
                    if (tool.TaperAngle >= 90 || tool.TaperAngle <= -90)
                    {  theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Taper_angle_must_be_between); return false; }
                    break;
                // Uses the same angle ranges as MILL, but the lower radius is bounded only by half
                // the diameter. With the preset diameter 10 it may be at most 5, so the preset
                // value 2 passes.
                case ToolTypeEnum.ROUND_NOSE_MILL:
                    // ROUND_NOSE_MILL 特定参数验证
                    if (tool.LowerRadius < 0) 
                    { 
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, 
                            ToolLibraryRes.The_Lower_radius_cannot_be_negative); return false; 
                    }
                    if (tool.LowerRadius > tool.Diameter / 2)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, 
                            NXMessageBox.DialogType.Warning, 
                            ToolLibraryRes.LowerRadiusExceedsHalfDia);
                        return false;
                    }
                    if (tool.TipAngle < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, 
                            NXMessageBox.DialogType.Warning, 
                            ToolLibraryRes.The_TipAngle_cannot_be_negative); 
                        return false;
                    }
                    if (tool.TipAngle >= 90)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, 
                            NXMessageBox.DialogType.Warning, 
                            ToolLibraryRes.The_tipangle_shall_not_be_greater_than_or_equal_to_90_degrees);
                        return false;
                    }
                    if (tool.TaperAngle + tool.TipAngle >= 90)
                    { 
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, 
                            NXMessageBox.DialogType.Warning, 
                            ToolLibraryRes.The_cone_angle_including_the_top_cone_angle_must_be_less_than_90); 
                        return false;
                    }
                    if (tool.TaperAngle >= 90 || tool.TaperAngle <= -90)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, 
                            NXMessageBox.DialogType.Warning, 
                            ToolLibraryRes.The_Taper_angle_must_be_between);
                        return false;
                    }
                    break;
                  // The chamfer length must be positive and the angle must lie in [0, 90), which
                  // keeps the tangent used below finite.
                  case ToolTypeEnum.CHAMFER_MILL:
                        if (tool.LowerRadius < 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Lower_radius_cannot_be_negative); return false; }
                        if (tool.ChamferLength <= 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_ChamferLength_must_be_greater_than_0); return false; }
                        if (tool.ChamferAngle < 0 || tool.ChamferAngle >= 90) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_chamfer_angle_must_be_between_0_and_90); return false; }
                        // This is the width left at the bottom after the tapered sides narrow the
                        // diameter over ChamferLength; it must hold two lower radii. Diameter 30,
                        // chamfer length 6 and a 10° chamfer angle leave 30 − 12 · 0.1763 ≈ 27.88, which
                        // allows a lower radius up to about 13.94.
                        double geometry =  tool.Diameter - ((2d * tool.ChamferLength * Math.Tan(tool.ChamferAngle * Math.PI / 180.0)));
                        if (geometry < (2 * tool.LowerRadius))
                        { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.Taper_geometry_conflicts_with_lower_radius); return false; }
                        // This rule keeps the tapered side from reaching the axis: the chamfer
                        // length may be at most diameter / (2 · tan angle). The preset diameter 30
                        // at 45° allows 15, so the preset length 6 passes. An angle of 0 skips the
                        // rule because its tangent is zero.
                        if (tool.ChamferLength > 0 && tool.ChamferAngle > 0)
                        {
                            double angleRad = (tool.ChamferAngle) * Math.PI / 180.0;
                            double tan = Math.Tan(angleRad);
                            double maxR = tool.Diameter / (2 * tan);
                            if (tool.ChamferLength > maxR)
                            {
                                theUI.NXMessageBox.Show(ToolLibraryRes.Warning, 
                                    NXMessageBox.DialogType.Warning,
                                    ToolLibraryRes.Chamfers_or_corner_radii_must_not_intersect_the_centerline_of_the_tool);
                                return false;
                            }
                        }
                    break;
                   // The taper must be at least 0 and below 71, and the flute length must reach
                   // the ball radius. The preset diameter 30 needs a flute length of at least 15,
                   // and the preset 50 passes.
                   case ToolTypeEnum.BALL_MILL:
                        if (tool.TaperAngle < 0|| tool.TaperAngle >= 71) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_taper_angle_must_be_between_0_and_70); return false; }
                        double rad = tool.Diameter / 2;
                        if (tool.FluteLength < rad)
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_cutting_edge_length_must_be_greater_than_the_ball_nose_radius); return false; }
                    break;
                    // Only the neck diameter is bounded here, between 0 and the diameter. The
                    // flute length is kept in line with it by SphericalMill_ParameterChanged
                    // during editing, not at apply.
                    case ToolTypeEnum.SPHERICAL_MILL:
                        if (tool.NeckDiameter < 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_NeckDiameter_must_be_greater_than_0); return false; }
                        if (tool.NeckDiameter > tool.Diameter) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Neck_Diameter_cannot_be_greater_than_the_Diameter); return false; }
                        break;
                    // Both radii must be non-negative, the neck no wider than the head, and the
                    // flute length at least the lower radius and at least both radii together. The
                    // upper radius must fit in the step from neck to head, so the presets diameter
                    // 25 and neck 9.5 allow it up to (25 − 9.5) / 2 = 7.75.
                    case ToolTypeEnum.T_CUTTER:
                        if (tool.LowerRadius < 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Lower_radius_cannot_be_negative); return false; }
                        if (tool.UpRadius < 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Up_radius_cannot_be_negative); return false; }
                        if (tool.NeckDiameter > tool.Diameter) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Neck_Diameter_cannot_be_greater_than_the_Diameter); return false; }
                        if (tool.FluteLength < tool.LowerRadius) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Flute_length_must_be_greater_than_or_equal_to_the_lower_radius); return false; }
                        double maxRUp = (tool.Diameter - tool.NeckDiameter) / 2;
                        if (tool.UpRadius > maxRUp) 
                                { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_upper_radius_must_be_less_than_or_equal_to_the_allowable_maximum_radius_value); return false; }
                        if (tool.LowerRadius + tool.UpRadius > tool.FluteLength) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_lower_radius_plus_the_up_radius_must_be_less_than_or_equal_to_the_Flute_Length); return false; }
                        break;
                    // The corner radius may be 0, the point length must be positive and the point
                    // angle must lie strictly between 0 and 180. The presets 8, 118° and 2.403
                    // satisfy the relation that CalculatePointLength uses.
                    case ToolTypeEnum.STD_DRILL:
                        if (tool.CornerRadius < 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_corner_radius_cannot_be_negative); return false; }
                        if (tool.PointLength <= 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Point_Length_must_be_greater_than_zero); return false; }
                        if (tool.PointAngle <= 0 || tool.PointAngle >= 180) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Point_Angle_must_be_between_0_and_180); return false; }
                        break;                    
                    // Applies the same point rules as STD_DRILL, without the corner radius.
                    case ToolTypeEnum.SPOT_DRILL:
                        if (tool.PointLength <= 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Point_Length_must_be_greater_than_zero); return false; }
                        if (tool.PointAngle <= 0 || tool.PointAngle >= 180) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Point_Angle_must_be_between_0_and_180); return false; }
                        break;
                    // The tip length must lie between 0 and the flute length, and the neck may not
                    // exceed the diameter. The presets tip 1, flute 30, neck 8 and diameter 10 all
                    // pass.
                    case ToolTypeEnum.REAMER:
                        if (tool.NeckDiameter > tool.Diameter) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_Neck_Diameter_cannot_be_greater_than_the_Diameter); return false; }
                        if (tool.FluteLength < tool.TipLength) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_FluteLength_must_be_greater_than_TipLength); return false; }
                        if (tool.TipLength < 0) 
                            { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_TipLength_must_be_greater_than_or_equal_to_zero); return false; }                   
                        break;
                    // Any type without its own case fails validation, so a new enum member needs a
                    // case here before such a tool can be applied.
                    default:
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.Unsupported_tool_type);
                        return false;
                }
            // 通用夹持参数验证
            return ValidateShankParameters(tool.DefineShank, tool.ShankDiameter, tool.ShankLength, tool.ShankTaperLength);
        }

        /// <summary>
        /// When no shank is defined, every shank value is accepted. Otherwise the diameter and
        /// length must be positive, and the taper length must be non-negative and no longer than
        /// the length; the MILL preset 45, 75 and 18.75 passes. Used at apply with the tool's
        /// values and during editing with the control values.
        /// </summary>
        bool ValidateShankParameters(bool defineShank, double shankDiameter, double shankLength, double shankTaperLength)
        {
            if (!defineShank) return true;
            if (shankDiameter <= 0) 
                { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_shank_diameter_must_be_greater_than_0); return false; }
            if (shankLength <= 0) 
                { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_shank_length_must_be_greater_than_0); return false; }
            if (shankTaperLength < 0) 
                { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_shank_taper_length_cannot_be_negative); return false; }
            if (shankLength < shankTaperLength) 
                { theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_shanklength_must_be_greater_than_the_shanktaperlength); return false; }
            return true;
        }

        /// 用于控件变更时的实时验证
        bool ValidateShankControls()
        {
            // Reads the shank controls directly, because tool is refreshed from the controls only
            // at apply. A broken rule shows its warning right after the edit.
            return  ValidateShankParameters(
                GetBooleanValue(toggleDefineShank),
                GetDoubleValue(doubleShankDiameter),
                GetDoubleValue(doubleShankLength),
                GetDoubleValue(doubleShankTaperLength)
            );
        }

        
         #region SphericalMill Calculation Methods

        /// <summary>
        /// 根据直径和刀齿长计算颈部直径
        /// </summary>
        private double CalculateNeckDiameter(double diameter, double fluteLength)
        {
            // Treats the head as a sphere of radius R, with the flute length measured from its
            // bottom, and returns the chord at that height: 2 · sqrt(R² − (F − R)²). The preset
            // diameter 20 and flute length 18 give R 10 and offset 8, so 2 · sqrt(100 − 64) = 12,
            // the preset neck diameter.
            double R = diameter / 2.0;
            // 有效性检查
            if (diameter <= 0 || fluteLength < R) return 0;
            // 计算 X = sqrt(R² - (FluteLength - R)²) × 2
            double R2 = R * R;
            double bracket = fluteLength - R;
            double bracket2 = bracket * bracket;
            // A flute length beyond the full diameter would put the height above the sphere and
            // make the root negative. In that case 0 is returned, which callers treat as no
            // result.
            if (bracket2 > R2) return 0; // 避免负开方
            double X = Math.Sqrt(R2 - bracket2);
            return 2.0 * X;
        }

        /// <summary>
        /// 根据直径和颈部直径计算刀齿长
        /// </summary>
        private double CalculateFluteLength(double diameter, double neckDiameter)
        {
            // Inverse of CalculateNeckDiameter, taking the root above the sphere's centre: F = R +
            // sqrt(R² − r²). Diameter 20 with neck 12 gives 10 + 8 = 18. A neck of 0 gives the
            // full diameter, and a neck equal to the diameter gives R.
            double R = diameter / 2.0;
            // 有效性检查
            if (diameter <= 0 || neckDiameter < 0 || neckDiameter > diameter) return 0;
            double r = neckDiameter / 2.0;
            double R2 = R * R;
            double r2 = r * r;
            // 避免负开方
            if (r2 > R2) return 0;
            // 计算 Y = sqrt(R² - r²)
            double y = Math.Sqrt(R2 - r2);
            // FluteLength = R + Y
            return R + y;
        }

        /// <summary>
        /// 球头铣刀参数变化处理
        /// </summary>
        private void SphericalMill_ParameterChanged(UIBlock block)
        {
            // 只处理球头铣刀类型
            if (ToolType != ToolTypeEnum.SPHERICAL_MILL) return;
            // 防止递归调用
            if (_isCalculating) return;
            // The flag is set for the whole recalculation and cleared in finally, so an exception
            // cannot block later edits. While it is set, any nested call returns at once instead
            // of recomputing the value just written.
            try
            {
                _isCalculating = true;
                double diameter = doubleDiameter.Value;
                double fluteLength = doubleFluteLength.Value;
                double neckDiameter = doubleNeckDiameter.Value;
                // A diameter or neck edit recomputes the flute length, and a flute-length edit
                // recomputes the neck, so the value the user just typed is not overwritten. A
                // result of 0 marks an impossible combination and leaves the other field
                // unchanged.
                if (block == doubleDiameter || block == doubleNeckDiameter)
                {
                    // 直径或颈部直径变化 → 计算刀齿长
                    double newFluteLength = CalculateFluteLength(diameter, neckDiameter);
                    if (newFluteLength > 0)
                    {
                        doubleFluteLength.Value = newFluteLength;
                    }
                           
                }
                else if (block == doubleFluteLength)
                {
                    // 刀齿长变化 → 计算颈部直径
                    double newNeckDiameter = CalculateNeckDiameter(diameter, fluteLength);
                    if (newNeckDiameter > 0)
                    {
                        doubleNeckDiameter.Value = newNeckDiameter;
                    }
                }
            }
            finally
            {
                _isCalculating = false;
            }
        }

        #endregion


        #region STD_DRILL CALCULATION METHODS

        /// <summary>
        /// Serves both drill types and links point length and point angle through the diameter. An
        /// edit to the diameter or angle recomputes the length, and an edit to the length
        /// recomputes the angle. It shares the _isCalculating flag with the spherical handler.
        /// </summary>
        private void STD_DRILL_ParameterChanged(UIBlock block)
        {
            if (ToolType != ToolTypeEnum.SPOT_DRILL && ToolType != ToolTypeEnum.STD_DRILL) return;
            if (_isCalculating) return;
            try
            {
                _isCalculating = true;
                double diameter = doubleDiameter.Value;
                double pointAngle = doublePointAngle.Value;
                double pointLength = doublePointLength.Value;
                if (block == doubleDiameter || block == doublePointAngle)
                {
                    //  计算 pointingLength
                    double newpointLength = CalculatePointLength(diameter, pointAngle);
                    if (newpointLength > 0)
                    {
                        doublePointLength.Value = newpointLength;
                    }
                }
                else if (block == doublePointLength)
                {
                    //  计算 pointAngle
                    double newpointAngle = CalculatePointAngle(diameter, pointLength);
                    if (newpointAngle > 0)
                    {
                        doublePointAngle.Value = newpointAngle;
                    }
                }
            }
            finally
            {
                _isCalculating = false;
            }
        }

        /// <summary>
        /// The point is a cone of half-angle PointAngle / 2 over radius R, so its length is R /
        /// tan(half). The STD_DRILL preset 8 at 118° gives 4 / tan 59° ≈ 2.403, and the SPOT_DRILL
        /// preset 10 at 90° gives 5. Angles outside (0, 180) or a non-positive diameter return 0,
        /// meaning no result.
        /// </summary>
        private double CalculatePointLength(double diameter, double PointAngle)
        {
            if (diameter <= 0|| PointAngle <=0 || PointAngle >= 180) return 0;
            double R = diameter / 2;
            double halfAngleRad = (PointAngle / 2) * Math.PI / 180.0;
            if (Math.Abs(Math.Tan(halfAngleRad)) < 1e-9) return 0;
            return R / Math.Tan(halfAngleRad);
        }

        /// <summary>
        /// Inverse of CalculatePointLength, returning 2 · atan(R / length) in degrees. Diameter 10
        /// and length 5 give 2 · 45 = 90, and any positive inputs give an angle between 0 and 180.
        /// </summary>
        private double CalculatePointAngle(double diameter, double PointLength)
        {
            if (diameter <= 0 || PointLength <= 0) return 0;
            double R = diameter / 2;
            double ratio = R / PointLength;
            double halfAngleRad = Math.Atan(ratio);
            double halfAngleDeg = halfAngleRad * 180 / Math.PI;
            return 2 * halfAngleDeg;
        }

        #endregion


        /// <summary>
        /// Order matters here. The type is selected and ShowControl runs before the data is loaded.
        /// The shank views are hidden first, so SetDataToControls reopens them only when
        /// tool.DefineShank is set. The first tab is activated last.
        /// </summary>
        public override void dialogShown_cb()
        {
            // Name editing follows AllowEditName, which is read only here, so it must be set
            // before the dialog is shown.
            stringName.Enable = AllowEditName;
            // 找到当前类型的位置，设置为显示选中
            int index = ToolTypes.IndexOf(ToolType.ToString());
            // The dropdown index comes from ToolTypes, so it matches the order LoadBaseData used.
            enumToolType.GetProperties().SetEnum("Value", index);
            ShowControl();
            // 确保夹持相关控件正确显示
            labelShank.GetProperties().SetLogical("Show", false);
            groupShank.GetProperties().SetLogical("Show", false);
            // 加载夹头数据
            LoadHolderData();
            LoadDataToControl();
            // 确保切换回第一页面
            tabControl.GetProperties().SetInteger("ActivePage", 0);
            
        }

        /// <summary>
        /// 重新加载夹头选项
        /// </summary>
        private void LoadHolderData()
        {
            // Rebuilds the holder list from the holder library each time the dialog is shown.
            // Index 0 is the literal entry "null", which stands for no holder, so library holder i
            // sits at index i + 1. An unknown holder name on the tool leaves entry 0 selected, and
            // any exception is shown as an error box.
            try
            {
                HolderLibraryData holderData = new HolderLibraryData();
                holderData.LoadData();
                holderNames.Clear();
                holderNames.Add("null");
                holderNames.AddRange(holderData.Holders.Select(h => h.HolderName));
                // 设置到枚举控件
                enumHolderName.GetProperties().SetEnumMembers("Value", holderNames.ToArray());
                // Entry 0 is selected first, so a missing or unmatched holder name ends on no
                // holder.
                enumHolderName.GetProperties().SetEnum("Value", 0); // 默认选中null
                // 如果当前刀具有HolderName，则匹配选中
                if (tool?.HolderName != null)
                {
                    int matchIndex = holderNames.IndexOf(tool.HolderName);
                    if (matchIndex >= 0)
                    {
                        enumHolderName.GetProperties().SetEnum("Value", matchIndex);
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Warning, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Only forwards to SetDataToControls.
        /// </summary>
        private void LoadDataToControl()
        {
            SetDataToControls();
        }

        /// <summary>
        /// Shows or hides the shank group and its label together, and refreshes the legend picture
        /// when the shank becomes visible.
        /// </summary>
        private void UpdateShankUIView(bool isDefineShank)
        {
            // 直接显示/隐藏Group控件
            groupShank.GetProperties().SetLogical("Show", isDefineShank);
            // 控制labelShank显示/隐藏
            labelShank.GetProperties().SetLogical("Show", isDefineShank);
            if (isDefineShank)
            {
                labelShank.GetProperties().SetLogical("Show", true);
                ShowLegend();
            }
            else 
            {
                labelShank.GetProperties().SetLogical("Show", false);
            }
        }

        /// <summary>
        /// Holder names in dropdown order, with the "null" entry at index 0. Its indices must match
        /// the members of enumHolderName, because GetDataFromControls maps the selected index back
        /// through this list.
        /// </summary>
        List<string> holderNames = new List<string>();

        /// <summary>
        /// Set while a linked dimension is being recalculated, so the drill and spherical handlers
        /// do not re-enter each other.
        /// </summary>
        private bool _isCalculating = false;

        /// <summary>
        /// Binds every block by its ID. Each cast fixes the block's kind, so an ID that names a
        /// block of another kind throws here. LoadBaseData runs last because it needs enumToolType
        /// to be bound.
        /// </summary>
        public override void initialize_cb()
        {
            // 获取控件
            stringName = (StringBlock)(theDialog.TopBlock.FindBlock("stringName"));

            enumToolType = (Enumeration)(theDialog.TopBlock.FindBlock("enumToolType"));

            tabControl = (TabControl)(theDialog.TopBlock.FindBlock("tabControl"));

            tabPage = (Group)(theDialog.TopBlock.FindBlock("tabPage"));

            labelImage = (Label)(theDialog.TopBlock.FindBlock("labelImage"));

            groupDimensions = (Group)(theDialog.TopBlock.FindBlock("groupDimensions"));

            doubleDiameter = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleDiameter"));

            doubleNeckDiameter = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleNeckDiameter"));

            doubleInsertAngle = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleInsertAngle"));

            doubleBellAngle = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleBellAngle"));

            doubleBellDiameter = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleBellDiameter"));

            doubleLowerRadius = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleLowerRadius"));

            doubleUpRadius = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleUpRadius"));

            doubleChamferLength = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleChamferLength"));

            doubleChamferAngle = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleChamferAngle"));

            doubleTipAngle = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleTipAngle"));

            doubleTipDiameter = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleTipDiameter"));

            doubleTipLength = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleTipLength"));

            doubleTaperAngle = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleTaperAngle"));

            doubleTaperDiameterDistance = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleTaperDiameterDistance"));

            doublePointAngle = (DoubleBlock)(theDialog.TopBlock.FindBlock("doublePointAngle"));

            doublePointLength = (DoubleBlock)(theDialog.TopBlock.FindBlock("doublePointLength"));

            doubleCornerRadius = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleCornerRadius"));

            doubleLength = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleLength"));

            doubleFluteLength = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleFluteLength"));

            integerFlutes = (IntegerBlock)(theDialog.TopBlock.FindBlock("integerFlutes"));

            doublePitch = (DoubleBlock)(theDialog.TopBlock.FindBlock("doublePitch"));

            enumThreadType = (Enumeration)(theDialog.TopBlock.FindBlock("enumThreadType"));

            groupNumbers = (Group)(theDialog.TopBlock.FindBlock("groupNumbers"));

            integerToolNumber = (IntegerBlock)(theDialog.TopBlock.FindBlock("integerToolNumber"));

            integerAdjustRegister = (IntegerBlock)(theDialog.TopBlock.FindBlock("integerAdjustRegister"));

            integerCutcomRegister = (IntegerBlock)(theDialog.TopBlock.FindBlock("integerCutcomRegister"));

            tabPage1 = (Group)(theDialog.TopBlock.FindBlock("tabPage1"));

            toggleDefineShank = (Toggle)(theDialog.TopBlock.FindBlock("toggleDefineShank"));

            labelShank = (Label)(theDialog.TopBlock.FindBlock("labelShank"));

            groupShank = (Group)(theDialog.TopBlock.FindBlock("groupShank"));

            doubleShankDiameter = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleShankDiameter"));

            doubleShankLength = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleShankLength"));

            doubleShankTaperLength = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleShankTaperLength"));

            groupHolder = (Group)(theDialog.TopBlock.FindBlock("groupHolder"));

            enumHolderName = (Enumeration)(theDialog.TopBlock.FindBlock("enumHolderName"));

            doubleOffset = (DoubleBlock)(theDialog.TopBlock.FindBlock("doubleOffset"));

            tabPage2 = (Group)(theDialog.TopBlock.FindBlock("tabPage2"));

            buttonCutting = (Button)(theDialog.TopBlock.FindBlock("buttonCutting"));

            LoadBaseData();
        }

        /// <summary>
        /// Dispatches on the block that changed. Blocks with empty branches need no immediate
        /// reaction and are only read at apply. Any exception is shown as an error box, and 0 is
        /// returned on every path.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == stringName)
                {
                    if (tool != null) { tool.ToolName = GetStringValue(stringName); }
                }
                else if (block == this.enumToolType) //类型
                {
                    // OnToolTypeChanged loads the new type's presets and refreshes the controls.
                    // The selection is then read again to set ToolType and tool.ToolType and to
                    // redraw the fields and legend.
                    OnToolTypeChanged(block);
                    int index = enumToolType.GetProperties().GetEnum("Value");
                    // 同步到工具对象
                    string toolTypeString = ToolTypes[index];
                    this.ToolType = (ToolTypeEnum)Enum.Parse(typeof(ToolTypeEnum), toolTypeString);
                    if(tool != null) { tool.ToolType = this.ToolType; }
                    ShowControl();
                    ShowLegend();
                }
                //调用球头铣刀计算
                else if (block == this.doubleDiameter)
                {
                    // The diameter feeds both linked calculations. Each handler returns at once
                    // unless the current type is its own, so at most one of them recalculates.
                    SphericalMill_ParameterChanged(block);
                    STD_DRILL_ParameterChanged(block);
                }
                else if (block == this.doubleLength)
                {
                }
                else if (block == this.doubleFluteLength)
                {
                    SphericalMill_ParameterChanged(block);
                }
                else if (block == this.integerFlutes)
                {
                }
                else if (block == this.doubleLowerRadius)
                {
                }
                else if (block == this.doubleUpRadius)
                {
                }
                else if (block == this.doubleTipAngle)
                {
                }
                else if (block == this.doubleTaperAngle)
                {
                }
                else if (block == this.doublePitch)
                {
                }
                else if (block == this.doubleChamferLength)
                {
                }
                else if (block == this.doubleChamferAngle)
                {
                }
                //调用球头铣刀计算
                else if (block == this.doubleNeckDiameter)
                {
                    SphericalMill_ParameterChanged(block);
                }
                //调用标准钻头计算
                else if (block == this.doublePointAngle)
                {
                    STD_DRILL_ParameterChanged(block);
                }
                // 调用标准钻头计算
                else if (block == this.doublePointLength)
                {
                    STD_DRILL_ParameterChanged(block);
                }
                else if (block == this.doubleCornerRadius)
                {
                }
                else if (block == this.doubleTaperDiameterDistance)
                {
                }
                else if (block == this.doubleTipDiameter)
                {
                }
                else if (block == this.doubleTipLength)
                {
                }
                else if (block == this.doubleInsertAngle)
                {
                }
                else if (block == this.integerToolNumber)
                {
                }
                else if (block == this.integerAdjustRegister)
                {
                }
                else if (block == this.integerCutcomRegister)
                {
                }
                else if (block == this.toggleDefineShank)
                {
                    // Visibility follows the toggle immediately, and the shank values are checked
                    // only when the shank is switched on.
                    var isDefineShank = this.toggleDefineShank.GetProperties().GetLogical("Value");
                    UpdateShankUIView(isDefineShank);
                    // 如果设置了进行自动的验证
                    if (isDefineShank)
                    {
                        ValidateShankControls();
                    }
                }
                else if (block == this.doubleShankDiameter)
                {
                    ValidateShankControls();
                }
                else if (block == this.doubleShankLength)
                {
                    ValidateShankControls();
                }
                else if (block == this.doubleShankTaperLength)
                {
                    ValidateShankControls();
                }
                else if (block == this.doubleBellAngle)
                {
                }
                else if (block == this.doubleBellDiameter)
                {
                }
                else if (block == this.doubleOffset)
                {
                    // A negative offset is replaced with 0 after the warning, so −5 becomes 0 in
                    // the control before apply reads it.
                    double value = doubleOffset.Value;
                    if(value < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXMessageBox.DialogType.Warning, ToolLibraryRes.The_offset_cannot_be_less_than_0);
                        doubleOffset.Value = 0;
                    }
                }
                else if (block == this.buttonCutting)
                {
                    OpenCuttingParametersDialog();
                }

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Passes this dialog's tool reference to the cutting-parameters dialog and shows that
        /// dialog. A failure to open it is shown as an error box.
        /// </summary>
        private void OpenCuttingParametersDialog()
        {
            try
            {
                var dialog = new CuttingParametersDialog();
                dialog.TargetTool = this.tool; // 传递当前tool对象
                dialog.Show();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Sets the new type on tool and loads that type's preset values into tool. It then updates
        /// the visible fields, the legend and every control from tool. Presets overwrite only the
        /// fields they name, so a MILL chosen after a CHAMFER_MILL keeps the chamfer length and
        /// angle already in tool, and a type outside the switch keeps all earlier values.
        /// </summary>
        private void OnToolTypeChanged(UIBlock block)
        {
            var Index = this.enumToolType.GetProperties().GetEnum("Value");
            // The dropdown index maps to an enum name through ToolTypes, and Enum.Parse turns the
            // name back into the value.
            ToolTypeEnum toolTypeEnum = (ToolTypeEnum)Enum.Parse(typeof(ToolTypeEnum), ToolTypes[Index]);
            tool.ToolType = toolTypeEnum;
            switch (toolTypeEnum)
            {
                case ToolTypeEnum.MILL:
                    Mill();
                    break;
                case ToolTypeEnum.ROUND_NOSE_MILL:
                    RoundNoseMill();
                    break;
                case ToolTypeEnum.CHAMFER_MILL:
                    ChamferMill();
                    break;
                case ToolTypeEnum.BALL_MILL:
                    BallMill();
                    break;
                case ToolTypeEnum.SPHERICAL_MILL:
                    SphericalMill();
                    break;
                case ToolTypeEnum.T_CUTTER:
                    Tcutter();
                    break;
                case ToolTypeEnum.STD_DRILL:
                    StdDrill();
                    break;
                case ToolTypeEnum.SPOT_DRILL:
                    SpotDrill();
                    break;
                case ToolTypeEnum.REAMER:
                    Reamer();
                    break;
            }
            ToolType = toolTypeEnum;
            ShowControl();
            ShowLegend();
            SetDataToControls();
        }


        #region  设置类型亦或参数
        /// <summary>
        /// The MILL preset leaves the lower radius and the tip and taper angles as they were. With
        /// no angles set, apply rejects a lower radius above 15 for this diameter.
        /// </summary>
        void Mill()
        {
            tool.Diameter = 30.0;
            tool.Length = 75.0;
            tool.FluteLength = 50.0;
            tool.Flutes = 2;
            tool.ShankDiameter = 45.0;
            tool.ShankLength = 75.0;
            tool.ShankTaperLength = 18.75;
        }

        /// <summary>
        /// Sets both angles to 0, so the preset passes the round-nose rules: a lower radius of 2
        /// against a limit of 10 / 2 = 5.
        /// </summary>
        void RoundNoseMill()
        {
            tool.Diameter = 10.0;
            tool.LowerRadius = 2.0;
            tool.Length = 75.0;
            tool.FluteLength = 50.0;
            tool.Flutes = 2;
            tool.TipAngle = 0;
            tool.TaperAngle = 0;
            tool.ShankDiameter = 45.0;
            tool.ShankLength = 75.0;
            tool.ShankTaperLength = 18.75;
        }

        /// <summary>
        /// At 45° the chamfer-length limit is 30 / (2 · tan 45°) = 15, and the width left at the
        /// bottom is 30 − 2 · 6 = 18, which allows a lower radius up to 9.
        /// </summary>
        public void ChamferMill()
        {
            tool.Diameter = 30.0;
            tool.ChamferLength = 6.0;
            tool.ChamferAngle = 45.0;
            tool.Length = 75.0;
            tool.FluteLength = 50.0;
            tool.Flutes = 2;
            tool.ShankDiameter = 50.0;
            tool.ShankLength = 75.0;
            tool.ShankTaperLength = 25;
        }

        /// <summary>
        /// The preset flute length 50 exceeds the ball radius 15. The taper angle keeps its earlier
        /// value.
        /// </summary>
        public void BallMill()
        {
            tool.Diameter = 30.0;
            tool.Length = 75.0;
            tool.FluteLength = 50.0;
            tool.Flutes = 2;
            tool.ShankDiameter = 45.0;
            tool.ShankLength = 75.0;
            tool.ShankTaperLength = 18.75;
        }

        /// <summary>
        /// The preset values lie on the sphere relation: diameter 20 and neck 12 give a flute
        /// length of 10 + 8 = 18.
        /// </summary>
        public void SphericalMill()
        {
            tool.Diameter = 20.0;
            tool.NeckDiameter = 12.0;
            tool.Length = 50.0;
            tool.FluteLength = 18.0;
            tool.Flutes = 2;
            tool.ShankDiameter = 30.0;
            tool.ShankLength = 75.0;
            tool.ShankTaperLength = 25.0;
        }

        /// <summary>
        /// The lower and upper radii are not set here and keep their earlier values. For these
        /// dimensions the upper radius may reach (25 − 9.5) / 2 = 7.75.
        /// </summary>
        public void Tcutter()
        {
            tool.Diameter = 25.0;
            tool.NeckDiameter = 9.5;
            tool.Length = 25.0;
            tool.FluteLength = 13.0;
            tool.Flutes = 4;
            tool.ShankDiameter = 19;
            tool.ShankLength = 50.0;
            tool.ShankTaperLength = 9.5;
        }

        /// <summary>
        /// A point length of 2.403 matches 4 / tan 59°, the value CalculatePointLength gives for
        /// diameter 8 and 118°.
        /// </summary>
        public void StdDrill()
        {
            tool.Diameter = 8.0;
            tool.PointAngle = 118.0;
            tool.PointLength = 2.403;
            tool.Length = 80.0;
            tool.FluteLength = 35.0;
            tool.Flutes = 2;
            tool.ShankDiameter = 12;
            tool.ShankLength = 80;
            tool.ShankTaperLength = 20;
        }

        /// <summary>
        /// A point length of 5 matches 5 / tan 45° for diameter 10 and 90°. The flute length is not
        /// set and keeps its earlier value.
        /// </summary>
        public void SpotDrill()
        {
            tool.Diameter = 10.0;
            tool.PointAngle = 90.0;
            tool.PointLength = 5.0;
            tool.Length = 100;
            tool.Flutes = 2;
            tool.ShankDiameter = 15;
            tool.ShankLength = 100;
            tool.ShankTaperLength = 25;
        }

        /// <summary>
        /// A tip length of 1 lies between 0 and the flute length 30, and the neck 8 is below the
        /// diameter 10, so the preset passes the reamer rules.
        /// </summary>
        public void Reamer()
        {
            tool.Diameter = 10.0;
            tool.NeckDiameter = 8.0;
            tool.TipLength = 1.0;
            tool.Length = 100;
            tool.FluteLength = 30.0;
            tool.Flutes = 2;
            tool.ShankDiameter = 15;
            tool.ShankLength = 100;
            tool.ShankTaperLength = 25;
        }
        #endregion


        /// <summary>
        /// First resets the fields common to all nine types: diameter, length, flutes and flute
        /// length on, every other dimension off. It then turns on the extra fields of the current
        /// type. The reset must come first, or fields of the previous type would stay visible. A
        /// type outside these cases leaves visibility unchanged.
        /// </summary>
        private void ShowControl()
        {
            // 常规显示逻辑
            switch (ToolType)
            {
                case ToolTypeEnum.MILL:
                case ToolTypeEnum.ROUND_NOSE_MILL:
                case ToolTypeEnum.CHAMFER_MILL:
                case ToolTypeEnum.BALL_MILL:
                case ToolTypeEnum.SPHERICAL_MILL:
                case ToolTypeEnum.T_CUTTER:
                case ToolTypeEnum.STD_DRILL:
                case ToolTypeEnum.SPOT_DRILL:
                case ToolTypeEnum.REAMER:
                    doubleDiameter.GetProperties().SetLogical("Show", true);
                    doubleLength.GetProperties().SetLogical("Show", true);
                    integerFlutes.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", true);
                    doublePitch.GetProperties().SetLogical("Show", false);
                    doubleNeckDiameter.GetProperties().SetLogical("Show", false);
                    doubleInsertAngle.GetProperties().SetLogical("Show", false);
                    doubleBellAngle.GetProperties().SetLogical("Show", false);
                    doubleBellDiameter.GetProperties().SetLogical("Show", false);
                    doubleLowerRadius.GetProperties().SetLogical("Show", false);
                    doubleUpRadius.GetProperties().SetLogical("Show", false);
                    doubleChamferLength.GetProperties().SetLogical("Show", false);
                    doubleChamferAngle.GetProperties().SetLogical("Show", false);
                    doubleTipAngle.GetProperties().SetLogical("Show", false);
                    doubleTipDiameter.GetProperties().SetLogical("Show", false);
                    doubleTipLength.GetProperties().SetLogical("Show", false);
                    doubleTaperAngle.GetProperties().SetLogical("Show", false);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", false);
                    doublePointAngle.GetProperties().SetLogical("Show", false);
                    doublePointLength.GetProperties().SetLogical("Show", false);
                    doubleCornerRadius.GetProperties().SetLogical("Show", false);
                    enumThreadType.GetProperties().SetLogical("Show", false);
                    break;
            }
            switch (ToolType)
            {
                case ToolTypeEnum.MILL:
                case ToolTypeEnum.ROUND_NOSE_MILL:
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleTipAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.CHAMFER_MILL:
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleChamferLength.GetProperties().SetLogical("Show", true);
                    doubleChamferAngle.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.BALL_MILL:
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.SPHERICAL_MILL:
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.T_CUTTER:
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleUpRadius.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.STD_DRILL:
                    doublePointAngle.GetProperties().SetLogical("Show", true);
                    doublePointLength.GetProperties().SetLogical("Show", true);
                    doubleCornerRadius.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.SPOT_DRILL:
                    doublePointAngle.GetProperties().SetLogical("Show", true);
                    doublePointLength.GetProperties().SetLogical("Show", true);
                    // The spot drill hides the flute length, which the common reset had turned on.
                    doubleFluteLength.GetProperties().SetLogical("Show", false);
                    break;
                case ToolTypeEnum.REAMER:
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleTipLength.GetProperties().SetLogical("Show", true);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", true);
                    break;
            }
        }

        /// <summary>
        /// Picks the legend picture by type. MILL and ROUND_NOSE_MILL share one picture, and any
        /// other type keeps the current picture.
        /// </summary>
        private void ShowLegend()
        {
            switch (ToolType)
            {
                case ToolTypeEnum.MILL:
                case ToolTypeEnum.ROUND_NOSE_MILL:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Mill_Legend");
                    break;
                case ToolTypeEnum.CHAMFER_MILL:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Chamfer_Mill_Legend");
                    break;
                case ToolTypeEnum.BALL_MILL:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Ball_Mill_Legend");
                    break;
                case ToolTypeEnum.SPHERICAL_MILL:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Spherical_Mill_Legend");
                    break;
                case ToolTypeEnum.T_CUTTER:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_T_Cutter_Legend");
                    break;
                case ToolTypeEnum.STD_DRILL:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Std_Drill_Legend");
                    break;
                case ToolTypeEnum.SPOT_DRILL:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Spot_Drill_Legend");
                    break;
                case ToolTypeEnum.REAMER:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Remamer_Legend");
                    break;
            }
        }

        #region 数据转换相关方法
        /// <summary>
        /// Copies every control into tool, visible or not, so hidden fields carry whatever their
        /// controls last held. The int cast truncates the tip angle to a whole number, so 12.7 is
        /// stored as 12. A holder selection outside holderNames leaves HolderName untouched.
        /// </summary>
        private void GetDataFromControls()
        {
            tool.ToolName = GetStringValue(stringName);
            tool.ToolType = ToolType;
            tool.Diameter = GetDoubleValue(doubleDiameter);
            tool.Length = GetDoubleValue(doubleLength);
            tool.FluteLength = GetDoubleValue(doubleFluteLength);
            tool.Flutes = GetIntegerValue(integerFlutes);
            tool.LowerRadius = GetDoubleValue(doubleLowerRadius);
            tool.UpRadius = GetDoubleValue(doubleUpRadius);
            tool.TipAngle = (int)GetDoubleValue(doubleTipAngle);
            tool.TaperAngle = GetDoubleValue(doubleTaperAngle);
            tool.Pitch = GetDoubleValue(doublePitch);
            tool.ChamferLength = GetDoubleValue(doubleChamferLength);
            tool.ChamferAngle = GetDoubleValue(doubleChamferAngle);
            tool.NeckDiameter = GetDoubleValue(doubleNeckDiameter);
            tool.PointAngle = GetDoubleValue(doublePointAngle);
            tool.PointLength = GetDoubleValue(doublePointLength);
            tool.CornerRadius = GetDoubleValue(doubleCornerRadius);
            tool.TaperDiameterDistance = GetDoubleValue(doubleTaperDiameterDistance);
            tool.TipDiameter = GetDoubleValue(doubleTipDiameter);
            tool.TipLength = GetDoubleValue(doubleTipLength);
            tool.InsertAngle = GetDoubleValue(doubleInsertAngle);
            tool.BellAngle = GetDoubleValue(doubleBellAngle);
            // The bell-diameter control is stored in BackInsertLength, and SetDataToControls reads
            // it back the same way.
            tool.BackInsertLength = GetDoubleValue(doubleBellDiameter);
            tool.ToolNumber = GetIntegerValue(integerToolNumber);
            tool.AdjustRegister = GetIntegerValue(integerAdjustRegister);
            tool.CutcomRegister = GetIntegerValue(integerCutcomRegister);
            tool.ShankDiameter = GetDoubleValue(doubleShankDiameter);
            tool.ShankLength = GetDoubleValue(doubleShankLength);
            tool.ShankTaperLength = GetDoubleValue(doubleShankTaperLength);
            tool.DefineShank = GetBooleanValue(toggleDefineShank);
            tool.Offset = GetDoubleValue(doubleOffset);
            // The holder index is mapped back through holderNames, and index 0, the "null" entry,
            // clears HolderName.
            int selectIndex = enumHolderName.GetProperties().GetEnum("Value");
            if (selectIndex >= 0 && selectIndex < holderNames.Count)
            {
                string selectHolder = holderNames[selectIndex];
                tool.HolderName = selectHolder == "null" ? null : selectHolder; 
            }
            tool.ToolType = ToolType;
        }

        /// <summary>
        /// Writes every member of tool into its control, showing a null name as empty text. It then
        /// shows or hides the shank views from DefineShank and selects the tool's type in the
        /// dropdown. The holder selection is left to LoadHolderData.
        /// </summary>
        private void SetDataToControls()
        {
            SetStringValue(stringName, tool.ToolName ?? "");
            SetDoubleValue(doubleDiameter, tool.Diameter);
            SetDoubleValue(doubleLength, tool.Length);
            SetDoubleValue(doubleFluteLength, tool.FluteLength);
            SetIntegerValue(this.integerFlutes, tool.Flutes);
            SetDoubleValue(doubleLowerRadius, tool.LowerRadius);
            SetDoubleValue(doubleUpRadius, tool.UpRadius);
            SetDoubleValue(doubleTipAngle, tool.TipAngle);
            SetDoubleValue(doubleTaperAngle, tool.TaperAngle);
            SetDoubleValue(doublePitch, tool.Pitch);
            SetDoubleValue(doubleChamferLength, tool.ChamferLength);
            SetDoubleValue(doubleChamferAngle, tool.ChamferAngle);
            SetDoubleValue(doubleNeckDiameter, tool.NeckDiameter);
            SetDoubleValue(doublePointAngle, tool.PointAngle);
            SetDoubleValue(doublePointLength, tool.PointLength);
            SetDoubleValue(doubleCornerRadius, tool.CornerRadius);
            SetDoubleValue(doubleTaperDiameterDistance, tool.TaperDiameterDistance);
            SetDoubleValue(doubleTipDiameter, tool.TipDiameter);
            SetDoubleValue(doubleTipLength, tool.TipLength);
            SetDoubleValue(doubleInsertAngle, tool.InsertAngle);
            SetDoubleValue(doubleBellAngle, tool.BellAngle);
            SetDoubleValue(doubleBellDiameter, tool.BackInsertLength);
            SetIntegerValue(integerToolNumber, tool.ToolNumber);
            SetIntegerValue(integerAdjustRegister, tool.AdjustRegister);
            SetIntegerValue(integerCutcomRegister, tool.CutcomRegister);
            SetDoubleValue(doubleShankDiameter, tool.ShankDiameter);
            SetDoubleValue(doubleShankLength, tool.ShankLength);
            SetDoubleValue(doubleShankTaperLength, tool.ShankTaperLength);
            SetBooleanValue(toggleDefineShank, tool.DefineShank);
            SetDoubleValue(doubleOffset, tool.Offset);
            UpdateShankUIView(tool.DefineShank);
            // A type whose name is not in ToolTypes leaves the dropdown selection unchanged.
            int index = ToolTypes.IndexOf(tool.ToolType.ToString());
            if(index >= 0) { enumToolType.GetProperties().SetEnum("Value", index); }
        }

        #endregion

        #region 私有辅助方法
        /// <summary>
        /// Each getter returns an empty or zero default when the control is null or reading throws.
        /// A missing control therefore reads as 0 and fails the positive-value checks at apply. The
        /// setters ignore such failures without any message.
        /// </summary>
        private string GetStringValue(StringBlock control)
        {
            try { return (control as UIBlock)?.GetProperties()?.GetString("Value") ?? ""; }
            catch (Exception) { return ""; }
        }

        private void SetStringValue(StringBlock control, string value)
        {
            try { (control as UIBlock)?.GetProperties()?.SetString("Value", value ?? ""); }
            catch (Exception) { }
        }

        /// <summary>
        /// Reads the value through the block's property list rather than the typed Value member
        /// used by the linked-dimension handlers, with 0.0 as the fallback.
        /// </summary>
        private double GetDoubleValue(DoubleBlock control)
        {
            try { return (control as UIBlock)?.GetProperties()?.GetDouble("Value") ?? 0.0; }
            catch (Exception) { return 0.0; }
        }

        private void SetDoubleValue(DoubleBlock control, double value)
        {
            try { (control as UIBlock)?.GetProperties()?.SetDouble("Value", value); }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns 0 as the fallback, which the flute-count check at apply rejects.
        /// </summary>
        private int GetIntegerValue(IntegerBlock control)
        {
            try { return (control as UIBlock)?.GetProperties()?.GetInteger("Value") ?? 0; }
            catch (Exception) { return 0; }
        }

        private void SetIntegerValue(IntegerBlock control, int value)
        {
            try { (control as UIBlock)?.GetProperties()?.SetInteger("Value", value); }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns false as the fallback, which makes ValidateShankParameters accept any shank
        /// values.
        /// </summary>
        private bool GetBooleanValue(Toggle control)
        {
            try { return (control as UIBlock)?.GetProperties()?.GetLogical("Value") ?? false; }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// Only sets the toggle's value; SetDataToControls updates the shank visibility separately
        /// afterwards.
        /// </summary>
        private void SetBooleanValue(Toggle control, bool value)
        {
            try { (control as UIBlock)?.GetProperties()?.SetLogical("Value", value); }
            catch (Exception) { }
        }
        #endregion


    }
}
