/*
 * Opens the batch measurement result window as a top-level form reparented through FormUtilities,
 * unless the static flag shows one is already open.
 */
using NXOpenUI;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo
{
    public class BatchMeasurementResult
    {
        public static bool IsShowBMResultForm = false;

        public static void Main()
        {
            if(IsShowBMResultForm)
            {
                return;
            }
            BatchCheckPointResultForm form = new BatchCheckPointResultForm();
            form.TopLevel = true;
            FormUtilities.ReparentForm(form);
            form.Show();
        }
    }
}
