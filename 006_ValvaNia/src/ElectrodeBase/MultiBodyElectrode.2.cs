/*
 * Runs the multi-body electrode edit. Main checks that a work part exists, makes the display part
 * the work part when they differ, takes the electrode object from ElectrodeInfoEntrance and passes
 * it on. EditMultiBodyElectrodeByObj gathers steel body tags, builds a MultiBodyElectrodeData from
 * them and runs a dialog loop with a live preview. ToOrigianlState on the OriginalPartStaus
 * created before any of this is called in a finally block, so it runs after success, error or
 * cancel alike.
 */
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using System;

namespace ValvaNia.ElectrodeBase
{
    public class MultiBodyElectrode
    {
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist())
            {
                return;
            }

            Part displayPart = Session.GetSession().Parts.Display;
            Part workPart = Session.GetSession().Parts.Work;
            // Tags are compared rather than references. When the display part is not the work
            // part, the display part becomes the work part before the electrode is selected.
            if (displayPart.Tag != workPart.Tag)
            {
                PubTools.SetWorkPart(displayPart);
            }

            NXObject selectNxObjtct = ElectrodeInfoEntrance.GetElectrodeNxobject();
            if (selectNxObjtct == null)
            {
                return;
            }

            EditMultiBodyElectrodeByObj(selectNxObjtct);
        }

        public static void EditMultiBodyElectrodeByObj(NXObject selectNxObjtct)
        {
            if (selectNxObjtct == null)
            {
                return;
            }

            // Created outside the try so the finally block can always reach it.
            OriginalPartStaus originalPartStaus = new OriginalPartStaus();
            try
            {
                AnalysisSteelElectrodeDataInitrial analysisTool = new AnalysisSteelElectrodeDataInitrial();
                analysisTool.GetPartBodys();

                MultiBodyElectrodeData data = new MultiBodyElectrodeData(selectNxObjtct);
                data.OriginalPartState = originalPartStaus;
                data.SteelBodyTags = analysisTool.SteelBodyTags;
                data.LoadAnalysisData();

                MultiBodyElectrodeByData(data);
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("EditElectrodeEDMDirection", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                originalPartStaus.ToOrigianlState();
            }
        }

        private static void MultiBodyElectrodeByData(MultiBodyElectrodeData data)
        {
            MultiBodyElectrodePreview multiPreview = new MultiBodyElectrodePreview(data);
            MultiBodyElectrodeDialog fixtureDialog = new MultiBodyElectrodeDialog();
            try
            {
                fixtureDialog.Data = data;
                fixtureDialog.MultiPreview = multiPreview;
                // An Ok press only ends the loop when the preview reports no interference.
                // Otherwise the dialog is shown again, so the user must clear the interference or
                // close the dialog another way.
                while (true)
                {
                    NXOpen.Selection.Response resp = fixtureDialog.Show();//UI
                    if (resp == NXOpen.Selection.Response.Ok)
                    {
                        bool isInterfere = multiPreview.CheckPreviewIsInterfere();
                        if (!isInterfere)
                        {
                            // Temporary preview blocks are removed before ApplyData writes
                            // attributes.
                            multiPreview.DelTmpEleBlocks();
                            data.ApplyData();
                            break;
                        }                        
                    }
                    else
                    {
                        multiPreview.DelTmpEleBlocks();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("EditMultiBodyElectrode", NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                // Runs on every exit path, including an exception from Show or ApplyData, so
                // temporary blocks held by the data object are cleared as well as the preview's.
                data.DelTmpEleBlocks();
                if (fixtureDialog != null)
                {
                    fixtureDialog.Dispose();
                }
            }
        }
    }
}
