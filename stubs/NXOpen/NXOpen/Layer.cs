// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using System.Linq;
using NXOpen.Utilities;

namespace NXOpen
{
    /// <summary>Layers: their states and the manager of a part's layers.</summary>
    public static partial class Layer
    {
        public enum State { WorkLayer, Selectable, Visible, Hidden }

        /// <summary>The layers of a part: the work layer, each layer's state, the objects on a layer.</summary>
        public partial class LayerManager
        {
            private readonly Dictionary<int, State> states = new Dictionary<int, State>();
            private readonly BasePart owner;
            private int workLayer = 1;

            internal LayerManager(BasePart owner) { this.owner = owner; }

            public int WorkLayer
            {
                get { return workLayer; }
                set { SetState(value, State.WorkLayer); }
            }

            public State GetState(int layer)
            {
                if (layer == workLayer) return State.WorkLayer;
                State s;
                return states.TryGetValue(layer, out s) ? s : State.Selectable;
            }

            /// <summary>Making a layer the work layer leaves the old work layer selectable.</summary>
            public void SetState(int layer, State state)
            {
                if (state == State.WorkLayer)
                {
                    states[workLayer] = State.Selectable;
                    workLayer = layer;
                }
                else if (layer == workLayer)
                {
                    return;
                }
                states[layer] = state;
            }

            public NXObject[] GetAllObjectsOnLayer(int layer)
            {
                return NXObjectManager.All().OfType<DisplayableObject>().Where(o => o.OwningPart == owner && o.Layer == layer).Cast<NXObject>().ToArray();
            }
        }
    }
}
