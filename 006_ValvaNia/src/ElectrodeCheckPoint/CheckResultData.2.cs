/*
 * Turns an electrode's check results into per-page drawing data: which points go on which sheet,
 * where each leader note sits around a top view of the electrode, and which saved model view each
 * page uses. CalcViewData relies on CalcPart having run first, because it needs the analysed part
 * and the three origins that CalcPart stores. CalcViewData filters CheckResultAll down to the
 * selected check type, deletes or collects existing sheets, lines up the WCS with the electrode
 * box, and groups points into eight directions around the view centre. It then deals those points
 * out over pages. Scale, view centre and box ratio are kept in private fields during that call and
 * read by the grouping and leader-note helpers. The results land in Sheetds, and the view
 * orientation is saved in the part as a named custom view.
 */
using DormeTia;
using DormeTia.Server;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.Properties;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ValvaNia.ElectrodeCheckPoint
{
    /// <summary>
    /// Holds the inputs of one drawing run (electrode part, all check results, check point
    /// positions, selected check type) and its outputs (Sheetds, BoxData, Mat3x3, YAxisIsBig).
    /// Several private fields are written partway through CalcViewData and read by the helpers it
    /// calls afterwards, so the helpers are only meaningful inside that call sequence.
    /// </summary>
    public class CheckResultData
    {
        /// <summary>
        /// 图形模式
        /// </summary>
        public GalnoZo.ResultDataEnum ResultDataType { get; set; } = GalnoZo.ResultDataEnum.WORD;
        /// <summary>
        /// 电极
        /// </summary>
        public ElectrodeInformation ElectrodeInfo { get; set; }
        /// <summary>
        /// 全检数据
        /// </summary>
        public List<ElectrodeCheckResult> CheckResults { get; set; }
        /// <summary>
        /// 基准点数据
        /// </summary>
        public List<ElectrodeCheckResult> BasePointCheckResult { get; set; }
        /// <summary>
        /// 检测点位置
        /// </summary>
        public List<CheckPoint> EleCheckDatas { get; set; }
        /// <summary>
        /// 全部检测数据
        /// </summary>
        public List<ElectrodeCheckResult> CheckResultAll { get; set; }
        /// <summary>
        /// 客户端分析报告
        /// </summary>
        public PartCheckResult PartCheckResult { get; set; }

        /// <summary>
        /// 选取的检测方式
        /// </summary>
        public string SelectCheckType { get; set; }

        /// <summary>
        /// 所有的检测方式
        /// </summary>
        public List<string> CheckTypes { get; set; } = new List<string>();

        /// <summary>
        /// 电极工程图文件
        /// </summary>
        public Part ElePart { get; set; }
        /// <summary>
        /// 电极工程图文件路径
        /// </summary>
        public string EleFile { get; set; }
        /// <summary>
        /// 电极名称
        /// </summary>
        public string ElectrodeName { get; set; }
        /// <summary>
        /// 是否是更新
        /// </summary>
        public bool UpdateState { get; set; }
        /// <summary>
        /// 包容盒大小
        /// </summary>
        public DetailedBox BoxData { get; set; }

        /// <summary>
        /// 图层ID
        /// </summary>
        public List<int> OpenLayers { get; set; } = new List<int>();
        /// <summary>
        /// 只显示Result为NG的数据
        /// </summary>
        public bool OnlyEleResultShowNG { get; set; }
        /// <summary>
        /// Y轴是X轴的2倍长（Y轴长）
        /// </summary>
        public bool YAxisIsBig { get; set; } = false;
        /// <summary>
        /// 本次新建的图纸
        /// </summary>
        public List<DrawingSheet> CurDrwSheets { get; set; } = new List<DrawingSheet>();
        /// <summary>
        /// 原有的图纸
        /// </summary>
        public List<DrawingSheet> DrawingSheets { get; set; } = new List<DrawingSheet>();

        /// <summary>
        /// 模号
        /// </summary>
        public string MouldId { get; set; }
        /// <summary>
        /// 键号
        /// </summary>
        public string KeyId { get; set; }
        /// <summary>
        ///条码
        /// </summary>
        public string BarcodeId { get; set; }



        /// <summary>
        /// 中心点坐标
        /// </summary>
        public Point3d OriginPoint { get; set; }
        /// <summary>
        /// 基准块中心点坐标
        /// </summary>
        public Point3d BaseOriginPoint { get; set; }
        /// <summary>
        /// 无夹具中心点坐标
        /// </summary>
        public Point3d NoFixtureOrigin { get; set; }


        /// <summary>
        /// 模型可视化矩阵
        /// </summary>
        public Matrix3x3 Mat3x3 { get; set; }
        /// <summary>
        /// 每页的信息
        /// </summary>
        public List<SheetData> Sheetds { get; set; } = new List<SheetData>();
        /// <summary>
        /// 自动运行，不保存文件数据
        /// </summary>
        public bool IsAutoRun { get; set; } = false;
        /// <summary>
        /// 点每页最多的点数量
        /// </summary>
        private int pageCount { get; set; } = 0;
        /// <summary>
        /// Z轴下的两侧点位
        /// </summary>
        Dictionary<double, List<double>> leftPoint = new Dictionary<double, List<double>>();
        /// <summary>
        /// GetXOffset fills rightPoint for all four side directions, and GetYOffset fills leftPoint
        /// for all four corner directions. Each key is a row coordinate: a Y offset for rightPoint
        /// and an X offset for leftPoint. Its list holds the positions already taken on that row.
        /// CalcLeaderNotes clears both at the start of each page.
        /// </summary>
        Dictionary<double, List<double>> rightPoint = new Dictionary<double, List<double>>();

        /// <summary>
        /// 视图区域
        /// </summary>
        private RectangleF recTemplate;

        /// <summary>
        /// One drawing page: its name and number, the main view settings, the check results placed
        /// on it, and the leader notes that CalcLeaderNotes builds from them.
        /// </summary>
        public class SheetData
        {
            /// <summary>
            /// 页码名称
            /// </summary>
            public string SheetName { get; set; }
            /// <summary>
            /// 页码数
            /// </summary>
            public int PageNumber { get; set; }
            /// <summary>
            /// 当前页码的主视图
            /// </summary>
            public ViewData MainView { get; set; }
            /// <summary>
            /// 当前页码的点属性
            /// </summary>
            public List<ElectrodeCheckResult> PageCheckResult { get; set; }
            /// <summary>
            /// 带引线的数据
            /// </summary>
            public List<LeaderNoteObject> LeaderNotes { get; set; }
            public SheetData()
            {
                // Both lists start empty, so CalcViewData and CalcLeaderNotes can add to them
                // straight away.
                PageCheckResult = new List<ElectrodeCheckResult>();
                LeaderNotes = new List<LeaderNoteObject>();
            }
        }
        /// <summary>
        /// Settings for one view: orientation, scale, centre on the sheet, layers and shading.
        /// CalcMainView fills part of it, and ModifyViewMetricsByCalculation assigns ViewName and
        /// saves the orientation as a custom model view.
        /// </summary>
        public class ViewData
        {
            /// <summary>
            /// 视图方向
            /// </summary>
            public Matrix3x3 ViewMatrix { get; set; }
            /// <summary>
            /// 视图类型
            /// </summary>
            public ValvaNia.Entity.ViewTypeEnum ViewType { get; set; }
            /// <summary>
            /// 视图名称，没有=null
            /// </summary>
            public string ViewName { get; set; }
            /// <summary>
            /// 视图缩放比例
            /// </summary>
            public double Scale { get; set; } = 0.5;
            /// <summary>
            /// 视图中心点
            /// </summary>
            public double[] ViewCenterPoint { get; set; }
            /// <summary>
            /// 部件中需要被擦除的部分
            /// </summary>
            public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();
            /// <summary>
            /// 需要打开的图层Layers[图层ID]
            /// </summary>
            public List<int> OpenLayers { get; set; } = new List<int>();
            /// <summary>
            /// 包容盒大小
            /// </summary>
            public DetailedBox Detailed { get; set; }
            /// <summary>
            /// 坐标点
            /// </summary>
            public CoordinateObject CoordinatePoint { get; set; } = null;
            /// <summary>
            /// 标注 , 防止线段重叠
            /// </summary>
            public List<DimensionObject> DimensionObjects { get; set; } = new List<DimensionObject>();

            /// <summary>
            /// 带引线的注释，防止线段重叠
            /// </summary>
            public List<LeaderNoteObject> LeaderNoteObjects { get; set; } = new List<LeaderNoteObject>();

            /// <summary>
            /// 创建的新的视图
            /// </summary>
            public BaseView CreatedNewView { get; set; }
            /// <summary>
            /// 将所有的视图的线框字体都设置为虚线
            /// </summary>
            public bool HiddenlineFont { get; set; } = false;
            /// <summary>
            /// 视图渲染样式
            /// </summary>
            public GalnoZo.Config.NxShadingRenderingStyleOption NxShadingRenderingStyle { get; set; }
                = GalnoZo.Config.NxShadingRenderingStyleOption.Show;
        }


        /// <summary>
        /// Orders check results by TheoryX then TheoryY, or by TheoryY then TheoryX when isYCompare
        /// is set. For descending order it negates the outcome. GroupCheckResultPoint uses it to
        /// order each of the eight direction groups.
        /// </summary>
        public class ElectrodeCheckResultComparer : IComparer<ElectrodeCheckResult>
        {
            private Boolean isYCompare;

            private GalnoZo.SortTypeEnum sortType ;
            /// <summary>
            /// Leaves isYCompare false and sortType at the enum's default value.
            /// </summary>
            public ElectrodeCheckResultComparer()
            {
            }
            public ElectrodeCheckResultComparer(Boolean isYCompare, GalnoZo.SortTypeEnum sortType)
            {
                this.isYCompare = isYCompare;
                this.sortType = sortType;
            }

            public int Compare(ElectrodeCheckResult x, ElectrodeCheckResult y)
            {
                int result = 0;
                // Reference equality, including both being null, returns 0 before any direction is
                // applied.
                if (x == y)
                {
                    return 0;
                }

                // A null sorts before any non-null item in ascending order. Because of the
                // negation at the end, it sorts last in descending order.
                if (x == null)
                {
                    result = -1;
                }
                else
                {
                    if (y == null)
                    {
                        result = 1;
                    }
                    else
                    {
                        if (!isYCompare)
                        {
                            // Example: x at (5, 2) and y at (5, 7) tie on X, so Y decides and
                            // gives -1; ascending puts x first, descending puts y first.
                            result = x.TheoryX.CompareTo(y.TheoryX);

                            if (result == 0)
                            {
                                result = x.TheoryY.CompareTo(y.TheoryY);
                            }
                        }
                        else
                        {
                            result = x.TheoryY.CompareTo(y.TheoryY);

                            if (result == 0)
                            {
                                result = x.TheoryX.CompareTo(y.TheoryX);
                            }
                        }

                    }
                }
                // Descending order is the exact negation of the ascending comparison, so ties stay
                // ties.
                return sortType == GalnoZo.SortTypeEnum.ASCENDING ? result : -result;
            }
        }

        /// <summary>
        /// 视图导向矩阵
        /// </summary>
        public bool isHorizontal { get; set; } = false;


        /// <summary>
        /// 模型到图纸的设计比例
        /// </summary>
        private double WcsScale { get; set; }

        /// <summary>
        /// 视图缩放比例 图纸尺寸 / 部件长度尺寸
        /// </summary>
        private double WcsViewScale { get; set; }
        /// <summary>
        /// 视图中心点
        /// </summary>
        private double[] ViewCenterPoint { get; set; }

        /// <summary>
        /// 检测结果模板配置
        /// </summary>
        public GalnoZo.Config.MeasurementResultTepmlate ResultConfig { get; set; }
        /// <summary>
        /// 引线箭头样式
        /// </summary>
        public GalnoZo.Config.LineArrowStyleClass LineArrowStyleConfig { get; set; }
        /// <summary>
        /// 被分析的电极部件
        /// </summary>
        public ElectordeCheckPointPart checkPart { get; set; }

        /// <summary>
        /// The lists start empty and the settings come from the shared default measurement result
        /// config. OnlyEleResultShowNG starts from IsHideTheMeasurementPointAsOK, so
        /// CreateLeaderNote hides OK notes when that option is on.
        /// </summary>
        public CheckResultData()
        {
            CheckResults = new List<ElectrodeCheckResult>();
            BasePointCheckResult = new List<ElectrodeCheckResult>();
            EleCheckDatas = new List<CheckPoint>();
            CheckResultAll = new List<ElectrodeCheckResult>();
            ResultConfig = GalnoZo.Config.ConfigData.Config.DefaultElectrodeMeasurementResultConfig;
            LineArrowStyleConfig = ResultConfig.DefaultLineArrowStyleClass;
            OnlyEleResultShowNG = ResultConfig.IsHideTheMeasurementPointAsOK;
        }

        /// <summary>
        /// 坐标重合
        /// </summary>
        public GalnoZo.RunResult CalcPart()
        {
            // Analyses ElePart read-only, using a clone of the default check point template rather
            // than the shared instance, and then copies the analysis's three origins into this
            // object.
            GalnoZo.RunResult result = new GalnoZo.RunResult();
            checkPart = new ElectordeCheckPointPart((Part)ElePart);
            checkPart.IsOnlyRead = true;
            checkPart.CheckPointConfig = (GalnoZo.Config.ElectrodeCheckPointTemplate)
                GalnoZo.Config.ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();

            checkPart.Analyze();

            if (!checkPart.IsLoadDataFinish)
            {
                // On a failed load, the result is marked -1. The part's journal identifier comes
                // directly before the warnings, which are joined one per line, and the origins are
                // left as they were.
                string errorInfo = ElePart.JournalIdentifier + String.Join(Environment.NewLine, checkPart.WarningInfos);

                result.ResultInfo = errorInfo;
                result.Result = -1;
            }
            else
            {
                OriginPoint = checkPart.OriginalCoordinate;

                //基准中心点
                BaseOriginPoint = checkPart.DatumBasePoint;

                NoFixtureOrigin = checkPart.WithoutFixtureOrigin;
            }
            return result;
        }

        /// <summary>
        /// 计算图形页数据
        /// </summary>
        /// <returns></returns>
        public bool CalcViewData()
        {
            // Sheetds is emptied first so that a repeated call doesn't append pages from an
            // earlier run.
            Sheetds.Clear();

            // Rebuilds CheckResults and BasePointCheckResult from CheckResultAll for the selected
            // check type, with theory coordinates filled in.
            if (!CalcCheckResultData())
            {
                return false;
            }

          
            // Earlier sheets tagged with this check type for this electrode are deleted; other
            // sheets naming the electrode are opened and kept in DrawingSheets.
            if (!CalcViewFrame1_GetAssociateSheets())
            {
              return false;
            }

            // The origin choice is taken only from the first regular point. If there are no
            // regular points for the selected check type, there is no view data to calculate.
            if (CheckResults.Count == 0)
            {
                return false;
            }
            // The WCS origin follows the fixture flag of the first regular point, and the box and
            // orientation steps below are measured from that origin.
            if (CheckResults[0].IsWithoutFixture)
            {
                ElePart.WCS.Origin = NoFixtureOrigin;
            }
            else
            {
                ElePart.WCS.Origin = OriginPoint;
            }

            DetailedBox box = new ValvaNia.Utils.Data.DetailedBox(checkPart.ElectrodeBody.Tag, Tag.Null);
            // Widths are rounded to 2 decimals so near-square boxes don't flip orientation on
            // noise. When Y is longer, the WCS is turned -90 degrees about Z so the long side lies
            // along X. The box is then measured again in the turned WCS.
            YAxisIsBig = Math.Round(box.WcsWidth, 2) > Math.Round(box.WcsLength, 2);
            if (YAxisIsBig)
            {
                ElePart.WCS.Rotate(NXOpen.WCS.Axis.ZAxis, -90);
                box = new ValvaNia.Utils.Data.DetailedBox(checkPart.ElectrodeBody.Tag, Tag.Null);
            }
            // BoxData and Mat3x3 keep the box and the WCS orientation after any turn. CalcMainView
            // copies both into every page's view, and SortCheckResultPoint_PageCount uses Mat3x3
            // as the grouping frame.
            BoxData = box;
            Mat3x3 = ElePart.WCS.CoordinateSystem.Orientation.Element;

            // 计算视图缩放比例
            WcsScale = UcViewScale(box);

            // The length-to-width ratio of the box, reduced by 5%. For example, length 100 and
            // width 40 give 100 / 40 * 0.95 = 2.375. CalcBubbleSide divides a point's X by this
            // ratio to choose between a side group and a corner group.
            WcsViewScale = box.WcsLength / box.WcsWidth * 0.95;

            // This must run before the sort, because CalcBubbleSide and both CreateLeaderNote
            // overloads read ViewCenterPoint, WcsScale and WcsViewScale.
            ComputeViewCenter();

            // Regroups CheckResults by direction and sets pageCount. The order it leaves in
            // CheckResults decides how the loop below deals points to pages.
            SortCheckResultPoint_PageCount();
            
            for (int page = 1; page <= pageCount; page++)
            {
                SheetData sheetData1 = new SheetData();
                sheetData1.PageNumber = page;
                sheetData1.SheetName = $"{ElectrodeName}-{SelectCheckType}_{page}";

                // Every page gets its own ViewData object, but each one carries the same matrix,
                // box, scale and centre.
                sheetData1.MainView = CalcMainView();

                // Datum reference points appear only on the first page, ahead of that page's
                // regular points.
                if (page == 1) 
                {
                    sheetData1.PageCheckResult.AddRange(BasePointCheckResult);
                }

                // Points are dealt round-robin: the k-th point goes to page k mod pageCount, and a
                // remainder of 0 goes to the last page. For example, with 3 pages and 7 points,
                // page 1 gets points 1, 4 and 7, page 2 gets 2 and 5, and page 3 gets 3 and 6.
                // With one page, every point takes the second branch.
                int receptionCount = 0;
                foreach (ElectrodeCheckResult data in CheckResults)
                {
                    receptionCount++;
                    if (receptionCount % pageCount == page)
                    {
                        sheetData1.PageCheckResult.Add(data);
                    }
                    //检测点数最后一页不足
                    else if ( page == pageCount && receptionCount % pageCount == 0)
                    {
                        sheetData1.PageCheckResult.Add(data);
                    }
                 
                }
                //给数据添加引线注释
                CalcLeaderNotes(sheetData1);
                Sheetds.Add(sheetData1);
            }

            // Runs once, after all pages exist. It names the views, saves the orientation as
            // custom views, and then restores the original work view.
            ModifyViewMetricsByCalculation();
            return true;
        }
       
        /// <summary>
        /// 计算每页检测数据
        /// </summary>
        private bool CalcCheckResultData()
        {
            // New lists are created on each call, so results from a previously selected check type
            // don't carry over.
            CheckResults = new List<ElectrodeCheckResult>();
            BasePointCheckResult = new List<ElectrodeCheckResult>();

            foreach (ElectrodeCheckResult data in CheckResultAll)
            {
               
                int  pointId = 0;
                // Ids that contain PZ in any letter case, or that don't parse as an integer, are
                // skipped. For example, "pz3" and "A12" are dropped and "12" is kept.
                if (data.PointId.ToUpper().Contains("PZ") || !int.TryParse(data.PointId, out pointId))
                {
                    continue;
                }
                // Only results whose CheckType exactly equals SelectCheckType, by ordinal string
                // comparison, go on.
                if (data.CheckType != SelectCheckType)
                {
                    continue;
                }

                // Theory coordinates and the fixture flag are filled in before the split, because
                // both lists are later placed by those values.
                InitElectrodeCheckResult(data);

                // Ids above 900 are datum reference points. Ids 901 to 908 are kept only when
                // IsDisplayPointOfTheDatumSide is on, and any id above 908 only when
                // IsDisplayPointOfTheDatumPlane is on; the rest are dropped. Ids of 900 and below
                // are regular points.
                if (int.Parse(data.PointId) > 900)
                {
                    if ((
                            ResultConfig.IsDisplayPointOfTheDatumSide && int.Parse(data.PointId) < 909)
                            || (ResultConfig.IsDisplayPointOfTheDatumPlane && int.Parse(data.PointId) > 908)
                        )
                    {
                        BasePointCheckResult.Add(data);
                    }
                    
                }
                else
                {
                    CheckResults.Add(data);
                }
            }
            return true;
        }

        /// <summary>
        /// 查询XYZ
        /// </summary>
        /// <param name="data"></param>
        private void InitElectrodeCheckResult(ElectrodeCheckResult data)
        {
            // Matches a check point by numeric id and by a CheckCraftType equal to the result's
            // CheckType, and the first match wins. With no match, the result keeps whatever theory
            // values and fixture flag it already had.
            CheckPoint checkPoint = EleCheckDatas.FirstOrDefault(e => e.PointId == int.Parse(data.PointId) && e.CheckCraftType == data.CheckType);

            if (checkPoint != null)
            {
                data.IsWithoutFixture = checkPoint.IsWithoutFixture;
                // The check point's coordinates are stored as decimals, and later code casts them
                // back to double for geometry.
                data.TheoryX = Convert.ToDecimal(checkPoint.X);
                data.TheoryY = Convert.ToDecimal(checkPoint.Y);
                data.TheoryZ = Convert.ToDecimal(checkPoint.Z);
            }
        }

      
      

        /// <summary>
        /// 计算第一页的主视图 开窗时计算包容盒朝向
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        private double UcViewScale(DetailedBox box)
        {
            // WcsWidth is treated as the drawn height and WcsLength as the drawn width.
            double height = box.WcsWidth;
            double width = box.WcsLength;

           

            // Equal sides count as horizontal.
            if (height > width)
            {
                isHorizontal = false;
            }
            else
            {
                isHorizontal = true;
            }

            // Gives the largest scale at which the box fits MainViewArea in both directions. For
            // example, an area of 200 by 120 and a box of 100 by 40 give 120 / 40 = 3 and 200 /
            // 100 = 2, so the scale is 2.
            double v = ResultConfig.MainViewArea.Height / height;
            double v2 = ResultConfig.MainViewArea.Width / width;
            return Math.Min(v, v2);
        }


        /// <summary>
        /// 开窗大小和中心点坐标 显示模式大小和中心点坐标
        /// </summary>
        private bool CalcViewFrame1_GetAssociateSheets()
        {
            ElePart.Preferences.ColorSettingVisualization.MonochromeDisplay = false;
            List<NXObject> delSheets = new List<NXObject>();
            UFSession uFSession = UFSession.GetUFSession();
            // ToArray takes a snapshot of the part's sheets. Deletions are collected and carried
            // out only after the loop, not while the collection is being walked.
            foreach (DrawingSheet item in ElePart.DrawingSheets.ToArray())
            {
                // A sheet that carries an attribute named after the selected check type, with a
                // value equal to ElectrodeName, counts as an earlier result sheet for this
                // electrode and check type, and is deleted.
                bool result = PropertyTool.CheckPropertyExist(item.Tag, SelectCheckType);
                Object propertyValue = PropertyTool.GetAttribute(item, SelectCheckType);

                bool isRepeat = result && ((string)propertyValue) == ElectrodeName;

                if (isRepeat)
                {
                    delSheets.Add(item);
                }
                else
                {
                    // Any other sheet whose name contains ElectrodeName is opened and kept in
                    // DrawingSheets. The Contains check stops a repeated call from adding it
                    // twice.
                    if (item.Name.Contains(ElectrodeName) && !DrawingSheets.Contains(item))
                    {
                        item.Open();
                        DrawingSheets.Add(item);
                    }
                    else
                        continue;
                }
            }
            if (delSheets.Count > 0)
            {
                foreach (var item in delSheets)
                {
                    // The collected sheets are deleted through the UF object API.
                    uFSession.Obj.DeleteObject(item.Tag);
                }
            }
            // Always reports success; any sheet problem shows up as an exception instead.
            return true;
        }

        /// <summary>
        /// 计算页显示的数量 按照坐标轴重新分组 数量统计
        /// </summary>
        private void SortCheckResultPoint_PageCount()
        {
            // The work part's WCS is saved here and restored in finally, so grouping can move it
            // to BaseOriginPoint and Mat3x3 without leaving it changed.
            Part workPart = NXOpen.Session.GetSession().Parts.Work;
            Point3d oldOrigin = workPart.WCS.Origin;
            Matrix3x3 oldMatrix = workPart.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                // The WCS is placed at the datum origin with the view orientation before grouping,
                // which calls GetAbsPoint3d for every point.
                workPart.WCS.SetOriginAndMatrix(BaseOriginPoint, Mat3x3);

                List<ElectrodeCheckResult> CheckResultDown = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> CheckResultUp = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> CheckResultLeft = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> CheckResultRight = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> CheckResultDownLeft = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> CheckResultUpLeft = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> CheckResultDownRight = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> CheckResultUpRight = new List<ElectrodeCheckResult>();

                GroupCheckResultPoint(CheckResultDown, CheckResultUp, CheckResultLeft, CheckResultRight,
                    CheckResultDownLeft, CheckResultUpLeft, CheckResultDownRight, CheckResultUpRight);

                // CheckResults is rebuilt from the eight groups in this fixed order, so each group
                // stays together when CalcViewData deals points to pages.
                CheckResults.Clear();
                CheckResults.AddRange(CheckResultDown);
                CheckResults.AddRange(CheckResultUp);
                CheckResults.AddRange(CheckResultLeft);
                CheckResults.AddRange(CheckResultRight);
                CheckResults.AddRange(CheckResultDownLeft);
                CheckResults.AddRange(CheckResultUpLeft);
                CheckResults.AddRange(CheckResultDownRight);
                CheckResults.AddRange(CheckResultUpRight);

                List<int> list = new List<int>();
                List<int> list2 = new List<int>();
                List<int> list3 = new List<int>();
                // A side group fits 7 labels per page and a corner group fits 10. Each non-empty
                // group needs ceil(count / capacity) pages; for example, DOWN with 15 points needs
                // 3 and UP_LEFT with 12 needs 2.
                int num = 7;
                int num2 = 10;
                list2.Add(CheckResultDown.Count);
                list2.Add(CheckResultUp.Count);
                list2.Add(CheckResultLeft.Count);
                list2.Add(CheckResultRight.Count);
                list3.Add(CheckResultDownLeft.Count);
                list3.Add(CheckResultUpLeft.Count);
                list3.Add(CheckResultDownRight.Count);
                list3.Add(CheckResultUpRight.Count);
                foreach (int item in list2)
                {
                    if (item >= 1)
                    {
                        if (item % num == 0)
                        {
                            list.Add(item / num);
                        }
                        else
                        {
                            list.Add(item / num + 1);
                        }
                    }
                }

                foreach (int item in list3)
                {
                    if (item >= 1)
                    {
                        if (item % num2 == 0)
                        {
                            list.Add(item / num2);
                        }
                        else
                        {
                            list.Add(item / num2 + 1);
                        }
                    }
                }

                // The busiest group sets pageCount, which is 3 in the example above. The list
                // can't be empty, because CalcViewData returns early when CheckResults is empty
                // and every point lands in one of the eight groups.
                pageCount = list.Max();
                int maxLeaderLinesNumber = ResultConfig.MaxNumberOfLeaderAnnotations;
                // A configured limit above 10 overrides this, and pageCount becomes ceil(total
                // points / limit). For example, 45 points with a limit of 20 give 3 pages.
                if (maxLeaderLinesNumber > 10)
                {
                    int number = CheckResults.Count;
                    if ((number % maxLeaderLinesNumber) == 0)
                    {
                        pageCount = (number / maxLeaderLinesNumber);
                    }
                    else
                    {
                        pageCount = (number / maxLeaderLinesNumber) + 1;
                    }
                }

                // When the WCS was turned, datum points get the same (x, y) to (-y, x) swap that
                // CalcBubbleSide already applied to regular points. For example, (10, 3) becomes
                // (-3, 10), which fits the -90 degree turn about Z.
                if (YAxisIsBig)
                {
                    foreach (ElectrodeCheckResult data in BasePointCheckResult)
                    {
                        decimal theoryX = data.TheoryX;
                        data.TheoryX = -data.TheoryY;
                        data.TheoryY = theoryX;
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Puts the saved WCS back whether or not grouping threw.
                workPart.WCS.SetOriginAndMatrix(oldOrigin, oldMatrix);
            }
        }

        /// <summary>
        /// 按照坐标轴分组并排序
        /// </summary>
        private void GroupCheckResultPoint(List<ElectrodeCheckResult> CheckResultDown, List<ElectrodeCheckResult> CheckResultUp,
            List<ElectrodeCheckResult> CheckResultLeft, List<ElectrodeCheckResult> CheckResultRight,
            List<ElectrodeCheckResult> CheckResultDownLeft, List<ElectrodeCheckResult> CheckResultUpLeft,
            List<ElectrodeCheckResult> CheckResultDownRight, List<ElectrodeCheckResult> CheckResultUpRight)
        {
            // CalcBubbleSide also writes the direction into each item and, when YAxisIsBig is set,
            // swaps that item's theory coordinates in place.
            foreach (var item in CheckResults)
            {
                var direction = CalcBubbleSide(item);
                switch (direction)
                {
                    case CheckResultDirectionEnum.DOWN:
                        CheckResultDown.Add(item); break;
                    case CheckResultDirectionEnum.UP:
                        CheckResultUp.Add(item); break;
                    case CheckResultDirectionEnum.LEFT:
                        CheckResultLeft.Add(item); break;
                    case CheckResultDirectionEnum.RIGHT:
                        CheckResultRight.Add(item); break;
                    case CheckResultDirectionEnum.DOWN_LEFT:
                        CheckResultDownLeft.Add(item); break;
                    case CheckResultDirectionEnum.UP_LEFT:
                        CheckResultUpLeft.Add(item); break;
                    case CheckResultDirectionEnum.DOWN_RIGHT:
                        CheckResultDownRight.Add(item); break;
                    case CheckResultDirectionEnum.UP_RIGHT:
                        CheckResultUpRight.Add(item); break;
                }
            }
            //排序
            CheckResultDown.Sort(new ElectrodeCheckResultComparer(false, GalnoZo.SortTypeEnum.DESCENDING));
            // Together with the line above, DOWN, LEFT, DOWN_LEFT and DOWN_RIGHT sort descending
            // and the other four sort ascending. Side groups compare X first, and corner groups
            // compare Y first.
            CheckResultUp.Sort(new ElectrodeCheckResultComparer(false, GalnoZo.SortTypeEnum.ASCENDING));
            CheckResultLeft.Sort(new ElectrodeCheckResultComparer(false, GalnoZo.SortTypeEnum.DESCENDING));
            CheckResultRight.Sort(new ElectrodeCheckResultComparer(false, GalnoZo.SortTypeEnum.ASCENDING));
            CheckResultDownLeft.Sort(new ElectrodeCheckResultComparer(true, GalnoZo.SortTypeEnum.DESCENDING));
            CheckResultUpLeft.Sort(new ElectrodeCheckResultComparer(true, GalnoZo.SortTypeEnum.ASCENDING));
            CheckResultDownRight.Sort(new ElectrodeCheckResultComparer(true, GalnoZo.SortTypeEnum.DESCENDING));
            CheckResultUpRight.Sort(new ElectrodeCheckResultComparer(true, GalnoZo.SortTypeEnum.ASCENDING));

            #region 平衡一下左右两侧不进入类数量极端不平衡，影响显示面积
            // For each opposite pair (DOWN/UP, LEFT/RIGHT, DOWN_LEFT/UP_LEFT,
            // DOWN_RIGHT/UP_RIGHT), a count difference above 3 moves half the difference, rounded
            // down, from the larger group to the smaller one, and relabels each moved point's
            // direction. For example, DOWN 10 and UP 2 differ by 8, so 4 points move and both
            // groups end with 6. A difference of 3 or less is left alone.
            int diff;

            diff = Math.Abs(CheckResultDown.Count - CheckResultUp.Count);
            if (diff > 3)
            {
                diff = diff / 2;
                if (CheckResultDown.Count > CheckResultUp.Count)
                {
                    for (int n = 0; n < diff; n++)
                    {
                        var u = CheckResultDown[n];
                        u.CheckResultDirection = CheckResultDirectionEnum.UP;
                        CheckResultUp.Add(u);
                        CheckResultDown.Remove(u);
                    }
                }
                else
                {
                    for (int n = 0; n < diff; n++)
                    {
                        var u = CheckResultUp[n];
                        u.CheckResultDirection = CheckResultDirectionEnum.DOWN;
                        CheckResultDown.Add(u);
                        CheckResultUp.Remove(u);
                    }
                }
            }

            diff = Math.Abs(CheckResultLeft.Count - CheckResultRight.Count);
            if (diff > 3)
            {
                diff = diff / 2;
                if (CheckResultLeft.Count > CheckResultRight.Count)
                {
                    for (int n = 0; n < diff; n++)
                    {
                        var u = CheckResultLeft[n];
                        u.CheckResultDirection = CheckResultDirectionEnum.RIGHT;
                        CheckResultRight.Add(u);
                        CheckResultLeft.Remove(u);
                    }
                }
                else
                {
                    for (int n = 0; n < diff; n++)
                    {
                        var u = CheckResultRight[n];
                        u.CheckResultDirection = CheckResultDirectionEnum.LEFT;
                        CheckResultLeft.Add(u);
                        CheckResultRight.Remove(u);
                    }
                }
            }

            diff = Math.Abs(CheckResultDownLeft.Count - CheckResultUpLeft.Count);
            if (diff > 3)
            {
                diff = diff / 2;
                if (CheckResultDownLeft.Count > CheckResultUpLeft.Count)
                {
                    for (int n = 0; n < diff; n++)
                    {
                        var u = CheckResultDownLeft[n];
                        u.CheckResultDirection = CheckResultDirectionEnum.UP_LEFT;
                        CheckResultUpLeft.Add(u);
                        CheckResultDownLeft.Remove(u);
                    }
                }
                else
                {
                    for (int n = 0; n < diff; n++)
                    {
                        var u = CheckResultUpLeft[n];
                        u.CheckResultDirection = CheckResultDirectionEnum.DOWN_LEFT;
                        CheckResultDownLeft.Add(u);
                        CheckResultUpLeft.Remove(u);
                    }
                }
            }
            diff = Math.Abs(CheckResultDownRight.Count - CheckResultUpRight.Count);
            if (diff > 3)
            {
                diff = diff / 2;
                if (CheckResultDownRight.Count > CheckResultUpRight.Count)
                {
                    for (int n = 0; n < diff; n++)
                    {
                        var u = CheckResultDownRight[n];
                        u.CheckResultDirection = CheckResultDirectionEnum.UP_RIGHT;
                        CheckResultUpRight.Add(u);
                        CheckResultDownRight.Remove(u);
                    }
                }
                else
                {
                    for (int n = 0; n < diff; n++)
                    {
                        var u = CheckResultUpRight[n];
                        u.CheckResultDirection = CheckResultDirectionEnum.DOWN_RIGHT;
                        CheckResultDownRight.Add(u);
                        CheckResultUpRight.Remove(u);
                    }
                }
            }
            #endregion
            // Moved points were appended at the end of their new group, so every group is sorted
            // again with the same rules as before.
            CheckResultDown.Sort(new ElectrodeCheckResultComparer(false, GalnoZo.SortTypeEnum.DESCENDING));
            CheckResultUp.Sort(new ElectrodeCheckResultComparer(false, GalnoZo.SortTypeEnum.ASCENDING));
            CheckResultLeft.Sort(new ElectrodeCheckResultComparer(false, GalnoZo.SortTypeEnum.DESCENDING));
            CheckResultRight.Sort(new ElectrodeCheckResultComparer(false, GalnoZo.SortTypeEnum.ASCENDING));
            CheckResultDownLeft.Sort(new ElectrodeCheckResultComparer(true, GalnoZo.SortTypeEnum.DESCENDING));
            CheckResultUpLeft.Sort(new ElectrodeCheckResultComparer(true, GalnoZo.SortTypeEnum.ASCENDING));
            CheckResultDownRight.Sort(new ElectrodeCheckResultComparer(true, GalnoZo.SortTypeEnum.DESCENDING));
            CheckResultUpRight.Sort(new ElectrodeCheckResultComparer(true, GalnoZo.SortTypeEnum.ASCENDING));
        }
        /// <summary>
        /// 坐标轴Y轴大于X轴
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private CheckResultDirectionEnum CalcBubbleSide(ElectrodeCheckResult data)
        {
            // Rewrites the stored theory coordinates into the turned WCS, (x, y) to (-y, x). The
            // change stays on the item, so CreateLeaderNote later reads the swapped values.
            if (YAxisIsBig)
            {
                decimal theoryX = data.TheoryX;
                data.TheoryX = -data.TheoryY;
                data.TheoryY = theoryX;
            }

            // CalcTools.GetAbsPoint3d receives the theory coordinates, possibly swapped; PosX and
            // PosY scale its result by WcsScale and shift it to the view centre on the sheet.
            Point3d pos = CalcTools.GetAbsPoint3d(
              (double)(data.TheoryX), (double)(data.TheoryY), (double)(data.TheoryZ));

            double PosX = ViewCenterPoint[0] + (pos.X * WcsScale);
            double PosY = ViewCenterPoint[1] + (pos.Y * WcsScale);

            // X is divided by the box ratio so that a point is judged against the shape of the
            // box. With a ratio of 2.375, X 50 and Y 10 give 21.05 > 10, which means a corner
            // group; X 20 and Y 10 give 8.42 < 10, which means a side group.
            double symmertricalValue = (double)(data.TheoryX) / WcsViewScale;
            double dimYIsZero = (double)(data.TheoryY);

            // Left of the centre and not above it maps to DOWN_LEFT or DOWN. Left and above maps
            // to UP_LEFT or LEFT. On or right of the centre and above maps to UP_RIGHT or RIGHT.
            // Everything else, including a point exactly on the centre, maps to DOWN_RIGHT or UP.
            if (PosX < ViewCenterPoint[0] && PosY <= ViewCenterPoint[1])
            {
                if (Math.Abs(symmertricalValue) > Math.Abs(dimYIsZero))
                {
                    data.CheckResultDirection = CheckResultDirectionEnum.DOWN_LEFT;
                    return CheckResultDirectionEnum.DOWN_LEFT;
                }
                data.CheckResultDirection = CheckResultDirectionEnum.DOWN;
                return CheckResultDirectionEnum.DOWN;
            }

            if (PosX < ViewCenterPoint[0] && PosY > ViewCenterPoint[1])
            {
                if (Math.Abs(symmertricalValue) > Math.Abs(dimYIsZero))
                {
                    data.CheckResultDirection = CheckResultDirectionEnum.UP_LEFT;
                    return CheckResultDirectionEnum.UP_LEFT;
                }
                data.CheckResultDirection = CheckResultDirectionEnum.LEFT;
                return CheckResultDirectionEnum.LEFT;
            }

            if (PosX >= ViewCenterPoint[0] && PosY > ViewCenterPoint[1])
            {
                if (Math.Abs(symmertricalValue) > Math.Abs(dimYIsZero))
                {
                    data.CheckResultDirection = CheckResultDirectionEnum.UP_RIGHT;
                    return CheckResultDirectionEnum.UP_RIGHT;
                }
                data.CheckResultDirection = CheckResultDirectionEnum.RIGHT;
                return CheckResultDirectionEnum.RIGHT;
            }


            if (Math.Abs(symmertricalValue) > Math.Abs(dimYIsZero))
            {
                data.CheckResultDirection = CheckResultDirectionEnum.DOWN_RIGHT;
                return CheckResultDirectionEnum.DOWN_RIGHT;
            }
            data.CheckResultDirection = CheckResultDirectionEnum.UP;
            return CheckResultDirectionEnum.UP;
        }

          /// <summary>
          /// 添加带引线的注释分组步骤
          /// </summary>
          /// <param name="sheet">数据</param>
          /// <returns></returns>
        private void CalcLeaderNotes(SheetData sheet)
        {
            // The stacking rows belong to one page, so clearing them here lets each sheet's labels
            // start again from the base offsets.
            leftPoint.Clear();
            rightPoint.Clear();
            foreach (ElectrodeCheckResult data in sheet.PageCheckResult)
            {
                int  pointId = 0;
                // Same id filter as CalcCheckResultData, so only numeric ids without PZ get a
                // note.
                if (data.PointId.ToUpper().Contains("PZ") || !int.TryParse(data.PointId, out pointId))
                {
                    continue;
                }

                string str;

                #region 基准点在同一组中显示
                if (int.TryParse(data.PointId, out pointId))
                {
                    // Reference ids 901–904 show ActualX and 905–908 show ActualY, with different
                    // text offsets. Ids 909–912 show ActualZ prefixed with "Datum:". Any other id
                    // gets the regular gap label.
                    if (pointId >= 901 && !(pointId > 904))
                    {
                        str = data.ActualX.ToString("f3");
                        sheet.LeaderNotes.Add(CreateLeaderNote(data, str, 25, 4));
                        continue;
                    }
                    else if (pointId >= 905 && !(pointId > 908))
                    {
                        str = data.ActualY.ToString("f3");
                        sheet.LeaderNotes.Add(CreateLeaderNote(data, str, 30, 16));
                        continue;
                    }
                    else if (pointId >= 909 && !(pointId > 912))
                    {
                        str = $"Datum:{data.ActualZ.ToString("f3")}";
                        sheet.LeaderNotes.Add(CreateLeaderNote(data, str, 20, 10));
                        continue;
                    }

                    // Regular points get a label placed by their direction group at a fixed offset
                    // from the view centre, not next to the point itself.
                    sheet.LeaderNotes.Add(CreateLeaderNote(data));
                }
                #endregion
            }
        }

        /// <summary>
        /// 计算中心基准点带引线数据
        /// </summary>
        private LeaderNoteObject CreateLeaderNote(ElectrodeCheckResult data, string text, double blankWidth, double blankHeight)
        {
            // The WCS origin is chosen per point by its fixture flag before GetAbsPoint3d is
            // called.
            if (data.IsWithoutFixture)
            {
                NXOpen.Session.GetSession().Parts.Work.WCS.Origin = NoFixtureOrigin;
            }
            else
            {
                NXOpen.Session.GetSession().Parts.Work.WCS.Origin = OriginPoint;
            }

            Point3d pos = CalcTools.GetAbsPoint3d((double)(data.TheoryX), (double)(data.TheoryY), (double)(data.TheoryZ));

            double PosX = ViewCenterPoint[0] + pos.X * WcsScale;
            double PosY = ViewCenterPoint[1] + pos.Y * WcsScale;
            // Only the exact string "NG" counts as a failure. It selects colour 186, and anything
            // else gets 211.
            bool isNg = data.Result == "NG";
            LeaderNoteObject leaderNote = new LeaderNoteObject();
            leaderNote.LineArrowStyle = LineArrowStyleConfig;
            leaderNote.Id = data.PointId;
            leaderNote.LabelText = text;

            // A point object is created in the work part for each note and stored as ClassObject,
            // and the arrow targets the same position.
            var p = NXOpen.Session.GetSession().Parts.Work.Points.CreatePoint(pos);
            leaderNote.ClassObject = p;

            leaderNote.ArrowsPoint = pos;
            leaderNote.ColorId = isNg ? 186 : 211;
            // The text is pushed outward from the centre in the point's quadrant by blankWidth and
            // blankHeight. For example, centre (100, 60), point at (80, 50), and blanks of 25 and
            // 4 put the text at (55, 46) with a left-side leader.
            if (PosX < ViewCenterPoint[0] && PosY <= ViewCenterPoint[1])
            {
                leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;//设置带引线注释引线方向
                leaderNote.TextPoint = new Point3d(PosX - blankWidth, PosY - blankHeight, 0f);
            }
            else if (PosX < ViewCenterPoint[0] && PosY > ViewCenterPoint[1])
            {
                leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
                leaderNote.TextPoint = new Point3d(PosX - blankWidth, PosY + blankHeight, 0f);
            }

            else if (PosX >= ViewCenterPoint[0] && PosY > ViewCenterPoint[1])
            {
                leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                leaderNote.TextPoint = new Point3d(PosX + blankWidth, PosY + blankHeight, 0f);
            }
            else
            {
                leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                leaderNote.TextPoint = new Point3d(PosX + blankWidth, PosY - blankHeight, 0f);
            }
            

            return leaderNote;
        }

        /// <summary>
        /// 计算带引线数据
        /// </summary>
        /// <param name="data">数据</param>
        private LeaderNoteObject CreateLeaderNote(ElectrodeCheckResult data)
        {
            // Regular points are always measured from BaseOriginPoint, whatever their fixture flag
            // says.
            NXOpen.Session.GetSession().Parts.Work.WCS.Origin = BaseOriginPoint;

            Point3d pos = CalcTools.GetAbsPoint3d((double)(data.TheoryX), (double)(data.TheoryY), (double)(data.TheoryZ));

            bool isNg = data.Result == "NG";

            // The label is the measured gap to three decimals, with the direction in front when
            // IsDisplayDirectionOfTheMeasurementPoint is on, e.g. "X:0.012".
            string text = data.ActualGap.ToString("f3");
            if (ResultConfig.IsDisplayDirectionOfTheMeasurementPoint)
            {
                text = $"{data.Direction}:{data.ActualGap.ToString("f3")}";
            }

            LeaderNoteObject leaderNote = new LeaderNoteObject();

            leaderNote.LineArrowStyle = LineArrowStyleConfig;
            leaderNote.Id = data.PointId;
            leaderNote.LabelText = text;
            var p = NXOpen.Session.GetSession().Parts.Work.Points.CreatePoint(pos);
            leaderNote.ClassObject = p;

            leaderNote.ArrowsPoint = pos;

            // Only OK notes can be hidden by OnlyEleResultShowNG; NG notes always stay visible.
            if (isNg)
            {
                leaderNote.ColorId = 186;
            }
            else
            {
                leaderNote.ColorId = 211;                
                leaderNote.Hide = OnlyEleResultShowNG;
            }
            // Each direction starts from a fixed offset from the view centre. The hundredths in
            // values such as -65.01 and -65.02 give each direction its own key in the stacking
            // dictionaries, so, for example, DOWN and UP rows never share slots.
            double XBlankWidth, YBlankWidth;
            switch (data.CheckResultDirection)
            {
                case CheckResultDirectionEnum.DOWN:
                    XBlankWidth = -12;
                    YBlankWidth = -65.01;
                    // Side labels spread along X on a row at the given Y. A full row moves by 6
                    // for DOWN and UP, and by -6 for LEFT and RIGHT.
                    XBlankWidth = GetXOffset(XBlankWidth, ref YBlankWidth, 6);
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;//设置带引线注释引线方向
                    break;
                case CheckResultDirectionEnum.UP:
                    XBlankWidth = 12;
                    YBlankWidth = -65.02;
                    XBlankWidth = GetXOffset(XBlankWidth, ref YBlankWidth, 6);
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                case CheckResultDirectionEnum.LEFT:
                    XBlankWidth = -12;
                    YBlankWidth = 70.03;
                    XBlankWidth = GetXOffset(XBlankWidth, ref YBlankWidth, -6);
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case CheckResultDirectionEnum.RIGHT:
                    XBlankWidth = 12;
                    YBlankWidth = 70.04;
                    XBlankWidth = GetXOffset(XBlankWidth, ref YBlankWidth, -6);
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                case CheckResultDirectionEnum.DOWN_LEFT:
                    XBlankWidth = -130.01;
                    YBlankWidth = -5;
                    // Corner labels stack along Y in a column at the given X. A full column moves
                    // by 20 on the left and by -20 on the right, which is toward the centre.
                    YBlankWidth = GetYOffset(ref XBlankWidth, YBlankWidth, 20);
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case CheckResultDirectionEnum.UP_LEFT:
                    XBlankWidth = -130.02;
                    YBlankWidth = 5;
                    YBlankWidth = GetYOffset(ref XBlankWidth, YBlankWidth, 20);
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case CheckResultDirectionEnum.DOWN_RIGHT:
                    XBlankWidth = 130.03;
                    YBlankWidth = -5;

                    YBlankWidth = GetYOffset(ref XBlankWidth, YBlankWidth, -20);
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                case CheckResultDirectionEnum.UP_RIGHT:
                    XBlankWidth = 130.04;
                    YBlankWidth = 5;
                    YBlankWidth = GetYOffset(ref XBlankWidth, YBlankWidth, -20);
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                // Any direction value outside the eight puts the text at the view centre itself.
                default:
                    XBlankWidth = 0;
                    YBlankWidth = 0;
                    leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
            }

            // The text point is the view centre plus the direction's final offsets, with Z at 0 on
            // the sheet.
            leaderNote.TextPoint = new Point3d(ViewCenterPoint[0] + XBlankWidth, ViewCenterPoint[1] + YBlankWidth, 0f);
            return leaderNote;
        }

       
        /// <summary>
        /// 获取Y轴的偏离使用上左下右
        /// </summary>
        /// <param name="a">检测点坐标</param>
        /// <param name="b">Y轴初始偏离量</param>
        /// <param name="valueOffset">偏离值</param>
        /// <returns></returns>
        private double GetXOffset(double a, ref double b, double valueOffset)
        {

            // Looks for a free X slot on row b. The row's stored positions are walked once, in
            // insertion order, and any position closer than one bubble pushes the candidate one
            // bubble further away: rightward if it is already right of that position, or level
            // with it and a is positive; otherwise leftward. For example, with bubble 10, a row
            // holding -12 and a = -12, the difference is 0 and a is negative, so the result is
            // -22.
            var newa = a;
            var bubbleSize = LineArrowStyleConfig.BubbleSize;
            // Row capacity is half the page width measured in bubbles, minus one. For example, a
            // width of 420 and a bubble of 10 give 420 / 2 / 10 - 1 = 20.
            var pagewidth =(int)( ResultConfig.PageSize.Width / 2 / bubbleSize) - 1;
            if (!rightPoint.ContainsKey(b))
            {
                rightPoint.Add(b, new List<double>());
            }

            var xlist = rightPoint[b];
            foreach (var n in xlist)
            {
                if (Math.Abs(newa - n) < bubbleSize)
                {
                    if (newa - n > 0 || (newa - n == 0 && a > 0))
                    {
                        newa = newa + bubbleSize;
                    }
                    else
                      if (newa - n <= 0)
                    {
                        newa = newa - bubbleSize;
                    }

                }
            }

            // A full row moves b by valueOffset and retries from the original a. Because b is
            // passed by ref, the caller's Y ends up on the row actually used.
            if (xlist.Count >= pagewidth)
            {
                b = b+ valueOffset;
                newa = GetXOffset(a, ref b, valueOffset);
            }


            // A position already in the list isn't stored twice.
            if (!xlist.Contains(newa))
            {
                xlist.Add(newa);
            }

            return newa;
        }
        /// <summary>
        /// The same slot search as GetXOffset, but along Y with a fixed gap of 7, rows keyed by the
        /// X offset a, and a row counting as full once it holds more than 6 positions. For example,
        /// a column holding -5 and b = -5 give -12.
        /// </summary>
        private double GetYOffset(ref double a, double b, double valueOffset)
        {
            var newb = b;
            var leftwidth = 7;
         
            if (!leftPoint.ContainsKey(a))
            {
                leftPoint.Add(a, new List<double>());
            }

            var xlist = leftPoint[a];
            foreach (var n in xlist)
            {
                if (Math.Abs(newb - n) < leftwidth)
                {
                    if (newb - n > 0 || (newb - n == 0 && b > 0))
                    {
                        newb = newb + leftwidth;
                    }
                    else
                      if (newb - n <= 0)
                    {
                        newb = newb - leftwidth;
                    }
                }
            }

            // a is moved by valueOffset and handed back by ref, so the note's X follows the
            // shifted column.
            if (xlist.Count > (1 + 5))
            {
                a = a + valueOffset;
                newb = GetYOffset(ref a, b, valueOffset);
            }


            if (!xlist.Contains(newb))
            {
                xlist.Add(newb);
            }

            return newb;
        }

        /// <summary>
        /// 往视图中写入数据
        /// </summary>
        private void ModifyViewMetricsByCalculation()
        {
            // Collects one ViewData per distinct view type and matrix. Pages with the same type
            // and matrix as an earlier one reuse its name, which is the view type followed by a
            // number.
            UFSession theUFSession = UFSession.GetUFSession();
            List<ViewData> viewDatas = new List<ViewData>();

            foreach (var page in Sheetds)
            {
                int Num = 1;
                var currentView = page.MainView;
                var oldView = viewDatas.Where(lv => lv.ViewType == currentView.ViewType).FirstOrDefault();

                if (oldView != null && oldView.ViewMatrix.Equals(currentView.ViewMatrix))
                {
                    currentView.ViewName = oldView.ViewName;
                }
                else
                {
                    currentView.ViewName = currentView.ViewType.ToString() + Num.ToString();
                    viewDatas.Add(currentView);
                    Num++;
                }
            }

            // An existing custom view with the same name is deleted first, unless it is the
            // current work view. In that case it is kept and not saved again.
            String[] viewNames = ElePart.Views.GetCustomViews();
            Point3d pos = new Point3d(0, 0, 0);
            foreach (var viewData in viewDatas)
            {
                if (Array.IndexOf(viewNames, viewData.ViewName) != -1)
                {
                    Tag tag;
                    theUFSession.View.AskTagOfViewName(viewData.ViewName, out tag);
                    Tag tag2;
                    theUFSession.View.AskWorkView(out tag2);
                    if (tag2 != tag)
                    {
                        theUFSession.View.Delete(tag);
                    }
                    else
                    {
                        continue;
                    }
                }
                NXOpen.ModelingView view = NXOpen.Session.GetSession().Parts.Work.ModelingViews.WorkView;
                // The work view is set to the matrix at the origin with scale 0.1, then saved
                // under the chosen name with both boolean flags passed as true.
                view.SetRotationTranslationScale(viewData.ViewMatrix, pos, 0.1);

                var newView = NXOpen.Session.GetSession().Parts.Work.Views.SaveAsPreservingCase(view, viewData.ViewName, true, true);
            }

            // Puts the work view back to the state recorded by the analysed part.
            checkPart.OriginalPartState.ToOrigianWorkView();

        }
 
        /// <summary>
        /// 设置好的点位坐标类
        /// </summary>
        /// <returns></returns>
        private ViewData CalcMainView()
        {
            // Each page's main view is a top view of the part that uses the final WCS orientation,
            // box, scale and sheet centre, shows layer 1 and uses the configured shading. Every
            // page shares the same ViewCenterPoint array, so changing it through one view changes
            // it for all.
            ViewData mview = new ViewData();
            mview.ViewType = ValvaNia.Entity.ViewTypeEnum.PartTopView;
            mview.ViewMatrix = Mat3x3;
            mview.Detailed = BoxData;
            mview.Scale = WcsScale;
            mview.ViewCenterPoint = ViewCenterPoint;
            mview.OpenLayers.Add(1);
            mview.NxShadingRenderingStyle = ResultConfig.NxShadingRenderingStyle;
            return mview;
        }

        /// <summary>
        /// 图纸矩阵，页面中心
        /// </summary>
        private void ComputeViewCenter()
        {
            // The view centre is the middle of MainViewArea. For example, X 10, Y 20, width 200
            // and height 120 give (110, 80), and all leader text positions are offsets from this
            // point.
            recTemplate = ResultConfig.MainViewArea;
            ViewCenterPoint = new double[]{
                (recTemplate.X + recTemplate.Width / 2),
                (recTemplate.Y + recTemplate.Height / 2) };
        }
    }
}
