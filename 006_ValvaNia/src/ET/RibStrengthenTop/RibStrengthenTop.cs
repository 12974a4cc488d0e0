/*
 * Runs the rib-top tool once a work part is confirmed, looping to ask for a body, building
 * RibStrengthenSideData from it and showing the dialog with that data. Cancelling the selection
 * ends the loop. When GetData returns null, the body is skipped and the prompt repeats. An OK
 * result passes the dialog's data to CreateBody before the next selection.
 */
using ValvaNia.ET.RibStrengthenSide;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using System.Data;

namespace ValvaNia.ET.RibStrengthenTop
{
    public class RibStrengthenTop
    {
        public static void Main()
        {

            if (!PubTools.CheckWorkPrtExist())
                return;

            while (true)
            {
                Tag SelectBody_tag = SelectObjtctTools.SelectObject(ToolsRes.Please_select_the_entity,
                    ToolsRes.Please_select_the_entity, SelectObjtctTools.SelectTypeEnum.Body, true);

                if (SelectBody_tag == Tag.Null)
                    return;

                RibStrengthenSideData data = RibStrengthenSideData.GetData(SelectBody_tag);

                if (data == null)
                    continue;

                RibStrengthenTopDialog dialog = new RibStrengthenTopDialog();

                // Set before Show so the dialog's callbacks work on this body's data.
                dialog.Data = data;

                var result = dialog.Show();

                if (result == NXOpen.Selection.Response.Ok)
                {
                    CreateBody(dialog.Data);
                }
            }
        }

        static void CreateBody(RibStrengthenSideData data)
        {


        }
    }
}
