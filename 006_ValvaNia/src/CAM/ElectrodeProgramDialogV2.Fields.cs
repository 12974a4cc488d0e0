using System.Collections.Generic;
using GalnoZo.CAM;
using DormeTia;
using ValvaNia.Base;
using ValvaNia.CAM.Data;
using NXOpen.BlockStyler;
using NXOpen.UF;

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
        List<OperationItemData> LastDeletedItems = new List<OperationItemData>();
        List<Node> ParentNodes = new List<Node>();

        UFSession theUfSession = UFSession.GetUFSession();
        ElectrodeAttribute EleProperty;

        bool _scanningHeightUserSet = false;
        double? _scanningHeightUserValue = null;
        string _originalElectrodeId = null;

        ElectrodeProgramV2 _electrodeProgram => ElectrodeProgramV2.Instance;
    }
}
