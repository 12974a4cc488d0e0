using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using ValvaNia.Utils;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Check bodies of the electrode program's operations: the user picks solid bodies, which are
    /// added to the check geometry of every named operation.
    /// </summary>
    public static class CheckBodyDialog
    {
        /// <summary>
        /// Lets the user select the check bodies and appends them to the check geometry of each
        /// operation found by name. Nothing changes when no body is selected; names with no
        /// operation in the work part are skipped.
        /// </summary>
        public static void SelecctCheckBody(List<string> operationNames)
        {
            if (operationNames == null || operationNames.Count == 0) return;
            Tag[] bodies = SelectObjtctTools.SelectSolids("Select check bodies", "Check Body", SelectObjtctTools.ExcludeNonSelectEnum.None);
            if (bodies == null || bodies.Length == 0) return;

            Part workPart = Session.GetSession().Parts.Work;
            UFSession ufs = UFSession.GetUFSession();
            UFCamgeom.AppData[] attrs = bodies.Select(b => new UFCamgeom.AppData()).ToArray();
            foreach (string name in operationNames.Where(n => !string.IsNullOrEmpty(n)).Distinct())
            {
                CAMObject operation;
                try { operation = workPart.CAMSetup.CAMOperationCollection.FindObject(name); }
                catch (System.Exception) { continue; }
                if (operation == null) continue;
                ufs.Camgeom.AppendItems(operation.Tag, CamGeomType.CamCheck, bodies.Length, bodies, attrs);
            }
            ufs.UiOnt.Refresh();
        }
    }
}
