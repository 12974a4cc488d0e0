// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.UF
{
    /// <summary>Creates operations.</summary>
    public partial class UFOper
    {
        /// <summary>An operation of the template subtype in the work part's setup, placed in the roots of the four views.</summary>
        public void Create(string template, string subtype, out Tag operation)
        {
            Part work = Session.GetSession().Parts.Work;
            NXOpen.CAM.CAMSetup setup = work.CAMSetup ?? work.CreateCamSetup(template);
            operation = setup.CAMOperationCollection.Create(null, null, null, null, template, subtype, NXOpen.CAM.OperationCollection.UseDefaultName.True, subtype).Tag;
        }
    }
}
