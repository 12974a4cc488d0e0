// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>Checks operations for gouges and holder collisions; Commit leaves the results on each operation (no geometry is checked: none found).</summary>
    public partial class GougeCheckBuilder : ParamBuilder
    {
        public enum ToolShapeType { Rotary, CompleteModel }
        public enum GougeCheckStock { UseOperationStock, UserDefined }
        internal CAMObject[] Objects { get; set; }
        public bool CheckToolAndHolder { get; set; }
        public ToolShapeType ToolShape { get; set; } = ToolShapeType.Rotary;
        public GougeCheckStock GougeCheckStockOptions { get; set; }
        public double GougeCheckStockUserDefinedValue { get; set; }
        public bool PauseOnFirstGougeOrCollision { get; set; }
        public bool StopWhenLimitReached { get; set; }
        public int StopWhenLimitReachedMaximumLimit { get; set; }
        public override NXObject Commit() { foreach (Operation op in CAMSetup.Operations(Objects)) op.GougeCheckResults = new GougeCheckResults(); return null; }
    }
}
