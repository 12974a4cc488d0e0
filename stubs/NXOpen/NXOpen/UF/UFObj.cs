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
                if (status == 1) d.Blank(); else d.Unblank();
            }
        }
    }
}
