/*
 * Builds the drawing data for electrode sheets in NX: it gathers sheets from the subclass, sets
 * multi-body sheets apart, measures the workpiece, works out each electrode's clamping direction,
 * end and start points and bounding boxes, and then lays out part and electrode views with their
 * dimensions, leader notes and an EDM list split into pages. The display part's WCS is shared
 * state that nearly every step changes. A step sets the WCS to the sheet's part, electrode or view
 * matrix before it reads WCS box values, and most steps set it back to the part matrix afterwards,
 * so the order of calls matters. CalculateView drives the main sequence (workpiece box, remark,
 * InitAllElectrodes, InitSheetData, InitView per sheet, ClacAsmSheet). Initrial or
 * InitAllContactSurface must have filled Sheets and the workpiece objects before it runs.
 * Subclasses supply how sheets, electrodes and workpiece objects are found.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.ElectrodeBase;
using ValvaNia.Utils;
using ValvaNia.Utils.Compare;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using Point = NXOpen.Point;

namespace ValvaNia.ElectrodeDrawing
{

    /// <summary>
    /// 电极图参数类
    /// </summary>
    public abstract class ElectrodeDrawingData
    {
        /// <summary>
        /// Electrode object types; the constructor fills it with the general, alien, multi-body and
        /// rough-and-fine types, and it is protected so subclasses can read it.
        /// </summary>
        protected List<ObjectTypeEnum> ElectrodeEnums;

        /// <summary>
        /// Components hidden in every part view (top, front, side, isometric). Nothing in this
        /// class assigns it, so it must be set before InitView; List.AddRange throws on a null
        /// argument.
        /// </summary>
        public List<NXObject> HideParts;

        /// <summary>
        /// 获取电极页数据
        /// </summary>
        public abstract List<SheetData> GetElectrodeSheets();

        /// <summary>
        /// 初始化电极
        /// </summary>
        protected abstract void InitElectrodes(SheetData sheet);

        /// <summary>
        /// 获取工件对象
        /// </summary>
        public abstract bool GetPartsObjects();

        /// <summary>
        /// 手动选择工件对象
        /// </summary>
        public abstract bool ManualSelectPartsObjects();

        /// <summary>
        /// 手动选择电极对象
        /// </summary>
        public abstract bool ManualSelectElectrodesObjects();

        /// <summary>
        /// NX 工作部件
        /// </summary>
        public Part DisplayPart { get; set; }

        /// <summary>
        /// Owning collection that receives warnings, the accepted multi-body sheets, the original
        /// WCS, the drawing flags and the mold information. It is dereferenced by ChcekMultiBody,
        /// CalculateView, InitSheetName, GetWorkpieceName and ClacAsmSheet, so it must be assigned
        /// before any of them runs.
        /// </summary>
        public MultiElectrodeDrawingData ParentData { get; set; }

        /// <summary>
        /// 电极图配置
        /// </summary>
        public ElectrodeDrawingConfig DrawingConfig { get; set; }

        /// <summary>
        /// 电极清单列表数据
        /// </summary>
        public List<EDMListSheetData> AsmListSheets { get; set; }

        /// <summary>
        /// 电极页数据列表
        /// </summary>
        public List<SheetData> Sheets { get; set; }
        /// <summary>
        /// 工件注释
        /// </summary>
        public WorkpieceSettingRemarkData WorkpieceRemarkData { get; set; }

        /// <summary>
        /// 工件数据
        /// </summary>
        public WorkpieceData Workpiece { get; set; }

        /// <summary>
        /// 工件坐标轴数据
        /// </summary>
        public Point3d PartPoint { get; set; }

        /// <summary>
        /// 工件坐标角度数据
        /// </summary>
        public Matrix3x3 PartM3x3 { get; set; }

        /// <summary>
        ///  选中的坐标系名称
        /// </summary>
        public string SelectedCoordinateName { get; set; }

        /// <summary>
        /// 工件坐标系名称
        /// </summary>
        public string WcsName { get; set; } = "WCS";

        /// <summary>
        /// 参考点
        /// </summary>
        public double[] ZDatumPoint { get; set; }


        /// <summary>
        /// 需要删除的对象
        /// </summary>
        public List<DisplayableObject> EraseObjects { get; set; } = new List<DisplayableObject>();

        /// <summary>
        /// 所有电极用的点
        /// </summary>
        public List<Tag> AllElectrodePointTags { get; set; } = new List<Tag>();


        /// <summary>
        /// NX 会话接口
        /// </summary>
        protected UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// Captures the display part and its WCS as they are at construction, so the WCS active at
        /// that moment becomes the part coordinate system used by CalcWorkpieceBox. It also
        /// restores the X/Y/Z remark settings that CalculateView last saved as part attributes.
        /// </summary>
        public ElectrodeDrawingData()
        {
            WorkpieceRemarkData = new WorkpieceSettingRemarkData();
            // The workpiece receives this instance so it can reach back to the drawing data.
            Workpiece = new WorkpieceData(this);
            ElectrodeEnums = new List<ObjectTypeEnum>();
            Sheets = new List<SheetData>();
            AsmListSheets = new List<EDMListSheetData>();
            // Exactly these four electrode object types are registered. Whether subclasses read
            // ElectrodeEnums in another way is up to them.
            ElectrodeEnums.Add(ObjectTypeEnum.GeneralElectrode);
            ElectrodeEnums.Add(ObjectTypeEnum.AlienElectrode);
            ElectrodeEnums.Add(ObjectTypeEnum.MultiBodiesElectrode);
            ElectrodeEnums.Add(ObjectTypeEnum.RoughAndFineElectrode);

            // All later WCS changes go through this part, so switching the displayed part after
            // construction would not move this reference.
            DisplayPart = Session.GetSession().Parts.Display;
            // PartPoint and PartM3x3 are later used by CalcWorkpieceBox to put the WCS back into
            // the workpiece frame before the workpiece is measured.
            PartPoint = DisplayPart.WCS.CoordinateSystem.Origin;
            PartM3x3 = DisplayPart.WCS.CoordinateSystem.Orientation.Element;
            // Must follow the assignment of PartM3x3, because the name is built from that matrix.
            InitWcsName();
            //加载历史面设置
            var wsxType = PropertyTool.GetAttribute(DisplayPart, "WorkpieceSettingXType");
            var wsyType = PropertyTool.GetAttribute(DisplayPart, "WorkpieceSettingYType");
            var wszType = PropertyTool.GetAttribute(DisplayPart, "WorkpieceSettingZType");
            // Each axis is restored on its own, so a part with only some saved attributes keeps
            // defaults for the rest.
            if (wsxType != null)
            {
                WorkpieceRemarkData.WorkpieceSettingXType = (WorkpieceSettingXYTypeEnum)wsxType;
            }
            if (wsyType != null)
            {
                WorkpieceRemarkData.WorkpieceSettingYType = (WorkpieceSettingXYTypeEnum)wsyType;
            }
            if (wszType != null)
            {
                WorkpieceRemarkData.WorkpieceSettingZType = (WorkpieceSettingZTypeEnum)wszType;
            }
        }
        /// <summary>
        /// 初始化电极图参数
        /// </summary>
        public void Initrial()
        {

            // Sheets comes fresh from the subclass. ChcekMultiBody then moves multi-body sheets
            // out before the workpiece objects and names are fetched by GetSheetParts.
            Sheets = GetElectrodeSheets();

            //检查合并电极
            ChcekMultiBody();
            // A failed selection has already shown a message inside GetSheetParts. Nothing else
            // follows in this method, so the result only ends the call.
            if (!GetSheetParts())
            {
                return;
            }
        }
        /// <summary>
        /// 初始化电极参考平面
        /// </summary>
        public void InitAllContactSurface()
        {

            // Same start as Initrial, but afterwards each accepted multi-body group is added back
            // to Sheets as one combined sheet. Sheets therefore ends with the normal sheets
            // followed by one sheet per multi-body group.
            Sheets = GetElectrodeSheets();
            //检查合并电极
            ChcekMultiBody();
            // The result of GetSheetParts is ignored here, so the multi-body loop below runs even
            // when no workpiece was picked.
            GetSheetParts();
            // MultiBodySheetDatas was just replaced by ChcekMultiBody, so only groups found in
            // this call are added. Each group's ElectrodeNxObjects becomes the object array of a
            // new sheet.
            foreach (var data in ParentData.MultiBodySheetDatas)
            {
                AddMultiBodyElectrode(data.ElectrodeNxObjects.ToArray());
            }
        }

        /// <summary>
        /// 校验工件中心点是否居中
        /// </summary>
        public bool ValidateWorkpieceCenter(string displayName)
        {
            // The box must be computed first, because CheckWorkpieceCenter reads
            // Workpiece.SymmetryPartBox, which CalcWorkpieceBox fills when it is still null.
            CalcWorkpieceBox();
            return CheckWorkpieceCenter(displayName);
        }
        /// <summary>
        /// 检查工件中心是否居中
        /// </summary>
        /// <returns></returns>
        private bool CheckWorkpieceCenter(string displayName)
        {
            // X and Y are checked the same way after rounding to 2 decimals: an axis passes when
            // its min or its max is 0 (the workpiece lies on one side of the origin) or when min
            // plus max is 0 (it is centred). Examples: MinX -50 and MaxX 50 pass; MinX 0 and MaxX
            // 80 pass; MinX -30 and MaxX 50 fail. Both axes must pass to skip the prompt.
            DetailedBox box = Workpiece.SymmetryPartBox;
            if ((Math.Round(box.WcsMinX, 2) == 0 || Math.Round(box.WcsMaxX, 2) == 0 || Math.Round(box.WcsMinX, 2) + Math.Round(box.WcsMaxX, 2) == 0)
                && ((Math.Round(box.WcsMinY, 2) == 0 || Math.Round(box.WcsMaxY, 2) == 0 || Math.Round(box.WcsMinY, 2) + Math.Round(box.WcsMaxY, 2) == 0)))
            {
                return true;
            }
            else
            {
                // The display name is put into the localized warning text that is shown when
                // either axis fails.
                string message = string.Format(ElectrodeDrawingRes.Workpiece_center_is_not_centered_or_unilateral, displayName);
                // Answering Yes accepts the off-centre workpiece anyway. Only No makes the check
                // return false.
                if (PubTools.MessageShow(ToolsRes.Prompt, message, NXOpen.UF.UiMessageDialogType.UF_UI_MESSAGE_QUESTION, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// 添加多体电极
        /// </summary>
        /// <param name="objs"></param>
        /// <returns></returns>
        public SheetData AddMultiBodyElectrode(NXObject[] objs)
        {
            // The array must hold at least one object, or indexing throws. The attribute, the
            // analysis data and the layer all come from the first object and stand for the whole
            // group.
            var firstObject = objs[0];
            var attr = PropertyTool.GetProperty<ElectrodeAttribute>(firstObject);
            var multiBodyElectrodeData = new MultiBodyElectrodeData(firstObject);
            // IsDrawing is set before LoadAnalysisData is called.
            multiBodyElectrodeData.IsDrawing = true;
            multiBodyElectrodeData.LoadAnalysisData();
            // After the analysis data is loaded, the WCS is set back to the origin and matrix kept
            // on ParentData, so later measurements start from that frame.
            DisplayPart.WCS.SetOriginAndMatrix(ParentData.OriginalP3, ParentData.OriginalM3);

            // All objects of the group go into one sheet built from the first object's attribute.
            var sheetData = new SheetData(attr, this);
            sheetData.ElectrodeNxObjects.AddRange(objs);

            // The layer stays 0 when the first object is neither a Body nor a Component.
            int layer = 0;
            if (firstObject is Body)
            {
                layer = (firstObject as Body).Layer;
            }
            else if (firstObject is Component)
            {
                layer = (firstObject as Component).Layer;
            }
            // MainElectrodeLayer decides which layer the views open and which points InitSheetData
            // treats as belonging to a sheet.
            sheetData.MainElectrodeLayer = layer;
            // ExistMultiBody and MultiBodyElectrode mark the sheet as combined. InitSheetName adds
            // a workpiece-position suffix to the names of such sheets.
            sheetData.ExistMultiBody = true;

            sheetData.MultiBodyElectrode = multiBodyElectrodeData;
            // The sheet is appended to Sheets and also returned, so callers can adjust it further.
            Sheets.Add(sheetData);
            return sheetData;
        }
        /// <summary>
        /// 处理合并电极检测
        /// </summary>
        protected void ChcekMultiBody()
        {
            // Only sheets flagged ExistMultiBody are examined. A sheet passes when every entry of
            // its CheckAttributes is of the multi-body or rough-and-fine type; each entry of any
            // other type is counted. An empty CheckAttributes therefore counts 0 and passes.
            List<SheetData> sucessSheets = new List<SheetData>();
            List<SheetData> removeSheets = new List<SheetData>();
            foreach (var item in Sheets)
            {
                if (item.ExistMultiBody)
                {
                    int bladeCount = 0;
                    foreach (ElectrodeAttribute component in item.CheckAttributes)
                    {
                        if (component.Object_Type != ObjectTypeEnum.MultiBodiesElectrode && component.Object_Type != ObjectTypeEnum.RoughAndFineElectrode)
                        {
                            bladeCount++;
                        }
                    }
                    if (bladeCount == 0)
                    {
                        // Accepted sheets are collected for the parent and are not kept in Sheets
                        // as normal sheets.
                        sucessSheets.Add(item);
                    }
                    else
                    {
                        //电极下存在非电极类型的子件集,无法添加或者识别为多体电极
                        ParentData.WaringInformations.Add(string.Format(ElectrodeDrawingRes.Electrodes_without_multi_body_property
                            , item.Attribute.Electorde_ID, bladeCount));
                        removeSheets.Add(item);
                    }

                }
            }
            // The parent's list is replaced, not extended, so only the sheets accepted in this
            // call remain there.
            ParentData.MultiBodySheetDatas = sucessSheets;
            // Removal happens after the scan, because changing a List inside its own foreach
            // throws. Afterwards Sheets holds only sheets without the ExistMultiBody flag.
            foreach (var item in sucessSheets)
            {

                Sheets.Remove(item);
            }
            foreach (var item in removeSheets)
            {
                Sheets.Remove(item);
            }
        }
        /// <summary>
        /// The angles (degrees) the X, Y and Z axes of the matrix make with the absolute X, Y and
        /// Z axes, one array per matrix axis.
        /// </summary>
        protected static void GetScreenAngle(Matrix3x3 matrix, out double[] xAngle, out double[] yAngle, out double[] zAngle)
        {
            // Each output array holds three angles of one matrix axis against absolute X, Y and Z.
            // For an identity matrix xAngle is {0, 90, 90}, yAngle {90, 0, 90} and zAngle {90, 90,
            // 0}.
            double[][] abs = { new double[] { 1, 0, 0 }, new double[] { 0, 1, 0 }, new double[] { 0, 0, 1 } };
            double[] x = { matrix.Xx, matrix.Xy, matrix.Xz };
            double[] y = { matrix.Yx, matrix.Yy, matrix.Yz };
            double[] z = { matrix.Zx, matrix.Zy, matrix.Zz };
            xAngle = abs.Select(a => CalcTools.GetAngle(x, a)).ToArray();
            yAngle = abs.Select(a => CalcTools.GetAngle(y, a)).ToArray();
            zAngle = abs.Select(a => CalcTools.GetAngle(z, a)).ToArray();
        }

        /// <summary>
        /// 初始化写入坐标系名称
        /// </summary>
        public void InitWcsName()
        {
            // Clearing SelectedCoordinateName means sheet names get no coordinate suffix until a
            // caller sets one again after this method.
            SelectedCoordinateName = null;
            Matrix3x3 wcsMatrix = PartM3x3;
            List<string> names = new List<string>();

            // The nine matrix entries are rounded to 7 decimals and joined with commas after the
            // prefix "WCS". The identity matrix gives "WCS1,0,0,0,1,0,0,0,1". Only the orientation
            // is used, so two frames with the same axes but different origins get the same name.
            names.Add(Math.Round(wcsMatrix.Xx, 7).ToString());
            names.Add(Math.Round(wcsMatrix.Xy, 7).ToString());
            names.Add(Math.Round(wcsMatrix.Xz, 7).ToString());
            names.Add(Math.Round(wcsMatrix.Yx, 7).ToString());
            names.Add(Math.Round(wcsMatrix.Yy, 7).ToString());
            names.Add(Math.Round(wcsMatrix.Yz, 7).ToString());
            names.Add(Math.Round(wcsMatrix.Zx, 7).ToString());
            names.Add(Math.Round(wcsMatrix.Zy, 7).ToString());
            names.Add(Math.Round(wcsMatrix.Zz, 7).ToString());
            // ToString follows the current culture, so the decimal separator inside each entry
            // depends on it.
            WcsName = "WCS" + string.Join(",", names);
        }

        /// <summary>
        /// 打开工件用到的图层
        /// </summary>
        public void HideElectrodeLayer()
        {
            // Every layer from 1 to 255 that is neither a workpiece layer nor the current work
            // layer is made inactive; the listed layers keep their status.
            List<int> layers = new List<int>();
            layers.AddRange(Workpiece.PartLayers);
            int layer;
            // The current work layer is added to the kept list because NX does not let the work
            // layer be made inactive.
            ufs.Layer.AskWorkLayer(out layer);
            layers.Add(layer);
            for (int i = 1; i < 256; i++)
            {
                if (layers.Contains(i))
                {

                }
                else ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
            }

        }
        /// <summary>
        /// 消隐电极
        /// </summary>
        public void BlankElectrode()
        {
            // Blanks every object of every sheet still in Sheets. Multi-body sheets moved out by
            // ChcekMultiBody and not added back are left as they are.
            foreach (var item in Sheets)
            {
                foreach (var t in item.ElectrodeNxObjects)
                {
                    ufs.Obj.SetBlankStatus(t.Tag, UFConstants.UF_OBJ_BLANKED);
                }
            }
        }

        /// <summary>
        /// 取反消隐
        /// </summary>
        public void UnBlankElectrode()
        {
            // Undoes BlankElectrode for the same set of objects, so both should run against the
            // same Sheets content.
            foreach (var item in Sheets)
            {
                foreach (var t in item.ElectrodeNxObjects)
                {
                    ufs.Obj.SetBlankStatus(t.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }
            }
        }

        /// <summary>
        /// 计算视图数据
        /// </summary>
        public bool CalculateView()
        {
            // Without a drawing configuration nothing is computed and false is returned before any
            // attribute is written.
            if (DrawingConfig == null)
            {
                return false;
            }
            //记录配置
            PropertyTool.SetAttribute(DisplayPart, "WorkpieceSettingXType", (int)WorkpieceRemarkData.WorkpieceSettingXType);
            PropertyTool.SetAttribute(DisplayPart, "WorkpieceSettingYType", (int)WorkpieceRemarkData.WorkpieceSettingYType);
            PropertyTool.SetAttribute(DisplayPart, "WorkpieceSettingZType", (int)WorkpieceRemarkData.WorkpieceSettingZType);

            // isOk only reports warnings; later steps still run when it is false.
            bool isOk = true;
            // Outside assembly management, an electrode whose main layer is also a workpiece layer
            // adds a warning and makes the result false. The sheet itself is still processed.
            if (ConfigData.Config.ElectrodeManagementType != ElectrodeManagementTypeEnum.Assemble)
            {
                foreach (var item in Sheets)
                {
                    if (Workpiece.PartLayers.Contains(item.MainElectrodeLayer))
                    {
                        isOk = false;
                        ParentData.WaringInformations.Add(item.Attribute.Electorde_ID + ToolsRes.Electrodes_and_workpieces_are_not_allowed_to_be_on_the_same_layer);
                    }
                }
            }
            // Must run before GetWorkpieceRemark, because the remark is derived from
            // Workpiece.SymmetryPartBox.
            CalcWorkpieceBox();
            //获取标记状态
            WorkpieceRemarkData.GetWorkpieceRemark(Workpiece.SymmetryPartBox);

            //初始化所有电极
            InitAllElectrodes();
            //初始化电极信息
            InitSheetData();

            // Page numbers start at 1 and follow the order of Sheets after the drops, so page
            // numbers have no gaps.
            int pageNumber = 1;
            foreach (var item in Sheets)
            {
                //初始化视图布局信息 （初始化一定要在初始化电极数据之后）
                InitView(item);
                item.PageNumber = pageNumber;
                pageNumber++;
            }
            //计算并集电极清单表格数据
            ClacAsmSheet();
            return isOk;
        }
        /// <summary>
        /// Running totals in milliseconds for the two phases of InitAllElectrodes. They are never
        /// reset, so repeated runs keep adding to them.
        /// </summary>
        public long InitElectrodesMs { get; private set; }
        public long InitElectrodeBodyMs { get; private set; }
        /// <summary>
        /// 初始化电极
        /// </summary>
        public void InitAllElectrodes()
        {
            List<SheetData> removeSheets = new List<SheetData>();
            // One stopwatch is restarted around each phase, so InitElectrodes and
            // InitElectrodeBody are timed separately for each sheet.
            Stopwatch sw = new Stopwatch();
            foreach (var sheet in Sheets)
            {
                sw.Restart();
                // The subclass fills the sheet's electrode coordinates and tags here;
                // InitElectrodeBody reads them right after.
                InitElectrodes(sheet);
                sw.Stop();
                InitElectrodesMs += sw.ElapsedMilliseconds;
                sw.Restart();
                //初始化电极实时数据
                bool isOk = InitElectrodeBody(sheet);
                sw.Stop();
                InitElectrodeBodyMs += sw.ElapsedMilliseconds;
                // A sheet is dropped when InitElectrodeBody fails, for example when
                // GetElectrodeBox finds no datum plane. Removal waits until after the loop,
                // because the list cannot change while it is being enumerated.
                if (!isOk)
                {
                    removeSheets.Add(sheet);
                }
            }
            foreach (var sheet in removeSheets)
            {
                Sheets.Remove(sheet);
            }
        }
        /// <summary>
        /// 初始化sheet数据
        /// </summary>
        private void InitSheetData()
        {
            // The order per sheet matters: the view box and name come first, then the part and
            // electrode points, then CreatePoint (which needs every SheetPoint in place), and last
            // the layout data, which reads PartsViewBox and the electrode boxes.
            foreach (var sheet in Sheets)
            {
                //计算电极视图包围盒 （计算电极前初始化）
                InitPartViewBox(sheet);
                //初始化图纸名称（计算电极后）
                InitSheetName(sheet);

                //初始化零件坐标点（画点前初始化）
                InitCalcPartPoint(sheet);
                //初始化电极点尺寸点
                InitCalcElectrodePoint(sheet);
                //创建点
                CreatePoint(sheet);
                //计算电极清单数据
                InitElectrodeDrawData(sheet);
            }
            // Scans every point in the display part after the new points are created. A point
            // counts only if it is modeling-associative or lies on some sheet's main electrode
            // layer. Among those, any point whose tag is not in AllElectrodePointTags goes into
            // EraseObjects, which every view erases.
            Point[] points = DisplayPart.Points.ToArray();
            for (int i = 0; i < points.Length; i++)
            {
                Point point = points[i];
                // FirstOrDefault gives null when no sheet uses the point's layer, which is the
                // case the next check relies on.
                var sheetData = Sheets.Where(s => s.MainElectrodeLayer == point.Layer).FirstOrDefault();

                if (point.Update != SmartObject.UpdateOption.WithinModeling && sheetData == null)
                {
                    continue;
                }
                //非工作图层和添加电极的图层 添加到擦除对像 擦除无用的点
                if (!AllElectrodePointTags.Contains(point.Tag))
                {
                    EraseObjects.Add(point);
                }
            }
        }
        /// <summary>
        /// 初始化视图
        /// </summary>
        /// <param name="sheet"></param>
        private void InitView(SheetData sheet)
        {
            //零件俯视图
            var view = new ViewData(sheet);
            // Part top view: like every part view, it erases the shared EraseObjects plus the
            // sheet's electrode-layer objects, hides HideParts and opens the workpiece layers plus
            // the electrode's main layer.
            view.ElectrodeViewType = ViewTypeEnum.PartTopView;
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];

            view.EraseObjects.AddRange(EraseObjects);
            view.EraseObjects.AddRange(sheet.ElectrodeLayerEraseObjects);

            view.HideComponents.AddRange(HideParts);

            view.OpenLayers.AddRange(Workpiece.PartLayers);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            // Scale and placement come from the part layout built by InitElectrodeDrawData, so
            // that must have run for this sheet.
            view.Scale = sheet.partAreaLayout.GetPartViewScale();
            RectangleF rect = sheet.partAreaLayout.GetElectrodeAndPartPartTopView();
            // The view centre is the middle of the layout rectangle. A rectangle at (10, 20) that
            // is 100 wide and 60 high gives the centre (60, 50, 0).
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            view.CoordinatePoint = new CoordinateObject();
            // The tag is nonzero only after CreatePoint has made the part centre point in
            // InitSheetData.
            view.CoordinatePoint.PointTag = sheet.PartCenterDimPoint.PointTag;


            // The view is added before the layout and Z datum steps run, because they read its
            // centre and scale.
            sheet.Views.Add(view);

            sheet.partAreaLayout.InitPartTopViewCoordinate(view);
            //初始化零件俯视图参考坐标
            InitPartTopViewZDatumPoint(view);

            // The datum chamfer note is built for the part top view just set up.
            ElectrodeCoordinateDimension elecorderCoordinateDimension = new ElectrodeCoordinateDimension(sheet, view, DrawingConfig);
            elecorderCoordinateDimension.CreateDatumChamferNote();

            //零件主视图
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.PartFrontView;
            // Part front view, set up the same way as the top view but with the front rectangle
            // and matrix.
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];

            view.EraseObjects.AddRange(EraseObjects);
            view.EraseObjects.AddRange(sheet.ElectrodeLayerEraseObjects);

            view.HideComponents.AddRange(HideParts);

            view.OpenLayers.AddRange(Workpiece.PartLayers);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            view.Scale = sheet.partAreaLayout.GetPartViewScale();
            rect = sheet.partAreaLayout.GetElectrodeAndPartFrontView();
            view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
            view.CoordinatePoint = new CoordinateObject();
            view.CoordinatePoint.PointTag = sheet.PartCenterDimPoint.PointTag;


            sheet.Views.Add(view);
            //初始化零件主坐标点坐标
            sheet.partAreaLayout.InitPartFrontViewCoordinate(view);

            //零件侧视图
            InitPartSideView(sheet);

            //零件润轴图
            if (DrawingConfig.IsShowMainPartIsometricView)
            {
                view = new ViewData(sheet);
                view.ElectrodeViewType = ViewTypeEnum.PartIsometricView;
                view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];

                view.EraseObjects.AddRange(EraseObjects);
                view.EraseObjects.AddRange(sheet.ElectrodeLayerEraseObjects);

                view.HideComponents.AddRange(HideParts);

                view.OpenLayers.AddRange(Workpiece.PartLayers);
                if (!DrawingConfig.IsHideElectrodeInPartIsometricView)
                {
                    view.OpenLayers.Add(sheet.MainElectrodeLayer);
                }

                view.Scale = sheet.partAreaLayout.GetPartIsometricViewScale();
                // Hidden lines get their own line font in this view, as in the electrode top,
                // front and isometric views.
                view.HiddenlineFont = true;
                RectangleF rect3 = sheet.partAreaLayout.GetPartIsometricView();
                view.ViewCenterPoint = new double[] { rect3.X + rect3.Width / 2, rect3.Y + rect3.Height / 2, 0 };
                sheet.Views.Add(view);


                // The Z datum note goes into the isometric view only when that view is shown.
                InitPartIsometricViewZDatumPoint(view);

            }

            //增加电极部分放大图
            if (DrawingConfig.IsShowElectrodeDatumZoomView)
            {
                view = new ViewData(sheet);
                view.ElectrodeViewType = ViewTypeEnum.DatumZoomView;
                view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
                view.EraseObjects.AddRange(EraseObjects);
                view.EraseObjects.AddRange(sheet.ElectrodeLayerEraseObjects);
                view.EraseObjects.AddRange(sheet.EraseObjects);
                view.HideComponents.AddRange(sheet.HideElectrodeComponents);
                view.OpenLayers.Add(sheet.MainElectrodeLayer);
                view.Scale = sheet.partAreaLayout.GetDatumZoomViewScale();
                RectangleF rect4 = sheet.partAreaLayout.GetDatumZoomView();
                view.ViewCenterPoint = new double[] { rect4.X + rect4.Width / 2, rect4.Y + rect4.Height / 2, 0 };
                sheet.Views.Add(view);
            }
            //电极俯视图
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.ElectrodeTopView;
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            view.EraseObjects.AddRange(sheet.ElectrodeLayerEraseObjects);
            view.EraseObjects.AddRange(sheet.EraseObjects);
            view.HideComponents.AddRange(sheet.HideElectrodeComponents);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            // The electrode top and front views take their scale and rectangles from
            // electrodeArea, while the electrode isometric view below uses partAreaLayout.
            view.Scale = sheet.electrodeArea.GetElectrodeViewScale();
            view.HiddenlineFont = true;
            // The electrode top and isometric views are fully shaded; the electrode front view
            // keeps the default style.
            view.NxShadingRenderingStyle = NxShadingRenderingStyleOption.FullyShaded;
            RectangleF rect1 = sheet.electrodeArea.GetElectrodeTopView();
            view.ViewCenterPoint = new double[] { rect1.X + rect1.Width / 2, rect1.Y + rect1.Height / 2, 0 };
            sheet.Views.Add(view);
            //电极俯视图尺寸
            InitElectrodeTopViewDimension(view);
            //电极侧视图
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.ElectrodeFrontView;
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            view.EraseObjects.AddRange(sheet.ElectrodeLayerEraseObjects);
            view.EraseObjects.AddRange(sheet.EraseObjects);
            view.HideComponents.AddRange(sheet.HideElectrodeComponents);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            view.Scale = sheet.electrodeArea.GetElectrodeViewScale();
            view.HiddenlineFont = true;
            RectangleF rect2 = sheet.electrodeArea.GetElectrodeFrontView();
            view.ViewCenterPoint = new double[] { rect2.X + rect2.Width / 2, rect2.Y + rect2.Height / 2, 0 };
            view.CoordinatePoint = new CoordinateObject();
            // Anchors the front view to the bottom-centre point that InitCalcElectrodePoint sets,
            // which replaces the one from InitElectrodeBody.
            view.CoordinatePoint.PointTag = sheet.ElectrodeCenterBottomPoint.PointTag;
            sheet.Views.Add(view);
            //电极侧视图尺寸
            InitElectrodeFrontViewDimension(view);
            //电极润轴图
            view = new ViewData(sheet);
            view.ElectrodeViewType = ViewTypeEnum.ElectrodeIsometricView;
            view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[view.ElectrodeViewType];
            view.EraseObjects.AddRange(EraseObjects);
            view.EraseObjects.AddRange(sheet.ElectrodeLayerEraseObjects);
            view.EraseObjects.AddRange(sheet.EraseObjects);
            view.HideComponents.AddRange(sheet.HideElectrodeComponents);
            view.OpenLayers.Add(sheet.MainElectrodeLayer);
            // The electrode isometric view uses the box measured in the isometric matrix by
            // GetElectrodeBox for its scale.
            view.Scale = sheet.partAreaLayout.GetElectrodeIsometricViewScale();
            view.HiddenlineFont = true;
            view.NxShadingRenderingStyle = NxShadingRenderingStyleOption.FullyShaded;
            RectangleF rect5 = sheet.partAreaLayout.GetElectrodeIsometricView();
            view.ViewCenterPoint = new double[] { rect5.X + rect5.Width / 2, rect5.Y + rect5.Height / 2, 0 };
            sheet.Views.Add(view);

        }
        /// <summary>
        /// 零件侧视图
        /// </summary>
        /// <param name="sheet"></param>
        private void InitPartSideView(SheetData sheet)
        {
            // A side view is created only when no electrode coordinate has the part front view as
            // its direction. Otherwise no side view is added.
            if (sheet.ElectrodeViewTypes.Contains(ViewTypeEnum.PartFrontView))
            {
                //使用主视图隐藏的方式
            }
            else
            {
                // ElectrodeViewTypes is in order of first appearance from CalcElectrodeCoordinate,
                // so the first back, left or right direction found decides the side, and the break
                // keeps it to one side view per sheet.
                foreach (var viewType in sheet.ElectrodeViewTypes)
                {
                    if (viewType == ViewTypeEnum.PartBackView ||
                        viewType == ViewTypeEnum.PartLeftView ||
                        viewType == ViewTypeEnum.PartRightView)
                    {
                        var view = new ViewData(sheet);
                        view.ElectrodeViewType = viewType;
                        view.ViewMatrix = sheet.SheetCoordinates.AllViewMatrixs[viewType];

                        view.EraseObjects.AddRange(EraseObjects);
                        view.EraseObjects.AddRange(sheet.ElectrodeLayerEraseObjects);

                        view.HideComponents.AddRange(HideParts);

                        view.OpenLayers.AddRange(Workpiece.PartLayers);
                        view.OpenLayers.Add(sheet.MainElectrodeLayer);
                        // The layout receives true only for the back view, so its scale can differ
                        // from the left and right views.
                        view.Scale = sheet.partAreaLayout.GetPartSideViewScale(viewType == ViewTypeEnum.PartBackView);
                        RectangleF rect = sheet.partAreaLayout.GetPartSideView();
                        view.ViewCenterPoint = new double[] { rect.X + rect.Width / 2, rect.Y + rect.Height / 2, 0 };
                        view.CoordinatePoint = new CoordinateObject();
                        view.CoordinatePoint.PointTag = sheet.PartCenterDimPoint.PointTag;
                        sheet.Views.Add(view);
                        ElectrodeCoordinateDimension elcoor = new ElectrodeCoordinateDimension(sheet, view, DrawingConfig);
                        // Side-view coordinate dimensions are computed as soon as the view is in
                        // the sheet.
                        elcoor.CalcSide();

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 是否为只初始化电极图纸名称
        /// </summary>
        public bool IsLiteInit { get; set; }
        /// <summary>
        /// 初始化电极实时尺寸
        /// </summary>
        protected virtual bool InitElectrodeBody(SheetData sheet)
        {
            // In lite mode only names are wanted, so all geometry is skipped and the sheet is
            // reported as fine so it is kept.
            if (IsLiteInit) return true;
            //初始化当前电极的点位置
            foreach (var co in sheet.ElectrodeCoordinates)
            {
                co.ElectrodeBox = new DetailedBox(co.ElectrodeBodyTag, 0);
                //获取电极头部中心点
                co.ElectrodeCenterBottomPoint = new DimensionPoint(
                             new double[] {
                co.ElectrodeBox.WcsMinX+co.ElectrodeBox.WcsLength/2,
                co.ElectrodeBox.WcsMinY+co.ElectrodeBox.WcsWidth/2,
                co.ElectrodeBox.WcsMinZ });
                // Adding the point to SheetPoints lets CreatePoint make an NX point for it later.
                sheet.SheetPoints.Add(co.ElectrodeCenterBottomPoint);
            }

            // The overall electrode view box is measured from the first body tag in the electrode
            // matrix, so ElectrodeBodyTags must not be empty.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.ElectrodeM3x3);
            //初始化电极视图包围盒
            sheet.ElectrodeViewBox = new DetailedBox(sheet.ElectrodeBodyTags[0], 0);
            foreach (var co in sheet.ElectrodeCoordinates)
            {
                //计算电极各种尺寸点数据
                CalcElectrodeCoordinate(sheet, co);
            }
            //计算电极视图类包围盒
            return GetElectrodeBox(sheet);
        }
        /// <summary>
        /// 计算电极各种尺寸
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="co"></param>
        private void CalcElectrodeCoordinate(SheetData sheet, ElectrodeCoordinate co)
        {
            // Finds how the electrode is clamped by comparing its Z axis (BackMatrix) with the
            // part axes, then sets the EDM direction text, the part view to show, the rotation
            // angle, the chamfer locations and the start point. Every branch leaves the WCS at the
            // part matrix.
            Matrix3x3 workMatrix = sheet.SheetCoordinates.PartM3x3;
            Matrix3x3 electrodeMatix = co.BackMatrix;
            //电极工作点默认是电极出气孔，放置工件（工件坐标正确后在把电极还原回去）
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);



            //计算电极终点
            GetEndCenter(co);


            //电极装夹方向是垂直的
            if (Math.Round(workMatrix.Zx, 4) == Math.Round(electrodeMatix.Zx, 4)
                && Math.Round(workMatrix.Zy, 4) == Math.Round(electrodeMatix.Zy, 4)
                && Math.Round(workMatrix.Zz, 4) == Math.Round(electrodeMatix.Zz, 4))
            {
                // Electrode Z equal to part Z (to 4 decimals) means top clamping, shown in the
                // part top view.
                co.EDMDirection = "-Z";
                co.ViewDirection = ViewTypeEnum.PartTopView;

                double[] p1 = new double[] { workMatrix.Yx, workMatrix.Yy, workMatrix.Yz };
                double[] p2 = new double[] { electrodeMatix.Yx, electrodeMatix.Yy, electrodeMatix.Yz };
                double[] p3 = new double[] { -workMatrix.Zx, -workMatrix.Zy, -workMatrix.Zz };
                // The angle is part Y against electrode Y about minus part Z.
                // CalcEdmDirectioinCoordinate switches on this value and matches only exact 0, 90,
                // 180 or 270.
                co.Angle = CalcTools.GetAngle(p1, p2, p3);

                //计算基准倒角位置
                co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());



                double ang = CalcTools.GetAngle(p1, p2, p3);

                double[] p5 = new double[] { co.DatumFaceMatrix.Yx, co.DatumFaceMatrix.Yy, co.DatumFaceMatrix.Yz };
                double ang1 = CalcTools.GetAngle(p1, p5, p3);

                //计算电极基准点倒角基完坐标
                co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);

                co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.TopClamping;
                // For top clamping the side-direction attribute can still change the EDM
                // direction, the retract sign and the start point.
                CalcEdmDirectioinCoordinate(sheet, co);
            }
            else
            {
                //电极装夹方向是不垂直的

                double angX = CalcTools.GetAngle(new double[] { workMatrix.Xx, workMatrix.Xy, workMatrix.Xz }, new double[] { electrodeMatix.Zx, electrodeMatix.Zy, electrodeMatix.Zz });
                double angY = CalcTools.GetAngle(new double[] { workMatrix.Yx, workMatrix.Yy, workMatrix.Yz }, new double[] { electrodeMatix.Zx, electrodeMatix.Zy, electrodeMatix.Zz });

                double[] zWcsDirection = new double[] { 0, 0, 1 };

                double[] rotationDir = CalcTools.AbsDirToWcsDir(new double[] { electrodeMatix.Yx, electrodeMatix.Yy, electrodeMatix.Yz });
                //退刀距离
                double retractDistance = sheet.Attribute.Processing_Retreat_Distance;
                //退刀方向
                double[] retractDir = CalcTools.AbsDirToWcsDir(new double[] { sheet.Attribute.Retreat_Vector_X, sheet.Attribute.Retreat_Vector_Y, sheet.Attribute.Retreat_Vector_Z }, co.BackMatrix);
                // Electrode Z along part +X gives direction "-X", the right view and a negative
                // retract distance. The +X, -Y and +Y cases below follow the same pattern, with
                // the sign positive for "+X" and "+Y".
                if (Math.Round(angX, 1) == 0)
                {
                    //X方向装夹
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.SideClamping;
                    co.EDMDirection = "-X";
                    co.ViewDirection = ViewTypeEnum.PartRightView;
                    double[] dira = new double[] { -1, 0, 0 };
                    co.Angle = CalcTools.GetAngle(zWcsDirection, rotationDir, dira);
                    // The WCS is turned before the chamfer faces are classified, and it is set
                    // back to the part matrix right after, so the chamfer location is judged in
                    // the turned frame.
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.ZAxis, 90);
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.XAxis, 90);
                    //计算基准倒角位置
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    //计算电极基准点倒角基完坐标
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);



                    //计算起点
                    co.EDMRetractDistance = -retractDistance;
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    // The start point is the end point moved along electrode Z by the retract
                    // distance. End (10, 0, 5), direction (1, 0, 0) and distance 20 give (30, 0,
                    // 5).
                    retractDir = CalcTools.AbsDirToWcsDir(new double[] { electrodeMatix.Zx, electrodeMatix.Zy, electrodeMatix.Zz }, sheet.SheetCoordinates.PartM3x3);
                    double[] endCenter = co.EndCenter.WcsPoint;
                    var eh = new double[] { endCenter[0] + retractDir[0] * retractDistance, endCenter[1] + retractDir[1] * retractDistance, endCenter[2] + retractDir[2] * retractDistance };
                    co.StartCenter = new DimensionPoint(eh);
                }
                else if (Math.Round(angX, 1) == 180)
                {

                    //-X方向装夹
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.SideClamping;
                    co.EDMDirection = "+X";
                    co.ViewDirection = ViewTypeEnum.PartLeftView;
                    double[] dira = new double[] { 1, 0, 0 };
                    co.Angle = CalcTools.GetAngle(zWcsDirection, rotationDir, dira);



                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.ZAxis, -90);
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.XAxis, 90);
                    //计算基准倒角位置
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    //计算电极基准点倒角基完坐标
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);

                    //计算起点
                    co.EDMRetractDistance = retractDistance;
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    retractDir = CalcTools.AbsDirToWcsDir(new double[] { electrodeMatix.Zx, electrodeMatix.Zy, electrodeMatix.Zz }, sheet.SheetCoordinates.PartM3x3);
                    double[] endCenter = co.EndCenter.WcsPoint;
                    var eh = new double[] { endCenter[0] + retractDir[0] * retractDistance, endCenter[1] + retractDir[1] * retractDistance, endCenter[2] + retractDir[2] * retractDistance };
                    co.StartCenter = new DimensionPoint(eh);
                }
                else if (Math.Round(angY, 1) == 0)
                {

                    //Y方向装夹
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.SideClamping;
                    co.EDMDirection = "-Y";
                    co.ViewDirection = ViewTypeEnum.PartBackView;
                    double[] dira1 = new double[] { 0, -1, 0 };
                    co.Angle = CalcTools.GetAngle(zWcsDirection, rotationDir, dira1);



                    // For the -Y case the WCS is turned 180 degrees about Z before the 90 degree
                    // turn about X, to match the back view used for this direction.
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.ZAxis, 180);
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.XAxis, 90);
                    //计算基准倒角位置
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    //计算电极基准点倒角基完坐标
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);


                    //计算起点
                    co.EDMRetractDistance = -retractDistance;
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    retractDir = CalcTools.AbsDirToWcsDir(new double[] { electrodeMatix.Zx, electrodeMatix.Zy, electrodeMatix.Zz }, sheet.SheetCoordinates.PartM3x3);
                    double[] endCenter = co.EndCenter.WcsPoint;
                    var eh = new double[] { endCenter[0] + retractDir[0] * retractDistance, endCenter[1] + retractDir[1] * retractDistance, endCenter[2] + retractDir[2] * retractDistance };
                    co.StartCenter = new DimensionPoint(eh);
                }
                else if (Math.Round(angY, 1) == 180)
                {
                    //-Y方向装夹
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.SideClamping;
                    co.EDMDirection = "+Y";
                    co.ViewDirection = ViewTypeEnum.PartFrontView;
                    double[] dira1 = new double[] { 0, 1, 0 };
                    co.Angle = CalcTools.GetAngle(zWcsDirection, rotationDir, dira1);

                    // The +Y case needs only the turn about X, because it is shown in the part
                    // front view.
                    Session.GetSession().Parts.Work.WCS.Rotate(WCS.Axis.XAxis, 90);

                    //计算基准倒角位置
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    //计算电极基准点倒角基完坐标
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);
                    //计算起点
                    co.EDMRetractDistance = retractDistance;
                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
                    retractDir = CalcTools.AbsDirToWcsDir(new double[] { electrodeMatix.Zx, electrodeMatix.Zy, electrodeMatix.Zz }, sheet.SheetCoordinates.PartM3x3);
                    double[] endCenter = co.EndCenter.WcsPoint;
                    var eh = new double[] { endCenter[0] + retractDir[0] * retractDistance, endCenter[1] + retractDir[1] * retractDistance, endCenter[2] + retractDir[2] * retractDistance };
                    co.StartCenter = new DimensionPoint(eh);

                }
                else
                {
                    // Slant clamping: when the electrode has a face tagged for +Z or -Z, its frame
                    // is used to measure the angle. The -Z face's frame is turned 180 degrees
                    // about Y first. If neither face exists, Angle keeps whatever value it already
                    // had.
                    if (co.ZDirPlanTag != 0 || co.MinusZDirPlanTag != 0)
                    {
                        Matrix3x3 pm;
                        if (co.ZDirPlanTag != 0)
                        {
                            pm = CalcTools.GetFaceM3(co.ZDirPlanTag);
                        }
                        else
                        {
                            Matrix3x3 m3x3 = CalcTools.GetFaceM3(co.MinusZDirPlanTag);
                            pm = CalcTools.GetYAxisRotate180(m3x3);
                        }

                        // When the face frame's Y lies along part +X, the frame is turned so that
                        // X becomes part X and Y becomes the old minus X. The next case handles Y
                        // along part -X. The third case flips X and Y when Y is opposite to part
                        // Y.
                        if (Math.Round(workMatrix.Xx, 7) == Math.Round(pm.Yx, 7) && Math.Round(workMatrix.Xy, 7) == Math.Round(pm.Yy, 7) && Math.Round(workMatrix.Xz, 7) == Math.Round(pm.Yz, 7))
                        {
                            pm.Yx = -pm.Xx;
                            pm.Yy = -pm.Xy;
                            pm.Yz = -pm.Xz;
                            pm.Xx = workMatrix.Xx;
                            pm.Xy = workMatrix.Xy;
                            pm.Xz = workMatrix.Xz;
                        }
                        else if (Math.Round(workMatrix.Xx, 7) == Math.Round(-pm.Yx, 7) && Math.Round(workMatrix.Xy, 7) == Math.Round(-pm.Yy, 7) && Math.Round(workMatrix.Xz, 7) == Math.Round(-pm.Yz, 7))
                        {
                            pm.Yx = pm.Xx;
                            pm.Yy = pm.Xy;
                            pm.Yz = pm.Xz;
                            pm.Xx = workMatrix.Xx;
                            pm.Xy = workMatrix.Xy;
                            pm.Xz = workMatrix.Xz;
                        }
                        else if (Math.Round(workMatrix.Yx, 7) == Math.Round(-pm.Yx, 7) && Math.Round(workMatrix.Yy, 7) == Math.Round(-pm.Yy, 7) && Math.Round(workMatrix.Yz, 7) == Math.Round(-pm.Yz, 7))
                        {
                            pm.Xx = -pm.Xx;
                            pm.Xy = -pm.Xy;
                            pm.Xz = -pm.Xz;
                            pm.Yx = -pm.Yx;
                            pm.Yy = -pm.Yy;
                            pm.Yz = -pm.Yz;
                        }
                        // The adjusted frame becomes the WCS only to measure the angle; it is set
                        // back to the part matrix further down.
                        DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, pm);



                        double[] p1 = new double[] { pm.Yx, pm.Yy, pm.Yz };
                        double[] p2 = new double[] { electrodeMatix.Yx, electrodeMatix.Yy, electrodeMatix.Yz };
                        double[] p3 = new double[] { -pm.Zx, -pm.Zy, -pm.Zz };
                        co.Angle = CalcTools.GetAngle(p1, p2, p3);//电极角度
                    }

                    // Any direction other than the four axes is recorded as slant clamping with
                    // "XYZ" and shown in the part top view.
                    co.EDMElectrodeFixtureDirection = EDMElectrodeFixtureDirectionEnum.SlantClamping;
                    co.EDMDirection = "XYZ";
                    co.ViewDirection = ViewTypeEnum.PartTopView;//任意角度默认为俯视图



                    //计算基准倒角位置
                    co.ChamferDirectionEnum = GetChamferLocation(co.DatumChamferTags.ToArray());
                    //计算电极基准点倒角基完坐标
                    co.FirstChamferDirectionEnum = GetChamferLocation(co.DatumChamferTag);


                    DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);

                    //计算起点
                    retractDistance = sheet.Attribute.Processing_Retreat_Distance;
                    co.EDMRetractDistance = retractDistance;
                    retractDir = CalcTools.AbsDirToWcsDir(new double[] { electrodeMatix.Zx, electrodeMatix.Zy, electrodeMatix.Zz }, sheet.SheetCoordinates.PartM3x3);
                    double[] endCenter = co.EndCenter.WcsPoint;
                    var eh = new double[] { endCenter[0] + retractDir[0] * retractDistance, endCenter[1] + retractDir[1] * retractDistance, endCenter[2] + retractDir[2] * retractDistance };
                    co.StartCenter = new DimensionPoint(eh);
                }
            }
            // Each view direction is recorded once, in order of first appearance. InitPartSideView
            // relies on this list and on that order.
            if (!sheet.ElectrodeViewTypes.Contains(co.ViewDirection))
            {
                sheet.ElectrodeViewTypes.Add(co.ViewDirection);
            }
            // The end point joins SheetPoints so that CreatePoint can make it, unless it already
            // has a tag.
            sheet.SheetPoints.Add(co.EndCenter);
        }
        /// <summary>
        /// 计算电极终点坐标（于机床对接的点）此处终点坐标不是终点时刻上的坐标而是X=0,Y=0,Z=0时刻的坐标
        /// </summary>
        /// <param name="co"></param>
        private void GetEndCenter(ElectrodeCoordinate co)
        {
            // The end point comes from the first source that exists: the datum faces when both
            // side and plane faces are tagged, then an existing point tag, then the bottom centre
            // of the body box in the electrode's back matrix.
            if (co.DatumSideTags.Count > 0 && co.DatumPlaneTags.Count > 0)
            {
                //体积优先

                Matrix3x3 datumMatrix = CalcTools.GetDatumFaceM3(co.DatumPlaneTags[0], co.DatumSideTags[0]);
                // The datum face frame is kept on the coordinate; the slant branch later measures
                // chamfer and angle against it.
                co.DatumFaceMatrix = datumMatrix;
                DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, datumMatrix);

                List<DetailedBox> lists = new List<DetailedBox>();
                foreach (var item in co.DatumSideTags)
                {
                    lists.Add(new DetailedBox(item, 0));
                }
                foreach (var item in co.DatumPlaneTags)
                {
                    lists.Add(new DetailedBox(item, 0));
                }
                // The merged datum face box is read in the datum frame. The end point is its
                // centre, except on an axis whose size rounds to 0 at one decimal, where the
                // minimum is kept.
                DetailedBox detailedBox = CalcTools.MinMergerBaseDetailedBox(lists.ToArray());


                // Example: a length of 0.04 rounds to 0.0, so the X offset is 0; a length of 30
                // gives an offset of 15.
                var x = Math.Round(detailedBox.WcsLength, 1) == 0 ? 0 : detailedBox.WcsLength / 2;
                var y = Math.Round(detailedBox.WcsWidth, 1) == 0 ? 0 : detailedBox.WcsWidth / 2;
                var z = Math.Round(detailedBox.WcsHeight, 1) == 0 ? 0 : detailedBox.WcsHeight / 2;
                // The point is converted to absolute while the datum frame is still the WCS, then
                // the WCS goes back to the part matrix.
                double[] absp = CalcTools.GetAbsPoint(new double[] {
                    detailedBox.WcsMinX + x,
                    detailedBox.WcsMinY + y,
                    detailedBox.WcsMinZ + z });
                DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.ParentSheetData.SheetCoordinates.PartM3x3);
                co.EndCenter = new DimensionPoint(new Point3d(absp[0], absp[1], absp[2]));
            }
            else
            {

                if (co.ExistedPointTag != 0)
                {
                    DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.ParentSheetData.SheetCoordinates.PartM3x3);
                    // An existing point is reused for its coordinates and tag, so CreatePoint
                    // skips it and no duplicate point is made.
                    Point point = ufs.GetObjectManager().GetTaggedObject(co.ExistedPointTag) as Point;
                    co.EndCenter = new DimensionPoint(point.Coordinates);
                    co.EndCenter.PointTag = co.ExistedPointTag;
                }
                else
                {
                    // Fallback: the bottom centre of the body box in the back-matrix frame,
                    // converted to absolute and then to part-WCS coordinates.
                    DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.BackMatrix);
                    DetailedBox detailedBox = new DetailedBox(co.ElectrodeBodyTag, 0);
                    double[] p = new double[] { detailedBox.WcsMinX + detailedBox.WcsLength / 2, detailedBox.WcsMinY + detailedBox.WcsWidth / 2, detailedBox.WcsMinZ };
                    double[] absp = CalcTools.GetAbsPoint(p);
                    DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.ParentSheetData.SheetCoordinates.PartM3x3);
                    co.EndCenter = new DimensionPoint(CalcTools.GetWCSPoint(absp));
                }
            }
        }
        /// <summary>
        ///  计算EDM装夹坐标
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="co"></param>
        private void CalcEdmDirectioinCoordinate(SheetData sheet, ElectrodeCoordinate co)
        {

            //退刀距离
            double retractDistance = sheet.Attribute.Processing_Retreat_Distance;

            //旋转方向轴
            double[] rotationDir = CalcTools.AbsDirToWcsDir(new double[] { sheet.Attribute.Retreat_Vector_X, sheet.Attribute.Retreat_Vector_Y, sheet.Attribute.Retreat_Vector_Z }, co.BackMatrix);

            // Only top-clamped electrodes come here. The side direction attribute, together with
            // the exact top-view angle, decides the EDM direction text and the sign of the retract
            // distance. MinusZ and unknown values return at once, leaving "-Z" and no new start
            // point.
            switch (sheet.Attribute.Processing_Side_Direction)
            {
                case EDMSideDirectionEnum.MinusZ:
                    //只有设置了侧面加工方向电极图才显示EDM装夹数据
                    return;

                case EDMSideDirectionEnum.PlusX:
                    // The side axis in the electrode's back matrix becomes the retract direction
                    // for the start point.
                    rotationDir = CalcTools.AbsDirToWcsDir(new double[] { 1, 0, 0 }, co.BackMatrix);

                    // Example for PlusX: angle 0 gives "-X" with a positive distance, and 90 gives
                    // "+Y" with a negative one. Any angle that is not exactly 0, 90, 180 or 270
                    // (such as 45) keeps "-Z" and gets the positive distance below.
                    switch (co.Angle)
                    {
                        case 0:
                            co.EDMDirection = "-X";
                            co.EDMRetractDistance = retractDistance;
                            break;

                        case 90:
                            co.EDMDirection = "+Y";
                            co.EDMRetractDistance = -retractDistance;
                            break;

                        case 180:
                            co.EDMDirection = "+X";
                            co.EDMRetractDistance = -retractDistance;
                            break;

                        case 270:
                            co.EDMDirection = "-Y";
                            co.EDMRetractDistance = retractDistance;
                            break;

                        default:
                            break;
                    }
                    break;

                case EDMSideDirectionEnum.MinusX:
                    // MinusX mirrors PlusX: every angle flips the direction text and the sign.
                    rotationDir = CalcTools.AbsDirToWcsDir(new double[] { -1, 0, 0 }, co.BackMatrix);

                    switch (co.Angle)
                    {
                        case 0:
                            co.EDMDirection = "+X";
                            co.EDMRetractDistance = -retractDistance;
                            break;

                        case 90:
                            co.EDMDirection = "-Y";
                            co.EDMRetractDistance = retractDistance;
                            break;

                        case 180:
                            co.EDMDirection = "-X";
                            co.EDMRetractDistance = retractDistance;
                            break;

                        case 270:
                            co.EDMDirection = "+Y";
                            co.EDMRetractDistance = -retractDistance;
                            break;

                        default:
                            break;
                    }
                    break;

                case EDMSideDirectionEnum.PlusY:
                    // PlusY rotates the same table by 90 degrees: angle 0 gives "-Y" and 90 gives
                    // "-X".
                    rotationDir = CalcTools.AbsDirToWcsDir(new double[] { 0, 1, 0 }, co.BackMatrix);
                    switch (co.Angle)
                    {
                        case 0:
                            co.EDMDirection = "-Y";
                            co.EDMRetractDistance = retractDistance;
                            break;

                        case 90:
                            co.EDMDirection = "-X";
                            co.EDMRetractDistance = retractDistance;
                            break;

                        case 180:
                            co.EDMDirection = "+Y";
                            co.EDMRetractDistance = -retractDistance;
                            break;

                        case 270:
                            co.EDMDirection = "+X";
                            co.EDMRetractDistance = -retractDistance;
                            break;

                        default:
                            break;
                    }
                    break;

                case EDMSideDirectionEnum.MinusY:
                    // MinusY mirrors PlusY, with the direction text and sign flipped for each
                    // angle.
                    rotationDir = CalcTools.AbsDirToWcsDir(new double[] { 0, -1, 0 }, co.BackMatrix);

                    switch (co.Angle)
                    {
                        case 0:
                            co.EDMDirection = "+Y";
                            co.EDMRetractDistance = -retractDistance;
                            break;

                        case 90:
                            co.EDMDirection = "+X";
                            co.EDMRetractDistance = -retractDistance;
                            break;

                        case 180:
                            co.EDMDirection = "-Y";
                            co.EDMRetractDistance = retractDistance;
                            break;

                        case 270:
                            co.EDMDirection = "-X";
                            co.EDMRetractDistance = retractDistance;
                            break;

                        default:
                            break;
                    }
                    break;

                //非正方向的任意角度
                case EDMSideDirectionEnum.ThreeAxis:
                    // ThreeAxis keeps the retreat vector from the attribute as the direction and
                    // labels the move "XYZ".
                    co.EDMDirection = "XYZ";
                    rotationDir = CalcTools.AbsDirToWcsDir(new double[] { sheet.Attribute.Retreat_Vector_X, sheet.Attribute.Retreat_Vector_Y, sheet.Attribute.Retreat_Vector_Z }, co.BackMatrix);
                    break;

                default:
                    //只有设置了侧面加工方向电极图才显示EDM装夹数据
                    return;
            }

            //退刀的距离
            if (co.EDMDirection == "XYZ" || co.EDMDirection == "-Z")
            {
                co.EDMRetractDistance = retractDistance;
            }

            double[] endCenter = co.EndCenter.WcsPoint;
            // The start is the end point plus direction times distance. End (0, 0, 0), direction
            // (0, 1, 0) and distance 15 give (0, 15, 0). The distance used here is always the
            // positive attribute value, whatever sign EDMRetractDistance got.
            double[] startCenter = new double[] { endCenter[0] + rotationDir[0] * retractDistance, endCenter[1] + rotationDir[1] * retractDistance, endCenter[2] + rotationDir[2] * retractDistance };
            co.StartCenter = new DimensionPoint(startCenter);
        }
        /// <summary>
        ///  获取电极基面类型
        /// </summary>
        /// <param name="co"></param>

        protected void GetDatumFaceShape(ElectrodeCoordinate co)
        {
            //过滤出平面类型的的面


            Body body = ufs.GetObjectManager().GetTaggedObject(co.ElectrodeBodyTag) as Body;
            // Walks every face of the electrode body once. It may pick a cylinder or cone face for
            // the sheet's angle dimension, and it sorts tagged faces into the coordinate's datum
            // lists.
            Face[] faces = body.GetFaces();
            foreach (var face in faces)
            {
                // A cone or cylinder is a candidate only while the sheet has none yet, so the
                // first face accepted for any coordinate of the sheet wins. The face is measured
                // in the electrode matrix.
                if (co.ParentSheetData.CylinderAndConeFaceTag == 0 && (face.SolidFaceType == Face.FaceType.Cylindrical || face.SolidFaceType == Face.FaceType.Conical))
                {
                    //获取圆柱体或者圆锥的面为角度基面
                    DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.ParentSheetData.SheetCoordinates.ElectrodeM3x3);
                    FaceData datumFace = new FaceData(face.Tag);
                    bool isRing = false;
                    foreach (var item in face.GetEdges())
                    {
                        if (item.SolidEdgeType == Edge.EdgeType.Circular)
                        {
                            if (CalcTools.CheckCircularEdgeIsRing(item.Tag))
                            {
                                {
                                    isRing = true;
                                }
                            }
                        }
                    }
                    // Accepted only when the area is over 200, the direction has no Y part (to 5
                    // decimals), the direction is not along ±Z (to 7 decimals), and one of its
                    // circular edges forms a ring according to CalcTools.
                    if (datumFace.FaceArea > 200 && Math.Round(datumFace.WcsDirection[1], 5) == 0 && Math.Abs(Math.Round(datumFace.WcsDirection[2], 7)) != 1 && isRing)
                    {
                        co.ParentSheetData.CylinderAndConeFaceTag = face.Tag;
                    }
                    DisplayPart.WCS.SetOriginAndMatrix(co.ParentSheetData.SheetCoordinates.OriginPoint, co.ParentSheetData.SheetCoordinates.PartM3x3);
                }

                // After the candidate check, only planar and cylindrical faces are classified, so
                // conical faces stop here.
                if (face.SolidFaceType != Face.FaceType.Planar && face.SolidFaceType != Face.FaceType.Cylindrical)
                {
                    continue;
                }

                //获取基面信息
                if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumPlan.ToString()))
                {
                    co.DatumPlaneTags.Add(face.Tag);
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.FaceDatumSide.ToString()))
                {
                    co.DatumSideTags.Add(face.Tag);
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.ZDirPlan.ToString()))
                {
                    co.ZDirPlanTag = face.Tag;
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.MinusZDirPlan.ToString()))
                {
                    co.MinusZDirPlanTag = face.Tag;
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.CylinderFace.ToString()))
                {
                    co.CylinderFaceTag = face.Tag;
                }
                else if (PropertyTool.CheckPropertyExist(face, DatumFaceEnum.DatumChamfer.ToString()))
                {
                    co.DatumChamferTags.Add(face.Tag);
                    var state = PropertyTool.GetAttribute(face, DatumFaceEnum.DatumChamfer.ToString());
                    // A chamfer attribute holding the int 1 marks the main chamfer; if several do,
                    // the last one wins.
                    if (state != null && state is int && (int)state == 1)
                    {
                        co.DatumChamferTag = face.Tag;
                    }
                }
            }
            // Without a marked main chamfer, the first chamfer face found stands in.
            if (co.DatumChamferTags.Count > 0 && co.DatumChamferTag == 0)
            {
                co.DatumChamferTag = co.DatumChamferTags[0];
            }


        }
        /// <summary>
        /// 检查当前面是否为电极基面
        /// </summary>
        /// <param name="ftag"></param>
        /// <returns></returns>
        private bool CheckDatumPlan(Tag ftag)
        {
            // True when the face carries a datum plane, datum chamfer or datum side attribute.
            if (PropertyTool.CheckPropertyExist(ftag, DatumFaceEnum.DatumPlan.ToString())
                || PropertyTool.CheckPropertyExist(ftag, DatumFaceEnum.DatumChamfer.ToString())
                || PropertyTool.CheckPropertyExist(ftag, DatumFaceEnum.FaceDatumSide.ToString()))
                return true;
            return false;
        }
        /// <summary>
        /// 获取倒角位置
        /// 当前平面法相与 X负 Y负夹角
        /// </summary>
        /// <param name="datumChamferFace"></param>
        /// <returns></returns>
        public static ChamferDirectionType GetChamferLocation(Tag datumChamferFace)
        {
            // A zero tag means there is no chamfer and gives None, without a call to GetAngle.
            if (datumChamferFace == 0)
            {
                return ChamferDirectionType.None;
            }
            return GetChamferLocation(new Tag[] { datumChamferFace });
        }
        /// <summary>
        /// 获取倒角位置
        /// 当前平面法相与 X负 Y负夹角
        /// </summary>
        /// <param name="datumChamferFaces"></param>
        /// <returns></returns>
        public static ChamferDirectionType GetChamferLocation(Tag[] datumChamferFaces)
        {
            //获取世界坐标 X负 Y负 Z平
            double[] wordDir = new double[] { -0.707106781, -0.707106781, 0 };
            // Each face's angle to the fixed direction (-0.707, -0.707, 0) is cut to an int and
            // mapped to a quadrant, and the results are combined with bitwise OR. An empty or null
            // array gives None.
            ChamferDirectionType chamferDirectionType = ChamferDirectionType.None;
            if (datumChamferFaces == null || datumChamferFaces.Length == 0) return chamferDirectionType;
            foreach (var item in datumChamferFaces)
            {
                int angle = (int)CalcTools.GetAngle(item, wordDir);
                chamferDirectionType |= GetChamferLoc(angle);
            }
            return chamferDirectionType;
        }
        private static ChamferDirectionType GetChamferLoc(int ang)
        {
            // Ranges in degrees: up to 45 or over 315 is Front, over 45 to 135 is Right, over 135
            // to 225 is After, and over 225 to 315 is Left. For example 30 gives Front and 100
            // gives Right; negative values also fall into Front.
            if (ang <= 45 || ang > 315)
            {

                return ChamferDirectionType.Front;
            }
            else if (45 < ang && ang <= 135)
            {
                return ChamferDirectionType.Right;
            }
            else if (135 < ang && ang <= 225)
            {
                return ChamferDirectionType.After;
            }
            else if (225 < ang && ang <= 315)
            {
                return ChamferDirectionType.Left;
            }
            else
            {
                return ChamferDirectionType.None;
            }
        }

        /// <summary>
        /// 计算电极包围部分
        /// </summary>
        /// <param name="sheet"></param>
        private bool GetElectrodeBox(SheetData sheet)
        {
            // Only the first electrode coordinate of the sheet is used to find the base and shape
            // boxes, measured in the electrode matrix.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.ElectrodeM3x3);
            //初始化电极标准底座包围盒
            ElectrodeCoordinate co = sheet.ElectrodeCoordinates[0];
            List<Tag> list = new List<Tag>();
            list.AddRange(co.DatumPlaneTags);
            list.AddRange(co.DatumSideTags);
            list.AddRange(co.DatumChamferTags);
            DetailedBox bottomFace = null;
            // Without a -Z plane or a datum plane there is no bottom face, so a warning is added
            // and the sheet fails.
            if (co.MinusZDirPlanTag == 0 && co.DatumPlaneTags.Count == 0)
            {
                ParentData.WaringInformations.Add(sheet.Attribute.Electorde_ID + ToolsRes.Can_not_find_the_datum_plane);
                return false;
            }
            else
            {
                // The -Z plane is the bottom when it exists and is not also a datum plane;
                // otherwise the first datum plane is used.
                if (co.MinusZDirPlanTag != 0 && !co.DatumPlaneTags.Contains(co.MinusZDirPlanTag))
                {
                    bottomFace = new DetailedBox(co.MinusZDirPlanTag, 0);
                }
                else
                {
                    bottomFace = new DetailedBox(co.DatumPlaneTags[0], 0);
                }
            }
            //基面顶部平面
            ufs.Modl.AskAdjacFaces(bottomFace.Tag, out Tag[] adjacFaceTags);

            // The faces next to the bottom face, without the datum faces, are sorted by maximum Z
            // from low to high.
            List<DetailedBox> surfaces = new List<DetailedBox>();
            foreach (var item in adjacFaceTags)
            {
                if (list.Contains(item))
                {
                    continue;
                }
                DetailedBox data = new DetailedBox(item, 0);
                surfaces.Add(data);
            }
            surfaces.Sort(new DetailedBoxComparer(ComparerTypeEnum.MaxZ, SortTypeEnum.Asc));


            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.ElectrodeM3x3);


            //获取圆锥圆柱边对象
            if (sheet.CylinderAndConeFaceTag != 0)
            {
                // The cone or cylinder picked by GetDatumFaceShape is measured here in the
                // electrode matrix. InitCalcElectrodePoint and the front-view angle dimension read
                // this measurement.
                sheet.AngleDimensionsCylinderAndConeFaceData = new FaceData(sheet.CylinderAndConeFaceTag);
            }

            // With both datum side and datum plane faces, the base box is their minimal merge and
            // the max base box their full merge. Otherwise both fall back to the whole view box.
            List<DetailedBox> bottomFaces = new List<DetailedBox>();
            //初始化电极所有的放电面的包围盒
            if (co.DatumSideTags.Count > 0 && co.DatumPlaneTags.Count > 0)
            {
                //获取电极底座的尺寸
                foreach (var item in co.DatumSideTags)
                {
                    bottomFaces.Add(new DetailedBox(item, 0));
                }

                foreach (var item in co.DatumPlaneTags)
                {
                    bottomFaces.Add(new DetailedBox(item, 0));
                }
                sheet.ElectrodeBaseBox = CalcTools.MinMergerBaseDetailedBox(bottomFaces.ToArray());
                sheet.ElectrodeBaseMaxBox = CalcTools.MergerDetailedBox(bottomFaces.ToArray());
            }
            else
            {
                sheet.ElectrodeBaseBox = sheet.ElectrodeViewBox;
                sheet.ElectrodeBaseMaxBox = sheet.ElectrodeViewBox;
            }

            bottomFaces.Clear();
            //获取电极尺寸外框包围盒
            foreach (var item in surfaces)
            {
                if (list.Contains(item.Tag))
                {
                    break;
                }
                else
                {
                    if (bottomFace == null || Math.Round(item.WcsMinZ, 2) >= Math.Round(bottomFace.WcsMaxZ, 2))
                    {
                        bottomFaces.Add(new DetailedBox(item.Tag, 0));
                    }
                }
            }
            //如果电极过于简单
            if (surfaces.Count < 3) bottomFaces = surfaces;

            if (bottomFaces.Count == 0)
            {
                // With no head faces, the shape box is the whole view box.
                sheet.ElectrodeShapeBox = sheet.ElectrodeViewBox;
            }
            else
            {
                sheet.ElectrodeShapeBox = CalcTools.MergerDetailedBox(bottomFaces.ToArray());
            }

            //获取电极润轴图包围盒
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.AllViewMatrixs[ViewTypeEnum.ElectrodeIsometricView]);
            sheet.ElectrodeIsometricViewBox = new DetailedBox(sheet.ElectrodeViewBox.Tag, 0);
            //初始化电极最大尺寸高度包围盒（电极加分段标志）
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            sheet.ElectrodeDatumZoomBox = new DetailedBox(sheet.ElectrodeViewBox.Tag, 0);
            return true;
        }
        /// <summary>
        ///  初始化电极视图零件俯视图点参考点
        /// </summary>
        /// <param name="viewD"></param>
        private void InitPartTopViewZDatumPoint(ViewData viewD)
        {
            // Without a Z datum point the part top view gets no Z note.
            SheetData sheet = viewD.ParentSheetData;
            if (sheet.PartZDatumPoint == null)
            {

                return;
            }
            Point point = ufs.GetObjectManager().GetTaggedObject(sheet.PartZDatumPoint.PointTag) as Point;
            LeaderNoteObject leaderNote = new LeaderNoteObject();
            leaderNote.ClassObject = point;
            leaderNote.ArrowsPoint = point.Coordinates;
            //零件尺寸框坐标系
            DetailedBox us = sheet.ParentDrawingData.Workpiece.SymmetryPartBox;
            double[] zt = sheet.PartZDatumPoint.WcsPoint;
            //b偏置量
            double deviceX = us.WcsMaxX - us.WcsLength / 2;
            double deviceY = us.WcsMaxY - us.WcsWidth / 2;

            zt[0] -= deviceX;
            zt[1] -= deviceY;

            double tx;
            double ty;
            if (zt[0] < 0)
            {
                // The text is placed 15 sheet units beyond the scaled half size of PartsViewBox,
                // on the side where the point lies, and the leader side is set to face the view.
                tx = viewD.ViewCenterPoint[0] - sheet.PartsViewBox.WcsLength / 2 * viewD.Scale - 15;
                leaderNote.LocationType = LeaderNoteBase.LeaderSide.Right;
            }
            else
            {
                tx = viewD.ViewCenterPoint[0] + sheet.PartsViewBox.WcsLength / 2 * viewD.Scale + 15;
                leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
            }
            if (zt[1] < 0) ty = viewD.ViewCenterPoint[1] - sheet.PartsViewBox.WcsWidth / 2 * viewD.Scale - 15;
            else ty = viewD.ViewCenterPoint[1] + sheet.PartsViewBox.WcsWidth / 2 * viewD.Scale + 15;
            leaderNote.TextPoint = new Point3d(tx, ty, 0);
            // The label shows the point's WCS Z to 3 decimals, plus the configured extra text on a
            // second line when one is set.
            string txt = "Z=" + zt[2].ToString("f3");

            if (DrawingConfig != null && !string.IsNullOrEmpty(DrawingConfig.ZDatumAnnotationText))
            {
                txt += Environment.NewLine + DrawingConfig.ZDatumAnnotationText;
            }

            leaderNote.LabelText = txt;
            viewD.LeaderNoteObjects.Add(leaderNote);
        }
        /// <summary>
        /// 初始化电极视图零件润轴图表面标记点
        /// </summary>
        /// <param name="viewD"></param>
        private void InitPartIsometricViewZDatumPoint(ViewData viewD)
        {
            SheetData sheet = viewD.ParentSheetData;
            if (sheet.PartZDatumPoint == null)
            {

                return;
            }
            Point point = ufs.GetObjectManager().GetTaggedObject(sheet.PartZDatumPoint.PointTag) as Point;
            LeaderNoteObject leaderNote = new LeaderNoteObject();
            leaderNote.ClassObject = point;
            leaderNote.ArrowsPoint = point.Coordinates;
            //零件尺寸框坐标系
            Matrix3x3 matrix = sheet.SheetCoordinates.AllViewMatrixs[ViewTypeEnum.PartIsometricView];


            // The point's offset from the sheet origin is projected onto the X and Y axes of the
            // isometric view matrix and scaled, which gives its position on the sheet. The text
            // then sits 10 to the right and 8 above it.
            double[] posi = sheet.PartZDatumPoint.WcsPoint;
            Point3d origin = sheet.SheetCoordinates.OriginPoint;
            double dx = posi[0] - origin.X;
            double dy = posi[1] - origin.Y;
            double dz = posi[2] - origin.Z;

            double wx = matrix.Xx * dx + matrix.Xy * dy + matrix.Xz * dz;
            double wy = matrix.Yx * dx + matrix.Yy * dy + matrix.Yz * dz;

            double tx = viewD.ViewCenterPoint[0] + wx * viewD.Scale;
            double ty = viewD.ViewCenterPoint[1] + wy * viewD.Scale;

            leaderNote.TextPoint = new Point3d(tx + 10, ty + 8, 0);
            leaderNote.LocationType = LeaderNoteBase.LeaderSide.Left;
            string txt = "Z=" + posi[2].ToString("f3");

            if (DrawingConfig != null && !string.IsNullOrEmpty(DrawingConfig.ZDatumAnnotationText))
            {
                txt += Environment.NewLine + DrawingConfig.ZDatumAnnotationText;
            }

            leaderNote.LabelText = txt;
            viewD.LeaderNoteObjects.Add(leaderNote);
        }
        /// <summary>
        ///  初始化电极俯视图尺寸
        /// </summary>
        /// <param name="viewD"></param>
        private void InitElectrodeTopViewDimension(ViewData viewD)
        {
            SheetData sheet = viewD.ParentSheetData;

            //比例
            double scale = viewD.Scale;
            //电极头部长度
            double scaledLength = sheet.ElectrodeShapeBox.WcsLength * scale;
            //电极头部宽度
            double scaledWidth = sheet.ElectrodeShapeBox.WcsWidth * scale;

            // Head dimensions appear only when their points are in SheetPoints, which
            // InitCalcElectrodePoint does only when the head box differs from the whole box on
            // that axis.
            if (sheet.SheetPoints.Contains(sheet.ElectrodeShapeFrontPoint) && sheet.SheetPoints.Contains(sheet.ElectrodeShapeBackPoint))
            {
                //电极头部y前后对像
                var dimy = new DimensionObject();
                dimy.DimensionType = DimensionTypeEnum.Vertical;
                dimy.Object1 = sheet.ElectrodeShapeFrontPoint;
                dimy.Object2 = sheet.ElectrodeShapeBackPoint;
                double dx2 = viewD.ViewCenterPoint[0] - sheet.ElectrodeViewBox.WcsLength / 2 * scale - 6;
                double dy2;
                if (scaledWidth < 10) dy2 = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsWidth / 2 * scale + 6;
                else dy2 = viewD.ViewCenterPoint[1];
                dimy.DimensionLocation = new Point3d(dx2, dy2, 0);
                viewD.DimensionObjects.Add(dimy);
            }

            //电极彻底宽度
            scaledWidth = sheet.ElectrodeViewBox.WcsWidth * scale;
            // The base width and length dimensions are always added, between the points at the
            // edges of the max base box.
            var fdimy = new DimensionObject();
            fdimy.DimensionType = DimensionTypeEnum.Vertical;
            fdimy.Object1 = sheet.ElectrodeBaseFrontPoint;
            fdimy.Object2 = sheet.ElectrodeBaseBackPoint;
            double fdx2 = viewD.ViewCenterPoint[0] - sheet.ElectrodeViewBox.WcsLength / 2 * scale - 12.5;
            double fdy2;
            if (scaledWidth < 10) fdy2 = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsWidth / 2 * scale + 6;
            else fdy2 = viewD.ViewCenterPoint[1];
            fdimy.DimensionLocation = new Point3d(fdx2, fdy2, 0);
            viewD.DimensionObjects.Add(fdimy);
            if (sheet.SheetPoints.Contains(sheet.ElectrodeShapeLeftPoint) && sheet.SheetPoints.Contains(sheet.ElectrodeShapeRightPoint))
            {
                //电极头部宽度
                var dimx1 = new DimensionObject();
                dimx1.DimensionType = DimensionTypeEnum.Horizontal;
                dimx1.Object1 = sheet.ElectrodeShapeLeftPoint;
                dimx1.Object2 = sheet.ElectrodeShapeRightPoint;
                double dxs;
                if (scaledLength < 10) dxs = viewD.ViewCenterPoint[0] + sheet.ElectrodeViewBox.WcsLength / 2 * scale + 6;
                else dxs = viewD.ViewCenterPoint[0];
                double dys = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsWidth / 2 * scale + 6;
                dimx1.DimensionLocation = new Point3d(dxs, dys, 0);
                viewD.DimensionObjects.Add(dimx1);
            }
            // scaledLength is recomputed from the whole view box before the base length dimension
            // is placed.
            scaledLength = sheet.ElectrodeViewBox.WcsLength * scale;
            //电极彻底X尺寸
            var fdimx = new DimensionObject();
            fdimx.DimensionType = DimensionTypeEnum.Horizontal;
            if (scaledLength < 10) fdx2 = viewD.ViewCenterPoint[0] + sheet.ElectrodeViewBox.WcsLength * scale + 6;
            else fdx2 = viewD.ViewCenterPoint[0];

            fdimx.Object1 = sheet.ElectrodeBaseLeftPoint;
            fdimx.Object2 = sheet.ElectrodeBaseRightPoint;

            fdy2 = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsWidth / 2 * scale + 12.5;

            fdimx.DimensionLocation = new Point3d(fdx2, fdy2, 0);
            viewD.DimensionObjects.Add(fdimx);
            //电极电火花Y坐标尺寸
            DimensionObject dimxx2;
            DimensionPoint pointA = sheet.ElectrodeCenterTopPoint;
            DimensionPoint pointB = sheet.ElectrodeCNCFixturePoint;
            // Fixture dimensions are added only when the fixture point was kept in SheetPoints and
            // the centre top point exists.
            if (pointA != null && sheet.SheetPoints.Contains(pointB))
            {
                //夹爪X坐标点与电极中心不相等
                if (Math.Round(pointA.WcsPoint[0], 2) != Math.Round(pointB.WcsPoint[0], 2))
                {
                    // The fixture is dimensioned in X when its X differs from the centre top at 2
                    // decimals. The text sits 10 units toward the fixture side and comes before
                    // the dimension when the fixture lies on the negative side.
                    dimxx2 = new DimensionObject();
                    dimxx2.DimText = "Fixture";
                    dimxx2.DimensionType = DimensionTypeEnum.Horizontal;
                    double d1x;
                    if (Math.Round(pointB.WcsPoint[0], 2) > Math.Round(pointA.WcsPoint[0], 2))
                    {
                        d1x = viewD.ViewCenterPoint[0] + 10;
                    }
                    else
                    {
                        d1x = viewD.ViewCenterPoint[0] - 10;
                        dimxx2.IsBeforeText = true;
                    }
                    dimxx2.Object1 = pointA;
                    dimxx2.Object2 = pointB;
                    double d2y = viewD.ViewCenterPoint[1] - sheet.ElectrodeViewBox.WcsWidth / 2 * scale - 5;
                    dimxx2.DimensionLocation = new Point3d(d1x, d2y, 0);
                    viewD.DimensionObjects.Add(dimxx2);
                }
                //夹爪Y坐标点与电极中心不相等
                if (Math.Round(pointA.WcsPoint[1], 2) != Math.Round(pointB.WcsPoint[1], 2))
                {
                    // The same check in Y gives a vertical "Fixture" dimension to the right of the
                    // view.
                    dimxx2 = new DimensionObject();
                    dimxx2.DimText = "Fixture";
                    dimxx2.DimensionType = DimensionTypeEnum.Vertical;
                    double d2y;
                    if (Math.Round(pointB.WcsPoint[1], 2) > Math.Round(pointA.WcsPoint[1], 2))
                    {
                        d2y = viewD.ViewCenterPoint[1] + 10;
                    }
                    else
                    {
                        d2y = viewD.ViewCenterPoint[1] - 10;
                        dimxx2.IsBeforeText = true;
                    }
                    dimxx2.Object1 = pointA;
                    dimxx2.Object2 = pointB;
                    double d1x = viewD.ViewCenterPoint[0] + sheet.ElectrodeViewBox.WcsLength / 2 * scale + 5;
                    dimxx2.DimensionLocation = new Point3d(d1x, d2y, 0);
                    viewD.DimensionObjects.Add(dimxx2);
                }
            }

        }
        /// <summary>
        ///  初始化电极前视图尺寸
        /// </summary>
        /// <param name="viewD"></param>
        private void InitElectrodeFrontViewDimension(ViewData viewD)
        {
            SheetData sheet = viewD.ParentSheetData;

            //电极几何长度
            DimensionObject dimensionZ0;
            double dimZx0, dimZy0;
            //比例
            double scale = viewD.Scale;
            //几何端点到电极顶部端点高度
            double geometryToTopHeight = sheet.ElectrodeCenterTopPoint.WcsPoint[2] - sheet.ElectrodeGeometryStartPoint.WcsPoint[2];

            //几何端点到电极顶部端点高度（绝对值）
            double scaledGeometryToTopHeight = geometryToTopHeight * scale;

            // When the height rounds to 0 at one decimal, there is no geometry dimension.
            if (!(Math.Round(geometryToTopHeight, 1) == 0))
            {
                dimensionZ0 = new DimensionObject();
                dimensionZ0.DimensionType = DimensionTypeEnum.Vertical;
                dimensionZ0.Object1 = sheet.ElectrodeGeometryStartPoint;
                dimensionZ0.Object2 = sheet.ElectrodeCenterTopPoint;
                dimZx0 = viewD.ViewCenterPoint[0] - sheet.ElectrodeViewBox.WcsLength / 2 * scale - 6;
                if (scaledGeometryToTopHeight < 10)
                    dimZy0 = viewD.ViewCenterPoint[1] + scaledGeometryToTopHeight + 6;
                else dimZy0 = viewD.ViewCenterPoint[1] + (sheet.ElectrodeViewBox.WcsHeight - geometryToTopHeight) / 2 * scale;
                dimensionZ0.DimensionLocation = new Point3d(dimZx0, dimZy0, 0);
                viewD.DimensionObjects.Add(dimensionZ0);
            }

            //电极头部高度
            var dimensionZ = new DimensionObject();
            // The head height, from the top centre down to the base bottom, is always dimensioned
            // at 12.5 left of the view, and it is moved above the view when the scaled half height
            // is below 12.
            dimensionZ.DimensionType = DimensionTypeEnum.Vertical;
            dimensionZ.Object1 = sheet.ElectrodeCenterTopPoint;
            dimensionZ.Object2 = sheet.ElectrodeCenterBottomPoint;
            double dimZx = viewD.ViewCenterPoint[0] - sheet.ElectrodeViewBox.WcsLength / 2 * scale - 12.5;
            //电极头部高度（绝对值）
            double scaledHalfHeight = sheet.ElectrodeViewBox.WcsHeight / 2 * scale;
            double dimZy;
            if (scaledHalfHeight < 12.00)
                dimZy = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsHeight / 2 * scale + 6;
            else dimZy = viewD.ViewCenterPoint[1];
            dimensionZ.DimensionLocation = new Point3d(dimZx, dimZy, 0);
            viewD.DimensionObjects.Add(dimensionZ);
            // Angle dimensions and height notes follow, and they use the points set here.
            InitElectrodeFrontViewAngleDimensions(viewD);
            InitElectrodeHeightParameterAnnotations(viewD);
        }
        /// <summary>
        ///  初始化电火花主视图高度相关参数注释
        /// </summary>
        private void InitElectrodeHeightParameterAnnotations(ViewData viewD)
        {

            // Off unless the configuration asks for it. The null checks below skip sheets that
            // lack an attribute or the boxes.
            if (DrawingConfig == null || !DrawingConfig.IsShowElectrodeHeightParameterAnnotations)
            {
                return;
            }

            SheetData sheet = viewD.ParentSheetData;
            if (sheet == null || sheet.Attribute == null || sheet.ElectrodeViewBox == null || sheet.ElectrodeBaseMaxBox == null)
            {
                return;
            }
            //底部可用高度
            double baseHeight = Math.Abs(sheet.Attribute.Shape_Height_Maximun);
            // MaxZ is the absolute datum-plane maximum, and BlankZAxis adds the height of the max
            // base box. MaxZ 25 with a base height of 8 gives 33.
            double maxZ = Math.Abs(sheet.Attribute.Datum_Plane_Z_Maximun);
            //基面第一段长度:基准可加工区域长度
            double baseZ = Math.Abs(sheet.ElectrodeBaseMaxBox.WcsHeight);
            //当前设定的最大长度
            double maxCurZ = maxZ + baseZ;
            // Decimal places are clamped to 0 to 10: a setting of 3 gives "F3", 12 gives "F10" and
            // -1 gives "F0".
            int decimalPlaces = Math.Max(0, Math.Min(10, DrawingConfig.DimensionDecimalPlaces));
            string dimensionDecimalPlaces = "F" + decimalPlaces.ToString();
            // The three notes start 14 units to the right of the view at its scaled top edge and
            // are stacked 7 units apart, each with a leader to its own point.
            double baseX = viewD.ViewCenterPoint[0] + sheet.ElectrodeViewBox.WcsLength / 2 * viewD.Scale + 14;
            double baseY = viewD.ViewCenterPoint[1] + sheet.ElectrodeViewBox.WcsHeight / 2 * viewD.Scale;

            AddElectrodeHeightParameterAnnotation(viewD, sheet.ElectrodeCenterTopPoint, $"MinHeight={baseHeight.ToString(dimensionDecimalPlaces)} ({ElectrodeDrawingRes.MinHeight_Annotation})", baseX, baseY);
            AddElectrodeHeightParameterAnnotation(viewD, sheet.ElectrodeCenterBottomPoint, $"BlankZAxis={maxCurZ.ToString(dimensionDecimalPlaces)} ({ElectrodeDrawingRes.BlankZAxis_Annotation})", baseX, baseY - 7);
            AddElectrodeHeightParameterAnnotation(viewD, sheet.ElectrodeGeometryStartPoint, $"MaxZ={maxZ.ToString(dimensionDecimalPlaces)} ({ElectrodeDrawingRes.MaxZ_Annotation})", baseX, baseY - 14);

        }

        /// <summary>
        /// 添加电极视图标签注释
        /// </summary>
        private void AddElectrodeHeightParameterAnnotation(ViewData viewD, DimensionPoint referencePoint, string labelText, double textX, double textY)
        {
            // A note is skipped when its point was never created (tag 0) or the tag does not
            // resolve to a Point.
            if (referencePoint == null || referencePoint.PointTag == 0)
            {
                return;
            }
            Point point = ufs.GetObjectManager().GetTaggedObject(referencePoint.PointTag) as Point;
            if (point == null)
            {
                return;
            }
            //文字字体设置
            string fontName = "helios";
            // The note font follows the UI culture: Chinese and Japanese cultures get their own NX
            // fonts, and every other culture keeps the default.
            switch (Thread.CurrentThread.CurrentUICulture.Name)
            {
                case "zh-CN":
                    fontName = "chinesef_fs";
                    break;
                case "ja":
                case "ja-JP":
                    fontName = "kanji";
                    break;
                default:
                    break;
            }
            LeaderNoteObject textNote = new LeaderNoteObject
            {
                ClassObject = point,
                ArrowsPoint = point.Coordinates,
                TextPoint = new Point3d(textX, textY, 0),
                LocationType = LeaderNoteBase.LeaderSide.Left,
                LabelText = labelText,
                FontSize = 2.5,
                FontName = fontName
            };
            viewD.LeaderNoteObjects.Add(textNote);
        }

        /// <summary>
        /// 添加电极视图尺角度尺寸注释
        /// </summary>
        private void InitElectrodeFrontViewAngleDimensions(ViewData viewD)
        {
            // Only the electrode front view with a cone or cylinder face gets an angle dimension.
            // It is placed 10 units below the view centre.
            FaceData faceData = viewD.ParentSheetData.AngleDimensionsCylinderAndConeFaceData;
            if (viewD.ElectrodeViewType != ViewTypeEnum.ElectrodeFrontView || faceData == null)
            {
                return;
            }


            //获取几何长度框

            DetailedBox geLen = viewD.ParentSheetData.ElectrodeBaseBox;

            double dx = Math.Round(faceData.WcsDirection[0], 7);
            double dy = Math.Round(faceData.WcsDirection[1], 7);
            double dz = Math.Round(faceData.WcsDirection[2], 7);
            double x;
            double y = (viewD.ViewCenterPoint[1]) - 10;
            // The side is chosen from the signs of the face direction's X and Z. When Z is
            // positive, negative X puts it left; when Z is not positive, positive X puts it left;
            // every other case puts it right. The dimension sits 4 units past the scaled half
            // length of the base box.
            if (dz > 0)
            {
                if (dx < 0)
                {
                    x = viewD.ViewCenterPoint[0] - geLen.WcsLength / 2 * viewD.Scale - 4;
                }
                else
                {
                    x = viewD.ViewCenterPoint[0] + geLen.WcsLength / 2 * viewD.Scale + 4;
                }
            }
            else
            {
                if (dx > 0)
                {
                    x = viewD.ViewCenterPoint[0] - geLen.WcsLength / 2 * viewD.Scale - 4;
                }
                else
                {
                    x = viewD.ViewCenterPoint[0] + geLen.WcsLength / 2 * viewD.Scale + 4;
                }
            }

            // The location is kept on the sheet as well. The dimension object itself gets only a
            // location and a type here, with no objects.
            viewD.ParentSheetData.ElectrodeAngleDimensionLocation = new Point3d(x, y, 0);

            DimensionObject dimensionZ = new DimensionObject();
            dimensionZ.DimensionLocation = new Point3d(x, y, 0);
            dimensionZ.DimensionType = DimensionTypeEnum.Vertical;
            viewD.AngleDimensionObject = dimensionZ;
        }
        /// <summary>
        /// 初始化零件俯视图的包围盒
        /// </summary>
        /// <param name="sheet"></param>
        private void InitPartViewBox(SheetData sheet)
        {
            // The part view box merges the workpiece boxes from CalcWorkpieceBox with the
            // electrode bodies, all in the part matrix.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);

            //计算头视图外框包围盒
            List<DetailedBox> viewBoxs = new List<DetailedBox>();
            viewBoxs.AddRange(Workpiece.PartBoxs);
            foreach (var item in sheet.ElectrodeBodyTags)
            {
                viewBoxs.Add(new DetailedBox(item, 0));
            }

            sheet.PartsViewBox = CalcTools.MergerDetailedBox(viewBoxs.ToArray());
            //计算剖视图包围盒
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.AllViewMatrixs[ViewTypeEnum.PartIsometricView]);
            viewBoxs = new List<DetailedBox>();
            foreach (var item in Workpiece.PartsBodyTags)
            {
                viewBoxs.Add(new DetailedBox(item, 0));
            }
            foreach (var item in sheet.ElectrodeBodyTags)
            {
                viewBoxs.Add(new DetailedBox(item, 0));
            }

            sheet.PartIsometricViewBox = CalcTools.MergerDetailedBox(viewBoxs.ToArray());
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
        }


        /// <summary>
        /// 生成图纸名称
        /// </summary>
        /// <param name="sheet"></param>
        private void InitSheetName(SheetData sheet)
        {

            //图纸名称
            string sheetName = sheet.Attribute.Electorde_ID + "_" + string.Join("_", sheet.ParentDrawingData.Workpiece.ShortPartNames.ToArray());
            // The plain name joins the electrode ID with the short part names; the second form
            // also includes the mold ID. Both are cut to 126 characters before any suffix.
            string sheetNameByMouldId = sheet.Attribute.Electorde_ID + "_" + ((ElectrodeAttribute)sheet.Attribute).Mould_ID + "_" + string.Join("_", sheet.ParentDrawingData.Workpiece.ShortPartNames.ToArray());
            if (sheetName.Length > 126)
            {
                sheetName = sheetName.Substring(0, 126);
            }
            if (sheetNameByMouldId.Length > 126)
            {
                sheetNameByMouldId = sheetNameByMouldId.Substring(0, 126);
            }

            //多体电极图纸名称
            if (sheet.MultiBodyElectrode != null)
            {
                // The multi-body suffix is added after the cut, so the name can go past 126 unless
                // the coordinate step below trims it.
                sheetName += " W" + sheet.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition.ToString();
                sheetNameByMouldId += " W" + sheet.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition.ToString();
            }

            //选中坐标系名称不为空的场合
            if (!string.IsNullOrWhiteSpace(SelectedCoordinateName))
            {

                // With a coordinate suffix, the base is cut so that the base plus the suffix fits
                // in 126. A 130-character name with "_A" keeps 124 characters, then "_A" is added.
                string tag = "_" + SelectedCoordinateName;
                int maxBaseLength = Math.Max(0, 126 - tag.Length);
                sheetName = sheetName.Substring(0, Math.Min(sheetName.Length, maxBaseLength)) + tag;
                sheetNameByMouldId = sheetNameByMouldId.Substring(0, Math.Min(sheetNameByMouldId.Length, maxBaseLength)) + tag;
            }
            // The sheet uses the plain form; the mold-ID form is used only to find old sheets to
            // delete.
            sheet.SheetName = sheetName;
            //如果不需要电极图 不需要删除电极的相关图
            if (!ParentData.UseElectrodeDrawing)
            {
                return;
            }

            List<DrawingSheet> drawingSheets = new List<DrawingSheet>();
            // Drawing sheets matching either name form are deleted, so regenerating does not leave
            // an old sheet with the same name.
            foreach (var item in DisplayPart.DrawingSheets.ToArray())
            {
                if (item.Name == sheet.SheetName || item.Name == sheetNameByMouldId)
                {
                    drawingSheets.Add(item);
                }
            }
            foreach (var item in drawingSheets)
            {
                ufs.Obj.DeleteObject(item.Tag);
            }
        }

        /// <summary>
        /// 初始计算零件坐标点
        /// </summary>
        /// <param name="sheet"></param>
        private void InitCalcPartPoint(SheetData sheet)
        {
            // All part points are built in the part matrix. The centre point is the sheet origin,
            // and the max and min Z points lie on the WCS Z axis, not over the box centre.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);

            DetailedBox partBox = sheet.ParentDrawingData.Workpiece.SymmetryPartBox;

            //初始化尺寸计算用的坐标点
            sheet.PartCenterDimPoint = new DimensionPoint(sheet.SheetCoordinates.OriginPoint);
            // The corner points are all at the box's maximum Z; the part views dimension between
            // them.
            sheet.PartCenterMaxZPoint = new DimensionPoint(new double[] { 0, 0, partBox.WcsMaxZ });
            sheet.PartCenterMinZPoint = new DimensionPoint(new double[] { 0, 0, partBox.WcsMinZ });
            sheet.PartLeftTopPoint = new DimensionPoint(new double[] { partBox.WcsMinX, partBox.WcsMaxY, partBox.WcsMaxZ });

            sheet.PartLeftBottomPoint = new DimensionPoint(new double[] { partBox.WcsMinX, partBox.WcsMinY, partBox.WcsMaxZ });
            sheet.PartRightTopPoint = new DimensionPoint(new double[] { partBox.WcsMaxX, partBox.WcsMaxY, partBox.WcsMaxZ });


            //参考坐标数据：工件Z正负方向的坐标点
            if (ZDatumPoint != null)
            {
                Point3d point = new Point3d(ZDatumPoint[0], ZDatumPoint[1], ZDatumPoint[2]);

                sheet.PartZDatumPoint = new DimensionPoint(point);
                sheet.SheetPoints.Add(sheet.PartZDatumPoint);
            }

            sheet.SheetPoints.Add(sheet.PartCenterDimPoint);
            sheet.SheetPoints.Add(sheet.PartCenterMaxZPoint);
            sheet.SheetPoints.Add(sheet.PartCenterMinZPoint);
            sheet.SheetPoints.Add(sheet.PartLeftTopPoint);
            sheet.SheetPoints.Add(sheet.PartLeftBottomPoint);
            sheet.SheetPoints.Add(sheet.PartRightTopPoint);

            //初始化零件倾斜角点（基准面法相 突出面法向）

            //基准面的法相
            if (sheet.ParentDrawingData.Workpiece.AngleDimensionsFaceData == null)
            {
                return;
            }

            FaceData datumFaceData = sheet.ParentDrawingData.Workpiece.AngleDimensionsFaceData;
            DetailedBox targetBox = sheet.ParentDrawingData.Workpiece.AngleDimensionsFaceBox;

            double dx = Math.Round(datumFaceData.WcsDirection[0], 7);
            double dy = Math.Round(datumFaceData.WcsDirection[1], 7);
            double dz = Math.Round(datumFaceData.WcsDirection[2], 7);


            //获取向量比
            double c = targetBox.WcsLength * dz;
            // c and b are the face box length scaled by the direction's Z and X. A length of 20
            // with direction (0.6, 0, 0.8) gives c 16 and b 12.
            double b = targetBox.WcsLength * dx;

            // The center line runs 5 units past the workpiece box at its minimum Y and Z; some
            // branches swap its ends.
            double[] clp = new double[] { partBox.WcsMinX - 5, partBox.WcsMinY, partBox.WcsMinZ };
            double[] crp = new double[] { partBox.WcsMaxX + 5, partBox.WcsMinY, partBox.WcsMinZ };

            double[] ls;
            double[] rs;
            // The signs of Z and X pick which end the center line starts from and where the angle
            // line runs. In the example Z and X are positive, so ls is (MaxX - 16, MinY, MinZ +
            // 12) and rs is (MaxX, MinY, MinZ).
            if (dz < 0)
            {
                //向下突出
                if (dx < 0)
                {
                    clp = new double[] { partBox.WcsMinX - 5, partBox.WcsMinY, partBox.WcsMinZ };
                    crp = new double[] { partBox.WcsMaxX + 5, partBox.WcsMinY, partBox.WcsMinZ };
                    ls = new double[] {
                        targetBox.WcsMaxX -  Math.Abs(c),
                        targetBox.WcsMinY,
                        partBox.WcsMinZ+ Math.Abs(b) };

                    rs = new double[] { targetBox.WcsMaxX, targetBox.WcsMinY, partBox.WcsMinZ };
                }
                else
                {
                    crp = new double[] { partBox.WcsMinX - 5, partBox.WcsMinY, partBox.WcsMinZ };
                    clp = new double[] { partBox.WcsMaxX + 5, partBox.WcsMinY, partBox.WcsMinZ };
                    ls = new double[]
                    {
                        targetBox.WcsMinX +  Math.Abs(c),
                        targetBox.WcsMinY,
                        partBox.WcsMinZ +  b
                    };
                    rs = new double[] { targetBox.WcsMinX, targetBox.WcsMinY, partBox.WcsMinZ };
                }
            }
            else
            {
                if (dx > 0)
                {
                    clp = new double[] { partBox.WcsMinX - 5, partBox.WcsMinY, partBox.WcsMinZ };
                    crp = new double[] { partBox.WcsMaxX + 5, partBox.WcsMinY, partBox.WcsMinZ };

                    ls = new double[] {
                        targetBox.WcsMaxX -  Math.Abs(c),
                        targetBox.WcsMinY,
                        partBox.WcsMinZ +  b };
                    rs = new double[] { targetBox.WcsMaxX, targetBox.WcsMinY, partBox.WcsMinZ };
                }
                else
                {
                    crp = new double[] { partBox.WcsMinX - 5, partBox.WcsMinY, partBox.WcsMinZ };
                    clp = new double[] { partBox.WcsMaxX + 5, partBox.WcsMinY, partBox.WcsMinZ };

                    ls = new double[]
                    {
                        targetBox.WcsMinX +  Math.Abs(c),
                        targetBox.WcsMinY,
                        partBox.WcsMinZ +  Math.Abs(b)
                    };
                    rs = new double[] { targetBox.WcsMinX, targetBox.WcsMinY, partBox.WcsMinZ };
                }

            }

            // The four line points are converted from the part WCS to absolute coordinates.
            sheet.PartAngleCenterlineStart = CalcTools.GetAbsPoint3d(clp);
            sheet.PartAngleCenterlineEnd = CalcTools.GetAbsPoint3d(crp);
            sheet.PartAngleLineStart = CalcTools.GetAbsPoint3d(ls);
            sheet.PartAngleLineEnd = CalcTools.GetAbsPoint3d(rs);

        }

        /// <summary>
        /// 初始计算电极坐标点
        /// </summary>
        /// <param name="sheet"></param>
        private void InitCalcElectrodePoint(SheetData sheet)
        {
            //计算电极坐标轴尺寸

            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.ElectrodeM3x3);


            // All electrode points are built in the electrode matrix from the view box, the base
            // boxes and the shape box that GetElectrodeBox set.
            DetailedBox viewBox = sheet.ElectrodeViewBox;
            DetailedBox baseFaceBox = sheet.ElectrodeBaseBox;
            DetailedBox maxBaseBox = sheet.ElectrodeBaseMaxBox;
            DetailedBox shapeBox = sheet.ElectrodeShapeBox;

            //电极前视图尺寸计算用的坐标点
            sheet.ElectrodeGeometryStartPoint = new DimensionPoint(new double[] { viewBox.WcsMinX + viewBox.WcsLength / 2, viewBox.WcsMinY + viewBox.WcsWidth / 2, maxBaseBox.WcsMaxZ });
            sheet.ElectrodeCenterTopPoint = new DimensionPoint(new double[] { viewBox.WcsMinX + viewBox.WcsLength / 2, viewBox.WcsMinY + viewBox.WcsWidth / 2, viewBox.WcsMaxZ });
            sheet.ElectrodeCenterBottomPoint = new DimensionPoint(new double[] { viewBox.WcsMinX + viewBox.WcsLength / 2, viewBox.WcsMinY + viewBox.WcsWidth / 2, maxBaseBox.WcsMinZ });
            // The base edge points sit on the sides of the max base box at the base face's minimum
            // Z. The top view uses them for the base width and length.
            sheet.ElectrodeBaseBackPoint = new DimensionPoint(new double[] { maxBaseBox.WcsMinX + maxBaseBox.WcsLength / 2, maxBaseBox.WcsMaxY, baseFaceBox.WcsMinZ });
            sheet.ElectrodeBaseFrontPoint = new DimensionPoint(new double[] { maxBaseBox.WcsMinX + maxBaseBox.WcsLength / 2, maxBaseBox.WcsMinY, baseFaceBox.WcsMinZ });
            sheet.ElectrodeBaseLeftPoint = new DimensionPoint(new double[] { maxBaseBox.WcsMinX, maxBaseBox.WcsMinY + maxBaseBox.WcsWidth / 2, baseFaceBox.WcsMinZ });
            sheet.ElectrodeBaseRightPoint = new DimensionPoint(new double[] { maxBaseBox.WcsMaxX, maxBaseBox.WcsMinY + maxBaseBox.WcsWidth / 2, baseFaceBox.WcsMinZ });

            sheet.ElectrodeShapeBackPoint = new DimensionPoint(new double[] { shapeBox.WcsMinX + shapeBox.WcsLength / 2, shapeBox.WcsMaxY, shapeBox.WcsMinZ });
            sheet.ElectrodeShapeFrontPoint = new DimensionPoint(new double[] { shapeBox.WcsMinX + shapeBox.WcsLength / 2, shapeBox.WcsMinY, shapeBox.WcsMinZ });
            sheet.ElectrodeShapeLeftPoint = new DimensionPoint(new double[] { shapeBox.WcsMinX, shapeBox.WcsMinY + shapeBox.WcsWidth / 2, shapeBox.WcsMinZ });
            sheet.ElectrodeShapeRightPoint = new DimensionPoint(new double[] { shapeBox.WcsMaxX, shapeBox.WcsMinY + shapeBox.WcsWidth / 2, shapeBox.WcsMinZ });

            sheet.SheetPoints.Add(sheet.ElectrodeGeometryStartPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeCenterTopPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeCenterBottomPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeBaseBackPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeBaseFrontPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeBaseLeftPoint);
            sheet.SheetPoints.Add(sheet.ElectrodeBaseRightPoint);
            //只有电极的XY发生编译的情况会用到
            if (Math.Round(shapeBox.WcsMinY, 2) != Math.Round(viewBox.WcsMinY, 2) || Math.Round(shapeBox.WcsMaxY, 2) != Math.Round(viewBox.WcsMaxY, 2))
            {
                sheet.SheetPoints.Add(sheet.ElectrodeShapeBackPoint);
                sheet.SheetPoints.Add(sheet.ElectrodeShapeFrontPoint);
            }
            if (Math.Round(shapeBox.WcsMinX, 2) != Math.Round(viewBox.WcsMinX, 2) || Math.Round(shapeBox.WcsMaxX, 2) != Math.Round(viewBox.WcsMaxX, 2))
            {
                sheet.SheetPoints.Add(sheet.ElectrodeShapeLeftPoint);
                sheet.SheetPoints.Add(sheet.ElectrodeShapeRightPoint);
            }


            //电极夹爪中心点


            double[] abslItemPoint = sheet.ElectrodeCenterTopPoint.WcsPoint;
            // The CNC point is converted to this WCS, and its Z is dropped to the bottom of the
            // view box.
            var point1 = CalcTools.GetWCSPoint(sheet.ElectrodeCNCPoint);
            //x,y坐标不变 Z坐标等于电极的最低点
            point1[2] = viewBox.WcsMinZ;
            sheet.ElectrodeCNCFixturePoint = new DimensionPoint(point1);
            // The fixture point joins SheetPoints only when its X or Y differs from the centre top
            // point, which is the case the fixture dimension expects.
            if (Math.Round(point1[0], 2) != Math.Round(abslItemPoint[0]) || Math.Round(point1[1], 2) != Math.Round(abslItemPoint[1]))
            {
                sheet.SheetPoints.Add(sheet.ElectrodeCNCFixturePoint);
            }


            //初始化电极角度尺寸评议点
            FaceData datumFace = sheet.AngleDimensionsCylinderAndConeFaceData;
            // Angle lines for the electrode need the cone or cylinder face to have no Y part in
            // its direction in this frame.
            if (datumFace != null && Math.Round(datumFace.WcsDirection[1], 5) == 0)
            {
                //x y z 三个方向系数
                DetailedBox detailedBox = new DetailedBox(datumFace.NxTag, 0);
                double dx = Math.Round(datumFace.WcsDirection[0], 7);
                double dy = Math.Round(datumFace.WcsDirection[1], 7);
                double dz = Math.Round(datumFace.WcsDirection[2], 7);

                //获取向量比
                double c = detailedBox.WcsLength * 0.8 * dz;
                double b = detailedBox.WcsLength * 0.8 * dx;

                //可能的计算值
                double[] lp = new double[] { baseFaceBox.WcsMinX - 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };
                double[] rp = new double[] { baseFaceBox.WcsMaxX + 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };

                double[] ls;
                double[] rs;
                if (dz > 0)
                {
                    if (dx < 0)
                    {
                        lp = new double[] { baseFaceBox.WcsMinX - 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };
                        rp = new double[] { baseFaceBox.WcsMaxX + 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };

                        ls = new double[] { datumFace.WcsPoint[0] - Math.Abs(b), baseFaceBox.WcsMinY, datumFace.WcsPoint[2] + c };
                        rs = new double[] { datumFace.WcsPoint[0] + Math.Abs(b), baseFaceBox.WcsMinY, datumFace.WcsPoint[2] - c };
                    }
                    else
                    {
                        rp = new double[] { baseFaceBox.WcsMinX - 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };
                        lp = new double[] { baseFaceBox.WcsMaxX + 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };

                        ls = new double[] { datumFace.WcsPoint[0] + Math.Abs(b), baseFaceBox.WcsMinY, datumFace.WcsPoint[2] + c };
                        rs = new double[] { datumFace.WcsPoint[0] - Math.Abs(b), baseFaceBox.WcsMinY, datumFace.WcsPoint[2] - c };
                    }
                }
                else
                {
                    if (dx > 0)
                    {
                        lp = new double[] { baseFaceBox.WcsMinX - 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };
                        rp = new double[] { baseFaceBox.WcsMaxX + 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };

                        ls = new double[] { datumFace.WcsPoint[0] - Math.Abs(c), baseFaceBox.WcsMinY, datumFace.WcsPoint[2] + b };
                        rs = new double[] { datumFace.WcsPoint[0], baseFaceBox.WcsMinY, datumFace.WcsPoint[2] };
                    }
                    else
                    {
                        rp = new double[] { baseFaceBox.WcsMinX - 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };
                        lp = new double[] { baseFaceBox.WcsMaxX + 2, baseFaceBox.WcsMinY, baseFaceBox.WcsMaxZ };

                        ls = new double[] { datumFace.WcsPoint[0] + Math.Abs(b), baseFaceBox.WcsMinY, datumFace.WcsPoint[2] + Math.Abs(c) };
                        rs = new double[] { datumFace.WcsPoint[0], baseFaceBox.WcsMinY, datumFace.WcsPoint[2] };
                    }
                }
                sheet.ElectrodeAngleCenterlineStart = CalcTools.GetAbsPoint3d(lp);
                sheet.ElectrodeAngleCenterlineEnd = CalcTools.GetAbsPoint3d(rp);
                sheet.ElectrodeAngleLineStart = CalcTools.GetAbsPoint3d(ls);
                sheet.ElectrodeAngleLineEnd = CalcTools.GetAbsPoint3d(rs);

            }

            // The WCS goes back to the part matrix for the steps after this one.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);

        }
        /// <summary>
        /// 创建点
        /// </summary>
        /// <param name="sheet"></param>
        private void CreatePoint(SheetData sheet)
        {
            // Creates an NX point in the work part for each SheetPoint that has no tag yet, using
            // absolute coordinates, and puts it on the configured temporary layer. Calling it
            // again creates no duplicates.
            foreach (var item in sheet.SheetPoints)
            {

                if (item.PointTag != 0)
                {
                    continue;
                }

                Point point = Session.GetSession().Parts.Work.Points.CreatePoint(new Point3d(item.AbsPoint[0], item.AbsPoint[1], item.AbsPoint[2]));
                ufs.Obj.SetLayer(point.Tag, DrawingConfig.TempLayer);
                item.PointTag = point.Tag;
            }
        }
        /// <summary>
        /// 获取图纸零件列表
        /// </summary>
        public bool GetSheetParts()
        {
            // When the subclass finds no workpiece objects, the user is told to pick a component
            // and names are not computed.
            bool isOk = GetPartsObjects();
            if (!isOk)
            {
                UI.GetUI().NXMessageBox.Show(ToolsRes.Prompt, NXMessageBox.DialogType.Information, ToolsRes.Please_select_a_component);
                return isOk;
            }

            //获取工件名称
            GetWorkpieceName();
            return isOk;
        }
        /// <summary>
        ///  获取工件名称
        /// </summary>
        /// <returns></returns>
        protected void GetWorkpieceName()
        {


            // Names come from the workpiece component names. When there are none, they come from
            // the picked objects instead: component display names and body names, skipping empty
            // ones and duplicates.
            List<string> names = new List<string>();
            names.AddRange(Workpiece.ComponentNames);
            //传入工件为实体的情况
            if (names.Count < 1)
            {
                foreach (var item in Workpiece.PartNXobjects)
                {
                    string name = item.Name;
                    if (item is Component)
                    {
                        var com = item as Component;
                        name = com.DisplayName;
                    }
                    else if (item is Body)
                    {
                        var body = item as Body;
                        name = body.Name;
                    }
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }
                    if (!names.Contains(name))
                    {
                        names.Add(name);
                    }
                }
            }

            List<string> wn = new List<string>();
            //获取模号
            string moldNum = ParentData.Informaion.Mold_Number;
            // Each short name drops every occurrence of the mold number, then one leading '-' and
            // then one leading '_'. For mold "M1", "M1-CORE" becomes "CORE". A name that ends up
            // empty keeps its full form.
            foreach (var name in names)
            {
                string ss = string.IsNullOrEmpty(moldNum) ? name : name.Replace(moldNum, "");
                if (ss.StartsWith("-"))
                {
                    ss = Regex.Replace(ss, "^-", "");
                }
                if (ss.StartsWith("_"))
                {
                    ss = Regex.Replace(ss, "^_", "");
                }
                if (string.IsNullOrEmpty(ss))
                {
                    ss = name;
                }
                if (!wn.Contains(ss))
                {
                    wn.Add(ss);
                }
            }
            // The short names are deduplicated and sorted, so sheet names do not depend on the
            // order of picking.
            wn.Sort();
            Workpiece.ComponentNames = names;
            Workpiece.ShortPartNames = wn;
        }
        /// <summary>
        ///  计算工件包围盒影响尺寸标注的进对方
        /// </summary>
        protected void CalcWorkpieceBox()
        {
            // Sheets must not be empty, and ShortPartNames must already be set by
            // GetWorkpieceName. The first sheet's mold ID is put at the front of the short names
            // unless some name already contains it.
            bool modelNameIsExist = false;
            foreach (var item in Workpiece.ShortPartNames)
            {
                if (item.Contains(Sheets[0].Attribute.Mould_ID))
                {
                    modelNameIsExist = true;
                }
            }
            if (!modelNameIsExist)
            {
                Workpiece.ShortPartNames.Insert(0, Sheets[0].Attribute.Mould_ID);
            }

            // The workpiece is measured in the frame captured when this object was constructed.
            DisplayPart.WCS.SetOriginAndMatrix(PartPoint, PartM3x3);
            //需要隐藏的部件
            foreach (var item in DisplayPart.Bodies.ToArray())
            {
                // Each body that is not an electrode, not a picked workpiece object and on a layer
                // from 1 to 256 is erased from the views when it is blanked on a layer that is not
                // inactive, or when it sits on a workpiece layer.
                if (PropertyTool.IsElectrode(item))
                {

                    continue;
                }
                if (Workpiece.PartNXobjects.Contains(item))
                {
                    continue;
                }

                if (item.Layer < 1 || item.Layer > 256)
                {
                    continue;
                }
                ufs.Layer.AskStatus(item.Layer, out int status);
                if ((status != UFConstants.UF_LAYER_INACTIVE_LAYER && item.IsBlanked) || Workpiece.PartLayers.Contains(item.Layer))
                {
                    EraseObjects.Add(item);
                }
            }



            //计算并集零件融入框


            List<DetailedBox> partBoxs = new List<DetailedBox>();
            foreach (var item in Workpiece.PartsBodyTags)
            {
                partBoxs.Add(new DetailedBox(item, 0));
            }
            // The symmetry box is computed only while it is still null, so later calls keep the
            // first box, while PartBoxs is rebuilt on every call.
            if (Workpiece.SymmetryPartBox == null)
            {
                Workpiece.SymmetryPartBox = CalcTools.MergerDetailedBox(partBoxs.ToArray());
            }
            if (Workpiece.AngleDimensionsFace != null)
            {
                Workpiece.AngleDimensionsFaceData = new FaceData(Workpiece.AngleDimensionsFace.Tag);
                Workpiece.AngleDimensionsFaceBox = new DetailedBox(Workpiece.AngleDimensionsFace.Tag, 0);
            }
            Workpiece.PartBoxs = partBoxs;
        }
        /// <summary>
        /// 应用配置数据
        /// </summary>
        /// <param name="sheet"></param>
        private void InitElectrodeDrawData(SheetData sheet)
        {
            // Copies the page, projection and spacing settings from the configuration and the
            // sheet's boxes into one layout input. Integer rectangles become RectangleF and box
            // sizes become float Size3D.
            ElectrodeDrawData data = new ElectrodeDrawData();
            data.PageSize = DrawingConfig.PageSize;
            data.ProjectionAngle = DrawingConfig.ProjectionAngle;
            data.ElectrodeProjectionAngle = DrawingConfig.ElectrodeProjectionAngle;
            data.CoordinaterDimensionSize = DrawingConfig.CoordinaterDimensionSize;
            data.ElectrodeTopAndFontViewInterval = DrawingConfig.ElectrodeTopAndFontViewInterval;
            data.PartTopAndFontViewInterval = DrawingConfig.PartTopAndFontViewInterval;
            data.ReferenceAngleTagsWidth = DrawingConfig.ReferenceAngleTagsWidth;


            System.Drawing.Rectangle rect = DrawingConfig.PartViewArea;
            data.PartArea = new RectangleF(rect.X, rect.Y, rect.Width, rect.Height);

            //工件和电极总包围盒
            data.ElectrodeAndPartSize = new Size3D((float)sheet.PartsViewBox.WcsLength, (float)sheet.PartsViewBox.WcsWidth, (float)sheet.PartsViewBox.WcsHeight);

            //工件和电极润轴测图包围盒
            data.ElectrodeAndPartIsometricSize = new Size3D((float)sheet.PartIsometricViewBox.WcsLength, (float)sheet.PartIsometricViewBox.WcsWidth, (float)sheet.PartIsometricViewBox.WcsHeight);


            //电极局部定位视图配置
            System.Drawing.Rectangle rect1 = DrawingConfig.ElectrodeViewArea;
            data.ElectrodeArea = new RectangleF(rect1.X, rect1.Y, rect1.Width, rect1.Height);
            //电极包围盒
            data.ElectrodeSize = new Size3D((float)sheet.ElectrodeViewBox.WcsLength, (float)sheet.ElectrodeViewBox.WcsWidth, (float)sheet.ElectrodeViewBox.WcsHeight);
            //电极润轴图包围盒
            data.ElectrodeIsometricSize = new Size3D((float)sheet.ElectrodeIsometricViewBox.WcsLength, (float)sheet.ElectrodeIsometricViewBox.WcsWidth, (float)sheet.ElectrodeIsometricViewBox.WcsHeight);
            //电极最大高度基准区域包围盒
            data.ElectrodeDatumZoomSize = new Size3D((float)sheet.ElectrodeDatumZoomBox.WcsLength, (float)sheet.ElectrodeDatumZoomBox.WcsWidth, (float)sheet.ElectrodeDatumZoomBox.WcsHeight);


            System.Drawing.Rectangle rect2 = DrawingConfig.PartIsometricView;
            data.PartIsometricView = new RectangleF(rect2.X, rect2.Y, rect2.Width, rect2.Height);


            System.Drawing.Rectangle rect3 = DrawingConfig.ElectrodeIsometricView;
            data.ElectrodeIsometricView = new RectangleF(rect3.X, rect3.Y, rect3.Width, rect3.Height);

            System.Drawing.Rectangle rect4 = DrawingConfig.ElectrodeDatumPartialView;
            data.DatumZoomView = new RectangleF(rect4.X, rect4.Y, rect4.Width, rect4.Height);
            // 侧视图
            System.Drawing.Rectangle rectSide = DrawingConfig.PartSideView;
            data.PartSideView = new RectangleF(rectSide.X, rectSide.Y, rectSide.Width, rectSide.Height);
            // Both layout objects are rebuilt for each sheet; InitView takes every scale and
            // rectangle from them.
            sheet.electrodeArea = new ElectrodeAreaLayout(data);
            sheet.partAreaLayout = new ElectordePartAreaLayout(data, DrawingConfig);
        }
        /// <summary>
        /// 计算并集电极清单表格数据
        /// </summary>
        private void ClacAsmSheet()
        {
            if (!ParentData.UseEDMListDrawing)
            {
                return;
            }
            // Rows per list page come from the configuration, with a minimum of 10.
            int maxRow = DrawingConfig.MaxNumberRowsInTheTable;
            //最小行数不得小于10行
            if (maxRow < 10)
            {
                maxRow = 10;
            }
            Dictionary<int, List<SheetData>> dic = new Dictionary<int, List<SheetData>>();
            int sheetIndex = 0;
            int pageNum = 0;

            var totalTime = 0;
            foreach (var item in Sheets)
            {
                // Sheets are split into pages of maxRow entries. With 23 sheets and 10 rows, pages
                // 1 and 2 hold 10 each and page 3 holds 3.
                if (sheetIndex % maxRow == 0)
                {
                    pageNum++;
                    dic.Add(pageNum, new List<SheetData>());
                }
                List<SheetData> list = dic[pageNum];
                list.Add(item);

                //累加 加工用时数据【粗加工用时+中期加工+精加工】
                totalTime += item.Attribute.Rough_Count;
                totalTime += item.Attribute.Semi_Finish_Count;
                totalTime += item.Attribute.Fine_Count;
                sheetIndex++;
            }
            // Pages are appended to AsmListSheets, so a second run adds another set of pages.
            foreach (var item in dic)
            {
                EDMListSheetData data = new EDMListSheetData(this);
                data.PageNumber = item.Key;
                data.PageCount = dic.Count;
                data.AddSheetDatas(item.Value, Sheets.Count, totalTime);
                AsmListSheets.Add(data);
            }

        }

        public void ElectrodeDrawingTest()
        {
            // For each sheet, the layout's test drawing and four rectangles from the default
            // configuration (not DrawingConfig) are drawn, so the same default rectangles are
            // drawn once per sheet.
            foreach (var data in Sheets)
            {
                data.partAreaLayout.DrawTest();

                DwgUtils.DrawRectangle(GalnoZo.Config.ConfigData.Config.DefaultElectrodeDrawingConfig.ElectrodeDatumPartialView);

                DwgUtils.DrawRectangle(GalnoZo.Config.ConfigData.Config.DefaultElectrodeDrawingConfig.PartIsometricView);

                DwgUtils.DrawRectangle(GalnoZo.Config.ConfigData.Config.DefaultElectrodeDrawingConfig.ElectrodeIsometricView);

                DwgUtils.DrawRectangle(GalnoZo.Config.ConfigData.Config.DefaultElectrodeDrawingConfig.PartSideView);

            }

        }
    }
}
