using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// One game for the whole run, as the host plays it: the server stand-in in-process on a free
	/// loopback port, the client pointed at it and at a fresh data folder.
	/// </summary>
	static class Play
	{
		/// <summary>What the game threw since the last start: the engine logs it and goes on with the next frame.</summary>
		static readonly List<string> s_thrown = new List<string>();

		static Play()
		{
			Application.logMessageReceived += (message, stack, type) => { if (type == LogType.Exception) s_thrown.Add(message); };
			var server = GameServer.GameServerHost.Start(0);
			Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Urls.First() + "/");
			string data = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_DATA_PATH", data);
		}

		/// <summary>Starts the game from the title, on a device that holds this user (none when negative).</summary>
		public static void Start(int userId)
		{
			Singleton<GameStateManager>.Instance.ExitGame();
			if (userId < 0) NetworkManager.Instance.DeleteUserId();
			else NetworkManager.Instance.SaveUserId(userId);
			Application.LoadLevel("TitleScene");
			Player.Settle();
			s_thrown.Clear();
		}

		/// <summary>Lets tweens run out (they are not "pending"), then settles; returns the screen.</summary>
		public static string Frames(int n = 60)
		{
			for (int i = 0; i < n; i++) PlayerLoop.Step();
			Player.Settle();
			return Player.Screen();
		}

		/// <summary>Sends a message as its screen does and runs frames; the status it was refused with, or null.</summary>
		public static Network.StatusCode? Send(Network.Message message)
		{
			Network.StatusCode? refused = null;
			message.OnError = (m, e, s) => { refused = s; return true; };
			message.Send();
			Player.Settle();
			return refused;
		}

		/// <summary>Fails if the game reached a part that the scene holds and found none.</summary>
		public static void NoPartMissing()
		{
			Assert.DoesNotContain(s_thrown, e => e.Contains("NullReferenceException"));
		}

		/// <summary>Taps, runs frames until nothing is pending, and returns the screen.</summary>
		public static string Tap(string name, string method, string argument = null)
		{
			if (!Player.Tap(name, method, argument)) throw new InvalidOperationException("no such object: " + name + "\n" + Player.Screen());
			Player.Settle();
			return Player.Screen();
		}
	}
}
