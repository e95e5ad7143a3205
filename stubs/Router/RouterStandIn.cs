// Stand-in for the router device (not the real router). It binds only to a loopback address, answers
// the UDP router search on port 10506 and serves the router's web API under
// http://<address>:10506/milera/ the way ApiService calls it. Every reply is computed from the
// in-memory RouterState. Tests start it in their own process; by hand: `dotnet run --project stubs/Router`.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MileRa.Apis;
using RestSharp;
using R = MileRa.Apis.ApiResponse;
using V = MileRa.Apis.ApiValues;

namespace MileRa.Stubs
{
    /// <summary>
    /// ルーターが持つ状態。応答はすべてここから作る。テストはここを読んで操作の結果を確かめる。
    /// </summary>
    public class RouterState
    {
        public int Version = 2;
        public string Mac = "02:00:00:00:00:01", Model = "MR-STANDIN", Type = "milera";
        public bool SetupMode;                 // true: 設定モード (検索応答の wpsstatus)
        public string User, Pass;              // 管理者アカウント
        public HashSet<string> Sessions = new HashSet<string>(); // ログイン済みのクライアント (apikey から時刻を除いたもの)
        public R.Wan Wan = new R.Wan { mode = "router", type = "dhcp", user = "", pass = "", ip = "", subnetmask = "", gateway = "", dns1 = "", dns2 = "" };
        public R.Ssids Ssids = new R.Ssids
        {
            available5g = true,
            main2g = new R.Ssid { ssid = "milera-2g", pass = "main2gpass", type = "WPA2 AES", band = "2.4GHz" },
            main5g = new R.Ssid { ssid = "milera-5g", pass = "main5gpass", type = "WPA2 AES", band = "5GHz" },
        };
        public R.Ssid Lan;                     // 子機・中継器モードでつなぐ先
        public List<R.Ssid> Neighbours = new List<R.Ssid>
        {
            new R.Ssid { ssid = "neighbour-2g", pass = "", type = "WPA2 AES", band = "2.4GHz" },
            new R.Ssid { ssid = "neighbour-5g", pass = "", type = "WPA/WPA2 Mixed", band = "5GHz" },
            new R.Ssid { ssid = "cafe-free", pass = "", type = "なし", band = "2.4GHz" },
        };
        public int ScanLeft;                   // COMPLETE の前に返す未完了の応答の数
        public List<V.Filter> Filters = new[] { "小学生", "中学生", "高校生", "SNS", "ゲーム", "動画" }
            .Select((n, i) => new V.Filter { id = i, name = n, enabled = true }).ToList();
        public List<V.Recommend> Recommends = new List<V.Recommend>();
        public List<V.Device> Devices = new List<V.Device>();
        public Dictionary<string, List<V.History>> Histories = new Dictionary<string, List<V.History>>();
        public V.WPSStatus Wps = V.WPSStatus.IDLE;
        public int WpsPolls;
        public string WpsType;                 // id 00:00:00:00:00:00 で予告された機器の種類
        public int Added;                      // WPS で加えた機器の数 (MAC に使う)

        public RouterState(string user, string pass, bool setupMode)
        {
            User = user; Pass = pass; SetupMode = setupMode;
            Recommends.Add(Preset(0, "小学生", 0, true, true, "1:00", "7:00", "19:00"));
            Recommends.Add(Preset(1, "中学生", 1, true, true, "2:00", "6:00", "21:00"));
            Recommends.Add(Preset(2, "高校生", 2, true, false, "3:00", "6:00", "23:00"));
            Recommends.Add(Preset(3, "制限なし", 0, false, false, "0:00", "0:00", "0:00"));
            AddDevice("AA:BB:CC:00:00:01", "3DS", "たろうの3DS", "Nintendo", 0, "0:45", "192.168.1.10", false);
            AddDevice("AA:BB:CC:00:00:02", "PS", "はなこのVita", "Sony", 3, "24:00", "192.168.1.11", false);
            AddDevice("AA:BB:CC:00:00:03", "Wii", "リビングのWii", "Nintendo", 1, "0:00", null, true);
            Histories["AA:BB:CC:00:00:01"] = Enumerable.Range(0, 12).Select(i => new V.History
            { time = "2024/05/01 " + (16 + i / 6) + ":" + (i % 6) + "0", filter = i % 3 == 0 ? "ブロック" : "許可", url = "http://example.com/page" + i }).ToList();
        }

