/*
 * Shows the electrode project fields held in ProjectData.ProjectInformaion as string blocks and
 * writes each edit straight back into that object. initialize_cb runs first: it binds the blocks,
 * fills the material and tolerance choice lists from the default electrode config, fills in empty
 * Materials or Tolerance with the first list item, and sets which fields are visible.
 * dialogShown_cb then copies ProjectData into the blocks, so those defaults appear in the fields.
 * update_cb copies back the one field that changed, and changing the electrode number prefix also
 * rebuilds the component name. ProjectData must be assigned before the dialog is shown, because
 * every callback reads it.
 */
using System;
using NXOpen;
using NXOpen.BlockStyler;
using System.Collections.Generic;
using System.Linq;
using ValvaNia.Base;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeInitialize
{
    /// <summary>
    /// NX对话框类。
    /// </summary>
    internal class ElectrodeProjectInitializeDialog : DialogBase
    {
        /// <summary>
        /// These are null until initialize_cb looks each block up by its dialog name; LoadValues
        /// and update_cb depend on that having succeeded.
        /// </summary>
        StringBlock stringMoldNumber, stringComponentName, stringPartMaterial, stringTolerance, stringMoldName, stringCustomerMoldNumber, stringElectrodeNumberPrefix, stringNumberOfParts;
        public ValvaNia.ElectrodeInitialize.ElectrodeProjectInitializeData ProjectData { get => projectData; set => projectData = value; }
        private ValvaNia.ElectrodeInitialize.ElectrodeProjectInitializeData projectData;

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.ElectrodeProjectInitializeDialog;

        protected override System.Resources.ResourceManager DlxLableResource =>ValvaNia.ElectrodeInputOut.ElectrodeProjectInitializeRes.ResourceManager;


        /// <summary>
        /// Returns 0 and saves nothing, because update_cb has already written every field into
        /// ProjectData as it was edited.
        /// </summary>
        public override int apply_cb()
        {
            return 0;
        }


        public override void dialogShown_cb()
        {
            LoadValues();
        }
        /// <summary>
        /// This runs from dialogShown_cb, after initialize_cb, so the default Materials and
        /// Tolerance chosen there are shown. A null ProjectData here throws, and no try block
        /// catches it.
        /// </summary>
        private void LoadValues()
        {
            stringMoldNumber.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Mold_Number);
            stringElectrodeNumberPrefix.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Electrode_Number_Prefix);
            stringComponentName.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Component_Name);
            stringPartMaterial.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Materials);
            stringTolerance.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Tolerance);
            stringMoldName.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Mold_Name);
            stringCustomerMoldNumber.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Customer_Mold_Number);
            stringNumberOfParts.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Number_Of_Parts);
        }
        public override  void initialize_cb()
        {
            try
            {
                stringMoldNumber= (StringBlock)theDialog.TopBlock.FindBlock("stringMoldNumber");
                stringElectrodeNumberPrefix = (StringBlock)theDialog.TopBlock.FindBlock("stringElectrodeNumberPrefix");
                stringPartMaterial = (StringBlock)theDialog.TopBlock.FindBlock("stringPartMaterial");
                stringTolerance = (StringBlock)theDialog.TopBlock.FindBlock("stringTolerance");
                stringComponentName = (StringBlock)theDialog.TopBlock.FindBlock("stringComponentName");
                stringMoldName = (StringBlock)theDialog.TopBlock.FindBlock("stringMoldName");
                stringCustomerMoldNumber = (StringBlock)theDialog.TopBlock.FindBlock("stringCustomerMoldNumber");
                stringNumberOfParts = (StringBlock)theDialog.TopBlock.FindBlock("stringNumberOfParts");


                // Everything in this try block runs in order. An exception, for example from a
                // null ProjectData, shows the full exception text and skips the remaining steps.
                ElectrodeBaseConfig settings = ConfigData.Config.DefaultElectrodeBaseConfig;
                var PartMaterials = new List<string>();
                // Splits on both ';' and ','. RemoveEmptyEntries drops the empty pieces, so
                // "A;B,,A" becomes A, B, A. Pieces are not trimmed.
                var MaterialsArr = settings.PartMaterialsBaseInformation.Split(new string[] { ";", "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
                foreach (var matStr in MaterialsArr)
                {
                    // Keeps only the first occurrence of each name and preserves its order, so A,
                    // B, A becomes A, B.
                    if (string.IsNullOrEmpty(matStr) || PartMaterials.Contains(matStr))
                    { continue; }
                    PartMaterials.Add(matStr);
                }
                // Fills in a default only when no material is stored yet. A stored value is kept
                // even if it is not in the list.
                if (string.IsNullOrEmpty(ProjectData.ProjectInformaion.Materials) && PartMaterials.Count > 0)
                {
                    ProjectData.ProjectInformaion.Materials = PartMaterials[0];
                }
                stringPartMaterial.GetProperties().SetStrings("ListItems", PartMaterials.ToArray());

                // The list variable is reused for tolerance template names. These are taken in
                // config order and duplicates are not removed.
                PartMaterials = new List<string>();
                foreach (var item in ConfigData.Config.DefaultElectrodeBaseConfig.ElectrodeToleranceTemplates)
                {
                    PartMaterials.Add(item.Name);
                }
                stringTolerance.GetProperties().SetStrings("ListItems", PartMaterials.ToArray());
                if (string.IsNullOrEmpty(ProjectData.ProjectInformaion.Tolerance) && PartMaterials.Count > 0)
                {
                    ProjectData.ProjectInformaion.Tolerance = PartMaterials[0];
                }


                // The component name field is only hidden in Layer mode. It is never shown
                // again from here.
                if (ConfigData.Config.ElectrodeManagementType == ElectrodeManagementTypeEnum.Layer)
                {
                    stringComponentName.GetProperties().SetLogical("Show", false);
                }
                // The mold name, customer mold number and part count fields are shown together or
                // hidden together by the ElectrodeMoreInformation flag.
                stringMoldName.GetProperties().SetLogical("Show", ConfigData.Config.ElectrodeMoreInformation);
                stringCustomerMoldNumber.GetProperties().SetLogical("Show", ConfigData.Config.ElectrodeMoreInformation);
                stringNumberOfParts.GetProperties().SetLogical("Show", ConfigData.Config.ElectrodeMoreInformation);
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
        }


        /// <summary>
        /// Finds the changed block by comparing references and copies that block's Value into the
        /// matching property. It returns 0 in every case, including after a caught exception.
        /// </summary>
        public override  int update_cb(NXOpen.BlockStyler.UIBlock a)
        {
            try
            {
                if (a == stringMoldNumber)
                {
                    ProjectData.ProjectInformaion.Mold_Number = stringMoldNumber.GetProperties().GetString("Value");
                }
                else if(a == stringElectrodeNumberPrefix)
                {
                    ProjectData.ProjectInformaion.Electrode_Number_Prefix= stringElectrodeNumberPrefix.GetProperties().GetString("Value");
                    // Each prefix edit replaces Component_Name with the prefix plus the configured
                    // suffix and writes it into the field. A hand-typed component name is lost.
                    // For example, prefix E1 and suffix -X give E1-X.
                    ProjectData.ProjectInformaion.Component_Name = ProjectData.ProjectInformaion.Electrode_Number_Prefix + ConfigData.Config.ElectrodeComponentSuffix;
                    stringComponentName.GetProperties().SetString("Value", ProjectData.ProjectInformaion.Component_Name);
                }
                else if (a == stringPartMaterial)
                {
                    ProjectData.ProjectInformaion.Materials = stringPartMaterial.GetProperties().GetString("Value");
                }
                else if (a == stringComponentName)
                {
                    // A name typed here lasts only until the prefix is next edited.
                    ProjectData.ProjectInformaion.Component_Name = stringComponentName.GetProperties().GetString("Value");
                }
                else if (a == stringTolerance)
                {
                    ProjectData.ProjectInformaion.Tolerance = stringTolerance.GetProperties().GetString("Value");
                }
                else if (a == stringMoldName)
                {
                    ProjectData.ProjectInformaion.Mold_Name = stringMoldName.GetProperties().GetString("Value");
                }
                else if (a == stringCustomerMoldNumber)
                {
                    ProjectData.ProjectInformaion.Customer_Mold_Number = stringCustomerMoldNumber.GetProperties().GetString("Value");
                }
                else if (a == stringNumberOfParts)
                {
                    ProjectData.ProjectInformaion.Number_Of_Parts = stringNumberOfParts.GetProperties().GetString("Value");
                }
            }
            catch (Exception ex)
            {
                theUI.NXMessageBox.Show("Block Styler", NXMessageBox.DialogType.Error, ex.ToString());
            }
            return 0;
        }
    }
}
