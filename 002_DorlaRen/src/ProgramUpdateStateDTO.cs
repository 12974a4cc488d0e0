/*
 * Pairs an array of bill ids with one state string.
 */
namespace DorlaRen
{
    public class ProgramUpdateStateDTO
    {
        public string[] BillId { get; set; }

        public string State { get; set; }
    }
}
