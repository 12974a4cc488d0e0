/*
 * Builds drawing sheets for electrode bodies, and the workpiece data they are drawn against, from
 * the bodies the electrode info entrance groups by key or from what the user selects. Sheets are
 * filled first. LoadWorkpiece then reads them to set aside part bodies that share a layer with a
 * sheet's main electrode. InitElectrodes orders each sheet's bodies, picks the leading body and
 * works out its orientation and CNC point. InitElectrodeBody reads the per-body data
 * InitElectrodes stored and builds one ElectrodeCoordinate per body before the base class runs.
 * Both init steps move the display part's WCS and leave it on the sheet's part orientation.
 */
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using DormeTia;
using ValvaNia.Utils;
using static ValvaNia.Utils.SelectObjtctTools;

namespace ValvaNia.ElectrodeDrawing
{

    /// <summary>
    /// 按图层加载
    /// </summary>
    public class ElectrodeDrawingDataLayer : ElectrodeDrawingData
    {
        #region 构造函数 
        public ElectrodeDrawingDataLayer()
        {

        }

        /// <summary>
        /// Makes one sheet per dictionary entry. The first body of an entry creates the sheet from
        /// its own attribute and layer, later bodies are appended, and every body's attribute is
        /// added to CheckAttributes.
        /// </summary>
        public override List<SheetData> GetElectrodeSheets()
        {
            Dictionary<string, SheetData> strSheetsDics = new Dictionary<string, SheetData>();
            Dictionary<string, List<Body>> bodyDics = ElectrodeInfo.ElectrodeInfoEntrance.GetElectrodeBodysDics();
            foreach (KeyValuePair<string, List<Body>> pair in bodyDics)
            {
                // Set when any body of the entry is a Holder or Mounting; it is written to the
                // sheet once all its bodies are read.
                bool existMultiBody = false;
                foreach (Body body in pair.Value)
                {
                    var attribute = PropertyTool.GetProperty<ElectrodeAttribute>(body);

                    if (attribute.Object_Type == ObjectTypeEnum.Holder || attribute.Object_Type == ObjectTypeEnum.Mounting)
                    {
                        existMultiBody = true;
                    }

                    if (!strSheetsDics.ContainsKey(pair.Key))
                    {
                        SheetData sheet = new SheetData(attribute, this);

                        sheet.ElectrodeNxObjects.Add(body);
                        sheet.MainElectrodeLayer = body.Layer;
                        strSheetsDics.Add(attribute.Electorde_ID, sheet);
                    }
                    else
                    {
                        strSheetsDics[pair.Key].ElectrodeNxObjects.Add(body);
                    }

                    strSheetsDics[pair.Key].CheckAttributes.Add(attribute);
                }

                strSheetsDics[pair.Key].ExistMultiBody = existMultiBody;
            }

            var sheets = strSheetsDics.Values.ToList();

            return sheets;
        }

        /// <summary>
        /// Returns false when no part bodies come back; otherwise loads them into the current
        /// Workpiece without replacing it, unlike ManualSelectPartsObjects.
        /// </summary>
        public override bool GetPartsObjects()
        {
            var partData = ElectrodeInfo.ElectrodeInfoEntrance.GetPartBodys();
            if (partData.Bodys.Count == 0) return false;
            LoadWorkpiece(partData);
            return true;
        }

