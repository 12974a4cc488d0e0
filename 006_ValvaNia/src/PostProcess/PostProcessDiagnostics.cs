/*
 * Wraps post-processing stages with step logging: Run writes BEGIN and END lines with elapsed
 * milliseconds around an action and logs then rethrows any failure, while State logs one snapshot
 * of the target, work and display parts, application name, thread and process memory for a stage.
 */
using System;
using System.Diagnostics;
using System.Threading;
using NXOpen;
using ValvaNia.CAM;

namespace ValvaNia.PostProcess
{
    internal static class PostProcessDiagnostics
    {
        public static void Run(string stage, Action action)
        {
            // The void overload reuses the generic one through a lambda that returns null.
            Run<object>(stage, () => { action(); return null; });
        }

        public static T Run<T>(string stage, Func<T> action)
        {
            var sw = Stopwatch.StartNew();
            ElectrodeProgramBugLogV2.WriteStep("POST | " + stage + " | BEGIN");
            try
            {
                var value = action();
                ElectrodeProgramBugLogV2.WriteStep("POST | " + stage + " | END | 耗时ms=" + sw.ElapsedMilliseconds);
                return value;
            }
            catch (Exception ex)
            {
                // A failing stage gets a FAILED entry and no END line, and the original exception
                // reaches the caller.
                ElectrodeProgramBugLogV2.WriteException("POST", stage + " | FAILED", ex);
                throw;
            }
        }

        public static void State(string stage, Part target)
        {
            ElectrodeProgramBugLogV2.WriteStep("POST | " + stage + " | 状态采样 BEGIN");
            try
            {
                Session s = Session.GetSession();
                // The Process object is disposed right after its memory and handle counts are
                // read.
                using (Process proc = Process.GetCurrentProcess())
                {
                    ElectrodeProgramBugLogV2.WriteStep("POST | " + stage + " | 目标=" + Describe(target) +
                        " | Work=" + Describe(s.Parts.Work) + " | Display=" + Describe(s.Parts.Display) +
                        " | 模块=" + s.ApplicationName + " | 线程=" + Thread.CurrentThread.ManagedThreadId +
                        " | PrivateBytes=" + proc.PrivateMemorySize64 + " | Handles=" + proc.HandleCount +
                        " | ManagedBytes=" + GC.GetTotalMemory(false));
                }
            }
            catch (Exception ex)
            {
                // Sampling errors are logged and swallowed, so sampling never stops the stage
                // being sampled.
                ElectrodeProgramBugLogV2.WriteException("POST", stage + " | 状态采样失败", ex);
            }
        }

        private static string Describe(Part part)
        {
            // A null part prints as <无>, otherwise as Tag:FullPath.
            return part == null ? "<无>" : part.Tag.ToString() + ":" + part.FullPath;
        }
    }
}
