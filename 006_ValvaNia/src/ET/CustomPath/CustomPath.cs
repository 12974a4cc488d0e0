/*
 * Declares an empty CustomPath class with no members or behavior.
 */
using System.Windows.Forms;
using PelvaLio;
using NXOpen;
using NXOpen.UF;
using Application = NXOpen.Session;

namespace ValvaNia.ET.CustomPath
{
    public class CustomPath
    {
    
       
    }
}
