using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The CAM programming and post-processing jobs (issue 23), each run as a user runs it from
    /// ./start.sh: the menu action through NxHost, on parts and answers written here. The CAM
    /// settings they keep are ROOT/application/CamConfig.xml.
    /// </summary>
    public class CamJobsTests
    {
        private static XElement CamConfig(JobRun run)
        {
            string text = run.Read("application/CamConfig.xml");
            Assert.NotNull(text);
            return XDocument.Parse(text).Root;
        }

        private static string[] Names(XElement config, string list, string item)
        {
            return config.Element(list).Elements(item).Select(e => (string)e.Element("Name")).ToArray();
        }

        [Fact]
        public void ManufacturingScenario_SavesTheSeededScenariosTheCopperOneOnItsToolLibrary()
        {
            using (var run = new JobRun())
            {
                run.Answers("[ManufacturingScenarioDialog]\n");
                string output = run.Run("Mt_Manufacturing_Scenario");

                Assert.Contains("Mt_Manufacturing_Scenario returned Continue", output);
                XElement config = CamConfig(run);
                Assert.Equal(new[] { "铜电极加工", "石墨电极加工", "模具零件加工" }, Names(config, "ManufacturingScenarios", "ManufacturingScenario"));
                string libraryGuid = (string)config.Element("ToolLibrarys").Elements("ToolLibrary").First(l => (string)l.Element("Name") == "电极高速机刀库").Element("Guid");
                Assert.Equal(libraryGuid, (string)config.Element("ManufacturingScenarios").Elements("ManufacturingScenario").First().Element("ToolLibraryGuid"));
            }
        }
    }
}
