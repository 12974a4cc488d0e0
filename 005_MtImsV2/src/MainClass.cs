  /*
   * Startup prepares WinForms and NX resources, binds menu action names to static callbacks in
   * InitMenuAction, hooks part events and reads the server configuration. Most callbacks hand off
   * to a Main-style method elsewhere and return Continue. The programming and quick-grouping
   * entries log exceptions, and most of them also show them, instead of letting them reach NX.
   * Several electrode callbacks form a configurable chain: CheckAndRunNext reads the successor
   * from the system config and calls it through _functionMap. Static state shared across calls
   * guards it: a set of active ids, a depth counter and a cancel flag. The wizard action edits the
   * config and saves it on OK.
   */
  using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using NXOpen;
using NXOpen.MenuBar;
using NXOpen.UF;
using GalnoZo;
using ValvaNia;
using NXOpen.Utilities;
using GalnoZo.CAM;
using DormeTia;
using ValvaNia.Utils;
using PelvaLio;

namespace MtImsV2
{
    /// <summary>
    /// Every member is static, so the chain state and _functionMap below are shared by all
    /// callbacks for the whole NX session rather than kept per menu click.
    /// </summary>
    public class MainClass
    {
        /// <summary>
        /// Created once during type initialization; it is used only to ask which NX application
        /// module is active, in ConfigureContextMenu and CheckAndRunNext.
        /// </summary>
        private static UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Bound to the action name Mt_Test_A; it passes the event on unchanged and returns what
        /// Mt_Batch_Quick_Program_Grouping returns, which is always Continue, so both action names
        /// run the same batch grouping.
        /// </summary>
        public static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Test_A(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            return Mt_Batch_Quick_Program_Grouping(menu);
        }
        /// <summary>
        /// Runs the batch quick grouping and contains any exception it throws: the error is written
        /// through WriteHostException, then shown in an NX error box, and Continue is still
        /// returned so the exception never leaves the callback.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Batch_Quick_Program_Grouping(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            try
            {
                ValvaNia.CAM.QuickProgramGroupingBatch.Main();
            }
            catch (Exception ex)
            {
                // Logging and showing each sit in their own try with an empty catch, so a failure
                // while logging does not prevent the message box, and a failure in either is
                // dropped instead of replacing the original exception.
                try
                {
                    ValvaNia.CAM.ElectrodeProgramV2.WriteHostException(
                        "测试A批量快速分组入口异常", ex);
                }
                catch (Exception)
                {
                }

                try
                {
                    // The box takes its title from QuickProgramGroupingBatch.Title and shows only
                    // ex.Message; the programming entries further down also append the stack
                    // trace.
                    NXOpen.UI.GetUI().NXMessageBox.Show(
                        ValvaNia.CAM.QuickProgramGroupingBatch.Title,
                        NXOpen.NXMessageBox.DialogType.Error,
                        ex.Message);
                }
                catch (Exception)
                {
                }
            }

