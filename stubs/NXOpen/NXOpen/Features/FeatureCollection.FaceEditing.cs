// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    public partial class FeatureCollection
    {
        public ExtractFaceBuilder CreateExtractFaceBuilder(Feature extract) { return new ExtractFaceBuilder { Owner = owner }; }

        public AdmMoveFaceBuilder CreateAdmMoveFaceBuilder(Feature moveFace) { return new AdmMoveFaceBuilder(owner); }

        public RemoveParametersBuilder CreateRemoveParametersBuilder() { return new RemoveParametersBuilder(); }
    }
}
