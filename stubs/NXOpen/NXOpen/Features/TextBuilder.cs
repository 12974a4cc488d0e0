// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Features
{
    /// <summary>Makes a text feature (curves of a string).</summary>
    public partial class TextBuilder : FeatureBuilder
    {
        public enum ScriptOptions { Western, Chinese, Latin }

        internal TextBuilder(BasePart owner) : base(owner) { }
    }
}
