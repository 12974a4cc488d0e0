// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen
{
    /// <summary>The modelling views of a part: the canned views by name, the first is the work view.</summary>
    public partial class ModelingViewCollection : TaggedObjectCollection, IEnumerable<ModelingView>
    {
        private readonly List<ModelingView> views = new List<ModelingView>();

        internal ModelingViewCollection(BasePart owner)
        {
            foreach (string name in new[] { "Trimetric", "Isometric", "Top", "Front", "Right", "Back", "Bottom", "Left" })
                views.Add(new ModelingView { Name = name, OwningPart = owner });
            WorkView = views[0];
        }

        public ModelingView WorkView { get; internal set; }

        public ModelingView FindObject(string name)
        {
            ModelingView view = views.FirstOrDefault(v => v.Name == name);
            if (view == null) throw new NXException("No view " + name, 3520016);
            return view;
        }

        public IEnumerator<ModelingView> GetEnumerator() { return views.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
