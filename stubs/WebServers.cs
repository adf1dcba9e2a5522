// Stand-in for the web servers the game reaches: its API at api.duckgame.example
// (/api/duck_life_space/user_update.php, duck_update.php, user_login.php), the time page
// nist.time.gov/actualtime.cgi, the reachability page google.com/, and profile pictures at
// /<id>/picture (the host maps the picture host, e.g. graph.facebook.com, here). One small HTTP server on
// 127.0.0.1 at a free port serves them all; the host maps those host names to it through WWW's setting.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class GameWebServer
{
    class User
    {
        public string data01 = "", data02 = "";
        public Dictionary<string, string> ratings = new Dictionary<string, string>();
    }

    static readonly object gate = new object();
    static Dictionary<string, User> users = new Dictionary<string, User>();
    static TcpListener listener;

    public static int Port { get; private set; }

    /// <summary>Starts the server with an empty store at a free port on 127.0.0.1 and returns the
    /// port; while it runs, a second call returns the same port.</summary>
    public static int Start()
    {
        lock (gate)
        {
            if (listener != null) return Port;
            users = new Dictionary<string, User>();
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            TcpListener mine = listener;
            new Thread(() => Accept(mine)) { IsBackground = true, Name = "GameWebServer" }.Start();
            return Port;
        }
    }

    static void Accept(TcpListener l)
    {
        while (true)
        {
            TcpClient client;
            try { client = l.AcceptTcpClient(); }
            catch (Exception) { return; }   // stopped
            ThreadPool.QueueUserWorkItem(_ => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream ns = client.GetStream();
                StreamReader reader = new StreamReader(ns, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                if (requestLine == null) return;
                string line;
                // The headers, the Host header among them, are read and thrown away, so every host
                // name mapped here gets the same answers chosen by path alone, whereas each real
                // server answers only for its own paths.
                while (!string.IsNullOrEmpty(line = reader.ReadLine())) { }   // headers; GET has no body
                string[] parts = requestLine.Split(' ');
                int status = 400;
                string type = "text/plain", body = "bad request";
                if (parts.Length >= 2)
                {
                    string target = parts[1];
                    if (target.StartsWith("http://") || target.StartsWith("https://")) target = new Uri(target).PathAndQuery;
                    int q = target.IndexOf('?');
                    string path = q < 0 ? target : target.Substring(0, q);
                    Dictionary<string, string> query = ParseQuery(q < 0 ? "" : target.Substring(q + 1));
                    status = Answer(path, query, out type, out body);
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                string head = "HTTP/1.1 " + status + " " + (status == 200 ? "OK" : status == 404 ? "Not Found" : "Bad Request") + "\r\n"
                    + "Content-Type: " + type + "; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                ns.Write(headBytes, 0, headBytes.Length);
                ns.Write(bytes, 0, bytes.Length);
                ns.Flush();
            }
            catch (IOException) { }
            catch (SocketException) { }
        }
    }

    static Dictionary<string, string> ParseQuery(string q)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        foreach (string pair in q.Split('&'))
        {
            if (pair.Length == 0) continue;
            int eq = pair.IndexOf('=');
            string k = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            d[k] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
        }
        return d;
    }

    static int Answer(string path, Dictionary<string, string> query, out string type, out string body)
    {
        type = "application/json";
        // Every request for the root gets this fixed one-line page with status 200, unlike
        // google.com, which serves its full search page there.
        if (path == "/")
        {
            type = "text/html";
            body = "<html><body>reachable</body></html>";
            return 200;
        }
        if (path == "/actualtime.cgi")
        {
            type = "text/xml";
            long micro = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).Ticks / 10;
            body = "<timestamp time=\"" + micro + "\" delay=\"0\"/>";
            return 200;
        }
        // The body is the plain text "picture" sent as image/png, so a client gets a few bytes
        // that no image decoder can read, unlike the real picture host, which answers with actual
        // image data.
        if (path.EndsWith("/picture"))
        {
            type = "image/png";
            body = "picture";
            return 200;
        }
        const string api = "/api/duck_life_space/";
        string username;
        if (!path.StartsWith(api) || (path != api + "user_update.php" && path != api + "duck_update.php" && path != api + "user_login.php"))
        {
            type = "text/plain";
            body = "not found";
            return 404;
        }
        if (!query.TryGetValue("username", out username) || username.Length == 0)
        {
            body = "{\"status\":\"error: no username\"}";
            return 400;
        }
        string op = path.Substring(api.Length);
        lock (gate)
        {
            User u;
            users.TryGetValue(username, out u);
            if (op == "user_update.php")
            {
                if (u == null) users[username] = u = new User();
                string v;
                if (query.TryGetValue("data01", out v)) u.data01 = v;
                if (query.TryGetValue("data02", out v)) u.data02 = v;
                body = "{\"status\":\"ok\"}";
            }
            else if (op == "duck_update.php")
            {
                string duck, rating;
                if (!query.TryGetValue("duck_id", out duck) || !query.TryGetValue("duck_rating", out rating))
                {
                    body = "{\"status\":\"error: duck_id and duck_rating needed\"}";
                    return 400;
                }
                if (u == null) users[username] = u = new User();
                u.ratings[duck] = rating;
                body = "{\"status\":\"ok\"}";
            }
            else
            {
                // user_login.php: the saved slots asked for, URL-escaped (form encoding); slots never
                // uploaded answer empty.
                string slots;
                if (!query.TryGetValue("slots", out slots)) slots = "01,02";
                StringBuilder sb = new StringBuilder("{\"status\":\"" + (u == null ? "no such user" : "ok") + "\"");
                foreach (string s in slots.Split(','))
                {
                    string slot = s.Trim();
                    if (slot.Length == 0 || !ulong.TryParse(slot, out _)) continue;
                    string value = u == null ? "" : slot == "01" ? u.data01 : slot == "02" ? u.data02 : "";
                    sb.Append(",\"data").Append(slot).Append("\":\"").Append(WebUtility.UrlEncode(value)).Append('"');
                }
                body = sb.Append('}').ToString();
            }
        }
        return 200;
    }
}
