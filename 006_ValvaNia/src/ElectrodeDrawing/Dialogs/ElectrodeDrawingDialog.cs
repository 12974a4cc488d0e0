/*
 * Runs an NX Block Styler dialog that edits a MultiElectrodeDrawingData. A tree shows one root
 * node per ElectrodeDrawingData and, under it, one child node per SheetData. Two dictionaries map
 * those tree nodes back to the model objects, so tree actions can change the model. Selecting a
 * node in OnTreeSelect sets currentDrawing and currentDrawingNode, highlights the selected
 * objects, moves the display part's WCS to that drawing's coordinates and enables the per-drawing
 * buttons that update_cb then handles. Those handlers usually hide layers, run an interactive
 * pick, write the result into currentDrawing, refresh one tree column and restore layers or part
 * state. Option controls are copied into DrawingData or ContactSurfaceAnalysisData as they change,
 * and most of them again by SaveDialogValues on apply.
 */
using JpwCJg5LJUwaO8kd7Zt;
using ValvaNia;
using ValvaNia.Base;
using ValvaNia.ElectrodeContactSurfaceAnalysis;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.ElectrodeInputOut;
using ValvaNia.Entity;
using ValvaNia.SelectObject;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using static ValvaNia.Base.DialogBase;

namespace ValvaNia.ElectrodeDrawing.Dialogs
{
    /// <summary>
    /// Overrides the DialogBase callbacks; theDialog and theUI used below come from DialogBase, and
    /// the layout and labels are supplied through DlxResource and DlxLableResource.
    /// </summary>
    internal class ElectrodeDrawingDialog : DialogBase
    {
        /// <summary>
        /// Used only to switch display highlighting on and off for electrode objects and workpiece
        /// body tags.
        /// </summary>
        private NXOpen.UF.UFSession ufSession;

        /// <summary>
        /// Model the dialog edits: the drawings list, output options, template config, display part
        /// and the original part state that is used to restore layers and WCS after picks.
        /// </summary>
        public MultiElectrodeDrawingData DrawingData { get; set; }

        /// <summary>
        /// Contact analysis settings edited here: the electrode and part face colour IDs, the
        /// part-face colouring flag and the contact face type.
        /// </summary>
        public ElectrodeContactSurfaceAnalysisData ContactSurfaceAnalysisData { get; set; }

        /// <summary>
        /// Stays null until dialogShown_cb creates it; AddDrawingNode and AddSheetNode call it
        /// through ?. so no nodes are created or registered before then.
        /// </summary>
        public TreeManager<object> NodeTreeManager;

        /// <summary>
        /// Maps each sheet (child) node to its SheetData; an entry must be removed whenever its
        /// node is deleted, so that HighlightSelectedNodes and DeleteSelectedNodes never look up a
        /// node that is gone.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, SheetData> sheetNodes;
        /// <summary>
        /// Maps each root drawing node to its ElectrodeDrawingData; a sheet node's drawing is also
        /// found here through its ParentNode.
        /// </summary>
        private Dictionary<NXOpen.BlockStyler.Node, ElectrodeDrawingData> drawingNodes;
        /// <summary>
        /// First node of the current tree selection, or null when nothing is selected; highlight,
        /// delete and the menu handler treat null as "no selection" and return early.
        /// </summary>
        private NXOpen.BlockStyler.Node selectedNode;
        /// <summary>
        /// Drawing node for the current selection: either the selected node itself or the parent of
        /// a selected sheet node; column updates for currentDrawing are written to this node.
        /// </summary>
        private NXOpen.BlockStyler.Node currentDrawingNode;
        /// <summary>
        /// Every node from the last tree selection; highlighting and deletion act on all of them,
        /// not just selectedNode.
        /// </summary>
        private List<NXOpen.BlockStyler.Node> selectedNodes;
        /// <summary>
        /// Drawing that the per-drawing buttons act on, resolved from the selection in OnTreeSelect
        /// and cleared on deselect.
        /// </summary>
        private ElectrodeDrawingData currentDrawing;
        /// <summary>
        /// Read once in the constructor; supplies the template list, the default template name and
        /// the upload flag.
        /// </summary>
        private GalnoZo.Config.SystemConfig systemConfig;

        /// <summary>
        /// Block handles below are assigned in initialize_cb from the layout by block ID.
        /// </summary>
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;
        private NXOpen.BlockStyler.Tree tree;
        private NXOpen.BlockStyler.Button buttonNewDrawing;
        private NXOpen.BlockStyler.Button buttonSelectPart;
        private NXOpen.BlockStyler.Button buttonSelectElectrode;
        private NXOpen.BlockStyler.Button buttonSelectExistCsys;
        private NXOpen.BlockStyler.Button buttonCsysAbsolute;
        private NXOpen.BlockStyler.Button buttonCoordinateRedirection;
        private NXOpen.BlockStyler.Button buttonWorkpieceRemark;
        private NXOpen.BlockStyler.Button buttonSpecifyZDatum;
        private NXOpen.BlockStyler.Button buttonSideSelection;
        private NXOpen.BlockStyler.Button buttonPlaneOfSymmetry;
        private NXOpen.BlockStyler.Button buttonSpecifyAngleDimensions;
        private NXOpen.BlockStyler.Button buttonDelete;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;
        private NXOpen.BlockStyler.Group group;
        private NXOpen.BlockStyler.StringBlock stringTemplate;
        private NXOpen.BlockStyler.Toggle toggleElectrodeDrawing;
        private NXOpen.BlockStyler.Toggle toggleAssemblyDrawing;
        private NXOpen.BlockStyler.Toggle toggleOverwritePreviousEDMListDrawings;
        private NXOpen.BlockStyler.Toggle toggleContactSurface;
        private NXOpen.BlockStyler.Enumeration enumViewAccuracy;
        private NXOpen.BlockStyler.Toggle toggleExportPDF;
        private NXOpen.BlockStyler.Toggle toggleUploadElectrodeData;
        private NXOpen.BlockStyler.Group group2;
        private NXOpen.BlockStyler.ObjectColorPicker colorPickerElectrode;
        private NXOpen.BlockStyler.ObjectColorPicker colorPickerPart;
        private NXOpen.BlockStyler.Label label0;
        private NXOpen.BlockStyler.Toggle togglePartSetColor;
        private NXOpen.BlockStyler.Toggle toggleElectrodeInterferenceCheck;
        private NXOpen.BlockStyler.Enumeration enumAnalysisType;

