/*
 * Gives program group name mappings through a static loader that does not read ConfigData.
 */
using System.Collections.Generic;
using GalnoZo.Config.ProgramBill;

namespace GalnoZo.Config
{
    public class CallProgramGroupNameMappings
    {
        public static List<ProgramGroupNameMappingConfig> LoadDataStaticMethod()
        {
            // Each call builds and returns a new list with no entries.
            return new List<ProgramGroupNameMappingConfig>();
        }
    }
}
