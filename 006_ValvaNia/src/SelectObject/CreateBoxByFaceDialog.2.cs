/*
 * Runs a modal Block Styler face-selection dialog that records the picked faces on a WorkpieceData
 * and previews a translucent box built from them. ShowSelectFaceDialog sets the mode and the data
 * before showing, because every callback reads both. dialogShown_cb sets a face filter, reloads
 * the stored selection and computes AddBox, the merged box of the workpiece bodies, and SubBox,
 * the region chosen by the faces. update_cb recomputes SubBox as the selection changes, and
 * filter_cb limits which faces can be picked in each mode. apply_cb writes the faces, a marker
 * attribute named after the mode and the mode flag back to the data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.Utilities;
using ValvaNia.Base;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.ElectrodeTools;
using ValvaNia.Entity;
using ValvaNia.Utils.Data;
using ValvaNia.Utils;
using PelvaLio.Properties;
using System.Resources;
using NXOpen.Assemblies;

namespace ValvaNia.SelectObject
{
    public class CreateBoxByFaceDialog : DialogBase
    {
        /// <summary>
        /// The only selection block of the dialog. It is assigned in initialize_cb and read by
        /// every later callback.
        /// </summary>
        private NXOpen.BlockStyler.SelectObject selectionSymmetry;  // Block type: SelectObject

        /// <summary>
        /// Treated as bit flags throughout (tested with &amp;, combined with | and ^). Side,
        /// Symmetry and AngleDimensions each switch the dialog to different filtering and box
        /// logic.
        /// </summary>
        public SelectFaceTypeEnum SelectFaceType { get; set; }

        public WorkpieceData Data { get; set; }

        /// <summary>
        /// Preview block for SubBox. It is created on first display and updated in place
        /// afterwards, and apply_cb erases it.
        /// </summary>
        private CreateBlockGraphic BoxGraphic { get; set; }

        /// <summary>
        /// Merged box over all workpiece bodies. It is built once when the dialog is shown, and
        /// UpDateSelectFace reuses it as the base for every recomputation.
        /// </summary>
        private DetailedBox AddBox { get; set; }

        /// <summary>
        /// Box derived from the current face selection, or AddBox when no face is selected. In Side
        /// and Symmetry mode apply_cb stores it in Data.SymmetryPartBox.
        /// </summary>
        private DetailedBox SubBox { get; set; }
        private Part WorkPart { get; set; }

        /// <summary>
        /// Sets the mode and the data before Show, because dialogShown_cb and filter_cb read them
        /// immediately. Any exception is shown in an NX message box, and the finally block disposes
        /// the dialog whether or not Show succeeded.
        /// </summary>
        public static void ShowSelectFaceDialog(WorkpieceData data, 
            SelectFaceTypeEnum selectFaceType)
        {
            CreateBoxByFaceDialog self = null;

            try
            {
                self = new CreateBoxByFaceDialog();
                self.SelectFaceType = selectFaceType;
                self.Data = data;
                self.Show(BlockDialog.DialogMode.Modal);
            }
            catch (System.Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("ShowSelectFaceDialog", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                if (self != null)
                    self.Dispose();
            }
        }

        /// <summary>
        /// Supplies the dialog layout bytes from the resources. No label resource manager is given
        /// (null).
        /// </summary>
        protected override byte[] DlxResource
        {
            get
            {
                return Resources.CreateBoxByFaceDialog;
            }
        }

        protected override ResourceManager DlxLableResource
        {
            get
            {
                return null;
            }
        }

        public override void initialize_cb()
        {
            try
            {
                selectionSymmetry =
                    (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionSymmetry");
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Erases the preview first so that no temporary block remains after Apply. In Side or
        /// Symmetry mode the previewed SubBox is kept in the data.
        /// </summary>
        public override int apply_cb()
        {
            if (BoxGraphic != null)
            {
                BoxGraphic.CleanBoxGraphic();
            }
            if (SelectFaceType == SelectFaceTypeEnum.Side
                || SelectFaceType == SelectFaceTypeEnum.Symmetry)
            {
                Data.SymmetryPartBox = SubBox;
            }
            TaggedObject[] taggedObjects = selectionSymmetry
                .GetProperties()
                .GetTaggedObjectVector("SelectedObjects");
            // Clears the marker attribute from every previously stored face before the new set is
            // written, so deselected faces lose it. Angle mode leaves the stored faces untouched.
            if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) == 0)
            {
                RemoveOldSymmetryFaces();
            }
            // A non-empty selection marks each face with an attribute named after the mode and
            // sets the mode bits. Only non-angle modes also collect the face tags.
            if (taggedObjects != null && taggedObjects.Length > 0)
            {
                foreach (var selectedObject in taggedObjects)
                {
                    if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) == 0)
                    {
                        Data.SymmetryFaces.Add(selectedObject.Tag);
                    }
                    PropertyTool.SetAttribute(selectedObject.Tag, SelectFaceType.ToString(), 1);
                }
                Data.SelectFaceType |= SelectFaceType;
            }
            else
            {
                // An empty selection removes the mode from the stored flags. For example, stored
                // Side|Symmetry with mode Side leaves Symmetry.
                if ((Data.SelectFaceType & SelectFaceType) != 0)
                {
                    Data.SelectFaceType = Data.SelectFaceType ^ SelectFaceType;
                }
            }
            return 0;
        }

        /// <summary>
        /// Iterates over a snapshot of the tags, then empties the list so apply_cb can refill it
        /// from the current selection.
        /// </summary>
        private void RemoveOldSymmetryFaces()
        {
            foreach (var oldFaceTag in Data.SymmetryFaces.ToList())
            {
                PropertyTool.DeleteAttribute(oldFaceTag, SelectFaceType.ToString());
            }
            Data.SymmetryFaces.Clear();
        }

        public override void dialogShown_cb()
        {
            try
            {
                // Captures the display part now. SetSelectFaceRelated passes it to
                // PubTools.SetWorkPart before the boxes are built.
                WorkPart = Session.GetSession().Parts.Display;
                Selection.MaskTriple[] mask_triple = new Selection.MaskTriple[1];
                mask_triple[0].Type = NXOpen.UF.UFConstants.UF_face_type;
                mask_triple[0].SolidBodySubtype = 33;
                selectionSymmetry.SetSelectionFilter(Selection.SelectionAction.EnableAll, mask_triple);
                UpDateFaceSelection();
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Angle mode only restores the single stored angle face, or an empty selection, and builds
        /// no box. All other modes restore the stored faces and build the preview.
        /// </summary>
        private void UpDateFaceSelection()
        {
            if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
            {
                selectionSymmetry.GetProperties().SetEnum("SelectMode", 0);
                if (Data.AngleDimensionsFace != null)
                {
                    selectionSymmetry.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { Data.AngleDimensionsFace });
                }
                else
                {
                    selectionSymmetry.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
                }
            }
            else
            {
                SetSelectFaceRelated();
            }
        }

        /// <summary>
        /// Re-selects the stored faces. It then collects body tags directly from Data.PartNXobjects
        /// and, for components, through GetSteelComponentsDataTags. One DetailedBox is built per
        /// body, and the boxes are merged into AddBox.
        /// </summary>
        private void SetSelectFaceRelated()
        {
            List<TaggedObject> selectedFaces = new List<TaggedObject>();
            foreach (var faceTag in Data.SymmetryFaces)
            {
                TaggedObject faceTaggedObject = NXObjectManager.Get(faceTag);
                selectedFaces.Add(faceTaggedObject);
            }
            selectionSymmetry.GetProperties().SetTaggedObjectVector("SelectedObjects", selectedFaces.ToArray());

            List<Tag> BoxBodyTags = new List<Tag>();
            List<Component> Components = new List<Component>();
            foreach (var nxNXObject in Data.PartNXobjects)
            {
                if (nxNXObject is Component component)
                {
                    Components.Add(component);
                }
                else if (nxNXObject is Body body)
                {
                    BoxBodyTags.Add(body.Tag);
                }
            }
            BoxBodyTags.AddRange(CreateElectrodeBaseUtils.GetSteelComponentsDataTags(Components.ToArray()));
            PubTools.SetWorkPart(WorkPart);
            List<DetailedBox> boxList = new List<DetailedBox>();
            foreach (var boxBodyTag in BoxBodyTags)
            {
                DetailedBox oneBox = new DetailedBox(boxBodyTag, Tag.Null);
                boxList.Add(oneBox);
            }
            AddBox = CalcTools.MergerDetailedBox(boxList.ToArray());
            SubBox = AddBox;
            // Side mode with stored faces splits AddBox by those faces. Side mode without faces
            // keeps AddBox.
            if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0)
            {
                if (Data.SymmetryFaces.Count > 0)
                {
                    SubBox =
                        CalcTools.SplitDetailedBoxs(
                            AddBox, Data.SymmetryFaces.ToArray());
                }
            }
            else
            {
                if (Data.SymmetryFaces.Count < 1)
                {
                    SubBox = AddBox;
                }
                else
                {
                    // Each face box takes AddBox's Z limits, so the merged box spans the full
                    // height. For example, a top face at z=50 with AddBox from z=0 to z=50 becomes
                    // a box from 0 to 50.
                    boxList.Clear();
                    foreach (var tag in Data.SymmetryFaces)
                    {
                        DetailedBox oneBox = new DetailedBox(tag, Tag.Null)
                        {
                            WcsPoint1 =
                            {
                                [2] = AddBox.WcsPoint1[2]
                            },
                            WcsPoint2 =
                            {
                                [2] = AddBox.WcsPoint2[2]
                            }
                        };
                        boxList.Add(oneBox);
                    }
                    SubBox = CalcTools.MergerDetailedBox(boxList.ToArray());
                }
            }
            ShowBox();
        }

        /// <summary>
        /// A null SubBox just erases the preview. Otherwise WcsPoint1 is converted to absolute
        /// coordinates and passed as BoxCenterPosition, with the sizes in WCS length, width and
        /// height and the orientation of the work part's WCS.
        /// </summary>
        private void ShowBox()
        {
            DetailedBox showBox = SubBox;
            if (showBox == null)
            {
                if (BoxGraphic != null)
                {
                    BoxGraphic.CleanBoxGraphic();
                }
            }
            else
            {
                BlockSize tmpBlockSize = new BlockSize(showBox.WcsLength, showBox.WcsWidth, showBox.WcsHeight);
                double[] absPoint = CalcTools.GetAbsPoint(showBox.WcsPoint1);
                Point3d BoxCenterPosition = new Point3d(absPoint[0], absPoint[1], absPoint[2]);
                Matrix3x3 tmpMatrix3X3 = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;
                // A new graphic is created when none exists or its body tag is Null. Otherwise
                // size and position are updated in place. Color and translucency are reapplied
                // after both paths.
                if (BoxGraphic == null || BoxGraphic.BoxBodyTag == Tag.Null)
                {
                    BoxGraphic = new CreateBlockGraphic("WorkPiece", tmpBlockSize, BoxCenterPosition, tmpMatrix3X3);
                }
                else
                {
                    BoxGraphic.BoxSize = tmpBlockSize;
                    BoxGraphic.BoxCenterPosition = BoxCenterPosition;
                    BoxGraphic.UpDateGraphic();
                }
                BoxGraphic.BoxColor = 50;
                BoxGraphic.Translucency = 90;
            }
        }

        /// <summary>
        /// Uses the same box rules as SetSelectFaceRelated, but reads the live selection and reuses
        /// the AddBox computed at display time. Side mode with nothing selected falls back to
        /// AddBox.
        /// </summary>
        private void UpDateSelectFace()
        {
            TaggedObject[] taggedObjects = selectionSymmetry
                .GetProperties()
                .GetTaggedObjectVector("SelectedObjects");
            List<Tag> selectedFaces = new List<Tag>();
            if (taggedObjects != null)
            {
                foreach (var selectedObject in taggedObjects)
                {
                    selectedFaces.Add(selectedObject.Tag);
                }
            }
            if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0 && selectedFaces.Count > 0)
            {
                SubBox =
                    CalcTools.SplitDetailedBoxs(
                        AddBox, selectedFaces.ToArray());
            }
            else
            {
                if (selectedFaces.Count < 1)
                {
                    SubBox = AddBox;
                }
                else
                {
                    List<DetailedBox> tmpDetailedBoxList = new List<DetailedBox>();
                    foreach (var tag in selectedFaces)
                    {
                        DetailedBox oneBox = new DetailedBox(tag, Tag.Null)
                        {
                            WcsPoint1 =
                            {
                                [2] = AddBox.WcsPoint1[2]
                            },
                            WcsPoint2 =
                            {
                                [2] = AddBox.WcsPoint2[2]
                            }
                        };
                        tmpDetailedBoxList.Add(oneBox);
                    }
                    SubBox = CalcTools.MergerDetailedBox(tmpDetailedBoxList.ToArray());
                }
            }
            ShowBox();
        }


        /// <summary>
        /// In angle mode FirstOrDefault yields null on an empty selection, which clears the stored
        /// angle face. Other modes rebuild the preview box.
        /// </summary>
        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == selectionSymmetry)
                {
                    if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
                    {
                        Data.AngleDimensionsFace = 
                            (Face)(selectionSymmetry
                                .GetProperties()
                                .GetTaggedObjectVector("SelectedObjects")
                                .ToList().FirstOrDefault());
                    }
                    else
                    {
                        UpDateSelectFace();
                    }
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", 
                    NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Returns 1 to accept and 0 to reject. Non-face objects, faces of electrode bodies and
        /// faces of the preview block itself are always rejected. A thrown error is also reported
        /// and rejected.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            try
            {
                if (block == selectionSymmetry &&
                    selectedObject is Face faceGet)
                {
                    Body bodyGet = faceGet.GetBody();
                    //排除电极体选中
                    if (PropertyTool.IsElectrode(bodyGet))
                    {
                        return 0;
                    }

                    if (BoxGraphic != null &&
                        BoxGraphic.BoxBodyTag != Tag.Null
                     && bodyGet.Tag == BoxGraphic.BoxBodyTag)
                    {
                        return 0;
                    }
                    // Side mode accepts only planar faces whose WCS normal, rounded to 7 decimals,
                    // is horizontal and lies along X or Y. For example, (0,-1,0) passes but
                    // (0.6,0.8,0) fails.
                    if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0)
                    {
                        if (faceGet.SolidFaceType == Face.FaceType.Planar)
                        {
                            FaceData face = new FaceData(selectedObject.Tag);
                            if (Math.Round(face.WcsDirection[2], 7) == 0)
                            {
                                if (Math.Abs(Math.Round(face.WcsDirection[0], 7)) == 1 ||
                                    Math.Abs(Math.Round(face.WcsDirection[1], 7)) == 1)
                                {
                                    return 1;
                                }
                            }
                        }
                    }
                    else if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
                    {
                        // Angle mode accepts planar faces with a WCS normal |z| strictly between
                        // 0.707 and 1 and an X or Y component of 0. For example, (0,0.5,0.866)
                        // passes, while (0,0.8,0.6) fails because 0.6 is below 0.707.
                        if (faceGet.SolidFaceType == Face.FaceType.Planar)
                        {
                            FaceData face = new FaceData(selectedObject.Tag);
                            if (Math.Abs(Math.Round(face.WcsDirection[2], 7)) > 0.707 &&
                                Math.Abs(Math.Round(face.WcsDirection[2], 7)) < 1)
                            {
                                if (Math.Abs(Math.Round(face.WcsDirection[0], 7)) == 0 ||
                                    Math.Abs(Math.Round(face.WcsDirection[1], 7)) == 0)
                                {
                                    return 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any other mode, such as Symmetry, accepts every face that passed the
                        // electrode and preview checks.
                        return 1;
                    }
                }
            }
            catch (System.Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
