/*
 * Declares an empty public class whose only member is a parameterless constructor with an empty
 * body.
 */
using PelvaLio.FormModule;
using GalnoZo.Box;
using GalnoZo.Config;
using GalnoZo.Event;
using DormeTia;
using DormeTia.Config;
using DormeTia.InterFace;
using System.Runtime;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeAutoExport
    {
        public ElectrodeAutoExport()
        {
        }
    }
}
