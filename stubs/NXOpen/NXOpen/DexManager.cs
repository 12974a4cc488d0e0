// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen
{
    /// <summary>Data exchange: makes the translators.</summary>
    public partial class DexManager
    {
        public DxfdwgCreator CreateDxfdwgCreator() { return new DxfdwgCreator(); }

        public StepCreator CreateStepCreator() { return new StepCreator(); }

        public IgesCreator CreateIgesCreator() { return new IgesCreator(); }

        public Catiav5Creator CreateCatiav5Creator() { return new Catiav5Creator(); }
    }
}
