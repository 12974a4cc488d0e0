// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.Annotations
{
    public partial class Dimension
    {
        /// <summary>What the dimension's first (1) or second (2) end is attached to.</summary>
        public Associativity GetAssociativity(int associativityIndex)
        {
            Associativity[] list = associativityIndex == 2 ? SecondAssociativity : FirstAssociativity;
            return list != null && list.Length > 0 && list[0] != null ? list[0] : new Associativity();
        }
    }
}
