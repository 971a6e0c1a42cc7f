// Stand-in for the game's servers (game, coupon, event and like API): a small HTTP server on 127.0.0.1 that WWW reaches through the http_proxy setting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Server {
	public class StubServer {
		public class Reward {
			public int compIdx, compCnt;
			public string compDesc;
			public Reward(int idx, int cnt, string desc) { compIdx = idx; compCnt = cnt; compDesc = desc; }
		}

		public class Coupon { public List<Reward> rewards = new List<Reward>(); public bool used; }

		public class Event {
			public string evtId, evtName, evtStartTime, evtEndTime;
			public List<Reward> compList = new List<Reward>();
		}

		// every table below is guarded by Sync
		public readonly object Sync = new object();
		public string ServerTimeOverride;
		public int MsgCode = 10000;
		public Dictionary<string, Coupon> Coupons = new Dictionary<string, Coupon>();
		public List<Event> Events = new List<Event>();
		public HashSet<string> ConfirmedEvents = new HashSet<string>();	// "userId|evtId"
		public HashSet<string> Likes = new HashSet<string>();				// liked authKeys
		public List<string> Requests = new List<string>();					// absolute URL of each request

		TcpListener listener;
		public int Port { get; private set; }
		public string ProxyUrl { get { return "http://127.0.0.1:" + Port; } }

		public static StubServer Start() {
			StubServer s = new StubServer();
			s.Seed();
			s.listener = new TcpListener(IPAddress.Loopback, 0);
			s.listener.Start();
			s.Port = ((IPEndPoint)s.listener.LocalEndpoint).Port;
			Thread t = new Thread(s.AcceptLoop) { IsBackground = true, Name = "StubServer" };
			t.Start();
			return s;
		}

		public void Stop() {
			listener.Stop();
		}

		void Seed() {
			Coupon gold = new Coupon();
			gold.rewards.Add(new Reward(0, 1000, "gold"));
			Coupons["GOLD1000"] = gold;
			Coupon item = new Coupon();
			item.rewards.Add(new Reward(1, 1, "item"));
			Coupons["ITEM2000"] = item;
			Event e1 = new Event { evtId = "1", evtName = "Opening event", evtStartTime = "2026-01-01 00:00:00", evtEndTime = "2099-12-31 23:59:59" };
			e1.compList.Add(new Reward(1, 500, "gold"));
			Events.Add(e1);
			Event e2 = new Event { evtId = "2", evtName = "Login bonus", evtStartTime = "2026-01-01 00:00:00", evtEndTime = "2099-12-31 23:59:59" };
			e2.compList.Add(new Reward(2, 300, "bonus"));
			Events.Add(e2);
		}

		void AcceptLoop() {
			while(true) {
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch(Exception) { return; }	// stopped
				Task.Run(() => Serve(client));	// async I/O: never blocks pool threads an in-process client needs
			}
		}

		async Task Serve(TcpClient client) {
			try {
				using(client) {
					NetworkStream stream = client.GetStream();
					string head = await ReadHead(stream);
					string type;
					byte[] body;
					int status = Handle(head, out type, out body);
					string text = "HTTP/1.1 " + (status == 200 ? "200 OK" : "404 Not Found") + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
					byte[] h = Encoding.ASCII.GetBytes(text);
					await stream.WriteAsync(h, 0, h.Length);
					await stream.WriteAsync(body, 0, body.Length);
					client.Client.Shutdown(SocketShutdown.Send);
				}
			}
			catch(Exception) {
				// client went away; nothing to do
			}
		}

		static async Task<string> ReadHead(NetworkStream stream) {
			string s = "";
			byte[] buf = new byte[4096];
			while(!s.Contains("\r\n\r\n")) {
				int n = await stream.ReadAsync(buf, 0, buf.Length);
				if(n <= 0) break;
				s += Encoding.ASCII.GetString(buf, 0, n);
			}
			int end = s.IndexOf("\r\n\r\n", StringComparison.Ordinal);
			return end >= 0 ? s.Substring(0, end) : s;
		}

		int Handle(string head, out string type, out byte[] body) {
			type = "application/json; charset=utf-8";
			string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
			string[] first = lines[0].Split(' ');
			Uri uri = null;
			if(first.Length >= 2) {
				string target = first[1];
				if(target.StartsWith("http://", StringComparison.OrdinalIgnoreCase)) {
					Uri.TryCreate(target, UriKind.Absolute, out uri);
				}
				else {
					string host = "localhost";
					foreach(string line in lines) {
						if(line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
					}
					Uri.TryCreate("http://" + host + target, UriKind.Absolute, out uri);
				}
			}
			string json = null;
			if(uri != null) {
				lock(Sync) Requests.Add(uri.AbsoluteUri);
				json = Route(uri.Host.ToLowerInvariant(), uri.AbsolutePath, ParseQuery(uri.Query), ref type);
			}
			if(json == null && uri != null && uri.Host == "game.example" && uri.AbsolutePath.StartsWith("/asset/")) {
				string asset = AssetFile(uri.AbsolutePath.Substring("/asset/".Length));
				if(asset != null) {
					type = "application/octet-stream";
					json = asset;
				}
			}
			body = Encoding.ASCII.GetBytes(json ?? "not found");
			if(json != null) return 200;
			type = "text/plain";
			return 404;
		}

		string Route(string host, string path, Dictionary<string, string> q, ref string type) {
			lock(Sync) {
				if(host == "game.example" && path == "/server/getServerTime.ctv") {
					if(MsgCode != 10000) return "{\"msgcode\":" + MsgCode + ",\"msg\":\"error\"}";
					string time = ServerTimeOverride ?? DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
					return "{\"msgcode\":10000,\"msg\":\"OK\",\"Item\":[{\"servertime\":" + Str(time) + "}]}";
				}
				if(host == "coupon.example" && path.StartsWith("/coupon/couponUs/")) {
					string name = path.Substring("/coupon/couponUs/".Length);
					if(name != "excuteChkCoupon.ctv" && name != "excuteUseCoupon.ctv" && name != "excuteUseCouponConf.ctv") return null;
					Coupon c;
					if(!Coupons.TryGetValue(Get(q, "couponNum"), out c)) return "{\"code\":\"NEC\",\"desc\":\"no such coupon\"}";
					if(name == "excuteUseCouponConf.ctv") return c.used ? "{\"code\":\"Y\",\"desc\":\"confirmed\"}" : "{\"code\":\"NUC\",\"desc\":\"not used\"}";
					if(c.used) return "{\"code\":\"AUC\",\"desc\":\"already used\"}";
					if(name == "excuteChkCoupon.ctv") return "{\"code\":\"NUC\",\"desc\":\"usable\",\"data\":" + Rewards(c.rewards) + "}";
					c.used = true;
					return "{\"code\":\"Y\",\"desc\":\"used\"}";
				}
				if(host == "event.example" && path == "/eventNew/evt/excuteGetEvt.ctv") {
					string user = Get(q, "userId");
					DateTime now = DateTime.Now;
					List<string> items = new List<string>();
					foreach(Event e in Events) {
						if(ConfirmedEvents.Contains(user + "|" + e.evtId)) continue;
						if(now < ParseTime(e.evtStartTime) || now > ParseTime(e.evtEndTime)) continue;
						items.Add("{\"evtId\":" + Str(e.evtId) + ",\"evtName\":" + Str(e.evtName) + ",\"evtStartTime\":" + Str(e.evtStartTime)
							+ ",\"evtEndTime\":" + Str(e.evtEndTime) + ",\"appId\":" + Str(Get(q, "appPackage")) + ",\"compList\":" + Rewards(e.compList) + "}");
					}
					return "{\"code\":\"310000\",\"data\":[" + string.Join(",", items) + "]}";
				}
				if(host == "event.example" && path == "/eventNew/evt/excuteConfEvtOne.ctv") {
					if(!Events.Exists(e => e.evtId == Get(q, "evtId"))) return "{\"code\":\"300000\"}";
					ConfirmedEvents.Add(Get(q, "userId") + "|" + Get(q, "evtId"));
					return "{\"code\":\"310000\"}";
				}
				if(host == "ad.example" && path == "/facebook/like/likeDay7ClickView.ctv") {
					Likes.Add(Get(q, "authKey"));
					type = "text/html; charset=utf-8";
					return "<html><body><p>Liked. You can go back to the game.</p></body></html>";
				}
				if(host == "ad.example" && (path == "/facebook/like/excuteGetLike.ctv" || path == "/facebook/like/excuteConfLike.ctv")) {
					return Likes.Contains(Get(q, "authKey")) ? "{\"code\":\"310000\"}" : "{\"code\":\"300202\"}";
				}
				return null;
			}
		}

		// stand-in bundle: plain text, one asset path a line
		static string AssetFile(string file) {
			List<string> paths = new List<string>();
			if(file == "photo_album.unity3d") {
				for(int i = 1; i <= 5; i++) paths.Add("assets/photo/illust_self_" + i + ".png");
			}
			else {
				for(int n = 1; n <= 5; n++) {
					if(file != "girl_" + n + ".unity3d") continue;
					paths.Add("assets/girl" + n + "/bg_image1_" + n + ".png");
					paths.Add("assets/girl" + n + "/illust_self_" + n + ".png");
					paths.Add("assets/sound/bgm_myroom.mp3");
					paths.Add("assets/sound/bgm_kakao.mp3");
					paths.Add("assets/sound/e_kakao.mp3");
					paths.Add("assets/sound/e_buy_answer.mp3");
				}
			}
			return paths.Count == 0 ? null : string.Join("\n", paths) + "\n";
		}

		static string Rewards(List<Reward> list) {
			List<string> items = new List<string>();
			foreach(Reward r in list) {
				items.Add("{\"compIdx\":" + r.compIdx + ",\"compCnt\":" + r.compCnt + ",\"compDesc\":" + Str(r.compDesc) + "}");
			}
			return "[" + string.Join(",", items) + "]";
		}

		// JSON string with no escapes: drop quotes, backslashes, control and non-ASCII characters
		static string Str(string s) {
			StringBuilder sb = new StringBuilder("\"");
			foreach(char ch in s ?? "") {
				if(ch >= ' ' && ch <= '~' && ch != '"' && ch != '\\') sb.Append(ch);
			}
			return sb.Append('"').ToString();
		}

		static DateTime ParseTime(string s) {
			return DateTime.ParseExact(s, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		static string Get(Dictionary<string, string> q, string key) {
			string v;
			return q.TryGetValue(key, out v) ? v : "";
		}

		static Dictionary<string, string> ParseQuery(string query) {
			Dictionary<string, string> q = new Dictionary<string, string>();
			foreach(string part in query.TrimStart('?').Split('&')) {
				if(part.Length == 0) continue;
				int eq = part.IndexOf('=');
				string k = eq < 0 ? part : part.Substring(0, eq);
				string v = eq < 0 ? "" : part.Substring(eq + 1);
				q[Uri.UnescapeDataString(k.Replace('+', ' '))] = Uri.UnescapeDataString(v.Replace('+', ' '));
			}
			return q;
		}
	}
}
