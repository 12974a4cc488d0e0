/*
 * Collects the export candidates from the displayed NX part and holds the export options that a
 * dialog fills in. The constructor reads the display part once. With no root component it lists
 * only the drawing sheets. Otherwise it lists each distinct child component by display name, as a
 * component or a part depending on its attribute object type, then appends every drawing sheet.
 * Child attributes of four assembly object types are also gathered into ElectrodeBoms. CheckData
 * validates the rename strings and format flags, showing an NX error box and returning false at
 * the first problem.
 */
using ValvaNia.Utils;
using NXOpen;
using NXOpen.Drawings;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DormeTia;
using System.Resources;
using System.Windows;
using ValvaNia.Base;
using System.ComponentModel;

namespace ValvaNia.Export.DataExportTools
{
    public class DataExportToolsData
    {
        public List<ExportData> Items { get; set; }
        public List<ElectrodeAttribute> ElectrodeBoms { get; set; }
        public DataExportToolsData()
        {
            // This list must exist before GetElectrodeSheets runs, because that method adds
            // attributes to it; swapping these two lines would throw a null reference on the first
            // matching child.
            ElectrodeBoms = new List<ElectrodeAttribute>();
            // Building the items also sets LookCharacters to the display part's name, so the
            // rename search text starts prefilled.
            Items = GetElectrodeSheets();
        }

        public void Preview()
        {
        }

        /// <summary>
        /// The rename strings are checked only when AfterExportRenamed is true, and there a null or
        /// empty search or replacement string fails. Whatever the rename setting, at least one of
        /// the nine format flags must be set.
        /// </summary>
        public bool CheckData()
        {
            if(this.AfterExportRenamed == true)
            {
                if(string.IsNullOrEmpty(this.LookCharacters))
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("Information", NXMessageBox.DialogType.Error, DataExportToolsRes.Please_enter_the_search_character);
                    return false;
                }
                if (string.IsNullOrEmpty(this.ReplaceCharacters))
                {
                    NXOpen.UI.GetUI().NXMessageBox.Show("Information", NXMessageBox.DialogType.Error, DataExportToolsRes.Please_enter_replacement_characters);
                    return false;
                }
            }
            if (this.DWG == false && this.DXF == false && this.PDF == false && this.Print == false && this.BOM == false && this.X_T == false && this.STP == false && this.IGS == false && this.CATIA == false)
            {
                NXOpen.UI.GetUI().NXMessageBox.Show("Information", NXMessageBox.DialogType.Error, DataExportToolsRes.Please_select_at_least_one_export_type);
                return false;
            }
            return true;
        }

        public List<ExportData> GetElectrodeSheets()
        {
            // Uses the session's displayed part, and its name becomes the default search text.
            var work = Session.GetSession().Parts.Display;
            this.LookCharacters = work.Name;
            var exportItems = new List<ExportData>();

            // A part with no assembly yields only its drawing sheets.
            if (work.ComponentAssembly.RootComponent == null)
            {
                foreach (var sheet in work.DrawingSheets.ToArray())
                {
                    exportItems.Add(new ExportData(sheet, DataTypeEnum.Sheet, sheet.Name));
                }
                return exportItems;
            }
            // GetChildren gives only the root's direct children, so nested subassembly members are
            // not listed.
            var childs = work.ComponentAssembly.RootComponent.GetChildren();
            foreach (var item in childs)
            {
                var attribute = PropertyTool.GetProperty<ElectrodeAttribute>(item);
                if(attribute.Object_Type == ObjectTypeEnum.ElectrodeAssemblyComponents)
                {
                    // Entries are deduplicated by display name across both branches, because both
                    // search the whole list. For example, two instances named E1 give one tree
                    // entry, but both attributes still reach ElectrodeBoms below.
                    var existing = exportItems.Where(e => e.DisplayName == item.DisplayName).FirstOrDefault();
                    if (existing == null)
                    {
                        exportItems.Add(new ExportData(item, DataTypeEnum.Component, item.DisplayName));
                    }
                }
                else
                {
                    var existing = exportItems.Where(e => e.DisplayName == item.DisplayName).FirstOrDefault();
                    if (existing == null)
                    {
                        exportItems.Add(new ExportData(item, DataTypeEnum.Part, item.DisplayName));
                    }
                }

                // The attribute collection runs for every child, independent of the dedup above.
                if(attribute.Object_Type == ObjectTypeEnum.ElectrodeAssemblyComponents || 
                    attribute.Object_Type == ObjectTypeEnum.DesingAssemblyComponents ||
                    attribute.Object_Type == ObjectTypeEnum.PartAssemblyComponents ||
                    attribute.Object_Type == ObjectTypeEnum.ProgramAssemblyComponents)
                {
                    this.ElectrodeBoms.Add(attribute);
                }
            }

            // Sheets are appended after all components and are not deduplicated, so the list order
            // is components first, then sheets.
            foreach (var item in work.DrawingSheets.ToArray())
            {
                exportItems.Add(new ExportData(item, DataTypeEnum.Sheet, item.Name));
            }

            return exportItems;
        }

        public bool AfterExportRenamed { get; set; }
        public string LookCharacters { get; set; }
        public string ReplaceCharacters { get; set; }
        public bool DWG { get; set; }
        public bool DXF { get; set; }
        public bool PDF { get; set; }
        public bool Print { get; set; }
        public bool BOM { get; set; }
        public bool X_T { get; set; }
        public bool STP { get; set; }
        public bool IGS { get; set; }
        public bool CATIA { get; set; }
        public string WorkPath { get; set; }
    }

    /// <summary>
    /// Pairs an NX object with its kind and the name shown in the tree; the constructor leaves
    /// NewName null.
    /// </summary>
    public class ExportData
    {
        public DataTypeEnum DataType { get;set; }
        public NXObject NXObject { get; set; }
        public string DisplayName { get; set; }
        public string NewName { get; set; }
        public ExportData(NXObject nXObject, DataTypeEnum dataType , string displayName)
        {
            this.NXObject = nXObject;
            this.DataType = dataType;
            this.DisplayName = displayName;
        }
    }
}
