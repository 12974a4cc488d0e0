/*
 * Opens the cut level dialog for one electrode program and one selected operation item. Main only
 * builds a SetCutLevelDialog from its two arguments and shows it.
 */
using ValvaNia.CAM.Data;
using System.Windows.Forms;
using ValvaNia.Base;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Utilities;
using NXOpen.UF;
using NXOpen.UIStyler;
using NXOpen.BlockStyler;
using NXOpen.Features;
using DocumentFormat.OpenXml.Office2010.Excel;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using static NXOpen.Layer;
using NXOpen.Preferences;

namespace ValvaNia.CAM
{
    public class SetCutLevel
    {
        public static void Main(ElectrodeProgramData electrode, OperationItemData selectedItem)
        {
            SetCutLevelDialog dialog = new SetCutLevelDialog(electrode, selectedItem);
            dialog.Show();
        }
    }
}
