/*
 * Converts electrode attributes written in other formats into the project-template format, either
 * interactively for bodies picked in the work part or in batch over chosen part files. The
 * interactive Main shows a target-type dialog and then either runs a custom attribute conversion
 * or opens the conversion dialog over an ElectrodeAttributeToOtherData whose ToConvert runs on OK.
 * The batch Run opens the chosen files, makes each one the display and work part, calls
 * ConvertPartFile, and lists a summary. OtherElectrodeAttributeToLanrelorData groups picked bodies
 * by name per layer into OtherElectrodeData records, checks that each group carries the target
 * attributes, and converts the groups one at a time through ElectrodeNonStandardHelper. An
 * OriginalPartStaus captured at the start is shared through these steps and restored at the end.
 */
using ValvaNia.ElectrodeBase.OtherElectrodeAttributeToLanrelor;
using ValvaNia.PublicForm;
using ValvaNia.Utils;
using static ValvaNia.Utils.SelectObjtctTools;
using NXOpen;
using NXOpen.UF;
using System;

using System.Collections.Generic;

using System.Diagnostics;
using System.Linq;
using System.Text;


namespace ValvaNia.ElectrodeBase
{
    /// <summary>
    /// 其他类型的电极参数转换成工程模版格式后再处理使用对话框
    /// </summary>
    public class ElectrodeAttributeToOtherDialog : OtherElectrodeAttributeToLanrelorDialog
    {
        public ElectrodeAttributeToOtherDialog()
             : base()
        {
            // The constructor keeps the base dialog unchanged and replaces only its title with the
            // convert-to-other resource string.
            this.DialogTitle = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherTitle;
        }
    }

    /// <summary>
    /// 其他类型的电极参数转换成工程模版格式后再处理
    /// </summary>
    public class ElectrodeAttributeToOther
    {
        /// <summary> 
        /// 其他类型的电极参数转换成工程模版格式后再处理方法
        /// </summary> 
        public static void Main()
        {

            // The part state is captured before any dialog opens, so the finally block can restore
            // it on every path, including cancel and exceptions.
            OriginalPartStaus origPartState = new OriginalPartStaus();
            ElectrodeAttributeToOtherDialog theDialog = new ElectrodeAttributeToOtherDialog();
            // This starts as null so the finally block disposes the target dialog only when it was
            // created.
            OtherElectrodeAttributeTypeDialog targetTypeDialog = null;
            try
            {
                ElectrodeAttributeToOtherData data;
                // Only two targets are offered here, Norlerio and UP attributes, although the enum
                // has other values that CheckProperty handles.
                targetTypeDialog = new OtherElectrodeAttributeTypeDialog
                {
                    AvailableTypes = new GalnoZo.OtherAttributeTypeToLanrelorEnum[]
                    {
                        GalnoZo.OtherAttributeTypeToLanrelorEnum.NorlerioAttribute,
                        GalnoZo.OtherAttributeTypeToLanrelorEnum.UPAttribute
                    },
                    DialogTitle = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherTargetTitle
                };
                // Any response other than OK returns at once. The finally block still closes
                // progress, disposes both dialogs and restores the part state.
                if (targetTypeDialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit) != NXOpen.Selection.Response.Ok)
                {
                    return;
                }

                // When the target dialog yields a custom convert config, that conversion replaces
                // the standard path entirely, and the second dialog is never shown.
                if (targetTypeDialog.SelectedAttributeConvertConfig != null)
                {
                    ElectrodeCustomAttributeConvert.Convert(targetTypeDialog.SelectedAttributeConvertConfig);
                    return;
                }

                // The data object gets the same origPartState that the finally block restores, so
                // state changes made during conversion are undone together.
                data = new ElectrodeAttributeToOtherData
                {
                    OriginalPartState = origPartState,
                    OtherAttributeType = targetTypeDialog.OtherAttributeTypeToLanrelor
                };
                theDialog.Data = data;
                // Conversion runs only when the conversion dialog closes with OK. Bodies selected
                // in it are converted only at that point.
                if (theDialog.Show(NXOpen.BlockStyler.BlockDialog.DialogMode.Edit) == NXOpen.Selection.Response.Ok)
                {
                    data.ToConvert();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. Their message and stack trace are shown in an NX
                // error box.
                NXOpen.UI.GetUI().NXMessageBox.Show("To other electrode", NXMessageBox.DialogType.Error, ex.Message + ex.StackTrace);
            }
            finally
            {
                // Cleanup order is progress window first, then both dialogs, then the part state,
                // which is restored last.
                ProgressManager.Close();
                targetTypeDialog?.Dispose();
                theDialog.Dispose();
                origPartState.ToOrigianlState();
            }
        }
    }

