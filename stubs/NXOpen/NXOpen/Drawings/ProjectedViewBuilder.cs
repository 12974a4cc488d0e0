// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Drawings
{
    /// <summary>Makes a projected view of the parent view on the parent's sheet at the placement
    /// point (the parent's orientation and, unless given, its scale).</summary>
    public partial class ProjectedViewBuilder : Builder
    {
        private readonly BasePart owner;
        private readonly ProjectedView view;

        internal ProjectedViewBuilder(BasePart owner, ProjectedView view)
        {
            this.owner = owner;
            this.view = view;
        }

        public ParentViewBuilder Parent { get; } = new ParentViewBuilder();

        public ViewStyleBuilder Style { get; } = new ViewStyleBuilder();

        public ProjectedViewPlacementBuilder Placement { get; } = new ProjectedViewPlacementBuilder();

        public override NXObject Commit()
        {
            DraftingView parent = Parent.View.Value;
            ProjectedView target = view ?? new ProjectedView { OwningPart = owner, ParentView = parent, Sheet = parent?.Sheet };
            NXObject placementObject = null;
            View placementView = null;
            Point3d point = target.Origin;
            if (Placement.Placement.HasValue) Placement.Placement.GetValue(ref placementObject, ref placementView, ref point);
            ViewScaleBuilder scale = Style.ViewStyleGeneral.Scale;
            double s = scale.Denominator != 0 && scale.Numerator > 0 ? scale.Numerator / scale.Denominator : (parent != null ? parent.Scale : 1);
            target.SetRotationTranslationScale(parent != null ? parent.Matrix : target.Matrix, point, s);
            return target;
        }
    }
}
