// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>The operation navigator: which view it shows.</summary>
    public partial class UFUiOnt
    {
        public enum TreeMode { UFUiOnt_TreeOrderView, UFUiOnt_TreeMachineToolView, UFUiOnt_TreeGeometryView, UFUiOnt_TreeMethodView }
        public TreeMode CurrentView { get; private set; }
        public void SwitchView(TreeMode mode) { CurrentView = mode; }
        public void Refresh() { }
    }
}
