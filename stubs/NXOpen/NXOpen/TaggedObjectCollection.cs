// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class TaggedObjectCollection : System.Collections.IEnumerable
    {
        /// <summary>The objects of the collection; a collection that can be walked names its own.</summary>
        protected virtual System.Collections.IEnumerable Items { get { return new TaggedObject[0]; } }

        public System.Collections.IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }
}
