// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFObj
    {
        /// <summary>The host's type and subtype numbers of an object: CAM operations answer the machining
        /// operation type (100) and their kind (110 planar, 210 contour, 260 cavity, 261 face, 263 Z-level);
        /// bodies, faces and edges answer the solid type (70) with subtype 0, 2 and 3.</summary>
        public void AskTypeAndSubtype(Tag obj, out int type, out int subtype)
        {
            TaggedObject o = NXOpen.Utilities.NXObjectManager.Get(obj);
            type = 0;
            subtype = 0;
            if (o is NXOpen.CAM.Operation)
            {
                type = 100;
                if (o is NXOpen.CAM.PlanarMilling) subtype = 110;
                else if (o is NXOpen.CAM.SurfaceContour) subtype = 210;
                else if (o is NXOpen.CAM.CavityMilling) subtype = 260;
                else if (o is NXOpen.CAM.FaceMilling) subtype = 261;
                else if (o is NXOpen.CAM.ZLevelMilling) subtype = 263;
            }
            else if (o is Body) { type = UFConstants.UF_solid_type; subtype = UFConstants.UF_solid_body_subtype; }
            else if (o is Face) { type = UFConstants.UF_solid_type; subtype = UFConstants.UF_solid_face_subtype; }
            else if (o is Edge) { type = UFConstants.UF_solid_type; subtype = UFConstants.UF_solid_edge_subtype; }
        }
    }
}
