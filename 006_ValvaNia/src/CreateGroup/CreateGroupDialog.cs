using System;
using NXOpen;
using ValvaNia.Base;
using NXOpen.BlockStyler;
using Group = NXOpen.BlockStyler.Group;
using I = NXOpen.Selection.Response;

namespace ValvaNia.CreateGroup
{
    public class CreateGroupDialog : DialogBase
    {
        // --- Auto generated code. Do not edit below this line. ---
        private Group group0;
        private Toggle cbPartName;
        private Button btLoadPartName;
        private Table table;
        private Label label0;
        private Label label01;
        private Label label02;
        private StringBlock tbParent;
        private IntegerBlock tbParentQuantity;
        private Label label03;
        private StringBlock tbChild;
        private IntegerBlock tbChildQuantity;
        private MultilineString multiline_string0;
        // --- Auto generated code. Do not edit above this line. ---
        public CreateGroup Data { get; set; }
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateGroupDialog;//获取DLX的资源文件

        protected override System.Resources.ResourceManager DlxLableResource
        {
            get { return CreateGroupRes.ResourceManager; }
        }
        private void GetData()
        {
            Data.PartName = cbPartName.GetProperties().GetLogical("Value");
            Data.ParentName = tbParent.GetProperties().GetString("Value");
            Data.ChildName = tbChild.GetProperties().GetString("Value");
            Data.ParentQuantity = tbParentQuantity.GetProperties().GetInteger("Value");
            Data.ChildQuantity = tbChildQuantity.GetProperties().GetInteger("Value");

        }
        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            try
            {
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public override void initialize_cb()
        {
            try
            {

                group0 = (Group)theDialog.TopBlock.FindBlock("group0");
                cbPartName = (Toggle)theDialog.TopBlock.FindBlock("cbPartName");
                btLoadPartName = (Button)theDialog.TopBlock.FindBlock("btLoadPartName");
                table = (Table)theDialog.TopBlock.FindBlock("table");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                label01 = (Label)theDialog.TopBlock.FindBlock("label01");
                label02 = (Label)theDialog.TopBlock.FindBlock("label02");
                tbParent = (StringBlock)theDialog.TopBlock.FindBlock("tbParent");
                tbParentQuantity = (IntegerBlock)theDialog.TopBlock.FindBlock("tbParentQuantity");
                label03 = (Label)theDialog.TopBlock.FindBlock("label03");
                tbChild = (StringBlock)theDialog.TopBlock.FindBlock("tbChild");
                tbChildQuantity = (IntegerBlock)theDialog.TopBlock.FindBlock("tbChildQuantity");
                multiline_string0 = (MultilineString)theDialog.TopBlock.FindBlock("multiline_string0");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
          
            if(block == btLoadPartName)
            {
               
                string value = NXOpen.Session.GetSession().Parts.Work.JournalIdentifier;
                tbParent.GetProperties().SetString("Value",value);
                tbChild.GetProperties().SetString("Value",value);
            }

            return 0;
        }
        public override int ok_cb()
        {
            GetData();
            if (!ValidData()) return -1;
            return 0;
        }
        /// <summary>
        /// 检查数据
        /// </summary>
        /// <returns></returns>
        private bool ValidData()
        {
            if (string.IsNullOrEmpty(Data.ParentName))
            {
                theUI.NXMessageBox.Show(CreateGroupRes.Tip, NXMessageBox.DialogType.Information, CreateGroupRes.Parent_Program_Group_cannot_be_empty);
                return false;
            }
            if (string.IsNullOrEmpty(Data.ChildName))
            {
                theUI.NXMessageBox.Show(CreateGroupRes.Tip, NXMessageBox.DialogType.Information, CreateGroupRes.Child_Program_Group_cannot_be_empty);
                return false;
            }
            if (Data.ChildQuantity < 1)
            {
                theUI.NXMessageBox.Show(CreateGroupRes.Tip, NXMessageBox.DialogType.Information, CreateGroupRes.The_number_of_Child_Program_Groups_cannot_be_less_than_1);
                return false;
            }
            if (Data.ParentQuantity < 1)
            {
                theUI.NXMessageBox.Show(CreateGroupRes.Tip, NXMessageBox.DialogType.Information, CreateGroupRes.The_number_of_Parent_Program_Groups_cannot_be_less_than_1);
                return false;
            }
            return true;
        }
    }
}
