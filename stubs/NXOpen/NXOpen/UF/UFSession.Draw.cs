// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    public partial class UFSession
    {
        public UFDraw Draw { get; } = new UFDraw();
    }
}
