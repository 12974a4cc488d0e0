/*
 * Block Styler dialog that collects faces, a direction and, in avoidance mode, a depth, and passes
 * them to a ReplaceFlatHelper built over the shared ReplaceFlatData. initialize_cb binds the
 * blocks by ID, and dialogShown_cb creates the helper and adapts the layout to the mode. On every
 * change, update_cb drops any existing preview, and it rebuilds the preview for depth or
 * preview-button changes. apply_cb builds a preview if none exists and then commits it through the
 * helper's OKButton.
 */
using NXOpen;
using NXOpen.BlockStyler;
using Group = NXOpen.BlockStyler.Group;
using System;
using ValvaNia.Base;

namespace ValvaNia.ElectrodeTools
{
    /// <summary>
    /// 替换平面的Dialog
    /// </summary>
    public class ReplaceFlatDialog : DialogBase
    {
        private Group _group;
        private FaceCollector _faceCollector;
        private DoubleBlock _depth;
        private Enumeration _directionEnum;
        private Button _buttonTopPoint;
        /// <summary>
        /// 替换平面用的数据
        /// </summary>
        ReplaceFlatData _data = new ReplaceFlatData();

        /// <summary>
        /// 替换平面用的数据
        /// </summary>
        public ReplaceFlatData Data
        {
            get => _data;
            set => _data = value;
        }

        /// <summary>
        /// 替换平面用的函数
        /// </summary>
        public ReplaceFlatHelper DataHel { get; set; }

        #region 固定重写方法

        /// <summary>
        /// Preview runs first so Apply works without a preview-button press. The helper skips
        /// rebuilding when a preview already exists, and OKButton then commits it.
        /// </summary>
        public override int apply_cb()
        {
            this.Preview();
            this.DataHel.OKButton();
            return 0;
        }

        public override void dialogShown_cb()
        {
            try
            {
                // The helper is bound to the object Data holds at this point, so Data must be
                // assigned before the dialog is shown. Replacing Data later leaves the helper on
                // the old object.
                DataHel = new ReplaceFlatHelper(Data);
                // The depth field only matters for avoidance, so it is hidden in replace mode, and
                // the group label switches between the two resource strings.
                if (Data.EnumReplaceType == ReplaceFlatData.ReplaceType.ReplaceFlat)
                {
                    this._depth.Show = false;
                    this._group.GetProperties().SetString("Label", ReplaceFlatRes.Flattening);
                }
                else
                {
                    this._depth.Show = true;
                    this._group.GetProperties().SetString("Label", ReplaceFlatRes.Avoidance_depth);
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        private void Preview()
        {
            // Order matters: direction and depth are copied into Data before CalcDirection, and
            // the helper preview then reads the result.
            Data.EnumDirection = (ReplaceFlatData.Direction)_directionEnum.GetProperties().GetEnum("Value");
            Data.Depth = _depth.GetProperties().GetDouble("Value");
            Data.CalcDirection();
            DataHel.Preview();
        }

        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            // Returning 1 lets a candidate through and 0 rejects it. Only faces pass, and once
            // Data.bodytag is nonzero, only faces of that body pass.
            if (selectedObject is Face face)
            {
                if (Data.bodytag != 0)
                {
                    if (face.GetBody().Tag != Data.bodytag)
                        return 0;
                }
            }
            else
                return 0;
            return 1;
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                // Every change first removes the previous preview and resets the helper's preview
                // flag, so the next Preview builds anew.
                DataHel.Delete();
                if (block == _faceCollector)
                {
                    Data.Faces = _faceCollector.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    Data.CalcFace();
                    // Writes the direction computed from the selection back into the enum so the
                    // dialog shows it.
                    _directionEnum.GetProperties().SetEnum("Value", (int)Data.EnumDirection);
                }
                else if (block == _depth)
                {
                    Preview();
                }
                else if (block == _directionEnum)
                {
                }
                else if (block == _buttonTopPoint)
                {
                    Preview();
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return 0;
        }

        public override void initialize_cb()
        {
            try
            {
                // These IDs must match the block IDs in the layout from DlxResource; a failure
                // here is only reported in a message box.
                _group = (Group)theDialog.TopBlock.FindBlock("group");
                _faceCollector = (FaceCollector)theDialog.TopBlock.FindBlock("face_select0");
                _depth = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDepth");
                _directionEnum = (Enumeration)theDialog.TopBlock.FindBlock("enum0");
                _buttonTopPoint = (Button)theDialog.TopBlock.FindBlock("buttonPreview");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Dialog layout bytes loaded from the assembly resources.
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return PelvaLio.Properties.Resources.ReplaceFlatDialog;
            }
        }

        /// <summary>
        /// Resource manager that supplies the translated labels for the layout.
        /// </summary>
        protected override System.Resources.ResourceManager DlxLableResource
        {
            get
            {
                return ReplaceFlatRes.ResourceManager;
            }
        }
        #endregion

    }
}
