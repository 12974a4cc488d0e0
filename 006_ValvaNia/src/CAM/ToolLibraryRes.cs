namespace ValvaNia.CAM
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ToolLibraryRes {
        
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ToolLibraryRes() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ValvaNia.CAM.ToolLibraryRes", typeof(ToolLibraryRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string _a_B {
            get {
                return ResourceManager.GetString("(a)B", resourceCulture);
            }
        }

        internal static string Add_Library_To_View {
            get {
                return ResourceManager.GetString("Add_Library_To_View", resourceCulture);
            }
        }

        internal static string Add_New_Tool {
            get {
                return ResourceManager.GetString("Add_New_Tool", resourceCulture);
            }
        }

        internal static string Add_Tool {
            get {
                return ResourceManager.GetString("Add_Tool", resourceCulture);
            }
        }

        internal static string Adjust_Register {
            get {
                return ResourceManager.GetString("Adjust_Register", resourceCulture);
            }
        }

        internal static string Back_Insert_Length {
            get {
                return ResourceManager.GetString("Back_Insert_Length", resourceCulture);
            }
        }

        internal static string Ball_Mill {
            get {
                return ResourceManager.GetString("Ball_Mill", resourceCulture);
            }
        }

        internal static string Bare_Radius {
            get {
                return ResourceManager.GetString("Bare_Radius", resourceCulture);
            }
        }

        internal static string Barrel {
            get {
                return ResourceManager.GetString("Barrel", resourceCulture);
            }
        }

        internal static string Barrel_Radius {
            get {
                return ResourceManager.GetString("Barrel_Radius", resourceCulture);
            }
        }

        internal static string Bell_Angle {
            get {
                return ResourceManager.GetString("Bell_Angle", resourceCulture);
            }
        }

        internal static string Bell_Diameter {
            get {
                return ResourceManager.GetString("Bell_Diameter", resourceCulture);
            }
        }

        internal static string Block_Styler {
            get {
                return ResourceManager.GetString("Block_Styler", resourceCulture);
            }
        }

        internal static string Bore {
            get {
                return ResourceManager.GetString("Bore", resourceCulture);
            }
        }

        internal static string Centerdrill {
            get {
                return ResourceManager.GetString("Centerdrill", resourceCulture);
            }
        }

        internal static string Chamfer_Angle {
            get {
                return ResourceManager.GetString("Chamfer_Angle", resourceCulture);
            }
        }

        internal static string Chamfer_Length {
            get {
                return ResourceManager.GetString("Chamfer_Length", resourceCulture);
            }
        }

        internal static string Chamfer_Mill {
            get {
                return ResourceManager.GetString("Chamfer_Mill", resourceCulture);
            }
        }

        internal static string Chamfers_or_corner_radii_must_not_intersect_the_centerline_of_the_tool {
            get {
                return ResourceManager.GetString("Chamfers_or_corner_radii_must_not_intersect_the_centerline_of_the_tool", resourceCulture);
            }
        }

        internal static string Column_Setting {
            get {
                return ResourceManager.GetString("Column_Setting", resourceCulture);
            }
        }

        internal static string Confirm_Delete {
            get {
                return ResourceManager.GetString("Confirm_Delete", resourceCulture);
            }
        }

        internal static string Confirm_Delete_Library {
            get {
                return ResourceManager.GetString("Confirm_Delete_Library", resourceCulture);
            }
        }

        internal static string Confirm_Delete_Tool {
            get {
                return ResourceManager.GetString("Confirm_Delete_Tool", resourceCulture);
            }
        }

        internal static string Copy_Holder {
            get {
                return ResourceManager.GetString("Copy_Holder", resourceCulture);
            }
        }

        internal static string Copy_Library {
            get {
                return ResourceManager.GetString("Copy_Library", resourceCulture);
            }
        }

        internal static string Copy_Tool {
            get {
                return ResourceManager.GetString("Copy_Tool", resourceCulture);
            }
        }

        internal static string Copy_Tool_Library {
            get {
                return ResourceManager.GetString("Copy_Tool_Library", resourceCulture);
            }
        }

        internal static string Core_Drill {
            get {
                return ResourceManager.GetString("Core_Drill", resourceCulture);
            }
        }

        internal static string Corner_Radius {
            get {
                return ResourceManager.GetString("Corner_Radius", resourceCulture);
            }
        }

        internal static string Counter_Bore {
            get {
                return ResourceManager.GetString("Counter_Bore", resourceCulture);
            }
        }

        internal static string Counter_Sink {
            get {
                return ResourceManager.GetString("Counter_Sink", resourceCulture);
            }
        }

        internal static string Create_To_NX {
            get {
                return ResourceManager.GetString("Create_To_NX", resourceCulture);
            }
        }

        internal static string Create_Tool {
            get {
                return ResourceManager.GetString("Create_Tool", resourceCulture);
            }
        }

        internal static string Create_Tool_In_NX {
            get {
                return ResourceManager.GetString("Create_Tool_In_NX", resourceCulture);
            }
        }

        internal static string Current_Library_Empty {
            get {
                return ResourceManager.GetString("Current_Library_Empty", resourceCulture);
            }
        }

        internal static string Cutcom_Register {
            get {
                return ResourceManager.GetString("Cutcom_Register", resourceCulture);
            }
        }

        internal static string Cutting_Parameters {
            get {
                return ResourceManager.GetString("Cutting_Parameters", resourceCulture);
            }
        }

        internal static string Cutting_Parameters_Not_Implemented {
            get {
                return ResourceManager.GetString("Cutting_Parameters_Not_Implemented", resourceCulture);
            }
        }

        internal static string Define_Shank {
            get {
                return ResourceManager.GetString("Define_Shank", resourceCulture);
            }
        }

        internal static string Delect_Holder {
            get {
                return ResourceManager.GetString("Delect_Holder", resourceCulture);
            }
        }

        internal static string Delete_Library {
            get {
                return ResourceManager.GetString("Delete_Library", resourceCulture);
            }
        }

        internal static string Delete_Tool {
            get {
                return ResourceManager.GetString("Delete_Tool", resourceCulture);
            }
        }

        internal static string Delete_Tool_Library {
            get {
                return ResourceManager.GetString("Delete_Tool_Library", resourceCulture);
            }
        }

        internal static string Delete_Tool1 {
            get {
                return ResourceManager.GetString("Delete_Tool1", resourceCulture);
            }
        }

        internal static string Diameter {
            get {
                return ResourceManager.GetString("Diameter", resourceCulture);
            }
        }

        internal static string Error_in_saving_data {
            get {
                return ResourceManager.GetString("Error_in_saving_data", resourceCulture);
            }
        }

        internal static string Excel_Filter {
            get {
                return ResourceManager.GetString("Excel_Filter", resourceCulture);
            }
        }

        internal static string Export_Excel {
            get {
                return ResourceManager.GetString("Export_Excel", resourceCulture);
            }
        }

        internal static string Export_Excel_Success {
            get {
                return ResourceManager.GetString("Export_Excel_Success", resourceCulture);
            }
        }

        internal static string Export_Excel_Title {
            get {
                return ResourceManager.GetString("Export_Excel_Title", resourceCulture);
            }
        }

        internal static string Export_Holder {
            get {
                return ResourceManager.GetString("Export_Holder", resourceCulture);
            }
        }

        internal static string Export_Tool_Library {
            get {
                return ResourceManager.GetString("Export_Tool_Library", resourceCulture);
            }
        }

        internal static string FinishContour {
            get {
                return ResourceManager.GetString("FinishContour", resourceCulture);
            }
        }

        internal static string FinishPlanar {
            get {
                return ResourceManager.GetString("FinishPlanar", resourceCulture);
            }
        }

        internal static string Flute_Length {
            get {
                return ResourceManager.GetString("Flute_Length", resourceCulture);
            }
        }

        internal static string Flutes {
            get {
                return ResourceManager.GetString("Flutes", resourceCulture);
            }
        }

        internal static string Front_Insert_Length {
            get {
                return ResourceManager.GetString("Front_Insert_Length", resourceCulture);
            }
        }

        internal static string Get_Default_Tool_Data {
            get {
                return ResourceManager.GetString("Get_Default_Tool_Data", resourceCulture);
            }
        }

        internal static string Holder_And_Shank {
            get {
                return ResourceManager.GetString("Holder_And_Shank", resourceCulture);
            }
        }

        internal static string Holder_Corner_Radius {
            get {
                return ResourceManager.GetString("Holder_Corner_Radius", resourceCulture);
            }
        }

        internal static string Holder_Name {
            get {
                return ResourceManager.GetString("Holder_Name", resourceCulture);
            }
        }

        internal static string Import_Excel {
            get {
                return ResourceManager.GetString("Import_Excel", resourceCulture);
            }
        }

        internal static string Import_From_NX {
            get {
                return ResourceManager.GetString("Import_From_NX", resourceCulture);
            }
        }

        internal static string Import_Holder {
            get {
                return ResourceManager.GetString("Import_Holder", resourceCulture);
            }
        }

        internal static string Import_Success {
            get {
                return ResourceManager.GetString("Import_Success", resourceCulture);
            }
        }

        internal static string Import_Tool_Library {
            get {
                return ResourceManager.GetString("Import_Tool_Library", resourceCulture);
            }
        }

        internal static string Init_Dialog {
            get {
                return ResourceManager.GetString("Init_Dialog", resourceCulture);
            }
        }

        internal static string Input_New_Library_Name {
            get {
                return ResourceManager.GetString("Input_New_Library_Name", resourceCulture);
            }
        }

        internal static string Input_New_Library_Name_Rename {
            get {
                return ResourceManager.GetString("Input_New_Library_Name_Rename", resourceCulture);
            }
        }

        internal static string Input_New_Tool_Name {
            get {
                return ResourceManager.GetString("Input_New_Tool_Name", resourceCulture);
            }
        }

        internal static string Input_Tools_Library_Name {
            get {
                return ResourceManager.GetString("Input_Tools_Library_Name", resourceCulture);
            }
        }

        internal static string Insert_Angle {
            get {
                return ResourceManager.GetString("Insert_Angle", resourceCulture);
            }
        }

        internal static string Insert_Size {
            get {
                return ResourceManager.GetString("Insert_Size", resourceCulture);
            }
        }

        internal static string Lead_Angle {
            get {
                return ResourceManager.GetString("Lead_Angle", resourceCulture);
            }
        }

        internal static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }

        internal static string Library_Copy_Success {
            get {
                return ResourceManager.GetString("Library_Copy_Success", resourceCulture);
            }
        }

        internal static string Library_Delete_Success {
            get {
                return ResourceManager.GetString("Library_Delete_Success", resourceCulture);
            }
        }

        internal static string Library_Rename_Success {
            get {
                return ResourceManager.GetString("Library_Rename_Success", resourceCulture);
            }
        }

        internal static string Library_Save_Success {
            get {
                return ResourceManager.GetString("Library_Save_Success", resourceCulture);
            }
        }

        internal static string Library_Select {
            get {
                return ResourceManager.GetString("Library_Select", resourceCulture);
            }
        }

        internal static string Load_Libraries {
            get {
                return ResourceManager.GetString("Load_Libraries", resourceCulture);
            }
        }

        internal static string Load_Library {
            get {
                return ResourceManager.GetString("Load_Library", resourceCulture);
            }
        }

        internal static string Lower_Corner_Radius {
            get {
                return ResourceManager.GetString("Lower_Corner_Radius", resourceCulture);
            }
        }

        internal static string Lower_Diameter {
            get {
                return ResourceManager.GetString("Lower_Diameter", resourceCulture);
            }
        }

        internal static string Lower_Radius {
            get {
                return ResourceManager.GetString("Lower_Radius", resourceCulture);
            }
        }

        internal static string Lower_radius_conflicts_with_tip_angle {
            get {
                return ResourceManager.GetString("Lower_radius_conflicts_with_tip_angle", resourceCulture);
            }
        }

        internal static string Lower_radius_incompatible_with_negative_cone {
            get {
                return ResourceManager.GetString("Lower_radius_incompatible_with_negative_cone", resourceCulture);
            }
        }

        internal static string Lower_radius_incompatible_with_positive_cone {
            get {
                return ResourceManager.GetString("Lower_radius_incompatible_with_positive_cone", resourceCulture);
            }
        }

        internal static string Mill {
            get {
                return ResourceManager.GetString("Mill", resourceCulture);
            }
        }

        internal static string Min_Hole_Diameter {
            get {
                return ResourceManager.GetString("Min_Hole_Diameter", resourceCulture);
            }
        }

        internal static string Modify_Tool {
            get {
                return ResourceManager.GetString("Modify_Tool", resourceCulture);
            }
        }

        internal static string Modify_Tool_Not_Implemented {
            get {
                return ResourceManager.GetString("Modify_Tool_Not_Implemented", resourceCulture);
            }
        }

        internal static string Neck_Diameter {
            get {
                return ResourceManager.GetString("Neck_Diameter", resourceCulture);
            }
        }

        internal static string New_Holder {
            get {
                return ResourceManager.GetString("New_Holder", resourceCulture);
            }
        }

        internal static string New_Tool_Library {
            get {
                return ResourceManager.GetString("New_Tool_Library", resourceCulture);
            }
        }

        internal static string Pilot_Diameter {
            get {
                return ResourceManager.GetString("Pilot_Diameter", resourceCulture);
            }
        }

        internal static string Pilot_Length {
            get {
                return ResourceManager.GetString("Pilot_Length", resourceCulture);
            }
        }

        internal static string Pitch {
            get {
                return ResourceManager.GetString("Pitch", resourceCulture);
            }
        }

        internal static string Point_Angle {
            get {
                return ResourceManager.GetString("Point_Angle", resourceCulture);
            }
        }

        internal static string Point_Length {
            get {
                return ResourceManager.GetString("Point_Length", resourceCulture);
            }
        }

        internal static string Reamer {
            get {
                return ResourceManager.GetString("Reamer", resourceCulture);
            }
        }

        internal static string Refresh_failed {
            get {
                return ResourceManager.GetString("Refresh_failed", resourceCulture);
            }
        }

        internal static string Refresh_Library_View {
            get {
                return ResourceManager.GetString("Refresh_Library_View", resourceCulture);
            }
        }

        internal static string Refresh_Tools_View {
            get {
                return ResourceManager.GetString("Refresh_Tools_View", resourceCulture);
            }
        }

        internal static string Relief_Length {
            get {
                return ResourceManager.GetString("Relief_Length", resourceCulture);
            }
        }

        internal static string Relief_Width {
            get {
                return ResourceManager.GetString("Relief_Width", resourceCulture);
            }
        }

        internal static string Rename_Holder {
            get {
                return ResourceManager.GetString("Rename_Holder", resourceCulture);
            }
        }

        internal static string Rename_Library {
            get {
                return ResourceManager.GetString("Rename_Library", resourceCulture);
            }
        }

        internal static string Rename_Tool {
            get {
                return ResourceManager.GetString("Rename_Tool", resourceCulture);
            }
        }

        internal static string Rename_Tool_Library {
            get {
                return ResourceManager.GetString("Rename_Tool_Library", resourceCulture);
            }
        }

        internal static string RoughCut {
            get {
                return ResourceManager.GetString("RoughCut", resourceCulture);
            }
        }

        internal static string Save_column_width {
            get {
                return ResourceManager.GetString("Save_column_width", resourceCulture);
            }
        }

        internal static string Save_Library {
            get {
                return ResourceManager.GetString("Save_Library", resourceCulture);
            }
        }

        internal static string Select_Excel_File {
            get {
                return ResourceManager.GetString("Select_Excel_File", resourceCulture);
            }
        }

        internal static string Select_Library_First {
            get {
                return ResourceManager.GetString("Select_Library_First", resourceCulture);
            }
        }

        internal static string Select_Tool_To_Copy {
            get {
                return ResourceManager.GetString("Select_Tool_To_Copy", resourceCulture);
            }
        }

        internal static string Select_Tool_To_Create {
            get {
                return ResourceManager.GetString("Select_Tool_To_Create", resourceCulture);
            }
        }

        internal static string Select_Tool_To_Delete {
            get {
                return ResourceManager.GetString("Select_Tool_To_Delete", resourceCulture);
            }
        }

        internal static string Select_Tool_To_Modify {
            get {
                return ResourceManager.GetString("Select_Tool_To_Modify", resourceCulture);
            }
        }

        internal static string Select_Tool_To_Rename {
            get {
                return ResourceManager.GetString("Select_Tool_To_Rename", resourceCulture);
            }
        }

        internal static string Select_Tools_To_Import {
            get {
                return ResourceManager.GetString("Select_Tools_To_Import", resourceCulture);
            }
        }

        internal static string SemiFinishContour {
            get {
                return ResourceManager.GetString("SemiFinishContour", resourceCulture);
            }
        }

        internal static string SemiFinishPlanar {
            get {
                return ResourceManager.GetString("SemiFinishPlanar", resourceCulture);
            }
        }

        internal static string Shank_Diameter {
            get {
                return ResourceManager.GetString("Shank_Diameter", resourceCulture);
            }
        }

        internal static string Shank_Length {
            get {
                return ResourceManager.GetString("Shank_Length", resourceCulture);
            }
        }

        internal static string Shank_Taper_Length {
            get {
                return ResourceManager.GetString("Shank_Taper_Length", resourceCulture);
            }
        }

        internal static string Spherical_Mill {
            get {
                return ResourceManager.GetString("Spherical_Mill", resourceCulture);
            }
        }

        internal static string Spot_Drill {
            get {
                return ResourceManager.GetString("Spot_Drill", resourceCulture);
            }
        }

        internal static string Spot_Facing {
            get {
                return ResourceManager.GetString("Spot_Facing", resourceCulture);
            }
        }

        internal static string Std_Drill {
            get {
                return ResourceManager.GetString("Std_Drill", resourceCulture);
            }
        }

        internal static string Step_Drill {
            get {
                return ResourceManager.GetString("Step_Drill", resourceCulture);
            }
        }

        internal static string T_Cutter {
            get {
                return ResourceManager.GetString("T_Cutter", resourceCulture);
            }
        }

        internal static string Tap {
            get {
                return ResourceManager.GetString("Tap", resourceCulture);
            }
        }

        internal static string Taper_Angle {
            get {
                return ResourceManager.GetString("Taper_Angle", resourceCulture);
            }
        }

        internal static string Taper_Diameter_Distance {
            get {
                return ResourceManager.GetString("Taper_Diameter_Distance", resourceCulture);
            }
        }

        internal static string Taper_geometry_conflicts_with_lower_radius {
            get {
                return ResourceManager.GetString("Taper_geometry_conflicts_with_lower_radius", resourceCulture);
            }
        }

        internal static string The_bellangle_must_be_greater_than_the_InsertAngle {
            get {
                return ResourceManager.GetString("The_bellangle_must_be_greater_than_the_InsertAngle", resourceCulture);
            }
        }

        internal static string The_BellDiameter_must_be_greater_than_the_TipDiameter {
            get {
                return ResourceManager.GetString("The_BellDiameter_must_be_greater_than_the_TipDiameter", resourceCulture);
            }
        }

        internal static string The_BellDiameter_must_be_less_than_the_Diameter {
            get {
                return ResourceManager.GetString("The_BellDiameter_must_be_less_than_the_Diameter", resourceCulture);
            }
        }

        internal static string The_chamfer_angle_must_be_between_0_and_90 {
            get {
                return ResourceManager.GetString("The_chamfer_angle_must_be_between_0_and_90", resourceCulture);
            }
        }

        internal static string The_ChamferLength_must_be_greater_than_0 {
            get {
                return ResourceManager.GetString("The_ChamferLength_must_be_greater_than_0", resourceCulture);
            }
        }

        internal static string The_cone_angle_including_the_top_cone_angle_must_be_less_than_90 {
            get {
                return ResourceManager.GetString("The_cone_angle_including_the_top_cone_angle_must_be_less_than_90", resourceCulture);
            }
        }

        internal static string The_corner_radius_cannot_be_negative {
            get {
                return ResourceManager.GetString("The_corner_radius_cannot_be_negative", resourceCulture);
            }
        }

        internal static string The_cutting_edge_length_must_be_greater_than_the_ball_nose_radius {
            get {
                return ResourceManager.GetString("The_cutting_edge_length_must_be_greater_than_the_ball_nose_radius", resourceCulture);
            }
        }

        internal static string The_diameter_of_the_cutting_tool_must_be_greater_than_0 {
            get {
                return ResourceManager.GetString("The_diameter_of_the_cutting_tool_must_be_greater_than_0", resourceCulture);
            }
        }

        internal static string The_diameter_of_the_end_is_smaller_than_that_of_the_neck_and_the_cone_angle_does_not_match_the_length_of_the_blade {
            get {
                return ResourceManager.GetString("The_diameter_of_the_end_is_smaller_than_that_of_the_neck_and_the_cone_angle_does_not_match_the_length_of_the_blade", resourceCulture);
            }
        }

        internal static string The_empty_template_is_exported_successfully_you_can_fill_in_the_data_and_re_import_it {
            get {
                return ResourceManager.GetString("The_empty_template_is_exported_successfully_you_can_fill_in_the_data_and_re_import_it", resourceCulture);
            }
        }

        internal static string The_Flute_length_must_be_greater_than_or_equal_to_the_lower_radius {
            get {
                return ResourceManager.GetString("The_Flute_length_must_be_greater_than_or_equal_to_the_lower_radius", resourceCulture);
            }
        }

        internal static string The_FluteLength_must_be_greater_than_0 {
            get {
                return ResourceManager.GetString("The_FluteLength_must_be_greater_than_0", resourceCulture);
            }
        }

        internal static string The_FluteLength_must_be_greater_than_Length {
            get {
                return ResourceManager.GetString("The_FluteLength_must_be_greater_than_Length", resourceCulture);
            }
        }

        internal static string The_FluteLength_must_be_greater_than_PointLength {
            get {
                return ResourceManager.GetString("The_FluteLength_must_be_greater_than_PointLength", resourceCulture);
            }
        }

        internal static string The_FluteLength_must_be_greater_than_TipLength {
            get {
                return ResourceManager.GetString("The_FluteLength_must_be_greater_than_TipLength", resourceCulture);
            }
        }

        internal static string The_FluteLength_must_be_less_than_Length {
            get {
                return ResourceManager.GetString("The_FluteLength_must_be_less_than_Length", resourceCulture);
            }
        }

        internal static string The_Insert_Angle_must_be_between_0_and_180 {
            get {
                return ResourceManager.GetString("The_Insert_Angle_must_be_between_0_and_180", resourceCulture);
            }
        }

        internal static string The_Insert_Angle_must_be_greater_than_0 {
            get {
                return ResourceManager.GetString("The_Insert_Angle_must_be_greater_than_0", resourceCulture);
            }
        }

        internal static string The_length_must_be_greater_than_the_Point_Length {
            get {
                return ResourceManager.GetString("The_length_must_be_greater_than_the_Point_Length", resourceCulture);
            }
        }

        internal static string The_length_of_the_lower_radius_cannot_be_greater_than_half_of_the_diameter {
            get {
                return ResourceManager.GetString("The_length_of_the_lower_radius_cannot_be_greater_than_half_of_the_diameter", resourceCulture);
            }
        }

        internal static string The_length_of_the_neck_diameter_must_not_be_greater_than_half_of_the_diameter {
            get {
                return ResourceManager.GetString("The_length_of_the_neck_diameter_must_not_be_greater_than_half_of_the_diameter", resourceCulture);
            }
        }

        internal static string The_lower_diameter_cannot_be_larger_than_the_radius {
            get {
                return ResourceManager.GetString("The_lower_diameter_cannot_be_larger_than_the_radius", resourceCulture);
            }
        }

        internal static string The_lower_radius_cannot_be_larger_than_the_diameter {
            get {
                return ResourceManager.GetString("The_lower_radius_cannot_be_larger_than_the_diameter", resourceCulture);
            }
        }

        internal static string The_lower_radius_cannot_be_larger_than_the_radius {
            get {
                return ResourceManager.GetString("The_lower_radius_cannot_be_larger_than_the_radius", resourceCulture);
            }
        }

        internal static string The_Lower_radius_cannot_be_negative {
            get {
                return ResourceManager.GetString("The_Lower_radius_cannot_be_negative", resourceCulture);
            }
        }

        internal static string The_lower_radius_cannot_exceed_half_diameter {
            get {
                return ResourceManager.GetString("The_lower_radius_cannot_exceed_half_diameter", resourceCulture);
            }
        }

        internal static string The_lower_radius_is_too_large_to_be_tangent_to_the_conical_surface {
            get {
                return ResourceManager.GetString("The_lower_radius_is_too_large_to_be_tangent_to_the_conical_surface", resourceCulture);
            }
        }

        internal static string The_lower_radius_plus_the_up_radius_must_be_less_than_or_equal_to_the_Flute_Length {
            get {
                return ResourceManager.GetString("The_lower_radius_plus_the_up_radius_must_be_less_than_or_equal_to_the_Flute_Length", resourceCulture);
            }
        }

        internal static string The_Neck_Diameter_cannot_be_greater_than_the_Diameter {
            get {
                return ResourceManager.GetString("The_Neck_Diameter_cannot_be_greater_than_the_Diameter", resourceCulture);
            }
        }

        internal static string The_NeckDiameter_must_be_greater_than_0 {
            get {
                return ResourceManager.GetString("The_NeckDiameter_must_be_greater_than_0", resourceCulture);
            }
        }

        internal static string The_number_of_tool_flutes_must_be_a_positive_integer {
            get {
                return ResourceManager.GetString("The_number_of_tool_flutes_must_be_a_positive_integer", resourceCulture);
            }
        }

        internal static string The_offset_cannot_be_less_than_0 {
            get {
                return ResourceManager.GetString("The_offset_cannot_be_less_than_0", resourceCulture);
            }
        }

        internal static string The_pitch_must_be_greater_than_zero {
            get {
                return ResourceManager.GetString("The_pitch_must_be_greater_than_zero", resourceCulture);
            }
        }

        internal static string The_Point_Angle_cannot_be_negative {
            get {
                return ResourceManager.GetString("The_Point_Angle_cannot_be_negative", resourceCulture);
            }
        }

        internal static string The_Point_Angle_must_be_between_0_and_180 {
            get {
                return ResourceManager.GetString("The_Point_Angle_must_be_between_0_and_180", resourceCulture);
            }
        }

        internal static string The_Point_Length_must_be_greater_than_zero {
            get {
                return ResourceManager.GetString("The_Point_Length_must_be_greater_than_zero", resourceCulture);
            }
        }

        internal static string The_shanklength_must_be_greater_than_the_shanktaperlength {
            get {
                return ResourceManager.GetString("The_shanklength_must_be_greater_than_the_shanktaperlength", resourceCulture);
            }
        }

        internal static string The_Taper_angle_must_be_between {
            get {
                return ResourceManager.GetString("The_Taper_angle_must_be_between", resourceCulture);
            }
        }

        internal static string The_taper_angle_must_be_between_0_and_180 {
            get {
                return ResourceManager.GetString("The_taper_angle_must_be_between_0_and_180", resourceCulture);
            }
        }

        internal static string The_taper_angle_must_be_between_0_and_70 {
            get {
                return ResourceManager.GetString("The_taper_angle_must_be_between_0_and_70", resourceCulture);
            }
        }

        internal static string The_taper_angle_must_be_greater_than_zero {
            get {
                return ResourceManager.GetString("The_taper_angle_must_be_greater_than_zero", resourceCulture);
            }
        }

        internal static string The_taper_diameter_distance_cannot_be_negative_when_taper_angle_is_positive {
            get {
                return ResourceManager.GetString("The_taper_diameter_distance_cannot_be_negative_when_taper_angle_is_positive", resourceCulture);
            }
        }

        internal static string The_TipAngle_cannot_be_negative {
            get {
                return ResourceManager.GetString("The_TipAngle_cannot_be_negative", resourceCulture);
            }
        }

        internal static string The_tipangle_shall_not_be_greater_than_or_equal_to_90_degrees {
            get {
                return ResourceManager.GetString("The_tipangle_shall_not_be_greater_than_or_equal_to_90_degrees", resourceCulture);
            }
        }

        internal static string The_TipDiameter_cannot_be_negative {
            get {
                return ResourceManager.GetString("The_TipDiameter_cannot_be_negative", resourceCulture);
            }
        }

        internal static string The_TipLength_must_be_greater_than_or_equal_to_zero {
            get {
                return ResourceManager.GetString("The_TipLength_must_be_greater_than_or_equal_to_zero", resourceCulture);
            }
        }

        internal static string The_tool_length_must_be_greater_than_0 {
            get {
                return ResourceManager.GetString("The_tool_length_must_be_greater_than_0", resourceCulture);
            }
        }

        internal static string The_tool_name_already_exists {
            get {
                return ResourceManager.GetString("The_tool_name_already_exists", resourceCulture);
            }
        }

        internal static string The_tool_name_cannot_be_empty {
            get {
                return ResourceManager.GetString("The_tool_name_cannot_be_empty", resourceCulture);
            }
        }

        internal static string The_Up_radius_cannot_be_negative {
            get {
                return ResourceManager.GetString("The_Up_radius_cannot_be_negative", resourceCulture);
            }
        }

        internal static string The_upper_radius_must_be_less_than_or_equal_to_the_allowable_maximum_radius_value {
            get {
                return ResourceManager.GetString("The_upper_radius_must_be_less_than_or_equal_to_the_allowable_maximum_radius_value", resourceCulture);
            }
        }

        internal static string Thread_Mill {
            get {
                return ResourceManager.GetString("Thread_Mill", resourceCulture);
            }
        }

        internal static string Thread_Type {
            get {
                return ResourceManager.GetString("Thread_Type", resourceCulture);
            }
        }

        internal static string Tip_Angle {
            get {
                return ResourceManager.GetString("Tip_Angle", resourceCulture);
            }
        }

        internal static string Tip_Diameter {
            get {
                return ResourceManager.GetString("Tip_Diameter", resourceCulture);
            }
        }

        internal static string Tip_Length {
            get {
                return ResourceManager.GetString("Tip_Length", resourceCulture);
            }
        }

        internal static string Tool_Library {
            get {
                return ResourceManager.GetString("Tool_Library", resourceCulture);
            }
        }

        internal static string Tool_Name {
            get {
                return ResourceManager.GetString("Tool_Name", resourceCulture);
            }
        }

        internal static string Tool_Number {
            get {
                return ResourceManager.GetString("Tool_Number", resourceCulture);
            }
        }

        internal static string Tool_Type {
            get {
                return ResourceManager.GetString("Tool_Type", resourceCulture);
            }
        }

        internal static string Tool_Type_Not_Supported {
            get {
                return ResourceManager.GetString("Tool_Type_Not_Supported", resourceCulture);
            }
        }

        internal static string Unsupported_tool_type {
            get {
                return ResourceManager.GetString("Unsupported_tool_type", resourceCulture);
            }
        }

        internal static string Up_Radius {
            get {
                return ResourceManager.GetString("Up_Radius", resourceCulture);
            }
        }

        internal static string Upper_Corner_Radius {
            get {
                return ResourceManager.GetString("Upper_Corner_Radius", resourceCulture);
            }
        }

        internal static string Upper_Diameter {
            get {
                return ResourceManager.GetString("Upper_Diameter", resourceCulture);
            }
        }

        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }

        internal static string X_Offset {
            get {
                return ResourceManager.GetString("X_Offset", resourceCulture);
            }
        }

        internal static string Y_Center {
            get {
                return ResourceManager.GetString("Y_Center", resourceCulture);
            }
        }

        internal static string Y_Offset {
            get {
                return ResourceManager.GetString("Y_Offset", resourceCulture);
            }
        }

        internal static string Z_Offset {
            get {
                return ResourceManager.GetString("Z_Offset", resourceCulture);
            }
        }
    }
}
