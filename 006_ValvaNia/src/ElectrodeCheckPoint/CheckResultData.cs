/*
 * Turns one electrode's measurement results into page-by-page drawing data: a top view of the part
 * plus a leader note for each measured point. CalcPart must run first. It analyzes ElePart through
 * ElectordeCheckPointPart and stores the measurement, datum and no-fixture origins. CalcViewData
 * then filters CheckResultAll by SelectCheckType and deletes drawing sheets that hold earlier
 * results for this electrode. It turns the WCS so the box's longer side lies along X, sorts points
 * into eight sides around the view and works out the page count. Finally it builds one SheetData
 * per page and saves a named modeling view. XYD and YXD are scratch maps that GetX and GetY share
 * while one page's notes are placed.
 */
using DocumentFormat.OpenXml.Vml.Spreadsheet;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using DormeTia.Server;
using ValvaNia.Utils.Data;
using ValvaNia.Entity;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ValvaNia.ElectrodeDrawing;
using DocumentFormat.OpenXml.Wordprocessing;
using NXOpen;
using Point = NXOpen.Point;
using DocumentFormat.OpenXml.Math;
using Part = NXOpen.Part;
using ValvaNia.Utils;
using System.Windows.Forms;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeInfo;
using NXOpen.Drawings;
using NXOpen.UF;

namespace ValvaNia.ElectrodeCheckPoint
{
    /// <summary>
    /// Callers fill ElePart, ElectrodeName, SelectCheckType, CheckResultAll and EleCheckDatas, then
    /// call CalcPart and CalcViewData in that order; the pages end up in Sheetds.
    /// </summary>
    public class CheckResultData
    {
        public ResultDataEnum ResultDataType { get; set; } = ResultDataEnum.Electrode;
        public ElectrodeInformation ElectrodeInfo { get; set; }
        /// <summary>
        /// Rebuilt by SetCheckType with points whose integer ID is 900 or less;
        /// ResetSortCheckResult then reorders it by placement side.
        /// </summary>
        public List<ElectrodeCheckResult> CheckResults { get; set; }//选择类型检测结果XYZ
        /// <summary>
        /// Points with IDs above 900 that the config allows; CalcViewData puts all of them on page
        /// 1 only.
        /// </summary>
        public List<ElectrodeCheckResult> BasePointCheckResult { get; set; }//基准点检测结果
        /// <summary>
        /// Source of theoretical coordinates, matched to a result by integer PointId and
        /// CheckCraftType in ResetTheoryXY.
        /// </summary>
        public List<CheckPoint> EleCheckDatas { get; set; }
        /// <summary>
        /// 该电极中所有测量信息
        /// </summary>
        public List<ElectrodeCheckResult> CheckResultAll { get; set; }
        public PartCheckResult PartCheckResult { get; set; }
        public string SelectCheckType { get; set; }
        public List<string> CheckTypes { get; set; }
        /// <summary>
        /// Output of CalcViewData, one entry per page; cleared at the start of each run.
        /// </summary>
        public List<SheetData> Sheetds { get; set; }
        /// <summary>
        /// 总页数
        /// </summary>
        private int pageCount { get; set; }
        /// <summary>
        /// Set by CalcTopViewScale: true when the box length is at least its width.
        /// </summary>
        public bool isHorizontal { get; set; }//顶视图是否是水平宽度较长，决定测量点布局
        public Part ElePart { get; set; }
        public string EleFile { get; set; }
        public string ElectrodeName { get; set; }//电极名
        public bool IsAutoRun { get; set; } = false;
        public bool UpdateState { get; set; }
        public DetailedBox BoxData { get; set; }
        public List<int> OpenLayers { get; set; }
        /// <summary>
        /// 仅该电极的是否显示非NG
        /// </summary>
        public bool OnlyEleResultShowNG { get; set; }
        /// <summary>
        /// 是否根据Y轴计算点位，是否将y轴作为点的x轴
        /// </summary>
        public bool YAxisIsBig { get; set; }
        public List<DrawingSheet> CurDrwSheets { get; set; }//更新时使用
        /// <summary>
        /// GetSheet appends each existing sheet whose name contains ElectrodeName, unless it is
        /// already listed.
        /// </summary>
        public List<DrawingSheet> DrawingSheets { get; set; }
        /// <summary>
        /// 模架号
        /// </summary>
        public string MouldId { get; set; }
        public string KeyId { get; set; }
        public string BarcodeId { get; set; }

        /// <summary>
        /// Filled by CalcPart; CalcViewData and CalcBasePointNotes move the WCS origin to this
        /// point or to NoFixtureOrigin, depending on the fixture flag.
        /// </summary>
        public Point3d OriginPoint { get; set; }//测量原点
        public Point3d BaseOriginPoint { get; set; }//基准原点
        public Point3d NoFixtureOrigin { get; set; }//无治具检测原点
        /// <summary>
        /// WCS orientation captured after the optional -90° turn; it becomes each page's view
        /// matrix and the frame that ResetSortCheckResult sorts in.
        /// </summary>
        public Matrix3x3 Mat3x3 { get; set; }

