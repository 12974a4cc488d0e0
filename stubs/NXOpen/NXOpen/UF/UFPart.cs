// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Part calls of the function library.</summary>
    public partial class UFPart
    {
        /// <summary>Makes a new part with that name and makes it the display and work part.</summary>
        public void New(string partName, int units, out Tag part)
        {
            part = Session.GetSession().Parts.NewDisplay(partName).Tag;
        }

        /// <summary>
        /// Imports a part file into the work part as a group. No geometry is read, so the group is
        /// empty.
        /// </summary>
        public void Import(string partName, ref ImportPartModes modes, double[] destCsys, double[] destPoint, double scale, out Tag group)
        {
            if (!System.IO.File.Exists(partName)) throw new NXException("File not found: " + partName, 1020001);
            Tag[] none = new Tag[0];
            UFSession.GetUFSession().Group.CreateGroup(none, 0, out group);
        }
    }
}
