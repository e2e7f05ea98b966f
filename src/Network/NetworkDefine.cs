/*
 * Holds server addresses and client time limits. Only the game server base comes from the
 * environment, with a built-in default, and the app info endpoint hangs off it. The remaining URLs
 * and flags read through the static AppInfo and return null or false while it is unset. Web page
 * URLs are built by CombineStaticUrl on the web server address, so all of them are null until
 * AppInfo is set.
 */
using System;

namespace Network
{
	/// <summary>
	/// 通信先とサーバー設定の定義
	/// The game server's base address comes from the GAME_SERVER_URL environment variable; every
	/// other address and flag is published from the server's app info by NetworkManager.CheckAppVer,
	/// and reads null or false until then.
	/// </summary>
	public static class NetworkDefine
	{
		public const string GAME_SERVER_URL_DEFAULT = "http://127.0.0.1:5080/";

		/// <summary>サーバー時刻と端末時刻の許容差</summary>
		public static readonly TimeSpan LIMIT_SERVER_TIME_GAP = TimeSpan.FromMinutes(5);

		/// <summary>フレーム時刻が戻ったとみなす差</summary>
		public static readonly TimeSpan LIMIT_PREV_FRAME_TIME_GAP = TimeSpan.FromSeconds(1);

		/// <summary>ステージングサーバー向けのビルドか</summary>
		public const bool IS_STAGE_SERVER = false;

		/// <summary>
		/// ゲームサーバーのベースアドレス (末尾は "/")
		/// </summary>
		public static string UrlGameServer
		{
			get
			{
				// The variable is read on every access, so a changed environment value takes
				// effect at the next call; an empty value counts as unset.
				string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
				if (string.IsNullOrEmpty(url))
				{
					url = GAME_SERVER_URL_DEFAULT;
				}
				// Guarantees a trailing slash so suffixes such as "app_info" join directly. For
				// example, a base ending in "api" becomes "api/", and one already ending in "/" is
				// kept.
				return url.EndsWith("/") ? url : url + "/";
			}
		}

		/// <summary>アプリ情報の取得先</summary>
		public static string UrlAppInfo { get { return UrlGameServer + "app_info"; } }

		/// <summary>CheckAppVer が取得したアプリ情報</summary>
		public static AppInfo AppInfo { get; set; }

		/// <summary>
		/// Each of these forwards one AppInfo field; strings fall back to null and flags to false
		/// while AppInfo is null.
		/// </summary>
		public static string UrlApiServer { get { return AppInfo == null ? null : AppInfo.UrlApiServer; } }
		/// <summary>
		/// Same value as UrlApiServer under a second name.
		/// </summary>
		public static string URL_API_BASE { get { return UrlApiServer; } }
		public static string UrlAssetBundleServer { get { return AppInfo == null ? null : AppInfo.UrlAssetBundleServer; } }
		public static string UrlWebServer { get { return AppInfo == null ? null : AppInfo.UrlWebServer; } }
		public static string UrlMispServer { get { return AppInfo == null ? null : AppInfo.UrlMispServer; } }
		public static string RevisionNumber { get { return AppInfo == null ? null : AppInfo.RevisionNumber; } }
		public static bool FullFunctionEnabled { get { return AppInfo != null && AppInfo.FullFunctionEnabled; } }
		public static bool CheckRoot { get { return AppInfo != null && AppInfo.CheckRoot; } }
		public static bool CheckCheatCSV { get { return AppInfo != null && AppInfo.CheckCheatCSV; } }

		// Web ページ
		public static string UrlAnnounce { get { return CombineStaticUrl("announce"); } }
		public static string UrlNews { get { return CombineStaticUrl("news"); } }
		public static string UrlOfficial { get { return CombineStaticUrl("official"); } }
		public static string UrlTerms { get { return CombineStaticUrl("terms"); } }
		public static string UrlPolicy { get { return CombineStaticUrl("policy"); } }
		public static string UrlFms { get { return CombineStaticUrl("fms"); } }
		public static string UrlAsct { get { return CombineStaticUrl("asct"); } }
		public static string UrlCredits { get { return CombineStaticUrl("credits"); } }
		public static string UrlCopyright { get { return CombineStaticUrl("copyright"); } }
		public static string UrlHelp { get { return CombineStaticUrl("help"); } }
		public static string UrlHelpBreakThrough { get { return CombineStaticUrl("help/break_through"); } }
		public static string UrlHelpChampionship { get { return CombineStaticUrl("help/championship"); } }
		public static string UrlHelpFriendlyMatch { get { return CombineStaticUrl("help/friendly_match"); } }
		public static string UrlHelpMission { get { return CombineStaticUrl("help/mission"); } }
		public static string UrlHelpQuest { get { return CombineStaticUrl("help/quest"); } }
		public static string UrlHelpStats { get { return CombineStaticUrl("help/stats"); } }
		public static string UrlHelpTeamOrganization { get { return CombineStaticUrl("help/team_organization"); } }

		/// <summary>
		/// Web サーバー上のページのアドレス. Null until the app info is known.
		/// </summary>
		public static string CombineStaticUrl( string path )
		{
			// Every page property below goes through here, so each of them is null before AppInfo
			// arrives.
			string baseUrl = UrlWebServer;
			if (baseUrl == null)
			{
				return null;
			}
			// Trims trailing slashes from the base and leading ones from the path, then joins them
			// with exactly one "/". For example, base "w/" and path "/news" give "w/news"; a null
			// path gives the base plus "/".
			return baseUrl.TrimEnd('/') + "/" + (path ?? string.Empty).TrimStart('/');
		}

		/// <summary>ドラフトのお知らせページ</summary>
		public static string DraftNews_url( string path )
		{
			// The path is relative to the web server base, exactly as with CombineStaticUrl.
			return CombineStaticUrl(path);
		}
	}
}
