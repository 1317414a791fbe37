// Stands in for the game's server, which is not part of this repository: answers the calls the game's
// WWWNetworking makes under /v1/ from in-memory state seeded from seed.json, and serves files/ under
// /files/. Plain: no database, no auth beyond the token handed out at login.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ServerStandIn;

public class SongType { public int Id; public string Name, Image; }
public class Song { public int Id, SongExecution, Level, Price, SongTypeId, Device; public string Name, Composer, MidiFile, Mp3File; public int[] SongCategoryId = new int[0]; }
public class Tutorial { public int Id; public string Midi; }
public class Row { public string Name; public int Score; }
public class Challenge { public int Id, SongId, AttemptCost; public List<Row> Leaderboard = new List<Row>(); }
public class Goal { public int Id, Count, Level, Reward; }
public class AchievementSeed { public int QuestCount, QuestReward, QuestCooldown; public List<Goal> Stars = new List<Goal>(), Levels = new List<Goal>(); }
public class SongRecord { public int Score, Plays; public int[] Stars = new int[3]; }
public class ChallengeRecord { public int Score, Attempts; public bool Open, Saved, Claimed; }

public class Player
{
	public string DeviceId, UserName, Password, Email, Phone = "", Status, Token;
	public int Step, Gold, Xp, Verified, QuestCategory, QuestLeft, QuestTotal;	// Verified: bit 1 e-mail, bit 2 phone
	public bool VerifyPhoneGift, CanChangeName = true;
	public DateTime QuestReadyAt;
	public Dictionary<int, SongRecord> Songs = new Dictionary<int, SongRecord>();
	public Dictionary<int, ChallengeRecord> Challenges = new Dictionary<int, ChallengeRecord>();
	public List<int> Claimed = new List<int>();
}

/// <summary>Everything the server knows; seed.json is this object. Players are found by Token or through Devices.</summary>
public class State
{
	public List<SongType> Types;
	public JsonArray Categories, MarketItems, Messages;
	public List<Song> Songs;
	public Tutorial Tutorial;
	public List<Challenge> Challenges;	// newest first; [0] is today's
	public int[][] SkipLevelCost;	// [min gap, max gap, cost]
	public int[] XpLevels;	// level L spans XpLevels[L-1]..XpLevels[L]
	public AchievementSeed Achievements;
	public string EmailCode, PhoneCode;
	public int NewPlayerGold, PackCost, GoldPerStar, ChallengeReward, ConfirmGift;
	public JsonObject Update;
	public List<Player> Players = new List<Player>();
	public Dictionary<string, Player> Devices = new Dictionary<string, Player>();
	public Dictionary<string, int> Fail = new Dictionary<string, int>();	// for tests: calls to these paths answer 500 and are counted

	public Player ByToken(string token) { return string.IsNullOrEmpty(token) ? null : Players.Find(p => p.Token == token); }
	public Song Song(int id) { return Songs.Find(s => s.Id == id); }
	public Challenge Challenge(int id) { return Challenges.Find(c => c.Id == id); }
	public Challenge Today { get { return Challenges.FirstOrDefault(); } }
	public int Level(int xp) { int l = 1; while (l < XpLevels.Length - 1 && xp > XpLevels[l]) l++; return l; }
	public int Stars(Player p) { return p.Songs.Values.Sum(r => r.Stars.Sum()); }
	public int Cooldown(Player p) { return Math.Max(0, (int)Math.Ceiling((p.QuestReadyAt - DateTime.UtcNow).TotalSeconds)); }

	/// <summary>Same rule as Contents.GetLevelDifferenceCost: a gap past the last row costs the last row's cost.</summary>
	public int SkipCost(int gap)
	{
		if (gap <= 0 || SkipLevelCost.Length == 0) return 0;
		int[] last = SkipLevelCost[SkipLevelCost.Length - 1];
		if (gap > last[1]) return last[2];
		int[] row = SkipLevelCost.FirstOrDefault(r => gap >= r[0] && gap <= r[1]);
		return row == null ? 0 : row[2];
	}

	public Player Init(Player p)
	{
		if (p.QuestCategory == 0 && Categories.Count > 0) p.QuestCategory = (int)Categories[0]["Id"];
		if (p.QuestTotal == 0) p.QuestLeft = p.QuestTotal = Achievements.QuestCount;
		if (p.DeviceId != null) Devices[p.DeviceId] = p;
		return p;
	}