        V.Recommend Preset(int id, string name, int filter, bool on, bool timer, string limit, string start, string stop)
        {
            var f = Clone(Filters[filter]);
            f.enabled = on;
            var day = Enumerable.Repeat(on, 7).ToList();
            return new V.Recommend { id = id, name = name, filter = f, timer = new V.Timer { timerEnabled = timer, scheduleEnabled = on, limit = limit, start = start, stop = stop, day = day } };
        }

        public V.Device AddDevice(string mac, string type, string name, string vendor, int preset, string remaining, string ip, bool removed)
        {
            var d = new V.Device { id = mac, type = type, name = name, vendor = vendor, recommend = Clone(Recommends[preset]),
                status = new V.ClientStatus { remaining = remaining, connected = ip != null, ip = ip, removed = removed } };
            Devices.Add(d);
            return d;
        }

        public static T Clone<T>(T a) { return SimpleJson.DeserializeObject<T>(SimpleJson.SerializeObject(a)); }
    }

    /// <summary>
    /// ルーターの代替。new RouterStandIn(...).Start() で待ち受け、Dispose() で止めてポートを放す。
    /// </summary>
    public class RouterStandIn : IDisposable
    {
        public const int Port = 10506;
        const string SearchBody = "sytemex_router_search", NewDevice = "00:00:00:00:00:00";
        public readonly IPAddress Address;
        public readonly RouterState State;
        public TextWriter Log;                 // null: 要求を記録しない
        HttpListener http;
        UdpClient udp;
        volatile bool stopped;

        public RouterStandIn(string address = "127.0.0.2", string user = "admin", string pass = "password", bool setupMode = false)
        {
            Address = IPAddress.Parse(address);
            if (!IPAddress.IsLoopback(Address)) throw new ArgumentException("ループバックアドレスのみ使えます: " + address);
            State = new RouterState(user, pass, setupMode);
        }

        public RouterStandIn Start()
        {
            udp = new UdpClient(new IPEndPoint(Address, Port));
            http = new HttpListener();
            http.Prefixes.Add("http://" + Address + ":" + Port + "/milera/");
            http.Start();
            Loop(() =>
            {
                IPEndPoint from = null;
                var body = Encoding.ASCII.GetString(udp.Receive(ref from)).Trim();
                if (body != SearchBody) return;
                R.RouterInfo info;
                lock (State) info = new R.RouterInfo { type = State.Type, model = State.Model, mac = State.Mac, ip = Address.ToString(), currentMode = State.Wan.mode,
                    selectableModes = new List<string> { "router", "ap", "converter", "repeater" }, availablep2p = false, wpsstatus = State.SetupMode };
                var b = Encoding.UTF8.GetBytes(SimpleJson.SerializeObject(info));
                udp.Send(b, b.Length, from);
            });
            Loop(() => Serve(http.GetContext()));
            return this;
        }

        void Loop(Action step)
        {
            new Thread(() =>
            {
                while (!stopped)
                    try { step(); }
                    catch (Exception e) { if (!stopped && Log != null) Log.WriteLine(e.Message); }
            }) { IsBackground = true }.Start();
        }

        void Serve(HttpListenerContext c)
        {
            var raw = c.Request.RawUrl;
            int i = raw.IndexOf('?');
            var q = new Dictionary<string, string>();
            if (i >= 0)
                foreach (var kv in raw.Substring(i + 1).Split('&').Where(a => a != ""))
                {
                    int e = kv.IndexOf('=');
                    Func<string, string> d = a => Uri.UnescapeDataString(a.Replace('+', ' '));
                    q[d(e < 0 ? kv : kv.Substring(0, e))] = e < 0 ? "" : d(kv.Substring(e + 1));
                }
            object reply;
            lock (State) reply = Reply(i < 0 ? raw : raw.Substring(0, i), q);
            var body = reply == null ? "" : SimpleJson.SerializeObject(reply);
            if (Log != null) Log.WriteLine(raw.Split('?')[0] + " -> " + body);
            var bytes = Encoding.UTF8.GetBytes(body);
            c.Response.StatusCode = reply == null ? 404 : 200;
            c.Response.ContentType = "application/json; charset=utf-8";
            c.Response.ContentLength64 = bytes.Length;
            c.Response.OutputStream.Write(bytes, 0, bytes.Length);
            c.Response.Close();
        }

        static object Err(string code, string message)
        {
            return new Dictionary<string, object> { { "error", new R.ErrorResponse { code = code, message = message } } };
        }

