// Stands in for the game's API server (which cannot be had here): answers the version check
// (GET app_info), every Network.Command path the client posts to, and serves the master and
// operation data as zips of CSV files. It keeps one game world in memory, seeded from world.json.
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer;

public static class GameServerHost
{
	/// <summary>
	/// Starts the stand-in on 127.0.0.1:port (0 picks a free port; see app.Urls). dataDir holds
	/// world.json, MasterData/ and OperationData/ (default: beside the program).
	/// </summary>
	public static WebApplication Start(int port, string dataDir = null)
	{
		dataDir ??= AppContext.BaseDirectory;
		var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = dataDir, Args = Array.Empty<string>() });
		builder.Logging.ClearProviders();
		var app = builder.Build();
		app.Urls.Clear();
		app.Urls.Add("http://127.0.0.1:" + port);
		var server = new Server(dataDir);

		app.MapGet("/app_info", (HttpContext ctx) => Results.Text(server.AppInfo(BaseUrl(ctx)).ToJsonString(), "application/json"));
		app.MapGet("/master_data/{file}", () => Results.Bytes(server.MasterZip, "application/zip"));
		app.MapGet("/master_data.zip", () => Results.Bytes(server.MasterZip, "application/zip"));
		app.MapGet("/operation_data/{file}", () => Results.Bytes(server.OperationZip, "application/zip"));
		app.MapGet("/operation_data.zip", () => Results.Bytes(server.OperationZip, "application/zip"));
		// Asset bundles: the art is not here, so every listed bundle is the same blank one (an empty file, whose
		// MD5 is the hash android_assetbundles.csv names), zipped as the client's downloader unpacks it.
		app.MapGet("/assetbundle/{hash}", (string hash) => server.Table("android_assetbundles").Any(r => r["hash"] == hash)
			? Results.Bytes(server.BlankBundleZip, "application/zip") : Results.NotFound());
		app.MapPost("/{**path}", async (HttpContext ctx, string path) =>
		{
			string body = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
			int userId = int.TryParse(ctx.Request.Query["user_id"], out int id) ? id : -1;
			return Results.Text(server.Handle(path, userId, body, BaseUrl(ctx)).ToJsonString(), "application/json");
		});
		app.Start();
		return app;
	}

	static string BaseUrl(HttpContext ctx)
	{
		return "http://" + ctx.Request.Host.Value + "/";
	}
}

/// <summary>A refusal: the request is answered with this result_code and no data.</summary>
public class Refuse : Exception
{
	public readonly int Code;
	public Refuse(int code) : base("result_code " + code) { Code = code; }
}

/// <summary>One request: who asks, what they sent, and the world to read and change.</summary>
public class Ctx
{
	public Server Server;
	public JsonObject World;
	public JsonObject Body;
	public int UserId;
	public long Now;
	public string BaseUrl;

	/// <summary>The asking user's record (user_id from the query); refuses with USER_NOT_FOUND.</summary>
	public JsonObject Record => Server.FindUser(UserId) ?? throw new Refuse(201);

	public int Int(string key, int def = 0) => Body?[key] is JsonValue v ? Json.ToInt(v, def) : def;
	public string Str(string key) => Body?[key] is JsonValue v ? v.ToString() : null;
	public List<int> Ints(string key) => Body?[key] is JsonArray a ? a.Select(n => Json.ToInt(n, 0)).ToList() : new List<int>();
	public JsonArray Arr(string key) => Body?[key] as JsonArray ?? new JsonArray();
}

public partial class Server
{
	public readonly JsonObject World;
	public byte[] MasterZip { get; private set; }
	public byte[] OperationZip { get; private set; }
	public readonly byte[] BlankBundleZip = ZipEntry("bundle", new byte[0]);
	public string MasterHash { get; private set; }
	public string OperationHash { get; private set; }
	readonly Dictionary<string, Func<Ctx, JsonObject>> handlers = new Dictionary<string, Func<Ctx, JsonObject>>();
	readonly object gate = new object();

	readonly string dataDir;