	public Player Device(string id)
	{
		Player p;
		if (!Devices.TryGetValue(id, out p)) Players.Add(p = Init(new Player { DeviceId = id, Gold = NewPlayerGold }));
		return p;
	}

	public List<(string Name, int Score, Player P)> Board(Challenge c)
	{
		return c.Leaderboard.Select(r => (r.Name, r.Score, (Player)null))
			.Concat(Players.Where(p => p.Challenges.ContainsKey(c.Id) && p.Challenges[c.Id].Saved).Select(p => (p.UserName ?? "", p.Challenges[c.Id].Score, p)))
			.OrderByDescending(r => r.Item2).ToList();
	}

	public int Rank(Challenge c, Player p) { return Board(c).FindIndex(r => r.P == p) + 1; }

	public object Login(Player p, string site, int version)
	{
		int level = Level(p.Xp);
		AchievementSeed a = Achievements;
		return new
		{
			UserName = p.UserName ?? "null", Email = p.Email ?? "null", p.Step, p.Gold, Score = p.Songs.Values.Sum(r => r.Score), Level = level,
			XpBar = new[] { XpLevels[level - 1], XpLevels[level], level, p.Xp }, p.VerifyPhoneGift, VerifiedContact = p.Verified,
			PhoneNumber = p.Phone == "" ? "0" : p.Phone, p.Token, p.CanChangeName,
			Achievements = new
			{
				p.Claimed, AchievementCategory = p.QuestCategory == 0 ? (object)"null" : p.QuestCategory, RemainingCount = new[] { p.QuestLeft, p.QuestTotal },
				Reward = a.QuestReward, RemainingTime = Cooldown(p), Stars = a.Stars.Select(g => new { g.Id, g.Count, g.Reward }),
				Levels = a.Levels.Select(g => new { g.Id, g.Level, g.Reward })
			},
			Tutorial = new { Tutorial.Id, Midi = site + Tutorial.Midi }, Messages, PackCost,
			SongPack = Songs.Any(s => s.Price > 0 && !p.Songs.ContainsKey(s.Id)), SkipLevelCost,
			Update = Update != null && (int)Update["Version"] > version ? Update : null
		};
	}
}

public static class GameServer
{
	/// <summary>State of the server started last.</summary>
	public static State State;

	static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

	static object Ok(object data = null) { return data == null ? new { Msg = "OK" } : new { Msg = "OK", Data = data }; }
	static object Err(string code) { return new { Msg = code }; }
	static IResult Reply(object o) { return Results.Text(JsonSerializer.Serialize(o, Json), "application/json; charset=utf-8"); }

	public static void Main(string[] args)
	{
		int i = Array.IndexOf(args, "--urls");
		string url = i >= 0 && i + 1 < args.Length ? args[i + 1] : args.Where(a => a.StartsWith("--urls=")).Select(a => a.Substring(7)).FirstOrDefault();
		if (string.IsNullOrEmpty(url)) url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		WebApplication app = Start(string.IsNullOrEmpty(url) ? "http://127.0.0.1:5080/" : url);
		Console.WriteLine("Game server stand-in on " + string.Join(", ", app.Urls));
		app.WaitForShutdown();
	}

