/*
 * Holds the face-coloring settings for electrodes and applies them. The color slots are filled
 * from the first electrode base template in the loaded system configuration. `SetFaceColor` paints
 * the faces in `Facetg` with the first selected slot's NX color. `CencelFaceColor` resets each
 * face in `Canface` to its owning body's color. `SetFaceTranslucency` hands `Canface` to
 * `SolidColorTool` with the flag false. `Init` needs `FacePickS` to be allocated first, which only
 * the `int` constructor does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;
using System.Windows.Forms;
using GalnoZo.Config;
using ValvaNia.Utils;

namespace ValvaNia.FaceColors
{
    /// <summary>
    /// The face arrays are filled by the caller. `FacePickS` is null after the parameterless
    /// constructor, so `Init` or `SetFaceColor` would fail on an instance built that way.
    /// </summary>
    public class FaceColorsData
    {
        /// <summary>
        /// 要上色并标记为上色体的面
        /// </summary>
        public TaggedObject[] Facetg { get; set; }
        /// <summary>
        /// 还原的颜色面
        /// </summary>
        public Tag[] Canface { get; set; }
        /// <summary>
        /// 是否整体上色DialogData
        /// </summary>
        public bool IsEntireAss { get; set; }
        /// <summary>
        /// 电极表面颜色规格设置
        /// </summary>
        public GalnoZo.Config.FaceColorConfig[] FacePickS { get; set; } //#样例
        #region 构造
        public FaceColorsData()
        {
        }
        /// <summary>
        /// Allocates the slot array and fills it right away.
        /// </summary>
        public FaceColorsData(int colorCount)
        {
            // One slot more than requested: with `colorCount` = 5 the array has 6 entries, indexes
            // 0 to 5.
            FacePickS = new GalnoZo.Config.FaceColorConfig[colorCount + 1]; //#样例
            Init();
        }
        #endregion
        #region 常用方法
        #region 初始化【加载颜色表面配置文件信息到表面颜色对象】 - FaceColorsData
        public void Init()
        {
            SystemConfig systemConfig = ConfigData.Config;
            List<ElectrodeBaseConfig> electrodeBaseConfigs = systemConfig.ElectrodeBaseTemplateConfigs;
            // With no templates configured, a new `ElectrodeBaseConfig` is used in place of the
            // first one.
            ElectrodeBaseConfig electrodeBase = electrodeBaseConfigs.FirstOrDefault() ?? new ElectrodeBaseConfig();
            for (int i = 0; i < FacePickS.Length; i++) //FacePickS.Length - 电极颜色组的个数
            {
                FacePickS[i] = new GalnoZo.Config.FaceColorConfig();
                // Slots with a matching template entry copy its name and color. Their
                // `IsSelectBool` is not set here, so it keeps whatever value a new
                // `FaceColorConfig` has.
                if (i < electrodeBase.FaceColorConfigs.Count)
                {
                    FacePickS[i].Name = electrodeBase.FaceColorConfigs[i].Name; //类型名称
                    FacePickS[i].ColorID = electrodeBase.FaceColorConfigs[i].ColorID; //NX颜色值
                }
                else
                {
                    // Slots beyond the template's color list get an empty name, color 0 and are
                    // explicitly unselected.
                    FacePickS[i].Name = string.Empty;
                    FacePickS[i].ColorID = 0;
                    FacePickS[i].IsSelectBool = false;
                }
            }
        }
        #endregion
        /// <summary>
        /// 著色体
        /// </summary>
        public void SetFaceColor()
        {
            // With nothing to color, the method returns before looking at the slots.
            if (Facetg == null)
                return;
            for (int n = 0; n < FacePickS.Length; n++)
            {
                GalnoZo.Config.FaceColorConfig ColorPick = FacePickS[n];
                // Only the first selected slot is used. If slots 2 and 4 are both selected, the
                // faces take slot 2's color.
                if (ColorPick.IsSelectBool)
                {
                    foreach (NXOpen.TaggedObject item in Facetg)
                    {
                        NXOpen.DisplayableObject dobject = item as NXOpen.DisplayableObject;
                        // Objects that are not displayable are skipped, not treated as errors.
                        if (dobject == null)
                        {
                            continue;
                        }

                        SolidColorTool.SetObjColor(dobject, ColorPick.ColorID, 0);
                    }
                    // Stops after applying one color, so later selected slots never override it.
                    break;
                }
            }
        }
        /// <summary>
        /// 恢复原色
        /// </summary>
        public void CencelFaceColor()
        {

            UFSession uFSession = UFSession.GetUFSession();
            // Nothing to restore when the list is null or empty.
            if (Canface == null || Canface.Length == 0)
                return;
            foreach (var item in Canface)
            {
                var taggedObject = uFSession.GetObjectManager().GetTaggedObject(item);
                var dobject = taggedObject as DisplayableObject;
                var face = dobject as Face;
                // The face takes the color of the body it belongs to, which undoes any color set
                // on the face itself.
                var body = face.GetBody();
                SolidColorTool.SetObjColor(dobject, body.Color, 0);
            }
        }
        /// <summary>
        /// Passes the restore list, not `Facetg`, together with the false flag.
        /// </summary>
        public void SetFaceTranslucency()
        {
            SolidColorTool.SetFaceTranslucency(Canface, false);
        }
        #endregion
    }
}
