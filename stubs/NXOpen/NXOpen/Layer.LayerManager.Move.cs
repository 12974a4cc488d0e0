// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public static partial class Layer
    {
        public partial class LayerManager
        {
            /// <summary>Puts the objects on the given layer.</summary>
            public void MoveDisplayableObjects(int newLayer, DisplayableObject[] objectArray)
            {
                foreach (DisplayableObject o in objectArray ?? new DisplayableObject[0])
                {
                    if (o != null) o.Layer = newLayer;
                }
            }
        }
    }
}
