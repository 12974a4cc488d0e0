// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    /// <summary>Character space factors of general, dimension, tolerance and appended text.</summary>
    public struct CharacterSpaceFactor
    {
        public double General;
        public double Dimension;
        public double Tolerance;
        public double Appended;
    }
}
