// Stand-in for the game's server: the HTTP listener on 127.0.0.1, the in-process start API and the console entry point.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using GameServerStandIn;

/// <summary>Starts the server stand-in; Dispose stops it. Each started server has its own fresh state.</summary>
public static class GameServerHost
{
    /// <summary>Listens on http://127.0.0.1:port/; a leaderboard day lasts GAMESERVER_DAY_SECONDS (default 86400).</summary>
    public static IDisposable Start(int port) { return Start(port, DaySeconds(), null); }

    /// <summary>The GAMESERVER_DAY_SECONDS setting, default 86400.</summary>
    public static double DaySeconds()
    {
        double day;
        string env = Environment.GetEnvironmentVariable("GAMESERVER_DAY_SECONDS");
        return !string.IsNullOrEmpty(env) && double.TryParse(env, NumberStyles.Float, CultureInfo.InvariantCulture, out day) && day > 0 ? day : 86400;
    }

    /// <summary>Listens on http://127.0.0.1:port/ with the given leaderboard day length; log (may be null) gets one line a request.</summary>
    public static IDisposable Start(int port, double daySeconds, Action<string> log)
    {
        Listener l = new Listener(port, new ServerState(daySeconds, DateTime.UtcNow), log);
        l.Begin();
        return l;
    }

    class Listener : IDisposable
    {
        readonly HttpListener http = new HttpListener();
        readonly ServerState state;
        readonly Action<string> log;
        Task loop;

        public Listener(int port, ServerState state, Action<string> log)
        {
            this.state = state; this.log = log;
            http.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        public void Begin() { http.Start(); loop = Task.Run(Accept); }

        async Task Accept()
        {
            while (http.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await http.GetContextAsync(); }
                catch (Exception) { return; }   // stopped
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string page = ctx.Request.Url.AbsolutePath.Trim('/');
            int slash = page.LastIndexOf('/');
            if (slash >= 0) page = page.Substring(slash + 1);
            Reply reply;
            try
            {
                string body;
                using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
                JObject call = JObject.Parse(body)["call_params"] as JObject;
                if (call == null) reply = Reply.Fail(0, "The request has no call_params");
                else
                {
                    if (page.Length == 0) page = (string)call["PageName"] ?? "";
                    reply = state.Handle(page, call);
                }
            }
            catch (JsonException e) { reply = Reply.Fail(0, "Unreadable request: " + e.Message); }
            catch (Exception e) { reply = Reply.Fail(0, "Server error: " + e.Message); }
            if (log != null) log(ctx.Request.HttpMethod + " " + page + " -> " + reply.status + " " + reply.message);
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply));
                ctx.Response.StatusCode = 200;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }   // client went away
        }

        public void Dispose()
        {
            if (!http.IsListening) return;
            http.Stop();
            http.Close();
            try { loop.Wait(2000); } catch (AggregateException) { }
        }
    }
}

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            string text = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAMESERVER_PORT");
            if (string.IsNullOrEmpty(text)) port = 5080;
            else if (!int.TryParse(text, out port) || port < 1 || port > 65535) { Console.Error.WriteLine("Bad port '" + text + "'"); return 2; }
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using (GameServerHost.Start(port, GameServerHost.DaySeconds(), Console.WriteLine))
            {
                Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
                stop.WaitOne();
            }
            return 0;
        }
    }
}
