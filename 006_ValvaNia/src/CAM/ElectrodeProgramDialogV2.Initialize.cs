/*
 * Runs the setup step of a BlockStyler dialog: it looks up every UI block by its id in the
 * dialog's top block and stores it in a typed field, creates the CAM helper if there is none yet,
 * registers the tree callbacks, and then calls ConfigureMaterialLists. Most blocks are bound with
 * a direct cast, but a few go through FindOptionalBlock, which returns null instead of failing.
 * _initializeSucceeded records whether that whole sequence finished. Any exception is logged and
 * shown to the user rather than rethrown.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using GalnoZo.CAM;
using ValvaNia.Base;

namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2 : DialogBase
    {
        /// <summary>
        /// Reassigned from CamConfigData.Config on every initialize_cb call, before the try block,
        /// so an exception while reading it is not caught by that method's handler.
        /// </summary>
        private CamConfig camConfig;
        /// <summary>
        /// Created only when still null, so a repeated initialize_cb keeps the existing helper and
        /// its state.
        /// </summary>
        private ElectrodeProgramHelperV2 camHelper;
        /// <summary>
        /// Passed to the helper's constructor only at the moment the helper is created; changes to
        /// this field afterwards are not forwarded to the helper by initialize_cb.
        /// </summary>
        private Data.WorkingScheme _workingScheme;
        /// <summary>
        /// Becomes true only after every block lookup, all handler registrations and
        /// ConfigureMaterialLists have completed without throwing; any failure leaves it false.
        /// </summary>
        private bool _initializeSucceeded;

        #region UI blocks

        /// <summary>
        /// Each field below is bound in initialize_cb by a block id equal to its name. A direct
        /// cast throws InvalidCastException if the block found has a different type, which sends
        /// initialization to the catch block.
        /// </summary>
        private TabControl tabControl;
        private Group tabPage1;
        private Button buttonAnalyze;
        private Button buttonAuto;
        private Enumeration enumToolLibrary;
        /// <summary>
        /// Bound through FindOptionalBlock, so this can be null and must be checked before use.
        /// </summary>
        private StringBlock stringSparkGap;
        private Button buttonPrevious;
        private Button buttonNext;
        private Button buttonApply;
        private Button buttonShowMore;
        /// <summary>
        /// Optional block; null when the lookup fails or the block is not a Button.
        /// </summary>
        private Button buttonShowDetailed;
        private Group group;
        private Button buttonRough;
        private Button buttonRestRough;
        private Button buttonDatum;
        private Button buttonSemiFinish;
        private Button buttonFinish;
        private Button buttonEngraving;
        private Button buttonAddGroup;
        private StringBlock stringElectrodeId;
        private ScrolledWindow WindowLeft;
        private Button buttonDynamicProperty;
        private Button buttonDynamicCircle;
        private Button buttonSurfaceOffset;
        private Button buttonSetArea;
        private Button buttonSetCutLevel;
        private Button buttonSetCutDirection;
        private Button buttonEngagePoint;
        private Button buttonCheckBody;
        private Button buttonTrimBoundary;
        private Button buttonText;
        private Tree treeProgram;
        private Button buttonCopy;
        private Button buttonMore;
        private Button buttonEditDefaultTool;
        private Button buttonEditReferenceTool;
        private Button buttonDelete;
        private Button buttonUpProgram;
        private Button buttonDownProgram;
        private TabControl tabControl1;
        private Group tabPage2;
        private Tree treeManufacturingScheme;
        private ScrolledWindow swImage;
        private DrawingArea drawingArea0;
        /// <summary>
        /// Optional block; null when unavailable, so any code writing the scheme description has to
        /// allow for that.
        /// </summary>
        private MultilineString msSchemeDescription;
        private ScrolledWindow swSchemeInfo;
        private StringBlock stringTool;
        private StringBlock stringMachiningMethod;
        private StringBlock stringPartSideStock;
        private StringBlock stringFloorStock;
        private StringBlock stringTolerance;
        private Group tabPage4;
        private Table table2;
        private Label label013;
        private Label label012;
        private Toggle useRough;
        private StringBlock stringRoughMaterials;
        private DoubleBlock RoughGap;
        private Toggle useSemiFinish;
        private StringBlock stringSemiFinishMaterials;
        private DoubleBlock SemiFinishGap;
        private Toggle useFine;
        private StringBlock stringFinishMaterials;
        private DoubleBlock FinishGap;
        private Enumeration emumMachineType;
        private Button btSynchronizeToolLibrary;
        private DoubleBlock doubleDatumProtectionAllowance;
        private DoubleBlock doubleScanningHeight;
        private Enumeration enumProcessingMethod;
        private Group tabPage3;
        private Toggle toggleShopDocumentation;
        private Toggle togglePost;
        /// <summary>
        /// Optional block; may be null.
        /// </summary>
        private Toggle toggleUpload;
        private Enumeration enumElectrodePostTemplate;
        private Button buttonStart;
        private Table table1;
        private Toggle toggleGougeCheck;
        private Toggle toggleToolCollisionCheck;
        private Tree treeMachine;
        private Group tabPage5;
        private Tree treeTemplate;
        private Button buttonHide;
        private Toggle toggleGroupBy;
        private Group tabPage;
        private Button buttonOpen;
        /// <summary>
        /// Optional block; may be null.
        /// </summary>
        private Button buttonDeletetree;
        private Tree treeWorkpiece;
        private Enumeration enumMCS;
        private IntegerBlock integerRough;
        private IntegerBlock integerSemiFinish;
        private IntegerBlock integerFinish;
        private Group group2;
        private Button buttonCreateTool;
        private Button buttonGenerate;
        private Toggle toggleAllowGeneration;
        private Toggle toggleSphericalMillR;

        #endregion

        /// <summary>
        /// The order matters: blocks are bound first, then the helper is created, then callbacks
        /// are attached, and ConfigureMaterialLists runs last. A failed lookup therefore stops the
        /// method before any tree handler is registered.
        /// </summary>
        public override void initialize_cb()
        {
            // Reset at the start so a failed re-run cannot leave behind a true value from an
            // earlier successful run.
            _initializeSucceeded = false;
            camConfig = CamConfigData.Config;

            // Logs a BEGIN entry under the PAGE category with the work part name and electrode id.
            // It uses the Safe* helpers, presumably so that logging does not throw before the try
            // block.
            ElectrodeProgramLogV2.Write("PAGE", "BEGIN 初始化电极页面 | 部件=" + SafeWorkPartName() + " | 工程=" + SafeElectrodeId());

            try
            {
                // The id strings must match the block ids in the dialog layout exactly; a wrong
                // type on any of these direct casts aborts the rest of the bindings.
                tabControl = (TabControl)theDialog.TopBlock.FindBlock("tabControl");
                tabPage1 = (Group)theDialog.TopBlock.FindBlock("tabPage1");
                buttonAnalyze = (Button)theDialog.TopBlock.FindBlock("buttonAnalyze");
                buttonAuto = (Button)theDialog.TopBlock.FindBlock("buttonAuto");
                enumToolLibrary = (Enumeration)theDialog.TopBlock.FindBlock("enumToolLibrary");
                // Goes through FindOptionalBlock instead of a cast, so a missing or differently
                // typed block leaves the field null rather than failing initialization.
                stringSparkGap = FindOptionalBlock<StringBlock>("stringSparkGap");
                buttonPrevious = (Button)theDialog.TopBlock.FindBlock("buttonPrevious");
                buttonNext = (Button)theDialog.TopBlock.FindBlock("buttonNext");
                buttonApply = (Button)theDialog.TopBlock.FindBlock("buttonApply");
                buttonShowMore = (Button)theDialog.TopBlock.FindBlock("buttonShowMore");
                buttonShowDetailed = FindOptionalBlock<Button>("buttonShowDetailed");
                group = (Group)theDialog.TopBlock.FindBlock("group");
                buttonRough = (Button)theDialog.TopBlock.FindBlock("buttonRough");
                buttonRestRough = (Button)theDialog.TopBlock.FindBlock("buttonRestRough");
                buttonDatum = (Button)theDialog.TopBlock.FindBlock("buttonDatum");
                buttonSemiFinish = (Button)theDialog.TopBlock.FindBlock("buttonSemiFinish");
                buttonFinish = (Button)theDialog.TopBlock.FindBlock("buttonFinish");
                buttonEngraving = (Button)theDialog.TopBlock.FindBlock("buttonEngraving");
                buttonAddGroup = (Button)theDialog.TopBlock.FindBlock("buttonAddGroup");
                stringElectrodeId = (StringBlock)theDialog.TopBlock.FindBlock("stringElectrodeId");
                WindowLeft = (ScrolledWindow)theDialog.TopBlock.FindBlock("WindowLeft");
                buttonDynamicProperty = (Button)theDialog.TopBlock.FindBlock("buttonDynamicProperty");
                buttonDynamicCircle = (Button)theDialog.TopBlock.FindBlock("buttonDynamicCircle");
                buttonSurfaceOffset = (Button)theDialog.TopBlock.FindBlock("buttonSurfaceOffset");
                buttonSetArea = (Button)theDialog.TopBlock.FindBlock("buttonSetArea");
                buttonSetCutLevel = (Button)theDialog.TopBlock.FindBlock("buttonSetCutLevel");
                buttonSetCutDirection = (Button)theDialog.TopBlock.FindBlock("buttonSetCutDirection");
                buttonEngagePoint = (Button)theDialog.TopBlock.FindBlock("buttonEngagePoint");
                buttonCheckBody = (Button)theDialog.TopBlock.FindBlock("buttonCheckBody");
                buttonTrimBoundary = (Button)theDialog.TopBlock.FindBlock("buttonTrimBoundary");
                treeProgram = (Tree)theDialog.TopBlock.FindBlock("treeProgram");
                buttonCopy = (Button)theDialog.TopBlock.FindBlock("buttonCopy");
                buttonMore = (Button)theDialog.TopBlock.FindBlock("buttonMore");
                buttonEditDefaultTool = (Button)theDialog.TopBlock.FindBlock("buttonEditDefaultTool");
                buttonEditReferenceTool = (Button)theDialog.TopBlock.FindBlock("buttonEditReferenceTool");
                buttonDelete = (Button)theDialog.TopBlock.FindBlock("buttonDelete");
                buttonUpProgram = (Button)theDialog.TopBlock.FindBlock("buttonUpProgram");
                buttonDownProgram = (Button)theDialog.TopBlock.FindBlock("buttonDownProgram");

                // Blocks for the manufacturing-scheme page: its tree, preview image area and the
                // read-only scheme detail fields.
                tabControl1 = (TabControl)theDialog.TopBlock.FindBlock("tabControl1");
                tabPage2 = (Group)theDialog.TopBlock.FindBlock("tabPage2");
                treeManufacturingScheme = (Tree)theDialog.TopBlock.FindBlock("treeManufacturingScheme");
                swImage = (ScrolledWindow)theDialog.TopBlock.FindBlock("swImage");
                drawingArea0 = (DrawingArea)theDialog.TopBlock.FindBlock("drawingArea0");
                msSchemeDescription = FindOptionalBlock<MultilineString>("msSchemeDescription");
                swSchemeInfo = (ScrolledWindow)theDialog.TopBlock.FindBlock("swSchemeInfo");
                stringTool = (StringBlock)theDialog.TopBlock.FindBlock("stringTool");
                stringMachiningMethod = (StringBlock)theDialog.TopBlock.FindBlock("stringMachiningMethod");
                stringPartSideStock = (StringBlock)theDialog.TopBlock.FindBlock("stringPartSideStock");
                stringFloorStock = (StringBlock)theDialog.TopBlock.FindBlock("stringFloorStock");
                stringTolerance = (StringBlock)theDialog.TopBlock.FindBlock("stringTolerance");
                group2 = (Group)theDialog.TopBlock.FindBlock("group2");

                // Blocks for the material and gap settings: one toggle, materials string and gap
                // value per stage (rough, semi-finish, finish), plus the datum and scanning
                // parameters.
                tabPage4 = (Group)theDialog.TopBlock.FindBlock("tabPage4");
                table2 = (Table)theDialog.TopBlock.FindBlock("table2");
                label013 = (Label)theDialog.TopBlock.FindBlock("label013");
                label012 = (Label)theDialog.TopBlock.FindBlock("label012");
                useRough = (Toggle)theDialog.TopBlock.FindBlock("useRough");
                stringRoughMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringRoughMaterials");
                RoughGap = (DoubleBlock)theDialog.TopBlock.FindBlock("RoughGap");
                useSemiFinish = (Toggle)theDialog.TopBlock.FindBlock("useSemiFinish");
                stringSemiFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringSemiFinishMaterials");
                SemiFinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("SemiFinishGap");
                useFine = (Toggle)theDialog.TopBlock.FindBlock("useFine");
                stringFinishMaterials = (StringBlock)theDialog.TopBlock.FindBlock("stringFinishMaterials");
                FinishGap = (DoubleBlock)theDialog.TopBlock.FindBlock("FinishGap");
                doubleDatumProtectionAllowance = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDatumProtectionAllowance");
                doubleScanningHeight = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleScanningHeight");
                enumProcessingMethod = (Enumeration)theDialog.TopBlock.FindBlock("enumProcessingMethod");

                // Blocks for the output page: documentation, post and upload toggles, the post
                // template, the check toggles and the machine tree.
                tabPage3 = (Group)theDialog.TopBlock.FindBlock("tabPage3");
                toggleShopDocumentation = (Toggle)theDialog.TopBlock.FindBlock("toggleShopDocumentation");
                togglePost = (Toggle)theDialog.TopBlock.FindBlock("togglePost");
                toggleUpload = FindOptionalBlock<Toggle>("toggleUpload");
                enumElectrodePostTemplate = (Enumeration)theDialog.TopBlock.FindBlock("enumElectrodePostTemplate");
                buttonStart = (Button)theDialog.TopBlock.FindBlock("buttonStart");
                table1 = (Table)theDialog.TopBlock.FindBlock("table1");
                toggleGougeCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleGougeCheck");
                toggleToolCollisionCheck = (Toggle)theDialog.TopBlock.FindBlock("toggleToolCollisionCheck");
                treeMachine = (Tree)theDialog.TopBlock.FindBlock("treeMachine");

                tabPage5 = (Group)theDialog.TopBlock.FindBlock("tabPage5");
                treeTemplate = (Tree)theDialog.TopBlock.FindBlock("treeTemplate");

                // The remaining bindings are not grouped by page; several are controls declared
                // earlier in the field list.
                tabPage = (Group)theDialog.TopBlock.FindBlock("tabPage");
                buttonOpen = (Button)theDialog.TopBlock.FindBlock("buttonOpen");
                buttonDeletetree = FindOptionalBlock<Button>("buttonDeletetree");
                buttonCreateTool = (Button)theDialog.TopBlock.FindBlock("buttonCreateTool");
                treeWorkpiece = (Tree)theDialog.TopBlock.FindBlock("treeWorkpiece");
                buttonText = (Button)theDialog.TopBlock.FindBlock("buttonText");
                enumMCS = (Enumeration)theDialog.TopBlock.FindBlock("enumMCS");
                integerRough = (IntegerBlock)theDialog.TopBlock.FindBlock("integerRough");
                integerSemiFinish = (IntegerBlock)theDialog.TopBlock.FindBlock("integerSemiFinish");
                integerFinish = (IntegerBlock)theDialog.TopBlock.FindBlock("integerFinish");
                buttonHide = (Button)theDialog.TopBlock.FindBlock("buttonHide");
                toggleGroupBy = (Toggle)theDialog.TopBlock.FindBlock("toggleGroupBy");
                emumMachineType = (Enumeration)theDialog.TopBlock.FindBlock("emumMachineType");
                btSynchronizeToolLibrary = (Button)theDialog.TopBlock.FindBlock("btSynchronizeToolLibrary");
                buttonGenerate = (Button)theDialog.TopBlock.FindBlock("buttonGenerate");
                toggleAllowGeneration = (Toggle)theDialog.TopBlock.FindBlock("toggleAllowGeneration");
                toggleSphericalMillR = (Toggle)theDialog.TopBlock.FindBlock("toggleSphericalMillR");

                // Creates the helper lazily, only when it is still null. It receives the current
                // _workingScheme.
                if (camHelper == null)
                {
                    camHelper = new ElectrodeProgramHelperV2(_workingScheme);
                }

                // Registers the program tree's callbacks for selection, drag-and-drop permission
                // and drop, default action, label editing, edit-control options and the context
                // menu. All of these must exist as methods on this partial class.
                treeProgram.SetOnSelectHandler(OnSelectProgramCallback);
                treeProgram.SetIsDropAllowedHandler(IsDropAllowedCallback);
                treeProgram.SetIsDragAllowedHandler(IsDragAllowedCallback);
                treeProgram.SetOnDropHandler(OnDropCallback);
                treeProgram.SetOnDefaultActionHandler(OnDefaultProgramActionCallback);
                treeProgram.SetOnBeginLabelEditHandler(OnBeginProgramLabelEditCallback);
                treeProgram.SetOnEndLabelEditHandler(OnEndProgramLabelEditCallback);
                treeProgram.SetAskEditControlHandler(AskEditProgramControlCallback);
                treeProgram.SetOnEditOptionSelectedHandler(OnEditOptionSelectedProgramCallback);
                treeProgram.SetOnMenuHandler(TreeProgramMenu);
                treeProgram.SetOnMenuSelectionHandler(TreeProgramMenuSelection);

                // The scheme tree gets its own set of callbacks, including custom column sorting
                // and a separate context menu.
                treeManufacturingScheme.SetOnSelectHandler(OnSelectcallback);
                treeManufacturingScheme.SetColumnSortHandler(ColumnProgramSortcallback);
                treeManufacturingScheme.SetOnMenuHandler(TreeManuMenu);
                treeManufacturingScheme.SetOnMenuSelectionHandler(TreeManuMenuSelection);
                treeManufacturingScheme.SetOnDefaultActionHandler(OnDefaultActionCallback);

                // Both of these trees react only to state changes; no selection handler is
                // attached to them here.
                treeMachine.SetOnStateChangeHandler(MachineOnStateChangeCallback);
                treeTemplate.SetOnStateChangeHandler(OnStateChangecallback);

                treeWorkpiece.SetOnSelectHandler(OnSelectWorkpieceCallback);
                treeWorkpiece.SetOnDefaultActionHandler(OnDefaultWorkpieceActionCallback);

                // Runs after all bindings, inside the try block, so an exception here also leaves
                // _initializeSucceeded false and is reported through the catch.
                ConfigureMaterialLists();
                // Set only at this point, once every earlier step has returned normally.
                _initializeSucceeded = true;

                // The END entry is written only on success; on a failure the log contains BEGIN
                // followed by the exception entry instead.
                ElectrodeProgramLogV2.Write("PAGE", "END 初始化电极页面完成 | 部件=" + SafeWorkPartName());
            }
            catch (Exception ex)
            {
                // Written again here so the flag is false on every path through the catch,
                // whatever step threw.
                _initializeSucceeded = false;
                // Records the exception with the part name under the same PAGE category as the
                // BEGIN entry.
                ElectrodeProgramLogV2.WriteException("PAGE", "初始化电极页面失败 | 部件=" + SafeWorkPartName(), ex);
                // The exception is shown to the user and not rethrown, so initialize_cb returns
                // normally. Fields bound before the failure stay set, while later ones stay null.
                ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex);
            }
        }

        /// <summary>
        /// Used for blocks the dialog layout may not contain. It returns null in two cases: when
        /// FindBlock throws, and when the block found is not of type T. It never throws itself.
        /// </summary>
        private T FindOptionalBlock<T>(string blockId) where T : UIBlock
        {
            try
            {
                // The "as" conversion yields null on a type mismatch instead of raising
                // InvalidCastException as the direct casts in initialize_cb do.
                return theDialog.TopBlock.FindBlock(blockId) as T;
            }
            catch (Exception ex)
            {
                // Writes only to the trace listeners with the block id, message and stack trace;
                // nothing is shown to the user and ElectrodeProgramLogV2 is not used.
                System.Diagnostics.Trace.TraceInformation("Optional block '{0}' is unavailable in ElectrodeProgramDialogV2: {1}", blockId, ex.Message + ex.StackTrace);
                // Callers receive null here and must guard every use of an optional field.
                return null;
            }
        }
    }
}
