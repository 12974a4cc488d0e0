// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>Groups of objects: a group is an object whose members are kept with it.</summary>
    public partial class UFGroup
    {
        /// <summary>The object a group is made of.</summary>
        internal class GroupObject : DisplayableObject
        {
        }

        private static readonly Dictionary<Tag, List<Tag>> groups = new Dictionary<Tag, List<Tag>>();

        public void CreateGroup(Tag[] members, int count, out Tag group)
        {
            GroupObject g = new GroupObject { OwningPart = Session.GetSession().Parts.Work };
            group = g.Tag;
            groups[group] = members.Take(count).ToList();
        }

        public void AskGroupData(Tag group, out Tag[] members, out int count)
        {
            List<Tag> list;
            members = groups.TryGetValue(group, out list) ? list.ToArray() : new Tag[0];
            count = members.Length;
        }

        /// <summary>The group the object is in, or Tag.Null.</summary>
        public void AskGroupOfTag(Tag obj, out Tag group)
        {
            group = groups.FirstOrDefault(g => g.Value.Contains(obj)).Key;
        }

        /// <summary>Removes the group; its members stay.</summary>
        public void UngroupAll(Tag group)
        {
            groups.Remove(group);
            Utilities.NXObjectManager.Unregister(group);
        }
    }
}
