// Stand-in for the game's server: an HTTP server on 127.0.0.1 answering each of the game's calls
// (one POST path each, values as form fields) from an in-memory state seeded from data.json. Each
// reply is the game's own reply model as JSON, computed from the request and the state by plain
// rules; a refused request answers an HTTP error with a MessageModel.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

public partial class GameServer
{
    static readonly JsonSerializerSettings json = new JsonSerializerSettings
    {
        ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
        ObjectCreationHandling = ObjectCreationHandling.Replace,
    };

    readonly World world;
    readonly List<Account> accounts = new List<Account>();
    readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>>();
    readonly Random random = new Random(1);
    HttpListener listener;
    Thread loop;
    double nextId = 1000;

    /// <summary>What the start-up check answers: 0 an old version, 1 the current one, 2 a newer one.</summary>
    public int InitStatus = 1;
    /// <summary>The server's clock (the day decides the gem dungeon, the hour the energy gifts).</summary>
    public Func<DateTime> Now = () => DateTime.Now;
    public string Url { get; private set; }

    public GameServer(string dataPath)
    {
        world = JsonConvert.DeserializeObject<World>(File.ReadAllText(dataPath), json);
        foreach (Account seeded in world.accounts)
        {
            Complete(seeded.login);
            CompletePieces(seeded);
            seeded.oldwoman_store ??= Copy(world.oldwoman_store);
            seeded.oldman_store ??= Copy(world.oldman_store);
            accounts.Add(seeded);
            nextId = Math.Max(nextId, seeded.login.id_user + 1);
        }
        foreach (MethodInfo m in GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            if (m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(Request) && m.ReturnType != typeof(void))
            {
                MethodInfo method = m;
                routes[m.Name] = r => method.Invoke(this, new object[] { r });
            }
        }
    }

    /// <summary>A seeded player's model gets the new player's value for every list or object it leaves out.</summary>
    void Complete(LoginModel login)
    {
        foreach (FieldInfo f in typeof(LoginModel).GetFields())
        {
            object value = f.GetValue(login);
            if (value == null || value is System.Collections.IList list && list.Count == 0 && f.Name != "equipment_equipped" && f.Name != "chapter_with_chest_unreclaimed_list")
                f.SetValue(login, JsonConvert.DeserializeObject(JsonConvert.SerializeObject(f.GetValue(world.new_player), json), f.FieldType, json));
        }
    }

    /// <summary>Pieces named by id, base, rarity and level become whole pieces of the catalogue.</summary>
    void CompletePieces(Account a)
    {
        for (int i = 0; i < a.login.inventory_equipment.Count; i++)
        {
            EquipmentModel stub = a.login.inventory_equipment[i];
            EquipmentModel piece = Copy(Base((int)stub.equipment_base_id));
            piece.equipment_id = stub.equipment_id;
            piece.equipment_level = Math.Max(1, stub.equipment_level);
            SetRarity(a, piece, Math.Max(1, stub.equipment_rarity_id));
            a.login.inventory_equipment[i] = piece;
        }
    }

