/*
 * Builds the data for one page of an EDM list drawing from a group of electrode sheet records: the
 * sheet name, model view boxes, page and overall electrode totals, one table row per electrode,
 * direction groups of electrode center points, view setups and header labels. AddSheetDatas is the
 * entry point and runs these steps in a fixed order, since later steps read what earlier ones set.
 * The display part's WCS is shared state: several steps move it to measure boxes or point
 * coordinates and then set it back to the sheet origin with the PartM3x3 matrix. Nested types hold
 * a center point and its direction, a comparer that orders those points, and the table's column,
 * row and cell records.
 */
using GalnoZo;
using GalnoZo.Config;
using GalnoZo.Config.ElectrodeDrawings;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// EDM清单工作表数据
    /// </summary>
    public class EDMListSheetData
    {
        /// <summary>
        /// 工作表名称
        /// </summary>
        public string SheetName { get; set; }
        /// <summary>
        /// 页码
        /// </summary>
        public int PageNumber { get; set; }
        /// <summary>
        /// 总页码
        /// </summary>
        public int PageCount { get; set; }
        /// <summary>
        /// 图纸集合
        /// </summary>
        public List<DrawingSheet> DrawingSheets;
        /// <summary>
        /// 视图数据
        /// </summary>
        public List<ViewData> Views { get; set; }
        /// <summary>
        /// 电极视图范围
        /// </summary>
        public DetailedBox PartsViewBox { get; set; }
        /// <summary>
        /// 电极视图WCS坐标点（绝对坐标系）
        /// </summary>
        public Point3d PartsPoint { get; set; }
        /// <summary>
        /// 电极等轴视图范围
        /// </summary>
        public DetailedBox PartIsometricViewBox { get; set; }
        /// <summary>
        /// 图纸坐标系数据
        /// </summary>
        public SheetCoordinatesData SheetCoordinates { get; set; }
        /// <summary>
        /// 父级绘图数据
        /// </summary>
        public ElectrodeDrawingData ParentDrawingData { get; set; }
        /// <summary>
        /// 图纸配置
        /// </summary>
        public ElectrodeDrawingConfig DrawingConfig { get; set; }
        /// <summary>
        /// 电极装配数据
        /// </summary>
        public ElectrodeAssemblyData ElectrodeAsmData { get; set; }
        /// <summary>
        /// 电极装配列表数据
        /// </summary>
        public List<ElectrodeAssemblyListData> ElectrodeAsmListDatas { get; set; }
        /// <summary>
        /// EDM电极中心点集合
        /// </summary>
        public List<EDMElectrodeCenterPoint> EDMElectrodeCenterPoints { get; set; }
        /// <summary>
        /// Y-EDM前/左
        /// </summary>
        public List<EDMElectrodeCenterPoint> Y_EDMFrontLefts { get; set; }
        /// <summary>
        /// Y-EDM前/右
        /// </summary>
        public List<EDMElectrodeCenterPoint> Y_EDMFrontRights { get; set; }
        /// <summary>
        /// Y-EDM后/左
        /// </summary>
        public List<EDMElectrodeCenterPoint> Y_EDMBackLefts { get; set; }
        /// <summary>
        /// Y-EDM后/右
        /// </summary>
        public List<EDMElectrodeCenterPoint> Y_EDMBackRights { get; set; }
        /// <summary>
        /// X-EDM左/前
        /// </summary>
        public List<EDMElectrodeCenterPoint> X_EDMLeftFronts { get; set; }
        /// <summary>
        /// X-EDM左/后
        /// </summary>
        public List<EDMElectrodeCenterPoint> X_EDMLeftBacks { get; set; }
        /// <summary>
        /// X-EDM右/前
        /// </summary>
        public List<EDMElectrodeCenterPoint> X_EDMRightFronts { get; set; }
        /// <summary>
        /// X-EDM右/后
        /// </summary>
        public List<EDMElectrodeCenterPoint> X_EDMRightBacks { get; set; }
        /// <summary>
        /// 列标签集合
        /// </summary>
        public List<ViewColumn> Columns { get; set; }
        /// <summary>
        /// 数据行集合
        /// </summary>
        public List<ViewRow> Rows { get; set; }
        /// <summary>
        /// 电极装配标签集合(视图对应)
        /// </summary>
        public List<ElectrodeAssemblyLabel> ViewAssLables { get; set; }
        /// <summary>
        /// 电极单位尺寸放电面积
        /// </summary>
        public EDMPartAreaLayout EDMListPartArea { get; set; }

        /// <summary>
        /// One electrode's reference point on the page. CenPoint is the end-center of its first
        /// coordinate, and CenPoints collects every end-center, that first one included. The short
        /// code and the WCS coordinates and direction come from CalcVPoint.
        /// </summary>
        public class EDMElectrodeCenterPoint
        {
            /// <summary>
            /// VX, VY and VZ are CenPoint in whatever WCS is active when CalcVPoint runs.
            /// AddSheetDatas moves the WCS to PartsPoint first, so these are offsets from the model
            /// box center. They stay 0 until CalcVPoint is called.
            /// </summary>
            public double VX { get; set; }
            public double VY { get; set; }
            public double VZ { get; set; }
            public DimensionPoint CenPoint { get; set; }
            public List<DimensionPoint> CenPoints { get; set; }
            public string ElectrodeSortID { get; set; }
            /// <summary>
            /// Set by CalcVPoint and possibly overwritten by the balancing in CalcEDMpointPosition,
            /// which moves a point into the neighbouring group of the same side.
            /// </summary>
            public EDMListDirectionEnum EDMListDirection { get; set; }

            /// <summary>
            /// CenPoints starts empty; AddSheetDatas adds cenPoint to it as well, so CenPoints[0]
            /// equals CenPoint.
            /// </summary>
            public EDMElectrodeCenterPoint(string electrodeSortID, DimensionPoint cenPoint)
            {
                ElectrodeSortID = electrodeSortID;
                CenPoint = cenPoint;
                CenPoints = new List<DimensionPoint>();
            }

            /// <summary>
            /// Converts CenPoint.AbsPoint through CalcTools.GetWCSPoint, then picks one of eight
            /// directions from the quadrant of (VX, VY) and whichever axis has the larger
            /// magnitude. The result depends on the WCS set at call time, so the caller must
            /// position the WCS first.
            /// </summary>
            public void CalcVPoint()
            {
                //图元
                var result = CalcTools.GetWCSPoint(CenPoint.AbsPoint);
                VX = result[0];
                VY = result[1];
                VZ = result[2];

                #region 计算坐标点的方向

                //-X,-Y
                if (VX < 0 && VY <= 0)
                {
                    // An X direction wins only when |VX| is strictly larger; ties go to the Y
                    // direction. Example: VX=-10, VY=-4 gives XLEFT_FRONT, while VX=-3, VY=-4
                    // gives YFRONT_LEFT.
                    if (Math.Abs(VX) > Math.Abs(VY))
                        EDMListDirection = EDMListDirectionEnum.XLEFT_FRONT;
                    else
                        EDMListDirection = EDMListDirectionEnum.YFRONT_LEFT;
                }
                //-X,+Y
                else if (VX < 0 && VY > 0)
                {
                    // Same rule for the back-left quadrant: VX=-8, VY=2 gives XLEFT_BACK; VX=-2,
                    // VY=2 is a tie and gives YBACK_LEFT.
                    if (Math.Abs(VX) > Math.Abs(VY))
                        EDMListDirection = EDMListDirectionEnum.XLEFT_BACK;
                    else
                        EDMListDirection = EDMListDirectionEnum.YBACK_LEFT;
                }
                //+X,+Y
                else if (VX >= 0 && VY > 0)
                {
                    // VX equal to 0 counts as the right side here and in the final branch.
                    if (Math.Abs(VX) > Math.Abs(VY))
                        EDMListDirection = EDMListDirectionEnum.XRIGHT_BACK;
                    else
                        EDMListDirection = EDMListDirectionEnum.YBACK_RIGHT;
                }
                //+X,-Y
                else
                {
                    // Covers VX >= 0 with VY <= 0, origin included: VX=0, VY=0 has no larger axis
                    // and becomes YFRONT_RIGHT.
                    if (Math.Abs(VX) > Math.Abs(VY))
                        EDMListDirection = EDMListDirectionEnum.XRIGHT_FRONT;
                    else
                        EDMListDirection = EDMListDirectionEnum.YFRONT_RIGHT;
                }

                #endregion
            }
        }

        /// <summary>
        /// Orders center points by VX, then VY (axis X), or by VY, then VX (axis Y), and negates
        /// the whole result for DESC. Nulls sort first in ascending order and last in descending
        /// order.
        /// </summary>
        public class EDMElectrodeCenterPointCoomparer : IComparer<EDMElectrodeCenterPoint>
        {
            private SortTypeEnum sortType = SortTypeEnum.ASC;
            private SortXYTypeEnum sortXYType = SortXYTypeEnum.X;

            public EDMElectrodeCenterPointCoomparer(SortTypeEnum sortType, SortXYTypeEnum sortXYType)
            {
                this.sortType = sortType;
                this.sortXYType = sortXYType;
            }

            public int Compare(EDMElectrodeCenterPoint x, EDMElectrodeCenterPoint y)
            {
                int result = 0;

                // The same reference returns 0 straight away. Two distinct points with identical
                // VX and VY also compare 0 through the tie-break below.
                if (x == y)
                    return 0;
                else
                {
                    if (x == null)
                        result = -1;
                    else if (y == null)
                        result = 1;
                    else
                    {
                        if (sortXYType == SortXYTypeEnum.X)
                        {
                            result = x.VX.CompareTo(y.VX);
                            // Tie-break on the other axis. Example with X ascending: (1,5) sorts
                            // before (1,7), which sorts before (2,0).
                            if (result == 0)
                                result = x.VY.CompareTo(y.VY);
                        }
                        else
                        {
                            result = x.VY.CompareTo(y.VY);
                            if (result == 0)
                                result = x.VX.CompareTo(y.VX);
                        }
                    }

                    // The negation comes after the tie-break, so DESC reverses both axes together.
                    return sortType == SortTypeEnum.ASC ? result : -result;
                }
            }
        }
        /// <summary>
        /// 数据行配置
        /// </summary>
        public class ViewRow
        {
            /// <summary>
            /// 数据项集合
            /// </summary>
            public List<ViewCell> Cells { get; set; }

            public ViewRow()
            {
                this.Cells = new List<ViewCell>();
            }
        }
        /// <summary>
        /// 列项配置
        /// </summary>
        public class ViewCell : TextStyleBase
        {
            /// <summary>
            /// 列项文本
            /// </summary>
            public string DisplayText { get; set; }
        }
        /// <summary>
        /// 标签配置
        /// </summary>
        public class ViewColumn
        {
            /// <summary>
            /// 标签样式配置
            /// </summary>
            public TextStyleBase Config { get; set; }
            /// <summary>
            /// 视图宽度
            /// </summary>
            public double ViewColumnWidth { get; set; }

            public ViewColumn(TextStyleBase config)
            {
                this.Config = config;
            }
        }

        /// <summary>
        /// parentDrawingData must not be null, because its DrawingConfig is read here. Every list
        /// is created empty so AddSheetDatas can append without checks. SheetCoordinates, the
        /// boxes, EDMListPartArea and ViewAssLables stay null until AddSheetDatas runs.
        /// </summary>
        public EDMListSheetData(ElectrodeDrawingData parentDrawingData)
        {
            DrawingSheets = new List<DrawingSheet>();
            Y_EDMFrontLefts = new List<EDMElectrodeCenterPoint>();
            Y_EDMFrontRights = new List<EDMElectrodeCenterPoint>();
            Y_EDMBackLefts = new List<EDMElectrodeCenterPoint>();
            Y_EDMBackRights = new List<EDMElectrodeCenterPoint>();
            X_EDMLeftFronts = new List<EDMElectrodeCenterPoint>();
            X_EDMLeftBacks = new List<EDMElectrodeCenterPoint>();
            X_EDMRightFronts = new List<EDMElectrodeCenterPoint>();
            X_EDMRightBacks = new List<EDMElectrodeCenterPoint>();
            Views = new List<ViewData>();
            ParentDrawingData = parentDrawingData;
            DrawingConfig = parentDrawingData.DrawingConfig;
            ElectrodeAsmData = new ElectrodeAssemblyData();
            ElectrodeAsmListDatas = new List<ElectrodeAssemblyListData>();
            EDMElectrodeCenterPoints = new List<EDMElectrodeCenterPoint>();
            Columns = new List<ViewColumn>();
            Rows = new List<ViewRow>();
        }

        /// <summary>
        /// sheetDatas needs at least one entry: the first supplies SheetCoordinates and the view
        /// data for the whole page. allRows and allCount are totals across all pages, so 12 and 30
        /// give "12(30pcs)". Set PageNumber before calling, because InitSheetName builds the name
        /// from it.
        /// </summary>
        public void AddSheetDatas(List<SheetData> sheetDatas, int allRows, int allCount)
        {
            var sheetData = sheetDatas[0];
            // Must be assigned before InitSheetName and InitViewBoxAndPoint, both of which read
            // it.
            SheetCoordinates = sheetData.SheetCoordinates;
            //初始化图纸名称
            InitSheetName();
            //初始化参考坐标系与区域边界
            InitViewBoxAndPoint();

            //设置电极总数
            ElectrodeAsmData.TotalNumberOfAllElectrode = string.Format("{0}({1}pcs)", allRows, allCount);
            //总数量
            int totolCount = 0;
            //总次数
            int totalNum = 0;

            #region 计算本页数据

            //获取电极编码配置长度
            var codeConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            // The short code length is the sum of two configured code lengths. Example: lengths 3
            // and 4 give len 7.
            int len = codeConfig.ElectrodeCode.Length + codeConfig.ElectrodeFormatCode.Length;

            // Puts the WCS at PartsPoint, which InitViewBoxAndPoint has just computed, with the
            // part matrix. CalcVPoint inside the loop then yields coordinates relative to the
            // model box center. The sheet origin is restored after the loop.
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(PartsPoint, SheetCoordinates.PartM3x3);
            
            foreach (var sheet in sheetDatas)
            {
                //总数量 = 粗加工数量 + 半精加工数量 + 精加工数量
                totolCount += sheet.Attribute.Rough_Count;
                // Piece count per electrode is the sum of the three stage counts; rough 2, semi 0
                // and fine 1 add 3.
                totolCount += sheet.Attribute.Semi_Finish_Count;
                totolCount += sheet.Attribute.Fine_Count;
                //本页次数
                totalNum += sheet.ElectrodeCoordinates.Count;

                //短条码
                var eid = sheet.Attribute.Electorde_ID;
                // Keeps the last len characters of the ID; an ID shorter than len makes Substring
                // throw ArgumentOutOfRangeException. Example: len 4 on a 10-character ID keeps
                // characters 7 through 10.
                var shortCode = eid.Substring(eid.Length - len, len);
                //添加到电极图数据
                var listData = new ElectrodeAssemblyListData()
                {
                    ElectrodeID = eid,
                    ElectrodeShortID = shortCode,
                    NumberOfEDM = sheet.ElectrodeCoordinates.Count,
                    MaterialCount = GetMaterialCountDesc(sheet.Attribute),
                    Remark = sheet.Attribute.EDM_Remarks
                };
                // Table rows are later built from this list in the same order as sheetDatas.
                ElectrodeAsmListDatas.Add(listData);

                //添加每条零件中线的引用点
                EDMElectrodeCenterPoint point = null;
                foreach (var cord in sheet.ElectrodeCoordinates)
                {
                    // Only the first coordinate of an electrode sets its direction and VX/VY/VZ;
                    // later coordinates are only collected in CenPoints. An electrode with no
                    // coordinates leaves point null, and no entry is added below.
                    if (point == null)
                    {
                        point = new EDMElectrodeCenterPoint(shortCode, cord.EndCenter);
                        point.CalcVPoint();
                    }
                    point.CenPoints.Add(cord.EndCenter);
                }
                if (point != null) EDMElectrodeCenterPoints.Add(point);
            }
            //还原成图纸WCS坐标
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(SheetCoordinates.OriginPoint, SheetCoordinates.PartM3x3);

            // Page totals are the electrode entries on this page and their summed pieces, so 3
            // electrodes with 2, 1 and 4 pieces give "3(7pcs)". TotalNumberOfEDMOnPage is the
            // number of coordinates across them.
            ElectrodeAsmData.TotalNumberOfElectrodeOnPage = string.Format("{0}({1}pcs)", sheetDatas.Count, totolCount);
            ElectrodeAsmData.TotalNumberOfEDMOnPage = totalNum;

            //分离计算EDM点位
            CalcEDMpointPosition();

            #endregion

            #region 初始化视图数据

            // These three steps depend on the work above. InitViewDatas needs EDMListPartArea,
            // which InitViewBoxAndPoint created. The labels read the ElectrodeAsmData totals just
            // set, and the table rows read the filled ElectrodeAsmListDatas.
            InitViewDatas(sheetData);
                        
            #endregion

            #region 初始化视图标签

            //视图标签
            InitViewAssemblyLabels();
            
            #endregion

            #region 初始化子表视图数据

            //子视图
            InitViewRowAndColumns();
            
            #endregion
        }

        /// <summary>
        /// 初始化图纸名称
        /// </summary>
        private void InitSheetName()
        {
            // vIndex is the 1-based position of this drawing in the parent's DrawingDatas,
            // compared by reference. If the drawing is absent it ends at Count + 1.
            int vIndex = 1;
            foreach (var item in ParentDrawingData.ParentData.DrawingDatas)
            {
                if (item == this.ParentDrawingData)
                    break;
                vIndex++;
            }
            var baseName = string.Join("_", ParentDrawingData.Workpiece.ShortPartNames.ToArray());
            // Only the joined part names are cut to 120 characters; the suffix is appended after
            // the cut.
            baseName = baseName.Length > 120 ? baseName.Substring(0, 120) : baseName;
            // Example: part names A01 and B02, vIndex 2 and PageNumber 3 give "A01_B02_2ASM3".
            var sheetName = baseName + string.Format("_{0}ASM{1}", vIndex, PageNumber);
            //覆盖名称相同的图纸
            //图纸样式是:
            //ID:{Electorde_ID}
            //Name:{sheetName}
            //是否覆盖计算:
            //1:ID相等
            //2:Name相等
            if (ParentDrawingData.ParentData.IsOverwritePreviousEDMListDrawings)
            {
                // When overwriting is on, sheets of the display part whose Electorde_ID attribute
                // or name exactly equals the new name are collected first, then deleted through
                // UFSession by tag.
                var drawSheets = new List<NXObject>();
                UFSession uFSession = UFSession.GetUFSession();
                foreach (var item in ParentDrawingData.DisplayPart.DrawingSheets.ToArray())
                {
                    var idObj = PropertyTool.GetAttribute(((NXObject)item), "Electorde_ID");
                    // This match is ordinal and case-sensitive, whereas GetNextSheetName compares
                    // names ignoring case.
                    if ((string)idObj == sheetName || ((NXObject)item).Name == sheetName)
                        drawSheets.Add(item);
                }
                if (drawSheets.Count > 0)
                {
                    foreach (var item in drawSheets)
                    {
                        uFSession.Obj.DeleteObject(item.Tag);
                    }
                }
            }

            // Runs whether or not anything was deleted, so a name still in use, for example with
            // overwriting off, gets a numeric suffix.
            sheetName = GetNextSheetName(sheetName);

            SheetName = sheetName;
        }
        /// <summary>
        /// 获取后续可用的工作表名称
        /// </summary>
        /// <param name="baseName"></param>
        /// <returns></returns>
        private static string GetNextSheetName(string baseName)
        {
            // Collects upper-cased names of the session work part's sheets. It returns baseName if
            // no sheet matches ignoring case, otherwise the first free "baseName#n" with n
            // counting from 2. Example: if "P_1ASM1" and "P_1ASM1#2" exist, the result is
            // "P_1ASM1#3".
            List<string> sheetNames = new List<string>();
            foreach (var item in NXOpen.Session.GetSession().Parts.Work.DrawingSheets.ToArray())
            {
                sheetNames.Add(item.Name.ToUpper());
            }

            if (!sheetNames.Contains(baseName.ToUpper()))
                return baseName;

            int i = 2;
            string result = null;
            do
            {
                result = string.Format("{0}#{1}", baseName, i);
                i++;
            } while (sheetNames.Contains(result.ToUpper()));

            return result;
        }
        /// <summary>
        /// 初始化参考坐标系与区域边界
        /// </summary>
        private void InitViewBoxAndPoint()
        {
            //设置工作坐标系
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(SheetCoordinates.OriginPoint, SheetCoordinates.PartM3x3);
            //检索模型范围
            PartsViewBox = CalcTools.MergerDetailedBox(ParentDrawingData.Workpiece.PartBoxs.ToArray());
            // PartsViewBox merges the workpiece part boxes measured in the sheet WCS, which was
            // set just above.
            var box = PartsViewBox;
            // PartsPoint is the box center in WCS coordinates, converted to absolute. Example:
            // MinX 10 with length 40 gives X 30. AddSheetDatas later uses it as the WCS origin for
            // the center points.
            PartsPoint = CalcTools.GetAbsPoint3d(new double[] { box.WcsMinX + box.WcsLength / 2, box.WcsMinY + box.WcsWidth / 2, box.WcsMinZ + box.WcsHeight / 2 });
            //设置等轴测视图（检索等轴测图的范围使用）
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(SheetCoordinates.OriginPoint, SheetCoordinates.AllViewMatrixs[ViewTypeEnum.PartIsometricView]);
            //由于Isometic视图以WCS为中心，所以这个范围的宽度高度是正确的（重新检索范围，获取等轴测范围）
            var tempBoxList = new List<DetailedBox>();
            // Boxes are rebuilt from the body tags while the WCS carries the isometric matrix, so
            // the merged extents are measured in that orientation rather than copied from
            // PartsViewBox.
            foreach (var tag in ParentDrawingData.Workpiece.PartsBodyTags)
            {
                tempBoxList.Add(new DetailedBox(tag, Tag.Null));
            }
            // The WCS is restored right after this. EDMPartAreaLayout is then constructed with
            // this instance, once PartsViewBox, PartsPoint and PartIsometricViewBox are all set.
            PartIsometricViewBox = CalcTools.MergerDetailedBox(tempBoxList.ToArray());
            //还原工作坐标系
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(SheetCoordinates.OriginPoint, SheetCoordinates.PartM3x3);

            //初始化单位模型放电面积计算
            EDMListPartArea = new EDMPartAreaLayout(this, DrawingConfig);
        }
        /// <summary>
        /// 分离极点位置到八个不同方向集合内
        /// </summary>
        private void CalcEDMpointPosition()
        {
            // Every point reaching this loop has had CalcVPoint run, which always assigns one of
            // the eight handled directions, so each point lands in exactly one group.
            foreach (var item in EDMElectrodeCenterPoints)
            {
                #region 分组

                switch (item.EDMListDirection)
                {
                    case EDMListDirectionEnum.YFRONT_LEFT:
                        Y_EDMFrontLefts.Add(item);
                        break;
                    case EDMListDirectionEnum.YFRONT_RIGHT:
                        Y_EDMFrontRights.Add(item);
                        break;
                    case EDMListDirectionEnum.YBACK_LEFT:
                        Y_EDMBackLefts.Add(item);
                        break;
                    case EDMListDirectionEnum.YBACK_RIGHT:
                        Y_EDMBackRights.Add(item);
                        break;
                    case EDMListDirectionEnum.XLEFT_FRONT:
                        X_EDMLeftFronts.Add(item);
                        break;
                    case EDMListDirectionEnum.XLEFT_BACK:
                        X_EDMLeftBacks.Add(item);
                        break;
                    case EDMListDirectionEnum.XRIGHT_FRONT:
                        X_EDMRightFronts.Add(item);
                        break;
                    case EDMListDirectionEnum.XRIGHT_BACK:
                        X_EDMRightBacks.Add(item);
                        break;
                }

                #endregion
            }
            //进行整体排序
            Y_EDMFrontLefts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.DESC, SortXYTypeEnum.X));
            // Each group is sorted so its head is the point nearest the neighbouring group. Left Y
            // groups (VX < 0) descend by X and right ones ascend, so both start nearest VX = 0;
            // the X groups do the same on Y. The balancing below moves points from the head.
            Y_EDMFrontRights.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.ASC, SortXYTypeEnum.X));
            Y_EDMBackLefts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.DESC, SortXYTypeEnum.X));
            Y_EDMBackRights.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.ASC, SortXYTypeEnum.X));

            X_EDMLeftFronts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.DESC, SortXYTypeEnum.Y));
            X_EDMLeftBacks.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.ASC, SortXYTypeEnum.Y));
            X_EDMRightFronts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.DESC, SortXYTypeEnum.Y));
            X_EDMRightBacks.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.ASC, SortXYTypeEnum.Y));

            //Y方向左右平衡
            int count = Math.Abs(Y_EDMFrontLefts.Count - Y_EDMFrontRights.Count);
            // Rebalances only when the counts differ by more than 3, moving half the difference,
            // rounded down. Example: 9 front-left and 2 front-right give a difference of 7, so 3
            // move and the groups become 6 and 5.
            if (count > 3)
            {
                count = count / 2;
                if (Y_EDMFrontLefts.Count > Y_EDMFrontRights.Count)
                {
                    // The items moved are the first count entries of the sorted list, always taken
                    // from index 0 since each Remove shifts the list left.
                    for (int i = 0; i < count; i++)
                    {
                        var item = Y_EDMFrontLefts[0];
                        // The moved point's direction is rewritten to match its new group; its VX
                        // and VY are unchanged.
                        item.EDMListDirection = EDMListDirectionEnum.YFRONT_RIGHT;
                        Y_EDMFrontRights.Add(item);
                        Y_EDMFrontLefts.Remove(item);
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        var item = Y_EDMFrontRights[0];
                        item.EDMListDirection = EDMListDirectionEnum.YFRONT_LEFT;
                        Y_EDMFrontLefts.Add(item);
                        Y_EDMFrontRights.Remove(item);
                    }
                }
            }
            //Y方向左右平衡
            count = Math.Abs(Y_EDMBackLefts.Count - Y_EDMBackRights.Count);
            // The same balancing for the back groups, left against right.
            if (count > 3)
            {
                count = count / 2;
                if (Y_EDMBackLefts.Count > Y_EDMBackRights.Count)
                {
                    for (int i = 0; i < count; i++)
                    {
                        var item = Y_EDMBackLefts[0];
                        item.EDMListDirection = EDMListDirectionEnum.YBACK_RIGHT;
                        Y_EDMBackRights.Add(item);
                        Y_EDMBackLefts.Remove(item);
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        var item = Y_EDMBackRights[0];
                        item.EDMListDirection = EDMListDirectionEnum.YBACK_LEFT;
                        Y_EDMBackLefts.Add(item);
                        Y_EDMBackRights.Remove(item);
                    }
                }
            }
            //X方向前后平衡
            count = Math.Abs(X_EDMLeftFronts.Count - X_EDMLeftBacks.Count);
            // The same balancing for the left X groups, front against back, using heads ordered by
            // Y.
            if (count > 3)
            {
                count = count / 2;
                if (X_EDMLeftFronts.Count > X_EDMLeftBacks.Count)
                {
                    for (int i = 0; i < count; i++)
                    {
                        var item = X_EDMLeftFronts[0];
                        item.EDMListDirection = EDMListDirectionEnum.XLEFT_BACK;
                        X_EDMLeftBacks.Add(item);
                        X_EDMLeftFronts.Remove(item);
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        var item = X_EDMLeftBacks[0];
                        item.EDMListDirection = EDMListDirectionEnum.XLEFT_FRONT;
                        X_EDMLeftFronts.Add(item);
                        X_EDMLeftBacks.Remove(item);
                    }
                }
            }
            //X方向前后平衡
            count = Math.Abs(X_EDMRightFronts.Count - X_EDMRightBacks.Count);
            // The same balancing for the right X groups, front against back.
            if (count > 3)
            {
                count = count / 2;
                if (X_EDMRightFronts.Count > X_EDMRightBacks.Count)
                {
                    for (int i = 0; i < count; i++)
                    {
                        var item = X_EDMRightFronts[0];
                        item.EDMListDirection = EDMListDirectionEnum.XRIGHT_BACK;
                        X_EDMRightBacks.Add(item);
                        X_EDMRightFronts.Remove(item);
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        var item = X_EDMRightBacks[0];
                        item.EDMListDirection = EDMListDirectionEnum.XRIGHT_FRONT;
                        X_EDMRightFronts.Add(item);
                        X_EDMRightBacks.Remove(item);
                    }
                }
            }

            //进行整体排序
            Y_EDMFrontLefts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.DESC, SortXYTypeEnum.X));
            // Sorted again because moved points were appended at the end of their new groups.
            Y_EDMFrontRights.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.ASC, SortXYTypeEnum.X));
            Y_EDMBackLefts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.DESC, SortXYTypeEnum.X));
            Y_EDMBackRights.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.ASC, SortXYTypeEnum.X));

            X_EDMLeftFronts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.DESC, SortXYTypeEnum.Y));
            X_EDMLeftBacks.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.ASC, SortXYTypeEnum.Y));
            X_EDMRightFronts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.DESC, SortXYTypeEnum.Y));
            X_EDMRightBacks.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.ASC, SortXYTypeEnum.Y));
        }
        /// <summary>
        /// 初始化视图数据
        /// </summary>
        /// <param name="sheetData"></param>
        private void InitViewDatas(SheetData sheetData)
        {
            #region 顶视图

            // The top view uses the sheet's top-view matrix and the drawing's shared erase, hide
            // and layer lists. It is centered on the rectangle that EDMListPartArea reserves for
            // it.
            var viewData = new ViewData(sheetData);
            viewData.ElectrodeViewType = ViewTypeEnum.PartTopView;
            viewData.ViewMatrix = SheetCoordinates.AllViewMatrixs[viewData.ElectrodeViewType];
            viewData.EraseObjects.AddRange(ParentDrawingData.EraseObjects);
            viewData.HideComponents.AddRange(ParentDrawingData.HideParts);
            viewData.OpenLayers.AddRange(ParentDrawingData.Workpiece.PartLayers);
            // Top and front views take the same scale from EDMListPartArea; the isometric view has
            // its own.
            viewData.Scale = EDMListPartArea.GetPartViewScale();
            var topRect = EDMListPartArea.GetPartPartTopView();
            // The center is the midpoint of the reserved rectangle with Z 0. Example: X 20, width
            // 100 gives center X 70.
            viewData.ViewCenterPoint = new double[3] { topRect.X + topRect.Width / 2, topRect.Y + topRect.Height / 2, 0 };
            viewData.CoordinatePoint = new CoordinateObject();
            // Both orthographic views reference the dimension point tag of the first sheet entry.
            viewData.CoordinatePoint.PointTag = sheetData.PartCenterDimPoint.PointTag;
            // Added to Views before InitPartTopViewCoordinate, which receives the same ViewData
            // instance.
            this.Views.Add(viewData);
            //初始化单位模型顶视图放电面积，统计单位模型放电面积
            EDMListPartArea.InitPartTopViewCoordinate(viewData);

            #endregion

            #region 主视图

            viewData = new ViewData(sheetData);
            viewData.ElectrodeViewType = ViewTypeEnum.PartFrontView;
            // sheetData.SheetCoordinates is the same object as SheetCoordinates, since both come
            // from sheetDatas[0].
            viewData.ViewMatrix = sheetData.SheetCoordinates.AllViewMatrixs[viewData.ElectrodeViewType];
            viewData.EraseObjects.AddRange(ParentDrawingData.EraseObjects);
            viewData.HideComponents.AddRange(ParentDrawingData.HideParts);
            viewData.OpenLayers.AddRange(ParentDrawingData.Workpiece.PartLayers);
            viewData.Scale = EDMListPartArea.GetPartViewScale();
            var frontRect = EDMListPartArea.GetPartFrontView();
            viewData.ViewCenterPoint = new double[3] { frontRect.X + frontRect.Width / 2, frontRect.Y + frontRect.Height / 2, 0 };
            viewData.CoordinatePoint = new CoordinateObject();
            viewData.CoordinatePoint.PointTag = sheetData.PartCenterDimPoint.PointTag;
            this.Views.Add(viewData);
            //初始化单位模型主视图放电面积，统计单位模型放电面积
            EDMListPartArea.InitPartFrontViewCoordinate(viewData);

            #endregion

            #region 等轴侧视图

            // Views therefore holds two or three entries, in the order top, front, then isometric
            // when the config flag is set.
            if (DrawingConfig.IsShowPartIsometricView)
            {
                viewData = new ViewData(sheetData);
                viewData.ElectrodeViewType = ViewTypeEnum.PartIsometricView;
                viewData.ViewMatrix = SheetCoordinates.AllViewMatrixs[viewData.ElectrodeViewType];
                viewData.EraseObjects.AddRange(ParentDrawingData.EraseObjects);
                viewData.HideComponents.AddRange(ParentDrawingData.HideParts);
                viewData.OpenLayers.AddRange(ParentDrawingData.Workpiece.PartLayers);
                viewData.Scale = EDMListPartArea.CalcIsoViewScale();
                viewData.HiddenlineFont = true;
                // Here ViewCenterPoint comes straight from CalcIsoViewRectangle rather than from a
                // rectangle midpoint.
                viewData.ViewCenterPoint = EDMListPartArea.CalcIsoViewRectangle();

                this.Views.Add(viewData);
            }

            #endregion
        }
        /// <summary>
        /// 获取EDM需求数量（粗，半，精）
        /// </summary>
        /// <param name="attr"></param>
        /// <returns></returns>
        private string GetMaterialCountDesc(DormeTia.ElectrodeAttribute attr)
        {
            // Builds "material/count" for each stage with a positive count, with material names
            // passed through NgtMaterialReg, joined by commas. Example: rough 2 of M1 and fine 1
            // of M2 give "M1/2,M2/1". A single stage gets a stage letter instead, such as "M1/2R",
            // and no stages give an empty string.
            List<string> descs = new List<string>();
            bool isHasR = attr.Rough_Count > 0;
            bool isHasS = attr.Semi_Finish_Count > 0;
            bool isHasF = attr.Fine_Count > 0;

            if (isHasR)
            {
                string mat = NgtMaterialReg(attr.Rough_Materials);
                descs.Add(string.Format("{0}/{1}", mat, attr.Rough_Count));
            }

            if (isHasS)
            {
                string mat = NgtMaterialReg(attr.Semi_Finish_Materials);
                descs.Add(string.Format("{0}/{1}", mat, attr.Semi_Finish_Count));
            }

            if (isHasF)
            {
                string mat = NgtMaterialReg(attr.Fine_Materials);
                descs.Add(string.Format("{0}/{1}", mat, attr.Fine_Count));
            }

            // With exactly one entry, the stage letter is chosen by checking rough, then
            // semi-finish, then fine, which matches the one flag that is set.
            if (descs.Count == 1)
            {
                if (isHasR)
                    return descs[0] + "R";
                if (isHasS)
                    return descs[0] + "S";
                if (isHasF)
                    return descs[0] + "F";
            }
            return string.Join(",", descs);
        }
        /// <summary>
        /// NGT材质替换规则
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        private string NgtMaterialReg(string mat)
        {
            // The config string holds rules "pattern=replacement" separated by "|", and is parsed
            // on each call. Rules with fewer than two parts after splitting on "=" are skipped,
            // and parts after the second are ignored. With no rule matching, or no config, mat is
            // returned unchanged.
            List<string> regList = new List<string>();
            if (!string.IsNullOrEmpty(DrawingConfig.AssemblyDrawingMaterialReg))
            {
                regList = DrawingConfig.AssemblyDrawingMaterialReg.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            foreach (var item in regList)
            {
                var arr = item.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (arr.Count < 2)
                    continue;
                // Regex.IsMatch finds the pattern anywhere in mat unless it is anchored, and the
                // first matching rule in config order wins.
                if (Regex.IsMatch(mat, arr[0]))
                    return arr[1];
            }
            return mat;
        }
        /// <summary>
        /// 初始化视图标签
        /// </summary>
        private void InitViewAssemblyLabels()
        {
            // Each label's Name is used as a property name on ElectrodeAsmData, and the value is
            // read by reflection into DisplayText.
            ViewAssLables = PubClass.Clone<List<ElectrodeAssemblyLabel>>(DrawingConfig.AssemblyDrawingLabels);
            foreach (var item in ViewAssLables)
            {
                item.DisplayText = GetValueText(ElectrodeAsmData, item.Name);
            }
        }
        private string GetValueText(object obj, string Name)
        {
            // Looks up a public property by exact, case-sensitive name. A missing property or a
            // null value yields an empty string; otherwise the result is the value's ToString.
            PropertyInfo pi = obj.GetType().GetProperty(Name);
            if (pi != null)
            {
                object value = pi.GetValue(obj);
                if (value != null)
                    return value.ToString();
            }
            return string.Empty;
        }
        /// <summary>
        /// 初始化表视图数据
        /// </summary>
        private void InitViewRowAndColumns()
        {
            //总宽度
            double totalWidth = 0;
            // Only enabled columns count toward the total width, and only they become columns
            // below.
            foreach (var item in DrawingConfig.ListOfAssemblyDrawings)
            {
                if (!item.Enabled)
                    continue;
                totalWidth += item.Width;
            }
            //单位宽度
            var unitWidth = DrawingConfig.AssemblyTableArea.Width / totalWidth;
            //添加标题集合
            foreach (var item in DrawingConfig.ListOfAssemblyDrawings)
            {
                if (!item.Enabled)
                    continue;
                // Widths are scaled to fill the table area. Example: enabled widths 2, 3 and 5 in
                // an area 200 wide give unitWidth 20 and columns 40, 60 and 100.
                this.Columns.Add(new ViewColumn(item)
                {
                    ViewColumnWidth = item.Width * unitWidth
                });
            }
            //列排序
            this.Columns.Sort((x, y) =>
            {
                if (x == null || y == null)
                    return 0;
                // Each column's Config must be an ElectrodeAssemblyColumnLabel, or the cast throws
                // InvalidCastException. Columns are then ordered by ID, independent of config list
                // order.
                var x_label = (ElectrodeAssemblyColumnLabel)x.Config;
                var y_label = (ElectrodeAssemblyColumnLabel)y.Config;
                return x_label.ID.CompareTo(y_label.ID);
            });
            //添加横着的项目集合
            foreach (var item in this.ElectrodeAsmListDatas)
            {
                // One row per ElectrodeAsmListDatas entry, with one cell per sorted column in the
                // same order.
                var rowitem = new ViewRow();
                this.Rows.Add(rowitem);
                foreach (var vc in this.Columns)
                {
                    ViewCell cellitem = null;
                    var cell_label = (ElectrodeAssemblyColumnLabel)vc.Config;
                    // cellitem starts null and is passed by ref to ReflectionTool.Clone, which
                    // must assign it before DisplayText is set on the next statement.
                    ReflectionTool.Clone(cell_label, ref cellitem);
                    // item is an ElectrodeAssemblyListData, so this call binds to the typed
                    // overload rather than the object overload.
                    cellitem.DisplayText = GetValueText(item, cell_label.Name);
                    rowitem.Cells.Add(cellitem);
                }
            }
        }

        private string GetValueText(ElectrodeAssemblyListData value, string propertyName)
        {
            // Same lookup as the object overload: exact public property name, and an empty string
            // when the property is missing or null.
            PropertyInfo pi = value.GetType().GetProperty(propertyName);
            if (pi != null)
            {
                object obj = pi.GetValue(value);
                if (obj != null)
                    return obj.ToString();
            }
            return string.Empty;
        }
    }
}
