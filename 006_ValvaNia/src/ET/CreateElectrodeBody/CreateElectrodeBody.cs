/*
 * Opens the electrode body dialog only when PubTools.CheckWorkPrtExist passes. A new
 * CreateElectrodeBodyData is handed to the dialog through its Data property before Show is called.
 * The Show result is compared with Ok, but both outcomes simply end Main.
 */
using PelvaLio;
using ValvaNia.Utils;
using NXOpen;
using Session = NXOpen.Session;

namespace ValvaNia.ET.CreateElectrodeBody
{
    public class CreateElectrodeBody
    {
        /// <summary>
        /// 入口（请先定义Data在定义Builder）
        /// </summary>
        public static void Main()
        {
            // When the check fails, nothing is created or shown.
            if (!PubTools.CheckWorkPrtExist()) return;

            Session theSession = Session.GetSession();
            CreateElectrodeBodyDialog theDialog = new CreateElectrodeBodyDialog();
            CreateElectrodeBodyData _data = new CreateElectrodeBodyData(); //data必须在builder之前


            theDialog.Data = _data;
            NXOpen.Selection.Response response = theDialog.Show();

            if (response == NXOpen.Selection.Response.Ok)
            {
                return;
            }
        }
    }
}
