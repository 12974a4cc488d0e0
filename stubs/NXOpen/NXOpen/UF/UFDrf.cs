// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>Drafting images: an image placed from a file on the current sheet.</summary>
    public partial class UFDrf
    {
        public void CreateImageFromFile(string fileName, Tag drawingSheet, double[] origin, out Tag image)
        {
            DrawingImage img = new DrawingImage { OwningPart = Session.GetSession().Parts.Work, FileName = fileName ?? string.Empty };
            if (origin != null && origin.Length >= 2) img.Origin = new Point3d(origin[0], origin[1], origin.Length > 2 ? origin[2] : 0);
            image = img.Tag;
        }

        public void SetImageHeight(Tag image, double height)
        {
            if (NXObjectManager.Get(image) is DrawingImage img) img.Height = height;
        }
    }

}
