// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class LayerBlock
    {
        /// <summary>Which layer the result goes on (original, work or the layer value).</summary>
        public int LayerOption { get { return properties.GetInteger("LayerOption"); } set { properties.SetInteger("LayerOption", value); } }
    }
}
