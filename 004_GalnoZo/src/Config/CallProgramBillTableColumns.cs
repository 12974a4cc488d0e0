/*
 * Gives the program-bill table its column settings through a static loader that passes the call to
 * ConfigData.
 */
using System.Collections.Generic;

namespace GalnoZo.Config
{
    public class CallProgramBillTableColumns
    {
        public static List<ProgramBillTableColumnConfig> LoadDataStaticMethod()
        {
            return ConfigData.InitProgramBillTableColumnConfig();
        }
    }
}
