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

        /// <summary>Reloads the CAM options: the template parts its file lists (a line each, as the add-in registers them).</summary>
        public void ReinitOpt(string optFile)
        {
            if (!System.IO.File.Exists(optFile)) return;
            foreach (string line in System.IO.File.ReadAllLines(optFile).Select(l => l.Trim()))
                if (line.EndsWith(".prt", StringComparison.OrdinalIgnoreCase)) OptAddTemplatePart(line);
        }
        public void OptAddTemplatePart(string part) { if (!templateParts.Contains(part)) templateParts.Add(part); }
        /// <summary>The subtypes a template offers: the operations its registered template part file names (the stand-in's part form), then those objects were made with so far.</summary>
        public void OptAskSubtypes(string template, OptStypeCls cls, out int count, out string[] names)
        {
            var list = TemplatePartLines(template).Where(l => l.StartsWith("operation ")).Select(l => l.Substring(10).Trim()).ToList();
            List<string> learned;
            if (subtypes.TryGetValue(template ?? string.Empty, out learned)) list.AddRange(learned.Except(list));
            names = list.ToArray();
            count = names.Length;
        }
        /// <summary>The lines of the registered template part file named template (none when there is no such file).</summary>
        private string[] TemplatePartLines(string template)
        {
            string part = templateParts.FirstOrDefault(p => string.Equals(System.IO.Path.GetFileNameWithoutExtension(p.Replace('\\', '/')), template, StringComparison.OrdinalIgnoreCase));
            return part != null && System.IO.File.Exists(part) ? System.IO.File.ReadAllLines(part) : new string[0];
        }

        /// <summary>The subtype an operation of a template part was made with (its part file's subtype line); the name itself when the template has no such operation.</summary>
        internal string TemplateSubtype(string template, string name)
        {
            string[] lines = TemplatePartLines(template);
            int at = Array.IndexOf(lines, "operation " + name);
            string subtype = lines.Skip(at + 1).TakeWhile(l => l.StartsWith(" ")).FirstOrDefault(l => l.Trim().StartsWith("subtype "));
            return at < 0 || subtype == null ? name : subtype.Trim().Split(' ').Last();
        }

        internal void Learn(string template, string subtype) { List<string> list; if (!subtypes.TryGetValue(template ?? string.Empty, out list)) subtypes[template ?? string.Empty] = list = new List<string>(); if (!list.Contains(subtype)) list.Add(subtype); }
    }
}
