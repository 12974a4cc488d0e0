/*
 * Lets the user pick faces on the workpiece bodies in one of several modes: side faces, symmetry
 * faces or a single angle-dimension face. While picking, a translucent preview block shows the
 * region those faces enclose, and on apply the selection is written back to the shared
 * WorkpieceData. ShowSelectFaceDialog sets SelectFaceType and Data before Show, because
 * dialogShown_cb and LoadData read both. LoadData restores earlier picks and, outside angle mode,
 * builds prtBox, the merged box of all part bodies. filter_cb limits which faces can be picked.
 * update_cb recomputes symmetryPartBox from the current picks and redraws the preview through
 * CreateBody. apply_cb removes the preview and stores the faces, face attributes and mode flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelvaLio.Properties;
using ValvaNia.Base;
using ValvaNia.ElectrodeBase;
using ValvaNia.ElectrodeDrawing;
using ValvaNia.ElectrodeTools;
using ValvaNia.Entity;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.BlockStyler;
using NXOpen.Selection;
using NXOpen.Utilities;
using CalcTools = ValvaNia.Utils.CalcTools;
using DataBox = ValvaNia.Utils.Data.DetailedBox;

namespace ValvaNia.SelectObject
{
    public class CreateBoxByFaceDialog : DialogBase
    {
        /// <summary>
        /// This is the dialog's only selection block and serves every mode; what it accepts is
        /// decided by filter_cb and the mode flags.
        /// </summary>
        NXOpen.BlockStyler.SelectObject selectionSymmetry;

        /// <param name="data">毛坯数据</param>
        /// <param name="selectFaceType">需要选择的面类型</param>
        public static void ShowSelectFaceDialog(WorkpieceData data, SelectFaceTypeEnum selectFaceType)
        {
            // Both properties are assigned before Show because they are read while the dialog is
            // being shown. Any exception is reported in a message box and the dialog is disposed
            // by the using block.
            using (var dlg = new CreateBoxByFaceDialog())
            {
                try
                {
                    dlg.SelectFaceType = selectFaceType;
                    dlg.Data = data;
                    dlg.Show(BlockDialog.DialogMode.Create);
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show(nameof(ShowSelectFaceDialog), NXMessageBox.DialogType.Error, ex.ToString());
                    return;
                }
            }
        }

        protected override byte[] DlxResource => Resources.CreateBoxByFaceDialog;
        protected override System.Resources.ResourceManager DlxLableResource => null;
        public override void initialize_cb()
        {
            try
            {
                selectionSymmetry = (NXOpen.BlockStyler.SelectObject)theDialog.TopBlock.FindBlock("selectionSymmetry");
            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        public SelectFaceTypeEnum SelectFaceType { get; set; }
        public WorkpieceData Data { get; set; }
        CreateBlockGraphic cBlockGDI { get; set; }
        DataBox prtBox { get; set; }
        DataBox symmetryPartBox { get; set; }
        Part DisplayPart { get; set; }

        public override int apply_cb()
        {
            // The preview graphic is removed first, so it is gone whatever the rest of apply does.
            cBlockGDI?.CleanBoxGraphic();
            if (SelectFaceType == SelectFaceTypeEnum.Side || SelectFaceType == SelectFaceTypeEnum.Symmetry)
            {
                // This compares for exact equality rather than testing a flag, so only a plain
                // Side or plain Symmetry mode stores the box.
                Data.SymmetryPartBox = symmetryPartBox;
            }
            var faces = selectionSymmetry.GetProperties().GetTaggedObjectVector("SelectedObjects");
            // Attributes on previously stored faces are removed and the list is emptied first, so
            // the list and the attributes only reflect the current selection. Angle mode leaves the
            // stored faces untouched.
            if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) == 0)
            {
                DelFaceAtt();
            }
            if (faces != null && faces.Length > 0)
            {
                foreach (var face in faces)
                {
                    if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) == 0)
                    {
                        Data.SymmetryFaces.Add(face.Tag);
                    }
                    // Each picked face gets an attribute named after the mode, with value 1. In
                    // angle mode the face list is left alone, and the angle face itself is stored
                    // by update_cb.
                    PropertyTool.SetAttribute(face.Tag, SelectFaceType.ToString(), 1);
                }

                // Picking at least one face sets the mode's flag in Data. Picking none clears it,
                // and the test before the XOR keeps a flag that is already clear from being
                // switched on. Example: Data holds Side and AngleDimensions, and applying Side
                // with nothing picked leaves AngleDimensions only.
                Data.SelectFaceType |= SelectFaceType;
            }
            else
            {
                if ((Data.SelectFaceType & SelectFaceType) != 0)
                {
                    Data.SelectFaceType ^= SelectFaceType;
                }
            }
            return 0;
        }
        /// <summary>
        /// Deletes the attribute named after the current mode from every stored face, then empties
        /// the list. Attributes written under other mode names stay on their faces.
        /// </summary>
        void DelFaceAtt()
        {
            foreach (var tag in Data.SymmetryFaces.ToList())
            {
                PropertyTool.DeleteAttribute(tag, SelectFaceType.ToString());
            }
            Data.SymmetryFaces.Clear();
        }
        public override void dialogShown_cb()
        {
            try
            {
                // The display part is captured before LoadData, which makes it the work part
                // before measuring bodies.
                DisplayPart = Session.GetSession().Parts.Display;
                selectionSymmetry.SetSelectionFilter(SelectionAction.ClearAndEnableSpecific, new MaskTriple[] { new MaskTriple { Type = 71, SolidBodySubtype = 33 } });
                LoadData();
            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error,
                    ex.ToString());
            }
        }
        /// <summary>
        /// 装载数据
        /// </summary>
        void LoadData()
        {
            // Angle mode sets SelectMode to 0 and preloads only the stored angle face, or an empty
            // selection. In this mode prtBox is never built and no preview block is drawn.
            if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
            {
                ((UIBlock)selectionSymmetry).GetProperties().SetEnum("SelectMode", 0);
                if (Data.AngleDimensionsFace != null)
                {
                    ((UIBlock)selectionSymmetry).GetProperties().SetTaggedObjectVector("SelectedObjects", new TaggedObject[] { Data.AngleDimensionsFace });
                }
                else
                {
                    ((UIBlock)selectionSymmetry).GetProperties().SetTaggedObjectVector("SelectedObjects", new List<TaggedObject>().ToArray());
                }
            }
            else
            {
                SideFaceLoadData();
            }
        }

        /// <summary>
        /// Shows the stored faces as the current selection and builds prtBox from every body in
        /// Data.PartNXobjects. Component entries are resolved to body tags through
        /// GetSteelComponentsDataTags, and Body entries are used directly. It then derives
        /// symmetryPartBox with the same rules as SelectFace and draws the preview.
        /// </summary>
        void SideFaceLoadData()
        {
            //------ 已选择面 ------
            var taggedObjects = new List<TaggedObject>();
            foreach (var face in Data.SymmetryFaces)
            {
                var taggedObject = NXObjectManager.Get(face);
                taggedObjects.Add(taggedObject);
            }
            ((UIBlock)selectionSymmetry).GetProperties().SetTaggedObjectVector("SelectedObjects", taggedObjects.ToArray());
            //------- 部件范围 -------
            var bodyTags = new List<Tag>();
            var components = new List<Component>();
            foreach (var o in Data.PartNXobjects)
            {
                if (o is Component c)
                {
                    components.Add(c);
                }
                else if (o is Body b)
                {
                    bodyTags.Add(b.Tag);
                }
            }

            bodyTags.AddRange(CreateElectrodeBaseUtils.GetSteelComponentsDataTags(components.ToArray()));

            // The display part is made the work part before the boxes are built, which also fixes
            // the WCS that CreateBody reads later.
            PubTools.SetWorkPart(DisplayPart);
            List<DataBox> boxes = new List<DataBox>();
            foreach (var bodyTag in bodyTags)
            {
                DataBox db = new DataBox(bodyTag, Tag.Null);
                boxes.Add(db);
            }
            prtBox = CalcTools.MergerDetailedBox(boxes.ToArray());//把选择的部件合并为同一个包容盒
            symmetryPartBox = prtBox;
            if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0)
            {
                if (Data.SymmetryFaces.Count > 0)
                {
                    // Side mode cuts the merged part box with the stored faces; with no stored
                    // faces the whole part box is used.
                    symmetryPartBox = CalcTools.SplitDetailedBoxs(prtBox, Data.SymmetryFaces.ToArray());
                }
            }
            else
            {
                if (Data.SymmetryFaces.Count < 1)
                {
                    symmetryPartBox = prtBox;
                }
                else
                {
                    // Other modes merge one box per stored face. Each face box takes its Z corner
                    // values from prtBox, so it spans the full part height. Example: a face box at
                    // Z 10 to 12 on a part at Z 0 to 50 becomes Z 0 to 50.
                    boxes.Clear();
                    foreach (var face in Data.SymmetryFaces)
                    {
                        DataBox db = new DataBox(face, Tag.Null);

                        //为了用选择的方块来切割时保证不主动切割来精确
                        db.WcsPoint1[2] = prtBox.WcsPoint1[2];
                        db.WcsPoint2[2] = prtBox.WcsPoint2[2];

                        boxes.Add(db);
                    }
                    symmetryPartBox = CalcTools.MergerDetailedBox(boxes.ToArray());
                }
            }
            CreateBody();
        }

        /// <summary>
        /// Redraws the preview block from symmetryPartBox, or removes it when there is no box. The
        /// size is taken from the WCS length, width and height, and the position is WcsPoint1
        /// converted to absolute coordinates. The orientation is the work part's WCS and is used
        /// only when the graphic is first created; later calls update just size and position.
        /// Colour and translucency are set again on every call.
        /// </summary>
        void CreateBody()
        {
            var dBox = symmetryPartBox;
            if (dBox == null)
            {
                cBlockGDI?.CleanBoxGraphic();
                return;
            }

            //---- 生成包容块
            BlockSize size = new BlockSize(dBox.WcsLength, dBox.WcsWidth, dBox.WcsHeight);
            var position = CalcTools.GetAbsPoint(dBox.WcsPoint1);
            Point3d center = new Point3d(position[0], position[1], position[2]);
            Matrix3x3 engle = Session.GetSession().Parts.Work.WCS.CoordinateSystem.Orientation.Element;

            if (cBlockGDI == null || cBlockGDI.BoxBodyTag == NXOpen.Tag.Null)
            {
                cBlockGDI = new CreateBlockGraphic("WPBody", size, center, engle);
            }
            else
            {
                cBlockGDI.BoxSize = size;
                cBlockGDI.BoxCenterPosition = center;
                cBlockGDI.UpDateGraphic();
            }

            cBlockGDI.BoxColor = 50;
            cBlockGDI.Translucency = 90;
        }
        /// <summary>
        /// Works like SideFaceLoadData but uses the picks currently in the block rather than the
        /// stored list, then redraws the preview. A Side mode with no picks falls through to the
        /// whole part box.
        /// </summary>
        void SelectFace()
        {
            var faces = selectionSymmetry.GetProperties().GetTaggedObjectVector("SelectedObjects");
            var faceTags = new List<Tag>();
            if (faces != null)
            {
                foreach (var face in faces)
                {
                    faceTags.Add(face.Tag);
                }
            }
            if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0 && faceTags.Count > 0)
            {
                symmetryPartBox = CalcTools.SplitDetailedBoxs(prtBox, faceTags.ToArray());
            }
            else
            {
                if (faceTags.Count < 1)
                {
                    symmetryPartBox = prtBox;
                }
                else
                {
                    List<DataBox> boxes = new List<DataBox>();
                    foreach (var face in faceTags)
                    {
                        DataBox db = new DataBox(face, Tag.Null);

                        //为了用选择的方块来切割时保证不主动切割来精确
                        db.WcsPoint1[2] = prtBox.WcsPoint1[2];
                        db.WcsPoint2[2] = prtBox.WcsPoint2[2];

                        boxes.Add(db);
                    }
                    symmetryPartBox = CalcTools.MergerDetailedBox(boxes.ToArray());
                }
            }

            CreateBody();
        }
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == selectionSymmetry)
                {
                    if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
                    {
                        // Keeps the first selected object as the angle face, or null when the
                        // selection is empty; apply_cb does not write this field.
                        Data.AngleDimensionsFace = (Face)((UIBlock)selectionSymmetry).GetProperties().GetTaggedObjectVector("SelectedObjects").ToList().FirstOrDefault();
                    }
                    else
                    {
                        SelectFace();
                    }
                }
            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        /// <summary>
        /// Returns 1 to accept a pick and 0 to reject it. Faces on electrode bodies and on the
        /// preview block's own body are always rejected, as are non-face objects, other blocks and
        /// any exception. The checks run in order, so when both Side and AngleDimensions are set
        /// only the Side rule applies. Any other mode accepts every face that passes the first two
        /// checks.
        /// </summary>
        public override int filter_cb(NXOpen.BlockStyler.UIBlock block, NXOpen.TaggedObject selectedObject)
        {
            try
            {
                if (block == selectionSymmetry && selectedObject is Face face)
                {
                    var body = face.GetBody();
                    if (PropertyTool.IsElectrode(body))
                    {
                        return 0;
                    }

                    if (cBlockGDI != null && cBlockGDI.BoxBodyTag != Tag.Null && body.Tag == cBlockGDI.BoxBodyTag)
                    {
                        return 0;
                    }

                    // Side mode accepts planar faces whose WCS normal, rounded to 7 places, has Z
                    // equal to 0 and X or Y equal to ±1. Example: (0, 1, 0) is accepted and (0.6,
                    // 0.8, 0) is rejected.
                    if ((SelectFaceType & SelectFaceTypeEnum.Side) != 0)
                    {
                        if (face.SolidFaceType == Face.FaceType.Planar)
                        {
                            FaceData fd = new FaceData(selectedObject.Tag);
                            if (Math.Round(fd.WcsDirection[2], 7) == 0)//非底面
                            {
                                if (Math.Abs(Math.Round(fd.WcsDirection[0], 7)) == 1 || Math.Abs(Math.Round(fd.WcsDirection[1], 7)) == 1)
                                {
                                    return 1;
                                }
                            }
                        }
                    }
                    else if ((SelectFaceType & SelectFaceTypeEnum.AngleDimensions) != 0)
                    {
                        // Angle mode accepts planar faces whose rounded normal Z lies strictly
                        // between 0.707 and 1 in absolute value and whose X or Y is 0. Example:
                        // (0, 0.5, 0.866) is accepted and (0, 0, 1) is rejected.
                        if (face.SolidFaceType == Face.FaceType.Planar)
                        {
                            FaceData fd = new FaceData(selectedObject.Tag);
                            if (Math.Abs(Math.Round(fd.WcsDirection[2], 7)) > 0.707 && Math.Abs(Math.Round(fd.WcsDirection[2], 7)) < 1)//非底面
                            {
                                if (Math.Abs(Math.Round(fd.WcsDirection[0], 7)) == 0 || Math.Abs(Math.Round(fd.WcsDirection[1], 7)) == 0)
                                {
                                    return 1;
                                }
                            }
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
            }
            catch (Exception ex)
            {
                //---- Enter your exception handling code here -----
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
