/*
 * Drives an NX Block Styler dialog that edits the attribute set of a multi-body electrode.
 * initialize_cb looks up the block handles by id and fills the choice lists from the default
 * electrode base configuration. dialogShown_cb then binds MultiBodyAttribute to Data and pushes
 * its values into the blocks. Each later block change goes through update_cb, which writes the one
 * changed value into MultiBodyAttribute or Data, adjusts which blocks are enabled, and rebuilds
 * the rough, semi-finish and fine range lists and the preview image. apply_cb reads every value
 * block back in one pass. Data and MultiPreview must be assigned before the dialog is shown,
 * because dialogShown_cb and the option and preview helpers use them directly.
 */
namespace ValvaNia.ElectrodeBase
{
    using NXOpen;
    using NXOpen.BlockStyler;
    using NXOpen.Utilities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Resources;
    using System.Windows.Forms;
    using PelvaLio.Properties;
    using PelvaLio.ElectrodeBase;
    using ValvaNia.Base;
    using ValvaNia.ProcessAssistant;
    using GalnoZo;
    using DormeTia;
    using GalnoZo.Config;

    /// <summary>
    /// MultiBodyAttribute is the state shared by update_cb, the Update* helpers and
    /// UpdateRangeLists. Each helper both reads it and sets block enable flags, so the order in
    /// which they run decides the final enabled state of a block.
    /// </summary>
    public class MultiBodyElectrodeDialog : DialogBase
    {
        /// <summary>
        /// The dialog layout is supplied to DialogBase as embedded resource bytes, and the label
        /// text comes from the CreateElectrodeBaseRes resource manager.
        /// </summary>
        protected override byte[] DlxResource => Resources.MultiBodyElectrodeDialog;
        protected override ResourceManager DlxLableResource => CreateElectrodeBaseRes.ResourceManager;

