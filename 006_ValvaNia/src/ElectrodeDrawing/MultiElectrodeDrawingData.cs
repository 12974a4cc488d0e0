/*
 * Holds the state of one drawing run: one ElectrodeDrawingData per workstation, the multi-body
 * sheets still waiting to be split, the drawing configuration with its output options, and the
 * warnings. The constructor seeds the options from the default configuration and stores the
 * current WCS. AddNew creates the first entry, and MultiBodySplitSheetData then spreads the
 * multi-body electrodes over entries by their WorkpiecePosition value. CheckData later prunes
 * entries that cannot be drawn. Entries come only from GetNew, which picks the subclass from the
 * electrode management type and links each entry back here through ParentData.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using ValvaNia.ElectrodeInfo;
using ValvaNia.PublicForm;
using System;
using System.Collections.Generic;
using System.Linq;
using Point = System.Drawing.Point;
using NXOpen.Assemblies;
using NXOpen.UF;
namespace ValvaNia.ElectrodeDrawing
{
    public class MultiElectrodeDrawingData
    {
        /// <summary>
        ///关闭，需要关闭隐藏参考线条
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }
        /// <summary>
        /// 放置之前保存原坐标系，最后还原
        /// </summary>
        public Point3d OriginalP3 { get; set; }
        /// <summary>
        /// The constructor replaces this default with the configured value.
        /// </summary>
        public bool IsElectrodeInterferenceCheck { get; set; } = true;
        /// <summary>
        /// 放置之前保存原坐标系，最后还原
        /// </summary>
        public Matrix3x3 OriginalM3 { get; set; }
        /// <summary>
        /// 每个选中的导体的数据
        /// </summary>
        public List<ElectrodeDrawingData> DrawingDatas { get; set; }
        /// <summary>
        /// 每个图幅 导体的数据 用于分割
        /// </summary>
        public List<SheetData> MultiBodySheetDatas { get; set; }
        /// <summary>
        /// 图纸相关数据
        /// </summary>
        public Part DisplayPart { get; set; }
        /// <summary>
        /// 是否使用高质量显示
        /// </summary>
        public bool FineGraphics { get; set; }
        /// <summary>
        /// 是否导出PDF
        /// </summary>
        public bool ExportPDF { get; set; }
        /// <summary>
        /// 是否输出图纸时，输出工件模型部件
        /// </summary>
        public bool ExportWorkpiecePrt { get; set; }

        /// <summary>
        /// 是否输出导体图纸
        /// </summary>
        public bool UseElectrodeDrawing { get; set; }
        /// <summary>
        /// 是否输出EDM Info List图纸
        /// </summary>
        public bool UseEDMListDrawing { get; set; }
        /// <summary>
        /// 是否覆盖之前生成的EDM Info List图纸    
        /// </summary>
        public bool IsOverwritePreviousEDMListDrawings { get; set; }
        /// <summary>
        /// 图纸数据
        /// </summary>
        public ElectrodeProjectInformaion Informaion { get; set; }
        /// <summary>
        /// 图纸的配置
        /// </summary>
        public ElectrodeDrawingConfig DrawingConfig { get; set; }
        /// <summary>
        /// 上传导体数据
        /// </summary>
        public bool UploadElectrodeData { get; set; }

        /// <summary>
        /// 使用接触面检查
        /// </summary>
        public bool UseContactSurface { get; set; }

        /// <summary>
        /// 警告提示信息
        /// </summary>
        public List<string> WaringInformations { get; set; }

        /// <summary>
        /// Everything is read when the object is built, so the WCS and options reflect the display
        /// part at that moment. FineGraphics is true only when the configured view representation
        /// is Exact.
        /// </summary>
        public MultiElectrodeDrawingData()
        {
            DisplayPart = Session.GetSession().Parts.Display;
            DrawingDatas = new List<ElectrodeDrawingData>();
            DrawingConfig = ConfigData.Config.DefaultElectrodeDrawingConfig;
            FineGraphics = DrawingConfig.NXViewRepresentation == NXGeneralViewRepresentationOption.Exact;//是否精细显示
            UseContactSurface = DrawingConfig.UseContactSurfaceAnalysis;
            IsElectrodeInterferenceCheck = DrawingConfig.IsElectrodeInterferenceCheck;
            ExportPDF = DrawingConfig.ExportPDF;
            IsOverwritePreviousEDMListDrawings = DrawingConfig.IsOverwritePreviousEDMListDrawings;
            Informaion = ElectrodeInfoEntrance.GetElectrodeProjectInformaion();//读东西
            MultiBodySheetDatas = new List<SheetData>();
            WaringInformations = new List<string>();
            OriginalP3 = DisplayPart.WCS.CoordinateSystem.Origin;
            OriginalM3 = DisplayPart.WCS.CoordinateSystem.Orientation.Element;
        }
        /// <summary>
        /// 创建一个新的单个体图纸数据
        /// </summary>
        public ElectrodeDrawingData AddNew()
        {
            ElectrodeDrawingData data = GetNew();
            // Only the first entry gets Initrial; later entries are added uninitialised.
            if (DrawingDatas.Count == 0)//第一个
            {
                data.Initrial();

            }
            DrawingDatas.Add(data);
            return data;
        }

        /// <summary>
        /// 分割导体
        /// </summary>
        public void MultiBodySplitSheetData()
        {
            // In multi-station mode, every multi-body sheet goes to the first entry, whatever its
            // position attribute. The list is then emptied, so this branch expects at least one
            // entry in DrawingDatas.
            if (DrawingConfig != null && DrawingConfig.WorkstationType == WorkstationEnum.MultiStation)
            {
                foreach (var item in MultiBodySheetDatas)
                {
                    DrawingDatas[0].AddMultiBodyElectrode(item.ElectrodeNxObjects.ToArray());
                }
                MultiBodySheetDatas.Clear();
                return;
            }
            // If the first entry matched no sheets, the list is emptied, and every position group
            // below then gets a new entry from GetNew.
            if (DrawingDatas[0].Sheets.Count == 0)//没有匹配到导体，则清空需要输出的数据
                DrawingDatas.Clear();
            // Maps each WorkpiecePosition value to its entry. It lives across all sheets, so the
            // same position on different sheets reaches the same entry.
            var posDatas = new Dictionary<int, ElectrodeDrawingData>();
            foreach (var item in MultiBodySheetDatas)
            {
                var goups = new Dictionary<int, List<NXObject>>();
                foreach (var nxo in item.ElectrodeNxObjects)
                {
                    // The attribute value is cast to int and used as the grouping key.
                    int pos = (int)(PropertyTool.GetAttribute(nxo, "WorkpiecePosition"));//是否读到我在码头已经赋予的每个体的工位label信息（0，1，2，3）
                    if (!goups.ContainsKey(pos))
                        goups.Add(pos, new List<NXObject>());
                    goups[pos].Add(nxo);
                }
                // Each position value keeps the entry it was first given, across all sheets. New
                // positions take the next unused entry, in ascending position order.
                foreach (var goup in goups.OrderBy(g => g.Key))
                {
                    ElectrodeDrawingData mapped;
                    // Example: DrawingDatas holds one entry A. Sheet 1 has positions 2 and 0,
                    // taken in the order 0, 2. Position 0 takes A at index 0, and position 2 gets
                    // a new entry B, since posDatas.Count (1) is not below the entry count (1).
                    // Sheet 2 has positions 2 and 3. Position 2 reuses B, and position 3 gets a
                    // new entry C.
                    if (posDatas.TryGetValue(goup.Key, out mapped))
                    {
                        mapped.AddMultiBodyElectrode(goup.Value.ToArray());
                    }
                    else if (posDatas.Count < DrawingDatas.Count)
                    {
                        ElectrodeDrawingData elec = DrawingDatas[posDatas.Count];
                        elec.AddMultiBodyElectrode(goup.Value.ToArray());
                        posDatas.Add(goup.Key, elec);
                    }
                    else
                    {
                        ElectrodeDrawingData elec = GetNew();
                        elec.AddMultiBodyElectrode(goup.Value.ToArray());
                        // Only entries created here call GetSheetParts. Reused entries are not
                        // refreshed at this point.
                        elec.GetSheetParts();
                        DrawingDatas.Add(elec);
                        posDatas.Add(goup.Key, elec);
                    }
                }
            }
        }
        /// <summary>
        /// 如果时有更改参数的话，采用深度拷贝方式创建一个新的对象
        /// </summary>

        public ElectrodeDrawingData GetNew()
        {
            // Layer management gives the layer subclass; any other type gives the assembly
            // subclass.
            ElectrodeDrawingData data = null;
            if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)//分层
            {
                data = new ElectrodeDrawingDataLayer();
            }
            else//分装配
            {
                data = new ElectrodeDrawingDataAssemble();
            }
            // The entry takes the configuration current at creation time. A later reassignment of
            // DrawingConfig reaches existing entries only if they are set explicitly, as
            // AutoSwitchToMultiStationTemplate does.
            data.DrawingConfig = DrawingConfig;
            data.ParentData = this;
            return data;
        }

        /// <summary>
        /// The layer changes are recorded in the shared original state before anything else. They
        /// are then applied at restore time even if validation fails.
        /// </summary>
        public bool CheckData()
        {
            OriginalPartState.CloseLayers.Add(DrawingConfig.TempLayer);//把临时图层关掉
            OriginalPartState.OpenLayers.Add(DrawingConfig.DrawingLayer);//把导体图纸要用的图层打开

            //检查中心点
            List<ElectrodeDrawingData> errorCenterData = new List<ElectrodeDrawingData>();
            for (int i = 0; i < DrawingDatas.Count; i++)
            {
                ElectrodeDrawingData item = DrawingDatas[i];
                string n;
                // The label uses component names, then short part names, then a workstation
                // number. For example, a third entry with no names gets "3-" followed by the
                // Workstation text and "3".
                if (item.Workpiece.ComponentNames.Count > 0)
                    n = String.Join(",", item.Workpiece.ComponentNames);
                else if (item.Workpiece.ShortPartNames.Count > 0)
                    n = String.Join(",", item.Workpiece.ShortPartNames);
                else
                    n = string.Format("{0}{1}", ElectrodeDrawingRes.Workstation, i + 1);
                string informa = string.Format("{0}-{1}", i + 1, n);

                if (!item.ValidateWorkpieceCenter(informa))
                {
                    errorCenterData.Add(item);
                }
            }
            // Failures are collected first and removed after the loop, because removing items from
            // a list while a foreach walks it would throw.
            foreach (var item in errorCenterData)
            {
                DrawingDatas.Remove(item);
            }
            // If no entry passes the centre check, the method returns here and the view check
            // never runs.
            if (DrawingDatas.Count == 0)
                return false;

            //检查可视范围
            List<ElectrodeDrawingData> errorViewData = new List<ElectrodeDrawingData>();
            foreach (var item in DrawingDatas)
            {
                if (!item.CalculateView())//范围超出图纸区域
                {
                    errorViewData.Add(item);
                }
            }
            foreach (var item in errorViewData)
            {
                DrawingDatas.Remove(item);
            }
            return DrawingDatas.Count > 0;
        }

        /// <summary>
        /// 显示提醒信息
        /// </summary>
        public void ShowInfoFrm()
        {
            // The warnings are joined one per line. The list is cleared in every case, so each
            // warning is shown at most once.
            if (WaringInformations.Count > 0)
            {
                PubTools.ShowListingWindow(string.Join(Environment.NewLine, WaringInformations.ToArray()));
            }
            WaringInformations.Clear();
        }

        /// <summary>
        /// 隐藏其它码头的工件 目前只用于电火花检测
        /// </summary>
        /// <param name="curData"></param>
        public void HideWorkpieces(ElectrodeDrawingData curData)
        {
            // The single-argument form also blanks the electrodes of the other stations.
            HideWorkpieces(curData, true);
        }

        /// <summary>
        /// 隐藏其它码头的工件
        /// </summary>
        public void HideWorkpieces(ElectrodeDrawingData curData,bool blankElectrode)
        {
            // Every entry except curData is handled; the match is by reference. Each workpiece
            // object is blanked through the UF object API, and its electrodes are blanked only
            // when blankElectrode is true.
            var theUFSession = UFSession.GetUFSession();
            foreach (var item in this.DrawingDatas)
            {
                if (item == curData)
                    continue;
                foreach (var partObject in item.Workpiece.PartNXobjects)
                {
                    theUFSession.Obj.SetBlankStatus(partObject.Tag, UFConstants.UF_OBJ_BLANKED);
                }
                // blank掉导体
                if (blankElectrode) {
                    item.BlankElectrode();
                }
                
            }
        }
        /// <summary>
        /// 显示其它码头的工件 目前只用于电火花检测
        /// </summary>
        public void UnHideWorkpieces(ElectrodeDrawingData curData)
        {
            // The electrodes of the other stations are always unblanked, even if the two-argument
            // hide left them visible.
            var theUFSession = UFSession.GetUFSession();
            foreach (var item in this.DrawingDatas)
            {
                if (item == curData)
                    continue;
                foreach (var partObject in item.Workpiece.PartNXobjects)
                {
                    theUFSession.Obj.SetBlankStatus(partObject.Tag, UFConstants.UF_OBJ_NOT_BLANKED);
                }
                // unblank掉导体
                item.UnBlankElectrode();

            }
        }
    }
}
