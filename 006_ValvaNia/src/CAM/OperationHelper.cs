/*
 * Finds CAM operations in the NX work part and reads or changes them, and carries the
 * per-operation data of a machining scheme. OperationHelper looks up operations by name, collects
 * mill operations from group trees, picks icon names and creates the type-specific
 * MillOperationBuilder used to edit cutting parameters. SyncScanningHeight ties these together: it
 * finds the scheme's TOP_ROUGH item, resolves its operation by name, opens a builder, and either
 * writes the user's height into the blank distance or shows the stored one. OperationItemData
 * copies a scheme item or operation application and fills feeds, speeds, depth and stepover from
 * the matching cutting parameter of a named tool library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.CAM;
using static NXOpen.Layer;
using NXOpen.UF;
using NXOpen.Utilities;
using GalnoZo.CAM;

namespace ValvaNia.CAM
{
    public class OperationHelper
    {
        /// <summary>An operation of the work part's CAM setup by name, or null.</summary>
        public static Operation FindOperation(string operationName)
        {
            if (string.IsNullOrEmpty(operationName)) return null;
            // Any exception in the lookup, including a null work part or CAM setup along the
            // chain, gives null, as does an object of a type other than Operation.
            try { return Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(operationName) as Operation; }
            catch (Exception) { return null; }
        }

        /// <summary>The first TOP_ROUGH operation of a scheme (its name starts with the template name).</summary>
        public static OperationItemData FindTopRoughOperation(IEnumerable<OperationItemData> scheme)
        {
            // The prefix test ignores case, so "top_rough_2" matches; a null scheme or null items
            // and names are skipped, and with no match the result is null.
            return scheme?.FirstOrDefault(i => i?.OperationName != null
                && i.OperationName.StartsWith("TOP_ROUGH", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Keeps the scanning height and the top rough operation's blank distance the same: a
        /// height the user set (or read from the part) is written to the operation; otherwise the
        /// operation's blank distance is shown.
        /// </summary>
        public static void SyncScanningHeight(IEnumerable<OperationItemData> scheme, NXOpen.BlockStyler.DoubleBlock scanningHeight, bool userSet, double? userValue)
        {
            OperationItemData topRough = FindTopRoughOperation(scheme);
            if (topRough == null || scanningHeight == null) return;
            Operation operation = FindOperation(topRough.OperationName);
            if (operation == null) return;
            try
            {
                // A non-mill operation becomes null here, GetOperationBuilder then returns null
                // and the method exits without touching the block.
                MillOperationBuilder builder = GetOperationBuilder(operation as MillOperation);
                if (builder == null) return;
                // A user flag without a value falls through to reading the operation, so the block
                // is never left out of step with it.
                if (userSet && userValue.HasValue)
                {
                    builder.CutParameters.BlankDistance.Value = userValue.Value;
                    // The value is committed to the operation before the block shows it; if Commit
                    // throws, the catch below leaves the block at its old value. Example:
                    // userValue 5 sets the blank distance to 5, commits, then the block shows 5.
                    builder.Commit();
                    scanningHeight.Value = userValue.Value;
                }
                else
                {
                    scanningHeight.Value = builder.CutParameters.BlankDistance.Value;
                }
                // The builder is created per call, so it is released here after either branch.
                builder.Destroy();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Walks a group tree depth first and appends every MillOperation to the caller's list.
        /// Members of a subgroup are added at the point the subgroup appears, and Contains keeps an
        /// operation already in the list from being added twice, so the same list can be passed
        /// across several calls.
        /// </summary>
        public static void LoadOperation(NCGroup group, List<MillOperation> operations)
        {
            UFSession theUFSession = UFSession.GetUFSession();

            foreach (CAMObject camObject in group.GetMembers())
            {
                if (camObject is NCGroup)
                {
                    NCGroup subGroup = (NCGroup)camObject;
                    LoadOperation(subGroup, operations);

                }

                if (camObject is MillOperation)
                {
                    MillOperation operation = (MillOperation)camObject;
                    if (!operations.Contains(operation))
                    {
                        operations.Add(operation);
                    }
                }
            }
        }

        /// <summary>
        /// The first matching type wins; FaceMilling and VolumeBased25DMillingOperation share one
        /// icon. Any other type falls back to "Mt_" plus its runtime class name, so a class named X
        /// gives "Mt_X".
        /// </summary>
        public static string GetOperationIconName(MillOperation operation)
        {
            if (operation is FaceMilling || operation is VolumeBased25DMillingOperation)
            {
                return "face_milling";
            }
            if (operation is PlanarMilling)
            {
                return "mill_planar";
            }
            else if (operation is CavityMilling)
            {
                return "cavity_mill";
            }
            else if (operation is SurfaceContour)
            {
                return "fixed_contour";
            }
            else if (operation is ZLevelMilling)
            {
                return "zlevel_profile";
            }
            else
            {
                return $"Mt_{operation.GetType().Name}";
            }
        }

        public static string GetOperationIconName(string operationName)
        {
            // Only adds the prefix, so "CAVITY" gives "Mt_CAVITY"; the name is not checked.
            return $"Mt_{operationName}";
        }

        /// <summary>
        /// Creates the builder that matches the operation's runtime type; other types and a null
        /// operation give null. Callers such as SyncScanningHeight destroy the returned builder
        /// after use.
        /// </summary>
        public static MillOperationBuilder GetOperationBuilder(MillOperation operation)
        {
            Session theSession = Session.GetSession();
            Part workPart = theSession.Parts.Work;
            if (operation is PlanarMilling)
            {
                return workPart.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation);
            }
            else if (operation is CavityMilling)
            {
                return workPart.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation);
            }
            else if (operation is FaceMilling)
            {
                return workPart.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation);
            }
            else if (operation is SurfaceContour)
            {
                return workPart.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation);
            }
            else if (operation is ZLevelMilling)
            {
                return workPart.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
            }
            else
            {
                return null;
            }
        }

        public static void DeleteOperation(MillOperation operation)
        {
            Session theSession = Session.GetSession();
            TaggedObject[] objects = new TaggedObject[1];
            objects[0] = operation;
            // The object is only queued here; the deletion happens during DoUpdate below.
            int deleteListErrorCount = theSession.UpdateManager.AddObjectsToDeleteList(objects);

            Session.UndoMarkId markId;
            markId = default(Session.UndoMarkId);

            // A default undo mark is passed, so no new undo mark is created for this update.
            int updateErrorCount = theSession.UpdateManager.DoUpdate(markId);
        }

    }
    /// <summary>
    /// Scheme item extended with the values an operation is generated from: tool cutting data,
    /// stepover and feeds, plus a generate flag and the NX tag of the created operation.
    /// </summary>
    public class OperationItemData : ManufacturingSchemeItem
    {
        public const int GenerateEnabled = 2;
        public const int GenerateDisabled = 1;

        /// <summary>
        /// New items default to GenerateEnabled (2); GenerateDisabled is 1.
        /// </summary>
        public int Generate { get; set; } = GenerateEnabled;

        /// <summary>
        /// Excluded from XML serialization, so an item read back from XML starts with Tag.Null
        /// until a tag is assigned.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        internal Tag OperationTag { get { return operationTag; } set { operationTag = value; } }

        public double DepthPerCut { get; set; }
        public double SpindleSpeed { get; set; }
        public double FeedRate { get; set; }

        public StepoverTypeEnum StepoverType { get; set; }

        public double Stepover { get; set; }

        public Boolean RetryRequired { get; set; }

        public double EngageFeed { get; set; }
        public FeedUnitTypeEnum EngageUnitType { get; set; }

        public double TransferFeed { get; set; }
        public FeedUnitTypeEnum TransferUnitType { get; set; }

        [NonSerialized]
        private Tag operationTag = Tag.Null;

        public OperationItemData()
        {
            DepthPerCut = 0;
            SpindleSpeed = 0;
            FeedRate = 0;
        }

        public OperationItemData(ManufacturingSchemeItem item, string toolLibrary)
        {
            // CloneManuItem returns on null by itself, so calling it before the null check is
            // harmless.
            CloneManuItem(item);
            if (item is null) return;
            try
            {
                // Each lookup below ignores case and skips null entries: library by name, tool by
                // the item's DefaultTool, then cutting parameter by the item's Cutting. Any miss
                // leaves the numeric fields at their defaults of zero.
                var library = CamConfigData.Config.ToolLibrarys?.FirstOrDefault(t => t != null && string.Equals(t.Name, toolLibrary, StringComparison.OrdinalIgnoreCase));
                if (library != null && !string.IsNullOrWhiteSpace(item.DefaultTool))
                {
                    var tool = library.Tools?.FirstOrDefault(t => t != null && string.Equals(t.ToolName, item.DefaultTool, StringComparison.OrdinalIgnoreCase));
                    if (tool != null)
                    {
                        var parameter = tool.CuttingParameters?.FirstOrDefault(t => t != null && string.Equals(t.Name, item.Cutting, StringComparison.OrdinalIgnoreCase));
                        if (parameter == null)
                        {
                            return;
                        }
                        StepoverType = GalnoZo.Utils.CloneTool.ToClone(parameter.StepoverType);
                        Stepover = GetStepoverValue(parameter);
                        DepthPerCut = GalnoZo.Utils.CloneTool.ToClone(parameter.Depth);
                        SpindleSpeed = GalnoZo.Utils.CloneTool.ToClone(parameter.Speed);
                        FeedRate = GalnoZo.Utils.CloneTool.ToClone(parameter.Feed);
                        EngageFeed = GalnoZo.Utils.CloneTool.ToClone(parameter.EngageFeed);
                        EngageUnitType = GalnoZo.Utils.CloneTool.ToClone(parameter.EngageUnitType);
                        TransferFeed = GalnoZo.Utils.CloneTool.ToClone(parameter.TransferFeed);
                        TransferUnitType = GalnoZo.Utils.CloneTool.ToClone(parameter.TransferUnitType);
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures while reading the tool library are shown in an NX error box with the
                // message and stack trace instead of failing construction.
                NXOpen.UI.GetUI().NXMessageBox.Show(ToolLibraryRes.ToolLibrarySettingError, NXMessageBox.DialogType.Error, "OperationItemData" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Same lookup as the scheme-item constructor, but without a try/catch or a blank-tool
        /// check, so exceptions reach the caller.
        /// </summary>
        public OperationItemData(OperationApplication item, string toolLibrary)
        {
            CloneOperItem(item);
            var library = CamConfigData.Config.ToolLibrarys?.FirstOrDefault(t => t != null && string.Equals(t.Name, toolLibrary, StringComparison.OrdinalIgnoreCase));
            var tool = library?.Tools?.FirstOrDefault(t => t != null && string.Equals(t.ToolName, item.DefaultTool, StringComparison.OrdinalIgnoreCase));
            if (tool != null)
            {
                var parameter = tool.CuttingParameters?.FirstOrDefault(t => t != null && string.Equals(t.Name, item.Cutting, StringComparison.OrdinalIgnoreCase));
                if (parameter == null)
                {
                    return;
                }
                StepoverType = GalnoZo.Utils.CloneTool.ToClone(parameter.StepoverType);
                Stepover = GetStepoverValue(parameter);
                DepthPerCut = GalnoZo.Utils.CloneTool.ToClone(parameter.Depth);
                SpindleSpeed = GalnoZo.Utils.CloneTool.ToClone(parameter.Speed);
                FeedRate = GalnoZo.Utils.CloneTool.ToClone(parameter.Feed);
                EngageFeed = GalnoZo.Utils.CloneTool.ToClone(parameter.EngageFeed);
                EngageUnitType = GalnoZo.Utils.CloneTool.ToClone(parameter.EngageUnitType);
                TransferFeed = GalnoZo.Utils.CloneTool.ToClone(parameter.TransferFeed);
                TransferUnitType = GalnoZo.Utils.CloneTool.ToClone(parameter.TransferUnitType);
            }
        }

        public void CloneManuItem(ManufacturingSchemeItem item)
        {
            if (item == null) return;

            Name = GalnoZo.Utils.CloneTool.ToClone(item.Name);
            MachiningMethod = GalnoZo.Utils.CloneTool.ToClone(item.MachiningMethod);
            PartSideStock = GalnoZo.Utils.CloneTool.ToClone(item.PartSideStock);
            PartFloorStock = GalnoZo.Utils.CloneTool.ToClone(item.PartFloorStock);
            Tolerance = GalnoZo.Utils.CloneTool.ToClone(item.Tolerance);
            DefaultTool = GalnoZo.Utils.CloneTool.ToClone(item.DefaultTool);

            OperationTemplate = GalnoZo.Utils.CloneTool.ToClone(item.OperationTemplate);
            OperationName = GalnoZo.Utils.CloneTool.ToClone(item.OperationName);
            OperationTypeName = GalnoZo.Utils.CloneTool.ToClone(item.OperationTypeName);

            OperationStep = GalnoZo.Utils.CloneTool.ToClone(item.OperationStep);
            // OperationStepIndex is copied along with StepIndex here.
            OperationStepIndex = GalnoZo.Utils.CloneTool.ToClone(item.OperationStepIndex); //嵌套组工序索引
            StepIndex = GalnoZo.Utils.CloneTool.ToClone(item.StepIndex);

            SelectionStrategy = GalnoZo.Utils.CloneTool.ToClone(item.SelectionStrategy);

            this.ReferenceTool = GalnoZo.Utils.CloneTool.ToClone(item.ReferenceTool);
            this.isSetReferenceTool = GalnoZo.Utils.CloneTool.ToClone(item.isSetReferenceTool);
            Cutting = GalnoZo.Utils.CloneTool.ToClone(item.Cutting);
        }

        /// <summary>
        /// A null parameter gives 0. ToolFlat values are multiplied by 100, so a MaximumValue of
        /// 0.02 becomes 2; other stepover types pass through unchanged.
        /// </summary>
        internal static double GetStepoverValue(ToolCuttingParameter parameter)
        {
            if (parameter is null)
            {
                return 0;
            }

            var value = GalnoZo.Utils.CloneTool.ToClone(parameter.MaximumValue);
            return parameter.StepoverType == StepoverTypeEnum.ToolFlat ? value * 100 : value;
        }

        /// <summary>
        /// Copies the same fields as CloneManuItem except StepIndex, which keeps its default value.
        /// </summary>
        public void CloneOperItem(OperationApplication item)
        {
            if (item == null) return;
            Name = GalnoZo.Utils.CloneTool.ToClone(item.Name);
            MachiningMethod = GalnoZo.Utils.CloneTool.ToClone(item.MachiningMethod);
            PartSideStock = GalnoZo.Utils.CloneTool.ToClone(item.PartSideStock);
            PartFloorStock = GalnoZo.Utils.CloneTool.ToClone(item.PartFloorStock);
            Tolerance = GalnoZo.Utils.CloneTool.ToClone(item.Tolerance);
            DefaultTool = GalnoZo.Utils.CloneTool.ToClone(item.DefaultTool);

            OperationTemplate = GalnoZo.Utils.CloneTool.ToClone(item.OperationTemplate);
            OperationName = GalnoZo.Utils.CloneTool.ToClone(item.OperationName);
            OperationTypeName = GalnoZo.Utils.CloneTool.ToClone(item.OperationTypeName);

            OperationStep = GalnoZo.Utils.CloneTool.ToClone(item.OperationStep);
            OperationStepIndex = GalnoZo.Utils.CloneTool.ToClone(item.OperationStepIndex); //嵌套组工序索引

            SelectionStrategy = GalnoZo.Utils.CloneTool.ToClone(item.SelectionStrategy);

            ReferenceTool = GalnoZo.Utils.CloneTool.ToClone(item.ReferenceTool);
            isSetReferenceTool = GalnoZo.Utils.CloneTool.ToClone(item.isSetReferenceTool);
            Cutting = GalnoZo.Utils.CloneTool.ToClone(item.Cutting);
        }

        /// <summary>
        /// Builds one item per scheme item in scheme order, each filled from the given tool
        /// library; a null scheme throws.
        /// </summary>
        public static List<OperationItemData> Init(ManufacturingScheme scheme, string toolLibrary)
        {
            List<OperationItemData> operations = new List<OperationItemData>();
            foreach (var it in scheme.ManufacturingSchemeItems)
            {
                OperationItemData item = new OperationItemData(it, toolLibrary);
                operations.Add(item);
            }
            return operations;
        }
    }
}
