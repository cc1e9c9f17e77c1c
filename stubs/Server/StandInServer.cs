// Stand-in for the game's servers, one small HTTP server on 127.0.0.1:
//   /newword.json              the online config (newword.json beside this program)
//   /cgi-bin/cgi_newword?info= the sync endpoint: an "update" is stored per id; a "pull" is answered
//                              with that id's stored info, encoded the way FacebookModel.decrypt reads it
//   /IAP_NewWord.php           the receipt check: always "no"
// Start: dotnet run --project stubs/Server -- [port]   (default 8080)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public sealed class StandInServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Dictionary<string, string> stored = new Dictionary<string, string>();
    public readonly List<string> Requests = new List<string>();
    public int Port { get; private set; }

    public static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        using (var server = new StandInServer(port))
        {
            Console.WriteLine("stand-in server on http://127.0.0.1:" + server.Port + "/");
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }

    public StandInServer(int port)
    {
        Port = port;
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    /// <summary>The host-name setting that points the game's URLs at this server.</summary>
    public string HostsSetting
    {
        get
        {
            string a = "127.0.0.1:" + Port;
            return "www.puzzle-host.example=" + a + ",sync.example=" + a + ",verify.example=" + a;
        }
    }

    public string StoredInfo(string id) { lock (stored) return stored.TryGetValue(id, out var s) ? s : null; }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); } catch (Exception) { return; }
            try { Handle(context); } catch (Exception e) { Console.Error.WriteLine(e); context.Response.StatusCode = 500; }
            finally { context.Response.Close(); }
        }
    }

    void Handle(HttpListenerContext context)
    {
        string path = context.Request.Url.AbsolutePath;
        lock (Requests) Requests.Add(path);
        string body;
        if (path == "/newword.json")
            body = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "newword.json"));
        else if (path == "/cgi-bin/cgi_newword")
            body = Sync(context.Request.QueryString["info"]);
        else if (path == "/IAP_NewWord.php")
            body = "no";
        else { context.Response.StatusCode = 404; body = "not found"; }
        Console.WriteLine(context.Request.HttpMethod + " " + path + " -> " + (body.Length > 60 ? body.Substring(0, 60) + "..." : body));
        var bytes = Encoding.UTF8.GetBytes(body);
        context.Response.ContentType = "text/plain; charset=utf-8";
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    /// <summary>Stores an update; answers a pull with the stored info of that id (empty when none).</summary>
    string Sync(string info)
    {
        if (string.IsNullOrEmpty(info)) return "";
        string json = Decode(info);
        using (var doc = JsonDocument.Parse(json))
        {
            var root = doc.RootElement;
            string id = root.GetProperty("id").GetString();
            string type = root.TryGetProperty("type", out var t) ? t.GetString() : "";
            if (type == "pull")
            {
                string saved = StoredInfo(id);
                return saved == null ? "" : Encode(saved);
            }
            lock (stored) stored[id] = json;
            return "ok";
        }
    }

    /// <summary>Base64 of the UTF-8 text, the part before the padding reversed (the game's sync encoding).</summary>
    static string Flip(string s)
    {
        int index = s.IndexOf('=');
        string head = index < 0 ? s : s.Substring(0, index), tail = index < 0 ? "" : s.Substring(index);
        var chars = head.ToCharArray();
        Array.Reverse(chars);
        return new string(chars) + tail;
    }
    public static string Decode(string info) { return Encoding.UTF8.GetString(Convert.FromBase64String(Flip(info))); }
    public static string Encode(string json)
    {
        var sb = new StringBuilder();
        foreach (char c in Flip(Convert.ToBase64String(Encoding.UTF8.GetBytes(json))))
            if (char.IsAsciiLetterOrDigit(c)) sb.Append(c); else sb.Append('%').Append(((int)c).ToString("x2"));
        return sb.ToString();
    }

    public void Dispose() { listener.Stop(); listener.Close(); }
}
