/*
 * Holds the settings shared by the dialog and the analysis helpers: the electrode data, the two
 * contact colours, and flags for part colouring, interference checking and analysis type. The
 * constructor seeds the colours and the interference flag from configuration, and the dialog then
 * overwrites them.
 */
using GalnoZo;
using GalnoZo.Config;

using ValvaNia.ElectrodeDrawing;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    public class ElectrodeContactSurfaceAnalysisData
    {

        /// <summary>
        /// 电极数据
        /// </summary>
        public ValvaNia.ElectrodeDrawing.ElectrodeDrawingData ElectrodeData { get; set; }
       
        public int ElectrodeFaceColorID { get; set; }
        public int PartFaceColorID { get; set; }
        public bool IsPartFaceSetColor { get; set; }

        public bool IsCheckInterference { get; set; }
        public bool IsGenerateInterferometricBodies { get; set; }
        public ContactFaceTypeEnum ContactFaceType { get; set; }
        


        public ElectrodeContactSurfaceAnalysisData()
        {
            // Only the two colour IDs come from the cloned template. Properties not set here keep
            // their defaults, which are false and the enum's zero value, until the dialog assigns
            // them.
            ElectrodeCheckPointTemplate defaultTemp = (ElectrodeCheckPointTemplate)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
                       
            ElectrodeFaceColorID = defaultTemp.ElectrodeShapeFitingFaceColor;
            PartFaceColorID = defaultTemp.PartFitingFaceColor;
            IsCheckInterference = ConfigData.Config.DefaultElectrodeDrawingConfig.IsElectrodeInterferenceCheck;
        }
    }
}
