/*
 * Extends OperationApplication with a step index and defines the selection strategies an operation
 * can use to pick geometry. The strategy enum is nested here, yet the base class's
 * SelectionStrategy property refers to it, so both types depend on it. Every member carries an
 * explicit number from 0 to 63 with no gaps, plus English, Chinese and Japanese labels.
 * ManufacturingSchemeItemLabel is a separate small pair of an index and a name.
 */
using DormeTia;
using System;
using System.Runtime.Serialization;

namespace GalnoZo.CAM
{
    /// <summary>
    /// 加工方案项
    /// </summary>
    [Serializable]
    [Multilingual("Manufacturing Scheme Item", "加工方案项", "加工方案項")]
    public class ManufacturingSchemeItem : OperationApplication
    {
        /// <summary>
        /// The values are plain integers, not bit flags: there is no Flags attribute and the
        /// numbers are consecutive, so each combined choice gets its own member. For example,
        /// VerticalAndSteepFaces is 22, not VerticalFaces | SteepFaces; that would be 10 | 11 = 11,
        /// which is the value of SteepFaces.
        /// </summary>
        public enum SelectionStrategyEnum
        {
            /// <summary>
            /// ManualSelection is 0, the enum's default value. An item whose SelectionStrategy is
            /// never assigned therefore reads as ManualSelection.
            /// </summary>
            [Multilingual("Manual Selection", "手动选择", "手動選択")]
            [EnumMember]
            ManualSelection = 0,
            /// <summary>
            /// EnumMember makes data-contract serialization write the member name rather than the
            /// number. Renaming a member changes that output even when its number stays the same.
            /// </summary>
            [Multilingual("Electrode Body", "电极实体层", "電極ソリッド層")]
            [EnumMember]
            ElectrodeBody = 1,
            [Multilingual("Datum Plane", "基准平面", "基準平面")]
            [EnumMember]
            DatumPlane = 2,
            [Multilingual("All Faces", "形体所有面", "形状全曲面")]
            [EnumMember]
            AllFaces = 3,
            [Multilingual("All Planar Faces", "形体所有平面", "形状全平面")]
            [EnumMember]
            AllPlanarFaces = 4,
            /// <summary>
            /// Identifiers mix spellings and casing styles, such as DutamBoundary beside DatumBody,
            /// SELECT_FACES_CAVITY_MILL and 先MillAllPockets. Any lookup by name must match each
            /// identifier exactly as written, whatever its label says.
            /// </summary>
            [Multilingual("Dutam Boundary", "基准台边界", "基準境界")]
            [EnumMember]
            DutamBoundary = 5,
            [Multilingual("Dutam Fillet", "基准台圆角", "基準フィレット")]
            [EnumMember]
            DutamFillet = 6,
            [Multilingual("Electrode ID Text", "电极编号文字", "電極番号テキスト")]
            [EnumMember]
            ElectrodeIDText = 7,
            [Multilingual("Dutam Body", "基准实体层", "基準ソリッド層")]
            [EnumMember]
            DatumBody = 8,
            /// <summary>
            /// NonSteepFaces, VerticalFaces and SteepFaces are single categories. Their mixes
            /// appear later as separate values: 22 for vertical with steep, and 23 for planar with
            /// non-steep.
            /// </summary>
            [Multilingual("Non-Steep Faces", "非陡峭面", "非急斜面")]
            [EnumMember]
            NonSteepFaces = 9,
            [Multilingual("Vertical Faces", "垂直面", "垂直面")]
            [EnumMember]
            VerticalFaces = 10,
            [Multilingual("Steep Faces", "陡峭面", "急斜面")]
            [EnumMember]
            SteepFaces = 11,
            [Multilingual("Convex", "凸面", "凸面")]
            [EnumMember]
            Convex = 12,
            [Multilingual("Concave", "凹面", "凹面")]
            [EnumMember]
            Concave = 13,
            /// <summary>
            /// EleTopBoundary's English label is just "Top Boundary", so the label does not show
            /// the Ele prefix of the identifier.
            /// </summary>
            [Multilingual("Top Boundary", "顶部毛胚边界", "トップブランク境界")]
            [EnumMember]
            EleTopBoundary = 14,
            [Multilingual("Dutam Steep Faces", "基准台陡峭面", "基準急斜面")]
            [EnumMember]
            DutamSteepFaces = 15,
            [Multilingual("Electrode Geometry Boundary", "电极形体边界", "電極形状境界")]
            [EnumMember]
            ElectrodeGeometryBoundary = 16,
            /// <summary>
            /// DatumPlanBoundaryMultiLayer (17) is a distinct value from DatumPlane (2) and
            /// DatumPlaneTopBoundary (20). Choosing the multi-layer form means storing 17, not a
            /// flag added to 2.
            /// </summary>
            [Multilingual("Datum Plan Boundary MultiLayer", "基准平面边界多层", "基準平面マルチレイヤー")]
            [EnumMember]
            DatumPlanBoundaryMultiLayer = 17,
            [Multilingual("All Body Planar Faces Boundary", "所有形体平面边界", "全形状平面境界")]
            [EnumMember]
            EleAllBoundedPlaneBoundary = 18,
            [Multilingual("Electrode and Datum Body", "电极与基准实体层", "電極と基準ソリッド層")]
            [EnumMember]
            EleAndDatumBody = 19,
            [Multilingual("Datum Plane Top Boundary", "基准平面上边界", "基準平面上境界")]
            [EnumMember]
            DatumPlaneTopBoundary = 20,
            [Multilingual("Electrode Outer Side Walls", "电极最外围侧壁面", "電極最外周側壁")]
            [EnumMember]
            ElectrodeOuterSideWalls = 21,
            [Multilingual("Vertical and Steep Faces", "垂直面+陡峭面", "垂直面＋急斜面")]
            [EnumMember]
            VerticalAndSteepFaces = 22,
            [Multilingual("Planar and Non-Steep Faces", "平面+非陡峭面", "平面＋非急斜面")]
            [EnumMember]
            PlanarAndNonSteepFaces = 23,
            // 24 on: strategies the electrode programming code tests for by name (appended, so
            // stored numbers keep their meaning).
            [Multilingual("Circle External Dashed Line", "圆外虚线", "円外破線")]
            [EnumMember]
            CircleExternalDashedLine = 24,
            /// <summary>
            /// ElectrodeAllBoundedPlanesMultiLayer (25) is the multi-layer form of
            /// EleAllBoundedPlaneBoundary (18), going by its label. It is numbered after 24, so the
            /// two are not adjacent.
            /// </summary>
            [Multilingual("All Body Planar Faces Boundary MultiLayer", "所有形体平面边界多层", "全形状平面境界マルチレイヤー")]
            [EnumMember]
            ElectrodeAllBoundedPlanesMultiLayer = 25,
            /// <summary>
            /// 先MillAllPockets (26) and 先MillAllPockets单独出刀 (27) are told apart in their English
            /// labels only by ", Separate Toolpaths".
            /// </summary>
            [Multilingual("Mill All Pockets First", "先铣所有型腔", "全ポケット先行")]
            [EnumMember]
            先MillAllPockets = 26,
            [Multilingual("Mill All Pockets First, Separate Toolpaths", "先铣所有型腔单独出刀", "全ポケット先行（個別出力）")]
            [EnumMember]
            先MillAllPockets单独出刀 = 27,
            /// <summary>
            /// Both this and ImmergeMillingMethod2 are labelled Plunge Milling, but they are
            /// separate values 28 and 29. Code branching on the strategy has to name each one; the
            /// same applies to ScanBack1 and ScanBack2 at 36 and 37.
            /// </summary>
            [Multilingual("Plunge Milling", "插铣", "突っ込み加工")]
            [EnumMember]
            ImmergeMillingMethod = 28,
            [Multilingual("Plunge Milling 2", "插铣2", "突っ込み加工2")]
            [EnumMember]
            ImmergeMillingMethod2 = 29,
            [Multilingual("Classic Pocket Planar Finish", "经典型腔平面精加工", "クラシックポケット平面仕上げ")]
            [EnumMember]
            ClassicPocketPlanarFinishis = 30,
            [Multilingual("Textured Surface", "纹理面", "テクスチャ面")]
            [EnumMember]
            TexturTexturedSurface = 31,
            [Multilingual("Non-Cut", "不切削", "非切削")]
            [EnumMember]
            NonCut = 32,
            [Multilingual("Inspection Geometry", "检测几何体", "検査形状")]
            [EnumMember]
            InspectionGeometry = 33,
            [Multilingual("Housing Geometry", "壳体几何体", "ハウジング形状")]
            [EnumMember]
            HousingGeometry = 34,
            [Multilingual("PCB Circuit Graph", "PCB电路图", "PCB回路図")]
            [EnumMember]
            PCBCircuitGraph = 35,
            [Multilingual("Scan Back 1", "回扫1", "スキャンバック1")]
            [EnumMember]
            ScanBack1 = 36,
            [Multilingual("Scan Back 2", "回扫2", "スキャンバック2")]
            [EnumMember]
            ScanBack2 = 37,
            [Multilingual("Flexible Boundary", "柔性边界", "フレキシブル境界")]
            [EnumMember]
            FlexibleBndry = 38,
            [Multilingual("Side Faces", "侧面", "側面")]
            [EnumMember]
            SideFaces = 39,
            /// <summary>
            /// Planar_TopFace (40), Sid_Plane_TopFace (41), Hybrid_SideandPlane (42) and
            /// SideFaces_Hole (43) each stand for one fixed combination. Their relation to
            /// SideFaces (39) exists only in the labels, not in the numbers.
            /// </summary>
            [Multilingual("Planar Top Face", "平面顶面", "平面上面")]
            [EnumMember]
            Planar_TopFace = 40,
            [Multilingual("Side and Planar Top Faces", "侧面+平面顶面", "側面＋平面上面")]
            [EnumMember]
            Sid_Plane_TopFace = 41,
            [Multilingual("Hybrid Side and Plane", "侧面与平面混合", "側面と平面ハイブリッド")]
            [EnumMember]
            Hybrid_SideandPlane = 42,
            [Multilingual("Side Faces and Holes", "侧面+孔", "側面＋穴")]
            [EnumMember]
            SideFaces_Hole = 43,
            [Multilingual("Cavity Faces", "型腔面", "キャビティ面")]
            [EnumMember]
            CavitySfaces = 44,
            /// <summary>
            /// Values 45 to 49 share the SELECT_FACES prefix and differ by the milling kind given
            /// in their labels. Values 50, 53 and 54 form the SELECT_SURFACE group, with 51, 52 and
            /// 55 between or after them.
            /// </summary>
            [Multilingual("Select Faces (Cavity Mill)", "选择面（型腔铣）", "面選択（キャビティミル）")]
            [EnumMember]
            SELECT_FACES_CAVITY_MILL = 45,
            [Multilingual("Select Faces (Face Milling)", "选择面（面铣）", "面選択（フェースミル）")]
            [EnumMember]
            SELECT_FACES_FACE_MILLING = 46,
            [Multilingual("Select Faces (Planar Milling)", "选择面（平面铣）", "面選択（平面ミル）")]
            [EnumMember]
            SELECT_FACES_PLANAR_MILLING = 47,
            [Multilingual("Select Faces (Rest Milling)", "选择面（残料铣）", "面選択（残り加工）")]
            [EnumMember]
            SELECT_FACES_REST_MILLING = 48,
            [Multilingual("Select Faces (Rest Mill Floor)", "选择面（残料铣底面）", "面選択（残り加工底面）")]
            [EnumMember]
            SELECT_FACES_RST_MILL_FLOOR = 49,
            [Multilingual("Select Surface", "选择曲面", "曲面選択")]
            [EnumMember]
            SELECT_SURFACE = 50,
            [Multilingual("Custom Surface Along Curve", "沿曲线自定义曲面", "曲線沿いカスタム曲面")]
            [EnumMember]
            CUSTOM_SURFACE_ALONG_CURVE = 51,
            [Multilingual("Automatic Face Detection", "自动识别面", "面自動検出")]
            [EnumMember]
            AUTOMATIC_FACE_DETECTION = 52,
            [Multilingual("Select Surface (Solid Input)", "选择曲面（实体输入）", "曲面選択（ソリッド入力）")]
            [EnumMember]
            SELECT_SURFACE_OPTIONS_WITH_SOLID_INPUT = 53,
            [Multilingual("Select Surface (Curve Input)", "选择曲面（曲线输入）", "曲面選択（曲線入力）")]
            [EnumMember]
            SELECT_SURFACE_OPTIONS_WITH_CURVE_INPUT = 54,
            [Multilingual("Custom Independent Planar Surface", "自定义独立平面", "カスタム独立平面")]
            [EnumMember]
            UF_SCENAR_SEL_CUSTOM_SURF_INDEP_PLANAR = 55,
            // 56 on: strategies whose offset faces the surface offset dialog adds to the cut area.
            [Multilingual("Boolean Union", "布尔合并", "ブール和")]
            [EnumMember]
            布尔union = 56,
            /// <summary>
            /// Union and subtract come in pairs, each subtract one above its union: 56/57 as
            /// bodies, 58/59 by faces, and 60/61 by faces ignoring holes.
            /// </summary>
            [Multilingual("Boolean Subtract", "布尔减去", "ブール差")]
            [EnumMember]
            布尔Subtract = 57,
            [Multilingual("Boolean Union (Faces)", "布尔合并（面）", "ブール和（面）")]
            [EnumMember]
            布尔union_face = 58,
            [Multilingual("Boolean Subtract (Faces)", "布尔减去（面）", "ブール差（面）")]
            [EnumMember]
            布尔Subtract_face = 59,
            [Multilingual("Boolean Union (Faces, Ignore Holes)", "布尔合并（面，忽略孔）", "ブール和（面、穴無視）")]
            [EnumMember]
            布尔union_Face_IgnoreHole = 60,
            [Multilingual("Boolean Subtract (Faces, Ignore Holes)", "布尔减去（面，忽略孔）", "ブール差（面、穴無視）")]
            [EnumMember]
            布尔Subtract_Face_IgnoreHole = 61,
            [Multilingual("Simple", "简易", "簡易")]
            [EnumMember]
            简易 = 62,
            /// <summary>
            /// 方与体 (63) is the highest value, so any range check on a stored strategy number runs
            /// from 0 to 63.
            /// </summary>
            [Multilingual("Box and Body", "方与体", "箱と体")]
            [EnumMember]
            方与体 = 63,

        }
        /// <summary>
        /// 步骤索引
        /// </summary>
        [Multilingual("Step Index", "步骤索引", "手順索引")]
        public int StepIndex { get; set; }

    }

    /// <summary>
    /// Pairs an integer index with a name for one operation step. Nothing in this class ties
    /// labelIndex to OperationStepEnum values.
    /// </summary>
    public class ManufacturingSchemeItemLabel
    {
        [Multilingual("Operation Step Index", "操作步骤索引", "操作手順索引")]
        [ShowOnColumn(false, 0, 50)]
        public int labelIndex { get; set; }
        [Multilingual("Operation Step", "操作步骤", "操作手順")]
        [ShowOnColumn(true, 1, 150)]
        public string labelName { get; set; }
    }
}
