// Stand-in for the game's server (not its code): serves api.php and error.php to the game, which
// reaches it as its HTTP proxy. Requests and answers are encoded as API.cs does, with the game's
// own L4_Blowfish and the key table read from API. Users live in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using MiniJSON;

public class GameServer
{
    class User
    {
        public string id, uniqueKey, apiUpdateKey;
        public long updateCount;
        public int lastUpdateTime;
        public Dictionary<string, object> data;
        public HashSet<string> usedKeys = new HashSet<string>();
    }

    static readonly Dictionary<string, long> productDia = new Dictionary<string, long> {
        { "test_dia", 100 }, { "start_dash", 1000 }, { "dia200", 200 }, { "dia1100", 1100 }, { "dia2500", 2500 }, { "dia8000", 8000 },
    };

    public bool maintenance;
    public string needUpdateVersion = "0";
    public long startDia;
    public readonly List<string> reports = new List<string>();
    readonly Dictionary<string, User> users = new Dictionary<string, User>();
    readonly Dictionary<string, string> links = new Dictionary<string, string>();
    readonly HashSet<string> paidOrders = new HashSet<string>();
    readonly TcpListener listener;
    readonly System.Random random = new System.Random();

    public GameServer(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
    }

    public static void Main(string[] args)
    {
        GameServer server = new GameServer(int.Parse(args[0]));
        for (int i = 1; i < args.Length; i++)
        {
            if (args[i] == "--maintenance") server.maintenance = true;
            if (args[i] == "--need-update") server.needUpdateVersion = args[++i];
            if (args[i] == "--dia") server.startDia = long.Parse(args[++i]);
        }
        server.Start();
        Console.WriteLine("GameServer listening on 127.0.0.1:" + args[0]);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(Listen) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Stop();
    }

