/*
 * Runs the Block Styler dialog for the electrode cylinder and drives the data and drawing objects.
 * On first show, ReadData creates one data object and a drawing that shares it, seeded from the
 * blocks' defaults; a later show pushes that data back into the blocks. Each block change in
 * update_cb writes its value into the data, and most branches then recompute, redraw the preview
 * and move the drag handles. filter_cb keeps the preview body out of the selection, and apply_cb
 * hands off to the drawing to subtract and finish the body.
 */
using PelvaLio.Properties;
using ValvaNia.Base;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using System;
using System.Resources;
using static ValvaNia.ElectrodeTools.CreateElectrodeCylinderData;

namespace ValvaNia.ElectrodeTools
{
    public class CreateElectrodeCylinderDialog : DialogBase
    {
        public CreateElectrodeCylinderData Data { get; set; }
        public CreateElectrodeCylinderDrawing CylinderDrawing { get; set; }

        protected override byte[] DlxResource { get { return Resources.CreateElectrodeCylinderDialog; } }

        protected override ResourceManager DlxLableResource { get { return CreateElectrodeBodyRes.ResourceManager; } }

        private NXOpen.BlockStyler.Group group0;// Block type: Group
        private NXOpen.BlockStyler.Enumeration enumSelectFilters;// Block type: Radio Box
        private NXOpen.BlockStyler.SelectObject selection_Object;// Block type: Select Object
        private NXOpen.BlockStyler.SpecifyVector vector0;// Block type: Specify Vector
        private NXOpen.BlockStyler.Button buttonReset;// Block type: Button
        private NXOpen.BlockStyler.DoubleBlock doubleOffsetValue;// Block type: Double
        private NXOpen.BlockStyler.Toggle toggleBoolSubtract;// Block type: Toggle
        private NXOpen.BlockStyler.LayerBlock layerLayerOptions;// Block type: Layer
        private NXOpen.BlockStyler.ObjectColorPicker colorPicker;// Block type: Object Color Picker
        private NXOpen.BlockStyler.IntegerBlock integerBodyTransparent;
        private NXOpen.BlockStyler.Group group;// Block type: Group

        private NXOpen.BlockStyler.LinearDimension dim_Radius;// Block type: Linear Dimension
        private NXOpen.BlockStyler.LinearDimension dim_HeightTop;// Block type: Linear Dimension
        private NXOpen.BlockStyler.LinearDimension dim_HeightBottom;// Block type: Linear Dimension

