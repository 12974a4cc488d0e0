// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricAnalysis
{
    /// <summary>Checks two bodies for interference: geometry is not computed, so none is found.</summary>
    public partial class SimpleInterference : Builder
    {
        public enum Result { OnlyEdgesOrFacesInterfere, NoInterference, InterferenceExists, CannotPerformCheck }

        public enum InterferenceMethod { InterferenceSolid, InterferingFaces }

        public enum FaceInterferenceMethod { FirstPairOnly, AllPairs }

        public BasePart OwningPart { get; internal set; }

        public InterferenceMethod InterferenceType { get; set; }

        public FaceInterferenceMethod FaceInterferenceType { get; set; }

        public SelectBody FirstBody { get; } = new SelectBody();

        public SelectBody SecondBody { get; } = new SelectBody();

        public Result PerformCheck() { return Result.NoInterference; }

        public NXObject[] GetInterferenceResults() { return new NXObject[0]; }

        public void Reset() { }
    }
}
