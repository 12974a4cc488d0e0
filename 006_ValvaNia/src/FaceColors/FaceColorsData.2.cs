/*
 * Holds the state for one face-coloring session and applies NX colors to faces. FacePickS is a
 * table of color slots filled by Init from the first electrode base template in the global
 * configuration, or from an empty template when there is none. SetFaceColor paints each
 * displayable object in Facetg with the color of the first slot marked selected. CencelFaceColor
 * and SetFaceTranslucency act on the tags in Canface instead. The caller must fill Facetg, Canface
 * and the selection flags before calling these methods.
 */
using ValvaNia.Utils;
using NXOpen;
using System.Diagnostics;
using System.Linq;

namespace ValvaNia.FaceColors
{
    public class FaceColorsData
    {
        // NX的转换面数据
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TaggedObject[] facetg;

        // 记录操作过的面
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Tag[] canface;

        // 是否为整个装配体
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool isEntireAss;

        /// <summary>
        /// One slot per color row. The array length decides how many slots Init fills.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private GalnoZo.Config.FaceColorConfig[] facePickS;


        public TaggedObject[] Facetg
        {
            get
            {
                return facetg;
            }
            set
            {
                facetg = value;
            }
        }
        public Tag[] Canface
        {
            get
            {
                return canface;
            }
            set
            {
                canface = value;
            }
        }

        // 是否选择一整个装配体 true 选择整个装配体   false 选择面

        public bool IsEntireAss
        {
            get
            {
                return isEntireAss;
            }
            set
            {
                isEntireAss = value;
            }
        }

        public GalnoZo.Config.FaceColorConfig[] FacePickS
        {
            get
            {
                return facePickS;
            }
            set
            {
                facePickS = value;
            }
        }

        public FaceColorsData()
        {
        }

        /// <summary>
        /// Allocates colorCount + 1 slots, so 31 gives indices 0 to 31, then fills them. Init needs
        /// FacePickS to be allocated already, and the parameterless constructor leaves it null.
        /// </summary>
        public FaceColorsData(int colorCount)
        {
            FacePickS = new GalnoZo.Config.FaceColorConfig[colorCount + 1];
            Init();
        }

        public void Init()
        {
            var systemSettings = GalnoZo.Config.ConfigData.Config;
            var effectSettings = systemSettings.ElectrodeBaseTemplateConfigs;
            // Only the first template is read. The ?? supplies an empty config when the template
            // list is empty.
            var templateConfig = effectSettings.FirstOrDefault() ?? new GalnoZo.Config.ElectrodeBaseConfig();

            for (int i = 0; i < FacePickS.Length; i++)
            {
                FacePickS[i] = new GalnoZo.Config.FaceColorConfig();
                // Example: a template with 5 colors fills slots 0 to 4 from the template and
                // blanks slots 5 to 31 with an empty name and color 0.
                if (i < templateConfig.FaceColorConfigs.Count)
                {
                    FacePickS[i].Name = templateConfig.FaceColorConfigs[i].Name;
                    FacePickS[i].ColorID = templateConfig.FaceColorConfigs[i].ColorID;
                }
                else
                {
                    FacePickS[i].Name = string.Empty;
                    FacePickS[i].ColorID = 0;
                    FacePickS[i].IsSelectBool = false;
                }
            }
        }

        public void SetFaceColor()
        {
            // There is nothing to paint until a selection has been stored.
            if (Facetg == null)
                return;

            // 查找第一个选中的面颜色配置
            for (int i = 0; i < FacePickS.Length; i++)
            {
                var facePickS = FacePickS[i];

                // 检查是否为选中状态
                if (facePickS.IsSelectBool == false)
                    continue;

                // 应用颜色到面
                foreach (var item in Facetg)
                {
                    // Objects that cannot carry a display color are skipped.
                    if (!(item is DisplayableObject display))
                    {
                        continue;
                    }
                    SolidColorTool.SetObjColor(display, facePickS.ColorID, 0);
                }
                // Returning here applies only the first selected slot, even when several flags are
                // true. With no selected slot, nothing is painted.
                return;
            }
        }

        public void CencelFaceColor()
        {
            // 批量撤销面颜色设置
            var theSession = NXOpen.UF.UFSession.GetUFSession();

            if (Canface == null || Canface.Length == 0)
                return;

            foreach (var taggedTag in Canface)
            {
                var tagToStag = theSession.GetObjectManager().GetTaggedObject(taggedTag);
                var faceToFace = tagToStag as DisplayableObject;
                var face = faceToFace as Face;
                // Each face gets the color of the body it belongs to.
                var body = face.GetBody();
                SolidColorTool.SetObjColor(faceToFace, body.Color, 0);
            }
        }

        public void SetFaceTranslucency()
        {
            // Passes all of Canface to the tool with false as its flag. SolidColorTool decides
            // what that flag selects.
            SolidColorTool.SetFaceTranslucency(Canface, false);
        }
    }
}
