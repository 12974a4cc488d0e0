using System.Collections.Generic;
using NXOpen;
using NXOpen.Assemblies;

namespace ValvaNia.MouldDesign
{
    /// <summary>
    /// One node of the part-property tree: a component (null for the work part itself), the part
    /// it shows and its child nodes.
    /// </summary>
    public class PartPropertyItem
    {
        public PartPropertyItem(Part part, Component component)
        {
            Part = part;
            Component = component;
            DisplayName = component != null ? component.DisplayName : part?.Leaf ?? string.Empty;
        }

        public string DisplayName { get; set; }

        public Part Part { get; }

        public Component Component { get; }

        public List<PartPropertyItem> Children { get; } = new List<PartPropertyItem>();
    }
}
