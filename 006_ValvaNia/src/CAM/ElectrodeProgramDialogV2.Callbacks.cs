namespace ValvaNia.CAM
{
    public partial class ElectrodeProgramDialogV2
    {
        public override int apply_cb() { return 0; }
        public override void dialogShown_cb() { }
    }
}
