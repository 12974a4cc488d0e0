/*
 * Exports NX drawing sheets and parts to PDF, STEP, JT and CGM files, and moves bodies into new
 * component part files, each through a static call that returns an OperationResult or a bool. Each
 * file export first deletes any existing output, then commits an NX builder or creator, which is
 * destroyed in a finally block. The PDF and STEP exports then block on the shared ManualResetEvent
 * until a FileSystemWatcher on the output folder reports the file, waiting at most three minutes
 * plus a half-second pause. The JT export writes to a temporary file and moves it into place. The
 * part export either copies a body, adding rotated CAM copies if configured, or takes the body
 * itself, then commits a new component placed at the WCS.
 */
using GalnoZo.Config.ConfigData;
using DormeTia;
using DormeTia.Util;
using ValvaNia.Utils;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.UF;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace ValvaNia.ElectrodeInfo
{
    public class ExportTools
    {
        /// <summary>
        /// Shared by ExportPdf and ExportStp. Each call assigns a fresh unsignalled event before
        /// enabling its watcher, and the watcher handlers set whichever event the field holds when
        /// they fire.
        /// </summary>
        private static ManualResetEvent mre;

        #region 图纸导出PDF
        /// <summary>
        /// 图纸导出PDF
        /// </summary>
        public static OperationResult ExportPdf(DrawingSheet item, string outputFile)
        {
            try
            {
                // Removing the old file lets a fresh file appear for the watcher to report. If the
                // delete throws, its message is returned before any NX work starts.
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            PrintPDFBuilder pDFBuilder = null;
            try
            {
                //打开
                item.Open();
                // The event and watcher are ready before Commit, so a PDF written quickly still
                // signals an event that WaitOne will see.
                mre = new ManualResetEvent(false);
                FileInfo fileInfo = new FileInfo(outputFile);
                FileSystemWatcher fsw = new FileSystemWatcher(fileInfo.DirectoryName);
                fsw.Filter = fileInfo.Name;
                // This handler runs on a watcher thread, so any exception from Set is swallowed
                // there rather than escaping.
                fsw.Created += (a, b) =>
                {
                    if (mre != null)
                    {
                        try
                        {
                            mre.Set();
                        }
                        catch (Exception)
                        { }
                    }
                };
                fsw.EnableRaisingEvents = true;
                //获取Builder
                pDFBuilder = NXOpen.Session.GetSession().Parts.Display.PlotManager.CreatePrintPdfbuilder();
                pDFBuilder.Scale = 1;
                pDFBuilder.Colors = PrintPDFBuilder.Color.BlackOnWhite;
                pDFBuilder.Widths = PrintPDFBuilder.Width.SingleWidth;
                pDFBuilder.Size = PrintPDFBuilder.SizeOption.UseSheet;
                pDFBuilder.XDimension = 215.9;
                pDFBuilder.YDimension = 279.4;
                pDFBuilder.RasterImages = true;
                pDFBuilder.Watermark = "";
                pDFBuilder.SourceBuilder.SetSheets(new NXObject[] { item });
                // With Append false the PDF holds only this sheet instead of being added to an
                // existing file.
                pDFBuilder.Append = false;
                pDFBuilder.Filename = outputFile;
                //保存图纸为PDF
                pDFBuilder.Commit();
                // Blocks for up to 180000 ms until the Created event fires. After the signal or
                // the timeout, it pauses 500 ms, disposes the watcher and returns a success
                // result.
                mre.WaitOne(180000);
                Thread.Sleep(500);
                fsw.Dispose();
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                // Runs on success and on failure. The null check covers a failure before the
                // builder exists, for example inside item.Open.
                pDFBuilder?.Destroy();
            }
        }
        #endregion

        #region 零件导出STP
        /// <summary>
        /// 导出STP
        /// </summary>
        public static OperationResult ExportStp(string InputFile, string outputFile)
        {
            try
            {
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }

            StepCreator StepCreator1 = null;
            try
            {
                mre = new ManualResetEvent(false);
                FileInfo fileInfo = new FileInfo(outputFile);
                FileSystemWatcher fsw = new FileSystemWatcher(fileInfo.DirectoryName);
                fsw.Filter = fileInfo.Name;
                // Unlike the PDF export, STEP completion is signalled by a Renamed event, which
                // fires when a file in the folder is renamed to the output name.
                fsw.Renamed += (a, b) =>
                {
                    if (mre != null)
                    {
                        try
                        {
                            mre.Set();
                        }
                        catch (Exception)
                        { }
                    }
                };
                fsw.EnableRaisingEvents = true;

                StepCreator1 = NXOpen.Session.GetSession().DexManager.CreateStepCreator();
                StepCreator1.InputFile = InputFile;
                StepCreator1.OutputFile = outputFile;
                // Uses the settings file supplied by PubTools and the AP214 protocol, with a layer
                // mask covering layers 1 through 256.
                StepCreator1.SettingsFile = PubTools.GetStepSettingsFilePath();
                StepCreator1.ExportAs = StepCreator.ExportAsOption.Ap214;
                StepCreator1.LayerMask = "1-256";
                StepCreator1.FileSaveFlag = false;
                NXOpen.NXObject nXObject1;
                nXObject1 = StepCreator1.Commit();
                // Same wait as the PDF export: up to three minutes for the rename, then 500 ms,
                // then the watcher is disposed.
                mre.WaitOne(180000);
                Thread.Sleep(500);
                fsw.Dispose();
                // Removes the translator's log beside the output, e.g. "E1.stp" becomes "E1.log".
                // Only the final extension is changed, whatever its spelling.
                outputFile = Path.ChangeExtension(outputFile, ".log");
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                // Destroyed whether the export succeeded or threw; the null check covers a failure
                // before the creator was made.
                StepCreator1?.Destroy();
            }
        }
        #endregion

        #region 零件导出JT
        /// <summary>
        /// 导出JT
        /// </summary>
        public static OperationResult ExportJT(string InputFile, string outputFile)
        {
            try
            {
                if (File.Exists(outputFile))
                {
                    File.Delete(outputFile);
                }
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            // The GUID without hyphens gives 32 hex characters plus ".jt" in the user's temp
            // folder, so separate exports get separate temporary names.
            string tempJtFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString().Replace("-", "") + ".jt");
            JtCreator jtCreator = null;
            try
            {
                jtCreator = NXOpen.Session.GetSession().PvtransManager.CreateJtCreator();
                jtCreator.JtfileStructure = JtCreator.FileStructure.Monolithic;
                jtCreator.IncludePmi = JtCreator.PmiOption.PartAndAssembly;
                jtCreator.OutputJtFile = tempJtFile;
                jtCreator.ConfigFile = PubTools.GetJtConfigFile();
                jtCreator.Commit();
                // File.Move throws if the destination already exists; the delete at the start of
                // the method clears it beforehand.
                File.Move(tempJtFile, outputFile);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                jtCreator?.Destroy();
            }
        }
        #endregion

        #region 零件导出的Part文件
        /// <summary>
        /// Convenience overload that passes isSingle as false, so the body is copied rather than
        /// moved into the new part.
        /// </summary>
        public static OperationResult ExportPart(Body body, string fileName, NXOpen.Point3d OriginPoint, NXOpen.Matrix3x3 PartM3x3)
        {
            return ExportPart(body, fileName, OriginPoint, PartM3x3, false);
        }

        /// <summary>
        /// 导出Part文件
        /// </summary>
        public static OperationResult ExportPart(Body body, string fileName, NXOpen.Point3d OriginPoint, NXOpen.Matrix3x3 PartM3x3, bool isSingle)
        {
            CreateNewComponentBuilder createNewComponentBuilder = null;
            try
            {
                // Collects every body that goes into the new component: the copy plus any CAM
                // copies, or only the given body when isSingle is true.
                List<Tag> bodyTags = new List<Tag>();
                if (!isSingle)
                {
                    // Copies the body with zero translation and rotation; the first returned tag
                    // is the copy, which is put on layer 1.
                    bodyTags = BodyTools.MoveBodytag(body.Tag, new double[3], new double[3], TransformObject.TransTypeEnum.copy);
                    Tag bodyTag = bodyTags[0];
                    UFSession.GetUFSession().Obj.SetLayer(bodyTag, 1);
                    Part workPart = NXOpen.Session.GetSession().Parts.Work;
                    // The WCS takes the given origin and matrix because the component is created
                    // later with its origin at the WCS.
                    workPart.WCS.SetOriginAndMatrix(OriginPoint, PartM3x3);

                    // 添加附加图层
                    int copyElectrodeCamLayer = ConfigData.Config.DefaultElectrodeBaseConfig.CopyElectrodeCamLayer;
                    // A second CAM copy is made only for layers 1 to 255. A value such as 0 or 256
                    // skips this whole block, including both rotations.
                    if (copyElectrodeCamLayer > 0 && copyElectrodeCamLayer < 256)
                    {
                        var CamBodytags = BodyTools.MoveBodytags(bodyTags, new double[3], new double[3], copyElectrodeCamLayer, TransformObject.TransTypeEnum.copy);

                        // Measures the copy in the WCS just set, rounding both sizes to one
                        // decimal. For example, 9.96 against 10.04 gives 10.0 and 10.0, so nothing
                        // turns; 9.9 against 10.1 turns the CAM copies 90 degrees about the matrix
                        // Z axis through the origin.
                        DetailedBox detailedBox = new DetailedBox(bodyTag, Tag.Null);
                        if (Math.Round(detailedBox.WcsLength, 1) < Math.Round(detailedBox.WcsWidth, 1))
                        {
                            TransformObject transformObject = new TransformObject(CamBodytags.ToArray(), TransformObject.TransTypeEnum.move);
                            // 绕视图Z轴旋转90度
                            transformObject.Rotation(new double[] { OriginPoint.X, OriginPoint.Y, OriginPoint.Z }, new double[] { PartM3x3.Zx, PartM3x3.Zy, PartM3x3.Zz }, 90);
                        }

                        // 导出电极图 可旋转
                        int angle = 0;
                        // The configured turn adds to any length/width turn. An enum value not
                        // matched below leaves angle at 0 and skips this rotation. Example:
                        // Clockwise after the 90-degree turn gives 180 degrees in total.
                        switch (ConfigData.Config.DefaultElectrodeBaseConfig.ExportElectordeRotatesClockwise)
                        {
                            // 逆时针 90度
                            case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum.CounterClockwise:
                                angle = -90;
                                break;
                            // 180度
                            case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum._180:
                                angle = 180;
                                break;
                            // 顺时针90度
                            case GalnoZo.Config.ExportElectordeRotatesClockwiseEnum.Clockwise:
                                angle = 90;
                                break;
                        }

                        if (angle != 0)
                        {
                            //绕视图Z轴旋转
                            TransformObject transformObject = new TransformObject(CamBodytags.ToArray(), TransformObject.TransTypeEnum.move);
                            transformObject.Rotation(new double[] { OriginPoint.X, OriginPoint.Y, OriginPoint.Z }, new double[] { PartM3x3.Zx, PartM3x3.Zy, PartM3x3.Zz }, angle);
                        }

                        // Adds the CAM copies to the list so they go into the same new component
                        // as the main copy.
                        bodyTags.AddRange(CamBodytags);
                    }
                }
                else
                {
                    // With isSingle the original body is used directly, and the WCS is not
                    // changed.
                    bodyTags.Add(body.Tag);
                }

                // Describes a new blank part in millimetres; because MakeDisplayedPart is false,
                // the current display stays as it is.
                Part basePart2 = NXOpen.Session.GetSession().Parts.Work;
                FileNew fileNew1 = NXOpen.Session.GetSession().Parts.FileNew();
                fileNew1.UseBlankTemplate = true;
                fileNew1.ApplicationName = "GatewayTemplate";
                fileNew1.Units = Part.Units.Millimeters;
                fileNew1.RelationType = "";
                fileNew1.UsesMasterModel = "No";
                fileNew1.TemplateType = FileNewTemplateType.Product;
                fileNew1.TemplatePresentationName = "";
                fileNew1.ItemType = "";
                fileNew1.Specialization = "";
                fileNew1.SetCanCreateAltrep(false);
                fileNew1.NewFileName = fileName;
                fileNew1.MasterFileName = "";
                fileNew1.MakeDisplayedPart = false;
                fileNew1.DisplayPartOption = NXOpen.DisplayPartOption.ReplaceExisting;

                // The builder works on the current work part and creates the component with the
                // model-only reference set.
                createNewComponentBuilder = basePart2.AssemblyManager.CreateNewComponentBuilder();
                createNewComponentBuilder.NewComponentName = "_MODEL2";
                createNewComponentBuilder.ReferenceSet = CreateNewComponentBuilder.ComponentReferenceSetType.ModelOnly;
                createNewComponentBuilder.ReferenceSetName = "PART";
                foreach (var tag in bodyTags)
                {
                    // The cast to Body holds for these tags, since each one is either a body copy
                    // or the body passed in.
                    var selected_object = (NXOpen.Body)NXOpen.Utilities.NXObjectManager.Get(tag);
                    createNewComponentBuilder.ObjectForNewComponent.Add(selected_object);
                }
                createNewComponentBuilder.ComponentOrigin = CreateNewComponentBuilder.ComponentOriginType.Wcs;
                createNewComponentBuilder.LayerOption = CreateNewComponentBuilder.ComponentLayerOptionType.Original;
                // Removes the collected bodies from the work part once they are in the new file,
                // so with isSingle the body passed in leaves the work part.
                createNewComponentBuilder.OriginalObjectsDeleted = true;
                createNewComponentBuilder.NewFile = fileNew1;
                createNewComponentBuilder.LayerNumber = 1;
                var commitComponent = createNewComponentBuilder.Commit();
                // The commit result is converted with "as", so if it is not a Component the result
                // carries null.
                var part = commitComponent as Component;
                return new OperationResult(part);
            }
            catch (Exception ex)
            {
                return new OperationResult(ex.Message);
            }
            finally
            {
                createNewComponentBuilder?.Destroy();
            }
        }
        #endregion

        #region 导出CGM
        /// <summary>
        /// 导出CGM
        /// </summary>
        public static bool ExportCGM(DrawingSheet drawingSheet, string cgmFilename)
        {
            // Wraps the one sheet and one file name as single-element arrays for the batch export.
            return ExportCGMs(new NXObject[] { drawingSheet }, new string[] { cgmFilename });
        }

        /// <summary>
        /// 批量导出CGM
        /// </summary>
        public static bool ExportCGMs(NXObject[] drawingSheets, string[] cgmFilenames)
        {
            // Sheets and file names are paired by index, so a null array or unequal lengths return
            // false before any file is touched.
            if (drawingSheets == null || cgmFilenames == null || drawingSheets.Length != cgmFilenames.Length)
            {
                return false;
            }

            //检测路径创建
            FileInfo fileInfo = new FileInfo(cgmFilenames[0]);
            // Only the folder of the first file name is created; the folders of the other names
            // are not checked.
            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }

            // Deletes existing files one at a time; a file that cannot be deleted is skipped
            // without notice.
            foreach (var cgmFilename in cgmFilenames)
            {
                try
                {
                    if (File.Exists(cgmFilename))
                    {
                        File.Delete(cgmFilename);
                    }
                }
                catch (Exception)
                { }
            }

            //获得Part
            Part workPart = NXOpen.Session.GetSession().Parts.Work;
            CGMBuilder cGMBuilder1 = null;
            NXObject nXObject1 = null;
            try
            {
                //开始创建CGM
                cGMBuilder1 = workPart.PlotManager.CreateCgmBuilder();
                // Text is output as polylines and VDC coordinates as real numbers; SetSheets and
                // SetFilenames pair sheets with names in order.
                cGMBuilder1.Units = CGMBuilder.UnitsOption.CurrentFile;
                cGMBuilder1.XDimension = 215.9;
                cGMBuilder1.YDimension = 279.4;
                cGMBuilder1.OutputText = CGMBuilder.OutputTextOption.Polylines;
                cGMBuilder1.VdcCoordinates = CGMBuilder.Vdc.Real;
                cGMBuilder1.RasterImages = true;
                cGMBuilder1.SourceBuilder.SetSheets(drawingSheets);
                cGMBuilder1.SetFilenames(cgmFilenames);
                nXObject1 = cGMBuilder1.Commit();
            }
            catch (Exception ex)
            {
                // On failure the message goes to the NX listing window and false is returned,
                // while the finally block still destroys the builder.
                PubTools.ShowListingWindow("ExportCGM " + ex.Message);
                return false;
            }
            finally
            {
                cGMBuilder1?.Destroy();
            }
            // True means Commit returned without throwing; the method does not check that the
            // files exist.
            return true;
        }
        #endregion
    }
}
