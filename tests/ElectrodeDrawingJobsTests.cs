using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using NXOpen;
using NXOpen.BlockStyler;
using ValvaNia.ElectrodeContactSurfaceAnalysis;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The electrode drawing jobs that stop at WPF under Mono (Mt_Electrode_Drawing at the
    /// workpiece-centre prompt, Mt_Electrode_Export_PDF at DelPDFFile's message box): their entry
    /// classes run in an app domain based at ROOT/application, as the add-in runs in the host, on
    /// the mould part M100 opened as a user opens it, past the WPF call.
    /// </summary>
    public class ElectrodeDrawingJobsTests
    {
        /// <summary>The mould part of ElectrodeInfoJobsTests: a steel body and electrodes E1, E2
        /// with every attribute and their datum faces.</summary>
        private static string MouldPart()
        {
            return (string)typeof(ElectrodeInfoJobsTests).GetMethod("MouldPart", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { "" });
        }

        private static object New(string type, params object[] args)
        {
            return Activator.CreateInstance(typeof(MultiElectrodeDrawingData).Assembly.GetType("ValvaNia.ElectrodeDrawing." + type, true), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        private static void Set(object owner, string property, object value)
        {
            owner.GetType().GetProperty(property).SetValue(owner, value);
        }

        private static object Call(object owner, string method, params object[] args)
        {
            return owner.GetType().GetMethod(method, args.Select(a => a.GetType()).ToArray()).Invoke(owner, args);
        }

        /// <summary>In the host's domain: the user's answers (ROOT/answers.txt) and ROOT/parts/M100.prt
        /// opened as the display part.</summary>
        private static Part Open()
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..");
            Environment.SetEnvironmentVariable("NX_STUB_DIALOG_ANSWERS", Path.Combine(root, "answers.txt"));
            if (Environment.GetEnvironmentVariable("UGII_LANG") == null) Environment.SetEnvironmentVariable("UGII_LANG", "english");
            PartLoadStatus status;
            return Session.GetSession().Parts.OpenDisplay(Path.Combine(root, "parts", "M100.prt"), out status);
        }

        /// <summary>
        /// Electrode_Drawing as ElectrodeDrawing.Main runs it, past the centre prompt: its stages in
        /// its order, the drawing dialog answered by the user (next answers section), and of
        /// MultiElectrodeDrawingData.CheckData all but ValidateWorkpieceCenter (the centre is
        /// accepted): its layers and the view check; then the drawing helper.
        /// </summary>
        private static MultiElectrodeDrawingData Draw()
        {
            var state = new OriginalPartStaus();
            var multiData = new MultiElectrodeDrawingData { OriginalPartState = state };
            multiData.AddNew();
            multiData.MultiBodySplitSheetData();
            // The dialog and the helper are internal to the add-in: made and called by name.
            object form = New("ElectrodeDrawingDialog");
            Set(form, "ContactSurfaceData", new ElectrodeContactSurfaceAnalysisData());
            Set(form, "Data", multiData);
            Assert.Equal(NXOpen.Selection.Response.Ok, Call(form, "Show", BlockDialog.DialogMode.Edit));
            state.CloseLayers.Add(multiData.DrawingConfig.TempLayer);
            state.OpenLayers.Add(multiData.DrawingConfig.DrawingLayer);
            Assert.All(multiData.DrawingDatas, d => Assert.True(d.CalculateView()));
            Call(New("ElectrodeDrawingHelper", multiData), "GoToDrawing");
            state.ToOrigianlState();
            return multiData;
        }

        private const string DrawingAnswers = "[ElectrodeDrawingDialog]\ntoggleElectrodeDrawing = yes\ntoggleContactSurface = no\n";

        /// <summary>Electrode_Drawing (stops at WPF: the workpiece-centre prompt) past that prompt:
        /// a sheet in the saved part and a coordinate file per electrode.</summary>
        [Fact]
        public void ElectrodeDrawing_PastTheCentrePrompt_DrawsASheetAndACoordinateFilePerElectrode()
        {
            using (var run = new JobRun())
            {
                run.File("parts/M100.prt", MouldPart());
                run.Answers(DrawingAnswers);
                run.Run();
                SettingsJobsTests.InHost(run, () =>
                {
                    Part display = Open();
                    Draw();
                    display.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                });
                string saved = run.Read("parts/M100.prt");
                Assert.Contains("sheet M100-E1", saved);
                Assert.Contains("sheet M100-E2", saved);
                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100", "Other", "M100-E1.coo")));
                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100", "Other", "M100-E2.coo")));
            }
        }

        /// <summary>Electrode_Drawing past the centre prompt with an electrode body that has no datum
        /// faces, either a third electrode (M100-E3) or a second body of M100-E1: that body is left
        /// out and the electrodes are drawn.</summary>
        [Theory]
        [InlineData("E3", 11, "M100-E3")]
        [InlineData("E1B", 10, "M100-E1")]
        public void ElectrodeDrawing_ABodyWithoutDatumFaces_IsLeftOut_TheElectrodesAreDrawn(string body, int layer, string electrodeId)
        {
            using (var run = new JobRun())
            {
                string extra = "body " + body + "\n  layer " + layer + "\n  box 60 -10 -5 80 10 30\n  attribute string IsElectrode = YES\n  attribute string Electorde_ID = " + electrodeId + "\n  attribute string Object_Type = GeneralElectrode\n  attribute string Mould_ID = M100\n";
                run.File("parts/M100.prt", MouldPart() + extra);
                run.Answers(DrawingAnswers);
                run.Run();
                SettingsJobsTests.InHost(run, () =>
                {
                    Part display = Open();
                    Draw();
                    display.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
                });
                string saved = run.Read("parts/M100.prt");
                Assert.Contains("sheet M100-E1", saved);
                Assert.Contains("sheet M100-E2", saved);
            }
        }

        /// <summary>An electrode of ElectrodeInfoJobsTests (x0 to x0 + 10, top 30) moved by dy in Y.</summary>
        private static string Electrode(int number, int x0, int dy)
        {
            string e = ElectrodeInfoJobsTests.Electrode("E" + number, x0, x0 + 10, 30);
            e = Regex.Replace(e, @"(box \S+) (\S+) (\S+ \S+) (\S+)", m => m.Groups[1].Value + " " + (int.Parse(m.Groups[2].Value) + dy) + " " + m.Groups[3].Value + " " + (int.Parse(m.Groups[4].Value) + dy));
            return Regex.Replace(e, @"(point \S+) (\S+)", m => m.Groups[1].Value + " " + (int.Parse(m.Groups[2].Value) + dy));
        }

        /// <summary>Electrode_Drawing past the centre prompt, the EDM list alone, with five more
        /// electrodes right of the part and to the back (and one to the front, so that the right
        /// side stays balanced): more right-back bubbles than rows fit in half the top view, so
        /// their column wraps into a second one.</summary>
        [Fact]
        public void ElectrodeDrawing_EdmList_MoreRightBackBubblesThanFit_WrapIntoASecondColumn()
        {
            using (var run = new JobRun())
            {
                run.File("parts/M100.prt", MouldPart() + Electrode(3, 55, 10) + Electrode(4, 65, 20) + Electrode(5, 75, 30) + Electrode(6, 85, 40) + Electrode(7, 90, 50) + Electrode(8, 65, -30));
                run.Answers("[ElectrodeDrawingDialog]\ntoggleElectrodeDrawing = no\ntoggleAssemblyDrawing = yes\ntoggleContactSurface = no\n");
                run.Run();
                SettingsJobsTests.InHost(run, () =>
                {
                    Open();
                    EDMListSheetData sheet = Draw().DrawingDatas[0].AsmListSheets[0];
                    var rightBack = sheet.EDMElectrodeCenterPoints.Where(c => c.EDMListDirection == GalnoZo.EDMListDirectionEnum.RightBack).Select(c => c.ElectrodeSortID).ToList();
                    var bubbles = sheet.Views.SelectMany(v => v.LeaderNoteObjects).Where(n => rightBack.Contains(n.LabelText)).ToList();
                    Assert.Equal(5, bubbles.Count);
                    Assert.Equal(2, bubbles.Select(n => n.TextPoint.X).Distinct().Count());
                });
            }
        }

        /// <summary>
        /// The contact surface analysis of the drawing, as its own menu action, accurate (0) and
        /// fast (1), interference check on: a third electrode that overlaps the steel only through
        /// faces in the exclusion colour has no contact faces, but its interference is reported.
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void ContactSurfaceAnalyze_AnElectrodeOverlappingOnlyThroughExcludedFaces_IsReportedAsInterfering(int analysisType)
        {
            using (var run = new JobRun())
            {
                string e3 = ElectrodeInfoJobsTests.Electrode("E3", -80, -60, 10);
                string part = run.File("parts/M100.prt", MouldPart() + e3.Replace("    type planar", "    color 145\n    type planar"));
                run.Answers("[ElectrodeContactSurfaceAnalysisDialog]\nenumAnalysisType = " + analysisType + "\ntoggleElectrodeInterferenceCheck = yes\n");
                string output = run.Run(part, "Mt_Electrode_Contact_Surface_Analyze");
                Assert.Contains("M100-E3 has no contact", output);
                Assert.Contains("M100-E3The body interferes", output);
            }
        }

        /// <summary>
        /// Electrode_Export_PDF (stops at WPF: ExportDialogData.DelPDFFile's message box, called
        /// inside ToExport) on the drawn part: Export.Main(true)'s data and dialog (PDF ticked by the
        /// user), then ToExport's PDF stage past DelPDFFile as it runs it: in drafting, each
        /// electrode's sheets to CGM and each CGM to PDF. The rest of ToExport's PDF branch (the
        /// coordinate bill's PDF list, the upload) is inside ToExport after that call and cannot
        /// be reached without changing it.
        /// </summary>
        [Fact]
        public void ElectrodeExportPdf_PastDelPdfFile_WritesAPdfPerSheet()
        {
            using (var run = new JobRun())
            {
                run.File("parts/M100.prt", MouldPart());
                run.Answers(DrawingAnswers + "[ExportDialog]\ntogglePDF = yes\n");
                run.Run();
                SettingsJobsTests.InHost(run, () =>
                {
                    Open();
                    Draw();
                    var data = new ExportDialogData { Electrodes = ElectrodeInfoEntrance.GetElectrodeGraphicDatas(), IsPDF = true };
                    Assert.Equal(NXOpen.Selection.Response.Ok, new ExportDialog { Data = data }.Show());
                    Assert.True(data.ExportPDF);
                    Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                    foreach (ElectrodeInfoData item in data.Electrodes)
                    {
                        Assert.NotNull(item.ElectrodeCoordinate);
                        string[] cgms = item.Sheets.Select(sheet => LocalFileManager.GetElectrodeDrawingCgmFilePath(sheet.Name)).ToArray();
                        Assert.True(ExportTools.ExportCGMs(item.Sheets.ToArray(), cgms));
                        Assert.All(cgms, cgm => Assert.True(CgmFile2PdfFile.ConvertCgmToPdf(cgm, cgm.Replace(".cgm", ".pdf"))));
                    }
                });
                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100", "Other", "M100-E1_M100_STEEL.pdf")));
                Assert.True(File.Exists(Path.Combine(run.Root, "parts", "M100", "Other", "M100-E2_M100_STEEL.pdf")));
            }
        }
    }
}
