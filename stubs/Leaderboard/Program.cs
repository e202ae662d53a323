// Stand-in for the game's leaderboard server (not available here): ids, ranks, top lists and results, kept in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

static class Program
{
    static readonly object gate = new object();
    static int lastId;
    // uid -> level -> best time, as the string the client sent
    static readonly Dictionary<string, Dictionary<string, string>> best = new Dictionary<string, Dictionary<string, string>>();

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0], CultureInfo.InvariantCulture) : 8790;
        string prefix = "http://127.0.0.1:" + port + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Console.WriteLine("leaderboard on " + prefix);
        while (true)
        {
            HttpListenerContext context = listener.GetContext();
            ThreadPool.QueueUserWorkItem(_ => Handle(context));
        }
    }

    static void Handle(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath.Trim('/');
        int status = 200;
        string answer, shown = request.Url.PathAndQuery;
        lock (gate)
        {
            switch (path)
            {
                case "new":
                    answer = "p_" + (++lastId);
                    break;
                case "rank":
                    answer = Rank(request.QueryString["uid"] ?? "").ToString(CultureInfo.InvariantCulture);
                    break;
                case "top":
                    answer = Top(request.QueryString["level"] ?? "");
                    break;
                case "result":
                    var form = ParseForm(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
                    answer = Result(form);
                    shown += " uid=" + form.GetValueOrDefault("uid") + " level=" + form.GetValueOrDefault("level") + " time=" + form.GetValueOrDefault("time");
                    if (answer != "ok") status = 400;
                    break;
                default:
                    status = 404;
                    answer = "not found";
                    break;
            }
            Console.WriteLine(request.HttpMethod + " " + shown + " -> " + status + " " + answer);
        }
        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = path == "top" ? "application/json" : "text/plain";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }

    static double Number(string time) =>
        double.TryParse(time, NumberStyles.Float, CultureInfo.InvariantCulture, out double v) ? v : double.MaxValue;

    // Place among players with results: more levels with a result first, then the smaller sum of times.
    static int Rank(string uid)
    {
        if (!best.TryGetValue(uid, out var mine) || mine.Count == 0) return 0;
        var order = best.Where(p => p.Value.Count > 0)
            .OrderByDescending(p => p.Value.Count)
            .ThenBy(p => p.Value.Values.Sum(Number))
            .ThenBy(p => p.Key, StringComparer.Ordinal)
            .Select(p => p.Key).ToList();
        return order.IndexOf(uid) + 1;
    }

    // The shape TopStruct parses: {"top":[{"uid":"...","time":"..."}]}, best ten by time.
    static string Top(string level)
    {
        var items = best.Where(p => p.Value.ContainsKey(level))
            .Select(p => (uid: p.Key, time: p.Value[level]))
            .OrderBy(e => Number(e.time)).ThenBy(e => e.uid, StringComparer.Ordinal).Take(10)
            .Select(e => "{\"uid\":\"" + Escape(e.uid) + "\",\"time\":\"" + Escape(e.time) + "\"}");
        return "{\"top\":[" + string.Join(",", items) + "]}";
    }

    // Form fields uid, level, time, v, ghost, sig; keeps the player's best time for the level.
    static string Result(Dictionary<string, string> form)
    {
        if (!form.TryGetValue("uid", out string uid) || uid == "" || !form.TryGetValue("level", out string level)
            || !form.TryGetValue("time", out string time) || Number(time) == double.MaxValue)
            return "bad request";
        if (!best.TryGetValue(uid, out var levels)) best[uid] = levels = new Dictionary<string, string>();
        if (!levels.TryGetValue(level, out string old) || Number(time) < Number(old)) levels[level] = time;
        return "ok";
    }

    static Dictionary<string, string> ParseForm(string body)
    {
        var form = new Dictionary<string, string>();
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string key = eq < 0 ? pair : pair.Substring(0, eq);
            string value = eq < 0 ? "" : pair.Substring(eq + 1);
            form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
        }
        return form;
    }

    static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\"", "\\\"");
}
