// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;

namespace NXOpen.Features
{
    public partial class FeatureCollection
    {
        public TextBuilder CreateTextBuilder(Text text) { return new TextBuilder(owner, text); }

        public EditWithRollbackManager StartEditWithRollbackManager(Feature feature, Session.UndoMarkId markId) { return new EditWithRollbackManager(feature); }

        /// <summary>The part's features in the order made.</summary>
        public Feature[] ToArray() { return Utilities.NXObjectManager.All().OfType<Feature>().Where(f => f.OwningPart == owner).ToArray(); }
    }
}
