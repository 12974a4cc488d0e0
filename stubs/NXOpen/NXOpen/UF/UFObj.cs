// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using NXOpen.Utilities;

namespace NXOpen.UF
{
    public partial class UFObj
    {
        public struct DispProps
        {
            public int layer;
            public int color;
            public int blank_status;
            public int line_width;
            public int font;
            public bool highlight_status;
        }

        public void AskTranslucency(Tag obj, out int translucency)
        {
            DisplayableObject d = NXObjectManager.Get(obj) as DisplayableObject;
            translucency = d != null ? d.Translucency : 0;
        }

        /// <summary>1 blanks the object, 0 shows it.</summary>
        public void SetBlankStatus(Tag obj, int status)
        {
            if (NXObjectManager.Get(obj) is DisplayableObject d)
            {
                if (status == UFConstants.UF_OBJ_BLANKED) d.Blank(); else d.Unblank();
            }
        }

        /// <summary>Deletes the object: a body leaves its part, and its tag no longer finds it.</summary>
        public void DeleteObject(Tag obj)
        {
            TaggedObject o = NXObjectManager.Get(obj);
            if (o is Body body && body.OwningPart is Part part) part.Bodies.Remove(body);
            // A feature that made bodies (a block, a cylinder) takes them with it.
            if (o is Features.Feature feature)
                foreach (Body made in feature.bodies)
                    if (made.OwningPart is Part owner) owner.Bodies.Remove(made);
            NXObjectManager.Unregister(obj);
        }

        public void SetLayer(Tag obj, int layer)
        {
            if (NXObjectManager.Get(obj) is DisplayableObject d) d.Layer = layer;
        }

        public void SetTranslucency(Tag obj, int translucency)
        {
            if (NXObjectManager.Get(obj) is DisplayableObject d) d.Translucency = translucency;
        }

        /// <summary>The object's layer, colour and blank status.</summary>
        public void AskDisplayProperties(Tag obj, out DispProps props)
        {
            props = new DispProps();
            if (NXObjectManager.Get(obj) is DisplayableObject d) { props.layer = d.Layer; props.color = d.Color; props.blank_status = d.IsBlanked ? UFConstants.UF_OBJ_BLANKED : UFConstants.UF_OBJ_NOT_BLANKED; }
        }

        public void SetColor(Tag obj, int color)
        {
            if (NXObjectManager.Get(obj) is DisplayableObject d) d.Color = color;
        }

        /// <summary>The object's name; an object without a name raises error 1155001, as the host does.</summary>
        public void AskName(Tag obj, out string name)
        {
            NXObject o = NXObjectManager.Get(obj) as NXObject;
            if (o == null || string.IsNullOrEmpty(o.Name)) throw new NXException("The object has no name", 1155001);
            name = o.Name;
        }

        public void SetName(Tag obj, string name)
        {
            if (NXObjectManager.Get(obj) is NXObject o) o.SetName(name);
        }

        public void DeleteName(Tag obj)
        {
            if (NXObjectManager.Get(obj) is NXObject o) o.SetName(string.Empty);
        }

        /// <summary>UF_OBJ_ALIVE while the tag finds its object, UF_OBJ_DELETED once it is deleted.</summary>
        public int AskStatus(Tag obj)
        {
            return NXObjectManager.Get(obj) != null ? UFConstants.UF_OBJ_ALIVE : UFConstants.UF_OBJ_DELETED;
        }
    }
}
