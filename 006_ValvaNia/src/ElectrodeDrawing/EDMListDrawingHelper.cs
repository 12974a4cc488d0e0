/*
 * Builds NX drafting sheets for EDM list drawings: for each sheet of each electrode drawing entry
 * it creates a sheet from a template, imports the listed modeling views, adds dimensions, labels,
 * QR codes and a ruled table, then updates all imported views together. EDMListDrawingHelper runs
 * that per-sheet sequence. EDMListTableDraw draws the table lines and cell notes inside a
 * configured rectangle. Layer state is shared across the whole run: the configured drawing layer
 * is made the work layer once, and each view then switches the other layers. Order matters: each
 * view must exist before its dimensions, because they are placed by the view's Name.
 */
using GalnoZo.Config;
using GalnoZo.Config.ElectrodeDrawings;
using GalnoZo.Utils;
using DormeTia;
using ValvaNia.Entity;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.Utilities;
using System.Linq;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using NXOpen.UF;
using System.Collections.Generic;
using System.Threading;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Holds the multi-electrode data and a UF session, and turns every EDMListSheetData it
    /// contains into one NX drawing sheet.
    /// </summary>
    public class EDMListDrawingHelper
    {
        /// <summary>
        /// Source of every sheet, view, display part and drawing config value; it is set once in
        /// the constructor.
        /// </summary>
        private MultiElectrodeDrawingData data;
        private DrawingStyleSetting drawingStyleSetting;
        /// <summary>
        /// UF session used for the layer status calls; ImportView and the blanking helpers fetch
        /// their own session instead.
        /// </summary>
        UFSession ufs = UFSession.GetUFSession();

        public EDMListDrawingHelper(MultiElectrodeDrawingData _data)
        {
            data = _data;
            drawingStyleSetting = new DrawingStyleSetting(data.DrawingConfig);
        }

        /// <summary>
        /// The drawing layer is set as work layer before any sheet is built, so LayerOpenColse can
        /// leave it alone for every view. Any exception reaches the caller unchanged, with its
        /// original stack.
        /// </summary>
        public void ToDrawingAsm()
        {
            try
            {
                ufs.Layer.SetStatus(data.DrawingConfig.DrawingLayer, UFConstants.UF_LAYER_WORK_LAYER);

                foreach (ElectrodeDrawingData electrodeData in data.DrawingDatas)//工件的每一个方向生成一个dwg文件。
                {
                    // The counter restarts for each electrode entry, so progress is reported per
                    // entry: an entry with 3 sheets reports 1/3, 2/3, 3/3.
                    var progressCount = 1;
                    var progresTotal = electrodeData.AsmListSheets.Count;
                    foreach (EDMListSheetData sheetData in electrodeData.AsmListSheets)
                    {
                        ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, sheetData.SheetName, progresTotal, progressCount);
                        this.SingleDrawing(sheetData);
                        progressCount++;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Creates one sheet and fills it: attributes, then for each view its layers, import and
        /// dimensions, then labels and table, and finally a single UpdateViews over all imported
        /// views. If sheet creation fails and returns null, the sheet is skipped without an
        /// exception.
        /// </summary>
        private void SingleDrawing(EDMListSheetData sheet)
        {

            DrawingSheet newSheet = CreateDrawingSheet(sheet, data.DrawingConfig.ProjectionAngle);
            if (newSheet == null) { return; }
            DrawingSheetAttribute sheetAttribute = new DrawingSheetAttribute();
            var electrodeName = string.Join("_", sheet.ParentDrawingData.Workpiece.ShortPartNames);

            // The joined name is capped at 120 characters; a 150-character join keeps only its
            // first 120.
            if (electrodeName.Length > 120)
            {
                electrodeName = electrodeName.Substring(0, 120);
            }

            sheetAttribute.Electorde_ID = electrodeName;
            sheetAttribute.Creator = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            // Creation time is local time at the moment the sheet is built.
            sheetAttribute.CreateAt = DateTime.Now;

            PropertyTool.SetProperty(sheetAttribute, newSheet);

            // The new sheet is recorded on the sheet data so callers can reach the NX sheet
            // afterwards.
            sheet.DrawingSheets.Add(newSheet);

            var updateViewsList = new List<DraftingView>();

            foreach (ViewData view in sheet.Views)
            {
                // Layers are switched before the import so the view is created with only this
                // view's open layers active.
                this.LayerOpenColse(view);
                updateViewsList.Add(this.ImportView(newSheet, view));
                ViewDimension(view);
            }
            this.SheetCreateLabels(sheet);
            this.SheetCreateTable(sheet);
            // All views from this sheet are updated in one call, after labels and table are
            // placed.
            Session.GetSession().Parts.Work.DraftingViews.UpdateViews(updateViewsList.ToArray());
        }

        /// <summary>
        /// Uses two builders: the first creates a 1:1 metric sheet from the template with automatic
        /// view creation off. The second reopens that sheet to set its name again. Any error is
        /// shown in an NX message box and null is returned. The finally block destroys whichever
        /// builder is still held.
        /// </summary>
        public DrawingSheet CreateDrawingSheet(EDMListSheetData sheetD, SheetProjectionAngle progectionAngle)
        {
            DraftingDrawingSheetBuilder builder = null;
            try
            {
                var workPart = Session.GetSession().Parts.Work;

                builder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);

                builder.AutoStartViewCreation = false;

                builder.StandardMetricScale = NXOpen.Drawings.DrawingSheetBuilder.SheetStandardMetricScale.S11;
                // The base path and template name are joined directly with no separator added, so
                // the parts must already form a valid path.
                builder.MetricSheetTemplateLocation = $"{PubTools.GetBaseParentPath()}{data.DrawingConfig.AssemblyEDMTemplateName}";
                builder.ScaleNumerator = 1;
                builder.ScaleDenominator = 1;
                builder.Units = DrawingSheetBuilder.SheetUnits.Metric;
                builder.Name = sheetD.SheetName;
                // The cast assumes SheetProjectionAngle values match the NX enum's underlying
                // values.
                builder.ProjectionAngle = (NXOpen.Drawings.DrawingSheetBuilder.SheetProjectAngle)progectionAngle;

                var newSheet = builder.Commit() as DraftingDrawingSheet;

                // The first builder is destroyed here because the variable is reused for the edit
                // builder, which finally then destroys.
                builder.Destroy();
                builder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(newSheet);
                builder.Name = sheetD.SheetName;

                builder.Commit();

                return newSheet;
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Create Sheet", NXOpen.NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return null;
            }
            finally
            {
                builder?.Destroy();
            }
        }

        /// <summary>
        /// Walks layers 1 to 256 and skips the drawing layer, which stays the work layer. Layers
        /// listed in OpenLayers become active and all others inactive. Example: OpenLayers {1, 10}
        /// with drawing layer 200 leaves 1 and 10 active, 200 untouched and the rest inactive.
        /// </summary>
        private void LayerOpenColse(ViewData viewD)
        {
            for (int i = 1; i <= 256; i++)
            {
                if (i == data.DrawingConfig.DrawingLayer) continue;

                if (viewD.OpenLayers.Contains(i)) ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_ACTIVE_LAYER);
                else ufs.Layer.SetStatus(i, UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }
        /// <summary>
        /// Blanks the view's erase and hidden objects in the model, then imports the modeling view
        /// with this name onto the sheet. The import uses the view scale, expanded status and
        /// transferred annotations. The resulting BaseView is stored in viewD.CreatedNewView,
        /// applied styles are committed, and the objects are erased in the view and unblanked in
        /// the model. Last, the view is moved to its target centre.
        /// </summary>
        private DraftingView ImportView(DrawingSheet newSheet, ViewData viewD)
        {
            HideEraseObjects(viewD);

            NXOpen.Part workPart = Session.GetSession().Parts.Work;

            // The modeling view is looked up by name and cast directly, so the name must match an
            // existing modeling view.
            NXOpen.ModelingView modelingView = (NXOpen.ModelingView)workPart.ModelingViews.FindObject(viewD.ViewName);
            UFDraw.ViewInfo viewInfo = new UFDraw.ViewInfo();
            viewInfo.view_scale = viewD.Scale;
            viewInfo.view_status = UFDraw.ViewStatus.Expanded;
            viewInfo.anchor_point = Tag.Null;
            viewInfo.inherit_boundary = false;
            viewInfo.transfer_annotation = true;
            viewInfo.arrangement_name = "";
            viewInfo.model_name = "";
            UFSession theUFSession1 = UFSession.GetUFSession();
            // Temporary placement point; the view is moved to ViewCenterPoint at the end.
            double[] viewPoint = new double[3] { 100, 100, 0.0 };
            Tag basicViewTag;

            theUFSession1.Draw.ImportView(newSheet.Tag, modelingView.Tag, viewPoint, ref viewInfo, out basicViewTag);

            BaseView NewView = NXObjectManager.Get(basicViewTag) as BaseView;
            // ViewDimension and ViewAngleDimension read this view's Name, so this must be set
            // before they run.
            viewD.CreatedNewView = NewView;

            #region 设置隐藏线的线型
            // The view is committed only when a hidden-line font or a non-wireframe style is
            // wanted. When only the font is requested, the rendering style is still written, with
            // the Wireframe value.
            if (viewD.HiddenlineFont || viewD.NxShadingRenderingStyle != NxShadingRenderingStyleOption.Wireframe)
            {
                if (viewD.HiddenlineFont) { NewView.Style.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Hidden; }
                // The cast assumes both shading enums share underlying values.
                NewView.Style.Shading.RenderingStyle = (NXOpen.Preferences.ShadingRenderingStyleOption)viewD.NxShadingRenderingStyle;
                NewView.Commit();
            }
            #endregion

            // Objects are erased inside this view before being unblanked, so they stay out of this
            // view but are visible again in the model for later views.
            EraseObjects(NewView, viewD);
            ShowEraseObjects(viewD);

            theUFSession1.Draw.MoveView(basicViewTag, viewD.ViewCenterPoint);//移动视图到指定位置
            return NewView;

        }

        /// <summary>
        /// Blanks both object lists in the model; ShowEraseObjects reverses exactly these two
        /// lists.
        /// </summary>
        private void HideEraseObjects(ViewData viewD)
        {
            UFSession ufs = UFSession.GetUFSession();
            foreach (var item in viewD.EraseObjects)
            {
                ufs.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_BLANKED);
            }
            foreach (var item in viewD.HideComponents)
            {
                ufs.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_BLANKED);
            }
        }

        private void ShowEraseObjects(ViewData viewD)
        {
            UFSession ufs = UFSession.GetUFSession();
            foreach (var item in viewD.EraseObjects)
            {
                ufs.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
            }
            foreach (var item in viewD.HideComponents)
            {
                ufs.Obj.SetBlankStatus(item.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
            }
        }

        /// <summary>
        /// Hides the components and erases the objects only within the given view, unlike the
        /// model-wide blanking.
        /// </summary>
        private void EraseObjects(BaseView NewView, ViewData viewD)
        {
            NewView.HideComponents(viewD.HideComponents.ToArray());
            NewView.DependentDisplay.Erase(viewD.EraseObjects.ToArray());
        }

        /// <summary>
        /// Places the coordinate first, because coordinate dimensions read
        /// CoordinatePoint.CoordinateTag. Items with IsCoordinate therefore rely on CoordinatePoint
        /// having been set. The method then adds plain dimensions, leader notes and, for front
        /// views, the angle dimension.
        /// </summary>
        private void ViewDimension(ViewData viewD)
        {
            //添加原点坐标。
            if (viewD.CoordinatePoint != null)
            {
                viewD.CoordinatePoint.CoordinateTag = DimensionHelper.CreateCorrdinate(viewD.CoordinatePoint.PointTag, viewD.CreatedNewView.Name);
            }

            foreach (var item in viewD.DimensionObjects)
            {
                if (item.IsCoordinate)
                {
                    DimensionHelper.AddOriginDimension(viewD.CoordinatePoint.CoordinateTag, viewD.CreatedNewView.Name, item, data.DrawingConfig.DimensionDecimalPlaces);
                }
                else
                {
                    //添加尺寸标注
                    if (item.Object1 != null && item.Object2 != null)
                    {
                        DimensionHelper.AddDimension(item, viewD.CreatedNewView.Name, data.DrawingConfig.DimensionDecimalPlaces);
                    }
                }
            }

            //视图标注
            foreach (var leaderItem in viewD.LeaderNoteObjects)
            {
                // Each leader note is tied to the created view before it is drawn.
                leaderItem.View = viewD.CreatedNewView;

                DimensionHelper.DrawSymbolLeaderNote(leaderItem);
            }

            //角度
            if (viewD.ElectrodeViewType == ViewTypeEnum.PartFrontView)
                ViewAngleDimension(viewD, viewD.ParentSheetData.PartAngleCenterlineStart, viewD.ParentSheetData.PartAngleCenterlineEnd, viewD.ParentSheetData.PartAngleLineStart, viewD.ParentSheetData.PartAngleLineEnd);
            else if (viewD.ElectrodeViewType == ViewTypeEnum.ElectrodeFrontView)
                ViewAngleDimension(viewD, viewD.ParentSheetData.ElectrodeAngleCenterlineStart, viewD.ParentSheetData.ElectrodeAngleCenterlineEnd, viewD.ParentSheetData.ElectrodeAngleLineStart, viewD.ParentSheetData.ElectrodeAngleLineEnd);

        }

        /// <summary>
        /// Returns at once without an angle dimension object. Otherwise it expands the view and
        /// creates a centerline (colour 186, centerline font) and an angle line in the display
        /// part. Their tags become dimension points: the angle line as Object1 and the centerline
        /// as Object2. Errors are ignored, the view is always unexpanded, and the dimension is
        /// added afterwards with whatever objects it then holds.
        /// </summary>
        private void ViewAngleDimension(ViewData viewD, Point3d centerLineStart, Point3d centerLineEnd, Point3d angleLineStart, Point3d angleLineEnd)
        {
            if (viewD.AngleDimensionObject == null) { return; }
            // Lines are created in the display part, which is also the part whose views are
            // unexpanded.
            Part workPart = this.data.DisplayPart;
            try
            {
                var dim = viewD.AngleDimensionObject;

                //延长视图
                viewD.CreatedNewView.Expand();
                var dimPoint1 = new DimensionPoint(centerLineStart);
                var dimPoint2 = new DimensionPoint(angleLineStart);
                var centerLine = workPart.Curves.CreateLine(centerLineStart, centerLineEnd);
                centerLine.Color = 186;
                centerLine.LineFont = DisplayableObject.ObjectFont.Centerline;
                centerLine.LineWidth = DisplayableObject.ObjectWidth.One;
                centerLine.RedisplayObject();

                var angleLine = workPart.Curves.CreateLine(angleLineStart, angleLineEnd);
                angleLine.LineWidth = DisplayableObject.ObjectWidth.One;
                angleLine.RedisplayObject();

                dimPoint1.PointTag = centerLine.Tag;
                dimPoint2.PointTag = angleLine.Tag;

                dim.Object1 = dimPoint2;
                dim.Object2 = dimPoint1;

            }
            catch (Exception) { }
            finally
            {
                workPart.Views.UnexpandWork();
            }
            DimensionHelper.AddDimension(viewD.AngleDimensionObject, viewD.CreatedNewView.Name, data.DrawingConfig.DimensionDecimalPlaces);
        }

        /// <summary>
        /// Each configured label is cloned so changes made here never alter the configuration item.
        /// A non-empty DisplayText turns the clone into a generic note with that text, overriding
        /// its configured type.
        /// </summary>
        private void SheetCreateLabels(EDMListSheetData sheetD)
        {
            foreach (var item in sheetD.ViewAssLables)
            {
                ViewLable ellp = null;
                ReflectionTool.Clone(item, ref ellp);
                if (!string.IsNullOrEmpty(item.DisplayText))
                {
                    ellp.Name = item.DisplayText;
                    ellp.ViewLableType = ViewLableTypeEnum.GenericNotes;
                }

                CreateLabel(ellp, sheetD);
            }
        }

        /// <summary>
        /// Dispatches on label type. Most cases set Name to a computed text and add a note with no
        /// source object. Property passes the display part, QR labels go to SheetAddPartQrCode, and
        /// unlisted types draw nothing.
        /// </summary>
        private void CreateLabel(ViewLable viewLable, EDMListSheetData sheetD)
        {
            switch (viewLable.ViewLableType)
            {
                case ViewLableTypeEnum.Property:

                    DimensionHelper.AddNoteByObject(viewLable, data.DisplayPart);

                    break;
                case ViewLableTypeEnum.NumberQRCodde:

                    this.SheetAddPartQrCode(viewLable, sheetD);
                    break;
                case ViewLableTypeEnum.Date:
                    // Short date in the current culture, taken when the label is drawn.
                    viewLable.Name = DateTime.Now.ToShortDateString();
                    DimensionHelper.AddNoteByObject(viewLable, null);

                    break;
                case ViewLableTypeEnum.PageNumber:
                    // Page 2 of 5 gives "Page:2/5".
                    viewLable.Name = $"Page:{sheetD.PageNumber}/{sheetD.PageCount}";
                    DimensionHelper.AddNoteByObject(viewLable, null);

                    break;
                case ViewLableTypeEnum.Mapper:

                    viewLable.Name = ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.MoldParts:
                    // One component name per line.
                    viewLable.Name = string.Join(Environment.NewLine, sheetD.ParentDrawingData.Workpiece.ComponentNames);
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.PartPath:
                    viewLable.Name = data.DisplayPart.FullPath;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingX:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkX;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingY:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkY;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.WorkpieceSettingZ:
                    viewLable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkZ;
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.PartLayer:
                    viewLable.Name = string.Join(",", sheetD.ParentDrawingData.Workpiece.PartLayers.ToArray());
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                case ViewLableTypeEnum.GenericNotes:
                    DimensionHelper.AddNoteByObject(viewLable, null);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Derives a font size from the longest component name. Under 50 characters it keeps the
        /// configured size but at least 10; then 20 below 100, 30 below 150, 40 below 200, 50 below
        /// 250 and 60 below 350. At 350 or more the configured size is kept. It then imports one QR
        /// image per component, stepped right by fontSize + 5. An empty name list makes Max throw.
        /// </summary>
        private void SheetAddPartQrCode(ViewLable viewLable, EDMListSheetData sheetD)
        {
            //计算fontSize
            var fontSize = viewLable.FontSize;
            var nameList = new List<int>();
            foreach (var item in sheetD.ParentDrawingData.Workpiece.ComponentNames)
            {
                nameList.Add(item.Length);
            }
            var max = nameList.Max();

            // Example: a longest name of 120 characters gives 30, so images sit at offsets 0, 35,
            // 70.
            if (max < 50) { if (fontSize < 10) { fontSize = 10; } }
            else if (max < 100) { fontSize = 20; }
            else if (max < 150) { fontSize = 30; }
            else if (max < 200) { fontSize = 40; }
            else if (max < 250) { fontSize = 50; }
            else if (max < 350) { fontSize = 60; }

            // The size is written back to the passed label, so every clone below inherits it.
            viewLable.FontSize = fontSize;

            var i = 0;
            foreach (var item in sheetD.ParentDrawingData.Workpiece.ComponentNames)
            {
                ViewLable ellp = null;
                CloneTool.Clone(viewLable, ref ellp);
                ellp.LabelPositionX += i * (fontSize + 5);

                ellp.Name = item;

                //保存二维码为图片
                var imgPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".jpg");
                Image image = QRCodeTool.GetQRCode(ellp.Name);
                image.Save(imgPath, ImageFormat.Jpeg);

                DimensionHelper.SheetImportImage(ellp, imgPath);
                i++;
            }
        }

        /// <summary>
        /// Sizes the table from the configured area and row height and fills it with this sheet's
        /// columns and rows.
        /// </summary>
        private void SheetCreateTable(EDMListSheetData sheetD)
        {
            var table = new EDMListTableDraw(data.DrawingConfig.AssemblyTableArea, data.DrawingConfig.AssTableRowHeight, sheetD.Columns, sheetD.Rows);

            table.Draw();
        }

    }

    /// <summary>
    /// Draws a ruled table from the top of a rectangle downward: one header row plus one row per
    /// data row, with vertical lines at cumulative column widths.
    /// </summary>
    public class EDMListTableDraw
    {
        private List<EDMListSheetData.ViewColumn> Columns { get; set; }
        private List<EDMListSheetData.ViewRow> Rows { get; set; }
        /// <summary>
        /// Integer System.Drawing rectangle; Y + Height is used as the table's top edge.
        /// </summary>
        private Rectangle Rectangle;
        private double RowHeight;

        public EDMListTableDraw(Rectangle rectangle, double rowHeight, List<EDMListSheetData.ViewColumn> columns, List<EDMListSheetData.ViewRow> rows)
        {
            this.Rectangle = rectangle;
            this.RowHeight = rowHeight;
            this.Columns = columns;
            this.Rows = rows;
        }

        public void Draw()
        {
            this.DrawLine();
        }

        /// <summary>
        /// Runs Rows.Count + 1 passes. Each draws a horizontal line at the current y, writes the
        /// header (first pass) or one data row centred half a row below it, then steps down one
        /// row. A closing bottom line and the vertical lines follow. Example: Y=10, Height=100,
        /// RowHeight=8 and 2 rows give horizontal lines at 110, 102, 94 and 86, with verticals from
        /// 110 down to 86.
        /// </summary>
        private void DrawLine()
        {
            double start_x = this.Rectangle.Left;
            double start_y = this.Rectangle.Y + this.Rectangle.Height;
            // Horizontal lines always span to the rectangle's right edge, independent of the
            // column widths.
            double end_x = this.Rectangle.Right;
            double end_y = this.Rectangle.Y + this.Rectangle.Height;

            //绘制水平线,绘制表头和内容
            var labelX = this.Rectangle.Left + 0.5;
            for (int i = 0; i < Rows.Count + 1; i++)
            {
                //绘制线
                DwgUtils.DrawLine(new double[] { start_x, start_y, 0 }, new double[] { end_x, end_y, 0 });

                if (i == 0)
                {
                    for (int j = 0; j < this.Columns.Count; j++)
                    {
                        //绘制表头
                        ViewLable ellp = null;
                        // Column config is cast through object, so any other config type throws
                        // here.
                        var seted = (ElectrodeAssemblyColumnLabel)(object)(this.Columns[j]).Config;
                        ReflectionTool.Clone(
                            seted, ref ellp);

                        var fontname = "chinesef_fs";
                        // The header font follows the UI culture: zh-CN uses chinesef_fs, en and
                        // en-US use helios, and every other culture uses kanji.
                        switch (Thread.CurrentThread.CurrentUICulture.Name)
                        {
                            case "zh-CN":
                                fontname = "chinesef_fs";
                                break;
                            case "en":
                            case "en-US":
                                fontname = "helios";
                                break;
                            default:
                                fontname = "kanji";
                                break;
                        }
                        ellp.FontName = fontname;
                        ellp.Name = seted.DisplayText;
                        ellp.LabelPositionX = labelX;
                        ellp.LabelPositionY = start_y - this.RowHeight / 2;
                        DimensionHelper.AddNoteByObject(ellp, null);
                        labelX += this.Columns[j].ViewColumnWidth;
                    }
                }
                else
                {
                    //绘制内容
                    labelX = this.Rectangle.Left + 0.5;
                    for (int j = 0; j < this.Columns.Count; j++)
                    {
                        ViewLable ellp = null;
                        // Cells are indexed by column position, so each row needs at least
                        // Columns.Count cells.
                        EDMListSheetData.ViewCell item = this.Rows[i - 1].Cells[j];
                        ReflectionTool.Clone(
                            item, ref ellp);
                        ellp.Name = item.DisplayText;
                        ellp.LabelPositionX = labelX;
                        ellp.LabelPositionY = start_y - this.RowHeight / 2;
                        DimensionHelper.AddNoteByObject(ellp, null);
                        labelX += this.Columns[j].ViewColumnWidth;
                    }
                }

                //设置条件
                start_y -= this.RowHeight;
                end_y -= this.RowHeight;

            }

            DwgUtils.DrawLine(new double[] { start_x, start_y, 0 }, new double[] { end_x, end_y, 0 });

            //竖线
            //左侧竖线
            start_x = this.Rectangle.Left;
            start_y = this.Rectangle.Y + this.Rectangle.Height;
            end_x = this.Rectangle.Left;
            // The verticals end at the last horizontal line, RowHeight times (Rows.Count + 1)
            // below the top.
            end_y = (this.Rectangle.Y + this.Rectangle.Height) - (this.RowHeight * (Rows.Count + 1));

            DwgUtils.DrawLine(new double[] { start_x, start_y, 0 }, new double[] { end_x, end_y, 0 });

            // One vertical is drawn after each column, at the running sum of widths from the left
            // edge.
            for (int i = 0; i < this.Columns.Count; i++)
            {
                start_x += this.Columns[i].ViewColumnWidth;
                end_x += this.Columns[i].ViewColumnWidth;
                DwgUtils.DrawLine(new double[] { start_x, start_y, 0 }, new double[] { end_x, end_y, 0 });
            }
        }
    }
}
