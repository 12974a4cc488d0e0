/*
 * Runs the electrode contact-surface analysis command from start to finish. It first records the
 * part state. It then builds the analysis data around a fresh electrode drawing data object and
 * shows the settings dialog, which edits that same data object in place. A helper is chosen, its
 * calculation run and its warnings listed only when the dialog returns OK and sheet parts are
 * found. The recorded state is restored on every path, including cancel and errors.
 */
using System;
using System.Windows.Forms;
using GalnoZo;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    public class ElectrodeContactSurfaceAnalysis
    {
        public static void Main()
        {
            // Created before the try so that the finally block can always restore it. It is also
            // handed to the drawing data below.
            OriginalPartStaus OldStaus = new OriginalPartStaus();
            ElectrodeContactSurfaceAnalysisDialog theDialog = null;
            try
            {
                ElectrodeContactSurfaceAnalysisData Data = new ElectrodeContactSurfaceAnalysisData();

                MultiElectrodeDrawingData multiData = new MultiElectrodeDrawingData();
                multiData.OriginalPartState = OldStaus;
                ElectrodeDrawingData eledata = multiData.GetNew();
                eledata.InitAllContactSurface();
                Data.ElectrodeData = eledata;

                theDialog = new ElectrodeContactSurfaceAnalysisDialog();
                theDialog.Data = Data;
                // The dialog writes the user's choices straight into Data, so Data already holds
                // them when OK is returned.
                if (theDialog.Show(BlockDialog.DialogMode.Edit) == NXOpen.Selection.Response.Ok)
                {
                    if(eledata.GetSheetParts())
                    {
                        eledata.InitAllElectrodes();

                        ElectrodeContactSurfaceAnalysisHelperBase helper = null;
                        // Accurate selects the accurate helper. Any other analysis type falls back
                        // to the fast helper.
                        if(Data.ContactFaceType == ContactFaceTypeEnum.Accurate) 
                        { 
                            helper = new ElectrodeContactSurfaceAnalysisHelperAccurate(Data);
                        }
                        else
                        {
                            helper = new ElectrodeContactSurfaceAnalysisHelperFast(Data);
                        }
                        
                        // Calc must run before ShowInfoFrm, because the warning list it shows is
                        // filled during the calculation.
                        helper.Calc();
                        helper.ShowInfoFrm();
                    }
                }
                
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("ElectrodeFittingSurfaceAnalysis", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                theDialog?.Dispose();
                // Runs after both the dialog disposal and any error message, so the part state is
                // put back even when the analysis throws.
                OldStaus.ToOrigianlState();
            }
        }
    }
}
