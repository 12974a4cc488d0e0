using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Runs menu actions as a user does with ./start.sh: the host example (NxHost.exe) in a process
    /// of its own under Mono, with ROOT a new temporary folder, beside the automation server
    /// replacement on a free loopback port (its data in ROOT/server), on part files and an answers
    /// file the test writes. Arguments are passed as on start.sh's command line (parts, actions).
    /// </summary>
    public sealed class JobRun : IDisposable
    {
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "job_" + Guid.NewGuid().ToString("N"));

        /// <summary>Environment of the run: NX_STUB_DIALOG_ANSWERS, NX_STUB_MESSAGE_ANSWER, UGII_LANG ...</summary>
        public Dictionary<string, string> Environment { get; } = new Dictionary<string, string> { { "UGII_LANG", "english" } };

        /// <summary>What the last run printed (standard output and error).</summary>
        public string Output { get; private set; }

        public int ExitCode { get; private set; }

        /// <summary>Writes a file under ROOT (e.g. "parts/M100.prt") and returns its full path.</summary>
        public string File(string relativePath, string text)
        {
            string path = Path.Combine(Root, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            System.IO.File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Writes the answers file (ROOT/answers.txt) and names it for the run.</summary>
        public string Answers(string text)
        {
            string path = File("answers.txt", text);
            Environment["NX_STUB_DIALOG_ANSWERS"] = path;
            return path;
        }

        /// <summary>A file under ROOT as text (null when it does not exist).</summary>
        public string Read(string relativePath)
        {
            string path = Path.Combine(Root, relativePath);
            return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null;
        }

        /// <summary>Runs NxHost ROOT args... and returns what it printed; ends it after the timeout.</summary>
        public string Run(params string[] args)
        {
            Directory.CreateDirectory(Root);
            int port = FreePort();
            using (var server = new AutomationServer.Server(port, Path.Combine(Root, "server", "data"), Path.Combine(Root, "server", "update")))
            {
                server.Start();
                var arguments = new StringBuilder(Quote(typeof(NxHost.Program).Assembly.Location)).Append(' ').Append(Quote(Root));
                foreach (string a in args) arguments.Append(' ').Append(Quote(a));
                var info = new ProcessStartInfo("mono", arguments.ToString())
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    StandardOutputEncoding = Encoding.UTF8,
                };
                info.EnvironmentVariables["MONO_IOMAP"] = "all";
                info.EnvironmentVariables["NXHOST_SERVER_PORT"] = port.ToString();
                foreach (var v in Environment) info.EnvironmentVariables[v.Key] = v.Value;
                var output = new StringBuilder();
                using (Process p = new Process { StartInfo = info })
                {
                    p.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                    p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                    p.Start();
                    p.BeginOutputReadLine();
                    p.BeginErrorReadLine();
                    if (!p.WaitForExit(TimeoutSeconds * 1000))
                    {
                        // NxHost runs the add-in in a second process (from ROOT/NXBIN), which holds
                        // the output open: end every process of this ROOT.
                        using (Process kill = Process.Start(new ProcessStartInfo("pkill", "-KILL -f \"" + Root + "\"") { UseShellExecute = false }))
                            kill.WaitForExit();
                        output.AppendLine("[JobRun] ended after " + TimeoutSeconds + " s");
                    }
                    p.WaitForExit();
                    ExitCode = p.ExitCode;
                }
                lock (output) Output = output.ToString();
            }
            return Output;
        }

        public int TimeoutSeconds { get; set; } = 120;

        /// <summary>A free port on 127.0.0.1, for the automation server replacement.</summary>
        internal static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static string Quote(string s) { return "\"" + s.Replace("\"", "\\\"") + "\""; }

        public void Dispose()
        {
            try { Directory.Delete(Root, true); } catch (IOException) { } catch (UnauthorizedAccessException) { }
        }
    }
}
