// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.Collections.Generic;

namespace NXOpen
{
    /// <summary>The host's selection: the objects the user has selected (none unless a run puts some in).</summary>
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

        public int GetNumSelectedObjects() { return Selected.Count; }

        public TaggedObject GetSelectedTaggedObject(int index) { return Selected[index]; }
    }
}
