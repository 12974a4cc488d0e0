/*
 * Declares a public class in this namespace that has no members.
 */
using GalnoZo;
using GalnoZo.Config;

namespace ValvaNia.ElectrodeInfo
{
    public class ElectrodeAutoExport
    {

    }
}
