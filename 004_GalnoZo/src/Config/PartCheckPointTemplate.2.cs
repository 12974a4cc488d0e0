/*
 * Holds the settings for placing part check points and drawing them: the default probe stylus,
 * edge and retreat distances, a point colour, a drawing template with its projection angle and
 * layer, and the rectangles for the area and isometric views. Name falls back to "PartCheckPoint"
 * when unset, and Clone passes this class to the generic Clone call.
 */
using DormeTia;
using System;
using System.Drawing;

namespace GalnoZo.Config
{
    [Serializable]
    [Multilingual("Part check point Template", "零件检测点模板", "部品検査ポイントテンプレート")]
    public class PartCheckPointTemplate : iClone
    {

        /// <summary>
        /// Starts false, as it has no initializer.
        /// </summary>
        [ConfigType("Option", "选项", "Option", "オプション")]
        [Multilingual("Measuring needle rotation angle prompt information", "测量针转角度提示信息", "Measuring needle rotation angle prompt information", "測針回転角度のヒント情報")]
        public bool IsMeasuringNeedleRotationAnglePromptInformation { get; set; }

        /// <summary>
        /// Default stylus text is "D6-150"; ShowOnColumn(false) keeps the same setting as Name and
        /// ID.
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Default probe stylus", "默认探测针名称", "デフォルトの探針名")]
        [ShowOnColumn(false)]
        public string DefaultProbeStylus { get; set; } = "D6-150";

        [ConfigType("General", "常规", "通常")]
        [Multilingual("Template Name", "模板名称", "テンプレート名")]
        [ShowOnColumn(false)]
        [FilePath]
        public string TemplateName { get; set; } = "\\application\\PartProbeStylus.prt";
        /// <summary>
        /// Defaults: 1.5 from a datum-plane point to the edge, 2 from a datum-side point to the
        /// edge, and 1.5 from a datum-side point to the top edge.
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Datum plane, Check point to edge distance", "基准平面,检测点到边的距离", "基準面、検出点からエッジまでの距離")]
        public double DatumPlaneCheckPointToEdgeDistance { get; set; } = 1.5;
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Datum side, Check point to edge distance", "基准侧面,检测点到边的距离", "基準側面、検出点からエッジまでの距離")]
        public double DatumSideCheckPointToEdgeDistance { get; set; } = 2;
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Datum side, Check point to top edge distance", "基准侧面,检测点到顶边的距离", "基準側面、チェックポイントから上端までの距離")]
        public double DatumSideCheckPointToTopEdgeDistance { get; set; } = 1.5;
        /// <summary>
        /// Default of 0.5.
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Default retreat distance", "默认回退点距离", "デフォルトのフォールバックポイント間隔")]
        public double DefaultRetreatDistance { get; set; } = 0.5;
        /// <summary>
        /// The default 211 lies inside the 0 to 216 range set by IntegerDoubleRange.
        /// </summary>
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Display the color of the point", "显示点的颜色", "Display the color of the point", "ドットの色を表示します")]
        [IntegerDoubleRange(0, 216)]
        [MtNXColorID]
        public int PointTagColor { get; set; } = 211;

        /// <summary>
        /// Backs Name below, though declared above ID; null means "use the default name".
        /// </summary>
        private string _name;
        [ConfigType("General", "常规", "通常")]
        [Multilingual("Number", "编号", "番号")]
        [ShowOnColumn(false)]
        public int ID { get; set; }

        [ConfigType("General", "常规", "通常")]
        [Multilingual("Name", "名称", "お名前")]
        [ShowOnColumn(false)]
        public string Name
        {
            // A null field is replaced on read by "PartCheckPoint" and stored, so assigning null
            // restores that default while an empty string stays empty.
            get
            {
                if (_name == null)
                    _name = "PartCheckPoint";
                return _name;
            }
            set { _name = value; }
        }




        [ConfigType("Drawing", "制图", "製図")]
        [Multilingual("Drawing Template Name", "图框模板名称", "図枠テンプレート名")]
        [ShowOnColumn(false)]
        [FilePath]
        public string DrawingTemplateName { get; set; } = "\\application\\A4_PartSymmetry.prt";
        /// <summary>
        /// Defaults to third-angle projection.
        /// </summary>
        [ConfigType("Drawing", "制图", "製図")]
        [Multilingual("Projection angle", "投影视角", "Projection angle", "投影ビュー")]
        [ShowOnColumn(false)]
        public SheetProjectionAngle ProjectionAngle { get; set; } = SheetProjectionAngle.Third;
        [ConfigType("Drawing", "制图", "製図")]
        [Multilingual("Drawing layer", "绘图层", "Drawing layer", "描画レイヤー")]
        public int DrawingLayer { get; set; } = 230;

        /// <summary>
        /// Read as X, Y, Width, Height: the area view spans X 25 to 185 and Y 25 to 175.
        /// </summary>
        [ConfigType("View", "视图", "ビュー")]
        [Multilingual("Area View (X,Y,Width,Height)", "区域视图(X,Y,Width,Height)", "エリアビュー(X,Y,Width,Height)")]
        public Rectangle ViewArea { get; set; } = new Rectangle(25, 25, 160, 150);
        /// <summary>
        /// Spans X 200 to 260 and Y 60 to 120, so it starts 15 to the right of the area view's
        /// right edge at 185.
        /// </summary>
        [ConfigType("View", "视图", "ビュー")]
        [Multilingual("Isometric View(X,Y,Width,Height)", "等角视图(X,Y,Width,Height)", "等角ビュー(X,Y,Width,Height)")]
        public Rectangle IsometricView { get; set; } = new Rectangle(200, 60, 60, 60);
        /// <summary>
        /// Default gap of 15 between the top and front views.
        /// </summary>
        [ConfigType("View", "视图", "ビュー")]
        [Multilingual("Top And Font View Interval", "俯视图与前视图间隔", "上面図と正面図の間隔")]
        public int TopAndFontViewInterval { get; set; } = 15;

        /// <summary>
        /// Hands the copy to the generic Clone call with this class as the type argument.
        /// </summary>
        public object Clone()
        {
            return this.Clone<PartCheckPointTemplate>();
        }
    }
}
