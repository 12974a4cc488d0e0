// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.Utilities;

namespace NXOpen.UF
{
    /// <summary>Drafting calls: views imported onto sheets and moved (nothing is drawn).</summary>
    public partial class UFDraw
    {
        /// <summary>Drawing display state: 1 modeling view, 2 drawing sheet.</summary>
        public int DisplayState { get; private set; } = 1;

        public void SetDisplayState(int state) { DisplayState = state; }

        public enum ViewStatus { Selectable, Expanded, Active, NewView, ActiveView = Active }

        /// <summary>How an imported view is set up.</summary>
        public struct ViewInfo
        {
            public double view_scale;
            public ViewStatus view_status;
            public Tag anchor_point;
            public bool inherit_boundary;
            public bool transfer_annotation;
            public string arrangement_name;
            public string model_name;
        }

        /// <summary>Places a base view of the model view on the sheet at the point (sheet
        /// coordinates), with the model view's orientation and the scale asked for.</summary>
        public void ImportView(Tag drawing, Tag view, double[] dwgReference, ref ViewInfo viewInfo, out Tag drawingView)
        {
            Drawings.DrawingSheet sheet = NXObjectManager.Get(drawing) as Drawings.DrawingSheet;
            View model = NXObjectManager.Get(view) as View;
            Drawings.BaseView baseView = new Drawings.BaseView { OwningPart = sheet != null ? sheet.OwningPart : Session.GetSession().Parts.Work, Sheet = sheet };
            if (model != null) baseView.Name = model.Name;
            double scale = viewInfo.view_scale > 0 ? viewInfo.view_scale : 1.0;
            Point3d center = dwgReference != null && dwgReference.Length >= 2 ? new Point3d(dwgReference[0], dwgReference[1], dwgReference.Length > 2 ? dwgReference[2] : 0) : new Point3d();
            baseView.SetRotationTranslationScale(model != null ? model.Matrix : new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 }, center, scale);
            drawingView = baseView.Tag;
        }

        /// <summary>Moves the view so its center is at the point (sheet coordinates).</summary>
        public void MoveView(Tag view, double[] referencePoint)
        {
            if (NXObjectManager.Get(view) is View v && referencePoint != null && referencePoint.Length >= 2)
            {
                v.SetRotationTranslationScale(v.Matrix, new Point3d(referencePoint[0], referencePoint[1], referencePoint.Length > 2 ? referencePoint[2] : 0), v.Scale);
            }
        }
    }
}
