/*
 * Moves lists of manufacturing schemes between memory and an XML file that the user picks in a
 * Windows Forms file dialog. The file work is passed to GalnoZo.PubClass.Serialize and
 * Deserialize. A Result of 0 from them counts as success, and any other value shows its ResultInfo
 * in an error box. Both methods report the outcome in an NX message box and catch exceptions
 * thrown by their work, so callers get no throw from those steps. Import returns an empty list on
 * cancel or failure rather than null, and export simply returns when the user cancels.
 */
using GalnoZo;
using GalnoZo.CAM;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;


namespace ValvaNia.CAM
{
    /// <summary>
    /// Helper class for manufacturing scheme management, including XML import/export
    /// </summary>
    public class ManufacturingSchemeHelper
    {
        #region Export to XML

        /// <summary>
        /// Exports manufacturing schemes to XML file
        /// </summary>
        /// <param name="schemes">The manufacturing schemes to export</param>
        public void ExportXML(IEnumerable<ManufacturingScheme> schemes)
        {
            try
            {
                // A null schemes argument yields null here through ?., and the next line replaces
                // it with an empty list. Null entries are dropped, so an input of [A, null]
                // exports one scheme.
                var filteredSchemes = schemes?.Where(l => l != null).ToList();
                var list = filteredSchemes ?? new List<ManufacturingScheme>();
                // A single scheme proposes its own name as the file name, and any other count uses
                // a generic name. If that one scheme's Name is null, the ?? in FileName falls back
                // to "SchemeTemplate".
                var defaultFileName = list.Count == 1 ? list[0].Name : "ManufacturingSchemes";

                using (var saveFileDialog = new SaveFileDialog
                {
                    Filter = ManufacturingRes.XML_Filter,
                    Title = ManufacturingRes.Export_Scheme,
                    FileName = $"{defaultFileName ?? "SchemeTemplate"}.xml",
                    FilterIndex = 1,
                    AddExtension = true,
                    OverwritePrompt = true
                })
                {
                    // Cancelling returns without writing a file or showing a message.
                    if (saveFileDialog.ShowDialog() != DialogResult.OK)
                        return;

                    // An empty list is still written, and the success message then says the
                    // template is empty instead of giving a count.
                    var result = GalnoZo.PubClass.Serialize(saveFileDialog.FileName, list);

                    if (result.Result == 0)
                    {
                        // For example, three schemes format Successfully_exported_0_ with 3.
                        var successMessage = list.Count > 0
                            ? string.Format(ManufacturingRes.Successfully_exported_0_, list.Count)
                            : ManufacturingRes.The_exported_template_is_empty;

                        NXOpen.UI.GetUI().NXMessageBox.Show(
                            ManufacturingRes.Export_Success,
                            NXOpen.NXMessageBox.DialogType.Information,
                            successMessage);
                    }
                    else
                    {
                        NXOpen.UI.GetUI().NXMessageBox.Show(
                            ManufacturingRes.Export_Failed,
                            NXOpen.NXMessageBox.DialogType.Error,
                            result.ResultInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                // The stack trace is appended to the message text so the box shows where the
                // failure happened.
                NXOpen.UI.GetUI().NXMessageBox.Show(
                    ManufacturingRes.Export_Failed,
                    NXOpen.NXMessageBox.DialogType.Error,
                    ex.Message + ex.StackTrace);
            }
        }

        #endregion

        #region Import from XML

        /// <summary>
        /// Lets the user pick one XML file and reads it back as the same
        /// List&lt;ManufacturingScheme&gt; type that ExportXML writes. It returns the schemes on
        /// success and an empty list on cancel, failure or exception.
        /// </summary>
        public List<ManufacturingScheme> ImportXML()
        {
            try
            {

                using (var openFileDialog = new OpenFileDialog
                {
                    Filter = ManufacturingRes.XML_Filter,
                    Title = ManufacturingRes.Import_Scheme,
                    FilterIndex = 1,
                    Multiselect = false
                })
                {
                    if (openFileDialog.ShowDialog() != DialogResult.OK)
                        return new List<ManufacturingScheme>();

                    var result = GalnoZo.PubClass.Deserialize<List<ManufacturingScheme>>(openFileDialog.FileName);

                    if (result.Result == 0)
                    {
                        // Tag carries the deserialized object. The direct cast throws if it holds
                        // another type, and that exception is caught below and reported as an
                        // import failure.
                        var schemes = (List<ManufacturingScheme>)result.Tag;

                        NXOpen.UI.GetUI().NXMessageBox.Show(
                            ManufacturingRes.Import_Success,
                            NXOpen.NXMessageBox.DialogType.Information,
                            string.Format(ManufacturingRes.Successfully_imported_0_, schemes.Count));

                        return schemes ?? new List<ManufacturingScheme>();

                    }
                    else
                    {
                        NXOpen.UI.GetUI().NXMessageBox.Show(
                            ManufacturingRes.Import_Failed,
                            NXOpen.NXMessageBox.DialogType.Error,
                            result.ResultInfo);
                        // Failure returns a new empty list so callers can iterate the result
                        // without a null check.
                        return new List<ManufacturingScheme>();
                    }
                }
            }
            catch (Exception ex)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show(
                    ManufacturingRes.Import_Failed,
                    NXOpen.NXMessageBox.DialogType.Error,
                    ex.Message + ex.StackTrace);
                return new List<ManufacturingScheme>();
            }
        }
        #endregion

      
    }

}
