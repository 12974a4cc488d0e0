/*
 * Groups Sm_Bill records with Sm_BillListPrintDTO lines so both can be sent in one object.
 */
using System.Collections.Generic;

namespace DorlaRen
{
    public class BarcodeDataDTO
    {
        public List<Sm_Bill> Bills { get; set; }
        public List<Sm_BillListPrintDTO> BillLists { get; set; }
    }
}
