/*
 * A dialog for the NX Block Styler framework that lets the user pick faces, edges or bodies,
 * previews a cylinder fitted around them, and on Apply hands the result to
 * CylinderDrawing.CreateBodySubtract. All dialog state lives in a CreateElectrodeCylinderData
 * object, and the CreateElectrodeCylinderDrawing used for preview and creation is built from that
 * same object. When the dialog is shown, a null Data means a fresh start: InitData reads the block
 * defaults into a new Data. Otherwise InitDialog writes the kept Data back into the blocks. After
 * that, update_cb copies each edited block into Data, recalculates, refreshes the preview and
 * moves the drag handles on the three dimensions.
 */
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using System;

namespace ValvaNia.ElectrodeTools
{
    public class CreateElectrodeCylinderDialog : DialogBase
    {


        /// <summary>
        /// Each block field is looked up by its block ID in initialize_cb and stays null until that
        /// callback has run.
        /// </summary>
        private NXOpen.BlockStyler.Group Group0;// Block type: Group
        private NXOpen.BlockStyler.Enumeration enumSelectFilters;// Block type: Enumeration
        private NXOpen.BlockStyler.SelectObject selection_Object;// Block type: Selection
        private NXOpen.BlockStyler.SpecifyVector vector0;// Block type: Specify Vector
        private NXOpen.BlockStyler.Button buttonReset;// Block type: Button
        private NXOpen.BlockStyler.DoubleBlock doubleOffsetValue;// Block type: Double
        private NXOpen.BlockStyler.Toggle toggleBoolSubtract;// Block type: Toggle
        private NXOpen.BlockStyler.LayerBlock layerLayerOptions;// Block type: Layer
        private NXOpen.BlockStyler.ObjectColorPicker colorPicker;// Block type: Color Picker
        private NXOpen.BlockStyler.IntegerBlock integerBodyTransparent;// Block type: Integer
        private NXOpen.BlockStyler.Group group;// Block type: Group
        private NXOpen.BlockStyler.LinearDimension dim_Radius;// Block type: Dimensional Linear
        private NXOpen.BlockStyler.LinearDimension dim_HeightTop;// Block type: Dimensional Linear
        private NXOpen.BlockStyler.LinearDimension dim_HeightBottom;// Block type: Dimensional Linear

        /// <summary>
        /// Serialized dialog layout loaded from the project resources, paired with the resource
        /// manager that supplies the block labels.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.CreateElectrodeCylinderDialog;
        protected override System.Resources.ResourceManager DlxLableResource => CreateElectrodeBodyRes.ResourceManager;

