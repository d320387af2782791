/*
 * Plain stand-in for the game's HTTP server (sign-in and ads are not rebuilt).
 * Listens on http://127.0.0.1:<port>/ (first argument, default 5080) and answers every endpoint
 * name the client passes to HttpURLManager.GetHttpURL: a request to <base>/<name><args>, where
 * args are what the client appends (task_gain2001/0, ad_list/3, userAccount_findAccount1), with
 * form or query fields, or a JSON body; the user comes from an access_token field or an
 * Authorization/access_token/token header, else the last user who got a token. Replies have the
 * shape the client's success handlers read. State lives in memory only. game_config and game_prop
 * come from Resources/Config (second argument, or found from the working directory upwards). A
 * user is created on user_register; an ad finishes at once. An unknown endpoint answers HTTP 404,
 * a request with no signed-in user HTTP 401, a refused action code 500 with msg.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using LitJson;

class Prop
{
    public int propId, num, power, propStatus;
    public Dictionary<string, object> Json() => Server.O("propId", propId, "num", num, "power", power, "propStatus", propStatus);
}

class Progress { public int total, today; public string day; }

class TaskDef
{
    public int id, type, need, rewardId, reward; public bool daily; public string content, title;
    public TaskDef(int id, int type, int need, bool daily, int rewardId, int reward, string content, string title)
    {
        this.id = id; this.type = type; this.need = need; this.daily = daily; this.rewardId = rewardId;
        this.reward = reward; this.content = content; this.title = title;
    }
    public string Rewards() => "[{\"id\":" + rewardId + ",\"value\":" + reward + "}]";
}

class User
{
    public string name, password, fullName, uid, uuid, createTime, token, openId = "", imgUrl = "", phone = "";
    public long gold, redPacket;
    public int vitality, level = 1;
    public Dictionary<int, Prop> props = new Dictionary<int, Prop>();
    public Dictionary<int, int> costs = new Dictionary<int, int>();
    public List<string> signs = new List<string>();
    public Dictionary<int, Progress> progress = new Dictionary<int, Progress>();
    public Dictionary<int, string> gained = new Dictionary<int, string>();
    public List<Dictionary<string, object>> withdraws = new List<Dictionary<string, object>>();
    public List<string> ads = new List<string>();
    public List<int> ecpm = new List<int>();
}

class Req
{
    public string name, headerToken;
    public List<string> args = new List<string>();
    public Dictionary<string, string> f = new Dictionary<string, string>();
    public JsonData body;
    public string S(string k) => f.TryGetValue(k, out var v) ? v : null;
    public int I(string k, int d = 0) => (int)Server.Num(f, k, d);
    public int Arg(int i, int d = 0) => i < args.Count && int.TryParse(args[i], out var v) ? v : d;
    public List<int> Ints(string k) => body != null && body.IsObject && ((System.Collections.IDictionary)body).Contains(k) && body[k].IsArray
        ? Enumerable.Range(0, body[k].Count).Select(i => int.Parse(body[k][i].ToString(), CultureInfo.InvariantCulture)).ToList() : new List<int>();
}

static class Server
{
    const int GOLD = 2;
    static readonly int[] StartItems = { 100, 101, 201, 301 }; // bar, first table, first staff, first dish
    static readonly string[] Names = {
        "versionInfo", "user_find", "user_register", "user_token", "user_auth", "user_info", "user_ping",
        "game_info", "update_vitality", "game_config", "game_prop", "user_prop", "user_add", "user_addList",
        "user_cost", "user_costList", "user_costPropInfo", "user_ecpm", "ad_list", "ad_finish", "ad_h5",
        "userAccount_findAccount", "userAccount_changeAmount", "withdraw_list", "withdraw_create",
        "withdraw_withdrawDayList", "findWithdraw", "withdrawAccount_create", "withdrawAccount_findWithdraw",
        "prizeInfo_info", "prizeInfo_prizewinning", "prizeInfo_list", "prizeInfo_gain", "profitTaskinfo_list",
        "profitTaskinfo_detail", "profitTaskinfo_gain", "profitTaskinfo_reset", "single_battleList",
        "battle_total", "battle_list", "battle_scoreUpdate", "battle_gain", "battle_gainProps", "battle_reset",
        "task_list", "task_detail", "task_gain", "task_unGainNum", "task_checkFinishTask", "task_resetStatus",
        "sign_list", "sign_gain", "device_match", "device_report" };

    // Task ids and types as the client's windows read them: day tab types 16/17/14/11, target tab
    // 4/6/36 (ids 2010-2055 shown, content groups a chain), level tasks type 6 (ids 2060-2074),
    // check-in days type 1, target counter type 39, video views type 17.
    static readonly List<TaskDef> Tasks = new List<TaskDef> {
        new TaskDef(2001, 16, 3, true, 1, 1000, "0", "完成3个每日任务"),
        new TaskDef(2002, 17, 5, true, 1, 1000, "0", "观看5个视频"),
        new TaskDef(2010, 4, 100, false, GOLD, 500, "1", "累计接待100位客人"),
        new TaskDef(2011, 4, 500, false, GOLD, 2000, "1", "累计接待500位客人"),
        new TaskDef(2200, 39, int.MaxValue, false, GOLD, 0, "0", "目标任务"),
    };

    static readonly Dictionary<string, User> users = new Dictionary<string, User>();
    static readonly Dictionary<string, User> tokens = new Dictionary<string, User>();
    static User last;
    static int nextUid = 10001;
    static readonly Dictionary<string, object> config = new Dictionary<string, object>();
    static readonly List<object> gameProps = new List<object>();

    static void Main(string[] a)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        for (int lv = 2; lv <= 6; lv++) Tasks.Add(new TaskDef(2058 + lv, 6, lv, false, 1, 10000, "0", "餐厅达到" + lv + "级"));
        for (int d = 1; d <= 7; d++) Tasks.Add(new TaskDef(2100 + d, 1, d, false, 1, 3000, "0.3", "累计打卡" + d + "天"));
        int port = a.Length > 0 ? int.Parse(a[0]) : 5080;
        LoadConfig(a.Length > 1 ? a[1] : FindConfigDir());
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
        while (true)
        {
            var c = listener.GetContext();
            int status = 200;
            object reply;
            try
            {
                var req = Parse(c);
                reply = req == null ? Err(status = 404, "unknown endpoint") : Answer(req, ref status);
            }
            catch (Exception e)
            {
                reply = Err(status = 500, e.Message);
            }
            Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " -> " + status);
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(JsonMapper.ToJson(reply));
                c.Response.StatusCode = status;
                c.Response.ContentType = "application/json; charset=utf-8";
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
            catch (Exception e) { Console.Error.WriteLine("GameServer: reply not sent: " + e.Message); }
        }
    }

    static string FindConfigDir()
    {
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Resources", "Config")))
                    return Path.Combine(d.FullName, "Resources", "Config");
        return null;
    }

    static JsonData Rows(string dir, string table)
    {
        string path = dir == null ? null : Path.Combine(dir, table + ".json");
        try
        {
            if (path != null && File.Exists(path)) return JsonMapper.ToObject(File.ReadAllText(path));
        }
        catch (Exception e) { Console.Error.WriteLine("GameServer: can't read " + path + ": " + e.Message); }
        Console.Error.WriteLine("GameServer: no " + table + " in " + (dir ?? "(no Resources/Config found)"));
        return null;
    }

    static void LoadConfig(string dir)
    {
        var cfg = Rows(dir, "cfg_pconfig");
        if (cfg != null && cfg.IsArray)
            for (int i = 0; i < cfg.Count; i++) config[cfg[i]["key"].ToString()] = cfg[i]["value"]?.ToString() ?? "";
        foreach (var table in new[] { "cfg_pitem", "cfg_pmenu", "cfg_pstaff" })
        {
            var rows = Rows(dir, table);
            if (rows != null && rows.IsArray)
                for (int i = 0; i < rows.Count; i++)
                    gameProps.Add(O("propId", int.Parse(rows[i]["id"].ToString()), "name", rows[i]["name"]?.ToString() ?? ""));
        }
        foreach (int id in StartItems)
            if (gameProps.Count > 0 && !gameProps.Any(p => (int)((Dictionary<string, object>)p)["propId"] == id))
                Console.Error.WriteLine("GameServer: starting item " + id + " is not in the config tables");
        Console.WriteLine("GameServer: " + config.Count + " config keys, " + gameProps.Count + " props from " + dir);
    }

    static Req Parse(HttpListenerContext c)
    {
        var req = new Req();
        var segs = c.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(WebUtility.UrlDecode).ToList();
        for (int i = 0; i < segs.Count && req.name == null; i++)
        {
            req.name = Names.Where(n => segs[i].StartsWith(n, StringComparison.Ordinal)).OrderByDescending(n => n.Length).FirstOrDefault();
            if (req.name != null)
                req.args = new[] { segs[i].Substring(req.name.Length) }.Concat(segs.Skip(i + 1)).Where(s => s != "").ToList();
        }
        if (req.name == null) return null;
        foreach (string k in c.Request.QueryString.AllKeys)
            if (k != null) req.f[k] = c.Request.QueryString[k];
        string text;
        using (var r = new StreamReader(c.Request.InputStream, Encoding.UTF8)) text = r.ReadToEnd().Trim();
        if (text.StartsWith("{") || text.StartsWith("["))
        {
            req.body = JsonMapper.ToObject(text);
            if (req.body.IsObject) foreach (var kv in Flat(req.body)) req.f[kv.Key] = kv.Value;
        }
        else
            foreach (var pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                req.f[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
        string auth = c.Request.Headers["Authorization"];
        req.headerToken = auth != null ? auth.Replace("Bearer ", "").Trim() : c.Request.Headers["access_token"] ?? c.Request.Headers["token"];
        return req;
    }

    static Dictionary<string, string> Flat(JsonData obj)
    {
        var f = new Dictionary<string, string>();
        if (obj != null && obj.IsObject)
            foreach (string k in obj.Keys)
                if (obj[k] != null && !obj[k].IsArray && !obj[k].IsObject) f[k] = obj[k].ToString();
        return f;
    }

    public static double Num(Dictionary<string, string> f, string k, double d) =>
        f.TryGetValue(k, out var v) && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out var x) ? x : d;

    public static Dictionary<string, object> O(params object[] kv)
    {
        var o = new Dictionary<string, object>();
        for (int i = 0; i < kv.Length; i += 2) o[(string)kv[i]] = kv[i + 1];
        return o;
    }

    static Dictionary<string, object> Ok(object data = null) => O("code", 200, "msg", "success", "data", data ?? new Dictionary<string, object>());
    static Dictionary<string, object> Err(int code, string msg) => O("code", code, "msg", msg);
    static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    static string Day() => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

    static object Answer(Req r, ref int status)
    {
        switch (r.name)
        {
            case "versionInfo": return Ok(O("version", 0, "subVersion", 0, "forceState", false, "downloadFile", ""));
            case "user_find":
                return users.TryGetValue(r.S("userName") ?? "", out var found) ? UserFields(found) : O("error_code", "-1", "msg", "user not found");
            case "user_register": return UserFields(Register(r));
            case "user_token":
                if (!users.TryGetValue(r.S("username") ?? "", out var tu) || (r.S("password") ?? "") != tu.password)
                    return O("error", "invalid_grant", "error_description", "unknown user or wrong password");
                tu.token ??= Guid.NewGuid().ToString("N");
                tokens[tu.token] = last = tu;
                return O("access_token", tu.token, "token_type", "bearer", "expires_in", 86400);
        }
        string token = r.S("access_token") ?? r.headerToken;
        User u = token != null && tokens.TryGetValue(token, out var byToken) ? byToken : last;
        if (u == null)
        {
            if (r.name == "user_info") return O("error_code", "-1", "msg", "not signed in");
            return Err(status = 401, "not signed in");
        }
        int type;
        switch (r.name)
        {
            case "user_info":
                if (!string.IsNullOrEmpty(r.S("openId"))) u.openId = r.S("openId");
                return UserFields(u);
            case "game_info": return Ok(GameInfo(u));
            case "update_vitality": u.vitality += r.I("reward"); return Ok(O("vitality", u.vitality));
            case "game_config":
                var cfg = r.args.Count == 0 ? config : config.Where(kv => kv.Key == r.args[0]).ToDictionary(kv => kv.Key, kv => kv.Value);
                return Ok(JsonMapper.ToJson(cfg)); // the client parses data as a JSON string
            case "game_prop": return Ok(gameProps);
            case "user_prop": return Ok(u.props.Values.Select(p => (object)p.Json()).ToList());
            case "user_add": return Ok(Change(u, r.f, 1));
            case "user_cost": return Ok(Change(u, r.f, -1));
            case "user_addList":
            case "user_costList":
                var list = new List<object>();
                for (int i = 0; r.body != null && r.body.IsArray && i < r.body.Count; i++)
                    list.Add(Change(u, Flat(r.body[i]), r.name == "user_addList" ? 1 : -1));
                return Ok(list);
            case "user_costPropInfo": return Ok(O("propId", r.Arg(0), "num", u.costs.GetValueOrDefault(r.Arg(0))));
            case "user_ecpm": u.ecpm = r.Ints("ecpmList").TakeLast(10).ToList(); return Ok();
            case "ad_list": return Ok(u.ads.Select(t => (object)O("time", t)).ToList());
            case "ad_finish": u.ads.Add(Now()); return Ok(O("adNum", u.ads.Count));
            case "userAccount_findAccount": return Ok(Account(u, r.Arg(0, 1)));
            case "userAccount_changeAmount":
                long delta = (long)Num(r.f, "changeAmount", 0);
                if (u.redPacket + delta < 0) return Err(500, "余额不足！");
                u.redPacket += delta;
                return Ok(Account(u, r.I("currencyId", 1)));
            case "withdraw_list": return Ok(u.withdraws);
            case "withdraw_withdrawDayList": return Ok(u.withdraws.Where(w => ((string)w["createTime"]).StartsWith(Day())).ToList());
            case "findWithdraw":
            case "withdrawAccount_findWithdraw":
            case "withdraw_create":
            case "withdrawAccount_create":
                long amount = (long)Num(r.f, r.f.ContainsKey("amount") ? "amount" : "num", 0);
                string refused = WithdrawRefusal(u, r.I("choose"), amount);
                if (refused != null) return Err(500, refused);
                if (r.name.EndsWith("_create"))
                {
                    u.redPacket -= amount;
                    u.withdraws.Add(O("choose", r.I("choose"), "amount", amount, "totalAmount", amount / 10000.0, "createTime", Now(), "payState", 0));
                }
                return Ok(Account(u, r.I("currencyId", 1)));
            case "task_list": return Ok(TasksOf(r.Ints("typeids")).Select(t => (object)O("id", t.id, "typeid", t.type, "title", t.title, "content", t.content, "rewards", t.Rewards(), "value", t.need)).ToList());
            case "task_detail": return Ok(TasksOf(r.Ints("typeids")).Select(t => (object)Detail(u, t)).ToList());
            case "task_unGainNum":
                var ids = r.args.Count == 0 ? new List<int>() : r.args[0].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
                return Ok(TasksOf(ids).Count(t => Done(u, t) >= t.need && !Gained(u, t)));
            case "task_checkFinishTask":
                var byId = Tasks.FirstOrDefault(t => t.id == r.I("taskid", -1));
                type = byId != null ? byId.type : r.I("typeid", -1);
                if (type < 0) return Err(500, "no task");
                var p = Prog(u, type);
                p.today += r.I("num", 1);
                p.total += r.I("num", 1);
                return Ok(O("typeid", type, "finishNum", p.today, "totalFinishNum", p.total));
            case "task_gain":
                var task = Tasks.FirstOrDefault(t => t.id == r.Arg(0));
                if (task == null) return Err(500, "no such task");
                if (Done(u, task) < task.need) return Err(500, "任务未完成");
                if (Gained(u, task)) return Err(500, "已领取!");
                u.gained[task.id] = Day();
                if (task.rewardId == GOLD) u.gold += task.reward; else u.redPacket += task.reward;
                return Ok(O("taskId", task.id, "rewards", task.Rewards()));
            case "sign_list": return Ok(u.signs.AsEnumerable().Reverse().Select(t => (object)O("time", t)).ToList());
            case "sign_gain":
                if (u.signs.Any(t => t.StartsWith(Day()))) return Err(500, "今日已签到");
                u.signs.Add(Now());
                Prog(u, 1).total++;
                return Ok(O("time", u.signs[^1], "signNum", u.signs.Count));
            case "prizeInfo_list": case "profitTaskinfo_list": case "single_battleList": case "battle_list":
                return Ok(new List<object>());
            default: return Ok(); // user_auth, user_ping, ad_h5, prize/profit/battle actions, task_resetStatus, device_*
        }
    }

    static User Register(Req r)
    {
        string name = r.S("userName") ?? "";
        if (users.TryGetValue(name, out var u)) return u;
        u = new User { name = name, password = r.S("password") ?? name, fullName = r.S("fullName") ?? name, uid = (nextUid++).ToString(), uuid = Guid.NewGuid().ToString("N"), createTime = Now() };
        foreach (int id in StartItems) u.props[id] = new Prop { propId = id, num = 1, power = 1 };
        return users[name] = u;
    }

    static Dictionary<string, object> UserFields(User u) =>
        O("uid", u.uid, "uuid", u.uuid, "userName", u.name, "fullName", u.fullName, "phone", u.phone, "openId", u.openId, "imgUrl", u.imgUrl, "createTime", u.createTime);

    static Dictionary<string, object> GameInfo(User u)
    {
        var d = O("uid", u.uid, "fullName", u.fullName, "level", u.level, "sharecode", u.uid, "vitality", u.vitality, "income", u.gold);
        if (u.ecpm.Count > 0) d["ecpm"] = string.Join(",", u.ecpm);
        return d;
    }

    static Dictionary<string, object> Account(User u, int currencyId) => O("currencyId", currencyId, "amount", u.redPacket);

    // user_add (sign 1) / user_cost (sign -1): num and income (gold) move by the sign, propPower
    // adds to the power (buying sends num 1 power 1, upgrading num 0 power 1), propStatus is set,
    // level sets the user's restaurant level. Prop 2 is the gold itself.
    static Dictionary<string, object> Change(User u, Dictionary<string, string> f, int sign)
    {
        int id = (int)Num(f, "propId", 0);
        u.gold += sign * (long)Num(f, "income", 0);
        if (f.ContainsKey("level")) u.level = (int)Num(f, "level", u.level);
        if (sign < 0) u.costs[id] = u.costs.GetValueOrDefault(id) + 1;
        if (id == GOLD) return O("propId", GOLD, "num", u.gold);
        if (!u.props.TryGetValue(id, out var p)) u.props[id] = p = new Prop { propId = id };
        p.num = Math.Max(0, p.num + sign * (int)Num(f, "num", 0));
        if (sign > 0) p.power += (int)Num(f, "propPower", 0);
        if (f.ContainsKey("propStatus")) p.propStatus = (int)Num(f, "propStatus", 0);
        return p.Json();
    }

    static string WithdrawRefusal(User u, int choose, long amount)
    {
        if (amount <= 0) return "请选择提现额度！";
        if (u.redPacket < amount) return "余额不足！";
        if (u.withdraws.Any(w => (int)w["choose"] == choose)) return "只能提取一次哦！";
        if (u.withdraws.Any(w => ((string)w["createTime"]).StartsWith(Day()))) return "今日已提现";
        return null;
    }

    static IEnumerable<TaskDef> TasksOf(List<int> types) => Tasks.Where(t => types.Count == 0 || types.Contains(t.type));

    static Progress Prog(User u, int type)
    {
        if (!u.progress.TryGetValue(type, out var p)) u.progress[type] = p = new Progress();
        if (p.day != Day()) { p.day = Day(); p.today = 0; }
        return p;
    }

    static int Done(User u, TaskDef t) => t.type == 6 ? u.level : t.daily ? Prog(u, t.type).today : Prog(u, t.type).total;

    static bool Gained(User u, TaskDef t) => u.gained.TryGetValue(t.id, out var d) && (!t.daily || d == Day());

    static Dictionary<string, object> Detail(User u, TaskDef t)
    {
        int done = Done(u, t);
        return O("id", t.id, "taskId", t.id, "typeid", t.type, "finish", done >= t.need ? 1 : 0, "gain", Gained(u, t) ? 1 : 0,
            "rate", (int)Math.Min(100L, done * 100L / t.need), "hidden", 0,
            "finishNum", Prog(u, t.type).today, "totalFinishNum", t.type == 6 ? u.level : Prog(u, t.type).total);
    }
}
