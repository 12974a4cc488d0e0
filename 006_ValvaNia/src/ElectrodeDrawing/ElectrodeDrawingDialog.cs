/*
 * Builds and edits a list of electrode drawing entries, each a workpiece with its electrode
 * sheets, coordinate system, remark, Z datum and face choices, shown as a two-level tree of entry
 * nodes with sheet nodes under them. dialogShown_cb creates the tree and loads Data and
 * ContactSurfaceData into the widgets. The tree select callback sets CurNode, CurParentNode and
 * CurDwgData, and most button handlers in update_cb act on those. Two dictionaries map tree nodes
 * back to their data and must change whenever nodes are added or deleted. In layer-based
 * management, the new-drawing button opens a quick workpiece picker that matches electrode sheets
 * to named part bodies and sets layer status and blanking so only the picked workpieces and their
 * electrodes show.
 */
using GalnoZo;
using GalnoZo.Config;
using ValvaNia.Base;
using ValvaNia.ElectrodeContactSurfaceAnalysis;
using ValvaNia.ElectrodeInputOut;
using ValvaNia.Utils;
using DormeTia.Customer;
using NXOpen;
using NXOpen.BlockStyler;
using Group = NXOpen.BlockStyler.Group;
using Button = NXOpen.BlockStyler.Button;
using Label = NXOpen.BlockStyler.Label;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using static ValvaNia.Utils.ReflectionTool;