        /// <summary>
        /// Reads the default result template from ConfigData.Config, so that configuration must be
        /// loaded before an instance is created.
        /// </summary>
        public CheckResultData()
        {
            OpenLayers = new List<int>();
            CurDrwSheets = new List<DrawingSheet>();
            DrawingSheets = new List<DrawingSheet>();
            CheckTypes = new List<string>();
            Sheetds = new List<SheetData>();
            XYD = new Dictionary<double, List<double>>();
            YXD = new Dictionary<double, List<double>>();
            CheckResults = new List<ElectrodeCheckResult>();
            BasePointCheckResult = new List<ElectrodeCheckResult>();
            EleCheckDatas = new List<CheckPoint>();
            CheckResultAll = new List<ElectrodeCheckResult>();
            // LineArrowStyleConfig and OnlyEleResultShowNG both come from this template, so it
            // must be assigned first.
            ResultConfig = ConfigData.Config.DefaultElectrodeMeasurementResultConfig;
            LineArrowStyleConfig = ResultConfig.DefaultLineArrowStyleClass;
            OnlyEleResultShowNG = ResultConfig.IsHideTheMeasurementPointAsOK;
        }
        /// <summary>
        /// Returns Result -1 with a message when ElePart is null or the analysis does not finish
        /// loading data; otherwise runResult is returned as created. checkPart, set here, is needed
        /// by CalcViewData and CreateModelingViews.
        /// </summary>
        public RunResult CalcPart()
        {
            RunResult runResult = new RunResult();
            if (ElePart == null)
            {
                runResult.Result = -1;
                runResult.ResultInfo = CreateElectrodeBaseRes.WorkPartEmptyCannotAnalyze;
                return runResult;
            }
            checkPart = new ElectordeCheckPointPart(ElePart);
            checkPart.IsOnlyRead = true;
            checkPart.CheckPointConfig = (ElectrodeCheckPointTemplate)ConfigData.Config.DefaultElectrodeCheckPointTemplateConfig.Clone();
            checkPart.Analyze();
            if (!checkPart.IsLoadDataFinish)
            {
                // The message is the part's journal identifier followed by checkPart's warnings,
                // one per line.
                string info = ElePart.JournalIdentifier + string.Join(Environment.NewLine, checkPart.WarningInfos);
                runResult.ResultInfo = info;
                runResult.Result = -1;
                return runResult;
            }
            OriginPoint = checkPart.OriginalCoordinate;
            BaseOriginPoint = checkPart.DatumBasePoint;
            NoFixtureOrigin = checkPart.WithoutFixtureOrigin;
            return runResult;
        }
        /// <summary>
        /// Returns false when no result matches SelectCheckType or no regular (non-datum) point
        /// remains. The steps depend on each other: the WCS must be set before the box is measured,
        /// and the scale and view centre must exist before ResetSortCheckResult classifies points.
        /// </summary>
        public bool CalcViewData()
        {
            Sheetds.Clear();
            if (!SetCheckType())
            {
                return false;
            }
            if (!GetSheet())
            {
                return false;
            }
            // Datum points alone are not enough; at least one regular point is needed to build
            // pages.
            if (CheckResults == null || CheckResults.Count == 0)
            {
                string info = CreateElectrodeBaseRes.NoMeasurementPointsForType;
                return false;
            }
            // The first regular result's fixture flag picks the WCS origin for the whole
            // electrode.
            if (CheckResults[0].IsWithoutFixture)
            {
                ElePart.WCS.Origin = NoFixtureOrigin;
            }
            else
            {
                ElePart.WCS.Origin = OriginPoint;
            }
            DetailedBox box = checkPart.GetElectrodeMergerBox();
            // Rounding to two decimals keeps near-square boxes from rotating: width 50.004 and
            // length 50.001 both round to 50.00, so YAxisIsBig stays false.
            YAxisIsBig = Math.Round(box.WcsWidth, 2) > Math.Round(box.WcsLength, 2);
            if (YAxisIsBig)
            {
                // After the -90° turn about Z the former width lies along X, so the box is
                // measured again and WcsLength is now the longer side.
                ElePart.WCS.Rotate(WCS.Axis.ZAxis, -90);
                box = checkPart.GetElectrodeMergerBox();
            }
            BoxData = box;
            Mat3x3 = ElePart.WCS.CoordinateSystem.Orientation.Element;
            ViewScale = CalcTopViewScale(box);
            // Ratio of length to width, scaled by 0.95; for a 100 × 40 box it is 2.375.
            // SortResultIsYxis divides X offsets by it before comparing them with Y offsets.
            LWScale = box.WcsLength / box.WcsWidth * 0.95;
            CalcViewRectangle();
            // Sets pageCount and reorders CheckResults, so it must run before the page loop below.
            ResetSortCheckResult();
            for (int i = 1; i <= pageCount; i++)
            {
                SheetData sheetData = new SheetData();
                sheetData.PageNumber = i;
                sheetData.SheetName = ElectrodeName;
                sheetData.MainView = InitView();
                if (i == 1)
                {
                    sheetData.PageCheckResult.AddRange(BasePointCheckResult);
                }
                int j = 0;
                foreach (ElectrodeCheckResult item in CheckResults)
                {
                    j++;
                    // Spreads points over pages round-robin. With pageCount 3, points 1, 4, 7 go
                    // to page 1, points 2, 5 to page 2, and points 3, 6 (remainder 0) to the last
                    // page. With pageCount 1 every j % 1 is 0, so all points land on page 1.
                    if ((j % pageCount) == i || (i == pageCount && (j % pageCount) == 0))
                    {
                        sheetData.PageCheckResult.Add(item);
                    }
                }
                // Clears XYD and YXD first, so bubble spacing starts fresh on every page.
                CalcLeaderNotes(sheetData);
                Sheetds.Add(sheetData);
            }
            // Runs once after all pages exist, because it compares the pages' views to share
            // names.
            CreateModelingViews();
            return true;
        }
        #region 设置检测信息
        /// <summary>
        /// Rebuilds both result lists from CheckResultAll for SelectCheckType. Returns false when
        /// CheckResultAll is null or empty, or when nothing survives the filters.
        /// </summary>
        bool SetCheckType()
        {
            CheckResults = new List<ElectrodeCheckResult>();
            BasePointCheckResult = new List<ElectrodeCheckResult>();
            if (CheckResultAll == null || CheckResultAll.Count == 0)
            {
                return false;
            }
            foreach (var item in CheckResultAll)
            {
                int i = 0;
                if (item.PointId.ToUpper().Contains("PZ") || !int.TryParse(item.PointId, out i))
                {
                    continue;
                }
                if (item.CheckType != this.SelectCheckType)
                {
                    continue;
                }

                // Runs before the split so datum and regular points both carry theoretical XYZ and
                // the fixture flag.
                ResetTheoryXY(item);
                if (int.Parse(item.PointId) > 900)
                {
                    // IDs 901–908 are kept only if IsDisplayPointOfTheDatumSide is set, and IDs
                    // above 908 only if IsDisplayPointOfTheDatumPlane is set. For example, 905
                    // needs the side flag and 910 needs the plane flag. IDs of 900 or less are
                    // always kept.
                    if ((ResultConfig.IsDisplayPointOfTheDatumSide
                        && int.Parse(item.PointId) < 909)
                        || (ResultConfig.IsDisplayPointOfTheDatumPlane
                        && int.Parse(item.PointId) > 908))
                    {
                        BasePointCheckResult.Add(item);
                    }
                }
                else
                {
                    CheckResults.Add(item);
                }

            }
            if (CheckResults.Count == 0 && BasePointCheckResult.Count == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Copies the fixture flag and theoretical X, Y and Z (converted to decimal) from the first
        /// CheckPoint with the same integer ID and CheckCraftType; leaves cr unchanged when there
        /// is no match.
        /// </summary>
        void ResetTheoryXY(ElectrodeCheckResult cr)
        {
            //电极没有夹具
            CheckPoint checkPoint = EleCheckDatas.FirstOrDefault(e => e.PointId == int.Parse(cr.PointId) && e.CheckCraftType == cr.CheckType);
            if (checkPoint != null)
            {
                cr.IsWithoutFixture = checkPoint.IsWithoutFixture;
                cr.TheoryX = (decimal)checkPoint.X;
                cr.TheoryY = (decimal)checkPoint.Y;
                cr.TheoryZ = (decimal)checkPoint.Z;
            }

        }
        /// <summary>
        /// Always returns true. A sheet is deleted when it has an attribute named SelectCheckType
        /// whose value equals ElectrodeName. Otherwise, if its name contains ElectrodeName, it is
        /// opened and recorded in DrawingSheets.
        /// </summary>
        bool GetSheet()
        {
            ElePart.Preferences.ColorSettingVisualization.MonochromeDisplay = false;//为了输出颜色设置
            //如果之前做过分析，重置之前分析到的图纸状态
            List<NXObject> delete = new List<NXObject>();
            UFSession ufsss = UFSession.GetUFSession();
            // ToArray takes a snapshot, so the loop works on a fixed set of sheets.
            foreach (DrawingSheet sheet in ElePart.DrawingSheets.ToArray())
            {
                bool hasCheckType = PropertyTool.CheckPropertyExist(sheet.Tag, SelectCheckType);
                object sheetElectrodeName = PropertyTool.GetAttribute(sheet, SelectCheckType);
                bool holdsEarlierResults = hasCheckType && (string)sheetElectrodeName == ElectrodeName;//现在支持了同图纸多个不同电极
                if (holdsEarlierResults)
                {
                    delete.Add(sheet);
                }
                else if (sheet.Name.Contains(ElectrodeName) && !DrawingSheets.Contains(sheet))
                {
                    sheet.Open();
                    DrawingSheets.Add(sheet);
                }
            }
            // Deletion waits until the scan is over, so no sheet is removed while the part's
            // sheets are still being read.
            if (delete.Count > 0)
            {
                foreach (DrawingSheet item in delete)
                {
                    ufsss.Obj.DeleteObject(item.Tag);
                }
            }
            return true;
        }
        /// <summary>
        /// Moves the work part's WCS to BaseOriginPoint with Mat3x3, sorts the points into eight
        /// side groups and sets pageCount from the group sizes. The finally block restores the
        /// previous WCS whether or not an exception occurs.
        /// </summary>
        void ResetSortCheckResult()
        {
            //倾斜的电极，为了计算多少个点是上下左右各多少需要还原坐标系
            Part part = Session.GetSession().Parts.Work;
            Point3d originPoint = part.WCS.Origin;
            Matrix3x3 mat3x3 = part.WCS.CoordinateSystem.Orientation.Element;
            try
            {
                part.WCS.SetOriginAndMatrix(BaseOriginPoint, Mat3x3);
                //XYZ的Sort结果
                List<ElectrodeCheckResult> cryFrontLeft = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> cryFrontRight = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> cryBackLeft = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> cryBackRight = new List<ElectrodeCheckResult>();
                //坐标系base
                List<ElectrodeCheckResult> crxLeftFront = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> crxLeftBack = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> crxRightFront = new List<ElectrodeCheckResult>();
                List<ElectrodeCheckResult> crxRightBack = new List<ElectrodeCheckResult>();
                PositionSortCheckResult(
                    cryFrontLeft, cryFrontRight, cryBackLeft, cryBackRight,
                    crxLeftFront, crxLeftBack, crxRightFront, crxRightBack);

                // Group order matters: the four top/bottom groups come first, then the four side
                // groups, and CalcViewData deals pages round-robin in this order.
                CheckResults.Clear();
                CheckResults.AddRange(cryFrontLeft);
                CheckResults.AddRange(cryFrontRight);
                CheckResults.AddRange(cryBackLeft);
                CheckResults.AddRange(cryBackRight);

                CheckResults.AddRange(crxLeftFront);
                CheckResults.AddRange(crxLeftBack);
                CheckResults.AddRange(crxRightFront);
                CheckResults.AddRange(crxRightBack);
                List<int> pageCounts = new List<int>();
                List<int> pageCountsY = new List<int>();
                List<int> pageCountsX = new List<int>();
                //上下放置点单面数量最大数量
                int nmaxOfYPoints = 7;
                //左右放置的点单面数量最大数量
                int nmaxOfXPoints = 10;
                // A top or bottom group fits 7 notes per page and a side group fits 10, as set
                // just above.
                pageCountsY.Add(cryFrontLeft.Count);
                pageCountsY.Add(cryFrontRight.Count);
                pageCountsY.Add(cryBackLeft.Count);
                pageCountsY.Add(cryBackRight.Count);
                pageCountsX.Add(crxLeftFront.Count);
                pageCountsX.Add(crxLeftBack.Count);
                pageCountsX.Add(crxRightFront.Count);
                pageCountsX.Add(crxRightBack.Count);

                foreach (var item in pageCountsY)
                {
                    if (item < 1)
                    {
                        continue;
                    }
                    // Ceiling division per group: 15 points in a top group give 15 / 7 = 2
                    // remainder 1, so 3 pages; 14 points give exactly 2.
                    if (item % nmaxOfYPoints == 0)
                    {
                        pageCounts.Add(item / nmaxOfYPoints);
                    }
                    else
                    {
                        pageCounts.Add(item / nmaxOfYPoints + 1);
                    }
                }
                foreach (var item in pageCountsX)
                {
                    if (item < 1)
                    {
                        continue;
                    }
                    if (item % nmaxOfXPoints == 0)
                    {
                        pageCounts.Add(item / nmaxOfXPoints);
                    }
                    else
                    {
                        pageCounts.Add(item / nmaxOfXPoints + 1);
                    }
                }
                // The fullest group decides the page count; when every group is empty it falls
                // back to 1.
                if (pageCounts.Count > 0)
                {
                    pageCount = pageCounts.Max();
                }
                else
                {
                    pageCount = 1;
                }
                int totalNum = ResultConfig.MaxNumberOfLeaderAnnotations;
                // A MaxNumberOfLeaderAnnotations above 10 replaces the per-side count with the
                // ceiling of total points divided by that limit; for example, 25 points with a
                // limit of 12 give 3 pages.
                if (totalNum > 10)
                {
                    int count = this.CheckResults.Count;
                    if (count % totalNum == 0)
                    {
                        pageCount = count / totalNum;
                    }
                    else
                    {
                        pageCount = (count / totalNum) + 1;
                    }
                }
                // Datum points do not pass through SortResultIsYxis, so they get the same swap
                // here: (x, y) becomes (-y, x), which gives their coordinates in the WCS turned
                // -90° about Z.
                if (YAxisIsBig)
                {
                    foreach (var item in BasePointCheckResult)
                    {
                        decimal temp = item.TheoryX;
                        item.TheoryX = -item.TheoryY;
                        item.TheoryY = temp;
                    }
                }
            }
            catch (Exception e)
            {
            }
            finally
            {
                // Restores the origin and orientation captured before the try block, so later
                // WCS-relative calls see the caller's frame.
                part.WCS.SetOriginAndMatrix(originPoint, mat3x3);
            }

        }
        /// <summary>
        /// 按坐标先进行排序，平均分配点位，
        /// 排序后再验证是否超出最大点位数，如超出继续平均分配
        /// </summary>
        /// <param name="cryFrontLefts"></param>
        /// <param name="cryFrontRights"></param>
        /// <param name="cryBackLefts"></param>
        /// <param name="cryBackRights"></param>
        /// <param name="crxLeftFronts"></param>
        /// <param name="crxLeftBacks"></param>
        /// <param name="crxRightFronts"></param>
        /// <param name="crxRightBacks"></param>
        void PositionSortCheckResult(
            List<ElectrodeCheckResult> cryFrontLefts, List<ElectrodeCheckResult> cryFrontRights,
            List<ElectrodeCheckResult> cryBackLefts, List<ElectrodeCheckResult> cryBackRights,
            List<ElectrodeCheckResult> crxLeftFronts, List<ElectrodeCheckResult> crxLeftBacks,
            List<ElectrodeCheckResult> crxRightFronts, List<ElectrodeCheckResult> crxRightBacks)
        {
            int imbalance;
            // SortResultIsYxis picks each point's group, writes CheckResultDirection on the item
            // and swaps its X and Y when YAxisIsBig.
            foreach (var item in CheckResults)
            {
                switch (SortResultIsYxis(item))
                {
                    case CheckResultDirectionEnum.FrontLeft:
                        cryFrontLefts.Add(item);
                        break;
                    case CheckResultDirectionEnum.FrontRight:
                        cryFrontRights.Add(item);
                        break;
                    case CheckResultDirectionEnum.BackLeft:
                        cryBackLefts.Add(item);
                        break;
                    case CheckResultDirectionEnum.BackRight:
                        cryBackRights.Add(item);
                        break;
                    case CheckResultDirectionEnum.LeftFront:
                        crxLeftFronts.Add(item);
                        break;
                    case CheckResultDirectionEnum.LeftBack:
                        crxLeftBacks.Add(item);
                        break;
                    case CheckResultDirectionEnum.RightFront:
                        crxRightFronts.Add(item);
                        break;
                    case CheckResultDirectionEnum.RightBack:
                        crxRightBacks.Add(item);
                        break;
                    default:
                        break;
                }
            }
            // isYCompare false sorts by TheoryX first; true sorts by TheoryY first. SortTypeEnum.Asc
            // keeps ascending order, and any other value reverses it. So FrontLeft runs by
            // descending X and FrontRight by ascending X.
            cryFrontLefts.Sort(new ElectrodeCheckResultComparer(false, SortTypeEnum.Desc));
            cryFrontRights.Sort(new ElectrodeCheckResultComparer(false, SortTypeEnum.Asc));
            cryBackLefts.Sort(new ElectrodeCheckResultComparer(false, SortTypeEnum.Desc));
            cryBackRights.Sort(new ElectrodeCheckResultComparer(false, SortTypeEnum.Asc));
            crxLeftFronts.Sort(new ElectrodeCheckResultComparer(true, SortTypeEnum.Desc));
            crxLeftBacks.Sort(new ElectrodeCheckResultComparer(true, SortTypeEnum.Asc));
            crxRightFronts.Sort(new ElectrodeCheckResultComparer(true, SortTypeEnum.Desc));
            crxRightBacks.Sort(new ElectrodeCheckResultComparer(true, SortTypeEnum.Asc));
            // When the two groups on one side differ by more than 3, half the difference (integer
            // division) moves from the larger group to the other and is relabelled. For example,
            // FrontLeft 9 and FrontRight 2 differ by 7, so 3 move, leaving 6 and 5.
            imbalance = Math.Abs(cryFrontLefts.Count - cryFrontRights.Count);
            if (imbalance > 3)
            {
                imbalance = imbalance / 2;
                if (cryFrontLefts.Count > cryFrontRights.Count)
                {
                    for (int i = 0; i < imbalance; i++)
                    {
                        ElectrodeCheckResult item = cryFrontLefts[i];
                        item.CheckResultDirection = CheckResultDirectionEnum.FrontRight;
                        cryFrontRights.Add(item);
                        cryFrontLefts.Remove(item);
                    }
                }
                else
                {
                    for (int i = 0; i < imbalance; i++)
                    {
                        ElectrodeCheckResult item = cryFrontRights[i];
                        item.CheckResultDirection = CheckResultDirectionEnum.FrontLeft;
                        cryFrontLefts.Add(item);
                        cryFrontRights.Remove(item);
                    }
                }
            }
            // The same rebalancing for the back pair, and then, below, for the left pair and the
            // right pair.
            imbalance = Math.Abs(cryBackLefts.Count - cryBackRights.Count);
            if (imbalance > 3)
            {
                imbalance = imbalance / 2;
                if (cryBackLefts.Count > cryBackRights.Count)
                {
                    for (int i = 0; i < imbalance; i++)
                    {
                        ElectrodeCheckResult item = cryBackLefts[i];
                        item.CheckResultDirection = CheckResultDirectionEnum.BackRight;
                        cryBackRights.Add(item);
                        cryBackLefts.Remove(item);
                    }
                }
                else
                {
                    for (int i = 0; i < imbalance; i++)
                    {
                        ElectrodeCheckResult item = cryBackRights[i];
                        item.CheckResultDirection = CheckResultDirectionEnum.BackLeft;
                        cryBackLefts.Add(item);
                        cryBackRights.Remove(item);
                    }
                }
            }
            imbalance = Math.Abs(crxLeftFronts.Count - crxLeftBacks.Count);
            if (imbalance > 3)
            {
                imbalance = imbalance / 2;
                if (crxLeftFronts.Count > crxLeftBacks.Count)
                {
                    for (int i = 0; i < imbalance; i++)
                    {
                        ElectrodeCheckResult item = crxLeftFronts[i];
                        item.CheckResultDirection = CheckResultDirectionEnum.LeftBack;
                        crxLeftBacks.Add(item);
                        crxLeftFronts.Remove(item);
                    }
                }
                else
                {
                    for (int i = 0; i < imbalance; i++)
                    {
                        ElectrodeCheckResult item = crxLeftBacks[i];
                        item.CheckResultDirection = CheckResultDirectionEnum.LeftFront;
                        crxLeftFronts.Add(item);
                        crxLeftBacks.Remove(item);
                    }
                }
            }
            imbalance = Math.Abs(crxRightFronts.Count - crxRightBacks.Count);
            if (imbalance > 3)
            {
                imbalance = imbalance / 2;
                if (crxRightFronts.Count > crxRightBacks.Count)
                {
                    for (int i = 0; i < imbalance; i++)
                    {
                        ElectrodeCheckResult item = crxRightFronts[i];
                        item.CheckResultDirection = CheckResultDirectionEnum.RightBack;
                        crxRightBacks.Add(item);
                        crxRightFronts.Remove(item);
                    }
                }
                else
                {
                    for (int i = 0; i < imbalance; i++)
                    {
                        ElectrodeCheckResult item = crxRightBacks[i];
                        item.CheckResultDirection = CheckResultDirectionEnum.RightFront;
                        crxRightFronts.Add(item);
                        crxRightBacks.Remove(item);
                    }
                }
            }
            // Moved items were appended at the end, so every group is sorted again to restore its
            // order.
            cryFrontLefts.Sort(new ElectrodeCheckResultComparer(false, SortTypeEnum.Desc));
            cryFrontRights.Sort(new ElectrodeCheckResultComparer(false, SortTypeEnum.Asc));
            cryBackLefts.Sort(new ElectrodeCheckResultComparer(false, SortTypeEnum.Desc));
            cryBackRights.Sort(new ElectrodeCheckResultComparer(false, SortTypeEnum.Asc));
            crxLeftFronts.Sort(new ElectrodeCheckResultComparer(true, SortTypeEnum.Desc));
            crxLeftBacks.Sort(new ElectrodeCheckResultComparer(true, SortTypeEnum.Asc));
            crxRightFronts.Sort(new ElectrodeCheckResultComparer(true, SortTypeEnum.Desc));
            crxRightBacks.Sort(new ElectrodeCheckResultComparer(true, SortTypeEnum.Asc));
        }
        /// <summary>
        /// Chooses the side for one point and writes it into cr. The quadrant comes from the
        /// point's view position against the view centre; since ViewScale is positive, this reduces
        /// to the signs of TheoryX and TheoryY. X = 0 counts as right and Y = 0 as front. Within
        /// the quadrant, |X / LWScale| larger than |Y| sends the point to a side column, otherwise
        /// to a top/bottom row.
        /// </summary>
        CheckResultDirectionEnum SortResultIsYxis(ElectrodeCheckResult cr)
        {
            //因测量点的X、Y坐标未经过倾斜的计算
            //是否Y值大于X值，大于计算需要备注的点时需要交换X和Y，这是为了将不倾斜时的X轴方向的点布局在顶视图周边，否则布局在左右侧面
            //准备根据X和Y的布局的点位
            if (YAxisIsBig)
            {
                // Changes the item itself, so the swapped coordinates stay on cr after this call.
                decimal temp = cr.TheoryX;
                cr.TheoryX = -cr.TheoryY;
                cr.TheoryY = temp;
            }

            Point3d pp = ValvaNia.Utils.CalcTools.GetAbsPoint3d(new double[] { (double)cr.TheoryX, (double)cr.TheoryY, (double)cr.TheoryZ });
            //由大到小顺序
            var XN10Point3d = ViewCenterPoint[0] + (double)cr.TheoryX * ViewScale;
            var XN9Point3d = ViewCenterPoint[1] + (double)cr.TheoryY * ViewScale;
            double OffsetY = (double)cr.TheoryX / LWScale;
            double offsetX = (double)cr.TheoryY;
            if (XN10Point3d < ViewCenterPoint[0] && XN9Point3d <= ViewCenterPoint[1])
            {
                // With LWScale 2.375, the point (-20, -5) gives 8.42 > 5, so LeftFront; the point
                // (-10, -5) gives 4.21 < 5, so FrontLeft.
                if (Math.Abs(OffsetY) > Math.Abs(offsetX))      //根据坐标比例判断是放在X方向还是放在Y方向
                {
                    cr.CheckResultDirection = CheckResultDirectionEnum.LeftFront;
                    return CheckResultDirectionEnum.LeftFront;
                }
                else
                {
                    cr.CheckResultDirection = CheckResultDirectionEnum.FrontLeft;
                    return CheckResultDirectionEnum.FrontLeft;
                }
            }

            if (XN10Point3d < ViewCenterPoint[0] && XN9Point3d > ViewCenterPoint[1])
            {
                if (Math.Abs(OffsetY) > Math.Abs(offsetX))
                {
                    cr.CheckResultDirection = CheckResultDirectionEnum.LeftBack;
                    return CheckResultDirectionEnum.LeftBack;
                }
                else
                {
                    cr.CheckResultDirection = CheckResultDirectionEnum.BackLeft;
                    return CheckResultDirectionEnum.BackLeft;
                }
            }
            if (XN10Point3d >= ViewCenterPoint[0] && XN9Point3d > ViewCenterPoint[1])
            {
                if (Math.Abs(OffsetY) > Math.Abs(offsetX))
                {
                    cr.CheckResultDirection = CheckResultDirectionEnum.RightBack;
                    return CheckResultDirectionEnum.RightBack;
                }
                else
                {
                    cr.CheckResultDirection = CheckResultDirectionEnum.BackRight;
                    return CheckResultDirectionEnum.BackRight;
                }
            }
            // Only the lower-right quadrant (X at or right of centre, Y at or below it) reaches
            // this point.
            if (Math.Abs(OffsetY) > Math.Abs(offsetX))
            {
                cr.CheckResultDirection = CheckResultDirectionEnum.RightFront;
                return CheckResultDirectionEnum.RightFront;
            }
            else
            {
                cr.CheckResultDirection = CheckResultDirectionEnum.FrontRight;
                return CheckResultDirectionEnum.FrontRight;
            }
        }
        /// <summary>
        /// Orders by one theoretical coordinate and breaks ties with the other. Under Asc a null
        /// sorts first; Desc negates the whole result, so nulls then sort last.
        /// </summary>
        public class ElectrodeCheckResultComparer : IComparer<ElectrodeCheckResult>
        {
            public ElectrodeCheckResultComparer() { }
            /// <summary>
            /// 为了避免相同X，相同Y，或者多个在同一个位置会覆盖，所以以某一方向大的优先
            /// 同一方向相同时，以另一方向大的优先，为了减少线条数量
            /// </summary>
            /// <param name="isYCompare">是否Y的排序比较，否则X排序比较</param>
            /// <param name="sortType">排序顺序</param>
            public ElectrodeCheckResultComparer(bool isYCompare, SortTypeEnum sortType)
            {
                _isYCompare = isYCompare;
                _sortType = sortType;
            }
            private bool _isYCompare = false;
            private SortTypeEnum _sortType = SortTypeEnum.Asc;

            public int Compare(ElectrodeCheckResult x, ElectrodeCheckResult y)
            {
                int result = 0;
                // Reference equality, so the same object, or two nulls, compare equal at once.
                if (x == y)
                {
                    return 0;
                }
                if (x == null)
                {
                    result = -1;
                }
                else if (y == null)
                {
                    result = 1;
                }
                else
                {
                    if (_isYCompare == false)
                    {
                        result = x.TheoryX.CompareTo(y.TheoryX);
                        if (result == 0)
                            result = x.TheoryY.CompareTo(y.TheoryY);
                    }
                    else
                    {
                        result = x.TheoryY.CompareTo(y.TheoryY);
                        if (result == 0)
                            result = x.TheoryX.CompareTo(y.TheoryX);
                    }
                }
                // Desc reverses the combined primary-and-tie-break result, not only the primary
                // key.
                return _sortType == SortTypeEnum.Asc ? result : -result;
            }
        }
        #endregion
        #region 设置图纸上的信息
        /// <summary>
        /// Builds one leader note per result on the page. IDs 901–904 show the actual X, 905–908
        /// the actual Y and 909–912 "Datum:" with the actual Z, each through CalcBasePointNotes.
        /// Any other integer ID, including ones above 912, goes to CalcPointNotes.
        /// </summary>
        void CalcLeaderNotes(SheetData sheetData)
        {
            // Starts the bubble spacing maps empty for this page.
            XYD.Clear();
            YXD.Clear();
            foreach (var item in sheetData.PageCheckResult)
            {
                int i = 0;
                if (item.PointId.ToUpper().Contains("PZ") || !int.TryParse(item.PointId, out i))
                {
                    continue;
                }
                if (i >= 901 && i <= 904)
                {//X轴
                    // The last two arguments are the horizontal and vertical text offsets that
                    // CalcBasePointNotes applies away from the view centre.
                    sheetData.LeaderNotes.Add(CalcBasePointNotes(item, item.ActualX.ToString("f3"), 25, 4));
                }
                else if (i >= 905 && i <= 908)
                {//Y轴
                    sheetData.LeaderNotes.Add(CalcBasePointNotes(item, item.ActualY.ToString("f3"), 30, 16));
                }
                else if (i >= 909 && i <= 912)
                {//基准面
                    sheetData.LeaderNotes.Add(CalcBasePointNotes(item, $"Datum:{item.ActualZ.ToString("f3")}", 20, 10));
                }
                else
                {
                    sheetData.LeaderNotes.Add(CalcPointNotes(item));
                }
            }
        }
        /// <summary>
        /// Places a datum note beside its own position on the top view. The WCS origin is set to
        /// match the point's fixture flag before GetAbsPoint3d converts the theoretical coordinates
        /// to the arrow point. The text is then shifted outward by the offsets according to the
        /// quadrant.
        /// </summary>
        LeaderNoteObject CalcBasePointNotes(ElectrodeCheckResult cr, string value, double offsetX, double offsetY)
        {
            if (cr.IsWithoutFixture)
            {
                Session.GetSession().Parts.Work.WCS.Origin = NoFixtureOrigin;
            }
            else
            {
                Session.GetSession().Parts.Work.WCS.Origin = OriginPoint;
            }
            //判断测量点的箭头点坐标、测量点等距显示的坐标、备注引线 
            Point3d pp = ValvaNia.Utils.CalcTools.GetAbsPoint3d(new double[] { (double)cr.TheoryX, (double)cr.TheoryY, (double)cr.TheoryZ });
            //由大到小顺序
            var XN10Point3d = ViewCenterPoint[0] + (double)cr.TheoryX * ViewScale;
            var XN9Point3d = ViewCenterPoint[1] + (double)cr.TheoryY * ViewScale;
            // Only the exact string "NG" counts as a failure; any other value gets the normal
            // colour.
            bool isNG = cr.Result == "NG";
            LeaderNoteObject eo = new LeaderNoteObject();
            eo.LineArrowStyle = LineArrowStyleConfig;
            eo.Id = cr.PointId;
            eo.LabelText = value;
            Point point = Session.GetSession().Parts.Work.Points.CreatePoint(pp);//这里的点没有具体含义，而是包含点位箭头坐标，测点坐标，用于制作备注信息
            eo.ClassObject = point;
            eo.ArrowsPoint = pp;
            eo.ColorId = isNG ? 186 : 211;
            // Worked case: centre (150, 100), ViewScale 0.5, TheoryX -40, TheoryY 10 give (130,
            // 105), the upper-left quadrant. With offsets 25 and 4 the text lands at (105, 109) on
            // the left side.
            if (XN10Point3d < ViewCenterPoint[0] && XN9Point3d <= ViewCenterPoint[1])
            {
                //left
                eo.LocationType = LeaderNoteBase.LeaderSide.Left;
                eo.TextPoint = new Point3d(XN10Point3d - offsetX, XN9Point3d - offsetY, 0);
            }
            else if (XN10Point3d < ViewCenterPoint[0] && XN9Point3d > ViewCenterPoint[1])
            {
                //left
                eo.LocationType = LeaderNoteBase.LeaderSide.Left;
                eo.TextPoint = new Point3d(XN10Point3d - offsetX, XN9Point3d + offsetY, 0);
            }
            else if (XN10Point3d >= ViewCenterPoint[0] && XN9Point3d > ViewCenterPoint[1])
            {
                //right
                eo.LocationType = LeaderNoteBase.LeaderSide.Right;
                eo.TextPoint = new Point3d(XN10Point3d + offsetX, XN9Point3d + offsetY, 0);
            }
            else
            {
                //right
                eo.LocationType = LeaderNoteBase.LeaderSide.Right;
                eo.TextPoint = new Point3d(XN10Point3d + offsetX, XN9Point3d - offsetY, 0);
            }
            return eo;
        }
        /// <summary>
        /// Builds a note for a regular point. The arrow goes to the point itself, but the text goes
        /// to a fixed anchor for the point's side, and GetX or GetY then spreads the anchors apart.
        /// The label is ActualGap with three decimals, prefixed by Direction when
        /// IsDisplayDirectionOfTheMeasurementPoint is set.
        /// </summary>
        LeaderNoteObject CalcPointNotes(ElectrodeCheckResult cr)
        {
            // Regular points are always converted relative to BaseOriginPoint, whatever their
            // fixture flag.
            Session.GetSession().Parts.Work.WCS.Origin = BaseOriginPoint;
            //判断测量点的箭头点坐标、测量点等距显示的坐标、备注引线 
            Point3d pp = ValvaNia.Utils.CalcTools.GetAbsPoint3d(new double[] { (double)cr.TheoryX, (double)cr.TheoryY, (double)cr.TheoryZ });
            //由大到小顺序
            var XN10Point3d = ViewCenterPoint[0] + (double)cr.TheoryX * ViewScale;
            var XN9Point3d = ViewCenterPoint[1] + (double)cr.TheoryX * ViewScale;
            bool isNG = cr.Result == "NG";
            string measurementResult = $"{cr.ActualGap.ToString("f3")}";
            if (ResultConfig.IsDisplayDirectionOfTheMeasurementPoint)
            {
                measurementResult = $"{cr.Direction}:{cr.ActualGap.ToString("f3")}";
            }
            LeaderNoteObject eo = new LeaderNoteObject();
            eo.LineArrowStyle = LineArrowStyleConfig;
            //点位的Id，导出的时候根据Id解析，这个用来查找点位在DrawingSheet中的备注注释
            eo.Id = cr.PointId;
            eo.LabelText = measurementResult;
            Point point = Session.GetSession().Parts.Work.Points.CreatePoint(pp);//这里的点没有具体含义，而是包含点位箭头坐标，测点坐标，用于制作备注信息
            eo.ClassObject = point;
            eo.ArrowsPoint = pp;
            // NG notes always use one fixed colour and are never hidden. The others use the
            // style's text colour when the form's flag is set, otherwise a default colour, and are
            // hidden when OnlyEleResultShowNG is true.
            if (isNG)
            {
                eo.ColorId = 186;
            }
            else
            {
                if (BatchCheckPointResultForm.IsTextColorModified)
                {
                    eo.ColorId = LineArrowStyleConfig.TextColorId;
                }
                else
                {
                    eo.ColorId = 211;
                }
                eo.Hide = OnlyEleResultShowNG;
            }
            double x, XN9;
            // Front and back rows start below and above the centre and step 6 toward it once a row
            // is full. Left and right columns start at ±130 and step 20 toward it. The small
            // fractions make each side's anchor distinct, so, for example, FrontLeft (-65.01) and
            // FrontRight (-65.02) fill separate lists in YXD.
            switch (cr.CheckResultDirection)
            {
                case CheckResultDirectionEnum.FrontLeft:
                    x = -12;
                    XN9 = -65.01;
                    x = GetX(x, ref XN9, 6);
                    eo.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case CheckResultDirectionEnum.FrontRight:
                    x = 12;
                    XN9 = -65.02;
                    x = GetX(x, ref XN9, 6);
                    eo.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                case CheckResultDirectionEnum.BackLeft:
                    x = -12;
                    XN9 = 70.03;
                    x = GetX(x, ref XN9, -6);
                    eo.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case CheckResultDirectionEnum.BackRight:
                    x = 12;
                    XN9 = 70.04;
                    x = GetX(x, ref XN9, -6);
                    eo.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                case CheckResultDirectionEnum.LeftFront:
                    x = -130.01;
                    XN9 = -5;
                    XN9 = GetY(ref x, XN9, 20);
                    eo.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case CheckResultDirectionEnum.LeftBack:
                    x = -130.02;
                    XN9 = 5;
                    XN9 = GetY(ref x, XN9, 20);
                    eo.LocationType = LeaderNoteBase.LeaderSide.Left;
                    break;
                case CheckResultDirectionEnum.RightFront:
                    x = 130.03;
                    XN9 = -5;
                    XN9 = GetY(ref x, XN9, -20);
                    eo.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                case CheckResultDirectionEnum.RightBack:
                    x = 130.04;
                    XN9 = 5;
                    XN9 = GetY(ref x, XN9, -20);
                    eo.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
                // A point without a known side is labelled at the view centre.
                default:
                    x = 0;
                    XN9 = 0;
                    eo.LocationType = LeaderNoteBase.LeaderSide.Right;
                    break;
            }
            // Anchors are offsets from the view centre, so the notes follow MainViewArea when it
            // moves.
            eo.TextPoint = new Point3d(ViewCenterPoint[0] + x, ViewCenterPoint[1] + XN9, 0);
            return eo;
        }
        /// <summary>
        /// Returns an x on row y that keeps one BubbleSize away from the bubbles already there. One
        /// pass over the row shifts r away from each bubble within buk: rightward when r is right
        /// of it, or equal with x positive, otherwise leftward. For example, with row [-12] and x =
        /// -12, r becomes -22; with [-12, -22] it becomes -32. A full row moves y by Offset and
        /// recurses, and y is passed by ref so the caller gets the new row.
        /// </summary>
        double GetX(double x, ref double y, double Offset)
        {
            double r = x;
            //理论可以设置多少个气泡不相互覆盖
            double buk = LineArrowStyleConfig.BubbleSize;
            // Row capacity is half the page width in bubbles, minus one; a width of 420 with
            // BubbleSize 10 gives 21 - 1 = 20.
            int MaxXN10 = (int)(ResultConfig.PageSize.Width / 2 / buk) - 1;
            if (!YXD.ContainsKey(y))
            {
                YXD.Add(y, new List<double>());
            }
            var Xs = YXD[y];
            foreach (var item in Xs)
            {
                //当前生成的Y等于已存在点的Y
                if (Math.Abs(r - item) < buk)
                {
                    if (r - item > 0 || (r - item == 0 && x > 0))
                    {
                        r += buk;
                    }
                    else if (r - item <= 0)
                    {
                        r -= buk;
                    }
                }
            }
            if (Xs.Count >= MaxXN10)
            {
                y = y + Offset;
                r = GetX(x, ref y, Offset);
            }
            if (!Xs.Contains(r))
            {
                Xs.Add(r);
            }
            return r;
        }
        /// <summary>
        /// The column counterpart of GetX: x keys a column in XYD and y is spread in steps of 7.
        /// For example, column [5] and y = 5 give 12, while [-5] and y = -5 give -12. A column with
        /// more than 6 entries moves x by Offset through ref and recurses.
        /// </summary>
        double GetY(ref double x, double y, double Offset)
        {
            double r = y;
            //理论可以设置多少个气泡不相互覆盖
            double buk = 7;
            if (!XYD.ContainsKey(x))
            {
                XYD.Add(x, new List<double>());
            }
            var Ys = XYD[x];
            foreach (var item in Ys)
            {
                //当前生成的Y等于已存在点的Y
                if (Math.Abs(r - item) < buk)
                {
                    if (r - item > 0 || (r - item == 0 && y > 0))
                    {
                        r += buk;
                    }
                    else if (r - item <= 0)
                    {
                        r -= buk;
                    }
                }
            }
            if (Ys.Count > 6)
            {
                x = x + Offset;
                r = GetY(ref x, y, Offset);
            }
            if (!Ys.Contains(r))
            {
                Ys.Add(r);
            }
            return r;
        }
        #endregion
        /// <summary>
        /// Gives each page's main view a name and saves one modeling view per distinct type and
        /// matrix. Pages whose type and matrix match an earlier page reuse its name, for example
        /// PartTopView1. A saved view with the same name is deleted first. It is skipped when it is
        /// the current work view or when deletion throws, which also shows a warning.
        /// </summary>
        void CreateModelingViews()
        {
            UFSession theUfSession = UFSession.GetUFSession();
            List<ViewData> viewData = new List<ViewData>();
            foreach (var sheetd in Sheetds)
            {
                int i = 1;
                var hasOpened = sheetd.MainView;
                //之前摆放视图时覆盖视图检查，是否有之前摆放过一样的视图，顺便为视图统一命名，一种方向使用一个视图，注意它们是坐标系同名，非模型命名
                var lastOpened = viewData.Where(lv => lv.ViewType == hasOpened.ViewType).FirstOrDefault();
                // Every page's view comes from InitView with the same type and Mat3x3, so pages
                // after the first normally take the first page's name.
                if (lastOpened != null && lastOpened.ViewMatrix.Equals(hasOpened.ViewMatrix))
                {
                    hasOpened.ViewName = lastOpened.ViewName;
                }
                else
                {
                    hasOpened.ViewName = hasOpened.ViewType.ToString() + i;
                    viewData.Add(hasOpened);
                    i++;
                }
            }
            //删除同名的已有视图后重新命名保存
            var keys = ElePart.Views.GetCustomViews();
            Point3d rSp = new Point3d(0, 0, 0);
            NXOpen.Tag vTag = default;
            foreach (var item in viewData)
            {
                int strKeyIndex = Array.IndexOf(keys, item.ViewName);
                if (strKeyIndex != -1)//已有同名视图先删除
                {
                    theUfSession.View.AskTagOfViewName(item.ViewName, out vTag);
                    theUfSession.View.AskWorkView(out var workView);
                    // The current work view is never deleted; that name is skipped and no view is
                    // saved for it.
                    if (workView != vTag)
                    {
                        try
                        {
                            theUfSession.View.Delete(vTag);
                        }
                        catch (NXOpen.NXException ex)
                        {
                            string warning = CreateElectrodeBaseRes.ViewDeleteFailedSkip;
                            MessageBox.Show(warning, CreateElectrodeBaseRes.ViewCleanupReminder, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            continue;
                            //删除现有的视图,如果尺寸被此视图关联，则无法删除时。then 必须加载此类型视图，否则方法无法返回
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                //创建视图
                NXOpen.ModelingView modelingWorkView = Session.GetSession().Parts.Work.ModelingViews.WorkView;
                // Turns the work view to the page's matrix before saving it under the chosen name.
                modelingWorkView.SetRotationTranslationScale(item.ViewMatrix, rSp, 0.1);
                Session.GetSession().Parts.Work.Views.SaveAsPreservingCase(modelingWorkView, item.ViewName, true, true);
            }
            // Hands the work view back through the state that checkPart recorded, after the work
            // view was reoriented to save each view.
            checkPart.OriginalPartState.ToOrigianWorkView();
        }
        //算每个图的一些参数
        #region 计算每个页面
        public ElectordeCheckPointPart checkPart { get; set; }
        /// <summary>
        /// Each page gets its own ViewData with the same type, matrix, box, scale and centre; layer
        /// 1 is its only open layer.
        /// </summary>
        ViewData InitView()
        {
            ViewData viewData = new ViewData();
            viewData.ViewType = Entity.ViewTypeEnum.PartTopView;
            viewData.ViewMatrix = Mat3x3; viewData.Detailed = BoxData;
            viewData.Scale = ViewScale;
            viewData.ViewCenterPoint = ViewCenterPoint;
            viewData.NxShadingRenderingStyle = ResultConfig.NxShadingRenderingStyle;
            viewData.OpenLayers.Add(1);
            return viewData;
        }
        #region 计算页面比例
        /// <summary>
        /// 计算顶视图的比例
        /// </summary>
        /// <param name="box"></param>
        /// <returns></returns>
        double CalcTopViewScale(DetailedBox box)
        {
            //根据真实的点位范围判断上下左右的点位哪个方向是优先的
            double width = box.WcsWidth;
            // The box is measured after any rotation, so length is normally the longer side here.
            double length = box.WcsLength;
            //判断摆正之后，模型最长的边是上下还是左右这是为了判断测点优先分布的位置，左右应优先分布在，模型上下测
            if (width > length)
            {
                isHorizontal = false;
            }
            else
            {
                isHorizontal = true;
            }
            //比例 =  图框的高度/模型高度  图框的长度/模型长度 获取最小的那个边
            double scaleHeigth = ResultConfig.MainViewArea.Height / width;
            double scaleWidth = ResultConfig.MainViewArea.Width / length;
            return Math.Min(scaleHeigth, scaleWidth);
        }
        /// <summary>
        /// 计算顶视图区域及其中心点
        /// </summary>
        void CalcViewRectangle()
        {
            TopView = ResultConfig.MainViewArea;
            // The centre is the rectangle's middle; X 10, Y 20, width 200 and height 120 give
            // (110, 80).
            ViewCenterPoint = new double[] { TopView.X + TopView.Width / 2, TopView.Y + TopView.Height / 2 };
        }

        #endregion
        #endregion
        #region 临时数据
        /// <summary>
        /// YXD maps a row's y to the x values taken in it (GetX), and XYD maps a column's x to its
        /// y values (GetY). The double keys are matched exactly, so each anchor must be given as
        /// the same literal value every time.
        /// </summary>
        Dictionary<double, List<double>> YXD;
        Dictionary<double, List<double>> XYD;
        private RectangleF TopView;
        /// <summary>
        /// 出图的比例
        /// </summary>
        double ViewScale { get; set; }
        /// <summary>
        /// Set in CalcViewData from the box after rotation; read only by SortResultIsYxis.
        /// </summary>
        double LWScale { get; set; }
        /// <summary>
        /// Two values, X then Y, of the middle of MainViewArea, from CalcViewRectangle.
        /// </summary>
        double[] ViewCenterPoint { get; set; }
        #endregion
        #region 模板对象
        /// <summary>
        /// Assigned in the constructor from the default result template.
        /// </summary>
        public MeasurementResultTepmlate ResultConfig { get; set; }
        public LineArrowStyleClass LineArrowStyleConfig { get; set; }
        #endregion
        #region 结果数据类
        /// <summary>
        /// 单页图纸的数据
        /// </summary>
        public class SheetData
        {
            public string SheetName { get; set; }
            /// <summary>
            /// 页码
            /// </summary>
            public int PageNumber { get; set; }
            /// <summary>
            /// Page 1 also carries all datum points ahead of its share of regular points.
            /// </summary>
            public List<ElectrodeCheckResult> PageCheckResult { get; set; }
            /// <summary>
            /// 每一页图纸的顶视图信息，左右，侧边都各自
            /// </summary>
            public ViewData MainView { get; set; }
            /// <summary>
            /// 引线
            /// </summary>
            public List<LeaderNoteObject> LeaderNotes { get; set; }
            /// <summary>
            /// Both lists start empty, so CalcViewData can add to them without null checks.
            /// </summary>
            public SheetData()
            {
                PageCheckResult = new List<ElectrodeCheckResult>();
                LeaderNotes = new List<LeaderNoteObject>();
            }
        }
        /// <summary>
        /// 存放引线和左右深度的信息
        /// </summary>
        /// 如果检测点数量超出容纳范围，则续1、2、3页，页数根据最大的上下文或左右方向点数/每页点位显示最大个数，取整数
        /// => 上下、左右、有多少个项目， 页数=Math.Max(上下项目最大点数/7,左右项目最大点数/10)
        public class ViewData
        {
            public Matrix3x3 ViewMatrix { get; set; }
            public Entity.ViewTypeEnum ViewType { get; set; }
            public string ViewName { get; set; }
            /// <summary>
            /// The default is replaced by ViewScale when InitView builds the page's view.
            /// </summary>
            public double Scale { get; set; } = 0.5;
            public double[] ViewCenterPoint { get; set; }
            /// <summary>
            /// 减轻模型包围盒
            /// </summary>
            public DetailedBox Detailed { get; set; }
            /// <summary>
            /// 不能成标清除的对象，统一集合进行清除
            /// </summary>
            public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();
            /// <summary>
            /// 不可见的对象设置为可见的，备注、标注
            /// </summary>
            public List<int> OpenLayers { get; set; } = new List<int>();
            public List<DimensionObject> DimensionObjects { get; set; } = new List<DimensionObject>();
            public List<LeaderNoteObject> LeaderNoteObjects { get; set; } = new List<LeaderNoteObject>();
            public CoordinateObject CoordinatePoint { get; set; }
            public bool HiddenlineFont { get; set; } = false;
            public NxShadingRenderingStyleOption NxShadingRenderingStyle { get; set; } = NxShadingRenderingStyleOption.FullyShaded;
            public BaseView CreatedNewView { get; set; }
        }
        #endregion

    }
}
