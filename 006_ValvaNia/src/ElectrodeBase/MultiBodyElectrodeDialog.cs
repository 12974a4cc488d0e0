/*
 * Runs an NX Block Styler dialog that builds a multi-body electrode setup from a base electrode.
 * The setup is a single general or alien body, an X/Y array, or a rough-and-fine array whose
 * bodies are split into rough, semi-finish and fine index ranges. initialize_cb binds the blocks
 * and fills the lists from config, and dialogShown_cb takes MultiAttribute from Data and loads the
 * blocks. Each update_cb stores one edit and usually rebuilds the range lists and the preview.
 * apply_cb rereads the blocks and checks the chosen type.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.Upload;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using Group = NXOpen.BlockStyler.Group;
using Label = NXOpen.BlockStyler.Label;
using Button = NXOpen.BlockStyler.Button;

namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// Callers must set Data and MultiPreview before the dialog is shown. dialogShown_cb reads
    /// Data.MultiBodyAttribute at once and has no catch, and SetShowTab and CreatePreview call into
    /// MultiPreview, so a null there throws.
    /// </summary>
    public class MultiBodyElectrodeDialog : DialogBase
    {
        /// <summary>
        /// Every block field is filled in initialize_cb by FindBlock, using an ID equal to the
        /// field's name. A block of a different kind under that ID makes the cast fail, which
        /// initialize_cb reports in an error box.
        /// </summary>
        private ScrolledWindow scrolledWindow;

        private Enumeration enumElectrodeMulti;
        private IntegerBlock integerWorkstation;

        private Group GroupArrys;
        private NXOpen.BlockStyler.Table table;
        private Label label02;
        private IntegerBlock IntegerXCol;
        private Label label0;
        private DoubleBlock DoubleDXC;
        private Label label04;
        private IntegerBlock IntegerYRow;
        private Label label03;
        private DoubleBlock DoubleDYC;
        private NXOpen.BlockStyler.Table table1;
        private Toggle toggleLineHeightZ;
        private Label label031;
        private DoubleBlock DoubleDZC;
        private Enumeration enumCoordMove;
        private NXOpen.BlockStyler.Table tableBool;
        private Toggle toggleRotate180;
        private Toggle toggleInterfere;
        private Toggle togglePreview;

        private Group groupJump;
        private IntegerBlock integerFirstQuantity;
        private IntegerBlock integerMakeQuantity;
        private IntegerBlock integerMaxQuantity;

        private Group group;
        private StringBlock stringRoughness;
        private StringBlock stringOrbitMode;
        private StringBlock stringProcessingMethod;
        private StringBlock stringShapeCategory;
        private DoubleBlock doubleEDMHeight;
        private FaceCollector ElectrodeArea;
        private Button buttonElectrodeArea;
        private DoubleBlock doubleDimension;
        private Toggle toggleSparkGapOffset;
        private ScrolledWindow scrolledWindow1;

        private Group groupSingleBody;
        private Enumeration enumGapType;
        private Button buttonAssign;
        private NXOpen.BlockStyler.Table tableEle;
        private Label label01;
        private Label label21;
        private Toggle useRough;
        private StringBlock strRoughRange;
        private DoubleBlock doubleRoughGap;
        private Toggle useSemiFinish;
        private StringBlock strSemiFinishRange;
        private DoubleBlock doubleSemiFinishGap;
        private Toggle useFine;
        private StringBlock strFineRange;
        private DoubleBlock doubleFineGap;
        private Group group1;
        private Enumeration enumJumpDirection;
        private Button buttonSetWorkpiecPosition;
        private DrawingArea drawingArea0;

        /// <summary>
        /// The dialog layout comes from an embedded resource, and label text comes from
        /// CreateElectrodeBaseRes.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.MultiBodyElectrodeDialog;

        protected override ResourceManager DlxLableResource => CreateElectrodeBaseRes.ResourceManager;

        /// <summary>
        /// Binds each block field by ID, then fills the drop-down lists. Any exception, from a cast
        /// or from InitUiData, is shown in an error box and is not rethrown.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
                enumElectrodeMulti = (Enumeration)theDialog.TopBlock.FindBlock("enumElectrodeMulti");
                integerWorkstation = (IntegerBlock)theDialog.TopBlock.FindBlock("integerWorkstation");
                GroupArrys = (Group)theDialog.TopBlock.FindBlock("GroupArrys");
                table = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table");
                label02 = (Label)theDialog.TopBlock.FindBlock("label02");
                IntegerXCol = (IntegerBlock)theDialog.TopBlock.FindBlock("IntegerXCol");
                label0 = (Label)theDialog.TopBlock.FindBlock("label0");
                DoubleDXC = (DoubleBlock)theDialog.TopBlock.FindBlock("DoubleDXC");
                label04 = (Label)theDialog.TopBlock.FindBlock("label04");
                IntegerYRow = (IntegerBlock)theDialog.TopBlock.FindBlock("IntegerYRow");
                label03 = (Label)theDialog.TopBlock.FindBlock("label03");
                DoubleDYC = (DoubleBlock)theDialog.TopBlock.FindBlock("DoubleDYC");
                table1 = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("table1");
                toggleLineHeightZ = (Toggle)theDialog.TopBlock.FindBlock("toggleLineHeightZ");
                label031 = (Label)theDialog.TopBlock.FindBlock("label031");
                DoubleDZC = (DoubleBlock)theDialog.TopBlock.FindBlock("DoubleDZC");
                enumCoordMove = (Enumeration)theDialog.TopBlock.FindBlock("enumCoordMove");
                tableBool = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("tableBool");
                toggleRotate180 = (Toggle)theDialog.TopBlock.FindBlock("toggleRotate180");
                toggleInterfere = (Toggle)theDialog.TopBlock.FindBlock("toggleInterfere");
                togglePreview = (Toggle)theDialog.TopBlock.FindBlock("togglePreview");
                groupJump = (Group)theDialog.TopBlock.FindBlock("groupJump");
                integerFirstQuantity = (IntegerBlock)theDialog.TopBlock.FindBlock("integerFirstQuantity");
                integerMakeQuantity = (IntegerBlock)theDialog.TopBlock.FindBlock("integerMakeQuantity");
                integerMaxQuantity = (IntegerBlock)theDialog.TopBlock.FindBlock("integerMaxQuantity");
                group = (Group)theDialog.TopBlock.FindBlock("group");
                stringRoughness = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughness");
                stringOrbitMode = (StringBlock)theDialog.TopBlock.FindBlock("stringOrbitMode");
                stringProcessingMethod = (StringBlock)theDialog.TopBlock.FindBlock("stringProcessingMethod");
                stringShapeCategory = (StringBlock)theDialog.TopBlock.FindBlock("stringShapeCategory");
                doubleEDMHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleEDMHeight");
                ElectrodeArea = (FaceCollector)theDialog.TopBlock.FindBlock("ElectrodeArea");
                buttonElectrodeArea = (Button)theDialog.TopBlock.FindBlock("buttonElectrodeArea");
                doubleDimension = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDimension");
                toggleSparkGapOffset = (Toggle)theDialog.TopBlock.FindBlock("toggleSparkGapOffset");
                scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
                groupSingleBody = (Group)theDialog.TopBlock.FindBlock("groupSingleBody");
                enumGapType = (Enumeration)theDialog.TopBlock.FindBlock("enumGapType");
                buttonAssign = (Button)theDialog.TopBlock.FindBlock("buttonAssign");
                tableEle = (NXOpen.BlockStyler.Table)theDialog.TopBlock.FindBlock("tableEle");
                label01 = (Label)theDialog.TopBlock.FindBlock("label01");
                label21 = (Label)theDialog.TopBlock.FindBlock("label21");
                useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
                strRoughRange = (StringBlock)theDialog.TopBlock.FindBlock("strRoughRange");
                doubleRoughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleRoughGap");
                useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                strSemiFinishRange = (StringBlock)theDialog.TopBlock.FindBlock("strSemiFinishRange");
                doubleSemiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleSemiFinishGap");
                useFine = (Toggle)theDialog.TopBlock.FindBlock("useFine");
                strFineRange = (StringBlock)theDialog.TopBlock.FindBlock("strFineRange");
                doubleFineGap = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleFineGap");
                group1 = (Group)theDialog.TopBlock.FindBlock("group1");
                enumJumpDirection = (Enumeration)theDialog.TopBlock.FindBlock("enumJumpDirection");
                buttonSetWorkpiecPosition = (Button)theDialog.TopBlock.FindBlock("buttonSetWorkpiecPosition");
                drawingArea0 = (DrawingArea)theDialog.TopBlock.FindBlock("drawingArea0");

                // InitUiData runs only after every block is bound, because it writes list items
                // into enumElectrodeMulti and the four string blocks. If an earlier lookup throws,
                // the lists stay unfilled.
                InitUiData();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Fills the type enumeration from MultiBodyTypeEnum display names, and fills the orbit,
        /// processing, shape and roughness lists from the config strings.
        /// </summary>
        private void InitUiData()
        {
            ElectrodeBaseConfig ElectrodeBase = ConfigData.Config.DefaultElectrodeBaseConfig;

            List<string> arraylist = new List<string>();
            List<string> typeNames = new List<string>();

            //电极类型赋值
            Type type1 = typeof(MultiBodyTypeEnum);
            // Enum.GetValues returns the members in ascending value order, and each member's
            // position in this list is the index GetEnum later returns. The casts to
            // MultiBodyTypeEnum elsewhere hold only while each member's value equals its position.
            foreach (var value in Enum.GetValues(type1))
            {
                string dispName = PubClass.GetItemDispName(type1.GetField(value.ToString()));
                typeNames.Add(dispName);
            }
            enumElectrodeMulti.GetProperties().SetEnumMembers("Value", typeNames.ToArray());

            arraylist.Clear();
            // Splitting on both ';' and ',' with RemoveEmptyEntries drops blank pieces, and the
            // Contains check keeps only the first of any duplicate, so "A;B,A;;" gives A, B.
            // Pieces are not trimmed, so "A; A" gives "A" and " A" as two items.
            foreach (var orbitTemp in ElectrodeBase.OrbitModeBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrEmpty(orbitTemp) || arraylist.Contains(orbitTemp))
                {
                    continue;
                }
                else
                {
                    arraylist.Add(orbitTemp);
                }

            }
            // ToArray copies the items out, so clearing and reusing arraylist for the next list
            // leaves this block's items intact.
            stringOrbitMode.GetProperties().SetStrings("ListItems", arraylist.ToArray());

            arraylist.Clear();
            // A null config string makes Split throw. initialize_cb catches it, and every list
            // after the failing one stays empty.
            foreach (var processingTemp in ElectrodeBase.ProcessingMethodBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrEmpty(processingTemp) || arraylist.Contains(processingTemp))
                {
                    continue;
                }
                else
                {
                    arraylist.Add(processingTemp);
                }
            }
            stringProcessingMethod.GetProperties().SetStrings("ListItems", arraylist.ToArray());

            arraylist.Clear();
            foreach (var ShapeCategoryTemp in ElectrodeBase.ShapeCategoryBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrEmpty(ShapeCategoryTemp) || arraylist.Contains(ShapeCategoryTemp))
                {
                    continue;
                }
                else
                {
                    arraylist.Add(ShapeCategoryTemp);
                }
            }
            stringShapeCategory.GetProperties().SetStrings("ListItems", arraylist.ToArray());

            arraylist.Clear();
            foreach (var RoughnessTemp in ElectrodeBase.RoughnesBase.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (string.IsNullOrEmpty(RoughnessTemp) || arraylist.Contains(RoughnessTemp))
                {
                    continue;
                }
                else
                {
                    arraylist.Add(RoughnessTemp);
                }
            }
            stringRoughness.GetProperties().SetStrings("ListItems", arraylist.ToArray());

        }

        /// <summary>
        /// Data carries the base electrode, the multi-body attributes, the generated bodies and
        /// flags such as Preview and InterfereCheck. The dialog writes into it but does not create
        /// it.
        /// </summary>
        public MultiBodyElectrodeData Data { get; set; }

        /// <summary>
        /// Bound from Data.MultiBodyAttribute in dialogShown_cb. ReadData and every update_cb
        /// branch write into it, and CalcNumRange also rewrites the counts, the jump direction and
        /// the ranges.
        /// </summary>
        private MultiBodyElectrodeAttribute MultiAttribute { get; set; }

        /// <summary>
        /// Supplies the temporary preview bodies. ToPreview draws them, DelTmpEleBlocks removes
        /// them, and their tags are kept out of the discharge-area calculation.
        /// </summary>
        public MultiBodyElectrodePreview MultiPreview { get; set; }

        /// <summary>
        /// Mirrored into MultiAttribute.Object_Type by name through Enum.Parse. Each
        /// MultiBodyTypeEnum member therefore needs an ObjectTypeEnum member with the same name, or
        /// Parse throws ArgumentException.
        /// </summary>
        private MultiBodyTypeEnum MultiBodyType { get; set; }

        public override int apply_cb()
        {
            // ReadData first copies the blocks into MultiAttribute, so the checks below see the
            // on-screen values. It stores the raw column and row counts without the 1 x 1 collapse
            // that CalcNumRange applies, and it leaves the range values and the jump direction
            // alone.
            ReadData();
            if (MultiBodyType == MultiBodyTypeEnum.RoughAndFineElectrode)
            {
                // A null EleRec counts as having neither pole type. RoughAndFineElectrode needs at least one "R"
                // and one "F" record.
                bool hasRough = Data.EleRec != null && Data.EleRec.Any(e => e.PoleType == "R");
                bool hasFinish = Data.EleRec != null && Data.EleRec.Any(e => e.PoleType == "F");
                if (!hasRough || !hasFinish)
                {
                    theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Warning, CreateElectrodeBaseRes.RoughAndFineElectrodeNeedBoth);
                    return 1;
                }
            }
            else if (MultiBodyType == MultiBodyTypeEnum.MultiBodiesElectrode)
            {
                // MultiBodiesElectrode needs spacing on at least one axis. With both at 0, CalcNumRange would
                // collapse the array to 1 x 1.
                if (MultiAttribute.Matrix_DXC == 0 && MultiAttribute.Matrix_DYC == 0)
                {
                    theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Warning, CreateElectrodeBaseRes.MultiBodyElectrodeSpacingRequired);
                    return 1;
                }
            }
            // GeneralElectrode and AlienElectrode have no check and always reach this return of 0.
            return 0;
        }

        private void ReadData()
        {
            // The enumeration index is cast straight to MultiBodyTypeEnum, which relies on the
            // member order set in InitUiData.
            MultiBodyType = (MultiBodyTypeEnum)enumElectrodeMulti.GetProperties().GetEnum("Value");
            MultiAttribute.Object_Type = (ObjectTypeEnum)Enum.Parse(typeof(ObjectTypeEnum), MultiBodyType.ToString());
            MultiAttribute.Matrix_Colunm = IntegerXCol.GetProperties().GetInteger("Value");
            MultiAttribute.Matrix_DXC = DoubleDXC.GetProperties().GetDouble("Value");
            MultiAttribute.Matrix_Row = IntegerYRow.GetProperties().GetInteger("Value");
            MultiAttribute.Matrix_DYC = DoubleDYC.GetProperties().GetDouble("Value");
            MultiAttribute.Matrix_DZC = DoubleDZC.GetProperties().GetDouble("Value");
            MultiAttribute.Generate_Coord_Type = (MultiBodyGenerateCoordEnum)enumCoordMove.GetProperties().GetEnum("Value");
            MultiAttribute.First_Quantity = integerFirstQuantity.GetProperties().GetInteger("Value");
            MultiAttribute.Make_Quantity = integerMakeQuantity.GetProperties().GetInteger("Value");
            MultiAttribute.Max_Quantity = integerMaxQuantity.GetProperties().GetInteger("Value");
            MultiAttribute.Multi_Body_Gap_Type = (MultiBodyGapTypeEnum)enumGapType.GetProperties().GetEnum("Value");
            MultiAttribute.Rough_Gap_Multi = doubleRoughGap.GetProperties().GetDouble("Value");
            MultiAttribute.Semi_Finish_Gap_Multi = doubleSemiFinishGap.GetProperties().GetDouble("Value");
            MultiAttribute.Fine_Gap_Multi = doubleFineGap.GetProperties().GetDouble("Value");
            MultiAttribute.Use_Rough_Multi = useRough.GetProperties().GetLogical("Value");
            MultiAttribute.Use_Semi_Finish_Multi = useSemiFinish.GetProperties().GetLogical("Value");
            MultiAttribute.Use_Fine_Multi = useFine.GetProperties().GetLogical("Value");
            // String blocks are read through WideValue, the same property that LoadData, LoadSetup
            // and UpdateProjectedDischargeArea write.
            MultiAttribute.Surface_Roughness_Multi = stringRoughness.GetProperties().GetString("WideValue");
            MultiAttribute.Shake_Method_Multi = stringOrbitMode.GetProperties().GetString("WideValue");
            MultiAttribute.Electrode_Shape_Multi = stringShapeCategory.GetProperties().GetString("WideValue");
            MultiAttribute.Processing_Method_Multi = stringProcessingMethod.GetProperties().GetString("WideValue");
            MultiAttribute.EDM_Remaining_Height_Multi = doubleEDMHeight.GetProperties().GetDouble("Value");
            MultiAttribute.Processing_Area_Multi = doubleDimension.GetProperties().GetDouble("Value");
            // The spark-gap flag is kept on Data rather than on MultiAttribute, and LoadData reads
            // it from there too.
            Data.IsSparkGapOffset = toggleSparkGapOffset.GetProperties().GetLogical("Value");
        }

        public override void dialogShown_cb()
        {
            // Data must be set by this point. MultiBodyType is parsed from Object_Type by name, so
            // an Object_Type with no same-named MultiBodyTypeEnum member throws ArgumentException
            // out of this callback.
            MultiAttribute = Data.MultiBodyAttribute;
            MultiBodyType = (MultiBodyTypeEnum)Enum.Parse(typeof(MultiBodyTypeEnum), MultiAttribute.Object_Type.ToString());
            LoadData();
            // 根据电极面选择情况启用/禁用「计算」按钮
            buttonElectrodeArea.Enable = ElectrodeArea.GetSelectedObjects().OfType<Face>().Any();
        }

        /// <summary>
        /// Puts values into the blocks. Fresh setups take them from the base electrode, and saved
        /// multi-body setups go through LoadSetup. Enable states are recomputed last.
        /// </summary>
        private void LoadData()
        {
            // The interference and preview toggles always open switched off. Data.InterfereCheck
            // and Data.Preview are not reset here.
            toggleInterfere.GetProperties().SetLogical("Value", false);
            togglePreview.GetProperties().SetLogical("Value", false);
            toggleLineHeightZ.GetProperties().SetLogical("Value", MultiAttribute.Line_Height_Z);
            toggleSparkGapOffset.GetProperties().SetLogical("Value", Data.IsSparkGapOffset);

            // With Z line height off, the stored Z spacing is zeroed before it is written to
            // DoubleDZC, so the block opens at 0.
            if (!MultiAttribute.Line_Height_Z)
            {
                MultiAttribute.Matrix_DZC = 0;
            }
            // The rough and fine toggles stay disabled for every type, and SetShowTab sets their
            // values.
            useRough.Enable = false;
            useFine.Enable = false;
            integerWorkstation.GetProperties().SetInteger("Value", MultiAttribute.WorkpiecePosition);
            // SetShowTab runs before the type enumeration block is set, which works because it
            // reads the MultiBodyType property, not the block.
            SetShowTab();

            enumElectrodeMulti.GetProperties().SetEnum("Value", (int)MultiBodyType);

            DoubleDXC.GetProperties().SetDouble("Value", MultiAttribute.Matrix_DXC);
            DoubleDYC.GetProperties().SetDouble("Value", MultiAttribute.Matrix_DYC);
            DoubleDZC.GetProperties().SetDouble("Value", MultiAttribute.Matrix_DZC);
            IntegerXCol.GetProperties().SetInteger("Value", MultiAttribute.Matrix_Colunm);
            IntegerYRow.GetProperties().SetInteger("Value", MultiAttribute.Matrix_Row);
            // MultiBodiesElectrode and RoughAndFineElectrode mark a saved multi-body setup, which LoadSetup restores. Any other
            // type starts from the base electrode attributes.
            if (MultiAttribute.Object_Type != ObjectTypeEnum.MultiBodiesElectrode && MultiAttribute.Object_Type != ObjectTypeEnum.RoughAndFineElectrode)
            {
                ElectrodeGapTemplate GapTemplate = ConfigData.Config.DefaultElectrodeBaseConfig.DefaultElectrodeGapConfig;

                //初始化全局参数的旋转180复选
                toggleRotate180.GetProperties().SetLogical("Value", false);
                // A fresh setup fills the shared attribute blocks from the base electrode's
                // attributes.
                stringRoughness.GetProperties().SetString("WideValue", Data.ElectrodeData.Attribute.Surface_Roughness);
                stringOrbitMode.GetProperties().SetString("WideValue", Data.ElectrodeData.Attribute.Shake_Method);
                stringShapeCategory.GetProperties().SetString("WideValue", Data.ElectrodeData.Attribute.Electrode_Shape);
                stringProcessingMethod.GetProperties().SetString("WideValue", Data.ElectrodeData.Attribute.Processing_Method);
                doubleEDMHeight.GetProperties().SetDouble("Value", Data.ElectrodeData.Attribute.EDM_Remaining_Height);
                doubleDimension.GetProperties().SetDouble("Value", Data.ElectrodeData.Attribute.Processing_Area);
                //电极分体-火花隙继承创建基准
                if (ConfigData.Config.DefaultElectrodeBaseConfig.IsMulitBodySparkGapInheritsDatumBase)
                {
                    doubleRoughGap.GetProperties().SetDouble("Value", Data.ElectrodeData.Attribute.Rough_Gap);
                    doubleSemiFinishGap.GetProperties().SetDouble("Value", Data.ElectrodeData.Attribute.Semi_Finish_Gap);
                    doubleFineGap.GetProperties().SetDouble("Value", Data.ElectrodeData.Attribute.Fine_Gap);
                }
                else
                {
                    // Otherwise the three gaps come from the config's default gap template.
                    doubleRoughGap.GetProperties().SetDouble("Value", GapTemplate.RoughGap);
                    doubleSemiFinishGap.GetProperties().SetDouble("Value", GapTemplate.SemiFinishGap);
                    doubleFineGap.GetProperties().SetDouble("Value", GapTemplate.FineGap);
                }
                // InitFrmData blanks the range strings and sets the coordinate mode. ReadData then
                // copies all these block values back into MultiAttribute, so a fresh setup starts
                // from the base electrode's attributes and gaps. No CalcNumRange or CreatePreview
                // runs on this path.
                InitFrmData();
                ReadData();
            }
            else
            {
                LoadSetup();
            }
            // EnableGag and SetShowIsRotate180 run last, so the enable states follow the loaded
            // stage flags and rotate setting and override what SetShowTab set earlier.
            EnableGag();
            SetShowIsRotate180();
        }

        /// <summary>
        /// Blanks the three range strings and syncs the coordinate-mode block with MultiAttribute.
        /// CalcNumRange refills the ranges on the next update.
        /// </summary>
        private void InitFrmData()
        {
            strRoughRange.GetProperties().SetString("Value", "");
            strSemiFinishRange.GetProperties().SetString("Value", "");
            strFineRange.GetProperties().SetString("Value", "");
            enumCoordMove.GetProperties().SetEnum("Value", (int)MultiAttribute.Generate_Coord_Type);
        }

        /// <summary>
        /// Restores a saved multi-body setup. Range strings are restored only for RoughAndFineElectrode; other types
        /// get blank ranges.
        /// </summary>
        private void LoadSetup()
        {
            enumCoordMove.GetProperties().SetEnum("Value", (int)MultiAttribute.Generate_Coord_Type);
            enumJumpDirection.GetProperties().SetEnum("Value", (int)MultiAttribute.Jump_Direction);
            toggleRotate180.GetProperties().SetLogical("Value", MultiAttribute.Use_Rotate_180);
            integerFirstQuantity.GetProperties().SetInteger("Value", MultiAttribute.First_Quantity);
            integerMakeQuantity.GetProperties().SetInteger("Value", MultiAttribute.Make_Quantity);
            integerMaxQuantity.GetProperties().SetInteger("Value", MultiAttribute.Max_Quantity);
            doubleRoughGap.GetProperties().SetDouble("Value", MultiAttribute.Rough_Gap_Multi);
            doubleSemiFinishGap.GetProperties().SetDouble("Value", MultiAttribute.Semi_Finish_Gap_Multi);
            doubleFineGap.GetProperties().SetDouble("Value", MultiAttribute.Fine_Gap_Multi);
            stringRoughness.GetProperties().SetString("WideValue", MultiAttribute.Surface_Roughness_Multi);
            stringOrbitMode.GetProperties().SetString("WideValue", MultiAttribute.Shake_Method_Multi);
            stringShapeCategory.GetProperties().SetString("WideValue", MultiAttribute.Electrode_Shape_Multi);
            stringProcessingMethod.GetProperties().SetString("WideValue", MultiAttribute.Processing_Method_Multi);
            doubleEDMHeight.GetProperties().SetDouble("Value", MultiAttribute.EDM_Remaining_Height_Multi);
            doubleDimension.GetProperties().SetDouble("Value", MultiAttribute.Processing_Area_Multi);
            if (MultiBodyType == MultiBodyTypeEnum.RoughAndFineElectrode)
            {
                enumGapType.GetProperties().SetEnum("Value", (int)MultiAttribute.Multi_Body_Gap_Type);
                // Stored ranges are written as plain integers, the format that update_cb parses
                // back with int.Parse.
                strRoughRange.GetProperties().SetString("Value", MultiAttribute.Rough_Range.ToString());
                strSemiFinishRange.GetProperties().SetString("Value", MultiAttribute.Semi_finish_Range.ToString());
                strFineRange.GetProperties().SetString("Value", MultiAttribute.Fine_Range.ToString());
            }
            else
            {
                InitFrmData();
            }
            // CalcNumRange rebuilds the lists for the current array and may replace a restored
            // range that is missing from its new list. CreatePreview then draws the restored
            // setup.
            CalcNumRange();
            CreatePreview();
        }

        /// <summary>
        /// Each branch copies one changed block into MultiAttribute or Data. All but the three
        /// early-return branches fall through to CalcNumRange and CreatePreview, so the range lists
        /// and the preview follow each edit. Any exception, including a FormatException from a
        /// non-numeric range, is shown in an error box and 0 is still returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumElectrodeMulti)
                {
                    // Mirrors the type into MultiAttribute by name, as ReadData does.
                    MultiBodyType = (MultiBodyTypeEnum)enumElectrodeMulti.GetProperties().GetEnum("Value");
                    MultiAttribute.Object_Type = (ObjectTypeEnum)Enum.Parse(typeof(ObjectTypeEnum), MultiBodyType.ToString());
                    if (MultiBodyType == MultiBodyTypeEnum.MultiBodiesElectrode)
                    {
                        // MultiBodiesElectrode takes its stage flags from the base electrode: a stage is used only
                        // if its count there is above 0.
                        MultiAttribute.Use_Rough_Multi = Data.ElectrodeData.Attribute.Rough_Count > 0;
                        MultiAttribute.Use_Semi_Finish_Multi = Data.ElectrodeData.Attribute.Semi_Finish_Count > 0;
                        MultiAttribute.Use_Fine_Multi = Data.ElectrodeData.Attribute.Fine_Count > 0;
                    }
                    // SetShowTab resets the enable states. For GeneralElectrode or AlienElectrode
                    // it also removes the temporary preview bodies, and the fall-through
                    // CreatePreview then clears the image.
                    SetShowTab();
                }
                else if (block == integerWorkstation)
                {
                    // The workpiece position is only stored. The branch still falls through to the
                    // range and preview rebuild.
                    MultiAttribute.WorkpiecePosition = integerWorkstation.GetProperties().GetInteger("Value");
                }
                else if (block == IntegerXCol)
                {
                    MultiAttribute.Matrix_Colunm = IntegerXCol.GetProperties().GetInteger("Value");
                    // A column count of 1 or less disables the X spacing; 3 columns with rotate
                    // off enables it.
                    UpdateArraySpacingEnabled();
                }
                else if (block == DoubleDXC)
                {
                    MultiAttribute.Matrix_DXC = DoubleDXC.GetProperties().GetDouble("Value");
                }
                else if (block == IntegerYRow)
                {
                    MultiAttribute.Matrix_Row = IntegerYRow.GetProperties().GetInteger("Value");
                    UpdateArraySpacingEnabled();
                }
                else if (block == DoubleDYC)
                {
                    MultiAttribute.Matrix_DYC = DoubleDYC.GetProperties().GetDouble("Value");
                }
                else if (block == toggleLineHeightZ)
                {
                    MultiAttribute.Line_Height_Z = toggleLineHeightZ.GetProperties().GetLogical("Value");
                    // Turning the toggle off only disables DoubleDZC. Matrix_DZC keeps its value
                    // here, unlike LoadData, which zeroes it.
                    DoubleDZC.Enable = MultiAttribute.Line_Height_Z;
                }
                else if (block == DoubleDZC)
                {
                    MultiAttribute.Matrix_DZC = DoubleDZC.GetProperties().GetDouble("Value");
                }
                else if (block == enumCoordMove)
                {
                    MultiAttribute.Generate_Coord_Type = (MultiBodyGenerateCoordEnum)enumCoordMove.GetProperties().GetEnum("Value");
                    // SetShowJumpTab switches the jump group and the gap controls. The
                    // fall-through CalcNumRange then counts bodies along only one line when the
                    // mode is JumpCoordMove.
                    SetShowJumpTab();
                }
                else if (block == toggleRotate180)
                {
                    MultiAttribute.Use_Rotate_180 = toggleRotate180.GetProperties().GetLogical("Value");
                    // SetShowIsRotate180 locks or frees the array blocks. With rotate on, the
                    // CalcNumRange below forces 1 column by 1 row.
                    SetShowIsRotate180();
                }
                else if (block == toggleInterfere)
                {
                    // The interference and preview flags live on Data, not on MultiAttribute.
                    Data.InterfereCheck = toggleInterfere.GetProperties().GetLogical("Value");
                }
                else if (block == togglePreview)
                {
                    Data.Preview = togglePreview.GetProperties().GetLogical("Value");

                }
                else if (block == integerFirstQuantity)
                {
                    MultiAttribute.First_Quantity = integerFirstQuantity.GetProperties().GetInteger("Value");
                }
                else if (block == integerMakeQuantity)
                {
                    MultiAttribute.Make_Quantity = integerMakeQuantity.GetProperties().GetInteger("Value");
                }
                else if (block == integerMaxQuantity)
                {
                    MultiAttribute.Max_Quantity = integerMaxQuantity.GetProperties().GetInteger("Value");
                }
                else if (block == stringRoughness)
                {
                    MultiAttribute.Surface_Roughness_Multi = stringRoughness.GetProperties().GetString("WideValue");
                }
                else if (block == stringOrbitMode)
                {
                    MultiAttribute.Shake_Method_Multi = stringOrbitMode.GetProperties().GetString("WideValue");
                }
                else if (block == stringProcessingMethod)
                {
                    MultiAttribute.Processing_Method_Multi = stringProcessingMethod.GetProperties().GetString("WideValue");
                }
                else if (block == stringShapeCategory)
                {
                    MultiAttribute.Electrode_Shape_Multi = stringShapeCategory.GetProperties().GetString("WideValue");
                }
                else if (block == doubleEDMHeight)
                {
                    MultiAttribute.EDM_Remaining_Height_Multi = doubleEDMHeight.GetProperties().GetDouble("Value");
                }
                else if (block == ElectrodeArea)
                {
                    // 电极面选择变化时，动态启用/禁用「计算」按钮
                    buttonElectrodeArea.Enable = ElectrodeArea.GetSelectedObjects().OfType<Face>().Any();
                    // Returns early, because a selection change only toggles the Calculate button
                    // and needs no range or preview rebuild.
                    return 0;
                }
                else if (block == buttonElectrodeArea)
                {
                    UpdateProjectedDischargeArea();
                    // Returns early, so the new area and any matched roughness do not trigger a
                    // preview rebuild.
                    return 0;
                }
                else if (block == doubleDimension)
                {
                    MultiAttribute.Processing_Area_Multi = doubleDimension.GetProperties().GetDouble("Value");
                }
                else if (block == toggleSparkGapOffset)
                {
                    Data.IsSparkGapOffset = toggleSparkGapOffset.GetProperties().GetLogical("Value");
                }
                else if (block == enumGapType)
                {
                    MultiAttribute.Multi_Body_Gap_Type = (MultiBodyGapTypeEnum)enumGapType.GetProperties().GetEnum("Value");
                    // SetShowGapTab switches between range entry under Limits and per-body
                    // assignment under Assign.
                    SetShowGapTab();
                }
                else if (block == buttonAssign)
                {
                    // Opens the gap form modally. After it closes, the fall-through rebuilds the
                    // ranges and the preview.
                    AssignPoleType();
                }
                else if (block == useRough)
                {
                    MultiAttribute.Use_Rough_Multi = useRough.GetProperties().GetLogical("Value");
                    // EnableGag makes the rough range and gap inputs follow the new flag.
                    EnableGag();
                }
                else if (block == strRoughRange)
                {
                    string roughRengeTemp = strRoughRange.GetProperties().GetString("Value");
                    if (!string.IsNullOrEmpty(roughRengeTemp))
                    {
                        // Range text is parsed as an integer. Blank means 1 for rough, and
                        // non-numeric text throws a FormatException that the catch below reports.
                        // CalcNumRange keeps the parsed value only if it is in the rebuilt rough
                        // list and otherwise resets it to 1.
                        MultiAttribute.Rough_Range = int.Parse(roughRengeTemp);
                    }
                    else
                    {
                        MultiAttribute.Rough_Range = 1;
                    }
                }
                else if (block == doubleRoughGap)
                {
                    MultiAttribute.Rough_Gap_Multi = doubleRoughGap.GetProperties().GetDouble("Value");
                }
                else if (block == useSemiFinish)
                {
                    MultiAttribute.Use_Semi_Finish_Multi = useSemiFinish.GetProperties().GetLogical("Value");
                    EnableGag();
                }
                else if (block == strSemiFinishRange)
                {
                    string semiFinishRangeTemp = strSemiFinishRange.GetProperties().GetString("Value");

                    if (!string.IsNullOrEmpty(semiFinishRangeTemp))
                    {
                        // A blank semi-finish range stores 0, which CalcNumRange treats as unset.
                        // It then re-picks the highest index above the rough range that is below
                        // the body count.
                        MultiAttribute.Semi_finish_Range = int.Parse(semiFinishRangeTemp);
                    }
                    else
                    {
                        MultiAttribute.Semi_finish_Range = 0;
                    }
                }
                else if (block == doubleSemiFinishGap)
                {
                    MultiAttribute.Semi_Finish_Gap_Multi = doubleSemiFinishGap.GetProperties().GetDouble("Value");
                }
                else if (block == useFine)
                {
                    EnableGag();
                }
                else if (block == strFineRange)
                {
                    string fineRange = strFineRange.GetProperties().GetString("Value");
                    if (!string.IsNullOrEmpty(fineRange))
                    {
                        // A blank fine range stores 0, but the fall-through CalcNumRange sets
                        // Fine_Range back to the body count.
                        MultiAttribute.Fine_Range = int.Parse(fineRange);
                    }
                    else
                    {
                        MultiAttribute.Fine_Range = 0;
                    }
                }
                else if (block == doubleFineGap)
                {
                    MultiAttribute.Fine_Gap_Multi = doubleFineGap.GetProperties().GetDouble("Value");
                }
                else if (block == enumJumpDirection)
                {
                    // CalcNumRange can override this choice: a single column forces Y and a single
                    // row forces X.
                    MultiAttribute.Jump_Direction = (JumpDirectionEnum)enumJumpDirection.GetProperties().GetEnum("Value");
                }
                else if (block == buttonSetWorkpiecPosition)
                {
                    // 隐藏其他电极图层
                    this.Data.HideOtherElectrodeLayer(true);
                    // The WCS is turned 180 degrees about Z before the positioning call and turned
                    // another 180 degrees afterward, so it ends in its starting orientation.
                    this.Data.PartASM.WCS.Rotate(WCS.Axis.ZAxis, 180.0);
                    // MultiBodyWorkPosition.Main gets the base body, the generated bodies and
                    // MultiAttribute. Processing_Area_Multi, as it stands after the call, is then
                    // copied to the base electrode attribute and to the area block.
                    MultiBodyWorkPosition.Main(this.Data.ElectrodeData.BodyObject, this.Data.MultiBodyElectrodeBodys, this.MultiAttribute);
                    this.Data.ElectrodeData.Attribute.Processing_Area = this.MultiAttribute.Processing_Area_Multi;
                    this.doubleDimension.GetProperties().SetDouble("Value", this.MultiAttribute.Processing_Area_Multi);
                    this.Data.PartASM.WCS.Rotate(WCS.Axis.ZAxis, 180.0);
                    // 恢复图层
                    this.Data.OriginalPartState.ToOrigianLayer();
                    // Returns early, so no range or preview rebuild follows the positioning.
                    return 0;
                }
                else if (block == drawingArea0)
                {

                }
                // Every branch that did not return reaches this point, including drawingArea0,
                // whose branch does nothing of its own.
                CalcNumRange();
                CreatePreview();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// 点击「计算」按钮：根据用户选择的电极面计算投影放电面积，并可能自动更新粗糙度。
        /// </summary>
        private void UpdateProjectedDischargeArea()
        {
            TaggedObject[] selectedObjects = ElectrodeArea.GetSelectedObjects();
            if (selectedObjects == null || !selectedObjects.OfType<Face>().Any())
            {
                // 未选中电极面时直接返回
                return;
            }

            // 收集所有非电极体：当前主体、已生成的分体、预览阶段创建的临时分体
            HashSet<Tag> angleMeasureExcludeBodies = new HashSet<Tag>();
            // The base body is left out of the set when ElectrodeData or its body is null.
            if (this.Data.ElectrodeData?.BodyObject != null)
            {
                angleMeasureExcludeBodies.Add(Data.ElectrodeData.BodyObject.Tag);
            }
            if (Data.MultiBodyElectrodeBodys != null)
            {
                foreach (var nonNull in Data.MultiBodyElectrodeBodys.Where(body => body != null))
                {
                    angleMeasureExcludeBodies.Add(nonNull.Tag);
                }
            }

            if (MultiPreview?.CopyEleBlocks != null)
            {
                // Tags that cast to 0 are null tags and are skipped. The HashSet ignores any tag
                // already added from the bodies above.
                foreach (var tag in MultiPreview.CopyEleBlocks.Where(tag => (uint)tag != 0))
                {
                    angleMeasureExcludeBodies.Add(tag);
                }
            }

            // TryCalculateFromFaces gets the selection, the excluded body tags and
            // Data.ZvectorWcs. On failure its reason is shown, and the area block, the attribute
            // and the roughness are left unchanged.
            if (!DischargeAreaCalculator.TryCalculateFromFaces(selectedObjects, angleMeasureExcludeBodies, Data.ZvectorWcs, out double area, out string failReason))
            {
                theUI.NXMessageBox.Show("计算放电面积", NXMessageBox.DialogType.Warning, failReason);
                return;
            }

            // 保留两位小数
            area = Math.Round(area, 2);

            // 回写到 UI 与内部属性
            using (PropertyList pl = doubleDimension.GetProperties())
            {
                pl.SetDouble("Value", area);
            }
            MultiAttribute.Processing_Area_Multi = area;

            // 按投影面积匹配粗糙度并自动更新
            ElectrodeBaseConfig cfg = ConfigData.Config.DefaultElectrodeBaseConfig;
            // A null config makes cfg?. yield null, and a null or blank match leaves the roughness
            // as it was.
            string roughness = cfg?.MatchRoughnessByProjectedArea(area);
            if (!string.IsNullOrWhiteSpace(roughness))
            {
                using (PropertyList pl2 = stringRoughness.GetProperties())
                {
                    pl2.SetString("WideValue", roughness);
                }
                MultiAttribute.Surface_Roughness_Multi = roughness;
            }
        }


        /// <summary>
        /// 切换主页和辅页Tab
        /// </summary>
        private void SetShowTab()
        {
            // GeneralElectrode and AlienElectrode disable every array, gap and attribute group and drop the temporary
            // preview bodies.
            if (MultiBodyType == MultiBodyTypeEnum.GeneralElectrode || MultiBodyType == MultiBodyTypeEnum.AlienElectrode)
            {
                GroupArrys.Enable = false;
                groupJump.Enable = false;
                groupSingleBody.Enable = false;
                drawingArea0.Enable = false;
                group.Enable = false;
                group1.Enable = false;
                enumJumpDirection.Enable = false;
                MultiPreview.DelTmpEleBlocks();
            }
            else if (MultiBodyType == MultiBodyTypeEnum.RoughAndFineElectrode)
            {
                // RoughAndFineElectrode always uses rough and fine, matching apply_cb's need for both R and F
                // poles; only semi-finish is optional.
                MultiAttribute.Use_Rough_Multi = true;
                MultiAttribute.Use_Fine_Multi = true;
                GroupArrys.Enable = true;
                groupSingleBody.Enable = true;
                useRough.Enable = false;
                useSemiFinish.Enable = true;
                useFine.Enable = false;
                drawingArea0.Enable = true;
                group.Enable = true;
                group1.Enable = true;
                enumJumpDirection.Enable = true;
                // SetShowJumpTab and SetShowGapTab then adjust the jump group, the gap selector,
                // the Assign button and the semi-finish controls for the current coordinate mode
                // and gap type.
                SetShowJumpTab();
                SetShowGapTab();
            }
            else if (MultiBodyType == MultiBodyTypeEnum.MultiBodiesElectrode)
            {
                GroupArrys.Enable = true;
                groupSingleBody.Enable = true;
                useRough.Enable = false;
                useSemiFinish.Enable = false;
                useFine.Enable = false;
                drawingArea0.Enable = true;
                group.Enable = true;
                group1.Enable = true;
                enumJumpDirection.Enable = true;
                enumGapType.Enable = false;
                // MultiBodiesElectrode fixes the gap type to Limits and locks the selector.
                MultiAttribute.Multi_Body_Gap_Type = MultiBodyGapTypeEnum.Limits;
                enumGapType.GetProperties().SetEnum("Value", (int)MultiAttribute.Multi_Body_Gap_Type);
                // Only SetShowJumpTab runs here. Outside jump mode it calls SetShowGapTab itself,
                // which under the forced Limits type disables Assign.
                SetShowJumpTab();
            }
            // The three stage toggles are refreshed from MultiAttribute for every type, including
            // GeneralElectrode and AlienElectrode.
            useRough.GetProperties().SetLogical("Value", MultiAttribute.Use_Rough_Multi);
            useFine.GetProperties().SetLogical("Value", MultiAttribute.Use_Fine_Multi);
            useSemiFinish.GetProperties().SetLogical("Value", MultiAttribute.Use_Semi_Finish_Multi);
        }

        /// <summary>
        /// 启用更新基表及电极数据上传时，上传电极属性数据
        /// </summary>
        public void UploadElectrodeDataIfEnabled()
        {
            ElectrodeBaseConfig ele = ConfigData.Config.DefaultElectrodeBaseConfig;
            // Uploads only when UpdateBoom in the electrode base config and UploadElectrodeData in
            // the global config are both on.
            if (!ele.UpdateBoom || !ConfigData.Config.UploadElectrodeData) return;

            try
            {
                ElectrodeAttribute attribute = Data.ElectrodeData.Attribute;
                // A missing attribute or an empty Electorde_ID ends the call with nothing uploaded
                // and no message.
                if (attribute == null || string.IsNullOrEmpty(attribute.Electorde_ID)) return;

                UploadData data = new UploadData();
                // The bill holds only the base electrode's attribute.
                data.ElectrodePropertys = new List<ElectrodeAttribute> { attribute };
                UploadManager uploadManager = new UploadManager();
                uploadManager.UploadBills(data);
            }
            catch (Exception ex)
            {
                // Failures are reported with the exception message and stack trace appended to the
                // localized text, and are not rethrown.
                theUI.NXMessageBox.Show("Upload", NXMessageBox.DialogType.Error, CreateElectrodeBaseRes.UploadMultiBodyDataFailed + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// JumpCoordMove mode enables the jump group and locks semi-finish, the gap type and Assign.
        /// Otherwise the gap type is selectable only for RoughAndFineElectrode, and SetShowGapTab then has the last
        /// word on Assign.
        /// </summary>
        private void SetShowJumpTab()
        {
            if (MultiAttribute.Generate_Coord_Type == MultiBodyGenerateCoordEnum.JumpCoordMove)
            {
                // In jump mode the jump group with the first, make and max quantities opens, and
                // the semi-finish controls are locked whatever Use_Semi_Finish_Multi holds.
                groupJump.Enable = true;
                buttonAssign.Enable = false;
                strSemiFinishRange.Enable = false;
                useSemiFinish.Enable = false;
                doubleSemiFinishGap.Enable = false;
                enumGapType.Enable = false;
                buttonAssign.Enable = false;
            }
            else
            {
                groupJump.Enable = false;
                enumGapType.Enable = MultiBodyType == MultiBodyTypeEnum.RoughAndFineElectrode;
                buttonAssign.Enable = true;
                // SetShowGapTab runs only outside jump mode, so the locks set in the jump branch
                // above stay in place.
                SetShowGapTab();
            }

        }

        /// <summary>
        /// Limits fills the stages through the range lists, while Assign locks them
        /// and opens Assign. Other gap types leave the enable states unchanged.
        /// </summary>
        private void SetShowGapTab()
        {
            if (MultiAttribute.Multi_Body_Gap_Type == MultiBodyGapTypeEnum.Limits)
            {
                buttonAssign.Enable = false;
                // EnableGag, called below, replaces these two enables at once and ties each range
                // input to its stage flag.
                strFineRange.Enable = true;
                strRoughRange.Enable = true;
                useSemiFinish.Enable = MultiBodyType == MultiBodyTypeEnum.RoughAndFineElectrode;
                EnableGag();
            }
            else if (MultiAttribute.Multi_Body_Gap_Type == MultiBodyGapTypeEnum.Assign)
            {
                buttonAssign.Enable = true;
                strFineRange.Enable = false;
                strSemiFinishRange.Enable = false;
                strRoughRange.Enable = false;
                useSemiFinish.Enable = false;
                // Under Assign the semi-finish gap value stays editable, while the range strings
                // and the semi-finish toggle are locked.
                doubleSemiFinishGap.Enable = true;
            }
        }

        /// <summary>
        /// Ties each stage's range string and gap value to its Use_*_Multi flag. For example, with
        /// Use_Semi_Finish_Multi false, strSemiFinishRange and doubleSemiFinishGap are both
        /// disabled.
        /// </summary>
        private void EnableGag()
        {
            strRoughRange.Enable = MultiAttribute.Use_Rough_Multi;
            doubleRoughGap.Enable = MultiAttribute.Use_Rough_Multi;

            strSemiFinishRange.Enable = MultiAttribute.Use_Semi_Finish_Multi;
            doubleSemiFinishGap.Enable = MultiAttribute.Use_Semi_Finish_Multi;

            strFineRange.Enable = MultiAttribute.Use_Fine_Multi;
            doubleFineGap.Enable = MultiAttribute.Use_Fine_Multi;
        }

        /// <summary>
        /// Rotate 180 locks the array to one body: the counts and spacing are disabled and the
        /// coordinate mode is forced to AutoCoordMove. CalcNumRange then treats the array as 1 x 1.
        /// </summary>
        private void SetShowIsRotate180()
        {
            if (MultiAttribute.Use_Rotate_180)
            {
                DoubleDXC.Enable = false;
                DoubleDYC.Enable = false;
                DoubleDZC.Enable = false;
                IntegerXCol.Enable = false;
                IntegerYRow.Enable = false;
                useSemiFinish.Enable = false;
                enumGapType.Enable = false;
                enumCoordMove.Enable = false;
                enumJumpDirection.Enable = false;
                // Forcing AutoCoordMove and then calling SetShowJumpTab closes the jump group and
                // reapplies the non-jump enable states.
                MultiAttribute.Generate_Coord_Type = MultiBodyGenerateCoordEnum.AutoCoordMove;
                enumCoordMove.GetProperties().SetEnum("Value", (int)MultiAttribute.Generate_Coord_Type);
                SetShowJumpTab();
            }
            else
            {

                // With rotate off, Z spacing follows the line-height toggle. The semi-finish
                // toggle and the gap selector open only for RoughAndFineElectrode outside jump
                // mode, and semi-finish also stays shut under Assign.
                DoubleDZC.Enable = MultiAttribute.Line_Height_Z;
                IntegerXCol.Enable = true;
                IntegerYRow.Enable = true;
                useSemiFinish.Enable = MultiBodyType == MultiBodyTypeEnum.RoughAndFineElectrode && MultiAttribute.Generate_Coord_Type != MultiBodyGenerateCoordEnum.JumpCoordMove && MultiAttribute.Multi_Body_Gap_Type != MultiBodyGapTypeEnum.Assign;
                enumGapType.Enable = MultiBodyType == MultiBodyTypeEnum.RoughAndFineElectrode && MultiAttribute.Generate_Coord_Type != MultiBodyGenerateCoordEnum.JumpCoordMove;
                enumCoordMove.Enable = true;
                enumJumpDirection.Enable = true;
            }
            // Runs in both branches and has the final say on DXC and DYC. With rotate off, each
            // opens only when its column or row count is above 1.
            UpdateArraySpacingEnabled();
        }

        private void UpdateArraySpacingEnabled()
        {
            // Counts are read from the blocks, not from MultiAttribute, so they reflect a count
            // before CalcNumRange collapses it. For example, 4 columns with DXC 0 keeps DXC
            // enabled so a spacing can be entered.
            DoubleDXC.Enable = !MultiAttribute.Use_Rotate_180 && IntegerXCol.GetProperties().GetInteger("Value") > 1;
            DoubleDYC.Enable = !MultiAttribute.Use_Rotate_180 && IntegerYRow.GetProperties().GetInteger("Value") > 1;
        }

        /// <summary>
        /// Rebuilds the rough, semi-finish and fine range lists from the array size and keeps each
        /// stored range inside its list. For RoughAndFineElectrode with 3 columns, 2 rows, AutoCoordMove and no
        /// semi-finish, bodyCount is 6. The fine list is just "6" and the rough list is 5,4,3,2,1, with
        /// Rough_Range defaulting to 5. Other types get emptied lists.
        /// </summary>
        private void CalcNumRange()
        {
            // Rotate 180 forces a 1 x 1 array whatever the count blocks hold, and the jump
            // direction is then left as stored.
            if (MultiAttribute.Use_Rotate_180)
            {
                MultiAttribute.Matrix_Colunm = 1;
                MultiAttribute.Matrix_Row = 1;

            }
            else
            {
                MultiAttribute.Matrix_Colunm = IntegerXCol.GetProperties().GetInteger("Value");
                MultiAttribute.Matrix_Row = IntegerYRow.GetProperties().GetInteger("Value");
                // Zero spacing collapses that axis to one body, so 4 columns with DXC 0 count as 1
                // column.
                if (MultiAttribute.Matrix_DXC == 0)
                {
                    MultiAttribute.Matrix_Colunm = 1;
                }
                if (MultiAttribute.Matrix_DYC == 0)
                {
                    MultiAttribute.Matrix_Row = 1;
                }
                // A single column forces Y; otherwise a single row forces X. A 1 x 1 array takes Y
                // because the column check comes first, and only arrays of at least 2 x 2 keep the
                // user's choice. The block is rewritten either way.
                if (MultiAttribute.Matrix_Colunm < 2)
                {
                    MultiAttribute.Jump_Direction = JumpDirectionEnum.Y;
                }
                else if (MultiAttribute.Matrix_Row < 2)
                {
                    MultiAttribute.Jump_Direction = JumpDirectionEnum.X;
                }
                enumJumpDirection.GetProperties().SetEnum("Value", (int)MultiAttribute.Jump_Direction);
            }
            if (MultiBodyType != MultiBodyTypeEnum.RoughAndFineElectrode)
            {
                // Types other than RoughAndFineElectrode get one blank list item and blank values.
                // Their stored ranges are left as they are.
                strFineRange.GetProperties().SetStrings("ListItems", new string[] { "" });
                strSemiFinishRange.GetProperties().SetStrings("ListItems", new string[] { "" });
                strRoughRange.GetProperties().SetStrings("ListItems", new string[] { "" });
                strFineRange.GetProperties().SetString("Value", "");
                strRoughRange.GetProperties().SetString("Value", "");
                strSemiFinishRange.GetProperties().SetString("Value", "");

            }
            else
            {
                int bodyCount = MultiAttribute.Matrix_Colunm * MultiAttribute.Matrix_Row;
                // In JumpCoordMove mode only one line of the array is counted. For 4 columns x 3 rows,
                // X gives bodyCount 4 and Y gives bodyCount 3.
                if (MultiAttribute.Generate_Coord_Type == MultiBodyGenerateCoordEnum.JumpCoordMove)
                {
                    if (MultiAttribute.Jump_Direction == JumpDirectionEnum.X)
                    {
                        bodyCount = MultiAttribute.Matrix_Colunm;
                    }
                    else
                    {
                        bodyCount = MultiAttribute.Matrix_Row;
                    }
                }
                List<string> arrayRough = new List<string>();
                List<string> arraySemiFinish = new List<string>();
                List<string> arrayFine = new List<string>();
                arraySemiFinish.Add("");
                // The fine list holds only bodyCount, and Fine_Range is set to it before the loop,
                // so the fine check after the loop always matches and the last body is the fine
                // one.
                arrayFine.Add(bodyCount.ToString());
                strFineRange.GetProperties().SetString("Value", "");
                strFineRange.GetProperties().SetStrings("ListItems", arrayFine.ToArray());
                MultiAttribute.Fine_Range = bodyCount;
                // Walks from bodyCount down to 1, so the first semi-finish and rough candidates
                // met are the highest. Those become the defaults when the stored range is 0.
                for (int i = bodyCount; i >= 1; i--)
                {
                    // bodyCount itself is always skipped here, since it is the fine index.
                    if (arrayFine.Contains(i.ToString()) || arraySemiFinish.Contains(i.ToString()))
                    {
                        continue;
                    }
                    if (MultiAttribute.Use_Semi_Finish_Multi)
                    {
                        // A rough range of bodyCount-1 leaves no index above it for semi-finish, since
                        // bodyCount itself is skipped. It is therefore cleared here and re-picked at the
                        // first rough candidate below.
                        if (MultiAttribute.Rough_Range == bodyCount - 1)
                        {
                            MultiAttribute.Rough_Range = 0;
                        }
                        if (i > MultiAttribute.Rough_Range)
                        {
                            arraySemiFinish.Add(i.ToString());
                            if (MultiAttribute.Semi_finish_Range == 0)
                            {
                                MultiAttribute.Semi_finish_Range = i;
                            }
                        }
                    }
                    // Rough candidates are the indices below the semi-finish range when
                    // semi-finish is used, otherwise below the fine range. With bodyCount 6, Rough_Range
                    // 2 and semi-finish on, the semi list is 5,4,3 and the rough list is 4,3,2,1.
                    bool semi = MultiAttribute.Use_Semi_Finish_Multi && i < MultiAttribute.Semi_finish_Range && MultiAttribute.Semi_finish_Range > 0;
                    bool fine = !MultiAttribute.Use_Semi_Finish_Multi && i < MultiAttribute.Fine_Range && MultiAttribute.Fine_Range > 0;
                    if (semi || fine)
                    {
                        arrayRough.Add(i.ToString());
                        if (MultiAttribute.Rough_Range == 0)
                        {
                            MultiAttribute.Rough_Range = i;
                        }
                    }
                }

                // Values are blanked before the list items change, and each is set again below
                // only when its stored range is in its list.
                strRoughRange.GetProperties().SetString("Value", "");
                strSemiFinishRange.GetProperties().SetString("Value", "");
                strSemiFinishRange.GetProperties().SetStrings("ListItems", arraySemiFinish.ToArray());
                strRoughRange.GetProperties().SetStrings("ListItems", arrayRough.ToArray());
                // A stored range missing from its list is reset: fine to bodyCount, semi-finish to 0,
                // rough to 1.
                if (arrayFine.Contains(MultiAttribute.Fine_Range.ToString()))
                {
                    strFineRange.GetProperties().SetString("Value", MultiAttribute.Fine_Range.ToString());
                }
                else
                {
                    MultiAttribute.Fine_Range = bodyCount;
                }
                // A Semi_finish_Range of 0 never matches, because the list holds only "" and
                // positive numbers, so the block stays blank.
                if (arraySemiFinish.Contains(MultiAttribute.Semi_finish_Range.ToString()))
                {
                    strSemiFinishRange.GetProperties().SetString("Value", MultiAttribute.Semi_finish_Range.ToString());
                }
                else
                {
                    MultiAttribute.Semi_finish_Range = 0;
                }
                if (arrayRough.Contains(MultiAttribute.Rough_Range.ToString()))
                {
                    strRoughRange.GetProperties().SetString("Value", MultiAttribute.Rough_Range.ToString());
                }
                else
                {
                    // For a 1 x 1 array the rough list is empty, so Rough_Range becomes 1 while
                    // the rough block shows nothing.
                    MultiAttribute.Rough_Range = 1;
                }
            }
        }

        /// <summary>
        /// 创建预览图像和实体
        /// </summary>
        private void CreatePreview()
        {
            if (MultiBodyType == MultiBodyTypeEnum.GeneralElectrode || MultiBodyType == MultiBodyTypeEnum.AlienElectrode)
            {
                // Single-body types get an empty image path and have their temporary bodies
                // removed.
                this.drawingArea0.GetProperties().SetFile("Image", "");
                MultiPreview.DelTmpEleBlocks();
            }
            else
            {
                // CreateBmp runs before the drawing area is pointed at Data.BmpPath, and ToPreview
                // then draws the temporary bodies.
                Data.CreateBmp();
                this.drawingArea0.GetProperties().SetFile("Image", Data.BmpPath);
                MultiPreview.ToPreview();
            }
        }

        /// <summary>
        /// Opens MultiBodyElectrodeGapFrm modally on this dialog's own Data object. The drawing
        /// area is hidden while the form is open and shown again after ShowDialog returns.
        /// </summary>
        private void AssignPoleType()
        {
            this.drawingArea0.Show = false;
            MultiBodyElectrodeGapFrm frm = new MultiBodyElectrodeGapFrm();
            frm.Data = this.Data;
            frm.ShowDialog();
            this.drawingArea0.Show = true;
        }
    }
}
