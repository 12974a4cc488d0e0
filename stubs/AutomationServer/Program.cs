// Replacement for the automation server (not the real server): only the routes the add-in calls.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AutomationServer
{
    /// <summary>
    /// An HTTP server on 127.0.0.1:port. The /api routes answer in the client's BaseResponseDto
    /// shape {Code, Msg, MsgType, Data} after a login ticket check; /Files/App_Update/ serves the
    /// files of the update folder.
    /// </summary>
    public class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Routes routes;
        private readonly string updateDir;
        private Thread loop;

        public int Port { get; }

        public Server(int port, string dataDir, string updateDir)
        {
            Port = port;
            this.updateDir = Path.GetFullPath(updateDir);
            routes = new Routes(new Store(dataDir));
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            loop = new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = listener.GetContext(); }
                    catch (Exception) { break; }
                    ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
                }
            }) { IsBackground = true };
            loop.Start();
        }

        public void Stop()
        {
            if (!listener.IsListening) return;
            listener.Stop();
            listener.Close();
        }

        public void Dispose() => Stop();

        private void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            try
            {
                if (path.StartsWith("/Files/App_Update/", StringComparison.OrdinalIgnoreCase))
                {
                    ServeUpdateFile(ctx, Uri.UnescapeDataString(path.Substring("/Files/App_Update/".Length)));
                    return;
                }
                var request = new Request(ctx.Request);
                string key = ctx.Request.HttpMethod + " " + path;
                if (key.Equals("POST /api/auth/login", StringComparison.OrdinalIgnoreCase))
                {
                    Reply(ctx, 200, Ok(routes.Login(request)));
                    return;
                }
                var handler = routes.Find(key);
                if (handler == null)
                {
                    Reply(ctx, 404, Fail(404, "No route " + key));
                    return;
                }
                if (!routes.IsTicketValid(ctx.Request.Headers["Authorization"]))
                {
                    Reply(ctx, 401, Fail(401, "Token missing or not valid"));
                    return;
                }
                Reply(ctx, 200, Ok(handler(request)));
            }
            catch (ApiError e)
            {
                Reply(ctx, 200, Fail(e.Code, e.Message));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(path + ": " + e);
                Reply(ctx, 500, Fail(500, e.Message));
            }
        }

        private static JObject Ok(object data) =>
            new JObject { ["Code"] = 200, ["Msg"] = "", ["MsgType"] = "success", ["Data"] = data == null ? JValue.CreateNull() : JToken.FromObject(data) };

        private static JObject Fail(int code, string msg) =>
            new JObject { ["Code"] = code, ["Msg"] = msg, ["MsgType"] = "error", ["Data"] = JValue.CreateNull() };

        private static void Reply(HttpListenerContext ctx, int status, JObject body)
        {
            Send(ctx, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(body.ToString(Formatting.None)));
        }

        private static void Send(HttpListenerContext ctx, int status, string contentType, byte[] bytes)
        {
            try
            {
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = contentType;
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("reply failed: " + e.Message);
            }
        }

        /// <summary>
        /// The version text (Lanrelor.txt), the update notes and the update archive (Lanrelor.zip)
        /// come from the update folder; the query string (?Id=ticks) is ignored.
        /// </summary>
        private void ServeUpdateFile(HttpListenerContext ctx, string name)
        {
            string file = Path.GetFullPath(Path.Combine(updateDir, name.Replace('\\', '/').TrimStart('/')));
            if (!file.StartsWith(updateDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
                return;
            }
            string type = file.EndsWith(".txt", StringComparison.OrdinalIgnoreCase) ? "text/plain; charset=utf-8" : "application/octet-stream";
            Send(ctx, 200, type, File.ReadAllBytes(file));
        }

        /// <summary>Arguments: port, data folder, update folder.</summary>
        public static int Main(string[] args)
        {
            if (args.Length < 3 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: mono AutomationServer.exe <port> <data folder> <update folder>");
                return 2;
            }
            var server = new Server(port, args[1], args[2]);
            server.Start();
            Console.WriteLine("Automation server replacement listening on http://127.0.0.1:" + port + "/ (data: " + Path.GetFullPath(args[1]) + ", updates: " + Path.GetFullPath(args[2]) + ")");
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }

    /// <summary>An error the client sees as a response Code other than 200 with a message.</summary>
    public class ApiError : Exception
    {
        public int Code { get; }
        public ApiError(int code, string message) : base(message) { Code = code; }
    }

    /// <summary>Query values and the body (JSON or multipart) of one request.</summary>
    public class Request
    {
        public HttpListenerRequest Raw { get; }
        public byte[] Body { get; }

        public Request(HttpListenerRequest raw)
        {
            Raw = raw;
            using (var ms = new MemoryStream())
            {
                if (raw.HasEntityBody) raw.InputStream.CopyTo(ms);
                Body = ms.ToArray();
            }
        }

        public string Query(string name) => Raw.QueryString[name];

        public JToken Json()
        {
            if (Body.Length == 0) throw new ApiError(400, "Request body is empty");
            return Store.Parse(Encoding.UTF8.GetString(Body));
        }
    }
}
