/*
 * Gathers electrode and workpiece components from an NX assembly and prepares them for electrode
 * drawing sheets. GetElectrodeSheets and ManualSelectElectrodesObjects group electrode components
 * into SheetData by Electorde_ID. Multi-body electrodes are keyed by that ID plus "W" and the
 * workpiece position. GetPartsObjects and ManualSelectPartsObjects pick non-electrode components
 * and pass them to LoadWorkpiece, which moves them to the configured layer, fills Workpiece and
 * rebuilds HideParts. InitElectrodes and then InitElectrodeBody prepare one sheet: they order its
 * electrodes, take the first as the main one, and resolve body and point occurrences by switching
 * the work part to each electrode prototype and back.
 */
using GalnoZo.Config;
using DormeTia;
using ValvaNia.ElectrodeBase;
using ValvaNia.Utils;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.ElectrodeDrawing
{
	public class ElectrodeDrawingDataAssemble : ElectrodeDrawingData
	{
		public ElectrodeDrawingDataAssemble()
			: base()
		{
		}
		public override List<SheetData> GetElectrodeSheets()
		{
			// Keyed by Electorde_ID so components sharing an ID land in one sheet; e.g. three
			// components with IDs E1, E1, E2 give two sheets, the E1 sheet holding two objects.
			Dictionary<string, SheetData> sheets = new Dictionary<string, SheetData>();
			int count = NXOpen.UI.GetUI().SelectionManager.GetNumSelectedObjects();
			// With nothing preselected every root child of the display part is scanned; otherwise
			// only the selection is used, with no suppression, blank or layer checks.
			if (count == 0)
			{
				// Returns null, not an empty list, when the display part has no assembly root.
				if (DisplayPart.ComponentAssembly.RootComponent == null)
					return null;
				var rootComps = DisplayPart.ComponentAssembly.RootComponent.GetChildren();
				foreach (var item in rootComps)
				{
					// Suppressed or prototype-less children are skipped, as are blanked ones and
					// those on a layer whose status is 4.
					if (!item.IsSuppressed && item.Prototype != null)
					{
						if (item.IsBlanked)
							continue;
						int status;
						ufs.Layer.AskStatus(item.Layer, out status);
						if (status == 4)
							continue;
					}
					else
					{
						continue;
					}
					ElectrodeAttribute attribute = PropertyTool.GetProperty<ElectrodeAttribute>(item);
					// Only components whose Object_Type is in ElectrodeEnums start or join a
					// sheet.
					if (!ElectrodeEnums.Contains(attribute.Object_Type))
						continue;
					if (!sheets.ContainsKey(attribute.Electorde_ID))
					{
						SheetData sheet = new SheetData(attribute, this);
						sheet.ElectrodeNxObjects.Add(item);
						sheets.Add(attribute.Electorde_ID, sheet);
					}
					else
					{
						sheets[attribute.Electorde_ID].ElectrodeNxObjects.Add(item);
					}
				}
			}
			else
			{
				for (int i = 0; i < count; i++)
				{
					NXObject selectedObject = (NXObject)UI.GetUI().SelectionManager.GetSelectedTaggedObject(i);
					if (!(selectedObject is Component))
						continue;
					Component component = selectedObject as Component;
					ElectrodeAttribute attribute = PropertyTool.GetProperty<ElectrodeAttribute>(component);
					if (!ElectrodeEnums.Contains(attribute.Object_Type))
						continue;
					if (!sheets.ContainsKey(attribute.Electorde_ID))
					{
						SheetData sheet = new SheetData(attribute, this);
						sheet.ElectrodeNxObjects.Add(component);
						sheets.Add(attribute.Electorde_ID, sheet);
					}
					else
					{
						sheets[attribute.Electorde_ID].ElectrodeNxObjects.Add(component);
					}
				}
			}
			return sheets.Values.ToList();
		}
		public override bool GetPartsObjects()
		{
			// Reads the work part, while GetElectrodeSheets reads DisplayPart.
			Part part = Session.GetSession().Parts.Work;
			if (part.ComponentAssembly.RootComponent == null)
				return false;
			List<Component> partObjs = new List<Component>();
			var rootComps = part.ComponentAssembly.RootComponent.GetChildren();
			foreach (var item in rootComps)
			{
				// Workpiece candidates are non-electrodes on layers 1 to 256, not on a status-4
				// layer, not blanked or suppressed, whose prototype is a Part.
				if (PropertyTool.IsElectrode(item))
					continue;
				if (item.Layer < 1 || item.Layer > 256)
					continue;
				int status = 0; 
				ufs.Layer.AskStatus(item.Layer, out status);
				if (status == 4 || item.IsBlanked)
				{
					continue;
				}
				else if (item.IsSuppressed)
				{
					continue;
				}
				else if (item.Prototype == null || !(item.Prototype is Part))
				{
					continue;
				}
				else
				{
					partObjs.Add(item);
				}
			}
			// Returns false without calling LoadWorkpiece when nothing qualifies, so Workpiece is
			// left as it was.
			if (partObjs.Count == 0)
				return false;
			LoadWorkpiece(partObjs);
			return true;
		}
		private void LoadWorkpiece(List<Component> partObjs)
		{
			// partNxList is the Workpiece list itself, so adding to it below fills
			// Workpiece.PartNXobjects directly.
			List<NXObject> partNxList = Workpiece.PartNXobjects;
			List<NXObject> hideParts = new List<NXObject>();
			Part part = Session.GetSession().Parts.Work;
			int existMainElectrodeLayer = GalnoZo.Config.ConfigData.Config.ElectrodeComponentLayer;
			// The configured electrode component layer is made the active layer and added once to
			// the original state's open layers.
			ufs.Layer.SetStatus(existMainElectrodeLayer, UFConstants.UF_LAYER_ACTIVE_LAYER);
			if (!ParentData.OriginalPartState.OpenLayers.Contains(existMainElectrodeLayer))
				ParentData.OriginalPartState.OpenLayers.Add(existMainElectrodeLayer);
			foreach (var item in partObjs)
			{
				// The layer is changed before the sheet lookup below reads item.Layer.
				if (item.Layer != existMainElectrodeLayer)
					ufs.Obj.SetLayer(item.Tag, existMainElectrodeLayer);
				List<SheetData> sheets = this.Sheets.Where(sheetData => sheetData.MainElectrodeLayer == item.Layer).ToList();
				// A component on the same layer as any sheet's main electrode goes to hideParts
				// instead of the workpiece.
				if (sheets.Count > 0)
				{
					hideParts.Add(item);
					continue;
				}
				partNxList.Add(item);
				if (!Workpiece.PartLayers.Contains(existMainElectrodeLayer))
					Workpiece.PartLayers.Add(existMainElectrodeLayer);
				if (!Workpiece.ComponentNames.Contains(item.DisplayName))
					Workpiece.ComponentNames.Add(item.DisplayName);
			}
			// Second pass over root children outside the workpiece: non-electrodes not on a
			// status-4 layer are hidden when they sit on a workpiece layer or are blanked.
			var rootComps = part.ComponentAssembly.RootComponent.GetChildren();
			foreach (var item in rootComps)
			{
				if (partNxList.Contains(item))
					continue;
				int status;
				ufs.Layer.AskStatus(item.Layer, out status);
				if (status == 4 || PropertyTool.IsElectrode(item))
					continue;
				if (Workpiece.PartLayers.Contains(item.Layer) || item.IsBlanked)
				{
					hideParts.Add(item);
				}
				if (item.IsBlanked)
					hideParts.Add(item);
			}
			// HideParts is replaced, not extended, on each call.
			HideParts = hideParts;
			List<Component> comps = new List<Component>();
			foreach (var item in partNxList)
			{
				if (item is Component)
				{
					Component comp = item as Component;
					comps.Add(comp);
				}
			}
			// Only Component entries are passed on to collect the steel body tags; afterwards the
			// display part becomes the work part again.
			Workpiece.PartsBodyTags = CreateElectrodeBaseUtils.GetSteelComponentsDataTags(comps.ToArray());
			PubTools.SetWorkPart(this.DisplayPart);
		}
		public override bool ManualSelectPartsObjects()
		{
			SelectNxObjectClass sObject = new SelectNxObjectClass(null, SelectTypeEnum.Component);
			Tag[] nxTags = new Tag[0];
			nxTags = sObject.SelectNxObjects(ToolsRes.Please_select_a_component, ToolsRes.Please_select_a_component, false);
			// A cancelled or empty pick returns false and leaves Workpiece untouched.
			if (nxTags == null || nxTags.Length == 0)
				return false;
			List<Component> parts = new List<Component>();
			foreach (var item in nxTags)
			{
				Component comp = ufs.GetObjectManager().GetTaggedObject(item) as Component;
				parts.Add(comp);
			}
			// A fresh WorkpieceData replaces the old one before loading, so earlier workpiece
			// picks are dropped; GetWorkpieceName runs after loading.
			Workpiece = new WorkpieceData(this);
			LoadWorkpiece(parts);
			GetWorkpieceName();
			return true;
		}
		public override bool ManualSelectElectrodesObjects()
		{
			Dictionary<string, SheetData> sheets = new Dictionary<string, SheetData>();
			// Existing sheets are re-keyed the same way as new picks, e.g. ID "E5" at workpiece
			// position 2 gives "E5W2", and every electrode already on a sheet is blanked before
			// the pick.
			foreach (var item in Sheets)
			{
				if (item.ExistMultiBody)
					sheets.Add(item.Attribute.Electorde_ID + "W" + item.MultiBodyElectrode.MultiBodyAttribute.WorkpiecePosition.ToString(), item);
				else
					sheets.Add(item.Attribute.Electorde_ID, item);
				foreach (var electrodeObject in item.ElectrodeNxObjects)
				{
					ufs.Obj.SetBlankStatus(electrodeObject.Tag, UFConstants.UF_OBJ_BLANKED);
				}
			}
			SelectNxObjectClass sObject = new SelectNxObjectClass(null, SelectTypeEnum.Component);
			sObject.ExcludeNonSelect = ExcludeNonSelectEnum.NonElectrode;
			Tag[] nxTags = new Tag[0];
			nxTags = sObject.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, false);

			// An empty pick returns false with Sheets unchanged while the earlier electrodes
			// remain blanked.
			if (nxTags == null || nxTags.Length == 0)
				return false;
			foreach (var item in nxTags)
			{
				Component comp = ufs.GetObjectManager().GetTaggedObject(item) as Component;
				ElectrodeAttribute attribute = PropertyTool.GetProperty<ElectrodeAttribute>(comp);
				MultiBodyElectrodeAttribute multiBodyAttribute = PropertyTool.GetProperty<MultiBodyElectrodeAttribute>(comp);
				// A sheet is created only when the key for the component's own type does not exist
				// yet. Otherwise the component joins the sheet under the key for its own type.
				if (!sheets.ContainsKey(attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode ? attribute.Electorde_ID + "W" + multiBodyAttribute.WorkpiecePosition.ToString() : attribute.Electorde_ID))
				{
					SheetData sheet = null;
					//MultipleBody
					if (attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode || attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode)
					{
						// A new multi-body sheet is built by AddMultiBodyElectrode; any other type
						// gets a SheetData whose main layer is the component's layer.
						sheet = AddMultiBodyElectrode(new NXObject[] { comp });
						sheets.Add(attribute.Electorde_ID + "W" + multiBodyAttribute.WorkpiecePosition.ToString(), sheet);
					}
					else
					{
						sheet = new SheetData(attribute, this);
						sheet.ElectrodeNxObjects.Add(comp);
						sheet.MainElectrodeLayer = comp.Layer;
						sheets.Add(attribute.Electorde_ID, sheet);
					}
				}
				else
				{
					if (attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode || attribute.Object_Type == ObjectTypeEnum.MultiBodiesElectrode)
						sheets[attribute.Electorde_ID + "W" + multiBodyAttribute.WorkpiecePosition.ToString()].ElectrodeNxObjects.Add(comp);
					else
						sheets[attribute.Electorde_ID].ElectrodeNxObjects.Add(comp);
				}
			}
			// Sheets becomes the merged set, keeping earlier sheets and adding or extending ones
			// from this pick.
			Sheets = sheets.Values.ToList();
			return true;
		}
		protected override void InitElectrodes(SheetData sheet)
		{
			// Sheet coordinates are built from the part matrix and point only once per sheet, then
			// drive the WCS below.
			if (sheet.SheetCoordinates == null)
			{
				sheet.SheetCoordinates = new SheetCoordinatesData(this.PartM3x3, this.PartPoint);
			}
			double[] xAngle;
			double[] yAngle;
			double[] zAngle;
			GetScreenAngle(this.PartM3x3, out xAngle, out yAngle, out zAngle);
			DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
			List<NXObject> list = new List<NXObject>();
			// With several electrodes they are sorted by position in the sheet's part matrix and
			// unblanked; all but the first become hidden electrode components. With one electrode
			// that list stays empty.
			if (sheet.ElectrodeNxObjects.Count > 1)
			{
				List<Component> newEleList = new List<Component>();
				foreach (var item in sheet.ElectrodeNxObjects)
				{
					newEleList.Add(item as Component);
				}
				newEleList.Sort(new NxEleComponentPositionCompare(sheet.SheetCoordinates.PartM3x3));
				sheet.ElectrodeNxObjects.Clear();
				foreach (var item in newEleList)
				{
					sheet.ElectrodeNxObjects.Add(item as Component);
					item.Unblank();
				}
				list.Clear();
				list.AddRange(sheet.ElectrodeNxObjects);
				list.RemoveAt(0);
			}
			sheet.HideElectrodeComponents = list;
			// Needs at least one electrode; the first after sorting is the main one, giving the
			// electrode matrix, CNC point and main layer.
			Component comp = sheet.ElectrodeNxObjects[0] as Component;
			comp.Unblank();
			Matrix3x3 matrix;
			Point3d temppoint;
			comp.GetPosition(out temppoint, out matrix);
			sheet.SheetCoordinates.ElectrodeM3x3 = matrix;
			// InitViewMatrix runs only after ElectrodeM3x3 is set from the main electrode.
			sheet.SheetCoordinates.InitViewMatrix();
			sheet.MainElectrodeLayer = comp.Layer;
			sheet.ElectrodeCNCPoint = temppoint;
			var rootComps = DisplayPart.ComponentAssembly.RootComponent.GetChildren();
			// Other root children on the main electrode layer are erased and hidden; since list is
			// the sheet's HideElectrodeComponents, they join that list too.
			foreach (var item in rootComps)
			{
				if (item.Layer != sheet.MainElectrodeLayer)
					continue;
				if (sheet.ElectrodeNxObjects.Contains(item))
					continue;
				EraseObjects.Add(item);
				list.Add(item);
				HideParts.Add(item);
				sheet.EraseObjects.Add(item);
			}
		}
		protected override bool InitElectrodeBody(SheetData sheet)
		{
			DisplayPart.WCS.SetOriginAndMatrix(sheet.SheetCoordinates.OriginPoint, sheet.SheetCoordinates.PartM3x3);
			// Note names follow sorted order: C1, C2, and so on.
			int index = 1;
			foreach (var item in sheet.ElectrodeNxObjects)
			{
				ElectrodeCoordinate ele = new ElectrodeCoordinate(sheet);
				sheet.ElectrodeCoordinates.Add(ele);
				Component comp = item as Component;
				Part part = comp.Prototype as Part;
				// Body and point are looked up inside the prototype, then mapped to assembly
				// occurrences through the component tag; the work part returns to the display part
				// each pass.
				PubTools.SetWorkPart(part);
				Body body = GetEleBody(part);
				Tag bodyTag = ufs.Assem.FindOccurrence(comp.Tag, body.Tag);
				sheet.ElectrodeBodyTags.Add(bodyTag);
				NXOpen.Point point = GetEleCenterPoint(part, sheet);
				if (point != null)
					ele.ExistedPointTag = ufs.Assem.FindOccurrence(comp.Tag, point.Tag);

				Matrix3x3 matrix;
				CalcTools.GetEleComponentM3x3(comp, out matrix);
				ele.ElectrodeNXObject = comp;
				ele.BackMatrix = matrix;
				ele.ElectrodeBodyTag = bodyTag;
				ele.ChamferNoteName = string.Format("{0}{1}", "C", index);
				ele.DimensionNoteName = ele.ChamferNoteName;
				PubTools.SetWorkPart(DisplayPart);
				// Datum face shapes are read only in a full init, and DatumFaceMatrix is set only
				// when a cylinder face was found.
				if (!IsLiteInit)
				{
					GetDatumFaceShape(ele);
					if (ele.CylinderFaceTag != 0)
					{
						ele.DatumFaceMatrix = matrix;
					}
				}
				index += 1;
			}
			PubTools.SetWorkPart(DisplayPart);
			return base.InitElectrodeBody(sheet);
		}
		private NXOpen.Body GetEleBody(NXOpen.Part part)
		{
			Body eleBody = null;
			var bs = part.Bodies.ToArray();
			foreach (var item in bs)
			{
				// Returns the first layer-1 body with the electrode property, or null if none
				// matches.
				if (item.Layer != 1)
					continue;
				if (!PropertyTool.IsElectrode(item))
					continue;
				eleBody = item;
				break;
			}
			return eleBody;
		}
		private NXOpen.Point GetEleCenterPoint(NXOpen.Part part, SheetData sheetData)
		{
			Point point = null;
			var ps = part.Points.ToArray();
			List<Point> ls = new List<Point>();
			foreach (var item in ps)
			{
				// Prefers a layer-1 point carrying Electorde_ID; otherwise the first layer-1 point
				// seen, or null when there is none.
				if (item.Layer != 1)
					continue;
				ls.Add(item);
				if (PropertyTool.CheckPropertyExist(item, "Electorde_ID"))
				{
					point = item;
					break;
				}
			}
			if (point == null)
			{
				point = ls.FirstOrDefault();
			}
			return point;
		}
	}
}
