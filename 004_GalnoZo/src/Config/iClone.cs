/*
 * Contract for named, numbered config items that return an untyped copy.
 */
namespace GalnoZo.Config
{
    public interface iClone
    {
        string Name { get; set; }
        int ID { get; set; }
        object Clone();
    }
}
