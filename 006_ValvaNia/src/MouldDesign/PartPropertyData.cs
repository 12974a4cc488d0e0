using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.Assemblies;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// The part-property dialog's data: the work part, its mould number and the tree of its
    /// components (one node per component; a sub-assembly's children below it).
    /// </summary>
    public class PartPropertyData
    {
        public PartPropertyData(Part workPart)
        {
            WorkPart = workPart;
            MouldId = Utils.PropertyTool.GetMouldId(workPart, true);
            RootItem = new PartPropertyItem(workPart, null);
            Component root = workPart.ComponentAssembly?.RootComponent;
            if (root != null)
                AddChildren(RootItem, root);
        }

        public Part WorkPart { get; }

        public string MouldId { get; set; }

        public PartPropertyItem RootItem { get; }

        private void AddChildren(PartPropertyItem parent, Component component)
        {
            foreach (Component child in component.GetChildren())
            {
                Part part = child.Prototype as Part ?? child.Prototype?.OwningPart as Part;
                if (part == null)
                    continue;
                PartPropertyItem item = new PartPropertyItem(part, child);
                parent.Children.Add(item);
                AddChildren(item, child);
            }
        }

        /// <summary>How many components of the assembly show the item's part (0 for the work part alone).</summary>
        public int GetOccurrenceCount(PartPropertyItem item)
        {
            if (item?.Part == null)
                return 0;
            return Flatten(RootItem).Count(i => i.Component != null && i.Part == item.Part);
        }

        private static IEnumerable<PartPropertyItem> Flatten(PartPropertyItem item)
        {
            yield return item;
            foreach (PartPropertyItem child in item.Children)
                foreach (PartPropertyItem x in Flatten(child))
                    yield return x;
        }
    }
}
