using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;

namespace ValvaNia.PartCheckPoint
{
    /// <summary>
    /// Draws a part's check point sheet from PartCheckPointDrawingData: the template sheet named
    /// after the order, the top, front and isometric views with their ordinate dimensions, then
    /// exports the sheet as a PDF into the data's local folder and lists it as an annex
    /// (uploaded with the check bill as 工装图). The part's layers, work view and display are put
    /// back afterwards.
    /// </summary>
    public class PartCheckPointDrawingHelper
    {
        private const int DimensionDecimalPlaces = 3;
        private readonly PartCheckPointDrawingData data;
        private readonly UFSession ufs = UFSession.GetUFSession();

        public PartCheckPointDrawingHelper(PartCheckPointDrawingData data)
        {
            this.data = data;
        }

        public void GoToDrawing()
        {
            Part workPart = Session.GetSession().Parts.Work;
            // The part state is taken before anything changes. The finally puts it back even after
            // an early return or an error.
            OriginalPartStaus partState = new OriginalPartStaus();
            try
            {
                data.CalcView();
                data.InitDrawingDimensions();
                CreateModelingViews(workPart);
                // CreateModelingViews leaves the work view turned to the last view's matrix at
                // scale 0.1.
                partState.ToOrigianWorkView();

                // New objects go to the work layer, so the sheet and its views land on the drawing
                // layer. SetViewLayers leaves that layer alone.
                ufs.Layer.SetStatus(data.Template.DrawingLayer, UFConstants.UF_LAYER_WORK_LAYER);
                DrawingSheet sheet = CreateDrawingSheet(workPart);
                // Sheet creation failed and was reported, so no views are imported.
                if (sheet == null)
                    return;
                PropertyTool.SetAttribute(sheet, data.SheetName, data.SheetName);
                data.Sheets.Add(sheet);

                var createdViews = new List<DraftingView>();
                foreach (PartViewData viewD in data.Views)
                {
                    SetViewLayers(viewD);
                    DraftingView view = ImportView(sheet, viewD);
                    // A view whose modeling view is missing, or whose import failed, gets no
                    // dimensions.
                    if (view == null)
                        continue;
                    createdViews.Add(view);
                    ViewDimension(viewD, view);
                }
                // All imported views are updated once, after their dimensions are added.
                workPart.DraftingViews.UpdateViews(createdViews.ToArray());
                ExportSheet(sheet);
            }
            finally
            {
                partState.ToOrigianlState();
            }
        }

        /// <summary>
        /// One saved modeling view per drawing view, turned to the view's matrix.
        /// </summary>
        private void CreateModelingViews(Part workPart)
        {
            // Existing custom view names are collected in any case, so a new name never replaces
            // one.
            var existing = new HashSet<string>(workPart.Views.GetCustomViews(), StringComparer.OrdinalIgnoreCase);
            View workView = workPart.ModelingViews.WorkView;
            int n = 0;
            foreach (PartViewData viewD in data.Views)
            {
                string name;
                // The counter runs over all views, so views of the same type get different names.
                // ViewType 10 at n 3 gives "PCPA_3". A taken name just moves the counter on.
                do
                {
                    n++;
                    name = $"PCP{(int)viewD.ViewType:X}_{n}";
                }
                while (!existing.Add(name));
                viewD.ViewName = name;
                workView.SetRotationTranslationScale(viewD.ViewMatrix, new Point3d(0, 0, 0), 0.1);
                workPart.Views.SaveAsPreservingCase(workView, name, true, true);
            }
        }

        private DrawingSheet CreateDrawingSheet(Part workPart)
        {
            DraftingDrawingSheetBuilder builder = null;
            try
            {
                builder = workPart.DraftingDrawingSheets.CreateDraftingDrawingSheetBuilder(null);
                builder.AutoStartViewCreation = false;
                // The template name is appended to the base path as it stands.
                builder.MetricSheetTemplateLocation = PubTools.GetBaseParentPath() + data.Template.DrawingTemplateName;
                builder.ScaleNumerator = 1;
                builder.ScaleDenominator = 1;
                builder.Units = DrawingSheetBuilder.SheetUnits.Metric;
                builder.Name = data.SheetName;
                // The template's number must be a value of SheetProjectAngle.
                builder.ProjectionAngle = (DrawingSheetBuilder.SheetProjectAngle)data.Template.ProjectionAngle;
                return builder.Commit() as DrawingSheet;
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Create Sheet", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
                return null;
            }
            finally
            {
                // The builder is destroyed whether Commit succeeded or threw.
                builder?.Destroy();
            }
        }

