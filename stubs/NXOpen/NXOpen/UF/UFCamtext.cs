// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>Text items of engraving operations, kept per operation.</summary>
    public partial class UFCamtext
    {
        private readonly Dictionary<Tag, List<Tag>> items = new Dictionary<Tag, List<Tag>>();
        /// <summary>The operation's text items; each item pointer stands for the text entity's tag.</summary>
        public void AskItems(Tag obj, out int count, out IntPtr[] texts) { List<Tag> list; texts = items.TryGetValue(obj, out list) ? list.Select(t => new IntPtr((long)(uint)t)).ToArray() : new IntPtr[0]; count = texts.Length; }
        public void DeleteGeometry(Tag obj) { items.Remove(obj); }
        public void AskItemEntity(IntPtr item, ref Tag entity) { entity = (Tag)(uint)item.ToInt64(); }
        public void AppendItems(Tag obj, int count, Tag[] texts) { List<Tag> list; if (!items.TryGetValue(obj, out list)) items[obj] = list = new List<Tag>(); for (int i = 0; i < count; i++) list.Add(texts[i]); }
    }
}
