// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;
using System.Linq;
using NXOpen.UF;
using NXOpen.Utilities;

namespace NXOpen
{
    /// <summary>The host's selection: the objects the user has selected. When the add-in asks for
    /// them, a "[Selection]" section left in the answers file (objects = names or tags) is taken
    /// as the user's new selection; with none left, the selection stays as it is.</summary>
    public partial class Selection
    {
        public enum Response { Back = 1, Cancel = 2, Ok = 3, ObjectSelected = 4, ObjectSelectedByName = 5 }

        public enum SelectionAction { EnableAll, EnableSpecific, DisableSpecific, ClearAndEnableSpecific, AllAndDisableSpecific }

        public struct MaskTriple
        {
            public int Type;
            public int Subtype;
            public int SolidBodySubtype;

            public MaskTriple(int type, int subtype, int solidBodySubtype)
            {
                Type = type;
                Subtype = subtype;
                SolidBodySubtype = solidBodySubtype;
            }
        }

        /// <summary>The objects now selected, in order.</summary>
        public List<TaggedObject> Selected { get; } = new List<TaggedObject>();

        public int GetNumSelectedObjects()
        {
            var answer = BlockStyler.Answers.Take("Selection");
            if (answer != null)
            {
                Selected.Clear();
                Selected.AddRange(FindAll(BlockStyler.Answers.Value(answer, "objects")));
            }
            return Selected.Count;
        }

        public TaggedObject GetSelectedTaggedObject(int index) { return Selected[index]; }

        /// <summary>The objects a user names, comma-separated: tags (numbers), names or journal
        /// identifiers, a face also as BODY/n (the n-th face of body BODY, from 1).</summary>
        internal static List<TaggedObject> FindAll(string items)
        {
            List<TaggedObject> found = new List<TaggedObject>();
            foreach (string item in (items ?? string.Empty).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0))
            {
                TaggedObject obj = Find(item);
                if (obj == null) throw new NXException("No object " + item + " to select");
                found.Add(obj);
            }
            return found;
        }

        private static TaggedObject Find(string item)
        {
            uint tag;
            if (uint.TryParse(item, out tag)) return NXObjectManager.Get((Tag)tag);
            TaggedObject named = NXObjectManager.All().OfType<NXObject>().FirstOrDefault(o => o.Name == item || o.JournalIdentifier == item);
            int slash = item.LastIndexOf('/');
            int n;
            if (named == null && slash > 0 && int.TryParse(item.Substring(slash + 1), out n))
            {
                Face[] faces = (Find(item.Substring(0, slash)) as Body)?.GetFaces();
                if (faces != null && n >= 1 && n <= faces.Length) return faces[n - 1];
            }
            return named;
        }

        /// <summary>Whether a mask (type, subtype, solid type; the host's numbers) lets the object
        /// through: type 70 is a body, or a face (subtype 2, solid type 20) or an edge (subtype 3,
        /// solid type 1); 71 a face, 72 an edge, 63 a component, 2 a point, 3 a line, 45 a
        /// coordinate system, 60 a view; other types as UFObj.AskTypeAndSubtype answers them.</summary>
        internal static bool Fits(TaggedObject obj, int type, int subtype, int solidType)
        {
            switch (type)
            {
                case UFConstants.UF_solid_type:
                    if (solidType == UFConstants.UF_UI_SEL_FEATURE_ANY_FACE || (solidType == 0 && subtype == UFConstants.UF_solid_face_subtype)) return obj is Face;
                    if (solidType == UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE || (solidType == 0 && subtype == UFConstants.UF_solid_edge_subtype)) return obj is Edge;
                    return obj is Body;
                case UFConstants.UF_face_type: return obj is Face;
                case 72: return obj is Edge;
                case UFConstants.UF_component_type: return obj is Assemblies.Component;
                case UFConstants.UF_point_type: return obj is Point;
                case UFConstants.UF_line_type: return obj is Line;
                case UFConstants.UF_coordinate_system_type: return obj is CoordinateSystem;
                case UFConstants.UF_view_type: return obj is View;
                default:
                    int objType, objSubtype;
                    UFSession.GetUFSession().Obj.AskTypeAndSubtype(obj.Tag, out objType, out objSubtype);
                    return objType == type;
            }
        }
    }
}
