// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class Part
    {
        private Layer.LayerManager layers;

        public Layer.LayerManager Layers { get { return layers ?? (layers = new Layer.LayerManager(this)); } }


        /// <summary>The stored preview: a blank 1x1 image (no picture is kept).</summary>
        public void GetPreviewImage(out int width, out int height, out int[] pixels)
        {
            width = 1;
            height = 1;
            pixels = new[] { unchecked((int)0xFFFFFFFF) };
        }

        private Layer.CategoryCollection layerCategories;

        public Layer.CategoryCollection LayerCategories { get { return layerCategories ?? (layerCategories = new Layer.CategoryCollection(this)); } }
    }
}
