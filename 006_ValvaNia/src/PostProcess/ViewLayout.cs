/*
 * Keeps the PostProcessData passed to its constructor and has no other members that use it.
 */
using GalnoZo;
using GalnoZo.Config;
using DormeTia;
using ValvaNia.Utils;
using ValvaNia.PostProcess.Entitys;
using NXOpen;
using NXOpen.Drawings;
using NXOpen.UF;
using ValvaNia.ElectrodeInfo;

namespace ValvaNia.PostProcess
{
    class ViewLayout
    {
        private PostProcessData Data;
        public ViewLayout(PostProcessData data)
        {
            this.Data = data;
        }
    }

}
