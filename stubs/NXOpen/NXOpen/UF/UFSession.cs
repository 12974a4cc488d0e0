// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>The host's function library: its calls answer plain values.</summary>
    public partial class UFSession
    {
        private static UFSession theUFSession;

        public static UFSession GetUFSession()
        {
            return theUFSession ?? (theUFSession = new UFSession());
        }

        public UFAttr Attr { get; } = new UFAttr();

        public UFModl Modl { get; } = new UFModl();

        public UFCurve Curve { get; } = new UFCurve();

        public UFWave Wave { get; } = new UFWave();

        public UFVec3 Vec3 { get; } = new UFVec3();

        public NXOpen.Utilities.NXObjectManager GetObjectManager() { return Session.GetSession().GetObjectManager(); }

        public UFUi Ui { get; } = new UFUi();

        public UFDisp Disp { get; } = new UFDisp();

        public UFView View { get; } = new UFView();

        public UFFacet Facet { get; } = new UFFacet();

        public UFTabnot Tabnot { get; } = new UFTabnot();

        public UFCsys Csys { get; } = new UFCsys();

        public UFMtx3 Mtx3 { get; } = new UFMtx3();

        public UFMtx4 Mtx4 { get; } = new UFMtx4();

        public UFLayer Layer { get; } = new UFLayer();

        public UFObj Obj { get; } = new UFObj();

        public UFTrns Trns { get; } = new UFTrns();

        public UFUf UF { get; } = new UFUf();

        public UFText Text { get; } = new UFText();

        public UFEval Eval { get; } = new UFEval();

        public UFAssem Assem { get; } = new UFAssem();

        public UFGroup Group { get; } = new UFGroup();

        public UFPart Part { get; } = new UFPart();

        public UFPs Ps { get; } = new UFPs();
    }
}
