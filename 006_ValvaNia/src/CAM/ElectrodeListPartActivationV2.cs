/*
 * Makes a given part both the display part and the work part of the session, comparing parts by
 * Tag. Throws InvalidOperationException if the part still does not hold both roles after the
 * switch.
 */
using NXOpen;
using System;

namespace ValvaNia.CAM
{
    internal static class ElectrodeListPartActivationV2
    {
        internal static void Activate(Session session, Part part)
        {
            if (session == null) throw new ArgumentNullException("session");
            if (part == null) throw new ArgumentNullException("part");
            PartLoadStatus status = null;
            try
            {
                // SetActiveDisplay is called only when either role differs. SameAsDisplay makes
                // the work part follow the display part.
                if (!SamePart(session.Parts.Display, part) || !SamePart(session.Parts.Work, part))
                    session.Parts.SetActiveDisplay(part, DisplayPartOption.AllowAdditional,
                        PartDisplayPartWorkPartOption.SameAsDisplay, out status);
                if (!SamePart(session.Parts.Display, part) || !SamePart(session.Parts.Work, part))
                    throw new InvalidOperationException("所选电极未能成为当前工作图档。");
            }
            finally
            {
                status?.Dispose();
            }
        }

        private static bool SamePart(Part current, Part expected)
        {
            // A null current part never matches, so a session with no display or work part always
            // triggers the switch.
            return current != null && current.Tag == expected.Tag;
        }
    }

}
