/*
 * Runs the electrode drawing command in NX. It makes the display part the work part and builds the
 * multi-electrode drawing data, then shows the dialog. On OK it can run a contact-surface
 * analysis, then creates the sheet curves and views and, if configured, test drawings. The part
 * state captured at the start is restored in the finally block on every exit, and any exception
 * closes the progress display and shows an error box.
 */
using GalnoZo;
using DormeTia;
using DormeTia.NXHelper.NXWrapper;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using NXOpen;
using System;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeDrawing
{
    public class ElectrodeDrawing
    {
        public static void Main()
        {
            var displayPart = Session.GetSession().Parts.Display;
            var workPart = Session.GetSession().Parts.Work;
            if (displayPart.Tag != workPart.Tag)
            {
                PubTools.SetWorkPart(displayPart);
            }//if the workpart is not the displaypart,set work part = displaypart;

            // Captured before anything else changes, so the finally block can return the parts to
            // this state even after an early return.
            OriginalPartStaus originalPartStatu = new OriginalPartStaus();
            try
            {
                var data = new MultiElectrodeDrawingData();
                data.OriginalPartState = originalPartStatu;
                data.AddNew();
                data.MultiBodySplitSheetData();
                data.ShowInfoFrm();

                ElectrodeNXDialog dialog = new ElectrodeNXDialog();
                ElectrodeDrawingData dd = data.DrawingDatas.FirstOrDefault();
                // This settings object is shared with the dialog, so choices made there, such as
                // ContactFaceType, are read here after the dialog closes.
                ElectrodeContactSurfaceAnalysis.ElectrodeContactSurfaceAnalysisData globalData = new ElectrodeContactSurfaceAnalysis.ElectrodeContactSurfaceAnalysisData();
                dialog.SetData(globalData);
                dialog.SetMultiData(data);
 

                // Checked after the dialog is wired but before it is shown; a null first entry or
                // an empty Sheets list stops the command with a warning.
                if (!(dd?.Sheets != null && dd.Sheets.Count > 0))
                {
                    UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Warning, ToolsRes.Please_select_electrodes);
                    return;
                }//if no selected sheet body return.

                var result = dialog.Show();
                
                if (result == Selection.Response.Ok)
                {
                    #region Data Init

                    if (data.DrawingDatas.Count == 0)
                        return;

                    ElectrodeContactSurfaceAnalysis.ElectrodeContactSurfaceAnalysisHelperBase Analysishelper = null;

                    // The stopwatch starts after the dialog closes, so the logged time covers the
                    // checks, analysis and drawing but not user input.
                    var watch = System.Diagnostics.Stopwatch.StartNew();

                    if (!data.CheckData())
                        return;

                    ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, ElectrodeDrawingRes.Drawing);

                    #endregion

                    #region Contact Surface
                    if (data.UseContactSurface)
                    {
                        globalData.IsCheckInterference = data.IsElectrodeInterferenceCheck;
                        // With more than one drawing entry, a fresh entry from GetNew is set up
                        // with all contact surfaces and electrodes and is analysed instead; with
                        // one entry, dd is reset to the first entry if the original is no longer
                        // in the list.
                        if (data.DrawingDatas.Count > 1)
                        {
                            dd = data.GetNew();
                            dd.InitAllContactSurface();
                            dd.InitAllElectrodes();
                        }
                        else if (!data.DrawingDatas.Contains(dd))
                        {
                            dd = data.DrawingDatas.FirstOrDefault();
                        }
                        globalData.ElectrodeData = dd;

                        // Only the Accurate type selects the accurate helper; any other value uses
                        // the fast helper.
                        if (globalData.ContactFaceType == ContactFaceTypeEnum.Accurate)
                        {
                            Analysishelper = new ElectrodeContactSurfaceAnalysis.ElectrodeContactSurfaceAnalysisHelperAccurate(globalData);
                        }
                        else
                        {
                            Analysishelper = new ElectrodeContactSurfaceAnalysis.ElectrodeContactSurfaceAnalysisHelperFast(globalData);
                        }

                        Analysishelper.Calc();
                    }
                    #endregion

                    var drawHelper = new ElectrodeDraw2DHelper(data);
                    drawHelper.CreateSheetCurvesView();

                    // Test drawings are produced for each drawing entry only when the drawing
                    // configuration asks for them.
                    if (data.DrawingConfig.OutputTestDrawing)
                    {
                        foreach (var item in data.DrawingDatas)
                        {
                            item.ElectrodeDrawingTest();
                        }
                    }

                    watch.Stop();

                    string tipInfo = string.Format("The GoTo Drawing time is {0} milliseconds;", watch.ElapsedMilliseconds);
                    PubTools.WriteNXLog(tipInfo);

                    // Analysishelper stays null when contact surfaces are not used, so the info
                    // form is shown only after an analysis ran.
                    Analysishelper?.ShowInfoFrm();

                    data?.ShowInfoFrm();
                }
            }
            catch (Exception ex)
            {
                // Closes any progress display opened before the failure, so it does not stay on
                // screen behind the error message.
                ProgressManager.Close();
                UI.GetUI().NXMessageBox.Show("ElectrodeDrawing", NXMessageBox.DialogType.Error, ex.Message);
            }
            finally
            {
                // Runs on every exit path, including the early returns and the exception case.
                originalPartStatu.ToOrigianlState();
            }
        }
    }
}
