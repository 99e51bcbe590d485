// The ad shelf (job 15): index JSON and icons fetched over WWW from a server on 127.0.0.1, cached, read back offline.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenreRia.EmbeddedAdvertising;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test gets a new instance, so the constructor serves a fresh index and two icons from a new
/// server. Dispose clears the two static hooks that Run sets, so no later test inherits them.
/// </summary>
public sealed class AdShelfTests : IDisposable
{
	readonly AdServer mServer = new AdServer();
	/// <summary>
	/// Holds the widths of the textures handed to the display callback, in display order. Icon a is
	/// 3 pixels wide and b is 5, so the list tells which icon was shown.
	/// </summary>
	readonly List<int> mShown = new List<int>();

	public AdShelfTests()
	{
		mServer.Files["a.png"] = new Texture2D(3, 2).EncodeToPNG();
		mServer.Files["b.png"] = new Texture2D(5, 2).EncodeToPNG();
		ServeIndex("2016-05-01 10:00:00", "");
	}

	public void Dispose()
	{
		mServer.Dispose();
		TallenorAppShelfIconController.DisplayAdCoroutneFunc = null;
		EngineHost.Reachability = null;
	}

	void ServeIndex(string updateTime, string mainApp)
	{
		// The index's icon URLs point back at this server. loop_delay 0.1 makes the shelf move on
		// to the next icon quickly, and an empty main_app names no main app.
		string json = "{\"update_time\":\"" + updateTime + "\",\"loop_delay\":0.1,\"main_app\":\"" + mainApp + "\",\"data\":["
			+ "{\"id\":\"a\",\"icon\":\"" + mServer.Root + "a.png\"},{\"id\":\"b\",\"icon\":\"" + mServer.Root + "b.png\"}]}";
		mServer.Files["index.json"] = Encoding.UTF8.GetBytes(json);
	}

	void Answer(string body)
	{
		// With no index.json the server answers 404, which the broken-index theory expects to be
		// logged as a www error.
		if (body == null) mServer.Files.TryRemove("index.json", out _);
		else mServer.Files["index.json"] = Encoding.UTF8.GetBytes(body);
	}

	IEnumerator Show(Texture2D pImage)
	{
		mShown.Add(pImage.width);
		// The callback finishes at once, so displaying an icon takes no frames of its own.
		yield break;
	}

	/// <summary>Boots (keeping the data folder when restart), starts the shelf as a caller does and runs frames until `shown` icons were displayed.</summary>
	void Run(bool restart, NetworkReachability reach, int shown, int moreFrames = 0)
	{
		if (restart) TestHost.Restart(); else TestHost.Start();
		EngineHost.Reachability = reach;
		mShown.Clear();
		TallenorAppShelfIconController.DisplayAdCoroutneFunc = Show;
		TallenorAppShelfIconController.InitAd(mServer.Root + "index.json");
		// Runs up to 300 single frames with a 1 ms pause each, giving the server thread time to
		// answer the WWW requests. The loop stops as soon as `shown` icons were recorded.
		for (int i = 0; i < 300 && mShown.Count < shown; i++)
		{
			EngineHost.Step();
			Thread.Sleep(1);
		}
		// Extra frames after the wait, for tests that check what is or is not shown later.
		EngineHost.RunFrames(moreFrames);
	}

	static string Cache(string name) => Path.Combine(Application.temporaryCachePath, name);

	[Fact]
	public void DownloadsIndexAndIconThenShowsThemOfflineFromTheCache()
	{
		Run(false, NetworkReachability.ReachableViaLocalAreaNetwork, 1);
		Assert.Equal(new[] { 3 }, mShown);
		// The index is cached as index_.json and icon a as a_0.png; the update-time theory shows
		// the suffix becoming 1 after a newer update time.
		Assert.True(File.Exists(Cache("index_.json")));
		Assert.True(File.Exists(Cache("a_0.png")));
		Assert.True(TallenorAppShelfIconController.AdIsDisplaying);

		// With the server gone and the network reported unreachable, the restarted shelf can only
		// get icon a from the cache.
		mServer.Dispose();
		Run(true, NetworkReachability.NotReachable, 1);
		Assert.Equal(new[] { 3 }, mShown);
	}

