// Stand-in for the CAD host's API (not the host): only what the add-in calls.
using System;

namespace NXOpen
{
    /// <summary>Message boxes write to standard output. A question is answered by the
    /// environment variable NX_STUB_MESSAGE_ANSWER (1 yes, 2 no; 1 when unset).</summary>
    public class NXMessageBox
    {
        public enum DialogType { Error, Information, Question, Warning }

        /// <summary>The answers Show returns for a question.</summary>
        public enum Response { Yes = 1, No = 2 }

        public int Show(string title, DialogType type, string message)
        {
            Console.WriteLine("[{0}] {1}: {2}", type, title, message);
            if (type != DialogType.Question) return 1;
            int answer;
            return int.TryParse(Environment.GetEnvironmentVariable("NX_STUB_MESSAGE_ANSWER"), out answer) ? answer : (int)Response.Yes;
        }
    }
}
