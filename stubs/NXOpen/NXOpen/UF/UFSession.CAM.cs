// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>The CAM parts of the host's function library.</summary>
    public partial class UFSession
    {
        public UFParam Param { get; } = new UFParam();

        public UFCamgeom Camgeom { get; } = new UFCamgeom();

        public UFCambnd Cambnd { get; } = new UFCambnd();

        public UFCutLevels CutLevels { get; } = new UFCutLevels();

        public UFUiOnt UiOnt { get; } = new UFUiOnt();

        public UFNcgroup Ncgroup { get; } = new UFNcgroup();

        public UFCam Cam { get; } = new UFCam();

        public UFOper Oper { get; } = new UFOper();

        public UFSetup Setup { get; } = new UFSetup();

        public UFCutter Cutter { get; } = new UFCutter();

        public UFCamtext Camtext { get; } = new UFCamtext();

        public UFUiParam UiParam { get; } = new UFUiParam();
    }
}
