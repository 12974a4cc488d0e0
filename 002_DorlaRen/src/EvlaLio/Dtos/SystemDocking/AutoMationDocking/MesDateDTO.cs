/*
 * Login request body holding a login type, user name, password and a language code that defaults
 * to 1.
 */
namespace  EvlaLio.Dtos.SystemDocking.AutoMationDocking;

public class MesDateDTO
{
    public string LoginType { get; set; }

    public string UserName { get; set; } = "admin";
    public string PassWord { get; set; } = "YOUR_PASSWORD";
    public int Language { get; set; } = 1;
}
