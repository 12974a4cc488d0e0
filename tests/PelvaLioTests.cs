using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using NXOpen.UF;
using PelvaLio;
using PelvaLio.Properties;
using Xunit;

namespace Tests
{
    public class PelvaLioTests
    {
        // Tools finds the host's folders from the add-in's base folder: its parent's "startup" and
        // "application" folders. So the add-in is run as the host runs it, from a folder of its
        // own: the assemblies are copied to <root>/application and NxInit.Init runs in an app domain
        // based there; UGII_LANG and UGII_CAM_BASE_DIR point into <root> as well.
        private static string NewAddinRoot()
        {
            string root = Path.Combine(Path.GetTempPath(), "pelva_" + Guid.NewGuid().ToString("N"));
            string appDir = Path.Combine(root, "application");
            Directory.CreateDirectory(appDir);
            foreach (string file in Directory.GetFiles(Path.GetDirectoryName(typeof(PelvaLioTests).Assembly.Location), "*.dll"))
                File.Copy(file, Path.Combine(appDir, Path.GetFileName(file)));
            return root;
        }

        private static void RunInitInDomain()
        {
            NxInit.Init((bool)AppDomain.CurrentDomain.GetData("always"));
            AppDomain.CurrentDomain.SetData("loaded", UFSession.GetUFSession().Text.LoadedTranslationFiles.LastOrDefault());
        }

        private static string RunInit(AppDomain domain, bool always)
        {
            domain.SetData("always", always);
            domain.DoCallBack(RunInitInDomain);
            return (string)domain.GetData("loaded");
        }

        [Fact]
        public void InitReleasesTheFilesWhereToolsSaysAndKeepsEditedFilesUnlessAlways()
        {
            string root = NewAddinRoot();
            string startup = Path.Combine(root, "startup");
            string app = Path.Combine(root, "application");
            string camOpt = Path.Combine(root, "MACH", "resource", "template_set", "cam_general.opt");
            Directory.CreateDirectory(Path.GetDirectoryName(camOpt));
            File.WriteAllText(camOpt, "${UGII_CAM_TEMPLATE_PART_ENGLISH_DIR}mill_planar.prt");
            string oldLang = Environment.GetEnvironmentVariable("UGII_LANG");
            string oldCam = Environment.GetEnvironmentVariable("UGII_CAM_BASE_DIR");
            Environment.SetEnvironmentVariable("UGII_LANG", "simpl_chinese");
            Environment.SetEnvironmentVariable("UGII_CAM_BASE_DIR", Path.Combine(root, "MACH"));
            AppDomain domain = AppDomain.CreateDomain("addin", null, new AppDomainSetup { ApplicationBase = app + Path.DirectorySeparatorChar });
            try
            {
                string loaded = RunInit(domain, true);

                // Menus in startup, application menus, ribbons and macros in application.
                string mainMenu = Path.Combine(startup, "UG_Pritarix_Main.men");
                Assert.Equal(Resources.UG_Pritarix_Main, File.ReadAllBytes(mainMenu));
                Assert.Contains("ACTIONS Mt_Reset_Resource_Files", File.ReadAllText(mainMenu));
                Assert.True(File.Exists(Path.Combine(startup, "Mt_Lanrelor_Main_Tool.tbr")));
                string draftingMenu = Path.Combine(app, "UG_Pritarix_Drafting.men");
                Assert.Equal(Resources.UG_Pritarix_Drafting, File.ReadAllBytes(draftingMenu));
                Assert.True(File.Exists(Path.Combine(app, "UG_Pritarix_Modeling.men")));
                Assert.True(File.Exists(Path.Combine(app, "profiles", "UG_APP_MODELING", "UG_APP_MODELING_Ribbon_Pritarix.rtb")));
                string draftingMacro = Path.Combine(app, "Macro", "UG_APP_DRAFTING.macro");
                Assert.Equal(Resources.UG_APP_DRAFTING, File.ReadAllBytes(draftingMacro));
                // The stand-in reports release "NX 2206": the newest tessellation settings.
                Assert.Equal(Resources.Nx1980tessUG, File.ReadAllText(Path.Combine(app, "tessUG.config"), Encoding.UTF8));

                // Part templates, fixtures in their sub-folders, and the scheme pictures.
                Assert.True(File.Exists(Path.Combine(app, "LanrelorCamV1.prt")));
                Assert.True(File.Exists(Path.Combine(app, "ThreeR_Prt", "3Rtype1.prt")));
                Assert.True(File.Exists(Path.Combine(app, "ErowaPrt", "3A-500103.prt")));
                Assert.True(File.Exists(Path.Combine(app, "Symbols", "MT_Csys_xy.prt")));
                using (Image picture = Image.FromFile(Path.Combine(app, "ManufacturingScheme_f88b0bbc_b9f4_4898_9700_3f9ba282530a.png")))
                    Assert.Equal(64, picture.Width);

                // The translation files beside the add-in; UGII_LANG chose the Chinese one.
                string chinese = Path.Combine(app, "SimpleChinese.lng");
                Assert.Contains("Key=\"Mt_Language_Config\"", File.ReadAllText(chinese));
                Assert.True(File.Exists(Path.Combine(app, "English.lng")));
                Assert.Equal(Path.GetFullPath(chinese), Path.GetFullPath(loaded.Replace('\\', '/')));

                // The CAM template is registered once in the host's cam_general.opt.
                string[] camLines = File.ReadAllLines(camOpt);
                Assert.Equal(2, camLines.Length);
                Assert.Equal(Path.GetFullPath(Path.Combine(app, "LanrelorCamV1.prt")), Path.GetFullPath(camLines[1].Replace('\\', '/')));

                // Without always: an edited file stays as it is, a missing one is released again.
                File.WriteAllText(draftingMenu, "edited");
                File.Delete(draftingMacro);
                RunInit(domain, false);
                Assert.Equal("edited", File.ReadAllText(draftingMenu));
                Assert.Equal(Resources.UG_APP_DRAFTING, File.ReadAllBytes(draftingMacro));
                Assert.Equal(2, File.ReadAllLines(camOpt).Length);

                // With always the menu is released again.
                RunInit(domain, true);
                Assert.Equal(Resources.UG_Pritarix_Drafting, File.ReadAllBytes(draftingMenu));
            }
            finally
            {
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("UGII_LANG", oldLang);
                Environment.SetEnvironmentVariable("UGII_CAM_BASE_DIR", oldCam);
                Directory.Delete(root, true);
            }
        }
    }
}
