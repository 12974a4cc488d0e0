namespace ValvaNia.ElectrodeInfo {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.CodeDom.Compiler;

    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [DebuggerNonUserCode()]
    [CompilerGenerated()]
    internal class ElectrodeExplorerRes {
        
        private static System.Resources.ResourceManager resourceMan;
        
        private static System.Globalization.CultureInfo resourceCulture;
        
        internal ElectrodeExplorerRes() {
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("ValvaNia.ElectrodeInfo.ElectrodeExplorerRes", typeof(ElectrodeExplorerRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string _Open_Folder {
            get {
                return ResourceManager.GetString(" Open_Folder", resourceCulture);
            }
        }
        
        internal static string All_export_tasks_have_been_completed {
            get {
                return ResourceManager.GetString("All_export_tasks_have_been_completed", resourceCulture);
            }
        }
        
        internal static string Are_you_sure_to_cancel {
            get {
                return ResourceManager.GetString("Are_you_sure_to_cancel", resourceCulture);
            }
        }
        
        internal static string Attribute {
            get {
                return ResourceManager.GetString("Attribute", resourceCulture);
            }
        }
        
        internal static string Auto_Generate_Result {
            get {
                return ResourceManager.GetString("Auto_Generate_Result", resourceCulture);
            }
        }
        
        internal static string Auto_print {
            get {
                return ResourceManager.GetString("Auto_print", resourceCulture);
            }
        }
        
        internal static string Barcode_ID {
            get {
                return ResourceManager.GetString("Barcode_ID", resourceCulture);
            }
        }
        
        internal static string Batch_post_Process {
            get {
                return ResourceManager.GetString("Batch_post_Process", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string Check_Data {
            get {
                return ResourceManager.GetString("Check_Data", resourceCulture);
            }
        }
        
        internal static string Check_Point {
            get {
                return ResourceManager.GetString("Check_Point", resourceCulture);
            }
        }
        
        internal static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        internal static string Coordinate {
            get {
                return ResourceManager.GetString("Coordinate", resourceCulture);
            }
        }
        
        internal static string Create_At {
            get {
                return ResourceManager.GetString("Create_At", resourceCulture);
            }
        }
        
        internal static string Creater {
            get {
                return ResourceManager.GetString("Creater", resourceCulture);
            }
        }
        
        internal static string Customer {
            get {
                return ResourceManager.GetString("Customer", resourceCulture);
            }
        }
        
        internal static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        internal static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        internal static string Demand_Date {
            get {
                return ResourceManager.GetString("Demand_Date", resourceCulture);
            }
        }
        
        internal static string Detailed_Information {
            get {
                return ResourceManager.GetString("Detailed_Information", resourceCulture);
            }
        }
        
        internal static string Display_part {
            get {
                return ResourceManager.GetString("Display_part", resourceCulture);
            }
        }
        
        internal static string Do_you_want_to_save_this_data {
            get {
                return ResourceManager.GetString("Do_you_want_to_save_this_data", resourceCulture);
            }
        }
        
        internal static string Drafting {
            get {
                return ResourceManager.GetString("Drafting", resourceCulture);
            }
        }
        
        internal static string EDM_Direction {
            get {
                return ResourceManager.GetString("EDM_Direction", resourceCulture);
            }
        }
        
        internal static string Electrode_Drawing {
            get {
                return ResourceManager.GetString("Electrode_Drawing", resourceCulture);
            }
        }
        
        internal static string Electrode_ID {
            get {
                return ResourceManager.GetString("Electrode_ID", resourceCulture);
            }
        }
        
        internal static string Electrode_Information {
            get {
                return ResourceManager.GetString("Electrode_Information", resourceCulture);
            }
        }
        
        internal static string Electrode_Information_Preview {
            get {
                return ResourceManager.GetString("Electrode_Information_Preview", resourceCulture);
            }
        }
        
        internal static string Electrode_List {
            get {
                return ResourceManager.GetString("Electrode_List", resourceCulture);
            }
        }
        
        internal static string Electrode_Material_List {
            get {
                return ResourceManager.GetString("Electrode_Material_List", resourceCulture);
            }
        }
        
        internal static string ElectrodeExplorer {
            get {
                return ResourceManager.GetString("ElectrodeExplorer", resourceCulture);
            }
        }
        
        internal static string Error_information {
            get {
                return ResourceManager.GetString("Error_information", resourceCulture);
            }
        }
        
        internal static string Excel_Export {
            get {
                return ResourceManager.GetString("Excel_Export", resourceCulture);
            }
        }
        
        internal static string Export_and_save_data {
            get {
                return ResourceManager.GetString("Export_and_save_data", resourceCulture);
            }
        }
        
        internal static string Export_Part {
            get {
                return ResourceManager.GetString("Export_Part", resourceCulture);
            }
        }
        
        internal static string Export_PDF {
            get {
                return ResourceManager.GetString("Export_PDF", resourceCulture);
            }
        }
        
        internal static string Export_selection {
            get {
                return ResourceManager.GetString("Export_selection", resourceCulture);
            }
        }
        
        internal static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        internal static string Generate {
            get {
                return ResourceManager.GetString("Generate", resourceCulture);
            }
        }
        
        internal static string Generate_Check_Point {
            get {
                return ResourceManager.GetString("Generate_Check_Point", resourceCulture);
            }
        }
        
        internal static string Generate_result {
            get {
                return ResourceManager.GetString("Generate_result", resourceCulture);
            }
        }
        
        internal static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        internal static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        internal static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        internal static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        internal static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        internal static string Load_Electrode {
            get {
                return ResourceManager.GetString("Load_Electrode", resourceCulture);
            }
        }
        
        internal static string Materials {
            get {
                return ResourceManager.GetString("Materials", resourceCulture);
            }
        }
        
        internal static string Measurement_Result {
            get {
                return ResourceManager.GetString("Measurement_Result", resourceCulture);
            }
        }
        
        internal static string Mold_number {
            get {
                return ResourceManager.GetString("Mold_number", resourceCulture);
            }
        }
        
        internal static string More_Properties {
            get {
                return ResourceManager.GetString("More_Properties", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        internal static string Open_Electrode_Part {
            get {
                return ResourceManager.GetString("Open_Electrode_Part", resourceCulture);
            }
        }
        
        internal static string Order_ID {
            get {
                return ResourceManager.GetString("Order_ID", resourceCulture);
            }
        }
        
        internal static string Overwrite_old_part_files {
            get {
                return ResourceManager.GetString("Overwrite_old_part_files", resourceCulture);
            }
        }
        
        internal static string Part {
            get {
                return ResourceManager.GetString("Part", resourceCulture);
            }
        }
        
        internal static string PDF {
            get {
                return ResourceManager.GetString("PDF", resourceCulture);
            }
        }
        
        internal static string PDF_export_tasks_have_been_completed {
            get {
                return ResourceManager.GetString("PDF_export_tasks_have_been_completed", resourceCulture);
            }
        }
        
        internal static string Pick_point {
            get {
                return ResourceManager.GetString("Pick_point", resourceCulture);
            }
        }
        
        internal static string Please_manually_take_points_for_the_wire_cut_electrode {
            get {
                return ResourceManager.GetString("Please_manually_take_points_for_the_wire_cut_electrode", resourceCulture);
            }
        }
        
        internal static string Please_select_the_electrode {
            get {
                return ResourceManager.GetString("Please_select_the_electrode", resourceCulture);
            }
        }
        
        internal static string Please_select_the_electrode_has_part {
            get {
                return ResourceManager.GetString("Please_select_the_electrode_has_part", resourceCulture);
            }
        }
        
        internal static string Please_select_the_numbers_that_need_to_be_exported {
            get {
                return ResourceManager.GetString("Please_select_the_numbers_that_need_to_be_exported", resourceCulture);
            }
        }
        
        internal static string Post_Process {
            get {
                return ResourceManager.GetString("Post_Process", resourceCulture);
            }
        }
        
        internal static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        internal static string Print_Preview {
            get {
                return ResourceManager.GetString("Print_Preview", resourceCulture);
            }
        }
        
        internal static string Probe_Stylus {
            get {
                return ResourceManager.GetString("Probe_Stylus", resourceCulture);
            }
        }
        
        internal static string Program {
            get {
                return ResourceManager.GetString("Program", resourceCulture);
            }
        }
        
        internal static string Property {
            get {
                return ResourceManager.GetString("Property", resourceCulture);
            }
        }
        
        internal static string Remark {
            get {
                return ResourceManager.GetString("Remark", resourceCulture);
            }
        }
        
        internal static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        internal static string Scan {
            get {
                return ResourceManager.GetString("Scan", resourceCulture);
            }
        }
        
        internal static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        internal static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        internal static string Select_All {
            get {
                return ResourceManager.GetString("Select_All", resourceCulture);
            }
        }
        
        internal static string Select_Check {
            get {
                return ResourceManager.GetString("Select_Check", resourceCulture);
            }
        }
        
        internal static string Select_Coordinate {
            get {
                return ResourceManager.GetString("Select_Coordinate", resourceCulture);
            }
        }
        
        internal static string Select_Program {
            get {
                return ResourceManager.GetString("Select_Program", resourceCulture);
            }
        }
        
        internal static string Select_Stp {
            get {
                return ResourceManager.GetString("Select_Stp", resourceCulture);
            }
        }
        
        internal static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        
        internal static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        internal static string The_file_already_exists_Please_delete_the_file_and_try_again {
            get {
                return ResourceManager.GetString("The_file_already_exists_Please_delete_the_file_and_try_again", resourceCulture);
            }
        }
        
        internal static string The_following_materials_have_been_submitted_Whether_to_continue {
            get {
                return ResourceManager.GetString("The_following_materials_have_been_submitted_Whether_to_continue", resourceCulture);
            }
        }
        
        internal static string The_path_does_not_exist_Please_set_the_path_for_reading_the_measured_barcodes {
            get {
                return ResourceManager.GetString("The_path_does_not_exist_Please_set_the_path_for_reading_the_measured_barcodes", resourceCulture);
            }
        }
        
        internal static string There_are_no_drawings {
            get {
                return ResourceManager.GetString("There_are_no_drawings", resourceCulture);
            }
        }
        
        internal static string There_is_no_EDM_coordinate_data_ {
            get {
                return ResourceManager.GetString("There_is_no_EDM_coordinate_data.", resourceCulture);
            }
        }
        
        internal static string Total {
            get {
                return ResourceManager.GetString("Total", resourceCulture);
            }
        }
        
        internal static string Uncheck {
            get {
                return ResourceManager.GetString("Uncheck", resourceCulture);
            }
        }
        
        internal static string Update {
            get {
                return ResourceManager.GetString("Update", resourceCulture);
            }
        }
        
        internal static string Update_Log {
            get {
                return ResourceManager.GetString("Update_Log", resourceCulture);
            }
        }
        
        internal static string Upload {
            get {
                return ResourceManager.GetString("Upload", resourceCulture);
            }
        }
        
        internal static string Upload_At {
            get {
                return ResourceManager.GetString("Upload_At", resourceCulture);
            }
        }
        
        internal static string Upload_Check_Bills {
            get {
                return ResourceManager.GetString("Upload_Check_Bills", resourceCulture);
            }
        }
        
        internal static string Upload_Coordinates {
            get {
                return ResourceManager.GetString("Upload_Coordinates", resourceCulture);
            }
        }
        
        internal static string Upload_Data {
            get {
                return ResourceManager.GetString("Upload_Data", resourceCulture);
            }
        }
        
        internal static string Upload_electrode_BOM {
            get {
                return ResourceManager.GetString("Upload_electrode_BOM", resourceCulture);
            }
        }
        
        internal static string Upload_Electrode_Graphic_Files {
            get {
                return ResourceManager.GetString("Upload_Electrode_Graphic_Files", resourceCulture);
            }
        }
        
        internal static string Upload_Program_Bills {
            get {
                return ResourceManager.GetString("Upload_Program_Bills", resourceCulture);
            }
        }
        
        internal static string Upload_successful {
            get {
                return ResourceManager.GetString("Upload_successful", resourceCulture);
            }
        }
        
        internal static string Upload_task_end {
            get {
                return ResourceManager.GetString("Upload_task_end", resourceCulture);
            }
        }
        
        internal static string All_Materials {
            get {
                return ResourceManager.GetString("All_Materials", resourceCulture);
            }
        }
        
        internal static string Do_you_want_to_delete_this_data {
            get {
                return ResourceManager.GetString("Do_you_want_to_delete_this_data", resourceCulture);
            }
        }
        
        internal static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        internal static string View_Point {
            get {
                return ResourceManager.GetString("View_Point", resourceCulture);
            }
        }
    }
}
