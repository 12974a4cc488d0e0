/*
 * Block Styler dialog that lets the user choose where the WCS goes on the selected bodies. The
 * choices are the height (top, bottom or a picked plane), the XY point (one of nine box positions
 * or a cylinder axis), a flip of the Z direction and 90° turns about a chosen axis. Every update
 * callback ends in `GetEnumPosition`, which copies all enum values into the shared `SetWcsData`
 * and calls `SWHel.ReSetWcs`, so the WCS in the graphics window follows each change at once.
 * `Data` and `SWHel` must be assigned before the dialog is shown, because `dialogShown_cb` already
 * uses both.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;
using PelvaLio.Properties;
using NXOpen;
using NXOpen.UF;
using NXOpen.BlockStyler;
using ValvaNia.Base;
using ValvaNia.Utils.Data;
using ValvaNia.partrelocation;
using GalnoZo;

namespace ValvaNia.SetWcs
{
    public class SetWcsDialog : DialogBase
    {
        //基础数据
        public SetWcsData Data { get; set; }
        public SetWcsHelper SWHel { get; set; }
        private Enumeration enumPosition;
        private NXOpen.BlockStyler.SelectObject selectionPlane;
        private Separator separator0;
        private NXOpen.BlockStyler.SelectObject selectionMainBody;
        private Enumeration enumSelectType;
        private NXOpen.BlockStyler.SelectObject selectionCylinder;
        private Enumeration enumPointPosition;
        private ReverseDirection direction0;
        private Enumeration enumRotateAxis;
        private Button buttonRotate;

        /// <summary>
        /// The dialog layout comes from an embedded resource, and the labels come from the
        /// part-relocation resource strings.
        /// </summary>
        protected override byte[] DlxResource => PelvaLio.Properties.Resources.SetWcsDialog;

        protected override System.Resources.ResourceManager DlxLableResource => PartRelocationRes.ResourceManager;

        /// <summary>
        /// Apply does nothing. The WCS has already been moved by the update callbacks.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }

        public override void dialogShown_cb()
        {
            try
            {
                // The direction arrow starts at the working Z axis, rounded to 7 decimals.
                direction0.Direction = new Vector3d(
                    Math.Round(Data.M3x3.Zx, 7), 
                    Math.Round(Data.M3x3.Zy, 7), 
                    Math.Round(Data.M3x3.Zz, 7));
                Session.GetSession().Parts.Work.WCS.Visibility = true;
                // The rotate-axis list starts on Z. The list index is the axis value minus one, so
                // Z (3) is shown as index 2.
                Data.WcsAxis = WCS.Axis.ZAxis;
                enumRotateAxis.GetProperties().SetEnum("Value", (int)Data.WcsAxis - 1);

                // Places the WCS once before the user changes anything.
                GetEnumPosition();
                NXOpen.Selection.MaskTriple[] mask_10 = new NXOpen.Selection.MaskTriple[1];
                mask_10[0].Type = UFConstants.UF_face_type;
                mask_10[0].SolidBodySubtype = 33;
                // The plane picker accepts only faces of the given subtype.
                selectionPlane.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, mask_10);

                NXOpen.Selection.MaskTriple[] mask_11 = new NXOpen.Selection.MaskTriple[1];
                mask_11[0].Type = UFConstants.UF_solid_type;
                mask_11[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_SOLID_BODY;
                selectionCylinder.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, mask_10);

                // The main-body picker is limited to solid bodies.
                selectionMainBody.SetSelectionFilter(NXOpen.Selection.SelectionAction.ClearAndEnableSpecific, mask_11);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void initialize_cb()
        {
            try
            {
                // The string IDs must match the block names in the dialog resource, or the cast
                // fails and the error is shown in a message box.
                enumPosition = (Enumeration)theDialog.TopBlock.FindBlock("enumPosition");
                selectionPlane = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionPlane");
                separator0 = (Separator)theDialog.TopBlock.FindBlock("separator0");
                selectionMainBody = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionMainBody");
                enumSelectType = (Enumeration)theDialog.TopBlock.FindBlock("enumSelectType");
                selectionCylinder = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionCylinder");
                enumPointPosition = (Enumeration)theDialog.TopBlock.FindBlock("enumPointPosition");
                direction0 = (NXOpen.BlockStyler.ReverseDirection)theDialog.TopBlock.FindBlock("direction0");
                enumRotateAxis = (Enumeration)theDialog.TopBlock.FindBlock("enumRotateAxis");
                buttonRotate = (Button)theDialog.TopBlock.FindBlock("buttonRotate");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Each change refreshes the shared data and recomputes the WCS through the trailing
        /// `GetEnumPosition` call. Branches with no body still get this refresh. The method always
        /// returns 0.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == enumPosition)
                {
                }
                else if (block == enumPointPosition)
                {
                }
                else if (block == enumRotateAxis)
                {
                }
                else if (block == direction0)
                {
                    // Flips the working matrix. The WCS picks it up in the `GetEnumPosition` call
                    // that follows.
                    m3x3Reverse();
                }
                else if (block == buttonRotate)
                {
                    // Rotates the live WCS, and `ResetRelocationData` then rebases the boxes and
                    // matrices. The arrow is refreshed from the new `M3x3` Z axis afterwards.
                    SWHel.Rotate();
                    direction0.Direction = new Vector3d(
                        Math.Round(Data.M3x3.Zx, 7),
                        Math.Round(Data.M3x3.Zy, 7),
                        Math.Round(Data.M3x3.Zz, 7));
                }
                else if (block == selectionPlane)
                {
                    // Only the selection is stored. The height is recomputed from it in `ReSetWcs`
                    // via `GetEnumPosition`.
                    Data.Dface = selectionPlane.GetProperties().GetTaggedObjectVector("SelectedObjects");
                }
                else if (block == separator0)
                {
                }
                else if (block == selectionMainBody)
                {
                    SelectMainBody();
                }
                else if (block == enumSelectType)
                {
                }
                else if (block == selectionCylinder)
                {
                    Data.Cylinderface = selectionCylinder.GetProperties().GetTaggedObjectVector("SelectedObjects");
                }
                GetEnumPosition();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Switches the reference box between all bodies and one picked body.
        /// </summary>
        private void SelectMainBody()
        {
            List<TaggedObject> objs = selectionMainBody.GetProperties().GetTaggedObjectVector("SelectedObjects").ToList();

            // Clearing the selection goes back to the merged box of all bodies.
            if (objs == null || objs.Count < 1)
            {
                Data.Box = Data.Allbox;
                return;
            }
            // The baseline WCS is restored before the picked body's box is built. Only the first
            // picked object is used.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.P3, Data.M3);
            Data.Box = new DetailedBox(objs[0].Tag, Tag.Null);
        }
        /// <summary>
        /// Copies every dialog choice into `Data`, shows or hides the dependent pickers, and
        /// repositions the WCS.
        /// </summary>
        private void GetEnumPosition()
        {
            // 获取当前对话框下WCS位置
            Data.WcsPositionState = (WCSPositionEnum)enumPosition.GetProperties().GetEnum("Value");
            Data.WCSPointPosition = (WCSPointPositionEnum)enumPointPosition.GetProperties().GetEnum("Value");
            // List index plus one gives the axis value: index 0 becomes 1 (X) and index 2 becomes
            // 3 (Z). Results of 4 or more leave `WcsAxis` unchanged.
            int axisenum = enumRotateAxis.GetProperties().GetEnum("Value") + 1;
            if (axisenum < 4)
            {
                Data.WcsAxis = (WCS.Axis)axisenum;
            }
            // The plane picker is shown and focused only in datum-plane mode.
            if (Data.WcsPositionState == WCSPositionEnum.Datumplane)
            {
                selectionPlane.Show = true;
                selectionPlane.Focus();
            }
            else
            {
                selectionPlane.Show = false;
            }

            Data.SelectType = (SetWcsData.SelectTypeEnum)enumSelectType.GetProperties().GetEnum("Value");
            // The cylinder picker is shown and focused only in cylinder mode.
            if (Data.SelectType == SetWcsData.SelectTypeEnum.Cylinderface)
            {
                selectionCylinder.Show = true;
                selectionCylinder.Focus();

            }
            else
            {
                selectionCylinder.Show = false;
                
            }
            // The nine-point position list applies only to the Position mode.
            if (Data.SelectType == SetWcsData.SelectTypeEnum.Position) 
            {
                enumPointPosition.Enable= true;
            }
            else
            {
                enumPointPosition.Enable = false;
            }
            // Must run after all the fields above are set, since `ReSetWcs` reads them. The arrow
            // origin is then moved to the new WCS origin.
            SWHel.ReSetWcs();
            direction0.Origin = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
        }
        /// <summary>
        /// Flipping the X and Z rows together is a 180° turn about Y, so the frame stays
        /// right-handed. Z = (0,0,1) becomes (0,0,-1).
        /// </summary>
        private void m3x3Reverse()
        {
            double[] doubles = new double[9];
            // The X and Z rows are negated, and the Y row is copied as it is. X entries
            // that round to zero at five decimals become exactly 0 instead of being negated: Xx =
            // 1e-7 gives 0, while Xx = 0.5 gives -0.5.
            if (Math.Round(Data.M3x3.Xx, 5) != 0)
            {
                doubles[0] = -Data.M3x3.Xx;

            }
            if (Math.Round(Data.M3x3.Xy, 5) != 0)
            {
                doubles[1] = -Data.M3x3.Xy;
            }
            if (Math.Round(Data.M3x3.Xz, 5) != 0)
            {
                doubles[2] = -Data.M3x3.Xz;
            }
            doubles[3] = Data.M3x3.Yx;
            doubles[4] = Data.M3x3.Yy;
            doubles[5] = Data.M3x3.Yz;
            doubles[6] = -Data.M3x3.Zx;
            doubles[7] = -Data.M3x3.Zy;
            doubles[8] = -Data.M3x3.Zz;
            // Replaces `M3x3` with a new matrix. `M3` is left untouched, so the baseline is kept.
            Data.M3x3 = new Matrix3x3()
            {
                Xx = doubles[0],
                Xy = doubles[1],
                Xz = doubles[2],
                Yx = doubles[3],
                Yy = doubles[4],
                Yz = doubles[5],
                Zx = doubles[6],
                Zy = doubles[7],
                Zz = doubles[8],
            };
        }

        /// <summary>
        /// Return 0 rejects the object and `UF_UI_SEL_ACCEPTABLE` accepts it. Blocks other than the
        /// two pickers accept everything.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == selectionCylinder)  //圆柱中心
            {
                // Objects that are not faces skip this test and are accepted by the final return.
                if (selectedObject is Face)
                {
                    FaceData face = new FaceData(selectedObject.Tag);
                    // A cylinder is accepted only when its axis component along WCS Z rounds to
                    // +1 or -1 at five decimals. Anything else returns 0 and is rejected.
                    if (!(face.FaceType == FaceTypeEnum.Cylinder && Math.Round(Math.Abs(face.WcsDirection[2]), 5) == 1))
                    {
                        return 0;
                    }
                }
            }
            else if (block == selectionPlane)  //底面平面
            {
                if (selectedObject is Face)
                {
                    FaceData face = new FaceData(selectedObject.Tag);
                    // A plane is accepted only when it is bounded and its WCS Z direction rounds
                    // to +1 at five decimals, so faces pointing down are rejected.
                    if (!(face.FaceType == FaceTypeEnum.BoundedPlane && Math.Round(face.WcsDirection[2], 5) == 1))
                    {
                        return 0;
                    }
                }
            }
            // Reached by every object that was not rejected above.
            return UFConstants.UF_UI_SEL_ACCEPTABLE;
        }

    }
}
