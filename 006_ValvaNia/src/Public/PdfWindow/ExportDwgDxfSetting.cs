/*
 * Exports every drawing sheet of a part to DWG and/or DXF. Export2D resolves the folder with
 * GetPath, then configures one DxfdwgCreator with the layer mask from GetOpenLayerStr and the
 * dxfdwg.def file under UGPath. For each sheet it opens the sheet and updates its views, picks a
 * file name from PdfNameState, commits once per chosen format and adds each path to m.Files. The
 * creator is destroyed in the finally block even if an export throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;

namespace ValvaNia.Public.PdfWindow
{
    public class ExportDwgDxfSetting : SetLayerList
    {

        /// <summary>
        /// Uses the PDF exporter's naming enum; PartIdandSheet falls into the last naming branch
        /// below.
        /// </summary>
        private ExportPdfSetting.PdfNameEnum  _pdfNameState;
        public ExportPdfSetting.PdfNameEnum PdfNameState { get => _pdfNameState; set => _pdfNameState = value; }

        public ExportDwgDxfSetting() : base()
        {
           
        }

        public void init()
        {

        }

        /// <summary>
        /// If the part has no sheets, the method returns after GetPath, which may create the mould
        /// folder, and adds nothing to m.Files. The two flags choose formats independently; if both
        /// are false, no file is written.
        /// </summary>
        public void Export2D(Part workPart,bool cbDwgChk,bool cbDxfChk, MoldClass m) {
            var savePath = GetPath(workPart.FullPath, m.Mouldid);

            List<DrawingSheet> sheets = new List<DrawingSheet>();

            foreach (DrawingSheet drawingsheet in workPart.DrawingSheets)
            {
                sheets.Add(drawingsheet);
            }

            if (sheets.Count == 0)
            {
                return;
            }

            Session theSession = Session.GetSession();
            DxfdwgCreator dxfdwgCreator1 = theSession.DexManager.CreateDxfdwgCreator();


            try
            {
                dxfdwgCreator1.ViewEditMode = true;
                dxfdwgCreator1.FlattenAssembly = true;
                dxfdwgCreator1.AutoCADRevision = DxfdwgCreator.AutoCADRevisionOptions.R2010;
                dxfdwgCreator1.ObjectTypes.Curves = true;
                dxfdwgCreator1.ObjectTypes.Annotations = true;
                dxfdwgCreator1.ObjectTypes.Structures = true;
                dxfdwgCreator1.FileSaveFlag = false;
                // Covers all layers not in Closelayer; for example, closing only layer 5 gives
                // "1-4,6-256".
                dxfdwgCreator1.LayerMask = this.GetOpenLayerStr();
                dxfdwgCreator1.SettingsFile = Path.Combine(UGPath, "dxfdwg", "dxfdwg.def");


                int i = 0;
               foreach (DrawingSheet sheet in sheets)
                {
                    sheet.Open();
                    workPart.DraftingViews.UpdateViews(sheet.GetDraftingViews());
                    // The text before the first '(' selects the drawing and seeds the file name.
                    string sheetName = sheet.Name.Split('(')[0];
                    dxfdwgCreator1.DrawingList = sheetName;
                    dxfdwgCreator1.InputFile = workPart.FullPath;

                    i++;
                    
                    // The 1-based suffix goes only into the file name, since DrawingList was
                    // already set. For example, the second of two sheets named SH2 gives SH2-2.
                    if (sheets.Count != 1)
                    {
                        sheetName += string.Format("-{0}", i);
                    }

                    string saveName;

                    // For component id P100 and that sheet: Sheet gives SH2-2, PartId gives P100-2
                    // and PartIdandSheet gives P100SH2-2. With a single sheet none of them has a
                    // suffix.
                    if (PdfNameState == ExportPdfSetting.PdfNameEnum.Sheet)
                    {
                        saveName = Path.Combine(savePath, sheetName);
                    }
                    else if (PdfNameState == ExportPdfSetting.PdfNameEnum.PartId)
                    {
                        saveName = Path.Combine(savePath, PropertyTool.GetComponentId(workPart, false) + (sheets.Count != 1 ? string.Format("-{0}", i) : string.Empty));
                    }
                    else
                    {
                        saveName = Path.Combine(savePath, PropertyTool.GetComponentId(workPart, false) + sheetName);
                    }

                    if (cbDwgChk)
                    {
                        string fileName = saveName + ".dwg";
                        // The creator is shared, so output type and file are reset before each
                        // Commit; this lets one sheet produce both a DWG and a DXF.
                        dxfdwgCreator1.OutputFileType = DxfdwgCreator.OutputFileTypeOption.Dwg;
                        dxfdwgCreator1.OutputFile = fileName;

                        if (System.IO.File.Exists(fileName))
                        {
                            System.IO.File.Delete(fileName);
                        }

                        dxfdwgCreator1.Commit();

                        // The path is recorded in Files; any older file at that path is deleted
                        // before the commit.
                        m.Files.Add(fileName);
                       

                    }

                    // Runs after the DWG branch, so a sheet exported in both formats lists its
                    // .dwg path before its .dxf path.
                    if (cbDxfChk)
                    {
                        string fileName = saveName + ".dxf";
                        dxfdwgCreator1.OutputFileType = DxfdwgCreator.OutputFileTypeOption.Dxf;
                        dxfdwgCreator1.OutputFile = fileName;

                        if (System.IO.File.Exists(fileName))
                        {
                            System.IO.File.Delete(fileName);
                        }

                        dxfdwgCreator1.Commit();

                        m.Files.Add(fileName);
                        
                    }



                }
            }
            finally
            {
                if (dxfdwgCreator1 != null)
                {
                    dxfdwgCreator1.Destroy();
                }
            }

           

        }


        

    }
}
