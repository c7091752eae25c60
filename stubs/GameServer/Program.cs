// Stands in for the game's server: a TCP server on 127.0.0.1 that plays a script of typed
// messages, and a small HTTP file server. It holds no game rule.
// Usage, the wire format (shared with InterMsg.InterClient) and the script format: README.md,
// "Stand-in game server".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class GameServer
{
    /// <summary>A message of the script: id and typed fields ("i:5", "s:text", "s:$1").</summary>
    public class Message { public int Id; public List<string> Fields = new List<string>(); }
    public class Reply { public int Request; public string When; public Message Message; }

    public readonly List<Message> OnConnect = new List<Message>();
    public readonly List<Reply> Replies = new List<Reply>();
    public readonly Dictionary<int, string[]> RequestTypes = new Dictionary<int, string[]>();
    /// <summary>Every line printed, in order.</summary>
    public readonly List<string> Log = new List<string>();
    public int Port, HttpPort;
    public string Root = ".";

    private TcpListener mListener;
    private HttpListener mHttp;
    private readonly List<TcpClient> mClients = new List<TcpClient>();

    public static GameServer FromScript(string text)
    {
        GameServer s = new GameServer();
        int n = 0;
        foreach (string raw in text.Split('\n'))
        {
            n++;
            List<string> t = Tokens(raw.Trim());
            if (t.Count == 0 || t[0].StartsWith("#")) continue;
            try
            {
                if (t[0] == "connect") s.OnConnect.Add(ParseMessage(t, 1));
                else if (t[0] == "request") s.RequestTypes[int.Parse(t[1])] = t.Skip(2).ToArray();
                else if (t[0] == "reply")
                {
                    Reply r = new Reply { Request = int.Parse(t[1]) };
                    int at = 2;
                    if (t[2] == "when") { r.When = t[3]; at = 4; }
                    r.Message = ParseMessage(t, at);
                    s.Replies.Add(r);
                }
                else throw new FormatException("unknown entry " + t[0]);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException || e is OverflowException)
            {
                throw new FormatException("script line " + n + ": " + e.Message);
            }
        }
        return s;
    }

    static List<string> Tokens(string line)
    {
        List<string> t = new List<string>();
        StringBuilder cur = null;
        bool quoted = false;
        foreach (char c in line)
        {
            if (c == '"') { quoted = !quoted; if (cur == null) cur = new StringBuilder(); }
            else if (c == ' ' && !quoted) { if (cur != null) t.Add(cur.ToString()); cur = null; }
            else (cur = cur ?? new StringBuilder()).Append(c);
        }
        if (cur != null) t.Add(cur.ToString());
        return t;
    }

    /// <summary>Parses "ID FIELD..." from a token list; also used for one-off test messages.</summary>
    public static Message ParseMessage(List<string> t, int at)
    {
        Message m = new Message { Id = int.Parse(t[at]) };
        for (int i = at + 1; i < t.Count; i++)
        {
            if (t[i].Length < 2 || t[i][1] != ':' || "iuhs".IndexOf(t[i][0]) < 0) throw new FormatException("bad field " + t[i]);
            m.Fields.Add(t[i]);
        }
        return m;
    }

    public void Start()
    {
        mListener = new TcpListener(IPAddress.Loopback, Port);
        mListener.Start();
        Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
        Print("listening on 127.0.0.1:" + Port);
        new Thread(Accept) { IsBackground = true }.Start();
        if (HttpPort > 0)
        {
            mHttp = new HttpListener();
            mHttp.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
            mHttp.Start();
            Print("http on 127.0.0.1:" + HttpPort + ", root " + Path.GetFullPath(Root));
            new Thread(ServeHttp) { IsBackground = true }.Start();
        }
    }

    public void Stop()
    {
        mListener?.Stop();
        if (mHttp != null) mHttp.Close();
        lock (mClients) { foreach (TcpClient c in mClients) c.Close(); mClients.Clear(); }
    }

    /// <summary>Sends one message, written like a script message ("16144 i:100 ..."), to every client.</summary>
    public void Send(string message)
    {
        Message m = ParseMessage(Tokens(message), 0);
        lock (mClients) { foreach (TcpClient c in mClients) Write(c, m, null); }
    }

    void Print(string line)
    {
        lock (Log) Log.Add(line);
        Console.WriteLine(line);
    }

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient c = mListener.AcceptTcpClient();
                foreach (Message m in OnConnect) Write(c, m, null);
                lock (mClients) mClients.Add(c);
                Print("client connected");
                new Thread(() => Serve(c)) { IsBackground = true }.Start();
            }
        }
        catch (SocketException) { }
        catch (InvalidOperationException) { }
    }

    void Serve(TcpClient c)
    {
        try
        {
            Stream s = c.GetStream();
            byte[] head = new byte[4];
            while (ReadFull(s, head))
            {
                byte[] body = new byte[(head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3]];
                if (body.Length < 2 || !ReadFull(s, body)) break;
                int id = (body[0] << 8) | body[1];
                List<string> fields = Decode(id, body);
                string printed = string.Join(" ", fields);
                Print(("recv " + id + " " + printed).TrimEnd());
                foreach (Reply r in Replies)
                    if (r.Request == id && (r.When == null || printed.Contains(r.When))) Write(c, r.Message, fields);
            }
        }
        catch (IOException) { }
        catch (ObjectDisposedException) { }
        lock (mClients) mClients.Remove(c);
        Print("client closed");
    }

    static bool ReadFull(Stream s, byte[] buf)
    {
        for (int got = 0, n; got < buf.Length; got += n)
            if ((n = s.Read(buf, got, buf.Length - got)) <= 0) return false;
        return true;
    }

    /// <summary>The request's fields as "type:value", by the script's types; else its bytes in hex.</summary>
    List<string> Decode(int id, byte[] body)
    {
        List<string> f = new List<string>();
        string[] types;
        int p = 2;
        if (RequestTypes.TryGetValue(id, out types))
        {
            try
            {
                foreach (string ty in types)
                {
                    long v;
                    if (ty == "s") { int n = (int)Read(body, ref p, 2); f.Add("s:" + Encoding.UTF8.GetString(body, p, n)); p += n; continue; }
                    if (ty == "h") v = (short)Read(body, ref p, 2);
                    else if (ty == "u") v = Read(body, ref p, 4);
                    else v = (int)Read(body, ref p, 4);
                    f.Add(ty + ":" + v);
                }
                if (p == body.Length) return f;
            }
            catch (ArgumentException) { }
            f.Clear();
            f.Add("(does not match: request " + id + " " + string.Join(" ", types) + ")");
        }
        if (body.Length > 2) f.Add("hex:" + Convert.ToHexString(body, 2, body.Length - 2));
        return f;
    }

    static uint Read(byte[] b, ref int p, int n)
    {
        if (p + n > b.Length) throw new ArgumentException("short");
        uint v = 0;
        for (int i = 0; i < n; i++) v = (v << 8) | b[p++];
        return v;
    }

    void Write(TcpClient c, Message m, List<string> request)
    {
        List<byte> b = new List<byte>();
        Action<long, int> put = (v, n) => { for (int i = n - 1; i >= 0; i--) b.Add((byte)(v >> (8 * i))); };
        put(m.Id, 2);
        foreach (string field in m.Fields)
        {
            string v = field.Substring(2);
            if (v.StartsWith("$") && request != null && int.TryParse(v.Substring(1), out int k) && k >= 1 && k <= request.Count)
                v = request[k - 1].Substring(2);
            switch (field[0])
            {
                case 's': byte[] s = Encoding.UTF8.GetBytes(v); put(s.Length, 2); b.AddRange(s); break;
                case 'h': put(short.Parse(v), 2); break;
                case 'u': put(uint.Parse(v), 4); break;
                default: put(int.Parse(v), 4); break;
            }
        }
        int len = b.Count;
        b.InsertRange(0, new[] { (byte)(len >> 24), (byte)(len >> 16), (byte)(len >> 8), (byte)len });
        try { lock (c) c.GetStream().Write(b.ToArray(), 0, b.Count); }
        catch (IOException) { }
        catch (InvalidOperationException) { }
    }

    void ServeHttp()
    {
        while (mHttp.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = mHttp.GetContext(); } catch (Exception) { return; }
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            if (ctx.Request.HttpMethod == "POST") Print("post " + path + " " + FormFields(ctx.Request));
            else Print("get " + path);
            string file = Path.GetFullPath(Path.Combine(Root, path.TrimStart('/')));
            try
            {
                if (file.StartsWith(Path.GetFullPath(Root)) && File.Exists(file))
                {
                    byte[] data = File.ReadAllBytes(file);
                    ctx.Response.ContentLength64 = data.Length;
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                }
                else ctx.Response.StatusCode = 404;
                ctx.Response.Close();
            }
            catch (Exception e) when (e is IOException || e is HttpListenerException || e is InvalidOperationException) { }
        }
    }

    /// <summary>The posted form (url-encoded, as WWW sends it) as "name=value" pairs.</summary>
    static string FormFields(HttpListenerRequest req)
    {
        string text;
        using (StreamReader r = new StreamReader(req.InputStream, Encoding.UTF8)) text = r.ReadToEnd();
        List<string> pairs = new List<string>();
        foreach (string kv in text.Split('&'))
            if (kv.Length > 0) pairs.Add(Uri.UnescapeDataString(kv.Replace('+', ' ')));
        return string.Join(" ", pairs);
    }
}

static class Program
{
    static int Main(string[] args)
    {
        string script = null;
        int port = 7868, http = 0;
        string root = ".";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--http-port") http = int.Parse(args[i + 1]);
            else if (args[i] == "--root") root = args[i + 1];
            else if (args[i] == "--script") script = args[i + 1];
            else { Console.Error.WriteLine("unknown option " + args[i]); return 2; }
        }
        GameServer s = GameServer.FromScript(script == null ? "" : File.ReadAllText(script));
        s.Port = port;
        s.HttpPort = http;
        s.Root = root;
        s.Start();
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
