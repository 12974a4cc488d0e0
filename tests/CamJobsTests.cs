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

        [Fact]
        public void ToolLibrary_SavesANewLibraryAndRefusesANameTakenInAnotherCase()
        {
            using (var run = new JobRun())
            {
                run.Answers("[ToolLibraryDialog]\nbuttonNew=1\n[InputStringDialog]\nstringValue=HSM-Copper\n"
                    + "[ToolLibraryDialog]\nbuttonNew=1\n[InputStringDialog]\nstringValue=hsm-copper\n");
                string output = run.Run("Mt_Tool_Library", "Mt_Tool_Library");

                Assert.Contains("ToolLibrary Name Already Exists hsm-copper", output);
                string[] libraries = Names(CamConfig(run), "ToolLibrarys", "ToolLibrary");
                Assert.Equal(9, libraries.Length);
                Assert.Equal("HSM-Copper", libraries.Last());
            }
        }

        [Fact]
        public void HolderLibrary_SavesANewHolderAndRefusesANameTakenInAnotherCase()
        {
            using (var run = new JobRun())
            {
                run.Answers("[HolderLibraryDialog]\nbuttonNew=1\n[InputStringDialog]\nstringValue=HSK63-A\n"
                    + "[HolderLibraryDialog]\nbuttonNew=1\n[InputStringDialog]\nstringValue=hsk63-a\n");
                string output = run.Run("Mt_Holder_Library", "Mt_Holder_Library");

                Assert.Contains("hsk63-a", output);
                string[] holders = CamConfig(run).Element("Holders").Elements("Holder").Select(h => (string)h.Element("HolderName")).ToArray();
                Assert.Equal(1, holders.Count(h => h.ToUpperInvariant() == "HSK63-A"));
                Assert.Equal("HSK63-A", holders.Last());
            }
        }

        [Fact]
        public void ManufacturingScheme_SavesACopyAndRefusesASchemeWithoutOperations()
        {
            using (var run = new JobRun())
            {
                run.Answers("[ManufacturingSchemeDialog]\ntreeScheme=铜电极通用\nbtCopyScheme=1\n"
                    + "[ManufacturingSchemeDialog]\nbtNewScheme=1\n[NewManufacturingSchemeDialog]\nstringSchemeName=Empty scheme\n");
                string output = run.Run("Mt_Manufacturing_Scheme", "Mt_Manufacturing_Scheme");

                Assert.Contains("Empty scheme", output);
                XElement[] schemes = CamConfig(run).Element("ManufacturingSchemes").Elements("ManufacturingScheme").ToArray();
                XElement source = schemes.Single(s => (string)s.Element("Name") == "铜电极通用");
                XElement copy = schemes.Single(s => (string)s.Element("Name") == "铜电极通用_Copy0");
                Assert.NotEqual((string)source.Element("Guid"), (string)copy.Element("Guid"));
                Assert.Equal(source.Element("ManufacturingSchemeItems").Elements().Count(), copy.Element("ManufacturingSchemeItems").Elements().Count());
                Assert.DoesNotContain(schemes, s => (string)s.Element("Name") == "Empty scheme");
            }
        }
    }
}