        /// <summary>
        /// 一つの要求への応答。null はそのパスが無いこと (404)。
        /// </summary>
        object Reply(string path, Dictionary<string, string> q)
        {
            var s = State;
            Func<string, string> p = k => q.ContainsKey(k) ? q[k] : null;
            var seg = path.Split('/').Where(a => a != "").Skip(1).ToList(); // "milera" の後
            if (seg.Count > 1)
            {
                if (seg[seg.Count - 2] != s.Version.ToString()) return null;
                seg.RemoveAt(seg.Count - 2);
            }
            var op = string.Join("/", seg);
            if (op == "getversion") return new R.VersionInfo { version = s.Version };
            var key = p("apikey");
            if (key == null || key.Length < 10) return Err("apikey.error", "apikey がありません");
            var client = key.Substring(0, key.Length - 10);
            if (op == "login")
            {
                s.Sessions.Remove(client);
                if ((p("user") ?? "") != s.User) return Err("user.error", "ユーザー名が違います");
                if ((p("pass") ?? "") != s.Pass) return Err("pass.error", "パスワードが違います");
                s.Sessions.Add(client);
                return new R.LoginResult();
            }
            if (!s.Sessions.Contains(client)) return Err("apikey.error", "ログインしていません");
            var id = p("id") ?? "";
            var dev = s.Devices.FirstOrDefault(a => a.id == id);
            switch (op)
            {
                case "setup/getwaninfo": return new R.WanInfo { wan = s.Wan, ssids = s.Ssids, user = s.User, pass = s.Pass, key = "" };
                case "setup/startscan": s.ScanLeft = 1; return new R.StartScanResult();
                case "setup/getaplist":
                    if (s.ScanLeft > 0 && s.ScanLeft-- > 0) return new R.ApList { status = "SCANNING", aplist = new List<R.Ssid>() };
                    return new R.ApList { status = "COMPLETE", aplist = s.Neighbours };
                case "setup/setup": return Setup(p);
                case "kidstimer2/getstatus": return new R.WanStatus { connected = true };
                case "kidstimer2/getinfo":
                    if (id != "" && dev == null) return Err("id.error", "機器がありません: " + id);
                    return new R.DeviceList { devices = id == "" ? s.Devices : new List<V.Device> { dev } };
                case "kidstimer2/updateinfo": return UpdateInfo(p, id, dev);
                case "kidstimer2/gethistory":
                    if (dev == null) return Err("id.error", "機器がありません: " + id);
                    return new R.HistoryList { histories = s.Histories.ContainsKey(id) ? s.Histories[id] : new List<V.History>() };
                case "kidstimer2/getrecommend": return new R.RecommendList { recommends = s.Recommends };
                case "kidstimer2/getfilter": return new R.FilterList { filters = s.Filters };
                case "kidstimer2/startwps": s.Wps = V.WPSStatus.START; s.WpsPolls = 0; return new R.StartWPSResult();
                case "kidstimer2/cancelwps": s.Wps = V.WPSStatus.IDLE; s.WpsType = null; return new R.CancelWPSResult();
                case "kidstimer2/getwpsstatus":
                    if (s.Wps == V.WPSStatus.DETECTED)
                    {
                        s.Wps = V.WPSStatus.COMPLETE;
                        int n = ++s.Added;
                        var type = s.WpsType ?? "Other";
                        s.AddDevice("02:00:00:00:01:" + n.ToString("X2"), type, type + "-" + n, "", 3, "24:00", "192.168.1." + (100 + n), false);
                        s.WpsType = null;
                    }
                    else if (s.Wps == V.WPSStatus.START && s.WpsPolls++ > 0) s.Wps = V.WPSStatus.DETECTED;
                    return new R.WpsStatus { status = V.WPSStatusHelper.name(s.Wps) };
                case "kidstimer2/getpass":
                    var m = s.Ssids.main2g ?? new R.Ssid();
                    return new R.MainSSidInfo { ssid = m.ssid ?? "", pass = m.pass ?? "" };
                case "kidstimer2/getlicense": return new R.LicenseInfo { key = "", expiration = "" };
                case "kidstimer2/updatelicense": return Err("license.error", "ライセンスキーが正しくありません");
            }
            return null;
        }

