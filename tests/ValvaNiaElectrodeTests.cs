using System.Collections.Generic;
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
    }
}
