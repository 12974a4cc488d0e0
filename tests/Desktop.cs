using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Tests
{
    /// <summary>What the user does on the run's display, with xdotool: answers the windows a job leaves open.</summary>
    internal static class Desktop
    {
        /// <summary>Runs the tool with the arguments (quoted as a shell quotes) and returns what it printed; ends it after the time.</summary>
        internal static string Run(string tool, string arguments, int milliseconds = 90000)
        {
            using (Process p = Process.Start(new ProcessStartInfo(tool, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true }))
            {
                Task<string> output = p.StandardOutput.ReadToEndAsync();
                if (!p.WaitForExit(milliseconds)) p.Kill();
                return output.Result;
            }
        }

        internal static string Xdotool(string arguments, int milliseconds = 90000)
        {
            return Run("xdotool", arguments, milliseconds);
        }

        /// <summary>Once a window whose title matches title shows, types the files into it and presses Enter.</summary>
        internal static Task ChooseFiles(string title, params string[] files)
        {
            return Task.Run(() =>
            {
                for (int i = 0; i < 240; i++, Thread.Sleep(500))
                {
                    string window = Xdotool("search --onlyvisible --name '" + title + "'").Split('\n')[0].Trim();
                    if (window.Length == 0) continue;
                    Thread.Sleep(1000);
                    Xdotool("windowfocus " + window);
                    Xdotool("type --delay 10 '" + string.Join(" ", files.Select(f => "\"" + f + "\"")) + "'");
                    Xdotool("key Return");
                    return;
                }
            });
        }
    }
}
