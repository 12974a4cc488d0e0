// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Preferences
{
    /// <summary>General settings of new drafting views.</summary>
    public partial class PartDraftingViewGeneral
    {
        public bool Centerlines { get; set; }
        public GeneralViewLockmethodOption LockmethodView { get; set; }
        public double Tolerance { get; set; }
        public GeneralViewQualityOption ViewQuality { get; set; }
        public GeneralViewRepresentationOption ViewRepresentation { get; set; }
    }
}