	/// <summary>Starts the server on url (loopback only; port 0 picks a free one, read it from app.Urls).</summary>
	public static WebApplication Start(string url)
	{
		string host = new Uri(url).Host.Trim('[', ']');
		IPAddress ip;
		if (host != "localhost" && !(IPAddress.TryParse(host, out ip) && IPAddress.IsLoopback(ip)))
			throw new ArgumentException("The server stand-in binds to loopback only: " + url);
		State s = JsonSerializer.Deserialize<State>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "seed.json")), Json);
		s.Players.ForEach(p => s.Init(p));
		WebApplicationBuilder b = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
		b.WebHost.UseUrls(url);
		b.Logging.SetMinimumLevel(LogLevel.Warning);
		WebApplication app = b.Build();
		Map(app, s, Path.Combine(AppContext.BaseDirectory, "files"));
		app.StartAsync().GetAwaiter().GetResult();
		State = s;
		return app;
	}

	class Req
	{
		public HttpRequest R; public IFormCollection F;
		public string this[string key] { get { return F[key].ToString(); } }
		public int Int(string key) { int v; return int.TryParse(this[key], out v) ? v : 0; }
		public string Site { get { return R.Scheme + "://" + R.Host + "/"; } }
	}

	static void Map(WebApplication app, State s, string files)
	{
		Action<string, Func<Req, object>> post = (path, h) => app.MapPost("/v1/" + path, async (HttpRequest r) =>
		{
			IFormCollection f = r.HasFormContentType ? await r.ReadFormAsync() : FormCollection.Empty;
			lock (s) return s.Fail.ContainsKey(path) && ++s.Fail[path] > 0 ? Results.StatusCode(500) : Reply(h(new Req { R = r, F = f }));
		});
		// Calls that act for the player holding the Token field.
		Action<string, Func<Req, Player, object>> user = (path, h) => post(path, q =>
		{
			Player p = s.ByToken(q["Token"]);
			return p == null ? Err("invalid_token") : h(q, p);
		});
		Action<string, Func<Req, object>> get = (path, h) => app.MapGet("/v1/" + path, (HttpRequest r) =>
		{
			lock (s) return s.Fail.ContainsKey(path) && ++s.Fail[path] > 0 ? Results.StatusCode(500) : Reply(h(new Req { R = r, F = FormCollection.Empty }));
		});
		Func<Player, Req, object> login = (p, q) =>
		{
			if (!string.IsNullOrEmpty(p.Status)) return Err(p.Status);
			p.Token = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
			return Ok(s.Login(p, q.Site, q.Int("Version")));
		};
		Func<string, string, bool> same = (a, b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

		post("account/loginviaudid/", q => login(s.Device(q["DeviceId"]), q));
		post("account/loginviausername/", q =>
		{
			Player p = s.Players.Find(x => same(x.UserName, q["Username"]) && x.Password == q["Password"]);
			if (p == null) return Err("user_not_exist");
			s.Devices[q["DeviceId"]] = p;
			return login(p, q);
		});
		user("account/setemail/", (q, p) =>
		{
			string e = q["Email"];
			if (s.Players.Any(x => x != p && same(x.Email, e))) return Err("duplicate_email");
			if (p.Email != e) { p.Email = e; p.Verified &= ~1; }
			return Ok(new { Email = e });
		});
		user("account/setusername/", (q, p) =>
		{
			string name = q["Username"];
			if (p.UserName != null && p.Step == 0) return Err("username_already_picked");
			if (name == "" || p.UserName != null && !p.CanChangeName) return Err("wrong_data");
			if (s.Players.Any(x => x != p && same(x.UserName, name))) return Err("duplicate_username");
			if (p.UserName != null) p.CanChangeName = false;
			p.UserName = name;
			return Ok();
		});
		user("account/setpassword/", (q, p) => { p.Password = q["Password"]; return Ok(); });
		user("account/account/setstep", (q, p) => { p.Step = q.Int("Step"); return Ok(); });
		user("account/confirmeemail", (q, p) =>
		{
			if ((p.Verified & 1) != 0) return Err("already_confirmed");
			if (p.Email == null || q["Code"] != s.EmailCode) return Err("invalid_code");
			p.Verified |= 1; p.Gold += s.ConfirmGift;	// EmialConfirm adds the same 20 on its side
			return Ok();
		});
		user("account/setphone", (q, p) =>
		{
			string phone = q["Phone"].StartsWith("0") ? q["Phone"].Substring(1) : q["Phone"];
			if (phone != "" && !Regex.IsMatch(phone, @"^9\d{9}$")) return Err("invalid_number");
			if (phone != "" && s.Players.Any(x => x != p && x.Phone == phone)) return Err("duplicate_phone");
			p.Phone = phone; p.Verified &= ~2;
			return Ok();
		});
		user("account/confirmephone", (q, p) =>
		{
			if (p.Phone == "" || q["Code"] != s.PhoneCode) return Err("invalid_code");
			p.Verified |= 2;
			if (!p.VerifyPhoneGift) { p.VerifyPhoneGift = true; p.Gold += s.ConfirmGift; }	// as PhoneConfirm adds it the first time
			return Ok();
		});
		get("account/songs/{token}/", q =>
		{
			Player p = s.ByToken((string)q.R.RouteValues["token"]);
			if (p == null) return Err("invalid_token");
			return Ok(p.Songs.Select(kv => new { SongId = kv.Key, kv.Value.Score, Easy = kv.Value.Stars[0], Normal = kv.Value.Stars[1], Hard = kv.Value.Stars[2] }));
		});

		get("song/songtypes", q => Ok(s.Types.Select(t => new { t.Id, t.Name, Image = q.Site + t.Image })));
		get("song/songcategories", q => Ok(s.Categories));
		get("song/songs", q => Ok(s.Songs.Select(x => new
		{
			x.Id, x.Name, x.Composer, x.SongExecution, x.Level, MidiFile = q.Site + x.MidiFile, Mp3File = x.Mp3File == null ? "null" : q.Site + x.Mp3File,
			x.Price, x.SongTypeId, x.Device, x.SongCategoryId
		})));

		user("shop/buysinglesong/", (q, p) =>
		{
			Song song = s.Song(q.Int("SongId"));
			if (song == null || p.Songs.ContainsKey(song.Id)) return Err("wrong_data");
			// A song above the player's level also costs the level gap (LevelMusicUnlockPopup shows the same sum).
			int cost = song.Price + s.SkipCost(song.Level - s.Level(p.Xp));
			if (p.Gold < cost) return Err("insufficient_credit");
			p.Gold -= cost;
			p.Songs[song.Id] = new SongRecord();
			return Ok(new { p.Gold });
		});
		user("shop/buysongpack/", (q, p) =>
		{
			if (p.Gold < s.PackCost) return Err("insufficient_credit");
			List<Song> pick = s.Songs.Where(x => x.Price > 0).OrderBy(x => Random.Shared.Next()).Take(3).ToList();
			p.Gold -= s.PackCost;
			// A song already owned returns its share of the pack's cost.
			var rows = pick.Select(x => new { SongId = x.Id, ReturnCredit = p.Songs.ContainsKey(x.Id) ? s.PackCost / pick.Count : 0 }).ToList();
			rows.ForEach(r => { p.Gold += r.ReturnCredit; if (r.ReturnCredit == 0) p.Songs[r.SongId] = new SongRecord(); });
			return Ok(new { p.Gold, Songs = rows });
		});
		get("shop/marketitems", q => Ok(s.MarketItems));

		user("record/commit", (q, p) =>
		{
			int id = q.Int("SongId"), mode = q.Int("Mode"), star = Math.Clamp(q.Int("Star"), 0, 3);
			Song song = s.Song(id);
			if (id != s.Tutorial.Id && (song == null || song.Price > 0 && !p.Songs.ContainsKey(id))) return Err("song_file_not_found");
			if (song != null)
			{
				SongRecord r;
				if (!p.Songs.TryGetValue(id, out r)) p.Songs[id] = r = new SongRecord();
				// The category quest counts a song played for the first time, once its cool-down is over.
				if (r.Plays++ == 0 && p.QuestLeft > 0 && s.Cooldown(p) == 0 && song.SongCategoryId.Contains(p.QuestCategory)) p.QuestLeft--;
				r.Score = Math.Max(r.Score, q.Int("Score"));
				if (mode >= 1 && mode <= 3 && star > r.Stars[mode - 1])
				{
					p.Gold += (star - r.Stars[mode - 1]) * s.GoldPerStar;
					r.Stars[mode - 1] = star;
				}
			}
			p.Xp += Math.Max(0, q.Int("XP"));
			int level = s.Level(p.Xp);
			return Ok(new { PointOne = s.XpLevels[level - 1], PointTwo = s.XpLevels[level], p.Gold, Level = level });
		});
		user("record/claim/achievement", (q, p) =>
		{
			int id = q.Int("Achievement");
			AchievementSeed a = s.Achievements;
			if (p.QuestCategory != 0 && id == p.QuestCategory)
			{
				if (p.QuestLeft > 0) return Err("wrong_data");
				p.Gold += a.QuestReward;
				List<int> ids = s.Categories.Select(c => (int)c["Id"]).ToList();
				p.QuestCategory = ids[(ids.IndexOf(id) + 1) % ids.Count];
				p.QuestLeft = p.QuestTotal = a.QuestCount;
				p.QuestReadyAt = DateTime.UtcNow.AddSeconds(a.QuestCooldown);
				return Ok(new { Gold = new[] { p.Gold, a.QuestReward }, NewCategory = p.QuestCategory, Count = a.QuestCount, Reward = a.QuestReward, RemainingTime = s.Cooldown(p) });
			}
			Goal g = a.Stars.Find(x => x.Id == id);
			bool reached = g != null && s.Stars(p) >= g.Count;
			if (g == null)
			{
				g = a.Levels.Find(x => x.Id == id);
				reached = g != null && s.Level(p.Xp) >= g.Level;
			}
			if (!reached || p.Claimed.Contains(id)) return Err("wrong_data");
			p.Claimed.Add(id);
			p.Gold += g.Reward;
			return Ok(g.Reward);
		});

		get("challenge", q => Ok(new
		{
			CurrentChallenge = s.Today == null ? (object)"null" : s.Today.Id,
			RemainingSeconds = (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds,
			Challenges = s.Challenges.Select((c, i) => new { c.Id, c.SongId, c.AttemptCost, DayOfWeek = (int)DateTime.UtcNow.AddDays(-i).DayOfWeek })
		}));
		get("challenge/challenge/{token}/{id}", q =>
		{
			Player p = s.ByToken((string)q.R.RouteValues["token"]);
			int id;
			Challenge c = int.TryParse((string)q.R.RouteValues["id"], out id) ? s.Challenge(id) : null;
			if (p == null) return Err("invalid_token");
			if (c == null) return Err("wrong_data");
			ChallengeRecord r;
			p.Challenges.TryGetValue(c.Id, out r);
			int state = r == null ? 0 : r.Claimed ? 3 : r.Saved ? 2 : r.Attempts > 0 ? 1 : 0;
			return Ok(new { Leaderboard = s.Board(c).Select(x => new { x.Name, x.Score }), PlayerRank = state >= 2 ? s.Rank(c, p) : 0, PlayerScore = r == null ? 0 : r.Score, State = state });
		});
		user("challenge/record/start", (q, p) =>
		{
			Challenge c = s.Challenge(q.Int("ChallengeId"));
			if (c == null || c != s.Today) return Err("wrong_data");
			ChallengeRecord r;
			if (!p.Challenges.TryGetValue(c.Id, out r)) p.Challenges[c.Id] = r = new ChallengeRecord();
			if (c.AttemptCost == -1 && r.Attempts > 0) return Err("wrong_data");	// -1: no retry
			int cost = Math.Max(0, c.AttemptCost);
			if (p.Gold < cost) return Err("insufficient_credit");
			p.Gold -= cost;
			r.Attempts++;
			r.Open = true;
			return Ok();
		});
		user("challenge/record/save", (q, p) =>
		{
			Challenge c = s.Challenge(q.Int("ChallengeId"));
			ChallengeRecord r = null;
			if (c == null || c != s.Today || !p.Challenges.TryGetValue(c.Id, out r) || !r.Open) return Err("wrong_data");
			r.Open = false;
			r.Score = r.Saved ? Math.Max(r.Score, q.Int("Score")) : q.Int("Score");
			r.Saved = true;
			return Ok();
		});
		user("challenge/claim", (q, p) =>
		{
			Challenge c = s.Challenge(q.Int("ChallengeId"));
			ChallengeRecord r = null;
			if (c == null || c == s.Today || !p.Challenges.TryGetValue(c.Id, out r) || !r.Saved || r.Claimed || s.Rank(c, p) > 50) return Err("wrong_data");
			r.Claimed = true;
			p.Gold += s.ChallengeReward;
			return Ok(s.ChallengeReward);
		});

		app.MapGet("/files/{name}", (string name) =>
		{
			string path = Path.Combine(files, Path.GetFileName(name));
			string ext = Path.GetExtension(path);
			string type = ext == ".mid" ? "audio/midi" : ext == ".mp3" ? "audio/mpeg" : ext == ".png" ? "image/png" : "application/octet-stream";
			return File.Exists(path) ? Results.File(path, type) : Results.NotFound();
		});
	}
}