        /// <summary>
        /// Only the view's layers (and the drawing layer) stay visible while it is imported.
        /// </summary>
        private void SetViewLayers(PartViewData viewD)
        {
            // Without open layers, the layer states stay as they are.
            if (viewD.OpenLayers == null || viewD.OpenLayers.Count == 0)
                return;
            // Covers layers 1 to 256. The drawing layer keeps its work-layer status.
            for (int i = 1; i <= 256; i++)
            {
                if (i == data.Template.DrawingLayer)
                    continue;
                ufs.Layer.SetStatus(i, viewD.OpenLayers.Contains(i) ? UFConstants.UF_LAYER_ACTIVE_LAYER : UFConstants.UF_LAYER_INACTIVE_LAYER);
            }
        }

        private DraftingView ImportView(DrawingSheet sheet, PartViewData viewD)
        {
            Part workPart = Session.GetSession().Parts.Work;
            ModelingView modelingView = workPart.ModelingViews.FindObject(viewD.ViewName);
            if (modelingView == null)
                return null;
            var viewInfo = new UFDraw.ViewInfo
            {
                view_scale = viewD.Scale,
                view_status = UFDraw.ViewStatus.Selectable,
                anchor_point = Tag.Null,
                inherit_boundary = false,
                transfer_annotation = true,
                arrangement_name = "",
                model_name = "",
            };
            // The view is placed at (100, 100) first, then moved to the view's center point.
            ufs.Draw.ImportView(sheet.Tag, modelingView.Tag, new double[] { 100, 100, 0 }, ref viewInfo, out Tag newViewTag);
            var newView = NXOpen.Utilities.NXObjectManager.Get(newViewTag) as BaseView;
            if (newView == null)
                return null;
            // Nulls are dropped and each object is taken once by tag before erasing.
            DisplayableObject[] erase = viewD.EraseObjects.Where(o => o != null).GroupBy(o => o.Tag).Select(g => g.First()).ToArray();
            if (erase.Length > 0)
                newView.DependentDisplay.Erase(erase);
            ufs.Draw.MoveView(newViewTag, viewD.ViewCenterPoint);
            return newView;
        }

        private void ViewDimension(PartViewData viewD, DraftingView view)
        {
            // The view's coordinate must exist before the ordinate dimensions that use its tag.
            // Without it those are skipped, and other dimensions need both objects.
            if (viewD.CoordinatePoint != null)
            {
                viewD.CoordinatePoint.CoordinateTag = DimensionHelper.CreateCorrdinate(viewD.CoordinatePoint.PointTag, view.Name);
            }
            foreach (DimensionObject dimData in viewD.DimensionObjects)
            {
                if (dimData.IsCoordinate)
                {
                    if (viewD.CoordinatePoint != null)
                        DimensionHelper.AddOriginDimension(viewD.CoordinatePoint.CoordinateTag, view.Name, dimData, DimensionDecimalPlaces);
                }
                else if (dimData.Object1 != null && dimData.Object2 != null)
                {
                    DimensionHelper.AddDimension(dimData, view.Name, DimensionDecimalPlaces);
                }
            }
            foreach (LeaderNoteObject note in viewD.LeaderNoteObjects)
            {
                note.View = view;
                DimensionHelper.DrawLeaderNote(note);
            }
        }

        /// <summary>
        /// The sheet as PDF in the local folder (named after the sheet), added to the annexes.
        /// </summary>
        private void ExportSheet(DrawingSheet sheet)
        {
            // With no local folder, there is no PDF and no annex.
            if (string.IsNullOrEmpty(data.LocalPath))
                return;
            if (!Directory.Exists(data.LocalPath))
                Directory.CreateDirectory(data.LocalPath);
            string pdfFile = Path.Combine(data.LocalPath, data.SheetName + ".pdf");
            OperationResult result = ExportTools.ExportPdf(sheet, pdfFile);
            // The PDF is listed only when the export succeeded and the file exists, and never
            // twice.
            if (result != null && result.Success && File.Exists(pdfFile) && !data.LocalAnnexFiles.Contains(pdfFile))
                data.LocalAnnexFiles.Add(pdfFile);
        }
    }
}
