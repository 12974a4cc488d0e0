/*
 * Carries the user's analysis options from the dialog to the helper, together with the electrode
 * drawing data the helper works on. The options are the face color indices, whether steel faces
 * are colored, whether interference is checked, and which contact-face algorithm runs. The
 * constructor seeds the colors and the interference flag from the configured defaults. The
 * part-coloring flag and the analysis type stay at their type defaults until the dialog reads them
 * from its controls.
 */
using GalnoZo.Config;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using System.Resources;
using static GalnoZo.Config.CheckPointExcludeFaceConfig;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    /// <summary>
    /// 电极曲面贴合分析Data
    /// </summary>
    public class ElectrodeContactSurfaceAnalysisData
    {
        /// <summary>
        /// 前置部分
        /// </summary>
        public ElectrodeDrawingData ElectrodeData { get; set; }
        /// <summary>
        /// 电极贴合面的颜色索引
        /// </summary>
        public int ElectrodeFaceColorID
        {
            set; get;
        }

        /// <summary>
        /// 工件贴合面颜色索引
        /// </summary>
        public int PartFaceColorID
        {
            set; get;
        }

        /// <summary>
        /// 电极排除面颜色索引
        /// </summary>
        public int ExclusionFaceColorID
        {
            set; get;
        }
        /// <summary>
        /// 电极排除面颜色索引2
        /// </summary>
        public int ExclusionFaceColorID2
        {
            set; get;
        }
        /// <summary>
        /// 是否设置钢件贴合面
        /// </summary>
        public bool IsPartFaceSetColor
        {
            set; get;
        }

        /// <summary>
        /// 是否做干涉检查
        /// 注意:钢料上如果有销钉那样突出的部分那么会有干涉，让这些突出的部分存在，注意一下就行
        /// </summary>
        public bool IsCheckInterference
        {
            set; get;
        }

        /// <summary>
        /// 是否生成干涉体
        /// </summary>
        public bool IsGenerateInterferometricBodies
        {
            set; get;
        }

        /// <summary>
        /// 接触面分析类型
        /// </summary>
        public GalnoZo.ContactFaceTypeEnum ContactFaceType { get; set; }
        /// <summary>
        /// Only the four color indices and the interference flag are set here; ContactFaceType
        /// starts at the enum's default value until the dialog's LoadData sets it.
        /// </summary>
        public ElectrodeContactSurfaceAnalysisData()
        {
            // Colors are read from a clone of the configured default check-point template, not
            // from the configuration object itself.
            var template = (ElectrodeCheckPointTemplate)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
            ElectrodeFaceColorID = template.ElectrodeShapeFitingFaceColor;

            PartFaceColorID = template.PartFitingFaceColor;

            ExclusionFaceColorID = template.ColorOfExclusionSurface;
            ExclusionFaceColorID2 = template.ColorOfExclusionSurface2;

            // Interference checking defaults to the electrode drawing configuration, and the user
            // can override it through the dialog's toggle.
            IsCheckInterference =
                    ConfigData.Config.DefaultElectrodeDrawingConfig.IsElectrodeInterferenceCheck;
        }
    }
}
