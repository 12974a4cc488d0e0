/*
 * Decides whether a scheme item's NX operation allows setting its cut area and, when it does,
 * opens the area dialog for it. Main resolves the operation from the item, logs resolve failures,
 * checks both the item's selection strategy and the NX object subtype, and either warns the user
 * or shows SetAreaDialog.
 */
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using System;

namespace ValvaNia.CAM
{
    public class SetArea
    {
        public static bool IsSupportedOperation(Operation operation)
        {
            if (operation is null)
            {
                return false;
            }

            try
            {
                UFSession ufSession = UFSession.GetUFSession();
                // Support is decided by NX object subtype alone; only the five listed subtypes
                // pass, and any exception from the query gives false.
                ufSession.Obj.AskTypeAndSubtype(operation.Tag, out int objType, out int objSubType);
                return objSubType == 210
                    || objSubType == 261
                    || objSubType == 110
                    || objSubType == 260
                    || objSubType == 263;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsSupportedSelectionStrategy(OperationItemData item)
        {
            if (item is null)
            {
                return false;
            }

            // The operation name is normalized before comparison, so generated variants of
            // PLANAR_BASE3D are also refused.
            if (string.Equals(CamOperationCreateGuardV2.NormalizeGeneratedOperationName(item.OperationName), "PLANAR_BASE3D", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            GalnoZo.CAM.ManufacturingSchemeItem.SelectionStrategyEnum strategy = item.SelectionStrategy;
            // Any strategy not in this exclusion list is accepted.
            return strategy != GalnoZo.CAM.ManufacturingSchemeItem.SelectionStrategyEnum.NonCut
                && strategy != GalnoZo.CAM.ManufacturingSchemeItem.SelectionStrategyEnum.InspectionGeometry
                && strategy != GalnoZo.CAM.ManufacturingSchemeItem.SelectionStrategyEnum.HousingGeometry
                && strategy != GalnoZo.CAM.ManufacturingSchemeItem.SelectionStrategyEnum.PCBCircuitGraph
                && strategy != GalnoZo.CAM.ManufacturingSchemeItem.SelectionStrategyEnum.ScanBack1
                && strategy != GalnoZo.CAM.ManufacturingSchemeItem.SelectionStrategyEnum.ScanBack2;
        }

        public static bool IsSupported(OperationItemData item, Operation operation)
        {
            return IsSupportedSelectionStrategy(item) && IsSupportedOperation(operation);
        }

        public static void Main(ElectrodeProgramData electrode, OperationItemData operationItemData)
        {
            Part workPart = Session.GetSession().Parts.Work;
            // The resolver reports a reason when it cannot find the operation; that reason is
            // logged and later shown to the user.
            Operation operation = CamOperationIdentityResolverV2.Resolve(workPart?.CAMSetup, operationItemData, out string resolveReason);
            if (operation is null && !string.IsNullOrWhiteSpace(resolveReason))
            {
                ElectrodeProgramLogV2.Write(
                    "AREA",
                    "打开设置选面失败 | 工序=" + (operationItemData?.OperationName ?? operationItemData?.Name) + " | 原因=" + resolveReason);
            }
            // A null operation fails here because IsSupportedOperation returns false for null.
            if (!IsSupported(operationItemData, operation))
            {
                try
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(
                        ElectrodeProgramRes.Tip,
                        NXMessageBox.DialogType.Warning,
                        operation is null && !string.IsNullOrWhiteSpace(resolveReason)
                            ? ElectrodeProgramRes.OpCannotSetCutArea + "\n" + resolveReason
                            : ElectrodeProgramRes.OpCannotSetCutArea);
                }
                catch (Exception)
                {
                }

                return;
            }

            // The dialog receives the resolved operation, so it edits the same object that passed
            // the checks.
            SetAreaDialog setAreaDialog = new SetAreaDialog(electrode, operationItemData, operation);
            setAreaDialog.Show();
        }
    }
}
