/*
 * Holds a resource id with start and end dates, which default to DateTime.MinValue.
 */
using GalnoZo.Server;
using DorlaRen;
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