	public Server(string dataDir)
	{
		this.dataDir = dataDir;
		World = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDir, "world.json"))).AsObject();
		SeedTimes(World, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
		MasterZip = ZipFolder(Path.Combine(dataDir, "MasterData"));
		OperationZip = ZipFolder(Path.Combine(dataDir, "OperationData"));
		MasterHash = Md5(MasterZip);
		OperationHash = Md5(OperationZip);
		Register();
	}

	/// <summary>world.json writes seeded times (*_at) below zero as seconds before the server starts, so that they lie shortly before now.</summary>
	static void SeedTimes(JsonNode node, long start)
	{
		if (node is JsonArray array) foreach (var item in array) SeedTimes(item, start);
		if (node is not JsonObject o) return;
		foreach (var (key, value) in o.ToList())
		{
			if (key.EndsWith("_at") && Json.ToInt(value) < 0) o[key] = start + Json.ToInt(value);
			else SeedTimes(value, start);
		}
	}

	void On(string path, Func<Ctx, JsonObject> handler)
	{
		handlers.Add(path, handler);
	}

	public JsonObject AppInfo(string baseUrl)
	{
		var info = World["app_info"]?.DeepClone().AsObject() ?? new JsonObject();
		info["API_SERVER_URL"] = baseUrl;
		foreach (string key in new[] { "ASSET_BUNDLE_SERVER_URL", "WEB_SERVER_URL", "MISP_SERVER_URL" })
		{
			info[key] = baseUrl + (string)info[key];
		}
		return info;
	}

	/// <summary>The shared response builder: the envelope (time, result_code, data hashes) and the handler's data.</summary>
	public JsonObject Handle(string path, int userId, string body, string baseUrl)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		var response = new JsonObject();
		int code = 0;
		lock (gate)
		{
			try
			{
				if (!handlers.TryGetValue(path.Trim('/'), out var handler))
				{
					throw new Refuse(3);
				}
				JsonObject request = string.IsNullOrWhiteSpace(body) ? new JsonObject() : JsonNode.Parse(body) as JsonObject ?? new JsonObject();
				var ctx = new Ctx { Server = this, World = World, Body = request, UserId = userId, Now = now, BaseUrl = baseUrl };
				JsonObject data = handler(ctx);
				if (data != null)
				{
					foreach (var pair in data.ToList())
					{
						data.Remove(pair.Key);
						response[pair.Key] = pair.Value;
					}
				}
			}
			catch (Refuse refuse)
			{
				response.Clear();
				code = refuse.Code;
			}
			catch (JsonException)
			{
				response.Clear();
				code = 101;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("game server stand-in: " + path + " failed: " + e);
				response.Clear();
				code = 1;
			}
		}
		response["result_code"] = code;
		response["time"] = now;
		// The data downloads answer "dummy", which leaves the client's update flags as its login set them.
		bool download = path == "app/get_master_data" || path == "app/get_operation_data";
		response["master_data_hash"] = download ? "dummy" : MasterHash;
		response["operation_data_hash"] = download ? "dummy" : OperationHash;
		return response;
	}

	/// <summary>Zips every CSV of a folder (entry = file name), with a fixed time stamp so the same files give the same hash.</summary>
	static byte[] ZipFolder(string folder)
	{
		using var memory = new MemoryStream();
		using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
		{
			foreach (string file in Directory.GetFiles(folder, "*.csv").OrderBy(f => f, StringComparer.Ordinal))
			{
				var entry = zip.CreateEntry(Path.GetFileName(file), CompressionLevel.Optimal);
				entry.LastWriteTime = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);
				using var stream = entry.Open();
				byte[] bytes = File.ReadAllBytes(file);
				stream.Write(bytes, 0, bytes.Length);
			}
		}
		return memory.ToArray();
	}

	static byte[] ZipEntry(string name, byte[] bytes)
	{
		using var memory = new MemoryStream();
		using (var zip = new ZipArchive(memory, ZipArchiveMode.Create, true))
		{
			var entry = zip.CreateEntry(name, CompressionLevel.Optimal);
			entry.LastWriteTime = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);
			using var stream = entry.Open();
			stream.Write(bytes, 0, bytes.Length);
		}
		return memory.ToArray();
	}

	/// <summary>MD5 of the bytes as lowercase hex: the hash the client compares with its saved zip.</summary>
	public static string Md5(byte[] bytes)
	{
		return Convert.ToHexStringLower(MD5.HashData(bytes));
	}
}
