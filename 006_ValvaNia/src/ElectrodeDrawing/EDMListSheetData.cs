/*
 * Builds the data for one EDM list drawing sheet from a group of electrode sheet datas: a unique
 * sheet name, the workpiece boxes and centre, the part views, the assembly label texts and the
 * table rows. AddSheetDatas runs every step in a fixed order. Several steps move the display
 * part's WCS and then put it back, so the calculations between those moves take their coordinates
 * from that WCS. For each sheet data that has coordinates, its first end-centre point goes into
 * one of eight side/half buckets, which are sorted and then rebalanced in pairs. Table cells and
 * label texts are read by reflection, using property names taken from the drawing config.
 */
using GalnoZo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NXOpen;
using NXOpen.Annotations;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using ValvaNia.Utils;
using GalnoZo.Config;
using GalnoZo.Config.ElectrodeDrawings;
using System.Reflection;
using DormeTia;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Holds the state for a single list page; the constructor only creates empty collections, and
    /// AddSheetDatas fills in the rest.
    /// </summary>
    public class EDMListSheetData
    {
        /// <summary>
        /// Set by initSheetName to a name that no drawing sheet of the work part already uses,
        /// ignoring case.
        /// </summary>
        public string SheetName { get; set; }
        /// <summary> 
        /// 页号 
        /// </summary>
        public int PageNumber { get; set; }

        /// <summary> 
        /// 总共页数 
        /// </summary>
        public int PageCount { get; set; }
        /// <summary>
        /// 视图布局
        /// </summary>
        public List<ViewData> Views { get; set; }
        /// <summary>
        /// 工件细节框
        /// </summary>
        public DetailedBox PartsViewBox { get; set; }
        /// <summary>
        /// 工件中心
        /// </summary>
        public Point3d PartsPoint { get; set; }
        /// <summary>
        /// 工件轴侧图细节框
        /// </summary>
        public DetailedBox PartIsometricViewBox { get; set; }

        /// <summary>
        /// 图纸坐标数据
        /// </summary>
        public SheetCoordinatesData SheetCoordinates { get; set; }

        public List<DrawingSheet> DrawingSheets = new List<DrawingSheet>();

        /// <summary>
        /// 电极图纸数据
        /// </summary>
        public ElectrodeDrawingData ParentDrawingData { get; set; }

        /// <summary>
        /// The four Y_ buckets hold points whose |VY| is at least |VX|, split first by the sign of
        /// VY (front is VY &lt;= 0) and then by left or right; SortCenterPoints fills them.
        /// </summary>
        public List<EDMElectrodeCenterPoint> Y_EDMFrontLefts { get; set; } = new List<EDMElectrodeCenterPoint>();
        public List<EDMElectrodeCenterPoint> Y_EDMFrontRights { get; set; } = new List<EDMElectrodeCenterPoint>();
        public List<EDMElectrodeCenterPoint> Y_EDMBackLefts { get; set; } = new List<EDMElectrodeCenterPoint>();
        public List<EDMElectrodeCenterPoint> Y_EDMBackRights { get; set; } = new List<EDMElectrodeCenterPoint>();
        /// <summary>
        /// The four X_ buckets hold points whose |VX| is larger than |VY|, split first by the sign
        /// of VX and then by front or back (VY &lt;= 0 or VY &gt; 0).
        /// </summary>
        public List<EDMElectrodeCenterPoint> X_EDMLeftFronts { get; set; } = new List<EDMElectrodeCenterPoint>();
        public List<EDMElectrodeCenterPoint> X_EDMLeftBacks { get; set; } = new List<EDMElectrodeCenterPoint>();
        public List<EDMElectrodeCenterPoint> X_EDMRightFronts { get; set; } = new List<EDMElectrodeCenterPoint>();
        public List<EDMElectrodeCenterPoint> X_EDMRightBacks { get; set; } = new List<EDMElectrodeCenterPoint>();
        /// <summary>
        /// 配置
        /// </summary>
        public ElectrodeDrawingConfig DrawingConfig { get; set; }
        /// <summary>
        /// 电极组合体数据
        /// </summary>
        public ElectrodeAssemblyData ElectrodeAsmData { get; set; }
        /// <summary>
        /// 电极组合体数据列表
        /// </summary>
        public List<ElectrodeAssemblyListData> ElectrodeAsmListDatas { get; set; }

        /// <summary>
        /// Gets one entry per sheet data that has at least one electrode coordinate; a sheet data
        /// with no coordinates adds a table row but no point here.
        /// </summary>
        public List<EDMElectrodeCenterPoint> EDMElectrodeCenterPoints { get; set; }

        /// <summary>
        /// Columns, Rows and ViewAssLables stay empty or null until InitRow and InitViewLabel run
        /// at the end of AddSheetDatas.
        /// </summary>
        public List<ViewColumn> Columns { get; set; }
        public List<ViewRow> Rows { get; set; }
        public List<ElectrodeAssemblyLabel> ViewAssLables { get; set; }

        /// <summary>
        /// Created in CalcWorkpieceBox; InitView reads view scales and view rectangles from it, so
        /// it must exist before InitView runs.
        /// </summary>
        public EDMPartAreaLayout EDMListPartArea { get; set; }

        /// <summary>
        /// parentDrawingData is dereferenced at once, so it must not be null; the config comes from
        /// it.
        /// </summary>
        public EDMListSheetData(ElectrodeDrawingData parentDrawingData)
        {
            Views = new List<ViewData>();
            ParentDrawingData = parentDrawingData;
            this.DrawingConfig = parentDrawingData.DrawingConfig;
            ElectrodeAsmData = new ElectrodeAssemblyData();
            ElectrodeAsmListDatas = new List<ElectrodeAssemblyListData>();
            EDMElectrodeCenterPoints = new List<EDMElectrodeCenterPoint>();
            Columns = new List<ViewColumn>();
            Rows = new List<ViewRow>();

        }

        /// <summary>
        /// Stands for one electrode on the page: CenPoint is its first end centre and is used for
        /// placement, while CenPoints collects every end centre of that electrode, the first one
        /// included.
        /// </summary>
        public class EDMElectrodeCenterPoint
        {
            /// <summary>
            /// Coordinates of CenPoint as returned by CalcTools.GetWCSPoint; AddSheetDatas calls
            /// CalcVPoint while the WCS origin sits at the workpiece centre.
            /// </summary>
            public double VX { get; set; }
            public double VY { get; set; }
            public double VZ { get; set; }
            public DimensionPoint CenPoint { get; set; }
            public List<DimensionPoint> CenPoints { get; set; }
            public string ElectrodeSortID { get; set; }
            public EDMListDirectionEnum EDMListDirection { get; set; }
            public EDMElectrodeCenterPoint(string electrodeSortID, DimensionPoint cenPoint)
            {
                this.ElectrodeSortID = electrodeSortID;
                this.CenPoint = cenPoint;
                this.CenPoints = new List<DimensionPoint>();
            }

            /// <summary>
            /// Puts the point into one of eight directions. The signs of VX and VY pick the
            /// quadrant, and the larger absolute value picks the X-side or the Y-side name. When
            /// |VX| equals |VY|, the Y-side name wins. Example: VX=-10, VY=-3 gives LeftFront, and
            /// VX=-3, VY=-10 gives FrontLeft. A point at exactly 0,0 falls through to the last
            /// branch and becomes FrontRight.
            /// </summary>
            public void CalcVPoint()
            {
                double[] vp = CalcTools.GetWCSPoint(CenPoint.AbsPoint);
                this.VX = vp[0];
                this.VY = vp[1];
                this.VZ = vp[2];

                // VY = 0 counts as front, and VX = 0 counts as right, because the later branches
                // test VX >= 0.
                if (VX < 0 && VY <= 0)
                {
                    if (Math.Abs(VX) > Math.Abs(VY))
                    {
                        EDMListDirection = EDMListDirectionEnum.LeftFront;
                    }
                    else
                    {
                        EDMListDirection = EDMListDirectionEnum.FrontLeft;
                    }
                }
                else if (VX < 0 && VY > 0)
                {
                    if (Math.Abs(VX) > Math.Abs(VY))
                    {
                        EDMListDirection = EDMListDirectionEnum.LeftBack;
                    }
                    else
                    {
                        EDMListDirection = EDMListDirectionEnum.BackLeft;
                    }
                }
                else if (VX >= 0 && VY > 0)
                {
                    if (Math.Abs(VX) > Math.Abs(VY))
                    {
                        EDMListDirection = EDMListDirectionEnum.RightBack;
                    }
                    else
                    {
                        EDMListDirection = EDMListDirectionEnum.BackRight;
                    }
                }
                else
                {
                    if (Math.Abs(VX) > Math.Abs(VY))
                    {
                        EDMListDirection = EDMListDirectionEnum.RightFront;
                    }
                    else
                    {
                        EDMListDirection = EDMListDirectionEnum.FrontRight;
                    }
                }
            }
        }

        /// <summary>
        /// Orders points by a primary axis and then by the other axis. Descending order is made by
        /// negating the ascending result.
        /// </summary>
        public class EDMElectrodeCenterPointCoomparer : IComparer<EDMElectrodeCenterPoint>
        {
            private SortTypeEnum _sortType = SortTypeEnum.Asc;
            private SortXYTypeEnum _sortXYType = SortXYTypeEnum.X;
            public EDMElectrodeCenterPointCoomparer(SortTypeEnum sortType, SortXYTypeEnum sortXYType)
            {
                this._sortType = sortType;
                this._sortXYType = sortXYType;
            }

            public int Compare(EDMElectrodeCenterPoint x, EDMElectrodeCenterPoint y)
            {
                int result = 0;

                // Only identical references return 0 here, before any direction is applied. A null
                // x is ordered first in ascending order and last in descending order, because the
                // sign is flipped at the end.
                if (x == y)
                {
                    return 0;
                }
                else if (x == null)
                {
                    result = -1;
                }
                else if (y == null)
                {
                    result = 1;
                }
                else
                {
                    if (_sortXYType == SortXYTypeEnum.X)
                    {
                        result = x.VX.CompareTo(y.VX);
                        if (result == 0)
                        {
                            result = x.VY.CompareTo(y.VY);
                        }
                    }
                    else
                    {
                        result = x.VY.CompareTo(y.VY);
                        if (result == 0)
                        {
                            result = x.VX.CompareTo(y.VX);
                        }
                    }
                }

                return _sortType == SortTypeEnum.Asc ? result : -result;
            }
        }

        /// <summary>
        /// Runs the whole page setup. PageNumber must be set before the call, because the sheet
        /// name uses it. sheetDatas must not be empty, since its first item supplies the
        /// coordinates and the base view data. allRows and allCount only feed the text that reports
        /// the overall total.
        /// </summary>
        public void AddSheetDatas(List<SheetData> sheetDatas, int allRows, int allCount)
        {
            var firstSheetData = sheetDatas[0];
            // Set before CalcWorkpieceBox, which reads the origin and the matrices from it.
            SheetCoordinates = firstSheetData.SheetCoordinates;

            // 初始化
            initSheetName();

            CalcWorkpieceBox();

            // Example: allRows 12 and allCount 30 give "12(30pcs)".
            ElectrodeAsmData.TotalNumberOfAllElectrode = string.Format("{0}({1}pcs)", allRows, allCount);

            int totalE = 0;
            int totalEC = 0;

            var econfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            //电极编码长度
            int shortLength = econfig.ElectrodeCode.Length + econfig.ElectrodeFormatCode.Length;

            // Moves the WCS origin to the workpiece centre found in CalcWorkpieceBox, so
            // CalcVPoint inside the loop measures relative to that centre.
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(this.PartsPoint, SheetCoordinates.PartM3x3);
            foreach (var sheet in sheetDatas)
            {
                // totalE adds up the rough, semi-finish and finish counts of all sheets; totalEC
                // adds up the number of electrode coordinates.
                totalE += sheet.Attribute.Rough_Count;
                totalE += sheet.Attribute.Semi_Finish_Count;
                totalE += sheet.Attribute.Fine_Count;

                totalEC += sheet.ElectrodeCoordinates.Count;

                var ei = sheet.Attribute.Electorde_ID;
                var eshort = ei.Substring(ei.Length - shortLength, shortLength);
                var d = new ElectrodeAssemblyListData
                {
                    ElectrodeID = ei,
                    ElectrodeShortID = eshort,
                    NumberOfEDM = sheet.ElectrodeCoordinates.Count,
                    MaterialCount = GetRSF(sheet.Attribute),
                    Remark = sheet.Attribute.EDM_Remarks
                };
                this.ElectrodeAsmListDatas.Add(d);
                // Only the first coordinate of each sheet creates the point and sets its
                // direction; later coordinates are just added to CenPoints.
                EDMElectrodeCenterPoint em = null;
                foreach (var ec in sheet.ElectrodeCoordinates)
                {
                    if (em == null)
                    {
                        em = new EDMElectrodeCenterPoint(eshort, ec.EndCenter);
                        em.CalcVPoint();
                    }
                    em.CenPoints.Add(ec.EndCenter);
                }
                if (em != null) EDMElectrodeCenterPoints.Add(em);
            }
            // Puts the WCS back at the sheet origin, the position CalcWorkpieceBox left it in.
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(this.SheetCoordinates.OriginPoint, SheetCoordinates.PartM3x3);

            // Example: three sheet datas with 8 electrodes in total give "3(8pcs)".
            ElectrodeAsmData.TotalNumberOfElectrodeOnPage = string.Format("{0}({1}pcs)", sheetDatas.Count, totalE);
            ElectrodeAsmData.TotalNumberOfEDMOnPage = totalEC;

            // The steps below read values set above: InitViewLabel uses the totals in
            // ElectrodeAsmData, and InitRow uses ElectrodeAsmListDatas.
            SortCenterPoints();

            InitView(firstSheetData);

            InitViewLabel();

            InitRow();
        }

        /// <summary>
        /// The index is the 1-based position of this drawing data in its parent's list; if it is
        /// not found, the index ends up as the count plus one. Example: short part names "A" and
        /// "B", index 2 and page 1 give "A_B_2ASM1".
        /// </summary>
        private void initSheetName()
        {
            var index = 1;
            foreach (var data in this.ParentDrawingData.ParentData.DrawingDatas)
            {
                if (data == this.ParentDrawingData)
                {
                    break;
                }
                index++;
            }

            string sheetName = string.Join("_", this.ParentDrawingData.Workpiece.ShortPartNames.ToArray());
            // Only the joined part names are cut to 120 characters; the index and page suffix are
            // added after the cut.
            if (sheetName.Length > 120)
            {
                sheetName = sheetName.Substring(0, 120);
            }
            sheetName += string.Format("_{0}ASM{1}", index, this.PageNumber);
            // In overwrite mode, any drawing sheet whose Electorde_ID attribute or whose name
            // equals the new base name is deleted through the UF object API, before the name is
            // checked for uniqueness.
            if (this.ParentDrawingData.ParentData.IsOverwritePreviousEDMListDrawings)
            {
                var sheets = this.ParentDrawingData.DisplayPart.DrawingSheets.ToArray();
                List<NXObject> deleteObjects = new List<NXObject>();
                NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();
                foreach (var sheet in sheets)
                {
                    object value = PropertyTool.GetAttribute(sheet, "Electorde_ID");
                    if ((string)value == sheetName || sheet.Name == sheetName)
                    {
                        deleteObjects.Add(sheet);
                    }
                }

                if (deleteObjects.Count > 0)
                {
                    foreach (var obj in deleteObjects)
                    {
                        theUfSession.Obj.DeleteObject(obj.Tag);
                    }
                }
            }
            this.SheetName = EDMListSheetData.GetSheetName(sheetName);
        }

        /// <summary>
        /// Compares names against the work part's drawing sheets, ignoring case. If the name is
        /// taken, it appends "#2", "#3" and so on until it finds a free one. Example: if "X" and
        /// "x#2" exist, the result is "X#3".
        /// </summary>
        private static string GetSheetName(string sheetName)
        {
            List<string> sheetNames = new List<string>();
            foreach (var sheet in NXOpen.Session.GetSession().Parts.Work.DrawingSheets.ToArray())
            {
                sheetNames.Add(sheet.Name.ToUpper());
            }

            if (!sheetNames.Contains(sheetName.ToUpper()))
            {
                return sheetName;
            }
            else
            {
                int i = 2;
                string newSheetName;
                do
                {
                    newSheetName = string.Format("{0}#{1}", sheetName, i);
                    i++;
                } while (sheetNames.Contains(newSheetName.ToUpper()));

                return newSheetName;
            }
        }


        //计算工件的大小
        private void CalcWorkpieceBox()
        {
            // The merged box of the part boxes is measured in the sheet's part orientation; its
            // centre is min plus half the size on each axis, then turned into an absolute point.
            // Example: WcsMinX -50 and WcsLength 100 give a centre X of 0.
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(SheetCoordinates.OriginPoint,
                 SheetCoordinates.PartM3x3);
            this.PartsViewBox = CalcTools.MergerDetailedBox(ParentDrawingData.Workpiece.PartBoxs.ToArray());

            var box = this.PartsViewBox;
            PartsPoint = CalcTools.GetAbsPoint3d(new double[] { box.WcsMinX + box.WcsLength / 2,
                    box.WcsMinY + box.WcsWidth / 2, box.WcsMinZ + box.WcsHeight / 2 });

            // The isometric box is built from the body tags while the WCS uses the isometric view
            // matrix, so its extents follow that view's orientation; the WCS is put back to the
            // part matrix afterwards.
            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(SheetCoordinates.OriginPoint,
                SheetCoordinates.AllViewMatrixs[ViewTypeEnum.PartIsometricView]);

            List<DetailedBox> detailedBoxs = new List<DetailedBox>();
            foreach (var body in ParentDrawingData.Workpiece.PartsBodyTags)
            {
                detailedBoxs.Add(new DetailedBox(body, Tag.Null));
            }
            this.PartIsometricViewBox = CalcTools.MergerDetailedBox(detailedBoxs.ToArray());

            ParentDrawingData.DisplayPart.WCS.SetOriginAndMatrix(SheetCoordinates.OriginPoint,
                SheetCoordinates.PartM3x3);


            // Built last, after PartsViewBox, PartsPoint and PartIsometricViewBox have been set.
            this.EDMListPartArea = new EDMPartAreaLayout(this, this.DrawingConfig);
        }

        /// <summary>
        /// First it distributes the points into the eight buckets by direction and sorts each
        /// bucket. In a Y_ bucket, the left side is sorted by VX descending and the right side
        /// ascending; in an X_ bucket, the front is sorted by VY descending and the back ascending.
        /// In both cases index 0 holds the point closest to the line that divides the pair.
        /// </summary>
        private void SortCenterPoints()
        {
            foreach (var cen in this.EDMElectrodeCenterPoints)
            {
                switch (cen.EDMListDirection)
                {
                    case EDMListDirectionEnum.FrontLeft:
                        Y_EDMFrontLefts.Add(cen);
                        break;
                    case EDMListDirectionEnum.FrontRight:
                        Y_EDMFrontRights.Add(cen);
                        break;
                    case EDMListDirectionEnum.BackLeft:
                        Y_EDMBackLefts.Add(cen);
                        break;
                    case EDMListDirectionEnum.BackRight:
                        Y_EDMBackRights.Add(cen);
                        break;
                    case EDMListDirectionEnum.LeftFront:
                        X_EDMLeftFronts.Add(cen);
                        break;
                    case EDMListDirectionEnum.LeftBack:
                        X_EDMLeftBacks.Add(cen);
                        break;
                    case EDMListDirectionEnum.RightFront:
                        X_EDMRightFronts.Add(cen);
                        break;
                    case EDMListDirectionEnum.RightBack:
                        X_EDMRightBacks.Add(cen);
                        break;
                }
            }

            Y_EDMFrontLefts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Desc, SortXYTypeEnum.X));
            Y_EDMFrontRights.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Asc, SortXYTypeEnum.X));
            Y_EDMBackLefts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Desc, SortXYTypeEnum.X));
            Y_EDMBackRights.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Asc, SortXYTypeEnum.X));

            X_EDMLeftFronts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Desc, SortXYTypeEnum.Y));
            X_EDMLeftBacks.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Asc, SortXYTypeEnum.Y));
            X_EDMRightFronts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Desc, SortXYTypeEnum.Y));
            X_EDMRightBacks.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Asc, SortXYTypeEnum.Y));

            // If a left/right or front/back pair differs by more than 3, half the difference
            // (rounded down) moves from the head of the larger bucket to the smaller one, and the
            // moved points get a new direction. Example: 7 FrontLefts and 2 FrontRights give a
            // difference of 5, so 2 move across, leaving 5 and 4.
            int re = Math.Abs(Y_EDMFrontLefts.Count - Y_EDMFrontRights.Count);
            if (re > 3)
            {
                re = re / 2;
                if (Y_EDMFrontLefts.Count > Y_EDMFrontRights.Count)
                {
                    for (int i = 0; i < re; i++)
                    {
                        var cen = Y_EDMFrontLefts[0];
                        cen.EDMListDirection = EDMListDirectionEnum.FrontRight;
                        Y_EDMFrontRights.Add(cen);
                        Y_EDMFrontLefts.Remove(cen);
                    }
                }
                else
                {
                    for (int i = 0; i < re; i++)
                    {
                        var cen = Y_EDMFrontRights[0];
                        cen.EDMListDirection = EDMListDirectionEnum.FrontLeft;
                        Y_EDMFrontLefts.Add(cen);
                        Y_EDMFrontRights.Remove(cen);
                    }
                }
            }
            re = Math.Abs(Y_EDMBackLefts.Count - Y_EDMBackRights.Count);
            if (re > 3)
            {
                re = re / 2;
                if (Y_EDMBackLefts.Count > Y_EDMBackRights.Count)
                {
                    for (int i = 0; i < re; i++)
                    {
                        var cen = Y_EDMBackLefts[0];
                        cen.EDMListDirection = EDMListDirectionEnum.BackRight;
                        Y_EDMBackRights.Add(cen);
                        Y_EDMBackLefts.Remove(cen);
                    }
                }
                else
                {
                    for (int i = 0; i < re; i++)
                    {
                        var cen = Y_EDMBackRights[0];
                        cen.EDMListDirection = EDMListDirectionEnum.BackLeft;
                        Y_EDMBackLefts.Add(cen);
                        Y_EDMBackRights.Remove(cen);
                    }
                }
            }

            re = Math.Abs(X_EDMLeftFronts.Count - X_EDMLeftBacks.Count);
            if (re > 3)
            {
                re = re / 2;
                if (X_EDMLeftFronts.Count > X_EDMLeftBacks.Count)
                {
                    for (int i = 0; i < re; i++)
                    {
                        var cen = X_EDMLeftFronts[0];
                        cen.EDMListDirection = EDMListDirectionEnum.LeftBack;
                        X_EDMLeftBacks.Add(cen);
                        X_EDMLeftFronts.Remove(cen);
                    }
                }
                else
                {
                    for (int i = 0; i < re; i++)
                    {
                        var cen = X_EDMLeftBacks[0];
                        cen.EDMListDirection = EDMListDirectionEnum.LeftFront;
                        X_EDMLeftFronts.Add(cen);
                        X_EDMLeftBacks.Remove(cen);
                    }
                }
            }
            re = Math.Abs(X_EDMRightFronts.Count - X_EDMRightBacks.Count);
            if (re > 3)
            {
                re = re / 2;
                if (X_EDMRightFronts.Count > X_EDMRightBacks.Count)
                {
                    for (int i = 0; i < re; i++)
                    {
                        var cen = X_EDMRightFronts[0];
                        cen.EDMListDirection = EDMListDirectionEnum.RightBack;
                        X_EDMRightBacks.Add(cen);
                        X_EDMRightFronts.Remove(cen);
                    }
                }
                else
                {
                    for (int i = 0; i < re; i++)
                    {
                        var cen = X_EDMRightBacks[0];
                        cen.EDMListDirection = EDMListDirectionEnum.RightFront;
                        X_EDMRightFronts.Add(cen);
                        X_EDMRightBacks.Remove(cen);
                    }
                }
            }


            // Sorts again, because points moved across were appended at the end of their new
            // bucket.
            Y_EDMFrontLefts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Desc, SortXYTypeEnum.X));
            Y_EDMFrontRights.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Asc, SortXYTypeEnum.X));
            Y_EDMBackLefts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Desc, SortXYTypeEnum.X));
            Y_EDMBackRights.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Asc, SortXYTypeEnum.X));

            X_EDMLeftFronts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Desc, SortXYTypeEnum.Y));
            X_EDMLeftBacks.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Asc, SortXYTypeEnum.Y));
            X_EDMRightFronts.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Desc, SortXYTypeEnum.Y));
            X_EDMRightBacks.Sort(new EDMElectrodeCenterPointCoomparer(SortTypeEnum.Asc, SortXYTypeEnum.Y));
        }

        //初始化视图
        private void InitView(SheetData sheet)
        {
            //顶视图
            var view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.PartTopView;
            view.ViewMatrix = SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];

            view.EraseObjects.AddRange(this.ParentDrawingData.EraseObjects);
            view.HideComponents.AddRange(this.ParentDrawingData.HideParts);
            view.OpenLayers.AddRange(this.ParentDrawingData.Workpiece.PartLayers);
            view.Scale = this.EDMListPartArea.GetPartViewScale();
            var pr = this.EDMListPartArea.GetPartPartTopView();
            view.ViewCenterPoint = new double[] { pr.X + pr.Width / 2, pr.Y + pr.Height / 2, 0 };
            view.CoordinatePoint = new CoordinateObject();
            // Both part views attach their coordinate point to the first sheet's part centre
            // dimension point.
            view.CoordinatePoint.PointTag = sheet.PartCenterDimPoint.PointTag;
            Views.Add(view);

            // Called after the view is added, so the layout gets the view with its scale and
            // centre already set.
            this.EDMListPartArea.InitPartTopViewCoordinate(view);

            //side区
            var viewSide = new ViewData(sheet);
            viewSide.ElectrodeViewType = ViewTypeEnum.PartFrontView;
            // Takes the matrix from sheet.SheetCoordinates, which is the same object as
            // SheetCoordinates, because AddSheetDatas passes the first sheet data.
            viewSide.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[viewSide.ElectrodeViewType];

            viewSide.EraseObjects.AddRange(this.ParentDrawingData.EraseObjects);
            viewSide.HideComponents.AddRange(this.ParentDrawingData.HideParts);
            viewSide.OpenLayers.AddRange(this.ParentDrawingData.Workpiece.PartLayers);
            viewSide.Scale = this.EDMListPartArea.GetPartViewScale();
            pr = this.EDMListPartArea.GetPartFrontView();
            viewSide.ViewCenterPoint = new double[] { pr.X + pr.Width / 2, pr.Y + pr.Height / 2, 0 };
            viewSide.CoordinatePoint = new CoordinateObject();
            viewSide.CoordinatePoint.PointTag = sheet.PartCenterDimPoint.PointTag;
            Views.Add(viewSide);

            this.EDMListPartArea.InitPartFrontViewCoordinate(viewSide);

            //ISO区
            if (this.DrawingConfig.IsShowPartIsometricView)
            {
                var viewISO = new ViewData(sheet);
                viewISO.ElectrodeViewType = ViewTypeEnum.PartIsometricView;

                viewISO.ViewMatrix = SheetCoordinates.AllViewMatrixs[viewISO.ElectrodeViewType];

                viewISO.EraseObjects.AddRange(this.ParentDrawingData.EraseObjects);
                viewISO.HideComponents.AddRange(this.ParentDrawingData.HideParts);
                viewISO.OpenLayers.AddRange(this.ParentDrawingData.Workpiece.PartLayers);
                viewISO.Scale = this.EDMListPartArea.CalcIsoViewScale();
                viewISO.HiddenlineFont = true;
                viewISO.ViewCenterPoint = this.EDMListPartArea.CalcIsoViewRectangle();
                Views.Add(viewISO);
            }
        }

        /// <summary>
        /// Writes "material/count" for each stage with a count above zero, in rough, semi-finish,
        /// finish order. A single stage gets R, S or F appended; several stages are joined with
        /// commas. Example: only finish, 3 of M1, gives "M1/3F"; rough 2 of M1 and finish 1 of M2
        /// give "M1/2,M2/1". With no stages the result is empty.
        /// </summary>
        private string GetRSF(ElectrodeAttribute attribute)
        {
            List<string> texts = new List<string>();
            var rb = attribute.Rough_Count > 0;
            var sb = attribute.Semi_Finish_Count > 0;
            var fb = attribute.Fine_Count > 0;
            if (rb)
            {
                texts.Add($"{GetRegMaterial(attribute.Rough_Materials)}/{attribute.Rough_Count}");
            }
            if (sb)
            {
                texts.Add($"{GetRegMaterial(attribute.Semi_Finish_Materials)}/{attribute.Semi_Finish_Count}");
            }
            if (fb)
            {
                texts.Add($"{GetRegMaterial(attribute.Fine_Materials)}/{attribute.Fine_Count}");
            }

            if (texts.Count == 1)
            {
                if (rb) return texts[0] + "R";
                if (sb) return texts[0] + "S";
                if (fb) return texts[0] + "F";
            }
            return string.Join(",", texts);
        }

        /// <summary>
        /// The config string holds entries of the form "pattern=replacement", separated by "|". The
        /// first entry whose regex matches the material returns its replacement. Entries without
        /// both parts are skipped, and with no match the material is returned unchanged. Example:
        /// "^CU=Cu" turns "CU110" into "Cu". A null material makes Regex.IsMatch throw
        /// ArgumentNullException.
        /// </summary>
        private string GetRegMaterial(string curMaterial)
        {
            List<string> regMaterials = new List<string>();
            if (!string.IsNullOrEmpty(this.DrawingConfig.AssemblyDrawingMaterialReg))
            {
                regMaterials = this.DrawingConfig.AssemblyDrawingMaterialReg.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }

            foreach (var reg in regMaterials)
            {
                List<string> regs = reg.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (regs.Count < 2)
                {
                    continue;
                }
                if (Regex.IsMatch(curMaterial, regs[0]))
                {
                    return regs[1];
                }
            }

            return curMaterial;
        }

        /// <summary>
        /// Works on the list returned by PubClass.Clone of the configured labels, and fills each
        /// label's DisplayText from the ElectrodeAsmData property named by that label.
        /// </summary>
        private void InitViewLabel()
        {
            ViewAssLables = PubClass.Clone(DrawingConfig.AssemblyDrawingLabels);
            foreach (var label in ViewAssLables)
            {
                label.DisplayText = GetViewLabelValue(ElectrodeAsmData, label.Name);
            }
        }

        /// <summary>
        /// Looks up a public property whose name matches exactly, including case. A missing
        /// property or a null value gives an empty string; any other value gives its ToString, so a
        /// label named "TotalNumberOfEDMOnPage" gets the EDM count as text.
        /// </summary>
        private string GetViewLabelValue(object vData, string vName)
        {
            var assData = vData as ElectrodeAssemblyData;

            var nameValue = vData.GetType().GetProperty(vName);
            if (nameValue != null)
            {
                var v = nameValue.GetValue(vData);
                if (v != null)
                {
                    return v.ToString();
                }
            }

            return string.Empty;
        }

        public class ViewRow
        {
            public List<ViewCell> Cells { get; set; }

            public ViewRow()
            {
                this.Cells = new List<ViewCell>();
            }
        }

        /// <summary>
        /// One table cell: the column's text style plus the text shown for one row.
        /// </summary>
        public class ViewCell : TextStyleBase
        {
            public string DisplayText { get; set; }

            public ViewCell()
            {
            }
        }

        /// <summary>
        /// Pairs a column's config with its width after scaling to fit the table area.
        /// </summary>
        public class ViewColumn
        {
            public TextStyleBase Config { get; set; }

            public double ViewColumnWidth { get; set; }

            public ViewColumn(TextStyleBase config)
            {
                this.Config = config;
            }
        }

        /// <summary>
        /// Each enabled column's width is scaled by the table area width divided by the sum of the
        /// enabled widths. Example: widths 20, 30 and 50 in a 250-wide area give a factor of 2.5,
        /// so 50, 75 and 125.
        /// </summary>
        private void InitRow()
        {
            double total = 0;
            foreach (var column in DrawingConfig.ListOfAssemblyDrawings)
            {
                if (!column.Enabled)
                {
                    continue;
                }
                total += column.Width;
            }

            var r = DrawingConfig.AssemblyTableArea.Width / total;

            foreach (var column in DrawingConfig.ListOfAssemblyDrawings)
            {
                if (!column.Enabled)
                {
                    continue;
                }
                var col = new ViewColumn(column);
                col.ViewColumnWidth = column.Width * r;
                Columns.Add(col);
            }
            // Columns are sorted by the ID of their config. Each config must be an
            // ElectrodeAssemblyColumnLabel; if not, the cast throws InvalidCastException.
            Columns.Sort((x, y) =>
            {
                if (x == null || y == null) return 0;

                ElectrodeAssemblyColumnLabel xc = (ElectrodeAssemblyColumnLabel)x.Config;
                ElectrodeAssemblyColumnLabel yc = (ElectrodeAssemblyColumnLabel)y.Config;

                return xc.ID.CompareTo(yc.ID);
            });

            // Builds one row per list entry and one cell per sorted column. The cell's style comes
            // from ReflectionTool.Clone of the column config, and its text comes from the entry
            // property named by the column.
            foreach (var elist in this.ElectrodeAsmListDatas)
            {
                ViewRow vrow = new ViewRow();
                Rows.Add(vrow);

                foreach (var col in Columns)
                {
                    ViewCell vCell = null;
                    ElectrodeAssemblyColumnLabel vconfig = (ElectrodeAssemblyColumnLabel)col.Config;
                    ReflectionTool.Clone<ViewCell>(vconfig, ref vCell);
                    vCell.DisplayText = GetCellValue(elist, vconfig.Name);
                    vrow.Cells.Add(vCell);
                }
            }
        }

        /// <summary>
        /// Same lookup as GetViewLabelValue, done on a table row: a missing property or a null
        /// value gives an empty string.
        /// </summary>
        private string GetCellValue(object row, string columnName)
        {
            var erow = row as ElectrodeAssemblyListData;

            var nameValue = row.GetType().GetProperty(columnName);
            if (nameValue != null)
            {
                var v = nameValue.GetValue(row);
                if (v != null)
                {
                    return v.ToString();
                }
            }

            return string.Empty;
        }
    }
}
