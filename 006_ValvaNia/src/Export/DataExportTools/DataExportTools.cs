/*
 * Collects export options from a dialog and turns them into files for the displayed part. Main
 * runs the dialog loop and hands the accepted DataExportToolsData to RunExport. RunExport works in
 * a fixed order: an optional CSV of electrode BOM rows, then 3D formats for each item, then
 * drawing formats. Every exporter gets the same WorkPath and rename settings (AfterExportRenamed,
 * LookCharacters, ReplaceCharacters) from that one data object.
 */
using System;
using System.IO;
using DormeTia;

namespace ValvaNia.Export.DataExportTools
{
    public class DataExportTools
    {
        /// <summary>
        /// Does nothing unless a work part is open. The dialog is shown again while CheckData
        /// rejects the input. Cancel leaves the loop with accepted false, so nothing is exported.
        /// </summary>
        public static void Main()
        {
            bool noWorkPart = !ValvaNia.Utils.PubTools.CheckWorkPrtExist();
            if (!noWorkPart)
            {
                DataExportToolsDialog dataExportToolsDialog = new DataExportToolsDialog();
                // A fresh data object is attached once, before the first Show. The dialog's Data
                // is not replaced between attempts, so each re-show and the final export work on
                // the same instance.
                dataExportToolsDialog.Data = new DataExportToolsData();
                bool accepted = false;
                while (dataExportToolsDialog.Show(null) == NXOpen.Selection.Response.Ok)
                {
                    bool dataValid = dataExportToolsDialog.Data.CheckData();
                    if (dataValid)
                    {
                        accepted = true;
                        break;
                    }
                }
                if (accepted)
                {
                    // RunExport receives the dialog's Data object, which has passed CheckData.
                    DataExportTools.RunExport(dataExportToolsDialog.Data);
                }
            }
        }

