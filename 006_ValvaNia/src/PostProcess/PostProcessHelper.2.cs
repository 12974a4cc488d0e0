/*
 * Runs post-processing for the selected bills of a CAM part as a chain of stages, stopping at the
 * first stage that returns false and leaving its messages in WringInfos. Start checks the selected
 * bills, optionally gouge-checks them, calculates bill data, then writes one NC file per selected
 * operation for every machine template through the CAM setup, recording Z ranges, tool lengths and
 * machine programs on each operation. The selected groups and operations are then cloned into
 * program rows of program bills. When enabled, drawing sheets with views, dimensions and a program
 * table are built per bill, and everything is packed into one packet that is exported to PDF,
 * saved locally and/or uploaded. The helper's shared state is the PostProcessData, the CAM setup
 * taken at construction and the message list.
 */
using GalnoZo.Config;
using DormeTia;
using DormeTia.Config;
using DormeTia.Server;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Upload;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.Drawings;
using NXOpen.Preferences;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Text;
using System.Windows.Forms;
using Point3d = NXOpen.Point3d;
using Session = NXOpen.Session;
using UI = NXOpen.UI;
using View = NXOpen.View;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// Holds one PostProcessData for its whole life; the stages read and write the same PostBill,
    /// group and operation objects, so Start is meant to run once per instance.
    /// </summary>
    public class PostProcessHelper
    {
        private NXOpen.UF.UFSession ufsession;
        /// <summary>
        /// Taken from the work part when the helper is built, so that part must already have a CAM
        /// setup; Start changing the display part later does not change which setup posts the
        /// files.
        /// </summary>
        private CAMSetup camSertup;
        private PostProcessData data;
        /// <summary>
        /// Messages that explain why a stage stopped: bill messages are copied in on failure, and
        /// file paths and resource texts are added directly. The list is public so it can be read
        /// after Start returns.
        /// </summary>
        public List<string> WringInfos
        {
            get => WringInfoList;
            set => WringInfoList = value;
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> WringInfoList;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool wringClicked;
        private bool WringClicked
        {
            get => wringClicked;
            set => wringClicked = value;
        }
        /// <summary>
        /// Reading Parts.Work.CAMSetup needs an open session with a work part; with no work part
        /// the property chain throws before any field is set.
        /// </summary>
        public PostProcessHelper(PostProcessData data)
        {
            WringInfoList = new List<string>();
            wringClicked = false;
            this.ufsession = NXOpen.UF.UFSession.GetUFSession();
            this.camSertup = Session.GetSession().Parts.Work.CAMSetup;
            this.data = data;
        }
        /// <summary>
        /// Uses the upload flag stored in the data object.
        /// </summary>
        public void Start()
        {
            Start(data.UpLoad);
        }
        /// <summary>
        /// Stage order matters: CheckData, GougeCheck, CalcData and ProcessData each return false
        /// to stop the run, so no drawing or package is made after a failure, though NC files
        /// already written stay on disk. CreateDrawing must run before PostPackag because packaging
        /// exports the sheets that CreateDrawing adds to each bill.
        /// </summary>
        public void Start(bool upload)
        {
            PubTools.SetDisPlay(data.PostPart.OwnerPart);
            NXOpenAPI.ToUG_APP_MANUFACTURING();
            if (!CheckData())
            {
                return;
            }
            if (!GougeCheck())
            {
                return;
            }
            if (!CalcData())
            {
                return;
            }
            if (!ProcessData())
            {
                return;
            }
            CreateDrawing();
            PostPackag(upload);
            // Local files are removed only when a package was built, since PostPackag has already
            // read their contents into the packet.
            if (data.Package && data.DeleteFileAfterCompleted)
            {
                DeleteLocalFile();
            }
        }
        /// <summary>
        /// Returns false when any selected bill fails its own check (its messages are copied and
        /// later bills are not checked) or when no bill is selected at all. An empty PostBills list
        /// therefore also gives false, with one message prefixed by the part's ResId.
        /// </summary>
        private bool CheckData()
        {
            bool isOneBillSelected = false;
            foreach (PostBill postBill in data.PostPart.PostBills)
            {
                if (!postBill.Selected)
                {
                    continue;
                }
                isOneBillSelected = true;
                if (!postBill.CheckData())
                {
                    WringInfos.AddRange(postBill.WringInfos);
                    return false;
                }
            }
            if (!isOneBillSelected)
            {
                WringInfos.Add(data.PostPart.ResId + PostProcessRes.Please_check_the_programs_that_need_post_processing);
            }
            return isOneBillSelected;
        }
        /// <summary>
        /// Returns true straight away when gouge checking is off; otherwise each selected bill is
        /// checked with the tool-collision flag and the first failing bill stops the loop with its
        /// messages copied.
        /// </summary>
        private bool GougeCheck()
        {
            if (!data.GougeCheck)
            {
                return true;
            }
            foreach (PostBill postBill in data.PostPart.PostBills)
            {
                if (!postBill.Selected)
                {
                    continue;
                }
                var result=postBill.GougeCheck(data.ToolCollisionCheck);
                if (!result)
                {
                    WringInfos.AddRange(postBill.WringInfos);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Each selected bill calculates its data from the shared template; the first bill that
        /// fails stops the stage.
        /// </summary>
        private bool CalcData()
        {
            foreach (PostBill postBill in data.PostPart.PostBills)
            {
                if (!postBill.Selected)
                {
                    continue;
                }
                if (!postBill.CalcData(data.Template))
                {

                    WringInfos.AddRange(postBill.WringInfos);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// All machine templates are posted first, so every operation holds its machine programs
        /// from all machines before any program row is built. With an empty Machines list nothing
        /// is posted but rows are still built.
        /// </summary>
        private bool ProcessData()
        {
            foreach (GalnoZo.Config.MachineTemplate machineTemplate in data.Machines)
            {
                if (!PostProcessData(machineTemplate))
                {
                    return false;
                }
            }
            foreach (PostBill bill in data.PostPart.PostBills)
            {
                if (!bill.Selected)
                {
                    continue;
                }
                foreach (ProgramBill progarmBill in bill.ProgramBills)
                {
                    // Every group of the bill is walked here without checking its Selected flag,
                    // and each program bill of the bill, including one created by PostProcessData,
                    // gets its own rows.
                    foreach (GroupPostNXObject group in bill.GroupPostNXObjects)
                    {
                        // For a non-AutoTool program bill the group row is cleared of machine
                        // programs and marked as having no file, and every operation of the group,
                        // selected or not, gets a row carrying a copy of its machine programs. For
                        // an AutoTool bill the group row carries the group's machine programs and
                        // only selected operations get rows, marked as having no file.
                        if (!progarmBill.AutoTool)
                        {
                            ProgramRow row = null;
                            // row starts as null and is assigned by Clone through the ref
                            // parameter, so row is only usable after this call.
                            ReflectionTool.Clone(group, ref row);
                            row.FileExist = false;
                            row.MachinePrograms.Clear();
                            progarmBill.ProgramRows.Add(row);
                            foreach (PostNXObject NxObject in group.PostNXObjects)
                            {
                                ProgramRow child = null;
                                ReflectionTool.Clone(NxObject, ref child);
                                List<MachineProgram> machinePrograms = null;
                                ReflectionTool.Clones(NxObject.MachinePrograms, ref machinePrograms);
                                child.MachinePrograms = machinePrograms;
                                progarmBill.ProgramRows.Add(child);
                            }
                        }
                        else
                        {
                            ProgramRow row = null;
                            ReflectionTool.Clone(group, ref row);
                            List<MachineProgram> machinePrograms = null;
                            ReflectionTool.Clones(group.MachinePrograms, ref machinePrograms);
                            row.MachinePrograms = machinePrograms;
                            progarmBill.ProgramRows.Add(row);
                            foreach (PostNXObject NxObject in group.PostNXObjects)
                            {
                                if (!NxObject.Selected)
                                {
                                    continue;
                                }
                                ProgramRow child = null;
                                ReflectionTool.Clone(NxObject, ref child);
                                child.FileExist = false;
                                progarmBill.ProgramRows.Add(child);
                            }
                        }
                    }                    
                }
            }
            return true;
        }
        /// <summary>
        /// Posts every selected operation of every selected bill for one machine template into a
        /// folder named after the template under ProgramPath, which is created when missing. It
        /// returns false as soon as one expected output file is absent.
        /// </summary>
        private bool PostProcessData(GalnoZo.Config.MachineTemplate machineTemplate)
        {
            string machineName;
            // The post name is turned into UTF-8 bytes and decoded with the platform default
            // encoding; the result is only the name passed to Postprocess, while the folder and
            // stored machine name keep PostName unchanged.
            var bytes = System.Text.Encoding.UTF8.GetBytes(machineTemplate.PostName);
            machineName = System.Text.Encoding.Default.GetString(bytes);
            string machinePath = Path.Combine(data.ProgramPath, machineTemplate.PostName);
            if (!Directory.Exists(machinePath))
            {
                Directory.CreateDirectory(machinePath);
            }
            foreach (PostBill bill in data.PostPart.PostBills)
            {
                if (!bill.Selected)
                {
                    continue;
                }
                // Reuses the first non-AutoTool program bill; when none exists one is created and
                // added, so later machine templates in the same run find and extend that same
                // bill.
                ProgramBill programBill = bill.ProgramBills.Where(b=>!b.AutoTool).FirstOrDefault();
                if (programBill == null)
                {
                    programBill = CreateProgramBill(data.PostPart.ResId, bill);
                    bill.ProgramBills.Add(programBill);
                }
                // Merges the template into the comma-separated post name list and sorts it.
                // Example: existing "M2" plus template "M1" gives "M1,M2"; an empty existing value
                // gives just "M1" because empty entries are removed.
                List<string> list = programBill.PostName.Split(new char[]
                {
                    ','
                }, StringSplitOptions.RemoveEmptyEntries).ToList();
                list.Add(machineTemplate.PostName);
                list.Sort();
                programBill.PostName = string.Join(",", list);
                programBill.ProgramUpdate = bill.ProgramUpdate;
                foreach (GroupPostNXObject group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected)
                    {
                        continue;
                    }
                    foreach (PostNXObject NXObject in group.PostNXObjects)
                    {
                        if (!NXObject.Selected)
                        {
                            continue;
                        }
                        // The file name is the operation's program group name plus the template
                        // extension, e.g. "OP1" and ".nc" give "OP1.nc" in the machine folder;
                        // operations sharing a group name write the same path.
                        string filename = NXObject.ProgramGroupName + machineTemplate.Extension;
                        string text5 = Path.Combine(machinePath, filename);
                        // Each operation is posted alone through its own NC group, with units left
                        // to the post.
                        camSertup.Postprocess(new CAMObject[]
                        {
                            NXObject.NXNcGroup
                        }, machineName, text5, CAMSetup.OutputUnits.PostDefined);
                        // Postprocess is followed by a file check rather than a result value; when
                        // the file is missing, its path and a failure message are added and the
                        // whole run stops, keeping files and machine programs from earlier
                        // operations.
                        if (!File.Exists(text5))
                        {
                            WringInfos.Add(text5);
                            WringInfos.Add(PostProcessRes.The_output_post_processing_file_failed);
                            return false;
                        }
                        // Z data is worked out once per operation, from the file of the first
                        // machine template that posts it. The Fanuc absolute calculator runs
                        // first; if the code is not G90 the incremental one runs, and if that
                        // finds no G91 the HSM calculator runs, and the last calculator run
                        // supplies Max_z and Min_z.
                        if (!NXObject.Updateed)
                        {
                            NcCodeCalc calcG9X = new FanucNcCodeCalc(text5, true, NXObject.ToolNumber);
                            calcG9X.Calc();
                            if (!calcG9X.IsFanucG90)
                            {
                                calcG9X = new IncreaseCodeCalc(text5, true, NXObject.ToolNumber);
                                calcG9X.Calc();
                                if (!calcG9X.IsFanucG91)
                                {
                                    calcG9X = new HSMNcCodeCalc(text5, true, NXObject.ToolNumber);
                                    calcG9X.Calc();
                                }
                            }
                            // The bill's Z offset shifts the NC values into part coordinates.
                            // Example: Max_z 10, Min_z -25 and Z_Offset 5 give 15 and -20.
                            NXObject.ZAxisigMaximum = calcG9X.Max_z + bill.Z_Offset;
                            NXObject.ZAxisigMinimum = calcG9X.Min_z + bill.Z_Offset;
                            // Group values start from whatever the group already holds and only
                            // widen, so they accumulate across every machine and every selected
                            // operation in the group.
                            group.ZAxisigMaximum=Math.Max(group.ZAxisigMaximum, calcG9X.Max_z + bill.Z_Offset);
                            // The group minimum is combined with Math.Min, so it holds the lowest
                            // of the operation minimums.
                            group.ZAxisigMinimum = Math.Min(group.ZAxisigMinimum, calcG9X.Min_z + bill.Z_Offset);
                            NXObject.Updateed = true;
                            if (bill.ToolLengthUseDepth)
                            {
                                // The offset appears on both sides and cancels, so the length is
                                // the part box top minus the cut minimum, truncated and plus one.
                                // Example: WcsMaxZ 30 and Min_z -25.4 give 55.4, then 55, then 56.
                                var MaxZ = bill.PartsViewBox.WcsMaxZ + bill.Z_Offset;
                                int value = (int)(MaxZ - (calcG9X.Min_z + bill.Z_Offset)) + 1;
                                NXObject.ToolLength = value;
                            }                            
                        }
                        // Each posted file becomes a machine program with a fresh GUID and the
                        // template's PostName; its content is read from the written file under the
                        // part's Mould_ID, and the local path is kept for later deletion.
                        MachineProgram machineProgram = new MachineProgram
                        {
                            FileGui = System.Guid.NewGuid().ToString(),
                            MachineName = machineTemplate.PostName,
                            File = LocalFileManager.GetFileContent(text5, 
                            data.PostPart.ProgramAttribute.Mould_ID, FileInformationTypeEnum.ProgamFile)
                        };
                        NXObject.LocalNcFiles.Add(text5);
                        NXObject.MachinePrograms.Add(machineProgram);
                        NXObject.FileExist = true;
                        NXObject.IsPosted = true;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Spreads depth records over the group's operations by position and tool number, once per
        /// group: a group already marked Updateed is returned unchanged. Both cursors keep their
        /// last value when one list is shorter than the other. A record whose tool matches the
        /// current operation gives it the cut Z range plus offset and the hole flag; otherwise a
        /// record matching the previously matched operation widens that operation's maximum, or the
        /// previous record is used when it matches the current operation. Without records every
        /// operation takes the group's Z range.
        /// </summary>
        private bool SetGroupWorkingInfo(GroupPostNXObject group, List<NcProgramDepthData> ncDepthList,double offset)
        {
            if(group.Updateed)
            {
                return true;
            }
            if (ncDepthList.Count>0)
            {
                NcProgramDepthData lastData = null;
                NcProgramDepthData tempDepthData = null;
                PostNXObject durOjb = null;
                PostNXObject frontObj = null;
                int max = Math.Max(group.PostNXObjects.Count, ncDepthList.Count);
                int i = 0;
                while (i++ < max)
                {
                    if (group.PostNXObjects.Count > i)
                    {
                        durOjb = group.PostNXObjects[i];
                    }
                    if (ncDepthList.Count > i)
                    {
                        lastData = ncDepthList[i];
                    }
                    if (data.PostPart.IsElectorde)
                    {
                        // For electrode parts a record with tool number 0 stops the method with a
                        // message naming the operation's tool, leaving the group not marked
                        // Updateed.
                        if (lastData.ToolNumber == 0)
                        {
                            WringInfos.Add(durOjb.ToolName + " " + PostProcessRes.There_is_no_tool_number_Please_check_the_tool_settings);
                            return false;
                        }
                    }
                    if (lastData.ToolNumber == durOjb.ToolNumber)
                    {
                        durOjb.ZAxisigMaximum = lastData.CutMaxZ+offset;
                        durOjb.ZAxisigMinimum = lastData.CutMinZ + offset;
                        durOjb.HoleWorking = lastData.HoleWorking;

                    }
                    else if (frontObj != null && frontObj.ToolNumber == lastData.ToolNumber)
                    {
                        frontObj.ZAxisigMaximum = Math.Max(frontObj.ZAxisigMaximum,lastData.CutMaxZ + offset);
                        frontObj.ZAxisigMinimum = Math.Max(frontObj.ZAxisigMinimum, lastData.CutMinZ + offset);
                    }
                    else if (tempDepthData != null && tempDepthData.ToolNumber == durOjb.ToolNumber)
                    {
                        durOjb.ZAxisigMaximum = tempDepthData.CutMaxZ + offset;
                        durOjb.ZAxisigMinimum = tempDepthData.CutMinZ + offset;
                        durOjb.HoleWorking = tempDepthData.HoleWorking;
                        frontObj = durOjb;
                    }
                    tempDepthData = lastData;
                }
            }
            else
            {
                foreach (var item in group.PostNXObjects)
                {
                    item.ZAxisigMaximum = group.ZAxisigMaximum;
                    item.ZAxisigMinimum = group.ZAxisigMinimum;
                }
            }
            group.Updateed = true;
            return true;
        }
        /// <summary>
        /// Builds a new program bill for a post bill with a fresh GUID, the configured default
        /// creator, the current local time, the bill's total cut time and its update flag.
        /// </summary>
        private DormeTia.Server.ProgramBill CreateProgramBill(string _resId, PostBill _bill)
        {
            DormeTia.Server.ProgramBill programBill = new ProgramBill();
            programBill.ResId = _resId;
            programBill.ResName = _bill.BillName;
            programBill.BillGuid = Guid.NewGuid().ToString();
            programBill.Create = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            programBill.CreateAt = DateTime.Now;
            programBill.CutTime = _bill.TotalCutTime;
            programBill.ProgramUpdate = _bill.ProgramUpdate;
            return programBill;
        }
        /// <summary>
        /// Creates a 1:1 metric sheet from a template whose path is the base parent path with
        /// TemplateName appended directly. The committed sheet is then opened in a second builder
        /// that sets the name again and commits. Any exception is shown in an NX error box and
        /// gives null, and callers skip the bill when null comes back.
        /// </summary>
        public static DrawingSheet CreateDrawingSheet(string SheetName, string TemplateName, SheetProjectionAngle progectionAngle)
        {
            DraftingDrawingSheetBuilder dfsb = null;
            try
            {
                NXOpen.Part workPart = Session.GetSession().Parts.Work;
                dfsb = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);
                dfsb.AutoStartViewCreation = false;
                dfsb.StandardMetricScale = DrawingSheetBuilder.SheetStandardMetricScale.Custom;
                dfsb.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + TemplateName;
                dfsb.ScaleNumerator = 1;
                dfsb.ScaleDenominator = 1;
                dfsb.Units = DrawingSheetBuilder.SheetUnits.Metric;
                dfsb.Name = SheetName;
                dfsb.ProjectionAngle = progectionAngle;
                DraftingDrawingSheet dfs1 = dfsb.Commit() as DraftingDrawingSheet;
                dfsb.Destroy();
                dfsb = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(dfs1);
                dfsb.Name = SheetName;
                dfsb.Commit();
                return dfs1;
            }
            catch (Exception e)
            {
                UI.GetUI().NXMessageBox.Show("Create Sheet", NXOpen.NXMessageBox.DialogType.Error, e.Message);
                return null;
            }
            finally
            {
                dfsb.Destroy();
            }

        }
        /// <summary>
        /// Gives each distinct view of the selected bills a name and saves it as a modeling view in
        /// the owner part, so ImportView can later find it by name. A view whose type and matrix
        /// equal those of the first earlier view of that type reuses that name; every other view
        /// gets its type name plus a running index shared by all types, e.g. first view Type1, next
        /// new view Type2.
        /// </summary>
        private void DrawViews(PostPart postPart)
        {
            List<ViewData> allViewData = new List<ViewData>();
            var index = 1;
            foreach (PostBill bill in postPart.PostBills)
            {
                if (!bill.Selected)
                {
                    continue;
                }
                foreach (ViewData view in bill.Views)
                {
                    // Only the first stored view of the same type is compared, so a view equal to
                    // a later stored view of that type still receives a new name.
                    ViewData same = allViewData.Where(lv => lv.ViewType == view.ViewType).FirstOrDefault();
                    if (same != null && same.ViewMatrix.Equals(view.ViewMatrix))
                    {
                        view.ViewName = same.ViewName;
                        continue;
                    }
                    view.ViewName = view.ViewType.ToString() + index.ToString();
                    allViewData.Add(view);
                    index++;
                }
            }
            var customViews = postPart.OwnerPart.Views.GetCustomViews();
            Point3d basePoint = new Point3d(0, 0, 0);
            foreach (var item in allViewData)
            {
                // A custom view with the same name is deleted before saving, except when it is the
                // current work view.
                if (Array.IndexOf(customViews, item.ViewName) != -1)
                {
                    Tag viewTag;
                    ufsession.View.AskTagOfViewName(item.ViewName, out viewTag);
                    Tag currentWorkView;
                    ufsession.View.AskWorkView(out currentWorkView);
                    if (currentWorkView != viewTag)
                        ufsession.View.Delete(viewTag);
                }
                ModelingView workView = Session.GetSession().Parts.Work.ModelingViews.WorkView;
                // The work view is rotated to the stored matrix about the origin with scale 0.1
                // and then saved under the view's name.
                workView.SetRotationTranslationScale(item.ViewMatrix, basePoint, 0.1);
                View view1 = Session.GetSession().Parts.Work.Views.SaveAsPreservingCase(workView, item.ViewName, true, true);
            }
        }
        /// <summary>
        /// Imports a saved modeling view onto the sheet as a reference view at the stored scale,
        /// first at (100, 100) and then moved to the stored centre point. Isometric part views have
        /// hidden lines set invisible and committed before the move.
        /// </summary>
        private DraftingView ImportView(DrawingSheet drawingSheet, ViewData viewData)
        {
            Part work = Session.GetSession().Parts.Work;
            ModelingView modelingView = work.ModelingViews.FindObject(viewData.ViewName);
            UFDraw.ViewInfo info = new UFDraw.ViewInfo();
            info.view_scale = viewData.Scale;
            info.view_status = UFDraw.ViewStatus.ReferenceView;
            info.anchor_point = Tag.Null;
            info.inherit_boundary = false;
            info.transfer_annotation = true;
            info.arrangement_name = "";
            info.model_name = "";
            NXOpen.UF.UFSession ufsession = NXOpen.UF.UFSession.GetUFSession();
            double[] xy = new double[]
            {
                100,100
            };
            Tag dfv;
            ufsession.Draw.ImportView(drawingSheet.Tag, modelingView.Tag, xy, ref info, out dfv);
            DraftingView draftingView = NXObjectManager.Get(dfv) as BaseView;
            if (viewData.ViewType == ValvaNia.Entity.ViewTypeEnum.PartIsometricView)
            {
                draftingView.Style.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Invisible;
                draftingView.Commit();
            }
            ufsession.Draw.MoveView(dfv, viewData.ViewCenterPoint);
            return draftingView;
        }
        /// <summary>
        /// The coordinate marker is made first because coordinate dimensions attach to its tag; a
        /// coordinate dimension therefore needs CoordinatePoint to be set. Other dimensions are
        /// drawn only when both objects are present and are skipped silently otherwise.
        /// </summary>
        private void DrawObjects(ViewData viewData, DraftingView draftingView)
        {
            if (viewData.CoordinatePoint != null)
            {
                viewData.CoordinatePoint.CoordinateTag = ElectrodeDrawing.DimensionHelper.CreateCorrdinate(viewData.CoordinatePoint.PointTag, draftingView.Name);
            }
            foreach (ElectrodeDrawing.DimensionObject dimensionObject in viewData.DimensionObjects)
            {
                if (dimensionObject.IsCoordinate)
                {
                    ElectrodeDrawing.DimensionHelper.AddOriginDimension(viewData.CoordinatePoint.CoordinateTag, draftingView.Name, dimensionObject, 3);
                    continue;
                }
                if (dimensionObject.Object1 != null && dimensionObject.Object2 != null)
                {
                    ElectrodeDrawing.DimensionHelper.AddDimension(dimensionObject, draftingView.Name, 3);
                }
            }
            foreach (ElectrodeDrawing.LeaderNoteObject leaderNoteObject in viewData.LeaderNoteObjects)
            {
                // Each leader note is bound to this drafting view before it is drawn.
                leaderNoteObject.View = draftingView;
                ElectrodeDrawing.DimensionHelper.DrawLeaderNote(leaderNoteObject);
            }
        }
        /// <summary>
        /// Runs only when shop documentation is requested. Views are calculated and saved as
        /// modeling views before the part state and work view are restored, since the sheets import
        /// those saved views by name.
        /// </summary>
        private void CreateDrawing()
        {
            if (!data.ShopDocumentation)
            {
                return;
            }
            ufsession.Layer.SetStatus(data.Template.DrawingLayer, 1);
            CalcView();
            DrawViews(data.PostPart);
            data.OriginalPartState?.ToOrigianlState();
            data.OriginalPartState?.ToOrigianWorkView();
            foreach (PostBill bill in data.PostPart.PostBills)
            {
                if (!bill.Selected)
                {
                    continue;
                }
                // A bill whose sheet could not be created is skipped, so it gets no views, table
                // or entry in Sheets.
                DrawingSheet dfs = CreateDrawingSheet(bill.SheetName, data.Template.FirstPageTemplateName, data.Template.ProjectionAngle);
                if (dfs == null)
                {
                    continue;
                }
                dfs.Open();
                PropertyTool.SetAttribute(dfs, bill.SheetName, 1);
                bill.Sheets.Add(dfs);
                List<DraftingView> createViewList = new List<DraftingView>();
                foreach (ViewData view in bill.Views)
                {
                    var dfv = ImportView(dfs, view);
                    createViewList.Add(dfv);
                    DrawObjects(view, dfv);
                }
                // All views of the sheet are updated together after their annotations are added.
                NXOpen.Session.GetSession().Parts.Work.DraftingViews.UpdateViews(createViewList.ToArray());
                List<DormeTia.Config.SheetTableRowData> tableList = new List<DormeTia.Config.SheetTableRowData>();
                foreach (GroupPostNXObject group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected)
                    {
                        continue;
                    }
                    // Table rows follow drawing order: each selected group is followed by its
                    // selected operations.
                    tableList.Add(group);
                    foreach (var NXObject in group.PostNXObjects)
                    {
                        if (!NXObject.Selected)
                        {
                            continue;
                        }
                        tableList.Add(NXObject);
                    }
                }
                ProgramBillTable table = new ProgramBillTable(tableList, data.Template, bill);
                table.ToDrawing();
            }
            // The drafting application is entered only outside batch processing.
            if(!data.BatchProcessing)
                NXOpenAPI.NoUI_ToUG_APP_DRAFTING();
        }
        /// <summary>
        /// Runs only when packaging is on. For each selected bill, the sheets are exported to CGM
        /// files in ProgramPath named after the sheet, each CGM is converted to a PDF beside it and
        /// the CGM is deleted; only PDFs that converted are kept as annex files. The program bills
        /// are then merged into one packet, which is saved locally and/or uploaded.
        /// </summary>
        private void PostPackag(bool upload)
        {
            if (!data.Package)
            {
                return;
            }
            ProgramBillPacket Packet = new ProgramBillPacket();
            Packet.ResId = data.PostPart.ResId;
            foreach (PostBill bill in data.PostPart.PostBills)
            {
                if (!bill.Selected)
                {
                    continue;
                }
                List<string> annexFiles = new List<string>();
                foreach (DrawingSheet sheet in bill.Sheets)
                {
                    string cgmPath = Path.Combine(data.ProgramPath, sheet.Name + ".cgm");
                    annexFiles.Add(cgmPath);
                }
                var views = bill.Sheets.ToArray();
                if (ExportTools.ExportCGMs(views, annexFiles.ToArray()))
                {
                    foreach (string filePath in annexFiles)
                    {
                        string pdfPath = filePath.Replace(".cgm", ".pdf");
                        bool issuccessful = CgmFile2PdfFile.ConvertCgmToPdf(filePath, pdfPath);
                        if (issuccessful)
                        {
                            bill.LocalAnnexFiles.Add(pdfPath);
                        }
                        // The CGM is deleted whether or not its conversion succeeded.
                        File.Delete(filePath);
                    }
                }
                foreach (ProgramBill programBill in bill.ProgramBills)
                {
                    // Packet entries are matched by ResId, and CreateProgramBill gives every new
                    // bill the part's ResId. The first bill is added with its PDFs attached; a
                    // later one with a different row count replaces it, while one with the same
                    // row count is merged into it row by row.
                    ProgramBill targetBill = Packet.ProgramBills.Where(b => b.ResId == programBill.ResId).FirstOrDefault();
                    if (targetBill == null || targetBill.ProgramRows.Count != programBill.ProgramRows.Count)
                    {
                        if (targetBill != null)
                        {
                            Packet.ProgramBills.Remove(targetBill);
                        }
                        Packet.ProgramBills.Add(programBill);
                        foreach (string localAnnexFilePath in bill.LocalAnnexFiles)
                        {
                            programBill.Annex.Add(LocalFileManager.GetFileContent(localAnnexFilePath, data.PostPart.ProgramAttribute.Mould_ID, FileInformationTypeEnum.PdfFile));
                        }
                        continue;
                    }
                    List<string> postNameList = targetBill.PostName.Split(new char[]
                    {
                        ','
                    }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    if (targetBill.ProgramRows.Count == programBill.ProgramRows.Count)
                    {
                        for (int i = 0; i < programBill.ProgramRows.Count; i++)
                        {
                            ProgramRow row = targetBill.ProgramRows[i];
                            ProgramRow newRow = programBill.ProgramRows[i];
                            // Rows are paired by index, so the merge relies on both bills listing
                            // rows in the same order.
                            SetRowInf(row, newRow);
                            foreach (MachineProgram machineProQram in newRow.MachinePrograms)
                            {
                                if (!postNameList.Contains(machineProQram.MachineName))
                                {
                                    postNameList.Add(machineProQram.MachineName);
                                }
                                // A machine program for a machine the row already has replaces
                                // that program's file content; a new machine is appended, and its
                                // name joins the post name list.
                                MachineProgram tempMp = row.MachinePrograms.Where(m => m.MachineName == machineProQram.MachineName).FirstOrDefault();
                                if (tempMp != null)
                                {
                                    tempMp.File = machineProQram.File;
                                    continue;
                                }
                                row.MachinePrograms.Add(machineProQram);
                            }
                        }
                        foreach (string localAnnexFilePath in bill.LocalAnnexFiles)
                        {
                            FileContent fileContent = LocalFileManager.GetFileContent(localAnnexFilePath, data.PostPart.ProgramAttribute.Mould_ID, FileInformationTypeEnum.PdfFile);
                            var content = targetBill.Annex.Where(f => f.FileName == fileContent.FileName).FirstOrDefault();
                            // The new annex is added before the one with the same file name is
                            // removed, so the list ends with the new content in place of the old.
                            targetBill.Annex.Add(fileContent);
                            targetBill.Annex.Remove(content);
                        }
                    }
                    postNameList.Sort();
                    targetBill.PostName = string.Join(",", postNameList);
                }
            }
            // The packet is saved locally when not uploading, or when the configuration keeps data
            // files after uploading.
            if (!upload||ConfigData.Config.KeepProgramDataFilesAfterUploading)
            {
                LocalFileManager.SaveNcProgramBill(Packet);
            }
            if (upload)
            {
                UploadManager manager = new UploadManager();
                UploadData uploadData = new UploadData();
                uploadData.ProgramBillPackets = new List<ProgramBillPacket>
                 {
                    Packet
                 };
                manager.UploadBills(uploadData);
            }
        }
        /// <summary>
        /// Copies the descriptive, tool, stock and Z fields from the new row onto the kept row;
        /// machine programs are not copied here, as the caller merges them by machine name.
        /// </summary>
        private void SetRowInf(ProgramRow row, ProgramRow newRow)
        {
            row.FileExist = newRow.FileExist;
            row.ProgramGroupName = newRow.ProgramGroupName;
            row.Feed = newRow.Feed;
            row.Speed = newRow.Speed;
            row.ToolName = newRow.ToolName;
            row.ToolLength = newRow.ToolLength;
            row.Remarks = newRow.Remarks;
            row.ToolFluteLength = newRow.ToolFluteLength;
            row.ToolDiameter = newRow.ToolDiameter;
            row.ToolNumber = newRow.ToolNumber;
            row.PartStock = newRow.PartStock;
            row.FloorStock = newRow.FloorStock;
            row.PartAndFloorStock = newRow.PartAndFloorStock;
            row.CutDepth = newRow.CutDepth;
            row.Stepover = newRow.Stepover;
            row.HolderName = newRow.HolderName;
            row.CutTime = newRow.CutTime;
            row.MachiningType = newRow.MachiningType;
            row.ProgramType = newRow.ProgramType;
            row.ZAxisigMaximum =  newRow.ZAxisigMaximum;
            row.ZAxisigMinimum =  newRow.ZAxisigMinimum;
        }
        /// <summary>
        /// Gathers the annex PDFs of selected bills and the machine folders named in the machine
        /// programs of every operation in selected groups. Every file directly inside each folder
        /// is deleted, including files this run did not write, then the PDFs; the folders remain.
        /// Directory.GetFiles throws when a folder does not exist.
        /// </summary>
        private void DeleteLocalFile()
        {
            List<string> files = new List<string>();
            List<string> directoryPaths = new List<string>();
            foreach (PostBill bill in data.PostPart.PostBills)
            {
                if (!bill.Selected)
                {
                    continue;
                }
                files.AddRange(bill.LocalAnnexFiles);
                foreach (GroupPostNXObject group in bill.GroupPostNXObjects)
                {
                    if (!group.Selected)
                    {
                        continue;
                    }
                    foreach (PostNXObject NXObject in group.PostNXObjects)
                    {
                        foreach (var program in NXObject.MachinePrograms)
                        {
                            string machinePath = Path.Combine(data.ProgramPath, program.MachineName);
                            if (!directoryPaths.Contains(machinePath))
                            {
                                directoryPaths.Add(machinePath);
                            }
                        }
                    }
                }
            }
            foreach (string directoryPath in directoryPaths)
            {
                foreach (string path in Directory.GetFiles(directoryPath))
                {
                    File.Delete(path);
                }
            }
            foreach (string path in files)
            {
                File.Delete(path);
            }
        }
        /// <summary>
        /// Lets each selected bill calculate its view data; CreateDrawing calls this before
        /// DrawViews names and saves the views.
        /// </summary>
        private void CalcView()
        {
            foreach (PostBill bill in data.PostPart.PostBills)
            {
                if (!bill.Selected)
                {
                    continue;
                }
                bill.CalcView();
            }
        }
    }
}
