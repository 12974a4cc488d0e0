// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class PartCollection
    {
        /// <summary>Makes the component's part the work part; null makes the display part the work part.</summary>
        public void SetWorkComponent(Assemblies.Component component, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            SetWork(component != null && component.Prototype is BasePart part ? part : Display);
        }
        public enum RefsetOption { Entire, Current }

        public enum WorkComponentOption { Given, Visible }

        /// <summary>As SetWorkComponent(component, out status); the reference-set and visibility options change nothing in the stand-in.</summary>
        public void SetWorkComponent(Assemblies.Component component, RefsetOption refsetOption, WorkComponentOption workComponentOption, out PartLoadStatus loadStatus)
        {
            SetWorkComponent(component, out loadStatus);
        }
    }
}
