/*
 * Times the generation of electrode check points and drives the check-point workflow for an NX
 * part, either through a dialog or without one. CheckPointTiming is a per-thread recorder. Begin
 * installs it as Current, and callers add to its counters and tick totals. Capture and RecordFace
 * turn those totals into one CSV row per face, and Finish writes every row to a temp file.
 * ElectordeCheckPoint builds an ElectordeCheckPointPart from the default template, runs Analyze,
 * and then either shows the dialog until the data is accepted and saved, or creates and checks the
 * points silently for a batch caller.
 */
using ValvaNia.Utils;
using NXOpen;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace ValvaNia.ElectrodeCheckPoint
{
    /// <summary>
    /// Holds running counts and Stopwatch tick totals for candidates, accepted points, probe,
    /// interference and spacing calls, plus the CSV rows built from them; it has no locking, so it
    /// must be used from one thread.
    /// </summary>
    sealed class CheckPointTiming
    {
        /// <summary>
        /// ThreadStatic gives each thread its own Current, so timing runs on different threads do
        /// not see each other's recorder.
        /// </summary>
        [ThreadStatic]
        internal static CheckPointTiming Current;
        private readonly string electrodeId;
        internal long CandidateCount;
        internal long AcceptedCount;
        internal long ProbeCount;
        internal long ProbeTicks;
        internal long InterferenceCount;
        internal long InterferenceTicks;
        internal long SpacingCount;
        internal long SpacingTicks;
        private readonly DateTime started = DateTime.Now;
        private readonly long startedTicks = Stopwatch.GetTimestamp();
        private readonly List<string> rows = new List<string>();

        private CheckPointTiming(string electrodeId)
        {
            this.electrodeId = electrodeId ?? string.Empty;
            // This header has 11 columns, and RecordFace and the TOTAL row in Finish must keep the
            // same order and count.
            rows.Add("face_tag,elapsed_ms,points_added,candidates,accepted,probe_calls,probe_ms,interference_calls,interference_ms,spacing_calls,spacing_ms");
        }

        /// <summary>
        /// Replaces any recorder already current on this thread without finishing it.
        /// </summary>
        internal static CheckPointTiming Begin(string electrodeId)
        {
            CheckPointTiming timing = new CheckPointTiming(electrodeId);
            Current = timing;
            return timing;
        }

        internal static long Now() { return Stopwatch.GetTimestamp(); }
        /// <summary>
        /// Converts Stopwatch ticks to milliseconds with three decimals; with a Frequency of
        /// 10,000,000, 25,000 ticks gives "2.500".
        /// </summary>
        private static string Milliseconds(long ticks) { return (ticks * 1000.0 / Stopwatch.Frequency).ToString("F3", CultureInfo.InvariantCulture); }

        /// <summary>
        /// Takes the current timestamp and a copy of every counter, so RecordFace can later report
        /// only what one face added.
        /// </summary>
        internal Snapshot Capture()
        {
            return new Snapshot {
                Started = Now(),
                CandidateCount = CandidateCount,
                AcceptedCount = AcceptedCount,
                ProbeCount = ProbeCount,
                ProbeTicks = ProbeTicks,
                InterferenceCount = InterferenceCount,
                InterferenceTicks = InterferenceTicks,
                SpacingCount = SpacingCount,
                SpacingTicks = SpacingTicks
            };
        }

        /// <summary>
        /// Each column is the current total minus the value in before. If the counters rose from 10
        /// to 14 probe calls while a face was processed, that row shows 4.
        /// </summary>
        internal void RecordFace(object faceTag, int pointsAdded, Snapshot before)
        {
            rows.Add(string.Join(",", new string[] {
                Convert.ToString(faceTag, CultureInfo.InvariantCulture),
                Milliseconds(Now() - before.Started),
                pointsAdded.ToString(CultureInfo.InvariantCulture),
                (CandidateCount - before.CandidateCount).ToString(CultureInfo.InvariantCulture),
                (AcceptedCount - before.AcceptedCount).ToString(CultureInfo.InvariantCulture),
                (ProbeCount - before.ProbeCount).ToString(CultureInfo.InvariantCulture),
                Milliseconds(ProbeTicks - before.ProbeTicks),
                (InterferenceCount - before.InterferenceCount).ToString(CultureInfo.InvariantCulture),
                Milliseconds(InterferenceTicks - before.InterferenceTicks),
                (SpacingCount - before.SpacingCount).ToString(CultureInfo.InvariantCulture),
                Milliseconds(SpacingTicks - before.SpacingTicks)
            }));
        }

        internal struct Snapshot
        {
            internal long Started;
            internal long CandidateCount;
            internal long AcceptedCount;
            internal long ProbeCount;
            internal long ProbeTicks;
            internal long InterferenceCount;
            internal long InterferenceTicks;
            internal long SpacingCount;
            internal long SpacingTicks;
        }

        /// <summary>
        /// Writes the totals row and the CSV file; call it once, when the run ends.
        /// </summary>
        internal void Finish()
        {
            // Clears Current only if it still points to this instance, so a newer recorder begun
            // on the same thread stays in place.
            if (ReferenceEquals(Current, this)) Current = null;
            try
            {
                // The empty column after the elapsed time keeps points_added blank in the TOTAL
                // row, and the counters are totals since construction rather than differences.
                rows.Add("TOTAL," + Milliseconds(Now() - startedTicks) + ",," + CandidateCount + "," + AcceptedCount + "," + ProbeCount + "," +
                    Milliseconds(ProbeTicks) + "," + InterferenceCount + "," + Milliseconds(InterferenceTicks) + "," + SpacingCount + "," + Milliseconds(SpacingTicks));
                // Splitting on invalid file-name characters and joining with "_" turns an id such
                // as "E1/2" into "E1_2". A null id became an empty string in the constructor.
                string safeId = string.Join("_", electrodeId.Split(Path.GetInvalidFileNameChars()));
                // The start time, to the millisecond, in the name keeps repeated runs for the same
                // electrode from overwriting each other's file.
                string path = Path.Combine(Path.GetTempPath(), "MtIms-PointTiming-" + started.ToString("yyyyMMdd-HHmmss-fff", CultureInfo.InvariantCulture) + "-" + safeId + ".csv");
                File.WriteAllLines(path, rows.ToArray());
            }
            catch (Exception) { }
        }
    }
    public class ElectordeCheckPoint
    {
        /// <summary>
        /// Stops quietly when there is no work part; otherwise it checks the displayed part with
        /// the default probe stylus, automatic and not a retest.
        /// </summary>
        public static void Main()
        {
            if (!PubTools.CheckWorkPrtExist()) { return; }
            Part part = Session.GetSession().Parts.Display;
            CheckPoint(part, GalnoZo.Config.ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.DefaultProbeStylus, false, false);

        }

        /// <summary>
        /// Returns -1 with the message when loading fails or an exception occurs, a default
        /// RunResult when the dialog is cancelled, and 1 with the joined warnings after a save.
        /// </summary>
        public static GalnoZo.RunResult CheckPoint(Part part, string Main_Measuring_Needle_Name, bool manual_Check_Point, bool isReTest = false)
        {
            ElectordeCheckPointPart elePart = null;
            ElectrodeCheckPointDialog dialog = null;
            try
            {
                elePart = new ElectordeCheckPointPart(part);
                elePart.CheckPointConfig = (GalnoZo.Config.ElectrodeCheckPointTemplate)GalnoZo.Config.ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
                elePart.IsSavePmiPoint=elePart.CheckPointConfig.IsSavePmiPoint;
                elePart.MainProbeStylus = Main_Measuring_Needle_Name;
                elePart.IsManualCheckPoint = manual_Check_Point;
                elePart.IsReTest = isReTest;
                // In this dialog path, saved check points are read from file before Analyze runs,
                // unlike CheckPointNoUI.
                elePart.OpenCheckPointFromFile();
                elePart.Analyze();
                // When loading is not finished, the user sees the part identifier followed by the
                // warnings, and the same text is returned.
                if (!elePart.IsLoadDataFinish)
                {
                    string msg = part.JournalIdentifier + string.Join(Environment.NewLine, elePart.WarningInfos);
                    NXOpen.UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information, msg);
                    return new GalnoZo.RunResult(-1, msg);
                }
                elePart.UISingleCheckPoint();
                dialog = new ElectrodeCheckPointDialog();
                dialog.Data = new ElectrodeCheckPointData( elePart);
                // The dialog is shown again until the user presses OK and CheckData accepts the
                // data, and only then are the points saved to file.
                while (true)
                {
                    if (dialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Create) == NXOpen.Selection.Response.Ok)
                    {
                        if (dialog.Data.CheckData())
                        {
                            elePart.SaveCheckPointToFile();
                            break;
                        }
                    }
                    else
                    {
                        // Any response other than OK leaves without saving; the finally block
                        // still disposes the dialog and destroys the part.
                        return new GalnoZo.RunResult();
                    }
                   
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("ElectordeCheckPoint CheckPoint", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return new GalnoZo.RunResult(-1, ex.Message + ex.StackTrace);
 
            }
            finally
            {
                // The dialog is disposed and the part is destroyed on every exit, including the
                // early returns and the error path.
                if(dialog != null) {dialog.Dispose();                }
                if (elePart != null) { elePart.Destroy(); }
            }
            // This is reached only after a save, and the warnings are read after the finally block
            // has already called Destroy.
            return new GalnoZo.RunResult(1, string.Join(Environment.NewLine, elePart.WarningInfos));
        }

        /// <summary>
        /// Silent counterpart for batch runs: it creates the points instead of showing a dialog,
        /// and it hands each constructed part back through the ref list rather than destroying it.
        /// </summary>
        public static GalnoZo.RunResult CheckPointNoUI(Part part, string Main_Measuring_Needle_Name,bool manual_Check_Point, ref List<ElectordeCheckPointPart> electordeCheckPointParts, bool isReTest = false)
        {
            // The caller may pass null, and a new list is then created and returned through the
            // ref parameter.
            if (electordeCheckPointParts == null)
            {
                electordeCheckPointParts = new List<ElectordeCheckPointPart>();
            }
            ElectordeCheckPointPart elePart = null;
    
            List<string> exceptions = new List<string>();
           
            
            try
            {
                if (manual_Check_Point)
                {
                    // Manual check points need the dialog, so this path returns -2 before any part
                    // is built, and nothing is added to the list.
                    return new GalnoZo.RunResult(-2, ValvaNia.ElectrodeBase.CreateElectrodeBaseRes.Manual_Check_Point);
                }
            
                elePart = new ElectordeCheckPointPart(part);
                elePart.CheckPointConfig = (GalnoZo.Config.ElectrodeCheckPointTemplate)GalnoZo.Config.ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
                elePart.IsSavePmiPoint = elePart.CheckPointConfig.IsSavePmiPoint;
                elePart.MainProbeStylus = Main_Measuring_Needle_Name;
                elePart.IsManualCheckPoint = manual_Check_Point;
                elePart.IsReTest = isReTest;
                elePart.Analyze();
                if (!elePart.IsLoadDataFinish)
                {
                    string msg = part.JournalIdentifier + string.Join(Environment.NewLine, elePart.WarningInfos);
                    exceptions.Add(msg);
                    return new GalnoZo.RunResult(-1, string.Join(Environment.NewLine, exceptions));
                }
                elePart.CreateCheckPointData();
                // An empty point set is a failure. The joined warnings are the message, or a fixed
                // fallback text when there are none.
                if (elePart.ElectrodeShapePoints.Count == 0)
                {
                    string msg = string.Join(Environment.NewLine, elePart.WarningInfos);
                    if (string.IsNullOrWhiteSpace(msg))
                    {
                        msg = "形体面没有生成测量点，请检查打点模板、测针及形体面设置。";
                    }
                    return new GalnoZo.RunResult(-1, msg);
                }
                // When CheckDataSort rejects the points, the part's PromptInfoation text, after
                // the part identifier, is the failure message.
                if (!elePart.CheckDataSort())
                {
                    exceptions.Add(part.JournalIdentifier + Environment.NewLine +elePart.PromptInfoation);
                    return new GalnoZo.RunResult(-1, string.Join(Environment.NewLine, exceptions));
                }
                
            }
            catch (Exception ex)
            {
                exceptions.Add(part.JournalIdentifier + Environment.NewLine + ex.Message + ex.StackTrace);
                return new GalnoZo.RunResult(-1, string.Join(Environment.NewLine, exceptions));
            }
            finally
            {
                // Runs on success and on every failure after construction, so the caller receives
                // each built part and is left to release it.
                if (elePart != null)
                {
                    electordeCheckPointParts.Add(elePart);
                }
            }

            return new GalnoZo.RunResult(1, string.Join(Environment.NewLine, elePart.WarningInfos));
        }
    }
}