namespace ValvaNia.ElectrodeDrawing
{
    partial class ElectrodeDrawingDialog : DialogBase
    {
        /// <summary>
        /// Quick-selection cache filled once by EnsureQuickWorkpieces; a null quickWorkpieces means
        /// it has not been built yet. quickSourceSheets holds the distinct sheets of all entries at
        /// build time, quickTemplateData is the first entry whose coordinate settings seed new
        /// quick entries, and quickUnmatchedElectrodeCount counts sheets that matched no workpiece
        /// or tied between two.
        /// </summary>
        List<QuickWorkpieceItem> quickWorkpieces;
        List<SheetData> quickSourceSheets;
        ElectrodeDrawingData quickTemplateData;
        int quickUnmatchedElectrodeCount;
        #region 変数
        /// <summary>
        /// Key under which the tree column layout is saved and read back, both by
        /// EnsureLayerColumnInSavedLayout and by the TreeManager built with it.
        /// </summary>
        public const string customizeKey = "7f35cf29-ebbd-4ee8-87c9-d99bf4dc010c";
        UFSession ufs = UFSession.GetUFSession();
        /// <summary>
        /// keyValues maps each sheet child node to its SheetData and keyDrawingDatas maps each
        /// top-level node to its ElectrodeDrawingData; a node is in at most one of them, and the
        /// handlers use that to tell entry nodes from sheet nodes.
        /// </summary>
        Dictionary<Node, SheetData> keyValues = new Dictionary<Node, SheetData>();
        Dictionary<Node, ElectrodeDrawingData> keyDrawingDatas = new Dictionary<Node, ElectrodeDrawingData>();
        public TreeManager<object> treeManager;
        /// <summary>
        /// CurNode is the first selected node; CurParentNode is the top-level node of the entry the
        /// selection belongs to, and it is the node whose column texts the button handlers update.
        /// </summary>
        Node CurNode = null;
        Node CurParentNode = null;
        List<Node> SelectNodes = new List<Node>();
        ElectrodeDrawingData CurDwgData = null;
        /// <summary>
        /// Workpieces picked in the quick dialog; while this list is empty the quick layer preview
        /// is off and ApplyQuickLayerVisibility returns at once.
        /// </summary>
        List<QuickWorkpieceItem> selectedQuickWorkpieces = new List<QuickWorkpieceItem>();
        SystemConfig config = ConfigData.Config;
        #endregion
        #region プロパティ
        public MultiElectrodeDrawingData Data { get; set; }
        public ElectrodeContactSurfaceAnalysisData ContactSurfaceData { get; set; }
        /// <summary>
        /// Pushes stored settings into the widgets when the dialog is shown; edit buttons stay
        /// disabled until a tree node is selected. The part-colour flag and analysis type go the
        /// other way, from the widgets' defaults into ContactSurfaceData.
        /// </summary>
        void LoadData()
        {
            ChangeButtonEdit(false);
            // Enum index 0 is "Exact" and 1 is "Lightweight", in the order initialize_cb sets the
            // members; GetSettingData reads it back as FineGraphics == index 0.
            if (Data.FineGraphics)
            {
                enumViewAccuracy.GetProperties().SetEnum("Value", 0);
            }
            else
            {
                enumViewAccuracy.GetProperties().SetEnum("Value", 1);
            }

            LoadTreeData();
            toggleContactSurface.GetProperties().SetLogical("Value", Data.UseContactSurface);
            toggleElectrodeInterferenceCheck.GetProperties().SetLogical("Value", Data.IsElectrodeInterferenceCheck);

            colorPickerElectrode.GetProperties().SetIntegerVector("Value", new int[] { ContactSurfaceData.ElectrodeFaceColorID });
            colorPickerPart.GetProperties().SetIntegerVector("Value", new int[] { ContactSurfaceData.PartFaceColorID });
            ContactSurfaceData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
            ContactSurfaceData.ContactFaceType = (GalnoZo.ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");

            // When the configuration requires uploading, the toggle is forced on and disabled so
            // it cannot be cleared; otherwise it keeps its dialog default.
            if (config.UploadElectrodeData)
            {
                toggleUploadElectrodeData.GetProperties().SetLogical("Value", true);
                toggleUploadElectrodeData.GetProperties().SetLogical("Enable", false);
            }

            toggleExportPDF.GetProperties().SetLogical("Value", Data.ExportPDF);
            toggleOverwritePreviousEDMListDrawings.GetProperties().SetLogical("Value", Data.IsOverwritePreviousEDMListDrawings);

            // In layer mode the new-drawing button opens the quick workpiece picker first, so its
            // tooltip says so.
            if (config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
            {
                buttonNewDrawing.GetProperties().SetString("Tooltip", ElectrodeDrawingRes.Quick_select_workpiece);
            }
        }
        /// <summary>
        /// Shows the drawing data's current template (the list itself is filled in
        /// initialize_cb) with its workstation type and export-part default.
        /// </summary>
        void LoadBaseData()
        {
            if (Data.DrawingConfig == null) return;
            stringTemplate.GetProperties().SetString("Value", Data.DrawingConfig.Name);
            enumWorkstationType.GetProperties().SetEnum("Value", (int)Data.DrawingConfig.WorkstationType);
            toggleExportPart.GetProperties().SetLogical("Value", Data.DrawingConfig.ExportWorkpiecePrt);
        }
        /// <summary>
        /// Enables or disables every button that acts on the selected entry; buttonNewDrawing is
        /// not in the list, so it stays usable with nothing selected.
        /// </summary>
        void ChangeButtonEdit(bool isEdit)
        {
            buttonSelectPart.Enable = isEdit;
            buttonSelectElectrode.Enable = isEdit;
            buttonSelectExistCsys.Enable = isEdit;
            buttonCsysAbsolute.Enable = isEdit;
            buttonCoordinateRedirection.Enable = isEdit;
            buttonPlaneOfSymmety.Enable = isEdit;
            buttonSideSelection.Enable = isEdit;
            buttonbuttonSpecifyZdatum.Enable = isEdit;
            buttonWorkpieceRemark.Enable = isEdit;
            buttonSpecifyAngleDimensions.Enable = isEdit;
            buttonDelete.Enable = isEdit;
        }
        void LoadTreeData()
        {
            foreach (var drawingData in Data.DrawingDatas)
            {
                LoadDwgDataToListView(drawingData);
            }
        }
        /// <summary>
        /// Adds a top-level node for one entry with its component names, WCS name, remark text and
        /// symmetry-face count, then adds a child node for each sheet. Z datum, angle-dimension and
        /// layer columns start blank. If treeManager is null no node is created, nothing is mapped
        /// and null is returned.
        /// </summary>
        Node LoadDwgDataToListView(ElectrodeDrawingData dwgData)
        {
            dynamic data = GetDynamic("DwgNodeData", new List<string>() { "Name", "Layer", "Coordinates", "Remark", "ZDatum", "SymmetryPlane", "AngleDimensions" });
            SetDynamicProperty(data, "Name", string.Join(",", dwgData.Workpiece.ComponentNames));
            SetDynamicProperty(data, "Coordinates", dwgData.WcsName);
            SetDynamicProperty(data, "Remark", dwgData.WorkpieceRemarkData.RemarkTypeString());
            SetDynamicProperty(data, "ZDatum", "");
            SetDynamicProperty(data, "SymmetryPlane", dwgData.Workpiece.SymmetryFaces.Count.ToString());
            SetDynamicProperty(data, "AngleDimensions", "");
            SetDynamicProperty(data, "Layer", "");
            Node primeNode = treeManager?.CreateNode(null, null, data, "Mt_Part_Q", 0);
            if (primeNode != null)
            {
                // Adding the same node twice would throw, so callers clear the maps (DelAllNodes)
                // before rebuilding the tree.
                keyDrawingDatas.Add(primeNode, dwgData);
                primeNode.Expand(Node.ExpandOption.Expand);
                foreach (SheetData sheet in dwgData.Sheets)
                {
                    LoadDataToListView(sheet, primeNode);
                }
            }
            return primeNode;
        }
        /// <summary>
        /// Adds a child node for one sheet and maps it in keyValues. The name column is the
        /// electrode ID, plus " W" and the workpiece position for a multi-body electrode, plus " ×
        /// count" when the sheet holds more than one object; e.g. ID "E01", position 2 and three
        /// objects give "E01 W2 × 3".
        /// </summary>
        void LoadDataToListView(SheetData sheet, Node parentNode)
        {
            var electrode_ID = sheet.Attribute.Electorde_ID;
            if (sheet.MultiBodyElectrode != null) electrode_ID += " W" + sheet.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition;
            if (sheet.ElectrodeNxObjects.Count > 1)
            {
                electrode_ID = electrode_ID + " × " + sheet.ElectrodeNxObjects.Count.ToString();
            }
            dynamic data = GetDynamic("SheetNodeData", new List<string>() { "Name", "Layer", "Coordinates", "Remark", "ZDatum", "SymmetryPlane", "AngleDimensions" });
            SetDynamicProperty(data, "Name", electrode_ID);
            SetDynamicProperty(data, "Coordinates", "");
            SetDynamicProperty(data, "Remark", "");
            SetDynamicProperty(data, "ZDatum", "");
            SetDynamicProperty(data, "SymmetryPlane", "");
            SetDynamicProperty(data, "AngleDimensions", "");
            SetDynamicProperty(data, "Layer", GetElectrodeLayerText(sheet));
            Node primeNode = treeManager?.CreateNode(parentNode, null, data, "Mt_Electrode_Create", 0);
            if (primeNode != null) keyValues.Add(primeNode, sheet);
        }
        /// <summary>
        /// Lists the layers the sheet's electrode bodies and components sit on, skipping layer 0
        /// and other objects, without duplicates and in ascending order; objects on layers 12, 5
        /// and 12 give "5,12". With no such layer it falls back to MainElectrodeLayer, or "" when
        /// that is not positive or the sheet is null.
        /// </summary>
        string GetElectrodeLayerText(SheetData sheet)
        {
            if (sheet == null) return "";

            List<int> layers = sheet.ElectrodeNxObjects
                .Select(o => o is NXOpen.Body body
                    ? body.Layer
                    : (o is NXOpen.Assemblies.Component comp ? comp.Layer : 0))
                .Where(l => l > 0)
                .Distinct()
                .OrderBy(l => l)
                .ToList();

            if (layers.Count > 0)
            {
                return string.Join(",", layers);
            }

            return sheet.MainElectrodeLayer > 0 ? sheet.MainElectrodeLayer.ToString() : "";
        }
        /// <summary>
        /// Rewrites column 2 (Coordinates) of the top-level node whose data is CurDwgData, after a
        /// handler has changed its WcsName.
        /// </summary>
        void WcsNameDisplayUpdate()
        {
            foreach (var keyValue in keyDrawingDatas)
            {
                if (keyValue.Value != CurDwgData) continue;
                keyValue.Key.SetColumnDisplayText(2, CurDwgData.WcsName);
            }
        }
        #endregion
        #region 関数
        /// <summary>
        /// Copies every widget value into Data, removes highlighting and saves the column layout;
        /// returning 0 leaves the dialog to the framework.
        /// </summary>
        public override int apply_cb()
        {
            GetSettingData();
            Highlight(false);
            treeManager?.SaveColumnLayout(true);
            return 0;
        }
        /// <summary>
        /// Clears highlighting and saves the column layout like apply_cb, but writes no widget
        /// values back, and also cancels the function chain before the base cancel.
        /// </summary>
        public override int Cancel_cb()
        {
            Highlight(false);
            treeManager?.SaveColumnLayout(true);
            ValvaNia.Utils.FunctionChainBridge.CancelFunctionChain();
            return base.Cancel_cb();
        }

        /// <summary>
        /// Brings a saved column layout that lacks the Layer column up to date: every column with
        /// index 1 or more moves up by one and Layer is inserted at index 1, so a saved Coordinates
        /// column at 1 ends up at 2. No saved layout, an empty one, or one that already has Layer
        /// is left alone, and any exception is swallowed so the dialog still opens.
        /// </summary>
        void EnsureLayerColumnInSavedLayout()
        {
            try
            {
                var saved = CustomerData.GetCustomerData(customizeKey) as ColumnSetupData;
                if (saved == null || saved.ColumnInfos == null || saved.ColumnInfos.Count == 0)
                {
                    return;
                }
                if (saved.ColumnInfos.Any(c => c.PropertyName == "Layer"))
                {
                    return;
                }

                foreach (var column in saved.ColumnInfos)
                {
                    if (column.Index >= 1)
                    {
                        column.Index += 1;
                    }
                }
                saved.ColumnInfos.Add(new ColumnInfo("Layer", ElectrodeDrawingRes.Layer, 60, 1));
                CustomerData.SaveCustomerData(customizeKey, saved);
            }
            catch (Exception)
            {
            }
        }

        public override void dialogShown_cb()
        {
            EnsureLayerColumnInSavedLayout();
            // Default column order; the SetColumnDisplayText calls elsewhere use 2 for
            // Coordinates, 3 Remark, 4 Z datum, 5 symmetry plane and 6 angle dimensions, so
            // reordering here means updating those indexes.
            List<ColumnInfo> columns = new List<ColumnInfo>()
            {
                new ColumnInfo("Name", "Name", 200, 0),
                new ColumnInfo("Layer", ElectrodeDrawingRes.Layer, 60, 1),
                new ColumnInfo("Coordinates", "Coordinates", 150, 2),
                new ColumnInfo("Remark", ElectrodeDrawingRes.Workpiece_Setting_Remark, 120, 3),
                new ColumnInfo("ZDatum", ElectrodeDrawingRes.Specify_Z_datum, 80, 4),
                new ColumnInfo("SymmetryPlane", ElectrodeDrawingRes.Plane_of_symmetry, 100, 5),
                new ColumnInfo("AngleDimensions", ElectrodeDrawingRes.Specify_Angle_Dimensions, 120, 6),
            };
            // The tree manager must exist before LoadData, because LoadTreeData creates nodes
            // through it and creates none while it is null.
            treeManager = new TreeManager<object>(tree_control0, customizeKey, columns.ToArray());
            LoadData();
            LoadBaseData();
        }
        /// <summary>
        /// Hides the electrode layer while the user picks a point; cancelling keeps any earlier
        /// point, and column 4 shows a tick whenever a point is set. Afterwards the part's original
        /// state is restored, the quick layer preview is reapplied and the WCS goes back to the
        /// entry's coordinate system.
        /// </summary>
        void SelectZDatumPoint()
        {
            CurDwgData.HideElectrodeLayer();
            double[] point = SelectPointTools.PointSubfunction(ToolsRes.Select_the_point_of_the_Z_datum_plane);
            if (point != null)
                CurDwgData.ZDatumPoint = point;
            if (CurDwgData.ZDatumPoint != null)
            {
                CurParentNode.SetColumnDisplayText(4, "✓");
            }
            else
            {
                CurParentNode.SetColumnDisplayText(4, "");
            }

            Data.OriginalPartState.ToOrigianlState();
            ApplyQuickLayerVisibility();
            Data.DisplayPart.WCS.SetOriginAndMatrix(CurDwgData.PartPoint, CurDwgData.PartM3x3);
        }
        /// <summary>
        /// Returns false only when an entry is selected and its workpiece has no part objects;
        /// otherwise it clears highlighting and returns true, including when no entry is selected.
        /// </summary>
        bool CheckPartNxobjExist()
        {
            if (CurDwgData != null && CurDwgData.Workpiece.PartNXobjects.Count == 0) return false;
            Highlight(false);
            return true;
        }
        /// <summary>
        /// Reads every widget into Data and ContactSurfaceData. The template is matched by exact
        /// name against the configured templates; with no match Data.DrawingConfig keeps its
        /// previous value, and the workstation type is written only when a template is set.
        /// </summary>
        void GetSettingData()
        {
            Data.ExportPDF = toggleExportPDF.GetProperties().GetLogical("Value");
            Data.ExportWorkpiecePrt = toggleExportPart.GetProperties().GetLogical("Value");
            Data.UploadElectrodeData = toggleUploadElectrodeData.GetProperties().GetLogical("Value");
            Data.UseElectrodeDrawing = toggleElectrodeDrawing.GetProperties().GetLogical("Value");
            Data.IsOverwritePreviousEDMListDrawings = toggleOverwritePreviousEDMListDrawings.GetProperties().GetLogical("Value");

            ContactSurfaceData.ContactFaceType = (ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");
            ContactSurfaceData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
            colorPickerPart.GetProperties().SetIntegerVector("Value", new int[] { ContactSurfaceData.PartFaceColorID });
            colorPickerElectrode.GetProperties().SetIntegerVector("Value", new int[] { ContactSurfaceData.ElectrodeFaceColorID });
            int FineGraphics = enumViewAccuracy.GetProperties().GetEnum("Value");
            Data.FineGraphics = FineGraphics == 0;
            Data.UseContactSurface = toggleContactSurface.GetProperties().GetLogical("Value");
            Data.IsElectrodeInterferenceCheck = toggleElectrodeInterferenceCheck.GetProperties().GetLogical("Value");
            Data.UseEDMListDrawing = toggleAssemblyDrawing.GetProperties().GetLogical("Value");
            string strValue = stringTemplate.GetProperties().GetString("Value");
            foreach (var item in config.ElectrodeDrawingConfigs)
            {
                if (item.Name == strValue)
                {
                    Data.DrawingConfig = item;
                    break;
                }
            }
            if (Data.DrawingConfig != null)
            {
                int workstationType = enumWorkstationType.GetProperties().GetEnum("Value");
                Data.DrawingConfig.WorkstationType = (WorkstationEnum)workstationType;
            }
        }
        /// <summary>
        /// Empties the tree, both node maps and the current selection; callers must do this before
        /// LoadTreeData rebuilds the nodes.
        /// </summary>
        void DelAllNodes()
        {
            CurNode = null;
            CurParentNode = null;
            CurDwgData = null;
            treeManager?.ClearNode();
            keyDrawingDatas.Clear();
            keyValues.Clear();
        }
        /// <summary>
        /// Lets the user reselect the electrodes of the current entry with other workpieces hidden.
        /// Only if the selection returns true are the entry's sheet nodes rebuilt from its new
        /// Sheets; in every case the workpieces are unhidden, the original state and quick preview
        /// restored and the WCS reset to the entry's coordinates.
        /// </summary>
        void SelectElectrode()
        {
            if (CurDwgData != null)
            {
                Data.HideWorkpieces(CurDwgData, false);
                if (CurDwgData.ManualSelectElectrodesObjects())
                {
                    // Removes the first child until none is left, dropping its keyValues mapping
                    // before deleting the node so no stale node stays mapped.
                    while (CurParentNode.FirstChildNode != null)
                    {
                        Node delNode = CurParentNode.FirstChildNode;
                        keyValues.Remove(delNode);
                        tree_control0.DeleteNode(delNode);
                    }
                    foreach (var sheet in CurDwgData.Sheets)
                    {
                        LoadDataToListView(sheet, CurParentNode);
                    }
                }
                Data.UnHideWorkpieces(CurDwgData);
                Data.OriginalPartState.ToOrigianlState();
                ApplyQuickLayerVisibility();
                CurDwgData.DisplayPart.WCS.SetOriginAndMatrix(CurDwgData.PartPoint, CurDwgData.PartM3x3);
            }
        }
        /// <summary>
        /// Builds the quick workpiece list once. Named part bodies from all entries are
        /// deduplicated by tag and grouped by trimmed name ignoring case, so "CORE" and "core "
        /// form one workpiece, sorted by name. Each sheet is then given to the workpiece with the
        /// highest GetWorkpieceMatchScore.
        /// </summary>
        void EnsureQuickWorkpieces()
        {
            if (quickWorkpieces != null) return;

            quickWorkpieces = new List<QuickWorkpieceItem>();
            quickSourceSheets = Data.DrawingDatas
                .Where(data => data.Sheets != null)
                .SelectMany(data => data.Sheets)
                .Distinct()
                .ToList();
            quickTemplateData = Data.DrawingDatas.FirstOrDefault();
            var partBodies = Data.DrawingDatas
                .Where(data => data.Workpiece != null)
                .SelectMany(data => data.Workpiece.PartNXobjects)
                .OfType<NXOpen.Body>()
                .Where(body => !string.IsNullOrWhiteSpace(body.Name))
                .GroupBy(body => body.Tag)
                .Select(group => group.First())
                .ToList();

            foreach (var workpieceGroup in partBodies
                .GroupBy(body => body.Name.Trim(), StringComparer.OrdinalIgnoreCase)
                .OrderBy(group => group.Key, StringComparer.OrdinalIgnoreCase))
            {
                var item = new QuickWorkpieceItem { Name = workpieceGroup.Key };
                item.PartData.Bodys.AddRange(workpieceGroup);
                item.PartData.BodysName.Add(workpieceGroup.Key);
                quickWorkpieces.Add(item);
            }

            quickUnmatchedElectrodeCount = 0;
            foreach (var sheet in quickSourceSheets)
            {
                string electrodeId = sheet.Attribute == null ? string.Empty : sheet.Attribute.Electorde_ID;
                var matches = quickWorkpieces
                    .Select(item => new KeyValuePair<QuickWorkpieceItem, int>(item, GetWorkpieceMatchScore(electrodeId, item.Name)))
                    .Where(match => match.Value >= 0)
                    .OrderByDescending(match => match.Value)
                    .ToList();

                // A sheet with no match, or whose two best workpieces score the same, is given to
                // none and only counted, so the picker can report it.
                if (matches.Count == 0 || (matches.Count > 1 && matches[0].Value == matches[1].Value))
                {
                    quickUnmatchedElectrodeCount++;
                    continue;
                }

                matches[0].Key.SourceSheets.Add(sheet);
            }
        }

        /// <summary>
        /// Scores how well an electrode ID names a workpiece: -1 for blank input or no match,
        /// int.MaxValue for an exact case-insensitive match. Otherwise the workpiece name must
        /// appear as a whole token, not touching a letter or digit on either side. For "A-12-E3",
        /// "12" matches at index 2 scoring 2*100000+7-2 = 200005, "A" scores 100007, and "E" fails
        /// because a digit follows it.
        /// </summary>
        static int GetWorkpieceMatchScore(string electrodeId, string workpieceName)
        {
            if (string.IsNullOrWhiteSpace(electrodeId) || string.IsNullOrWhiteSpace(workpieceName))
            {
                return -1;
            }

            string electrode = electrodeId.Trim();
            string workpiece = workpieceName.Trim();
            // An exact, case-insensitive match scores int.MaxValue, above any partial match.
            if (string.Equals(electrode, workpiece, StringComparison.OrdinalIgnoreCase))
            {
                return int.MaxValue;
            }

            // Doubled braces survive string.Format as single braces, giving lookarounds on \p{L}
            // and \p{Nd}; the workpiece name is escaped so its characters match literally.
            string pattern = string.Format(@"(?<![\p{{L}}\p{{Nd}}]){0}(?![\p{{L}}\p{{Nd}}])",
                Regex.Escape(workpiece));
            Match match = Regex.Match(electrode, pattern,
                RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                return -1;
            }

            // Name length dominates, so a longer workpiece name always beats a shorter one; among
            // equal lengths, an earlier match in the electrode ID scores higher.
            return workpiece.Length * 100000 + electrode.Length - match.Index;
        }

        /// <summary>
        /// Returns true when the quick picker handled the click, whether confirmed or cancelled,
        /// and false to let update_cb fall back to adding a blank entry: outside layer mode, when
        /// no named workpiece exists, or when the user asks for manual mode, which also switches
        /// the preview off.
        /// </summary>
        bool TryHandleQuickWorkpieceSelection()
        {
            if (config.ElectrodeManagementType != ElectrodeManagementTypeEnum.Layer) return false;

            EnsureQuickWorkpieces();
            if (quickWorkpieces.Count == 0)
            {
                theUI.NXMessageBox.Show(ToolsRes.Prompt, NXOpen.NXMessageBox.DialogType.Information,
                    ElectrodeDrawingRes.Quick_no_workpiece);
                return false;
            }

            using (QuickWorkpieceSelectionDialog dialog = new QuickWorkpieceSelectionDialog(
                quickWorkpieces, selectedQuickWorkpieces, quickUnmatchedElectrodeCount))
            {
                DialogResult result = dialog.ShowDialog();
                if (dialog.ManualRequested)
                {
                    DeactivateQuickWorkpiecePreview();
                    return false;
                }
                if (result != DialogResult.OK)
                {
                    return true;
                }

                ApplyQuickWorkpieceSelection(dialog.SelectedWorkpieces);
                return true;
            }
        }

        /// <summary>
        /// Turns the picked workpieces into the full entry list. Each workpiece gets its entry once
        /// and keeps it on the item, so picking it again later reuses earlier edits. New entries
        /// take their coordinate settings from quickTemplateData. Data.DrawingDatas is replaced,
        /// visibility reapplied, the tree rebuilt and the first entry selected.
        /// </summary>
        void ApplyQuickWorkpieceSelection(List<QuickWorkpieceItem> selectedWorkpieces)
        {
            Highlight(false);
            selectedQuickWorkpieces = selectedWorkpieces.ToList();
            List<ElectrodeDrawingData> result = new List<ElectrodeDrawingData>();
            foreach (var selected in selectedQuickWorkpieces)
            {
                if (selected.DrawingData == null)
                {
                    // GetNew must yield the layer-based data type; any other result is skipped and
                    // that workpiece gets no entry.
                    var newData = Data.GetNew() as ElectrodeDrawingDataLayer;
                    if (newData == null) continue;

                    if (quickTemplateData != null)
                    {
                        newData.PartPoint = quickTemplateData.PartPoint;
                        newData.PartM3x3 = quickTemplateData.PartM3x3;
                        newData.WcsName = quickTemplateData.WcsName;
                        newData.SelectedCoordinateName = quickTemplateData.SelectedCoordinateName;
                    }
                    newData.LoadQuickWorkpiece(selected.PartData, selected.SourceSheets);
                    selected.DrawingData = newData;
                }
                result.Add(selected.DrawingData);
            }

            Data.DrawingDatas.Clear();
            Data.DrawingDatas.AddRange(result);
            RestoreAndApplyQuickLayerVisibility();
            DelAllNodes();
            LoadTreeData();
            Node firstNode = keyDrawingDatas.Keys.FirstOrDefault();
            if (firstNode != null) tree_control0.SelectNode(firstNode, true, true);
        }

        /// <summary>
        /// Ends the quick preview and restores the part's original layer and blank state; does
        /// nothing when no preview is active.
        /// </summary>
        void DeactivateQuickWorkpiecePreview()
        {
            if (selectedQuickWorkpieces.Count == 0) return;

            selectedQuickWorkpieces.Clear();
            Data.OriginalPartState.ToOrigianlState();
        }

        /// <summary>
        /// Starts from the part's original state so layers and blanking from an earlier preview do
        /// not build up before the new one is applied.
        /// </summary>
        void RestoreAndApplyQuickLayerVisibility()
        {
            Data.OriginalPartState.ToOrigianlState();
            ApplyQuickLayerVisibility();
        }

        /// <summary>
        /// Shows only the picked workpieces. Known layers are all quick workpiece layers plus
        /// electrode body layers 1 to 256; active layers are the picked items' workpiece and
        /// electrode layers. Known layers become active or inactive to match, and known bodies and
        /// electrode objects are blanked unless they belong to a picked item. Layers outside the
        /// known set are not touched. Picking A (layer 10, electrodes on 11) over B (layer 20)
        /// leaves 10 and 11 active and 20 inactive.
        /// </summary>
        void ApplyQuickLayerVisibility()
        {
            if (selectedQuickWorkpieces.Count == 0 || quickWorkpieces == null) return;

            HashSet<int> knownLayers = new HashSet<int>(quickWorkpieces.SelectMany(item => item.WorkpieceLayers));
            if (quickSourceSheets != null)
            {
                foreach (int layer in quickSourceSheets.SelectMany(sheet => sheet.ElectrodeNxObjects)
                    .OfType<NXOpen.Body>().Select(body => body.Layer)
                    .Where(layer => layer >= 1 && layer <= 256))
                {
                    knownLayers.Add(layer);
                }
            }

            HashSet<int> activeLayers = new HashSet<int>(
                selectedQuickWorkpieces.SelectMany(item => item.WorkpieceLayers));
            foreach (int layer in selectedQuickWorkpieces.SelectMany(item => item.ElectrodeLayers))
            {
                activeLayers.Add(layer);
            }

            int workLayer;
            ufs.Layer.AskWorkLayer(out workLayer);
            // The work layer's status cannot simply be set inactive, so if it is known but not
            // wanted, the work layer moves to the first layer the active set yields.
            if (knownLayers.Contains(workLayer) && !activeLayers.Contains(workLayer))
            {
                // FirstOrDefault gives 0 when the active set is empty, and the range check then
                // leaves the work layer where it is.
                int replacement = activeLayers.FirstOrDefault();
                if (replacement >= 1 && replacement <= 256)
                {
                    ufs.Layer.SetStatus(replacement, NXOpen.UF.UFConstants.UF_LAYER_WORK_LAYER);
                    workLayer = replacement;
                }
            }

            foreach (int layer in knownLayers)
            {
                // The work layer keeps its work status and is not reset to active or inactive.
                if (layer == workLayer) continue;
                ufs.Layer.SetStatus(layer, activeLayers.Contains(layer)
                    ? NXOpen.UF.UFConstants.UF_LAYER_ACTIVE_LAYER
                    : NXOpen.UF.UFConstants.UF_LAYER_INACTIVE_LAYER);
            }

            HashSet<NXOpen.Tag> visibleBlankObjects = new HashSet<NXOpen.Tag>(selectedQuickWorkpieces
                .SelectMany(item => item.PartData.Bodys.Cast<NXOpen.NXObject>()
                    .Concat(item.SourceSheets.SelectMany(sheet => sheet.ElectrodeNxObjects)))
                .Select(obj => obj.Tag));
            IEnumerable<NXOpen.NXObject> blankObjects = quickWorkpieces
                .SelectMany(item => item.PartData.Bodys).Cast<NXOpen.NXObject>();
            if (quickSourceSheets != null)
            {
                blankObjects = blankObjects.Concat(
                    quickSourceSheets.SelectMany(sheet => sheet.ElectrodeNxObjects));
            }
            // Objects shared by several workpieces or sheets are grouped by tag so each gets one
            // blank status call.
            foreach (NXOpen.NXObject obj in blankObjects
                .GroupBy(item => item.Tag)
                .Select(group => group.First()))
            {
                ufs.Obj.SetBlankStatus(obj.Tag, visibleBlankObjects.Contains(obj.Tag)
                    ? UFConstants.UF_OBJ_NOT_BLANKED : UFConstants.UF_OBJ_BLANKED);
            }
        }

        /// <summary>
        /// Handles every widget change. Buttons act on CurDwgData and CurParentNode from the tree
        /// selection; any exception is caught and shown in a message box, and 0 is always returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == buttonNewDrawing)
                {
                    // In layer mode the quick picker may replace the whole entry list; only when
                    // it returns false is a single blank entry added and selected.
                    if (TryHandleQuickWorkpieceSelection())
                    {
                        return 0;
                    }
                    Highlight(false);
                    var newData = Data.AddNew();
                    var node = LoadDwgDataToListView(newData);
                    tree_control0.SelectNode(node, true, true);
                }
                else if (block == buttonSelectPart)
                {
                    // Manual part selection ends the quick preview first so the user sees the full
                    // part; column 0 is updated only when the selection returns true.
                    DeactivateQuickWorkpiecePreview();
                    Highlight(false);
                    Data.HideWorkpieces(CurDwgData);
                    if (CurDwgData != null && CurDwgData.ManualSelectPartsObjects())
                    {
                        CurParentNode.SetColumnDisplayText(0, string.Join(",", CurDwgData.Workpiece.ComponentNames));
                    }
                    Data.UnHideWorkpieces(CurDwgData);
                }
                else if (block == buttonSelectElectrode)
                {
                    DeactivateQuickWorkpiecePreview();
                    Highlight(false);
                    SelectElectrode();
                }
                else if (block == buttonSelectExistCsys)
                {
                    // Looks up a coordinate system by the name shown in column 2 and, if found,
                    // copies its origin, orientation and name into the entry. Otherwise the entry
                    // takes the work part's current WCS and a generated name.
                    Highlight(false);
                    CurDwgData.HideElectrodeLayer();
                    string csysName = CurParentNode.GetColumnDisplayText(2);
                    var curExistCsys = CoordinateManagement.GetCurCoordinate(csysName);
                    if (curExistCsys != null)
                    {
                        CurDwgData.PartPoint = curExistCsys.Origin;
                        CurDwgData.PartM3x3 = curExistCsys.Orientation.Element;
                        CurDwgData.WcsName = curExistCsys.Name;
                        CurDwgData.SelectedCoordinateName = curExistCsys.Name;
                    }
                    else
                    {
                        Part workpart = Session.GetSession().Parts.Work;
                        CurDwgData.PartPoint = workpart.WCS.CoordinateSystem.Origin;
                        CurDwgData.PartM3x3 = workpart.WCS.CoordinateSystem.Orientation.Element;
                        CurDwgData.InitWcsName();
                    }
                    WcsNameDisplayUpdate();
                    Data.OriginalPartState.UnHideLayers();
                    ApplyQuickLayerVisibility();
                }
                else if (block == buttonCsysAbsolute)
                {
                    // Moves the WCS to absolute and copies it into the entry as "ABS"; clearing
                    // SelectedCoordinateName marks that no named coordinate system is in use.
                    PubTools.SetAbsoluteCoordinate();
                    Part workpart = Session.GetSession().Parts.Work;
                    CurDwgData.PartPoint = workpart.WCS.CoordinateSystem.Origin;
                    CurDwgData.PartM3x3 = workpart.WCS.CoordinateSystem.Orientation.Element;
                    CurDwgData.WcsName = "ABS";
                    CurDwgData.SelectedCoordinateName = null;
                    WcsNameDisplayUpdate();
                }
                else if (block == buttonCoordinateRedirection)
                {
                    // Lets the user pick a coordinate system limited to the workpiece's body tags;
                    // when one is returned, the entry takes it and the work part's WCS is moved to
                    // it so the view matches.
                    CurDwgData.HideElectrodeLayer();
                    SelectCoordinate selectCoordinate = new SelectCoordinate();
                    bool returnSelect = selectCoordinate.init(CurDwgData.Workpiece.PartsBodyTags.ToArray());
                    if (returnSelect)
                    {
                        CoordinatesData getCoordinate = selectCoordinate.SelectCsys();
                        if (getCoordinate != null)
                        {
                            CurDwgData.PartPoint = getCoordinate.OriginPoint;
                            CurDwgData.PartM3x3 = getCoordinate.PartM3x3;
                            CurDwgData.InitWcsName();
                            NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(getCoordinate.OriginPoint, getCoordinate.PartM3x3);
                            WcsNameDisplayUpdate();
                        }
                    }
                    Data.OriginalPartState.UnHideLayers();
                    ApplyQuickLayerVisibility();
                }
                else if (block == buttonWorkpieceRemark)
                {
                    // Opens the remark settings on the entry's remark data, then refreshes column
                    // 3 from it.
                    WorkpieceSettingRemark.SettingShow(CurDwgData.WorkpieceRemarkData);
                    CurParentNode.SetColumnDisplayText(3, CurDwgData.WorkpieceRemarkData.RemarkTypeString());
                }
                else if (block == buttonbuttonSpecifyZdatum)
                {
                    if (!CheckPartNxobjExist()) return 0;
                    SelectZDatumPoint();
                }
                else if (block == buttonSideSelection)
                {
                    // Side faces are collected and picked with the electrode layer hidden;
                    // ChangeButtonSelectFaceType then disables the symmetry button when side faces
                    // are in use.
                    if (!CheckPartNxobjExist()) return 0;
                    CurDwgData.HideElectrodeLayer();
                    CurDwgData.Workpiece.GetSymmetySideFaces();
                    ValvaNia.SelectObject.CreateBoxByFaceDialog.ShowSelectFaceDialog(CurDwgData.Workpiece, ValvaNia.Entity.SelectFaceTypeEnum.Side);
                    Data.OriginalPartState.UnHideLayers();
                    ApplyQuickLayerVisibility();
                    ChangeButtonSelectFaceType();
                }
                else if (block == buttonPlaneOfSymmety)
                {
                    // Mirrors the side-face handler for symmetry faces, after which the side
                    // button may be disabled.
                    if (!CheckPartNxobjExist()) return 0;
                    CurDwgData.HideElectrodeLayer();
                    CurDwgData.Workpiece.GetSymmetyFaces();
                    ValvaNia.SelectObject.CreateBoxByFaceDialog.ShowSelectFaceDialog(CurDwgData.Workpiece, ValvaNia.Entity.SelectFaceTypeEnum.Symmetry);
                    Data.OriginalPartState.UnHideLayers();
                    ApplyQuickLayerVisibility();
                    ChangeButtonSelectFaceType();
                }
                else if (block == buttonSpecifyAngleDimensions)
                {
                    if (!CheckPartNxobjExist()) return 0;
                    CurDwgData.HideElectrodeLayer();
                    // The angle-dimensions flag is added to the existing face-type flags before
                    // the pick dialog opens; column 6 shows a mark only if a face was chosen.
                    CurDwgData.Workpiece.SelectFaceType |= ValvaNia.Entity.SelectFaceTypeEnum.AngleDimensions;
                    ValvaNia.SelectObject.CreateBoxByFaceDialog.ShowSelectFaceDialog(CurDwgData.Workpiece, ValvaNia.Entity.SelectFaceTypeEnum.AngleDimensions);
                    Data.OriginalPartState.UnHideLayers();
                    ApplyQuickLayerVisibility();
                    if (CurDwgData.Workpiece.AngleDimensionsFace != null)
                    {
                        CurParentNode.SetColumnDisplayText(6, "√");
                    }
                    else
                    {
                        CurParentNode.SetColumnDisplayText(6, "");
                    }
                }
                else if (block == buttonDelete)
                {
                    // Deletes the nodes in SelectNodes and their data.
                    DeleteData();
                }
                else if (block == stringTemplate)
                {
                    // Picking a template resets the export-part toggle to the template's default
                    // only when the template actually changes, so choosing the same one again
                    // keeps the user's choice. With no name match DrawingConfig is unchanged; the
                    // workstation enum then shows its type.
                    string value = stringTemplate.GetProperties().GetString("Value");
                    foreach (var item in config.ElectrodeDrawingConfigs)
                    {
                        if (item.Name == value)
                        {
                            if (Data.DrawingConfig != item)
                            {
                                toggleExportPart.GetProperties().SetLogical("Value", item.ExportWorkpiecePrt);
                            }
                            Data.DrawingConfig = item;
                            break;
                        }
                    }
                    if (Data.DrawingConfig != null)
                    {
                        enumWorkstationType.GetProperties().SetEnum("Value", (int)Data.DrawingConfig.WorkstationType);
                    }
                }
                else if (block == toggleElectrodeDrawing)
                {
                    Data.UseElectrodeDrawing = toggleElectrodeDrawing.GetProperties().GetLogical("Value");
                }
                else if (block == toggleAssemblyDrawing)
                {
                    Data.UseEDMListDrawing = toggleAssemblyDrawing.GetProperties().GetLogical("Value");
                }
                else if (block == toggleOverwritePreviousEDMListDrawings)
                {
                    Data.IsOverwritePreviousEDMListDrawings = toggleOverwritePreviousEDMListDrawings.GetProperties().GetLogical("Value");
                }
                else if (block == toggleContactSurface)
                {
                    Data.UseContactSurface = toggleContactSurface.GetProperties().GetLogical("Value");
                }
                else if (block == enumViewAccuracy)
                {
                    int FineGraphics = enumViewAccuracy.GetProperties().GetEnum("Value");
                    Data.FineGraphics = FineGraphics == 0;
                }
                else if (block == colorPickerElectrode)
                {
                    // The colour picker value is an integer vector; only its first element is
                    // stored as the colour ID.
                    ContactSurfaceData.ElectrodeFaceColorID = colorPickerElectrode.GetProperties().GetIntegerVector("Value")[0];
                }
                else if (block == colorPickerPart)
                {
                    ContactSurfaceData.PartFaceColorID = colorPickerPart.GetProperties().GetIntegerVector("Value")[0];
                }
                else if (block == togglePartSetColor)
                {
                    ContactSurfaceData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
                }
                else if (block == enumAnalysisType)
                {
                    ContactSurfaceData.ContactFaceType = (ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");
                }
                else if (block == toggleExportPDF)
                {
                    Data.ExportPDF = toggleExportPDF.GetProperties().GetLogical("Value");
                }
                else if (block == toggleUploadElectrodeData)
                {
                    Data.UploadElectrodeData = toggleUploadElectrodeData.GetProperties().GetLogical("Value");
                }
                else if (block == toggleElectrodeInterferenceCheck)
                {
                    Data.IsElectrodeInterferenceCheck = toggleElectrodeInterferenceCheck.GetProperties().GetLogical("Value");
                }
                else if (block == enumWorkstationType)
                {
                    // The workstation type is written only while a template is chosen; otherwise
                    // the choice is not stored.
                    if (Data.DrawingConfig != null)
                    {
                        int workstationType = enumWorkstationType.GetProperties().GetEnum("Value");
                        Data.DrawingConfig.WorkstationType = (WorkstationEnum)workstationType;
                    }
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Sets or clears display emphasis on every selected node's objects: electrode objects for
        /// sheet nodes and part body tags for entry nodes. Does nothing while CurNode is null, so
        /// it must run before the selection fields are cleared.
        /// </summary>
        void Highlight(bool setHightlight)
        {
            if (CurNode == null)
            {
                return;
            }
            int emphasis = 0;
            if (setHightlight)
            {
                emphasis = 1;
            }
            else
            {
                emphasis = 0;
            }
            foreach (var item in SelectNodes)
            {
                if (keyValues.ContainsKey(item))
                {
                    SheetData sheet = keyValues[item];
                    foreach (var obj in sheet.ElectrodeNxObjects)
                    {
                        ufs.Disp.SetHighlight(obj.Tag, emphasis);
                    }
                }
                if (keyDrawingDatas.ContainsKey(item))
                {
                    ElectrodeDrawingData sheets = keyDrawingDatas[item];
                    foreach (var obj in sheets.Workpiece.PartsBodyTags)
                    {
                        ufs.Disp.SetHighlight(obj, emphasis);
                    }
                }
            }
        }
        /// <summary>
        /// Once symmetry faces exist, side selection and symmetry-plane selection exclude each
        /// other: whichever flag is set disables the other button, with the side flag checked
        /// first. For a multi-body first sheet the symmetry box is passed to every other entry.
        /// Without symmetry faces both buttons are enabled; column 5 shows the face count.
        /// </summary>
        void ChangeButtonSelectFaceType()
        {
            if (CurDwgData != null && CurDwgData.Workpiece.SymmetryFaces.Count > 0)
            {
                if ((CurDwgData.Workpiece.SelectFaceType & ValvaNia.Entity.SelectFaceTypeEnum.Side) != 0)
                {
                    buttonPlaneOfSymmety.Enable = false;
                }
                else if ((CurDwgData.Workpiece.SelectFaceType & ValvaNia.Entity.SelectFaceTypeEnum.Symmetry) != 0)
                {
                    buttonSideSelection.Enable = false;
                }
                if (CurDwgData.Sheets.Count > 0 && CurDwgData.Sheets[0].ExistMultiBody)
                {
                    foreach (var data in Data.DrawingDatas)
                    {
                        if (data == CurDwgData) continue;
                        data.Workpiece.LoadSameSymmetryPartBox(CurDwgData.Workpiece);
                    }
                }
            }
            else
            {
                buttonPlaneOfSymmety.Enable = true;
                buttonSideSelection.Enable = true;
            }
            CurParentNode.SetColumnDisplayText(5, CurDwgData.Workpiece.SymmetryFaces.Count.ToString());
        }
        /// <summary>
        /// Deletes each selected node. An entry node has its data removed from Data.DrawingDatas
        /// and both maps, its sheet children unmapped, and is deleted with its children. A sheet
        /// node has its sheet removed from its parent entry's Sheets and is deleted alone.
        /// Afterwards the current node is cleared and edit buttons disabled.
        /// </summary>
        void DeleteData()
        {
            if (CurNode == null)
            {
                return;
            }
            Highlight(false);
            foreach (var item in SelectNodes)
            {
                Node curNode = item;
                if (keyDrawingDatas.ContainsKey(curNode))
                {
                    Data.DrawingDatas.Remove(keyDrawingDatas[curNode]);
                    keyDrawingDatas.Remove(curNode);
                    // Child mappings are dropped before the parent node is deleted, so no deleted
                    // child stays in keyValues.
                    for (Node node = curNode.FirstChildNode; node != null; node = node.NextSiblingNode)
                    {
                        if (keyValues.ContainsKey(node))
                        {
                            CurDwgData.Sheets.Remove(keyValues[node]);
                            keyValues.Remove(node);
                        }
                    }
                    tree_control0.DeleteNode(curNode);
                }
                if (keyValues.ContainsKey(curNode))
                {
                    keyDrawingDatas[curNode.ParentNode].Sheets.Remove(keyValues[curNode]);
                    keyValues.Remove(curNode);
                    tree_control0.DeleteNode(curNode);
                }
            }
            CurNode = null;
            CurParentNode = null;
            ChangeButtonEdit(false);
        }
        /// <summary>
        /// On selection, SelectNodes is replaced by the tree's selection and CurNode is its first
        /// node; the entry is either that node or its parent. The entry is highlighted, the WCS set
        /// to its coordinates, the quick preview reapplied and face buttons refreshed. On
        /// deselection everything is restored and cleared.
        /// </summary>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            if (Selected)
            {
                SelectNodes.Clear();
                ChangeButtonEdit(true);
                Node[] selectNodes = tree.GetSelectedNodes();
                if (selectNodes != null && selectNodes.Length > 0)
                {
                    SelectNodes.AddRange(selectNodes);
                    CurNode = SelectNodes[0];
                }
                // A node in neither map with no mapped parent leaves CurDwgData and CurParentNode
                // as they were.
                if (keyDrawingDatas.ContainsKey(CurNode))
                {
                    CurDwgData = keyDrawingDatas[CurNode];
                    CurParentNode = CurNode;
                }
                else if (CurNode.ParentNode != null && keyDrawingDatas.ContainsKey(CurNode.ParentNode))
                {
                    CurDwgData = keyDrawingDatas[CurNode.ParentNode];
                    CurParentNode = CurNode.ParentNode;
                }
                Highlight(true);
                if (CurDwgData != null)
                    Data.DisplayPart.WCS.SetOriginAndMatrix(CurDwgData.PartPoint, CurDwgData.PartM3x3);
                ApplyQuickLayerVisibility();
                ChangeButtonSelectFaceType();
            }
            else
            {
                ChangeButtonEdit(false);
                CurDwgData = null;
                Data.OriginalPartState.ToOrigianlState();
                ApplyQuickLayerVisibility();
                // Highlight must run before CurNode and SelectNodes are cleared, since it returns
                // early on a null CurNode and works through SelectNodes.
                Highlight(false);
                CurNode = null;
                CurParentNode = null;
                SelectNodes.Clear();
            }
        }
        /// <summary>
        /// Builds a one-item context menu, item 0 for delete, when a node is right-clicked;
        /// clicking empty space gives no menu.
        /// </summary>
        public void OnMenuCallback(Tree tree, Node node, int columnID)
        {
            if (node == null)
            {
                return;
            }
            TreeListMenu treeListMenu = tree.CreateMenu();
            treeListMenu.AddMenuItem(0, ElectrodeDrawingRes.Delete_Data);
            treeListMenu.SetItemIcon(0, "Mt_Delete");
            tree.SetMenu(treeListMenu);
        }
        /// <summary>
        /// Menu item 0 deletes the current selection in SelectNodes, not only the node the menu was
        /// opened on; with no current node it does nothing.
        /// </summary>
        public void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            if (CurNode == null)
            {
                return;
            }
            switch (menuItemID)
            {
                case 0:
                    DeleteData();
                    break;
                default:
                    break;
            }
        }
        #endregion
        #region Docking
        /// <summary>
        /// Dialog layout loaded from embedded resource bytes instead of a file.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.ElectrodeDrawingDialog;
            }
        }

        /// <summary>
        /// Resource manager the base dialog uses for the layout's label texts.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get
            {
                return ElectrodeDrawingRes.ResourceManager;
            }
        }

