/*
 * Tests app services driven by engine time and lifecycle. It covers rate-this-app session
 * counting, the quality setting that picks a tk2d platform, required bundle downloads and their
 * cache, Timer, StateMachine, tk2dMultiFader, ParticleUpdater and the MemInfo overlay. Each test
 * boots a fresh game, then advances EngineHost frames or sends pause events so component updates
 * run. Tests that change shared state, such as the current culture or the time scale, either
 * restore it or rely on the next Boot.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests
{
	private static string RateProfile(string version, DateTime lastSession, int sessions)
	{
		return "<profile version=\"" + version + "\"><rate lastSession=\"" + lastSession.ToString("s") + "\" sessionCount=\"" + sessions + "\" /></profile>";
	}

	[Fact]
	public void RateThisAppCountsSessionsHoursApartAndResetsOnNewVersion()
	{
		TestGame.Boot();
		// A fresh profile starts at one session, and a pause right after boot adds none.
		Assert.Equal(1, TestGame.Viewer.GetRateDataSessionCount());
		EngineHost.ApplicationPause(true);
		Assert.Equal(1, TestGame.Viewer.GetRateDataSessionCount());

		// A session is counted when the app is paused, not when it resumes: two hours after a boot
		// three hours from the last session, the profile says five.
		string dir = TestGame.Boot(profileXml: RateProfile("2.34", DateTime.UtcNow.AddHours(-3), 1));
		Assert.Equal(1, TestGame.Viewer.GetRateDataSessionCount());
		System.IO.File.WriteAllText(System.IO.Path.Combine(dir, "profile.xml"), RateProfile("2.34", DateTime.UtcNow.AddHours(-5), 1));
		Singleton.DataManager.ProfileManager.Load();
		EngineHost.ApplicationPause(true);
		Assert.Equal(2, TestGame.Viewer.GetRateDataSessionCount());
		EngineHost.ApplicationPause(false);
		Assert.Equal(2, TestGame.Viewer.GetRateDataSessionCount());

		TestGame.Boot(profileXml: RateProfile("2.34", DateTime.UtcNow.AddHours(-5), 3));
		// A boot five hours after the last session also counts, taking 3 to 4, which is enough for
		// the review popup.
		Assert.Equal(4, TestGame.Viewer.GetRateDataSessionCount());
		var rate = new RateThisAppManager();
		Assert.True(rate.ShouldShowReviewPopup());
		rate.TryToRateThisApp();
		Assert.Equal("market://details?id=com.Valvatix.Createrria", Application.LastOpenedURL);

		// A profile saved by an older version resets the session count and clears the last date.
		TestGame.Boot(profileXml: RateProfile("2.0", DateTime.UtcNow.AddHours(-1), 6));
		Assert.Equal(0, TestGame.Viewer.GetRateDataSessionCount());
		Assert.True(string.IsNullOrEmpty(TestGame.Viewer.GetRateDataLastDate()));
	}

	[Fact]
	public void QualityComesFromTheSavedSetting()
	{
		string dir = TestGame.Boot();
		// The default quality gives 2x. A saved HD setting gives 4x after a restart, and an
		// unrecognised value falls back to 2x.
		Assert.Equal("2x", tk2dSystem.CurrentPlatform);
		PlayerPrefs.SetString("m_qualitySettings", "HD");
		TestGame.Restart(dir);
		Assert.Equal("4x", tk2dSystem.CurrentPlatform);
		PlayerPrefs.SetString("m_qualitySettings", "XL");
		TestGame.Restart(dir);
		Assert.Equal("2x", tk2dSystem.CurrentPlatform);
	}

	[Fact]
	public void RequiredDownloadsFetchTheBundlesIntoTheCache()
	{
		// The local server records each request path, which lets the test count bundle downloads,
		// and it is disposed at the end.
		using (var server = new LocalServer())
		{
			TestGame.Boot();
			bool completed = false;
			Singleton.RequiredDownloadsManager.OnAllDownloadsCompleted += () => completed = true;
			EngineHost.RunFrame();
			// After one frame a download is in progress and progress is still below 1.
			Assert.True(Singleton.RequiredDownloadsManager.IsDownloading);
			Assert.True(Singleton.RequiredDownloadsManager.GetProgress() < 1f);
			TestGame.RunUntil(() => completed);
			Assert.True(completed);
			Assert.Equal(1f, Singleton.RequiredDownloadsManager.GetProgress());
			string music = new BundlesDownloader().GetDownloadURL() + "/music";
			// The music bundle is cached under the download URL plus "/music" at BUNDLE_VERSION.
			Assert.True(Caching.IsVersionCached(music, BundlesDownloader.BUNDLE_VERSION));
			Assert.False(new BundlesDownloader().HasSomethingToDownload);
			// This count is the baseline for checking that the next start makes no new requests.
			int requests = server.Paths.FindAll(p => p.EndsWith("music")).Count;

			// The next start finds the bundles in the cache and downloads nothing.
			TestGame.Restart(Application.persistentDataPath);
			EngineHost.RunFrames(5);
			Assert.Equal(requests, server.Paths.FindAll(p => p.EndsWith("music")).Count);
			Assert.False(Singleton.RequiredDownloadsManager.IsDownloading);

			// A device without HD assets and with a decimal comma gets the SD bundles at the same
			// address into an empty cache, and needs nothing more.
			CultureInfo culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
			try
			{
				// Clearing the cache forces the next start to download again.
				Caching.ClearCache();
				TestGame.Restart(Application.persistentDataPath);
				// HDAssets is switched off after the restart but before RunUntil lets the
				// downloads run.
				Singleton.DataViewer.DeviceData.HDAssets = false;
				completed = false;
				Singleton.RequiredDownloadsManager.OnAllDownloadsCompleted += () => completed = true;
				TestGame.RunUntil(() => completed);
				Assert.True(Caching.IsVersionCached(music, BundlesDownloader.BUNDLE_VERSION));
				Assert.False(new BundlesDownloader().HasSomethingToDownload);
			}
			finally
			{
				CultureInfo.CurrentCulture = culture;
			}
		}
	}

	[Fact]
	public void TimerFiresOnceAfterItsTime()
	{
		TestGame.Boot();
		var timer = new Timer();
		int fired = 0;
		timer.OnTimeElapsed += () => fired++;
		// Four frames stay under the 0.2 seconds and fourteen exceed them. The event fires once
		// and the timer stops.
		timer.Start(0.2f);
		EngineHost.RunFrames(4);
		Assert.Equal(0, fired);
		Assert.True(timer.IsTimerRunning);
		EngineHost.RunFrames(10);
		Assert.Equal(1, fired);
		Assert.False(timer.IsTimerRunning);

		timer.Start(0.2f);
		// Terminate cancels a running timer, so the event does not fire.
		timer.Terminate();
		EngineHost.RunFrames(10);
		Assert.Equal(1, fired);
	}

	[Fact]
	public void StateMachineRunsThePhasesAndCountsGameTime()
	{
		TestGame.Boot();
		EngineHost.RunFrame();
		var machine = new StateMachine();
		var seen = new List<string>();
		machine.OnProcessStateAndPhase += d => seen.Add(d.state + ":" + d.phase + ":" + d.framesInState);
		// The sequence is PROGRESS for state 0, then DEINIT of 0 and INIT of 1 with no frames. The
		// repeated change to state 1 adds nothing. The next update is PROGRESS of 1, and after
		// StateAccomplished the next is DONE at frame 2.
		machine.Update();
		machine.ChangeState(1);
		machine.ChangeState(1);
		machine.Update();
		machine.StateAccomplished();
		machine.Update();
		Assert.Equal(new[] { "0:PROGRESS:1", "0:DEINIT:1", "1:INIT:0", "1:PROGRESS:1", "1:DONE:2" }, seen);

		// In game-time mode a paused game counts no frames.
		Time.timeScale = 0f;
		EngineHost.RunFrame();
		machine.Update();
		Assert.Equal("1:DONE:2", seen.Last());
		machine.SetTimeMode(TimeMachine.TimeMode.USE_REAL_TIME);
		machine.Update();
		Assert.Equal("1:DONE:3", seen.Last());
	}

	[Fact]
	public void MultiFaderFadesItsGroupRelativeToEachAlpha()
	{
		TestGame.Boot();
		var holder = new GameObject("group");
		var faderObject = new GameObject("fader");
		// The fader stays inactive while its sprite and text arrays are assigned.
		faderObject.SetActive(false);
		tk2dMultiFader fader = faderObject.AddComponent<tk2dMultiFader>();
		tk2dSprite sprite = new GameObject("sprite").AddComponent<tk2dSprite>();
		// The sprite's own alpha of 0.8 is the level a later fade-in restores. The text keeps its
		// default alpha of 1.
		sprite.color = new Color(1f, 1f, 1f, 0.8f);
		tk2dTextMesh text = new GameObject("text").AddComponent<tk2dTextMesh>();
		fader.spritess = new tk2dBaseSprite[] { sprite };
		fader.textmeshes = new[] { text };
		faderObject.SetActive(true);
		var completed = new List<float>();
		fader.OnFadeCompleted += (f, alpha) => completed.Add(alpha);

		// An object added during the fade-out fades with the group, which completes once.
		fader.StartFadeOut(0.2f);
		// Three frames into the 0.2-second fade, the sprite is partway down. The late sprite added
		// then still reaches 0 along with the rest, and completion is reported once, with 0.
		EngineHost.RunFrames(3);
		Assert.InRange(sprite.color.a, 0.1f, 0.7f);
		tk2dSprite late = new GameObject("late").AddComponent<tk2dSprite>();
		fader.AddObject(late.gameObject);
		EngineHost.RunFrames(8);
		Assert.Equal(0f, sprite.color.a);
		Assert.Equal(0f, text.color.a);
		Assert.Equal(0f, late.color.a);
		Assert.Equal(new[] { 0f }, completed);

		// A zero-length fade-in restores each object's own alpha at once: 0.8 for the sprite and 1
		// for the text. It reports 1.
		fader.StartFadeIn(0f);
		Assert.Equal(0.8f, sprite.color.a, 3);
		Assert.Equal(1f, text.color.a);
		Assert.Equal(1f, completed.Last());

		// A fade-in of a group that is still opaque completes on the next frame.
		fader.StartFadeOut(0.2f);
		fader.StartFadeIn(0.2f);
		EngineHost.RunFrame();
		Assert.Equal(new[] { 0f, 1f, 1f }, completed);
	}

	[Fact]
	public void ParticleUpdaterStepsByRealTimeAndRewindsAFinishedSystem()
	{
		TestGame.Boot();
		var go = new GameObject("sparks");
		go.SetActive(false);
		// The particle system is non-looping with a 0.1-second lifetime, set up while inactive.
		ParticleSystem particles = go.AddComponent<ParticleSystem>();
		var main = particles.main;
		main.loop = false;
		particles.startLifetime = 0.1f;
		go.AddComponent<ParticleUpdater>();
		go.SetActive(true);
		// Game time is frozen, yet particle time passes 0.06 within two frames, so the updater
		// steps by real time.
		Time.timeScale = 0f;
		EngineHost.RunFrames(2);
		Assert.True(particles.time > 0.06f);
		int frames = 0;
		while (particles.time > 0f && frames < 4)
		{
			EngineHost.RunFrame();
			frames++;
		}
		// Within four frames the finished system is rewound to 0 and stopped. One frame later it
		// is playing again.
		Assert.Equal(0f, particles.time);
		Assert.False(particles.isPlaying);
		EngineHost.RunFrame();
		Assert.True(particles.time > 0f);
	}

	[Fact]
	public void MemoryOverlayDrawsItsMeters()
	{
		TestGame.Boot();
		new GameObject("mem").AddComponent<MemInfo>();
		EngineHost.RunFrames(2);
		string[] texts = GUI.Drawn.Select(d => d.text).ToArray();
		Assert.Contains(texts, t => t.StartsWith("Tex: "));
		Assert.Contains(texts, t => t.StartsWith("Snd: "));
		Assert.Contains(texts, t => t.StartsWith("Heap: "));
		Assert.Contains(texts, t => t.EndsWith(" FPS"));
		// The overlay leaves GUI.color white after drawing its meters.
		Assert.Equal(Color.white.r, GUI.color.r);
	}
}
