/*
 * Prepares the data for a part check-point drawing: which bodies to show, three view layouts, and
 * ordinate dimension anchors. The constructor picks the bodies to draw and deletes earlier sheets
 * for the same order number. CalcView then fills Views with top, front and isometric PartViewData.
 * The top view is computed first because it sets the shared scale, the TopView/FrontView
 * rectangles and WorkpieceBox. InitDrawingDimensions must run after CalcView: it reads
 * WorkpieceBox and the view centres to create point objects in the work part and attach ordinate
 * dimensions to the top and front views.
 */
using GalnoZo.Config;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Point = NXOpen.Point;

namespace ValvaNia.PartCheckPoint
{
    /// <summary>
    /// Holds per-order drawing state; methods communicate through the private rectangles, the
    /// dimension points and WorkpieceBox rather than through return values.
    /// </summary>
    public class PartCheckPointDrawingData
    {
        #region 字段
        /// <summary>
        /// 俯视图区域
        /// </summary>
        private RectangleF TopView;
        /// <summary>
        /// 主视图区域
        /// </summary>
        private RectangleF FrontView;
        /// <summary>
        /// Anchors for ordinate dimensions, filled by CreateDimensionPoints from WorkpieceBox; each
        /// carries the tag of a point object created in the work part.
        /// </summary>
        private DimensionPoint OriginPoint;
        private DimensionPoint LeftTopPoint;
        private DimensionPoint LeftBottomPoint;
        private DimensionPoint RightTopPoint;
        private DimensionPoint MaxZPoint;
        private DimensionPoint MinZPoint;
        #endregion
        #region 属性
        /// <summary>
        /// Source of bodies, coordinate reference, display part, template and order number; the
        /// constructor reads it, and every later step depends on it.
        /// </summary>
        public PartSymmetryCheckPointPart ParentCheckPart { get; set; }

        /// <summary>
        /// 制图横竖模式
        /// </summary>
        private bool isHorizontal { get; set; }

        /// <summary>
        /// 名称（订单号）
        /// </summary>
        public string SheetName { get; set; }

        /// <summary>
        /// 已经设置好的视图数据
        /// </summary>
        public List<PartViewData> Views { get; set; }

        /// <summary>
        /// 要开启图纸的实体（可能已经被过滤过了）
        /// </summary>
        private List<Tag> DrawingBodyTags { get; set; }

        /// <summary>
        /// 工件整体包围盒
        /// </summary>
        public DetailedBox WorkpieceBox { get; private set; }

        /// <summary>
        /// 当前创建的图纸
        /// </summary>
        public List<DrawingSheet> Sheets { get; set; }

        /// <summary>
        /// 图纸的保存路径
        /// </summary>
        public string LocalPath { get; set; }

        /// <summary>
        /// 本地的附件文件路径
        /// </summary>
        public List<string> LocalAnnexFiles { get; set; }

