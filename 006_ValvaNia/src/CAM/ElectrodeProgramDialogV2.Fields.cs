using System.Collections.Generic;
using GalnoZo.CAM;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Windows.Forms;
using ValvaNia.Entity;
using Tag = NXOpen.Tag;

namespace ValvaNia.CAM
{
    /// <summary>The dialog's state fields (as ElectrodeProgramDialog holds them).</summary>
    public partial class ElectrodeProgramDialogV2
    {
        public TreeManager<object> treeManager;
        public TreeManager<object> treeProgramManager;
        TreeManager<ElectrodeDisplay> treeWorkpieceManager;
        TreeManager<ManufacturingSchemeItem> treeTemplateManager;

        readonly string customizeKey = "3e218bad-3877-4522-8b48-6c2b50f7f799";
        readonly string programCustomizeKey = "77129af1-06a7-45a6-8e07-c3aa59b6cbc3";
        readonly string templateCustomizeKey = "c8a24121-024a-4709-b996-ffdaf26d2dc7";
        readonly string workpieceCustomizeKey = "37a3653e-83f1-47e7-86d1-f12a05bd60d1";

        bool showDetail = true;
        List<ElectrodeDisplay> displays;
        StepGroup LastAddItems;
        /// <summary>
        /// These start empty rather than null, unlike LastAddItems, which stays null until
        /// something is assigned to it.
        /// </summary>
        List<OperationItemData> LastDeletedItems = new List<OperationItemData>();
        List<Node> ParentNodes = new List<Node>();

        UFSession theUfSession = UFSession.GetUFSession();
        ElectrodeAttribute EleProperty;

        /// <summary>
        /// Null in _scanningHeightUserValue means the user has entered no height.
        /// </summary>
        bool _scanningHeightUserSet = false;
        double? _scanningHeightUserValue = null;
        string _originalElectrodeId = null;

        /// <summary>
        /// Not stored in the dialog. Each read returns the current ElectrodeProgramV2.Instance.
        /// </summary>
        ElectrodeProgramV2 _electrodeProgram => ElectrodeProgramV2.Instance;

        /// <summary>How the dialog was left; read by ElectrodeProgramV2 after Show returns.</summary>
        public DialogResultEnum DialogResult;
        DialogResultEnum _pendingDialogResult;
        public WorkingScheme WorkingScheme => _workingScheme;

        // Requests the dialog hands back to ElectrodeProgramV2 when it closes.
        public bool SchemeEditingOnly { get; set; }
        public bool SingleCompletionRequested { get; set; }
        public bool BatchCompletionRequested { get; set; }
        public bool PostProcessRequested { get; set; }
        /// <summary>
        /// -1 means no electrode is pending, and real indexes start at 0.
        /// </summary>
        public int PendingElectrodeIndex { get; set; } = -1;
        /// <summary>
        /// Null until assigned, because no empty list is preset.
        /// </summary>
        public List<int> PendingElectrodeDeletionIndices { get; set; }
        public OperationItemData PendingEditItem { get; set; }
        internal bool _lastProjectCompletionSucceeded;
        /// <summary>A project completion ran and succeeded in this dialog session.</summary>
        public bool CompletedInCurrentDialog => _lastProjectCompletionSucceeded;
        /// <summary>The single-electrode completion still needs its preview clean-up after close.</summary>
        public bool ShouldFinalizeSingleCompletion => SingleCompletionRequested && _lastProjectCompletionSucceeded;

        bool _baseDataLoadedSuccessfully;
        string _lastPageStateText;

        Timer _batchOpenTimer;
        Timer _materialTraceTimer;
        int _materialTraceTickCount;
        Timer _refreshDisplayTimer;

        /// <summary>
        /// Tag.Null in both fields means no toolpath is shown.
        /// </summary>
        Tag _shownToolpathPartTag = Tag.Null;
        Tag _shownToolpathOperationTag = Tag.Null;
        string _shownToolpathOperationName;

        /// <summary>
        /// The map itself is created once, so entries are added to this instance and never to a
        /// replacement map.
        /// </summary>
        readonly Dictionary<Node, GalnoZo.Config.MachineTemplate> _machineNodes = new Dictionary<Node, GalnoZo.Config.MachineTemplate>();
        bool _machineTreeColumnsInitialized;

