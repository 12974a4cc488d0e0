/*
 * Creates an engage-point dialog for the given operation name and shows it; nothing else happens
 * here.
 */
using NXOpen;
using NXOpen.Features;
using System.Windows.Controls;
using System.Windows.Forms;

namespace ValvaNia.CAM
{
    public class EngagePoint
    {
        public static void Main(string operationName)
        {
            var dlg = new EngagePointDialog(operationName);
            dlg.Show();
        }
    }
}