        /// <summary>
        /// 图纸模板数据（定位位置、尺寸等等）
        /// </summary>
        public PartCheckPointTemplate Template { get; set; }
        #endregion
        #region 构造
        /// <summary>
        /// The order of steps matters: SheetName must be assigned before DeleteOldSheet runs,
        /// because DeleteOldSheet matches existing sheets against it.
        /// </summary>
        public PartCheckPointDrawingData(PartSymmetryCheckPointPart checkPart)
        {
            ParentCheckPart = checkPart;
            Views = new List<PartViewData>();
            Sheets = new List<DrawingSheet>();
            Template = checkPart.PartCheckPointConfig;
            HashSet<Tag> selectedTags = new HashSet<Tag>(checkPart.PartBodyTags);
            // Keeps only workpiece bodies that are also among the selected PartBodyTags, skipping
            // null workpieces and bodies. Distinct removes a tag shared by two workpieces.
            DrawingBodyTags = checkPart.WorkpieceDatas.Values.Where(workpiece => workpiece != null)
                .SelectMany(workpiece => workpiece.WorkpieceObjects)
                .Where(body => body != null && selectedTags.Contains(body.Tag))
                .Select(body => body.Tag)
                .Distinct()
                .ToList();
            // If no selected body belongs to a workpiece, the filter is dropped and every selected
            // body is drawn instead.
            if (DrawingBodyTags.Count == 0)
            {
                DrawingBodyTags.AddRange(checkPart.PartBodyTags);
            }
            LocalAnnexFiles = new List<string>();
            SheetName = checkPart.OrderNo;
            //创建本地文件路径(因为可能会修改，先创建一个原始路径)
            LocalPath = PubTools.GetFileFullNameByReferenceFile(ParentCheckPart.DisplayPart.FullPath, new string[] { "PartCheckPoint" });
            // Runs at construction, so existing sheets for this order are removed before any new
            // sheet is made; the ufs field is already set because field initializers run before
            // the constructor body.
            DeleteOldSheet();
        }
        #endregion
        #region 计算值
        /// <summary>
        /// 视图计算（只计算数据，不执行NX操作）
        /// 返回值包括视图信息以及视图相关信息，比如图纸说明、本地路径、合格标准值、名称
        /// </summary>
        public void CalcView()
        {
            PartViewData view;
            // All three view matrices derive from this matrix, so the front and isometric
            // orientations follow it.
            Matrix3x3 topViewMatrix = ParentCheckPart.CoordinateReference.TempOriginM3;
            #region 俯视图
            view = new PartViewData();
            view.ViewType = ViewTypeEnum.PartTopView;
            view.ViewMatrix = topViewMatrix;
            // Sets the display part WCS to this view's matrix as a side effect, then measures the
            // bodies in that WCS.
            GetViewDetailed(view);
            // Sets view.Scale and isHorizontal; CalcViewRectangle reads both, so it must come
            // after.
            CalcTopViewScale(view);//计算比例
            double scale = view.Scale;
            // Fills both the TopView and FrontView rectangles at once. The front view below relies
            // on this call having happened first.
            CalcViewRectangle(view.Detailed, (float)scale);//计算视图区域
            view.ViewCenterPoint = new double[] { TopView.X + TopView.Width / 2f, TopView.Y + TopView.Height / 2f };
            // The top view's box becomes the workpiece box for all later dimension work, so
            // dimension coordinates are in the top-view WCS axes.
            WorkpieceBox = view.Detailed;
            ApplyDrawingBodyFilter(view);
            Views.Add(view);
            #endregion
            #region 主视图
            view = new PartViewData();
            view.ViewType = ViewTypeEnum.PartFrontView;
            view.ViewMatrix = CalcTools.GetTopToFrontM3(topViewMatrix);
            // The centre comes from the FrontView rectangle computed during the top view; the
            // scale is reused so both views match.
            view.ViewCenterPoint = new double[] { FrontView.X + FrontView.Width / 2f, FrontView.Y + FrontView.Height / 2f };
            view.Scale = scale;
            GetViewDetailed(view);
            ApplyDrawingBodyFilter(view);
            Views.Add(view);
            #endregion
            #region 斜视图
            view = new PartViewData();
            view.ViewType = ViewTypeEnum.PartIsometricView;
            view.ViewMatrix = CalcTools.GetWcsTopTfrIsoMatrix(topViewMatrix);//设置图纸中视图坐标系的方位（用于计算视图中视图的真实位置及大小） 
            // Unlike the other two views, the centre is the middle of the template's fixed
            // isometric area, not a computed rectangle.
            view.ViewCenterPoint = new double[] { Template.IsometricView.X + Template.IsometricView.Width / 2, Template.IsometricView.Y + Template.IsometricView.Height / 2 };
            //限定的模板位置
            GetViewDetailed(view);
            view.Scale = scale;
            ApplyDrawingBodyFilter(view);
            Views.Add(view);
            #endregion
        }

