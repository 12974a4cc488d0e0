// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>The function library's constants (the values the add-in passes).</summary>
    public static partial class UFConstants
    {
        public const int UF_CSYS_ROOT_COORDS = 1;
        public const int UF_CSYS_WORK_COORDS = 2;
        public const int UF_CSYS_ROOT_WCS_COORDS = 3;
        public const int UF_point_type = 2;
        public const int UF_line_type = 3;
        public const int UF_coordinate_system_type = 45;
        public const int UF_view_type = 60;
        public const int UF_component_type = 63;
        public const int UF_solid_type = 70;
        public const int UF_faceted_model_type = 139;
        public const int UF_UI_SEL_FEATURE_SOLID_BODY = 36;
        public const int UF_UI_SEL_REJECT = 0;
        public const int UF_UI_SEL_ACCEPT = 1;
        public const int UF_UI_SEL_ACCEPTABLE = UF_UI_SEL_ACCEPT;
        public const int UF_UI_OK = 3;
        public const int UF_face_type = 71;
        public const int UF_LAYER_WORK_LAYER = 1;
        public const int UF_LAYER_ACTIVE_LAYER = 2;
        public const int UF_LAYER_REFERENCE_LAYER = 3;
        public const int UF_LAYER_INACTIVE_LAYER = 4;

        public const int UF_PART_ENGLISH = 2;
        public const int UF_PART_METRIC = 1;
    }
}