        /// <summary>
        /// Runs before the dialog is displayed. It only binds the block fields and fills the static
        /// choice lists; no attribute values are read yet.
        /// </summary>
        public override void initialize_cb()
        {
            // Each cast assumes the id names a block of that kind. A failed cast or any error in
            // InitializeLists is caught below and shown in full in an NX error box, so it does not
            // escape the callback.
            try
            {
                this.scrolledWindow = (NXOpen.BlockStyler.ScrolledWindow)base.theDialog.TopBlock.FindBlock("scrolledWindow");
                this.enumElectrodeMulti = (NXOpen.BlockStyler.Enumeration)base.theDialog.TopBlock.FindBlock("enumElectrodeMulti");
                this.integerWorkstation = (NXOpen.BlockStyler.IntegerBlock)base.theDialog.TopBlock.FindBlock("integerWorkstation");
                // The layout ids are matched as written, such as GroupArrys here and
                // buttonSetWorkpiecPosition below, and may differ from the field names.
                this.groupArrays = (NXOpen.BlockStyler.Group)base.theDialog.TopBlock.FindBlock("GroupArrys");
                this.table = (NXOpen.BlockStyler.Table)base.theDialog.TopBlock.FindBlock("table");
                this.label02 = (NXOpen.BlockStyler.Label)base.theDialog.TopBlock.FindBlock("label02");
                this.integerXCol = (NXOpen.BlockStyler.IntegerBlock)base.theDialog.TopBlock.FindBlock("IntegerXCol");
                this.label0 = (NXOpen.BlockStyler.Label)base.theDialog.TopBlock.FindBlock("label0");
                this.doubleDXC = (NXOpen.BlockStyler.DoubleBlock)base.theDialog.TopBlock.FindBlock("DoubleDXC");
                this.label04 = (NXOpen.BlockStyler.Label)base.theDialog.TopBlock.FindBlock("label04");
                this.integerYRow = (NXOpen.BlockStyler.IntegerBlock)base.theDialog.TopBlock.FindBlock("IntegerYRow");
                this.label03 = (NXOpen.BlockStyler.Label)base.theDialog.TopBlock.FindBlock("label03");
                this.doubleDYC = (NXOpen.BlockStyler.DoubleBlock)base.theDialog.TopBlock.FindBlock("DoubleDYC");
                this.enumCoordMove = (NXOpen.BlockStyler.Enumeration)base.theDialog.TopBlock.FindBlock("enumCoordMove");
                this.tableBool = (NXOpen.BlockStyler.Table)base.theDialog.TopBlock.FindBlock("tableBool");
                this.toggleRotate180 = (NXOpen.BlockStyler.Toggle)base.theDialog.TopBlock.FindBlock("toggleRotate180");
                this.toggleInterfere = (NXOpen.BlockStyler.Toggle)base.theDialog.TopBlock.FindBlock("toggleInterfere");
                this.togglePreview = (NXOpen.BlockStyler.Toggle)base.theDialog.TopBlock.FindBlock("togglePreview");
                this.groupJump = (NXOpen.BlockStyler.Group)base.theDialog.TopBlock.FindBlock("groupJump");
                this.integerFirstQuantity = (NXOpen.BlockStyler.IntegerBlock)base.theDialog.TopBlock.FindBlock("integerFirstQuantity");
                this.integerMakeQuantity = (NXOpen.BlockStyler.IntegerBlock)base.theDialog.TopBlock.FindBlock("integerMakeQuantity");
                this.integerMaxQuantity = (NXOpen.BlockStyler.IntegerBlock)base.theDialog.TopBlock.FindBlock("integerMaxQuantity");
                this.group = (NXOpen.BlockStyler.Group)base.theDialog.TopBlock.FindBlock("group");
                this.stringRoughness = (NXOpen.BlockStyler.StringBlock)base.theDialog.TopBlock.FindBlock("stringRoughness");
                this.stringOrbitMode = (NXOpen.BlockStyler.StringBlock)base.theDialog.TopBlock.FindBlock("stringOrbitMode");
                this.stringProcessingMethod = (NXOpen.BlockStyler.StringBlock)base.theDialog.TopBlock.FindBlock("stringProcessingMethod");
                this.stringShapeCategory = (NXOpen.BlockStyler.StringBlock)base.theDialog.TopBlock.FindBlock("stringShapeCategory");
                this.doubleEDMHeight = (NXOpen.BlockStyler.DoubleBlock)base.theDialog.TopBlock.FindBlock("doubleEDMHeight");
                this.doubleDimension = (NXOpen.BlockStyler.DoubleBlock)base.theDialog.TopBlock.FindBlock("doubleDimension");
                this.scrolledWindow1 = (NXOpen.BlockStyler.ScrolledWindow)base.theDialog.TopBlock.FindBlock("scrolledWindow1");
                this.groupSingleBody = (NXOpen.BlockStyler.Group)base.theDialog.TopBlock.FindBlock("groupSingleBody");
                this.enumGapType = (NXOpen.BlockStyler.Enumeration)base.theDialog.TopBlock.FindBlock("enumGapType");
                this.buttonAssign = (NXOpen.BlockStyler.Button)base.theDialog.TopBlock.FindBlock("buttonAssign");
                this.tableEle = (NXOpen.BlockStyler.Table)base.theDialog.TopBlock.FindBlock("tableEle");
                this.label01 = (NXOpen.BlockStyler.Label)base.theDialog.TopBlock.FindBlock("label01");
                this.label21 = (NXOpen.BlockStyler.Label)base.theDialog.TopBlock.FindBlock("label21");
                this.useRough = (NXOpen.BlockStyler.Toggle)base.theDialog.TopBlock.FindBlock("useRough");
                this.strRoughRange = (NXOpen.BlockStyler.StringBlock)base.theDialog.TopBlock.FindBlock("strRoughRange");
                this.doubleRoughGap = (NXOpen.BlockStyler.DoubleBlock)base.theDialog.TopBlock.FindBlock("doubleRoughGap");
                this.useSemiFinish = (NXOpen.BlockStyler.Toggle)base.theDialog.TopBlock.FindBlock("useSemiFinish");
                this.strSemiFinishRange = (NXOpen.BlockStyler.StringBlock)base.theDialog.TopBlock.FindBlock("strSemiFinishRange");
                this.doubleSemiFinishGap = (NXOpen.BlockStyler.DoubleBlock)base.theDialog.TopBlock.FindBlock("doubleSemiFinishGap");
                this.useFine = (NXOpen.BlockStyler.Toggle)base.theDialog.TopBlock.FindBlock("useFine");
                this.strFineRange = (NXOpen.BlockStyler.StringBlock)base.theDialog.TopBlock.FindBlock("strFineRange");
                this.doubleFineGap = (NXOpen.BlockStyler.DoubleBlock)base.theDialog.TopBlock.FindBlock("doubleFineGap");
                this.group1 = (NXOpen.BlockStyler.Group)base.theDialog.TopBlock.FindBlock("group1");
                this.enumJumpDirection = (NXOpen.BlockStyler.Enumeration)base.theDialog.TopBlock.FindBlock("enumJumpDirection");
                this.buttonSetWorkpiecePosition = (NXOpen.BlockStyler.Button)base.theDialog.TopBlock.FindBlock("buttonSetWorkpiecPosition");
                this.drawingArea0 = (NXOpen.BlockStyler.DrawingArea)base.theDialog.TopBlock.FindBlock("drawingArea0");
                // The lists are filled only after every block is bound, because InitializeLists
                // writes into enumElectrodeMulti and the four string blocks.
                this.InitializeLists();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Fills the type enumeration from MultiBodyTypeEnum, and the orbit mode, processing
        /// method, shape category and roughness drop-downs from configuration strings.
        /// </summary>
        private void InitializeLists()
        {
            ElectrodeBaseConfig electrodeBaseConfig = ConfigData.Config.DefaultElectrodeBaseConfig;
            List<string> list = new List<string>();
            List<string> list2 = new List<string>();


            var enumType = typeof(MultiBodyTypeEnum);

            // The display names come from each enum field through PubClass.GetItemDispName, in the
            // order Enum.GetValues returns, which is ascending underlying value. ReadDialogValues
            // and update_cb cast the selected index straight back to MultiBodyTypeEnum, so list
            // position i must match the member whose value is i.
            foreach (var item in System.Enum.GetValues(enumType))
            {
                string shapeType = PubClass.GetItemDispName(enumType.GetField(item.ToString()));
                list2.Add(shapeType);
            }
            
            this.enumElectrodeMulti.GetProperties().SetEnumMembers("Value", list2.ToArray());

            list.Clear();
            // Each configuration string is split on ';' and ',' with empty pieces dropped, and a
            // repeated item keeps only its first position. For example, "A;B,A;;C" gives A, B, C.
            // The same list object is cleared before each of the four fills.
            foreach (string item in electrodeBaseConfig.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList<string>())
            {
                if (string.IsNullOrEmpty(item) || list.Contains(item))
                {
                    continue;
                }
                else
                {
                    list.Add(item);
                }
            }
            // ListItems sets only the drop-down choices. The shown text is written later from the
            // attribute by InitializeDialogValues or LoadMultiBodyValues.
            this.stringOrbitMode.GetProperties().SetStrings("ListItems", list.ToArray());
            list.Clear();
            foreach (string item in electrodeBaseConfig.ProcessingMethodBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList<string>())
            {
                if (string.IsNullOrEmpty(item) || list.Contains(item))
                {
                    continue;
                }
                else
                {
                    list.Add(item);
                }
            }
            this.stringProcessingMethod.GetProperties().SetStrings("ListItems", list.ToArray());

            list.Clear();
            foreach (string text in electrodeBaseConfig.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList<string>())
            {
                if (string.IsNullOrEmpty(text) || list.Contains(text))
                {
                    continue;
                }
                else
                {
                    list.Add(text);
                }
            }
            this.stringShapeCategory.GetProperties().SetStrings("ListItems", list.ToArray());
            list.Clear();
            foreach (string text in electrodeBaseConfig.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList<string>())
            {
                if (string.IsNullOrEmpty(text) || list.Contains(text))
                {
                    continue;
                }
                else
                {
                    list.Add(text);
                }
            }
            this.stringRoughness.GetProperties().SetStrings("ListItems", list.ToArray());
        }

        /// <summary>
        /// Carries the base electrode data, the attribute being edited, the bitmap path, the
        /// interference and preview flags, and the part state used by the workpiece-position
        /// button.
        /// </summary>
        public MultiBodyElectrodeData Data { get; set; }

        /// <summary>
        /// Bound to Data.MultiBodyAttribute in dialogShown_cb; every edit made in this dialog is
        /// written to it.
        /// </summary>
        private MultiBodyElectrodeAttribute MultiBodyAttribute { get; set; }

        /// <summary>
        /// Removes or redraws temporary preview blocks. It is called from UpdateTypeOptions and
        /// UpdatePreview.
        /// </summary>
        public MultiBodyElectrodePreview MultiPreview { get; set; }

        /// <summary>
        /// Kept in step with Object_Type by member name through Enum.Parse in both directions. A
        /// name that is missing from the other enum makes Enum.Parse throw ArgumentException.
        /// </summary>
        private MultiBodyTypeEnum MultiBodyType { get; set; }

        /// <summary>
        /// Copies the value blocks into MultiBodyAttribute and always returns 0. Workpiece
        /// position, jump direction, rotation and the three range strings are not read here; they
        /// reach the attribute only through update_cb or UpdateRangeLists.
        /// </summary>
        public override int apply_cb()
        {
            this.ReadDialogValues();
            return 0;
        }

        private void ReadDialogValues()
        {
            // The type is read first because Object_Type on the next line is derived from its
            // name.
            this.MultiBodyType = (MultiBodyTypeEnum) this.enumElectrodeMulti.GetProperties().GetEnum("Value");
            this.MultiBodyAttribute.Object_Type = (ObjectTypeEnum) System.Enum.Parse(typeof(ObjectTypeEnum), this.MultiBodyType.ToString());
            this.MultiBodyAttribute.Matrix_Colunm = this.integerXCol.GetProperties().GetInteger("Value");
            this.MultiBodyAttribute.Matrix_DXC = this.doubleDXC.GetProperties().GetDouble("Value");
            this.MultiBodyAttribute.Matrix_Row = this.integerYRow.GetProperties().GetInteger("Value");
            this.MultiBodyAttribute.Matrix_DYC = this.doubleDYC.GetProperties().GetDouble("Value");
            this.MultiBodyAttribute.Generate_Coord_Type = (MultiBodyGenerateCoordEnum)this.enumCoordMove.GetProperties().GetEnum("Value");
            this.MultiBodyAttribute.First_Quantity = this.integerFirstQuantity.GetProperties().GetInteger("Value");
            this.MultiBodyAttribute.Make_Quantity = this.integerMakeQuantity.GetProperties().GetInteger("Value");
            this.MultiBodyAttribute.Max_Quantity = this.integerMaxQuantity.GetProperties().GetInteger("Value");
            this.MultiBodyAttribute.Multi_Body_Gap_Type = (MultiBodyGapTypeEnum)this.enumGapType.GetProperties().GetEnum("Value");
            this.MultiBodyAttribute.Rough_Gap_Multi = this.doubleRoughGap.GetProperties().GetDouble("Value");
            this.MultiBodyAttribute.Semi_Finish_Gap_Multi = this.doubleSemiFinishGap.GetProperties().GetDouble("Value");
            this.MultiBodyAttribute.Fine_Gap_Multi = this.doubleFineGap.GetProperties().GetDouble("Value");
            this.MultiBodyAttribute.Use_Rough_Multi = this.useRough.GetProperties().GetLogical("Value");
            this.MultiBodyAttribute.Use_Semi_Finish_Multi = this.useSemiFinish.GetProperties().GetLogical("Value");
            this.MultiBodyAttribute.Use_Fine_Multi = this.useFine.GetProperties().GetLogical("Value");
            // String blocks are read through WideValue, the same property the loaders write, so a
            // value shown by InitializeDialogValues comes back unchanged if the user leaves it
            // alone.
            this.MultiBodyAttribute.Surface_Roughness_Multi = this.stringRoughness.GetProperties().GetString("WideValue");
            this.MultiBodyAttribute.Shake_Method_Multi = this.stringOrbitMode.GetProperties().GetString("WideValue");
            this.MultiBodyAttribute.Electrode_Shape_Multi = this.stringShapeCategory.GetProperties().GetString("WideValue");
            this.MultiBodyAttribute.Processing_Method_Multi = this.stringProcessingMethod.GetProperties().GetString("WideValue");
            this.MultiBodyAttribute.EDM_Remaining_Height_Multi = this.doubleEDMHeight.GetProperties().GetDouble("Value");
            this.MultiBodyAttribute.Processing_Area_Multi = this.doubleDimension.GetProperties().GetDouble("Value");
        }

        /// <summary>
        /// Runs when NX first displays the dialog. It binds the attribute, derives the type from
        /// Object_Type and then fills the blocks, so Data must already hold its attribute at this
        /// point.
        /// </summary>
        public override void dialogShown_cb()
        {
            this.MultiBodyAttribute = this.Data.MultiBodyAttribute;
            this.MultiBodyType = (MultiBodyTypeEnum)System.Enum.Parse(typeof(MultiBodyTypeEnum), this.MultiBodyAttribute.Object_Type.ToString());

            this.InitializeDialogValues();
        }

        /// <summary>
        /// Pushes attribute values into the blocks. UpdateTypeOptions runs first so the groups
        /// match the current type before values land in them. UpdateGapEnable and
        /// UpdateRotateOptions run last, so their enable rules are the final ones for the blocks
        /// they touch.
        /// </summary>
        private void InitializeDialogValues()
        {
            // The interference and preview toggles always open switched off. Data.InterfereCheck
            // and Data.Preview change in this dialog only when the user clicks them.
            this.toggleInterfere.GetProperties().SetLogical("Value", false);
            this.togglePreview.GetProperties().SetLogical("Value", false);
            // This dialog never enables the rough and fine toggles; UpdateTypeOptions sets only
            // their checked state from the attribute.
            this.useRough.Enable = false;
            this.useFine.Enable = false;
            this.integerWorkstation.GetProperties().SetInteger("Value", this.MultiBodyAttribute.WorkpiecePosition);
            this.UpdateTypeOptions();
            this.enumElectrodeMulti.GetProperties().SetEnum("Value", (int)this.MultiBodyType);
            this.doubleDXC.GetProperties().SetDouble("Value", this.MultiBodyAttribute.Matrix_DXC);
            this.doubleDYC.GetProperties().SetDouble("Value", this.MultiBodyAttribute.Matrix_DYC);
            this.integerXCol.GetProperties().SetInteger("Value", this.MultiBodyAttribute.Matrix_Colunm);
            this.integerYRow.GetProperties().SetInteger("Value", this.MultiBodyAttribute.Matrix_Row);
            // For an Object_Type other than 电极 or 放电橛, the process values are seeded from the base
            // electrode attribute instead of the *_Multi fields. For 电极 and 放电橛, the stored
            // *_Multi values are restored by LoadMultiBodyValues.
            if (this.MultiBodyAttribute.Object_Type != ObjectTypeEnum.电极 && this.MultiBodyAttribute.Object_Type != ObjectTypeEnum.放电橛)
            {
                ElectrodeGapTemplate defaultElectrodeGapConfig = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultElectrodeGapConfig;
                this.toggleRotate180.GetProperties().SetLogical("Value", false);
                this.stringRoughness.GetProperties().SetString("WideValue", this.Data.ElectrodeData.Attribute.Surface_Roughness);
                this.stringOrbitMode.GetProperties().SetString("WideValue", this.Data.ElectrodeData.Attribute.Shake_Method);
                this.stringShapeCategory.GetProperties().SetString("WideValue", this.Data.ElectrodeData.Attribute.Electrode_Shape);
                this.stringProcessingMethod.GetProperties().SetString("WideValue", this.Data.ElectrodeData.Attribute.Processing_Method);
                this.doubleEDMHeight.GetProperties().SetDouble("Value", this.Data.ElectrodeData.Attribute.EDM_Remaining_Height);
                this.doubleDimension.GetProperties().SetDouble("Value", this.Data.ElectrodeData.Attribute.Processing_Area);
                // With IsMulitBodySparkGapInheritsDatumBase set, the three gaps copy the base
                // electrode's Rough_Gap, Semi_Finish_Gap and Fine_Gap. Otherwise they take the
                // default gap template from configuration.
                if (ConfigData.Config.DefaultElectrodeBaseConfig.IsMulitBodySparkGapInheritsDatumBase)
                {
                    this.doubleRoughGap.GetProperties().SetDouble("Value", this.Data.ElectrodeData.Attribute.Rough_Gap);
                    this.doubleSemiFinishGap.GetProperties().SetDouble("Value", this.Data.ElectrodeData.Attribute.Semi_Finish_Gap);
                    this.doubleFineGap.GetProperties().SetDouble("Value", this.Data.ElectrodeData.Attribute.Fine_Gap);
                }
                else
                {
                    this.doubleRoughGap.GetProperties().SetDouble("Value", defaultElectrodeGapConfig.RoughGap);
                    this.doubleSemiFinishGap.GetProperties().SetDouble("Value", defaultElectrodeGapConfig.SemiFinishGap);
                    this.doubleFineGap.GetProperties().SetDouble("Value", defaultElectrodeGapConfig.FineGap);
                }
                // ClearRanges blanks the range strings. ReadDialogValues then copies everything
                // just shown back into MultiBodyAttribute, so the *_Multi fields hold the seeded
                // values even if the user changes nothing. This branch does not rebuild the range
                // lists or the preview.
                this.ClearRanges();
                this.ReadDialogValues();
            }
            else
            {
                this.LoadMultiBodyValues();
            }
            this.UpdateGapEnable();
            this.UpdateRotateOptions();
        }

        /// <summary>
        /// Empties the three range strings and shows the attribute's coordinate mode. The range
        /// numbers stored in MultiBodyAttribute are left unchanged.
        /// </summary>
        private void ClearRanges()
        {
            this.strRoughRange.GetProperties().SetString("Value", "");
            this.strSemiFinishRange.GetProperties().SetString("Value", "");
            this.strFineRange.GetProperties().SetString("Value", "");
            this.enumCoordMove.GetProperties().SetEnum("Value", (int)this.MultiBodyAttribute.Generate_Coord_Type);
        }

        /// <summary>
        /// Restores every stored multi-body value into its block. Range strings are restored only
        /// for 放电橛, because UpdateRangeLists gives every other type empty range lists.
        /// </summary>
        private void LoadMultiBodyValues()
        {
            this.enumCoordMove.GetProperties().SetEnum("Value", (int)this.MultiBodyAttribute.Generate_Coord_Type);
            this.enumJumpDirection.GetProperties().SetEnum("Value", (int)this.MultiBodyAttribute.Jump_Direction);
            this.toggleRotate180.GetProperties().SetLogical("Value", this.MultiBodyAttribute.Use_Rotate_180);
            this.integerFirstQuantity.GetProperties().SetInteger("Value", this.MultiBodyAttribute.First_Quantity);
            this.integerMakeQuantity.GetProperties().SetInteger("Value", this.MultiBodyAttribute.Make_Quantity);
            this.integerMaxQuantity.GetProperties().SetInteger("Value", this.MultiBodyAttribute.Max_Quantity);
            this.doubleRoughGap.GetProperties().SetDouble("Value", this.MultiBodyAttribute.Rough_Gap_Multi);
            this.doubleSemiFinishGap.GetProperties().SetDouble("Value", this.MultiBodyAttribute.Semi_Finish_Gap_Multi);
            this.doubleFineGap.GetProperties().SetDouble("Value", this.MultiBodyAttribute.Fine_Gap_Multi);
            this.stringRoughness.GetProperties().SetString("WideValue", this.MultiBodyAttribute.Surface_Roughness_Multi);
            this.stringOrbitMode.GetProperties().SetString("WideValue", this.MultiBodyAttribute.Shake_Method_Multi);
            this.stringShapeCategory.GetProperties().SetString("WideValue", this.MultiBodyAttribute.Electrode_Shape_Multi);
            this.stringProcessingMethod.GetProperties().SetString("WideValue", this.MultiBodyAttribute.Processing_Method_Multi);
            this.doubleEDMHeight.GetProperties().SetDouble("Value", this.MultiBodyAttribute.EDM_Remaining_Height_Multi);
            this.doubleDimension.GetProperties().SetDouble("Value", this.MultiBodyAttribute.Processing_Area_Multi);
            if (this.MultiBodyType == MultiBodyTypeEnum.放电橛)
            {
                this.enumGapType.GetProperties().SetEnum("Value", (int)this.MultiBodyAttribute.Multi_Body_Gap_Type);
                this.strRoughRange.GetProperties().SetString("Value", this.MultiBodyAttribute.Rough_Range.ToString());
                this.strSemiFinishRange.GetProperties().SetString("Value", this.MultiBodyAttribute.Semi_finish_Range.ToString());
                this.strFineRange.GetProperties().SetString("Value", this.MultiBodyAttribute.Fine_Range.ToString());
            }
            else
            {
                this.ClearRanges();
            }
            // UpdateRangeLists runs after the stored range strings are shown and may replace them.
            // A stored number that is not in its rebuilt list is reset, and its block is left
            // blank.
            this.UpdateRangeLists();
            this.UpdatePreview();
        }

        /// <summary>
        /// Handles a change to one block. The matching branch copies that block's value into
        /// MultiBodyAttribute or Data and may re-run an enable helper. Afterwards the range lists
        /// and preview are rebuilt for every block except the workpiece-position button. The return
        /// value is always 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == this.enumElectrodeMulti)
                {
                    this.MultiBodyType = (MultiBodyTypeEnum) this.enumElectrodeMulti.GetProperties().GetEnum("Value");
                    this.MultiBodyAttribute.Object_Type = (ObjectTypeEnum) System.Enum.Parse(typeof(ObjectTypeEnum), this.MultiBodyType.ToString());

                    // Switching to 电极 turns each use flag on only when the base electrode has a
                    // positive count for that stage. For example, Rough_Count 2, Semi_Finish_Count
                    // 0 and Fine_Count 1 give rough and fine on and semi-finish off. Other types
                    // keep their flags, and UpdateTypeOptions forces rough and fine on for 放电橛.
                    if (this.MultiBodyType == MultiBodyTypeEnum.电极)
                    {
                        this.MultiBodyAttribute.Use_Rough_Multi = this.Data.ElectrodeData.Attribute.Rough_Count > 0;
                        this.MultiBodyAttribute.Use_Semi_Finish_Multi = this.Data.ElectrodeData.Attribute.Semi_Finish_Count > 0;
                        this.MultiBodyAttribute.Use_Fine_Multi = this.Data.ElectrodeData.Attribute.Fine_Count > 0;
                    }

                    this.UpdateTypeOptions();
                }
                else if (block == this.integerWorkstation)
                {
                    this.MultiBodyAttribute.WorkpiecePosition = this.integerWorkstation.GetProperties().GetInteger("Value");
                }
                else if (block == this.integerXCol)
                {
                    this.MultiBodyAttribute.Matrix_Colunm = this.integerXCol.GetProperties().GetInteger("Value");
                }
                else if (block == this.doubleDXC)
                {
                    this.MultiBodyAttribute.Matrix_DXC = this.doubleDXC.GetProperties().GetDouble("Value");
                }
                else if (block == this.integerYRow)
                {
                    this.MultiBodyAttribute.Matrix_Row = this.integerYRow.GetProperties().GetInteger("Value");
                }
                else if (block == this.doubleDYC)
                {
                    this.MultiBodyAttribute.Matrix_DYC = this.doubleDYC.GetProperties().GetDouble("Value");
                }
                else if (block == this.enumCoordMove)
                {
                    this.MultiBodyAttribute.Generate_Coord_Type = (MultiBodyGenerateCoordEnum)this.enumCoordMove.GetProperties().GetEnum("Value");
                    // A new coordinate mode changes which gap blocks are usable. Through
                    // UpdateRangeLists below, it also decides whether the range count is columns ×
                    // rows or only the count along the jump direction.
                    this.UpdateCoordOptions();
                }
                else if (block == this.toggleRotate180)
                {
                    this.MultiBodyAttribute.Use_Rotate_180 = this.toggleRotate180.GetProperties().GetLogical("Value");
                    // Rotation changes the enabled blocks and, when switched on, forces 指定坐标.
                    // UpdateRangeLists then fixes the matrix at 1 × 1.
                    this.UpdateRotateOptions();
                }
                else if (block == this.toggleInterfere)
                {
                    // These two toggles write to Data, not to MultiBodyAttribute.
                    this.Data.InterfereCheck = this.toggleInterfere.GetProperties().GetLogical("Value");
                }
                else if (block == this.togglePreview)
                {
                    this.Data.Preview = this.togglePreview.GetProperties().GetLogical("Value");
                }
                else if (block == this.integerFirstQuantity)
                {
                    this.MultiBodyAttribute.First_Quantity = this.integerFirstQuantity.GetProperties().GetInteger("Value");
                }
                else if (block == this.integerMakeQuantity)
                {
                    this.MultiBodyAttribute.Make_Quantity = this.integerMakeQuantity.GetProperties().GetInteger("Value");
                }
                else if (block == this.integerMaxQuantity)
                {
                    this.MultiBodyAttribute.Max_Quantity = this.integerMaxQuantity.GetProperties().GetInteger("Value");
                }
                else if (block == this.stringRoughness)
                {
                    this.MultiBodyAttribute.Surface_Roughness_Multi = this.stringRoughness.GetProperties().GetString("WideValue");
                }
                else if (block == this.stringOrbitMode)
                {
                    this.MultiBodyAttribute.Shake_Method_Multi = this.stringOrbitMode.GetProperties().GetString("WideValue");
                }
                else if (block == this.stringProcessingMethod)
                {
                    this.MultiBodyAttribute.Processing_Method_Multi = this.stringProcessingMethod.GetProperties().GetString("WideValue");
                }
                else if (block == this.stringShapeCategory)
                {
                    this.MultiBodyAttribute.Electrode_Shape_Multi = this.stringShapeCategory.GetProperties().GetString("WideValue");
                }
                else if (block == this.doubleEDMHeight)
                {
                    this.MultiBodyAttribute.EDM_Remaining_Height_Multi = this.doubleEDMHeight.GetProperties().GetDouble("Value");
                }
                else if (block == this.doubleDimension)
                {
                    this.MultiBodyAttribute.Processing_Area_Multi = this.doubleDimension.GetProperties().GetDouble("Value");
                }
                else if (block == this.enumGapType)
                {
                    this.MultiBodyAttribute.Multi_Body_Gap_Type = (MultiBodyGapTypeEnum)this.enumGapType.GetProperties().GetEnum("Value");
                    // UpdateGapTypeOptions switches the blocks between the 花样 and 统一火 layouts.
                    this.UpdateGapTypeOptions();
                }
                else if (block == this.buttonAssign)
                {
                    // Opens the modal gap form. The range and preview refresh below runs only
                    // after the form is closed.
                    this.ShowGapForm();
                }
                else if (block == this.useRough)
                {
                    this.MultiBodyAttribute.Use_Rough_Multi = this.useRough.GetProperties().GetLogical("Value");
                    this.UpdateGapEnable();
                }
                else if (block == this.strRoughRange)
                {
                    // An empty rough range string sets Rough_Range to 1, while the semi-finish and
                    // fine branches below set 0 for empty. Text that is not an integer makes
                    // int.Parse throw FormatException; the catch reports it, and the range and
                    // preview refresh for this change is skipped.
                    string text = this.strRoughRange.GetProperties().GetString("Value");
                    if (!string.IsNullOrEmpty(text))
                    {
                        this.MultiBodyAttribute.Rough_Range = int.Parse(text);
                    }
                    else
                    {
                        this.MultiBodyAttribute.Rough_Range = 1;
                    }
                }
                else if (block == this.doubleRoughGap)
                {
                    this.MultiBodyAttribute.Rough_Gap_Multi = this.doubleRoughGap.GetProperties().GetDouble("Value");
                }
                else if (block == this.useSemiFinish)
                {
                    this.MultiBodyAttribute.Use_Semi_Finish_Multi = this.useSemiFinish.GetProperties().GetLogical("Value");
                    this.UpdateGapEnable();
                }
                else if (block == this.strSemiFinishRange)
                {
                    string text = this.strSemiFinishRange.GetProperties().GetString("Value");
                    if (!string.IsNullOrEmpty(text))
                    {
                        this.MultiBodyAttribute.Semi_finish_Range = int.Parse(text);
                    }
                    else
                    {
                        this.MultiBodyAttribute.Semi_finish_Range = 0;
                    }
                }
                else if (block == this.doubleSemiFinishGap)
                {
                    this.MultiBodyAttribute.Semi_Finish_Gap_Multi = this.doubleSemiFinishGap.GetProperties().GetDouble("Value");
                }
                else if (block == this.useFine)
                {
                    this.UpdateGapEnable();
                }
                else if (block == this.strFineRange)
                {
                    string text = this.strFineRange.GetProperties().GetString("Value");
                    if (!string.IsNullOrEmpty(text))
                    {
                        this.MultiBodyAttribute.Fine_Range = int.Parse(text);
                    }
                    else
                    {
                        this.MultiBodyAttribute.Fine_Range = 0;
                    }
                }
                else if (block == this.doubleFineGap)
                {
                    this.MultiBodyAttribute.Fine_Gap_Multi = this.doubleFineGap.GetProperties().GetDouble("Value");
                }
                else if (block == this.enumJumpDirection)
                {
                    this.MultiBodyAttribute.Jump_Direction = (JumpDirectionEnum)this.enumJumpDirection.GetProperties().GetEnum("Value");
                }
                else if (block == this.buttonSetWorkpiecePosition)
                {
                    // Hides the other electrode layers and turns the WCS 180° about Z.
                    // MultiBodyWorkPosition.Main then works on the base body and the multi-body
                    // bodies. The WCS is turned another 180°, 360° in total, which brings it back
                    // to its starting orientation, and the original layers are restored. If Main
                    // throws, the catch shows the error and the second rotation and the layer
                    // restore do not run.
                    this.Data.HideOtherElectrodeLayer(true);
                    this.Data.PartASM.WCS.Rotate(WCS.Axis.ZAxis, 180);

                    MultiBodyWorkPosition.Main(this.Data.ElectrodeData.BodyObject, this.Data.MultiBodyElectrodeBodys);
                    this.Data.PartASM.WCS.Rotate(WCS.Axis.ZAxis, 180);
                    this.Data.OriginalPartState.ToOrigianLayer();
                    // Returns before the range and preview refresh.
                    return 0;
                }
                // Every handled change ends here, so the range lists and the preview reflect the
                // attribute after the edit. A block with no branch above also reaches this
                // refresh.
                this.UpdateRangeLists();
                this.UpdatePreview();
                return 0;
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Sets which groups are usable for the current type. 下料 and 单件放电橛 disable the array, jump,
        /// single-body, preview and process groups and remove the temporary preview blocks. 放电橛
        /// forces rough and fine on and leaves only semi-finish switchable. 电极 enables the same
        /// groups but no stage toggle. Whatever the type, the three toggles then show the
        /// attribute's use flags.
        /// </summary>
        private void UpdateTypeOptions()
        {
            if (this.MultiBodyType == MultiBodyTypeEnum.下料 || this.MultiBodyType == MultiBodyTypeEnum.单件放电橛)
            {
                this.groupArrays.Enable = false;
                this.groupJump.Enable = false;
                this.groupSingleBody.Enable = false;
                this.drawingArea0.Enable = false;
                this.group.Enable = false;
                this.group1.Enable = false;
                this.enumJumpDirection.Enable = false;
                this.MultiPreview.DelTmpEleBlocks();
            }
            else if (this.MultiBodyType == MultiBodyTypeEnum.放电橛)
            {
                // For 放电橛, rough and fine are always used. These flags feed UpdateGapEnable and
                // the loop in UpdateRangeLists.
                this.MultiBodyAttribute.Use_Rough_Multi = true;
                this.MultiBodyAttribute.Use_Fine_Multi = true;
                this.groupArrays.Enable = true;
                this.groupSingleBody.Enable = true;
                this.useRough.Enable = false;
                this.useSemiFinish.Enable = true;
                this.useFine.Enable = false;
                this.drawingArea0.Enable = true;
                this.group.Enable = true;
                this.group1.Enable = true;
                this.enumJumpDirection.Enable = true;
                // The order matters here. UpdateCoordOptions locks the semi-finish and gap-type
                // blocks for 阵列复制. UpdateGapTypeOptions then applies the gap layout on top of
                // that.
                this.UpdateCoordOptions();
                this.UpdateGapTypeOptions();
            }
            else if (this.MultiBodyType == MultiBodyTypeEnum.电极)
            {
                this.groupArrays.Enable = true;
                this.groupSingleBody.Enable = true;
                this.useRough.Enable = false;
                this.useSemiFinish.Enable = false;
                this.useFine.Enable = false;
                this.drawingArea0.Enable = true;
                this.group.Enable = true;
                this.group1.Enable = true;
                this.enumJumpDirection.Enable = true;
                this.UpdateCoordOptions();
            }
            this.useRough.GetProperties().SetLogical("Value", this.MultiBodyAttribute.Use_Rough_Multi);
            this.useFine.GetProperties().SetLogical("Value", this.MultiBodyAttribute.Use_Fine_Multi);
            this.useSemiFinish.GetProperties().SetLogical("Value", this.MultiBodyAttribute.Use_Semi_Finish_Multi);
        }

        /// <summary>
        ///  位置1选项
        /// </summary>
        private void UpdateCoordOptions()
        {
            // 阵列复制 enables the jump group and locks the assign button, the semi-finish blocks and
            // the gap type. Any other mode disables the jump group, offers the gap type only for
            // 放电橛 and enables assign. It then lets UpdateGapTypeOptions narrow the choices, which
            // turns assign off again for 花样.
            if (this.MultiBodyAttribute.Generate_Coord_Type == MultiBodyGenerateCoordEnum.阵列复制)
            {
                this.groupJump.Enable = true;
                this.buttonAssign.Enable = false;
                this.strSemiFinishRange.Enable = false;
                this.useSemiFinish.Enable = false;
                this.doubleSemiFinishGap.Enable = false;
                this.enumGapType.Enable = false;
                this.buttonAssign.Enable = false;
            }
            else
            {
                this.groupJump.Enable = false;
                this.enumGapType.Enable = this.MultiBodyType == MultiBodyTypeEnum.放电橛;
                this.buttonAssign.Enable = true;
                this.UpdateGapTypeOptions();
            }
        }
        /// <summary>
        /// 火隙选项
        /// </summary>
        private void UpdateGapTypeOptions()
        {
            // 花样 turns assign off, turns the rough and fine ranges on, and allows the semi-finish
            // toggle only for 放电橛. UpdateGapEnable then re-applies the use flags, which decide the
            // final state of the range and gap blocks. 统一火 locks all range strings and the
            // semi-finish toggle, turns assign on and keeps the semi-finish gap editable. Any
            // other gap type changes nothing here.
            if (this.MultiBodyAttribute.Multi_Body_Gap_Type == MultiBodyGapTypeEnum.花样)
            {
                this.buttonAssign.Enable = false;
                this.strFineRange.Enable = true;
                this.strRoughRange.Enable = true;
                this.useSemiFinish.Enable = this.MultiBodyType == MultiBodyTypeEnum.放电橛;
                this.UpdateGapEnable();
            }
            else if (this.MultiBodyAttribute.Multi_Body_Gap_Type == MultiBodyGapTypeEnum.统一火)
            {
                this.buttonAssign.Enable = true;
                this.strFineRange.Enable = false;
                this.strSemiFinishRange.Enable = false;
                this.strRoughRange.Enable = false;
                this.useSemiFinish.Enable = false;
                this.doubleSemiFinishGap.Enable = true;
            }
        }

        /// <summary>
        /// 粗规修精 选项
        /// </summary>
        private void UpdateGapEnable()
        {
            // Each stage's range string and gap value are usable exactly when that stage's use
            // flag is set. The stage toggles themselves are set by the type, coordinate and gap
            // helpers.
            this.strRoughRange.Enable = this.MultiBodyAttribute.Use_Rough_Multi;
            this.doubleRoughGap.Enable = this.MultiBodyAttribute.Use_Rough_Multi;
            this.strSemiFinishRange.Enable = this.MultiBodyAttribute.Use_Semi_Finish_Multi;
            this.doubleSemiFinishGap.Enable = this.MultiBodyAttribute.Use_Semi_Finish_Multi;
            this.strFineRange.Enable = this.MultiBodyAttribute.Use_Fine_Multi;
            this.doubleFineGap.Enable = this.MultiBodyAttribute.Use_Fine_Multi;
        }

        private void UpdateRotateOptions()
        {
            // With rotation on, the matrix size, spacing, gap type, coordinate mode and jump
            // direction are locked, and the mode is forced to 指定坐标 and shown. UpdateCoordOptions
            // then runs for that mode, which sets enumGapType.Enable again for 放电橛 and enables
            // assign.
            if (this.MultiBodyAttribute.Use_Rotate_180)
            {
                this.doubleDXC.Enable = false;
                this.doubleDYC.Enable = false;
                this.integerXCol.Enable = false;
                this.integerYRow.Enable = false;
                this.useSemiFinish.Enable = false;
                this.enumGapType.Enable = false;
                this.enumCoordMove.Enable = false;
                this.enumJumpDirection.Enable = false;

                // The attribute is set before the block because UpdateCoordOptions reads the
                // attribute, not the block.
                this.MultiBodyAttribute.Generate_Coord_Type = MultiBodyGenerateCoordEnum.指定坐标;
                this.enumCoordMove.GetProperties().SetEnum("Value", (int)this.MultiBodyAttribute.Generate_Coord_Type);
                this.UpdateCoordOptions();
            }
            else
            {
                this.doubleDXC.Enable = true;
                this.doubleDYC.Enable = true;
                this.integerXCol.Enable = true;
                this.integerYRow.Enable = true;
                // Clearing rotation re-enables semi-finish and the gap type only where the type,
                // array copy and 统一火 allow them. It does not call UpdateTypeOptions or
                // UpdateGapTypeOptions again.
                this.useSemiFinish.Enable = this.MultiBodyType == MultiBodyTypeEnum.放电橛 && this.MultiBodyAttribute.Generate_Coord_Type != MultiBodyGenerateCoordEnum.阵列复制 && this.MultiBodyAttribute.Multi_Body_Gap_Type != MultiBodyGapTypeEnum.统一火;
                this.enumGapType.Enable = this.MultiBodyType == MultiBodyTypeEnum.放电橛 && this.MultiBodyAttribute.Generate_Coord_Type != MultiBodyGenerateCoordEnum.阵列复制;
                this.enumCoordMove.Enable = true;
                this.enumJumpDirection.Enable = true;
            }
        }

        /// <summary>
        /// Rebuilds the three range drop-downs from the matrix size and writes back Fine_Range,
        /// Semi_finish_Range, Rough_Range and Jump_Direction. The counts are read from the blocks,
        /// but the spacing tested against zero is the attribute's Matrix_DXC and Matrix_DYC.
        /// </summary>
        private void UpdateRangeLists()
        {
            // With rotation, the counts are fixed at 1 × 1. For 放电橛 the fine list is then just
            // "1", the rough list is empty, and Rough_Range falls back to 1.
            if (this.MultiBodyAttribute.Use_Rotate_180)
            {
                this.MultiBodyAttribute.Matrix_Colunm = 1;
                this.MultiBodyAttribute.Matrix_Row = 1;
            }
            else
            {
                this.MultiBodyAttribute.Matrix_Colunm = this.integerXCol.GetProperties().GetInteger("Value");
                this.MultiBodyAttribute.Matrix_Row = this.integerYRow.GetProperties().GetInteger("Value");
                // Zero spacing collapses that direction to one body. For example, 4 columns with
                // Matrix_DXC 0 count as 1 column.
                if (this.MultiBodyAttribute.Matrix_DXC == 0.0)
                {
                    this.MultiBodyAttribute.Matrix_Colunm = 1;
                }
                if (this.MultiBodyAttribute.Matrix_DYC == 0.0)
                {
                    this.MultiBodyAttribute.Matrix_Row = 1;
                }
                // With 1 column the jump direction is forced to 列方向; otherwise, with 1 row it is
                // forced to 行方向. With at least 2 in both directions, the stored direction is kept.
                // The result is written back to the block.
                if (this.MultiBodyAttribute.Matrix_Colunm < 2)
                {
                    this.MultiBodyAttribute.Jump_Direction = JumpDirectionEnum.列方向;
                }
                else if (this.MultiBodyAttribute.Matrix_Row < 2)
                {
                    this.MultiBodyAttribute.Jump_Direction = JumpDirectionEnum.行方向;
                }
                this.enumJumpDirection.GetProperties().SetEnum("Value", (int)this.MultiBodyAttribute.Jump_Direction);
            }
            // Every type other than 放电橛 gets one empty choice in each range list and blank values.
            // The range numbers in the attribute are left as they are.
            if (this.MultiBodyType != MultiBodyTypeEnum.放电橛)
            {
                this.strFineRange.GetProperties().SetStrings("ListItems", new string[]
                {
                    ""
                });
                this.strSemiFinishRange.GetProperties().SetStrings("ListItems", new string[]
                {
                    ""
                });
                this.strRoughRange.GetProperties().SetStrings("ListItems", new string[]
                {
                    ""
                });

                this.strFineRange.GetProperties().SetString("Value", "");
                this.strRoughRange.GetProperties().SetString("Value", "");
                this.strSemiFinishRange.GetProperties().SetString("Value", "");
                return;
            }
            // num is the count offered to the fine stage: columns × rows, for example 3 × 2 = 6.
            // For 阵列复制 it is only the count along the jump direction. For example, 3 columns with
            // 行方向 give 3; any other direction takes the row count.
            int num = this.MultiBodyAttribute.Matrix_Colunm * this.MultiBodyAttribute.Matrix_Row;
            if (this.MultiBodyAttribute.Generate_Coord_Type == MultiBodyGenerateCoordEnum.阵列复制)
            {
                if (this.MultiBodyAttribute.Jump_Direction == JumpDirectionEnum.行方向)
                {
                    num = this.MultiBodyAttribute.Matrix_Colunm;
                }
                else
                {
                    num = this.MultiBodyAttribute.Matrix_Row;
                }
            }
            // list holds the rough choices, list2 the semi-finish choices starting with an empty
            // entry, and list3 the fine choices, which hold num alone.
            List<string> list = new List<string>();
            List<string> list2 = new List<string>();
            List<string> list3 = new List<string>();

            list2.Add("");
            list3.Add(num.ToString());

            this.strFineRange.GetProperties().SetString("Value", "");
            this.strFineRange.GetProperties().SetStrings("ListItems", list3.ToArray());
            // Fine_Range is set to num, so only counts below num are candidates for the other two
            // stages.
            this.MultiBodyAttribute.Fine_Range = num;
            // Counts run downward from num. Without semi-finish, each count below Fine_Range
            // becomes a rough choice. For num 6 the rough list is 5, 4, 3, 2, 1, and a Rough_Range
            // of 0 takes 5.
            for (int i = num; i >= 1; i--)
            {
                if (!list3.Contains(i.ToString()) && !list2.Contains(i.ToString()))
                {
                    // With semi-finish, counts above Rough_Range become semi-finish choices and
                    // counts below Semi_finish_Range become rough choices, so the two lists can
                    // overlap. For num 6, Rough_Range 2 and Semi_finish_Range 0, the semi list is
                    // the empty entry then 5, 4, 3 with Semi_finish_Range set to 5, and the rough
                    // list is 4, 3, 2, 1.
                    if (this.MultiBodyAttribute.Use_Semi_Finish_Multi)
                    {
                        // A Rough_Range of num - 1 is reset to 0 and refilled by the first rough
                        // choice below. For num 6, Rough_Range 5 and Semi_finish_Range 0, the semi
                        // choices become 5 and 4, Semi_finish_Range becomes 5, and Rough_Range
                        // becomes 4 with rough choices 4, 3, 2, 1.
                        if (this.MultiBodyAttribute.Rough_Range == num - 1)
                        {
                            this.MultiBodyAttribute.Rough_Range = 0;
                        }
                        if (i > this.MultiBodyAttribute.Rough_Range)
                        {
                            list2.Add(i.ToString());

                            if (this.MultiBodyAttribute.Semi_finish_Range == 0)
                            {
                                this.MultiBodyAttribute.Semi_finish_Range = i;
                            }
                        }
                    }
                    bool flag = this.MultiBodyAttribute.Use_Semi_Finish_Multi && i < this.MultiBodyAttribute.Semi_finish_Range && this.MultiBodyAttribute.Semi_finish_Range > 0;
                    bool flag2 = !this.MultiBodyAttribute.Use_Semi_Finish_Multi && i < this.MultiBodyAttribute.Fine_Range && this.MultiBodyAttribute.Fine_Range > 0;
                    if (flag || flag2)
                    {
                        list.Add(i.ToString());

                        if (this.MultiBodyAttribute.Rough_Range == 0)
                        {
                            this.MultiBodyAttribute.Rough_Range = i;
                        }
                    }
                }
            }

            // The values are blanked before the lists are replaced. Each stored number is then
            // shown only if it is in its new list. Otherwise Fine_Range returns to num,
            // Semi_finish_Range to 0 and Rough_Range to 1, and the block stays blank.
            this.strRoughRange.GetProperties().SetString("Value", "");
            this.strSemiFinishRange.GetProperties().SetString("Value", "");
            this.strSemiFinishRange.GetProperties().SetStrings("ListItems", list2.ToArray());
            this.strRoughRange.GetProperties().SetStrings("ListItems", list.ToArray());
            if (list3.Contains(this.MultiBodyAttribute.Fine_Range.ToString()))
            {
                this.strFineRange.GetProperties().SetString("Value", this.MultiBodyAttribute.Fine_Range.ToString());
            }
            else
            {
                this.MultiBodyAttribute.Fine_Range = num;
            }

            if (list2.Contains(this.MultiBodyAttribute.Semi_finish_Range.ToString()))
            {
                this.strSemiFinishRange.GetProperties().SetString("Value", this.MultiBodyAttribute.Semi_finish_Range.ToString());
            }
            else
            {
                this.MultiBodyAttribute.Semi_finish_Range = 0;
            }
            if (list.Contains(this.MultiBodyAttribute.Rough_Range.ToString()))
            {
                this.strRoughRange.GetProperties().SetString("Value", this.MultiBodyAttribute.Rough_Range.ToString());
            }
            else
            {
                this.MultiBodyAttribute.Rough_Range = 1;
            }
        }

        /// <summary>
        /// 下料 and 单件放电橛 get no preview: the image is cleared and the temporary blocks are removed.
        /// Every other type regenerates the bitmap through Data.CreateBmp, shows the file at
        /// Data.BmpPath and redraws the preview geometry with MultiPreview.ToPreview.
        /// </summary>
        private void UpdatePreview()
        {
            if (this.MultiBodyType == MultiBodyTypeEnum.下料 || this.MultiBodyType == MultiBodyTypeEnum.单件放电橛)
            {
                this.drawingArea0.GetProperties().SetFile("Image", "");
                this.MultiPreview.DelTmpEleBlocks();
            }
            else
            {
                this.Data.CreateBmp();
                this.drawingArea0.GetProperties().SetFile("Image", this.Data.BmpPath);
                this.MultiPreview.ToPreview();
            }
        }
        /// <summary>
        /// Hides the drawing area while the modal WinForms gap form is open and hands the form the
        /// same Data object. The area is shown again when ShowDialog returns.
        /// </summary>
        private void ShowGapForm()
        {
            this.drawingArea0.Show = false;
            Form form = new MultiBodyElectrodeGapFrm();
            ((MultiBodyElectrodeGapFrm)form).Data = this.Data;
            form.ShowDialog();
            this.drawingArea0.Show = true;
        }

        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;

        /// <summary>
        /// The selected index of this block is cast directly to MultiBodyTypeEnum.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumElectrodeMulti;

        private NXOpen.BlockStyler.IntegerBlock integerWorkstation;

        private NXOpen.BlockStyler.Group groupArrays;

        private NXOpen.BlockStyler.Table table;

        private NXOpen.BlockStyler.Label label02;

        private NXOpen.BlockStyler.IntegerBlock integerXCol;

        private NXOpen.BlockStyler.Label label0;

        private NXOpen.BlockStyler.DoubleBlock doubleDXC;

        private NXOpen.BlockStyler.Label label04;

        private NXOpen.BlockStyler.IntegerBlock integerYRow;

        private NXOpen.BlockStyler.Label label03;

        private NXOpen.BlockStyler.DoubleBlock doubleDYC;

        private NXOpen.BlockStyler.Enumeration enumCoordMove;

        private NXOpen.BlockStyler.Table tableBool;

        /// <summary>
        /// When checked, UpdateRotateOptions locks the matrix blocks and UpdateRangeLists treats
        /// the layout as 1 × 1.
        /// </summary>
        private NXOpen.BlockStyler.Toggle toggleRotate180;

        private NXOpen.BlockStyler.Toggle toggleInterfere;

        private NXOpen.BlockStyler.Toggle togglePreview;

        private NXOpen.BlockStyler.Group groupJump;

        private NXOpen.BlockStyler.IntegerBlock integerFirstQuantity;

        private NXOpen.BlockStyler.IntegerBlock integerMakeQuantity;

        private NXOpen.BlockStyler.IntegerBlock integerMaxQuantity;

        private NXOpen.BlockStyler.Group group;

        private NXOpen.BlockStyler.StringBlock stringRoughness;

        private NXOpen.BlockStyler.StringBlock stringOrbitMode;

        private NXOpen.BlockStyler.StringBlock stringProcessingMethod;

        private NXOpen.BlockStyler.StringBlock stringShapeCategory;

        private NXOpen.BlockStyler.DoubleBlock doubleEDMHeight;

        private NXOpen.BlockStyler.DoubleBlock doubleDimension;

        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;

        private NXOpen.BlockStyler.Group groupSingleBody;

        private NXOpen.BlockStyler.Enumeration enumGapType;

        /// <summary>
        /// Opens the gap form. Its enabled state depends on both the coordinate mode and the gap
        /// type.
        /// </summary>
        private NXOpen.BlockStyler.Button buttonAssign;

        private NXOpen.BlockStyler.Table tableEle;

        private NXOpen.BlockStyler.Label label01;

        private NXOpen.BlockStyler.Label label21;

        private NXOpen.BlockStyler.Toggle useRough;

        /// <summary>
        /// The range string blocks hold integers as text. UpdateRangeLists rebuilds their drop-down
        /// choices after every handled change.
        /// </summary>
        private NXOpen.BlockStyler.StringBlock strRoughRange;

        private NXOpen.BlockStyler.DoubleBlock doubleRoughGap;

        private NXOpen.BlockStyler.Toggle useSemiFinish;

        private NXOpen.BlockStyler.StringBlock strSemiFinishRange;

        private NXOpen.BlockStyler.DoubleBlock doubleSemiFinishGap;

        private NXOpen.BlockStyler.Toggle useFine;

        private NXOpen.BlockStyler.StringBlock strFineRange;

        private NXOpen.BlockStyler.DoubleBlock doubleFineGap;

        private NXOpen.BlockStyler.Group group1;

        private NXOpen.BlockStyler.Enumeration enumJumpDirection;

        /// <summary>
        /// Runs the WCS rotation and workpiece-position sequence in update_cb, which skips the
        /// range and preview refresh.
        /// </summary>
        private NXOpen.BlockStyler.Button buttonSetWorkpiecePosition;

        /// <summary>
        /// Shows the bitmap at Data.BmpPath; it is hidden while the gap form is open.
        /// </summary>
        private NXOpen.BlockStyler.DrawingArea drawingArea0;
    }
}
