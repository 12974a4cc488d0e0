/*
 * Groups electrode bodies into drawing sheets and gathers workpiece bodies for an NX electrode
 * drawing, using body attributes, layers and NX groups. Sheets come either from the electrode body
 * dictionary or from an interactive pick. In the pick, multi-body electrodes are keyed by ID plus
 * workpiece position. Workpiece bodies come from an automatic lookup or a manual pick and fill the
 * shared Workpiece lists, while some other bodies are collected into HideParts. InitElectrodes
 * must run on a sheet before InitElectrodeBody, because the latter reads the body data and order
 * that InitElectrodes stores. InitElectrodes moves the display part's WCS and ends with it at the
 * sheet's part orientation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using ValvaNia.ElectrodeInfo;
using ValvaNia.ElectrodeInputOut;
using DormeTia;
using NXOpen;
using NXOpen.UF;
using NXOpen.Drawings;

namespace ValvaNia.ElectrodeDrawing
{
    /// <summary>
    /// Overrides how ElectrodeDrawingData gathers sheets, workpiece bodies and electrode bodies,
    /// and how each sheet's main electrode is chosen.
    /// </summary>
    public class ElectrodeDrawingDataLayer : ElectrodeDrawingData
    {
        public ElectrodeDrawingDataLayer() : base()
        {
        }

        /// <summary>
        /// Builds one SheetData per key of the electrode body dictionary. The first body of a key
        /// creates the sheet from its own attribute, later bodies are appended, and every body's
        /// attribute goes into CheckAttributes. An empty dictionary gives an empty list.
        /// </summary>
        public override List<SheetData> GetElectrodeSheets()
        {
            Dictionary<string, SheetData> checkSheetsHt = new Dictionary<string, SheetData>();
            Dictionary<string, List<Body>> electrodeBodysDics = ElectrodeInfoEntrance.GetElectrodeBodysDics();
            foreach (KeyValuePair<string, List<Body>> keyValuePair in electrodeBodysDics)
            {
                bool existMultiBody = false;
                foreach (Body body in keyValuePair.Value)
                {
                    ElectrodeAttribute property = PropertyTool.GetProperty<ElectrodeAttribute>(body);
                    if (property.Object_Type == ObjectTypeEnum.MULTI_BODY_ASSEMBLED || property.Object_Type == ObjectTypeEnum.MULTI_BODY_SUB)
                    {
                        existMultiBody = true;
                    }
                    // Lookups use keyValuePair.Key but the new sheet is stored under the body's
                    // Electorde_ID, so the two are expected to be equal.
                    if (!checkSheetsHt.ContainsKey(keyValuePair.Key))
                    {
                        SheetData sheetData = new SheetData(property, this);
                        sheetData.ElectrodeNxObjects.Add(body);
                        checkSheetsHt.Add(property.Electorde_ID, sheetData);
                    }
                    else
                    {
                        checkSheetsHt[keyValuePair.Key].ElectrodeNxObjects.Add(body);
                    }
                    checkSheetsHt[keyValuePair.Key].CheckAttributes.Add(property);
                }
                // Set after the inner loop, so one assembled or sub multi-body member marks the
                // whole sheet as multi-body.
                checkSheetsHt[keyValuePair.Key].ExistMultiBody = existMultiBody;
            }
            List<SheetData> result = checkSheetsHt.Values.ToList<SheetData>();
            return result;
        }

        /// <summary>
        /// Fills the current Workpiece from the automatic part-body lookup, returning false without
        /// touching it when no body is found. Unlike ManualSelectPartsObjects it keeps the existing
        /// Workpiece, so bodies are appended to what it already holds.
        /// </summary>
        public override bool GetPartsObjects()
        {
            PartBodyNamingData electrodeInputOutUtils = ElectrodeInfoEntrance.GetPartBodys();
            if (electrodeInputOutUtils.Bodys.Count == 0)
            {
                return false;
            }
            this.CollectPartObjects(electrodeInputOutUtils);
            return true;
        }

        /// <summary>
        /// Appends the part bodies and their names to Workpiece and records each distinct layer
        /// once. It then collects HideParts and rebuilds PartsBodyTags.
        /// </summary>
        private void CollectPartObjects(PartBodyNamingData partBodys)
        {
            // tobjs is the Workpiece list itself, so the additions below change
            // Workpiece.PartNXobjects directly.
            List<NXObject> tobjs = this.Workpiece.PartNXobjects;
            List<NXObject> list = new List<NXObject>();
            foreach (Body body in partBodys.Bodys)
            {
                tobjs.Add(body);
                if (!this.Workpiece.PartLayers.Contains(body.Layer))
                {
                    this.Workpiece.PartLayers.Add(body.Layer);
                }
            }
            this.Workpiece.ComponentNames.AddRange(partBodys.BodysName);
            // Scans a snapshot array of the display part's bodies. A body that is not a part body
            // goes to HideParts only when all of these hold: its layer is 1 to 256, AskStatus for
            // that layer is not 4, it is not an electrode, and it is unnamed or blanked.
            foreach (Body body2 in base.DisplayPart.Bodies.ToArray<Body>())
            {
                if (!tobjs.Contains(body2))
                {
                    if (body2.Layer >= 1 && body2.Layer <= 256)
                    {
                        int status;
                        ufs.Layer.AskStatus(body2.Layer, out status);
                        if (status != 4 && !PropertyTool.IsElectrode(body2))
                        {
                            bool flag = string.IsNullOrEmpty(body2.Name) || body2.IsBlanked;
                            if (flag)
                            {
                                list.Add(body2);
                            }
                        }
                    }
                }
            }
            this.HideParts = list;
            // PartsBodyTags is replaced rather than appended to. It holds the tags of every Body
            // in PartNXobjects, including bodies added before this call.
            List<Tag> list2 = new List<Tag>();
            foreach (NXObject nxobject in tobjs)
            {
                bool flag4 = nxobject is Body;
                if (flag4)
                {
                    list2.Add(nxobject.Tag);
                }
            }
            this.Workpiece.PartsBodyTags = list2;
        }

        /// <summary>
        /// Starts from a fresh WorkpieceData, so earlier part bodies are discarded, and then
        /// derives the workpiece name. An empty pick returns false and leaves the old Workpiece in
        /// place.
        /// </summary>
        public override bool ManualSelectPartsObjects()
        {
            PartBodyNamingData partBodyNamingData = ElectrodeInfoEntrance.MuaualSelectPartBodys();
            if (partBodyNamingData.Bodys.Count == 0)
            {
                return false;
            }
            this.Workpiece = new WorkpieceData(this);
            this.CollectPartObjects(partBodyNamingData);
            this.GetWorkpieceName();
            return true;
        }

        /// <summary>
        /// Lets the user add electrode bodies to the existing sheets. Sheets are indexed by
        /// Electorde_ID, or by ID plus "W" plus workpiece position for multi-body sheets (ID E01 at
        /// position 2 gives E01W2). All their electrode objects are blanked before the pick. Each
        /// picked body either joins the sheet with its key or starts a new one.
        /// </summary>
        public override bool ManualSelectElectrodesObjects()
        {
            Dictionary<string, SheetData> dictionary = new Dictionary<string, SheetData>();
            // Keys must be unique among the current sheets, because Dictionary.Add throws on a
            // repeated key.
            foreach (SheetData sheetData in this.Sheets)
            {
                if (sheetData.ExistMultiBody)
                {
                    dictionary.Add(sheetData.Attribute.Electorde_ID + "W" + sheetData.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition.ToString(), sheetData);
                }
                else
                {
                    dictionary.Add(sheetData.Attribute.Electorde_ID, sheetData);
                }
                foreach (NXObject nxobject in sheetData.ElectrodeNxObjects)
                {
                    ufs.Obj.SetBlankStatus(nxobject.Tag, 1);
                }
            }
            SelectObjtctTools.SelectNxObjectClass selectNxObjectClass = new SelectObjtctTools.SelectNxObjectClass((UFUi.SelFilterFnT)null, SelectObjtctTools.SelectTypeEnum.Body);
            selectNxObjectClass.ExcludeNonSelect = SelectObjtctTools.ExcludeNonSelectEnum.NonElectrode;
            Tag[] array = new Tag[0];
            array = selectNxObjectClass.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);
            bool flag = array == null || array.Length == 0;
            bool result;
            if (flag)
            {
                result = false;
            }
            else
            {
                foreach (Tag tag in array)
                {
                    Body body = ufs.GetObjectManager().GetTaggedObject(tag) as Body;
                    ElectrodeAttribute property = PropertyTool.GetProperty<ElectrodeAttribute>(body);
                    MultiBodyElectrodeAttribute property2 = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(body);
                    // A body is new only when the key for its own type (plain ID, or ID+position
                    // for multi-body) is not known yet. Its multi-body attribute is read even for
                    // single-body electrodes.
                    bool flag2 = !dictionary.ContainsKey(property.Object_Type == ObjectTypeEnum.MULTI_BODY_ASSEMBLED || property.Object_Type == ObjectTypeEnum.MULTI_BODY_SUB ? property.Electorde_ID + "W" + property2.WorkpiecePosition.ToString() : property.Electorde_ID);
                    if (flag2)
                    {
                        // Multi-body sheets are built by AddMultiBodyElectrode; only the
                        // single-body branch adds its sheet to Sheets here.
                        SheetData sheetData2 = null;
                        bool flag3 = property.Object_Type == ObjectTypeEnum.MULTI_BODY_ASSEMBLED || property.Object_Type == ObjectTypeEnum.MULTI_BODY_SUB;
                        if (flag3)
                        {
                            sheetData2 = this.AddMultiBodyElectrode(new NXObject[]
                            {
                            body
                            });
                            dictionary.Add(property.Electorde_ID + "W" + property2.WorkpiecePosition.ToString(), sheetData2);
                        }
                        else
                        {
                            sheetData2 = new SheetData(property, this);
                            sheetData2.ElectrodeNxObjects.Add(body);
                            // Starts from the picked body's layer; InitElectrodes later overwrites
                            // it with the layer of the first sorted body.
                            sheetData2.MainElectrodeLayer = body.Layer;
                            dictionary.Add(property.Electorde_ID, sheetData2);
                            this.Sheets.Add(sheetData2);
                        }
                    }
                    else
                    {
                        // A known key appends the body to that sheet, so picking another body of
                        // an electrode extends its sheet instead of creating a second one.
                        bool flag4 = property.Object_Type == ObjectTypeEnum.MULTI_BODY_ASSEMBLED || property.Object_Type == ObjectTypeEnum.MULTI_BODY_SUB;
                        if (flag4)
                        {
                            dictionary[property.Electorde_ID + "W" + property2.WorkpiecePosition.ToString()].ElectrodeNxObjects.Add(body);
                        }
                        else
                        {
                            dictionary[property.Electorde_ID].ElectrodeNxObjects.Add(body);
                        }
                    }
                }
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Prepares one sheet. Each electrode body is measured in its own top orientation, the
        /// bodies are ordered, and the first becomes the main electrode. The other bodies, plus
        /// foreign bodies on the main layer, are listed for erasing. Missing sheet coordinates are
        /// first built from the part orientation and point.
        /// </summary>
        protected override void InitElectrodes(SheetData codata)
        {
            bool flag = codata.SheetCoordinates == null;
            if (flag)
            {
                codata.SheetCoordinates = new SheetCoordinatesData(base.PartM3x3, base.PartPoint);
            }
            base.DisplayPart.WCS.SetOriginAndMatrix(codata.SheetCoordinates.OriginPoint, codata.SheetCoordinates.PartM3x3);
            List<NXObject> list = new List<NXObject>();
            List<ElectrodeBodyData> list2 = new List<ElectrodeBodyData>();
            foreach (NXObject nxobject in codata.ElectrodeNxObjects)
            {
                Body body = (nxobject as Body);
                // Every body is unblanked, including those that the electrode pick blanked and
                // those skipped below for lacking a back orientation.
                body.Unblank();
                Matrix3x3 matrix3x;
                ElectrodeBodyData electrodeBodyData = new ElectrodeBodyData();
                electrodeBodyData.ElectrodeNxObject = body;
                electrodeBodyData.Layer = body.Layer;
                // Bodies with no back orientation get no ElectrodeBodyData and are skipped. When
                // none has one, list2 is empty, the sheet's main electrode is left unset and
                // InitElectrodeBody drops the sheet.
                bool electrodeBackM3x = CalcTools.GetElectrodeBackM3x3(body.Tag, out matrix3x);
                if (electrodeBackM3x)
                {
                    electrodeBodyData.BackM3x3 = matrix3x;
                    // The top orientation is the back orientation turned 180 degrees about Y. The
                    // WCS is set to it so that DetailedBox's Wcs values are measured along the
                    // body's own axes.
                    matrix3x = CalcTools.GetYAxisRotate180(matrix3x);
                    electrodeBodyData.TopM3x3 = matrix3x;
                    base.DisplayPart.WCS.SetOriginAndMatrix(codata.SheetCoordinates.OriginPoint, matrix3x);
                    DetailedBox detailedBox = new DetailedBox(body.Tag, Tag.Null);
                    ElectrodeAttribute property = PropertyTool.GetProperty<ElectrodeAttribute>(body);
                    // The reference point in WCS terms is the box centre in X minus the fixture X
                    // offset, the centre in Y plus the fixture Y offset, and the box top in Z.
                    // Example: MinX 10, length 20 and offset X 1 give 19; MinY 0, width 8 and
                    // offset Y 2 give 6.
                    double[] point = new double[]
                    {
                    detailedBox.WcsMinX + detailedBox.WcsLength / 2.0 - property.Fixture_Center_Offset_X,
                    detailedBox.WcsMinY + detailedBox.WcsWidth / 2.0 + property.Fixture_Center_Offset_Y,
                    detailedBox.WcsMaxZ
                    };
                    // The WCS point is turned into absolute coordinates; for the main body it
                    // later becomes the sheet's ElectrodeCNCPoint.
                    double[] absPoint = CalcTools.GetAbsPoint(point);
                    electrodeBodyData.Pt3 = new Point3d(absPoint[0], absPoint[1], absPoint[2]);
                    codata.ElectrodeNxObjectsData.Add(nxobject, electrodeBodyData);
                    list2.Add(electrodeBodyData);
                }
            }
            bool flag4 = list2.Count > 0;
            if (flag4)
            {
                // The sort by position relative to the part orientation decides which body is main
                // (index 0). ElectrodeNxObjects is then rebuilt from the sorted list, which also
                // drops bodies that had no back orientation.
                list2.Sort(new NxEleBodyPositionCompare(codata.SheetCoordinates.PartM3x3));
                codata.ElectrodeNxObjects.Clear();
                foreach (ElectrodeBodyData electrodeBodyData2 in list2)
                {
                    codata.ElectrodeNxObjects.Add(electrodeBodyData2.ElectrodeNxObject);
                }
                list.AddRange(codata.ElectrodeNxObjects);
                // Every sorted body except the first is queued for erasing from the sheet, leaving
                // only the main electrode visible.
                list.RemoveAt(0);
            }
            // Restores the sheet's part orientation after the per-body changes; this also runs
            // when no body was measured.
            base.DisplayPart.WCS.SetOriginAndMatrix(codata.SheetCoordinates.OriginPoint, codata.SheetCoordinates.PartM3x3);
            foreach (NXObject item in list)
            {
                codata.EraseObjects.Add(item as DisplayableObject);
            }
            if (list2.Count == 0)
            {
                return;
            }
            codata.MainElectrodeLayer = list2[0].Layer;
            foreach (Body body2 in base.DisplayPart.Bodies.ToArray<Body>())
            {
                // Any other body on the main electrode layer is erased from the sheet and from the
                // whole drawing. MainElectrodeLayer already holds the main electrode's layer here.
                bool flag2 = body2.Layer == codata.MainElectrodeLayer;
                if (flag2)
                {
                    bool flag3 = !codata.ElectrodeNxObjects.Contains(body2);
                    if (flag3)
                    {
                        this.EraseObjects.Add(body2);
                        codata.EraseObjects.Add(body2);
                    }
                }
            }
            // The main body's top orientation becomes the sheet's electrode orientation, and the
            // view matrix is initialised only after that assignment.
            ElectrodeBodyData electrodeBodyData3 = list2[0];
            codata.SheetCoordinates.ElectrodeM3x3 = electrodeBodyData3.TopM3x3;
            codata.SheetCoordinates.InitViewMatrix();
            codata.MainElectrodeLayer = electrodeBodyData3.Layer;
            codata.ElectrodeCNCPoint = electrodeBodyData3.Pt3;
        }

        /// <summary>
        /// Creates one ElectrodeCoordinate per body in sorted order, with note names by position,
        /// the back orientation and the paired point, then defers to the base. Every body in
        /// ElectrodeNxObjects needs an entry in ElectrodeNxObjectsData, which InitElectrodes
        /// provides; otherwise the indexer throws KeyNotFoundException.
        /// </summary>
        protected override bool InitElectrodeBody(SheetData sheet)
        {
            // A sheet none of whose bodies has a back orientation is reported and dropped.
            bool noData = sheet.ElectrodeNxObjectsData.Count == 0;
            if (noData)
            {
                base.ParentData.WaringInformations.Add(sheet.Attribute.Electorde_ID + ToolsRes.Can_not_find_the_datum_plane);
                return false;
            }
            base.DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            int num = 1;
            foreach (NXObject nxobject in sheet.ElectrodeNxObjects)
            {
                ElectrodeCoordinate electrodeCoordinate = new ElectrodeCoordinate(sheet);
                sheet.ElectrodeCoordinates.Add(electrodeCoordinate);
                Body body = (nxobject as Body);
                Tag tag = body.Tag;
                sheet.ElectrodeBodyTags.Add(tag);
                // A non-null paired point is registered for the whole drawing. Points of bodies
                // other than the first are erased from this sheet, matching the erasing of those
                // bodies.
                electrodeCoordinate.ExistedPointTag = this.GetElectrodePointTag(body);
                bool flag3 = (int)electrodeCoordinate.ExistedPointTag != 0;
                if (flag3)
                {
                    this.AllElectrodePointTags.Add(electrodeCoordinate.ExistedPointTag);
                    bool flag4 = nxobject != sheet.ElectrodeNxObjects[0];
                    if (flag4)
                    {
                        TaggedObject taggedObject = ufs.GetObjectManager().GetTaggedObject(electrodeCoordinate.ExistedPointTag);
                        sheet.EraseObjects.Add(taggedObject as DisplayableObject);
                    }
                }
                ElectrodeBodyData electrodeBodyData = sheet.ElectrodeNxObjectsData[nxobject];
                electrodeCoordinate.ElectrodeNXObject = body;
                electrodeCoordinate.BackMatrix = electrodeBodyData.BackM3x3;
                electrodeCoordinate.ElectrodeBodyTag = tag;
                // num counts from 1, so the third body gets C3; the dimension note reuses the
                // chamfer note name.
                electrodeCoordinate.ChamferNoteName = string.Format("{0}{1}", "C", num);
                electrodeCoordinate.DimensionNoteName = electrodeCoordinate.ChamferNoteName;
                // When GetDatumFaceShape leaves a non-null cylinder face tag, the datum face takes
                // the body's back orientation.
                this.GetDatumFaceShape(electrodeCoordinate);
                bool flag5 = (int)electrodeCoordinate.CylinderFaceTag != 0;
                if (flag5)
                {
                    electrodeCoordinate.DatumFaceMatrix = electrodeBodyData.BackM3x3;
                }
                num++;
            }
            return base.InitElectrodeBody(sheet);
        }

        /// <summary>
        /// Finds the point paired with an electrode body. The body's group must hold exactly two
        /// members, and the member that is a Point other than the body is returned. No group, a
        /// group of another size or no Point member gives Tag.Null.
        /// </summary>
        private Tag GetElectrodePointTag(Body body)
        {
            Tag groupTag = Tag.Null;
            ufs.Group.AskGroupOfTag(body.Tag, out groupTag);
            // Casting the tag to int and comparing with 0 is the null-tag test used throughout.
            bool flag = (int)groupTag != 0;
            if (flag)
            {
                Tag[] array;
                int num2;
                ufs.Group.AskGroupData(groupTag, out array, out num2);
                bool flag2 = num2 == 2;
                if (flag2)
                {
                    foreach (Tag tag in array)
                    {
                        NXOpen.TaggedObject taggedObject = ufs.GetObjectManager().GetTaggedObject(tag);
                        bool flag3 = tag != body.Tag && taggedObject is Point;
                        if (flag3)
                        {
                            return tag;
                        }
                    }
                }
            }
            return Tag.Null;
        }
    }
}
