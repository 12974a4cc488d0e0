/*
 * Declares CreateToolData in ValvaNia.CAM, a class whose only member is a constructor that just
 * calls the object base constructor.
 */
using PelvaLio;
using ValvaNia.Base;
using ValvaNia.Config;
using GalnoZo;
using DormeTia;
using NXOpen;
using NXOpen.BlockStyler;
using NXOpen.UF;
using ValvaNia.Utils;

namespace ValvaNia.CAM
{
    public class CreateToolData
    {
        public CreateToolData() : base()
        {
            
        }
    }
}
