/*
 * Holds one drawing sheet of one electrode. It keeps the electrode attribute, the electrode
 * objects, the views, the layout boxes, and many dimension anchor points and angle-line points
 * that the drawing code fills in as it places views and annotations. Every list property is either
 * created in the constructor or given an inline initialiser, so none is null on a new object.
 * CloneFor builds a copy for another parent that carries over only the attribute, the main layer,
 * the multi-body flag and references, the electrode objects and the check attributes. Views,
 * boxes, points, coordinates and erase lists start fresh on the copy.
 */
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using GalnoZo.Config;
using UF_DRAW = NXOpen.UF.UFDraw;
using Point = System.Drawing.Point;
using System.Drawing;
using ValvaNia.Utils;
using ValvaNia.ElectrodeBase;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Only Attribute, the electrode objects and the parent are set by the constructor. The boxes
    /// and dimension points stay null or default until the drawing code assigns them.
    /// </summary>
    public class SheetData//图面对象
    {
        #region 图幅属性
        /// <summary>
        /// Bounding box used to size and place the parts view.
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox PartsViewBox { get; set; }
        /// <summary>
        /// Bounding box used to size and place the isometric parts view.
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox PartIsometricViewBox { get; set; }
        #endregion
        /// <summary>
        /// 模号
        /// </summary>
        public ElectrodeAttribute Attribute { get; set; }
        /// <summary>
        /// 新建的图幅名称
        /// </summary>
        public string SheetName { get; set; }
        /// <summary>
        /// 视图在图幅的序号
        /// </summary>
        public int PageNumber { get; set; }
        /// <summary>
        /// 视图列表
        /// </summary>
        public List<ViewData> Views { get; set; }
        /// <summary>
        /// 电极区域布局
        /// </summary>
        public ElectrodeAreaLayout electrodeArea { get; set; }
        /// <summary>
        /// 部件区域布局
        /// </summary>
        public ElectordePartAreaLayout partAreaLayout { get; set; }
        /// <summary>
        /// 图纸包含的电极
        /// </summary>
        public List<NXOpen.NXObject> ElectrodeNxObjects { get; set; }
        /// <summary>
        /// 电极所在的图层
        /// </summary>
        public int MainElectrodeLayer { get; set; }
        /// <summary>
        /// 电极的区域盒子
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox ElectrodeViewBox { get; set; }
        /// <summary>
        /// 电极形状区域盒子（包括最大长度和宽度内的基准面；形状包括角度部分；）
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox ElectrodeShapeBox { get; set; }
        /// <summary>
        /// 电极底座区域盒子
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox ElectrodeBaseBox { get; set; }
        /// <summary>
        /// 电极底座及增大区域盒子（包括最大长度和宽度内的基准面；基本包含所有需要安放电极有关的内容；）
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox ElectrodeBaseMaxBox { get; set; }
        /// <summary>
        /// 电极区域盒子 主要来自底座模型面和片体包裹(基础坐标系下)
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox ElectrodeIsometricViewBox { get; set; }
        /// <summary>
        /// 基准缩放框，主要是前是导体周围, 左是最大高度的圆柱或者圆锥
        /// </summary>
        public ValvaNia.Utils.Data.DetailedBox ElectrodeDatumZoomBox { get; set; }

        /// <summary>
        /// Back-reference given by the constructor. CloneFor sets it to the new parent instead of
        /// copying it.
        /// </summary>
        public ElectrodeDrawingData ParentDrawingData { get; set; } 
        /// <summary>
        /// 图幅集合
        /// </summary>
        public List<DrawingSheet> DrawingSheets = new List<DrawingSheet>();
        /// <summary>
        /// 视角集合
        /// </summary>
        public List<ViewTypeEnum> ElectrodeViewTypes = new List<ViewTypeEnum>();
        /// <summary>
        /// 需要检查的模型
        /// </summary>
        public List<DormeTia.ElectrodeAttribute> CheckAttributes { get; set; } = new List<DormeTia.ElectrodeAttribute>();

        /// <summary>
        /// Per-body data keyed by electrode object. It starts empty and is not carried over by
        /// CloneFor.
        /// </summary>
        public Dictionary<NXObject, ElectrodeBodyData> ElectrodeNxObjectsData { get; set; } = new Dictionary<NXObject, ElectrodeBodyData>();
        /// <summary>
        /// 电极tag列表
        /// </summary>
        public List<Tag> ElectrodeBodyTags { get; set; } = new List<Tag>();
        /// <summary>
        /// 坐标点
        /// </summary>
        public List<ElectrodeCoordinate> ElectrodeCoordinates { get; set; } = new List<ElectrodeCoordinate>();

        //隐藏的电极的组件
        public List<NXObject> HideElectrodeComponents { get; set; } = new List<NXObject>();
        /// <summary>
        /// Objects erased at the sheet level. These are kept apart from ElectrodeLayerEraseObjects
        /// and from each view's own EraseObjects.
        /// </summary>
        public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();
        /// <summary>
        /// 墨刀之中删除的导体线条集合
        /// </summary>
        public List<DisplayableObject> ElectrodeLayerEraseObjects { get; set; } = new List<DisplayableObject>();
        /// <summary>
        /// 图纸需要检查的导体位置点
        /// </summary>
        public List<DimensionPoint> SheetPoints { get; set; } = new List<DimensionPoint>();

        /// <summary>
        /// 图纸的导体坐标数据
        /// </summary>
        public SheetCoordinatesData SheetCoordinates { get; set; }
        /// <summary>
        /// 2D&3D;视图中部件图的位置
        /// </summary>
        public DimensionPoint PartCenterDimPoint { get; set; }
        /// <summary>
        /// Z轴最大值位置
        /// </summary>
        public DimensionPoint PartCenterMaxZPoint { get; set; }

        /// <summary>
        /// Z轴最小值位置
        /// </summary>
        public DimensionPoint PartCenterMinZPoint { get; set; } 

        /// <summary>
        /// 拐角处
        /// </summary>
        public DimensionPoint PartLeftTopPoint { get; set; }

        /// <summary>
        /// 拐角处
        /// </summary>
        public DimensionPoint PartLeftBottomPoint { get; set; }

        /// <summary>
        /// 拐角处
        /// </summary>
        public DimensionPoint PartRightTopPoint { get; set; }

        /// <summary>
        /// 基准点
        /// </summary>
        public DimensionPoint PartZDatumPoint { get; set; }

        /// <summary>
        /// 角度中心线起点
        /// </summary>
        public Point3d PartAngleCenterlineStart { get; set; }

        /// <summary>
        /// 角度中心线终点
        /// </summary>
        public Point3d PartAngleCenterlineEnd { get; set; }

        /// <summary>
        /// 角度线起点
        /// </summary>
        public Point3d PartAngleLineStart { get; set; }

        /// <summary>
        /// 角度线终点
        /// </summary>
        public Point3d PartAngleLineEnd { get; set; }

        /// <summary>
        /// 角度标注位置
        /// </summary>
        public Point3d PartAngleDimensionLocation { get; set; }

        /// <summary>
        /// 几何尺寸起点
        /// </summary>
        public DimensionPoint ElectrodeGeometryStartPoint { get; set; }

        /// <summary>
        /// 顶部中心平面点（x,y）
        /// </summary>
        public DimensionPoint ElectrodeCenterTopPoint { get; set; }

        /// <summary>
        /// 底部中心平面点（x,y）
        /// </summary>
        public DimensionPoint ElectrodeCenterBottomPoint { get; set; }

        /// <summary>
        /// 背面平面
        /// </summary>
        public DimensionPoint ElectrodeBaseBackPoint { get; set; }

        /// <summary>
        /// 正面平面
        /// </summary>
        public DimensionPoint ElectrodeBaseFrontPoint { get; set; }

        /// <summary>
        /// 左侧平面
        /// </summary>
        public DimensionPoint ElectrodeBaseLeftPoint { get; set; }

        /// <summary>
        /// 右侧平面
        /// </summary>
        public DimensionPoint ElectrodeBaseRightPoint { get; set; }

        /// <summary>
        /// 底座背面平面
        /// </summary>
        public DimensionPoint ElectrodeShapeBackPoint { get; set; }

        /// <summary>
        /// 底座正面平面
        /// </summary>
        public DimensionPoint ElectrodeShapeFrontPoint { get; set; }

        /// <summary>
        /// 底座左侧平面
        /// </summary>
        public DimensionPoint ElectrodeShapeLeftPoint { get; set; }

        /// <summary>
        /// 底座右侧平面
        /// </summary>
        public DimensionPoint ElectrodeShapeRightPoint { get; set; }

        /// <summary>
        /// CNC安装部位置
        /// </summary>
        public DimensionPoint ElectrodeCNCFixturePoint { get; set; }


        /// <summary>
        /// 电极CNC位置
        /// </summary>
        public Point3d ElectrodeCNCPoint { get; set; }

        /// <summary>
        /// 角度中心线起点
        /// </summary>
        public Point3d ElectrodeAngleCenterlineStart { get; set; }

        /// <summary>
        /// 角度中心线终点
        /// </summary>
        public Point3d ElectrodeAngleCenterlineEnd { get; set; }

        /// <summary>
        /// 角度线起点
        /// </summary>
        public Point3d ElectrodeAngleLineStart { get; set; }

        /// <summary>
        /// 角度线终点
        /// </summary>
        public Point3d ElectrodeAngleLineEnd { get; set; }

        /// <summary>
        /// 角度标注位置
        /// </summary>
        public Point3d ElectrodeAngleDimensionLocation { get; set; }


        /// <summary>
        /// 角度尺寸相关的圆锥和圆柱面
        /// </summary>
        public NXOpen.Tag CylinderAndConeFaceTag { get; set; }

        /// <summary>
        /// 角度尺寸相关的圆锥和圆柱面
        /// </summary>
        public ValvaNia.Utils.Data.FaceData AngleDimensionsCylinderAndConeFaceData { get; set; }


        /// <summary>
        /// 粗电极
        /// </summary>
        public ValvaNia.ElectrodeBase.MultiBodyElectrodeData MultiBodyElectrode { get; set; }
        /// <summary>
        /// 多个device 视图创建
        /// </summary>
        public ValvaNia.ElectrodeBase.MultiBodyElectrodePreview MultiPreview { get; set; }

        /// <summary>
        /// Defaults to false and is copied by CloneFor.
        /// </summary>
        public bool ExistMultiBody { get; set; } = false;

        /// <summary>
        /// Views and ElectrodeNxObjects are created here; the other lists use inline initialisers.
        /// </summary>
        public SheetData(ElectrodeAttribute attribute, ElectrodeDrawingData parentDrawingData)
        {
            Attribute = attribute;
            Views = new List<ViewData>();
            ElectrodeNxObjects = new List<NXOpen.NXObject>();
            ParentDrawingData = parentDrawingData;
        }

        /// <summary>
        /// The attribute and the multi-body objects are shared by reference with the source. The
        /// object lists are new lists holding the same items.
        /// </summary>
        internal SheetData CloneFor(ElectrodeDrawingData parentDrawingData)
        {
            var sheet = new SheetData(this.Attribute, parentDrawingData)
            {
                MainElectrodeLayer = this.MainElectrodeLayer,
                ExistMultiBody = this.ExistMultiBody,
                MultiBodyElectrode = this.MultiBodyElectrode,
                MultiPreview = this.MultiPreview
            };
            // AddRange fills the clone's own list, so adding or removing objects on the clone does
            // not change the source list, although the NX objects themselves are shared.
            sheet.ElectrodeNxObjects.AddRange(this.ElectrodeNxObjects);
            // The check attributes are copied into the clone's own list in the same way, and the
            // attribute objects are shared.
            sheet.CheckAttributes.AddRange(this.CheckAttributes);
            return sheet;

        }
    }
}
