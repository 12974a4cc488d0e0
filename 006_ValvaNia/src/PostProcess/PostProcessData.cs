/*
 * Prepares one NX part for post-processing and holds the options that control it. InitPart makes
 * the given part both the display part and the work part. It then checks that the part has a CAM
 * setup, enters manufacturing, and reads its program groups into PostPart. After that it settles
 * on a template that fits the part type and the configured direction, copies that template's
 * switches into the properties, and derives ProgramPath. Last, it requires at least one selected
 * program group and calls LoadMachineTemplate to fill Machines. Each failure appends a message to
 * WringInfos and returns false, so callers read WringInfos after a false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils;
using NXOpen;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// 后处理参数
    /// </summary>
    public class PostProcessData
    {
        #region 属性字段
        /// <summary>
        /// 后处理使用的模板
        /// </summary>
        public ProgramBillTemplateConfig Template { get; set; }

        /// <summary>
        /// 后处理设为设备清单
        /// </summary>
        public List<MachineTemplate> Machines { get; set; }

        /// <summary>
        /// 过切检查
        /// </summary>
        public bool GougeCheck { get; set; }

        /// <summary>
        /// 程序打包
        /// </summary>
        public bool Package { get; set; }

        /// <summary>
        /// 后处理完成后删除文件
        /// </summary>
        public bool DeleteFileAfterCompleted { get; set; }

        /// <summary>
        /// 上传
        /// </summary>
        public bool UpLoad { get; set; } = false;

        /// <summary>
        /// 补丁
        /// </summary>
        public bool IsPatch { get; set; }

        /// <summary>
        /// 锁定的补丁
        /// </summary>
        public bool IsLockPatch { get; set; }

        /// <summary>
        /// 电极刀具长度使用XY长度
        /// </summary>
        public bool ElectrodeToolLengthUseDepth { get; set; }

        /// <summary>
        /// 工具碰撞检查
        /// </summary>
        public bool ToolCollisionCheck { get; set; } = true;

        /// <summary>
        /// 车间文档
        /// </summary>
        public bool ShopDocumentation { get; set; } = true;

        /// <summary>
        /// 电极标识
        /// </summary>
        public bool Post { get; set; } = true;

        /// <summary>
        /// 上传图片
        /// </summary>
        public bool UploadImage { get; set; } = true;

        /// <summary>
        /// 自动保存二维码数据
        /// </summary>
        public bool AutoSavePart { get; set; } = true;

        /// <summary>
        /// 一起保存组件
        /// </summary>
        public bool SaveComponentsWithPart { get; set; } = true;

        /// <summary>
        /// 更新
        /// </summary>
        public bool Update { get; set; } = false;

        /// <summary>
        /// 批处理
        /// </summary>
        public bool BatchProcessing { get; set; } = false;

        /// <summary>
        /// 自动检查批处理配置
        /// </summary>
        public bool AutomaticBatchConfigChecks { get; set; }

        /// <summary>
        /// 车间文档导出路径
        /// </summary>
        public string ProgramPath { get; set; }

        /// <summary>
        /// 零件
        /// </summary>
        public PostPart PostPart { get; set; }

        /// <summary>
        /// 原图档状态
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }

        /// <summary>
        /// 最小间距刀路
        /// </summary>
        public bool MinTool { get; set; } = true;

        /// <summary>
        /// 尊重NX中的程序组选择
        /// </summary>
        public bool RespectNxProgramSelection { get; set; } = true;

        /// <summary>
        /// 异常预警信息存储
        /// </summary>
       public List<string> WringInfos { get; set; } = new List<string>();
        #endregion
        
        /// <summary>
        /// 构造方法
        /// </summary>
        public PostProcessData()
        {
            // Machines starts empty and LoadMachineTemplate only appends to it, skipping entries
            // it already holds; InitPart never clears it, so a second InitPart on the same
            // instance keeps the earlier machines.
            Machines = new List<MachineTemplate>();
        }

        /// <summary>
        /// 初始化配置数据
        /// </summary>
        /// <returns></returns>
        public bool InitPart(Part workPart)
        {
            // A non-null part switches on batch mode and the display/work checks below; with null,
            // the current display part is used as it is.
            BatchProcessing = workPart != null;
            SheetProgramTemplateType actualType;

            #region 初始化零件
            // Everything below dereferences Template, so the configured default fills in when the
            // caller set none.
            if (Template == null) Template = ConfigData.Config.DefaultProgramBillTemplate;

            // 如果当前图档不是在NXOpen中打开的，则要先切换到该图档
            Part workPartCurrent = Session.GetSession().Parts.Display;
            // Parts are compared by Tag, and the display is switched only when it is missing or
            // shows a different part.
            if (workPart != null && (workPartCurrent == null || workPartCurrent.Tag != workPart.Tag))
            {
                if (!PubTools.SetDisPlay(workPart))
                {
                    WringInfos.Add("无法将待后处理图档设为显示部件。");
                    return false;
                }
            }

            // 主动拉取当前工作部件，不依赖调用方先执行 SetWork。
            // 批处理场景中，工作部件可能在前续图档处理后仍旧保留，
            // 此处显式切回当前图档，避免后续函数误判为非工作部件后提前退出。
            var workPartNow = Session.GetSession().Parts.Work;
            if (workPart != null && (workPartNow == null || workPartNow.Tag != workPart.Tag))
            {
                if (!PubTools.SetWorkPart(workPart))
                {
                    WringInfos.Add("无法将待后处理图档设为工作部件。");
                    return false;
                }
            }

            // 到这里仍不在当前待处理图档上，再直接阻断。
            workPartCurrent = Session.GetSession().Parts.Display;
            workPartNow = Session.GetSession().Parts.Work;
            if (workPart != null &&
                !(workPartCurrent != null && workPartNow != null &&
                  workPartCurrent.Tag == workPart.Tag && workPartNow.Tag == workPart.Tag))
            {
                WringInfos.Add("后处理图档与当前显示/工作部件不一致，已停止。");
                return false;
            }

            // 检查图档是否含有加工数据
            try
            {
                // With a null argument, workPartCurrent is the session's display part; if there is
                // none, the exception path reports the same not-programmed message.
                if (workPartCurrent.CAMSetup == null)
                {
                    WringInfos.Add(PostProcessRes.The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated);
                    return false;
                }
            }
            catch (Exception)
            {
                WringInfos.Add(PostProcessRes.The_electrode_is_not_programmed_and_the_program_sheet_cannot_be_generated);
                return false;
            }

            // The state dump is written only in batch mode; the Run wrappers below apply in every
            // mode.
            if (BatchProcessing) PostProcessDiagnostics.State("InitPart 图档就绪", workPart);
            // 进入加工模块
            PostProcessDiagnostics.Run("InitPart 进入加工模块", () => NXOpenAPI.ToUG_APP_MANUFACTURING());
            // 创建CAM会话
            PostProcessDiagnostics.Run("InitPart 创建CAM会话", () => Session.GetSession().CreateCamSession());
            // 设置原零件显示
            OriginalPartState = PostProcessDiagnostics.Run("InitPart 捕获原图档状态", () => new OriginalPartStaus());
            // The template's drawing layer is added to the captured state's open layers, so it is
            // handled along with the layers already recorded.
            OriginalPartState.OpenLayers.Add(Template.DrawingLayer);
            
            // 获取图档PartBill属性
            this.PostPart = PostProcessDiagnostics.Run("InitPart 读取程序组", () => new PostPart(workPartCurrent, Template, RespectNxProgramSelection));
            #endregion

            #region 判定实际程序类型
            // 图档带有电极编号，或含有铜公/石墨程序组时，按电极处理
            bool hasCu = false;
            try
            {
                // A non-empty electrode ID marks the part; errors while reading the attribute are
                // swallowed, and the program-group scan below decides instead.
                ElectrodeAttribute electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(workPartCurrent);
                if (electrodeAttribute != null && !string.IsNullOrEmpty(electrodeAttribute.Electorde_ID)) hasCu = true;
            }
            catch (Exception)
            {
            }

            // The first CU or GR group sets hasCu, and the two breaks leave both loops at once.
            if (!hasCu && this.PostPart.PostBills != null && this.PostPart.PostBills.Count > 0)
            {
                foreach (var pb in this.PostPart.PostBills)
                {
                    foreach (var group in pb.GroupPostNXObjects)
                    {
                        if (group.PostBillType == PostBillTypeEnum.CU || group.PostBillType == PostBillTypeEnum.GR)
                        {
                            hasCu = true;
                            break;
                        }
                    }
                    if (hasCu) break;
                }
            }

            actualType = hasCu ? SheetProgramTemplateType.Program : SheetProgramTemplateType.Program;

            // 若当前模板类型与图档实际类型不匹配，则切换到同方向下的对应模板（与工序标识新旧规则一致）
            UnidirectionalProgram dir = ConfigData.Config.DefaultProgramBillDirection;
            // A replacement is looked for when either the program type or the direction differs.
            // The first template matching both is preferred, then the first matching type alone.
            // Example: configs [A(type, other direction), B(type, configured direction)] gives B;
            // with only A present, A is used. If nothing matches, the current template stays.
            if (Template.ProgramType != actualType || Template.ProgramTypeUnidirectional != dir)
            {
                ProgramBillTemplateConfig matched = ConfigData.Config.ProgramBillTemplateConfigs
                                                        .FirstOrDefault(t => t.ProgramType == actualType && t.ProgramTypeUnidirectional == dir) ??
                                                    ConfigData.Config.ProgramBillTemplateConfigs
                                                        .FirstOrDefault(t => t.ProgramType == actualType);
                if (matched != null)
                {
                    Template = matched;
                    GougeCheck = Template.GougeCheck;
                    ToolCollisionCheck = Template.ToolCollisionCheck;
                    Package = Template.Packet;
                    DeleteFileAfterCompleted = Template.DeleteFileAfterCompleted;
                    ElectrodeToolLengthUseDepth = Template.ElectrodeToolLengthUseDepth;
                    MinTool = Template.MinTool;
                    UploadImage = Template.UploadImage;
                    // The program groups are read against the template, so PostPart is rebuilt
                    // once the template changes.
                    this.PostPart = PostProcessDiagnostics.Run("InitPart 按修正模板读取程序组", () => new PostPart(workPartCurrent, Template, RespectNxProgramSelection));
                }
            }
            // 重新读取生效模板的开关（覆盖旧读取结果）
            GougeCheck = Template.GougeCheck;
            ToolCollisionCheck = Template.ToolCollisionCheck;
            Package = Template.Packet;
            DeleteFileAfterCompleted = Template.DeleteFileAfterCompleted;
            ElectrodeToolLengthUseDepth = Template.ElectrodeToolLengthUseDepth;
            MinTool = Template.MinTool;
            UploadImage = Template.UploadImage;

            if (BatchProcessing && actualType == SheetProgramTemplateType.Program)
            {
                // In batch mode, ResId is replaced by what the template's regex extracts from it;
                // an empty extraction keeps the old ResId.
                string newId = PropertyTool.GetIdByRegex(this.PostPart.ResId, Template.StillExpressionForPartNumber);
                if (!string.IsNullOrEmpty(newId)) this.PostPart.ResId = newId;
            }
            #endregion

            #region 程序输出地址
            // There are three sources, in priority order: the local processing path, falling back
            // to CommonApplicationData\NcProgram when it is empty; the template's other export
            // path; and the configured export folder resolved against the part file. When
            // subfolders are on, ResId is appended as the last segment, e.g. root plus ResId "E01"
            // gives root\E01.
            bool createSubfolders = Template?.CreatePostSubfolders ?? true;
            if (Template != null && Template.LocalPostProcessing)
            {
                string localRoot = Template.LocalPostProcessingPath;
                if (string.IsNullOrEmpty(localRoot))
                    localRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "NcProgram");
                ProgramPath = createSubfolders ? Path.Combine(localRoot, this.PostPart.ResId) : localRoot;
            }
            else if (!string.IsNullOrEmpty(Template.NCProgramExportOtherPath))
            {
                ProgramPath = createSubfolders ? Path.Combine(Template.NCProgramExportOtherPath, this.PostPart.ResId) : Template.NCProgramExportOtherPath;
            }
            else
            {
                if (createSubfolders)
                {
                    // The path is built from the part file's full path, the configured NC export
                    // folder name, and ResId as a further segment.
                    ProgramPath = PubTools.GetFileFullNameByReferenceFile(workPartCurrent.FullPath, new string[]
                    { ConfigData.Config.ElectrodeExportNcProgramFolder, this.PostPart.ResId });
                }
                else
                {
                    ProgramPath = PubTools.GetFileFullNameByReferenceFile(workPartCurrent.FullPath, new string[]
                    { ConfigData.Config.ElectrodeExportNcProgramFolder});
                }
            }
            #endregion

            #region 检查程序组名称是否一致
            // ProgramPath is already set even when this check fails, so it may hold a value after
            // a false return.
            bool isSelected = false;
            foreach (var postBill in this.PostPart.PostBills)
            {
                // 检查是否有选中的程序组
                if (postBill.Selected) { isSelected = true; break; }
            }

            // When no program group is selected, nothing would be posted, and the run stops here
            // with the group-name message.
            if (!isSelected)
            {
                WringInfos.Add(PostProcessRes.The_names_of_the_electrode_program_groups_are_inconsistent_and_the_program_sheet_cannot_be_generated);
                return false;
            }
            #endregion

            #region 获取相关参数

            // 保存零件
            AutoSavePart = Template?.AutoSavePart ?? true;

            // Machines are loaded last because they depend on PostPart's attributes, its electrode
            // flag and its groups.
            LoadMachineTemplate();

            #endregion

            return true;
        }

        /// <summary>
        /// 初始化设备清单
        /// </summary>
        private void LoadMachineTemplate()
        {
            // Machines are filled in two passes that share the duplicate check. The first pass
            // takes the names in Postprocess_Name and matches each against Name or PostName,
            // keeping only machines whose type flags fit the part's material. The second pass adds
            // every machine flagged for each program type the part contains.
            var machineList = ConfigData.Config.MachineTemplates;
            List<MachineTemplate> machines = null;
            if (!string.IsNullOrEmpty(((ElectrodeAttribute)PostPart.ProgramAttribute).Postprocess_Name))
            {
                // Empty entries are dropped, so "M1,,M2" yields M1 and M2; names are compared
                // exactly, without trimming.
                var postNames =
                    ((ElectrodeAttribute)PostPart.ProgramAttribute).Postprocess_Name.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                                                .ToList();
                foreach (var item in postNames)
                {
                    machines = machineList.Where(t => t.Name == item || t.PostName == item).ToList();
                    foreach (var mac in machines)
                    {
                        // 类型匹配过滤（石墨/铜/钢）
                        if (!IsMachineMatchPartType(mac)) continue;
                        if (!Machines.Contains(mac)) Machines.Add(mac);
                    }
                }
            }

            // 按实际程序类型补全设备清单（确保石墨件绑定石墨清单）
            List<PostBillTypeEnum> partTypes = new List<PostBillTypeEnum>();
            // Electrode parts contribute the distinct types of their program groups; any other
            // part counts as Steel only.
            if (PostPart.IsElectorde)
            {
                foreach (var bill in PostPart.PostBills)
                {
                    foreach (var group in bill.GroupPostNXObjects)
                    {
                        if (!partTypes.Contains(group.PostBillType))
                            partTypes.Add(group.PostBillType);
                    }
                }
            }
            else
            {
                partTypes.Add(PostBillTypeEnum.Steel);
            }

            foreach (var pt in partTypes)
            {
                switch (pt)
                {
                    case PostBillTypeEnum.Steel:
                        machines = machineList.Where(t => t.IsSteel).ToList();
                        break;

                    case PostBillTypeEnum.CU:
                        machines = machineList.Where(t => t.IsCopper).ToList();
                        break;

                    case PostBillTypeEnum.GR:
                        machines = machineList.Where(t => t.IsGraphite).ToList();
                        break;
                }

                if (machines != null && machines.Count != 0)
                {
                    foreach (var mac in machines)
                    {
                        if (!Machines.Contains(mac)) Machines.Add(mac);
                    }
                }
            }
        }

        /// <summary>
        /// 设备清单适用类型：石墨/铜/钢件
        /// 石墨件 → IsGraphite；铜公件 → IsCopper；钢件/通用 → IsSteel
        /// </summary>
        private bool IsMachineMatchPartType(MachineTemplate machine)
        {
            // Without a PostPart there is nothing to judge by, so every machine passes.
            if (PostPart == null) return true;

            // Non-electrode parts accept only machines flagged for steel.
            if (!PostPart.IsElectorde) return machine.IsSteel;

            bool hasGraphite = false;
            ProgramBillAttribute attr = PostPart.ProgramAttribute;
            if (attr != null)
            {
                // The part counts as graphite if any of the rough, semi-finish or fine material
                // fields contains "GR" or "石墨", and as copper otherwise. Example: rough "CU" with
                // fine "GR5" is graphite, so IsGraphite decides. Contains is case-sensitive, so
                // "gr" does not match.
                string[] materials = new string[]
                {
                    ((ElectrodeAttribute)attr).Rough_Materials,
                    ((ElectrodeAttribute)attr).Semi_Finish_Materials,
                    ((ElectrodeAttribute)attr).Fine_Materials
                };
                foreach (string m in materials)
                {
                    if (string.IsNullOrEmpty(m)) continue;
                    if (m.Contains("GR") || m.Contains("石墨"))
                    {
                        hasGraphite = true;
                        break;
                    }
                }
            }

            if (hasGraphite) return machine.IsGraphite;
            return machine.IsCopper;
        }
    }
}