        /// <summary>
        /// Binds each block by the name it has in the dialog layout, so renaming a block there
        /// requires the same change here. It then registers the tree handlers and fills the
        /// workstation, template and view-accuracy lists.
        /// </summary>
        public override void initialize_cb()
        {
            scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
            buttonNewDrawing = (Button)theDialog.TopBlock.FindBlock("buttonNewDrawing");
            buttonSelectPart = (Button)theDialog.TopBlock.FindBlock("buttonSelectPart");
            buttonSelectElectrode = (Button)theDialog.TopBlock.FindBlock("buttonSelectElectrode");
            buttonSelectExistCsys = (Button)theDialog.TopBlock.FindBlock("buttonSelectExistCsys");
            buttonCsysAbsolute = (Button)theDialog.TopBlock.FindBlock("buttonCsysAbsolute");
            buttonCoordinateRedirection = (Button)theDialog.TopBlock.FindBlock("buttonCoordinateRedirection");
            buttonWorkpieceRemark = (Button)theDialog.TopBlock.FindBlock("buttonWorkpieceRemark");
            buttonbuttonSpecifyZdatum = (Button)theDialog.TopBlock.FindBlock("buttonbuttonSpecifyZdatum");
            buttonSideSelection = (Button)theDialog.TopBlock.FindBlock("buttonSideSelection");
            buttonPlaneOfSymmety = (Button)theDialog.TopBlock.FindBlock("buttonPlaneOfSymmety");
            buttonSpecifyAngleDimensions = (Button)theDialog.TopBlock.FindBlock("buttonSpecifyAngleDimensions");
            buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
            scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            group = (Group)theDialog.TopBlock.FindBlock("group");
            stringTemplate = (StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
            toggleElectrodeDrawing = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeDrawing");
            toggleAssemblyDrawing = (Toggle)theDialog.TopBlock.FindBlock("toggleAssemblyDrawing");
            toggleOverwritePreviousEDMListDrawings = (Toggle)theDialog.TopBlock.FindBlock("toggleOverwritePreviousEDMListDrawings");
            toggleContactSurface = (Toggle)theDialog.TopBlock.FindBlock("toggleContactSurface");
            enumViewAccuracy = (Enumeration)theDialog.TopBlock.FindBlock("enumViewAccuracy");
            toggleExportPDF = (Toggle)theDialog.TopBlock.FindBlock("toggleExportPDF");
            toggleExportPart = (Toggle)theDialog.TopBlock.FindBlock("toggleExportPart");
            toggleUploadElectrodeData = (Toggle)theDialog.TopBlock.FindBlock("toggleUploadElectrodeData");
            group2 = (Group)theDialog.TopBlock.FindBlock("group2");
            colorPickerElectrode = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerElectrode");
            colorPickerPart = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerPart");
            label0 = (Label)theDialog.TopBlock.FindBlock("label0");
            togglePartSetColor = (Toggle)theDialog.TopBlock.FindBlock("togglePartSetColor");
            toggleElectrodeInterferenceCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeInterferenceCheck");
            enumAnalysisType = (Enumeration)theDialog.TopBlock.FindBlock("enumAnalysisType");
            enumWorkstationType = (Enumeration)theDialog.TopBlock.FindBlock("enumWorkstationType");
            
            tree_control0.SetOnSelectHandler(new Tree.OnSelectCallback(OnSelectcallback));
            tree_control0.SetOnMenuHandler(new Tree.OnMenuCallback(OnMenuCallback));
            tree_control0.SetOnMenuSelectionHandler(new Tree.OnMenuSelectionCallback(OnMenuSelectionCallback));

            Type type = typeof(WorkstationEnum);
            string[] strEnums = Enum.GetNames(type);
            string[] dispNames = new string[strEnums.Length];
            // Display names follow Enum.GetNames order, and handlers cast the selected index
            // straight to WorkstationEnum, so the list position must match the enum value.
            for (int i = 0; i < strEnums.Length; i++)
            {
                dispNames[i] = PubClass.GetItemDispName(type.GetField(strEnums[i]));
            }
            enumWorkstationType.GetProperties().SetEnumMembers("Value", dispNames);
            List<string> stringEnums = new List<string>();
            foreach (var item in config.ElectrodeDrawingConfigs)
            {
                stringEnums.Add(item.Name);
            }
            // The template list holds configured template names, which GetSettingData and the
            // template handler match back by exact name.
            stringTemplate.GetProperties().SetStrings("ListItems", stringEnums.ToArray());
            enumViewAccuracy.GetProperties().SetEnumMembers("Value", new string[] { "Exact", "Lightweight" });
        }
        #endregion
        #region Docking 変数 
        /// <summary>
        /// Block fields assigned in initialize_cb; they are null before it runs.
        /// </summary>
        ScrolledWindow scrolledWindow;
        Tree tree_control0;
        Button buttonNewDrawing;
        Button buttonSelectPart;
        Button buttonSelectElectrode;
        Button buttonSelectExistCsys;
        Button buttonCsysAbsolute;
        Button buttonCoordinateRedirection;
        Button buttonWorkpieceRemark;
        Button buttonbuttonSpecifyZdatum;
        Button buttonSideSelection;
        Button buttonPlaneOfSymmety;
        Button buttonSpecifyAngleDimensions;
        Button buttonDelete;
        ScrolledWindow scrolledWindow1;
        Group group;
        StringBlock stringTemplate;
        Toggle toggleElectrodeDrawing;
        Toggle toggleAssemblyDrawing;
        Toggle toggleOverwritePreviousEDMListDrawings;
        Toggle toggleContactSurface;
        Enumeration enumViewAccuracy;
        Toggle toggleExportPDF;
        Toggle toggleExportPart;
        Toggle toggleUploadElectrodeData;
        Group group2;
        ObjectColorPicker colorPickerElectrode;
        ObjectColorPicker colorPickerPart;
        Label label0;
        Toggle togglePartSetColor;
        Toggle toggleElectrodeInterferenceCheck;
        Enumeration enumAnalysisType;
        Enumeration enumWorkstationType;
        #endregion
    }
}
