/*
 * Lets the user pick an electrode in NX and edit its discharge direction and fixture settings
 * through a dialog. Main needs a work part, makes the displayed part the work part if they differ,
 * asks for an electrode object and passes it to EditElectrodeEDMDirByObj. That method builds the
 * electrode data from steel body tags, runs the dialog loop in EDMDirCore, and always calls
 * ToOrigianlState on the part-status object it created first. The loop either applies the helper's
 * changes or clears its preview objects. GetIdenticalBody is also called by the helper when it
 * writes attributes.
 */
using PelvaLio;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeBase
{
    public class EditElectrodeEDMDirection
    {
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist()) return;
            Part displayPart = Session.GetSession().Parts.Display as Part;
            Part workPart = Session.GetSession().Parts.Work as Part;
            // Work and display parts are aligned here so that later reads of Parts.Work, such as
            // GetIdenticalBody, search the displayed part.
            if (displayPart.Tag != workPart.Tag)
                PubTools.SetWorkPart(displayPart);
            NXObject selectNxObjtct = ElectrodeInfoEntrance.GetElectrodeNxobject();
            if (selectNxObjtct == null)
                return;
            EditElectrodeEDMDirByObj(selectNxObjtct);
        }

        public static void EditElectrodeEDMDirByObj(NXObject selectNxObjtct)
        {
            if (selectNxObjtct == null) return;
            // Created before the try so the finally block restores it on every path: early return
            // when Initrial fails, an exception, or normal completion.
            OriginalPartStaus partStaus = new OriginalPartStaus();
            try
            {
                AnalysisSteelElectrodeDataInitrial analysisInitrial = new AnalysisSteelElectrodeDataInitrial();
                analysisInitrial.GetPartBodys();
                EditElectrodeEDMDirectionData data = new EditElectrodeEDMDirectionData(selectNxObjtct);
                // The steel body tags are copied onto the data before Initrial runs; a false
                // result from Initrial ends the edit without showing the dialog.
                data.SteelBodyTags = analysisInitrial.SteelBodyTags;
                if (!data.Initrial())
                    return;
                EDMDirCore(data);
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(nameof(EditElectrodeEDMDirection), NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                partStaus.ToOrigianlState();
            }
        }

        private static void EDMDirCore(EditElectrodeEDMDirectionData data)
        {
            EditElectrodeEDMDirectionHelper helper = new EditElectrodeEDMDirectionHelper(data);
            EditElectrodeEDMDirectionDialog dialog = new EditElectrodeEDMDirectionDialog();
            try
            {
                dialog.Data = data;
                dialog.EDMDirectionHelper = helper;
                // OK with data that fails CheckData shows the dialog again with the same data. Any
                // other response clears the helper's temporary objects and exits. That clearing
                // does nothing if apply_cb has already set IsApplyed.
                while (true)
                {
                    var result = dialog.Show();
                    if (result == NXOpen.Selection.Response.Ok)
                    {
                        if (data.CheckData())
                        {
                            helper.Apply();
                            break;
                        }
                    }
                    else
                    {
                        helper.ClearAllTags();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(nameof(EditElectrodeEDMDirection), NXOpen.NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                // Temporary electrode blocks are deleted and the dialog disposed on every exit,
                // including after an exception has been reported.
                data.DelTmpEleBlocks();
                if (dialog != null)
                    dialog.Dispose();
            }
        }

        /// <summary>
        /// Returns bodies from the work part that are not owned by a component, are on tc's layer,
        /// and carry the electrode property. tc itself is included when it qualifies. Example: A on
        /// layer 10 marked electrode, B on layer 10 unmarked, C on layer 11 gives [A]. If nothing
        /// matches, the list is empty.
        /// </summary>
        public static List<Body> GetIdenticalBody(Body tc)
        {
            List<Body> identicalBodys = new List<Body>();
            foreach (Body body in Session.GetSession().Parts.Work.Bodies.ToArray())
            {
                if (body.OwningComponent != null)
                    continue;
                if (body.Layer == tc.Layer && PropertyTool.IsElectrode(body.Tag))
                {
                    identicalBodys.Add(body);
                }
            }
            return identicalBodys;
        }
    }
}
