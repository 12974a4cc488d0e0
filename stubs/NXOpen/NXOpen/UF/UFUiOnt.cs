// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>The operation navigator: which view it shows.</summary>
    public partial class UFUiOnt
    {
        public enum TreeMode { UFUiOnt_TreeOrderView, UFUiOnt_TreeMachineToolView, UFUiOnt_TreeGeometryView, UFUiOnt_TreeMethodView, ProgramOrder = UFUiOnt_TreeOrderView, Program = UFUiOnt_TreeOrderView, Order = UFUiOnt_TreeOrderView, MachinTool = UFUiOnt_TreeMachineToolView, Geometry = UFUiOnt_TreeGeometryView, MachineCoordinate = UFUiOnt_TreeGeometryView, Method = UFUiOnt_TreeMethodView }
        public TreeMode CurrentView { get; private set; }
        public void SwitchView(TreeMode mode) { CurrentView = mode; }
        public void Refresh() { }
        public void AskView(out TreeMode mode) { mode = CurrentView; }
        /// <summary>The nodes selected in the navigator (nothing is selected in the stand-in).</summary>
        public void AskSelectedNodes(out int count, out Tag[] nodes) { nodes = new Tag[0]; count = 0; }
    }
}
