// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Makes the part's dimensions from dimension data: the dimension keeps its
    /// attachments and the preferences of the data.</summary>
    public partial class DimensionCollection : TaggedObjectCollection
    {
        private readonly BasePart owner;

        internal DimensionCollection(BasePart owner) { this.owner = owner; }

        private T Make<T>(T dimension, DimensionData data, Point3d origin) where T : Dimension
        {
            dimension.OwningPart = owner;
            dimension.AnnotationOrigin = origin;
            dimension.FirstAssociativity = data.GetAssociativity(1);
            dimension.SecondAssociativity = data.GetAssociativity(2);
            if (data.Preferences != null) dimension.SetDimensionPreferences(data.Preferences);
            Associativity[] first = data.GetAssociativity(1);
            if (first.Length > 0 && first[0].ObjectView != null) dimension.View = first[0].ObjectView;
            return dimension;
        }

        public HorizontalDimension CreateHorizontalDimension(DimensionData data, Point3d origin) { return Make(new HorizontalDimension(), data, origin); }

        public VerticalDimension CreateVerticalDimension(DimensionData data, Point3d origin) { return Make(new VerticalDimension(), data, origin); }

        public MinorAngularDimension CreateMinorAngularDimension(DimensionData data, Point3d origin) { return Make(new MinorAngularDimension(), data, origin); }

        public OrdinateOriginDimension CreateOrdinateOriginDimension(DimensionData data, Point3d origin) { return Make(new OrdinateOriginDimension(), data, origin); }

        public OrdinateDimension CreateHorizontalOrdinateDimension(DimensionData data, Point3d origin) { return Make(new OrdinateDimension { IsVertical = false }, data, origin); }

        public OrdinateDimension CreateVerticalOrdinateDimension(DimensionData data, Point3d origin) { return Make(new OrdinateDimension { IsVertical = true }, data, origin); }
    }
}
