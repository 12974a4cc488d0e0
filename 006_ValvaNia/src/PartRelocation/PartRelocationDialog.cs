/*
 * Runs an NX Block Styler dialog where the user adjusts the work coordinate system used to
 * relocate chosen bodies. The user picks how the origin is placed and can optionally pick a datum
 * plane, a main body or a cylindrical face. The user can also flip the Z direction and rotate
 * about a chosen axis. Data and RelocationHel must be set before the dialog is shown, because the
 * callbacks read and write Data and hand WCS rebuilding to the helper. initialize_cb binds the
 * blocks, dialogShown_cb seeds the widgets from Data, and each update_cb stores the changed value
 * before the WCS is rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.UF;
using NXOpen.BlockStyler;
using GalnoZo;
using ValvaNia.Base;
using M3x3 = NXOpen.Matrix3x3;
using Vector3d = NXOpen.Vector3d;
using ValvaNia.Utils.Data;

namespace ValvaNia.PartRelocation
{
    /// <summary>
    /// Every callback here except filter_cb catches its own exceptions and shows the full exception
    /// text in an NX message box.
    /// </summary>
    public class PartRelocationDialog : DialogBase
    {
        /// <summary>
        /// Block handles are looked up by name in initialize_cb and stay null until then, so the
        /// other callbacks rely on initialize_cb having run first.
        /// </summary>
        private NXOpen.BlockStyler.Enumeration enumPosition;
        private NXOpen.BlockStyler.SelectObject selectionPlane;
        private NXOpen.BlockStyler.Separator separator0;
        private NXOpen.BlockStyler.SelectObject selectionMainBody;
        private NXOpen.BlockStyler.Enumeration enumSelectType;
        private NXOpen.BlockStyler.SelectObject selectionCylinder;
        private NXOpen.BlockStyler.Enumeration enumPointPosition;
        private NXOpen.BlockStyler.ReverseDirection direction0;
        private NXOpen.BlockStyler.Enumeration enumRotateAxis;
        private NXOpen.BlockStyler.Button buttonRotate;

        /// <summary>
        /// This data is shared with RelocationHel, which is built on the same instance, and the
        /// callbacks below read and update it.
        /// </summary>
        public PartRelocationData Data { get; set; }
        public PartRelocationHelper RelocationHel { get; set; }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.PartRelocationDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ValvaNia.partrelocation.PartRelocationRes.ResourceManager;


        public override int apply_cb()
        {
            // Returns 0 normally, or 1 if an exception was caught and reported.
            int errorCode = 0;
            try
            {
            }
            catch (Exception ex)
            {
                errorCode = 1;
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }

            return errorCode;
        }

        /// <summary>
        /// This method is called when the dialog is shown
        /// 
        /// </summary>
        public override void dialogShown_cb()
        {
            try
            {
                // The direction widget shows the Z row of m3x3 rounded to 7 decimals, so for
                // example 0.99999999994 is shown as 1.
                direction0.Direction = new Vector3d(Math.Round(Data.m3x3.Zx, 7), Math.Round(Data.m3x3.Zy, 7), Math.Round(Data.m3x3.Zz, 7));
                Session.GetSession().Parts.Work.WCS.Visibility = true;
                Data.WcsAxis = WCS.Axis.ZAxis;
                // The enum index is the axis value minus one, and GetWCSPointPosition adds the one
                // back when it reads the enum.
                enumRotateAxis.GetProperties().SetEnum("Value", (int)Data.WcsAxis - 1);
                enumSelectType.GetProperties().SetEnum("Value", 0);
                // GetWCSPointPosition runs last because it reads Data.SelectType, which
                // GetenumSelectType sets, and because it rebuilds the WCS through the helper.
                GetenumPosition();
                GetenumSelectType();
                GetWCSPointPosition();

                // The plane and cylinder selectors get this face filter, and filter_cb then
                // narrows the faces they accept.
                Selection.MaskTriple[] maskTriples1 = new Selection.MaskTriple[1];
                maskTriples1[0].Type = UFConstants.UF_face_type;
                maskTriples1[0].SolidBodySubtype = 33;
                selectionPlane.SetSelectionFilter(Selection.SelectionAction.ClearAndEnableSpecific, maskTriples1);

                // The main-body selector is limited to solid bodies.
                Selection.MaskTriple[] maskTriples2 = new Selection.MaskTriple[1];
                maskTriples2[0].Type = UFConstants.UF_solid_type;
                maskTriples2[0].SolidBodySubtype = UFConstants.UF_UI_SEL_FEATURE_SOLID_BODY;
                selectionCylinder.SetSelectionFilter(Selection.SelectionAction.ClearAndEnableSpecific, maskTriples1);
                selectionMainBody.SetSelectionFilter(Selection.SelectionAction.ClearAndEnableSpecific, maskTriples2);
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
                this.enumPosition = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumPosition");
                this.selectionPlane = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionPlane");
                this.separator0 = (NXOpen.BlockStyler.Separator)theDialog.TopBlock.FindBlock("separator0");
                this.selectionMainBody = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionMainBody");
                this.enumSelectType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumSelectType");
                this.selectionCylinder = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionCylinder");
                this.enumPointPosition = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumPointPosition");
                this.direction0 = (NXOpen.BlockStyler.ReverseDirection)theDialog.TopBlock.FindBlock("direction0");
                this.enumRotateAxis = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumRotateAxis");
                this.buttonRotate = (NXOpen.BlockStyler.Button)theDialog.TopBlock.FindBlock("buttonRotate");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                // After any branch runs, control falls through to GetWCSPointPosition, so the WCS
                // is rebuilt on every block change, including blocks whose branches are empty.
                if (block == enumPosition)
                {
                    GetenumPosition();
                }
                else if (block == enumPointPosition || block == enumRotateAxis)
                {

                }
                else if (block == direction0)
                {
                    m3x3Reverse();
                }
                else if (block == buttonRotate)
                {
                    // After the helper rotates, the direction widget is refreshed from the updated
                    // Z row of m3x3.
                    RelocationHel.Rotate();
                    direction0.Direction = new Vector3d(Math.Round(Data.m3x3.Zx, 7), Math.Round(Data.m3x3.Zy, 7), Math.Round(Data.m3x3.Zz, 7));
                }
                else if (block == selectionPlane)
                {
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
                    GetenumSelectType();
                }
                else if (block == selectionCylinder)
                {
                    Data.Cylinderface = selectionCylinder.GetProperties().GetTaggedObjectVector("SelectedObjects");
                }
                GetWCSPointPosition();
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {

            // Returning 0 rejects the candidate and 1 accepts it, and any object that is not a
            // Face passes this method unchecked.
            if (block == selectionCylinder)
            {
                if (selectedObject is Face)
                {
                    FaceData faceData = new FaceData(selectedObject.Tag);
                    // A cylinder is kept only when the third WcsDirection component is exactly 1
                    // or -1; the comparison is exact, so 0.9999999 is rejected.
                    if (faceData.FaceType != Utils.Data.FaceTypeEnum.Cylinder || Math.Abs(faceData.WcsDirection[2]) != 1)
                    {
                        return 0;
                    }
                }
            }
            else if (block == selectionPlane)
            {
                if (selectedObject is Face)
                {
                    FaceData faceData = new FaceData(selectedObject.Tag);
                    // A plane is kept only when the third WcsDirection component is exactly +1, so
                    // a normal of -1 is rejected, unlike in the cylinder case.
                    if (faceData.FaceType != Utils.Data.FaceTypeEnum.BoundedPlane || faceData.WcsDirection[2] != 1)
                    {
                        return 0;
                    }
                }
            }
            return 1;
        }
        private void SelectMainBody()
        {
            List<TaggedObject> objects = selectionMainBody.GetProperties().GetTaggedObjectVector("SelectedObjects").ToList();
            // With no body selected, the working box falls back to the merged box of all bodies.
            if (objects == null || objects.Count < 1 || !(objects[0] is Body))
            {
                Data.box = Data.Allbox;
                return;
            }
            // The WCS is first restored to the stored origin p3 and matrix m3, and only then is
            // the box of the chosen body built.
            Session.GetSession().Parts.Work.WCS.SetOriginAndMatrix(Data.p3, Data.m3);
            Data.box = new DetailedBox(objects[0].Tag, NXOpen.Tag.Null);
        }
        /// <summary>
        /// 重新设置坐标系原点
        /// </summary>
        private void GetenumPosition()
        {
            // The enum index is cast straight to WCSPositionEnum, so the option order in the
            // layout must match that enum.
            Data.WcsPositionState = (WCSPositionEnum)enumPosition.GetProperties().GetEnum("Value");
            if (Data.WcsPositionState == WCSPositionEnum.Datumplane)
            {
                // The plane selector is shown and focused only for the Datumplane option and is
                // hidden for every other option.
                selectionPlane.Show = true;
                selectionPlane.Focus();
            }
            else
            {
                selectionPlane.Show = false;
            }
        }
        /// <summary>
        /// 选择类型
        /// </summary>
        private void GetenumSelectType()
        {
            // The index is cast straight to SelectTypeEnum, so the option order must match that
            // enum, and the cylinder selector is shown only for Cylinderface.
            Data.SelectType = (PartRelocationData.SelectTypeEnum)enumSelectType.GetProperties().GetEnum("Value");
            if (Data.SelectType == PartRelocationData.SelectTypeEnum.Cylinderface)
            {
                selectionCylinder.Show = true;
                selectionCylinder.Focus();
            }
            else
            {
                selectionCylinder.Show = false;
            }
        }
        private void GetWCSPointPosition()
        {
            Data.WCSPointPosition = (WCSPointPositionEnum)enumPointPosition.GetProperties().GetEnum("Value");
            // For example, index 2 gives 3, which is below 4 and is stored; an index of 3 or more
            // leaves WcsAxis as it was.
            int wcsAxis = enumRotateAxis.GetProperties().GetEnum("Value") + 1;
            if (wcsAxis < 4)
            {
                Data.WcsAxis = (WCS.Axis)wcsAxis;
            }
            // The point-position choice can be edited only when the select type is Position.
            if (Data.SelectType == PartRelocationData.SelectTypeEnum.Position)
            {
                enumPointPosition.Enable = true;
            }
            else
            {
                enumPointPosition.Enable = false;
            }
            // ReSetWcs runs after Data has been updated, and the direction arrow is then moved to
            // the new WCS origin.
            RelocationHel.ReSetWcs();
            direction0.Origin = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Origin;
        }
        /// <summary>
        /// 方向取反
        /// </summary>
        private void m3x3Reverse()
        {
            // All nine entries start at 0, and that is the value kept by X components that fall
            // under the rounding threshold.
            double[] xy = new double[9];
            // The X and Z rows are negated, so Z turns with the widget and the axes stay
            // right-handed. X components that round to 0 at 5 decimals stay exactly 0 rather than
            // becoming tiny negated residues.
            if (Math.Round(Data.m3x3.Xx, 5) != 0)
            {
                xy[0] = -Data.m3x3.Xx;
            }
            if (Math.Round(Data.m3x3.Xy, 5) != 0)
            {
                xy[1] = -Data.m3x3.Xy;
            }
            if (Math.Round(Data.m3x3.Xz, 5) != 0)
            {
                xy[2] = -Data.m3x3.Xz;
            }
            // The Y row is copied unchanged.
            xy[3] = Data.m3x3.Yx;
            xy[4] = Data.m3x3.Yy;
            xy[5] = Data.m3x3.Yz;
            xy[6] = -Data.m3x3.Zx;
            xy[7] = -Data.m3x3.Zy;
            xy[8] = -Data.m3x3.Zz;
            // Only m3x3 is replaced here, so m3 still holds the orientation that SelectMainBody
            // restores the WCS to.
            Data.m3x3 = new M3x3()
            {
                Xx = xy[0],
                Xy = xy[1],
                Xz = xy[2],
                Yx = xy[3],
                Yy = xy[4],
                Yz = xy[5],
                Zx = xy[6],
                Zy = xy[7],
                Zz = xy[8],
            };

        }
    }
}
