// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Linq;
using NXOpen.Utilities;

namespace NXOpen.UF
{
    public partial class UFObj
    {
        /// <summary>Walks the part's objects of one type: from Tag.Null gives the first, from an
        /// object the next one, Tag.Null after the last.</summary>
        public void CycleObjsInPart1(Tag part, int type, ref Tag obj)
        {
            BasePart owner = NXObjectManager.Get(part) as BasePart;
            Tag[] tags = NXObjectManager.All().OfType<NXObject>()
                .Where(o => o.OwningPart == owner && o != owner && TypeOf(o.Tag) == type)
                .Select(o => o.Tag).ToArray();
            Tag current = obj;
            int index = current == Tag.Null ? 0 : System.Array.IndexOf(tags, current) + 1;
            obj = index > 0 || current == Tag.Null ? (index < tags.Length ? tags[index] : Tag.Null) : Tag.Null;
        }

        private int TypeOf(Tag tag)
        {
            int type, subtype;
            AskTypeAndSubtype(tag, out type, out subtype);
            return type;
        }
    }
}
