// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    public static partial class Layer
    {
        public partial class LayerManager
        {
            private readonly Dictionary<Tag, Dictionary<int, State>> viewStates = new Dictionary<Tag, Dictionary<int, State>>();

            /// <summary>Layer visibility of one view (kept per view and read back).</summary>
            public void SetObjectsVisibilityOnLayer(View view, StateInfo[] stateArray, bool fitAll)
            {
                if (view == null || stateArray == null) return;
                Dictionary<int, State> states;
                if (!viewStates.TryGetValue(view.Tag, out states)) viewStates[view.Tag] = states = new Dictionary<int, State>();
                foreach (StateInfo info in stateArray) states[info.Layer] = info.State;
            }

            public State GetStateInView(View view, int layer)
            {
                Dictionary<int, State> states;
                State s;
                return view != null && viewStates.TryGetValue(view.Tag, out states) && states.TryGetValue(layer, out s) ? s : GetState(layer);
            }
        }
    }
}
