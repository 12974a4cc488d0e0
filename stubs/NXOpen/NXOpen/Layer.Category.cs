// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen
{
    public static partial class Layer
    {
        /// <summary>A named layer category: the layers that belong to it.</summary>
        public partial class Category : NXObject
        {
            private int[] memberLayers = new int[0];

            public string Description { get; set; } = string.Empty;

            public int[] GetMemberLayers() { return (int[])memberLayers.Clone(); }

            public void SetMemberLayers(int[] layers) { memberLayers = layers == null ? new int[0] : layers.Distinct().ToArray(); }
        }

        /// <summary>The layer categories of a part, found by name.</summary>
        public partial class CategoryCollection : TaggedObjectCollection, IEnumerable<Category>
        {
            private readonly List<Category> categories = new List<Category>();
            private readonly BasePart owner;

            internal CategoryCollection(BasePart owner) { this.owner = owner; }

            public Category CreateCategory(string name, string description, int[] layers)
            {
                if (categories.Exists(c => c.Name == name)) throw new NXException("Category " + name + " already exists", 3515009);
                Category category = new Category { OwningPart = owner, Description = description ?? string.Empty };
                category.SetName(name);
                category.SetMemberLayers(layers);
                categories.Add(category);
                return category;
            }

            /// <summary>The category of that name; like the host, throws when there is none.</summary>
            public Category FindObject(string name)
            {
                Category category = categories.Find(c => c.Name == name || c.JournalIdentifier == name);
                if (category == null) throw new NXException("No object " + name, 3520016);
                return category;
            }

            public Category[] ToArray() { return categories.ToArray(); }

            public IEnumerator<Category> GetEnumerator() { return categories.ToList().GetEnumerator(); }

            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }
    }
}
