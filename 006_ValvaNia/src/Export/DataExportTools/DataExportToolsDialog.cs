/*
 * Provides a Block Styler dialog that shows the DataExportToolsData items in a tree and mirrors
 * the dialog's controls into Data. initialize_cb binds each block field by its layout id.
 * dialogShown_cb then adds the tree columns, prefills the search string, and adds one node per
 * item while recording the node-to-item link in dictionary. After that it copies every control
 * value into Data. From then on, update_cb copies only the value of the control that changed. Data
 * must be assigned before the dialog is shown, because dialogShown dereferences it directly.
 */
using System;
using System.Collections.Generic;
using NXOpen;
using NXOpen.BlockStyler;
using Group = NXOpen.BlockStyler.Group;
using ValvaNia.Base;
using PelvaLio.Properties;
using System.Resources;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.CodeDom.Compiler;

namespace ValvaNia.Export.DataExportTools
{
    public class DataExportToolsDialog : DialogBase
    {
        public DataExportToolsData Data { get; set; }
        /// <summary>
        /// Maps each tree node to the ExportData it displays, so a node can be resolved back to its
        /// NX object. createTree adds exactly one entry per item.
        /// </summary>
        private Dictionary<Node, ExportData> dictionary;
        private ScrolledWindow scrolledWindow1;
        private Tree tree_control;
        private ScrolledWindow scrolledWindow;
        private Group group;
        private Toggle toggleAfterExportRenamed;
        private StringBlock stringLookCharacters;
        private StringBlock stringReplaceCharacters;
        private Group group1;
        private Table table;
        private Toggle toggleDWG;
        private Toggle toggleDXF;
        private Toggle togglePDF;
        private Toggle togglePrint;
        private Toggle toggleBOM;
        private Toggle toggleX_T;
        private Toggle toggleSTP;
        private Toggle toggleIGS;
        private Toggle toggleCATIA;
        private Group group2;
        private FolderSelection nativeFolderBrowserWorkPath;
        /// <summary>
        /// These two overrides hand DialogBase the dialog's layout bytes and the resource manager
        /// that holds its label text.
        /// </summary>
        protected override byte[] DlxResource => Resources.DataExportToolsDialog;
        protected override ResourceManager DlxLableResource => DataExportToolsRes.ResourceManager;

        public DataExportToolsDialog()
        {
            this.dictionary = new Dictionary<Node, ExportData>();
        }

        /// <summary>
        /// Returns 0 without reading Data or exporting anything.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            dialogShown();
        }

        private void dialogShown()
        {
            // Column 0 shows the item name at width 180. Column 1, "New Name" at width 80, is
            // created, but no cell text is set for it here.
            this.tree_control.InsertColumn(0, "Name", 180);
            this.tree_control.InsertColumn(1, "New Name", 80);
            // The part name is written into the control before updateUIData reads it back, so
            // Data.LookCharacters keeps the same value after the sync.
            this.stringLookCharacters.GetProperties().SetString("Value", this.Data.LookCharacters);
            foreach (var item in this.Data.Items)
            {
                createTree(item);
            }

            // A full sync is needed here because update_cb fires only on changes. Without it,
            // toggles and the folder left at their layout defaults would never reach Data.
            updateUIData();
        }

        /// <summary>
        /// Reads every bound control in one pass: toggles through their logical "Value", strings
        /// through "Value", and the folder through "Path".
        /// </summary>
        private void updateUIData()
        {
            this.Data.AfterExportRenamed = this.toggleAfterExportRenamed.GetProperties().GetLogical("Value");
            this.Data.LookCharacters = this.stringLookCharacters.GetProperties().GetString("Value");
            this.Data.ReplaceCharacters = this.stringReplaceCharacters.GetProperties().GetString("Value");
            this.Data.DWG = this.toggleDWG.GetProperties().GetLogical("Value");
            this.Data.DXF = this.toggleDXF.GetProperties().GetLogical("Value");
            this.Data.PDF = this.togglePDF.GetProperties().GetLogical("Value");
            this.Data.Print = this.togglePrint.GetProperties().GetLogical("Value");
            this.Data.BOM = this.toggleBOM.GetProperties().GetLogical("Value");
            this.Data.X_T = this.toggleX_T.GetProperties().GetLogical("Value");
            this.Data.STP = this.toggleSTP.GetProperties().GetLogical("Value");
            this.Data.IGS = this.toggleIGS.GetProperties().GetLogical("Value");
            this.Data.CATIA = this.toggleCATIA.GetProperties().GetLogical("Value");
            this.Data.WorkPath = this.nativeFolderBrowserWorkPath.GetProperties().GetString("Path");
        }

