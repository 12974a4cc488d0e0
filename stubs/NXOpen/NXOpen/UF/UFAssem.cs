// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Assembly calls: an occurrence answers as the object itself (no occurrence copies are kept).</summary>
    public partial class UFAssem
    {
        public Tag AskWorkPart()
        {
            Part work = Session.GetSession().Parts.Work;
            return work != null ? work.Tag : Tag.Null;
        }

        /// <summary>The occurrence of the object in the component: the object itself.</summary>
        public Tag FindOccurrence(Tag component, Tag prototype) { return prototype; }

        /// <summary>The part the component shows, or Tag.Null.</summary>
        public Tag AskChildOfInstance(Tag instance)
        {
            Assemblies.Component component = Utilities.NXObjectManager.Get(instance) as Assemblies.Component;
            return component != null && component.Prototype is BasePart part ? part.Tag : Tag.Null;
        }

        /// <summary>
        /// Makes a new part named partName, moves the objects into it and adds it as a component
        /// of the parent part; instance is the new component.
        /// </summary>
        public void CreateComponentPart(Tag parentPart, string partName, string refsetName, string instanceName, int unitsMode, int layer, double[] origin, double[] csysMatrix, int objectCount, Tag[] objects, ref Tag instance)
        {
            Part parent = Utilities.NXObjectManager.Get(parentPart) as Part;
            Part child = Session.GetSession().Parts.Add(partName);
            for (int i = 0; i < objectCount && i < objects.Length; i++)
            {
                if (Utilities.NXObjectManager.Get(objects[i]) is Body body)
                {
                    if (body.OwningPart is Part owner) owner.Bodies.Remove(body);
                    child.Bodies.Adopt(body);
                }
                else if (Utilities.NXObjectManager.Get(objects[i]) is NXObject obj)
                {
                    obj.OwningPart = child;
                }
            }
            Matrix3x3 orientation = csysMatrix != null && csysMatrix.Length >= 9
                ? new Matrix3x3 { Xx = csysMatrix[0], Xy = csysMatrix[1], Xz = csysMatrix[2], Yx = csysMatrix[3], Yy = csysMatrix[4], Yz = csysMatrix[5], Zx = csysMatrix[6], Zy = csysMatrix[7], Zz = csysMatrix[8] }
                : new Matrix3x3 { Xx = 1, Yy = 1, Zz = 1 };
            Point3d position = origin != null && origin.Length >= 3 ? new Point3d(origin[0], origin[1], origin[2]) : new Point3d();
            PartLoadStatus status;
            Assemblies.Component component = parent.ComponentAssembly.AddMasterPartComponent(child, refsetName, instanceName, position, orientation, layer, out status);
            instance = component.Tag;
        }
    }
}
