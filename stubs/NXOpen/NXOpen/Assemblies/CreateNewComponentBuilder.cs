// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Assemblies
{
    /// <summary>Makes a new part from objects of the work part and adds it to the work part as a component.</summary>
    public partial class CreateNewComponentBuilder : Builder
    {
        public enum ComponentReferenceSetType { EntirePartOnly, Other, UseReferenceSetName, UseLayer }
        public enum ComponentOriginType { Wcs, Absolute, WorkCoordinateSystem = Wcs, WCS = Wcs }
        public enum ComponentLayerOptionType { Original, WorkLayer, AsSpecified, FilterWorkLayers }

        internal Part Owner { get; set; }

        public string NewComponentName { get; set; } = string.Empty;
        public ComponentReferenceSetType ReferenceSet { get; set; }
        public string ReferenceSetName { get; set; } = string.Empty;
        public SelectNXObjectList ObjectForNewComponent { get; } = new SelectNXObjectList();
        public ComponentOriginType ComponentOrigin { get; set; }
        public ComponentLayerOptionType LayerOption { get; set; }
        public int LayerNumber { get; set; } = 1;
        public bool OriginalObjectsDeleted { get; set; } = true;
        public FileNew NewFile { get; set; }

        /// <summary>Copies the chosen bodies into the new part (moves them when the originals are deleted) and returns the new component.</summary>
        public override NXObject Commit()
        {
            Part part = (Part)NewFile.Commit();
            foreach (NXObject obj in ObjectForNewComponent.GetArray())
            {
                Body body = obj as Body;
                if (body == null) continue;
                Body copy = part.Bodies.Add();
                copy.Name = body.Name;
                copy.CopyShape(body);
                foreach (NXObject.AttributeInformation a in body.GetUserAttributes()) copy.SetUserAttribute(a, Update.Option.Now);
                if (OriginalObjectsDeleted && body.OwningPart is Part from) from.Bodies.Remove(body);
            }
            PartLoadStatus status;
            Component component = Owner.ComponentAssembly.AddMasterPartComponent(part, ReferenceSetName, NewComponentName, new Point3d(0, 0, 0), new Matrix3x3(), LayerNumber, out status);
            committedObject = component;
            return component;
        }
    }
}
