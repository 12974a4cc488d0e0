// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen.Utilities
{
    /// <summary>Finds an object by its tag.</summary>
    public partial class NXObjectManager
    {
        private static readonly Dictionary<Tag, TaggedObject> objects = new Dictionary<Tag, TaggedObject>();
        private static uint lastTag;

        internal static Tag Register(TaggedObject obj)
        {
            lock (objects)
            {
                Tag tag = (Tag)(++lastTag);
                objects[tag] = obj;
                return tag;
            }
        }

        /// <summary>Forgets an object (deleted).</summary>
        internal static void Unregister(Tag tag)
        {
            lock (objects) objects.Remove(tag);
        }

        /// <summary>Every object alive, in the order made.</summary>
        internal static List<TaggedObject> All()
        {
            lock (objects) return new List<TaggedObject>(objects.Values);
        }

        public TaggedObject GetTaggedObject(Tag tag) { return Get(tag); }

        public static TaggedObject Get(Tag tag)
        {
            lock (objects)
            {
                TaggedObject obj;
                return objects.TryGetValue(tag, out obj) ? obj : null;
            }
        }
    }
}
