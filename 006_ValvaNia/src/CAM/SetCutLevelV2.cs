/*
 * Checks that an NX CAM operation chosen for an electrode program is a cavity-mill or Z-level-mill
 * operation and, if so, opens the cut-level dialog for it. Main validates its inputs, finds the
 * operation in the work part's CAM setup by name, and runs it through IsSupportedOperation before
 * creating SetCutLevelDialogV2. Failures are reported through NX message boxes instead of being
 * thrown to the caller.
 */
using System;
using System.Windows.Forms;
using GalnoZo.CAM;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using ValvaNia.Properties;


namespace ValvaNia.CAM
{
    public class SetCutLevelV2
    {
        /// <summary>
        /// Shown by ShowUnsupportedOperationSafe when the subtype check in Main fails; it says cut
        /// levels apply only to cavity-mill and Z-level-mill operations.
        /// </summary>
        public const string UnsupportedOperationMessage =
            "当前工序类型不支持设置切削层。设置切削层仅适用于型腔铣削和等高铣削工序。";

        private const int CavityMillSubtype = 260;
        private const int ZLevelMillSubtype = 263;

        /// <summary>
        /// 只判断型腔铣/等高铣。
        /// </summary>
        public static bool IsSupportedOperation(Operation operation)
        {
            if (operation == null)
            {
                return false;
            }

            try
            {
                int subtype;
                int type;

                // Only the returned subtype is compared; the type value is read but ignored. Any
                // exception from the UF call makes the method return false, so a bad tag counts as
                // unsupported rather than as an error.
                UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out type, out subtype);

                return subtype == CavityMillSubtype
                       || subtype == ZLevelMillSubtype;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Checks run in a fixed order: electrode, selected item name, work part, CAM setup, then
        /// the operation lookup. Each failure throws into the catch below, which shows the message
        /// in an error box, so Main itself never throws.
        /// </summary>
        public static void Main(ElectrodeProgramData electrode, OperationItemData selectedItem)
        {
            SetCutLevelDialogV2 dialog = null;

            try
            {
                if (electrode == null)
                {
                    throw new ArgumentNullException("electrode", "电极分析数据为空。");
                }

                if (selectedItem == null || string.IsNullOrWhiteSpace(selectedItem.OperationName))
                {
                    throw new ArgumentException("未选择有效的加工操作。", "selectedItem");
                }

                Part workPart;

                if (!ElectrodeProgramV2.TryGetWorkPart(out workPart, false))
                {
                    throw new InvalidOperationException("当前没有有效的工作部件。");
                }

                if (workPart.CAMSetup == null)
                {
                    throw new InvalidOperationException("当前工作部件没有有效的 CAM Setup。");
                }

                // The lookup uses only selectedItem.OperationName, so the name must match an
                // operation in the work part's CAM setup.
                Operation operation = workPart.CAMSetup
                    .CAMOperationCollection
                    .FindObject(selectedItem.OperationName);

                if (operation == null)
                {
                    throw new InvalidOperationException(
                        "未找到所选加工操作: " + selectedItem.OperationName);
                }

                // An unsupported operation is not an error: an information box is shown and Main
                // returns before a dialog exists, so the finally block has nothing to dispose.
                if (!IsSupportedOperation(operation))
                {
                    ShowUnsupportedOperationSafe();
                    return;
                }

                dialog = new SetCutLevelDialogV2(electrode, selectedItem);
                dialog.Show();
            }
            catch (Exception ex)
            {
                ShowEntryErrorSafe(ex);
            }
            finally
            {
                if (dialog != null)
                {
                    try
                    {
                        dialog.Dispose();
                    }
                    catch (Exception)
                    {
                        try
                        {
                            dialog.Dispose();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exceptions from the message box are swallowed so that showing a notice cannot fail Main.
        /// </summary>
        private static void ShowUnsupportedOperationSafe()
        {
            try
            {
                UI.GetUI().NXMessageBox.Show(
                    ElectrodeProgramRes.Tip,
                    NXMessageBox.DialogType.Information,
                    UnsupportedOperationMessage);
            }
            catch (Exception)
            {
            }
        }

        private static void ShowEntryErrorSafe(Exception ex)
        {
            try
            {
                // The text joins the exception message and stack trace with no separator between
                // them.
                UI.GetUI().NXMessageBox.Show(
                    "Set Cut Level",
                    NXMessageBox.DialogType.Error,
                    "设置切削层已安全停止：" + ex.Message + ex.StackTrace);
            }
            catch (Exception)
            {
            }
        }
    }
}
