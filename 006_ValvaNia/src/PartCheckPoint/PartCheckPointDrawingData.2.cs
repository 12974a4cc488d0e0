/*
 * Builds the layout data for a part check drawing: the constructor ties it to a check part, takes
 * the order number as sheet name and deletes any existing sheet matching it, and CalcView then
 * appends a top, a front and an isometric view to Views. For each view the display part's WCS is
 * reoriented and the bodies' boxes are merged; the top view's box picks the layout and a shared
 * scale, which then place the top and front rectangles in the template's view area.
 * _isMainFrontLayout, _topRect and _frontRect carry results between the private steps, so they
 * must run in CalcView's order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using GalnoZo.Config;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;

namespace ValvaNia.PartCheckPoint;

/// <summary>
/// 装配检查单工图数据
/// </summary>
public class PartCheckPointDrawingData
{
    /// <summary>
    /// 所属父级检查对象
    /// </summary>
    public PartSymmetryCheckPointPart ParentCheckPart { get; set; }

    /// <summary>
    /// 图纸名（工单号）
    /// </summary>
    public string SheetName { get; set; }

    /// <summary>
    /// 视图集合
    /// </summary>
    public List<PartViewData> Views { get; set; }

    /// <summary>
    /// 所有图纸对象
    /// </summary>
    public List<DrawingSheet> Sheets { get; set; }

    /// <summary>
    /// 电极文件本地路径
    /// </summary>
    public string LocalPath { get; set; }

    /// <summary>
    /// 电极附件本地文件路径
    /// </summary>
    public List<string> LocalAnnexFiles { get; set; }

    /// <summary>
    /// 配置模板
    /// </summary>
    public PartCheckPointTemplate Template { get; set; }

    /// <summary>
    /// 主正垂布局
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _isMainFrontLayout;

    /// <summary>
    /// Filled by PartViewToDrawingRect from Template.ViewArea and read by CalcView to get the top
    /// and front view centers.
    /// </summary>
    private RectangleF _topRect;
    private RectangleF _frontRect;
    private UFSession ufSession;

    public PartCheckPointDrawingData(PartSymmetryCheckPointPart checkPart)
    {
        // Fetched first because DeleteOldSheet, called last here, deletes sheets through this
        // session.
        ufSession = UFSession.GetUFSession();
        ParentCheckPart = checkPart;
        Views = new List<PartViewData>();
        Sheets = new List<DrawingSheet>();
        Template = checkPart.PartCheckPointConfig;
        LocalAnnexFiles = new List<string>();
        // Must be set before DeleteOldSheet runs, since existing sheets are matched against it.
        SheetName = checkPart.OrderNo;
        LocalPath = PubTools.GetFileFullNameByReferenceFile(ParentCheckPart.DisplayPart.FullPath, "PartCheckPoint");
        DeleteOldSheet();
    }

    public void CalcView()
    {
        PartViewData partViewData;

        //计算后视图清单
        var originM3 = ParentCheckPart.CoordinateReference.TempOriginM3;
        partViewData = new PartViewData();
        partViewData.ViewType = ViewTypeEnum.PartTopView;
        partViewData.ViewMatrix = originM3;
        // The top view's box, layout choice and scale come first: the front view reuses this scale
        // and both rectangles are derived from it.
        this.SetViewBoundingBox(partViewData);
        this.IsMainFrontViewLayout(partViewData);
        double partScale = partViewData.Scale;
        this.PartViewToDrawingRect(partViewData.Detailed, (float)partScale);
        partViewData.ViewCenterPoint =
        [
            _topRect.X + _topRect.Width / 2,
                _topRect.Y + _topRect.Height / 2
        ];
        Views.Add(partViewData);

        partViewData = new PartViewData();
        partViewData.ViewType = ViewTypeEnum.PartFrontView;
        partViewData.ViewMatrix = CalcTools.GetTopToFrontM3(originM3);
        partViewData.ViewCenterPoint =
        [
            _frontRect.X + _frontRect.Width / 2,
                _frontRect.Y + _frontRect.Height / 2
        ];
        // The front view takes the top view's scale so both orthographic views match; its center
        // was already fixed from _frontRect before its own box is computed.
        partViewData.Scale = partScale;
        this.SetViewBoundingBox(partViewData);
        Views.Add(partViewData);


        partViewData = new PartViewData();
        partViewData.ViewType = ViewTypeEnum.PartIsometricView;
        partViewData.ViewMatrix = CalcTools.GetWcsTopTfrIsoMatrix(originM3);
        partViewData.ViewCenterPoint =
        [
            Template.IsometricView.X + Template.IsometricView.Width / 2,
            Template.IsometricView.Y + Template.IsometricView.Height / 2
        ];
        // The isometric view is sized on its own to fit Template.IsometricView, whose center it
        // also uses.
        SetViewBoundingBox(partViewData);
        CalcAxonometricScale(partViewData);
        Views.Add(partViewData);
    }

    private void PartViewToDrawingRect(DetailedBox detailed, float scale)
    {
        Size3D partScaleSize = new Size3D((float)detailed.WcsLength * scale, (float)detailed.WcsWidth * scale,
            (float)detailed.WcsHeight * scale);
        // The view-area height less the gap between views is split into top and front bands in
        // proportion to scaled width and height: height 200, gap 20, scaled width 60 and height 30
        // give bands of 120 and 60.
        var topSizeWidth = (float)((this.Template.ViewArea.Height - Template.TopAndFontViewInterval) *
                                   (partScaleSize.Width / (partScaleSize.Width + partScaleSize.Height)));
        var frontSizeWidth = (float)((this.Template.ViewArea.Height - Template.TopAndFontViewInterval) *
                                     (partScaleSize.Height / (partScaleSize.Width + partScaleSize.Height)));
        if (Template.ProjectionAngle == SheetProjectionAngle.ThridAngle)
        {
            if (_isMainFrontLayout)
            {
                // Third angle, main-front layout: both rectangles start at ViewArea.X, the top one
                // centered in the first band (example: Y + 120/2 - 60/2 = Y+30) and the front one
                // in the last band (Y + 200 - 30 - 15 = Y+155).
                _topRect = new RectangleF(this.Template.ViewArea.X, this.Template.ViewArea.Y + topSizeWidth / 2 -
                    partScaleSize.Width / 2, partScaleSize.Length, partScaleSize.Width);
                _frontRect = new RectangleF(this.Template.ViewArea.X,
                    this.Template.ViewArea.Y + this.Template.ViewArea.Height - frontSizeWidth / 2
                    - partScaleSize.Height / 2,
                    partScaleSize.Length, partScaleSize.Height);
            }
            else
            {
                // Otherwise both are centered horizontally, the top at ViewArea.Y and the front
                // flush with the far edge of the area.
                _topRect = new RectangleF(
                    this.Template.ViewArea.X + this.Template.ViewArea.Width / 2 - partScaleSize.Length / 2,
                    this.Template.ViewArea.Y, partScaleSize.Length, partScaleSize.Width);
                _frontRect = new RectangleF(
                    this.Template.ViewArea.X + this.Template.ViewArea.Width / 2 - partScaleSize.Length / 2,
                    this.Template.ViewArea.Y + this.Template.ViewArea.Height - partScaleSize.Height,
                    partScaleSize.Length, partScaleSize.Height);
            }
        }
        else
        {
            // For any other projection angle the layout flag gives the same result: the top view
            // is centered in the band at the far end, the front view in the band at ViewArea.Y,
            // both centered horizontally.
            if (_isMainFrontLayout)
            {
                _topRect = new RectangleF(
                    this.Template.ViewArea.X + this.Template.ViewArea.Width / 2 - partScaleSize.Length / 2,
                    this.Template.ViewArea.Y + this.Template.ViewArea.Height - topSizeWidth / 2
                    - partScaleSize.Width / 2, partScaleSize.Length, partScaleSize.Width);
                _frontRect = new RectangleF(
                    this.Template.ViewArea.X + this.Template.ViewArea.Width / 2 - partScaleSize.Length / 2,
                    this.Template.ViewArea.Y + frontSizeWidth / 2
                    - partScaleSize.Height / 2,
                    partScaleSize.Length, partScaleSize.Height);
            }
            else
            {
                _topRect = new RectangleF(
                    this.Template.ViewArea.X + this.Template.ViewArea.Width / 2 - partScaleSize.Length / 2,
                    this.Template.ViewArea.Y + this.Template.ViewArea.Height - topSizeWidth / 2
                    - partScaleSize.Width / 2, partScaleSize.Length, partScaleSize.Width);
                _frontRect = new RectangleF(
                    this.Template.ViewArea.X + this.Template.ViewArea.Width / 2 - partScaleSize.Length / 2,
                    this.Template.ViewArea.Y + frontSizeWidth / 2
                    - partScaleSize.Height / 2,
                    partScaleSize.Length, partScaleSize.Height);
            }
        }
    }

    private void SetViewBoundingBox(PartViewData view)
    {
        List<DetailedBox> detailedBoxs = new();
        // The WCS gets the original origin and this view's matrix before the boxes are built, and
        // stays that way afterwards, so CalcView leaves it in the isometric orientation.
        ParentCheckPart.DisplayPart.WCS.SetOriginAndMatrix(ParentCheckPart.CoordinateReference.OriginalCoordinate,
            view.ViewMatrix);
        foreach (var tag in ParentCheckPart.PartBodyTags)
        {
            detailedBoxs.Add(new DetailedBox(tag, Tag.Null));
        }

        // One box per body tag, merged into a single box for the whole view.
        view.Detailed = CalcTools.MergerDetailedBox(detailedBoxs.ToArray());
    }

    private void CalcAxonometricScale(PartViewData view)
    {
        double scaleLength = view.Detailed.WcsLength;
        double scaleWidth = view.Detailed.WcsWidth;
        // Box length is fitted to the isometric area's width and box width to its height, keeping
        // the smaller ratio: area 100 by 80 and box 50 by 20 give min(2, 4) = 2.
        double scaleXY = this.Template.IsometricView.Width / scaleLength;
        double scaleYH = this.Template.IsometricView.Height / scaleWidth;
        view.Scale = Math.Min(scaleYH, scaleXY);
    }

    private void IsMainFrontViewLayout(PartViewData view)
    {
        double viewWh = view.Detailed.WcsWidth + view.Detailed.WcsHeight;
        double viewLength = view.Detailed.WcsLength;
        // Width plus height greater than length means the top and front views are not stacked as
        // main-front; equal values count as main-front.
        if (viewWh > viewLength)
        {
            _isMainFrontLayout = false;
        }
        else
        {
            _isMainFrontLayout = true;
        }

        //计算俯视图与主视图比例(第一遍计算比例，计算出最大比例)
        double scaleXY = (this.Template.ViewArea.Height - Template.TopAndFontViewInterval) / viewWh;
        double scaleYH = this.Template.ViewArea.Width / viewLength;
        view.Scale = Math.Min(scaleXY, scaleYH);
    }

    /// <summary>
    /// 删除旧图
    /// </summary>
    private void DeleteOldSheet()
    {
        List<DrawingSheet> deleteSheets = new List<DrawingSheet>();
        foreach (var drawingSheet in ParentCheckPart.DisplayPart.DrawingSheets.ToArray())
        {
            // A sheet matches by its name or by a property checked against the sheet name; matches
            // are collected during the scan and deleted only after it.
            if (drawingSheet.Name == SheetName || PropertyTool.CheckPropertyExist(drawingSheet, SheetName))
            {
                deleteSheets.Add(drawingSheet);
            }
        }

        foreach (var sheet in deleteSheets)
        {
            ufSession.Obj.DeleteObject(sheet.Tag);
        }
    }
}
