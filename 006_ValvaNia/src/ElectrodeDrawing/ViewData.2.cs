/*
 * Describes one drawing view to be created on a sheet. It holds the view's orientation matrix,
 * type, name, scale and centre, the objects to erase, components to hide and layers to open, and
 * the hidden-line and shading options. It also holds the NX objects produced for the view: the
 * base view, coordinate box, dimensions, angle dimension and leader notes. Either constructor
 * leaves the five list properties empty but non-null, so callers can add to them directly.
 */
using System.Collections.Generic;
using NXOpen;
using NXOpen.Drawings;
using ValvaNia.Entity;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeDrawing
{
    public class ViewData
    {
        /// <summary>
        /// 视角矩阵
        /// </summary>
        public Matrix3x3 ViewMatrix { get; set; }

        /// <summary>
        /// 视图类型
        /// </summary>
        public ViewTypeEnum ElectrodeViewType { get; set; }

        /// <summary>
        /// 视图名称
        /// </summary>
        public string ViewName { get; set; }

        /// <summary>
        /// 视图比例
        /// </summary>
        public double Scale { get; set; }

        /// <summary>
        /// 视图中心点
        /// </summary>
        public double[] ViewCenterPoint { get; set; }

        /// <summary>
        /// 需要隐藏的对象集合
        /// </summary>
        public List<DisplayableObject> EraseObjects { get; set; }

        /// <summary>
        /// 需要隐藏部件集合
        /// </summary>
        public List<NXObject> HideComponents { get; set; }

        /// <summary>
        /// 需要打开的图层集合
        /// </summary>
        public List<int> OpenLayers { get; set; }

        /// <summary>
        /// 新建坐标框
        /// </summary>
        public CoordinateObject CoordinatePoint { get; set; }

        /// <summary>
        /// 创建基础视图
        /// </summary>
        public BaseView CreatedNewView { get; set; }

        /// <summary>
        /// 创建尺寸集合
        /// </summary>
        public List<DimensionObject> DimensionObjects { get; set; }

        /// <summary>
        /// 创建角度尺寸
        /// </summary>
        public DimensionObject AngleDimensionObject { get; set; }

        /// <summary>
        /// 创建文字集合
        /// </summary>
        public List<LeaderNoteObject> LeaderNoteObjects { get; set; }

        /// <summary>
        /// 视图所在图纸
        /// </summary>
        public SheetData ParentSheetData { get; set; }

        /// <summary>
        /// Starts false, so only an explicit assignment turns it on for this view.
        /// </summary>
        public bool HiddenlineFont { get; set; } = false;

        /// <summary>
        /// 带图样式图形选项
        /// </summary>
        public NxShadingRenderingStyleOption NxShadingRenderingStyle { get; set; } = NxShadingRenderingStyleOption.Full;

        /// <summary>
        /// Creates the five lists. ViewMatrix, ViewCenterPoint, CoordinatePoint, CreatedNewView and
        /// AngleDimensionObject get no value here and stay unset until assigned.
        /// </summary>
        public ViewData()
        {
            EraseObjects = new List<DisplayableObject>();
            HideComponents = new List<NXObject>();
            OpenLayers = new List<int>();
            DimensionObjects = new List<DimensionObject>();
            LeaderNoteObjects = new List<LeaderNoteObject>();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the lists exist before the parent
        /// sheet is recorded; a null parent is stored as given.
        /// </summary>
        public ViewData(SheetData parent) : this()
        {
            ParentSheetData = parent;
        }
    }
}
