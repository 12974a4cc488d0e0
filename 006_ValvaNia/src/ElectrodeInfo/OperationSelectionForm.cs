/*
 * Shows a dialog for choosing what an export produces: part files, a PDF, and whether old part
 * files are overwritten. On load, the saved Part choice is read from customer data under a fixed
 * key, or a fresh default is created if none is stored. OK copies the three checkboxes into a new
 * OperationSelection and closes the dialog with OK. Every close saves the Part checkbox back under
 * the same key. Callers set ExportPDF before showing the dialog, and Operation is assigned only by
 * OK.
 */
using DormeTia.Customer;
using PelvaLio.Properties;
using System;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace ValvaNia.ElectrodeInfo {
    public partial class OperationSelectionForm : Form {
        const string CustomizeGUIKey = "41809047-A258-08AC-5164-3D68D00C0E59";
        public OperationSelectionForm() {
            InitializeComponent();
        }
        
        public OperationSelectionFormCustomizeData CustomizeData { get; set; }
        public bool ExportPDF { get; set; }
        public OperationSelection Operation { get; set; }
        private void OperationSelectionForm_Load(object sender, EventArgs e) {
            this.Icon = Resources.lanrelor_orange;
            initForm();
        }

        private void initForm() {
            CustomizeData = (OperationSelectionFormCustomizeData)CustomerData.GetCustomerData(CustomizeGUIKey);
            if (CustomizeData == null) {
                CustomizeData = new OperationSelectionFormCustomizeData();
            }

            // The saved Part value is restored only in PDF mode; otherwise Part is forced on and
            // PDF off.
            if(ExportPDF == true) {
                cbPart.Checked = CustomizeData.Part;
                cbPDF.Checked = true;
            } else {
                cbPart.Checked = true;
                cbPDF.Checked = false;
            }
            this.Text = ElectrodeExplorerRes.Export_selection;
            this.btCancel.Text = ElectrodeExplorerRes.Cancel;
            this.ctOK.Text = ElectrodeExplorerRes.OK;
            this.cbOverwrite.Text = ElectrodeExplorerRes.Overwrite_old_part_files;
        }

        private void ctOK_Click(object sender, EventArgs e) {
            Operation = new OperationSelection();
            Operation.Part = cbPart.Checked;
            Operation.PDF = cbPDF.Checked;
            Operation.OverwriteOldFile = cbOverwrite.Checked;
            // A DialogResult set on a modal form closes it, so FormClosed still runs and saves
            // Part.
            this.DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// Runs on OK, Cancel or the close box alike. If ExportPDF is false, Part was forced on, so
        /// true is saved even when the user cancels.
        /// </summary>
        private void OperationSelectionForm_FormClosed(object sender, FormClosedEventArgs e) {
            CustomizeData.Part = cbPart.Checked;
            CustomerData.SaveCustomerData(CustomizeGUIKey, CustomizeData);
        }
    }
    
    public class OperationSelection {
        public bool Part { get; set; }
        public bool PDF { get; set; }
        public bool OverwriteOldFile { get; set; }
    }

    /// <summary>
    /// Only members marked DataMember, here Part alone, are serialized into customer data.
    /// </summary>
    [DataContract]
    [KnownType(typeof(OperationSelectionFormCustomizeData))]
    public class OperationSelectionFormCustomizeData {
        [DataMember]
        public bool Part { get; set; }
    }
}