    /// <summary>
    /// A plain HTTP/1.1 loop on loopback: the game sends proxy-style requests for any host, which
    /// HttpListener would refuse by their Host header.
    /// </summary>
    void Listen()
    {
        while (true)
        {
            TcpClient client;
            try { client = listener.AcceptTcpClient(); }
            catch (Exception) { return; }
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                string requestLine = reader.ReadLine();
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string body;
                lock (users)
                {
                    try
                    {
                        Uri url = new Uri(new Uri("http://localhost/"), requestLine.Split(' ')[1]);
                        body = Answer(url.AbsolutePath, HttpUtility.ParseQueryString(url.Query)["a"]);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("GameServer: bad request " + e.Message);
                        body = "error";
                    }
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }

    static string Key(string field)
    {
        return (string)typeof(API).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
    }

    static Dictionary<string, string> Keys(string mode)
    {
        var table = (Dictionary<string, Dictionary<string, string>>)typeof(API).GetField("keySetting", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        return table[mode];
    }

    string Answer(string path, string a)
    {
        if (path.EndsWith("error.php"))
        {
            string key = (string)typeof(SendException).GetField("decodeKey", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            string report = L4_Blowfish.GetWebclapBlowfishDecodedText(a, key);
            reports.Add(report);
            Console.WriteLine("GameServer: error report " + report);
            return "ok";
        }

        var request = (Dictionary<string, object>)Json.Deserialize(L4_Blowfish.GetWebclapBlowfishDecodedText(a, Key("modeDecodeKey")));
        string mode = (string)request["mode"];
        Dictionary<string, string> keys = Keys(mode);
        string inner = ((string)request["value"]).Substring(2);
        inner = L4_Blowfish.GetWebclapBlowfishDecodedText(inner, keys["key2"]);
        inner = L4_Blowfish.GetWebclapBlowfishDecodedText(inner, keys["key1"]);
        string value = (string)((Dictionary<string, object>)Json.Deserialize(inner))["value"];

        List<object> errors = new List<object>();
        object response = null;
        try { response = Handle(mode, value); }
        catch (Exception e)
        {
            errors.Add(mode + ": " + e.Message);
        }
        var answer = new Dictionary<string, object> {
            { "error", errors },
            { "serverSetting", new Dictionary<string, object> {
                { "isMaintenance", maintenance ? "1" : "0" },
                { "needUpdateVersionAndroid", needUpdateVersion },
                { "needUpdateVersionIOS", needUpdateVersion },
                { "serverTime", "" + DateTimeOffset.UtcNow.ToUnixTimeSeconds() },
            } },
            { "response", response },
        };
        string text = L4_Blowfish.GetWebclapBlowfishEncodedText(Json.Serialize(answer), keys["key3"]);
        text = L4_Blowfish.GetWebclapBlowfishEncodedText(text, keys["key4"]);
        return RandomChar() + RandomChar() + text;
    }

    string RandomChar()
    {
        const string chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        return chars.Substring(random.Next(chars.Length), 1);
    }

    static string Text(object value)
    {
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    object Handle(string mode, string value)
    {
        var args = Json.Deserialize(value) as Dictionary<string, object>;
        switch (mode)
        {
            case "login":
                User user = users.ContainsKey(value) ? users[value] : null;
                if (user == null)
                {
                    user = new User { id = Guid.NewGuid().ToString("N").Substring(0, 12), uniqueKey = value };
                    users[value] = user;
                    if (startDia > 0) SetDia(user, startDia);
                    Console.WriteLine("GameServer: new user " + user.id);
                }
                user.apiUpdateKey = Guid.NewGuid().ToString("N");
                Console.WriteLine("GameServer: login " + user.id);
                return UserAnswer(user, true);
            case "reloadUserData":
                return UserAnswer(ById(value), false);
            case "saveUserData":
                return Save(ById(Text(args["userId"])), args);
            case "useDia":
                return UseDia(ById(Text(args["userId"])), args);
            case "payAndroid":
                User payer = ById(Text(args["userId"]));
                var purchase = (Dictionary<string, object>)Json.Deserialize(Text(args["originalJson"]));
                // A receipt sent again (its answer was lost) is answered without a second credit.
                if (paidOrders.Add(Text(purchase["orderId"]))) SetDia(payer, Dia(payer) + productDia[Text(purchase["productId"])]);
                Console.WriteLine("GameServer: " + payer.id + " bought " + purchase["productId"] + ", dia " + Dia(payer));
                return new Dictionary<string, object> { { "error", "" } };
            case "AccountLinkOldData":
                string linked;
                if (!links.TryGetValue(Text(args["uniqueKey"]), out linked)) return new Dictionary<string, object>();
                User old = ById(linked);
                return new Dictionary<string, object> { { "id", old.id }, { "lastUpdateTime", "" + old.lastUpdateTime } };
            case "AccountLinkSet":
                links[Text(args["uniqueKey"])] = ById(Text(args["userId"])).id;
                Console.WriteLine("GameServer: linked " + args["uniqueKey"] + " to " + args["userId"]);
                return new Dictionary<string, object> { { "error", "" } };
            default:
                throw new ArgumentException("unknown mode");
        }
    }

    User ById(string id)
    {
        foreach (User user in users.Values)
        {
            if (user.id == id) return user;
        }
        throw new ArgumentException("unknown user " + id);
    }

    Dictionary<string, object> UserAnswer(User user, bool withId)
    {
        var answer = new Dictionary<string, object> {
            { "API", new Dictionary<string, object> { { "apiUpdateKey", user.apiUpdateKey } } },
            { "UserData", user.data },
        };
        if (withId) answer["userId"] = user.id;
        return answer;
    }

    long Dia(User user)
    {
        return user.data != null && user.data.ContainsKey("dia") ? long.Parse(Text(user.data["dia"])) : startDia;
    }

    void SetDia(User user, long dia)
    {
        if (user.data == null) user.data = new Dictionary<string, object>();
        user.data["dia"] = "" + dia;
    }

    Dictionary<string, object> Save(User user, Dictionary<string, object> args)
    {
        var answer = new Dictionary<string, object> { { "error", "" } };
        long count = long.Parse(Text(args["updateCallCount"]));
        if (Text(args["apiUpdateKey"]) != user.apiUpdateKey)
        {
            answer["error"] = "Update key was changed";
        }
        else if (count < user.updateCount)
        {
            answer["error"] = "Already processed data";
        }
        else
        {
            SetDia(user, Dia(user));
            foreach (var kv in (Dictionary<string, object>)args["dataArray"])
            {
                if (kv.Key != "dia") user.data[kv.Key] = Text(kv.Value);
            }
            user.updateCount = count + 1;
            user.lastUpdateTime = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Console.WriteLine("GameServer: " + user.id + " saved " + string.Join(", ", ((Dictionary<string, object>)args["dataArray"]).Keys));
        }
        answer["nextUpdateCount"] = "" + user.updateCount;
        return answer;
    }

    Dictionary<string, object> UseDia(User user, Dictionary<string, object> args)
    {
        var answer = new Dictionary<string, object> { { "error", "" } };
        string uniqueKey = Text(args["uniqueKey"]);
        long useCount = long.Parse(Text(args["useCount"]));
        if (user.usedKeys.Contains(uniqueKey))
        {
            answer["error"] = "Already processed data";
        }
        else if (Dia(user) < useCount)
        {
            answer["error"] = "InsufficientDiaCount";
        }
        else
        {
            user.usedKeys.Add(uniqueKey);
            SetDia(user, Dia(user) - useCount);
            foreach (var kv in (Dictionary<string, object>)Json.Deserialize(Text(args["afterUseStatusJson"])))
            {
                user.data[kv.Key] = Text(kv.Value);
            }
            Console.WriteLine("GameServer: " + user.id + " used " + useCount + " dia for " + args["logKey"] + ", dia " + Dia(user));
        }
        return answer;
    }
}