	[Theory]
	[InlineData("{ not json", "json parse failed")]
	[InlineData("{\"loop_delay\":1,\"data\":[]}", "index data parse failed")]
	[InlineData(null, "www error [404")]
	public void BrokenIndexShowsNothingAndNeverReplacesAGoodCache(string body, string logged)
	{
		// Kept so the good index can be served again after the broken answer.
		byte[] good = mServer.Files["index.json"];
		Answer(body);
		Run(false, NetworkReachability.ReachableViaLocalAreaNetwork, 1, 10);
		Assert.Empty(mShown);
		Assert.Contains(TestHost.Log, l => l.Contains(logged));
		// A broken first answer leaves no index cache behind.
		Assert.False(File.Exists(Cache("index_.json")));

		mServer.Files["index.json"] = good;
		TallenorAppShelfIconController.InitAd(mServer.Root + "index.json");
		// Same wait loop as Run but without a restart, so the shelf already started is asked
		// again, now with the good index.
		for (int i = 0; i < 300 && mShown.Count < 1; i++) { EngineHost.Step(); Thread.Sleep(1); }
		Assert.Equal(new[] { 3 }, mShown);
		Assert.Equal(good, File.ReadAllBytes(Cache("index_.json")));

		Answer(body);
		// Restarting with the broken answer while a good cache exists still shows icon a and
		// leaves the cached bytes unchanged.
		Run(true, NetworkReachability.ReachableViaLocalAreaNetwork, 1);
		Assert.Equal(new[] { 3 }, mShown);
		Assert.Equal(good, File.ReadAllBytes(Cache("index_.json")));
	}

	[Theory]
	[InlineData("2016-05-01 10:00:00", "a_0.png", 1)]
	[InlineData("2016-06-01 10:00:00", "a_1.png", 2)]
	[InlineData("soon", "a_1.png", 2)]
	public void ALaterUpdateTimeRenamesTheIconCacheSoIconsAreFetchedAgain(string updateTime, string iconCache, int iconHits)
	{
		// The first run downloads a.png once. Restarting with the same update time reuses a_0.png,
		// so the server sees one hit. A later time, or the unparsable "soon", writes a_1.png and
		// fetches a.png a second time, two hits.
		Run(false, NetworkReachability.ReachableViaLocalAreaNetwork, 1);
		ServeIndex(updateTime, "");
		Run(true, NetworkReachability.ReachableViaLocalAreaNetwork, 1);
		Assert.Equal(new[] { 3 }, mShown);
		Assert.True(File.Exists(Cache(iconCache)));
		Assert.Equal(iconHits, mServer.Hits.Count(h => h == "a.png"));
	}

	[Theory]
	[InlineData("", new[] { 3, 5, 3 })]
	[InlineData("b", new[] { 5 })]
	public void IconsTakeTurnsUnlessAMainAppIsNamed(string mainApp, int[] widths)
	{
		ServeIndex("2016-05-01 10:00:00", mainApp);
		// With no main app the first three displays take turns, widths 3, 5, 3. Naming b shows
		// icon b only, and the 30 extra frames give a rotation the chance to happen before Single
		// checks that it did not.
		Run(false, NetworkReachability.ReachableViaLocalAreaNetwork, widths.Length, 30);
		Assert.Equal(widths, mShown.Take(widths.Length));
		if (mainApp != "") Assert.Single(mShown);
	}

	/// <summary>A small HTTP server on 127.0.0.1 at a free port, answering the files it holds (404 otherwise).</summary>
	sealed class AdServer : IDisposable
	{
		readonly HttpListener mListener = new HttpListener();
		public readonly ConcurrentDictionary<string, byte[]> Files = new ConcurrentDictionary<string, byte[]>();
		public readonly ConcurrentQueue<string> Hits = new ConcurrentQueue<string>();
		public readonly string Root;

		public AdServer()
		{
			// Port 0 asks the OS for a free port. The probe is stopped so the HttpListener can
			// bind that same port under Root.
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			Root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			mListener.Prefixes.Add(Root);
			mListener.Start();
			Task.Run(Serve);
		}

		async Task Serve()
		{
			while (true)
			{
				HttpListenerContext c;
				// GetContextAsync throws once the listener is closed, which ends the serving loop.
				try { c = await mListener.GetContextAsync(); } catch (Exception) { return; }
				string path = c.Request.Url.AbsolutePath.TrimStart('/');
				// Every request path is logged, 404s included, so tests can count icon downloads.
				Hits.Enqueue(path);
				c.Response.StatusCode = Files.TryGetValue(path, out byte[] body) ? 200 : 404;
				// body is null after a failed lookup, so a 404 goes out with an empty body.
				if (body != null) c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		}

		public void Dispose()
		{
			// The IsListening check lets Dispose run twice, as when a test disposes the server and
			// the class Dispose follows.
			if (mListener.IsListening) mListener.Close();
		}
	}
}
