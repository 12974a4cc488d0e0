/*
 * Builds OperationApplication records for mill operations taken from a CAM template part and keeps
 * them paired with those operations. In edit mode, LoadOperations opens the template as the
 * display part and collects its operations. It pairs each operation with a saved config record by
 * name, which keeps the user-set fields, then refreshes stock, tolerance and tools from the
 * operation itself. Outside edit mode, it only clones the saved config list. LoadOperationsFromNX
 * reconciles the records with the template's subtypes by operation name and stores the result back
 * into the config. Save and Colse act on the part opened by LoadOperations.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.CAM;
using GalnoZo.Utils;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ValvaNia.CAM
{
    public class OperationApplicationData
    {
        /// <summary>
        /// Set only in edit-mode LoadOperations. Until then it is null, and records created through
        /// the public AddOperationApplication carry a null template.
        /// </summary>
        private string TemplateName;

        public List<OperationApplication> SelectOperationApplications { get; set; }

        private Part WorkPart;
        private Part curPart;
        public List<OperationApplication> DataItems { get; set; }
        public List<MillOperation> Operations { get; set; }

        /// <summary>
        /// Maps each record instance to the NX operation it was built from. It is filled in step
        /// with DataItems by LoadOperations and AddOperationApplication.
        /// </summary>
        public Dictionary<OperationApplication, MillOperation> keyValuePairs { get; set; }

        public OperationApplicationData()
        {
            DataItems = new List<OperationApplication>();

            SelectOperationApplications = new List<OperationApplication>();

            Operations = new List<MillOperation>();
            keyValuePairs = new Dictionary<OperationApplication, MillOperation>();
        }

        private void InitData()
        {
            curPart = Session.GetSession().Parts.Display;
        }

        public void LoadOperations(bool IsEdit)
        {
            if (IsEdit)
            {
                var uf = NXOpen.UF.UFSession.GetUFSession();
                // The template path is the application path with the configured template file name
                // appended.
                string fileName = Tools.GetApplicationPath(String.Empty) + CamConfigData.Config.AutoCamTemplateFileName;

                FileInfo info = new FileInfo(fileName);
                // When the template file is absent, initialization runs and the config records are
                // reset to their defaults before the file is opened.
                if (!info.Exists)
                {
                    NxInit.InitLanrelorCamV1();

                    CamConfigData.Config.OperationApplications.Clear();
                    CamConfigData.Config.OperationApplications.AddRange(CamConfigData.InitOperationApplications());
                }

                // For a file named "auto.prt" this gives "auto". Every ".prt" in the name is
                // removed, not just the extension.
                TemplateName = info.Name.Replace(".prt", "");

                //主模型打开CAM
                NXOpenAPI.ToUG_APP_MANUFACTURING();
                Session.GetSession().CreateCamSession();

                // The CAM setup is created on the current work part before the template is opened.
                // The template then becomes the display part held in WorkPart.
                Session.GetSession().Parts.Work.CreateCamSetup("mill_planar");
                WorkPart = Session.GetSession().Parts.OpenDisplay(fileName, out PartLoadStatus pis);
                try
                {
                    // A failure while collecting operations is shown, and loading continues with
                    // whatever Operations already holds.
                    NCGroup rootNode = WorkPart.CAMSetup.GetRoot(CAMSetup.View.ProgramOrder);
                    OperationHelper.LoadOperation(rootNode, Operations);
                }
                catch (Exception ex)
                {
                    UI.GetUI().NXMessageBox.Show("Block Styler", NXOpen.NXMessageBox.DialogType.Error, ex.ToString());
                }

                List<OperationApplication> operationApplications = CloneTool.ToClone(CamConfigData.Config.OperationApplications) ?? new List<OperationApplication>();
                if (Operations.Count > 0)
                {
                    foreach (var operation in Operations)
                    {
                        // Records are matched on OperationName against the NX operation name. The
                        // first match wins, and with no match the new record keeps its defaults.
                        var matches = operationApplications.Where(oper => oper.OperationName == operation.Name).ToArray();
                        OperationApplication oldOperationApp = null;
                        if (matches != null && matches.Length > 0)
                        {
                            oldOperationApp = matches[0];
                        }
                        OperationApplication operationApplication = AddOperationApplication(oldOperationApp, operation, this.TemplateName);
                        keyValuePairs.Add(operationApplication, operation);
                        DataItems.Add(operationApplication);
                    }
                }
            }
            else
            {
                try
                {
                    // If cloning throws, DataItems keeps the list it had before.
                    DataItems = CloneTool.ToClone(CamConfigData.Config.OperationApplications) ?? new List<OperationApplication>();
                }
                catch (Exception ex)
                {

                }
            }
        }

        public OperationApplication AddOperationApplication(MillOperation operation, int insertIndex = -1)
        {
            OperationApplication operationApplication = AddOperationApplication(null, operation, this.TemplateName);
            keyValuePairs.Add(operationApplication, operation);
            // An index from 0 to Count inserts there, so with 3 items index 3 inserts at the end.
            // Index 5 or -1 falls through to Add.
            if(insertIndex >= 0 && insertIndex <= DataItems.Count)
            {
                DataItems.Insert(insertIndex, operationApplication);
            }
            else
            {
                DataItems.Add(operationApplication);
            }
            return operationApplication;
        }

        /// <summary>
        /// The record starts from the operation's name. An existing record then overrides Name,
        /// MachiningMethod, OperationStep, SelectionStrategy and Cutting, while OperationName and
        /// OperationTemplate stay taken from the operation.
        /// </summary>
        private OperationApplication AddOperationApplication(OperationApplication oldOperation, MillOperation operation, string templateName)
        {
            var uf = NXOpen.UF.UFSession.GetUFSession();
            OperationApplication operationApplication = new OperationApplication()
            {
                Name = operation.Name,
                OperationTemplate = templateName,
                OperationName = operation.Name,
                OperationTypeName = OperationHelper.GetOperationIconName(operation),
            };
            if (oldOperation != null)
            {
                operationApplication.Name = oldOperation.Name;
                operationApplication.MachiningMethod = oldOperation.MachiningMethod;
                operationApplication.OperationStep = oldOperation.OperationStep;
                operationApplication.SelectionStrategy = oldOperation.SelectionStrategy;
                operationApplication.Cutting = oldOperation.Cutting;
            }

            // This check runs after the copy, so an operation named PLANAR_BASE3D (any case, after
            // normalization) always gets the electrode boundary strategy, whatever the saved
            // record had.
            if (string.Equals(CamOperationCreateGuardV2.NormalizeGeneratedOperationName(operationApplication.OperationName),
                    "PLANAR_BASE3D",
                    StringComparison.OrdinalIgnoreCase))
            {
                operationApplication.SelectionStrategy = ManufacturingSchemeItem.SelectionStrategyEnum.ElectrodeGeometryBoundary;
            }

            if (operation is FaceMilling)
            {
                operationApplication.isSetReferenceTool = false;
            }
            // Runs last, so stock, tolerance and tool names always come from the live operation.
            GetParameters(operation, operationApplication);//最新工序参数

            return operationApplication;
        }

        public void GetParameters(MillOperation operation, OperationApplication operationApplication)
        {
            var uf = NXOpen.UF.UFSession.GetUFSession();
            //获取底部余量和侧壁余量
            uf.Param.AskDoubleValue(operation.Tag, 264, out double PartFloorStock);
            uf.Param.AskDoubleValue(operation.Tag, 265, out double PartSideStock);
            NXOpen.CAM.MillOperationBuilder millOperationBuilder;
            millOperationBuilder = OperationHelper.GetOperationBuilder(operation);//获取当前工序的builder
            //获取误差
            double horzntlToler = millOperationBuilder.CutParameters.Tolerances.Value0;
            double vrticlToler = millOperationBuilder.CutParameters.Tolerances.Value1;

            operationApplication.PartFloorStock = PartFloorStock;//底部余量
            operationApplication.PartSideStock = PartSideStock;//侧壁余量
            // The smaller of the two tolerances is kept, so horizontal 0.03 and vertical 0.01 give
            // 0.01.
            operationApplication.Tolerance = Math.Min(horzntlToler, vrticlToler);//误差

            //获取参考刀具
            var refTool = millOperationBuilder.ReferenceTool;
            if (refTool != null)
            {
                // ReferenceTool is left unchanged when the builder has no reference tool.
                operationApplication.ReferenceTool = refTool.Name;
            }
            // The builder must not be used after Destroy. The default tool is read from the
            // operation's machine-tool parent, and is left as it was when that parent is not a Tool.
            millOperationBuilder.Destroy();

            //获取默认刀具
            var tool = operation.GetParent(CAMSetup.View.MachineTool) as NXOpen.CAM.Tool;
            if (tool != null) operationApplication.DefaultTool = tool.Name;
        }

        /// <summary>
        /// Needs WorkPart, which only edit-mode LoadOperations sets.
        /// </summary>
        public void Save()
        {
            WorkPart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
        }

        public void Colse()
        {
            if(WorkPart != null)
            {
                PartCloseResponses Responses = null;
                // Closes only the template part, not its whole tree, and closes it even when it
                // has unsaved changes.
                WorkPart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, Responses);
            }
        }

        /// <summary>
        /// Registers the template part, then lists the operation subtypes of the template named
        /// after the file, without its extension. The new records carry only name and template
        /// fields.
        /// </summary>
        public void LoadOperationsFromNX(string templateFilePath)
        {
            var uf = NXOpen.UF.UFSession.GetUFSession();
            uf.Cam.OptAddTemplatePart(templateFilePath);
            string templateName = System.IO.Path.GetFileNameWithoutExtension(templateFilePath);

            int numSubtypes = 0;
            string[] subName = new string[0];
            uf.Cam.OptAskSubtypes(templateName, (NXOpen.UF.UFCam.OptStypeCls)1, out numSubtypes, out subName);
            List<OperationApplication> operationNames = new List<OperationApplication>();
            foreach (var opName in subName)
            {
                OperationApplication operationApplication = new OperationApplication()
                {
                    Name = opName,
                    OperationTemplate = templateName,
                    OperationName = opName
                };
                operationNames.Add(operationApplication);
            }
            // ObjectComparison changes DataItems in place and returns it, so the config then
            // refers to the same list.
            DataItems = ObjectComparison(DataItems, operationNames);
            CamConfigData.Config.OperationApplications = DataItems;
        }

        /// <summary>
        /// 差异存在的数据 
        /// </summary>
        /// <param name="sourceList"></param>
        /// <param name="comparisonList"></param>
        private List<OperationApplication> ObjectComparison(List<OperationApplication> sourceList, List<OperationApplication> comparisonList)
        {
            // 使用 Select 方法选择列表中对象的属性
            var ids = sourceList.Select(u => u.OperationName).ToHashSet();//当前已有的数据
            var comparisonIds = comparisonList.Select(u => u.OperationName).ToHashSet();//模板中读取出来的数据
            List<string> toDeleteIds = ids.Except(comparisonIds).ToList();// 要删除的id (已有,模板中删除的数据)
            List<string> toAddIds = comparisonIds.Except(ids).ToList();// 要新增的id(模板中增加的数据)
            // With existing names {A, B} and template names {B, C}, A is removed, C is appended,
            // and B keeps its existing record with its settings.
            sourceList.RemoveAll(u => toDeleteIds.Contains(u.OperationName));// 根据属性值删除对象
            List<OperationApplication> toAdds = comparisonList.Where(u => toAddIds.Contains(u.OperationName)).ToList();
            sourceList.AddRange(toAdds);// 根据属性值添加对象
            return sourceList;

        }
    }
}
