using System;
using System.Collections.Generic;
using System.Linq;
using PelvaLio.Properties;
using ValvaNia.Base;
using ValvaNia.Entity;
using ValvaNia.ElectrodeInfo;
using ValvaNia.Utils;
using DormeTia;
using ValvaNia.ElectrodeBase;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.Drawings;
using static NXOpen.Layer;
using static NXOpen.Selection;
using NXOpen.UF;
using ValvaNia.Utils.Data;
using GalnoZo.Config;
using ValvaNia.Config;
using GalnoZo;

namespace ValvaNia.ElectrodeBatch
{
    /// <summary>
    /// The layout comes from the MirrorElectrodeDialog resource, and labels are looked up through
    /// BatchRes.
    /// </summary>
    internal class MirrorElectrodeDialog : DialogBase
    {
        /// <summary>
        /// Fixed key passed to TreeManager to identify this dialog's tree.
        /// </summary>
        private const string keyGui = "1580ad79-0a16-475d-9daf-ec8be963b263";
        #region 块UI

        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow1;
        private NXOpen.BlockStyler.Tree tree_control0;
        private NXOpen.BlockStyler.ScrolledWindow scrolledWindow;
        private NXOpen.BlockStyler.SelectObject selection0;
        private NXOpen.BlockStyler.SpecifyPlane plane0;
        private NXOpen.BlockStyler.Group group0;
        // 起始名称
        private NXOpen.BlockStyler.StringBlock stringStartName;
        // 起始图层
        private NXOpen.BlockStyler.IntegerBlock integerStartLayer;
        private NXOpen.BlockStyler.Toggle togglePreview;
        #endregion
        public DialogResultEnum DialogResult
        {
            get;
            set;
        }
        public MirrorElectrode Data
        {
            get;
            set;
        }
        /// <summary>
        /// 列表管理
        /// </summary>
        public TreeManager<ElectrodeleBodyData> TreeManager
        {
            get;
            set;
        }

        /// <summary>
        /// The mode is read once, when the dialog object is created, and decides the selection
        /// filter and whether bases are built on apply.
        /// </summary>
        private bool isAssembleMode = GalnoZo.Config.ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Assemble;
        private UFSession ufs = UFSession.GetUFSession();

        public MirrorElectrodeDialog()
        {
            Data = new MirrorElectrode();
        }

        protected override byte[] DlxResource => Resources.MirrorElectrodeDialog;
        protected override System.Resources.ResourceManager DlxLableResource => BatchRes.ResourceManager;


        #region DialogEvent
        public override int Cancel_cb()
        {
            // OR-ing keeps any value already set, such as ColumnSetting chosen from the tree menu,
            // rather than replacing it.
            DialogResult |= DialogResultEnum.Cancel;
            TreeManager.SaveColumnLayout(true);
            return base.Cancel_cb();
        }

        public override int apply_cb()
        {
            DialogResult = DialogResultEnum.Ok;
            Data.ElectrodeNumber = stringStartName.Value;
            Data.StartLayer = integerStartLayer.Value;
            Data.SetElectrodeName();
            Data.ToDo();
            
            if (isAssembleMode)
            {
                AutoCreateNonStandardElectrodesForMirrored();
            }
            
            TreeManager.SaveColumnLayout(true);
            return 0;
        }

