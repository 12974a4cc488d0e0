// Stand-in for the CAD host's API (not the host): only what the add-in calls.
namespace NXOpen.BlockStyler
{
    public partial class StringBlock
    {
        /// <summary>Called as the user types, with the text not yet committed.</summary>
        public delegate int KeystrokeCallback(StringBlock stringBlock, string uncommittedValue);

        public KeystrokeCallback Keystroke { get; private set; }

        public void SetKeystrokeCallback(KeystrokeCallback callback) { Keystroke = callback; }
    }
}
