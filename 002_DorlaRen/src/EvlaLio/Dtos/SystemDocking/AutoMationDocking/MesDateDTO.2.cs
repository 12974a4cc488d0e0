/*
 * Login payload whose user name, password and language (1) start with fixed defaults; LoginType
 * stays null unless set.
 */
namespace EvlaLio.Dtos.SystemDocking.AutoMationDocking
{
    public class MesDateDTO
    {
        public string UserName { get; set; } = "admin";
        public string PassWord { get; set; } = "<password>";
        public int Language { get; set; } = 1;
        public string LoginType { get; set; }
    }
}