        /// <summary>
        /// Pushes the model into the controls when the dialog is shown; the per-drawing buttons
        /// start disabled because no node is selected yet.
        /// </summary>
        private void LoadDialogValues()
        {
            SetDrawingButtonsEnabled(false);
            // Enum index 0 is "Exact" (set in initialize_cb), so FineGraphics true maps to 0 and
            // false to 1, the reverse of the mapping in SaveDialogValues.
            if (DrawingData.FineGraphics)
            {
                enumViewAccuracy.GetProperties().SetEnum("Value", 0);
            }
            else
            {
                enumViewAccuracy.GetProperties().SetEnum("Value", 1);
            }
            // Needs NodeTreeManager, which dialogShown_cb creates just before calling this method.
            LoadDrawingNodes();
            toggleContactSurface.GetProperties().SetLogical("Value", DrawingData.UseContactSurface);
            toggleElectrodeInterferenceCheck.GetProperties().SetLogical("Value", DrawingData.IsElectrodeInterferenceCheck);

            colorPickerElectrode.GetProperties().SetIntegerVector("Value", new int[1] { ContactSurfaceAnalysisData.ElectrodeFaceColorID });
            colorPickerPart.GetProperties().SetIntegerVector("Value", new int[1] { ContactSurfaceAnalysisData.PartFaceColorID });
            ContactSurfaceAnalysisData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
            ContactSurfaceAnalysisData.ContactFaceType = (GalnoZo.ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");

            // When the system config requires an upload, the toggle is forced on and greyed out so
            // it cannot be cleared; otherwise it keeps its layout default.
            if (systemConfig.UploadElectrodeData)
            {
                toggleUploadElectrodeData.GetProperties().SetLogical("Value", true);
                toggleUploadElectrodeData.GetProperties().SetLogical("Enable", false);
            }

            // Restores the PDF export and EDM-list overwrite choices from the model.
            toggleExportPDF.GetProperties().SetLogical("Value", DrawingData.ExportPDF);
            toggleOverwritePreviousEDMListDrawings.GetProperties().SetLogical("Value", DrawingData.IsOverwritePreviousEDMListDrawings);
        }

        /// <summary>
        /// Enables or disables every per-drawing button together; buttonNewDrawing is not in the
        /// set, so a new drawing can always be added. Called with false at load, after delete and
        /// on deselect, and with true when a node is selected.
        /// </summary>
        private void SetDrawingButtonsEnabled(bool enabled)
        {
            buttonSelectPart.Enable = enabled;
            buttonSelectElectrode.Enable = enabled;
            buttonSelectExistCsys.Enable = enabled;
            buttonCsysAbsolute.Enable = enabled;
            buttonCoordinateRedirection.Enable = enabled;
            buttonPlaneOfSymmetry.Enable = enabled;
            buttonSideSelection.Enable = enabled;
            buttonSpecifyZDatum.Enable = enabled;
            buttonWorkpieceRemark.Enable = enabled;
            buttonSpecifyAngleDimensions.Enable = enabled;
            buttonDelete.Enable = enabled;
        }

        /// <summary>
        /// Adds one root node per drawing, in list order, each with its sheet children.
        /// </summary>
        private void LoadDrawingNodes()
        {
            foreach (ElectrodeDrawingData drawingData in DrawingData.DrawingDatas)
            {
                AddDrawingNode(drawingData);
            }
        }

        /// <summary>
        /// Builds a dynamic row object with six string properties named and ordered like the
        /// columns from dialogShown_cb, then adds it as a root node. Returns the node, or null when
        /// the tree manager does not exist yet.
        /// </summary>
        private NXOpen.BlockStyler.Node AddDrawingNode(ElectrodeDrawingData drawingData)
        {
            object nodeData = ReflectionTool.GetDynamic("DwgNodeData", new List<string> { "Name", "Coordinates", "Remark", "ZDatum", "SymmetryPlane", "AngleDimensions" });
            // Column 0 shows the workpiece component names joined by commas; for example, names A
            // and B give "A,B".
            ReflectionTool.SetDynamicProperty(nodeData, "Name", string.Join(",", drawingData.Workpiece.ComponentNames));
            ReflectionTool.SetDynamicProperty(nodeData, "Coordinates", drawingData.WcsName);
            ReflectionTool.SetDynamicProperty(nodeData, "Remark", drawingData.WorkpieceRemarkData.RemarkTypeString());
            // The Z datum and angle-dimension columns start blank and get a mark only after the
            // matching pick in update_cb.
            ReflectionTool.SetDynamicProperty(nodeData, "ZDatum", "");
            // Column 4 shows the number of symmetry faces as text; for example, two faces give
            // "2".
            ReflectionTool.SetDynamicProperty(nodeData, "SymmetryPlane", drawingData.Workpiece.SymmetryFaces.Count.ToString());
            ReflectionTool.SetDynamicProperty(nodeData, "AngleDimensions", "");
            // A null parent makes this a root node; "Mt_Part_Q" is the icon name passed to the
            // tree.
            NXOpen.BlockStyler.Node node = NodeTreeManager?.CreateNode(null, null, nodeData, "Mt_Part_Q", 0, isEdit: true);
            if (node != null)
            {
                // The node is registered and expanded before its sheet children are added under
                // it.
                drawingNodes.Add(node, drawingData);
                node.Expand(NXOpen.BlockStyler.Node.ExpandOption.Expand);
                foreach (SheetData item in drawingData.Sheets)
                {
                    AddSheetNode(item, node);
                }
            }

            return node;
        }

        /// <summary>
        /// Adds a child row under parentNode for one sheet. Only the Name column is filled, and the
        /// node is registered in sheetNodes so selection and delete can find the sheet.
        /// </summary>
        private void AddSheetNode(SheetData sheet, NXOpen.BlockStyler.Node parentNode)
        {
            // The label is built from the electrode ID, then a workpiece position suffix and then
            // a count suffix. For example, ID "E1" on a multi-body electrode at position 2 with
            // three objects gives "E1 W2 × 3".
            string text = sheet.Attribute.Electorde_ID;
            if (sheet.MultiBodyElectrode != null)
            {
                text = text + " W" + sheet.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition.ToString();
            }

            // The count suffix appears only when the sheet holds more than one electrode object.
            if (sheet.ElectrodeNxObjects.Count > 1)
            {
                text = text + " × " + sheet.ElectrodeNxObjects.Count.ToString();
            }

            // Uses the same six properties as the drawing rows, so the row fits the shared
            // columns.
            object obj = ReflectionTool.GetDynamic("SheetNodeData", new List<string> { "Name", "Coordinates", "Remark", "ZDatum", "SymmetryPlane", "AngleDimensions" });
            ReflectionTool.SetDynamicProperty(obj, "Name", text);
            ReflectionTool.SetDynamicProperty(obj, "Coordinates", "");
            ReflectionTool.SetDynamicProperty(obj, "Remark", "");
            ReflectionTool.SetDynamicProperty(obj, "ZDatum", "");
            ReflectionTool.SetDynamicProperty(obj, "SymmetryPlane", "");
            ReflectionTool.SetDynamicProperty(obj, "AngleDimensions", "");
            NXOpen.BlockStyler.Node node = NodeTreeManager?.CreateNode(parentNode, null, obj, "Mt_Electrode_Create", 0, isEdit: true);
            if (node != null)
            {
                sheetNodes.Add(node, sheet);
            }
        }

        /// <summary>
        /// Finds the node mapped to currentDrawing by scanning drawingNodes and writes its WcsName
        /// into column 1 (Coordinates). The scan is linear in the number of drawings.
        /// </summary>
        private void UpdateCoordinateColumn()
        {
            foreach (KeyValuePair<NXOpen.BlockStyler.Node, ElectrodeDrawingData> item in drawingNodes)
            {
                if (item.Value == currentDrawing)
                {
                    item.Key.SetColumnDisplayText(1, currentDrawing.WcsName);
                }
            }
        }

        /// <summary>
        /// Copies the controls into the model before clearing highlights, then writes the tree
        /// column layout.
        /// </summary>
        public override int apply_cb()
        {
            SaveDialogValues();
            HighlightSelectedNodes(highlight: false);
            // isWrite: true persists the current column widths and order through the tree manager.
            NodeTreeManager?.SaveColumnLayout(isWrite: true);

            return 0;
        }

        /// <summary>
        /// Does not call SaveDialogValues, but values that update_cb already wrote into the model
        /// stay there.
        /// </summary>
        public override int Cancel_cb()
        {
            HighlightSelectedNodes(highlight: false);
            NodeTreeManager?.SaveColumnLayout(isWrite: true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// Defines the six tree columns and creates the tree manager, then fills the tree and the
        /// option controls.
        /// </summary>
        public override void dialogShown_cb()
        {
            List<ColumnInfo> list = new List<ColumnInfo>();
            // The order of this list fixes the indices that SetColumnDisplayText uses elsewhere: 0
            // name, 1 coordinates, 2 remark, 3 Z datum, 4 symmetry plane, 5 angle dimensions.
            list.Add(new ColumnInfo("Name", "Name", 200, 0));
            list.Add(new ColumnInfo("Coordinates", "Coordinates", 150, 1));
            list.Add(new ColumnInfo("Remark", ValvaNia.ElectrodeDrawing.ElectrodeDrawingRes.Workpiece_Setting_Remark, 120, 2));
            list.Add(new ColumnInfo("ZDatum", ValvaNia.ElectrodeDrawing.ElectrodeDrawingRes.Specify_Z_datum, 80, 3));
            list.Add(new ColumnInfo("SymmetryPlane", ValvaNia.ElectrodeDrawing.ElectrodeDrawingRes.Plane_of_symmetry, 100, 4));
            list.Add(new ColumnInfo("AngleDimensions", ValvaNia.ElectrodeDrawing.ElectrodeDrawingRes.Specify_Angle_Dimensions, 120, 5));
            NodeTreeManager = new TreeManager<object>(tree, "7f35cf29-ebbd-4ee8-87c9-d99bf4dc010c", list.ToArray());

            // Must run after the manager exists, because LoadDrawingNodes creates nodes through
            // it.
            LoadDialogValues();
            LoadTemplateSettings();
        }

        /// <summary>
        /// Shows the model's template name if one is set, otherwise the system default name.
        /// </summary>
        private void LoadTemplateSettings()
        {
            if (DrawingData.DrawingConfig != null)
            {
                stringTemplate.GetProperties().SetString("Value", DrawingData.DrawingConfig.Name);
            }
            else
            {
                stringTemplate.GetProperties().SetString("Value", systemConfig.DefaultElectrodeDrawingConfigName);
            }

            // The electrode drawing toggle is always switched on when the dialog is shown,
            // whatever UseElectrodeDrawing held; the model takes the value through update_cb or
            // SaveDialogValues.
            toggleElectrodeDrawing.GetProperties().SetLogical("Value", true);
        }

        /// <summary>
        /// Lets the user pick the Z datum point for currentDrawing with the electrode layer hidden,
        /// marks column 3, then restores the part state and puts the display WCS back on the
        /// drawing's coordinates.
        /// </summary>
        private void SpecifyZDatum()
        {
            currentDrawing.HideElectrodeLayer();
            // A null result means no point was picked; any earlier Z datum point is kept.
            double[] array = SelectPointTools.PointSubfunction(ToolsRes.Select_the_point_of_the_Z_datum_plane);
            if (array != null)
            {
                currentDrawing.ZDatumPoint = array;
            }

            // The mark reflects the stored point, so a cancelled pick with an earlier point still
            // shows "✓".
            if (currentDrawing.ZDatumPoint != null)
            {
                currentDrawingNode.SetColumnDisplayText(3, "✓");
            }
            else
            {
                currentDrawingNode.SetColumnDisplayText(3, "");
            }

            // Restores the part state changed by the hidden layer and the pick before re-applying
            // the drawing's WCS.
            DrawingData.OriginalPartState.ToOrigianlState();
            DrawingData.DisplayPart.WCS.SetOriginAndMatrix(currentDrawing.PartPoint, currentDrawing.PartM3x3);
        }

        /// <summary>
        /// Returns false only when a drawing is current and has no part objects. Otherwise,
        /// including when no drawing is current, it returns true and clears the selection highlight
        /// before a face or point pick.
        /// </summary>
        private bool CheckWorkpieceSelected()
        {
            bool result = true;
            if (currentDrawing != null && currentDrawing.Workpiece.PartNXobjects.Count == 0)
            {
                result = false;
            }
            else
            {
                HighlightSelectedNodes(highlight: false);
            }

            return result;
        }

        /// <summary>
        /// Copies every option control into DrawingData and ContactSurfaceAnalysisData; apply_cb
        /// calls it.
        /// </summary>
        private void SaveDialogValues()
        {
            DrawingData.ExportPDF = toggleExportPDF.GetProperties().GetLogical("Value");
            DrawingData.UploadElectrodeData = toggleUploadElectrodeData.GetProperties().GetLogical("Value");
            DrawingData.UseElectrodeDrawing = toggleElectrodeDrawing.GetProperties().GetLogical("Value");
            DrawingData.IsOverwritePreviousEDMListDrawings = toggleOverwritePreviousEDMListDrawings.GetProperties().GetLogical("Value");
            ContactSurfaceAnalysisData.ContactFaceType = (GalnoZo.ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");
            ContactSurfaceAnalysisData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
            colorPickerPart.GetProperties().SetIntegerVector("Value", new int[1] { ContactSurfaceAnalysisData.PartFaceColorID });
            colorPickerElectrode.GetProperties().SetIntegerVector("Value", new int[1] { ContactSurfaceAnalysisData.ElectrodeFaceColorID });

            // Enum index 0 ("Exact") sets FineGraphics true; index 1 ("Lightweight") sets it
            // false.
            int logical = enumViewAccuracy.GetProperties().GetEnum("Value");
            DrawingData.FineGraphics = logical == 0;
            DrawingData.UseContactSurface = toggleContactSurface.GetProperties().GetLogical("Value");
            DrawingData.IsElectrodeInterferenceCheck = toggleElectrodeInterferenceCheck.GetProperties().GetLogical("Value");
            DrawingData.UseEDMListDrawing = toggleAssemblyDrawing.GetProperties().GetLogical("Value");
            // The template is matched to the first config with exactly the same name; if none
            // matches, DrawingConfig keeps its previous value.
            string @string = stringTemplate.GetProperties().GetString("Value");
            foreach (GalnoZo.Config.ElectrodeDrawingConfig electrodeDrawingConfig in systemConfig.ElectrodeDrawingConfigs)
            {
                if (electrodeDrawingConfig.Name == @string)
                {
                    DrawingData.DrawingConfig = electrodeDrawingConfig;
                    break;
                }
            }
        }

        /// <summary>
        /// Lets the user pick electrodes again for currentDrawing and, if the pick succeeds,
        /// rebuilds that drawing's sheet child nodes from its new Sheets. The workpieces are
        /// unhidden and the part state and WCS are restored whether or not the pick succeeds.
        /// </summary>
        private void ReselectElectrodes()
        {
            if (currentDrawing != null)
            {
                DrawingData.HideWorkpieces(currentDrawing, false);
                // Child nodes are replaced only when the selection method reports success, so a
                // cancelled pick leaves the tree as it was.
                if (currentDrawing.ManualSelectElectrodesObjects())
                {
                    // Deleting the first child makes the next one first, so the loop ends when
                    // none are left; each node is removed from sheetNodes before it is deleted
                    // from the tree.
                    while (currentDrawingNode.FirstChildNode != null)
                    {
                        NXOpen.BlockStyler.Node firstChildNode = currentDrawingNode.FirstChildNode;
                        sheetNodes.Remove(firstChildNode);
                        tree.DeleteNode(firstChildNode);
                    }

                    foreach (SheetData sheet in currentDrawing.Sheets)
                    {
                        AddSheetNode(sheet, currentDrawingNode);
                    }
                }

                // Undoes the hiding done before the pick, then puts the WCS back on the drawing's
                // coordinates.
                DrawingData.UnHideWorkpieces(currentDrawing);
                DrawingData.OriginalPartState.ToOrigianlState();
                currentDrawing.DisplayPart.WCS.SetOriginAndMatrix(currentDrawing.PartPoint, currentDrawing.PartM3x3);
            }
        }

        /// <summary>
        /// Handles every block change by comparing the block with each stored handle. Per-drawing
        /// buttons rely on OnTreeSelect having set currentDrawing and currentDrawingNode, and those
        /// buttons stay disabled until a node is selected. Any exception is shown in an NX error
        /// box and the callback still returns 0.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == buttonNewDrawing)
                {
                    // Adds a drawing to the model, adds its root node and selects that node in the
                    // tree.
                    HighlightSelectedNodes(highlight: false);
                    ElectrodeDrawingData drawingData = DrawingData.AddNew();
                    NXOpen.BlockStyler.Node node = AddDrawingNode(drawingData);
                    tree.SelectNode(node, true, true);
                }
                else if (block == buttonSelectPart)
                {
                    // Workpieces are hidden around the part pick and unhidden afterwards whatever
                    // the outcome; the name column is refreshed only when the pick reports
                    // success.
                    HighlightSelectedNodes(highlight: false);
                    DrawingData.HideWorkpieces(currentDrawing);
                    if (currentDrawing != null && currentDrawing.ManualSelectPartsObjects())
                    {
                        currentDrawingNode.SetColumnDisplayText(0, string.Join(",", currentDrawing.Workpiece.ComponentNames));
                    }

                    DrawingData.UnHideWorkpieces(currentDrawing);
                }
                else if (block == buttonSelectElectrode)
                {
                    HighlightSelectedNodes(highlight: false);
                    ReselectElectrodes();
                }
                else if (block == buttonSelectExistCsys)
                {
                    // Looks up a coordinate system by the name shown in the drawing's coordinate
                    // column. If one is found, its origin, orientation and name are copied to the
                    // drawing; otherwise the drawing takes the work part's current WCS and
                    // InitWcsName sets its name.
                    HighlightSelectedNodes(highlight: false);
                    currentDrawing.HideElectrodeLayer();
                    // The name comes from column 1 of the current drawing's node.
                    string columnDisplayText = currentDrawingNode.GetColumnDisplayText(1);
                    NXOpen.CartesianCoordinateSystem curCoordinate = CoordinateManagement.GetCurCoordinate(columnDisplayText);
                    if (curCoordinate != null)
                    {
                        currentDrawing.PartPoint = curCoordinate.Origin;
                        currentDrawing.PartM3x3 = curCoordinate.Orientation.Element;
                        currentDrawing.WcsName = curCoordinate.Name;
                    }
                    else
                    {
                        Part part = NXOpen.Session.GetSession().Parts.Work;
                        currentDrawing.PartPoint = part.WCS.CoordinateSystem.Origin;
                        currentDrawing.PartM3x3 = part.WCS.CoordinateSystem.Orientation.Element;
                        currentDrawing.InitWcsName();
                    }

                    // Refreshes column 1 and unhides the layers hidden by HideElectrodeLayer.
                    UpdateCoordinateColumn();
                    DrawingData.OriginalPartState.UnHideLayers();
                }
                else if (block == buttonCsysAbsolute)
                {
                    // After SetAbsoluteCoordinate the work part WCS is read back into the drawing,
                    // and the name is fixed to "ABS".
                    PubTools.SetAbsoluteCoordinate();
                    Part workPart = NXOpen.Session.GetSession().Parts.Work;
                    currentDrawing.PartPoint = workPart.WCS.CoordinateSystem.Origin;
                    currentDrawing.PartM3x3 = workPart.WCS.CoordinateSystem.Orientation.Element;
                    currentDrawing.WcsName = "ABS";
                    UpdateCoordinateColumn();
                }
                else if (block == buttonCoordinateRedirection)
                {
                    // If jML5awgx0l accepts the workpiece body tags, lpN5rO9Udv supplies
                    // coordinates. A non-null result becomes the drawing's origin and matrix,
                    // renames it through InitWcsName and is applied to the work part WCS as well.
                    currentDrawing.HideElectrodeLayer();
                    FTpoAi5YFFgqfWayoaP redirection = new FTpoAi5YFFgqfWayoaP();
                    if (redirection.jML5awgx0l(currentDrawing.Workpiece.PartsBodyTags.ToArray()))
                    {
                        CoordinatesData coordinatesData = redirection.lpN5rO9Udv();
                        if (coordinatesData != null)
                        {
                            currentDrawing.PartPoint = coordinatesData.OriginPoint;
                            currentDrawing.PartM3x3 = coordinatesData.PartM3x3;
                            currentDrawing.InitWcsName();
                            NXOpen.Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(coordinatesData.OriginPoint, coordinatesData.PartM3x3);
                            UpdateCoordinateColumn();
                        }
                    }

                    // Layers are unhidden whether or not new coordinates were produced.
                    DrawingData.OriginalPartState.UnHideLayers();
                }
                else if (block == buttonWorkpieceRemark)
                {
                    // The remark editor changes WorkpieceRemarkData, and column 2 then shows its
                    // type string.
                    WorkpieceSettingRemark.SettingShow(currentDrawing.WorkpieceRemarkData);
                    currentDrawingNode.SetColumnDisplayText(2, currentDrawing.WorkpieceRemarkData.RemarkTypeString());
                }
                else if (block == buttonSpecifyZDatum)
                {
                    // The face and point picks below return early when the current drawing has no
                    // part objects.
                    if (!CheckWorkpieceSelected())
                    {
                        return 0;
                    }

                    SpecifyZDatum();
                }
                else if (block == buttonSideSelection)
                {
                    if (!CheckWorkpieceSelected())
                    {
                        return 0;
                    }

                    // Gathers the side faces, lets the user edit them in the face dialog, then
                    // updates the symmetry button states and column 4.
                    currentDrawing.HideElectrodeLayer();
                    currentDrawing.Workpiece.GetSymmetySideFaces();
                    CreateBoxByFaceDialog.ShowSelectFaceDialog(currentDrawing.Workpiece, SelectFaceTypeEnum.Side);
                    DrawingData.OriginalPartState.UnHideLayers();
                    UpdateSymmetryState();
                }
                else if (block == buttonPlaneOfSymmetry)
                {
                    if (!CheckWorkpieceSelected())
                    {
                        return 0;
                    }

                    // Same flow as side selection, but with the symmetry faces and the Symmetry
                    // face type.
                    currentDrawing.HideElectrodeLayer();
                    currentDrawing.Workpiece.GetSymmetyFaces();
                    CreateBoxByFaceDialog.ShowSelectFaceDialog(currentDrawing.Workpiece, SelectFaceTypeEnum.Symmetry);
                    DrawingData.OriginalPartState.UnHideLayers();
                    UpdateSymmetryState();
                }
                else if (block == buttonSpecifyAngleDimensions)
                {
                    if (!CheckWorkpieceSelected())
                    {
                        return 0;
                    }

                    currentDrawing.HideElectrodeLayer();
                    // |= adds the AngleDimensions flag and keeps any Side or Symmetry flag already
                    // set.
                    currentDrawing.Workpiece.SelectFaceType |= SelectFaceTypeEnum.AngleDimensions;
                    CreateBoxByFaceDialog.ShowSelectFaceDialog(currentDrawing.Workpiece, SelectFaceTypeEnum.AngleDimensions);
                    DrawingData.OriginalPartState.UnHideLayers();
                    // Column 5 shows a mark only when an angle-dimension face is stored.
                    if (currentDrawing.Workpiece.AngleDimensionsFace != null)
                    {
                        currentDrawingNode.SetColumnDisplayText(5, "√");
                    }
                    else
                    {
                        currentDrawingNode.SetColumnDisplayText(5, "");
                    }
                }
                else if (block == buttonDelete)
                {
                    DeleteSelectedNodes();
                }
                else if (block == stringTemplate)
                {
                    // Same exact-name lookup as in SaveDialogValues; an unmatched name leaves
                    // DrawingConfig unchanged.
                    string @string = stringTemplate.GetProperties().GetString("Value");
                    foreach (GalnoZo.Config.ElectrodeDrawingConfig electrodeDrawingConfig in systemConfig.ElectrodeDrawingConfigs)
                    {
                        if (electrodeDrawingConfig.Name == @string)
                        {
                            DrawingData.DrawingConfig = electrodeDrawingConfig;
                            break;
                        }
                    }
                }
                else if (block == toggleElectrodeDrawing)
                {
                    DrawingData.UseElectrodeDrawing = toggleElectrodeDrawing.GetProperties().GetLogical("Value");
                }
                else if (block == toggleAssemblyDrawing)
                {
                    DrawingData.UseEDMListDrawing = toggleAssemblyDrawing.GetProperties().GetLogical("Value");
                }
                else if (block == toggleOverwritePreviousEDMListDrawings)
                {
                    DrawingData.IsOverwritePreviousEDMListDrawings = toggleOverwritePreviousEDMListDrawings.GetProperties().GetLogical("Value");
                }
                else if (block == toggleContactSurface)
                {
                    DrawingData.UseContactSurface = toggleContactSurface.GetProperties().GetLogical("Value");
                }
                else if (block == enumViewAccuracy)
                {
                    // Index 0 ("Exact") means fine graphics.
                    int logical = enumViewAccuracy.GetProperties().GetEnum("Value");
                    DrawingData.FineGraphics = logical == 0;
                }
                else if (block == colorPickerElectrode)
                {
                    // The picked colour ID is stored into ContactSurfaceAnalysisData.
                    ContactSurfaceAnalysisData.ElectrodeFaceColorID = colorPickerElectrode.GetProperties().GetIntegerVector("Value")[0];
                }
                else if (block == colorPickerPart)
                {
                    // Only the first entry of the picker's integer vector is used as the colour
                    // ID.
                    ContactSurfaceAnalysisData.PartFaceColorID = colorPickerPart.GetProperties().GetIntegerVector("Value")[0];
                }
                else if (block == togglePartSetColor)
                {
                    ContactSurfaceAnalysisData.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
                }
                else if (block == enumAnalysisType)
                {
                    ContactSurfaceAnalysisData.ContactFaceType = (GalnoZo.ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");
                }
                else if (block == toggleExportPDF)
                {
                    DrawingData.ExportPDF = toggleExportPDF.GetProperties().GetLogical("Value");
                }
                else if (block == toggleUploadElectrodeData)
                {
                    DrawingData.UploadElectrodeData = toggleUploadElectrodeData.GetProperties().GetLogical("Value");
                }
                else if (block == toggleElectrodeInterferenceCheck)
                {
                    DrawingData.IsElectrodeInterferenceCheck = toggleElectrodeInterferenceCheck.GetProperties().GetLogical("Value");
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is shown, and the callback
                // still returns 0 after it.
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        /// <summary>
        /// Turns display highlighting on or off for everything behind the selected nodes: electrode
        /// objects for sheet nodes and workpiece body tags for drawing nodes. Does nothing when
        /// selectedNode is null.
        /// </summary>
        private void HighlightSelectedNodes(bool highlight)
        {
            if (selectedNode == null)
            {
                return;
            }

            // SetHighlight takes 1 for on and 0 for off.
            int logical = 0;
            if (highlight)
            {
                logical = 1;
            }
            else
            {
                logical = 0;
            }

            foreach (NXOpen.BlockStyler.Node node in selectedNodes)
            {
                // A node is checked against both maps, and each map adds its own objects to the
                // highlight.
                if (sheetNodes.ContainsKey(node))
                {
                    SheetData sheetData = sheetNodes[node];
                    foreach (NXObject electrodeNxObject in sheetData.ElectrodeNxObjects)
                    {
                        ufSession.Disp.SetHighlight(electrodeNxObject.Tag, logical);
                    }
                }

                if (drawingNodes.ContainsKey(node))
                {
                    ElectrodeDrawingData electrodeDrawingData = drawingNodes[node];
                    foreach (Tag partsBodyTag in electrodeDrawingData.Workpiece.PartsBodyTags)
                    {
                        ufSession.Disp.SetHighlight(partsBodyTag, logical);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps side selection and symmetry-plane selection apart for currentDrawing and writes
        /// its symmetry face count into column 4. If faces exist and the Side flag is set, the
        /// symmetry button is disabled; otherwise, if the Symmetry flag is set, the side button is
        /// disabled. If no faces exist, both buttons are enabled.
        /// </summary>
        private void UpdateSymmetryState()
        {
            if (currentDrawing != null && currentDrawing.Workpiece.SymmetryFaces.Count > 0)
            {
                // Side is tested first, so when both flags are set only the symmetry button is
                // disabled.
                if ((currentDrawing.Workpiece.SelectFaceType & SelectFaceTypeEnum.Side) != 0)
                {
                    buttonPlaneOfSymmetry.Enable = false;
                }
                else if ((currentDrawing.Workpiece.SelectFaceType & SelectFaceTypeEnum.Symmetry) != 0)
                {
                    buttonSideSelection.Enable = false;
                }

                // When the first sheet has multiple bodies, every other drawing loads the same
                // symmetry part box from this workpiece.
                if (currentDrawing.Sheets.Count > 0 && currentDrawing.Sheets[0].ExistMultiBody)
                {
                    foreach (ElectrodeDrawingData drawingData in DrawingData.DrawingDatas)
                    {
                        if (drawingData != currentDrawing)
                        {
                            drawingData.Workpiece.LoadSameSymmetryPartBox(currentDrawing.Workpiece);
                        }
                    }
                }
            }
            else
            {
                buttonPlaneOfSymmetry.Enable = true;
                buttonSideSelection.Enable = true;
            }

            // For example, two symmetry faces make column 4 read "2".
            currentDrawingNode.SetColumnDisplayText(4, currentDrawing.Workpiece.SymmetryFaces.Count.ToString());
        }

        /// <summary>
        /// Removes every selected node from the tree, the maps and the model. Deleting a drawing
        /// also drops the sheet entries of its children; deleting a sheet removes it from its
        /// parent drawing's Sheets.
        /// </summary>
        private void DeleteSelectedNodes()
        {
            if (selectedNode == null)
            {
                return;
            }

            HighlightSelectedNodes(highlight: false);
            foreach (NXOpen.BlockStyler.Node item in selectedNodes)
            {
                NXOpen.BlockStyler.Node node = item;
                // A drawing node is removed from DrawingDatas and drawingNodes first, and its
                // child sheet entries are then removed from sheetNodes.
                if (drawingNodes.ContainsKey(node))
                {
                    DrawingData.DrawingDatas.Remove(drawingNodes[node]);
                    drawingNodes.Remove(node);

                    NXOpen.BlockStyler.Node firstChildNode = node.FirstChildNode;
                    // Walks the children through NextSiblingNode; because their entries are gone
                    // from sheetNodes, a selected child visited later in the loop is skipped.
                    while (firstChildNode != null)
                    {
                        if (sheetNodes.ContainsKey(firstChildNode))
                        {
                            currentDrawing.Sheets.Remove(sheetNodes[firstChildNode]);
                            sheetNodes.Remove(firstChildNode);
                        }

                        firstChildNode = firstChildNode.NextSiblingNode;
                    }

                    // Deleting the root node from the tree comes after its map entries are gone.
                    tree.DeleteNode(node);
                }

                if (sheetNodes.ContainsKey(node))
                {
                    // The parent drawing is found through ParentNode in drawingNodes.
                    drawingNodes[node.ParentNode].Sheets.Remove(sheetNodes[node]);
                    sheetNodes.Remove(node);
                    tree.DeleteNode(node);
                }
            }

            // Afterwards nothing is current, so the per-drawing buttons are disabled until a new
            // selection.
            selectedNode = null;
            currentDrawingNode = null;
            SetDrawingButtonsEnabled(false);
        }

        /// <summary>
        /// Tree selection handler. On select, it copies the tree's selection, resolves the drawing
        /// from the first node or its parent, highlights, applies that drawing's WCS and refreshes
        /// the symmetry state. On deselect, it clears highlights and selection state and restores
        /// the original part state.
        /// </summary>
        public void OnTreeSelect(NXOpen.BlockStyler.Tree sender, NXOpen.BlockStyler.Node node, int reason, bool selected)
        {
            if (selected)
            {
                // The list is rebuilt from the tree each time, so it holds the whole
                // multi-selection.
                selectedNodes.Clear();
                SetDrawingButtonsEnabled(true);
                NXOpen.BlockStyler.Node[] treeSelectedNodes = sender.GetSelectedNodes();
                if (treeSelectedNodes != null && treeSelectedNodes.Length != 0)
                {
                    selectedNodes.AddRange(treeSelectedNodes);
                    // The first selected node decides currentDrawing.
                    selectedNode = selectedNodes[0];
                }

                // A drawing node is used directly; for a sheet node, its parent drawing node is
                // used.
                if (drawingNodes.ContainsKey(selectedNode))
                {
                    currentDrawing = drawingNodes[selectedNode];
                    currentDrawingNode = selectedNode;
                }
                else if (selectedNode.ParentNode != null && drawingNodes.ContainsKey(selectedNode.ParentNode))
                {
                    currentDrawing = drawingNodes[selectedNode.ParentNode];
                    currentDrawingNode = selectedNode.ParentNode;
                }

                HighlightSelectedNodes(highlight: true);
                if (currentDrawing != null)
                {
                    Part displayPart = DrawingData.DisplayPart;
                    // The display part's WCS follows the selected drawing's stored origin and
                    // matrix.
                    displayPart.WCS.SetOriginAndMatrix(currentDrawing.PartPoint, currentDrawing.PartM3x3);
                }

                UpdateSymmetryState();
            }
            else
            {
                SetDrawingButtonsEnabled(false);
                currentDrawing = null;
                DrawingData.OriginalPartState.ToOrigianlState();
                // Highlights must be cleared before selectedNode and selectedNodes are reset,
                // because HighlightSelectedNodes returns early on a null selectedNode and walks
                // selectedNodes.
                HighlightSelectedNodes(highlight: false);
                selectedNode = null;
                currentDrawingNode = null;
                selectedNodes.Clear();
            }
        }

        /// <summary>
        /// Offers a one-item context menu (ID 0, delete) for any clicked node; a click on empty
        /// space (null node) gets no menu.
        /// </summary>
        public void OnTreeMenu(NXOpen.BlockStyler.Tree sender, NXOpen.BlockStyler.Node node, int columnIndex)
        {
            if (node == null)
            {
                return;
            }

            TreeListMenu treeListMenu = sender.CreateMenu();
            treeListMenu.AddMenuItem(0, ValvaNia.ElectrodeDrawing.ElectrodeDrawingRes.Delete_Data);
            treeListMenu.SetItemIcon(0, "Mt_Delete");
            sender.SetMenu(treeListMenu);
        }

        /// <summary>
        /// Menu item 0 deletes the whole current selection in selectedNodes, not only
        /// selectItemNode; nothing happens when no node is selected.
        /// </summary>
        public void OnTreeMenuSelection(NXOpen.BlockStyler.Tree sender, NXOpen.BlockStyler.Node selectItemNode, int pickedMenuItem)
        {
            if (selectedNode == null)
            {
                return;
            }

            switch (pickedMenuItem)
            {
                case 0:
                    DeleteSelectedNodes();
                    break;
            }
        }

        /// <summary>
        /// Supplies DialogBase with the dialog layout bytes taken from the PelvaLio resources.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return global::PelvaLio.Properties.Resources.ElectrodeDrawingDialog;
            }
        }

        /// <summary>
        /// Supplies the resource manager used for the dialog's label text.
        /// </summary>
        protected override ResourceManager DlxLableResource
        {
            get
            {
                return ElectrodeDrawingRes.ResourceManager;
            }
        }

        /// <summary>
        /// Binds each block handle by its ID in the layout; the IDs must match the layout exactly.
        /// It then wires the tree handlers, fills the template list from the system configs and
        /// sets the view accuracy options.
        /// </summary>
        public override void initialize_cb()
        {
            scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            tree = (NXOpen.BlockStyler.Tree)theDialog.TopBlock.FindBlock("tree_control0");

            buttonNewDrawing = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonNewDrawing");
            buttonSelectPart = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectPart");
            buttonSelectElectrode = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectElectrode");
            buttonSelectExistCsys = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSelectExistCsys");
            buttonCsysAbsolute = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonCsysAbsolute");
            buttonCoordinateRedirection = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonCoordinateRedirection");
            buttonWorkpieceRemark = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonWorkpieceRemark");
            buttonSpecifyZDatum = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonbuttonSpecifyZdatum");
            buttonSideSelection = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSideSelection");
            buttonPlaneOfSymmetry = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonPlaneOfSymmety");
            buttonSpecifyAngleDimensions = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonSpecifyAngleDimensions");
            buttonDelete = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonDelete");

            scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
            stringTemplate = (NXOpen.BlockStyler.StringBlock)theDialog.TopBlock.FindBlock("stringTemplate");
            toggleElectrodeDrawing = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeDrawing");
            toggleAssemblyDrawing = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleAssemblyDrawing");
            toggleOverwritePreviousEDMListDrawings = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleOverwritePreviousEDMListDrawings");
            toggleContactSurface = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleContactSurface");
            enumViewAccuracy = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumViewAccuracy");

            toggleExportPDF = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleExportPDF");
            toggleUploadElectrodeData = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleUploadElectrodeData");

            group2 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
            colorPickerElectrode = (NXOpen.BlockStyler.ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerElectrode");
            colorPickerPart = (NXOpen.BlockStyler.ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPickerPart");
            label0 = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");
            togglePartSetColor = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("togglePartSetColor");

            toggleElectrodeInterferenceCheck = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeInterferenceCheck");
            enumAnalysisType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumAnalysisType");

            // Selection, context menu and menu pick are routed to the handlers in this class.
            tree.SetOnSelectHandler(OnTreeSelect);
            tree.SetOnMenuHandler(OnTreeMenu);
            tree.SetOnMenuSelectionHandler(OnTreeMenuSelection);

            // Template list items come from the config names in config order; SaveDialogValues
            // later finds the chosen config by this name.
            List<string> list = new List<string>();
            foreach (GalnoZo.Config.ElectrodeDrawingConfig electrodeDrawingConfig in systemConfig.ElectrodeDrawingConfigs)
            {
                list.Add(electrodeDrawingConfig.Name);
            }

            stringTemplate.GetProperties().SetStrings("ListItems", list.ToArray());
            // Member order matters: index 0 "Exact" and index 1 "Lightweight" are the values that
            // LoadDialogValues and SaveDialogValues map to FineGraphics.
            enumViewAccuracy.GetProperties().SetEnumMembers("Value", new string[] { "Exact", "Lightweight" });
        }

        /// <summary>
        /// Creates the empty node maps and selection state and reads the system config;
        /// initialize_cb reads systemConfig.ElectrodeDrawingConfigs, so this must be set before it
        /// runs.
        /// </summary>
        public ElectrodeDrawingDialog()
        {
            ufSession = NXOpen.UF.UFSession.GetUFSession();
            sheetNodes = new Dictionary<NXOpen.BlockStyler.Node, SheetData>();
            drawingNodes = new Dictionary<NXOpen.BlockStyler.Node, ElectrodeDrawingData>();
            selectedNode = null;
            currentDrawingNode = null;
            selectedNodes = new List<NXOpen.BlockStyler.Node>();
            currentDrawing = null;
            systemConfig = GalnoZo.Config.ConfigData.Config;
        }
    }
}
