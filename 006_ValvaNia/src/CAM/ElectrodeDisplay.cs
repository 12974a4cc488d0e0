/*
 * Pairs an electrode's name and part with its programming state and turns that state into display
 * text.
 */
using NXOpen;

namespace ValvaNia.CAM
{
    public class ElectrodeDisplay
    {
        public string Name { get; set; }
        public Part Part { get; set; }
        public ElectrodeState State { get; set; } = ElectrodeState.NotExecuted;
        public bool IsConfigured { get; set; }
        /// <summary>
        /// NotExecuted shows a fixed literal instead of the resource text once IsConfigured is set.
        /// Success and Failed use their resource strings, and any other enum value falls back to
        /// its name.
        /// </summary>
        public string StateDisplay
        {
            get
            {
                switch (State)
                {
                    case ElectrodeState.NotExecuted:
                        return IsConfigured ? "已设置" : ElectrodeProgramRes.NotExecuted;

                    case ElectrodeState.Success:
                        return ElectrodeProgramRes.Success;

                    case ElectrodeState.Failed:
                        return ElectrodeProgramRes.Failed;

                    default:
                        return State.ToString();
                }
            }
        }
    }
}
