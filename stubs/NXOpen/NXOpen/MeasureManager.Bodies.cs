// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    public partial class MeasureManager
    {
        public MeasureBodyBuilder CreateMeasureBodyBuilder(NXObject measure) { return new MeasureBodyBuilder(); }

        public MeasureBodies NewMassProperties(Unit[] units, double accuracy, ScCollector bodies) { return new MeasureBodies(); }
    }
}
