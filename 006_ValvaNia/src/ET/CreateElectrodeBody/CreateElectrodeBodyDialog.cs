using PelvaLio;
using DormeTia;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ValvaNia.ET.CreateElectrodeBody
{
    /// <summary>
    /// Block Styler dialog that fills CreateElectrodeBodyData. Each control writes only its own
    /// field when changed, so Data must be assigned before the dialog is shown.
    /// </summary>
    public class CreateElectrodeBodyDialog : DialogBase
    {
        #region Class data
        private NXOpen.BlockStyler.Group group0;// Block type: Group
        private Enumeration enumSelectFilters;// Block type: Enumeration
        private NXOpen.BlockStyler.SelectObject selection_Object;// Block type: Selection
        private IntegerBlock integerOffsetValue;// Block type: Integer
        private Toggle toggleBoolSubtract;// Block type: Toggle
        private LayerBlock layerLayerOptions;// Block type: LayerOptions
        private ObjectColorPicker colorPicker;// Block type: ColorPicker
        private IntegerBlock integerBodyTransparent;// Block type: Integer
        private NXOpen.BlockStyler.Group group;// Block type: Group
        private LinearDimension dim_X1;// Block type: LinearDimension
        private LinearDimension dim_X2;// Block type: LinearDimension
        private LinearDimension dim_Y1;// Block type: LinearDimension
        private LinearDimension dim_Y2;// Block type: LinearDimension
        private LinearDimension dim_Z1;// Block type: LinearDimension
        private LinearDimension dim_Z2;// Block type: LinearDimension
        private CreateElectrodeBodyData _data;
        #endregion
        #region Properties
        public CreateElectrodeBodyData Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }
        #endregion

        /// <summary>
        /// The dialog layout is loaded from this embedded resource, and the block IDs looked up in
        /// initialize_cb must match it.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateElectrodeBodyDialog;

        protected override System.Resources.ResourceManager DlxLableResource => Export.DataExportTools.DataExportToolsRes.ResourceManager;

        /*------------------------------------------------------------------------------
        *该回调函数，当块对话框启动和应用回调被调用后，在对话框从内存中被解除以前，
        *向块对话框发出回调。
        *
        *This callback is issued to the block dialog after the launch callback,
        * the application callback is invoked, and just before the dialog
        * is disposed from memory.
        *
        *如果对话框使用了Apply按钮，则该回调函数将在apply回调函数之后被调动，当块对话框应将自
        *身从内存中解除时，它也会被调用。
        *
        * If the dialog is using an Apply button, this callback is invoked after
        * the apply callback and also when the block dialog is about to dispose itself
        * from memory.
        *
        *
        *@returns
        *如果对话成功或失败，返回0或1。
        *
        * If it succeeded or failed, return 0 or 1.
        * @note You should override apply_cb to return proper errorState and apply_success value.
        */

        public override int apply_cb()
        {
            // Always returns 0, and nothing is done on Apply here.
            return 0;
        }

        /// <summary>
        /// Copies Data into the controls each time the dialog is shown. The selection is cleared,
        /// so Data.tagObjArray is refreshed only when the user changes the selection.
        /// </summary>
        private void Setdata()
        {
            selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { });
            // The enum's integer value must line up with the option order of enumSelectFilters.
            enumSelectFilters.GetProperties().SetEnum("Value", ((int)Data.SelectFilters));
            integerOffsetValue.GetProperties().SetInteger("Value", Data.OffsetValue);
            toggleBoolSubtract.GetProperties().SetLogical("Value", Data.BoolSubtract);
            layerLayerOptions.GetProperties().SetInteger("LayerValue", Data.Layer);
            // The colour picker takes a vector. A single entry holds the colour, read back as
            // element 0 in update_cb.
            colorPicker.GetProperties().SetIntegerVector("Value", new[] { Data.Color });
            integerBodyTransparent.GetProperties().SetInteger("Value", Data.BodyTransparent);
        }

        /*------------------------------------------------------------------------------
        *只在对话框显示之前，发出对话框的 dialogShown callback 回调。
        *
        *The dialogShown callback is issued to the dialog just prior to display.
        *
        *@returns
        *如果对话成功或失败，返回0或1。
        *
        * If it succeeded or failed, return 0 or 1.
        */

        public override void dialogShown_cb()
        {
            // Runs after initialize_cb, so the block fields are already assigned here.
            Setdata();
        }
        public override void initialize_cb()
        {
            // The IDs must match the block names in the dialog resource. A failed lookup or cast
            // jumps to the catch and leaves this field and all later fields null.
            try
            {
                group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
                #region 选择
                enumSelectFilters = (Enumeration)theDialog.TopBlock.FindBlock("enumSelectFilters");
                selection_Object = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection_Object");
                #endregion
                #region 偏移
                integerOffsetValue = (IntegerBlock)theDialog.TopBlock.FindBlock("integerOffsetValue");
                #endregion
                #region 布尔运算
                toggleBoolSubtract = (Toggle)theDialog.TopBlock.FindBlock("toggleBoolSubtract");
                #endregion
                #region 图层
                layerLayerOptions = (LayerBlock)theDialog.TopBlock.FindBlock("layerLayerOptions");
                colorPicker = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker");
                integerBodyTransparent = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBodyTransparent");
                #endregion
                #region 体素尺寸

                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                dim_X1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_X1");
                dim_X2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_X2");
                dim_Y1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Y1");
                dim_Y2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Y2");
                dim_Z1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Z1");
                dim_Z2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Z2");
                #endregion
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        /*------------------------------------------------------------------------------
         *当对话框中的某个块向对话框发出事件通知后，update回调函数会被调用。例如，位置
         *选项或者条件操作，在多个块的情况下，update回调会检查触发动作的块，从而优化响应的性
         *能，该函数仅对“属性”发出回调， 对项目元素的改变不会发出回调。
         *
         * The update callback is invoked after some block in the dialog has
         * detected action to be taken. Example may be a  position option or
         * a conidtional operation. In the case of multiple blocks, the update
         * callback check which block trigged the action so it can optimized
         * its response.This function callback ONLY for 'property' change,
         * change to the items will not cause this callback issued.
         *
         *@param block Parameter description
         *@returns
               如果对话成功或失败，返回0或1。
        *      If it succeeded or failed, return 0 or 1.
         */
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            // Blocks are compared by reference, and only the block that fired is read. All other
            // fields of Data keep their earlier values.
            try
            {
                if (block == enumSelectFilters)
                {
                    Data.SelectFilters = (CreateElectrodeBodyData.SelectFiltersEnum)enumSelectFilters.GetProperties().GetEnum("Value");
                }
                else if (block == selection_Object)
                {
                    PropertyList propertyList2 = selection_Object.GetProperties();
                    // Replaces the whole array with the current selection, which may be empty.
                    Data.tagObjArray = propertyList2.GetTaggedObjectVector("SelectedObjects");
                }
                else if (block == integerOffsetValue)
                {
                    Data.OffsetValue = integerOffsetValue.Value;
                }
                else if (block == toggleBoolSubtract)
                {
                    Data.BoolSubtract = toggleBoolSubtract.Value;
                }
                else if (block == layerLayerOptions)
                {
                    Data.Layer = layerLayerOptions.LayerValue;
                }
                else if (block == colorPicker)
                {
                    PropertyList propertyList2 = colorPicker.GetProperties();
                    // Only the first entry of the colour vector is kept.
                    Data.Color = (propertyList2.GetIntegerVector("Value"))[0];
                }
                else if (block == integerBodyTransparent)
                {
                    Data.BodyTransparent = integerBodyTransparent.Value;
                }
                else if (block == dim_X1)
                {
                    // Dimension values reach Data only when the user changes them, because Setdata
                    // does not push them into the controls.
                    Data.Dim_X1 = dim_X1.Value;
                }
                else if (block == dim_X2)
                {
                    Data.Dim_X2 = dim_X2.Value;
                }
                else if (block == dim_Y1)
                {
                    Data.Dim_Y1 = dim_Y1.Value;
                }
                else if (block == dim_Y2)
                {
                    Data.Dim_Y2 = dim_Y2.Value;
                }
                else if (block == dim_Z1)
                {
                    Data.Dim_Z1 = dim_Z1.Value;
                }
                else if (block == dim_Z2)
                {
                    Data.Dim_Z2 = dim_Z2.Value;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            // Returns 0 even after an error, so the message box is the only sign of failure.
            return 0;
        }
    }
}
