using System.CodeDom.Compiler;
using System.Globalization;
using System.ComponentModel;
using System.Resources;
using System.Diagnostics;
namespace ValvaNia.Utils
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class ToolsRes
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal ToolsRes()
        {
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager resourceManager = new ResourceManager("ValvaNia.Utils.ToolsRes", typeof(ToolsRes).Assembly);
                    resourceMan = resourceManager;
                }

                return resourceMan;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string All => ResourceManager.GetString("All", resourceCulture);

        internal static string Can_not_find_the_datum_plane => ResourceManager.GetString("Can_not_find_the_datum_plane", resourceCulture);

        internal static string Can_not_find_the_datum_side => ResourceManager.GetString("Can_not_find_the_datum_side", resourceCulture);

        internal static string Can_t_find_the_electrode_direction_and_datum_plane => ResourceManager.GetString("Can_t_find_the_electrode_direction_and_datum_plane", resourceCulture);

        internal static string Cancel => ResourceManager.GetString("Cancel", resourceCulture);

        internal static string Circular_surface => ResourceManager.GetString("Circular_surface", resourceCulture);

        internal static string Completed => ResourceManager.GetString("Completed", resourceCulture);

        internal static string Current_measurement_point_interference => ResourceManager.GetString("Current_measurement_point_interference", resourceCulture);

        internal static string Curved_surface => ResourceManager.GetString("Curved_surface", resourceCulture);

        internal static string Datum_body_interference_Do_you_need_automatic_elevation => ResourceManager.GetString("Datum_body_interference_Do_you_need_automatic_elevation", resourceCulture);

        internal static string Datum_plane => ResourceManager.GetString("Datum_plane", resourceCulture);

        internal static string Datum_side => ResourceManager.GetString("Datum_side", resourceCulture);

        internal static string EDM_automatic_centering_The_Z_touch_surface_requires_at_least_one_measuring_point => ResourceManager.GetString("EDM_automatic_centering_The_Z_touch_surface_requires_at_least_one_measuring_point", resourceCulture);

        internal static string EDM_direction_Retract_distance => ResourceManager.GetString("EDM_direction_Retract_distance", resourceCulture);

        internal static string EDM_spindle_has_interference => ResourceManager.GetString("EDM_spindle_has_interference", resourceCulture);

        internal static string EDM_Z_datum => ResourceManager.GetString("EDM_Z_datum", resourceCulture);

        internal static string Electrode_entity_cannot_be_obtained => ResourceManager.GetString("Electrode_entity_cannot_be_obtained", resourceCulture);

        internal static string Electrode_height_exceeding_the_maximum_height_of_standard_materials => ResourceManager.GetString("Electrode_height_exceeding_the_maximum_height_of_standard_materials", resourceCulture);

        internal static string Electrode_Material_Inventory_Statement => ResourceManager.GetString("Electrode Material Inventory Statement", resourceCulture);

        internal static string Electrode_retraction_distance_interference => ResourceManager.GetString("Electrode_retraction_distance_interference", resourceCulture);

        internal static string Electrodes_and_workpieces_are_not_allowed_to_be_on_the_same_layer => ResourceManager.GetString("Electrodes_and_workpieces_are_not_allowed_to_be_on_the_same_layer", resourceCulture);

        internal static string End_Point => ResourceManager.GetString("End_Point", resourceCulture);

        internal static string Error => ResourceManager.GetString("Error", resourceCulture);

        internal static string Export_Successful => ResourceManager.GetString("Export Successful", resourceCulture);

        internal static string First_point => ResourceManager.GetString("First_point", resourceCulture);

        internal static string Found_the_latest_version_of_Lanrelor_All_NX_programs_will_be_closed_during_the_update_process_Do_you_want_to_continue => ResourceManager.GetString("Found_the_latest_version_of_Lanrelor_All_NX_programs_will_be_closed_during_the_update_process_Do_you_want_to_continue", resourceCulture);

        internal static string Information => ResourceManager.GetString("Information", resourceCulture);

        internal static string Inverted_face => ResourceManager.GetString("Inverted_face", resourceCulture);

        internal static string Load_saved_points => ResourceManager.GetString("Load_saved_points", resourceCulture);

        internal static string Measurement_point_upload_failed => ResourceManager.GetString("Measurement_point_upload_failed", resourceCulture);

        internal static string More_than_10_of_the_surfaces_of_the_shape_do_not_have_points_created_Please_create_points_manually => ResourceManager.GetString("More_than_10_of_the_surfaces_of_the_shape_do_not_have_points_created_Please_create_points_manually", resourceCulture);

        internal static string No => ResourceManager.GetString("No", resourceCulture);

        internal static string No_electrode_properties => ResourceManager.GetString("No_electrode_properties", resourceCulture);

        internal static string No_measuring_needle => ResourceManager.GetString("No_measuring_needle", resourceCulture);

        internal static string No_steel_parts_shown => ResourceManager.GetString("No_steel_parts_shown", resourceCulture);

        internal static string No_suitable_standard_specifications_found => ResourceManager.GetString("No_suitable_standard_specifications_found", resourceCulture);

        internal static string Number_Measuring_needle_Rotation_angle => ResourceManager.GetString("Number_Measuring_needle_Rotation_angle", resourceCulture);

        internal static string Numbers_are_not_allowed_to_contain_the_character_please_rename => ResourceManager.GetString("Numbers_are_not_allowed_to_contain_the_character_please_rename", resourceCulture);

        internal static string OK => ResourceManager.GetString("OK", resourceCulture);

        internal static string Other_body_parameters_are_related_to_this_electrode__please_remove_other_body_parameters_first => ResourceManager.GetString("Other_body_parameters_are_related_to_this_electrode,_please_remove_other_body_parameters_first", resourceCulture);

        internal static string Plane => ResourceManager.GetString("Plane", resourceCulture);

        internal static string Please_add_the_workpiece_and_select_the_datum_plane => ResourceManager.GetString("Please_add_the_workpiece_and_select_the_datum_plane", resourceCulture);

        internal static string Please_choose_a_shortcut_path => ResourceManager.GetString("Please_choose_a_shortcut_path", resourceCulture);

        internal static string Please_enter_the_number_of_fine_electrodes => ResourceManager.GetString("Please_enter_the_number_of_fine_electrodes", resourceCulture);

        internal static string Please_enter_the_number_of_rough_electrodes => ResourceManager.GetString("Please_enter_the_number_of_rough_electrodes", resourceCulture);

        internal static string Please_enter_the_number_of_semifine_electrodes => ResourceManager.GetString("Please_enter_the_number_of_semifine_electrodes", resourceCulture);

        internal static string Please_manually_set_the_shaped_electrode => ResourceManager.GetString("Please_manually_set_the_shaped_electrode", resourceCulture);

        internal static string Please_open_a_file => ResourceManager.GetString("Please_open_a_file", resourceCulture);

        internal static string Please_select_a_component => ResourceManager.GetString("Please_select_a_component", resourceCulture);

        internal static string Please_select_a_right_angled_datum_plane_and_a_side => ResourceManager.GetString("Please_select_a_right-angled_datum_plane_and_a_side", resourceCulture);

        internal static string Please_select_datum_plane_and_side_face => ResourceManager.GetString("Please_select_datum_plane_and_side_face", resourceCulture);

        internal static string Please_select_electrode_plane => ResourceManager.GetString("Please_select_electrode_plane", resourceCulture);

        internal static string Please_select_electrodes => ResourceManager.GetString("Please_select_electrodes", resourceCulture);

        internal static string Please_select_the_electrode_center_point => ResourceManager.GetString("Please_select_the_electrode_center_point", resourceCulture);

        internal static string Please_select_the_entity => ResourceManager.GetString("Please_select_the_entity", resourceCulture);

        internal static string Please_select_the_face => ResourceManager.GetString("Please_select_the_face", resourceCulture);

        internal static string Please_select_the_post_processing_machine => ResourceManager.GetString("Please_select_the_post_processing_machine", resourceCulture);

        internal static string Please_specify_the_coarse_and_fine_types_for_the_following_points => ResourceManager.GetString("Please_specify_the_coarse_and_fine_types_for_the_following_points", resourceCulture);

        internal static string Please_tick_at_least_one_coarse__medium_and_fine_electrode => ResourceManager.GetString("Please_tick_at_least_one_coarse,_medium_and_fine_electrode", resourceCulture);

        internal static string Prompt => ResourceManager.GetString("Prompt", resourceCulture);

        internal static string Red_inverted_surface => ResourceManager.GetString("Red_inverted_surface", resourceCulture);

        internal static string Running_automatically_Waiting_for_the_measured_electrodes => ResourceManager.GetString("Running_automatically_Waiting_for_the_measured_electrodes", resourceCulture);

        internal static string S_Fine => ResourceManager.GetString("S_Fine", resourceCulture);

        internal static string S_Rough => ResourceManager.GetString("S_Rough", resourceCulture);

        internal static string S_Semi_Finish => ResourceManager.GetString("S_Semi_Finish", resourceCulture);

        internal static string Second_point => ResourceManager.GetString("Second_point", resourceCulture);

        internal static string Select_Point => ResourceManager.GetString("Select_Point", resourceCulture);

        internal static string Select_the_point_of_the_Z_datum_plane => ResourceManager.GetString("Select_the_point_of_the_Z_datum_plane", resourceCulture);

        internal static string Shape_Interference_Entity_has_been_generated => ResourceManager.GetString("Shape_Interference_Entity_has_been_generated", resourceCulture);

        internal static string Shape_surface => ResourceManager.GetString("Shape_surface", resourceCulture);

        internal static string Shortcut_path_not_set => ResourceManager.GetString("Shortcut_path_not_set", resourceCulture);

        internal static string Side => ResourceManager.GetString("Side", resourceCulture);

        internal static string Start_Point => ResourceManager.GetString("Start_Point", resourceCulture);

        internal static string Template_file_does_not_exist => ResourceManager.GetString("Template file does not exist", resourceCulture);

        internal static string Template_file_is_occupied__please_close_and_re_export_Excel_ => ResourceManager.GetString("Template file is occupied, please close and re-export Excel!", resourceCulture);

        internal static string The_base_is_out_of_electrode_range => ResourceManager.GetString("The_base_is_out_of_electrode_range", resourceCulture);

        internal static string The_body_interferes => ResourceManager.GetString("The_body_interferes", resourceCulture);

        internal static string The_coordinate_upload_failed => ResourceManager.GetString("The_coordinate_upload_failed", resourceCulture);

        internal static string The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges => ResourceManager.GetString("The_currently_selected_face_cannot_generate_data_please_select_the_face_with_better_edges", resourceCulture);

        internal static string The_datum_base_interferes => ResourceManager.GetString("The_datum_base_interferes", resourceCulture);

        internal static string The_datum_plane_can_only_have_four_measurement_points => ResourceManager.GetString("The_datum_plane_can_only_have_four_measurement_points", resourceCulture);

        internal static string The_datum_side_requires_at_least_num_detection_points => ResourceManager.GetString("The_datum_side_requires_at_least_num_detection_points", resourceCulture);

        internal static string The_depth_of_the_point_exceeds_the_datum_plane_Are_you_sure => ResourceManager.GetString("The_depth_of_the_point_exceeds_the_datum_plane_Are_you_sure", resourceCulture);

        internal static string The_direction_on_the_datum_side_can_only_have_measurement_point => ResourceManager.GetString("The_direction_on_the_datum_side_can_only_have_measurement_point", resourceCulture);

        internal static string The_drawing_already_has_the_same_number_please_delete_the_drawing_page => ResourceManager.GetString("The_drawing_already_has_the_same_number_please_delete_the_drawing_page", resourceCulture);

        internal static string The_drawing_file_does_not_exist => ResourceManager.GetString("The_drawing_file_does_not_exist", resourceCulture);

        internal static string The_electrode_does_not_have_the_rough_and_fine_integrated_attribute => ResourceManager.GetString("The_electrode_does_not_have_the_rough_and_fine_integrated_attribute", resourceCulture);

        internal static string The_electrode_does_not_have_the_rough_and_fine_integrated_attribute_Do_you_want_to_continue => ResourceManager.GetString("The_electrode_does_not_have_the_rough_and_fine_integrated_attribute_Do_you_want_to_continue", resourceCulture);

        internal static string The_electrode_has_been_rotated_by_an_angle_Please_restore_the_electrode_to_its_unrotated_angle_again => ResourceManager.GetString("The_electrode_has_been_rotated_by_an_angle_Please_restore_the_electrode_to_its_unrotated_angle_again", resourceCulture);

        internal static string The_extension_rod_interferes => ResourceManager.GetString("The_extension_rod_interferes", resourceCulture);

        internal static string The_file_already_exists => ResourceManager.GetString("The_file_already_exists", resourceCulture);

        internal static string The_fixture_interferes => ResourceManager.GetString("The_fixture_interferes", resourceCulture);

        internal static string The_material_size_L_shall_not_be_less_than_the_datum_base_size => ResourceManager.GetString("The_material_size_L_shall_not_be_less_than_the_datum_base_size", resourceCulture);

        internal static string The_material_size_W_shall_not_be_less_than_the_datum_base_size => ResourceManager.GetString("The_material_size_W_shall_not_be_less_than_the_datum_base_size", resourceCulture);

        internal static string The_maximum_electrode_size_exceeds_the_limit => ResourceManager.GetString("The_maximum_electrode_size_exceeds_the_limit", resourceCulture);

        internal static string The_NC_program_list_upload_failed => ResourceManager.GetString("The_NC_program_list_upload_failed", resourceCulture);

        internal static string The_number_already_exists_do_you_want_to_continue => ResourceManager.GetString("The_number_already_exists_do_you_want_to_continue", resourceCulture);

        internal static string The_number_cannot_be_empty => ResourceManager.GetString("The_number_cannot_be_empty", resourceCulture);

        internal static string The_selected_electrode_already_has_electrode_properties_Do_you_want_to_delete_the_electrode_properties => ResourceManager.GetString("The_selected_electrode_already_has_electrode_properties_Do_you_want_to_delete_the_electrode_properties", resourceCulture);

        internal static string The_selected_electrode_already_has_electrode_properties_Do_you_want_to_read_the_properties => ResourceManager.GetString("The_selected_electrode_already_has_electrode_properties_Do_you_want_to_read_the_properties", resourceCulture);

        internal static string The_shape_surface_has_no_points_selected_Continue => ResourceManager.GetString("The_shape_surface_has_no_points_selected_Continue", resourceCulture);

        internal static string The_standard_specification_for_increment_was_not_found_Would_you_like_to_increase_the_increment_by_5_and_continue_searching => ResourceManager.GetString("The_standard_specification_for_increment_was_not_found_Would_you_like_to_increase_the_increment_by_5_and_continue_searching", resourceCulture);

        internal static string The_upload_of_the_bill_of_materials_failed => ResourceManager.GetString("The_upload_of_the_bill_of_materials_failed", resourceCulture);

        internal static string The_upload_of_the_electrode_BOM_failed => ResourceManager.GetString("The_upload_of_the_electrode_BOM_failed", resourceCulture);

        internal static string The_upload_of_the_graphic_file_failed => ResourceManager.GetString("The_upload_of_the_graphic_file_failed", resourceCulture);

        internal static string The_workpiece_center_XY_is_neither_centered_nor_single_sided_Continue => ResourceManager.GetString("The_workpiece_center_XY_is_neither_centered_nor_single_sided_Continue", resourceCulture);

        internal static string There_are_already_electrode_properties_Do_you_want_to_reset_new_properties => ResourceManager.GetString("There_are_already_electrode_properties_Do_you_want_to_reset_new_properties", resourceCulture);

        internal static string There_are_no_drawings_Please_make_the_drawings_first => ResourceManager.GetString("There_are_no_drawings_Please_make_the_drawings_first", resourceCulture);

        internal static string There_are_no_points_created_on_the_surfaces_of_the_shape_Please_create_points_manually => ResourceManager.GetString("There_are_no_points_created_on_the_surfaces_of_the_shape_Please_create_points_manually", resourceCulture);

        internal static string There_is_no_EDM_measuring_needle_Please_add_a_measuring_needle_first => ResourceManager.GetString("There_is_no_EDM_measuring_needle_Please_add_a_measuring_needle_first", resourceCulture);

        internal static string Top => ResourceManager.GetString("Top", resourceCulture);

        internal static string Total_time_seconds => ResourceManager.GetString("Total_time_seconds", resourceCulture);

        internal static string Upload_successful => ResourceManager.GetString("Upload_successful", resourceCulture);

        internal static string Warning => ResourceManager.GetString("Warning", resourceCulture);

        internal static string Yes => ResourceManager.GetString("Yes", resourceCulture);

        internal static string You_can_set_more_shortcut_paths => ResourceManager.GetString("You_can_set_more_shortcut_paths", resourceCulture);
    }
}
