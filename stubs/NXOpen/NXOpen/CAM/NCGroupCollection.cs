// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The groups of a CAM setup.</summary>
    public partial class NCGroupCollection : TaggedObjectCollection, IEnumerable<NCGroup>
    {
        public enum UseDefaultName { False, True }

        private readonly List<NCGroup> groups = new List<NCGroup>();

        internal NCGroupCollection(CAMSetup setup) { Setup = setup; }

        internal CAMSetup Setup { get; }

        internal T MakeGroup<T>(NCGroup parent, CAMSetup.View view, string name) where T : NCGroup
        {
            return (T)MakeGroup(typeof(T), parent, view, name);
        }

        /// <summary>Makes a group of the given class under parent (or a root when parent is null).</summary>
        internal NCGroup MakeGroup(Type type, NCGroup parent, CAMSetup.View view, string name)
        {
            NCGroup group = (NCGroup)Activator.CreateInstance(type, true);
            group.Name = name;
            group.Setup = Setup;
            group.GroupView = view;
            group.OwningPart = Setup.OwningPart;
            groups.Add(group);
            if (parent != null)
            {
                group.parents[view] = parent;
                parent.members.Add(group);
            }
            return group;
        }

        internal string UniqueName(string name)
        {
            string candidate = name;
            for (int i = 1; groups.Any(g => g.Name == candidate); i++) candidate = name + "_" + i;
            return candidate;
        }

        private NCGroup Create(Type type, NCGroup parent, CAMSetup.View view, string template, string subtype, UseDefaultName useDefault, string name)
        {
            string groupName = useDefault == UseDefaultName.True || string.IsNullOrEmpty(name) ? UniqueName(subtype) : name;
            NCGroup group = MakeGroup(type, parent ?? Setup.GetRoot(view), view, groupName);
            group.TypeName = template;
            group.SubtypeName = subtype;
            return group;
        }

        public NCGroup CreateProgram(NCGroup parent, string template, string subtype, UseDefaultName useDefault, string name)
        {
            return Create(typeof(NCGroup), parent, CAMSetup.View.ProgramOrder, template, subtype, useDefault, name);
        }

        public NCGroup CreateGeometry(NCGroup parent, string template, string subtype, UseDefaultName useDefault, string name)
        {
            Type type = subtype == "MCS" ? typeof(OrientGeometry) : typeof(FeatureGeometry);
            return Create(type, parent, CAMSetup.View.Geometry, template, subtype, useDefault, name);
        }

        public NCGroup CreateTool(NCGroup parent, string template, string subtype, UseDefaultName useDefault, string name)
        {
            return Create(typeof(Tool), parent, CAMSetup.View.MachineTool, template, subtype, useDefault, name);
        }

        public NCGroup CreateMethod(NCGroup parent, string template, string subtype, UseDefaultName useDefault, string name)
        {
            return Create(typeof(Method), parent, CAMSetup.View.MachineMethod, template, subtype, useDefault, name);
        }

        public MillToolBuilder CreateMillToolBuilder(CAMObject group) { return new MillToolBuilder { Target = group }; }

        public TToolBuilder CreateTToolBuilder(CAMObject group) { return new TToolBuilder { Target = group }; }

        public BarrelToolBuilder CreateBarrelToolBuilder(CAMObject group) { return new BarrelToolBuilder { Target = group }; }

        public DrillStdToolBuilder CreateDrillStdToolBuilder(CAMObject group) { return new DrillStdToolBuilder { Target = group }; }

        public DrillSpotdrillToolBuilder CreateDrillSpotdrillToolBuilder(CAMObject group) { return new DrillSpotdrillToolBuilder { Target = group }; }

        public DrillReamerToolBuilder CreateDrillReamerToolBuilder(CAMObject group) { return new DrillReamerToolBuilder { Target = group }; }

        public DrillCoreToolBuilder CreateDrillCoreToolBuilder(CAMObject group) { return new DrillCoreToolBuilder { Target = group }; }

        public DrillThreadMillToolBuilder CreateDrillThreadMillToolBuilder(CAMObject group) { return new DrillThreadMillToolBuilder { Target = group }; }

        public DrillTapToolBuilder CreateDrillTapToolBuilder(CAMObject group) { return new DrillTapToolBuilder { Target = group }; }

        public DrillStepToolBuilder CreateDrillStepToolBuilder(CAMObject group) { return new DrillStepToolBuilder { Target = group }; }

        public DrillSpotfaceToolBuilder CreateDrillSpotfaceToolBuilder(CAMObject group) { return new DrillSpotfaceToolBuilder { Target = group }; }

        public DrillCtskToolBuilder CreateDrillCtskToolBuilder(CAMObject group) { return new DrillCtskToolBuilder { Target = group }; }

        public DrillCounterboreToolBuilder CreateDrillCounterboreToolBuilder(CAMObject group) { return new DrillCounterboreToolBuilder { Target = group }; }

        public DrillCenterBellToolBuilder CreateDrillCenterBellToolBuilder(CAMObject group) { return new DrillCenterBellToolBuilder { Target = group }; }

        public DrillBoreToolBuilder CreateDrillBoreToolBuilder(CAMObject group) { return new DrillBoreToolBuilder { Target = group }; }

        public MillGeomBuilder CreateMillGeomBuilder(CAMObject group) { return new MillGeomBuilder { Target = group }; }

        public MillOrientGeomBuilder CreateMillOrientGeomBuilder(CAMObject group) { return new MillOrientGeomBuilder { Target = group }; }

        public ProgramOrderGroupBuilder CreateProgramOrderGroupBuilder(CAMObject group) { return new ProgramOrderGroupBuilder { Target = group }; }

        internal void Forget(NCGroup group) { groups.Remove(group); }

        /// <summary>The group of that name; throws as the host does when there is none.</summary>
        public NCGroup FindObject(string name)
        {
            NCGroup group = groups.FirstOrDefault(g => g.Name == name);
            if (group == null) throw new NXException("No object found with this name: " + name, 3520016);
            return group;
        }

        public NCGroup[] ToArray() { return groups.ToArray(); }

        public IEnumerator<NCGroup> GetEnumerator() { return groups.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return groups.GetEnumerator(); }
    }
}