        /// <summary>
        /// 初始化尺寸
        /// </summary>
        public void InitDrawingDimensions()
        {
            // GetViewDetailed left the WCS on the last view's matrix (isometric), so it is reset
            // here before points are created.
            ParentCheckPart.WcsSetOrigin();//设置原始坐标系
            CreateDimensionPoints();// 为尺寸创建点
            PartViewData topView = Views.FirstOrDefault(view => view.ViewType == ViewTypeEnum.PartTopView);
            PartViewData frontView = Views.FirstOrDefault(view => view.ViewType == ViewTypeEnum.PartFrontView);
            // Either view may be missing if CalcView was not called; the matching dimension step
            // is then skipped.
            if (topView != null)
            {
                InitPartTopViewCoordinate(topView);//创建坐标系及尺寸
            }
            if (frontView != null)
            {
                InitPartFrontViewDimension(frontView);//创建坐标系
            }
        }
        #endregion
        #region 计算相关
        /// <summary>
        /// 套用算法通过合适的比例计算对应的显示区域及起始位置（基于实际存在的体积）
        /// </summary>
        /// <param name="detailedBox"></param>
        /// <param name="Scale"></param>
        private void CalcViewRectangle(DetailedBox detailedBox, float Scale)
        {
            //工件的长宽高
            Size3D workSize = new Size3D(
                (float)detailedBox.WcsLength * Scale,
                (float)detailedBox.WcsWidth * Scale,
                (float)detailedBox.WcsHeight * Scale);
            //根据高度与长度的比例分配视图的高度（显示区域高度-俯视图与主视图之间的间距）
            float TopViewHeight = (float)((Template.ViewArea.Height - Template.TopAndFontViewInterval)
                * (workSize.Width / (workSize.Width + workSize.Height)));
            // Both heights share the space left after the gap, in proportion to the scaled width
            // and height. Example: area height 300, gap 20, scaled width 186.7 and height 93.3
            // give 186.7 and 93.3, together exactly 280.
            float FrontViewHeight = (float)((Template.ViewArea.Height - Template.TopAndFontViewInterval)
                * (workSize.Height / (workSize.Width + workSize.Height)));
            // First-angle projection puts the top view band at ViewArea.Y and the front view band
            // at the far end of the area. The other projection swaps them.
            if (Template.ProjectionAngle == SheetProjectionAngle.First)
            {
                // Horizontal layout keeps both views at ViewArea.X and centres each rectangle
                // inside its own band. Vertical layout centres them across the area width and puts
                // the front view flush with the far edge.
                if (isHorizontal)
                {
                    TopView = new RectangleF
                        (
                        Template.ViewArea.X,
                        Template.ViewArea.Y + TopViewHeight / 2f - workSize.Width / 2f,
                        workSize.Length,
                        workSize.Width
                        );
                    FrontView = new RectangleF
                        (
                        Template.ViewArea.X,
                        Template.ViewArea.Y + Template.ViewArea.Height - FrontViewHeight / 2f - workSize.Height / 2f,
                        workSize.Length,
                        workSize.Height
                        );
                }
                else
                {
                    TopView = new RectangleF
                        (
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - workSize.Length / 2f,
                        Template.ViewArea.Y,
                        workSize.Length,
                        workSize.Width
                        );
                    FrontView = new RectangleF
                        (
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - workSize.Length / 2f,
                        Template.ViewArea.Y + Template.ViewArea.Height - workSize.Height,
                        workSize.Length,
                        workSize.Height
                        );
                }
            }
            else
            {
                if (isHorizontal)
                {
                    TopView = new RectangleF
                        (
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - workSize.Length / 2f,
                        Template.ViewArea.Y + Template.ViewArea.Height - TopViewHeight / 2f - workSize.Width / 2f,
                        workSize.Length,
                        workSize.Width
                        );
                    FrontView = new RectangleF
                        (
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - workSize.Length / 2f,
                        Template.ViewArea.Y + FrontViewHeight / 2f - workSize.Height / 2f,
                        workSize.Length,
                        workSize.Height
                        );
                }
                else
                {
                    TopView = new RectangleF
                        (
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - workSize.Length / 2f,
                        Template.ViewArea.Y + Template.ViewArea.Height - TopViewHeight / 2f - workSize.Width / 2f,
                        workSize.Length,
                        workSize.Width
                        );
                    FrontView = new RectangleF
                        (
                        Template.ViewArea.X + Template.ViewArea.Width / 2 - workSize.Length / 2f,
                        Template.ViewArea.Y + FrontViewHeight / 2f - workSize.Height / 2f,
                        workSize.Length,
                        workSize.Height
                        );
                }
            }
        }

