/*
 * Builds a dialog that collects collision-check settings, runs ToolCollisionLengthAnalyzer over a
 * set of CAM operations, and reports minimum tool and flute lengths per tool. Main captures the
 * selected operations, then shows the dialog and disposes it. initialize_cb binds every block
 * field by name, and the other callbacks rely on those fields. update_cb keeps dependent controls
 * enabled or disabled as toggles and enums change. apply_cb runs ExecuteReport, which does the
 * following in order: snapshots the settings, copies them into a bill template, resolves the
 * operations, runs the analyzer, writes a listing, writes tool attributes under one undo mark, and
 * shows a summary.
 */
using ValvaNia.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using File = System.IO.File;
using Task = System.Threading.Tasks.Task;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// theDialog and theUI come from DialogBase, and the overridden *_cb methods are the callbacks
    /// it dispatches.
    /// </summary>
    public class ReportMinToolLengthDialog : DialogBase
    {
        #region 字段类型声明

        /// <summary>
        /// Each block field is assigned in initialize_cb by a FindBlock lookup whose string equals
        /// the field name, so renaming a block in the layout needs the matching string changed too.
        /// </summary>
        private NXOpen.BlockStyler.Group group0;// Block type: Group
        private NXOpen.BlockStyler.Enumeration enumReport;// Block type: Enumeration
        private NXOpen.BlockStyler.Toggle toggleApproveToolPath;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleSetSafetyClearance;// Block type: Toggle
        private NXOpen.BlockStyler.Table table;// Block type: Table
        private NXOpen.BlockStyler.Label label0;// Block type: Label
        private NXOpen.BlockStyler.Label label01;// Block type: Label
        private NXOpen.BlockStyler.Label label04;// Block type: Label
        /// <summary>
        /// double0/enum1, double01/enum2 and double02/enum3 form three value-plus-type pairs, read
        /// by ReadConfigFromDialog as holder, shank and neck offsets.
        /// </summary>
        private NXOpen.BlockStyler.DoubleBlock double0;// Block type: Double
        private NXOpen.BlockStyler.Enumeration enum1;// Block type: Enumeration
        private NXOpen.BlockStyler.Label label02;// Block type: Label
        private NXOpen.BlockStyler.DoubleBlock double01;// Block type: Double
        private NXOpen.BlockStyler.Enumeration enum2;// Block type: Enumeration
        private NXOpen.BlockStyler.Label label03;// Block type: Label
        private NXOpen.BlockStyler.DoubleBlock double02;// Block type: Double
        private NXOpen.BlockStyler.Enumeration enum3;// Block type: Enumeration
        private NXOpen.BlockStyler.Group group;// Block type: Group
        private NXOpen.BlockStyler.Toggle toggleGougeCheck;// Block type: Toggle
        private NXOpen.BlockStyler.Toggle toggleCheckHolder;// Block type: Toggle
        /// <summary>
        /// Enum index 1 of this block is the only value that enables doubleGougeCheckStockValue
        /// (see UpdateGougeCheckControls).
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumGougeCheckStockValue;// Block type: Enumeration
        private NXOpen.BlockStyler.DoubleBlock doubleGougeCheckStockValue;// Block type: Double
        /// <summary>
        /// Its enum index is cast straight to GalnoZo.Config.ToolHolderOffsetModeEnum, so the
        /// layout's item order must match that enum.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumGripperOffset;
        private NXOpen.BlockStyler.Toggle toggleAutomatic;// Block type: Toggle
        private NXOpen.BlockStyler.Group group1;// Block type: Group
        private NXOpen.BlockStyler.DoubleBlock doubleMinTool;// Block type: Double
        private NXOpen.BlockStyler.DoubleBlock doubleMinFlute;// Block type: Double

        /// <summary>
        /// When it holds at least one item, it replaces the selection at Apply time, with nulls and
        /// duplicates dropped. An empty list is treated the same as null.
        /// </summary>
        public IList<NXOpen.CAM.Operation> TargetOperations { get; set; }
        /// <summary>
        /// When null, UpdateTemplateOptions falls back to the configured default template.
        /// Whichever template is used gets modified in place.
        /// </summary>
        public GalnoZo.Config.ProgramBillTemplateConfig Template { get; set; }

        #endregion

        #region 常用功能（对话框入口与界面回调）
        /// <summary>
        /// 对话框入口
        /// </summary>
        public static void Main()
        {
            // The selection is read before the dialog opens. Groups in it are expanded, and it may
            // be empty, in which case GetTargetOperations looks again at Apply time.
            var operations = GetSelectedOperations();

            var dialog = new ReportMinToolLengthDialog
            {
                TargetOperations = operations
            };
            // The finally block disposes the dialog even if Show throws.
            try
            {
                dialog.Show();
            }
            finally
            {
                dialog.Dispose();
            }
        }

        /// <summary>
        /// Supplies the dialog layout to DialogBase as embedded resource bytes.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ReportMinToolLength;

        protected override ResourceManager DlxLableResource => ValvaNia.CAM.ToolLibraryRes.ResourceManager;

        public override void initialize_cb()
        {
            try
            {
                // If a lookup or cast throws, every field after it stays null, and later callbacks
                // that touch those fields throw into their own catch blocks.
                group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
                enumReport = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumReport");
                toggleApproveToolPath = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleApproveToolPath");
                toggleSetSafetyClearance = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleSetSafetyClearance");
                table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
                label0 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");
                label01 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label01");
                label04 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label04");
                double0 = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("double0");
                enum1 = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enum1");
                label02 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label02");
                double01 = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("double01");
                enum2 = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enum2");
                label03 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label03");
                double02 = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("double02");
                enum3 = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enum3");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                toggleGougeCheck = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
                toggleCheckHolder = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleCheckHolder");
                enumGougeCheckStockValue = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumGougeCheckStockValue");
                doubleGougeCheckStockValue = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleGougeCheckStockValue");
                enumGripperOffset = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumGripperOffset");
                toggleAutomatic = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleAutomatic");
                group1 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                doubleMinTool = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMinTool");
                doubleMinFlute = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMinFlute");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Returns 1 only when ExecuteReport throws. Its early exits after an information message
        /// still return 0.
        /// </summary>
        public override int apply_cb()
        {
            try
            {
                ExecuteReport();
                return 0;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("错误", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                return 1;
            }
        }

        public override void dialogShown_cb()
        {
            try
            {
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Blocks are matched by reference. The stock value and allowance doubles need no reaction,
        /// because they are only read at Apply.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == toggleSetSafetyClearance)
                {
                    // 读取当前状态值
                    var enabled = toggleSetSafetyClearance.GetProperties().GetLogical("Value");
                    // Only this toggle drives the eleven safety-clearance controls, enabling or
                    // disabling them all together.
                    UpdateSafetyClearanceControls(enabled);
                }
                else if (block == enumReport)
                {
                    // 枚举变化，无需特殊处理（当前无额外控件启用/禁用逻辑）
                }
                else if (block == toggleGougeCheck)
                {
                    // The gouge controls depend on one another, so every related block recomputes
                    // the whole state rather than just its own dependents.
                    UpdateGougeCheckControls();
                }
                else if (block == toggleCheckHolder)
                {
                    UpdateGougeCheckControls();
                }
                else if (block == enumGougeCheckStockValue)
                {
                    UpdateGougeCheckControls();
                }
                else if (block == doubleGougeCheckStockValue)
                {
                    // 值变化无需额外控制
                }
                else if (block == enumGripperOffset)
                {
                    UpdateGougeCheckControls();
                }
                else if (block == toggleAutomatic)
                {
                    UpdateGougeCheckControls();
                }
                else if (block == doubleMinTool)
                {
                    // 值变化无需额外控制
                }
                else if (block == doubleMinFlute)
                {
                    // 值变化无需额外控制
                }
                else { }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

            // Returns 0 even after an exception has been reported.
            return 0;
        }

        /// <summary>
        /// 更新安全距离控件的启用状态
        /// </summary>
        private void UpdateSafetyClearanceControls(bool enabled)
        {
            // 所有安全距离相关控件
            double0.Enable = enabled;
            enum1.Enable = enabled;
            double01.Enable = enabled;
            enum2.Enable = enabled;
            double02.Enable = enabled;
            enum3.Enable = enabled;
            label0.Enable = enabled;
            label01.Enable = enabled;
            label02.Enable = enabled;
            label03.Enable = enabled;
            label04.Enable = enabled;
        }

        /// <summary>
        /// Derives the enable states from three inputs. For example, gouge on, holder off and stock
        /// enum 1 enables the holder toggle, the stock enum and the stock value, while disabling
        /// the gripper offset, automatic toggle, group1 and both allowances. With gouge off,
        /// everything below is disabled whatever the holder toggle holds.
        /// </summary>
        private void UpdateGougeCheckControls()
        {
            bool gougeCheckEnabled = toggleGougeCheck.GetProperties().GetLogical("Value");
            // The && short-circuits, so the holder toggle is only read when gouge check is on, and
            // its stored value is ignored otherwise.
            bool checkHolderEnabled = gougeCheckEnabled && toggleCheckHolder.GetProperties().GetLogical("Value");
            bool userDefined = enumGougeCheckStockValue.GetProperties().GetEnum("Value") == 1;

            toggleCheckHolder.Enable = gougeCheckEnabled;
            enumGougeCheckStockValue.Enable = gougeCheckEnabled;
            doubleGougeCheckStockValue.Enable = gougeCheckEnabled && userDefined;
            enumGripperOffset.Enable = checkHolderEnabled;
            toggleAutomatic.Enable = checkHolderEnabled;
            group1.Enable = checkHolderEnabled;
            doubleMinTool.Enable = checkHolderEnabled;
            doubleMinFlute.Enable = checkHolderEnabled;
        }

        /// <summary>
        /// 执行刀长计算并刷新报告窗口
        /// </summary>
        private void ExecuteReport()
        {
            // Checks run in this order: CAM data, template update, operations, then the gouge and
            // holder toggles. Each failed check shows a message and returns without analysing.
            NXOpen.Session session = NXOpen.Session.GetSession();
            NXOpen.Part workPart = session.Parts.Work;

            // The null-conditional covers both a missing work part and a part without CAM setup.
            if (workPart?.CAMSetup == null)
            {
                theUI.NXMessageBox.Show("提示", NXOpen.NXMessageBox.DialogType.Information,
                    "当前工作部件没有 CAM 加工数据。");
                return;
            }

            // 读取对话框中的用户设置
            ReportConfig config = ReadConfigFromDialog();
            // The template is updated before the later checks, so the dialog settings are stored
            // even when the run stops for lack of operations or toggles.
            UpdateTemplateOptions(config);

            // 获取目标加工操作列表
            List<NXOpen.CAM.Operation> operations = GetTargetOperations(workPart);
            // GetTargetOperations may read workPart.CAMSetup, which relies on the check above
            // having passed.
            if (operations.Count == 0)
            {
                theUI.NXMessageBox.Show("提示", NXOpen.NXMessageBox.DialogType.Information,
                    "未找到需要计算的操作。");
                return;
            }

            // Both this check and the next are required, so the analyzer always receives
            // CheckHolder as true.
            if (!config.GougeCheck)
            {
                theUI.NXMessageBox.Show("提示", NXOpen.NXMessageBox.DialogType.Information,
                    "请先启用过切检查；最短刀长和刃长必须由碰撞结果计算。");
                return;
            }

            if (!config.CheckHolder)
            {
                theUI.NXMessageBox.Show("提示", NXOpen.NXMessageBox.DialogType.Information,
                    "请启用检查夹持器；否则无法计算刀柄和夹持器的临界安全长度。");
                return;
            }

            // 执行碰撞计算
            ToolCollisionLengthAnalyzer analyzer = new ToolCollisionLengthAnalyzer(workPart,
                new ToolCollisionLengthAnalyzer.Options
                {
                    GenerateToolPath = config.ApproveToolPath,
                    CheckHolder = config.CheckHolder,
                    StockMode = config.GougeCheckStockMode,
                    UserDefinedStock = config.GougeCheckStockValue,
                    ApplyChanges = config.AutomaticModify,
                    HolderOffsetMode = config.HolderOffsetMode,
                    ToolLengthAllowance = config.MinToolLengthAllowance,
                    FluteLengthAllowance = config.MinFluteLengthAllowance
                });
            // Each Result carries a tool and the operations using it, and that pairing is what the
            // listing and the attribute write-back walk.
            List<ToolCollisionLengthAnalyzer.Result> results = analyzer.Analyze(operations);

            // 输出到报告窗口
            OutputReportToListingWindow(results, config);

            // 将结果写回刀具属性
            WriteBackToAttributes(results);

            // A result counts as failed only if it is applicable and not passed, and
            // non-applicable results are counted separately. For example, with 5 results, 1 not
            // applicable and 1 failed, a warning reports 1 failed and 1 without holder. With 0
            // failed, the message counts 5 - 1 = 4 tools computed.
            int failedResults = results.Count(r => r.IsApplicable && !r.Passed);
            int notApplicableResults = results.Count(r => !r.IsApplicable);
            string resultMessage = failedResults == 0
                ? $"完成 {results.Count - notApplicableResults} 把刀具的最短刀长/刃长计算，{notApplicableResults} 把刀具无刀柄和夹持器。"
                : $"计算完成，其中 {failedResults} 把刀具未通过最终碰撞验证，{notApplicableResults} 把刀具无刀柄和夹持器，请查看信息窗口。";
            theUI.NXMessageBox.Show("报告最短刀长",
                failedResults == 0 ? NXOpen.NXMessageBox.DialogType.Information : NXOpen.NXMessageBox.DialogType.Warning,
                resultMessage);
        }

        /// <summary>
        /// 从对话框 Block 读取用户设置
        /// </summary>
        private ReportConfig ReadConfigFromDialog()
        {
            // Enum indices are cast directly to ReportTypeEnum, OffsetTypeEnum and the
            // GalnoZo.Config enums, so each layout enumeration's item order must follow its enum's
            // declaration order. The snapshot is taken once per Apply.
            return new ReportConfig
            {
                ReportType = (ReportTypeEnum)enumReport.GetProperties().GetEnum("Value"),
                ApproveToolPath = toggleApproveToolPath.GetProperties().GetLogical("Value"),
                SetSafetyClearance = toggleSetSafetyClearance.GetProperties().GetLogical("Value"),
                HolderOffset = double0.GetProperties().GetDouble("Value"),
                HolderOffsetType = (OffsetTypeEnum)enum1.GetProperties().GetEnum("Value"),
                ShankOffset = double01.GetProperties().GetDouble("Value"),
                ShankOffsetType = (OffsetTypeEnum)enum2.GetProperties().GetEnum("Value"),
                NeckOffset = double02.GetProperties().GetDouble("Value"),
                NeckOffsetType = (OffsetTypeEnum)enum3.GetProperties().GetEnum("Value"),
                GougeCheck = toggleGougeCheck.GetProperties().GetLogical("Value"),
                CheckHolder = toggleCheckHolder.GetProperties().GetLogical("Value"),
                GougeCheckStockMode = (GalnoZo.Config.GougeCheckStockModeEnum)enumGougeCheckStockValue.GetProperties().GetEnum("Value"),
                GougeCheckStockValue = doubleGougeCheckStockValue.GetProperties().GetDouble("Value"),
                HolderOffsetMode = (GalnoZo.Config.ToolHolderOffsetModeEnum)enumGripperOffset.GetProperties().GetEnum("Value"),
                AutomaticModify = toggleAutomatic.GetProperties().GetLogical("Value"),
                MinToolLengthAllowance = doubleMinTool.GetProperties().GetDouble("Value"),
                MinFluteLengthAllowance = doubleMinFlute.GetProperties().GetDouble("Value")
            };
        }

        private void UpdateTemplateOptions(ReportConfig config)
        {
            // If both the property and the configured default are null, nothing is stored and the
            // run continues.
            var template = Template ?? GalnoZo.Config.ConfigData.Config.DefaultProgramBillTemplate;
            if (template == null)
            {
                return;
            }

            template.GougeCheck = config.GougeCheck;
            template.ToolCollisionCheck = config.CheckHolder;
            template.GougeCheckStockMode = config.GougeCheckStockMode;
            template.GougeCheckStockValue = config.GougeCheckStockValue;
            template.AutoAdjustToolLength = config.AutomaticModify;
            template.ToolHolderOffsetMode = config.HolderOffsetMode;
            template.MinToolLengthAllowance = config.MinToolLengthAllowance;
            template.MinFluteLengthAllowance = config.MinFluteLengthAllowance;
        }

        /// <summary>
        /// 获取要计算的目标操作列表
        /// </summary>
        private List<NXOpen.CAM.Operation> GetTargetOperations(NXOpen.Part workPart)
        {
            // Where(o => o != null) runs before Distinct, so both nulls and repeated operations
            // are removed from the preset list.
            if (TargetOperations != null && TargetOperations.Count > 0)
                return TargetOperations.Where(o => o != null).Distinct().ToList();

            // An empty preset list falls through to the current selection. If that is empty too,
            // every operation in the part's CAM setup is used.
            List<NXOpen.CAM.Operation> operations = GetSelectedOperations();
            if (operations.Count == 0)
            {
                // OfType keeps only operations from the collection, skipping groups and any other
                // CAM objects.
                operations.AddRange(workPart.CAMSetup.CAMOperationCollection.ToArray().OfType<NXOpen.CAM.Operation>());
            }

            return operations;
        }

        /// <summary>
        /// Directly selected operations are added in selection order, and selected NC groups are
        /// expanded recursively. An operation selected both directly and through a group appears
        /// twice, since this path does not deduplicate.
        /// </summary>
        private static List<NXOpen.CAM.Operation> GetSelectedOperations()
        {
            List<NXOpen.CAM.Operation> operations = new List<NXOpen.CAM.Operation>();
            NXOpen.Selection selectionManager = NXOpen.UI.GetUI().SelectionManager;
            int selectedCount = selectionManager.GetNumSelectedObjects();
            if (selectedCount > 0)
            {
                for (int i = 0; i < selectedCount; i++)
                {
                    NXOpen.TaggedObject taggedObject = selectionManager.GetSelectedTaggedObject(i);
                    if (taggedObject is NXOpen.CAM.Operation operation)
                    {
                        operations.Add(operation);
                    }
                    else if (taggedObject is NXOpen.CAM.NCGroup group)
                    {
                        CollectOperationsFromGroup(group, operations);
                    }
                }
            }

            return operations;
        }

        /// <summary>
        /// Walks depth first in GetMembers order, appending operations and descending into nested
        /// groups. Other member types are ignored.
        /// </summary>
        private static void CollectOperationsFromGroup(NXOpen.CAM.NCGroup group, List<NXOpen.CAM.Operation> operations)
        {
            foreach (NXOpen.CAM.CAMObject member in group.GetMembers())
            {
                if (member is NXOpen.CAM.Operation operation)
                    operations.Add(operation);
                else if (member is NXOpen.CAM.NCGroup childGroup)
                    CollectOperationsFromGroup(childGroup, operations);
            }
        }

        /// <summary>
        /// 逐个生成操作的刀路
        /// </summary>
        private void ApproveToolPaths(List<NXOpen.CAM.Operation> operations)
        {
            // Generates each operation separately, so one failure does not stop the rest. Failures
            // are written only to debug output.
            if (operations == null || operations.Count == 0)
                return;

            NXOpen.CAM.CAMSetup camSetup = NXOpen.Session.GetSession().Parts.Work.CAMSetup;
            foreach (NXOpen.CAM.Operation operation in operations)
            {
                try
                {
                    camSetup.GenerateToolPath(new NXOpen.CAM.CAMObject[] { operation });
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Debug.WriteLine($"批准刀路失败 [{operation.JournalIdentifier}]: {ex.Message}{ex.StackTrace}");
                }
            }
        }

        /// <summary>
        /// 向报告窗口输出计算结果
        /// </summary>
        private void OutputReportToListingWindow(List<ToolCollisionLengthAnalyzer.Result> results, ReportConfig config)
        {
            // Open makes sure the listing window is shown before writing.
            NXOpen.Session session = NXOpen.Session.GetSession();
            NXOpen.ListingWindow lw = session.ListingWindow;
            lw.Open();

            // 写入标题
            lw.WriteLine("报告刀长:");

            // 逐把刀具输出结果
            foreach (ToolCollisionLengthAnalyzer.Result result in results)
            {
                // ReportType picks the sections: Both prints both, and each "Only" value prints
                // its own section.
                bool reportMinToolLength = config.ReportType == ReportTypeEnum.MinToolLengthOnly || config.ReportType == ReportTypeEnum.Both;
                bool reportMinFluteLength = config.ReportType == ReportTypeEnum.MinFluteLengthOnly || config.ReportType == ReportTypeEnum.Both;

                // Lists every operation in the result, comma-separated, by journal identifier. A
                // null tool prints an empty name.
                string operationNames = string.Join(", ", result.Operations.Select(o => o.JournalIdentifier));
                lw.WriteLine("刀具: " + result.Tool?.JournalIdentifier + "  操作: " + operationNames);
                // Non-applicable results print only the header and a note, skipping status and
                // lengths.
                if (!result.IsApplicable)
                {
                    lw.WriteLine("无刀柄和夹持器");
                    lw.WriteLine("");
                    continue;
                }
                lw.WriteLine("状态: " + (result.Passed ? "通过" : "失败") + "  " + result.Information);

                if (reportMinToolLength)
                {
                    // Values at or below 0.001 are printed as none, so a zero or near-zero length
                    // is not reported as a real length.
                    if (result.MinToolLength > 0.001)
                    {
                        lw.WriteLine($"最短刀长: {result.MinToolLength:F3}");
                        // The increase is clamped at zero. For example, minimum 52.5 and collision
                        // limit 50.0 print 2.500, while minimum 48.0 prints 0.000.
                        lw.WriteLine($"碰撞临界刀长: {result.CollisionLimitToolLength:F3}  刀长增加值: {Math.Max(0, result.MinToolLength - result.CollisionLimitToolLength):F3}");
                        lw.WriteLine($"原刀长: {result.OriginalToolLength:F3}  最终刀长: {result.AppliedToolLength:F3}");
                        lw.WriteLine($"最终 Tool Height: {result.AppliedToolHeight:F3}  Shank: {result.ShankLength:F3}  Holder Offset: {result.AppliedHolderOffset:F3}/{result.MaximumHolderOffset:F3}");
                    }
                    else
                        lw.WriteLine("最短刀长: 无");
                }

                if (reportMinFluteLength)
                {
                    // Flute length is reported only when the tool has a shank and a flute value is
                    // available. A missing value is explained by gouges when NumberGouges is above
                    // zero, and by a missing shank-collision limit otherwise.
                    if (!result.HasShank)
                        lw.WriteLine("最短刃长: 无（刀具未定义刀柄段）");
                    else if (!result.FluteLengthAvailable)
                        lw.WriteLine(result.NumberGouges > 0
                            ? "最短刃长: 无（刀具存在过切，无法可靠分离刀柄碰撞）"
                            : "最短刃长: 无（未找到可靠的刀柄碰撞临界值）");
                    else if (result.MinFluteLength > 0.001)
                    {
                        lw.WriteLine($"最短刃长: {result.MinFluteLength:F3}");
                        lw.WriteLine($"原刃长: {result.OriginalFluteLength:F3}  最终刃长: {result.AppliedFluteLength:F3}");
                    }
                    else
                        lw.WriteLine("最短刃长: 无");
                }

                lw.WriteLine("");
            }

            // 写入结尾说明
            lw.WriteLine("------------最短刀长和刃长由 NX GougeCheck 碰撞临界值计算，请核对最终模拟。------------");
        }

        /// <summary>
        /// 将计算结果写回刀具属性
        /// </summary>
        private void WriteBackToAttributes(List<ToolCollisionLengthAnalyzer.Result> results)
        {
            // A visible undo mark wraps the attribute writes for every result, so the user can
            // undo them as one step. DoUpdate then runs the update against that mark.
            NXOpen.Session.UndoMarkId markId = NXOpen.Session.GetSession().SetUndoMark(NXOpen.Session.MarkVisibility.Visible, "最短刀长属性");
            foreach (ToolCollisionLengthAnalyzer.Result result in results)
            {
                ToolCollisionLengthAnalyzer.WriteAttributes(result);
            }

            NXOpen.Session.GetSession().UpdateManager.DoUpdate(markId);
        }
        #endregion

        #region 子类
        /// <summary>
        /// A plain settings snapshot filled by ReadConfigFromDialog. Its gouge, holder, stock and
        /// allowance values are passed to the analyzer and the template, and ReportType controls
        /// the listing sections.
        /// </summary>
        public class ReportConfig
        {
            public ReportTypeEnum ReportType { get; set; }
            public bool ApproveToolPath { get; set; }
            public bool SetSafetyClearance { get; set; }
            public double HolderOffset { get; set; }
            public OffsetTypeEnum HolderOffsetType { get; set; }
            public double ShankOffset { get; set; }
            public OffsetTypeEnum ShankOffsetType { get; set; }
            public double NeckOffset { get; set; }
            public OffsetTypeEnum NeckOffsetType { get; set; }
            public bool GougeCheck { get; set; }
            public bool CheckHolder { get; set; }
            public GalnoZo.Config.GougeCheckStockModeEnum GougeCheckStockMode { get; set; }
            public double GougeCheckStockValue { get; set; }
            public GalnoZo.Config.ToolHolderOffsetModeEnum HolderOffsetMode { get; set; }
            public bool AutomaticModify { get; set; }
            public double MinToolLengthAllowance { get; set; }
            public double MinFluteLengthAllowance { get; set; }
        }

        /// <summary>
        /// Declaration order matters, because enumReport's index is cast directly to this enum.
        /// </summary>
        public enum ReportTypeEnum
        {
            MinToolLengthOnly,
            MinFluteLengthOnly,
            Both
        }

        /// <summary>
        /// Members are reached by casting the enum1, enum2 and enum3 indices, so their order must
        /// match those blocks' items.
        /// </summary>
        public enum OffsetTypeEnum
        {
            FixedValue,
            StockAdd
        }
        #endregion
    }
}
