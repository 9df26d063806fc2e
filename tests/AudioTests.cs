using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests
{
	private static AudioSource Track(string name)
	{
		return GameObject.Find(name).GetComponent<AudioSource>();
	}

	[Fact]
	public void MusicCrossfadesBetweenTracksAndLoadsBundledOnes()
	{
		TestGame.Boot();
		AudioManager audio = Singleton.AudioManager;
		// A track whose bundle fails to load falls back to the menu theme.
		using (new LocalServer(context => context.Response.StatusCode = 404))
		{
			audio.PlayMusic("bonusTheme", 1f);
			TestGame.RunUntil(() => audio.IsMusicPlaying("menuTheme") == AudioManager.SoundState.PLAYING);
			Assert.Equal(AudioManager.SoundState.PLAYING, audio.IsMusicPlaying("menuTheme"));
		}

		using (new LocalServer())
		{
			audio.PlayMusic("menuTheme", 1f);
			EngineHost.RunFrames(40);
			Assert.Equal(AudioManager.SoundState.PLAYING, audio.IsMusicPlaying("menuTheme"));
			AudioSource menu = new[] { Track("track1"), Track("track2") }.First(t => t.isPlaying);
			Assert.Equal(0.8f, menu.volume, 3);

			audio.PlayMusic("levelTheme", 1f);
			EngineHost.RunFrames(10);
			AudioSource level = new[] { Track("track1"), Track("track2") }.First(t => t != menu);
			Assert.InRange(menu.volume, 0.01f, 0.79f);
			Assert.Equal(0f, level.volume);
			EngineHost.RunFrames(12);
			Assert.InRange(level.volume, 0.01f, 0.79f);
			EngineHost.RunFrames(30);
			Assert.Equal(0.8f, level.volume, 3);
			Assert.False(menu.isPlaying);
			Assert.Equal(AudioManager.SoundState.PLAYING, audio.IsMusicPlaying("levelTheme"));
			// Setting the music volume again goes on with the playing track.
			audio.MusicVolume = audio.MusicVolume;
			Assert.True(level.time > 0f);
			// Requesting the track that is already playing changes nothing.
			audio.PlayMusic("levelTheme", 1f);
			EngineHost.RunFrames(3);
			Assert.Equal(0.8f, level.volume, 3);
			Assert.False(menu.isPlaying);

			// A track that is not under Resources comes from the music bundle.
			audio.PlayMusic("bonusTheme", 0f);
			TestGame.RunUntil(() => audio.IsMusicPlaying("bonusTheme") == AudioManager.SoundState.PLAYING);
			Assert.Equal(AudioManager.SoundState.PLAYING, audio.IsMusicPlaying("bonusTheme"));
			// A switch with no fade silences and stops the old track at once.
			EngineHost.RunFrame();
			Assert.Equal(0f, level.volume);
			Assert.False(level.isPlaying);
			Assert.Equal(0.8f, menu.volume, 3);
		}
	}

	[Fact]
	public void SoundsAreLimitedSilencedFadedAndPooled()
	{
		TestGame.Boot();
		AudioManager audio = Singleton.AudioManager;
		// The preloaded sounds leave the pool one a frame.
		EngineHost.RunFrames(15);

		AudioManager.SoundExternalController first = audio.PlaySound("uiButtonClick");
		AudioManager.SoundExternalController second = audio.PlaySound("uiButtonClick");
		Assert.Null(audio.PlaySound("uiButtonClick"));
		Assert.Equal(AudioManager.SoundState.JUST_STARTED, audio.IsSoundPlaying(first));
		// Unsilenced beside one other audible sound of its uid, a sound keeps playing.
		audio.SoundSilenceOn(first, 0f);
		audio.SoundSilenceOff(first);
		EngineHost.RunFrame();
		Assert.Equal(AudioManager.SoundState.PLAYING, audio.IsSoundPlaying(first));

		// A silenced sound no longer counts for its uid; bringing it back over the limit stops it.
		audio.SoundSilenceOn(first, 0f);
		AudioManager.SoundExternalController third = audio.PlaySound("uiButtonClick");
		Assert.NotNull(third);
		audio.SoundSilenceOff(first);
		EngineHost.RunFrame();
		Assert.Equal(AudioManager.SoundState.NOT_EXIST, audio.IsSoundPlaying(first));

		string[] others = { "rankStar", "cashCollect", "uiBoxLoop", "uiCardBronze", "uiCardSilver", "uiCardGold", "uiCardPlatinum", "jingleLevelFail" };
		AudioManager.SoundExternalController[] played = others.Select(uid => audio.PlaySound(uid)).ToArray();
		Assert.All(played, Assert.NotNull);
		Assert.Null(audio.PlaySound("jingleLevelSuccess"));

		// A fade-out stops the sound once silent, and the pool takes it back.
		audio.StopSound(second, 0.1f);
		EngineHost.RunFrame();
		Assert.Equal(AudioManager.SoundState.PLAYING, audio.IsSoundPlaying(second));
		EngineHost.RunFrames(5);
		Assert.Equal(AudioManager.SoundState.NOT_EXIST, audio.IsSoundPlaying(second));
		Assert.NotNull(audio.PlaySound("jingleLevelFail"));

		// A sound given a parent after it started leaves that parent when it ends.
		ComponentAudio parent = new GameObject("crate").AddComponent<ComponentAudio>();
		audio.ChangeSoundParent(played[0], parent.gameObject);
		Assert.Equal(1, parent.ConnectedSounds);

		// Sounds end after their clip's length, with or without a main camera.
		Object.Destroy(Camera.main.gameObject);
		EngineHost.RunFrames(20);
		Assert.All(played, c => Assert.Equal(AudioManager.SoundState.NOT_EXIST, audio.IsSoundPlaying(c)));
		Assert.Equal(0, parent.ConnectedSounds);
	}

	[Fact]
	public void RandomGroupPicksByFrequency()
	{
		TestGame.Boot();
		AudioManager audio = Singleton.AudioManager;
		EngineHost.RunFrames(15);
		int first = 0, second = 0;
		for (int i = 0; i < 200; i++)
		{
			AudioManager.SoundExternalController c = audio.PlaySound("effectCoin");
			if (c.Uid == "effectCoin1") first++; else if (c.Uid == "effectCoin2") second++;
			audio.StopSound(c);
			EngineHost.RunFrame();
		}
		Assert.Equal(200, first + second);
		Assert.InRange(first, 120, 185);
		Assert.True(audio.ClipExists("effectCoin"));
		Assert.False(audio.ClipExists("noSuchSound"));
	}
}
