// Part of the stand-in for the game's account/social server: the HTTP listener and the routing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace GameServer
{
    /// <summary>
    /// Listens on 127.0.0.1 and answers the game's endpoints from the Store. Usable in-process:
    /// new Server().Start(0), then Url, Store, LastCode and Stop.
    /// </summary>
    public class Server
    {
        public Store Store { get; private set; }
        public GameData Data { get; private set; }
        public int Port { get; private set; }
        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }
        /// <summary>Where the console lines go (each request with its result, issued codes); null silences them.</summary>
        public Action<string> Log = Console.WriteLine;

        HttpListener listener;
        Thread loop;
        Dictionary<string, Func<Request, JsonData>> routes = new Dictionary<string, Func<Request, JsonData>>();
        Dictionary<string, Func<Request, byte[]>> images = new Dictionary<string, Func<Request, byte[]>>();

        public Server(string configDir = null)
        {
            Store = new Store();
            Data = new GameData(GameData.FindConfigDir(configDir));
            new AccountApi(this);
            new BattleApi(this);
            new SocialApi(this);
            new MessageApi(this);
            new RankApi(this);
            new ShopApi(this);
            new SignApi(this);
            new InviteApi(this);
            new QrApi(this);
        }

        public void Route(string path, Func<Request, JsonData> handler)
        {
            routes[path] = handler;
        }

        public void RouteImage(string path, Func<Request, byte[]> handler)
        {
            images[path] = handler;
        }

        /// <summary>Starts listening; port 0 picks a free one. Returns the port.</summary>
        public int Start(int port = 0)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                HttpListener l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try
                {
                    l.Start();
                }
                catch (HttpListenerException)
                {
                    if (port != 0 || attempt >= 5)
                    {
                        throw;
                    }
                    continue;
                }
                listener = l;
                Port = p;
                break;
            }
            loop = new Thread(Loop);
            loop.IsBackground = true;
            loop.Name = "GameServer";
            loop.Start();
            Write("GameServer listening on " + Url);
            Write("GameServer config folder: " + Data.Dir + (System.IO.Directory.Exists(Data.Dir) ? string.Empty : " (missing)"));
            return Port;
        }

        public void Stop()
        {
            if (listener != null)
            {
                try
                {
                    listener.Stop();
                    listener.Close();
                }
                catch (ObjectDisposedException)
                {
                }
                listener = null;
            }
        }

        /// <summary>The code last issued for a phone number or uid (what the text message would bring).</summary>
        public string LastCode(string phoneOrUid)
        {
            lock (Store.Sync)
            {
                return Store.LastCode(phoneOrUid);
            }
        }

        public Account Account(string uid)
        {
            lock (Store.Sync)
            {
                return Store.FindAccount(uid);
            }
        }

        public void Write(string line)
        {
            Action<string> log = Log;
            if (log != null)
            {
                log(line);
            }
        }

        /// <summary>The player's invite link, on this server.</summary>
        public string InviteUrl(Account a)
        {
            return Url + "invite?from=" + a.Uid;
        }

        static int FreePort()
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int p = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return p;
        }

        void Loop()
        {
            HttpListener l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = l.GetContext();
                }
                catch (Exception)
                {
                    break;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            try
            {
                string body = string.Empty;
                if (ctx.Request.HasEntityBody)
                {
                    using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    {
                        body = r.ReadToEnd();
                    }
                }
                string path = ctx.Request.Url.AbsolutePath.Trim('/');
                Request req = new Request(path, ctx.Request.HttpMethod, ctx.Request.Url.Query, body);
                Func<Request, byte[]> image;
                if (images.TryGetValue(path, out image) || (path.Length == 0 && req.Str("app") == "qr.get" && images.TryGetValue("qr", out image)))
                {
                    byte[] png = image(req);
                    if (png != null)
                    {
                        Write(req.Method + " /" + path + " -> image " + png.Length + " bytes");
                        Send(ctx, 200, "image/png", png);
                        return;
                    }
                    Write(req.Method + " /" + path + " -> no image (missing data)");
                    Send(ctx, 400, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(Reply.Fail(Codes.BadField).ToJson()));
                    return;
                }
                JsonData reply = Dispatch(req);
                Send(ctx, 200, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(reply.ToJson()));
            }
            catch (Exception e)
            {
                Write("GameServer error: " + e);
                try
                {
                    Send(ctx, 500, "text/plain", Encoding.UTF8.GetBytes(e.Message));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>Answers one request (also callable without HTTP, e.g. from a test).</summary>
        public JsonData Dispatch(Request req)
        {
            JsonData reply;
            Func<Request, JsonData> handler;
            lock (Store.Sync)
            {
                if (!routes.TryGetValue(req.Path, out handler))
                {
                    Write(req.Method + " /" + req.Path + " -> unknown endpoint, result 0");
                    return Reply.Fail(Codes.UnknownEndpoint);
                }
                Data.Refresh();
                Account me = Store.FindAccount(req.Str("uid"));
                if (me != null)
                {
                    me.LastSeen = Store.Now;
                }
                try
                {
                    reply = handler(req);
                }
                catch (Exception e)
                {
                    Write("GameServer error in /" + req.Path + ": " + e);
                    reply = Reply.Fail(Codes.InternalError);
                }
            }
            Write(req.Method + " /" + req.Path + " -> result " + Reply.ResultOf(reply));
            return reply;
        }

        static void Send(HttpListenerContext ctx, int status, string type, byte[] bytes)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
