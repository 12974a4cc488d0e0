/*
 * Edits the cut levels of one NX CAM milling operation through a Block Styler dialog. The
 * constructor finds the operation by name in the work part. dialogShown_cb and range-type changes
 * read its settings through a cavity or Z-level milling builder, chosen by the operation subtype,
 * and then load the per-level data from the native cut-levels function into the shared cut_levels
 * field. Level 0 of that data is the top reference and list_box0 shows levels 1 onward, so list
 * index i always means level i + 1. List, face and depth edits go through UFCutLevels calls and
 * are followed by a reload; apply_cb writes the global cut-level and depth-per-cut settings back
 * through a builder.
 */
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using ValvaNia.CAM.Helper;
using NXOpen;
using BlockStyler = NXOpen.BlockStyler;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using static NXOpen.UF.UFCutLevels;

namespace ValvaNia.CAM
{
    /// <summary>
    /// The callbacks initialize_cb, dialogShown_cb, update_cb and apply_cb override DialogBase.
    /// AddCallback and DeleteCallback are attached to list_box0 in initialize_cb.
    /// </summary>
    public class SetCutLevelDialog : DialogBase
    {
        private BlockStyler.Group group;
        private BlockStyler.Enumeration enumRangeType;// Type of block: Enumeration
        private BlockStyler.Enumeration enumCutLevel;// Type of block: Enumeration
        private BlockStyler.Enumeration enumDepthPerCut;// Type of block: Enumeration
        private BlockStyler.DoubleBlock doubleMaxDistance;// Type of block: Double
        private BlockStyler.DoubleBlock doubleMaxScallopHeight;// Type of block: Double
        private BlockStyler.Enumeration enumUnit;// Type of block: Enumeration
        private BlockStyler.Group group1;
        private BlockStyler.SelectObject selection0;// Type of block: Select Object
        private BlockStyler.DoubleBlock doubleZC;// Type of block: Double
        private BlockStyler.Group group2;
        private BlockStyler.SelectObject selection1;// Type of block: Select Object
        private BlockStyler.DoubleBlock doubleRangeDepth;// Type of block: Double
        private BlockStyler.Enumeration enumMeasurementOrigin;// Type of block: Enumeration
        private BlockStyler.DoubleBlock doubleDepthPerCut;// Type of block: Double
        private BlockStyler.ListBox list_box0;// Type of block: List Box

        /// <summary>
        /// UF session used for the object type/subtype query and every UFCutLevels call.
        /// </summary>
        private NXOpen.UF.UFSession uFSession;
        private string SelectedName { get; set; }
        /// <summary>
        /// Resolved once in the constructor from SelectedName; every builder and UF call in the
        /// dialog targets its Tag.
        /// </summary>
        private Operation Operation { get; set; }
        private List<CamFace> CamFaces { get; set; } = new List<CamFace>();
        /// <summary>
        /// Snapshot of the operation's levels, shared by all callbacks. Entry 0 holds the top z
        /// used as the depth reference, and entries 1..num_levels-1 back the list box. The UF edit
        /// calls take it by ref, and LoadCutLevels replaces it after each change.
        /// </summary>
        private UFCutLevels.CutLevelsStruct cut_levels = default;
        /// <summary>
        /// Depth per cut taken from the selected item; RefreshCutLevelData restores it into
        /// doubleDepthPerCut when no list item is selected.
        /// </summary>
        private double CutDepth { get; set; }
        /// <summary>
        /// Supplies DirectionTopFaces, the only faces the dialog can map a level's entity tag back
        /// to when filling selection0 and selection1.
        /// </summary>
        private ElectrodeProgramData Electrode { get; set; }
        private NXOpen.Part WorkPart { get; set; }

        /// <summary>
        /// Set by AddCallback so that the next face picked in selection1 adds a level instead of
        /// editing the selected one; cleared after the add and whenever the list selection changes.
        /// </summary>
        private bool add;

        /// <summary>
        /// Layout bytes and label resources that the DialogBase base class uses to build the
        /// dialog.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.OperationSetCutLevelDialog;
        protected override ResourceManager DlxLableResource => SetCutLevelRes.ResourceManager;


