/*
 * Bundles mould resource rows and coordinate rows with a class bill string and flags for
 * materials, production and automatic pole making.
 */
using System.Collections.Generic;

namespace DorlaRen
{
    public class ElectrodeBomCoordPostDTO
    {
        public List<Mk_MouldRes> Mk_MouldRess { get; set; }
        public bool Materials { get; set; }
        public bool Produce { get; set; }
        public string ClassBill { get; set; }
        public bool PoleAutoMake { get; set; }
        public List<El_Coordinate> El_Coordinates { get; set; }
    }
}