        /// <summary>
        /// 计算视图模型的整体包围盒及模型中心点
        /// </summary>
        /// <param name="viewData"></param>
        private void GetViewDetailed(PartViewData viewData)
        {
            List<DetailedBox> detailedBoxs = new List<DetailedBox>();
            // Changes the WCS of the display part, which other code sees too.
            // InitDrawingDimensions resets it later.
            ParentCheckPart.DisplayPart.WCS.SetOriginAndMatrix(ParentCheckPart.CoordinateReference.OriginalCoordinate, viewData.ViewMatrix);
            foreach (var tag in DrawingBodyTags)
            {
                detailedBoxs.Add(new DetailedBox(tag));
            }

            //计算所有工件模型的包围盒并集（这里的matrix是当前视图的三维矩阵）
            viewData.Detailed = CalcTools.MergerDetailedBox(detailedBoxs.ToArray());
            // The box midpoint is taken in WCS, converted to absolute coordinates, and then
            // multiplied by the view matrix rows to express it in view axes.
            double[] modelCenterCoord = CalcTools.GetAbsPoint(
               new double[]{(viewData.Detailed.WcsMinX + viewData.Detailed.WcsMaxX) / 2,
                  (viewData.Detailed.WcsMinY +viewData.Detailed.WcsMaxY) / 2,
                  (viewData.Detailed.WcsMinZ+viewData.Detailed.WcsMaxZ) / 2 });//相对于工件坐标系的中心点坐标，中点计算方法为多个包围盒取并集
            Matrix3x3 m3 = viewData.ViewMatrix;
            viewData.ModelCenterPoint = new Point3d(//计算模型中心点坐标(是将现对于WCS的中心位置转换为视图坐标系下的中心位置，相当于是将一个点进行矩阵变换)
                modelCenterCoord[0] * m3.Xx + modelCenterCoord[1] * m3.Xy + modelCenterCoord[2] * m3.Xz,
                modelCenterCoord[0] * m3.Yx + modelCenterCoord[1] * m3.Yy + modelCenterCoord[2] * m3.Yz,
                modelCenterCoord[0] * m3.Zx + modelCenterCoord[1] * m3.Zy + modelCenterCoord[2] * m3.Zz
                );
        }

        /// <summary>
        /// 根据模板设置，将不需要在视图中显示的对象加入隐藏列表
        /// </summary>
        /// <param name="viewData"></param>
        private void ApplyDrawingBodyFilter(PartViewData viewData)
        {
            // When the template excludes the tray base and a tray preview exists, the tray body is
            // erased from this view. A null tag or a non-displayable object is ignored.
            if (Template.DrawingExcludeTrayBase && ParentCheckPart.TrayPreview != null)
            {
                Tag trayBodyTag = ParentCheckPart.TrayPreview.TrayBodyTag;
                if (trayBodyTag != Tag.Null && NXObjectManager.Get(trayBodyTag) is DisplayableObject trayObject)
                {
                    viewData.EraseObjects.Add(trayObject);
                }
            }

            // Without the only-workpieces option, the tray is the only object erased.
            if (!Template.DrawingOnlyShowWorkpieces)
            {
                return;
            }

            HashSet<Tag> drawingBodies = new HashSet<Tag>(DrawingBodyTags);
            // Every visible body that is not a drawing body is erased. Tags that do not resolve to
            // a DisplayableObject are skipped.
            foreach (Tag bodyTag in ParentCheckPart.VisibleBodyTagsForDrawing)
            {
                if (drawingBodies.Contains(bodyTag))
                {
                    continue;
                }

                if (NXObjectManager.Get(bodyTag) is DisplayableObject displayableObject)
                {
                    viewData.EraseObjects.Add(displayableObject);
                }
            }
        }

        /// <summary>
        /// One UF session shared by point layer assignment and sheet deletion.
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// 计算视图中尺寸需要的相关标记点
        /// </summary>
        private void CreateDimensionPoints()
        {
            // The origin uses the absolute-point overload; the box corners and the Z extremes use
            // the WCS-array overload.
            OriginPoint = CreateDimensionPoint(new Point3d(0, 0, 0));
            double minX = WorkpieceBox.WcsMinX;
            double maxX = WorkpieceBox.WcsMaxX;
            double minY = WorkpieceBox.WcsMinY;
            double maxY = WorkpieceBox.WcsMaxY;
            double minZ = WorkpieceBox.WcsMinZ;
            double maxZ = WorkpieceBox.WcsMaxZ;
            // Corners are all at maxZ, the top face. The Z points sit at X=Y=0 so the front view
            // can measure the top and bottom heights.
            LeftTopPoint = CreateDimensionPoint(new double[] { minX, maxY, maxZ });
            LeftBottomPoint = CreateDimensionPoint(new double[] { minX, minY, maxZ });
            RightTopPoint = CreateDimensionPoint(new double[] { maxX, maxY, maxZ });
            MaxZPoint = CreateDimensionPoint(new double[] { 0, 0, maxZ });
            MinZPoint = CreateDimensionPoint(new double[] { 0, 0, minZ });
        }