        /// <summary>
        /// These maps pair the localized enumeration labels with NX enum values. apply_cb looks up
        /// by label, and AskCutLevel goes back from value to label with GetKey.
        /// </summary>
        private static BidirectionalDictionary<string, CutLevel.RangeTypes> RangeTypesMap = new BidirectionalDictionary<string, CutLevel.RangeTypes>();
        private static BidirectionalDictionary<string, CutLevel.Types> TypesMap = new BidirectionalDictionary<string, CutLevel.Types>();
        private static BidirectionalDictionary<string, StepoverBuilder.StepoverTypes> StepoverTypesMap = new BidirectionalDictionary<string, StepoverBuilder.StepoverTypes>();

        /// <summary>
        /// Plain distance is keyed by the literal "mm", while the two factor intents use localized
        /// labels.
        /// </summary>
        private static BidirectionalDictionary<string, ParamValueIntent> ParamValueIntentMap = new BidirectionalDictionary<string, ParamValueIntent>();

        /// <summary>
        /// Used only when enumRangeType changes; the Single label maps to Range_To_Top here, while
        /// RangeTypesMap maps it to Single.
        /// </summary>
        private static BidirectionalDictionary<string, ParamClvRangeType> ParamClvRangeTypeMap = new BidirectionalDictionary<string, ParamClvRangeType>();

        /// <summary>
        /// Mirrors the native cut-levels struct, with raw pointers where the managed
        /// UFCutLevels.CutLevelsStruct has arrays. Sequential layout lets Marshal.PtrToStructure
        /// read the four fields in declared order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct _CutLevelsStruct
        {
            public int num_levels;
            public IntPtr cut_levels;
            public int num_top_off_levels;
            public IntPtr top_off_levels;
        }

