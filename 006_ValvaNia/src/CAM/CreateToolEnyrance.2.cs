/*
 * Opens the tool-creation dialog preset to the HorizontalMillingCutter tool type; Main sets
 * ToolType before Show so the dialog starts with that type.
 */
using ValvaNia.Base;
using ValvaNia.CAM;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    public class CreateToolEnyrance
    {
        public static void Main()
        {
            CreateToolDialog dialogBase = new CreateToolDialog();
            dialogBase.ToolType = GalnoZo.CAM.ToolTypeEnum.HorizontalMillingCutter;
            dialogBase.Show();

        }
    }
}
