/*
 * Block Styler dialog that feeds an EDMOperaionPathData held in Data. initialize_cb binds the
 * blocks and fills the floor-type names, and dialogShown_cb loads values from Data or creates a
 * new Data. Picking a seed in face_select0 runs the flood and moves the resulting walls into
 * face_select01 while emptying face_select0, so the seed collector acts as a one-shot trigger.
 * Editing face_select01 reruns the calculation on the user's set. filter_cb limits what each
 * collector accepts, and apply and cancel both clear the face highlight.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Base;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using PelvaLio;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using System.Data;
using System.Windows.Forms;
using NXOpen.Utilities;

namespace ValvaNia.EDMOperaionPath
{
    public class EDMOperaionPathDialog : DialogBase
    {
        #region--block变量--
        /// <summary>
        /// Seed collector. ResetSelobjs empties it after each calculation.
        /// </summary>
        FaceCollector face_select0;
        /// <summary>
        /// Holds the calculated walls. User edits here go to the array overload of CalcFaceData.
        /// </summary>
        FaceCollector face_select01;

        NXOpen.BlockStyler.Enumeration enumFloorType;
        DoubleBlock doublePlaneOffset;
        DoubleBlock doubleDiameter;
        NXOpen.BlockStyler.SpecifyPoint pointZPlane;
        #endregion
        #region--属性--
        /// <summary>
        /// Shared state. A Data set before the dialog opens prefills the blocks; otherwise
        /// dialogShown_cb creates one.
        /// </summary>
        public EDMOperaionPathData Data { get; set; }

        protected override byte[] DlxResource { get => PelvaLio.Properties.Resources.EDMOperaionPathDialog; }

        protected override System.Resources.ResourceManager DlxLableResource { get => EDMOperaionPathRes.ResourceManager; }

        #endregion

        #region--回调——
        /// <summary>
        /// Copies the block values into Data without recomputing faces. The seed is overwritten
        /// only when face_select0 still holds a pick, which it usually does not after ResetSelobjs,
        /// so the seed from update_cb is kept.
        /// </summary>
        public override int apply_cb()
        {
            Data.UnHighlightAllFace();
            Data.Diameter = doubleDiameter.GetProperties().GetDouble("Value");
            TaggedObject[] fs0 = face_select0.GetProperties().GetTaggedObjectVector("SelectedObjects");
            if (fs0 != null && fs0.Length != 0)
            {
                Data.SelectFacetag = fs0[0];
            }
            // The cast relies on the names that initialize_cb listed in enum order.
            Data.SpecifyFloorType = (EDMOperaionPathData.SpecifyFloorTypeEnum)enumFloorType.GetProperties().GetEnum("Value");
            Data.PlaneOffset = doublePlaneOffset.GetProperties().GetDouble("Value");

            TaggedObject[] pointZP = pointZPlane.GetProperties().GetTaggedObjectVector("SelectedObjects");
            if (pointZP != null && pointZP.Length != 0)
            {
                // The point is set only when one was picked, so an earlier SpecifyPoint survives
                // otherwise.
                Point pickedPoint = (Point)pointZP[0];
                Data.SpecifyPoint = pickedPoint.Coordinates;
            }

            return 0;
        }

        public override void dialogShown_cb()
        {
            try
            {
                if (Data != null)
                {
                    doubleDiameter.GetProperties().SetDouble("Value", Data.Diameter);
                    if (Data.SelectFacetag != null)
                    {
                        face_select0.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { Data.SelectFacetag });
                    }
                    enumFloorType.GetProperties().SetEnum("Value", (int)Data.SpecifyFloorType);
                    doublePlaneOffset.GetProperties().SetDouble("Value", Data.PlaneOffset);
                }
                else
                {
                    // A fresh Data starts with offset 0 and takes the floor type from the block's
                    // default.
                    Data = new EDMOperaionPathData();
                    doublePlaneOffset.GetProperties().SetDouble("Value", 0);
                    Data.SpecifyFloorType = (EDMOperaionPathData.SpecifyFloorTypeEnum)enumFloorType.GetProperties().GetEnum("Value");
                }
                // This brings the enable state of the offset and point blocks in line with the
                // loaded floor type.
                SpecifyFloorTypeChange();


            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override void initialize_cb()
        {
            try
            {
                doubleDiameter = (DoubleBlock)theDialog.TopBlock.FindBlock("doubleDiameter");
                face_select0 = (FaceCollector)theDialog.TopBlock.FindBlock("face_select0");
                face_select01 = (FaceCollector)theDialog.TopBlock.FindBlock("face_select01");

                enumFloorType = (NXOpen.BlockStyler.Enumeration)theDialog.TopBlock.FindBlock("enumFloorType");
                doublePlaneOffset = (DoubleBlock)theDialog.TopBlock.FindBlock("doublePlaneOffset");
                pointZPlane = (NXOpen.BlockStyler.SpecifyPoint)theDialog.TopBlock.FindBlock("pointZPlane");

                List<string> sss = new List<string>();
                // Names are added in Enum.GetValues order, so block index i corresponds to enum
                // value i.
                foreach (var item in Enum.GetValues(typeof(EDMOperaionPathData.SpecifyFloorTypeEnum)))
                {
                    sss.Add(item.ToString());
                }
                enumFloorType.GetProperties().SetEnumMembers("Value", sss.ToArray());
            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public override int Cancel_cb()
        {
            // This keeps the walls from staying highlighted after the dialog closes.
            Data.UnHighlightAllFace();
            return 0;
        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == doubleDiameter)
                {
                    Data.Diameter = doubleDiameter.GetProperties().GetDouble("Value");
                }
                else if (block == face_select0)
                {
                    TaggedObject[] fs0 = face_select0.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    if (fs0 != null && fs0.Length != 0)
                    {
                        // Diameter is re-read first because CalcFaceData uses it for filtering and
                        // for the radius warning.
                        Data.Diameter = doubleDiameter.GetProperties().GetDouble("Value");
                        // The highlight is cleared only when the seed changes. CalcFaceData
                        // replaces the list, and the old faces would otherwise stay lit.
                        if (Data.SelectFacetag != fs0[0])
                        {
                            Data.UnHighlightAllFace();
                        }
                        Data.SelectFacetag = fs0[0];
                        Data.CalcFaceData();
                    }
                    else
                    {
                        Data.UnHighlightAllFace();
                    }

                    ResetSelobjs();
                }
                else if (block == face_select01)
                {
                    TaggedObject[] fts = face_select01.GetProperties().GetTaggedObjectVector("SelectedObjects");
                    Data.Diameter = doubleDiameter.GetProperties().GetDouble("Value");
                    // Null or empty fts makes Data clear its highlight and wall list.
                    Data.CalcFaceData(fts);
                    ResetSelobjs();
                }
                else if (block == enumFloorType)
                {
                    SpecifyFloorTypeChange();
                }

            }
            catch (Exception ex)
            {
                UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

        /// <summary>
        /// Shows Data's current walls in face_select01 and empties face_select0 so that the next
        /// seed pick registers as a change.
        /// </summary>
        void ResetSelobjs()
        {
            List<TaggedObject> verticalFaces = new List<TaggedObject>();
            foreach (var item in Data.AllVerticallyFaces)
            {
                verticalFaces.Add(Session.GetSession().GetObjectManager().GetTaggedObject(item));
            }
            face_select01.GetProperties().SetTaggedObjectVector("SelectedObjects", verticalFaces.ToArray());
            face_select0.GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[0]);
        }

        /// <summary>
        /// Plane enables neither input, Offset enables only the offset value, and Specify enables
        /// only the point. Any other value disables both.
        /// </summary>
        void SpecifyFloorTypeChange()
        {
            Data.SpecifyFloorType = (EDMOperaionPathData.SpecifyFloorTypeEnum)enumFloorType.GetProperties().GetEnum("Value");
            switch (Data.SpecifyFloorType)
            {
                case EDMOperaionPathData.SpecifyFloorTypeEnum.Plane:
                    doublePlaneOffset.Enable = false;
                    pointZPlane.Enable = false;
                    break;
                case EDMOperaionPathData.SpecifyFloorTypeEnum.Offset:
                    doublePlaneOffset.Enable = true;
                    pointZPlane.Enable = false;
                    doublePlaneOffset.Focus();
                    break;
                case EDMOperaionPathData.SpecifyFloorTypeEnum.Specify:
                    doublePlaneOffset.Enable = false;
                    pointZPlane.Enable = true;
                    pointZPlane.Focus();
                    break;
                default:
                    doublePlaneOffset.Enable = false;
                    pointZPlane.Enable = false;
                    break;
            }
        }

        /// <summary>
        /// Returning 1 accepts the object. For the seed collector, a face qualifies if it is a
        /// bounded plane whose WCS normal Z rounds to 1 at 5 decimals, so 0.999999 passes and a
        /// downward face fails, or if it is a vertical face. Blocks other than the two collectors
        /// accept everything.
        /// </summary>
        public override int filter_cb(UIBlock block, TaggedObject selectedObject)
        {
            if (block == face_select0)
            {
                if (selectedObject is Face)
                {
                    FaceData fd = new FaceData(selectedObject.Tag);
                    if ((fd.FaceType == FaceTypeEnum.BoundedPlane && Math.Round(fd.WcsDirection[2], 5) == 1) ||
                        FaceTool.IsVerticalFace(fd, 0))
                    {
                        return 1;
                    }
                }
            }
            else if (block == face_select01)
            {
                if (selectedObject is Face)
                {
                    FaceData fd = new FaceData(selectedObject.Tag);
                    if (FaceTool.IsVerticalFace(fd, 0))
                    {
                        return 1;
                    }
                }
            }
            else
            {
                return 1;
            }
            return 0;
        }
        #endregion
    }
}