        private DimensionPoint CreateDimensionPoint(Point3d absPoint)
        {
            DimensionPoint point = new DimensionPoint(absPoint);
            return CreateDimensionPointTag(point);
        }
        private DimensionPoint CreateDimensionPoint(double[] wcsPoint)
        {
            DimensionPoint point = new DimensionPoint(wcsPoint);
            return CreateDimensionPointTag(point);
        }
        private DimensionPoint CreateDimensionPointTag(DimensionPoint point)
        {
            Point basePoint;
            // Creates a real point object in the work part so that dimensions have geometry to
            // attach to. It is then moved to layer 256.
            basePoint = Session.GetSession().Parts.Work.Points.CreatePoint(
                new Point3d(point.AbsPoint[0], point.AbsPoint[1], point.AbsPoint[2]));
            ufs.Obj.SetLayer(basePoint.Tag, 256);
            point.PointTag = basePoint.Tag;
            return point;
        }

        /// <summary>
        /// 俯视图坐标系及尺寸初始化
        /// </summary>
        private void InitPartTopViewCoordinate(PartViewData viewData)
        {
            // Every top view ordinate is measured from the origin point object.
            viewData.CoordinatePoint = new CoordinateObject() { PointTag = OriginPoint.PointTag };
            //模型中心x坐标
            double modelCenterX = (WorkpieceBox.WcsMinX + WorkpieceBox.WcsMaxX) / 2;
            //模型中心y坐标
            double modelCenterY = (WorkpieceBox.WcsMinY + WorkpieceBox.WcsMaxY) / 2;
            //实际长宽比例
            double xRatio = viewData.Scale;
            double yRatio = viewData.Scale;
            //x基础坐标
            double baseXCoodinate = viewData.ViewCenterPoint[1]
               + WorkpieceBox.WcsWidth * viewData.Scale / 2 + 5;
            //y基础坐标
            double baseYCoodinate = viewData.ViewCenterPoint[0]
               - WorkpieceBox.WcsLength * viewData.Scale / 2 - 5;
            //设置video坐标原点高度尺寸测量位置(与实际原点在X方向的距离差值)
            AddOrdinate(viewData, OriginPoint, DimensionTypeEnum.Horizontal,
                viewData.ViewCenterPoint[0] + (OriginPoint.WcsPoint[0] - modelCenterX) * xRatio,
                baseXCoodinate + 5);

            //设置video坐标原点水平尺寸测量位置(与实际原点在Y方向的距离差值)
            AddOrdinate(viewData, OriginPoint, DimensionTypeEnum.Vertical,
                baseYCoodinate - 5,
                viewData.ViewCenterPoint[1] + (OriginPoint.WcsPoint[1] - modelCenterY) * yRatio);
            //设置左上角x坐标测量位置
            AddOrdinate(viewData, LeftTopPoint, DimensionTypeEnum.Horizontal,
                viewData.ViewCenterPoint[0] + (WorkpieceBox.WcsMinX - modelCenterX) * xRatio,
                baseXCoodinate);
            //设置右上角x坐标测量位置
            AddOrdinate(viewData, RightTopPoint, DimensionTypeEnum.Horizontal,
                viewData.ViewCenterPoint[0] + (WorkpieceBox.WcsMaxX - modelCenterX) * xRatio,
                baseXCoodinate);
            //设置左上角y坐标测量位置
            AddOrdinate(viewData, LeftTopPoint, DimensionTypeEnum.Vertical,
                baseYCoodinate,
                viewData.ViewCenterPoint[1] + (WorkpieceBox.WcsMaxY - modelCenterY) * yRatio);
            //设置左下角y坐标测量位置
            AddOrdinate(viewData, LeftBottomPoint, DimensionTypeEnum.Vertical,
                baseYCoodinate,
                viewData.ViewCenterPoint[1] + (WorkpieceBox.WcsMinY - modelCenterY) * yRatio);
        }
        /// <summary>
        /// 设置主视图中的尺寸
        /// </summary>
        /// <param name="viewData"></param>
        private void InitPartFrontViewDimension(PartViewData viewData)
        {
            // Front view heights are measured from the same origin point. Model Z maps to the
            // drawing's second coordinate around the view centre.
            viewData.CoordinatePoint = new CoordinateObject() { PointTag = OriginPoint.PointTag };
            //模型中心z坐标
            double modelCenterZ = (WorkpieceBox.WcsMinZ + WorkpieceBox.WcsMaxZ) / 2;
            //x基础坐标
            double baseXCoodinate = viewData.ViewCenterPoint[0]
                - WorkpieceBox.WcsLength * viewData.Scale / 2 - 5;
            //设置z坐标原点水平尺寸测量位置(与实际原点在Z方向的距离差值)
            AddOrdinate(viewData, OriginPoint, DimensionTypeEnum.Vertical,
                baseXCoodinate - 5,
                viewData.ViewCenterPoint[1] + (OriginPoint.WcsPoint[2] - modelCenterZ) * viewData.Scale);
            //设置左上右上角z坐标测量位置
            AddOrdinate(viewData, MaxZPoint, DimensionTypeEnum.Vertical,
                baseXCoodinate,
                viewData.ViewCenterPoint[1] + (WorkpieceBox.WcsMaxZ - modelCenterZ) * viewData.Scale);
            //设置左下右下角z坐标测量位置
            AddOrdinate(viewData, MinZPoint, DimensionTypeEnum.Vertical,
                baseXCoodinate,
                viewData.ViewCenterPoint[1] + (WorkpieceBox.WcsMinZ - modelCenterZ) * viewData.Scale);
        }

