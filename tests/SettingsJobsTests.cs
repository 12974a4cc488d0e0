using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GalnoZo.Config;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The start and the settings jobs. Windows run in this process (under Xvfb) and are answered
    /// as a user does: the test's timer presses their buttons while they show.
    /// </summary>
    public class SettingsJobsTests
    {
        /// <summary>
        /// Startup with uploads on reads the server's system settings into Config.xml, and
        /// registers the context menu; without a part, Mt_Open_Work_Path asks for one.
        /// </summary>
        [Fact]
        public void StartupReadsTheServerSystemSettingsIntoTheSettingsFile()
        {
            using (var run = new JobRun())
            {
                run.Run();
                string file = Path.Combine(run.Root, "application", "Config.xml");
                InHost(run, () =>
                {
                    ConfigData.Config.UploadElectrodeData = true;
                    ConfigData.SaveConfig();
                });
                run.File("server/data/El_SystemConfig.json", "[{\"id\":1,\"ConfigType\":\"Electrode\",\"ItemType\":\"DefaultRetreatDistance\",\"ItemValue\":\"7.5\"}]");

                run.Run("Mt_Open_Work_Path", "right-click", "right-click=Assemblies.ComponentAssembly", "module=drafting", "right-click");

                Assert.Equal(0, run.ExitCode);
                Assert.Contains("Please open a file", run.Output);
                // The context menu Startup registers offers the EDM direction in modeling only,
                // and not on the assembly navigator.
                Assert.Equal(new[] { "Mt_Edit_Electrode_EDM_Direction, -", "", "" }, run.Output.Split('\n').Where(l => l.StartsWith("Context menu:")).Select(l => l.Substring(13).Trim()));
                Assert.Contains("<DefaultRetreatDistance>7.5</DefaultRetreatDistance>", File.ReadAllText(file));
            }
        }

        /// <summary>
        /// Mt_Drawing_Template places a note a selected property on the open sheet, and its delete
        /// button deletes the notes of the selected property; with no node selected it only asks
        /// for one.
        /// </summary>
        [Fact]
        public void DrawingTemplatePlacesAndDeletesNotesOnTheSheet()
        {
            using (var run = new JobRun())
            {
                string part = run.File("parts/P1.prt", "nxpart\nbody STEEL\n  box 0 0 0 100 50 20\nsheet SHEET1\n  size 297 420\n");
                run.Answers("[DrawingTemplateDialog]\ntree_controlLabels = Mold number\nbuttonadd = 1\ntree_controlLabels = Electrode number\nbuttonadd = 1\n"
                    + "[DrawingTemplateDialog]\ntree_controlLabels = Mold number\nbuttondelect = 1\n[DrawingTemplateDialog]\nbuttondelect = 1\n");

                run.Run(part, "module=drafting", "Mt_Drawing_Template", "Mt_Drawing_Template", "Mt_Drawing_Template", "save");

                Assert.Equal(0, run.ExitCode);
                string saved = run.Read("parts/P1.prt");
                Assert.DoesNotContain("<W@Mould_ID>", saved);
                Assert.Contains("text <W@Electorde_ID>", saved);
                Assert.Contains("请选择要删除的节点", run.Output);
            }
        }

        /// <summary>
        /// Mt_System_Config shows the file's value in an enumeration combo, and OK writes it back
        /// with the login settings.
        /// </summary>
        [Fact]
        public void SystemConfigShowsTheSavedValueAndOkWritesItBack()
        {
            using (var run = new JobRun())
            {
                run.Run();
                InHost(run, () =>
                {
                    ConfigData.Config.DefaultProgramBillDirection = UnidirectionalProgram.Horizontal;
                    object shown = null;
                    WhileShown<ConfigForm>(form =>
                    {
                        ComboBox combo = Controls(form).OfType<ComboBox>().First(c => c.DataBindings.Cast<Binding>().Any(b => b.BindingMemberInfo.BindingField == "DefaultProgramBillDirection"));
                        shown = combo.SelectedValue;
                        Controls(form).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                    }, () => MtImsV2.MainClass.Mt_System_Config(null));

                    Assert.Equal(UnidirectionalProgram.Horizontal, shown);
                });
                Assert.Contains("<DefaultProgramBillDirection>Horizontal</DefaultProgramBillDirection>", run.Read("application/Config.xml"));
                Assert.NotNull(run.Read("application/LoginConfig.xml"));
            }
        }

        /// <summary>
        /// The wizard's choices go to Config.xml, the file read at the next start, and the creator
        /// typed on page 3 to LoginConfig.xml.
        /// </summary>
        [Fact]
        public void WizardFinishSavesTheChoicesToTheSettingsFile()
        {
            using (var run = new JobRun())
            {
                run.Run();
                InHost(run, () =>
                {
                    // The host's colour table is read beside the host's program; this process's
                    // program is the test runner, so the table's background entry is given here.
                    typeof(GalnoZo.Config.NxColorDialog.NxColorDataHelper).GetField("_NxToolColros", BindingFlags.Static | BindingFlags.NonPublic)
                        .SetValue(null, new Dictionary<int, GalnoZo.Config.NxColorDialog.MtNxColorData> { { 0, new GalnoZo.Config.NxColorDialog.MtNxColorData { ColorName = "Background" } } });
                    ConfigData.Config.ElectrodeManagementType = ElectrodeManagementTypeEnum.Assemble;
                    // A stored standard stock height other than 100 shows on its page and is kept.
                    ConfigData.Config.DefaultElectrodeBaseConfig.StandardMaterialMaxHeight = 150;
                    MtImsV2.MainClass.Mt_Lanrelor_Wizard_Config(null);
                    var wizard = Application.OpenForms.OfType<ValvaNia.PritarixWizard.WizardForm>().Single();
                    var steps = (System.Collections.IList)Field(wizard, "steps");
                    ((RadioButton)Field(steps[0], "radLayer")).Checked = true;
                    var next = (Button)Field(wizard, "btnNext");
                    next.PerformClick();
                    next.PerformClick();
                    ((TextBox)Field(steps[2], "txtCreator")).Text = "Zhang Wei";
                    while (next.Visible) next.PerformClick();
                    WhileShown<Form>(box => box.DialogResult = DialogResult.OK, () => ((Button)Field(wizard, "btnFinish")).PerformClick());
                });
                Assert.Contains("<ElectrodeManagementType>Layer</ElectrodeManagementType>", run.Read("application/Config.xml"));
                Assert.Contains("<StandardMaterialMaxHeight>150</StandardMaterialMaxHeight>", run.Read("application/Config.xml"));
                // The creator typed on page 3 is kept with the login settings.
                Assert.Contains("<DefaultCreatorName>Zhang Wei</DefaultCreatorName>", run.Read("application/LoginConfig.xml"));
            }
        }

        /// <summary>
        /// Cancel after Next drops what the wizard's pages saved: the session's settings stay as
        /// they were.
        /// </summary>
        [Fact]
        public void WizardCancelKeepsTheSettingsAsTheyWere()
        {
            using (var run = new JobRun())
            {
                run.Run();
                InHost(run, () =>
                {
                    ConfigData.Config.ElectrodeManagementType = ElectrodeManagementTypeEnum.Assemble;
                    MtImsV2.MainClass.Mt_Lanrelor_Wizard_Config(null);
                    var wizard = Application.OpenForms.OfType<ValvaNia.PritarixWizard.WizardForm>().Single();
                    ((RadioButton)Field(((System.Collections.IList)Field(wizard, "steps"))[0], "radLayer")).Checked = true;
                    ((Button)Field(wizard, "btnNext")).PerformClick();
                    ((Button)Field(wizard, "btnCancel")).PerformClick();
                    Assert.Equal(ElectrodeManagementTypeEnum.Assemble, ConfigData.Config.ElectrodeManagementType);
                });
            }
        }

        /// <summary>
        /// Mt_Update_Lanrelor, answered Yes: the server's update is downloaded and unpacked beside
        /// the add-in's folder, and the update script is written.
        /// </summary>
        [Fact]
        public void UpdateDownloadsAndUnpacksTheServersUpdate()
        {
            using (var run = new JobRun())
            {
                run.Run();
                run.File("server/update/Lanrelor.txt", "9.0.0.0");
                using (var zip = System.IO.Compression.ZipFile.Open(Path.Combine(run.Root, "server", "update", "Lanrelor.zip"), System.IO.Compression.ZipArchiveMode.Create))
                using (var writer = new StreamWriter(zip.CreateEntry("application/ValvaNia.txt").Open()))
                    writer.Write("new version");
                InHost(run, () => WhileShown<Form>(box => box.DialogResult = DialogResult.Yes, () =>
                {
                    MtImsV2.MainClass.Mt_Update_Lanrelor(null);
                    // The download runs in the background and reports to this window thread.
                    string extracted = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "NewVersion", "extracted", "application", "ValvaNia.txt");
                    for (int i = 0; i < 100 && !File.Exists(extracted); i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
                }));
                Assert.Equal("new version", run.Read("NewVersion/extracted/application/ValvaNia.txt"));
                Assert.Contains("xcopy", run.Read("MtUpdate.bat"));
            }
        }

        /// <summary>
        /// Mt_Language_Config: Simplified Chinese applied to the add-in switches its texts to that
        /// language in this session.
        /// </summary>
        [Fact]
        public void LanguageConfigAppliesTheChosenLanguageToTheAddIn()
        {
            using (var run = new JobRun())
            {
                run.Run();
                InHost(run, () =>
                {
                    WhileShown<Form>(form =>
                    {
                        if (!(form is PelvaLio.LanguageConfig.NxLanguageConfigForm))
                        {
                            form.DialogResult = DialogResult.OK;
                            return;
                        }
                        var languages = (ComboBox)Field(form, "_cmbLanguage");
                        languages.SelectedItem = languages.Items.Cast<object>().First(i => ((PelvaLio.LanguageConfig.NxLanguageOption)Field(i, "Option")).Code == "simpl_chinese");
                        ((Button)Field(form, "_btnApplyToAddin")).PerformClick();
                        form.Close();
                    }, () => MtImsV2.MainClass.Mt_Language_Config(null));

                    Assert.Equal("simpl_chinese", Environment.GetEnvironmentVariable("UGII_LANG"));
                    Assert.EndsWith("SimpleChinese.lng", NXOpen.UF.UFSession.GetUFSession().Text.LoadedTranslationFiles.Last());
                });
            }
        }

        /// <summary>
        /// Mt_About_Ims shows the add-in's version; Mt_Open_Custom_Path offers one button a
        /// configured shortcut path, and Cancel closes it.
        /// </summary>
        [Fact]
        public void AboutShowsTheVersionAndCustomPathsOfferTheConfiguredPaths()
        {
            using (var run = new JobRun())
            {
                run.Run();
                InHost(run, () =>
                {
                    string about = null;
                    WhileShown<Form>(form => { about = string.Join("\n", Controls(form).Select(c => c.Text)); form.Close(); }, () => MtImsV2.MainClass.Mt_About_Ims(null));
                    Assert.Contains(typeof(ValvaNia.AboutBox).Assembly.GetName().Version.ToString(), about);

                    ConfigData.Config.FastPath = "/tmp; /opt";
                    string[] offered = null;
                    WhileShown<Form>(form =>
                    {
                        var buttons = Controls(form).OfType<Button>().ToList();
                        offered = buttons.Take(buttons.Count - 1).Select(b => b.Text).ToArray();
                        buttons.Last().PerformClick();
                    }, () => MtImsV2.MainClass.Mt_Open_Custom_Path(null));
                    Assert.Equal(new[] { "/tmp", "/opt" }, offered);
                });
            }
        }

        /// <summary>
        /// Runs body in an app domain based at ROOT/application, as the add-in runs in the host,
        /// after a run has laid ROOT out and released the add-in's files there. As in NxHost, the
        /// automation server settings point at the replacement, started on this machine meanwhile.
        /// </summary>
        internal static void InHost(JobRun run, CrossAppDomainDelegate body)
        {
            int port = JobRun.FreePort();
            AppDomain host = AppDomain.CreateDomain("NX", null, new AppDomainSetup { ApplicationBase = Path.Combine(run.Root, "application") + Path.DirectorySeparatorChar });
            using (var server = new AutomationServer.Server(port, Path.Combine(run.Root, "server", "data"), Path.Combine(run.Root, "server", "update")))
            {
                server.Start();
                try
                {
                    host.SetData("body", body);
                    host.SetData("port", port);
                    host.DoCallBack(RunBody);
                    if (host.GetData("failure") != null) throw new Xunit.Sdk.XunitException((string)host.GetData("failure"));
                }
                finally { AppDomain.Unload(host); }
            }
        }

        private static void RunBody()
        {
            try
            {
                foreach (AutomationServerConfig server in ConfigData.Config.AutomationServerConfigs)
                {
                    server.ServerIpAddress = "127.0.0.1";
                    server.ServerPort = (int)AppDomain.CurrentDomain.GetData("port");
                }
                ((CrossAppDomainDelegate)AppDomain.CurrentDomain.GetData("body"))();
            }
            catch (Exception e) { AppDomain.CurrentDomain.SetData("failure", e.ToString()); }
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        internal static IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in Controls(c)) yield return child;
            }
        }

        /// <summary>
        /// Runs the action; while a window of type T shows (opened by it, modal), answer is done
        /// once to it, as the user does.
        /// </summary>
        internal static void WhileShown<T>(Action<T> answer, Action action) where T : Form
        {
            var answered = new HashSet<Form>();
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    // Answered from the window's own message loop, so that a window the answer
                    // opens is answered in turn.
                    foreach (T form in Application.OpenForms.OfType<T>().Where(f => f.Modal && f.Visible && answered.Add(f)).ToList())
                        form.BeginInvoke(answer, form);
                };
                timer.Start();
                action();
            }
        }
    }
}