        public override void dialogShown_cb()
        {
            SelectionAction selectionAction = SelectionAction.ClearAndEnableSpecific;
            MaskTriple[] maskTriple;
            // Assemble mode selects components and the other mode selects solid bodies; filter_cb
            // further limits either to electrodes.
            if (isAssembleMode)
            {
                maskTriple = new MaskTriple[1];
                maskTriple[0].Type = UFConstants.UF_component_type;
                maskTriple[0].Subtype = 0;
            }
            else
            {
                maskTriple = new MaskTriple[1];
                maskTriple[0].Type = UFConstants.UF_solid_type;
                maskTriple[0].Subtype = 0;
                maskTriple[0].SolidBodySubtype = UFConstants.UF_solid_body_subtype;
            }

            // Data's defaults are pushed into the blocks, and the preview flag is taken from the
            // toggle.
            integerStartLayer.Value = Data.StartLayer;
            stringStartName.Value = Data.ElectrodeNumber;
            Data.UsePreview = togglePreview.Value;
            selection0.SetSelectionFilter(selectionAction,maskTriple );
            DialogResult = DialogResultEnum.none;
            // TreeManager exists only from this point on, and its rows are bound directly to
            // Data.Electrodeles.
            TreeManager = new TreeManager<ElectrodeleBodyData>(tree_control0, keyGui);
            TreeManager.DisplayIcon = "Mt_Electrode_Create";
            TreeManager.DataSource = Data.Electrodeles;

        }

        /// <summary>
        /// Rebuilds the tree by hand: deletes root nodes until none remain, then adds one row per
        /// electrode with layer, count, new name and new layer in columns 1 to 4.
        /// </summary>
        private void LoadDataToTree()
        {
            #region 表格加载
            // 清空表格
            while (tree_control0.RootNode != null)
            {
                Node node = tree_control0.RootNode;
                tree_control0.DeleteNode(node);
            }
            // 创建表格
            foreach (ElectrodeleBodyData electrodeleBody in Data.Electrodeles)
            {
                Node createNode = tree_control0.CreateNode(electrodeleBody.Name);
                createNode.DisplayIcon = "Mt_Electrode_Create";
                createNode.SelectedIcon = "Mt_Electrode_Create";
                tree_control0.InsertNode(createNode, null, null, Tree.NodeInsertOption.AlwaysLast);
                createNode.SetColumnDisplayText(1, electrodeleBody.Layer.ToString());
                createNode.SetColumnDisplayText(2, electrodeleBody.Count.ToString());
                createNode.SetColumnDisplayText(3, electrodeleBody.NewName);
                createNode.SetColumnDisplayText(4, electrodeleBody.NewLayer.ToString());
            }
            #endregion
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == selection0)
                {
                    // The whole selection replaces the previous one, and the electrode list is
                    // rebuilt from it before the tree is refreshed.
                    var selData = selection0.GetSelectedObjects().ToList();
                    Data.SelectElectrodes.Clear();
                    Data.SelectElectrodes.AddRange(selData);
                    Data.initData();
                    TreeManager.DataSource = Data.Electrodeles;
                    Data.ToPreview(false);
                    TreeManager.RefreshNode(true, 0);
                }
                else
                if (block == plane0)
                {
                    if (plane0.GetSelectedObjects()!=null&& plane0.GetSelectedObjects().Length>0)
                    {
                        // Only the first selected object is used as the mirror plane; clearing the
                        // block sets Data.plane to null.
                        Data.plane = (Plane)plane0.GetSelectedObjects()[0];
                    }
                    else
                    {
                        Data.plane = null;
                    }
                    Data.ToPreview(true);
                }
                else
                if (block == stringStartName)
                {
                    // Name and layer edits only rename the existing rows, so the tree is refreshed
                    // without rebuilding the list.
                    Data.ElectrodeNumber = stringStartName.Value;
                    Data.SetElectrodeName();
                    TreeManager.RefreshNode(false, 0);
                }
                else
                if (block == integerStartLayer)
                {
                    Data.StartLayer = integerStartLayer.Value;
                    Data.SetElectrodeName();
                    TreeManager.RefreshNode(false, 0);
                }
                else
                if (block == togglePreview)
                {
                    Data.UsePreview = togglePreview.Value;
                    Data.ToPreview(false);
                    TreeManager.RefreshNode(false, 0);
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown as a message, and 0 is still returned so the dialog stays
                // open.
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == selection0)
            {
                // Any object that PropertyTool does not recognise as an electrode is refused at
                // pick time.
                if (PropertyTool.IsElectrode((NXObject)selectedObject))
                {
                    return UFConstants.UF_UI_SEL_ACCEPT;
                }
                else
                {
                    return UFConstants.UF_UI_SEL_REJECT;
                }
            }
            else
            {
                return UFConstants.UF_UI_SEL_ACCEPT;
            }

        }
        #endregion

