// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.GeometricAnalysis
{
    /// <summary>
    /// Checks two bodies for interference from their stored boxes: overlapping boxes interfere,
    /// touching ones meet only at faces. The interfering faces are the faces of each body whose
    /// stored box touches the other body's box; the interference solid (made by Commit) is a body
    /// with the common box.
    /// </summary>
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

        private readonly System.Collections.Generic.List<NXObject> results = new System.Collections.Generic.List<NXObject>();
        private double[] common;

        public Result PerformCheck()
        {
            results.Clear();
            double[] first = StoredGeometry.BoxOf(FirstBody.Value), second = StoredGeometry.BoxOf(SecondBody.Value);
            common = StoredGeometry.Overlap(first, second);
            if (common == null) return Result.NoInterference;
            if (InterferenceType == InterferenceMethod.InterferingFaces)
            {
                foreach (var pair in new[] { new { body = FirstBody.Value, other = second }, new { body = SecondBody.Value, other = first } })
                {
                    foreach (Face face in pair.body.GetFaces())
                    {
                        if (StoredGeometry.Overlap(StoredGeometry.BoxOf(face), pair.other) == null) continue;
                        results.Add(face);
                        if (FaceInterferenceType == FaceInterferenceMethod.FirstPairOnly) break;
                    }
                }
            }
            return StoredGeometry.HasVolume(common) ? Result.InterferenceExists : Result.OnlyEdgesOrFacesInterfere;
        }

        /// <summary>With InterferenceSolid, a body with the common box in the part.</summary>
        public override NXObject Commit()
        {
            if (InterferenceType == InterferenceMethod.InterferenceSolid && common != null && OwningPart is Part part)
            {
                Body body = part.Bodies.Add();
                body.Box = common;
                results.Add(body);
                committedObject = body;
            }
            return committedObject;
        }

        public NXObject[] GetInterferenceResults() { return results.ToArray(); }

        public void Reset() { results.Clear(); }
    }
}
