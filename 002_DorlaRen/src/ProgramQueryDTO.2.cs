/*
 * Filters programs by resource id and a start/end date range.
 */
using System;

namespace DorlaRen
{
    public class ProgramQueryDTO
    {
        public string ResId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
