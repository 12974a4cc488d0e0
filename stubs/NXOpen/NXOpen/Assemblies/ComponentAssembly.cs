// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    /// <summary>A part's assembly: its root component (null for a part without components).</summary>
    public partial class ComponentAssembly : TaggedObject
    {
        internal ComponentAssembly(BasePart owner) { Owner = owner; }

        public BasePart Owner { get; }

        public Component RootComponent { get; internal set; }

        public Positioning.ComponentPositioner Positioner { get; } = new Positioning.ComponentPositioner();

        public enum CloseModified { UseResponses, CloseModified, DontCloseModified }

        /// <summary>Hangs a component under the root component, which is made on first use.</summary>
        internal void AddChild(Component component)
        {
            if (RootComponent == null)
            {
                RootComponent = new Component { OwningPart = Owner, DisplayName = Owner.Leaf };
                RootComponent.Prototype = Owner;
            }
            component.Parent = RootComponent;
            RootComponent.children.Add(component);
        }

        /// <summary>Adds the part as a component of this assembly at the position given.</summary>
        public Component AddMasterPartComponent(BasePart part, string referenceSet, string componentName, Point3d basePoint, Matrix3x3 orientation, int layer, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Component component = new Component
            {
                OwningPart = Owner,
                DisplayName = string.IsNullOrEmpty(componentName) ? part.Leaf : componentName,
                ReferenceSet = referenceSet,
                Position = basePoint,
                Orientation = orientation,
                Layer = layer
            };
            component.Prototype = part;
            AddChild(component);
            return component;
        }

        /// <summary>Takes the component and its children out of the assembly.</summary>
        public void RemoveComponent(Component component)
        {
            if (component == null) return;
            if (component.Parent != null) component.Parent.children.Remove(component);
            foreach (Component child in component.GetChildren()) RemoveComponent(child);
            Utilities.NXObjectManager.Unregister(component.Tag);
        }

        /// <summary>Closes the components' parts; the components stay in the assembly.</summary>
        public void CloseComponents(Component[] components, BasePart.CloseWholeTree wholeTree, CloseModified closeModified)
        {
            foreach (Component component in components)
            {
                if (component?.Prototype is BasePart part && part != Owner) Session.GetSession().Parts.Remove(part);
            }
        }
    }
}
