/*
 * Drives a Block Styler dialog that edits a shared RibStrengthenSideData and keeps a live preview
 * in step with it. initialize_cb binds the block fields. dialogShown_cb loads the starting values
 * and applies the shape and size mode before creating the RibBaseDwgHelper and its first box. Each
 * later field change updates Data, then rebuilds the box and the offset-face preview. Rectangles
 * can grow by one amount on both sizes, by typed length and width, or by separate left, right,
 * bottom and top offsets; circles show a diameter from the rib box diagonal. Apply unites the
 * preview solid with the selected body.
 */
using PelvaLio;
using ValvaNia.Base;
using ValvaNia.ET.RibStrengthenSide;
using NXOpen;
using NXOpen.BlockStyler;
using Group = NXOpen.BlockStyler.Group;
using NXOpen.UF;
using System;
using System.Resources;

namespace ValvaNia.ET.RibStrengthenTop
{
    public class RibStrengthenTopDialog : DialogBase
    {
        /// <summary>
        /// Created in dialogShown_cb; update_cb and apply_cb use it, so they rely on the dialog
        /// having been shown first.
        /// </summary>
        public RibBaseDwgHelper DwgBase { get; set; }
        public override int apply_cb()
        {
            // Unites whatever solid the last CreateBox left in the helper.
            DwgBase.CreateElectrodeBlock();

            return 0;
        }

