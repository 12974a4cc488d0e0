using System;
using System.Linq;
using GalnoZo.CAM;
using ValvaNia.CAM.Helper;

namespace ValvaNia.CAM
{
    /// <summary>
    /// Tool creation for the electrode programming: makes the NX cutter of a tool of the chosen
    /// tool library, optionally as a spark-gap tool.
    /// </summary>
    public static class CAMOperationMethod
    {
        /// <summary>
        /// Returns the NX tool for the library tool named toolName (as written in the library or
        /// in its converted form, e.g. ED012R1 or ED0.12R1), creating it when the part has none.
        /// With a spark gap the tool is the spark-gap tool: named as ToolNameHelper.BuildSparkGapToolName
        /// names it (_SG suffix) and smaller by the gap on every side. template is the CAM template
        /// the programming works with ("LanrelorCamV1"); the cutter itself is made by
        /// ToolHelper.CreateSimpleMillTool. Null when the name is blank, the library or the tool is
        /// not found, or the cutter cannot be made.
        /// </summary>
        public static NXOpen.CAM.Tool CreateTool(string toolName, string toolLibrary, double sparkGap = 0, string template = "LanrelorCamV1")
        {
            if (string.IsNullOrWhiteSpace(toolName))
                return null;

            string nxName = sparkGap == 0
                ? ToolNameHelper.ConvertToolName(toolName)
                : ToolNameHelper.BuildSparkGapToolName(toolName, AutoCamStockTypeEnum.NegativeTool, sparkGap);
            NXOpen.CAM.Tool existing = ToolHelper.GetOldTool(nxName);
            if (existing != null)
                return existing;

            ToolLibrary library = CamConfigData.Config.ToolLibrarys?.FirstOrDefault(l => l.Name == toolLibrary);
            GalnoZo.CAM.Tool toolData = library?.Tools?.FirstOrDefault(t => t.ToolName == toolName
                || ToolNameHelper.ConvertToolName(t.ToolName) == toolName);
            if (toolData == null)
                return null;

            return ToolHelper.CreateSimpleMillTool(toolData, nxName, Math.Abs(sparkGap));
        }
    }
}
