using System.Collections.Generic;

namespace GalnoZo.CAM
{
    public partial class CamConfigData
    {
        /// <summary>
        /// 初始化工序应用: one entry per operation of the CAM template (AutoCamTemplateFileName),
        /// in machining order, with the operation names the built-in schemes look up
        /// (InitManufacturingSchemes). Tools are names from the electrode tool library the schemes
        /// bind to. Rough steps leave stock; finish steps cut to size.
        /// </summary>
        public static List<OperationApplication> InitOperationApplications()
        {
            // Each call builds a new list of new OperationApplication objects, so callers may edit
            // the result freely. Entries come back in the order of the Add calls below, 23 in all.
            // Every entry uses the same OperationTemplate string.
            List<OperationApplication> operations = new List<OperationApplication>();
            // Roughing entries leave side and floor stock for later passes. They use tolerance
            // 0.03, six times looser than the 0.005 of most finishing entries (0.03 / 0.005 = 6).
            operations.Add(new OperationApplication()
            {
                Name = "Top Rough",
                MachiningMethod = CuttingParameterTypeEnum.RoughCut,
                Cutting = "常规开粗",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "TOP_ROUGH",
                OperationTypeName = "cavity_mill",
                PartSideStock = 0.2,
                PartFloorStock = 0.1,
                Tolerance = 0.03,
                DefaultTool = "D10C",
                OperationStep = OperationStepEnum.Roughing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.EleTopBoundary
            });
            // This entry matches Top Rough except for its names and a side stock of 0.3 against
            // 0.2. OperationName is what tells the two apart.
            operations.Add(new OperationApplication()
            {
                Name = "Contour Testing",
                MachiningMethod = CuttingParameterTypeEnum.RoughCut,
                Cutting = "常规开粗",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "CONTOUR_TESTING",
                OperationTypeName = "cavity_mill",
                PartSideStock = 0.3,
                PartFloorStock = 0.1,
                Tolerance = 0.03,
                DefaultTool = "D10C",
                OperationStep = OperationStepEnum.Roughing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.EleTopBoundary
            });
            // This entry uses a different Cutting value from the two entries above. It selects the
            // electrode body rather than the top boundary.
            operations.Add(new OperationApplication()
            {
                Name = "Contour Rough",
                MachiningMethod = CuttingParameterTypeEnum.RoughCut,
                Cutting = "挖槽开粗",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "CONTOUR_ROUGH",
                OperationTypeName = "cavity_mill",
                PartSideStock = 0.3,
                PartFloorStock = 0.1,
                Tolerance = 0.03,
                DefaultTool = "D10C",
                OperationStep = OperationStepEnum.Roughing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeBody
            });
            // The datum is roughed under OperationStep Roughing, not Datum. Only the three datum
            // finishing entries below carry OperationStep Datum.
            operations.Add(new OperationApplication()
            {
                Name = "Datum Rough",
                MachiningMethod = CuttingParameterTypeEnum.RoughCut,
                Cutting = "常规开粗",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "DATUM_ROUGH",
                OperationTypeName = "cavity_mill",
                PartSideStock = 0.2,
                PartFloorStock = 0.1,
                Tolerance = 0.03,
                DefaultTool = "D10C",
                OperationStep = OperationStepEnum.Roughing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.DatumBody
            });
            // This is rest roughing. ReferenceTool D10C is the DefaultTool of the four roughing
            // entries above, and D4 follows it. Side stock here is 0.2 against 0.3 for Contour
            // Rough on the same body, leaving 0.1 less per side (0.3 − 0.2).
            operations.Add(new OperationApplication()
            {
                Name = "Contour Rough Ref",
                MachiningMethod = CuttingParameterTypeEnum.RoughCut,
                Cutting = "挖槽开粗",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "CONTOUR_ROUGH_REF",
                OperationTypeName = "cavity_mill",
                PartSideStock = 0.2,
                PartFloorStock = 0.1,
                Tolerance = 0.03,
                DefaultTool = "D4",
                ReferenceTool = "D10C",
                OperationStep = OperationStepEnum.RestRoughing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeBody
            });
            // Finishing entries set both stocks to 0, so they cut to size. This entry and Planar
            // Finish Select differ only in their names and SelectionStrategy.
            operations.Add(new OperationApplication()
            {
                Name = "Planar Finish",
                MachiningMethod = CuttingParameterTypeEnum.FinishPlanar,
                Cutting = "精光平面",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "PLANAR_FINISH",
                OperationTypeName = "mill_planar",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D10",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection
            });
            operations.Add(new OperationApplication()
            {
                Name = "Planar Finish Select",
                MachiningMethod = CuttingParameterTypeEnum.FinishPlanar,
                Cutting = "精光平面",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "PLANAR_FINISH_SELECT",
                OperationTypeName = "mill_planar",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D10",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.AllPlanarFaces
            });
            // This entry matches Planar Finish except for its names and OperationStep Datum, which
            // groups it with the other datum entries.
            operations.Add(new OperationApplication()
            {
                Name = "Datum Planar Finish",
                MachiningMethod = CuttingParameterTypeEnum.FinishPlanar,
                Cutting = "精光平面",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "DATUM_PLANAR_FINISH",
                OperationTypeName = "mill_planar",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D10",
                OperationStep = OperationStepEnum.Datum,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection
            });
            // MachiningMethod and OperationTypeName are set independently. This entry pairs
            // FinishContour with mill_planar, so neither value can be derived from the other.
            operations.Add(new OperationApplication()
            {
                Name = "Datum Finish",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光侧光",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "DATUM_FINISH",
                OperationTypeName = "mill_planar",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D10",
                OperationStep = OperationStepEnum.Datum,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.DatumBody
            });
            // This entry selects VerticalFaces, while ZLevel In Out below selects
            // VerticalAndSteepFaces. Vertical faces can therefore be picked by both entries.
            operations.Add(new OperationApplication()
            {
                Name = "Vertical Planar Finish",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光侧光",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "VERTICAL_PLANAR_FINISH",
                OperationTypeName = "mill_planar",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D10",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.VerticalFaces
            });
            // The entry from CreatePlanarBase3DOperationApplication takes this slot. Its place in
            // the returned order is set by this call, not by that method.
            operations.Add(CreatePlanarBase3DOperationApplication());
            // Tolerance is 0.01 here and in Planar Text, twice the 0.005 of the other finishing
            // entries listed here.
            operations.Add(new OperationApplication()
            {
                Name = "Datum Deburring",
                MachiningMethod = CuttingParameterTypeEnum.FinishPlanar,
                Cutting = "精光侧光",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "DATUM_DEBURRING",
                OperationTypeName = "mill_planar",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.01,
                DefaultTool = "D10",
                OperationStep = OperationStepEnum.Datum,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection
            });
            // This entry uses the same AllPlanarFaces strategy as Planar Finish Select but with D4
            // instead of D10. OperationName is what tells the two apart.
            operations.Add(new OperationApplication()
            {
                Name = "Planar Finish Sel Surf",
                MachiningMethod = CuttingParameterTypeEnum.FinishPlanar,
                Cutting = "精光平面",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "PLANAR_FINISH_SEL_SURF",
                OperationTypeName = "mill_planar",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D4",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.AllPlanarFaces
            });
            // Contour Finish Flow Cut below names R2 as its ReferenceTool. Changing the tool here
            // without updating that entry leaves the two out of step.
            operations.Add(new OperationApplication()
            {
                Name = "Contour Finish",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光曲面",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "CONTOUR_FINISH",
                OperationTypeName = "fixed_contour",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "R2",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.AllFaces
            });
            // Every ZLevel entry uses D4R0.3, zero stock and tolerance 0.005. They differ only in
            // SelectionStrategy, Cutting and OperationName.
            operations.Add(new OperationApplication()
            {
                Name = "ZLevel Not Steep Finish",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光轮廓",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "ZLEVEL_NOT_STEEP_FINISH",
                OperationTypeName = "zlevel_profile",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D4R0.3",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.NonSteepFaces
            });
            // R1 follows R2 from Contour Finish, on concave faces only. This is the second entry
            // that sets a ReferenceTool.
            operations.Add(new OperationApplication()
            {
                Name = "Contour Finish Flow Cut",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光曲面",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "CONTOUR_FINISH_FLOW_CUT",
                OperationTypeName = "fixed_contour",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "R1",
                ReferenceTool = "R2",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.Concave
            });
            // SteepFaces here and NonSteepFaces in ZLevel Not Steep Finish split the faces between
            // two entries.
            operations.Add(new OperationApplication()
            {
                Name = "ZLevel Steep Finish",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光轮廓",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "ZLEVEL_STEEP_FINISH",
                OperationTypeName = "zlevel_profile",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D4R0.3",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.SteepFaces
            });
            // This entry and the next both use ManualSelection with the same tool, stock and
            // tolerance. Only Name, OperationName and Cutting differ, so each still names its own
            // template operation.
            operations.Add(new OperationApplication()
            {
                Name = "ZLevel Select Finish",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光轮廓",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "ZLEVEL_SELECT_FINISH",
                OperationTypeName = "zlevel_profile",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D4R0.3",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection
            });
            operations.Add(new OperationApplication()
            {
                Name = "ZLevel Finish Engage Retract",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光侧光",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "ZLEVEL_FINISH_ENGAGE_RETRACT",
                OperationTypeName = "zlevel_profile",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D4R0.3",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ManualSelection
            });
            operations.Add(new OperationApplication()
            {
                Name = "ZLevel In Out",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光轮廓",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "ZLEVEL_IN_OUT",
                OperationTypeName = "zlevel_profile",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D4R0.3",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.VerticalAndSteepFaces
            });
            operations.Add(new OperationApplication()
            {
                Name = "ZLevel Finish Plane",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光侧光",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "ZLEVEL_FINISH_PLANE",
                OperationTypeName = "zlevel_profile",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D4R0.3",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.PlanarAndNonSteepFaces
            });
            // This entry uses AllFaces, the same strategy as Contour Finish, but runs through
            // zlevel_profile with D4R0.3.
            operations.Add(new OperationApplication()
            {
                Name = "ZLevel Hybrid Direction",
                MachiningMethod = CuttingParameterTypeEnum.FinishContour,
                Cutting = "精光轮廓",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "ZLEVEL_HYBRID_DIRECTION",
                OperationTypeName = "zlevel_profile",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.005,
                DefaultTool = "D4R0.3",
                OperationStep = OperationStepEnum.Finishing,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.AllFaces
            });
            // This is the only entry with OperationStep TextEngraving and ElectrodeIDText
            // selection.
            operations.Add(new OperationApplication()
            {
                Name = "Planar Text",
                MachiningMethod = CuttingParameterTypeEnum.FinishPlanar,
                Cutting = "精光平面",
                OperationTemplate = "LanrelorCamV1",
                OperationName = "PLANAR_TEXT",
                OperationTypeName = "mill_planar",
                PartSideStock = 0,
                PartFloorStock = 0,
                Tolerance = 0.01,
                DefaultTool = "R0.5",
                OperationStep = OperationStepEnum.TextEngraving,
                SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeIDText
            });
            return operations;
        }
    }
}
