/*
 * Renames a batch of electrode parts by substring find-and-replace. The dialog lists parts and
 * their electrodes in a tree and keeps Find and Replace in ElectrodeRenameData as the user types.
 * The preview button fills each NewName by replacing Find in the current name.
 * ElectrodeRenameData.ToRename then processes each part with a NewName. It rewrites electrode
 * attributes, body, layer-category and sheet names, and project properties, then saves and closes
 * the part and moves its file. Each electrode with a generated part file is then opened and
 * handled the same way.
 */
using DormeTia;
using ValvaNia.ElectrodeInfo;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ValvaNia.ElectrodeBatch
{
    /// <summary>
    /// Carries the search and replacement text and the parts to process; Find must be non-empty
    /// before ToRename, since string.Replace throws on a null or empty search string.
    /// </summary>
    public class ElectrodeRenameData
    {
        public string Find { get; set; }
        public string Replace { get; set; }
        public List<RenamePartData> PartDatas { get; set; }
        public ElectrodeRenameData()
        {
            // Starts empty so the dialog and ToRename can iterate it without a null check.
            PartDatas = new List<RenamePartData>();
        }

        /// <summary>
        /// 更名执行
        /// </summary>
        public void ToRename()
        {
            // Only parts whose NewName was filled by the preview are processed; a part with an
            // empty NewName is skipped along with all its electrodes.
            List<string> partPaths = new List<string>();
            foreach (RenamePartData part in PartDatas)
            {
                if (!string.IsNullOrEmpty(part.NewName))
                {
                    this.RenamePart(part);
                } 
            }
        }
        /// <summary>
        /// 更名Part文件
        /// 电极本体，制图，已打开的电极Part对象
        /// </summary>
        /// <param name="partData"></param>
        private void RenamePart(RenamePartData partData)
        {
            // Edits the open part in place, then saves and closes it and moves its file to the
            // replaced path, and only then handles each electrode's separately created part file.
            ElectrodeProjectInformaion project;
            string projectFilePath;
            foreach (ElectrodeInfoData data in partData.Electrodes)
            {
                // Electrodes whose name did not contain Find have an empty NewName and keep their
                // bodies and attributes unchanged.
                if (!string.IsNullOrEmpty(data.NewName))
                {
                    //电极属性
                    ElectrodeAttribute eleAtt = new ElectrodeAttribute();
                    // A copy is edited so the electrode's stored Attribute stays as it was; the ID
                    // takes the whole previewed NewName rather than a substring replacement.
                    Utils.ReflectionTool.Clone<ElectrodeAttribute>(data.Attribute, ref eleAtt);
                    eleAtt.Electorde_ID = data.NewName;

                    //模仁编号
                    if (!string.IsNullOrEmpty(eleAtt.Mould_ID))
                    {
                        // Replace returns the string unchanged when Find does not occur, so no
                        // Contains check is needed here.
                        eleAtt.Mould_ID = eleAtt.Mould_ID.Replace(this.Find, this.Replace);
                    }
                    foreach (Body b in data.Graphic.Bodys)
                    {
                        // The edited attribute set is written onto every body of the electrode
                        // before the body itself is renamed.
                        Utils.PropertyTool.SetProperty(eleAtt, b);
                        
                        if (b.Name.Contains(this.Find))
                        {
                            string bName = b.Name.Replace(this.Find, this.Replace);
                            b.SetName(bName);
                        }
                    }
                }
            }

            //图层名称更改
            foreach(NXOpen.Layer.Category c in partData.Part.LayerCategories)
            {
                // Only names containing Find change, e.g. category "M01_ELE" with Find "M01" and
                // Replace "M02" becomes "M02_ELE".
                if (c.Name.Contains(this.Find))
                {
                    string name = c.Name.Replace(this.Find, this.Replace);
                    c.SetName(name);
                }
            }


            // This loops over the drawing sheets of the part being processed.
            foreach (NXOpen.Drawings.DrawingSheet sheet in partData.Part.DrawingSheets)
            {
                DrawingSheetAttribute att;
                if (sheet.Name.Contains(this.Find))
                {
                    string name = sheet.Name.Replace(this.Find, this.Replace);
                    sheet.SetName(name);
                }
                // The sheet's electrode ID is written back only when it actually contained Find.
                att = Utils.PropertyTool.GetProperty<DrawingSheetAttribute>(sheet);
                if (!string.IsNullOrEmpty(att.Electorde_ID))
                {
                    if (att.Electorde_ID.Contains(this.Find))
                    {
                        att.Electorde_ID = att.Electorde_ID.Replace(this.Find, this.Replace);
                        Utils.PropertyTool.SetProperty(att, sheet);
                    }
                }
            }

            //铂金属性
            project = Utils.PropertyTool.GetProperty<ElectrodeProjectInformaion>(partData.Part);
            // The prefix and mold number are patched only where they contain Find, but the
            // property set is written back in every case.
            if (!string.IsNullOrEmpty(project.Electrode_Number_Prefix) && project.Electrode_Number_Prefix.Contains(this.Find))
            {
                project.Electrode_Number_Prefix = project.Electrode_Number_Prefix.Replace(this.Find, this.Replace);
            }
            if (!string.IsNullOrEmpty(project.Mold_Number) && project.Mold_Number.Contains(this.Find))
            {
                project.Mold_Number = project.Mold_Number.Replace(this.Find, this.Replace);
            }
            Utils.PropertyTool.SetProperty(project, partData.Part);

            //part文件更改
            projectFilePath = partData.Part.FullPath;
            partData.Part.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
            this.RenameFile(projectFilePath);


            foreach (ElectrodeInfoData data in partData.Electrodes)//电极动态设计更名
            {
                // A PartCreated of DateTime.MinValue means no generated part file; the electrode
                // is processed here even if its own name did not match.
                if (data.PartCreated!= DateTime.MinValue)
                {
                    RenamePart(data);
                }
            }
        }


        /// <summary>
        /// 更改已生成电极的动态部件
        /// </summary>
        /// <param name="electrode"></param>
        private void RenamePart(ElectrodeInfoData electrode)
        {
            NXOpen.PartLoadStatus status;
            // Opens the electrode's own part as the display part and substring-replaces its ID and
            // mould number. It stamps the result on all bodies, then saves, closes and moves the
            // file like the parent part. Unlike the first overload, the ID here comes from
            // replacing Find, not from NewName.
            if (electrode.PartCreated != DateTime.MinValue && File.Exists(electrode.ElectrodePartFilePath))
            {
                Part p = Session.GetSession().Parts.OpenDisplay(electrode.ElectrodePartFilePath, out status);

                ElectrodeAttribute eleAtt = Utils.PropertyTool.GetProperty<ElectrodeAttribute>(p);
                if (!string.IsNullOrEmpty(eleAtt.Electorde_ID) && eleAtt.Electorde_ID.Contains(this.Find))
                {
                    eleAtt.Electorde_ID = eleAtt.Electorde_ID.Replace(this.Find, this.Replace);
                }

                //模仁编号
                if (!string.IsNullOrEmpty(eleAtt.Mould_ID) && eleAtt.Mould_ID.Contains(this.Find))
                {
                    eleAtt.Mould_ID = eleAtt.Mould_ID.Replace(this.Find, this.Replace);
                }


                // Bodies are enumerated as TaggedObject, so each is cast to NXObject to set
                // attributes and names.
                foreach (NXOpen.TaggedObject o in p.Bodies)//动态电极body
                {
                    Utils.PropertyTool.SetProperty(eleAtt, o as NXObject);

                    if ((o as NXObject).Name.Contains(this.Find))
                    {
                        string bName = (o as NXObject).Name.Replace(this.Find, this.Replace);
                        (o as NXOpen.NXObject).SetName(bName);
                    }
                }
                //part文件更改
                string path = p.FullPath;
                // Saved and closed before the move, with the path read beforehand for the same
                // reason as in the parent part.
                p.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.True);
                this.RenameFile(path);
            }
        }
        /// <summary>
        /// 产生新部件
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private bool RenameFile(string path)
        {
            // Find is replaced anywhere in the full path, folders included. With Find "M01" and
            // Replace "M02", ...\M01\M01_E1.prt becomes ...\M02\M02_E1.prt, and the M02 folder is
            // created when missing. A path without Find is left in place and false is returned.
            if (path.Contains(this.Find))
            {
                try
                {
                    string newPath = path.Replace(this.Find, this.Replace);
                    FileInfo f = new FileInfo(newPath);
                    if (!Directory.Exists(f.DirectoryName))
                    {
                        Directory.CreateDirectory(f.DirectoryName);
                    }
                    // A file already at the target is deleted first, since File.Move fails when
                    // the destination exists.
                    if (File.Exists(newPath))
                    {
                        File.Delete(newPath);
                    }
                    File.Move(path, newPath);

                    return true;
                    
                }
                catch (Exception ex)
                {
                    // The failure is shown to the user and the method returns false; the part was
                    // already saved and closed under its old path.
                    NXOpen.UI.GetUI().NXMessageBox.Show("Rename Part", NXMessageBox.DialogType.Error, ex.Message);
                }
            }

            return false;
        }
        /// <summary>
        /// Rejects an empty Find or Replace with a message, and identical values without one,
        /// returning false in each case.
        /// </summary>
        public bool VerifyData()
        {
            if (string.IsNullOrEmpty(Find))
            {
                UI.GetUI().NXMessageBox.Show("Prompt"
                   , NXMessageBox.DialogType.Error, BatchRes.Please_enter_search);
                return false;
            }
            if (string.IsNullOrEmpty(Replace))
            {
                UI.GetUI().NXMessageBox.Show("Prompt"
                   , NXMessageBox.DialogType.Error, BatchRes.Please_enter_replaced);
                return false;
            }
            if (this.Find == Replace)
            {
                return false;
            }

            return true;
        }
    }
    /// <summary>
    /// Wraps one part for the rename tree; Electrodes is not set by the constructor and must be
    /// assigned before the dialog or ToRename iterate it.
    /// </summary>
    public class RenamePartData
    {
        public RenamePartData(NXOpen.Part part)
        {
            this.Part = part;
        }
        public Part Part { get; set; }
        /// <summary>
        /// Returns an empty string when no part is attached, so the preview's Contains and Replace
        /// never see null.
        /// </summary>
        public string Name
        {
            get
            {
                if (this.Part != null)
                {
                    return this.Part.Name;
                }
                return string.Empty;
            }
        }
        public string NewName { get; set; }
        /// <summary>
        /// Shows a marker in the tree's Part column when a part object is attached, and nothing
        /// otherwise.
        /// </summary>
        public string PartExist
        {
            get
            {
                if(this.Part == null)
                {
                    return "";
                }
                return "※";
            }
        }
      
        public List<ElectrodeInfoData> Electrodes { get; set; }
    }

    /// <summary>
    /// Block Styler dialog that lists parts and electrodes, previews new names in the tree, and
    /// saves its column layout on apply or cancel.
    /// </summary>
    public class ElectrodeRenameDialog : Base.DialogBase
    {
        public Base.TreeManager<Object> TreeManager { get; set; }
        public ElectrodeRenameData Data {get;set;}
        /// <summary>
        /// 电极部件节点
        /// </summary>
        Dictionary<RenamePartData, Node> partNodes;
        /// <summary>
        /// 电极树状节点
        /// </summary>
        Dictionary<ElectrodeInfoData, Node> eleNodes;


       


        /// <summary>
        /// The dialog layout and label texts come from resources handed to the base class.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.ElectrodeRenameDialog;
            }
        }
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return ElectrodeBatch.BatchRes.ResourceManager;
            }
        }


        NXOpen.BlockStyler.Tree tree_control0;
        NXOpen.BlockStyler.StringBlock stringFind;
        NXOpen.BlockStyler.StringBlock stringReplace;
        NXOpen.BlockStyler.Button buttonShow;

        public override int apply_cb()
        {
            // Both fields are read again here, so the values shown in the blocks are used even if
            // update_cb missed a change.
            Data.Find = this.stringFind.GetProperties().GetString("Value");
            Data.Replace = this.stringReplace.GetProperties().GetString("Value");

            // apply_cb does not call VerifyData; only an empty Find is rejected here, since
            // string.Replace throws on an empty search string.
            if (string.IsNullOrEmpty(Data.Find))
            {
                UI.GetUI().NXMessageBox.Show("Prompt"
                   , NXMessageBox.DialogType.Error, BatchRes.Please_enter_search);
                return 1;
            }
            // Only recomputes the NewName previews; file changes happen in
            // ElectrodeRenameData.ToRename.
            this.Rename();

            TreeManager.SaveColumnLayout(true);

            return 0;
        }
        public override int Cancel_cb()
        {
            TreeManager.SaveColumnLayout(true);
            return base.Cancel_cb();
        }
        public override void dialogShown_cb()
        {
            // Column keys match the Name, NewName and PartExist properties of RenamePartData;
            // ElectrodeInfoData also supplies Name and NewName.
            List<Base.ColumnInfo> columns = new List<Base.ColumnInfo>();
            Base.ColumnInfo column = new Base.ColumnInfo("Name", "Name", 200, 0);
            columns.Add(column);
            column = new Base.ColumnInfo("NewName", "New Name",200, 1);
            columns.Add(column);
            column = new Base.ColumnInfo("PartExist", "Part",80, 2);
            columns.Add(column);
            TreeManager = new Base.TreeManager<object>(tree_control0
                , "e465facb-b8e8-49a2-99bb-96010e372404", columns.ToArray());


            this.eleNodes.Clear();
            this.partNodes.Clear();
            // Each part becomes a top-level node with one child per electrode, expanded so the
            // electrodes are visible at once.
            foreach (RenamePartData part in this.Data.PartDatas)
            {

                Node partNode = TreeManager.CreateNode(null, null, part, "Mt_Part_Green", 0, true);
                foreach (ElectrodeInfoData ele in part.Electrodes)
                {
                    Node eleNode = TreeManager.CreateNode(partNode, null, ele, "Mt_Electrode_Create", 0, true);
                }
                partNode.Expand(Node.ExpandOption.Expand);
            }

        }
        public override void initialize_cb()
        {
            // These IDs must match the block names in the dialog resource, and each cast fails if
            // a block has another type.
            tree_control0 = (Tree)this.theDialog.TopBlock.FindBlock("tree_control0");
            stringFind = (StringBlock)this.theDialog.TopBlock.FindBlock("stringFind");
            stringReplace = (StringBlock)this.theDialog.TopBlock.FindBlock("stringReplace");
            buttonShow = (Button)this.theDialog.TopBlock.FindBlock("buttonShow");
        }
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Find and Replace are stored in Data as the user types, so the preview button
                // works from current values.
                if (block == this.stringFind)
                {
                    Data.Find = this.stringFind.GetProperties().GetString("Value");
                }
                else if (block == this.stringReplace)
                {
                    Data.Replace = this.stringReplace.GetProperties().GetString("Value");
                }
                else if (block == this.buttonShow)
                {
                    // The preview runs only after VerifyData passes, then UpdateNode refreshes the
                    // tree to show the new NewName values.
                    if (Data.VerifyData())
                    {
                        this.Rename();
                        this.TreeManager.UpdateNode();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is shown with its full text, and the callback still returns 0.
                theUI.NXMessageBox.Show("Block Styler"
                    , NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// name
        /// </summary>
        private void Rename()
        {
            // Fills preview names only, e.g. part "M01_CAV" with Find "M01" and Replace "M02" gets
            // NewName "M02_CAV". A name without Find gets an empty NewName, which ToRename treats
            // as a skip.
            foreach (RenamePartData part in this.Data.PartDatas)
            {
                if (part.Name.Contains(Data.Find))
                {
                    part.NewName = part.Name.Replace(Data.Find, Data.Replace);
                }
                else
                {
                    part.NewName = "";
                }
                foreach (ElectrodeInfoData ele in part.Electrodes)
                {
                    if (ele.Name.Contains(Data.Find))
                    {
                        ele.NewName = ele.Name.Replace(Data.Find, Data.Replace);
                    }
                    else
                    {
                        ele.NewName = "";
                    }
                }
            }
        }

        public ElectrodeRenameDialog()
        {
            // The node maps are created here so dialogShown_cb can clear them each time the dialog
            // is shown.
            this.partNodes = new Dictionary<RenamePartData, Node>();
            this.eleNodes = new Dictionary<ElectrodeInfoData, Node>();
        }
    }
}
