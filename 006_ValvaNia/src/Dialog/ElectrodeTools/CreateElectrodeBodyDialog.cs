/*
 * Drives a Block Styler dialog that builds an electrode body from picked faces, edges, points,
 * lines or bodies. On first show it copies the widgets' defaults into a new
 * CreateElectrodeBodyData and hands that same object to a CreateElectrodeBodyDrawing. As a result,
 * every later widget change written into the data is seen by the drawing's preview and by apply.
 * Each update recomputes the selection box or the sizes, asks the drawing to redraw its preview,
 * and then repositions the six linear-dimension handles from the data. Apply only forwards to the
 * drawing's CreateBodySubtract, and the filter callback keeps the body tracked in BoxBodyTag from
 * being picked.
 */
using System;
using System.Resources;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using ValvaNia.Base;
using ValvaNia.ElectrodeTools;
using ValvaNia.Utils;
using PelvaLio.Properties;

namespace ValvaNia.Dialog.ElectrodeTools
{
    /// <summary>
    /// 创建电极实体用对话框
    /// </summary>
    class CreateElectrodeBodyDialog : DialogBase
    {
        /// <summary>
        /// Dialog layout handed to DialogBase as raw bytes from the project resources.
        /// </summary>
        protected override byte[] DlxResource
        {
            get { return Resources.CreateElectrodeBodyDialog; }
        }

        /// <summary>
        /// Resource manager that supplies the dialog's label texts, taken from
        /// CreateElectrodeBodyRes.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get { return ValvaNia.ElectrodeTools.CreateElectrodeBodyRes.ResourceManager; }
        }

        //对话框
        NXOpen.BlockStyler.Group group0;
        Enumeration enumSelectFilters;//选中类型
        NXOpen.BlockStyler.SelectObject selection_Object;//拾取几何
        Button buttonReset;//复位
        DoubleBlock doubleOffsetValue;//偏置值
        Toggle toggleBoolSubtract;//是否做减去
        LayerBlock layerLayerOptions;//层选项
        private ObjectColorPicker colorPicker;//体颜色
        private IntegerBlock integerBodyTransparent;//体透明度

        /// <summary>
        /// Group holding the six handle dimensions. ShowDrawing points X1, Y1 and Z1 along the
        /// positive WCS axes and X2, Y2 and Z2 along the negative ones.
        /// </summary>
        private NXOpen.BlockStyler.Group group;
        private LinearDimension dim_X1;
        private LinearDimension dim_X2;
        private LinearDimension dim_Y1;
        private LinearDimension dim_Y2;
        private LinearDimension dim_Z1;
        private LinearDimension dim_Z2;

