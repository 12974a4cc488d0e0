/*
 * Provides the Block Styler settings dialog for the contact-surface analysis, bound to one shared
 * analysis data object. initialize_cb looks up the widgets by name and hooks tree selection.
 * dialogShown_cb syncs the widgets with the data and builds a tree with a workpiece root and one
 * child per electrode sheet. update_cb copies each edited widget back into the data. Selecting
 * tree nodes highlights the matching electrode objects or workpiece bodies in the display. OK and
 * Cancel both remove that highlight before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using ValvaNia.Utils;
using ValvaNia.Properties;
using ValvaNia.ElectrodeDrawing;
using GalnoZo;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeContactSurfaceAnalysis
{
    public class ElectrodeContactSurfaceAnalysisDialog : DialogBase
    {
        private ScrolledWindow scrolledWindow;
        private Tree TV_PartList;
        private ScrolledWindow scrolledElectrode;
        private NXOpen.BlockStyler.Group nodeGroup;
        private ObjectColorPicker colorPickerElectrode;
        private ObjectColorPicker colorPickerPart;
        private NXOpen.BlockStyler.Label label_TipSelectEDM;
        private Toggle togglePartSetColor;
        private Toggle toggleElecInterference;
        private Enumeration enumAnalysisType;

        #region 输入数据

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ElectrodeContactSurfaceAnalysisData mData = null;

        /// <summary>
        /// Supplies the dialog layout and the label resources that DialogBase uses to build the
        /// dialog.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeContactSurfaceAnalysisDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ElectrodeContactSurfaceAnalysisRes.ResourceManager;




        #endregion

        #region 展示的数据
        /// <summary>
        /// Maps each electrode tree node to its sheet so that highlighting can find the objects to
        /// light. The workpiece root is not in this map and is handled through tmpWorkpiece.
        /// </summary>
        private Dictionary<Node, SheetData> TreeSheetDatas;
        private Node tmpWorkpiece = null;


        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private List<Node> zHighLightNodes;

        private List<Node> HighLightNodes { get => zHighLightNodes; set => zHighLightNodes = value; }

        #endregion

        UFSession ufs;

        /// <summary>
        /// Both collections are created here, before any callback can run, so the highlight code
        /// can use them without first checking whether they exist.
        /// </summary>
        public ElectrodeContactSurfaceAnalysisDialog()
        {
            TreeSheetDatas = new Dictionary<Node, SheetData>();
            HighLightNodes = new List<Node>();
            ufs = UFSession.GetUFSession();
        }

        /// <summary>
        /// Initialization for the Dialog
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock(nameof(scrolledWindow));
                TV_PartList = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
                scrolledElectrode = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");

                nodeGroup = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
                colorPickerElectrode = (ObjectColorPicker)theDialog.TopBlock.FindBlock(nameof(colorPickerElectrode));
                colorPickerPart = (ObjectColorPicker)theDialog.TopBlock.FindBlock(nameof(colorPickerPart));
                label_TipSelectEDM = (NXOpen.BlockStyler.Label)theDialog.TopBlock.FindBlock("label0");


                togglePartSetColor = (Toggle)theDialog.TopBlock.FindBlock(nameof(togglePartSetColor));
                toggleElecInterference = (Toggle)theDialog.TopBlock.FindBlock("toggleElectrodeInterferenceCheck");
                enumAnalysisType = (Enumeration)theDialog.TopBlock.FindBlock(nameof(enumAnalysisType));


                //在之前构建的树控件在此处进行事件的绑定
                TV_PartList.SetOnSelectHandler(OnSelectcallback);



            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

        }

        public ElectrodeContactSurfaceAnalysisData Data { get => mData; set => mData = value; }

        /// <summary>
        /// This callback is executed just before the dialog launches.  Thus any value set 
        /// here will take precedence and dialog will be launched showing that value.
        /// </summary>
        public override void dialogShown_cb()
        {
            //由颜色标识符获取颜色
            colorPickerElectrode.GetProperties().SetIntegerVector("Value", new int[] { Data.ElectrodeFaceColorID });
            colorPickerPart.GetProperties().SetIntegerVector("Value", new int[] { Data.PartFaceColorID });
            toggleElecInterference.GetProperties().SetLogical("Value", Data.IsCheckInterference);

            Data.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
            Data.ContactFaceType = (ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");

            #region 构建树控件
            TV_PartList.InsertColumn(0, "Name", 300);

            // The root node is labelled with the workpiece component names joined by commas, for
            // example "A,B" for two components.
            tmpWorkpiece = TV_PartList.CreateNode(String.Join(",", Data.ElectrodeData.Workpiece.ComponentNames));
            tmpWorkpiece.DisplayIcon = "Mt_Part_Q";
            tmpWorkpiece.SelectedIcon = "Mt_Part_Q";

            TV_PartList.InsertNode(tmpWorkpiece, null,
                null, Tree.NodeInsertOption.AlwaysLast);
            tmpWorkpiece.Expand(Node.ExpandOption.Expand);

            // Each sheet becomes one child of the workpiece root. These child nodes are the only
            // keys TreeSheetDatas receives.
            foreach (var electrodesheet in Data.ElectrodeData.Sheets)
            {
                InitTreeNode(electrodesheet, tmpWorkpiece);
            }

            #endregion


        }

        /// <summary>
        /// Builds one tree node for a sheet and records the node-to-sheet pair that highlighting
        /// relies on. When a sheet holds more than one electrode object, the label shows the count,
        /// for example "ID × 3" for three objects.
        /// </summary>
        private void InitTreeNode(SheetData sheet, Node node)
        {
            string nodename = sheet.Attribute.Electorde_ID;
            if (sheet.ElectrodeNxObjects.Count > 1)
            {
                nodename = nodename + " × " + sheet.ElectrodeNxObjects.Count.ToString();
            }

            Node electrodelisnode = TV_PartList.CreateNode(nodename);
            electrodelisnode.DisplayIcon = "Mt_Electrode_Create";
            electrodelisnode.SelectedIcon = "Mt_Electrode_Create";
            TV_PartList.InsertNode(electrodelisnode, node, null, Tree.NodeInsertOption.AlwaysLast);

            TreeSheetDatas.Add(electrodelisnode, sheet);
        }


        /// <summary>
        /// Callback invoked when the OK button is clicked
        /// </summary>
        /// <returns>the dialog identifier</returns>
        public override int apply_cb()
        {
            // Removes the highlight so that selected objects do not stay lit after the dialog
            // closes. Returning 0 lets OK proceed.
            SetCurrentPartHighLight(false);
            return 0;
        }

        public override int Cancel_cb()
        {
            // Removes the highlight before the base class handles the cancel.
            SetCurrentPartHighLight(false);

            return base.Cancel_cb();
        }

        /// <summary>
        /// Called when a widget has been changed
        /// </summary>
        /// <param name="block">the UI block that has be changed</param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == colorPickerElectrode)
                {
                    //获取选择颜色标识符
                    int[] electrodeColors = colorPickerElectrode.GetProperties().GetIntegerVector("Value");
                    // The colour picker returns a vector, and its first element is used. A null or
                    // empty vector leaves the earlier colour in Data.
                    if (electrodeColors != null && electrodeColors.Length > 0)
                        Data.ElectrodeFaceColorID = electrodeColors[0];
                }
                else if (block == colorPickerPart)
                {
                    //获取选择颜色标识符
                    int[] partColors = colorPickerPart.GetProperties().GetIntegerVector("Value");
                    if (partColors != null && partColors.Length > 0)
                        Data.PartFaceColorID = partColors[0];
                }
                else if (block == togglePartSetColor)
                {
                    Data.IsPartFaceSetColor = togglePartSetColor.GetProperties().GetLogical("Value");
                }
                else if (block == toggleElecInterference)
                {
                    Data.IsCheckInterference = toggleElecInterference.GetProperties().GetLogical("Value");
                }
                else if (block == enumAnalysisType)
                {
                    Data.ContactFaceType = (ContactFaceTypeEnum)enumAnalysisType.GetProperties().GetEnum("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Always returns 0, including after an error is shown.
            return 0;
        }

        /// <summary>
        /// Turns the display highlight on or off for everything behind the nodes in HighLightNodes.
        /// The bool becomes 1 or 0 for the UF call. An electrode node lights every object of its
        /// sheet. The workpiece root node lights the workpiece body tags instead. Nodes that are in
        /// neither case are skipped.
        /// </summary>
        private void SetCurrentPartHighLight(bool Highlight)
        {
            if (this.HighLightNodes == null)
                return;
            int highlight = 0;
            if (Highlight)
                highlight = 1;
            else
                highlight = 0;

            foreach (Node node in this.HighLightNodes)
            {


                if (TreeSheetDatas.ContainsKey(node))
                {
                    SheetData sheetData = TreeSheetDatas[node];
                    foreach (NXObject part in sheetData.ElectrodeNxObjects)
                    {
                        ufs.Disp.SetHighlight(part.Tag, highlight);
                    }
                }
            }

            if (HighLightNodes.Contains(tmpWorkpiece))
            {
                foreach (var partTag in Data.ElectrodeData.Workpiece.PartsBodyTags)
                {
                    ufs.Disp.SetHighlight(partTag, highlight);
                }

            }
        }

        /// <summary>
        /// On selection, every node the tree reports as selected is appended to HighLightNodes and
        /// the whole list is highlighted. On deselection, the highlight is removed first and the
        /// list is cleared afterwards. Reversing that order would leave the objects lit, because
        /// the clear would empty the list before the unhighlight could reach them.
        /// </summary>
        public void OnSelectcallback(Tree tree, Node node, int columnID, bool Selected)
        {
            Part workPart = Session.GetSession().Parts.Display;
            if (Selected == true)
            {
                var nodes = tree.GetSelectedNodes();
                foreach (Node selectednode in nodes)
                    this.HighLightNodes.Add(selectednode);

                SetCurrentPartHighLight(true);
            }
            else
            {
                SetCurrentPartHighLight(false);
                this.HighLightNodes.Clear();
            }
        }
    }
}
