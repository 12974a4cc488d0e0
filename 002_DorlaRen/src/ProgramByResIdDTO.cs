/*
 * Pairs a resource id with a post name and has no behavior.
 */
namespace DorlaRen
{
    public class ProgramByResIdDTO
    {
        public string ResId { get; set; }

        public string PostName { get; set; }

    }
}