        /// <summary>
        /// 载入工件
        /// </summary>
        /// <param name="partData"></param>
        private void LoadWorkpiece(ElectrodeInputOut.PartBodyNamingData partData)
        {
            // Bodies added below go into the collection read from Workpiece.PartNXobjects, and
            // PartsBodyTags is rebuilt from it at the end.
            var partNxObjects = Workpiece.PartNXobjects;
            var hideParts = new List<NXObject>();

            //载入纳入工件的名称
            foreach (Body body in partData.Bodys)
            {
                //验证是否该图层无电极
                List<SheetData> sheets = Sheets.Where(sheetData => sheetData.MainElectrodeLayer == body.Layer).ToList();
                // A part body on the same layer as a sheet's main electrode is hidden rather than
                // kept as workpiece, so Sheets must already be filled before this runs.
                if (sheets.Count > 0)
                {
                    hideParts.Add(body);
                }
                else
                {
                    partNxObjects.Add(body);
                    // PartLayers keeps each layer once, even when several part bodies share it.
                    if (!Workpiece.PartLayers.Contains(body.Layer))
                    {
                        Workpiece.PartLayers.Add(body.Layer);
                    }
                }
            }

            // The names come from partData as given, alongside the bodies kept, and are not
            // filtered by the layer check above.
            Workpiece.ComponentNames.AddRange(partData.BodysName);

            // Second pass over every body in the display part to collect extra bodies to hide;
            // ToArray takes a snapshot of the collection before looping.
            foreach (Body body in DisplayPart.Bodies.ToArray())
            {
                if (partNxObjects.Contains(body)) continue;
                // Only layers 1 to 256 are passed to the layer status query; bodies on other layer
                // numbers are never hidden here.
                if (body.Layer < 1 || body.Layer > 256) continue;
                int layerStatus;
                ufs.Layer.AskStatus(body.Layer, out layerStatus);
                // Bodies on a layer whose status is 4, and electrode bodies, are left alone; of
                // the rest, only unnamed or already blanked bodies are hidden.
                if (layerStatus == 4 || PropertyTool.IsElectrode(body)) continue;
                if (string.IsNullOrEmpty(body.Name) || body.IsBlanked)
                {
                    hideParts.Add(body);
                }
            }


            HideParts = hideParts;
            // Only Body entries contribute tags; any other NXObject in the part list is skipped.
            var partTags = new List<Tag>();
            foreach (var item in partNxObjects)
            {
                if (item is Body body)
                {
                    partTags.Add(body.Tag);
                }
            }
            Workpiece.PartsBodyTags = partTags;
        }

        internal void LoadQuickWorkpiece(ElectrodeInputOut.PartBodyNamingData partData, IEnumerable<SheetData> sourceSheets)
        {
            // A fresh WorkpieceData, so nothing from an earlier load is carried into this one.
            Workpiece = new WorkpieceData(this);
            // The source sheets are copied in first, as LoadWorkpiece checks layers against Sheets.
            Sheets = sourceSheets.Select(sheet => sheet.CloneFor(this)).ToList();
            LoadWorkpiece(partData);
            GetWorkpieceName();
        }

        /// <summary>
        /// 直接选择工件
        /// </summary>
        /// <returns></returns>
        public override bool ManualSelectPartsObjects()
        {
            // Returns false if the user picks no bodies; the existing Workpiece is then left as it
            // was.
            var partData = ElectrodeInfo.ElectrodeInfoEntrance.MuaualSelectPartBodys();
            if (partData.Bodys.Count == 0) return false;
            Workpiece = new WorkpieceData(this);
            LoadWorkpiece(partData);
            GetWorkpieceName();
            return true;
        }
        #endregion


        #region 方法函数

        /// <summary>
        /// Lets the user add electrode bodies to the sheets. Sheets that already exist are indexed
        /// by key and their bodies blanked, so that the selection shows only bodies not yet in a
        /// sheet. Returns false when nothing is picked.
        /// </summary>
        public override bool ManualSelectElectrodesObjects()
        {
            //载入电极
            Dictionary<string, SheetData> strSheetsDics = new Dictionary<string, SheetData>();
            foreach (var sheet in Sheets)
            {
                if (sheet.ExistMultiBody)
                {
                    // Multi-body sheets are keyed by ID, "W" and workpiece position: ID "E1" at
                    // position 2 gives "E1W2". Two sheets giving the same key make Add throw.
                    strSheetsDics.Add(sheet.Attribute.Electorde_ID + "W" + sheet.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition, sheet);

                }
                else
                {
                    strSheetsDics.Add(sheet.Attribute.Electorde_ID, sheet);
                }

                foreach (NXObject item in sheet.ElectrodeNxObjects)
                {
                    // Blanking here is not undone in this method; InitElectrodes unblanks each
                    // body when the sheet is initialised.
                    ufs.Obj.SetBlankStatus(item.Tag, NXOpen.UF.UFConstants.UF_OBJ_BLANKED);
                }
            }


            SelectNxObjectClass selModle = new SelectNxObjectClass(SelectTypeEnum.Body, ExcludeNonSelectEnum.NonElectrode);
            selModle.ExcludeNonSelect = ExcludeNonSelectEnum.NonElectrode;
            Tag[] pts = new Tag[0];
            pts = selModle.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);