        /// <summary>
        /// Every block is looked up by its name in the layout resource, so these strings must match
        /// the names defined there.
        /// </summary>
        public override void initialize_cb()
        {
            group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
            enumSelectFilters = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumSelectFilters");
            selection_Object = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection_Object");

            vector0 = (NXOpen.BlockStyler.SpecifyVector)theDialog.TopBlock.FindBlock("vector0");
            buttonReset = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonReset");
            doubleOffsetValue = (NXOpen.BlockStyler.DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffsetValue");
            toggleBoolSubtract = (NXOpen.BlockStyler.Toggle)theDialog.TopBlock.FindBlock("toggleBoolSubtract");
            layerLayerOptions = (NXOpen.BlockStyler.LayerBlock)theDialog.TopBlock.FindBlock("layerLayerOptions");
            colorPicker = (NXOpen.BlockStyler.ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker");
            integerBodyTransparent = (NXOpen.BlockStyler.IntegerBlock)theDialog.TopBlock.FindBlock("integerBodyTransparent");
            group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
            dim_Radius = (NXOpen.BlockStyler.LinearDimension)theDialog.TopBlock.FindBlock("dim_Radius");
            dim_HeightTop = (NXOpen.BlockStyler.LinearDimension)theDialog.TopBlock.FindBlock("dim_HeightTop");
            dim_HeightBottom = (NXOpen.BlockStyler.LinearDimension)theDialog.TopBlock.FindBlock("dim_HeightBottom");



        }

        #region 业务逻辑
        /// <summary>
        /// Starts a fresh data object and a drawing that shares it, then copies the blocks' current
        /// values in. The layer block is given the data's default option rather than read.
        /// sethandle runs while MaxBox is still null, so the dimension handles start hidden.
        /// </summary>
        private void ReadData()
        {
            Data = new CreateElectrodeCylinderData();
            CylinderDrawing = new CreateElectrodeCylinderDrawing(Data);

            Data.BoolSubtract = toggleBoolSubtract.GetProperties().GetLogical("Value");
            Data.OffsetValue = doubleOffsetValue.GetProperties().GetDouble("Value");
            Data.SelectFilters = (SelectFiltersEnum)enumSelectFilters.GetProperties().GetEnum("Value");

            // Only the first entry of the colour vector is kept.
            Data.Color = colorPicker.GetProperties().GetIntegerVector("Value")[0];
            Data.BodyTransparent = integerBodyTransparent.GetProperties().GetInteger("Value");
            // Seeds M3 from the work WCS so dialogShown_cb can point the vector block along WCS Z
            // before anything is selected.
            Data.M3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
            Data.Layer = layerLayerOptions.LayerValue;

            layerLayerOptions.GetProperties().SetInteger("LayerOption", (int)Data.LayerOption);

            sethandle();
        }

        /// <summary>
        /// Pushes kept data back into the blocks on a later show. The selection block is emptied,
        /// but tagObjArray, MaxBox and the body lists in Data are left as they were.
        /// </summary>
        private void LoadData()
        {
            selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
            enumSelectFilters.GetProperties().SetEnum("Value", (int)Data.SelectFilters);
            doubleOffsetValue.GetProperties().SetDouble("Value", Data.OffsetValue);
            toggleBoolSubtract.GetProperties().SetLogical("Value", Data.BoolSubtract);
            layerLayerOptions.GetProperties().SetInteger("LayerValue", Data.Layer);
            layerLayerOptions.GetProperties().SetInteger("LayerOption", (int)Data.LayerOption);
            colorPicker.GetProperties().SetIntegerVector("Value", new int[] { Data.Color });
            integerBodyTransparent.GetProperties().SetInteger("Value", Data.BodyTransparent);
        }
        #endregion
        /// <summary>
        /// The drawing subtracts and finishes the current preview body, then drops its graphic, so
        /// the next preview builds a new cylinder.
        /// </summary>
        public override int apply_cb()
        {
            CylinderDrawing.CreateBodySubtract();
            return 0;
        }

        public override void dialogShown_cb()
        {
            // Data persists on the dialog object across shows; that decides between reading from
            // the blocks and loading into them.
            if (Data == null)
            {
                ReadData();
            }
            else
            {
                LoadData();
            }

            // Applies the filter held in Data to the selection block before the user picks
            // anything.
            SolidSelectFilter();

            // Until the user sets a direction, the vector block shows the WCS Z axis taken from
            // M3.
            if (!Data.IsCylinderDirectionManual)
            {
                vector0.Vector = new Vector3d(Data.M3.Zx, Data.M3.Zy, Data.M3.Zz);
            }

        }
        /// <summary>
        /// Dispatches on the block that changed. Any exception from a branch, such as Normalize on
        /// a zero vector, is shown in an error box with its full text, and the callback still
        /// returns 0.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {

            try
            {
                if (block == enumSelectFilters)
                {
                    Data.SelectFilters = (SelectFiltersEnum)enumSelectFilters.GetProperties().GetEnum("Value");
                    SolidSelectFilter();
                    CylinderDrawing.PreviewBlock();
                }
                else if (block == selection_Object)
                {
                    // For a new selection, the objects are stored, the box and body lists rebuilt,
                    // and PreviewBlock recomputes and redraws. The handles are then placed on the
                    // new points.
                    Data.tagObjArray = selection_Object.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    Data.CalcSelectedBox();
                    CylinderDrawing.PreviewBlock();
                    sethandle();
                    // The vector block follows the WCS axis until the user gives a manual vector.
                    if (!Data.IsCylinderDirectionManual)
                    {
                        vector0.Vector = new Vector3d(Data.M3.Zx, Data.M3.Zy, Data.M3.Zz);
                    }
                }
                else if (block == buttonReset)
                {
                    // Reset clears both the block and Data, then follows the empty-selection path,
                    // which zeroes the drags and hides the handles.
                    selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
                    Data.tagObjArray = new TaggedObject[0];
                    Data.CalcSelectedBox();
                    CylinderDrawing.PreviewBlock();
                    sethandle();
                }
                else if (block == doubleOffsetValue)
                {
                    // An offset change reruns CalcSelectedBox, which also rebuilds the body lists,
                    // before the preview recomputes the size.
                    Data.OffsetValue = doubleOffsetValue.Value;
                    Data.CalcSelectedBox();
                    CylinderDrawing.PreviewBlock();
                }
                else if (block == toggleBoolSubtract)
                {
                    // The subtract flag and the layer take effect only at Apply, so these two
                    // branches don't redraw.
                    Data.BoolSubtract = toggleBoolSubtract.Value;
                }
                else if (block == layerLayerOptions)
                {
                    Data.Layer = layerLayerOptions.LayerValue;
                    Data.LayerOption = (LayerOptionType)layerLayerOptions.LayerOption;
                }
                else if (block == colorPicker)
                {
                    Data.Color = colorPicker.GetProperties().GetIntegerVector("Value")[0];
                    CylinderDrawing.PreviewBlock();
                }
                else if (block == integerBodyTransparent)
                {
                    Data.BodyTransparent = integerBodyTransparent.Value;
                    CylinderDrawing.PreviewBlock();
                }
                else if (block == dim_HeightTop)
                {
                    // A height drag redraws and then moves only the radius handle; both height
                    // handles stay where they are.
                    Data.DimTop = dim_HeightTop.Value;
                    CylinderDrawing.PreviewBlock();
                    SetHandleOrigin(2);
                }
                else if (block == dim_HeightBottom)
                {
                    Data.DimBottom = dim_HeightBottom.Value;
                    CylinderDrawing.PreviewBlock();
                    SetHandleOrigin(2);
                }
                else if (block == dim_Radius)
                {
                    // A radius drag moves both height handles but leaves the radius handle in
                    // place.
                    Data.DimRadius = dim_Radius.Value;
                    CylinderDrawing.PreviewBlock();
                    SetHandleOrigin(1);
                }
                else if (block == vector0)
                {
                    // Creates Data if this block changes before any show has done so.
                    if (Data == null)
                    {
                        ReadData();
                    }

                    // 获取用户输入的方向向量（Z轴方向）
                    Vector3d zVector = vector0.Vector;

                    // 创建完整的方位矩阵
                    Matrix3x3 newOrientation = CreateMatrixFromZVector(zVector);

                    // 更新数据
                    Data.CylinderM3 = newOrientation;
                    // From here on, CyCalcData keeps this orientation instead of rereading the
                    // WCS, and the vector block is no longer overwritten.
                    Data.IsCylinderDirectionManual = true;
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
        /// Rejects a face, edge or body of the current preview cylinder, matched by tag against
        /// Data.CylinderBodyTag; every other object goes to the base filter.
        /// </summary>
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {
            if (block == selection_Object)
            {
                if (selectedObject != null)
                {
                    if (selectedObject is Face face)
                    {
                        if (face.GetBody().Tag == Data.CylinderBodyTag)
                        {
                            return UFConstants.UF_UI_SEL_REJECT;
                        }
                    }
                    else if (selectedObject is Edge edge)
                    {
                        if (edge.GetBody().Tag == Data.CylinderBodyTag)
                        {
                            return UFConstants.UF_UI_SEL_REJECT;
                        }
                    }
                    else if (selectedObject is NXOpen.Body body)
                    {
                        if (body.Tag == Data.CylinderBodyTag)
                        {
                            return UFConstants.UF_UI_SEL_REJECT;
                        }
                    }
                }

            }

            return base.filter_cb(block, selectedObject);
        }

        /// <summary>
        /// ClearAndEnableSpecific replaces the block's filter with exactly the masks given: four
        /// for All (faces, edges, points, lines), one each for Face, Edge and Body.
        /// </summary>
        public void SolidSelectFilter()
        {
            Selection.SelectionAction selectionAction = Selection.SelectionAction.ClearAndEnableSpecific;
            Selection.MaskTriple[] sm = new Selection.MaskTriple[1];
            switch (Data.SelectFilters)
            {
                case SelectFiltersEnum.All:
                    // The All case replaces the one-slot array with four slots.
                    sm = new Selection.MaskTriple[4];
                    sm[0].Type = UFConstants.UF_solid_type;
                    sm[0].Subtype = UFConstants.UF_solid_face_subtype;
                    sm[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_ANY_FACE;
                    sm[1].Type = UFConstants.UF_solid_type;
                    sm[1].Subtype = UFConstants.UF_solid_edge_subtype;
                    sm[1].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE;
                    sm[2].Type = UFConstants.UF_point_type;
                    sm[2].Subtype = 0;
                    sm[3].Type = UFConstants.UF_line_type;
                    sm[3].Subtype = 0;
                    selection_Object.SetSelectionFilter(selectionAction, sm);
                    break;
                case SelectFiltersEnum.Face:
                    sm[0].Type = UFConstants.UF_solid_type;
                    sm[0].Subtype = UFConstants.UF_solid_face_subtype;
                    sm[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_ANY_FACE;
                    selection_Object.SetSelectionFilter(selectionAction, sm);
                    break;
                case SelectFiltersEnum.Edge:
                    sm[0].Type = UFConstants.UF_solid_type;
                    sm[0].Subtype = UFConstants.UF_solid_edge_subtype;
                    sm[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE;
                    selection_Object.SetSelectionFilter(selectionAction, sm);
                    break;
                case SelectFiltersEnum.Body:
                    sm[0].Type = UFConstants.UF_solid_type;
                    sm[0].Subtype = UFConstants.UF_solid_body_subtype;
                    sm[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_SOLID_BODY;
                    selection_Object.SetSelectionFilter(selectionAction, sm);
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Focus handles stay hidden. With a box, the radius handle points along the first matrix
        /// row and the height handles along plus and minus the third, then positions and values
        /// are refreshed from Data.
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

                Vector3d xvec = new Vector3d(Data.CylinderM3.Xx, Data.CylinderM3.Xy, Data.CylinderM3.Xz);
                dim_Radius.HandleOrientation = xvec;
                Vector3d zVec = new Vector3d(Data.CylinderM3.Zx, Data.CylinderM3.Zy, Data.CylinderM3.Zz);
                dim_HeightTop.HandleOrientation = zVec;
                dim_HeightBottom.HandleOrientation = Scale(zVec, -1);
                SetHandleOrigin(0);
                // The handles display the stored drag amounts, which are zero after an empty
                // selection or a reset.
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
        /// A value of 1 leaves the radius handle alone and 2 leaves both height handles alone. Any
        /// other value, such as the 0 from sethandle, moves all three to the points last computed
        /// by CyCalcData.
        /// </summary>
        private void SetHandleOrigin(int skippedHandle)
        {
            if (skippedHandle != 1)
            {
                dim_Radius.HandleOrigin = Data.RadiusHandleOrigin;
            }
            if (skippedHandle != 2)
            {
                dim_HeightTop.HandleOrigin = Data.HeightTopHandleOrigin;
                dim_HeightBottom.HandleOrigin = Data.HeightBottomHandleOrigin;
            }
        }

        /// <summary>
        /// Builds a unit frame with Z in the third row (Zx, Zy, Zz), as the WCS orientation holds
        /// it and CyCalcData reads the axis. X is the absolute X axis, or Y when Z lies within
        /// about 2.6 degrees of it, with its Z part removed.
        /// </summary>
        private Matrix3x3 CreateMatrixFromZVector(Vector3d zVector)
        {
            // 归一化Z方向向量
            zVector = CreateElectrodeCylinderData.Normalize(zVector);

            // 创建一个与Z方向不平行的辅助向量
            Vector3d auxVector = new Vector3d(1, 0, 0);
            if (Math.Abs(CreateElectrodeCylinderData.Dot(auxVector, zVector)) > 0.999) // 如果与Z方向几乎平行
                auxVector = new Vector3d(0, 1, 0);

            // 计算与Z垂直的X方向向量
            Vector3d xVector = CreateElectrodeCylinderData.Subtract(auxVector,
                CreateElectrodeCylinderData.Scale(zVector,
                CreateElectrodeCylinderData.Dot(auxVector, zVector)));
            xVector = CreateElectrodeCylinderData.Normalize(xVector);

            // 计算Y方向向量（X和Z的叉积）
            Vector3d yVector = CreateElectrodeCylinderData.Cross(xVector, zVector);
            // Y is taken as X cross Z, in that order. CyCalcData builds its own footprint axes and
            // reads only the X and Z rows of this matrix.
            yVector = CreateElectrodeCylinderData.Normalize(yVector);

            // 创建矩阵结构
            Matrix3x3 orientation = new Matrix3x3();
            // Each axis fills one row, which is how sethandle and CyCalcData read the Xx–Xz and
            // Zx–Zz elements.
            orientation.Xx = xVector.X; orientation.Xy = xVector.Y; orientation.Xz = xVector.Z;
            orientation.Yx = yVector.X; orientation.Yy = yVector.Y; orientation.Yz = yVector.Z;
            orientation.Zx = zVector.X; orientation.Zy = zVector.Y; orientation.Zz = zVector.Z;

            return orientation;
        }
    }
}