        private void createTree(ExportData item)
        {
            // The node text is the item's DisplayName. The icon is chosen by DataType, and any
            // other kind keeps the tree's default icon.
            var node = this.tree_control.CreateNode(item.DisplayName);
            switch (item.DataType)
            {
                case DataTypeEnum.Part:
                    node.DisplayIcon = "Mt_Part_Q";
                    node.SelectedIcon = "Mt_Part_Q";

                    break;
                case DataTypeEnum.Component:
                    node.DisplayIcon = "Mt_Electrode_Create_Base_a";
                    node.SelectedIcon = "Mt_Electrode_Create_Base_a";

                    break;
                case DataTypeEnum.Sheet:
                    node.DisplayIcon = "Mt_Drafting_Template";
                    node.SelectedIcon = "Mt_Drafting_Template";

                    break;
                default:
                    break;
            }
            this.dictionary.Add(node, item);
            // With a null parent and a null previous sibling plus Last, every node goes to the top
            // level in Data.Items order, so the tree stays flat.
            this.tree_control.InsertNode(node, null, null,NXOpen.BlockStyler.Tree.NodeInsertOption.Last);
        }

        /// <summary>
        /// Finds the changed control by reference comparison and copies only its value into Data.
        /// Blocks that match none of these branches, such as the tree, groups and table, are
        /// ignored. Any exception is shown in an NX message box, and the method returns 0 in every
        /// case.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == this.toggleAfterExportRenamed)
                {
                    this.Data.AfterExportRenamed = this.toggleAfterExportRenamed.GetProperties().GetLogical("Value");
                }
                else if (block == this.stringLookCharacters)
                {
                    this.Data.LookCharacters = this.stringLookCharacters.GetProperties().GetString("Value");
                }
                else if (block == this.stringReplaceCharacters)
                {
                    this.Data.ReplaceCharacters = this.stringReplaceCharacters.GetProperties().GetString("Value");
                }
                else if (block == this.toggleDWG)
                {
                    this.Data.DWG = this.toggleDWG.GetProperties().GetLogical("Value");
                }
                else if (block == this.toggleDXF)
                {
                    this.Data.DXF = this.toggleDXF.GetProperties().GetLogical("Value");
                }
                else if (block == this.togglePDF)
                {
                    this.Data.PDF = this.togglePDF.GetProperties().GetLogical("Value");
                }
                else if (block == this.togglePrint)
                {
                    this.Data.Print = this.togglePrint.GetProperties().GetLogical("Value");
                }
                else if (block == this.toggleBOM)
                {
                    this.Data.BOM = this.toggleBOM.GetProperties().GetLogical("Value");
                }
                else if (block == this.toggleX_T)
                {
                    this.Data.X_T = this.toggleX_T.GetProperties().GetLogical("Value");
                }
                else if (block == this.toggleSTP)
                {
                    this.Data.STP = this.toggleSTP.GetProperties().GetLogical("Value");
                }
                else if (block == this.toggleIGS)
                {
                    this.Data.IGS = this.toggleIGS.GetProperties().GetLogical("Value");
                }
                else if (block == this.toggleCATIA)
                {
                    this.Data.CATIA = this.toggleCATIA.GetProperties().GetLogical("Value");
                }
                else if (block == this.nativeFolderBrowserWorkPath)
                {
                    this.Data.WorkPath = this.nativeFolderBrowserWorkPath.GetProperties().GetString("Path");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Binds each field by casting the block found under its layout id. If a cast throws, the
        /// exception is caught and reported, and every field after the failing line stays
        /// unassigned.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                this.scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                this.tree_control = (Tree)theDialog.TopBlock.FindBlock("tree_control");
                this.scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                this.group = (Group)theDialog.TopBlock.FindBlock("group");
                this.toggleAfterExportRenamed = (Toggle)theDialog.TopBlock.FindBlock("toggleAfterExportRenamed");
                this.stringLookCharacters = (StringBlock)theDialog.TopBlock.FindBlock("stringLookCharacters");
                this.stringReplaceCharacters = (StringBlock)theDialog.TopBlock.FindBlock("stringReplaceCharacters");
                this.group1 = (Group)theDialog.TopBlock.FindBlock("group1");
                this.table = (Table)theDialog.TopBlock.FindBlock("table");
                this.toggleDWG = (Toggle)theDialog.TopBlock.FindBlock("toggleDWG");
                this.toggleDXF = (Toggle)theDialog.TopBlock.FindBlock("toggleDXF");
                this.togglePDF = (Toggle)theDialog.TopBlock.FindBlock("togglePDF");
                this.togglePrint = (Toggle)theDialog.TopBlock.FindBlock("togglePrint");
                this.toggleBOM = (Toggle)theDialog.TopBlock.FindBlock("toggleBOM");
                this.toggleX_T = (Toggle)theDialog.TopBlock.FindBlock("toggleX_T");
                this.toggleSTP = (Toggle)theDialog.TopBlock.FindBlock("toggleSTP");
                this.toggleIGS = (Toggle)theDialog.TopBlock.FindBlock("toggleIGS");
                this.toggleCATIA = (Toggle)theDialog.TopBlock.FindBlock("toggleCATIA");
                this.group2 = (Group)theDialog.TopBlock.FindBlock("group2");
                this.nativeFolderBrowserWorkPath = (FolderSelection)theDialog.TopBlock.FindBlock("nativeFolderBrowserWorkPath");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
    }
}
