/*
 * Orders scheme items by OperationStepIndex and uses StepIndex only to break ties. For example,
 * (1,5) sorts after (1,3) and before (2,0).
 */
using GalnoZo.CAM;
using System.Collections.Generic;

namespace ValvaNia.CAM.Compare
{
    /// <summary>
    /// 工步项比较器
    /// </summary>
    public class SchemeItemComparer : IComparer<ManufacturingSchemeItem>
    {
        public int Compare(ManufacturingSchemeItem x, ManufacturingSchemeItem y)
        {
            int comparer = x.OperationStepIndex.CompareTo(y.OperationStepIndex);
            if (comparer == 0)
            {
                comparer = x.StepIndex.CompareTo(y.StepIndex);
            }
            return comparer;
        }
    }
}
