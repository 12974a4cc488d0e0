/*
 * Block Styler dialog in which the user sorts hole faces into three selection lists, each with a
 * colour, writing each change straight into the shared PartHoleListData. The hole-type enumeration
 * decides which lists show and which table title is used. update_cb passes selections and colours
 * to the data. filter_cb limits picks to the data's hole faces that are not already tied to
 * another list. DrawingHoleListManage.HoleListSelect opens it and reads the data afterwards.
 */
using PelvaLio;
using ValvaNia.Base;
using ValvaNia.Properties;
using ValvaNia.Utils;
using static NXOpen.Selection;
using System;

namespace ValvaNia.MouldDesign
{
    class PartDrawSelectHoleDialog : DialogBase
    {
        NXOpen.BlockStyler.Enumeration enumHole;// Block type: Enumeration
        NXOpen.BlockStyler.SelectObject selection0;            // block type: Select Object
        NXOpen.BlockStyler.ObjectColorPicker colorPicker0;            // block type: Object Colorpicker
        NXOpen.BlockStyler.SelectObject selection1;            // block type: Select Object
        NXOpen.BlockStyler.ObjectColorPicker colorPicker1;            // block type: Object Colorpicker
        NXOpen.BlockStyler.SelectObject selection2;            // block type: Select Object
        NXOpen.BlockStyler.ObjectColorPicker colorPicker2;            // block type: Object Colorpicker

        /// <summary>
        /// 符号主表数据
        /// </summary>
        public PartHoleListData Data { get; set; }
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.PartDrawSelectHoleDialog;
        protected override System.Resources.ResourceManager DlxLableResource =>
            PartDrawingRes.ResourceManager;
        public override void initialize_cb()
        {
            enumHole = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumHole");
            selection0 = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection0");
            colorPicker0 = (NXOpen.BlockStyler.ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker0");
            selection1 = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection1");
            colorPicker1 = (NXOpen.BlockStyler.ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker1");
            selection2 = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selection2");
            colorPicker2 = (NXOpen.BlockStyler.ObjectColorPicker)theDialog.TopBlock.FindBlock("colorPicker2");
        }
        /// <summary>
        /// Does nothing without Data. In edit state the hole type cannot change. Colours are read
        /// before SetSelectHoleUi, so the data holds each picker's initial value even if the user
        /// never touches it.
        /// </summary>
        public override void dialogShown_cb()
        {
            if (Data == null)
                return;
            if (Data.EditDataState)
            {
                enumHole.Enable = false;       // disable Enumeration
            }

            NXOpen.Selection.MaskTriple[] maskTriples = new NXOpen.Selection.MaskTriple[1];
            maskTriples[0].Type = 71;
            maskTriples[0].SolidBodySubtype = 33;
            this.selection0.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, maskTriples);
            this.selection1.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, maskTriples);
            this.selection2.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, maskTriples);


