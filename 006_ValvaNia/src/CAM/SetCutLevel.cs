using ValvaNia.CAM.Data;
using System.Windows.Forms;
using ValvaNia.Base;
using ValvaNia.ImageConverter;
using ValvaNia.Helper;
using NXOpen;
using NXOpen.CAE;
using NXOpen.CAM;
using NXOpen.Utilities;
using NXOpen.UF;
using NXOpen.UIStyler;
using NXOpen.BlockStyler;
using NXOpen.Features;
using NXOpen.Tool;
using DocumentFormat.OpenXml.Office2010.Excel;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.Layer;
using NXOpen.Motion;
using NXOpen.Preferences;
using NXOpen.Produce;
using NXOpen.VisualizationTool;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Holds only the static entry point below.
    /// </summary>
    public class SetCutLevel
    {
        /// <summary>
        /// Opens the cut-level dialog for the given electrode program and selected operation item.
        /// </summary>
        public static void Main(ElectrodeProgramData electrode, OperationItemData selectedItem)
        {
            SetCutLevelDialog dialog = new SetCutLevelDialog(electrode, selectedItem);
            dialog.Show();
        }
    }
}
