using NXOpen;

namespace ValvaNia.Utils
{
    /// <summary>
    /// The host's screen visualization settings of the display part, as the add-in switches them.
    /// </summary>
    public class MtNxUiVisualization
    {
        /// <summary>
        /// Whether translucency given to objects is shown on screen.
        /// </summary>
        public bool Translucency
        {
            get { return Session.GetSession().Parts.Display.Preferences.ScreenVisualization.Translucency; }
            set { Session.GetSession().Parts.Display.Preferences.ScreenVisualization.Translucency = value; }
        }
    }
}
