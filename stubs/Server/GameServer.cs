// Stand-in for the game's two online hosts (the promotion status host and the partner back-end): plain HTTP on
// 127.0.0.1 that answers the promotion flag and the partner endpoints in the shape the game reads them.
// dotnet run --project stubs/Server -- [--port N] [--promo 1|0] [--award TOKEN]...
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

public class GameServer
{
    readonly TcpListener listener;
    readonly bool promoLive;
    readonly HashSet<string> awardTokens;
    int sessions;
    public readonly List<string> Requests = new List<string>();
    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    // Port 0 takes a free one.
    public GameServer(int port, bool promoLive, IEnumerable<string> awardTokens)
    {
        this.promoLive = promoLive;
        this.awardTokens = new HashSet<string>(awardTokens);
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    public void Stop() { listener.Stop(); }

    public static void Main(string[] args)
    {
        int port = 8080;
        bool promo = false;
        var tokens = new List<string>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--promo") promo = args[i + 1] == "1";
            else if (args[i] == "--award") tokens.Add(args[i + 1]);
        }
        var server = new GameServer(port, promo, tokens);
        Console.WriteLine("game server on http://127.0.0.1:" + server.Port + " (promotion " + (promo ? "live" : "not live") + ")");
        Task.Delay(-1).Wait();
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            string[] request = ReadLine(stream).Split(' ');
            int length = 0;
            for (string h; (h = ReadLine(stream)).Length > 0;)
                if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(h.Substring(15).Trim());
            var body = new byte[length];
            for (int read = 0; read < length;) read += stream.Read(body, read, length - read);
            string text = Encoding.UTF8.GetString(body);
            string path = request[1].Split('?')[0];
            string line = request[0] + " " + path + (text.Length > 0 ? " " + text : "");
            lock (Requests) Requests.Add(line);
            Console.WriteLine(line);
            string reply = Answer(path, text);
            byte[] answer = Encoding.UTF8.GetBytes(reply ?? "not found");
            string head = (reply == null ? "HTTP/1.1 404 Not Found" : "HTTP/1.1 200 OK") + "\r\nContent-Type: text/plain\r\nContent-Length: " + answer.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(answer);
        }
    }

    string Answer(string path, string body)
    {
        switch (path)
        {
            case "/zalvano/is-zalvano-live": return promoLive ? "1" : "0";
            case "/startSession": return "{\"session_token\":\"session-" + System.Threading.Interlocked.Increment(ref sessions) + "\"}";
            case "/award": // a token given to the server is good for one award
                bool good;
                lock (awardTokens) good = awardTokens.Remove(Field(body, "token") ?? "");
                return "{\"success\":\"" + (good ? "true" : "false") + "\"}";
            case "/updateSession": case "/logEvent": case "/facebook_register": return "{\"success\":\"true\"}";
        }
        return null;
    }

    // A field of a JSON or form body.
    static string Field(string body, string name)
    {
        if (body.TrimStart().StartsWith("{"))
            return JsonDocument.Parse(body).RootElement.TryGetProperty(name, out JsonElement v) ? v.ToString() : null;
        return body.Split('&').Select(p => p.Split('=', 2)).Where(p => p[0] == name).Select(p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : "")).FirstOrDefault();
    }

    static string ReadLine(Stream s)
    {
        var sb = new StringBuilder();
        for (int b; (b = s.ReadByte()) >= 0 && b != '\n';) if (b != '\r') sb.Append((char)b);
        return sb.ToString();
    }
}
