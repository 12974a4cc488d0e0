/*
 * A dialog that renumbers electrode bodies in batch: it copies block values into the shared Data
 * object, then gives each layer in a range a sequential electrode number and collects the bodies
 * whose number would change. initialize_cb binds the block fields. dialogShown_cb resets Data,
 * loads the process-type labels, sets the selection filter and creates TreeManager bound to
 * Data.Electrodeles. update_cb keeps Data in step with each block as it changes. Preview computes
 * each NewName, and apply_cb reads every block, previews and saves the tree's column layout. Data
 * must be assigned before the dialog is shown, and TreeManager is null until dialogShown_cb has
 * run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;

namespace ValvaNia.ElectrodeBatch
{
    /// <summary>
    /// 批量修改电极号的弹窗
    /// </summary>
    public class BatchModifyElectrodeNumberDialog : DialogBase
    {
        /// <summary>
        /// Fixed identifier handed to the TreeManager together with the tree block in
        /// dialogShown_cb.
        /// </summary>
        public const string customizeKey = "5202c97f-c6aa-446e-bfbf-45b737f7da6c";
        private TreeManager<ElectrodeleBodyData> _treeManager;
        private BatchModifyElectrodeNumberData _data;
        /// <summary>
        /// Filled by LoadEnums in the same order as the enumeration block's members, so position i
        /// holds the name of the enum value shown at index i.
        /// </summary>
        private List<string> indexEnums = new List<string>();


        NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;// Block类型：滚动区块

        NXOpen.BlockStyler.Tree tree_control;// Block类型：树

        NXOpen.BlockStyler.ScrolledWindow scrolledWindow11;// Block类型：滚动区块

        NXOpen.BlockStyler.Enumeration enumProcessType;// Block类型：枚举

        NXOpen.BlockStyler.SelectObject selectionElectrode;// Block类型：选择对象

        NXOpen.BlockStyler.Toggle toggleCreateLayer;// Block类型：切换开关

        NXOpen.BlockStyler.Group group2;// Block类型：组

        NXOpen.BlockStyler.IntegerBlock integerStartLayer;// Block类型：整数

        NXOpen.BlockStyler.IntegerBlock integerEndLayer;// Block类型：整数

        NXOpen.BlockStyler.Toggle toggleSkipNullLayer;// Block类型：切换开关

        NXOpen.BlockStyler.StringBlock stringName;// Block类型：字符串

        NXOpen.BlockStyler.Button buttonReadName;// Block类型：按钮 读取当前实体名称

        NXOpen.BlockStyler.Button buttonPreview;// Block类型：按钮 预览

        
        /// <summary>
        /// Created in dialogShown_cb; apply_cb, Cancel_cb and Preview all dereference it, so they
        /// depend on that callback having run first.
        /// </summary>
        public TreeManager<ElectrodeleBodyData> TreeManager { get => _treeManager; set => _treeManager = value; }
        /// <summary>
        /// Supplied by the caller and shared by every callback; the blocks write into it and
        /// Preview reads from it.
        /// </summary>
        public BatchModifyElectrodeNumberData Data { get => _data; set => _data = value; }
        /// <summary>
        /// The dialog layout comes from an embedded resource, and its labels are looked up through
        /// BatchRes.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.BatchModifyElectrodeNumberDialog;
        protected override System.Resources.ResourceManager DlxLableResource => BatchRes.ResourceManager;

        public BatchModifyElectrodeNumberDialog() : base()
        {
            
        }
        /// <summary>
        /// apply回调
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // Values are read from the blocks first, so Preview works on what the dialog shows now
            // rather than only on what update_cb last synced.
            ReadBlockValues();
            Preview();
            TreeManager.SaveColumnLayout(true);//保存布局
            return 0;
        }

        /// <summary>
        /// cancel回调
        /// </summary>
        /// <returns></returns>
        public override int Cancel_cb()
        {
            TreeManager.SaveColumnLayout(true);//保存布局
            return base.Cancel_cb();
        }

        /// <summary>
        /// dialogShown回调
        /// </summary>
        /// <returns></returns>
        public override void dialogShown_cb()
        {
            // This index is read before LoadEnums fills the members, so it is the layout's default
            // selection; only index 0 resets Data here.
            var selectIndex = enumProcessType.GetProperties().GetEnum("Value");
            if (selectIndex == 0)
            {
                Data.initData();
            }   
          
            
            Enable(selectIndex);
            LoadEnums();
            // Limits picking to solid feature bodies; filter_cb then narrows this to bodies that
            // PropertyTool.IsElectrode accepts.
            selectionElectrode.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, new[] {
                new NXOpen.Selection.MaskTriple(){Type= NXOpen.UF.UFConstants.UF_solid_type,Subtype=NXOpen.UF.UFConstants.UF_solid_body_subtype,SolidBodySubtype=NXOpen.UF.UFConstants.UF_UI_SEL_FEATURE_BODY}
            });

            TreeManager = new TreeManager<ElectrodeleBodyData>(tree_control, customizeKey);

            TreeManager.DisplayIcon = "Mt_Electrode_Create";    // 加载节点的图标
            // NewLayer is kept in the data type but hidden as a tree column.
            TreeManager.NotVisibleColumns.Add(nameof(ElectrodeleBodyData.NewLayer));    //设置需要隐藏的列

            
                TreeManager.DataSource = Data.Electrodeles;// 设置数据源
            // dataSourceChanged is true so the tree rebuilds its nodes from the new list rather
            // than only repainting them.
            TreeManager.RefreshNode(dataSourceChanged: true);
        }
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {
            if (PropertyTool.IsElectrode((NXOpen.NXObject)selectedObject))
            {
                return NXOpen.UF.UFConstants.UF_UI_SEL_ACCEPT;
            }
            return NXOpen.UF.UFConstants.UF_UI_SEL_REJECT;


        }
        private void LoadEnums()
        {
            // 加载枚举
            var searchEnum = typeof(ProcessTypeEnum);
            // The block index is later cast straight back to ProcessTypeEnum, so this relies on
            // the enum values being 0, 1, 2… in declaration order.
            var enums = Enum.GetValues(searchEnum);

            List<string> datas = new List<string>();
            foreach (var procesType in enums)
            {
                // The display text comes from the enum field through GetItemDispName rather than
                // from the value's name.
                var enumDispayName = searchEnum.GetField(procesType.ToString()).GetItemDispName();
                datas.Add(enumDispayName);
                indexEnums.Add(procesType.ToString());
            }
            enumProcessType.GetProperties().SetEnumMembers("Value", datas.ToArray());
            // Pushes the current Data values into the blocks so the dialog opens showing the data
            // object's state.
            integerStartLayer.Value = Data.StartLayer;
            integerEndLayer.Value = Data.EndLayer;
            stringName.Value = Data.ElectrodeNumber;

        }
        public override void initialize_cb()
        {            // 获取对话框控件
            // An exception is shown in a message box and swallowed, so a failed lookup leaves this
            // block field and every one after it null.
            try
            {
                this.scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)this.theDialog.TopBlock.FindBlock("scrolledWindow");
                this.tree_control = (NXOpen.BlockStyler.Tree)this.theDialog.TopBlock.FindBlock("tree_control0");
                this.scrolledWindow11 = (NXOpen.BlockStyler.ScrolledWindow)this.theDialog.TopBlock.FindBlock("scrolledWindow1");
                this.enumProcessType = (NXOpen.BlockStyler.Enumeration)this.theDialog.TopBlock.FindBlock("enumProcessType");
                this.selectionElectrode = (NXOpen.BlockStyler.SelectObject)this.theDialog.TopBlock.FindBlock("selection0");
                this.toggleCreateLayer = (NXOpen.BlockStyler.Toggle)this.theDialog.TopBlock.FindBlock("toggleCreateLayer");
                this.group2 = (NXOpen.BlockStyler.Group)this.theDialog.TopBlock.FindBlock("group");
                this.integerStartLayer = (NXOpen.BlockStyler.IntegerBlock)this.theDialog.TopBlock.FindBlock("integerStartLayer");
                this.integerEndLayer = (NXOpen.BlockStyler.IntegerBlock)this.theDialog.TopBlock.FindBlock("integerEndLayer");
                this.toggleSkipNullLayer = (NXOpen.BlockStyler.Toggle)this.theDialog.TopBlock.FindBlock("toggleSkipNullLayer");
                this.stringName = (NXOpen.BlockStyler.StringBlock)this.theDialog.TopBlock.FindBlock("stringName");
                this.buttonReadName = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("buttonReadName");
                this.buttonPreview = (NXOpen.BlockStyler.Button)this.theDialog.TopBlock.FindBlock("buttonPreview");
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());

            }
        }
        private void ReadBlockValues()
        {
            // Takes a snapshot of every block into Data and replaces the selection list rather
            // than appending to it.
            Data.SkipNullLayer = toggleSkipNullLayer.GetProperties().GetLogical("Value");
            Data.StartLayer = integerStartLayer.GetProperties().GetInteger("Value");
            Data.EndLayer = integerEndLayer.GetProperties().GetInteger("Value");
            Data.CreateLayerName = toggleCreateLayer.GetProperties().GetLogical("Value");
            Data.ElectrodeNumber = stringName.GetProperties().GetString("Value");
            var processTypeIdx = enumProcessType.GetProperties().GetEnum("Value");
            // This cast uses the same index-to-enum rule as LoadEnums.
            Data.ProcessType = (ProcessTypeEnum)processTypeIdx;
            var selectElectrodes = selectionElectrode.GetSelectedObjects().ToList();
            Data.SelectElectrodes.Clear();
            Data.SelectElectrodes.AddRange(selectElectrodes);
            
        }

        /// <summary>
        /// update回调
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // Each branch syncs only the block that changed; the button branches act instead
                // of storing a value.
                if (block == enumProcessType)
                {
                    var selectIndex = enumProcessType.GetProperties().GetEnum("Value");
                    Data.ProcessType = (ProcessTypeEnum)selectIndex;
                    // Both branches call initData, so any change of process type resets the data
                    // and reloads the tree.
                    if (selectIndex == 0)
                    {
                        Data.initData();
                        
                    }
                    else
                    {
                        Data.initData();

                    }

                    TreeManager.RefreshNode(dataSourceChanged: true);
                    // The visibility switch follows the data reset, so the shown blocks match the
                    // new mode.
                    Enable(selectIndex);
                }
                else if (block == selectionElectrode)
                {
                    var selectElectrodes = selectionElectrode.GetSelectedObjects().ToList();
                    Data.SelectElectrodes.Clear();
                    Data.SelectElectrodes.AddRange(selectElectrodes);
                    // SelectElectrodes is filled before initData runs, and the tree is then
                    // rebuilt from the reset list.
                    Data.initData();

                    TreeManager.RefreshNode(dataSourceChanged: true);
                  
                }
                else if (block == toggleCreateLayer)
                {
                    Data.CreateLayerName = toggleCreateLayer.Value;
                }
                else if (block == integerStartLayer)
                {
                    Data.StartLayer = integerStartLayer.Value;
                }
                else if (block == integerEndLayer)
                {
                    Data.EndLayer = integerEndLayer.Value;
                }
                else if (block == toggleSkipNullLayer)
                {
                    Data.SkipNullLayer = toggleSkipNullLayer.Value;
                }
                else if (block == stringName)
                {
                    Data.ElectrodeNumber = stringName.Value;
                }
                else if (block == buttonReadName)
                {
                   // Only the first selected object is read. Its ID is copied only when its
                   // ElectrodeAttribute type is one of the four electrode kinds;
                   // Data.ElectrodeNumber picks it up from the block on preview or apply.
                   var selectElectrodes =  selectionElectrode.GetSelectedObjects().ToList();
                    if (selectElectrodes != null && selectElectrodes.Count > 0)
                    {
                        var attribute = PropertyTool.GetProperty<ElectrodeAttribute>((NXOpen.NXObject)selectElectrodes[0]);
                        if((attribute.Object_Type == ObjectTypeEnum.GeneralElectrode) || attribute.Object_Type == ObjectTypeEnum.AlienElectrode ||
                            attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode || attribute.Object_Type == ObjectTypeEnum.RoughAndFineElectrode)
                        {
                            stringName.Value=attribute.Electorde_ID;
                        }
                    }
                }
                else if (block == buttonPreview)
                {
                    ReadBlockValues();
                    Preview();
                    // Only NewName values changed, so the nodes are refreshed without rebuilding
                    // the data source.
                    TreeManager.RefreshNode(dataSourceChanged: false);
                }
            }
            catch (System.Exception ex)
            {
              
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());

            }

            return 0;
        }
        /// <summary>
        /// Assigns one number per layer, counting up from Data.ElectrodeNumber. Worked example with
        /// IncrementString written as next: start N, layers 1 to 4, layer 3 empty. With
        /// SkipNullLayer, layer 1 gets N, layer 2 gets next(N) and layer 4 gets next(next(N));
        /// without it, layer 4 gets next(next(next(N))). Returns true when at least one body's
        /// number differs.
        /// </summary>
        public bool Preview()
        {
            // Earlier results are cleared, and each node is updated so stale names vanish even for
            // bodies outside the new range.
            Data.ChangeElectrodeles.Clear();
            foreach (var item in Data.Electrodeles)
            {
                item.NewName=string.Empty;
                TreeManager.UpdateNode(item);
            }
            var currenElectrodeNumber = Data.ElectrodeNumber;
            // The range includes EndLayer; if StartLayer is greater than EndLayer, no body gets a
            // name and the method returns false.
            for (int i = Data.StartLayer; i < Data.EndLayer + 1; i++)
            {

                // Every body on the same layer receives the same number.
                var electrodes = Data.Electrodeles.Where(ele => ele.Layer == i).ToArray();
                if (electrodes!=null&& electrodes.Length>0)
                {

                    foreach (var electrode in electrodes)
                    {

                        electrode.NewName = currenElectrodeNumber;
                    }
                }
                // When skipping, an empty layer consumes no number; otherwise every layer in the
                // range advances the counter.
                if (Data.SkipNullLayer)
                {
                    if (electrodes != null && electrodes.Length > 0) //层有电极的时候才变更
                        currenElectrodeNumber = StringTools.IncrementString(currenElectrodeNumber);
                }
                else
                {
                    currenElectrodeNumber = StringTools.IncrementString(currenElectrodeNumber);

                }


            }
            foreach (var newEle in Data.Electrodeles)
            {
                // Bodies left unnamed or already carrying the new ID are excluded, so
                // ChangeElectrodeles holds only real changes.
                if (!string.IsNullOrEmpty(newEle.NewName) && newEle.Attribute.Electorde_ID!=newEle.NewName)
                    Data.ChangeElectrodeles.Add(newEle);
            }
            
            return Data.ChangeElectrodeles.Count > 0;

        }
        /// <summary>
        /// Index 0 shows group2 with the layer settings and hides the picker and read button; index
        /// 1 does the reverse; any other index leaves visibility unchanged.
        /// </summary>
        private void Enable(int selectIndex = 0)
        {
            if (selectIndex == 0)
            {
                selectionElectrode.GetProperties().SetLogical("Show", false);
                group2.GetProperties().SetLogical("Show", true);
                buttonReadName.GetProperties().SetLogical("Show", false);
            }
            else if (selectIndex == 1)
            {
                selectionElectrode.GetProperties().SetLogical("Show", true);
                group2.GetProperties().SetLogical("Show", false);
                buttonReadName.GetProperties().SetLogical("Show", true);
            }
        }
    }
}
