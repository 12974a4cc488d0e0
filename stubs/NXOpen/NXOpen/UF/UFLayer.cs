// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Layer status of the work part: 1 work, 2 selectable, 3 visible only, 4 hidden.</summary>
    public partial class UFLayer
    {
        private static Layer.LayerManager Layers { get { return Session.GetSession().Parts.Work.Layers; } }

        public void AskWorkLayer(out int workLayer) { workLayer = Layers.WorkLayer; }

        /// <summary>Sets the status of every layer but the work layer.</summary>
        public void SetAllButWork(int status)
        {
            for (int layer = 1; layer <= 256; layer++)
                if (layer != Layers.WorkLayer) SetStatus(layer, status);
        }

        public void AskStatus(int layer, out int status)
        {
            switch (Layers.GetState(layer))
            {
                case NXOpen.Layer.State.WorkLayer: status = UFConstants.UF_LAYER_WORK_LAYER; break;
                case NXOpen.Layer.State.Visible: status = UFConstants.UF_LAYER_REFERENCE_LAYER; break;
                case NXOpen.Layer.State.Hidden: status = UFConstants.UF_LAYER_INACTIVE_LAYER; break;
                default: status = UFConstants.UF_LAYER_ACTIVE_LAYER; break;
            }
        }

        public void SetStatus(int layer, int status)
        {
            Layers.SetState(layer, status == UFConstants.UF_LAYER_WORK_LAYER ? NXOpen.Layer.State.WorkLayer : status == UFConstants.UF_LAYER_REFERENCE_LAYER ? NXOpen.Layer.State.Visible : status == UFConstants.UF_LAYER_INACTIVE_LAYER ? NXOpen.Layer.State.Hidden : NXOpen.Layer.State.Selectable);
        }
    }
}
