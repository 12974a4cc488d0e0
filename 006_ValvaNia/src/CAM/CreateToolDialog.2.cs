/*
 * Drives a dialog that edits one cutting-tool record, the object held in the tool property.
 * initialize_cb binds every widget by name and fills the tool-type and stepover choices.
 * dialogShown_cb shows the fields for the current type, loads holder names and pushes the tool's
 * values into the widgets through Set. While the dialog is open, update_cb reacts to single widget
 * changes: it swaps in preset dimensions when the type changes and keeps linked dimensions
 * consistent. apply_cb pulls every widget back into tool through Get and runs general, then
 * type-specific, geometry checks. It refuses the apply with a warning at the first broken rule.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Base;
using GalnoZo.CAM;
using GalnoZo;

namespace ValvaNia.CAM
{
    /// <summary>
    /// The dialog class holds the widget handles, the tool being edited, and the lookup lists that
    /// turn dialog enumeration indices back into enum values. The tool object has to be assigned
    /// before the dialog is shown, because Set, Get and the preset methods read and write it
    /// directly.
    /// </summary>
    public class CreateToolDialog : DialogBase
    {
        /// <summary>
        /// Names of ToolTypeEnum values, in the order Enum.GetValues returned them, filled by
        /// OnToolTypeEnum. Position i here is item i of enumToolType, so a GetEnum index is turned
        /// back into a type by reading this list at that index and parsing the name.
        /// </summary>
        private List<string> _toolTypeEnumList;
        /// <summary>
        /// Same index-to-name mapping for StepoverTypeEnum. All five stepover enumerations share
        /// it, because each of them receives the identical member list in OnToolTypeEnum.
        /// </summary>
        private List<string> _stepoverTypeEnumList;
        /// <summary>
        /// Holder choices shown in enumHolderName. Entry 0 is the literal "null" placeholder, which
        /// Get turns into a null HolderName; the rest are holder names in library order, so a
        /// dialog index is also an index into this list.
        /// </summary>
        private List<string> _holderNameList;

        /// <summary>
        /// Widget handles. Each is bound in initialize_cb by looking up the block whose name equals
        /// the field name, so they are all null before that callback and no handler may touch them
        /// earlier.
        /// </summary>
        private NXOpen.BlockStyler.StringBlock stringName;
        private NXOpen.BlockStyler.Enumeration enumToolType;
        private NXOpen.BlockStyler.TabControl tabControl;
        private NXOpen.BlockStyler.Group tabPage;
        private NXOpen.BlockStyler.Label labelImage;
        private NXOpen.BlockStyler.Group groupDimensions;
        private NXOpen.BlockStyler.DoubleBlock doubleDiameter;
        private NXOpen.BlockStyler.DoubleBlock doubleNeckDiameter;
        private NXOpen.BlockStyler.DoubleBlock doubleInsertAngle;
        private NXOpen.BlockStyler.DoubleBlock doubleBellAngle;
        private NXOpen.BlockStyler.DoubleBlock doubleBellDiameter;
        private NXOpen.BlockStyler.DoubleBlock doubleLowerRadius;
        private NXOpen.BlockStyler.DoubleBlock doubleUpRadius;
        private NXOpen.BlockStyler.DoubleBlock doubleChamferLength;
        private NXOpen.BlockStyler.DoubleBlock doubleChamferAngle;
        private NXOpen.BlockStyler.DoubleBlock doubleTipAngle;
        private NXOpen.BlockStyler.DoubleBlock doubleTipDiameter;
        private NXOpen.BlockStyler.DoubleBlock doubleTipLength;
        private NXOpen.BlockStyler.DoubleBlock doubleTaperAngle;
        private NXOpen.BlockStyler.DoubleBlock doubleTaperDiameterDistance;
        private NXOpen.BlockStyler.DoubleBlock doublePointAngle;
        private NXOpen.BlockStyler.DoubleBlock doublePointLength;
        private NXOpen.BlockStyler.DoubleBlock doubleCornerRadius;
        private NXOpen.BlockStyler.DoubleBlock doubleLength;
        private NXOpen.BlockStyler.DoubleBlock doubleFluteLength;
        private NXOpen.BlockStyler.IntegerBlock integerFlutes;
        private NXOpen.BlockStyler.DoubleBlock doublePitch;
        private NXOpen.BlockStyler.Enumeration enumThreadType;
        private NXOpen.BlockStyler.Group groupNumbers;
        private NXOpen.BlockStyler.IntegerBlock integerToolNumber;
        private NXOpen.BlockStyler.IntegerBlock integerAdjustRegister;
        private NXOpen.BlockStyler.IntegerBlock integerCutcomRegister;
        private NXOpen.BlockStyler.Group tabPage1;
        private NXOpen.BlockStyler.Toggle toggleDefineShank;
        private NXOpen.BlockStyler.Label labelShank;
        private NXOpen.BlockStyler.Group groupShank;
        private NXOpen.BlockStyler.DoubleBlock doubleShankDiameter;
        private NXOpen.BlockStyler.DoubleBlock doubleShankLength;
        private NXOpen.BlockStyler.DoubleBlock doubleShankTaperLength;
        private NXOpen.BlockStyler.Group groupHolder;
        private NXOpen.BlockStyler.Enumeration enumHolderName;
        private NXOpen.BlockStyler.DoubleBlock doubleOffset;
        private NXOpen.BlockStyler.Group tabPage2;
        private NXOpen.BlockStyler.Group RoughGroup;
        private NXOpen.BlockStyler.IntegerBlock integerRoughSpeed;
        private NXOpen.BlockStyler.IntegerBlock integerRoughFeed;
        private NXOpen.BlockStyler.DoubleBlock doubleRoughDepth;
        private NXOpen.BlockStyler.Table table;
        private NXOpen.BlockStyler.Label labelRoughStepover;
        private NXOpen.BlockStyler.DoubleBlock doubleRoughMaxValue;
        private NXOpen.BlockStyler.Enumeration enumRoughStepover;
        private NXOpen.BlockStyler.Group groupSemiFinishContour;
        private NXOpen.BlockStyler.IntegerBlock integerSemiFinishContourSpeed;
        private NXOpen.BlockStyler.IntegerBlock integerSemiFinishContourFeed;
        private NXOpen.BlockStyler.DoubleBlock doubleSemiFinishContourDepth;
        private NXOpen.BlockStyler.Table table1;
        private NXOpen.BlockStyler.Label labelSemiFinishContourStepover;
        private NXOpen.BlockStyler.DoubleBlock doubleSemiFinishContourMaxValue;
        private NXOpen.BlockStyler.Enumeration enumSemiFinishContourStepover;
        private NXOpen.BlockStyler.Group groupSemiFinishPlanar;
        private NXOpen.BlockStyler.IntegerBlock integerSemiFinishPlanarSpeed;
        private NXOpen.BlockStyler.IntegerBlock integerSemiFinishPlanarFeed;
        private NXOpen.BlockStyler.DoubleBlock doubleSemiFinishPlanarDepth;
        private NXOpen.BlockStyler.Table table11;
        private NXOpen.BlockStyler.Label labelSemiFinishPlanarStepover;
        private NXOpen.BlockStyler.DoubleBlock doubleSemiFinishPlanarStepover;
        private NXOpen.BlockStyler.Enumeration enumSemiFinishPlanarStepover;
        private NXOpen.BlockStyler.Group groupFinishContour;
        private NXOpen.BlockStyler.IntegerBlock integerSpeedFinishContour;
        private NXOpen.BlockStyler.IntegerBlock integerFinishContourFeed;
        private NXOpen.BlockStyler.DoubleBlock doubleFinishContourDepth;
        private NXOpen.BlockStyler.Table table12;
        private NXOpen.BlockStyler.Label labelFinishContourStepover;
        private NXOpen.BlockStyler.DoubleBlock doubleFinishContourStepover;
        private NXOpen.BlockStyler.Enumeration enumFinishContourStepover;
        private NXOpen.BlockStyler.Group groupFinishPlanar;
        private NXOpen.BlockStyler.IntegerBlock integerFinishPlanarSpeed;
        private NXOpen.BlockStyler.IntegerBlock integerFinishPlanarFeed;
        private NXOpen.BlockStyler.DoubleBlock doubleFinishPlanarDepth;
        private NXOpen.BlockStyler.Table table13;
        private NXOpen.BlockStyler.Label labelFinishPlanarStepover;
        private NXOpen.BlockStyler.DoubleBlock doubleFinishPlanarStepover;
        private NXOpen.BlockStyler.Enumeration enumFinishPlanarStepover;
        /// <summary>
        /// True while DoubleDiameter_Changed or UpdatePointAngleFromDiameterOrPointLength is
        /// writing derived values. Both check it on entry and return at once, so a value written by
        /// one of them that comes back through update_cb cannot restart the recompute. Both clear
        /// it in a finally block, so an exception cannot leave it set.
        /// </summary>
        private bool isUpdating;

        /// <summary>
        /// The record being edited. Set copies it into the widgets, Get copies the widgets back
        /// into it, and the preset methods overwrite its dimensions when the type changes.
        /// </summary>
        public Tool tool { get; set; }
        /// <summary>
        /// Tool type as the dialog currently sees it. It decides field visibility, the legend
        /// image, and which of the two recompute handlers reacts. It is kept in step with
        /// tool.ToolType whenever the type enumeration changes.
        /// </summary>
        public ToolTypeEnum ToolType { get; set; }
        public StepoverTypeEnum StepoverType { get; set; }

        /// <summary>
        /// Dialog layout bytes handed to DialogBase, taken from the embedded resources.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateToolDialog;
        /// <summary>
        /// Resource manager of the tool library strings, handed to DialogBase.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource => ToolLibraryRes.ResourceManager;

        /// <summary>
        /// Fills the tool-type and stepover enumerations from their enums. For each enum value, a
        /// display name goes to the widget and the value's name goes to the lookup list at the same
        /// position; that shared position is what lets later code map a selected index back to an
        /// enum value. The lists are appended to, not cleared, and the method is called from
        /// initialize_cb after the widgets are bound.
        /// </summary>
        private void OnToolTypeEnum()
        {
            var type = typeof(ToolTypeEnum);

            var listEnum = Enum.GetValues(type);
            List<string> dispNameList = new List<string>();
            List<string> imageList = new List<string>();
            foreach (var value in listEnum)
            {
                // The shown text comes from the enum field through PubClass.GetItemDispName, so it
                // can differ from the enum name stored in _toolTypeEnumList; only the stored name
                // is ever parsed back.
                var dispName = PubClass.GetItemDispName(type.GetField(value.ToString()));
                dispNameList.Add(dispName);
                _toolTypeEnumList.Add(value.ToString());
                // The icon name is built from the enum value name; for example, value Mill gives
                // "Mt_Mill.24". imageList grows in step with dispNameList, so icon i belongs to
                // item i.
                var image="Mt_"+value.ToString()+".24";
                imageList.Add(image);
            }
            // Display names and bitmaps are set as two parallel arrays of equal length, one entry
            // per enum value.
            enumToolType.GetProperties().SetEnumMembers("Value", dispNameList.ToArray());
            enumToolType.GetProperties().SetStrings("Bitmaps",imageList.ToArray());


            // The stepover display list is built once, and the same array is given to every
            // stepover enumeration below. That is why a single _stepoverTypeEnumList serves all
            // five of them.
            var type2 = typeof(StepoverTypeEnum);

            var listEnum2 = Enum.GetValues(type2);
            List<string> dispNameList2 = new List<string>();
            foreach (var value in listEnum2)
            {
                var dispName2 = PubClass.GetItemDispName(type2.GetField(value.ToString()));
                dispNameList2.Add(dispName2);
                _stepoverTypeEnumList.Add(value.ToString());
            }
            enumRoughStepover.GetProperties().SetEnumMembers("Value", dispNameList2.ToArray());
            enumSemiFinishContourStepover.GetProperties().SetEnumMembers("Value", dispNameList2.ToArray());
            enumSemiFinishPlanarStepover.GetProperties().SetEnumMembers("Value", dispNameList2.ToArray());
            enumFinishContourStepover.GetProperties().SetEnumMembers("Value", dispNameList2.ToArray());
            enumFinishPlanarStepover.GetProperties().SetEnumMembers("Value", dispNameList2.ToArray());
        }



        /// <summary>
        /// Copies all widgets into tool through Get, then validates. Each general rule shows one
        /// warning and returns 1 at its first failure, so the user sees only one problem at a time.
        /// The type-specific rules in ChecksParameter run only after all general rules pass. Any
        /// exception, whether from Get or from a check, is shown with its full text and also
        /// returns 1. Zero comes back when every check passes.
        /// </summary>
        public override int apply_cb()
        {
            try
            {
                Get();
                if (tool != null)
                {
                    if (string.IsNullOrEmpty(tool.ToolName))
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_tool_name_cannot_be_empty);
                        return 1;
                    }
                    // A widget that cannot be read comes back from GetDouble as 0, so a missing or
                    // unreadable diameter is refused here too.
                    if (tool.Diameter <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_diameter_of_the_cutting_tool_must_be_greater_than_0);
                        return 1;
                    }
                    if (tool.Length <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_tool_length_must_be_greater_than_0);
                        return 1;
                    }
                    if (tool.FluteLength <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_FluteLength_must_be_greater_than_0);
                        return 1;
                    }
                    // Flute length must be strictly shorter than overall length: Length 75 with
                    // FluteLength 75 is refused, while 74.9 passes.
                    if (tool.FluteLength >= tool.Length)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_FluteLength_must_be_less_than_Length);
                        return 1;
                    }
                    // The flute count must be at least 1.
                    if (tool.Flutes <= 0 || !int.TryParse(tool.Flutes.ToString(), out _))
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_number_of_tool_flutes_must_be_a_positive_integer);
                        return 1;
                    }
                    // Type-specific rules run last. By then the diameter, length and flute length
                    // are known to be positive, so the radius limits computed there start from a
                    // positive tool radius.
                    if (!ChecksParameter(tool))
                    {
                        return 1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Error_in_saving_data, NXOpen.NXMessageBox.DialogType.Error,
                    ex.ToString());
                return 1;
            }
        }

        /// <summary>
        /// Applies the rules for tool.ToolType, showing a warning and returning false at the first
        /// broken rule. Types not listed fall to the default branch and are refused as unsupported.
        /// The checks read only the tool object, so they see exactly what Get last copied from the
        /// widgets, including values of fields hidden for the current type.
        /// </summary>
        private bool ChecksParameter(Tool tool)
        {
            switch (tool.ToolType)
            {
                case ToolTypeEnum.Mill:
                    // A negative corner radius is refused before any of the radius limits below
                    // are computed.
                    if (tool.LowerRadius < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Lower_radius_cannot_be_negative);
                        return false;
                    }
                    // Tool radius; for example, diameter 30 gives 15. Every lower-radius limit in
                    // this case is expressed in terms of it.
                    double radius = tool.Diameter / 2;
                    // Plain end mill with no taper and no tip angle: the corner radius may not
                    // exceed the tool radius.
                    if (tool.TaperAngle == 0 && tool.TipAngle == 0)
                    {
                        if (tool.LowerRadius > radius)
                        {
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                                ToolLibraryRes.The_lower_radius_cannot_be_larger_than_the_radius);
                            return false;
                        }
                    }
                    else if (tool.TaperAngle > 0 && tool.TipAngle == 0)
                    {
                        // Positive taper without a tip angle: the limit is
                        // radius·cos(a)/(1−sin(a)). For example, radius 15 with taper 30° gives
                        // sin 0.5 and cos 0.866, so maxY = 15·0.866/0.5 ≈ 25.98, and a lower
                        // radius of 26 is refused.
                        double maxY;
                        double angleAbs = Math.Abs(tool.TaperAngle);
                        double angleRad = angleAbs * Math.PI / 180;
                        double sinA = Math.Sin(angleRad);
                        double cosA = Math.Cos(angleRad);
                        if (tool.TaperAngle > 0)
                        {
                            maxY = radius * cosA / (1 - sinA);
                        }
                        else
                        {
                            maxY = radius * cosA / (1 + sinA);
                        }
                        // The warning text is built here from maxY, formatted to two decimals,
                        // together with the taper angle, instead of coming from the resource
                        // strings.
                        if (tool.LowerRadius > maxY)
                        {
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                                $"下半径不能超过{maxY:F2}（与锥面冲突，锥角={tool.TaperAngle}°）");
                            return false;
                        }
                    }
                    else if (tool.TipAngle > 0 && tool.TaperAngle == 0)
                    {
                        // Tip angle without taper: the limit is radius/(1−sin(t)). Radius 15 with
                        // tip 30° gives 15/0.5 = 30. As the tip nears 90° the divisor nears 0 and
                        // the limit grows without bound; the range check further down refuses tip
                        // angles of 90 or more.
                        double tipRad = tool.TipAngle * Math.PI / 180;
                        double sinT = Math.Sin(tipRad);
                        double maxFromTip = radius / (1 - sinT);
                        if (tool.LowerRadius > maxFromTip)
                        {
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                                string.Format(ToolLibraryRes.Lower_radius_conflicts_with_tip_angle, maxFromTip.ToString("F2")));
                            return false;
                        }
                    }
                    else if (tool.TaperAngle != 0 && tool.TipAngle > 0)
                    {
                        // Both angles set: each limit is computed as in the single-angle branches,
                        // and the smaller one is enforced. Radius 15 with tip 30° and taper 30°
                        // gives a tip limit of 30 and a taper limit of ≈ 25.98, so any lower
                        // radius above 25.98 fails.
                        double tipRad = tool.TipAngle * Math.PI / 180;
                        double sinT = Math.Sin(tipRad);
                        double maxFromTip = radius / (1 - sinT);
                        double taperAngleAbs = Math.Abs(tool.TaperAngle);
                        double taperRad = taperAngleAbs * Math.PI / 180;
                        double sinTa = Math.Sin(taperRad);
                        double cosTa = Math.Cos(taperRad);
                        double maxFromTaper;
                        if (tool.TaperAngle > 0)
                        {
                            maxFromTaper = radius * cosTa / (1 - sinTa);
                        }
                        else
                        {
                            maxFromTaper = radius * cosTa / (1 + sinTa);
                        }
                        double requiredMax = Math.Min(maxFromTip, maxFromTaper);
                        if (tool.LowerRadius > requiredMax)
                        {
                            // As in the taper-only branch, the message is composed here from the
                            // limit and both angles.
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                                $"下半径不能超过{requiredMax:F2}（与尖角{tool.TipAngle}°和锥角{tool.TaperAngle}°冲突）");
                            return false;
                        }
                    }
                    // The angle range checks below come after the radius checks, which have
                    // already used these angles.
                    if (tool.TipAngle < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_TipAngle_cannot_be_negative);
                        return false;
                    }
                    // The tip angle must lie in [0, 90). It was filled from an int in Get, so it
                    // holds whole degrees.
                    if (tool.TipAngle >= 90)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_tipangle_shall_not_be_greater_than_or_equal_to_90_degrees);
                        return false;
                    }
                    // Taper and tip together must stay under 90°: taper 45 with tip 45 is refused,
                    // while taper 45 with tip 44 passes.
                    if (tool.TaperAngle + tool.TipAngle >= 90)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_cone_angle_including_the_top_cone_angle_must_be_less_than_90);
                        return false;
                    }
                    // Taper on its own must lie strictly between −90 and 90. A negative taper
                    // passes as long as the sum with the tip angle above stayed below 90.
                    if (tool.TaperAngle >= 90 || tool.TaperAngle <= -90)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Taper_angle_must_be_between);
                        return false;
                    }
                    break;
                case ToolTypeEnum.ChamferMill:
                    if (tool.LowerRadius < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Lower_radius_cannot_be_negative);
                        return false;
                    }
                    // A chamfer tool needs a real chamfer, so a length of 0 is refused along with
                    // negative lengths.
                    if (tool.ChamferLength <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_ChamferLength_must_be_greater_than_0);
                        return false;
                    }
                    // The chamfer angle must lie in [0, 90). The tangent used in the next two
                    // rules grows without bound as the angle nears 90°.
                    if (tool.ChamferAngle < 0 || tool.ChamferAngle >= 90)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_chamfer_angle_must_be_between_0_and_90);
                        return false;
                    }
                    // baseR is the diameter left at the tool bottom after the chamfer takes
                    // ChamferLength·tan(angle) off each side, and it must hold two lower radii.
                    // With the ChamferMill preset, 30 − 2·6·tan 45° = 18, so the lower radius may
                    // be at most 9.
                    double baseR = tool.Diameter - 2 * tool.ChamferLength * Math.Tan(tool.ChamferAngle * Math.PI / 180);
                    if (baseR < 2 * tool.LowerRadius)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.Taper_geometry_conflicts_with_lower_radius);
                        return false;
                    }
                    // The chamfer length limit is Diameter/(2·tan(angle)), the length at which the
                    // two chamfer sides meet on the axis. Diameter 30 at 45° allows up to 15, so
                    // the preset 6 passes. A zero angle skips this rule, because its tangent would
                    // be zero.
                    if (tool.ChamferLength > 0 && tool.ChamferAngle > 0)
                    {
                        double theta = tool.ChamferAngle * Math.PI / 180;
                        double tan = Math.Tan(theta);
                        double maxChamfer = (tool.Diameter) / (2 * tan);
                        if (tool.ChamferLength > maxChamfer)
                        {
                            theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                                ToolLibraryRes.Chamfers_or_corner_radii_must_not_intersect_the_centerline_of_the_tool);
                            return false;
                        }
                    }
                    break;
                case ToolTypeEnum.BallMill:
                    // The taper range uses 71 as the exclusive upper bound, so 70.9 passes and 71
                    // fails. Negative tapers are refused for this type, unlike for Mill.
                    if (tool.TaperAngle < 0 || tool.TaperAngle >= 71)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_taper_angle_must_be_between_0_and_70);
                        return false;
                    }
                    // The flute must be at least as long as the ball radius: diameter 30 needs a
                    // flute length of at least 15, and the preset 50 passes.
                    double r = tool.Diameter / 2.0;
                    if (tool.FluteLength < r)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_cutting_edge_length_must_be_greater_than_the_ball_nose_radius);
                        return false;
                    }
                    break;
                case ToolTypeEnum.SphericalMill:
                    // The neck must be positive and no wider than the sphere diameter. Equal
                    // values pass, and this is the same range in which GetLineRadius and
                    // GetTaperRadius give nonzero results.
                    if (tool.NeckDiameter <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_NeckDiameter_must_be_greater_than_0);
                        return false;
                    }
                    if (tool.NeckDiameter > tool.Diameter)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Neck_Diameter_cannot_be_greater_than_the_Diameter);
                        return false;
                    }
                    break;
                case ToolTypeEnum.TCutter:
                    // Both corner radii of the T-cutter must be zero or positive before the limits
                    // below are applied.
                    if (tool.LowerRadius < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Lower_radius_cannot_be_negative);
                        return false;
                    }
                    if (tool.UpRadius < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Up_radius_cannot_be_negative);
                        return false;
                    }
                    if (tool.NeckDiameter > tool.Diameter)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Neck_Diameter_cannot_be_greater_than_the_Diameter);
                        return false;
                    }
                    // The flute length must cover the lower radius on its own. The combined rule
                    // for both radii comes last.
                    if (tool.FluteLength < tool.LowerRadius)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Flute_length_must_be_greater_than_or_equal_to_the_lower_radius);
                        return false;
                    }
                    // The upper radius is bounded by the step from neck to cutter edge, half the
                    // diameter difference. The Tcutter preset, 25 and 9.5, gives (25 − 9.5)/2 =
                    // 7.75.
                    double maxR = (tool.Diameter - tool.NeckDiameter) / 2.0;
                    if (tool.UpRadius > maxR)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_upper_radius_must_be_less_than_or_equal_to_the_allowable_maximum_radius_value);
                        return false;
                    }
                    // Both radii stacked must fit within the flute length. For example, radii 5
                    // and 7.75 need at least 12.75, and the preset flute length of 13 passes.
                    if (tool.LowerRadius + tool.UpRadius > tool.FluteLength)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_lower_radius_plus_the_up_radius_must_be_less_than_or_equal_to_the_Flute_Length);
                        return false;
                    }
                    break;
                case ToolTypeEnum.StdDrill:
                    // A standard drill checks only its point geometry and corner radius; the point
                    // angle must lie strictly between 0 and 180, so its half angle has a finite,
                    // positive tangent in GetPointLength.
                    if (tool.CornerRadius < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_corner_radius_cannot_be_negative);
                        return false;
                    }
                    if (tool.PointLength <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Point_Length_must_be_greater_than_zero);
                        return false;
                    }
                    if (tool.PointAngle <= 0 || tool.PointAngle >= 180)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Point_Angle_must_be_between_0_and_180);
                        return false;
                    }
                    break;
                case ToolTypeEnum.SpotDrill:
                    // A spot drill has the same point rules as a standard drill, without the
                    // corner radius.
                    if (tool.PointLength <= 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Point_Length_must_be_greater_than_zero);
                        return false;
                    }
                    if (tool.PointAngle <= 0 || tool.PointAngle >= 180)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Point_Angle_must_be_between_0_and_180);
                        return false;
                    }
                    break;
                case ToolTypeEnum.Reamer:
                    // For the reamer, tip length is compared with flute length before its own sign
                    // is checked. A negative TipLength therefore passes the first rule and is
                    // caught by the second.
                    if (tool.NeckDiameter > tool.Diameter)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_Neck_Diameter_cannot_be_greater_than_the_Diameter);
                        return false;
                    }
                    if (tool.FluteLength < tool.TipLength)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_FluteLength_must_be_greater_than_TipLength);
                        return false;
                    }
                    if (tool.TipLength < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_TipLength_must_be_greater_than_or_equal_to_zero);
                        return false;
                    }
                    break;
                default:
                    // Any type without a case here is refused, so a new ToolTypeEnum value needs a
                    // case in this switch before a tool of that type can be applied.
                    theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                        ToolLibraryRes.Unsupported_tool_type);
                    return false;
            }

            if (tool.ShankLength < tool.ShankTaperLength)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                    ToolLibraryRes.The_shanklength_must_be_greater_than_the_shanktaperlength);
            }
            return true;
        }


        /// <summary>
        /// Takes a sphere diameter x and a flute length y measured from the sphere's bottom.
        /// Returns the chord width 2·√(r² − (y − r)²) at the height where the flute ends, which is
        /// used as the spherical mill's neck diameter. For example, x = 20 and y = 18 give r = 10,
        /// d = 8 and √(100 − 64) = 6, so the result is 12. The result is 0 when x ≤ 0, when y &lt;
        /// r, or when y &gt; x, and callers treat 0 as "no update".
        /// </summary>
        private double GetLineRadius(double x, double y)
        {
            double r = x / 2;
            if (x <= 0 || y < r) return 0;
            double r2 = r * r;
            double d = y - r;
            double d2 = d * d;
            if (d2 > r2) return 0;
            double sqrt = Math.Sqrt(r2 - d2);
            return 2 * sqrt;
        }

        /// <summary>
        /// Inverse of GetLineRadius: from sphere diameter x and neck diameter y, returns the flute
        /// length r + √(r² − (y/2)²). For example, x = 20 and y = 12 give 10 + √(100 − 36) = 18,
        /// which matches the SphericalMill preset. Only the longer of the two possible lengths is
        /// returned. A non-positive diameter, a negative neck or a neck wider than the sphere gives
        /// 0.
        /// </summary>
        private double GetTaperRadius(double x, double y)
        {
            double r = x / 2;
            if (x <= 0 || y < 0 || y > x) return 0;
            double d = y / 2;
            double r2 = r * r;
            double d2 = d * d;
            if (d2 > r2) return 0;
            double sqrt = Math.Sqrt(r2 - d2);
            return r + sqrt;
        }

        /// <summary>
        /// Keeps a spherical mill's neck diameter and flute length consistent, and does nothing for
        /// other types or when a recompute is already running. A change of diameter or neck
        /// recomputes the flute length through GetTaperRadius. A change of flute length recomputes
        /// the neck through GetLineRadius. All three widgets are read before any write, and a
        /// result of 0 leaves the target widget as it was.
        /// </summary>
        private void DoubleDiameter_Changed(NXOpen.BlockStyler.UIBlock blockValue)
        {
            if (ToolType != ToolTypeEnum.SphericalMill || isUpdating) return;
            try
            {
                isUpdating = true;
                double diameter = doubleDiameter.Value;
                double fluteLength = doubleFluteLength.Value;
                double neckDiameter = doubleNeckDiameter.Value;

                // Diameter 20 with neck 12 sets the flute length to 18, and typing 18 back into
                // the flute field gives neck 12, so the two derivations round-trip.
                if (blockValue == doubleDiameter || blockValue == doubleNeckDiameter)
                {
                    double newFluteLength = GetTaperRadius(diameter, neckDiameter);
                    if (newFluteLength > 0)
                    {
                        doubleFluteLength.Value = newFluteLength;
                    }
                }
                else if (blockValue == doubleFluteLength)
                {
                    double newNeckDiameter = GetLineRadius(diameter, fluteLength);
                    if (newNeckDiameter > 0)
                    {
                        doubleNeckDiameter.Value = newNeckDiameter;
                    }
                }
            }
            finally
            {
                isUpdating = false;
            }
        }

        /// <summary>
        /// Keeps drill point angle and point length consistent, for SpotDrill and StdDrill only. A
        /// change of diameter or angle recomputes the length with GetPointLength. A change of
        /// length recomputes the angle with GetPointAngle. Results of 0 are discarded. It shares
        /// isUpdating with DoubleDiameter_Changed, and since each clears the flag in finally,
        /// update_cb can call both in a row for a single diameter change.
        /// </summary>
        private void UpdatePointAngleFromDiameterOrPointLength(NXOpen.BlockStyler.UIBlock blockValue)
        {
            if (!(ToolType == ToolTypeEnum.SpotDrill || ToolType == ToolTypeEnum.StdDrill) || isUpdating) return;
            try
            {
                isUpdating = true;
                double diameter = doubleDiameter.Value;
                double pointAngle = doublePointAngle.Value;
                double pointLength = doublePointLength.Value;

                if (blockValue == doubleDiameter || blockValue == doublePointAngle)
                {
                    double newPointLength = GetPointLength(diameter, pointAngle);
                    if (newPointLength > 0)
                    {
                        doublePointLength.Value = newPointLength;
                    }
                }
                else if (blockValue == doublePointLength)
                {
                    double newPointAngle = GetPointAngle(diameter, pointLength);
                    if (newPointAngle > 0)
                    {
                        doublePointAngle.Value = newPointAngle;
                    }
                }
            }
            finally
            {
                isUpdating = false;
            }
        }

        /// <summary>
        /// Cone height of a point with diameter x and included angle y degrees: (x/2)/tan(y/2). For
        /// example, x = 8 and y = 118 give 4/tan 59° ≈ 4/1.664 ≈ 2.403, the StdDrill preset, while
        /// x = 10 and y = 90 give 5. A non-positive diameter, an angle outside (0, 180) or a
        /// near-zero tangent returns 0.
        /// </summary>
        private double GetPointLength(double x, double y)
        {
            if (x <= 0 || y <= 0 || y >= 180) return 0;
            double r = x / 2;
            double halfAngleRad = (y / 2) * Math.PI / 180;
            double tanValue = Math.Tan(halfAngleRad);
            if (Math.Abs(tanValue) < 1e-9) return 0;
            return r / tanValue;
        }

        /// <summary>
        /// Inverse of GetPointLength: the included angle 2·atan((x/2)/y) in degrees. For example, x
        /// = 10 and y = 5 give 2·atan(1) = 90. For positive inputs the result always lies strictly
        /// between 0 and 180; non-positive input returns 0.
        /// </summary>
        private double GetPointAngle(double x, double y)
        {
            if (x <= 0 || y <= 0) return 0;
            double r = x / 2;
            double k = r / y;
            double halfAngle = Math.Atan(k) * 180 / Math.PI;
            return 2 * halfAngle;
        }

        /// <summary>
        /// Runs once the dialog is on screen. The name field is disabled, the type is selected from
        /// ToolType, fields are shown for that type, and the shank widgets are hidden. Then holder
        /// names load and Set pushes the tool's values. Because Set ends with
        /// isShankDefined(tool.DefineShank), the shank widgets hidden here reappear when the tool
        /// defines a shank. Set also reselects the type from tool.ToolType.
        /// </summary>
        public override void dialogShown_cb()
        {
            stringName.Enable = false;

            int index = _toolTypeEnumList.IndexOf(ToolType.ToString());
            enumToolType.GetProperties().SetEnum("Value", index);
            DisplayParametersBasedOnType();
            labelShank.GetProperties().SetLogical("Show", false);
            groupShank.GetProperties().SetLogical("Show", false);
            // Holder names have to be loaded before Set runs, so that the holder list exists when
            // Get later maps the selection back.
            GetHolderNames();
            OutputFeedOrStepAndSpeed();
        }

        /// <summary>
        /// Reloads the holder library on every call and rebuilds the choice list with the "null"
        /// placeholder first, selected by default. If the tool already names a holder that is in
        /// the list, that entry is selected instead; an unknown name leaves the placeholder
        /// selected. Any failure is shown in an error box and the dialog carries on.
        /// </summary>
        private void GetHolderNames()
        {
            try
            {
                HolderLibraryData holderData = new HolderLibraryData();
                holderData.LoadData();
                _holderNameList.Clear();
                _holderNameList.Add("null");
                // Holder names follow the placeholder in library order, so dialog index i is
                // always list index i.
                _holderNameList.AddRange(holderData.Holders.Select(h => h.HolderName));
                enumHolderName.GetProperties().SetEnumMembers("Value", _holderNameList.ToArray());
                enumHolderName.GetProperties().SetEnum("Value", 0);
                if (tool?.HolderName != null)
                {
                    int index = _holderNameList.IndexOf(tool.HolderName);
                    if (index >= 0)
                    {
                        enumHolderName.GetProperties().SetEnum("Value", index);
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(HolderLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Error,
                    ex.ToString());
            }
        }
        /// <summary>
        /// Calls Set. It runs on first show and after a type change, so the widgets show the tool's
        /// current values, presets included.
        /// </summary>
        private void OutputFeedOrStepAndSpeed()
        {
            Set();
        }

        /// <summary>
        /// Binds each widget field by its block name, then fills the enumeration members through
        /// OnToolTypeEnum. That call has to come last, because it writes into enumToolType and the
        /// stepover enumerations bound just above.
        /// </summary>
        public override void initialize_cb()
        {
            stringName = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringName");
            enumToolType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumToolType");
            tabControl = (NXOpen.BlockStyler.TabControl)theDialog.TopBlock.FindBlock("tabControl");
            tabPage = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage");
            labelImage = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelImage");
            groupDimensions = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupDimensions");
            doubleDiameter = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDiameter");
            doubleNeckDiameter = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleNeckDiameter");
            doubleInsertAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleInsertAngle");
            doubleBellAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleBellAngle");
            doubleBellDiameter = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleBellDiameter");
            doubleLowerRadius = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleLowerRadius");
            doubleUpRadius = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleUpRadius");
            doubleChamferLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleChamferLength");
            doubleChamferAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleChamferAngle");
            doubleTipAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTipAngle");
            doubleTipDiameter = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTipDiameter");
            doubleTipLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTipLength");
            doubleTaperAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTaperAngle");
            doubleTaperDiameterDistance = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleTaperDiameterDistance");
            doublePointAngle = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doublePointAngle");
            doublePointLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doublePointLength");
            doubleCornerRadius = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleCornerRadius");
            doubleLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleLength");
            doubleFluteLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleFluteLength");
            integerFlutes = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerFlutes");
            doublePitch = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doublePitch");
            enumThreadType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumThreadType");
            groupNumbers = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupNumbers");
            integerToolNumber = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerToolNumber");
            integerAdjustRegister = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerAdjustRegister");
            integerCutcomRegister = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerCutcomRegister");
            tabPage1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage1");
            toggleDefineShank = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleDefineShank");
            labelShank = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelShank");
            groupShank = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupShank");
            doubleShankDiameter = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleShankDiameter");
            doubleShankLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleShankLength");
            doubleShankTaperLength = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleShankTaperLength");
            groupHolder = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupHolder");
            enumHolderName = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumHolderName");
            doubleOffset = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffset");
            tabPage2 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("tabPage2");
            RoughGroup = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("RoughGroup");
            integerRoughSpeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerRoughSpeed");
            integerRoughFeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerRoughFeed");
            doubleRoughDepth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRoughDepth");
            table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
            labelRoughStepover = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelRoughStepover");
            doubleRoughMaxValue = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRoughMaxValue");
            enumRoughStepover = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumRoughStepover");
            groupSemiFinishContour = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupSemiFinishContour");
            integerSemiFinishContourSpeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerSemiFinishContourSpeed");
            integerSemiFinishContourFeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerSemiFinishContourFeed");
            doubleSemiFinishContourDepth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleSemiFinishContourDepth");
            table1 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table1");
            labelSemiFinishContourStepover = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelSemiFinishContourStepover");
            doubleSemiFinishContourMaxValue = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleSemiFinishContourMaxValue");
            enumSemiFinishContourStepover = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumSemiFinishContourStepover");
            groupSemiFinishPlanar = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupSemiFinishPlanar");
            integerSemiFinishPlanarSpeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerSemiFinishPlanarSpeed");
            integerSemiFinishPlanarFeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerSemiFinishPlanarFeed");
            doubleSemiFinishPlanarDepth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleSemiFinishPlanarDepth");
            table11 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table11");
            labelSemiFinishPlanarStepover = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelSemiFinishPlanarStepover");
            doubleSemiFinishPlanarStepover = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleSemiFinishPlanarStepover");
            enumSemiFinishPlanarStepover = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumSemiFinishPlanarStepover");
            groupFinishContour = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupFinishContour");
            integerSpeedFinishContour = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerSpeedFinishContour");
            integerFinishContourFeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerFinishContourFeed");
            doubleFinishContourDepth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleFinishContourDepth");
            table12 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table12");
            labelFinishContourStepover = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelFinishContourStepover");
            doubleFinishContourStepover = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleFinishContourStepover");
            enumFinishContourStepover = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumFinishContourStepover");
            groupFinishPlanar = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("groupFinishPlanar");
            integerFinishPlanarSpeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerFinishPlanarSpeed");
            integerFinishPlanarFeed = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerFinishPlanarFeed");
            doubleFinishPlanarDepth = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleFinishPlanarDepth");
            table13 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table13");
            labelFinishPlanarStepover = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("labelFinishPlanarStepover");
            doubleFinishPlanarStepover = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleFinishPlanarStepover");
            enumFinishPlanarStepover = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumFinishPlanarStepover");
            OnToolTypeEnum();
        }

        /// <summary>
        /// Handles a change to one widget. Most widgets need no immediate action: their branches
        /// are empty and their values are read only by Get at apply time. The active branches store
        /// the name and stepover choices in tool, swap presets on a type change, recompute linked
        /// dimensions, toggle the shank widgets and reset a negative offset. Exceptions are shown
        /// in an error box, and 0 is returned in every case.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // The name is written straight into tool, so it survives the Set that a later type
                // change performs.
                if (block == stringName)
                {
                    if (tool != null)
                    {
                        tool.ToolName = GetString(stringName);
                    }
                }
                else if (block == enumToolType)
                {
                    // On a type change, EnumToolType_Update loads preset dimensions into tool and
                    // refreshes the widgets. The selected index is then mapped back to the enum
                    // through _toolTypeEnumList, and visibility and image are refreshed once more
                    // for the new type.
                    EnumToolType_Update(block);
                    int index = enumToolType.GetProperties().GetEnum("Value");
                    string toolTypeName = _toolTypeEnumList[index];
                    ToolType = (ToolTypeEnum)Enum.Parse(typeof(ToolTypeEnum), toolTypeName);
                    if (tool != null)
                    {
                        tool.ToolType = ToolType;
                    }
                    DisplayParametersBasedOnType();
                    RefreshImageDisplay();
                }
                else if (block == doubleDiameter)
                {
                    // A diameter change feeds both linked pairs. Each handler returns early unless
                    // the current type is its own, so at most one of them acts.
                    DoubleDiameter_Changed(block);
                    UpdatePointAngleFromDiameterOrPointLength(block);
                }
                else if (block == doubleLength || block == doublePitch)
                {
                }
                else if (block == doubleFluteLength)
                {
                    // Flute length is one of the three spherical-mill values linked in
                    // DoubleDiameter_Changed; for this block it recomputes the neck.
                    DoubleDiameter_Changed(block);
                }
                else if (block == doubleNeckDiameter)
                {
                    DoubleDiameter_Changed(block);
                }
                else if (block == integerFlutes)
                {
                }
                else if (block == doubleLowerRadius || block == doubleUpRadius || block == doubleTipAngle || block == doubleTaperAngle)
                {
                }
                else if (block == doubleChamferLength || block == doubleChamferAngle)
                {
                }
                else if (block == doubleTipDiameter || block == doubleTipLength)
                {
                }
                else if (block == doubleInsertAngle || block == doubleBellAngle || block == doubleBellDiameter ||
                         block == integerToolNumber || block == integerAdjustRegister || block == integerCutcomRegister)
                {
                }
                else if (block == doublePointAngle)
                {
                    // An angle change recomputes the point length; the branch for
                    // doublePointLength below goes the other way and recomputes the angle.
                    UpdatePointAngleFromDiameterOrPointLength(doublePointAngle);
                }
                else if (block == doublePointLength)
                {
                    UpdatePointAngleFromDiameterOrPointLength(doublePointLength);
                }
                else if (block == doubleCornerRadius || block == doubleTaperDiameterDistance ||
                         block == doubleCornerRadius)
                {
                }
                else if (block == toggleDefineShank)
                {
                    // The toggle's new value directly shows or hides the shank widgets.
                    // tool.DefineShank is updated only by Get at apply time.
                    bool define = toggleDefineShank.GetProperties().GetLogical("Value");
                    isShankDefined(define);
                }
                else if (block == doubleShankDiameter || block == doubleShankLength || block == doubleShankTaperLength)
                {
                }
                else if (block == doubleInsertAngle || block == doubleBellAngle || block == doubleBellDiameter)
                {
                }
                else if (block == integerRoughSpeed || block == integerRoughFeed || block == doubleRoughDepth ||
                         block == labelRoughStepover || block == doubleRoughMaxValue)
                {
                }
                else if (block == enumRoughStepover)
                {
                    // The stepover choice is mapped from index to name to StepoverTypeEnum and
                    // stored straight into tool. An index outside the list, or a null tool, leaves
                    // tool unchanged. The same pattern repeats for the other four stepover
                    // enumerations below.
                    int index = enumRoughStepover.GetProperties().GetEnum("Value");
                    if (index >= 0 && index < _stepoverTypeEnumList.Count && tool != null)
                    {
                        string enumValue = _stepoverTypeEnumList[index];
                        tool.RoughStepoverType = (StepoverTypeEnum)Enum.Parse(typeof(StepoverTypeEnum), enumValue);
                    }
                }
                else if (block == integerSemiFinishContourSpeed || block == integerSemiFinishContourFeed ||
                        block == doubleSemiFinishContourDepth || block == labelSemiFinishContourStepover ||
                    block == doubleSemiFinishContourMaxValue)
                {
                }
                else if (block == enumSemiFinishContourStepover)
                {
                    int index = enumSemiFinishContourStepover.GetProperties().GetEnum("Value");
                    if (index >= 0 && index < _stepoverTypeEnumList.Count && tool != null)
                    {
                        string enumValue = _stepoverTypeEnumList[index];
                        tool.SemiFinishContourStepoverType = (StepoverTypeEnum)Enum.Parse(typeof(StepoverTypeEnum), enumValue);
                    }
                }
                else if (block == integerSemiFinishPlanarSpeed || block == integerSemiFinishPlanarFeed ||
                         block == doubleSemiFinishPlanarDepth ||
                         block == labelSemiFinishPlanarStepover || block == doubleSemiFinishPlanarStepover)
                {
                }
                else if (block == enumSemiFinishPlanarStepover)
                {
                    int index = enumSemiFinishPlanarStepover.GetProperties().GetEnum("Value");
                    if (index >= 0 && index < _stepoverTypeEnumList.Count && tool != null)
                    {
                        string enumValue = _stepoverTypeEnumList[index];
                        tool.SemiFinishPlanarStepoverType = (StepoverTypeEnum)Enum.Parse(typeof(StepoverTypeEnum), enumValue);
                    }
                }
                else if (block == integerSpeedFinishContour || block == integerFinishContourFeed ||
                         block == doubleFinishContourDepth)
                {
                }
                else if (block == enumFinishContourStepover)
                {
                    int index = enumFinishContourStepover.GetProperties().GetEnum("Value");
                    if (index >= 0 && index < _stepoverTypeEnumList.Count && tool != null)
                    {
                        string enumValue = _stepoverTypeEnumList[index];
                        tool.FinishContourStepoverType = (StepoverTypeEnum)Enum.Parse(typeof(StepoverTypeEnum), enumValue);
                    }
                }
                else if (block == integerFinishPlanarSpeed || block == integerFinishPlanarFeed ||
                         block == doubleFinishPlanarDepth ||
                         block == labelFinishPlanarStepover || block == doubleFinishPlanarStepover)
                {
                }
                else if (block == enumFinishPlanarStepover)
                {
                    int index = enumFinishPlanarStepover.GetProperties().GetEnum("Value");
                    if (index >= 0 && index < _stepoverTypeEnumList.Count && tool != null)
                    {
                        string enumValue = _stepoverTypeEnumList[index];
                        tool.FinishPlanarStepoverType = (StepoverTypeEnum)Enum.Parse(typeof(StepoverTypeEnum), enumValue);
                    }
                }
                else if (block == doubleOffset)
                {
                    // A negative offset shows a warning and the field is put back to 0; for
                    // example, −2 becomes 0.
                    double value = doubleOffset.Value;
                    if (value < 0)
                    {
                        theUI.NXMessageBox.Show(ToolLibraryRes.Warning, NXOpen.NXMessageBox.DialogType.Warning,
                            ToolLibraryRes.The_offset_cannot_be_less_than_0);
                        doubleOffset.Value = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(ToolLibraryRes.Block_Styler, NXOpen.NXMessageBox.DialogType.Error,
                       ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Applies the selected type. The preset method for that type overwrites the tool's main
        /// dimensions, flute count and shank values, while fields the preset does not touch keep
        /// their earlier values. ToolType is then updated, visibility and image are refreshed, and
        /// Set writes the whole tool back to the widgets. This replaces anything typed into the
        /// widgets but not yet read by Get. A type with no preset keeps its current dimensions.
        /// </summary>
        private void EnumToolType_Update(NXOpen.BlockStyler.UIBlock blockValue)
        {
            int index = enumToolType.GetProperties().GetEnum("Value");
            ToolTypeEnum newTool =
                (ToolTypeEnum)Enum.Parse(typeof(ToolTypeEnum), _toolTypeEnumList[index]);
            tool.ToolType = newTool;
            switch (newTool)
            {
                case ToolTypeEnum.Mill:
                    Mill();
                    break;
                case ToolTypeEnum.ChamferMill:
                    ChamferMill();
                    break;
                case ToolTypeEnum.BallMill:
                    BallMill();
                    break;
                case ToolTypeEnum.SphericalMill:
                    SphericalMill();
                    break;
                case ToolTypeEnum.TCutter:
                    Tcutter();
                    break;
                case ToolTypeEnum.StdDrill:
                    StdDrill();
                    break;
                case ToolTypeEnum.SpotDrill:
                    SpotDrill();
                    break;
                case ToolTypeEnum.Reamer:
                    Reamer();
                    break;
                default:
                    break;
            }
            ToolType = newTool;
            DisplayParametersBasedOnType();
            RefreshImageDisplay();
            OutputFeedOrStepAndSpeed();
        }

        /// <summary>
        /// Preset for a plain mill. The shank taper is a quarter of the shank length: 0.25 · 75 =
        /// 18.75.
        /// </summary>
        private void Mill()
        {
            tool.Diameter = 30;
            tool.Length = 75;
            tool.FluteLength = 50;
            tool.Flutes = 2;
            tool.ShankDiameter = 45;
            tool.ShankLength = 75;
            tool.ShankTaperLength = 0.25 * tool.ShankLength;
        }

        /// <summary>
        /// Preset for a chamfer mill with a fixed shank taper of 25. With diameter 30 and a chamfer
        /// of 6 at 45°, it satisfies the chamfer rules in ChecksParameter: base 18 and chamfer
        /// limit 15.
        /// </summary>
        public void ChamferMill()
        {
            tool.Diameter = 30;
            tool.ChamferLength = 6;
            tool.ChamferAngle = 45;
            tool.Length = 75;
            tool.FluteLength = 50;
            tool.Flutes = 2;
            tool.ShankDiameter = 50;
            tool.ShankLength = 75;
            tool.ShankTaperLength = 25;
        }

        /// <summary>
        /// Uses the same numbers as the Mill preset. Flute length 50 exceeds the ball radius of 15
        /// that ChecksParameter requires.
        /// </summary>
        public void BallMill()
        {
            tool.Diameter = 30;
            tool.Length = 75;
            tool.FluteLength = 50;
            tool.Flutes = 2;
            tool.ShankDiameter = 45;
            tool.ShankLength = 75;
            tool.ShankTaperLength = 0.25 * tool.ShankLength;
        }

        /// <summary>
        /// Diameter 20, neck 12 and flute length 18 agree with each other under GetTaperRadius and
        /// GetLineRadius, so the linked fields start consistent.
        /// </summary>
        public void SphericalMill()
        {
            tool.Diameter = 20;
            tool.NeckDiameter = 12;
            tool.Length = 50;
            tool.FluteLength = 18;
            tool.Flutes = 2;
            tool.ShankDiameter = 30;
            tool.ShankLength = 75;
            tool.ShankTaperLength = 25;
        }

        /// <summary>
        /// Preset for a T-cutter. Its radii are not set here, so LowerRadius and UpRadius keep
        /// their previous values. The upper-radius limit for these numbers is (25 − 9.5)/2 = 7.75.
        /// </summary>
        public void Tcutter()
        {
            tool.Diameter = 25;
            tool.NeckDiameter = 9.5;
            tool.Length = 25;
            tool.FluteLength = 13;
            tool.Flutes = 4;
            tool.ShankDiameter = 19;
            tool.ShankLength = 50;
            tool.ShankTaperLength = 9.5;
        }

        /// <summary>
        /// Point length 2.403 is what GetPointLength derives from diameter 8 and 118°, so the drill
        /// pair starts consistent. The shank taper is 0.25 · 80 = 20.
        /// </summary>
        public void StdDrill()
        {
            tool.Diameter = 8;
            tool.PointAngle = 118;
            tool.PointLength = 2.403;
            tool.Length = 80;
            tool.FluteLength = 35;
            tool.Flutes = 2;
            tool.ShankDiameter = 12;
            tool.ShankLength = 80;
            tool.ShankTaperLength = 0.25 * tool.ShankLength;
        }

        /// <summary>
        /// Point length 5 equals (10/2)/tan 45°. No flute length is set, and the flute field is the
        /// one DisplayParametersBasedOnType hides for this type. The shank taper is 0.25 · 100 =
        /// 25.
        /// </summary>
        public void SpotDrill()
        {
            tool.Diameter = 10;
            tool.PointAngle = 90;
            tool.PointLength = 5;
            tool.Length = 100;
            tool.Flutes = 2;
            tool.ShankDiameter = 15;
            tool.ShankLength = 100;
            tool.ShankTaperLength = 0.25 * tool.ShankLength;
        }

        /// <summary>
        /// Tip length 1 lies within flute length 30, and neck 8 is under diameter 10, so the Reamer
        /// rules pass. The shank taper is 0.25 · 100 = 25.
        /// </summary>
        public void Reamer()
        {
            tool.Diameter = 10;
            tool.NeckDiameter = 8;
            tool.TipLength = 1;
            tool.Length = 100;
            tool.FluteLength = 30;
            tool.Flutes = 2;
            tool.ShankDiameter = 15;
            tool.ShankLength = 100;
            tool.ShankTaperLength = 0.25 * tool.ShankLength;
        }

        /// <summary>
        /// Shows or hides the shank group and its label together. When showing, it also refreshes
        /// the legend image for the current type.
        /// </summary>
        private void isShankDefined(bool define)
        {
            groupShank.GetProperties().SetLogical("Show", define);
            labelShank.GetProperties().SetLogical("Show", define);
            if (define)
            {
                labelShank.GetProperties().SetLogical("Show", true);
                RefreshImageDisplay();
            }
            else
            {
                labelShank.GetProperties().SetLogical("Show", false);
            }
        }

        /// <summary>
        /// Works in two passes. The first pass sets a baseline for every known type, in which only
        /// diameter, length, flutes and flute length are visible. The second pass turns on the
        /// fields that belong to the type. Because that second pass only adds fields, SpotDrill has
        /// to hide flute length explicitly there. A ToolType outside these cases leaves visibility
        /// untouched.
        /// </summary>
        private void DisplayParametersBasedOnType()
        {
            switch (ToolType)
            {
                case ToolTypeEnum.Mill:
                case ToolTypeEnum.ChamferMill:
                case ToolTypeEnum.BallMill:
                case ToolTypeEnum.SphericalMill:
                case ToolTypeEnum.TCutter:
                case ToolTypeEnum.StdDrill:
                case ToolTypeEnum.SpotDrill:
                case ToolTypeEnum.Reamer:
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
                case ToolTypeEnum.Mill:
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleTipAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.ChamferMill:
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleChamferLength.GetProperties().SetLogical("Show", true);
                    doubleChamferAngle.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.BallMill:
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.SphericalMill:
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.TCutter:
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleLowerRadius.GetProperties().SetLogical("Show", true);
                    doubleUpRadius.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.StdDrill:
                    doublePointAngle.GetProperties().SetLogical("Show", true);
                    doublePointLength.GetProperties().SetLogical("Show", true);
                    doubleCornerRadius.GetProperties().SetLogical("Show", true);
                    break;
                case ToolTypeEnum.SpotDrill:
                    doublePointAngle.GetProperties().SetLogical("Show", true);
                    doublePointLength.GetProperties().SetLogical("Show", true);
                    doubleFluteLength.GetProperties().SetLogical("Show", false);
                    break;
                case ToolTypeEnum.Reamer:
                    doubleNeckDiameter.GetProperties().SetLogical("Show", true);
                    doubleTipLength.GetProperties().SetLogical("Show", true);
                    doubleTaperAngle.GetProperties().SetLogical("Show", true);
                    doubleTaperDiameterDistance.GetProperties().SetLogical("Show", true);
                    break;
            }
        }

        /// <summary>
        /// Picks the legend bitmap on labelImage for the current ToolType. A type not listed keeps
        /// whatever image was shown before.
        /// </summary>
        private void RefreshImageDisplay()
        {
            switch (ToolType)
            {
                case ToolTypeEnum.Mill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Mill_Legend");
                    break;
                case ToolTypeEnum.ChamferMill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Chamfer_Mill_Legend");
                    break;
                case ToolTypeEnum.BallMill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Ball_Mill_Legend");
                    break;
                case ToolTypeEnum.SphericalMill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Spherical_Mill_Legend");
                    break;
                case ToolTypeEnum.TCutter:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_T_Cutter_Legend");
                    break;
                case ToolTypeEnum.StdDrill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Std_Drill_Legend");
                    break;
                case ToolTypeEnum.SpotDrill:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Spot_Drill_Legend");
                    break;
                case ToolTypeEnum.Reamer:
                    labelImage.GetProperties().SetString("Bitmap", "Mt_Remamer_Legend");
                    break;
            }
        }

        /// <summary>
        /// Copies every widget into tool, including widgets hidden for the current type, so their
        /// last values still reach the checks. Widgets that cannot be read give 0, "" or false
        /// through the helpers. Several widgets feed fields with other names, such as the stepover
        /// double blocks filling the MaximumValue fields.
        /// </summary>
        private void Get()
        {
            tool.ToolName = GetString(stringName);
            tool.ToolType = ToolType;
            tool.Diameter = GetDouble(doubleDiameter);
            tool.Length = GetDouble(doubleLength);
            tool.FluteLength = GetDouble(doubleFluteLength);
            tool.Flutes = GetInteger(integerFlutes);
            tool.LowerRadius = GetDouble(doubleLowerRadius);
            tool.UpRadius = GetDouble(doubleUpRadius);
            // The tip angle is truncated to an int; for example, 12.7 becomes 12, so the Mill
            // rules work on whole degrees.
            tool.TipAngle = (int)GetDouble(doubleTipAngle);
            tool.TaperAngle = GetDouble(doubleTaperAngle);
            tool.Pitch = GetDouble(doublePitch);
            tool.ChamferLength = GetDouble(doubleChamferLength);
            tool.ChamferAngle = GetDouble(doubleChamferAngle);
            tool.NeckDiameter = GetDouble(doubleNeckDiameter);
            tool.PointAngle = GetDouble(doublePointAngle);
            tool.PointLength = GetDouble(doublePointLength);
            tool.CornerRadius = GetDouble(doubleCornerRadius);
            tool.TaperDiameterDistance = GetDouble(doubleTaperDiameterDistance);
            tool.TipDiameter = GetDouble(doubleTipDiameter);
            tool.TipLength = GetDouble(doubleTipLength);
            tool.InsertAngle = GetDouble(doubleInsertAngle);
            tool.BellAngle = GetDouble(doubleBellAngle);
            // The bell-diameter widget is the source of BackInsertLength; Set writes the same pair
            // in reverse.
            tool.BackInsertLength = GetDouble(doubleBellDiameter);

            tool.RoughSpindleSpeed = GetInteger(integerRoughSpeed);
            tool.RoughFeedRates = GetInteger(integerRoughFeed);
            tool.RoughDepthPerCut = GetDouble(doubleRoughDepth);
            tool.RoughMaximumValue = GetDouble(doubleRoughMaxValue);

            tool.SemiFinishContourSpindleSpeed = GetInteger(integerSemiFinishContourSpeed);
            tool.SemiFinishContourFeedRates = GetInteger(integerSemiFinishContourFeed);
            tool.SemiFinishContourDepthPerCut = GetDouble(doubleSemiFinishContourDepth);
            tool.SemiFinishContourMaximumValue = GetDouble(doubleSemiFinishContourMaxValue);

            tool.SemiFinishPlanarSpindleSpeed = GetInteger(integerSemiFinishPlanarSpeed);
            tool.SemiFinishPlanarFeedRates = GetInteger(integerSemiFinishPlanarFeed);
            tool.SemiFinishPlanarDepthPerCut = GetDouble(doubleSemiFinishPlanarDepth);
            tool.SemiFinishPlanarMaximumValue = GetDouble(doubleSemiFinishPlanarStepover);

            tool.FinishContourSpindleSpeed = GetInteger(integerSpeedFinishContour);
            tool.FinishContourFeedRates = GetInteger(integerFinishContourFeed);
            tool.FinishContourDepthPerCut = GetDouble(doubleFinishContourDepth);
            tool.FinishContourMaximumValue = GetDouble(doubleFinishContourStepover);

            tool.FinishPlanarSpindleSpeed = GetInteger(integerFinishPlanarSpeed);
            tool.FinishPlanarFeedRates = GetInteger(integerFinishPlanarFeed);
            tool.FinishPlanarDepthPerCut = GetDouble(doubleFinishPlanarDepth);
            tool.FinishPlanarMaximumValue = GetDouble(doubleFinishPlanarStepover);

            tool.ToolNumber = GetInteger(integerToolNumber);
            tool.AdjustRegister = GetInteger(integerAdjustRegister);
            tool.CutcomRegister = GetInteger(integerCutcomRegister);
            tool.ShankDiameter = GetDouble(doubleShankDiameter);
            tool.ShankLength = GetDouble(doubleShankLength);
            tool.ShankTaperLength = GetDouble(doubleShankTaperLength);
            tool.DefineShank = GetToggle(toggleDefineShank);
            tool.Offset = GetDouble(doubleOffset);

            // The selection index is mapped back through _holderNameList. The "null" placeholder
            // becomes a null HolderName, and an out-of-range index leaves HolderName as it was.
            int holderIndex = enumHolderName.GetProperties().GetEnum("Value");
            if (holderIndex >= 0 && holderIndex < _holderNameList.Count)
            {
                string selectedHolder = _holderNameList[holderIndex];
                tool.HolderName = (selectedHolder == "null") ? null : selectedHolder;
            }

            tool.ToolType = ToolType;
        }

        /// <summary>
        /// Reverse of Get. It pushes every tool field into its widget using the same
        /// field-to-widget pairs, then shows or hides the shank widgets from DefineShank, and
        /// finally reselects the enumerations by looking up enum names in the lookup lists. Speeds
        /// and feed rates are cast to int for the integer blocks.
        /// </summary>
        private void Set()
        {
            // A null tool name is written as an empty string.
            SetString(stringName, tool.ToolName ?? "");
            SetDouble(doubleDiameter, tool.Diameter);
            SetDouble(doubleLength, tool.Length);
            SetDouble(doubleFluteLength, tool.FluteLength);
            SetInteger(integerFlutes, tool.Flutes);
            SetDouble(doubleLowerRadius, tool.LowerRadius);
            SetDouble(doubleUpRadius, tool.UpRadius);
            SetDouble(doubleTipAngle, tool.TipAngle);
            SetDouble(doubleTaperAngle, tool.TaperAngle);
            SetDouble(doublePitch, tool.Pitch);
            SetDouble(doubleChamferLength, tool.ChamferLength);
            SetDouble(doubleChamferAngle, tool.ChamferAngle);
            SetDouble(doubleNeckDiameter, tool.NeckDiameter);
            SetDouble(doublePointAngle, tool.PointAngle);
            SetDouble(doublePointLength, tool.PointLength);
            SetDouble(doubleCornerRadius, tool.CornerRadius);
            SetDouble(doubleTaperDiameterDistance, tool.TaperDiameterDistance);
            SetDouble(doubleTipDiameter, tool.TipDiameter);
            SetDouble(doubleTipLength, tool.TipLength);
            SetDouble(doubleInsertAngle, tool.InsertAngle);
            SetDouble(doubleBellAngle, tool.BellAngle);
            SetDouble(doubleBellDiameter, tool.BackInsertLength);

            SetInteger(integerToolNumber, tool.ToolNumber);
            SetInteger(integerAdjustRegister, tool.AdjustRegister);
            SetInteger(integerCutcomRegister, tool.CutcomRegister);
            SetDouble(doubleShankDiameter, tool.ShankDiameter);
            SetDouble(doubleShankLength, tool.ShankLength);
            SetDouble(doubleShankTaperLength, tool.ShankTaperLength);
            SetToggle(toggleDefineShank, tool.DefineShank);

            // Each machining stage writes the same four values: speed and feed as integers, then
            // depth per cut and the maximum value as doubles.
            SetInteger(integerRoughSpeed, (int)tool.RoughSpindleSpeed);
            SetInteger(integerRoughFeed, (int)tool.RoughFeedRates);
            SetDouble(doubleRoughDepth, tool.RoughDepthPerCut);
            SetDouble(doubleRoughMaxValue, tool.RoughMaximumValue);

            SetInteger(integerSemiFinishContourSpeed, (int)tool.SemiFinishContourSpindleSpeed);
            SetInteger(integerSemiFinishContourFeed, (int)tool.SemiFinishContourFeedRates);
            SetDouble(doubleSemiFinishContourDepth, tool.SemiFinishContourDepthPerCut);
            SetDouble(doubleSemiFinishContourMaxValue, tool.SemiFinishContourMaximumValue);

            SetInteger(integerSemiFinishPlanarSpeed, (int)tool.SemiFinishPlanarSpindleSpeed);
            SetInteger(integerSemiFinishPlanarFeed, (int)tool.SemiFinishPlanarFeedRates);
            SetDouble(doubleSemiFinishPlanarDepth, tool.SemiFinishPlanarDepthPerCut);
            SetDouble(doubleSemiFinishPlanarStepover, tool.SemiFinishPlanarMaximumValue);

            SetInteger(integerSpeedFinishContour, (int)tool.FinishContourSpindleSpeed);
            SetInteger(integerFinishContourFeed, (int)tool.FinishContourFeedRates);
            SetDouble(doubleFinishContourDepth, tool.FinishContourDepthPerCut);
            SetDouble(doubleFinishContourStepover, tool.FinishContourMaximumValue);

            SetInteger(integerFinishPlanarSpeed, (int)tool.FinishPlanarSpindleSpeed);
            SetInteger(integerFinishPlanarFeed, (int)tool.FinishPlanarFeedRates);
            SetDouble(doubleFinishPlanarDepth, tool.FinishPlanarDepthPerCut);
            SetDouble(doubleFinishPlanarStepover, tool.FinishPlanarMaximumValue);

            SetDouble(doubleOffset, tool.Offset);
            // This runs after the shank values are written, so the shank widgets become visible
            // already filled in.
            isShankDefined(tool.DefineShank);

            // Selections are restored by position. If the enum name is not in the list, IndexOf
            // gives −1 and the current selection is left as it is.
            int m = _toolTypeEnumList.IndexOf(tool.ToolType.ToString());
            if (m >= 0)
                enumToolType.GetProperties().SetEnum("Value", m);

            int n = _stepoverTypeEnumList.IndexOf(tool.RoughStepoverType.ToString());
            if (n >= 0)
                enumRoughStepover.GetProperties().SetEnum("Value", n);

            int q = _stepoverTypeEnumList.IndexOf(tool.SemiFinishContourStepoverType.ToString());
            if (q > 0)
                enumSemiFinishContourStepover.GetProperties().SetEnum("Value", q);

            int z = _stepoverTypeEnumList.IndexOf(tool.SemiFinishPlanarStepoverType.ToString());
            if (z > 0)
                enumSemiFinishPlanarStepover.GetProperties().SetEnum("Value", z);

            int w = _stepoverTypeEnumList.IndexOf(tool.FinishContourStepoverType.ToString());
            if (w > 0)
                enumFinishContourStepover.GetProperties().SetEnum("Value", w);

            int a = _stepoverTypeEnumList.IndexOf(tool.FinishPlanarStepoverType.ToString());
            if (a > 0)
                enumFinishPlanarStepover.GetProperties().SetEnum("Value", a);
        }

        /// <summary>
        /// A null-tolerant read: a missing block, missing properties or a thrown error all give "".
        /// The other Get helpers follow the same pattern, returning 0 or false instead.
        /// </summary>
        private string GetString(NXOpen.BlockStyler.StringBlock block)
        {
            try
            {
                return block?.GetProperties()?.GetString("Value") ?? "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// A missing block or a write that throws is skipped silently, and a null value is written
        /// as "".
        /// </summary>
        private void SetString(NXOpen.BlockStyler.StringBlock block, string value)
        {
            try
            {
                block?.GetProperties()?.SetString("Value", value ?? "");
            }
            catch
            {
            }
        }

        /// <summary>
        /// A value that cannot be read comes back as 0, which the apply checks refuse wherever they
        /// require a positive size.
        /// </summary>
        private double GetDouble(NXOpen.BlockStyler.DoubleBlock block)
        {
            try
            {
                return block?.GetProperties()?.GetDouble("Value") ?? 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// A missing block or a failed write is skipped without notice, so the widget keeps its old
        /// value.
        /// </summary>
        private void SetDouble(NXOpen.BlockStyler.DoubleBlock block, double value)
        {
            try
            {
                block?.GetProperties()?.SetDouble("Value", value);
            }
            catch
            {
            }
        }

        /// <summary>
        /// An unreadable integer comes back as 0; for the flute count, apply_cb then refuses it.
        /// </summary>
        private int GetInteger(NXOpen.BlockStyler.IntegerBlock block)
        {
            try
            {
                return block?.GetProperties()?.GetInteger("Value") ?? 0;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// The same silent-skip behaviour as SetDouble, for integer blocks.
        /// </summary>
        private void SetInteger(NXOpen.BlockStyler.IntegerBlock block, int value)
        {
            try
            {
                block?.GetProperties()?.SetInteger("Value", value);
            }
            catch
            {
            }
        }

        /// <summary>
        /// An unreadable toggle comes back as false, so DefineShank falls back to "no shank".
        /// </summary>
        private bool GetToggle(NXOpen.BlockStyler.Toggle block)
        {
            try
            {
                return block?.GetProperties()?.GetLogical("Value") ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A missing toggle or a failed write is skipped without notice.
        /// </summary>
        private void SetToggle(NXOpen.BlockStyler.Toggle block, bool value)
        {
            try
            {
                block?.GetProperties()?.SetLogical("Value", value);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Creates the lookup lists empty. initialize_cb fills the type and stepover lists and
        /// dialogShown_cb fills the holder list, so all three exist before any callback indexes
        /// into them.
        /// </summary>
        public CreateToolDialog() : base()
        {
            _stepoverTypeEnumList = new List<string>();
            _toolTypeEnumList = new List<string>();
            _holderNameList = new List<string>();
            isUpdating = false;
        }
    }
}
