// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public static partial class Layer
    {
        /// <summary>A layer and its state.</summary>
        public struct StateInfo
        {
            public int Layer;
            public State State;

            public StateInfo(int layer, State state) { Layer = layer; State = state; }
        }
    }
}