        /// <summary>
        /// Every dimension added here is an ordinate (coordinate) dimension with minimum-travel
        /// doglegs, placed at z = 0 on the sheet.
        /// </summary>
        private void AddOrdinate(PartViewData viewData, DimensionPoint point, DimensionTypeEnum type, double x, double y)
        {
            viewData.DimensionObjects.Add(new DimensionObject()
            {
                IsCoordinate = true,//是否坐标尺寸测量
                Object1 = point,//尺寸测量的对象
                DimensionType = type,//尺寸方向
                DimensionLocation = new Point3d(x, y, 0),//测量起点的位置
                DoglegCreationOption = OrdinateDoglegCreationOption.CreateMinTravel,//尺寸线样式（曲折线）图纸区域
            });
        }


        /// <summary>
        /// 计算俯视图的缩放比例(不允许在这里查询图纸原有的比例属性，应该放在导入图纸设置的时候在Template属性中，或者放在计算likeview的时候处理)
        /// </summary>
        /// <param name="viewData"></param>
        private void CalcTopViewScale(PartViewData viewData)
        {
            //工件宽度相加
            double maxProjectionWidth = viewData.Detailed.WcsWidth + viewData.Detailed.WcsHeight;
            //最大长度
            double maxWidth = viewData.Detailed.WcsLength;
            // If width plus height (the stacked top and front views) exceed the length, the
            // vertical layout is chosen. Example: 200×100×50 gives 150 ≤ 200, so horizontal.
            if (maxProjectionWidth > maxWidth)
            {
                isHorizontal = false;
            }
            else
            {
                isHorizontal = true;
            }
            //图纸区域相对于工件的缩放倍数的最大值
            double yScale = (Template.ViewArea.Height - Template.TopAndFontViewInterval) / maxProjectionWidth;
            double xScale = (Template.ViewArea.Width) / maxWidth;
            viewData.Scale = Math.Min(yScale, xScale);
        }
        #endregion
        #region 其他
        //删除已经存在的同规范订单
        private void DeleteOldSheet()
        {
            List<DrawingSheet> drawingSheets = new List<DrawingSheet>();
            // Takes a snapshot of the sheets and collects matches first, so deletion does not
            // alter the collection being iterated.
            foreach (var item in ParentCheckPart.DisplayPart.DrawingSheets.ToArray())
            {
                // A sheet matches by exact name, or when PropertyTool.CheckPropertyExist reports
                // the order number on it.
                if (item.Name == SheetName ||
                   PropertyTool.CheckPropertyExist(item, SheetName))
                {
                    drawingSheets.Add(item);
                }
            }
            foreach (var sheet in drawingSheets)
            {
                ufs.Obj.DeleteObject(sheet.Tag);
            }
        }
        #endregion

    }
}
