/*
 * Applies one grid-cell edit to an electrode programming operation, either to the row data alone
 * or also to the matching NX CAM operation. Edit turns the column id into a title through the
 * injected callback and compares that title with resource strings to pick the field. Rows flagged
 * RetryRequired take the short path: the value is stored and the row is refreshed without touching
 * NX. Other rows look up the operation by name in the work part and write the value through a
 * shared MillOperationBuilder, a builder for the operation's subtype, or direct parameter calls.
 * Failures go to the error callback, and then the row is refreshed and the scheme is marked.
 */
using GalnoZo.CAM;
using ValvaNia.CAM.Data;
using NXOpen;
using NXOpen.CAM;
using NXOpen.UF;
using System;
using System.Collections.Concurrent;
using System.Windows;

namespace ValvaNia.CAM
{
    /// <summary>处理已生成的电极编程工序属性；停步说明、新增和 CAM 生成逻辑仍保留在调用方。</summary>
    internal sealed class ElectrodeProgramOperationEditorV2
    {
        /// <summary>
        /// Maps a grid column id to its shown title; Edit picks the field to change by comparing
        /// that title with resource strings.
        /// </summary>
        private readonly Func<int, string> _getColumnTitle;
        /// <summary>
        /// Receives the edited row at the end of Edit on both paths, including after a reported NX
        /// error.
        /// </summary>
        private readonly System.Action<OperationItemData> _updateNode;
        /// <summary>
        /// Called once per finished Edit, right after the row update callback.
        /// </summary>
        private readonly System.Action _markSchemeCreated;
        /// <summary>
        /// Receives exceptions from parsing the text or writing it into NX on the operation path;
        /// Edit does not rethrow them.
        /// </summary>
        private readonly System.Action<Exception> _showParameterError;
        /// <summary>创建已生成工序属性编辑器。</summary>
        public ElectrodeProgramOperationEditorV2(Func<int, string> getColumnTitle, System.Action<OperationItemData> updateNode, System.Action markSchemeCreated, System.Action<Exception> showParameterError)
        {
            // All four callbacks are required, so a null one fails construction at once rather
            // than at the first edit.
            _getColumnTitle = getColumnTitle ?? throw new ArgumentNullException(nameof(getColumnTitle));
            _updateNode = updateNode ?? throw new ArgumentNullException(nameof(updateNode));
            _markSchemeCreated = markSchemeCreated ?? throw new ArgumentNullException(nameof(markSchemeCreated));
            _showParameterError = showParameterError ?? throw new ArgumentNullException(nameof(showParameterError));
        }
        /// <summary>处理 Edit。</summary>
        public void Edit(OperationItemData operationItemData, int columnID, string editText)
        {
            string columnTitle = _getColumnTitle(columnID);
            // Rows marked RetryRequired are only changed in memory; no NX operation is looked up
            // or written for them.
            if (operationItemData.RetryRequired)
            {
                // Empty text counts as zero, so clearing the Tolerance cell stores 0.0. This parse
                // is outside any try, so text that is no number leaves Edit as an exception and
                // the two callbacks below are not reached.
                double editedValue = double.Parse((string.IsNullOrEmpty(editText) ? "0" : editText));
                if (columnTitle == ElectrodeProgramRes.Side_Stock)
                {
                    operationItemData.PartSideStock = editedValue;
                }
                else if (columnTitle == ElectrodeProgramRes.Floor_Stock)
                {
                    operationItemData.PartFloorStock = editedValue;
                }
                else if (columnTitle == ElectrodeProgramRes.Tolerance)
                {
                    operationItemData.Tolerance = editedValue;
                }
                else if (columnTitle == ElectrodeProgramRes.Stepover)
                {
                    operationItemData.Stepover = editedValue;
                }
                else if (columnTitle == ElectrodeProgramRes.Depth_of_Cut)
                {
                    operationItemData.DepthPerCut = editedValue;
                }
                else if (columnTitle == ElectrodeProgramRes.Spindle_Speed)
                {
                    operationItemData.SpindleSpeed = editedValue;
                }
                else
                {
                    // A title that matches no column changes no field, but the row still goes to
                    // both callbacks.
                    if (columnTitle == ElectrodeProgramRes.Feed_Rate)
                    {
                        operationItemData.FeedRate = editedValue;
                    }
                }
                _updateNode(operationItemData);
                _markSchemeCreated();
                return;
            }
            // The operation is found by name in the current work part's CAM setup, so the row's
            // OperationName must match an operation there.
            Operation operation = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.FindObject(operationItemData.OperationName);
            UFSession ufSession = UFSession.GetUFSession();
            // One builder is opened before the try so it can be destroyed after it; it carries the
            // stock, spindle and feed changes.
            MillOperationBuilder operationBuilder = OperationHelper.GetOperationBuilder(operation as MillOperation);
            // The same empty-as-zero rule as the in-memory path, applied before parsing.
            if (editText == "")
            {
                editText = "0";
            }
            try
            {
                if (columnTitle == ElectrodeProgramRes.Side_Stock)
                {
                    operationItemData.PartSideStock = double.Parse(editText);
                    operationBuilder.CutParameters.PartStock.Value = operationItemData.PartSideStock;
                    // Stock is also saved as attributes on the operation, always as the side and
                    // floor pair, so the value not being edited is written again unchanged.
                    CamSchemeStockAttributeV2.Save(operation, operationItemData.PartSideStock, operationItemData.PartFloorStock);
                }
                else if (columnTitle == ElectrodeProgramRes.Floor_Stock)
                {
                    operationItemData.PartFloorStock = double.Parse(editText);
                    operationBuilder.CutParameters.FloorStock.Value = operationItemData.PartFloorStock;
                    CamSchemeStockAttributeV2.Save(operation, operationItemData.PartSideStock, operationItemData.PartFloorStock);
                }
                else if (columnTitle == ElectrodeProgramRes.Tolerance)
                {
                    operationItemData.Tolerance = double.Parse(editText);
                    // The single tolerance fills both entries of the two-value parameter; for
                    // example, 0.01 becomes {0.01, 0.01}.
                    double[] value = new double[]
                    {
                                operationItemData.Tolerance,
                                operationItemData.Tolerance
                    };
                    ufSession.Param.Set2dValue(operation.Tag, 109, value);
                }
                else if (columnTitle == ElectrodeProgramRes.Stepover)
                {
                    operationItemData.Stepover = double.Parse(editText);
                    int operationType;
                    int operationSubtype;
                    // Only the subtype decides the path; the type output is not used.
                    UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out operationType, out operationSubtype);
                    // Subtype 210 goes through ApplyOperationStepover. Other subtypes write the value
                    // straight to one of two parameters, chosen by whether StepoverType is ToolFlat.
                    if (operationSubtype == 210)
                    {
                        ElectrodeProgramHelperV2.ApplyOperationStepover(operation, operationItemData);
                    }
                    else if (operationItemData.StepoverType == StepoverTypeEnum.ToolFlat)
                    {
                        ufSession.Param.SetDoubleValue(operation.Tag, 272, operationItemData.Stepover);
                    }
                    else
                    {
                        ufSession.Param.SetDoubleValue(operation.Tag, 273, operationItemData.Stepover);
                    }
                }
                else if (columnTitle == ElectrodeProgramRes.Depth_of_Cut)
                {
                    operationItemData.DepthPerCut = double.Parse(editText);
                    int operationType;
                    int operationSubtype;
                    UFSession.GetUFSession().Obj.AskTypeAndSubtype(operation.Tag, out operationType, out operationSubtype);
                    // This inner catch reports builder failures itself, so they never reach the
                    // outer catch.
                    try
                    {
                        // Each listed subtype gets its own builder, committed and destroyed in
                        // place. Any other subtype changes nothing in NX, though the row keeps the
                        // new DepthPerCut.
                        if (operationSubtype == 210)
                        {
                            SurfaceContourBuilder surfaceContourBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateSurfaceContourBuilder(operation);
                            // The steep-cutting depth is set to constant-depth stepping before the
                            // distance is given.
                            surfaceContourBuilder.DmareaMillingBuilder.SteepCutting.DepthPerCut.StepoverType = StepoverBuilder.StepoverTypes.ConstantDepth;
                            surfaceContourBuilder.DmareaMillingBuilder.SteepCutting.DepthPerCut.DistanceBuilder.Value = operationItemData.DepthPerCut;
                            surfaceContourBuilder.Commit();
                            surfaceContourBuilder.Destroy();
                        }
                        else if (operationSubtype == 261)
                        {
                            FaceMillingBuilder faceMillingBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateFaceMillingBuilder(operation);
                            faceMillingBuilder.DepthPerCut.Value = operationItemData.DepthPerCut;
                            faceMillingBuilder.Commit();
                            faceMillingBuilder.Destroy();
                        }
                        else if (operationSubtype == 110)
                        {
                            PlanarMillingBuilder planarMillingBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreatePlanarMillingBuilder(operation);
                            planarMillingBuilder.CutLevel.CommonDepth.Value = operationItemData.DepthPerCut;
                            planarMillingBuilder.Commit();
                            planarMillingBuilder.Destroy();
                        }
                        else if (operationSubtype == 260)
                        {
                            CavityMillingBuilder cavityMillingBuilder = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateCavityMillingBuilder(operation);
                            // Cut levels are reset and made automatic, and the constant global
                            // depth is set. ApplyGlobalDepthPerCut then pushes it to the levels
                            // before the commit.
                            cavityMillingBuilder.CutLevel.InitializeData();
                            cavityMillingBuilder.CutLevel.CutLevelType = CutLevel.Types.Automatic;
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.StepoverType = StepoverBuilder.StepoverTypes.ConstantDepth;
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Intent = ParamValueIntent.Simple;
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.InheritanceStatus = true;
                            cavityMillingBuilder.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = operationItemData.DepthPerCut;
                            cavityMillingBuilder.CutLevel.ApplyGlobalDepthPerCut();
                            cavityMillingBuilder.Commit();
                            cavityMillingBuilder.Destroy();
                        }
                        else if (operationSubtype == 263)
                        {
                            ZLevelMillingBuilder zLev = Session.GetSession().Parts.Work.CAMSetup.CAMOperationCollection.CreateZlevelMillingBuilder(operation);
                            zLev.CutLevel.GlobalDepthPerCut.DistanceBuilder.Value = operationItemData.DepthPerCut;
                            zLev.Commit();
                            zLev.Destroy();
                        }
                    }
                    catch (Exception ex)
                    {
                        _showParameterError(ex);
                    }
                }
                else if (columnTitle == ElectrodeProgramRes.Spindle_Speed)
                {
                    operationItemData.SpindleSpeed = double.Parse(editText);
                    // Spindle and feed values are put on the shared builder and only reach NX when
                    // it is committed below.
                    operationBuilder.FeedsBuilder.SpindleRpmBuilder.Value = operationItemData.SpindleSpeed;
                }
                else if (columnTitle == ElectrodeProgramRes.Feed_Rate)
                {
                    operationItemData.FeedRate = double.Parse(editText);
                    operationBuilder.FeedsBuilder.FeedCutBuilder.Value = operationItemData.FeedRate;
                }
                // Depth and stepover were already written through their own builders or parameter
                // calls, so the shared builder is committed only for the other columns. Text that is
                // no number, or a failed commit, is passed to the error callback and does not leave
                // Edit.
                if (columnTitle != ElectrodeProgramRes.Depth_of_Cut && columnTitle != ElectrodeProgramRes.Stepover)
                {
                    operationBuilder.Commit();
                }
            }
            catch (Exception ex)
            {
                _showParameterError(ex);
            }
            // The shared builder is destroyed whether or not it was committed. The node and the
            // scheme flag are updated even after such an error.
            operationBuilder.Destroy();
            _updateNode(operationItemData);
            _markSchemeCreated();
        }
    }
}
