/*
 * Checks the game's ad providers and the what's-new screen. Each test boots TestGame, drives
 * frames and touches through EngineHost, and ends each shown ad by hand with AppLovin.CloseShownAd
 * or Monetization.EndShownAd. Rewards are read either from the viewer's hard currency or from the
 * OnAdClose events that Closes collects. The what's-new test serves files from a LocalServer whose
 * answer depends on the path and the If-None-Match header. It checks both the first download and
 * the 304 answer after a restart on the same data folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using UnityEngine.Monetization;
using Xunit;

public class AdsTests
{
	/// <summary>
	/// Subscribes before the ad is shown and collects each OnAdClose reward in order; a close that
	/// pays nothing adds null, as the interstitial check below expects.
	/// </summary>
	private static List<AdsManager.AdReward> Closes(APInterface provider)
	{
		var closes = new List<AdsManager.AdReward>();
		provider.OnAdClose += (p, reward) => closes.Add(reward);
		return closes;
	}

	[Fact]
	public void AppLovinAdsRewardOnlyAnApprovedVideo()
	{
		TestGame.Boot();
		EngineHost.RunFrame();
		// Baseline hard currency: a close with false leaves it unchanged, and a close with true
		// adds exactly one.
		int hard = TestGame.Viewer.GetHard();
		Assert.True(Singleton.AdsManager.ShowRewardedVideo());
		AppLovin.CloseShownAd(false);
		Assert.Equal(hard, TestGame.Viewer.GetHard());
		Assert.True(Singleton.AdsManager.ShowRewardedVideo());
		AppLovin.CloseShownAd(true);
		Assert.Equal(hard + 1, TestGame.Viewer.GetHard());

		// The interstitial pays nothing and is loaded again after it closes.
		Assert.True(Singleton.AdsManager.TryToShowInterstitialAd());
		// While the interstitial is on screen no other one is preloaded; closing it loads the next
		// one, and that close adds no hard currency even when approved.
		Assert.False(AppLovin.HasPreloadedInterstitial());
		AppLovin.CloseShownAd(true);
		Assert.Equal(hard + 1, TestGame.Viewer.GetHard());
		Assert.True(AppLovin.HasPreloadedInterstitial());

		// A fresh boot whose profile sets skipAds makes the interstitial be refused.
		TestGame.Boot(profileXml: "<profile version=\"2.34\"><ads skipAds=\"true\" /></profile>");
		Assert.False(Singleton.AdsManager.TryToShowInterstitialAd());
	}

	[Fact]
	public void UnityAdsRewardOnlyAFinishedVideo()
	{
		TestGame.Boot();
		var video = new APVideoUnityAds();
		List<AdsManager.AdReward> videoCloses = Closes(video);
		video.Initialize();
		Assert.True(video.IsAdAvailable());
		video.ShowAd();
		// The shown ad stops being available until it ends; a skipped end raises no close at all,
		// and only a finished one pays 1 of hard.
		Assert.False(video.IsAdAvailable());
		Monetization.EndShownAd(ShowResult.Skipped);
		Assert.Empty(videoCloses);
		video.ShowAd();
		Monetization.EndShownAd(ShowResult.Finished);
		Assert.Equal(1, videoCloses[0].amount);
		Assert.Equal("hard", videoCloses[0].name);

		var interstitial = new APInterstitialUnityAds();
		List<AdsManager.AdReward> interstitialCloses = Closes(interstitial);
		interstitial.Initialize();
		Assert.True(interstitial.ShowAd());
		// A second ShowAd while the first interstitial is still open is refused.
		Assert.False(interstitial.ShowAd());
		Monetization.EndShownAd(ShowResult.Finished);
		Assert.Null(interstitialCloses[0]);
	}

	[Fact]
	public void DebugVideoBlocksInputUntilTappedThenPaysOneHard()
	{
		TestGame.Boot();
		Assert.False(new APVideoDebugProvider(0, 0f).IsAdAvailable());
		var debug = new APVideoDebugProvider(1, 1f);
		List<AdsManager.AdReward> closes = Closes(debug);
		Assert.True(debug.IsAdAvailable());
		debug.ShowAd();
		int taps = 0;
		// Counts taps that reach the game's tap gesture, so the test can see that the touch
		// closing the debug ad is swallowed.
		Singleton.InputHandler.TapGesture.OnTapGesture += (ref Gestures.Tap.TapDescription t) => taps++;
		EngineHost.Touch(1, new Vector2(100, 100));
		EngineHost.RunFrame();
		// OnGUI is driven by hand after each frame: nothing closes while the finger is down, and
		// the close paying one hard comes on the frame after the lift.
		debug.OnGUI();
		Assert.Empty(closes);
		EngineHost.Lift(1);
		EngineHost.RunFrame();
		debug.OnGUI();
		Assert.Equal(0, taps);
		Assert.Equal(1, closes[0].amount);
		Assert.Equal("hard", closes[0].name);
		// Once the ad is closed, a new touch with another id reaches the gesture again, bringing
		// the count to one.
		EngineHost.Touch(2, new Vector2(100, 100));
		EngineHost.RunFrame();
		EngineHost.Lift(2);
		EngineHost.RunFrame();
		Assert.Equal(1, taps);
	}

	[Fact]
	public void WhatsNewDownloadsFallsBackToThePlainPathAndKeepsNothingOn304()
	{
		// Only the plain tablet path exists, so the localized one gets 404; a request carrying the
		// ETag "v1" gets 304 with the same ETag and no body, and any other request to that path
		// gets the body with that ETag.
		Action<HttpListenerContext> respond = context =>
		{
			if (context.Request.Url.AbsolutePath != "/whatsnew/whatsnew_tablet.png")
			{
				context.Response.StatusCode = 404;
			}
			else if (context.Request.Headers["If-None-Match"] == "\"v1\"")
			{
				context.Response.StatusCode = 304;
				context.Response.Headers["ETag"] = "\"v1\"";
			}
			else
			{
				context.Response.Headers["ETag"] = "\"v1\"";
				LocalServer.Send(context, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAIAAAABCAYAAAD0In+KAAAADklEQVR4nGP4z8DwHwQBEPgD/U6VwW8AAAAASUVORK5CYII="));
			}
		};
		using (var server = new LocalServer(respond))
		{
			// Request paths the server saw, in order; the assertions filter them by the /whatsnew
			// prefix.
			List<string> paths = server.Paths;
			// The what's-new is news, not an ad: it shows with ads removed.
			string dir = TestGame.Boot(profileXml: "<profile version=\"2.34\"><ads skipAds=\"true\" /></profile>");
			// Runs frames until the ads-manager curtain is shown; by then the English path has
			// been tried first and the plain path after it.
			TestGame.RunUntil(() => BlockCurtain.Shown.Contains(BlockCurtain.ECurtainType.ADS_MANAGER_SHOW_ADS));
			Assert.Equal(new[] { "/whatsnew/whatsnewEnglish_tablet.png", "/whatsnew/whatsnew_tablet.png" }, paths.FindAll(p => p.StartsWith("/whatsnew")));
			GameObject shown = GameObject.Find("_ScreenshootHelper_RuntimeSprite");
			Assert.Equal(LayerMask.NameToLayer("GUI_HUD"), shown.layer);
			// The shown sprite sits on the GUI_HUD layer at the depth of the foremost render
			// layer.
			Assert.Equal(RenderPriorityManager.Layer.Depth(RenderPriorityManager.Layer.LayerID.Foremost), shown.transform.position.z);

			// A touch anywhere dismisses it: two frames after the lift the sprite is gone, no
			// curtain is left, and the meta file's first line holds the ETag.
			EngineHost.Touch(1, new Vector2(10, 10));
			EngineHost.RunFrame();
			EngineHost.Lift(1);
			EngineHost.RunFrames(2);
			Assert.Null(GameObject.Find("_ScreenshootHelper_RuntimeSprite"));
			Assert.Empty(BlockCurtain.Shown);
			Assert.Equal("\"v1\"", File.ReadAllLines(DataManager.PathData.WhatsNewMetaFileName)[0]);
			// skipAds still refuses the interstitial, even though one has been preloaded.
			Assert.False(Singleton.AdsManager.TryToShowInterstitialAd());
			Assert.True(AppLovin.HasPreloadedInterstitial());

			// Restarts on the same data folder, so the saved ETag goes out as If-None-Match and
			// the server answers 304.
			TestGame.Restart(dir);
			// The meta was read at the start; the 304 answer writes it again.
			File.Delete(DataManager.PathData.WhatsNewMetaFileName);
			TestGame.RunUntil(() => File.Exists(DataManager.PathData.WhatsNewMetaFileName));
			// Only the plain path is asked this time, and after the 304 nothing is shown and no
			// curtain is raised.
			Assert.Equal("/whatsnew/whatsnew_tablet.png", paths.FindLast(p => p.StartsWith("/whatsnew")));
			EngineHost.RunFrames(3);
			Assert.Empty(BlockCurtain.Shown);
			Assert.Null(GameObject.Find("_ScreenshootHelper_RuntimeSprite"));
		}
	}
}
