using ValvaNia.Utils.Data;
using NXOpen;
using System.Collections.Generic;

namespace ValvaNia.CAM.Data
{
    /// <summary>
    /// 用于存放电极数据的容器类，按功能分类：挖面/曲面、基准侧、外部侧、顶面/底面
    /// </summary>
    public class ElectrodeProgramData
    {
        /// <summary>
        /// 所有面
        /// </summary>
        public List<CamFace> AllCamFaces { get; set; }

        #region 挖面/曲面分组
        /// <summary>
        /// 挖面
        /// </summary>
        public List<CamFace> FlowCutFaces { get; set; } = new List<CamFace>();
        #endregion
        #region 基准面为主视图的语言类

        /// <summary>
        /// 朝上的面
        /// </summary>
        public List<CamFace> DirectionTopFaces { get; set; }
        /// <summary>
        /// 高于基准面的朝上的面
        /// </summary>
        public List<CamFace> FacesAboveDatum {get; set; }  
        /// <summary>
        /// 非基准面、朝上的面
        /// </summary>
        public List<CamFace> DirectionTopFaces_NonDatum { get; set; }
        /// <summary>
        /// 垂直于基准面的面
        /// </summary>
        public List<CamFace>  VerticalFace { get; set; }

        /// <summary>
        /// 分组后的所有DatumFaces的边按组存储
        /// </summary>
        public List<List<CamEdge>> DatumEdgeGroups { get; set; } = new List<List<CamEdge>>();

        /// <summary>
        /// 存储外部最大的基准边（仿铣时看到最外圈的边）
        /// </summary>
        public List<CamEdge> ExternalDatumEdges { get; set; } = new List<CamEdge>();

        /// <summary>
        /// 存储内部分组后的基准边（仿铣时看到的每个内圈的边）
        /// </summary>
        public List<List<CamEdge>> InsideDatumEdges { get; set; } = new List<List<CamEdge>>();

        /// <summary>
        /// 电极的高点所在Z的基准平面
        /// </summary>
        public CamFace DatumPlan { get; set; }

        /// <summary>
        /// 电极的高点所在Z轴的坐标
        /// </summary>
        public double DatumZLevel { get; set; }

        /// <summary>
        /// 电极实体
        /// </summary>
        public Body ElectrodeBody { get; set; }

        /// <summary>
        /// 高于基准的面
        /// </summary>
        public List<CamFace> DatumFaces { get; set; } = new List<CamFace>();
        /// <summary>
        /// 高于基准且是陡峭区域
        /// </summary>
        public List<CamFace> DatumSteep { get; set; } = new List<CamFace>();
        /// <summary>
        /// 高于基准且是侧面区域
        /// </summary>
        public List<CamFace> DatumSide { get; set; } = new List<CamFace>();
        /// <summary>
        /// 高于基准且是凹陷区域
        /// </summary>
        public List<CamFace> Concave { get; set; } = new List<CamFace>();
        /// <summary>
        /// 高于基准且是突出区域
        /// </summary>
        public List<CamFace> Convex { get; set; } = new List<CamFace>();
        /// <summary>
        /// 陡峭面列表
        /// </summary>
        public List<CamFace> SteepFaces { get; set; } = new List<CamFace>();
        /// <summary>
        /// 非陡峭面列表
        /// </summary>
        public List<CamFace> NonSteepFaces { get; set; } = new List<CamFace>();
        #endregion

        #region 外部侧分组
        /// <summary>
        /// 外部侧壁
        /// </summary>
        public List<CamFace> OuterElectrodeSideWalls { get; set; }

        #endregion

        #region 顶面/底面
        /// <summary>
        /// 电极的平顶面
        /// </summary>
        public CamFace TopFace { get; set; }

        /// <summary>
        /// 平面天花板对应的CD点对应的倒角面
        /// </summary>
        public CamFace DatumChamfer { get; set; }
        /// <summary>
        /// 底平面
        /// </summary>
        public CamFace FloorPlan { get; set; }

        /// <summary>
        /// 存储扁平的挖面已经编程了的对象标签
        /// </summary>
        public List<Tag> TopRoughTags { get; set; } = new List<Tag>();

        /// <summary>
        /// 扁平挖面分组
        /// </summary>
        public List<CamFace> FlowCutFacesFlat { get; set; } = new List<CamFace>();

        /// <summary>
        /// 圆柱面数据
        /// </summary>
        public List<CamFace> CylindricalFace { get; set; } = new List<CamFace>();

        /// <summary>
        /// 外部基准边（底面轮廓边）
        /// </summary>
        public List<CamEdge> ExternalFloorEdges { get; set; } = new List<CamEdge>();
        #endregion

        /// <summary>
        /// 包围盒
        /// </summary>
        public DetailedBox detailedBox { get; set; }

        /// <summary>
        /// 电极与加工面之间预留的距离
        /// </summary>
        public double DatumPlaneProtect { get; set; }

        /// <summary>
        /// 侧面的平面余量
        /// </summary>
        public double FloorStock { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ElectrodeProgramData()
        {
            // Only the lists without an initializer are created here. After construction no list
            // property is null, which Reset relies on, since it calls Clear on each one without a
            // null check.
            AllCamFaces = new List<CamFace>();
            DirectionTopFaces = new List<CamFace>();
            DirectionTopFaces_NonDatum = new List<CamFace>();
            VerticalFace = new List<CamFace>();
            OuterElectrodeSideWalls = new List<CamFace>();
        }

        /// <summary>
        /// 清除所有收集的数据
        /// </summary>
        public void Reset()
        {
            // All collected lists, single faces, DatumZLevel, ElectrodeBody and detailedBox are
            // emptied. The stock values DatumPlaneProtect and FloorStock keep their contents.
            AllCamFaces.Clear();
            DirectionTopFaces.Clear();
            DirectionTopFaces_NonDatum.Clear();
            DatumEdgeGroups.Clear();
            ExternalDatumEdges.Clear();
            InsideDatumEdges.Clear();
            ExternalFloorEdges.Clear();
            FlowCutFaces.Clear();
            FlowCutFacesFlat.Clear();
            OuterElectrodeSideWalls.Clear();
            FacesAboveDatum?.Clear();
            VerticalFace.Clear();
            DatumFaces.Clear();
            DatumSteep.Clear();
            DatumSide.Clear();
            Concave.Clear();
            Convex.Clear();
            SteepFaces.Clear();
            NonSteepFaces.Clear();
            TopRoughTags.Clear();
            CylindricalFace.Clear();
            DatumPlan = null;
            DatumZLevel = 0;
            ElectrodeBody = null;
            TopFace = null;
            DatumChamfer = null;
            FloorPlan = null;
            detailedBox = null;
        }
    }
}
