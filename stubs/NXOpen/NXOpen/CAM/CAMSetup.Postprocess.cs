// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System.IO;
using System.Linq;

namespace NXOpen.CAM
{
    public partial class CAMSetup
    {
        public enum OutputUnits { Inch, Metric, PostDefined }

        /// <summary>Runs the named post-processor over the objects into the file: the stand-in
        /// writes a plain NC file naming the post-processor and the objects.</summary>
        public void Postprocess(CAMObject[] objects, string machineType, string outputFile, OutputUnits outputUnits)
        {
            string folder = Path.GetDirectoryName(outputFile);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder)) Directory.CreateDirectory(folder);
            var lines = new System.Collections.Generic.List<string> { "%", "(" + machineType + ")" };
            lines.AddRange((objects ?? new CAMObject[0]).Where(o => o != null).Select(o => "(" + o.Name + ")"));
            lines.Add("M30");
            lines.Add("%");
            File.WriteAllLines(outputFile, lines);
        }
    }
}