    /// <summary>
    /// 多个零件文件其他类型的电极参数转换成工程模版格式后再处理
    /// </summary>
    public static class ElectrodeAttributeToOtherFileBatch
    {
        /// <summary>
        /// The title is an expression-bodied property, so the resource string is read again on each
        /// use.
        /// </summary>
        private static string BatchTitle => OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchTitle;

        /// <summary>
        /// 选择多个零件文件，按配置的目标电极参数批量转换。
        /// </summary>
        public static void Main()
        {
            try
            {
                // The null-conditional read makes a missing ConfigData.Config and a missing
                // default config look the same. Both show the missing-config error and return.
                GalnoZo.Config.ElectrodeBaseConfig config = GalnoZo.Config.ConfigData.Config?.DefaultElectrodeBaseConfig;
                if (config == null)
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show(
                        BatchTitle,
                        NXMessageBox.DialogType.Error,
                        OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchMissingConfig);
                    return;
                }

                // GetTargetType throws for an unmapped configured value, and the catch below turns
                // that into an error box.
                Run(GetTargetType(config.BatchOtherAttributeTargetType));
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(
                    BatchTitle,
                    NXMessageBox.DialogType.Error,
                    ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps the batch config enum onto the conversion enum. Only NorlerioAttribute and
        /// UPAttribute map; any other configured value throws InvalidOperationException.
        /// </summary>
        private static GalnoZo.OtherAttributeTypeToLanrelorEnum GetTargetType(
            GalnoZo.BatchOtherAttributeTargetTypeEnum configuredType)
        {
            switch (configuredType)
            {
                case GalnoZo.BatchOtherAttributeTargetTypeEnum.NorlerioAttribute:
                    return GalnoZo.OtherAttributeTypeToLanrelorEnum.NorlerioAttribute;
                case GalnoZo.BatchOtherAttributeTargetTypeEnum.UPAttribute:
                    return GalnoZo.OtherAttributeTypeToLanrelorEnum.UPAttribute;
                default:
                    throw new InvalidOperationException(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchInvalidTarget);
            }
        }

        /// <summary>
        /// 逐个激活选定的零件文件并转换，最后列出汇总信息，并还原原始工作部件、关闭新打开的零件。
        /// </summary>
        public static void Run(GalnoZo.OtherAttributeTypeToLanrelorEnum targetType)
        {
            // None means no target was chosen, so the batch stops before any file is opened.
            if (targetType == GalnoZo.OtherAttributeTypeToLanrelorEnum.None)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(
                    BatchTitle,
                    NXMessageBox.DialogType.Error,
                    OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchSelectTarget);
                return;
            }

            // origPartState stays null when there is no display part. The ?. call in the finally
            // block then skips restoring it.
            OriginalPartStaus origPartState = null;
            NXOpen.Part originalWorkPart = null;
            List<string> listingMessages = new List<string>();
            List<NXOpen.Part> selectedParts = null;
            // These are the paths of parts already open before the batch, compared
            // case-insensitively. The finally block never closes them.
            HashSet<string> preOpenedPartPaths = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                originalWorkPart = NXOpen.Session.GetSession().Parts.Work;
                if (NXOpen.Session.GetSession().Parts.Display != null)
                {
                    origPartState = new OriginalPartStaus();
                }

                foreach (NXOpen.Part part in NXOpen.Session.GetSession().Parts)
                {
                    // A part whose FullPath throws is left out silently. If it is also one of the
                    // selected files, the batch treats it as newly opened when closing.
                    try
                    {
                        preOpenedPartPaths.Add(part.FullPath);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Open failures are not thrown. They are added to listingMessages, so they appear
                // in the final listing.
                selectedParts = SelectAndOpenPrtFiles(listingMessages);
                // The batch returns quietly only when nothing was opened and nothing failed.
                // Example: three files that all fail to open give 0 parts and 3 messages, so the
                // loop is skipped and the summary still lists the 3 errors with file count 0.
                if ((selectedParts == null || selectedParts.Count == 0) && listingMessages.Count == 0)
                {
                    return;
                }

                int successCount = 0;
                int failureCount = 0;
                // The progress window starts with the total file count and step 0. Each loop pass
                // then advances it with a 1-based index.
                ProgressManager.SetProgress(
                    BatchTitle,
                    BatchTitle,
                    selectedParts == null ? 0 : selectedParts.Count,
                    0);

                int currentIndex = 0;
                foreach (NXOpen.Part part in selectedParts)
                {
                    currentIndex++;
                    // The progress text shows the part's JournalIdentifier, which the failure
                    // messages below also use.
                    ProgressManager.SetProgress(
                        BatchTitle,
                        part.JournalIdentifier,
                        selectedParts.Count,
                        currentIndex);

                    try
                    {
                        // A part that cannot be made both the display and the work part counts as
                        // a failure, and its conversion is skipped.
                        if (!TryActivatePart(part, out string activationError))
                        {
                            failureCount++;
                            listingMessages.Add(part.JournalIdentifier + " : " + activationError);
                            continue;
                        }

                        // A fresh data object is made per part with WritePrtAttribute set. All of
                        // them share the batch origPartState, which may be null.
                        ElectrodeAttributeToOtherData data = new ElectrodeAttributeToOtherData
                        {
                            OriginalPartState = origPartState,
                            OtherAttributeType = targetType,
                            WritePrtAttribute = true
                        };
                        // ConvertPartFile reports success as a bool. Its message is listed only
                        // when it returns false.
                        if (data.ConvertPartFile(part, out string conversionMessage))
                        {
                            successCount++;
                        }
                        else
                        {
                            failureCount++;
                            listingMessages.Add(part.JournalIdentifier + " : " + conversionMessage);
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception in one part is recorded as a failure, and the loop goes on
                        // to the next file.
                        failureCount++;
                        listingMessages.Add(part.JournalIdentifier + " : " + ex.Message + ex.StackTrace);
                    }
                }

                List<string> summaryMessages = new List<string>();
                summaryMessages.Add(BatchTitle);
                // The target's display name is read by reflection from the enum field through
                // GetItemDispName, not from targetType.ToString().
                summaryMessages.Add(string.Format(
                    OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchTarget,
                    GalnoZo.PubClass.GetItemDispName(typeof(GalnoZo.OtherAttributeTypeToLanrelorEnum)
                        .GetField(targetType.ToString()))));
                summaryMessages.Add(string.Format(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchFileCount, selectedParts.Count));
                summaryMessages.Add(string.Format(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchSucceeded, successCount));
                summaryMessages.Add(string.Format(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchFailed, failureCount));
                // outputMessages is the same list as summaryMessages. When there are errors, a
                // blank line separates them from the summary lines.
                List<string> outputMessages = summaryMessages;
                if (listingMessages.Count > 0)
                {
                    outputMessages.Add(string.Empty);
                    outputMessages.AddRange(listingMessages);
                }
                ValvaNia.Utils.PubTools.ShowListingWindow(outputMessages.ToArray());
            }
            finally
            {
                // Each cleanup step has its own empty catch, so a failure in one step does not
                // stop the later steps from running.
                ProgressManager.Close();
                try
                {
                    // The saved part state is restored before the work part is reset and before
                    // any part is closed.
                    origPartState?.ToOrigianlState();
                }
                catch (Exception)
                {
                }
                try
                {
                    // Work parts are compared by Tag, and the original work part is set again only
                    // when it differs from the current one or no work part remains.
                    NXOpen.Part currentWorkPart = NXOpen.Session.GetSession().Parts.Work;
                    if (originalWorkPart != null
                        && (currentWorkPart == null || currentWorkPart.Tag != originalWorkPart.Tag))
                    {
                        PubTools.SetWorkPart(originalWorkPart);
                    }
                }
                catch (Exception)
                {
                }
                // Only parts this batch opened are closed. Pre-opened paths and the original work
                // part are skipped.
                if (selectedParts != null)
                {
                    foreach (NXOpen.Part part in selectedParts)
                    {
                        try
                        {
                            if (preOpenedPartPaths.Contains(part.FullPath))
                            {
                                continue;
                            }
                            if (originalWorkPart != null && part.Tag == originalWorkPart.Tag)
                            {
                                continue;
                            }
                            // CloseWholeTree.False closes only this part and not its component
                            // tree. CloseModified lets modified parts close as well.
                            part.Close(
                                NXOpen.BasePart.CloseWholeTree.False,
                                NXOpen.BasePart.CloseModified.CloseModified,
                                null);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes the part the display part and then the work part. Each step is confirmed by
        /// comparing Tags with the session afterwards. The first step that fails returns false with
        /// its resource message, and exceptions become a formatted switch-failed message.
        /// </summary>
        private static bool TryActivatePart(NXOpen.Part part, out string error)
        {
            error = string.Empty;
            if (part == null)
            {
                error = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchNullPart;
                return false;
            }

            try
            {
                NXOpen.Session theSession = NXOpen.Session.GetSession();

                // The display part is checked again by Tag even after SetDisPlay succeeds, so a
                // call that reports success without switching still fails here.
                if (!PubTools.SetDisPlay(part))
                {
                    error = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchSetDisplayFailed;
                    return false;
                }
                if (theSession.Parts.Display == null || theSession.Parts.Display.Tag != part.Tag)
                {
                    error = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchDisplayNotSwitched;
                    return false;
                }

                // SetWorkPart is called only when the work part is not already this part, for
                // example when setting the display part did not also change the work part.
                if (theSession.Parts.Work == null || theSession.Parts.Work.Tag != part.Tag)
                {
                    if (!PubTools.SetWorkPart(part))
                    {
                        error = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchSetWorkFailed;
                        return false;
                    }
                }
                // The work part is rechecked whether or not SetWorkPart was called, so every
                // success path ends with this part as the work part.
                if (theSession.Parts.Work == null || theSession.Parts.Work.Tag != part.Tag)
                {
                    error = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchWorkNotSwitched;
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                error = string.Format(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchSwitchFailed, ex.Message + ex.StackTrace);
                return false;
            }
        }

        /// <summary>
        /// Shows a multi-select file dialog. Cancelling returns an empty list with no errors. For
        /// each chosen file, an already loaded part is reused through GetPart, and otherwise the
        /// file is opened. Failures are added to errors, and the file is skipped.
        /// </summary>
        private static List<NXOpen.Part> SelectAndOpenPrtFiles(List<string> errors)
        {
            List<NXOpen.Part> selectedParts = new List<NXOpen.Part>();
            NXOpen.Part workPart = NXOpen.Session.GetSession().Parts.Work;
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Filter = OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchFileFilter;
            dialog.Multiselect = true;
            // The dialog starts in the current part's folder only when there is a work part to
            // take a path from.
            if (workPart != null)
            {
                dialog.InitialDirectory = PubTools.GetPartPath();
            }

            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return selectedParts;
            }

            foreach (string fileName in dialog.FileNames)
            {
                NXOpen.Part part = null;
                try
                {
                    part = PubTools.GetPart(fileName);
                    if (part == null)
                    {
                        NXOpen.PartLoadStatus openStatus = null;
                        try
                        {
                            // Parts.Open runs only when GetPart finds no loaded part for the file
                            // name.
                            part = NXOpen.Session.GetSession().Parts.Open(fileName, out openStatus);
                        }
                        finally
                        {
                            // The load status is disposed in finally, so it is released even when
                            // Open throws.
                            openStatus?.Dispose();
                        }
                    }
                }
                catch (Exception ex)
                {
                    errors.Add(
                        string.Format(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchOpenFailed, fileName)
                        + Environment.NewLine
                        + ex.Message
                        + ex.StackTrace);
                    continue;
                }

                // A null part without an exception is reported with the same open-failed message,
                // but with no exception text.
                if (part == null)
                {
                    errors.Add(string.Format(OtherElectrodeAttributeToLanrelorRes.ConvertToOtherBatchOpenFailed, fileName));
                    continue;
                }
                // Two file names that resolve to the same Part object give one list entry, so that
                // part is converted once.
                if (!selectedParts.Contains(part))
                {
                    selectedParts.Add(part);
                }
            }
            return selectedParts;
        }
    }

    /// <summary>
    /// 其他类型的电极参数转换成工程模版格式后再处理数据
    /// </summary>
    public class OtherElectrodeAttributeToLanrelorData : IElectrodeAttributeConversionData
    {
        public bool Applied { get;  set; } = false;

        /// <summary>
        ///  原始零件设置
        /// </summary>
        public OriginalPartStaus OriginalPartState { get; set; }

        // 标准格式类型
        public GalnoZo.OtherAttributeTypeToLanrelorEnum OtherAttributeTypeToLanrelor { get; set; }



        /// <summary>
        /// 转换完成后关闭电极体所在图层
        /// </summary>
        public bool IsCloseLayerAfterCompletion { get; set; }


        /// <summary>
        /// 当前工作坐标系名称
        /// </summary>
        public string CurWcsName { get; set; } = "WCS";


        /// <summary> 
        /// 已选择的电极体
        /// </summary>
        public List<NXOpen.Tag> AllElectrodeTags { get; set; }


        // 需要转换的电极数据
        public List<OtherElectrodeData> OtherElectrodes { get; set; }

        /// <summary>
        /// 当前工作坐标原点
        /// </summary>
        public NXOpen.Point3d CurWorkPoint3d { get; set; }

        /// <summary>
        /// 当前工作坐标矩阵
        /// </summary>
        public NXOpen.Matrix3x3 CurWorkMM3X3 { get; set; }

        /// <summary>
        /// 当前工作部件
        /// </summary>
        public NXOpen.Part WorkPart { get; set; }

        // 当前工作坐标系
        public NXOpen.CartesianCoordinateSystem CurCoordinate { get; set; }

        /// <summary>
        /// The UF session is used for tag-to-object lookups and for deleting duplicate bodies.
        /// </summary>
        private NXOpen.UF.UFSession ufs = NXOpen.UF.UFSession.GetUFSession();

        public AnalysisSteelElectrodeDataInitrial AnalysisElectrodeDataInitrial { get; set; }

        private int workLayer { get; set; }

        /// <summary>
        /// The constructor reads Parts.Work directly, so it needs a work part. The WCS origin,
        /// orientation and coordinate system captured here are copied into each new electrode
        /// group.
        /// </summary>
        public OtherElectrodeAttributeToLanrelorData()
        {
            this.AllElectrodeTags = new List<Tag>();
            this.OtherElectrodes = new List<OtherElectrodeData>();
            this.WorkPart = NXOpen.Session.GetSession().Parts.Work;
            this.CurWorkPoint3d = this.WorkPart.WCS.CoordinateSystem.Origin;
            this.CurWorkMM3X3 = this.WorkPart.WCS.CoordinateSystem.Orientation.Element;

            this.CurCoordinate = this.WorkPart.WCS.CoordinateSystem;
            this.AnalysisElectrodeDataInitrial = new AnalysisSteelElectrodeDataInitrial();
            this.workLayer = this.WorkPart.Layers.WorkLayer;
        }


        /// <summary>
        /// 新增电极体
        /// 单个或多个选择
        /// </summary>
        public void AddSelectBody()
        {
            // Selection is limited to bodies, and FilterProc rejects bodies already marked as
            // electrodes.
            SelectNxObjectClass slectObjectClass = new SelectNxObjectClass(FilterProc, SelectTypeEnum.Body);

            Tag[] selectedEleTags = new Tag[0];
            selectedEleTags = slectObjectClass.SelectNxObjects(ToolsRes.Please_select_electrodes, ToolsRes.Please_select_electrodes, true);
            // A cancelled or empty selection leaves the lists unchanged.
            if (selectedEleTags == null || selectedEleTags.Length == 0)
            {
                return;
            }
            foreach (var bodyTag in selectedEleTags)
            {
                // Tags already recorded, including same-name bodies added by
                // CreateNewOtherElectrodeData, are skipped. Example: picking A1 and A2, both named
                // "A" on layer 10, makes one group {A1, A2} from A1, and A2 is skipped because its
                // tag was added with that group.
                if (this.AllElectrodeTags.Contains(bodyTag))
                {
                    continue;
                }
                this.AllElectrodeTags.Add(bodyTag);

                // The tagged object is cast with as, so a non-body gives null here.
                var body = ufs.GetObjectManager().GetTaggedObject(bodyTag) as Body;
                CreateNewOtherElectrodeData(body);
            }
        }

        /// <summary>
        /// 删除单行数据
        /// </summary>
        public void RemoveElectrode(OtherElectrodeData electrode)
        {
            // When the group is not in the list, nothing else changes. Otherwise, every body tag
            // of the group is freed so those bodies can be selected again.
            if (!this.OtherElectrodes.Remove(electrode))
            {
                return;
            }
            foreach (NXOpen.Body body in electrode.ElectrodeBodys)
            {
                this.AllElectrodeTags.Remove(body.Tag);
            }
        }

        /// <summary>
        /// 选择过滤：只接受尚未标记为电极类型的体
        /// </summary>
        private int FilterProc(Tag _object, int[] type, IntPtr user_data, IntPtr select_)
        {
            // Non-body objects are rejected. Bodies are accepted unless their Object_Type
            // attribute equals one of the four electrode markers below, and a body with no such
            // attribute is accepted.
            TaggedObject candidate = ufs.GetObjectManager().GetTaggedObject(_object);
            if (candidate is Body)
            {
                Body body = (Body)candidate;

                object objectTypeValue = PropertyTool.GetAttribute(body, "Object_Type");//体节点属性
                if (objectTypeValue != null)
                {
                    string objectType = objectTypeValue.ToString();
                    if (objectType == "GeneralElectrode" ||
                        objectType == "AlienElectrode" ||
                        objectType == "MultiBodiesElectrode" ||
                        objectType == "RoughAndFineElectrode"
                        )
                    {
                        return UFConstants.UF_UI_SEL_REJECT;
                    }
                }
                return UFConstants.UF_UI_SEL_ACCEPT;
            }
            return UFConstants.UF_UI_SEL_REJECT;
        }


        /// <summary>
        /// Builds one group from a picked body and every body with the same name on the same layer.
        /// It copies the captured WCS data into the group, checks the group's attributes, and adds
        /// it to OtherElectrodes.
        /// </summary>
        private void CreateNewOtherElectrodeData(Body body1)
        {
            OtherElectrodeData otherEle = new OtherElectrodeData()
            {
                BodyLayer = body1.Layer,
                BodyName = body1.Name,
                WcsName = string.IsNullOrEmpty(CurCoordinate.Name) ? this.CurWcsName : CurCoordinate.Name,
                WorkPoint3d = CurCoordinate.Origin,
                WorkMM3X3 = CurCoordinate.Orientation.Element,
                WorkCoordinate= CurCoordinate,
            };
            // InitWcsName replaces the WcsName set just above with a name built from the
            // orientation matrix.
            otherEle.InitWcsName(); 
            otherEle.ElectrodeBodys.Add(body1);
            // 找到同一图层上所有相同名称的体
            NXObject[] allBodys = WorkPart.Layers.GetAllObjectsOnLayer(body1.Layer).ToArray();
            foreach (var item in allBodys)
            {
                // The picked body is excluded by reference because it was added to the group
                // already. Objects that are not bodies are skipped.
                if (!(item is Body)|| item== body1)
                {
                    continue;
                }
                Body sameNameBody = (Body)item;
                // The name comparison is exact and ordinal. If the picked body has an empty name,
                // every other unnamed body on that layer joins the group.
                if (sameNameBody.Name != body1.Name) { continue; }
                otherEle.ElectrodeBodys.Add(sameNameBody);
                // Only sibling tags are added here. The caller has already recorded the picked
                // body's own tag.
                AllElectrodeTags.Add(item.Tag);
            }
            // A group that fails the attribute check stays in the list but is flagged, and
            // ToConvert skips flagged groups. Information names the target type by its display
            // name.
            if (!this.CheckProperty(otherEle))
            {
                otherEle.NonExistAttribute = true;
                Type type = typeof(GalnoZo.OtherAttributeTypeToLanrelorEnum);
                otherEle.Information = GalnoZo.PubClass.GetItemDispName(type.GetField(this.OtherAttributeTypeToLanrelor.ToString())) + "--" +
                    OtherElectrodeAttributeToLanrelorRes.There_is_no_attribute_information;
            }
            // The note is appended to any earlier Information. When Information was empty, the
            // result starts with a space.
            if (otherEle.ElectrodeBodys.Count > 1)
            {
                 otherEle.Information = otherEle.Information + " " + OtherElectrodeAttributeToLanrelorRes.MultipleElectrodesKeepOne;
            }
            OtherElectrodes.Add(otherEle);
        }

        /// <summary>
        ///  检查电极体是否具有所选类型的属性
        /// </summary>
        /// <param name="otherElectrode">检查的体</param>
        /// <returns></returns>
        private bool CheckProperty(OtherElectrodeData otherElectrode)
        {
            // Every body in the group must pass the check for the chosen target type. The first
            // body that fails returns false. Types not listed in the switch always fail.
            foreach (NXOpen.Body btag in otherElectrode.ElectrodeBodys)
            {
                switch (this.OtherAttributeTypeToLanrelor)
                {
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.QuickCam:
                        object attribute = PropertyTool.GetAttribute(btag, "ATTR_NAME_MARK");
                        // QuickCam fails only when the mark is not "ELECTRODE" and ELE_BLANK_SIZE
                        // is also missing. Either one alone is enough to pass.
                        if (attribute as string != "ELECTRODE" && !PropertyTool.CheckPropertyExist(btag, "ELE_BLANK_SIZE"))
                        {
                            return false;
                        }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.NxTool:
                        if (!PropertyTool.CheckPropertyExist(btag, "IsElectrode"))
                        {
                            return false;
                        }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.UPAttribute:
                        if (!PropertyTool.CheckPropertyExist(btag, "UP_PART_MOLD_BADY_TYPE"))
                        {
                            return false;
                        }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.XCAttribute:
                        if (!PropertyTool.CheckPropertyExist(btag, "电极名字"))
                        {
                            return false;
                        }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.JUAttribute:
                        if (!PropertyTool.CheckPropertyExist(btag, "ELEC_MAT_NAME"))
                        {
                            return false;
                        }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.EvdatroAttribute:
                        if (!PropertyTool.CheckPropertyExist(btag, "IsEleTopAss"))
                        {
                            return false;
                        }
                        break;
                    case GalnoZo.OtherAttributeTypeToLanrelorEnum.NorlerioAttribute:
                        if (!PropertyTool.IsNxNorlerioAttribute(btag))
                        {
                            return false;
                        }
                        break;
                    default: return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 转换总方法
        /// </summary>
        /// <returns></returns>
        public bool ToConvert()
        {
            // 耗时
            Stopwatch watch1 = Stopwatch.StartNew();
            // The progress window opens with 0 of 0, and the totals are set once the pending
            // groups are counted.
            ProgressManager.SetProgress(OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor, OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor, 0, 0);
            bool allSucceeded = true;

            List<OtherElectrodeData> otherElectrodes = new List<OtherElectrodeData>();
            foreach (var otherElectrode in this.OtherElectrodes)
            {
                // Groups already converted or flagged as lacking attributes are left out, so
                // running it again only handles the rest.
                if (otherElectrode.Converted || otherElectrode.NonExistAttribute)
                {
                    continue;
                }
                otherElectrodes.Add(otherElectrode);
            }
            int total = otherElectrodes.Count;
            // Steps are 1-based, so the last group shows total of total.
            int currentStep = 1;
            foreach (var otherElectrode in otherElectrodes)
            {
                ProgressManager.SetProgress(OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor, otherElectrode.BodyName, total, currentStep);
                // A failed group clears allSucceeded but does not stop the remaining groups.
                if (!this.otherToLanrelor(otherElectrode))
                {
                    allSucceeded = false;
                }
                ++currentStep;
            }
            watch1.Stop();
            PubTools.WriteNXLog(OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor + string.Format("To Convert time is {0} milliseconds;", watch1.ElapsedMilliseconds));
            // The listing appears only when at least one group was attempted. NUM counts attempted
            // groups, not successful ones.
            if (total > 0)
            {
                List<string> strList = new List<string>();
                strList.Add(OtherElectrodeAttributeToLanrelorRes.Other_Electrode_Attribute_To_Lanrelor);
                strList.Add("NUM:" + total.ToString());
                // Integer division gives whole seconds. Example: 2500 ms is shown as 2.
                strList.Add(string.Format(ToolsRes.Total_time_seconds, watch1.ElapsedMilliseconds / 1000L));
                PubTools.ShowListingWindow(strList.ToArray());
            }
            ValvaNia.PublicForm.ProgressManager.Close();
            return allSucceeded;
        }
         
        /// <summary>
        /// 转换单个电极数据
        /// </summary>
        /// <param name="otherElectrode"></param>
        /// <returns></returns>
        private bool otherToLanrelor(OtherElectrodeData otherElectrode)
        {
            // The WCS is set to the orientation captured when the group was created, before any of
            // its bodies is converted.
            this.WorkPart.WCS.SetOriginAndMatrix(otherElectrode.WorkPoint3d, otherElectrode.WorkMM3X3);
            // Bodies are converted while each reports its own coordinate system. When the first
            // body reports none, the loop stops after it, and otherCompleted treats the other
            // bodies as duplicates.
            foreach (NXOpen.Body body1 in otherElectrode.ElectrodeBodys)
            {
                // A failed body returns at once without otherCompleted, so the group stays
                // unconverted and can be retried.
                if (!otherToInitData(otherElectrode, body1))
                {
                    return false;
                }
                if (!otherElectrode.IsOtherExistWcs)
                {
                    break;
                }
            }
            otherCompleted(otherElectrode);
            return true;
        }

        /// <summary>
        ///  检查和初始化过程
        /// </summary>
        /// <param name="otherElectrode"></param>
        /// <param name="electrodeBody"></param>
        /// <returns></returns>
        private bool otherToInitData(OtherElectrodeData otherElectrode, NXOpen.Body electrodeBody)
        {
            // The WCS is reset before each body, so every body starts from the group's captured
            // orientation whatever earlier steps changed.
            this.WorkPart.WCS.SetOriginAndMatrix(otherElectrode.WorkPoint3d, otherElectrode.WorkMM3X3);

            CreateElectrodeBaseData eleData;
            // A null result fails the body without changing the group's Information.
            eleData= this.AnalysisElectrodeDataInitrial.GetOtherInitData(electrodeBody);
            if (eleData == null)
            {
                return false;
            }

            //other类型是否存在坐标系
            otherElectrode.IsOtherExistWcs = eleData.IsOtherExistWcs;


            // The shared part state is handed to the conversion data and restored in the finally
            // block after every body, whether it succeeds or fails.
            eleData.OriginalPartState = this.OriginalPartState;
            ElectrodeNonStandardData data = new ElectrodeNonStandardData();
            data.OtherAttributeTypeToLanrelor = this.OtherAttributeTypeToLanrelor;
            data.EleData = eleData;
            data.Initrial();

            ElectrodeNonStandardHelper nonStandard = new ElectrodeNonStandardHelper(data);
            try
            {
                // When the check fails, its error text becomes the group's Information, and the
                // helper's tags are cleared before returning false.
                if (!data.CheckDataOtherElectorde())
                {
                    otherElectrode.Information = data.EleData.ErrorInformation;
                    nonStandard.ClearAllTags();
                    return false;
                }
                nonStandard.DrawingMain();
            }
            catch (Exception ex)
            {
                // Exceptions are reported in the listing window and make this body fail. They are
                // not rethrown.
                PubTools.ShowListingWindow("otherToLanrelor " + ex.Message + ex.StackTrace);
                return false;
            }
            finally
            {
                data.EleData.OriginalPartState.ToOrigianlState();
            }
            return true;
        }

        /// <summary>
        /// 转换完成后更新状态并处理同名重复体
        /// </summary>
        /// <param name="otherElectrode"></param>
        private void otherCompleted(OtherElectrodeData otherElectrode)
        {
            otherElectrode.Information = ToolsRes.Completed;
            otherElectrode.Converted = true;

            // The layer is moved from the open set to the close set of the saved state, so
            // restoring that state hides the converted body's layer.
            if (IsCloseLayerAfterCompletion)
            {
                OriginalPartState.CloseLayers.Add(otherElectrode.BodyLayer);
                this.OriginalPartState.OpenLayers.Remove(otherElectrode.BodyLayer);
            }
            // Groups whose bodies carry their own coordinate systems keep all their bodies.
            if (otherElectrode.IsOtherExistWcs)
            {
                return;
            }
            List<NXOpen.Body> bodyDatas = new List<NXOpen.Body>();
            // All bodies except the first are collected into a separate list first, because
            // removing them while enumerating ElectrodeBodys would invalidate the enumerator.
            foreach (NXOpen.Body item in otherElectrode.ElectrodeBodys)
            {
                if (otherElectrode.ElectrodeBodys[0] == item)
                {
                    continue;
                }
                bodyDatas.Add(item);
            }
            foreach (var data in bodyDatas)
            {
                otherElectrode.ElectrodeBodys.Remove(data);
                AllElectrodeTags.Remove(data.Tag);
                // The config decides whether each extra body is deleted or only recolored. Either
                // way, it leaves the group and AllElectrodeTags.
                if (GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.IsDeleteduplicatebodiesofotherexternalelectrodes)
                {
                    ufs.Obj.DeleteObject(data.Tag);
                }
                else
                {
                    SolidColorTool.SetObjColor(data, 186, 0);
                }
            }
            // The notice about kept duplicate bodies appears once per group, and only when
            // duplicates were recolored instead of deleted.
            if (!GalnoZo.Config.ConfigData.Config.DefaultElectrodeBaseConfig.IsDeleteduplicatebodiesofotherexternalelectrodes)
            {
                if (bodyDatas.Count > 0)
                {
                    PubTools.ShowListingWindow(otherElectrode.BodyName + OtherElectrodeAttributeToLanrelorRes.DuplicateBodyNoDirectionChangedRed);
                }
            }
        }
    }

    /// <summary>
    /// 待转换的其他类型电极数据
    /// </summary>
    public class OtherElectrodeData
    {
        /// <summary>
        /// 电极体名
        /// </summary>
        public string BodyName { get; set; }


        /// <summary>
        /// 电极体图层
        /// </summary>
        public int BodyLayer { get; set; }


        /// <summary>
        /// 坐标系名称
        /// </summary>
        public string WcsName { get; set; }

        // 当前电极体的工作坐标原点
        public Point3d WorkPoint3d { get; set; }

        // 当前电极体的工作坐标矩阵
        public Matrix3x3 WorkMM3X3 { get; set; }

        // 当前电极体的工作坐标系
        public NXOpen.CartesianCoordinateSystem WorkCoordinate { get; set; }

        /// <summary>
        /// 体
        /// @remarks 同一图层上名称相同的电极体
        /// </summary>
        public List<NXOpen.Body> ElectrodeBodys { get; set; }

        /// <summary>
        /// 属性信息不存在属性
        /// </summary>
        public bool NonExistAttribute { get; set; } = false;

        /// <summary>
        /// 是否已转换完成
        /// </summary>
        public bool Converted { get; set; } = false;


        /// <summary>
        /// 已写已转换完成的零件文件
        /// </summary>
        public bool PrtWritten { get; set; } = false;

        /// <summary>
        /// other类型是否存在坐标系
        /// </summary>
        public bool IsOtherExistWcs { get; set; } = false;

        /// <summary>
        /// 反馈信息
        /// </summary>
        public string Information { get; set; } = string.Empty;

        /// <summary>
        /// The body list starts empty so callers can add to it without a null check.
        /// </summary>
        public OtherElectrodeData()
        {
            this.ElectrodeBodys = new List<NXOpen.Body>();
        }
        /// <summary>
        /// Builds the name "WCS" followed by the nine matrix entries in order Xx through Zz. Each
        /// entry is rounded to 7 decimals, formatted with the current culture, and joined by
        /// commas. Example: an identity orientation gives "WCS1,0,0,0,1,0,0,0,1".
        /// </summary>
        public void InitWcsName()
        {
            var matrix = WorkMM3X3;
            List<string> matrixEntries = new List<string>();
            matrixEntries.Add(Math.Round(matrix.Xx, 7).ToString());//1
            matrixEntries.Add(Math.Round(matrix.Xy, 7).ToString());//2
            matrixEntries.Add(Math.Round(matrix.Xz, 7).ToString());//3
            matrixEntries.Add(Math.Round(matrix.Yx, 7).ToString());//4
            matrixEntries.Add(Math.Round(matrix.Yy, 7).ToString());//5
            matrixEntries.Add(Math.Round(matrix.Yz, 7).ToString());//6
            matrixEntries.Add(Math.Round(matrix.Zx, 7).ToString());//7
            matrixEntries.Add(Math.Round(matrix.Zy, 7).ToString());//8
            matrixEntries.Add(Math.Round(matrix.Zz, 7).ToString());//9
            this.WcsName = "WCS" + string.Join(",", matrixEntries);
        }
    }
}
