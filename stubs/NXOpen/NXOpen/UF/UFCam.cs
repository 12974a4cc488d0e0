// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace NXOpen.UF
{
    /// <summary>The CAM session: template parts and the subtypes they offer.</summary>
    public partial class UFCam
    {
        public enum OptStypeCls { Oper, Program, Tool, Geometry, Method, OptStypeClsOperation, OptStypeCamTemplateOp }
        private readonly List<string> templateParts = new List<string>();
        private readonly Dictionary<string, List<string>> subtypes = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Reloads the CAM options from a file (the stand-in keeps what it learned).</summary>
        public enum BlankGeomType { AutomaticBlock, AutomaticOffset }

        /// <summary>Sets a workpiece group's automatic blank (type and its six parameters) as a parameter of the group.</summary>
        public void SetAutoBlank(Tag workpieceGroup, BlankGeomType type, double[] parameters)
        {
            if (NXOpen.Utilities.NXObjectManager.Get(workpieceGroup) is NXOpen.CAM.CAMObject group)
            {
                group.Parameter<NXOpen.CAM.ParamSlot<BlankGeomType>>("AutoBlankType").Value = type;
                group.Parameter<NXOpen.CAM.ParamSlot<double[]>>("AutoBlankParameters").Value = (double[])parameters?.Clone();
            }
        }

        public void ReinitOpt(string optFile) { }
        public void OptAddTemplatePart(string part) { if (!templateParts.Contains(part)) templateParts.Add(part); }
        /// <summary>The subtypes a template offers (those objects were made with so far; none are read from template files).</summary>
        public void OptAskSubtypes(string template, OptStypeCls cls, out int count, out string[] names) { List<string> list; names = subtypes.TryGetValue(template ?? string.Empty, out list) ? list.ToArray() : new string[0]; count = names.Length; }
        internal void Learn(string template, string subtype) { List<string> list; if (!subtypes.TryGetValue(template ?? string.Empty, out list)) subtypes[template ?? string.Empty] = list = new List<string>(); if (!list.Contains(subtype)) list.Add(subtype); }
    }
}
