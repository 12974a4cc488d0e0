// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Edits a tool; its dimensions are kept on the tool, so they read back.</summary>
    public partial class ToolBuilder : ParamBuilder
    {
        public InheritableDoubleBuilder TlDiameterBuilder { get { return P<InheritableDoubleBuilder>("TlDiameterBuilder"); } }
        public InheritableDoubleBuilder TlHeightBuilder { get { return P<InheritableDoubleBuilder>("TlHeightBuilder"); } }
        public InheritableDoubleBuilder TlFluteLnBuilder { get { return P<InheritableDoubleBuilder>("TlFluteLnBuilder"); } }
        public InheritableDoubleBuilder TlCor1RadBuilder { get { return P<InheritableDoubleBuilder>("TlCor1RadBuilder"); } }
        public InheritableDoubleBuilder TlShankDiaBuilder { get { return P<InheritableDoubleBuilder>("TlShankDiaBuilder"); } }
        public InheritableDoubleBuilder TlTaperAngBuilder { get { return P<InheritableDoubleBuilder>("TlTaperAngBuilder"); } }
        public InheritableDoubleBuilder TlPointLengthBuilder { get { return P<InheritableDoubleBuilder>("TlPointLengthBuilder"); } }
        public InheritableDoubleBuilder TlPointAngBuilder { get { return P<InheritableDoubleBuilder>("TlPointAngBuilder"); } }
        public InheritableDoubleBuilder TlTipLengthBuilder { get { return P<InheritableDoubleBuilder>("TlTipLengthBuilder"); } }
        public InheritableDoubleBuilder TlTipDiameterBuilder { get { return P<InheritableDoubleBuilder>("TlTipDiameterBuilder"); } }
        public InheritableDoubleBuilder TlUpCorRadBuilder { get { return P<InheritableDoubleBuilder>("TlUpCorRadBuilder"); } }
        public InheritableDoubleBuilder TlLowCorRadBuilder { get { return P<InheritableDoubleBuilder>("TlLowCorRadBuilder"); } }
        public InheritableDoubleBuilder TlIncludedAngBuilder { get { return P<InheritableDoubleBuilder>("TlIncludedAngBuilder"); } }
        public InheritableDoubleBuilder TlTaperDiaDistBuilder { get { return P<InheritableDoubleBuilder>("TlTaperDiaDistBuilder"); } }
        public InheritableDoubleBuilder TlPitchBuilder { get { return P<InheritableDoubleBuilder>("TlPitchBuilder"); } }
        public InheritableDoubleBuilder TlTipAngBuilder { get { return P<InheritableDoubleBuilder>("TlTipAngBuilder"); } }
        public InheritableDoubleBuilder ChamferLengthBuilder { get { return P<InheritableDoubleBuilder>("ChamferLengthBuilder"); } }
        public InheritableDoubleBuilder TlYcenBarrelBuilder { get { return P<InheritableDoubleBuilder>("TlYcenBarrelBuilder"); } }
        public InheritableDoubleBuilder TlPilotLengthBuilder { get { return P<InheritableDoubleBuilder>("TlPilotLengthBuilder"); } }
        public InheritableDoubleBuilder TlPilotDiaBuilder { get { return P<InheritableDoubleBuilder>("TlPilotDiaBuilder"); } }
        public InheritableDoubleBuilder TlBellDiameterBuilder { get { return P<InheritableDoubleBuilder>("TlBellDiameterBuilder"); } }
        public InheritableDoubleBuilder TlBellAngBuilder { get { return P<InheritableDoubleBuilder>("TlBellAngBuilder"); } }
        public InheritableDoubleBuilder TlBarrelRadBuilder { get { return P<InheritableDoubleBuilder>("TlBarrelRadBuilder"); } }
        public InheritableDoubleBuilder TaperedShankDiameterBuilder { get { return P<InheritableDoubleBuilder>("TaperedShankDiameterBuilder"); } }
        public InheritableDoubleBuilder TaperedShankLengthBuilder { get { return P<InheritableDoubleBuilder>("TaperedShankLengthBuilder"); } }
        public InheritableDoubleBuilder TaperedShankTaperLengthBuilder { get { return P<InheritableDoubleBuilder>("TaperedShankTaperLengthBuilder"); } }
        public InheritableIntBuilder TlNumberBuilder { get { return P<InheritableIntBuilder>("TlNumberBuilder"); } }
        public InheritableIntBuilder TlAdjRegBuilder { get { return P<InheritableIntBuilder>("TlAdjRegBuilder"); } }
        public InheritableIntBuilder TlCutcomRegBuilder { get { return P<InheritableIntBuilder>("TlCutcomRegBuilder"); } }
        public InheritableIntBuilder TlNumFlutesBuilder { get { return P<InheritableIntBuilder>("TlNumFlutesBuilder"); } }
        public HolderSectionBuilder HolderSectionBuilder { get { return P<HolderSectionBuilder>("HolderSection"); } }
        public bool UseTaperedShank { get { return P<InheritableIntBuilder>("UseTaperedShank").Value != 0; } set { P<InheritableIntBuilder>("UseTaperedShank").Value = value ? 1 : 0; } }
    }
}
