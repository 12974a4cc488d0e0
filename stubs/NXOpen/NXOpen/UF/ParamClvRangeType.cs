// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    public enum ParamClvRangeType
    {
        ParamClvRangeTypeAutomatic, ParamClvRangeTypeUserDefined, ParamClvRangeTypeSingle, ParamClvRangeAutomatic = ParamClvRangeTypeAutomatic, ParamClvRangeUserDefined = ParamClvRangeTypeUserDefined, ParamClvRangeSingle = ParamClvRangeTypeSingle, Auto = ParamClvRangeTypeAutomatic, Range_Auto = ParamClvRangeTypeAutomatic, User_Defined = ParamClvRangeTypeUserDefined, User_Define = ParamClvRangeTypeUserDefined, Single = ParamClvRangeTypeSingle, Range_To_Top
    }
}