        /// <summary>OperationItemData.Generate values: 1 off, 2 on.</summary>
        enum GenerateState
        {
            /// <summary>
            /// The values come from OperationItemData's constants, so they follow any change to
            /// those constants.
            /// </summary>
            未生成 = OperationItemData.GenerateDisabled,
            生成 = OperationItemData.GenerateEnabled,
        }

        // The services the dialog's parts call; built once per dialog. The tree resolver and
        // controller need the program tree and are built in LoadBaseDataCore.
        readonly ElectrodeProgramLoadedProgramServiceV2 _loadedProgramService = new ElectrodeProgramLoadedProgramServiceV2();
        readonly ElectrodeProgramExecutionStateV2 _executionState = new ElectrodeProgramExecutionStateV2();
        readonly ElectrodeProgramGenerationServiceV2 _generationService = new ElectrodeProgramGenerationServiceV2();
        readonly ElectrodeProgramCamProgramServiceV2 _camProgramService = new ElectrodeProgramCamProgramServiceV2();
        readonly CutAreaFaceTransferServiceV2 _cutAreaFaceTransferService = new CutAreaFaceTransferServiceV2();
        readonly ElectrodeProgramTreeMutationServiceV2 _treeMutationService;
        readonly ElectrodeProgramLoadedProgramMutationServiceV2 _loadedProgramMutationService;
        readonly ElectrodeProgramLoadedProgramCompletionServiceV2 _loadedProgramCompletionService;
        readonly ElectrodeProgramGenerationCoordinatorV2 _generationCoordinator;
        readonly ElectrodeProgramToolServiceV2 _toolService;
        readonly ElectrodeProgramOperationValidatorV2 _operationValidator;
        readonly ElectrodeProgramOperationEditorV2 _operationEditor;
        readonly ElectrodeProgramImagePresenterV2 _drawingAreaImagePresenter;
        /// <summary>
        /// Not readonly, because they are assigned after construction, and both are null until
        /// then.
        /// </summary>
        ElectrodeProgramTreeNodeResolverV2 _treeNodeResolver;
        ElectrodeProgramTreeControllerV2 _treeController;

        public ElectrodeProgramDialogV2()
        {
            _workingScheme = new WorkingScheme();
            // Field initializers run before this body, so _loadedProgramService,
            // _camProgramService and _executionState already exist when they are passed in.
            _treeMutationService = new ElectrodeProgramTreeMutationServiceV2(_loadedProgramService);
            _loadedProgramMutationService = new ElectrodeProgramLoadedProgramMutationServiceV2(_loadedProgramService);
            _loadedProgramCompletionService = new ElectrodeProgramLoadedProgramCompletionServiceV2(
                _loadedProgramService, _camProgramService);
            _generationCoordinator = new ElectrodeProgramGenerationCoordinatorV2(_executionState, SetGenerationButtonsEnabled);
            // Errors this service reports go to ShowCallbackErrorSafely under the Tip title.
            _toolService = new ElectrodeProgramToolServiceV2(
                (title, type, message) => NXOpen.UI.GetUI().NXMessageBox.Show(title, type, message),
                ex => ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex));
            // The CAM setup is looked up on each call, not captured now. With no work part the
            // lambda yields null.
            _operationValidator = new ElectrodeProgramOperationValidatorV2(
                () => NXOpen.Session.GetSession().Parts.Work?.CAMSetup,
                (type, message) => NXOpen.UI.GetUI().NXMessageBox.Show(ElectrodeProgramRes.Tip, type, message),
                ElectrodeProgramRes.SelectOperationFirst);
            // treeProgram and treeProgramManager are read only when a callback runs, so they need
            // to exist only by the time the editor calls back.
            _operationEditor = new ElectrodeProgramOperationEditorV2(
                columnId => treeProgram.GetColumnTitle(columnId),
                item => treeProgramManager.UpdateNode(item),
                () => _workingScheme.MarkAsCreated(),
                ex => ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex));
            _drawingAreaImagePresenter = new ElectrodeProgramImagePresenterV2(
                file => drawingArea0.GetProperties().SetFile("Image", file ?? ""),
                ex => ShowCallbackErrorSafely(ElectrodeProgramRes.Tip, ex));
        }
    }
}
