/*
 * Requests a program by resource id and post-processor name.
 */
namespace DorlaRen
{
    public class ProgramByResIdDTO
    {
        public string ResId { get; set; }
        public string PostName { get; set; }
    }
}
