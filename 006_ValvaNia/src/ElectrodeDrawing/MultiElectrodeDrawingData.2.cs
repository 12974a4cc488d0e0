/*
 * Holds the shared state for one electrode-drawing run on the displayed part and owns the list of
 * per-drawing data sets it builds. The constructor records the display part, the default drawing
 * config and the current WCS origin and orientation, then copies its option flags from that
 * config. Callers create sets through AddNew or GetNew. They can regroup multi-body electrodes
 * into one set per workpiece position with MultiBodySplitSheetData, and can drop sets whose views
 * fail with CheckData. While one set is being worked on, they can hide or show the workpieces of
 * every other set. Every set made here points back to this object through ParentData and shares
 * its DrawingConfig.
 */
using NXOpen;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia;
using ValvaNia.Entity;
using ValvaNia.Utils.SheetParts;
using ValvaNia.Utils;
using ValvaNia.Utils.PointStatistics;
using ValvaNia.Utils.Data;
using GalnoZo.Config;
using ValvaNia.ElectrodeInfo;
using DormeTia;
using System.IO.Compression;
using System.Windows.Forms;
using ValvaNia.Utils.MtLayer;
using ValvaNia.ElectrodeInfo.NXAttribute;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// 电极图保护电极基本对象
    /// </summary>
    public class MultiElectrodeDrawingData
    {
        #region 初始化数据
        /// <summary>
        /// 需要还原的状态，和公共还原基本一直
        /// </summary>
		public OriginalPartStaus OriginalPartState { get; set; }
        /// <summary>
        /// 原始的绝对坐标坐标位置
        /// </summary>
        public Point3d OriginalP3 { get; set; }
        /// <summary>
        /// 原始的绝对角度矩正
        /// </summary>
        public Matrix3x3 OriginalM3 { get; set; }
        /// <summary>
        /// 显示的部件。
        /// </summary>
        public Part DisplayPart { get; set; }
        /// <summary>
        /// 精细显示图纸
        /// </summary>
        public bool FineGraphics { get; set; }
        /// <summary>
        /// 是否导出pdf文件
        /// </summary>
        public bool ExportPDF { get; set; }
        /// <summary>
        /// UseElectrodeDrawing
        /// </summary>
		public bool UseElectrodeDrawing { get; set; }
        /// <summary>
        /// UseEDMListDrawing
        /// </summary>
		public bool UseEDMListDrawing { get; set; }
        /// <summary>
        /// 是否覆盖之前的电极打标工件清单图纸
        /// </summary>
        public bool IsOverwritePreviousEDMListDrawings { get; set; }
        /// <summary>
        /// 是否上传电极数据
        /// </summary>
        public bool UploadElectrodeData { get; set; }
        /// <summary>
        /// UseContactSurface，是否使用相互面分析检查电极 
        /// </summary>
		public bool UseContactSurface { get; set; }
        /// <summary>
        /// IsElectrodeInterferenceCheck，是否使用电极图干涉检查
        /// </summary>
		public bool IsElectrodeInterferenceCheck { get; set; } = true;
        /// <summary>
        /// 部件对应的项目信息
        /// </summary>
        public ElectrodeProjectInformaion Informaion { get; set; }
        /// <summary>
        /// 电极基本配置对象
        /// </summary>
        public ElectrodeDrawingConfig DrawingConfig { get; set; }
        /// <summary>
        /// 出图数据
        /// </summary>
        public List<ElectrodeDrawingData> DrawingDatas { get; set; }
        /// <summary>
        /// 工件的电极数据
        /// </summary>
        public List<SheetData> MultiBodySheetDatas { get; set; }
        /// <summary>
        /// 性上报警信息。
        /// </summary>
        public List<string> WaringInformations { get; set; }
        /// <summary>
        /// 初始化数据
        /// </summary>
        public MultiElectrodeDrawingData()
        {
            DisplayPart = Session.GetSession().Parts.Display;
            DrawingDatas = new List<ElectrodeDrawingData>();

            // The config is read once here. The flags below are bool copies of it, so changing
            // them later leaves DrawingConfig as it was, and the default of true on
            // IsElectrodeInterferenceCheck is always replaced by the config value.
            DrawingConfig = ConfigData.Config.DefaultElectrodeDrawingConfig;
            FineGraphics = DrawingConfig.NXViewRepresentation == NXGeneralViewRepresentationOption.FineGraphics;
            UseContactSurface = DrawingConfig.UseContactSurfaceAnalysis;
            IsElectrodeInterferenceCheck = DrawingConfig.IsElectrodeInterferenceCheck;
            ExportPDF = DrawingConfig.ExportPDF;
            IsOverwritePreviousEDMListDrawings = DrawingConfig.IsOverwritePreviousEDMListDrawings;
            Informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();
            MultiBodySheetDatas = new List<SheetData>();
            WaringInformations = new List<string>();
            // Origin and orientation are taken when this object is constructed, so they hold the
            // WCS as it was at that moment and not at drawing time.
            OriginalP3 = DisplayPart.WCS.CoordinateSystem.Origin;
            OriginalM3 = DisplayPart.WCS.CoordinateSystem.Orientation.Element;
        }
        /// <summary>
        /// 创建一个新的出图数据
        /// </summary>
        /// <returns>新的出图数据</returns>
		public ElectrodeDrawingData AddNew()
        {
            ElectrodeDrawingData data = GetNew();
            // Only a set added to an empty list is set up through Initrial. Later sets are
            // appended exactly as GetNew returns them.
            if (DrawingDatas.Count == 0)
                data.Initrial();
            DrawingDatas.Add(data);
            return data;
        }

        /// <summary>
        /// 生成实际的出图数据
        /// </summary>
		public void MultiBodySplitSheetData()
        {
            // DrawingDatas must hold at least one set here. If the first set has no sheets, every
            // existing set is dropped, so each position below reaches the last branch and gets a
            // newly created set.
            if (this.DrawingDatas[0].Sheets.Count == 0)
                DrawingDatas.Clear();
            Dictionary<int, ElectrodeDrawingData> posDatas = new Dictionary<int, ElectrodeDrawingData>();
            foreach (SheetData sData in this.MultiBodySheetDatas)
            {
                // Electrodes of one SheetData are grouped by their integer WorkpiecePosition
                // attribute. Example: with two existing sets and electrodes at positions 3, 1 and
                // 3, position 1 is handled first and takes DrawingDatas[0], then both position 3
                // electrodes go to DrawingDatas[1].
                Dictionary<int,List<NXObject>> dict = new Dictionary<int, List<NXObject>>();
                foreach (var item in sData.ElectrodeNxObjects)
                {
                    var index1 = (int)PropertyTool.GetAttribute(item, "WorkpiecePosition");
                    if (!dict.ContainsKey(index1))
                        dict.Add(index1, new List<NXObject>());
                    dict[index1].Add(item);

                }
                foreach (var item in dict.OrderBy(g => g.Key))
                {
                    // Each position keeps the set it was first given, across all SheetData; a new
                    // position takes the next unused set. Only when the positions outnumber the
                    // sets is a new set created, and that new set fetches its sheet parts
                    // immediately.
                    ElectrodeDrawingData data1;
                    if (posDatas.TryGetValue(item.Key, out data1))
                    {
                        data1.AddMultiBodyElectrode(item.Value.ToArray());
                    }
                    else if (posDatas.Count < this.DrawingDatas.Count)
                    {
                        data1 = this.DrawingDatas[posDatas.Count];
                        data1.AddMultiBodyElectrode(item.Value.ToArray());
                        posDatas.Add(item.Key, data1);
                    }
                    else
                    {
                        // GetNew does not add the set to the list, so it is appended here. Only
                        // sets created in this branch have GetSheetParts called in this method.
                        data1 = GetNew();
                        data1.AddMultiBodyElectrode(item.Value.ToArray());
                        data1.GetSheetParts();
                        DrawingDatas.Add(data1);
                        posDatas.Add(item.Key, data1);
                    }
                }
            }
        }
        /// <summary>
        /// 创建一个新的出图数据
        /// </summary>
        /// <returns>新的出图数据</returns>
		public ElectrodeDrawingData GetNew()
        {
            ElectrodeDrawingData data = null;
            // Layer management yields an ElectrodeDrawingDataLayer and any other setting an
            // ElectrodeDrawingDataAssemble. The result is not added to DrawingDatas, so it takes
            // no part in CheckData or the hide and show methods unless the caller adds it.
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
                data = new ElectrodeDrawingDataLayer();
            else
                data = new ElectrodeDrawingDataAssemble();
            
            data.DrawingConfig = this.DrawingConfig;
            data.ParentData = this;
            return data;
        }
        /// <summary>
        /// 检查数据是否正确，如果前期检查正确在进行后续操作
        /// </summary>
        /// <returns>检查成功</returns>
		public bool CheckData()
        {
            // OriginalPartState must be assigned before this call, since the constructor leaves it
            // unset. Each call appends the temp layer and the drawing layer to its lists again.
            this.OriginalPartState.CloseLayers.Add(DrawingConfig.TempLayer);
            this.OriginalPartState.OpenLayers.Add(DrawingConfig.DrawingLayer);
            List<ElectrodeDrawingData> delDatas = new List<ElectrodeDrawingData>();
            // Failed sets are collected first and removed afterwards, because removing from
            // DrawingDatas inside this foreach would throw InvalidOperationException.
            foreach (var item in DrawingDatas)
            {
                if (!item.CalculateView())
                {
                    delDatas.Add(item);
                }
            }
            foreach (var item in delDatas)
            {
                DrawingDatas.Remove(item);
            }


            // True only when at least one set calculated its view; a list that is empty here gives
            // false.
            return DrawingDatas.Count > 0;
        }

        /// <summary>
        /// 显示报警的信息
        /// </summary>
        public void ShowInfoFrm()
        {
            if (this.WaringInformations.Count > 0)
            {
                ValvaNia.Utils.PubTools.ShowListingWindow(string.Join(Environment.NewLine,this.WaringInformations.ToArray()));
            }
                // The list is cleared whether or not anything was shown, so each warning is listed
                // at most once.
                this.WaringInformations.Clear();
        }
        /// <summary>
        /// 隐藏所有的工件
        /// </summary>
        /// <param name="curData">当前的数据</param>
		public void HideWorkpieces(ElectrodeDrawingData curData)
        {
            // This overload also blanks the electrodes of the other sets.
            HideWorkpieces(curData, true);
        }
        /// <summary>
        /// 隐藏所有的工件
        /// </summary>
        /// <param name="curData">当前的数据</param>
		public void HideWorkpieces(ElectrodeDrawingData curData, bool blankElectrode)
        {
            UFSession theUFSession = UFSession.GetUFSession();
            foreach (var item in DrawingDatas)
            {
                // curData is matched by reference and left as it is. Every other set has each
                // object of its workpiece blanked, and its electrodes as well when blankElectrode
                // is true.
                if (item == curData)
                    continue;
                foreach (var nx in item.Workpiece.PartNXobjects)
                {
                    theUFSession.Obj.SetBlankStatus(nx.Tag, UFConstants.UF_OBJ_BLANKED);
                }
                if (blankElectrode)
                    item.BlankElectrode();
            }
        }
        /// <summary>
        /// 显示隐藏的工件
        /// </summary>
        /// <param name="curData">当前操作的电极</param>
		public void UnHideWorkpieces(ElectrodeDrawingData curData)
        {
            UFSession theUFSession = UFSession.GetUFSession();
            foreach (var item in DrawingDatas)
            {
                if (item == curData)
                    continue;
                
                foreach (var nx in item.Workpiece.PartNXobjects)
                {
                    theUFSession.Obj.SetBlankStatus(nx.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }
                // Electrodes of the other sets are always unblanked here, even if HideWorkpieces
                // was called with blankElectrode false.
                item.UnBlankElectrode();
            }
        }
        #endregion
    }
}
