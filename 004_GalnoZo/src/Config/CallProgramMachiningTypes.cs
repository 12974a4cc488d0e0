/*
 * Gives program machining type settings through a static loader that passes the call to
 * ConfigData.
 */
using System.Collections.Generic;
using GalnoZo.Config.ProgramBill;

namespace GalnoZo.Config
{
    public class CallProgramMachiningTypes
    {
        public static List<ProgramMachiningTypeConfig> LoadDataStaticMethod()
        {
            return ConfigData.InitProgramMachiningTypeConfig();
        }
    }
}
