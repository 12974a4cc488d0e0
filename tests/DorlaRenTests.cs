using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using DormeTia;
using DormeTia.Server;
using GalnoZo.Config;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The automation server's client (DorlaRen) against a small local HTTP server run by the test:
    /// every call logs in, sends the token, and turns any answer other than Code 200 into a
    /// negative result.
    /// </summary>
    public class DorlaRenTests
    {
        /// <summary>
        /// One background thread serves one request at a time. Login is always answered here; every
        /// other call goes to Answer.
        /// </summary>
        private sealed class LocalServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly Thread thread;
            public readonly int Port;
            /// <summary>
            /// Answer is read for each request, so a test can swap it between calls.
            /// </summary>
            public Func<string, string, string> Answer; // (method + path, authorization) -> JSON
            public readonly List<string> Calls = new List<string>();

            public LocalServer()
            {
                Port = JobRun.FreePort();
                listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                listener.Start();
                // A background thread, so a thread blocked in GetContext never keeps the process
                // alive.
                thread = new Thread(Serve) { IsBackground = true };
                thread.Start();
            }

            private void Serve()
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    // GetContext throws once Dispose stops the listener, which ends the loop.
                    try { context = listener.GetContext(); }
                    catch (Exception) { return; }
                    // The request body is read fully before answering; its content is not checked.
                    using (var reader = new StreamReader(context.Request.InputStream))
                        reader.ReadToEnd();
                    string call = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath;
                    // The server thread adds to Calls while the test reads it, hence the lock.
                    lock (Calls) Calls.Add(call);
                    // Login always hands out ticket T-1, which the Answer functions look for in
                    // the Authorization header.
                    string json = call == "POST /api/auth/login"
                        ? "{\"Code\":200,\"Data\":{\"ticket\":\"T-1\"}}"
                        : Answer(call, context.Request.Headers["Authorization"]);
                    byte[] bytes = Encoding.UTF8.GetBytes(json);
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }

            public void Dispose()
            {
                listener.Stop();
            }
        }

        private static AutomationServerConfig Server(LocalServer local)
        {
            return new AutomationServerConfig { ServerIpAddress = "127.0.0.1", ServerPort = local.Port };
        }

        [Fact]
        public void TestLoginServerShowsServerDateAndReportsARefusedCallAsNegative()
        {
            using (var local = new LocalServer())
            {
                // Only a call carrying the login ticket gets Code 200 and anything else gets 401,
                // so success here proves the token was sent.
                local.Answer = (call, auth) => call == "GET /api/config/GetServerDate" && auth == "Ba T-1"
                    ? "{\"Code\":200,\"Data\":\"2026-03-04T05:06:07\"}"
                    : "{\"Code\":401,\"Msg\":\"no token\"}";
                var entrance = DorlaRen.MainClass.GetServer();

                var ok = entrance.TestLoginServer(Server(local));
                Assert.True(ok.Result >= 0, ok.ResultInfo);
                // The client shows the server date through DateTime.ToString with the current
                // culture, so the expected text is built the same way.
                Assert.Equal(new DateTime(2026, 3, 4, 5, 6, 7).ToString(), ok.ResultInfo);

                // Code 500 with a Msg: the client must return Result -1 and pass Msg through as
                // ResultInfo.
                local.Answer = (call, auth) => "{\"Code\":500,\"Msg\":\"database down\"}";
                var refused = entrance.TestLoginServer(Server(local));
                Assert.Equal(-1, refused.Result);
                Assert.Equal("database down", refused.ResultInfo);
            }
        }

        [Fact]
        public void UploadFilesSendsPicturesInOneBatchAndReportsRoundedProgressForTheRest()
        {
            using (var local = new LocalServer())
            {
                local.Answer = (call, auth) => "{\"Code\":200,\"Data\":{\"Result\":0}}";
                var files = new List<FileContent>();
                for (int i = 0; i < 5; i++)
                    files.Add(new FileContent("E" + i + ".png", new byte[] { 1, 2, 3 }, DateTime.Now) { FileInformationType = FileInformationTypeEnum.Electrode, RelatedID = "M01" });
                for (int i = 0; i < 3; i++)
                    files.Add(new FileContent("E" + i + ".prt", new byte[] { 4, 5, 6 }, DateTime.Now) { FileInformationType = FileInformationTypeEnum.Part, RelatedID = "M01" });
                var progress = new List<string>();
                var worker = new BackgroundWorker { WorkerReportsProgress = true };
                worker.ProgressChanged += (s, e) => progress.Add(e.ProgressPercentage + " " + e.UserState);

                var result = DorlaRen.MainClass.GetServer().UploadFiles(files, worker, Server(local));

                Assert.True(result.Result >= 0, result.ResultInfo);
                // One batch call for the five pictures, then one call for each part file.
                Assert.Equal(4, local.Calls.FindAll(c => c == "POST /api/FilePost/UploadMultipleFiles").Count);
                // The part files are counted against all eight files, rounded half to even:
                // 12.5 gives 12, 25, and 37.5 gives 38.
                Assert.Equal(new[] { "12 E0.prt", "25 E1.prt", "38 E2.prt" }, progress.FindAll(p => p.EndsWith(".prt")).ToArray());
                // The last report is always 100, with this text as the client sends it.
                Assert.Equal("100 UpladFiles", progress[progress.Count - 1]);
            }
        }
    }
}
