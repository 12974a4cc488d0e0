/*
 * Entry point for the electrode cylinder tool: it returns if PubTools.CheckWorkPrtExist reports no
 * work part, and otherwise shows CreateElectrodeCylinderDialog in its default mode.
 */
using ValvaNia.UIEx;
using ValvaNia.Utils.Entity;
using NXOpen.BlockStyler;
using NXOpen.UF;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeTools
{
    public class CreateElectrodeCylinder
    {
        #region tips
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }
            CreateElectrodeCylinderDialog dialog = new CreateElectrodeCylinderDialog();
            dialog.Show(default(BlockDialog.DialogMode));
        }
        #endregion
        public CreateElectrodeCylinder(){}
    }
}