        public override void dialogShown_cb()
        {
            try
            {
                // LoadData must come before SwitchingEnum, which builds Length and Width from the
                // OriginalLength and OriginalWidth that LoadData records.
                LoadData();
                SwitchingEnum();

                // The helper gets this same Data object, so later edits here reach its CreateBox
                // without re-creating it.
                DwgBase = new RibBaseDwgHelper(Data);
                DwgBase.CreateBox();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        void SwitchingEnum()
        {
            //1.shape
            Data.CreateType = (RibStrengthenSideData.CreateTypeEnum)enum0.GetProperties().GetEnum("Value");
            bool is_circular = Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Circular;

            if (Data.CreateType == RibStrengthenSideData.CreateTypeEnum.Rectangle)
            {
                baW.Show = true;
                doubleRadius.Show = true;
                toggleRadius.Show = true;
                baL.GetProperties().SetDouble("Value", Data.Length);
            }
            else
            {
                //计算对角线长度
                double boxLength = Data.RibBox.WcsLength;
                double boxWidth = Data.RibBox.WcsWidth;
                // Diameter is the rectangle's diagonal, so the circle passes through the box
                // corners: a 40 by 30 box gives sqrt(20*20 + 15*15) * 2 = 50.
                double diam = Math.Sqrt(boxLength / 2 * boxLength / 2 + boxWidth / 2 * boxWidth / 2) * 2;

                Data.Diam = diam;

                baW.Show = false;
                doubleRadius.Show = false;
                toggleRadius.Show = false;
                baL.GetProperties().SetDouble("Value", Data.Diam);
                // A circle only uses the all-sides mode, so the mode is forced and the mode field
                // is reset.
                Data.SelectType = RibStrengthenSideData.SelectTypeEnum.AllOffset;
                enum01.GetProperties().SetEnum("Value", 0);
            }

            // A circular shape hides every size field except baAll and returns before the
            // select-type part, so Length and Width are not recomputed for it.
            if (is_circular)
            {
                baAll.Show = true;
                baL.Show = false;
                baW.Show = false;
                baLAdd.Show = false;
                baLminus.Show = false;
                baWAdd.Show = false;
                baWminus.Show = false;
                return;
            }


            //2.select type
            Data.SelectType = (RibStrengthenSideData.SelectTypeEnum)enum01.GetProperties().GetEnum("Value");

            if (Data.SelectType == RibStrengthenSideData.SelectTypeEnum.AllOffset)
            {
                // The offset is added once to each size, not per side: an original 40 by 30 with 4
                // gives 44 by 34.
                Data.Length = Data.OriginalLength + Data.AllOffsetValue;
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
            else if (Data.SelectType == RibStrengthenSideData.SelectTypeEnum.BilateralOffset)
            {
                // Length and width are typed directly; the stored values stay as they are.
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
                // Entering this mode clears all four offsets and their fields, so the box starts
                // at the original size and one-sided edits begin from zero.
                Data.LeftOffset = 0;
                Data.RightOffset = 0;
                Data.TopOffset = 0;
                Data.BottomOffset = 0;

                baLAdd.GetProperties().SetDouble("Value", 0);
                baLminus.GetProperties().SetDouble("Value", 0);
                baWAdd.GetProperties().SetDouble("Value", 0);
                baWminus.GetProperties().SetDouble("Value", 0);

                Data.Length = Data.OriginalLength + Data.LeftOffset + Data.RightOffset;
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

        void LoadData()
        {
            // The mode starts from the static LastSelectType, which update_cb stores, so a new
            // opening resumes the last mode used.
            enum01.GetProperties().SetEnum("Value", (int)RibStrengthenSideData.LastSelectType);
            Data.SelectType = RibStrengthenSideData.LastSelectType;

            //2.用户输入值后再存储
            Data.OriginalLength = Data.Length;
            Data.OriginalWidth = Data.Width;

            baL.GetProperties().SetDouble("Value", Data.Length);
            baW.GetProperties().SetDouble("Value", Data.Width);

            baLAdd.GetProperties().SetDouble("Value", 0);
            baLminus.GetProperties().SetDouble("Value", 0);
            baWAdd.GetProperties().SetDouble("Value", 0);
            baWminus.GetProperties().SetDouble("Value", 0);

            // Fixed rectangle edges for one-sided offsets: centre X 10 with original length 40
            // gives left -10 and right 30.
            Data.OriginalLeftX = Data.TopCenPoint.X - Data.OriginalLength / 2;
            Data.OriginalRightX = Data.TopCenPoint.X + Data.OriginalLength / 2;
            Data.OriginalBottomY = Data.TopCenPoint.Y - Data.OriginalWidth / 2;
            Data.OriginalTopY = Data.TopCenPoint.Y + Data.OriginalWidth / 2;

            Data.LeftOffset = 0;
            Data.RightOffset = 0;
            Data.BottomOffset = 0;
            Data.TopOffset = 0;

            //Axis Coordinatess
            doubleMaxZ.GetProperties().SetDouble("Value", Data.TopCenPoint.Z);

            //3.height
            double height = baH.GetProperties().GetDouble("Value");
            // A height field below 2 is treated as unset and shows Data.Height; otherwise the
            // field's value overrides Data.Height.
            if (height < 2)
            {
                baH.GetProperties().SetDouble("Value", Data.Height);
            }
            else
            {
                Data.Height = baH.GetProperties().GetDouble("Value");
            }

            //4.radius     
            Data.IsRadius = toggleRadius.GetProperties().GetLogical("Value");
            double radius = doubleRadius.GetProperties().GetDouble("Value");
            // Same rule for the radius: below 0.1 the field takes Data.Radius, otherwise Data
            // takes the field's value.
            if (radius < 0.1)
            {
                doubleRadius.GetProperties().SetDouble("Value", Data.Radius);
            }
            else
            {
                Data.Radius = radius;
            }
        }

        /// <summary>
        /// Each branch only updates Data; the box and preview are rebuilt once at the end for any
        /// block change.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                //1.shape
                if (block == enum0)
                {
                    SwitchingEnum();
                }
                //2.select type
                else if (block == enum01)
                {
                    Data.SelectType = (RibStrengthenSideData.SelectTypeEnum)enum01.GetProperties().GetEnum("Value");
                    // Stored statically so the next dialog opening starts in this mode.
                    RibStrengthenSideData.LastSelectType = Data.SelectType;
                    SwitchingEnum();
                }
                else if (block == baAll)
                {
                    // Same all-sides rule as in SwitchingEnum, and the hidden length and width
                    // fields are kept in step.
                    double length = baAll.GetProperties().GetDouble("Value");
                    Data.AllOffsetValue = length;
                    Data.Length = Data.OriginalLength + length;
                    Data.Width = Data.OriginalWidth + length;

                    baL.GetProperties().SetDouble("Value", Data.Length);
                    baW.GetProperties().SetDouble("Value", Data.Width);
                }
                else if (block == baL)
                {
                    Data.Length = baL.GetProperties().GetDouble("Value");
                }
                else if (block == baW)
                {
                    Data.Width = baW.GetProperties().GetDouble("Value");
                }
                else if (block == baLAdd)
                {
                    double dis = baLAdd.GetProperties().GetDouble("Value");
                    // The plus field widens to the right and the minus field to the left: original
                    // 40, minus 2 and plus 3 give a length of 45.
                    Data.RightOffset = dis;
                    Data.Length = Data.OriginalLength + Data.LeftOffset + Data.RightOffset;
                }
                else if (block == baLminus)
                {
                    double dis = baLminus.GetProperties().GetDouble("Value");
                    Data.LeftOffset = dis;
                    Data.Length = Data.OriginalLength + Data.LeftOffset + Data.RightOffset;
                }
                else if (block == baWAdd)
                {
                    double dis = baWAdd.GetProperties().GetDouble("Value");
                    // Top and bottom offsets work like the right and left ones but on the width.
                    Data.TopOffset = dis;
                    Data.Width = Data.OriginalWidth + Data.TopOffset + Data.BottomOffset;
                }
                else if (block == baWminus)
                {
                    double dis = baWminus.GetProperties().GetDouble("Value");
                    Data.BottomOffset = dis;
                    Data.Width = Data.OriginalWidth + Data.TopOffset + Data.BottomOffset;
                }
                else if (block == baH)
                {
                    Data.Height = baH.GetProperties().GetDouble("Value");
                }
                else if (block == toggleRadius)
                {
                    Data.IsRadius = toggleRadius.GetProperties().GetLogical("Value");
                }
                else if (block == doubleRadius)
                {
                    Data.Radius = doubleRadius.GetProperties().GetDouble("Value");
                }
                else if (block == doubleMaxZ)
                {
                    double z = doubleMaxZ.GetProperties().GetDouble("Value");

                    // Only the Z of the top centre changes; X and Y keep their loaded values.
                    Data.TopCenPoint = new Point3d(Data.TopCenPoint.X, Data.TopCenPoint.Y, z);
                }

                // CreateBox replaces the solid and PreviewElectrodeBlock replaces the offset face,
                // both from the updated Data.
                DwgBase.CreateBox();
                DwgBase.PreviewElectrodeBlock();

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        public override void initialize_cb()
        {
            try
            {
                // Block IDs must match those in the layout loaded from DlxResource.
                enum0 = (Enumeration)theDialog.TopBlock.FindBlock("enum0");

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

                doubleMaxZ = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleMaxZ");
                // Keeps the top Z field from going below 0.
                doubleMaxZ.GetProperties().SetDouble("MinimumValue", 0);

                baH = (DoubleBlock)theDialog.TopBlock.FindBlock("baH");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }



        /// <summary>
        /// Layout bytes come from an embedded resource; labels come from RibStrengthenTopRes.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.RibStrengthenTopDialog;

        protected override ResourceManager DlxLableResource => RibStrengthenTopRes.ResourceManager;

        #region Block

        private Enumeration enum0;

        private Separator separator0;

        private Enumeration enum01;

        private Group group;

        private DoubleBlock baAll;

        private DoubleBlock baL;

        private DoubleBlock baW;

        private DoubleBlock baLAdd;

        private DoubleBlock baLminus;

        private DoubleBlock baWAdd;

        private DoubleBlock baWminus;

        private Separator separator01;

        private Group group1;

        private Toggle toggleRadius;

        private DoubleBlock doubleRadius;

        private DoubleBlock doubleMaxZ;

        private DoubleBlock baH;

        #endregion

       /// <summary>
       /// This default instance is replaced by Main before Show, so the callbacks see the selected
       /// body's data.
       /// </summary>
       public RibStrengthenSideData Data { get; set; } = new RibStrengthenSideData();

    }
}
