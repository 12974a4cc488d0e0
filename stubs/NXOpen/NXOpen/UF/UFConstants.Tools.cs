// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public static partial class UFConstants
    {
        public const int UF_solid_body_subtype = 0;
        public const int UF_solid_face_subtype = 2;
        public const int UF_solid_edge_subtype = 3;
        public const int UF_UI_SEL_FEATURE_ANY_EDGE = 1;
        public const int UF_UI_SEL_FEATURE_ANY_FACE = 20;
        public const int UF_UI_SEL_FEATURE_BODY = 27;
        public const int UF_UI_SEL_FEATURE_SHEET_BODY = 35;
        public const int UF_UI_SEL_SUCCESS = 0;
        public const int UF_UI_FROM_CUSTOM = 4;
        public const int UF_OBJ_NOT_BLANKED = 0;
        public const int UF_OBJ_BLANKED = 1;
        public const int UF_OBJ_DELETED = 0;
        public const int UF_OBJ_ALIVE = 3;
    }
}