            // A cancelled or empty selection returns false, with the existing sheets still
            // blanked.
            if (pts == null || pts.Length == 0)
            {
                return false;
            }


            foreach (Tag tag in pts)
            {
                Body body = ufs.GetObjectManager().GetTaggedObject(tag) as Body;
                var electrodeAttribute = PropertyTool.GetProperty<ElectrodeAttribute>(body);
                // Read for every picked body, but only used in the key of Holder or Mounting
                // bodies.
                var multiBodyAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(body);
                // A new sheet is created only when the key for the body's own type does not exist
                // yet. Otherwise the body is appended to the sheet under that key.
                if (!strSheetsDics.ContainsKey(electrodeAttribute.Object_Type == ObjectTypeEnum.Holder
                        || electrodeAttribute.Object_Type == ObjectTypeEnum.Mounting
                    ? electrodeAttribute.Electorde_ID + "W" + multiBodyAttribute.WorkpiecePosition
                    : electrodeAttribute.Electorde_ID))
                {
                    SheetData sheet = null;
                    if (electrodeAttribute.Object_Type == ObjectTypeEnum.Holder
                        || electrodeAttribute.Object_Type == ObjectTypeEnum.Mounting)
                    {
                        // The sheet comes back from AddMultiBodyElectrode, and only its key is
                        // recorded here; the plain branch below adds its new sheet to Sheets
                        // itself.
                        sheet = AddMultiBodyElectrode(new NXObject[] { body });
                        strSheetsDics.Add(electrodeAttribute.Electorde_ID + "W" + multiBodyAttribute.WorkpiecePosition, sheet);
                    }
                    else
                    {
                        sheet = new SheetData(electrodeAttribute, this);
                        sheet.ElectrodeNxObjects.Add(body);
                        sheet.MainElectrodeLayer = body.Layer;
                        strSheetsDics.Add(electrodeAttribute.Electorde_ID, sheet);
                        Sheets.Add(sheet);
                    }

                }
                else
                {

                    if (electrodeAttribute.Object_Type == ObjectTypeEnum.Holder
                        || electrodeAttribute.Object_Type == ObjectTypeEnum.Mounting)
                    {
                        strSheetsDics[electrodeAttribute.Electorde_ID + "W" + multiBodyAttribute.WorkpiecePosition].ElectrodeNxObjects.Add(body);
                    }
                    else
                    {
                        strSheetsDics[electrodeAttribute.Electorde_ID].ElectrodeNxObjects.Add(body);
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// 初始化
        /// </summary>
        protected override void InitElectrodes(SheetData sheet)
        {
            // Sheet coordinates are built from the part orientation and point only once, and
            // reused on later calls.
            if (sheet.SheetCoordinates == null)
            {
                sheet.SheetCoordinates = new SheetCoordinatesData(PartM3x3, PartPoint);
            }
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            var eraseLayerObjs = new List<NXObject>();
            var eleDatas = new List<ElectrodeBodyData>();
            foreach (NXObject item in sheet.ElectrodeNxObjects)
            {
                var itembody = item as Body;
                itembody.Unblank();


                Matrix3x3 topM3x3;
                var eledata = new ElectrodeBodyData();
                eledata.ElectrodeNxObject = itembody;
                eledata.Layer = itembody.Layer;
                // A body whose back orientation cannot be found gets no entry in
                // ElectrodeNxObjectsData and is not in eleDatas, so it drops out of the sheet
                // below.
                if (!ValvaNia.Utils.CalcTools.GetElectrodeBackM3x3(itembody.Tag, out topM3x3)) continue;
                eledata.BackM3x3 = topM3x3;
                // The top orientation is the back orientation turned 180 degrees about its Y axis.
                topM3x3 = ValvaNia.Utils.CalcTools.GetYAxisRotate180(topM3x3);
                eledata.TopM3x3 = topM3x3;

                // The WCS is set to the top orientation so that the box below is measured in that
                // frame; it stays there until the loop ends.
                DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, topM3x3);
                var box = new ValvaNia.Utils.Data.DetailedBox(itembody.Tag, Tag.Null);

                var attribute = PropertyTool.GetProperty<ElectrodeAttribute>(itembody);
                // Box centre in X and Y, shifted by the fixture offsets, at the top Z: MinX 10,
                // length 40 and offset X 5 give 10 + 20 - 5 = 25; MinY 0, width 20 and offset Y 3
                // give 0 + 10 + 3 = 13. X subtracts its offset and Y adds it.
                double[] tempPoint = { box.WcsMinX + box.WcsLength / 2 - attribute.Fixture_Center_Offset_X, box.WcsMinY + box.WcsWidth / 2 + attribute.Fixture_Center_Offset_Y, box.WcsMaxZ };

                //转回绝对坐标系
                var eleCNCPoint = CalcTools.GetAbsPoint(tempPoint);
                eledata.Pt3 = new Point3d(eleCNCPoint[0], eleCNCPoint[1], eleCNCPoint[2]);

                // Keyed by the body object; InitElectrodeBody looks each body up here, and every
                // body kept in ElectrodeNxObjects has an entry.
                sheet.ElectrodeNxObjectsData.Add(item, eledata);
                eleDatas.Add(eledata);

            }

            // The bodies with a back orientation are sorted by position and ElectrodeNxObjects is
            // rebuilt from them in that order, so a body without one is left out. The first body
            // leads the sheet, and all the others are erased; a single body has nothing erased.
            if (eleDatas.Count > 0)
            {
                eleDatas.Sort(new NxEleBodyPositionCompare(sheet.SheetCoordinates.PartM3x3));
                sheet.ElectrodeNxObjects.Clear();
                foreach (ElectrodeBodyData data in eleDatas)
                {
                    sheet.ElectrodeNxObjects.Add(data.ElectrodeNxObject);
                }

                // Every sorted body except the first goes into the erase list; with a single body
                // the list ends up empty.
                eraseLayerObjs.AddRange(sheet.ElectrodeNxObjects);
                eraseLayerObjs.RemoveAt(0);

            }

            // Puts the WCS back on the part orientation after the loop left it on the last body's
            // top orientation.
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);

            foreach (NXObject item in eraseLayerObjs)
            {
                sheet.EraseObjects.Add(item as DisplayableObject);
            }

            //删除电极图层的其他无关物品

            // With no body that has a back orientation there is no main electrode;
            // InitElectrodeBody then drops the sheet.
            if (eleDatas.Count == 0) return;
            var firstEle = eleDatas[0];
            sheet.MainElectrodeLayer = firstEle.Layer;

            // A tag set gives constant-time lookups while every display part body is scanned
            // below.
            var electrodeTags = new HashSet<Tag>(sheet.ElectrodeNxObjects.Select(item => item.Tag));

            // Any other body on the main electrode's layer is collected to be erased, while bodies
            // on other layers are kept.
            foreach (Body item in DisplayPart.Bodies.ToArray())
            {
                if (item.Layer != sheet.MainElectrodeLayer) continue;
                if (!electrodeTags.Contains(item.Tag))
                {
                    sheet.ElectrodeLayerEraseObjects.Add(item);
                }
            }

            // The sheet's electrode orientation, view matrix and CNC point all come from the first
            // body after sorting.
            sheet.SheetCoordinates.ElectrodeM3x3 = firstEle.TopM3x3;
            sheet.SheetCoordinates.InitViewMatrix();
            sheet.ElectrodeCNCPoint = firstEle.Pt3;
        }


        protected override bool InitElectrodeBody(SheetData sheet)
        {
            // A sheet none of whose bodies has a back orientation is reported and dropped.
            if (sheet.ElectrodeNxObjectsData.Count == 0)
            {
                ParentData.WaringInformations.Add(sheet.Attribute.Electorde_ID + ToolsRes.Can_not_find_the_datum_plane);
                return false;
            }
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
            // Counts from 1, so chamfer and dimension notes are named C1, C2 and so on, in sheet
            // order.
            int index = 1;
            foreach (NXObject item in sheet.ElectrodeNxObjects)
            {
                ElectrodeCoordinate element = new ElectrodeCoordinate(sheet);
                sheet.ElectrodeCoordinates.Add(element);

                Body electrodeBody = item as Body;
                Tag electrodeTag = electrodeBody.Tag;
                sheet.ElectrodeBodyTags.Add(electrodeTag);

                // A centre point is found only when the body sits in a two-member group with a
                // point; otherwise the tag is Tag.Null and nothing is recorded.
                element.ExistedPointTag = GetEleCenterPointTag(electrodeBody);
                if (element.ExistedPointTag != Tag.Null)
                {
                    AllElectrodePointTags.Add(element.ExistedPointTag);
                    // Only the first body keeps its centre point visible; the points of the others
                    // are erased with their bodies.
                    if (item != sheet.ElectrodeNxObjects[0])
                    {
                        var centerPoint = ufs.GetObjectManager().GetTaggedObject(element.ExistedPointTag);
                        sheet.EraseObjects.Add(centerPoint as DisplayableObject);
                    }
                }

                // The lookup cannot miss, because InitElectrodes rebuilt ElectrodeNxObjects from
                // bodies with entries in this dictionary only.
                var data = sheet.ElectrodeNxObjectsData[item];
                element.ElectrodeNXObject = electrodeBody;
                element.BackMatrix = data.BackM3x3;
                element.ElectrodeBodyTag = electrodeTag;
                element.ChamferNoteName = string.Format("{0}{1}", "C", index);
                element.DimensionNoteName = element.ChamferNoteName;


                // Lite init skips the datum face step. Otherwise DatumFaceMatrix takes the back
                // orientation only when a cylinder face was found, and is left unset if not.
                if (!IsLiteInit)
                {
                    GetDatumFaceShape(element);
                    if (element.CylinderFaceTag != Tag.Null)
                    {
                        element.DatumFaceMatrix = data.BackM3x3;
                    }
                }
                index++;
            }

            return base.InitElectrodeBody(sheet);
        }


        /// <summary>
        /// 得到电极中心点的Tag
        /// </summary>
        /// <param name="electrodeBody"></param>
        /// <returns></returns>
        private Tag GetEleCenterPointTag(Body electrodeBody)
        {
            // Returns the point grouped with the body: the group must hold exactly two members,
            // and the one that is not the body itself must be a Point. Every other case, including
            // no group, yields Tag.Null.
            Tag groupTag = Tag.Null;
            ufs.Group.AskGroupOfTag(electrodeBody.Tag, out groupTag);
            if (groupTag != Tag.Null)
            {
                Tag[] tags;
                int memberCount;
                ufs.Group.AskGroupData(groupTag, out tags, out memberCount);
                // Groups with any other member count are ignored, even if they contain a point.
                if (memberCount == 2)
                {
                    foreach (var tag in tags)
                    {
                        var item = ufs.GetObjectManager().GetTaggedObject(tag);
                        if (tag != electrodeBody.Tag && item is Point)
                        {
                            return tag;

                        }
                    }
                }
            }
            return Tag.Null;
        }
        #endregion
    }
}
