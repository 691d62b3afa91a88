/*
 * Tests the news download and the tutorial. NewsServer acts as the HTTP proxy that the WWW stub
 * reads from HTTP_PROXY, answers the queued responses and records each request line. The news is
 * fetched only on the third boot of the same data folder. mRunUntil runs game frames with real
 * sleeps between them, so the download task can finish. Results are read from the files the game
 * writes: newsfeed.jpg, newsfeed.dat and profile.dat.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class NewsTutorialTests
{
	const string cITUNES = "itms-apps://itunes.apple.com/app/id1";
	const string cGOOGLE = "market://details?id=org.test.othergame";

	[Fact]
	public void The_third_launch_downloads_the_news_and_resolves_the_store_urls()
	{
		using (NewsServer wServer = new NewsServer((200, mNewsImage(cITUNES, cGOOGLE)))) {
			string wData = Play.Boot();
			Play.Boot(wData);
			// Neither of the first two boots sends a request.
			Assert.Empty(wServer.Requests);
			Play.Boot(wData);
			mRunUntil(() => clGameRefs.pNewsManager.mItsDone());

			// A proxied request line carries the path followed by a space and the HTTP version.
			Assert.Contains("/newsfeed.jpg ", wServer.Requests[0]);
			Assert.Equal(mNewsImage(cITUNES, cGOOGLE), File.ReadAllBytes(Path.Combine(wData, "newsfeed.jpg")));
			Assert.Equal((0, cITUNES, cGOOGLE), mNewsData(wData));
			Assert.True(clGameRefs.pNewsManager.mCanShow());
			Assert.Equal(cGOOGLE, clGameRefs.pNewsManager.pStoreURL);
			Assert.Empty(EngineHost.Exceptions);
		}
	}

	[Fact]
	public void A_failed_download_ends_the_news_with_nothing_to_show_and_is_tried_again_next_launch()
	{
		string wData = Play.Boot();
		Play.Boot(wData);
		Play.Boot(wData);	// no server behind the proxy
		// With a condition that is never met, this runs exactly 20 frames, about 2 s of game time.
		mRunUntil(() => false, 20);
		Assert.False(clGameRefs.pNewsManager.mCanShow());
		using (NewsServer wServer = new NewsServer((404, new byte[0]))) {
			Play.Boot(wData);
			// Waits for the 404 to be served; the next 20 frames check that no retry is made in
			// the same launch.
			mRunUntil(() => wServer.Requests.Count == 1);
			mRunUntil(() => false, 20);
			Assert.Single(wServer.Requests);
		}
		Assert.False(clGameRefs.pNewsManager.mCanShow());
		Assert.True(clGameRefs.pNewsManager.mItsDone());
		// A 404 writes no image, and newsfeed.dat keeps empty URLs.
		Assert.False(File.Exists(Path.Combine(wData, "newsfeed.jpg")));
		Assert.Equal((3, "", ""), mNewsData(wData));
	}

	[Fact]
	public void The_tutorial_button_saves_the_tutorial_flag_and_starts_a_race()
	{
		string wData = Play.Boot();
		clGameRefs.pProfileManager.mSetTutorial(false);
		clGameRefs.pProfileManager.mSaveData();
		Play.Run("tap NTF_BTN_TUTORIAL");
		byte[] wProfile = File.ReadAllBytes(Path.Combine(wData, "profile.dat"));
		Assert.Equal(1, wProfile[wProfile.Length - 1]);	// the tutorial flag is the last field
		Play.Run("wait 2");
		Assert.True(clGameData.pGame.pRunning);
		Assert.NotNull(clGameRefs.pPlayer);
		Assert.Equal(-1, clMenuManager.GetInstance().activeSubMenuIndex);
	}

	[Fact]
	public void The_tutorial_overlay_hides_once_the_camera_has_climbed_twice_the_view_height()
	{
		Play.Boot();
		Play.Run("tap NTF_BTN_PLAY", "wait 2");
		GameObject wOverlay = clGameRefs.pTutorial.pObject;
		float wLimit = 2 * clGameRefs.pMainCamera.pScript.pViewSize.pHeight;
		Assert.True(wOverlay.activeSelf);
		// short presses keep the ball on screen while the camera climbs
		while (clGameData.pGame.pRunning && clGameRefs.pMainCamera.pTransform.position.y <= wLimit) {
			Assert.True(wOverlay.activeSelf);
			Play.Run("hold", "wait 0.15", "release", "wait 0.15");
		}
		Assert.True(clGameData.pGame.pRunning);
		Assert.False(wOverlay.activeSelf);
	}

	[Fact]
	public void The_tutorial_overlay_hides_at_game_over()
	{
		Play.Boot();
		Play.Run("tap NTF_BTN_PLAY", "wait 2");
		GameObject wOverlay = clGameRefs.pTutorial.pObject;
		Assert.True(wOverlay.activeSelf);
		Play.Run("wait 4");	// never pressed: the ball drops below the camera
		Assert.False(clGameData.pGame.pRunning);
		// The camera is still below the limit, so the overlay was hidden by the game over and not
		// by the climb.
		Assert.True(clGameRefs.pMainCamera.pTransform.position.y < 2 * clGameRefs.pMainCamera.pScript.pViewSize.pHeight);
		Assert.False(wOverlay.activeSelf);
	}

	// Runs frames until aDone, giving the web request real time between them.
	static void mRunUntil(Func<bool> aDone, int aTries = 300)
	{
		// The condition is checked before each frame, so one that already holds runs no frames;
		// the default of 300 tries allows about 30 s of game time.
		for (int i = 0; i < aTries && !aDone(); i++) {
			Play.Run("wait 0.1");
			// The download runs on a real HttpClient task, which advances only in wall-clock time,
			// not with game frames.
			Thread.Sleep(10);
		}
	}

	// The news image: its last 130 bytes hold the two store URLs as length-prefixed strings (what mResolver reads),
	// the second padded with spaces.
	static byte[] mNewsImage(string aItunes, string aGoogle)
	{
		MemoryStream wStream = new MemoryStream();
		BinaryWriter wWriter = new BinaryWriter(wStream);
		wWriter.Write(new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });	// JPEG start and end markers stand for the picture
		wWriter.Write(aItunes);
		// BinaryWriter writes a one-byte length before each short string. cITUNES has 36
		// characters, so cGOOGLE is padded to 92, and 1+36+1+92 gives the 130 bytes.
		wWriter.Write(aGoogle.PadRight(128 - aItunes.Length));
		return wStream.ToArray();
	}

	static (int, string, string) mNewsData(string aData)
	{
		using (BinaryReader wReader = new BinaryReader(File.OpenRead(Path.Combine(aData, "newsfeed.dat")))) {
			// The first int is not checked.
			wReader.ReadInt32();
			return (wReader.ReadInt32(), wReader.ReadString(), wReader.ReadString());
		}
	}

	// A web proxy on 127.0.0.1 for the test's lifetime: answers the queued responses in turn, one per connection,
	// then stops; HTTP_PROXY points at it until disposed.
	sealed class NewsServer : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system choose a free port, which is read back when HTTP_PROXY is set.
		/// </summary>
		readonly TcpListener pListener = new TcpListener(IPAddress.Loopback, 0);
		readonly Queue<(int, byte[])> pAnswers;
		public readonly List<string> Requests = new List<string>();

		public NewsServer(params (int, byte[])[] aAnswers)
		{
			pAnswers = new Queue<(int, byte[])>(aAnswers);
			pListener.Start();
			Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + ((IPEndPoint)pListener.LocalEndpoint).Port);
			Task.Run(mServe);
		}

		void mServe()
		{
			try {
				// The loop serves one connection per queued answer; once the queue is empty, the
				// finally block stops the listener.
				while (pAnswers.Count > 0) {
					using (TcpClient wClient = pListener.AcceptTcpClient()) {
						NetworkStream wStream = wClient.GetStream();
						StreamReader wReader = new StreamReader(wStream, Encoding.ASCII);
						string wRequest = wReader.ReadLine();
						// Skips the header lines up to the blank line that ends them.
						while (!string.IsNullOrEmpty(wReader.ReadLine())) { }
						(int wCode, byte[] wBody) = pAnswers.Dequeue();
						// Any code other than 200 is sent with the reason "Not Found".
						wStream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 " + wCode + (wCode == 200 ? " OK" : " Not Found")
							+ "\r\nContent-Length: " + wBody.Length + "\r\nConnection: close\r\n\r\n"));
						wStream.Write(wBody);
						// The request is recorded only after the full response has been written.
						lock (Requests) Requests.Add(wRequest);
					}
				}
			} catch (Exception) {
				// stopped by Dispose
			} finally {
				pListener.Stop();
			}
		}

		public void Dispose()
		{
			// Stopping the listener makes a waiting AcceptTcpClient throw, which ends mServe
			// through its catch block.
			pListener.Stop();
			// Leaves HTTP_PROXY set to LocalWeb.cCLOSED instead of removing it, so later requests
			// still go through a proxy, which the failed-download test relies on having no server.
			Environment.SetEnvironmentVariable("HTTP_PROXY", LocalWeb.cCLOSED);
		}
	}
}
