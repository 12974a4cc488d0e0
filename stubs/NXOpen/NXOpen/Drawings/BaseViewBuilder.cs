// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>Makes a base view on the owner's current sheet (model view, orientation, scale,
    /// placement), or moves and rescales an existing one.</summary>
    public partial class BaseViewBuilder : Builder
    {
        private readonly BasePart owner;
        private readonly BaseView view;

        internal BaseViewBuilder(BasePart owner, BaseView view)
        {
            this.owner = owner;
            this.view = view;
            if (view != null)
            {
                Scale.Numerator = 1;
                Scale.Denominator = view.Scale > 0 ? 1 / view.Scale : 1;
                Placement.Placement.SetValue(null, null, view.Origin);
            }
        }

        public ViewScaleBuilder Scale { get; } = new ViewScaleBuilder();

        public ViewStyleBuilder Style { get; } = new ViewStyleBuilder();

        public ViewPlacementBuilder Placement { get; } = new ViewPlacementBuilder();

        public SelectModelViewBuilder SelectModelView { get; } = new SelectModelViewBuilder();

        public override NXObject Commit()
        {
            BaseView target = view;
            double scale = Scale.Denominator != 0 ? Scale.Numerator / Scale.Denominator : 1;
            NXObject placementObject = null;
            View placementView = null;
            Point3d point = new Point3d();
            Placement.Placement.GetValue(ref placementObject, ref placementView, ref point);
            Matrix3x3 matrix = target != null ? target.Matrix : new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };
            if (target == null)
            {
                DrawingSheet sheet = (owner as Part)?.DrawingSheets.CurrentDrawingSheet;
                target = new BaseView { OwningPart = owner, Sheet = sheet };
                ModelingView model = SelectModelView.SelectedView;
                if (model != null)
                {
                    // The host names a drafting view after its model view and its number in the
                    // part ("Top@1"), so it is not taken for the model view.
                    target.Name = model.Name + "@" + System.Linq.Enumerable.Count(System.Linq.Enumerable.OfType<DraftingView>(Utilities.NXObjectManager.All()), v => v.OwningPart == owner);
                    matrix = model.Matrix;
                }
                OrientationVectorBuilder ovt = Style.ViewStyleOrientation.Ovt;
                if (ovt.NormalDirection != null && ovt.XDirection != null)
                {
                    Vector3d z = ovt.NormalDirection.Vector, x = ovt.XDirection.Vector;
                    Vector3d y = new Vector3d(z.Y * x.Z - z.Z * x.Y, z.Z * x.X - z.X * x.Z, z.X * x.Y - z.Y * x.X);
                    matrix = new Matrix3x3 { Xx = x.X, Xy = x.Y, Xz = x.Z, Yx = y.X, Yy = y.Y, Yz = y.Z, Zx = z.X, Zy = z.Y, Zz = z.Z };
                }
            }
            target.SetRotationTranslationScale(matrix, Placement.Placement.HasValue ? point : target.Origin, scale);
            return target;
        }
    }
}
