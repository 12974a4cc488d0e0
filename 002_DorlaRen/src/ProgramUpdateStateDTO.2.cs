/*
 * Applies one state string to several bill ids at once.
 */
namespace DorlaRen
{
    public class ProgramUpdateStateDTO
    {
        public string[] BillId { get; set; }
        public string State { get; set; }
    }
}
