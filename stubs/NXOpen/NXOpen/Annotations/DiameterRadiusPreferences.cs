// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class DiameterRadiusPreferences : TaggedObject
    {
        public double FoldedRadiusAngle { get; set; }

        internal DiameterRadiusPreferences Clone() { return (DiameterRadiusPreferences)MemberwiseClone(); }

        public void Dispose() { }
    }
}
