/*
 * Builds and maintains a list of operation parameter entries for the operations in a CAM template
 * part. LoadOperations opens the configured template and walks its program-order tree. For each
 * operation it creates an entry that takes its name and machining method from a matching
 * configured entry, and its stock and tolerance values from the operation itself. DataItems and
 * keyValuePairs are filled together, so each entry can be traced back to its operation, and
 * AddOperationApplication extends both the same way. LoadOperationsFromNX instead reconciles
 * DataItems by operation name against a template's subtypes and writes the result into the
 * configuration.
 */
using GalnoZo.CAM;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace ValvaNia.CAM
{
    public class OperationApplicationData
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<OperationApplication> _SelectOperationApplications;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<OperationApplication> _DataItems;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<MillOperation> _Operations;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Dictionary<OperationApplication, MillOperation> _keyValuePairs;
        private Part _CamSetupPart;
        private Part prePart;
        /// <summary>
        /// Template file name without ".prt", set only by LoadOperations and copied into each
        /// created entry's OperationTemplate.
        /// </summary>
        private string operationApplicationName;

        public List<OperationApplication> SelectOperationApplications { get => _SelectOperationApplications; set => _SelectOperationApplications = value; }
        public List<OperationApplication> DataItems { get => _DataItems; set => _DataItems = value; }
        public List<MillOperation> Operations { get => _Operations; set => _Operations = value; }
        public Dictionary<OperationApplication, MillOperation> keyValuePairs { get => _keyValuePairs; set => _keyValuePairs = value; }

        public OperationApplicationData()
        {
            DataItems = new List<OperationApplication>();
            SelectOperationApplications = new List<OperationApplication>();
            Operations = new List<MillOperation>();
            keyValuePairs = new Dictionary<OperationApplication, MillOperation>();
        }

        private void SetDisplayPart()
        {
            prePart = Session.GetSession().Parts.Display;
        }

        public void LoadOperations()
        {
            UFSession theUFSession = UFSession.GetUFSession();
            string CamTemplatePath = $"{PelvaLio.Tools.GetApplicationPath(string.Empty)}{GalnoZo.CAM.CamConfigData.Config.AutoCamTemplateFileName}";
            FileInfo fileInfo = new FileInfo(CamTemplatePath);
            // A missing template leaves all lists empty and no part open, so Colse then does
            // nothing.
            if (!fileInfo.Exists)
                return;
            // Replace removes every ".prt" in the name, e.g. "MillTemplate.prt" becomes
            // "MillTemplate".
            operationApplicationName = fileInfo.Name.Replace(".prt", "");
            PartLoadStatus status;
            _CamSetupPart = Session.GetSession().Parts.OpenDisplay(CamTemplatePath, out status);
            // The template must be the displayed part, with the manufacturing application and a
            // CAM session active, before its CAMSetup is read below.
            NXOpenAPI.ToUG_APP_MANUFACTURING();
            Session.GetSession().CreateCamSession();
            try
            {
                NCGroup rootNodeGroup = _CamSetupPart.CAMSetup.GetRoot(CAMSetup.View.ProgramOrder);
                OperationHelper.LoadOperation(rootNodeGroup, Operations);
            }
            catch (System.Exception ex)
            {
                // Load errors are only shown; the method goes on and builds entries for whatever
                // Operations holds at that point.
                UI.GetUI().NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            //本地工艺参数应用
            var OperationApplicationList = GalnoZo.Utils.CloneTool.ToClone(CamConfigData.Config.OperationApplications) ?? new List<OperationApplication>();
            // OperationApplicationList is ToClone's result for the configured entries, or an empty
            // list when that is null, so a missing configuration still yields entries with default
            // names.
            if (Operations.Count > 0)
            {
                foreach (var item in Operations)
                {
                    // The first configured entry with the same OperationName wins; with no match,
                    // the entry keeps the operation's own name and no machining method.
                    var oper = OperationApplicationList.Where(ope => ope.OperationName == item.Name).ToArray();
                    OperationApplication operationApplication = null;
                    if (oper != null && oper.Length > 0)
                    {
                        operationApplication = oper[0];
                    }
                    OperationApplication operation = CreateOperationApplication(operationApplication, item, operationApplicationName);
                    // Dictionary.Add throws if an equal key is already present; DataItems is
                    // filled in the same order as Operations.
                    keyValuePairs.Add(operation, item);
                    DataItems.Add(operation);
                }
            }
        }

        /// <summary>
        /// Uses the template name captured by LoadOperations, so calling this before it leaves
        /// OperationTemplate null.
        /// </summary>
        public OperationApplication AddOperationApplication(MillOperation operation)
        {
            OperationApplication operationApplication = CreateOperationApplication(null, operation, operationApplicationName);
            keyValuePairs.Add(operationApplication, operation);
            DataItems.Add(operationApplication);
            return operationApplication;
        }

        private OperationApplication CreateOperationApplication(OperationApplication operationApplication, MillOperation item, string operationApplicationName)
        {
            UFSession theUFSession = UFSession.GetUFSession();
            OperationApplication operation = new OperationApplication
            {
                Name = item.Name,
                OperationTemplate = operationApplicationName,
                OperationName = item.Name,
                OperationTypeName = OperationHelper.GetOperationIconName(item),
            };
            // Only Name and MachiningMethod come from the configured entry; stock and tolerance
            // are reread from the operation.
            if (operationApplication != null)
            {
                operation.Name = operationApplication.Name;
                operation.MachiningMethod = operationApplication.MachiningMethod;
            }

            GetParameters(item, operation);
            return operation;
        }

        public void GetParameters(MillOperation operation, OperationApplication operationApplication)
        {
            double PartFloorStock, PartSideStock;
            UFSession theUFSession = UFSession.GetUFSession();
            // Both parameter ids are read on the operation's tag and stored below as floor and
            // side stock.
            theUFSession.Param.AskDoubleValue(operation.Tag, 264, out PartFloorStock);
            theUFSession.Param.AskDoubleValue(operation.Tag, 265, out PartSideStock);
            double outerTolerance, innerTolerance;
            MillOperationBuilder builder = OperationHelper.GetOperationBuilder(operation);
            outerTolerance = builder.CutParameters.Tolerances.Value0;
            innerTolerance = builder.CutParameters.Tolerances.Value1;
            operationApplication.PartFloorStock = PartFloorStock;
            operationApplication.PartSideStock = PartSideStock;
            // The smaller of the two builder tolerances is kept, e.g. 0.03 and 0.01 give 0.01.
            operationApplication.Tolerance = Math.Min(outerTolerance, innerTolerance);
            builder.Destroy();
        }

        public void Save()
        {
            // Saves just the template part, without components, and leaves it open.
            _CamSetupPart.Save(BasePart.SaveComponents.False, BasePart.CloseAfterSave.False);
        }

        public void Colse()
        {
            // Only a part opened by LoadOperations is closed, and CloseModified closes it even
            // with unsaved changes.
            if (_CamSetupPart != null)
            {
                PartCloseResponses _partCloseResponses = null;
                _CamSetupPart.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified, _partCloseResponses);
            }
        }

        public void LoadOperationsFromNX(string templateFilePath)
        {
            UFSession theUFSession = UFSession.GetUFSession();
            // Registers the template part so its operation subtypes can be listed under the file
            // name without extension.
            theUFSession.Cam.OptAddTemplatePart(templateFilePath);
            string operationTemplate = System.IO.Path.GetFileNameWithoutExtension(templateFilePath);
            int n_subtypes = 0;
            string[] subtypes = new string[] { };
            theUFSession.Cam.OptAskSubtypes(operationTemplate, UFCam.OptStypeCls.Oper, out n_subtypes, out subtypes);

            List<OperationApplication> operationApplications = new List<OperationApplication>();

            // Each subtype becomes an entry whose Name and OperationName are both the subtype
            // name, with no stock or tolerance values.
            foreach (string name in subtypes)
            {
                OperationApplication operationApplication = new OperationApplication
                {
                    Name = name,
                    OperationTemplate = operationTemplate,
                    OperationName = name
                };
                operationApplications.Add(operationApplication);
            }
            // DataItems is changed in place, and the same list is then stored in the
            // configuration.
            DataItems = CompareAndUpdateData(DataItems, operationApplications);
            CamConfigData.Config.OperationApplications = DataItems;
        }

        /// <summary>
        /// Reconciles by OperationName only: with old names {A, B} and new {B, C}, A is removed,
        /// C's new entry is added, and B keeps its old entry with its existing values.
        /// </summary>
        private List<OperationApplication> CompareAndUpdateData(List<OperationApplication> DataItems, List<OperationApplication> newData)
        {
            var oldNames = DataItems.Select(u => u.OperationName).ToHashSet();
            var newNames = newData.Select(u => u.OperationName).ToHashSet();

            var needRemove = oldNames.Except(newNames).ToList();
            var needAdd = newNames.Except(oldNames).ToList();

            // 批量删除
            DataItems.RemoveAll(u => needRemove.Contains(u.OperationName));
            // A name that appears several times in newData adds every matching entry.
            var addItems = newData.Where(u => needAdd.Contains(u.OperationName));
            DataItems.AddRange(addItems);

            return DataItems;


        }

    }
}