        public override void initialize_cb()
        {
            this.Group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
            this.enumSelectFilters = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumSelectFilters");
            this.selection_Object = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection_Object");
            this.vector0 = (NXOpen.BlockStyler.SpecifyVector)theDialog.TopBlock.FindBlock("vector0");
            this.buttonReset = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonReset");
            this.doubleOffsetValue = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffsetValue");
            this.toggleBoolSubtract = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBoolSubtract");
            this.layerLayerOptions = (NXOpen.BlockStyler.LayerBlock)theDialog.TopBlock.FindBlock("layerLayerOptions");
            this.colorPicker = (NXOpen.BlockStyler.ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker");
            this.integerBodyTransparent = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerBodyTransparent");
            this.group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
            this.dim_Radius = (NXOpen.BlockStyler.LinearDimension)theDialog.TopBlock.FindBlock("dim_Radius");
            this.dim_HeightTop = (NXOpen.BlockStyler.LinearDimension)theDialog.TopBlock.FindBlock("dim_HeightTop");
            this.dim_HeightBottom = (NXOpen.BlockStyler.LinearDimension)theDialog.TopBlock.FindBlock("dim_HeightBottom");
        }


        /// <summary>
        /// Null until InitData runs or a caller assigns Data; dialogShown_cb uses the null check to
        /// choose between reading defaults and restoring values.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CreateElectrodeCylinderData data;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private CreateElectrodeCylinderDrawing cylinderDrawing;


        /// <summary>
        /// Assigning a non-null Data before the dialog is shown makes dialogShown_cb push its
        /// values into the blocks instead of building new state.
        /// </summary>
        public CreateElectrodeCylinderData Data
        {
            get => data;
            set => data = value;
        }

        public CreateElectrodeCylinderDrawing CylinderDrawing
        {
            get => cylinderDrawing;
            set => cylinderDrawing = value;
        }

        /// <summary>
        /// Builds new state from whatever the blocks hold at first display, then shows or hides the
        /// handles to match it.
        /// </summary>
        private void InitData()
        {
            Data = new CreateElectrodeCylinderData();
            // The drawing object is constructed with this Data, so later changes to Data's fields
            // are what PreviewBlock and CreateBodySubtract work from.
            CylinderDrawing = new CreateElectrodeCylinderDrawing(this.Data);

            Data.BoolSubtract = this.toggleBoolSubtract.GetProperties().GetLogical("Value");
            Data.OffsetValue = this.doubleOffsetValue.GetProperties().GetDouble("Value");
            Data.SelectFilters = (CreateElectrodeCylinderData.SelectFiltersEnum)this.enumSelectFilters.GetProperties().GetEnum("Value");

            // The color picker holds an integer vector, and only its first entry is kept as the
            // color.
            Data.Color = this.colorPicker.GetProperties().GetIntegerVector("Value")[0];
            Data.BodyTransparent = this.integerBodyTransparent.GetProperties().GetInteger("Value");

            // The work part's WCS orientation becomes the default frame, and its third row (Zx,
            // Zy, Zz) is later used as the initial cylinder direction.
            Data.M3 = NXOpen.Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;


            // The layer number comes from the block, while the layer option goes the other way:
            // Data's value is written into the block.
            Data.Layer = this.layerLayerOptions.LayerValue;
            this.layerLayerOptions.GetProperties().SetInteger("LayerOption", (int)Data.LayerOption);

            // Handles stay hidden here whenever Data.MaxBox is null.
            sethandle();
        }

        /// <summary>
        /// Restores the block values from an existing Data. The selection block is always reset to
        /// empty, so the user has to pick objects again.
        /// </summary>
        private void InitDialog()
        {
            this.selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[] { });

            this.enumSelectFilters.GetProperties().SetEnum("Value", (int)Data.SelectFilters);
            this.doubleOffsetValue.GetProperties().SetDouble("Value", Data.OffsetValue);
            this.toggleBoolSubtract.GetProperties().SetLogical("Value", Data.BoolSubtract);

            this.layerLayerOptions.GetProperties().SetInteger("LayerValue", Data.Layer);
            this.layerLayerOptions.GetProperties().SetInteger("LayerOption", (int)Data.LayerOption);


            this.colorPicker.GetProperties().SetIntegerVector("Value", new int[] { Data.Color });
            this.integerBodyTransparent.GetProperties().SetInteger("Value", Data.BodyTransparent);
        }

        /// <summary>
        /// Builds the body from the current Data, then returns 0.
        /// </summary>
        public override int apply_cb()
        {
            CylinderDrawing.CreateBodySubtract();
            return 0;
        }
        public override void dialogShown_cb()
        {
            // Data has to exist before SolidSelectFilter runs, because the filter reads
            // Data.SelectFilters.
            if (Data == null)
            {
                InitData();
            }
            else
            {
                InitDialog();
            }
            SolidSelectFilter();

            // Until the user sets the vector by hand, the vector block shows the Z row of Data.M3.
            if (!Data.IsCylinderDirectionManual)
            {
                vector0.Vector = new NXOpen.Vector3d(Data.M3.Zx, Data.M3.Zy, Data.M3.Zz);
            }

        }

        /// <summary>
        /// Each branch follows the same pattern: it stores the changed block value in Data and,
        /// where it affects the geometry, recalculates, re-previews and moves the handles. Any
        /// exception is shown in an error box, and the method still returns 0.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {

            try
            {
                if (block == enumSelectFilters)
                {
                    // The filter mode is stored before SolidSelectFilter is called, because that
                    // method switches on Data.SelectFilters.
                    Data.SelectFilters = (CreateElectrodeCylinderData.SelectFiltersEnum)enumSelectFilters.GetProperties().GetEnum("Value");
                    SolidSelectFilter();

                    CylinderDrawing.PreviewBlock();

                }
                else if (block == selection_Object)
                {

                    // A new selection recomputes the selection box, the preview and the handles.
                    // It also resets the vector display to Data.M3's Z row, unless the direction
                    // was set by hand.
                    Data.tagObjArray = selection_Object.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    Data.CalcSelectedBox();
                    CylinderDrawing.PreviewBlock();
                    sethandle();
                    if (!Data.IsCylinderDirectionManual)
                    {
                        vector0.Vector = new NXOpen.Vector3d(Data.M3.Zx, Data.M3.Zy, Data.M3.Zz);
                    }

                }
                else if (block == buttonReset)
                {

                    // The block and Data.tagObjArray are both emptied, so the selection and the
                    // computed box stay consistent.
                    this.selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new NXOpen.TaggedObject[] { });
                    Data.tagObjArray = new NXOpen.TaggedObject[] { };

                    Data.CalcSelectedBox();
                    CylinderDrawing.PreviewBlock();
                    sethandle();

                }
                else if (block == doubleOffsetValue)
                {
                    // The offset feeds the box calculation, so the box is recomputed before the
                    // preview.
                    Data.OffsetValue = doubleOffsetValue.Value;
                    Data.CalcSelectedBox();
                    CylinderDrawing.PreviewBlock();

                }
                else if (block == toggleBoolSubtract)
                {
                    // The toggle and the layer settings are only stored; they do not change the
                    // preview.
                    Data.BoolSubtract = toggleBoolSubtract.Value;
                }
                else if (block == layerLayerOptions)
                {
                    Data.Layer = layerLayerOptions.LayerValue;
                    Data.LayerOption = (CreateElectrodeCylinderData.LayerOptionType)layerLayerOptions.LayerOption;
                }
                else if (block == colorPicker)
                {
                    // As in InitData, only the first entry of the color vector is used.
                    Data.Color = this.colorPicker.GetProperties().GetIntegerVector("Value")[0];
                    CylinderDrawing.PreviewBlock();
                }
                else if (block == integerBodyTransparent)
                {
                    Data.BodyTransparent = integerBodyTransparent.Value;
                    CylinderDrawing.PreviewBlock();
                }
                else if (block == dim_HeightTop)
                {
                    // While a height handle is dragged, settingHandleOrigin(2) moves only the
                    // radius handle, so the two height handles stay where the user is dragging
                    // them.
                    Data.DimTop = dim_HeightTop.Value;


                    CylinderDrawing.PreviewBlock();
                    settingHandleOrigin(2);

                }
                else if (block == dim_HeightBottom)
                {
                    Data.DimBottom = dim_HeightBottom.Value;
                    CylinderDrawing.PreviewBlock();
                    settingHandleOrigin(2);

                }
                else if (block == dim_Radius)
                {
                    Data.DimRadius = dim_Radius.Value;
                    CylinderDrawing.PreviewBlock();
                    // The mirror case: settingHandleOrigin(1) moves the two height handles and
                    // leaves the radius handle alone.
                    settingHandleOrigin(1);
                }
                else if (block == vector0)
                {
                    // A vector event can arrive before Data exists, so Data is created here first.
                    if (Data == null)
                    {
                        InitData();
                    }
                    NXOpen.Vector3d cylinderDir = vector0.Vector;
                    NXOpen.Matrix3x3 m = ToMatrix(cylinderDir);
                    Data.CylinderM3 = m;
                    // The manual flag stops later selection changes and dialogShown_cb from
                    // overwriting this direction with Data.M3's Z row.
                    Data.IsCylinderDirectionManual = true;
                    // The derived cylinder data is recalculated in the new frame before the
                    // preview and the handles are refreshed.
                    Data.CyCalcData();
                    CylinderDrawing.PreviewBlock();
                    sethandle();

                }
            }

            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }


        /// <summary>
        /// Returning 0 rejects the candidate. Any face, edge or body that belongs to the body
        /// tagged Data.CylinderBodyTag cannot be picked, and every other candidate is passed to the
        /// base filter.
        /// </summary>
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {
            if (block == selection_Object)
            {

                if (selectedObject != null)
                {
                    if (selectedObject is Face)
                    {
                        Face selectedObjectFace = (Face)selectedObject;
                        if (selectedObjectFace.GetBody().Tag == Data.CylinderBodyTag)
                        {
                            return 0;
                        }
                    }
                    else if (selectedObject is Edge)
                    {
                        Edge selectedObjectEdge = (Edge)selectedObject;
                        if (selectedObjectEdge.GetBody().Tag == Data.CylinderBodyTag)
                        {
                            return 0;
                        }
                    }
                    else if (selectedObject is Body)
                    {
                        if (selectedObject.Tag == Data.CylinderBodyTag)
                        {
                            return 0;
                        }
                    }
                }
            }

            return base.filter_cb(block, selectedObject);
        }
        /// <summary>
        /// ClearAndEnableSpecific replaces the whole filter with the mask entries for the current
        /// mode. All uses the Face and Edge entries plus two more entries, while Face, Edge and
        /// Body each use a single entry. A mode that matches no case leaves the filter unchanged.
        /// </summary>
        public void SolidSelectFilter()
        {
            NXOpen.Selection.SelectionAction selectionActionEm = NXOpen.Selection.SelectionAction.ClearAndEnableSpecific;
            NXOpen.Selection.MaskTriple[] maskTripleArrayEm = new NXOpen.Selection.MaskTriple[1];
            switch (Data.SelectFilters)
            {
                case CreateElectrodeCylinderData.SelectFiltersEnum.All:
                    maskTripleArrayEm = new NXOpen.Selection.MaskTriple[4];
                    maskTripleArrayEm[0].Type = 70;
                    maskTripleArrayEm[0].Subtype = 2;
                    maskTripleArrayEm[0].SolidBodySubtype = 20;
                    maskTripleArrayEm[1].Type = 70;
                    maskTripleArrayEm[1].Subtype = 3;
                    maskTripleArrayEm[1].SolidBodySubtype = 1;
                    maskTripleArrayEm[2].Type = 2;
                    maskTripleArrayEm[2].Subtype = 0;
                    maskTripleArrayEm[3].Type = 3;
                    maskTripleArrayEm[3].Subtype = 0;
                    selection_Object.SetSelectionFilter(selectionActionEm, maskTripleArrayEm);
                    break;
                case CreateElectrodeCylinderData.SelectFiltersEnum.Face:
                    maskTripleArrayEm[0].Type = 70;
                    maskTripleArrayEm[0].Subtype = 2;
                    maskTripleArrayEm[0].SolidBodySubtype = 20;
                    selection_Object.SetSelectionFilter(selectionActionEm, maskTripleArrayEm);
                    break;
                case CreateElectrodeCylinderData.SelectFiltersEnum.Edge:
                    maskTripleArrayEm[0].Type = 70;
                    maskTripleArrayEm[0].Subtype = 3;
                    maskTripleArrayEm[0].SolidBodySubtype = 1;
                    selection_Object.SetSelectionFilter(selectionActionEm, maskTripleArrayEm);
                    break;
                case CreateElectrodeCylinderData.SelectFiltersEnum.Body:
                    maskTripleArrayEm[0].Type = 70;
                    maskTripleArrayEm[0].Subtype = 0;
                    maskTripleArrayEm[0].SolidBodySubtype = 36;
                    selection_Object.SetSelectionFilter(selectionActionEm, maskTripleArrayEm);
                    break;
            }
        }

        /// <summary>
        /// Focus handles are always hidden. The drag handles are shown only once Data.MaxBox is
        /// non-null, and then they are oriented from CylinderM3, placed, and given Data's current
        /// dimensions.
        /// </summary>
        public void sethandle()
        {
            dim_HeightTop.ShowFocusHandle = false;
            dim_Radius.ShowFocusHandle = false;
            dim_HeightBottom.ShowFocusHandle = false;
            if (Data.MaxBox != null)
            {
                dim_Radius.ShowHandle = true;
                dim_HeightTop.ShowHandle = true;
                dim_HeightBottom.ShowHandle = true;


                // The first row of CylinderM3 (Xx, Xy, Xz) is the cylinder's radial X axis. The
                // third row (Zx, Zy, Zz) is its axis, and the bottom handle points along the
                // negated axis.
                NXOpen.Vector3d rr = new NXOpen.Vector3d(Data.CylinderM3.Xx, Data.CylinderM3.Xy, Data.CylinderM3.Xz);
                dim_Radius.HandleOrientation = rr;

                NXOpen.Vector3d hh = new NXOpen.Vector3d(Data.CylinderM3.Zx, Data.CylinderM3.Zy, Data.CylinderM3.Zz);
                dim_HeightTop.HandleOrientation = hh;
                dim_HeightBottom.HandleOrientation = CreateElectrodeCylinderData.Scale(hh, -1);


                // Passing 0 matches neither skip value, so all three handle origins are updated.
                settingHandleOrigin(0);

                dim_Radius.GetProperties().SetDouble("Value", Data.DimRadius);
                dim_HeightTop.GetProperties().SetDouble("Value", Data.DimTop);
                dim_HeightBottom.GetProperties().SetDouble("Value", Data.DimBottom);

            }
            else
            {
                dim_Radius.ShowHandle = false;
                dim_HeightTop.ShowHandle = false;
                dim_HeightBottom.ShowHandle = false;
            }
        }

        /// <summary>
        /// The argument names a handle group to leave in place: 1 skips the radius handle, 2 skips
        /// both height handles, and any other value moves all three.
        /// </summary>
        private void settingHandleOrigin(int a)
        {
            if (a != 1)
            {
                dim_Radius.HandleOrigin = Data.RadiusHandleOrigin;
            }
            if (a != 2)
            {
                dim_HeightTop.HandleOrigin = Data.HeightTopHandleOrigin;
                dim_HeightBottom.HandleOrigin = Data.HeightBottomHandleOrigin;
            }
        }
        /// <summary>
        /// Builds a right-handed frame whose third row is the given axis. For example, axis
        /// (0,0,1) gives u=(1,0,0), v=u×a=(0,−1,0) and the rows u, v, a.
        /// </summary>
        private NXOpen.Matrix3x3 ToMatrix(NXOpen.Vector3d a)
        {
            a = CreateElectrodeCylinderData.Normalize(a);
            NXOpen.Vector3d u = new NXOpen.Vector3d(1, 0, 0);
            if (Math.Abs(CreateElectrodeCylinderData.Dot(u, a)) > 0.999)
                u = new NXOpen.Vector3d(0, 1, 0);

            // 正交化并归一化
            u = CreateElectrodeCylinderData.Subtract(u, CreateElectrodeCylinderData.Scale(a, CreateElectrodeCylinderData.Dot(u, a)));
            u = CreateElectrodeCylinderData.Normalize(u);
            NXOpen.Vector3d v = CreateElectrodeCylinderData.Cross(u, a);
            // u is already a unit vector perpendicular to the unit axis a, so this normalize only
            // removes rounding error.
            v = CreateElectrodeCylinderData.Normalize(v);

            var m = new Matrix3x3
            {
                Xx = u.X,
                Xy = u.Y,
                Xz = u.Z,
                Yx = v.X,
                Yy = v.Y,
                Yz = v.Z,
                Zx = a.X,
                Zy = a.Y,
                Zz = a.Z
            };
            return m;
        }
    }
}