    /// <summary>GameServer &lt;port&gt; [--data file] [--status 0|1|2] [--date yyyy-MM-dd (the server's day; the gem dungeons open on some weekdays)]</summary>
    public static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        string data = Path.Combine(AppContext.BaseDirectory, "data.json");
        int status = 1;
        DateTime? date = null;
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") data = args[i + 1];
            if (args[i] == "--status") status = int.Parse(args[i + 1]);
            if (args[i] == "--date") date = DateTime.Parse(args[i + 1]);
        }
        var server = new GameServer(data) { InitStatus = status };
        if (date != null) server.Now = () => date.Value + DateTime.Now.TimeOfDay;
        server.Start(port);
        Console.WriteLine("Game server stand-in on " + server.Url);
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start(int port)
    {
        Url = "http://127.0.0.1:" + port + "/";
        listener = new HttpListener();
        listener.Prefixes.Add(Url);
        listener.Start();
        HttpListener serving = listener;
        loop = new Thread(() =>
        {
            while (serving.IsListening)
            {
                HttpListenerContext context;
                try { context = serving.GetContext(); }
                catch (Exception) { return; }
                lock (routes) Serve(context);
            }
        }) { IsBackground = true };
        loop.Start();
    }

    public void Stop()
    {
        if (listener == null) return;
        listener.Close();
        listener = null;
    }

    void Serve(HttpListenerContext context)
    {
        string action = context.Request.Url.AbsolutePath.Trim('/');
        int status = 200;
        object reply;
        try
        {
            var body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            if (!routes.TryGetValue(action, out Func<Request, object> route)) throw new Refused(404, "no such call: " + action);
            reply = route(new Request(body));
        }
        catch (Exception e)
        {
            Refused refused = (e as Refused) ?? (e.InnerException as Refused);
            if (refused == null) Console.Error.WriteLine(action + ": " + e);
            status = refused?.Status ?? 500;
            reply = new MessageModel { code = status, message = refused?.Message ?? "server error" };
        }
        byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(reply, json));
        try
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException)
        {
            // The game went away before its reply was written; the next requests are still served.
            Console.Error.WriteLine(action + ": reply not delivered: " + e.Message);
        }
    }

    /// <summary>A copy made through JSON, so that the state's templates stay as they are.</summary>
    static T Copy<T>(T value) => Convert<T>(value);

    /// <summary>One model read as another that shares its field names.</summary>
    static T Convert<T>(object value) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, json), json);

    /// <summary>A model with a non-public constructor.</summary>
    static T New<T>() => (T)Activator.CreateInstance(typeof(T), true);

    /// <summary>The account whose id and token the request carries; anything else is refused.</summary>
    Account Auth(Request r)
    {
        Account a = accounts.Find(x => x.login.id_user == r.Num("id_user") && x.login.token == r.Str("token"));
        if (a == null) throw new Refused(401, "not logged in");
        Refill(a);
        return a;
    }

    /// <summary>Seconds it takes to refill one point of energy, as the game's lobby counts them.</summary>
    const int SecondsPerEnergy = 300;

    /// <summary>A point of energy for each period gone by since the last count, up to max_energy.</summary>
    void Refill(Account a)
    {
        DateTime now = Now();
        if (a.login.current_energy >= a.login.max_energy || a.energy_counted == default)
        {
            a.energy_counted = now;
            return;
        }
        int points = (int)((now - a.energy_counted).TotalSeconds / SecondsPerEnergy);
        if (points > 0)
        {
            a.login.current_energy = Math.Min(a.login.max_energy, a.login.current_energy + points);
            a.energy_counted = a.energy_counted.AddSeconds(points * SecondsPerEnergy);
        }
    }

    /// <summary>The player's user data, copied field by field from the login model.</summary>
    static UserDataModel UserData(Account a)
    {
        var data = new UserDataModel();
        foreach (FieldInfo f in typeof(UserDataModel).GetFields())
        {
            FieldInfo from = typeof(LoginModel).GetField(f.Name);
            if (from == null) continue;
            object value = from.GetValue(a.login);
            f.SetValue(data, from.FieldType == f.FieldType ? value : System.Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
        }
        return data;
    }

    static void Pay(ref double purse, double price, string what)
    {
        if (purse < price) throw new Refused(409, "not enough " + what);
        purse -= price;
    }
}

/// <summary>A call's form fields.</summary>
public class Request
{
    readonly Dictionary<string, string> fields = new Dictionary<string, string>();

    public Request(string body)
    {
        foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] kv = pair.Split('=', 2);
            fields[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
        }
    }

    public string Str(string name) => fields.TryGetValue(name, out string v) ? v : "";
    public int Int(string name) => (int)Num(name);
    public double Num(string name) => double.TryParse(Str(name), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
    public T Json<T>(string name) => JsonConvert.DeserializeObject<T>(Str(name), new JsonSerializerSettings { ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor });
}

/// <summary>A request the rules refuse, answered with this HTTP status.</summary>
public class Refused : Exception
{
    public int Status { get; }
    public Refused(int status, string message) : base(message) { Status = status; }
}
