// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;
using System.Text;

namespace NXOpen.UF
{
    /// <summary>Parasolid calls: an export writes a text file naming the bodies (no geometry is kept).</summary>
    public partial class UFPs
    {
        public void ExportData(Tag[] bodies, string fileName)
        {
            var text = new StringBuilder();
            foreach (Tag tag in bodies)
            {
                NXObject obj = Utilities.NXObjectManager.Get(tag) as NXObject;
                text.AppendLine(obj != null ? obj.JournalIdentifier : ((uint)tag).ToString());
            }
            File.WriteAllText(fileName, text.ToString());
        }
    }
}
