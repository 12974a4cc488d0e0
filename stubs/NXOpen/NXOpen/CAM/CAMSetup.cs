// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>The CAM setup of a part: four views, each with a root group, and the collections of groups and operations.</summary>
    public partial class CAMSetup : CAMObject
    {
        public enum View { ProgramOrder, MachineTool, Geometry, MachineMethod }

        public enum Paste { Before, After, Inside, Below }

        private readonly Dictionary<View, NCGroup> roots = new Dictionary<View, NCGroup>();

        internal CAMSetup(Part owner, string template)
        {
            OwningPart = owner;
            Template = template;
            CAMGroupCollection = new NCGroupCollection(this);
            CAMOperationCollection = new OperationCollection(this);
            roots[View.ProgramOrder] = CAMGroupCollection.MakeGroup<NCGroup>(null, View.ProgramOrder, "NC_PROGRAM");
            roots[View.MachineTool] = CAMGroupCollection.MakeGroup<NCGroup>(null, View.MachineTool, "GENERIC_MACHINE");
            roots[View.Geometry] = CAMGroupCollection.MakeGroup<NCGroup>(null, View.Geometry, "GEOMETRY");
            roots[View.MachineMethod] = CAMGroupCollection.MakeGroup<Method>(null, View.MachineMethod, "METHOD");
        }

        /// <summary>The template the setup was made from.</summary>
        public string Template { get; }

        public NCGroupCollection CAMGroupCollection { get; }

        public OperationCollection CAMOperationCollection { get; }

        /// <summary>The root group of a view.</summary>
        public NCGroup GetRoot(View view) { return roots[view]; }

        /// <summary>Places obj in the view relative to target (inside it, or before/after it in target's parent).</summary>
        internal static void Place(View view, CAMObject obj, CAMObject target, Paste paste)
        {
            NCGroup old = obj.GetParent(view);
            if (old != null) old.members.Remove(obj);
            NCGroup parent;
            int index;
            if (paste == Paste.Inside || target.GetParent(view) == null)
            {
                parent = (NCGroup)target;
                index = parent.members.Count;
            }
            else
            {
                parent = target.GetParent(view);
                index = parent.members.IndexOf(target) + (paste == Paste.After ? 1 : 0);
            }
            parent.members.Insert(index, obj);
            obj.parents[view] = parent;
        }

        /// <summary>Deletes an operation, or a group with its members: out of every view and its collection.</summary>
        internal void Delete(CAMObject obj)
        {
            foreach (NCGroup parent in obj.parents.Values) parent.members.Remove(obj);
            obj.parents.Clear();
            if (obj is Operation op) CAMOperationCollection.operations.Remove(op);
            else if (obj is NCGroup group)
            {
                foreach (CAMObject member in group.members.ToArray()) Delete(member);
                CAMGroupCollection.Forget(group);
            }
            Utilities.NXObjectManager.Unregister(obj.Tag);
        }

        public void MoveObjects(View view, CAMObject[] objects, CAMObject target, Paste paste)
        {
            CAMObject anchor = target;
            foreach (CAMObject obj in objects)
            {
                Place(view, obj, anchor, paste);
                // Later objects follow the one just placed, so the order is kept.
                if (paste != Paste.Inside) { anchor = obj; paste = Paste.After; }
            }
        }

        /// <summary>Copies the objects (operations, and groups with their members) and places the copies; returns the copies.</summary>
        public CAMObject[] CopyObjects(View view, CAMObject[] objects, CAMObject target, Paste paste)
        {
            var copies = new List<CAMObject>();
            CAMObject anchor = target;
            foreach (CAMObject obj in objects)
            {
                CAMObject copy = CopyOne(view, obj);
                Place(view, copy, anchor, paste);
                if (paste != Paste.Inside) { anchor = copy; paste = Paste.After; }
                copies.Add(copy);
            }
            return copies.ToArray();
        }

        private CAMObject CopyOne(View view, CAMObject obj)
        {
            CAMObject copy;
            if (obj is Operation op)
            {
                Operation opCopy = CAMOperationCollection.MakeOperation(op.GetType(), op.TypeName, op.SubtypeName, CAMOperationCollection.UniqueName(op.Name + "_COPY"));
                foreach (var pair in op.parents)
                    if (pair.Key != view) { pair.Value.members.Add(opCopy); opCopy.parents[pair.Key] = pair.Value; }
                copy = opCopy;
            }
            else
            {
                NCGroup group = (NCGroup)obj;
                NCGroup groupCopy = CAMGroupCollection.MakeGroup(group.GetType(), null, group.GroupView, CAMGroupCollection.UniqueName(group.Name + "_COPY"));
                groupCopy.TypeName = group.TypeName;
                groupCopy.SubtypeName = group.SubtypeName;
                foreach (CAMObject member in group.members.ToArray())
                {
                    CAMObject memberCopy = CopyOne(view, member);
                    Place(view, memberCopy, groupCopy, Paste.Inside);
                }
                copy = groupCopy;
            }
            foreach (var pair in obj.parameters) copy.parameters[pair.Key] = pair.Value;
            List<UF.CutLevelSingle> levels;
            if (UF.UFSession.GetUFSession().CutLevels.levels.TryGetValue(obj.Tag, out levels)) UF.UFSession.GetUFSession().CutLevels.levels[copy.Tag] = new List<UF.CutLevelSingle>(levels);
            return copy;
        }

        /// <summary>A feeds builder over the given objects (its values are kept on the first object).</summary>
        public ObjectsFeedsBuilder CreateFeedsBuilder(CAMObject[] objects) { return new ObjectsFeedsBuilder(new FeedsBuilder { Target = objects != null && objects.Length > 0 ? objects[0] : null, Objects = objects }); }

        public GougeCheckBuilder CreateGougeCheckBuilder(CAMObject[] objects) { return new GougeCheckBuilder { Objects = objects }; }

        /// <summary>Gouge-checks the operations (the stand-in's check, as GougeCheckBuilder.Commit).</summary>
        public void GougeCheck(CAMObject[] objects, bool checkHolder, bool listGouges, bool pauseOnGouge, double tolerance)
        {
            new GougeCheckBuilder { Objects = objects, CheckToolAndHolder = checkHolder }.Commit();
        }

        /// <summary>Objects buffered for a later paste (the host's cut/copy buffer).</summary>
        internal CAMObject[] Buffer { get; private set; } = new CAMObject[0];

        public void BufferObjects(View view, CAMObject[] objects) { Buffer = objects ?? new CAMObject[0]; }

        /// <summary>Generates the tool paths of the operations given or inside the groups given; each becomes Complete.</summary>
        public void GenerateToolPath(CAMObject[] objects)
        {
            foreach (Operation op in Operations(objects))
            {
                op.status = CAMObject.Status.Complete;
                // No geometry is computed: the path is taken as one pass over the operation's cut length.
                op.toolpathLength = 1.0;
                op.toolpathTime = 1.0;
            }
        }

        /// <summary>The operations given, and those inside the groups given.</summary>
        internal static IEnumerable<Operation> Operations(IEnumerable<CAMObject> objects)
        {
            foreach (CAMObject obj in objects ?? Enumerable.Empty<CAMObject>())
            {
                if (obj is Operation op) yield return op;
                else if (obj is NCGroup group)
                    foreach (Operation inner in Operations(group.members)) yield return inner;
            }
        }
    }
}
