/*
 * Lets the user pick faces and enter a distance, copies each picked face into a sheet body with no
 * parameters that is shifted along the absolute Z axis, and feeds those bodies into an existing
 * CAM operation. Main builds the dialog, looks up the operation named in the item data and shows
 * it. initialize_cb binds the two UI blocks, and apply_cb creates the geometry and then hands a
 * builder for the operation to SurfaceSet. SurfaceSet creates a new workpiece group, moves the
 * operation under it, and rewrites the operation's part geometry and, for some selection
 * strategies, its cut area. The created bodies and faces build up in instance fields across
 * repeated Apply presses for as long as the dialog lives.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NXOpen;
using NXOpen.BlockStyler;
using ValvaNia.Base;
using GalnoZo.CAM;
using NXOpen.CAM;
using NXOpen.Features;
using NXOpen.Utilities;
using PelvaLio.Properties;
using System.Resources;
using NXOpen.UF;

namespace ValvaNia.CAM
{
    public class SurfaceOffsetDialog : ValvaNia.Base.DialogBase
    {
        // class members
        List<Face> addedFaces = new List<Face>();
        /// <summary>
        /// Offset bodies made by apply_cb, kept for the dialog's lifetime. SurfaceSet merges them
        /// with the electrode-layer bodies for the workpiece and part geometry.
        /// </summary>
        List<Body> addedBodies = new List<Body>();
        /// <summary>
        /// Captured when the dialog object is constructed, so later geometry goes into whichever
        /// part was the work part at that moment.
        /// </summary>
        Part workPart = Session.GetSession().Parts.Work;

        /// <summary>
        /// Offset distance, read again from double0 at the start of apply_cb and mirrored by
        /// update_cb.
        /// </summary>
        double offsetValue = 0;
        public OperationItemData ItemData { get; set; }
        public Operation Operation { get; set; }
        /// <summary>
        /// Any exception, including one from the operation lookup or from Show, is shown in an
        /// error box. The finally block disposes the dialog on every path once it has been
        /// constructed.
        /// </summary>
        public static void Main(OperationItemData itemData)
        {
            SurfaceOffsetDialog theSurfaceOffsetDialog = null;
            try
            {
                theSurfaceOffsetDialog = new SurfaceOffsetDialog();
                theSurfaceOffsetDialog.ItemData = itemData;
                // The operation is found by the name stored in the item data. SurfaceSet and the
                // subtype check in apply_cb both depend on this reference.
                Operation operation = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(itemData.OperationName);
                theSurfaceOffsetDialog.Operation = operation;
                theSurfaceOffsetDialog.Show();

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            finally
            {
                if (theSurfaceOffsetDialog != null)
                    theSurfaceOffsetDialog.Dispose();
                theSurfaceOffsetDialog = null;
            }

        }
        protected override byte[] DlxResource => Resources.SurfaceOffsetDialog;
        protected override ResourceManager DlxLableResource => ElectrodeProgramRes.ResourceManager;

        NXOpen.BlockStyler.FaceCollector face_select0;
        NXOpen.BlockStyler.DoubleBlock double0;

        /// <summary>
        /// A zero offset returns 1 before any geometry is created. An empty selection returns 0
        /// with nothing done, and so does a selection that holds no faces.
        /// </summary>
        public override int apply_cb()
        {
            offsetValue = double0.Value;
            if (offsetValue == 0) return 1;
            TaggedObject[] taggedObjects = face_select0.GetSelectedObjects();
            if (taggedObjects == null || taggedObjects.Length == 0)
            {
                return 0;
            }
            // Selected objects that are not faces are dropped silently.
            var faces = taggedObjects.OfType<Face>().ToArray();

            if (faces.Length == 0) return 0;
            foreach (Face face in faces)
            {
                // Non-associative and fixed at the current timestamp, so the copy does not follow
                // later edits of the source face. The original face stays visible.
                ExtractFaceBuilder extractFaceBuilder = workPart.Features.CreateExtractFaceBuilder(null);
                extractFaceBuilder.Type = ExtractFaceBuilder.ExtractType.FaceRegion;
                extractFaceBuilder.Associative = false;
                extractFaceBuilder.FixAtCurrentTimestamp = true;
                extractFaceBuilder.HideOriginal = false;
                extractFaceBuilder.DeleteHoles = false;
                extractFaceBuilder.ObjectToExtract.Add(face);
                NXObject extractResult = extractFaceBuilder.Commit();
                extractFaceBuilder.Destroy();

                // Moves the extracted sheet by the offset as a distance expression along +Z. For
                // example, 0.5 moves it up by 0.5 and -0.5 moves it down. The direction is built
                // from the origin and the absolute Z vector, so the face normal plays no part.
                AdmMoveFaceBuilder moveFaceBuilder = workPart.Features.CreateAdmMoveFaceBuilder(null);
                moveFaceBuilder.Motion.Option = NXOpen.GeometricUtilities.ModlMotion.Options.Distance;
                moveFaceBuilder.Motion.DistanceValue.RightHandSide = offsetValue.ToString();
                Point3d origin = new Point3d(0.0, 0.0, 0.0);
                Vector3d zAxis = new Vector3d(0.0, 0.0, 1.0);
                Direction moveDirection = workPart.Directions.CreateDirection(origin, zAxis, SmartObject.UpdateOption.WithinModeling);

                moveFaceBuilder.Motion.DistanceVector = moveDirection;
                NXOpen.Features.Feature extractFeature = (Feature)extractResult;

                // The feature rule collects every face of the extract feature, so the move applies
                // to the whole extracted sheet.
                FaceFeatureRule extractFaceRule = workPart.ScRuleFactory.CreateRuleFaceFeature(new Feature[] { extractFeature });
                moveFaceBuilder.FaceToMove.FaceCollector.ReplaceRules(new SelectionIntentRule[] { extractFaceRule }, false);
                moveFaceBuilder.Commit();

                moveFaceBuilder.Destroy();

                RemoveParametersBuilder remParamBuilder = workPart.Features.CreateRemoveParametersBuilder();
                // The body is found from the extract feature's tag. The move-face edit acts on
                // that same body, so the body found here already carries the offset.
                Tag feattag = extractResult.Tag;
                Tag bodyTag = Tag.Null;
                    UFSession theUFSession = UFSession.GetUFSession();
                    theUFSession.Modl.AskFeatBody(feattag, out bodyTag);
                Body body = (Body)NXObjectManager.Get(bodyTag);
                // Puts the offset body on layer 252 before it is recorded in addedBodies.
                UFSession.GetUFSession().Obj.SetLayer(bodyTag, 252);
                addedBodies.Add(body);

                Face[] bodyFaces = null;
                // Parameters are removed only when the tag resolves to a body. After that the
                // body's faces are collected for the cut area.
                if (body != null)
                {
                    remParamBuilder.Objects.Add(body);
                    remParamBuilder.Commit();
                    bodyFaces = body.GetFaces();
                    addedFaces.AddRange(bodyFaces.ToList());
                }
                remParamBuilder.Destroy();
            }
            int type;
            // The operation's subtype picks the builder type. For any subtype not listed, the
            // offset bodies stay in the part but the operation and workpiece groups are left
            // unchanged.
            UFSession.GetUFSession().Obj.AskTypeAndSubtype(Operation.Tag, out type, out int subType);
            if (subType == 261)
            {
                FaceMillingBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(Operation);
                SurfaceSet(builder);
            }
            else if (subType == 263)
            {
                ZLevelMillingBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(Operation);
                SurfaceSet(builder);
            }
            else if (subType == 210)
            {
                SurfaceContourBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(Operation);
                SurfaceSet(builder);
            }
            else if (subType == 110)
            {
                PlanarMillingBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(Operation);
                SurfaceSet(builder);
            }
            else if (subType == 260)
            {
                CavityMillingBuilder builder = workPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(Operation);
                SurfaceSet(builder);
            }
            return 0;
        }

        /// <summary>
        /// Takes the builder as dynamic, so PartGeometry, CutAreaGeometry, Commit and Destroy are
        /// resolved at run time. The builder's settings are committed and the builder is destroyed
        /// here, not by the caller.
        /// </summary>
        private void SurfaceSet(dynamic builder)
        {
            var ep = ElectrodeProgram.Instance;
            // Refreshes the list of bodies on the electrode layer. The workpiece then combines
            // those bodies with every offset body made so far, electrode bodies first.
            ep.RefreshElectrodeLayerBodies();
            Body[] existingBodies = ep.bodiesOnElectrodeLayer;
            Body[] offsetBodies = addedBodies.ToArray();
            var bodies = existingBodies.Concat(offsetBodies).ToArray();
            FeatureGeometry toolGeom;
            CAMSetup camSetup = Session.GetSession().Parts.Work.CAMSetup;
            OrientGeometry parent = (OrientGeometry)camSetup.CAMGroupCollection.FindObject("MCS");
            // Finds the first free workpiece name. FindObject throws when a name is missing, and
            // that exception ends the search. For example, if ID-W-1 and ID-W-2 exist, ID-W-3 is
            // created under the MCS group.
            int i = 1;
            while (true)
            {
                string name = ep.electrodeAttribute.Electorde_ID + "-W-" + i;
                try
                {
                    toolGeom = (FeatureGeometry)camSetup.CAMGroupCollection.FindObject(name);
                    i++;
                    continue;
                }
                catch (Exception)
                {
                }
                toolGeom = (FeatureGeometry)camSetup.CAMGroupCollection.CreateGeometry(parent, "LanrelorCamV1", "WORKPIECE", NCGroupCollection.UseDefaultName.False, name);
                break;
            }
            MillGeomBuilder geomBuilder = camSetup.CAMGroupCollection.CreateMillGeomBuilder(toolGeom);
            // The blank's auto-block margins on each side come from the configured default
            // electrode program template.
            geomBuilder.BlankGeometry.AutoBlockOffsetNegativeX = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.XM_Minus;
            geomBuilder.BlankGeometry.AutoBlockOffsetNegativeY = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.YM_Minus;
            geomBuilder.BlankGeometry.AutoBlockOffsetNegativeZ = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ZM_Minus;
            geomBuilder.BlankGeometry.AutoBlockOffsetPositiveX = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.XM_Plus;
            geomBuilder.BlankGeometry.AutoBlockOffsetPositiveY = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.YM_Plus;
            geomBuilder.BlankGeometry.AutoBlockOffsetPositiveZ = GalnoZo.Config.ConfigData.Config.DefaultElectrodeProgramTemplate.ZM_Plus;
            // Any geometry sets present after initialisation are erased, so the workpiece part
            // geometry holds only the single set added below.
            geomBuilder.PartGeometry.InitializeData(false);
            GeometrySetList geomList = geomBuilder.PartGeometry.GeometryList;
            while (geomList.Length > 0)
            {
                geomList.Erase(0, NXOpen.ObjectList.DeleteOption.Delete);
            }

            // A body rule over the combined bodies becomes the only part-geometry set of the new
            // workpiece.
            BodyDumbRule groupBodyRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleBodyDumb(bodies, true);
            SelectionIntentRule[] groupRules = { groupBodyRule };
            var elementGeomSet = geomBuilder.PartGeometry.CreateGeometrySet();
            geomList.Append(elementGeomSet);
            ScCollector groupCollector = elementGeomSet.ScCollector;
            groupCollector.ReplaceRules(groupRules, false);

            geomBuilder.Commit();
            geomBuilder.Destroy();

            CAMObject[] objects = new CAMObject[] { Operation };
            // Moving the operation inside the new workpiece group makes that group its geometry
            // parent.
            workPart.CAMSetup.MoveObjects(CAMSetup.View.Geometry, objects, toolGeom, CAMSetup.Paste.Inside);

            BodyDumbRule bodyDumbRule = workPart.ScRuleFactory.CreateRuleBodyDumb(bodies, true);
            SelectionIntentRule[] bodyRules = new SelectionIntentRule[1];
            bodyRules[0] = bodyDumbRule;
            List<Face> planarFaces = new List<Face>();
            // The operation's own part geometry is cleared and replaced by one set with the same
            // combined bodies.
            var partGeometry = builder.PartGeometry;
            partGeometry.GeometryList.Clear();
            GeometrySet partGeomSet = partGeometry.CreateGeometrySet();
            partGeomSet.ScCollector.ReplaceRules(bodyRules, false);
            partGeometry.GeometryList.Append(partGeomSet);

            // Only for these strategies is the cut area changed. Faces from every existing
            // cut-area set are gathered, the offset faces are appended, and the combined list
            // replaces the rule of the first set only. Sets after the first keep their contents.
            if (ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.SideFaces ||
                ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.Planar_TopFace ||
                ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.Sid_Plane_TopFace ||
                ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.Hybrid_SideandPlane ||
                ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.SideFaces_Hole ||
                ItemData.SelectionStrategy == ManufacturingSchemeItem.SelectionStrategyEnum.CavitySfaces
                )
            {
                GeometrySetList geomSet = builder.CutAreaGeometry.GeometryList;
                GeometrySet firstGeom = geomSet.FindItem(0);

                int geomCount = geomSet.Length;
                for (int j = 0; j < geomCount; j++)
                {
                    GeometrySet item = geomSet.FindItem(j);
                    TaggedObject[] faces = item.GetItems();
                    foreach (TaggedObject obj in faces)
                    {
                        planarFaces.Add(obj as Face);
                    }
                }
                planarFaces.AddRange(addedFaces);
                //设置获取几何体规则
                FaceDumbRule cutAreaRule = Session.GetSession().Parts.Work.ScRuleFactory.CreateRuleFaceDumb(planarFaces.ToArray());
                firstGeom.ScCollector.ReplaceRules(new SelectionIntentRule[] { cutAreaRule }, false);
            }
            // Writes the new part geometry and, where set, the cut area to the operation.
            builder.Commit();
            builder.Destroy();
        }
        public override int Cancel_cb()
        {
            return base.Cancel_cb();
        }

        public override void dialogShown_cb()
        {
        }
        /// <summary>
        /// The block names must match the names in the dialog layout resource. If the lookup fails,
        /// the error is only shown, and the fields stay null.
        /// </summary>
        public override void initialize_cb()
        {
            try
            {
                face_select0 = (NXOpen.BlockStyler.FaceCollector)theDialog.TopBlock.FindBlock("face_select0");
                double0 = (DoubleBlock)theDialog.TopBlock.FindBlock("double0");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Only the distance block is handled, by copying its value. Face selection changes do
        /// nothing here, because apply_cb reads the selection directly.
        /// </summary>
        public override int update_cb(NXOpen.BlockStyler.UIBlock block)
        {
            try
            {
                if (block == face_select0)
                {

                }
                else if (block == double0)
                {
                    offsetValue = double0.Value;
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }

    }
}
