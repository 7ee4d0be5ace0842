// Stand-in for the game's server: the ranking (best score a player, top five and five around the caller)
// and the era packs, on a loopback address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Web;

namespace GameServer
{
    public class Server
    {
        class Player { public string imie, name; public int score; }

        HttpListener listener = new HttpListener();
        List<Player> players = new List<Player>();

        public static Server start(string prefix)
        {
            Server server = new Server();
            server.listener.Prefixes.Add(prefix);
            server.listener.Start();
            server.listener.BeginGetContext(server.serve, null);
            return server;
        }

        public void stop() { listener.Close(); }

        void serve(IAsyncResult result)
        {
            HttpListenerContext context;
            try { context = listener.EndGetContext(result); listener.BeginGetContext(serve, null); }
            catch (Exception) { return; }
            string path = context.Request.Url.AbsolutePath;
            byte[] body;
            if (path.EndsWith("/rank") && context.Request.HttpMethod == "POST")
            {
                string form = new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                body = Encoding.UTF8.GetBytes(rank(HttpUtility.ParseQueryString(form)));
            }
            else if (path.Contains("/obb/"))
                body = Encoding.UTF8.GetBytes("era pack " + path.Substring(path.LastIndexOf('/') + 1));
            else
            {
                context.Response.StatusCode = 404;
                body = new byte[0];
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        string rank(System.Collections.Specialized.NameValueCollection form)
        {
            lock (players)
            {
                string imie = form["imie"];
                Player me = players.Find(p => p.imie == imie);
                if (me == null) players.Add(me = new Player { imie = imie });
                me.name = form["name"];
                me.score = Math.Max(me.score, int.Parse(form["score"]));
                List<Player> order = players.OrderByDescending(p => p.score).ToList();
                Func<Player, string[]> row = p => new[] { p == me ? "1" : "0", (order.IndexOf(p) + 1).ToString(), p.name, p.score.ToString() };
                int from = Math.Max(0, Math.Min(order.IndexOf(me) - 2, order.Count - 5));
                return JsonSerializer.Serialize(new Dictionary<string, object> {
                    { "code", "0" },
                    { "toplist", order.Take(5).Select(row) },
                    { "rangelist", order.Skip(from).Take(5).Select(row) } });
            }
        }
    }
}
