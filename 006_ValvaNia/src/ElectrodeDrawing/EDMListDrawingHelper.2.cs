/*
 * Builds electrode assembly list drawings in the NX work part. ToDrawingAsm walks every sheet
 * description and hands it to DoSheet. DoSheet creates a sheet from the template and stamps sheet
 * attributes. Then, for each view, it switches layers, imports and styles the modeling view and
 * adds dimensions. Labels, QR-code images and a ruled table come last. Layer status and object
 * blank status are global to the part, so each view rewrites them before import. CreateView must
 * run before CreateDimension, because dimensions are placed by the name of the view CreateView
 * stores in ViewData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Holds the UF session and the full drawing data shared by every sheet it builds; a single
    /// instance can process all drawings in one ToDrawingAsm call.
    /// </summary>
    public class EDMListDrawingHelper
    {
        NXOpen.UF.UFSession ufs = null;
        /// <summary>
        /// Carries the drawing configuration, the display part and every ElectrodeDrawingData whose
        /// sheets are drawn.
        /// </summary>
        MultiElectrodeDrawingData drawingData_All;
        
        DrawingStyleSetting drawingSettingBase;

        /// <summary>
        /// Calls the two helper set-up methods first, then captures the UF session and wraps the
        /// drawing configuration in a style setting.
        /// </summary>
        public EDMListDrawingHelper(MultiElectrodeDrawingData _data)
        {
            EdmHelper.UsingEdmHelper();
            IMSHelper.UsingImsService();
            this.ufs = NXOpen.UF.UFSession.GetUFSession();
            this.drawingData_All = _data;
            drawingSettingBase = new DrawingStyleSetting(drawingData_All.DrawingConfig);
        }

        /// <summary>
        /// Sets the configured drawing layer's status to 1 once, before any sheet is built;
        /// SetOpenLayers skips that layer, so this status holds through every view.
        /// </summary>
        public void ToDrawingAsm()
        {
            try
            {
                this.ufs.Layer.SetStatus(this.drawingData_All.DrawingConfig.DrawingLayer, 1);
                foreach (ElectrodeDrawingData drawingD in this.drawingData_All.DrawingDatas)
                {
                    // The progress counter restarts for each drawing, so a drawing with 3 sheets
                    // reports 1/3, 2/3 and 3/3.
                    int x = 1;
                    int count = drawingD.AsmListSheets.Count;
                    foreach (EDMListSheetData sheet in drawingD.AsmListSheets)
                    {
                        ValvaNia.PublicForm.ProgressManager.SetProgress(ElectrodeDrawingRes.Drawing, sheet.SheetName, count, x);

                        DoSheet(sheet);
                        //计数
                        x++;
                    }
                }

            }
            catch (System.Exception)
            {
                // Any exception reaches the caller unchanged, with sheets built so far left in the
                // part.
                throw;
            }
        }
        /// <summary>
        /// Stops quietly when CreateDrawingSheet returns null, which happens after it has already
        /// shown the error.
        /// </summary>
        private void DoSheet(EDMListSheetData sheetD)
        {
            NXOpen.Drawings.DrawingSheet drawingSheet1 = CreateDrawingSheet(sheetD, this.drawingData_All.DrawingConfig.ProjectionAngle);
            if (drawingSheet1 == null)
                return;
            DormeTia.DrawingSheetAttribute sheetAttr1 = new DormeTia.DrawingSheetAttribute();
            // Short part names are joined with underscores and cut to 120 characters, e.g. "A1"
            // and "B2" give "A1_B2".
            string ElectrodeIds = string.Join("_", sheetD.ParentDrawingData.Workpiece.ShortPartNames.ToArray());
            if (ElectrodeIds.Length > 120)
                ElectrodeIds = ElectrodeIds.Substring(0, 120);
            sheetAttr1.Electorde_ID = ElectrodeIds;
            sheetAttr1.Creator = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
            sheetAttr1.CreateAt = DateTime.Now;
            ValvaNia.Utils.PropertyTool.SetProperty(sheetAttr1, drawingSheet1);
            // Records the new sheet on its sheet data before any view is placed.
            sheetD.DrawingSheets.Add(drawingSheet1);
            List<DraftingView> draftingViews1 = new List<DraftingView>();
            foreach (ViewData viewData in sheetD.Views)
            {
                this.SetOpenLayers(viewData);
                draftingViews1.Add(this.CreateView(drawingSheet1, viewData));
                // Dimensions read viewData.CreatedNewView, which CreateView has just set, so these
                // two calls must stay in this order.
                this.CreateDimension(viewData);
            }
            this.CreateLable(sheetD);
            CreateTable(sheetD);
            // Refreshes every view imported on this sheet in one call, after the labels and table
            // are in place.
            NXOpen.Session.GetSession().Parts.Work.DraftingViews.UpdateViews(draftingViews1.ToArray());
        }
        #region Create Sheet
        /// <summary>
        /// Uses two builders. The first creates the sheet from the template at 1:1 metric scale
        /// with the given projection angle and is destroyed after commit. The second is opened on
        /// the new sheet to set the name again and commit it. On any exception an NX error box is
        /// shown and null is returned.
        /// </summary>
        public NXOpen.Drawings.DrawingSheet CreateDrawingSheet(EDMListSheetData sheetD, GalnoZo.Config.SheetProjectionAngle progectionAngle)
        {
            NXOpen.Drawings.DraftingDrawingSheetBuilder draftingDrawingSheetBuilder1 = null;
            try
            {
                NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
                draftingDrawingSheetBuilder1 = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder((NXOpen.Drawings.DraftingDrawingSheet)null);
                draftingDrawingSheetBuilder1.AutoStartViewCreation = false;
                draftingDrawingSheetBuilder1.StandardMetricScale = NXOpen.Drawings.DrawingSheetBuilder.SheetStandardMetricScale.S150;
                DrawingSheetBuilder drawingSheetBuilder1 = draftingDrawingSheetBuilder1;
                // The base path and template name are joined as plain strings, so the path
                // separator must come from one of the two parts.
                drawingSheetBuilder1.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + this.drawingData_All.DrawingConfig.AssemblyEDMTemplateName;
                draftingDrawingSheetBuilder1.ScaleNumerator = 1.0;
                draftingDrawingSheetBuilder1.ScaleDenominator = 1.0;
                draftingDrawingSheetBuilder1.Units = NXOpen.Drawings.DrawingSheetBuilder.SheetUnits.Metric;
                draftingDrawingSheetBuilder1.Name = sheetD.SheetName;
                draftingDrawingSheetBuilder1.ProjectionAngle = progectionAngle;
                NXOpen.Drawings.DraftingDrawingSheet draftingDrawingSheet1 = ((NXOpen.Builder)draftingDrawingSheetBuilder1).Commit() as NXOpen.Drawings.DraftingDrawingSheet;
                ((NXOpen.Builder)draftingDrawingSheetBuilder1).Destroy();
                // Reassigning the variable means the finally block destroys only this second
                // builder; the first one was destroyed just above.
                draftingDrawingSheetBuilder1 = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(draftingDrawingSheet1);
                DrawingSheetBuilder drawingSheetBuilder2 = draftingDrawingSheetBuilder1;
                drawingSheetBuilder2.Name = sheetD.SheetName;
                ((NXOpen.Builder)draftingDrawingSheetBuilder1).Commit();
                return draftingDrawingSheet1;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Sheet", NXMessageBox.DialogType.Error, ex.Message);
                return null;
            }
            finally
            {
                // The null check covers a failure before the first builder was created.
                draftingDrawingSheetBuilder1?.Destroy();
            }
        }
        /// <summary>
        /// Sets each layer from 1 to 256, except the drawing layer, to active when the view lists
        /// it in OpenLayers and to inactive otherwise. Layer status is part-wide, so the setting
        /// stays until the next view overwrites it.
        /// </summary>
        private void SetOpenLayers(ViewData viewData)
        {
            for (int layerNumber = 1; layerNumber <= 256; ++layerNumber)
            {
                if (layerNumber == this.drawingData_All.DrawingConfig.DrawingLayer) //出图能设置的出图层
                    continue;
                if (viewData.OpenLayers.Contains(layerNumber))
                {
                    this.ufs.Layer.SetStatus(layerNumber, UFConstants.UF_LAYER_ACTIVE_LAYER);
                }
                else
                {
                    this.ufs.Layer.SetStatus(layerNumber, UFConstants.UF_LAYER_INACTIVE_LAYER);
                }
            }
        }
        /// <summary>
        /// Blanks the view's erase and hide objects in the model, imports the named modeling view
        /// at a temporary point, and applies style. It then hides those objects inside the new view
        /// only, unblanks them in the model and moves the view to its configured center.
        /// </summary>
        private DraftingView CreateView(NXOpen.Drawings.DrawingSheet sheet, ViewData viewData)
        {
            this.DisplayViewObjects(viewData);

            Part workPart = NXOpen.Session.GetSession().Parts.Work;
            // The view name must match a modeling view that already exists in the work part.
            NXOpen.ModelingView created = workPart.ModelingViews.FindObject(viewData.ViewName);
            UFDraw.ViewInfo options = new UFDraw.ViewInfo();
            options.view_scale = viewData.Scale;
            options.view_status = UFDraw.ViewStatus.Displayvisible;
            options.anchor_point = NXOpen.Tag.Null;
            options.inherit_boundary = false;
            options.transfer_annotation = true;
            options.arrangement_name = "";
            options.model_name = "";
            NXOpen.UF.UFSession theUfSession = UFSession.GetUFSession();
            // This placement point is temporary; MoveView at the end sets the final position from
            // ViewCenterPoint.
            double[] pointOnBaseview = new double[3] { 100.00, 100.00, 0.0 };
            Tag newViewTag = Tag.Null;
            theUfSession.Draw.ImportView(sheet.Tag, created.Tag, pointOnBaseview, ref options, out newViewTag);
            BaseView newBaseView = NXOpen.Utilities.NXObjectManager.Get(newViewTag) as NXOpen.Drawings.BaseView;
            viewData.CreatedNewView = newBaseView;

            // The style is committed only when hidden lines are requested or shading is not
            // wireframe. With HiddenlineFont false and Wireframe, the imported default style is
            // kept and no Commit runs.
            if (viewData.HiddenlineFont || viewData.NxShadingRenderingStyle != GalnoZo.Config.NxShadingRenderingStyleOption.Wireframe)
            {
                if (viewData.HiddenlineFont)
                {
                    newBaseView.Style.HiddenLines.HiddenlineFont = NXOpen.Preferences.Font.Invisible;//0
                }
                newBaseView.Style.Shading.RenderingStyle = viewData.NxShadingRenderingStyle;
                newBaseView.Commit();
            }
            // View-level hiding is applied before the model objects are unblanked, so they stay
            // hidden in this view only.
            this.HideViewObjects(newBaseView, viewData);
            this.RecoveryViewObjects(viewData);
            theUfSession.Draw.MoveView(newViewTag, viewData.ViewCenterPoint);
            return newBaseView;
        }
        /// <summary>
        /// Sets every object in EraseObjects and HideComponents to blanked in the model;
        /// RecoveryViewObjects reverses exactly these two lists.
        /// </summary>
        private void DisplayViewObjects(ViewData viewData)
        {
            NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();
            foreach (NXOpen.DisplayableObject obj in viewData.EraseObjects)
            {
                theUfSession.Obj.SetBlankStatus(obj.Tag, UFConstants.UF_OBJ_BLANKED);
            }
            foreach (NXOpen.NXObject obj in viewData.HideComponents)
            {
                theUfSession.Obj.SetBlankStatus(obj.Tag, UFConstants.UF_OBJ_BLANKED);
            }
        }
        /// <summary>
        /// Sets both lists to not-blanked whatever their status was before DisplayViewObjects ran.
        /// </summary>
        private void RecoveryViewObjects(ViewData viewData)
        {
            NXOpen.UF.UFSession theUfSession = NXOpen.UF.UFSession.GetUFSession();
            foreach (NXOpen.DisplayableObject obj in viewData.EraseObjects)
            {
                theUfSession.Obj.SetBlankStatus(obj.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
            }
            foreach (NXOpen.NXObject obj in viewData.HideComponents)
            {
                theUfSession.Obj.SetBlankStatus(obj.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
            }
        }
        /// <summary>
        /// Affects only this base view: components are hidden and objects erased from its dependent
        /// display.
        /// </summary>
        private void HideViewObjects(NXOpen.Drawings.BaseView baseView, ViewData viewData)
        {
            baseView.HideComponents(viewData.HideComponents.ToArray());
            baseView.DependentDisplay.Erase(viewData.EraseObjects.ToArray());
        }
        #endregion

        /// <summary>
        /// Creates the coordinate origin first when the view has one, because coordinate dimensions
        /// reference its stored tag. Ordinary dimensions are skipped when either end object is
        /// null. Leader notes are bound to the created view. Only part or electrode front views get
        /// an angle dimension, built from the matching endpoints on the parent sheet.
        /// </summary>
        private void CreateDimension(ViewData viewData)
        {
            if (viewData.CoordinatePoint != null)
            {
                viewData.CoordinatePoint.CoordinateTag = DimensionHelper.CreateCorrdinate(viewData.CoordinatePoint.PointTag, viewData.CreatedNewView.Name);
            }
            foreach (DimensionObject dim in viewData.DimensionObjects)
            {
                if (dim.IsCoordinate)
                {
                    // A coordinate dimension relies on CoordinatePoint being set, since its
                    // CoordinateTag is read here.
                    DimensionHelper.AddOriginDimension(viewData.CoordinatePoint.CoordinateTag, viewData.CreatedNewView.Name, dim, this.drawingData_All.DrawingConfig.DimensionDecimalPlaces);
                    continue;
                }
                if (dim.Object1 == null || dim.Object2 == null)
                    continue;
                DimensionHelper.AddDimension(dim, viewData.CreatedNewView.Name, this.drawingData_All.DrawingConfig.DimensionDecimalPlaces);
            }
            foreach (LeaderNoteObject leaderNoteObject in viewData.LeaderNoteObjects)
            {
                leaderNoteObject.View = viewData.CreatedNewView;
                DimensionHelper.DrawSymbolLeaderNote(leaderNoteObject);
            }
            if (viewData.ElectrodeViewType == ValvaNia.Entity.ViewTypeEnum.PartFrontView)
            {
                this.CreateAngleDimension(viewData, viewData.ParentSheetData.PartAngleCenterlineStart, viewData.ParentSheetData.PartAngleCenterlineEnd, viewData.ParentSheetData.PartAngleLineStart, viewData.ParentSheetData.PartAngleLineEnd);
            }
            else
            {
                if (viewData.ElectrodeViewType == ValvaNia.Entity.ViewTypeEnum.ElectrodeFrontView)
                {
                    this.CreateAngleDimension(viewData, viewData.ParentSheetData.ElectrodeAngleCenterlineStart, viewData.ParentSheetData.ElectrodeAngleCenterlineEnd, viewData.ParentSheetData.ElectrodeAngleLineStart, viewData.ParentSheetData.ElectrodeAngleLineEnd);

                }
            }
        }
        /// <summary>
        /// Returns when the view has no angle dimension. Otherwise it draws a centerline and a
        /// reference line in the display part and sets their tags as the dimension's two objects.
        /// Exceptions from that step are swallowed. AddDimension then runs after the try block
        /// whether or not the lines were made.
        /// </summary>
        private void CreateAngleDimension(ViewData viewData, NXOpen.Point3d centerPoint, NXOpen.Point3d centerPoint2, NXOpen.Point3d linePoint, NXOpen.Point3d linePoint2)
        {
            if (viewData.AngleDimensionObject == null)
                return;
            Part workingPart = this.drawingData_All.DisplayPart;
            try
            {
                DimensionObject angleDimension = viewData.AngleDimensionObject;
                // Expanding the view is paired with UnexpandWork in the finally block, so the
                // sheet is restored even if line creation throws.
                viewData.CreatedNewView.Expand();
                DimensionPoint point1 = new DimensionPoint(centerPoint);
                DimensionPoint point2 = new DimensionPoint(linePoint);
                NXOpen.Line line1 = workingPart.Curves.CreateLine(centerPoint, centerPoint2);
                line1.Color = 186;
                line1.LineFont = NXOpen.DisplayableObject.ObjectFont.Centerline;
                line1.LineWidth = DisplayableObject.ObjectWidth.One;
                line1.RedisplayObject();
                NXOpen.Line line2 = workingPart.Curves.CreateLine(linePoint, linePoint2);
                line2.LineWidth = DisplayableObject.ObjectWidth.One;
                line2.RedisplayObject();
                point1.PointTag = line1.Tag;
                point2.PointTag = line2.Tag;
                // Object1 is the reference line and Object2 the centerline; AddDimension receives
                // them in this order.
                angleDimension.Object1 = point2;
                angleDimension.Object2 = point1;
            }
            catch (Exception)
            {
            }
            finally
            {
                workingPart.Views.UnexpandWork();
            }
            DimensionHelper.AddDimension(viewData.AngleDimensionObject, viewData.CreatedNewView.Name, this.drawingData_All.DrawingConfig.DimensionDecimalPlaces);
        }
        #region Create Table&Lable

        /// <summary>
        /// Copies each assembly label into a ViewLable by reflection. A non-empty DisplayText turns
        /// the label into manual text with that text, whatever its configured type.
        /// </summary>
        void CreateLable(EDMListSheetData sheetD)
        {
            foreach (GalnoZo.Config.ElectrodeDrawings.ElectrodeAssemblyLabel viewAssLable in sheetD.ViewAssLables)
            {
                GalnoZo.Config.ViewLable lable = null;
                ValvaNia.Utils.ReflectionTool.Clone(viewAssLable, ref lable);
                if (!string.IsNullOrEmpty(viewAssLable.DisplayText))
                {
                    lable.Name = viewAssLable.DisplayText;
                    lable.ViewLableType = GalnoZo.Config.ViewLableTypeEnum.StringManual;
                }
                AddLable(lable, sheetD);
            }
        }

        /// <summary>
        /// Fills the label text from sheet or drawing data by label type, then adds it as a note.
        /// ElectrodeDrawingName also passes the display part, and ElectrodeSet becomes QR-code
        /// images. Wcs and Logo types, and any type not listed, add nothing.
        /// </summary>
        void AddLable(GalnoZo.Config.ViewLable lable, EDMListSheetData sheetD)
        {
            switch (lable.ViewLableType)
            {
                case GalnoZo.Config.ViewLableTypeEnum.ElectrodeDrawingName:
                    {
                        DimensionHelper.AddNoteByObject(lable, this.drawingData_All.DisplayPart);
                    }
                    break;
                case GalnoZo.Config.ViewLableTypeEnum.ElectrodeSet:
                    {
                        AddNameLable(lable, sheetD);
                    }
                    break;
                case GalnoZo.Config.ViewLableTypeEnum.Date:
                    {
                        // The short date format follows the current culture.
                        lable.Name = DateTime.Now.ToShortDateString();
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.PageNumber:
                    {
                        // Page 2 of 5 gives "Page:2/5".
                        lable.Name = string.Format("Page:{0}/{1}", sheetD.PageNumber, sheetD.PageCount);
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.Creator:
                    {
                        lable.Name = GalnoZo.Config.ConfigData.Config.DefaultAutomationServerConfig.DefaultCreatorName;
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.ElectrodeComponents:
                    {
                        // Places one component name per line in a single note.
                        lable.Name = string.Join(System.Environment.NewLine, sheetD.ParentDrawingData.Workpiece.ComponentNames);
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.ElectrodeGUID:
                    {
                        // The ElectrodeGUID label shows the display part's full file path.
                        lable.Name = this.drawingData_All.DisplayPart.FullPath;
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.ElectrodeRemarkX:
                    {
                        lable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkX;
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.ElectrodeRemarkY:
                    {
                        lable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkY;
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.ElectrodeRemarkZ:
                    {
                        lable.Name = sheetD.ParentDrawingData.WorkpieceRemarkData.RemarkZ;
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.PartLayers:
                    {
                        // Layers 1 and 5 give "1,5".
                        lable.Name = string.Join(",", sheetD.ParentDrawingData.Workpiece.PartLayers.ToArray());
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.StringManual:
                    {
                        DimensionHelper.AddNoteByObject(lable);
                        break;
                    }
                case GalnoZo.Config.ViewLableTypeEnum.PartWcsVertical:
                case GalnoZo.Config.ViewLableTypeEnum.PartWcsView:
                case GalnoZo.Config.ViewLableTypeEnum.Logo:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Picks one font size from the longest component name. Under 50 characters the configured
        /// size is kept, but at least 10. From 50 to 349 the size steps by tens from 20 to 60, so a
        /// longest name of 120 gives 30; 350 or more keeps the configured size. An empty name list
        /// makes Max throw InvalidOperationException.
        /// </summary>
        void AddNameLable(GalnoZo.Config.ViewLable lable, EDMListSheetData sheetD)
        {
            double newFontSize = lable.FontSize;
            List<int> count = new List<int>();
            foreach (string item in sheetD.ParentDrawingData.Workpiece.ComponentNames)
            {
                count.Add(item.Length);
            }
            var max = count.Max();
            if (max < 50)
            {
                if (newFontSize < 10)
                    newFontSize = 10;
            }
            else if (max < 100)
            {
                newFontSize = 20;
            }
            else if (max < 150)
            {
                newFontSize = 30;
            }
            else if (max < 200)
            {
                newFontSize = 40;
            }
            else if (max < 250)
            {
                newFontSize = 50;
            }
            else if (max < 350)
            {
                newFontSize = 60;
            }
            lable.FontSize = newFontSize;
            // Each component gets a QR image offset along X by i*(size+5) from the base position,
            // so size 20 gives offsets 0, 25 and 50.
            int i = 0;
            foreach (string item in sheetD.ParentDrawingData.Workpiece.ComponentNames)
            {
                GalnoZo.Config.ViewLable newLable = null;
                // Cloning keeps the base label unchanged, so each offset is measured from the same
                // starting X.
                GalnoZo.Utils.CloneTool.Clone<GalnoZo.Config.ViewLable>(lable, ref newLable);
                newLable.LabelPositionX = newLable.LabelPositionX + i * (newFontSize + 5);
                newLable.Name = item;

                // A random file name in the temp folder keeps the image of each label separate
                // before it is imported.
                string picPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".jpg");

                System.Drawing.Image img = GalnoZo.Utils.QRCodeTool.GetQRCode(newLable.Name);
                img.Save(picPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                DimensionHelper.SheetImportImage(newLable, picPath);
                i++;
            }

        }
        /// <summary>
        /// The table area and row height come from configuration; the columns and rows come from
        /// the sheet.
        /// </summary>
        private void CreateTable(EDMListSheetData sheetD)
        {
            EDMListTableDraw tableDraw = new EDMListTableDraw(this.drawingData_All.DrawingConfig.AssemblyTableArea, this.drawingData_All.DrawingConfig.AssTableRowHeight, sheetD.Columns, sheetD.Rows);
            tableDraw.Draw();
        }
        #endregion


    }


    /// <summary>
    /// Draws a ruled table of notes inside a rectangle from the top down: a header row from the
    /// column configs, then one row per data row, then the vertical rules.
    /// </summary>
    public class EDMListTableDraw
    {
        private List<ValvaNia.ElectrodeDrawing.EDMListSheetData.ViewColumn> Columns;
        private List<ValvaNia.ElectrodeDrawing.EDMListSheetData.ViewRow> Rows;
        /// <summary>
        /// Y + Height is used as the table's top edge, with rows stepping down in Y.
        /// </summary>
        private System.Drawing.Rectangle rectangle;
        double rowHeight;
        public EDMListTableDraw(System.Drawing.Rectangle rectangle, double rowHeight, List<ValvaNia.ElectrodeDrawing.EDMListSheetData.ViewColumn> columns, List<ValvaNia.ElectrodeDrawing.EDMListSheetData.ViewRow>  rows)
        {
            ValvaNia.Utils.EdmHelper.UsingEdmHelper();
            ValvaNia.Utils.IMSHelper.UsingImsService();
            this.rectangle = rectangle;
            this.rowHeight = rowHeight;
            this.Columns = columns;
            this.Rows = rows;
        }
        public void Draw()
        {
            PrintTable();
        }

        /// <summary>
        /// Draws one horizontal rule at each row's top and places notes at the row's vertical
        /// middle, then a bottom rule and the verticals. Notes are inset 0.5 from the left and
        /// advanced by each column width. With Y=10, Height=100, rowHeight 8 and 2 rows, the rules
        /// fall at 110, 102, 94 and 86, and the notes at 106, 98 and 90.
        /// </summary>
        void PrintTable()
        {
            //水平线的坐标赋值
            double levelLineHomeX = rectangle.Left;
            double levelLineHomeY = rectangle.Y + rectangle.Height;
            double levelLineEndX = rectangle.Right;
            double levelLineEndY = rectangle.Y + rectangle.Height;

            // Moving x position for notes; the header row uses this starting value and each data
            // row resets it.
            double axle = rectangle.Left + 0.5;
            
            for (int i = 0; i < this.Rows.Count + 1; i++)
            {
                //打印横线
                ValvaNia.Utils.DwgUtils.DrawLine(new double[3] { levelLineHomeX, levelLineHomeY, 0 }, new double[3] { levelLineEndX, levelLineEndY, 0 });

                if (i == 0)
                {
                    for (int j = 0; j < this.Columns.Count; j++)
                    {
                        //初始化Note
                        GalnoZo.Config.ViewLable lable = null;
                        GalnoZo.Config.ElectrodeDrawings.ElectrodeAssemblyColumnLabel column = (GalnoZo.Config.ElectrodeDrawings.ElectrodeAssemblyColumnLabel)this.Columns[j].Config;
                        ValvaNia.Utils.ReflectionTool.Clone(column, ref lable);
                        string fontName = "chinesef_fs";
                        // The header font follows the UI culture: zh-CN gives chinesef_fs, en and
                        // en-US give helios, and any other culture gives kanji. Data cells keep
                        // the font cloned from their cell.
                        switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
                        {
                            case "zh-CN":
                                fontName = "chinesef_fs";
                                break;
                            case "en":
                            case "en-US":
                                fontName = "helios";
                                break;
                            default:
                                fontName = "kanji";
                                break;
                        }
                        lable.FontName = fontName;
                        lable.Name = column.DisplayText;
                        lable.LabelPositionX = axle;
                        lable.LabelPositionY = levelLineHomeY - this.rowHeight / 2.0;
                        ValvaNia.ElectrodeDrawing.DimensionHelper.AddNoteByObject(lable);
                        axle += this.Columns[j].ViewColumnWidth;
                    }
                }
                else
                {
                    // Each data row starts again at the left inset.
                    axle = rectangle.Left + 0.5;
                    for (int z = 0; z < this.Columns.Count; z++)
                    {
                        GalnoZo.Config.ViewLable lableSub = null;
                        // Row i-1 is used because i=0 is the header; each row needs at least as
                        // many cells as there are columns.
                        ValvaNia.ElectrodeDrawing.EDMListSheetData.ViewCell cell = this.Rows[i - 1].Cells[z];
                        ValvaNia.Utils.ReflectionTool.Clone(cell, ref lableSub);
                        lableSub.Name = cell.DisplayText;
                        lableSub.LabelPositionX = axle;
                        lableSub.LabelPositionY = levelLineHomeY - this.rowHeight / 2.0;
                        ValvaNia.ElectrodeDrawing.DimensionHelper.AddNoteByObject(lableSub);
                        axle += this.Columns[z].ViewColumnWidth;
                    }
                }

                //修改变量
                levelLineHomeY = levelLineHomeY - this.rowHeight;
                levelLineEndY = levelLineEndY - this.rowHeight;

            }
            //最后打印一个横线
            ValvaNia.Utils.DwgUtils.DrawLine(new double[3] { levelLineHomeX, levelLineHomeY, 0 }, new double[3] { levelLineEndX, levelLineEndY, 0 });

            //竖线的坐标赋值
            double standingLineHomeX = rectangle.Left;
            double standingLineHomeY = rectangle.Y + rectangle.Height;
            double standingLineEndX = rectangle.Left;
            // Verticals span the header plus all data rows, (Rows.Count + 1) * rowHeight below the
            // top, ending on the bottom rule.
            double standringLineEndY = rectangle.Y + rectangle.Height - (this.Rows.Count + 1) * rowHeight;
            //打印第一个竖线
            ValvaNia.Utils.DwgUtils.DrawLine(new double[3] { standingLineHomeX, standingLineHomeY, 0 }, new double[3] { standingLineEndX, standringLineEndY, 0 });

            //修改打印竖线的坐标
            for (int j = 0; j < this.Columns.Count; j++)
            {
                // Each vertical sits at the running sum of column widths, so the right edge comes
                // from the widths and not from rectangle.Right.
                standingLineHomeX = standingLineHomeX + this.Columns[j].ViewColumnWidth;
                standingLineEndX = standingLineEndX + this.Columns[j].ViewColumnWidth;
                ValvaNia.Utils.DwgUtils.DrawLine(new double[3] { standingLineHomeX, standingLineHomeY, 0 }, new double[3] { standingLineEndX, standringLineEndY, 0 });

            }
        }

    }
}