            ReadColorConfig();
            SetSelectHoleUi();
        }
        public override int apply_cb()
        {
            return 0;
        }
        /// <summary>
        /// Each selection or picker maps to one data setter, while the enumeration reloads all
        /// three lists and their visibility.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            if (Data == null)
                return 0;
            if (block == enumHole)
            {
                SetSelectHoleUi();
            }
            else if (block == selection0) //選擇框選件孔
            {
                Data.SetPinHoleProperty(selection0.GetProperties().GetTaggedObjectVector("SelectedObjects"));
            }
            else if (block == colorPicker0)
            {
                Data.PinHoleColor = colorPicker0.GetProperties().GetIntegerVector("Value")[0];
            }
            else if (block == selection1)//制空孔
            {
                Data.SetEmptyPinHoleProperty(selection1.GetProperties().GetTaggedObjectVector("SelectedObjects"));
            }
            else if (block == colorPicker1)
            {
                Data.EmptyHoleColor = colorPicker1.GetProperties().GetIntegerVector("Value")[0];
            }
            else if (block == selection2)//CB孔
            {
                Data.SetCbEjPinHoleProperty(selection2.GetProperties().GetTaggedObjectVector("SelectedObjects"));
            }
            else if (block == colorPicker2)
            {
                Data.CbEjPinHoleColor = colorPicker2.GetProperties().GetIntegerVector("Value")[0];
            }
            return 0;
        }

        /// <summary>
        /// Returns 1 to accept a pick, and rejects non-faces and faces outside AllHoleFaces. If the
        /// face has an attribute named after the current hole type, its value ties the face to one
        /// list: 0 to selection0, 1 to selection1, 2 to selection2. For example, value 1 is
        /// accepted only in selection1. A value read as -1 is rejected everywhere.
        /// </summary>
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {
            if (Data == null)
            {
                return 0;
            }

            NXOpen.Face selFace = selectedObject as NXOpen.Face;
            if (selFace == null)
            {
                return 0;
            }
            // 确保选中的面必须是孔面
            if (!Data.AllHoleFaces.Contains(selFace))
            {
                return 0;
            }
            // 这里主要是判断已经选择过的孔面不能重复选择
            string property = Data.SelectPinHoleState.ToString();
            if (PropertyTool.CheckPropertyExist(selectedObject.Tag, property))
            {
                int n = GetUsefulness(selectedObject.Tag, property);
                if ((block == selection0) && (n != 0))
                    return 0;
                if (block == selection1 && n != 1)
                    return 0;
                if (block == selection2 && n != 2)
                    return 0;
            }
            return 1;
        }

        /// <summary>
        /// 读初始颜色配置
        /// </summary>
        private void ReadColorConfig()
        {
            Data.PinHoleColor = colorPicker0.GetProperties().GetIntegerVector("Value")[0];
            Data.EmptyHoleColor = colorPicker1.GetProperties().GetIntegerVector("Value")[0];
            Data.CbEjPinHoleColor = colorPicker2.GetProperties().GetIntegerVector("Value")[0];
        }

        /// <summary>
        /// 孔设置状态改变时更新UI
        /// </summary>
        private void SetSelectHoleUi()
        {
            Data.SelectPinHoleState =
                (PinHoleTypeEnum)enumHole.GetProperties().GetEnum("Value");
            Data.GetPinHoleFace();
            selection0.GetProperties().SetTaggedObjectVector("SelectedObjects", 
                Data.PinholeFaces.ToArray());
            selection1.GetProperties().SetTaggedObjectVector("SelectedObjects", 
                Data.EmptyHoleFaces.ToArray());
            selection2.GetProperties().SetTaggedObjectVector("SelectedObjects", 
                Data.CbEjPinHoleFaces.ToArray());

            switch (Data.SelectPinHoleState)
            {
                case PinHoleTypeEnum.EjectorPinHole:
                    Data.HoleTitle = PartDrawingRes.Ejector_Pin_Hole_Table;
                    selection0.Show = true;
                    colorPicker0.Show = true;
                    selection2.Show = false;
                    colorPicker2.Show = false;
                    break;
                case PinHoleTypeEnum.InsertPinHole:
                    Data.HoleTitle = PartDrawingRes.Insert_Pin_Hole_Table;
                    selection0.Show = true;
                    colorPicker0.Show = true;
                    selection2.Show = true;
                    colorPicker2.Show = true;
                    break;
                case PinHoleTypeEnum.EmptyEjPinHole:
                    Data.HoleTitle = PartDrawingRes.Ejector_Pin_Clearance_Hole_Table;
                    selection0.Show = false;
                    colorPicker0.Show = false;
                    selection2.Show = true;
                    colorPicker2.Show = true;
                    break;
            }

            selection1.Show = true;
            colorPicker1.Show = true;
        }
        /// <summary>
        /// Returns -1 when the attribute is missing or not an integer, so filter_cb matches such a
        /// face to no list.
        /// </summary>
        private static int GetUsefulness(NXOpen.Tag faceTag, string propertyTitle)
        {
            var value = PropertyTool.GetAttribute(faceTag, propertyTitle);
            if (value == null)
                return -1;
            if (value is int)
                return (int)value;

            return int.TryParse(value.ToString(), out int result) ? result : -1;
        }

    }
}
