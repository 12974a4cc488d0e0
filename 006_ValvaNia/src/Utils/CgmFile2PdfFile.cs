using System;
using System.IO;
using System.Linq;
using NXOpen;

namespace ValvaNia.Utils
{
    /// <summary>
    /// Turns exported CGM files into one PDF through the host's PDF print builder (source: CGM files).
    /// </summary>
    public static class CgmFile2PdfFile
    {
        public static bool ConvertCgmToPdf(string cgmFile, string pdfFile)
        {
            return ConvertCgmsToPdf(new[] { cgmFile }, pdfFile);
        }

        /// <summary>
        /// All CGM files, in order, into pdfFile (replaced). False when a CGM file is missing or
        /// the print fails.
        /// </summary>
        public static bool ConvertCgmsToPdf(string[] cgmFiles, string pdfFile)
        {
            if (cgmFiles == null || cgmFiles.Length == 0 || string.IsNullOrEmpty(pdfFile) || cgmFiles.Any(f => string.IsNullOrEmpty(f) || !File.Exists(f)))
                return false;
            Part part = Session.GetSession().Parts.Display ?? Session.GetSession().Parts.Work;
            if (part == null)
                return false;
            PrintPDFBuilder builder = null;
            try
            {
                string folder = Path.GetDirectoryName(pdfFile);
                if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                if (File.Exists(pdfFile))
                    File.Delete(pdfFile);
                builder = part.PlotManager.CreatePrintPdfbuilder();
                builder.Colors = PrintPDFBuilder.Color.BlackOnWhite;
                builder.Widths = PrintPDFBuilder.Width.CustomThreeWidths;
                builder.Size = PrintPDFBuilder.SizeOption.ScaleFactor;
                builder.Scale = 1.0;
                builder.Append = false;
                builder.Filename = pdfFile;
                builder.SourceBuilder.SetCgms(cgmFiles);
                builder.Commit();
                return File.Exists(pdfFile);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                builder?.Destroy();
            }
        }
    }
}
