// Stand-in for the game's server: the PHP endpoints that G_HTTP posts its forms to, answered on a
// loopback URL from what the client sent, with every account kept in memory and, when started with
// a file, in that file too (read at start, written after each request that changed them).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public static class Server
    {
        class Chap { public string NUM, LV, EXP; }

        class Account
        {
            public string id;          // decoded ID
            public string nick = "";   // Base64 of the UTF-8 nick, as nick.php received it ("" until set)
            public int candy, score;
            public string info = "";   // the team that war.php stored
            public List<Chap> chaps = new List<Chap>();
        }

        static readonly object s_lock = new object();
        static readonly List<Account> s_accounts = new List<Account>();
        static readonly Random s_random = new Random();
        static readonly JsonSerializerOptions s_json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static HttpListener s_listener;
        static string s_version = "1";
        static int s_notice, s_candy;
        static string s_save, s_saved; // the file, and the accounts as it holds them
        static readonly JsonSerializerOptions s_file_json = new JsonSerializerOptions { IncludeFields = true };

        // Candy the client's own code names per item (G_IAP product names, G_HTTP.buy_Item and calc_candy).
        static readonly Dictionary<int, int> s_candy_move = new Dictionary<int, int>
        {
            { 101, 300 }, { 102, 1100 }, { 103, 3750 }, { 104, 7150 }, { 105, 14000 },
            { 141, 100 }, { 142, 200 }, { 143, 300 },
            // The stand-in's own amounts: the client names none for a claimed mission or an ad's reward.
            { 121, 20 }, { 122, 20 }, { 123, 20 }, { 124, 20 },
            { 161, 10 }, { 162, 20 }, { 163, 30 }, { 164, 40 }, { 165, 50 },
            { 201, -50 }, { 202, -150 }, { 203, -200 }, { 204, -300 }, { 205, -400 },
            { 211, -125 }, { 212, -250 }, { 213, -750 }, { 214, -1250 }, { 215, -1750 }, { 216, -2500 },
            { 221, -125 }, { 222, -300 }, { 223, -450 }, { 224, -800 },
            { 231, -5 },
        };

        /// <summary>Starts answering on a_url (e.g. "http://127.0.0.1:5000/") with no accounts.
        /// a_version is check_id's Ver (the client compares it as an integer), a_notice notice's
        /// ErrorCode (0, 1 or 2), a_candy the candy each new account starts with, a_save the file
        /// the accounts are kept in (none: memory only).</summary>
        public static void Start(string a_url, string a_version = "1", int a_notice = 0, int a_candy = 0, string a_save = null)
        {
            Stop();
            lock (s_lock)
            {
                s_accounts.Clear();
                s_save = a_save;
                s_saved = a_save != null && File.Exists(a_save) ? File.ReadAllText(a_save) : null;
                if (s_saved != null)
                    s_accounts.AddRange(JsonSerializer.Deserialize<List<Account>>(s_saved, s_file_json));
                s_version = a_version;
                s_notice = a_notice;
                s_candy = a_candy;
            }
            if (!a_url.EndsWith("/")) a_url += "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(a_url);
            listener.Start();
            s_listener = listener;
            new Thread(() => Loop(listener)) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public static void Stop()
        {
            var listener = s_listener;
            s_listener = null;
            if (listener != null) listener.Close();
        }

        static void Loop(HttpListener a_listener)
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = a_listener.GetContext(); }
                catch (Exception) { return; } // closed by Stop
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        static void Serve(HttpListenerContext a_ctx)
        {
            try
            {
                string name = a_ctx.Request.Url.AbsolutePath;
                name = name.Substring(name.LastIndexOf('/') + 1);
                var form = ReadForm(a_ctx.Request);
                object reply;
                lock (s_lock)
                {
                    reply = Answer(name, form);
                    string accounts = s_save == null ? null : JsonSerializer.Serialize(s_accounts, s_file_json);
                    if (accounts != s_saved) File.WriteAllText(s_save, s_saved = accounts);
                }
                byte[] body = reply == null ? new byte[0] : Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, reply.GetType(), s_json));
                a_ctx.Response.StatusCode = reply == null ? 404 : 200;
                a_ctx.Response.ContentType = "application/json; charset=utf-8";
                a_ctx.Response.ContentLength64 = body.Length;
                a_ctx.Response.OutputStream.Write(body, 0, body.Length);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                try { a_ctx.Response.StatusCode = 500; } catch (Exception) { }
            }
            finally { try { a_ctx.Response.Close(); } catch (Exception) { } }
        }

        // The query string and an urlencoded or multipart body, as fields.
        static Dictionary<string, string> ReadForm(HttpListenerRequest a_req)
        {
            var form = new Dictionary<string, string>();
            ParseUrlEncoded(a_req.Url.Query.TrimStart('?'), form);
            if (!a_req.HasEntityBody) return form;
            string body;
            using (var reader = new StreamReader(a_req.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            string type = a_req.ContentType ?? "";
            int b = type.IndexOf("boundary=", StringComparison.Ordinal);
            if (type.StartsWith("multipart/form-data") && b >= 0)
            {
                string boundary = "--" + type.Substring(b + 9).Trim('"');
                foreach (string part in body.Split(boundary))
                {
                    int n = part.IndexOf("name=\"", StringComparison.Ordinal), head = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    if (n < 0 || head < 0) continue;
                    string key = part.Substring(n + 6, part.IndexOf('"', n + 6) - n - 6);
                    string value = part.Substring(head + 4);
                    form[key] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
                }
            }
            else ParseUrlEncoded(body, form);
            return form;
        }

        static void ParseUrlEncoded(string a_text, Dictionary<string, string> a_form)
        {
            foreach (string pair in a_text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
                a_form[WebUtility.UrlDecode(key)] = WebUtility.UrlDecode(value);
            }
        }

        // Base64 as G_HTTP sends IDs and nicks; a '+' that arrived unescaped reads as a space.
        static string Base64(string a_value) => (a_value ?? "").Replace(' ', '+');

        static string Decode(string a_base64)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(Base64(a_base64))); }
            catch (FormatException) { return a_base64 ?? ""; }
        }

        static string Field(Dictionary<string, string> a_form, string a_key) => a_form.TryGetValue(a_key, out string v) ? v : "";

        static Account Find(string a_base64_id)
        {
            string id = Decode(a_base64_id);
            return s_accounts.FirstOrDefault(a => a.id == id);
        }

        static Account FindByNick(string a_nick) // plain text, or Base64 as userwarinfo sends it
        {
            return s_accounts.FirstOrDefault(a => a.nick != "" && Decode(a.nick) == a_nick)
                ?? s_accounts.FirstOrDefault(a => a.nick != "" && a.nick == Base64(a_nick));
        }

        static object Code(string a_code) => new { ErrorCode = a_code };

        static object Answer(string a_name, Dictionary<string, string> a_form)
        {
            Account me = Find(Field(a_form, a_name == "winlose.php" ? "MYID" : "ID"));
            switch (a_name)
            {
                case "check_id.php":
                    return new
                    {
                        ErrorCode = me == null ? "-2" : me.nick == "" ? "-1" : "0",
                        Time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                        Ver = s_version,
                    };
                case "join.php":
                    if (me != null) return Code("-1");
                    s_accounts.Add(new Account { id = Decode(Field(a_form, "ID")), candy = s_candy });
                    return Code("0");
                case "nick.php":
                {
                    if (me == null) return Code("-3");
                    string nick = Base64(Field(a_form, "NICK"));
                    if (s_accounts.Any(a => a != me && a.nick != "" && Decode(a.nick) == Decode(nick))) return Code("-2");
                    me.nick = nick;
                    return Code("0");
                }
                case "Member_Info.php":
                    if (me == null) return Code("-3");
                    return new
                    {
                        ErrorCode = "0",
                        NICK = me.nick,
                        GEM = me.candy.ToString(),
                        CHAP = me.chaps.Select(c => new { c.LV, c.EXP, c.NUM }).ToArray(),
                    };
                case "Chapter.php":
                {
                    if (me == null) return Code("-3");
                    string num = Field(a_form, "NUM");
                    Chap chap = me.chaps.FirstOrDefault(c => c.NUM == num);
                    if (chap == null) me.chaps.Add(chap = new Chap { NUM = num });
                    chap.LV = Field(a_form, "LV");
                    chap.EXP = Field(a_form, "EXP");
                    return Code("0");
                }
                case "Item_Buy.php":
                {
                    if (me == null) return Code("-3");
                    int.TryParse(Field(a_form, "IDX"), out int idx);
                    s_candy_move.TryGetValue(idx, out int move);
                    if (me.candy + move < 0) return Code("-8");
                    me.candy += move;
                    return Code("0");
                }
                case "notice.php":
                    return Code(s_notice.ToString());
                case "war.php":
                    if (me == null) return Code("-1");
                    me.info = Field(a_form, "INFO");
                    return Code("0");
                case "search.php":
                {
                    if (me == null) return Code("-3");
                    var others = s_accounts.Where(a => a != me && a.info != "").ToList();
                    Account you = others.Count > 0 ? others[s_random.Next(others.Count)] : me.info != "" ? me : null;
                    if (you == null) return Code("-1");
                    return new
                    {
                        ErrorCode = "0",
                        MYID = me.id, MYNICK = Decode(me.nick), MYINFO = me.info,
                        YOUID = you.id, YOUNICK = Decode(you.nick), YOUINFO = you.info,
                    };
                }
                case "winlose.php":
                {
                    if (me == null) return Code("-3");
                    Account you = FindByNick(Field(a_form, "YOUID"));
                    int move = Field(a_form, "WINLOSE") == "1" ? 10 : -10; // 1: I won; else I lost
                    me.score = Math.Max(0, me.score + move);
                    if (you != null && you != me) you.score = Math.Max(0, you.score - move);
                    return Code("0");
                }
                case "score.php":
                    if (me == null) return new { NICK = "", SCORE = "0" };
                    return new { NICK = Decode(me.nick), SCORE = me.score.ToString() };
                case "rank.php":
                {
                    // One league for all (LEAGUE 0 or 1); ties keep the order of joining.
                    var ranked = s_accounts.Where(a => a.nick != "" || a == me).OrderByDescending(a => a.score).ToList();
                    return new
                    {
                        ErrorCode = "0",
                        MYRANK = me == null ? 0 : ranked.IndexOf(me) + 1,
                        MYSCORE = me == null ? "0" : me.score.ToString(),
                        MYNICK = me == null ? "" : Decode(me.nick),
                        RANK = ranked.Take(100).Select((a, i) => new { NUM = i + 1, NICK = Decode(a.nick), SCORE = a.score.ToString() }).ToArray(),
                    };
                }
                case "userwarinfo.php":
                {
                    Account who = FindByNick(Decode(Field(a_form, "NICK")));
                    return new { INFO = who == null ? "" : who.info };
                }
            }
            return null;
        }
    }
}
