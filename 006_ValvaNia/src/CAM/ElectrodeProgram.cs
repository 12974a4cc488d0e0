/*
 * Drives electrode CAM programming in NX. It loads electrode part files, keeps one of them as the
 * displayed and work part, and analyses the electrode body. It builds the MCS and workpiece
 * geometry, then creates, edits, deletes, moves and sorts milling operations and their program
 * groups. One shared instance, created by Initialize and reached through Instance, holds the state
 * across dialog rounds: the loaded electrode list and pending file queue, the current CAM setup,
 * the analysed electrode data and attribute, and the text engraving config. Main shows the dialog
 * in a loop, and dialog actions call back into this instance. Operation creation needs EleAnalysis
 * (or AddOperation's own analysis) to have filled the electrode data first, because
 * CanGenerateOperations refuses to go on without it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using GalnoZo.CAM;
using GalnoZo.Config;
using GalnoZo.Utils;
using ValvaNia.CAM.Data;
using ValvaNia.CAM.Helper;
using ValvaNia.Utils;
using DormeTia;
using NxToolAttribute = GalnoZo.NxToolAttribute;
using NXOpen;
using NXOpen.CAM;
using NXOpen.SIM;
using NXOpen.UF;
using System.Windows.Forms;
using ValvaNia.Entity;
using NXOpen.Assemblies;
using System.Text.RegularExpressions;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Holds the per-session electrode programming state and wraps the NXOpen CAM calls that act on
    /// the current work part's CAM setup.
    /// </summary>
    public class ElectrodeProgram
    {
        /// <summary>
        /// UF session handle, used to refresh the operation navigator after operations or groups
        /// move.
        /// </summary>
        private readonly UFSession ufSession = UFSession.GetUFSession();
        /// <summary>
        /// Holds the CAM template name used for every setup, program and geometry group created
        /// here; several methods reset it to the same template before use.
        /// </summary>
        private readonly CamConfig config = new CamConfig();
        /// <summary>
        /// Captured from the work part when the instance is built; EnsureCamSetup re-reads it after
        /// the work part changes or when no setup exists yet.
        /// </summary>
        private CAMSetup camSetup = Session.GetSession().Parts.Work.CAMSetup;
        /// <summary>
        /// Read from the first electrode-layer body by InitGeometry, EleAnalysis or
        /// CanGenerateOperations; its Electorde_ID names the per-electrode program and workpiece
        /// groups.
        /// </summary>
        public ElectrodeAttribute electrodeAttribute;
        /// <summary>
        /// Passed to generators and to ValidateTool; when it is not None, CreateStageOperations
        /// also batch-creates the tools before generating.
        /// </summary>
        public AutoCamStockTypeEnum stockType = AutoCamStockTypeEnum.None;
        /// <summary>
        /// Enabled stages and their gap values; CreateOperation runs one stage for each enabled
        /// flag, and GetSparkGapByStage maps a stage name back to its gap.
        /// </summary>
        public SparkGapConfig sparkGapConfig = new SparkGapConfig();
        /// <summary>
        /// Shared electrode list, current index, pending file queue and per-electrode status marks
        /// used by the navigation and creation methods.
        /// </summary>
        public ElectrodeProgramState electrodeState = new ElectrodeProgramState();
        private KinematicConfigurator kinematicConfigurator;
        /// <summary>
        /// Reused by GetElectrodeDisplays, which clears and refills this same list on each call.
        /// </summary>
        private List<ElectrodeDisplay> displays = new List<ElectrodeDisplay>();

        // 电极层数从配置中获取
        private static int ElectrodeLayerNumber => GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ElectrodeLayer;

        /// <summary>
        /// Bodies on the configured electrode layer of the work part, or every body in the work
        /// part when none is on that layer: DefaultIfEmpty turns an empty match into one null, and
        /// SelectMany expands that null into all bodies. With 3 bodies and none on the layer the
        /// array holds all 3; with 2 of them on the layer it holds those 2. It is evaluated once at
        /// construction, so RefreshElectrodeLayerBodies must re-run it after the work part changes.
        /// </summary>
        public Body[] bodiesOnElectrodeLayer = Session.GetSession().Parts.Work.Bodies.ToArray().Where(b => b.Layer == ElectrodeLayerNumber).DefaultIfEmpty(null)
                     .SelectMany(b => b == null ? Session.GetSession().Parts.Work.Bodies.ToArray() : new[] { b }).ToArray();
        
        // 电极列表更新事件
        public event Action OnElectrodeListUpdated;
        
        internal ElectrodeProgramGenerator Generator;
        /// <summary>
        /// Result of the electrode analysis, filled by EleAnalysis, or by AddOperation when still
        /// null; every generator is built from it.
        /// </summary>
        public ValvaNia.CAM.Data.ElectrodeProgramData electrode;
        public ElectrodeProgramAnalysis dataAnalysis;
        /// <summary>
        /// Rebuilt from the scheme at the start of CreatePreviewOperation, CreateOperation and
        /// AddOperation; the tool validation in InitToolList, EnsureSingleTool and BatchCreateTools
        /// reads it, so one of those entry points must run first.
        /// </summary>
        private ElectrodeProgramHelper camHelper;
        /// <summary>
        /// Set by EleAnalysis and cleared when the user cancels but declines to leave the dialog
        /// loop.
        /// </summary>
        public bool IsAnalysised = false;
        
        /// <summary>
        /// Engraving text settings; null means EnsureTextConfig builds them from the template
        /// config at the next creation.
        /// </summary>
        public CreateTextNodeData TextConfig { get; set; }

        private bool FinishGenerate { get; set; } // 是否直接生成刀路

        /// <summary>
        /// Set at the start of CreateOperation and read by CreateStageOperations for the generate
        /// and gouge-check flags, so stages must run only after CreateOperation has set it.
        /// </summary>
        private CreateOperationScheme CreateOperationScheme { get; set; }

        /// <summary>
        /// Cleared whenever another electrode becomes current.
        /// </summary>
        public string ToolLibraryName;

        #region Singleton
        private static ElectrodeProgram _instance;
        private static readonly object _lock = new object();

        /// <summary>
        /// Throws until Initialize has run, so any caller reached before Main starts fails fast
        /// instead of getting a fresh, empty instance.
        /// </summary>
        public static ElectrodeProgram Instance
        {
            get
            {
                if (_instance == null)
                {
                    throw new InvalidOperationException("ElectrodeProgram must be initialized in Main() first.");
                }
                return _instance;
            }
        }

        /// <summary>
        /// Double-checked locking: the outer test skips the lock once the instance exists, and the
        /// inner test keeps two racing callers from each building one.
        /// </summary>
        public static ElectrodeProgram Initialize()
        {
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = new ElectrodeProgram();
                    }
                }
            }
            return _instance;
        }

        public ElectrodeProgram()
        {
        }
        #endregion

        #region MainEvents
        // 主函数
        public static void Main()
        {
            // The instance must exist before the dialog is created, since dialog actions reach it
            // through Instance.
            Initialize();
            var dialog = new ElectrodeProgramDialog();
            // Each pass either consumes one pending file or shows the dialog once; an Ok result
            // with none of the tested flags set simply shows the dialog again.
            while (true)
            {
                Selection.Response selectResult;

                // 如果有待处理文件，继续处理
                if (Instance.electrodeState.PendingFiles.Count > 0)
                {
                    string file = Instance.electrodeState.PendingFiles.Dequeue();
                    Instance.ProcessSingleElectrode(file);
                    continue;
                }

                selectResult = dialog.Show();

                // DialogResult is a flag set and each branch tests one bit; the Ok bit is checked
                // first, so when it is set together with another bit the loop ends.
                if (selectResult == Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.Ok) == DialogResultEnum.Ok)
                {
                    break;
                }
                else if (selectResult == Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.Edit) == DialogResultEnum.Edit)
                {
                    dialog.OpenProgramOrderViewEdit(null);
                    continue;
                }
                else if(selectResult == Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.BatchElectrode) == DialogResultEnum.BatchElectrode)
                {
                    // Only queues the chosen files; the next passes of this loop open them.
                    Instance.GetElectrodeBodyFile();
                }
                else if (selectResult == Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.ColumnSetting) == DialogResultEnum.ColumnSetting)
                {
                    dialog.treeProgramManager?.ToSetting();
                }
                else if (selectResult == Selection.Response.Ok && (dialog.DialogResult & DialogResultEnum.ManuColumnSetting) == DialogResultEnum.ManuColumnSetting)
                {
                    dialog.treeManager?.ToSetting();
                }
                else if (selectResult == Selection.Response.Cancel)
                {
                    // 没有Current工序（用户没有进行分析）或者Current工序为空，直接退出程序
                    if (dialog.WorkingScheme?.CurrentScheme == null || dialog.WorkingScheme.CurrentScheme.Count == 0)
                    {
                        break;
                    }
                    else
                    {
                        // 弹窗确认是否要直接退出
                        var ui = UI.GetUI();
                        var result = ui.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Question, ElectrodeProgramRes.Choosing_Cancel_Will_Not_Save_The_Operation);
                        // Only a return of 1 from the question box leaves the loop; any other
                        // answer keeps the dialog open and requires the electrode to be analysed
                        // again.
                        if (result == 1)
                        {
                            break;  
                        }
                        Instance.IsAnalysised = false;
                    }
                    continue;
                }
            }
        }


        /// <summary>
        /// 获取显示的电极信息
        /// </summary>
        /// <returns></returns>
        public List<ElectrodeDisplay> GetElectrodeDisplays()
        {
            // The same list instance is cleared and refilled on every call, so a list returned
            // earlier changes as well.
            if (displays == null)
            {
                displays = new List<ElectrodeDisplay>();
            }
            displays.Clear();
            // Displays follow ElectrodeList order, and each status is read by the same index
            // through GetStatus.
            for (int i = 0; i < electrodeState.ElectrodeList.Count; i++)
            {
                var part = electrodeState.ElectrodeList[i];

                var display = new ElectrodeDisplay
                {
                    Name = part.Name,
                    Part = part,
                    State = electrodeState.GetStatus(i)
                };

                displays.Add(display);
            }
            return displays;
        }
        #endregion
        
        #region 电极工件状态
        /// <summary>
        /// 获取当前电极
        /// </summary>
        /// <returns></returns>
        public void GetCurrentElectrode()
        {
            // Returns without changing anything when the current index is outside the electrode
            // list.
            if (!electrodeState.IsCurrentIndexValid)
            {
                return;
            }

            // Switching the display part also changes the work part. The setup is re-fetched from
            // it and the tool library name and engraving text are cleared for the new electrode.
            Session.GetSession().Parts.SetDisplay(electrodeState.ElectrodeList[electrodeState.CurrentIndex], true, true, out var twoPartsClose);
            // The template name is reset before EnsureCamSetup so that a setup created for the new
            // part uses this template.
            config.AutoCamTemplateFileName = "LanrelorCamV1";
            camSetup = EnsureCamSetup();
            ToolLibraryName = string.Empty;
            TextConfig = null;
        }


        /// <summary>
        /// 获取下一个电极
        /// </summary>
        public void GetNextElectrode()
        {
            // With no electrodes loaded there is nothing to move to.
            if (electrodeState.ElectrodeList.Count == 0)
                return;

            // From the unset index of -1, MoveNext is called twice before the electrode is shown.
            if (electrodeState.CurrentIndex == -1)
            {
                electrodeState.MoveNext();
                electrodeState.MoveNext();
                GetCurrentElectrode();
                return;
            }

            // At or past MaxIndex the user is told this is the last electrode and the index stays
            // put.
            if (electrodeState.CurrentIndex >= electrodeState.MaxIndex)
            {
                var ui = UI.GetUI();
                ui.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.Already_at_the_end);
                return;
            }

            electrodeState.MoveNext();
            GetCurrentElectrode();
        }

        /// <summary>
        /// 获取上一个电极
        /// </summary>
        public void GetPreviousElectrode()
        {
            // With no electrodes there is nothing to move to.
            if (!electrodeState.HasElectrodes)
                return;

            // At index 0 the user is told this is the first electrode and the index stays put.
            if (electrodeState.CurrentIndex - 1 < 0)
            {
                var ui = UI.GetUI();
                ui.NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, ElectrodeProgramRes.Already_at_the_first);
                return;
            }

            electrodeState.MovePrevious();
            GetCurrentElectrode();
        }
        #endregion

        #region ProcessESingleElectrode

        /// <summary>
        /// 处理文件选择
        /// </summary>
        public void GetElectrodeBodyFile()
        {
            // The work part's folder is the dialog's starting directory; without a work part
            // nothing is asked.
            Part part = Session.GetSession().Parts.Work;
            if (part == null)
                return;

            string startPath = part.FullPath;
            var files = ShowOpenFileDialog(startPath);
            // A cancelled dialog returns null and leaves the queue and the current index
            // untouched.
            if (files == null)
                return;

            foreach (var file in files)
            {
                electrodeState.PendingFiles.Enqueue(file);
            }

            // The queued files are not opened yet at this point, so this shows the first electrode
            // already in the list, if there is one.
            if (electrodeState.ElectrodeList.Count > 0)
            {
                Session.GetSession().Parts.SetDisplay(electrodeState.ElectrodeList[0], true, true, out var loadStatus);
                TextConfig = null;
            }

            // The index is set to 0 even when the list is still empty; the new files are only
            // appended later as Main drains the queue.
            electrodeState.CurrentIndex = 0;
            config.AutoCamTemplateFileName = "LanrelorCamV1";
            camSetup = EnsureCamSetup();
            // Lets subscribers such as the dialog rebuild their electrode list.
            OnElectrodeListUpdated?.Invoke();
        }
    
        /// <summary>
        /// Returns every selected .prt path, or null when the user does not confirm; an empty start
        /// path leaves the initial directory empty.
        /// </summary>
        private static string[] ShowOpenFileDialog(string startPath)
        {
            using (var dialog = new OpenFileDialog
            {
                InitialDirectory = string.IsNullOrEmpty(startPath)
                                  ? ""
                                  : new FileInfo(startPath).DirectoryName,
                Multiselect = true,
                Filter = "part files (*.prt)|*.prt"
            })
            {
                // Any result other than OK, such as Cancel, yields null, which the caller treats
                // as no selection.
                return dialog.ShowDialog() == DialogResult.OK
                     ? dialog.FileNames
                     : null;
            }
        }

        /// <summary>
        /// 依次对电极文件进行操作，最终加入电极文件集合
        /// </summary>
        /// <param name="file"></param>
        public void ProcessSingleElectrode(string file)
        {
            // Missing or blank paths are only logged, so a bad file in a batch does not stop the
            // others.
            if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
            {
                Debug.WriteLine($"电极文件不存在: {file}");
                return;
            }
            // A part already loaded in the session is added as it is, without reopening it or
            // creating a setup for it.
            Part part = GetPart(file);
            if (part != null)
            {
                electrodeState.AddElectrode(part);
                return;
            }
            try
            {
                // Opens the file as the displayed part, then makes it the work part too; if the
                // work part still differs, the work component is reset to the part itself.
                part = (Part)Session.GetSession().Parts.OpenActiveDisplay(file, DisplayPartOption.AllowAdditional, out _);
                Session.GetSession().Parts.SetActiveDisplay(part, DisplayPartOption.AllowAdditional, PartDisplayPartWorkPartOption.SameAsDisplay, out _);
                if (Session.GetSession().Parts.Work.Tag != part.Tag) Session.GetSession().Parts.SetWorkComponent(null, PartCollection.RefsetOption.Entire, PartCollection.WorkComponentOption.Given, out _);
                // Switches to manufacturing so the setup can be created, creates a mill_planar
                // setup and a CAM setup from the configured template, then toggles out of and back
                // into manufacturing before the electrode is recorded.
                NXOpenAPI.ToUG_APP_MANUFACTURING();
                UFSession.GetUFSession().Setup.Create(Session.GetSession().Parts.Work.Tag, "mill_planar");
                Session.GetSession().Parts.Work.CreateCamSetup(config.AutoCamTemplateFileName);
                NXOpenAPI.ToUG_APP_MODELING();
                NXOpenAPI.ToUG_APP_MANUFACTURING();
                // Reached only when every step above succeeded; an exception leaves the file out
                // of the list and is only logged.
                electrodeState.AddElectrode(part);
            }
            catch (Exception ex)
            {
                Debug.WriteLine($"异常 {file}: {ex.Message}{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Matches by exact, case-sensitive equality of FullPath against the given path; returns
        /// null when no loaded part matches.
        /// </summary>
        public static Part GetPart(string file)
        {
            foreach (Part displayPart in Session.GetSession().Parts)
            {
                if (displayPart.FullPath == file)
                {
                    return displayPart;
                }
            }
            return null;
        }
        #endregion

        #region 刀路操作
        /// <summary>
        /// 创建加工操作
        /// </summary>
        /// <param name="workingScheme">加工方案</param>
        public void CreatePreviewOperation(WorkingScheme workingScheme)
        {
            // Stops, after a message where one is shown, when the scheme is empty, the electrode
            // is not analysed, or the electrode ID is missing.
            if (!CanGenerateOperations(workingScheme))
                return;

            camSetup = EnsureCamSetup();
            if (camSetup == null)
                return;

            // A fresh helper for this scheme must exist before InitToolList, which validates tools
            // through it.
            camHelper = new ElectrodeProgramHelper(workingScheme);

            // Creates only the scheme's tools that are not yet in the setup, so the generator
            // finds a tool for every item.
            InitToolList(workingScheme);
            kinematicConfigurator = Session.GetSession().Parts.Work.CreateKinematicConfigurator();

            EnsureTextConfig();
            var generator = new ElectrodeProgramGenerator(electrode, workingScheme, workingScheme.CurrentScheme);
            generator.TextConfig = TextConfig;
            // Preview always uses no stock type, whatever stockType holds.
            generator.StockType = AutoCamStockTypeEnum.None;

            // A failed lookup of the PROGRAM group falls into the catch, which creates it under
            // NC_PROGRAM so the generator always has a target group.
            try
            {
                var ncGroup = camSetup.CAMGroupCollection.FindObject("PROGRAM");
            }
            catch (Exception)
            {
                var rootGroup = camSetup.CAMGroupCollection.FindObject("NC_PROGRAM");
                camSetup.CAMGroupCollection.CreateProgram(rootGroup, config.AutoCamTemplateFileName,
                "PROGRAM", NCGroupCollection.UseDefaultName.False, "PROGRAM");
            }
            
            generator.NcGroup = camSetup.CAMGroupCollection.FindObject("PROGRAM");
            generator.Generate();
            // Preview marks the electrode as created, not as succeeded or failed; only
            // CreateOperation sets those marks.
            electrodeState.MarkCreated(electrodeState.CurrentIndex);
            workingScheme.MarkAsCreated();
        }

        /// <summary>
        /// 创建加工操作
        /// </summary>
        /// <param name="workingScheme">加工方案</param>
        public void CreateOperation(WorkingScheme workingScheme, CreateOperationScheme createOperationScheme)
        {
            // Saved before the checks because CreateStageOperations reads it later for the
            // generate and gouge-check flags.
            CreateOperationScheme = createOperationScheme;
            FinishGenerate = CreateOperationScheme.AllowGeneration;

            if (!CanGenerateOperations(workingScheme))
                return;

            camSetup = EnsureCamSetup();
            if (camSetup == null)
                return;

            camHelper = new ElectrodeProgramHelper(workingScheme);
            var rootGroup = camSetup.CAMGroupCollection.FindObject("NC_PROGRAM");

            // 在 NC_PROGRAM 下按电极号建组，将该电极所有操作收录其下
            try
            {
                rootGroup = camSetup.CAMGroupCollection.FindObject(electrodeAttribute.Electorde_ID);
            }
            catch (Exception)
            {
                camSetup.CAMGroupCollection.CreateProgram(rootGroup, config.AutoCamTemplateFileName,
                    "PROGRAM", NCGroupCollection.UseDefaultName.False, electrodeAttribute.Electorde_ID);
            }
            // Starts true, so with no stage enabled the electrode is marked as succeeded.
            bool allOperationsReady = true;

            // &= on bool does not short-circuit, so every enabled stage is created even after an
            // earlier one has failed; one failing stage marks the whole electrode as failed, for
            // example rough passing and semi-finish failing gives false.
            if (sparkGapConfig.Rough)
            {
                allOperationsReady &= CreateStageOperations(GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName, sparkGapConfig.RoughGap, workingScheme);
            }

            if (sparkGapConfig.SemiFinish)
            {
                allOperationsReady &= CreateStageOperations(GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.SemiFinishOperationGroupName, sparkGapConfig.SemiFinishGap, workingScheme);
            }

            if (sparkGapConfig.Fine)
            {
                allOperationsReady &= CreateStageOperations(GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName, sparkGapConfig.FinishGap, workingScheme);
            }

            if (allOperationsReady)
            {
                electrodeState.MarkSuccess(electrodeState.CurrentIndex);
            }
            else
            {
                electrodeState.MarkFailed(electrodeState.CurrentIndex);
            }
            workingScheme.MarkAsGenerated();
        }

        /// <summary>
        /// Builds one stage, such as rough, under the electrode group. For electrode ID E1 and
        /// stage name ROUGH the stage group is E1-ROUGH. Returns false when the stage name is blank
        /// or the scheme has no current list.
        /// </summary>
        private bool CreateStageOperations(string stage, double sparkGap, WorkingScheme workingScheme)
        {
            if (string.IsNullOrWhiteSpace(stage) || workingScheme?.CurrentScheme == null)
            {
                return false;
            }

            string rootGroupName = electrodeAttribute.Electorde_ID; // 一键创建始终使用电极号作根节点
            string createdGroupName = rootGroupName + "-" + stage;
            var rootGroup = camSetup.CAMGroupCollection.FindObject(rootGroupName);
            var stageGroup = GetOrCreateStageGroup(rootGroup, createdGroupName);

            // Tools are created here, with the stage's gap, only for a real stock type; the gap
            // comes from GetSparkGapByStage rather than from the sparkGap argument.
            if (stockType != AutoCamStockTypeEnum.None)
            {
                BatchCreateTools(workingScheme, GetSparkGapByStage(stage));
            }

            // Only items whose Generate flag equals GenerateEnabled become operations at this
            // stage.
            var items = workingScheme.CurrentScheme.Where(item => item.Generate == OperationItemData.GenerateEnabled).ToList();
            var operations = workingScheme.GroupByTool
                ? CreateOperationsByToolGroup(items, stage, workingScheme, stageGroup)
                : CreateOperationsFlat(items, stage, workingScheme, stageGroup);

            // Toolpaths are computed in one call for all of the stage's operations, and only when
            // the scheme allows generation.
            if (FinishGenerate)
                camSetup.GenerateToolPath(operations.ToArray());

            if (CreateOperationScheme.GougeCheck)
            {
                GougeCheck();
            }

            // When toolpaths are generated, a stage fails if any operation has a toolpath time
            // of zero or less. An empty operation list passes.
            return !FinishGenerate || ValidateAllOperations(operations);
        }

        /// <summary>
        /// Maps a stage name to its configured gap by comparing it with the three configured group
        /// names in order; an unknown name gives 0, and if two configured names are equal the first
        /// match wins.
        /// </summary>
        private double GetSparkGapByStage(string stage)
        {
            if (stage == GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.RoughOperationGroupName) return sparkGapConfig.RoughGap;
            if (stage == GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.SemiFinishOperationGroupName) return sparkGapConfig.SemiFinishGap;
            if (stage == GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.FinishOperationGroupName) return sparkGapConfig.FinishGap;
            return 0;
        }

        /// <summary>
        /// Returns the named group, or creates a program group with that name under rootGroup when
        /// the lookup fails and returns it looked up again.
        /// </summary>
        private NCGroup GetOrCreateStageGroup(NCGroup rootGroup, string groupName)
        {
            try
            {
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
            catch (Exception)
            {
                camSetup.CAMGroupCollection.CreateProgram(rootGroup, config.AutoCamTemplateFileName,
                    "PROGRAM", NCGroupCollection.UseDefaultName.False, groupName);
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
        }

        /// <summary>
        /// [ByToolGroup=true] 按刀具分组，每组建独立子文件夹（阶段组名+序号），每刀一步
        /// </summary>
        private List<Operation> CreateOperationsByToolGroup(List<OperationItemData> items, string stage,
            WorkingScheme workingScheme, NCGroup stageGroup)
        {
            var subFolderOperations = new List<Operation>();

            // Works on a copy, so the renamed operations below do not change the scheme's own
            // items.
            var subGroups = items.ToClone<List<OperationItemData>>()
                                 .GroupByContiguous(op => op.DefaultTool);

            int subFolderId = 1;
            int step = 1;
            foreach (var subGroup in subGroups)
            {
                // Sub-folders are numbered from 1 in group order, e.g. E1-ROUGH1 and E1-ROUGH2.
                string subGroupName = $"{stageGroup.Name}{subFolderId}";

                // 子文件夹：阶段组名+序号
                GetOrCreateStageGroup(stageGroup, subGroupName);

                // 子文件夹编号加1
                subFolderId ++;

                // 每刀一步：工序名{工序}-{stage}{step}
                var groupDatas = subGroup.Select(data =>
                {
                    data.OperationName = $"{data.OperationName}-{stage}{step}";
                    step++;
                    return data;
                }).ToList();

                // The sub-folder was created just above under the stage group, so this lookup
                // finds it.
                var subGroupNCGroup = camSetup.CAMGroupCollection.FindObject(subGroupName);
                subFolderOperations.AddRange(RunGenerator(groupDatas, workingScheme, subGroupNCGroup,
                    GetSparkGapByStage(stage), stage));
            }

            return subFolderOperations;
        }

        /// <summary>
        /// [ByToolGroup=false] 直接在当前阶段文件夹下操作，工序名：工序-{stage}{step}
        /// </summary>
        private List<Operation> CreateOperationsFlat(List<OperationItemData> items, string stage,
            WorkingScheme workingScheme, NCGroup stageGroup)
        {
            // Numbering starts at 1 for each stage, so the same item gets a different name in each
            // stage, such as FACE-ROUGH1 and FACE-FINISH1.
            int step = 1;
            // As in the grouped path, the items are cloned before the suffix is appended.
            var groupDatas = items.ToClone<List<OperationItemData>>().Select(data =>
            {
                data.OperationName = $"{data.OperationName}-{stage}{step}";
                step++;
                return data;
            }).ToList();

            // All renamed items go straight into the stage group with the stage's gap.
            return RunGenerator(groupDatas, workingScheme, stageGroup,
                GetSparkGapByStage(stage), stage);
        }

        /// <summary>
        /// 统一生成入口，所有阶段/分组模式共用
        /// </summary>
        private List<Operation> RunGenerator(List<OperationItemData> datas, WorkingScheme workingScheme,
            NCGroup ncGroup, double sparkGap, string stage)
        {
            // One generator per call, carrying the stock type, gap, stage and target group;
            // HasExistingOperation is set only while Generate runs and reset after it returns.
            var generator = new ElectrodeProgramGenerator(electrode, workingScheme, datas);
            generator.TextConfig = TextConfig;
            generator.StockType = stockType;
            generator.SparkGap = sparkGap;
            generator.Stage = stage;
            generator.NcGroup = ncGroup;
            generator.HasExistingOperation = true;
            var operations = generator.Generate();
            generator.HasExistingOperation = false;
            return operations;
        }

        /// <summary>
        /// Fails on the first operation whose toolpath time is zero or less; an empty list passes.
        /// </summary>
        private static bool ValidateAllOperations(List<Operation> operations)
        {
            foreach (var operation in operations)
            {
                if (operation.GetToolpathTime() <= 0)
                {
                    return false;
                }
            }
            return true;
        }

        private void GougeCheck()
        {

        }
        #endregion

        #region 数据分析
        public void InitGeometry(string mcs)
        {
            // Geometry needs both the analysed electrode, for its box points, and the layer
            // bodies, for the part geometry.
            if (electrode == null || bodiesOnElectrodeLayer == null || bodiesOnElectrodeLayer.Length == 0)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "请先分析电极实体。");
                return;
            }

            camSetup = EnsureCamSetup();
            if (camSetup == null)
                return;

            var rootGroup = camSetup.CAMGroupCollection.FindObject("GEOMETRY");
            config.AutoCamTemplateFileName = "LanrelorCamV1";
            // Clears every user attribute on the GEOMETRY root before the MCS is set up.
            rootGroup.DeleteUserAttributes(NXObject.AttributeType.Any, Update.Option.Now);
            NCGroup ncGroup;

            // The MCS group is reused when found; a failed lookup creates it under GEOMETRY.
            try
            {
                ncGroup = camSetup.CAMGroupCollection.FindObject("MCS");
            }
            catch (Exception)
            {
                ncGroup = camSetup.CAMGroupCollection.CreateGeometry(rootGroup, config.AutoCamTemplateFileName,
                    "MCS", NCGroupCollection.UseDefaultName.False, "MCS");
            }

            var orientGeometry = (OrientGeometry)ncGroup;

            var millOrientGeomBuilder = camSetup.CAMGroupCollection.CreateMillOrientGeomBuilder(orientGeometry);

            // Identity orientation: the MCS axes match the absolute axes and only its origin
            // changes.
            var directionMatrix = new Matrix3x3
            {
                Xx = 1,
                Xy = 0,
                Xz = 0,
                Yx = 0,
                Yy = 1,
                Yz = 0,
                Zx = 0,
                Zy = 0,
                Zz = 1
            };

            // ABS and any unrecognised value put the origin at 0,0,0; Top and Bottom use the
            // centre points of the top and bottom faces of the analysed box; WCS uses the current
            // WCS origin.
            Point3d zeroPoint;
            if (mcs == "ABS")
            {
                zeroPoint = new Point3d(0, 0, 0);
            }
            else if (mcs == "Top")
            {
                zeroPoint = electrode.detailedBox.TopCenterPoint;
            }
            else if (mcs == "Bottom")
            {
                zeroPoint = electrode.detailedBox.BottomCenterPoint;
            }
            else if (mcs == "WCS")
            {
                zeroPoint = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
            }
            else
            {
                zeroPoint = new Point3d(0, 0, 0);
            }

            Xform xform = Session.GetSession().Parts.Work.Xforms.CreateXform(zeroPoint, directionMatrix, SmartObject.UpdateOption.AfterModeling, 1.0);

            CartesianCoordinateSystem csys = Session.GetSession().Parts.Work.CoordinateSystems.CreateCoordinateSystem(xform, SmartObject.UpdateOption.AfterModeling);

            millOrientGeomBuilder.Mcs = csys;

            millOrientGeomBuilder.TransferClearanceBuilder.ClearanceType = NcmClearanceBuilder.ClearanceTypes.SafeDistance;
            // Transfer clearance is a safe distance of 10 in the part's units.
            millOrientGeomBuilder.TransferClearanceBuilder.SafeDistance = 10;

            // The builder is committed and destroyed before the MCS is looked up again as the
            // parent of the workpiece group.
            millOrientGeomBuilder.Commit();
            millOrientGeomBuilder.Destroy();
            var orientGeometryMCS = (OrientGeometry)camSetup.CAMGroupCollection.FindObject("MCS");

            // The attribute is read from the first layer body, so a part whose first body carries
            // no electrode attribute yields a null attribute here.
            electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(bodiesOnElectrodeLayer[0]);
            NxToolAttribute toolAttribute = PropertyTool.ReadNxToolAttribute(bodiesOnElectrodeLayer[0], electrodeAttribute);

            // The workpiece group is named by the electrode ID plus -W, e.g. E1-W, and is created
            // under the MCS when the lookup fails.
            FeatureGeometry ncWorkGroup;
            try
            {
                ncWorkGroup = (FeatureGeometry)camSetup.CAMGroupCollection.FindObject(electrodeAttribute.Electorde_ID + "-W");
            }
            catch (Exception)
            {
                ncWorkGroup = (FeatureGeometry)camSetup.CAMGroupCollection.CreateGeometry(orientGeometryMCS, config.AutoCamTemplateFileName,
                    "WORKPIECE", NCGroupCollection.UseDefaultName.False, electrodeAttribute.Electorde_ID + "-W");
            }

            MillGeomBuilder millGeomBuilder = camSetup.CAMGroupCollection.CreateMillGeomBuilder(ncWorkGroup);
            // Auto block offsets for the blank in each of the six directions come from the
            // template config.
            millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeX = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.XM_Minus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeY = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.YM_Minus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetNegativeZ = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ZM_Minus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveX = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.XM_Plus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveY = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.YM_Plus;
            millGeomBuilder.BlankGeometry.AutoBlockOffsetPositiveZ = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ZM_Plus;
            // SetGeometry commits and destroys this builder, so it must not be used after this
            // call.
            SetGeometry(millGeomBuilder);
        }

        private void SetGeometry(MillGeomBuilder millGeomBuilder)
        {
            // Existing geometry sets are erased one at a time from the front until the list is
            // empty, so earlier part geometry is replaced, not added to.
            millGeomBuilder.PartGeometry.InitializeData(false);
            GeometrySetList geometryList = millGeomBuilder.PartGeometry.GeometryList;
            while (geometryList.Length > 0)
            {
                geometryList.Erase(0);
            }

            // A single body rule over every electrode-layer body becomes the only part geometry.
            BodyDumbRule bodyDumbRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleBodyDumb(bodiesOnElectrodeLayer, true);
            SelectionIntentRule[] rules = new SelectionIntentRule[]
            {
                bodyDumbRule
            };


            GeometrySet geometrySet = millGeomBuilder.PartGeometry.CreateGeometrySet();
            geometryList.Append(geometrySet);
            ScCollector scCollector = geometrySet.ScCollector;
            scCollector.ReplaceRules(rules, false);
            // Takes over the builder: it is committed and destroyed here.
            millGeomBuilder.Commit();
            millGeomBuilder.Destroy();
        }
        #endregion

        #region CreateOperationDataBasedOnScript

        /// <summary>
        /// 工序新建 - 创建缺少的刀具
        /// </summary>
        /// <param name="scheme"></param>
        private void InitToolList(WorkingScheme scheme)
        {
            // Empty tool names are skipped; the rest are converted before being checked, so two
            // names that convert alike are handled once.
            var nonEmptyToolNames = scheme.CurrentScheme
                .Select(a => a.DefaultTool)
                .Where(t => !string.IsNullOrEmpty(t))
                .ToList();

            var toolNamesToCreate = new HashSet<string>();

            foreach (string toolName in nonEmptyToolNames)
            {
                string cleanName = ToolNameHelper.ConvertToolName(toolName);

                if (toolNamesToCreate.Contains(cleanName))
                    continue;

                // Only tools that the helper cannot find with no stock are created, each once
                // thanks to the set.
                if(camHelper.ValidateToolNoStock(cleanName) == null)
                {
                    toolNamesToCreate.Add(cleanName);
                }
            }

            foreach (var toolname in toolNamesToCreate)
            {
                CAMOperationMethod.CreateTool(toolname, scheme.ToolLibrary);
            }
        }

        /// <summary>
        /// 根据脚本修改工序属性
        /// </summary>
        /// <param name="item"></param>
        /// <param name="toolLibraryName"></param>
        public void OperationEdit(OperationItemData item, string toolLibraryName)
        {
            // An operation that cannot be found is left alone without a message.
            CAMObject camObject = null;
            try
            {
                camObject = camSetup.CAMOperationCollection.FindObject(item.OperationName);
            }
            catch (Exception)
            {
                return;
            }

            // The operation's builder is committed unchanged, and the committed object is what
            // gets moved.
            MillOperationBuilder mob = OperationHelper.GetOperationBuilder(camObject as MillOperation);
            NXObject committedObject = mob.Commit();
            MillOperation operation = committedObject as MillOperation;
            mob.Destroy();
            
            // The item's tool is created from the given library; when a tool comes back, the
            // operation is moved inside it in the machine tool view.
            var tool = CAMOperationMethod.CreateTool(item.DefaultTool, toolLibraryName);
            if (tool != null)
            {
                camSetup.MoveObjects(CAMSetup.View.MachineTool, new CAMObject[] { operation }, tool,
                                CAMSetup.Paste.Inside);
            }

           ufSession.UiOnt.Refresh();
        }

        /// <summary>
        /// 在NX环境中删除工序（安全删除，不修改工程对象）
        /// </summary>
        /// <param name="operationName">工序名称</param>
        /// <returns>删除成功返回true，失败返回false</returns>
        public bool OperationDelete(string operationName)
        {
            // Returns false for an empty name, a missing operation, or any exception raised while
            // deleting.
            if (string.IsNullOrEmpty(operationName))
                return false;

            try
            {
                var camObject = camSetup.CAMOperationCollection.FindObject(operationName);
                if (camObject == null)
                    return false;

                OperationHelper.DeleteOperation(camObject as MillOperation);
                ufSession.UiOnt.Refresh();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 批量删除工序（安全删除，不修改工程对象）
        /// </summary>
        /// <param name="operationNames">要删除的工序名称列表</param>
        public void SafeDeleteOperations(IEnumerable<string> operationNames)
        {
            // Each name is tried in turn; a failed delete does not stop the rest, and the results
            // are discarded.
            foreach (var operationName in operationNames)
            {
                OperationDelete(operationName);
            }
        }

        /// <summary>
        /// 将一组工序依次移动到指定的 NX 组内
        /// </summary>
        public void MoveOperationsToNXFolder(IEnumerable<string> operationNames, string targetFolderName)
        {
            // An empty target name leaves every operation where it is.
            if (string.IsNullOrEmpty(targetFolderName))
                return;

            foreach (var operationName in operationNames)
            {
                try
                {
                    // The target group is looked up again for each operation; a failure on one
                    // operation is logged and the loop goes on with the next.
                    var camObject = camSetup.CAMOperationCollection.FindObject(operationName);
                    var targetGroup = camSetup.CAMGroupCollection.FindObject(targetFolderName);
                    if (camObject != null && targetGroup != null)
                    {
                        camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { camObject },
                            targetGroup, CAMSetup.Paste.Inside);
                    }
                }
                catch (Exception ex)
                {
                    Debug.WriteLine($"移动操作 {operationName} 到 {targetFolderName} 失败: {ex.Message}{ex.StackTrace}");
                }
            }

            ufSession.UiOnt.Refresh();
        }

        /// <summary>
        /// 移动 NX 组：将源组移到 anchor 组之后
        /// </summary>
        public void MoveNXFolderAfter(string folderName, string anchorFolderName)
        {
            // Moving a group relative to itself is skipped.
            if (folderName == anchorFolderName)
                return;

            try
            {
                var srcGroup = camSetup.CAMGroupCollection.FindObject(folderName);
                var anchorGroup = camSetup.CAMGroupCollection.FindObject(anchorFolderName);
                if (srcGroup != null && anchorGroup != null)
                {
                    camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { srcGroup },
                        anchorGroup, CAMSetup.Paste.After);
                }
            }
            catch (Exception) { }

            // The navigator is refreshed even when the move failed, because exceptions are
            // swallowed above.
            ufSession.UiOnt.Refresh();
        }

        /// <summary>
        /// 移动 NX 组：将源组移到 anchor 组之前
        /// </summary>
        public void MoveNXFolderBefore(string folderName, string anchorFolderName)
        {
            // Moving a group relative to itself is skipped.
            if (folderName == anchorFolderName)
                return;

            try
            {
                var srcGroup = camSetup.CAMGroupCollection.FindObject(folderName);
                var anchorGroup = camSetup.CAMGroupCollection.FindObject(anchorFolderName);
                if (srcGroup != null && anchorGroup != null)
                {
                    camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { srcGroup },
                        anchorGroup, CAMSetup.Paste.Before);
                }
            }
            catch (Exception) { }

            ufSession.UiOnt.Refresh();
        }

        /// <summary>
        /// 在指定父组下创建 NX 组，若已存在则直接返回
        /// </summary>
        public NCGroup CreateNXGroupIfNotExists(string groupName, NCGroup parentGroup)
        {
            // A failed lookup creates the group as a program group under parentGroup, then returns
            // it looked up again.
            try
            {
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
            catch (Exception)
            {
                camSetup.CAMGroupCollection.CreateProgram(parentGroup, config.AutoCamTemplateFileName,
                    "PROGRAM", NCGroupCollection.UseDefaultName.False, groupName);
                return camSetup.CAMGroupCollection.FindObject(groupName);
            }
        }

        /// <summary>
        /// 获取以指定前缀开头的最大编号
        /// </summary>
        public int GetMaxNXGroupNumber(string basePrefix)
        {
            // Scans every group in the setup, not only siblings. With prefix E1-ROUGH and groups
            // E1-ROUGH1, E1-ROUGH3 and E1-ROUGHX the result is 3; the suffix X does not parse.
            // With no match, or on any error, the result is 0.
            int max = 0;
            try
            {
                foreach (var obj in camSetup.CAMGroupCollection.ToArray().OfType<NCGroup>())
                {
                    if (obj.Name.StartsWith(basePrefix))
                    {
                        string numPart = obj.Name.Substring(basePrefix.Length);
                        if (int.TryParse(numPart, out int num) && num > max)
                            max = num;
                    }
                }
            }
            catch (Exception) { }
            return max;
        }

        /// <summary>
        /// 检查工序是否存在于 NX 中
        /// </summary>
        public bool OperationExistsInNX(string operationName)
        {
            try
            {
                return camSetup.CAMOperationCollection.FindObject(operationName) != null;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// 创建与源组同级的下一个序号子组：去掉源组名末尾数字作 base，编号递增取下一个
        /// </summary>
        public string CreateCopySubGroupFolder(string sourceFolderName)
        {
            if (string.IsNullOrEmpty(sourceFolderName))
                return null;
            // Strips trailing digits: E1-ROUGH2 gives the base E1-ROUGH. A name with no trailing
            // digits is unchanged, and null is returned.
            string baseName = Regex.Replace(sourceFolderName, @"\d+$", "");
            if (baseName == sourceFolderName)
                return null;

            try
            {
                var sourceGroup = camSetup.CAMGroupCollection.FindObject(sourceFolderName);
                var parent = sourceGroup.GetParent();
                if (parent == null) return null;

                // The next number comes after the highest matching number anywhere in the setup,
                // so with E1-ROUGH2 and E1-ROUGH5 present the new group is E1-ROUGH6, created
                // under the source group's parent.
                int nextNum = GetMaxNXGroupNumber(baseName) + 1;
                string newFolderName = $"{baseName}{nextNum}";
                CreateNXGroupIfNotExists(newFolderName, parent);
                return newFolderName;
            }
            catch (Exception) { return null; }
        }

        #region 工序调整
        /// <summary>
        /// 上移工序（将工序子节点上移，使其出现在前一个工序之前）
        /// 使用 NXOpen CAMSetup.MoveObjects API
        /// </summary>
        /// <param name="operationName">要上移的工序名称</param>
        /// <param name="previousOperationName">前一个工序名称（参考点）</param>
        public void MoveOperationUp(string operationName, string previousOperationName)
        {
            try
            {
                // Both names must resolve; a lookup or move failure is shown to the user in an
                // error box.
                var current = camSetup.CAMOperationCollection.FindObject(operationName);
                var previous = camSetup.CAMOperationCollection.FindObject(previousOperationName);
                var camObjects = new CAMObject[] { current };
                camSetup.MoveObjects(CAMSetup.View.ProgramOrder, camObjects, previous, CAMSetup.Paste.Before);
                ufSession.UiOnt.Refresh();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.MoveFailed, NXMessageBox.DialogType.Error, "MoveOperationUp" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// 下移工序（将工序子节点下移，使其出现在后一个工序之后）
        /// 使用 NXOpen CAMSetup.MoveObjects API
        /// </summary>
        /// <param name="operationName">要下移的工序名称</param>
        /// <param name="nextOperationName">后一个工序名称（参考点）</param>
        public void MoveOperationDown(string operationName, string nextOperationName)
        {
            try
            {
                // Both names must resolve; a lookup or move failure is shown to the user in an
                // error box.
                var current = camSetup.CAMOperationCollection.FindObject(operationName);
                var next = camSetup.CAMOperationCollection.FindObject(nextOperationName);
                var camObjects = new CAMObject[] { current };
                camSetup.MoveObjects(CAMSetup.View.ProgramOrder, camObjects, next, CAMSetup.Paste.After);
                ufSession.UiOnt.Refresh();
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.MoveFailed, NXMessageBox.DialogType.Error,   "MoveOperationDown" + ex.Message + ex.StackTrace);
            }
        }
        #endregion
        
        /// <summary>
        /// 插入工序
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="ncGroupName"></param>
        public void AddOperation(WorkingScheme scheme, string ncGroupName = "PROGRAM")
        {
            camHelper = new ElectrodeProgramHelper(scheme);
            // Only items that differ between the current scheme and the last created one are
            // handled; with no change nothing happens and the scheme stays unmarked.
            var changes = scheme.GetChanges(scheme.CurrentScheme, scheme.LastCreateScheme);

            if (changes.Count == 0)
                return;

            // Without an earlier analysis the first electrode-layer body is analysed here so the
            // generator has data.
            if (electrode == null)
            {
                dataAnalysis = new ElectrodeProgramAnalysis(bodiesOnElectrodeLayer[0]);
                electrode = dataAnalysis.Analysis();
            }

            // 确保工序对应的刀具存在
            EnsureToolsForOperations(changes, scheme);

            var operationDatas = new List<OperationItemData>();
            // Changed items that already exist as NX operations are updated in place through
            // SetScheme; only the missing ones are generated.
            foreach (var change in changes)
            {
                if (!OperationExistsInNX(change.OperationName))
                {
                    operationDatas.Add(change);
                }
                else
                {
                    Operation operation = camSetup.CAMOperationCollection.FindObject(change.OperationName);
                    camHelper.SetScheme(operation, change);
                }
            }

            // When every change was an update, the scheme is marked as created and no generator
            // runs.
            if (operationDatas.Count == 0)
            {
                scheme.MarkAsCreated();
                return;
            }
         
            EnsureTextConfig();
            var generator = new ElectrodeProgramGenerator(electrode, scheme, operationDatas);
            generator.TextConfig = TextConfig;

            NCGroup ncGroup;
            // Falls back to PROGRAM when the requested group cannot be found.
            try
            {
                ncGroup = camSetup.CAMGroupCollection.FindObject(ncGroupName);
            }
            catch (Exception)
            {
                ncGroup = camSetup.CAMGroupCollection.FindObject("PROGRAM");
            }
            generator.NcGroup = ncGroup;

            List<Operation> createdOperations = null;
            try
            {
                createdOperations = generator.Generate();
            }
            catch (Exception ex)
            {
                // When generation throws, every item of this batch is removed from the scheme and
                // its display groups, and empty groups are dropped, so the scheme no longer lists
                // operations that do not exist in NX.
                foreach (var bad in operationDatas)
                {
                    scheme.CurrentScheme.Remove(bad);
                    foreach (var group in scheme.DisplayStepGroups)
                        group.Items.Remove(bad);
                }

                scheme.DisplayStepGroups.RemoveAll(g => g.Items.Count == 0);
                scheme.RebuildFlatList();
                scheme.MarkAsCreated();
                var ui = UI.GetUI();
                ui.NXMessageBox.Show(ElectrodeProgramRes.CreateOperationFailed, NXMessageBox.DialogType.Error,   ElectrodeProgramRes.OperationsCreateFailedRemoved + string.Join("\n", operationDatas.Select(i => i.OperationName)) + string.Format(ElectrodeProgramRes.ErrorDetail, ex.Message + ex.StackTrace));
                return;
            }

            try
            {
                // NX folders are put in the order of the display groups by moving each one after
                // the one before it, e.g. groups A, B, C move B after A, then C after B.
                var groupNames = scheme.DisplayStepGroups
                    .Select(g => g.DisplayName)
                    .Where(n => !string.IsNullOrEmpty(n))
                    .ToList();

                if (groupNames.Count >= 2)
                {
                    for (int i = 1; i < groupNames.Count; i++)
                    {
                        MoveNXFolderAfter(groupNames[i], groupNames[i - 1]);
                    }
                }

                // Errors while reordering folders or operations are swallowed, and the scheme is
                // still marked as created.
                SortOperations(scheme, createdOperations); 
            }
            catch (Exception) { }
            
            scheme.MarkAsCreated();
        }

        /// <summary>
        /// 确保操作所需的刀具在 NX 刀库中存在
        /// </summary>
        /// <param name="scheme">加工方案</param>
        private void EnsureToolsForOperations(List<OperationItemData> operations, WorkingScheme scheme)
        {
            foreach (var op in operations)
            {
                // Null entries are skipped; each other operation's tool is checked and created if
                // missing.
                if (op == null) continue;
                EnsureSingleTool(op.DefaultTool, scheme.ToolLibrary);
            }
        }

        /// <summary>
        /// 确保单个刀具存在
        /// </summary>
        /// <param name="toolName">刀具名称</param>
        /// <param name="toolLibrary">刀具库名称</param>
        private void EnsureSingleTool(string toolName, string toolLibrary)
        {
            try
            {
                // The lookup uses the raw name while creation below uses the converted name; a
                // lookup error is treated like a missing tool.
                var existingTool = camHelper.ValidateToolNoStock(toolName);
                if (existingTool != null)
                {
                    return;
                }
            }
            catch (Exception) { }

            string cleanName = ToolNameHelper.ConvertToolName(toolName);

            CAMOperationMethod.CreateTool(cleanName, toolLibrary);

            try
            {
                // The tool is looked up once more after creation; its result and any exception are
                // discarded.
                camHelper.ValidateToolNoStock(toolName);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 排序某个电极的工序
        /// </summary>
        /// <param name="scheme"></param>
        public void SortOperations(WorkingScheme scheme)
        {
            // Keyed case-insensitively, so two operations whose names differ only in case make
            // ToDictionary throw.
            var allOperations = camSetup.CAMOperationCollection.ToArray()
                .OfType<Operation>()
                .ToDictionary(op => op.Name, StringComparer.OrdinalIgnoreCase);

            var expectedOrder = scheme.CurrentScheme;
            // Only scheme items that already exist as operations are reordered, in scheme order.
            var createdOperations = expectedOrder
                .Where(item => allOperations.ContainsKey(item.OperationName))
                .Select(item => allOperations[item.OperationName])
                .ToList();

            foreach (var operation in createdOperations)
            {
                int currentIndex = expectedOrder.FindIndex(x => string.Equals(x.OperationName, operation.Name, StringComparison.OrdinalIgnoreCase));
                if (currentIndex < 0)
                    continue;

                // 在当前父组下查找上一个工序作为移动锚点（避免跨父组导致通过 Tag 找不到对象）
                NCGroup opParent = null;
                try { opParent = operation.GetParent(CAMSetup.View.ProgramOrder); }
                catch (Exception) { continue; }
                if (opParent == null) continue;

                // The anchor is the nearest earlier scheme item whose operation has the same
                // program-order parent. For scheme A, B, C with A and C in one group and B in
                // another, C is anchored to A.
                Operation previous = null;
                for (int i = currentIndex - 1; i >= 0; i--)
                {
                    string prevName = expectedOrder[i].OperationName;
                    if (allOperations.TryGetValue(prevName, out var candidate))
                    {
                        NCGroup candParent = null;
                        try { candParent = candidate.GetParent(CAMSetup.View.ProgramOrder); }
                        catch (Exception) { continue; }
                        if (candParent != null && candParent.Tag == opParent.Tag)
                        {
                            previous = candidate;
                            break;
                        }
                    }
                }

                if (previous != null)
                {
                    // An operation already somewhere after its anchor is not moved, which avoids
                    // needless moves; a failed move is ignored.
                    if (IsOperationAfter(operation, previous))
                        continue;

                    try
                    {
                        camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { operation },
                                            previous, CAMSetup.Paste.After);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            UFSession.GetUFSession().UiOnt.Refresh();
        }

        /// <summary>
        /// Walks the parent's members in order and returns true once the operation appears at or
        /// after the anchor; members X, A, Y, C give true for C after A. Any error, or the anchor
        /// not being found first, gives false.
        /// </summary>
        private bool IsOperationAfter(Operation operation, Operation anchor)
        {
            try
            {
                var parent = operation.GetParent(CAMSetup.View.ProgramOrder);
                var members = parent.GetMembers();
                bool pastAnchor = false;
                foreach (var member in members)
                {
                    if (member.Tag == anchor.Tag)
                        pastAnchor = true;
                    if (pastAnchor && member.Tag == operation.Tag)
                        return true;
                }
                return false;
            }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// 排序新建的工序
        /// </summary>
        /// <param name="scheme"></param>
        /// <param name="newOperations"></param>
        public void SortOperations(WorkingScheme scheme, List<Operation> newOperations)
        {
            // Keyed with the default, case-sensitive comparer, while the index search below
            // ignores case; duplicate names make ToDictionary throw.
            var allOperations = camSetup.CAMOperationCollection.ToArray()
                .OfType<Operation>()
                .ToDictionary(op => op.Name);
            
            // Only the given new operations are placed, each after the nearest earlier scheme
            // operation in the same parent; unlike the other overload it always moves and reports
            // a failed move in an error box.
            foreach (var operation in newOperations)
            {
                int currentIndex = scheme.CurrentScheme.FindIndex(x => string.Equals(x.OperationName, operation.Name, StringComparison.OrdinalIgnoreCase));
                if (currentIndex < 0)
                    continue;

                // 在当前父组下查找上一个工序作为移动锚点
                NCGroup opParent = null;
                try { opParent = operation.GetParent(CAMSetup.View.ProgramOrder); }
                catch (Exception) { continue; }
                if (opParent == null) continue;

                CAMObject previous = null;
                for (int i = currentIndex - 1; i >= 0; i--)
                {
                    string prevName = scheme.CurrentScheme[i].OperationName;
                    if (allOperations.TryGetValue(prevName, out var candidate))
                    {
                        NCGroup candParent = null;
                        try { candParent = candidate.GetParent(CAMSetup.View.ProgramOrder); }
                        catch (Exception) { continue; }
                        if (candParent != null && candParent.Tag == opParent.Tag)
                        {
                            previous = candidate;
                            break;
                        }
                    }
                }

                if (previous != null)
                {
                    try
                    {
                        camSetup.MoveObjects(CAMSetup.View.ProgramOrder, new CAMObject[] { operation },
                                            previous, CAMSetup.Paste.After);
                    }
                    catch (Exception ex)
                    {
                        var ui = UI.GetUI();
                        ui.NXMessageBox.Show(ElectrodeProgramRes.SortFailed, NXMessageBox.DialogType.Error, "SortOperations" + ex.Message + ex.StackTrace);
                    }
                }
            }
            UFSession.GetUFSession().UiOnt.Refresh();
        }
        #endregion
        
        internal void BatchCreateTools(WorkingScheme workingScheme, double sparkGap)
        {
            // 批量创建刀具
            var createdNames = new List<string>();    // 已创建过的刀具名，避免重复创建
            // Tool names are converted before the duplicate check, so items sharing a converted
            // name are handled once.
            foreach (var item in workingScheme.CurrentScheme)
            {
                string toolName = ToolNameHelper.ConvertToolName(item.DefaultTool);

                if (createdNames.Contains(toolName))
                    continue;

                // 返工模式下，带侧获和下获的操作不调用 ValidateTool，跳过安全降级改名
                bool noRenameNeeded = stockType == AutoCamStockTypeEnum.NegativeStock &&
                    ToolNameHelper.IsBallTool(item.DefaultTool, sparkGap);
                if (noRenameNeeded)
                {
                    continue;
                }

                // A tool is created with the stage's gap only when validation for this stock type
                // and gap returns null; the name is recorded either way.
                if (camHelper.ValidateTool(toolName, stockType, sparkGap) == null)
                {
                    CAMOperationMethod.CreateTool(toolName, workingScheme.ToolLibrary, sparkGap);
                }
                createdNames.Add(toolName);
            }
        }

        #region Electrode analysis
        public void EleAnalysis(double datumPlaneProtect, double eleGap)
        {
            // The work part may have changed since construction, so the layer bodies are read
            // again before analysis.
            RefreshElectrodeLayerBodies();
            if (bodiesOnElectrodeLayer == null || bodiesOnElectrodeLayer.Length == 0)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "当前工作部件中未找到电极层实体。");
                return;
            }

            IsAnalysised = true;
            // Only the first layer body is analysed; the given protect value and gap are then
            // stored on the result, the gap as FloorStock.
            dataAnalysis = new ElectrodeProgramAnalysis(bodiesOnElectrodeLayer[0]);
            electrode = dataAnalysis.Analysis();
            electrode.DatumPlaneProtect = datumPlaneProtect;
            electrode.FloorStock = eleGap;
            electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(bodiesOnElectrodeLayer[0]);
        }

        public void SetDatumPlaneProtect(double datumPlaneProtect)
        {
            // 只要是应用加工，不论哪个阶段都进行这一步，故在创建体前进行此步骤
            if (electrode != null)
            {
                electrode.DatumPlaneProtect = datumPlaneProtect;
            }
        }

        private bool CanGenerateOperations(WorkingScheme workingScheme)
        {
            // Each failing check shows a message, except the final one: a missing attribute or
            // empty electrode ID returns false silently.
            if (workingScheme?.CurrentScheme == null || workingScheme.CurrentScheme.Count == 0)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "请选择有效的加工方案。");
                return false;
            }

            if (electrode == null)
            {
                UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "请先完成电极分析。");
                return false;
            }

            // The attribute is loaded on demand from the first layer body when no analysis has set
            // it.
            if (electrodeAttribute == null)
            {
                RefreshElectrodeLayerBodies();
                if (bodiesOnElectrodeLayer == null || bodiesOnElectrodeLayer.Length == 0)
                {
                    UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, NXMessageBox.DialogType.Information, "当前工作部件中未找到电极层实体。");
                    return false;
                }

                electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(bodiesOnElectrodeLayer[0]);
            }

            return electrodeAttribute != null && !string.IsNullOrEmpty(electrodeAttribute.Electorde_ID);
        }

        /// <summary>
        /// Returns null without a work part; otherwise the existing setup, or a new one from the
        /// template, filling in the default template name when it is empty.
        /// </summary>
        private CAMSetup EnsureCamSetup()
        {
            var workPart = Session.GetSession().Parts.Work;
            if (workPart == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(config.AutoCamTemplateFileName))
            {
                config.AutoCamTemplateFileName = "LanrelorCamV1";
            }

            return workPart.CAMSetup ?? workPart.CreateCamSetup(config.AutoCamTemplateFileName);
        }

        /// <summary>
        /// Same query as the field initializer: bodies on the electrode layer, or all work part
        /// bodies when none is on it.
        /// </summary>
        public void RefreshElectrodeLayerBodies()
        {
            bodiesOnElectrodeLayer = Session.GetSession().Parts.Work.Bodies.ToArray().Where(b => b.Layer == ElectrodeLayerNumber).DefaultIfEmpty(null)
                     .SelectMany(b => b == null ? Session.GetSession().Parts.Work.Bodies.ToArray() : new[] { b }).ToArray();
        }
        #endregion

        private void EnsureTextConfig()
        {
            // Built once per electrode: showing another electrode clears it, and a config edited
            // in the text dialog is kept.
            if (TextConfig != null)
                return;

            var cfg = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate;

            // A missing or non-numeric FontColor falls back to 0.
            int fontColorValue = 0;
            if (!string.IsNullOrEmpty(cfg.FontColor) && int.TryParse(cfg.FontColor, out int parsedColor))
            {
                fontColorValue = parsedColor;
            }

            // The engraving base is the electrode ID, else the work part name, else ELE; for ID E1
            // the three strings are E1F, E1SF and E1R, all enabled.
            string baseId = electrodeAttribute?.Electorde_ID;
            if (string.IsNullOrEmpty(baseId))
            {
                baseId = Session.GetSession().Parts.Work?.Name ?? "ELE";
            }

            // All sizes, spacing, angle, margins and layer come from the template config; a null
            // font name defaults to blockfont.
            TextConfig = new CreateTextNodeData
            {
                BaseElectrodeId = baseId,
                StringF = baseId + "F",
                StringSF = baseId + "SF",
                StringR = baseId + "R",
                TextSize = cfg.FontSize,
                AspectRatio = cfg.FontAspectRatio,
                TextSpacingFactor = cfg.FontSpacingFactor,
                LineSpacingFactor = cfg.FontLineSpacingFactor,
                FontAngle = cfg.FontAngle,
                FontName = cfg.FontTypeName ?? "blockfont",
                FontColor = fontColorValue,
                FontWidth = cfg.FontWidth,
                FontMargin = cfg.FontMargin,
                FontMaxHeight = cfg.FontMaxHeight,
                FontMinHeight = cfg.FontMinHeight,
                FontMinMargin = cfg.FontMinMargin,
                Layer = cfg.FontLayer,
                IsFEnabled = true,
                IsSFEnabled = true,
                IsREnabled = true
            };
        }
    }
}