        #region 菜单

        public override void initialize_cb()
        {
            scrolledWindow1 = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow1");
            tree_control0 = (Tree)theDialog.TopBlock.FindBlock("tree_control0");
            scrolledWindow = (ScrolledWindow)theDialog.TopBlock.FindBlock("scrolledWindow");
            selection0 = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
            plane0 = (SpecifyPlane)theDialog.TopBlock.FindBlock("plane0");
            group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
            stringStartName = (StringBlock)theDialog.TopBlock.FindBlock("stringStartName");
            integerStartLayer = (IntegerBlock)theDialog.TopBlock.FindBlock("integerStartLayer");
            togglePreview = (Toggle)theDialog.TopBlock.FindBlock("togglePreview");
            tree_control0.SetOnMenuHandler(OnMenuCallback);
            tree_control0.SetOnMenuSelectionHandler(OnMenuSelectionCallback);


        }

        public void OnMenuCallback(Tree tree, Node node, int columnID)
        {
            // The context menu has a single entry, column settings, with item index 0 getting the
            // icon.
            TreeListMenu menu = tree.CreateMenu();
            menu.AddMenuItem(Convert.ToInt32(MenuID.ColumnSetting), BaseRes.ColumnSetting);
            menu.SetItemIcon(0, "Mt_Parameter");
            tree.SetMenu(menu);
        }

        public void OnMenuSelectionCallback(Tree tree, Node node, int menuItemID)
        {
            MenuID menuID = (MenuID)menuItemID;
            switch (menuID)
            {
                case MenuID.ColumnSetting:
                    // Choosing column settings closes the dialog through cancel, so the caller
                    // sees ColumnSetting, with Cancel OR-ed in by Cancel_cb.
                    DialogResult = DialogResultEnum.ColumnSetting;
                    theDialog.PerformCancel();
                    break;
                default:
                    break;
            }

        }
        #endregion