            return MenuBarManager.CallbackStatus.Continue;
        }
        //原始的快速分组
        public static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Test_B(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            return Mt_Quick_Program_Grouping(menu);
        }
        /// <summary>
        /// Same containment as the batch entry, except that a failure is only logged: the user sees
        /// no message box when QuickProgramGrouping.Main throws.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Quick_Program_Grouping(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            try
            {
                ValvaNia.CAM.QuickProgramGrouping.Main();
            }
            catch (Exception ex)
            {
                try
                {
                    ValvaNia.CAM.ElectrodeProgramV2.WriteHostException(
                        "测试B快速分组入口异常", ex);
                }
                catch (Exception)
                {
                }
            }
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// Unlike the grouping and programming entries, this one has no try/catch, so an exception
        /// from the export dialog passes straight to the NX menu dispatcher; most forwarders below
        /// follow this plain pattern.
        /// </summary>
        public static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_ExportOBJ(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.Export.ExportOBJDialog.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// NX calls Startup when the library is loaded at session start. WinForms settings come
        /// first, before any window exists, and menu actions are bound before the part handlers are
        /// hooked. The crash log is installed right after the menus. Any exception from these steps
        /// lands in the catch below, so the later steps in the try are skipped after a failure.
        /// </summary>
        public static Int32 Startup()
        {
            try
            {
                // Times only the steps up to the handler registration; assigning the server
                // entrance and reading the server config happen after Stop and are not included in
                // the logged figure.
                System.Diagnostics.Stopwatch startWatch = System.Diagnostics.Stopwatch.StartNew();
                // EnableVisualStyles and SetCompatibleTextRenderingDefault apply process-wide and
                // must run before the first WinForms window is created;
                // SetCompatibleTextRenderingDefault throws InvalidOperationException once a window
                // exists, which would end up in the catch below.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                // The same NxInit.Init(true) call is repeated on demand by
                // Mt_Reset_Resource_Files; here it runs before any menu callback can be invoked,
                // since the actions are bound only on the next line.
                NxInit.Init(true);
                // Binds each action name to its callback and fills _functionMap; outside a
                // debugger it also runs the update check, so that check happens during startup
                // too.
                InitMenuAction();

                // 外挂启动先安装全局异常兜底，避免后续 NX 菜单调用在异常时直接拖垮 NX
                try { ValvaNia.CAM.ElectrodeProgramV2.InitializeCrashLog("外挂启动"); } catch (Exception) { }

                // OnPartOpened is called for each part opened in the session and PartSavedHandler
                // for each save; both are hooked only after the menus are bound.
                Session.GetSession().Parts.AddPartOpenedHandler(OnPartOpened);
                Session.GetSession().Parts.AddPartSavedHandler(PartSavedHandler);
                startWatch.Stop();
                // Writes the same elapsed milliseconds to the NX log twice, once in English and
                // once in Chinese; a run of 850 ms, for example, gives both lines the number 850.
                ValvaNia.Utils.PubTools.WriteNXLog(string.Format("The Pritarix startup time is {0} milliseconds;", startWatch.ElapsedMilliseconds));
                ValvaNia.Utils.PubTools.WriteNXLog(string.Format("模士登外挂启动时间{0}毫秒;", startWatch.ElapsedMilliseconds));
                // Set after the timing stops; ServerEntrance is a static member, so every later
                // user of the server reads this one value.
                GalnoZo.Server.Server.ServerEntrance = DorlaRen.MainClass.GetServer();
                //读取系统配置文件
                ValvaNia.Utils.LanrelorUpdateClass.ReadServerSystemConfig();
                // Returns 0 whether startup succeeds or fails; NX gets no error code from this
                // method.
                return 0;
            }
            catch (Exception ex)
            {
                // A failure is reported only through this box, which shows the message followed by
                // the stack trace. The steps after the failing one are not run, so menus may be
                // bound while the part handlers are not.
                UI.GetUI().NXMessageBox.Show("Startup", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return 0;
            }
        }
        public static void PartSavedHandler(NXOpen.BasePart part)
        {
        }
        /// <summary>
        /// Runs for every opened part. Its work depends on two switches, the local
        /// openAssociatedParts and the OpenAssociatedComponents config flag, plus the part having
        /// an assembly with a root component; only then are the children examined.
        /// </summary>
        private static void OnPartOpened(NXOpen.BasePart part)
        {
            // The empty catch swallows every exception, so an error while reading component
            // properties or opening a file never surfaces during the part open in NX.
            try
            {
                //是否打开关联部件
                bool openAssociatedParts = false;
                if (openAssociatedParts)
                {
                    //打开部件时，检查部件是否有关联部件
                    if (GalnoZo.Config.ConfigData.Config.OpenAssociatedComponents && part.ComponentAssembly != null && part.ComponentAssembly.RootComponent != null)
                    {
                        // GetChildren returns only the root's direct children, so associated parts
                        // nested deeper in the assembly are not examined.
                        NXOpen.Assemblies.Component[] children = part.ComponentAssembly.RootComponent.GetChildren();
                        foreach (var child in children)
                        {
                            DormeTia.DesignComponent designComponent = new DormeTia.DesignComponent();
                            // designComponent starts as a fresh object for each child and is
                            // filled from that child's properties; Object_Type and Project_Path
                            // are read from it afterwards.
                            ValvaNia.Utils.PropertyTool.ReadPropertyToObject(designComponent, child);
                            // A child qualifies only when it is marked Associated_Part and has a
                            // non-empty Project_Path; every other child is skipped.
                            if (designComponent.Object_Type == ObjectTypeEnum.Associated_Part && !string.IsNullOrEmpty(designComponent.Project_Path))
                            {
                                //检查部件是否已经打开
                                foreach (NXOpen.Part item in NXOpen.Session.GetSession().Parts)
                                {
                                    // Plain string equality is used, so the same file spelled with
                                    // different letter case or separators counts as not loaded.
                                    if (item.FullPath == designComponent.Project_Path)
                                    {
                                        // Finding one already-loaded path returns from the whole
                                        // handler, so the remaining children of the root are not
                                        // examined for this opened part.
                                        return;
                                    }
                                }
                                PartLoadStatus partLoadStatus;
                                NXOpen.Session.GetSession().Parts.OpenBase(designComponent.Project_Path, out partLoadStatus);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs once from Startup. Action names are strings that NX looks up when a menu button is
        /// pressed, so each name here must match the action name in the menu definition exactly.
        /// The map and bridge set at the end feed the function chain.
        /// </summary>
        private static void InitMenuAction()
        {
            UI ui = UI.GetUI();
            
            // AddMenuAction pairs each action name with a delegate to the static method of the
            // same name; only Mt_Edit_Electrode_Information below departs from that naming.
            ui.MenuBarManager.AddMenuAction("Mt_Init_Electrode_Project", Mt_Init_Electrode_Project);
            ui.MenuBarManager.AddMenuAction("Mt_Mould_Init", Mt_Mould_Init);
            ui.MenuBarManager.AddMenuAction("Mt_Create_Part_Assembly", Mt_Create_Part_Assembly);
            ui.MenuBarManager.AddMenuAction("Mt_Part_Property", Mt_Part_Property);
            ui.MenuBarManager.AddMenuAction("Mt_Part_List", Mt_Part_List);
            ui.MenuBarManager.AddMenuAction("Mt_Part_Drawing", Mt_Part_Drawing);
            ui.MenuBarManager.AddMenuAction("Mt_Part_Hole_List", Mt_Part_Hole_List);
            ui.MenuBarManager.AddMenuAction("Mt_Hanging_Desk", Mt_Hanging_Desk);
            ui.MenuBarManager.AddMenuAction("Mt_Part_Naming", Mt_Part_Naming);
            ui.MenuBarManager.AddMenuAction("Mt_Drawing_Coordinates", Mt_Drawing_Coordinates);
            ui.MenuBarManager.AddMenuAction("Mt_Create_Electrode_Assembly", Mt_Create_Electrode_Assembly);
            ui.MenuBarManager.AddMenuAction("Mt_Component_Manager", Mt_Component_Manager);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Create_Component", Mt_Electrode_Create_Component);
            ui.MenuBarManager.AddMenuAction("Mt_Program_Create_Component", Mt_Program_Create_Component);
            ui.MenuBarManager.AddMenuAction("Mt_Rib_Strengthen_Top", Mt_Rib_Strengthen_Top);
            ui.MenuBarManager.AddMenuAction("Mt_Side_Reinforcement", Mt_Side_Reinforcement);
            ui.MenuBarManager.AddMenuAction("Mt_Create_Electrode_Body", Mt_Create_Electrode_Body);
            ui.MenuBarManager.AddMenuAction("Mt_Create_Electrode_Cylinder", Mt_Create_Electrode_Cylinder);
            ui.MenuBarManager.AddMenuAction("Mt_Plane_Split_Body", Mt_Plane_Split_Body);
            ui.MenuBarManager.AddMenuAction("Mt_Point_Split_Body", Mt_Point_Split_Body);
            ui.MenuBarManager.AddMenuAction("Mt_Three_Point_Split_Body", Mt_Three_Point_Split_Body);
            ui.MenuBarManager.AddMenuAction("Mt_Line_Split_Body", Mt_Line_Split_Body);
            ui.MenuBarManager.AddMenuAction("Mt_Rectangular_Split_Body", Mt_Rectangular_Split_Body);

            ui.MenuBarManager.AddMenuAction("Mt_Hole_Bottom_Avoiding", Mt_Hole_Bottom_Avoiding);
            ui.MenuBarManager.AddMenuAction("Mt_Top_Face_Replace_Plane", Mt_Top_Face_Replace_Plane);

            
            ui.MenuBarManager.AddMenuAction("Mt_Flatten_The_Curve", Mt_Flatten_The_Curve);

            ui.MenuBarManager.AddMenuAction("Mt_Fast_Remove_Params", Mt_Fast_Remove_Params);
            
         

            
            ui.MenuBarManager.AddMenuAction("Mt_Delete_Body_Attributes", Mt_Delete_Body_Attributes);
            ui.MenuBarManager.AddMenuAction("Mt_Delete_Face_Attributes", Mt_Delete_Face_Attributes);

            ui.MenuBarManager.AddMenuAction("Mt_ExportOBJ", Mt_ExportOBJ);
            ui.MenuBarManager.AddMenuAction("Mt_Importer_To_Part", Mt_Importer_To_Part);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Design_Tools", Mt_Electrode_Design_Tools);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Create_Base", Mt_Electrode_Create_Base);


            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Non_Standard", Mt_Electrode_Non_Standard);
            ui.MenuBarManager.AddMenuAction("Mt_Edit_Electrode_Non_Standard", Mt_Edit_Electrode_Non_Standard);

            ui.MenuBarManager.AddMenuAction("Mt_Multi_Body_Electrode", Mt_Multi_Body_Electrode);
            ui.MenuBarManager.AddMenuAction("Mt_From_Other", Mt_From_Other);
            ui.MenuBarManager.AddMenuAction("Mt_To_Other", Mt_To_Other);

            ui.MenuBarManager.AddMenuAction("Mt_To_Other_Prt_Files", Mt_To_Other_Prt_Files);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Rename", Mt_Electrode_Rename);
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Modify_Electrode_Number", Mt_Batch_Modify_Electrode_Number);

            ui.MenuBarManager.AddMenuAction("Mt_Mirror_Electrode", Mt_Mirror_Electrode);
            ui.MenuBarManager.AddMenuAction("Mt_Combined_Electrode", Mt_Combined_Electrode);

            ui.MenuBarManager.AddMenuAction("Mt_Edit_Electrode_EDM_Direction", Mt_Edit_Electrode_EDM_Direction);
            ui.MenuBarManager.AddMenuAction("Mt_Delete_Electrode_Base", Mt_Delete_Electrode_Base);
            ui.MenuBarManager.AddMenuAction("Mt_Multi_Body_Work_Position", Mt_Multi_Body_Work_Position);

            ui.MenuBarManager.AddMenuAction("Mt_Delete_Carve_Characters", Mt_Delete_Carve_Characters);
            ui.MenuBarManager.AddMenuAction("Mt_Quick_Carve_Characters", Mt_Quick_Carve_Characters);
            ui.MenuBarManager.AddMenuAction("Mt_Delete_Electrode_Property", Mt_Delete_Electrode_Property);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Contact_Surface_Analyze", Mt_Electrode_Contact_Surface_Analyze);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Matrix_Check", Mt_Electrode_Matrix_Check);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Drawing", Mt_Electrode_Drawing);

            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Export", Mt_Electrode_Export);

            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Export_PDF", Mt_Electrode_Export_PDF);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Only_Update_PDF", Mt_Electrode_Only_Update_PDF);
            ui.MenuBarManager.AddMenuAction("Mt_Part_Symmetry_Check_Point", Mt_Part_Symmetry_Check_Point);
            ui.MenuBarManager.AddMenuAction("Mt_Part_Relocation", Mt_Part_Relocation);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Material", Mt_Electrode_Material);

            ui.MenuBarManager.AddMenuAction("Mt_Electrode_List", Mt_Electrode_List);
            ui.MenuBarManager.AddMenuAction("Mt_Electrode_Check_Data", Mt_Electrode_Check_Data);
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Check_Point", Mt_Batch_Check_Point);
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Measurement_Result", Mt_Batch_Measurement_Result);
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Post_Process", Mt_Batch_Post_Process);
            // The action Mt_Edit_Electrode_Information is served by Edit_Electrode_Information,
            // whose method name lacks the Mt_ prefix.
            ui.MenuBarManager.AddMenuAction("Mt_Edit_Electrode_Information", Edit_Electrode_Information);

            ui.MenuBarManager.AddMenuAction("Mt_System_Config", Mt_System_Config);
            ui.MenuBarManager.AddMenuAction("Mt_Lanrelor_Wizard_Config", Mt_Lanrelor_Wizard_Config);
            ui.MenuBarManager.AddMenuAction("Mt_About_Ims", Mt_About_Ims);
            ui.MenuBarManager.AddMenuAction("Mt_Update_Lanrelor", Mt_Update_Lanrelor);
            ui.MenuBarManager.AddMenuAction("Mt_Open_Custom_Path", Mt_Open_Custom_Path);
            ui.MenuBarManager.AddMenuAction("Mt_Open_Work_Path", Mt_Open_Work_Path);
            ui.MenuBarManager.AddMenuAction("Mt_Reset_Resource_Files", Mt_Reset_Resource_Files);
            ui.MenuBarManager.AddMenuAction("Mt_Language_Config", Mt_Language_Config);
            ui.MenuBarManager.AddMenuAction("Mt_Drawing_Template", Mt_Drawing_Template);
            ui.MenuBarManager.AddMenuAction("Mt_ConfigurationPreset", Mt_ConfigurationPreset);
            ui.MenuBarManager.AddMenuAction("Mt_Analysis", Mt_Analysis);
            ui.MenuBarManager.AddMenuAction("Mt_Lanrelor_Program", Mt_Lanrelor_Program);
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Lanrelor_Program", Mt_Batch_Lanrelor_Program);
            ui.MenuBarManager.AddMenuAction("Mt_Program_Remark", Mt_Program_Remark);
            ui.MenuBarManager.AddMenuAction("Mt_Report_Min_Tool_Length", Mt_Report_Min_Tool_Length);
            ui.MenuBarManager.AddMenuAction("Mt_Post_Process", Mt_Post_Process);
            ui.MenuBarManager.AddMenuAction("Mt_Upload_Program_PDF", Mt_Upload_Program_PDF);

            
            ui.MenuBarManager.AddMenuAction("Mt_Set_Face_Translucency", Mt_Set_Face_Translucency);
            ui.MenuBarManager.AddMenuAction("Mt_Face_Color", Mt_Face_Color);
            ui.MenuBarManager.AddMenuAction("Mt_Tool_Library", Mt_Tool_Library);
            ui.MenuBarManager.AddMenuAction("Mt_Cam_New_Tool", Mt_Cam_New_Tool);
            ui.MenuBarManager.AddMenuAction("Mt_Holder_Library", Mt_Holder_Library);

            ui.MenuBarManager.AddMenuAction("Mt_Operation_Application", Mt_Operation_Application);
            ui.MenuBarManager.AddMenuAction("Mt_Manufacturing_Scenario", Mt_Manufacturing_Scenario);
            ui.MenuBarManager.AddMenuAction("Mt_Manufacturing_Scheme", Mt_Manufacturing_Scheme);
            ui.MenuBarManager.AddMenuAction("Mt_Set_Wcs", Mt_Set_Wcs);

            ui.MenuBarManager.AddMenuAction("Mt_Fast_NonStandard", Mt_Fast_NonStandard);
            ui.MenuBarManager.AddMenuAction("Mt_Label_Position_Designer", Mt_Label_Position_Designer);

            // Registers ConfigureContextMenu so NX calls it while building a context menu; the two
            // strings are passed as they stand.
            ui.MenuBarManager.RegisterConfigureContextMenuCallback("Lanrelor", "MT_Right_menu", new MenuBarManager.ConfigureContextMenu(ConfigureContextMenu));
            // Test A and the batch grouping are bound under two names that reach the same work, as
            // are Test B and the single-part grouping below.
            ui.MenuBarManager.AddMenuAction("Mt_Test_A", Mt_Test_A);
            ui.MenuBarManager.AddMenuAction("Mt_Test_B", Mt_Test_B);
            ui.MenuBarManager.AddMenuAction("Mt_Quick_Program_Grouping", Mt_Quick_Program_Grouping);
            ui.MenuBarManager.AddMenuAction("Mt_Batch_Quick_Program_Grouping", Mt_Batch_Quick_Program_Grouping);


            // 初始化函数映射，用于函数自动执行链
            _functionMap["Mt_Electrode_Material"] = Mt_Electrode_Material;
            // Every value of FunctionChainNextEnum but None needs a matching entry here.
            _functionMap["Mt_Electrode_Drawing"] = Mt_Electrode_Drawing;
            // Keys are matched against the ToString of the configured successor value, so each key
            // must spell the enum member's name exactly; a configured successor with no key makes
            // the lookup in CheckAndRunNext throw KeyNotFoundException. The indexer form
            // overwrites rather than throws if a key is set twice.
            _functionMap["Mt_Electrode_Export"] = Mt_Electrode_Export;
            _functionMap["Mt_Electrode_Check_Data"] = Mt_Electrode_Check_Data;
            _functionMap["Mt_Batch_Check_Point"] = Mt_Batch_Check_Point;
            _functionMap["Mt_Batch_Measurement_Result"] = Mt_Batch_Measurement_Result;
            _functionMap["Mt_Electrode_Matrix_Check"] = Mt_Electrode_Matrix_Check;
            _functionMap["Mt_Electrode_Contact_Surface_Analyze"] = Mt_Electrode_Contact_Surface_Analyze;
            _functionMap["Mt_Batch_Post_Process"] = Mt_Batch_Post_Process;

            if (!System.Diagnostics.Debugger.IsAttached)
            {
                LanrelorUpdateClass.Main(System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            }

            // 设置外挂状态共享桥的取消执行链回调，供程序引擎代码调用
            ValvaNia.Utils.FunctionChainBridge.OnCancelFunctionChain = CancelFunctionChain;
        }

        /// <summary>
        /// This forwarder and most below call one entry point in another library and return
        /// Continue, so NX carries on with its own handling of the button press.
        /// </summary>
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Manufacturing_Scheme(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.CAM.ManufacturingSchemeEntrance.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Manufacturing_Scenario(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.CAM.ManufacturingScenarioEntrance.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Operation_Application(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.CAM.OperationApplicationDialog.SelectOperationApplications(true);
            return MenuBarManager.CallbackStatus.Continue;
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Mirror_Electrode(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.ElectrodeBatch.BatchEntrance.MirrorElectrodeMain();
            return MenuBarManager.CallbackStatus.Continue;
        }
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Combined_Electrode(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.CombinedElectrode.CombinedElectrode.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Batch_Modify_Electrode_Number(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.ElectrodeBatch.BatchEntrance.BatchModifyElectrodeNumberMain();
            return MenuBarManager.CallbackStatus.Continue;
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Drawing_Template(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.Config.DrawingTemplateEntrance.main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Electrode_Rename(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.ElectrodeBatch.BatchEntrance.ElectrodeRenameMain();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        /// Export.Main(true) here and Export.Main(false) in Mt_Electrode_Export share one exporter
        /// and differ only in the flag. This id has no case in GetNextFunctionId, so the chain call
        /// ends without a successor. It skips the flag reset the batch entries do, so a pending
        /// cancel is consumed by CheckAndRunNext, which also resets depth and the active set.
        /// </summary>
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Electrode_Export_PDF(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.ElectrodeDrawing.Export.Main(true);

            // 检查并执行自动函数链
            return CheckAndRunNext("Mt_Electrode_Export_PDF", buttonEvent);
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Electrode_Only_Update_PDF(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.ElectrodeDrawing.ElectrodeOnlyUpdatePdf.Main();

            return MenuBarManager.CallbackStatus.Continue;
        }
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Part_Symmetry_Check_Point(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.PartCheckPoint.PartSymmetryCheckPoint.MainSymmetry();

            return MenuBarManager.CallbackStatus.Continue;
        }
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Part_Relocation(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.PartRelocation.PartRelocationManage.PartRelocation();

            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// Clearing _cancelChainFlag first discards a cancel left from an earlier run. If
        /// BatchPostProcess.Main asks for a cancel, CheckCancelChainFlag clears it and returns
        /// true, so no successor starts. This id has a _functionMap entry but no case in
        /// GetNextFunctionId, so it can be reached by a chain but never continues one.
        /// </summary>
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Batch_Post_Process(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            _cancelChainFlag = false;
            ValvaNia.ElectrodeInfo.BatchPostProcess.Main();
            if (CheckCancelChainFlag()) return MenuBarManager.CallbackStatus.Continue;
            // buttonEvent is null when this callback was itself started by the chain; it is only
            // passed on, never read.
            return CheckAndRunNext("Mt_Batch_Post_Process", buttonEvent);
        }

        /// <summary>
        /// Same reset, run, cancel check, then chain sequence as Mt_Batch_Post_Process; here the
        /// successor is looked up through NextAfterBatchCheckPoint.
        /// </summary>
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Batch_Check_Point(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            _cancelChainFlag = false;
            ValvaNia.ElectrodeInfo.BatchCheckPoint.Main();
            if (CheckCancelChainFlag()) return MenuBarManager.CallbackStatus.Continue;
            return CheckAndRunNext("Mt_Batch_Check_Point", buttonEvent);
        }

        /// <summary>
        /// Follows the same sequence, with its successor read from NextAfterBatchMeasurement.
        /// </summary>
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Batch_Measurement_Result(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            _cancelChainFlag = false;
            ValvaNia.ElectrodeInfo.BatchMeasurementResult.Main();
            if (CheckCancelChainFlag()) return MenuBarManager.CallbackStatus.Continue;
            return CheckAndRunNext("Mt_Batch_Measurement_Result", buttonEvent);
        }

        /// <summary>
        /// Starts the chain without clearing _cancelChainFlag or checking it after Main;
        /// CheckAndRunNext itself honours a pending cancel, so a cancel set during
        /// ElectrodeMaterialList.Main stops the successor there. The successor comes from
        /// NextAfterElectrodeMaterial.
        /// </summary>
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Electrode_Material(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.ElectrodeInfo.ElectrodeMaterialList.Main();

            // 检查并执行自动函数链
            return CheckAndRunNext("Mt_Electrode_Material", buttonEvent);
        }

        /// <summary>
        /// The successor comes from NextAfterElectrodeExport. A cancel raised during Export.Main is
        /// consumed by CheckCancelChainFlag, so CheckAndRunNext is not reached at all.
        /// </summary>
        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Electrode_Export(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            _cancelChainFlag = false; // 重置取消函数链标志，允许正常自动执行链
            ValvaNia.ElectrodeDrawing.Export.Main(false);
            if (CheckCancelChainFlag()) return MenuBarManager.CallbackStatus.Continue;
            return CheckAndRunNext("Mt_Electrode_Export", buttonEvent);
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Set_Wcs(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.SetWcs.SetWcs.SetWcsMain();
            return MenuBarManager.CallbackStatus.Continue;
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Holder_Library(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.CAM.HolderLibrary.GetHolder();
            return MenuBarManager.CallbackStatus.Continue;
        }


        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Tool_Library(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.CAM.ToolLibraryEntrance.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        private static NXOpen.MenuBar.MenuBarManager.CallbackStatus Mt_Cam_New_Tool(NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            ValvaNia.CreateCamTools.CreateNegativeToolManage.CreateTools();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// Repeats the startup call NxInit.Init(true) and then confirms with an "OK" box; if Init
        /// throws, the box is not shown and the exception leaves the callback.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Reset_Resource_Files(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            NxInit.Init(true);
            UI.GetUI().NXMessageBox.Show("Prompt", NXMessageBox.DialogType.Information, "OK");
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_System_Config(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            GalnoZo.Config.ConfigMain.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Language_Config(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            PelvaLio.LanguageConfig.NxLanguageConfigForm.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// ShowDialog keeps the about box modal, so the callback returns only after it is closed.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_About_Ims(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            AboutBox aboutBox = new AboutBox();
            aboutBox.ShowDialog();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// A new LanrelorUpdateClass instance runs UpdateSystem; this is separate from the static
        /// LanrelorUpdateClass.Main check that InitMenuAction runs at startup.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Update_Lanrelor(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.Utils.LanrelorUpdateClass updateClass = new ValvaNia.Utils.LanrelorUpdateClass();
            updateClass.UpdateSystem();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Init_Electrode_Project(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeInitialize.ElectrodeProjectInitialize.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        public static MenuBarManager.CallbackStatus Mt_Mould_Init(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.MouldDesign.MouldVarManage.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        public static MenuBarManager.CallbackStatus Mt_Create_Part_Assembly(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeAssembly.PartAssemblyManage.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Part_Property(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.MouldDesign.PartPropertyManage.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Part_List(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.MouldDesign.PartListManage.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Part_Drawing(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.MouldDesign.PartDrawingManage.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Part_Hole_List(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.MouldDesign.DrawingHoleListManage.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Hanging_Desk(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.MouldDesign.HangingDeskManage.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        public static MenuBarManager.CallbackStatus Mt_Part_Naming(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeInputOut.PartBodyNaming.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Drawing_Coordinates(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeInputOut.CoordinateManagement.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        public static MenuBarManager.CallbackStatus Mt_Label_Position_Designer(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.LabelPositionDesigner.LabelPositionDesignerDialog.ShowDialog();
            return MenuBarManager.CallbackStatus.Continue;
        }
        

        public static MenuBarManager.CallbackStatus Mt_Create_Electrode_Assembly(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeAssembly.CreateElectrodeAssembly.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Component_Manager(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeAssembly.ComponentManager.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Electrode_Create_Component(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            // The electrode and program component actions share CreateComponent.Main and differ
            // only in the flag: true here, false in Mt_Program_Create_Component.
            ValvaNia.ElectrodeAssembly.CreateComponent.Main(true);
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Program_Create_Component(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeAssembly.CreateComponent.Main(false);
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// Takes part in the chain like Mt_Electrode_Export, with the successor read from
        /// NextAfterElectrodeDrawing; a cancel raised during ElectrodeDrawing.Main stops it before
        /// the chain.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Drawing(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            _cancelChainFlag = false; // 重置取消函数链标志，允许正常自动执行链
            ValvaNia.ElectrodeDrawing.ElectrodeDrawing.Main();
            if (CheckCancelChainFlag()) return MenuBarManager.CallbackStatus.Continue;
            return CheckAndRunNext("Mt_Electrode_Drawing", menu);
        }
        public static MenuBarManager.CallbackStatus Mt_Electrode_Create_Base(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeBase.CreateElectrodeBase.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Electrode_Non_Standard(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeBase.ElectrodeNonStandard.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        /// Create and edit share ElectrodeNonStandard.Main; the edit action passes true, the create
        /// action calls it without an argument.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Edit_Electrode_Non_Standard(NXOpen.MenuBar.MenuButtonEvent menu)
        {

            ValvaNia.ElectrodeBase.ElectrodeNonStandard.Main(true);

            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Multi_Body_Electrode(NXOpen.MenuBar.MenuButtonEvent menu)
        {

            ValvaNia.ElectrodeBase.MultiBodyElectrode.Main();

            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_From_Other(NXOpen.MenuBar.MenuButtonEvent menu)
        {

            ValvaNia.ElectrodeBase.FromOtherElectrode.Main();

            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_To_Other(NXOpen.MenuBar.MenuButtonEvent menu)
        {

            ValvaNia.ElectrodeBase.ElectrodeAttributeToOther.Main();

            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_To_Other_Prt_Files(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeBase.ElectrodeAttributeToOtherFileBatch.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// This action is also placed at the top of the Modeling context menu by
        /// ConfigureContextMenu, which looks its button up by the name
        /// Mt_Edit_Electrode_EDM_Direction.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Edit_Electrode_EDM_Direction(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeBase.EditElectrodeEDMDirection.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Delete_Electrode_Base(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeBase.DeleteElectrodeBase.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Multi_Body_Work_Position(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeBase.MultiBodyWorkPosition.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Delete_Carve_Characters(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.CarveCharacters.DeleteCarveCharacters();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Quick_Carve_Characters(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.CarveCharacters.QuickCarveCharactersOnFace();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// Shares DeleteElectrodeBase with Mt_Delete_Electrode_Base but calls its
        /// MainDeleteProperty entry.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Delete_Electrode_Property(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeBase.DeleteElectrodeBase.MainDeleteProperty();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// After the analysis the successor is read from NextAfterContactSurfaceAnalyze; there is
        /// no flag reset or cancel check here, so only a cancel already pending when
        /// CheckAndRunNext runs stops the chain.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Contact_Surface_Analyze(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeContactSurfaceAnalysis.ElectrodeContactSurfaceAnalysis.Main();
            return CheckAndRunNext("Mt_Electrode_Contact_Surface_Analyze", menu);
        }
        /// <summary>
        /// This id has no case in GetNextFunctionId, so the chain call returns Continue without a
        /// successor, though the check can still be reached as one through its _functionMap entry.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Matrix_Check(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.ElectrodeMatrixCheckDialog.ElectrodeMatrixCheckDialogInstance();
            return CheckAndRunNext("Mt_Electrode_Matrix_Check", menu);
        }
        public static MenuBarManager.CallbackStatus CreateBox(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ET.CreateBox.CreateBox.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Open_Work_Path(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.Utils.PubTools.OpenPartPath();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Open_Custom_Path(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.Utils.PubTools.OpenCustomPath();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Electrode_Design_Tools(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ET.ElectrodeDesignTools.ElectrodeDesignTools.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Create_Electrode_Body(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.CreateElectrodeBody.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Create_Electrode_Cylinder(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.CreateElectrodeCylinder.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        /// Bound under the action name Mt_Edit_Electrode_Information in InitMenuAction.
        /// </summary>
        public static MenuBarManager.CallbackStatus Edit_Electrode_Information(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeInfo.EditElectrodeInformation.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// Calls CheckAndRunNext, but Mt_Electrode_List has no case in GetNextFunctionId and no
        /// _functionMap entry, so no successor ever runs after it.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Electrode_List(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeInfo.EditElectrodeInformation.ElectrodeList();

            // 检查并执行自动函数链
            return CheckAndRunNext("Mt_Electrode_List", menu);
        }
        /// <summary>
        /// Successor read from NextAfterElectrodeCheckData; like Mt_Electrode_Material it relies on
        /// CheckAndRunNext alone to honour a pending cancel.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Electrode_Check_Data(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeCheckPoint.ElectordeCheckPoint.Main();
            // 检查并执行自动函数链
            return CheckAndRunNext("Mt_Electrode_Check_Data", menu);
        }
        public static MenuBarManager.CallbackStatus Mt_Side_Reinforcement(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ET.RibStrengthenSide.RibStrengthenManage.RibStrengthenSide();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Rib_Strengthen_Top(NXOpen.MenuBar.MenuButtonEvent menu)
        {           
            ValvaNia.ET.RibStrengthenSide.RibStrengthenManage.RibStrengthenTop();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Plane_Split_Body(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.SplitBodyManage.SplitBodyFaceOrPlane();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Point_Split_Body(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.SplitBodyManage.SplitBodyPoint();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Three_Point_Split_Body(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.SplitBodyManage.SplitBodyThreePoints();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Line_Split_Body(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.SplitBodyManage.SplitBodyOnlyLine();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Rectangular_Split_Body(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.SplitBodyManage.SplitBodyRectangle();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Hole_Bottom_Avoiding(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.ReplaceFlatManage.AvoidingBottomHole();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Top_Face_Replace_Plane(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.ReplaceFlatManage.ReplaceFlat();
            return MenuBarManager.CallbackStatus.Continue;
        }
        
        public static MenuBarManager.CallbackStatus Mt_Flatten_The_Curve(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.FlattenLinesManage.FlattenCurveFace();
            return MenuBarManager.CallbackStatus.Continue;
        }
      
        public static MenuBarManager.CallbackStatus Mt_Fast_Remove_Params(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.RemoveParamsDialog.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Delete_Body_Attributes(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.DeleteBodyAttributes.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Delete_Face_Attributes(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.DeleteFaceAttributes.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Importer_To_Part(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.ElectrodeTools.ImporterToPartManager.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        


        public static MenuBarManager.CallbackStatus Mt_Set_Face_Translucency(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.FaceColors.FaceColorsManage.SetFaceTranslucencyMain();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Face_Color(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.FaceColors.FaceColorsManage.FaceColorMain();
            return MenuBarManager.CallbackStatus.Continue;
        }

        public static MenuBarManager.CallbackStatus Mt_Fast_NonStandard(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ElectrodeNonStandardManager.FastNonStandard();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Program_Remark(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.PostProcess.ProgramRemarkDialog.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
       
        /// <summary>
        /// Declared without an access modifier, so it is private, like the other non-public
        /// callbacks bound by delegate in InitMenuAction.
        /// </summary>
        static MenuBarManager.CallbackStatus Mt_Report_Min_Tool_Length(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.PostProcess.ReportMinToolLengthDialog.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Post_Process(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.PostProcess.PostProcess.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        /// Runs automatic programming with exceptions contained. The error is logged through
        /// WriteHostException and shown with its message and stack trace in an error box titled
        /// 自动编程. Continue is returned so nothing is thrown back into NX.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Lanrelor_Program(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            try
            {
                ValvaNia.CAM.ElectrodeProgramV2.Main();
            }
            catch (Exception ex)
            {
                try
                {
                    ValvaNia.CAM.ElectrodeProgramV2.WriteHostException(
                        "自动编程菜单入口异常（已兜住，未抛给 NX）", ex);
                }
                catch (Exception) { }

                try
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(
                        "自动编程",
                        NXOpen.NXMessageBox.DialogType.Error,
                        "自动编程功能执行异常，已安全停止：" + ex.Message + ex.StackTrace);
                }
                catch (Exception) { }
            }
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// Batch counterpart of Mt_Lanrelor_Program, calling ElectrodeProgramV2.BatchMain instead
        /// of Main, with its own box title.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Batch_Lanrelor_Program(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            try
            {
                ValvaNia.CAM.ElectrodeProgramV2.BatchMain();
            }
            catch (Exception ex)
            {
                // The same containment as in Mt_Lanrelor_Program, for the batch entry.
                try
                {
                    ValvaNia.CAM.ElectrodeProgramV2.WriteHostException(
                        "批量自动编程菜单入口异常（已兜住，未抛给 NX）", ex);
                }
                catch (Exception) { }

                try
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(
                        "批量自动编程",
                        NXOpen.NXMessageBox.DialogType.Error,
                        "批量自动编程功能执行异常，已安全停止：" + ex.Message + ex.StackTrace);
                }
                catch (Exception) { }
            }
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_ConfigurationPreset(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.CAM.ElectrodeConfigurationPreset.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// Runs ElectrodeProgram.Initialize before the two calls on ElectrodeProgram.Instance; the
        /// analysis takes DatumPlaneProtection from the configured default template, read from
        /// ConfigData.Config, and the other arguments are passed as they stand.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Analysis(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.CAM.ElectrodeProgram.Initialize();
            ValvaNia.CAM.ElectrodeProgram.Instance.EleAnalysis(GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.DatumPlaneProtection, 3);
            ValvaNia.CAM.ElectrodeProgram.Instance.InitGeometry("ABS");
            return MenuBarManager.CallbackStatus.Continue;
        }
        public static MenuBarManager.CallbackStatus Mt_Upload_Program_PDF(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            ValvaNia.PostProcess.UploadProgramPdf.Main();
            return MenuBarManager.CallbackStatus.Continue;
        }
        /// <summary>
        /// NX calls this while building a context menu. In Modeling, when the context is not
        /// Assemblies.ComponentAssembly, it puts the EDM direction button at position 0 with a
        /// separator at position 1. Elsewhere, in Manufacturing for example, the menu is left
        /// unchanged. It returns 0 in every case.
        /// </summary>
        public static int ConfigureContextMenu(NXOpen.MenuBar.ContextMenu menu, NXOpen.MenuBar.ContextMenuProperties props)
        {
            int mod_id;
            ufs.UF.AskApplicationModule(out mod_id);
            NXOpen.MenuBar.MenuButton menuButton = null;

            if (mod_id == (int)UF.ApplicationModuleType.MODELING)
            {
                if (props.Context != "Assemblies.ComponentAssembly")
                {
                    menuButton = UI.GetUI().MenuBarManager.GetButtonFromName("Mt_Edit_Electrode_EDM_Direction");
                    menu.AddMenuButton(menuButton, 0);
                    menu.AddSeparator(1);
                }

            }
            return 0;
        }
        #region//自动运行另一个功能相应的函数
        /// <summary>
        /// 功能执行链防重和深度保护
        /// </summary>
        private const int MaxChainDepth = 10;
        /// <summary>
        /// Holds the ids of functions whose CheckAndRunNext is still waiting on a successor; a
        /// successor already in the set is refused as a cycle.
        /// </summary>
        private static readonly HashSet<string> _executingChain = new HashSet<string>();
        /// <summary>
        /// Incremented before each chained call and decremented in its finally; the cancel, cycle
        /// and depth branches also reset it to 0.
        /// </summary>
        private static int _chainDepth = 0;
        /// <summary>
        /// Set by CancelFunctionChain; cleared by CheckCancelChainFlag, by CheckAndRunNext when it
        /// honours a cancel, and in the finally once depth is back to 0.
        /// </summary>
        private static bool _cancelChainFlag = false;

        /// <summary>
        /// 函数名映射，用于函数自动执行链
        /// </summary>
        private static Dictionary<string, Func<NXOpen.MenuBar.MenuButtonEvent, NXOpen.MenuBar.MenuBarManager.CallbackStatus>> _functionMap
            = new Dictionary<string, Func<NXOpen.MenuBar.MenuButtonEvent, NXOpen.MenuBar.MenuBarManager.CallbackStatus>>();

        /// <summary>
        /// 函数自动执行链
        /// 根据系统配置，当功能执行完毕后自动执行下一个功能
        /// </summary>
        /// <param name="currentId">当前执行完毕的功能函数名</param>
        /// <param name="buttonEvent">菜单按钮事件（用于需要buttonEvent参数的函数）</param>
        /// <returns>执行状态</returns>
        private static MenuBarManager.CallbackStatus CheckAndRunNext(string currentId, NXOpen.MenuBar.MenuButtonEvent buttonEvent)
        {
            // 检查取消函数链标志（在转换方法等场景中使用）
            if (_cancelChainFlag)
            {
                // A pending cancel is consumed here: the flag, depth and active set are all reset
                // and no successor runs, so the next user-started function begins a fresh chain.
                _cancelChainFlag = false;
                _chainDepth = 0;
                _executingChain.Clear();
                return MenuBarManager.CallbackStatus.Continue;
            }

            var config = GalnoZo.Config.ConfigData.Config;
            // Without a loaded config, or with EnableFunctionChain off, every chained callback
            // simply returns Continue after its own work.
            if (config == null) return MenuBarManager.CallbackStatus.Continue;

            if (!config.EnableFunctionChain) return MenuBarManager.CallbackStatus.Continue;

            var nextId = GetNextFunctionId(currentId);
            // A configured value arrives as its enum name, so a successor set to
            // Mt_Electrode_Export yields "Mt_Electrode_Export". "None", and the null from an id
            // without a case, both end the chain.
            if (string.IsNullOrEmpty(nextId) || nextId == "None") return MenuBarManager.CallbackStatus.Continue;

            // 防重：检测循环配置，避免死递归
            if (_executingChain.Contains(nextId))
            {
                // Suppose Drawing continues with Export and Export continues with Drawing.
                // CheckAndRunNext(Drawing) adds Drawing and runs Export; CheckAndRunNext(Export)
                // finds Drawing in the set and lands here. A function chained to itself runs twice
                // first, since its id is added only after the first check.
                UI.GetUI().NXMessageBox.Show("提示",
                    NXMessageBox.DialogType.Warning,
                    "功能自动执行链检测到循环配置，已终止执行。");
                _chainDepth = 0;
                _executingChain.Clear();
                return MenuBarManager.CallbackStatus.Continue;
            }

            // 深度保护：防止意外的深层递归
            if (_chainDepth + 1 >= MaxChainDepth)
            {
                // Reached when the chain has grown to MaxChainDepth levels, counting the one about
                // to start; the warning shows the limit, 10.
                UI.GetUI().NXMessageBox.Show("提示",
                    NXMessageBox.DialogType.Warning,
                    string.Format("功能自动执行链已超过最大深度({0})，请检查配置避免循环。", MaxChainDepth));
                _chainDepth = 0;
                _executingChain.Clear();
                return MenuBarManager.CallbackStatus.Continue;
            }

            _chainDepth++;
            // The finishing function's id is added, not nextId, so the set lists callers still on
            // the stack; it is removed again in the finally.
            _executingChain.Add(currentId);

            try
            {
                // 检查当前应用模块，如果不是建模模块则切换
                int mod_id;
                ufs.UF.AskApplicationModule(out mod_id);
                // Chained functions run in Modeling: if another module is active, NX is switched
                // first; a failed switch is ignored and the successor runs in the current module.
                if (mod_id != (int)UF.ApplicationModuleType.MODELING)
                {
                    try
                    {
                        NXOpen.Session theSession = NXOpen.Session.GetSession();
                        theSession.ApplicationSwitchImmediate("UG_APP_MODELING");
                    }
                    catch (Exception)
                    {
                        // 忽略切换失败的情况
                    }
                }
                // The successor gets a null button event, so chained callbacks must not read their
                // event argument. A nextId with no _functionMap entry throws KeyNotFoundException
                // here, and the finally still runs before the exception leaves.
                _functionMap[nextId](null);
            }
            finally
            {
                // Undoes the increment and the Add above whether the successor returned or threw.
                _chainDepth--;
                _executingChain.Remove(currentId);
                // 如果在执行链中途被取消，最外层清理取消标志
                if (_chainDepth == 0 && _cancelChainFlag)
                {
                    _cancelChainFlag = false;
                }
            }

            return MenuBarManager.CallbackStatus.Continue;
        }

        /// <summary>
        /// Maps the id of a finished function to the config property naming its successor. Only
        /// seven ids have a case. Others, such as Mt_Electrode_List, Mt_Electrode_Export_PDF and
        /// Mt_Batch_Post_Process, return null so CheckAndRunNext stops.
        /// </summary>
        private static string GetNextFunctionId(string currentId)
        {
            // Returns null when no config is loaded, which CheckAndRunNext treats like None.
            var config = GalnoZo.Config.ConfigData.Config;
            if (config == null) return null;

            switch (currentId)
            {
                case "Mt_Electrode_Material":
                    return config.NextAfterElectrodeMaterial.ToString();

                case "Mt_Electrode_Drawing":
                    return config.NextAfterElectrodeDrawing.ToString();

                case "Mt_Electrode_Export":
                    return config.NextAfterElectrodeExport.ToString();

                case "Mt_Electrode_Check_Data":
                    return config.NextAfterElectrodeCheckData.ToString();

                case "Mt_Batch_Check_Point":
                    return config.NextAfterBatchCheckPoint.ToString();

                case "Mt_Batch_Measurement_Result":
                    return config.NextAfterBatchMeasurement.ToString();

                case "Mt_Electrode_Contact_Surface_Analyze":
                    return config.NextAfterContactSurfaceAnalyze.ToString();

                default:
                    return null;
            }
        }
        
        /// <summary>
        /// 取消当前函数执行链（只取消下一个子任务，全部结束时自动恢复）
        /// </summary>
        public static void CancelFunctionChain()
        {
            // Only raises the flag. A callback that checks after its own work consumes it through
            // CheckCancelChainFlag; otherwise the next CheckAndRunNext consumes it and skips that
            // successor. InitMenuAction hands this method to
            // FunctionChainBridge.OnCancelFunctionChain.
            _cancelChainFlag = true;
        }

        /// <summary>
        /// Reads and clears the flag in one step, so each cancel is reported once: a second call
        /// right after returns false.
        /// </summary>
        private static bool CheckCancelChainFlag()
        {
            if (_cancelChainFlag)
            {
                _cancelChainFlag = false;
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Opens the setup wizard on a copy of the live system config, first creating an empty
        /// SystemConfig if none is loaded; the copy replaces it on OK.
        /// </summary>
        public static MenuBarManager.CallbackStatus Mt_Lanrelor_Wizard_Config(NXOpen.MenuBar.MenuButtonEvent menu)
        {
            var config = GalnoZo.Config.ConfigData.Config;
            // A missing config is replaced by a new SystemConfig stored in ConfigData.Config
            // straight away, so the wizard and the rest of the session see the same non-null
            // object.
            if (config == null)
            {
                config = new GalnoZo.Config.SystemConfig();
                GalnoZo.Config.ConfigData.Config = config;
            }

            // Ensures at least one automation server entry: a new one gets ID 1 and its Name
            // becomes DefaultAutomationServerConfigName. For an existing list only the first
            // entry's ID is checked, and 0 is raised to 1.
            if (config.AutomationServerConfigs == null || config.AutomationServerConfigs.Count == 0)
            {
                var defaultConfig = new GalnoZo.Config.AutomationServerConfig();
                defaultConfig.ID = 1;
                if (config.AutomationServerConfigs == null)
                    config.AutomationServerConfigs = new List<GalnoZo.Config.AutomationServerConfig>();
                config.AutomationServerConfigs.Add(defaultConfig);
                config.DefaultAutomationServerConfigName = defaultConfig.Name;
            }
            else if (config.AutomationServerConfigs[0].ID == 0)
            {
                config.AutomationServerConfigs[0].ID = 1;
            }

            // Only one wizard is kept open: an open WizardForm is brought forward and no new one
            // is created. The server entry changes above still apply to the live config in that
            // case.
            foreach (System.Windows.Forms.Form existingForm in System.Windows.Forms.Application.OpenForms)
            {
                if (existingForm is ValvaNia.PritarixWizard.WizardForm)
                {
                    existingForm.Activate();
                    return MenuBarManager.CallbackStatus.Continue;
                }
            }

            // The wizard is built from the live config; its own Config is read back only when it
            // closes with OK.
            var wizard = new ValvaNia.PritarixWizard.WizardForm(config);
            // Saving happens in FormClosed because Show below is modeless and the callback has
            // already returned by then.
            wizard.FormClosed += (s, e) =>
            {
                // Closing with any other result leaves ConfigData.Config as it was and writes
                // nothing.
                if (wizard.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The wizard edited a copy; on OK that copy becomes the session's config.
                    GalnoZo.Config.ConfigData.Config = config = wizard.Config;
                    // The settings file ConfigData reads: Config.xml beside the add-in.
                    string dir = AppDomain.CurrentDomain.BaseDirectory;
                    string path = System.IO.Path.Combine(dir, "Config.xml");
                    // CreateDirectory does nothing if the folder already exists.
                    System.IO.Directory.CreateDirectory(dir);
                    // The previous file is copied to Config.xml.bak, overwriting the older
                    // backup. A failed copy is ignored and the save still goes ahead.
                    if (System.IO.File.Exists(path))
                    {
                        try { System.IO.File.Copy(path, System.IO.Path.Combine(dir, "Config.xml.bak"), true); } catch (Exception) { }
                    }
                    // Serialize writes the accepted config to Config.xml in the base directory;
                    // the login data is saved only after that.
                    GalnoZo.PubClass.Serialize(path, config);
                    // The creator, login name and password are kept in LoginConfig.xml, as the
                    // settings window saves them.
                    GalnoZo.Config.ConfigData.SaveLoginConfig();
                    // The summary uses null-conditional access, so with no default server config
                    // the creator and company lines print empty text rather than throwing.
                    System.Windows.Forms.MessageBox.Show(
                        "配置完成！\n\n" +
                        $"电极管理类型：{config.ElectrodeManagementType}\n" +
                        $"上传电极数据：{config.UploadElectrodeData}\n" +
                        "创建者：" + config.DefaultAutomationServerConfig?.DefaultCreatorName +
                        "\n公司名称：" + config.DefaultAutomationServerConfig?.CompanyName,
                        "向导测试结果", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                // The form is disposed after it closes with any result, so the next menu click
                // builds a fresh wizard.
                wizard.Dispose();
            };
            // Show returns at once, leaving NX usable while the wizard is open.
            wizard.Show();
            return MenuBarManager.CallbackStatus.Continue;
        }
    }
}
