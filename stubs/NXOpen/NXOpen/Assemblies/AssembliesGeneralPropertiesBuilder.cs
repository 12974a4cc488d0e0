// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    /// <summary>Sets general properties of components: Commit writes the layer and translucency flag to them.</summary>
    public partial class AssembliesGeneralPropertiesBuilder : Builder
    {
        public enum LayerOptions { Original, Work, AsSpecified }

        private readonly NXObject[] objects;

        internal AssembliesGeneralPropertiesBuilder(NXObject[] objects) { this.objects = objects; }

        public Component.QuantityType QuantityType { get; set; }

        public LayerOptions LayerOption { get; set; }

        public int Layer { get; set; }

        public double RealQuantity { get; set; }

        public int IntegerQuantity { get; set; }

        public bool SpecificTranslucency { get; set; }

        public override NXObject Commit()
        {
            foreach (NXObject o in objects)
            {
                if (o is Component c)
                {
                    if (LayerOption == LayerOptions.AsSpecified && Layer > 0) c.Layer = Layer;
                    c.SpecificTranslucency = SpecificTranslucency;
                }
            }
            return null;
        }
    }
}
