using System;
using System.IO;
using System.Linq;
using GalnoZo.Config;
using Xunit;

namespace Tests
{
    public class GalnoZoTests
    {
        /// <summary>
        /// The settings every job reads: ConfigData writes them to Config.xml and reads the same
        /// values back, including the automation server the jobs talk to.
        /// </summary>
        [Fact]
        public void ConfigDataSavesTheSettingsFileAndReadsTheSameValuesBack()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.xml");
            // Any existing Config.xml is kept and restored afterwards. Null means there was none,
            // and the file the test writes is then deleted.
            string backup = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                // The first read supplies defaults with a server config and at least one base
                // template, so the writes below have targets.
                SystemConfig config = ConfigData.Config;
                Assert.NotNull(config.DefaultAutomationServerConfig);
                Assert.NotEmpty(config.ElectrodeBaseTemplateConfigs);

                config.DefaultAutomationServerConfig.ServerIpAddress = "127.0.0.1";
                config.DefaultAutomationServerConfig.ServerPort = 18024;
                config.DefaultElectrodeBaseConfig.Name = "Saved base";
                // The base's name and the default name are changed together so that they still
                // match in the saved file.
                config.DefaultElectrodeBaseConfigName = "Saved base";
                config.DefaultElectrodeBaseConfig.DefaultGenerateCoordType = DormeTia.MultiBodyGenerateCoordEnum.JumpCoordMove;
                int templates = config.PartCheckPointTemplates.Count;

                Assert.True(ConfigData.SaveConfig());
                Assert.True(File.Exists(file));
                // ReloadConfig swaps in a new instance read from disk; NotSame below depends on
                // that.
                Assert.True(ConfigData.ReloadConfig());

                SystemConfig loaded = ConfigData.Config;
                Assert.NotSame(config, loaded);
                Assert.Equal("127.0.0.1", loaded.DefaultAutomationServerConfig.ServerIpAddress);
                Assert.Equal(18024, loaded.DefaultAutomationServerConfig.ServerPort);
                Assert.Equal("Saved base", loaded.DefaultElectrodeBaseConfig.Name);
                Assert.Equal(DormeTia.MultiBodyGenerateCoordEnum.JumpCoordMove, loaded.DefaultElectrodeBaseConfig.DefaultGenerateCoordType);
                Assert.Equal(templates, loaded.PartCheckPointTemplates.Count);
                Assert.Equal(config.PartCheckPointTemplates.Select(t => t.PartCheckType), loaded.PartCheckPointTemplates.Select(t => t.PartCheckType));
            }
            finally
            {
                if (backup == null) File.Delete(file); else File.WriteAllText(file, backup);
            }
        }

        /// <summary>
        /// An unreadable settings file is not loaded: the settings in memory stay, and the bad
        /// file is removed so the next start begins from the built-in defaults.
        /// </summary>
        [Fact]
        public void AnUnreadableSettingsFileIsNotLoadedAndIsRemoved()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.xml");
            string backup = File.Exists(file) ? File.ReadAllText(file) : null;
            try
            {
                SystemConfig before = ConfigData.Config;
                // Truncated XML with unclosed elements cannot be deserialized.
                File.WriteAllText(file, "<SystemConfig><ElectrodeBaseTemplateConfigs>");

                Assert.False(ConfigData.ReloadConfig());
                // A failed reload keeps the same instance in memory rather than a partial one.
                Assert.Same(before, ConfigData.Config);
                Assert.False(File.Exists(file));
            }
            finally
            {
                if (backup == null) File.Delete(file); else File.WriteAllText(file, backup);
            }
        }
    }
}