        /// <summary>
        /// 镜像电极后超孔自动生成基础板
        /// </summary>
        private void AutoCreateNonStandardElectrodesForMirrored()
        {
            // Each electrode is handled in its own try block, so a failure shows a message and
            // moves on to the next electrode.
            foreach (ElectrodeleBodyData electrodeData in Data.Electrodeles)
            {
                try
                {
                    if (electrodeData.CopyBodys == null || electrodeData.CopyBodys.Count == 0)
                    {
                        continue;
                    }
                    
                    // Only the first mirrored copy is used as the body for the base.
                    var mirroredBody = electrodeData.CopyBodys[0];
                    
                    AnalysisSteelElectrodeDataInitrial analysis = new AnalysisSteelElectrodeDataInitrial();
                    CreateElectrodeBaseData partDesignData = analysis.GetPartBodysForMirrored(
                        mirroredBody, electrodeData.Attribute, electrodeData.NewName, electrodeData.NewLayer);
                    
                    if (partDesignData == null)
                    {
                        PubTools.ShowListingWindow(CreateElectrodeBaseRes.ElectrodeDataInitFailed);
                        continue;
                    }

                    ElectrodeNonStandardData dataNonSTD = new ElectrodeNonStandardData();
                    dataNonSTD.EleData = partDesignData;
                    // Other01 is always set as the attribute type for these bases.
                    dataNonSTD.OtherAttributeTypeToLanrelor = GalnoZo.OtherAttributeTypeToLanrelorEnum.Other01;
                    
                    // Detection must run before Initrial, because it sets the middle type, point
                    // and datum plane that the data starts from.
                    AutoDetectMiddleType(dataNonSTD, mirroredBody);
                    
                    dataNonSTD.Initrial();
                    ElectrodeNonStandardHelper inst = new ElectrodeNonStandardHelper(dataNonSTD);
                    inst.PreviewBaseBox();
                    
                    // The base is drawn only if both the data check and the base check pass; a
                    // failure message appears only when ErrorInformation is filled.
                    if (dataNonSTD.CheckData() && inst.CheckElectrodeBase())
                    {
                        AutoSetDatumFaces(dataNonSTD, mirroredBody);
                        inst.DrawingMain();
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(dataNonSTD.EleData.ErrorInformation))
                        {
                            PubTools.ShowListingWindow(CreateElectrodeBaseRes.ElectrodeCreateFailed);
                        }
                    }
                    
                    // Temporary objects from the preview are cleared after either branch.
                    inst.ClearAllTags();
                }
                catch (Exception)
                {
                    PubTools.ShowListingWindow(CreateElectrodeBaseRes.MirrorElectrodeAutoCreateException);
                }
            }
        }

        /// <summary>
        /// 自动检测中间类型
        /// </summary>
        private void AutoDetectMiddleType(ElectrodeNonStandardData dataNonSTD, Body mirroredBody)
        {
            // Point is the default middle type, at the bottom centre of the body's WCS box. For
            // example, a box with min (0, 0, -20), length 10 and width 6 gives (5, 3, -20), which
            // is then converted to absolute coordinates.
            dataNonSTD.EleData.SelectMiddleType = NonStandardMiddleTypeEnum.Point;
            
            DetailedBox box = new DetailedBox(mirroredBody.Tag, Tag.Null);
            double[] point = new double[]
            {
                box.WcsMinX + box.WcsLength / 2,
                box.WcsMinY + box.WcsWidth / 2,
                box.WcsMinZ
            };
            double[] absPoint = CalcTools.GetAbsPoint(point);
            dataNonSTD.SelectedPoint = new Point3d(absPoint[0], absPoint[1], absPoint[2]);
            
            var faces = mirroredBody.GetFaces();
            foreach (Face face in faces)
            {
                FaceData faceData = new FaceData(face.Tag);
                // A bounded planar face whose WCS normal Z rounds to -1 (facing down) and whose
                // box exceeds 5 in both length and width switches the type to Face; the first such
                // face becomes the datum plane.
                if (faceData.FaceType == FaceTypeEnum.BoundedPlane && 
                    Math.Round(faceData.WcsDirection[2], 6) == -1)
                {
                    DetailedBox faceBox = new DetailedBox(face.Tag, Tag.Null);
                    if (faceBox.WcsLength > 5 && faceBox.WcsWidth > 5)
                    {
                        dataNonSTD.EleData.SelectMiddleType = NonStandardMiddleTypeEnum.Face;
                        dataNonSTD.DatumPlans.Add(face.Tag);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 自动设定基准面
        /// </summary>
        private void AutoSetDatumFaces(ElectrodeNonStandardData dataNonSTD, Body mirroredBody)
        {
            // Only applies in Face mode. From the faces adjacent to the datum plane, it takes at
            // most two bounded planar faces whose normal lies along WCS X or Y (the component
            // rounds to ±1), skipping faces already listed.
            if (dataNonSTD.EleData.SelectMiddleType == NonStandardMiddleTypeEnum.Face)
            {
                if (dataNonSTD.DatumPlans.Count > 0)
                {
                    Tag[] adjacentFaces;
                    ufs.Modl.AskAdjacFaces(dataNonSTD.DatumPlans[0], out adjacentFaces);
                    
                    int datumCount = 0;
                    foreach (Tag faceTag in adjacentFaces)
                    {
                        if (datumCount >= 2)
                            break;
                            
                        FaceData faceData = new FaceData(faceTag);
                        if (faceData.FaceType == FaceTypeEnum.BoundedPlane &&
                            (Math.Abs(Math.Round(faceData.WcsDirection[0], 6)) == 1 ||
                             Math.Abs(Math.Round(faceData.WcsDirection[1], 6)) == 1))
                        {
                            if (!dataNonSTD.DatumFaces.Contains(faceTag))
                            {
                                dataNonSTD.DatumFaces.Add(faceTag);
                                datumCount++;
                            }
                        }
                    }
                }
            }
        }
    }
}
