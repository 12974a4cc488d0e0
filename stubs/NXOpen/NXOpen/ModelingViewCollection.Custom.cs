// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;

namespace NXOpen
{
    public partial class ModelingViewCollection
    {
        private static readonly string[] canned = { "Trimetric", "Isometric", "Top", "Front", "Right", "Back", "Bottom", "Left" };

        /// <summary>Keeps a copy of the view (orientation, scale) under the name; an older view of that name is replaced.</summary>
        internal ModelingView SaveCopy(View view, string name, BasePart owner)
        {
            views.RemoveAll(v => v.Name == name);
            ModelingView copy = new ModelingView { Name = name, OwningPart = owner };
            copy.SetRotationTranslationScale(view.Matrix, view.Origin, view.Scale);
            views.Add(copy);
            return copy;
        }

        /// <summary>The names of the views saved by the user (all but the canned ones).</summary>
        internal string[] CustomNames() { return views.Where(v => !canned.Contains(v.Name)).Select(v => v.Name).ToArray(); }
    }
}
