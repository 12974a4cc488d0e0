/*
 * Asks for a new manufacturing scheme name and a tool library. GetString shows the dialog with a
 * suggested name and the existing schemes, returns [name, library] on OK and two empty strings on
 * cancel or error, and disposes the dialog in every case. apply_cb warns and returns 1 for a blank
 * name or a name that matches an existing scheme regardless of case. The library list is filled
 * from configured libraries when the dialog appears, and update_cb tracks the user's choice.
 */
using PelvaLio;
using GalnoZo;
using GalnoZo.CAM;
using NXOpen;
using NXOpen.BlockStyler;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ValvaNia.CAM
{
    public class NewManufacturingSchemeDialog : Base.DialogBase
    {
        /// <summary>
        /// Replaced by the caller's list in GetString and used only for the duplicate-name check in
        /// apply_cb.
        /// </summary>
        List<ManufacturingScheme> schemes = new List<ManufacturingScheme>();
        #region Data
        private StringBlock stringSchemeName;
        private Enumeration enumToolLibrary;
        #endregion
        public string DefaultName { get; set; }

        public string Name { get; set; }
        public string ToolLibrary { get; set; }
        #region Deriving Properties

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.NewManufacturingSchemeDialog;

        protected override System.Resources.ResourceManager DlxLableResource => ManufacturingRes.ResourceManager;

        #endregion


        #region 工业软件控件相关

        public static string[] GetString(List<GalnoZo.CAM.ManufacturingScheme> Schemes,string defaultScheme)
        {
            NewManufacturingSchemeDialog dialog = null;
       
            try
            {
                dialog = new NewManufacturingSchemeDialog();
                dialog.DefaultName = defaultScheme;
                dialog.schemes = Schemes;
                if (dialog.Show() == NXOpen.Selection.Response.Ok)
                {
                    // Element 0 is the trimmed name and element 1 is the library name, the same
                    // layout as the empty result.
                    return new string[] { dialog.Name, dialog.ToolLibrary };
                }
                else
                {
                    return new string[] { string.Empty, string.Empty };
                }

            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
                return new string[] { string.Empty, string.Empty };
            }
            finally
            {
                if (dialog != null)
                    dialog.Dispose();
                dialog = null;
            }
        }
        public override int apply_cb()
        {
            this.Name = this.stringSchemeName.Value;
            // Trimming first means "  " counts as blank and " rough " is checked as "rough", so it
            // is rejected if a scheme "Rough" exists.
            this.Name = this.Name.Trim();

            if (string.IsNullOrEmpty(this.Name))
            {
                theUI.NXMessageBox.Show(ManufacturingRes.Input_ManufacturingScenario_Name, NXMessageBox.DialogType.Warning, ManufacturingRes.ManufacturingScenario_Name_Cannot_Be_Empty);
                return 1;
            }

            var exist = schemes.Any(d => d.Name.Equals(this.Name,StringComparison.OrdinalIgnoreCase));
            if (exist)
            {
                theUI.NXMessageBox.Show(ManufacturingRes.Input_ManufacturingScenario_Name, NXMessageBox.DialogType.Warning, string.Format(ManufacturingRes.ManufacturingScenario_Name_Already_Exists,this.Name));
                return 1;
            }
            return 0;
        }
        public override void dialogShown_cb()
        {
            this.stringSchemeName.Value = DefaultName;
            var options = GalnoZo.CAM.CamConfigData.Config.ToolLibrarys.Select(t => t.Name).ToArray();
            this.enumToolLibrary.SetEnumMembers(options);
            // Preset to the first library because update_cb sets ToolLibrary only when the user
            // changes the enum. This requires at least one configured library.
            this.ToolLibrary = options[0];

        }

        public override int update_cb(UIBlock block)
        {
            try
            {
                if (block == stringSchemeName)
                {
                }
                else if (block == enumToolLibrary)
                {
                    // The selected member's text, one of the library names set in dialogShown_cb.
                    this.ToolLibrary = enumToolLibrary.ValueAsString;

                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
        public override void initialize_cb()
        {
            try
            {
                stringSchemeName = (StringBlock)theDialog.TopBlock.FindBlock("stringSchemeName");
                enumToolLibrary = (Enumeration)theDialog.TopBlock.FindBlock("enumToolLibrary");
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }
        #endregion
    }
}
