// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The operations of a CAM setup.</summary>
    public partial class OperationCollection : TaggedObjectCollection, IEnumerable<Operation>
    {
        public enum UseDefaultName { False, True }

        internal readonly List<Operation> operations = new List<Operation>();

        internal OperationCollection(CAMSetup setup) { Setup = setup; }

        internal CAMSetup Setup { get; }

        internal string UniqueName(string name)
        {
            string candidate = name;
            for (int i = 1; operations.Any(o => o.Name == candidate); i++) candidate = name + "_" + i;
            return candidate;
        }

        internal Operation MakeOperation(Type type, string template, string subtype, string name)
        {
            Operation operation = (Operation)Activator.CreateInstance(type, true);
            operation.Name = name;
            operation.Setup = Setup;
            operation.OwningPart = Setup.OwningPart;
            operation.TypeName = template;
            operation.SubtypeName = subtype;
            operations.Add(operation);
            return operation;
        }

        /// <summary>The operation class of a template subtype, told by the words of its name.</summary>
        internal static Type KindOf(string subtype)
        {
            // The class is guessed from words in the subtype name, with MillOperation for anything
            // else. The host takes it from the template.
            string s = (subtype ?? string.Empty).ToUpperInvariant();
            if (s.Contains("ZLEVEL")) return typeof(ZLevelMilling);
            if (s.Contains("CAVITY")) return typeof(CavityMilling);
            if (s.Contains("FACE") || s.Contains("FLOOR")) return typeof(FaceMilling);
            if (s.Contains("PLANAR")) return typeof(PlanarMilling);
            if (s.Contains("CONTOUR") || s.Contains("AREA") || s.Contains("FLOWCUT")) return typeof(SurfaceContour);
            return typeof(MillOperation);
        }

        /// <summary>Makes an operation of a template subtype and places it in the four groups given (a root where null).</summary>
        public Operation Create(NCGroup program, NCGroup method, NCGroup tool, NCGroup geometry, string template, string subtype, UseDefaultName useDefault, string name)
        {
            string opName = useDefault == UseDefaultName.True || string.IsNullOrEmpty(name) ? UniqueName(subtype) : name;
            Type type = KindOf(UF.UFSession.GetUFSession().Cam.TemplateSubtype(template, subtype));
            UF.UFSession.GetUFSession().Cam.Learn(template, subtype);
            Operation operation = MakeOperation(type, template, subtype, opName);
            CAMSetup.Place(CAMSetup.View.ProgramOrder, operation, program ?? Setup.GetRoot(CAMSetup.View.ProgramOrder), CAMSetup.Paste.Inside);
            CAMSetup.Place(CAMSetup.View.MachineMethod, operation, method ?? Setup.GetRoot(CAMSetup.View.MachineMethod), CAMSetup.Paste.Inside);
            CAMSetup.Place(CAMSetup.View.MachineTool, operation, tool ?? Setup.GetRoot(CAMSetup.View.MachineTool), CAMSetup.Paste.Inside);
            CAMSetup.Place(CAMSetup.View.Geometry, operation, geometry ?? Setup.GetRoot(CAMSetup.View.Geometry), CAMSetup.Paste.Inside);
            return operation;
        }

        public ZLevelMillingBuilder CreateZlevelMillingBuilder(CAMObject operation) { return new ZLevelMillingBuilder { Target = operation }; }

        public CavityMillingBuilder CreateCavityMillingBuilder(CAMObject operation) { return new CavityMillingBuilder { Target = operation }; }

        public SurfaceContourBuilder CreateSurfaceContourBuilder(CAMObject operation) { return new SurfaceContourBuilder { Target = operation }; }

        public PlanarMillingBuilder CreatePlanarMillingBuilder(CAMObject operation) { return new PlanarMillingBuilder { Target = operation }; }

        public FaceMillingBuilder CreateFaceMillingBuilder(CAMObject operation) { return new FaceMillingBuilder { Target = operation }; }

        public FeatureMillingBuilder CreateFeatureMillingBuilder(CAMObject operation) { return new FeatureMillingBuilder { Target = operation }; }

        public VolumeBased25dMillingOperationBuilder CreateVolumeBased25dMillingOperationBuilder(CAMObject operation) { return new VolumeBased25dMillingOperationBuilder { Target = operation }; }

        /// <summary>The operation of that name; throws as the host does when there is none.</summary>
        public Operation FindObject(string name)
        {
            Operation operation = operations.FirstOrDefault(o => o.Name == name);
            if (operation == null) throw new NXException("No object found with this name: " + name, 3520016);
            return operation;
        }

        public Operation[] ToArray() { return operations.ToArray(); }

        public IEnumerator<Operation> GetEnumerator() { return operations.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return operations.GetEnumerator(); }
    }
}
