/*
 * Entry point that builds a CreateToolDialog, sets its ToolType to STD_DRILL, then shows it.
 */
using NXOpen;
using NXOpen.UF;
using GalnoZo.CAM;

namespace ValvaNia.CAM
{
    public class CreateToolEnyrance
    {
        public static void Main()
        {
            var dialog = new CreateToolDialog();
            dialog.ToolType = ToolTypeEnum.STD_DRILL;
            dialog.Show();
        }
    }
}
