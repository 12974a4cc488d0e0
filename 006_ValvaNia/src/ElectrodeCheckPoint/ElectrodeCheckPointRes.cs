using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
namespace ValvaNia.ElectrodeCheckPoint
{
    [DebuggerNonUserCode]
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class ElectrodeCheckPointRes
    {
        private static ResourceManager resourceMan;
        private static CultureInfo resourceCulture;
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    ResourceManager resourceManager = new ResourceManager("ValvaNia.ElectrodeCheckPoint.ElectrodeCheckPointRes", typeof(ElectrodeCheckPointRes).Assembly);
                    resourceMan = resourceManager;
                }
                return resourceMan;
            }
        }
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        internal ElectrodeCheckPointRes()
        {
        }
        internal static string Accept_editing
        {
            get
            {
                return ResourceManager.GetString("Accept_editing", resourceCulture);
            }
        }
        internal static string Automatically_generate_measurement_reports
        {
            get
            {
                return ResourceManager.GetString("Automatically_generate_measurement_reports", resourceCulture);
            }
        }
        internal static string Axial
        {
            get
            {
                return ResourceManager.GetString("Axial", resourceCulture);
            }
        }
        internal static string Check_craft_type
        {
            get
            {
                return ResourceManager.GetString("Check_craft_type", resourceCulture);
            }
        }
        internal static string Check_head_name
        {
            get
            {
                return ResourceManager.GetString("Check_head_name", resourceCulture);
            }
        }
        internal static string Check_pin
        {
            get
            {
                return ResourceManager.GetString("Check_pin", resourceCulture);
            }
        }
        internal static string Check_point_craft
        {
            get
            {
                return ResourceManager.GetString("Check_point_craft", resourceCulture);
            }
        }
        internal static string Clear_all_shape_points
        {
            get
            {
                return ResourceManager.GetString("Clear_all_shape_points", resourceCulture);
            }
        }
        internal static string Default_Retreat_Distance
        {
            get
            {
                return ResourceManager.GetString("Default_Retreat_Distance", resourceCulture);
            }
        }
        internal static string Delete_the_selection_point
        {
            get
            {
                return ResourceManager.GetString("Delete_the_selection_point", resourceCulture);
            }
        }
        internal static string Edit_Retreat_Distance
        {
            get
            {
                return ResourceManager.GetString("Edit_Retreat_Distance", resourceCulture);
            }
        }
        internal static string EDM_automatic_centering_Z_touch_point
        {
            get
            {
                return ResourceManager.GetString("EDM_automatic_centering_Z_touch_point", resourceCulture);
            }
        }
        internal static string Electrode_check_point
        {
            get
            {
                return ResourceManager.GetString("Electrode_check_point", resourceCulture);
            }
        }
        internal static string Electrode_Non_fixture_measurement
        {
            get
            {
                return ResourceManager.GetString("Electrode_Non-fixture_measurement", resourceCulture);
            }
        }
        internal static string Fine
        {
            get
            {
                return ResourceManager.GetString("Fine", resourceCulture);
            }
        }
        internal static string Generating_the_measurement_report
        {
            get
            {
                return ResourceManager.GetString("Generating_the_measurement_report", resourceCulture);
            }
        }
        internal static string List_selected_deletion_point
        {
            get
            {
                return ResourceManager.GetString("List_selected_deletion_point", resourceCulture);
            }
        }
        internal static string Lower_Tolerance
        {
            get
            {
                return ResourceManager.GetString("Lower_Tolerance", resourceCulture);
            }
        }
        internal static string Mt_Upload
        {
            get
            {
                return ResourceManager.GetString("Mt_Upload", resourceCulture);
            }
        }
        internal static string No_suitable_probe_was_found_for_this_measurement_point
        {
            get
            {
                return ResourceManager.GetString("No_suitable_probe_was_found_for_this_measurement_point", resourceCulture);
            }
        }
        internal static string Number
        {
            get
            {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        internal static string Point_type
        {
            get
            {
                return ResourceManager.GetString("Point_type", resourceCulture);
            }
        }
        internal static string Position
        {
            get
            {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }
        internal static string Retreat
        {
            get
            {
                return ResourceManager.GetString("Retreat", resourceCulture);
            }
        }
        internal static string Rough
        {
            get
            {
                return ResourceManager.GetString("Rough", resourceCulture);
            }
        }
        internal static string Rough_and_fine_electrode
        {
            get
            {
                return ResourceManager.GetString("Rough_and_fine_electrode", resourceCulture);
            }
        }
        internal static string Save_PMI_points
        {
            get
            {
                return ResourceManager.GetString("Save_PMI_points", resourceCulture);
            }
        }
        internal static string Saved_points
        {
            get
            {
                return ResourceManager.GetString("Saved_points", resourceCulture);
            }
        }
        internal static string Semi_Finish
        {
            get
            {
                return ResourceManager.GetString("Semi_Finish", resourceCulture);
            }
        }
        internal static string Setting
        {
            get
            {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        internal static string Shape_point_sorting
        {
            get
            {
                return ResourceManager.GetString("Shape_point_sorting", resourceCulture);
            }
        }
        internal static string Upper_tolerance
        {
            get
            {
                return ResourceManager.GetString("Upper_tolerance", resourceCulture);
            }
        }
        internal static string Vector
        {
            get
            {
                return ResourceManager.GetString("Vector", resourceCulture);
            }
        }
        internal static string Z_axis_datum_plane_spark_gap_deduction
        {
            get
            {
                return ResourceManager.GetString("Z-axis_datum_plane_spark_gap_deduction", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The drawing has been downloaded; opening it.
        /// </summary>
        internal static string DrawingDownloadCompleteOpening
        {
            get
            {
                return ResourceManager.GetString("DrawingDownloadCompleteOpening", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The drawing is loaded; reading its information.
        /// </summary>
        internal static string DrawingLoadCompleteReadingInfo
        {
            get
            {
                return ResourceManager.GetString("DrawingLoadCompleteReadingInfo", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The drawing could not be loaded: no work part.
        /// </summary>
        internal static string DrawingLoadFailedCannotGetWorkPart
        {
            get
            {
                return ResourceManager.GetString("DrawingLoadFailedCannotGetWorkPart", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The drawing could not be loaded; please check the file.
        /// </summary>
        internal static string DrawingLoadFailedCheckFile
        {
            get
            {
                return ResourceManager.GetString("DrawingLoadFailedCheckFile", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The drawing number does not match the electrode: {0}.
        /// </summary>
        internal static string DrawingNumberMismatch
        {
            get
            {
                return ResourceManager.GetString("DrawingNumberMismatch", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The electrode analysis data is not loaded.
        /// </summary>
        internal static string ElectrodeAnalysisDataNotLoaded
        {
            get
            {
                return ResourceManager.GetString("ElectrodeAnalysisDataNotLoaded", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The electrode attribute data is missing.
        /// </summary>
        internal static string ElectrodeAttributeDataMissing
        {
            get
            {
                return ResourceManager.GetString("ElectrodeAttributeDataMissing", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The electrode has not been checked; there is no report.
        /// </summary>
        internal static string ElectrodeNotCheckedNoReport
        {
            get
            {
                return ResourceManager.GetString("ElectrodeNotCheckedNoReport", resourceCulture);
            }
        }
        /// <summary>
        ///   Looks up a localized string similar to The electrode has not been measured; there is no report data.
        /// </summary>
        internal static string ElectrodeNotMeasuredNoReportData
        {
            get
            {
                return ResourceManager.GetString("ElectrodeNotMeasuredNoReportData", resourceCulture);
            }
        }
    }
}
