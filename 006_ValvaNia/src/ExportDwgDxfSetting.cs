/*
 * Exports every drawing sheet of a part to DWG and/or DXF files through one DxfdwgCreator. The
 * output folder, layer mask and settings file path come from the inherited SetLayerList members,
 * and each written path is appended to the MoldClass file list. Each sheet is opened and its views
 * updated before export. Its file name is built from the sheet name and/or the component id
 * according to PdfNameState. The creator is destroyed in a finally block even when an export
 * throws.
 */
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.IO.Compression;
using NXOpen.Utilities;
using NXOpen.Features;
using ValvaNia.Utils.Data;
using NXOpen;
using NXOpen.Preferences;
using NXOpen.Drawings;
using ufs = NXOpen.UF.UFSession;

using static NXOpen.DxfdwgCreator;

public class ExportDwgDxfSetting : SetLayerList
{

    public ExportDwgDxfSetting()
    {
    }

    public void init()
    {
    }

    public ExportPdfSetting.PdfNameEnum PdfNameState { get; set; }

    #region 导出2D dwg图
    public void Export2D(NXOpen.Part workPart, bool cbDwgChk, bool cbDxfChk, MoldClass m)
    {

        string path = GetPath(workPart.FullPath, m.Mouldid);
        List<DrawingSheet> sheets = new List<DrawingSheet>();
        foreach (DrawingSheet sheet in workPart.DrawingSheets)
        {
            sheets.Add(sheet);
        }

        // A part without sheets returns before any creator is made, so nothing is added to
        // m.Files.
        if (sheets.Count == 0)
        {
            return;
        }
        Session theSession = Session.GetSession();

        DxfdwgCreator theDXFDWGCreator1 = theSession.DexManager.CreateDxfdwgCreator();

        try
        {
            theDXFDWGCreator1.ViewEditMode = true;
            theDXFDWGCreator1.FlattenAssembly = true;
            theDXFDWGCreator1.AutoCADRevision = DxfdwgCreator.AutoCADRevisionOptions.R2004;
            theDXFDWGCreator1.ObjectTypes.Curves = true;
            theDXFDWGCreator1.ObjectTypes.Annotations = true;
            theDXFDWGCreator1.ObjectTypes.Structures = true;
            theDXFDWGCreator1.FileSaveFlag = false;
            // Only layers absent from Closelayer go into the mask, e.g. closed layer 5 gives
            // "1-4,6-256".
            theDXFDWGCreator1.LayerMask = GetOpenLayerStr();
            theDXFDWGCreator1.SettingsFile = Path.Combine(UGPath, "dxfdwg", "dxfdwg.def");
            int i = 0;
            foreach (DrawingSheet d in sheets)
            {
                d.Open();
                workPart.DraftingViews.UpdateViews(d.GetDraftingViews());
                // Keeps the text before the first '(', so "SHT1(Drawing)" becomes "SHT1"; this
                // unsuffixed name selects the drawing.
                string fileName = d.Name.Split('(')[0];
                theDXFDWGCreator1.DrawingList = fileName;
                theDXFDWGCreator1.InputFile = workPart.FullPath;
                ++i;
                // With more than one sheet, a counter suffix keeps the names apart, e.g. the
                // second sheet named SHT2 becomes "SHT2-2".
                if (sheets.Count > 1)
                {
                    fileName += $"-{i}";
                }
                string outPath;
                if (this.PdfNameState == ExportPdfSetting.PdfNameEnum.Sheet)
                {
                    outPath = Path.Combine(path, fileName);
                }
                else if (this.PdfNameState == ExportPdfSetting.PdfNameEnum.PartId)
                {
                    outPath = Path.Combine(path, ValvaNia.Utils.PropertyTool.GetComponentId(workPart, false) + (sheets.Count > 1 ? $"-{i}" : string.Empty));
                }
                else
                {
                    // Any other naming state joins the component id directly to the sheet name,
                    // with no separator.
                    outPath = Path.Combine(path, ValvaNia.Utils.PropertyTool.GetComponentId(workPart, false) + fileName);
                }
                if (cbDwgChk)
                {
                    string dwgPath = outPath + ".dwg";
                    theDXFDWGCreator1.OutputFileType = OutputFileTypeOption.Dwg;
                    theDXFDWGCreator1.OutputFile = dwgPath;
                    // An existing file is deleted first, so the commit writes a fresh one.
                    if (File.Exists(dwgPath))
                    {
                        File.Delete(dwgPath);
                    }
                    theDXFDWGCreator1.Commit();
                    m.Files.Add(dwgPath);
                }
                if (cbDxfChk)
                {
                    string dxfPath = outPath + ".dxf";
                    // The same creator is reused for DXF by switching the output type and file
                    // after the DWG commit.
                    theDXFDWGCreator1.OutputFileType = OutputFileTypeOption.Dxf;
                    theDXFDWGCreator1.OutputFile = dxfPath;
                    if (File.Exists(dxfPath))
                    {
                        File.Delete(dxfPath);
                    }
                    theDXFDWGCreator1.Commit();
                    m.Files.Add(dxfPath);
                }
            }

        }
        finally
        {
            if (theDXFDWGCreator1 != null)
                theDXFDWGCreator1.Destroy();
        }

    }
    #endregion

}
