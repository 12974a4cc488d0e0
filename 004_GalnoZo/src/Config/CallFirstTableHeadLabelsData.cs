/*
 * Gives the first program-bill table its header labels through a static loader that passes the
 * call to ConfigData.
 */
using GalnoZo.Config;
using System.Collections.Generic;

namespace GalnoZo.Config
{
    public class CallFirstTableHeadLabelsData
    {
        public static List<ViewLable> LoadDataStaticMethod()
        {
            return ConfigData.InitFirstProgramBillTableHeadLabelsData();
        }
    }
}
