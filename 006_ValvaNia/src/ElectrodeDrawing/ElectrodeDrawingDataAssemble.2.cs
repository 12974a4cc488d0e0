/*
 * Collects electrode and workpiece data for an assembly drawing, where workpiece and electrode
 * components sit together under the display part's root component. Electrodes are grouped into
 * sheets keyed by their Electorde_ID, either from the current selection or from a scan of
 * top-level children, and the workpiece is the set of remaining visible non-electrode components.
 * SetPartsObjects_Internal fills the shared Workpiece lists and HideParts, and both the automatic
 * and manual workpiece paths route through it. InitElectrodes must run before InitElectrodeBody,
 * since it orders ElectrodeNxObjects so that index 0 is the main electrode and sets
 * SheetCoordinates, which InitElectrodeBody then reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalnoZo;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;

namespace ValvaNia.ElectrodeDrawing {
    /// <summary>
    /// 组装图
    /// </summary>
    public class ElectrodeDrawingDataAssemble : ElectrodeDrawingData {
        public ElectrodeDrawingDataAssemble() { }

        #region 获取电极电极图sheets


        /// <summary>
        /// 获取电极图sheets
        /// </summary>
        /// <returns></returns>
        public override List<SheetData> GetElectrodeSheets() {
            // Keyed by Electorde_ID, so every component sharing an ID lands in one sheet. For
            // example, two selected components with ID "E1" give one sheet holding both.
            Dictionary<string, SheetData> sheets = new Dictionary<string, SheetData>();

            // A non-empty selection takes priority; the assembly scan only runs when nothing is
            // selected.
            int count = NXOpen.UI.GetUI().SelectionManager.GetNumSelectedObjects();
            if (count != 0) {
                //获取选择的电极分组
                for (int i = 0; i < count; i++) {
                    NXOpen.NXObject nXObject = (NXOpen.NXObject)NXOpen.UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
                    if (!(nXObject is NXOpen.Assemblies.Component)) continue;
                    DormeTia.ElectrodeAttribute elePro = PropertyTool.GetProperty<ElectrodeAttribute>(nXObject);
                    // Components whose Object_Type is not in the inherited ElectrodeEnums set are
                    // ignored, so selecting workpiece components alongside electrodes does no
                    // harm.
                    if (!ElectrodeEnums.Contains(elePro.Object_Type)) {
                        continue;
                    }
                    if (!sheets.ContainsKey(elePro.Electorde_ID)) {
                        SheetData sheet = new SheetData(elePro, this);
                        sheet.ElectrodeNxObjects.Add(nXObject);
                        sheets.Add(elePro.Electorde_ID, sheet);
                    } else {
                        sheets[elePro.Electorde_ID].ElectrodeNxObjects.Add(nXObject);
                    }
                }
            } else {
                // Without a root component there is nothing to scan and null is returned, whereas
                // a scan that finds no electrodes returns an empty list.
                if (DisplayPart.ComponentAssembly.RootComponent == null) {
                    return null;
                }
                foreach (NXOpen.Assemblies.Component component in DisplayPart.ComponentAssembly.RootComponent.GetChildren()) {
                    if (component.IsSuppressed || component.Prototype == null || component.IsBlanked) {
                        continue;
                    }
                    int status;
                    // Components on a layer whose status comes back as 4 are skipped, as are
                    // suppressed, blanked or unloaded ones.
                    ufs.Layer.AskStatus(component.Layer, out status);
                    if (status == 4) {
                        continue;
                    }
                    DormeTia.ElectrodeAttribute elePro = PropertyTool.GetProperty<DormeTia.ElectrodeAttribute>(component);
                    if (!ElectrodeEnums.Contains(elePro.Object_Type)) {
                        continue;
                    }

                    if (!sheets.ContainsKey(elePro.Electorde_ID)) {
                        SheetData sheet = new SheetData(elePro, this);
                        sheet.ElectrodeNxObjects.Add(component);
                        sheets.Add(elePro.Electorde_ID, sheet);
                    } else {
                        sheets[elePro.Electorde_ID].ElectrodeNxObjects.Add(component);
                    }
                }
            }
            return sheets.Values.ToList();
        }
        #endregion

        #region 获取工件组件
        /// <summary>
        ///获取工件组件
        /// </summary>
        /// <returns></returns>
        public override bool GetPartsObjects() {
            // Returns false when there is no root component or no qualifying component. Accepted
            // components are appended to the current Workpiece without resetting it first.
            Part basePart = Session.GetSession().Parts.Work;
            var rootComponent = basePart.ComponentAssembly.RootComponent;
            if (rootComponent == null) {
                return false;
            }
            List<Component> components = new List<Component>();
            foreach (Component component in rootComponent.GetChildren()) {
                if (PropertyTool.IsElectrode(component)) continue;
                // Only layers 1 to 256 are accepted, so a component on layer 0 or above 256 is
                // never treated as workpiece.
                if (component.Layer < 1 || component.Layer > 256) continue;
                int status;
                ufs.Layer.AskStatus(component.Layer, out status);
                if (status == 4 || component.IsBlanked) { continue; }
                if (component.IsSuppressed) { continue; }
                // Only components whose prototype is a loaded Part are kept, because their bodies
                // are read later.
                if (component.Prototype != null) {
                    if (component.Prototype is Part) {
                        components.Add(component);
                    }
                }
            }
            if (components.Count == 0) {
                return false;
            }
            SetPartsObjects_Internal(components);
            return true;
        }
        #endregion

        #region 设置工件组件
        private void SetPartsObjects_Internal(List<Component> components) {
            // This is the Workpiece's own list, so the additions below update
            // Workpiece.PartNXobjects directly.
            var gPartNXobjects = Workpiece.PartNXobjects;
            var hideParts = new List<NXObject>();
            Part basePart = Session.GetSession().Parts.Work;
            foreach (Component item in components) {
                gPartNXobjects.Add(item);
                // Layers and display names are recorded once each, even when several components
                // share them.
                if (!Workpiece.PartLayers.Contains(item.Layer)) {
                    Workpiece.PartLayers.Add(item.Layer);
                }
                if (!Workpiece.ComponentNames.Contains(item.DisplayName)) {
                    Workpiece.ComponentNames.Add(item.DisplayName);
                }
            }
            // The second pass looks at every other top-level component. Non-electrodes on a
            // workpiece layer, or already blanked, are collected into HideParts.
            foreach (Component component in basePart.ComponentAssembly.RootComponent.GetChildren()) {
                if (gPartNXobjects.Contains(component)) continue;
                int status;
                ufs.Layer.AskStatus(component.Layer, out status);
                if (status == 4) { continue; }
                if (PropertyTool.IsElectrode(component)) {
                    continue;
                }
                if (Workpiece.PartLayers.Contains(component.Layer) || component.IsBlanked) {
                    hideParts.Add(component);
                }
                if (component.IsBlanked) {
                    hideParts.Add(component);
                }

            }
            this.HideParts = hideParts;
            // Only Component entries are passed on, because the steel-tag helper takes a Component
            // array.
            List<Component> compments = new List<Component>();
            foreach (NXObject item in gPartNXobjects) {
                if (item is Component) {
                    Component c = item as Component;
                    compments.Add(c);
                }
            }
            Workpiece.PartsBodyTags = ValvaNia.ElectrodeBase.CreateElectrodeBaseUtils.GetSteelComponentsDataTags(compments.ToArray());
            // Restores the display part as the work part once the body tags have been gathered.
            PubTools.SetWorkPart(DisplayPart);
        }
        #endregion

        #region 手动选择工件对象,此方法为组装图专用，工件和电极在一块
        public override bool ManualSelectPartsObjects() {
            // Unlike the automatic path, this replaces Workpiece with a fresh WorkpieceData, so
            // earlier workpiece data is discarded before the picked components are added.
            SelectNxObjectClass selectNxObjectTools = new SelectNxObjectClass(null, SelectTypeEnum.Component);
            Tag[] tags = new Tag[0];
            tags = selectNxObjectTools.SelectNxObjects(ToolsRes.Please_select_a_component, ToolsRes.Please_select_a_component, false);
            if (tags == null || tags.Length == 0) return false;

            List<Component> components = new List<Component>();
            foreach (Tag tag in tags) {
                Component wpObj = ufs.GetObjectManager().GetTaggedObject(tag) as Component;
                components.Add(wpObj);
            }
            Workpiece = new WorkpieceData(this);
            SetPartsObjects_Internal(components);
            GetWorkpieceName();
            return true;
        }
        #endregion

        #region 手动选择电极
        public override bool ManualSelectElectrodesObjects() {
            // Existing sheets are keyed the same way as new picks. Multi-body sheets use the ID
            // plus "W" plus WorkpiecePosition, so ID "E1" at position 2 gives "E1W2", while other
            // sheets use the bare ID.
            Dictionary<string, SheetData> dic = new Dictionary<string, SheetData>();
            foreach (var item in Sheets) {
                if (item.ExistMultiBody) {
                    dic.Add(item.Attribute.Electorde_ID + "W" + item.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition.ToString(), item);
                } else {
                    dic.Add(item.Attribute.Electorde_ID, item);
                }
                // All electrodes already on sheets are blanked before the prompt, so the user
                // picks from what is left visible.
                foreach (var comp in item.ElectrodeNxObjects) {
                    ufs.Obj.SetBlankStatus(comp.Tag, 1);
                }
            }
            SelectNxObjectClass selectNxObjectTools = new SelectNxObjectClass(null, SelectTypeEnum.Component);
            // The NonElectrode exclusion keeps ordinary components out of the pick.
            selectNxObjectTools.ExcludeNonSelect = ExcludeNonSelectEnum.NonElectrode;
            Tag[] cursel = new Tag[0];
            cursel = selectNxObjectTools.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, false);
            if (cursel == null || cursel.Length == 0) return false;
            foreach (Tag tag in cursel) {
                Component wpObj = ufs.GetObjectManager().GetTaggedObject(tag) as Component;
                ElectrodeAttribute elePro = PropertyTool.GetProperty<ElectrodeAttribute>(wpObj);
                MultiBodyElectrodeAttribute mpro = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(wpObj);
                // A picked electrode joins an existing sheet when the key for its own type
                // matches; otherwise a new sheet is made, multi-body for shell or steel types.
                if (!dic.ContainsKey(elePro.Object_Type == ObjectTypeEnum.电极壳体 || elePro.Object_Type == ObjectTypeEnum.钢件 ? elePro.Electorde_ID + "W" + mpro.WorkpiecePosition.ToString() : elePro.Electorde_ID)) {
                    SheetData sheet = null;
                    if (elePro.Object_Type == ObjectTypeEnum.电极壳体 || elePro.Object_Type == ObjectTypeEnum.钢件) {
                        sheet = AddMultiBodyElectrode(new NXObject[] { wpObj });
                        dic.Add(elePro.Electorde_ID + "W" + mpro.WorkpiecePosition.ToString(), sheet);
                    } else {
                        sheet = new SheetData(elePro, this);
                        sheet.ElectrodeNxObjects.Add(wpObj);
                        sheet.MainElectrodeLayer = wpObj.Layer;
                        dic.Add(elePro.Electorde_ID, sheet);
                    }
                } else {
                    if (elePro.Object_Type == ObjectTypeEnum.电极壳体 || elePro.Object_Type == ObjectTypeEnum.钢件) {
                        dic[elePro.Electorde_ID + "W" + mpro.WorkpiecePosition.ToString()].ElectrodeNxObjects.Add(wpObj);
                    } else {
                        dic[elePro.Electorde_ID].ElectrodeNxObjects.Add(wpObj);
                    }
                }

            }
            // Sheets is rebuilt from the merged dictionary, so existing sheets are kept and new
            // picks are appended or merged in.
            Sheets = dic.Values.ToList();
            return true;
        }
        #endregion



        #region 初始化 电极信息
        protected override void InitElectrodes(SheetData sheet) {

            // 如果没有坐标系，使用默认的视角矩阵
            if (sheet.SheetCoordinates == null) {
                // Falls back to the inherited PartM3x3 and PartPoint when the sheet has no
                // coordinates yet.
                sheet.SheetCoordinates = new SheetCoordinatesData(PartM3x3, PartPoint);
            }
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);

            List<NXObject> hideComponents = new List<NXObject>();
            // 当同一组电极中有多个元件时，取坐标系位为工作坐标系的元件
            if (sheet.ElectrodeNxObjects.Count > 1) {
                List<Component> electrodeCoordinates = new List<Component>();
                foreach (var item in sheet.ElectrodeNxObjects) {
                    electrodeCoordinates.Add((Component)item);
                }
                // After sorting with the comparer built from the sheet's part matrix, the first
                // component becomes the main electrode. Every component is unblanked, and all but
                // the first are listed for hiding.
                electrodeCoordinates.Sort(new NxEleComponentPositionCompare(sheet.SheetCoordinates.PartM3x3));
                sheet.ElectrodeNxObjects.Clear();
                foreach (var comp in electrodeCoordinates) {
                    sheet.ElectrodeNxObjects.Add(comp);
                    comp.Unblank();
                }
                hideComponents.AddRange(sheet.ElectrodeNxObjects);
                hideComponents.RemoveAt(0);
            }
            sheet.HideElectrodeComponents = hideComponents;
            Component comp1 = (Component)sheet.ElectrodeNxObjects[0];
            comp1.Unblank();
            Point3d originPoint;
            Matrix3x3 cmatrix3X3;
            // The main component's placement supplies the electrode matrix for the view setup and
            // its origin becomes ElectrodeCNCPoint.
            comp1.GetPosition(out originPoint, out cmatrix3X3);
            sheet.SheetCoordinates.ElectrodeM3x3 = cmatrix3X3;
            sheet.SheetCoordinates.InitViewMatrix();
            sheet.MainElectrodeLayer = comp1.Layer;
            sheet.ElectrodeCNCPoint = originPoint;
            // Any other top-level component sharing the main electrode's layer but not in this
            // sheet is erased and hidden for this sheet, in the shared lists as well as the
            // sheet's own.
            foreach (NXOpen.Assemblies.Component var in DisplayPart.ComponentAssembly.RootComponent.GetChildren()) {
                if (var.Layer != sheet.MainElectrodeLayer || sheet.ElectrodeNxObjects.Contains(var)) {
                    continue;
                }
                EraseObjects.Add(var);
                hideComponents.Add(var);
                HideParts.Add(var);
                sheet.EraseObjects.Add(var);
            }
        }
        #endregion

        /// <summary>
        /// 获取组装图电极体相关信息
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        protected override bool InitElectrodeBody(SheetData sheet) {
            DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);

            // Runs in the order InitElectrodes produced, so the main electrode is labelled "C1"
            // and, for example, the third component becomes "C3".
            int index = 1;
            foreach (var item in sheet.ElectrodeNxObjects) {
                ElectrodeCoordinate ele = new ElectrodeCoordinate(sheet);
                sheet.ElectrodeCoordinates.Add(ele);
                Component c = (Component)item;
                Part part = c.Prototype as Part;
                // Bodies and points are looked up in the prototype part, and FindOccurrence maps
                // each prototype tag to its occurrence under component c, which is what the
                // drawing uses.
                PubTools.SetWorkPart(part);
                Body body = GetPartBody(part);
                Tag bodyTag = ufs.Assem.FindOccurrence(c.Tag, body.Tag);
                sheet.ElectrodeBodyTags.Add(bodyTag);
                Point point = GetReferencePoint(part, sheet);
                if (point != null) {
                    ele.ExistedPointTag = ufs.Assem.FindOccurrence(c.Tag, point.Tag);
                }
                Matrix3x3 m3x3 = new Matrix3x3();
                CalcTools.GetEleComponentM3x3(c, out m3x3);
                ele.ElectrodeNXObject = c;
                ele.BackMatrix = m3x3;
                ele.ElectrodeBodyTag = bodyTag;
                ele.ChamferNoteName = $"{"C"}{index}";
                ele.DimensionNoteName = ele.ChamferNoteName;
                GetDatumFaceShape(ele);
                // The component matrix is only stored as the datum face matrix when
                // GetDatumFaceShape found a cylinder face.
                if (ele.CylinderFaceTag != Tag.Null) {
                    ele.DatumFaceMatrix = m3x3;
                }
                index++;
            }
            // The display part is made the work part again before the base class continues with
            // the filled ElectrodeCoordinates.
            PubTools.SetWorkPart(DisplayPart);
            return base.InitElectrodeBody(sheet);
        }

        private Body GetPartBody(Part part) {
            Body body = null;
            // Returns the first layer-1 body that carries electrode properties, or null when the
            // part has none.
            foreach (Body item in part.Bodies.ToArray()) {
                if (item.Layer == 1 && PropertyTool.IsElectrode(item)) {
                    body = item;
                    break;
                }
            }
            return body;
        }

        private Point GetReferencePoint(Part part, SheetData b) {
            Point point = null;
            List<Point> points = new List<Point>();
            // Prefers the first layer-1 point that has an Electorde_ID property. If none has one,
            // it falls back to the first layer-1 point, and it returns null when layer 1 has no
            // points.
            foreach (Point item in part.Points.ToArray()) {
                if (item.Layer == 1) {
                    points.Add(item);
                    if (PropertyTool.CheckPropertyExist(item, "Electorde_ID")) {
                        point = item;
                        break;
                    }
                }
            }
            if (point == null) {
                point = points.FirstOrDefault();
            }
            return point;
        }
    }
}
