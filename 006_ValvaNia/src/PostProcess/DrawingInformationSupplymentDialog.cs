using System.Collections.Generic;
using System.Resources;
using NXOpen;
using NXOpen.BlockStyler;
using ValvaNia.Base;

namespace ValvaNia.PostProcess
{
    /// <summary>
    /// Supplements a program sheet's drawing information: the workpiece name, centering method
    /// and NC remarks shown on the sheet, whether Z values are labelled, and the points whose Z is
    /// labelled (each picked point is added; the clear button empties the list). The inputs are
    /// read back after OK; a text left as it was given stays as given.
    /// </summary>
    public class DrawingInformationSupplymentDialog : DialogBase
    {
        private StringBlock stringResName;
        private StringBlock stringCenteringMethod;
        private StringBlock stringNcRemarks;
        private Toggle toggleLabelZ;
        private SpecifyPoint pointZ;
        private Button buttonClearZPoints;
        private Label labelZPointCount;

        public List<double[]> ZPoints { get; set; } = new List<double[]>();

        public bool LabelZ { get; set; }

        public string ResNameInput { get; set; }

        public string CenteringMethodInput { get; set; }

        public string StringNcRemarksInput { get; set; }

        protected override byte[] DlxResource => PelvaLio.Properties.Resources.DrawingInformationSupplymentDialog;

        protected override ResourceManager DlxLableResource => PostProcessRes.ResourceManager;

        public override void initialize_cb()
        {
            // Each name must match a block name in the dialog resource given by DlxResource.
            stringResName = (StringBlock)theDialog.TopBlock.FindBlock("stringResName");
            stringCenteringMethod = (StringBlock)theDialog.TopBlock.FindBlock("stringCenteringMethod");
            stringNcRemarks = (StringBlock)theDialog.TopBlock.FindBlock("stringNcRemarks");
            toggleLabelZ = (Toggle)theDialog.TopBlock.FindBlock("toggleLabelZ");
            pointZ = (SpecifyPoint)theDialog.TopBlock.FindBlock("pointZ");
            buttonClearZPoints = (Button)theDialog.TopBlock.FindBlock("buttonClearZPoints");
            labelZPointCount = (Label)theDialog.TopBlock.FindBlock("labelZPointCount");
        }

        public override void dialogShown_cb()
        {
            // A null input is shown as an empty text, so after OK the property holds an empty
            // string rather than null.
            stringResName.Value = ResNameInput ?? string.Empty;
            stringCenteringMethod.Value = CenteringMethodInput ?? string.Empty;
            stringNcRemarks.Value = StringNcRemarksInput ?? string.Empty;
            toggleLabelZ.Value = LabelZ;
            // Point picking is only possible while Z labelling is on; update_cb keeps this in step
            // with the toggle.
            pointZ.Enable = LabelZ;
            ShowZPointCount();
        }

        public override int update_cb(UIBlock block)
        {
            if (block == toggleLabelZ)
            {
                pointZ.Enable = toggleLabelZ.Value;
            }
            else if (block == pointZ)
            {
                Point3d p = pointZ.Point;
                // Every pick appends a new {X, Y, Z} array to ZPoints at once, even if the same
                // point is picked twice, and apply_cb does not collect it.
                ZPoints.Add(new[] { p.X, p.Y, p.Z });
                ShowZPointCount();
            }
            else if (block == buttonClearZPoints)
            {
                // This empties the list object held by ZPoints itself, so a list the caller passed
                // in is emptied as well.
                ZPoints.Clear();
                ShowZPointCount();
            }
            return 0;
        }

        public override int apply_cb()
        {
            // The toggle and text properties change only here; ZPoints is changed directly by
            // picks and clears.
            LabelZ = toggleLabelZ.Value;
            ResNameInput = stringResName.Value;
            CenteringMethodInput = stringCenteringMethod.Value;
            StringNcRemarksInput = stringNcRemarks.Value;
            return 0;
        }

        private void ShowZPointCount()
        {
            labelZPointCount.Label = ZPoints.Count.ToString();
        }
    }
}