        /// <summary>
        /// Nothing in this method catches exceptions. An exception from any exporter or cast
        /// propagates out of RunExport and skips every later step.
        /// </summary>
        private static void RunExport(DataExportToolsData data)
        {
            if (data.BOM)
            {
                // The BOM file is named after the displayed part, not after any item. For example,
                // D:\w\a.prt with an empty WorkPath gives D:\w\a.csv, and with WorkPath E:\o it
                // gives E:\o\a.csv.
                string fullPath = NXOpen.Session.GetSession().Parts.Display.FullPath;
                string bomFile;
                FileInfo fileInfo = new FileInfo(fullPath);
                bool noWorkPath = string.IsNullOrEmpty(data.WorkPath);
                if (noWorkPath)
                {
                    string bomFileName = Path.ChangeExtension(fileInfo.Name, ".csv");
                    bomFile = Path.Combine(fileInfo.DirectoryName, bomFileName);
                }
                else
                {
                    bomFile = Path.Combine(data.WorkPath, Path.ChangeExtension(fileInfo.Name, ".csv"));
                }
                // ElectrodeAttribute's public properties become the CSV columns. An existing file
                // at bomFile is overwritten.
                PubExportTools.ExportToCSV<ElectrodeAttribute>(data.ElectrodeBoms, bomFile);
            }
            foreach (ExportData current in data.Items)
            {
                // Only items typed Component or Part get 3D exports. Items typed Part are still
                // cast to Component below, so their NXObject must be a Component or the cast
                // throws InvalidCastException.
                bool isPartOrComponent = current.DataType == DataTypeEnum.Component || current.DataType == DataTypeEnum.Part;
                if (isPartOrComponent)
                {
                    if (data.STP)
                    {
                        // Each enabled 3D format gets its own exporter, built from the same item
                        // and shared settings. The formats run in the order STP, CATIA, IGS, X_T.
                        ExportStep exportStep = new ExportStep(current, ExportTypeEnum.Stp);
                        exportStep.Destination = data.WorkPath;
                        exportStep.AfterExportRenamed = data.AfterExportRenamed;
                        exportStep.LookCharacters = data.LookCharacters;
                        exportStep.ReplaceCharacters = data.ReplaceCharacters;
                        NXOpen.Assemblies.Component component = (NXOpen.Assemblies.Component)current.NXObject;
                        // InputFile is the full path of the component's prototype part. The
                        // exporter derives its output file name from this path.
                        exportStep.InputFile = ((NXOpen.Part)component.Prototype).FullPath;
                        exportStep.Execute(0);
                    }
                    if (data.CATIA)
                    {
                        ExporeCatiaV5 exportCATIA = new ExporeCatiaV5(current, ExportTypeEnum.Catia);
                        exportCATIA.Destination = data.WorkPath;
                        exportCATIA.AfterExportRenamed = data.AfterExportRenamed;
                        exportCATIA.LookCharacters = data.LookCharacters;
                        exportCATIA.ReplaceCharacters = data.ReplaceCharacters;
                        NXOpen.Assemblies.Component component = (NXOpen.Assemblies.Component)current.NXObject;
                        exportCATIA.InputFile = ((NXOpen.Part)component.Prototype).FullPath;
                        exportCATIA.Execute(0);
                    }
                    if (data.IGS)
                    {
                        ValvaNia.ViewConvert.ToCATIA.Model.ExportIges exportIGS = new ValvaNia.ViewConvert.ToCATIA.Model.ExportIges(current, ExportTypeEnum.Igs);
                        exportIGS.Destination = data.WorkPath;
                        exportIGS.AfterExportRenamed = data.AfterExportRenamed;
                        exportIGS.LookCharacters = data.LookCharacters;
                        exportIGS.ReplaceCharacters = data.ReplaceCharacters;
                        NXOpen.Assemblies.Component component = (NXOpen.Assemblies.Component)current.NXObject;
                        exportIGS.InputFile = ((NXOpen.Part)component.Prototype).FullPath;
                        exportIGS.Execute(0);
                    }
                    if (data.X_T)
                    {
                        // For X_T, Get3DOutFileName builds the output name from InputFile and
                        // Destination. An empty WorkPath puts the file beside the prototype part.
                        ExportX_T exportX_T = new ExportX_T(current, ExportTypeEnum.X_T);
                        exportX_T.Destination = data.WorkPath;
                        exportX_T.AfterExportRenamed = data.AfterExportRenamed;
                        exportX_T.LookCharacters = data.LookCharacters;
                        exportX_T.ReplaceCharacters = data.ReplaceCharacters;
                        NXOpen.Assemblies.Component component = (NXOpen.Assemblies.Component)current.NXObject;
                        exportX_T.InputFile = ((NXOpen.Part)component.Prototype).FullPath;
                        // ExportX_T is run through Export rather than Execute. It makes the
                        // prototype the displayed part and leaves it displayed, so the drawing
                        // exports below read Parts.Display after that change.
                        exportX_T.Export(0);
                    }
                }
            }
            if (data.DWG)
            {
                // Each 2D block switches to the drafting application itself, so every enabled
                // drawing format runs in drafting whichever other formats are on.
                NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                Export2D exportDrawings = new Export2D(ExportTypeEnum.Dwg);
                exportDrawings.Destination = data.WorkPath;
                exportDrawings.AfterExportRenamed = data.AfterExportRenamed;
                exportDrawings.LookCharacters = data.LookCharacters;
                exportDrawings.ReplaceCharacters = data.ReplaceCharacters;
                // Export2D items are visited by index, from 0 to ItemCount - 1. An ItemCount of 0
                // exports nothing.
                for (int i = 0; i < exportDrawings.ItemCount; i++) exportDrawings.Execute(i);
            }
            if (data.DXF)
            {
                NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                Export2D exportDrawings2 = new Export2D(ExportTypeEnum.Dxf);
                exportDrawings2.Destination = data.WorkPath;
                exportDrawings2.AfterExportRenamed = data.AfterExportRenamed;
                exportDrawings2.LookCharacters = data.LookCharacters;
                exportDrawings2.ReplaceCharacters = data.ReplaceCharacters;
                for (int i = 0; i < exportDrawings2.ItemCount; i++) exportDrawings2.Execute(i);
            }
            if (data.PDF)
            {
                NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                Export2D exportDrawings3 = new Export2D(ExportTypeEnum.PDF);
                exportDrawings3.Destination = data.WorkPath;
                exportDrawings3.AfterExportRenamed = data.AfterExportRenamed;
                exportDrawings3.LookCharacters = data.LookCharacters;
                exportDrawings3.ReplaceCharacters = data.ReplaceCharacters;
                for (int i = 0; i < exportDrawings3.ItemCount; i++) exportDrawings3.Execute(i);
            }
            if (data.Print)
            {
                NXOpen.Session.GetSession().ApplicationSwitchImmediate("UG_APP_DRAFTING");
                // Print goes through the same Export2D path as the file formats and receives the
                // same destination and rename settings.
                Export2D exportDrawings4 = new Export2D(ExportTypeEnum.Print);
                exportDrawings4.Destination = data.WorkPath;
                exportDrawings4.AfterExportRenamed = data.AfterExportRenamed;
                exportDrawings4.LookCharacters = data.LookCharacters;
                exportDrawings4.ReplaceCharacters = data.ReplaceCharacters;
                for (int i = 0; i < exportDrawings4.ItemCount; i++) exportDrawings4.Execute(i);
            }
        }
    }
}
