/*
 * Runs integration tests of event collection and upload against a stats server stub started in
 * this process. The static constructor starts the server once and points HttpClient's default
 * proxy at it, so the game's fixed upload address lands on the stub. Uploaded reads the stub's
 * entries directly and keeps only the current player's. Tests set reachability and pause or resume
 * through Host, then compare the server's entries with the event files under DataPath/events,
 * which hold events until an upload succeeds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using DRARITEC.IAP;
using DRARITEC.Statistics;
using DRARITEC.UI;
using IxroLix;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StatisticsTests : GameTest
	{
		const string Secret = "YOUR_APP_SECRET";
		/// <summary>
		/// Set once, so every test in the class shares one server and its entries.
		/// </summary>
		static readonly int Port;

		static StatisticsTests()
		{
			Port = StartStatsServer();
		}

		/// <summary>The stats server stub on a free local port; the game's fixed upload address reaches it as through http_proxy.</summary>
		static int StartStatsServer()
		{
			// Port 0 makes the OS pick a free port; the probe is stopped so the server can bind
			// that port.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			// Main is static and non-public, so it is found by reflection and invoked with the
			// port and secret as its arguments.
			var main = Assembly.Load("StatsServer").GetType("Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic);
			// IsBackground keeps the server thread from holding the process open.
			new Thread(() => main.Invoke(null, new object[] { new[] { port.ToString(), Secret } })) { IsBackground = true }.Start();
			// Polls up to 100 times, 20 ms apart (about 2 s), and carries on even if the port
			// never answers.
			for (int i = 0; i < 100 && !Listening(port); i++)
				Thread.Sleep(20);
			// The proxy is set only after the wait, so every HttpClient that uses the default
			// proxy reaches the stub.
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
			return port;
		}

		static bool Listening(int port)
		{
			try { new TcpClient("127.0.0.1", port).Dispose(); return true; }
			catch (SocketException) { return false; }
		}

		/// <summary>What the server took from this test's player, in order.</summary>
		static List<JToken> Uploaded()
		{
			// UseProxy = false sends this query straight to the stub's /entries endpoint instead
			// of through the proxy.
			using (var client = new HttpClient(new HttpClientHandler { UseProxy = false }))
			{
				// Filtering by the player id the game saved keeps out entries left by other tests'
				// players on the shared server.
				string user = PlayerPrefs.GetString("gvstats.player_id");
				return JArray.Parse(client.GetStringAsync("http://127.0.0.1:" + Port + "/entries").Result).Where(e => (string)e["user"] == user).ToList();
			}
		}

		static string[] Types() => Uploaded().Select(e => (string)e["type"]).ToArray();

		/// <summary>
		/// A missing events directory counts as zero files, not an error.
		/// </summary>
		string[] EventFiles() => Directory.Exists(DataPath + "/events") ? Directory.GetFiles(DataPath + "/events") : new string[0];

		[Fact]
		public void GameEventsAreSavedOnPauseAndUploadedOnResume()
		{
			Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			Host.LoadFirstScene();
			// The IxroLix sender in place of the registered fake one, before GameMain.Start inits the collector.
			Find<UIController>().StatsCollector.GaStatSender = new IxroLixSender();
			Assert.True(RunUntil(() => Find<UIController>().GameIsLoaded, 15f));

			// Pausing leaves exactly one event file and uploads nothing.
			Host.Pause();
			Assert.Single(EventFiles());
			Assert.Empty(Uploaded());
			Host.Resume();
			Host.Step(2);

			Assert.Empty(EventFiles());
			// A new player's first uploads are REGISTRATION then LOGIN.
			Assert.Equal(new[] { "REGISTRATION", "LOGIN" }, Types().Take(2));
			Assert.Contains(Uploaded(), e => (string)e["type"] == "BBBEARS_SCENE_START" && (string)e["data"]["scene"] == "Map");
		}

		[Fact]
		public void SenderTiesEventsToTheirSceneAndUploadsAPurchaseAtOnce()
		{
			Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			// A collector built outside the scene, with the IxroLix sender set before Init.
			var stats = new StatsCollector { GaStatSender = new IxroLixSender() };
			stats.Init();
			stats.SceneStart("Map");
			stats.ButtonPush("Settings");
			stats.SceneStart("Plastic");
			stats.SuccessPurchase(new HuaweiProductWrapper(new Dictionary<string, string>
				{ { "Id", "getall" }, { "productName", "All" }, { "productDesc", "" }, { "amount", "6" } }));
			Host.Step(2);

			Assert.Empty(EventFiles());
			Assert.Equal(new[] { "REGISTRATION", "LOGIN", "BBBEARS_SCENE_START", "BBBEARS_BUTTON_PUSH", "BBBEARS_SCENE_END",
				"BBBEARS_SCENE_START", "SUCCESS_PURCHASE" }, Types());
			var data = Uploaded().Select(e => e["data"]).ToList();
			// The scene id begins with the scene name and a space; the button push and scene end
			// carry the id of the start they follow.
			Assert.StartsWith("Map ", (string)data[2]["sceneId"]);
			Assert.All(new[] { data[3], data[4] }, d => Assert.Equal((string)data[2]["sceneId"], (string)d["sceneId"]));
			Assert.Equal("Settings", (string)data[3]["button"]);
			Assert.Equal("Map", (string)data[4]["scene"]);
			Assert.Equal("Plastic", (string)data[6]["scene"]);
			// The purchase arrives within the same two steps, with no pause needed to upload it.
			Assert.Equal("getall", (string)data[6]["product"]);
		}

		[Theory]
		[InlineData(NetworkReachability.NotReachable, Secret)]
		[InlineData(NetworkReachability.ReachableViaLocalAreaNetwork, "not the app secret")]
		public void EventsStayInTheirFileUntilAnUploadSucceeds(NetworkReachability network, string secret)
		{
			Host.SetReachability(network);
			// The first Flush leaves one file, and the event added after it makes a second file.
			IxroLixMain.Init("app", secret);
			IxroLixMain.Flush();
			// A second save in the same second, of a value JSON must escape.
			string path = "D:\\game \"C:\\bears\"\n";
			IxroLixMain.AddEvent("PATH", new Dictionary<string, object> { { "path", path } });
			IxroLixMain.Flush();
			// Thirty seconds offline, or rejected for a wrong secret, upload nothing and keep both
			// files.
			Host.Run(30f);

			Assert.Equal(2, EventFiles().Length);
			Assert.Empty(Uploaded());

			Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			Host.Resume();
			Host.Step(4);
			// With the right secret both files upload and are deleted; with a wrong one both stay.
			Assert.Equal(secret == Secret ? 0 : 2, EventFiles().Length);
			// Sorted, because the order in which the two files upload is not asserted.
			Assert.Equal(secret == Secret ? new[] { "PATH", "REGISTRATION" } : new string[0], Types().OrderBy(t => t));
			Assert.All(Uploaded().Where(e => (string)e["type"] == "PATH"), e => Assert.Equal(path, (string)e["data"]["path"]));
		}

		[Fact]
		public void EventsFromAGermanDeviceInTokyoUploadWithPlainNumbersAndUtcTimes()
		{
			var culture = CultureInfo.CurrentCulture;
			string zone = Environment.GetEnvironmentVariable("TZ");
			// A German culture writes decimal commas and Tokyo is UTC+9, so plain numbers and UTC
			// seconds show invariant formatting.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Environment.SetEnvironmentVariable("TZ", "Asia/Tokyo");
			// Clears the cache so TimeZoneInfo rereads TZ.
			TimeZoneInfo.ClearCachedData();
			try
			{
				Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
				IxroLixMain.Init("app", Secret);
				IxroLixMain.AddEvent("SCORE", new Dictionary<string, object> { { "share", 0.5f }, { "best", double.NaN } });
				IxroLixMain.Flush();
				Host.Step(2);

				var score = Uploaded().Single(e => (string)e["type"] == "SCORE");
				Assert.Equal(0.5, (double)score["data"]["share"]);
				// NaN is uploaded as JSON null.
				Assert.Equal(JTokenType.Null, score["data"]["best"].Type);
				Assert.InRange((long)score["timestamp"], DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
			}
			finally
			{
				// Restored in finally so later tests see the original culture and time zone.
				CultureInfo.CurrentCulture = culture;
				Environment.SetEnvironmentVariable("TZ", zone);
				TimeZoneInfo.ClearCachedData();
			}
		}
	}
}
