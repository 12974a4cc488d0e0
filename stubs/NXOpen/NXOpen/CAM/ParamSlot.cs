// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.CAM
{
    /// <summary>A value slot kept among an object's parameters.</summary>
    public partial class ParamSlot<T>
    {
        public T Value { get; set; }
    }
}
