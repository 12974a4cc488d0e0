/*
 * Shows a tree of parts and their electrodes and previews new names made by replacing a find
 * string with a replace string. initialize_cb binds the four blocks. dialogShown_cb then builds a
 * three-column tree from Data.PartDatas, so Data must be set before the dialog is shown. The Show
 * button and apply_cb both copy the strings into Data, check them with VerifyData and write
 * NewName on every part and electrode. Apply and Cancel both save the tree's column layout through
 * TreeManager.
 */
namespace ValvaNia.ElectrodeBatch
{
    using ValvaNia.ElectrodeInfo;
    using ValvaNia.Base;
    using System.Collections.Generic;
    using System;
    using System.Resources;
    using NXOpen;
    using NXOpen.BlockStyler;
    using PelvaLio.Properties;

    public class ElectrodeRenameDialog : DialogBase
    {
        Dictionary<RenamePartData, Node> ParentkeyValuePairs = new Dictionary<RenamePartData, Node>();
        Dictionary<ElectrodeInfoData, Node> keyValuePairs = new Dictionary<ElectrodeInfoData, Node>();

        public TreeManager<object> TreeManager { get; set; }
        public ElectrodeRenameData Data { get; set; }

        /// <summary>
        /// Passed to the TreeManager constructor as the key for this tree.
        /// </summary>
        private const String keyGui = "e465facb-b8e8-49a2-99bb-96010e372404";

        protected override byte[] DlxResource => Resources.ElectrodeRenameDialog;
        protected override ResourceManager DlxLableResource => BatchRes.ResourceManager;

        #region Private Member
        private Tree tree_control0;// Type: NXOpen.BlockStyler.Tree
        private StringBlock stringFind;
        private StringBlock stringReplace;
        private Button buttonShow;
        #endregion Private Member

        #region UI Block Callback Functions
        /// <summary>
        /// Reads both strings again rather than relying on update_cb. It returns 1 without
        /// computing names or saving the layout when VerifyData fails.
        /// </summary>
        public override int apply_cb()
        {
            Data.Find = stringFind.GetProperties().GetString("Value");
            Data.Replace = stringReplace.GetProperties().GetString("Value");
            if (!Data.VerifyData())
            {
                return 1;
            }
            // Only updates NewName on the data objects. Unlike the Show button path, it does not
            // call TreeManager.UpdateNode.
            ShowReplaceName();

            TreeManager.SaveColumnLayout(true);
            return 0;
        }

        public override int Cancel_cb()
        {
            TreeManager.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        /// <summary>
        /// Recreates TreeManager each time the dialog is shown. This replaces any earlier instance
        /// used by Apply, Cancel and Show.
        /// </summary>
        public override void dialogShown_cb()
        {
            var treeInfos = new List<ColumnInfo>();
            var cminfo = new ColumnInfo("Name", "Name", 200, 0);
            treeInfos.Add(cminfo);

            cminfo = new ColumnInfo( "NewName", "New Name", 200, 1);
            treeInfos.Add(cminfo);

            cminfo = new ColumnInfo("PartExist", "Part", 80, 2);
            treeInfos.Add(cminfo);

            TreeManager = new TreeManager<Object>(tree_control0, keyGui, treeInfos.ToArray());

            keyValuePairs.Clear();
            ParentkeyValuePairs.Clear();

            foreach (var parInfo in Data.PartDatas)
            {

                // Null as the parent places each part at the top level, and its electrodes become
                // its children. The part node is collapsed after they are added.
                var parentNode = TreeManager.CreateNode(null, null, parInfo, "Mt_Part_Green", 0, true);
                foreach (var info in parInfo.Electrodes)
                {
                    TreeManager.CreateNode(parentNode, null, info, "Mt_Electrode_Create", 0, true);
                }
                parentNode.Expand(Node.ExpandOption.Collapse);
            }
        }

        public override void initialize_cb()
        {
            tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
            stringFind = (StringBlock)theDialog.TopBlock.FindBlock("stringFind");
            stringReplace = (StringBlock)theDialog.TopBlock.FindBlock("stringReplace");
            buttonShow = (Button)theDialog.TopBlock.FindBlock("buttonShow");
        }

        /// <summary>
        /// Any exception is shown in an error message box, and the method still returns 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == stringFind)
                {
                    Data.Find = stringFind.GetProperties().GetString("Value");
                }
                else if (block == stringReplace)
                {
                    Data.Replace = stringReplace.GetProperties().GetString("Value");
                }
                else if (block == buttonShow)
                {
                    // The preview runs only for valid input. UpdateNode then refreshes the tree so
                    // the New Name column shows the results.
                    if (Data.VerifyData())
                    {
                        ShowReplaceName();
                        TreeManager.UpdateNode();
                    }
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Replacement is case-sensitive and covers every occurrence. For example, with Find "E1"
        /// and Replace "E2", the name "P_E1_E1" becomes "P_E2_E2". A name without a match gets an
        /// empty NewName, which clears any earlier preview.
        /// </summary>
        private void ShowReplaceName()
        {
            foreach (var par in Data.PartDatas)
            {
                if (par.Name.Contains(Data.Find))
                {
                    par.NewName = par.Name.Replace(Data.Find, Data.Replace);
                }
                else
                {
                    par.NewName = "";
                }
                foreach (var info in par.Electrodes)
                {
                    if (info.Name.Contains(Data.Find))
                    {
                        info.NewName = info.Name.Replace(Data.Find, Data.Replace);
                    }
                    else
                    {
                        info.NewName = "";
                    }
                }

            }

        }
        #endregion
    }
}
