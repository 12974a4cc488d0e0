// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    public partial class ComponentAssembly
    {
        /// <summary>
        /// Moves the components under the new parent (the same component objects are returned as
        /// the new components); a component that is the parent itself or missing is reported in
        /// the error list.
        /// </summary>
        public void RestructureComponents(Component[] components, Component newParent, bool maintainConstraints, out Component[] newComponents, out ErrorList errorList)
        {
            errorList = new ErrorList();
            var moved = new System.Collections.Generic.List<Component>();
            foreach (Component component in components ?? new Component[0])
            {
                if (component == null || newParent == null || component == newParent)
                {
                    errorList.errors.Add("cannot restructure component");
                    continue;
                }
                component.Parent?.children.Remove(component);
                component.Parent = newParent;
                newParent.children.Add(component);
                moved.Add(component);
            }
            newComponents = moved.ToArray();
        }
    }
}