        /// <summary>
        /// Binds every field to its block by the name used in the dialog layout. A block whose name
        /// or type no longer matches leaves its field null or throws. The exception is shown in an
        /// NX message box rather than propagated, so fields after the failing line stay unbound.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                group0 = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group0");
                enumSelectFilters = (Enumeration)theDialog.TopBlock.FindBlock("enumSelectFilters");
                selection_Object = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection_Object");
                buttonReset = (Button)theDialog.TopBlock.FindBlock("buttonReset");
                doubleOffsetValue = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleOffsetValue");
                toggleBoolSubtract = (Toggle)theDialog.TopBlock.FindBlock("toggleBoolSubtract");
                layerLayerOptions = (LayerBlock)theDialog.TopBlock.FindBlock("layerLayerOptions");
                colorPicker = (ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker");
                integerBodyTransparent = (IntegerBlock)theDialog.TopBlock.FindBlock("integerBodyTransparent");
                group = (NXOpen.BlockStyler.Group)theDialog.TopBlock.FindBlock("group");
                dim_X1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_X1");
                dim_X2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_X2");
                dim_Y1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Y1");
                dim_Y2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Y2");
                dim_Z1 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Z1");
                dim_Z2 = (LinearDimension)theDialog.TopBlock.FindBlock("dim_Z2");
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// State shared with the drawing object. It is null until the first dialogShown_cb, and
        /// that callback uses the null to tell a first show from a later one.
        /// </summary>
        CreateElectrodeBodyData _DialogData;

        public CreateElectrodeBodyData GetDialogData() { return _DialogData; }

        public void SetDialogData(CreateElectrodeBodyData _value) { _DialogData = _value; }

        /// <summary>
        /// Builds the preview and the final body. It is constructed around the same data instance,
        /// so it can only be created after _DialogData is set.
        /// </summary>
        CreateElectrodeBodyDrawing _CreateElectrodeBodyDrawing;

        public CreateElectrodeBodyDrawing GetCreateElectrodeBodyDrawing() { return _CreateElectrodeBodyDrawing; }

        public void SetCreateElectrodeBodyDrawing(CreateElectrodeBodyDrawing _value) { _CreateElectrodeBodyDrawing = _value; }


        /// <summary>
        /// 应用
        /// </summary>
        /// <returns></returns>
        public override int apply_cb()
        {
            // Creation reads everything from the shared data, which update_cb keeps in step with
            // the widgets. Returning 0 reports success to Block Styler.
            GetCreateElectrodeBodyDrawing().CreateBodySubtract();
            return 0;
        }

        /// <summary>
        /// 显示
        /// </summary>
        public override void dialogShown_cb()
        {
            // A null data object means a first show, and defaults are read from the widgets.
            // Otherwise the stored data is pushed back into the widgets, so values survive a
            // reshow of this same dialog object. The selection filter is set last in both cases
            // because it reads SelectFilters from the data.
            if (GetDialogData() == null)
            {
                InitialData();
            }
            else
            {
                //----------------------------------------------------------
                //更新对话框显示数据
                //----------------------------------------------------------
                UpdateDialogShow();
            }

            //----------------------------------------------------------
            InitSelectFilters();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitialData()
        {
            // The drawing is given the data just created, so from here on both refer to one
            // instance.
            this.SetDialogData(new CreateElectrodeBodyData());
            this.SetCreateElectrodeBodyDrawing(new CreateElectrodeBodyDrawing(this.GetDialogData()));

            GetDialogData().BoolSubtract = toggleBoolSubtract.GetProperties().GetLogical("Value");
            GetDialogData().OffsetValue = doubleOffsetValue.GetProperties().GetDouble("Value");
            GetDialogData().SelectFilters = (CreateElectrodeBodyData.SelectFiltersEnum)enumSelectFilters.GetProperties().GetEnum("Value");
            // The colour picker returns a vector, and only its first entry is kept as the body
            // colour.
            GetDialogData().Color = colorPicker.GetProperties().GetIntegerVector("Value")[0];
            GetDialogData().BodyTransparent = integerBodyTransparent.GetProperties().GetInteger("Value");
            // Handle directions come from the work part's WCS orientation at first show. Nothing
            // later in this dialog re-reads it, so a WCS change while the dialog is open does not
            // reorient the handles.
            GetDialogData().M3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

            GetDialogData().Layer = layerLayerOptions.LayerValue;
            // The layer option flows the other way: the data's value is written into the layer
            // block rather than read from it.
            layerLayerOptions.GetProperties().SetInteger("LayerOption", (int)GetDialogData().LayerOption);

            ShowDrawing();
        }

        /// <summary>
        /// 更新对话框显示数据
        /// </summary>
        private void UpdateDialogShow()
        {
            // Previous picks are cleared on reshow, together with tagObjArray and the computed box
            // in the data.
            selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
            GetDialogData().tagObjArray = new TaggedObject[0];
            // CalcSelectedBox then runs on the empty array. The preview and the handles are
            // redrawn from whatever box it leaves, and only then are the remaining widgets
            // restored from the data.
            GetDialogData().CalcSelectedBox();
            GetCreateElectrodeBodyDrawing().PreviewBlock();
            ShowDrawing();
            enumSelectFilters.GetProperties().SetEnum("Value", (int)GetDialogData().SelectFilters);
            doubleOffsetValue.GetProperties().SetDouble("Value", GetDialogData().OffsetValue);

            toggleBoolSubtract.GetProperties().SetLogical("Value", GetDialogData().BoolSubtract);
            layerLayerOptions.GetProperties().SetInteger("LayerValue", GetDialogData().Layer);
            layerLayerOptions.GetProperties().SetInteger("LayerOption", (int)GetDialogData().LayerOption);
            colorPicker.GetProperties().SetIntegerVector("Value", new int[] { GetDialogData().Color });
            integerBodyTransparent.GetProperties().SetInteger("Value", GetDialogData().BodyTransparent);
        }


        /// <summary>
        /// Routes each widget change into the matching data field. Most branches then call
        /// PreviewBlock so the preview follows. The toggle and layer branches only store the value,
        /// which apply reads later. Errors are shown in a message box, and 0 is still returned.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumSelectFilters)
                {
                    GetDialogData().SelectFilters = (CreateElectrodeBodyData.SelectFiltersEnum)enumSelectFilters.GetProperties().GetEnum("Value");

                    // The selection mask is rebuilt from the new enum value so the next pick obeys
                    // it.
                    InitSelectFilters();

                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                }
                else if (block == selection_Object)
                {
                    //得到几何体
                    GetDialogData().tagObjArray = selection_Object.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    // tagObjArray is replaced with the whole current selection before the box is
                    // recalculated. ShowDrawing then shows or hides the handles depending on
                    // whether MaxBox is set.
                    GetDialogData().CalcSelectedBox();

                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                    ShowDrawing();
                }
                else if (block == buttonReset)
                {
                    // Reset empties both the widget's selection and the data's array, then
                    // recomputes exactly as for an empty pick.
                    selection_Object.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[]{  });
                    GetDialogData().tagObjArray = new TaggedObject[]{};
                    GetDialogData().CalcSelectedBox();

                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                    ShowDrawing();
                }
                else if (block == doubleOffsetValue)
                {
                    GetDialogData().OffsetValue = doubleOffsetValue.Value;
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                }
                else if (block == toggleBoolSubtract)
                {
                    GetDialogData().BoolSubtract = toggleBoolSubtract.Value;
                }
                else if (block == layerLayerOptions)
                {
                    GetDialogData().Layer = layerLayerOptions.LayerValue;
                    GetDialogData().LayerOption = (CreateElectrodeBodyData.LayerOptionType)layerLayerOptions.LayerOption;//1、原始的层2、工作层3、指定层
                }
                else if (block == colorPicker)
                {
                    GetDialogData().Color = colorPicker.GetProperties().GetIntegerVector("Value")[0];
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                }
                else if (block == integerBodyTransparent)
                {
                    GetDialogData().BodyTransparent = integerBodyTransparent.Value;
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                } 
                else if (block == dim_X1)
                {
                    GetDialogData().Dim_X1 = dim_X1.Value;
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                    // Index 1 leaves the X handles, which the user is dragging, where they are,
                    // while the Y and Z handles are reset from the data. Dim_X1 and Dim_X2 share
                    // this index; the Y pair uses 2 and the Z pair uses 3.
                    MoveHandleOrigin(1);
                }
                else if (block == dim_X2)
                {
                    GetDialogData().Dim_X2 = dim_X2.Value;
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                    MoveHandleOrigin(1);
                }
                else if (block == dim_Y1)
                {
                    GetDialogData().Dim_Y1 = dim_Y1.Value;
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                    MoveHandleOrigin(2);
                }
                else if (block == dim_Y2)
                {
                    GetDialogData().Dim_Y2 = dim_Y2.Value;
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                    MoveHandleOrigin(2);
                }
                else if (block == dim_Z1)
                {
                    GetDialogData().Dim_Z1 = dim_Z1.Value;
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                    MoveHandleOrigin(3);
                }
                else if (block == dim_Z2)
                {
                    GetDialogData().Dim_Z2 = dim_Z2.Value;
                    GetCreateElectrodeBodyDrawing().PreviewBlock();
                    MoveHandleOrigin(3);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }


        /// <summary>
        /// A return of 0 rejects the candidate. Anything attached to the body whose tag is
        /// BoxBodyTag is refused, whether it is picked as a face, an edge or the body itself. All
        /// other candidates, and every candidate for other blocks, fall through to the base filter.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject objectInput)
        {
            if (block == selection_Object)
            {
                if (objectInput != null)
                {
                    if (objectInput is Face)
                    {
                        Face face = (Face)objectInput;
                        if (face.GetBody().Tag == GetDialogData().BoxBodyTag)
                        {
                            return 0;//过滤不可选择的对象
                        }
                    }
                    else if (objectInput is Edge)
                    {
                        Edge edge = (Edge)objectInput;
                        if (edge.GetBody().Tag == GetDialogData().BoxBodyTag)
                        {
                            return 0;//过滤不可选择的对象
                        }
                    }
                    else if (objectInput is NXOpen.Body)
                    {
                        if (objectInput.Tag == GetDialogData().BoxBodyTag)
                        {
                            return 0;//过滤不可选择的对象
                        }
                    }
                }
            }

            return base.filter_cb(block, objectInput);
        }

        /// <summary>
        /// 初始化选择类型
        /// </summary>
        public void InitSelectFilters()
        {
            // ClearAndEnableSpecific drops any earlier mask, so each call fully replaces the
            // filter. The one-element array serves Face, Edge and Body, while All replaces it with
            // a four-element array covering faces, edges, points and lines. An enum value not
            // listed here makes no SetSelectionFilter call and leaves the filter unchanged.
            Selection.SelectionAction selectAction = Selection.SelectionAction.ClearAndEnableSpecific;
            Selection.MaskTriple[] maskArray = new Selection.MaskTriple[1];

            switch (GetDialogData().SelectFilters)
            {
                case CreateElectrodeBodyData.SelectFiltersEnum.All:
                    maskArray = new Selection.MaskTriple[4];
                    maskArray[0].Type = UFConstants.UF_solid_type;
                    maskArray[0].Subtype = UFConstants.UF_solid_face_subtype;
                    maskArray[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_ANY_FACE;

                    maskArray[1].Type = UFConstants.UF_solid_type;
                    maskArray[1].Subtype = UFConstants.UF_solid_edge_subtype;
                    maskArray[1].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE;

                    maskArray[2].Type = UFConstants.UF_point_type;
                    maskArray[2].Subtype = 0;

                    maskArray[3].Type = UFConstants.UF_line_type;
                    maskArray[3].Subtype = 0;

                    selection_Object.SetSelectionFilter(selectAction, maskArray);
                    break;

                case CreateElectrodeBodyData.SelectFiltersEnum.Face:

                    maskArray[0].Type = UFConstants.UF_solid_type;
                    maskArray[0].Subtype = UFConstants.UF_solid_face_subtype;
                    maskArray[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_ANY_FACE;

                    selection_Object.SetSelectionFilter(selectAction, maskArray);
                    break;

                case CreateElectrodeBodyData.SelectFiltersEnum.Edge:

                    maskArray[0].Type = UFConstants.UF_solid_type;
                    maskArray[0].Subtype = UFConstants.UF_solid_edge_subtype;
                    maskArray[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE;

                    selection_Object.SetSelectionFilter(selectAction, maskArray);
                    break;

                case CreateElectrodeBodyData.SelectFiltersEnum.Body:
                    maskArray[0].Type = UFConstants.UF_solid_type;
                    maskArray[0].Subtype = UFConstants.UF_solid_body_subtype;
                    maskArray[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_SOLID_BODY;

                    selection_Object.SetSelectionFilter(selectAction, maskArray);
                    break;
            }
        }

        /// <summary>
        /// 显示图纸设计对象
        /// </summary>
        public void ShowDrawing()
        {
            //-----------------------------------------------------------------------------
            //显示控制柄
            //-----------------------------------------------------------------------------
            dim_X1.ShowFocusHandle = false;
            dim_X2.ShowFocusHandle = false;
            dim_Y1.ShowFocusHandle = false;
            dim_Y2.ShowFocusHandle = false;
            dim_Z1.ShowFocusHandle = false;
            dim_Z2.ShowFocusHandle = false;

            // Handles become visible only once the data has a MaxBox, so with nothing selected the
            // six dimensions stay hidden. The focus handles are switched off in both cases.
            if (GetDialogData().MaxBox != null)
            {
                dim_X1.ShowHandle = true;
                dim_Y1.ShowHandle = true;
                dim_Z1.ShowHandle = true;

                dim_X2.ShowHandle = true;
                dim_Y2.ShowHandle = true;
                dim_Z2.ShowHandle = true;
            }
            else
            {
                dim_X1.ShowHandle = false;
                dim_Y1.ShowHandle = false;
                dim_Z1.ShowHandle = false;

                dim_X2.ShowHandle = false;
                dim_Y2.ShowHandle = false;
                dim_Z2.ShowHandle = false;
            }

            //----------------------------------------------------------
            dim_X1.HandleOrientation = new Vector3d(GetDialogData().M3.Xx, GetDialogData().M3.Xy, GetDialogData().M3.Xz);
            dim_X2.HandleOrientation = new Vector3d(-GetDialogData().M3.Xx, -GetDialogData().M3.Xy, -GetDialogData().M3.Xz);

            dim_Y1.HandleOrientation = new Vector3d(GetDialogData().M3.Yx, GetDialogData().M3.Yy, GetDialogData().M3.Yz);
            dim_Y2.HandleOrientation = new Vector3d(-GetDialogData().M3.Yx, -GetDialogData().M3.Yy, -GetDialogData().M3.Yz);

            dim_Z1.HandleOrientation = new Vector3d(GetDialogData().M3.Zx, GetDialogData().M3.Zy, GetDialogData().M3.Zz);
            dim_Z2.HandleOrientation = new Vector3d(-GetDialogData().M3.Zx, -GetDialogData().M3.Zy, -GetDialogData().M3.Zz);

            // Index 0 skips no axis, so all six origins are reset before the values are written.
            MoveHandleOrigin(0);

            // Values are taken from the data, so a reshow or a new box restores the dimension
            // readings.
            dim_X1.GetProperties().SetDouble("Value", GetDialogData().Dim_X1);
            dim_X2.GetProperties().SetDouble("Value", GetDialogData().Dim_X2);

            dim_Y1.GetProperties().SetDouble("Value", GetDialogData().Dim_Y1);
            dim_Y2.GetProperties().SetDouble("Value", GetDialogData().Dim_Y2);

            dim_Z1.GetProperties().SetDouble("Value", GetDialogData().Dim_Z1);
            dim_Z2.GetProperties().SetDouble("Value", GetDialogData().Dim_Z2);
        }

        /// <summary>
        /// 移动控制柄注释
        /// </summary>
        /// <param name="index">跳过的方向 0=无 1=x 2=y 3=z</param>
        private void MoveHandleOrigin(int index)
        {
            // Both ends of an axis share one skip index and move together. With index 3, for
            // example, only the X and Y origins are taken from the data.
            if (index != 1)
            {
                dim_X1.HandleOrigin = GetDialogData().X1HandleOrigin;
                dim_X2.HandleOrigin = GetDialogData().X2HandleOrigin;
            }

            if (index != 2)
            {
                dim_Y1.HandleOrigin = GetDialogData().Y1HandleOrigin;
                dim_Y2.HandleOrigin = GetDialogData().Y2HandleOrigin;
            }

            if (index != 3)
            {
                dim_Z1.HandleOrigin = GetDialogData().Z1HandleOrigin;
                dim_Z2.HandleOrigin = GetDialogData().Z2HandleOrigin;
            }
        }
    }
}