        /// <summary>
        /// P/Invoke entry into the UF cut-levels load function. It returns an error code and writes
        /// the address of the native struct that LoadCutLevels copies from.
        /// </summary>
        [DllImport("libufun_cam.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, EntryPoint = "UF_CUT_LEVELS_load")]
        private static extern int _CUT_LEVELS_load(NXOpen.Tag operation_tag, out IntPtr cut_levels_ptr_addr);


        /// <summary>
        /// Resolves the operation named by the selected item in the current work part and keeps the
        /// item's depth per cut as the fallback value for the depth field.
        /// </summary>
        public SetCutLevelDialog(ElectrodeProgramData electrode, OperationItemData selectedItem)
        {
            SelectedName = selectedItem.OperationName;
            WorkPart = theSession.Parts.Work;
            Operation = WorkPart.CAMSetup.CAMOperationCollection.FindObject(SelectedName);
            CutDepth = selectedItem.DepthPerCut;

            Electrode = electrode;
            CamFaces.Clear();
            // The label maps are static and are filled here, before any callback looks up a label.
            InitRangeTypesMap();
            InitTypesMap();
            InitStepoverTypesMap();
            InitParamValueIntentMap();
            InitParamClvRangeTypeMap();
            uFSession = NXOpen.UF.UFSession.GetUFSession();

        }
        /// <summary>
        /// Keys come from SetCutLevelRes, so they must match the items of the dialog's enumerations
        /// exactly for the lookups in apply_cb and AskCutLevel to succeed.
        /// </summary>
        private static void InitRangeTypesMap()
        {
            RangeTypesMap.Add(SetCutLevelRes.Auto, CutLevel.RangeTypes.Automatic);
            RangeTypesMap.Add(SetCutLevelRes.User_Defined, CutLevel.RangeTypes.UserDefined);
            RangeTypesMap.Add(SetCutLevelRes.Single, CutLevel.RangeTypes.Single);
        }
        private static void InitTypesMap()
        {
            TypesMap.Add(SetCutLevelRes.Constant, CutLevel.Types.Constant);
            TypesMap.Add(SetCutLevelRes.Optimized, CutLevel.Types.Optimized);
            TypesMap.Add(SetCutLevelRes.Bottom_Only, CutLevel.Types.BottomOnly);
        }
        private static void InitStepoverTypesMap()
        {
            // Only two stepover types are mapped. A builder stepover type outside them has no key,
            // so the GetKey call in AskCutLevel has nothing to return.
            StepoverTypesMap.Add(SetCutLevelRes.Constant, StepoverBuilder.StepoverTypes.ConstantDistance);
            StepoverTypesMap.Add(SetCutLevelRes.Scallop_Height, StepoverBuilder.StepoverTypes.Scallop);
        }
        private static void InitParamValueIntentMap()
        {
            ParamValueIntentMap.Add("mm", ParamValueIntent.Distance);
            ParamValueIntentMap.Add(SetCutLevelRes.Tool_Diameter, ParamValueIntent.DiameterFactor);
            ParamValueIntentMap.Add(SetCutLevelRes.Flute_Length, ParamValueIntent.FluteLengthFactor);
        }
        private static void InitParamClvRangeTypeMap()
        {
            ParamClvRangeTypeMap.Add(SetCutLevelRes.Auto, ParamClvRangeType.Range_Auto);
            ParamClvRangeTypeMap.Add(SetCutLevelRes.Single, ParamClvRangeType.Range_To_Top);
            ParamClvRangeTypeMap.Add(SetCutLevelRes.User_Defined, ParamClvRangeType.User_Define);
        }

        /// <summary>
        /// Writes the dialog's global cut-level settings back to the operation. It picks the
        /// builder by subtype, sets type, stepover type and value, then commits. Other subtypes are
        /// left unchanged and 0 is returned.
        /// </summary>
        public override int apply_cb()
        {
            int errorCode = 0;
            // The subtype selects the builder class. 260 is handled with the cavity milling
            // builder and 263 with the Z-level milling builder.
            uFSession.Obj.AskTypeAndSubtype(Operation.Tag, out int operation_type, out int operation_subtype);
            try
            {
                //---------------------Enter your code here-----------------------------------
                switch (operation_subtype)
                {
                    case 260/*型腔铣*/:
                        var cavityMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                        // InitializeData runs before any property is assigned, so the builder's
                        // cut-level data is loaded before the dialog values replace parts of it.
                        cavityMillingBuilder.CutLevel.InitializeData();
                        cavityMillingBuilder.CutLevel.CutLevelType = TypesMap[enumCutLevel.ValueAsString];
                        cavityMillingBuilder.CutLevel.GlobalDepthPerCut.StepoverType = StepoverTypesMap[enumDepthPerCut.ValueAsString];
                        // For the cavity builder the unit intent is assigned before the branch,
                        // whichever stepover type is chosen.
                        cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent = ParamValueIntentMap[enumUnit.ValueAsString];

                        // Only the builder matching the chosen stepover type receives a value. Any
                        // label other than Constant is treated as scallop height.
                        if (enumDepthPerCut.ValueAsString == SetCutLevelRes.Constant)
                        {
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = doubleMaxDistance.Value;
                        }
                        else
                        {
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.ScallopBuilder.Value = doubleMaxScallopHeight.Value;
                        }

                        // Commit writes the changes to the operation, and Destroy then releases
                        // the builder.
                        cavityMillingBuilder.Commit();
                        cavityMillingBuilder.Destroy();

                        break;
                    case 263/*Zlevel铣*/:
                        var zlevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                        zlevelMillingBuilder.CutLevel.InitializeData();
                        zlevelMillingBuilder.CutLevel.CutLevelType = TypesMap[enumCutLevel.ValueAsString];
                        zlevelMillingBuilder.CutLevel.GlobalDepthPerCut.StepoverType = StepoverTypesMap[enumDepthPerCut.ValueAsString];

                        if (enumDepthPerCut.ValueAsString == SetCutLevelRes.Constant)
                        {
                            zlevelMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = doubleMaxDistance.Value;
                            // In the Z-level branch the unit intent is assigned only together with
                            // a constant distance.
                            zlevelMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent = ParamValueIntentMap[enumUnit.ValueAsString];
                        }
                        else
                        {
                            zlevelMillingBuilder.CutLevel.GlobalDepthPerCut.ScallopBuilder.Value = doubleMaxScallopHeight.Value;
                        }
                        zlevelMillingBuilder.Commit();
                        zlevelMillingBuilder.Destroy();
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // A lookup of a label that is not in a map, or any builder error, ends here; the
                // method returns 1 after the message is shown.
                errorCode = 1;
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return errorCode;
        }

        /// <summary>
        /// Fills the controls when the dialog opens. AskCutLevel receives a builder of the type
        /// that matches the operation subtype and also commits and destroys it.
        /// </summary>
        public override void dialogShown_cb()
        {
            uFSession.Obj.AskTypeAndSubtype(Operation.Tag, out int operation_type, out int operation_subtype);
            try
            {
                //---------------------Enter your code here-----------------------------------
                switch (operation_subtype)
                {
                    case 260/*型腔铣*/:
                        var cavityMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                        AskCutLevel(cavityMillingBuilder);

                        break;
                    case 263/*Zlevel铣*/:
                        var zlevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                        AskCutLevel(zlevelMillingBuilder);

                        break;
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Opens the dialog through theDialog. Exceptions are shown in a message box, and 0 is
        /// returned in both cases.
        /// </summary>
        public NXOpen.UIStyler.DialogResponse Show()
        {
            try
            {
                theDialog.Show();
            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Binds each field to its block by block name. The names must match the dialog layout, or
        /// the cast or a later use of the field fails.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                //---- Get the block objects ----
                group = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                enumRangeType = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumRangeType");
                enumCutLevel = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumCutLevel");
                enumDepthPerCut = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumDepthPerCut");
                doubleMaxDistance = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMaxDistance");
                doubleMaxScallopHeight = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleMaxScallopHeight");
                enumUnit = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumUnit");
                group1 = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group1");
                selection0 = (BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
                doubleZC = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleZC");
                group2 = (BlockStyler.Group)theDialog.TopBlock.FindBlock("group2");
                selection1 = (BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection1");
                doubleRangeDepth = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleRangeDepth");
                enumMeasurementOrigin = (BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumMeasurementOrigin");
                doubleDepthPerCut = (BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleDepthPerCut");
                list_box0 = (BlockStyler.ListBox)theDialog.TopBlock.FindBlock("list_box0");

                // Add and delete buttons on the list route to AddCallback and DeleteCallback
                // instead of through update_cb.
                list_box0.SetAddHandler(AddCallback);
                list_box0.SetDeleteHandler(DeleteCallback);
                // Both selection blocks are limited to faces of solid bodies, the same filter for
                // the top face and the level face.
                Selection.MaskTriple maskTriple0 = new Selection.MaskTriple(NXOpen.UF.UFConstants.UF_solid_type, NXOpen.UF.UFConstants.UF_solid_body_subtype, NXOpen.UF.UFConstants.UF_UI_SEL_FEATURE_ANY_FACE);
                Selection.MaskTriple[] mask_array0 = { maskTriple0 };
                selection0.SetSelectionFilter(Selection.SelectionAction.ClearAndEnableSpecific, mask_array0);
                selection1.SetSelectionFilter(Selection.SelectionAction.ClearAndEnableSpecific, mask_array0);

            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Dispatches on the changed block. Range-type changes rewrite the range and re-read
        /// everything, list and field edits change one level through UFCutLevels and reload, and
        /// several blocks have no handling.
        /// </summary>
        public override int update_cb(BlockStyler.UIBlock block)
        {
            try
            {
                //---------------------Enter your code here-----------------------------------
                if (block == enumRangeType)
                {
                    // Sets the operation's range type from the chosen label, then reads the whole
                    // dialog state again below, because the level list can change with the range
                    // type.
                    NXOpen.UF.UFSession.GetUFSession().CutLevels.SetRangeType(Operation.Tag, ParamClvRangeTypeMap[enumRangeType.ValueAsString], ref cut_levels);
                    uFSession.Obj.AskTypeAndSubtype(Operation.Tag, out int operation_type, out int operation_subtype);

                    switch (operation_subtype)
                    {
                        case 260/*型腔铣*/:
                            var cavityMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                            AskCutLevel(cavityMillingBuilder);
                            break;
                        case 263/*Zlevel铣*/:
                            var zlevelMillingBuilder = WorkPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                            AskCutLevel(zlevelMillingBuilder);

                            break;
                        default:
                            break;
                    }
                }
                else if (block == enumCutLevel)
                {
                    // A change to either enumCutLevel or enumDepthPerCut toggles field visibility
                    // from the depth-per-cut label alone.
                    if (enumDepthPerCut.ValueAsString == SetCutLevelRes.Constant)
                    {
                        StepoverTypeShow(true);
                    }
                    else
                    {
                        StepoverTypeShow(false);
                    }
                }
                else if (block == enumDepthPerCut)
                {
                    if (enumDepthPerCut.ValueAsString == SetCutLevelRes.Constant)
                    {
                        StepoverTypeShow(true);
                    }
                    else
                    {
                        StepoverTypeShow(false);
                    }
                }
                else if (block == doubleMaxDistance)
                {
                }
                else if (block == doubleMaxScallopHeight)
                {
                }
                else if (block == enumUnit)
                {
                }
                else if (block == selection0)
                {
                }
                else if (block == doubleZC)
                {
                }
                else if (block == selection1)
                {
                    try
                    {
                        // Only the first selected face is used. An empty selection throws here and
                        // is reported by the inner catch below.
                        Tag tag = ((Face)selection1.GetSelectedObjects()[0]).Tag;
                        CamFace face = new CamFace((Face)selection1.GetSelectedObjects()[0]);
                        if (add)
                        {
                            // Adds one level at the picked face with the depth from
                            // doubleDepthPerCut. The add flag is cleared so the next pick edits
                            // instead.
                            uFSession.CutLevels.AddLevelsUsingGeom(Operation.Tag, 1, ref tag,
                                doubleDepthPerCut.Value, ref cut_levels);
                            add = false;

                            RefreshCutLevelData();
                            // The new level's position is not known in advance, so the refreshed
                            // levels are searched for the face tag from level 1 on. A match at
                            // level i selects list item i - 1, and the search stops at the first
                            // match.
                            for (int i = 1; i < cut_levels.num_levels; i++)
                            {
                                if (cut_levels.cut_levels[i].entity_tag == tag)
                                {
                                    list_box0.SelectedItemIndex = i - 1;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Check if there's a selected item in the UI list
                            if (list_box0.SelectedItemIndex < 0) return 0;

                            // Without an add pending, the picked face replaces the geometry of the
                            // selected level. For example, list item 2 edits level 3, keeping that
                            // level's own local cut depth.
                            int levelIndex = list_box0.SelectedItemIndex + 1;
                            uFSession.CutLevels.EditLevelUsingGeom(Operation.Tag,
                                levelIndex, tag,
                                cut_levels.cut_levels[levelIndex].local_cut_depth, ref cut_levels);
                            RefreshCutLevelData();
                        }
                    }

                    catch (Exception ex)
                    {
                        // Errors from either the add or the edit branch are shown with the
                        // face-selection-conflict title and the exception text.
                        NXOpen.UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.FaceSelectionConflict, NXOpen.NXMessageBox.DialogType.Error, "SetCutLevel" + ex.Message + ex.StackTrace);
                    }
                }
                else if (block == doubleRangeDepth)
                {
                    if (list_box0.SelectedItemIndex < 0) return 0;

                    int levelIndex = list_box0.SelectedItemIndex + 1;
                    // The field holds depth below the top level, so it is turned back into an
                    // absolute z. For example, a top z of 50 and a depth of 20 move the level to z
                    // 30; the level's local cut depth is kept.
                    double zlevel = cut_levels.cut_levels[0].z_level - doubleRangeDepth.Value;
                    uFSession.CutLevels.EditLevelUsingZ(Operation.Tag,
                        levelIndex, zlevel, cut_levels.cut_levels[levelIndex].local_cut_depth, ref cut_levels);

                    RefreshCutLevelData();
                }
                else if (block == enumMeasurementOrigin)
                {

                }
                else if (block == doubleDepthPerCut)
                {
                    if (list_box0.SelectedItemIndex < 0) return 0;

                    int levelIndex = list_box0.SelectedItemIndex + 1;
                    // Keeps the level's z and replaces only its local cut depth with the field
                    // value.
                    uFSession.CutLevels.EditLevelUsingZ(Operation.Tag, levelIndex,
                        cut_levels.cut_levels[levelIndex].z_level, doubleDepthPerCut.Value, ref cut_levels);

                    RefreshCutLevelData();
                }

                else if (block == list_box0)
                {

                    // Picking a list item cancels any add started from AddCallback, so the next
                    // face pick edits this item.
                    add = false;
                    if (list_box0.SelectedItemIndex < 0) return 0;
                    int levelIndex = list_box0.SelectedItemIndex + 1;
                    // Shows the item's depth below the top level. For example, a top z of 50 and a
                    // level z of 30 display 20; the item's local cut depth and face are loaded
                    // into the other controls.
                    double zlevel = cut_levels.cut_levels[0].z_level - cut_levels.cut_levels[levelIndex].z_level;
                    doubleRangeDepth.Value = zlevel;
                    doubleDepthPerCut.Value = cut_levels.cut_levels[levelIndex].local_cut_depth;
                    SyncSelection1ForLevel(levelIndex);
                }
            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Starts an add. The flag is set and selection1 is cleared, so the level is created only
        /// when a face is then picked in selection1.
        /// </summary>
        public int AddCallback(BlockStyler.ListBox list_box)
        {

            add = true;
            selection1.SetSelectedObjects(Array.Empty<TaggedObject>());
            return 0;
        }

        /// <summary>
        /// Deletes the level behind the selected list item, where item i is level i + 1, and
        /// reloads the list. Without a selection it does nothing.
        /// </summary>
        public int DeleteCallback(BlockStyler.ListBox list_box)
        {
            //---------------------Enter your code here-----------------------------------
            if (list_box0.SelectedItemIndex < 0) return 0;

            int levelIndex = list_box0.SelectedItemIndex + 1;
            int idx = list_box0.SelectedItemIndex;

            uFSession.CutLevels.DeleteLevel(Operation.Tag, levelIndex, ref cut_levels);
            RefreshCutLevelData();

            return 0;
        }

        /// <summary>
        /// The dynamic parameter lets one body serve both the cavity and the Z-level builder,
        /// because member calls resolve at run time. The method consumes the builder: it commits
        /// and destroys it before reading levels through the native call.
        /// </summary>
        private void AskCutLevel(dynamic bulider)
        {
            bulider.CutLevel.InitializeData();

            // GetKey turns each builder enum back into its localized label so the enumerations
            // show the operation's current values.
            enumRangeType.ValueAsString = RangeTypesMap.GetKey(bulider.CutLevel.RangeType);
            enumCutLevel.ValueAsString = TypesMap.GetKey(bulider.CutLevel.CutLevelType);

            enumDepthPerCut.ValueAsString = StepoverTypesMap.GetKey(bulider.CutLevel.GlobalDepthPerCut.StepoverType);

            // Only the value for the active stepover type is read, and the matching fields are
            // shown.
            if (bulider.CutLevel.GlobalDepthPerCut.StepoverType == StepoverBuilder.StepoverTypes.ConstantDistance)
            {
                doubleMaxDistance.Value = bulider.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value;
                enumUnit.ValueAsString = ParamValueIntentMap.GetKey(bulider.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent);
                StepoverTypeShow(true);
            }
            else
            {
                doubleMaxScallopHeight.Value = bulider.CutLevel.GlobalDepthPerCut.ScallopBuilder.Value;
                StepoverTypeShow(false);
            }

            // The top z of the cut range fills doubleZC.
            doubleZC.Value = bulider.CutLevel.TopZc;

            // The builder is committed and destroyed first, and the cut levels are then loaded
            // directly through LoadCutLevels into cut_levels.
            bulider.Commit();
            bulider.Destroy();

            // 直接用 UFCutLevels API 读取数据，不依赖 builder 属性赋值
            LoadCutLevels(Operation.Tag, out cut_levels);

            // A face is selected only if it is one of the electrode's DirectionTopFaces and its
            // tag equals the entity tag of level 0 (top) or level 1 (first level). Otherwise the
            // selection is left empty.
            List<Face> topFaces = new List<Face>();
            List<Face> bottomFaces = new List<Face>();
            foreach (var item in Electrode.DirectionTopFaces)
            {
                if (item.NxTag == cut_levels.cut_levels[0].entity_tag)
                {
                    topFaces.Add(item.Face);
                }
                if (item.NxTag == cut_levels.cut_levels[1].entity_tag)
                {
                    bottomFaces.Add(item.Face);
                }
            }
            selection0.SetSelectedObjects(topFaces.ToArray());
            selection1.SetSelectedObjects(bottomFaces.ToArray());

            // Levels 0 and 1 are read directly, so fewer than two levels makes the indexing throw,
            // and the exception is reported by the calling callback.
            doubleRangeDepth.Value = cut_levels.cut_levels[0].z_level - cut_levels.cut_levels[1].z_level;
            doubleDepthPerCut.Value = cut_levels.cut_levels[1].local_cut_depth;
            List<string> listOption = new List<string>();
            // One list item per level from 1 on. Each shows depth below the top and local cut
            // depth through the CutLevelFormat resource.
            for (int i = 1; i < cut_levels.num_levels; i++)
            {
                double z = cut_levels.cut_levels[0].z_level - cut_levels.cut_levels[i].z_level;
                listOption.Add(string.Format(ElectrodeProgramRes.CutLevelFormat, z, cut_levels.cut_levels[i].local_cut_depth));
            }
            list_box0.SetListItems(listOption.ToArray());
        }

        /// <summary>
        /// 刷新切削层数据并同步列表及当前选中层的控件（doubleRangeDepth/doubleDepthPerCut/selection1）
        /// </summary>
        private void RefreshCutLevelData()
        {
            // Replaces the shared snapshot, so every later index refers to the operation's current
            // levels.
            LoadCutLevels(Operation.Tag, out cut_levels);

            // 刷新列表
            var listOption = new List<string>();
            for (int i = 1; i < cut_levels.num_levels; i++)
            {
                double z = cut_levels.cut_levels[0].z_level - cut_levels.cut_levels[i].z_level;
                listOption.Add(string.Format(ElectrodeProgramRes.CutLevelFormat, z, cut_levels.cut_levels[i].local_cut_depth));
            }
            list_box0.SetListItems(listOption.ToArray());

            // 刷新当前选中项的详情 + selection1 面选择
            if (list_box0.SelectedItemIndex >= 0 && list_box0.SelectedItemIndex < cut_levels.num_levels - 1)
            {
                // The bounds test above matters after a delete: with levels 0..3 only list items
                // 0..2 are valid, so a stale index 3 falls through to the reset branch.
                int levelIndex = list_box0.SelectedItemIndex + 1;
                doubleRangeDepth.Value = cut_levels.cut_levels[0].z_level - cut_levels.cut_levels[levelIndex].z_level;
                doubleDepthPerCut.Value = cut_levels.cut_levels[levelIndex].local_cut_depth;
                SyncSelection1ForLevel(levelIndex);
            }
            else
            {
                // With no valid selection the detail fields fall back to depth 0, the item's depth
                // per cut and an empty face selection.
                doubleRangeDepth.Value = 0;
                doubleDepthPerCut.Value = CutDepth;
                selection1.SetSelectedObjects(Array.Empty<TaggedObject>());
            }
        }

        /// <summary>
        /// 根据选中的加工层索引，通过 entity_tag 在 DirectionTopFaces 中查找对应面，
        /// 设置到 selection1 中
        /// </summary>
        private void SyncSelection1ForLevel(int levelIndex)
        {
            // A level with a null entity tag is not tied to a face, and the selection is simply
            // cleared.
            NXOpen.Tag entityTag = cut_levels.cut_levels[levelIndex].entity_tag;
            if (entityTag != NXOpen.Tag.Null)
            {
                // 优先在 DirectionTopFaces 中按 NxTag 查找
                CamFace face = Electrode.DirectionTopFaces.FirstOrDefault(f => f.NxTag == entityTag);
                // Faces outside DirectionTopFaces cannot be shown even if the level has geometry;
                // the selection is cleared instead.
                if (face != null)
                {
                    selection1.SetSelectedObjects(new NXOpen.TaggedObject[] { face.Face });
                    return;
                }
            }

            // 回退：清空选择
            selection1.SetSelectedObjects(Array.Empty<TaggedObject>());
        }

        /// <summary>
        /// Constant distance shows the distance and unit fields and hides scallop height; false
        /// shows only scallop height.
        /// </summary>
        private void StepoverTypeShow(bool show)
        {
            doubleMaxDistance.Show = show;
            enumUnit.Show = show;
            doubleMaxScallopHeight.Show = !show;
        }

        /// <summary>
        /// Returns the first object picked in selection0 as a face; an empty selection makes the
        /// indexing throw.
        /// </summary>
        private Face GetTopFace()
        {
            return (Face)selection0.GetSelectedObjects()[0];
        }

        /// <summary>
        /// Copies the native cut-levels data for an operation into the managed struct. A non-zero
        /// return code is raised as an NXException. Otherwise each level record is marshaled one by
        /// one from the native arrays.
        /// </summary>
        public static void LoadCutLevels(NXOpen.Tag operationTag, out NXOpen.UF.UFCutLevels.CutLevelsStruct cutLevels)
        {
            IntPtr intPtr;
            int errorCode = _CUT_LEVELS_load(operationTag, out intPtr);
            if (errorCode != 0)
            {
                throw NXOpen.NXException.Create(errorCode);
            }

            // Reads the native header holding the counts and array pointers.
            _CutLevelsStruct _local = (_CutLevelsStruct)Marshal.PtrToStructure(intPtr, typeof(_CutLevelsStruct));
            cutLevels = default;
            cutLevels.num_levels = _local.num_levels;
            // Records are read by advancing a 64-bit address by the marshaled size. For example,
            // with a size of s, level 2 is read at base + 2s.
            int structSize = Marshal.SizeOf(typeof(NXOpen.UF.CutLevelSingle));
            int arrayLength = _local.num_levels;
            long ptr = _local.cut_levels.ToInt64();
            // With zero levels the array stays null; with levels but a null pointer it keeps
            // default entries.
            if (arrayLength > 0)
            {
                cutLevels.cut_levels = new NXOpen.UF.CutLevelSingle[arrayLength];
            }

            if (ptr != 0)
            {
                for (int i = 0; i < arrayLength; i++)
                {
                    cutLevels.cut_levels[i] = (NXOpen.UF.CutLevelSingle)Marshal.PtrToStructure(new IntPtr(ptr), typeof(NXOpen.UF.CutLevelSingle));
                    ptr += structSize;
                }
            }
            // Only the local copy's pointer is cleared; the native memory it addressed is not
            // touched here.
            _local.cut_levels = IntPtr.Zero;
            cutLevels.num_top_off_levels = _local.num_top_off_levels;
            arrayLength = _local.num_top_off_levels;
            structSize = Marshal.SizeOf(typeof(NXOpen.UF.CutLevelSingle));
            // Top-off levels are copied the same way as the main levels, with the same empty and
            // null-pointer cases.
            long topOffPtr = _local.top_off_levels.ToInt64();
            if (arrayLength > 0)
            {
                cutLevels.top_off_levels = new NXOpen.UF.CutLevelSingle[arrayLength];
            }

            if (topOffPtr != 0)
            {
                for (int i = 0; i < arrayLength; i++)
                {
                    cutLevels.top_off_levels[i] = (NXOpen.UF.CutLevelSingle)Marshal.PtrToStructure(new IntPtr(topOffPtr), typeof(NXOpen.UF.CutLevelSingle));
                    topOffPtr += structSize;
                }
            }
            _local.top_off_levels = IntPtr.Zero;
        }
    }
}