        object Setup(Func<string, string> p)
        {
            var s = State;
            var w = s.Wan;
            if (!string.IsNullOrEmpty(p("key"))) return Err("license.error", "ライセンスキーが正しくありません");
            if (p("wanMode") != null) w.mode = V.ModeHelper.name(V.ModeHelper.parse(p("wanMode")));
            if (p("wanType") != null) w.type = V.WanTypeHelper.name(V.WanTypeHelper.parse(p("wanType")));
            w.user = p("wanUser") ?? w.user; w.pass = p("wanPass") ?? w.pass;
            w.ip = p("wanIp") ?? w.ip; w.subnetmask = p("wanSubnet") ?? w.subnetmask; w.gateway = p("wanGateway") ?? w.gateway;
            w.dns1 = p("wanDns1") ?? w.dns1; w.dns2 = p("wanDns2") ?? w.dns2;
            s.Ssids.main2g = Ssid(p, s.Ssids.main2g, "main", "2g");
            s.Ssids.main5g = Ssid(p, s.Ssids.main5g, "main", "5g");
            s.Ssids.guest2g = Ssid(p, s.Ssids.guest2g, "guest", "2g");
            s.Ssids.guest5g = Ssid(p, s.Ssids.guest5g, "guest", "5g");
            s.Lan = Ssid(p, s.Lan, "lan", "");
            s.User = p("user") ?? s.User; s.Pass = p("pass") ?? s.Pass;
            s.SetupMode = false;
            return new R.SetupResult();
        }

        static R.Ssid Ssid(Func<string, string> p, R.Ssid cur, string pre, string suf)
        {
            string name = p(pre + "Ssid" + suf), pass = p(pre + "Pass" + suf), type = p(pre + "Type" + suf);
            if (name == null && pass == null && type == null) return cur;
            var a = cur ?? new R.Ssid { ssid = "", pass = "", type = "WPA2 AES", band = suf == "5g" ? "5GHz" : "2.4GHz" };
            a.ssid = name ?? a.ssid; a.pass = pass ?? a.pass;
            if (type != null) a.type = V.EncryptionTypeHelper.name(V.EncryptionTypeHelper.parse(type));
            return pre == "guest" && a.ssid == "" ? null : a;
        }

        object UpdateInfo(Func<string, string> p, string id, V.Device d)
        {
            var s = State;
            if (id == NewDevice && p("type") != null) { s.WpsType = p("type"); return new R.UpdateInfoResult(); }
            if (d == null) return Err("id.error", "機器がありません: " + id);
            int n; bool b;
            d.type = p("type") ?? d.type; d.name = p("name") ?? d.name;
            if (int.TryParse(p("recommend"), out n))
            {
                var preset = s.Recommends.FirstOrDefault(a => a.id == n);
                if (preset != null) d.recommend = RouterState.Clone(preset); else d.recommend.id = n;
            }
            var r = d.recommend; var t = r.timer;
            if (int.TryParse(p("filter"), out n))
                r.filter = new V.Filter { id = n, name = s.Filters.Where(a => a.id == n).Select(a => a.name).FirstOrDefault() ?? "", enabled = r.filter.enabled };
            if (bool.TryParse(p("filterEnabled"), out b)) r.filter.enabled = b;
            if (bool.TryParse(p("timerEnabled"), out b)) t.timerEnabled = b;
            if (bool.TryParse(p("scheduleEnabled"), out b)) t.scheduleEnabled = b;
            t.limit = p("timerLimit") ?? t.limit; t.start = p("timerStart") ?? t.start; t.stop = p("timerStop") ?? t.stop;
            if (p("timerDay") != null) t.day = p("timerDay").Split(',').Select(a => a == "true").ToList();
            if (bool.TryParse(p("removed"), out b)) d.status.removed = b;
            return new R.UpdateInfoResult();
        }

        public void Dispose()
        {
            if (stopped) return;
            stopped = true;
            if (http != null) http.Close();
            if (udp != null) udp.Close();
        }

        /// <summary>
        /// Router.exe [--address 127.0.0.2] [--user admin] [--pass password] [--setup]
        /// --setup は設定モードで始める (アカウントを指定しなければ工場出荷時と同じ空のアカウント)。
        /// </summary>
        public static void Main(string[] args)
        {
            string address = "127.0.0.2", user = null, pass = null;
            bool setup = false;
            for (int i = 0; i < args.Length; i++)
            {
                var a = args[i];
                if (a == "--setup") setup = true;
                else if (i + 1 < args.Length && a == "--address") address = args[++i];
                else if (i + 1 < args.Length && a == "--user") user = args[++i];
                else if (i + 1 < args.Length && a == "--pass") pass = args[++i];
                else { Console.Error.WriteLine("使い方: Router.exe [--address 127.0.0.2] [--user admin] [--pass password] [--setup]"); Environment.Exit(2); }
            }
            using (var r = new RouterStandIn(address, user ?? (setup ? "" : "admin"), pass ?? (setup ? "" : "password"), setup) { Log = Console.Out }.Start())
            {
                Console.WriteLine("ルーター代替: http://" + address + ":" + Port + "/milera/ と UDP " + Port + (setup ? " (設定モード)" : "") + "。Enter で終了。");
                if (Console.ReadLine() == null) Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
