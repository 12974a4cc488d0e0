using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DormeTia;
using DormeTia.Server;
using GalnoZo.Config;
using ValvaNia.ElectrodeInfo;
using Xunit;

namespace Tests
{
    public class ValvaNiaElectrodeTests
    {
        /// <summary>
        /// The electrode material list weighs every electrode's blank: blank volume (box
        /// length*width*height, or round D diameter*length) in mm³ / 1e6 times the material's
        /// density times the pieces ordered, rounded to two places. The density comes from the
        /// electrode base settings' material table, else from the material name (copper 8.95,
        /// graphite 2.25); a material or blank that cannot be read weighs 0.
        /// </summary>
        [Fact]
        public void MaterialListWeighsEachBlankByItsMaterialDensityAndPieces()
        {
            ElectrodeBaseConfig baseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            List<MaterialDensityConfig> saved = baseConfig.ElectrodeMaterialConfigs;
            try
            {
                baseConfig.ElectrodeMaterialConfigs = new List<MaterialDensityConfig>
                {
                    new MaterialDensityConfig { Name = "CU", Density = 8.95 },
                    new MaterialDensityConfig { Name = "TTK-50", Density = 1.85 },
                };

                // 50*30*20 = 30000 mm³, 3 pieces: 30000 / 1e6 * 8.95 * 3 = 0.8055 -> 0.81
                var copper = new ElectrodeMaterialBillList { Materials = "CU", Material_Spec = "50 x 30 x 20", Rough_Count = 1, Fine_Count = 2 };
                ElectrodeMaterialWeightCalculator.Calculate(copper);
                Assert.Equal(0.81, copper.Weight);

                // Round blank D40*100 = 125663.7 mm³, configured density 1.85, 2 pieces -> 0.46
                var graphite = new ElectrodeMaterialBillList { Materials = "TTK-50", Material_Spec = "D40*100", Semi_Finish_Count = 2 };
                ElectrodeMaterialWeightCalculator.Calculate(graphite);
                Assert.Equal(0.46, graphite.Weight);

                // Not in the table: the name says graphite, so 2.25; 100*100*40 = 400000 mm³ -> 0.9
                var namedGraphite = new ElectrodeMaterialBillList { Materials = "石墨", Material_Spec = "100*100*40", Fine_Count = 1 };
                ElectrodeMaterialWeightCalculator.Calculate(namedGraphite);
                Assert.Equal(0.9, namedGraphite.Weight);

                // An unknown material or an unreadable blank never keeps an earlier weight.
                var unknown = new ElectrodeMaterialBillList { Materials = "XYZ", Material_Spec = "50*30*20", Rough_Count = 1, Weight = 5 };
                ElectrodeMaterialWeightCalculator.Calculate(unknown);
                Assert.Equal(0.0, unknown.Weight);
                var badSpec = new ElectrodeMaterialBillList { Materials = "CU", Material_Spec = "50*30", Rough_Count = 1, Weight = 5 };
                ElectrodeMaterialWeightCalculator.Calculate(badSpec);
                Assert.Equal(0.0, badSpec.Weight);
            }
            finally
            {
                baseConfig.ElectrodeMaterialConfigs = saved;
            }
        }

        /// <summary>
        /// The electrode list filter: with no keyword it asks the server for the electrodes of the
        /// chosen date range (this month: the 1st 00:00:00 to the last day 23:59:59; this week from
        /// Sunday 00:00:00); with a keyword it asks for a keyword search.
        /// </summary>
        [Fact]
        public void ElectrodeListFilterSearchesTheDateRangeOrTheKeyword()
        {
            var filter = new ElectrodeInfoListFilter { StartDate = DateTime.Today, EndDate = DateTime.Today.AddDays(1).AddSeconds(-1) };
            using (var form = new Form())
            {
                var uc = new UcElectrodeInfoFilter { ElectrodeListFilterDTO = filter };
                form.Controls.Add(uc);
                ElectrodeInfoListFilter sent = null;
                uc.GetData += (sender, e) => sent = (ElectrodeInfoListFilter)sender;
                form.Show();
                uc.Init();

                ((RadioButton)uc.Controls.Find("rbThisMonth", true)[0]).Checked = true;
                var ok = (Button)uc.Controls.Find("btOK", true)[0];
                ok.PerformClick();

                DateTime first = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                Assert.Same(filter, sent);
                Assert.Equal(FilterTypeEnum.Search, filter.FilterType);
                Assert.Equal(first, filter.StartDate);
                Assert.Equal(first.AddMonths(1).AddSeconds(-1), filter.EndDate);
                Assert.False(uc.Visible);

                // This week starts at midnight on Sunday; last week is the seven days before it.
                DateTime sunday = DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek);
                uc.Show();
                ((RadioButton)uc.Controls.Find("rbThisWeek", true)[0]).Checked = true;
                ok.PerformClick();
                Assert.Equal(sunday, filter.StartDate);
                uc.Show();
                ((RadioButton)uc.Controls.Find("rbLastWeek", true)[0]).Checked = true;
                ok.PerformClick();
                Assert.Equal(sunday.AddDays(-7), filter.StartDate);
                Assert.Equal(sunday.AddSeconds(-1), filter.EndDate);

                sent = null;
                uc.Show();
                var keyword = (TextBox)uc.Controls.Find("tbKeyword", true)[0];
                keyword.Text = "E-01";
                // Leaving the field pushes the text into the filter (Mono has no ContainerControl.Validate).
                keyword.DataBindings["Text"].WriteValue();
                ok.PerformClick();
                Assert.Same(filter, sent);
                Assert.Equal("E-01", filter.Keyword);
                Assert.Equal(FilterTypeEnum.Keyword, filter.FilterType);
            }
        }

        /// <summary>
        /// The upload window keeps a work log per part in a side file beside the part: what is
        /// logged and saved for a part is read back the next time the part's log is loaded.
        /// </summary>
        [Fact]
        public void PartWorkLogIsSavedBesideThePartAndReadBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                NXOpen.Part part = NXOpen.Session.GetSession().Parts.NewDisplay(Path.Combine(dir, "M100-core.prt"));
                WorkInformation.LoadInformation(part);
                Assert.Empty(WorkInformation.Information.Logs);
                var when = new DateTime(2026, 3, 4, 5, 6, 7);
                WorkInformation.Information.Logs.Add(new WorkInformation.Log(when, "Upload coordinates"));
                WorkInformation.SaveInformation(part);
                Assert.True(File.Exists(Path.Combine(dir, "M100-core.anew")));

                WorkInformation.Information.Logs.Clear();
                WorkInformation.LoadInformation(part);
                WorkInformation.Log log = Assert.Single(WorkInformation.Information.Logs);
                Assert.Equal("Upload coordinates", log.LogName);
                Assert.Equal(when, log.LogDate);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
