/*
 * Block Styler dialog that lets the user size a top rib from the body values in Data and previews
 * it as the values change. initialize_cb binds each UI block by its id. dialogShown_cb then seeds
 * the blocks from Data (and Data from values already in some blocks), sets visibility and builds
 * the RibBaseDwgHelper that draws the preview box. Every later control change goes through
 * update_cb, which writes the new value into Data and redraws the box and electrode preview, and
 * apply_cb makes the electrode block. The select type is kept in the static
 * RibStrengthenSideData.LastSelectType, so it carries over to the next dialog.
 */
using GalnoZo;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.ET.RibStrengthenSide;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;

namespace ValvaNia.ET.RibStrengthenTop
{
    /// <summary>
    /// 顶部加强筋交互界面
    /// </summary>
    public class RibStrengthenTopDialog : DialogBase
    {
        /// <summary>
        /// Single model read and written by every callback and handed to DwgBase; Main swaps in the
        /// selected body's data before Show.
        /// </summary>
        public RibStrengthenSideData Data { get; set; }
        /// <summary>
        /// Built from Data in dialogShown_cb and null before that, so update_cb and apply_cb depend
        /// on dialogShown_cb having run.
        /// </summary>
        public RibBaseDwgHelper DwgBase { get; set; }

        #region 获取xml和资源文件
        /// <summary>
        /// 获取资源文件
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                // Layout returned to the base class; every block id looked up in initialize_cb has
                // to exist in it.
                return PelvaLio.Properties.Resources.RibStrengthenTopDialog;
            }
        }
        /// <summary>
        /// 获取语言资源
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return RibStrengthenTopRes.ResourceManager;
            }
        }
        public RibStrengthenTopDialog() : base()
        {
            // Keeps Data non-null from construction on; Main assigns the real data before the
            // dialog is shown.
            Data = new RibStrengthenSideData();
        }

        // Enumeration model data 
        private Enumeration createComboBoxes;
        // Separator block handles 
        private Separator separator0;
        // ---------------------------------------- 
        // Enumeration model data 
        private Enumeration enum01;
        // Group virtual property 
        private Group group;
        // Double model data 
        private DoubleBlock baAll;
        // Double model data 
        private DoubleBlock baL;
        // Double model data 
        private DoubleBlock baW;
        // Double model data 
        private DoubleBlock baLAdd;
        // Double model data 
        private DoubleBlock baLminus;
        // Double model data 
        private DoubleBlock baWAdd;
        // Double model data 
        private DoubleBlock baWminus;
        // ---------------------------------------- 
        // Separator block handles 
        private Separator separator01;
        // ---------------------------------------- 
        // Group virtual property 
        private Group group1;
        // Toggle model data 
        private Toggle toggleRadius;
        // Double model data 
        private DoubleBlock doubleRadius;
        // Double model data 
        private DoubleBlock doubleMaxZ;
        // Double model data 
        private DoubleBlock baH;
        #endregion

        #region 修改后的方法
        /// <summary>
        ///  点击确定按钮
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // Builds the block from the helper made in dialogShown_cb and from the values
            // update_cb has written into Data.
            DwgBase.CreateElectrodeBlock();
            return 0;
        }

        /// <summary>
        /// 界面显示时调用
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                // Order matters: ParamInitial sets OriginalLength, OriginalWidth and the offsets
                // that UpdateParamUI reads, and the helper is built only after Data holds those
                // values.
                ParamInitial();
                UpdateParamUI();
                DwgBase = new RibBaseDwgHelper(Data);
                DwgBase.CreateBox();
            }
            catch (Exception ex)
            {
                // Errors are only shown; if the failure came before the helper was built, DwgBase
                // stays null for the later callbacks.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// 更新UI参数
        /// </summary>
        private void UpdateParamUI()
        {
            //顶部加强筋类型
            Data.CreateType = (RibStrengthenSideData.CreateTypeEnum)createComboBoxes.GetProperties().GetEnum("Value");
            // Fixed from the type just read, this flag picks the visibility branch further down.
            bool show = Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Circular;

            //创建类型为矩形
            if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
            {
                // These Show settings are provisional: the select-type branch below sets baW again
                // for AllOffset and UnilateralOffset.
                baW.Show = true;
                doubleRadius.Show = true;
                toggleRadius.Show = true;
                baL.GetProperties().SetDouble("Value", Data.Length);
            }
            else
            {
                //直径为包含长宽的对角线的距离
                double caveLen = Data.RibBox.WcsLength;
                double caveWid = Data.RibBox.WcsWidth;
                // Twice the half-diagonal is the full diagonal of the WCS box, so the circle
                // reaches every corner; a 30 by 40 box gives sqrt(15*15 + 20*20) * 2 = 50.
                Data.Diam = Math.Sqrt((caveLen / 2) * (caveLen / 2) + (caveWid / 2) * (caveWid / 2)) * 2;

                baW.Show = false;
                doubleRadius.Show = false;
                toggleRadius.Show = false;
                //设置直径
                baL.GetProperties().SetDouble("Value", Data.Diam);
                // A circle only takes a uniform offset, so the select type is forced to AllOffset
                // and the selector is reset to its first entry.
                Data.SelectType = RibStrengthenSideData.SelectTypeEnum.AllOffset;
                enum01.GetProperties().SetEnum("Value", 0);
            }

            //设置筋板方向
            if (show)
            {
                //创建类型为圆形
                baAll.Show = true;
                baL.Show = false;
                baW.Show = false;
                baLAdd.Show = false;
                baLminus.Show = false;
                baWAdd.Show = false;
                baWminus.Show = false;
            }
            else
            {
                // The type is read back from the selector, so the UI's current choice replaces
                // whatever Data held.
                Data.SelectType = (RibStrengthenSideData.SelectTypeEnum)enum01.GetProperties().GetEnum("Value");
                //所有偏移量
                if (Data.SelectType == RibStrengthenSideData.SelectTypeEnum.AllOffset)
                {
                    //原始长宽+偏移值
                    Data.Length = Data.OriginalLength + Data.AllOffsetValue;
                    // The single offset is added once to each dimension, not once per side: an
                    // original 100 by 60 with offset 5 gives 105 by 65.
                    Data.Width = Data.OriginalWidth + Data.AllOffsetValue;
                    baAll.GetProperties().SetDouble("Value", Data.AllOffsetValue);
                    baL.GetProperties().SetDouble("Value", Data.Length);
                    baW.GetProperties().SetDouble("Value", Data.Width);
                    baAll.Show = true;
                    baL.Show = false;
                    baW.Show = false;
                    baLAdd.Show = false;
                    baLminus.Show = false;
                    baWAdd.Show = false;
                    baWminus.Show = false;
                }
                //两边偏移量
                else if (Data.SelectType == RibStrengthenSideData.SelectTypeEnum.BilateralOffset)
                {
                    baAll.Show = false;
                    baL.Show = true;
                    baW.Show = true;
                    baLAdd.Show = false;
                    baLminus.Show = false;
                    baWAdd.Show = false;
                    baWminus.Show = false;
                }
                else if (Data.SelectType == RibStrengthenSideData.SelectTypeEnum.UnilateralOffset)
                {
                    // Switching to per-side offsets clears earlier side values both in Data and in
                    // the four fields, so the size starts again from the original.
                    Data.LeftOffset = 0;
                    Data.RightOffset = 0;
                    Data.TopOffset = 0;
                    Data.BottomOffset = 0;
                    this.baLAdd.GetProperties().SetDouble("Value", 0);
                    this.baLminus.GetProperties().SetDouble("Value", 0);
                    this.baWAdd.GetProperties().SetDouble("Value", 0);
                    this.baWminus.GetProperties().SetDouble("Value", 0);

                    //原始长宽+偏移值
                    Data.Length = Data.OriginalLength + Data.LeftOffset + Data.RightOffset;
                    // With all four offsets at zero, Length and Width come out equal to the
                    // originals here.
                    Data.Width = Data.OriginalWidth + Data.TopOffset + Data.BottomOffset;

                    baAll.Show = false;
                    baL.Show = false;
                    baW.Show = false;
                    baLAdd.Show = true;
                    baLminus.Show = true;
                    baWAdd.Show = true;
                    baWminus.Show = true;
                }
            }
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        private void ParamInitial()
        {
            // The last chosen select type, held statically across dialog instances, is restored
            // both in the selector and in Data.
            this.enum01.GetProperties().SetEnum("Value", (int)RibStrengthenSideData.LastSelectType);
            Data.SelectType = RibStrengthenSideData.LastSelectType;
            //用来存储当前长宽的原始尺寸
            Data.OriginalLength = Data.Length;
            // These snapshots of the size Data arrived with are assigned only here, and every
            // offset formula adds to them, so repeated offset edits never compound.
            Data.OriginalWidth = Data.Width;
            this.baL.GetProperties().SetDouble("Value", Data.Length);
            this.baW.GetProperties().SetDouble("Value", Data.Width);
            this.baLAdd.GetProperties().SetDouble("Value", 0);
            this.baLminus.GetProperties().SetDouble("Value", 0);
            this.baWAdd.GetProperties().SetDouble("Value", 0);
            this.baWminus.GetProperties().SetDouble("Value", 0);
            //获取当前包裹盒子上表面中心点XY值
            Data.OriginalLeftX = Data.TopCenPoint.X - Data.OriginalLength / 2;
            // The edges lie symmetric about the top center point: center X 10 with length 40 gives
            // a left edge at -10 and a right edge at 30.
            Data.OriginalRightX = Data.TopCenPoint.X + Data.OriginalLength / 2;
            Data.OriginalBottomY = Data.TopCenPoint.Y - Data.OriginalWidth / 2;
            Data.OriginalTopY = Data.TopCenPoint.Y + Data.OriginalWidth / 2;
            Data.LeftOffset = 0;
            Data.RightOffset = 0;
            Data.BottomOffset = 0;
            Data.TopOffset = 0;
            //设置和获取顶部加强筋的Z轴向最大位置
            this.doubleMaxZ.GetProperties().SetDouble("Value", Data.TopCenPoint.Z);
            //设置或获取顶部加强筋的高度
            double val = this.baH.GetProperties().GetDouble("Value");
            // A height below 2 counts as unset, so the block shows Data.Height; otherwise the
            // block's current value wins and overwrites Data.
            if (val < 2)
            {
                this.baH.GetProperties().SetDouble("Value", Data.Height);
            }
            else
            {
                Data.Height = this.baH.GetProperties().GetDouble("Value");
            }
            //get和set用户保存的参数
            Data.IsRadius = this.toggleRadius.GetProperties().GetLogical("Value");
            double rad = this.doubleRadius.GetProperties().GetDouble("Value");
            // The radius follows the same rule as the height, with 0.1 as the threshold.
            if (rad < 0.1)
            {
                this.doubleRadius.GetProperties().SetDouble("Value", Data.Radius);
            }
            else
            {
                Data.Radius = rad;
            }
        }

        /// <summary>
        /// 控件发送改变时回调
        /// </summary>
        /// <param name="block"></param>
        /// <returns></returns>
        public override int update_cb(UIBlock block)
        {
            try
            {
                // Each branch copies one changed block into Data, and the redraw after the chain
                // runs for any block, including those with no branch.
                if (block == this.createComboBoxes)
                {
                    UpdateParamUI();
                }
                else if (block == this.separator0)
                {

                }
                else if (block == this.enum01)
                {
                    //选取类型的集合
                    Data.SelectType = (RibStrengthenSideData.SelectTypeEnum)enum01.GetProperties().GetEnum("Value");
                    // Storing the type statically means the next dialog opens with this choice.
                    RibStrengthenSideData.LastSelectType = Data.SelectType;
                    UpdateParamUI();
                }
                //更新所有的偏移框
                else if (block == this.baAll)
                {
                    double offsetV = baAll.GetProperties().GetDouble("Value");
                    // Kept in Data so that UpdateParamUI can reapply it when the select type
                    // returns to AllOffset.
                    Data.AllOffsetValue = offsetV;
                    //原始长宽+偏移值
                    Data.Length = Data.OriginalLength + offsetV;
                    Data.Width = Data.OriginalWidth + offsetV;
                    // The hidden length and width fields are kept in step, so switching to
                    // BilateralOffset shows the current size.
                    baL.GetProperties().SetDouble("Value", Data.Length);
                    baW.GetProperties().SetDouble("Value", Data.Width);
                }
                else if (block == this.baL)
                {
                    // A direct length or width edit replaces the size outright and leaves the
                    // offset values in Data untouched.
                    Data.Length = baL.GetProperties().GetDouble("Value");
                }
                else if (block == this.baW)
                {
                    Data.Width = baW.GetProperties().GetDouble("Value");
                }
                else if (block == this.baLAdd)
                {
                    double right = baLAdd.GetProperties().GetDouble("Value");
                    // baLAdd drives the right offset and baLminus the left. Length is rebuilt from
                    // the original each time, so 100 with left 3 and right 2 gives 105 whatever
                    // the order of edits.
                    Data.RightOffset = right;
                    //长度加上左右偏移值
                    Data.Length = Data.OriginalLength + Data.LeftOffset + Data.RightOffset;
                }
                else if (block == this.baLminus)
                {
                    double left = baLminus.GetProperties().GetDouble("Value");
                    Data.LeftOffset = left;
                    //长度加上左右偏移值
                    Data.Length = Data.OriginalLength + Data.LeftOffset + Data.RightOffset;
                }
                else if (block == this.baWAdd)
                {
                    double add = baWAdd.GetProperties().GetDouble("Value");
                    // baWAdd is the top offset and baWminus the bottom, and they combine with
                    // OriginalWidth in the same way.
                    Data.TopOffset = add;
                    Data.Width = Data.OriginalWidth + Data.TopOffset + Data.BottomOffset;
                }
                else if (block == this.baWminus)
                {
                    double minus = baWminus.GetProperties().GetDouble("Value");
                    Data.BottomOffset = minus;
                    Data.Width = Data.OriginalWidth + Data.TopOffset + Data.BottomOffset;
                }
                else if (block == this.baH)
                {
                    Data.Height = this.baH.GetProperties().GetDouble("Value");
                }
                else if (block == this.separator01)
                {

                }
                //倒圆角开关
                else if (block == this.toggleRadius)
                {
                    Data.IsRadius = this.toggleRadius.GetProperties().GetLogical("Value");
                }
                else if (block == this.doubleRadius)
                {
                    Data.Radius = this.doubleRadius.GetProperties().GetDouble("Value");
                }
                else if (block == this.doubleMaxZ)
                {
                    double Z = this.doubleMaxZ.GetProperties().GetDouble("Value");
                    // A new Point3d is built because only Z changes; X and Y of the top center
                    // keep their values.
                    Data.TopCenPoint = new Point3d(Data.TopCenPoint.X, Data.TopCenPoint.Y, Z);
                }
                //重画
                DwgBase.CreateBox();
                //重画电极
                DwgBase.PreviewElectrodeBlock();
            }
            catch (Exception ex)
            {
                // Errors from reading blocks or redrawing are reported here, and the callback
                // still returns 0.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 初始化控件数据
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                // Each id has to match a block in the layout. createComboBoxes is the block with
                // id enum0, and a block of another type throws on its cast, leaving every field
                // after it unassigned.
                createComboBoxes = (Enumeration)theDialog.TopBlock.FindBlock("enum0");

                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");

                enum01 = (Enumeration)theDialog.TopBlock.FindBlock("enum01");

                group = (Group)theDialog.TopBlock.FindBlock("group");

                baAll = (DoubleBlock)theDialog.TopBlock.FindBlock("baAll");

                baL = (DoubleBlock)theDialog.TopBlock.FindBlock("baL");

                baW = (DoubleBlock)theDialog.TopBlock.FindBlock("baW");

                baLAdd = (DoubleBlock)theDialog.TopBlock.FindBlock("baLAdd");

                baLminus = (DoubleBlock)theDialog.TopBlock.FindBlock("baLminus");

                baWAdd = (DoubleBlock)theDialog.TopBlock.FindBlock("baWAdd");

                baWminus = (DoubleBlock)theDialog.TopBlock.FindBlock("baWminus");

                separator01 = (Separator)theDialog.TopBlock.FindBlock("separator01");

                group1 = (Group)theDialog.TopBlock.FindBlock("group1");

                toggleRadius = (Toggle)theDialog.TopBlock.FindBlock("toggleRadius");

                doubleRadius = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleRadius");

                // This lower bound of 0 also limits the Z that update_cb writes into TopCenPoint.
                doubleMaxZ = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleMaxZ");
                //最小值为0
                doubleMaxZ.GetProperties().SetDouble("MinimumValue", 0);

                baH = (DoubleBlock)theDialog.TopBlock.FindBlock("baH");

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion
    }
}
