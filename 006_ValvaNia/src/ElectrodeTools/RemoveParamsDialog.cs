/*
 * Removes feature parameters from visible geometry in the work part. Main refuses to open the
 * dialog without a work part, or unless the current application module equals ModelingModule.
 * Otherwise it shows the dialog and disposes it afterwards. On Apply, OnCallback walks the
 * non-hidden layers and collects the work part's own unblanked bodies. It also collects lines,
 * splines, arcs and points that are not set to update after modeling, and passes all the collected
 * tags to a single DeleteObjectParms call.
 */
using ValvaNia.Base;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;

namespace ValvaNia.ElectrodeTools
{
    public class RemoveParamsDialog : DialogBase
    {
        private const int ModelingModule = 40;

        /// <summary>
        /// The dialog is disposed in finally, so it is released whether Show returns normally or
        /// throws; a throw is shown in an error box.
        /// </summary>
        public static void Main()
        {
            UI theUI = UI.GetUI();
            if (Session.GetSession().Parts.Work == null)
            {
                theUI.NXMessageBox.Show(RemoveParamsRes.Notice, NXMessageBox.DialogType.Information, RemoveParamsRes.Please_open_a_PartFile);
                return;
            }
            int module;
            UFSession.GetUFSession().UF.AskApplicationModule(out module);
            if (module != ModelingModule)
            {
                theUI.NXMessageBox.Show(RemoveParamsRes.Notice, NXMessageBox.DialogType.Information, RemoveParamsRes.Please_switch_to_modelling_mode);
                return;
            }

            RemoveParamsDialog theRemoveParamsDialog = new RemoveParamsDialog();
            try
            {
                theRemoveParamsDialog.Show();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show(RemoveParamsRes.Quick_Removal_of_Parameters, NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                theRemoveParamsDialog.Dispose();
            }
        }
        /// <summary>
        /// Apply runs the whole removal; no block values are read first.
        /// </summary>
        public override int apply_cb()
        {
            OnCallback();
            return 0;
        }

        /// <summary>
        /// Layers 1 to 256 are visited, both ends included. Objects owned by a component are
        /// skipped, so only the work part's own geometry is affected. Objects that are not
        /// DisplayableObject, or that are blanked, are skipped as well.
        /// </summary>
        private void OnCallback()
        {
            Part thispart = Session.GetSession().Parts.Work;
            List<Tag> delete_tags = new List<Tag>();
            for (int x = 1; x <= 256; ++x)
            {
                // Only hidden layers are skipped; any other layer state is scanned.
                if (thispart.Layers.GetState(x) != Layer.State.Hidden)
                {
                    NXObject[] myencryption = thispart.Layers.GetAllObjectsOnLayer(x);
                    foreach (NXObject nXObject in myencryption)
                    {
                        if (nXObject.OwningComponent != null)
                        {
                            continue;
                        }
                        if (nXObject is DisplayableObject)
                        {
                            DisplayableObject displayableObject = nXObject as DisplayableObject;
                            if (displayableObject.IsBlanked)
                            {
                                continue;
                            }
                            // Bodies are taken with no update check, while the line, spline, arc
                            // and point branches below each skip objects whose Update is
                            // AfterModeling.
                            if (nXObject is Body)
                            {
                                delete_tags.Add(nXObject.Tag);
                            }
                            else if (nXObject is Line)
                            {
                                Line line = nXObject as Line;
                                if (line.Update == SmartObject.UpdateOption.AfterModeling)
                                {
                                    continue;
                                }
                                delete_tags.Add(line.Tag);
                            }
                            else if (nXObject is Spline)
                            {
                                Spline spline = nXObject as Spline;
                                if (spline.Update == SmartObject.UpdateOption.AfterModeling)
                                {
                                    continue;
                                }
                                delete_tags.Add(spline.Tag);
                            }
                            else if (nXObject is Arc)
                            {
                                Arc arc = nXObject as Arc;
                                if (arc.Update == SmartObject.UpdateOption.AfterModeling)
                                {
                                    continue;
                                }
                                delete_tags.Add(arc.Tag);
                            }
                            else if (nXObject is NXOpen.Point)
                            {
                                NXOpen.Point point = nXObject as NXOpen.Point;
                                if (point.Update == SmartObject.UpdateOption.AfterModeling)
                                {
                                    continue;
                                }
                                delete_tags.Add(point.Tag);
                            }
                        }
                    }
                }
            }
            try
            {
                // The call is skipped when nothing was collected. Any failure is reported to the
                // user in a message box.
                if (delete_tags.Count > 0)
                {
                    theUfSession.Modl.DeleteObjectParms(delete_tags.ToArray());
                }
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(RemoveParamsRes.Quick_Removal_of_Parameters, NXMessageBox.DialogType.Error, ex.Message);
            }
            delete_tags.Clear();
        }
        //------------------------------------------------------------------------------
        //Callback Name: initialize_cb
        //------------------------------------------------------------------------------
        public override void initialize_cb()
        {
        }

        //------------------------------------------------------------------------------
        //Callback Name: dialogShown_cb
        //This callback is executed just before the dialog launch. Thus any value set 
        //here will take precendence and dialog will be launched showing that value. 
        //------------------------------------------------------------------------------
        public override void dialogShown_cb()
        {            
        }

        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            return 0;
        }

        /// <summary>
        /// Set in the constructor and used in OnCallback for the delete call.
        /// </summary>
        private UFSession theUfSession;

        protected override byte[] DlxResource
        {
            get { return PelvaLio.Properties.Resources.RemoveParamsDialog; }
        }
        protected override System.Resources.ResourceManager DlxLableResource => RemoveParamsRes.ResourceManager;

        private NXOpen.BlockStyler.Label label;

        private NXOpen.BlockStyler.Label label3;

        public RemoveParamsDialog()
        {
            this.theUfSession = UFSession.GetUFSession();
        }

    }
}
